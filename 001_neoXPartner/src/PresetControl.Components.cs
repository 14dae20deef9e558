/*
 * Builds the designer layout of the preset control and connects the events of its controls and
 * menus to handler methods of this class. On the left is a classification panel that starts
 * hidden. A fixed splitter separates it from the main preset area. That area holds a top tool
 * strip, which starts hidden and disabled, with mark buttons and a find bar, and an empty grid
 * panel below it. Two context menus are created: one with editing, sorting and grouping commands,
 * and one with a single print command.
 */
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using Infragistics.Win.UltraWinTree;
using midaTra;
using Ionic.Zip;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Windows.Forms;
using static neoXPartner.PresetControl;
namespace neoXPartner
{
	/// <summary>
	/// プリセット制御コントロール
	/// </summary>
	public partial class PresetControl : CheckControl, IUIAppColorSet
	{
		/// <summary>
		/// The two context menu strips pass this container to their constructors, which registers
		/// them in it. InitializeComponent replaces this instance with a new Container before that
		/// happens.
		/// </summary>
		private System.ComponentModel.IContainer components = new System.ComponentModel.Container();
		/// <summary>
		/// Docked left at 209 px wide and not visible at first; the splitter is disabled, so the
		/// user cannot resize it.
		/// </summary>
		private Panel groupPanel;
		private Panel groupViewPanel;
		private Panel groupHeadPanel;
		private Label label1;
		private Splitter splitter1;
		private Panel presetPanel;
		/// <summary>
		/// Fills the space below the 42 px tool panel and has no child controls here.
		/// </summary>
		private Panel gridPanel;
		private Panel toolPanel;
		private Panel buttonPanel1;
		/// <summary>
		/// These four mark buttons sit in the 138 px left section of the tool panel.
		/// </summary>
		private Button deleteMarkButton;
		private Button nextMarkbutton;
		private Button prevMarkButton;
		private Button markButton;
		/// <summary>
		/// No sub-items are defined here for the classification-setting item; they can only come
		/// from its DropDownOpening handler.
		/// </summary>
		private ContextMenuStrip presetContextMenuStrip;
		private ToolStripMenuItem copyPToolStripMenuItem;
		private ToolStripMenuItem cutPToolStripMenuItem;
		private ToolStripMenuItem deletePToolStripMenuItem;
		private ToolStripMenuItem pastePToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator28;
		private ToolStripMenuItem insertRowPToolStripMenuItem;
		private ToolStripMenuItem deleteRowPToolStripMenuItem;
		private ToolStripMenuItem newPresetRowsPToolStripMenuItem;
		private ToolStripMenuItem insertInTableHeadPToolStripMenuItem;
		private ToolStripMenuItem insertInTableTailPToolStripMenuItem;
		private ToolStripMenuItem insertInCurrencyPToolStripMenuItem;
		private ToolStripMenuItem enterChangeToolStripMenuItem;
		private ToolStripMenuItem enterRightToolStripMenuItem;
		private ToolStripMenuItem enterDownToolStripMenuItem;
		private ToolStripMenuItem ascSortPToolStripMenuItem;
		private ToolStripMenuItem ascTextToolStripMenuItem;
		private ToolStripMenuItem ascNumberToolStripMenuItem;
		private ToolStripMenuItem decSortPToolStripMenuItem;
		private ToolStripMenuItem dscTextToolStripMenuItem;
		private ToolStripMenuItem dscNumberToolStripMenuItem;
		private ToolStripMenuItem custSortPresetPToolStripMenuItem;
		private ToolStripMenuItem setSortToolStripMenuItem;
		private ToolStripMenuItem hideColumnToolStripMenuItem;
		private ToolStripMenuItem showColumnToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator29;
		private ToolStripMenuItem previewPToolStripMenuItem;
		private ToolStripSeparator toolStripSeparator30;
		private ToolStripMenuItem autoMakePresetNoPToolStripMenuItem;
		private ToolStripMenuItem setGroupToolStripMenuItem;
		private ToolStripMenuItem removeGroupToolStripMenuItem;
		private ToolStripMenuItem allPresetToolStripMenuItem;
		private ToolStripMenuItem masterPresetToolStripMenuItem;
		private ToolStripMenuItem setPrintLayoutNameColumnToolStripMenuItem;
		private ToolStripMenuItem inputDataToolStripMenuItem;
		private ToolStripMenuItem cellDefaultHeightToolStripMenuItem;
		/// <summary>
		/// Holds one item with the same image and text as the print command in the preset menu, but
		/// it uses a different click handler.
		/// </summary>
		private ContextMenuStrip onlinePrintContextMenuStrip;
		private ToolStripMenuItem onlinePresetMenu;
		private Panel buttonPanel2;
		/// <summary>
		/// Starts as "0 / 0". It and the find controls are anchored top-right, so they stay at the
		/// right edge when the panel width changes.
		/// </summary>
		private Label rstLabel;
		private Button nextButton;
		private TextBox findTextBox;
		private Button prevButton;
		private Button findButton;

		/// <summary>
		/// 初期化
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupPanel = new System.Windows.Forms.Panel();
			this.groupViewPanel = new System.Windows.Forms.Panel();
			this.groupHeadPanel = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.splitter1 = new System.Windows.Forms.Splitter();
			this.presetPanel = new System.Windows.Forms.Panel();
			this.gridPanel = new System.Windows.Forms.Panel();
			this.toolPanel = new System.Windows.Forms.Panel();
			this.buttonPanel2 = new System.Windows.Forms.Panel();
			this.rstLabel = new System.Windows.Forms.Label();
			this.nextButton = new System.Windows.Forms.Button();
			this.findTextBox = new System.Windows.Forms.TextBox();
			this.prevButton = new System.Windows.Forms.Button();
			this.findButton = new System.Windows.Forms.Button();
			this.buttonPanel1 = new System.Windows.Forms.Panel();
			this.deleteMarkButton = new System.Windows.Forms.Button();
			this.nextMarkbutton = new System.Windows.Forms.Button();
			this.prevMarkButton = new System.Windows.Forms.Button();
			this.markButton = new System.Windows.Forms.Button();
			this.presetContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.copyPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cutPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deletePToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.pastePToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator28 = new System.Windows.Forms.ToolStripSeparator();
			this.insertRowPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.deleteRowPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.newPresetRowsPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.insertInTableHeadPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.insertInTableTailPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.insertInCurrencyPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.enterChangeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.enterRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.enterDownToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ascSortPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ascTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.ascNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.decSortPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dscTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.dscNumberToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.custSortPresetPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setSortToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.hideColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.showColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator29 = new System.Windows.Forms.ToolStripSeparator();
			this.previewPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator30 = new System.Windows.Forms.ToolStripSeparator();
			this.autoMakePresetNoPToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.removeGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.allPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.masterPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.setPrintLayoutNameColumnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.inputDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.cellDefaultHeightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.onlinePrintContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.onlinePresetMenu = new System.Windows.Forms.ToolStripMenuItem();
			this.groupPanel.SuspendLayout();
			this.groupHeadPanel.SuspendLayout();
			this.presetPanel.SuspendLayout();
			this.toolPanel.SuspendLayout();
			this.buttonPanel2.SuspendLayout();
			this.buttonPanel1.SuspendLayout();
			this.presetContextMenuStrip.SuspendLayout();
			this.onlinePrintContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// groupPanel
			this.groupPanel.BackColor = System.Drawing.Color.Transparent;
			this.groupPanel.Controls.Add(this.groupViewPanel);
			this.groupPanel.Controls.Add(this.groupHeadPanel);
			this.groupPanel.Dock = System.Windows.Forms.DockStyle.Left;
			this.groupPanel.Location = new System.Drawing.Point(0, 0);
			this.groupPanel.Name = "groupPanel";
			this.groupPanel.Size = new System.Drawing.Size(209, 740);
			this.groupPanel.TabIndex = 0;
			this.groupPanel.Visible = false;
			// groupViewPanel
			this.groupViewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupViewPanel.Location = new System.Drawing.Point(0, 36);
			this.groupViewPanel.Name = "groupViewPanel";
			this.groupViewPanel.Size = new System.Drawing.Size(209, 704);
			this.groupViewPanel.TabIndex = 0;
			// groupHeadPanel
			this.groupHeadPanel.Controls.Add(this.label1);
			this.groupHeadPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.groupHeadPanel.Location = new System.Drawing.Point(0, 0);
			this.groupHeadPanel.Name = "groupHeadPanel";
			this.groupHeadPanel.Size = new System.Drawing.Size(209, 36);
			this.groupHeadPanel.TabIndex = 0;
			// label1
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(18, 15);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(53, 12);
			this.label1.TabIndex = 0;
			this.label1.Text = "分類表示";
			// splitter1
			this.splitter1.Enabled = false;
			this.splitter1.Location = new System.Drawing.Point(209, 0);
			this.splitter1.Name = "splitter1";
			this.splitter1.Size = new System.Drawing.Size(3, 740);
			this.splitter1.TabIndex = 1;
			this.splitter1.TabStop = false;
			// presetPanel
			this.presetPanel.BackColor = System.Drawing.Color.Transparent;
			this.presetPanel.Controls.Add(this.gridPanel);
			this.presetPanel.Controls.Add(this.toolPanel);
			this.presetPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.presetPanel.Location = new System.Drawing.Point(212, 0);
			this.presetPanel.Name = "presetPanel";
			this.presetPanel.Size = new System.Drawing.Size(970, 740);
			this.presetPanel.TabIndex = 2;
			// gridPanel
			this.gridPanel.BackColor = System.Drawing.Color.Transparent;
			this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridPanel.Location = new System.Drawing.Point(0, 42);
			this.gridPanel.Name = "gridPanel";
			this.gridPanel.Size = new System.Drawing.Size(970, 698);
			this.gridPanel.TabIndex = 1;
			// toolPanel
			this.toolPanel.BackColor = System.Drawing.Color.Transparent;
			this.toolPanel.Controls.Add(this.buttonPanel2);
			this.toolPanel.Controls.Add(this.buttonPanel1);
			this.toolPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolPanel.Enabled = false;
			this.toolPanel.Font = new System.Drawing.Font("宋体", 10F);
			this.toolPanel.Location = new System.Drawing.Point(0, 0);
			this.toolPanel.Name = "toolPanel";
			this.toolPanel.Size = new System.Drawing.Size(970, 42);
			this.toolPanel.TabIndex = 0;
			this.toolPanel.Visible = false;
			// buttonPanel2
			this.buttonPanel2.BackColor = System.Drawing.Color.Transparent;
			this.buttonPanel2.Controls.Add(this.rstLabel);
			this.buttonPanel2.Controls.Add(this.nextButton);
			this.buttonPanel2.Controls.Add(this.findTextBox);
			this.buttonPanel2.Controls.Add(this.prevButton);
			this.buttonPanel2.Controls.Add(this.findButton);
			this.buttonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonPanel2.Location = new System.Drawing.Point(138, 0);
			this.buttonPanel2.Name = "buttonPanel2";
			this.buttonPanel2.Size = new System.Drawing.Size(832, 42);
			this.buttonPanel2.TabIndex = 7;
			// rstLabel
			this.rstLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.rstLabel.Location = new System.Drawing.Point(302, 4);
			this.rstLabel.Name = "rstLabel";
			this.rstLabel.Size = new System.Drawing.Size(137, 23);
			this.rstLabel.TabIndex = 6;
			this.rstLabel.Text = "0 / 0";
			this.rstLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// nextButton
			this.nextButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.nextButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.nextButton.Location = new System.Drawing.Point(805, 3);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new System.Drawing.Size(24, 24);
			this.nextButton.TabIndex = 2;
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
			// findTextBox
			this.findTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.findTextBox.Location = new System.Drawing.Point(445, 4);
			this.findTextBox.Name = "findTextBox";
			this.findTextBox.Size = new System.Drawing.Size(311, 23);
			this.findTextBox.TabIndex = 5;
			// prevButton
			this.prevButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.prevButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.prevButton.Location = new System.Drawing.Point(781, 3);
			this.prevButton.Name = "prevButton";
			this.prevButton.Size = new System.Drawing.Size(24, 24);
			this.prevButton.TabIndex = 3;
			this.prevButton.UseVisualStyleBackColor = true;
			this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
			// findButton
			this.findButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.findButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.findButton.Location = new System.Drawing.Point(757, 3);
			this.findButton.Name = "findButton";
			this.findButton.Size = new System.Drawing.Size(24, 24);
			this.findButton.TabIndex = 4;
			this.findButton.UseVisualStyleBackColor = true;
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// buttonPanel1
			this.buttonPanel1.BackColor = System.Drawing.Color.Transparent;
			this.buttonPanel1.Controls.Add(this.deleteMarkButton);
			this.buttonPanel1.Controls.Add(this.nextMarkbutton);
			this.buttonPanel1.Controls.Add(this.prevMarkButton);
			this.buttonPanel1.Controls.Add(this.markButton);
			this.buttonPanel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.buttonPanel1.Location = new System.Drawing.Point(0, 0);
			this.buttonPanel1.Name = "buttonPanel1";
			this.buttonPanel1.Size = new System.Drawing.Size(138, 42);
			this.buttonPanel1.TabIndex = 0;
			// deleteMarkButton
			this.deleteMarkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.deleteMarkButton.Location = new System.Drawing.Point(104, 8);
			this.deleteMarkButton.Name = "deleteMarkButton";
			this.deleteMarkButton.Size = new System.Drawing.Size(24, 24);
			this.deleteMarkButton.TabIndex = 9;
			this.deleteMarkButton.UseVisualStyleBackColor = true;
			this.deleteMarkButton.Click += new System.EventHandler(this.deleteMarkButton_Click);
			// nextMarkbutton
			this.nextMarkbutton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.nextMarkbutton.Location = new System.Drawing.Point(74, 8);
			this.nextMarkbutton.Name = "nextMarkbutton";
			this.nextMarkbutton.Size = new System.Drawing.Size(24, 24);
			this.nextMarkbutton.TabIndex = 7;
			this.nextMarkbutton.UseVisualStyleBackColor = true;
			this.nextMarkbutton.Click += new System.EventHandler(this.nextMarkbutton_Click);
			// prevMarkButton
			this.prevMarkButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.prevMarkButton.Location = new System.Drawing.Point(43, 8);
			this.prevMarkButton.Name = "prevMarkButton";
			this.prevMarkButton.Size = new System.Drawing.Size(24, 24);
			this.prevMarkButton.TabIndex = 6;
			this.prevMarkButton.UseVisualStyleBackColor = true;
			this.prevMarkButton.Click += new System.EventHandler(this.prevMarkButton_Click);
			// markButton
			this.markButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.markButton.Location = new System.Drawing.Point(10, 8);
			this.markButton.Name = "markButton";
			this.markButton.Size = new System.Drawing.Size(24, 24);
			this.markButton.TabIndex = 5;
			this.markButton.UseVisualStyleBackColor = true;
			this.markButton.Click += new System.EventHandler(this.markButton_Click);
			// presetContextMenuStrip
			this.presetContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.copyPToolStripMenuItem,
            this.cutPToolStripMenuItem,
            this.deletePToolStripMenuItem,
            this.pastePToolStripMenuItem,
            this.toolStripSeparator28,
            this.insertRowPToolStripMenuItem,
            this.deleteRowPToolStripMenuItem,
            this.newPresetRowsPToolStripMenuItem,
            this.enterChangeToolStripMenuItem,
            this.ascSortPToolStripMenuItem,
            this.decSortPToolStripMenuItem,
            this.custSortPresetPToolStripMenuItem,
            this.setSortToolStripMenuItem,
            this.hideColumnToolStripMenuItem,
            this.showColumnToolStripMenuItem,
            this.toolStripSeparator29,
            this.previewPToolStripMenuItem,
            this.toolStripSeparator30,
            this.autoMakePresetNoPToolStripMenuItem,
            this.setGroupToolStripMenuItem,
            this.removeGroupToolStripMenuItem,
            this.allPresetToolStripMenuItem,
            this.masterPresetToolStripMenuItem,
            this.setPrintLayoutNameColumnToolStripMenuItem,
            this.inputDataToolStripMenuItem,
            this.cellDefaultHeightToolStripMenuItem});
			this.presetContextMenuStrip.Name = "presetContextMenuStrip";
			this.presetContextMenuStrip.Size = new System.Drawing.Size(363, 528);
			this.presetContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.presetContextMenuStrip_Opening);
			// copyPToolStripMenuItem
			this.copyPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_copy;
			this.copyPToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.copyPToolStripMenuItem.Name = "copyPToolStripMenuItem";
			this.copyPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.copyPToolStripMenuItem.Text = "コピー";
			this.copyPToolStripMenuItem.Click += new System.EventHandler(this.copyPToolStripMenuItem_Click);
			// cutPToolStripMenuItem
			this.cutPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_cut;
			this.cutPToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.cutPToolStripMenuItem.Name = "cutPToolStripMenuItem";
			this.cutPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.cutPToolStripMenuItem.Text = "切り取り";
			this.cutPToolStripMenuItem.Click += new System.EventHandler(this.cutPToolStripMenuItem_Click);
			// deletePToolStripMenuItem
			this.deletePToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_close_ex;
			this.deletePToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.deletePToolStripMenuItem.Name = "deletePToolStripMenuItem";
			this.deletePToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.deletePToolStripMenuItem.Text = "削除";
			this.deletePToolStripMenuItem.Click += new System.EventHandler(this.deletePToolStripMenuItem_Click);
			// pastePToolStripMenuItem
			this.pastePToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_paste;
			this.pastePToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
			this.pastePToolStripMenuItem.Name = "pastePToolStripMenuItem";
			this.pastePToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.pastePToolStripMenuItem.Text = "貼り付け";
			this.pastePToolStripMenuItem.Click += new System.EventHandler(this.pastePToolStripMenuItem_Click);
			// toolStripSeparator28
			this.toolStripSeparator28.Name = "toolStripSeparator28";
			this.toolStripSeparator28.Size = new System.Drawing.Size(359, 6);
			// insertRowPToolStripMenuItem
			this.insertRowPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_newRow;
			this.insertRowPToolStripMenuItem.Name = "insertRowPToolStripMenuItem";
			this.insertRowPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.insertRowPToolStripMenuItem.Text = "行挿入";
			this.insertRowPToolStripMenuItem.Click += new System.EventHandler(this.insertRowPToolStripMenuItem_Click);
			// deleteRowPToolStripMenuItem
			this.deleteRowPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_deleteRow;
			this.deleteRowPToolStripMenuItem.Name = "deleteRowPToolStripMenuItem";
			this.deleteRowPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.deleteRowPToolStripMenuItem.Text = "行削除";
			this.deleteRowPToolStripMenuItem.Click += new System.EventHandler(this.deleteRowPToolStripMenuItem_Click);
			// newPresetRowsPToolStripMenuItem
			this.newPresetRowsPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertInTableHeadPToolStripMenuItem,
            this.insertInTableTailPToolStripMenuItem,
            this.insertInCurrencyPToolStripMenuItem});
			this.newPresetRowsPToolStripMenuItem.Name = "newPresetRowsPToolStripMenuItem";
			this.newPresetRowsPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.newPresetRowsPToolStripMenuItem.Text = "プリセットデータシートに行追加";
			// insertInTableHeadPToolStripMenuItem
			this.insertInTableHeadPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_addRowHead;
			this.insertInTableHeadPToolStripMenuItem.Name = "insertInTableHeadPToolStripMenuItem";
			this.insertInTableHeadPToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.insertInTableHeadPToolStripMenuItem.Text = "先頭行の前に行を追加";
			this.insertInTableHeadPToolStripMenuItem.Click += new System.EventHandler(this.insertInTableHeadPToolStripMenuItem_Click);
			// insertInTableTailPToolStripMenuItem
			this.insertInTableTailPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_addRowTail;
			this.insertInTableTailPToolStripMenuItem.Name = "insertInTableTailPToolStripMenuItem";
			this.insertInTableTailPToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.insertInTableTailPToolStripMenuItem.Text = "末行の後ろに行を追加";
			this.insertInTableTailPToolStripMenuItem.Click += new System.EventHandler(this.insertInTableTailPToolStripMenuItem_Click);
			// insertInCurrencyPToolStripMenuItem
			this.insertInCurrencyPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_addRowCur;
			this.insertInCurrencyPToolStripMenuItem.Name = "insertInCurrencyPToolStripMenuItem";
			this.insertInCurrencyPToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
			this.insertInCurrencyPToolStripMenuItem.Text = "現在行の前に行を追加";
			this.insertInCurrencyPToolStripMenuItem.Click += new System.EventHandler(this.insertInCurrencyPToolStripMenuItem_Click);
			// enterChangeToolStripMenuItem
			this.enterChangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enterRightToolStripMenuItem,
            this.enterDownToolStripMenuItem});
			this.enterChangeToolStripMenuItem.Name = "enterChangeToolStripMenuItem";
			this.enterChangeToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.enterChangeToolStripMenuItem.Text = "入力後セルの移動方向";
			// enterRightToolStripMenuItem
			this.enterRightToolStripMenuItem.Image = global::neoXPartner.UIImageRes.symbol_angle_right;
			this.enterRightToolStripMenuItem.Name = "enterRightToolStripMenuItem";
			this.enterRightToolStripMenuItem.Size = new System.Drawing.Size(88, 22);
			this.enterRightToolStripMenuItem.Text = "右";
			this.enterRightToolStripMenuItem.Click += new System.EventHandler(this.enterRightToolStripMenuItem_Click);
			// enterDownToolStripMenuItem
			this.enterDownToolStripMenuItem.Image = global::neoXPartner.UIImageRes.symbol_angle_down;
			this.enterDownToolStripMenuItem.Name = "enterDownToolStripMenuItem";
			this.enterDownToolStripMenuItem.Size = new System.Drawing.Size(88, 22);
			this.enterDownToolStripMenuItem.Text = "下";
			this.enterDownToolStripMenuItem.Click += new System.EventHandler(this.enterDownToolStripMenuItem_Click);
			// ascSortPToolStripMenuItem
			this.ascSortPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ascTextToolStripMenuItem,
            this.ascNumberToolStripMenuItem});
			this.ascSortPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_asc;
			this.ascSortPToolStripMenuItem.Name = "ascSortPToolStripMenuItem";
			this.ascSortPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.ascSortPToolStripMenuItem.Text = "昇順並べ替え";
			this.ascSortPToolStripMenuItem.Click += new System.EventHandler(this.ascSortPToolStripMenuItem_Click);
			// ascTextToolStripMenuItem
			this.ascTextToolStripMenuItem.Name = "ascTextToolStripMenuItem";
			this.ascTextToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
			this.ascTextToolStripMenuItem.Text = "文字";
			this.ascTextToolStripMenuItem.Click += new System.EventHandler(this.ascTextToolStripMenuItem_Click);
			// ascNumberToolStripMenuItem
			this.ascNumberToolStripMenuItem.Name = "ascNumberToolStripMenuItem";
			this.ascNumberToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
			this.ascNumberToolStripMenuItem.Text = "数値";
			this.ascNumberToolStripMenuItem.Click += new System.EventHandler(this.ascNumberToolStripMenuItem_Click);
			// decSortPToolStripMenuItem
			this.decSortPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dscTextToolStripMenuItem,
            this.dscNumberToolStripMenuItem});
			this.decSortPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_dsc;
			this.decSortPToolStripMenuItem.Name = "decSortPToolStripMenuItem";
			this.decSortPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.decSortPToolStripMenuItem.Text = "降順並べ替え";
			this.decSortPToolStripMenuItem.Click += new System.EventHandler(this.decSortPToolStripMenuItem_Click);
			// dscTextToolStripMenuItem
			this.dscTextToolStripMenuItem.Name = "dscTextToolStripMenuItem";
			this.dscTextToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
			this.dscTextToolStripMenuItem.Text = "文字";
			this.dscTextToolStripMenuItem.Click += new System.EventHandler(this.dscTextToolStripMenuItem_Click);
			// dscNumberToolStripMenuItem
			this.dscNumberToolStripMenuItem.Name = "dscNumberToolStripMenuItem";
			this.dscNumberToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
			this.dscNumberToolStripMenuItem.Text = "数値";
			this.dscNumberToolStripMenuItem.Click += new System.EventHandler(this.dscNumberToolStripMenuItem_Click);
			// custSortPresetPToolStripMenuItem
			this.custSortPresetPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_sort;
			this.custSortPresetPToolStripMenuItem.Name = "custSortPresetPToolStripMenuItem";
			this.custSortPresetPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.custSortPresetPToolStripMenuItem.Text = "並べ替え…";
			this.custSortPresetPToolStripMenuItem.Click += new System.EventHandler(this.custSortPresetPToolStripMenuItem_Click);
			// setSortToolStripMenuItem
			this.setSortToolStripMenuItem.Name = "setSortToolStripMenuItem";
			this.setSortToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.setSortToolStripMenuItem.Text = "分類定義で並べ替え";
			this.setSortToolStripMenuItem.Click += new System.EventHandler(this.setSortToolStripMenuItem_Click);
			// hideColumnToolStripMenuItem
			this.hideColumnToolStripMenuItem.Name = "hideColumnToolStripMenuItem";
			this.hideColumnToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.hideColumnToolStripMenuItem.Text = "列を表示しない";
			this.hideColumnToolStripMenuItem.Click += new System.EventHandler(this.hideColumnToolStripMenuItem_Click);
			// showColumnToolStripMenuItem
			this.showColumnToolStripMenuItem.Name = "showColumnToolStripMenuItem";
			this.showColumnToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.showColumnToolStripMenuItem.Text = "隠し列を再表示";
			this.showColumnToolStripMenuItem.Click += new System.EventHandler(this.showColumnToolStripMenuItem_Click);
			// toolStripSeparator29
			this.toolStripSeparator29.Name = "toolStripSeparator29";
			this.toolStripSeparator29.Size = new System.Drawing.Size(359, 6);
			// previewPToolStripMenuItem
			this.previewPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_onlinePrintEx;
			this.previewPToolStripMenuItem.Name = "previewPToolStripMenuItem";
			this.previewPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.previewPToolStripMenuItem.Text = "画面データを印字発行";
			this.previewPToolStripMenuItem.Click += new System.EventHandler(this.previewPToolStripMenuItem_Click);
			// toolStripSeparator30
			this.toolStripSeparator30.Name = "toolStripSeparator30";
			this.toolStripSeparator30.Size = new System.Drawing.Size(359, 6);
			// autoMakePresetNoPToolStripMenuItem
			this.autoMakePresetNoPToolStripMenuItem.Name = "autoMakePresetNoPToolStripMenuItem";
			this.autoMakePresetNoPToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.autoMakePresetNoPToolStripMenuItem.Text = "呼出番号自動作成";
			this.autoMakePresetNoPToolStripMenuItem.Click += new System.EventHandler(this.autoMakePresetNoPToolStripMenuItem_Click);
			// setGroupToolStripMenuItem
			this.setGroupToolStripMenuItem.Name = "setGroupToolStripMenuItem";
			this.setGroupToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.setGroupToolStripMenuItem.Text = "分類設定";
			this.setGroupToolStripMenuItem.DropDownOpening += new System.EventHandler(this.setGroupToolStripMenuItem_DropDownOpening);
			// removeGroupToolStripMenuItem
			this.removeGroupToolStripMenuItem.Name = "removeGroupToolStripMenuItem";
			this.removeGroupToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.removeGroupToolStripMenuItem.Text = "分類解除";
			this.removeGroupToolStripMenuItem.Click += new System.EventHandler(this.removeGroupToolStripMenuItem_Click);
			// allPresetToolStripMenuItem
			this.allPresetToolStripMenuItem.Name = "allPresetToolStripMenuItem";
			this.allPresetToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.allPresetToolStripMenuItem.Text = "全プリセット表示";
			this.allPresetToolStripMenuItem.Click += new System.EventHandler(this.allPresetToolStripMenuItem_Click);
			// masterPresetToolStripMenuItem
			this.masterPresetToolStripMenuItem.Name = "masterPresetToolStripMenuItem";
			this.masterPresetToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.masterPresetToolStripMenuItem.Text = "マスタレイアウトのプリセットを一括編集";
			this.masterPresetToolStripMenuItem.Click += new System.EventHandler(this.masterPresetToolStripMenuItem_Click);
			// setPrintLayoutNameColumnToolStripMenuItem
			this.setPrintLayoutNameColumnToolStripMenuItem.Name = "setPrintLayoutNameColumnToolStripMenuItem";
			this.setPrintLayoutNameColumnToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.setPrintLayoutNameColumnToolStripMenuItem.Text = "neo固定タイプレイアウト名に指定（パターン番号）";
			this.setPrintLayoutNameColumnToolStripMenuItem.Click += new System.EventHandler(this.setPrintLayoutNameColumnToolStripMenuItem_Click);
			// inputDataToolStripMenuItem
			this.inputDataToolStripMenuItem.Name = "inputDataToolStripMenuItem";
			this.inputDataToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.inputDataToolStripMenuItem.Text = "一括入力";
			this.inputDataToolStripMenuItem.Click += new System.EventHandler(this.inputDataToolStripMenuItem_Click);
			// cellDefaultHeightToolStripMenuItem
			this.cellDefaultHeightToolStripMenuItem.Name = "cellDefaultHeightToolStripMenuItem";
			this.cellDefaultHeightToolStripMenuItem.Size = new System.Drawing.Size(362, 22);
			this.cellDefaultHeightToolStripMenuItem.Text = "行の高さをデフォルト値に戻す";
			this.cellDefaultHeightToolStripMenuItem.Click += new System.EventHandler(this.cellDefaultHeightToolStripMenuItem_Click);
			// onlinePrintContextMenuStrip
			this.onlinePrintContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.onlinePresetMenu});
			this.onlinePrintContextMenuStrip.Name = "onlinePrintContextMenuStrip";
			this.onlinePrintContextMenuStrip.Size = new System.Drawing.Size(197, 48);
			// onlinePresetMenu
			this.onlinePresetMenu.Image = global::neoXPartner.UIImageRes.ui_onlinePrintEx;
			this.onlinePresetMenu.Name = "onlinePresetMenu";
			this.onlinePresetMenu.Size = new System.Drawing.Size(196, 22);
			this.onlinePresetMenu.Text = "画面データを印字発行";
			this.onlinePresetMenu.Click += new System.EventHandler(this.onlinePresetMenu_Click);
			// PresetControl
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.presetPanel);
			this.Controls.Add(this.splitter1);
			this.Controls.Add(this.groupPanel);
			this.Name = "PresetControl";
			this.Size = new System.Drawing.Size(1182, 740);
			this.Load += new System.EventHandler(this.PresetControl_Load);
			this.groupPanel.ResumeLayout(false);
			this.groupHeadPanel.ResumeLayout(false);
			this.groupHeadPanel.PerformLayout();
			this.presetPanel.ResumeLayout(false);
			this.toolPanel.ResumeLayout(false);
			this.buttonPanel2.ResumeLayout(false);
			this.buttonPanel2.PerformLayout();
			this.buttonPanel1.ResumeLayout(false);
			this.presetContextMenuStrip.ResumeLayout(false);
			this.onlinePrintContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
