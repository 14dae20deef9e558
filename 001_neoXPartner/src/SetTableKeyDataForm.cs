/*
 * Dialog that collects a start row and a start/end key range. The caller sets the Min/Max bounds,
 * StartRow and Endid before showing it, and reads StartRow, StartKey and EndKey back after an OK
 * result. While the link checkbox is checked, changing either key moves the other so that the
 * range always spans Endid keys. The auto flag guards the handlers, so that one handler setting
 * the other control's value does not make that control's handler push a value back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
	public class SetTableKeyDataForm : CommonDialog , IUIAppColorSet
    {
        private System.Windows.Forms.Label label1;
		private PartnerNumericUpDown startRowNumericUpDown;
		private System.Windows.Forms.Button okButton;
		private int startRow;
        private PartnerNumericUpDown startKeyNumericUpDown;
        private System.Windows.Forms.Label label2;
		private int startKey;
		private int endKey;
        private int minKey;
        private int maxKey;
		private PartnerNumericUpDown endKeyNumericUpDown;
		private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button cancelButton;
		private int minRow;
		private int maxRow;
        private CheckBox linkStartEndCheckBox;
		/// <summary>
		/// Width of the linked key range, counting both ends: end = start + Endid - 1.
		/// </summary>
		private int endid;
        /// <summary>
        /// Set while code (rather than the user) changes control values, so that the ValueChanged
        /// and CheckedChanged handlers return at once.
        /// </summary>
        private bool auto = false;

        public int StartRow
        {
            get { return startRow; }
            set { startRow = value; }
        }

        public int StartKey
        {
            get { return startKey; }
            set { startKey = value; }
        }

        public int EndKey
        {
            get { return endKey; }
            set { endKey = value; }
        }

        public int MinKey
        {
            get { return minKey; }
            set { minKey = value; }
        }

        public int MaxKey
        {
            get { return maxKey; }
            set { maxKey = value; }
        }

        public int MinRow
        {
            get { return minRow; }
            set { minRow = value; }
        }

        public int MaxRow
        {
            get { return maxRow; }
            set { maxRow = value; }
        }

        public int Endid
        {
            get { return endid; }
            set { endid = value; }
        }

        private System.ComponentModel.IContainer components = null;

		public SetTableKeyDataForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void SetTableKeyDataForm_Load(object sender, System.EventArgs e)
        {
            // Suppresses the key handlers while the start and end keys are initialised, so that
            // setting one does not recompute the other.
            auto = true;
            // Minimum and Maximum are set before Value so that the value is checked against the
            // caller's range rather than the designer defaults.
            startRowNumericUpDown.Minimum = minRow;
            startRowNumericUpDown.Maximum = maxRow;
            startRowNumericUpDown.Value = startRow;

            startKeyNumericUpDown.Minimum = minKey;
            startKeyNumericUpDown.Maximum = MaxKey;
            // The start key always begins at MinKey; any StartKey set by the caller is not shown
            // here.
            startKeyNumericUpDown.Value = startKeyNumericUpDown.Minimum;
            
            endKeyNumericUpDown.Minimum = minKey;
            endKeyNumericUpDown.Maximum = MaxKey;

            // Example: MinKey 1, MaxKey 10, Endid 4 gives an end key of 1 + 4 - 1 = 4; with Endid
            // 20 the sum 20 exceeds 10, so the end key is clamped to 10.
            if ((startKeyNumericUpDown.Value + endid - 1) > endKeyNumericUpDown.Maximum)
            {
                endKeyNumericUpDown.Value = endKeyNumericUpDown.Maximum;
            }
            else
            {
                endKeyNumericUpDown.Value = startKeyNumericUpDown.Value + endid - 1;
            }
            auto = false;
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
            this.label1 = new System.Windows.Forms.Label();
            this.startRowNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.okButton = new System.Windows.Forms.Button();
            this.startKeyNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.endKeyNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.cancelButton = new System.Windows.Forms.Button();
            this.linkStartEndCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.startRowNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startKeyNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endKeyNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 25);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(43, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "開始行";
            // 
            // startRowNumericUpDown
            // 
            this.startRowNumericUpDown.Location = new System.Drawing.Point(98, 22);
            this.startRowNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.startRowNumericUpDown.Name = "startRowNumericUpDown";
            this.startRowNumericUpDown.Size = new System.Drawing.Size(96, 23);
            this.startRowNumericUpDown.TabIndex = 1;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(124, 108);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 29);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // startKeyNumericUpDown
            // 
            this.startKeyNumericUpDown.Location = new System.Drawing.Point(98, 49);
            this.startKeyNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.startKeyNumericUpDown.Name = "startKeyNumericUpDown";
            this.startKeyNumericUpDown.Size = new System.Drawing.Size(96, 23);
            this.startKeyNumericUpDown.TabIndex = 4;
            this.startKeyNumericUpDown.ValueChanged += new System.EventHandler(this.startKeyNumericUpDown_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(29, 52);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(55, 15);
            this.label2.TabIndex = 3;
            this.label2.Text = "開始番号";
            // 
            // endKeyNumericUpDown
            // 
            this.endKeyNumericUpDown.Location = new System.Drawing.Point(300, 49);
            this.endKeyNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.endKeyNumericUpDown.Name = "endKeyNumericUpDown";
            this.endKeyNumericUpDown.Size = new System.Drawing.Size(96, 23);
            this.endKeyNumericUpDown.TabIndex = 6;
            this.endKeyNumericUpDown.ValueChanged += new System.EventHandler(this.endKeyNumericUpDown_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(231, 52);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 15);
            this.label3.TabIndex = 5;
            this.label3.Text = "終了番号";
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.Location = new System.Drawing.Point(222, 108);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 29);
            this.cancelButton.TabIndex = 7;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // linkStartEndCheckBox
            // 
            this.linkStartEndCheckBox.AutoSize = true;
            this.linkStartEndCheckBox.Checked = true;
            this.linkStartEndCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.linkStartEndCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkStartEndCheckBox.Location = new System.Drawing.Point(186, 79);
            this.linkStartEndCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.linkStartEndCheckBox.Name = "linkStartEndCheckBox";
            this.linkStartEndCheckBox.Size = new System.Drawing.Size(178, 19);
            this.linkStartEndCheckBox.TabIndex = 8;
            this.linkStartEndCheckBox.Text = "開始番号と終了番号同時変化";
            this.linkStartEndCheckBox.UseVisualStyleBackColor = true;
            this.linkStartEndCheckBox.CheckedChanged += new System.EventHandler(this.linkStartEndCheckBox_CheckedChanged);
            // 
            // SetTableKeyDataForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(428, 150);
            this.Controls.Add(this.linkStartEndCheckBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.endKeyNumericUpDown);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.startKeyNumericUpDown);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.startRowNumericUpDown);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SetTableKeyDataForm";
            this.Text = "テーブルキー項目の番号自動作成";
            this.Load += new System.EventHandler(this.SetTableKeyDataForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.startRowNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startKeyNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endKeyNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void cancelButton_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void okButton_Click(object sender, System.EventArgs e)
        {
            DoOk();
        }

        protected override void DoOk()
        {
            startKey = (int)startKeyNumericUpDown.Value;
            endKey = (int)endKeyNumericUpDown.Value;

            // An inverted range shows an error and returns without setting DialogResult, so the
            // dialog stays open and StartRow is left unchanged.
            if (startKey > endKey)
            {
                MessageBox.Show(MessageRes.AutoSetNoError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            
            startRow = (int)startRowNumericUpDown.Value;

            base.DoOk();
            DialogResult = DialogResult.OK;
        }

        private void linkStartEndCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (auto)
                return;

            auto = true;

            // Unchecking has no effect; re-checking snaps the end key back to start + Endid - 1,
            // clamped to the end control's range.
            if (this.linkStartEndCheckBox.Checked)
            {
                decimal f = startKeyNumericUpDown.Value + endid - 1;
                if (f < endKeyNumericUpDown.Minimum)
                {
                    f = endKeyNumericUpDown.Minimum;
                }
                if (f > endKeyNumericUpDown.Maximum)
                {
                    f = endKeyNumericUpDown.Maximum;
                }
                endKeyNumericUpDown.Value = f;
            }
            auto = false;
        }

        /// <summary>
        /// With the link on, the end key follows the start key. Example: start 5 and Endid 4 give
        /// end 8; if MaxKey is 6 the end key is clamped to 6, and the range then covers fewer than
        /// Endid keys.
        /// </summary>
        private void startKeyNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (auto)
                return;

            auto = true;
            if (linkStartEndCheckBox.Checked)
            {
                decimal f = startKeyNumericUpDown.Value + endid - 1;
                if (f < endKeyNumericUpDown.Minimum)
                {
                    f = endKeyNumericUpDown.Minimum;
                }
                if (f > endKeyNumericUpDown.Maximum)
                {
                    f = endKeyNumericUpDown.Maximum;
                }
                endKeyNumericUpDown.Value = f;
            }
            auto = false;
        }

        /// <summary>
        /// Inverse of the start-key handler: start = end - Endid + 1. Example: end 8 and Endid 4
        /// give start 5, clamped to the start control's Minimum and Maximum.
        /// </summary>
        private void endKeyNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (auto)
                return;

            auto = true;
            if (linkStartEndCheckBox.Checked)
            {
                decimal f = endKeyNumericUpDown.Value - endid + 1;
                if (f < startKeyNumericUpDown.Minimum)
                {
                    f = startKeyNumericUpDown.Minimum;
                }
                if (f > startKeyNumericUpDown.Maximum)
                {
                    f = startKeyNumericUpDown.Maximum;
                }
                this.startKeyNumericUpDown.Value = f;
            }
            auto = false;
        }

        /// <summary>
        /// Applies the current application colour setting to the form, then hands the whole form to
        /// the setting for control styling and font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetControls(this);
            setting.SetFont(this);
        }
    }
}
