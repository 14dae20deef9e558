using System;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 標籤單品文字WordBox
    /// </summary>
    public class neoXItemTextBox
    {
        /// <summary>
        /// 結構字元長度
        /// </summary>
        public const int size = 2 + 2 + 1 + 1 + 1 + 1 + 8;      
        /// <summary>
        /// WordBox宽度，単位为0.01英寸
        /// </summary>
        public short width;
        /// <summary>
        /// WordBox高度，単位为0.01英寸
        /// </summary>
        public short height;
        /// <summary>
        /// 行间距
        /// </summary>
        public sbyte lineInterval;
        /// <summary>
        /// Word水平对齐（針對多行文字才有此設定）
        /// </summary>
        public HorAlign horAlign;
        /// <summary>
        /// Word垂直对齐
        /// </summary>
        public VerAlign verAlign;


        /// <summary>
        /// Default box is 300 by 300, which is 3 by 3 inches in 0.01-inch units.
        /// </summary>
        public neoXItemTextBox()
        {
            //WordBox宽度，単位为0.01英寸
            this.width = 300;
            //WordBox高度，単位为0.01英寸
            this.height = 300;
            // 距下一行的垂直间距
            this.lineInterval = 4;
            //Word水平对齐以及垂直对齐
            this.horAlign = HorAlign.Left;
            this.verAlign = VerAlign.Top;
        }

        #region IObject Members

        /// <summary>
        /// 寫入動作
        /// </summary>
        /// <param name="write"></param>
        public void Write(PartnerBuffer write)
        {
            // The size constant counts 2+2+1+1+1+1+8 = 16 bytes, while 7 are written. The fixed
            // record length keeps later records aligned.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(neoXItemTextBox.size);
            pb.WriteShort(this.width);
            pb.WriteShort(this.height);
            pb.WriteSbyte(this.lineInterval);
            pb.WriteByte((byte)this.horAlign);
            pb.WriteByte((byte)this.verAlign);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// 讀出動作
        /// </summary>
        /// <param name="read"></param>
        public void Read(PartnerBuffer read)
        {
            // Reads the same 16-byte span that Write produced, in the same order.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemTextBox.size, false);
            this.width = pb.ReadShort();
            this.height = pb.ReadShort();
            this.lineInterval = pb.ReadSbyte();
            this.horAlign = (HorAlign)pb.ReadByte();
            this.verAlign = (VerAlign)pb.ReadByte();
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
            if (base.Equals(obj))
            {
                return true;
            }
            neoXItemTextBox _value = obj as neoXItemTextBox;
            if (_value == null) return false;
            // Width and height are paired in one test, and so are the two alignments; any mismatch
            // returns false.
            if (_value.width != this.width || !(_value.height == this.height)) return false;
            if (_value.horAlign != this.horAlign || !(_value.verAlign == this.verAlign)) return false;
            if (!(_value.lineInterval == this.lineInterval)) return false;

            return true;
        }


        /// <summary>
        /// 做為目前 <see cref="T:System.Object"></see> 傳回雜湊程式碼 一個 32 位有正負號的整數。雜湊程式碼會用來分類資料以進行演算法設計，例如，使用雜湊表。
        /// </summary>
        /// <returns>目前 <see cref="T:System.Object"></see> 的雜湊程式碼。</returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

        #region Functions
        /// <summary>
        /// 複製結構內容
        /// </summary>
        /// <param name="box">要被複製的對象</param>
        public void CopyTo(neoXItemTextBox box)
        {
            box.width = this.width;
            box.height = this.height;
            box.lineInterval = this.lineInterval;
            box.horAlign = this.horAlign;
            box.verAlign = this.verAlign;
        }


        /// <summary>
        /// 回傳結構的複製值
        /// </summary>
        public neoXItemTextBox Copy()
        {
            neoXItemTextBox box = new neoXItemTextBox();
            CopyTo(box);
            return box;
        }
        #endregion

        /// <summary>
        /// 自「Neo 7 標籤單品格式」匯入
        /// </summary>
        /// <param name="box">「Neo 7 標籤單品格式」文字 WordBox</param>
        public void FromNeo7ItemTextBox(neo7ItemTextBox box)
        {            
            //單位為0.01英吋
            this.width = (short)box.width;
            // The ushort is narrowed to short. Values above 32767 wrap negative; for example 40000
            // becomes -25536.
            this.height = (short)box.height;
            //行距
            this.lineInterval = box.lineInterval;
            this.horAlign = box.horAlign;
            this.verAlign = box.verAlign;          
        }

        /// <summary>
        /// 匯出至「Neo 7 標籤單品格式」
        /// </summary>
        /// <returns> 「Neo 7 標籤單品格式」</returns>
        public neo7ItemTextBox ToNeo7ItemTextBox()
        {
            neo7ItemTextBox box = new neo7ItemTextBox();
            //單位為 0.01 英吋
            box.width = (ushort)this.width;
            // Negative sizes wrap to large values. For example, -1 becomes 65535.
            box.height = (ushort)this.height;
            // 行距
            box.lineInterval = this.lineInterval;
            box.horAlign = this.horAlign;
            box.verAlign = this.verAlign;
            return box;
        }
    }

}
