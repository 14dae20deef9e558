using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner.UI.MainForm.Others;
namespace neoXPartner
{
	public partial class MainFormNeoX
	{
		/// <summary>
		///必要なデザイナー変数
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		///使用中のリソースをすべてクリーンアップします。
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

		#region Windows フォーム デザイナーで生成されたコード

		/// <summary>
		///デザイナー サポートに必要なメソッドです。このメソッドの内容を、
		///コード エディターで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFormNeoX));
			this.mainPanel = new System.Windows.Forms.Panel();
			this.layoutAndPresetPanel = new System.Windows.Forms.Panel();
			this.layoutAndPresetSplitter = new System.Windows.Forms.Splitter();
			this.presetPanel = new System.Windows.Forms.Panel();
			this.presetControl1 = new PresetControl();
			this.layoutPanel = new System.Windows.Forms.Panel();
			this.layoutControl1 = new LayoutControl();
			this.addItemPanel = new System.Windows.Forms.Panel();
			this.statusBarPanel = new System.Windows.Forms.Panel();
			this.mainStatusBar1 = new neoXPartner.UI.MainForm.Others.mainStatusBar();
			this.ribbonPanel = new System.Windows.Forms.Panel();
			this.partnerRibbon1 = new PartnerRibbon();
			this.mainPanel.SuspendLayout();
			this.layoutAndPresetPanel.SuspendLayout();
			this.presetPanel.SuspendLayout();
			this.layoutPanel.SuspendLayout();
			this.statusBarPanel.SuspendLayout();
			this.ribbonPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainPanel
			// 
			this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mainPanel.Controls.Add(this.layoutAndPresetPanel);
			this.mainPanel.Controls.Add(this.addItemPanel);
			this.mainPanel.Controls.Add(this.statusBarPanel);
			this.mainPanel.Controls.Add(this.ribbonPanel);
			this.mainPanel.Location = new System.Drawing.Point(0, 0);
			this.mainPanel.Margin = new System.Windows.Forms.Padding(4);
			this.mainPanel.Name = "mainPanel";
			this.mainPanel.Size = new System.Drawing.Size(1278, 854);
			this.mainPanel.TabIndex = 0;
			// 
			// layoutAndPresetPanel
			// 
			this.layoutAndPresetPanel.Controls.Add(this.layoutAndPresetSplitter);
			this.layoutAndPresetPanel.Controls.Add(this.presetPanel);
			this.layoutAndPresetPanel.Controls.Add(this.layoutPanel);
			this.layoutAndPresetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutAndPresetPanel.Location = new System.Drawing.Point(50, 130);
			this.layoutAndPresetPanel.Margin = new System.Windows.Forms.Padding(4);
			this.layoutAndPresetPanel.Name = "layoutAndPresetPanel";
			this.layoutAndPresetPanel.Size = new System.Drawing.Size(1228, 662);
			this.layoutAndPresetPanel.TabIndex = 3;
			// 
			// layoutAndPresetSplitter
			// 
			this.layoutAndPresetSplitter.BackColor = System.Drawing.Color.White;
			this.layoutAndPresetSplitter.Dock = System.Windows.Forms.DockStyle.Top;
			this.layoutAndPresetSplitter.Location = new System.Drawing.Point(0, 496);
			this.layoutAndPresetSplitter.Margin = new System.Windows.Forms.Padding(4);
			this.layoutAndPresetSplitter.MinExtra = 0;
			this.layoutAndPresetSplitter.MinSize = 0;
			this.layoutAndPresetSplitter.Name = "layoutAndPresetSplitter";
			this.layoutAndPresetSplitter.Size = new System.Drawing.Size(1228, 10);
			this.layoutAndPresetSplitter.TabIndex = 2;
			this.layoutAndPresetSplitter.TabStop = false;
			this.layoutAndPresetSplitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.layoutAndPresetSplitter_SplitterMoved);
			// 
			// presetPanel
			// 
			this.presetPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.presetPanel.Controls.Add(this.presetControl1);
			this.presetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.presetPanel.Location = new System.Drawing.Point(0, 496);
			this.presetPanel.Margin = new System.Windows.Forms.Padding(4);
			this.presetPanel.Name = "presetPanel";
			this.presetPanel.Size = new System.Drawing.Size(1228, 166);
			this.presetPanel.TabIndex = 1;
			// 
			// presetControl1
			// 
			this.presetControl1.BackColor = System.Drawing.Color.White;
			this.presetControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.presetControl1.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.presetControl1.ForeColor = System.Drawing.Color.Black;
			this.presetControl1.Location = new System.Drawing.Point(0, 0);
			this.presetControl1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.presetControl1.Name = "presetControl1";
			this.presetControl1.Size = new System.Drawing.Size(1226, 164);
			this.presetControl1.TabIndex = 0;
			// 
			// layoutPanel
			// 
			this.layoutPanel.Controls.Add(this.layoutControl1);
			this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.layoutPanel.Location = new System.Drawing.Point(0, 0);
			this.layoutPanel.Margin = new System.Windows.Forms.Padding(4);
			this.layoutPanel.Name = "layoutPanel";
			this.layoutPanel.Size = new System.Drawing.Size(1228, 496);
			this.layoutPanel.TabIndex = 0;
			// 
			// layoutControl1
			// 
			this.layoutControl1.BackColor = System.Drawing.Color.White;
			this.layoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.layoutControl1.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.layoutControl1.ForeColor = System.Drawing.Color.Black;
			this.layoutControl1.Location = new System.Drawing.Point(0, 0);
			this.layoutControl1.Margin = new System.Windows.Forms.Padding(4);
			this.layoutControl1.Name = "layoutControl1";
			this.layoutControl1.Size = new System.Drawing.Size(1228, 496);
			this.layoutControl1.TabIndex = 0;
			// 
			// addItemPanel
			// 
			this.addItemPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.addItemPanel.Location = new System.Drawing.Point(0, 130);
			this.addItemPanel.Margin = new System.Windows.Forms.Padding(4);
			this.addItemPanel.Name = "addItemPanel";
			this.addItemPanel.Size = new System.Drawing.Size(50, 662);
			this.addItemPanel.TabIndex = 2;
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.Controls.Add(this.mainStatusBar1);
			this.statusBarPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.statusBarPanel.Location = new System.Drawing.Point(0, 792);
			this.statusBarPanel.Margin = new System.Windows.Forms.Padding(4);
			this.statusBarPanel.Name = "statusBarPanel";
			this.statusBarPanel.Size = new System.Drawing.Size(1278, 62);
			this.statusBarPanel.TabIndex = 1;
			// 
			// mainStatusBar1
			// 
			this.mainStatusBar1.BackColor = System.Drawing.Color.White;
			this.mainStatusBar1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mainStatusBar1.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.mainStatusBar1.ForeColor = System.Drawing.Color.Black;
			this.mainStatusBar1.Location = new System.Drawing.Point(0, 0);
			this.mainStatusBar1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.mainStatusBar1.Name = "mainStatusBar1";
			this.mainStatusBar1.Size = new System.Drawing.Size(1278, 62);
			this.mainStatusBar1.TabIndex = 0;
			// 
			// ribbonPanel
			// 
			this.ribbonPanel.Controls.Add(this.partnerRibbon1);
			this.ribbonPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.ribbonPanel.Location = new System.Drawing.Point(0, 0);
			this.ribbonPanel.Margin = new System.Windows.Forms.Padding(4);
			this.ribbonPanel.Name = "ribbonPanel";
			this.ribbonPanel.Size = new System.Drawing.Size(1278, 130);
			this.ribbonPanel.TabIndex = 0;
			// 
			// partnerRibbon1
			// 
			this.partnerRibbon1.BackColor = System.Drawing.Color.White;
			this.partnerRibbon1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.partnerRibbon1.Font = new System.Drawing.Font("Meiryo UI", 9F);
			this.partnerRibbon1.ForeColor = System.Drawing.Color.Black;
			this.partnerRibbon1.Location = new System.Drawing.Point(0, 0);
			this.partnerRibbon1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.partnerRibbon1.Name = "partnerRibbon1";
			this.partnerRibbon1.Size = new System.Drawing.Size(1278, 130);
			this.partnerRibbon1.TabIndex = 0;
			// 
			// MainFormNeoX
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(1278, 854);
			this.ControlBox = false;
			this.Controls.Add(this.mainPanel);
			this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(128)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = (Icon)resources.GetObject("$this.Icon");
			this.Margin = new System.Windows.Forms.Padding(4);
			this.Name = "MainFormNeoX";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Activated += new System.EventHandler(this.MainFormNeoX_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormNeoX_FormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainFormNeoX_FormClosed);
			this.Load += new System.EventHandler(this.MainFormNeoX_Load);
			this.Shown += new System.EventHandler(this.MainFormNeoX_Shown);
			this.ResizeBegin += new System.EventHandler(this.MainFormNeoX_ResizeBegin);
			this.ResizeEnd += new System.EventHandler(this.MainFormNeoX_ResizeEnd);
			this.LocationChanged += new System.EventHandler(this.MainFormNeoX_LocationChanged);
			this.Move += new System.EventHandler(this.MainFormNeoX_Move);
			this.Resize += new System.EventHandler(this.MainFormNeoX_Resize);
			this.mainPanel.ResumeLayout(false);
			this.layoutAndPresetPanel.ResumeLayout(false);
			this.presetPanel.ResumeLayout(false);
			this.layoutPanel.ResumeLayout(false);
			this.statusBarPanel.ResumeLayout(false);
			this.ribbonPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

        #endregion

        private System.Windows.Forms.Panel mainPanel;

		private System.Windows.Forms.Panel ribbonPanel;

		private PartnerRibbon partnerRibbon1;

		private System.Windows.Forms.Panel statusBarPanel;

		private UI.MainForm.Others.mainStatusBar mainStatusBar1;

		private System.Windows.Forms.Panel addItemPanel;

		private System.Windows.Forms.Panel layoutAndPresetPanel;

		private System.Windows.Forms.Splitter layoutAndPresetSplitter;

		private System.Windows.Forms.Panel presetPanel;

		private PresetControl presetControl1;

		private System.Windows.Forms.Panel layoutPanel;

		private LayoutControl layoutControl1;
    }
}
