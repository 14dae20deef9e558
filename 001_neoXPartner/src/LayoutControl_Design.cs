/*
 * Keeps the LayoutControl item property editor, item tree and layout-selection views in step with
 * the current layout, and spreads item edits across a layout's child layouts. Most button handlers
 * first call CheckLayoutOrItemProperty and return early when the open property editor rejects its
 * data. SetItemAllChildLayout runs after an item in one child layout changes. It copies the change
 * to every other child layout of the same layout (lengths, isNonplu barcode composition, data
 * source, keys, captions and type properties), then rebuilds the tree through RefreshItemTreeEx.
 * It reads the BarcodeProperty flags clearNonplu, makeNonpluF and changeNonpluLength and sets each
 * back to false once its branch has run. The three selection views take turns in layoutViewPanel:
 * opening one removes the other two and docks layoutPreview into panel5, and HideAllSelectLayout
 * puts the item area back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

using neoXPartner.UI.PartnerControl.Layout;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win;
using Infragistics.Win.UltraWinTree;
using Newtonsoft.Json;

namespace neoXPartner
{
    public partial class LayoutControl : UserControl, IUIAppColorSet
    {
        #region 专用过程

        /// <summary>
        /// Picks one property editor in a fixed order of precedence: a visible smallPropertyForm
        /// first; otherwise, when MainUISetting.isLockProperty is set, the first control in
        /// propertyPanel; otherwise a visible propertyForm. If that editor implements
        /// ICheckPropertyData, its CheckData result is returned. The TransPanelList panels are
        /// hidden on success and shown on failure, and the ribbon buttons are reset in both cases.
        /// isShowMsg is passed to CheckData unchanged.
        /// </summary>
        public bool CheckLayoutOrItemProperty(bool isShowMsg = true)
        {
            EncodeTransfer et = myPData.et;
            Layout layout = this.myPData.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();

            // A visible smallPropertyForm takes priority. If its control is null or does not
            // implement ICheckPropertyData, the method falls through to the final return true and
            // never looks at propertyPanel or propertyForm.
            if (smallPropertyForm != null && smallPropertyForm.Visible)
            {
                Control propertyControl = this.smallPropertyForm.GetPropertyControl();
                if (propertyControl != null)
                {
                    ICheckPropertyData chkPropertyData = propertyControl as ICheckPropertyData;
                    if (chkPropertyData != null)
                    {
                        bool re = chkPropertyData.CheckData(isShowMsg);
                        if (re)
                        {
                            TransPanelList.HideAllPanel();
                        }
                        else
                        {
                            TransPanelList.ShowAllPanel();
                        }
                        MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                        return re;
                    }
                }
            }
            else
            {
                // In lock mode the editor is looked up in propertyPanel instead of a floating
                // form, and only Controls[0] is checked; any further controls in the panel are
                // ignored.
                if (MainUISetting.isLockProperty)
                {
                    if (this.propertyPanel.Controls.Count > 0)
                    {
                        Control propertyControl = this.propertyPanel.Controls[0];
                        if (propertyControl != null)
                        {
                            ICheckPropertyData chkPropertyData = propertyControl as ICheckPropertyData;
                            if (chkPropertyData != null)
                            {
                                bool re = chkPropertyData.CheckData(isShowMsg);
                                if (re)
                                {
                                    TransPanelList.HideAllPanel();
                                }
                                else
                                {
                                    TransPanelList.ShowAllPanel();
                                }
                                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                                return re;
                            }
                        }
                    }
                }
                else 
                {
                    // With lock mode off and no visible propertyForm, nothing is checked and the
                    // method ends at the final return true.
                    if (propertyForm != null && propertyForm.Visible)
                    {
                        Control propertyControl = this.propertyForm.GetPropertyControl();
                        if (propertyControl != null)
                        {
                            ICheckPropertyData chkPropertyData = propertyControl as ICheckPropertyData;
                            if (chkPropertyData != null)
                            {
                                bool re = chkPropertyData.CheckData(isShowMsg);
                                if (re)
                                {
                                    TransPanelList.HideAllPanel();
                                }
                                else
                                {
                                    TransPanelList.ShowAllPanel();
                                }
                                MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                                return re;
                            }
                        }
                    }
                }
            }

            // Reached whenever no checkable editor was found, so callers treat "nothing to check"
            // as valid; unlike the branches above, the ribbon buttons are not reset here.
            TransPanelList.HideAllPanel();

            return true;
        }

        /// <summary>
        /// The item's owner chain gives its child layout and that child layout's layout. The method
        /// returns at once when HasMultiChildLayout is false, because there is nothing to propagate
        /// to. Otherwise it runs, in order: the input length and value copy, the barcode section,
        /// the general data-source propagation (skipped when the barcode section reverted an
        /// isNonplu barcode), ChangedAllChildItemId, caption and property cloning for input items,
        /// and finally a tree rebuild. Every loop over layout.childLayouts skips the edited child
        /// layout by comparing cid.
        /// </summary>
        public void SetItemAllChildLayout(LayoutItemBase item)
        {
            EncodeTransfer et = DataCenter.GetET();
            ChildLayout childLayout = item.owner;
            Layout layout = childLayout.owner;

            if (!layout.HasMultiChildLayout()) return;

            // For an input item, each other child layout's item with the same id receives dataLen,
            // printLen, userDefineValue and tag, so that the same input key keeps the same size
            // and value in every child layout.
            if (item.IsDataSourceInput())
            {
                string id = item.itemBase.id;

                foreach (ChildLayout cLayout in layout.childLayouts)
                {
                    if (cLayout.cid == childLayout.cid) continue;
                    
                    cLayout.SetItemDataLen(id, item.itemBase.dataLen,item.itemBase.printLen);
                    cLayout.SetItemUserValueAndTag(id, item.itemBase.userDefineValue,item.itemBase.tag);
                }
            }

            #region 与条码连带关系处理

            // 当前子画面非自动码的关系
            bool isItemAllChildLayout = false;
            
            // Only JAN8 or EAN8 barcodes take part in the isNonplu handling; other barcode types
            // and non-barcode items go straight to the general propagation below.
            BarcodeItem bItem = item as BarcodeItem;
            if (bItem != null)
            {
                if (bItem.item.barType == BarcodeType.JAN8 || bItem.item.barType == BarcodeType.EAN8)
                {
                    if (bItem.item.barcode.isNonplu == true)
                    {
                        // Maps a child layout's cid to the id of the isNonplu barcode found by the
                        // clear step, so the make step below reuses that barcode in that child
                        // layout instead of looking up or copying one.
                        Dictionary<int, string> dicNonpluInputPriceId = new Dictionary<int, string>();
                        #region 取消了非自动码操作
                        // Clear step: in each other child layout, finds the isNonplu barcode
                        // matched by BarcodeProperty.nonpluItems, removes its composite children
                        // through DeleteNonpluChild and records its id. clearNonplu is reset even
                        // when nonpluItems is empty.
                        if (BarcodeProperty.clearNonplu)
                        {
                            if (BarcodeProperty.nonpluItems.Count > 0)
                            {
                                //全子画面
                                foreach (ChildLayout cLayout in layout.childLayouts)
                                {
                                    if (cLayout.cid == childLayout.cid) continue;

                                    BarcodeItem b = cLayout.GetChildLayoutNonpluBarcode(BarcodeProperty.nonpluItems);
                                    if (b != null)
                                    {
                                        cLayout.DeleteNonpluChild(b);
                                        dicNonpluInputPriceId[cLayout.cid] = b.itemBase.id;
                                    }
                                }
                            }
                            BarcodeProperty.clearNonplu = false;
                        }
                        #endregion

                        #region 把现有输入项目制作成非自动码操作
                        // Make step: comList holds the composite children of bItem in the edited
                        // child layout. Each child is copied to the other child layouts, except
                        // input price items tagged lpTag 10002. For those, lpTag is reset to 0 and
                        // only dataLen and printLen are pushed to the item with the same id in
                        // each other child layout.
                        if (BarcodeProperty.makeNonpluF)
                        {
                            List<LayoutItemBase> comList = childLayout.GetComChildrenList(bItem);
                            foreach (LayoutItemBase cItem in comList)
                            {
                                //如果是价格项目，还原一下内容(价格项目自动更新了，现在需要还原一下)
                                if (cItem.lpTag == 10002 && cItem.IsDataSource(DataSource.Input))
                                {
                                    cItem.lpTag = 0;
                                    foreach (ChildLayout cLayout in layout.childLayouts)
                                    {
                                        if (cLayout.cid == childLayout.cid) continue;
                                        LayoutItemBase chileItem = cLayout.items[cItem.itemBase.id];
                                        if (chileItem != null)
                                            cLayout.SetItemDataLen(chileItem.itemBase.id, cItem.itemBase.dataLen, cItem.itemBase.printLen);
                                    }
                                    continue;
                                }
                                
                                childLayout.CopyItemToChildLayout(cItem);
                            }

                            // Chooses the barcode to convert in each other child layout, in this
                            // order: the barcode recorded by the clear step; an existing input
                            // item with bItem's id; or a new copy of bItem that takes a key from
                            // cLayout.keys for its type and is added to cLayout.
                            foreach (ChildLayout cLayout in layout.childLayouts)
                            {
                                if (childLayout.cid == cLayout.cid)
                                    continue;

                                BarcodeItem nonpluBar = null;
                                if (dicNonpluInputPriceId.ContainsKey(cLayout.cid))
                                    nonpluBar = cLayout.items[dicNonpluInputPriceId[cLayout.cid]] as BarcodeItem;
                                else if (cLayout.items[bItem.item.id] != null && cLayout.items[bItem.item.id].IsDataSource(DataSource.Input))
                                    nonpluBar = (BarcodeItem)cLayout.items[bItem.item.id];
                                else
                                {
                                    nonpluBar = (BarcodeItem)bItem.Copy();
                                    nonpluBar.item.id = cLayout.keys.GetItemKey(nonpluBar.item.type);
                                    cLayout.AddItem(nonpluBar, false);
                                }

                                // Turns the chosen barcode into a composite with dataLen 0 and
                                // chains the children by id. For example, comList ids A, B, C give
                                // firstItemKey A, then A.next B and B.next C. comList must be
                                // non-empty because comList[0] is read, and cLayout.items is
                                // indexed by each member id and dereferenced, so every one of
                                // those ids must be present in cLayout.
                                if (nonpluBar != null)
                                {
                                    nonpluBar.item.dataSource = DataSource.Composite;
                                    nonpluBar.item.barcode.isNonplu = true;
                                    nonpluBar.item.dataLen = 0;
                                    nonpluBar.item.comProperty.firstItemKey = comList[0].itemBase.id;

                                    for (int nonpluItemIndex = 0; nonpluItemIndex < comList.Count - 1; nonpluItemIndex++)
                                        cLayout.items[comList[nonpluItemIndex].itemBase.id].itemBase.comProperty.nextItemKey = comList[nonpluItemIndex + 1].itemBase.id;

                                    nonpluBar.item.barcode.isPriceCheck = bItem.item.barcode.isPriceCheck;
                                }
                            }

                            BarcodeProperty.makeNonpluF = false;
                        }
                        #endregion
                        
                        #region 改非自动码长度
                        else if (BarcodeProperty.changeNonpluLength)
                        {
                            // Length-change step. It is an else-if after the make step, so both
                            // never run in the same call. comIds1, the member ids in the edited
                            // child layout, is used to find the matching isNonplu barcode in every
                            // other child layout.
                            List<LayoutItemBase> comList = childLayout.GetComChildrenList(bItem);
                            List<String> comIds1 = childLayout.GetItemsIds(comList);

                            // alreadyChangeFixIds collects source member ids whose counterpart has
                            // a different id. differenceChildLayouts collects the child layouts
                            // whose composites were matched, so the rename loop after this one
                            // touches only those.
                            List<string> alreadyChangeFixIds = new List<string>();
                            List<ChildLayout> differenceChildLayouts = new List<ChildLayout>();
                            foreach (ChildLayout cLayout in layout.childLayouts)
                            {
                                if (cLayout.cid == childLayout.cid) continue;

                                // 找非自动码条码
                                BarcodeItem b = cLayout.GetChildLayoutNonpluBarcode(comIds1);
                                if (b != null)
                                {
                                    List<LayoutItemBase> comList2 = cLayout.GetComChildrenList(b);
                                    // Members are matched by position, so a child layout whose
                                    // composite has a different member count is skipped entirely
                                    // and is also left out of the later rename.
                                    if (comList2.Count != comList.Count) continue;

                                    differenceChildLayouts.Add(cLayout);
                                    // Each member at position i in the other child layout takes
                                    // dataSource, dataLen, printLen and caption from position i in
                                    // the edited one. saveOldPrintLen keeps the member's printLen
                                    // from before this overwrite, for the IncludeTax comparison
                                    // further down.
                                    for (int i = 0; i < comList.Count; i++)
                                    {
                                        LayoutItemBase targetMember = cLayout.items[comList2[i].itemBase.id];
                                        LayoutItemBase sourceMember = comList[i];

                                        if (sourceMember.itemBase.caption == "___p_c___%")  // 检验位跳过处理
                                            continue;

                                        int saveOldPrintLen = targetMember.itemBase.printLen;

                                        targetMember.itemBase.dataSource = sourceMember.itemBase.dataSource;
                                        targetMember.itemBase.dataLen = sourceMember.itemBase.dataLen;
                                        targetMember.itemBase.printLen = sourceMember.itemBase.printLen;
                                        targetMember.itemBase.caption = sourceMember.itemBase.caption;

                                        // A differing id is not renamed here. It is recorded so
                                        // that, after every child layout has been updated, both
                                        // sides can be given one fresh shared key.
                                        if (targetMember.itemBase.id != sourceMember.itemBase.id)  // 改键名
                                        {
                                            alreadyChangeFixIds.Add(sourceMember.itemBase.id);
                                        }

                                        // A price member is re-measured with MakeSize and the
                                        // child layout's item groups are resized. Then the price
                                        // items linked to it through tax.inputPriceId are updated
                                        // according to its tax type.
                                        PriceItem pBar = targetMember as PriceItem;
                                        if (pBar != null)
                                        {
                                            pBar.MakeSize(et);
                                            cLayout.ResizeAllItemGroup();

                                            #region 同时修改含税价格
                                            // For an IncludeTax member, every price item linked to
                                            // it with a tax type other than None gets printLen
                                            // equal to the member's new dataLen. Every price item
                                            // in the child layout is re-measured, linked or not.
                                            // The loop walks a ToList snapshot.
                                            if (pBar.item.tax.type == PriceType.IncludeTax)
                                            {
                                                List<LayoutItemBase> items2 = cLayout.items.ToList<LayoutItemBase>();
                                                foreach (LayoutItemBase layoutItem in items2)
                                                {
                                                    if (layoutItem is PriceItem)
                                                    {
                                                        PriceItem pBar2 = layoutItem as PriceItem;

                                                        if (pBar2.item.tax.inputPriceId == pBar.itemBase.id && pBar2.item.tax.type != PriceType.None)
                                                        {
                                                            pBar2.itemBase.printLen = pBar.itemBase.dataLen;
                                                        }
                                                        pBar2.MakeSize(et);
                                                        cLayout.ResizeAllItemGroup();
                                                    }
                                                }
                                            }
                                            #endregion

                                            #region 同时修改本体、含税价格的显示长度
                                            // For a WithoutTax member, a linked Tax item's
                                            // printLen becomes the new dataLen. A linked
                                            // IncludeTax item keeps its offset: with old printLen
                                            // 5 and new dataLen 6, an IncludeTax item whose
                                            // printLen was 5 becomes 6, and one whose printLen was
                                            // 6 (one wider) becomes 7.
                                            if (pBar.item.tax.type == PriceType.WithoutTax)
                                            {
                                                List<LayoutItemBase> items2 = cLayout.items.ToList<LayoutItemBase>();
                                                foreach (LayoutItemBase layoutItem in items2)
                                                {
                                                    if (layoutItem is PriceItem)
                                                    {
                                                        PriceItem pBar2 = layoutItem as PriceItem;

                                                        //处理含税价格的显示长度
                                                        if (pBar2.item.tax.inputPriceId == pBar.itemBase.id 
                                                            && pBar2.item.tax.type == PriceType.Tax)
                                                        {
                                                            pBar2.itemBase.printLen = pBar.itemBase.dataLen;
                                                        }
                                                        
                                                        //处理本体的显示长度
                                                        if (pBar2.item.tax.inputPriceId == pBar.itemBase.id
                                                            && pBar2.item.tax.type == PriceType.IncludeTax)
                                                        {
                                                            if (pBar2.itemBase.printLen == saveOldPrintLen)
                                                            {
                                                                pBar2.itemBase.printLen = pBar.itemBase.dataLen;
                                                            }
                                                            else
                                                            {
                                                                pBar2.itemBase.printLen = pBar.itemBase.dataLen + 1;
                                                            }
                                                        }
                                                        
                                                        pBar2.MakeSize(et);
                                                        cLayout.ResizeAllItemGroup();
                                                    }
                                                }
                                            }
                                            #endregion
                                        }
                                    }
                                }
                            }

                            // For each recorded position, gets one empty key from the layout and
                            // applies it to the edited child layout's member and to the member at
                            // the same position in each matched child layout. The barcode is
                            // looked up again with comIds1.
                            for (int i = 0; i < comList.Count; i++)
                            {
                                if (alreadyChangeFixIds.Contains(comList[i].itemBase.id))
                                {
                                    string newKey = layout.GetAEmptyKey(comList[i].itemBase.type);

                                    childLayout.ChangeItemId(comList[i].itemBase.id, newKey);
                                    foreach (ChildLayout cLayout in differenceChildLayouts)
                                    {
                                        BarcodeItem b = cLayout.GetChildLayoutNonpluBarcode(comIds1);
                                        if (b != null)
                                        {
                                            List<LayoutItemBase> comList2 = cLayout.GetComChildrenList(b);
                                            cLayout.ChangeItemId(comList2[i].itemBase.id, newKey);
                                        }
                                    }
                                }
                            }
                            BarcodeProperty.changeNonpluLength = false;
                        }
                        #endregion

                        // Runs after the clear, make or length-change step (including when none of
                        // them ran), whenever bItem is an isNonplu barcode.
                        childLayout.CloneAllInputCaptionToChildLayout();
                    }
                    else
                    {
                        #region 让一个非自动码变回普通码
                        // bItem is no longer isNonplu. In each other child layout, the barcode
                        // matched by nonpluItems loses its composite children (DeleteNonpluChild
                        // with true) and its isNonplu flag. If bItem is an input, the barcode
                        // copies bItem's dataSource, dataLen and caption, and its id is recorded.
                        // Otherwise it becomes Fix data with a zero-filled string of its printLen
                        // (printLen 8 gives "00000000").
                        if (BarcodeProperty.nonpluItems.Count > 0)
                        {
                            bool changeId = false;
                            Dictionary<int, string> dicNonpluInputPriceId = new Dictionary<int, string>();
                            
                            //全子画面
                            foreach (ChildLayout cLayout in layout.childLayouts)
                            {
                                if (cLayout.cid == childLayout.cid) continue;

                                BarcodeItem b = cLayout.GetChildLayoutNonpluBarcode(BarcodeProperty.nonpluItems);
                                if (b != null)
                                {
                                    cLayout.DeleteNonpluChild(b,true);

                                    if (bItem.IsDataSource(DataSource.Input))
                                    {
                                        b.item.dataSource = bItem.item.dataSource;
                                        b.item.dataLen = bItem.item.dataLen;
                                        b.item.caption = bItem.item.caption;

                                        if (b.item.id != bItem.item.id)
                                            changeId = true;

                                        dicNonpluInputPriceId[cLayout.cid] = b.item.id;
                                    }
                                    else
                                    {
                                        b.item.dataSource = DataSource.Fix;
                                        b.item.fixDataNo = cLayout.AddAFixData(new string('0',b.item.printLen));
                                    }

                                    b.item.barcode.isNonplu = false;
                                    // Setting this stops the general data-source propagation below
                                    // from running for this edit, because the barcode in each
                                    // affected child layout has already been set here.
                                    isItemAllChildLayout = true;
                                }
                            }

                            // At least one reverted barcode had an id different from bItem. bItem
                            // and every recorded barcode are therefore renamed to one new empty
                            // key, so all child layouts share a single key for it.
                            if (changeId)
                            {
                                string newKey = layout.GetAEmptyKey(bItem.item.type);

                                string old = bItem.itemBase.id;

                                childLayout.ChangeItemId(old, newKey);

                                bItem.item.id = newKey;


                                foreach (ChildLayout cLayout in layout.childLayouts)
                                {
                                    if (cLayout.cid == childLayout.cid) continue;
                                    if (dicNonpluInputPriceId.ContainsKey(cLayout.cid))
                                    {
                                        string oldBarInputPriceId = dicNonpluInputPriceId[cLayout.cid];
                                        LayoutItemBase cItem = cLayout.items[oldBarInputPriceId];
                                        cLayout.ChangeItemId(oldBarInputPriceId, newKey);
                                        cItem.itemBase.id = newKey;
                                    }
                                }
                            }
                        }
                        #endregion
                    }
                }
            }

            #endregion

            #region 处理子画面的其它连带关系
            // General propagation, chosen by comparing the item with the static
            // LayoutItemBase.oldDataSource. Input now, with the Input bit clear in oldDataSource:
            // the item newly became an input. Still an input but with a different data source:
            // only the data source is copied. No longer an input: the same id in other child
            // layouts is made Fix.
            if (!isItemAllChildLayout)
            {
                if (item.IsDataSourceInput() && ((LayoutItemBase.oldDataSource & DataSource.Input) == 0))
                {
                    // The new input belongs to an isNonplu barcode's composite. The owning barcode
                    // is found by scanning the edited child layout's isNonplu barcodes for one
                    // whose composite children contain the item.
                    if (childLayout.IsNonpluChild(item))
                    {
                        if (layout.HasMultiChildLayout())
                        {
                            List<LayoutItemBase> listItem = childLayout.items.ToList<LayoutItemBase>();
                            BarcodeItem b = null;
                            foreach (LayoutItemBase cItem in listItem)
                            {
                                BarcodeItem bItem1 = cItem as BarcodeItem;
                                if (bItem1 != null)
                                {
                                    if (bItem1.item.barcode.isNonplu)
                                    {
                                        List<LayoutItemBase> comChildren1 = childLayout.GetComChildrenList(bItem1);
                                        if (ChildLayout.ContainsItem(comChildren1, item))
                                        {
                                            b = bItem1;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (b != null)
                            {
                                // The item gets a fresh key before its position is searched, so
                                // the loop below compares against newKey. Counterparts in other
                                // child layouts are renamed to the same key.
                                string oldKey = item.itemBase.id;
                                string newKey = layout.GetAEmptyKey(item.itemBase.type);
                                childLayout.ChangeItemId(oldKey, newKey);

                                item.itemBase.id = newKey;

                                List<LayoutItemBase> comList = childLayout.GetComChildrenList(b);
                                int bIndex = -1;
                                for (int i = 0; i < comList.Count; i++)
                                {
                                    if (comList[i].itemBase.id == item.itemBase.id)
                                    {
                                        bIndex = i;
                                        break;
                                    }
                                }

                                if (bIndex >= 0)
                                {
                                    foreach (ChildLayout cLayout in layout.childLayouts)
                                    {
                                        if (cLayout.cid == childLayout.cid) continue;

                                        // The counterpart at bIndex is updated in place and
                                        // renamed only when the matched composite has the same
                                        // member count and the counterpart exists, is not an input
                                        // and has the same printLen. In every other case the item
                                        // is pasted into that child layout instead.
                                        bool isPaste = false;
                                        BarcodeItem b2 = cLayout.GetChildLayoutNonpluBarcode(childLayout.GetNonpluBarcodeAllItem(b));

                                        if (b2 == null)
                                            isPaste = true;
                                        else
                                        {
                                            List<string> nonpluItems = cLayout.GetItemsIds(cLayout.GetComChildrenList(b2));
                                            if (nonpluItems.Count != comList.Count)
                                                isPaste = true;
                                            else
                                            {
                                                LayoutItemBase cItem = cLayout.items[nonpluItems[bIndex]];

                                                if (cItem == null || cItem.IsDataSource(DataSource.Input) || cItem.itemBase.printLen != item.itemBase.printLen)
                                                    isPaste = true;
                                                else
                                                {
                                                    cItem.itemBase.dataSource = item.itemBase.dataSource;
                                                    cItem.itemBase.dataLen = item.itemBase.dataLen;
                                                    cItem.itemBase.printLen = item.itemBase.printLen;
                                                    cItem.itemBase.caption = item.itemBase.caption;

                                                    string oldKey2 = cItem.itemBase.id;
                                                    string newKey2 = newKey;
                                                    cLayout.ChangeItemId(oldKey2, newKey2);
                                                }
                                            }
                                        }

                                        if (isPaste)
                                        {
                                            cLayout.PasteItemFromChildLayout(item);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An input that is not part of an isNonplu composite is copied as a whole
                        // to the other child layouts.
                        if (layout.HasMultiChildLayout())
                        {
                            childLayout.CopyItemToChildLayout(item);
                        }
                    }
                }
                else if (item.IsDataSourceInput())
                {
                    // Only a real change of data source is propagated; re-saving an input without
                    // changing its source copies nothing here.
                    if (item.itemBase.dataSource != LayoutItemBase.oldDataSource)                  
                        childLayout.CopyItemDataSourceToChildLayout(item);
                }
                else
                {
                    childLayout.MakeChildLayoutInputItemToFix(item.itemBase.id);
                }
            }
            #endregion

            #region 子画面项目自动成长键名

            //键名成长
            List<LayoutItemBase> changedItems = null;
            // Runs on every call, after whichever propagation branch above was taken.
            Dictionary<string, string> dic = childLayout.ChangedAllChildItemId(out changedItems);

            #endregion

            #region 各个子画面输入项目的标题自动同步
            // Only input items have their caption and type-specific properties cloned. Each Clone
            // call is given the item whatever its type.
            if (item.IsDataSourceInput())
            {
                childLayout.CloneItemCaption(item.itemBase.id, item.itemBase.caption);

                childLayout.CloneTextProperty(item);
                childLayout.CloneBarcodeProperty(item);
                childLayout.CloneDateTimeProperty(item);
                childLayout.ClonePriceProperty(item);
                childLayout.CloneCounterProperty(item);
            }
            #endregion

            // The tree is rebuilt from the edited child layout, not from whatever child layout is
            // current.
            RefreshItemTreeEx(childLayout);
        }

        public void ClearItemTreeSelected()
        {
            this.itemTree.ClearSelectedItems();
        }

        public void SelectItemTree(LayoutItemBase item)
        {
            if (itemTree == null) return;
            this.itemTree.SelectItem(item);
        }

        public void RefreshItemTree(ChildLayout clyt)
        {
            if (itemTree == null) return;
            this.itemTree.RefreshItems(clyt);
        }
        
        /// <summary>
        /// Works on a snapshot of the child layout's items. Items whose caption starts with "~~" or
        /// "__" are left out of the tree, as are, in a disc layout, DiscountItems for which
        /// IsDiscountHideInputItem is true. The list is walked backwards so that RemoveAt does not
        /// shift entries that have not yet been visited.
        /// </summary>
        public void RefreshItemTreeEx(ChildLayout clyt)
        {
            if (itemTree == null) return;

            List<LayoutItemBase> items = clyt.items.ToList<LayoutItemBase>();

            for (int i = items.Count - 1; i >= 0; i--)
            {
                LayoutItemBase loopItem = items[i];

                if (loopItem.itemBase.caption.IndexOf("~~") == 0 || loopItem.itemBase.caption.IndexOf("__") == 0
                    || (clyt.owner.IsDiscLayout() && (loopItem as DiscountItem) != null && (loopItem as DiscountItem).IsDiscountHideInputItem()))
                {
                    items.RemoveAt(i);
                }
            }

            items.ForEach(item =>
            {
                if (itemTree == null) return;

                // Only items without a node of the same key get one; existing nodes are not
                // refreshed, which ResetItemNode or RefreshItemTree do instead. nodeDBClick is
                // cleared before a node is added.
                if (itemTree.GetItemNodes().Find(n => n.key == item.itemBase.id) == null)
                {
                    if (itemTree.nodeDBClick)
                        itemTree.nodeDBClick = false;
                    if (item.itemBase.caption.IndexOf("__%") == 0)
                    {
                        //java neoXPartner 保留输入检查左右两侧的项目添加
                        if (MainForm.bJavaModKind)
                        {
                            if (!(item is CounterItem) &&
                                item.itemBase.caption != "__%digitOfCheckStart_input__%" && item.itemBase.caption != "__%digitOfCheckEnd_input__%")
                            {
                                item.itemBase.caption = "__0";
                            }
                        }
                        else
                        {
                            //C# neoXPartner
                            item.itemBase.caption = "__0";
                        }
                    }

                    if (item.itemBase.caption.IndexOf("~~0") == 0)
                    {
                        if (item.itemBase.caption.LastIndexOf("~~0~~") > 0)
                        {
                            item.itemBase.caption = item.itemBase.caption.Substring(item.itemBase.caption.LastIndexOf("~~0~~")+5);
                        }
                        else
                        {
                            item.itemBase.caption = "__0";
                        }
                    }

                    this.itemTree.SetItem(clyt, item);
                }
            });

            // Nodes are removed only when their key is missing from clyt.items itself, not from
            // the filtered list, so a hidden item that already has a node keeps it.
            List<ItemTreeNode> nodes = itemTree.GetItemNodes();
            for (int i = 0; i < nodes.Count; i++)
            {
                ItemTreeNode node = nodes[i];
                if (!clyt.items.Contains(node.key))
                {
                    itemTree.DeleteNode(node.key);
                }
            }

            itemTree.RefreshItemsExpand();
        }

        public void RePaintItemTree()
        {
            this.itemTree.Refresh();
        }

        /// <summary>
        /// Sets the node for one item directly, without the caption and discount filtering that
        /// RefreshItemTreeEx applies.
        /// </summary>
        public void ResetItemNode(ChildLayout clyt, LayoutItemBase item)
        {
            itemTree.SetItem(clyt, item);
        }

        #endregion

        #region 事件

        /// <summary>
        /// The dialog edits a copy of itemsViewOp, so cancelling leaves the child layout untouched.
        /// Only an OK with changed options stores a further copy, recomputes the items in use,
        /// refreshes the tree and records an undo step.
        /// </summary>
        private void itemFindButton_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutOrItemProperty(true)) return;

            ChildLayout clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();
            using SelectItemViewForm form = new SelectItemViewForm();
            form.clyt = clyt;
            form.option = clyt.itemsViewOp.Copy();
            if (form.ShowDialog() == DialogResult.OK)
            {                
                if (!form.option.Equals(clyt.itemsViewOp))
                {
                    clyt.itemsViewOp = form.option.Copy();
                    clyt.itemsViewOp.ResetUseItems(clyt);
                    RefreshItemTree(clyt);

                    MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                }
            }
        }

        /// <summary>
        /// Does nothing more when all items are already shown. Otherwise it switches the view to
        /// all items, adds nodes through RefreshItemTreeEx and records an undo step.
        /// </summary>
        private void itemAllButton_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutOrItemProperty(true)) return;

            itemAllButton.nextFocusControl = itemTree;
            ChildLayout clyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout().GetCurrentChildLayout();

            if (clyt.itemsViewOp.isAllItems) return;

            clyt.itemsViewOp.isAllItems = true;

            RefreshItemTreeEx(clyt);

            MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
        }
        #endregion

        public event EventHandler<ShiftLayoutEventArgs> ShiftLayoutChanged;

        public event EventHandler<ShiftChildLayoutEventArgs> ShiftChildLayoutChanged;

        /// <summary>
        /// Removes whichever selection views are in layoutViewPanel and returns true if at least
        /// one was there. It also takes layoutPreview out of panel5 and shows panel3 again. The
        /// item tree, disc and beef panels are each re-shown independently, according to their own
        /// toggle button.
        /// </summary>
        public bool HideAllSelectLayout()
        {
            panel3.Visible = true;

            bool re = false;
            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutView))
            {
                this.selectLayoutView.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutView);
                re = true;
            }

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutViewSmall))
            {
                this.selectLayoutViewSmall.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutViewSmall);
                re = true;
            }

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutList))
            {
                this.selectLayoutList.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutList);
                re = true;
            }

            this.layoutPreview.Hide();

            // ini_v22 LayoutPreview同时在 panel5,layoutViewPanel两处出现
            if (this.panel5.Controls.Contains(this.layoutPreview))
            {
                this.panel5.Controls.Remove(this.layoutPreview);
            }

            if (this.itemsViewButton.Checked)
            {
                ShowItemTree();
            }
            if (discButton.Checked)
            {
                ShowDiscControl();
            }
            if (beefButton.Checked)
            {
                ShowBeefControl();
            }

            return re;
        }

        /// <summary>
        /// Toggles the large selection view. The current layout id is saved first, so
        /// SelectLayoutByButton can later tell whether the choice changed. Opening the view sizes
        /// it to fill layoutViewPanel, loads its list before showing it, hides panel3 and
        /// itemsPanel, docks layoutPreview into panel5 and removes the other two views. Closing it
        /// restores the panels and takes the preview back out.
        /// </summary>
        private void selectLayoutButton_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutOrItemProperty(true)) return;

            this.oldCurLayoutId = DataCenter.GetData().GetCurrentPartnerData().layoutManager.currentLayoutId;

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutView))
            {
                this.selectLayoutView.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutView);

                panel3.Visible = true;
                itemsPanel.Visible = true;

                // ini_v22 LayoutPreview同时在 panel5,layoutViewPanel两处出现
                if (this.panel5.Controls.Contains(this.layoutPreview))
                {
                    this.panel5.Controls.Remove(this.layoutPreview);
                }
            }
            else
            {
                selectLayoutView.Left = 0;
                selectLayoutView.Top = 0;
                selectLayoutView.Width = layoutViewPanel.Width;
                selectLayoutView.Height = layoutViewPanel.Height;
                selectLayoutView.Dock = DockStyle.Fill;

                selectLayoutView.InitLayoutList();

                this.layoutViewPanel.Controls.Add(selectLayoutView);
                this.selectLayoutView.BringToFront();

                this.selectLayoutView.Show();
                selectLayoutView.SelectCurrentLayout();

                panel3.Visible = false;
                itemsPanel.Visible = false;

                this.panel5.Controls.Add(layoutPreview);
                this.layoutPreview.Dock = DockStyle.Fill;
                this.layoutPreview.BringToFront();

                this.layoutPreview.Show();

                // 防止两个layoutpreview 跳出。

                if (this.layoutViewPanel.Controls.Contains(this.selectLayoutList))
                {
                    this.selectLayoutList.Hide();
                    this.layoutViewPanel.Controls.Remove(this.selectLayoutList);
                }

                if (this.layoutViewPanel.Controls.Contains(this.selectLayoutViewSmall))
                {
                    this.selectLayoutViewSmall.Hide();
                    this.layoutViewPanel.Controls.Remove(this.selectLayoutViewSmall);
                }
            }

            this.ClearExtItemsProperty();
        }

        /// <summary>
        /// Same toggle as selectLayoutButton_Click, for the small selection view; opening it
        /// removes the large view and the list view.
        /// </summary>
        private void selectLayoutViewSmallButton_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutOrItemProperty(true)) return;

            this.oldCurLayoutId = DataCenter.GetData().GetCurrentPartnerData().layoutManager.currentLayoutId;

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutViewSmall))
            {
                this.selectLayoutViewSmall.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutViewSmall);

                panel3.Visible = true;
                itemsPanel.Visible = true;

                // ini_v22 LayoutPreview同时在 panel5,layoutViewPanel两处出现
                if (this.panel5.Controls.Contains(this.layoutPreview))
                {
                    this.panel5.Controls.Remove(this.layoutPreview);
                }
            }
            else
            {
                selectLayoutViewSmall.Left = 0;
                selectLayoutViewSmall.Top = 0;
                selectLayoutViewSmall.Width = layoutViewPanel.Width;
                selectLayoutViewSmall.Height = layoutViewPanel.Height;
                selectLayoutViewSmall.Dock = DockStyle.Fill;

                selectLayoutViewSmall.InitLayoutList();

                this.layoutViewPanel.Controls.Add(selectLayoutViewSmall);
                this.selectLayoutViewSmall.BringToFront();

                this.selectLayoutViewSmall.Show();
                selectLayoutViewSmall.SelectCurrentLayout();

                panel3.Visible = false;
                itemsPanel.Visible = false;

                this.panel5.Controls.Add(layoutPreview);
                this.layoutPreview.Dock = DockStyle.Fill;
                this.layoutPreview.BringToFront();

                this.layoutPreview.Show();

                // 防止两个layoutpreview 跳出。

                if (this.layoutViewPanel.Controls.Contains(this.selectLayoutList))
                {
                    this.selectLayoutList.Hide();
                    this.layoutViewPanel.Controls.Remove(this.selectLayoutList);
                }

                if (this.layoutViewPanel.Controls.Contains(this.selectLayoutView))
                {
                    this.selectLayoutView.Hide();
                    this.layoutViewPanel.Controls.Remove(this.selectLayoutView);
                }
            }

            this.ClearExtItemsProperty();
        }

        /// <summary>
        /// Closes every selection view, then fills the context menu with one entry per layout. Each
        /// entry's Name carries the layout id as text, which Ti_Click parses back. The menu opens
        /// at the clicked button's bottom-right corner, so sender must be a Button.
        /// </summary>
        private void selectLayoutMenuButton_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutOrItemProperty(true)) return;

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutView))
            {
                this.selectLayoutView.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutView);
            }

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutList))
            {
                this.selectLayoutList.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutList);
            }
            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutViewSmall))
            {
                this.selectLayoutViewSmall.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutViewSmall);
            }
            HideAllSelectLayout();

            this.selectLayoutContextMenuStrip.Items.Clear();

            PartnerData pData = myPData;

            LayoutList layoutList = pData.GetLayoutList();

            foreach (Layout layout in layoutList.layouts)
            {
                ToolStripMenuItem ti = new ToolStripMenuItem();
                ti.Text = layout.header.caption;
                ti.Name = layout.header.id.ToString();

                ti.Click += new EventHandler(Ti_Click);

                this.selectLayoutContextMenuStrip.Items.Add(ti);
            }

            Button button = sender as Button;
            System.Drawing.Point p = new System.Drawing.Point(button.Width, button.Height);
            this.selectLayoutContextMenuStrip.Show(button, p);
            this.ClearExtItemsProperty();
        }

        /// <summary>
        /// Undo is recorded and the ribbon is reset only when SelectLayout actually changed the
        /// current layout id. An entry whose Name does not parse as an integer does nothing.
        /// </summary>
        private void Ti_Click(object sender, EventArgs e)
        {
            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();

            ToolStripMenuItem ti = sender as ToolStripMenuItem;

            var layoutKey = ti.Name;

            int layoutId;
            if (int.TryParse(layoutKey, out layoutId))
            {
                int oldLayoutId = pData.layoutManager.currentLayoutId;
                SelectLayout(layoutId);
                if (oldLayoutId != pData.layoutManager.currentLayoutId)
                {
                    MainFormNeoX.GetForm().method.undo.ShiftLayout();
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                }
            }
        }

        /// <summary>
        /// Same toggle as selectLayoutButton_Click, for the list view. InitColumnSize runs before
        /// InitLayoutList when it opens.
        /// </summary>
        private void selectLayoutListButton_Click(object sender, EventArgs e)
        {
            if (!CheckLayoutOrItemProperty(true)) return;

            this.oldCurLayoutId = DataCenter.GetData().GetCurrentPartnerData().layoutManager.currentLayoutId;

            if (this.layoutViewPanel.Controls.Contains(this.selectLayoutList))
            {
                this.selectLayoutList.Hide();
                this.layoutViewPanel.Controls.Remove(this.selectLayoutList);

                panel3.Visible = true;
                itemsPanel.Visible = true;

                // ini_v22 LayoutPreview同时在 panel5,layoutViewPanel两处出现
                if (this.panel5.Controls.Contains(this.layoutPreview))
                {
                    this.panel5.Controls.Remove(this.layoutPreview);
                }
            }
            else
            {
                selectLayoutList.Left = 0;
                selectLayoutList.Top = 0;
                selectLayoutList.Width = layoutViewPanel.Width;
                selectLayoutList.Height = layoutViewPanel.Height;
                selectLayoutList.Dock = DockStyle.Fill;

                selectLayoutList.InitColumnSize();
                selectLayoutList.InitLayoutList();

                this.layoutViewPanel.Controls.Add(selectLayoutList);
                this.selectLayoutList.BringToFront();

                this.selectLayoutList.Show();
                selectLayoutList.SelectCurrentLayout();

                panel3.Visible = false;
                itemsPanel.Visible = false;

                this.panel5.Controls.Add(layoutPreview);
                this.layoutPreview.Dock = DockStyle.Fill;
                this.layoutPreview.BringToFront();

                this.layoutPreview.Show();

                // 防止两个layoutpreview 跳出。

                if (this.layoutViewPanel.Controls.Contains(this.selectLayoutView))
                {
                    this.selectLayoutView.Hide();
                    this.layoutViewPanel.Controls.Remove(this.selectLayoutView);
                }

                if (this.layoutViewPanel.Controls.Contains(this.selectLayoutViewSmall))
                {
                    this.selectLayoutViewSmall.Hide();
                    this.layoutViewPanel.Controls.Remove(this.selectLayoutViewSmall);
                }
            }

            this.ClearExtItemsProperty();
        }

        /// <summary>
        /// The change test uses oldCurLayoutId, saved when a selection view was opened, rather than
        /// the id just before this call. The views are closed even when key does not parse.
        /// </summary>
        public void SelectLayoutByButton(string key)
        {
            PartnerData pData = DataCenter.GetData().GetCurrentPartnerData();

            int layoutId;
            if (int.TryParse(key, out layoutId))
            {
                SelectLayout(layoutId);
                if (this.oldCurLayoutId != pData.layoutManager.currentLayoutId)
                {
                    MainFormNeoX.GetForm().method.undo.ShiftLayout();
                    MainFormNeoX.GetForm().ResetRibbonToolBarButton();
                }
            }
            HideAllSelectLayout();
        }

        //设置layoutList左上角pictureBox的照片
        public void SetLayoutPrevew(Image layoutImg)
        {
            layoutPreview.SetLayoutImage(layoutImg);
        }
    }
}
