using System;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner.UI.PartnerControl;

namespace neoXPartner
{
    /// <summary>
    /// Button at the left end of the ribbon's tab strip. It opens a menu with one entry per tab;
    /// each entry drops down that tab's own menu (IShowMenuRibbonButton), so every ribbon command
    /// can also be reached as a classic menu.
    /// </summary>
    public class PartnerTabHeaderFirstButtonBar : Button, IUIAppColorSet
    {
        private ContextMenuStrip menu = new ContextMenuStrip();

        public PartnerTabHeaderFirstButtonBar()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            Text = "メニュー";
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            PartnerTabHeader header = Parent as PartnerTabHeader;
            PartnerTab tab = header == null ? null : header.Parent as PartnerTab;
            if (tab == null) return;
            menu.Items.Clear();
            foreach (PartnerTabHead h in header.headers)
            {
                IShowMenuRibbonButton m = tab.GetPage(h.key) as IShowMenuRibbonButton;
                if (m == null || m.GetMenu() == null) continue;
                ToolStripMenuItem item = new ToolStripMenuItem(h.text);
                item.DropDown = m.GetMenu();
                menu.Items.Add(item);
            }
            menu.Show(this, 0, Height);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.buttonMouseDownColor;
            ForeColor = setting.titleForeColor;
            FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            setting.SetContexStripMenu(menu);
            setting.SetFont(this);
        }
    }
}
