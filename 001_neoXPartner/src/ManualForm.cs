/*
 * Lets the user attach a manual to the object in the manual field, either HTML pages packed as a
 * zip or a PDF. On load, the stored type and bytes are copied into the radio buttons and the
 * private data field. Loading, saving and clearing then work only on that private array. Nothing
 * is written back to manual until OK passes the zip check in DoOk, so Cancel leaves manual as it
 * was. The manual field must be set before the form is shown, because the Load handler reads it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// データに添付するマニュアル（HTML を入れた zip または PDF ファイル）を設定するダイアログ。manual のコピーを編集する。
    /// </summary>
    public class ManualForm : CommonDialog, IUIAppColorSet
    {
        public Manual manual = new Manual();

        private RadioButton htmlRadioButton, pdfRadioButton;
        private Label sizeLabel;
        private Button loadButton, saveButton, clearButton, okButton, cancelButton;
        /// <summary>
        /// Working copy of the manual bytes. An empty array, rather than null, stands for no
        /// manual, so the Length checks in ShowSize and DoOk need no null test.
        /// </summary>
        private byte[] data = new byte[0];

        public ManualForm()
        {
            InitializeComponent();
        }

        private void ManualForm_Load(object sender, EventArgs e)
        {
            // Any stored type other than PDF shows as HTML, so the HTML button is the fallback.
            htmlRadioButton.Checked = manual.manual.manualType != ManualTypeEnum.PDF;
            pdfRadioButton.Checked = manual.manual.manualType == ManualTypeEnum.PDF;
            // A null stored array becomes an empty one here, which keeps data free of null from
            // the start.
            data = manual.manual.data ?? new byte[0];
            ShowSize();
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void ShowSize()
        {
            // Formats with thousands separators: 1234567 bytes shows as 1,234,567 バイト, and zero
            // shows なし.
            sizeLabel.Text = data.Length > 0 ? string.Format("{0:#,0} バイト", data.Length) : "なし";
            // Save and Clear need bytes to act on, so both are disabled while data is empty.
            saveButton.Enabled = clearButton.Enabled = data.Length > 0;
        }

        /// <summary>
        /// The filter follows the radio button at the moment a dialog opens; switching the type
        /// later does not touch bytes already loaded.
        /// </summary>
        private string Filter { get { return pdfRadioButton.Checked ? "PDF(*.pdf)|*.pdf" : "HTML(*.zip)|*.zip"; } }

        private void loadButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog { Filter = Filter };
            if (ofd.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                // The whole file is held in memory and replaces the previous bytes only if the
                // read succeeds; on failure, data and the size label stay as they were.
                data = File.ReadAllBytes(ofd.FileName);
                ShowSize();
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog { Filter = Filter, AddExtension = true };
            if (sfd.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                File.WriteAllBytes(sfd.FileName, data);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Empty data passes for either type, so a cleared manual can be stored; PDF bytes are not
        /// inspected.
        /// </summary>
        protected override void DoOk()
        {
            // ヘルプはHTMLのマニュアルをzipとして展開するので、zipでないものは受け付けない
            if (htmlRadioButton.Checked && data.Length > 0 && !Ionic.Zip.ZipFile.IsZipFile(new MemoryStream(data), true))
            {
                MessageBox.Show(this, "HTMLのマニュアルはzipファイルで指定してください。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Written back only after the check above, so a rejected zip leaves both fields of
            // manual untouched and the dialog stays open.
            manual.manual.manualType = pdfRadioButton.Checked ? ManualTypeEnum.PDF : ManualTypeEnum.HTML;
            manual.manual.data = data;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetRadioButton(htmlRadioButton);
            setting.SetRadioButton(pdfRadioButton);
            setting.SetButtonAppearance(loadButton);
            setting.SetButtonAppearance(saveButton);
            setting.SetButtonAppearance(clearButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        /// <summary>
        /// Clear resets data to an empty array, not null, so ShowSize and DoOk keep working through
        /// Length.
        /// </summary>
        private void InitializeComponent()
        {
            htmlRadioButton = new RadioButton { AutoSize = true, Location = new Point(14, 12), Text = "HTML", Checked = true };
            pdfRadioButton = new RadioButton { AutoSize = true, Location = new Point(124, 12), Text = "PDF" };
            sizeLabel = new Label { AutoSize = true, Location = new Point(12, 44) };
            loadButton = new Button { Location = new Point(12, 70), Size = new Size(85, 25), Text = "読み込み..." };
            saveButton = new Button { Location = new Point(103, 70), Size = new Size(85, 25), Text = "保存..." };
            clearButton = new Button { Location = new Point(194, 70), Size = new Size(85, 25), Text = "クリア" };
            okButton = new Button { Location = new Point(103, 112), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(194, 112), Size = new Size(85, 25), Text = "キャンセル" };
            loadButton.Click += loadButton_Click;
            saveButton.Click += saveButton_Click;
            clearButton.Click += (s, e) => { data = new byte[0]; ShowSize(); };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(292, 149);
            Controls.AddRange(new Control[] { htmlRadioButton, pdfRadioButton, sizeLabel, loadButton, saveButton, clearButton, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ManualForm";
            Text = "マニュアル";
            Load += ManualForm_Load;
        }
    }
}
