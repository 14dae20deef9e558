/*
 * Holds the fixed settings of one child layout: caption, ids, size, item references, flags, page
 * counts and a print formula. Write stores them as one fixed block opening with the tag cid+1.
 * Read takes them back field by field in the order Write used, so the two method bodies must stay
 * in step. The isFreeSize and isFreeBarcode flags decide whether neoXChildLayout writes its
 * optional free-size and free-barcode sections. Copy, CopyTo and Equals cover every field,
 * handling areaCopy through its own methods, and FromNeo7LayoutHeader fills the fields from the
 * neo7 model.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class neoXChildLayoutHeader
    {
        /// <summary>
        /// Size of the block Read takes from the stream. Write builds its block with the literal
        /// 512, so both have to change together.
        /// </summary>
        private const int size = 512;

        public string caption = "";
        public string labelGid = "";
        public Int16 layoutHeight = 0;
        public Int16 layoutWidth = 0;
        public string firstItem = "";
        public string firstShowItem = "";
        public int userDefineValue = 0;
        public int tag = 0;
        public byte tax = 0;
        public bool isTowPages = false;
        /// <summary>
        /// New headers start rotated 180.
        /// </summary>
        public LabelRotation rot = LabelRotation.R180;
        /// <summary>
        /// These two flags switch on the optional free-size and free-barcode sections in
        /// neoXChildLayout.Write and are counted by GetWriteDataCount.
        /// </summary>
        public bool isFreeSize = false;
        public bool isFreeBarcode = false;
        public byte uiBeforePrint = 0;
        public byte printScale = 0;
        public byte modifyItemStatus = 0;
        public byte previewItemStatus = 0;
        public bool hasFixPages = false;
        public bool hasDefaultPages = false;
        public Int16 fixPages = 0;
        public Int16 defaultPages = 0;
        public string printFormula = "";
        public neoXLayoutPrintAreaCopy areaCopy = new neoXLayoutPrintAreaCopy();

        public override bool Equals(object obj)
        {
            // object.Equals is reference equality, so the same instance matches without comparing
            // any fields.
            if (base.Equals(obj))
            {
                return true;
            }
            neoXChildLayoutHeader other = obj as neoXChildLayoutHeader;
            if (other == null)
            {
                return false;
            }
            // Every field takes part, with areaCopy compared through its own Equals.
            return other.caption == this.caption
                && other.labelGid == this.labelGid
                && other.layoutHeight == this.layoutHeight
                && other.layoutWidth == this.layoutWidth
                && other.firstItem == this.firstItem
                && other.firstShowItem == this.firstShowItem
                && other.userDefineValue == this.userDefineValue
                && other.tag == this.tag
                && other.tax == this.tax
                && other.isTowPages == this.isTowPages
                && other.rot == this.rot
                && other.isFreeSize == this.isFreeSize
                && other.isFreeBarcode == this.isFreeBarcode
                && other.uiBeforePrint == this.uiBeforePrint
                && other.printScale == this.printScale
                && other.modifyItemStatus == this.modifyItemStatus
                && other.previewItemStatus == this.previewItemStatus
                && other.hasFixPages == this.hasFixPages
                && other.hasDefaultPages == this.hasDefaultPages
                && other.fixPages == this.fixPages
                && other.defaultPages == this.defaultPages
                && other.printFormula == this.printFormula
                && other.areaCopy.Equals(this.areaCopy);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return String.Format("{0}  -IsFreeSize:{1}   -IsFreeBarcode:{2}  "
                ,this.caption, this.isFreeSize, this.isFreeBarcode);
        }

        public void CopyTo(neoXChildLayoutHeader header)
        {
            // Strings are immutable, so sharing them is enough. areaCopy is duplicated through its
            // Copy so the two headers do not share it.
            header.caption = this.caption;
	        header.labelGid=this.labelGid;
	        header.layoutHeight=this.layoutHeight;
	        header.layoutWidth=this.layoutWidth;
	        header.firstItem=this.firstItem;
	        header.firstShowItem=this.firstShowItem;
	        header.userDefineValue=this.userDefineValue;
	        header.tag=this.tag;
	        header.tax=this.tax;
	        header.isTowPages=this.isTowPages;
	        header.rot=this.rot;
	        header.isFreeSize=this.isFreeSize;
	        header.isFreeBarcode=this.isFreeBarcode;
	        header.uiBeforePrint=this.uiBeforePrint;
	        header.printScale=this.printScale;
	        header.modifyItemStatus=this.modifyItemStatus;
	        header.previewItemStatus=this.previewItemStatus;
	        header.hasFixPages=this.hasFixPages;
	        header.hasDefaultPages=this.hasDefaultPages;
	        header.fixPages=this.fixPages;
	        header.defaultPages=this.defaultPages;
	        header.printFormula=this.printFormula;
	        header.areaCopy=this.areaCopy.Copy();
        }
        public neoXChildLayoutHeader Copy()
        {
            neoXChildLayoutHeader newone = new neoXChildLayoutHeader();
            this.CopyTo(newone);
            return newone;
        }
        public void Write(PartnerBuffer write, EncodeTransfer et, int cid)
        {
            // Fields go out in a fixed order with fixed text widths: caption 32 and print formula
            // 64 in et's encoding, and labelGid, firstItem and firstShowItem at 36, 4 and 4 as
            // ASCII. Reordering or resizing any field changes the stream format and breaks Read.
            PartnerBuffer pw = PartnerBuffer.MakeAPartnerBuffer(512);
            // Tag cid+1, which neoXChildLayout.ReadData maps to this header's Read.
            pw.WriteInt(cid + 1);
            pw.WriteString(this.caption, et, 32);         
            pw.WriteAsciiString(this.labelGid, 36);  
            pw.WriteShort(this.layoutHeight);
            pw.WriteShort(this.layoutWidth);
            pw.WriteAsciiString(this.firstItem, 4);
            pw.WriteAsciiString(this.firstShowItem, 4);
            pw.WriteInt(this.userDefineValue);
            pw.WriteInt(this.tag);
            pw.WriteByte(this.tax);
            pw.WriteBool(this.isTowPages);
            pw.WriteByte((byte)this.rot);
            pw.WriteBool(this.isFreeSize);
            pw.WriteBool(this.isFreeBarcode);
            pw.WriteByte(this.uiBeforePrint);
            pw.WriteByte(this.printScale);
            pw.WriteByte(this.modifyItemStatus);
            pw.WriteByte(this.previewItemStatus);
            pw.WriteBool(this.hasFixPages);
            pw.WriteBool(this.hasDefaultPages);
            pw.WriteShort(this.fixPages);
            pw.WriteShort(this.defaultPages);
            pw.WriteString(this.printFormula, et, 64);
            this.areaCopy.Write(pw, et);
            write.WritePartnerBuffer(pw);
            pw.Dispose();
        }
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Reads the block in exactly the order Write wrote it and replaces every field. The
            // leading tag is read only to step past it.
            PartnerBuffer pr = PartnerBuffer.MakeAPartnerBuffer(read,neoXChildLayoutHeader.size,false);
            pr.ReadInt();
            this.caption = pr.ReadString(et, 32);
            this.labelGid = pr.ReadAsciiString(36);
            this.layoutHeight = pr.ReadShort();
            this.layoutWidth = pr.ReadShort();
            this.firstItem = pr.ReadAsciiString(4);
            this.firstShowItem = pr.ReadAsciiString(4);
            this.userDefineValue = pr.ReadInt();
            this.tag = pr.ReadInt();
            this.tax = pr.ReadByte();
            this.isTowPages=pr.ReadBool();
            // The byte is cast with no range check, so a value outside LabelRotation's members is
            // kept as is.
            this.rot=(neoXPartner.LabelRotation)pr.ReadByte();
            this.isFreeSize=pr.ReadBool();
            this.isFreeBarcode = pr.ReadBool();
            this.uiBeforePrint = pr.ReadByte();
            this.printScale = pr.ReadByte();
            this.modifyItemStatus = pr.ReadByte();
            this.previewItemStatus=pr.ReadByte();
            this.hasFixPages=pr.ReadBool();
            this.hasDefaultPages=pr.ReadBool();
            this.fixPages=pr.ReadShort();
            this.defaultPages = pr.ReadShort();
            this.printFormula = pr.ReadString(et, 64);
            // areaCopy reads its part from inside the same block, right after the print formula,
            // matching where Write placed it.
            this.areaCopy.Read(pr, et);
            pr.Dispose();
        }

        #region Compatible
        public void ToNeo7LayoutHeader(neo7LayoutHeader header)
        {

        }
        public void FromNeo7LayoutHeader(neo7LayoutHeader header)
        {
            // caption takes the neo7 printName; the other fields come across by name, using plain
            // casts where the types differ.
            this.caption = header.printName;
            this.labelGid = header.labelGid;
            this.layoutHeight = (Int16)header.layoutHeight;
            this.layoutWidth = (Int16)header.layoutWidth;
            this.firstItem = header.firstItem;
            this.firstShowItem = header.firstShowItem;
            this.userDefineValue = (int)header.userDefineValue;
            this.tag = (int)header.tag;
            this.tax = header.tax;
            this.isTowPages = header.isTowPages;
            this.rot = header.rot;
            this.isFreeSize = header.isFreeSize;
            this.isFreeBarcode = header.isFreeBarcode;
            this.uiBeforePrint = header.uiBeforePrint;
            this.printScale = header.printScale;
            this.modifyItemStatus = header.modifyItemStatus;
            this.previewItemStatus = header.previewItemStatus;
            this.hasFixPages = header.hasFixPages;
            this.hasDefaultPages = header.hasDefaultPages;
            this.fixPages = (Int16)header.fixPages;
            this.defaultPages = (Int16)header.defaultPages;
            this.printFormula = header.printFormula;
            // areaCopy is filled in place through its own conversion rather than replaced.
            this.areaCopy.FromNeo7LayoutPrintAreaCopy(header.areaCopy);
        }
        #endregion
        #region xml
        public neoXLayoutHeader CopyToXMLWriterObject()
        {
            return null;
        }
        public neoXLayoutHeader CopyFromXMLReadObject()
        {
            return null;
        }
        #endregion
    }  
}
