using neoXPartner.UI.PartnerControl;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    partial class PartnerRibbon
    {
        public static Dictionary<string, int> toolTipsWidth = new Dictionary<string, int>();
        public static List<Color> buttonGroupColors = new List<Color>() {
            Color.FromArgb(153, 217, 234), Color.FromArgb(255, 201, 14),
            Color.FromArgb(181, 230, 29), Color.FromArgb(163, 73, 164),
            Color.FromArgb(255, 174, 201)};
        /// <summary> 
        /// 必要なデザイナ変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースが破棄される場合 true、破棄されない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.headPanel = new System.Windows.Forms.Panel();
            this.titlePanel = new System.Windows.Forms.Panel();
            this.caplabel = new System.Windows.Forms.Label();
            this.systemBoxPanel = new System.Windows.Forms.Panel();
            this.minButton = new System.Windows.Forms.Button();
            this.maxButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.quickButtonPanel = new System.Windows.Forms.Panel();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.newButton = new System.Windows.Forms.Button();
            this.sendbutton = new System.Windows.Forms.Button();
            this.openButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.proIcoPanel = new System.Windows.Forms.Panel();
            this.mainPanel = new System.Windows.Forms.Panel();
            this.partnerTab1 = new neoXPartner.UI.PartnerControl.PartnerTab();
            this.headPanel.SuspendLayout();
            this.titlePanel.SuspendLayout();
            this.systemBoxPanel.SuspendLayout();
            this.quickButtonPanel.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // headPanel
            // 
            this.headPanel.Controls.Add(this.titlePanel);
            this.headPanel.Controls.Add(this.systemBoxPanel);
            this.headPanel.Controls.Add(this.quickButtonPanel);
            this.headPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.headPanel.Location = new System.Drawing.Point(0, 0);
            this.headPanel.Name = "headPanel";
            this.headPanel.Size = new System.Drawing.Size(1230, 42);
            this.headPanel.TabIndex = 0;
            // 
            // titlePanel
            // 
            this.titlePanel.BackColor = System.Drawing.Color.Transparent;
            this.titlePanel.Controls.Add(this.caplabel);
            this.titlePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.titlePanel.Location = new System.Drawing.Point(307, 0);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(827, 42);
            this.titlePanel.TabIndex = 3;
            this.titlePanel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseDoubleClick);
            this.titlePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseDown);
            this.titlePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseMove);
            this.titlePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.titlePanel_MouseUp);
            this.titlePanel.Resize += new System.EventHandler(this.titlePanel_Resize);
            // 
            // caplabel
            // 
            this.caplabel.BackColor = System.Drawing.Color.Transparent;
            this.caplabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.caplabel.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.caplabel.ForeColor = System.Drawing.Color.White;
            this.caplabel.Location = new System.Drawing.Point(0, 0);
            this.caplabel.Name = "caplabel";
            this.caplabel.Size = new System.Drawing.Size(827, 42);
            this.caplabel.TabIndex = 0;
            this.caplabel.Text = "Label Partner for neo-10";
            this.caplabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.caplabel.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.caplabel_MouseDoubleClick);
            this.caplabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.caplabel_MouseDown);
            this.caplabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.caplabel_MouseMove);
            this.caplabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.caplabel_MouseUp);
            // 
            // systemBoxPanel
            // 
            this.systemBoxPanel.BackColor = System.Drawing.Color.Transparent;
            this.systemBoxPanel.Controls.Add(this.minButton);
            this.systemBoxPanel.Controls.Add(this.maxButton);
            this.systemBoxPanel.Controls.Add(this.closeButton);
            this.systemBoxPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.systemBoxPanel.Location = new System.Drawing.Point(1134, 0);
            this.systemBoxPanel.Name = "systemBoxPanel";
            this.systemBoxPanel.Size = new System.Drawing.Size(96, 42);
            this.systemBoxPanel.TabIndex = 2;
            // 
            // minButton
            // 
            this.minButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.minButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.minButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.minButton.Location = new System.Drawing.Point(-2, 9);
            this.minButton.Name = "minButton";
            this.minButton.Size = new System.Drawing.Size(30, 30);
            this.minButton.TabIndex = 2;
            this.minButton.UseVisualStyleBackColor = true;
            this.minButton.Click += new System.EventHandler(this.minButton_Click);
            // 
            // maxButton
            // 
            this.maxButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.maxButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.maxButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.maxButton.Location = new System.Drawing.Point(31, 9);
            this.maxButton.Name = "maxButton";
            this.maxButton.Size = new System.Drawing.Size(30, 30);
            this.maxButton.TabIndex = 1;
            this.maxButton.UseVisualStyleBackColor = true;
            this.maxButton.Click += new System.EventHandler(this.maxButton_Click);
            // 
            // closeButton
            // 
            this.closeButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.closeButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.closeButton.Location = new System.Drawing.Point(64, 9);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(30, 30);
            this.closeButton.TabIndex = 0;
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // quickButtonPanel
            // 
            this.quickButtonPanel.BackColor = System.Drawing.Color.Transparent;
            this.quickButtonPanel.Controls.Add(this.buttonPanel);
            this.quickButtonPanel.Controls.Add(this.proIcoPanel);
            this.quickButtonPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.quickButtonPanel.Location = new System.Drawing.Point(0, 0);
            this.quickButtonPanel.Name = "quickButtonPanel";
            this.quickButtonPanel.Size = new System.Drawing.Size(307, 42);
            this.quickButtonPanel.TabIndex = 0;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.newButton);
            this.buttonPanel.Controls.Add(this.sendbutton);
            this.buttonPanel.Controls.Add(this.openButton);
            this.buttonPanel.Controls.Add(this.saveButton);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPanel.Location = new System.Drawing.Point(32, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(275, 42);
            this.buttonPanel.TabIndex = 12;
            // 
            // newButton
            // 
            this.newButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.newButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.newButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.newButton.Location = new System.Drawing.Point(9, 9);
            this.newButton.Name = "newButton";
            this.newButton.Size = new System.Drawing.Size(30, 30);
            this.newButton.TabIndex = 8;
            this.newButton.UseVisualStyleBackColor = true;
            this.newButton.Click += new System.EventHandler(this.newButton_Click);
            // 
            // sendbutton
            // 
            this.sendbutton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.sendbutton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.sendbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sendbutton.Location = new System.Drawing.Point(210, 9);
            this.sendbutton.Name = "sendbutton";
            this.sendbutton.Size = new System.Drawing.Size(30, 30);
            this.sendbutton.TabIndex = 3;
            this.sendbutton.UseVisualStyleBackColor = true;
            this.sendbutton.Click += new System.EventHandler(this.sendbutton_Click);
            // 
            // openButton
            // 
            this.openButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.openButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.openButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.openButton.Location = new System.Drawing.Point(45, 9);
            this.openButton.Name = "openButton";
            this.openButton.Size = new System.Drawing.Size(30, 30);
            this.openButton.TabIndex = 7;
            this.openButton.UseVisualStyleBackColor = true;
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // saveButton
            // 
            this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.saveButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.saveButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.saveButton.Location = new System.Drawing.Point(81, 9);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(30, 30);
            this.saveButton.TabIndex = 6;
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // proIcoPanel
            // 
            this.proIcoPanel.BackColor = System.Drawing.Color.Transparent;
            this.proIcoPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.proIcoPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.proIcoPanel.Location = new System.Drawing.Point(0, 0);
            this.proIcoPanel.Name = "proIcoPanel";
            this.proIcoPanel.Size = new System.Drawing.Size(32, 42);
            this.proIcoPanel.TabIndex = 9;
            // 
            // mainPanel
            // 
            this.mainPanel.Controls.Add(this.partnerTab1);
            this.mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new System.Drawing.Point(0, 42);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(1230, 588);
            this.mainPanel.TabIndex = 1;
            // 
            // partnerTab1
            // 
            this.partnerTab1.BackColor = System.Drawing.Color.White;
            this.partnerTab1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.partnerTab1.Location = new System.Drawing.Point(0, 0);
            this.partnerTab1.Name = "partnerTab1";
            this.partnerTab1.Size = new System.Drawing.Size(1230, 588);
            this.partnerTab1.TabIndex = 0;
            // 
            // PartnerRibbon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Controls.Add(this.headPanel);
            this.Name = "PartnerRibbon";
            this.Size = new System.Drawing.Size(1230, 630);
            this.Load += new System.EventHandler(this.PartnerRibbon_Load);
            this.headPanel.ResumeLayout(false);
            this.titlePanel.ResumeLayout(false);
            this.systemBoxPanel.ResumeLayout(false);
            this.quickButtonPanel.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }


        #endregion
    }
}
