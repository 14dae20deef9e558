/*
 * Dialog for a single print that asks for a preset number and a page count. The caller sets
 * PresetId, Pages and IsCustLayout before showing it. Load copies them into the two up-down
 * controls. The OK button or Enter runs DoOk, which reads the controls back into PresetId and
 * Pages and closes with OK. With a custom layout the preset box is locked at 0, so PresetId comes
 * back as 0.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace neoXPartner {
	/// <summary>
	/// オンラインレイアウト設定で単独印刷を行うためのフォーム
	/// </summary>
	public class PrintOnePresetForm : CommonDialog,IUIAppColorSet {
		private Label label1;
		private Label label2;
		private Button OkButton;
		private Button cancelButton;
		/// <summary>
		/// 印刷パターン番号
		/// </summary>
		private Int32 presetId;
		/// <summary>
		/// 印刷パターン番号
		/// </summary>
		public Int32 PresetId {
			get { return this.presetId; }
			set { this.presetId = value; }
		}
		/// <summary>
		/// 印刷枚数
		/// </summary>
		private Int32 pages;
		/// <summary>
		/// 印刷枚数
		/// </summary>
		public Int32 Pages {
			get { return this.pages; }
			set { this.pages = value; }
		}
		private PartnerNumericUpDown presetNumberUpDown;
		private PartnerNumericUpDown pagesNumericUpDown;
		/// <summary>
		/// カスタム配置かどうか
		/// </summary>
		public bool IsCustLayout {
			get { return isCustLayout;}
			set { this.isCustLayout = value;}
		}
		private bool isCustLayout = false;
		
		private IContainer components = null;
		
		public PrintOnePresetForm() {
			
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
			
			// Runs after InitializeComponent because it styles the buttons and controls, which
			// exist only from that point.
			this.ResetUI(UIAPPSettingManager.Setting);
		}
		
		void cancelButton_Click(object sender, EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		
		void OkButton_Click(object sender, EventArgs e)
		{
			this.DoOk();
			this.DialogResult = DialogResult.OK;
		}
		
		protected override void DoOk() {
			// Moving focus off the up-down controls makes them commit typed text to Value before
			// it is read. Closes with OK, so Enter confirms as the OK button does.
			this.OkButton.Focus();
			// The cast to int drops any fraction; the page box's range set in InitializeComponent
			// is 1 to 9999.
			this.pages = (int)(this.pagesNumericUpDown.Value);
			this.presetId = (int)(this.presetNumberUpDown.Value);
			this.DialogResult = DialogResult.OK;
		}
		
		void OnlineOnePresetPrint_Load(object sender, EventArgs e)
		{
			var progd = DataCenter.GetData().GetCurrentPartnerData();
			// An out-of-range incoming PresetId falls back to the control's minimum, checked
			// against the range set in InitializeComponent, since the maximum is only recomputed
			// further down.
			if( PresetId < this.presetNumberUpDown.Minimum || presetId > this.presetNumberUpDown.Maximum) {
				presetId = (int)(this.presetNumberUpDown.Minimum);
			}
			// A custom layout has no preset choice: the box is disabled and set to 0, with Minimum
			// lowered first because setting Value below Minimum throws.
			if ( IsCustLayout ) {
				this.presetNumberUpDown.Enabled = false;
				this.presetNumberUpDown.Minimum = 0;
				this.presetNumberUpDown.Value = 0;
			}else {
				this.presetNumberUpDown.Value = this.PresetId;
			}
			// Largest number with GetCurrentPresetNoLength digits, e.g. a length of 3 gives 10^3 -
			// 1 = 999.
			this.presetNumberUpDown.Maximum = (decimal)(Math.Pow(10, progd.GetCurrentPresetNoLength()) - 1);
			this.pagesNumericUpDown.Value = (decimal)this.pages;
		}
		void OnlineOnePresetPrint_KeyDown(object sender, KeyEventArgs e)
		{
			// Return does what the OK button does; Escape cancels.
			if ( e.KeyData == Keys.Return  ) {
				DoOk();
				this.DialogResult = DialogResult.OK;
			}
			if ( e.KeyData == Keys.Escape ) {
				this.DialogResult = DialogResult.Cancel;
			}
		}
		#region IUIAppColorSet メンバ

		/// <summary>
		/// Applies the shared application colors, button style and font to this form and its
		/// controls.
		/// </summary>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) {
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(this.OkButton);
			setting.SetButtonAppearance(this.cancelButton);
			setting.SetControls(this);
			setting.SetFont(this);
		}

		#endregion
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
							typeof(PrintOnePresetForm));
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.OkButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.presetNumberUpDown = new PartnerNumericUpDown();
			this.pagesNumericUpDown = new PartnerNumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.presetNumberUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pagesNumericUpDown)).BeginInit();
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
			// OkButton
			// 
            resources.ApplyResources(this.OkButton, "OkButton");
			this.OkButton.Name = "OkButton";
			this.OkButton.UseVisualStyleBackColor = true;
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// 
			// cancelButton
			// 
            resources.ApplyResources(this.cancelButton, "cancelButton");
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// presetNumberUpDown
			// 
            resources.ApplyResources(this.presetNumberUpDown, "presetNumberUpDown");
			this.presetNumberUpDown.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			this.presetNumberUpDown.Maximum = new decimal(new int[] {
						1410065408,
						2,
						0,
						0});
			this.presetNumberUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.presetNumberUpDown.Name = "presetNumberUpDown";
			this.presetNumberUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});
			// 
			// pagesNumericUpDown
			// 
            resources.ApplyResources(this.pagesNumericUpDown, "pagesNumericUpDown");
			this.pagesNumericUpDown.Maximum = new decimal(new int[] {
						9999,
						0,
						0,
						0});
			this.pagesNumericUpDown.Minimum = new decimal(new int[] {
						1,
						0,
						0,
						0});
			this.pagesNumericUpDown.Name = "pagesNumericUpDown";
			this.pagesNumericUpDown.Value = new decimal(new int[] {
						1,
						0,
						0,
						0});
			// 
			// OnlineOnePresetPrint
            // 
            resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.pagesNumericUpDown);
			this.Controls.Add(this.presetNumberUpDown);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "PrintOnePresetForm";
			this.Load += new System.EventHandler(this.OnlineOnePresetPrint_Load);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnlineOnePresetPrint_KeyDown);
			((System.ComponentModel.ISupportInitialize)(this.presetNumberUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pagesNumericUpDown)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
