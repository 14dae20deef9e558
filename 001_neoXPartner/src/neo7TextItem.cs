/*
 * Text item of a layout: it extends neo7ItemBase with text box, alignment, number ring and font
 * parts, plus text-specific flags and four-character id links. Write and Read lay out the members
 * in one fixed order: base data first, then the four parts, then the flags, ending in a reserved
 * block, so the two methods must keep the same order. Equals defers to the base class first.
 * CopyTo clones each part object, so a copy shares none of them.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
	public class neo7TextItem : neo7ItemBase
	{
		public neo7ItemTextBox		textBox;
		public neo7ItemAlign		align;
		public neo7ItemNumberRing	numberRing;
		public neo7ItemFont			myFont;

		public bool					isHri;					// 分布印字フラグ
		public string				linkDateId;				// 印字日付のアイテムID
		public byte					highLightPrintId = 0;	// ハイライト印字ID（0なしと10～99）
		public bool					isHalfToFull = false;	// 半角を全角にする
		public bool					isZeroAlignWhenNumber;	// 数字列ゼロ詰め
		public bool					isTextBox;				// テキストボックス
		public string				taxId;					// 消費税アイテムID
		public bool					isUseTextFontControl = false;	// フォントコントロールを使う
		public string				fixCDBarId = "";		// 印字位置固定バーコードのアイテムID
		public neo7ItemNumberRingAdd numberRingAdd = new neo7ItemNumberRingAdd();	// 数字環付加情報
		public byte					autoFontId = 0;			// オートフォントID 0:オフ／1:１行／2:規定文字数
        public bool                 isCancelZeroAlignWhenNumberPrint = false;   // 数字列ゼロ詰めキャンセル
		//
		public neo7TextItem()
		{
			// The part objects are created first because the defaults set below write into myFont
			// and align.
			this.textBox	= new neo7ItemTextBox();
			this.align		= new neo7ItemAlign();
			this.numberRing = new neo7ItemNumberRing();
			this.myFont		= new neo7ItemFont();

			this.isHri					= false;
			this.linkDateId				= "";
			this.isHalfToFull			= false;
			this.isZeroAlignWhenNumber	= false;
			this.isTextBox				= false;

			this.type			= ItemType.Text;
			this.dataSource		= DataSource.Input;
			this.dataLen		= 60;
			this.printLen		= this.dataLen;
			this.taxId			= "";
			this.myFont.fontNo	= 1105;
			this.align.width	= 289;
			this.dataSet		= ItemDataSet.All;			
		}
		//---------------------------------------------------------------------
		// バッファに書く
		//---------------------------------------------------------------------		
		public override void Write(PartnerBuffer buffer, EncodeTransfer et)
		{
			base.Write(buffer, et);
			this.textBox.Write(buffer);
			this.align.Write(buffer);
			this.numberRing.Write(buffer);
			this.myFont.Write(buffer);
			//
			buffer.WriteBool(this.isTextBox);
			buffer.WriteBool(this.isHri);
			// Each id link takes exactly four ASCII characters, and Read takes back the same four.
			buffer.WriteAsciiString(this.linkDateId, 4);
			buffer.WriteAsciiString(this.taxId, 4);//Ver129_消費税対応
			buffer.WriteBool(this.isHalfToFull);
			buffer.WriteBool(this.isZeroAlignWhenNumber);
            buffer.WriteBool(this.isCancelZeroAlignWhenNumberPrint);
            this.numberRingAdd.Write(buffer);
			buffer.WriteAsciiString(this.fixCDBarId, 4);
			buffer.WriteBool(this.isUseTextFontControl);
			buffer.WriteByte(this.highLightPrintId);
			buffer.WriteByte(this.autoFontId);

            //======================
            // 予備
            //======================			
            buffer.WriteReverse(20); // （数字環付加情報を入れたので24→20バイトに変更）
		}
		//---------------------------------------------------------------------
		// バッファから読み込む
		//---------------------------------------------------------------------		
		public override void Read(PartnerBuffer buffer, EncodeTransfer et)
		{
			base.Read(buffer, et);
			this.textBox.Read(buffer);
			this.align.Read(buffer);		
			this.numberRing.Read(buffer);		
			this.myFont.Read(buffer);

			this.isTextBox				= buffer.ReadBool();
			this.isHri					= buffer.ReadBool();
			this.linkDateId				= buffer.ReadAsciiString(4);
			this.taxId					= buffer.ReadAsciiString(4);//Ver129_消費税対応
			this.isHalfToFull			= buffer.ReadBool();
			this.isZeroAlignWhenNumber	= buffer.ReadBool();
			this.isCancelZeroAlignWhenNumberPrint = buffer.ReadBool();
			this.numberRingAdd.Read(buffer);
			this.fixCDBarId				= buffer.ReadAsciiString(4);
			this.isUseTextFontControl	= buffer.ReadBool();
			this.highLightPrintId		= buffer.ReadByte();
			this.autoFontId				= buffer.ReadByte();

            //====================
            // 予備
            //====================
            buffer.ReadByteArray(20);
		}
		//---------------------------------------------------------------------
		// 比較
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			// A false from the base comparison ends the check here; only a true from the base goes
			// on to the text-specific members.
			if (!base.Equals(obj)) return false;		// 基底クラスで比較がNGなら終了
			//
			neo7TextItem item = obj as neo7TextItem;
			// The as-cast turns away an obj that passed the base comparison but is not a
			// neo7TextItem.
			if (item == null) return false;

			if (item.highLightPrintId							!= this.highLightPrintId)							return false;
			// Part objects are compared through their own Equals rather than by reference.
			if (!item.textBox.Equals(this.textBox))			return false;
			if (!item.align.Equals(this.align))				return false;
			if (!item.numberRing.Equals(this.numberRing))		return false;
			if (!item.myFont.Equals(this.myFont))			return false;
			//
			if (item.isHri						!= this.isHri)						return false;
			if (item.linkDateId					!= this.linkDateId)					return false;
			if (item.isHalfToFull				!= this.isHalfToFull)				return false;
			if (item.isZeroAlignWhenNumber		!= this.isZeroAlignWhenNumber)		return false;
			if (item.isTextBox					!= this.isTextBox)					return false;
			if (item.taxId						!= this.taxId)						return false;//Ver129_消費税対応
			if (item.isUseTextFontControl		!= this.isUseTextFontControl)		return false;
			if (item.fixCDBarId					!= this.fixCDBarId)					return false;
			if (!item.numberRingAdd.Equals(this.numberRingAdd))	return false;
			if (item.autoFontId					!= this.autoFontId)					return false;
            if (item.isCancelZeroAlignWhenNumberPrint != this.isCancelZeroAlignWhenNumberPrint) return false;
			return true;
		}
		//---------------------------------------------------------------------
		// ハッシュ生成
		//---------------------------------------------------------------------
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		//---------------------------------------------------------------------
		// ディープコピー
		//---------------------------------------------------------------------
		public void CopyTo(neo7TextItem txt)
		{
			// Base members are copied first, then the text-specific ones.
			base.CopyTo(txt);

			txt.highLightPrintId		= this.highLightPrintId;
			// Copy() gives the target its own part objects, so later edits to one item's font,
			// alignment, text box or number ring do not reach the other.
			txt.textBox					= this.textBox.Copy();
			txt.align					= this.align.Copy();
			txt.numberRing				= this.numberRing.Copy();
			txt.myFont					= this.myFont.Copy();
			txt.isHri					= this.isHri;
			txt.linkDateId				= this.linkDateId;				
			txt.isHalfToFull			= this.isHalfToFull;			
			txt.isZeroAlignWhenNumber	= this.isZeroAlignWhenNumber;	
			txt.isTextBox				= this.isTextBox;		
			txt.taxId					= this.taxId;//Ver129_消費税対応	
			txt.isUseTextFontControl	= this.isUseTextFontControl;
			txt.fixCDBarId				= this.fixCDBarId;
			txt.numberRingAdd			= this.numberRingAdd.Copy();
			txt.autoFontId				= this.autoFontId;
            txt.isCancelZeroAlignWhenNumberPrint = isCancelZeroAlignWhenNumberPrint;
		}
		//---------------------------------------------------------------------
		// コピー
		//---------------------------------------------------------------------
		public override neo7ItemBase Copy()
		{
			// The return type is neo7ItemBase to match the base signature, but the object built
			// and filled by CopyTo is a neo7TextItem.
			neo7TextItem txt = new neo7TextItem();
			this.CopyTo(txt);
			//
			return txt;
		}
	}
}
