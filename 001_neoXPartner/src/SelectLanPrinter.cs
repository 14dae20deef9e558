/*
 * Dialog that picks a printer in one of three ways: a row from a list, identified by its MAC
 * address; a typed IP address; or USB. The public fields printer, ip, mac and isUSB carry the
 * starting state in and the choice out. Load sets the mode from those fields, fills the unused
 * fields from ComSetting's previous values, and starts a background thread. Every second that
 * thread polls neoXServer and rewrites printList and the grid together under lockDV. OK runs
 * SetPrinter, which pauses polling through isChecking and stops the loop once the choice is
 * accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using midaTra;

namespace neoXPartner {
	public class SelectLanPrinter : CommonDialog, IUIAppColorSet {
		private DataGridView printerdataGridView;
		private Button okbutton;
		private Button cancelbutton;
		private RadioButton macRadioButton;
		private RadioButton ipRadioButton;
		private TextBox ipTextBox;
		private RadioButton usbRadioButton;
		private Label macLabel;
		private DataGridViewTextBoxColumn Column2;
		private DataGridViewTextBoxColumn Column3;
		private DataGridViewTextBoxColumn Column4;
		private DataGridViewTextBoxColumn Column1;

		public midaTra.neoXPrinter printer = null;
		/// <summary>
		/// Keeps the refresh loop running; cleared on FormClosing and on a successful OK.
		/// </summary>
		private bool isRefreshPrinters = true;
		public string ip = "";
		public string mac = "";
		public bool isUSB = false;

		/// <summary>
		/// Guards printList and the grid rows together, so that grid row i always refers to
		/// printList[i].
		/// </summary>
		private Object lockDV = new Object();
		private List<midaTra.neoXPrinter> printList = new List<midaTra.neoXPrinter>();
		/// <summary>
		/// While true, the refresh thread skips polling so the list can't change under SetPrinter.
		/// </summary>
		private bool isChecking = false;
		private Label label1;
		private IContainer components = null;
		
		public SelectLanPrinter() {
			InitializeComponent();
		}
		
		void SelectLanPrinter_Load(object sender, EventArgs e)
		{
			macLabel.Text = "";
			// The mode is chosen in this order: USB if isUSB is set, otherwise the list when ip is
			// empty, otherwise IP with ip shown in the text box.
			if ( isUSB ) {
				usbRadioButton.Checked = true;
			}else {
				if ( ip == "" ) {
					macRadioButton.Checked = true;
					macLabel.Text = "MACアドレス: " + this.mac;
				}else {
					ipRadioButton.Checked = true;
					ipTextBox.Text = ip;
				}
			}
			//前回の状態を反映
			if ( usbRadioButton.Checked ) {
				ip = ComSetting.prev_ip;
				ipTextBox.Text = ip;
				mac = ComSetting.prev_mac;
				macLabel.Text = "MACアドレス: " + this.mac;
			}
			if ( macRadioButton.Checked ) {
				ip = ComSetting.prev_ip;
				ipTextBox.Text = ip;
			}
			if ( ipRadioButton.Checked ) {
				mac = ComSetting.prev_mac;
				macLabel.Text = "MACアドレス: " + this.mac;
			}

			Thread th = new Thread(RefreshPrinterThread);
			th.Start();
			// Blocks the form for 1.5 s so the first poll can fill the list before the initial
			// selection below.
			Thread.Sleep(1500);

			lock ( lockDV ) {
				// Selects only when the grid row count matches printList. Within each row ip is
				// checked before mac, and the first row matching either wins.
				if ( printList.Count > 0 && printList.Count == printerdataGridView.RowCount) {
					printerdataGridView.ClearSelection();
					for (int i = 0; i < printList.Count; ++i) {
						if ( !String.IsNullOrEmpty(this.ip)) {
							if ( printList[i].address == this.ip) {
								printerdataGridView.Rows[i].Selected = true;
								break;
							}
						}
						if ( !String.IsNullOrEmpty(this.mac) ) {
							if ( printList[i].mac == this.mac) {
								printerdataGridView.Rows[i].Selected = true;
								break;
							}
						}
					}
				}
			}
			ResetUI(UIAPPSettingManager.Setting);
		}
		private void RefreshPrinterThread() {
			while ( this.isRefreshPrinters) {
				//プリンタ検索中の場合は検索しない。
				if ( this.isChecking == false) {
					try {
						lock ( this.lockDV) {
							// Only printers with flag 1 and type PRINTER are kept; a null result
							// leaves the previous list in place.
							List<midaTra.neoXPrinter> previousPrinters = neoXServer.GetServer().GetPrinterList(true);
							//リストを更新
							if ( previousPrinters != null) {
								this.printList.Clear();
								foreach(midaTra.neoXPrinter printer in previousPrinters) {
									if ( printer.flag == 1 && printer.type == neoXPrinterType.PRINTER) {
										this.printList.Add(printer);
									}
								}
							}
							this.printerdataGridView.RowCount = this.printList.Count;
							Int32 selectedIndex = -1;
							// A known mac reselects its row; an empty mac selects the first row; a
							// mac with no match clears the selection. For example, with three
							// printers and none matching, the index stays -1.
							if ( !String.IsNullOrEmpty(this.mac) ) {
								for(int i=0;i<this.printList.Count;++i) {
									if ( this.printList[i].mac == this.mac) {
										selectedIndex = i;
										break;
									}
								}
							}else {
								selectedIndex = 0;
							}
							if ( selectedIndex >= 0 && selectedIndex < this.printList.Count) {
								this.printerdataGridView.Rows[selectedIndex].Selected = true;
							}else {
								this.printerdataGridView.ClearSelection();
							}
							for(int i=0;i<this.printList.Count;++i) {
								DataGridViewRow row = this.printerdataGridView.Rows[i];
								midaTra.neoXPrinter printer = this.printList[i];
								row.Cells[0].Value = printer.printerId;
								row.Cells[1].Value = printer.name;
								row.Cells[2].Value = printer.address;
								row.Cells[3].Value = printer.mac;
							}
						}
					}catch {
						// Any failure empties both the list and the grid.
						lock ( this.lockDV) {
							this.printList.Clear();
							this.printerdataGridView.RowCount = this.printList.Count;
						}
					}
				}
				Thread.Sleep(1000);
			}// while
		}//RefreshPrinterThread
		void SelectLanPrinter_FormClosing(object sender, FormClosingEventArgs e)
		{
			this.isRefreshPrinters = false;
		}
		
		void okbutton_Click(object sender, EventArgs e)
		{
			DoOk();
		}
		protected override void DoOk() {
			// Set before SetPrinter reads the list and reset only when SetPrinter rejects the
			// input.
			this.isChecking = true;
			if ( this.SetPrinter() == false) {
				this.isChecking = false;
				return;
			}
			isRefreshPrinters = false;
			DialogResult = DialogResult.OK;
		}
		void cancelbutton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}
		void printerdataGridView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
		{
			// A header row reports -1, so only a real row confirms.
			if ( e.RowIndex >= 0 && e.RowIndex < this.printerdataGridView.RowCount) {
				DoOk();
			}
		}
		
		
		/// <summary>
		/// Runs under lockDV so the selected row index still maps to the same printList entry. It
		/// returns false only when an IP entry is rejected.
		/// </summary>
		bool SetPrinter() {
			lock ( this.lockDV ) {
				// USB clears ip and mac and leaves printer as it was.
				if ( this.usbRadioButton.Checked ) {
					isUSB = true;
					ip = "";
					mac = "";
				}
				if ( this.macRadioButton.Checked ) {
					isUSB = false;
					ip = "";
					// With no row selected, printer becomes null and mac keeps its earlier value.
					if (printerdataGridView.SelectedRows.Count > 0) {
						printer = printList[printerdataGridView.SelectedRows[0].Index];
						mac = printer.mac;
					}else {
						printer = null;
					}
				}
				if ( this.ipRadioButton.Checked ) {
					if ( IsValidIpAddress() == false) {
						MessageBox.Show(this,"IPアドレスの形式が不正です。\r\n",PartnerRes.MessageBoxError,MessageBoxButtons.OK,MessageBoxIcon.Stop);
						return false;
					}
					//ipのみを利用するプリンターなので、macを変更しない。
					isUSB = false;
					mac = "";
					ip = ipTextBox.Text;
					this.printer = null;
					// No break, so the last printer whose address equals the typed ip is taken;
					// null if none matches.
					foreach(midaTra.neoXPrinter p in this.printList){
						if ( p.address == ip) {
							printer = p;
						}
					}
				}
				return true;
			}
		}
		#region IUIAppColorSet メンバ

		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) {
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(okbutton);
			setting.SetButtonAppearance(cancelbutton);
			setting.SetDataGridView(printerdataGridView);
			setting.SetFont(this);
		}

		#endregion
		/// <summary>
		/// Reselects the row by the same mac rule the refresh thread uses.
		/// </summary>
		void macRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ( this.macRadioButton.Checked ) {
				this.ipTextBox.Enabled = false;
				printerdataGridView.Enabled = true;
				if ( printerdataGridView.RowCount > 0) {
					Int32 selectedIndex = -1;
					if ( !String.IsNullOrEmpty(this.mac) ) {
						for(int i=0;i<this.printList.Count;++i) {
							if ( this.printList[i].mac == this.mac) {
								selectedIndex = i;
								break;
							}
						}
					}else {
						selectedIndex = 0;
					}
					if ( selectedIndex >= 0 && selectedIndex < this.printList.Count) {
						this.printerdataGridView.Rows[selectedIndex].Selected = true;
					}else {
						this.printerdataGridView.ClearSelection();
					}
				}
			}
		}
		void ipRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ( this.ipRadioButton.Checked) {
				printerdataGridView.Enabled = false;
				this.ipTextBox.Enabled = true;
			}
		}
		void usbRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if ( this.usbRadioButton.Checked) {
				this.ipTextBox.Enabled = false;
				printerdataGridView.Enabled = false;
			}
		}
		/// <summary>
		/// Records the clicked printer and its mac at once, so the next refresh reselects this row
		/// instead of falling back to the earlier mac.
		/// </summary>
		void printerdataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
		{
			if ( e.RowIndex < 0 || e.RowIndex >= this.printList.Count) {
				return;
			}
			this.printer = this.printList[e.RowIndex];
			this.mac = printer.mac;
			macLabel.Text = "MACアドレス: " + this.mac;
		}
		void printerdataGridView_KeyUp(object sender, KeyEventArgs e)
		{
			// A row reached with the keys is taken as a click takes it, so the refresh keeps it
			// selected.
			lock ( this.lockDV ) {
				if ( printerdataGridView.SelectedRows.Count == 0 || printerdataGridView.SelectedRows[0].Index >= this.printList.Count) {
					return;
				}
				this.printer = this.printList[printerdataGridView.SelectedRows[0].Index];
				this.mac = printer.mac;
				macLabel.Text = "MACアドレス: " + this.mac;
			}
		}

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
			this.printerdataGridView = new System.Windows.Forms.DataGridView();
			this.Column2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.okbutton = new System.Windows.Forms.Button();
			this.cancelbutton = new System.Windows.Forms.Button();
			this.macRadioButton = new System.Windows.Forms.RadioButton();
			this.ipRadioButton = new System.Windows.Forms.RadioButton();
			this.ipTextBox = new System.Windows.Forms.TextBox();
			this.usbRadioButton = new System.Windows.Forms.RadioButton();
			this.macLabel = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.printerdataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// printerdataGridView
			// 
			this.printerdataGridView.AllowUserToAddRows = false;
			this.printerdataGridView.AllowUserToDeleteRows = false;
			this.printerdataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.printerdataGridView.BackgroundColor = System.Drawing.Color.White;
			this.printerdataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.printerdataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
						this.Column2,
						this.Column3,
						this.Column4,
						this.Column1});
			this.printerdataGridView.Location = new System.Drawing.Point(12, 44);
			this.printerdataGridView.MultiSelect = false;
			this.printerdataGridView.Name = "printerdataGridView";
			this.printerdataGridView.ReadOnly = true;
			this.printerdataGridView.RowHeadersVisible = false;
			this.printerdataGridView.RowTemplate.Height = 23;
			this.printerdataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.printerdataGridView.Size = new System.Drawing.Size(810, 459);
			this.printerdataGridView.TabIndex = 0;
			this.printerdataGridView.CellMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.printerdataGridView_CellMouseDoubleClick);
			this.printerdataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.printerdataGridView_CellMouseDown);
			this.printerdataGridView.KeyUp += new System.Windows.Forms.KeyEventHandler(this.printerdataGridView_KeyUp);
			// 
			// Column2
			// 
			this.Column2.HeaderText = "機械番号";
			this.Column2.Name = "Column2";
			this.Column2.ReadOnly = true;
			this.Column2.Width = 125;
			// 
			// Column3
			// 
			this.Column3.HeaderText = "機械名称";
			this.Column3.Name = "Column3";
			this.Column3.ReadOnly = true;
			this.Column3.Width = 165;
			// 
			// Column4
			// 
			this.Column4.HeaderText = "IPアドレス";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			this.Column4.Width = 180;
			// 
			// Column1
			// 
			this.Column1.HeaderText = "MACアドレス";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			this.Column1.Width = 300;
			// 
			// okbutton
			// 
			this.okbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.okbutton.Location = new System.Drawing.Point(616, 584);
			this.okbutton.Name = "okbutton";
			this.okbutton.Size = new System.Drawing.Size(100, 35);
			this.okbutton.TabIndex = 1;
			this.okbutton.Text = "OK";
			this.okbutton.UseVisualStyleBackColor = true;
			this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
			// 
			// cancelbutton
			// 
			this.cancelbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelbutton.Location = new System.Drawing.Point(722, 584);
			this.cancelbutton.Name = "cancelbutton";
			this.cancelbutton.Size = new System.Drawing.Size(100, 35);
			this.cancelbutton.TabIndex = 2;
			this.cancelbutton.Text = "キャンセル";
			this.cancelbutton.UseVisualStyleBackColor = true;
			this.cancelbutton.Click += new System.EventHandler(this.cancelbutton_Click);
			// 
			// macRadioButton
			// 
			this.macRadioButton.AutoSize = true;
			this.macRadioButton.Location = new System.Drawing.Point(12, 12);
			this.macRadioButton.Name = "macRadioButton";
			this.macRadioButton.Size = new System.Drawing.Size(54, 22);
			this.macRadioButton.TabIndex = 3;
			this.macRadioButton.TabStop = true;
			this.macRadioButton.Text = "選択";
			this.macRadioButton.UseVisualStyleBackColor = true;
			this.macRadioButton.CheckedChanged += new System.EventHandler(this.macRadioButton_CheckedChanged);
			// 
			// ipRadioButton
			// 
			this.ipRadioButton.AutoSize = true;
			this.ipRadioButton.Location = new System.Drawing.Point(12, 521);
			this.ipRadioButton.Name = "ipRadioButton";
			this.ipRadioButton.Size = new System.Drawing.Size(40, 22);
			this.ipRadioButton.TabIndex = 4;
			this.ipRadioButton.TabStop = true;
			this.ipRadioButton.Text = "IP";
			this.ipRadioButton.UseVisualStyleBackColor = true;
			this.ipRadioButton.CheckedChanged += new System.EventHandler(this.ipRadioButton_CheckedChanged);
			// 
			// ipTextBox
			// 
			this.ipTextBox.ImeMode = System.Windows.Forms.ImeMode.Alpha;
			this.ipTextBox.Location = new System.Drawing.Point(76, 520);
			this.ipTextBox.Name = "ipTextBox";
			this.ipTextBox.Size = new System.Drawing.Size(177, 25);
			this.ipTextBox.TabIndex = 5;
			// 
			// usbRadioButton
			// 
			this.usbRadioButton.AutoSize = true;
			this.usbRadioButton.Location = new System.Drawing.Point(12, 549);
			this.usbRadioButton.Name = "usbRadioButton";
			this.usbRadioButton.Size = new System.Drawing.Size(54, 22);
			this.usbRadioButton.TabIndex = 6;
			this.usbRadioButton.TabStop = true;
			this.usbRadioButton.Text = "USB";
			this.usbRadioButton.UseVisualStyleBackColor = true;
			this.usbRadioButton.CheckedChanged += new System.EventHandler(this.usbRadioButton_CheckedChanged);
			// 
			// macLabel
			// 
			this.macLabel.AutoSize = true;
			this.macLabel.Location = new System.Drawing.Point(95, 14);
			this.macLabel.Name = "macLabel";
			this.macLabel.Size = new System.Drawing.Size(50, 18);
			this.macLabel.TabIndex = 7;
			this.macLabel.Text = "label1";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(274, 523);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(394, 18);
			this.label1.TabIndex = 8;
			this.label1.Text = "本体の通信モード画面に表示されているIPアドレスを入力してください。";
			// 
			// SelectLanPrinter
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.ClientSize = new System.Drawing.Size(834, 631);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.printerdataGridView);
			this.Controls.Add(this.macLabel);
			this.Controls.Add(this.usbRadioButton);
			this.Controls.Add(this.ipTextBox);
			this.Controls.Add(this.ipRadioButton);
			this.Controls.Add(this.macRadioButton);
			this.Controls.Add(this.cancelbutton);
			this.Controls.Add(this.okbutton);
			this.Font = new System.Drawing.Font("Meiryo UI", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.MaximizeBox = true;
			this.MinimizeBox = true;
			this.Name = "SelectLanPrinter";
			this.Text = "指定";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SelectLanPrinter_FormClosing);
			this.Load += new System.EventHandler(this.SelectLanPrinter_Load);
			((System.ComponentModel.ISupportInitialize)(this.printerdataGridView)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		bool IsValidIpAddress() {
			if ( String.IsNullOrWhiteSpace(ipTextBox.Text)) {
				return false;
			}
			// The text box is overwritten with ConvertToNarrow's result, so the value SetPrinter
			// stores is the converted text.
			ipTextBox.Text = DataCenter.GetET().ConvertToNarrow(ipTextBox.Text);
			// Requires four dot-separated decimal parts from 0 to 255. A part of 256, or one with
			// a leading zero such as 01, fails.
			if ( !Regex.IsMatch(this.ipTextBox.Text, @"^((25[0-5]|2[0-4]\d|1\d{2}|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d{2}|[1-9]?\d)$")) {
				return false;
			}
			return true;
		}
	}//SelectLanPrinter
}
