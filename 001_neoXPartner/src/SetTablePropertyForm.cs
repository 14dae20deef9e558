/*
 * Dialog that edits one table's caption, optional manual id and tag value, and opens a secondary
 * dialog for advanced table options. The caller fills the properties and then shows the form. Load
 * copies those values into the controls, and DoOk validates the input and writes it back before
 * returning an OK result. Advanced options are passed to SetTableAdvForm and copied back only when
 * that dialog returns OK. The constructor hides the id row, or the id and tag rows, according to
 * ProgramSetting. SetUIReadOnly disables editing when the current partner data's password manager
 * does not allow full editing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
	public class SetTablePropertyForm : CommonDialog , IUIAppColorSet
    {
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox captionTextBox;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button okButton;

		private string caption;
		/// <summary>
		/// Measures the caption length in DoOk; the caller must set Et before OK is pressed,
		/// because it is dereferenced without a null check.
		/// </summary>
		private EncodeTransfer et;
		private string keyField;
		/// <summary>
		/// Captions that the new caption must not match. If the caller includes this table's own
		/// caption, an unchanged caption is rejected as a duplicate.
		/// </summary>
		private List<string> captions = new List<string>();
		private List<string> fieldsKey = new List<string>();

		private bool isTempTable = false;
		private LayoutType lytType = LayoutType.None;
		private bool displayInPrinter = true;
		/// <summary>
		/// Inverted from SetTempTableEnable and passed on as !used to the advanced dialog's
		/// EnableChangeTemp.
		/// </summary>
		private bool used = false;
		private bool isPrintZero = false;
		private System.Windows.Forms.Button cancelButton;
		/// <summary>
		/// Controls whether the advanced-options button is visible; applied in Load.
		/// </summary>
		private bool showAdv = true;
		private TableInputPri inputPri = TableInputPri.NO;
		private bool inputPriKeep = false;
		private string tempTitle = "";
        private TempTableMode tempMode = TempTableMode.None;
        private uint tableTag = 0;
        private bool isTagColumn = false;
        /// <summary>
        /// Id of the table being edited. DoOk uses it to skip that table during the duplicate-id
        /// check, and replaces it only when a manual id is chosen.
        /// </summary>
        private ushort tableId = 0;
        private bool isManualId = false;
        private PartnerComboBox keyFieldComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button advButton;
        private bool isEnableScanner = false;
        private byte scannerBarcodeType = 0;
        private byte scannerBarcodeLength = 0;
        private byte scannerBarcodeStart = 0;
        private byte scannerBarcodeDataType = 0;
        private ushort scannerBarcodeAI = 0;
        private uint userDefineValue = 0;
        private bool allowErrorNo = false;
        private bool isScannerInfo = false;
        private PartnerNumericUpDown tagNumericUpDown;
        private Label label7;
        private CheckBox tagColumnCheckBox;
        private PartnerNumericUpDown idNumericUpDown;
        private CheckBox idCheckBox;
        private InputProperty inputProperty;

        public string Caption
		{
			get{return caption;}
			set{caption = value;}
		}

		public EncodeTransfer Et
		{
			get{return et;}
			set{et = value;}
		}

		public List<string> Captions
		{
			get{return captions;}
			set{captions = value;}
		}

		public List<string> FieldsKey
		{
			get{return fieldsKey;}
			set{fieldsKey = value;}
		}

		public string KeyField
		{
			get{return keyField;}
			set{keyField = value;}
		}

		public bool IsTempTable
		{
			get{return isTempTable;}
			set{isTempTable = value;}
		}

		public LayoutType LytType
		{
			get{return lytType;}
			set{lytType = value;}
		}

		public bool DisplayInPrinter
		{
			get{return displayInPrinter;}
			set{displayInPrinter = value;}
		}

		public bool Used
		{
			get{return used;}
			set{used = value;}
		}

		public bool IsPrintZero
		{
			get{return isPrintZero;}
			set{isPrintZero = value;}
		}

		public bool ShowAdv
		{
			get{return showAdv;}
			set{showAdv = value;}
		}

		public TableInputPri InputPri
		{
			get{return inputPri;}
			set{inputPri = value;}
		}

		public bool InputPriKeep
		{
			get{return inputPriKeep;}
			set{inputPriKeep = value;}
		}

		public string TempTitle
		{
			get{return tempTitle;}
			set{tempTitle = value;}
		}

		public TempTableMode TempMode
		{
			get{return tempMode;}
			set{tempMode = value;}
		}

        public uint TableTag
        {
            get { return tableTag; }
            set { tableTag = value; }
        }
        public bool IsTagColumn
        {
            get { return isTagColumn; }
            set { isTagColumn = value; }
        }


        public ushort TableId
        {
            get { return tableId; }
            set { tableId = value; }
        }

        public bool IsManualId
        {
            get { return isManualId; }
            set { isManualId = value; }
        }

        public bool IsEnableScanner
        {
            get => isEnableScanner;
            set => isEnableScanner = value;
        }

        public byte ScannerBarcodeType
        {
            get => scannerBarcodeType;
            set => scannerBarcodeType = value;
        }

        public byte ScannerBarcodeLength
        {
            get => scannerBarcodeLength;
            set => scannerBarcodeLength = value;
        }

        public byte ScannerBarcodeStart
        {
            get => scannerBarcodeStart;
            set => scannerBarcodeStart = value;
        }


        private System.ComponentModel.IContainer components = null;

		public SetTablePropertyForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
            ResetUI(UIAPPSettingManager.Setting);

            if (!ProgramSetting.IsAddVerDev())
            {
                idCheckBox.Visible = false;
                idNumericUpDown.Visible = false;
                // The order matters: the tag checkbox takes label7's old Top before label7 itself
                // moves up into the hidden id row's position, shifting the whole tag row up by one
                // row.
                tagColumnCheckBox.Top = label7.Top;
                label7.Top = idCheckBox.Top;
                tagNumericUpDown.Top = idNumericUpDown.Top;

                // Removes the hidden id row's height; if the tag row is also hidden below, the
                // form shrinks by 23 + 43 = 66 in total.
                this.Height -= 23;

                //付加情報機能追加
                if (!ProgramSetting.IsVerPro())
                {
                    label7.Visible = false;
                    tagNumericUpDown.Visible = false;
                    tagColumnCheckBox.Visible = false;
                    this.Height -= 43;
                }
            }
		}

		private void SetTablePropertyForm_Load(object sender, System.EventArgs e)
		{
			captionTextBox.Text = caption;

			// The combo box only ever holds the single current key field, selected and disabled,
			// so it displays the key field rather than offering a choice.
			keyFieldComboBox.Items.Add(this.keyField);
			keyFieldComboBox.SelectedIndex = 0;
			keyFieldComboBox.Enabled = false;
			this.advButton.Visible = this.showAdv;

			// Runs after the caption and key field are shown, so that read-only mode disables
			// controls that already hold their values.
			SetUIReadOnly();

            tagNumericUpDown.Value = tableTag;
            tagColumnCheckBox.Checked = isTagColumn;

            idCheckBox.Checked = isManualId;
            // The stored id is loaded only for a manual id; otherwise idNumericUpDown keeps its
            // designer value of 1.
            if (isManualId)
            {
                idNumericUpDown.Enabled = true;
                idNumericUpDown.Value = tableId;
            }
		}

		/// <summary>
		/// enable true clears used, which allows the advanced dialog to change the temporary-table
		/// setting.
		/// </summary>
		public void SetTempTableEnable(bool enable)
		{
			this.used = ! enable;
		}

		/// <summary>
		/// Leaves all controls as they are when full editing is allowed. Otherwise it disables the
		/// caption, key, id, tag and OK controls, so no edit can be confirmed and only Cancel can
		/// close the dialog.
		/// </summary>
		public void SetUIReadOnly()
		{
            bool bEdit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();

            if (bEdit ) return;

            this.captionTextBox.Enabled = false;
            this.keyFieldComboBox.Enabled = false;
            this.okButton.Enabled = false;
            this.tagColumnCheckBox.Enabled = false;
            this.idCheckBox.Enabled = false;
            this.idNumericUpDown.Enabled = false;
            this.tagNumericUpDown.Enabled = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// コンポーネント デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SetTablePropertyForm));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.idNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.idCheckBox = new System.Windows.Forms.CheckBox();
            this.tagColumnCheckBox = new System.Windows.Forms.CheckBox();
            this.tagNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.advButton = new System.Windows.Forms.Button();
            this.keyFieldComboBox = new neoXPartner.PartnerComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.captionTextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.idNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tagNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.idNumericUpDown);
            this.groupBox2.Controls.Add(this.idCheckBox);
            this.groupBox2.Controls.Add(this.tagColumnCheckBox);
            this.groupBox2.Controls.Add(this.tagNumericUpDown);
            this.groupBox2.Controls.Add(this.label7);
            this.groupBox2.Controls.Add(this.advButton);
            this.groupBox2.Controls.Add(this.keyFieldComboBox);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.captionTextBox);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // idNumericUpDown
            // 
            resources.ApplyResources(this.idNumericUpDown, "idNumericUpDown");
            this.idNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.idNumericUpDown.Name = "idNumericUpDown";
            this.idNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // idCheckBox
            // 
            resources.ApplyResources(this.idCheckBox, "idCheckBox");
            this.idCheckBox.Name = "idCheckBox";
            this.idCheckBox.UseVisualStyleBackColor = true;
            this.idCheckBox.CheckedChanged += new System.EventHandler(this.idCheckBox_CheckedChanged);
            // 
            // tagColumnCheckBox
            // 
            resources.ApplyResources(this.tagColumnCheckBox, "tagColumnCheckBox");
            this.tagColumnCheckBox.Name = "tagColumnCheckBox";
            this.tagColumnCheckBox.UseVisualStyleBackColor = true;
            // 
            // tagNumericUpDown
            // 
            resources.ApplyResources(this.tagNumericUpDown, "tagNumericUpDown");
            this.tagNumericUpDown.Maximum = new decimal(new int[] {
            99999999,
            0,
            0,
            0});
            this.tagNumericUpDown.Name = "tagNumericUpDown";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // advButton
            // 
            resources.ApplyResources(this.advButton, "advButton");
            this.advButton.Name = "advButton";
            this.advButton.UseVisualStyleBackColor = true;
            this.advButton.Click += new System.EventHandler(this.advButton_Click);
            // 
            // keyFieldComboBox
            // 
            resources.ApplyResources(this.keyFieldComboBox, "keyFieldComboBox");
            this.keyFieldComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keyFieldComboBox.FormattingEnabled = true;
            this.keyFieldComboBox.Name = "keyFieldComboBox";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // captionTextBox
            // 
            resources.ApplyResources(this.captionTextBox, "captionTextBox");
            this.captionTextBox.Name = "captionTextBox";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // SetTablePropertyForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SetTablePropertyForm";
            this.Load += new System.EventHandler(this.SetTablePropertyForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.idNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tagNumericUpDown)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void okButton_Click(object sender, System.EventArgs e)
		{
			DoOk();
		}

		protected override void DoOk()
		{
			// Caption and key field are stored before validation, so after a rejected OK these
			// fields hold what was typed, not the caller's original values.
			this.caption = captionTextBox.Text;
			if(this.keyFieldComboBox.SelectedItem != null)
			{
				this.keyField = this.keyFieldComboBox.SelectedItem.ToString();
			}
			else
			{
				this.keyField = "";
			}

			string str = this.caption;
			if(str == "")
			{
				MessageBox.Show(MessageRes.TableCaptionEmptyError, PartnerRes.MessageBoxError, MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return;
			}

			// GetLength on the EncodeTransfer measures the caption; over 32 is rejected, and the
			// message is formatted with the two limits 16 and 32.
			if(et.GetLength(str) > 32)
			{
				string msg = string.Format(MessageRes.TableCaptionLenError,
					16,
					32);
				MessageBox.Show(msg, PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return ;
			}

			if(captions.Contains(str))
			{
				MessageBox.Show(MessageRes.TableCaptionAlreadyExist, PartnerRes.MessageBoxError, MessageBoxButtons.OK,MessageBoxIcon.Stop);
				return ;
			}

            // A manual id must be unique among the current partner data's tables, excluding any
            // table whose id equals tableId. Example: tableId 3 and input 5 fail if another table
            // has id 5, while input 3 passes.
            if (idCheckBox.Checked)
            {
                PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
                foreach (Table t in data.tableManager.tables)
                {
                    if (t.header.id != tableId && t.header.id == (ushort)idNumericUpDown.Value)
                    {
                        MessageBox.Show(MessageRes.TableIdExistError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                }
            }
            
            tableTag = (uint)tagNumericUpDown.Value;
            isTagColumn = tagColumnCheckBox.Checked;

            // When unchecked, tableId keeps its previous value; only IsManualId records that the
            // id is no longer manual.
            if (idCheckBox.Checked)
            {
                IsManualId = true;
                tableId = (ushort)idNumericUpDown.Value;
            }
            else
            {
                IsManualId = false;
            }

            DialogResult = DialogResult.OK;
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

        /// <summary>
        /// Load always disables the combo box, so enabling it takes effect only when this is called
        /// after Load.
        /// </summary>
        public void SetKeyEnable(bool b)
        {
            keyFieldComboBox.Enabled = b;
        }

        public uint UserDefineValue
        {
            get { return userDefineValue; }
            set { userDefineValue = value; }
        }

        public bool AllowErrorNo
        {
            get { return allowErrorNo; }
            set { allowErrorNo = value; }
        }

        public bool IsScannerInfo
        {
            get => isScannerInfo;
            set => isScannerInfo = value;
        }

        public byte ScannerBarcodeDataType
        {
            get => scannerBarcodeDataType;
            set => scannerBarcodeDataType = value;
        }

        public ushort ScannerBarcodeAI
        {
            get => scannerBarcodeAI;
            set => scannerBarcodeAI = value;
        }

        public InputProperty InputProperty
        {
            get
            {
                return inputProperty;
            }

            set
            {
                this.inputProperty = value;
            }
        }

        /// <summary>
        /// Copies every advanced field into SetTableAdvForm, with IsCodeTable always true. On OK
        /// the fields are updated at once, even if this dialog is later cancelled; the caller
        /// decides whether to read them. On any other result nothing changes.
        /// </summary>
        private void advButton_Click(object sender, EventArgs e)
        {
            using SetTableAdvForm form = new SetTableAdvForm();
            form.PrintZero = this.isPrintZero;
            form.DisplayInPrinter = this.displayInPrinter;
            form.IsCodeTable = true;
            form.UserDefineValue = userDefineValue;
            form.EnableChangeTemp = !used;
            form.IsTempTable = isTempTable;
            form.TableLayoutType = this.lytType;
            form.InputPri = this.inputPri;
            form.InputPriKeep = inputPriKeep;
            form.TempMode = tempMode;
            form.TempTitle = this.tempTitle;
            form.AllowErrorNo = allowErrorNo;
            form.IsEnableScanner = this.IsEnableScanner;
            form.ScannerBarcodeType = this.scannerBarcodeType;
            form.ScannerBarcodeLength = this.scannerBarcodeLength;
            form.ScannerBarcodeStart = this.scannerBarcodeStart;
            form.IsScannerInfo = this.isScannerInfo;
            form.ScannerBarcodeDataType = this.scannerBarcodeDataType;
            form.ScannerBarcodeAI = this.scannerBarcodeAI;
            form.InputProperty = inputProperty;
            if (form.ShowDialog() == DialogResult.OK)
            {
                this.inputProperty = form.InputProperty;
                this.isPrintZero = form.PrintZero;
                this.displayInPrinter = form.DisplayInPrinter;
                this.userDefineValue = form.UserDefineValue;
                this.isTempTable = form.IsTempTable;
                this.lytType = form.TableLayoutType;
                this.inputPri = form.InputPri;
                this.inputPriKeep = form.InputPriKeep;
                this.tempTitle = form.TempTitle;
                this.tempMode = form.TempMode;
                this.allowErrorNo = form.AllowErrorNo;
                this.IsEnableScanner = form.IsEnableScanner;
                this.scannerBarcodeType = form.ScannerBarcodeType;
                this.scannerBarcodeLength = form.ScannerBarcodeLength;
                this.scannerBarcodeStart = form.ScannerBarcodeStart;
                this.scannerBarcodeAI = form.ScannerBarcodeAI;
                this.scannerBarcodeDataType = form.ScannerBarcodeDataType;
                this.isScannerInfo = form.IsScannerInfo;
            }
        }

        /// <summary>
        /// Keeps the id input editable only while a manual id is selected.
        /// </summary>
        private void idCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            idNumericUpDown.Enabled = idCheckBox.Checked;
        }

        /// <summary>
        /// Styles the three buttons individually and passes only groupBox2 to SetControls, so the
        /// controls inside the group box are styled and the bottom buttons rely on
        /// SetButtonAppearance.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetButtonAppearance(advButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetControls(groupBox2);
            setting.SetFont(this);
        }
    }
}
