/*
 * Edits one table field through public properties that the caller sets before showing and reads
 * back after OK. Load maps FieldType and DataSet to combo indexes through fieldTypes and dataSets,
 * clamps the size into 1 to SizeMax, and lists Tables after a leading "なし" entry. DoOk validates
 * the caption and maps the indexes back. SetFieldTypeEnable, SetSizeEnable, SetCaptionEnable and
 * SetLinkTableHide let the caller lock or hide single inputs; a hidden link combo leaves
 * LinkTableNo unchanged.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// テーブルのフィールド（見出し・種類・サイズ・文字種・リンクテーブル）を設定するダイアログ
    /// </summary>
    public class SetTableFieldForm : CommonDialog, IUIAppColorSet
    {
        public bool IsTaxTable { get; set; } = false;
        public EncodeTransfer Et { get; set; } = null;
        /// <summary>テーブル全フィールドの見出し（重複チェック用）</summary>
        public List<string> FieldsCaption { get; set; } = new List<string>();
        public int SizeMax { get; set; } = 2000;
        public TableFieldType FieldType { get; set; } = TableFieldType.Text;
        public string Caption { get; set; } = "";
        public int FieldSize { get; set; } = 1;
        public ItemDataSet DataSet { get; set; } = ItemDataSet.All;
        public ItemDataSet DefaultDataSet { get; set; } = ItemDataSet.All;
        public uint UserDefineValue { get; set; } = 0;
        public uint TagQ { get; set; } = 0;
        /// <summary>リンク先に選べるテーブル</summary>
        public List<Table> Tables { get; set; } = new List<Table>();
        public ushort LinkTableNo { get; set; } = 0;

        /// <summary>
        /// The order must match the items added to typeComboBox in the constructor, because the
        /// selected index is used directly as an index into this array.
        /// </summary>
        private static readonly TableFieldType[] fieldTypes = { TableFieldType.Text, TableFieldType.Image, TableFieldType.Mark, TableFieldType.TeltavikImage, TableFieldType.TeltavikMark, TableFieldType.TeltavikPop };
        /// <summary>
        /// The same index rule applies to dataSetComboBox; the second entry is the combined flags
        /// of Number, Mark and Letter.
        /// </summary>
        private static readonly ItemDataSet[] dataSets = { ItemDataSet.All, ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter, ItemDataSet.Number };
        private string orgCaption = "";
        private Label captionLabel, typeLabel, sizeLabel, dataSetLabel, linkLabel, userDefineLabel, tagLabel;
        private TextBox captionTextBox;
        private ComboBox typeComboBox, dataSetComboBox, linkComboBox;
        private NumericUpDown sizeNumericUpDown, userDefineNumericUpDown, tagNumericUpDown;
        private Button okButton, cancelButton;

        public SetTableFieldForm()
        {
            InitializeComponent();
            typeComboBox.Items.AddRange(new object[] { PartnerRes.TableFieldTypeText, PartnerRes.TableFieldTypeImage, PartnerRes.TableFieldTypeMark, "Teltavik Image", "Teltavik Mark", "Teltavik POP" });
            dataSetComboBox.Items.AddRange(new object[] { "全て", "英数記号", "数字" });
        }

        public void SetFieldTypeEnable(bool enable) { typeComboBox.Enabled = enable; }
        public void SetSizeEnable(bool enable) { sizeNumericUpDown.Enabled = enable; }
        public void SetCaptionEnable(bool enable) { captionTextBox.Enabled = enable; }
        public void SetLinkTableHide() { linkLabel.Visible = false; linkComboBox.Visible = false; }

        private void SetTableFieldForm_Load(object sender, EventArgs e)
        {
            // Keeping the caption as loaded lets OK accept it unchanged, even though FieldsCaption
            // lists it too.
            orgCaption = Caption;
            captionTextBox.Text = Caption;
            int ti = Array.IndexOf(fieldTypes, FieldType);
            // A type not in fieldTypes shows as the first entry, Text.
            typeComboBox.SelectedIndex = ti >= 0 ? ti : 0;
            sizeNumericUpDown.Maximum = Math.Max(1, SizeMax);
            // With SizeMax 0 the maximum becomes 1, and a FieldSize of 3000 against the default
            // SizeMax of 2000 shows as 2000.
            sizeNumericUpDown.Value = Math.Max(sizeNumericUpDown.Minimum, Math.Min(sizeNumericUpDown.Maximum, FieldSize));
            int di = Array.IndexOf(dataSets, DataSet);
            dataSetComboBox.SelectedIndex = di >= 0 ? di : 0;
            userDefineNumericUpDown.Value = UserDefineValue;
            tagNumericUpDown.Value = TagQ;
            linkComboBox.Items.Add("なし");
            int li = 0;
            foreach (Table t in Tables)
            {
                linkComboBox.Items.Add(t.header.caption);
                // Combo index i + 1 holds Tables[i], since index 0 is "なし". If several tables
                // share the id, the last one is selected; an id with no match leaves "なし".
                if (t.header.id == LinkTableNo) li = linkComboBox.Items.Count - 1;
            }
            linkComboBox.SelectedIndex = li;
            bool pro = ProgramSetting.IsVerProOrAddVerDev();
            // The two extra values stay hidden outside the pro or development version, but DoOk
            // still writes them back from their controls, so they keep the loaded values.
            userDefineLabel.Visible = userDefineNumericUpDown.Visible = pro;
            tagLabel.Visible = tagNumericUpDown.Visible = pro;
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            string cap = captionTextBox.Text.Trim();
            if (cap == "")
            {
                MessageBox.Show(this, "見出しを入力してください。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Comparing with the loaded caption first lets an unchanged caption pass, while a
            // caption already used by another field is refused.
            if (cap != orgCaption && FieldsCaption.Contains(cap))
            {
                MessageBox.Show(this, "同じ見出しのフィールドがあります。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            Caption = cap;
            FieldType = fieldTypes[Math.Max(0, typeComboBox.SelectedIndex)];
            FieldSize = (int)sizeNumericUpDown.Value;
            // 既存の文字種が選択肢に無い場合、選び直していなければそのまま残す
            if (dataSetComboBox.SelectedIndex >= 0 && (Array.IndexOf(dataSets, DataSet) >= 0 || dataSetComboBox.SelectedIndex != 0))
                DataSet = dataSets[dataSetComboBox.SelectedIndex];
            UserDefineValue = (uint)userDefineNumericUpDown.Value;
            TagQ = (uint)tagNumericUpDown.Value;
            if (linkComboBox.Visible)
                LinkTableNo = linkComboBox.SelectedIndex <= 0 ? (ushort)0 : (ushort)Tables[linkComboBox.SelectedIndex - 1].header.id;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(captionTextBox);
            setting.SetComboBox(typeComboBox);
            setting.SetComboBox(dataSetComboBox);
            setting.SetComboBox(linkComboBox);
            setting.SetNumericUpDown(sizeNumericUpDown);
            setting.SetNumericUpDown(userDefineNumericUpDown);
            setting.SetNumericUpDown(tagNumericUpDown);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private Label NewLabel(string text, int y) { return new Label { AutoSize = true, Location = new Point(12, y + 3), Text = text }; }

        private void InitializeComponent()
        {
            captionLabel = NewLabel("見出し", 12);
            captionTextBox = new TextBox { Location = new Point(120, 12), Size = new Size(200, 23) };
            typeLabel = NewLabel("種類", 42);
            typeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 42), Size = new Size(200, 23) };
            sizeLabel = NewLabel("サイズ(バイト)", 72);
            sizeNumericUpDown = new PartnerNumericUpDown { Location = new Point(120, 72), Size = new Size(90, 23), Minimum = 1, Maximum = 2000, Value = 1 };
            dataSetLabel = NewLabel("文字種", 102);
            dataSetComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 102), Size = new Size(200, 23) };
            linkLabel = NewLabel("リンクテーブル", 132);
            linkComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(120, 132), Size = new Size(200, 23) };
            userDefineLabel = NewLabel("項目特殊値", 162);
            userDefineNumericUpDown = new PartnerNumericUpDown { Location = new Point(120, 162), Size = new Size(120, 23), Maximum = uint.MaxValue };
            tagLabel = NewLabel("Tag値", 192);
            tagNumericUpDown = new PartnerNumericUpDown { Location = new Point(120, 192), Size = new Size(120, 23), Maximum = uint.MaxValue };
            okButton = new Button { Location = new Point(144, 230), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(235, 230), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(334, 267);
            Controls.AddRange(new Control[] { captionLabel, captionTextBox, typeLabel, typeComboBox, sizeLabel, sizeNumericUpDown, dataSetLabel, dataSetComboBox,
                linkLabel, linkComboBox, userDefineLabel, userDefineNumericUpDown, tagLabel, tagNumericUpDown, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SetTableFieldForm";
            Text = "フィールドの設定";
            Load += SetTableFieldForm_Load;
        }
    }
}
