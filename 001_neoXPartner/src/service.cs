/*
 * Ribbon tab with two tool buttons and a matching context menu for the printer's maintenance log.
 * The fetch button passes the request straight to the main form's communication object. The add
 * button first collects a management id and summary in AddMaintLogForm and sends them only when
 * that dialog ends with OK. The buttons and the menu items share the same click handlers, and
 * ResetUI applies the app's colours and font to all of them.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner.UI.PartnerControl;
using neoXPartner.UI.PartnerControl.Ribbon;

namespace neoXPartner
{
    /// <summary>
    /// Ribbon tab "業務" (service edition): reads the maintenance log from the printer and shows it,
    /// and adds a record (management id and summary) to it.
    /// </summary>
    public class service : UserControl, IUIAppColorSet, IShowMenuRibbonButton
    {
        /// <summary>
        /// Owns the context menu, so Dispose releases the menu along with this container.
        /// </summary>
        private IContainer components = new Container();
        private ContextMenuStrip contextMenuStrip1;
        private PartnerToolsButton getMaintLogButton;
        private PartnerToolsButton setMaintLogButton;

        public service()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            contextMenuStrip1 = new ContextMenuStrip(components);
            Name = "service";
            Size = new Size(1207, 85);

            getMaintLogButton = new PartnerToolsButton();
            getMaintLogButton.Width = 36;
            getMaintLogButton.Height = 36;
            getMaintLogButton.Top = 3;
            getMaintLogButton.Left = 3;
            getMaintLogButton.toolTipText = RibbonRes.pro_getMaintLog;
            getMaintLogButton.Image = UIImageRes.ui_getMaintLogs;
            getMaintLogButton.enableImage = UIImageRes.ui_getMaintLogs;
            getMaintLogButton.disableImage = UIImageRes.ui_getMaintLogs_dis;
            getMaintLogButton.Click += getMaintLogButton_Click;
            Controls.Add(getMaintLogButton);

            setMaintLogButton = new PartnerToolsButton();
            setMaintLogButton.Width = 36;
            setMaintLogButton.Height = 36;
            setMaintLogButton.Top = 3;
            // The second button starts where the first ends: left 3 plus width 36 places it at 39.
            setMaintLogButton.Left = getMaintLogButton.Right;
            setMaintLogButton.toolTipText = RibbonRes.pro_setMaintLog;
            setMaintLogButton.Image = UIImageRes.ui_getMaintLog_2;
            setMaintLogButton.enableImage = UIImageRes.ui_getMaintLog_2;
            setMaintLogButton.disableImage = UIImageRes.ui_getMaintLog_2_dis;
            setMaintLogButton.Click += setMaintLogButton_Click;
            Controls.Add(setMaintLogButton);

            // A 3-pixel bar in the first button-group colour runs under both buttons: 75 − 3 = 72
            // pixels wide, at 39 + 3 = 42 from the top.
            Panel panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[0];
            panel.Height = 3;
            panel.Width = setMaintLogButton.Right - getMaintLogButton.Left;
            panel.Top = getMaintLogButton.Bottom + 3;
            panel.Left = getMaintLogButton.Left;
            Controls.Add(panel);

            // The menu items reuse the button handlers, so both paths behave the same way.
            contextMenuStrip1.Items.Add(RibbonRes.pro_getMaintLog, UIImageRes.ui_getMaintLogs, getMaintLogButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.pro_setMaintLog, UIImageRes.ui_getMaintLog_2, setMaintLogButton_Click);
            ResetUI(UIAPPSettingManager.Setting);
            // Registers the tab with UIAPPSettingManager after it has been styled once.
            UIAPPSettingManager.AddControl(this);
        }

        private void getMaintLogButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.com.GetMaintLog();
        }

        private void setMaintLogButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            using (AddMaintLogForm f = new AddMaintLogForm())
            {
                // The dialog is owned by the main form and is disposed by using whatever the
                // result; cancelling sends nothing.
                if (f.ShowDialog(frm) == DialogResult.OK)
                {
                    frm.method.com.AddMaintLog(f.Id, f.Summary, frm);
                }
            }
        }

        public ContextMenuStrip GetMenu()
        {
            // Returns the menu the constructor filled with the two button actions.
            return contextMenuStrip1;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(getMaintLogButton);
            setting.SetToolsButtonAppearance(setMaintLogButton);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
