/*
 * Reads and writes data-system, department, font and free-file sections to and from a
 * PartnerBuffer, and gives each class a deep copy and a field-by-field Equals. Each list manager's
 * Write produces a length-prefixed section: an int byte count, then a 64-byte header with a flag
 * of 1 and the item count, then one fixed-size record per item in list order. Its Read walks back
 * through that layout in the same order. neoXDataSystemManager also stores the record size in its
 * header and puts it in the static neoXDataSystem.readSize, which every later neoXDataSystem.Read
 * uses. neoXFreeFile pairs a 512-byte header with a raw byte payload, and neoXFontManager can
 * block until all its fonts finish zipping or unzipping.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Ionic.Zip;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Layout Partner 6 Data File Save Format
    /// </summary>
    public class neoXDataSystemManager
    {
        /// <summary>
        /// Size of the header block at the start of each section; Write fills only its first three
        /// ints and Read opens a block of the same size, so both must keep using this constant.
        /// </summary>
        public const int headerSize = 64;

        /// <summary>
        /// Order is significant: Write stores records in list order, Read rebuilds them in that
        /// order, and Equals compares by position.
        /// </summary>
        public List<neoXDataSystem> systems = new List<neoXDataSystem>();

        /// <summary>
        /// False for an empty list; Write still produces a valid section with a count of 0 if it is
        /// called anyway.
        /// </summary>
        public bool IsWriteFile()
        {
            return (systems.Count > 0);
        }

        /// <summary>
        /// Copy합니다.
        /// </summary>
        /// <param name="sysMng"></param>
        public void CopyTo(neoXDataSystemManager sysMng)
        {
            // Clearing first makes the target an exact copy rather than a merge, and each system
            // is duplicated with Copy, so later edits to one manager don't reach the other.
            sysMng.systems.Clear();

            foreach (neoXDataSystem sys in this.systems)
            {
                sysMng.systems.Add(sys.Copy());
            }
        }

        /// <summary>
        /// 새로운 인스턴스를 만듦은 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXDataSystemManager Copy()
        {
            neoXDataSystemManager cCopy = new neoXDataSystemManager();
            CopyTo(cCopy);
            return cCopy;
        }

        public override bool Equals(object obj)
        {
            // Identical references match at once; otherwise the lists must have the same length
            // and match pairwise in order, so [A, B] and [B, A] are not equal.
            if (base.Equals(obj))
                return true;

            neoXDataSystemManager cother = obj as neoXDataSystemManager;
            if (cother == null)
                return false;

            if (cother.systems.Count != this.systems.Count)
                return false;

            for (int argIndex = 0; argIndex < this.systems.Count; argIndex++)
            {
                if (cother.systems[argIndex].Equals(this.systems[argIndex]) == false)
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("DataSystem: {0}", systems.Count);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The section opens with the byte count that Write took from the finished infos
            // buffer; infos is made from read with exactly that count, and the header is then
            // taken from infos before the records, mirroring Write.
            int infosSize = read.ReadInt();

            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(read, infosSize, false);
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(infos, headerSize, false);

            //
            // Header
            //
            int readProperties = header.ReadInt();
            // Number of system records that follow the header; 0 or a negative value makes the
            // loop below read none.
            int headerDataS = header.ReadInt();
            int readSize = header.ReadInt();
            // The third header int is the record size the writer used: a stored 0 falls back to
            // 128, while a stored 256 makes each record read as a 256-byte block. Because readSize
            // is static, this setting holds for every neoXDataSystem.Read until the next manager
            // Read changes it.
            neoXDataSystem.readSize = (readSize > 0) ? readSize : neoXDataSystem.size;
            header.Dispose();

            // Existing systems are dropped, so Read replaces the list instead of appending to it.
            this.systems.Clear();

            for (int i = 0; i < headerDataS; i++)
            {
                neoXDataSystem neoSys = new neoXDataSystem();
                // Each call consumes one record from infos, so records are read strictly in the
                // order they were written.
                neoSys.Read(infos, et);
                this.systems.Add(neoSys);
            }

            infos.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            // Flag 1, record count and this build's record size, in the order Read takes them.
            header.WriteInt(1);
            header.WriteInt(systems.Count);
            header.WriteInt(neoXDataSystem.size);
            // The header goes into infos before any record so that Read finds it first.
            infos.WritePartnerBuffer(header);
            header.Dispose();
            
            foreach (neoXDataSystem neoSys in this.systems)
            {
                neoSys.Write(infos, et);
            }

            // The prefix is computed only after all records are in infos, so it covers the header
            // plus every record; Read relies on it to size the section.
            write.WriteInt((int)infos.Length);
            write.WritePartnerBuffer(infos);
            infos.Dispose();
        }
    }

    public class neoXDataSystem
    {
        /// <summary>
        /// Record size used by Write; it is also stored in the manager header so that Read can use
        /// the writer's size through readSize.
        /// </summary>
        public const int size = 128;
        
        /// <summary>
        /// 실제저장하는 타입은 byte입니다.
        /// </summary>
        public DataSystemType type;
        public int id;
        public string caption = "";
        public bool isMultiDepartment = false;
        /// <summary>
        /// New instances start at 5, and Read turns a stored 0 into 5 as well.
        /// </summary>
        public byte presetNoLength = 5;
        public byte printerFTPMode = 0;
        public byte layoutFTPMode = 0;
        public bool layoutFTPColumnHeader = false;
        public byte ftpLPFileNameStyle = 0;
        public string ftpLPFileName = "";
        /// <summary>
        /// Shared by all instances. neoXDataSystemManager.Read sets it from the file header, every
        /// Read here uses it for the record block, and it starts at 128.
        /// </summary>
        public static int readSize = neoXDataSystem.size;

        /// <summary>
        /// Copy합니다.
        /// </summary>
        /// <param name="sys"></param>
        public void CopyTo(neoXDataSystem sys)
        {
            // Copies all ten fields; the strings are immutable, so sharing the same instances is
            // enough for an independent copy.
            sys.id = this.id;
            sys.caption = this.caption;
            sys.type = this.type;
            sys.isMultiDepartment = this.isMultiDepartment;
            sys.presetNoLength = this.presetNoLength;
            sys.printerFTPMode = this.printerFTPMode;
            sys.layoutFTPMode = this.layoutFTPMode;
            sys.layoutFTPColumnHeader = this.layoutFTPColumnHeader;
            sys.ftpLPFileNameStyle = this.ftpLPFileNameStyle;
            sys.ftpLPFileName = this.ftpLPFileName;
        }

        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스를 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXDataSystem Copy()
        {
            neoXDataSystem cCopy = new neoXDataSystem();
            CopyTo(cCopy);
            return cCopy;
        }

        public override bool Equals(object obj)
        {
            // Identical references match at once; otherwise every field that CopyTo copies must be
            // equal.
            if (base.Equals(obj))
                return true;

            neoXDataSystem cother = obj as neoXDataSystem;
            if (cother == null)
                return false;

            if (cother.id != this.id)
                return false;

            if (cother.caption != this.caption)
                return false;

            if (cother.type != this.type)
                return false;

            if (cother.isMultiDepartment != this.isMultiDepartment)
                return false;

            if (cother.presetNoLength != this.presetNoLength)
                return false;

            if (cother.printerFTPMode != this.printerFTPMode)
                return false;

            if (cother.layoutFTPMode != this.layoutFTPMode)
                return false;

            if (cother.layoutFTPColumnHeader != this.layoutFTPColumnHeader)
                return false;

            if (cother.ftpLPFileName != this.ftpLPFileName)
                return false;

            if (cother.ftpLPFileNameStyle != this.ftpLPFileNameStyle)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}) - {2}", caption, id, type);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer partner = null;

            // The block uses readSize instead of size, so its length follows the record size
            // stored in the file header rather than this class's constant.
            partner = PartnerBuffer.MakeAPartnerBuffer(read, neoXDataSystem.readSize, false);

            id = partner.ReadInt();
            // The caption is a fixed 32-length field decoded through the same EncodeTransfer that
            // Write uses.
            caption = partner.ReadString(et, 32);
            type = (DataSystemType)partner.ReadByte();
            isMultiDepartment = partner.ReadBool();
            presetNoLength = partner.ReadByte();
            // A byte cannot be negative, so this test catches only 0: a stored 0 reads back as 5,
            // the same default a new instance has.
            if (presetNoLength <= 0)
                presetNoLength = 5;

            printerFTPMode  = partner.ReadByte();
            layoutFTPMode   = partner.ReadByte();
            layoutFTPColumnHeader = partner.ReadBool();
            ftpLPFileNameStyle    = partner.ReadByte();
            ftpLPFileName   = partner.ReadString(et, 32);
            partner.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // 128Byte로 통일합니다.
            PartnerBuffer partner = PartnerBuffer.MakeAPartnerBuffer(neoXDataSystem.size);

            // Field order must match Read exactly: id, caption, type byte, multi-department flag,
            // preset length, the three FTP bytes and flag, then the file name.
            partner.WriteInt(id);
            partner.WriteString(caption, et, 32);
            partner.WriteByte((byte)type);
            partner.WriteBool(isMultiDepartment);
            partner.WriteByte(presetNoLength);

            partner.WriteByte(printerFTPMode);
            partner.WriteByte(layoutFTPMode);
            partner.WriteBool(layoutFTPColumnHeader);
            partner.WriteByte(ftpLPFileNameStyle);
            partner.WriteString(ftpLPFileName, et, 32);

            // The finished record is appended to the caller's buffer.
            write.WritePartnerBuffer(partner);
            partner.Dispose();
        }
    }

    /// <summary>
    /// Department 매지저입니다.
    /// </summary>
    /// <remarks>본 Format은 Layout Partner 6 버전대상입니다.</remarks>
    public class neoXDepartmentManager
    {
        /// <summary>
        /// Header block size for the department section; Write fills only the flag and count.
        /// </summary>
        public const int headerSize = 64;

        /// <summary>
        /// Written and read in list order; Equals compares by position.
        /// </summary>
        public List<neoXDepartment> departmentList = new List<neoXDepartment>();

        /// <summary>
        /// Copy합니다.
        /// </summary>
        /// <param name="depMng"></param>
        public void CopyTo(neoXDepartmentManager depMng)
        {
            // The target is emptied first and filled with deep copies, so the two managers share
            // no department instances.
            depMng.departmentList.Clear();

            foreach (neoXDepartment dep in this.departmentList)
            {
                depMng.departmentList.Add(dep.Copy());
            }
        }

        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스를 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXDepartmentManager Copy()
        {
            neoXDepartmentManager cCopy = new neoXDepartmentManager();
            CopyTo(cCopy);
            return cCopy;
        }

        public override bool Equals(object obj)
        {
            // Identical references match at once; otherwise the lists must have the same length
            // and equal departments at each index.
            if (base.Equals(obj))
                return true;

            neoXDepartmentManager cOther = obj as neoXDepartmentManager;
            if (cOther == null)
                return false;

            if (cOther.departmentList.Count != this.departmentList.Count)
                return false;

            for (int i = 0; i < this.departmentList.Count; i++)
            {
                if (this.departmentList[i].Equals(cOther.departmentList[i]) == false)
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("DepartmentCount: {0}", departmentList.Count);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Same section layout as the data-system manager, except that the header holds only
            // the flag and count, and every department record is read with the fixed 128 size.
            int infosSize = read.ReadInt();

            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(read, infosSize, false);
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(infos, headerSize, false);

            //
            // Header
            //
            int readProperties = header.ReadInt();
            // Number of department records after the header; 0 or less reads none.
            int itemsCount = header.ReadInt();
            header.Dispose();

            // Existing departments are dropped so that Read replaces the list.
            departmentList.Clear();

            for (int i = 0; i < itemsCount; i++)
            {
                neoXDepartment neoDep = new neoXDepartment();
                neoDep.Read(infos, et);
                this.departmentList.Add(neoDep);
            }

            infos.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            // Flag 1 then the count, matching the two ints Read takes.
            header.WriteInt(1);
            header.WriteInt(departmentList.Count);
            infos.WritePartnerBuffer(header);
            header.Dispose();

            foreach (neoXDepartment neoDep in this.departmentList)
            {
                neoDep.Write(infos, et);
            }

            // The length covers the header and all records, and is written ahead of them.
            write.WriteInt((int)infos.Length);
            write.WritePartnerBuffer(infos);
            infos.Dispose();
        }

        /// <summary>
        /// File에 쓸 만한 정보가 있는지 확인합니다.
        /// </summary>
        /// <returns>true 기록할 필요가 있는 정보가 있습니다.</returns>
        public bool IsWriteFile()
        {
            // False for an empty list.
            return (departmentList.Count > 0);
        }
    }

    /// <summary>
    /// Department 정보에 대한 클레스입니다.
    /// </summary>
    /// <remarks>본 Format은 Layout Partner 6 버전대상입니다.</remarks>
    public class neoXDepartment
    {
        /// <summary>
        /// Block size used by both Read and Write for one department record.
        /// </summary>
        public const int size = 128;
        
        public string caption = "";
        /// <summary>
        /// A new department starts with DataSystemEnum.None until it is set or read.
        /// </summary>
        public DataSystemEnum system = DataSystemEnum.None;
        public int id;

        /// <summary>
        /// Copy합니다.
        /// </summary>
        /// <param name="dep"></param>
        public void CopyTo(neoXDepartment dep)
        {
            // Copies all three fields, which are exactly the fields Equals compares.
            dep.system = this.system;
            dep.id = this.id;
            dep.caption = caption;
        }

        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스의 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXDepartment Copy()
        {
            neoXDepartment cCopy = new neoXDepartment();
            CopyTo(cCopy);
            return cCopy;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXDepartment cother = obj as neoXDepartment;
            if (cother == null)
                return false;

            if (cother.id != this.id)
                return false;

            if (cother.system != this.system)
                return false;

            if (cother.caption != this.caption)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}) - {2}", caption, id, system);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // A fixed 128-byte block holding the int id, a 32-length caption and the system as a
            // full int; neoXDataSystem stores its type in a single byte instead.
            PartnerBuffer partner = PartnerBuffer.MakeAPartnerBuffer(read, neoXDepartment.size, false);
            id = partner.ReadInt();
            caption = partner.ReadString(et, 32);
            system = (DataSystemEnum)partner.ReadInt();
            partner.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // Write must keep the order id, caption, system so that Read decodes the same bytes.
            PartnerBuffer partner = PartnerBuffer.MakeAPartnerBuffer(neoXDepartment.size);
            partner.WriteInt(id);
            partner.WriteString(caption, et, 32);
            partner.WriteInt((int)system);
            write.WritePartnerBuffer(partner);
            partner.Dispose();
        }
    }

    /// <summary>
    /// Reads and writes nothing, and IsWriteFile always returns false.
    /// </summary>
    public class neoXFileControlManager
    {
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
    /// Teltavik 출력폰트 Control정보.
    /// </summary>
    public class neoXFontManager
    {
        /// <summary>
        /// Header block size for the font section; Write fills the flag and count.
        /// </summary>
        public const int headerSize = 64;

        /// <summary>
        /// Kept in order for Write, Read and Equals, and walked by the zip and unzip waits.
        /// </summary>
        public List<neoXFont> fonts = new List<neoXFont>();

        public bool IsWriteFile()
        {
            return (fonts.Count > 0);
        }

        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스의 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXFontManager Copy()
        {
            neoXFontManager cCopy = new neoXFontManager();
            CopyTo(cCopy);
            return cCopy;
        }

        public void CopyTo(neoXFontManager fontMng)
        {
            // Clearing first and adding copies makes the target an exact, independent duplicate.
            fontMng.fonts.Clear();

            foreach (neoXFont font in this.fonts)
            {
                fontMng.fonts.Add(font.Copy());
            }
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            // The local named fonts is the other manager, so fonts.fonts is its list and
            // this.fonts is this instance's list.
            neoXFontManager fonts = obj as neoXFontManager;
            if (fonts == null)
                return false;

            if (fonts.fonts.Count != this.fonts.Count)
                return false;

            for (int argIndex = 0; argIndex < this.fonts.Count; argIndex++)
            {
                if (this.fonts[argIndex].Equals(fonts.fonts[argIndex]) == false)
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("Font Count: {0}", fonts.Count);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Same layout as the other managers: a byte count, a 64-byte header with flag and
            // count, then one record per font.
            int infosSize = read.ReadInt();

            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(read, infosSize, false);
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(infos, headerSize, false);

            //
            // Header
            //
            int readProperties = header.ReadInt();
            int itemsCount = header.ReadInt();
            header.Dispose();

            // Existing fonts are dropped so that Read replaces the list.
            fonts.Clear();

            for (int i = 0; i < itemsCount; i++)
            {
                neoXFont neoFont = new neoXFont();
                neoFont.Read(infos, et);
                fonts.Add(neoFont);
            }

            infos.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);

            // Flag 1 and the font count, in the order Read takes them.
            header.WriteInt(1);
            header.WriteInt(fonts.Count);
            infos.WritePartnerBuffer(header);
            header.Dispose();

            foreach (neoXFont neoFont in fonts)
            {
                neoFont.Write(infos, et);
            }

            // The prefix is written after the records are built so that it covers the header and
            // every font.
            write.WriteInt((int)infos.Length);
            write.WritePartnerBuffer(infos);
            infos.Dispose();
        }

        /// <summary>
        /// Font Data Zip을 수행합니다.
        /// </summary>
        public void ZipFontData()
        {
            // Starts zipping every font; as the call comment says, the work runs asynchronously,
            // so completion is detected by polling each font's isZip flag.
            fonts.ForEach(font => font.Zip());                 // Zip Async Call

            bool check = true;

            // Repeats until every font reports isZip true, sleeping 100 ms between checks; with an
            // empty list check stays true and the loop ends on its first pass.
            while (true)
            {
                check = true;

                foreach (neoXFont font in fonts)
                {
                    if (font.isZip == false)
                    {
                        check = false;
                        break;
                    }
                }

                if (check == true)
                    break;

                System.Threading.Thread.Sleep(100);
            }
        }

        /// <summary>
        /// Font Data UnZip을 수행합니다.
        /// </summary>
        public void UnZipFontData()
        {
            // Starts unzipping every font, and the loop below waits for the isZip flags to clear.
            fonts.ForEach(font => font.UnZip());               // UnZip Async Call

            bool check = true;

            // The reverse of ZipFontData: it waits until no font has isZip true. With three fonts
            // of which one is still true, it sleeps 100 ms and checks again.
            while (true)
            {
                check = false;

                foreach (neoXFont font in fonts)
                {
                    if (font.isZip == true)
                    {
                        check = true;
                        break;
                    }
                }

                if (check == false)
                    break;

                System.Threading.Thread.Sleep(100);
            }
        }
    }

    /// <summary>
    /// neoXFreeFile읽기: PartnerBuffer.Length -> read(PartnerBuffer) -> data.Length -> data
    /// </summary>
    public class neoXFreeFile
    {
        /// <summary>
        /// Header written ahead of the payload; Write updates its fileSize from data.
        /// </summary>
        public neoXFreeFileHeader header = new neoXFreeFileHeader();
        /// <summary>
        /// Starts as an empty array, so a new file writes just the header and no payload bytes.
        /// </summary>
        public byte[] data = new byte[0];

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXFreeFile other = obj as neoXFreeFile;
            if (other == null)
                return false;

            // Headers are compared first, then the payloads by length and byte by byte.
            if (other.header.Equals(this.header) == false)
                return false;

            if (other.data.Length != this.data.Length)
                return false;

            for (int index = 0; index < this.data.Length; index++)
            {
                if (this.data[index] != other.data[index])
                    return false;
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
        /// 새로운 인스턴스를 만들고 이 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXFreeFile Copy()
        {
            neoXFreeFile cCopy = new neoXFreeFile();
            CopyTo(cCopy);
            return cCopy;
        }

        /// <summary>
        /// 각 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <param name="file">Copy될 neoXFreeFile 인스턴스 참조</param>
        public void CopyTo(neoXFreeFile file)
        {
            // The header is duplicated through its own Copy and the payload into a new array, so
            // the copy shares no mutable state with the source.
            file.header = this.header.Copy();
            file.data = new byte[this.data.Length];
            Array.Copy(this.data, file.data, this.data.Length);
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The section holds the 512-byte header and then the payload; ReadByteArrayToTail
            // takes whatever is left, so the payload length comes from the section length and not
            // from header.fileSize.
            int infosSize = read.ReadInt();
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer(read, infosSize, false);
            header.Read(infos, et);
            data = infos.ReadByteArrayToTail();
            infos.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer infos = PartnerBuffer.MakeAPartnerBuffer();
            
            // fileSize is set from the payload before the header is written, so a 1,000-byte
            // payload always stores fileSize 1000; this also changes the in-memory header.
            header.fileSize = data.Length;
            header.Write(infos, et);
            infos.WriteByteArray(data, false);

            // The length prefix covers the header plus the payload and lets Read find where the
            // payload ends.
            write.WriteInt((int)infos.Length);
            write.WritePartnerBuffer(infos);
            infos.Dispose();
        }
    }

    /// <summary>
    /// neoXFreeFileHeader 512Byte Header Format
    /// </summary>
    public class neoXFreeFileHeader
    {
        /// <summary>
        /// read/write할 Binary 갯수입니다.
        /// </summary>
        private const int size = 512;
        /// <summary>
        /// fileName Data 길이입니다.
        /// </summary>
        private const int fileNameLength = 258;
        /// <summary>
        /// Leading flag value of the header; Write writes the literal 1 in that position.
        /// </summary>
        private const int flag = 1;

        /// <summary>
        /// Stored as an int in the header block.
        /// </summary>
        public neoXFreeFileWriteMode writeMode = neoXFreeFileWriteMode.None;
        public string fileName = "";
        public int fileSize = 0;
        /// <summary>
        /// Kept as an int rather than a bool, and read and written as a full int.
        /// </summary>
        public int isZip = 0;
        public bool isColumnHeader = false;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;

            neoXFreeFileHeader other = obj as neoXFreeFileHeader;
            if (other == null)
                return false;

            // Every field that CopyTo copies is compared, fileSize included.
            if (other.writeMode != this.writeMode)
                return false;

            if (other.fileName != this.fileName)
                return false;

            if (other.fileSize != this.fileSize)
                return false;

            if (other.isZip != this.isZip)
                return false;

            if (other.isColumnHeader != this.isColumnHeader)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1})", fileName, fileSize);
        }

        /// <summary>
        /// 새로운 인스턴스를 만들고 이 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <returns>새로운 인스턴스</returns>
        /// <remarks>Multi Thread Multitasking Safe 인스턴스입니다.</remarks>
        public neoXFreeFileHeader Copy()
        {
            neoXFreeFileHeader cCopy = new neoXFreeFileHeader();
            CopyTo(cCopy);
            return cCopy;
        }

        /// <summary>
        /// 각 인스턴스 항목을 Copy합니다.
        /// </summary>
        /// <param name="header">Copy될 neoXFreeFileHeader 인스턴스 참조</param>
        public void CopyTo(neoXFreeFileHeader header)
        {
            // Copies all five data fields, which are the fields Equals compares.
            header.writeMode = this.writeMode;
            header.fileName = this.fileName;
            header.fileSize = this.fileSize;
            header.isColumnHeader = this.isColumnHeader;
            header.isZip = this.isZip;
        }

        /// <summary>
        /// 헤더를 읽습니다.
        /// </summary>
        /// <param name="read">읽기용 PartnerBuffer</param>
        /// <param name="et">텍스트 변환 인스턴스</param>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // The header is always a 512-byte block regardless of the name's length, so the
            // payload starts at the same place in every file.
            PartnerBuffer partner = PartnerBuffer.MakeAPartnerBuffer(read, neoXFreeFileHeader.size, false);
            partner.ReadInt();     // 1固定
            // The remaining fields follow Write's order: mode int, 258-length name, size, zip int
            // and column-header bool.
            writeMode       = (neoXFreeFileWriteMode)partner.ReadInt();
            fileName        = partner.ReadString(et, neoXFreeFileHeader.fileNameLength);
            fileSize        = partner.ReadInt();
            isZip           = partner.ReadInt();
            isColumnHeader  = partner.ReadBool();
            partner.Dispose();
        }

        /// <summary>
        /// 헤더를 기록합니다.
        /// </summary>
        /// <param name="write">쓰기용 PartnerBuffer</param>
        /// <param name="et">텍스트 변환 인스턴스</param>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer partner = PartnerBuffer.MakeAPartnerBuffer(neoXFreeFileHeader.size);
            // Fields here must stay in the order Read expects.
            partner.WriteInt(1);  // Flag
            partner.WriteInt((int)writeMode);
            partner.WriteString(fileName, et, neoXFreeFileHeader.fileNameLength);
            partner.WriteInt(fileSize);
            partner.WriteInt(isZip);
            partner.WriteBool(isColumnHeader);
            write.WritePartnerBuffer(partner);
            partner.Dispose();
        }
    }
}
