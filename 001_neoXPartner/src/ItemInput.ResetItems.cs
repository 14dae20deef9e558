/*
 * Refreshes the choice lists of an item-input property panel from the other items in the owning
 * layout, then sets up the key-item selectors for table-sourced data, and adds a few small UI
 * helpers. ResetItemsToSetInput filters item.owner.items several times with different rules: link
 * parents, composite "from" items and two operand lists. It then brings each WinForms list control
 * in line with its candidate list, adding missing keys and removing stale ones rather than
 * rebuilding it. For items bound to a table or extend table, it fills the matching key combo box
 * with items that hold that table's key field. SetReadOnlyUI and SetInputPanelReadOnly apply the
 * readOnly flag to groups and panels, and IsTableKeyField tests whether the chosen table field is
 * the table's key field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using SkiaSharp;
using neoXPartner;
using System.Diagnostics; // 2015.09.19
using Newtonsoft.Json; // 2015.09.19



namespace neoXPartner
{
    public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
    {
        /// <summary>
        /// Rebuilds every selection list on this panel to match the current layout, using this.item
        /// and its owner's item collection, and sets up the key-item combos for table sources.
        /// isAutoSet is true for the whole run.
        /// </summary>
        public void ResetItemsToSetInput()
        {
            this.isAutoSet = true;

            List<ItemKeyProperty> linkParentItems = new List<ItemKeyProperty>();

            // First pass, link-parent candidates. On a discount layout, an item is skipped when it
            // has a discount group and shares no group bit with this item. For example, groups
            // 0b01 and 0b10 give AND 0, so it is skipped. An item whose group is NONE always
            // passes this test.
            foreach (LayoutItemBase lib in item.owner.items) {
                if(item.owner.owner.IsDiscLayout())
                {
                    if (lib.itemBase.discountGroup!=DiscountGroupsEnum.DISCOUNT_GROUP_NONE &&
                            (lib.itemBase.discountGroup & this.item.itemBase.discountGroup)==DiscountGroupsEnum.DISCOUNT_GROUP_NONE )
                    {
                        continue;
                    }
                }
                // Line, image and counter items are never link parents, and neither is the edited
                // item itself, matched by id.
                if(lib is LineItem || lib is  ImageItem || lib.itemBase.id==this.item.itemBase.id || lib is CounterItem )
                {
                    continue;
                }

                // A date/time item is offered only if it is adjustable or takes input date/time
                // data.
                if(lib is DateTimeItem)
                {
                    if(((DateTimeItem)lib).item.isAdjust==false && ((DateTimeItem)lib).item.isInputDateTimeData==false)
                        continue;
                }
                // When the edited item is itself a date/time item, every other date/time item is
                // left out.
                if (this.item is DateTimeItem)
                {
                    if (lib is DateTimeItem)
                        continue;
                }
                // This test does not depend on lib, so an image target skips every item and its
                // link-parent list ends up empty.
                if(this.item is ImageItem)
                    continue;

                // Price items with one or more decimal places are never offered.
                if(lib is PriceItem && ((PriceItem)lib).item.decimalBit>0)
                    continue;

                if (lib.IsDiscountHideInputItem())
                {
                    continue;
                }


                ItemKeyProperty ikp = new ItemKeyProperty();
                ikp.Key = lib.itemBase.id;
                ikp.Caption = lib.itemBase.caption;
                linkParentItems.Add(ikp);
            }

            // Adds each candidate whose key is not in the combo yet. This is a linear scan by key,
            // so duplicate keys end up once and existing entries keep their position.
            foreach(ItemKeyProperty item in linkParentItems)
            {
                bool isInsert = false;
                for(int i=0;i<linkParentComboBox.Items.Count;i++)
                {
                    if(((ItemKeyProperty)linkParentComboBox.Items[i]).Key==item.Key)
                    {
                        isInsert = true;
                        break;
                    }
                }
                if(!isInsert)
                {
                    linkParentComboBox.Items.Add(item);
                }
            }

            // Walks backwards so that RemoveAt does not shift entries that have not been checked
            // yet. Any entry whose key is no longer a candidate is removed.
            for( int i=linkParentComboBox.Items.Count-1;i>=0;i--)
            {
                ItemKeyProperty ikp  = (ItemKeyProperty)linkParentComboBox.Items[i];

                bool isDelete = true;
                foreach (ItemKeyProperty item in linkParentItems)
                {
                    if (item.Key == ikp.Key)
                    {
                        isDelete = false;
                        break;
                    }
                }
                if (isDelete) linkParentComboBox.Items.RemoveAt(i);
            }


            // For a composite source, follows the chain from comProperty.firstItemKey through each
            // nextItemKey. The loop stops only when the items indexer gives null for a key.
            List<ItemKeyProperty> fromItems = new List<ItemKeyProperty>();
            // Stays empty unless the item is composite. The second pass uses it to exclude the
            // chain head.
            string firstItemKey ="";
            if(this.item.IsDataSourceCom())
            {
                firstItemKey = item.itemBase.comProperty.firstItemKey;

                LayoutItemBase currItemBase = item.owner.items[firstItemKey];

                while(currItemBase!=null)
                {
                    ItemKeyProperty ikp = new ItemKeyProperty();
                    ikp.Key = currItemBase.itemBase.id;
                    ikp.Caption = currItemBase.itemBase.caption;

                    // Each chain entry carries its fill char and mode, and for date/time items
                    // also the composite mode.
                    ikp.FillChar = currItemBase.itemBase.comProperty.fillChar;
                    ikp.FillMode = currItemBase.itemBase.comProperty.fillMode;

                    DateTimeItem dtItem =  currItemBase as DateTimeItem;
                    if(dtItem!=null)
                    {
                        ikp.timeComMode = dtItem.item.compositeMode;
                    }

                    fromItems.Add(ikp);

                    currItemBase = item.owner.items[currItemBase.itemBase.comProperty.nextItemKey];
                }
            }

            // Second pass, candidates for the composite "from" list box. It uses the same
            // discount-group and hidden-item filters as the first pass.
            List<ItemKeyProperty> fromItems1 = new List<ItemKeyProperty>();
            foreach(LayoutItemBase lib in item.owner.items)
            {
                if(item.owner.owner.IsDiscLayout()) {
                    if (lib.itemBase.discountGroup!=DiscountGroupsEnum.DISCOUNT_GROUP_NONE  &&
                            (lib.itemBase.discountGroup & item.itemBase.discountGroup)==DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                    {
                        continue;
                    }
                }
                if (lib.IsDiscountHideInputItem())
                {
                    continue;
                }
                if (item.owner.owner.IsPrintLayout())
                {
                    // On a print layout, when the edited item's tag is 1 to 999 or it is a master
                    // item child, only text, price and barcode items fed by input, composite or
                    // fixed data may be sources.
                    if ((item.itemBase.tag >= 1 && item.itemBase.tag <= 999) || IsMasterItemChild(item))
                    {
                        if(!(lib is TextItem || lib is PriceItem || lib is BarcodeItem))
                        {
                            continue;
                        }
                        if(!(lib.IsDataSource(DataSource.Input) || lib.IsDataSource(DataSource.Composite) || lib.IsDataSource(DataSource.Fix)))
                        {
                            continue;
                        }
                    }
                }

                // The chain head and the edited item are excluded. With a non-composite item,
                // firstItemKey is empty, so only self is excluded here unless an id is empty too.
                if(lib.itemBase.id==firstItemKey || lib.itemBase.id==item.itemBase.id) {
                    continue;
                }
                if(lib.itemBase.type==ItemType.Line) {
                    continue;
                }
                if(lib.itemBase.type==ItemType.Counter) {
                    continue;
                }
                if (lib.IsDataSource(DataSource.Table)) // , 코드는 입력에서 선택상자으로 불러올 수 없다
                {
                    // A table-sourced item is dropped only if its table is found and is a code
                    // table. If GetTable returns null, the item is kept.
                    Table table = this.tmgMng.GetTable(lib.itemBase.tableId);
                    if (table != null)
                    {
                        if (table.IsCodeTable())
                        {
                            continue;
                        }
                    }
                }

                // Items with a positive keepInputId are never composite sources.
                if(lib.itemBase.keepInputId>0)
                    continue;

                // Skips any item that some item already links to as firstItemKey or nextItemKey.
                // The scan covers all items, including the edited one, and stops at the first hit.
                bool isFound = false;
                foreach(LayoutItemBase inlib in item.owner.items)
                {
                    if(inlib.itemBase.comProperty.firstItemKey==lib.itemBase.id)
                        isFound = true;
                    if(inlib.itemBase.comProperty.nextItemKey==lib.itemBase.id)
                        isFound = true;
                    if(isFound)
                        break;
                }

                if(isFound)
                    continue;

                if(lib is ImageItem)
                    continue;

                if(lib is PriceItem && ((PriceItem)lib).item.decimalBit>0)
                {
                    continue;
                }

                // Fill mode, fill char and date composite mode are copied so the list entry
                // carries the formatting that composition needs.
                ItemKeyProperty ikp1 = new ItemKeyProperty();
                ikp1.Key = lib.itemBase.id;
                ikp1.Caption = lib.itemBase.caption;
                ikp1.FillMode = lib.itemBase.comProperty.fillMode;
                ikp1.FillChar = lib.itemBase.comProperty.fillChar;

                DateTimeItem dtItem =  lib as DateTimeItem;
                if(dtItem!=null)
                {
                    ikp1.timeComMode = dtItem.item.compositeMode;
                }


                fromItems1.Add(ikp1);
            }

            // Same add-then-prune sync as for the link-parent combo, applied to fromListBox.
            foreach(ItemKeyProperty item in fromItems1)
            {
                bool isInsert = false;
                for(int i=0;i<fromListBox.Items.Count;i++)
                {
                    if(((ItemKeyProperty)fromListBox.Items[i]).Key==item.Key)
                    {
                        isInsert = true;
                        break;
                    }
                }
                if(!isInsert)
                {
                    fromListBox.Items.Add(item);
                }
            }

            for( int i=fromListBox.Items.Count-1;i>=0;i--)
            {
                ItemKeyProperty ikp  = (ItemKeyProperty)fromListBox.Items[i];

                bool isDelete = true;
                foreach (ItemKeyProperty item in fromItems1)
                {
                    if (item.Key == ikp.Key)
                    {
                        isDelete = false;
                        break;
                    }
                }
                if (isDelete) fromListBox.Items.RemoveAt(i);
            }


            // Third pass, the two operand lists. The entries offered depend on the edited item's
            // type.
            List<ItemKeyProperty> opItem1Items = new List<ItemKeyProperty>();
            List<ItemKeyProperty> opItem2Items = new List<ItemKeyProperty>();

            foreach(LayoutItemBase lib in item.owner.items)
            {
                if(item.owner.owner.IsDiscLayout()) {
                    if (lib.itemBase.discountGroup!=DiscountGroupsEnum.DISCOUNT_GROUP_NONE &&
                                (lib.itemBase.discountGroup & item.itemBase.discountGroup)==DiscountGroupsEnum.DISCOUNT_GROUP_NONE )
                    {
                        continue;
                    }
                }
                if(lib.itemBase.id==item.itemBase.id)
                    continue;


                if (lib.IsDiscountHideInputItem())
                {
                    continue;
                }
                // For a date/time target, text items go only to operand 2. Date targets take other
                // Date items in both lists. Hour targets take other Hour items in operand 1 only.
                if(item is DateTimeItem) {
                    DateTimeItem dt = (DateTimeItem)item;
                    if(lib is TextItem) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Key = lib.itemBase.id;
                        ikp.Caption = lib.itemBase.caption;

                        opItem2Items.Add(ikp);
                    }
                    if(lib is DateTimeItem) {
                        if(dt.item.timeType == TimeType.Date) {
                                        DateTimeItem ldt = (DateTimeItem)lib;
                            if(ldt.item.timeType == TimeType.Date) {
                                string len = ldt.item.date.format.ToUpper();
                                ItemKeyProperty ikp = new ItemKeyProperty();
                                ikp.Key = lib.itemBase.id;
                                ikp.Caption = lib.itemBase.caption;
                                opItem1Items.Add(ikp);
                                opItem2Items.Add(ikp);
                            }
                        }
                        if(dt.item.timeType == TimeType.Hour) {
                            DateTimeItem ldt = (DateTimeItem)lib;
                            if(ldt.item.timeType == TimeType.Hour) {
                                string len = ldt.item.hour.format.ToUpper();
                                ItemKeyProperty ikp = new ItemKeyProperty();
                                ikp.Key = lib.itemBase.id;
                                ikp.Caption = lib.itemBase.caption;
                                opItem1Items.Add(ikp);
                            }
                        }
                    }
                }
                else if(item is TextItem) {
                    // Text and other targets accept text, price and discount items of type
                    // PriceDisc or NewPrice in both operand lists. A text target also accepts
                    // date items.
                    if(lib is TextItem || ((lib is PriceItem) || (lib is DiscountItem && (((DiscountItem)lib).item.type==DiscountItemType.PriceDisc || ((DiscountItem)lib).item.type==DiscountItemType.NewPrice)))) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Key = lib.itemBase.id;
                        ikp.Caption = lib.itemBase.caption;
                        opItem1Items.Add(ikp);
                        opItem2Items.Add(ikp);
                    }
                    if(lib is DateTimeItem) {
                        DateTimeItem ldt = (DateTimeItem)lib;
                        if(ldt.item.timeType == TimeType.Date) {
                            string len = ldt.item.date.format.ToUpper();
                            ItemKeyProperty ikp = new ItemKeyProperty();
                            ikp.Key = lib.itemBase.id;
                            ikp.Caption = lib.itemBase.caption;
                            opItem1Items.Add(ikp);
                            opItem2Items.Add(ikp);
                        }
                    }
                }
                else {
                    if(lib is TextItem || ((lib is PriceItem) || (lib is DiscountItem && (((DiscountItem)lib).item.type==DiscountItemType.PriceDisc || ((DiscountItem)lib).item.type==DiscountItemType.NewPrice)))) {
                        ItemKeyProperty ikp = new ItemKeyProperty();
                        ikp.Key = lib.itemBase.id;
                        ikp.Caption = lib.itemBase.caption;
                        opItem1Items.Add(ikp);
                        opItem2Items.Add(ikp);
                    }
                }
            }

            // Syncs operand 1 with opItem1Items using the same add-missing and prune-stale
            // pattern.
            foreach(ItemKeyProperty item in opItem1Items)
            {
                bool isInsert = false;
                for(int i=0;i<opItem1ComboBox.Items.Count;i++)
                {
                    if(((ItemKeyProperty)opItem1ComboBox.Items[i]).Key==item.Key)
                    {
                        isInsert = true;
                        break;
                    }
                }
                if(!isInsert)
                {
                    opItem1ComboBox.Items.Add(item);
                }
            }

            for( int i=opItem1ComboBox.Items.Count-1;i>=0;i--)
            {
                ItemKeyProperty ikp  = (ItemKeyProperty)opItem1ComboBox.Items[i];

                bool isDelete = true;
                foreach (ItemKeyProperty item in opItem1Items)
                {
                    if (item.Key == ikp.Key)
                    {
                        isDelete = false;
                        break;
                    }
                }
                if (isDelete) opItem1ComboBox.Items.RemoveAt(i);
            }


            // Syncs operand 2 with opItem2Items in the same way.
            foreach(ItemKeyProperty item in opItem2Items)
            {
                bool isInsert = false;
                for(int i=0;i<opItem2ComboBox.Items.Count;i++)
                {
                    if(((ItemKeyProperty)opItem2ComboBox.Items[i]).Key==item.Key)
                    {
                        isInsert = true;
                        break;
                    }
                }
                if(!isInsert)
                {
                    opItem2ComboBox.Items.Add(item);
                }
            }

            for( int i=opItem2ComboBox.Items.Count-1;i>=0;i--)
            {
                ItemKeyProperty ikp  = (ItemKeyProperty)opItem2ComboBox.Items[i];

                bool isDelete = true;
                foreach (ItemKeyProperty item in opItem2Items)
                {
                    if (item.Key == ikp.Key)
                    {
                        isDelete = false;
                        break;
                    }
                }
                if (isDelete) opItem2ComboBox.Items.RemoveAt(i);
            }

            // Key-item setup for a table source. tableFieldNo is 1-based, so fieldIndex is 0-based
            // and is compared with keyFieldIndex-1. For example, field 3 with key field 1 gives 2
            // != 0, so the item is a non-key field and may need a key item.
            if(item.IsDataSourceTable()) {
                bool isKeyFlag = false;
                Table tbl = this.tmgMng.GetTable(item.itemBase.tableId);
                int fieldIndex = item.itemBase.tableFieldNo-1;

                // Multi and tax tables allow a key item when the stored key id is empty or names
                // an existing item. The printer-store checkbox mirrors the inverted flag but is
                // hidden.
                if(tbl.IsMultiTable() || tbl.IsTaxTable()) {
                    if(fieldIndex!=tbl.header.keyFieldIndex-1) {
                        if (item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "")
                        {
                            isKeyFlag = true;
                        }
                    }
                    usePrinterStoreCheckBox.Checked = !item.itemBase.isNotUserPrinterStoreInfo;
                    usePrinterStoreCheckBox.Visible = false;
                }

                // For a store table, a checked printer-store box disables the key combo. The same
                // non-key-field rule decides whether a key item is allowed.
                if(tbl.IsStoreTable()) {
                    usePrinterStoreCheckBox.Checked = !item.itemBase.isNotUserPrinterStoreInfo;
                    if(fieldIndex!=tbl.header.keyFieldIndex-1) {
                        if (item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "")
                        {
                            isKeyFlag = true;
                        }
                    }
                    if(usePrinterStoreCheckBox.Checked) {
                        keyItemComboBox.Enabled = false;
                    }
                }

                // The key combo is rebuilt from scratch. It lists items bound to the same table's
                // key field and then selects the saved keyItemIdWhenUseMultiTable if it is
                // present. Otherwise nothing is selected.
                if(isKeyFlag) {
                    this.label21.Enabled = !this.readOnly;
                    keyItemComboBox.Items.Clear();
                    foreach(LayoutItemBase lib in item.owner.items) {
                        if(lib.IsDataSource(DataSource.Table)) {
                            if(lib.itemBase.tableId==tbl.header.id) {
                                if(lib.itemBase.tableFieldNo==tbl.header.keyFieldIndex) {
                                    ItemKeyProperty ikp = new ItemKeyProperty();
                                    ikp.Caption = lib.itemBase.caption;
                                    ikp.Key = lib.itemBase.id;
                                    keyItemComboBox.Items.Add(ikp);
                                }
                            }
                        }
                    }
                    for(int i=0;i<keyItemComboBox.Items.Count;i++) {
                        ItemKeyProperty ikp = keyItemComboBox.Items[i] as ItemKeyProperty;
                        if(ikp!=null) {
                            if(ikp.Key==item.itemBase.keyItemIdWhenUseMultiTable) {
                                keyItemComboBox.SelectedIndex = i;
                                break;
                            }
                        }
                    }
                    // A visible checkbox means the store-table path. The combo is enabled only
                    // when the panel is editable and the checkbox is unchecked, and it is emptied
                    // when disabled.
                    if (usePrinterStoreCheckBox.Visible) {
                        keyItemComboBox.Enabled = (!this.readOnly && usePrinterStoreCheckBox.Checked==false);
                        if(keyItemComboBox.Enabled==false) {
                            keyItemComboBox.Items.Clear();
                        }
                    }
                    else {
                        keyItemComboBox.Enabled = !this.readOnly;
                    }
                }
                else {
                    this.label21.Enabled = false;
                    keyItemComboBox.Enabled = false;
                    keyItemComboBox.Items.Clear();
                }
            }

            // Extend-table source, same pattern using extendTableId and extendTableField. It
            // shares keyItemIdWhenUseMultiTable, isNotUserPrinterStoreInfo and label21 with the
            // table path above, so it runs last and its label state wins when both apply.
            if(item.IsExtendDataSourceTable()) {
                bool isKeyExtFlag = false;
                Table tbl = this.tmgMng.GetTable(item.itemBase.extendTableId);
                int fieldIndex = item.itemBase.extendTableField-1;

                if(tbl.IsMultiTable() || tbl.IsTaxTable()) {
                    if(fieldIndex!=tbl.header.keyFieldIndex-1) {
                        if(item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "") {
                            isKeyExtFlag = true;
                        }
                    }
                    extendUsePrinterStoreCheckBox.Checked = !item.itemBase.isNotUserPrinterStoreInfo;
                    extendUsePrinterStoreCheckBox.Visible = false;
                }

                if(tbl.IsStoreTable()) {
                    extendUsePrinterStoreCheckBox.Checked = !item.itemBase.isNotUserPrinterStoreInfo;
                    if(fieldIndex!=tbl.header.keyFieldIndex-1) {
                        if(item.owner.items[item.itemBase.keyItemIdWhenUseMultiTable] != null || item.itemBase.keyItemIdWhenUseMultiTable == "") {
                            isKeyExtFlag = true;
                        }
                    }
                    if(extendUsePrinterStoreCheckBox.Checked) {
                        extendKeyComboBox.Enabled = false;
                    }
                }
                // A code table always gets a key list, whatever the field index.
                if (tbl.IsCodeTable()) {
                    isKeyExtFlag = true;
                }

                if(isKeyExtFlag) {
                    this.label21.Enabled = !this.readOnly;
                    extendKeyComboBox.Items.Clear();
                    foreach(LayoutItemBase lib in item.owner.items) {
                        if(lib.IsDataSource(DataSource.Table)) {
                            if(lib.itemBase.tableId==tbl.header.id) {
                                if(lib.itemBase.tableFieldNo==tbl.header.keyFieldIndex) {
                                    // The edited item is left out of its own extend key list.
                                    if(lib.itemBase.id==item.itemBase.id) continue; // 2015.09.16
                                    ItemKeyProperty ikp = new ItemKeyProperty();
                                    ikp.Caption = lib.itemBase.caption;
                                    ikp.Key = lib.itemBase.id;
                                    extendKeyComboBox.Items.Add(ikp);
                                }
                            }
                        }
                    }
                    for (int i = 0; i < extendKeyComboBox.Items.Count; i++)
                    {
                        ItemKeyProperty ikp = extendKeyComboBox.Items[i] as ItemKeyProperty;
                        if (ikp != null)
                        {
                            if (ikp.Key == item.itemBase.keyItemIdWhenUseMultiTable)
                            {
                                extendKeyComboBox.SelectedIndex = i;
                                break;
                            }
                        }
                    }

                    // Here the enable rule depends on whether the table is a store table, not on
                    // checkbox visibility. An editable panel with the box checked still disables
                    // and empties the combo.
                    if (tbl.IsStoreTable()) {
                        extendKeyComboBox.Enabled = ((this.readOnly) ? false : (extendUsePrinterStoreCheckBox.Checked) ? false : true);
                        if(extendKeyComboBox.Enabled==false) {
                            extendKeyComboBox.Items.Clear();
                        }
                    } else {
                        extendKeyComboBox.Enabled = ((this.readOnly) ? false : true);
                    }
                }
                else {
                    this.label21.Enabled = false;
                    extendKeyComboBox.Enabled = false;
                    extendKeyComboBox.Items.Clear();
                }
            }

            // Lowered only after all lists and combos have been updated.
            this.isAutoSet = false;
        }









        #region ===== EVENTS =====

        /// <summary>
        /// When focus leaves the fixed-text box while the fixed source is selected, the value is
        /// saved. enableChangeFixData is true only for the duration of the SetProperty call.
        /// </summary>
        private void fixTextBox_Leave(object sender, EventArgs e) {
            if(this.fixRadioButton.Checked) {
                this.enableChangeFixData = true;
                this.SetProperty();
                this.enableChangeFixData = false;
            }
        }

        #endregion

        #region ===== METHODS =====
        /// <summary>
        /// Re-runs Init for the current item first, then applies readOnly, so these enable states
        /// are set after whatever Init sets.
        /// </summary>
        public void SetReadOnlyUI() {
            this.Init(this.item);
            this.datasourceGroupBox.Enabled = !this.readOnly;
            this.inputTempGroupBox.Enabled = !this.readOnly;
            this.SetInputPanelReadOnly();
        }

        /// <summary>
        /// All eight input panels follow the same inverted readOnly flag.
        /// </summary>
        private void SetInputPanelReadOnly() {
            this.panelSP1.Enabled = !this.readOnly;
            this.panelSP2.Enabled = !this.readOnly;
            this.panelSP3.Enabled = !this.readOnly;
            this.panelSP4.Enabled = !this.readOnly;
            this.panelSP5.Enabled = !this.readOnly;
            this.panelSP6.Enabled = !this.readOnly;
            this.panelSP7.Enabled = !this.readOnly;
            this.panelSP8.Enabled = !this.readOnly;
        }

        /// <summary>
        /// True only when the table source is chosen and the selected field is the key field of a
        /// table whose caption matches the selected table text. Tables are matched by caption
        /// string against the current partner data.
        /// </summary>
        public bool IsTableKeyField() {
            if(this.tableRadioButton.Checked == false) return false;

            object selectedTableItem = this.tableComboBox.SelectedItem;
            
            if(selectedTableItem==null)
                return false;
            string selectedTableName = selectedTableItem.ToString();

            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            foreach(Table tbl in pd.tableManager.tables) {
                if(selectedTableName==tbl.header.caption) {
                    // Returns false when no field is selected, before SelectedItem would be read.
                    if(this.tableFieldComboBox.SelectedIndex<0) return false;
                    string selectedFieldName = this.tableFieldComboBox.SelectedItem.ToString();
                    for(int i=0;i<tbl.fields.Count;i++) {
                        // keyFieldIndex is 1-based, so list index i matches when keyFieldIndex
                        // equals i+1. For example, the first field, i=0, is the key when
                        // keyFieldIndex is 1.
                        if(selectedFieldName==tbl.fields[i].caption && tbl.header.keyFieldIndex==i+1) {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Disposes the designer components container only on an explicit dispose, then lets the
        /// base control release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && (components!=null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
