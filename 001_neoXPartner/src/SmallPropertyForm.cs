/*
 * Hosts one property control in a scrollable panel. Replacing the control clears the panel and
 * resizes the window to fit, and closing by the user only hides the form so it can be shown again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 項目のプロパティパネルを小さなウィンドウに載せて表示するフォーム
    /// </summary>
    public class SmallPropertyForm : Form, IUIAppColorSet
    {
        private Panel proCtrlPanel;

        public SmallPropertyForm()
        {
            InitializeComponent();
        }

        public Control GetPropertyControl()
        {
            // Null when no control has been set yet.
            return proCtrlPanel.Controls.Count > 0 ? proCtrlPanel.Controls[0] : null;
        }

        /// <summary>
        /// 表示するプロパティパネルを差し替える
        /// </summary>
        public void SetPropertyControl(Control c)
        {
            ICheckPropertyData chk = c as ICheckPropertyData;
            // The read-only UI is applied even when c is already shown, because it happens before
            // the early return.
            if (chk != null) chk.SetReadOnlyUI();
            if (GetPropertyControl() == c) return;
            proCtrlPanel.Controls.Clear();
            c.Left = 0;
            c.Top = 0;
            proCtrlPanel.Controls.Add(c);
            // Example: a 900x600 control gives min(900 + scrollbar width, 840) by min(600, 520),
            // which is 840x520; the panel's AutoScroll covers the rest.
            ClientSize = new Size(Math.Min(c.Width + SystemInformation.VerticalScrollBarWidth, 840), Math.Min(c.Height, 520));
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            proCtrlPanel = new Panel { AutoScroll = true, Dock = DockStyle.Fill };
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(420, 360);
            Controls.Add(proCtrlPanel);
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Name = "SmallPropertyForm";
            Text = "プロパティ";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
            // 閉じるボタンでは隠すだけ（載せているパネルは LayoutControl のもので、次の選択でまた使う）
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }
    }
}
