/*
 * A dialog for choosing a start line and a start-to-end ID range. The caller fills the public
 * fields before showing it, and reads them back after OK. Load sets the spin-box bounds and values
 * from those fields and from the current partner data. While the link checkbox is checked, editing
 * the start or end ID moves the other box so the range keeps a width of endId values. The auto
 * flag stops the two ValueChanged handlers from re-triggering each other. DoOk writes the values
 * back and rejects a range whose end is below its start.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

namespace neoXPartner
{
	/// <summary>
	/// 割り当て元、先ダイアログ
	/// </summary>
	public class AutoGetPresetIdForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// 開始行ナンバー
		/// </summary>
		public int startLine;
		/// <summary>
		/// 開始メモNo.
		/// </summary>
		public int startId;
		/// <summary>
		/// 終了メモNo.
		/// </summary>
        public int endId;
		/// <summary>
		/// 開始最小行ナンバー
		/// </summary>
		public int minLine;
		/// <summary>
		/// 開始最大行ナンバー
		/// </summary>
		public int maxLine;

		private bool autoChangedValue = false;
		/// <summary>
		/// Set while a handler writes the other ID box, so the ValueChanged event that write raises
		/// returns at once instead of recursing.
		/// </summary>
		private bool auto = false;
		/// <summary>
		/// 割り当て元、先ダイアログ生成
		/// </summary>
		public AutoGetPresetIdForm()
		{
			InitializeComponent();
		}
		private void AutoGetPresetIdForm_Load(object sender, EventArgs e)
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			autoChangedValue = true;
			
			// Maximum and Minimum are set before Value because NumericUpDown throws if Value lies
			// outside the range; startLine must fall within minLine..maxLine.
			startLineNumericUpDown.Maximum = maxLine;
			startLineNumericUpDown.Minimum = minLine;
			startLineNumericUpDown.Value = startLine;
			endIdNumericUpDown.Minimum = 1;
            endIdNumericUpDown.Maximum = data.GetCurrentPresetNoMax();
			// With the link on by default, this write makes the end handler set start to endId -
			// (endId - 1) = 1.
			endIdNumericUpDown.Value = endId;
			startIdNumericUpDown.Minimum = 1;
            startIdNumericUpDown.Maximum = data.GetCurrentPresetNoMax();
			startId = 1;
			// This fires the start handler, which sets end back to 1 + endId - 1 = endId, so the
			// dialog opens showing 1..endId.
			startIdNumericUpDown.Value = startId;
			autoChangedValue = false;
			this.ResetUI(UIAPPSettingManager.Setting);

		}
		private void okButton_Click(object sender, EventArgs e)
		{
			this.DoOk();
		}

		/// <summary>
		/// OKボタン処理
		/// </summary>
		protected override void DoOk()
		{
			// Moving focus to the button commits any text still being typed in a spin box before
			// Value is read.
			okButton.Focus();
			startLine = (int)startLineNumericUpDown.Value;
			endId = (int)endIdNumericUpDown.Value;
			startId = (int)startIdNumericUpDown.Value;
			// DialogResult is left unset on error, so the dialog stays open for correction.
			if (endId < startId)
			{
				MessageBox.Show(MessageRes.AutoSetNoError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				DialogResult = DialogResult.OK;
			}

		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void startLineNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
		}

		private void endLineNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			if (!linkStartEndCheckBox.Checked)
				return;
			auto = true;
			decimal chan = endIdNumericUpDown.Value;
			// The endId field keeps the width from Load until the next OK. For example, with endId
			// 5 and end set to 9, start becomes 5 (5..9).
			chan -= (endId - 1);
			if (chan < startIdNumericUpDown.Minimum)
			{
				chan = startIdNumericUpDown.Minimum;
			}
			if (chan > startIdNumericUpDown.Maximum)
			{
				chan = startIdNumericUpDown.Maximum;
			}
			startIdNumericUpDown.Value = chan;
			auto = false;

		}

		private void AutoGetPresetIdForm_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyData == Keys.Enter)
			{
				this.DoOk();
			}
			if (e.KeyData == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
			}

		}

		private void startIdNumericUpDown_ValueChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			if (!linkStartEndCheckBox.Checked)
				return;
			auto = true;
			decimal chan = startIdNumericUpDown.Value;
			// For example, with endId 5 and start set to 3, end becomes 7, clamped to the box's
			// bounds.
			chan += (endId - 1);
			if (chan < endIdNumericUpDown.Minimum)
			{
				chan = endIdNumericUpDown.Minimum;
			}
			if (chan > endIdNumericUpDown.Maximum)
			{
				chan = endIdNumericUpDown.Maximum;
			}
			endIdNumericUpDown.Value = chan;
			auto = false;
		}

		private void linkStartEndCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Checking the box re-aligns end to start + endId - 1 at once; unchecking changes
			// nothing.
			if (linkStartEndCheckBox.Checked)
			{
				auto = true;
				decimal chan = startIdNumericUpDown.Value;
				chan += (endId - 1);
				if (chan < endIdNumericUpDown.Minimum)
				{
					chan = endIdNumericUpDown.Minimum;
				}
				if (chan > endIdNumericUpDown.Maximum)
				{
					chan = endIdNumericUpDown.Maximum;
				}
				endIdNumericUpDown.Value = chan;
				auto = false;
			}
		}

		/// <summary>
		/// 引数の情報に応じて、ユーザーインタフェースの再設定を行います。
		/// </summary>
		/// <param name="setting"></param>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetControls(groupBox1);
			setting.SetButtonAppearance(okButton);
			setting.SetButtonAppearance(cancelButton);
			setting.SetFont(this);
		}

		
		#region フォームデザイン
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private PartnerNumericUpDown startIdNumericUpDown;
		private PartnerNumericUpDown endIdNumericUpDown;
		private PartnerNumericUpDown startLineNumericUpDown;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.CheckBox linkStartEndCheckBox;
		/// <summary>
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private System.ComponentModel.IContainer components = null;

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// The designer's -100000..100000 ranges are replaced in Load.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AutoGetPresetIdForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.startIdNumericUpDown = new PartnerNumericUpDown();
			this.endIdNumericUpDown = new PartnerNumericUpDown();
			this.startLineNumericUpDown = new PartnerNumericUpDown();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.linkStartEndCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.startIdNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.endIdNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startLineNumericUpDown)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// startIdNumericUpDown
			// 
			resources.ApplyResources(this.startIdNumericUpDown, "startIdNumericUpDown");
			this.startIdNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.startIdNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.startIdNumericUpDown.Name = "startIdNumericUpDown";
			this.startIdNumericUpDown.ValueChanged += new System.EventHandler(this.startIdNumericUpDown_ValueChanged);
			// 
			// endIdNumericUpDown
			// 
			resources.ApplyResources(this.endIdNumericUpDown, "endIdNumericUpDown");
			this.endIdNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.endIdNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.endIdNumericUpDown.Name = "endIdNumericUpDown";
			this.endIdNumericUpDown.ValueChanged += new System.EventHandler(this.endLineNumericUpDown_ValueChanged);
			// 
			// startLineNumericUpDown
			// 
			resources.ApplyResources(this.startLineNumericUpDown, "startLineNumericUpDown");
			this.startLineNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.startLineNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.startLineNumericUpDown.Name = "startLineNumericUpDown";
			this.startLineNumericUpDown.Value = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
			this.startLineNumericUpDown.ValueChanged += new System.EventHandler(this.startLineNumericUpDown_ValueChanged);
			// 
			// groupBox1
			// 
			resources.ApplyResources(this.groupBox1, "groupBox1");
			this.groupBox1.Controls.Add(this.linkStartEndCheckBox);
			this.groupBox1.Controls.Add(this.startIdNumericUpDown);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.startLineNumericUpDown);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.endIdNumericUpDown);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.TabStop = false;
			// 
			// linkStartEndCheckBox
			// 
			resources.ApplyResources(this.linkStartEndCheckBox, "linkStartEndCheckBox");
			this.linkStartEndCheckBox.Checked = true;
			this.linkStartEndCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.linkStartEndCheckBox.Name = "linkStartEndCheckBox";
			this.linkStartEndCheckBox.UseVisualStyleBackColor = true;
			this.linkStartEndCheckBox.CheckedChanged += new System.EventHandler(this.linkStartEndCheckBox_CheckedChanged);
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
			// AutoGetPresetIdForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "AutoGetPresetIdForm";
			this.Load += new System.EventHandler(this.AutoGetPresetIdForm_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AutoGetPresetIdForm_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.startIdNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.endIdNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startLineNumericUpDown)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
