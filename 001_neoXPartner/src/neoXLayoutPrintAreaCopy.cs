/*
 * Holds two print areas, each a flag, a rotation and three coordinate pairs, with copying,
 * comparison, a fixed-size binary form and conversion to and from the neo7 type. The outer class
 * handles framing. Write has both areas write themselves in turn into one block of size bytes and
 * appends it. Read takes a block of that size and lets each area read back in the same order.
 * neoXPrintArea does the per-field work, and the outer methods pass each call to area1, then
 * area2.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXLayoutPrintAreaCopy
    {

        /// <summary>
        /// Block length used by both Write and Read; it must hold both areas one after the other.
        /// </summary>
        public const int size = 28;

        public void CopyTo(neoXLayoutPrintAreaCopy area)
        {
            // Each area is replaced by a fresh copy, so the target shares no area object with the
            // source and later changes to one do not show in the other.
            area.area1 = this.area1.Copy();
            area.area2 = this.area2.Copy();
        }
        public neoXLayoutPrintAreaCopy Copy()
        {
            neoXLayoutPrintAreaCopy area = new neoXLayoutPrintAreaCopy();
            this.CopyTo(area);
            return area;
        }
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            neoXLayoutPrintAreaCopy area = obj as neoXLayoutPrintAreaCopy;
            if (area == null)
                return false;
            // Compares the areas by value through neoXPrintArea.Equals; area1 and area2 start
            // non-null and are used here without null checks.
            if (!this.area1.Equals(area.area1))
                return false;
            if (!this.area2.Equals(area.area2))
                return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public override string ToString()
        {
            // Each area on its own line, separated by CR LF.
            return this.area1.ToString() + "\r\n" + this.area2.ToString();
        }
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(size);
            // area1 must go in before area2, since Read takes them back in that order from the
            // same block.
            this.area1.Write(buffer);
            this.area2.Write(buffer);
            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, size);
            this.area1.Read(buffer);
            this.area2.Read(buffer);
            buffer.Dispose();
        }
        /// <summary>
        /// One print area; the coordinates are signed 16-bit values, and rot is cast to a single
        /// byte in the binary form.
        /// </summary>
        public class neoXPrintArea
        {
            public bool isUsed = false;
            public ItemRotate rot = ItemRotate.Rotate0;
            public short xStart = 0;
            public short yStart = 0;
            public short xEnd = 0;
            public short yEnd = 0;
            public short xPrint = 0;
            public short yPrint = 0;
            public neoXPrintArea Copy()
            {
                neoXPrintArea rv = new neoXPrintArea();
                this.CopyTo(rv);
                return rv;
            }
            public void CopyTo(neoXPrintArea area)
            {
                area.isUsed = this.isUsed;
                area.rot = this.rot;
                area.xStart = this.xStart;
                area.yStart = this.yStart;
                area.xEnd = this.xEnd;
                area.yEnd = this.yEnd;
                area.xPrint = this.xPrint;
                area.yPrint = this.yPrint;
            }
            public override bool Equals(object obj)
            {
                if (base.Equals(obj))
                    return true;
                neoXPrintArea area = obj as neoXPrintArea;
                if (area == null)
                    return false;
                if (area.isUsed != this.isUsed)
                    return false;
                if (area.rot != this.rot)
                    return false;
                if (area.xStart != this.xStart)
                    return false;
                if (area.yStart != this.yStart)
                    return false;
                if (area.xEnd != this.xEnd)
                    return false;
                if (area.yEnd != this.yEnd)
                    return false;
                if (area.xPrint != this.xPrint)
                    return false;
                if (area.yPrint != this.yPrint)
                    return false;
                return true;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            public override string ToString()
            {
                return String.Format("{0} {1} {2}-{3} {4}-{5} {6}-{7}", this.isUsed, this.rot, this.xStart, this.yStart, this.xEnd, this.yEnd, this.xPrint, this.yPrint);
            }
            /// <summary>
            /// Writes straight into the given buffer with no block of its own, so the caller sets
            /// the framing; the order isUsed, rot, start, end, print must match Read.
            /// </summary>
            public void Write(PartnerBuffer write)
            {
                write.WriteBool(this.isUsed);
                write.WriteByte((byte)this.rot);
                write.WriteShort(this.xStart);
                write.WriteShort(this.yStart);
                write.WriteShort(this.xEnd);
                write.WriteShort(this.yEnd);
                write.WriteShort(this.xPrint);
                write.WriteShort(this.yPrint);
            }
            public void Read(PartnerBuffer read)
            {
                this.isUsed = read.ReadBool();
                // The byte is cast back to ItemRotate as read, so the rotation value written by
                // Write comes back unchanged.
                this.rot = (ItemRotate)read.ReadByte();
                this.xStart = read.ReadShort();
                this.yStart = read.ReadShort();
                this.xEnd = read.ReadShort();
                this.yEnd = read.ReadShort();
                this.xPrint = read.ReadShort();
                this.yPrint = read.ReadShort();
            }
            /// <summary>
            /// Copies the eight fields with direct assignment and no casts, so values pass over
            /// unchanged.
            /// </summary>
            public void FromNeo7PrintArea(neo7LayoutPrintAreaCopy.neo7PrintArea area)
            {
                this.isUsed = area.isUsed;
                this.rot = area.rot;
                this.xStart = area.xStart;
                this.yStart = area.yStart;
                this.xEnd = area.xEnd;
                this.yEnd = area.yEnd;
                this.xPrint = area.xPrint;
                this.yPrint = area.yPrint;
            }
            public neo7LayoutPrintAreaCopy.neo7PrintArea ToNeo7PrintArea()
            {
                neo7LayoutPrintAreaCopy.neo7PrintArea area = new neo7LayoutPrintAreaCopy.neo7PrintArea();
                area.isUsed = this.isUsed;
                area.rot = this.rot;
                area.xStart = this.xStart;
                area.yStart = this.yStart;
                area.xEnd = this.xEnd;
                area.yEnd = this.yEnd;
                area.xPrint = this.xPrint;
                area.yPrint = this.yPrint;
                return area;
            }
        }
        public neoXPrintArea area1 = new neoXPrintArea();
        public neoXPrintArea area2 = new neoXPrintArea();

        /// <summary>
        /// Fills the existing area1 and area2 in place rather than replacing them, so references
        /// already held to those objects see the new values.
        /// </summary>
        public void FromNeo7LayoutPrintAreaCopy(neo7LayoutPrintAreaCopy area)
        {
            area1.FromNeo7PrintArea(area.area1);
            area2.FromNeo7PrintArea(area.area2);
        }
        /// <summary>
        /// Builds a new neo7 object whose areas are fresh conversions, so it shares nothing with
        /// this instance.
        /// </summary>
        public neo7LayoutPrintAreaCopy ToNeo7LayoutPrintAreaCopy()
        {
            neo7LayoutPrintAreaCopy area = new neo7LayoutPrintAreaCopy();
            area.area1 = this.area1.ToNeo7PrintArea();
            area.area2 = this.area2.ToNeo7PrintArea();
            return area;
        }

        public neoXLayoutPrintAreaCopy CopyToXMLWriterObject()
        {
            return null;
        }
        public neoXLayoutPrintAreaCopy CopyFromXMLReadObject()
        {
            return null;
        }
    }
}
