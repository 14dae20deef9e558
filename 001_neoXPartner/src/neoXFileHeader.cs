/*
 * Holds the header that starts each container and maps it to a block of fixed size. Read takes
 * that block from the stream and parses the fields in order, and Write fills a block of the same
 * size in the same order, so the two methods must change together. Version strings travel as four
 * bytes, converted by ReadVersion and WriteVersion, and CompareVer orders dotted version strings
 * numerically. Copy, CopyTo and Equals cover the same set of fields.
 */
using System;

namespace neoXPartner
{
    public class neoXFileHeader
    {
        #region Public Field Section ------------------------------------------------

        /// <summary>
        /// Each header occupies this many bytes in the stream, however much of it the fields use.
        /// Write also stores this value in the slot after fileId, which Read skips.
        /// </summary>
        public const int size = 512;
        public const string std_id = "NeoXData";
        public const string temp_id = "NeoXTemp";
        /// <summary>
        /// Values stored in fileType. neoXFile remaps the two File_Partner types to the
        /// Data_Upgrade types when building upgrade packages.
        /// </summary>
        public const int File_Partner = 0;
        public const int File_Partner_Reset = 1;
        public const int File_Backup = 2;
        public const int File_Setting = 3;
        public const int File_Upgrade = 4;
        public const int File_PrintLog = 5;
        public const int File_Menu = 6;
        public const int Data_Upgrade_0 = 7;
        public const int Data_Upgrade_1 = 8;
        public const int Data_Upgrade_Setting = 9;

        public string fileId = "";
        public int userVersion = 1;
        public string partnerVersion = "";
        public int fileType = 0;
        public int dpiInfor = 300;
        /// <summary>
        /// Must equal the number of sections that follow the header; the writers in neoXFile set it
        /// from their section list before writing.
        /// </summary>
        public int dataCount = 0;

        public string introduceText = "";
        public string printerDataVersion = "";
        public string printerVersionString = "";

        public string partnerDataVersion = "";
        public int printerWidth = 2;
        public string partnerVerString = "";

        public byte updateMode = 0;
        public DataSystemEnum dataSystem = DataSystemEnum.None;

        #endregion

        #region Init And Dispose Section --------------------------------------------

        public neoXFileHeader()
        {

        }
        public neoXFileHeader Copy()
        {
            neoXFileHeader header = new neoXFileHeader();
            CopyTo(header);
            return header;
        }
        public void CopyTo(neoXFileHeader header)
        {
            header.fileId = fileId;
            header.userVersion = userVersion;
            header.partnerVersion = partnerVersion;
            header.fileType = fileType;
            header.dpiInfor = dpiInfor;
            header.dataCount = dataCount;
            header.introduceText = introduceText;
            header.printerDataVersion = printerDataVersion;
            header.printerVersionString = printerVersionString;
            header.partnerDataVersion = partnerDataVersion;
            header.printerWidth = printerWidth;
            header.partnerVerString = partnerVerString;
            header.updateMode = updateMode;
            header.dataSystem = dataSystem;
        }
        #endregion

        #region File Read Write Section ---------------------------------------------

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Fields are parsed from a sub-buffer of size bytes taken from the stream, so the
            // outer position does not depend on how much the fields consume.
            PartnerBuffer buffer = read.ReadPartnerBuffer(size);

            fileId = buffer.ReadAsciiString(8);
            buffer.ReadInt();
            userVersion = buffer.ReadInt();
            partnerVersion = ReadVersion(buffer);

            fileType = buffer.ReadInt();
            dpiInfor = buffer.ReadInt();
            dataCount = buffer.ReadInt();

            // Text fields go through the given encoder at fixed widths; 32 * 2 gives a width of
            // 64.
            introduceText = buffer.ReadString(et, 32 * 2);
            printerDataVersion = buffer.ReadAsciiString(4);

            // Reserved slot, read and discarded here; Write fills it with a blank ASCII string.
            buffer.ReadString(et, 16);

            partnerDataVersion = ReadVersion(buffer);
            printerWidth = buffer.ReadInt();
            partnerVerString = buffer.ReadString(et, 32 * 2);

            updateMode = buffer.ReadByte();
            dataSystem = (DataSystemEnum)buffer.ReadInt();

            // Write fills this slot with a blank ASCII string rather than printerVersionString, so
            // this field does not survive a Write followed by a Read.
            printerVersionString = buffer.ReadString(et, 32);

            buffer.Dispose();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);

            buffer.WriteAsciiString(fileId, 8);
            buffer.WriteInt(size);
            buffer.WriteInt(userVersion);
            WriteVersion(buffer, partnerVersion);

            buffer.WriteInt(fileType);
            buffer.WriteInt(dpiInfor);
            buffer.WriteInt(dataCount);

            buffer.WriteString(introduceText, et, 32 * 2);
            buffer.WriteAsciiString(printerDataVersion, 4);

            buffer.WriteAsciiString("", 16);

            WriteVersion(buffer, partnerDataVersion);
            buffer.WriteInt(printerWidth);
            buffer.WriteString(partnerVerString, et, 32 * 2);

            buffer.WriteByte(updateMode);
            buffer.WriteInt((int)dataSystem);
            buffer.WriteAsciiString("", 32);

            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }
        public static string ReadVersion(PartnerBuffer buffer)
        {
            byte[] vers = buffer.ReadByteArray(4);
            string ver = "";
            for (int Index = 0; Index < 4; Index++)
            {
                ver += (vers[Index]).ToString() + ".";
            }
            return ver.Substring(0, ver.Length - 1);
        }
        /// <summary>
        /// Writes four bytes, one per dotted part. A part that is not a number from 0 to 255
        /// becomes 0, and missing parts are padded with 0. So "1.2" writes 1, 2, 0, 0 and "1.300"
        /// writes 1, 0, 0, 0.
        /// </summary>
        public static void WriteVersion(PartnerBuffer buffer, string ver)
        {
            string[] vers = ver.Split('.');
            if (vers == null || vers.Length < 0 || vers.Length > 4) return;

            for (int Index = 0; Index < 4; Index++)
            {
                if (Index < vers.Length)
                {
                    string verX = vers[Index];
                    byte vX;
                    if (byte.TryParse(verX, out vX) == false)
                    {
                        buffer.WriteByte(0);
                    }
                    else
                    {
                        buffer.WriteByte(vX);
                    }
                }
                else
                {
                    buffer.WriteByte(0);
                }
            }
        }

        #endregion

        /// <summary>
        /// Returns 1, -1 or 0 by comparing up to four dotted parts numerically, so "1.10" is
        /// greater than "1.9". Empty parts are dropped and a non-numeric part counts as 0. When one
        /// string runs out of parts first while the rest is equal, it is the smaller, so "1.2"
        /// compares below "1.2.0".
        /// </summary>
        public static int CompareVer(string ver1, string ver2)
        {
            string[] vs1 = ver1.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            string[] vs2 = ver2.Split(new char[] { '.' }, StringSplitOptions.RemoveEmptyEntries);

            for (int Index = 0; Index < 4; Index++)
            {
                if (vs1.Length < (Index + 1) && vs2.Length < (Index + 1)) return 0;
                if (vs1.Length < (Index + 1)) return -1;
                if (vs2.Length < (Index + 1)) return 1;

                int vi1 = 0;
                int vi2 = 0;

                int.TryParse(vs1[Index], out vi1);
                int.TryParse(vs2[Index], out vi2);

                if (vi1 > vi2) return 1;
                if (vi1 < vi2) return -1;
            }

            return 0;
        }

        /// <summary>
        /// After the base check, compares the same fields that CopyTo copies, so the two lists must
        /// stay in step when a field is added.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj) == true) return true;

            neoXFileHeader header = obj as neoXFileHeader;
            if (header == null) return false;

            if (header.fileId != fileId) return false;
            if (header.userVersion != userVersion) return false;
            if (header.partnerVersion != partnerVersion) return false;

            if (header.fileType != fileType) return false;
            if (header.dpiInfor != dpiInfor) return false;
            if (header.dataCount != dataCount) return false;

            if (header.introduceText != introduceText) return false;
            if (header.printerDataVersion != printerDataVersion) return false;
            if (header.printerVersionString != printerVersionString) return false;

            if (header.partnerDataVersion != partnerDataVersion) return false;
            if (header.printerWidth != printerWidth) return false;
            if (header.partnerVerString != partnerVerString) return false;

            if (header.updateMode != updateMode) return false;
            if (header.dataSystem != dataSystem) return false;

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} - LPV: {1} - LPDV: {2} - DataCount: {3}",
                fileId, partnerVersion, partnerDataVersion, dataCount);
        }
    }
}
