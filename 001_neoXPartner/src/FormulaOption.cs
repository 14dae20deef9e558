/*
 * Holds one setting value that formulas can refer to, as an id, a name and a value string, with a
 * copy, value-based equality and a "name(id): value" display text.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 計算式で参照する設定値（集約設定 Oxxx、本体情報 Hxxx）
    /// </summary>
    public class FormulaOption
    {
        public string id = "";
        public string name = "";
        public string value = "";

        /// <summary>
        /// Assigns the three strings to a new instance; strings are immutable, so later changes to
        /// the copy's fields never reach this one.
        /// </summary>
        public FormulaOption Copy()
        {
            FormulaOption op = new FormulaOption();
            op.id = id;
            op.name = name;
            op.value = value;
            return op;
        }

        /// <summary>
        /// Reference equality is checked first; null or a non-FormulaOption gives false, otherwise
        /// all three strings must match exactly, case included.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;
            FormulaOption op = obj as FormulaOption;
            if (op == null) return false;
            return op.id == id && op.name == name && op.value == value;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}): {2}", name, id, value);
        }
    }
}
