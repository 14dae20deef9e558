/*
 * Wraps the DiscountLayoutOption editor as a wizard page for a Step7Option. Init gives the editor
 * a copy of option.Option, so edits stay out of the stored option until DoOk accepts them and
 * copies them back. CheckShortCut checks the editor's six shortcut entries against the price
 * length and the maximum discount rate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace neoXPartner
{
	public class Step7 : UserControl, IUIAppColorSet
	{
		private DiscountLayoutOption discountLayoutOption1;
		public Step7Option Option
		{
			get
			{
				return this.option;
			}
			set
			{
				this.option = value;
			}
		}
		private Step7Option option = new Step7Option();
		private System.ComponentModel.IContainer components = null;
		public Step7()
		{
			this.InitializeComponent();
		}
		public void Init()
		{
			// A copy, so cancelling the wizard leaves option.Option unchanged.
			this.discountLayoutOption1.Option = this.option.Option.Copy();
			this.discountLayoutOption1.Init();
			this.ResetUI(UIAPPSettingManager.Setting);
		}
		public bool DoOk()
		{
			if (this.discountLayoutOption1.DoOk())
			{
				// Copied back only when the editor accepts its input; on failure option.Option
				// stays as it was.
				this.option.Option = this.discountLayoutOption1.Option.Copy();
				return true;
			}
			return false;
		}
		public void SetPriceLen()
		{
			// Changes only the editor's working copy, not the stored option; the price length
			// comes from option.Option.
			this.discountLayoutOption1.Option.PriceLength = this.option.Option.PriceLength;
		}
		internal void SetShortCut()
		{
			this.discountLayoutOption1.SetShortCut();
		}
		internal bool CheckShortCut()
		{
			// Largest price that fits in PriceLength digits, for example 4 gives 9999. With length
			// 0 it is 0, so any nonzero price fails.
			int num = (int)(Math.Pow(10.0, (double)this.discountLayoutOption1.Option.PriceLength) - 1.0);
			// Checks the first six entries of NewPrice, DiscPrice and DiscPercent; the first bad
			// entry shows an error and returns false.
			for (int i = 0; i < 6; i++)
			{
				if ((long)this.discountLayoutOption1.Option.NewPrice[i] > (long)num || (long)this.discountLayoutOption1.Option.DiscPrice[i] > (long)num || this.discountLayoutOption1.Option.DiscPercent[i] > this.discountLayoutOption1.Option.MaxDiscountRate)
				{
					MessageBox.Show("値下ボタン定義は正しくないです。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
					return false;
				}
			}
			return true;
		}
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			// Sends the shared colours to the embedded editor before setting the page font.
			this.discountLayoutOption1.ResetUI(setting);
			setting.SetFont(this);
		}
		/// <summary>
		/// 使用されているリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を破棄しない場合は、false を<br />。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			DLayoutOption dLayoutOption = new DLayoutOption();
			this.discountLayoutOption1 = new neoXPartner.DiscountLayoutOption();
			this.SuspendLayout();
			this.discountLayoutOption1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.discountLayoutOption1.Font = new System.Drawing.Font("Meiryo UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.discountLayoutOption1.Location = new System.Drawing.Point(0, 0);
			this.discountLayoutOption1.Margin = new System.Windows.Forms.Padding(5);
			this.discountLayoutOption1.Name = "discountLayoutOption1";
			dLayoutOption.DigitProcessWhenPercentOff = DecimalTreament.Strip;
			dLayoutOption.DiscountDigitBit = 0;
			dLayoutOption.DiscountRateStep = 0;
			dLayoutOption.DiscPercent = new byte[]
			{
				5,
				10,
				20,
				30,
				40,
				50
			};
			dLayoutOption.DiscPrice = new uint[]
			{
				(uint)10,
				(uint)50,
				(uint)100,
				(uint)200,
				(uint)300,
				(uint)500
			};
			dLayoutOption.IsDigitPriceOff = false;
			dLayoutOption.IsExpandUPCEToUPCA = false;
			dLayoutOption.IsJan2 = false;
			dLayoutOption.IsReserveCDOfUPCEWhenZeroAlign = false;
			dLayoutOption.IsSelectRateStep = false;
			dLayoutOption.Jan1 = 0;
			dLayoutOption.Jan2 = 0;
			dLayoutOption.MaxDiscountRate = 50;
			dLayoutOption.NewPrice = new uint[]
			{
				(uint)10,
				(uint)50,
				(uint)100,
				(uint)200,
				(uint)300,
				(uint)500
			};
			dLayoutOption.NonpluScanner = false;
			dLayoutOption.PriceLength = 0;
			this.discountLayoutOption1.Option = dLayoutOption;
			this.discountLayoutOption1.SetProperty = false;
			this.discountLayoutOption1.Size = new System.Drawing.Size(570, 555);
			this.discountLayoutOption1.TabIndex = 0;
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.discountLayoutOption1);
			this.Font = new System.Drawing.Font("Meiryo UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step7";
			base.Size = new System.Drawing.Size(570, 555);
			this.ResumeLayout(false);
		}
	}
}
