/*
 * Builds a ribbon strip of fixed-size icon buttons for printer communication, each forwarding its
 * click to the main form's communication or preset methods. The constructor must call
 * InitializeComponent before Init, because Init adds items to contextMenuStrip1 and sets the
 * strip's colours, and that strip is only created in InitializeComponent. Init creates the
 * buttons, fills a context menu that reuses the same click handlers, lays the buttons out in a
 * row, and applies the current appearance setting. The control also registers itself with
 * UIAPPSettingManager, and GetMenu hands the same context menu out to callers.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class com : UserControl, IUIAppColorSet, IShowMenuRibbonButton
    {
        public com()
        {
            // Double buffering, together with painting only in WM_PAINT, reduces flicker, and
            // ResizeRedraw repaints the whole control whenever it is resized.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            Init();
            // Registration happens last, so the control reaches UIAPPSettingManager with its
            // buttons and menu already built.
            UIAPPSettingManager.AddControl(this);
        }

        private void com_Load(object sender, EventArgs e)
        {
            ResetRibbonButton();
        }

        private void Init()
        {
            // The ftp button gets images and appearance like the others but is created hidden, has
            // no click handler, and is left out of ResetLoc and the context menu.
            ftpButton = AddButton(RibbonRes.com_ftp);
            ftpButton.Image = UIImageRes.ui_cloud;
            ftpButton.enableImage = UIImageRes.ui_cloud;
            ftpButton.disableImage = UIImageRes.ui_cloud_dis;
            ftpButton.Visible = false;
            portbutton = AddButton(RibbonRes.com_port);
            portbutton.Image = UIImageRes.ui_port;
            portbutton.enableImage = UIImageRes.ui_port;
            portbutton.disableImage = UIImageRes.ui_port_dis;
            portbutton.Click += new EventHandler(portbutton_Click);
            sendButton = AddButton(RibbonRes.com_sendDataEx);
            sendButton.Image = UIImageRes.ui_sendData;
            sendButton.enableImage = UIImageRes.ui_sendData;
            sendButton.disableImage = UIImageRes.ui_sendData_dis;
            sendButton.Click += new EventHandler(sendButton_Click);

            getButton = AddButton(RibbonRes.com_getData);
            getButton.Image = UIImageRes.ui_getData;
            getButton.enableImage = UIImageRes.ui_getData;
            getButton.disableImage = UIImageRes.ui_getData_dis;
            getButton.Click += new EventHandler(GetButton_Click);
            getLogButton = AddButton(RibbonRes.com_getLog);
            getLogButton.Image = UIImageRes.ui_printLog;
            getLogButton.enableImage = UIImageRes.ui_printLog;
            getLogButton.disableImage = UIImageRes.ui_printLog_dis;
            getLogButton.Click += new EventHandler(GetLogButton_Click);
            presetPrintButton = AddButton(RibbonRes.com_onlinePrint);
            presetPrintButton.Image = UIImageRes.ui_onlinePrintEx;
            presetPrintButton.enableImage = UIImageRes.ui_onlinePrintEx;
            presetPrintButton.disableImage = UIImageRes.ui_onlinePrintEx_dis;
            presetPrintButton.Click += new EventHandler(presetPrintButton_Click);
            powerPrintButton = AddButton(RibbonRes.com_onlienPrintPower);
            powerPrintButton.Image = UIImageRes.ui_powerOnlinePrintEx;
            powerPrintButton.enableImage = UIImageRes.ui_powerOnlinePrintEx;
            powerPrintButton.disableImage = UIImageRes.ui_powerOnlinePrintEx_dis;
            powerPrintButton.Click += new EventHandler(PowerPrintButton_Click);
            printInfoButton = AddButton(RibbonRes.com_printerInfo);
            printInfoButton.Image = UIImageRes.ui_printerInfo;
            printInfoButton.enableImage = UIImageRes.ui_printerInfo;
            printInfoButton.disableImage = UIImageRes.ui_printerInfo_dis;
            printInfoButton.Click += new EventHandler(PrintInfoButton_Click);
            // The buttons must exist before ResetLoc, which reads their Right and Bottom edges,
            // and before ResetUI, which styles each button field.
            InitMenu();
            ResetLoc();
            ResetUI(UIAPPSettingManager.Setting);
        }
        private void InitMenu()
        {
            // Clearing first means a repeated call rebuilds the menu instead of appending
            // duplicate items.
            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.com_port, UIImageRes.ui_port, portbutton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.com_printerInfo, UIImageRes.ui_printerInfo, PrintInfoButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.com_onlinePrint, UIImageRes.ui_onlinePrintEx, presetPrintButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.com_onlienPrintPower, UIImageRes.ui_powerOnlinePrintEx, PowerPrintButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.com_getLog, UIImageRes.ui_printLog, GetLogButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.com_sendData, UIImageRes.ui_sendData, sendButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.com_getData, UIImageRes.ui_getData, GetButton_Click);
        }

        /// <summary>
        /// Each button is 36 by 36 and is added to this control's Controls at the default position,
        /// and ResetLoc places it afterwards; the text passed in becomes the tooltip, not a
        /// caption.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            PartnerToolsButton pb = new PartnerToolsButton();
            pb.Width = 36;
            pb.Height = 36;
            pb.toolTipText = toolTipText;
            this.Controls.Add(pb);
            return pb;
        }
        public void ResetRibbonButton()
        {

        }

        /// <summary>
        /// Buttons are chained left to right with no gaps, each Left taken from the previous Right,
        /// in an order that differs from their creation order. With a 3-pixel margin and 36-pixel
        /// buttons, port spans 3 to 39, printInfo 39 to 75, preset 75 to 111, power 111 to 147,
        /// getLog 147 to 183, send 183 to 219 and get 219 to 255.
        /// </summary>
        private void ResetLoc()
        {
            int space = 3;
            portbutton.Left = space;
            portbutton.Top = space;

            printInfoButton.Top = space;
            printInfoButton.Left = portbutton.Right;

            presetPrintButton.Top = space;
            presetPrintButton.Left = printInfoButton.Right;

            powerPrintButton.Top = space;
            powerPrintButton.Left = presetPrintButton.Right;

            getLogButton.Top = space;
            getLogButton.Left = powerPrintButton.Right;

            sendButton.Top = space;
            sendButton.Left = getLogButton.Right;

            getButton.Top = space;
            getButton.Left = sendButton.Right;

            // A 3-pixel underline bar spans the whole button row. Tracing the widths above gives
            // Width 255 minus 3, so 252, and Top 3 plus 36 plus 3, so 42.
            Panel panel = new Panel();
            panel.BackColor = PartnerRibbon.buttonGroupColors[0];
            panel.Height = 3;
            panel.Width = getButton.Right - portbutton.Left;
            panel.Top = getButton.Bottom + 3;
            panel.Left = portbutton.Left;
            this.Controls.Add(panel);
        }
        private void installAppButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.com.InstallApp();
        }

        private void portbutton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().method.com.SetPort(MainFormNeoX.GetForm());
        }
        private void sendButton_Click(object sender, EventArgs e)
        {
            // Layout selections are hidden, and free-size and free-barcode editing is reset,
            // before the send, so that editing state is settled before SendAllData runs.
            MainFormNeoX frm = MainFormNeoX.GetForm();
            frm.GetLayoutControl().HideAllSelectLayout();
            frm.ResetFreeSizeAndFreeBarcodeEdit(true);
            // The flag is true only when Alt alone is held, because the comparison is exact;
            // holding Alt with Shift or Ctrl passes false.
            frm.method.com.SendAllData(ModifierKeys == Keys.Alt);
        }
        private void presetPrintButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            frm.GetLayoutControl().HideAllSelectLayout();
            frm.method.com.OnlinePrintSinglePreset();
        }
        private void PrintInfoButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            frm.GetLayoutControl().HideAllSelectLayout();
            frm.method.com.GetPrinterInfo(frm);
        }
        private void PowerPrintButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            frm.GetLayoutControl().HideAllSelectLayout();
            // Unlike the other buttons, this one opens preset management on method.presetEdit,
            // passing true, rather than calling a method on method.com.
            frm.method.presetEdit.ManagerPreset(true);
        }
        private void GetLogButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            frm.GetLayoutControl().HideAllSelectLayout();
            frm.method.com.GetPrinterLog();
        }
        private void GetButton_Click(object sender, EventArgs e)
        {
            // This handler goes straight to GetPrinterData without first hiding layout selections.
            MainFormNeoX.GetForm().method.com.GetPrinterData();
        }


        /// <summary>
        /// Init applies this once with UIAPPSettingManager.Setting; the fonts and colours then come
        /// from the setting passed in. Styling includes the hidden ftp button and the context menu,
        /// so all buttons share one look.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(portbutton);
            setting.SetToolsButtonAppearance(ftpButton);
            setting.SetToolsButtonAppearance(printInfoButton);
            setting.SetToolsButtonAppearance(presetPrintButton);
            setting.SetToolsButtonAppearance(powerPrintButton);
            setting.SetToolsButtonAppearance(getLogButton);
            setting.SetToolsButtonAppearance(sendButton);
            setting.SetToolsButtonAppearance(getButton);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {

        }

        /// <summary>
        /// The same strip instance is returned each time, so items added by a caller show up in
        /// this control's menu too.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip1;
        }
    }
}
