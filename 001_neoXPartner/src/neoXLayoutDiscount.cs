/*
 * Holds discount and beef label layout settings as public fields, and moves them between three
 * forms: in-memory copies, a fixed-size binary block inside a PartnerBuffer, and the neo7 layout
 * objects. Write packs a version number and then each instance field in a fixed order into a
 * temporary block, and appends that block to the caller's buffer. Read builds a block from the
 * caller's buffer and unpacks it in the same order, so the two methods must always change
 * together. Copy and CopyTo duplicate the fields, copying arrays element by element, and Equals
 * compares the same fields one by one. The neo7 conversions map field for field, with
 * signed/unsigned casts on the numeric arrays.
 */
using System;
namespace neoXPartner
{
/// <summary>
/// Settings object for discount labels whose whole state is public fields. A new field must be
/// added to CopyTo, Equals, Write, Read and both neo7 conversions, or those paths silently
/// disagree.
/// </summary>
public class neoXLayoutDiscount
{
	/// <summary>
	/// Passed to MakeAPartnerBuffer in both Write and Read, so both sides build their block with
	/// the same size; changing it on one side only misaligns the blocks.
	/// </summary>
	public const int size = 512;
	public byte discountPriceLen;
	public byte maxDiscountRate;
	public byte rateStep;
	public bool isOldPriceNecessary;
	public NeedManagerNOEnum needManagerNO;
	public bool isInsertZerosToUserNO;
	public bool isDiscUserNoScan;
	public bool isDiscMngerNoScan;
	public bool isExpandUPCEToUPCA;
	public bool isReserveCDOfUPCEWhenZeroAlign;
	public DiscountGroupsEnum orDiscountGroups;
	/// <summary>
	/// Default codes stored and serialized as single bytes; the price-type flags reuse the values 1
	/// to 3, so a code only has meaning together with the field that holds it.
	/// </summary>
	public byte percentOffFlag = 0x01;
	public byte priceOffFlag = 0x02;
	public byte newPriceFlag = 0x03;
	/// <summary>
	/// The barcode-type flags use their own 1 to 4 range, which overlaps the price-type flags
	/// above.
	/// </summary>
	public byte jan13Flag = 0x01;
	public byte jan8Flag = 0x02;
	public byte upcaFlag = 0x03;
	public byte upceFlag = 0x04;
	public DecimalTreament digitProcessWhenPercentOff;
	public byte discountDigitBit;
	public bool isDigitPriceOff;
	public byte priceDecimalBits;
	public bool isShowOldPriceInputMenu;
	public bool isDiscOldPriceNotNew;
	public bool isJan2;
	/// <summary>
	/// Held as a number but serialized as two ASCII digits; see the formatting in Write and the
	/// parsing in Read.
	/// </summary>
	public ushort jan2FirstFlag;
	public ushort jan2SecondFlag;
	/// <summary>
	/// Each of the three arrays starts with six slots. Read fills the int arrays in place, while
	/// discPercent is replaced by the array that ReadByteArray returns.
	/// </summary>
	public byte[] discPercent = new byte[6];
	public int[] discPrice = new int[6];
	public int[] newPrice = new int[6];
	public byte term;
	/// <summary>
	/// Initialized to an empty string so a fresh instance never holds null here. Write encodes it
	/// through the EncodeTransfer with a length argument of 14.
	/// </summary>
	public string termFormat = "";
	public string termData = "";
	public byte termAllFlag;
	public byte termMDFlag;
	public byte termNoFlag;
	public byte termNoscan;
	public byte termNoFlagCompare;
	public bool isTermPrinterCheck;
	public string termNoCheck = "";
	public bool isTermNeo7FixData;
	public bool isSelectRateStep;
	public byte discountRateStep;
	public bool isNonpluScanner;

#region creater
        /// <summary>
        /// Builds a fresh instance and fills it through CopyTo, so the copy owns its own arrays and
        /// later edits to either object's arrays do not reach the other.
        /// </summary>
        public neoXLayoutDiscount Copy()
        {
            neoXLayoutDiscount copy = new neoXLayoutDiscount();
            this.CopyTo(copy);
            return copy;
        }
        /// <summary>
        /// Overwrites every field of the target with this instance's values. Arrays are copied
        /// element-wise into the target's existing arrays, so each target array must be at least as
        /// long as the source array or Array.CopyTo throws. Strings are shared by reference, which
        /// is harmless because strings are immutable.
        /// </summary>
        public void CopyTo(neoXLayoutDiscount disc)
        {
            disc.discountPriceLen = this.discountPriceLen;
            disc.maxDiscountRate = this.maxDiscountRate;
            disc.rateStep = this.rateStep;
            disc.isOldPriceNecessary = this.isOldPriceNecessary;
            disc.needManagerNO = this.needManagerNO;
            disc.isInsertZerosToUserNO = this.isInsertZerosToUserNO;
            disc.isDiscUserNoScan = this.isDiscUserNoScan;
            disc.isDiscMngerNoScan = this.isDiscMngerNoScan;
            disc.isExpandUPCEToUPCA = this.isExpandUPCEToUPCA;
            disc.isReserveCDOfUPCEWhenZeroAlign = this.isReserveCDOfUPCEWhenZeroAlign;
            disc.orDiscountGroups = this.orDiscountGroups;
            disc.percentOffFlag = this.percentOffFlag;
            disc.priceOffFlag = this.priceOffFlag;
            disc.newPriceFlag = this.newPriceFlag;
            disc.jan13Flag = this.jan13Flag;
            disc.jan8Flag = this.jan8Flag;
            disc.upcaFlag = this.upcaFlag;
            disc.upceFlag = this.upceFlag;
            disc.digitProcessWhenPercentOff = this.digitProcessWhenPercentOff;
            disc.discountDigitBit = this.discountDigitBit;
            disc.isDigitPriceOff = this.isDigitPriceOff;
            disc.priceDecimalBits = this.priceDecimalBits;
            disc.isShowOldPriceInputMenu = this.isShowOldPriceInputMenu;
            disc.isDiscOldPriceNotNew = this.isDiscOldPriceNotNew;
            disc.isJan2 = this.isJan2;
            disc.jan2FirstFlag = this.jan2FirstFlag;
            disc.jan2SecondFlag = this.jan2SecondFlag;
            this.discPercent.CopyTo(disc.discPercent, 0);
            this.discPrice.CopyTo(disc.discPrice, 0);
            this.newPrice.CopyTo(disc.newPrice, 0);
            disc.term = this.term;
            disc.termFormat = this.termFormat;
            disc.termData = this.termData;
            disc.termAllFlag = this.termAllFlag;
            disc.termMDFlag = this.termMDFlag;
            disc.termNoFlag = this.termNoFlag;
            disc.termNoscan = this.termNoscan;
            disc.termNoFlagCompare = this.termNoFlagCompare;
            disc.isTermPrinterCheck = this.isTermPrinterCheck;
            disc.termNoCheck = this.termNoCheck;
            disc.isTermNeo7FixData = this.isTermNeo7FixData;
            disc.isSelectRateStep = this.isSelectRateStep;
            disc.discountRateStep = this.discountRateStep;
            disc.isNonpluScanner = this.isNonpluScanner;
        }
        /// <summary>
        /// Returns true at once when object.Equals reports the same reference, and false for null
        /// or another type. It then compares each field in turn and stops at the first difference.
        /// Arrays are compared index by index over this instance's lengths, and string fields use
        /// C#'s value comparison, so two objects read from identical bytes compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXLayoutDiscount test = obj as neoXLayoutDiscount;
            if (test == null) return false;
            if (test.discountPriceLen != this.discountPriceLen) return false;
            if (test.maxDiscountRate != this.maxDiscountRate) return false;
            if (test.rateStep != this.rateStep) return false;
            if (test.isOldPriceNecessary != this.isOldPriceNecessary) return false;
            if (test.needManagerNO != this.needManagerNO) return false;
            if (test.isInsertZerosToUserNO != this.isInsertZerosToUserNO) return false;
            if (test.isDiscUserNoScan != this.isDiscUserNoScan) return false;
            if (test.isDiscMngerNoScan != this.isDiscMngerNoScan) return false;
            if (test.isExpandUPCEToUPCA != this.isExpandUPCEToUPCA) return false;
            if (test.isReserveCDOfUPCEWhenZeroAlign != this.isReserveCDOfUPCEWhenZeroAlign) return false;
            if (test.orDiscountGroups != this.orDiscountGroups) return false;
            if (test.percentOffFlag != this.percentOffFlag) return false;
            if (test.priceOffFlag != this.priceOffFlag) return false;
            if (test.newPriceFlag != this.newPriceFlag) return false;
            if (test.jan13Flag != this.jan13Flag) return false;
            if (test.jan8Flag != this.jan8Flag) return false;
            if (test.upcaFlag != this.upcaFlag) return false;
            if (test.upceFlag != this.upceFlag) return false;
            if (test.digitProcessWhenPercentOff != this.digitProcessWhenPercentOff) return false;
            if (test.discountDigitBit != this.discountDigitBit) return false;
            if (test.isDigitPriceOff != this.isDigitPriceOff) return false;
            if (test.priceDecimalBits != this.priceDecimalBits) return false;
            if (test.isShowOldPriceInputMenu != this.isShowOldPriceInputMenu) return false;
            if (test.isDiscOldPriceNotNew != this.isDiscOldPriceNotNew) return false;
            if (test.isJan2 != this.isJan2) return false;
            if (test.jan2FirstFlag != this.jan2FirstFlag) return false;
            if (test.jan2SecondFlag != this.jan2SecondFlag) return false;
            for (int i = 0; i < this.discPercent.Length; i++)
            {
                if (test.discPercent[i] != this.discPercent[i]) return false;
            }
            for (int i = 0; i < this.discPrice.Length; i++)
            {
                if (test.discPrice[i] != this.discPrice[i]) return false;
            }
            for (int i = 0; i < this.newPrice.Length; i++)
            {
                if (test.newPrice[i] != this.newPrice[i]) return false;
            }
            if (test.term != this.term) return false;
            if (test.termFormat != this.termFormat) return false;
            if (test.termData != this.termData) return false;
            if (test.termAllFlag != this.termAllFlag) return false;
            if (test.termMDFlag != this.termMDFlag) return false;
            if (test.termNoFlag != this.termNoFlag) return false;
            if (test.termNoscan != this.termNoscan) return false;
            if (test.termNoFlagCompare != this.termNoFlagCompare) return false;
            if (test.isTermPrinterCheck != this.isTermPrinterCheck) return false;
            if (test.termNoCheck != this.termNoCheck) return false;
            if (test.isTermNeo7FixData != this.isTermNeo7FixData) return false;
            if (test.isSelectRateStep != this.isSelectRateStep) return false;
            if (test.discountRateStep != this.discountRateStep) return false;
            if (test.isNonpluScanner != this.isNonpluScanner) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return base.ToString();
        }
#endregion

#region read and save
        /// <summary>
        /// Packs the settings into a temporary block and then appends that block to the caller's
        /// buffer. The sequence of writes is the binary layout. Inserting or moving a write without
        /// the same change in Read shifts every later field that Read picks up.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer mem = PartnerBuffer.MakeAPartnerBuffer(neoXLayoutDiscount.size);
            // Version number of this layout; Read consumes it first, before any field.
            mem.WriteInt(2);
            mem.WriteByte(this.discountPriceLen);
            mem.WriteByte(this.maxDiscountRate);
            mem.WriteByte(this.rateStep);
            mem.WriteBool(this.isOldPriceNecessary);
            // Enum values are narrowed to one byte with a cast, and Read casts the byte back, so
            // only enum values 0 to 255 survive a round trip.
            mem.WriteByte((byte)this.needManagerNO);
            mem.WriteBool(this.isInsertZerosToUserNO);
            mem.WriteBool(this.isDiscUserNoScan);
            mem.WriteBool(this.isDiscMngerNoScan);
            mem.WriteBool(this.isExpandUPCEToUPCA);
            mem.WriteBool(this.isReserveCDOfUPCEWhenZeroAlign);
            mem.WriteByte((byte)this.orDiscountGroups);
            mem.WriteByte(this.percentOffFlag);
            mem.WriteByte(this.priceOffFlag);
            mem.WriteByte(this.newPriceFlag);
            mem.WriteByte(this.jan13Flag);
            mem.WriteByte(this.jan8Flag);
            mem.WriteByte(this.upcaFlag);
            mem.WriteByte(this.upceFlag);
            mem.WriteByte((byte)this.digitProcessWhenPercentOff);
            mem.WriteByte(this.discountDigitBit);
            mem.WriteBool(this.isDigitPriceOff);
            mem.WriteByte(this.priceDecimalBits);
            mem.WriteBool(this.isShowOldPriceInputMenu);
            mem.WriteBool(this.isDiscOldPriceNotNew);
            mem.WriteBool(this.isJan2);
            // Each jan2 flag is written as text padded to two digits with the "00" format, so 7
            // becomes "07" and 42 stays "42".
            mem.WriteAsciiString(this.jan2FirstFlag.ToString("00"), 2);
            mem.WriteAsciiString(this.jan2SecondFlag.ToString("00"), 2);
            // The percent array goes out as raw bytes, followed by each element of discPrice and
            // then each element of newPrice as ints, in index order.
            mem.WriteByteArray(this.discPercent,false);
            foreach (int i in this.discPrice)
            {
                mem.WriteInt(i);
            }
            foreach (int i in this.newPrice)
            {
                mem.WriteInt(i);
            }
            mem.WriteByte(this.term);
            // Strings pass through the EncodeTransfer with length arguments of 14, 14 and 2. Read
            // must use the same lengths and encoder to land on the fields that follow each string.
            mem.WriteString(this.termFormat, et, 14);
            mem.WriteString(this.termData, et, 14);
            mem.WriteByte(this.termAllFlag);
            mem.WriteByte(this.termMDFlag);
            mem.WriteByte(this.termNoFlag);
            mem.WriteByte(this.termNoscan);
            mem.WriteByte(this.termNoFlagCompare);
            mem.WriteBool(this.isTermPrinterCheck);
            mem.WriteString(this.termNoCheck, et, 2);
            mem.WriteBool(this.isTermNeo7FixData);
            mem.WriteBool(this.isSelectRateStep);
            mem.WriteByte(this.discountRateStep);
            mem.WriteBool(this.isNonpluScanner);
            // The block reaches the caller's buffer only at this point. mem is disposed right
            // after, so nothing may hold on to it.
            write.WritePartnerBuffer(mem);
            mem.Dispose();
        }

        /// <summary>
        /// Builds mem from the caller's buffer with the same size constant that Write used. It
        /// reads the version marker and then each field in Write's order, assigning straight into
        /// this instance as it goes.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer mem = PartnerBuffer.MakeAPartnerBuffer(read, neoXLayoutDiscount.size, false);
            int ver = mem.ReadInt();
            this.discountPriceLen = mem.ReadByte();
            this.maxDiscountRate = mem.ReadByte();
            this.rateStep = mem.ReadByte();
            this.isOldPriceNecessary = mem.ReadBool();
            this.needManagerNO = (NeedManagerNOEnum)mem.ReadByte();
            this.isInsertZerosToUserNO = mem.ReadBool();
            this.isDiscUserNoScan = mem.ReadBool();
            this.isDiscMngerNoScan = mem.ReadBool();
            this.isExpandUPCEToUPCA = mem.ReadBool();
            this.isReserveCDOfUPCEWhenZeroAlign = mem.ReadBool();
            this.orDiscountGroups = (DiscountGroupsEnum)mem.ReadByte();
            this.percentOffFlag = mem.ReadByte();
            this.priceOffFlag = mem.ReadByte();
            this.newPriceFlag = mem.ReadByte();
            this.jan13Flag = mem.ReadByte();
            this.jan8Flag = mem.ReadByte();
            this.upcaFlag = mem.ReadByte();
            this.upceFlag = mem.ReadByte();
            this.digitProcessWhenPercentOff = (DecimalTreament)mem.ReadByte();
            this.discountDigitBit = mem.ReadByte();
            this.isDigitPriceOff = mem.ReadBool();
            this.priceDecimalBits = mem.ReadByte();
            this.isShowOldPriceInputMenu = mem.ReadBool();
            this.isDiscOldPriceNotNew = mem.ReadBool();
            this.isJan2 = mem.ReadBool();
            // An empty two-character field becomes 0, and any other text goes through
            // ushort.Parse, so "07" gives 7. Text that is not a number makes Parse throw a
            // FormatException, and the fields read before that point are already overwritten.
            string jan2Flag = mem.ReadAsciiString(2);
            this.jan2FirstFlag = jan2Flag == "" ? (ushort)0 : ushort.Parse(jan2Flag);
            jan2Flag = mem.ReadAsciiString(2);
            this.jan2SecondFlag = jan2Flag == "" ? (ushort)0 : ushort.Parse(jan2Flag);
            // Uses the current array length (six for a fresh instance) as the count, then replaces
            // the array with the one returned.
            this.discPercent = mem.ReadByteArray(this.discPercent.Length, false);
            // The int arrays are filled in place with one ReadInt per element, matching the
            // per-element WriteInt calls in Write.
            for (int i = 0; i < this.discPrice.Length; i++)
            {
                this.discPrice[i] = mem.ReadInt();
            }
            for (int i = 0; i < this.newPrice.Length; i++)
            {
                this.newPrice[i] = mem.ReadInt();
            }
            this.term = mem.ReadByte();
            this.termFormat = mem.ReadString(et, 14);
            this.termData = mem.ReadString(et, 14);
            this.termAllFlag = mem.ReadByte();
            this.termMDFlag = mem.ReadByte();
            this.termNoFlag = mem.ReadByte();
            this.termNoscan = mem.ReadByte();
            this.termNoFlagCompare = mem.ReadByte();
            this.isTermPrinterCheck = mem.ReadBool();
            this.termNoCheck = mem.ReadString(et, 2);
            this.isTermNeo7FixData = mem.ReadBool();
            this.isSelectRateStep = mem.ReadBool();
            this.discountRateStep = mem.ReadByte();
            this.isNonpluScanner = mem.ReadBool();
            // Only the temporary block is disposed here; the caller's buffer stays open at its new
            // position.
            mem.Dispose();
        }

        /// <summary>
        /// Creates a new neo7 object and copies each field across; only the two price arrays need a
        /// type change, from int to uint.
        /// </summary>
        public neo7LayoutDiscount ToNeo7LayoutDiscount()
        {
            neo7LayoutDiscount disc = new neo7LayoutDiscount();
            disc.discountPriceLen = this.discountPriceLen;
            disc.maxDiscountRate = this.maxDiscountRate;
            disc.rateStep = this.rateStep;
            disc.isOldPriceNecessary = this.isOldPriceNecessary;
            disc.needManagerNO = this.needManagerNO;
            disc.isInsertZerosToUserNO = this.isInsertZerosToUserNO;
            disc.isDiscUserNoScan = this.isDiscUserNoScan;
            disc.isDiscMngerNoScan = this.isDiscMngerNoScan;
            disc.isExpandUPCEToUPCA = this.isExpandUPCEToUPCA;
            disc.isReserveCDOfUPCEWhenZeroAlign = this.isReserveCDOfUPCEWhenZeroAlign;
            disc.orDiscountGroups = this.orDiscountGroups;
            disc.percentOffFlag = this.percentOffFlag;
            disc.priceOffFlag = this.priceOffFlag;
            disc.newPriceFlag = this.newPriceFlag;
            disc.jan13Flag = this.jan13Flag;
            disc.jan8Flag = this.jan8Flag;
            disc.upcaFlag = this.upcaFlag;
            disc.upceFlag = this.upceFlag;
            disc.digitProcessWhenPercentOff = this.digitProcessWhenPercentOff;
            disc.discountDigitBit = this.discountDigitBit;
            disc.isDigitPriceOff = this.isDigitPriceOff;
            disc.priceDecimalBits = this.priceDecimalBits;
            disc.isShowOldPriceInputMenu = this.isShowOldPriceInputMenu;
            disc.isDiscOldPriceNotNew = this.isDiscOldPriceNotNew;
            disc.isJan2 = this.isJan2;
            disc.jan2FirstFlag = this.jan2FirstFlag;
            disc.jan2SecondFlag = this.jan2SecondFlag;
            // Array.CopyTo throws if the neo7 percent array is shorter than this one.
            this.discPercent.CopyTo(disc.discPercent, 0);
            // Copies only as many prices as the target array holds, so a shorter target drops the
            // tail entries. Each int is cast to uint; in an unchecked context -1 becomes
            // 4294967295, and the cast back to int in FromNeo7LayoutDiscount restores -1.
            for (int i = 0; i < this.discPrice.Length; i++)
            {
                if (i >= disc.discPrice.Length) break;
                disc.discPrice[i] = (uint)this.discPrice[i];
            }
            for (int i = 0; i < this.newPrice.Length; i++)
            {
                if (i >= disc.newPrice.Length) break;
                disc.newPrice[i] = (uint)this.newPrice[i];
            }
            disc.term = this.term;
            disc.termFormat = this.termFormat;
            disc.termData = this.termData;
            disc.termAllFlag = this.termAllFlag;
            disc.termMDFlag = this.termMDFlag;
            disc.termNoFlag = this.termNoFlag;
            disc.termNoscan = this.termNoscan;
            disc.termNoFlagCompare = this.termNoFlagCompare;
            disc.isTermPrinterCheck = this.isTermPrinterCheck;
            disc.termNoCheck = this.termNoCheck;
            disc.isTermNeo7FixData = this.isTermNeo7FixData;
            disc.isSelectRateStep = this.isSelectRateStep;
            disc.discountRateStep = this.discountRateStep;
            disc.isNonpluScanner = this.isNonpluScanner;
            return disc;
        }

        /// <summary>
        /// Overwrites this instance from a neo7 object field for field, as the inverse of
        /// ToNeo7LayoutDiscount.
        /// </summary>
        public void FromNeo7LayoutDiscount(neo7LayoutDiscount disc)
        {
            this.discountPriceLen = disc.discountPriceLen;
            this.maxDiscountRate = disc.maxDiscountRate;
            this.rateStep = disc.rateStep;
            this.isOldPriceNecessary = disc.isOldPriceNecessary;
            this.needManagerNO = disc.needManagerNO;
            this.isInsertZerosToUserNO = disc.isInsertZerosToUserNO;
            this.isDiscUserNoScan = disc.isDiscUserNoScan;
            this.isDiscMngerNoScan = disc.isDiscMngerNoScan;
            this.isExpandUPCEToUPCA = disc.isExpandUPCEToUPCA;
            this.isReserveCDOfUPCEWhenZeroAlign = disc.isReserveCDOfUPCEWhenZeroAlign;
            this.orDiscountGroups = disc.orDiscountGroups;
            this.percentOffFlag = disc.percentOffFlag;
            this.priceOffFlag = disc.priceOffFlag;
            this.newPriceFlag = disc.newPriceFlag;
            this.jan13Flag = disc.jan13Flag;
            this.jan8Flag = disc.jan8Flag;
            this.upcaFlag = disc.upcaFlag;
            this.upceFlag = disc.upceFlag;
            this.digitProcessWhenPercentOff = disc.digitProcessWhenPercentOff;
            this.discountDigitBit = disc.discountDigitBit;
            this.isDigitPriceOff = disc.isDigitPriceOff;
            this.priceDecimalBits = disc.priceDecimalBits;
            this.isShowOldPriceInputMenu = disc.isShowOldPriceInputMenu;
            this.isDiscOldPriceNotNew = disc.isDiscOldPriceNotNew;
            this.isJan2 = disc.isJan2;
            this.jan2FirstFlag = disc.jan2FirstFlag;
            this.jan2SecondFlag = disc.jan2SecondFlag;
            // The source percent array must fit into this instance's array, or CopyTo throws.
            disc.discPercent.CopyTo(this.discPercent, 0);
            // Loops over this instance's slots and stops early when the source array is shorter,
            // so the slots beyond it keep their previous values instead of being cleared.
            for (int i = 0; i < this.discPrice.Length; i++)
            {
                if (i >= disc.discPrice.Length) break;
                this.discPrice[i] = (int)disc.discPrice[i];
            }
            for (int i = 0; i < this.newPrice.Length; i++)
            {
                if (i >= disc.newPrice.Length) break;
                this.newPrice[i] = (int)disc.newPrice[i];
            }
            this.term = disc.term;
            this.termFormat = disc.termFormat;
            this.termData = disc.termData;
            this.termAllFlag = disc.termAllFlag;
            this.termMDFlag = disc.termMDFlag;
            this.termNoFlag = disc.termNoFlag;
            this.termNoscan = disc.termNoscan;
            this.termNoFlagCompare = disc.termNoFlagCompare;
            this.isTermPrinterCheck = disc.isTermPrinterCheck;
            this.termNoCheck = disc.termNoCheck;
            this.isTermNeo7FixData = disc.isTermNeo7FixData;
            this.isSelectRateStep = disc.isSelectRateStep;
            this.discountRateStep = disc.discountRateStep;
            this.isNonpluScanner = disc.isNonpluScanner;
        }
        public neoXLayoutDiscount CopyToXMLWriterObject()
        {
            return null;
        }
        public neoXLayoutDiscount CopyFromXMLReadObject()
        {
            return null;
        }
        #endregion
    }

#region neoXLayoutBeef
    /// <summary>
    /// Settings object for beef labels, with its defaults set in the field initializers. Each field
    /// appears in CopyTo, Equals, Write, Read and both neo7 conversions, so a new field needs all
    /// six.
    /// </summary>
    public class neoXLayoutBeef
    {
        /// <summary>
        /// Passed to MakeAPartnerBuffer in both Write and Read; both must use the same value for a
        /// block to line up.
        /// </summary>
        public const int size = 512;
        public BeefType beefType = BeefType.SingleId;
        public BeefInputType inputType = BeefInputType.SingleBarcode;
        public byte lines = 3;
        public bool hasURL = true;

        /// <summary>
        /// Four arrays of 16 shorts each. They are serialized as signed 16-bit values and cast to
        /// ushort for the neo7 form, so -1 here appears there as 65535.
        /// </summary>
        public short[] ai1 = new short[16];
        public short[] ai2 = new short[16];
        public short[] aiex1 = new short[16];
        public short[] aiex2 = new short[16];
        public byte ai7002Type = 1;
        public bool hasMaker = false;
        public bool hasBeef = false;
        public bool hasLeftRight = false;
        public bool hasBeastType = false;
        public bool hasBeefType = false;
        public bool hasMakerAddress = false;
        public bool hasJis = false;
        public bool hasUI1 = false;
        public bool hasUI2 = false;
        /// <summary>
        /// Serialized as a full int and cast to uint for the neo7 form.
        /// </summary>
        public int cBits = 20;

#region creater
        /// <summary>
        /// Builds a fresh instance through CopyTo, so the copy owns its own four arrays.
        /// </summary>
        public neoXLayoutBeef Copy()
        {
            neoXLayoutBeef copy = new neoXLayoutBeef();
            this.CopyTo(copy);
            return copy;
        }
        /// <summary>
        /// Copies the four arrays element-wise into the target's existing arrays, each of which
        /// must be at least as long as this object's or Array.CopyTo throws. All other fields are
        /// plain assignments.
        /// </summary>
        public void CopyTo(neoXLayoutBeef beef)
        {
            beef.beefType = this.beefType;
            beef.inputType = this.inputType;
            beef.lines = this.lines;
            beef.hasURL = this.hasURL;
            this.ai1.CopyTo(beef.ai1, 0);
            this.ai2.CopyTo(beef.ai2, 0);
            this.aiex1.CopyTo(beef.aiex1, 0);
            this.aiex2.CopyTo(beef.aiex2, 0);
            beef.ai7002Type = this.ai7002Type;
            beef.hasMakerAddress = this.hasMakerAddress;
            beef.hasMaker = this.hasMaker;
            beef.hasBeef = this.hasBeef;
            beef.hasLeftRight = this.hasLeftRight;
            beef.hasBeastType = this.hasBeastType;
            beef.hasBeefType = this.hasBeefType;
            beef.hasJis = this.hasJis;
            beef.hasUI1 = this.hasUI1;
            beef.hasUI2 = this.hasUI2;
            beef.cBits = this.cBits;
        }
        /// <summary>
        /// A same-reference match returns true at once, and a null or different type returns false.
        /// Otherwise each field is compared, with the four arrays checked index by index over this
        /// instance's lengths.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXLayoutBeef test = obj as neoXLayoutBeef;
            if (test == null) return false;
            if (test.beefType != this.beefType) return false;
            if (test.inputType != this.inputType) return false;
            if (test.lines != this.lines) return false;
            if (test.hasURL != this.hasURL) return false;
            for (int i = 0; i < this.ai1.Length; i++)
            {
                if (test.ai1[i] != this.ai1[i]) return false;
            }
            for (int i = 0; i < this.ai2.Length; i++)
            {
                if (test.ai2[i] != this.ai2[i]) return false;
            }
            for (int i = 0; i < this.aiex1.Length; i++)
            {
                if (test.aiex1[i] != this.aiex1[i]) return false;
            }
            for (int i = 0; i < this.aiex2.Length; i++)
            {
                if (test.aiex2[i] != this.aiex2[i]) return false;
            }
            if (test.ai7002Type != this.ai7002Type) return false;
            if (test.hasMaker != this.hasMaker) return false;
            if (test.hasMakerAddress != this.hasMakerAddress) return false;
            if (test.hasBeef != this.hasBeef) return false;
            if (test.hasLeftRight != this.hasLeftRight) return false;
            if (test.hasBeastType != this.hasBeastType) return false;
            if (test.hasBeefType != this.hasBeefType) return false;
            if (test.hasJis != this.hasJis) return false;
            if (test.hasUI1 != this.hasUI1) return false;
            if (test.hasUI2 != this.hasUI2) return false;
            if (test.cBits != this.cBits) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return base.ToString();
        }
#endregion
#region read and save
        /// <summary>
        /// The block starts with version marker 3. Then come the enums as single bytes, ai1 and
        /// ai2, ai7002Type and the nine has flags, and only then aiex1, aiex2 and cBits. This order
        /// differs from the field declarations, and Read follows it exactly.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            //start write
            PartnerBuffer mem = PartnerBuffer.MakeAPartnerBuffer(neoXLayoutBeef.size);
            mem.WriteInt(3);
            mem.WriteByte((byte)this.beefType);
            mem.WriteByte((byte)this.inputType);
            mem.WriteByte(this.lines);
            mem.WriteBool(this.hasURL);
            foreach (short i in this.ai1)
            {
                mem.WriteShort(i);
            }
            foreach (short i in this.ai2)
            {
                mem.WriteShort(i);
            }
            mem.WriteByte(this.ai7002Type);
            mem.WriteBool(this.hasMaker);
            mem.WriteBool(this.hasBeef);
            mem.WriteBool(this.hasLeftRight);
            mem.WriteBool(this.hasBeastType);
            mem.WriteBool(this.hasBeefType);
            // hasMakerAddress is written after hasBeefType here rather than in its declared
            // position; Read keeps the same spot.
            mem.WriteBool(this.hasMakerAddress);
            mem.WriteBool(this.hasJis);
            mem.WriteBool(this.hasUI1);
            mem.WriteBool(this.hasUI2);
            // The extra arrays follow the flags rather than sitting next to ai1 and ai2, and Read
            // must keep that placement.
            foreach (short i in this.aiex1)
            {
                mem.WriteShort(i);
            }
            foreach (short i in this.aiex2)
            {
                mem.WriteShort(i);
            }
            // cBits closes the block as a full int, so Read's last call is ReadInt.
            mem.WriteInt(this.cBits);
            write.WritePartnerBuffer(mem);
            mem.Dispose();
        }
        /// <summary>
        /// Builds mem from the caller's buffer with the same size constant. It reads the version
        /// and then each field in Write's order, filling the arrays in place over their current
        /// lengths.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer mem = PartnerBuffer.MakeAPartnerBuffer(read, neoXLayoutBeef.size, false);
            int ver = mem.ReadInt();
            this.beefType = (BeefType)mem.ReadByte();
            this.inputType = (BeefInputType)mem.ReadByte();
            this.lines = mem.ReadByte();
            this.hasURL = mem.ReadBool();
            for (int i = 0; i < this.ai1.Length; i++)
            {
                this.ai1[i] = mem.ReadShort();
            }
            for (int i = 0; i < this.ai2.Length; i++)
            {
                this.ai2[i] = mem.ReadShort();
            }
            this.ai7002Type = mem.ReadByte();
            this.hasMaker = mem.ReadBool();
            this.hasBeef = mem.ReadBool();
            this.hasLeftRight = mem.ReadBool();
            this.hasBeastType = mem.ReadBool();
            this.hasBeefType = mem.ReadBool();
            this.hasMakerAddress = mem.ReadBool();
            this.hasJis = mem.ReadBool();
            this.hasUI1 = mem.ReadBool();
            this.hasUI2 = mem.ReadBool();
            for (int i = 0; i < this.aiex1.Length; i++)
            {
                this.aiex1[i] = mem.ReadShort();
            }
            for (int i = 0; i < this.aiex2.Length; i++)
            {
                this.aiex2[i] = mem.ReadShort();
            }
            this.cBits = mem.ReadInt();
            mem.Dispose();
        }
        /// <summary>
        /// Copies from the neo7 form, using this object's array lengths to drive the loops. The
        /// source therefore needs an element at each of those positions. Each value is cast to
        /// short, so 65535 comes back as -1, and cBits is cast to int.
        /// </summary>
        public void FromNeo7LayoutBeef(neo7LayoutBeef beef)
        {
            this.beefType = beef.beefType;
            this.inputType = beef.inputType;
            this.lines = beef.lines;
            this.hasURL = beef.hasURL;
            for (int i = 0; i < this.ai1.Length; i++)
            {
                this.ai1[i] = (short)beef.ai1[i];
            }
            for (int i = 0; i < this.ai2.Length; i++)
            {
                this.ai2[i] = (short)beef.ai2[i];
            }
            for (int i = 0; i < this.aiex1.Length; i++)
            {
                this.aiex1[i] = (short)beef.aiex1[i];
            }
            for (int i = 0; i < this.aiex2.Length; i++)
            {
                this.aiex2[i] = (short)beef.aiex2[i];
            }
            this.ai7002Type = beef.ai7002Type;
            this.hasMakerAddress = beef.hasMakerAddress;
            this.hasMaker = beef.hasMaker;
            this.hasBeef = beef.hasBeef;
            this.hasLeftRight = beef.hasLeftRight;
            this.hasBeastType = beef.hasBeastType;
            this.hasBeefType = beef.hasBeefType;
            this.hasJis = beef.hasJis;
            this.hasUI1 = beef.hasUI1;
            this.hasUI2 = beef.hasUI2;
            this.cBits = (int)beef.cBits;
        }
        /// <summary>
        /// Creates a new neo7 object and copies each field across. Shorts are cast to ushort and
        /// cBits to uint, so negative values wrap; for example, -1 becomes 65535. The loops write
        /// into the new object's arrays at each of this object's positions.
        /// </summary>
        public neo7LayoutBeef ToNeo7LayoutBeef()
        {
            neo7LayoutBeef beef = new neo7LayoutBeef();
            beef.beefType = this.beefType;
            beef.inputType = this.inputType;
            beef.lines = this.lines;
            beef.hasURL = this.hasURL;
            for (int i = 0; i < this.ai1.Length; i++)
            {
                beef.ai1[i] = (ushort)this.ai1[i];
            }
            for (int i = 0; i < this.ai2.Length; i++)
            {
                beef.ai2[i] = (ushort)this.ai2[i];
            }
            for (int i = 0; i < this.aiex1.Length; i++)
            {
                beef.aiex1[i] = (ushort)this.aiex1[i];
            }
            for (int i = 0; i < this.aiex2.Length; i++)
            {
                beef.aiex2[i] = (ushort)this.aiex2[i];
            }
            beef.ai7002Type = this.ai7002Type;
            beef.hasMakerAddress = this.hasMakerAddress;
            beef.hasMaker = this.hasMaker;
            beef.hasBeef = this.hasBeef;
            beef.hasLeftRight = this.hasLeftRight;
            beef.hasBeastType = this.hasBeastType;
            beef.hasBeefType = this.hasBeefType;
            beef.hasJis = this.hasJis;
            beef.hasUI1 = this.hasUI1;
            beef.hasUI2 = this.hasUI2;
            beef.cBits = (uint)this.cBits;
            return beef;
        }
        public neoXLayoutBeef CopyToXMLWriterObject()
        {
            return null;
        }
        public neoXLayoutBeef CopyFromXMLReadObject()
        {
            return null;
        }
#endregion
    }
#endregion

#region neoXLayoutMaster
    public class neoXLayoutMaster
    {
#region creater
        /// <summary>
        /// Returns a new instance; CopyTo has nothing to transfer because the class declares no
        /// fields.
        /// </summary>
        public neoXLayoutMaster Copy()
        {
            neoXLayoutMaster copy = new neoXLayoutMaster();
            this.CopyTo(copy);
            return copy;
        }
        public void CopyTo(neoXLayoutMaster cheader)
        {
        }
        /// <summary>
        /// With no fields to compare, equality here is reference identity as reported by
        /// object.Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            return base.ToString();
        }
#endregion
#region read and save
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
        }
        public void FromNeo7LayoutHeader(neo7LayoutHeader header)
        {
        }
        public void ToNeo7LayoutHeader(neo7LayoutHeader header)
        {
        }
#endregion
    }
#endregion
}
