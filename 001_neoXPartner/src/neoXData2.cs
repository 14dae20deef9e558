/*
 * Defines two fixed-size item parameter records, alignment with width and barcode settings. Each
 * has a deep copy, a field-by-field Equals, Write and Read against a PartnerBuffer, and conversion
 * to and from the matching neo7 type. Each record's Write builds a block of its class's size
 * constant and its Read opens one of the same size, so both sides must keep one field order.
 * Converting from neo7 casts the width or height to short, and for barcodes resets isCode128CodeC
 * to false. The other four classes report nothing to write, and their Read and Write do nothing.
 */
using System;
using Ionic.Zip;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// * 참조하지 마세요. Format : byte or int or sbyte + (Variable) * Type : byte(0, 1(MaxDen Module:0-9), 2) + (Variable) 
    /// </summary>
    public class neoXTeltavikFontControlManager
    {
        /// <summary>
        /// Always returns false, and Read and Write below leave the buffer untouched.
        /// </summary>
        public bool IsWriteFile()
        {
            return false;
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
    }
    /// <summary>
    /// Teltavik 전용 Header Extend Class.
    /// </summary>
    public class neoXHeaderEx
    {
        /// <summary>
        /// Reads nothing and writes nothing; IsWriteFile below returns false.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
        public bool IsWriteFile()
        {
            return false;
        }
    }

    /// <summary>
    /// Teltavik Item관리 클래스입니다.
    /// </summary>
    /// <remarks>
    /// TeltavikFontControlManager 와 비슷한 기능
    /// </remarks>
    public class neoXTeltavikItemManager
    {
        /// <summary>
        /// Always returns false; Read and Write do nothing.
        /// </summary>
        public bool IsWriteFile()
        {
            return false;
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {

        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
    }

    public class neoXTeltavikLogManager

    {
        /// <summary>
        /// Always returns false; Read and Write do nothing.
        /// </summary>
        public bool IsWriteFile()
        {
            return false;
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
    }

    /// <summary>
    /// 항목 정렬 클래스
    /// </summary>
    public class neoXItemAlign
    {
        /// <summary>
        /// The fields fill 3 of these 8 bytes; Read and Write both open blocks of this size, so
        /// each align record takes the same space in the file.
        /// </summary>
        public const int size = 8;    // 2 + 1.

        // * 데이터 Align이 바뀌면 버전을 올려야됩니다.
        public short width = 0;
        /// <summary>
        /// New items are left-aligned with width 0 until set or read.
        /// </summary>
        public HorAlign align = HorAlign.Left;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXItemAlign other = obj as neoXItemAlign;
            if (other == null)
                return false;

            // Identical references match at once; otherwise width and align must both be equal.
            if (other.width != this.width)
                return false;

            if (other.align != this.align)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXItemAlign Copy()
        {
            neoXItemAlign cCopy = new neoXItemAlign();
            CopyTo(cCopy);
            return cCopy;
        }

        /// <summary>
        /// 각 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <param name="nalign">Copy될 neoXItemAlign 인스턴스 참조</param>
        public void CopyTo(neoXItemAlign nalign)
        {
            // Copies both fields, the same pair that Equals compares.
            nalign.width = this.width;
            nalign.align = this.align;
        }

        #region Write, Read
        public void Write(PartnerBuffer write)
        {
            // Width goes first as a short, then align as one byte, the order Read decodes.
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(neoXItemAlign.size);
            infos.WriteShort(width);
            infos.WriteByte((byte)align);
            write.WritePartnerBuffer(infos);
            infos.Dispose();
        }

        /// <summary>
        /// 항목을 Read합니다.
        /// </summary>
        /// <param name="read"></param>
        public void Read(PartnerBuffer read)
        {
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemAlign.size, false);

            width = infos.ReadShort();
            // The byte is cast straight back to HorAlign, with no check that it names a defined
            // value.
            align = (HorAlign)infos.ReadByte();
            infos.Dispose();

        }
        #endregion

        #region Neo7ItemAlign (~7.0.0)
        public void FromNeo7ItemAlign(neo7ItemAlign nalign)
        {
            // The cast to short keeps only the low 16 bits in C#'s default unchecked context, so a
            // width of 40000 comes back as -25536.
            width = (short)nalign.width;
            align = nalign.align;
        }

        public neo7ItemAlign ToNeo7ItemAlign()
        {
            neo7ItemAlign nalign = new neo7ItemAlign();

            // The cast to ushort maps a negative width upward, so -1 becomes 65535.
            nalign.width = (ushort)width;
            nalign.align = align;

            return nalign;
        }
        #endregion
    }

    /// <summary>
    /// Barcode 전용 Parameter
    /// </summary>
    public class neoXItemBarcode
    {
        /// <summary>
        /// By the byte counts noted in Write, the fields use 25 of these 48 bytes.
        /// </summary>
        public const int size = 48;

        public short height;                // Barcode 전용 : JWD Set only
        public bool isSpaceReserve;         // 10/2015 원래는 TeltavikJWD 전용 : JWD Set only
        public byte moduleWidth;            // Barcode 전용

        ///<remarks>막대바코드 구성시 요구되는 굵은 막대와 가는 막대의 비율</remarks>
        public BarRatio ratio;                  // 10/2015 원래는 Barcode 전용
        public CDWay cd;                    // 10/2015 원래는 Barcode(QR도 넣었어야 한다.) 전용가락
        public HriLocation hriLoc;              // 10/2015 원래는 Barcode 전용
        public HorAlign hriAlign;               // 10/2015 원래는 Barcode 전용
        public bool isNonplu;                   // 10/2015 원래는 Barcode 전용
        public bool isPriceCheck;

        public bool isCode128Ext;               // Barcode Ext Value
        public bool isGreaterMarkForEAN;        // Ean.13 Greater Mark

        public sbyte codebarStart;
        public sbyte codebarEnd;

        public bool isITF25BearerBarsEnable;    // ITF25 bearer Bars 라인 Draw 여부(2010-10-19)
        public bool isFixCD = false;

        /// <remarks>   바코드 강제 code C설정이 기본값(2108.11.08) </remarks>
        public bool isCode128CodeC = true;

        /// <summary>
        /// Sets every field except isFixCD and isCode128CodeC, which keep their initial values
        /// false and true; codebarStart and codebarEnd both start at 'A', which is 65 as an sbyte.
        /// </summary>
        public neoXItemBarcode()
        {
            height = 80;                                // Barcode 전용 : JWD Set only
            isSpaceReserve = true;                      // TeltavikJWD 전용        
            moduleWidth = 3;                            // Barcode 전용
            ratio = BarRatio.Ratio_2_1;                 // Barcode 전용
            cd = CDWay.Add;                             // Barcode 전용
            hriLoc = HriLocation.Bottom;                // Barcode 전용
            hriAlign = HorAlign.Equal;                  // Barcode 전용
            isNonplu = false;                           // Barcode 전용
            isPriceCheck = false;
            isCode128Ext = false;                       // Barcode Ext Value
            isGreaterMarkForEAN = false;
            isITF25BearerBarsEnable = false;
            codebarStart = (sbyte)'A';
            codebarEnd = (sbyte)'A';
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXItemBarcode other = obj as neoXItemBarcode;
            if (other == null)
                return false;

            // Compares all sixteen fields, the same set that CopyTo copies and Write stores.
            if (other.cd != this.cd)
                return false;

            if (other.codebarEnd != this.codebarEnd)
                return false;

            if (other.codebarStart != this.codebarStart)
                return false;

            if (other.height != this.height)
                return false;

            if (other.hriAlign != this.hriAlign)
                return false;

            if (other.hriLoc != this.hriLoc)
                return false;

            if (other.isCode128Ext != this.isCode128Ext)
                return false;

            if (other.isGreaterMarkForEAN != this.isGreaterMarkForEAN)
                return false;

            if (other.isITF25BearerBarsEnable != this.isITF25BearerBarsEnable)
                return false;

            if (other.isNonplu != this.isNonplu)
                return false;

            if (other.isPriceCheck != this.isPriceCheck)
                return false;

            if (other.isSpaceReserve != this.isSpaceReserve)
                return false;

            if (other.moduleWidth != this.moduleWidth)
                return false;

            if (other.ratio != this.ratio)
                return false;

            if (other.isFixCD != this.isFixCD)
                return false;

            if (other.isCode128CodeC != this.isCode128CodeC)
                return false;

            return true;
        }
        
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #region New Methods
        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXItemBarcode Copy()
        {
            // The constructor sets defaults first, then CopyTo overwrites all sixteen fields with
            // this instance's values.
            neoXItemBarcode nCopy = new neoXItemBarcode();
            CopyTo(nCopy);
            return nCopy;
        }

        /// <summary>
        /// 각 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <param name="nib">Copy될 neoXItemBarcode 인스턴스 참조</param>
        public void CopyTo(neoXItemBarcode nib)
        {
            // The target keeps no earlier value, because every field is assigned.
            nib.isFixCD = this.isFixCD;
            nib.ratio = this.ratio;
            nib.cd = this.cd;
            nib.codebarEnd = this.codebarEnd;
            nib.codebarStart = this.codebarStart;
            nib.height = this.height;
            nib.hriAlign = this.hriAlign;
            nib.hriLoc = this.hriLoc;
            nib.isCode128Ext = this.isCode128Ext;
            nib.isGreaterMarkForEAN = this.isGreaterMarkForEAN;
            nib.isITF25BearerBarsEnable = this.isITF25BearerBarsEnable;
            nib.isNonplu = this.isNonplu;
            nib.isPriceCheck = this.isPriceCheck;
            nib.isSpaceReserve = this.isSpaceReserve;
            nib.moduleWidth = this.moduleWidth;
            nib.isCode128CodeC = this.isCode128CodeC;
        }
        #endregion

        #region Write, Read
        /// <summary>
        /// 항목을 Write합니다.
        /// </summary>
        /// <param name="write">Write될 PartnerBuffer 인스턴스 참조</param>
        public void Write(PartnerBuffer write)
        {
            // Fields are written in the order Read takes them; adding a field means adding it at
            // the end of both methods and keeping the total within size.
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(neoXItemBarcode.size);
            infos.WriteShort(height);                               // 2
            infos.WriteBool(isSpaceReserve);                        // 2
            infos.WriteByte(moduleWidth);                           // 1
            infos.WriteByte((byte)ratio);                           // 1
            infos.WriteByte((byte)cd);                              // 1
            infos.WriteByte((byte)hriLoc);                          // 1        
            infos.WriteByte((byte)hriAlign);                        // 1
            infos.WriteBool(isNonplu);                              // 2
            infos.WriteBool(isPriceCheck);                          // 2
            infos.WriteBool(isCode128Ext);                          // 2
            infos.WriteBool(isGreaterMarkForEAN);                   // 2
            infos.WriteSbyte(codebarStart);                         // 1
            infos.WriteSbyte(codebarEnd);                           // 1
            infos.WriteBool(isITF25BearerBarsEnable);               // 2
            infos.WriteBool(isFixCD);                               // 2
            infos.WriteBool(isCode128CodeC);                        // 2
            write.WritePartnerBuffer(infos);
            infos.Dispose();
        }

        /// <summary>
        /// 항목을 Read합니다.
        /// </summary>
        /// <param name="read">Read할 PartnerBuffer 인스턴스 참조</param>
        public void Read(PartnerBuffer read)
        {
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(read, neoXItemBarcode.size, false);

            // Mirrors Write field for field; a change in either order would shift every later
            // value.
            height                  = infos.ReadShort();
            isSpaceReserve          = infos.ReadBool();
            moduleWidth             = infos.ReadByte();
            ratio                   = (BarRatio)infos.ReadByte();
            cd                      = (CDWay)infos.ReadByte();
            hriLoc                  = (HriLocation)infos.ReadByte();
            hriAlign                = (HorAlign)infos.ReadByte();
            isNonplu                = infos.ReadBool();
            isPriceCheck            = infos.ReadBool();
            isCode128Ext            = infos.ReadBool();
            isGreaterMarkForEAN     = infos.ReadBool();
            codebarStart            = infos.ReadSbyte();
            codebarEnd              = infos.ReadSbyte();
            isITF25BearerBarsEnable = infos.ReadBool();
            isFixCD                 = infos.ReadBool();
            isCode128CodeC          = infos.ReadBool();
            infos.Dispose();
        }
        #endregion

        #region Neo7ItemBarcode (~7.0.0)
        /// <summary>
        /// 값을 복사합니다.  
        /// isCode128CodeC값은 false입니다.
        /// </summary>
        /// <param name="nib"></param>
        public void FromNeo7ItemBarcode(neo7ItemBarcode nib)
        {
            isFixCD = nib.isFixCD;
            ratio = nib.ratio;
            cd = nib.cd;
            codebarEnd = nib.codebarEnd;
            codebarStart = nib.codebarStart;
            // Casting to short keeps the low 16 bits, so a neo7 height of 40000 becomes -25536.
            height = (short)nib.height;
            hriAlign = nib.hriAlign;
            hriLoc = nib.hriLoc;
            isCode128Ext = nib.isCode128Ext;
            isGreaterMarkForEAN = nib.isGreaterMarkForEAN;
            isITF25BearerBarsEnable = nib.isITF25BearerBarsEnable;
            isNonplu = nib.isNonplu;
            isPriceCheck = nib.isPriceCheck;
            isSpaceReserve = nib.isSpaceReserve;
            moduleWidth = nib.moduleWidth;
            // ToNeo7ItemBarcode does not carry this flag, so a round trip through neo7 turns true
            // into false.
            isCode128CodeC = false;
        }

        public neo7ItemBarcode ToNeo7ItemBarcode()
        {
            neo7ItemBarcode nib = new neo7ItemBarcode();
            
            nib.isFixCD = isFixCD;
            nib.ratio = ratio;
            nib.cd = cd;
            nib.codebarEnd = codebarEnd;
            nib.codebarStart = codebarStart;
            // A negative height becomes a large unsigned value, so -1 becomes 65535.
            nib.height = (ushort)height;
            nib.hriAlign = hriAlign;
            nib.hriLoc = hriLoc;
            nib.isCode128Ext = isCode128Ext;
            nib.isGreaterMarkForEAN = isGreaterMarkForEAN;
            nib.isITF25BearerBarsEnable = isITF25BearerBarsEnable;
            nib.isNonplu = isNonplu;
            nib.isPriceCheck = isPriceCheck;
            nib.isSpaceReserve = isSpaceReserve;
            nib.moduleWidth = moduleWidth;
        

            return nib;
        }
        #endregion
    }
}
