/*
 * Holds the settings of an RSS barcode item: symbology type, module width, height, check-digit
 * handling, symbols per row, and the position and alignment of the human-readable text. Write
 * packs these into a fixed 48-byte record in the order type, module width, height (two bytes),
 * check digit, symbols, HRI location, HRI alignment. Read consumes them in exactly that order.
 * Equals and GetHashCode both use all seven fields, so equal settings hash alike. Copy gives an
 * independent instance, and the Neo 7 conversions map every field, casting the height between
 * signed and unsigned 16-bit types.
 */
using System;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 標籤單品 Rss 條碼結構
    /// </summary>
    public class neoXItemRSS
    {
        /// <summary>
        /// 結構字元長度 -- 48
        /// </summary>
        public const int size = 48;
        /// <summary>
        /// Stored as one byte, like the other enum fields below.
        /// </summary>
        public RssType type;       
        /// <summary>
        /// RSS 模組寬度，預設為 3
        /// </summary>
        public byte moduleWidth;
        /// <summary>
        /// 條碼高度
        /// </summary>
        public short height;
        /// <summary>
        /// cd, symbolsX, hriLoc and hriAlign each take one byte in the record.
        /// </summary>
        public CDWay cd;
        public byte symbolsX;
        public HriLocation hriLoc;
        public HorAlign hriAlign;
    
        /// <summary>
        /// Defaults: RSS-14 standard, module width 3, height 80, check digit added, 6 symbols, HRI
        /// text at the bottom.
        /// </summary>
        public neoXItemRSS()
        {
            this.type = RssType.Rss14Standard;
            this.moduleWidth = 3;
            this.height = 80;
            this.cd = CDWay.Add;
            this.symbolsX = 6;
            this.hriLoc = HriLocation.Bottom;
            this.hriAlign = HorAlign.Equal;
        }

        #region IObject Members

        /// <summary>
        /// 寫入動作
        /// </summary>
        /// <param name="write"></param>
        public void Write(PartnerBuffer write)
        {
            // Only the first 8 of the 48 bytes carry data, and any new field must be appended
            // after hriAlign to keep Read aligned.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(neoXItemRSS.size);
            pb.WriteByte((byte)this.type);
            pb.WriteByte(this.moduleWidth);
            // Height is the only two-byte field, which shifts every later field by one byte
            // compared with an all-byte layout.
            pb.WriteShort(this.height);
            pb.WriteByte((byte)this.cd);
            pb.WriteByte(this.symbolsX);
            pb.WriteByte((byte)this.hriLoc);
            pb.WriteByte((byte)this.hriAlign);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// 讀出動作
        /// </summary>
        /// <param name="read"></param>
        public void Read(PartnerBuffer read)
        {
            // The record is taken from the caller's buffer with the same 48-byte size that Write
            // uses.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemRSS.size, false);
            this.type = (RssType)pb.ReadByte();
            this.moduleWidth = pb.ReadByte();
            this.height = pb.ReadShort();
            this.cd = (CDWay)pb.ReadByte();
            this.symbolsX = pb.ReadByte();
            this.hriLoc = (HriLocation)pb.ReadByte();
            this.hriAlign = (HorAlign)pb.ReadByte();

            pb.Dispose();
        }

        #endregion

        #region  overrides from System.Object

        /// <summary>
        /// 判斷兩個 <see cref="T:System.Object"></see> 實例是否相同。
        /// </summary>
        /// <param name="obj"> 要與目前 <see cref="T:System.Object"></see> 進行比較的 <see cref="T:System.Object"></see>。</param>
        /// <returns>如果指定的 <see cref="T:System.Object"></see> 等於目前的 <see cref="T:System.Object"></see>，則為 true；否則為 false。</returns>
        public override bool Equals(object obj)
        {
            // The reference check returns true for the same instance before any field is compared.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXItemRSS _value = obj as neoXItemRSS;
            if (_value == null) return false;
            if (!(_value.type == this.type)) return false;
            if (!(_value.moduleWidth == this.moduleWidth)) return false;
            if (!(_value.height == this.height)) return false;
            if (!(_value.cd == this.cd)) return false;
            if (!(_value.symbolsX == this.symbolsX)) return false;
            if (!(_value.hriLoc == this.hriLoc)) return false;
            if (!(_value.hriAlign == this.hriAlign)) return false;
            
            return true;
        }


        /// <summary>
        /// 做為目前 <see cref="T:System.Object"></see> 傳回雜湊程式碼 一個 32 位有正負號的整數。雜湊程式碼會用來分類資料以進行演算法設計，例如，使用雜湊表。
        /// </summary>
        /// <returns>目前 <see cref="T:System.Object"></see> 的雜湊程式碼。</returns>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap on overflow instead of throwing if the
            // project compiles with overflow checking.
            unchecked
            {
                // Each step multiplies by 31 before adding, so the same values in a different
                // field order hash differently.
                int hash = this.type.GetHashCode();
                hash = hash * 31 + this.moduleWidth.GetHashCode();
                hash = hash * 31 + this.height.GetHashCode();
                hash = hash * 31 + this.cd.GetHashCode();
                hash = hash * 31 + this.symbolsX.GetHashCode();
                hash = hash * 31 + this.hriLoc.GetHashCode();
                hash = hash * 31 + this.hriAlign.GetHashCode();
                return hash;
            }
        }
        #endregion

        #region Functions
        /// <summary>
        /// 複製結構內容
        /// </summary>
        /// <param name="rss">要被複製的對象</param>
        public void CopyTo(neoXItemRSS rss)
        {
            // Every field is a value type, so plain assignment already gives a full copy.
            rss.type = this.type;
            rss.moduleWidth = this.moduleWidth;
            rss.height = this.height;
            rss.cd = this.cd;
            rss.symbolsX = this.symbolsX;
            rss.hriLoc = this.hriLoc;
            rss.hriAlign = this.hriAlign;
        }


        /// <summary>
        /// 回傳結構的複製值
        /// </summary>
        public neoXItemRSS Copy()
        {
            neoXItemRSS rss = new neoXItemRSS();
            CopyTo(rss);
            return rss;
        }
        #endregion

        /// <summary>
        /// 自 Neo 7 結構匯入
        /// </summary>
        /// <param name="rss">Neo 7 結構</param>
        public void FromNeo7ItemRss(neo7ItemRSS rss)
        {
            this.type = rss.type;            
            this.moduleWidth= rss.moduleWidth;
            // The explicit cast keeps only the low 16 bits as a signed value, so a Neo 7 height
            // above 32767 becomes negative here.
            this.height = (short)rss.height;
            this.cd = rss.cd;
            this.symbolsX = rss.symbolsX;
            this.hriLoc = rss.hriLoc;
            this.hriAlign = rss.hriAlign;
        }

        /// <summary>
        /// 匯出至 Neo 7 結構
        /// </summary>
        /// <returns>Neo 7 結構</returns>
        public neo7ItemRSS ToNeo7ItemRss()
        {
            neo7ItemRSS rss = new neo7ItemRSS();
            rss.type = this.type;
            rss.moduleWidth = this.moduleWidth;
            //設定條碼的高度，單位為：inch/100。
            rss.height = (ushort)this.height;
            rss.cd = this.cd;
            rss.symbolsX = this.symbolsX;
            rss.hriLoc = this.hriLoc;
            rss.hriAlign = this.hriAlign;
            return rss;
        }
    }

}
