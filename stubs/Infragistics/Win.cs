// Stand-in for the Infragistics WinForms controls: shared appearance, value-list and editor types (Infragistics.Win).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win
{
    /// <summary>
    /// Mimics shared Infragistics.Win types: every Appearance setter, and each FontData setter
    /// through its owner, raises an internal Changed event that listeners such as tree node
    /// overrides react to; FontData builds a Font on the inherited one and caches it by name, size
    /// and style; ValueList maps display texts to data values; EmbeddableEditorBase reads and moves
    /// the caret of whatever text box or combo box its supplied function returns.
    /// </summary>
    public enum DefaultableBoolean { Default, True, False }
    public enum UIElementBorderStyle { Default, Solid }
    /// <summary>
    /// HAlign lacks Right and VAlign lacks Bottom here, values Infragistics defines, and the other
    /// enums also carry only a few of the library's members.
    /// </summary>
    public enum HAlign { Default, Left, Center }
    public enum VAlign { Default, Top, Middle }
    public enum GradientStyle { Default, Vertical, Horizontal }
    public enum GradientAlignment { Default, Element }
    public enum TextTrimming { Default, None, Word }
    public enum HeaderStyle { Default, Standard }
    public enum ImageBackgroundStyle { Default, Stretched }

    /// <summary>
    /// Only Name and SizeInPoints are kept; Infragistics FontData also has Bold, Italic, Underline
    /// and Strikeout, which this stub lacks, so a resolved font always keeps the inherited style.
    /// </summary>
    public class FontData
    {
        private string name;
        private float sizeInPoints;
        internal Appearance owner;

        public string Name { get { return name; } set { name = value; owner?.OnChanged(); } }
        public float SizeInPoints { get { return sizeInPoints; } set { sizeInPoints = value; owner?.OnChanged(); } }

        private static readonly Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        // The font this data asks for, built on the inherited font; null when nothing is set.
        internal Font Resolve(Font baseFont)
        {
            if (string.IsNullOrEmpty(name) && sizeInPoints <= 0) return null;
            string n = string.IsNullOrEmpty(name) ? baseFont.Name : name;
            float s = sizeInPoints > 0 ? sizeInPoints : baseFont.SizeInPoints;
            string key = n + "|" + s + "|" + (int)baseFont.Style;
            Font f;
            if (!fonts.TryGetValue(key, out f))
            {
                f = new Font(n, s, baseFont.Style, GraphicsUnit.Point);
                fonts[key] = f;
            }
            return f;
        }
    }

    public class Appearance
    {
        private Color backColor, backColor2, borderColor, foreColor;
        private GradientStyle backGradientStyle;
        private GradientAlignment backGradientAlignment;
        private FontData fontData;
        private Image image, imageBackground;
        private ImageBackgroundStyle imageBackgroundStyle;
        private HAlign textHAlign;
        private VAlign textVAlign;
        private TextTrimming textTrimming;

        internal event EventHandler Changed;
        internal void OnChanged() { Changed?.Invoke(this, EventArgs.Empty); }

        public Appearance() { fontData = new FontData { owner = this }; }

        public Color BackColor { get { return backColor; } set { backColor = value; OnChanged(); } }
        public Color BackColor2 { get { return backColor2; } set { backColor2 = value; OnChanged(); } }
        public GradientStyle BackGradientStyle { get { return backGradientStyle; } set { backGradientStyle = value; OnChanged(); } }
        public GradientAlignment BackGradientAlignment { get { return backGradientAlignment; } set { backGradientAlignment = value; OnChanged(); } }
        public Color BorderColor { get { return borderColor; } set { borderColor = value; OnChanged(); } }
        public Color ForeColor { get { return foreColor; } set { foreColor = value; OnChanged(); } }
        public FontData FontData { get { return fontData; } }
        public Image Image { get { return image; } set { image = value; OnChanged(); } }
        public Image ImageBackground { get { return imageBackground; } set { imageBackground = value; OnChanged(); } }
        public ImageBackgroundStyle ImageBackgroundStyle { get { return imageBackgroundStyle; } set { imageBackgroundStyle = value; OnChanged(); } }
        public HAlign TextHAlign { get { return textHAlign; } set { textHAlign = value; OnChanged(); } }
        public VAlign TextVAlign { get { return textVAlign; } set { textVAlign = value; OnChanged(); } }
        public TextTrimming TextTrimming { get { return textTrimming; } set { textTrimming = value; OnChanged(); } }

        public object Clone()
        {
            Appearance a = (Appearance)MemberwiseClone();
            a.Changed = null;
            a.fontData = new FontData { owner = a };
            a.fontData.Name = fontData.Name;
            a.fontData.SizeInPoints = fontData.SizeInPoints;
            return a;
        }
    }

    public interface IValueList
    {
        int ItemCount { get; }
        int SelectedItemIndex { get; }
        string GetText(int index);
        object GetValue(int index);
        object GetValue(string text, ref int index);
    }

    public class ValueListItem
    {
        public object DataValue { get; set; }
        public string DisplayText { get; set; }
    }

    public class ValueListItemsCollection : IEnumerable<ValueListItem>
    {
        private readonly List<ValueListItem> items = new List<ValueListItem>();
        public int Count { get { return items.Count; } }
        public ValueListItem this[int index] { get { return items[index]; } }
        public ValueListItem Add(ValueListItem item) { items.Add(item); return item; }
        public IEnumerator<ValueListItem> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ValueList : IValueList
    {
        private readonly ValueListItemsCollection items = new ValueListItemsCollection();
        public ValueListItemsCollection ValueListItems { get { return items; } }
        public int ItemCount { get { return items.Count; } }
        public int SelectedItemIndex { get; internal set; } = -1;

        public string GetText(int index)
        {
            ValueListItem i = items[index];
            return i.DisplayText ?? (i.DataValue == null ? "" : i.DataValue.ToString());
        }

        public object GetValue(int index) { return items[index].DataValue; }

        // Looks the text up among the display texts, then among the values; index is -1 when absent.
        public object GetValue(string text, ref int index)
        {
            for (int i = 0; i < items.Count; i++)
            {
                if (GetText(i) == text) { index = i; return items[i].DataValue; }
            }
            for (int i = 0; i < items.Count; i++)
            {
                if (items[i].DataValue != null && items[i].DataValue.ToString() == text) { index = i; return items[i].DataValue; }
            }
            index = -1;
            return null;
        }

        internal int IndexOfValue(object value)
        {
            if (value == null || value == DBNull.Value) return -1;
            string s = value.ToString();
            for (int i = 0; i < items.Count; i++)
            {
                if (Equals(items[i].DataValue, value) || (items[i].DataValue != null && items[i].DataValue.ToString() == s)) return i;
            }
            return -1;
        }
    }

    // The in-place editor of a grid cell: the text box or combo box the grid shows over the cell being edited.
    public class EmbeddableEditorBase
    {
        private readonly Func<Control> current;
        internal EmbeddableEditorBase(Func<Control> current) { this.current = current; }

        public event EventHandler ValueChanged;
        internal void RaiseValueChanged() { ValueChanged?.Invoke(this, EventArgs.Empty); }

        public int SelectionStart
        {
            get
            {
                Control c = current();
                if (c is TextBoxBase) return ((TextBoxBase)c).SelectionStart;
                if (c is ComboBox) return ((ComboBox)c).SelectionStart;
                return 0;
            }
            set
            {
                Control c = current();
                int v = Math.Max(0, Math.Min(value, c == null ? 0 : c.Text.Length));
                if (c is TextBoxBase) { ((TextBoxBase)c).SelectionStart = v; ((TextBoxBase)c).SelectionLength = 0; }
                else if (c is ComboBox && ((ComboBox)c).DropDownStyle != ComboBoxStyle.DropDownList) { ((ComboBox)c).SelectionStart = v; ((ComboBox)c).SelectionLength = 0; }
            }
        }

        public int SelectionLength
        {
            get
            {
                Control c = current();
                if (c is TextBoxBase) return ((TextBoxBase)c).SelectionLength;
                if (c is ComboBox) return ((ComboBox)c).SelectionLength;
                return 0;
            }
        }

        public bool IsDroppedDown { get { ComboBox c = current() as ComboBox; return c != null && c.DroppedDown; } }
    }
}
