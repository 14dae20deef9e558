namespace neoXPartner
{
    partial class MakeUpgradePackForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainPanel1 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.neoXDataGetFilePanel = new GetFilePanel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.fontGetFilePanel = new GetFilePanel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ctbSysGetFilePanel = new GetFilePanel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.ifbSysGetFilePanel = new GetFilePanel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.appGetFilePanel = new GetFilePanel();
            this.mainPanel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.vidioGetFilePanel = new GetFilePanel();
            this.panel8 = new System.Windows.Forms.Panel();
            this.spmAppGetFilePanel = new GetFilePanel();
            this.panel9 = new System.Windows.Forms.Panel();
            this.settingGetFilePanel = new GetFilePanel();
            this.panel10 = new System.Windows.Forms.Panel();
            this.addAppGetFilePanel = new GetFilePanel();
            this.panel11 = new System.Windows.Forms.Panel();
            this.ctbBootLoaderGetFilePanel = new GetFilePanel();
            this.saveFilePackButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.mainPanel1.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel3.SuspendLayout();
            this.mainPanel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel8.SuspendLayout();
            this.panel9.SuspendLayout();
            this.panel10.SuspendLayout();
            this.panel11.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel1
            // 
            this.mainPanel1.Controls.Add(this.panel4);
            this.mainPanel1.Controls.Add(this.panel5);
            this.mainPanel1.Controls.Add(this.panel6);
            this.mainPanel1.Controls.Add(this.panel7);
            this.mainPanel1.Controls.Add(this.panel3);
            this.mainPanel1.Location = new System.Drawing.Point(14, 15);
            this.mainPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.mainPanel1.Name = "mainPanel1";
            this.mainPanel1.Size = new System.Drawing.Size(925, 312);
            this.mainPanel1.TabIndex = 0;
            // 
            // panel4
            // 
            this.panel4.AllowDrop = true;
            this.panel4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel4.Controls.Add(this.neoXDataGetFilePanel);
            this.panel4.Location = new System.Drawing.Point(175, 0);
            this.panel4.Margin = new System.Windows.Forms.Padding(4);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(175, 312);
            this.panel4.TabIndex = 1;
            // 
            // neoXDataGetFilePanel
            // 
            this.neoXDataGetFilePanel.AllowDrop = true;
            this.neoXDataGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.neoXDataGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.neoXDataGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.neoXDataGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.neoXDataGetFilePanel.Name = "neoXDataGetFilePanel";
            this.neoXDataGetFilePanel.Size = new System.Drawing.Size(173, 310);
            this.neoXDataGetFilePanel.TabIndex = 1;
            this.neoXDataGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.neoXDataGetFilePanel_FileGet);
            // 
            // panel5
            // 
            this.panel5.AllowDrop = true;
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.fontGetFilePanel);
            this.panel5.Location = new System.Drawing.Point(350, 0);
            this.panel5.Margin = new System.Windows.Forms.Padding(4);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(175, 312);
            this.panel5.TabIndex = 1;
            // 
            // fontGetFilePanel
            // 
            this.fontGetFilePanel.AllowDrop = true;
            this.fontGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.fontGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.fontGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.fontGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.fontGetFilePanel.Name = "fontGetFilePanel";
            this.fontGetFilePanel.Size = new System.Drawing.Size(173, 310);
            this.fontGetFilePanel.TabIndex = 1;
            this.fontGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.fontGetFilePanel_FileGet);
            // 
            // panel6
            // 
            this.panel6.AllowDrop = true;
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.ctbSysGetFilePanel);
            this.panel6.Location = new System.Drawing.Point(525, 0);
            this.panel6.Margin = new System.Windows.Forms.Padding(4);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(175, 312);
            this.panel6.TabIndex = 1;
            // 
            // ctbSysGetFilePanel
            // 
            this.ctbSysGetFilePanel.AllowDrop = true;
            this.ctbSysGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctbSysGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctbSysGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.ctbSysGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.ctbSysGetFilePanel.Name = "ctbSysGetFilePanel";
            this.ctbSysGetFilePanel.Size = new System.Drawing.Size(173, 310);
            this.ctbSysGetFilePanel.TabIndex = 1;
            this.ctbSysGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.ctbSysGetFilePanel_FileGet);
            // 
            // panel7
            // 
            this.panel7.AllowDrop = true;
            this.panel7.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel7.Controls.Add(this.ifbSysGetFilePanel);
            this.panel7.Location = new System.Drawing.Point(700, 0);
            this.panel7.Margin = new System.Windows.Forms.Padding(4);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(175, 312);
            this.panel7.TabIndex = 1;
            // 
            // ifbSysGetFilePanel
            // 
            this.ifbSysGetFilePanel.AllowDrop = true;
            this.ifbSysGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ifbSysGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ifbSysGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.ifbSysGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.ifbSysGetFilePanel.Name = "ifbSysGetFilePanel";
            this.ifbSysGetFilePanel.Size = new System.Drawing.Size(173, 310);
            this.ifbSysGetFilePanel.TabIndex = 1;
            this.ifbSysGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.ifbSysGetFilePanel_FileGet);
            // 
            // panel3
            // 
            this.panel3.AllowDrop = true;
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.appGetFilePanel);
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Margin = new System.Windows.Forms.Padding(4);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(175, 312);
            this.panel3.TabIndex = 0;
            // 
            // appGetFilePanel
            // 
            this.appGetFilePanel.AllowDrop = true;
            this.appGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.appGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.appGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.appGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.appGetFilePanel.Name = "appGetFilePanel";
            this.appGetFilePanel.Size = new System.Drawing.Size(173, 310);
            this.appGetFilePanel.TabIndex = 0;
            this.appGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.appGetFilePanel_FileGet);
            // 
            // mainPanel2
            // 
            this.mainPanel2.Controls.Add(this.panel1);
            this.mainPanel2.Controls.Add(this.panel8);
            this.mainPanel2.Controls.Add(this.panel9);
            this.mainPanel2.Controls.Add(this.panel10);
            this.mainPanel2.Controls.Add(this.panel11);
            this.mainPanel2.Location = new System.Drawing.Point(14, 326);
            this.mainPanel2.Margin = new System.Windows.Forms.Padding(4);
            this.mainPanel2.Name = "mainPanel2";
            this.mainPanel2.Size = new System.Drawing.Size(925, 312);
            this.mainPanel2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.AllowDrop = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.vidioGetFilePanel);
            this.panel1.Location = new System.Drawing.Point(740, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(185, 312);
            this.panel1.TabIndex = 5;
            // 
            // vidioGetFilePanel
            // 
            this.vidioGetFilePanel.AllowDrop = true;
            this.vidioGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vidioGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vidioGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.vidioGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.vidioGetFilePanel.Name = "vidioGetFilePanel";
            this.vidioGetFilePanel.Size = new System.Drawing.Size(183, 310);
            this.vidioGetFilePanel.TabIndex = 4;
            this.vidioGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.vidioGetFilePanel_FileGet);
            // 
            // panel8
            // 
            this.panel8.AllowDrop = true;
            this.panel8.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel8.Controls.Add(this.spmAppGetFilePanel);
            this.panel8.Location = new System.Drawing.Point(185, 0);
            this.panel8.Margin = new System.Windows.Forms.Padding(4);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(185, 312);
            this.panel8.TabIndex = 3;
            // 
            // spmAppGetFilePanel
            // 
            this.spmAppGetFilePanel.AllowDrop = true;
            this.spmAppGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spmAppGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.spmAppGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.spmAppGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.spmAppGetFilePanel.Name = "spmAppGetFilePanel";
            this.spmAppGetFilePanel.Size = new System.Drawing.Size(183, 310);
            this.spmAppGetFilePanel.TabIndex = 1;
            this.spmAppGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.spmAppGetFilePanel_FileGet);
            // 
            // panel9
            // 
            this.panel9.AllowDrop = true;
            this.panel9.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel9.Controls.Add(this.settingGetFilePanel);
            this.panel9.Location = new System.Drawing.Point(370, 0);
            this.panel9.Margin = new System.Windows.Forms.Padding(4);
            this.panel9.Name = "panel9";
            this.panel9.Size = new System.Drawing.Size(185, 312);
            this.panel9.TabIndex = 4;
            // 
            // settingGetFilePanel
            // 
            this.settingGetFilePanel.AllowDrop = true;
            this.settingGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.settingGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.settingGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.settingGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.settingGetFilePanel.Name = "settingGetFilePanel";
            this.settingGetFilePanel.Size = new System.Drawing.Size(183, 310);
            this.settingGetFilePanel.TabIndex = 1;
            this.settingGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.settingGetFilePanel_FileGet);
            // 
            // panel10
            // 
            this.panel10.AllowDrop = true;
            this.panel10.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel10.Controls.Add(this.addAppGetFilePanel);
            this.panel10.Location = new System.Drawing.Point(555, 0);
            this.panel10.Margin = new System.Windows.Forms.Padding(4);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(185, 312);
            this.panel10.TabIndex = 5;
            // 
            // addAppGetFilePanel
            // 
            this.addAppGetFilePanel.AllowDrop = true;
            this.addAppGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.addAppGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.addAppGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.addAppGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.addAppGetFilePanel.Name = "addAppGetFilePanel";
            this.addAppGetFilePanel.Size = new System.Drawing.Size(183, 310);
            this.addAppGetFilePanel.TabIndex = 1;
            this.addAppGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.addAppGetFilePanel_FileGet);
            // 
            // panel11
            // 
            this.panel11.AllowDrop = true;
            this.panel11.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel11.Controls.Add(this.ctbBootLoaderGetFilePanel);
            this.panel11.Location = new System.Drawing.Point(0, 0);
            this.panel11.Margin = new System.Windows.Forms.Padding(4);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(185, 312);
            this.panel11.TabIndex = 2;
            // 
            // ctbBootLoaderGetFilePanel
            // 
            this.ctbBootLoaderGetFilePanel.AllowDrop = true;
            this.ctbBootLoaderGetFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctbBootLoaderGetFilePanel.Font = new System.Drawing.Font("BIZ UDPGothic", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ctbBootLoaderGetFilePanel.Location = new System.Drawing.Point(0, 0);
            this.ctbBootLoaderGetFilePanel.Margin = new System.Windows.Forms.Padding(4);
            this.ctbBootLoaderGetFilePanel.Name = "ctbBootLoaderGetFilePanel";
            this.ctbBootLoaderGetFilePanel.Size = new System.Drawing.Size(183, 310);
            this.ctbBootLoaderGetFilePanel.TabIndex = 1;
            this.ctbBootLoaderGetFilePanel.FileGet += new System.EventHandler<GetFileEventArgs>(this.ctbBootLoaderGetFilePanel_FileGet);
            // 
            // saveFilePackButton
            // 
            this.saveFilePackButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveFilePackButton.Enabled = false;
            this.saveFilePackButton.Location = new System.Drawing.Point(595, 653);
            this.saveFilePackButton.Margin = new System.Windows.Forms.Padding(4);
            this.saveFilePackButton.Name = "saveFilePackButton";
            this.saveFilePackButton.Size = new System.Drawing.Size(167, 50);
            this.saveFilePackButton.TabIndex = 2;
            this.saveFilePackButton.Text = "更新ファイル保存";
            this.saveFilePackButton.UseVisualStyleBackColor = true;
            this.saveFilePackButton.Click += new System.EventHandler(this.makePackButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.clearButton.Location = new System.Drawing.Point(770, 653);
            this.clearButton.Margin = new System.Windows.Forms.Padding(4);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(167, 50);
            this.clearButton.TabIndex = 3;
            this.clearButton.Text = "全クリア";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // MakeUpgradePackForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(957, 716);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.saveFilePackButton);
            this.Controls.Add(this.mainPanel2);
            this.Controls.Add(this.mainPanel1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "MakeUpgradePackForm";
            this.Text = "本体更新ファイル作成";
            this.Load += new System.EventHandler(this.MakeUpgradePackForm_Load);
            this.mainPanel1.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel6.ResumeLayout(false);
            this.panel7.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.mainPanel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel8.ResumeLayout(false);
            this.panel9.ResumeLayout(false);
            this.panel10.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.Panel mainPanel1;
        private System.Windows.Forms.Panel mainPanel2;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel9;
        private System.Windows.Forms.Panel panel10;
        private System.Windows.Forms.Panel panel11;
        private System.Windows.Forms.Button saveFilePackButton;
        private GetFilePanel appGetFilePanel;
        private GetFilePanel neoXDataGetFilePanel;
        private GetFilePanel fontGetFilePanel;
        private GetFilePanel ctbSysGetFilePanel;
        private GetFilePanel ifbSysGetFilePanel;
        private GetFilePanel spmAppGetFilePanel;
        private GetFilePanel settingGetFilePanel;
        private GetFilePanel addAppGetFilePanel;
        private GetFilePanel ctbBootLoaderGetFilePanel;
        private System.Windows.Forms.Button clearButton;
        private GetFilePanel vidioGetFilePanel;
        private System.Windows.Forms.Panel panel1;
    }
}
