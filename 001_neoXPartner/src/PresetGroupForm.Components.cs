/*
 * Provides two static item checks and builds the form's controls: a split view with a layout
 * preview and a grid panel, a preset context menu, a toolbar of undo, redo and print buttons, and
 * a status strip with a progress bar, each wired to its handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabs;
using Infragistics.Win.UltraWinGrid;

using SkiaSharp;

namespace neoXPartner
{
    public partial class PresetGroupForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
    {
        /// <summary>
        /// Returns the index of the first entry whose id matches, or -1 when there is no match or
        /// the list is empty.
        /// </summary>
        internal static int GetInputItemId(List<LayoutInputStruct> inputItemList, string itemId)
        {
            for (int i = 0; i < inputItemList.Count; i++)
            {
                if (inputItemList[i].id == itemId)
                {
                    return i;
                }
            }
            return -1;
        }

        internal static bool NotOnlinePrintItem(ChildLayout chlyt, string idc)
        {
            string id = idc;
            // "PresetNo" returns true before the items lookup runs.
            if (id == "PresetNo")
            {
                return true;
            }
            LayoutItemBase lit = chlyt.items[id];
            // True for price, date-time and tax items, for text items whose dataSet isn't All, and
            // for non-QR PDF417 barcodes; anything else returns false.
            if (lit is PriceItem || lit is DateTimeItem || (lit is SpecialItem && ((SpecialItem)lit).item.specialType == SpecialItemTypeEnum.Tax))
            {
                return true;
            }
            if (lit is TextItem && ((TextItem)lit).item.dataSet != ItemDataSet.All)
            {
                return true;
            }
            if (lit is BarcodeItem && !((BarcodeItem)lit).IsQR() && ((BarcodeItem)lit).item.barType == BarcodeType.PDF417)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Layout is suspended while controls are configured and resumed at the end, so they are
        /// arranged once.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(neoXPartner.PresetGroupForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.panel2 = new System.Windows.Forms.Panel();
            this.layoutPreview1 = new neoXPartner.LayoutPreview();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gridPanel = new System.Windows.Forms.Panel();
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
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.redoButton = new PartnerToolsButton();
            this.undoButton = new PartnerToolsButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.getDataProBar = new System.Windows.Forms.ToolStripProgressBar();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.printAllButton = new System.Windows.Forms.Button();
            this.printCurAllButton = new System.Windows.Forms.Button();
            this.printGroupAllButton = new System.Windows.Forms.Button();
            this.printSelectButton = new System.Windows.Forms.Button();
            this.panel3 = new System.Windows.Forms.Panel();
            this.onlinePrintSettingButton = new System.Windows.Forms.Button();
            this.pbu7Button = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.presetContextMenuStrip.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 33);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.panel2);
            this.splitContainer1.Panel1.Controls.Add(this.panel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.gridPanel);
            this.splitContainer1.Panel2.Resize += new System.EventHandler(this.splitContainer1_Panel2_Resize);
            this.splitContainer1.Size = new System.Drawing.Size(1074, 697);
            this.splitContainer1.SplitterDistance = 361;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainer1_SplitterMoving);
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // panel2
            // 
            this.panel2.AutoScroll = true;
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.layoutPreview1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(361, 453);
            this.panel2.TabIndex = 2;
            // 
            // layoutPreview1
            // 
            this.layoutPreview1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.layoutPreview1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutPreview1.Location = new System.Drawing.Point(0, 0);
            this.layoutPreview1.Margin = new System.Windows.Forms.Padding(4);
            this.layoutPreview1.Name = "layoutPreview1";
            this.layoutPreview1.Size = new System.Drawing.Size(359, 451);
            this.layoutPreview1.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 453);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(361, 244);
            this.panel1.TabIndex = 1;
            // 
            // gridPanel
            // 
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(0, 0);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(709, 697);
            this.gridPanel.TabIndex = 0;
            // 
            // presetContextMenuStrip
            // 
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
            this.toolStripSeparator1,
            this.printToolStripMenuItem});
            this.presetContextMenuStrip.Name = "presetContextMenuStrip";
            this.presetContextMenuStrip.Size = new System.Drawing.Size(257, 468);
            this.presetContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.presetContextMenuStrip_Opening);
            // 
            // copyPToolStripMenuItem
            // 
            this.copyPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_copy;
            this.copyPToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.copyPToolStripMenuItem.Name = "copyPToolStripMenuItem";
            this.copyPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.copyPToolStripMenuItem.Text = "コピー";
            this.copyPToolStripMenuItem.Click += new System.EventHandler(this.copyPToolStripMenuItem_Click);
            // 
            // cutPToolStripMenuItem
            // 
            this.cutPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_cut;
            this.cutPToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.cutPToolStripMenuItem.Name = "cutPToolStripMenuItem";
            this.cutPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.cutPToolStripMenuItem.Text = "切り取り";
            this.cutPToolStripMenuItem.Click += new System.EventHandler(this.cutPToolStripMenuItem_Click);
            // 
            // deletePToolStripMenuItem
            // 
            this.deletePToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_close_ex;
            this.deletePToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.deletePToolStripMenuItem.Name = "deletePToolStripMenuItem";
            this.deletePToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.deletePToolStripMenuItem.Text = "削除";
            this.deletePToolStripMenuItem.Click += new System.EventHandler(this.deletePToolStripMenuItem_Click);
            // 
            // pastePToolStripMenuItem
            // 
            this.pastePToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_paste;
            this.pastePToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Fuchsia;
            this.pastePToolStripMenuItem.Name = "pastePToolStripMenuItem";
            this.pastePToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.pastePToolStripMenuItem.Text = "貼り付け";
            this.pastePToolStripMenuItem.Click += new System.EventHandler(this.pastePToolStripMenuItem_Click);
            // 
            // toolStripSeparator28
            // 
            this.toolStripSeparator28.Name = "toolStripSeparator28";
            this.toolStripSeparator28.Size = new System.Drawing.Size(253, 6);
            // 
            // insertRowPToolStripMenuItem
            // 
            this.insertRowPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_newRow;
            this.insertRowPToolStripMenuItem.Name = "insertRowPToolStripMenuItem";
            this.insertRowPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.insertRowPToolStripMenuItem.Text = "行挿入";
            this.insertRowPToolStripMenuItem.Click += new System.EventHandler(this.insertRowPToolStripMenuItem_Click);
            // 
            // deleteRowPToolStripMenuItem
            // 
            this.deleteRowPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_deleteRow;
            this.deleteRowPToolStripMenuItem.Name = "deleteRowPToolStripMenuItem";
            this.deleteRowPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.deleteRowPToolStripMenuItem.Text = "行削除";
            this.deleteRowPToolStripMenuItem.Click += new System.EventHandler(this.deleteRowPToolStripMenuItem_Click);
            // 
            // newPresetRowsPToolStripMenuItem
            // 
            this.newPresetRowsPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.insertInTableHeadPToolStripMenuItem,
            this.insertInTableTailPToolStripMenuItem,
            this.insertInCurrencyPToolStripMenuItem});
            this.newPresetRowsPToolStripMenuItem.Name = "newPresetRowsPToolStripMenuItem";
            this.newPresetRowsPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.newPresetRowsPToolStripMenuItem.Text = "プリセットデータシートに行追加";
            // 
            // insertInTableHeadPToolStripMenuItem
            // 
            this.insertInTableHeadPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_addRowHead;
            this.insertInTableHeadPToolStripMenuItem.Name = "insertInTableHeadPToolStripMenuItem";
            this.insertInTableHeadPToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.insertInTableHeadPToolStripMenuItem.Text = "先頭行の前に行を追加";
            this.insertInTableHeadPToolStripMenuItem.Click += new System.EventHandler(this.insertInTableHeadPToolStripMenuItem_Click);
            // 
            // insertInTableTailPToolStripMenuItem
            // 
            this.insertInTableTailPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_addRowTail;
            this.insertInTableTailPToolStripMenuItem.Name = "insertInTableTailPToolStripMenuItem";
            this.insertInTableTailPToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.insertInTableTailPToolStripMenuItem.Text = "末行の後ろに行を追加";
            this.insertInTableTailPToolStripMenuItem.Click += new System.EventHandler(this.insertInTableTailPToolStripMenuItem_Click);
            // 
            // insertInCurrencyPToolStripMenuItem
            // 
            this.insertInCurrencyPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_addRowCur;
            this.insertInCurrencyPToolStripMenuItem.Name = "insertInCurrencyPToolStripMenuItem";
            this.insertInCurrencyPToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.insertInCurrencyPToolStripMenuItem.Text = "現在行の前に行を追加";
            this.insertInCurrencyPToolStripMenuItem.Click += new System.EventHandler(this.insertInCurrencyPToolStripMenuItem_Click);
            // 
            // enterChangeToolStripMenuItem
            // 
            this.enterChangeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enterRightToolStripMenuItem,
            this.enterDownToolStripMenuItem});
            this.enterChangeToolStripMenuItem.Name = "enterChangeToolStripMenuItem";
            this.enterChangeToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.enterChangeToolStripMenuItem.Text = "入力後セルの移動方向";
            this.enterChangeToolStripMenuItem.Visible = false;
            // 
            // enterRightToolStripMenuItem
            // 
            this.enterRightToolStripMenuItem.Image = global::neoXPartner.UIImageRes.symbol_angle_right;
            this.enterRightToolStripMenuItem.Name = "enterRightToolStripMenuItem";
            this.enterRightToolStripMenuItem.Size = new System.Drawing.Size(88, 22);
            this.enterRightToolStripMenuItem.Text = "右";
            this.enterRightToolStripMenuItem.Click += new System.EventHandler(this.enterRightToolStripMenuItem_Click);
            // 
            // enterDownToolStripMenuItem
            // 
            this.enterDownToolStripMenuItem.Image = global::neoXPartner.UIImageRes.symbol_angle_down;
            this.enterDownToolStripMenuItem.Name = "enterDownToolStripMenuItem";
            this.enterDownToolStripMenuItem.Size = new System.Drawing.Size(88, 22);
            this.enterDownToolStripMenuItem.Text = "下";
            this.enterDownToolStripMenuItem.Click += new System.EventHandler(this.enterDownToolStripMenuItem_Click);
            // 
            // ascSortPToolStripMenuItem
            // 
            this.ascSortPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ascTextToolStripMenuItem,
            this.ascNumberToolStripMenuItem});
            this.ascSortPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_asc;
            this.ascSortPToolStripMenuItem.Name = "ascSortPToolStripMenuItem";
            this.ascSortPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.ascSortPToolStripMenuItem.Text = "昇順並べ替え";
            this.ascSortPToolStripMenuItem.Click += new System.EventHandler(this.ascSortPToolStripMenuItem_Click);
            // 
            // ascTextToolStripMenuItem
            // 
            this.ascTextToolStripMenuItem.Name = "ascTextToolStripMenuItem";
            this.ascTextToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.ascTextToolStripMenuItem.Text = "文字";
            this.ascTextToolStripMenuItem.Click += new System.EventHandler(this.ascTextToolStripMenuItem_Click);
            // 
            // ascNumberToolStripMenuItem
            // 
            this.ascNumberToolStripMenuItem.Name = "ascNumberToolStripMenuItem";
            this.ascNumberToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.ascNumberToolStripMenuItem.Text = "数値";
            this.ascNumberToolStripMenuItem.Click += new System.EventHandler(this.ascNumberToolStripMenuItem_Click);
            // 
            // decSortPToolStripMenuItem
            // 
            this.decSortPToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dscTextToolStripMenuItem,
            this.dscNumberToolStripMenuItem});
            this.decSortPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_dsc;
            this.decSortPToolStripMenuItem.Name = "decSortPToolStripMenuItem";
            this.decSortPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.decSortPToolStripMenuItem.Text = "降順並べ替え";
            this.decSortPToolStripMenuItem.Click += new System.EventHandler(this.decSortPToolStripMenuItem_Click);
            // 
            // dscTextToolStripMenuItem
            // 
            this.dscTextToolStripMenuItem.Name = "dscTextToolStripMenuItem";
            this.dscTextToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.dscTextToolStripMenuItem.Text = "文字";
            this.dscTextToolStripMenuItem.Click += new System.EventHandler(this.dscTextToolStripMenuItem_Click);
            // 
            // dscNumberToolStripMenuItem
            // 
            this.dscNumberToolStripMenuItem.Name = "dscNumberToolStripMenuItem";
            this.dscNumberToolStripMenuItem.Size = new System.Drawing.Size(100, 22);
            this.dscNumberToolStripMenuItem.Text = "数値";
            this.dscNumberToolStripMenuItem.Click += new System.EventHandler(this.dscNumberToolStripMenuItem_Click);
            // 
            // custSortPresetPToolStripMenuItem
            // 
            this.custSortPresetPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_sort;
            this.custSortPresetPToolStripMenuItem.Name = "custSortPresetPToolStripMenuItem";
            this.custSortPresetPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.custSortPresetPToolStripMenuItem.Text = "並べ替え…";
            this.custSortPresetPToolStripMenuItem.Visible = false;
            this.custSortPresetPToolStripMenuItem.Click += new System.EventHandler(this.custSortPresetPToolStripMenuItem_Click);
            // 
            // setSortToolStripMenuItem
            // 
            this.setSortToolStripMenuItem.Name = "setSortToolStripMenuItem";
            this.setSortToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.setSortToolStripMenuItem.Text = "分類定義で並べ替え";
            this.setSortToolStripMenuItem.Click += new System.EventHandler(this.setSortToolStripMenuItem_Click);
            // 
            // hideColumnToolStripMenuItem
            // 
            this.hideColumnToolStripMenuItem.Name = "hideColumnToolStripMenuItem";
            this.hideColumnToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.hideColumnToolStripMenuItem.Text = "列を表示しない";
            this.hideColumnToolStripMenuItem.Click += new System.EventHandler(this.hideColumnToolStripMenuItem_Click);
            // 
            // showColumnToolStripMenuItem
            // 
            this.showColumnToolStripMenuItem.Name = "showColumnToolStripMenuItem";
            this.showColumnToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.showColumnToolStripMenuItem.Text = "隠し列を再表示";
            this.showColumnToolStripMenuItem.Click += new System.EventHandler(this.showColumnToolStripMenuItem_Click);
            // 
            // toolStripSeparator29
            // 
            this.toolStripSeparator29.Name = "toolStripSeparator29";
            this.toolStripSeparator29.Size = new System.Drawing.Size(253, 6);
            this.toolStripSeparator29.Visible = false;
            // 
            // previewPToolStripMenuItem
            // 
            this.previewPToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_onlinePrintEx;
            this.previewPToolStripMenuItem.Name = "previewPToolStripMenuItem";
            this.previewPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.previewPToolStripMenuItem.Text = "画面データを印字発行";
            this.previewPToolStripMenuItem.Visible = false;
            this.previewPToolStripMenuItem.Click += new System.EventHandler(this.previewPToolStripMenuItem_Click);
            // 
            // toolStripSeparator30
            // 
            this.toolStripSeparator30.Name = "toolStripSeparator30";
            this.toolStripSeparator30.Size = new System.Drawing.Size(253, 6);
            // 
            // autoMakePresetNoPToolStripMenuItem
            // 
            this.autoMakePresetNoPToolStripMenuItem.Name = "autoMakePresetNoPToolStripMenuItem";
            this.autoMakePresetNoPToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.autoMakePresetNoPToolStripMenuItem.Text = "呼出番号自動作成";
            this.autoMakePresetNoPToolStripMenuItem.Click += new System.EventHandler(this.autoMakePresetNoPToolStripMenuItem_Click);
            // 
            // setGroupToolStripMenuItem
            // 
            this.setGroupToolStripMenuItem.Name = "setGroupToolStripMenuItem";
            this.setGroupToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.setGroupToolStripMenuItem.Text = "分類設定";
            this.setGroupToolStripMenuItem.DropDownOpening += new System.EventHandler(this.setGroupToolStripMenuItem_DropDownOpening);
            // 
            // removeGroupToolStripMenuItem
            // 
            this.removeGroupToolStripMenuItem.Name = "removeGroupToolStripMenuItem";
            this.removeGroupToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.removeGroupToolStripMenuItem.Text = "分類解除";
            this.removeGroupToolStripMenuItem.Click += new System.EventHandler(this.removeGroupToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(253, 6);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            this.printToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.printToolStripMenuItem.Text = "プリセットデータを印刷…";
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // redoButton
            // 
            this.redoButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.redoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.redoButton.Image = ((System.Drawing.Image)(resources.GetObject("redoButton.Image")));
            this.redoButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.redoButton.Location = new System.Drawing.Point(35, 4);
            this.redoButton.Name = "redoButton";
            this.redoButton.Size = new System.Drawing.Size(25, 23);
            this.redoButton.TabIndex = 6;
            this.redoButton.UseVisualStyleBackColor = true;
            this.redoButton.Click += new System.EventHandler(this.redoButton_Click);
            // 
            // undoButton
            // 
            this.undoButton.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.undoButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.undoButton.Image = ((System.Drawing.Image)(resources.GetObject("undoButton.Image")));
            this.undoButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.undoButton.Location = new System.Drawing.Point(6, 4);
            this.undoButton.Name = "undoButton";
            this.undoButton.Size = new System.Drawing.Size(25, 23);
            this.undoButton.TabIndex = 5;
            this.undoButton.UseVisualStyleBackColor = true;
            this.undoButton.Click += new System.EventHandler(this.undoButton_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.getDataProBar,
            this.toolStripStatusLabel1});
            this.statusStrip1.Location = new System.Drawing.Point(0, 733);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.statusStrip1.Size = new System.Drawing.Size(1074, 22);
            this.statusStrip1.TabIndex = 7;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // getDataProBar
            // 
            this.getDataProBar.Name = "getDataProBar";
            this.getDataProBar.Size = new System.Drawing.Size(200, 16);
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.AutoSize = false;
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(300, 17);
            this.toolStripStatusLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // printAllButton
            // 
            this.printAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.printAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.printAllButton.Location = new System.Drawing.Point(855, 4);
            this.printAllButton.Name = "printAllButton";
            this.printAllButton.Size = new System.Drawing.Size(210, 23);
            this.printAllButton.TabIndex = 10;
            this.printAllButton.Text = "全レイアウトのデータを一括発行";
            this.printAllButton.UseVisualStyleBackColor = true;
            this.printAllButton.Click += new System.EventHandler(this.printAllButton_Click);
            // 
            // printCurAllButton
            // 
            this.printCurAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.printCurAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.printCurAllButton.Location = new System.Drawing.Point(636, 4);
            this.printCurAllButton.Name = "printCurAllButton";
            this.printCurAllButton.Size = new System.Drawing.Size(213, 23);
            this.printCurAllButton.TabIndex = 9;
            this.printCurAllButton.Text = "表示レイアウトのデータ一括発行";
            this.printCurAllButton.UseVisualStyleBackColor = true;
            this.printCurAllButton.Click += new System.EventHandler(this.printCurAllButton_Click);
            // 
            // printGroupAllButton
            // 
            this.printGroupAllButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.printGroupAllButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.printGroupAllButton.Location = new System.Drawing.Point(430, 4);
            this.printGroupAllButton.Name = "printGroupAllButton";
            this.printGroupAllButton.Size = new System.Drawing.Size(200, 23);
            this.printGroupAllButton.TabIndex = 13;
            this.printGroupAllButton.Text = "表示分類データを一括発行";
            this.printGroupAllButton.UseVisualStyleBackColor = true;
            this.printGroupAllButton.Click += new System.EventHandler(this.printGroupAllButton_Click);
            // 
            // printSelectButton
            // 
            this.printSelectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.printSelectButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.printSelectButton.Location = new System.Drawing.Point(273, 4);
            this.printSelectButton.Name = "printSelectButton";
            this.printSelectButton.Size = new System.Drawing.Size(151, 23);
            this.printSelectButton.TabIndex = 14;
            this.printSelectButton.Text = "選択データ発行";
            this.printSelectButton.UseVisualStyleBackColor = true;
            this.printSelectButton.Click += new System.EventHandler(this.printSelectButton_Click);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.Controls.Add(this.onlinePrintSettingButton);
            this.panel3.Controls.Add(this.undoButton);
            this.panel3.Controls.Add(this.printCurAllButton);
            this.panel3.Controls.Add(this.redoButton);
            this.panel3.Controls.Add(this.printSelectButton);
            this.panel3.Controls.Add(this.printGroupAllButton);
            this.panel3.Controls.Add(this.printAllButton);
            this.panel3.Controls.Add(this.pbu7Button);
            this.panel3.Location = new System.Drawing.Point(1, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1070, 32);
            this.panel3.TabIndex = 15;
            // 
            // onlinePrintSettingButton
            // 
            this.onlinePrintSettingButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.onlinePrintSettingButton.Location = new System.Drawing.Point(67, 4);
            this.onlinePrintSettingButton.Name = "onlinePrintSettingButton";
            this.onlinePrintSettingButton.Size = new System.Drawing.Size(151, 23);
            this.onlinePrintSettingButton.TabIndex = 16;
            this.onlinePrintSettingButton.Text = "発行設定";
            this.onlinePrintSettingButton.UseVisualStyleBackColor = true;
            this.onlinePrintSettingButton.Click += new System.EventHandler(this.onlinePrintSettingButton_Click);
            // 
            // pbu7Button
            // 
            this.pbu7Button.Enabled = false;
            this.pbu7Button.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbu7Button.Location = new System.Drawing.Point(76, 4);
            this.pbu7Button.Name = "pbu7Button";
            this.pbu7Button.Size = new System.Drawing.Size(263, 23);
            this.pbu7Button.TabIndex = 15;
            this.pbu7Button.Text = "プリセットパッチ更新ファイルを保存";
            this.pbu7Button.UseVisualStyleBackColor = true;
            this.pbu7Button.Visible = false;
            this.pbu7Button.Click += new System.EventHandler(this.pbu7Button_Click);
            // 
            // PresetGroupForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1074, 755);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.panel3);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = true;
            this.Name = "PresetGroupForm";
            this.Text = "全プリセット表示";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.PresetGroupForm_FormClosing);
            this.Load += new System.EventHandler(this.PresetGroupForm_Load);
            this.Shown += new System.EventHandler(this.PresetGroupForm_Shown);
            this.SizeChanged += new System.EventHandler(this.PresetGroupForm_SizeChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.presetContextMenuStrip.ResumeLayout(false);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
