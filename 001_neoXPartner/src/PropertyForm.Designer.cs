namespace neoXPartner
{
	partial class PropertyForm
	{
		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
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

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.panel1 = new System.Windows.Forms.Panel();
			this.xNumericUpDown = new neoXPartner.PartnerNumericUpDown();
			this.yNumericUpDown = new neoXPartner.PartnerNumericUpDown();
			this.lockPropertyButton = new System.Windows.Forms.Button();
			this.labely = new System.Windows.Forms.Label();
			this.labelx = new System.Windows.Forms.Label();
			this.okbutton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.panel3 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.proCtrlPanel = new System.Windows.Forms.Panel();
			this.buttonPanel = new System.Windows.Forms.Panel();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.xNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.yNumericUpDown)).BeginInit();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.buttonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Controls.Add(this.xNumericUpDown);
			this.panel1.Controls.Add(this.yNumericUpDown);
			this.panel1.Controls.Add(this.lockPropertyButton);
			this.panel1.Controls.Add(this.labely);
			this.panel1.Controls.Add(this.labelx);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(512, 35);
			this.panel1.TabIndex = 0;
			// 
			// xNumericUpDown
			// 
			this.xNumericUpDown.Location = new System.Drawing.Point(44, 6);
			this.xNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.xNumericUpDown.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
			this.xNumericUpDown.Minimum = new decimal(new int[] {
            20000,
            0,
            0,
            -2147483648});
			this.xNumericUpDown.Name = "xNumericUpDown";
			this.xNumericUpDown.Size = new System.Drawing.Size(90, 19);
			this.xNumericUpDown.TabIndex = 0;
			// 
			// yNumericUpDown
			// 
			this.yNumericUpDown.Location = new System.Drawing.Point(179, 6);
			this.yNumericUpDown.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.yNumericUpDown.Maximum = new decimal(new int[] {
            20000,
            0,
            0,
            0});
			this.yNumericUpDown.Minimum = new decimal(new int[] {
            20000,
            0,
            0,
            -2147483648});
			this.yNumericUpDown.Name = "yNumericUpDown";
			this.yNumericUpDown.Size = new System.Drawing.Size(90, 19);
			this.yNumericUpDown.TabIndex = 1;
			// 
			// lockPropertyButton
			// 
			this.lockPropertyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lockPropertyButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lockPropertyButton.Location = new System.Drawing.Point(479, 3);
			this.lockPropertyButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.lockPropertyButton.Name = "lockPropertyButton";
			this.lockPropertyButton.Size = new System.Drawing.Size(29, 24);
			this.lockPropertyButton.TabIndex = 2;
			this.toolTip1.SetToolTip(this.lockPropertyButton, "属性パネル固定");
			this.lockPropertyButton.UseVisualStyleBackColor = true;
			this.lockPropertyButton.Click += new System.EventHandler(this.lockPropertyButton_Click);
			// 
			// labely
			// 
			this.labely.AutoSize = true;
			this.labely.Location = new System.Drawing.Point(144, 9);
			this.labely.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labely.Name = "labely";
			this.labely.Size = new System.Drawing.Size(18, 12);
			this.labely.TabIndex = 6;
			this.labely.Text = "Y:";
			// 
			// labelx
			// 
			this.labelx.AutoSize = true;
			this.labelx.Location = new System.Drawing.Point(12, 9);
			this.labelx.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.labelx.Name = "labelx";
			this.labelx.Size = new System.Drawing.Size(19, 12);
			this.labelx.TabIndex = 4;
			this.labelx.Text = "X:";
			// 
			// okbutton
			// 
			this.okbutton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.okbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.okbutton.Location = new System.Drawing.Point(339, 12);
			this.okbutton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.okbutton.Name = "okbutton";
			this.okbutton.Size = new System.Drawing.Size(80, 22);
			this.okbutton.TabIndex = 0;
			this.okbutton.Text = "OK";
			this.okbutton.UseVisualStyleBackColor = true;
			this.okbutton.Click += new System.EventHandler(this.okbutton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cancelButton.Location = new System.Drawing.Point(421, 12);
			this.cancelButton.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(80, 22);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "キャンセル";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// panel3
			// 
			this.panel3.AutoScroll = true;
			this.panel3.Controls.Add(this.panel2);
			this.panel3.Controls.Add(this.buttonPanel);
			this.panel3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel3.Location = new System.Drawing.Point(0, 35);
			this.panel3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(512, 252);
			this.panel3.TabIndex = 2;
			// 
			// panel2
			// 
			this.panel2.Controls.Add(this.proCtrlPanel);
			this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel2.Location = new System.Drawing.Point(0, 0);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(512, 206);
			this.panel2.TabIndex = 3;
			// 
			// proCtrlPanel
			// 
			this.proCtrlPanel.AutoScroll = true;
			this.proCtrlPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.proCtrlPanel.Location = new System.Drawing.Point(0, 0);
			this.proCtrlPanel.Name = "proCtrlPanel";
			this.proCtrlPanel.Size = new System.Drawing.Size(512, 206);
			this.proCtrlPanel.TabIndex = 0;
			// 
			// buttonPanel
			// 
			this.buttonPanel.Controls.Add(this.okbutton);
			this.buttonPanel.Controls.Add(this.cancelButton);
			this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonPanel.Location = new System.Drawing.Point(0, 206);
			this.buttonPanel.Name = "buttonPanel";
			this.buttonPanel.Size = new System.Drawing.Size(512, 46);
			this.buttonPanel.TabIndex = 2;
			// 
			// PropertyForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(512, 287);
			this.Controls.Add(this.panel3);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
			this.Name = "PropertyForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "プロパティ";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PropertyForm_FormClosing);
			this.Load += new System.EventHandler(this.PropertyForm_Load);
			this.Shown += new System.EventHandler(this.PropertyForm_Shown);
			this.Move += new System.EventHandler(this.PropertyForm_Move);
			this.Resize += new System.EventHandler(this.PropertyForm_Resize);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.xNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.yNumericUpDown)).EndInit();
			this.panel3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.buttonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel3;
		private PartnerNumericUpDown xNumericUpDown;
		private PartnerNumericUpDown yNumericUpDown;
		private System.Windows.Forms.Label labely;
		private System.Windows.Forms.Label labelx;
		private System.Windows.Forms.Button lockPropertyButton;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Panel proCtrlPanel;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okbutton;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Panel buttonPanel;
	}
}
