/*
 * Holds the display flags of a label item and packs them into one 32-bit word: frame line width
 * and gap, frame line type, rotation, and five booleans (print-out, cross, transparent, hidden,
 * all-items print). Write ORs each field into a fixed bit range, working down from the top bit.
 * Read recovers each field by shifting left to drop the higher fields and then right to drop the
 * lower ones, so the widths and order must match in both methods. Neo 7 import and export map
 * every field except isAllOutLabel.
 */
using System;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 標籤單品結構設定
    /// </summary>
    public class neoXItemProperty
    {        
        /// <summary>
        /// 連結格式創見邊框線寬細度設定，有效值：1,2,3,4。預設值：2。
        /// </summary>
        public uint frameLineWidth = 0;
        /// <summary>
        /// 連結格式創見邊框線框Gap設定，有效值：1-9。預設值：4。
        /// </summary>
        public uint frameInterval = 0;
        /// <summary>
        /// 標籤ITEM隱藏屬性
        /// </summary>
        public bool isHidden;
        /// <summary>
        /// 穿透
        /// </summary>
        public bool isTransparent;
        /// <summary>
        /// 打X
        /// </summary>
        public bool isPrintCross;
        /// <summary>
        /// 列印標籤 
        /// </summary>
        public bool isPrintOut;
        /// <summary>
        /// 全項目列印
        /// </summary>
        public bool isAllOutLabel = false;
        /// <summary>
        /// Item旋轉設定
        /// </summary>
        public ItemRotate rotate;
        /// <summary>
        /// 虛、實線
        /// </summary>
        public LineType frameLineType;


        /// <summary>
        /// Applies the documented defaults of width 2 and gap 4, with isTransparent and isPrintOut
        /// on; isAllOutLabel keeps its false initializer.
        /// </summary>
        public neoXItemProperty()
        {
            //連結格式創見邊框線寬細度設定，預設值：2            
            this.frameLineWidth = 2;
            //連結格式創見邊框線框Gap設定，預設值：4
            this.frameInterval = 4;
            //標籤Item隱藏屬性 (有 Hidden 則不應該 Print out)
            this.isHidden = false;
            //穿透
            this.isTransparent = true;
            //打X列印
            this.isPrintCross = false;
            //列印標籤
            this.isPrintOut = true;
            //創見、DTB、Free Style、QR Code 旋轉
            this.rotate = ItemRotate.Rotate0;
            //Text、Bar Code 格線實、虛線效果
            this.frameLineType = LineType.Normal;
        }

        #region  overrides from System.Object

        /// <summary>
        /// Equals
        /// </summary>
        public override bool Equals(object obj)
        {
            // Reference equality comes first, so an instance always equals itself.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXItemProperty _value = obj as neoXItemProperty;
            if (_value == null) return false;
            if (!(_value.frameInterval == this.frameInterval)) return false;
            if (!(_value.frameLineWidth == this.frameLineWidth)) return false;
            if (!(_value.frameLineType == this.frameLineType)) return false;
            if (!(_value.isPrintCross == this.isPrintCross)) return false;
            if (!(_value.isHidden == this.isHidden)) return false;
            if (!(_value.isTransparent == this.isTransparent)) return false;
            if (!(_value.isPrintOut == this.isPrintOut)) return false;
            if (!(_value.rotate == this.rotate)) return false;
            // isAllOutLabel is part of equality even though the Neo 7 conversions ignore it.
            if (!(_value.isAllOutLabel == this.isAllOutLabel)) return false;

            return true;
        }

        /// <summary>
        /// GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        /// <summary>
        /// 複製結構內容
        /// </summary>
        /// <param name="ipr">要被複製的對象</param>
        public void CopyTo(neoXItemProperty ipr)
        {
            // Copies all nine fields, including isAllOutLabel.
            ipr.frameInterval = this.frameInterval;
            ipr.frameLineWidth = this.frameLineWidth;
            ipr.frameLineType = this.frameLineType;
            ipr.isHidden = this.isHidden;
            ipr.isTransparent = this.isTransparent;
            ipr.isPrintCross = this.isPrintCross;
            ipr.isPrintOut = this.isPrintOut;
            ipr.rotate = this.rotate;
            ipr.isAllOutLabel = this.isAllOutLabel;
        }
        /// <summary>
        /// 回傳結構的複製值
        /// </summary>
        public neoXItemProperty Copy()
        {
            // The new instance starts with constructor defaults, and CopyTo then overwrites every
            // field.
            neoXItemProperty ipr = new neoXItemProperty();
            CopyTo(ipr);
            return ipr;
        }

        #region IObject Members
        
        /// <summary>
        /// 寫入動作
        /// </summary>
        /// <param name="buffer"></param>
        public void Write(PartnerBuffer buffer)
        {
            // Bit layout: 31–28 width, 27–24 gap, 23–22 line type, 21–20 rotate, 19 print-out, 18
            // cross, 17 transparent, 16 hidden, 15 all-items; bits 14–0 stay 0. With the defaults
            // (width 2, gap 4, transparent and print-out on), and if line type and rotate are 0,
            // the word is 0x240A0000.
            uint _value1 = 0;
            // Width and gap each get 4 bits, so only values 0–15 round-trip through Read.
            _value1 |= (frameLineWidth) << (32 - 4);
            
            _value1 |= (frameInterval) << (32 - 4 - 4);
            
            // Line type and rotation each get 2 bits, so only enum values 0–3 fit without
            // overlapping the neighbouring field.
            _value1 |= (uint)frameLineType << (32 - 4 - 4 - 2);

            _value1 |= (uint)rotate << (32 - 4 - 4 - 2 - 2);

            // Each boolean sets one bit and adds nothing when false.
            _value1 |= (uint)(isPrintOut ? (1 << 19) : 0);

            _value1 |= (uint)(isPrintCross ? (1 << 18) : 0);

            _value1 |= (uint)(isTransparent ? (1 << 17) : 0);

            _value1 |= (uint)(isHidden ? (1 << 16) : 0);

            _value1 |= (uint)(isAllOutLabel ? (1 << 15) : 0);

            // Exactly one uint is written, and Read consumes exactly one.
            buffer.WriteUint(_value1);
        }

        /// <summary>
        /// 讀出動作
        /// </summary>
        /// <param name="buffer"></param>
        public void Read(PartnerBuffer buffer)
        {
            // Every field below is taken from this single word, so the buffer advances by one uint
            // only.
            uint _value1 = buffer.ReadUint();

            //連結格式創見邊框線寬細度
            frameLineWidth = (_value1 >> (32 - 4));
            //連結格式創見內的外框線框Gap設定
            frameInterval = (_value1 << 4) >> (32 - 4);
            //文字外框線樣式
            frameLineType = (LineType)((_value1 << (4 + 4)) >> (32 - 2));
            // A left shift of 10 drops width, gap and line type, and a right shift of 30 keeps
            // bits 21–20.
            rotate = (ItemRotate)((_value1 << (4 + 4 + 2)) >> (32 - 2));
            // A left shift of 12 and a right shift of 31 isolate bit 19; for 0x240A0000 this gives
            // 1, so isPrintOut becomes true.
            isPrintOut = ((_value1 << (4 + 4 + 2 + 2)) >> (32 - 1)) == 1 ? true : false;
            isPrintCross = ((_value1 << (4 + 4 + 2 + 2 + 1)) >> (32 - 1)) == 1 ? true : false;
            isTransparent = ((_value1 << (4 + 4 + 2 + 2 + 1 + 1)) >> (32 - 1)) == 1 ? true : false;
            isHidden = ((_value1 << (4 + 4 + 2 + 2 + 1 + 1 + 1)) >> (32 - 1)) == 1 ? true : false;
            // A left shift of 16 brings bit 15 to the top; a word with bits 14–0 set has no effect
            // on any field.
            isAllOutLabel = ((_value1 << (4 + 4 + 2 + 2 + 1 + 1 + 1 + 1)) >> (32 - 1)) == 1 ? true : false;
        }

        #endregion

        /// <summary>
        /// 自「Neo 7 標籤單品格式」匯入
        /// </summary>
        /// <param name="ipr">「Neo 7 標籤單品格式」</param>
        public void FromNeo7ItemProperty(neo7ItemProperty ipr)
        {
            // isAllOutLabel is not imported, so it keeps whatever value this instance already had.
            this.frameInterval = ipr.frameInterval;
            this.frameLineWidth = ipr.frameLineWidth;
            this.frameLineType = ipr.frameLineType;
            this.isHidden = ipr.isHidden;
            this.isTransparent = ipr.isTransparent;
            this.isPrintCross = ipr.isPrintCross;
            this.isPrintOut = ipr.isPrintOut;
            this.rotate = ipr.rotate;
        }

        /// <summary>
        /// 匯出到「Neo 7 標籤單品格式」
        /// </summary>
        /// <returns> 「Neo 7 標籤單品格式」</returns>
        public neo7ItemProperty ToNeo7ItemProperty()
        {
            // isAllOutLabel is not exported; a round trip through Neo 7 loses it.
            neo7ItemProperty ipr = new neo7ItemProperty();
            ipr.frameInterval = this.frameInterval;
            ipr.frameLineWidth = this.frameLineWidth;
            ipr.frameLineType = this.frameLineType;
            ipr.isHidden = this.isHidden;
            ipr.isTransparent = this.isTransparent;
            ipr.isPrintCross = this.isPrintCross;
            ipr.isPrintOut = this.isPrintOut;
            ipr.rotate = this.rotate;

            return ipr;    
        }
    }
}
