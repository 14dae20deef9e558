/*
 * Lets the user pick USB or LAN as the printer connection. Load reads the current choice from
 * ComSetting, and DoOk writes it back and saves it. For LAN, the selection button opens
 * SelectLanPrinter to choose an IP or MAC. Shown then starts a background loop that, about once a
 * second, looks up the printer through neoXServer and shows what it finds in the labels. lockObj
 * is taken around several updates to selPrinter, ip and mac, which that loop shares with the UI
 * thread. Closing the form clears isCheckPrinter, which ends the loop.
 */
using System;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using midaTra;
using static midaTra.neoXMySharp;
using Infragistics.Win.UltraWinTree;
using System.Threading.Tasks;

namespace neoXPartner
{
    public class PortSettingForm : CommonDialog, IUIAppColorSet
    {

        /// <summary>
        /// When true and LAN is already checked at Shown, the LAN printer selection dialog opens
        /// right away.
        /// </summary>
        public bool isSelEx = false;
        private Button cancelButton;
        private RadioButton usbRadioButton;
        private Button okButton;
        private RadioButton lanRadioButton;
        private Button selMacbutton;
        private Panel panel1;
        private Panel printerPanel;
        private Label iplabel;
        private Label maclabel;
        private Label nameLabel;
        private Label idlabel;
        private Label lanLabel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        /// <summary>
        /// Printer last returned by the selection dialog or the polling loop; null when nothing was
        /// found or when USB is chosen.
        /// </summary>
        private midaTra.neoXPrinter selPrinter = null;
        /// <summary>
        /// An empty ip together with a set mac means MAC mode, both in DoOk and in the polling
        /// loop.
        /// </summary>
        private string mac = "";
        private string ip = "";

        private object lockObj = new object();

        public PortSettingForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Labels are blanked and the LAN controls disabled first, then re-enabled only when the
        /// saved mode is LAN.
        /// </summary>
        private void PortSettingForm_Load(object sender, EventArgs e)
        {
            iplabel.Text = "";
            idlabel.Text = "";
            nameLabel.Text = "";
            maclabel.Text = "";
            selMacbutton.Enabled = false;
            printerPanel.Enabled = false;
            if (ComSetting.comType == PrinterComTypeEnum.USB)
            {
                usbRadioButton.Checked = true;
            }
            if (ComSetting.comType == PrinterComTypeEnum.Socket)
            {
                // A Socket setting whose socketSelect is neither MAC nor IP leaves both radio
                // buttons unchecked.
                if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.MAC)
                {
                    lanRadioButton.Checked = true;
                    printerPanel.Enabled = true;
                    mac = ComSetting.mac;
                }
                else if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
                {
                    lanRadioButton.Checked = true;
                    printerPanel.Enabled = true;
                    ip = ComSetting.ip;
                }
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DoOk();
        }


        /// <summary>
        /// If neither radio button is checked, ComSetting is written back unchanged. USB clears
        /// both addresses and resets socketSelect to IP.
        /// </summary>
        protected override void DoOk()
        {
            neoXServer server = neoXServer.GetServer();

            if (usbRadioButton.Checked)
            {
                ComSetting.comType = PrinterComTypeEnum.USB;
                ComSetting.ip = "";
                ComSetting.mac = "";
                ComSetting.socketSelect = ComSetting.SocketSelectEnum.IP;
            }
            if (lanRadioButton.Checked)
            {
                lock (lockObj)
                {
                    ComSetting.comType = PrinterComTypeEnum.Socket;
                    ComSetting.ip = ip;
                    ComSetting.mac = mac;
                    // For example, ip "" with mac set gives MAC mode, and any non-empty ip gives
                    // IP mode, even when mac is also set.
                    ComSetting.socketSelect = ip == "" ? ComSetting.SocketSelectEnum.MAC : ComSetting.SocketSelectEnum.IP;
                }
            }
            ComSetting.Write();
            DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetButtonAppearance(selMacbutton);
            setting.SetControls(this);
            setting.SetFont(this);
        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, so switching from USB to LAN also clears
        /// ip and mac. The loop then searches with an empty MAC until a printer is chosen.
        /// </summary>
        private void usbRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            lock (lockObj)
            {
                selPrinter = null;
                mac = "";
                ip = "";
            }
        }

        /// <summary>
        /// Keeps the printer panel and the selection button enabled exactly while LAN is checked.
        /// </summary>
        private void lanmacRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            printerPanel.Enabled = lanRadioButton.Checked;
            selMacbutton.Enabled = lanRadioButton.Checked;
        }

        /// <summary>
        /// ip and mac are copied to locals because GetPrinter takes them by ref. On cancel they
        /// come back unchanged, but selPrinter still becomes null.
        /// </summary>
        private void selMacbutton_Click(object sender, EventArgs e)
        {
            string ip = this.ip;
            string mac = this.mac;
            midaTra.neoXPrinter printer = GetPrinter(ref ip, ref mac);
            lock (lockObj)
            {
                selPrinter = printer;
            }
            this.ip = ip;
            this.mac = mac;
        }
        /// <summary>
        /// Non-null while the selection dialog is open; the polling loop skips its lookups during
        /// that time.
        /// </summary>
        SelectLanPrinter selForm = null;
        /// <summary>
        /// Returns a copy of the chosen printer on OK. The ref arguments are updated only on OK. On
        /// cancel or an exception it returns null and leaves them as they were; an exception is
        /// shown in an error message box.
        /// </summary>
        private midaTra.neoXPrinter GetPrinter(ref string ip, ref string mac)
        {
            try
            {
                using SelectLanPrinter form2 = new SelectLanPrinter();
                form2.ip = ip;
                form2.mac = mac;
                this.selForm = form2;
                if (form2.ShowDialog() == DialogResult.OK)
                {
                    if (form2.printer != null)
                    {
                        midaTra.neoXPrinter printer = form2.printer.Copy();
                        ip = form2.ip;
                        mac = form2.mac;
                        this.selForm = null;
                        return printer;
                    }
                    ip = form2.ip;
                    mac = form2.mac;
                    this.selForm = null;
                    return null;
                }
            }
            catch (Exception exception)
            {
                MessageBox.Show(this, exception.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.selForm = null;
            return null;
        }
        /// <summary>
        /// Loop condition of the background task started in Shown; only FormClosed sets it to
        /// false.
        /// </summary>
        private bool isCheckPrinter = true;

        private void PortSettingForm_Shown(object sender, EventArgs e)
        {
            if (isSelEx)
            {
                if (lanRadioButton.Checked)
                {
                    string ip = this.ip;
                    string mac = this.mac;
                    midaTra.neoXPrinter printer = GetPrinter(ref ip, ref mac);
                    lock (lockObj)
                    {
                        selPrinter = printer;
                    }
                    this.ip = ip;
                    this.mac = mac;
                }
            }
            // Runs on the thread pool and sleeps 1000 ms per pass, so lookups repeat about once a
            // second until isCheckPrinter is false.
            var t = Task.Run(() =>
            {
                while (isCheckPrinter)
                {
                    if (lanRadioButton.Checked)
                    {
                        if (selForm == null)
                        {
                            // An empty ip selects lookup by MAC, the same rule DoOk uses to choose
                            // MAC mode.
                            if (ip == "")
                            {
                                //MACから検索
                                midaTra.neoXPrinter p = neoXServer.GetServer().GetAPrinter(neoXPrinterType.MDH, "", mac);
                                // Only a returned printer with flag 1 counts as found. Otherwise
                                // selPrinter is cleared but mac is kept, so the MAC label still
                                // shows the configured value.
                                if (p != null && p.flag == 1)
                                {
                                    lock (lockObj)
                                    {
                                        selPrinter = p;
                                        // The stored mac is refreshed from the found printer, so
                                        // the next pass and DoOk use its value.
                                        mac = selPrinter.mac;
                                    }
                                }
                                else
                                {
                                    lock (lockObj)
                                    {
                                        selPrinter = null;
                                    }
                                }
                                lock (lockObj)
                                {
                                    SetLabels(selPrinter == null ? "" : selPrinter.address,
                                        selPrinter == null ? "" : selPrinter.printerId,
                                        selPrinter == null ? "" : selPrinter.name,
                                        mac);
                                }
                            }
                            else
                            {
                                //IPから検索
                                midaTra.neoXPrinter p = neoXServer.GetServer().GetAPrinter(neoXPrinterType.MDH, ip, "");
                                if (p != null && p.flag == 1)
                                {
                                    lock (lockObj)
                                    {
                                        selPrinter = p;
                                        // The stored ip is replaced by the address the server
                                        // reports for the found printer.
                                        ip = p.address;
                                    }
                                }
                                else
                                {
                                    lock (lockObj)
                                    {
                                        selPrinter = null;
                                    }
                                }
                                lock (lockObj)
                                {
                                    // The IP label shows the stored ip even when no printer was
                                    // found, while the other three labels are blanked.
                                    SetLabels(ip,
                                        selPrinter == null ? "" : selPrinter.printerId,
                                        selPrinter == null ? "" : selPrinter.name,
                                        selPrinter == null ? "" : selPrinter.mac);
                                }
                            }
                        }

                    }
                    else
                    {
                        // While LAN is unchecked, every pass clears all four labels.
                        SetLabels("", "", "", "");
                    }
                    Thread.Sleep(1000);
                }
            });
        }

        /// <summary>
        /// BeginInvoke queues the update on the UI thread and returns without waiting, so the
        /// background loop can call it.
        /// </summary>
        private void SetLabels(string ipText, string idText, string nameText, string macText)
        {
            BeginInvoke(new Action(() =>
            {
                iplabel.Text = ipText;
                idlabel.Text = idText;
                nameLabel.Text = nameText;
                maclabel.Text = macText;
            }));
        }

        /// <summary>
        /// The loop stops at its next condition check, up to about a second later.
        /// </summary>
        private void PortSettingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            isCheckPrinter = false;
        }

        #region Designer

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// components is disposed only on an explicit Dispose, not from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// このメソッドの内容をコード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            cancelButton = new System.Windows.Forms.Button();
            usbRadioButton = new System.Windows.Forms.RadioButton();
            okButton = new System.Windows.Forms.Button();
            lanRadioButton = new System.Windows.Forms.RadioButton();
            selMacbutton = new System.Windows.Forms.Button();
            panel1 = new System.Windows.Forms.Panel();
            lanLabel = new System.Windows.Forms.Label();
            printerPanel = new System.Windows.Forms.Panel();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            maclabel = new System.Windows.Forms.Label();
            nameLabel = new System.Windows.Forms.Label();
            idlabel = new System.Windows.Forms.Label();
            iplabel = new System.Windows.Forms.Label();
            panel1.SuspendLayout();
            printerPanel.SuspendLayout();
            SuspendLayout();
            // 
            // cancelButton
            // 
            cancelButton.Location = new System.Drawing.Point(235, 242);
            cancelButton.Margin = new System.Windows.Forms.Padding(4);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new System.Drawing.Size(88, 29);
            cancelButton.TabIndex = 0;
            cancelButton.Text = "キャンセル";
            cancelButton.UseVisualStyleBackColor = true;
            cancelButton.Click += new System.EventHandler(cancelButton_Click);
            // 
            // usbRadioButton
            // 
            usbRadioButton.AutoSize = true;
            usbRadioButton.Location = new System.Drawing.Point(28, 28);
            usbRadioButton.Margin = new System.Windows.Forms.Padding(4);
            usbRadioButton.Name = "usbRadioButton";
            usbRadioButton.Size = new System.Drawing.Size(50, 19);
            usbRadioButton.TabIndex = 1;
            usbRadioButton.TabStop = true;
            usbRadioButton.Text = "USB";
            usbRadioButton.UseVisualStyleBackColor = true;
            usbRadioButton.CheckedChanged += new System.EventHandler(usbRadioButton_CheckedChanged);
            // 
            // okButton
            // 
            okButton.Location = new System.Drawing.Point(140, 242);
            okButton.Margin = new System.Windows.Forms.Padding(4);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(88, 29);
            okButton.TabIndex = 4;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            okButton.Click += new System.EventHandler(okButton_Click);
            // 
            // lanRadioButton
            // 
            lanRadioButton.AutoSize = true;
            lanRadioButton.Location = new System.Drawing.Point(28, 55);
            lanRadioButton.Margin = new System.Windows.Forms.Padding(4);
            lanRadioButton.Name = "lanRadioButton";
            lanRadioButton.Size = new System.Drawing.Size(49, 19);
            lanRadioButton.TabIndex = 6;
            lanRadioButton.TabStop = true;
            lanRadioButton.Text = "LAN";
            lanRadioButton.UseVisualStyleBackColor = true;
            lanRadioButton.CheckedChanged += new System.EventHandler(lanmacRadioButton_CheckedChanged);
            // 
            // selMacbutton
            // 
            selMacbutton.Location = new System.Drawing.Point(322, 53);
            selMacbutton.Margin = new System.Windows.Forms.Padding(4);
            selMacbutton.Name = "selMacbutton";
            selMacbutton.Size = new System.Drawing.Size(78, 23);
            selMacbutton.TabIndex = 8;
            selMacbutton.Text = "指定";
            selMacbutton.UseVisualStyleBackColor = true;
            selMacbutton.Click += new System.EventHandler(selMacbutton_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(lanLabel);
            panel1.Controls.Add(printerPanel);
            panel1.Controls.Add(usbRadioButton);
            panel1.Controls.Add(selMacbutton);
            panel1.Controls.Add(lanRadioButton);
            panel1.Location = new System.Drawing.Point(12, 12);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(435, 213);
            panel1.TabIndex = 10;
            // 
            // lanLabel
            // 
            lanLabel.AutoSize = true;
            lanLabel.Location = new System.Drawing.Point(84, 57);
            lanLabel.Name = "lanLabel";
            lanLabel.Size = new System.Drawing.Size(31, 15);
            lanLabel.TabIndex = 11;
            lanLabel.Text = "LAN";
            lanLabel.Visible = false;
            // 
            // printerPanel
            // 
            printerPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            printerPanel.Controls.Add(label1);
            printerPanel.Controls.Add(label2);
            printerPanel.Controls.Add(label3);
            printerPanel.Controls.Add(label4);
            printerPanel.Controls.Add(maclabel);
            printerPanel.Controls.Add(nameLabel);
            printerPanel.Controls.Add(idlabel);
            printerPanel.Controls.Add(iplabel);
            printerPanel.Enabled = false;
            printerPanel.Location = new System.Drawing.Point(51, 85);
            printerPanel.Name = "printerPanel";
            printerPanel.Size = new System.Drawing.Size(323, 113);
            printerPanel.TabIndex = 10;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(23, 84);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 15);
            label1.TabIndex = 16;
            label1.Text = "MAC:";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(23, 59);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(46, 15);
            label2.TabIndex = 15;
            label2.Text = "NAME:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(23, 34);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(26, 15);
            label3.TabIndex = 14;
            label3.Text = "ID:";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(23, 9);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(24, 15);
            label4.TabIndex = 13;
            label4.Text = "IP:";
            // 
            // maclabel
            // 
            maclabel.AutoSize = true;
            maclabel.Location = new System.Drawing.Point(84, 84);
            maclabel.Name = "maclabel";
            maclabel.Size = new System.Drawing.Size(41, 15);
            maclabel.TabIndex = 12;
            maclabel.Text = "label1";
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(84, 59);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new System.Drawing.Size(41, 15);
            nameLabel.TabIndex = 11;
            nameLabel.Text = "label1";
            // 
            // idlabel
            // 
            idlabel.AutoSize = true;
            idlabel.Location = new System.Drawing.Point(84, 34);
            idlabel.Name = "idlabel";
            idlabel.Size = new System.Drawing.Size(41, 15);
            idlabel.TabIndex = 10;
            idlabel.Text = "label1";
            // 
            // iplabel
            // 
            iplabel.AutoSize = true;
            iplabel.Location = new System.Drawing.Point(84, 9);
            iplabel.Name = "iplabel";
            iplabel.Size = new System.Drawing.Size(41, 15);
            iplabel.TabIndex = 9;
            iplabel.Text = "label1";
            // 
            // PortSettingForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(459, 285);
            Controls.Add(panel1);
            Controls.Add(okButton);
            Controls.Add(cancelButton);
            Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            Margin = new System.Windows.Forms.Padding(4);
            Name = "PortSettingForm";
            Text = "通信ポート設定";
            FormClosed += new FormClosedEventHandler(PortSettingForm_FormClosed);
            Load += new System.EventHandler(PortSettingForm_Load);
            Shown += new System.EventHandler(PortSettingForm_Shown);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            printerPanel.ResumeLayout(false);
            printerPanel.PerformLayout();
            ResumeLayout(false);
        }
        #endregion


        #endregion


    }
}
