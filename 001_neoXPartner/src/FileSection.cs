/*
 * Packs and unpacks one section of a download file: a fixed-size header with a numeric section
 * type, a short text tag, a total length and a count, followed by the raw payload bytes.
 * neoXFileDataSection drives the flow. On write it sets header.dataSize to the payload length plus
 * the header size, then writes the header and the bytes. On read it reads the header, works out
 * the payload length from dataSize and checks it against the bytes left before reading them. The
 * tag written for each type comes from fileDataSectionString, so every type that is written needs
 * an entry there.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 文件下载区段头
    /// 9.4.5下载数据参考区段表格
    /// </summary>
    public class neoXFileDataSectionHeader
    {
        /// <summary>
        /// 区段头大小
        /// </summary>
        public const uint size = 64;
        /// <summary>
        /// 区段类型data字段大小
        /// </summary>
        public const int dataTypeStringSize = 4;
        /// <summary>
        /// 区段类型
        /// </summary>
        public neoXFileDataSectionType dataType;

        /// <summary>
        /// Maps each section type to the tag written after the type number in the header; Write
        /// looks the tag up by dataType, so a type missing from this table makes the Dictionary
        /// indexer throw KeyNotFoundException before anything reaches the target.
        /// </summary>
        public static readonly Dictionary<neoXFileDataSectionType, string> fileDataSectionString = new Dictionary<neoXFileDataSectionType, string>
        {
            {neoXFileDataSectionType.None,""},
            {neoXFileDataSectionType.APPUpdate,"APP"},
            //区段更新程序
            {neoXFileDataSectionType.FontUpdate,"LCLF"},//字库
            {neoXFileDataSectionType.CTBBootLoaderUpdate,"CTBB"},
            {neoXFileDataSectionType.CTBSystemUpdate,"CTBS"},
            {neoXFileDataSectionType.IFBSystemUpdate,"IFBS"},
            //更新数据库
            {neoXFileDataSectionType.HeaderEx,"HED"},
            {neoXFileDataSectionType.DataSystem,"DST"},
            {neoXFileDataSectionType.Department,"DPM"},
            {neoXFileDataSectionType.Layout,"LAY"},
            {neoXFileDataSectionType.Preset,"PRE"},
            {neoXFileDataSectionType.Table,"TAB"},
            {neoXFileDataSectionType.Area,"AREA"},
            {neoXFileDataSectionType.Option,"OPT"},
            {neoXFileDataSectionType.Menu,"MENU"},
            {neoXFileDataSectionType.MaintLog,"LOG"},
            //partner
            {neoXFileDataSectionType.PartnerData,"OLP"},
            {neoXFileDataSectionType.PrinterData,"ONEO"},
            //标签
            {neoXFileDataSectionType.Label,"LAB"},
            {neoXFileDataSectionType.WindowsFont,"WINF"},
            //图库
            {neoXFileDataSectionType.Image,"IMG"},
            {neoXFileDataSectionType.PresetGroup,"PRTG"},
            //自由文件区段 标记变量数据和引用字段
            {neoXFileDataSectionType.PresetSet,"PRTS"},
            {neoXFileDataSectionType.FreeFile,"FRF"},
            //打印设置  常规配置
            {neoXFileDataSectionType.KeepInput,"CIO"},
            //四个档位打印次数 打印间隔   固定打印参数配置
            {neoXFileDataSectionType.FileControl,"DFC"},
            //重点打印区域配置
            {neoXFileDataSectionType.HighLightPrint,"EPS"},
            //FA4信息
            {neoXFileDataSectionType.FA4Log,"I4LS"},
            {neoXFileDataSectionType.AutoFontManager,"FAEC"},
            {neoXFileDataSectionType.CommonNumberRing,"NOC"},
            {neoXFileDataSectionType.FA4Item,"I4IU"},
            {neoXFileDataSectionType.FA4Font,"I4CF"},
            //Voice files区段
            {neoXFileDataSectionType.Voice,"RVD"},
            //SPM Setting files区段
            {neoXFileDataSectionType.SPM,"SPM"},
            //APK files区段
            {neoXFileDataSectionType.APK,"APK"},
            //打印机视频文件
            {neoXFileDataSectionType.Vidio,"MOV"},
            //Javascript脚本文件
            {neoXFileDataSectionType.JSFile,"JSP"},
            {neoXFileDataSectionType.Manual,"UMN"},
        };

        /// <summary>
        /// 写入
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Fields are gathered in a separate buffer created with the fixed header size and
            // appended to the target in one step by WritePartnerBuffer; the temporary buffer is
            // then released.
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(size);
            t.WriteInt((int)dataType);
            // The tag comes from the table, not from dataTypeString, and is written through the
            // given encoder in a field of dataTypeStringSize (4) bytes.
            t.WriteString(fileDataSectionString[dataType], et, dataTypeStringSize);
            // Written as currently held; neoXFileDataSection.Write stores payload length plus size
            // here before calling, so 100 payload bytes give 164.
            t.WriteInt(dataSize);//后边会设置正确长度
            t.WriteInt(dataCount);
            write.WritePartnerBuffer(t);
            t.Dispose();
        }

        /// <summary>
        /// 读取
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Reads through a buffer made from read with the fixed header size, in the same order
            // Write uses: type number, 4-byte tag, dataSize, dataCount.
            PartnerBuffer t = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            // Any read failure is swallowed, so fields not yet reached keep their previous values
            // and the caller gets no exception from here; the temporary buffer is disposed either
            // way.
            try
            {
                dataType = (neoXFileDataSectionType)t.ReadInt();
                dataTypeString = t.ReadString(et, dataTypeStringSize);
                dataSize = t.ReadInt();
                dataCount = t.ReadInt();
            }
            catch
            {
                //无数据则认为 是文件区段头结束
            }
            t.Dispose();
        }

        /// <summary>
        /// Holds the tag as read from a file; Write never uses it, but Equals, CopyTo and ToString
        /// do.
        /// </summary>
        private string dataTypeString = "";//不存储
        /// <summary>
        /// Total section length in bytes, header included.
        /// </summary>
        public int dataSize = 0;
        public int dataCount = 0;

        /// <summary>
        /// All four fields are value types or a string, so the copy can be changed without
        /// affecting this header.
        /// </summary>
        public neoXFileDataSectionHeader Copy()
        {
            neoXFileDataSectionHeader r = new neoXFileDataSectionHeader();
            CopyTo(r);
            return r;
        }

        public void CopyTo(neoXFileDataSectionHeader header)
        {
            header.dataType = this.dataType;
            header.dataTypeString = this.dataTypeString;
            header.dataSize = this.dataSize;
            header.dataCount = this.dataCount;
        }

        /// <summary>
        /// The same reference is equal at once; otherwise all four fields must match, including
        /// dataTypeString, which only Read and CopyTo fill, so a header built in code equals one
        /// read back only if that tag matches too.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXFileDataSectionHeader headerSection = obj as neoXFileDataSectionHeader;
            if (headerSection == null) return false;
            if (headerSection.dataType != this.dataType) return false;
            if (headerSection.dataTypeString != this.dataTypeString) return false;
            if (headerSection.dataSize != this.dataSize) return false;
            if (headerSection.dataCount != this.dataCount) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Shows the payload length rather than dataSize. Because size is uint, the subtraction
            // is done in long: dataSize 164 prints 100, and a dataSize below 64 prints a negative
            // number.
            return string.Format("{0} - {1} - DataSize: {2} - DataCount: {3}",dataType,dataTypeString, (dataSize - size), dataCount);
        }

        public neoXFileDataSectionHeader CopyToXMLWriterObject()
        {
            return null;
        }

        public neoXFileDataSectionHeader CopyFromXMLReadObject()
        {
            return null;
        }
    }

    /// <summary>
    /// Pairs one header with its payload bytes; Write keeps the header's dataSize in step with
    /// data.Length.
    /// </summary>
    public class neoXFileDataSection:System.IDisposable
    {
        /// <summary>
        /// 下载打包区段
        /// </summary>
        public neoXFileDataSectionHeader header = new neoXFileDataSectionHeader();
        /// <summary>
        /// 区段数据
        /// </summary>
        public byte[] data = null;

        /// <summary>
        /// 写入
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // With no payload nothing is written, not even the header.
            if (data == null) return;
            // int plus uint is computed in long and then cast back to int; 100 payload bytes give
            // dataSize 164.
            header.dataSize = (int)(data.Length + neoXFileDataSectionHeader.size);
            header.Write(write, et);
            write.WriteByteArray(data, false);
        }

        /// <summary>
        /// 读取
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            header.Read(read, et);
            // The payload length is whatever dataSize claims beyond the header. The subtraction is
            // done in long because size is uint, so a dataSize of 10 yields -54 instead of
            // wrapping.
            long dataLen = header.dataSize - neoXFileDataSectionHeader.size;
            // Rejects a negative length, or one longer than the bytes left in read, with the
            // FileOpenError message instead of reading past the end.
            if (dataLen < 0 || dataLen > (read.Length - read.Position))
            {
                throw new System.Exception(MessageRes.FileOpenError);
            }
            data = read.ReadByteArray(dataLen, false);
        }

        public neoXFileDataSection Copy()
        {
            neoXFileDataSection r = new neoXFileDataSection();
            CopyTo(r);
            return r;
        }

        /// <summary>
        /// Deep copy: the header is copied and the payload cloned into a new array, so neither
        /// section's bytes change with the other's; data must be non-null here.
        /// </summary>
        public void CopyTo(neoXFileDataSection dataSection) 
        {
            dataSection.header = header.Copy();
            dataSection.data = new byte[data.Length];
            data.CopyTo(dataSection.data, 0);
        }

        /// <summary>
        /// The same reference is equal; otherwise the headers must be equal and the payloads must
        /// match in length and byte by byte.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neoXFileDataSection fileDataSection = obj as neoXFileDataSection;
            if (fileDataSection == null) return false;
            if (!fileDataSection.header.Equals(this.header)) return false;
            if (fileDataSection.data.Length != this.data.Length) return false;
            for (int i = 0; i < fileDataSection.data.Length; i++)
            {
                if (this.data[i] != fileDataSection.data[i]) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return header.ToString();
        }

        /// <summary>
        /// Dispose only drops the payload reference; the flag makes later calls return at once.
        /// </summary>
        private bool isDisposed = false;
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            data = null;
        }

        public neoXFileDataSection CopyToXMLWriterObject()
        {
            return null;
        }

        public neoXFileDataSection CopyFromXMLReadObject()
        {
            return null;
        }
    }
}
