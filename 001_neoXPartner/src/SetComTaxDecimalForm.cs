/*
 * A dialog for the shared rounding settings, exchanged with the caller through four public fields:
 * whether the shared setting is used, the rounding target (tax amount or calculated price), the
 * digit count (0 to 2) and the method (carry, round or strip). The caller sets the fields before
 * the dialog loads. The Load handler copies them into the controls, and DoOk copies the controls
 * back and sets DialogResult to OK. Cancel sets DialogResult to Cancel and leaves the fields as
 * they were. Editing depends on the current partner's edit-all permission, and the settings group
 * box follows the checkbox.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;


namespace neoXPartner
{
	/// <summary>
	/// 共通総額端数処理設定相対のFormクラスです。
	/// </summary>
	public class SetComTaxDecimalForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// 端数処理設定のグループボックスです。
		/// </summary>
		private GroupBox groupBox5;
		/// <summary>
		/// 端数処理方式のグループボックスです。
		/// </summary>
		private GroupBox groupBox7;
		/// <summary>
		/// 四捨五入ラジオボタンです。
		/// </summary>
		private RadioButton roundRadioButton;
		/// <summary>
		/// 切り上げラジオボタンです。
		/// </summary>
		private RadioButton carryRadioButton;
		/// <summary>
		/// 切り捨てラジオボタンです。
		/// </summary>
		private RadioButton stripRadioButton;
		/// <summary>
		/// 端数処理桁数のグループボックスです。
		/// </summary>
		private GroupBox groupBox6;
		/// <summary>
		/// 小数第1位ラジオボタンです。
		/// </summary>
		private RadioButton digit1RadioButton;
		/// <summary>
		/// 小数第2位ラジオボタンです。
		/// </summary>
		private RadioButton digit2RadioButton;
		/// <summary>
		/// 処理桁数を指定しないラジオボタンです。
		/// </summary>
		private RadioButton digitNoneRadioButton;
		/// <summary>
		/// 端数処理対象相対のグループボックスです。
		/// </summary>
		private GroupBox groupBox8;
		/// <summary>
		/// 算出価格ラジオボタンです。
		/// </summary>
		private RadioButton outpriceRadioButton;
		/// <summary>
		/// 税額ラジオボタンです。
		/// </summary>
		private RadioButton taxRadioButton;
		/// <summary>
		/// 端数処理設定を一括で使用するCheckBoxです。
		/// </summary>
		private CheckBox useCommonDecimalCheckBox;
		/// <summary>
		/// キャンセルを表すButtonです。
		/// </summary>
		private Button cancelButton;
		/// <summary>
		/// OKを表すButtonです。
		/// </summary>
		private Button okButton;

		/// <summary>
		/// 共通設定を使用使用するかどうかを示すbool値です。
		/// 使用する場合はtrueを使用しない場合はfalseです。
		/// </summary>
		public bool isUseCommoTax = false;
		/// <summary>
		/// 端数処理方法を表すDecimalTreament値です。
		/// </summary>
		public DecimalTreament digitProcess = DecimalTreament.Strip;
		/// <summary>
		/// 端数処理桁数を表すbyte値です。
		/// 処理桁数無しは0、小数第１位は1、小数第２位は2が格納されています。
		/// </summary>
		public byte priceDigitBit = 0;
		/// <summary>
		/// 価格端数処理する値を税額か算出価格と判定するbool値です。
		/// 算出価格処理の場合はfalseで、税額処理の場合はtrueです。
		/// </summary>
		public bool isNotTreaTax = false;

		/// <summary>
		/// 必要なデザイナー変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// SetComTaxDecimalFormクラスのデフォルトコンストラクタです。
		/// </summary>
		public SetComTaxDecimalForm()
		{
			InitializeComponent();
		}

		/// <summary>
		/// SetComTaxDecimalFormがロードされた時のイベントです。
		/// </summary>
		/// <param name="sender">イベントの送信者</param>
		/// <param name="e">イベントの状態</param>
		private void SetCommon7Form_Load(object sender, EventArgs e)
		{
			// The permission comes from the current partner's password manager, so the fields are
			// only editable when that manager allows editing everything.
			PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
			bool enable = partnerData.passwordManager.IsEnableEditAll();

			// Without the permission, the checkbox, the settings group and OK are all disabled, so
			// the fields cannot be committed through this dialog.
			this.useCommonDecimalCheckBox.Enabled = enable;
			this.groupBox5.Enabled = enable;
			this.okButton.Enabled = enable;

			// Checking the box here raises CheckedChanged, which sets groupBox5.Enabled to the
			// checked state.
			if (this.isUseCommoTax)
			{
				this.useCommonDecimalCheckBox.Checked = true;
			}
			else
			{
				this.groupBox5.Enabled = false;
			}

			// The flag is inverted against its name: true selects the calculated-price button and
			// false selects the tax button.
			if (this.isNotTreaTax)
			{
				this.outpriceRadioButton.Checked = true;
			}
			else
			{
				this.taxRadioButton.Checked = true;
			}

			switch (this.digitProcess)
			{
				case DecimalTreament.Carry:
					this.carryRadioButton.Checked = true;
					break;
				case DecimalTreament.Round:
					this.roundRadioButton.Checked = true;
					break;
				case DecimalTreament.Strip:
					this.stripRadioButton.Checked = true;
					break;
			}

			// A value other than 0, 1 or 2 leaves no digit button checked, and DoOk then keeps the
			// old priceDigitBit. For example, 3 stays 3 after OK.
			switch (this.priceDigitBit)
			{
				case 0:
					this.digitNoneRadioButton.Checked = true;
					break;
				case 1:
					this.digit1RadioButton.Checked = true;
					break;
				case 2:
					this.digit2RadioButton.Checked = true;
					break;
			}
            // Colours and fonts are applied after the initial checked states are set.
            ResetUI(UIAPPSettingManager.Setting);
		}
		/// <summary>
		/// チェック状態の変更時イベントです。
		/// </summary>
		/// <param name="sender">イベントの送信者</param>
		/// <param name="e">イベントの状態</param>
		private void useCommonDecimalCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// The rounding group is editable only while the shared-setting checkbox is checked.
			if (this.useCommonDecimalCheckBox.Checked)
			{
				this.groupBox5.Enabled = true;
			}
			else
			{
				this.groupBox5.Enabled = false;
			}
		}

		/// <summary>
		/// DialogResultのキャンセル時のイベントです。
		/// </summary>
		/// <param name="sender">イベントの送信者</param>
		/// <param name="e">イベントの状態</param>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Only DialogResult changes on cancel; none of the public fields are written.
			base.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// OKボタンが押された時のイベント
		/// </summary>
		/// <param name="sender">イベントの送信者</param>
		/// <param name="e">イベントの状態</param>
		private void okButton_Click(object sender, EventArgs e)
		{

			this.DoOk();
		}
		/// <summary>
		/// Radio buttons in the same group box exclude each other, so at most one branch in each
		/// if-chain below matches. The values are read even when groupBox5 is disabled, so the last
		/// shown selections are written back whether or not the shared setting is on.
		/// </summary>
		protected override void DoOk()
		{
			base.DoOk();
			if (this.taxRadioButton.Checked)
			{
				this.isNotTreaTax = false;
			}
			// Outprice maps to true and tax to false, the reverse of the mapping in the Load
			// handler.
			if (this.outpriceRadioButton.Checked)
			{
				this.isNotTreaTax = true;
			}

			if (this.digitNoneRadioButton.Checked)
			{
				this.priceDigitBit = 0;
			}
			if (this.digit1RadioButton.Checked)
			{
				this.priceDigitBit = 1;
			}
			if (this.digit2RadioButton.Checked)
			{
				this.priceDigitBit = 2;
			}
			if (this.carryRadioButton.Checked)
			{
				this.digitProcess = DecimalTreament.Carry;
			}
			if (this.stripRadioButton.Checked)
			{
				this.digitProcess = DecimalTreament.Strip;
			}
			if (this.roundRadioButton.Checked)
			{
				this.digitProcess = DecimalTreament.Round;
			}

			//チェックが付いているかでデータを判切
			this.isUseCommoTax = this.useCommonDecimalCheckBox.Checked;

			//DialogResultの結果をOKに
			base.DialogResult = DialogResult.OK;
		}

        /// <summary>
        /// Applies the colour theme from the given setting to the form, to groupBox5 and its
        /// contents, and to both buttons.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(groupBox5);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on explicit disposal, not when called from a
			// finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		/// デザイナー サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			groupBox5 = new GroupBox();
			groupBox7 = new GroupBox();
			roundRadioButton = new RadioButton();
			carryRadioButton = new RadioButton();
			stripRadioButton = new RadioButton();
			groupBox6 = new GroupBox();
			digit1RadioButton = new RadioButton();
			digit2RadioButton = new RadioButton();
			digitNoneRadioButton = new RadioButton();
			groupBox8 = new GroupBox();
			outpriceRadioButton = new RadioButton();
			taxRadioButton = new RadioButton();
			useCommonDecimalCheckBox = new CheckBox();
			cancelButton = new Button();
			okButton = new Button();
			groupBox5.SuspendLayout();
			groupBox7.SuspendLayout();
			groupBox6.SuspendLayout();
			groupBox8.SuspendLayout();
			SuspendLayout();
			// 
			// groupBox5
			// 
			groupBox5.Controls.Add(groupBox7);
			groupBox5.Controls.Add(groupBox6);
			groupBox5.Controls.Add(groupBox8);
			groupBox5.Location = new Point(12, 41);
			groupBox5.Name = "groupBox5";
			groupBox5.Size = new Size(235, 168);
			groupBox5.TabIndex = 6;
			groupBox5.TabStop = false;
			groupBox5.Text = "端数処理設定";
			// 
			// groupBox7
			// 
			groupBox7.Controls.Add(roundRadioButton);
			groupBox7.Controls.Add(carryRadioButton);
			groupBox7.Controls.Add(stripRadioButton);
			groupBox7.Location = new Point(137, 68);
			groupBox7.Name = "groupBox7";
			groupBox7.Size = new Size(83, 91);
			groupBox7.TabIndex = 3;
			groupBox7.TabStop = false;
			groupBox7.Text = "端数処理";
			// 
			// roundRadioButton
			// 
			roundRadioButton.AutoSize = true;
			roundRadioButton.Location = new Point(6, 64);
			roundRadioButton.Name = "roundRadioButton";
			roundRadioButton.Size = new Size(73, 19);
			roundRadioButton.TabIndex = 2;
			roundRadioButton.TabStop = true;
			roundRadioButton.Text = "四捨五入";
			roundRadioButton.UseVisualStyleBackColor = true;
			// 
			// carryRadioButton
			// 
			carryRadioButton.AutoSize = true;
			carryRadioButton.Location = new Point(6, 42);
			carryRadioButton.Name = "carryRadioButton";
			carryRadioButton.Size = new Size(59, 19);
			carryRadioButton.TabIndex = 1;
			carryRadioButton.TabStop = true;
			carryRadioButton.Text = "切上げ";
			carryRadioButton.UseVisualStyleBackColor = true;
			// 
			// stripRadioButton
			// 
			stripRadioButton.AutoSize = true;
			stripRadioButton.Location = new Point(6, 20);
			stripRadioButton.Name = "stripRadioButton";
			stripRadioButton.Size = new Size(58, 19);
			stripRadioButton.TabIndex = 0;
			stripRadioButton.TabStop = true;
			stripRadioButton.Text = "切捨て";
			stripRadioButton.UseVisualStyleBackColor = true;
			// 
			// groupBox6
			// 
			groupBox6.Controls.Add(digit1RadioButton);
			groupBox6.Controls.Add(digit2RadioButton);
			groupBox6.Controls.Add(digitNoneRadioButton);
			groupBox6.Location = new Point(8, 68);
			groupBox6.Name = "groupBox6";
			groupBox6.Size = new Size(123, 91);
			groupBox6.TabIndex = 2;
			groupBox6.TabStop = false;
			groupBox6.Text = "処理桁数";
			// 
			// digit1RadioButton
			// 
			digit1RadioButton.AutoSize = true;
			digit1RadioButton.Location = new Point(6, 64);
			digit1RadioButton.Name = "digit1RadioButton";
			digit1RadioButton.Size = new Size(92, 19);
			digit1RadioButton.TabIndex = 2;
			digit1RadioButton.TabStop = true;
			digit1RadioButton.Text = "小数点後1桁";
			digit1RadioButton.UseVisualStyleBackColor = true;
			// 
			// digit2RadioButton
			// 
			digit2RadioButton.AutoSize = true;
			digit2RadioButton.Location = new Point(6, 42);
			digit2RadioButton.Name = "digit2RadioButton";
			digit2RadioButton.Size = new Size(92, 19);
			digit2RadioButton.TabIndex = 1;
			digit2RadioButton.TabStop = true;
			digit2RadioButton.Text = "小数点後2桁";
			digit2RadioButton.UseVisualStyleBackColor = true;
			// 
			// digitNoneRadioButton
			// 
			digitNoneRadioButton.AutoSize = true;
			digitNoneRadioButton.Location = new Point(6, 20);
			digitNoneRadioButton.Name = "digitNoneRadioButton";
			digitNoneRadioButton.Size = new Size(68, 19);
			digitNoneRadioButton.TabIndex = 0;
			digitNoneRadioButton.TabStop = true;
			digitNoneRadioButton.Text = "指定なし";
			digitNoneRadioButton.UseVisualStyleBackColor = true;
			// 
			// groupBox8
			// 
			groupBox8.Controls.Add(outpriceRadioButton);
			groupBox8.Controls.Add(taxRadioButton);
			groupBox8.Location = new Point(8, 20);
			groupBox8.Name = "groupBox8";
			groupBox8.Size = new Size(212, 46);
			groupBox8.TabIndex = 1;
			groupBox8.TabStop = false;
			groupBox8.Text = "処理対象";
			// 
			// outpriceRadioButton
			// 
			outpriceRadioButton.AutoSize = true;
			outpriceRadioButton.Location = new Point(135, 20);
			outpriceRadioButton.Name = "outpriceRadioButton";
			outpriceRadioButton.Size = new Size(73, 19);
			outpriceRadioButton.TabIndex = 1;
			outpriceRadioButton.TabStop = true;
			outpriceRadioButton.Text = "算出価格";
			outpriceRadioButton.UseVisualStyleBackColor = true;
			// 
			// taxRadioButton
			// 
			taxRadioButton.AutoSize = true;
			taxRadioButton.Location = new Point(6, 20);
			taxRadioButton.Name = "taxRadioButton";
			taxRadioButton.Size = new Size(49, 19);
			taxRadioButton.TabIndex = 0;
			taxRadioButton.TabStop = true;
			taxRadioButton.Text = "税額";
			taxRadioButton.UseVisualStyleBackColor = true;
			// 
			// useCommonDecimalCheckBox
			// 
			useCommonDecimalCheckBox.AutoSize = true;
			useCommonDecimalCheckBox.Location = new Point(11, 17);
			useCommonDecimalCheckBox.Name = "useCommonDecimalCheckBox";
			useCommonDecimalCheckBox.Size = new Size(122, 19);
			useCommonDecimalCheckBox.TabIndex = 3;
			useCommonDecimalCheckBox.Text = "共通総額端数処理";
			useCommonDecimalCheckBox.UseVisualStyleBackColor = true;
			useCommonDecimalCheckBox.CheckedChanged += useCommonDecimalCheckBox_CheckedChanged;
			// 
			// cancelButton
			// 
			cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			cancelButton.Location = new Point(163, 221);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new Size(85, 23);
			cancelButton.TabIndex = 8;
			cancelButton.Text = "キャンセル";
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += cancelButton_Click;
			// 
			// okButton
			// 
			okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			okButton.Location = new Point(72, 221);
			okButton.Name = "okButton";
			okButton.Size = new Size(85, 23);
			okButton.TabIndex = 7;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += okButton_Click;
			// 
			// SetComTaxDecimalForm
			// 
			AutoScaleMode = AutoScaleMode.None;
			ClientSize = new Size(262, 256);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			Controls.Add(groupBox5);
			Controls.Add(useCommonDecimalCheckBox);
			Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			Name = "SetComTaxDecimalForm";
			Text = "全レイアウトの共通設定";
			Load += SetCommon7Form_Load;
			groupBox5.ResumeLayout(false);
			groupBox7.ResumeLayout(false);
			groupBox7.PerformLayout();
			groupBox6.ResumeLayout(false);
			groupBox6.PerformLayout();
			groupBox8.ResumeLayout(false);
			groupBox8.PerformLayout();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion
	}
}
