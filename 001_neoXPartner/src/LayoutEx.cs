/*
 * Defines three layout records that can be copied, compared and serialized through PartnerBuffer:
 * a free-size item, a pair of print areas, and a list of logs. Copy builds a new instance and
 * fills it through CopyTo, and Equals compares the records field by field. The two fixed-size
 * records are written into a PartnerBuffer made with their size constant, which is then appended
 * to the caller's buffer. Read takes a buffer of the same size from the reader, so Write and Read
 * must keep the same field order. The log manager writes a length prefix, then a 64-byte header,
 * then each log in turn.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// One free-size layout entry, stored on the wire as a fixed 128-byte record.
    /// </summary>
    public class neo7LayoutFreeSizeItem
    {
        /// <summary>
        /// Read and Write both pass this size to MakeAPartnerBuffer, so a change here changes both
        /// sides of the format at once.
        /// </summary>
        public const int size = 128;

        /// <summary>
        /// Every field is a value type or an immutable string, so the copy shares no mutable state
        /// with the source.
        /// </summary>
        public neo7LayoutFreeSizeItem Copy()
        {
            neo7LayoutFreeSizeItem item = new neo7LayoutFreeSizeItem();
            CopyTo(item);
            return item;
        }

        public void CopyTo(neo7LayoutFreeSizeItem si)
        {
            si.id = id;
            si.type = type;
            si.itemId = itemId;
            si.groupId = groupId;
            si.upItem = upItem;
            si.upDiscance = upDiscance;
            si.downLineId = downLineId;
            si.downLineDistance = downLineDistance;
            si.height = height;
            si.isUseTextBoxEx = isUseTextBoxEx;
            si.isMaxSize = isMaxSize;
        }

        public override bool Equals(object obj)
        {
            // object.Equals is reference equality, so comparing an instance with itself returns
            // true before any field is checked.
            if (base.Equals(obj)) return true;
            neo7LayoutFreeSizeItem fsi = obj as neo7LayoutFreeSizeItem;
            if (fsi == null) return false;
            if (fsi.id != id) return false;
            if (fsi.type != type) return false;
            if (fsi.itemId != itemId) return false;
            if (fsi.groupId != groupId) return false;
            if (fsi.upItem != upItem) return false;
            if (fsi.upDiscance != upDiscance) return false;
            if (fsi.downLineId != downLineId) return false;
            if (fsi.downLineDistance != downLineDistance) return false;
            if (fsi.height != height) return false;
            if (fsi.isUseTextBoxEx != isUseTextBoxEx) return false;
            if (fsi.isMaxSize != isMaxSize) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // Only id, type, itemId, upItem and upDiscance appear in this text, so two unequal
            // items can print the same way.
            return string.Format("{0} {1}({2}) - {3} {4}", id, type, itemId, upItem, upDiscance);
        }

        public string id = "";
        /// <summary>
        /// type is never serialized; Read derives it from the first character of id.
        /// </summary>
        public FreeSizeItemType type = FreeSizeItemType.None;
        public string itemId = "";
        public string groupId = "";
        public string upItem = "";
        public ushort upDiscance = 0;
        public string downLineId = "";
        public ushort downLineDistance = 0;
        public ushort height = 0;

        public bool isUseTextBoxEx = false;
        public bool isMaxSize = false;

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // The record is built in its own buffer of the fixed size and appended to the caller's
            // buffer in one step.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);
            buffer.WriteAsciiString(id, 4);
            buffer.WriteAsciiString(upItem, 4);
            buffer.WriteUshort(upDiscance);
            // Two bytes sit between upDiscance and itemId; Read steps over them with
            // ReadByteArray(2) so the later fields stay aligned.
            buffer.WriteReverse(2);
            buffer.WriteAsciiString(itemId, 4);
            buffer.WriteAsciiString(groupId, 4);
            buffer.WriteAsciiString(downLineId, 4);
            buffer.WriteUshort(downLineDistance);
            buffer.WriteUshort(height);
            buffer.WriteBool(isUseTextBoxEx);
            buffer.WriteBool(isMaxSize);

            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Reads come from a buffer made from read with the same size Write used, so each field
            // is taken at the offset Write put it.
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size);
            id = buffer.ReadAsciiString(4);
            upItem = buffer.ReadAsciiString(4);
            upDiscance = buffer.ReadUshort();
            buffer.ReadByteArray(2);
            itemId = buffer.ReadAsciiString(4);
            groupId = buffer.ReadAsciiString(4);
            downLineId = buffer.ReadAsciiString(4);
            downLineDistance = buffer.ReadUshort();
            height = buffer.ReadUshort();
            isUseTextBoxEx = buffer.ReadBool();
            isMaxSize = buffer.ReadBool();
            buffer.Dispose();

            // The first character of id selects the type: for example, "F001" gives FreeSizeItem
            // and "L002" gives CutLine. Any other first character leaves type unchanged, so a
            // reused instance keeps its earlier type. An empty id makes id[0] throw
            // IndexOutOfRangeException.
            if (id[0] == 'F') type = FreeSizeItemType.FreeSizeItem;
            if (id[0] == 'X') type = FreeSizeItemType.FixItem;
            if (id[0] == 'G') type = FreeSizeItemType.Group;
            if (id[0] == 'L') type = FreeSizeItemType.CutLine;
        }
    }

    /// <summary>
    /// Two print areas that are serialized together as one 28-byte record.
    /// </summary>
    public class neo7LayoutPrintAreaCopy
    {
        public neo7PrintArea area1 = new neo7PrintArea();
        public neo7PrintArea area2 = new neo7PrintArea();

        /// <summary>
        /// One rectangular print region with a rotation, start and end corners and a print origin,
        /// all in short coordinates.
        /// </summary>
        public class neo7PrintArea
        {
            public neo7PrintArea Copy()
            {
                neo7PrintArea pa = new neo7PrintArea();
                CopyTo(pa);
                return pa;
            }

            public void CopyTo(neo7PrintArea area)
            {
                area.isUsed = isUsed;
                area.rot = rot;
                area.xStart = xStart;
                area.yStart = yStart;
                area.xEnd = xEnd;
                area.yEnd = yEnd;
                area.xPrint = xPrint;
                area.yPrint = yPrint;
            }

            public override bool Equals(object obj)
            {
                if (base.Equals(obj)) return true;
                neo7PrintArea pa = obj as neo7PrintArea;
                if (pa == null) return false;
                if (pa.isUsed != isUsed) return false;
                if (pa.rot != rot) return false;
                if (pa.xStart != xStart) return false;
                if (pa.yStart != yStart) return false;
                if (pa.xEnd != xEnd) return false;
                if (pa.yEnd != yEnd) return false;
                if (pa.xPrint != xPrint) return false;
                if (pa.yPrint != yPrint) return false;
                return true;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }

            public override string ToString()
            {
                return string.Format("{0} {1} {2}-{3} {4}-{5} {6}-{7}", isUsed, rot, xStart, yStart, xEnd, yEnd, xPrint, yPrint);
            }

            public bool isUsed = false;
            public ItemRotate rot = ItemRotate.Rotate0;
            public short xStart = 0;
            public short yStart = 0;
            public short xEnd = 0;
            public short yEnd = 0;
            public short xPrint = 0;
            public short yPrint = 0;

            public void Write(PartnerBuffer write)
            {
                write.WriteBool(isUsed);
                // The rotation is stored as one byte. Read casts that byte back without checking
                // it, so a byte that matches no ItemRotate member becomes an unnamed enum value.
                write.WriteByte((byte)rot);
                write.WriteShort(xStart);
                write.WriteShort(yStart);
                write.WriteShort(xEnd);
                write.WriteShort(yEnd);
                write.WriteShort(xPrint);
                write.WriteShort(yPrint);
            }

            public void Read(PartnerBuffer read)
            {
                isUsed = read.ReadBool();
                rot = (ItemRotate)read.ReadByte();
                xStart = read.ReadShort();
                yStart = read.ReadShort();
                xEnd = read.ReadShort();
                yEnd = read.ReadShort();
                xPrint = read.ReadShort();
                yPrint = read.ReadShort();
            }
        }

        /// <summary>
        /// The target gets new area objects rather than having its existing ones overwritten, so
        /// any references the target held to its old areas no longer follow it.
        /// </summary>
        public void CopyTo(neo7LayoutPrintAreaCopy area)
        {
            area.area1 = area1.Copy();
            area.area2 = area2.Copy();
        }

        public neo7LayoutPrintAreaCopy Copy()
        {
            neo7LayoutPrintAreaCopy lpac = new neo7LayoutPrintAreaCopy();
            CopyTo(lpac);
            return lpac;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            neo7LayoutPrintAreaCopy lpac = obj as neo7LayoutPrintAreaCopy;
            if (lpac == null) return false;
            // The check goes to neo7PrintArea.Equals, which compares all eight fields of each
            // area.
            if (!area1.Equals(lpac.area1)) return false;
            if (!area2.Equals(lpac.area2)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return area1.ToString() + "\r\n" + area2.ToString();
        }

        /// <summary>
        /// Each area holds one bool, one byte and six shorts. With a one-byte bool that is 14 bytes
        /// per area, and the two areas fill 28.
        /// </summary>
        public const int size = 28;
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);
            area1.Write(buffer);
            area2.Write(buffer);
            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size);
            area1.Read(buffer);
            area2.Read(buffer);
            buffer.Dispose();
        }
    }

    /// <summary>
    /// Holds an ordered list of logs and serializes it as a length-prefixed block.
    /// </summary>
    public class neo7LogManager
    {
        public List<neo7Log> logs = new List<neo7Log>();

        /// <summary>
        /// Write and Read both use this size for the header block that holds the version and the
        /// log count.
        /// </summary>
        public const int headerSize = 64;
        /// <summary>
        /// The target list is cleared first, so its old entries are replaced by copies in the same
        /// order.
        /// </summary>
        public void CopyTo(neo7LogManager logMng)
        {
            logMng.logs.Clear();
            foreach (neo7Log i in this.logs)
            {
                logMng.logs.Add(i.Copy());
            }
        }

        public neo7LogManager Copy()
        {
            neo7LogManager logMng = new neo7LogManager();
            CopyTo(logMng);
            return logMng;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            neo7LogManager logMng = obj as neo7LogManager;
            if (logMng == null) return false;
            // Equality depends on order: the same logs in a different order compare unequal.
            if (logMng.logs.Count != this.logs.Count) return false;
            for (int i = 0; i < this.logs.Count; i++)
            {
                if (!logs[i].Equals(logMng.logs[i])) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("LogCount: {0}", logs.Count);
        }

        /// <summary>
        /// The whole block is built in memory first because its byte length must be written ahead
        /// of it.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buffers = PartnerBuffer.MakeAPartnerBuffer();
            {
                PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
                {
                    // The first header field is the version, written as 1, followed by the log
                    // count.
                    header.WriteUint(1);
                    header.WriteUint((uint)logs.Count);
                }
                buffers.WritePartnerBuffer(header);
                header.Dispose();

                foreach (var i in logs)
                {
                    i.Write(buffers, et);
                }
            }

            // Read uses this length prefix to bound the block before it parses the header or any
            // log.
            write.WriteUint((uint)buffers.Length);
            write.WritePartnerBuffer(buffers);
            buffers.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            uint totalSize = read.ReadUint();
            // The block must at least hold the header and must not be longer than read. For
            // example, a prefix of 40 is rejected because it is below 64.
            if (totalSize < headerSize || totalSize > read.Length)
                throw new InvalidDataException(string.Format("Invalid log block size: {0}", totalSize));
            PartnerBuffer buffers = PartnerBuffer.MakeAPartnerBuffer(read, totalSize);
            {
                PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(buffers, headerSize);
                uint version = header.ReadUint();
                uint count = header.ReadUint();
                header.Dispose();

                // The check allows at most one log per byte after the header. For example,
                // totalSize 100 permits at most 36 logs, which rejects huge counts before the loop
                // starts. buffers is disposed before the throw.
                if (count > totalSize - headerSize)
                {
                    buffers.Dispose();
                    throw new InvalidDataException(string.Format("Invalid log count: {0}", count));
                }

                // The list is cleared only after both checks pass, so a rejected block leaves the
                // current logs unchanged. If log.Read throws partway through, the list keeps the
                // logs read so far.
                logs.Clear();
                for (int i = 0; i < count; i++)
                {
                    neo7Log log = new neo7Log();
                    log.Read(buffers, et);
                    logs.Add(log);
                }
            }
            buffers.Dispose();
        }
    }
}
