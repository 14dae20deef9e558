/*
 * Keeps an ordered list of formula setting values that can be looked up by id, updated in place or
 * appended, deep-copied and compared element by element. It can also be saved to and restored from
 * an undo buffer, so UndoWrite and UndoRead must keep the same layout: an int byte size, then an
 * int count, then id, name and value strings for each option. ResetOption looks ids up
 * case-sensitively, so ids that differ only in case become separate entries.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 計算式で参照する設定値の一覧
    /// </summary>
    public class FormulaOptionManager
    {
        public List<FormulaOption> options = new List<FormulaOption>();

        public static bool ContainOption(FormulaOption[] options, string id)
        {
            // Exact, case-sensitive comparison over the given array; an empty array returns false.
            foreach (FormulaOption op in options)
            {
                if (op.id == id) return true;
            }
            return false;
        }

        /// <summary>
        /// ID の設定値（無ければ null）
        /// </summary>
        public FormulaOption GetOption(string id, bool isIgnoreCase)
        {
            // Linear search that returns the first match in list order; with isIgnoreCase true,
            // "o001" and "O001" count as the same id.
            foreach (FormulaOption op in options)
            {
                if (string.Compare(op.id, id, isIgnoreCase) == 0) return op;
            }
            return null;
        }

        /// <summary>
        /// ID の設定値を書き換える（無ければ追加する）
        /// </summary>
        public void ResetOption(string id, string name, string value)
        {
            // An existing option keeps its place in the list and only gets the new name and value;
            // a missing id is appended at the end.
            FormulaOption op = GetOption(id, false);
            if (op == null)
            {
                op = new FormulaOption();
                op.id = id;
                options.Add(op);
            }
            op.name = name;
            op.value = value;
        }

        public FormulaOptionManager Copy()
        {
            FormulaOptionManager mng = new FormulaOptionManager();
            // Each option is copied, so editing an option in the copy leaves this list's options
            // unchanged.
            foreach (FormulaOption op in options)
            {
                mng.options.Add(op.Copy());
            }
            return mng;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            FormulaOptionManager mng = obj as FormulaOptionManager;
            if (mng == null) return false;
            // Order matters: the same options in a different order compare unequal.
            if (mng.options.Count != options.Count) return false;
            for (int i = 0; i < options.Count; i++)
            {
                if (!options[i].Equals(mng.options[i])) return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// int サイズ、int 件数、件数分の（ID、名前、値）
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // The body is built in a separate buffer first so that its byte length is known and
            // can be written ahead of it.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            buf.WriteInt(options.Count);
            foreach (FormulaOption op in options)
            {
                buf.WriteString(op.id, et);
                buf.WriteString(op.name, et);
                buf.WriteString(op.value, et);
            }
            write.WriteInt((int)buf.Length);
            write.WritePartnerBuffer(buf);
            buf.Dispose();
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int size = read.ReadInt();
            // The size prefix written by UndoWrite marks how much of read belongs to this block.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(read, size, false);
            int count = buf.ReadInt();
            // Old entries are dropped first, so afterwards the list holds exactly the stored
            // options; a stored count of zero leaves it empty.
            options.Clear();
            for (int i = 0; i < count; i++)
            {
                FormulaOption op = new FormulaOption();
                op.id = buf.ReadString(et);
                op.name = buf.ReadString(et);
                op.value = buf.ReadString(et);
                options.Add(op);
            }
            buf.Dispose();
        }
    }
}
