/*
 * Shows a dialog where six slots each of percent discount, yen discount and new price are edited
 * in a three-row grid, then checked and written back to the arrays the caller reads. The values
 * set through the properties before the form loads are copied into a DataTable bound to a
 * PartnerGrid, with 0 meaning an empty slot. DoOk parses each row, stops at the first cell out of
 * range, moves empty slots to the end of each array, asks about duplicates and then closes with
 * OK. The context menu re-sorts each row of the grid in place without touching the arrays.
 */
namespace neoXPartner
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;


	/// <summary>
	/// 値下ボタン定義の表示
	/// </summary>
	public class SetDiscShortcutForm : CommonDialog, IUIAppColorSet
	{

		#region 変数定義

		private Button		okButton		= null;
		private Button		cancelButton	= null;
		private Panel		panel1			= null;

		//最大掛け率
		private int			maxRate			= 99;
		//金額桁数
		private int			priceLength		= 0;
		//掛け率
		private byte[]		percent			= new byte[6];
		//円引金額
		private uint[]		discPrice		= new uint[6];
		//新価格
		private uint[]		newPrice		= new uint[6];
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem ascToolStripMenuItem;
		private ToolStripMenuItem dscToolStripMenuItem;

		private PartnerGrid shortGrid = new PartnerGrid();
		/// <summary>
		/// Column 0 holds the row labels and columns "1" to "6" hold the slots; row 0 is percent,
		/// row 1 yen discount, row 2 new price, and both DoOk and the sort methods rely on that row
		/// order.
		/// </summary>
		private System.Data.DataTable shortdata = new DataTable();

		#endregion
		private System.ComponentModel.IContainer components = null;


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SetDiscShortcutForm()
		{
			this.InitializeComponent();
		}

		#region プロパティ

		/// <summary>
		/// 最大掛け率
		/// </summary>
		public int MaxRate
		{
			// Upper bound for percent entries, the lower bound being 1; entries are parsed as
			// byte, so nothing above 255 can pass whatever this is set to.
			get { return (this.maxRate); }
			set { this.maxRate = value; }
		}

		/// <summary>
		/// 金額桁数
		/// </summary>
		public int PriceLength
		{
			// The price limit is 10 to this power minus 1, so 4 gives 9999; at the default 0 the
			// limit is 0 and every nonblank price is rejected.
			get { return (this.priceLength); }
			set { this.priceLength = value; }
		}

		/// <summary>
		/// 掛け率
		/// </summary>
		public byte[] Percent
		{
			// Until DoOk reaches its compaction step, valid entries are written into this same
			// array in place; after that the field holds a new array, so callers should read the
			// property again after the dialog closes.
			get { return (this.percent); }
			set { this.percent = value; }
		}

		/// <summary>
		/// 円引金額
		/// </summary>
		public uint[] DiscPrice
		{
			get { return (this.discPrice); }
			set { this.discPrice = value; }
		}

		/// <summary>
		/// 新価格
		/// </summary>
		public uint[] NewPrice
		{
			get { return (this.newPrice); }
			set { this.newPrice = value; }
		}

		#endregion

		#region フォームイベント


		/// <summary>
		/// フォームロードイベント
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetDiscShortcutForm_Load(object sender, EventArgs e)
		{
			// Same limit as DoOk uses, shown in the row labels, for example PriceLength 3 gives
			// "1～999".
			int maxprice = (int)Math.Pow(10, priceLength) - 1;
			DataColumn dc = null;
			// Column 0 is named after the label text so SetCellBackColor can find it by name; the
			// others are named "1" to "6" so DoOk can address a cell by slot number.
			for (int i = 0; i < 7; i++)
			{
				if (i > 0)
				{
					dc = new System.Data.DataColumn(i.ToString());
				}
				else
				{
					dc = new DataColumn("値下方式");
				}
				this.shortdata.Columns.Add(dc);
			}
			for (int i = 0; i < 3; i++)
			{
				DataRow dr = this.shortdata.NewRow();
				this.shortdata.Rows.Add(dr);
			}

			DataRow row1 = shortdata.Rows[0];
			row1[0] = string.Format("%引(1～{0})", this.MaxRate);
			for (int i = 1; i < 7; i++)
			{
				// A stored 0 is an unused slot and is shown as a blank cell, which DoOk turns back
				// into 0.
				row1[i] = this.percent[i - 1] > 0 ? this.percent[i - 1].ToString() : "";
			}
			DataRow row2 = shortdata.Rows[1];
			row2[0] = string.Format("円引(1～{0})", maxprice);
			for (int i = 1; i < 7; i++)
			{
				row2[i] = this.discPrice[i - 1] > 0 ? this.discPrice[i - 1].ToString() : "";
			}
			DataRow row3 = shortdata.Rows[2];
			row3[0] = string.Format("新価格(1～{0})", maxprice);
			for (int i = 1; i < 7; i++)
			{
				row3[i] = this.newPrice[i - 1] > 0 ? this.newPrice[i - 1].ToString() : "";
			}



			this.panel1.Controls.Add(this.shortGrid);
			this.shortGrid.Dock = DockStyle.Fill;
			this.shortGrid.Table = this.shortdata;
			int[] column = new int[7];
			column[0] = 180;
			for (int i = 1; i < 7; i++)
			{
				// The six value columns share what is left after the 180-pixel label column and
				// the row selector; with a selector width of 20 on the 792-pixel panel each gets
				// (792 - 180 - 20) / 6 = 98.
				column[i] = (this.panel1.Width - 180 - this.shortGrid.RowSelecterWidth) / 6;
			}
			this.shortGrid.SetColumnWidth(column);
			this.shortGrid.SetColumnReadOnly(0);
			for (int i = 0; i < 3; i++)
			{
				this.shortGrid.SetCellBackColor("値下方式", i, Color.FromArgb(255, 224, 192));
			}
			this.shortGrid.SetColumnMoveDisable();

			this.shortGrid.ContextMenuStrip = contextMenuStrip1;
			// Applies the current color and font settings once the grid exists, since ResetUI also
			// styles the grid.
			this.ResetUI(UIAPPSettingManager.Setting);


		}


		#endregion

		#region ボタン押下時のイベントハンドラ

		/// <summary>
		/// 閉じるボタン押下
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the modal dialog without DoOk, so the arrays keep
			// whatever was passed in.
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// 確定ボタン押下
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void okButton_Click(object sender, EventArgs e)
		{
			this.DoOk();
		}

		/// <summary>
		/// 実際に処理を実行
		/// </summary>
		protected override void DoOk()
		{
			DataRow row1 = shortdata.Rows[0];

			for (int i = 1; i < 7; i++)
			{
				// Both the half-width and full-width percent signs are stripped, so "10%" and
				// "10％" are accepted as 10.
				var val = row1[i].ToString().Replace("%", "").Replace("％", "");
				val = DataCenter.GetET().ConvertToNarrow(val).Trim();
				if (val != "")
				{
					byte ival = 0;
					// On the first bad cell the method returns with that cell selected for
					// editing; slots before it have already been written to percent and the dialog
					// stays open.
					if (!byte.TryParse(val, out ival) || ival < 1 || ival > this.maxRate)
					{
						MessageBox.Show(string.Format("有効範囲：{0}% ～ {1}%。", 1, this.maxRate)
							, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						this.shortGrid.ClearSelected();
						this.shortGrid.SetCellState(i.ToString(), 0, true);
						this.shortGrid.BeginEdit();
						return;
					}
					this.percent[i-1] = ival;
				}
				else
				{
					this.percent[i-1] = 0;
				}
			}

			List<byte> per = new List<byte>();
			per.AddRange(this.percent);
			// Walking backwards moves each zero to the end while keeping nonzero order, for
			// example [5,0,10,0,0,20] becomes [5,10,20,0,0,0].
			for (int i = per.Count - 1; i >= 0; i--)
			{
				if (per[i] == 0)
				{
					per.RemoveAt(i);
					per.Add(0);
				}
			}
			this.percent = per.ToArray();
			// Only the sorted copy is used for the duplicate check: equal values end up adjacent,
			// and zeros are skipped because empty slots may repeat.
			per.Sort();
			for (int i = 0; i < per.Count - 1; i++)
			{
				if (per[i] == per[i + 1])
				{
					if (per[i] > 0)
					{
						// No is the default button and cancels saving; Yes breaks out so the same
						// row is asked about only once.
						if (MessageBox.Show("％引ボタン定義値に重複している値があります。そのまま保存しますか？"
							, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question
							, MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							return;
						}
						break;
					}
				}
			}

			// 金額範囲を確認
			int maxprice = (int)Math.Pow(10, priceLength) - 1;

			// Rows 1 and 2 share the range 1 to maxprice and differ only in which array receives
			// the value.
			for (int j = 1; j < 3; j++)
			{
				DataRow row = shortdata.Rows[j];
				uint ival;
				for (int i = 1; i < 7; i++)
				{
					var val = row[i].ToString();
					val = DataCenter.GetET().ConvertToNarrow(val).Trim();
					if (val != "")
					{
						// As with percent, a bad cell leaves the slots before it already stored
						// and returns for editing.
						if (!uint.TryParse(val, out ival) || ival < 1 || ival > maxprice)
						{
							MessageBox.Show(string.Format("有効範囲：{0} ～ {1}。", 1, maxprice)
								, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
							this.shortGrid.ClearSelected();
							this.shortGrid.SetCellState(i.ToString(), j, true);
							this.shortGrid.BeginEdit();
							return;
						}
						if (j == 1)
						{
							this.discPrice[i-1] = ival;
						}
						else
						{
							this.newPrice[i-1] = ival;
						}
					}
					else
					{
						if (j == 1)
						{
							this.discPrice[i-1]= 0;
						}
						else
						{
							this.newPrice[i-1] = 0;
						}
					}
				}
			}

			// Same compaction and duplicate question as for percent, applied to the yen discount
			// array.
			List<uint> dsc = new List<uint>();
			dsc.AddRange(this.discPrice);
			for (int i = dsc.Count - 1; i >= 0; i--)
			{
				if (dsc[i] == 0)
				{
					dsc.RemoveAt(i);
					dsc.Add(0);
				}
			}
			this.discPrice = dsc.ToArray();
			dsc.Sort();
			for (int i = 0; i < dsc.Count - 1; i++)
			{
				if (dsc[i] == dsc[i + 1])
				{
					if (dsc[i] != 0)
					{
						if (MessageBox.Show("円引ボタン定義値に重複している値があります。そのまま保存しますか？"
							, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question
							, MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							return;
						}
						break;
					}
				}
			}

			// The list is reused for the new price array; NewPrice reads and writes the same field
			// as newPrice.
			dsc.Clear();
			dsc.AddRange(this.NewPrice);
			for (int i = dsc.Count - 1; i >= 0; i--)
			{
				if (dsc[i] == 0)
				{
					dsc.RemoveAt(i);
					dsc.Add(0);
				}
			}
			this.NewPrice = dsc.ToArray();
			dsc.Sort();
			for (int i = 0; i < dsc.Count - 1; i++)
			{
				if (dsc[i] == dsc[i + 1])
				{
					if (dsc[i] != 0)
					{
						if (MessageBox.Show("新価格ボタン定義値に重複している値があります。そのまま保存しますか？"
							, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question
							, MessageBoxDefaultButton.Button2) == DialogResult.No)
						{
							return;
						}
						break;
					}
				}
			}

			// Reached only when every cell is valid and any duplicate question was answered Yes;
			// OK then closes the dialog.
			base.DoOk();
			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Rebuilds the grid with each row's values sorted ascending and packed to the left,
		/// leaving blanks at the right.
		/// </summary>
		private void AscSort()
		{
			List<int> per = new List<int>();
			List<int> dsc = new List<int>();
			List<int> new1 = new List<int>();

			for(int row = 0; row < this.shortdata.Rows.Count; row++)
			{
				DataRow dr = this.shortdata.Rows[row];
				for(int i = 1; i < this.shortdata.Columns.Count; i++)
				{
					string val = dr[i].ToString();

					// Only text that int.TryParse accepts is kept, so a blank cell or one holding
					// text such as "10%" disappears from the rebuilt row.
					if(int.TryParse(val,out int ret))
					{
						if(row == 0)
						{
							per.Add(ret);
						}
						else if(row == 1)
						{
							dsc.Add(ret);
						}
						else
						{
							new1.Add(ret);
						}
					}
				}
			}
			per.Sort();
			dsc.Sort();
			new1.Sort();

			string row1 = this.shortdata.Rows[0][0].ToString();
			string row2 = this.shortdata.Rows[1][0].ToString();
			string row3 = this.shortdata.Rows[2][0].ToString();

			// Clear removes all rows, so the labels are saved first and three fresh rows are added
			// in the same order.
			this.shortdata.Clear();
			for (int i = 0; i < 3; i++)
			{
				DataRow dr = this.shortdata.NewRow();
				this.shortdata.Rows.Add(dr);
			}

			this.shortdata.Rows[0][0] = row1;
			this.shortdata.Rows[1][0] = row2;
			this.shortdata.Rows[2][0] = row3;

			// Values fill columns 1 onward; for example a row of "30", "", "10" becomes 10, 30
			// followed by four blanks.
			for(int i = 0; i < per.Count ; i++)
			{
				this.shortdata.Rows[0][i + 1] = per[i];
			}
			for (int i = 0; i < dsc.Count; i++)
			{
				this.shortdata.Rows[1][i + 1] = dsc[i];
			}
			for (int i = 0; i < new1.Count; i++)
			{
				this.shortdata.Rows[2][i + 1] = new1[i];
			}


			// The label column setup from Load is repeated here after the rows are rebuilt.
			this.shortGrid.SetColumnReadOnly(0);
			for (int i = 0; i < 3; i++)
			{
				this.shortGrid.SetCellBackColor("値下方式", i, Color.FromArgb(255, 224, 192));
			}
		}

		/// <summary>
		/// Same as AscSort except that each sorted list is reversed, giving descending order.
		/// </summary>
		private void DscSort()
		{
			List<int> per = new List<int>();
			List<int> dsc = new List<int>();
			List<int> new1 = new List<int>();

			for (int row = 0; row < this.shortdata.Rows.Count; row++)
			{
				DataRow dr = this.shortdata.Rows[row];
				for (int i = 1; i < this.shortdata.Columns.Count; i++)
				{
					string val = dr[i].ToString();

					if (int.TryParse(val, out int ret))
					{
						if (row == 0)
						{
							per.Add(ret);
						}
						else if (row == 1)
						{
							dsc.Add(ret);
						}
						else
						{
							new1.Add(ret);
						}
					}
				}
			}
			per.Sort();
			dsc.Sort();
			new1.Sort();

			// Reversing the ascending result gives the largest value in column 1.
			per.Reverse();
			dsc.Reverse();
			new1.Reverse();

			string row1 = this.shortdata.Rows[0][0].ToString();
			string row2 = this.shortdata.Rows[1][0].ToString();
			string row3 = this.shortdata.Rows[2][0].ToString();

			this.shortdata.Clear();
			for (int i = 0; i < 3; i++)
			{
				DataRow dr = this.shortdata.NewRow();
				this.shortdata.Rows.Add(dr);
			}

			this.shortdata.Rows[0][0] = row1;
			this.shortdata.Rows[1][0] = row2;
			this.shortdata.Rows[2][0] = row3;

			for (int i = 0; i < per.Count; i++)
			{
				this.shortdata.Rows[0][i + 1] = per[i];
			}
			for (int i = 0; i < dsc.Count; i++)
			{
				this.shortdata.Rows[1][i + 1] = dsc[i];
			}
			for (int i = 0; i < new1.Count; i++)
			{
				this.shortdata.Rows[2][i + 1] = new1[i];
			}


			this.shortGrid.SetColumnReadOnly(0);
			for (int i = 0; i < 3; i++)
			{
				this.shortGrid.SetCellBackColor("値下方式", i, Color.FromArgb(255, 224, 192));
			}
		}

		private void ascToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.AscSort();
		}

		private void dscToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.DscSort();
		}

		#endregion

		/// <summary>
		/// Applies colors, button and menu styles, the grid's own styling and the font from the
		/// given setting.
		/// </summary>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(this.okButton);
			setting.SetButtonAppearance(this.cancelButton);
			setting.SetContexStripMenu(this.contextMenuStrip1);
			this.shortGrid.ResetUI(setting);
			setting.SetFont(this);
		}

		/// <summary> 
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースが破棄される場合 true、破棄されない場合は false です。</param>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container, which owns the context menu created with it.
			if( disposing && (components != null) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.ascToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dscToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// okButton
			// 
			this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okButton.Location = new System.Drawing.Point(624, 166);
			this.okButton.Margin = new System.Windows.Forms.Padding(4);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(88, 29);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.Location = new System.Drawing.Point(719, 166);
			this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(88, 29);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Location = new System.Drawing.Point(14, 32);
			this.panel1.Margin = new System.Windows.Forms.Padding(4);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(792, 120);
			this.panel1.TabIndex = 2;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ascToolStripMenuItem,
            this.dscToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new System.Drawing.Size(149, 48);
			// 
			// ascToolStripMenuItem
			// 
			this.ascToolStripMenuItem.Name = "ascToolStripMenuItem";
			this.ascToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.ascToolStripMenuItem.Text = "昇順並べ替え";
			this.ascToolStripMenuItem.Click += new System.EventHandler(this.ascToolStripMenuItem_Click);
			// 
			// dscToolStripMenuItem
			// 
			this.dscToolStripMenuItem.Name = "dscToolStripMenuItem";
			this.dscToolStripMenuItem.Size = new System.Drawing.Size(148, 22);
			this.dscToolStripMenuItem.Text = "降順並べ替え";
			this.dscToolStripMenuItem.Click += new System.EventHandler(this.dscToolStripMenuItem_Click);
			// 
			// SetDiscShortcutForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(820, 210);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "SetDiscShortcutForm";
			this.Text = "値下ボタン定義";
			this.Load += new System.EventHandler(this.SetDiscShortcutForm_Load);
			this.contextMenuStrip1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}

}
