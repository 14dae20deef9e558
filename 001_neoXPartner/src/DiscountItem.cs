/*
 * Builds a discount layout item whose behaviour depends on item.type, which picks one of seven
 * helper objects (barcode, old price, new price, price discount, percent discount, user number,
 * input). InitDisc points each helper at the matching sub-record of item and sets this object as
 * its owner. Building, sizing, resizing, painting, data checks and disposal go to the helper that
 * GetDiscBase selects for the current type. The font and alignment properties route to that
 * sub-record in the same way. Undo data wraps the base item's data plus two barcode data lengths
 * in a buffer with a length prefix.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
	public class DiscountItem : LayoutItemBase, IMyFont, IAlign
	{		
        /// <summary>
        /// The getter returns the font of the sub-record that matches the type. For Input it
        /// returns a new neoXItemFont each time, so edits to it are never stored. An unrecognised
        /// type gets null, and the setter ignores both of these cases.
        /// </summary>
        public new neoXItemFont myFont
		{ 
			get
			{
				switch (item.type) 
				{
				case DiscountItemType.OldPrice:		return item.oldPrice.font;
				case DiscountItemType.NewPrice:		return item.newPrice.font;
				case DiscountItemType.PriceDisc:	return item.priceSub.numberFont;
				case DiscountItemType.PercentDisc:	return item.percentSub.numberFont;
				case DiscountItemType.Barcode:		return item.barcode.font;
				case DiscountItemType.UserNo:		return item.user.font;
				case DiscountItemType.Input:		return new neoXItemFont();
				}
				return null;
			}
			set
			{
                switch (item.type)
                {
				case DiscountItemType.OldPrice:		item.oldPrice.font = value; break;
                case DiscountItemType.NewPrice:		item.newPrice.font = value;	break;
                case DiscountItemType.PriceDisc:	item.priceSub.numberFont = value; break;
                case DiscountItemType.PercentDisc:	item.percentSub.numberFont = value;	break;
                case DiscountItemType.Barcode:		item.barcode.font = value;	break;
                case DiscountItemType.UserNo:		item.user.font = value;	break;
                }
			}
		}
        /// <summary>
        /// The barcode sub-record keeps only hriAlign, so for Barcode the getter wraps it in a
        /// fresh neoXItemAlign. Changes to that object are kept only when it is assigned back, and
        /// the setter then copies value.align into hriAlign.
        /// </summary>
        public new neoXItemAlign align
        {
            get
            {
                switch (item.type)
                {
                case DiscountItemType.OldPrice:		return item.oldPrice.align;
                case DiscountItemType.NewPrice:		return item.newPrice.align;
                case DiscountItemType.PriceDisc:	return item.priceSub.align;
                case DiscountItemType.PercentDisc:	return item.percentSub.align;
                case DiscountItemType.UserNo:		return item.user.align;
                case DiscountItemType.Input:		return new neoXItemAlign();
                case DiscountItemType.Barcode:
                    {
                        neoXItemAlign c = new neoXItemAlign();
                        c.align = item.barcode.hriAlign;
                        return c;
                    }
				}
				return null;
			}
			set
			{
                switch (item.type)
                {
				case DiscountItemType.OldPrice:		item.oldPrice.align = value; break;
                case DiscountItemType.NewPrice:		item.newPrice.align = value; break;
                case DiscountItemType.PriceDisc:	item.priceSub.align = value; break;
                case DiscountItemType.PercentDisc:	item.percentSub.align = value; break;
                case DiscountItemType.UserNo:		item.user.align = value; break;
                case DiscountItemType.Input:		break;
                case DiscountItemType.Barcode:		item.barcode.hriAlign = value.align; break;
                }
			}
		}

		/// <summary>
		/// The data record, also exposed as itemBase. The helpers are wired to its sub-records, so
		/// whenever this field is replaced, InitDisc must run again, as CopyTo and UndoRead do.
		/// </summary>
		public neoXDiscountItem item = new neoXDiscountItem();

		/// <summary>
		/// This is dropped (disposed and set to null) after a copy, an undo read or disposal, so
		/// every use checks it for null.
		/// </summary>
		public PartnerItemBitmap itemBmp = new PartnerItemBitmap(null);

		/// <summary>
		/// One helper per discount type. Only the one that matches item.type is reached through
		/// GetDiscBase.
		/// </summary>
		public DiscountOutBarcode outBarcode = new DiscountOutBarcode();
		public DiscountItemPrice oldPrice = new DiscountItemPrice();
		public DiscountItemPrice newPrice = new DiscountItemPrice();
		public DiscountItemSub priceSub = new DiscountItemSub();
		public DiscountItemSub percentSub = new DiscountItemSub();
		public DiscountUser user = new DiscountUser();
		public DiscountInput input = new DiscountInput();

		public string markCode = "";
        bool isDisposed = false;

		/// <summary>
		/// itemBase is linked before InitDisc, so the base class and the helpers both see the same
		/// record.
		/// </summary>
		public DiscountItem()
        {
            itemBase = item;
			InitDisc();
		}

		/// <summary>
		/// Only the helper for the current type is initialised. An unrecognised type does nothing
		/// here, whereas the GetDiscBase callers would get null.
		/// </summary>
		public void Init()
		{
			if(item.type == DiscountItemType.NewPrice)			{ newPrice.Init(); }
			if(item.type == DiscountItemType.OldPrice)			{ oldPrice.Init(); }
			if(item.type == DiscountItemType.PriceDisc)			{ priceSub.Init(); }
			if(item.type == DiscountItemType.PercentDisc)		{ percentSub.Init(); }
			if(item.type == DiscountItemType.UserNo)			{ user.Init(); }
			if(item.type == DiscountItemType.Barcode)			{ outBarcode.Init(); }
			if(item.type == DiscountItemType.Input)				{ input.Init(); }
		}

		public void InitDisc()
		{
			outBarcode.outBarcode = item.barcode;
			outBarcode.owner = this;
			oldPrice.price = item.oldPrice;
			oldPrice.owner = this;
			newPrice.price = item.newPrice;
			newPrice.owner = this;
			priceSub.sub = item.priceSub;
			priceSub.owner = this;
			percentSub.sub = item.percentSub;
			percentSub.owner = this;
			user.user = item.user;
			user.owner = this;
			input.input = item.input;
			input.owner = this;
		}

		/// <summary>
		/// Returns a new DiscountItem filled by CopyTo, so the result shares no item record with
		/// this one.
		/// </summary>
		public override LayoutItemBase Copy()
		{
			DiscountItem item = new DiscountItem();
			CopyTo(item);
			return item;
		}

		/// <summary>
		/// The base state is copied first. The record is then duplicated with item.Copy, and the
		/// copy's helpers are rewired to it. The two inherit data lengths are copied separately
		/// because they live on the barcode helper, not in item.
		/// </summary>
		public void CopyTo(DiscountItem disc)
		{
			base.CopyTo(disc);
			disc.item = item.Copy();
			disc.itemBase = disc.item;
			disc.InitDisc();
			// The target's cached bitmap is discarded rather than shared.
			if(disc.itemBmp != null) { disc.itemBmp.Dispose(); disc.itemBmp = null; }
			disc.outBarcode.inherit1Datalen = outBarcode.inherit1Datalen;
			disc.outBarcode.inherit2Datalen = outBarcode.inherit2Datalen;
		}

		/// <summary>
		/// Base data and the two lengths are gathered in a temporary buffer. The buffer's length is
		/// written first so that UndoRead can slice out exactly this block.
		/// </summary>
		public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();

			base.UndoWrite(buf, et);

			buf.WriteInt(this.outBarcode.inherit1Datalen);
			buf.WriteInt(this.outBarcode.inherit2Datalen);

			write.WriteInt((int)buf.Length);
			write.WritePartnerBuffer(buf);

			buf.Dispose();
		}

		public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
		{
			// Fields must be read in the same order UndoWrite wrote them: first the base data,
			// then inherit1Datalen, then inherit2Datalen.
			int size = read.ReadInt();
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);

			base.UndoRead(buf, et);

			outBarcode.inherit1Datalen = buf.ReadInt();
			outBarcode.inherit2Datalen = buf.ReadInt();

			// バイナリデータが増えた場合も考慮して、InitDisc()でちゃんと初期化しなければならない。
			InitDisc();
			// The cached bitmap may no longer match the restored state, so it is dropped.
			if (itemBmp != null) { itemBmp.Dispose();  itemBmp = null;}
			buf.Dispose();
		}

		/// <summary>
		/// Returns null for any type outside the seven listed. CheckData, Make, MakeSize, Resize,
		/// EndResize, Paint and Dispose call the result without checking.
		/// </summary>
		DiscountItemBase GetDiscBase()
		{
			if (item.type == DiscountItemType.Barcode)
				return outBarcode;
			else if (item.type == DiscountItemType.OldPrice)
				return oldPrice;
			else if (item.type == DiscountItemType.NewPrice)
				return newPrice;
			else if (item.type == DiscountItemType.PercentDisc)
				return percentSub;
			else if (item.type == DiscountItemType.PriceDisc)
				return priceSub;
			else if (item.type == DiscountItemType.UserNo)
				return user;
			else if (item.type == DiscountItemType.Input)
				return input;
			return null;
		}

		/// <summary>
		/// The answer comes entirely from the current helper. The DiscountItemBase default accepts
		/// any data and returns an empty ret.
		/// </summary>
		public override bool CheckData(string data, out string ret, EncodeTransfer et)
		{
			return GetDiscBase().CheckData(data, out ret, et);
		}

        public override String ToString()
        {
            return base.ToString();
        }

        /// <summary>
        /// Beyond base equality, only the two barcode data lengths are compared here. The item
        /// record is not compared directly.
        /// </summary>
        public override bool Equals(Object obj)
        {
            if (!base.Equals(obj)) return false;

            DiscountItem item = obj as DiscountItem;
            if (item == null) return false;

            //データ部---------------------------
            if (!(this.outBarcode.inherit1Datalen == item.outBarcode.inherit1Datalen)) return false;
            if (!(this.outBarcode.inherit2Datalen == item.outBarcode.inherit2Datalen)) return false;
            //------------------------------------

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

		//================================================================
		// アイテム使用処理
		//================================================================

		public override void Make(EncodeTransfer et)
		{
			GetDiscBase().Make(et);
		}

		// 形式設定内で使用としている時のアイテムのサイズ計算処理
		public override void MakeSize(EncodeTransfer et)
		{
			GetDiscBase().MakeSize(et);
		}

		/// <summary>
		/// The helper adjusts itself before the base resize runs with the same arguments and
		/// resizeTo reference.
		/// </summary>
		public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
		{
			GetDiscBase().Resize(xResize, yResize, ref resizeTo, et);
			base.Resize(xResize, yResize, ref resizeTo, et);
		}

		public override void EndResize(EncodeTransfer et)
		{
			GetDiscBase().EndResize(et);
			base.EndResize(et);
		}

		//================================================================
		// Paint
		//================================================================
		public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
		{
			// The helper draws first, so anything the base class paints lands on top of it.
			GetDiscBase().Paint(g, scalePercent, et);
			base.Paint(g, scalePercent, et);
		}

        //================================================================
        #region IDisposable メンバ
        public override void Dispose()
        {
            // The flag makes repeat calls do nothing. Only the helper for the current type is
            // disposed.
            if (isDisposed) return;
            isDisposed = true;

            GetDiscBase().Dispose();
            if (itemBmp != null) { itemBmp.Dispose(); itemBmp = null; }
        }
        #endregion
        //================================================================
        public override CreateFontType GetItemCreateFontType()
        {
            // Old and new price share the Price font type, and both discount kinds share
            // DiscountMethod. Barcode and user number use Ascii, and Input or any other type falls
            // back to Text.
            switch (item.type)
            {
                case DiscountItemType.OldPrice:
		    	case DiscountItemType.NewPrice:
                    return CreateFontType.Price;
                case DiscountItemType.PriceDisc:
		    	case DiscountItemType.PercentDisc:
                    return CreateFontType.DiscountMethod;
                case DiscountItemType.Barcode:
    		    case DiscountItemType.UserNo:
                    return CreateFontType.Ascii;
                default:
                    return CreateFontType.Text;
            }
        }
    }

	/// <summary>
	/// Default helper behaviour: every step is a no-op and CheckData accepts anything, so a
	/// subclass overrides only the steps it needs.
	/// </summary>
	public class DiscountItemBase : IDisposable
	{
		public virtual void Init()
		{
		}

		public virtual bool CheckData(string data, out string ret, EncodeTransfer et)
		{
			ret = "";
			return true;
		}

		public virtual void Make(EncodeTransfer et)
		{
		}

		public virtual void MakeSize(EncodeTransfer et)
		{
		}

		public virtual void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
		{
		}

		public virtual void EndResize(EncodeTransfer et)
		{
		}

		//================================================================
		// Paint
		//================================================================
		public virtual void Paint(Graphics g, float scalePercent, EncodeTransfer et)
		{
		}

        public virtual void Dispose() { }
	}
}
