/*
 * Builds a tab control from a PartnerTabHeader docked at the top and a scrolling panel filling the
 * rest. Each added page goes into that panel hidden. When the header reports an index change, the
 * page at the new index is shown, the others are hidden, and SelectedChanged is raised. Pages are
 * matched to tabs by position, and SelectedIndex is read straight from the header. ResetUI
 * recolours the tabs from the UI setting.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner.UI.PartnerControl;

namespace neoXPartner
{
    /// <summary>
    /// Flat tab control of the property panels: a PartnerTabHeader above the selected page.
    /// AddTab moves the given control into the page area (isFill docks it to fill the area).
    /// </summary>
    public class PartnerTabControl : UserControl, IUIAppColorSet
    {
        private PartnerTabHeader header = new PartnerTabHeader();
        private Panel pagePanel = new Panel();
        private List<Control> pages = new List<Control>();
        public event EventHandler SelectedChanged;

        public PartnerTabControl()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            pagePanel.Dock = DockStyle.Fill;
            pagePanel.AutoScroll = true;
            header.Dock = DockStyle.Top;
            header.style = PartnerTabHeaderStyle.Std;
            header.Init();
            header.IndexChanged += Header_IndexChanged;
            // The Fill panel is added before the Top header, so the header docks first and the
            // page panel fills only the area below it.
            Controls.Add(pagePanel);
            Controls.Add(header);
        }

        public int SelectedIndex
        {
            get { return header.SelectedIndex; }
        }

        public void AddTab(string text, Control page, bool isFill)
        {
            // The key is the page's position before it is added. The first tab gets key "0" and
            // the second gets "1", matching its index in pages.
            header.headers.Add(pages.Count.ToString(), text, Color.Transparent, Color.SteelBlue, SystemColors.Control, Color.White, Color.Black, Color.Black);
            pages.Add(page);
            if (isFill) page.Dock = DockStyle.Fill;
            page.Visible = false;
            pagePanel.Controls.Add(page);
            // Only the first page added is selected automatically; later pages stay hidden until
            // their tab is chosen.
            if (pages.Count == 1) SelectTab(0);
        }

        public void SelectTab(int index)
        {
            // An out-of-range index falls back to the first tab; with three pages, SelectTab(5)
            // selects tab 0.
            if (index < 0 || index >= pages.Count) index = 0;
            if (pages.Count == 0) return;
            // Selecting the tab that is already current returns without calling the header.
            if (index == header.SelectedIndex) return;
            header.SelectTab(index);
        }

        private void Header_IndexChanged(object sender, PartnerTabIndexChangedEventArgs e)
        {
            // A change that only opens a tab's menu leaves the visible page as it is and raises no
            // SelectedChanged.
            if (e.isShowMenu) return;
            for (int i = 0; i < pages.Count; i++)
            {
                pages[i].Visible = i == e.newIndex;
            }
            if (SelectedChanged != null) SelectedChanged(this, EventArgs.Empty);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            header.BackColor = setting.backColor;
            foreach (PartnerTabHead h in header.headers)
            {
                h.headerBackColor1 = setting.controlColor;
                h.headerForeColor1 = setting.foreColor;
                h.headerBackColor2 = setting.backColor;
                h.headerForeColor2 = setting.foreColor;
                h.headerFlagColor2 = setting.buttonMouseDownColor;
            }
            setting.SetFont(this);
            header.Font = Font;
            header.Invalidate();
        }
    }
}
