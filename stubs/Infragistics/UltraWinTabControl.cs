// Stand-in for the Infragistics WinForms controls: UltraTabControl built on TabControl (keyed tabs, hiding, moving, appearances).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabControl
{
    public enum ViewStyle { Default, Office2010 }

    public class SelectedTabChangingEventArgs : CancelEventArgs
    {
        public SelectedTabChangingEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; }
    }

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; }
    }

    public class TabMovedEventArgs : EventArgs
    {
        public TabMovedEventArgs(UltraTab tab) { Tab = tab; }
        public UltraTab Tab { get; }
    }

    public delegate void SelectedTabChangingEventHandler(object sender, SelectedTabChangingEventArgs e);
    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);
    public delegate void TabMovedEventHandler(object sender, TabMovedEventArgs e);

    public class UltraTabPageControl : TabPage
    {
        internal UltraTab Tab;
    }

    // Holds controls shown on every tab; the tab control keeps it but shows no tab for it.
    public class UltraTabSharedControlsPage : Panel { }

    public class UltraTab
    {
        internal UltraTabControl owner;
        private UltraTabPageControl page;
        private string text;
        private bool visible = true;
        private Appearance appearance, selectedAppearance;

        public string Key { get; set; }

        public string Text
        {
            get { return text; }
            set { text = value; if (page != null) page.Text = value ?? ""; }
        }

        public UltraTabPageControl TabPage
        {
            get { return page; }
            set { page = value; if (page != null) { page.Tab = this; if (text != null) page.Text = text; } }
        }

        public bool Visible
        {
            get { return visible; }
            set { if (visible != value) { visible = value; owner?.ShowTab(this); } }
        }

        public int VisibleIndex
        {
            get { return owner == null || page == null ? -1 : owner.TabPages.IndexOf(page); }
            set { owner?.MoveTab(this, value); }
        }

        public Appearance Appearance { get { return appearance ?? (appearance = owner?.Watched(new Appearance()) ?? new Appearance()); } }
        public Appearance SelectedAppearance { get { return selectedAppearance ?? (selectedAppearance = owner?.Watched(new Appearance()) ?? new Appearance()); } }
        internal Appearance AppearanceOrNull { get { return appearance; } }
        internal Appearance SelectedAppearanceOrNull { get { return selectedAppearance; } }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly UltraTabControl owner;
        private readonly List<UltraTab> tabs = new List<UltraTab>();
        internal UltraTabsCollection(UltraTabControl owner) { this.owner = owner; }

        public int Count { get { return tabs.Count; } }
        public UltraTab this[int index] { get { return tabs[index]; } }
        public UltraTab this[string key] { get { return tabs.Find(t => t.Key == key); } }
        internal int IndexOf(UltraTab tab) { return tabs.IndexOf(tab); }

        public UltraTab Add(string key, string text)
        {
            UltraTab t = new UltraTab { Key = key };
            t.TabPage = new UltraTabPageControl();
            t.Text = text;
            AddTab(t);
            return t;
        }

        public void AddRange(UltraTab[] items) { foreach (UltraTab t in items) AddTab(t); }

        private void AddTab(UltraTab t)
        {
            t.owner = owner;
            tabs.Add(t);
            if (t.TabPage == null) t.TabPage = new UltraTabPageControl();
            owner.ShowTab(t);
        }

        public void RemoveAt(int index)
        {
            UltraTab t = tabs[index];
            tabs.RemoveAt(index);
            owner.Quietly(() => owner.TabPages.Remove(t.TabPage));
            t.owner = null;
        }

        public IEnumerator<UltraTab> GetEnumerator() { return tabs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class UltraTabControl : TabControl, ISupportInitialize
    {
        private readonly UltraTabsCollection tabs;
        private Appearance appearance, selectedTabAppearance, activeTabAppearance, tabHeaderAreaAppearance;
        private int quiet;
        // The page pressed and where: Mono scrolls the strip between mouse-down and mouse-up, so indexes and places
        // shift under the pointer; only a press that moved further than a drag does moves a tab.
        private TabPage dragPage;
        private Point dragStart;

        public UltraTabControl()
        {
            tabs = new UltraTabsCollection(this);
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        public UltraTabsCollection Tabs { get { return tabs; } }
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }

        public new UltraTab SelectedTab
        {
            get { return TabOf(base.SelectedTab); }
            set { if (value != null && value.TabPage != null && TabPages.Contains(value.TabPage)) base.SelectedTab = value.TabPage; }
        }
        public bool AllowTabMoving { get; set; }
        /// <summary>
        /// OnDrawItem draws tabs from the appearances alone and reads none of ViewStyle,
        /// ShowTabListButton, ShowPartialTabs or SupportThemes, while Infragistics changes the tab
        /// strip's look and buttons by them.
        /// </summary>
        public ViewStyle ViewStyle { get; set; }
        public DefaultableBoolean ShowTabListButton { get; set; }
        public DefaultableBoolean ShowPartialTabs { get; set; }
        public bool SupportThemes { get; set; }

        public new Appearance Appearance { get { return appearance ?? (appearance = Watched(new Appearance())); } }
        public Appearance SelectedTabAppearance { get { return selectedTabAppearance ?? (selectedTabAppearance = Watched(new Appearance())); } }
        public Appearance ActiveTabAppearance { get { return activeTabAppearance ?? (activeTabAppearance = Watched(new Appearance())); } }
        public Appearance TabHeaderAreaAppearance { get { return tabHeaderAreaAppearance ?? (tabHeaderAreaAppearance = Watched(new Appearance())); } }

        public event SelectedTabChangingEventHandler SelectedTabChanging;
        public event SelectedTabChangedEventHandler SelectedTabChanged;
        public event TabMovedEventHandler TabMoved;

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }

        internal Appearance Watched(Appearance a)
        {
            a.Changed += (s, e) => Invalidate();
            return a;
        }

        internal void Quietly(Action a)
        {
            UltraTab sel = TabOf(base.SelectedTab);
            quiet++;
            try { a(); }
            finally { quiet--; }
            if (sel != null && sel.Visible && TabPages.Contains(sel.TabPage) && base.SelectedTab != sel.TabPage) { quiet++; try { base.SelectedTab = sel.TabPage; } finally { quiet--; } }
            // Mono leaves the page hidden that comes to the selected place when the selected one is taken out.
            if (base.SelectedTab != null && !base.SelectedTab.Visible) base.SelectedTab.Show();
        }

        private static UltraTab TabOf(TabPage page) { return (page as UltraTabPageControl)?.Tab; }

        // Puts a visible tab's page among the shown pages after the visible tabs before it, or takes a hidden one out.
        internal void ShowTab(UltraTab t)
        {
            TabPage p = t.TabPage;
            if (p == null) return;
            if (!t.Visible) { if (TabPages.Contains(p)) Quietly(() => TabPages.Remove(p)); return; }
            if (TabPages.Contains(p)) return;
            int pos = 0, idx = tabs.IndexOf(t);
            for (int i = 0; i < idx; i++) if (tabs[i].Visible && TabPages.Contains(tabs[i].TabPage)) pos++;
            bool first = TabPages.Count == 0;
            Quietly(() => TabPages.Insert(Math.Min(pos, TabPages.Count), p));
            if (first) OnSelectedIndexChanged(EventArgs.Empty);
        }

        internal void MoveTab(UltraTab t, int index)
        {
            TabPage p = t.TabPage;
            int cur = TabPages.IndexOf(p);
            if (cur < 0) return;
            int to = Math.Max(0, Math.Min(index, TabPages.Count - 1));
            if (to == cur) return;
            Quietly(() => { TabPages.Remove(p); TabPages.Insert(to, p); });
        }

        protected override Control.ControlCollection CreateControlsInstance() { return new TabControls(this); }

        private class TabControls : TabControl.ControlCollection
        {
            public TabControls(UltraTabControl owner) : base(owner) { }
            /// <summary>
            /// A shared controls page passed to Add is dropped here and never becomes a child of
            /// the tab control, whereas Infragistics keeps it in the control and shows its controls
            /// on every tab.
            /// </summary>
            public override void Add(Control value) { if (!(value is UltraTabSharedControlsPage)) base.Add(value); }
        }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            base.OnSelecting(e);
            if (quiet > 0 || e.Cancel || SelectedTabChanging == null) return;
            SelectedTabChangingEventArgs a = new SelectedTabChangingEventArgs(TabOf(e.TabPage));
            SelectedTabChanging(this, a);
            e.Cancel = a.Cancel;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (quiet > 0) return;
            SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(TabOf(base.SelectedTab)));
        }

        private int TabAt(Point p)
        {
            for (int i = 0; i < TabCount; i++) if (GetTabRect(i).Contains(p)) return i;
            return -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            int at = e.Button == MouseButtons.Left && AllowTabMoving ? TabAt(e.Location) : -1;
            dragPage = at < 0 ? null : TabPages[at];
            dragStart = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            int from = dragPage == null ? -1 : TabPages.IndexOf(dragPage);
            dragPage = null;
            if (from < 0 || !AllowTabMoving) return;
            Size drag = SystemInformation.DragSize;
            if (Math.Abs(e.X - dragStart.X) <= drag.Width && Math.Abs(e.Y - dragStart.Y) <= drag.Height) return;
            int to = TabAt(e.Location);
            if (to < 0 || to == from) return;
            UltraTab t = TabOf(TabPages[from]);
            if (t == null) return;
            MoveTab(t, to);
            base.SelectedTab = t.TabPage;
            TabMoved?.Invoke(this, new TabMovedEventArgs(t));
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (e.Index < 0 || e.Index >= TabCount) return;
            TabPage page = TabPages[e.Index];
            UltraTab t = TabOf(page);
            bool sel = e.Index == SelectedIndex;
            Color back = SystemColors.Control, fore = ForeColor;
            Font font = Font;
            List<Appearance> chain = new List<Appearance> { appearance, t?.AppearanceOrNull };
            if (sel) chain.AddRange(new[] { selectedTabAppearance, activeTabAppearance, t?.SelectedAppearanceOrNull });
            foreach (Appearance a in chain)
            {
                if (a == null) continue;
                if (!a.BackColor.IsEmpty) back = a.BackColor;
                if (!a.ForeColor.IsEmpty) fore = a.ForeColor;
                font = a.FontData.Resolve(font) ?? font;
            }
            using (SolidBrush b = new SolidBrush(back)) e.Graphics.FillRectangle(b, e.Bounds);
            if (appearance != null && !appearance.BorderColor.IsEmpty)
                using (Pen pen = new Pen(appearance.BorderColor)) e.Graphics.DrawRectangle(pen, e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1);
            TextRenderer.DrawText(e.Graphics, page.Text, font, e.Bounds, fore, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
        }
    }
}
