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
        private UI.PartnerControl.Ribbon.FileMenuNewControl newControl = new UI.PartnerControl.Ribbon.FileMenuNewControl();
        private FileMenuImportControl importControl = new FileMenuImportControl();
        private FileMenuOutportControl outportControl = new FileMenuOutportControl();
        private RecentFileListUI openControl = new RecentFileListUI() { Size = new Size(600, 400) };

        public PartnerTabHeaderFirstButtonBar()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            Text = "メニュー";
            // The menu is closed as a panel button is pressed, so that it holds no keyboard while the command's dialogs are open.
            foreach (Control panel in new Control[] { newControl, importControl, outportControl })
                foreach (Control c in panel.Controls) c.MouseDown += (s, e) => menu.Close();
            openControl.OpenRecentFile += (s, e) =>
            {
                menu.Close();
                MainFormNeoX.GetForm().method.fileEdit.OpenFileByOpenFileDialog(e.FileName);
            };
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            PartnerTabHeader header = Parent as PartnerTabHeader;
            PartnerTab tab = header == null ? null : header.Parent as PartnerTab;
            if (tab == null) return;
            menu.Items.Clear();
            // The file menu: new, open (recent files), import and export panels, each as a drop-down of its own.
            newControl.SetButtomEnable();
            openControl.SetFileList(RecentFileList.GetFiles());
            importControl.SetButtomEnable();
            outportControl.SetButtomEnable();
            AddPanel("新規作成", newControl);
            AddPanel("開く", openControl);
            AddPanel("インポート", importControl);
            AddPanel("エクスポート", outportControl);
            menu.Items.Add(new ToolStripMenuItem("文書保護", null, (s, ev) => MainFormNeoX.GetForm().method.fileEdit.SetPassword()));
            menu.Items.Add(new ToolStripMenuItem("データ互換性情報", null, (s, ev) => MainFormNeoX.GetForm().method.fileEdit.ShowDataVersion()));
            menu.Items.Add(new ToolStripSeparator());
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

        private void AddPanel(string text, Control panel)
        {
            ToolStripDropDown dd = new ToolStripDropDown();
            dd.Items.Add(new ToolStripControlHost(panel) { AutoSize = false, Size = panel.Size });
            menu.Items.Add(new ToolStripMenuItem(text) { DropDown = dd });
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.buttonMouseDownColor;
            ForeColor = setting.titleForeColor;
            FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            setting.SetContexStripMenu(menu);
            openControl.ResetUI(setting);
            setting.SetFont(this);
        }
    }
}
