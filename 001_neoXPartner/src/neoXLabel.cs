/*
 * Describes one label stock: size, margins and gap in 0.1 mm, sensor and position adjustments,
 * print darkness and speed, and behaviour flags. It is serialized as a length-prefixed record.
 * Write fills a buffer with version 1 and then the fields in a fixed order, and writes the
 * buffer's length followed by the buffer. Read takes a sub-buffer of that length and reads the
 * same fields in the same order, so the two methods must always change together. Equals, CopyTo
 * and both neo7 conversions list the fields one by one, so a new field has to be added to each of
 * them.
 */
using System;

namespace neoXPartner
{
    public class neoXLabel
    {
        /// <summary>
        /// Passed to MakeAPartnerBuffer in Write; the length written to the stream is read from the
        /// buffer afterwards.
        /// </summary>
        public const int size = 256;

        //Staff properties
        /// <summary>
        /// GUID UTF-8
        /// </summary>
        public string gid = "";
        /// <summary>
        /// 标题 GB2312
        /// </summary>
        public string caption = "";
        /// <summary>
        /// 黑标位置，单位0.1mm			定位移动
        /// </summary>
        public float markLocation;
        /// <summary>
        /// 打印定位调整，单位0.1mm		打印时微调 仅存自身不做修改
        /// </summary>
        public float printPosAdjust;
        /// <summary>
        /// 切刀定位调整，单位0.1mm		切纸时微调 仅存自身不做修改
        /// </summary>
        public float tearOffPosAdjust;
        /// <summary>
        ///  类型定义和碎纸机类型有关
        /// </summary>
        public LabelType labelType;
        /// <summary>
        /// 黑标感应器感应度
        /// </summary>
        public byte markSensitivity;
        /// <summary>
        /// 隙间感应度
        /// </summary>
        public byte gapSensitivity;
        /// <summary>
        /// 落地定位使用，单位0.1mm
        /// </summary>
        public float peelOffPosAdjust;
        /// <summary>
        /// 不使用？
        /// </summary>
        public float continuePosAdjust_unused;
        /// <summary>
        /// 黑标距离    头部距离 deprecated
        /// </summary>
        public byte markDCP = 0;
        /// <summary>
        /// 隙间距离	头部距离 deprecated
        /// </summary>
        public byte gapDCP = 0;
        /// <summary>
        /// 切割调整    单位0.1mm 可正负
        /// </summary>
        public float cutPosAdjust = 0;

        /// <summary>
        /// 棒  电机
        /// </summary>
        public byte printDark = 8;
        /// <summary>
        /// 打印速度 AC
        /// </summary>
        public byte printSpeedAC;
        /// <summary>
        /// 打印速度 DC
        /// </summary>
        public byte printSpeedDC;
        /// <summary>
        /// 是否申请式标签
        /// </summary>
        public bool isDalvenexLabel = false;

        /// <summary>
        /// 标签尺寸 高度	单位0.1mm
        /// </summary>
        public float heightF;
        /// <summary>
        /// 标签尺寸 宽度	单位0.1mm
        /// </summary>
        public float widthF;
        /// <summary>
        /// 标签尺寸 隙间	单位0.1mm
        /// </summary>
        public float gapF;
        /// <summary>
        /// 标签尺寸 TOP	单位0.1mm
        /// </summary>
        public float topMarginF;
        /// <summary>
        /// 标签尺寸 BTM	单位0.1mm
        /// </summary>
        public float bottomMarginF;
        /// <summary>
        /// 标签尺寸 LEFT	单位0.1mm
        /// </summary>
        public float leftMarginF;
        /// <summary>
        /// 标签尺寸 RIGHT	单位0.1mm
        /// </summary>
        public float rightMarginF;

        /// <summary>
        /// 保持实际的宽度，宽度在取小时被修该 (马上检测掉，不实际运用)
        /// </summary>
        public float realWithF;
        /// <summary>
        /// 自定义值 (不实际运用)
        /// </summary>
        public int userDefineValue = 0;

        /// <summary>
        /// 自由裁切功能 (标签高度为0)
        /// </summary>
        public bool isFreesizeLabel = false;
        /// <summary>
        /// 免打印纸 (不实际运用)
        /// </summary>
        public int tag = 0;

        public bool isForbidCut = false; // (标签高度为0)

        /// <summary>
        /// These two are written at the end of the record and are checked in Equals and copied by
        /// CopyTo, but neither neo7 conversion carries them.
        /// </summary>
        public bool isTransparentPaper = false;
        public byte checkNoLabelWithPaper = 0;

        /// <summary>
        /// Returns true at once when base.Equals does; otherwise every field must match exactly,
        /// with floats compared without tolerance.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            var t = obj as neoXLabel;
            if (t == null)
                return false;
            if (t.caption != this.caption)
                return false;
            if (t.widthF != this.widthF)
                return false;
            if (t.heightF != this.heightF)
                return false;
            if (t.topMarginF != this.topMarginF)
                return false;
            if (t.bottomMarginF != this.bottomMarginF)
                return false;
            if (t.leftMarginF != this.leftMarginF)
                return false;
            if (t.rightMarginF != this.rightMarginF)
                return false;
            if (t.gapF != this.gapF)
                return false;
            if (t.markLocation != this.markLocation)
                return false;
            if (t.printPosAdjust != this.printPosAdjust)
                return false;
            if (t.labelType != this.labelType)
                return false;
            if (t.tearOffPosAdjust != this.tearOffPosAdjust)
                return false;
            if (t.peelOffPosAdjust != this.peelOffPosAdjust)
                return false;
            if (t.continuePosAdjust_unused != this.continuePosAdjust_unused)
                return false;
            if (t.markSensitivity != this.markSensitivity)
                return false;
            if (t.gapSensitivity != this.gapSensitivity)
                return false;
            if (t.realWithF != this.realWithF)
                return false;
            if (t.printDark != this.printDark)
                return false;
            if (t.printSpeedDC != this.printSpeedDC)
                return false;
            if (t.printSpeedAC != this.printSpeedAC)
                return false;
            if (t.cutPosAdjust != this.cutPosAdjust)
                return false;
            if (t.isDalvenexLabel != this.isDalvenexLabel)
                return false;
            if (t.isFreesizeLabel != this.isFreesizeLabel)
                return false;
            if (t.tag != this.tag)
                return false;
            if (t.gid != this.gid)
                return false;
            if (t.markDCP != this.markDCP)
                return false;
            if (t.gapDCP != this.gapDCP)
                return false;
            if (t.isForbidCut != this.isForbidCut)
                return false;
            if (t.userDefineValue != this.userDefineValue)
                return false;
            if (t.isTransparentPaper != this.isTransparentPaper)
                return false;
            if (t.checkNoLabelWithPaper != this.checkNoLabelWithPaper)
                return false;

            return true;
        }

        /// <summary>
        /// Uses only gid, caption, labelType, userDefineValue and tag, all of which Equals also
        /// checks, so labels that are equal always share a hash.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17 and folds each value in with * 31; unchecked lets the result wrap
                // around on overflow instead of throwing.
                int h = 17;
                h = h * 31 + (gid == null ? 0 : gid.GetHashCode());
                h = h * 31 + (caption == null ? 0 : caption.GetHashCode());
                h = h * 31 + labelType.GetHashCode();
                h = h * 31 + userDefineValue;
                h = h * 31 + tag;
                return h;
            }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}mm - {2}mm [ {3} ]",
                labelType, widthF, heightF, gid);
        }

        /// <summary>
        /// Copies all 31 fields, including the ones that the neo7 conversions leave out.
        /// </summary>
        public void CopyTo(neoXLabel lbl)
        {
            lbl.caption = this.caption;
            lbl.widthF = this.widthF;
            lbl.heightF = this.heightF;
            lbl.topMarginF = this.topMarginF;
            lbl.bottomMarginF = this.bottomMarginF;
            lbl.leftMarginF = this.leftMarginF;
            lbl.rightMarginF = this.rightMarginF;
            lbl.gapF = this.gapF;
            lbl.markLocation = this.markLocation;
            lbl.printPosAdjust = this.printPosAdjust;
            lbl.labelType = this.labelType;
            lbl.tearOffPosAdjust = this.tearOffPosAdjust;
            lbl.peelOffPosAdjust = this.peelOffPosAdjust;
            lbl.continuePosAdjust_unused = this.continuePosAdjust_unused;
            lbl.markSensitivity = this.markSensitivity;
            lbl.gapSensitivity = this.gapSensitivity;
            lbl.realWithF = this.realWithF;
            lbl.printDark = this.printDark;
            lbl.printSpeedDC = this.printSpeedDC;
            lbl.printSpeedAC = this.printSpeedAC;
            lbl.cutPosAdjust = this.cutPosAdjust;
            lbl.isDalvenexLabel = this.isDalvenexLabel;
            lbl.isFreesizeLabel = this.isFreesizeLabel;
            lbl.tag = this.tag;
            lbl.gid = this.gid;
            lbl.markDCP = this.markDCP;
            lbl.gapDCP = this.gapDCP;
            lbl.isForbidCut = this.isForbidCut;
            lbl.userDefineValue = this.userDefineValue;
            lbl.isTransparentPaper = this.isTransparentPaper;
            lbl.checkNoLabelWithPaper = this.checkNoLabelWithPaper;
        }


        /// <summary>
        /// Creates a new label and fills it through CopyTo, so the result is a copy field by field.
        /// </summary>
        public neoXLabel Copy()
        {
            neoXLabel t = new neoXLabel();
            CopyTo(t);
            return t;
        }

        /// <summary>
        /// Expects the layout Write produces: an int length, then that many bytes of fields in the
        /// fixed order.
        /// </summary>
        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            var length = read.ReadInt();
            // Reading goes through this sub-buffer, so every field below comes from this label's
            // own block.
            PartnerBuffer per = PartnerBuffer.MakeAPartnerBuffer(read, length, false);

            var ver = per.ReadInt();
            // The gid takes a fixed 36-byte ASCII field.
            gid = per.ReadAsciiString(36);
            // The caption takes a fixed 32-byte field in the encoding given by et, the same as
            // Write.
            caption = per.ReadString(et, 32);
            markLocation = per.ReadFloat();
            printPosAdjust = per.ReadFloat();
            tearOffPosAdjust = per.ReadFloat();
            // labelType is stored as a single byte, so only its byte value is kept.
            labelType = (LabelType)per.ReadByte();
            markSensitivity = per.ReadByte();
            gapSensitivity = per.ReadByte();
            markDCP = per.ReadByte();
            gapDCP = per.ReadByte();
            peelOffPosAdjust = per.ReadFloat();
            continuePosAdjust_unused = per.ReadFloat();
            cutPosAdjust = per.ReadFloat();
            // A stored 0 keeps the current darkness (8 on a new label); any other value replaces
            // it, for example 5 gives 5.
            var printDark = per.ReadByte();
            if (printDark > 0)
            {
                this.printDark = printDark;
            }
            printSpeedAC = per.ReadByte();
            printSpeedDC = per.ReadByte();
            isDalvenexLabel = per.ReadBool();
            heightF = per.ReadFloat();
            widthF = per.ReadFloat();
            gapF = per.ReadFloat();
            topMarginF = per.ReadFloat();
            bottomMarginF = per.ReadFloat();
            leftMarginF = per.ReadFloat();
            rightMarginF = per.ReadFloat();
            realWithF = per.ReadFloat();
            userDefineValue = per.ReadInt();
            isFreesizeLabel = per.ReadBool();
            tag = per.ReadInt();
            isForbidCut = per.ReadBool();
            isTransparentPaper = per.ReadBool();
            // Last field of the record; fields added later must be appended after it in both Read
            // and Write.
            checkNoLabelWithPaper = per.ReadByte();
            per.Dispose();
        }

        /// <summary>
        /// Writes the record into a temporary buffer first so its length can be written before its
        /// contents.
        /// </summary>
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer per = PartnerBuffer.MakeAPartnerBuffer(size);

            // Version 1 comes first, before all other fields.
            per.WriteInt(1);
            per.WriteAsciiString(gid, 36);
            per.WriteString(caption, et, 32);

            per.WriteFloat(markLocation);
            per.WriteFloat(printPosAdjust);
            per.WriteFloat(tearOffPosAdjust);

            per.WriteByte((byte)labelType);
            per.WriteByte(markSensitivity);
            per.WriteByte(gapSensitivity);
            per.WriteByte(markDCP);
            per.WriteByte(gapDCP);

            per.WriteFloat(peelOffPosAdjust);
            per.WriteFloat(continuePosAdjust_unused);
            per.WriteFloat(cutPosAdjust);

            // printDark is written as it is; a 0 written here is ignored by Read, which keeps its
            // own value.
            per.WriteByte(printDark);

            per.WriteByte(printSpeedAC);
            per.WriteByte(printSpeedDC);
            per.WriteBool(isDalvenexLabel);

            per.WriteFloat(heightF);
            per.WriteFloat(widthF);
            per.WriteFloat(gapF);
            per.WriteFloat(topMarginF);
            per.WriteFloat(bottomMarginF);
            per.WriteFloat(leftMarginF);
            per.WriteFloat(rightMarginF);
            per.WriteFloat(realWithF);

            per.WriteInt(userDefineValue);
            per.WriteBool(isFreesizeLabel);
            per.WriteInt(tag);
            per.WriteBool(isForbidCut);

            per.WriteBool(isTransparentPaper);
            per.WriteByte(checkNoLabelWithPaper);
            // Length first, then the data, which is the layout Read expects.
            write.WriteInt((int)per.Length);
            write.WritePartnerBuffer(per);
            per.Dispose();
        }
        /// <summary>
        /// Several fields have different names on the neo7 side: printSpeed maps to printSpeedDC,
        /// and continuePosAdjust maps to continuePosAdjust_unused.
        /// </summary>
        public void FromNeo7Label(neo7Label lbl)
        {
            this.caption = lbl.caption;
            this.widthF = lbl.widthF;
            this.heightF = lbl.heightF;
            this.topMarginF = lbl.topMarginF;
            this.bottomMarginF = lbl.bottomMarginF;
            this.leftMarginF = lbl.leftMarginF;
            this.rightMarginF = lbl.rightMarginF;
            this.gapF = lbl.gapF;
            this.markLocation = lbl.markLocation;
            this.printPosAdjust = lbl.printPosAdjust;
            this.labelType = lbl.labelType;
            this.tearOffPosAdjust = lbl.tearOffPosAdjust;
            this.peelOffPosAdjust = lbl.peelOffPosAdjust;
            this.continuePosAdjust_unused = lbl.continuePosAdjust;
            this.markSensitivity = lbl.markSensitivity;
            this.gapSensitivity = lbl.gapSensitivity;
            this.realWithF = lbl.realWithF;
            this.printDark = lbl.printDark;
            this.printSpeedDC = lbl.printSpeed;
            this.printSpeedAC = lbl.printSpeedAC;
            this.cutPosAdjust = lbl.cutPosAdjust;
            this.isDalvenexLabel = lbl.isDalvenexLabel;
            this.isFreesizeLabel = lbl.isFreesizeLabel;
            // The int cast of tag is unchecked here, so a neo7 tag above int.MaxValue becomes
            // negative.
            this.tag = (int)lbl.tag;
            this.gid = lbl.gid;
            this.markDCP = lbl.markDCP;
            this.gapDCP = lbl.gapDCP;
            // userDefineValue, isTransparentPaper and checkNoLabelWithPaper are not set here, so
            // they keep whatever values this label already had.
            this.isForbidCut = lbl.isForbidCut;

            // A free-size label always gets a height of 800, which is 80 mm in the field's 0.1 mm
            // unit, and the height copied above is replaced.
            if (this.isFreesizeLabel)
            {
                this.heightF = 800;
            }
        }
        /// <summary>
        /// Builds a new neo7Label with the same field mapping as FromNeo7Label, but in the other
        /// direction.
        /// </summary>
        public neo7Label ToNeo7Label()
        {
            neo7Label t = new neo7Label();
            t.caption = this.caption;
            t.widthF = this.widthF;
            t.heightF = this.heightF;
            t.topMarginF = this.topMarginF;
            t.bottomMarginF = this.bottomMarginF;
            t.leftMarginF = this.leftMarginF;
            t.rightMarginF = this.rightMarginF;
            t.gapF = this.gapF;
            t.markLocation = this.markLocation;
            t.printPosAdjust = this.printPosAdjust;
            t.labelType = this.labelType;
            t.tearOffPosAdjust = this.tearOffPosAdjust;
            t.peelOffPosAdjust = this.peelOffPosAdjust;
            t.continuePosAdjust = this.continuePosAdjust_unused;
            t.markSensitivity = this.markSensitivity;
            t.gapSensitivity = this.gapSensitivity;
            t.realWithF = this.realWithF;
            t.printDark = this.printDark;
            t.printSpeed = this.printSpeedDC;
            t.printSpeedAC = this.printSpeedAC;
            t.cutPosAdjust = this.cutPosAdjust;
            t.isDalvenexLabel = this.isDalvenexLabel;
            t.isFreesizeLabel = this.isFreesizeLabel;
            // The uint cast wraps negative tags: -1 becomes 4294967295.
            t.tag = (uint)this.tag;
            t.gid = this.gid;
            t.markDCP = this.markDCP;
            t.gapDCP = this.gapDCP;
            t.isForbidCut = this.isForbidCut;

            return t;
        }
    }
}
