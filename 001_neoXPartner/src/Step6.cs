/*
 * Shows, as a wizard page, how the output barcode is laid out from the children of a Step5Option.
 * It uses either the one-row DiscOutBarcodeComponent or the two-row Jan2Component, chosen by
 * option.IsJan2. Setting Barlen or Cd re-initialises the one-row component straight away. Init
 * must run after Option, Barlen and Cd are set, because it builds the layout from them. The event
 * handlers give tooltip text from option children and write edited captions back into them. The
 * save button, shown only when ProgramSetting.IsAddVerDev() is true, writes the option to an ini
 * file.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace neoXPartner
{
	public class Step6 : UserControl, IUIAppColorSet
	{
		/// <summary>
		/// Total barcode length passed to the one-row component's Init.
		/// </summary>
		private int barlen;
		/// <summary>
		/// Check-digit flag; after every Init call it is copied onto the one-row component.
		/// </summary>
		private bool cd;
		private System.Windows.Forms.Label label11;
		private DiscOutBarcodeComponent outBarDiscOutBarcodeComponent;
		private System.Windows.Forms.Button saveButton;
		private Jan2Component jan2Component1;
		public int Barlen
		{
			get
			{
				return this.barlen;
			}
			set
			{
				this.barlen = value;
				// Init is called before Cd is assigned, so the new Cd is not reset by Init.
				this.outBarDiscOutBarcodeComponent.Init(this.barlen);
				this.outBarDiscOutBarcodeComponent.Cd = this.cd;
			}
		}
		public bool Cd
		{
			get
			{
				return this.cd;
			}
			set
			{
				this.cd = value;
				this.outBarDiscOutBarcodeComponent.Init(this.barlen);
				this.outBarDiscOutBarcodeComponent.Cd = this.cd;
			}
		}
		public Step5Option Option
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
		/// <summary>
		/// Never null unless a caller assigns null through Option; the event handlers check for
		/// null.
		/// </summary>
		private Step5Option option = new Step5Option();
		private System.ComponentModel.IContainer components = null;
		public Step6()
		{
			this.InitializeComponent();
		}
		public void Init()
		{
			// Resets the one-row component before children are added, so calling Init again
			// rebuilds the layout instead of appending to it.
			this.outBarDiscOutBarcodeComponent.Init(this.barlen);
			this.outBarDiscOutBarcodeComponent.Cd = this.cd;
			foreach (OutputBarcodeChild current in this.option.Children)
			{
				// A discount-value child with PriceCheck set takes one extra digit, so a 4-digit
				// one is drawn 5 wide.
				if (current.ChildType == OutputBarcodeChildType.DiscountValue && current.PriceCheck)
				{
					this.outBarDiscOutBarcodeComponent.AddChild(current.DataLen + 1, "");
				}
				else
				{
					this.outBarDiscOutBarcodeComponent.AddChild(current.DataLen, "");
				}
			}
			// Selects the last child; with no children this gives -1, the same value the designer
			// sets.
			this.outBarDiscOutBarcodeComponent.ShowChildIndex = this.option.Children.Count - 1;
			this.outBarDiscOutBarcodeComponent.Refresh();
			// Done after the one-row children are added; it also sets option.IsJan2 to the value
			// it already has.
			this.ShowJan2UI(this.option.IsJan2);
			if (ProgramSetting.IsAddVerDev())
			{
				this.saveButton.Visible = true;
			}
			this.ResetUI(UIAPPSettingManager.Setting);
		}
		public bool DoOk()
		{
			return true;
		}
		private void outBarDiscOutBarcodeComponent_ShowOutBarChild(object sender, ShowOutBarChildEventArgs e)
		{
			if (this.option == null)
			{
				return;
			}
			if (e.ActiveChild >= 0 && e.ActiveChild < this.option.Children.Count)
			{
				// Tooltip text for the hovered child; an index out of range leaves Message
				// unchanged.
				e.Message = this.option.Children[e.ActiveChild].ToString();
			}
		}
		private void outBarDiscOutBarcodeComponent_ChangeCaption(object sender, ChangeCaptionEventArgs e)
		{
			// The component's child index is used directly as an index into option.Children, so
			// both lists must keep the same order.
			this.option.Children[e.ActiveChild].Caption = e.Caption;
		}
		private void Step6_VisibleChanged(object sender, EventArgs e)
		{
			// Hides the component's tip when the page is hidden so it does not stay on screen.
			if (!this.Visible)
			{
				this.outBarDiscOutBarcodeComponent.HideTip();
			}
		}
		private void saveButton_Click(object sender, EventArgs e)
		{
			string text = "Caption";
			using InputBarcodeTemplateNameForm inputBarcodeTemplateNameForm = new InputBarcodeTemplateNameForm();
			inputBarcodeTemplateNameForm.Caption = text;
			if (inputBarcodeTemplateNameForm.ShowDialog() == DialogResult.OK)
			{
				text = inputBarcodeTemplateNameForm.Caption;
				// Cancelling the name dialog or this file dialog writes nothing.
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.Filter = "Discount Out Barcode Format File(*.ini)|*.ini";
				saveFileDialog.AddExtension = true;
				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					string fileName = saveFileDialog.FileName;
					this.option.WriteToIni(fileName, this.cd, text, this.option.IsJan2);
				}
			}
		}
		private void ShowJan2UI(bool b)
		{
			this.ShowJan2UI(b, true, true);
		}
		private void ShowJan2UI(bool b, bool showCI, bool refresh)
		{
			// Only one of the two layout components is visible at a time.
			this.outBarDiscOutBarcodeComponent.Visible = !b;
			this.jan2Component1.Visible = b;
			Step5Option step5Option = this.option;
			this.option.IsJan2 = b;
			if (b)
			{
				this.jan2Component1.Init();
				// Each row starts with a 2-digit child, shown as show index -1, 0 and 1 on the
				// next lines.
				this.jan2Component1.AddChild(0, 2, refresh);
				this.jan2Component1.AddChild(1, 2, refresh);
				this.jan2Component1.AddShowIndex(-1);
				this.jan2Component1.AddShowIndex(0);
				this.jan2Component1.AddShowIndex(1);
				if (step5Option != null)
				{
					if (step5Option.Children.Count > 0)
					{
						int num = 0;
						int num3 = -1;
						// Fills row 0 with children until the total reaches 10 digits; num3 ends
						// as the index of the last child placed.
						for (int i = 0; i < step5Option.Children.Count; i++)
						{
							num += step5Option.Children[i].DataLen;
							if (num < 10)
							{
								this.jan2Component1.AddChild(0, step5Option.Children[i].DataLen, refresh);
								num3++;
								if (showCI)
								{
									this.jan2Component1.AddShowIndex(0);
								}
							}
							else
							{
								// The child that reaches 10 is cut to the digits left in row 0.
								// For lengths 4,5,3: num is 12 at the third child, so it adds
								// 3-12+10=1.
								this.jan2Component1.AddChild(0, step5Option.Children[i].DataLen - num + 10, refresh);
								num3++;
								if (showCI)
								{
									this.jan2Component1.AddShowIndex(0);
								}
								break;
							}
						}
						if (num < 10)
						{
							return;
						}
						if (num3 < 0)
						{
							return;
						}
						int j = 0;
						// Fills row 1 with up to 10 digits. The first pass adds the overflow of
						// the split child (12-10=2 in the example); later passes add whole
						// children after num3.
						while (j < 10 && num3 < step5Option.Children.Count)
						{
							int num4 = 0;
							if (num > 10)
							{
								num4 = num - 10;
								num = 0;
							}
							else
							{
								// Stops when no child is left after num3.
								if (num3 >= step5Option.Children.Count - 1)
								{
									return;
								}
								num3++;
								num4 = step5Option.Children[num3].DataLen;
							}
							this.jan2Component1.AddChild(1, num4, refresh);
							if (showCI)
							{
								this.jan2Component1.AddShowIndex(1);
							}
							j += num4;
						}
					}
				}
			}
		}
		private void jan2Component1_ShowOutBarChild1(object sender, ShowOutBarChildEventArgs e)
		{
			Step5Option step5Option = this.option;
			if (step5Option == null)
			{
				return;
			}
			if (e.ActiveChild == 0)
			{
				// Child 0 of row 0 is the 2-digit flag, and row child k stands for option child
				// k-1.
				e.Message = "1段目フラグ";
				return;
			}
			if (e.ActiveChild > 0 && e.ActiveChild <= step5Option.Children.Count)
			{
				e.Message = step5Option.Children[e.ActiveChild - 1].ToString();
			}
		}
		private void jan2Component1_ShowOutBarChild2(object sender, ShowOutBarChildEventArgs e)
		{
			Step5Option step5Option = this.option;
			if (step5Option == null)
			{
				return;
			}
			if (e.ActiveChild == 0)
			{
				e.Message = "2段目フラグ";
				return;
			}
			if (e.ActiveChild > 0 && e.ActiveChild <= step5Option.Children.Count)
			{
				int num = 0;
				int num2 = 0;
				// Finds num2, the first child at which the running total goes over 10. For 4,5,3
				// num2 is 2.
				for (int i = 0; i < step5Option.Children.Count; i++)
				{
					num += step5Option.Children[i].DataLen;
					if (num > 10)
					{
						num2 = i;
						break;
					}
				}
				// Row-2 child k stands for option child k+num2-1, so k=1 is the child that spills
				// from row 0.
				e.Message = step5Option.Children[e.ActiveChild + num2 - 1].ToString();
			}
		}
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			// Applies the shared app colours, button style and font to this page and both layout
			// components.
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			this.outBarDiscOutBarcodeComponent.ResetUI(setting);
			this.jan2Component1.ResetUI(setting);
			setting.SetButtonAppearance(this.saveButton);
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
			this.label11 = new System.Windows.Forms.Label();
			this.outBarDiscOutBarcodeComponent = new neoXPartner.DiscOutBarcodeComponent();
			this.saveButton = new System.Windows.Forms.Button();
			this.jan2Component1 = new Jan2Component();
			this.SuspendLayout();
			this.label11.AutoSize = true;
			this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label11.Location = new System.Drawing.Point(17, 221);
			this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(106, 15);
			this.label11.TabIndex = 52;
			this.label11.Text = "出力バーコード確認:";
			this.outBarDiscOutBarcodeComponent.BackColor = System.Drawing.Color.White;
			this.outBarDiscOutBarcodeComponent.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.outBarDiscOutBarcodeComponent.Cd = false;
			this.outBarDiscOutBarcodeComponent.DataLen = 30;
			this.outBarDiscOutBarcodeComponent.EnableChangeCaption = true;
			this.outBarDiscOutBarcodeComponent.Location = new System.Drawing.Point(20, 252);
			this.outBarDiscOutBarcodeComponent.Margin = new System.Windows.Forms.Padding(4);
			this.outBarDiscOutBarcodeComponent.Name = "outBarDiscOutBarcodeComponent";
			this.outBarDiscOutBarcodeComponent.ShowChildIndex = -1;
			this.outBarDiscOutBarcodeComponent.Size = new System.Drawing.Size(535, 100);
			this.outBarDiscOutBarcodeComponent.TabIndex = 53;
			this.outBarDiscOutBarcodeComponent.ShowOutBarChild += new System.EventHandler<neoXPartner.ShowOutBarChildEventArgs>(this.outBarDiscOutBarcodeComponent_ShowOutBarChild);
			this.outBarDiscOutBarcodeComponent.ChangeCaption += new System.EventHandler<neoXPartner.ChangeCaptionEventArgs>(this.outBarDiscOutBarcodeComponent_ChangeCaption);
			this.saveButton.Location = new System.Drawing.Point(414, 212);
			this.saveButton.Margin = new System.Windows.Forms.Padding(4);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(141, 32);
			this.saveButton.TabIndex = 54;
			this.saveButton.Text = "保存";
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Visible = false;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			this.jan2Component1.BackColor = System.Drawing.Color.White;
			this.jan2Component1.Font = new System.Drawing.Font("Meiryo UI", 9f);
			this.jan2Component1.ForeColor = System.Drawing.Color.Black;
			this.jan2Component1.Location = new System.Drawing.Point(20, 254);
			this.jan2Component1.Margin = new System.Windows.Forms.Padding(4);
			this.jan2Component1.Name = "jan2Component1";
			this.jan2Component1.Size = new System.Drawing.Size(535, 100);
			this.jan2Component1.TabIndex = 55;
			this.jan2Component1.ShowOutBarChild1 += new System.EventHandler<neoXPartner.ShowOutBarChildEventArgs>(this.jan2Component1_ShowOutBarChild1);
			this.jan2Component1.ShowOutBarChild2 += new System.EventHandler<neoXPartner.ShowOutBarChildEventArgs>(this.jan2Component1_ShowOutBarChild2);
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.Controls.Add(this.saveButton);
			base.Controls.Add(this.label11);
			base.Controls.Add(this.outBarDiscOutBarcodeComponent);
			base.Controls.Add(this.jan2Component1);
			this.Font = new System.Drawing.Font("Meiryo UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			this.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "Step6";
			base.Size = new System.Drawing.Size(570, 388);
			base.VisibleChanged += new System.EventHandler(this.Step6_VisibleChanged);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
