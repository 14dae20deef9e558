/*
 * Holds the six register-print menu values and moves them to and from their block in a
 * PartnerBuffer. Read and Write each work on a separate sub-buffer made at the inherited size and
 * walk the fields in the same order: five bools, then the printMode byte. Copy creates a new
 * instance and fills it through CopyTo, and Equals compares the same six fields after the base
 * comparison.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 登録発行メニューの付加情報（96 バイトのブロック、先頭 6 バイトのみ使用）
    /// </summary>
    public class neoXMenuExtData_RegPrint : neoXMenuExtData
    {
        public bool isUseMultiGroup = false;
        public bool isUseItemInput = false;
        public bool isEnableSamePresetNo = false;
        public bool isUseTestParttern = false;
        public bool isDeleteAfterPrint = false;
        public byte printMode = 0;

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            var r = obj as neoXMenuExtData_RegPrint;
            // An object of any other type is unequal, even when every field would match.
            if (r == null) return false;
            if (r.isUseMultiGroup != isUseMultiGroup) return false;
            if (r.isUseItemInput != isUseItemInput) return false;
            if (r.isEnableSamePresetNo != isEnableSamePresetNo) return false;
            if (r.isUseTestParttern != isUseTestParttern) return false;
            if (r.isDeleteAfterPrint != isDeleteAfterPrint) return false;
            if (r.printMode != printMode) return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override neoXMenuExtData Copy()
        {
            var r = new neoXMenuExtData_RegPrint();
            CopyTo(r);
            return r;
        }

        public override void CopyTo(neoXMenuExtData data)
        {
            var t = data as neoXMenuExtData_RegPrint;
            // A target of another type is left unchanged without error, so Copy must create the
            // matching type before calling this.
            if (t == null) return;
            t.isUseMultiGroup = isUseMultiGroup;
            t.isUseItemInput = isUseItemInput;
            t.isEnableSamePresetNo = isEnableSamePresetNo;
            t.isUseTestParttern = isUseTestParttern;
            t.isDeleteAfterPrint = isDeleteAfterPrint;
            t.printMode = printMode;
        }

        public override void Read(PartnerBuffer read, EncodeTransfer et)
        {
            // Fields are read in the order Write puts them; moving a field on one side only shifts
            // every later value.
            var read1 = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            isUseMultiGroup = read1.ReadBool();
            isUseItemInput = read1.ReadBool();
            isEnableSamePresetNo = read1.ReadBool();
            isUseTestParttern = read1.ReadBool();
            isDeleteAfterPrint = read1.ReadBool();
            printMode = read1.ReadByte();
            read1.Dispose();
        }

        public override void Write(PartnerBuffer write, EncodeTransfer et)
        {
            // The block is built on its own at the inherited size and then appended whole to the
            // outer buffer.
            var write1 = PartnerBuffer.MakeAPartnerBuffer(size);
            write1.WriteBool(isUseMultiGroup);
            write1.WriteBool(isUseItemInput);
            write1.WriteBool(isEnableSamePresetNo);
            write1.WriteBool(isUseTestParttern);
            write1.WriteBool(isDeleteAfterPrint);
            write1.WriteByte(printMode);
            write.WritePartnerBuffer(write1);
            write1.Dispose();
        }
    }
}
