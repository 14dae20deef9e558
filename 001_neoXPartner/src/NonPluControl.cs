/*
 * All editing runs through cellPanel's mouse handlers. A press near an interior mark starts a
 * drag; on release, that drag either moves the mark, or, when no drag started, the click toggles a
 * mark at the nearest digit boundary. Every change to Marks first goes through AskModify, so a
 * BeforMarkModify handler can veto it, and a MarkMoved handler can still undo a move afterwards.
 * Adding or removing a mark rebuilds the caption boxes in RefreshAll, which also repaints; a plain
 * move only repaints. The editing paths shown add or remove a mark together with one caption,
 * keeping Captions one entry shorter than Marks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Split editor of an in-store (non-PLU) JAN13/JAN8 barcode. The digits are drawn as cells;
    /// Marks holds the split positions from the first data digit (after the flag) to the check
    /// digit, so segment i spans Marks[i]..Marks[i+1] and is named Captions[i]. The last segment
    /// is the price; with Pc a one-digit price check segment sits before it. A click between two
    /// data digits adds or removes a mark, dragging a mark moves it, and the caption boxes below
    /// rename the segments.
    /// </summary>
    public class NonPluControl : UserControl, IUIAppColorSet
    {
        public delegate void ChangeMarksCount();
        /// <summary>
        /// Raised after a click adds or removes a mark, once the caption boxes have been rebuilt.
        /// </summary>
        public event ChangeMarksCount AddOrRemovedMarks;
        /// <summary>
        /// Raised before any move, add or remove; setting Cancel on the arguments stops the change.
        /// </summary>
        public event EventHandler<BeforMarkModifyEventArgs> BeforMarkModify;
        /// <summary>
        /// Raised after a move has been applied; setting Cancel puts the mark back where it was.
        /// </summary>
        public event EventHandler<MarkMovedEventArgs> MarkMoved;
        public event EventHandler ChangeChildCaption;

        public EncodeTransfer et = null;
        public ICheckPropertyData ownerCheck = null;
        public List<int> Marks = new List<int>();
        public List<string> Captions = new List<string>();

        private NonPluBarcode barcodeType = NonPluBarcode.Jan8;
        private bool pc = false;
        private BarcodeItem item = null;
        /// <summary>
        /// Index into Marks of the mark being dragged, or -1 when no drag is in progress; dragTo is
        /// the boundary under the pointer, used for the dashed preview.
        /// </summary>
        private int dragMark = -1;
        private int dragTo = -1;
        /// <summary>
        /// Set while RefreshAll rebuilds the caption boxes, so their TextChanged handlers neither
        /// write back to Captions nor raise ChangeChildCaption.
        /// </summary>
        private bool isAutoSet = false;
        private Panel cellPanel = new Panel();
        private FlowLayoutPanel captionPanel = new FlowLayoutPanel();
        /// <summary>
        /// Width in pixels of one digit cell. Cells start at x 4, so boundary n sits at x = 4 +
        /// 26n; boundary 7, for example, is at x 186.
        /// </summary>
        private const int cellWidth = 26;

        public NonPluControl()
        {
            cellPanel.Dock = DockStyle.Top;
            cellPanel.Height = 48;
            cellPanel.Paint += cellPanel_Paint;
            cellPanel.MouseDown += cellPanel_MouseDown;
            cellPanel.MouseMove += cellPanel_MouseMove;
            cellPanel.MouseUp += cellPanel_MouseUp;
            captionPanel.Dock = DockStyle.Fill;
            captionPanel.AutoScroll = true;
            // The Fill panel is added before the Top panel so that docking puts the cells at the
            // top and gives the captions the space below.
            Controls.Add(captionPanel);
            Controls.Add(cellPanel);
            // Starts from the JAN8 defaults so Marks has entries before any caller configures the
            // control.
            InitJan8(false);
        }

        public NonPluBarcode BarcodeType
        {
            get { return barcodeType; }
            set
            {
                // Setting the same type again keeps a custom split. A different type, or an empty
                // Marks, resets to that type's defaults and drops any custom captions.
                if (barcodeType == value && Marks.Count > 0) return;
                barcodeType = value;
                if (barcodeType == NonPluBarcode.Jan13) InitJan13(pc); else InitJan8(pc);
            }
        }

        /// <summary>
        /// Price check: adds or removes the one-digit check segment before the price.
        /// </summary>
        public bool Pc
        {
            get { return pc; }
            set
            {
                if (pc == value) return;
                pc = value;
                // With fewer than two marks there is no segment to split, so only the flag changes
                // and nothing is redrawn.
                if (Marks.Count < 2) return;
                int last = Marks.Count - 1;
                if (pc)
                {
                    // The check segment is the single digit just before the last mark. For JAN8
                    // {1,3,7}, m is 6; 3 lies below it, so the insert gives {1,3,6,7}. If the
                    // previous mark were already 6, it would first be pulled back to 5, giving
                    // {1,5,6,7}.
                    int m = Marks[last] - 1;
                    if (Marks[last - 1] >= m) Marks[last - 1] = Math.Max(Marks[0], m - 1);
                    // If even the pulled-back mark cannot fit below m, pc is reverted and Marks is
                    // left as it was.
                    if (Marks[last - 1] >= m) { pc = false; return; }
                    Marks.Insert(last, m);
                    // The check caption goes just before the last caption, which belongs to the
                    // price.
                    Captions.Insert(Captions.Count - 1, "チェック");
                }
                else if (Marks.Count > 2 && Captions.Count >= 2)
                {
                    // Removing the mark at the start of the price merges the check digit into the
                    // price: {1,2,3,7} becomes {1,2,7}, and the check caption is dropped.
                    Marks.RemoveAt(last - 1);
                    Captions.RemoveAt(Captions.Count - 2);
                }
                RefreshAll();
            }
        }

        /// <summary>
        /// Number of leading flag digits: 2 for JAN13 and 1 for JAN8. These cells are drawn grey
        /// and marked F.
        /// </summary>
        private int FlagLength { get { return barcodeType == NonPluBarcode.Jan13 ? 2 : 1; } }
        private int DigitCount { get { return barcodeType == NonPluBarcode.Jan13 ? 13 : 8; } }

        public void Init(BarcodeItem bar)
        {
            item = bar;
            // A bar already flagged as non-PLU keeps the current marks. Any other bar resets to
            // the defaults of the current barcodeType, using that bar's price-check setting.
            if (bar != null && !bar.item.barcode.isNonplu)
            {
                if (barcodeType == NonPluBarcode.Jan13) InitJan13(bar.item.barcode.isPriceCheck);
                else InitJan8(bar.item.barcode.isPriceCheck);
            }
        }

        /// <summary>Default JAN13 split: flag 2, item code 5, price 5 (with a check digit: code 4, check 1, price 5).</summary>
        public void InitJan13(bool priceCheck)
        {
            barcodeType = NonPluBarcode.Jan13;
            pc = priceCheck;
            // Index 12 is the check digit, so in {2,7,12} the price covers digits 7 to 11.
            Marks = priceCheck ? new List<int>() { 2, 6, 7, 12 } : new List<int>() { 2, 7, 12 };
            Captions = priceCheck ? new List<string>() { "商品コード", "チェック", "価格" } : new List<string>() { "商品コード", "価格" };
            RefreshAll();
        }

        /// <summary>Default JAN8 split: flag 1, item code 2, price 4 (with a check digit the code has 1).</summary>
        public void InitJan8(bool priceCheck)
        {
            barcodeType = NonPluBarcode.Jan8;
            pc = priceCheck;
            Marks = priceCheck ? new List<int>() { 1, 2, 3, 7 } : new List<int>() { 1, 3, 7 };
            Captions = priceCheck ? new List<string>() { "商品コード", "チェック", "価格" } : new List<string>() { "商品コード", "価格" };
            RefreshAll();
        }

        /// <summary>
        /// Shows the existing child items: each item's length is one segment, in order.
        /// </summary>
        public void SetNonplu(List<NonpluChildItem> items, bool priceCheck)
        {
            pc = priceCheck;
            // The flag length comes from the current barcodeType, so the type must be set first.
            // Each child length is then added in turn: for JAN13, lengths 5 and 5 give {2,7,12}.
            Marks = new List<int>() { FlagLength };
            Captions = new List<string>();
            int pos = FlagLength;
            foreach (NonpluChildItem c in items)
            {
                pos += c.Length;
                Marks.Add(pos);
                Captions.Add(c.Caption);
            }
            RefreshAll();
        }

        private void RefreshAll()
        {
            isAutoSet = true;
            captionPanel.Controls.Clear();
            for (int i = 0; i < Captions.Count; i++)
            {
                // The for loop variable is shared by all iterations, so each handler captures its
                // own copy of the index.
                int idx = i;
                TextBox t = new TextBox() { Text = Captions[i], Width = 120 };
                t.TextChanged += (s, e) =>
                {
                    if (isAutoSet) return;
                    Captions[idx] = t.Text;
                    if (ChangeChildCaption != null) ChangeChildCaption(this, EventArgs.Empty);
                };
                captionPanel.Controls.Add(new Label() { Text = (i + 1).ToString() + ":", AutoSize = true, Margin = new Padding(3, 6, 0, 0) });
                captionPanel.Controls.Add(t);
            }
            isAutoSet = false;
            cellPanel.Invalidate();
        }

        private int BoundaryAt(int x)
        {
            // Rounds to the nearest boundary and clamps the result to 0..DigitCount. For example,
            // x 60 gives 56/26 = 2.15, which is boundary 2, and x 70 gives 2.54, which is boundary
            // 3.
            int b = (int)Math.Round((x - 4) / (double)cellWidth);
            return Math.Max(0, Math.Min(DigitCount, b));
        }

        private void cellPanel_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            for (int i = 0; i < DigitCount; i++)
            {
                Rectangle r = new Rectangle(4 + i * cellWidth, 8, cellWidth, 28);
                // Flag cells and the final check-digit cell are drawn grey to set them apart from
                // the segment digits.
                Brush back = i < FlagLength || i == DigitCount - 1 ? Brushes.LightGray : Brushes.White;
                g.FillRectangle(back, r);
                g.DrawRectangle(Pens.Gray, r);
                int seg = -1;
                // A digit outside every Marks range, such as the check digit, keeps seg at -1 and
                // gets no number.
                for (int j = 0; j + 1 < Marks.Count; j++) if (i >= Marks[j] && i < Marks[j + 1]) seg = j;
                // Segment numbers are one-based to match the 1:, 2: labels beside the caption
                // boxes.
                string s = i < FlagLength ? "F" : i == DigitCount - 1 ? "C" : seg >= 0 ? (seg + 1).ToString() : "";
                TextRenderer.DrawText(g, s, Font, r, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            using (Pen p = new Pen(Color.Red, 3))
            {
                foreach (int m in Marks)
                {
                    int x = 4 + m * cellWidth;
                    g.DrawLine(p, x, 2, x, 42);
                }
                // While a drag is in progress, the target boundary is drawn as a dashed red line
                // next to the solid marks.
                if (dragMark >= 0 && dragTo >= 0)
                {
                    p.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                    g.DrawLine(p, 4 + dragTo * cellWidth, 2, 4 + dragTo * cellWidth, 42);
                }
            }
        }

        private bool AskModify()
        {
            BeforMarkModifyEventArgs e = new BeforMarkModifyEventArgs();
            if (BeforMarkModify != null) BeforMarkModify(this, e);
            // With no handler attached the change is allowed.
            return !e.Cancel;
        }

        private void cellPanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || Marks.Count < 2) return;
            int b = BoundaryAt(e.X);
            int last = Marks.Count - 1;
            // The press must land nearest to an existing mark; otherwise IndexOf returns -1 and no
            // drag begins.
            int idx = Marks.IndexOf(b);
            // The outer marks and the marks around the price check digit stay where they are.
            if (idx > 0 && idx < last && !(pc && idx >= last - 1))
            {
                // The first and last marks cannot be dragged, and with pc on, index last - 1, the
                // start of the price, is excluded as well.
                dragMark = idx;
                dragTo = b;
            }
        }

        private void cellPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (dragMark < 0) return;
            dragTo = BoundaryAt(e.X);
            cellPanel.Invalidate();
        }

        private void cellPanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left || Marks.Count < 2) return;
            int b = BoundaryAt(e.X);
            int last = Marks.Count - 1;
            // Clicks add or remove marks only left of upper. With pc that limit is the start of
            // the price, so neither the price nor the check segment can be split; without pc the
            // price itself can be split.
            int upper = pc ? Marks[last - 1] : Marks[last];
            if (dragMark >= 0)
            {
                int from = dragMark;
                // The drag state is cleared before the checks, so the preview disappears whether
                // or not the move is accepted.
                dragMark = -1;
                dragTo = -1;
                // A move must stay strictly between its neighbours, so no segment becomes empty.
                // For {2,7,12}, dragging 7 to 9 gives {2,9,12}, while dragging it to 12 is
                // refused.
                if (b != Marks[from] && b > Marks[from - 1] && b < Marks[from + 1] && AskModify())
                {
                    int old = Marks[from];
                    Marks[from] = b;
                    MarkMovedEventArgs me = new MarkMovedEventArgs();
                    if (MarkMoved != null) MarkMoved(this, me);
                    if (me.Cancel) Marks[from] = old;
                }
                // A move leaves the counts of Marks and Captions unchanged, so only a repaint
                // follows and AddOrRemovedMarks is not raised.
                cellPanel.Invalidate();
                return;
            }
            // Boundaries at or left of the first mark, or at or right of upper, are ignored.
            if (b <= Marks[0] || b >= upper) return;
            if (!AskModify()) return;
            int at = Marks.IndexOf(b);
            if (at > 0)
            {
                // Clicking an existing mark merges the two segments around it. The left segment's
                // caption is dropped and the merged segment keeps the right one: for {2,7,12} with
                // {商品コード, 価格}, clicking 7 leaves {2,12} and {価格}.
                Marks.RemoveAt(at);
                Captions.RemoveAt(at - 1);
            }
            else
            {
                // Since b is not in Marks here, the loop stops at the first mark above b and the
                // new mark goes before it. The new left part gets a numbered caption and the right
                // part keeps the old one: clicking 4 in {2,7,12} gives {2,4,7,12} with {項目1,
                // 商品コード, 価格}.
                int ins = 0;
                while (ins < Marks.Count && Marks[ins] < b) ins++;
                Marks.Insert(ins, b);
                Captions.Insert(ins - 1, "項目" + ins);
            }
            RefreshAll();
            if (AddOrRemovedMarks != null) AddOrRemovedMarks();
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetControls(captionPanel);
            setting.SetFont(this);
        }
    }
}
