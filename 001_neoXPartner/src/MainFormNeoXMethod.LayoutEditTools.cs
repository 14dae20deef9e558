/*
 * Carries out the editing commands of the layout editor on the current child layout of the current
 * layout of the current partner data. The commands cover reading and setting horizontal alignment,
 * rotating items or the whole label, grouping and ungrouping, marking and finding key items,
 * locking, equalising widths and switching print-out. Most commands follow the same sequence:
 * fetch partner data, layout and child layout from DataCenter, change the selection through the
 * child layout, resize groups or refresh data where sizes change, redraw the view and property
 * panel, record the change with undo.ModifyCurrentLayout and reset the ribbon buttons. The
 * alignment code shares one selection rule: inside an active group, a child marked as
 * second-active narrows the command to the sub-selected children; otherwise every item of the
 * group is affected. The two label rotation commands differ: one turns only the label and asks for
 * confirmation first, while the other also moves the items and asks nothing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO.Ports;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using System.Windows.Forms;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinTabControl;
using System.Threading;
using SkiaSharp;
using System.Linq;

namespace neoXPartner
{
    public partial class MainFormNeoXMethod
    {
        public partial class LayoutEdit
        {
            //--------------------------------------------------
            // アイテム-配置
            //--------------------------------------------------
            public List<HorAlign> GetItemAlign()
            {
                // Collects the distinct horizontal alignments in use across the current selection
                // without changing any alignment value. A result with more than one entry means
                // the selection mixes alignments, and an empty list means nothing alignable is
                // selected.
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                //
                List<ItemGroup> groups = clayout.GetActivedGroups();

                // Each alignment is added at most once, since every add is guarded by Contains.
                // For three selected items aligned Left, Right, Left, the list ends as Left,
                // Right, in first-seen order.
                List<HorAlign> aligns = new List<HorAlign>();

                // GetActivedGroups supplies the top-level groups, and the isActived test below
                // still filters them one by one.
                foreach (ItemGroup group in groups)
                {
                    if (group.isActived)
                    {
                        // group.groups holds the child groups. A child with isSecondActived set
                        // means parts inside the group were picked, rather than the group as a
                        // whole.
                        List<ItemGroup> gps = group.groups;
                        bool isActivedGroup = false;
                        //アイテムが選択されている場合
                        foreach (ItemGroup egp in gps)
                        {
                            // Any second-active child marks the group as sub-selected through the
                            // assignment after this block, even when the child holds no item. A
                            // sub-selected group is therefore never read item by item further
                            // down.
                            if (egp.isSecondActived == true)
                            {
                                if (egp.item != null)
                                {
                                    // The flag is set here, before the discount and barcode
                                    // checks, because their continue statements jump past the
                                    // assignment at the end of this block.
                                    LayoutItemBase item = egp.item;
                                    isActivedGroup = true;
                                    {
                                        // A discount part whose font is auto-selected is left out,
                                        // because its alignment is not set by hand. The continue
                                        // skips the whole child, which still counts as the active
                                        // sub-selection.
                                        DiscountItem? discountItem = item as DiscountItem;
                                        if (discountItem != null)
                                        {
                                            // Each discount part type keeps its font selection in
                                            // a different member: new and old prices under price,
                                            // and the price and percent discounts under sub.
                                            if (discountItem.item.type == DiscountItemType.NewPrice)
                                            {
                                                if (discountItem.newPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                            if (discountItem.item.type == DiscountItemType.OldPrice)
                                            {
                                                if (discountItem.oldPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                            if (discountItem.item.type == DiscountItemType.PriceDisc)
                                            {
                                                if (discountItem.priceSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                            if (discountItem.item.type == DiscountItemType.PercentDisc)
                                            {
                                                if (discountItem.percentSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                        }
                                    }
                                    {
                                        // Barcodes report the alignment of their human-readable
                                        // text instead of an IAlign value.
                                        if (item is BarcodeItem)
                                        {
                                            BarcodeItem? barcodeItem = item as BarcodeItem;
                                            // QR and PDF417 codes add nothing, so a selection made
                                            // up only of such codes gives an empty list.
                                            if (barcodeItem.IsQR() == true || barcodeItem.item.barType == BarcodeType.PDF417)
                                            {
                                                continue;
                                            }
                                            else if (barcodeItem.item.barType == BarcodeType.RSS)
                                            {
                                                // RSS barcodes keep the text alignment in their rss
                                                // settings, and every other linear barcode keeps it
                                                // in barcode.
                                                if (aligns.Contains(barcodeItem.item.rss.hriAlign) == false)
                                                {
                                                    aligns.Add(barcodeItem.item.rss.hriAlign);
                                                }
                                            }
                                            else
                                            {
                                                if (aligns.Contains(barcodeItem.item.barcode.hriAlign) == false)
                                                {
                                                    aligns.Add(barcodeItem.item.barcode.hriAlign);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // A price item is read here and, if it also implements
                                            // IAlign, read again below. The Contains guard keeps
                                            // its alignment from being listed twice.
                                            PriceItem? priceItem = egp.item as PriceItem;
                                            if (priceItem != null)
                                            {
                                                if (aligns.Contains(priceItem.align.align) == false)
                                                {
                                                    aligns.Add(priceItem.align.align);
                                                }
                                            }
                                            // Any other item type that implements IAlign
                                            // contributes its align value. Item types with neither
                                            // a barcode nor an IAlign form pass through without
                                            // effect.
                                            IAlign? algItem = egp.item as IAlign;
                                            if (algItem != null)
                                            {
                                                if (aligns.Contains(algItem.align.align) == false)
                                                {
                                                    aligns.Add(algItem.align.align);
                                                }
                                            }
                                        }
                                    }
                                }
                                // Also reached for a second-active child without an item, which
                                // still marks the group as sub-selected.
                                isActivedGroup = true;
                            }
                        }
                        //グループが選択されている場合
                        if (isActivedGroup)
                        {
                            // For a sub-selected group only the chosen children were read, so the
                            // whole-group pass below is skipped, and so is the Resize call at its
                            // end.
                            continue;
                        }
                        //
                        List<LayoutItemBase> items = group.GetAllItems();

                        // For a whole-group selection, GetAllItems supplies every item in the
                        // group. Each item goes through the same discount, barcode and IAlign
                        // checks as on the sub-selected path.
                        foreach (LayoutItemBase item in items)
                        {
                            {
                                // The auto-font rule is the same as above, but here continue moves
                                // on to the next item of the group.
                                DiscountItem? discountItem = item as DiscountItem;
                                if (discountItem != null)
                                {
                                    if (discountItem.item.type == DiscountItemType.NewPrice)
                                    {
                                        if (discountItem.newPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                    if (discountItem.item.type == DiscountItemType.OldPrice)
                                    {
                                        if (discountItem.oldPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                    if (discountItem.item.type == DiscountItemType.PriceDisc)
                                    {
                                        if (discountItem.priceSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                    if (discountItem.item.type == DiscountItemType.PercentDisc)
                                    {
                                        if (discountItem.percentSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                }
                            }
                            {
                                if (item is BarcodeItem)
                                {
                                    BarcodeItem? barcodeItem = item as BarcodeItem;
                                    if (barcodeItem.IsQR() == true || barcodeItem.item.barType == BarcodeType.PDF417)
                                    {
                                        continue;
                                    }
                                    else if (barcodeItem.item.barType == BarcodeType.RSS)
                                    {
                                        if (aligns.Contains(barcodeItem.item.rss.hriAlign) == false)
                                        {
                                            aligns.Add(barcodeItem.item.rss.hriAlign);
                                        }
                                    }
                                    else
                                    {
                                        if (aligns.Contains(barcodeItem.item.barcode.hriAlign) == false)
                                        {
                                            aligns.Add(barcodeItem.item.barcode.hriAlign);
                                        }
                                    }
                                }
                                else
                                {
                                    PriceItem? priceItem = item as PriceItem;
                                    if (priceItem != null)
                                    {
                                        if (aligns.Contains(priceItem.align.align) == false)
                                        {
                                            aligns.Add(priceItem.align.align);
                                        }
                                    }
                                    IAlign? algItem = item as IAlign;
                                    if (algItem != null)
                                    {
                                        if (aligns.Contains(algItem.align.align) == false)
                                        {
                                            aligns.Add(algItem.align.align);
                                        }
                                    }
                                }
                            }
                        }
                        //
                        group.Resize();
                    }
                }

                // Before returning, each group handled as a whole was resized by group.Resize;
                // groups handled through sub-selection were not.
                return aligns;
            }
            /// <summary>
            /// Writes one horizontal alignment to the same items GetItemAlign reads, following the
            /// same sub-selection rule. It skips the same auto-font discount parts and the QR and
            /// PDF417 barcodes, then rebuilds the layout data and redraws. Barcodes take the value
            /// as their text alignment, and other items take it through IAlign.
            /// </summary>
            public void SetItemAlign(HorAlign align)
            {
                // The encode transfer fetched here is passed to RefreshData after all the edits.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                List<ItemGroup> groups = clayout.GetActivedGroups();

                bool isChanged = false;

                foreach (ItemGroup group in groups)
                {
                    if (group.isActived)
                    {
                        List<ItemGroup> gps = group.groups;
                        bool isActivedGroup = false;
                        //アイテムが選択されている場合
                        foreach (ItemGroup egp in gps)
                        {
                            // A second-active child restricts the change to the sub-selected
                            // children of this group, exactly as in GetItemAlign.
                            if (egp.isSecondActived == true)
                            {
                                if (egp.item != null)
                                {
                                    LayoutItemBase item = egp.item;
                                    // Set before the checks below for the same reason as in
                                    // GetItemAlign: their continue statements skip the later
                                    // assignment.
                                    isActivedGroup = true;
                                    {
                                        DiscountItem? discountItem = item as DiscountItem;
                                        if (discountItem != null)
                                        {
                                            if (discountItem.item.type == DiscountItemType.NewPrice)
                                            {
                                                if (discountItem.newPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                            if (discountItem.item.type == DiscountItemType.OldPrice)
                                            {
                                                if (discountItem.oldPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                            if (discountItem.item.type == DiscountItemType.PriceDisc)
                                            {
                                                if (discountItem.priceSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                            if (discountItem.item.type == DiscountItemType.PercentDisc)
                                            {
                                                if (discountItem.percentSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                            }
                                        }
                                    }
                                    {
                                        if (item is BarcodeItem)
                                        {
                                            BarcodeItem? barcodeItem = item as BarcodeItem;
                                            if (barcodeItem.IsQR() == true || barcodeItem.item.barType == BarcodeType.PDF417)
                                            {
                                                continue;
                                            }
                                            else if (barcodeItem.item.barType == BarcodeType.RSS)
                                            {
                                                // The RSS branch writes rss.hriAlign and other
                                                // linear barcodes write barcode.hriAlign, matching
                                                // where GetItemAlign reads them.
                                                barcodeItem.item.rss.hriAlign = align;
                                            }
                                            else
                                            {
                                                barcodeItem.item.barcode.hriAlign = align;
                                            }
                                        }
                                        else
                                        {
                                            {
                                                PriceItem? item2 = egp.item as PriceItem;
                                                if (item2 != null)
                                                {
                                                    // A price item with decimal digits keeps its
                                                    // alignment when Equal is requested. For example,
                                                    // decimalBit 2 with HorAlign.Equal leaves the item
                                                    // unchanged, while decimalBit 0 takes Equal.
                                                    if (item2.item.decimalBit > 0 && align == HorAlign.Equal) continue;
                                                }
                                            }
                                            // Non-barcode items take the new value only through
                                            // IAlign, so an item that does not implement it is
                                            // left as it is.
                                            IAlign? algItem = egp.item as IAlign;
                                            if (algItem != null)
                                            {
                                                // isChanged is raised only when the stored alignment
                                                // differs from the new one, but the value is written
                                                // either way.
                                                if (algItem.align.align != align)
                                                {
                                                    isChanged = true;
                                                }
                                                algItem.align.align = align;
                                            }
                                        }
                                    }
                                }
                                // Marks sub-selection even for a child without an item, so the
                                // group-wide pass is skipped for this group.
                                isActivedGroup = true;
                            }
                        }
                        //グループが選択されている場合
                        if (isActivedGroup)
                        {
                            // Both the group-wide pass and the Resize call at the end of the loop
                            // body are skipped for sub-selected groups.
                            continue;
                        }
                        //                           
                        List<LayoutItemBase> items = group.GetAllItems();

                        // On the group-wide path every item of the active group receives the
                        // alignment, subject to the same auto-font, barcode-type and decimal
                        // checks as on the sub-selected path.
                        foreach (LayoutItemBase item in items)
                        {
                            {
                                DiscountItem? discountItem = item as DiscountItem;
                                if (discountItem != null)
                                {
                                    if (discountItem.item.type == DiscountItemType.NewPrice)
                                    {
                                        if (discountItem.newPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                    if (discountItem.item.type == DiscountItemType.OldPrice)
                                    {
                                        if (discountItem.oldPrice.price.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                    if (discountItem.item.type == DiscountItemType.PriceDisc)
                                    {
                                        if (discountItem.priceSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                    if (discountItem.item.type == DiscountItemType.PercentDisc)
                                    {
                                        if (discountItem.percentSub.sub.selectFont.isAutoSelectFont == true) { continue; }
                                    }
                                }
                            }
                            {
                                if (item is BarcodeItem)
                                {
                                    BarcodeItem? barcodeItem = item as BarcodeItem;
                                    if (barcodeItem.IsQR() == true || barcodeItem.item.barType == BarcodeType.PDF417)
                                    {
                                        continue;
                                    }
                                    else if (barcodeItem.item.barType == BarcodeType.RSS)
                                    {
                                        barcodeItem.item.rss.hriAlign = align;
                                    }
                                    else
                                    {
                                        barcodeItem.item.barcode.hriAlign = align;
                                    }
                                }
                                else
                                {
                                    {
                                        PriceItem? item2 = item as PriceItem;
                                        if (item2 != null)
                                        {
                                            if (item2.item.decimalBit > 0 && align == HorAlign.Equal) continue;
                                        }
                                    }

                                    IAlign? algItem = item as IAlign;
                                    if (algItem != null)
                                    {
                                        if (algItem.align.align != align)
                                        {
                                            isChanged = true;
                                        }
                                        algItem.align.align = align;
                                    }
                                }
                            }
                        }
                        //
                        group.Resize();
                    }
                }

                // The free-size and free-barcode links are reset first, so RefreshData below works
                // from the reset state.
                clayout.freeSize.ResetItemUpLink();
                clayout.freeBarcode.ResetItemUpLink();

                {
                    // The preset of the current layout is looked up by the layout header id and
                    // may be null. RefreshData receives it together with the table manager and
                    // encode transfer after the alignment change.
                    Preset? preset = pd.presetManager.GetPreset(layout.header.id);
                    //                    
                    clayout.RefreshData(preset, 0, pd.tableManager, et);
                }

                // The view is redrawn for this layout and child, and then the property panel is
                // cleared by passing null.
                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();
                layoutControl.ShowProperty(null, false);

                // The layout is recorded in undo on every call, after the edits and the refresh.
                undo.ModifyCurrentLayout();

                // The ribbon buttons are reset last, after the undo record.
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Rotates the selected groups by the given step and rotates the copy print area with
            /// the same value. The property panel then shows the child layout itself rather than
            /// being cleared.
            /// </summary>
            public void Rotate(ItemRotate rot)
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.RotActivedGroups(rot, et);
                //
                clayout.RotateCopyPrintArea(rot);
                //
                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();
                layoutControl.ShowProperty(clayout, false);

                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// Works like Rotate, but the selected groups and the copy print area each advance to
            /// their next rotation instead of taking an explicit ItemRotate value.
            /// </summary>
            public void RotateNext()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.RotActivedGroupsNext(et);
                clayout.RotateCopyPrintAreaNext();
                //
                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();
                layoutControl.ShowProperty(clayout, false);
                //
                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// Joins the selected groups through GroupActivedGroups, redraws the view and records
            /// undo. The ribbon is reset afterwards so its buttons are refreshed after the grouping
            /// change.
            /// </summary>
            public void Group()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.GroupActivedGroups();

                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();

                undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Splits the selected groups through DisgroupActivedGroups, in contrast to UnGroupAll,
            /// which calls DisgroupActivedAllGroups. The redraw, undo and ribbon steps are the same
            /// as in Group.
            /// </summary>
            public void UnGroup()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.DisgroupActivedGroups();

                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();

                undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Calls DisgroupActivedAllGroups on the child layout, then redraws, records undo and
            /// resets the ribbon like UnGroup.
            /// </summary>
            public void UnGroupAll()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.DisgroupActivedAllGroups();

                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();

                // Undo is reached here through the form's method object rather than through the
                // undo member used by the other commands.
                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Marks or unmarks the selection as the key item through SetKeyItem. No view redraw
            /// follows; there is only the undo record, the ribbon reset and an item tree repaint.
            /// </summary>
            public void SetKey(bool isKey)
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.SetKeyItem(isKey);

                undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();

                layoutControl.RePaintItemTree();
            }
            /// <summary>
            /// Follows the same sequence as SetKey, using SetKeyText for the key text flag.
            /// </summary>
            public void SetKeyText(bool isKeyText)
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.SetKeyText(isKeyText);

                undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();

                layoutControl.RePaintItemTree();
            }
            /// <summary>
            /// Follows the same sequence as SetKey for the key barcode flag, and needs no encode
            /// transfer.
            /// </summary>
            public void SetKeyBarcode(bool iskeyBar)
            {
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.SetKeyBarcode(iskeyBar);

                undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();

                layoutControl.RePaintItemTree();
            }
            /// <summary>
            /// Selects the item whose id the layout header stores as the key item, making it the
            /// only active item. It then redraws and shows the child layout properties.
            /// </summary>
            public void FindKey()
            {
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                {
                    // The header stores an item id, which is used as the key into the child
                    // layout's item collection.
                    LayoutItemBase? item = clayout.items[layout.header.keyItem];
                    // When no item is found, the method returns before clearing the selection, so
                    // the selection, view, property panel and ribbon are left as they were.
                    if (item == null) return;

                    // ClearActived runs first so that the found item ends up as the sole
                    // selection.
                    clayout.ClearActived();
                    clayout.SetActived(item);
                    //--------------------------                    
                    layoutControl.RefreshCurrentLayoutView();
                }
                //--------------------------                    
                layoutControl.ShowProperty(clayout, false);
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Works like FindKey, but looks the item up by the header's indexItemId.
            /// </summary>
            public void FindKeyText()
            {
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                {
                    LayoutItemBase? item = clayout.items[layout.header.indexItemId];
                    if (item == null) return;

                    clayout.ClearActived();
                    clayout.SetActived(item);
                    //--------------------------                    
                    layoutControl.RefreshCurrentLayoutView();
                }

                layoutControl.ShowProperty(clayout, false);
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Works like FindKey, but looks the item up by the header's keyBarcodeItem id.
            /// </summary>
            public void FindKeyBarcode()
            {
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                {
                    LayoutItemBase? item = clayout.items[layout.header.keyBarcodeItem];
                    if (item == null) return;

                    clayout.ClearActived();
                    clayout.SetActived(item);
                    //--------------------------                    
                    layoutControl.RefreshCurrentLayoutView();
                }

                layoutControl.ShowProperty(clayout, false);
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Locks or unlocks the selected groups through LockGroups. Only undo and the ribbon
            /// are updated; the view is not redrawn.
            /// </summary>
            public void Lock(bool isLock)
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                clayout.LockGroups(isLock);

                undo.ModifyCurrentLayout();
                //--------------------------
                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }

            //-------------------------------------
            public void EqualWidth1()
            {
                // Gives the selected width-bearing items the width of the widest among them.
                // Price, preset number, counter and text items are measured, and a text item in
                // text-box mode uses its text box width instead of its align width.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //------------------------------------------                
                List<LayoutItemBase> items = clayout.GetActiveItems();
                //
                bool IsError = false;
                // Any barcode, date-time, line or image item in the selection cancels the whole
                // command before anything is changed.
                foreach (LayoutItemBase item in items)
                {
                    // The first excluded item found ends the scan through break, since one such
                    // item is enough to block the command.
                    if (item is BarcodeItem)
                    {
                        IsError = true;
                        break;
                    }
                    if (item is DateTimeItem)
                    {
                        IsError = true;
                        break;
                    }
                    if (item is LineItem)
                    {
                        IsError = true;
                        break;
                    }
                    if (item is ImageItem)
                    {
                        IsError = true;
                        break;
                    }
                }
                //
                if (IsError) return;
                //
                //
                short width = 0;
                // The width starts at zero and only grows, so items with widths 120, 80 and 95 end
                // at 120. The start value survives only when none of the four measured types is
                // selected, and then the write loop below changes nothing, because it touches the
                // same four types.
                foreach (LayoutItemBase item in items)
                {
                    {
                        if (item is PriceItem)
                        {
                            PriceItem priceItem = (PriceItem)item;
                            if (priceItem.align.width > width)
                            {
                                width = priceItem.align.width;
                            }
                        }
                        if (item is PresetNoItem)
                        {
                            PresetNoItem presetNoItem = (PresetNoItem)item;
                            if (presetNoItem.align.width > width)
                            {
                                width = presetNoItem.align.width;
                            }
                        }
                        if (item is CounterItem)
                        {
                            CounterItem counterItem = (CounterItem)item;
                            if (counterItem.align.width > width)
                            {
                                width = counterItem.align.width;
                            }
                        }
                        if (item is TextItem)
                        {
                            TextItem textItem = (TextItem)item;
                            // A text box is measured by textBox.width, and a plain text item by
                            // align.width.
                            if (textItem.item.isTextBox == true)
                            {
                                if (textItem.item.textBox.width > width)
                                {
                                    width = textItem.item.textBox.width;
                                }
                            }
                            else
                            {
                                if (textItem.align.width > width)
                                {
                                    width = textItem.align.width;
                                }
                            }
                        }
                    }
                }
                //
                foreach (LayoutItemBase item in items)
                {
                    {
                        // Both the type-specific width and the item's own width field receive the
                        // new value, so the two match after the command.
                        if (item is PriceItem)
                        {
                            PriceItem priceItem = (PriceItem)item;

                            priceItem.align.width = width;
                            priceItem.width = width;
                        }
                        if (item is PresetNoItem)
                        {
                            PresetNoItem presetNoItem = (PresetNoItem)item;

                            presetNoItem.align.width = width;
                            presetNoItem.width = width;
                        }
                        if (item is CounterItem)
                        {
                            CounterItem counterItem = (CounterItem)item;

                            counterItem.align.width = width;
                            counterItem.width = width;
                        }
                        if (item is TextItem)
                        {
                            TextItem textItem = (TextItem)item;
                            // A text item writes the width back to the same member it was measured
                            // from, and also to its own width field.
                            if (textItem.item.isTextBox == true)
                            {
                                textItem.item.textBox.width = width;
                                textItem.width = width;
                            }
                            else
                            {
                                textItem.align.width = width;
                                textItem.width = width;
                            }
                        }
                    }
                }

                // Every group of the child layout is resized, not only those holding the
                // selection, before the data refresh.
                foreach (ItemGroup group in clayout.groups)
                {
                    group.Resize();
                }

                {
                    // The preset refresh runs after resizing, with the same arguments as in
                    // SetItemAlign.
                    Preset? preset = pd.presetManager.GetPreset(layout.header.id);
                    //                    
                    clayout.RefreshData(preset, 0, pd.tableManager, et);
                }

                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();

                undo.ModifyCurrentLayout();
            }
            /// <summary>
            /// Mirrors EqualWidth1 but applies the narrowest width instead of the widest. The
            /// excluded types, the measured members and the refresh steps are the same.
            /// </summary>
            public void EqualWidth2()
            {
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //------------------------------------------
                List<LayoutItemBase> items = clayout.GetActiveItems();
                //
                bool IsError = false;
                // The same four item kinds block the command as in EqualWidth1.
                foreach (LayoutItemBase item in items)
                {
                    if (item is BarcodeItem)
                    {
                        IsError = true;
                        break;
                    }
                    if (item is DateTimeItem)
                    {
                        IsError = true;
                        break;
                    }
                    if (item is LineItem)
                    {
                        IsError = true;
                        break;
                    }
                    if (item is ImageItem)
                    {
                        IsError = true;
                        break;
                    }
                }
                //
                if (IsError) return;
                //
                //
                short width = Int16.MaxValue;
                // The minimum search starts at Int16.MaxValue, so widths 120, 80 and 95 give 80.
                // The start value survives only when none of the measured types is present, and in
                // that case the write loop changes nothing.
                foreach (LayoutItemBase item in items)
                {
                    {
                        if (item is PriceItem)
                        {
                            PriceItem priceItem = (PriceItem)item;
                            if (priceItem.align.width < width)
                            {
                                width = priceItem.align.width;
                            }
                        }
                        if (item is PresetNoItem)
                        {
                            PresetNoItem presetNoItem = (PresetNoItem)item;
                            if (presetNoItem.align.width < width)
                            {
                                width = presetNoItem.align.width;
                            }
                        }
                        if (item is CounterItem)
                        {
                            CounterItem counterItem = (CounterItem)item;
                            if (counterItem.align.width < width)
                            {
                                width = counterItem.align.width;
                            }
                        }
                        if (item is TextItem)
                        {
                            TextItem textItem = (TextItem)item;
                            if (textItem.item.isTextBox == true)
                            {
                                if (textItem.item.textBox.width < width)
                                {
                                    width = textItem.item.textBox.width;
                                }
                            }
                            else
                            {
                                if (textItem.align.width < width)
                                {
                                    width = textItem.align.width;
                                }
                            }
                        }
                    }
                }
                //
                foreach (LayoutItemBase item in items)
                {
                    {
                        if (item is PriceItem)
                        {
                            PriceItem priceItem = (PriceItem)item;

                            priceItem.align.width = width;
                            priceItem.width = width;
                        }
                        if (item is PresetNoItem)
                        {
                            PresetNoItem presetNoItem = (PresetNoItem)item;

                            presetNoItem.align.width = width;
                            presetNoItem.width = width;
                        }
                        if (item is CounterItem)
                        {
                            CounterItem counterItem = (CounterItem)item;

                            counterItem.align.width = width;
                            counterItem.width = width;
                        }
                        if (item is TextItem)
                        {
                            TextItem textItem = (TextItem)item;
                            if (textItem.item.isTextBox == true)
                            {
                                textItem.item.textBox.width = width;
                                textItem.width = width;
                            }
                            else
                            {
                                textItem.align.width = width;
                                textItem.width = width;
                            }
                        }
                    }
                }

                // As in EqualWidth1, all groups are resized before the data refresh and redraw.
                foreach (ItemGroup group in clayout.groups)
                {
                    group.Resize();
                }

                {
                    Preset? preset = pd.presetManager.GetPreset(layout.header.id);
                    //                    
                    clayout.RefreshData(preset, 0, pd.tableManager, et);
                }

                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();

                undo.ModifyCurrentLayout();
            }
            //------------------------------------------
            public void ShowItems(bool isPrintOut, List<LayoutItemBase>? selItems = null)
            {
                // Turns printing on or off for the given items, or for the active items when
                // selItems is null. It then detaches any item whose visibility in the layout
                // changed from a top-level group whose members differ in visibility.
                EncodeTransfer et = DataCenter.GetET();
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //
                MainFormNeoX mainForm = MainFormNeoX.GetForm();
                LayoutControl layoutControl = mainForm.GetLayoutControl();
                //
                List<LayoutItemBase> items = selItems ?? clayout.GetActiveItems();

                // Maps item ids to their hidden-in-layout state before any change, so the second
                // pass can find which items changed visibility.
                Dictionary<string, bool> hideFlg = new Dictionary<string, bool>();

                // Only a real change of isPrintOut raises this flag, and undo is recorded only
                // when it is set.
                bool isModidied = false;

                foreach (LayoutItemBase item in items)
                {
                    //アイテムの非表示フラグの取得
                    hideFlg[item.itemBase.id] = item.IsHideInLayout();

                    //固別ファイルのときはスキップする。
                    if (item.itemBase.formulaPrintOut > 0) continue;
                    //
                    if (item.itemBase.printProperty.isPrintOut == isPrintOut) continue;
                    //
                    isModidied = true;

                    // Reached only for items without a formula print-out setting whose flag
                    // differs from the requested one, so calling with the current value changes
                    // nothing and records no undo.
                    item.itemBase.printProperty.isPrintOut = isPrintOut;
                }
                //
                //表示する場合でアイテムが非表示の場合はグループを分離する
                //              
                foreach (var f in hideFlg)
                {
                    // Each recorded item is looked up again by id in the child layout.
                    LayoutItemBase itembase = clayout.items[f.Key];

                    // isdisp holds the hidden state recorded before the change, and ishide holds
                    // the current one.
                    bool isdisp = f.Value;
                    bool ishide = itembase.IsHideInLayout();

                    // Items whose hidden state did not change, including those skipped for formula
                    // print-out, stay in their groups.
                    if (ishide == isdisp) continue;

                    // The whole top-level group of a changed item is checked. For example, if a
                    // hidden item in a group of three is shown while the other two stay hidden,
                    // their states differ and that item is taken out of the group.
                    ItemGroup group = clayout.GetTopItemGroup(itembase);

                    List<LayoutItemBase> items2 = group.GetAllItems();
                    foreach (LayoutItemBase item2 in items2)
                    {
                        if (item2.IsHideInLayout() != ishide)
                        {
                            // Only the changed item is detached, and break stops after the first
                            // mismatch, so it is detached once.
                            clayout.DisgroupAItemFromGroup(itembase);
                            break;
                        }
                    }
                }
                //
                foreach (ItemGroup group in clayout.groups)
                {
                    // Every group is resized after the detaching and before the links are reset
                    // and the view is redrawn.
                    group.Resize();
                }
                //-----------------------------                
                {
                    clayout.freeSize.ResetItemUpLink();
                    clayout.freeBarcode.ResetItemUpLink();
                }
                //-----------------------------
                layoutControl.GetLayoutView(layout.header.id, clayout.cid).RefreshView();
                // Besides the view, the item tree of the child layout is refreshed, which the
                // alignment commands do not do.
                layoutControl.RefreshItemTreeEx(clayout);

                layoutControl.ShowProperty(null, false);

                if (isModidied == true)
                {
                    undo.ModifyCurrentLayout();
                }

                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            /// <summary>
            /// Turns the label left by passing R270 to LabelRot.
            /// </summary>
            public void LabelRotLeft()
            {
                LabelRot(LabelRotation.R270);
            }
            /// <summary>
            /// Turns the label right by passing R90 to LabelRot.
            /// </summary>
            public void LabelRotRight()
            {
                LabelRot(LabelRotation.R90);
            }
            /// <summary>
            /// Returns the label to R0 through LabelRot.
            /// </summary>
            public void LabelRotOrg()
            {
                LabelRot(LabelRotation.R0);
            }
            /// <summary>
            /// Sets the rotation of the child layout to the given value once the user confirms. No
            /// is the default button, and answering No leaves the layout untouched. Only the
            /// rotation field changes here, unlike LabelAndItemRot, which calls clayout.Rotate.
            /// </summary>
            public void LabelRot(LabelRotation r)
            {
                if (MessageBox.Show(MessageRes.RotateLabel, PartnerRes.MessageBoxAffirm,
                      MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No)
                {
                    return;
                }
                //------------------------------------------------
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();
                //--------------------------
                clayout.rotation = r;
                // The background image is cleared together with the rotation change, as it is in
                // LabelAndItemRot.
                clayout.backGroudImage = null;
                //-------------------------
                LayoutView view = MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(
                    layout.header.id, clayout.cid);

                // The preview is reset with the child layout's current preview-visibility setting
                // before the layout view is refreshed.
                view.ResetLayoutPreview(clayout.pviewOp.isShow);
                //
                MainFormNeoX.GetForm().GetLayoutControl().RefreshLayoutView(layout.header.id, clayout.cid);
                // The property panel is cleared after the refresh and before undo is recorded.
                MainFormNeoX.GetForm().GetLayoutControl().ShowProperty(null, false);
                //-------------------------
                undo.ModifyCurrentLayout();

                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
            //アイテムの座標も回転する
            public void LabelAndItemRotLeft()
            {
                // Rotates the label and its item positions to the left by passing R270.
                LabelAndItemRot(LabelRotation.R270);
            }
            public void LabelAndItemRotRight()
            {
                // Rotates the label and its item positions to the right by passing R90.
                LabelAndItemRot(LabelRotation.R90);
            }
            public void LabelAndItemRotOrg()
            {
                // Returns the label and its item positions to R0.
                LabelAndItemRot(LabelRotation.R0);
            }
            /// <summary>
            /// Rotates the child layout together with its item coordinates through clayout.Rotate
            /// and the encode transfer, with no confirmation dialog. It then follows the same
            /// background clearing, preview reset, refresh, undo and ribbon steps as LabelRot.
            /// </summary>
            public void LabelAndItemRot(LabelRotation r)
            {
                //------------------------------------------------
                PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
                Layout layout = pd.layoutManager.GetCurrentLayout();
                ChildLayout clayout = layout.GetCurrentChildLayout();                
                //--------------------------
                clayout.Rotate(r, DataCenter.GetET());
                clayout.backGroudImage = null;
                //-------------------------
                LayoutView view = MainFormNeoX.GetForm().GetLayoutControl().GetLayoutView(
                    layout.header.id, clayout.cid);

                view.ResetLayoutPreview(clayout.pviewOp.isShow);
                //
                MainFormNeoX.GetForm().GetLayoutControl().RefreshLayoutView(layout.header.id, clayout.cid);
                MainFormNeoX.GetForm().GetLayoutControl().ShowProperty(null, false);
                //-------------------------
                undo.ModifyCurrentLayout();

                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            }
        }
    }
}
