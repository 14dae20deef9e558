/*
 * Draws a strip of digit cells for a discount output barcode and reports which part the mouse is
 * over. Callers set the length with Init or DataLen and add parts in order with AddChild; painting
 * fills them left to right in cycling colours and puts the check digit cell on top. Mouse moves
 * map x to a part through ChildAt and ask the ShowOutBarChild handler for the tip text.
 * Jan2Component stacks two of these controls for a two-row barcode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Picture of an output (discount) barcode: DataLen digit cells, split into the children
    /// added with AddChild, with the check digit last when Cd is set. ShowChildIndex marks the
    /// child being defined. Hovering a child asks the owner for its description
    /// (ShowOutBarChild) and shows it as a tip; with EnableChangeCaption a double click renames
    /// the child (ChangeCaption).
    /// </summary>
    public class DiscOutBarcodeComponent : UserControl, IUIAppColorSet
    {
        /// <summary>When set, tips are shown only while this form is the active one.</summary>
        public static Form acForm = null;

        public event EventHandler<ShowOutBarChildEventArgs> ShowOutBarChild;
        public event EventHandler<ChangeCaptionEventArgs> ChangeCaption;

        /// <summary>
        /// Cell count; it stays 30 until Init or DataLen changes it.
        /// </summary>
        private int dataLen = 30;
        private bool cd = false;
        private int showChildIndex = -1;
        /// <summary>
        /// Cell length of each part in order; captions holds the part names at the same indexes.
        /// </summary>
        private List<int> children = new List<int>();
        private List<string> captions = new List<string>();
        private ToolTip tip = new ToolTip();
        /// <summary>
        /// -2 is a value ChildAt never returns, so the first mouse move after creation or HideTip
        /// always updates the tip.
        /// </summary>
        private int tipChild = -2;
        private static readonly Color[] childColors = { Color.LightSkyBlue, Color.PaleGreen, Color.Khaki, Color.Plum, Color.LightSalmon };

        public DiscOutBarcodeComponent()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public int DataLen
        {
            get { return dataLen; }
            // Negative lengths become 0, which makes CellWidth 0 and turns painting and hit
            // testing off.
            set { dataLen = Math.Max(0, value); Invalidate(); }
        }

        public bool Cd
        {
            get { return cd; }
            set { cd = value; Invalidate(); }
        }

        public bool EnableChangeCaption { get; set; } = true;

        public int ShowChildIndex
        {
            get { return showChildIndex; }
            set { showChildIndex = value; Invalidate(); }
        }

        /// <summary>
        /// Passing refresh false lets a caller add all parts and repaint once.
        /// </summary>
        public void Init(int len, bool refresh = true)
        {
            dataLen = Math.Max(0, len);
            children.Clear();
            captions.Clear();
            showChildIndex = -1;
            if (refresh) Invalidate();
        }

        public void AddChild(int len, string caption, bool refresh = true)
        {
            children.Add(len);
            captions.Add(caption);
            if (refresh) Invalidate();
        }

        public void HideTip()
        {
            tip.Hide(this);
            tipChild = -2;
        }

        private float CellWidth
        {
            // A 4 pixel margin on each side; with a client width of 308 and 30 cells each cell is
            // 300 / 30 = 10 pixels.
            get { return dataLen <= 0 ? 0 : (ClientSize.Width - 8f) / dataLen; }
        }

        /// <summary>Child under cell position x; children.Count for the undefined rest, -1 outside.</summary>
        private int ChildAt(int x)
        {
            if (CellWidth <= 0) return -1;
            // With 10 pixel cells, x = 57 gives (57 - 4) / 10 = 5.3, cell 5; for parts of 3 and 4
            // cells the running end is 3 then 7, so cell 5 falls in part 1, and cells from 7 on
            // return children.Count.
            int cell = (int)((x - 4) / CellWidth);
            if (cell < 0 || cell >= dataLen) return -1;
            int pos = 0;
            for (int i = 0; i < children.Count; i++)
            {
                pos += children[i];
                if (cell < pos) return i;
            }
            return children.Count;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics g = e.Graphics;
            float w = CellWidth;
            if (w <= 0) return;
            // The strip starts 8 pixels down and keeps at least 16 pixels of height however small
            // the control is.
            int top = 8, h = Math.Max(16, ClientSize.Height - 24);
            int pos = 0;
            for (int i = 0; i < children.Count; i++)
            {
                // Parts are clipped to the cells left, and painting stops at the first part with
                // nothing left, so lengths summing past DataLen do not draw outside the strip.
                int len = Math.Min(children[i], dataLen - pos);
                if (len <= 0) break;
                RectangleF r = new RectangleF(4 + pos * w, top, len * w, h);
                using (SolidBrush b = new SolidBrush(childColors[i % childColors.Length])) g.FillRectangle(b, r);
                if (i == showChildIndex)
                {
                    using (Pen p = new Pen(Color.Red, 3)) g.DrawRectangle(p, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
                }
                // Parts are labelled from 1, while ShowChildIndex and the event indexes start at
                // 0.
                TextRenderer.DrawText(g, (i + 1).ToString(), Font, Rectangle.Round(r), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                pos += len;
            }
            if (cd)
            {
                // Drawn after the parts, so the check digit cell covers the last cell of whatever
                // part reaches it.
                RectangleF r = new RectangleF(4 + (dataLen - 1) * w, top, w, h);
                g.FillRectangle(Brushes.LightGray, r);
                TextRenderer.DrawText(g, "C", Font, Rectangle.Round(r), ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            // DataLen + 1 lines give each cell both borders.
            for (int i = 0; i <= dataLen; i++)
            {
                g.DrawLine(Pens.Gray, 4 + i * w, top, 4 + i * w, top + h);
            }
            g.DrawLine(Pens.Gray, 4, top, 4 + dataLen * w, top);
            g.DrawLine(Pens.Gray, 4, top + h, 4 + dataLen * w, top + h);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int c = ChildAt(e.X);
            // The event is raised only when the pointer moves to a different part, not on every
            // move within one.
            if (c == tipChild) return;
            tipChild = c;
            // Outside the cells, or when acForm is set and another form is active, the tip is
            // hidden.
            if (c < 0 || (acForm != null && Form.ActiveForm != acForm))
            {
                tip.Hide(this);
                return;
            }
            ShowOutBarChildEventArgs args = new ShowOutBarChildEventArgs() { ActiveChild = c };
            if (ShowOutBarChild != null) ShowOutBarChild(this, args);
            if (string.IsNullOrEmpty(args.Message)) tip.Hide(this);
            else tip.Show(args.Message, this, e.X + 12, e.Y + 16);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HideTip();
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            int c = ChildAt(e.X);
            if (!EnableChangeCaption || c < 0 || c >= children.Count) return;
            // InputBox returns an empty string on cancel, so cancelling and clearing the text both
            // keep the old caption.
            string text = Microsoft.VisualBasic.Interaction.InputBox("項目名", "項目名の変更", captions[c]);
            if (string.IsNullOrEmpty(text)) return;
            captions[c] = text;
            if (ChangeCaption != null) ChangeCaption(this, new ChangeCaptionEventArgs() { ActiveChild = c, Caption = text });
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            ForeColor = setting.foreColor;
            setting.SetFont(this);
            Invalidate();
        }
    }

    /// <summary>
    /// Two-row (JAN2) form of the output barcode picture: each row is a JAN13 cell strip (two
    /// flag digits, ten data digits, check digit). AddShowIndex(row) marks the last child added
    /// to that row as the one being defined; -1 clears the marks.
    /// </summary>
    public class Jan2Component : UserControl, IUIAppColorSet
    {
        public event EventHandler<ShowOutBarChildEventArgs> ShowOutBarChild1;
        public event EventHandler<ShowOutBarChildEventArgs> ShowOutBarChild2;
        private DiscOutBarcodeComponent row1 = new DiscOutBarcodeComponent();
        private DiscOutBarcodeComponent row2 = new DiscOutBarcodeComponent();
        private int[] childCount = new int[2];

        public Jan2Component()
        {
            // Adding row2 before row1 puts row1 on top, since top-docked controls are laid out
            // starting from the last one added.
            foreach (DiscOutBarcodeComponent r in new[] { row2, row1 })
            {
                r.Dock = DockStyle.Top;
                r.Height = 48;
                r.EnableChangeCaption = false;
                Controls.Add(r);
            }
            row1.ShowOutBarChild += (s, e) => { if (ShowOutBarChild1 != null) ShowOutBarChild1(this, e); };
            row2.ShowOutBarChild += (s, e) => { if (ShowOutBarChild2 != null) ShowOutBarChild2(this, e); };
        }

        public void Init()
        {
            // Both rows are reset without repainting; setting Cd right after triggers the repaint.
            row1.Init(13, false);
            row2.Init(13, false);
            row1.Cd = true;
            row2.Cd = true;
            childCount[0] = 0;
            childCount[1] = 0;
        }

        public void AddChild(int row, int len, bool refresh = true)
        {
            (row == 0 ? row1 : row2).AddChild(len, "", refresh);
            // Kept alongside each row's private part list so AddShowIndex can find the last part;
            // any row other than 0 counts as the second row.
            childCount[row == 0 ? 0 : 1]++;
        }

        public void AddShowIndex(int row)
        {
            if (row < 0)
            {
                row1.ShowChildIndex = -1;
                row2.ShowChildIndex = -1;
                return;
            }
            DiscOutBarcodeComponent r = row == 0 ? row1 : row2;
            // After two AddChild calls on a row its part 1 is marked; before any call the index is
            // -1, marking nothing.
            r.ShowChildIndex = childCount[row == 0 ? 0 : 1] - 1;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            row1.ResetUI(setting);
            row2.ResetUI(setting);
            setting.SetFont(this);
        }
    }
}
