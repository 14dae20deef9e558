/*
 * Builds and maintains the input items of a discount layout. InitDiscountInputItemAndPreset first
 * moves any item sitting on one of the reserved ids %000 to %014 onto an id supplied by the
 * caller, using ChangeItemId. It then creates fresh input DiscountItems on those ids, sizes them
 * from the layout's printed user-number and outgoing-barcode items, and adds each one as a column
 * of the layout's preset. ChangeItemId renames one item and rewrites every reference to its old id
 * across the header, the preset, the other items, the shared formulas table, free-size and
 * free-barcode data and date-time colors, with ReplaceItemInFormula rewriting parsed formulas.
 * InitDiscoutInputItemToLog binds hidden input items to log field numbers, and the font-info
 * methods group the fonts that items use by font number.
 */
using Infragistics.Win;
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// The fifteen id parameters are the targets for the items currently on %000 to %014, in
        /// that order. Items are looked up by id, so each existing placeholder item has to move out
        /// before a new item can take the placeholder id. %001 to %010 are recreated here (%001 and
        /// %002 only when the layout has a user-number item). %011 to %014 are recreated only when
        /// the outgoing barcode reports a length for them, and %000 is only moved and never
        /// recreated.
        /// </summary>
        public void InitDiscountInputItemAndPreset(
            EncodeTransfer et,
            string noUseId, string userId, string managerId, string manulOldBarcodeId, string scannerOldBarcodeId, string oldBarcodeTypeId, string discTypeId, string discDataId, string oldPriceId, string newBarcodeId, string newPriceId, string termId, string termFlagId, string inherit1Id, string inherit2Id)
        {
            // Nothing is renamed or created unless this is a discount layout and
            // EnableInitDiscountInputItemAndPreset allows it, so a rejected call leaves the layout
            // untouched.
            if (!owner.IsDiscLayout()) return;
            if (!EnableInitDiscountInputItemAndPreset()) return;
            // The preset is keyed by the owning layout's header id, and every new item below is
            // appended to it as a column, with its id as the column name and its caption as the
            // column title.
            Preset preset = owner.owner.owner.presetManager.GetPreset(owner.header.id);
            // The item on %000 is moved to noUseId and nothing takes its place, so after this call
            // no item uses %000 unless one is added elsewhere.
            ChangeItemId("%000", noUseId);
            LayoutItemBase item = null;
            DiscountItem discItem = null;
            // The code treats a null lookup as a missing item. ChangeItemId also returns early in
            // that case, so a layout without %001 simply skips the rename.
            item = items["%001"];
            if (item != null)
            {
                // The rename must happen before the new %001 is added below, because the items
                // collection and the keys index are both keyed by id and would otherwise hold two
                // items under %001.
                ChangeItemId("%001", userId);
            }
            // The user-number input exists only when the layout already has a DiscountItem of type
            // UserNo. The same check gates the manager item below, so the two are either both
            // created or both skipped.
            if (HasDiscUserItem())
            {
                discItem = new DiscountItem();
                discItem.item.type = DiscountItemType.Input;
                discItem.Init();
                discItem.item.id = "%001";
                discItem.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.UserNo);
                discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                // The input is as long as the printed user-number item, or 7 when no such printed
                // item is found (see GetDiscountUserNoLen), and the print length always copies the
                // data length.
                discItem.item.dataLen = GetDiscountUserNoLen();
                discItem.item.printLen = discItem.item.dataLen;
                discItem.item.dataSource = DataSource.Input;
                discItem.item.printProperty.rotate = ItemRotate.Rotate0;
                discItem.item.printProperty.isPrintOut = false;
                // Only the user and manager items copy their computed width into align.width,
                // narrowed to short. The barcode, type, data and price items below leave align
                // untouched.
                discItem.align.width = (short)discItem.width;
                AddItem(discItem, false);
                discItem.Make(et);
                discItem.MakeSize(et);
                // The manager flag is set after Make and MakeSize and is the only setting that
                // differs between %001 and %002 apart from caption and id: false marks the user
                // entry, true the manager entry.
                discItem.user.user.isManager = false;
                preset.AddColumn(discItem.item.id, discItem.item.caption);
            }

            item = items["%002"];
            if (item != null)
            {
                ChangeItemId("%002", managerId);
            }
            // This is the same check as before the %001 item. The item just added there is created
            // with type Input, so it is not counted as a UserNo item here.
            if (HasDiscUserItem())
            {
                discItem = new DiscountItem();
                discItem.item.type = DiscountItemType.Input;
                discItem.Init();
                discItem.item.id = "%002";
                discItem.item.caption = GetCaption(ItemType.Discount, "ManagerNo", DiscountItemType.None);
                discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                discItem.item.dataLen = GetDiscountUserNoLen();
                discItem.item.printLen = discItem.item.dataLen;
                discItem.item.dataSource = DataSource.Input;
                discItem.item.printProperty.rotate = ItemRotate.Rotate0;
                discItem.item.printProperty.isPrintOut = false;
                discItem.align.width = (short)discItem.width;
                AddItem(discItem, false);
                discItem.Make(et);
                discItem.MakeSize(et);
                discItem.user.user.isManager = true;
                preset.AddColumn(discItem.item.id, discItem.item.caption);
            }


            item = items["%003"];
            if (item != null)
            {
                ChangeItemId("%003", manulOldBarcodeId);
            }
            // The manual old-barcode item is always created, with a fixed length of 13 characters
            // whatever the layout's barcode looks like.
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%003";
            discItem.item.caption = GetCaption(ItemType.Discount, "oldBarcode", DiscountItemType.None);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = 13;
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);

            item = items["%004"];
            if (item != null)
            {
                ChangeItemId("%004", scannerOldBarcodeId);
            }
            // The scanner old-barcode item shares the same caption key as %003 but takes its
            // length from the printed outgoing barcode. When the layout has no such barcode,
            // GetDiscOutBarcodeLen returns 0 and the item is created with dataLen 0.
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%004";
            discItem.item.caption = GetCaption(ItemType.Discount, "oldBarcode", DiscountItemType.None);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = GetDiscOutBarcodeLen();
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);


            item = items["%005"];
            if (item != null)
            {
                ChangeItemId("%005", oldBarcodeTypeId);
            }
            // Old barcode type and discount type (%006 below) are both single-character inputs.
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%005";
            discItem.item.caption = GetCaption(ItemType.Discount, "OldBarcodeType", DiscountItemType.None);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = 1;
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);

            item = items["%006"];
            if (item != null)
            {
                ChangeItemId("%006", discTypeId);
            }
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%006";
            discItem.item.caption = GetCaption(ItemType.Discount, "DiscType", DiscountItemType.None);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = 1;
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);


            item = items["%007"];
            if (item != null)
            {
                ChangeItemId("%007", discDataId);
            }
            // The discount data, old price and new price inputs (%007, %008, %010) all take the
            // layout's discountPriceLen, so changing that value resizes all three at once.
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%007";
            discItem.item.caption = GetCaption(ItemType.Discount, "DiscData", DiscountItemType.None);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = owner.discount.discountPriceLen;
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);

            item = items["%008"];
            if (item != null)
            {
                ChangeItemId("%008", oldPriceId);
            }
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%008";
            discItem.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.OldPrice);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = owner.discount.discountPriceLen;
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);


            item = items["%009"];
            if (item != null)
            {
                ChangeItemId("%009", newBarcodeId);
            }
            // The new-barcode input matches the printed outgoing barcode's print length, the same
            // rule as %004.
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%009";
            discItem.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.Barcode);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = GetDiscOutBarcodeLen();
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);


            item = items["%010"];
            if (item != null)
            {
                ChangeItemId("%010", newPriceId);
            }
            discItem = new DiscountItem();
            discItem.item.type = DiscountItemType.Input;
            discItem.Init();
            discItem.item.id = "%010";
            discItem.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
            discItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
            discItem.item.dataLen = owner.discount.discountPriceLen;
            discItem.item.printLen = discItem.item.dataLen;
            discItem.item.dataSource = DataSource.Input;
            discItem.item.printProperty.rotate = ItemRotate.Rotate0;
            discItem.item.printProperty.isPrintOut = false;
            AddItem(discItem, false);
            discItem.Make(et);
            discItem.MakeSize(et);
            preset.AddColumn(discItem.item.id, discItem.item.caption);

            // %011 to %014 are only moved out of the way here. Whether they are recreated depends
            // on the outgoing barcode's term, term-flag and inherit lengths, checked in the block
            // below.
            item = items["%011"];
            if (item != null)
            {
                ChangeItemId("%011", termId);
            }
            item = items["%012"];
            if (item != null)
            {
                ChangeItemId("%012", termFlagId);
            }
            item = items["%013"];
            if (item != null)
            {
                ChangeItemId("%013", inherit1Id);
            }
            item = items["%014"];
            if (item != null)
            {
                ChangeItemId("%014", inherit2Id);
            }
            {
                // Without a printed outgoing barcode the method ends here. The term, flag and
                // inherit items are then not created, and the inherit items named by the barcode
                // are not deleted.
                DiscountItem discBarcode = GetDiscOutBarcode();
                if (discBarcode == null) return;
                // A term input is created only for a positive length. A zero or negative length
                // from GetTermDataLen leaves %011 absent.
                int dataLen = discBarcode.outBarcode.GetTermDataLen();
                if (dataLen > 0)
                {
                    DiscountItem discNewItem = new DiscountItem();
                    discNewItem.item.type = DiscountItemType.Input;
                    discNewItem.Init();
                    discNewItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    discNewItem.item.caption = PartnerRes.DiscTerm;
                    discNewItem.item.id = "%011";
                    discNewItem.item.dataLen = dataLen;
                    discNewItem.item.printLen = dataLen;
                    discNewItem.item.dataSource = DataSource.Input;
                    discNewItem.item.printProperty.rotate = ItemRotate.Rotate0;
                    discNewItem.item.printProperty.isPrintOut = false;
                    AddItem(discNewItem, false);
                    discNewItem.Make(et);
                    discNewItem.MakeSize(et);
                    preset.AddColumn(discNewItem.item.id, discNewItem.item.caption);
                }

                // The term-flag input follows the same rule as the term input, with %012 and its
                // own length.
                dataLen = discBarcode.outBarcode.GetTermFlagDataLen();
                if (dataLen > 0)
                {
                    DiscountItem discNewItem = new DiscountItem();
                    discNewItem.item.type = DiscountItemType.Input;
                    discNewItem.Init();
                    discNewItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    discNewItem.item.caption = PartnerRes.DiscTermFlag;
                    discNewItem.item.id = "%012";
                    discNewItem.item.dataLen = dataLen;
                    discNewItem.item.printLen = dataLen;
                    discNewItem.item.dataSource = DataSource.Input;
                    discNewItem.item.printProperty.rotate = ItemRotate.Rotate0;
                    discNewItem.item.printProperty.isPrintOut = false;
                    AddItem(discNewItem, false);
                    discNewItem.Make(et);
                    discNewItem.MakeSize(et);
                    preset.AddColumn(discNewItem.item.id, discNewItem.item.caption);
                }

                // When the barcode reports no inherit length, the length of the item named by
                // inheritID1 is used instead. For example, GetInherit1DataLen returns 0 and
                // inheritID1 names an item with printLen 6, so %013 is created with dataLen and
                // printLen 6. If neither source gives a positive length, %013 is not created.
                dataLen = discBarcode.outBarcode.GetInherit1DataLen();
                if (dataLen <= 0)
                {
                    LayoutItemBase child = items[discBarcode.outBarcode.outBarcode.inheritID1];
                    if (child != null)
                    {
                        dataLen = child.itemBase.printLen;
                    }
                }
                if (dataLen > 0)
                {
                    DiscountItem discNewItem = new DiscountItem();
                    discNewItem.item.type = DiscountItemType.Input;
                    discNewItem.Init();
                    discNewItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    // The two inherit inputs share one resource caption and are told apart only by
                    // the appended digit.
                    discNewItem.item.caption = PartnerRes.DiscInherit + "1";
                    discNewItem.item.id = "%013";
                    discNewItem.item.dataLen = dataLen;
                    discNewItem.item.printLen = dataLen;
                    discNewItem.item.dataSource = DataSource.Input;
                    discNewItem.item.printProperty.rotate = ItemRotate.Rotate0;
                    discNewItem.item.printProperty.isPrintOut = false;
                    AddItem(discNewItem, false);
                    discNewItem.Make(et);
                    discNewItem.MakeSize(et);
                    preset.AddColumn(discNewItem.item.id, discNewItem.item.caption);
                }


                // Inherit 2 repeats the inherit 1 rule with inheritID2 and %014.
                dataLen = discBarcode.outBarcode.GetInherit2DataLen();
                if (dataLen <= 0)
                {
                    LayoutItemBase child = items[discBarcode.outBarcode.outBarcode.inheritID2];
                    if (child != null)
                    {
                        dataLen = child.itemBase.printLen;
                    }
                }
                if (dataLen > 0)
                {
                    DiscountItem discNewItem = new DiscountItem();
                    discNewItem.item.type = DiscountItemType.Input;
                    discNewItem.Init();
                    discNewItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    discNewItem.item.caption = PartnerRes.DiscInherit + "2";
                    discNewItem.item.id = "%014";
                    discNewItem.item.dataLen = dataLen;
                    discNewItem.item.printLen = dataLen;
                    discNewItem.item.dataSource = DataSource.Input;
                    discNewItem.item.printProperty.rotate = ItemRotate.Rotate0;
                    discNewItem.item.printProperty.isPrintOut = false;
                    AddItem(discNewItem, false);
                    discNewItem.Make(et);
                    discNewItem.MakeSize(et);
                    preset.AddColumn(discNewItem.item.id, discNewItem.item.caption);
                }
                // The items named by the inherit ids are deleted only after their print lengths
                // were read above, and the ids are then cleared so the barcode no longer points at
                // them. The new %013 and %014 inputs take their place.
                DeleteItems(new string[] { discBarcode.outBarcode.outBarcode.inheritID1 });
                discBarcode.outBarcode.outBarcode.inheritID1 = "";
                DeleteItems(new string[] { discBarcode.outBarcode.outBarcode.inheritID2 });
                discBarcode.outBarcode.outBarcode.inheritID2 = "";
            }
        }
        /// <summary>
        /// Returns the first DiscountItem of type Barcode that is not a hidden input item, in
        /// collection order, or null when there is none. InitDiscountInputItemAndPreset treats null
        /// as "no outgoing barcode".
        /// </summary>
        private DiscountItem GetDiscOutBarcode()
        {
            foreach (LayoutItemBase item in items)
            {
                if (!item.IsDiscountHideInputItem())
                {
                    DiscountItem discItem = item as DiscountItem;
                    if (discItem != null)
                    {
                        if (discItem.item.type == DiscountItemType.Barcode)
                        {
                            return discItem;
                        }
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Unlike GetDiscOutBarcode, this filters on the data source rather than the hidden-input
        /// check. ForEach cannot stop early, so when several non-input Barcode items exist the last
        /// one's printLen wins. The result is 0 when there are none.
        /// </summary>
        private int GetDiscOutBarcodeLen()
        {
            int ret = 0;
            items.ForEach(item =>
            {
                if (!item.IsDataSourceInput())
                {
                    DiscountItem discItem = item as DiscountItem;
                    if (discItem != null)
                    {
                        if (discItem.item.type == DiscountItemType.Barcode)
                        {
                            ret = discItem.item.printLen;
                        }
                    }
                }
            });
            return ret;
        }
        /// <summary>
        /// True as soon as any DiscountItem of type UserNo is found, whatever its data source.
        /// </summary>
        private bool HasDiscUserItem()
        {
            foreach (LayoutItemBase item in items)
            {
                DiscountItem discItem = item as DiscountItem;
                if (discItem != null)
                {
                    if (discItem.item.type == DiscountItemType.UserNo)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Gives every hidden discount input item a log field number, so its value is written to
        /// the layout's printer log. It does nothing when there is no owner, when the layout is not
        /// a discount layout, when logId is not positive or when the log cannot be found.
        /// </summary>
        public void InitDiscoutInputItemToLog()
        {
            if (owner == null) return;
            if (!owner.IsDiscLayout()) return;
            if (owner.header.logId <= 0) return;
            PrinterLog log = owner.owner.owner.logManager.GetLog(owner.header.logId);
            if (log == null) return;
            foreach (LayoutItemBase item in items)
            {
                // Only hidden input items without a field number yet are handled, so items already
                // bound keep their field and repeated calls do not change them.
                if (!item.IsDiscountHideInputItem()) continue;
                if (item.itemBase.logFieldNo > 0) continue;
                // The item id picks the log type through a fixed table, and ids missing from that
                // table are skipped.
                if (!neoXConst.discount_item_logType.ContainsKey(item.itemBase.id)) continue;
                int logType = neoXConst.discount_item_logType[item.itemBase.id];
                // The first log field whose type matches wins. If none matches, logFieldNo stays
                // at its old value.
                for (int i = 0; i < log.log.fields.Count; i++)
                {
                    neoXLogField field = log.log.fields[i];
                    if (field.logType == logType)
                    {
                        // Field numbers are 1-based, so a match at index 2 stores 3. The cast to
                        // byte means only the first 255 fields can be numbered as intended.
                        item.itemBase.logFieldNo = (byte)(i + 1);
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the print length of the first UserNo discount item whose data source is not
        /// Input. It falls back to 7 when the layout is not a discount layout or no such item
        /// exists, so callers always get a usable length.
        /// </summary>
        private int GetDiscountUserNoLen()
        {
            if (!owner.IsDiscLayout()) return 7;
            foreach (LayoutItemBase item in items)
            {
                DiscountItem discItem = item as DiscountItem;
                if (discItem != null)
                {
                    if (discItem.item.type == DiscountItemType.UserNo)
                    {
                        if (!discItem.IsDataSourceInput())
                        {
                            return item.itemBase.printLen;
                        }
                    }
                }
            }
            return 7;
        }
        /// <summary>
        /// Renames the item on oldId to newId and rewrites every stored reference to oldId that the
        /// layout keeps. It is a no-op when no item has oldId. InitDiscountInputItemAndPreset
        /// relies on it to free the placeholder ids before recreating them.
        /// </summary>
        public void ChangeItemId(string oldId, string newId)
        {
            if (items[oldId] == null) return;
            LayoutItemBase oldItem = items[oldId];
            // ReplaceItemInFormula takes a mapping of old to new ids. This call builds a one-entry
            // map, so each formula is rewritten for this single rename.
            Dictionary<string, string> keyPire = new Dictionary<string, string>();
            keyPire[oldId] = newId;
            if (header.firstItem == oldId)
            {
                header.firstItem = newId;
            }
            if (header.firstShowItem == oldId)
            {
                header.firstShowItem = newId;
            }
            // When the preset has a column under the old id, the column is renamed so the preset
            // keeps matching the item. A missing preset or a missing column is skipped.
            Preset preset = owner.owner.owner.presetManager.GetPreset(owner.header.id);
            if (preset != null)
            {
                if (preset.ContainsColumn(oldId))
                {
                    preset.RenameColumnName(oldId, newId);
                }
            }
            // The loop walks a snapshot list. The items collection itself is modified further
            // down, when the renamed item is removed and added back.
            List<LayoutItemBase> allItems = items.ToList();
            foreach (LayoutItemBase item in allItems)
            {
                // These navigation links (previous, next, next shown, multi-table key and the comm
                // first/next keys) are plain id strings, so each one equal to oldId is replaced
                // directly.
                if (item.itemBase.prevItemId == oldId)
                {
                    item.itemBase.prevItemId = newId;
                }
                if (item.itemBase.nextItemId == oldId)
                {
                    item.itemBase.nextItemId = newId;
                }
                if (item.itemBase.nextShowItem == oldId)
                {
                    item.itemBase.nextShowItem = newId;
                }
                if (item.itemBase.keyItemIdWhenUseMultiTable == oldId)
                {
                    item.itemBase.keyItemIdWhenUseMultiTable = newId;
                }
                if (item.itemBase.comProperty.firstItemKey == oldId)
                {
                    item.itemBase.comProperty.firstItemKey = newId;
                }
                if (item.itemBase.comProperty.nextItemKey == oldId)
                {
                    item.itemBase.comProperty.nextItemKey = newId;
                }
                // The link parent key and the math operand keys are only rewritten for items whose
                // data source is Link or Math, so stale values kept on items of other sources are
                // left as they are.
                if (item.IsDataSource(DataSource.Link))
                {
                    if (item.itemBase.link.parentItemKey == oldId)
                    {
                        item.itemBase.link.parentItemKey = newId;
                    }
                }
                if (item.IsDataSource(DataSource.Math))
                {
                    if (item.itemBase.mathPro.firstItemKey == oldId)
                    {
                        item.itemBase.mathPro.firstItemKey = newId;
                    }
                    if (item.itemBase.mathPro.secondItemKey == oldId)
                    {
                        item.itemBase.mathPro.secondItemKey = newId;
                    }
                }
                TextItem textItem = item as TextItem;
                if (textItem != null)
                {
                    if (textItem.item.linkDateId == oldId)
                    {
                        textItem.item.linkDateId = newId;
                    }
                    if (textItem.item.taxId == oldId)
                    {
                        textItem.item.taxId = newId;
                    }
                    if (textItem.item.fixCDBarId == oldId)
                    {
                        textItem.item.fixCDBarId = newId;
                    }
                    // Number-ring formulas live in the layout's shared formulas table, keyed by
                    // number. The table entry is rewritten, and the item's cached formula string
                    // is refreshed to match, so both stay in step.
                    if (textItem.item.numberRing.type != NumberRingType.None)
                    {
                        if (textItem.item.numberRing.numberRingFormulaNo > 0)
                        {
                            if (formulas.ContainsKey(textItem.item.numberRing.numberRingFormulaNo))
                            {
                                formulas[textItem.item.numberRing.numberRingFormulaNo] = ReplaceItemInFormula(formulas[textItem.item.numberRing.numberRingFormulaNo], keyPire);
                                textItem.formulaNumberRingString = formulas[textItem.item.numberRing.numberRingFormulaNo];
                            }
                        }
                    }
                }
                // Barcode items keep the same number-ring formula pair as text items and are
                // rewritten the same way.
                BarcodeItem barcodeItem = item as BarcodeItem;
                if (barcodeItem != null)
                {
                    if (barcodeItem.item.numberRing.type != NumberRingType.None)
                    {
                        if (barcodeItem.item.numberRing.numberRingFormulaNo > 0)
                        {
                            if (formulas.ContainsKey(barcodeItem.item.numberRing.numberRingFormulaNo))
                            {
                                formulas[barcodeItem.item.numberRing.numberRingFormulaNo] = ReplaceItemInFormula(formulas[barcodeItem.item.numberRing.numberRingFormulaNo], keyPire);
                                barcodeItem.formulaNumberRingString = formulas[barcodeItem.item.numberRing.numberRingFormulaNo];
                            }
                        }
                    }
                }

                PriceItem priceItem = item as PriceItem;
                if (priceItem != null)
                {
                    if (priceItem.item.tax.inputPriceId == oldId)
                    {
                        priceItem.item.tax.inputPriceId = newId;
                    }
                }
                DateTimeItem dateTimeItem = item as DateTimeItem;
                if (dateTimeItem != null)
                {
                    if (dateTimeItem.item.date.hourItem == oldId)
                    {
                        dateTimeItem.item.date.hourItem = newId;
                    }
                }
                DiscountItem discountItem = item as DiscountItem;
                if (discountItem != null)
                {
                    if (discountItem.item.type == DiscountItemType.Barcode)
                    {
                        // The outgoing barcode lists its child item ids in an array. Every slot
                        // equal to oldId is replaced, and the loop does not stop at the first
                        // match.
                        for (int i = 0; i < discountItem.outBarcode.outBarcode.children.Length; i++)
                        {
                            if (discountItem.outBarcode.outBarcode.children[i] == oldId)
                            {
                                discountItem.outBarcode.outBarcode.children[i] = newId;
                            }
                        }
                    }
                }
                // A formula number can be shared by several items. Once its table entry is
                // rewritten, later items read the already-rewritten text, which no longer names
                // oldId.
                if (item.IsDataSource(DataSource.Formula) || item.IsExtendDataSource(DataSource.Formula))
                {
                    if (item.itemBase.formulaNo > 0)
                    {
                        if (formulas.ContainsKey(item.itemBase.formulaNo))
                        {
                            formulas[item.itemBase.formulaNo] = ReplaceItemInFormula(formulas[item.itemBase.formulaNo], keyPire);
                            item.formulaInputString = formulas[item.itemBase.formulaNo];
                        }
                    }
                }
                // The print, temporary input data, temporary input save, input check and filter
                // formulas each use the same pattern: a positive number that is found in the table
                // gets its entry rewritten and the item's cached string refreshed. Zero or unknown
                // numbers are skipped.
                if (item.itemBase.formulaPrintOut > 0)
                {
                    if (formulas.ContainsKey(item.itemBase.formulaPrintOut))
                    {
                        formulas[item.itemBase.formulaPrintOut] = ReplaceItemInFormula(formulas[item.itemBase.formulaPrintOut], keyPire);
                        item.formulaPrintString = formulas[item.itemBase.formulaPrintOut];
                    }
                }
                if (item.itemBase.formulaTempInputData > 0)
                {
                    if (formulas.ContainsKey(item.itemBase.formulaTempInputData))
                    {
                        formulas[item.itemBase.formulaTempInputData] = ReplaceItemInFormula(formulas[item.itemBase.formulaTempInputData], keyPire);
                        item.formulaTempInputDataString = formulas[item.itemBase.formulaTempInputData];
                    }
                }
                if (item.itemBase.formulaTempInputSave > 0)
                {
                    if (formulas.ContainsKey(item.itemBase.formulaTempInputSave))
                    {
                        formulas[item.itemBase.formulaTempInputSave] = ReplaceItemInFormula(formulas[item.itemBase.formulaTempInputSave], keyPire);
                        item.formulaTempInputSaveString = formulas[item.itemBase.formulaTempInputSave];
                    }
                }
                if (item.itemBase.formulaCheckInput > 0)
                {
                    if (formulas.ContainsKey(item.itemBase.formulaCheckInput))
                    {
                        formulas[item.itemBase.formulaCheckInput] = ReplaceItemInFormula(formulas[item.itemBase.formulaCheckInput], keyPire);
                        item.formulaCheckInputString = formulas[item.itemBase.formulaCheckInput];
                    }
                }
                if (item.itemBase.formulaFilter > 0)
                {
                    if (formulas.ContainsKey(item.itemBase.formulaFilter))
                    {
                        formulas[item.itemBase.formulaFilter] = ReplaceItemInFormula(formulas[item.itemBase.formulaFilter], keyPire);
                        item.formulaFilterString = formulas[item.itemBase.formulaFilter];
                    }
                }
            }
            // Free-size and free-barcode data keep their own id references and are updated through
            // their own ChangeItemId.
            freeSize.ChangeItemId(oldId, newId);
            freeBarcode.ChangeItemId(oldId, newId);
            // The header print formula goes through the same rewrite, so it is kept as it is when it
            // cannot be parsed.
            header.printFormula = ReplaceItemInFormula(header.printFormula, keyPire);
            // The item is removed from items and keys before its id changes and added back
            // afterwards. Both collections are looked up by id, so changing the id in place would
            // leave them indexed under the old id. This comes after the formulas are rewritten,
            // because parsing a formula looks up the items it names under their old ids.
            items.Remove(oldItem);
            keys.RemoveItemKey(oldItem);
            oldItem.itemBase.id = newId;
            keys.AddItemKey(oldItem);
            items.Add(oldItem);
            // Date-time color rules refer to up to two items by id, and each is updated on its
            // own.
            foreach (DateTimeColor dateTimeColor in dateTimeColorList)
            {
                if (dateTimeColor.id1 == oldId)
                {
                    dateTimeColor.id1 = newId;
                }
                if (dateTimeColor.id2 == oldId)
                {
                    dateTimeColor.id2 = newId;
                }
            }
        }
        /// <summary>
        /// Parses formula p, replaces every item reference found in keyPire and serializes the
        /// formula again. Only operands and results of type item input data or item print data are
        /// rewritten, so constants that happen to equal an id are left alone.
        /// </summary>
        private string ReplaceItemInFormula(string p, Dictionary<string, string> keyPire)
        {
            try
            {
                string ret = p;
                // Parsing needs the preset group and common number-ring managers of the top-level
                // owner, plus this layout for item lookups.
                Formula fm = Formula.FromFormulaString(p, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);
                if (fm != null)
                {
                    // Both sides of each condition term are checked on their own, so a term
                    // comparing two items can have both sides rewritten.
                    fm.items.ForEach(item =>
                    {
                        if (item.leftType == FormulaItemLeftTypeEnum.ItemInputData || item.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                        {
                            if (keyPire.ContainsKey(item.leftValue))
                            {
                                item.leftValue = keyPire[item.leftValue];
                            }
                        }
                        if (item.rightType == FormulaItemRightTypeEnum.ItemInputData || item.rightType == FormulaItemRightTypeEnum.ItemPrintData)
                        {
                            if (keyPire.ContainsKey(item.rightValue))
                            {
                                item.rightValue = keyPire[item.rightValue];
                            }
                        }
                    });
                    // The true and false results are rewritten under the same rule as the
                    // condition terms, and a missing (null) result is skipped.
                    FormulaResult rst;
                    rst = fm.rstTrue;
                    if (rst != null)
                    {
                        if (rst.type == FormulaResultTypeEnum.ItemInputData || rst.type == FormulaResultTypeEnum.ItemPrintData)
                        {
                            if (keyPire.ContainsKey(rst.value))
                            {
                                rst.value = keyPire[rst.value];
                            }
                        }
                    }
                    rst = fm.rstFalse;
                    if (rst != null)
                    {
                        if (rst.type == FormulaResultTypeEnum.ItemInputData || rst.type == FormulaResultTypeEnum.ItemPrintData)
                        {
                            if (keyPire.ContainsKey(rst.value))
                            {
                                rst.value = keyPire[rst.value];
                            }
                        }
                    }
                    // The formula string is rebuilt from the changed parse tree, so its formatting
                    // follows ToFormulaString rather than the input text.
                    ret = fm.ToFormulaString();
                }
                // This is the formula as given when parsing yields null.
                return ret;
            }
            catch
            {
                // Any failure while parsing or rebuilding also returns the formula as given, so
                // callers store it unchanged.
                return p;
            }
        }

        /// <summary>
        /// Collects the user fonts used by any item in this layout, grouped by font number.
        /// </summary>
        public Dictionary<int, List<neoXItemFont>> GetAllItemUserFontInfo()
        {
            return GetItemUserFontInfo(items.ToList());
        }
        /// <summary>
        /// Runs GetItemFontInfo on the given items and keeps only the font numbers that FontManager
        /// reports as user fonts, together with every use of each font.
        /// </summary>
        public static Dictionary<int, List<neoXItemFont>> GetItemUserFontInfo(List<LayoutItemBase> items)
        {
            Dictionary<int, List<neoXItemFont>> ret = new Dictionary<int, List<neoXItemFont>>();
            Dictionary<int, List<neoXItemFont>> all = GetItemFontInfo(items);
            foreach (KeyValuePair<int, List<neoXItemFont>> kp in all)
            {
                if (FontManager.IsUserFontId(kp.Key))
                {
                    // Keys from GetItemFontInfo come from a dictionary and cannot repeat, so each
                    // font number is copied at most once.
                    if (!ret.ContainsKey(kp.Key))
                    {
                        ret[kp.Key] = kp.Value;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Collects the custom fonts used by any item in this layout, grouped by font number.
        /// </summary>
        public Dictionary<int, List<neoXItemFont>> GetAllItemCustomFontInfo()
        {
            return GetItemCustomFontInfo(items.ToList());
        }
        /// <summary>
        /// Runs the same filter as GetItemUserFontInfo, but keeps the font numbers that FontManager
        /// reports as custom fonts.
        /// </summary>
        public static Dictionary<int, List<neoXItemFont>> GetItemCustomFontInfo(List<LayoutItemBase> items)
        {
            Dictionary<int, List<neoXItemFont>> ret = new Dictionary<int, List<neoXItemFont>>();
            Dictionary<int, List<neoXItemFont>> all = GetItemFontInfo(items);
            foreach (KeyValuePair<int, List<neoXItemFont>> kp in all)
            {
                if (FontManager.IsCustomFontId(kp.Key))
                {
                    if (!ret.ContainsKey(kp.Key))
                    {
                        ret[kp.Key] = kp.Value;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Collects every font used by any item in this layout, grouped by font number.
        /// </summary>
        public Dictionary<int, List<neoXItemFont>> GetAllItemFontInfo()
        {
            return GetItemFontInfo(items.ToList());
        }
        /// <summary>
        /// Maps each font number to a list of the font settings that use it. Each use is added, so
        /// two items sharing font 3 give a list of two entries under key 3. An empty item list
        /// yields an empty map.
        /// </summary>
        public static Dictionary<int, List<neoXItemFont>> GetItemFontInfo(List<LayoutItemBase> items)
        {
            Dictionary<int, List<neoXItemFont>> ret = new Dictionary<int, List<neoXItemFont>>();
            foreach (LayoutItemBase item in items)
            {
                // Any item exposing IMyFont adds its main font. The checks below are independent
                // casts, so one item can add several fonts.
                IMyFont myFont = item as IMyFont;
                if (myFont != null)
                {
                    if (!ret.ContainsKey(myFont.myFont.fontNo))
                    {
                        ret[myFont.myFont.fontNo] = new List<neoXItemFont>();
                    }
                    ret[myFont.myFont.fontNo].Add(myFont.myFont);
                }
                // Price items add their decimal font and their price-mark font on top of any main
                // font.
                PriceItem priceItem = item as PriceItem;
                if (priceItem != null)
                {
                    if (!ret.ContainsKey(priceItem.item.decimalFont.fontNo))
                    {
                        ret[priceItem.item.decimalFont.fontNo] = new List<neoXItemFont>();
                    }
                    ret[priceItem.item.decimalFont.fontNo].Add(priceItem.item.decimalFont);
                    if (!ret.ContainsKey(priceItem.item.pricePro.markFont.fontNo))
                    {
                        ret[priceItem.item.pricePro.markFont.fontNo] = new List<neoXItemFont>();
                    }
                    ret[priceItem.item.pricePro.markFont.fontNo].Add(priceItem.item.pricePro.markFont);
                }
                // Discount items add at most one more font, picked by type: the mark font for
                // OldPrice and NewPrice, the unit font for PriceDisc and PercentDisc. Other types
                // add nothing here.
                DiscountItem discItem = item as DiscountItem;
                if (discItem != null)
                {
                    if (discItem.item.type == DiscountItemType.OldPrice)
                    {
                        if (!ret.ContainsKey(discItem.oldPrice.price.price.markFont.fontNo))
                        {
                            ret[discItem.oldPrice.price.price.markFont.fontNo] = new List<neoXItemFont>();
                        }
                        ret[discItem.oldPrice.price.price.markFont.fontNo].Add(discItem.oldPrice.price.price.markFont);
                    }
                    if (discItem.item.type == DiscountItemType.NewPrice)
                    {
                        if (!ret.ContainsKey(discItem.newPrice.price.price.markFont.fontNo))
                        {
                            ret[discItem.newPrice.price.price.markFont.fontNo] = new List<neoXItemFont>();
                        }
                        ret[discItem.newPrice.price.price.markFont.fontNo].Add(discItem.newPrice.price.price.markFont);
                    }
                    if (discItem.item.type == DiscountItemType.PriceDisc)
                    {
                        if (!ret.ContainsKey(discItem.priceSub.sub.unitFont.fontNo))
                        {
                            ret[discItem.priceSub.sub.unitFont.fontNo] = new List<neoXItemFont>();
                        }
                        ret[discItem.priceSub.sub.unitFont.fontNo].Add(discItem.priceSub.sub.unitFont);
                    }
                    if (discItem.item.type == DiscountItemType.PercentDisc)
                    {
                        if (!ret.ContainsKey(discItem.percentSub.sub.unitFont.fontNo))
                        {
                            ret[discItem.percentSub.sub.unitFont.fontNo] = new List<neoXItemFont>();
                        }
                        ret[discItem.percentSub.sub.unitFont.fontNo].Add(discItem.percentSub.sub.unitFont);
                    }
                }
            }
            return ret;
        }
    }
}
