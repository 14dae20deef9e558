/*
 * Builds a tab strip and page host for the ribbon. PartnerTab owns a PartnerTabHeader docked on
 * top and a fill panel holding the pages. AddPage registers a control under a key, adds a head
 * with that key, and parks each non-button page hidden in the panel. Every selection or menu
 * request goes from the header's mouse handling through its IndexChanged event to
 * Header_IndexChanged, which either shows the page's menu or makes one page visible and hides the
 * rest. Head hit areas are the bounds computed in the last OnPaint, and head colors come from a
 * UIAPPSetting that ResetUI reapplies to every head.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl
{
    /// <summary>
    /// Owner-drawn strip of tab heads. A left click selects a tab (or, for a button tab, asks for
    /// its menu); a right click on a tab asks for that tab's menu. firstButton, when set, sits at
    /// the left end of the strip.
    /// </summary>
    public class PartnerTabHeader : Control
    {
        /// <summary>
        /// Std or Ribbon. Init reads it for the height, OnPaint for where the flag bar goes, and
        /// PartnerTab for head colors and font size, so set it before Init and AddPage.
        /// </summary>
        public PartnerTabHeaderStyle style = PartnerTabHeaderStyle.Std;
        public Control firstButton = null;
        public PartnerTabHeadList headers = new PartnerTabHeadList();
        public event EventHandler<PartnerTabIndexChangedEventArgs> IndexChanged;
        /// <summary>
        /// -1 means nothing is selected yet; SelectTab only ever sets it to an in-range index of a
        /// non-button head.
        /// </summary>
        private int selectedIndex = -1;
        /// <summary>
        /// Head under the mouse, or -1 when there is none; used only to draw the hover flag.
        /// </summary>
        private int hotIndex = -1;

        public PartnerTabHeader()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
            // Any reset of the head list redraws the strip, because head bounds and text are only
            // laid out in OnPaint.
            headers.ResetTabs += (s, e) => Invalidate();
            // Provisional height; Init replaces it with 26, or 30 in Ribbon style.
            Height = 28;
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
        }

        public void Init()
        {
            // The Contains check makes repeated Init calls add firstButton only once; docking it
            // left keeps it at the start of the strip, where OnPaint begins drawing heads after
            // its width.
            if (firstButton != null && !Controls.Contains(firstButton))
            {
                firstButton.Dock = DockStyle.Left;
                Controls.Add(firstButton);
            }
            Height = style == PartnerTabHeaderStyle.Ribbon ? 30 : 26;
            Invalidate();
        }

        /// <summary>
        /// Out-of-range and button indexes are ignored, and selecting the already selected tab
        /// still raises the event. With raise false only the highlight moves: PartnerTab switches
        /// pages only from the event, so the shown page stays as it was.
        /// </summary>
        public void SelectTab(int index, bool raise = true)
        {
            if (index < 0 || index >= headers.Count || headers[index].isButton) return;
            int old = selectedIndex;
            selectedIndex = index;
            Invalidate();
            if (raise && IndexChanged != null)
            {
                IndexChanged(this, new PartnerTabIndexChangedEventArgs() { oldIndex = old, newIndex = index });
            }
        }

        /// <summary>
        /// Checks the bounds stored by the last OnPaint in list order and returns the first head
        /// containing p, or -1; before any paint all bounds are empty, so nothing is hit.
        /// </summary>
        private int HitTest(Point p)
        {
            for (int i = 0; i < headers.Count; i++)
            {
                if (headers[i].bounds.Contains(p)) return i;
            }
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            int i = HitTest(e.Location);
            if (i < 0) return;
            PartnerTabHead head = headers[i];
            // A left click on a normal tab selects it. Anything else that lands on a head, meaning
            // a right click anywhere or any click on a button head, becomes a menu request.
            if (e.Button == MouseButtons.Left && !head.isButton)
            {
                SelectTab(i);
                return;
            }
            // oldIndex and newIndex both carry the current selection, so a handler that ignored
            // isShowMenu would still not switch pages. The menu anchor is the head's lower left
            // corner in header coordinates.
            if (IndexChanged != null)
            {
                IndexChanged(this, new PartnerTabIndexChangedEventArgs()
                {
                    oldIndex = selectedIndex,
                    newIndex = selectedIndex,
                    isShowMenu = true,
                    showMenuIndex = i,
                    showMenuX = head.bounds.Left,
                    showMenuY = head.bounds.Bottom,
                });
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            int i = HitTest(e.Location);
            // Repaints only when the hovered head changes, not on every move.
            if (i != hotIndex) { hotIndex = i; Invalidate(); }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            hotIndex = -1;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // Heads start 2 px after firstButton when it is visible. Each head is its text width
            // plus 24 px, followed by a 1 px gap: with a 30 px button and 40 px of text, the first
            // head spans x 32 to 96 and the next one starts at 97.
            int x = firstButton != null && firstButton.Visible ? firstButton.Width + 2 : 2;
            for (int i = 0; i < headers.Count; i++)
            {
                PartnerTabHead h = headers[i];
                bool sel = i == selectedIndex;
                int w = TextRenderer.MeasureText(g, h.text, Font).Width + 24;
                // Bounds are stored here for HitTest, so hit areas follow font and text changes
                // from the next paint on.
                h.bounds = new Rectangle(x, 0, w, Height);
                using (SolidBrush b = new SolidBrush(sel ? h.headerBackColor2 : h.headerBackColor1))
                {
                    g.FillRectangle(b, h.bounds);
                }
                Color flag = sel ? h.headerFlagColor2 : h.headerFlagColor1;
                // A hovered unselected head borrows the selected flag color, so with the
                // transparent headerFlagColor1 that PartnerTab sets, only hover and selection show
                // a bar.
                if (i == hotIndex && !sel) flag = h.headerFlagColor2;
                if (flag.A > 0)
                {
                    using (SolidBrush b = new SolidBrush(flag))
                    {
                        // The 3 px flag bar sits at the bottom in Ribbon style and at the top
                        // otherwise.
                        int fy = style == PartnerTabHeaderStyle.Ribbon ? Height - 3 : 0;
                        g.FillRectangle(b, x, fy, w, 3);
                    }
                }
                TextRenderer.DrawText(g, h.text, Font, h.bounds, sel ? h.headerForeColor2 : h.headerForeColor1,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                x += w + 1;
            }
        }
    }

    /// <summary>
    /// Tab control of the ribbon: a PartnerTabHeader above the page of the selected tab. Pages
    /// added with isButton show only their menu (IShowMenuRibbonButton) and never become the page.
    /// </summary>
    public class PartnerTab : UserControl, IUIAppColorSet
    {
        public PartnerTabHeader header;
        private Panel pagePanel;
        /// <summary>
        /// Maps each key to its page control; adding a page under a repeated key replaces the
        /// stored control.
        /// </summary>
        private Dictionary<string, Control> pages = new Dictionary<string, Control>();
        /// <summary>
        /// Color setting used for heads added later; ResetUI replaces it.
        /// </summary>
        private UIAPPSettingManager.UIAPPSetting colors = UIAPPSettingManager.Setting;

        public PartnerTab()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            pagePanel = new Panel();
            pagePanel.Dock = DockStyle.Fill;
            header = new PartnerTabHeader();
            header.Dock = DockStyle.Top;
            header.IndexChanged += Header_IndexChanged;
            Controls.Add(pagePanel);
            Controls.Add(header);
        }

        public void AddPage(string key, string name, Control ctrl, bool isButton = false)
        {
            // Button pages are stored too, though never put in the panel, so Header_IndexChanged
            // can find their menu by key.
            pages[key] = ctrl;
            header.headers.Add(key, name, Color.Transparent, Color.Transparent, Color.White, Color.White, Color.Black, Color.Black, isButton);
            SetHeadColors(header.headers[key], colors);
            // Normal pages start hidden; one becomes visible only when its tab is selected.
            if (!isButton && ctrl != null)
            {
                ctrl.Dock = DockStyle.Fill;
                ctrl.Visible = false;
                pagePanel.Controls.Add(ctrl);
            }
        }

        public void SelectPage(int index)
        {
            header.SelectTab(index);
        }

        /// <summary>Page control registered under key, or null.</summary>
        public Control GetPage(string key)
        {
            Control c;
            return pages.TryGetValue(key, out c) ? c : null;
        }

        private void Header_IndexChanged(object sender, PartnerTabIndexChangedEventArgs e)
        {
            // Menu requests end here and never change the shown page. A page that is not an
            // IShowMenuRibbonButton, or that has no menu, ignores the request.
            if (e.isShowMenu)
            {
                IShowMenuRibbonButton m = GetPage(header.headers[e.showMenuIndex].key) as IShowMenuRibbonButton;
                if (m != null && m.GetMenu() != null)
                {
                    m.GetMenu().Show(header, e.showMenuX, e.showMenuY);
                }
                return;
            }
            // Hides every other page in the panel; if the selected key maps to a null control, no
            // page is shown.
            Control show = GetPage(header.headers[e.newIndex].key);
            foreach (Control c in pagePanel.Controls)
            {
                if (c != show) c.Visible = false;
            }
            if (show != null)
            {
                show.Visible = true;
                show.BringToFront();
            }
        }

        private void SetHeadColors(PartnerTabHead h, UIAPPSettingManager.UIAPPSetting setting)
        {
            // Unselected heads take title colors in Ribbon style and control colors otherwise.
            // Selected heads always use the back color, and only selected or hovered heads get a
            // visible flag color.
            if (header.style == PartnerTabHeaderStyle.Ribbon)
            {
                h.headerBackColor1 = setting.titleColor;
                h.headerForeColor1 = setting.titleForeColor;
            }
            else
            {
                h.headerBackColor1 = setting.controlColor;
                h.headerForeColor1 = setting.foreColor;
            }
            h.headerBackColor2 = setting.backColor;
            h.headerForeColor2 = setting.foreColor;
            h.headerFlagColor1 = Color.Transparent;
            h.headerFlagColor2 = setting.buttonMouseDownColor;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            colors = setting;
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            header.BackColor = header.style == PartnerTabHeaderStyle.Ribbon ? setting.titleColor : setting.controlColor;
            // Ribbon heads use a 10 pt font, all others 9 pt.
            header.Font = new Font(setting.fontName, header.style == PartnerTabHeaderStyle.Ribbon ? 10f : 9f);
            foreach (PartnerTabHead h in header.headers)
            {
                SetHeadColors(h, setting);
            }
            // firstButton is recolored only if it implements IUIAppColorSet.
            IUIAppColorSet fb = header.firstButton as IUIAppColorSet;
            if (fb != null) fb.ResetUI(setting);
            header.Invalidate();
        }
    }
}
