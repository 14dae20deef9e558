/*
 * Provides an in-application file browser for opening or importing data files and returns the
 * chosen path in FileName. The list shows subfolders in brackets, followed by the matching data
 * files. The caller sets InitialDirectory and isImport before showing the form; here isImport only
 * changes the title. All navigation goes through ShowDirectory, which updates currentDir only
 * after a listing succeeds, and DoOk resolves the typed name against currentDir. The window size
 * is saved each time the form closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// ラベルファイルを開く・取り込むときのファイル選択ダイアログ。
    /// importLayoutIds が null のままなら、取り込みはファイル全体が対象になる。
    /// </summary>
    public class OpenFileForm : CommonDialog, IUIAppColorSet
    {
        public string InitialDirectory { get; set; } = "";
        public bool Multiselect { get; set; } = false;
        public string FileName { get; set; } = "";
        public bool isImport = false;
        /// <summary>
        /// Reset to null by each successful OK.
        /// </summary>
        public List<int> importLayoutIds = null;

        private const string filePattern = "*.lp10;*.lp7;*.lp7m;*.lpi";
        /// <summary>
        /// Full path of the folder currently listed; names typed in the file box are resolved
        /// against it.
        /// </summary>
        private string currentDir = "";
        private TextBox dirTextBox;
        private Button upButton;
        private ListBox fileListBox;
        private TextBox fileTextBox;
        private Button okButton;
        private Button cancelButton;

        public OpenFileForm()
        {
            InitializeComponent();
        }

        private void OpenFileForm_Load(object sender, EventArgs e)
        {
            Text = isImport ? "ファイルの取り込み" : "ファイルを開く";
            string dir = InitialDirectory;
            // Falls back from the requested folder to the sample folder, then to the user's
            // documents folder.
            if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir)) dir = PartnerPath.GetExeSamplePath();
            if (!Directory.Exists(dir)) dir = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            ShowDirectory(dir);
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void ShowDirectory(string dir)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(dir);
                List<string> items = new List<string>();
                foreach (DirectoryInfo d in di.GetDirectories()) items.Add("[" + d.Name + "]");
                List<string> files = new List<string>();
                // A file name can match more than one pattern: under the three-letter extension
                // rule of GetFiles, *.lp7 can also return .lp7m files. Names already collected are
                // therefore skipped.
                foreach (string p in filePattern.Split(';'))
                    foreach (FileInfo f in di.GetFiles(p))
                        if (!files.Contains(f.Name)) files.Add(f.Name);
                files.Sort();
                // currentDir and the list change only after enumeration succeeds; if it throws,
                // the error is shown and the previous folder stays listed.
                currentDir = di.FullName;
                dirTextBox.Text = currentDir;
                fileListBox.Items.Clear();
                fileListBox.Items.AddRange(items.ToArray());
                fileListBox.Items.AddRange(files.ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void fileListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            string s = fileListBox.SelectedItem as string;
            // Selecting a directory entry leaves the file name box unchanged.
            if (s != null && !s.StartsWith("[")) fileTextBox.Text = s;
        }

        private void fileListBox_DoubleClick(object sender, EventArgs e)
        {
            string s = fileListBox.SelectedItem as string;
            if (s == null) return;
            // Strips the surrounding brackets, so [sample] becomes sample, and opens that
            // subfolder; a file entry acts like OK.
            if (s.StartsWith("[")) ShowDirectory(Path.Combine(currentDir, s.Substring(1, s.Length - 2)));
            else DoOk();
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            DirectoryInfo p = new DirectoryInfo(currentDir).Parent;
            // At a drive root Parent is null, and the button does nothing.
            if (p != null) ShowDirectory(p.FullName);
        }

        private void dirTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && Directory.Exists(dirTextBox.Text))
            {
                ShowDirectory(dirTextBox.Text);
                // Suppressing the key stops Enter from reaching the text box once the folder has
                // been opened.
                e.SuppressKeyPress = true;
            }
        }

        protected override void DoOk()
        {
            // While the path box has focus and holds a different existing folder, OK opens that
            // folder instead of a file.
            if (dirTextBox.Focused && Directory.Exists(dirTextBox.Text) && dirTextBox.Text != currentDir)
            {
                ShowDirectory(dirTextBox.Text);
                return;
            }
            // A blank or whitespace-only name is ignored without a message.
            if (fileTextBox.Text.Trim() == "") return;
            string f = Path.Combine(currentDir, fileTextBox.Text.Trim());
            if (!File.Exists(f))
            {
                MessageBox.Show(this, MessageRes.FileOpenError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            FileName = f;
            // With the ids cleared, the import covers the whole file.
            importLayoutIds = null;
            DialogResult = DialogResult.OK;
        }

        private void OpenFileForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Saved whether the dialog ended with OK or Cancel.
            OpenFileFormSetting.formWidth = Width;
            OpenFileFormSetting.formHeight = Height;
            OpenFileFormSetting.Write();
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(dirTextBox);
            setting.SetTextBox(fileTextBox);
            setting.SetListBox(fileListBox);
            setting.SetButtonAppearance(upButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            AnchorStyles lr = AnchorStyles.Left | AnchorStyles.Right;
            AnchorStyles br = AnchorStyles.Bottom | AnchorStyles.Right;
            dirTextBox = new TextBox { Anchor = AnchorStyles.Top | lr, Location = new Point(12, 12), Size = new Size(420, 23) };
            upButton = new Button { Anchor = AnchorStyles.Top | AnchorStyles.Right, Location = new Point(438, 11), Size = new Size(60, 25), Text = "上へ" };
            fileListBox = new ListBox { Anchor = AnchorStyles.Top | AnchorStyles.Bottom | lr, Location = new Point(12, 44), Size = new Size(486, 300), IntegralHeight = false };
            fileTextBox = new TextBox { Anchor = AnchorStyles.Bottom | lr, Location = new Point(12, 353), Size = new Size(486, 23) };
            okButton = new Button { Anchor = br, Location = new Point(322, 385), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Anchor = br, Location = new Point(413, 385), Size = new Size(85, 25), Text = "キャンセル" };
            dirTextBox.KeyDown += dirTextBox_KeyDown;
            upButton.Click += upButton_Click;
            fileListBox.SelectedIndexChanged += fileListBox_SelectedIndexChanged;
            fileListBox.DoubleClick += fileListBox_DoubleClick;
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(510, 422);
            MinimumSize = new Size(400, 300);
            Controls.AddRange(new Control[] { dirTextBox, upButton, fileListBox, fileTextBox, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "OpenFileForm";
            Load += OpenFileForm_Load;
            FormClosed += OpenFileForm_FormClosed;
        }
    }
}
