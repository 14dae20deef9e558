/*
 * Offers the standard labels for a new document and, when isRunFirst is set, also a recent-file
 * list and an open button. The caller sets isRunFirst and isNewFile before showing the form and
 * reads the outcome afterwards. When a label was chosen, label is non-null and openFileName is
 * empty; when a file was picked, label is null and openFileName holds the path. Choosing a label
 * also adds a copy of it to the current document's label list. The list box is filled in the same
 * order as the label manager's list, and DoOk relies on that order to map the selected index back
 * to a label.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 新規作成時のラベル選択ダイアログ。起動時（isRunFirst）は最近使ったファイルも開ける。
    /// OK でラベルを選んだときは label に設定し、現在データのラベル一覧に入れる（isNewFile なら一覧を入れ替える）。
    /// ファイルを選んだときは openFileName にそのパスが入る。
    /// </summary>
    public class NewLabelForm : CommonDialog, IUIAppColorSet
    {
        public bool isRunFirst = false;
        public bool isNewFile = false;
        public string openFileName = "";
        public PartnerLabel label = null;

        private Label labelLabel;
        private ListBox labelListBox;
        private Label fileLabel;
        private RecentFileListUI recentFileListUI;
        private Button openButton;
        private Button okButton;
        private Button cancelButton;

        public NewLabelForm()
        {
            InitializeComponent();
        }

        private void NewLabelForm_Load(object sender, EventArgs e)
        {
            // Init runs before listing, so the captions shown here and the indices used later in
            // DoOk come from the same list.
            DalvenexLabelManager lmng = DataCenter.GetData().labelManager;
            lmng.Init();
            foreach (PartnerLabel l in lmng.labels)
            {
                labelListBox.Items.Add(l.label.caption);
            }
            // The saved default caption is preselected when present, otherwise the first label.
            // With an empty list nothing is selected, and DoOk then does nothing.
            int def = labelListBox.Items.IndexOf(ProgramSetting.defaultLabelCaption);
            if (labelListBox.Items.Count > 0) labelListBox.SelectedIndex = def >= 0 ? def : 0;

            fileLabel.Visible = recentFileListUI.Visible = openButton.Visible = isRunFirst;
            if (isRunFirst)
            {
                recentFileListUI.SetFileList(RecentFileList.GetFiles());
            }
            else
            {
                // Shrinks the dialog to end just below the list: 220 + 40 gives a client height of
                // 260. The bottom-anchored OK and Cancel buttons keep their 37-pixel distance from
                // the bottom and move up from y 488 to y 223.
                ClientSize = new Size(ClientSize.Width, fileLabel.Top + 40);
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void recentFileListUI_OpenRecentFile(object sender, RecentFileEventArgs e)
        {
            // label is cleared so the caller can tell a file choice from a label choice.
            label = null;
            openFileName = e.FileName;
            DialogResult = DialogResult.OK;
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            ofd.Filter = "neo-10 Data File(*.lp10)|*.lp10|neo-7 Data File(*.lp7;*.lp7m;*.lpi)|*.lp7;*.lp7m;*.lpi";
            // Reads the stored settings first so the dialog starts in the last folder used; an
            // empty or missing path leaves the dialog's own default.
            FileSetting.Read();
            if (FileSetting.currentPath != "" && Directory.Exists(FileSetting.currentPath)) ofd.InitialDirectory = FileSetting.currentPath;
            if (ofd.ShowDialog(this) == DialogResult.OK)
            {
                label = null;
                openFileName = ofd.FileName;
                DialogResult = DialogResult.OK;
            }
        }

        protected override void DoOk()
        {
            // Also reached by double-clicking the list; with no selection it returns and the form
            // stays open.
            if (labelListBox.SelectedIndex < 0) return;

            // 標準ラベルはコピーして新しい gid を付ける。ラベル間が無いラベルはカット禁止。
            PartnerLabel src = DataCenter.GetData().labelManager.labels[labelListBox.SelectedIndex];
            // Copying and giving the copy a fresh gid leaves the standard label in the manager
            // unchanged and gives the document's label its own identity.
            label = src.Copy();
            label.label.gid = Guid.NewGuid().ToString();
            // A gap of zero or less, for example gapF 0, marks the copy as not cuttable.
            if (label.label.gapF <= 0) label.label.isForbidCut = true;
            openFileName = "";
            PartnerLabelManager mng = DataCenter.GetData().GetCurrentPartnerData().labelManager;
            // For a new file the current document's labels are replaced by this one; otherwise it
            // is appended.
            if (isNewFile) mng.labels.Clear();
            mng.labels.Add(label);
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetListBox(labelListBox);
            recentFileListUI.ResetUI(setting);
            setting.SetButtonAppearance(openButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            labelLabel = new Label { AutoSize = true, Location = new Point(12, 9), Text = "ラベル" };
            labelListBox = new ListBox { Location = new Point(12, 28), Size = new Size(400, 184), IntegralHeight = false };
            fileLabel = new Label { AutoSize = true, Location = new Point(12, 220), Text = "最近使ったファイル" };
            recentFileListUI = new RecentFileListUI(true) { Location = new Point(12, 239), Size = new Size(400, 240) };
            openButton = new Button { Location = new Point(12, 488), Size = new Size(120, 25), Text = "ファイルを開く..." };
            okButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(236, 488), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(327, 488), Size = new Size(85, 25), Text = "キャンセル" };
            labelListBox.DoubleClick += (s, e) => DoOk();
            recentFileListUI.OpenRecentFile += recentFileListUI_OpenRecentFile;
            openButton.Click += openButton_Click;
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(424, 525);
            Controls.AddRange(new Control[] { labelLabel, labelListBox, fileLabel, recentFileListUI, openButton, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "NewLabelForm";
            Text = "新規作成";
            Load += NewLabelForm_Load;
        }
    }
}
