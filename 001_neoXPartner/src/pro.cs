/*
 * Builds a small ribbon group of two developer tool buttons, screen capture and debug settings. It
 * also builds a context menu that offers the same two actions with the same handlers. The
 * constructor runs InitializeComponent, then Init, which creates the buttons, fills the menu, lays
 * everything out and styles it. Finally the constructor registers the control with
 * UIAPPSettingManager. Layout depends on the buttons already existing, so the order of steps in
 * Init matters.
 */
using neoXPartner.UI.PartnerControl;
using neoXPartner.UI.PartnerControl.Ribbon;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class pro : UserControl, IUIAppColorSet, IShowMenuRibbonButton
    {
        /// <summary>
        /// Created by InitializeComponent. InitMenu fills it, and GetMenu returns this same
        /// instance to callers.
        /// </summary>
        ContextMenuStrip contextMenuStrip1;
        private PartnerToolsButton screenCapButton = null;
        private PartnerToolsButton debugSettingButton = null;

        public pro()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            Init();
            UIAPPSettingManager.AddControl(this);
        }

        private void Init()
        {
            // AddButton sizes the button to 36 by 36 and adds it to Controls before returning it.
            screenCapButton = AddButton(RibbonRes.dev_screen);
            screenCapButton.Image = UIImageRes.ui_screenCap;
            screenCapButton.enableImage = UIImageRes.ui_screenCap;
            screenCapButton.disableImage = UIImageRes.ui_screenCap_dis;
            screenCapButton.Click += screenCapButton_Click;

            debugSettingButton = AddButton(RibbonRes.dev_setting);
            debugSettingButton.Image = UIImageRes.ui_debug_setting;
            debugSettingButton.enableImage = UIImageRes.ui_debug_setting;
            debugSettingButton.disableImage = UIImageRes.ui_debug_setting_dis;
            debugSettingButton.Click += DebugSettingButton_Click;

            InitMenu();
            // ResetLoc reads the button edges, so it must run after both buttons exist. ResetUI
            // comes last so it styles the finished buttons.
            ResetLoc();

            ResetUI(UIAPPSettingManager.Setting);
        }

        private void DebugSettingButton_Click(object sender, EventArgs e)
        {
            using DebugSettingForm form = new DebugSettingForm();
            form.ShowDialog(MainFormNeoX.GetForm());
        }

        private void InitMenu()
        {
            // Clearing first keeps repeated calls from duplicating the two items.
            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.dev_screen, UIImageRes.ui_screenCap, screenCapButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.dev_setting, UIImageRes.ui_debug_setting, DebugSettingButton_Click);
        }

        private void ResetLoc()
        {
            screenCapButton.Top = 3;
            screenCapButton.Left = 3;
            debugSettingButton.Top = 3;
            // The second button starts at the first one's right edge. With 36-pixel buttons, the
            // first spans 3 to 39 and the second 39 to 75.
            debugSettingButton.Left = screenCapButton.Right;

            // A 3-pixel strip in the first group color runs under both buttons, with width 75 - 3
            // = 72 and top 3 + 36 + 3 = 42.
            Panel panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[0];
            panel.Height = 3;
            panel.Width = debugSettingButton.Right - screenCapButton.Left;
            panel.Top = debugSettingButton.Bottom + 3;
            panel.Left = screenCapButton.Left;
            this.Controls.Add(panel);
        }

        private void screenCapButton_Click(object sender, EventArgs e)
        {
            // Sets the layout control as the next focus target and hides its selection before
            // capturing.
            screenCapButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();
            // The wait cursor covers the Adb.Screencap call and is reset when that call returns.
            this.Cursor = Cursors.WaitCursor;
            Adb.Screencap();
            this.Cursor = Cursors.Default;
        }

        private PartnerToolsButton AddButton(string toolTipText)
        {
            var button = new PartnerToolsButton();
            button.Width = 36;
            button.Height = 36;
            button.toolTipText = toolTipText;

            this.Controls.Add(button);
            return button;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(screenCapButton);
            setting.SetToolsButtonAppearance(debugSettingButton);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip1;
        }

        private void pro_Load(object sender, EventArgs e)
        {
            ResetRibbonButton();
        }
        public void ResetRibbonButton()
        {

        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {

        }
    }
}
