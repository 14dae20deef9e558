/*
 * Edits the user label list: a grid shows the labels in labelManager below a fixed new-label row,
 * and the right-hand panel shows one working copy held in the label field. Selecting a grid row
 * copies that label into the panel through InitLabelInfo, whose isAutoSet flag stops the
 * value-change handlers from writing back while controls are filled. User edits then write into
 * the working copy and enable okButton. Saving either inserts the copy as a new label (MakeLabel)
 * or writes it back under a fresh gid (RecoverLabel), and lytLabel tracks which gid each layout
 * child should use. On closing, layouts whose tracked gid differs are rebound, the edited manager
 * is copied into the current data, and the changes go to the undo stack.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using static neoXPartner.neoXConst;

namespace neoXPartner
{
    public partial class LabelManagerForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// The working copy shown in the panel. Handlers write edits into it, and it reaches
        /// labelManager only through MakeLabel or RecoverLabel.
        /// </summary>
        public PartnerLabel label = null;
        /// <summary>
        /// The label list being edited. Callers set it before the form loads. FormClosing copies it
        /// into the current data and then disposes it.
        /// </summary>
        public PartnerLabelManager labelManager = null;
        /// <summary>
        /// Filled at load from every layout child that has a label. ReplaceLayoutGid retargets
        /// entries when a label gets a new gid. IsUsedLabel reads it, and FormClosing compares it
        /// with the layouts to decide what to rebind.
        /// </summary>
        private Dictionary<int, Dictionary<int, string>> lytLabel = new Dictionary<int, Dictionary<int, string>>();//レイアウトに設定されてるラベルGID　１：LAYOUTID,2:CHILDLAYOUT ID,GID
        /// <summary>
        /// The background bitmap shown in imagePictureBox. InitLabelInfo, RemoveBackImage and the
        /// rotate handler dispose the old bitmap before replacing it.
        /// </summary>
        private Bitmap bmp = null;
        /// <summary>
        /// Encoded bytes of the current background, kept apart from label.imageData, which receives
        /// its own copy.
        /// </summary>
        private byte[] image = null;

        private LabelView labelListDataGridView;
        private Panel panel1;
        private GroupBox groupBox4;
        private PartnerImageBox imagePictureBox;
        private Button openBackImageButton;
        private Button removeBackImageButton;
        private Button labelProButton;
        private TextBox captionTextBox;
        private Label label13;
        private Button okButton;
        private GroupBox groupBox1;
        private Label label17;
        private Label label14;
        private PartnerNumericUpDown widthNumericUpDown;
        private PartnerNumericUpDown heightNumericUpDown;
        private Label label2;
        private Label label1;
        private Label label7;
        private PartnerNumericUpDown gapNumericUpDown;
        private PartnerComboBox labelTypeComboBox;
        private Label label8;
        private Label label9;
        private PartnerNumericUpDown labelMarkNumericUpDown;
        private Label label23;
        private PartnerNumericUpDown printDarkNumericUpDown;
        private DataGridViewImageColumn Column1;
        private DataGridViewTextBoxColumn Labels;
        /// <summary>
        /// True while the panel holds a label not yet added to the list. Callers or NewLabel set
        /// it. MakeLabel clears it, and so does choosing another grid row.
        /// </summary>
        public bool isMakingNewLabel = false;
        /// <summary>
        /// Set by the caller. At load it locks the grid and remembers the caption, and a save
        /// through DoOKEx then ends the dialog with OK.
        /// </summary>
        public bool isConfigLabel = false;
        /// <summary>
        /// Together with isConfigLabelEx, suppresses the save prompt on row change and the undo
        /// registration at close.
        /// </summary>
        public bool isMakingNewLabelEx = false;
        public bool isConfigLabelEx = false;
        /// <summary>
        /// When set, saving a new label ends the dialog with OK and newLabelGid, and NewLabel
        /// disables the grid.
        /// </summary>
        public bool isEndCloseForm = false;
        public string newLabelGid = "";//AddEx,ConfigExから返却するGID
        public string curLayoutLabelGuid = "";//現在のレイアウトに設定されているラベルのGID

        /// <summary>
        /// labelGid[i] belongs to grid row i + 1, because row 0 is the new-label row. RecoverLabel
        /// and DeleteLabel use the same position in labelManager.labels, so both lists must stay in
        /// the same order; SwiftLabel swaps them together.
        /// </summary>
        private List<string> labelGid = new List<string>();//Gridに表示しているラベルのGID
        /// <summary>
        /// Once true, width and height edits stop rewriting the caption. Choosing a radio button or
        /// a combo entry resets it.
        /// </summary>
        private bool newLabelModefiedCaption = false;//ユーザがキャプションを変更
        public bool isAddDalvenexLabel = true;
        public bool isEnableAddFreeSizeLabel = true;
        /// <summary>
        /// Every value-change handler returns at once while this is set. Code that fills controls
        /// must set it first and clear it afterwards, as InitLabelInfo and the caption rewrites do.
        /// </summary>
        private bool isAutoSet = false;//新盛標準ラベル情報にセットしている間はValueChangedしない
        /// <summary>
        /// CheckCaption accepts a caption equal to this stored value without running the empty,
        /// length and duplicate checks.
        /// </summary>
        private string configOldLblName = "";//ラベル設定の場合に直接Captionをいじる場合があるのでキャプションを保管しとく。
        /// <summary>
        /// okButton.Text doubles as the save mode. DoOKEx treats the text b1 as creating a new
        /// label and any other text as overwriting the selected one.
        /// </summary>
        String b1 = PartnerRes.LabelManagerButtonSaveNew;
        String b2 = PartnerRes.LabelManagerButtonSaveAs;
        /// <summary>
        /// While true, RowStateChanged ignores selection changes, so code can select grid rows
        /// without prompting or reloading the panel.
        /// </summary>
        private bool autoSelLabels = false;
        private bool isUndoLayout = false;
        /// <summary>
        /// Snapshot of an unfinished new label, taken when the user leaves the new row for another
        /// row. NewLabel restores it and MakeLabel clears it.
        /// </summary>
        private PartnerLabel newLabel = null;
        /// <summary>
        /// Source of the combo entries. Its Contains check separates these labels from user labels
        /// in NewLabel, the combo drawing and printDark handling. FormClosing searches it first
        /// when rebinding layouts.
        /// </summary>
        private DalvenexLabelManager dalvenexLabelManager = null;
        /// <summary>
        /// Set at load from the password manager. When true the edit controls are disabled, and
        /// handlers that enable okButton use !isReadOnly, so the button stays off.
        /// </summary>
        private bool isReadOnly = false;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteLabelToolStripMenuItem;
        public bool isNewLabelNotUndo = false;
        private Button setMarginButton;
        private Button rotImageButton;
        private RadioButton freeSizeRadioButton;
        private GroupBox groupBox2;
        private GroupBox groupBox3;
        private RadioButton userRadioButton;
        private RadioButton dalvenexRadioButton;
        private PartnerComboBox labelsComboBox;

        /// <summary>
        /// Grid row of the label in the panel. RowStateChanged reselects it when a save requested
        /// on a row change fails.
        /// </summary>
        private int curIndex = 0;

        private string prevCaption = "";
        /// <summary>
        /// Set during FormClosing so that selection changes while closing do not raise the save
        /// prompt. Every path that cancels the close resets it.
        /// </summary>
        private bool isClosing = false;

        private Label label3;
        private Button saveFileButton;
        private PartnerToolsButton upButton;
        private PartnerToolsButton downButton;
        private Label label5;

        /// <summary>
        /// The numeric boxes' TextChanged events are wired here rather than in the designer, so
        /// typing in a box enables okButton before the value is committed. The standard list comes
        /// from the shared DataCenter data.
        /// </summary>
        public LabelManagerForm()
        {
            InitializeComponent();
            this.labelListDataGridView.EnabledChanged += labelListDataGridView_EnabledChanged;
            // The form starts in overwrite mode; NewLabel switches the text to b1.
            okButton.Text = b2;
            widthNumericUpDown.TextChanged += widthNumericUpDown_TextChanged;
            heightNumericUpDown.TextChanged += heightNumericUpDown_TextChanged;
            gapNumericUpDown.TextChanged += gapNumericUpDown_TextChanged;
            labelMarkNumericUpDown.TextChanged += labelMarkNumericUpDown_TextChanged;
            printDarkNumericUpDown.TextChanged += printDarkNumericUpDown_TextChanged;
            dalvenexLabelManager = DataCenter.GetData().labelManager;
            this.upButton.BackgroundImage = UIImageRes.button_angle_up;
            this.upButton.enableBackImage = UIImageRes.button_angle_up;
            this.upButton.disableBackImage = UIImageRes.button_angle_up_dis;
            this.downButton.BackgroundImage = UIImageRes.button_angle_down;
            this.downButton.enableBackImage = UIImageRes.button_angle_down;
            this.downButton.disableBackImage = UIImageRes.button_angle_down_dis;
            ResetUI(UIAPPSettingManager.Setting);
        }
        #region TextBox変化チェック
        /// <summary>
        /// Typing in a numeric box counts as an edit. The isAutoSet guard keeps InitLabelInfo's own
        /// writes from enabling okButton; the four handlers below follow the same pattern.
        /// </summary>
        void printDarkNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            okButton.Enabled = !isReadOnly;
        }

        void labelMarkNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            okButton.Enabled = !isReadOnly;

        }

        void gapNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (this.isAutoSet) return;
            okButton.Enabled = !isReadOnly;

        }

        void heightNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            okButton.Enabled = !isReadOnly;

        }

        void widthNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            okButton.Enabled = !isReadOnly;
        }
        #endregion
        #region ラベル作成
        /// <summary>
        /// Commits the working new label. It validates the caption, copies the controls into label,
        /// assigns a fresh gid and inserts a copy at the front of labelManager.labels, so the label
        /// becomes grid row 1 after InitLabelList rebuilds the grid. If the caption is rejected it
        /// returns false and changes nothing.
        /// </summary>
        private bool MakeLabel()
        {
            if (CheckCaption() == false) return false;

            // Cleared only after validation has passed; from here on the panel holds an existing
            // label, so later saves go through RecoverLabel.
            isMakingNewLabel = false;
            GetLabelMainOption();
            // The gid is set on label before the copy is made, so the stored copy and the panel
            // share it. InitLabelList then selects row 1 by matching this gid.
            label.label.gid = Guid.NewGuid().ToString();

            PartnerLabel lbl = new PartnerLabel();
            lbl = label.Copy();
            labelManager.labels.Insert(0, lbl);

            InitLabelList();
            // Cutting is forbidden for a label with no gap unless it is continuous. Both copies
            // are set because lbl was copied before this decision. Example: a mark label with gap
            // 0 gets true; a gap label with gap 2.5 gets false.
            if ((lbl.label.gapF <= 0) && (lbl.label.labelType != LabelType.Contiue))
            {
                lbl.label.isForbidCut = true;
                label.label.isForbidCut = true;

            }
            else
            {
                lbl.label.isForbidCut = false;
                label.label.isForbidCut = false;
            }
            // Re-enables the info panel and locks the new-label source group. This is the same
            // state RowStateChanged sets when the user leaves the new row.
            labelProButton.Enabled = true;
            label23.Enabled = true;
            printDarkNumericUpDown.Enabled = !isReadOnly;
            groupBox4.Enabled = true;
            this.labelListDataGridView.Rows[1].Selected = true;
            this.groupBox2.Enabled = false;
            this.labelListDataGridView.Enabled = true;
            newLabel = null;
            return true;
        }
        #endregion
        /// <summary>
        /// Validates captionTextBox before a save. Outside new-label mode, a caption equal to
        /// configOldLblName passes at once. Otherwise it rejects empty text, text whose
        /// DataCenter.GetET().GetLength exceeds 32, and any caption already in the grid. Row 0 is
        /// always compared; any other row is compared unless it holds the label being edited. Each
        /// rejection shows a message box and returns false.
        /// </summary>
        private bool CheckCaption()
        {
            string caption = captionTextBox.Text;
            if (!isMakingNewLabel)
            {

                if (caption == configOldLblName && !string.IsNullOrEmpty(configOldLblName))
                {

                    return true;

                }

            }

            if (caption == "")
            {
                MessageBox.Show(MessageRes.LabelCaptionEmpty, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // Length is measured by GetLength, not string.Length, so the limit of 32 applies to
            // that measure.
            if (DataCenter.GetET().GetLength(caption) > 32)
            {
                string errMsg = string.Format(MessageRes.LabelCaptionLengthError, 32, 16);
                MessageBox.Show(errMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            //ラベルのキャプションを重複の場合はNG
            bool isCapcionExist = false;
            foreach (DataGridViewRow row in this.labelListDataGridView.Rows)
            {
                // Row i > 0 is matched against labelManager.labels[i - 1]. A new label's fresh gid
                // matches no stored label, so any equal caption is rejected.
                if (row.Cells[1].Value.ToString() == caption && (row.Index == 0 || label.label.gid != labelManager.labels[row.Index - 1].label.gid))
                {
                    MessageBox.Show(MessageRes.LabelCaptionUsed, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Caption check used when the caption box loses focus while an existing label is edited.
        /// An unchanged caption passes. Otherwise the same empty and length rules apply, and the
        /// duplicate scan skips the grid row found through labelGid for the label's gid (list index
        /// + 1).
        /// </summary>
        private bool CheckCaptionModify()
        {
            string caption = captionTextBox.Text;
            if (caption == label.label.caption) return true;
            if (caption == "")
            {
                MessageBox.Show(MessageRes.LabelCaptionEmpty, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (DataCenter.GetET().GetLength(caption) > 32)
            {
                string errMsg = string.Format(MessageRes.LabelCaptionLengthError, 32, 16);
                MessageBox.Show(errMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            //ラベルのキャプションを重複の場合はNG
            int tmpIndex = labelGid.IndexOf(label.label.gid);
            bool isCapcionExist = false;
            foreach (DataGridViewRow row in this.labelListDataGridView.Rows)
            {
                // tmpIndex is -1 when the gid is not listed; then no row is skipped.
                if (tmpIndex >= 0 && tmpIndex + 1 == row.Index)
                {
                    continue;//修正中のラベル
                }
                if (row.Cells[1].Value.ToString() == caption)
                {
                    MessageBox.Show(MessageRes.LabelCaptionUsed, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Copies caption, type, sizes and mark position from the controls into label, then
        /// recomputes the dot data. Choosing mark clears the gap sensor settings and choosing gap
        /// clears the mark ones; continuous keeps both.
        /// </summary>
        private void GetLabelMainOption()
        {
            label.label.caption = captionTextBox.Text;
            switch (labelTypeComboBox.SelectedIndex)
            {
                case 0:
                    label.label.labelType = LabelType.Mark;
                    label.label.gapDCP = 0;
                    label.label.gapSensitivity = 0;
                    break;
                case 1:
                    label.label.labelType = LabelType.Gap;
                    label.label.markDCP = 0;
                    label.label.markSensitivity = 0;
                    break;
                case 2:
                    label.label.labelType = LabelType.Contiue;
                    break;
            }

            // Each value is rounded to one decimal by scaling. Example: 23.46 × 10 = 234.6,
            // Convert.ToInt32 rounds this to 235, and 235 / 10 gives 23.5.
            label.label.widthF = Convert.ToInt32((Convert.ToDecimal(widthNumericUpDown.Value) * 10)) / (float)10.0;
            label.label.heightF = Convert.ToInt32((Convert.ToDecimal(heightNumericUpDown.Value) * 10)) / (float)10.0;
            label.label.gapF = Convert.ToInt32((Convert.ToDecimal(gapNumericUpDown.Value) * 10)) / (float)10.0;

            label.label.markLocation = Convert.ToInt32((Convert.ToDecimal(labelMarkNumericUpDown.Value) * 10)) / (float)10.0;
            label.GetLabelDot(0f);
        }

        #region New label
        /// <summary>
        /// If a new label was left unfinished, newLabel is restored. A standard label is restored
        /// through its combo entry; a user label with its caption and mark position. Otherwise it
        /// starts from the standard list or from a user label, depending on isAddDalvenexLabel.
        /// </summary>
        private void NewLabel()
        {
            // Resetting this flag lets width and height edits generate the caption again.
            this.newLabelModefiedCaption = false;
            this.isMakingNewLabel = true;
            PartnerLabel temp = new PartnerLabel();
            // Both radio buttons are cleared first, so checking one below always raises
            // CheckedChanged, and that handler is what loads a label into the panel.
            dalvenexRadioButton.Checked = false;
            userRadioButton.Checked = false;
            //ROWを選ぶ時はtop rowが削除したものをnewLabelに入れてしまうのでinitializeしとく
            if (newLabel != null)
            {
                if (dalvenexLabelManager.Contains(newLabel.label.gid))
                {
                    //コンボボックスの値を探して表示
                    for (int i = 0; i < labelsComboBox.Items.Count; i++)
                    {
                        PartnerLabel lbl = labelsComboBox.Items[i] as PartnerLabel;

                        if (lbl != null)
                        {
                            if (lbl.label.gid == newLabel.label.gid)
                            {
                                dalvenexRadioButton.Checked = true;
                                // Setting -1 first turns the next assignment into a real change,
                                // so SelectedIndexChanged fires even when entry i was already
                                // selected.
                                this.labelsComboBox.SelectedIndex = -1;
                                this.labelsComboBox.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    // The snapshot, not the combo entry, becomes the working label, so edits made
                    // before the user left the new row are kept.
                    label = newLabel.Copy();
                    InitLabelInfo();
                }
                else
                {
                    // userRadioButton's handler gives the label a new gid, sets the mark position
                    // to 0 and generates a caption. The saved caption and mark position are
                    // therefore written back after it runs. Writing the caption box here runs
                    // TextChanged outside isAutoSet, which marks the caption as user-modified.
                    label = newLabel.Copy();
                    userRadioButton.Checked = true;
                    label.label.caption = newLabel.label.caption;
                    captionTextBox.Text = label.label.caption;
                    label.label.markLocation = newLabel.label.markLocation;
                    labelMarkNumericUpDown.Value = (decimal)label.label.markLocation;
                }
            }
            else
            {
                if (this.isAddDalvenexLabel)
                {
                    dalvenexRadioButton.Checked = true;
                }
                else
                {
                    userRadioButton.Checked = true;
                }
            }
            // Puts DoOKEx into create mode.
            okButton.Text = b1;
            if (this.isEndCloseForm)
            {
                this.labelListDataGridView.Enabled = false;
            }
            groupBox2.Enabled = true;
            // Reloads the panel from the label left by the branches above; InitLabelInfo returns
            // at once if label is still null.
            InitLabelInfo();

        }
        #endregion

        #region Button events
        /// <summary>
        /// Opens the detailed settings dialog on a copy. The result is adopted only when the user
        /// presses OK and it differs by Equals, so cancelling, or closing without changes, leaves
        /// okButton as it is.
        /// </summary>
        private void labelProButton_Click(object sender, EventArgs e)
        {
            using LabelProForm temp = new LabelProForm();
            temp.label = label.Copy();
            if (temp.ShowDialog() == DialogResult.OK)
            {
                if (!temp.label.Equals(label))
                {
                    if (isMakingNewLabel)
                    {
                        label = temp.label.Copy();
                    }
                    else
                    {
                        label = temp.label.Copy();
                    }

                    okButton.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Order matters here. The combo list must exist before NewLabel selects from it, and the
        /// grid must exist before row 0 is selected. Any exception in the setup block is only shown
        /// in a message box, so the form still opens.
        /// </summary>
        private void LabelManagerForm_Load(object sender, EventArgs e)
        {
            // Read-only when the current data's password manager does not allow full editing.
            isReadOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            #region Init labellist
            try
            {
                InitDalvenexLabelList();
                InitLabelList();
                if (isMakingNewLabel)
                {
                    // Row 0 is selected with autoSelLabels forced on, so RowStateChanged does not
                    // also start a new label; NewLabel is then called directly, once.
                    bool tmpAutoSel = this.autoSelLabels;
                    autoSelLabels = true;
                    this.labelListDataGridView.Rows[0].Selected = true;
                    autoSelLabels = tmpAutoSel;
                    NewLabel();
                    if (isEnableAddFreeSizeLabel)
                    {
                        this.freeSizeRadioButton.Enabled = true;
                    }
                    else
                    {
                        this.freeSizeRadioButton.Enabled = false;
                    }
                }
                else
                {
                    // Editing an existing label: the new-label sources stay locked and okButton
                    // stays off until the user edits something.
                    groupBox2.Enabled = false;
                    InitLabelInfo();
                    okButton.Enabled = false;
                }
                #region < 改修時点でレイアウトに設定されているラベルデータを取得 >
                // Records, for every layout child that currently has a label, the gid its header
                // refers to. This snapshot drives IsUsedLabel and the rebinding in FormClosing.
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                List<Layout> layouts = data.layoutManager.layouts;
                foreach (Layout lyt in layouts)
                {
                    List<ChildLayout> children = lyt.childLayouts;
                    foreach(ChildLayout child in children)
                    {
                        PartnerLabel lbl = child.GetLabel();

                        if (lbl != null)
                        {

                            if (!lytLabel.ContainsKey(lyt.header.id))
                            {
                                lytLabel[lyt.header.id] = new Dictionary<int, string>();
                            }
                            lytLabel[lyt.header.id][child.cid] = child.header.labelGid;
                        }

                        
                    }
                }
                #endregion

                //ラベル設定ダイアログで呼ばれた場合はリストを触れないようにしてキャブションを保管しとく
                if (isConfigLabel)
                {
                    labelListDataGridView.Enabled = false;
                    configOldLblName = label.label.caption;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            #endregion
            // Applied after loading, so it overrides the enabled states that NewLabel and
            // InitLabelInfo have set.
            if (isReadOnly)
            {
                this.groupBox2.Enabled = false;
                this.okButton.Enabled = false;
                this.captionTextBox.Enabled = false;
                this.setMarginButton.Enabled = false;
                this.groupBox1.Enabled = false;
                this.printDarkNumericUpDown.Enabled = false;
                this.openBackImageButton.Enabled = false;
                this.removeBackImageButton.Enabled = false;
                this.rotImageButton.Enabled = false;
            }

            #region もし、Ver1.2.1以上ならファイルに保存するボタンをめんる
            // Without the save-to-file button, okButton is made taller to fill the freed space.
            if(ProgramSetting.IsAddVerDev())
            {
                this.saveFileButton.Visible = true;
            }
            else
            {
                this.saveFileButton.Visible = false;
                this.okButton.Height = 144;
            }
            #endregion

            InitUpDownLabel();
        }

        /// <summary>
        /// The move buttons are disabled in read-only, new-label and config modes. Otherwise the
        /// first selected row from 1 is found. Up needs index &gt; 1, so the new row is never
        /// swapped. Down needs a row below it. Example with four rows: row 1 gives up off and down
        /// on, row 3 up on and down off, and no selection (index 0) disables both.
        /// </summary>
        private void InitUpDownLabel()
        {
            if (isReadOnly || isMakingNewLabel || isConfigLabel)
            {
                this.upButton.Enabled = false;
                this.downButton.Enabled = false;
            }
            else
            {
                int curRowIndex = 0;
                 for (int i = 1; i < this.labelListDataGridView.RowCount; i++)
                 {
                     if (this.labelListDataGridView.Rows[i].Selected)
                     {
                         curRowIndex = i;
                         break;
                     }
                 }
                 this.upButton.Enabled = curRowIndex > 1;
                 this.downButton.Enabled = curRowIndex < this.labelListDataGridView.RowCount - 1
                                           && curRowIndex > 0;
            }
        }

        private void labelListDataGridView_EnabledChanged(object sender, EventArgs e)
        {
            // A disabled grid turns light gray, so locked modes are visible.
            this.labelListDataGridView.BackgroundColor = this.labelListDataGridView.Enabled ? this.BackColor : Color.LightGray;
            this.labelListDataGridView.DefaultCellStyle.BackColor = this.labelListDataGridView.Enabled ? this.BackColor : Color.LightGray;
        }
        /// <summary>
        /// 画面起動時のラベルコンボボックス作成
        /// </summary>
        private void InitDalvenexLabelList()
        {
            labelsComboBox.Items.Clear();
            PartnerLabel lbl = new PartnerLabel();
            for (int i = 0; i < dalvenexLabelManager.labels.Count; i++)
            {
                // Free-size entries are left out of the combo when isEnableAddFreeSizeLabel is
                // false.
                if (this.isEnableAddFreeSizeLabel || !dalvenexLabelManager.labels[i].label.isFreesizeLabel)
                {
                    labelsComboBox.Items.Add(dalvenexLabelManager.labels[i]);
                }
            }
            labelsComboBox.DropDownHeight = 500;
        }
        /// <summary>
        /// 画面起動時のラベルリスト作成
        /// </summary>
        private void InitLabelList()
        {
            // autoSelLabels stays on for the whole rebuild, so resetting RowCount and selecting
            // the current label do not run RowStateChanged.
            autoSelLabels = true;
            labelGid.Clear();
            labelListDataGridView.RowCount = 0;
            //GIDとお名前を対応させる
            foreach (PartnerLabel lbl in labelManager.labels)
            {
                // Duplicate gids are listed once. The grid gets one row per distinct gid plus the
                // new row; three labels give four rows.
                if (!labelGid.Contains(lbl.label.gid))
                {
                    labelGid.Add(lbl.label.gid);
                }
            }

            //リストボックスに表示
            labelListDataGridView.RowCount = labelGid.Count + 1;
            labelListDataGridView.ClearSelection();
            labelListDataGridView.Rows[0].Cells[0].Value = PartnerRes.userLabel;
            labelListDataGridView.Rows[0].Cells[1].Value = PartnerRes.NewData;
            labelListDataGridView.Rows[0].DividerHeight = 1;

            // For each row, every label with that gid is drawn in turn, so the last one wins. The
            // row holding the working label's gid is selected and stored in curIndex.
            for (int i = 1; i <= labelGid.Count; i++)
            {
                foreach (PartnerLabel lbl in labelManager.labels)
                {
                    if (lbl.label.gid == labelGid[i - 1])
                    {
                        SetLabelToGrid(lbl, i);
                    }
                }

                if (label != null)
                {
                    if (labelGid[i - 1] == label.label.gid)
                    {
                        labelListDataGridView.Rows[i].Selected = true;
                        curIndex = i;
                    }
                }

            }
            autoSelLabels = false;
        }

        /// <summary>
        /// Loads the working label into every control while isAutoSet is on, so no handler writes
        /// back or enables okButton. It also sets limits for each label: width minimum 23 or 24,
        /// height 10 to 800, gap 0 to 10, print darkness 1 to 16, and mark position up to
        /// LabelConst.MarkLocationMax.
        /// </summary>
        private void InitLabelInfo()
        {
            if (label == null) return;
            this.isAutoSet = true;
            if (label.label.isDalvenexLabel)
            {
                if (ProgramSetting.IsAddVerDev())
                { //Ver1.2.1以降の通常運転は新盛標準ラベルにも裏マーク位置を入力可
                    label9.Visible = true;
                    labelMarkNumericUpDown.Visible = true;
                }
                else
                {
                    label9.Visible = false;
                    labelMarkNumericUpDown.Visible = false;
                }
                // For these labels the width minimum is 23 in either mode; user labels get 24
                // unless ProgramSetting.IsAddVerDev() is true.
                widthNumericUpDown.Minimum = 23;
            }
            else
            {
                label9.Visible = true;
                labelMarkNumericUpDown.Visible = true;
                widthNumericUpDown.Minimum = ProgramSetting.IsAddVerDev() ? 23 : 24;

            }
            // Free-size labels have fixed height, gap, mark and type, so those controls are
            // disabled. Width is not disabled here.
            if (label.label.isFreesizeLabel)
            {
                gapNumericUpDown.Enabled = false;
                heightNumericUpDown.Enabled = false;
                labelMarkNumericUpDown.Enabled = false;
                setMarginButton.Enabled = false;
                labelTypeComboBox.Enabled = false;
            }
            else
            {
                gapNumericUpDown.Enabled = true;
                heightNumericUpDown.Enabled = true;
                labelMarkNumericUpDown.Enabled = true;
                setMarginButton.Enabled = !isReadOnly;
                labelTypeComboBox.Enabled = true;
            }
            // min is used only in the width hint text, and max sets both the width maximum and the
            // hint; the width minimum was set above.
            int min = 24;
            int max = 65;
            int hMin = 10;
            int hMax = 800;

            captionTextBox.Text = label.label.caption;
            if (captionTextBox.Text == "")
            {
                // Fallback text built from the size; width 40 and height 30.5 give 40×30.5mm.
                captionTextBox.Text = label.label.widthF.ToString("0.#") + "×" + label.label.heightF.ToString("0.#") + "mm";
            }

            // Value is set while the designer range of ±100000 still applies. Tightening Minimum
            // and Maximum afterwards makes NumericUpDown pull an out-of-range value into 10 to
            // 800.
            heightNumericUpDown.Value = (Decimal)label.label.heightF;
            heightNumericUpDown.Minimum = (Decimal)hMin;
            heightNumericUpDown.Maximum = (Decimal)hMax;
            label17.Text = "(" + hMin.ToString() + "～" + hMax.ToString() + ")";
            // The label is raised to the minimum first, because assigning a Value below Minimum
            // throws. Example: width 20 with minimum 24 is stored as 24, so the box and the label
            // agree.
            if (label.label.widthF < (int)widthNumericUpDown.Minimum)
            {
                label.label.widthF = (int)widthNumericUpDown.Minimum;
            }
            widthNumericUpDown.Value = (Decimal)label.label.widthF;
            widthNumericUpDown.Maximum = (Decimal)max;
            label14.Text = "(" + min.ToString() + "～" + max.ToString() + ")";

            gapNumericUpDown.Value = (decimal)label.label.gapF;
            gapNumericUpDown.Minimum = 0;
            gapNumericUpDown.Maximum = 10;
            // The combo order Mark, Gap, Continuous matches the indexes used in GetLabelMainOption
            // and the type handler. A continuous label disables the gap box.
            switch (label.label.labelType)
            {
                case LabelType.Mark:
                    labelTypeComboBox.SelectedIndex = 0;
                    gapNumericUpDown.Enabled = true;
                    break;
                case LabelType.Gap:
                    labelTypeComboBox.SelectedIndex = 1;
                    gapNumericUpDown.Enabled = true;
                    break;
                case LabelType.Contiue:
                    labelTypeComboBox.SelectedIndex = 2;
                    gapNumericUpDown.Enabled = false;
                    break;
            }


            labelMarkNumericUpDown.Value = Convert.ToDecimal(label.label.markLocation);
            labelMarkNumericUpDown.Text = label.label.markLocation.ToString();
            labelMarkNumericUpDown.Minimum = 0;
            labelMarkNumericUpDown.Maximum = (decimal)LabelConst.MarkLocationMax;
            captionTextBox.Text = label.label.caption;

            printDarkNumericUpDown.Value = label.label.printDark;
            printDarkNumericUpDown.Minimum = 1;
            printDarkNumericUpDown.Maximum = 16;
            // The background is decoded from label.imageData into a new Bitmap, so the stream can
            // be closed once decoding is done. The previous bmp is disposed first, and image gets
            // its own copy of the bytes.
            if (label.isUseImage)
            {
                if (label.imageData != null)
                {
                    using (MemoryStream fs = new MemoryStream(label.imageData))
                    {
                        if (bmp != null)
                        {
                            bmp.Dispose();
                        }
                        using (Image src = Image.FromStream(fs))
                        {
                            bmp = new Bitmap(src);
                        }
                        imagePictureBox.Image = bmp;
                        imagePictureBox.Refresh();
                        image = new byte[label.imageData.Length];
                        label.imageData.CopyTo(image, 0);
                    }

                    removeBackImageButton.Enabled = !isReadOnly;

                }
            }
            else
            {
                imagePictureBox.Image = null;
                imagePictureBox.Refresh();
            }

            // Size fields are editable for user labels, and for standard labels only when
            // ProgramSetting.IsAddVerDev() is true.
            groupBox1.Enabled = (!isReadOnly && (!label.label.isDalvenexLabel || ProgramSetting.IsAddVerDev()));
            if (label.isUseImage)
            {
                removeBackImageButton.Enabled = !isReadOnly;
                rotImageButton.Enabled = !isReadOnly;
            }
            else
            {
                removeBackImageButton.Enabled = false;
                rotImageButton.Enabled = false;
            }

            this.isAutoSet = false;
        }

        private void openBackImageButton_Click(object sender, EventArgs e)
        {
            SetBackImage();
        }

        private void removeBackImageButton_Click(object sender, EventArgs e)
        {
            RemoveBackImage();
        }

        /// <summary>
        /// Loads an image file, flattens it onto white, shrinks it if it is too large, and stores
        /// the encoded bytes in label.imageData with isUseImage set. The limits are 65 and 800
        /// scaled by 118 / 10, which gives 767 pixels wide and 9440 high. Any error is shown in a
        /// message box.
        /// </summary>
        private void SetBackImage()
        {
            try
            {
                int min = 65;
                int max = 800;

                System.Windows.Forms.OpenFileDialog ofd = new OpenFileDialog();
                ofd.Filter = PartnerRes.ImageFileExt;
                ofd.Multiselect = false;
                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    Bitmap bmp1 = new Bitmap(ofd.FileName);
                    // Drawing onto a white bitmap of the same size turns transparent areas white.
                    // It also lets the bitmap loaded from the file be disposed, which releases
                    // that file.
                    Bitmap dmyBmp = new Bitmap(bmp1.Width, bmp1.Height);
                    Graphics gptr = Graphics.FromImage(dmyBmp);
                    gptr.FillRectangle(Brushes.White, new Rectangle(0, 0, dmyBmp.Width, dmyBmp.Height));
                    gptr.DrawImage(bmp1, new Rectangle(0, 0, bmp1.Width, bmp1.Height), new Rectangle(0, 0, bmp1.Width, bmp1.Height), GraphicsUnit.Pixel);
                    gptr.Dispose();
                    bmp1.Dispose();
                    bmp1 = dmyBmp;

                    Boolean isSizeOver = false;
                    Rectangle srcImageRectangle = new Rectangle(0, 0, bmp1.Width, bmp1.Height);
                    if (srcImageRectangle.Width > ((min * 118.0) / 10.0))
                    {
                        isSizeOver = true;
                    }
                    if (srcImageRectangle.Height > ((max * 118.0) / 10.0))
                    {
                        isSizeOver = true;
                    }
                    // The larger of the two ratios scales both sides, so the aspect ratio is kept.
                    // Example: 1534 × 2000 gives ratioW 2.0 and ratioH about 0.21, so the image
                    // becomes 767 × 1000.
                    if (isSizeOver)
                    {
                        int mWidth = Convert.ToInt32((min * 118.0) / 10.0);
                        int mHeight = Convert.ToInt32((max * 118.0) / 10.0);

                        float ratioW = (float)srcImageRectangle.Width / (float)mWidth;
                        float ratioH = (float)srcImageRectangle.Height / (float)mHeight;

                        float ratio = (ratioW > ratioH) ? ratioW : ratioH;
                        // The ratio is clamped to at least 1, so an image is never enlarged.
                        ratio = (ratio > 1.0f) ? ratio : 1.0f;

                        srcImageRectangle.Width = (int)((float)srcImageRectangle.Width / ratio);
                        srcImageRectangle.Height = (int)((float)srcImageRectangle.Height / ratio);

                        Bitmap dmyBmp2 = new Bitmap(srcImageRectangle.Width, srcImageRectangle.Height);
                        Graphics gptr2 = Graphics.FromImage(dmyBmp2);
                        gptr2.DrawImage(bmp1, srcImageRectangle, new Rectangle(0, 0, bmp1.Width, bmp1.Height), GraphicsUnit.Pixel);
                        gptr2.Dispose();
                        bmp1.Dispose();
                        bmp1 = dmyBmp2;

                    }

                    // The bitmap is saved to a temporary file and read back, so image holds the
                    // file's encoded bytes rather than raw pixels.
                    string tmp = SpecialFolder.GetATempFileFullName(".tmp");
                    bmp1.Save(tmp);

                    using (FileStream fs = new FileStream(tmp, FileMode.Open, FileAccess.Read))
                    {
                        image = new byte[fs.Length];
                        fs.Read(image, 0, image.Length);
                    }


                    imagePictureBox.Image = bmp1;
                    imagePictureBox.Refresh();

                    // The displayed bitmap becomes bmp; the rotate handler works from it.
                    this.bmp = bmp1;

                    label.imageData = new byte[image.Length];
                    image.CopyTo(label.imageData, 0);
                    label.isUseImage = true;
                    removeBackImageButton.Enabled = !isReadOnly;
                    rotImageButton.Enabled = !isReadOnly;
                    okButton.Enabled = !isReadOnly;

                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Asks first, with No as the default button. On yes it drops the bitmap, the byte copy and
        /// the label's image data, and marks the label as edited.
        /// </summary>
        private void RemoveBackImage()
        {
            string s = MessageRes.AffirmRemoveLabelBackImage;
            DialogResult result = System.Windows.Forms.MessageBox.Show(s, PartnerRes.MessageBoxAffirm, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (result == DialogResult.No) return;

            if (bmp != null)
            {
                bmp.Dispose();
                bmp = null;
            }
            image = null;

            imagePictureBox.Image = null;
            imagePictureBox.Refresh();
            removeBackImageButton.Enabled = false;
            rotImageButton.Enabled = false;
            label.isUseImage = false;
            label.imageData = null;
            okButton.Enabled = true;
        }

        #endregion

        private void button4_Click(object sender, EventArgs e)
        {
            DoOk();
        }

        /// <summary>
        /// Saves the panel. In create mode (okButton text b1) it runs MakeLabel and switches to
        /// overwrite mode, and with isEndCloseForm it ends the dialog with OK and newLabelGid.
        /// Otherwise it checks the caption and RecoverLabel writes the copy back; in config mode it
        /// also ends the dialog. It returns false only when the caption check fails.
        /// </summary>
        private bool DoOKEx()
        { 
            #region 情報設定済みの新規ラベル作成
            if (okButton.Text == b1)
            {
                if (MakeLabel() == false)
                {
                    return false;
                }
                this.okButton.Text = b2;
                if (this.isEndCloseForm)
                {
                    this.newLabelGid = this.label.label.gid;
                    this.DialogResult = DialogResult.OK;
                }
                InitUpDownLabel();
            }
            #endregion
            #region 情報設定済みのラベル修正
            else
            {
                if (this.CheckCaption() == false) return false;

                if (this.curLayoutLabelGuid == this.label.label.gid)
                {
                    isUndoLayout = true;
                }
                RecoverLabel();
                if (this.isConfigLabel)
                {
                    isUndoLayout = true;
                    isConfigLabel = false;
                    // Read after RecoverLabel, so it is the gid just issued, not the one the label
                    // had when the dialog opened.
                    this.newLabelGid = this.label.label.gid;
                    DialogResult = DialogResult.OK;
                }
            }
            #endregion

            // A disabled okButton marks the panel as saved; RowStateChanged and FormClosing rely
            // on this to skip their save prompts.
            if (isMakingNewLabel == false)
            {
                okButton.Enabled = false;
            }
            return true;
        }

        protected override void DoOk()
        {
            DoOKEx();
        }

        /// <summary>
        /// Points every lytLabel entry that held prevGid at the working label's current gid.
        /// Matches are first collected into a second dictionary and applied in a separate pass,
        /// because a Dictionary cannot be changed while it is being enumerated.
        /// </summary>
        private void ReplaceLayoutGid(string prevGid)
        {
            //prevGidを利用しているレイアウトをコピー
            Dictionary<int, Dictionary<int, string>> modifiedLayouts = new Dictionary<int, Dictionary<int, string>>();
            //ラベルの置換(借入)
            foreach (KeyValuePair<int, Dictionary<int, string>> layoutLabels in lytLabel)
            {
                foreach (KeyValuePair<int, string> labelSeq in layoutLabels.Value)
                {
                    if (labelSeq.Value == prevGid)
                    {
                        if (!modifiedLayouts.ContainsKey(layoutLabels.Key))
                        {
                            modifiedLayouts[layoutLabels.Key] = new Dictionary<int, string>();
                        }
                        modifiedLayouts[layoutLabels.Key][labelSeq.Key] = label.label.gid;
                    }
                }
            }
            //ラベルの置換(当て込み)
            foreach (KeyValuePair<int, Dictionary<int, string>> modifiedLayoutLabels in modifiedLayouts)
            {
                foreach (KeyValuePair<int, string> labelSeq in modifiedLayoutLabels.Value)
                {
                    if (lytLabel.ContainsKey(modifiedLayoutLabels.Key))
                    {
                        if (lytLabel[modifiedLayoutLabels.Key].ContainsKey(labelSeq.Key))
                        {
                            lytLabel[modifiedLayoutLabels.Key][labelSeq.Key] = labelSeq.Value;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires on every row state change and acts only when a row becomes selected. If there are
        /// unsaved edits (okButton enabled), outside the Ex modes and closing, it offers to save
        /// first; if that save fails it reselects curIndex under autoSelLabels and stops. Row 0
        /// starts a new label. Any other row first snapshots an unfinished new label into newLabel,
        /// then loads a copy of the chosen label.
        /// </summary>
        private void labelListDataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (this.autoSelLabels){return;}
            // Negative indexes are ignored.
            if (e.Row.Index < 0) return;
            if (this.okButton.Enabled && e.Row.Selected && !isMakingNewLabelEx && !isConfigLabelEx && !this.isClosing)
            {
                DialogResult dr = MessageBox.Show(this, MessageRes.LabelAddSave, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dr == DialogResult.Yes)
                {
                    if (this.DoOKEx() == false)
                    {
                        if (e.Row.Index >= 0 && e.Row.Index < labelListDataGridView.Rows.Count)
                        {
                            bool tmp = autoSelLabels;
                            autoSelLabels = true;
                            labelListDataGridView.ClearSelection();
                            labelListDataGridView.CurrentCell = null;
                            // curIndex is still the row shown before this change, so the user
                            // stays on the label whose caption was rejected.
                            labelListDataGridView.Rows[this.curIndex].Selected = true;
                            autoSelLabels = tmp;
                            return;
                        }
                    }
                }
            }
            // Hover colours on all other rows are reset, whatever the new state of this row.
            ClearCellsBackColor(e.Row.Index);
            #region 新規作成で設定した値を fix

            if (e.Row.Selected)
            {
                if (e.Row.Index == 0)
                {
                    // In read-only mode, selecting the new row does nothing more.
                    if (this.isReadOnly) return;
                    this.NewLabel();
                    this.okButton.Enabled = true;
                    this.InitUpDownLabel();
                curIndex = e.Row.Index;

                }
                else
                {
                    int selectedRow = e.Row.Index;
                    if (isMakingNewLabel)
                    {
                        isMakingNewLabel = false;
                        labelProButton.Enabled = true;
                        label23.Enabled = true;
                        printDarkNumericUpDown.Enabled = !isReadOnly;
                        groupBox4.Enabled = true;
                        this.okButton.Text = b2;
                        groupBox2.Enabled = false;
                        // The unfinished label is kept with the caption as typed, so NewLabel can
                        // restore it when row 0 is chosen again.
                        newLabel = label.Copy();
                        newLabel.label.caption = captionTextBox.Text;
                    }

                    okButton.Enabled = false;
                    // Row n maps to labelGid[n - 1]; the first label in labelManager with that gid
                    // is copied into the panel.
                    string selectedGid = labelGid[selectedRow - 1];

                    this.InitUpDownLabel();
                    foreach (PartnerLabel tmpLabel in labelManager.labels)
                    {
                        if (selectedGid == tmpLabel.label.gid)
                        {
                            label = tmpLabel.Copy();
                            InitLabelInfo();
                            curIndex = e.Row.Index;
                            return;
                        }
                    }
                }
            }
            #endregion
        }

        private void ClearCellsBackColor(int p)
        {
            for (int i = 0; i < this.labelListDataGridView.RowCount; i++)
            {
                if (i == p) continue;
                this.labelListDataGridView.Rows[i].Cells[0].Style.BackColor = this.BackColor;
                this.labelListDataGridView.Rows[i].Cells[1].Style.BackColor = this.BackColor;
            }
        }

        private void captionTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            // Any caption typed during new-label mode stops size edits from overwriting it.
            if (this.isMakingNewLabel)
            {
                this.newLabelModefiedCaption = true;
                this.prevCaption = captionTextBox.Text;
            }
            okButton.Enabled = !isReadOnly;
        }

        /// <summary>
        /// When an existing label is edited, a valid caption is written into the working label as
        /// soon as focus leaves the box, and a failed check shows its message. New labels get their
        /// caption in MakeLabel instead.
        /// </summary>
        private void captionTextBox_Leave(object sender, EventArgs e)
        {
            if (!this.isMakingNewLabel)
            {
                if (this.CheckCaptionModify())
                {
                    label.label.caption = captionTextBox.Text;
                }
            }

        }

        /// <summary>
        /// Settles unsaved work, then applies the session to the current data. For a pending new
        /// label it asks yes, no or cancel: yes runs MakeLabel, no closes with Cancel, cancel keeps
        /// the form open. For unsaved edits to an existing label, yes checks the caption and runs
        /// RecoverLabel. Unless closing was cancelled, it then rebinds layouts, replaces
        /// data.labelManager with a copy of the edited manager, and registers undo data.
        /// </summary>
        private void LabelManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {

            // Blocks the row-change prompt while closing; every path that cancels the close resets
            // it so the form works normally again.
            this.isClosing = true;
            if (isMakingNewLabel)
            {
                DialogResult dr = MessageBox.Show(MessageRes.LabelAddNew, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                if (dr == DialogResult.Yes)
                {
                    if (MakeLabel() == false)
                    {
                        e.Cancel = true;
                        this.isClosing = false;
                        return;
                    }
                    if (isEndCloseForm)
                    {
                        newLabelGid = label.label.gid;
                    }
                    DialogResult = DialogResult.OK;
                }
                else if (dr == DialogResult.No)
                {
                    DialogResult = DialogResult.Cancel;
                }
                else if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    this.isClosing = false;
                    return;
                }
            }
            else if(okButton.Enabled)
            {
                DialogResult dr = MessageBox.Show(MessageRes.LabelAddSave, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button3);
                if (dr == DialogResult.Yes)
                {
                    if (CheckCaption() == false)
                    {
                        e.Cancel = true;
                        this.isClosing = false;
                        return;
                    }
                    label.label.caption = captionTextBox.Text;
                    RecoverLabel();
                    newLabelGid = label.label.gid;
                    DialogResult = DialogResult.OK;
                }
                else if (dr == DialogResult.No)
                {
                    DialogResult = DialogResult.Cancel;
                }
                else if (dr == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    this.isClosing = false;
                    return;
                }
            }
            //ラベルの名称とGIDの対応を変更
            //レイアウトの置換
            //リソースを剥ぐ
            #region < 修正したラベル情報を元にレイアウトを補正 >
            List<IUndoData> undos = new List<IUndoData>();
            Dictionary<int, Layout> modifiedLayouts = new Dictionary<int, Layout>();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            List<Layout> layouts = data.layoutManager.layouts;
            // Compared before data.labelManager is replaced, so it tells whether this session
            // changed the list; only then is the manager added to the undo data.
            bool isLblModified = !data.labelManager.Equals(this.labelManager);
            foreach (Layout lyt in layouts)
            {
                List<ChildLayout> children = lyt.childLayouts;
                foreach (ChildLayout child in children)
                {
                    PartnerLabel lbl = child.GetLabel();
                    if (lbl != null)
                    {
                        // A child is rebound when lytLabel holds a different gid for it than the
                        // label it resolves to now, as happens after RecoverLabel issued a new
                        // gid. The gid is looked up in the standard list first, then among the
                        // edited user labels. If neither has it, the child is left as it is.
                        if (lytLabel.ContainsKey(lyt.header.id) && lytLabel[lyt.header.id].ContainsKey(child.cid)
                            && lbl.label.gid != lytLabel[lyt.header.id][child.cid])
                        {
                            //  replaced
                            PartnerLabel newLbl = null;
                            string curGid = lytLabel[lyt.header.id][child.cid];
                            foreach (PartnerLabel sLbl in dalvenexLabelManager.labels)
                            {
                                if (sLbl.label.gid == curGid)
                                {
                                    newLbl = sLbl;
                                    break;
                                }
                            }
                            if (newLbl == null)//ユーザ定義ラベル
                            {
                                foreach (PartnerLabel uLbl in labelManager.labels)
                                {
                                    if (uLbl.label.gid == curGid)
                                    {
                                        newLbl = uLbl;
                                        break;
                                    }
                                }
                            }
                            if (newLbl == null)
                            {
                                continue;
                            }
                            if (newLbl.isUseImage)
                            {
                                newLbl.MakeBackImage();
                            }
                            child.header.labelGid = newLbl.label.gid;
                            if (!modifiedLayouts.ContainsKey(lyt.header.id))
                            {
                                // Each changed layout is recorded once, even when several of its
                                // children were rebound.
                                modifiedLayouts[lyt.header.id] = lyt;
                            }
                        }
                    }
                }
            }
            foreach (KeyValuePair<int, Layout> modifiedLayout in modifiedLayouts)
            {
                undos.Add(modifiedLayout.Value);
            }
            #endregion
            // The data receives a copy and the form's manager is disposed, so labelManager must
            // not be used after the form closes. Dot data is then recomputed for every stored
            // label.
            data.labelManager = this.labelManager.Copy();
            labelManager.Dispose();
            foreach (PartnerLabel lbl in data.labelManager.labels)
            {
                lbl.GetLabelDot(0f);
            }
            if (isLblModified)
            {
                undos.Add(data.labelManager);
            }            
            // No undo entry is registered in the Ex modes or when isNewLabelNotUndo is set.
            if (!isMakingNewLabelEx && !isConfigLabelEx && !isNewLabelNotUndo)
            {
                if (undos.Count > 0)
                {
                    MainFormNeoX.GetForm().method.undo.ModifyLabelManager(undos.ToArray());
                }
            }

            // Forces a full collection, including pending finalizers, after the bitmaps and the
            // manager above have been released.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
      
        }

        /// <summary>
        /// Deletes the label in the panel. A label referenced by a layout in lytLabel is refused.
        /// After confirmation, the first label with that gid is removed, along with its grid row
        /// (list index + 1) and its labelGid entry. The row that now sits in that place is selected
        /// and loaded, or the previous row if the deleted label was last.
        /// </summary>
        private void DeleteLabel()
        {
            if (IsUsedLabel(label.label.gid))
            {
                MessageBox.Show(MessageRes.LabelRemoveUsingError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            if (MessageBox.Show(string.Format(MessageRes.LabelDeleteAffirm, label.label.caption), PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No) return;
            int selectedIndex = 0;
            for (int i = 0; i < labelManager.labels.Count; i++)
            {
                if (labelManager.labels[i].label.gid == label.label.gid)
                {
                    labelManager.labels.RemoveAt(i);
                    selectedIndex = i;
                    break;
                }

            }
            if (selectedIndex >= 0 && (selectedIndex < labelListDataGridView.Rows.Count - 1))
            {
                labelListDataGridView.Rows.RemoveAt(selectedIndex + 1);
                labelGid.RemoveAt(selectedIndex);
            }
            // Example with labels A, B and C in rows 1 to 3: deleting B removes row 2 and selects
            // the new row 2, which is C; deleting C selects row 2, which is B.
            int nextLblIdx = 0;
            if (selectedIndex + 1 < this.labelListDataGridView.RowCount)
            {
                this.labelListDataGridView.Rows[selectedIndex + 1].Selected = true;
                nextLblIdx = selectedIndex + 1;
            }
            else
            {
                this.labelListDataGridView.Rows[selectedIndex].Selected = true;
                nextLblIdx = selectedIndex;
            }
            // If the selected row is the new row, label is not replaced here.
            if (nextLblIdx > 0 && nextLblIdx <= this.labelManager.labels.Count)
            {
                this.label = this.labelManager.labels[nextLblIdx - 1].Copy();
            }
            InitLabelInfo();
            this.InitUpDownLabel();
        }

        /// <summary>
        /// True when any layout child recorded in lytLabel refers to the gid. ReplaceLayoutGid
        /// keeps lytLabel current, so a label saved again under a new gid is still found.
        /// </summary>
        private bool IsUsedLabel(string p)
        {
            foreach (KeyValuePair<int, Dictionary<int, string>> lytLblPair in this.lytLabel)
            {
                foreach (KeyValuePair<int, string> lytLblGid in lytLblPair.Value)
                {
                    if (lytLblGid.Value == p) return true;
                }
                
            }
            return false;
        }
        #region ラベルタイプ変更

        /// <summary>
        /// User change of label type. Mark forbids cutting; gap and continuous allow it. Continuous
        /// also zeroes and disables the gap, and the gap box's own ValueChanged then stores gap 0
        /// in the label when the value actually changes.
        /// </summary>
        private void labelTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            switch (labelTypeComboBox.SelectedIndex)
            {
                case 0:
                    label.label.labelType = LabelType.Mark;
                    this.gapNumericUpDown.Enabled = true;
                    label.label.isForbidCut = true;
                    break;
                case 1:
                    label.label.labelType = LabelType.Gap;
                    this.gapNumericUpDown.Enabled = true;
                    label.label.isForbidCut = false;
                    break;
                case 2:
                    label.label.labelType = LabelType.Contiue;
                    this.gapNumericUpDown.Enabled = false;
                    gapNumericUpDown.Value = 0;
                    label.label.isForbidCut = false;
                    break;
            }
            if (isMakingNewLabel)
            {
                // Checking userRadioButton runs its handler, which gives the label a new gid,
                // resets the mark position and caption, and reloads the panel.
                userRadioButton.Checked = true;
            }
            okButton.Enabled = !isReadOnly;
        }
        #endregion
        #region ラベル再生成

        /// <summary>
        /// Writes the working label back into labelManager at the position of its gid in labelGid,
        /// updates that grid row, and then issues a new gid for both the stored label and the panel
        /// copy. ReplaceLayoutGid moves the layout references from the old gid to the new one, so
        /// FormClosing can rebind those layouts. It does nothing in new-label mode or when the gid
        /// is not listed.
        /// </summary>
        private void RecoverLabel()
        {
            if (isMakingNewLabel) return;
            for (int i = 0; i < labelGid.Count; i++)
            {
                if (label.label.gid == labelGid[i])
                {
                    if (i < labelManager.labels.Count)
                    {
                        // Sensor settings of the detection method not in use are cleared, as in
                        // GetLabelMainOption.
                        if (label.label.labelType == LabelType.Gap)
                        {
                            label.label.markSensitivity = 0;
                            label.label.markDCP = 0;
                        }
                        if (label.label.labelType == LabelType.Mark)
                        {
                            label.label.gapDCP = 0;
                            label.label.gapSensitivity = 0;
                        }
                        // The copy is stored before the gid changes, and the stored label's gid is
                        // set separately afterwards, so the list entry, labelGid and label end up
                        // with the same new gid.
                        labelManager.labels[i] = label.Copy();
                        this.labelListDataGridView.Rows[i + 1].Cells[1].Value = label.label.caption;
                        if (!label.label.isDalvenexLabel)
                        {
                            this.labelListDataGridView.Rows[i + 1].Cells[0].Value = PartnerRes.userLabel;
                        }
                        string prevGid = label.label.gid;
                        string newGid = Guid.NewGuid().ToString();
                        label.label.gid = newGid;
                        labelGid[i] = newGid;
                        labelManager.labels[i].label.gid = newGid;

                        ReplaceLayoutGid(prevGid);
                        return;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Stores the width rounded to one decimal and adjusts the left and right print margins to
        /// it.
        /// </summary>
        private void widthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            label.label.widthF = Convert.ToInt32((Convert.ToDecimal(widthNumericUpDown.Value) * 10)) / (float)10.0;

            #region ラベル幅と印刷領域マージン（左右）
            // Above 56 mm, the left margin becomes at least half the excess, rounded up to 0.1,
            // and the right margin copies it. Width 60 gives (60 − 56) / 2 = 2.0; width 57.3 gives
            // 0.65, rounded up to 0.7.
            if (label.label.widthF > 56)
            {
                float tmpWidthMargin = (float)Math.Ceiling((label.label.widthF - 56) / 2 * 10) / (float)10;
                if (label.label.leftMarginF < tmpWidthMargin)
                    label.label.leftMarginF = tmpWidthMargin;
                label.label.rightMarginF = label.label.leftMarginF;
            }
            if (label.label.widthF < 41)
            {
                // Below 41 mm, the left margin is capped through integer steps. Width 30 gives
                // 3000 − 100 = 2900, / 2 = 1450, / 10 = 145, then / 10 = 14.5, so the cap is 14.5;
                // the right margin copies the left.
                float temp = (int)(Convert.ToInt32(label.label.widthF * 100 - 100) / 2 / 10) / (float)10;
                label.label.leftMarginF = Math.Min(label.label.leftMarginF, temp);
                label.label.rightMarginF = label.label.leftMarginF;
            }
            #endregion

            label.GetLabelDot(0f);

            // In new-label mode, unless the user typed a caption, the caption follows the size.
            // Free-size labels get LabelFreeSize plus the width; others get width × height, such
            // as 40×30mm. A width change also turns a standard pick into a user label.
            if (isMakingNewLabel)
            {
                if (this.freeSizeRadioButton.Checked)
                {
                    if (!newLabelModefiedCaption)
                    {
                        // isAutoSet keeps the caption's TextChanged from marking this generated
                        // text as typed by the user.
                        isAutoSet = true;
                        label.label.caption = PartnerRes.LabelFreeSize + label.label.widthF.ToString("0.#") + "mm";
                        captionTextBox.Text = label.label.caption;
                        isAutoSet = false;
                    }
                }
                else
                {
                    userRadioButton.Checked = true;
                    if (!newLabelModefiedCaption)
                    {
                        isAutoSet = true;
                        label.label.caption = label.label.widthF.ToString("0.#") + "×" + label.label.heightF.ToString("0.#") + "mm";
                        captionTextBox.Text = label.label.caption;
                        isAutoSet = false;
                    }
                }
            }
            okButton.Enabled = !isReadOnly;
        }

        private void gapNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (this.isAutoSet) return;
            label.label.gapF = Convert.ToInt32((Convert.ToDecimal(gapNumericUpDown.Value) * 10)) / (float)10.0;
            label.GetLabelDot(0f);
            if (isMakingNewLabel)
            {
                userRadioButton.Checked = true;
            }
            okButton.Enabled = !isReadOnly;
        }
        #region ラベル高さ変更

        /// <summary>
        /// Stores the height rounded to one decimal, then adjusts the top and bottom margins. The
        /// adjustment depends on where the previous and new heights fall relative to 798.
        /// </summary>
        private void heightNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            float prevHeightF = label.label.heightF;
            label.label.heightF = Convert.ToInt32((Convert.ToDecimal(heightNumericUpDown.Value) * 10)) / (float)10.0;

            #region ラベル高さと上下印刷余白
            int outlineHeight = 798;
            // Dropping from above 798 to 798 or less raises both margins to at least 1. Shrinking
            // while staying above 798 raises them to at least half of what remains up to 800,
            // rounded up to 0.1: height 799.5 gives (800 − 799.5) / 2 = 0.25, which becomes 0.3.
            if ((prevHeightF > outlineHeight) && (label.label.heightF <= outlineHeight))
            {
                label.label.topMarginF = Math.Max(1f, label.label.topMarginF);
                label.label.bottomMarginF = Math.Max(1f, label.label.bottomMarginF);
            }
            else if ((prevHeightF > outlineHeight) && (label.label.heightF > outlineHeight) && (label.label.heightF < prevHeightF))
            {
                float temp = (float)(Math.Ceiling((800 - label.label.heightF) / 2 * 10) / 10.0);
                label.label.topMarginF = Math.Max(temp, label.label.topMarginF);
                label.label.bottomMarginF = Math.Max(temp, label.label.bottomMarginF);
            }

            // Below 41, the same cap as for width applies: height 20 gives 1900 / 2 = 950, / 10 =
            // 95, then 9.5.
            if (label.label.heightF < 41)
            {
                float temp = (int)(Convert.ToInt32(label.label.heightF * 100 - 100) / 2 / 10) / (float)10;
                label.label.topMarginF = Math.Min(temp, label.label.topMarginF);
                label.label.bottomMarginF = Math.Min(temp, label.label.bottomMarginF);

            }
            #endregion

            label.GetLabelDot(0f);

            if (isMakingNewLabel)
            {
                userRadioButton.Checked = true;
                if (!newLabelModefiedCaption)
                {
                    isAutoSet = true;
                    label.label.caption = label.label.widthF.ToString("0.#") + "×" + label.label.heightF.ToString("0.#") + "mm";
                    captionTextBox.Text = label.label.caption;
                    isAutoSet = false;
                }
            }
            okButton.Enabled = !isReadOnly;
        }

        private void labelMarkNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            label.label.markLocation = Convert.ToInt32((Convert.ToDecimal(labelMarkNumericUpDown.Value) * 10)) / (float)10.0;
            okButton.Enabled = !isReadOnly;
        }

        /// <summary>
        /// Stores the box value as a byte; InitLabelInfo limits the box to 1 to 16.
        /// </summary>
        private void printDarkNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (isMakingNewLabel)
            {
                label.label.printDark = (byte)printDarkNumericUpDown.Value;
            }
            else if (dalvenexLabelManager.Contains(label.label.gid))
            {
                label.label.printDark = (byte)printDarkNumericUpDown.Value;
            }
            else
            {
                label.label.printDark = (byte)(int)printDarkNumericUpDown.Value;
            }
            okButton.Enabled = !isReadOnly;
        }

        /// <summary>
        /// A combo entry was picked: the working label becomes a copy of it and the panel reloads.
        /// The -1 set when the combo is cleared is ignored.
        /// </summary>
        private void labelsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (labelsComboBox.SelectedIndex < 0) return;
            newLabelModefiedCaption = false;
            PartnerLabel tmp = labelsComboBox.Items[labelsComboBox.SelectedIndex] as PartnerLabel;
            if (tmp == null) return;
            this.label = tmp.Copy();
            InitLabelInfo();
        }
        #endregion

        /// <summary>
        /// Owner-draws combo entries. Selected entries are drawn on the highlight colour with white
        /// text; others on white, or light gray when the combo is disabled. A PartnerLabel entry is
        /// drawn by its caption after the icon gap, and any other item by its ToString.
        /// </summary>
        private void labelsComboBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }
            if (labelsComboBox.Items.Count <= 0)
            {
                return;
            }
            Font font = new Font("MS Gothic", 9);
            Brush textbrush;
            if ((e.State & DrawItemState.Selected) != 0)
            {
                SolidBrush selectedItemBrush = new SolidBrush(SystemColors.MenuHighlight);
                e.Graphics.FillRectangle(selectedItemBrush, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height));
                selectedItemBrush.Dispose();
                textbrush = Brushes.White;
            }
            else
            {
                Brush backBrush = Brushes.White;
                if(!((Control)sender).Enabled)
                {
                    backBrush = Brushes.LightGray;
                }
                e.Graphics.FillRectangle(backBrush, new Rectangle(e.Bounds.Left, e.Bounds.Top, e.Bounds.Width, e.Bounds.Height));
                textbrush = Brushes.Black;
            }
            string str = labelsComboBox.Items[e.Index].ToString();
            PartnerLabel lbl = labelsComboBox.Items[e.Index] as PartnerLabel;
            if (lbl == null)
            {
                e.Graphics.DrawString(labelsComboBox.Items[e.Index].ToString(), font, textbrush,
                    new PointF((float)(e.Bounds.Left), (float)(e.Bounds.Top)));
            }
            else
            {
                str = lbl.label.caption;
                // The three leading spaces leave room for the 14 × 14 icon. dalvenexLabel1 marks
                // entries of the standard list; dalvenexLabel2 marks labels flagged isDalvenexLabel
                // that are not in it.
                string addStr = "   ";
                if (this.dalvenexLabelManager.Contains(lbl.label.gid))
                {
                    e.Graphics.DrawImage(PartnerRes.dalvenexLabel1, new Rectangle(e.Bounds.Left, e.Bounds.Top, 14, 14));
                }
                else
                {
                    if (lbl.label.isDalvenexLabel)
                    {
                        e.Graphics.DrawImage(PartnerRes.dalvenexLabel2, new Rectangle(e.Bounds.Left, e.Bounds.Top, 14, 14));
                    }
                }
                str = addStr + str;
                e.Graphics.DrawString(str, font, textbrush, 
                    new PointF((float)(e.Bounds.Left), (float)(e.Bounds.Top)));
            }
        }

        private void deleteLabelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteLabel();
        }

        /// <summary>
        /// Switches to picking a standard label: the other sources are unchecked and the combo is
        /// enabled. With nothing selected, it looks for the entry whose gid equals that of a new
        /// PartnerLabel and otherwise takes entry 0; selecting it raises SelectedIndexChanged,
        /// which loads the label. With an entry already selected, that entry is loaded here.
        /// </summary>
        private void dalvenexRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (dalvenexRadioButton.Checked)
            {
                userRadioButton.Checked = false;
                freeSizeRadioButton.Checked = false;
                newLabelModefiedCaption = false;
                this.labelsComboBox.Enabled = !isReadOnly;
                if (labelsComboBox.SelectedIndex < 0)
                {
                    PartnerLabel tmp = new PartnerLabel();
                    for (int i = 0; i < labelsComboBox.Items.Count; i++)
                    {
                        PartnerLabel lbl = labelsComboBox.Items[i] as PartnerLabel;
                        if (lbl.label.gid == tmp.label.gid)
                        {
                            labelsComboBox.SelectedIndex = i;
                            break;
                        }
                    }
                    if (labelsComboBox.SelectedIndex < 0)
                    {
                        // The fallback needs at least one entry in the combo.
                        labelsComboBox.SelectedIndex = 0;
                    }
                }
                else
                {
                    PartnerLabel lbl = labelsComboBox.Items[labelsComboBox.SelectedIndex] as PartnerLabel;
                    if (lbl != null)
                    {
                        this.label = lbl.Copy();
                    }
                    else
                    {
                        return;
                    }
                    this.InitLabelInfo();
                }
                // Runs after InitLabelInfo, so the size fields end up locked even where
                // InitLabelInfo would have enabled them for a standard label.
                groupBox1.Enabled = false;
            }
        }

        /// <summary>
        /// Turns the working label into a new user label based on its current values: new gid, not
        /// standard, not free-size, mark position 0. The caption is width × height with decimals
        /// dropped by the "0" format, so 40 and 30 give 40×30mm.
        /// </summary>
        private void userRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (userRadioButton.Checked)
            {
                this.dalvenexRadioButton.Checked = false;
                this.newLabelModefiedCaption = false;
                if (this.label == null)
                {
                    this.label = new PartnerLabel();
                }
                this.label.label.gid = System.Guid.NewGuid().ToString();
                this.label.label.isDalvenexLabel = false;
                this.label.label.markLocation = 0;
                this.label.label.caption = label.label.widthF.ToString("0") + "×" + label.label.heightF.ToString("0") + "mm"; ;
                this.label.label.isFreesizeLabel = false;
                this.InitLabelInfo();
                labelsComboBox.Enabled = false;
                groupBox1.Enabled = !isReadOnly;

                // Set after InitLabelInfo, from the type as loaded: only mark labels forbid
                // cutting.
                label.label.isForbidCut = (label.label.labelType == LabelType.Mark);
            }
        }

        private void labelsComboBox_EnabledChanged(object sender, EventArgs e)
        {
            // Clearing the selection means dalvenexRadioButton's handler finds no selection next
            // time and picks its default entry.
            if (!labelsComboBox.Enabled)
            {
                labelsComboBox.SelectedIndex = -1;
            }
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Delete is offered only on label rows, and not in read-only mode.
            if (this.labelListDataGridView.Rows[0].Selected)
            {
                this.deleteLabelToolStripMenuItem.Enabled = false;
            }
            else
            {
                this.deleteLabelToolStripMenuItem.Enabled = !isReadOnly;
            }
        }

        private void LabelManagerForm_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// After confirmation, with No as the default, turns the label into a continuous user label
        /// with no gap and no mark and a top margin of at least 2. It regenerates the caption from
        /// the size and reloads the panel. The combo and box assignments also run their own
        /// handlers, because isAutoSet is off here.
        /// </summary>
        private void setMarginButton_Click(object sender, EventArgs e)
        {

            if (MessageBox.Show(this,MessageRes.LabelContinueSet, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;

            if (label.label.topMarginF < 2)
            {
                label.label.topMarginF = 2;
            }
            label.label.gapF = 0;
            gapNumericUpDown.Value = 0;
            label.label.labelType = LabelType.Contiue;
            labelTypeComboBox.SelectedIndex = 2;
            label.label.isForbidCut = false;
            label.label.markLocation = 0;
            labelMarkNumericUpDown.Value = 0;
            label.GetLabelDot(0);
            label.label.isDalvenexLabel = false;
            label.label.caption = label.label.widthF.ToString("0") + "×" + label.label.heightF.ToString("0") + "mm"; ;
            InitLabelInfo();
            // The size fields are unlocked afterwards, even for a label that was a standard label
            // before.
            groupBox1.Enabled = true;
            okButton.Enabled = true;
        }

        private void labelListDataGridView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            // Hover highlight applies to label rows only, not row 0, and not to selected cells.
            if(e.ColumnIndex < 0 || e.RowIndex <= 0) return;
            DataGridViewCell cell = labelListDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.Selected) return;
            labelListDataGridView.Rows[e.RowIndex].Cells[0].Style.BackColor = Color.Lavender;
            labelListDataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = Color.Lavender;
        }

        private void labelListDataGridView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            // Leaving restores the form colour on any unselected row, including row 0.
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;
            DataGridViewCell cell = labelListDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex];
            if (cell.Selected) return;
            labelListDataGridView.Rows[e.RowIndex].Cells[0].Style.BackColor = this.BackColor;
            labelListDataGridView.Rows[e.RowIndex].Cells[1].Style.BackColor = this.BackColor;
        }

        /// <summary>
        /// Rotates the background 90° clockwise through a copy, replaces bmp, re-encodes it through
        /// a temporary file as SetBackImage does, and stores the bytes in label.imageData. Any
        /// error is shown in a message box.
        /// </summary>
        private void rotImageButton_Click(object sender, EventArgs e)
        {
            try
            {
                Bitmap dmyBmp = new Bitmap(bmp.Width, bmp.Height);
                Graphics gptr = Graphics.FromImage(dmyBmp);
                gptr.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                gptr.Dispose();

                dmyBmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
                if (bmp != null)
                {
                    bmp.Dispose();
                    bmp = null;
                }
                bmp = dmyBmp;

                string tmp = SpecialFolder.GetATempFileFullName(".tmp");
                bmp.Save(tmp);

                using (FileStream fs = new FileStream(tmp, FileMode.Open, FileAccess.Read))
                {
                    image = new byte[fs.Length];
                    fs.Read(image, 0, image.Length);
                }


                imagePictureBox.Image = bmp;
                imagePictureBox.Refresh();

                label.imageData = new byte[image.Length];
                image.CopyTo(label.imageData, 0);
                label.isUseImage = true;
                okButton.Enabled = true;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Turns the working label into a free-size user label: height 800, continuous with no gap
        /// or mark, top margin 2 and bottom margin 1, a new gid, and a caption of LabelFreeSize
        /// plus the width. Cutting is allowed, and InitLabelInfo disables the fixed fields.
        /// </summary>
        private void freeSizeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (this.freeSizeRadioButton.Checked)
            {
                this.dalvenexRadioButton.Checked = false;
                this.newLabelModefiedCaption = false;
                if (this.label == null)
                {
                    this.label = new PartnerLabel();
                }
                this.label.label.gid = System.Guid.NewGuid().ToString();
                this.label.label.isDalvenexLabel = false;
                this.label.label.markLocation = 0;
                this.label.label.caption = PartnerRes.LabelFreeSize + label.label.widthF.ToString("0.#")+"mm";
                this.label.label.heightF = 800;
                this.label.label.isFreesizeLabel = true;
                this.label.label.gapF = 0;
                this.label.label.markLocation = 0;

                this.label.label.labelType = LabelType.Contiue;
                this.label.label.topMarginF = 2;
                this.label.label.bottomMarginF = 1;
                this.label.GetLabelDot(0);
                this.InitLabelInfo();
                this.labelsComboBox.Enabled = false;
                this.groupBox1.Enabled = !this.isReadOnly;

                label.label.isForbidCut = false;
            }
        }

        /// <summary>
        /// Writes the panel's label, as currently edited, to a .label file through
        /// DataCenter.GetET(). The suggested file name is the label's caption.
        /// </summary>
        private void saveFileButton_Click(object sender, EventArgs e)
        {
            SaveFileDialog ofd = new SaveFileDialog();
            ofd.Filter = "neoXPartner Label File(*.label)|*.label";
            ofd.FileName = this.label.label.caption;
            ofd.AddExtension = true;
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                this.label.WriteToLabelFile(ofd.FileName, DataCenter.GetET());
            }
        }

        private void upButton_Click(object sender, EventArgs e)
        {
            int curRowIndex = 0;
            // The search starts at row 2, because row 1 cannot move up; the selected row is
            // swapped with the one above it.
            for (int i = 2; i < this.labelListDataGridView.RowCount; i++)
            {
                if (this.labelListDataGridView.Rows[i].Selected)
                {
                    curRowIndex = i;
                    break;
                }
            }
            if (curRowIndex <= 0) return;
            this.SwiftLabel(curRowIndex, curRowIndex - 1);
            this.InitUpDownLabel();
        }

        /// <summary>
        /// Swaps two labels given as grid rows. Both rows become list indexes (row − 1), and a pair
        /// out of range is ignored. labelManager.labels, labelGid and both grid rows are swapped
        /// together, so row n keeps matching index n − 1, and index2's row is selected. Example:
        /// moving row 3 up swaps list entries 2 and 1 and selects row 2.
        /// </summary>
        private void SwiftLabel(int index1, int index2)
        {
            index1 -= 1;
            index2 -= 1;
            if (index1 < 0 || index1 >= this.labelManager.labels.Count) return;
            if (index2 < 0 || index2 >= this.labelManager.labels.Count) return;

            PartnerLabel tmp1 = this.labelManager.labels[index1];
            PartnerLabel tmp2 = this.labelManager.labels[index2];
            this.labelManager.labels[index1] = tmp2;
            this.labelManager.labels[index2] = tmp1;
            string tmpGid1 = this.labelGid[index1];
            string tmpGid2 = this.labelGid[index2];
            this.labelGid[index1] = tmpGid2;
            this.labelGid[index2] = tmpGid1;
            this.SetLabelToGrid(tmp1, index2 + 1);
            this.SetLabelToGrid(tmp2, index1 + 1);
            this.labelListDataGridView.ClearSelection();
            labelListDataGridView.Rows[index2 + 1].Selected = true;

        }

        /// <summary>
        /// Fills one grid row with the caption, an icon for standard or user labels, and a tooltip.
        /// The tooltip lists the distinct captions of the layouts using the label, or LabelNotUse
        /// when there are none. Row 0 and rows past the end are ignored. Usage comes from resolving
        /// each child's label now, not from lytLabel.
        /// </summary>
        private void SetLabelToGrid(PartnerLabel lbl, int index)
        {
            if (index <= 0 || index >= labelListDataGridView.RowCount) return;
            int i = index;
            string strMsg = PartnerRes.LabelNotUse;

            // ラベルを使用してるレイアウト名をリストアップ
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            List<Layout> layoutList = data.layoutManager.layouts;
            List<string> usingLayoutNames = new List<string>();
            foreach (Layout lyt in layoutList)
            {
                List<ChildLayout> children = lyt.childLayouts;
                foreach (ChildLayout child in children)
                {
                    PartnerLabel temp = child.GetLabel();
                    if (temp == null)
                    {
                        temp = new PartnerLabel();
                    }
                    if (temp.label.gid == lbl.label.gid)
                    {
                        if (!usingLayoutNames.Contains(lyt.header.caption))
                        {
                            usingLayoutNames.Add(lyt.header.caption);
                        }
                    }
                }
            }
            if (usingLayoutNames.Count > 0)
            {
                strMsg = PartnerRes.LabelUsing + "\r\n";
                foreach (string name in usingLayoutNames)
                {
                    strMsg += name + "\r\n";
                }
            }
            if (lbl.label.isDalvenexLabel)
            {
                labelListDataGridView.Rows[i].Cells[1].Value =lbl.label.caption;
                labelListDataGridView.Rows[i].Cells[1].ToolTipText = strMsg;
                labelListDataGridView.Rows[i].Cells[0].Value = PartnerRes.dalvenexLabel2;
                labelListDataGridView.Rows[i].Cells[0].ToolTipText = strMsg;
            }
            else
            {
                labelListDataGridView.Rows[i].Cells[1].Value = lbl.label.caption;
                labelListDataGridView.Rows[i].Cells[1].ToolTipText = strMsg;
                labelListDataGridView.Rows[i].Cells[0].Value = PartnerRes.userLabel;
                labelListDataGridView.Rows[i].Cells[0].ToolTipText = strMsg;
            }
        }

        private void downButton_Click(object sender, EventArgs e)
        {
            int curRowIndex = 0;
            // The search stops before the last row, because the last row cannot move down.
            for (int i = 1; i < this.labelListDataGridView.RowCount - 1; i++)
            {
                if (this.labelListDataGridView.Rows[i].Selected)
                {
                    curRowIndex = i;
                    break;
                }
            }
            if (curRowIndex <= 0) return;
            this.SwiftLabel(curRowIndex, curRowIndex + 1);
            this.InitUpDownLabel();
        }

        /// <summary>
        /// Applies the colour setting to the form, its buttons, grid, panel and menu; the
        /// constructor calls it with the current setting.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(this.upButton);
            setting.SetToolsButtonAppearance(this.downButton);
            setting.SetDataGridView(this.labelListDataGridView);
            setting.SetButtonAppearance(this.saveFileButton);
            setting.SetButtonAppearance(this.okButton);
            setting.SetButtonAppearance(this.setMarginButton);
            setting.SetButtonAppearance(this.labelProButton);
            setting.SetButtonAppearance(this.openBackImageButton);
            setting.SetButtonAppearance(this.removeBackImageButton);
            setting.SetToolsButtonAppearance(this.rotImageButton);
            setting.SetControls(this.panel1);
            setting.SetContexStripMenu(this.contextMenuStrip1);
            setting.SetFont(this);
        }
    }
}
