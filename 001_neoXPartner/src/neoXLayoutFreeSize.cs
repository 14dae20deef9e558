/*
 * Holds free-size and free-barcode layout data. It makes copies, compares instances field by
 * field, converts to and from the neo7 classes, and serialises to and from PartnerBuffer streams.
 * neoXLayoutFreeSize and neoXLayoutFreeBarcode each write a header, built in a separate buffer
 * made with headerSize, and then their items back to back. Read consumes the stream in that same
 * order, so header fields, their order and the item layout must change together on both sides.
 * Each barcode item is packed in its own buffer made with size, and the container's Read also uses
 * that figure to bound the item count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace neoXPartner
{
// *****************************************************************************
// クラス: neoXLayoutFreeSize
//
/// <summary>
///	ユーザー任意・サイズレイアウト情報を管理する
/// </summary>
// *****************************************************************************
	public class neoXLayoutFreeSize
	{
		/// <summary>
		/// Items in stream order. Read replaces the whole list, and Equals compares them by
		/// position, so order matters.
		/// </summary>
		public List<neoXLayoutFreeSizeItem> items = new List<neoXLayoutFreeSizeItem>( );
		/// <summary>
		/// Size passed to MakeAPartnerBuffer for the header in both Write and Read; changing it on
		/// one side only would misplace every item that follows.
		/// </summary>
		public const int headerSize = 64;

		/// <summary>
		/// コピーを作成として返す
		/// </summary>
		/// <returns></returns>
		public neoXLayoutFreeSize Copy( )
		{
			// Builds a new instance and fills it through CopyTo, so both copy paths share one
			// field list.
			neoXLayoutFreeSize retfs = new neoXLayoutFreeSize( );
			CopyTo( retfs );

			return retfs;
		}

		/// <summary>
		/// 指定されたネオレイアウトに内容をコピーする
		/// </summary>
		/// <param name="lay"></param>
		public void CopyTo( neoXLayoutFreeSize fs )
		{
			// The target's existing items are dropped first, so copying into a populated instance
			// replaces rather than appends. Each item goes through its own Copy instead of being
			// added by reference.
			fs.items.Clear( );
			foreach( neoXLayoutFreeSizeItem item in items )
			{
				fs.items.Add( item.Copy( ) );
			}
		}

		/// <summary>
		/// 対象と等しいかどうか
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals( object obj )
		{
			// The base here is object, whose Equals is reference equality, so the same instance
			// returns true before the item walk.
			if( base.Equals( obj ) )
			{
				return true;
			}
			else
			{
				neoXLayoutFreeSize fs = obj as neoXLayoutFreeSize;

				if( fs == null )
				{
					return false;
				}
				else if( fs.items.Count != items.Count )
				{
					return false;
				}
				else
				{
					// Counts already match, so items are compared pairwise by index; the same
					// items in another order make the instances unequal.
					for( int i = 0 ; i < fs.items.Count ; i++ )
					{
						if( !items[ i ].Equals( fs.items[ i ] ) )
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		public override int GetHashCode( )
		{
			return base.GetHashCode( );
		}

		public override string ToString( )
		{
			return string.Format( "ItemCount: {0}" , items.Count );
		}

		/// <summary>
		/// 送信用バッファに展開する
		/// </summary>
		/// <param name="write"></param>
		/// <param name="et"></param>
		public void Write( PartnerBuffer write , EncodeTransfer et , int cid )
		{
			// The header is assembled in its own buffer of headerSize and appended as one block
			// before any item, which is the layout Read expects.
			PartnerBuffer hbuf = PartnerBuffer.MakeAPartnerBuffer( headerSize );
			// cid + 4 goes in the header-size slot, e.g. cid 10 writes 14; the barcode container
			// writes cid + 5 instead.
			hbuf.WriteInt( cid + 4 );		//詳細ヘッダーサイズ
			hbuf.WriteInt( items.Count );	//アイテム数

			write.WritePartnerBuffer( hbuf );
			hbuf.Dispose( );

			//内包アイテムを詰め込む
			foreach( neoXLayoutFreeSizeItem item in items )
			{
				// Items follow the header in list order with no separator, each writing its own
				// record.
				item.Write( write , et );
			}
		}

		/// <summary>
		/// 受信用バッファから読み込む
		/// </summary>
		/// <param name="write"></param>
		/// <param name="et"></param>
		public void Read( PartnerBuffer read , EncodeTransfer et )
		{
			// The header is taken from read as a headerSize buffer before any item, mirroring
			// Write.
			PartnerBuffer hbuf = PartnerBuffer.MakeAPartnerBuffer( read , headerSize , false );
			int detHeaderSize = hbuf.ReadInt( );	//詳細ヘッダーサイズ
			int itemCount = hbuf.ReadInt( );		//アイテム数
			hbuf.Dispose( );

			// A negative count is rejected, and so is any count above read.Length; e.g. a count of
			// 500 against a Length of 200 throws InvalidDataException before the list is touched.
			if( itemCount < 0 || itemCount > read.Length )
			{
				throw new InvalidDataException( "item count out of range" );
			}

			// Cleared only after validation, so a bad header leaves existing items intact; an
			// exception from an item's Read later leaves the list partly filled.
			items.Clear( );
			//アイテムを詰め込む
			for( int i = 0 ; i < itemCount ; i++ )
			{
				neoXLayoutFreeSizeItem item = new neoXLayoutFreeSizeItem( );
				item.Read( read , et );
				items.Add( item );
			}
		}
		/// <summary>
		/// neo7のLayoutFreeSizeから情報コピーする
		/// </summary>
		/// <param name="fs"></param>
		public void FromNeo7LayoutFreeSize(neo7LayoutFreeSize fs)
		{
			// Replaces the current items with converted neo7 items, keeping their order.
			items.Clear();
			foreach( neo7LayoutFreeSizeItem i in fs.items )
			{
				neoXLayoutFreeSizeItem item = new neoXLayoutFreeSizeItem();
				item.FromNeo7LayoutFreeSizeItem(i);
				items.Add(item);
			}
		}
		/// <summary>
		/// neo7のLayoutFreeSizeに変換して返す
		/// </summary>
		/// <returns></returns>
		public neo7LayoutFreeSize ToNeo7LayoutFreeSize()
		{
			// Builds a fresh neo7 object on each call; the neoX items are converted, not shared.
			neo7LayoutFreeSize fs = new neo7LayoutFreeSize();
			foreach( neoXLayoutFreeSizeItem item in items )
			{
				fs.items.Add(item.ToNeo7LayoutFreeSizeItem());
			}
			return fs;
		}
	}

	/// <summary>
	/// Barcode layout block: index ranges, a group id and a minimum height travel in the header,
	/// followed by a list of barcode items.
	/// </summary>
	public class neoXLayoutFreeBarcode
	{
		/// <summary>
		/// Every index starts at -1 and changes only through CopyTo, Read or
		/// FromNeo7LayoutFreeBarcode.
		/// </summary>
		public short upBarcodeIndexStart = -1;
		public short upBarcodeIndexEnd = -1;
		public short barcodeIndexStart = -1;
		public short barcodeIndexEnd = -1;
		public short downBarcodeIndexStart = -1;
		public short downBarcodeIndexEnd = -1;
		public short vLineIndexStart = -1;
		public short vLineIndexEnd = -1;
		public string barcodeGroupId = "";
		/// <summary>
		/// Default minimum height of 3 until overwritten; it is written as a float at the end of
		/// the header.
		/// </summary>
		public float barcodeHeightMin = 3;
		public List<neoXLayoutFreeBarcodeItem> items = new List<neoXLayoutFreeBarcodeItem>();
		public const int headerSize = 64;

		/// <summary>
		/// コピーを作成として返す
		/// </summary>
		/// <returns></returns>
		public neoXLayoutFreeBarcode Copy()
		{
			neoXLayoutFreeBarcode retfb = new neoXLayoutFreeBarcode();
			CopyTo(retfb);

			return retfb;
		}

		/// <summary>
		/// 指定されたネオレイアウトに内容をコピーする
		/// </summary>
		/// <param name="lay"></param>
		public void CopyTo(neoXLayoutFreeBarcode lfb)
		{
			// Copies every scalar and then rebuilds the item list from per-item copies. A field
			// added to the class must also be added to Equals, Write, Read and both neo7
			// conversions.
			lfb.upBarcodeIndexStart = this.upBarcodeIndexStart;
			lfb.upBarcodeIndexEnd = this.upBarcodeIndexEnd;
			lfb.barcodeIndexStart = this.barcodeIndexStart;
			lfb.barcodeIndexEnd = this.barcodeIndexEnd;
			lfb.downBarcodeIndexStart = this.downBarcodeIndexStart;
			lfb.downBarcodeIndexEnd = this.downBarcodeIndexEnd;
			lfb.vLineIndexStart = this.vLineIndexStart;
			lfb.vLineIndexEnd = this.vLineIndexEnd;
			lfb.barcodeGroupId = this.barcodeGroupId;
			lfb.barcodeHeightMin = this.barcodeHeightMin;
			
			lfb.items.Clear();
			foreach (neoXLayoutFreeBarcodeItem item in this.items)
			{
				lfb.items.Add(item.Copy());
			}
		}

		/// <summary>
		/// 対象と等しいかどうか
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// object.Equals is reference equality, so the same instance returns true without
			// comparing fields.
			if (base.Equals(obj))
			{
				return true;
			}
			else
			{
				neoXLayoutFreeBarcode lfb = obj as neoXLayoutFreeBarcode;

				if (lfb == null)
				{
					return false;
				}
				else if (lfb.upBarcodeIndexStart != this.upBarcodeIndexStart)
				{
					return false;
				}
				else if (lfb.upBarcodeIndexEnd != this.upBarcodeIndexEnd)
				{
					return false;
				}
				else if (lfb.barcodeIndexStart != this.barcodeIndexStart)
				{
					return false;
				}
				else if (lfb.barcodeIndexEnd != this.barcodeIndexEnd)
				{
					return false;
				}
				else if (lfb.downBarcodeIndexStart != this.downBarcodeIndexStart)
				{
					return false;
				}
				else if (lfb.downBarcodeIndexEnd != this.downBarcodeIndexEnd)
				{
					return false;
				}
				else if (lfb.vLineIndexStart != this.vLineIndexStart)
				{
					return false;
				}
				else if (lfb.vLineIndexEnd != this.vLineIndexEnd)
				{
					return false;
				}
				else if (lfb.barcodeGroupId != this.barcodeGroupId)
				{
					return false;
				}
				else if (lfb.barcodeHeightMin != this.barcodeHeightMin)
				{
					return false;
				}
				else if (lfb.items.Count != this.items.Count)
				{
					return false;
				}
				else
				{
					// Items are compared pairwise in order once the counts match.
					for (int i = 0; i < this.items.Count; i++)
					{
						if (!this.items[i].Equals(lfb.items[i]))
						{
							return false;
						}
					}
					return true;
				}
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// 送信用バッファに展開する
		/// </summary>
		/// <param name="write"></param>
		/// <param name="et"></param>
		public void Write(PartnerBuffer write, EncodeTransfer et, int cid)
		{
			PartnerBuffer hbuf = PartnerBuffer.MakeAPartnerBuffer(headerSize);
			// cid + 5 here, one more than the free-size header, e.g. cid 10 writes 15.
			hbuf.WriteInt(cid + 5);		//詳細ヘッダーサイズ
			hbuf.WriteInt(this.items.Count);	//アイテム数
			// Eight shorts in fixed order: the up, main, down and vertical-line start/end pairs.
			// Read takes them back in exactly this sequence.
			hbuf.WriteShort(this.upBarcodeIndexStart);
			hbuf.WriteShort(this.upBarcodeIndexEnd);
			hbuf.WriteShort(this.barcodeIndexStart);
			hbuf.WriteShort(this.barcodeIndexEnd);
			hbuf.WriteShort(this.downBarcodeIndexStart);
			hbuf.WriteShort(this.downBarcodeIndexEnd);
			hbuf.WriteShort(this.vLineIndexStart);
			hbuf.WriteShort(this.vLineIndexEnd);
			// The group id is written as an ASCII field with width 4, then the float minimum
			// height. Both must follow the shorts to line up with Read.
			hbuf.WriteAsciiString(this.barcodeGroupId, 4);
			hbuf.WriteFloat(this.barcodeHeightMin);

			write.WritePartnerBuffer(hbuf);
			hbuf.Dispose();

			//内包アイテムを詰め込む
			foreach (neoXLayoutFreeBarcodeItem item in this.items)
			{
				// Items follow the header back to back, each as its own fixed-size record.
				item.Write(write, et);
			}
		}

		/// <summary>
		/// 受信用バッファから読み込む
		/// </summary>
		/// <param name="write"></param>
		/// <param name="et"></param>
		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			PartnerBuffer hbuf = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
			int detHeaderSize = hbuf.ReadInt();                      //詳細ヘッダーサイズ
			int itemCount = hbuf.ReadInt();						//アイテム数
			this.upBarcodeIndexStart = hbuf.ReadShort();
			this.upBarcodeIndexEnd = hbuf.ReadShort();
			this.barcodeIndexStart = hbuf.ReadShort();
			this.barcodeIndexEnd = hbuf.ReadShort();
			this.downBarcodeIndexStart = hbuf.ReadShort();
			this.downBarcodeIndexEnd = hbuf.ReadShort();
			this.vLineIndexStart = hbuf.ReadShort();
			this.vLineIndexEnd = hbuf.ReadShort();
			this.barcodeGroupId = hbuf.ReadAsciiString(4);
			this.barcodeHeightMin = hbuf.ReadFloat();

			hbuf.Dispose();

			// The count is checked against Length at size bytes per item, in long arithmetic so a
			// large count cannot wrap. Three items need 384 bytes. A count of 20,000,000 gives
			// 2,560,000,000, which is beyond int.MaxValue, so int multiplication would turn it
			// negative and let it pass.
			if (itemCount < 0 || (long)itemCount * neoXLayoutFreeBarcodeItem.size > read.Length)
			{
				throw new InvalidDataException("item count out of range");
			}

			// Cleared only after the count check, so a rejected header leaves the old items in
			// place.
			this.items.Clear();
			//アイテムを詰め込む
			for (int i = 0; i < itemCount; i++)
			{
				neoXLayoutFreeBarcodeItem item = new neoXLayoutFreeBarcodeItem();
				item.Read(read, et);
				this.items.Add(item);
			}
		}
		/// <summary>
		/// neo7のLayoutFreeBarcodeから情報コピーする
		/// </summary>
		/// <param name="lfb"></param>
		public void FromNeo7LayoutFreeBarcode(neo7LayoutFreeBarcode lfb)
		{
			// Copies each scalar from the neo7 object, then replaces the items with converted
			// ones.
			this.upBarcodeIndexStart = lfb.upBarcodeIndexStart;
			this.upBarcodeIndexEnd = lfb.upBarcodeIndexEnd;
			this.barcodeIndexStart = lfb.barcodeIndexStart;
			this.barcodeIndexEnd = lfb.barcodeIndexEnd;
			this.downBarcodeIndexStart = lfb.downBarcodeIndexStart;
			this.downBarcodeIndexEnd = lfb.downBarcodeIndexEnd;
			this.vLineIndexStart = lfb.vLineIndexStart;
			this.vLineIndexEnd = lfb.vLineIndexEnd;
			this.barcodeGroupId = lfb.barcodeGroupId;
			this.barcodeHeightMin = lfb.barcodeHeightMin;
			this.items.Clear();
			foreach (neo7LayoutFreeBarcodeItem i in lfb.items)
			{
				neoXLayoutFreeBarcodeItem item = new neoXLayoutFreeBarcodeItem();
				item.FromNeo7LayoutFreeBarcodeItem(i);
				this.items.Add(item);
			}
		}
		/// <summary>
		/// neo7のLayoutFreeBarcodeに変換して返す
		/// </summary>
		/// <returns></returns>
		public neo7LayoutFreeBarcode ToNeo7LayoutFreeBarcode()
		{
			// Mirrors FromNeo7LayoutFreeBarcode field for field, so a round trip keeps every
			// scalar and the item order.
			neo7LayoutFreeBarcode lfb = new neo7LayoutFreeBarcode();
			lfb.upBarcodeIndexStart = this.upBarcodeIndexStart;
			lfb.upBarcodeIndexEnd = this.upBarcodeIndexEnd;
			lfb.barcodeIndexStart = this.barcodeIndexStart;
			lfb.barcodeIndexEnd = this.barcodeIndexEnd;
			lfb.downBarcodeIndexStart = this.downBarcodeIndexStart;
			lfb.downBarcodeIndexEnd = this.downBarcodeIndexEnd;
			lfb.vLineIndexStart = this.vLineIndexStart;
			lfb.vLineIndexEnd = this.vLineIndexEnd;
			lfb.barcodeGroupId = this.barcodeGroupId;
			lfb.barcodeHeightMin = this.barcodeHeightMin;
			lfb.items.Clear();
			foreach (neoXLayoutFreeBarcodeItem item in this.items)
			{
				lfb.items.Add(item.ToNeo7LayoutFreeBarcodeItem());
			}
			return lfb;
		}
	}
	/// <summary>
	/// One barcode-layout entry, packed into a record made with size. Its type is not serialised;
	/// Read rebuilds it from the id.
	/// </summary>
	public class neoXLayoutFreeBarcodeItem
	{
		public string id = "";
		public FreeBarcodeItemType type = FreeBarcodeItemType.None;
		public string itemId = "";
		public string groupId = "";
		public string upItem = "";//NFIT7タグ・"BCODFIX0X"
		public short upDiscance = 0;    //mm x 100
		public string downItem = "";//NFIT7タグ・"BCODFIX0X"
		public short downDistance = 0;  //mm x 100
		/// <summary>
		/// Same scale as the distances, so 350 stands for 3.5 mm.
		/// </summary>
		public short height = 0;        //mm x 100
		public FreeBarcodeAlignType align = FreeBarcodeAlignType.Top;
		public bool isUseTextBoxEx = false;
		public bool isMaxSize = false;

		/// <summary>
		/// Record size used by Write and Read for one item, and by neoXLayoutFreeBarcode.Read to
		/// bound the item count.
		/// </summary>
		public const int size = 128;

		/// <summary>
		/// コピーを作成として返す
		/// </summary>
		/// <returns></returns>
		public neoXLayoutFreeBarcodeItem Copy()
		{
			neoXLayoutFreeBarcodeItem retfbi = new neoXLayoutFreeBarcodeItem();
			CopyTo(retfbi);
			return retfbi;
		}

		/// <summary>
		/// 指定されたネオレイアウトに内容をコピーする
		/// </summary>
		/// <param name="lay"></param>
		public void CopyTo(neoXLayoutFreeBarcodeItem fbi)
		{
			// Copies all twelve fields, including type, which Write leaves out.
			fbi.id = this.id;
			fbi.type = this.type;
			fbi.itemId = this.itemId;
			fbi.groupId = this.groupId;
			fbi.upItem = this.upItem;
			fbi.upDiscance = this.upDiscance;
			fbi.downItem = this.downItem;
			fbi.downDistance = this.downDistance;
			fbi.height = this.height;
			fbi.align = this.align;
			fbi.isUseTextBoxEx = this.isUseTextBoxEx;
			fbi.isMaxSize = this.isMaxSize;
		}

		/// <summary>
		/// 対象と等しいかどうか
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			// Reference equality short-circuits to true before any field comparison.
			if (base.Equals(obj))
			{
				return true;
			}
			else
			{
				neoXLayoutFreeBarcodeItem fbi = obj as neoXLayoutFreeBarcodeItem;

				if (fbi == null)
				{
					return false;
				}
				else if (fbi.id != this.id)
				{
					return false;
				}
				else if (fbi.type != this.type)
				{
					return false;
				}
				else if (fbi.itemId != this.itemId)
				{
					return false;
				}
				else if (fbi.groupId != this.groupId)
				{
					return false;
				}
				else if (fbi.upItem != this.upItem)
				{
					return false;
				}
				else if (fbi.upDiscance != this.upDiscance)
				{
					return false;
				}
				else if (fbi.downItem != this.downItem)
				{
					return false;
				}
				else if (fbi.downDistance != this.downDistance)
				{
					return false;
				}
				else if (fbi.height != this.height)
				{
					return false;
				}
				else if (fbi.align != this.align)
				{
					return false;
				}
				else if (fbi.isUseTextBoxEx != this.isUseTextBoxEx)
				{
					return false;
				}
				else if (fbi.isMaxSize != this.isMaxSize)
				{
					return false;
				}
				else
				{
					return true;
				}
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return base.ToString();
		}

		/// <summary>
		/// 送信用バッファに展開する
		/// </summary>
		/// <param name="write"></param>
		/// <param name="et"></param>
		public void Write(PartnerBuffer write, EncodeTransfer et)
		{
			// Wire order differs from declaration order: id, then align as an int, upItem,
			// downItem, the two distances, itemId, groupId, height and the two flags. type is
			// omitted.
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(size);
			buf.WriteAsciiString(id, 4);
			buf.WriteInt((int)align);
			buf.WriteAsciiString(upItem, 4);
			buf.WriteAsciiString(downItem, 4);
			buf.WriteShort(upDiscance);
			buf.WriteShort(downDistance);
			buf.WriteAsciiString(itemId, 4);
			buf.WriteAsciiString(groupId, 4);
			buf.WriteShort(height);
			buf.WriteBool(isUseTextBoxEx);
			buf.WriteBool(isMaxSize);
			write.WritePartnerBuffer(buf);
			buf.Dispose();
		}

		/// <summary>
		/// 受信用バッファから読み込む
		/// </summary>
		/// <param name="write"></param>
		/// <param name="et"></param>
		public void Read(PartnerBuffer read, EncodeTransfer et)
		{
			PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
			// Reads the fields in the same order and widths Write uses; a change to either method
			// must be mirrored here.
			id = buf.ReadAsciiString(4);
			align = (FreeBarcodeAlignType)buf.ReadInt();
			upItem = buf.ReadAsciiString(4);
			downItem = buf.ReadAsciiString(4);
			upDiscance = buf.ReadShort();
			downDistance = buf.ReadShort();
			itemId = buf.ReadAsciiString(4);
			groupId = buf.ReadAsciiString(4);
			height = buf.ReadShort();
			isUseTextBoxEx = buf.ReadBool();
			isMaxSize = buf.ReadBool();

			buf.Dispose();
			// type comes from the first letter of id, so "G01" sets Group and "B12" sets Barcode.
			// An empty id, or any other first letter, leaves type as it was, which is None on a
			// new instance.
			if (!string.IsNullOrEmpty(id))
			{
				if (id[0] == 'F') type = FreeBarcodeItemType.FreeItem;
				if (id[0] == 'X') type = FreeBarcodeItemType.FixItem;
				if (id[0] == 'G') type = FreeBarcodeItemType.Group;
				if (id[0] == 'B') type = FreeBarcodeItemType.Barcode;
			}
		}
		/// <summary>
		/// neo7のLayoutFreeBarcodeItemから情報コピーする
		/// </summary>
		/// <param name="fbi"></param>
		public void FromNeo7LayoutFreeBarcodeItem(neo7LayoutFreeBarcodeItem fbi)
		{
			// Copies all twelve fields from neo7; the distances and height pass through explicit
			// short casts.
			this.id = fbi.id;
			this.type = fbi.type;
			this.itemId = fbi.itemId;
			this.groupId = fbi.groupId;
			this.upItem = fbi.upItem;
			this.upDiscance = (short)fbi.upDiscance;
			this.downItem = fbi.downItem;
			this.downDistance = (short)fbi.downDistance;
			this.height = (short)fbi.height;
			this.align = fbi.align;
			this.isUseTextBoxEx = fbi.isUseTextBoxEx;
			this.isMaxSize = fbi.isMaxSize;
		}
		/// <summary>
		/// neo7のLayoutFreeBarcodeItemに変換して返す
		/// </summary>
		/// <returns></returns>
		public neo7LayoutFreeBarcodeItem ToNeo7LayoutFreeBarcodeItem()
		{
			neo7LayoutFreeBarcodeItem ret = new neo7LayoutFreeBarcodeItem();
			ret.id = this.id;
			ret.type = this.type;
			ret.itemId = this.itemId;
			ret.groupId = this.groupId;
			ret.upItem = this.upItem;
			// Distances and height go out through ushort casts. Under unchecked conversion, a
			// negative short such as -1 becomes 65535.
			ret.upDiscance = (ushort)this.upDiscance;
			ret.downItem = this.downItem;
			ret.downDistance = (ushort)this.downDistance;
			ret.height = (ushort)this.height;
			ret.align = this.align;
			ret.isUseTextBoxEx = this.isUseTextBoxEx;
			ret.isMaxSize = this.isMaxSize;
			return ret;
		}
	}
}
