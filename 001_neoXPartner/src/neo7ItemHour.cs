/*
 * Holds an hour item's display format, 12- or 24-hour system, delimiter, input format and adjust
 * unit, with value equality, copying and a binary record. Write and Read use one order: an
 * eight-character ASCII format, the system byte, the signed delimiter, the adjust unit, a
 * six-character input format, then 47 reserved bytes.
 */
namespace neoXPartner
{
    public class neo7ItemHour
    {
        public string format;          //hour 格式
        public TimeSystem timeSystem;      //12 or 24 
        public sbyte delimiter;          //hour 分隔字元
        public string inputFormat = "hh";   //套印格式
        public TimeAdjustUnit adjustUnit = TimeAdjustUnit.Hour;   //調整單位



        /// <summary>
        /// Field initializers have already set inputFormat to hh and adjustUnit to Hour; the
        /// constructor adds the 24-hour system, format hh and delimiter 1.
        /// </summary>
        public neo7ItemHour()
        {
            timeSystem = TimeSystem.System24;
            format = "hh";
            delimiter = 1;
        }
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neo7ItemHour x = obj as neo7ItemHour;

            if (x == null)
                return false;

            // Formats compare with case, which matters because Write lowercases inputFormat.
            if (x.format != format)
                return false;
            if (x.inputFormat != inputFormat)
                return false;
            if (x.timeSystem != timeSystem)
                return false;
            if (x.delimiter != delimiter)
                return false;
            if (x.adjustUnit != adjustUnit)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neo7ItemHour hr)
        {
            hr.format = format;
            hr.inputFormat = inputFormat;
            hr.timeSystem = timeSystem;
            hr.delimiter = delimiter;
            hr.adjustUnit = adjustUnit;
        }

        public neo7ItemHour Copy()
        {
            neo7ItemHour hr = new neo7ItemHour();

            CopyTo(hr);

            return hr;
        }

        public void Write(PartnerBuffer buffer)
        {
            //file format: variable 100
            buffer.WriteAsciiString(format, 8);
            buffer.WriteByte((byte)timeSystem);
            buffer.WriteSbyte(delimiter);
            buffer.WriteByte((byte)adjustUnit);
            // Lowercased on write but read back as stored, so HH saved here reads back as hh and
            // no longer Equals the original. inputFormat must not be null here.
            buffer.WriteAsciiString(inputFormat.ToLower(), 6);
            // Reserved space; Read skips the same 47 bytes.
            buffer.WriteReverse(47);
        }

        public void Read(PartnerBuffer buffer)
        {
            //file format: variable 100
            format = buffer.ReadAsciiString(8);
            timeSystem = (TimeSystem)buffer.ReadByte();
            delimiter = buffer.ReadSbyte();
            adjustUnit = (TimeAdjustUnit)buffer.ReadByte();
            inputFormat = buffer.ReadAsciiString(6);
            buffer.ReadByteArray(47);
        }
    }
}
