/*
 * Edits five FTP-link values for the current data system in a fixed dialog. FTPModeSetting carries
 * the values. ReadFromData and WriteToData copy them field by field to and from the current data
 * system's settings, and Copy with Equals let a caller hold a snapshot and tell whether anything
 * changed. The caller puts a FTPModeSetting into Setting before showing the dialog. Load copies it
 * into the controls, and only a successful DoOk copies the controls back into that same object, so
 * Cancel leaves it as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// FTP連携（CSVファイル名とFTPモード）の設定ダイアログ。Setting を編集して返す。
    /// </summary>
    public class SetCSVFileStringForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// 現在のデータ部門に保存されるFTP連携の設定
        /// </summary>
        public class FTPModeSetting
        {
            public byte printerFTPMode = 0;
            public byte layoutFTPMode = 0;
            public bool layoutFTPColumnHeader = false;
            public byte ftpLPFileNameStyle = 0;
            public string ftpLPFileName = "";

            /// <summary>
            /// Reads from whatever data system is current at call time, so the current data system
            /// must be the one being edited when this runs; WriteToData has the same dependency.
            /// </summary>
            public void ReadFromData(PartnerData pdata)
            {
                neoXDataSystem sys = pdata.GetCurrentDataSystem().system;
                printerFTPMode = sys.printerFTPMode;
                layoutFTPMode = sys.layoutFTPMode;
                layoutFTPColumnHeader = sys.layoutFTPColumnHeader;
                ftpLPFileNameStyle = sys.ftpLPFileNameStyle;
                ftpLPFileName = sys.ftpLPFileName;
            }

            public void WriteToData(PartnerData pdata)
            {
                neoXDataSystem sys = pdata.GetCurrentDataSystem().system;
                sys.printerFTPMode = printerFTPMode;
                sys.layoutFTPMode = layoutFTPMode;
                sys.layoutFTPColumnHeader = layoutFTPColumnHeader;
                sys.ftpLPFileNameStyle = ftpLPFileNameStyle;
                sys.ftpLPFileName = ftpLPFileName;
            }

            public FTPModeSetting Copy()
            {
                // All five fields are value types or an immutable string, so the shallow clone
                // shares nothing that a later edit of either object could change.
                return (FTPModeSetting)MemberwiseClone();
            }

            public override bool Equals(object obj)
            {
                FTPModeSetting o = obj as FTPModeSetting;
                if (o == null) return false;
                // Compares every field, the file name with ordinal string equality; a null
                // argument or one of another type gives false.
                return o.printerFTPMode == printerFTPMode && o.layoutFTPMode == layoutFTPMode && o.layoutFTPColumnHeader == layoutFTPColumnHeader
                    && o.ftpLPFileNameStyle == ftpLPFileNameStyle && o.ftpLPFileName == ftpLPFileName;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }

        public FTPModeSetting Setting { get; set; } = new FTPModeSetting();

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private NumericUpDown printerModeNumericUpDown;
        private NumericUpDown layoutModeNumericUpDown;
        private CheckBox columnHeaderCheckBox;
        private NumericUpDown nameStyleNumericUpDown;
        private TextBox fileNameTextBox;
        private Button okButton;
        private Button cancelButton;

        public SetCSVFileStringForm()
        {
            InitializeComponent();
        }

        private void SetCSVFileStringForm_Load(object sender, EventArgs e)
        {
            // The three up-downs range from 0 to 255, so every stored byte fits without clamping.
            printerModeNumericUpDown.Value = Setting.printerFTPMode;
            layoutModeNumericUpDown.Value = Setting.layoutFTPMode;
            columnHeaderCheckBox.Checked = Setting.layoutFTPColumnHeader;
            nameStyleNumericUpDown.Value = Setting.ftpLPFileNameStyle;
            fileNameTextBox.Text = Setting.ftpLPFileName;
            // Without full edit rights the dialog still shows the values, but OK stays disabled.
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            okButton.Enabled = edit;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            // Checking the button state here keeps Setting unchanged when editing is not allowed,
            // whichever path calls DoOk.
            if (!okButton.Enabled) return;
            // neoXData keeps the file name in 32 bytes
            if (DataCenter.GetET().GetLength(fileNameTextBox.Text) > 32)
            {
                // The text box caps the number of characters at 32, while this check uses the
                // length from GetET. Input within MaxLength can therefore still be refused here,
                // and the dialog then stays open with nothing written.
                MessageBox.Show(this, string.Format(MessageRes.LabelCaptionLengthError, 32, 16), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // These casts cannot overflow because each up-down's Maximum is 255.
            Setting.printerFTPMode = (byte)printerModeNumericUpDown.Value;
            Setting.layoutFTPMode = (byte)layoutModeNumericUpDown.Value;
            Setting.layoutFTPColumnHeader = columnHeaderCheckBox.Checked;
            Setting.ftpLPFileNameStyle = (byte)nameStyleNumericUpDown.Value;
            Setting.ftpLPFileName = fileNameTextBox.Text;
            // Setting DialogResult closes the modal form and reports OK to the caller.
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetNumericUpDown(printerModeNumericUpDown);
            setting.SetNumericUpDown(layoutModeNumericUpDown);
            setting.SetNumericUpDown(nameStyleNumericUpDown);
            setting.SetCheckBox(columnHeaderCheckBox);
            setting.SetTextBox(fileNameTextBox);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            label1 = new Label { AutoSize = true, Location = new Point(12, 15), Text = "プリンタFTPモード" };
            printerModeNumericUpDown = new PartnerNumericUpDown { Location = new Point(170, 12), Size = new Size(70, 23), Maximum = 255 };
            label2 = new Label { AutoSize = true, Location = new Point(12, 45), Text = "レイアウトFTPモード" };
            layoutModeNumericUpDown = new PartnerNumericUpDown { Location = new Point(170, 42), Size = new Size(70, 23), Maximum = 255 };
            columnHeaderCheckBox = new CheckBox { AutoSize = true, Location = new Point(14, 73), Text = "CSVに列見出しを出力する" };
            label3 = new Label { AutoSize = true, Location = new Point(12, 105), Text = "ファイル名形式" };
            nameStyleNumericUpDown = new PartnerNumericUpDown { Location = new Point(170, 102), Size = new Size(70, 23), Maximum = 255 };
            label4 = new Label { AutoSize = true, Location = new Point(12, 135), Text = "ファイル名" };
            fileNameTextBox = new TextBox { Location = new Point(12, 154), Size = new Size(310, 23), MaxLength = 32 };
            okButton = new Button { Location = new Point(146, 190), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(237, 190), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(336, 227);
            Controls.AddRange(new Control[] { label1, printerModeNumericUpDown, label2, layoutModeNumericUpDown, columnHeaderCheckBox, label3, nameStyleNumericUpDown, label4, fileNameTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetCSVFileStringForm";
            Text = "FTP連携設定";
            Load += SetCSVFileStringForm_Load;
        }
    }
}
