
/*
 * Describes one font by id, name, code page, size, style flags and sizes, with value-style copying
 * and equality. Copy creates a new instance and fills it through CopyTo, and Equals compares every
 * field one by one. GetHashCode mixes only id, codePage and name, which Equals also checks, so two
 * fonts that are equal always share a hash. The three classification methods look only at the id
 * and pass it to FontManager.
 */
namespace neoXPartner
{
    public class NeoFont
    {
        /// <summary>
        /// 忽略外挂针 不再使用
        /// </summary>
        public int id = 0;

        /// <summary>
        /// 字体名 英文
        /// </summary>
        public string name;
        /// <summary>
        /// codePage 代码
        /// </summary>
        public int codePage = 0;

        /// <summary>
        /// 字体大小
        /// </summary>
        public float size = 0;
        /// <summary>
        /// 是否是轮廓字体
        /// </summary>
        public bool isOutLine = false;

        /// <summary>
        /// 字体属性
        /// </summary>
        public FontAttribute attribute;

        /// <summary>
        /// 是否粗体
        /// </summary>
        public bool isBold = false;
        /// <summary>
        /// 是否斜体
        /// </summary>
        public bool isItalic = false;

        /// <summary>
        /// 字体尺寸 字节数
        /// </summary>
        public int fileSize = 0;

        /// <summary>
        /// 字体宽度 不实际使用 也没叫上去过 取不到
        /// </summary>
        public int fontWidth = 0;
        /// <summary>
        /// 字体高度 不实际使用 也没叫上去过 取不到
        /// </summary>
        public int fontHeight = 0;

        /// <summary>
        /// 自定义字体 build 说明文件
        /// </summary>
        public bool? isAsciiFont = null;


        /// <summary>
        /// Creates an empty instance and fills every field through CopyTo, so Copy and CopyTo
        /// always stay in step.
        /// </summary>
        public NeoFont Copy()
        {
            NeoFont nf = new NeoFont();
            CopyTo(nf);
            return nf;
        }

        /// <summary>
        /// Overwrites all twelve fields of the target; a new field must be added here and in
        /// Equals, or copies will lose it and still compare unequal.
        /// </summary>
        public void CopyTo(NeoFont nf)
        {
            nf.id = id;
            nf.name = name;
            nf.codePage = codePage;
            nf.size = size;
            nf.isOutLine = isOutLine;
            nf.attribute = attribute;
            nf.isBold = isBold;
            nf.isItalic = isItalic;
            nf.fileSize = fileSize;
            nf.fontWidth = fontWidth;
            nf.fontHeight = fontHeight;
            nf.isAsciiFont = isAsciiFont;
        }

        /// <summary>
        /// Returns true at once when base.Equals does; otherwise null or a non-NeoFont gives false,
        /// and then every field must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            var t = obj as NeoFont;
            if (t == null)
                return false;
            if (t.id != this.id)
                return false;
            if (t.name != this.name)
                return false;
            if (t.codePage != this.codePage)
                return false;
            // Floats are compared exactly, so 12.0 and 12.000001 count as different sizes.
            if (t.size != this.size)
                return false;
            if (t.isOutLine != this.isOutLine)
                return false;
            if (t.attribute != this.attribute)
                return false;
            if (t.isBold != this.isBold)
                return false;
            if (t.isItalic != this.isItalic)
                return false;
            if (t.fileSize != this.fileSize)
                return false;
            if (t.fontWidth != this.fontWidth)
                return false;
            if (t.fontHeight != this.fontHeight)
                return false;
            // Nullable comparison: null matches only null, and true or false never matches null.
            if (t.isAsciiFont != this.isAsciiFont)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing.
            unchecked
            {
                int hash = id;
                // Example: id 1 and codePage 932 give 1 * 31 + 932 = 963, which is then multiplied
                // by 31 before the name's hash is added.
                hash = hash * 31 + codePage;
                // A null name adds 0, so fonts without a name still hash.
                hash = hash * 31 + (name == null ? 0 : name.GetHashCode());
                return hash;
            }
        }

        public override string ToString()
        {
            // Example: name "Arial", id 3, width 0, height 0 and size 12 print as "Arial(3) - 0:0
            // - 12".
            return string.Format("{0}({1}) - {2}:{3} - {4}", name, id, fontWidth, fontHeight, size);
        }

        /// <summary>
        /// Decided by id alone; name, size and the other fields play no part.
        /// </summary>
        public bool IsCustomFont()
        {
            return FontManager.IsCustomFontId(this.id);
        }

        public bool IsUserFont()
        {
            return FontManager.IsUserFontId(this.id);
        }


        public bool IsPrinterFont()
        {
            return FontManager.IsPrinterFontId(this.id);
        }
    }
}
