/*
 * Pastes item groups from the clipboard into this child layout and adapts them to it. The method
 * compares the clipboard's process, label, layout and child GUIDs with this layout's, then turns
 * items whose partners were not copied into fixed data, registers user fonts under new numbers,
 * drops or converts items the target layout type does not take, and asks the user about items
 * whose tables cannot be found. It then shifts the groups away from occupied positions, gives each
 * pasted group and item a new key and records old-to-new item ids in idTrans. That map drives the
 * rekeying of pst and the rewriting of formulas, links, composite chains, multi-table keys and
 * image ids. Finally it recomputes child-wide values such as date colors, nonplu price lengths,
 * tax decimals and user fonts.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win;
using Ionic.Zip;


using System.Linq;

namespace neoXPartner
{
    //子布局类
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        //粘贴群组(粘贴分组或普通分组)
        public void PasteGroup(EncodeTransfer et, out Dictionary<string, string[]> pst, out List<LayoutItemBase> pasteItems)
        {
            // Both out parameters are assigned before the first return, as C# requires. When the
            // clipboard holds no item data, the caller gets an empty pasteItems list and a null
            // pst.
            pasteItems = new List<LayoutItemBase>();
            // The table manager comes from the object three owners up, the same object whose guid
            // pasteSameLabel compares. It is used later to check that table-backed items still
            // find their table and field.
            TableManager tableManager = owner.owner.owner.tableManager;
            pst = null;
            if (!ClipboardData.HasItemPasteData()) return;

            string pasteProcessGuid, pasteLabelGuid, pasteLayoutGuid, pasteChildGuid;
            ClipboardData.GetCopyDataGuids(out pasteProcessGuid, out pasteLabelGuid, out pasteLayoutGuid, out pasteChildGuid);
            // These flags steer the rest of the paste. A different process or label triggers the
            // dependency check below and the image renumbering near the end. pasteSameChild
            // decides whether formulas are always rewritten or only when all the items they use
            // came along. pasteSameLayout decides whether a multi-table key item outside the paste
            // may be kept.
            bool pasteSameProcess = (pasteProcessGuid == PartnerPath.guid);
            bool pasteSameLabel = (pasteLabelGuid == owner.owner.owner.guid.guid);
            bool pasteSameLayout = (pasteLayoutGuid == owner.guid.guid);
            bool pasteSameChild = (pasteChildGuid == guid.guid);

            List<ItemGroup> copyGroups;
            List<PartnerImage> images, mformImages;
            List<CreateFontDataType> fonts;
            // PasteItems fills the copied groups, the pst dictionary, the image and mform image
            // lists and the user font definitions, and is passed et. The steps below consume these
            // lists in order.
            ClipboardData.PasteItems(out copyGroups, out pst, out images, out mformImages, out fonts, et);

            //----------先建立剪切的项目列表
            List<LayoutItemBase> srcItems = new List<LayoutItemBase>();
            // srcItems is the flat list of every item GetAllItems returns for the copied groups.
            // The ContainsItem checks below run against it to decide whether an item's partner
            // travels with the paste.
            foreach (ItemGroup oneGroup in copyGroups)
            {
                List<LayoutItemBase> oneItems = oneGroup.GetAllItems();
                foreach (LayoutItemBase item in oneItems)
                {
                    srcItems.Add(item);
                }
            }
            //----------非同一程序或标签版面间的转换，且项目已设置为表格常数数据库时
            if (!pasteSameProcess || !pasteSameLabel)
            {
                List<LayoutItemBase> newItems = new List<LayoutItemBase>();
                foreach (LayoutItemBase item in srcItems)
                {
                    // This reads whether the item was already Fix before anything is remade,
                    // because Make and MakeItemToFixDataSource below can change its data source.
                    // The saved value later picks between a null tag and the default text.
                    bool isExDataSourceTable = item.IsDataSource(DataSource.Fix);
                    newItems.Add(item);
                    bool isNeedMake = false;

                    // A price item with a tax type depends on its tax input price item. If that
                    // item is not among the copied items, the price item must be remade.
                    PriceItem pri = item as PriceItem;
                    if (pri != null)
                    {
                        if (pri.item.tax.type != PriceType.None)
                        {
                            if (!ContainsItem(srcItems, pri.item.tax.inputPriceId))
                            {
                                isNeedMake = true;
                            }
                        }
                    }
                    // An HRI text item depends on the item named by its link parent key, and a
                    // parent that was not copied marks it for remaking.
                    TextItem txt = item as TextItem;
                    if (txt != null)
                    {
                        if (txt.item.isHri)
                        {
                            if (!ContainsItem(srcItems, txt.item.link.parentItemKey))
                            {
                                isNeedMake = true;
                            }
                        }
                    }
                    BarcodeItem bar = item as BarcodeItem;
                    if (bar != null)
                    {
                        // For a nonplu JAN8 or EAN8 barcode, the loop walks the composite chain
                        // from firstItemKey through each nextItemKey while the current id is in
                        // srcItems. Take a chain A to B to C with only A and B copied: the walk
                        // reaches C and stops because C is absent. The id stays C, so the barcode
                        // is remade. If the walk instead reaches an empty key, the barcode is kept
                        // as it is.
                        if (bar.item.barType == BarcodeType.JAN8 || bar.item.barType == BarcodeType.EAN8)
                        {
                            if (bar.item.barcode.isNonplu)
                            {
                                string id = bar.item.comProperty.firstItemKey;
                                while (id != "" && ContainsItem(srcItems, id))
                                {
                                    foreach (LayoutItemBase item2 in srcItems)
                                    {
                                        if (item2.itemBase.id == id)
                                        {
                                            id = item2.itemBase.comProperty.nextItemKey;
                                            break;
                                        }
                                    }
                                }
                                if (id != "")
                                {
                                    isNeedMake = true;
                                }
                            }
                        }
                    }

                    // A marked item is turned into fixed data. A price item first has PrintLenSubR
                    // applied when IsPrintLenAddR is true. Then Make and MakeItemToFixDataSource
                    // run, and the tag becomes null when the item was already Fix, or its default
                    // text otherwise.
                    if (isNeedMake)
                    {
                        PriceItem pri7 = item as PriceItem;
                        if (pri7 != null)
                        {
                            if (pri7.IsPrintLenAddR())
                            {
                                pri7.PrintLenSubR();
                            }
                        }
                        item.Make(et);
                        MakeItemToFixDataSource(item);
                        item.tagString = (isExDataSourceTable ? null : item.defaultText);
                    }
                    // ClearVoice runs for every copied item in this cross-process or cross-label
                    // branch, whether or not the item was remade.
                    item.ClearVoice();
                }
            }
            //----------粘贴用户字体
            if (fonts.Count > 0)
            {
                // oldFont is collected from srcItems before any font number changes and is keyed
                // by the old user font number. Each newly registered font can then re-point the
                // item fonts that used it. The lookup inside the loop requires the old number of
                // every pasted font to be a key.
                Dictionary<int, List<neoXItemFont>> oldFont = GetItemUserFontInfo(srcItems);
                FontManager fm = owner.owner.owner.fontManager;
                foreach (CreateFontDataType fontdt in fonts)
                {
                    //名称相同，ID相同的则认为是同一个，不再拷贝文件
                    CreateFontDataType oneFontDT = fm.userFontManager.GetFontDataType(fontdt.fontNo);
                    // A font whose number already exists and compares equal counts as the same
                    // font. No file is written for it, and its items keep their font number.
                    if (oneFontDT != null && oneFontDT.Equals(fontdt))
                    {
                        continue;
                    }

                    // Any other font gets a new file name and a new user font number. fontNo is
                    // replaced before WriteToFile is called and undoFontData is cleared. The
                    // file-to-id mapping is set before LoadFont reads the file, and then the
                    // definition joins the user font list.
                    string fontfilename = fm.GetANewFontFileFullName();
                    fontdt.fileName = fontfilename;
                    int oldfontno = fontdt.fontNo;
                    int fontid = fm.GetANewFontId(FontManager.ExtFontTypeEnum.User);
                    fontdt.fontNo = fontid;
                    fontdt.WriteToFile();
                    fontdt.undoFontData = null;

                    FontManager.SetFontFileId(fontfilename, fontid);
                    fm.LoadFont(fontfilename);
                    fm.userFontManager.fonts.Add(fontdt);

                    //更改旧的字体ID
                    foreach (neoXItemFont font in oldFont[oldfontno])
                    {
                        // Item fonts recorded under the old number receive the new number,
                        // narrowed to short. For example, if old font 3 is registered as 12, every
                        // entry listed under 3 becomes 12.
                        font.fontNo = (short)fontid;
                    }
                }
            }
            //----------插入版面尺寸
            PartnerLabel label = GetLabel();
            // The label is copied before rotating, so the label GetLabel returned is not rotated
            // itself. R90 calls RotationLabel once and R270 calls it three times.
            if (rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            else if (rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }
            // maxHeightD is the limit used by the placement loop below. It is the child's own
            // height normally, or the rotated label's heightD when the child is at R90 or R270.
            uint maxHeightD = (uint)GetHeightD();
            if ((rotation == LabelRotation.R270) || (rotation == LabelRotation.R90))
            {
                maxHeightD = label.heightD;
            }
            //----------克隆所有群组列表
            List<ItemGroup> pasteGroup = new List<ItemGroup>(copyGroups);
            //----------如果是自由分格，需改变群组列表
            if (header.isFreeSize)
            {
                // pasteGroup is a new list over the same group objects, and copyGroups itself is
                // not handed on. The free-size and free-barcode handlers may return a reshaped
                // list. For other layouts, every item's isFreeItem flag is cleared instead.
                pasteGroup = freeSize.PasteGroup(pasteGroup);
            }
            else
            {
                if (header.isFreeBarcode)
                {
                    pasteGroup = freeBarcode.PasteGroup(pasteGroup);
                }
                else
                {
                    //非自由分格的同一群组，为自由分格项目置false
                    foreach (ItemGroup grp in pasteGroup)
                    {
                        List<LayoutItemBase> grpItems = grp.GetAllItems();
                        foreach (LayoutItemBase item in grpItems)
                        {
                            item.isFreeItem = false;
                        }
                    }
                }
            }
            //----------有内含税率设置，有全部定额税，不再粘贴
            bool addSpecial = (HasTaxRateItem() || IsUseAllFixTax());
            // Tax special items are left out in two cases. The first is when this child already
            // has a tax rate item or uses all-fixed tax (addSpecial). The second is when the
            // owning layout is a disc, beef, copy or table layout (delDisc).
            bool delDisc = (owner.IsDiscLayout() || owner.IsBeefLayout() || owner.IsCopyLayout() || owner.IsTableLayout());
            SpecialItem taxItem = null;
            FontManager fontManager = owner.owner.owner.fontManager;
            // items0 collects the items that will really be pasted. Every later step works from it
            // rather than from srcItems, including the count check, the id renumbering and the
            // formula rewriting.
            List<LayoutItemBase> items0 = new List<LayoutItemBase>();
            foreach (ItemGroup oneGroup in pasteGroup)
            {
                List<LayoutItemBase> oneItems = oneGroup.GetAllItems();
                foreach (LayoutItemBase item in oneItems)
                {
                    if (addSpecial || delDisc)
                    {
                        SpecialItem spi = item as SpecialItem;
                        if (spi != null && spi.item.specialType == SpecialItemTypeEnum.Tax)
                        {
                            continue;
                        }
                    }
                    items0.Add(item);
                    item.itemBase.caption = owner.GetPasteItemCaption(this, item, et);
                    //自定字体不存在时，使用默认字体
                    IMyFont myFont = item as IMyFont;
                    if (myFont != null)
                    {
                        // Only custom font numbers are checked; built-in ones are left alone. A
                        // custom font the font manager does not hold is replaced, and the size
                        // factors are reset to 1 with it.
                        if (FontManager.IsCustomFontId(myFont.myFont.fontNo))
                        {
                            if (!fontManager.ContainFontId(myFont.myFont.fontNo))
                            {
                                myFont.myFont.fontNo = 1105;
                                myFont.myFont.width = 1;
                                myFont.myFont.height = 1;
                            }
                        }
                    }
                    PriceItem price = item as PriceItem;
                    if (price != null)
                    {
                        // A price item's own decimal font matters only when it has decimal places.
                        // If that font is a custom one the font manager does not hold, the private
                        // decimal font flag is switched off and the font number is left as it is.
                        if ((price.item.decimalBit > 0) && (price.item.decimalPrivateFont))
                        {
                            if (FontManager.IsCustomFontId(price.item.decimalFont.fontNo))
                            {
                                if (!fontManager.ContainFontId(price.item.decimalFont.fontNo))
                                {
                                    price.item.decimalPrivateFont = false;
                                }
                            }
                        }
                    }
                }
            }
            //----------有内含税率设置，有全部定额税，不再粘贴
            for (int i2 = pasteGroup.Count - 1; i2 >= 0; i2--)
            {
                // Groups are scanned from last to first, and only while addSpecial or delDisc is
                // set. In the first group holding a Tax special item, that item is removed. The
                // whole group is dropped when RemoveAItem returns true, and scanning then stops.
                List<LayoutItemBase> items1 = pasteGroup[i2].GetAllItems();
                bool found = false;
                SpecialItem tax2 = null;
                foreach (LayoutItemBase item in items1)
                {
                    SpecialItem spi = item as SpecialItem;
                    if (spi != null && spi.item.specialType == SpecialItemTypeEnum.Tax)
                    {
                        if (addSpecial || delDisc)
                        {
                            found = true;
                            tax2 = spi;
                            break;
                        }
                    }
                }
                if (found)
                {
                    ItemGroup grp = pasteGroup[i2];
                    if (grp.RemoveAItem(tax2))
                    {
                        pasteGroup.RemoveAt(i2);
                    }
                    break;
                }
            }
            // If every item was filtered out, the method returns before any group is placed or any
            // item id is assigned.
            if (items0.Count <= 0)
            {
                return;
            }
            // The count passed is the number of items about to be added. When the limit is
            // reached, an error box is shown and nothing is placed.
            if (IsMaxItemCount(items0.Count))
            {
                MessageBox.Show(MessageRes.MaxItemCountNotNew, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }

            //----------不是特价或称重票类广告标签时,删除特价图O的价格.不是条码图形转换类广告标签时，删除条码图形转换项目
            if (!owner.IsDiscLayout())
            {
                // On layouts other than disc layouts, the four discount price kinds are removed.
                // For each group index, from last to first, each such item in items0 is removed
                // from the group. A true result drops the group and moves on to the next index
                // down. Otherwise, a group left with a single subgroup is replaced by that
                // subgroup, which is marked as top group. items0 is then filtered with the same
                // test.
                for (int i3 = pasteGroup.Count - 1; i3 >= 0; i3--)
                {
                    for (int j = items0.Count - 1; j >= 0; j--)
                    {
                        LayoutItemBase item = items0[j];
                        DiscountItem di = item as DiscountItem;
                        if (di != null && (di.item.type == DiscountItemType.OldPrice || di.item.type == DiscountItemType.NewPrice || di.item.type == DiscountItemType.PriceDisc || di.item.type == DiscountItemType.PercentDisc))
                        {
                            if (pasteGroup[i3].RemoveAItem(item))
                            {
                                pasteGroup.RemoveAt(i3);
                                break;
                            }
                            else
                            {
                                if (pasteGroup[i3].groups.Count == 1)
                                {
                                    pasteGroup[i3] = pasteGroup[i3].groups[0];
                                    pasteGroup[i3].isTopGroup = true;
                                }
                            }
                        }
                    }
                }
                items0.RemoveAll(x =>
                {
                    DiscountItem d = x as DiscountItem;
                    return d != null && (d.item.type == DiscountItemType.OldPrice || d.item.type == DiscountItemType.NewPrice || d.item.type == DiscountItemType.PriceDisc || d.item.type == DiscountItemType.PercentDisc);
                });
            }
            //----------是特价类广告标签时, 可变项目转为固定
            else
            {
                // On disc layouts every Input item becomes fixed data. Its extension table link
                // and its modify-by-key, modify-when-call, clear-for-modify and save-modify flags
                // are cleared. So are its temp-input, temp-save and check formulas, and its data
                // length is zeroed. Each flag is subtracted only after IsInputProperty confirms it
                // is set, so the subtraction cannot disturb other bits.
                foreach (LayoutItemBase item in items0)
                {
                    if (item.IsDataSource(DataSource.Input))
                    {
                        item.itemBase.extendFlag = 0;
                        item.itemBase.extendTableId = 0;
                        item.itemBase.extendTableField = 0;
                        item.itemBase.extendDataSource = DataSource.None;
                        {
                            if (item.IsInputProperty(InputProperty.ModifyByKey))
                            { item.itemBase.inputProperty -= InputProperty.ModifyByKey; }
                            if (item.IsInputProperty(InputProperty.ModifyWhenCall))
                            { item.itemBase.inputProperty -= InputProperty.ModifyWhenCall; }
                            if (item.IsInputProperty(InputProperty.ClearForModify))
                            { item.itemBase.inputProperty -= InputProperty.ClearForModify; }
                            if (item.IsInputProperty(InputProperty.SaveModify))
                            { item.itemBase.inputProperty -= InputProperty.SaveModify; }
                            item.itemBase.formulaTempInputData = 0;
                            item.formulaTempInputDataString = "";
                            item.itemBase.formulaTempInputSave = 0;
                            item.formulaTempInputSaveString = "";
                            item.itemBase.formulaCheckInput = 0;
                            item.formulaCheckInputString = "";
                        }
                        item.itemBase.dataSource = DataSource.Fix;
                        item.itemBase.dataLen = 0;

                        // The item type decides the fixed value. A mark image takes the id of the
                        // first mark image in the image manager as its tag. Date-time and counter
                        // items lose their data source, and counters get a print length of 4. Tax
                        // and PrintPage special items get the tag "1". Other items lose their
                        // number ring, are resized and take their default text as tag.
                        if (item is ImageItem)
                        {
                            ImageItem imgItem = (ImageItem)item;
                            if (imgItem.IsMark())
                            {
                                foreach (PartnerImage img in owner.owner.owner.imageManager.images)
                                {
                                    if (img.IsMark())
                                    {
                                        item.tagString = img.img.id.ToString();
                                        break;
                                    }
                                }
                            }
                        }
                        else if (item is DateTimeItem)
                        {
                            item.itemBase.dataSource = DataSource.None;
                        }
                        else if (item is CounterItem)
                        {
                            item.itemBase.dataSource = DataSource.None;
                            item.itemBase.dataLen = 0;
                            item.itemBase.printLen = 4;
                        }
                        else
                        {
                            SpecialItem spc = item as SpecialItem;
                            if (spc != null && (spc.item.specialType == SpecialItemTypeEnum.Tax || spc.item.specialType == SpecialItemTypeEnum.PrintPage))
                            {
                                item.tagString = "1";
                            }
                            else
                            {
                                if (item is TextItem)
                                {
                                    TextItem txt = item as TextItem;
                                    txt.item.numberRing = new neoXItemNumberRing();
                                }
                                if (item is BarcodeItem)
                                {
                                    BarcodeItem bar = item as BarcodeItem;
                                    bar.item.numberRing = new neoXItemNumberRing();
                                }
                                item.MakeSize(et);
                                item.tagString = item.defaultText;
                            }
                        }
                    }
                    // Table-backed items on a disc layout keep their table but lose any extension
                    // table link.
                    if (item.IsDataSource(DataSource.Table))
                    {
                        item.itemBase.extendFlag = 0;
                        item.itemBase.extendTableId = 0;
                        item.itemBase.extendTableField = 0;
                        item.itemBase.extendDataSource = DataSource.None;
                    }
                }
            }
            //-------------多个标签类型（如果单张打印选择多个标签类型）打印是，常数类项目全部转换为数值固定数据
            bool msgaffirm = false;
            bool currentDataSource_allconvert = false;
            int i0 = 0;
            foreach (LayoutItemBase item in items0)
            {
                // When the owning layout has several child layouts, every Input item except a Tax
                // special item is frozen as fixed data with no input properties. The placeholder
                // tag repeats one digit up to the print length. For example, printLen 5 gives
                // "99999" for a price item and "00000" for text or barcode items. Date-time items
                // get "0", images and counters lose their data source, and PrintPage items print
                // "1" with print length 1.
                if (owner.HasMultiChildLayout())
                {
                    var spi = item as SpecialItem;
                    if (item.IsDataSource(DataSource.Input) && !(spi != null && spi.item.specialType == SpecialItemTypeEnum.Tax))
                    {
                        //---------选中条码定可变为固定
                        item.itemBase.dataSource = DataSource.Fix;
                        item.itemBase.inputProperty = InputProperty.None;
                        item.itemBase.dataLen = 0;
                        //---------各个项目初始化
                        PriceItem pri = item as PriceItem;
                        if (pri != null)
                        {
                            item.tagString = new string('9', item.itemBase.printLen);
                        }
                        TextItem txt = item as TextItem;
                        if (txt != null)
                        {
                            item.tagString = new string('0', item.itemBase.printLen);
                            txt.itemBase.keepInputId = 0;
                            txt.item.numberRing = new neoXItemNumberRing();
                        }
                        BarcodeItem bar = item as BarcodeItem;
                        if (bar != null)
                        {
                            item.tagString = new string('0', item.itemBase.printLen);
                            bar.item.numberRing = new neoXItemNumberRing();
                        }
                        DateTimeItem dat = item as DateTimeItem;
                        if (dat != null)
                        {
                            item.tagString = "0";//显示时日期会自动改变显示
                            dat.item.isAdjust = true;
                            dat.item.isInputDateTimeData = false;
                        }
                        ImageItem ima = item as ImageItem;
                        if (ima != null)
                        {
                            item.itemBase.dataSource = DataSource.None;
                        }
                        CounterItem cou = item as CounterItem;
                        if (cou != null)
                        {
                            cou.itemBase.dataSource = DataSource.None;
                            cou.itemBase.dataLen = 0;
                            cou.itemBase.printLen = 4;
                        }
                        if (spi != null)
                        {
                            if (spi.item.specialType == SpecialItemTypeEnum.PrintPage)
                            {
                                spi.tagString = "1";
                                spi.itemBase.dataLen = 0;
                                spi.itemBase.printLen = 1;
                            }
                        }
                        //---------清除表格对应值
                        item.itemBase.tableId = 0;
                        // The table and extension links are cleared last, so the frozen item no
                        // longer points at any table.
                        item.itemBase.tableFieldNo = 0;
                        item.itemBase.extendFlag = 0;
                        item.itemBase.extendDataSource = DataSource.None;
                        item.itemBase.extendTableId = 0;
                        item.itemBase.extendTableField = 0;
                    }
                }
                //---------表格常数项目的表格不存在，或表格为临时,临时类型与此不同
                if (item.IsDataSource(DataSource.Table) && !(item as SpecialItem != null && (item as SpecialItem).item.specialType == SpecialItemTypeEnum.Tax))
                {
                    // A table-backed item other than a Tax special item is unresolved in three
                    // cases: its table is missing, its table is a temporary one made for another
                    // layout type, or its field is missing. tableFieldNo is one-based, while
                    // ContainsField and GetField take a zero-based index, so field 3 is looked up
                    // as 2. When the field exists and the item is also Input, its data length
                    // follows the field size.
                    bool isTableExists = true;
                    bool currAut = false;
                    if (!tableManager.ContainsTable(item.itemBase.tableId))
                    {
                        isTableExists = false;
                    }
                    else if ((tableManager.GetTable(item.itemBase.tableId).header.isTempTable) && (tableManager.GetTable(item.itemBase.tableId).header.tempLayoutType != owner.header.type))
                    {
                        isTableExists = false;
                    }
                    else
                    {
                        Table table = tableManager.GetTable(item.itemBase.tableId);
                        if (table != null)
                        {
                            if (!table.ContainsField(item.itemBase.tableFieldNo - 1))
                            {
                                isTableExists = false;
                            }
                            else
                            {
                                neoXTableField field = table.GetField(item.itemBase.tableFieldNo - 1);
                                if (item.IsDataSource(DataSource.Input))
                                {
                                    item.itemBase.dataLen = (ushort)field.fieldSize;
                                }
                            }
                        }
                    }
                    // Because currAut stays false, the prompt depends only on msgaffirm. The first
                    // unresolved item asks the user, and a No answer returns from the whole paste
                    // before any group is placed. After a Yes, msgaffirm is set, so later
                    // unresolved items, including the extension-table ones below, are converted
                    // without asking.
                    if (!isTableExists)
                    {
                        if (!currAut)
                        {
                            string info = string.Format(MessageRes.PasteDataTableInputAffirm, item.itemBase.caption);
                            if (!msgaffirm && MessageBox.Show(info, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                return;
                            }
                        }
                        msgaffirm = true;
                        //---------就改变特性表示
                        if (!owner.HasMultiChildLayout())
                        {
                            // On a single child, the item becomes an Input item without a table,
                            // and a zero data length falls back to the print length.
                            item.itemBase.dataSource = DataSource.Input;
                            item.itemBase.tableId = 0;
                            item.itemBase.tableFieldNo = 0;
                            if (item.itemBase.dataLen <= 0)
                            {
                                item.itemBase.dataLen = item.itemBase.printLen;
                            }
                        }
                        else
                        {
                            //--------多子版面的可变数据项目,转换为固定数据项目，值设为当前项目的初始值
                            item.itemBase.dataSource = DataSource.Fix;
                            // With several children, the item is frozen instead. Its default text
                            // becomes the tag and sets the print length to that text's et length.
                            // Type-specific placeholders of that length then replace the tag, so a
                            // default text of length 4 on a price item yields "9999".
                            item.tagString = item.defaultText;
                            item.itemBase.dataLen = 0;
                            item.itemBase.printLen = (ushort)et.GetLength(item.tagString);
                            //---------各个项目初始化
                            PriceItem pri = item as PriceItem;
                            if (pri != null)
                            {
                                item.tagString = new string('9', item.itemBase.printLen);
                            }
                            TextItem txt = item as TextItem;
                            if (txt != null)
                            {
                                item.tagString = new string('0', item.itemBase.printLen);
                                txt.itemBase.keepInputId = 0;
                                txt.item.numberRing = new neoXItemNumberRing();
                            }
                            BarcodeItem bar = item as BarcodeItem;
                            if (bar != null)
                            {
                                item.tagString = new string('0', item.itemBase.printLen);
                                bar.item.numberRing = new neoXItemNumberRing();
                            }
                            DateTimeItem dat = item as DateTimeItem;
                            if (dat != null)
                            {
                                item.tagString = "0";//显示时日期会自动改变显示
                                dat.item.isAdjust = true;
                                dat.item.isInputDateTimeData = false;
                            }
                            ImageItem ima = item as ImageItem;
                            if (ima != null)
                            {
                                item.itemBase.dataSource = DataSource.None;
                            }
                            CounterItem cou = item as CounterItem;
                            if (cou != null)
                            {
                                cou.itemBase.dataSource = DataSource.None;
                                cou.itemBase.dataLen = 0;
                                cou.itemBase.printLen = 4;
                            }
                            SpecialItem spi = item as SpecialItem;
                            if (spi != null)
                            {
                                if (spi.item.specialType == SpecialItemTypeEnum.PrintPage)
                                {
                                    spi.tagString = "1";
                                    spi.itemBase.printLen = 1;
                                }
                            }
                        }
                        //--------变成常数前，这些值清0
                        item.itemBase.extendFlag = 0;
                        item.itemBase.extendFlag = 0;
                        item.itemBase.extendTableId = 0;
                        item.itemBase.extendTableField = 0;
                        item.itemBase.extendDataSource = DataSource.None;
                    }
                }
                //---------扩张表格常数项目的表格不存在，或表格为临时
                if (item.IsExtendDataSource(DataSource.Table))
                {
                    // The same checks run for the extension table, using extendTableId and the
                    // one-based extendTableField. An unresolved extension shares the prompt and
                    // the msgaffirm flag, but only the extension link is removed; the main data
                    // source is kept.
                    bool isTableExists = true;
                    bool currAut = false;
                    if (!tableManager.ContainsTable(item.itemBase.extendTableId))
                    {
                        isTableExists = false;
                    }
                    else if ((tableManager.GetTable(item.itemBase.extendTableId).header.isTempTable) && (tableManager.GetTable(item.itemBase.extendTableId).header.tempLayoutType != owner.header.type))
                    {
                        isTableExists = false;
                    }
                    else
                    {
                        Table table1 = tableManager.GetTable(item.itemBase.extendTableId);
                        if (table1 != null)
                        {
                            if (!table1.ContainsField(item.itemBase.extendTableField - 1))
                            {
                                isTableExists = false;
                            }
                            else
                            {
                                neoXTableField field = table1.GetField(item.itemBase.extendTableField - 1);
                                if (item.IsDataSource(DataSource.Input))
                                {
                                    item.itemBase.dataLen = (ushort)field.fieldSize;
                                }
                            }
                        }
                    }
                    if (!isTableExists)
                    {
                        if (!currAut)
                        {
                            string info = string.Format(MessageRes.PasteDataTableInputAffirm, item.itemBase.caption);
                            if (!msgaffirm && MessageBox.Show(info, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                            {
                                return;
                            }
                        }
                        msgaffirm = true;
                        item.itemBase.extendDataSource = DataSource.None;
                        item.itemBase.extendTableId = 0;
                        item.itemBase.extendTableField = 0;
                        item.itemBase.extendFlag = 0;
                    }
                }

                //---------流水号类型不粘贴
                if (item is TextItem)
                {
                    TextItem txt = item as TextItem;
                    // A text item on a shared number ring keeps the ring only when
                    // CheckComNumberRingType and CheckComNumberRingAlreadyUse both pass. Otherwise
                    // the ring is cleared and the item becomes fixed data showing its default
                    // text, with the print length set to that text's et length.
                    if ((txt.item.numberRing.comNumberRingId > 0))
                    {
                        if ((!CheckComNumberRingType(txt.item.numberRing.comNumberRingId)) || (!CheckComNumberRingAlreadyUse(txt.item.numberRing.comNumberRingId)))
                        {
                            txt.ClearComNumberRing();
                            txt.item.dataSource = DataSource.Fix;
                            txt.item.printLen = (ushort)et.GetLength(txt.defaultText);
                            txt.tagString = txt.defaultText;
                        }
                    }
                }
                //---------处理内含税金额
                SpecialItem spi2 = item as SpecialItem;
                if (spi2 != null && spi2.item.specialType == SpecialItemTypeEnum.Tax)
                {
                    if (taxItem != null)
                    {
                        spi2.item.dataSource = taxItem.item.dataSource;
                        spi2.item.dataLen = taxItem.item.dataLen;
                        spi2.item.tableId = taxItem.item.tableId;
                        spi2.item.tableFieldNo = taxItem.item.tableFieldNo;
                        if (taxItem.IsDataSource(DataSource.Fix))
                        {
                            spi2.tagString = "1";
                        }
                    }
                }
            }
            //----------取消所有激活群组和项目
            ClearActived();
            //----------计算粘贴项目移动量
            bool more = true;
            // maxMWidth and maxMHeight start at 1000. They become the smallest values of the two
            // coordinates GetShowCoordinate reports across the pasted groups, so 1000 acts as
            // their cap.
            int mCnt = 0;
            int maxMWidth = 1000;
            int maxMHeight = 1000;
            foreach (ItemGroup oneGroup in pasteGroup)
            {
                oneGroup.GetShowCoordinate(out int cy, out int cx);
                if (maxMWidth > cx) { maxMWidth = cx; }
                if (maxMHeight > cy) { maxMHeight = cy; }
            }
            // Each pass first tests whether any pasted item sits at the same x and y as an
            // existing item that items.GetList returns for its guid. If so, every group moves by
            // 16 and 16.
            while (more)
            {
                int cope = mCnt;
                bool sameall = false;
                bool outall = false;
                foreach (ItemGroup oneGroup in pasteGroup)
                {
                    bool founds = false;
                    List<LayoutItemBase> osize = oneGroup.GetAllItems();
                    foreach (LayoutItemBase item in osize)
                    {
                        List<LayoutItemBase> nsize = items.GetList(item.guid.guid);
                        foreach (LayoutItemBase item2 in nsize)
                        {
                            if ((item2.itemBase.x == item.itemBase.x) && (item2.itemBase.y == item.itemBase.y))
                            {
                                founds = true;
                                break;
                            }
                        }
                        if (founds)
                        {
                            break;
                        }
                    }
                    if (founds)
                    {
                        sameall = true;
                        break;
                    }
                }
                foreach (ItemGroup oneGroup in pasteGroup)
                {
                    if (sameall)
                    {
                        oneGroup.Move(16, 16, false);
                    }
                    oneGroup.GetShowCoordinate(out int x2, out int y);
                    // outall is set when a group's second reported coordinate plus its height
                    // exceeds maxHeightD.
                    if (y + oneGroup.height > maxHeightD)
                    {
                        outall = true;
                    }
                }
                if (outall)
                {
                    // When outall is set, the minima of both reported coordinates are taken. Every
                    // group is then shifted by maxMHeight + 16 - minHeight and by -minWidth. For
                    // example, maxMHeight 0, minHeight 40 and minWidth 300 give a shift of (-24,
                    // -300). The minima are then updated from the moved positions and carried into
                    // maxMHeight and maxMWidth for the next pass.
                    int minWidth = 1000;
                    int minHeight = 1000;
                    foreach (ItemGroup oneGroup in pasteGroup)
                    {
                        oneGroup.GetShowCoordinate(out int x3, out int y2);
                        if (minWidth > y2) { minWidth = y2; }
                        if (minHeight > x3) { minHeight = x3; }
                    }
                    foreach (ItemGroup oneGroup in pasteGroup)
                    {
                        oneGroup.Move(maxMHeight + 16 - minHeight, -minWidth, false);
                    }
                    foreach (ItemGroup oneGroup in pasteGroup)
                    {
                        oneGroup.GetShowCoordinate(out int y3, out int x4);
                        if (minWidth > x4) { minWidth = x4; }
                        if (minHeight > y3) { minHeight = y3; }
                    }
                    maxMHeight = minHeight;
                    maxMWidth = minWidth;
                }
                // mCnt counts existing groups that share a gid and an x, y position with a pasted
                // group, and it keeps growing across passes. If one pass takes mCnt from 0 to 2,
                // the loop repeats. If the next pass adds nothing, mCnt stays 2 and the loop ends;
                // it also ends once the total passes 1000.
                foreach (ItemGroup srcGrp in groups)
                {
                    foreach (ItemGroup destGrp in pasteGroup)
                    {
                        if (srcGrp.gid.guid == destGrp.gid.guid)
                        {
                            if ((srcGrp.x == destGrp.x) && (srcGrp.y == destGrp.y))
                            {
                                mCnt++;
                            }
                        }
                    }
                }
                if ((cope == mCnt) || (mCnt > 1000)) { break; }
            }
            //----------放入剪切内容,并选中
            foreach (ItemGroup oneGroup in pasteGroup)
            {
                // On disc layouts each pasted item joins currentDiscount, except barcode and
                // user-number discount items and Tax and PrintPage special items. Discount items
                // take their print length from the owning layout's discount settings. On other
                // layouts, all pasted items are set to no discount group.
                if (owner.IsDiscLayout())
                {
                    List<LayoutItemBase> oneItems = oneGroup.GetAllItems();
                    foreach (LayoutItemBase item in oneItems)
                    {
                        DiscountItem di = item as DiscountItem;
                        if ((di != null && (di.item.type == DiscountItemType.Barcode || di.item.type == DiscountItemType.UserNo)) || (item as SpecialItem)?.item.specialType == SpecialItemTypeEnum.Tax || (item as SpecialItem)?.item.specialType == SpecialItemTypeEnum.PrintPage)
                        {
                            continue;
                        }
                        item.itemBase.discountGroup = currentDiscount;
                        if (item is DiscountItem)
                        {
                            item.itemBase.printLen = owner.discount.discountPriceLen;
                        }
                    }
                }
                else
                {
                    foreach (LayoutItemBase item in items0)
                    {
                        item.itemBase.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    }
                }
                //放入激活项目列表
                oneGroup.id = keys.GetItemGroupKey();
                // Every subgroup gets a fresh group key and is registered before the top group is
                // registered and appended to groups. The top group is activated, and it and every
                // subgroup take this child as owner.
                List<ItemGroup> subGroups = oneGroup.GetAllGroups();
                foreach (ItemGroup subGroup in subGroups)
                {
                    subGroup.id = keys.GetItemGroupKey();
                    keys.AddItemGroupKey(subGroup);
                }
                keys.AddItemGroupKey(oneGroup);
                groups.Add(oneGroup);
                oneGroup.owner = this;
                oneGroup.isActived = true;
                List<ItemGroup> allGroups = oneGroup.GetAllGroups();
                foreach (ItemGroup thisGrp in allGroups)
                {
                    thisGrp.owner = this;
                }
            }
            //----------把剪切板内容放入布局
            bool goodfreeze = false;
            // preset belongs to the owning layout's id, and the input items below are added to it
            // as columns.
            Preset preset = owner.owner.owner.presetManager.GetPreset(owner.header.id);
            // idTrans maps each pasted item's old id to its new one. Every reference rewrite after
            // this loop is based on it.
            Dictionary<string, string> idTrans = new Dictionary<string, string>();
            // pstSrc is a snapshot of pst, so values can still be read under their old ids after
            // pst has been rekeyed in place.
            Dictionary<string, string[]> pstSrc = (pst != null) ? new Dictionary<string, string[]>(pst) : null;
            HashSet<string> pstMoved = new HashSet<string>();
            foreach (LayoutItemBase item in items0)
            {
                string oldId = item.itemBase.id;
                // Each item gets a new key for its type, is registered with keys and is owned by
                // this child. Its input data and previous and next item ids are cleared, and
                // MakeSize and Make run before it joins items.
                item.itemBase.id = keys.GetItemKey(item.itemBase.type);
                keys.AddItemKey(item);
                item.owner = this;
                //-----------转换ID
                idTrans[oldId] = item.itemBase.id;
                item.inputData = "";//输入内容清空
                item.itemBase.prevItemId = "";
                item.itemBase.nextItemId = "";
                item.MakeSize(et);
                item.Make(et);
                items.Add(item);
                //-----------图形标记删除冲突问题
                if (item is ImageItem)
                {
                    if (((ImageItem)item).IsMark())
                    {
                        owner.owner.owner.imageManager.InitMark();
                    }
                }
                //-----------将输入项目放入预设器
                if (item.IsDataSource(DataSource.Input))
                {
                    // Input items are added as preset columns and to the input order, and a zero
                    // data length falls back to the print length.
                    preset.AddColumn(item.itemBase.id, item.itemBase.caption);
                    AddInputOrder(item);
                    if (item.itemBase.dataLen <= 0)
                    {
                        item.itemBase.dataLen = item.itemBase.printLen;
                    }
                }
                //-----------将输入结束的，和有可重入功能的项目放入显示优先列表
                if (item.IsInputProperty(InputProperty.ModifyByKey) || item.IsInputProperty(InputProperty.ModifyWhenCall) || item.itemBase.isCheckBeforePrint)
                {
                    // Items that can be modified by key or on call, or that are checked before
                    // printing, are added to the show order.
                    AddItemShowOrder(item);
                }
                if (owner.IsCopyLayout())
                {
                    BarcodeItem bar = item as BarcodeItem;
                    if (bar != null)
                    {
                        // On copy layouts, a barcode's default text becomes "0000" under the
                        // userDefineValue tests shown; userDefineValue 1 alone is enough.
                        if (bar.IsQR() && bar.item.userDefineValue == 2 && (bar.item.barType == BarcodeType.PDF417 || bar.item.userDefineValue == 3))
                        {
                            bar.defaultText = "0000";
                        }
                        else if (bar.item.userDefineValue == 1)
                        {
                            bar.defaultText = "0000";
                        }
                    }
                }
                //----------子版面间复制时，cpln命令存储信息的转换
                if (pst != null)
                {
                    // pst entries move from old ids to new ones, and pstMoved keeps an entry that
                    // was just written from being deleted. Suppose item A goes from T1 to T2 and
                    // item B from T2 to T3. A writes pst[T2] and removes T1. B then writes pst[T3]
                    // from the snapshot's T2 and leaves T2 in place, because T2 is in pstMoved.
                    if (pstSrc.ContainsKey(oldId))
                    {
                        pst[item.itemBase.id] = pstSrc[oldId];
                        pstMoved.Add(item.itemBase.id);
                        if (!pstMoved.Contains(oldId))
                        {
                            pst.Remove(oldId);
                        }
                    }
                }
            }
            //---------将公式内的引用项目重新建立，并对缩印增加公式，只有替换了项目才生成新公式
            foreach (LayoutItemBase item in items0)
            {
                // Formulas are rebuilt as new entries. GetItemsInFormula lists the items the old
                // formula text uses. Within the same child, ReplaceItemInFormula rewrites the text
                // through idTrans and AddAFormula stores it under a new number. Across children,
                // the formula is kept only when every used item was pasted. Otherwise the item
                // falls back to fixed data and its formula number is set to 0.
                if (item.IsDataSource(DataSource.Formula) || item.IsExtendDataSource(DataSource.Formula))
                {
                    List<LayoutItemBase> used = GetItemsInFormula(item.formulaInputString);
                    if (pasteSameChild)
                    {
                        string newformula = ReplaceItemInFormula(item.formulaInputString, idTrans);
                        item.itemBase.formulaNo = AddAFormula(newformula);
                    }
                    else
                    {
                        bool usedall = true;
                        foreach (LayoutItemBase item2 in used)
                        {
                            if (!idTrans.ContainsKey(item2.itemBase.id))
                            {
                                usedall = false;
                                break;
                            }
                        }
                        if (!usedall)
                        {
                            PriceItem pri = item as PriceItem;
                            if (pri != null)
                            {
                                if (pri.IsPrintLenAddR())
                                {
                                    pri.PrintLenSubR();
                                }
                            }
                            // The fallback repeats the freezing done earlier: 9s for price items,
                            // 0s for barcodes, "0" for date-time items, and no data source for
                            // images.
                            item.itemBase.dataSource = DataSource.Fix;
                            item.tagString = item.defaultText;
                            item.itemBase.formulaNo = 0;
                            if (item is PriceItem)
                            {
                                item.tagString = new string('9', item.itemBase.printLen);
                            }
                            TextItem txt = item as TextItem;
                            if (txt != null)
                            {
                                // A text item's tag is its caption cut by et.SubString to the
                                // print length. The print length then becomes the tag's et length.
                                item.tagString = et.SubString(item.itemBase.caption, item.itemBase.printLen);
                                item.itemBase.printLen = et.GetLength(item.tagString);
                                txt.item.keepInputId = 0;
                                txt.item.numberRing = new neoXItemNumberRing();
                            }
                            BarcodeItem bar = item as BarcodeItem;
                            if (bar != null)
                            {
                                item.tagString = new string('0', item.itemBase.printLen);
                                bar.item.numberRing = new neoXItemNumberRing();
                            }
                            DateTimeItem dat = item as DateTimeItem;
                            if (dat != null)
                            {
                                item.tagString = "0";//显示时日期会自动改变显示
                                dat.item.isAdjust = true;
                                dat.item.isInputDateTimeData = false;
                            }
                            ImageItem ima = item as ImageItem;
                            if (ima != null)
                            {
                                item.itemBase.dataSource = DataSource.None;
                            }
                        }
                        else
                        {
                            string newformula = ReplaceItemInFormula(item.formulaInputString, idTrans);
                            item.itemBase.formulaNo = AddAFormula(newformula);
                        }
                    }
                }
                // A print-out formula follows the same rule. When it cannot be kept, it is removed
                // and isPrintOut is set to true.
                if (item.itemBase.formulaPrintOut > 0)
                {
                    List<LayoutItemBase> used = GetItemsInFormula(item.formulaPrintString);
                    if (pasteSameChild)
                    {
                        string newformula = ReplaceItemInFormula(item.formulaPrintString, idTrans);
                        item.itemBase.formulaPrintOut = AddAFormula(newformula);
                    }
                    else
                    {
                        bool usedall = true;
                        foreach (LayoutItemBase item2 in used)
                        {
                            if (!idTrans.ContainsKey(item2.itemBase.id))
                            {
                                usedall = false;
                                break;
                            }
                        }
                        if (!usedall)
                        {
                            item.itemBase.formulaPrintOut = 0;
                            item.itemBase.printProperty.isPrintOut = true;
                        }
                        else
                        {
                            string newformula = ReplaceItemInFormula(item.formulaPrintString, idTrans);
                            item.itemBase.formulaPrintOut = AddAFormula(newformula);
                        }
                    }
                }
                // The temp input data formula follows the same rule, as do the temp input save,
                // check input and number ring formulas below. The difference is that a formula
                // that cannot be kept is simply set to 0.
                if (item.itemBase.formulaTempInputData > 0)
                {
                    List<LayoutItemBase> used = GetItemsInFormula(item.formulaTempInputDataString);
                    if (pasteSameChild)
                    {
                        string newformula = ReplaceItemInFormula(item.formulaTempInputDataString, idTrans);
                        item.itemBase.formulaTempInputData = AddAFormula(newformula);
                    }
                    else
                    {
                        bool usedall = true;
                        foreach (LayoutItemBase item2 in used)
                        {
                            if (!idTrans.ContainsKey(item2.itemBase.id))
                            {
                                usedall = false;
                                break;
                            }
                        }
                        if (!usedall)
                        {
                            item.itemBase.formulaTempInputData = 0;
                        }
                        else
                        {
                            string newformula = ReplaceItemInFormula(item.formulaTempInputDataString, idTrans);
                            item.itemBase.formulaTempInputData = AddAFormula(newformula);
                        }
                    }
                }
                if (item.itemBase.formulaTempInputSave > 0)
                {
                    List<LayoutItemBase> used = GetItemsInFormula(item.formulaTempInputSaveString);
                    if (pasteSameChild)
                    {
                        string newformula = ReplaceItemInFormula(item.formulaTempInputSaveString, idTrans);
                        item.itemBase.formulaTempInputSave = AddAFormula(newformula);
                    }
                    else
                    {
                        bool usedall = true;
                        foreach (LayoutItemBase item2 in used)
                        {
                            if (!idTrans.ContainsKey(item2.itemBase.id))
                            {
                                usedall = false;
                                break;
                            }
                        }
                        if (!usedall)
                        {
                            item.itemBase.formulaTempInputSave = 0;
                        }
                        else
                        {
                            string newformula = ReplaceItemInFormula(item.formulaTempInputSaveString, idTrans);
                            item.itemBase.formulaTempInputSave = AddAFormula(newformula);
                        }
                    }
                }
                if (item.itemBase.formulaCheckInput > 0)
                {
                    List<LayoutItemBase> used = GetItemsInFormula(item.formulaCheckInputString);
                    if (pasteSameChild)
                    {
                        string newformula = ReplaceItemInFormula(item.formulaCheckInputString, idTrans);
                        item.itemBase.formulaCheckInput = AddAFormula(newformula);
                    }
                    else
                    {
                        bool usedall = true;
                        foreach (LayoutItemBase item2 in used)
                        {
                            if (!idTrans.ContainsKey(item2.itemBase.id))
                            {
                                usedall = false;
                                break;
                            }
                        }
                        if (!usedall)
                        {
                            item.itemBase.formulaCheckInput = 0;
                        }
                        else
                        {
                            string newformula = ReplaceItemInFormula(item.formulaCheckInputString, idTrans);
                            item.itemBase.formulaCheckInput = AddAFormula(newformula);
                        }
                    }
                }
                if (item is INumberRing)
                {
                    INumberRing inr = item as INumberRing;
                    if (inr.numberRing.type != NumberRingType.None)
                    {
                        if (inr.numberRing.numberRingFormulaNo > 0)
                        {
                            List<LayoutItemBase> used = GetItemsInFormula(item.formulaNumberRingString);
                            if (pasteSameChild)
                            {
                                string newformula = ReplaceItemInFormula(item.formulaNumberRingString, idTrans);
                                inr.numberRing.numberRingFormulaNo = AddAFormula(newformula);
                            }
                            else
                            {
                                bool usedall = true;
                                foreach (LayoutItemBase item2 in used)
                                {
                                    if (!idTrans.ContainsKey(item2.itemBase.id))
                                    {
                                        usedall = false;
                                        break;
                                    }
                                }
                                if (!usedall)
                                {
                                    inr.numberRing.numberRingFormulaNo = 0;
                                }
                                else
                                {
                                    string newformula = ReplaceItemInFormula(item.formulaNumberRingString, idTrans);
                                    inr.numberRing.numberRingFormulaNo = AddAFormula(newformula);
                                }
                            }
                        }
                    }
                }
                PresetNoItem pni = item as PresetNoItem;
                if (pni != null)
                {
                    // A preset number item's print length is reset to the current preset number
                    // length from the object three owners up.
                    pni.itemBase.printLen = owner.owner.owner.GetCurrentPresetNoLength();
                }
            }
            //----------对于复合值,数学值类和有连接项目属性的项目要重新连接
            foreach (LayoutItemBase item in items0)
            {
                // Link, math and id references are rewritten only when the referenced item was
                // pasted; otherwise the old key is left in place.
                if (item.IsDataSource(DataSource.Link))
                {
                    string parentkey = item.itemBase.link.parentItemKey;
                    if (idTrans.ContainsKey(parentkey))
                    {
                        item.itemBase.link.parentItemKey = idTrans[parentkey];
                    }
                }
                if (item.IsDataSource(DataSource.Composite))
                {
                    // For a composite item, the first key is translated. The chain is then
                    // followed through items under the new ids, translating each next key while it
                    // names a pasted item. With A to B to C and only A and B pasted, A and B are
                    // re-pointed and B keeps the old key of C.
                    string nextkey = item.itemBase.comProperty.firstItemKey;
                    if (idTrans.ContainsKey(nextkey))
                    {
                        item.itemBase.comProperty.firstItemKey = idTrans[nextkey];
                    }
                    LayoutItemBase nextitem = idTrans.ContainsKey(nextkey) ? items[idTrans[nextkey]] : null;
                    while (nextitem != null)
                    {
                        nextkey = nextitem.itemBase.comProperty.nextItemKey;
                        if (idTrans.ContainsKey(nextkey))
                        {
                            nextitem.itemBase.comProperty.nextItemKey = idTrans[nextkey];
                            nextitem = items[idTrans[nextkey]];
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                if (item.IsDataSource(DataSource.Math))
                {
                    if (idTrans.ContainsKey(item.itemBase.mathPro.firstItemKey))
                    {
                        item.itemBase.mathPro.firstItemKey = idTrans[item.itemBase.mathPro.firstItemKey];
                    }
                    if (idTrans.ContainsKey(item.itemBase.mathPro.secondItemKey))
                    {
                        item.itemBase.mathPro.secondItemKey = idTrans[item.itemBase.mathPro.secondItemKey];
                    }
                }

                // Fixed values move from tagString into fixDatas through AddAFixData, whose number
                // is kept in fixDataNo, and the tag is cleared. The image step below reads
                // fixDatas by that number.
                if (item.IsDataSource(DataSource.Fix) || item.IsExtendDataSource(DataSource.Fix))
                {
                    item.itemBase.fixDataNo = AddAFixData(item.tagString);
                    item.tagString = "";
                }
                if (item is TextItem)
                {
                    TextItem txt = (TextItem)item;
                    // A text item's taxId, linkDateId and fixCDBarId are translated the same way,
                    // as are the price tax input id and a date's hour item.
                    if (idTrans.ContainsKey(txt.item.taxId))
                    {
                        txt.item.taxId = idTrans[txt.item.taxId];
                    }
                    if (idTrans.ContainsKey(txt.item.linkDateId))
                    {
                        txt.item.linkDateId = idTrans[txt.item.linkDateId];
                    }
                    if (idTrans.ContainsKey(txt.item.fixCDBarId))
                    {
                        txt.item.fixCDBarId = idTrans[txt.item.fixCDBarId];
                    }
                }
                if (item is PriceItem)
                {
                    PriceItem pri = (PriceItem)item;
                    if (idTrans.ContainsKey(pri.item.tax.inputPriceId))
                    {
                        pri.item.tax.inputPriceId = idTrans[pri.item.tax.inputPriceId];
                    }
                }
                if (item is DateTimeItem)
                {
                    DateTimeItem dat = (DateTimeItem)item;
                    // Only date-type date-time items have their hour item reference translated.
                    if (dat.item.timeType == TimeType.Date)
                    {
                        if (idTrans.ContainsKey(dat.item.date.hourItem))
                        {
                            dat.item.date.hourItem = idTrans[dat.item.date.hourItem];
                        }
                    }
                }
                if (item.IsDataSource(DataSource.Table) || item.IsExtendDataSource(DataSource.Table))
                {
                    // A multi-table key item id is translated when that item was pasted. Otherwise
                    // it is kept only if the paste stays within the same layout and items still
                    // finds the id; in all other cases it is cleared.
                    if (item.itemBase.keyItemIdWhenUseMultiTable != "")
                    {
                        if (idTrans.ContainsKey(item.itemBase.keyItemIdWhenUseMultiTable))
                        {
                            item.itemBase.keyItemIdWhenUseMultiTable = idTrans[item.itemBase.keyItemIdWhenUseMultiTable];
                        }
                        else
                        {
                            if (!pasteSameLayout || items[item.itemBase.keyItemIdWhenUseMultiTable] == null)
                            {
                                item.itemBase.keyItemIdWhenUseMultiTable = "";
                            }
                        }
                    }
                }
                // pasteItems returns every item in items0 once its references have been rewritten.
                pasteItems.Add(item);
            }
            //----------图像的转换
            ImageManager imageManager = owner.owner.owner.imageManager;
            // Across processes or labels, images are renumbered in the target image manager.
            // allItems gathers the items of all placed groups for the tag check below.
            if (!pasteSameLabel || !pasteSameProcess)
            {
                List<LayoutItemBase> allItems = new List<LayoutItemBase>();
                foreach (ItemGroup oneGroup in pasteGroup)
                {
                    List<LayoutItemBase> oneItems = oneGroup.GetAllItems();
                    foreach (LayoutItemBase item in oneItems)
                    {
                        allItems.Add(item);
                    }
                }
                if (images != null)
                {
                    HashSet<LayoutItemBase> remappedFix = new HashSet<LayoutItemBase>();
                    HashSet<LayoutItemBase> remappedTag = new HashSet<LayoutItemBase>();
                    HashSet<PartnerImage> remappedForm = new HashSet<PartnerImage>();
                    foreach (PartnerImage img in images)
                    {
                        int id = img.img.id;
                        // Each clipboard image is copied into the image manager before GetImageId
                        // supplies a new id for its type, and the clipboard image takes that same
                        // id.
                        PartnerImage imgc = img.Copy();
                        imageManager.AddImage(imgc);
                        imgc.img.id = (short)imageManager.GetImageId(img.img.type);
                        img.img.id = imgc.img.id;
                        string dest = "";
                        foreach (LayoutItemBase item in items0)
                        {
                            if (item is ImageItem)
                            {
                                if (item.IsDataSource(DataSource.Fix))
                                {
                                    // Fixed image items whose stored value is the old id get the
                                    // new id. remappedFix, remappedTag and remappedForm stop a
                                    // second remap. For example, with images 1 and 2 renumbered to
                                    // 2 and 3, an item changed from "1" to "2" would otherwise be
                                    // changed again to "3" while image 2 is handled.
                                    if (!remappedFix.Contains(item) && fixDatas[item.itemBase.fixDataNo] == id.ToString())
                                    {
                                        fixDatas[item.itemBase.fixDataNo] = imgc.img.id.ToString();
                                        dest = item.itemBase.id;
                                        remappedFix.Add(item);
                                    }
                                }
                            }
                        }
                        foreach (LayoutItemBase item in allItems)
                        {
                            if (item is ImageItem)
                            {
                                if (item.IsDataSource(DataSource.Fix))
                                {
                                    // Tags of fixed image items in the placed groups are matched
                                    // and renumbered in the same way.
                                    if (!remappedTag.Contains(item) && item.tagString == id.ToString())
                                    {
                                        item.tagString = imgc.img.id.ToString();
                                        remappedTag.Add(item);
                                    }
                                }
                            }
                        }
                        foreach (PartnerImage img2 in mformImages)
                        {
                            // mform images carrying the old id take the new id, and a copy of each
                            // is added to orgImages.
                            if (!remappedForm.Contains(img2) && img2.img.id.ToString() == id.ToString())
                            {
                                img2.img.id = imgc.img.id;
                                remappedForm.Add(img2);
                                PartnerImage imgc2 = img2.Copy();
                                imageManager.orgImages.Add(imgc2);
                            }
                        }
                    }
                }
            }
            else
            {
                // Within the same process and label, image ids are kept. Each mform image whose id
                // matches a pasted image only has a copy added to orgImages.
                if (images != null)
                {
                    foreach (PartnerImage img in images)
                    {
                        int id = img.img.id;
                        string dest = "";
                        foreach (LayoutItemBase item in items0)
                        {
                            if (item is ImageItem)
                            {
                                if (item.IsDataSource(DataSource.Fix))
                                {
                                    if (fixDatas[item.itemBase.fixDataNo] == id.ToString())
                                    {
                                        dest = item.itemBase.id;
                                    }
                                }
                            }
                        }
                        foreach (PartnerImage img2 in mformImages)
                        {
                            if (img2.img.id.ToString() == id.ToString())
                            {
                                PartnerImage imgcmform = img2.Copy();
                                imageManager.orgImages.Add(imgcmform);
                            }
                        }
                    }
                }
            }
            //---------色彩等运算
            SetAllDateTimeColor();
            // After placement, child-wide values are recomputed: date-time colors, nonplu barcode
            // price lengths, and the tax decimal handling when the settings report inTax. User
            // fonts are then merged and unused ones deleted.
            SetBarcodeNonpluPriceLength();
            owner.owner.owner.setting.GetTaxDecimalTreament(out bool inTax, out DecimalTreament decTre, out byte decimalBit, out bool rightDown);
            if (inTax)
            {
                SetCommTaxDecimal(decTre, decimalBit, rightDown);
            }
            //---------合并用户字体
            owner.owner.owner.fontManager.MergUserFont(owner);
            //---------删除没有使用的用户字体
            owner.owner.owner.fontManager.DeleteNotUsedUserFont();
            // ChangedAllChildItemId returns items in chprops, which
            // CloneNonpluBarToChildLayoutByPasteGroup then receives as its input.
            ChangedAllChildItemId(out List<LayoutItemBase> chprops);
            CloneNonpluBarToChildLayoutByPasteGroup(chprops);
        }
    }
}
