/*
 * Describes the headers of a neo7 file. Static helpers classify a path by its extension or by its
 * first eight characters, and turn four-byte version fields into dotted strings and back. The base
 * class carries only fileEnum and fileType. neo7StdFileHeader decodes the fixed fields of a
 * standard header, and neo7FA4FileHeader adds no fields. neo7FileDataSectionHeader decodes the
 * block in front of each data section, giving the type and size that neo7FileDataSection and
 * neo7Data rely on.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neo7FileHeader
    {
        public static neo7FileEnum GetFileHeaderEnum(string file)
        {
            // The extension comparison is exact: ".lp7" and ".lp7m" give Std, ".lpi" gives FA4,
            // and anything else, including ".LP7", gives None.
            string ext = System.IO.Path.GetExtension(file);
            if (ext == ".lp7" || ext == ".lp7m")
            {
                return neo7FileEnum.Std;
            }
            else if (ext == ".lpi")
            {
                return neo7FileEnum.FA4;
            }
            return neo7FileEnum.None;
        }

        public static neo7FileType GetFileHeaderType(string file)
        {
            try
            {
                // The signature is decoded as Shift_JIS, and only its first eight characters are
                // compared.
                EncodeTransfer et = new EncodeTransfer(EncodeType.Unicode);
                et.EnType = EncodeType.Shift_jis;
                PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(file);
                string s = buffer.ReadString(et, 8);
                buffer.Dispose();
                if (s == "Neo7Data")
                {
                    return neo7FileType.Normal;
                }
                else if (s == "Neo7Temp")
                {
                    return neo7FileType.Temp;
                }
            }
            catch
            {
            }

            return neo7FileType.None;            
        }

        public neo7FileEnum fileEnum { get; set; } = neo7FileEnum.None;
        public neo7FileType fileType { get; set; } = neo7FileType.Normal;

        public virtual void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public virtual void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public neo7FileHeader Copy()
        {
            neo7FileHeader header = new neo7FileHeader();
            CopyTo(header);
            return header;
        }

        public void CopyTo(neo7FileHeader header)
        {
            header.fileEnum = this.fileEnum;
            header.fileType = this.fileType;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7FileHeader other = obj as neo7FileHeader;
            if (other == null) return false;
            if (other.fileEnum != this.fileEnum) return false;
            if (other.fileType != this.fileType) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} - {1}", this.fileEnum, this.fileType);
        }

        public static string ReadVersion(PartnerBuffer buffer)
        {
            byte[] bytes = buffer.ReadByteArray(4);
            string version = "";
            for(int i = 0; i < 4; i++)
            {
                version += bytes[i].ToString() + ".";
            }
            return version.Substring(0, version.Length - 1);
        }

        public static void WriteVersion(PartnerBuffer buffer, string ver)
        {
            // Always writes four bytes. Missing parts or parts that do not parse as 0 to 255
            // become 0, so "1.2" writes 1,2,0,0 and "1.x.300" writes 1,0,0,0. A string with more
            // than four parts writes nothing.
            string[] strs = ver.Split('.');
            if (strs == null || strs.Length < 0 || strs.Length > 4) return;

            for (int i = 0; i < 4; i++)
            {
                if (i < strs.Length)
                {
                    string s = strs[i];
                    byte n;
                    if (!byte.TryParse(s, out n))
                    {
                        buffer.WriteByte(0);
                        continue;
                    }
                    buffer.WriteByte(n);
                }
                else
                {
                    buffer.WriteByte(0);
                }
            }
        }
    }

    /// <summary>
    /// Standard (.lp7 / .lp7m) file header. Read fills these fields, and CopyTo and Equals cover
    /// all of them.
    /// </summary>
    public class neo7StdFileHeader : neo7FileHeader
    {
        public string fileVersion = "";
        public string userVersion = "0.0";
        public string partnerVersion = "";
        public string partnerVersionEx = "";
        public UInt32 isAllDataFlag = 0;
        public UInt32 dpiInfor = 300;
        public UInt32 dataCount = 0;

        public string introduceText = "";

        public UInt32 presetNoLength = 5;
        public string verString = "";

        public PresetInput pstInput = PresetInput.NO;
        public bool pstInputKeep = false;
        public UInt16 masterLayoutId = 0;
        public UInt16 masterLayoutVersion = 0;
        public UInt16 masterLayoutVersion2 = 0;
        public bool useMasterBarcodeIndex = false;
        public bool useMasterItemIndex = false;
        public bool updatePartData = false;

        public byte printerFTPMode = 0;
        public byte layoutFTPMode = 0;
        public byte layoutFTPColumnHeader = 0;
        public bool hasPassword = false;

        public byte ftpLPFileNameStyle = 0;
        public string ftpLPFileName = "";

        public UInt32 fa4GroupId = 0;

        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            // The header is read from a separate buffer of 512 bytes made from the outer one; its
            // fields are read in a fixed order, and each one depends on the one before it being
            // the right width.
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer(buffer, 512, false);
            try
            {
                string magic = "";
                magic = buff.ReadString(et, 8);
                // The 8-character signature sets fileType. Any other value throws, and the catch
                // below then marks the header as None.
                if (magic == "Neo7Data")
                {
                    fileType = neo7FileType.Normal;
                }
                else if (magic == "Neo7Temp")
                {
                    fileType = neo7FileType.Temp;
                }
                else throw new Exception();


                // The values read into hedder, the blank and reserved blocks and the check value
                // are not kept; reading them only moves past their bytes.
                UInt32 hedder = buff.ReadUint();
                this.fileVersion = buff.ReadString(et, 4);
                this.userVersion = buff.ReadString(et, 4);
                this.partnerVersion = neo7FileHeader.ReadVersion(buff);

                this.isAllDataFlag = buff.ReadUint();
                this.dpiInfor = buff.ReadUint();
                // neo7File.Read uses this count to decide how many data sections follow the
                // header.
                this.dataCount = buff.ReadUint();

                this.presetNoLength = buff.ReadUint();

                this.introduceText = buff.ReadString(et, 64);

                string 空白 = buff.ReadString(et, 4);
                byte[] 預備 = buff.ReadByteArray(16);

                this.partnerVersionEx = neo7FileHeader.ReadVersion(buff);

                UInt32 チェックサム = buff.ReadUint();

                this.verString = buff.ReadString(et, 64);

                this.pstInput = (PresetInput)buff.ReadByte();
                this.pstInputKeep = buff.ReadBool();
                this.masterLayoutId = buff.ReadUshort();
                this.masterLayoutVersion = buff.ReadUshort();
                this.masterLayoutVersion2 = buff.ReadUshort();
                this.useMasterBarcodeIndex = buff.ReadBool();
                this.useMasterItemIndex = buff.ReadBool();

                byte[] 予備 = buff.ReadByteArray(2);

                this.updatePartData = buff.ReadBool();

                this.printerFTPMode = buff.ReadByte();
                this.layoutFTPMode = buff.ReadByte();
                this.layoutFTPColumnHeader = buff.ReadByte();
                this.hasPassword = buff.ReadBool();

                this.ftpLPFileNameStyle = buff.ReadByte();
                this.ftpLPFileName = buff.ReadString(et, 32);

                // 残りは 0 で埋める
                byte[] none = buff.ReadByteArray(2);
                // FA4 グループ ID
                this.fa4GroupId = buff.ReadUint();
            }
            catch
            {
                // On any failure, fields read before the error keep their new values and the rest
                // keep their old ones. On success fileEnum is not set here.
                fileEnum = neo7FileEnum.None;
                fileType = neo7FileType.None;
            }
            buff.Dispose();
        }

        public neo7StdFileHeader Copy()
        {
            neo7StdFileHeader stdHeader = new neo7StdFileHeader();
            this.CopyTo(stdHeader);
            return stdHeader;
        }

        public void CopyTo(neo7StdFileHeader header)
        {
            header.fileEnum = this.fileEnum;
            header.fileType = this.fileType;
            header.masterLayoutVersion = this.masterLayoutVersion;
            header.masterLayoutId = this.masterLayoutId;
            header.dpiInfor = this.dpiInfor;
            header.fa4GroupId = this.fa4GroupId;
            header.dataCount = this.dataCount;
            header.fileVersion = this.fileVersion;
            header.ftpLPFileName = this.ftpLPFileName;
            header.ftpLPFileNameStyle = this.ftpLPFileNameStyle;
            header.hasPassword = this.hasPassword;
            header.introduceText = this.introduceText;
            header.isAllDataFlag = this.isAllDataFlag;
            header.layoutFTPColumnHeader = this.layoutFTPColumnHeader;
            header.layoutFTPMode = this.layoutFTPMode;
            header.masterLayoutVersion2 = this.masterLayoutVersion2;
            header.partnerVersion = this.partnerVersion;
            header.partnerVersionEx = this.partnerVersionEx;
            header.presetNoLength = this.presetNoLength;
            header.printerFTPMode = this.printerFTPMode;
            header.pstInput = this.pstInput;
            header.pstInputKeep = this.pstInputKeep;
            header.updatePartData = this.updatePartData;
            header.useMasterBarcodeIndex = this.useMasterBarcodeIndex;
            header.useMasterItemIndex = this.useMasterItemIndex;
            header.userVersion = this.userVersion;
            header.verString = this.verString;
        }

        public override bool Equals(object obj)
        {
            // Here base.Equals is a required condition and not a shortcut: fileEnum and fileType
            // must match first, and then every field is compared, even for the same instance.
            if (!base.Equals(obj)) return false;

            neo7StdFileHeader other = obj as neo7StdFileHeader;
            if (other == null) return false;
            if (other.dataCount != this.dataCount) return false;
            if (other.dpiInfor != this.dpiInfor) return false;
            if (other.fa4GroupId != this.fa4GroupId) return false;
            if (other.fileVersion != this.fileVersion) return false;
            if (other.ftpLPFileName != this.ftpLPFileName) return false;
            if (other.ftpLPFileNameStyle != this.ftpLPFileNameStyle) return false;
            if (other.hasPassword != this.hasPassword) return false;
            if (other.introduceText != this.introduceText) return false;
            if (other.isAllDataFlag != this.isAllDataFlag) return false;
            if (other.layoutFTPColumnHeader != this.layoutFTPColumnHeader) return false;
            if (other.layoutFTPMode != this.layoutFTPMode) return false;
            if (other.masterLayoutId != this.masterLayoutId) return false;
            if (other.masterLayoutVersion != this.masterLayoutVersion) return false;
            if (other.masterLayoutVersion2 != this.masterLayoutVersion2) return false;
            if (other.partnerVersion != this.partnerVersion) return false;
            if (other.partnerVersionEx != this.partnerVersionEx) return false;
            if (other.presetNoLength != this.presetNoLength) return false;
            if (other.printerFTPMode != this.printerFTPMode) return false;
            if (other.pstInput != this.pstInput) return false;
            if (other.pstInputKeep != this.pstInputKeep) return false;
            if (other.updatePartData != this.updatePartData) return false;
            if (other.useMasterBarcodeIndex != this.useMasterBarcodeIndex) return false;
            if (other.useMasterItemIndex != this.useMasterItemIndex) return false;
            if (other.userVersion != this.userVersion) return false;
            if (other.verString != this.verString) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Appends the section count to the base text, for example "Std - Normal: 12".
            return base.ToString() + string.Format(": {0}", this.dataCount);
        }
    }

    /// <summary>
    /// FA4 header: reads and writes nothing and holds only the base fields.
    /// </summary>
    public class neo7FA4FileHeader : neo7FileHeader
    {
        public override void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public override void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public neo7FA4FileHeader Copy()
        {
            return null;
        }

        public void CopyTo(neo7FA4FileHeader header)
        {
        }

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
    }

    /// <summary>
    /// Header in front of each data section. neo7Data uses dataType to pick a reader, and
    /// neo7FileDataSection uses dataSize for the payload length.
    /// </summary>
    public class neo7FileDataSectionHeader
    {
        public neo7FileDataSectionType dataType;
        public string dataTypeString = "";
        public UInt32 dataSize = 0;
        public UInt32 dataCount = 0;

        public void Write(PartnerBuffer buffer, EncodeTransfer et)
        {
        }

        public void Read(PartnerBuffer buffer, EncodeTransfer et)
        {
            // The fields are read from a separate 64-byte buffer; only the first four values in it
            // are used.
            PartnerBuffer buff = PartnerBuffer.MakeAPartnerBuffer(buffer, 64, false);
            try
            {
                // The value is cast without checking it, so a type that is not in the enum is
                // kept. neo7Data then skips it because no switch case matches.
                dataType = (neo7FileDataSectionType)buff.ReadUint();
                dataTypeString = buff.ReadString(et, 4);
                dataSize = buff.ReadUint();
                dataCount = buff.ReadUint();
            }
            catch
            {
            }
            buff.Dispose();
        }

        public neo7FileDataSectionHeader Copy()
        {
            neo7FileDataSectionHeader dtSecHeader = new neo7FileDataSectionHeader();
            this.CopyTo(dtSecHeader);
            return dtSecHeader;
        }

        public void CopyTo(neo7FileDataSectionHeader header)
        {
            header.dataType = this.dataType;
            header.dataTypeString = this.dataTypeString;
            header.dataSize = this.dataSize;
            header.dataCount = this.dataCount;
        }

        public override bool Equals(object obj)
        {
            // The same instance is equal at once; otherwise the other object must be a section
            // header with the same four values.
            if (base.Equals(obj)) return true;

            neo7FileDataSectionHeader other = obj as neo7FileDataSectionHeader;
            if (other == null) return false;
            if (other.dataType != this.dataType) return false;
            if (other.dataTypeString != this.dataTypeString) return false;
            if (other.dataSize != this.dataSize) return false;
            if (other.dataCount != this.dataCount) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0} - {1} - {2} - {3}", this.dataType, this.dataTypeString, this.dataSize, this.dataCount);
        }
    }
}
