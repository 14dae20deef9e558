/*
 * Holds the print options of a child layout: print mode, peel and cut type, page direction,
 * horizontal offset, timer, test pattern and cut page count. Write stores them as a fixed block
 * opening with the tag cid+3, and Read mirrors it field by field. Copy, CopyTo and Equals cover
 * every field. The neo7 conversions carry every field across except the print mode, which each
 * direction sets to a fixed value.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXLayoutPrintSetting
    {
        /// <summary>
        /// Block size shared by Write and Read, so changing it changes the stream format.
        /// </summary>
        public const int size = 64;

        public neoXPrintMode printMode = neoXPrintMode.Auto;
        public PeelType peelType = PeelType.Sensor;
        public PageDir pageDir = PageDir.Dir180;
        public sbyte xOffset = 0;
        public byte realTimer = 0;
        public bool isTestPattern = false;
        /// <summary>
        /// New settings cut after one page.
        /// </summary>
        public Int16 cutPage = 1;
        public PeelType cutType = PeelType.Sensor;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            neoXLayoutPrintSetting other = obj as neoXLayoutPrintSetting;
            if (other == null)
            {
                return false;
            }
            // Compares every field; the order differs from the stream order, which does not matter
            // here.
            return other.printMode == this.printMode
                && other.peelType == this.peelType
                && other.pageDir == this.pageDir
                && other.xOffset == this.xOffset
                && other.realTimer == this.realTimer
                && other.cutPage == this.cutPage
                && other.cutType == this.cutType
                && other.isTestPattern == this.isTestPattern;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public void CopyTo(neoXLayoutPrintSetting set)
        {
            set.printMode = this.printMode;
		    set.peelType=this.peelType;
		    set.pageDir=this.pageDir;
		    set.xOffset=this.xOffset;
		    set.realTimer=this.realTimer;
		    set.cutPage=this.cutPage;
		    set.cutType=this.cutType;
		    set.isTestPattern=this.isTestPattern;
        }
        public neoXLayoutPrintSetting Copy()
        {
            neoXLayoutPrintSetting newone = new neoXLayoutPrintSetting();
            this.CopyTo(newone);
            return newone;
        }
        public void Write(PartnerBuffer write, EncodeTransfer et, int cid)
        {
            // Enums go out as single bytes and cutPage as 16 bits. Read must take the fields back
            // in exactly this order.
            PartnerBuffer pw = PartnerBuffer.MakeAPartnerBuffer(neoXLayoutPrintSetting.size);
            // Tag cid+3, which neoXChildLayout.ReadData maps to this class's Read.
            pw.WriteInt(cid + 3);
            pw.WriteByte((byte)this.printMode);
            pw.WriteByte((byte)this.peelType);
            pw.WriteByte((byte)this.pageDir);
            pw.WriteSbyte(this.xOffset);
            pw.WriteByte(this.realTimer);
            pw.WriteBool(this.isTestPattern);
            pw.WriteShort(this.cutPage);
            pw.WriteByte((byte)this.cutType);
            write.WritePartnerBuffer(pw);
            pw.Dispose();
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            PartnerBuffer pr = PartnerBuffer.MakeAPartnerBuffer(read, neoXLayoutPrintSetting.size,false);
            // The tag is read only to step past it.
            int cid=pr.ReadInt();
            // Enum values are cast back from bytes without checks.
            this.printMode = (neoXPrintMode)pr.ReadByte();
            this.peelType = (PeelType)pr.ReadByte();
            this.pageDir = (PageDir)pr.ReadByte();
            this.xOffset = pr.ReadSbyte();
            this.realTimer = pr.ReadByte();
            this.isTestPattern = pr.ReadBool();
            this.cutPage = pr.ReadShort();
            this.cutType = (PeelType)pr.ReadByte();
            pr.Dispose();
        }

        #region Compatible
        public neo7LayoutPrintSetting ToNeo7LayoutPrintSetting()
        {
            neo7LayoutPrintSetting set = new neo7LayoutPrintSetting();
            // printMode is not carried over. The neo7 copy always gets TearOff, and
            // FromNeo7LayoutPrintSetting always sets Auto, so a round trip resets it.
            set.printMode = PrintMode.TearOff;
            set.peelType = this.peelType;
            set.pageDir = this.pageDir;
            set.realTimer=this.realTimer;
            set.isTestPattern=this.isTestPattern;
            // Converts signed to unsigned 16 bits. With default unchecked arithmetic, -1 becomes
            // 65535 here, and the reverse cast in FromNeo7LayoutPrintSetting turns 65535 back into
            // -1.
            set.cutPages=(UInt16)this.cutPage;
            set.cutType=this.cutType;
            set.xOffset = this.xOffset;
            return set;
        }
        public void FromNeo7LayoutPrintSetting(neo7LayoutPrintSetting set)
        {
            this.printMode = neoXPrintMode.Auto;
            this.peelType = set.peelType;
            this.pageDir = set.pageDir;
            this.realTimer = set.realTimer;
            this.isTestPattern = set.isTestPattern;
            this.cutPage = (Int16)set.cutPages;
            this.cutType = set.cutType;
            this.xOffset = set.xOffset;
        }
        #endregion
        #region xml
        public neoXLayoutPrintSetting CopyToXMLWriterObject()
        {
            return null;
        }
        public neoXLayoutPrintSetting CopyFromXMLReadObject()
        {
            return null;
        }
        #endregion
    }
}
