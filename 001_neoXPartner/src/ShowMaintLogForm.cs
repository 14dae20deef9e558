/*
 * Shows maintenance log records in a four-column grid and moves them to and from CSV files. A
 * caller sets the public data field to raw bytes before the form loads. The Load handler decodes
 * those bytes into records, looks up a type text for each id, and fills the grid. The open button
 * replaces the grid with rows read from a CSV file, and the save button writes whatever the grid
 * holds, so a loaded file can be saved again. ResetUI applies the shared colors and fonts to the
 * form and its styled controls.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using System.IO;
using System.Text;
using System.Globalization;
using static neoXPartner.neoXConst;

namespace neoXPartner
{
	public class ShowMaintLogForm : CommonDialog, IUIAppColorSet
	{
		private System.Windows.Forms.DataGridView dataGridView1;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel panel3;
		private PartnerToolsButton saveButton;
		private PartnerToolsButton openFileButton;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// Raw log bytes set by the caller before the form is shown; when it is null, Load leaves
		/// the grid empty.
		/// </summary>
		public byte[] data = null;

		private System.ComponentModel.IContainer components = null;

		public ShowMaintLogForm()
		{
			InitializeComponent();

			this.openFileButton.BackgroundImage = UIImageRes.ui_open_file;
			this.openFileButton.enableBackImage = UIImageRes.ui_open_file;
			this.openFileButton.disableBackImage = UIImageRes.ui_open_file_dis;

			this.saveButton.BackgroundImage = UIImageRes.ui_save;
			this.saveButton.enableBackImage = UIImageRes.ui_save;
			this.saveButton.disableBackImage = UIImageRes.ui_save;
		}

		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			//		Back

			this.BackColor = setting.backColor;

			//		Fore

			this.ForeColor = setting.foreColor;

			setting.SetButtonAppearance(this.closeButton);
			setting.SetToolsButtonAppearance(this.saveButton);
			setting.SetToolsButtonAppearance(this.openFileButton);
			setting.SetDataGridView(this.dataGridView1);

			setting.SetFont(this);
		}

		private void ShowMaintLogForm_Load(object sender, EventArgs e)
		{

			this.Text = UI.PartnerControl.Ribbon.RibbonRes.pro_getMaintLog;

			this.ResetUI(UIAPPSettingManager.Setting);


			if(this.data == null) return;

			PartnerBuffer partnerBuffer = PartnerBuffer.MakeAPartnerBuffer(this.data);

			List<MaintLog> logs = new List<MaintLog>();

			EncodeTransfer et = DataCenter.GetET();

			while(partnerBuffer.Position < partnerBuffer.Length)
			{
				try
				{
					// Each record is a 12-character ASCII timestamp, then a short id, then a
					// message read through the shared EncodeTransfer with a length argument of 50.
					// Reading goes on until the buffer position reaches its length.
					string time = partnerBuffer.ReadAsciiString(12);
					short id = partnerBuffer.ReadShort();
					string item1 = partnerBuffer.ReadString(et, 50);

					MaintLog log = new MaintLog();
					log.id = id;
					log.time = time;
					log.message = item1;

					logs.Add(log);
				}
				catch
				{
					// An exception from any read stops parsing, and the records already read are
					// kept.
					break;
				}
			}
			partnerBuffer.Dispose();

			// Sizing the grid first creates the rows that the indexer below writes into. The
			// column order is id, time, type text, message.
			this.dataGridView1.RowCount = logs.Count;
			for(int i = 0; i < logs.Count; i++)
			{
				MaintLog log = logs[i];
				this.dataGridView1[0, i].Value = log.id;
				// The yyMMddHHmmss stamp is parsed and shown with a four-digit year and a
				// localized suffix after each field. ParseExact throws on a stamp that does not
				// match this pattern.
				this.dataGridView1[1, i].Value = DateTime.ParseExact(log.time, "yyMMddHHmmss", CultureInfo.InvariantCulture).ToString(string.Format("yyyy{0}MM{1}dd{2}HH{3}mm{4}ss{5}", PartnerRes.DateYear, PartnerRes.DateMonth, PartnerRes.DateDay, PartnerRes.TimeHour, PartnerRes.TimeMinute, PartnerRes.TimeSecond));
				this.dataGridView1[2, i].Value = vg(log.id);
				this.dataGridView1[3, i].Value = log.message;

				// Odd-indexed rows (1, 3, 5, ...) get a tinted background for striping.
				if(i % 2 != 0)
				{
					dataGridView1.Rows[i].DefaultCellStyle.BackColor = Color.AliceBlue;
				}
			}
		}

		private void closeButton_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void openFileButton_Click(object sender, EventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();

			openFileDialog.Filter = "CSV File(*.csv)|*.csv";
			openFileDialog.AddExtension = true;
			openFileDialog.Multiselect = false;
			if(openFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					byte[] dt = File.ReadAllBytes(openFileDialog.FileName);
					//CSV格納.
					string[][] s = CSVUtil.SplitCSV(Encoding.UTF8.GetString(dt), 100);                        // CSVのデータを、splitしていく.

					// Setting the count to zero first drops the old rows and their striping, so
					// the rebuilt rows start with the default style.
					this.dataGridView1.RowCount = 0;                                // 全の行を削除.
					this.dataGridView1.RowCount = s.Length;
					for(int i = 0; i < s.Length; i++)
					{                       // CSV編の長さだけ回す.
						var footerRow = this.dataGridView1.Rows[i];
						// A row with more fields than the four grid columns makes Cells[j] throw.
						// The error is shown.
						for(int j = 0; j < s[i].Length; j++)
						{
							footerRow.Cells[j].Value = s[i][j];               // CSVの配列を、datagridviewに記載して、#UIで見えるようにする.
						}

						if(i % 2 != 0)
						{
							footerRow.DefaultCellStyle.BackColor = Color.AliceBlue;
						}
					}
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
		}

		private void saveButton_Click(object sender, EventArgs e)
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "CSV File(*.csv)|*.csv";
			saveFileDialog.AddExtension = true;
			if(saveFileDialog.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					// Each cell is wrapped in double quotes and cells are joined with commas. Rows
					// are separated by CRLF, with no break after the last row, and the text is
					// written as UTF-8.
					StringBuilder sb = new StringBuilder();
					for(int i = 0; i < this.dataGridView1.RowCount; i++)
					{
						var row = this.dataGridView1.Rows[i];

						for(int c = 0; c < this.dataGridView1.Columns.Count; c++)
						{
							sb.Append("\"" + Convert.ToString(row.Cells[c].Value) + "\"");

							if(c < this.dataGridView1.Columns.Count - 1)
							{
								sb.Append(",");
							}
						}

						if(i < this.dataGridView1.RowCount - 1)
						{
							sb.Append("\r\n");
						}
					}

					File.WriteAllBytes(saveFileDialog.FileName, Encoding.UTF8.GetBytes(sb.ToString()));
				}
				catch(Exception ex)
				{
					System.Windows.Forms.MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

					throw;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.dataGridView1 = new System.Windows.Forms.DataGridView();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.closeButton = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.openFileButton = new PartnerToolsButton();
			this.saveButton = new PartnerToolsButton();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
			this.panel1.SuspendLayout();
			this.panel2.SuspendLayout();
			this.panel3.SuspendLayout();
			this.SuspendLayout();
			// 
			// dataGridView1
			// 
			this.dataGridView1.AllowUserToAddRows = false;
			this.dataGridView1.AllowUserToDeleteRows = false;
			this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.dataGridView1.BackgroundColor = Color.White;
			this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] {
				this.Column2,
				this.Column1,
				this.Column3,
				this.Column4});
			this.dataGridView1.Location = new Point(13, 3);
			this.dataGridView1.Name = "dataGridView1";
			this.dataGridView1.ReadOnly = true;
			this.dataGridView1.RowHeadersVisible = false;
			this.dataGridView1.RowTemplate.Height = 30;
			this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
			this.dataGridView1.Size = new Size(798, 550);
			this.dataGridView1.TabIndex = 0;
			// 
			// Column2
			// 
			this.Column2.HeaderText = "ID";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.Width = 50;
			// 
			// Column1
			// 
			this.Column1.HeaderText = "保存時間";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.Width = 230;
			// 
			// Column3
			// 
			this.Column3.HeaderText = "履歴タイプ";
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			this.Column3.Width = 180;
			// 
			// Column4
			// 
			this.Column4.HeaderText = "補充情報";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			this.Column4.Width = 310;
			// 
			// closeButton
			// 
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.Location = new Point(693, 9);
			this.closeButton.Name = "closeButton";
			this.closeButton.Size = new Size(119, 39);
			this.closeButton.TabIndex = 1;
			this.closeButton.Text = "終了";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new EventHandler(this.closeButton_Click);
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.saveButton);
			this.panel1.Controls.Add(this.openFileButton);
			this.panel1.Dock = DockStyle.Top;
			this.panel1.Location = new Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new Size(824, 42);
			this.panel1.TabIndex = 2;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.closeButton);
			this.panel2.Dock = DockStyle.Bottom;
			this.panel2.Location = new Point(0, 601);
			this.panel2.Name = "panel2";
			this.panel2.Size = new Size(824, 60);
			this.panel2.TabIndex = 3;
			// 
			// panel3
			// 
			this.panel3.Controls.Add(this.dataGridView1);
			this.panel3.Dock = DockStyle.Fill;
			this.panel3.Location = new Point(0, 42);
			this.panel3.Name = "panel3";
			this.panel3.Size = new Size(824, 559);
			this.panel3.TabIndex = 4;
			// 
			// openFileButton
			// 
			this.openFileButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.openFileButton.BackgroundImageLayout = ImageLayout.Zoom;
			this.openFileButton.FlatStyle = FlatStyle.Flat;
			this.openFileButton.Location = new Point(757, 9);
			this.openFileButton.Name = "openFileButton";
			this.openFileButton.Size = new Size(24, 24);
			this.openFileButton.TabIndex = 3;
			this.toolTip1.SetToolTip(this.openFileButton, "開く");
			this.openFileButton.UseVisualStyleBackColor = true;
			this.openFileButton.Click += new EventHandler(this.openFileButton_Click);
			// 
			// saveButton
			// 
			this.saveButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.saveButton.BackgroundImageLayout = ImageLayout.Zoom;
			this.saveButton.FlatStyle = FlatStyle.Flat;
			this.saveButton.Location = new Point(787, 9);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new Size(24, 24);
			this.saveButton.TabIndex = 4;
			this.toolTip1.SetToolTip(this.saveButton, "保存");
			this.saveButton.UseVisualStyleBackColor = true;
			this.saveButton.Click += new EventHandler(this.saveButton_Click);
			// 
			// ShowMaintLogForm
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.ClientSize = new Size(824, 661);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel2);
			this.Controls.Add(this.panel1);
			this.Font = new Font("Meiryo UI", 10F);
			this.Name = "ShowMaintLogForm";
			this.Text = "MaintLogs";
			this.Load += new EventHandler(this.ShowMaintLogForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.panel3.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Scans each entry of MaintLogMsg.msgDic and returns the text stored for the matching id,
		/// or an empty string when no key matches.
		/// </summary>
		static internal string vg(short id)
		{

			foreach(KeyValuePair<short, MaintLogMsg.MsgText> kvp in MaintLogMsg.msgDic)
			{

				if(kvp.Key == id)
				{

					return kvp.Value.text;
				}
			}

			return "";
		}

		/// <summary>
		/// One decoded record. The time field keeps the raw timestamp text until Load formats it
		/// for the grid.
		/// </summary>
		private class MaintLog
		{
			public string time = "";
			public short id = 0;
			public string message = "";
		}

	}
}
