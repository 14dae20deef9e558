/*
 * Collects the child layouts of a layout, plus layout-wide discount, print-setting and beef data,
 * and fills them from a stream of records in Read. Each record's id names both the child layout
 * and the kind of data it carries. The indexer finds a child by cid and returns null when none
 * matches.
 */
using System.Collections.Generic;

namespace neoXPartner
{
	public class neo7Layout
	{
		//
		public List<neo7ChildLayout> layouts = new List<neo7ChildLayout>();
		/// <summary>
		/// Linear search over layouts by cid; the first match wins.
		/// </summary>
		public neo7ChildLayout this[uint cid]
		{
			get
			{
				foreach (neo7ChildLayout item in this.layouts)
				{
					if (item.cid == cid)
					{
						return item;
					}
				}
				return null;
			}
		}
        public neo7LayoutDiscount discount = new neo7LayoutDiscount();
        public neo7LayoutPrintSetting printSetting = new neo7LayoutPrintSetting();
        //
        public neo7LayoutBeef beef = new neo7LayoutBeef();
        //
        //---------------------------------------------------------------------
        // バッファに書く
        //---------------------------------------------------------------------		
        public void Write(PartnerBuffer buffer, EncodeTransfer et)
		{
		}
		//---------------------------------------------------------------------
		// バッファから読み込む
		//---------------------------------------------------------------------		
		public void Read(PartnerBuffer buffer, EncodeTransfer et, int dataCount)
		{
			for ( int i = 0; i < dataCount; i++ )
			{
				uint size			= buffer.ReadUint();
				uint layId			= buffer.ReadUint();
                // Steps back over layId so the block of size bytes begins at layId. size therefore
                // counts from layId on, not including the size uint itself.
                buffer.Position -= 4;
                PartnerBuffer data	= buffer.ReadPartnerBuffer((long)size);
				// Example: layId 1203 gives child id 1200 and op 3, so the block goes to ReadItems
				// of child 1200. A child is created for its id even when the op fills layout-wide
				// data.
				uint id				= (layId / 100 ) * 100;
				uint op				= layId % 100;
				neo7ChildLayout item = this[id];
				if ( item == null )
				{
					item		= new neo7ChildLayout();
					item.cid	= id;
					item.owner	= this;
					this.layouts.Add(item);
				}
				if (op == 1)
				{
					item.ReadHeader(data, et);
				}
				if (op == 2)
				{
					this.discount.Read(data, et);
				}
				if (op == 3)
				{
					item.ReadItems(data, et);
                }
				if (op == 4)
				{
					item.ReadFixData(data, et);
                }
                if (op == 5)
                {
                    item.ReadFormula(data, et);
                }
				if (op == 6)
				{
					this.printSetting.Read(data, et);
                }
				if (op == 7)
				{
					item.ReadFreeSize(data, et);
				}
                if (op == 8)
                {
                    this.beef.Read(data, et);
                }
                if (op == 9)
                {
                    item.ReadFreeBarcode(data, et);
                }
                if (op == 10)
                {
                    // ここで読んだら、中がずれる　指定ページを読むタイミングで読み直す
                }
                data.Dispose();
			}
		}
	}
}
