/*
 * Holds the settings of one label (caption, size, margins, gap, mark and sensor values, position
 * adjustments, darkness, speed and flags) and serializes them as a length-prefixed record. Write
 * builds the record in a separate buffer, then writes its length as a uint ahead of the bytes.
 * Read takes that length and parses within a block of that size. Size and margin values appear
 * twice, first as truncated ushorts and later as floats, and Read keeps the ushort value whenever
 * the float slot is 0. Equals, CopyTo and Copy cover every member.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
	public class neo7Label
	{
		public string		caption;
		public float		widthF;
		public float		heightF;
		public float		topMarginF;
		//
		public float		bottomMarginF;
		public float		leftMarginF;
		public float		rightMarginF;
		public float		gapF;
		public float		markLocation;
		//
		public float		printPosAdjust;
		public LabelType	labelType;
		public float		tearOffPosAdjust;
		public float		peelOffPosAdjust;
		public float		continuePosAdjust;
		//
		public float		realWithF		= 0;
		public byte			markSensitivity;
		public byte			gapSensitivity;
		/// <summary>
		/// Read keeps this default when the stored darkness byte is 0, so a new label read from
		/// such a record ends up with 8.
		/// </summary>
		public byte			printDark		= 8;
		public byte			printSpeed;
		public byte			printSpeedAC;
		//
		public float		cutPosAdjust = 0;
		public bool			isDalvenexLabel = false;
		public bool			isFreesizeLabel = false;
		public uint			tag = 0;
		public string		gid;
		public byte			markDCP			= 0;
		public byte			gapDCP			= 0;
		public bool			isForbidCut = false;

		//
		public neo7Label()
		{

		}
		//---------------------------------------------------------------------
		// 比較
		//---------------------------------------------------------------------
		public override bool Equals(object obj)
		{
			// Reference equality catches the same instance. After that, every member is compared,
			// floats with exact !=, so 50.5 and 50.50001 count as different.
			if (base.Equals(obj)) return true;
	
			neo7Label label = obj as neo7Label;
			if (label == null) return false;
			
			if (label.caption				!= this.caption)			return false;
			if (label.widthF				!= this.widthF)				return false;
			if (label.heightF				!= this.heightF)			return false;

			if (label.topMarginF			!= this.topMarginF)			return false;
			if (label.bottomMarginF			!= this.bottomMarginF)		return false;
			if (label.leftMarginF			!= this.leftMarginF)		return false;
			if (label.rightMarginF			!= this.rightMarginF)		return false;
			if (label.gapF					!= this.gapF)				return false;
			if (label.markLocation			!= this.markLocation)		return false;
			if (label.printPosAdjust		!= this.printPosAdjust)		return false;	
			if (label.labelType				!= this.labelType)			return false;
			if (label.tearOffPosAdjust		!= this.tearOffPosAdjust)	return false;
			if (label.peelOffPosAdjust		!= this.peelOffPosAdjust)	return false;
			if (label.continuePosAdjust		!= this.continuePosAdjust)	return false;

			if (label.markSensitivity		!= this.markSensitivity)	return false;
			if (label.gapSensitivity		!= this.gapSensitivity)		return false;
			if (label.realWithF				!= this.realWithF)			return false;
			if (label.printDark				!= this.printDark)			return false;
			if (label.printSpeed			!= this.printSpeed)			return false;
			if (label.printSpeedAC			!= this.printSpeedAC)		return false;
			if (label.cutPosAdjust			!= this.cutPosAdjust)		return false;
			if (label.isDalvenexLabel		!= this.isDalvenexLabel)		return false;
			if (label.isFreesizeLabel		!= this.isFreesizeLabel)	return false;
			if (label.tag					!= this.tag)				return false;
			if (label.gid					!= this.gid)				return false;
			if (label.markDCP				!= this.markDCP)			return false;
			if (label.gapDCP				!= this.gapDCP)		        return false;
			if (label.isForbidCut			!= this.isForbidCut)		return false;
			return true;
		}
		//---------------------------------------------------------------------
		// ハッシュコードを返す
		//---------------------------------------------------------------------
		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
		//---------------------------------------------------------------------
		// 文字列に変換して返す
		//---------------------------------------------------------------------		
		public override string ToString()
		{
			return string.Format("{0}: {1}mm - {2}mm [ {3} ]",
				this.labelType, this.widthF, this.heightF, this.gid);
		}
		//---------------------------------------------------------------------
		// ディープコピー
		//---------------------------------------------------------------------
		public void CopyTo(neo7Label lbl)
		{
			// Strings are copied by reference, which is enough since they are immutable. Every
			// other member is a value type, so the copy shares nothing mutable.
			lbl.caption				= this.caption;
			lbl.widthF				= this.widthF;
			lbl.heightF				= this.heightF;
			//
			lbl.topMarginF			= this.topMarginF;
			lbl.bottomMarginF		= this.bottomMarginF;
			lbl.leftMarginF			= this.leftMarginF;
			lbl.rightMarginF		= this.rightMarginF;
			lbl.gapF				= this.gapF;
			lbl.markLocation		= this.markLocation;
			lbl.printPosAdjust		= this.printPosAdjust;	
			lbl.labelType			= this.labelType;
			lbl.tearOffPosAdjust	= this.tearOffPosAdjust;
			lbl.peelOffPosAdjust	= this.peelOffPosAdjust;
			lbl.continuePosAdjust	= this.continuePosAdjust;
			//
			lbl.markSensitivity		= this.markSensitivity;
			lbl.gapSensitivity		= this.gapSensitivity;
			lbl.realWithF			= this.realWithF;
			lbl.printDark			= this.printDark;
			lbl.printSpeed			= this.printSpeed;
			lbl.printSpeedAC		= this.printSpeedAC;
			lbl.cutPosAdjust		= this.cutPosAdjust;
			lbl.isDalvenexLabel		= this.isDalvenexLabel;
			lbl.isFreesizeLabel		= this.isFreesizeLabel;
			lbl.tag					= this.tag;
			lbl.gid					= this.gid;
			lbl.markDCP				= this.markDCP;
			lbl.gapDCP				= this.gapDCP;
			lbl.isForbidCut			= this.isForbidCut;
		}
		//---------------------------------------------------------------------
		// ディープコピー生成
		//---------------------------------------------------------------------
		public neo7Label Copy()
		{
			neo7Label lbl = new neo7Label();
			this.CopyTo(lbl);
			//
			return lbl;
		}
		//---------------------------------------------------------------------
		// 書き込み
		//---------------------------------------------------------------------
		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			// The record is built in its own buffer so that its final length can be written into
			// write ahead of it.
			PartnerBuffer	data	= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(256);
			// Read reads this leading uint and discards it.
			data.WriteUint(1);
			data.WriteAsciiString(this.gid, 36);
			data.WriteString(this.caption , et, 32);  
			//
			data.WriteUshort((ushort)this.heightF);
			data.WriteUshort((ushort)this.widthF);
			data.WriteUshort((ushort)this.gapF);
			data.WriteUshort((ushort)this.topMarginF);
			data.WriteUshort((ushort)this.bottomMarginF);
			data.WriteUshort((ushort)this.leftMarginF);
			data.WriteUshort((ushort)this.rightMarginF);
			// markLocation and the position adjustments are floats from the start, so each appears
			// only once in the record.
			data.WriteFloat(this.markLocation);
			data.WriteFloat(this.printPosAdjust);
			data.WriteFloat(this.tearOffPosAdjust);
			//
			data.WriteByte((byte)this.labelType);
			data.WriteByte(this.markSensitivity);
			data.WriteByte(this.gapSensitivity);
			data.WriteByte(this.markDCP);
			data.WriteByte(this.gapDCP);
			data.WriteFloat(this.peelOffPosAdjust);
			data.WriteFloat(this.continuePosAdjust);
			data.WriteFloat(this.cutPosAdjust);
            data.WriteByte(this.printDark);
			data.WriteByte(this.printSpeedAC);
			data.WriteByte(this.printSpeed);
			data.WriteBool(this.isDalvenexLabel);
			//
			data.WriteFloat(heightF);
			data.WriteFloat(widthF);
			data.WriteFloat(gapF);
			data.WriteFloat(topMarginF);
			data.WriteFloat(bottomMarginF);
			data.WriteFloat(leftMarginF);
			data.WriteFloat(rightMarginF);
			data.WriteFloat(realWithF);
			// Four bytes that Read skips with ReadByteArray(4). Both sides must keep the same
			// count for the appended fields after them to line up.
			data.WriteReverse(4);
			// 追加
			data.WriteBool(this.isFreesizeLabel);
			data.WriteUint(this.tag);
			data.WriteBool(this.isForbidCut);
			// 整理
			write.WriteUint((uint)data.Length);
			write.WritePartnerBuffer(data);
			data.Dispose();
		}
		//---------------------------------------------------------------------
		// 読み込み
		//---------------------------------------------------------------------
		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			// size is the byte count that Write placed ahead of the record.
			uint				size		= read.ReadUint();
			PartnerBuffer		data		= neoXPartner.PartnerBuffer.MakeAPartnerBuffer(read, size);
			//
			data.ReadUint();//---Ver20から入っているバッファサイズは不要なので読み捨て。
			this.gid				= data.ReadAsciiString(36);
			this.caption			= data.ReadString(et, 32);
			// These ushort values are provisional; the float section below replaces each one
			// unless its float is 0.
			this.heightF			= data.ReadUshort();
			this.widthF				= data.ReadUshort();
			this.gapF				= data.ReadUshort();
			this.topMarginF			= data.ReadUshort();
			this.bottomMarginF		= data.ReadUshort();
			this.leftMarginF		= data.ReadUshort();
			this.rightMarginF		= data.ReadUshort();
			this.markLocation		= data.ReadFloat();
			this.printPosAdjust		= data.ReadFloat();
			this.tearOffPosAdjust	= data.ReadFloat();
			this.labelType			= (LabelType)data.ReadByte();
			this.markSensitivity	= data.ReadByte();
			this.gapSensitivity		= data.ReadByte();
			this.markDCP			= data.ReadByte();
			this.gapDCP				= data.ReadByte();
			this.peelOffPosAdjust	= data.ReadFloat();
			this.continuePosAdjust	= data.ReadFloat();
			this.cutPosAdjust		= data.ReadFloat();
			//
			byte d = data.ReadByte();
			if(d > 0)
			{
				this.printDark      = d;
			}
			this.printSpeedAC	    = data.ReadByte();
			this.printSpeed		    = data.ReadByte();
			this.isDalvenexLabel	    = data.ReadBool();
			//
			float sz				= data.ReadFloat();
			// Example: ushort 50 read earlier and float 50.5 here gives 50.5, while a float of 0
			// keeps 50.
			this.heightF			= (sz == 0) ? this.heightF		: sz;
			sz						= data.ReadFloat();
			this.widthF				= (sz == 0) ? this.widthF		: sz;	
			sz						= data.ReadFloat();
			this.gapF				= (sz == 0) ? this.gapF			: sz; 
			sz						= data.ReadFloat();
			this.topMarginF			= (sz == 0) ? this.topMarginF	: sz; 
			sz						= data.ReadFloat();
			this.bottomMarginF		= (sz == 0) ? this.bottomMarginF: sz; 
			sz						= data.ReadFloat();
			this.leftMarginF		= (sz == 0) ? this.leftMarginF	: sz; 
			sz						= data.ReadFloat();
			this.rightMarginF		= (sz == 0) ? this.rightMarginF	: sz; 
			this.realWithF			= data.ReadFloat();			//---20006追加
			// Skips the four reserved bytes so the appended values below line up with Write.
			data.ReadByteArray(4);
			// 追加
			this.isFreesizeLabel	= data.ReadBool();
			this.tag				= data.ReadUint();
			this.isForbidCut		= data.ReadBool();

			data.Dispose();
		}
	}
}
