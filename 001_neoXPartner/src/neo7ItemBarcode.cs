/*
 * Holds the settings for a barcode item, with defaults set in the constructor, value equality,
 * copying and a binary record. Write and Read walk the same fixed order: height first, then the
 * flags, enums and codebar characters one per call, then 32 reserved bytes. A new field must be
 * added at the same place in both methods. isFixCD is declared early but written last, just before
 * the padding.
 */
namespace neoXPartner
{
    public class neo7ItemBarcode
    {
        public ushort height;                   //高度(dot)
        public bool isSpaceReserve;             //位置補充 3.4 modify 字碼尺寸是否保留
        public byte moduleWidth;                    //線 寬度(dot)
        public BarRatio ratio;             //粗線細線比例
        /// <summary>
        /// Defaults to false through its initializer; the constructor does not set it.
        /// </summary>
        public bool isFixCD = false;
        public CDWay cd;                   //檢查碼

        public HriLocation hriLoc;           //人類可讀字元列印之位置
        public HorAlign hriAlign;             //Equal | Left | Right | Center
        public bool isNonplu;                   //是否位移能辨認
        public bool isPriceCheck;               //是否使用價格檢查
        public bool isCode128Ext;               //是否列印code128 開頭加表頭
        public bool isGreaterMarkForEAN;        //是否使用補償
        public sbyte codebarStart;                  //嚴格列印Codebar的start char
        public sbyte codebarEnd;                    //嚴格列印Codebar的end char 
        public bool isITF25BearerBarsEnable;        //是否列印警示框

        /// <summary>
        /// Defaults: height 80 dots, module width 3, ratio 2:1, check digit added, readable text at
        /// the bottom with Equal alignment, space reserve on, the other flags off, and the codebar
        /// start and end characters both 65.
        /// </summary>
        public neo7ItemBarcode()
        {
            height = 80;
            isSpaceReserve = true;
            moduleWidth = 3;
            ratio = BarRatio.Ratio_2_1;
            cd = CDWay.Add;
            hriLoc = HriLocation.Bottom;
            hriAlign = HorAlign.Equal;
            isNonplu = false;
            isPriceCheck = false;
            isCode128Ext = false;
            isGreaterMarkForEAN = false;
            isITF25BearerBarsEnable = false;
            codebarStart = 65;
            codebarEnd = 65;
        }

        public override bool Equals(object obj)
        {
            // The same instance matches at once; otherwise every field is compared, including
            // isFixCD.
            if (base.Equals(obj))
                return true;

            neo7ItemBarcode ib = obj as neo7ItemBarcode;

            if (ib == null)
                return false;

            if (ib.cd != cd)
                return false;
            if (ib.codebarEnd != codebarEnd)
                return false;
            if (ib.codebarStart != codebarStart)
                return false;
            if (ib.height != height)
                return false;
            if (ib.hriAlign != hriAlign)
                return false;
            if (ib.hriLoc != hriLoc)
                return false;
            if (ib.isCode128Ext != isCode128Ext)
                return false;
            if (ib.isGreaterMarkForEAN != isGreaterMarkForEAN)
                return false;
            if (ib.isITF25BearerBarsEnable != isITF25BearerBarsEnable)
                return false;
            if (ib.isNonplu != isNonplu)
                return false;
            if (ib.isPriceCheck != isPriceCheck)
                return false;
            if (ib.isSpaceReserve != isSpaceReserve)
                return false;
            if (ib.moduleWidth != moduleWidth)
                return false;
            if (ib.ratio != ratio)
                return false;
            if (ib.isFixCD != isFixCD)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public neo7ItemBarcode Copy()
        {
            // Starts from the constructor defaults, which CopyTo then overwrites field by field.
            neo7ItemBarcode nib = new neo7ItemBarcode();

            CopyTo(nib);

            return nib;
        }


        public void CopyTo(neo7ItemBarcode nib)
        {
            // Copies all fifteen fields. A field added to the class must also go here, into
            // Equals, and into Write and Read, or copies and saved records will lack it.
            nib.isFixCD = isFixCD;
            nib.ratio = ratio;
            nib.cd = cd;
            nib.codebarEnd = codebarEnd;
            nib.codebarStart = codebarStart;
            nib.height = height;
            nib.hriAlign = hriAlign;
            nib.hriLoc = hriLoc;
            nib.isCode128Ext = isCode128Ext;
            nib.isGreaterMarkForEAN = isGreaterMarkForEAN;
            nib.isITF25BearerBarsEnable = isITF25BearerBarsEnable;
            nib.isNonplu = isNonplu;
            nib.isPriceCheck = isPriceCheck;
            nib.isSpaceReserve = isSpaceReserve;
            nib.moduleWidth = moduleWidth;
        }

        public void Write(PartnerBuffer buffer)
        {
            //file format: variable 96
            buffer.WriteUshort(height);
            buffer.WriteBool(isSpaceReserve);
            buffer.WriteByte(moduleWidth);
            // Enums go out as single bytes; Read casts them back with no check that the value is
            // defined.
            buffer.WriteByte((byte)ratio);
            buffer.WriteByte((byte)cd);
            buffer.WriteByte((byte)hriLoc);
            buffer.WriteByte((byte)hriAlign);
            buffer.WriteBool(isNonplu);
            buffer.WriteBool(isPriceCheck);
            buffer.WriteBool(isCode128Ext);
            buffer.WriteBool(isGreaterMarkForEAN);
            // The codebar characters are signed bytes, so only values from -128 to 127 can be
            // held.
            buffer.WriteSbyte(codebarStart);
            buffer.WriteSbyte(codebarEnd);
            buffer.WriteBool(isITF25BearerBarsEnable);
            buffer.WriteBool(isFixCD);
            // Reserved space; Read skips exactly 32 bytes here.
            buffer.WriteReverse(32);
        }
        public void Read(PartnerBuffer buffer)
        {
            //file format: variable 96
            height = buffer.ReadUshort();
            isSpaceReserve = buffer.ReadBool();
            moduleWidth = buffer.ReadByte();
            ratio = (BarRatio)buffer.ReadByte();
            cd = (CDWay)buffer.ReadByte();
            hriLoc = (HriLocation)buffer.ReadByte();
            hriAlign = (HorAlign)buffer.ReadByte();
            isNonplu = buffer.ReadBool();
            isPriceCheck = buffer.ReadBool();
            isCode128Ext = buffer.ReadBool();
            isGreaterMarkForEAN = buffer.ReadBool();
            codebarStart = buffer.ReadSbyte();
            codebarEnd = buffer.ReadSbyte();
            isITF25BearerBarsEnable = buffer.ReadBool();
            isFixCD = buffer.ReadBool();
            buffer.ReadByteArray(32);
        }
    }

}
