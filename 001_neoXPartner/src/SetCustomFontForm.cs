/*
 * Lets the user manage a list of custom font entries: chosen .fnt files are checked, read into
 * memory with their metadata, and shown in a read-only grid. Fonts is public, so the caller can
 * fill it before showing the dialog and read it afterwards. The grid is rebuilt from Fonts by
 * RefreshList on Load and after each add. Adding runs in two passes: every chosen file is checked
 * first, then all are read and appended, so a file that fails a check adds nothing from its batch.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;

namespace neoXPartner
{
	public class SetCustomFontForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// One font entry. Because it is a struct, Fonts holds copies, so changing a field means
		/// writing the element back into the list.
		/// </summary>
		public struct SetCustomFont
		{
			/// <summary>
			/// Set to a fresh Guid for each added entry; FontsContains matches entries by this
			/// value alone.
			/// </summary>
			public string guid;

			public NeoFont font;
			public bool isUsed;
			public string fileName;

			public byte[] data;
			public ushort width, height;
			public string fontName;

			public int fileSize;
			public int id;
		}

		/// <summary>
		/// Row i of the grid shows Fonts[i]; removebutton_Click relies on this to use one index for
		/// both.
		/// </summary>
		public List<SetCustomFont> Fonts { get; set; } = new List<SetCustomFont>();

		#region "Windows フォーム デザイナで生成されたコード "

		/// <summary>
		/// 指定されたコンポーネント、フォーム、コントロールに割り当てられているすべてのリソースをクリーンアップします。
		/// </summary>
		/// <param name="disposing">アンマネージ リソースを破棄する場合は true、破棄しない場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (!(components == null))
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Windows フォーム デザイナで必要です。
		private System.ComponentModel.IContainer components = null;
		//注意: 以下のプロシージャは Windows フォーム デザイナで必要です。
		//Windows フォーム デザイナを使用して変更できます。
		//コード エディタを使用しないでください。
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.DataGridView fontsDataGridView;
		private System.Windows.Forms.Button okbutton;
		private System.Windows.Forms.Button addFontbutton;
		private System.Windows.Forms.Button cancelbutton;
		private System.Windows.Forms.Button removebutton;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column2;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
		private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.fontsDataGridView = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.okbutton = new System.Windows.Forms.Button();
			this.addFontbutton = new System.Windows.Forms.Button();
			this.cancelbutton = new System.Windows.Forms.Button();
			this.removebutton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.fontsDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(26, 30);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 15);
			this.label1.TabIndex = 0;
			this.label1.Text = "フォント：";
			// 
			// fontsDataGridView
			// 
			this.fontsDataGridView.AllowUserToAddRows = false;
			this.fontsDataGridView.AllowUserToDeleteRows = false;
			this.fontsDataGridView.AllowUserToResizeRows = false;
			this.fontsDataGridView.BackgroundColor = System.Drawing.Color.White;
			this.fontsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.fontsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2,
            this.Column3,
            this.Column4});
			this.fontsDataGridView.Location = new System.Drawing.Point(28, 63);
			this.fontsDataGridView.Margin = new System.Windows.Forms.Padding(4);
			this.fontsDataGridView.MultiSelect = false;
			this.fontsDataGridView.Name = "fontsDataGridView";
			this.fontsDataGridView.ReadOnly = true;
			this.fontsDataGridView.RowHeadersVisible = false;
			this.fontsDataGridView.RowTemplate.Height = 23;
			this.fontsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.fontsDataGridView.Size = new System.Drawing.Size(738, 508);
			this.fontsDataGridView.TabIndex = 1;
			// 
			// Column1
			// 
			this.Column1.HeaderText = "名称";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.Width = 300;
			// 
			// Column2
			// 
			this.Column2.HeaderText = "幅";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			// 
			// Column3
			// 
			this.Column3.HeaderText = "高さ";
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			// 
			// Column4
			// 
			this.Column4.HeaderText = "サイズ";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			// 
			// okbutton
			// 
			this.okbutton.Location = new System.Drawing.Point(531, 578);
			this.okbutton.Margin = new System.Windows.Forms.Padding(4);
			this.okbutton.Name = "okbutton";
			this.okbutton.Size = new System.Drawing.Size(114, 39);
			this.okbutton.TabIndex = 2;
			this.okbutton.Text = "OK";
			this.okbutton.UseVisualStyleBackColor = true;
			this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
			// 
			// addFontbutton
			// 
			this.addFontbutton.Location = new System.Drawing.Point(531, 18);
			this.addFontbutton.Margin = new System.Windows.Forms.Padding(4);
			this.addFontbutton.Name = "addFontbutton";
			this.addFontbutton.Size = new System.Drawing.Size(114, 39);
			this.addFontbutton.TabIndex = 3;
			this.addFontbutton.Text = "追加";
			this.addFontbutton.UseVisualStyleBackColor = true;
			this.addFontbutton.Click += new System.EventHandler(this.addFontbutton_Click);
			// 
			// cancelbutton
			// 
			this.cancelbutton.Location = new System.Drawing.Point(652, 578);
			this.cancelbutton.Margin = new System.Windows.Forms.Padding(4);
			this.cancelbutton.Name = "cancelbutton";
			this.cancelbutton.Size = new System.Drawing.Size(114, 39);
			this.cancelbutton.TabIndex = 4;
			this.cancelbutton.Text = "キャンセル";
			this.cancelbutton.UseVisualStyleBackColor = true;
			this.cancelbutton.Click += new System.EventHandler(this.cancelbutton_Click);
			// 
			// removebutton
			// 
			this.removebutton.Location = new System.Drawing.Point(652, 18);
			this.removebutton.Margin = new System.Windows.Forms.Padding(4);
			this.removebutton.Name = "removebutton";
			this.removebutton.Size = new System.Drawing.Size(114, 39);
			this.removebutton.TabIndex = 5;
			this.removebutton.Text = "削除";
			this.removebutton.UseVisualStyleBackColor = true;
			this.removebutton.Click += new System.EventHandler(this.removebutton_Click);
			// 
			// SetCustomFontForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(803, 631);
			this.Controls.Add(this.removebutton);
			this.Controls.Add(this.cancelbutton);
			this.Controls.Add(this.addFontbutton);
			this.Controls.Add(this.okbutton);
			this.Controls.Add(this.fontsDataGridView);
			this.Controls.Add(this.label1);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "SetCustomFontForm";
			this.Text = "拡張フォント設定";
			this.Load += new System.EventHandler(this.SetCustomFontForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.fontsDataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		public SetCustomFontForm()
		{
			//この呼び出しはデザイナで必要です。
			InitializeComponent();

			// Must follow InitializeComponent, because it styles the buttons and grid that
			// InitializeComponent creates.
			ResetUI(UIAPPSettingManager.Setting);
		}

		private void SetCustomFontForm_Load(object sender, System.EventArgs e)
		{
			InitFonts();
		}

		private void InitFonts()
		{
			RefreshList();
		}

		protected override void DoOk()
		{
			DialogResult = DialogResult.OK;
		}

		private void okbutton_Click(System.Object sender, System.EventArgs e)
		{
			DoOk();
		}

		private void cancelbutton_Click(System.Object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void addFontbutton_Click(object sender, EventArgs e)
		{
			OpenFileDialog fileDialog = new OpenFileDialog()
			{
				Filter = "neo-10 Font File(*.fnt)|*.fnt",
				Multiselect = true
			};
			if (fileDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					List<string> fileNames = new List<string>(fileDialog.FileNames);
					List<int> ids = new List<int>();

					foreach (string path in fileNames)
					{
						if (!FontManager.IsFontFile(path))
						{
							throw new System.Exception("フォントファイルが破損しているため、追加できません。");
						}
						FontManager.GetFontInfo(path, out string _, out int id, out ushort _, out ushort _, DataCenter.GetET());
						foreach (SetCustomFont cs in Fonts)
						{
							if (cs.id == id)
							{
								throw new System.Exception("フォントID重複するため、追加できません。");
							}
						}
						// Catches two files in the same selection that share an id, in addition to
						// clashes with entries already in Fonts.
						foreach (int newid in ids)
						{
							if (newid == id)
							{
								throw new System.Exception("フォントID重複するため、追加できません。");
							}
						}
						ids.Add(id);
					}

					foreach (string path in fileNames)
					{
						byte[] data = File.ReadAllBytes(path);

						SetCustomFont newFont = new SetCustomFont()
						{
							guid = Guid.NewGuid().ToString(),
							isUsed = false,
							fileName = ""
						};
						newFont.font = null;
						newFont.data = data;
						// The out arguments write name, id, width and height straight into the
						// struct's fields.
						FontManager.GetFontInfo(path, out newFont.fontName, out newFont.id, out newFont.width, out newFont.height, DataCenter.GetET());

						// DataCenterの認識で、必ず読み込まれるよう再度加工して置く・・・
						if (!FontManager.IsCustomFontId(newFont.id))
						{
							// A non-custom id is replaced by a new one. The search starts at the
							// lowest free id from 9000 and steps past ids in this batch or in
							// Fonts. Example: Fonts holds 9000 and 9002, and the batch holds 9001;
							// GetACustomFontNo gives 9001, which the batch holds, so the next try
							// is 9002, which Fonts holds, and the result is 9003.
							int id = GetACustomFontNo();
							while (ids.Contains(id) || Fonts.Exists(f => f.id == id)) id++;
							newFont.id = id;		// Fontメタ部ＩＤ書き換え
							// The MemoryStream wraps newFont.data itself, so the write at offset
							// 56 changes the stored bytes in place.
							using (MemoryStream ms = new MemoryStream(newFont.data))
							{
								ms.Position = 56;
								// DataEndian is shared static state; it is set to big-endian only
								// for this write and then set back to little-endian.
								VarToByte.DataEndian = DataEndian.BigEndian;
								byte[] b = VarToByte.ToBytes((uint)newFont.id);
								ms.Write(b, 0, b.Length);
								VarToByte.DataEndian = DataEndian.LittleEndian;
							}
						}
						newFont.fileSize = data.Length;
						Fonts.Add(newFont);
					}
					RefreshList();
					// Selects the last row, which shows the most recently added entry.
					fontsDataGridView.Rows[fontsDataGridView.Rows.Count - 1].Selected = true;
				}
				catch (System.Exception ex)
				{
					MessageBox.Show(ex.Message, PartnerRes.MessageBoxError,
						MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
		}

		/// <summary>
		/// Returns the smallest id from 9000 upward that no entry in Fonts holds, scanning the
		/// whole list for each candidate.
		/// </summary>
		private int GetACustomFontNo()
		{
			int id = 9000;
			while (true)
			{
				bool termination = false;
				foreach (SetCustomFont cs in Fonts)
				{
					if (cs.id == id)
					{
						termination = true;
						break;
					}
				}
				if (!termination)
				{
					return id;
				}
				else
				{
					id++;
				}
			}
		}


		/// <summary>
		/// A zero width or height is shown as an empty cell.
		/// </summary>
		private void RefreshList()
		{
			fontsDataGridView.Rows.Clear();
			fontsDataGridView.RowCount = Fonts.Count;

			for (int i = 0; i < Fonts.Count; i++)
			{
				fontsDataGridView.Rows[i].Cells[0].Value = Fonts[i].fontName;
				fontsDataGridView.Rows[i].Cells[1].Value = (Fonts[i].width <= 0) ? "" : Fonts[i].width.ToString();
				fontsDataGridView.Rows[i].Cells[2].Value = (Fonts[i].height <= 0) ? "" : Fonts[i].height.ToString();
				fontsDataGridView.Rows[i].Cells[3].Value = ShowSize(Fonts[i].fileSize);
			}
		}

		/// <summary>
		/// The limits are strict: 1024 shows as "1024 B", 1536 as "1.5 KB", and anything over 1024³
		/// as "Error Size".
		/// </summary>
		private string ShowSize(int fileSize)
		{
			if (fileSize > (1024 * 1024 * 1024)) return("Error Size");
			else if (fileSize > (1024 * 1024)) return ((fileSize / 1024f / 1024f).ToString("0.#") + " MB");
			else if (fileSize > (1024)) return ((fileSize / 1024f).ToString("0.#") + " KB");
			else return (fileSize.ToString() + " B");
		}

		private void removebutton_Click(object sender, EventArgs e)
		{
			try
			{
				// MultiSelect is off, so at most one row is selected; if none is, the method
				// returns without change.
				int selectNo = -1;
				for (int i = 0; i < Fonts.Count; i++)
				{
					if (fontsDataGridView.Rows[i].Selected)
					{
						selectNo = i;
						break;
					}
				}
				if (selectNo < 0) return;
				if (Fonts[selectNo].isUsed)
				{
					throw new System.Exception("フォント使用中のため、削除できません。");
				}
				Fonts.RemoveAt(selectNo);
				// Removing the row directly keeps the grid matched to Fonts without calling
				// RefreshList.
				fontsDataGridView.Rows.RemoveAt(selectNo);
			}
			catch (System.Exception ex)
			{
				MessageBox.Show(ex.Message, PartnerRes.MessageBoxError,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Compares by guid only, so an entry still counts as present in oldFonts when its other
		/// fields differ.
		/// </summary>
		internal static bool FontsContains(SetCustomFont cs, List<SetCustomFont> oldFonts)
		{
			foreach (SetCustomFont item in oldFonts)
			{
				if (item.guid == cs.guid) return true;
			}
			return false;
		}

		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			BackColor = setting.backColor;
			ForeColor = setting.foreColor;

			setting.SetButtonAppearance(okbutton);
			setting.SetButtonAppearance(cancelbutton);
			setting.SetButtonAppearance(addFontbutton);
			setting.SetButtonAppearance(removebutton);
			setting.SetDataGridView(fontsDataGridView);
			setting.SetFont(this);
		}
	}
}
