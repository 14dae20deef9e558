/*
 * Builds the label layout view's right-click menu, binding each entry and the menu's Opening event
 * to handlers, and registers Load and Resize. PartnerPictureBox locks on its owner for mouse down
 * and up, and passes mouse down on only when the owner allows it.
 */
namespace neoXPartner {
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet {
        private void InitializeComponent() {

			this.components = new System.ComponentModel.Container();
            this.itemContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.itemPropertyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.copyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cloneItemAndPresetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.selAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.delAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.alignToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignLeftToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignCenterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignRightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignTopToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignMiddleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignBottomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignHorEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignVerEqualToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rot0ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rot90ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rot180ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rot270ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.orderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bringToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bringForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendTowardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.groupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disGroupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.disGroupAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.lockToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lockAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.keyToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keyBarcodeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.keyTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imageOrgSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shiftTowPageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAllItemShowtoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.freeTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addCutLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteCutLineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printAreaCopyAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printAreaCopyRevToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.previewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.itemContextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // itemContextMenuStrip
            // 
            this.itemContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.itemPropertyToolStripMenuItem,
            this.toolStripSeparator1,
            this.copyToolStripMenuItem,
            this.cutToolStripMenuItem,
            this.pasteToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.cloneToolStripMenuItem,
            this.cloneItemAndPresetToolStripMenuItem,
            this.toolStripSeparator4,
            this.selAllToolStripMenuItem,
            this.delAllToolStripMenuItem,
            this.toolStripSeparator5,
            this.alignToolStripMenuItem,
            this.rotToolStripMenuItem,
            this.orderToolStripMenuItem,
            this.groupToolStripMenuItem,
            this.toolStripSeparator6,
            this.lockToolStripMenuItem,
            this.lockAllToolStripMenuItem,
            this.toolStripSeparator7,
            this.keyToolStripMenuItem,
            this.keyBarcodeToolStripMenuItem,
            this.keyTextToolStripMenuItem,
            this.imageOrgSizeToolStripMenuItem,
            this.shiftTowPageToolStripMenuItem,
            this.setAllItemShowtoolStripMenuItem,
            this.toolStripSeparator8,
            this.freeTextToolStripMenuItem,
			this.addCutLineToolStripMenuItem,
			this.deleteCutLineToolStripMenuItem,
			
			this.printAreaCopyAddToolStripMenuItem,
			this.printAreaCopyRevToolStripMenuItem,
			
			this.toolStripSeparator2,
            this.previewToolStripMenuItem});
            this.itemContextMenuStrip.Name = "itemContextMenuStrip";
            this.itemContextMenuStrip.Size = new System.Drawing.Size(257, 662);
            this.itemContextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.itemContextMenuStrip_Opening);
            // 
            // itemPropertyToolStripMenuItem
            // 
            this.itemPropertyToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_option;
            this.itemPropertyToolStripMenuItem.Name = "itemPropertyToolStripMenuItem";
            this.itemPropertyToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.itemPropertyToolStripMenuItem.Text = "項目プロパティ";
            this.itemPropertyToolStripMenuItem.Click += new System.EventHandler(this.itemPropertyToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(253, 6);
            // 
            // copyToolStripMenuItem
            // 
            this.copyToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_copy;
            this.copyToolStripMenuItem.Name = "copyToolStripMenuItem";
            this.copyToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.copyToolStripMenuItem.Text = "項目コピー";
            this.copyToolStripMenuItem.Click += new System.EventHandler(this.copyToolStripMenuItem_Click);
            // 
            // cutToolStripMenuItem
            // 
            this.cutToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_cut;
            this.cutToolStripMenuItem.Name = "cutToolStripMenuItem";
            this.cutToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.cutToolStripMenuItem.Text = "項目切り取り";
            this.cutToolStripMenuItem.Click += new System.EventHandler(this.cutToolStripMenuItem_Click);
            // 
            // pasteToolStripMenuItem
            // 
            this.pasteToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_paste;
            this.pasteToolStripMenuItem.Name = "pasteToolStripMenuItem";
            this.pasteToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.pasteToolStripMenuItem.Text = "貼り付け";
            this.pasteToolStripMenuItem.Click += new System.EventHandler(this.pasteToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_close_ex;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.deleteToolStripMenuItem.Text = "削除";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // cloneToolStripMenuItem
            // 
            this.cloneToolStripMenuItem.Name = "cloneToolStripMenuItem";
            this.cloneToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.cloneToolStripMenuItem.Text = "コピー＆貼り付け";
            this.cloneToolStripMenuItem.Click += new System.EventHandler(this.cloneToolStripMenuItem_Click);
            // 
            // cloneItemAndPresetToolStripMenuItem
            // 
            this.cloneItemAndPresetToolStripMenuItem.Name = "cloneItemAndPresetToolStripMenuItem";
            this.cloneItemAndPresetToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.cloneItemAndPresetToolStripMenuItem.Text = "項目とデータのコピー＆貼り付け";
            this.cloneItemAndPresetToolStripMenuItem.Click += new System.EventHandler(this.cloneItemAndPresetToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(253, 6);
            // 
            // selAllToolStripMenuItem
            // 
            this.selAllToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_selAll;
            this.selAllToolStripMenuItem.Name = "selAllToolStripMenuItem";
            this.selAllToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.selAllToolStripMenuItem.Text = "全項目を選択";
            this.selAllToolStripMenuItem.Click += new System.EventHandler(this.selAllToolStripMenuItem_Click);
            // 
            // delAllToolStripMenuItem
            // 
            this.delAllToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_deleteAll;
            this.delAllToolStripMenuItem.Name = "delAllToolStripMenuItem";
            this.delAllToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.delAllToolStripMenuItem.Text = "全項目を削除";
            this.delAllToolStripMenuItem.Click += new System.EventHandler(this.delAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(253, 6);
            // 
            // alignToolStripMenuItem
            // 
            this.alignToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.alignLeftToolStripMenuItem,
            this.alignCenterToolStripMenuItem,
            this.alignRightToolStripMenuItem,
            this.alignTopToolStripMenuItem,
            this.alignMiddleToolStripMenuItem,
            this.alignBottomToolStripMenuItem,
            this.alignHorEqualToolStripMenuItem,
            this.alignVerEqualToolStripMenuItem});
            this.alignToolStripMenuItem.Name = "alignToolStripMenuItem";
            this.alignToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.alignToolStripMenuItem.Text = "揃え";
            // 
            // alignLeftToolStripMenuItem
            // 
            this.alignLeftToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_alignLeft;
            this.alignLeftToolStripMenuItem.Name = "alignLeftToolStripMenuItem";
            this.alignLeftToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignLeftToolStripMenuItem.Text = "左揃え";
            this.alignLeftToolStripMenuItem.Click += new System.EventHandler(this.alignLeftToolStripMenuItem_Click);
            // 
            // alignCenterToolStripMenuItem
            // 
            this.alignCenterToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_alignCenter;
            this.alignCenterToolStripMenuItem.Name = "alignCenterToolStripMenuItem";
            this.alignCenterToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignCenterToolStripMenuItem.Text = "縦軸中央揃え";
            this.alignCenterToolStripMenuItem.Click += new System.EventHandler(this.alignCenterToolStripMenuItem_Click);
            // 
            // alignRightToolStripMenuItem
            // 
            this.alignRightToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_alignRight;
            this.alignRightToolStripMenuItem.Name = "alignRightToolStripMenuItem";
            this.alignRightToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignRightToolStripMenuItem.Text = "右揃え";
            this.alignRightToolStripMenuItem.Click += new System.EventHandler(this.alignRightToolStripMenuItem_Click);
            // 
            // alignTopToolStripMenuItem
            // 
            this.alignTopToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_alignTop;
            this.alignTopToolStripMenuItem.Name = "alignTopToolStripMenuItem";
            this.alignTopToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignTopToolStripMenuItem.Text = "上端揃え";
            this.alignTopToolStripMenuItem.Click += new System.EventHandler(this.alignTopToolStripMenuItem_Click);
            // 
            // alignMiddleToolStripMenuItem
            // 
            this.alignMiddleToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_alignMiddle;
            this.alignMiddleToolStripMenuItem.Name = "alignMiddleToolStripMenuItem";
            this.alignMiddleToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignMiddleToolStripMenuItem.Text = "横軸中央揃え";
            this.alignMiddleToolStripMenuItem.Click += new System.EventHandler(this.alignMiddleToolStripMenuItem_Click);
            // 
            // alignBottomToolStripMenuItem
            // 
            this.alignBottomToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_alignBottom;
            this.alignBottomToolStripMenuItem.Name = "alignBottomToolStripMenuItem";
            this.alignBottomToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignBottomToolStripMenuItem.Text = "下端揃え";
            this.alignBottomToolStripMenuItem.Click += new System.EventHandler(this.alignBottomToolStripMenuItem_Click);
            // 
            // alignHorEqualToolStripMenuItem
            // 
            this.alignHorEqualToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_align_x;
            this.alignHorEqualToolStripMenuItem.Name = "alignHorEqualToolStripMenuItem";
            this.alignHorEqualToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignHorEqualToolStripMenuItem.Text = "横項目間隔均等";
            this.alignHorEqualToolStripMenuItem.Click += new System.EventHandler(this.alignHorEqualToolStripMenuItem_Click);
            // 
            // alignVerEqualToolStripMenuItem
            // 
            this.alignVerEqualToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_align_y;
            this.alignVerEqualToolStripMenuItem.Name = "alignVerEqualToolStripMenuItem";
            this.alignVerEqualToolStripMenuItem.Size = new System.Drawing.Size(160, 22);
            this.alignVerEqualToolStripMenuItem.Text = "縦項目間隔均等";
            this.alignVerEqualToolStripMenuItem.Click += new System.EventHandler(this.alignVerEqualToolStripMenuItem_Click);
            // 
            // rotToolStripMenuItem
            // 
            this.rotToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rot0ToolStripMenuItem,
            this.rot90ToolStripMenuItem,
            this.rot180ToolStripMenuItem,
            this.rot270ToolStripMenuItem});
            this.rotToolStripMenuItem.Name = "rotToolStripMenuItem";
            this.rotToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.rotToolStripMenuItem.Text = "回転";
            // 
            // rot0ToolStripMenuItem
            // 
            this.rot0ToolStripMenuItem.Name = "rot0ToolStripMenuItem";
            this.rot0ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.rot0ToolStripMenuItem.Text = "0度";
            this.rot0ToolStripMenuItem.Click += new System.EventHandler(this.rot0ToolStripMenuItem_Click);
            // 
            // rot90ToolStripMenuItem
            // 
            this.rot90ToolStripMenuItem.Name = "rot90ToolStripMenuItem";
            this.rot90ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.rot90ToolStripMenuItem.Text = "90度";
            this.rot90ToolStripMenuItem.Click += new System.EventHandler(this.rot90ToolStripMenuItem_Click);
            // 
            // rot180ToolStripMenuItem
            // 
            this.rot180ToolStripMenuItem.Name = "rot180ToolStripMenuItem";
            this.rot180ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.rot180ToolStripMenuItem.Text = "180度";
            this.rot180ToolStripMenuItem.Click += new System.EventHandler(this.rot180ToolStripMenuItem_Click);
            // 
            // rot270ToolStripMenuItem
            // 
            this.rot270ToolStripMenuItem.Name = "rot270ToolStripMenuItem";
            this.rot270ToolStripMenuItem.Size = new System.Drawing.Size(109, 22);
            this.rot270ToolStripMenuItem.Text = "270度";
            this.rot270ToolStripMenuItem.Click += new System.EventHandler(this.rot270ToolStripMenuItem_Click);
            // 
            // orderToolStripMenuItem
            // 
            this.orderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bringToFrontToolStripMenuItem,
            this.sendToBackToolStripMenuItem,
            this.bringForwardToolStripMenuItem,
            this.sendTowardToolStripMenuItem});
            this.orderToolStripMenuItem.Name = "orderToolStripMenuItem";
            this.orderToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.orderToolStripMenuItem.Text = "順序";
            // 
            // bringToFrontToolStripMenuItem
            // 
            this.bringToFrontToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_bringFront;
            this.bringToFrontToolStripMenuItem.Name = "bringToFrontToolStripMenuItem";
            this.bringToFrontToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.bringToFrontToolStripMenuItem.Text = "最前面へ移動";
            this.bringToFrontToolStripMenuItem.Click += new System.EventHandler(this.bringToFrontToolStripMenuItem_Click);
            // 
            // sendToBackToolStripMenuItem
            // 
            this.sendToBackToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_sendBack;
            this.sendToBackToolStripMenuItem.Name = "sendToBackToolStripMenuItem";
            this.sendToBackToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sendToBackToolStripMenuItem.Text = "最背面へ移動";
            this.sendToBackToolStripMenuItem.Click += new System.EventHandler(this.sendToBackToolStripMenuItem_Click);
            // 
            // bringForwardToolStripMenuItem
            // 
            this.bringForwardToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_bringForward;
            this.bringForwardToolStripMenuItem.Name = "bringForwardToolStripMenuItem";
            this.bringForwardToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.bringForwardToolStripMenuItem.Text = "前面へ移動";
            this.bringForwardToolStripMenuItem.Visible = false;
            this.bringForwardToolStripMenuItem.Click += new System.EventHandler(this.bringForwardToolStripMenuItem_Click);
            // 
            // sendTowardToolStripMenuItem
            // 
            this.sendTowardToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_sendToward;
            this.sendTowardToolStripMenuItem.Name = "sendTowardToolStripMenuItem";
            this.sendTowardToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sendTowardToolStripMenuItem.Text = "背面へ移動";
            this.sendTowardToolStripMenuItem.Visible = false;
            this.sendTowardToolStripMenuItem.Click += new System.EventHandler(this.sendTowardToolStripMenuItem_Click);
            // 
            // groupToolStripMenuItem
            // 
            this.groupToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.makeGroupToolStripMenuItem,
            this.disGroupToolStripMenuItem,
            this.disGroupAllToolStripMenuItem});
            this.groupToolStripMenuItem.Name = "groupToolStripMenuItem";
            this.groupToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.groupToolStripMenuItem.Text = "グループ";
            // 
            // makeGroupToolStripMenuItem
            // 
            this.makeGroupToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_group;
            this.makeGroupToolStripMenuItem.Name = "makeGroupToolStripMenuItem";
            this.makeGroupToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.makeGroupToolStripMenuItem.Text = "グループ項目";
            this.makeGroupToolStripMenuItem.Click += new System.EventHandler(this.makeGroupToolStripMenuItem_Click);
            // 
            // disGroupToolStripMenuItem
            // 
            this.disGroupToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_ungroup;
            this.disGroupToolStripMenuItem.Name = "disGroupToolStripMenuItem";
            this.disGroupToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.disGroupToolStripMenuItem.Text = "グループを解除";
            this.disGroupToolStripMenuItem.Click += new System.EventHandler(this.disGroupToolStripMenuItem_Click);
            // 
            // disGroupAllToolStripMenuItem
            // 
            this.disGroupAllToolStripMenuItem.Name = "disGroupAllToolStripMenuItem";
            this.disGroupAllToolStripMenuItem.Size = new System.Drawing.Size(196, 22);
            this.disGroupAllToolStripMenuItem.Text = "全てのグループを解除";
            this.disGroupAllToolStripMenuItem.Click += new System.EventHandler(this.disGroupAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(253, 6);
            // 
            // lockToolStripMenuItem
            // 
            this.lockToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_lock;
            this.lockToolStripMenuItem.Name = "lockToolStripMenuItem";
            this.lockToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.lockToolStripMenuItem.Text = "ロック";
            this.lockToolStripMenuItem.Click += new System.EventHandler(this.lockToolStripMenuItem_Click);
            // 
            // lockAllToolStripMenuItem
            // 
            this.lockAllToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_lockAll;
            this.lockAllToolStripMenuItem.Name = "lockAllToolStripMenuItem";
            this.lockAllToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.lockAllToolStripMenuItem.Text = "全項目をロック";
            this.lockAllToolStripMenuItem.Click += new System.EventHandler(this.lockAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(253, 6);
            // 
            // keyToolStripMenuItem
            // 
            this.keyToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_key;
            this.keyToolStripMenuItem.Name = "keyToolStripMenuItem";
            this.keyToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.keyToolStripMenuItem.Text = "キー項目";
            this.keyToolStripMenuItem.Click += new System.EventHandler(this.keyToolStripMenuItem_Click);
            // 
            // keyBarcodeToolStripMenuItem
            // 
            this.keyBarcodeToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_searchBarcode_set;
            this.keyBarcodeToolStripMenuItem.Name = "keyBarcodeToolStripMenuItem";
            this.keyBarcodeToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.keyBarcodeToolStripMenuItem.Text = "検索用バーコード項目の指定";
            this.keyBarcodeToolStripMenuItem.Click += new System.EventHandler(this.keyBarcodeToolStripMenuItem_Click);
            // 
            // keyTextToolStripMenuItem
            // 
            this.keyTextToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_searchItem_set;
            this.keyTextToolStripMenuItem.Name = "keyTextToolStripMenuItem";
            this.keyTextToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.keyTextToolStripMenuItem.Text = "検索用項目に指定";
            this.keyTextToolStripMenuItem.Click += new System.EventHandler(this.keyTextToolStripMenuItem_Click);
            // 
            // imageOrgSizeToolStripMenuItem
            // 
            this.imageOrgSizeToolStripMenuItem.Image = global::neoXPartner.UIImageRes.ui_imageRealSize;
            this.imageOrgSizeToolStripMenuItem.Name = "imageOrgSizeToolStripMenuItem";
            this.imageOrgSizeToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.imageOrgSizeToolStripMenuItem.Text = "画像の元サイズに戻す";
            this.imageOrgSizeToolStripMenuItem.Click += new System.EventHandler(this.imageOrgSizeToolStripMenuItem_Click);
            // 
            // shiftTowPageToolStripMenuItem
            // 
            this.shiftTowPageToolStripMenuItem.Name = "shiftTowPageToolStripMenuItem";
            this.shiftTowPageToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.shiftTowPageToolStripMenuItem.Text = "上下ラベル印字内容を交換";
            this.shiftTowPageToolStripMenuItem.Click += new System.EventHandler(this.shiftTowPageToolStripMenuItem_Click);
            // 
            // setAllItemShowtoolStripMenuItem
            // 
            this.setAllItemShowtoolStripMenuItem.Name = "setAllItemShowtoolStripMenuItem";
            this.setAllItemShowtoolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.setAllItemShowtoolStripMenuItem.Text = "全て非印字項目を印字項目に変更";
            this.setAllItemShowtoolStripMenuItem.Click += new System.EventHandler(this.setAllItemShowtoolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(253, 6);
            // 
            // freeTextToolStripMenuItem
            // 
            this.freeTextToolStripMenuItem.Name = "freeTextToolStripMenuItem";
            this.freeTextToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.freeTextToolStripMenuItem.Text = "高さ可変項目";
            this.freeTextToolStripMenuItem.Click += new System.EventHandler(this.freeTextToolStripMenuItem_Click);
			// 
			// addCutLineToolStripMenuItem
			// 
			this.addCutLineToolStripMenuItem.Name = "addCutLineToolStripMenuItem";
			this.addCutLineToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
			this.addCutLineToolStripMenuItem.Text = "分割線を追加";
			this.addCutLineToolStripMenuItem.Click += new System.EventHandler(this.addCutLineToolStripMenuItem_Click);
			// 
			// deleteCutLineToolStripMenuItem
			// 
			this.deleteCutLineToolStripMenuItem.Name = "deleteCutLineToolStripMenuItem";
			this.deleteCutLineToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
			this.deleteCutLineToolStripMenuItem.Text = "分割線を削除";
			this.deleteCutLineToolStripMenuItem.Click += new System.EventHandler(this.deleteCutLineToolStripMenuItem_Click);
			// 
			// printAreaCopyAddToolStripMenuItem
			// 
			this.printAreaCopyAddToolStripMenuItem.Name = "printAreaCopyAddToolStripMenuItem";
			this.printAreaCopyAddToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
			this.printAreaCopyAddToolStripMenuItem.Text = "印字複製範囲を追加";
			this.printAreaCopyAddToolStripMenuItem.Click += new System.EventHandler(this.printAreaCopyAddToolStripMenuItem_Click);
			// 
			// printAreaCopyRevToolStripMenuItem
			// 
			this.printAreaCopyRevToolStripMenuItem.Name = "printAreaCopyRevToolStripMenuItem";
			this.printAreaCopyRevToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
			this.printAreaCopyRevToolStripMenuItem.Text = "印字複製範囲を削除";
			this.printAreaCopyRevToolStripMenuItem.Click += new System.EventHandler(this.printAreaCopyRevToolStripMenuItem_Click);

			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(253, 6);
            // 
            // previewToolStripMenuItem
            // 
            this.previewToolStripMenuItem.Name = "previewToolStripMenuItem";
            this.previewToolStripMenuItem.Size = new System.Drawing.Size(256, 22);
            this.previewToolStripMenuItem.Text = "プレビュー";
            this.previewToolStripMenuItem.Click += new System.EventHandler(this.previewToolStripMenuItem_Click);
            // 
            // LayoutLabelView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LayoutLabelView";
            this.Size = new System.Drawing.Size(825, 633);
			this.Load += new System.EventHandler(this.LayoutLabelView_Load);
			this.Resize += new System.EventHandler(this.LayoutLabelView_Resize);
            this.itemContextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);

		}

		static readonly int posOrg = 25;
		public static bool isClickPropertyMenu = false;
	}

	public class PartnerPictureBox : PictureBox {

        protected override void OnMouseDown(MouseEventArgs e) {
            lock (owner) {
                if (CheckLayoutOrItemProperty()) {
                    base.OnMouseDown(e);
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            lock (owner) {
                base.OnMouseUp(e);
            }
        }

        /// <summary>
        /// True with no owner or a non-ILayoutCheckView owner, or a LayoutLabelView whose rsztoward
        /// is above zero; otherwise the owner's own check decides.
        /// </summary>
        private bool CheckLayoutOrItemProperty() {
            if (owner == null) return true;
            ILayoutCheckView ilcv = owner as ILayoutCheckView;
            if (ilcv == null) return true;
            LayoutLabelView llv = owner as LayoutLabelView;
            if (llv != null) {
                if (llv.rsztoward > 0) return true;
            }
            return ilcv.CheckLayoutOrItemProperty();
        }

        /// <summary>
        /// Both mouse handlers lock on this, so it must be non-null before any mouse event.
        /// </summary>
        public Control owner = null;
    }

    /// <summary>
    /// Virtual members do nothing by default; IsActived returns false.
    /// </summary>
    public class ItemView : UserControl {

		public virtual void RefreshView() { }
		public virtual void SetCharCountTimerClear() {}
		public virtual bool IsActived() { return false; }
	}

}
