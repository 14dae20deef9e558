using System;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 標籤單品二維條碼結構
    /// </summary>
    public class neoXItemQR
    {
        /// <summary>
        /// 結構字元長度 -- 48
        /// </summary>
        public const int size = 48;
        /// <summary>
        /// QR Code 類型
        /// </summary>
        public QrType type;
        /// <summary>
        /// 模組大小
        /// </summary>
        public byte cellSize;
        /// <summary>
        /// Qr code 基礎設定值
        /// </summary>
        public byte maskNo;
        /// <summary>
        /// Written as a raw byte; no range check is made here.
        /// </summary>
        public byte ecLevel;
        /// <summary>
        /// 指定 QR Code 的版本號(0－40)，未指定為 0
        /// </summary>
        public byte version;        
        /// <summary>
        /// 使用 GS1 應用程式特性
        /// </summary>
        public bool isUseGS1;

        public neoXItemQR()
        {
            //Qr code 基礎設定值
            this.type = QrType.Module2;
            // Defaults are cell size 4 and mask number 9.
            this.cellSize = 4;
            this.maskNo = 9;
            this.ecLevel = 0;
            this.version = 0;
            this.isUseGS1 = false;
        }

        #region  overrides from System.Object

        /// <summary>
        /// 判斷兩個 <see cref="T:System.Object"></see> 實例是否相同。
        /// </summary>
        /// <param name="obj"> 要與目前 <see cref="T:System.Object"></see> 進行比較的 <see cref="T:System.Object"></see>。</param>
        /// <returns>如果指定的 <see cref="T:System.Object"></see> 等於目前的 <see cref="T:System.Object"></see>，則為 true；否則為 false。</returns>
        public override bool Equals(object obj)
        {
            // For object, base.Equals is reference equality, so this is only a same-instance
            // shortcut.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXItemQR _value = obj as neoXItemQR;
            if (_value == null) return false;
            if (!(_value.type == this.type)) return false;
            if (!(_value.cellSize == this.cellSize)) return false;
            if (!(_value.maskNo == this.maskNo)) return false;
            if (!(_value.ecLevel == this.ecLevel)) return false;
            if (!(_value.version == this.version)) return false;
            if (!(_value.isUseGS1 == this.isUseGS1)) return false;
            
            return true;
        }


        /// <summary>
        /// 做為目前 <see cref="T:System.Object"></see> 傳回雜湊程式碼 一個 32 位有正負號的整數。雜湊程式碼會用來分類資料以進行演算法設計，例如，使用雜湊表。
        /// </summary>
        /// <returns>目前 <see cref="T:System.Object"></see> 的雜湊程式碼。</returns>
        public override int GetHashCode()
        {
            int hash = 17;
            hash = hash * 31 + this.type.GetHashCode();
            hash = hash * 31 + this.cellSize.GetHashCode();
            hash = hash * 31 + this.maskNo.GetHashCode();
            hash = hash * 31 + this.ecLevel.GetHashCode();
            hash = hash * 31 + this.version.GetHashCode();
            hash = hash * 31 + this.isUseGS1.GetHashCode();
            return hash;
        }
        #endregion

        #region Functions
        /// <summary>
        /// 複製結構內容
        /// </summary>
        /// <param name="qr">要被複製的對象</param>
        public void CopyTo(neoXItemQR qr)
        {
            qr.type = this.type;
            qr.cellSize = this.cellSize;
            qr.maskNo = this.maskNo;
            qr.ecLevel = this.ecLevel;
            qr.version = this.version;
            qr.isUseGS1 = this.isUseGS1;
        }


        /// <summary>
        /// 回傳結構的複製值
        /// </summary>
        public neoXItemQR Copy()
        {
            neoXItemQR qr = new neoXItemQR();
            CopyTo(qr);
            return qr;
        }
        #endregion

        #region IObject Members

        /// <summary>
        /// 寫入動作
        /// </summary>
        /// <param name="write"></param>
        public void Write(PartnerBuffer write)
        {
            // Six bytes are written into a 48-byte record; the remaining bytes are part of the
            // fixed length that Read skips by taking a view of size bytes.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(neoXItemQR.size);
            pb.WriteByte((byte)this.type);
            pb.WriteByte(this.cellSize);
            pb.WriteByte(this.maskNo);
            pb.WriteByte(this.ecLevel);
            pb.WriteByte(this.version);
            pb.WriteBool(this.isUseGS1);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// 讀出動作
        /// </summary>
        /// <param name="read"></param>
        public void Read(PartnerBuffer read)
        {
            // Reads in the same order as Write: type, cell size, mask, error level, version, GS1
            // flag.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemQR.size, false);
            this.type = (QrType)pb.ReadByte();
            this.cellSize = pb.ReadByte();
            this.maskNo = pb.ReadByte();            
            this.ecLevel = pb.ReadByte();
            this.version = pb.ReadByte();
            this.isUseGS1 = pb.ReadBool();
            pb.Dispose();
        }

        #endregion

        /// <summary>
        /// 自 Neo 7 結構匯入
        /// </summary>
        /// <param name="qr">Neo 7 結構</param>
        public void FromNeo7ItemQR(neo7ItemQR qr)
        {
            this.type = qr.type;
            this.cellSize = qr.cellSize;
            this.maskNo = qr.maskNo;
            this.ecLevel = qr.ecLevel;
            // The Neo 7 record supplies no version or GS1 setting, so import always resets them to
            // 0 and false.
            this.version = 0;            
            this.isUseGS1 = false;
        }
       
        /// <summary>
        /// 匯出至 Neo 7 結構
        /// </summary>
        /// <returns>Neo 7 結構</returns>
        public neo7ItemQR ToNeo7ItemQR()
        {
            // Version and GS1 are not exported, so a round trip through Neo 7 loses them.
            neo7ItemQR qr = new neo7ItemQR();
            qr.type = this.type;
            qr.cellSize = this.cellSize;
            qr.maskNo = this.maskNo;
            qr.ecLevel = this.ecLevel;
            return qr;
        }
    }
}
