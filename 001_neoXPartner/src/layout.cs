/*
 * Holds one label layout: a header, discount, beef and master settings, and a list of child
 * layouts that each own their items. FromNeoXLayout and ToNeoXLayout convert between this editing
 * model and the neoXLayout file model. On the way out, the header and label sizes are recomputed
 * first, each child copy is turned back to rotation 0, and the item order is matched to the input
 * order of the child with cid 100. UndoWrite/UndoRead and WriteTail/ReadTail serialize the same
 * state as length-prefixed blocks whose field order must match exactly. Most editing helpers act
 * on the child selected by currentChildLayoutCid and reach presets and tables through owner.owner.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner {
    /// <summary>
    /// The undo pair (UndoWrite/UndoRead) and the tail pair (WriteTail/ReadTail) are each other's
    /// mirror images, so a field added to one side of a pair must be added to the other at the same
    /// position, or every later field is read from the wrong offset.
    /// </summary>
    public class Layout : IDisposable, IUndoWrite, IUndoData, IWriteTail {
        /// <summary>
        /// Written first into every undo block as a fixed-width ASCII field; UndoRead consumes the
        /// same undoFlagSize bytes so that the guid and header that follow start at the right
        /// position.
        /// </summary>
        public const string undoFlag = "Layout";
        /// <summary>
        /// Width of the marker field in the undo stream; changing it shifts every following field,
        /// so buffers written with the old width would no longer line up with UndoRead.
        /// </summary>
        public const int undoFlagSize = 32;

        /// <summary>
        /// Parent manager; owner.owner is dereferenced for presetManager, tableManager, GetPreset
        /// and ImportBeefTable, so DeletePresetColumnNotExist, InitDiscountInputItemAndPreset,
        /// InitBeefLayout and GetChildLayoutFromData need it set. CopyTo shares this reference
        /// rather than copying the manager.
        /// </summary>
        public LayoutManager owner = null;
        /// <summary>
        /// Backing store for partnerId; UndoWrite stores its string as exactly 36 ASCII characters
        /// and CopyTo gives a copy the same value, so a copied layout keeps the same partner id
        /// until it is reassigned.
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();
        /// <summary>
        /// Its type field drives every IsXxxLayout check, it names the key, barcode, index,
        /// department and filter items by id, and PrepareToNeoXLayout overwrites presetSize and
        /// userPresetLen in it before each export.
        /// </summary>
        public neoXLayoutHeader header = new neoXLayoutHeader();
        public neoXLayoutDiscount discount = new neoXLayoutDiscount();
        public neoXLayoutBeef beef = new neoXLayoutBeef();
        public neoXLayoutMaster master = new neoXLayoutMaster();
        // 内容は ChildLayout のイテレーションを参照。
        public List<ChildLayout> childLayouts = new List<ChildLayout>();
        /// <summary>
        /// Selects the child returned by GetCurrentChildLayout; the default 100 matches the default
        /// cid of GetChildLayout. DeleteChildLayout sets it to 0 when the only child is removed,
        /// and GetCurrentChildLayout then returns null unless a child has cid 0.
        /// </summary>
        public int currentChildLayoutCid = 100;
        /// <summary>
        /// Compared in Equals, copied in CopyTo and written to the undo stream; ToNeoXLayout does
        /// not put it into the file model.
        /// </summary>
        public bool isColorfulDateTimeText = true;
        /// <summary>
        /// Not included in Equals, CopyTo, the undo stream or the tail block, so a copy or an undo
        /// round trip leaves this object as it was created.
        /// </summary>
        public BeefInputData beefInput = new BeefInputData();
        /// <summary>
        /// Makes Dispose run its body once; later calls return at once.
        /// </summary>
        private bool isDisposed = false;

        public Layout() {
        }


        // 変更を加えたらHashCodeメソッドも見直すこと。
        public override bool Equals(object obj) {
            // Reference equality short-cuts the field-by-field comparison below.
            if(base.Equals(obj)) return true;

            // Scalars are compared first, then the four section objects, then the children
            // pairwise by list index, so two layouts holding the same children in a different
            // order are not equal. owner and beefInput take no part in the comparison.
            Layout lyt = obj as Layout;
            if(lyt == null) return false;
            if(!lyt.guid.Equals(guid)) return false;
            if(lyt.currentChildLayoutCid != currentChildLayoutCid) return false;
            if(lyt.isColorfulDateTimeText != isColorfulDateTimeText) return false;

            if(!lyt.header.Equals(header)) return false;
            if(!lyt.discount.Equals(discount)) return false;
            if(!lyt.master.Equals(master)) return false;
            if(!lyt.beef.Equals(beef)) return false;
            if(lyt.childLayouts.Count != childLayouts.Count) return false;

            for(int i = 0; i < childLayouts.Count; i++) {
                if(!lyt.childLayouts[i].Equals(childLayouts[i])) return false;
            }
            return true;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Example: caption "A", id 5, type Discount and two children give "A(5)[Discount] -
        /// ChildLayout: 2".
        /// </summary>
        public override string ToString() {
            return string.Format("{0}({1})[{2}] - ChildLayout: {3}", header.caption, header.id, header.type, childLayouts.Count);
        }

        /// <summary>
        /// Linear search that returns the first child whose cid matches, or null. Called without an
        /// argument it looks for cid 100, which is also the child GetSaveOrder and
        /// GetChildLayoutFromData fall back to.
        /// </summary>
        public ChildLayout GetChildLayout(int cid = 100) {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.cid == cid) return clyt;
            }
            return null;
        }

        /// <summary>
        /// Replaces the four section objects with Copy() results and rebuilds childLayouts from the
        /// file model. Each file item is wrapped in the matching editor item type. isFromNeo7 only
        /// adds a ResetEmptyShowOrder call per child after AfterRead.
        /// </summary>
        public void FromNeoXLayout(neoXLayout lyt, bool isFromNeo7 = false) {
            header = lyt.header.Copy();
            discount = lyt.discount.Copy();
            beef = lyt.beef.Copy();
            master = lyt.master.Copy();

            childLayouts.Clear();
            foreach(neoXChildLayout clyt in lyt.childLayouts) {
                ChildLayout child = new ChildLayout();
                child.header = clyt.header.Copy();
                // In the file model both areas live inside header.areaCopy; here they are moved
                // into the child's own area wrappers, and ToNeoXLayout writes them back into
                // header.areaCopy.
                child.area1.area = clyt.header.areaCopy.area1.Copy();
                child.area2.area = clyt.header.areaCopy.area2.Copy();
                child.freeBarcode.freeBarcode = clyt.freeBarcode.Copy();
                child.freeSize.freeSize = clyt.freeSize.Copy();
                child.printSetting = clyt.printSetting.Copy();
                child.cid = clyt.cid;
                child.owner = this;

                // Fixed data and formulas are copied entry by entry through the indexer, so the
                // child ends up with exactly the source's keys and any key already present takes
                // the source's value.
                child.fixDatas.Clear();
                foreach(var pair in clyt.fixDatas) {
                    child.fixDatas[pair.Key] = pair.Value;
                }

                child.formulas.Clear();
                foreach(var pair in clyt.formulas) {
                    child.formulas[pair.Key] = pair.Value;
                }

                // Each case sets item and itemBase to the same copied object, so changes made
                // through either view are seen by both. A file item whose type matches no case is
                // not added to the child.
                foreach(neoXItemBase clytItem in clyt.items) {
                    switch(clytItem.type) {
                    case ItemType.Text: {
                            TextItem item = new TextItem();
                            item.item = ((neoXTextItem)clytItem).Copy();
                            item.itemBase = item.item;
                            // The wrapper is added to the child before its type-specific fix-ups
                            // run, so later changes to item.item, such as the barcode type
                            // conversion below, act on the object already held by the child.
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.Barcode: {
                            BarcodeItem item = new BarcodeItem();
                            item.item = ((neoXBarcodeItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);

                            // Neo10ではQRを廃止した為、Neo10で読み込んだときはGS1QRに変換する。
                            if(item.item.barType == BarcodeType.QR) {
                                // The converted item gets qr.version 0 and isUseGS1 false, so its
                                // QR settings are reset rather than carried over from the old
                                // barcode.
                                item.item.barType = BarcodeType.GS1QR;
                                item.item.qr.version = 0;
                                item.item.qr.isUseGS1 = false;
                            }
                            break;
                        }
                    case ItemType.Image: {
                            ImageItem item = new ImageItem();
                            item.item = ((neoXImageItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.Time: {
                            DateTimeItem item = new DateTimeItem();
                            item.item = ((neoXDateTimeItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.Price: {
                            PriceItem item = new PriceItem();
                            item.item = ((neoXPriceItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.PresetNo: {
                            PresetNoItem item = new PresetNoItem();
                            item.item = ((neoXPresetNoItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.SpecialItem: {
                            SpecialItem item = new SpecialItem();
                            item.item = ((neoXSpecialItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.Line: {
                            LineItem item = new LineItem();
                            item.item = ((neoXLineItem)clytItem).Copy();
                            item.itemBase = item.item;

                            // Only a plain Line whose start and end differ on both axes is marked
                            // oblique. Example: (10,10) to (50,30) is oblique, while (10,10) to
                            // (50,10) is not. Width and height are the absolute spans, 40 and 20
                            // in the first case, whatever the line type.
                            if(item.item.lineItemType == LineItemType.Line) {
                                if(item.item.x != item.item.endX && item.item.y != item.item.endY) {
                                    item.isOpliqe = true;
                                }
                            }
                            item.width = Math.Abs(item.item.x - item.item.endX);
                            item.height = Math.Abs(item.item.y - item.item.endY);
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.Counter: {
                            CounterItem item = new CounterItem();
                            item.item = ((neoXCounterItem)clytItem).Copy();
                            item.itemBase = item.item;
                            child.AddItem(item, true);
                            break;
                        }
                    case ItemType.Discount: {
                            DiscountItem item = new DiscountItem();
                            item.item = ((neoXDiscountItem)clytItem).Copy();
                            item.itemBase = item.item;
                            // InitDisc runs before AddItem, so the child receives a discount item
                            // that is already initialised.
                            item.InitDisc();

                            child.AddItem(item, true);
                            break;
                        }
                    }
                }
                // The child is appended to childLayouts before AfterRead runs. When isFromNeo7 is
                // set, ResetEmptyShowOrder runs last, after AfterRead has finished.
                childLayouts.Add(child);
                child.AfterRead();

                if(isFromNeo7) {
                    child.ResetEmptyShowOrder();
                }
            }
        }

        /// <summary>
        /// Builds a file-model copy of this layout. PrepareToNeoXLayout runs first and writes
        /// presetSize, userPresetLen and each child's layoutWidth/layoutHeight into the live
        /// objects, so those recomputed values remain on this layout after the export.
        /// </summary>
        public neoXLayout ToNeoXLayout() {
            PrepareToNeoXLayout();

            neoXLayout lyt = new neoXLayout();
            lyt.header = header.Copy();
            lyt.discount = discount.Copy();
            lyt.beef = beef.Copy();
            lyt.master = master.Copy();

            // Stays null until the first child is processed. After that it holds the save order,
            // which is taken from the cid 100 child and is used to reorder every later child.
            List<LayoutInputStruct> order1 = null;
            foreach(ChildLayout clyt1 in childLayouts) {
                // Rotation and reordering are done on a copy, so the child being edited keeps its
                // rotation and item order.
                ChildLayout clyt = clyt1.Copy();

                // 90,270を入れるとcurrentRotationは0,180になるので.headerで上書きする
                clyt.header.rot = clyt.rotation;
                // Rotating the copy to R0 moves its items into unrotated coordinates. The rotation
                // itself is preserved in header.rot, which was set just above.
                clyt.Rotate(LabelRotation.R0, DataCenter.GetET());

                clyt.PrepareToNeoXChildLayout();

                neoXChildLayout newClyt = new neoXChildLayout();
                newClyt.header = clyt.header.Copy();
                newClyt.header.areaCopy.area1 = clyt.area1.area.Copy();
                newClyt.header.areaCopy.area2 = clyt.area2.area.Copy();
                newClyt.freeBarcode = clyt.freeBarcode.freeBarcode.Copy();
                newClyt.freeSize = clyt.freeSize.freeSize.Copy();
                newClyt.printSetting = clyt.printSetting.Copy();
                newClyt.cid = clyt.cid;
                newClyt.owner = lyt;

                newClyt.fixDatas.Clear();
                foreach(var pair in clyt.fixDatas) {
                    newClyt.fixDatas[pair.Key] = pair.Value;
                }

                newClyt.formulas.Clear();
                foreach(var pair in clyt.formulas) {
                    newClyt.formulas[pair.Key] = pair.Value;
                }

                // 最初の児レイアウトに基づいてソートして保存
                // 後は続くことに合わせる
                if(order1 == null) {
                    order1 = GetSaveOrder();
                }
                else {
                    // Later children are rebuilt so that the items named in order1 come first, in
                    // that order, looked up by id in this child.
                    LayoutItemBaseCollection its = new LayoutItemBaseCollection();
                    order1.ForEach(it2 => {
                        its.Add(clyt.items[it2.id]);
                    });

                    // 違うIDのものが有ったときはー
                    clyt.items.ForEach(it2 => {
                        if(its[it2.itemBase.id] == null) {
                            its.Add(it2);
                        }
                    });

                    clyt.items = its;
                }

                // Each wrapped item contributes a Copy() of its file-model object. Items whose
                // type matches no case are left out of the exported child.
                foreach(LayoutItemBase clytItem1 in clyt.items) {
                    switch(clytItem1.itemBase.type) {
                    case ItemType.Text: {
                            neoXTextItem item = ((neoXTextItem)clytItem1.itemBase).Copy();

                            // A vertical text item is exported as a normal text box turned a
                            // quarter turn. The width and height are swapped, and the origin is
                            // shifted by the new height, which is the original width.
                            if(((TextItem)clytItem1).isVerText) {
                                // 縦TEXTはチェック駆除
                                var w = item.textBox.width;
                                item.textBox.width = item.textBox.height;
                                item.textBox.height = w;

                                var r = item.printProperty.rotate;
                                var x = item.x;
                                var y = item.y;
                                var width = item.textBox.width;
                                var height = item.textBox.height;
                                // Mapping: 0→270 with x += h, 90→0 with y -= h, 180→90 with x -=
                                // h, 270→180 with y += h. Example: rotate 0, x 100, box 40 wide
                                // and 200 high becomes rotate 270, box 200×40, x 140.
                                switch(item.printProperty.rotate) {
                                case ItemRotate.Rotate0:
                                    item.printProperty.rotate = ItemRotate.Rotate270;
                                    item.x += height;
                                    break;
                                case ItemRotate.Rotate90:
                                    item.printProperty.rotate = ItemRotate.Rotate0;
                                    item.y -= height;
                                    break;
                                case ItemRotate.Rotate180:
                                    item.printProperty.rotate = ItemRotate.Rotate90;
                                    item.x -= height;
                                    break;
                                case ItemRotate.Rotate270:
                                    item.printProperty.rotate = ItemRotate.Rotate180;
                                    item.y += height;
                                    break;
                                }
                            }

                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Barcode: {
                            neoXBarcodeItem item = ((neoXBarcodeItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Image: {
                            neoXImageItem item = ((neoXImageItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Time: {
                            neoXDateTimeItem item = ((neoXDateTimeItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Price: {
                            neoXPriceItem item = ((neoXPriceItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.PresetNo: {
                            neoXPresetNoItem item = ((neoXPresetNoItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.SpecialItem: {
                            neoXSpecialItem item = ((neoXSpecialItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Line: {
                            neoXLineItem item = ((neoXLineItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Counter: {
                            neoXCounterItem item = ((neoXCounterItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    case ItemType.Discount: {
                            neoXDiscountItem item = ((neoXDiscountItem)clytItem1.itemBase).Copy();
                            newClyt.items.Add(item);
                            break;
                        }
                    }
                }

                // 一括値引で価格指定バーの追加
                foreach(neoXItemBase it in newClyt.items) {
                    if(it.id == "%009") {
                        neoXDiscountItem pseudo = it as neoXDiscountItem;
                        foreach(neoXItemBase it2 in newClyt.items) {
                            neoXDiscountItem item2 = it2 as neoXDiscountItem;
                            if(item2 != null) {
                                if(item2.type == DiscountItemType.Barcode) {
                                    pseudo.barcode = item2.barcode.Copy();
                                    break;
                                }
                            }
                        }
                        break;
                    }
                }

                // The exported child's owner was set to lyt earlier, so each exported child points
                // at the new file model and not at this Layout.
                lyt.childLayouts.Add(newClyt);
            }
            return lyt;
        }

        /// <summary>
        /// Recomputes header totals from the current data before export. presetSize is the sum of
        /// dataLen over the save order, each term cast to short; for example input items with
        /// dataLen 13, 5 and 6 give 24.
        /// </summary>
        void PrepareToNeoXLayout() {
            // presetSizeの計算
            List<LayoutInputStruct> order = GetSaveOrder();
            header.presetSize = 0;
            foreach(LayoutInputStruct ls in order) {
                header.presetSize += (short)ls.dataLen;
            }

            // presetExtsLengthの計算
            header.userPresetLen = 0;
            for(int i = 0; i < header.presetExtType.Length; i++) {
                if(header.presetExtType[i] > 0) {
                    header.userPresetLen += header.presetExtLength[i];
                }
            }
            // Children whose GetLabel returns null keep their previous layout size. GetLabelDot(0)
            // runs before heightD and widthD are read.
            foreach(ChildLayout clyt in childLayouts) {
                PartnerLabel lb = clyt.GetLabel();
                if(lb != null) {
                    lb.GetLabelDot(0);
                    // A two-page child doubles the label height; for example heightD 400 gives
                    // 800. The value is cast to short, and a free-size child is then forced to 0
                    // on the next line.
                    clyt.header.layoutHeight = (short)(clyt.header.isTowPages ? lb.heightD * 2 : lb.heightD);
                    clyt.header.layoutWidth = (short)(lb.widthD);

                    // フリーサイズときは layoutHightは0
                    if(clyt.header.isFreeSize) clyt.header.layoutHeight = 0;
                }
            }
        }

        /// <summary>
        /// Builds the preset/save order from the cid 100 child only, listing its data-source-input
        /// items in item order with id, caption and dataLen. It returns an empty list when no child
        /// has cid 100.
        /// </summary>
        public List<LayoutInputStruct> GetSaveOrder() {
            List<LayoutInputStruct> order = new List<LayoutInputStruct>();
            ChildLayout clyt = GetChildLayout();
            if(clyt == null) return order;

            foreach(LayoutItemBase it in clyt.items) {
                if(it.IsDataSourceInput()) {
                    LayoutInputStruct ls = new LayoutInputStruct();
                    ls.id = it.itemBase.id;
                    ls.caption = it.itemBase.caption;
                    ls.dataLen = it.itemBase.dataLen;
                    order.Add(ls);
                }
            }

            return order;
        }

        /// <summary>
        /// Alias for guid.guid. Setting it changes the string on the existing PartnerGUId object;
        /// no new object is created.
        /// </summary>
        public string partnerId {
            get {
                return guid.guid;
            }
            set {
                guid.guid = value;
            }
        }

        /// <summary>
        /// Disposes every child but leaves them in childLayouts; because of the isDisposed flag a
        /// second call does nothing.
        /// </summary>
        public void Dispose() {
            if(isDisposed) return;
            isDisposed = true;
            foreach(ChildLayout clyt in childLayouts) {
                clyt.Dispose();
            }
        }

        /// <summary>
        /// Creates an empty child with the first free cid and the layout's caption. The new child
        /// is not made current; NewChildLayout does that instead.
        /// </summary>
        public ChildLayout AddAChildLayout() {
            ChildLayout clyt = new ChildLayout();
            clyt.cid = GetAFreeChildLayoutCid();
            childLayouts.Add(clyt);
            clyt.owner = this;
            clyt.header.caption = header.caption;
            return clyt;
        }

        /// <summary>
        /// Walks neoXConst.layout_cids in order and returns the first value no child is using.
        /// Example: with cids [100,101,102] and children 100 and 102, it returns 101. It returns
        /// int.MaxValue when every listed cid is taken.
        /// </summary>
        int GetAFreeChildLayoutCid() {
            var layoutCids = new List<int>(neoXConst.layout_cids);
            foreach(int i in layoutCids) {
                bool flag = false;
                foreach(ChildLayout clyt in childLayouts) {
                    if(clyt.cid == i) {
                        flag = true;
                        break;
                    }
                }
                if(!flag) {
                    return i;
                }
            }
            return int.MaxValue;
        }

        public bool IsCopyLayout() {
            return header.type == LayoutType.CopyLayout;
        }

        public bool IsDiscLayout() {
            return header.type == LayoutType.Discount;
        }

        public bool IsBeefLayout() {
            return header.type == LayoutType.Beef;
        }

        public bool IsNoneLayout() {
            return header.type == LayoutType.None;
        }

        public bool IsTableLayout() {
            return header.type == LayoutType.TableLayout;
        }

        public bool IsPOPingNetzXLayout() {
            return header.type == LayoutType.POPingNetzXLayout;
        }

        /// <summary>
        /// True for any of the ten custom layout types, Custum1 to Custum10.
        /// </summary>
        public bool IsCustomLayout() {
            return header.type == LayoutType.Custum1 || header.type == LayoutType.Custum2 ||
                header.type == LayoutType.Custum3 || header.type == LayoutType.Custum4 ||
                header.type == LayoutType.Custum5 || header.type == LayoutType.Custum6 ||
                header.type == LayoutType.Custum7 || header.type == LayoutType.Custum8 ||
                header.type == LayoutType.Custum9 || header.type == LayoutType.Custum10;
        }

        public bool IsPrintLayout() {
            return header.type == LayoutType.PrintLayout;
        }

        public bool IsLayoutType(LayoutType t) {
            return header.type == t;
        }

        public bool IsMasterLayout() {
            return header.type == LayoutType.MasterLayout;
        }

        /// <summary>
        /// Builds a fresh Layout and fills it through CopyTo, so Copy and CopyTo always transfer
        /// the same fields.
        /// </summary>
        public Layout Copy() {
            Layout lyt = new Layout();
            CopyTo(lyt);
            return lyt;
        }

        /// <summary>
        /// Overwrites the target with this layout's state. The target's existing children are
        /// disposed before the list is cleared, and each copied child's owner is set to the target.
        /// beefInput is not transferred.
        /// </summary>
        public void CopyTo(Layout lyt) {
            lyt.owner = owner;
            lyt.currentChildLayoutCid = currentChildLayoutCid;

            foreach(ChildLayout clyt in lyt.childLayouts) {
                clyt.Dispose();
            }
            lyt.childLayouts.Clear();
            foreach(ChildLayout clyt in childLayouts) {
                ChildLayout copyChild = clyt.Copy();
                copyChild.owner = lyt;
                lyt.childLayouts.Add(copyChild);
            }

            lyt.header = header.Copy();
            lyt.discount = discount.Copy();
            lyt.beef = beef.Copy();
            lyt.master = master.Copy();
            lyt.guid = guid.Copy();
            lyt.isColorfulDateTimeText = isColorfulDateTimeText;
        }

        /// <summary>
        /// Serializes the whole layout into a temporary buffer, then writes the buffer's length
        /// followed by its bytes. The length prefix lets UndoRead read exactly this block. Field
        /// order: marker, guid, the four sections, current cid, colour flag, child count, then each
        /// child.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et) {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

            pb.WriteAsciiString(undoFlag, undoFlagSize);

            pb.WriteAsciiString(guid.guid, 36);
            header.Write(pb, et);
            discount.Write(pb, et);
            beef.Write(pb, et);
            master.Write(pb, et);
            pb.WriteInt(currentChildLayoutCid);
            pb.WriteBool(isColorfulDateTimeText);
            pb.WriteInt(childLayouts.Count);
            foreach(ChildLayout clyt in childLayouts) {
                clyt.UndoWrite(pb, et);
            }

            // The prefix is the inner buffer length cast to int, read back first by UndoRead.
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// Reads a block written by UndoWrite through a sub-buffer sized by the length prefix.
        /// Fields are read in exactly the order UndoWrite wrote them. The marker is read only to
        /// move past its fixed width.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et) {
            int s = read.ReadInt();
            PartnerBuffer pr = PartnerBuffer.MakeAPartnerBuffer(read, s);

            string undoFlag1 = pr.ReadAsciiString(undoFlagSize);

            // guid gets a new PartnerGUId rather than being assigned in place, so objects still
            // holding the old guid object do not see the restored value.
            guid = new PartnerGUId();
            guid.guid = pr.ReadAsciiString(36);
            header.Read(pr, et);
            discount.Read(pr, et);
            beef.Read(pr, et);
            master.Read(pr, et);
            currentChildLayoutCid = pr.ReadInt();
            isColorfulDateTimeText = pr.ReadBool();

            int num = pr.ReadInt();

            // Existing children are disposed before the list is cleared. Each child is rebuilt
            // from the stream and receives its owner only after its own UndoRead has finished.
            foreach(ChildLayout clyt in childLayouts) {
                clyt.Dispose();
            }
            childLayouts.Clear();
            for(int i = 0; i < num; i++) {
                ChildLayout clyt = new ChildLayout();
                clyt.UndoRead(pr, et);
                childLayouts.Add(clyt);
                clyt.owner = this;
            }

            pr.Dispose();
        }

        /// <summary>
        /// Collects the captions of every item already in the target child.
        /// DifferenceText.GetDifferenceText then derives the pasted item's caption from its own
        /// caption and those captions.
        /// </summary>
        public string GetPasteItemCaption(ChildLayout clyt, LayoutItemBase ib, EncodeTransfer et) {
            List<string> used = new List<string>();
            foreach(LayoutItemBase it in clyt.items) {
                used.Add(it.itemBase.caption);
            }
            return DifferenceText.GetDifferenceText(ib.itemBase.caption, used, et);
        }

        public bool HasMultiChildLayout() {
            return childLayouts.Count > 1;
        }

        /// <summary>
        /// True as soon as any child has a tax-rate item or uses an all-fix tax; false when there
        /// are no children.
        /// </summary>
        public bool IsUseTaxRate() {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.HasTaxRateItem() || clyt.IsUseAllFixTax()) return true;
            }
            return false;
        }

        /// <summary>
        /// Removes preset columns that no longer match an input item of the current child. It loops
        /// backwards from the last column down to index 1, so removing a column does not shift
        /// columns not yet visited, and column 0 is never examined. PresetNo and Preset_Row_Flag
        /// are always kept.
        /// </summary>
        public void DeletePresetColumnNotExist() {
            ChildLayout clyt = GetCurrentChildLayout();
            Preset pre = owner.owner.presetManager.GetPreset(header.id);
            for(int i = pre.data.Columns.Count - 1; i >= 1; i--) {
                DataColumn c = pre.data.Columns[i];
                if(c.ColumnName == "PresetNo" || c.ColumnName == "Preset_Row_Flag") continue; // レイアウトを関係なく残す
                LayoutItemBase lyi = clyt.items[c.ColumnName];
                // A column is removed when the current child has no item with that id, or has one
                // whose data source is not Input.
                if(lyi == null || !lyi.IsDataSource(DataSource.Input)) {
                    pre.RemoveColumn(c.ColumnName);
                }
            }
        }

        public ChildLayout GetCurrentChildLayout() {
            return GetChildLayout(currentChildLayoutCid);
        }

        /// <summary>
        /// Turns this layout into a discount layout and returns a one-row preset for it. The new
        /// child receives a free cid and the wizard's label gid but is not made current. Step7
        /// options are written before the discount fields are set, and the preset is returned
        /// without being registered anywhere.
        /// </summary>
        public Preset InitDiscountLayout(EncodeTransfer et, DiscWizardOption op) {
            header.type = LayoutType.Discount;

            ChildLayout clyt = new ChildLayout();
            clyt.cid = GetAFreeChildLayoutCid();
            clyt.header.labelGid = op.Label.Label.label.gid;
            childLayouts.Add(clyt);
            clyt.owner = this;

            clyt.printSetting.printMode = neoXPrintMode.PeelOff;
            clyt.header.isTowPages = false;

            // ここでStep7の内容を移す
            op.Step7.Option.WriteToLayout(this);

            // ここから値引専用データー
            discount.orDiscountGroups = op.Step2.group;
            discount.isInsertZerosToUserNO = op.Step3.IsFullZero;
            // needManagerNO is cleared and then rebuilt from the wizard flags, so its old bits
            // never survive. Example: both Step3 flags set give MaxPrice | NewPrice. The same
            // mapping appears in ModifyDiscLayout, and the two must stay in step.
            discount.needManagerNO = NeedManagerNOEnum.None;
            discount.discountPriceLen = (byte)op.Step4.PriceLength;
            discount.isShowOldPriceInputMenu = op.Step2.ShowOldPriceMenu;
            discount.isOldPriceNecessary = op.Step2.MustOldPrice;
            discount.isDiscOldPriceNotNew = op.Step2.OldPriceNotNew;
            discount.isJan2 = op.Step4.IsJan2;
            discount.jan2FirstFlag = op.Step4.Jan2FirstFlag;
            discount.jan2SecondFlag = op.Step4.Jan2SecondFlag;
            if(op.Step3.IsMaxPriceUser) {
                discount.needManagerNO |= NeedManagerNOEnum.MaxPrice;
            }
            if(op.Step3.IsNewPriceUser) {
                discount.needManagerNO |= NeedManagerNOEnum.NewPrice;
            }

            // 値引9桁目のバックパーコードを設定
            clyt.MakeDiscOutBarcode(op, et);

            // ここまで値引専用データー

            foreach(ChildLayout clyt1 in childLayouts) {
                clyt1.SetDiscountGroup();
            }

            Preset pst = new Preset();
            pst.layoutid = header.id;

            // The single row gets a fresh row flag from Preset.GetRowFlag, and its extension
            // record is stored in rowExtsDic under that same flag, which links the row to its
            // extensions.
            DataRow r = pst.data.NewRow();
            long rf = Preset.GetRowFlag();
            r["Preset_Row_Flag"] = rf;
            pst.data.Rows.Add(r);
            PresetRowExt rx = new PresetRowExt();
            MakeAPresetRowExt(rx);
            pst.rowExtsDic[rf] = rx;

            return pst;
        }

        /// <summary>
        /// Sets the same discount group on every child; the local cs refers to the live list
        /// itself, not a copy of it.
        /// </summary>
        public void SetDiscountGroupsEnum(DiscountGroupsEnum de) {
            List<ChildLayout> cs = childLayouts;
            cs.ForEach(a => {
                a.currentDiscount = de;
            });
        }

        // ここから値引専用ロジック
        public void ModifyDiscLayout(DiscWizardOption op, EncodeTransfer et) {
            if(!IsDiscLayout()) return;
            // まず今までのDiscWizardOptionを抽出する
            ChildLayout clyt = GetCurrentChildLayout();
            DiscWizardOption oop = clyt.ToDiscOption();

            discount.orDiscountGroups = op.Step2.group;
            discount.isInsertZerosToUserNO = op.Step3.IsFullZero;
            discount.needManagerNO = NeedManagerNOEnum.None;
            discount.discountPriceLen = (byte)op.Step4.PriceLength;
            discount.isShowOldPriceInputMenu = op.Step2.ShowOldPriceMenu;
            discount.isOldPriceNecessary = op.Step2.MustOldPrice;
            discount.isDiscOldPriceNotNew = op.Step2.OldPriceNotNew;
            discount.isJan2 = op.Step4.IsJan2;
            discount.jan2FirstFlag = op.Step4.Jan2FirstFlag;
            discount.jan2SecondFlag = op.Step4.Jan2SecondFlag;
            if(op.Step3.IsMaxPriceUser) {
                discount.needManagerNO |= NeedManagerNOEnum.MaxPrice;
            }
            if(op.Step3.IsNewPriceUser) {
                discount.needManagerNO |= NeedManagerNOEnum.NewPrice;
            }
            // ここまで値引専用データー

            foreach(ChildLayout clyt1 in childLayouts) {
                clyt1.ModifyDiscLayout(op, oop, et);
            }
        }

        /// <summary>
        /// Each flag is truncated to a byte. Example: 300 is stored as 44.
        /// </summary>
        public void SetAllDiscFlag(int percentF, int priceF, int newpriceF) {
            discount.percentOffFlag = (byte)percentF;
            discount.priceOffFlag = (byte)priceF;
            discount.newPriceFlag = (byte)newpriceF;
        }

        /// <summary>
        /// Appends the id in parentheses only when ProgramSetting.IsAddVerDev() is true. Example:
        /// caption "A" and id 5 give "A(5)"; otherwise just "A".
        /// </summary>
        public string GetDevCaption() {
            return ProgramSetting.IsAddVerDev() ? string.Format("{0}({1})", header.caption, header.id) : header.caption;
        }

        /// <summary>
        /// Clears the record's list and adds one extension entry for each slot of
        /// header.presetExtType, with the matching type and length and empty data. This keeps each
        /// preset row in line with the header's extension layout.
        /// </summary>
        public void MakeAPresetRowExt(PresetRowExt pre) {
            pre.extList.Clear();
            for(int i = 0; i < header.presetExtType.Length; i++) {
                PresetRowExt.PresetExt pe = new PresetRowExt.PresetExt();
                pe.type = header.presetExtType[i];
                pe.length = header.presetExtLength[i];
                pe.data = "";
                pre.extList.Add(pe);
            }
        }

        /// <summary>
        /// Builds a preset table with a long Preset_Row_Flag column first and PresetNo second. One
        /// column follows for each save-order item: those in the current child's input order come
        /// first, then the rest in save order. Example: save order [A,B,C] and input order [C,A]
        /// give flag, PresetNo, C, A, B.
        /// </summary>
        public Preset NewDiscountPreset() {
            Preset pst = new Preset();
            pst.layoutid = header.id;

            ChildLayout clyt = GetCurrentChildLayout();
            List<LayoutInputStruct> order = clyt.GetInputOrder();    // このレイアウトでの順序
            List<LayoutInputStruct> fullOrder = GetSaveOrder();      // 全体の順序
            neoXLayoutHeader hdr = header;
            int size = hdr.presetSize;

            // データー構造の作成
            if(pst.data != null) {
                pst.data.Dispose();
            }
            pst.data = new DataTable();
            DataColumn flagCol = new DataColumn();
            flagCol.ColumnName = "Preset_Row_Flag";
            flagCol.Caption = "Preset_Row_Flag";
            flagCol.DataType = typeof(long);
            pst.data.Columns.Add(flagCol);
            DataColumn col = new DataColumn();
            col.ColumnName = "PresetNo";
            col.Caption = PartnerRes.PresetNoColumnKey;
            pst.data.Columns.Add(col);

            List<DataColumn> cols = new List<DataColumn>();
            foreach(LayoutInputStruct order1 in fullOrder) {
                col = new DataColumn();
                col.ColumnName = order1.id;
                col.Caption = order1.caption;
                cols.Add(col);
            }

            // order で並ぶ
            foreach(LayoutInputStruct ls in order) {
                // A matched column is removed from cols as soon as it is added, so an id repeated
                // in the input order is added only once, and cols ends up holding only the
                // leftover columns.
                for(int i = 0; i < cols.Count; i++) {
                    if(ls.id == cols[i].ColumnName) {
                        pst.data.Columns.Add(cols[i]);
                        cols.RemoveAt(i);
                        break;
                    }
                }
            }

            // 残り
            cols.ForEach(c => {
                pst.data.Columns.Add(c);
            });

            // The preset starts with exactly one row, and its extension record is keyed by the
            // row's flag, in the same way as in InitDiscountLayout.
            pst.rowExtsDic.Clear();
            DataRow toop = pst.data.NewRow();
            long fg = Preset.GetRowFlag();
            toop["Preset_Row_Flag"] = fg;
            pst.data.Rows.Add(toop);
            PresetRowExt rx = new PresetRowExt();
            MakeAPresetRowExt(rx);
            pst.rowExtsDic[fg] = rx;

            return pst;
        }

        /// <summary>
        /// Has no effect unless the layout type is Discount. It first trims the stored preset to
        /// one row, then, if the current child allows it, allocates 15 fresh discount item ids.
        /// Header references and every child are then moved onto those ids.
        /// </summary>
        public void InitDiscountInputItemAndPreset(EncodeTransfer et) {
            if(!IsDiscLayout()) return;

            // 一行に決め打ち
            Preset pst = owner.owner.presetManager.GetPreset(header.id);

            // 一行目のみ残して削除
            if(pst != null) {
                // An empty preset gets one row added first, so that Rows[0] exists for the
                // PresetNo assignment below.
                if(pst.data.Rows.Count <= 0) {
                    DataRow r = pst.data.NewRow();
                    long rf = Preset.GetRowFlag();
                    r["Preset_Row_Flag"] = rf;
                    pst.data.Rows.Add(r);
                    PresetRowExt rx = new PresetRowExt();
                    MakeAPresetRowExt(rx);
                    pst.rowExtsDic[rf] = rx;
                }

                // PresetNo is derived from the layout id; for example id 12 gives 1000000012. Rows
                // from index 1 onward are then removed and handed back in ot.
                pst.data.Rows[0]["PresetNo"] = 1000000000L + header.id; // NeoXコンパチブル
                pst.RemoveRows(1, pst.data.Rows.Count - 1, out DataTable ot, true);
                // The removed rows' table is disposed on a thread-pool task; nothing later in this
                // method reads ot.
                System.Threading.Tasks.Task.Run(() => {
                    ot.Dispose();
                });
            }

            // この後、初期化させるかチェック
            if(!GetCurrentChildLayout().EnableInitDiscountInputItemAndPreset()) return;

            // Every call passes the ids already taken, so each of the 15 ids is distinct. Their
            // order matters, because the header placeholders %000 to %014 and the arguments to
            // each child's InitDiscountInputItemAndPreset are matched to them by position.
            List<string> usedIds = new List<string>();
            string replacedId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(replacedId);
            string magnificationRate = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(magnificationRate);
            string discountedPriceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(discountedPriceId);
            string discountRateId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(discountRateId);
            string taxRateId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(taxRateId);
            string priceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(priceId);
            string oldPriceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(oldPriceId);
            string mixPriceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(mixPriceId);
            string helfPriceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(helfPriceId);
            string codeId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(codeId);
            string maxPriceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(maxPriceId);
            string newPriceId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(newPriceId);
            string getItemId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(getItemId);
            string discountInfoId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());
            usedIds.Add(discountInfoId);
            string extraDiscountId = GetAItemIdFromAllChildLayout(ItemType.Discount, usedIds.ToArray());

            // Header references to the placeholder ids are moved onto the allocated ids before the
            // children's items are rebuilt.
            ChangeHeaderItemId("%000", replacedId);
            ChangeHeaderItemId("%001", magnificationRate);
            ChangeHeaderItemId("%002", discountedPriceId);
            ChangeHeaderItemId("%003", discountRateId);
            ChangeHeaderItemId("%004", taxRateId);
            ChangeHeaderItemId("%005", priceId);
            ChangeHeaderItemId("%006", oldPriceId);
            ChangeHeaderItemId("%007", mixPriceId);
            ChangeHeaderItemId("%008", helfPriceId);
            ChangeHeaderItemId("%009", codeId);
            ChangeHeaderItemId("%010", maxPriceId);
            ChangeHeaderItemId("%011", newPriceId);
            ChangeHeaderItemId("%012", getItemId);
            ChangeHeaderItemId("%013", discountInfoId);
            ChangeHeaderItemId("%014", extraDiscountId);

            // Every child receives the same 15 ids, so all children of a discount layout share one
            // set of discount item ids.
            foreach(ChildLayout clyt in childLayouts) {
                clyt.InitDiscountInputItemAndPreset(et, replacedId, magnificationRate, discountedPriceId, discountRateId,
                    taxRateId, priceId, oldPriceId, mixPriceId, helfPriceId, codeId, maxPriceId, newPriceId, getItemId,
                    discountInfoId, extraDiscountId);
                clyt.InitDiscoutInputItemToLog();
            }
        }

        /// <summary>
        /// Checks each of the five header reference fields on its own and renames every one that
        /// equals oldId. Example: if keyItem and filterItem are both "%005", both become newId.
        /// Child headers and items are not touched.
        /// </summary>
        public void ChangeHeaderItemId(string oldId, string newId) {
            if(header.keyItem == oldId) {
                header.keyItem = newId;
            }
            if(header.keyBarcodeItem == oldId) {
                header.keyBarcodeItem = newId;
            }
            if(header.indexItemId == oldId) {
                header.indexItemId = newId;
            }
            if(header.departmentItem == oldId) {
                header.departmentItem = newId;
            }
            if(header.filterItem == oldId) {
                header.filterItem = newId;
            }
        }

        /// <summary>
        /// Clears each header reference whose id has no item in the current child. If keyItem is
        /// cleared, it falls back to the first item in that child whose data source is Input, and
        /// stays empty if there is none.
        /// </summary>
        public void ResetHeadItemId() {
            ChildLayout clyt = GetCurrentChildLayout();

            if(clyt.items[header.filterItem] == null) {
                header.filterItem = "";
            }
            if(clyt.items[header.departmentItem] == null) {
                header.departmentItem = "";
            }
            if(clyt.items[header.keyBarcodeItem] == null) {
                header.keyBarcodeItem = "";
            }
            if(clyt.items[header.indexItemId] == null) {
                header.indexItemId = "";
            }
            if(clyt.items[header.keyItem] == null) {
                header.keyItem = "";//初期化
                foreach(LayoutItemBase lib in clyt.items) { // 入力アイテムを拾う
                    if(lib.IsDataSourceInput()) {
                        header.keyItem = lib.itemBase.id;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Despite the method name, only the current child's key store is consulted. The ks ids are
        /// the ones GetAItemKey must not return.
        /// </summary>
        public string GetAItemIdFromAllChildLayout(ItemType t, params string[] ks) {
            // 現在の児レイアウトから探す
            return GetCurrentChildLayout().GetAItemKey(t, ks);
        }

        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et) {
            UndoWrite(write, et);
        }

        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et) {
            UndoRead(read, et);
        }

        /// <summary>
        /// Merges each child's font map by key, appending lists in child order. Example: child 1
        /// gives {1:[a]} and child 2 gives {1:[b], 2:[c]}, so the result is {1:[a,b], 2:[c]}.
        /// Duplicate fonts are kept.
        /// </summary>
        public Dictionary<int, List<neoXItemFont>> GetAllItemUserFontInfo() {
            var glof = new Dictionary<int, List<neoXItemFont>>();

            foreach(ChildLayout clyt in childLayouts) {
                Dictionary<int, List<neoXItemFont>> g = clyt.GetAllItemUserFontInfo();
                foreach(var pair in g) {
                    if(!glof.ContainsKey(pair.Key)) {
                        glof[pair.Key] = new List<neoXItemFont>();
                    }
                    glof[pair.Key].AddRange(pair.Value);
                }
            }
            return glof;
        }

        /// <summary>
        /// Same merge as GetAllItemUserFontInfo, over each child's custom-font map.
        /// </summary>
        public Dictionary<int, List<neoXItemFont>> GetAllItemCustomFontInfo() {
            var glof = new Dictionary<int, List<neoXItemFont>>();

            foreach(ChildLayout clyt in childLayouts) {
                Dictionary<int, List<neoXItemFont>> g = clyt.GetAllItemCustomFontInfo();
                foreach(var pair in g) {
                    if(!glof.ContainsKey(pair.Key)) {
                        glof[pair.Key] = new List<neoXItemFont>();
                    }
                    glof[pair.Key].AddRange(pair.Value);
                }
            }
            return glof;
        }

        /// <summary>
        /// Same merge again, over each child's full font map.
        /// </summary>
        public Dictionary<int, List<neoXItemFont>> GetAllItemFontInfo() {
            var glof = new Dictionary<int, List<neoXItemFont>>();
            foreach(ChildLayout clyt in childLayouts) {
                Dictionary<int, List<neoXItemFont>> g = clyt.GetAllItemFontInfo();
                foreach(var pair in g) {
                    if(!glof.ContainsKey(pair.Key)) {
                        glof[pair.Key] = new List<neoXItemFont>();
                    }
                    glof[pair.Key].AddRange(pair.Value);
                }
            }
            return glof;
        }

        /// <summary>
        /// Tail block layout: outer length, then an inner length-prefixed part holding the current
        /// cid and the child count, then for each child its cid followed by that child's own tail.
        /// ReadTail relies on the cid that comes before each child's tail.
        /// </summary>
        public void WriteTail(PartnerBuffer write, EncodeTransfer et) {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

            PartnerBuffer pd = PartnerBuffer.MakeAPartnerBuffer();
            pd.WriteInt(currentChildLayoutCid);
            pd.WriteInt(childLayouts.Count);
            // The inner part gets its own length prefix so that ReadTail can read it through a
            // separate sub-buffer.
            pb.WriteInt((int)pd.Length);
            pb.WritePartnerBuffer(pd);
            pd.Dispose();

            foreach(ChildLayout clyt in childLayouts) {
                pb.WriteInt(clyt.cid);
                clyt.WriteTail(pb, et);
            }

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// Restores the current cid and matches child tails to existing children by cid, not by
        /// position. Children that have no entry in the tail keep their state. Tails for cids with
        /// no child here are skipped.
        /// </summary>
        public void ReadTail(PartnerBuffer read, EncodeTransfer et) {
            int s = read.ReadInt();
            PartnerBuffer pp = PartnerBuffer.MakeAPartnerBuffer(read, s);

            int sp = pp.ReadInt();
            PartnerBuffer pr = PartnerBuffer.MakeAPartnerBuffer(pp, sp);
            currentChildLayoutCid = pr.ReadInt();
            int childLayoutsNum = pr.ReadInt();
            pr.Dispose();

            for(int i = 0; i < childLayoutsNum; i++) {
                // Each child tail is preceded by its cid. It is read only when a child with that
                // cid already exists; else it is skipped by the length prefix ChildLayout.WriteTail
                // puts first.
                int cid = pp.ReadInt();
                ChildLayout child = GetChildLayout(cid);
                if(child != null) {
                    child.ReadTail(pp, et);
                } else {
                    int childLength = pp.ReadInt();
                    // Skipping moves pp.Position past the child's bytes using the length read from
                    // the stream, so the next cid is read from the right place.
                    pp.Position += childLength;
                }
            }

            pp.Dispose();
        }

        /// <summary>
        /// Gives every child a new PartnerGUId; the layout's own guid is not changed.
        /// </summary>
        public void ResetChildLayoutGuid() {
            childLayouts.ForEach(clyt => {
                clyt.guid = new PartnerGUId();
            });
        }

        /// <summary>
        /// Passes the same height to every child's InitCopyLayout.
        /// </summary>
        public void InitCopyLayout(int height) {
            childLayouts.ForEach(clyt => {
                clyt.InitCopyLayout(height);
            });
        }

        /// <summary>
        /// Every child is called, with no early exit, so all of them are updated. The result is
        /// true if any child reported a change.
        /// </summary>
        public bool SetCommTaxDecimal(DecimalTreament digitProcess, byte priceDigitBit, bool isNotTreaTax) {
            bool rst = false;
            childLayouts.ForEach(clyt => {
                if(clyt.SetCommTaxDecimal(digitProcess, priceDigitBit, isNotTreaTax)) {
                    rst = true;
                }
            });
            return rst;
        }

        /// <summary>
        /// Concatenates each child's printer-setting and formula lines in child order.
        /// </summary>
        public List<string> GetFormulaPrinterSettingAndInfo(EncodeTransfer et) {
            var list = new List<string>();
            childLayouts.ForEach(clyt => {
                list.AddRange(clyt.GetFormulaPrinterSettingAndInfo(et));
            });
            return list;
        }

        public bool IsUsedJsFile(int id) {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.IsUsedJsFile(id)) return true;
            }
            return false;
        }

        /// <summary>
        /// The header link counts only when the layout type is TableLayout; otherwise only the
        /// children's own table use is checked.
        /// </summary>
        public bool IsUseTable(int id) {
            if(IsTableLayout() && header.linkTableId == id) return true;
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.IsUseTable(id)) return true;
            }
            return false;
        }

        public bool IsUseMark() {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.IsUseMark()) return true;
            }
            return false;
        }

        public bool IsUseImage(int id) {
            foreach(ChildLayout child in childLayouts) {
                if(child.IsUseImage(id)) {
                    return true;
                }
            }
            return false;
        }

        public void ReplaceImageId(int oldId, int newId) {
            foreach(ChildLayout child in childLayouts) {
                child.ReplaceImageId(oldId, newId);
            }
        }

        /// <summary>
        /// A layout with more than one child never counts as empty, even if all its children are.
        /// With no children at all the result is true.
        /// </summary>
        public bool IsEmptyItems() {
            if(HasMultiChildLayout()) return false;
            foreach(ChildLayout clyt in childLayouts) {
                if(!clyt.IsEmptyItems()) return false;
            }
            return true;
        }

        /// <summary>
        /// Matches label gids exactly, child by child, and stops at the first hit.
        /// </summary>
        public bool IsUseLabel(string gid) {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.header.labelGid == gid) return true;
            }
            return false;
        }

        /// <summary>
        /// Reassigns only the children whose label gid equals oldGid; the others keep theirs.
        /// </summary>
        public void ReplaceLabelGid(string oldGid, string newGid) {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.header.labelGid == oldGid) {
                    clyt.header.labelGid = newGid;
                }
            }
        }

        public bool IsUseLog(int id) {
            return header.logId == id;
        }

        /// <summary>
        /// Only the header's log id is checked here; children are not involved.
        /// </summary>
        public void ReplaceLogId(int oldId, int newId) {
            if(header.logId == oldId) {
                header.logId = newId;
            }
        }

        public void ReplaceJsFileId(int oldId, int newId) {
            foreach(ChildLayout child in childLayouts) {
                child.ReplaceJsFileId(oldId, newId);
            }
        }

        public bool IsUseComNumberRing(int id) {
            foreach(ChildLayout clyt in childLayouts) {
                if(clyt.IsUseComNumberRing(id)) return true;
            }
            return false;
        }

        public void ReplaceComNumberRingId(int oldId, int newId) {
            foreach(ChildLayout child in childLayouts) {
                child.ReplaceComNumberRingId(oldId, newId);
            }
        }

        /// <summary>
        /// The default newId of 0 is passed on unchanged to each child.
        /// </summary>
        public void ReplaceFontNo(int oldId, int newId = 0) {
            childLayouts.ForEach(clyt => {
                clyt.ReplaceFontNo(oldId, newId);
            });
        }

        /// <summary>
        /// When this is a table layout linked to oldId, a positive newId relinks it, and 0 or less
        /// unlinks it and resets the type to None. The children are updated in every case.
        /// </summary>
        public void ReplaceTalbeId(int oldId, int newId = 0) {
            if(IsTableLayout() && header.linkTableId == oldId) {
                if(newId > 0) {
                    header.linkTableId = newId;
                }
                else {
                    header.linkTableId = 0;
                    header.type = LayoutType.None;
                }
            }
            childLayouts.ForEach(clyt => {
                clyt.ReplaceTalbeId(oldId, newId);
            });
        }

        /// <summary>
        /// Generates the items of a beef layout on the current child from a wizard option, and adds
        /// preset columns for its input items. It needs owner.owner, a preset for header.id, and a
        /// current child with a label. A failed table import returns at once, leaving the items
        /// already added in place.
        /// </summary>
        public void InitBeefLayout(BeefOption option) {
            EncodeTransfer et = DataCenter.GetET();
            Preset pre = owner.owner.GetPreset(header.id);
            beef = option.beef.Copy();

            // 部分肉の場合はnumberを入れない
            bool isAB = false;
            // All four AI arrays are scanned, and the values are compared as ushort. Each loop
            // stops only itself, so the later loops still run after an earlier one has found 251.
            foreach(short sh in beef.ai1) {
                ushort us = (ushort)sh;
                if(us == 251) {
                    isAB = true;
                    break;
                }
            }
            foreach(short sh in beef.ai2) {
                ushort us = (ushort)sh;
                if(us == 251) {
                    isAB = true;
                    break;
                }
            }
            foreach(short sh in beef.aiex1) {
                ushort us = (ushort)sh;
                if(us == 251) {
                    isAB = true;
                    break;
                }
            }
            foreach(short sh in beef.aiex2) {
                ushort us = (ushort)sh;
                if(us == 251) {
                    isAB = true;
                    break;
                }
            }

            // 部分肉でもSingleの時は枠を満たす為に補完する。
            if(!isAB && beef.beefType == BeefType.SingleId) {
                if(beef.inputType == BeefInputType.PriBarAndMinBar) {
                    for(int i = 0; i < beef.ai2.Length; i++) {
                        if(beef.ai2[i] <= 0) {
                            beef.ai2[i] = 251;
                            break;
                        }
                    }
                }
                if(beef.inputType == BeefInputType.MinBarAndPriBar) {
                    for(int i = 0; i < beef.ai1.Length; i++) {
                        if(beef.ai1[i] <= 0) {
                            beef.ai1[i] = 251;
                            break;
                        }
                    }
                }
            }

            ChildLayout clyt = GetCurrentChildLayout();
            // サイズにあわせた時に高さがヘッドより小さくならないようにする
            int height = (int)clyt.GetHeightD();
            PartnerLabel lb = clyt.GetLabel();
            lb.GetLabelDot(0);
            if(clyt.header.isFreeSize) {
                height = (int)lb.widthD;
                if(height > 507.4f) height = 507;
            }
            int width = (int)clyt.GetWidthD();
            // height1mm serves as the data length of the SingleId input items and as the fallback
            // text width; width1mm is the fallback width in the MultiMaker rows.
            int height1mm = 160;
            int width1mm = 320;

            // 75%に縮小したサイズにあわせた文字サイズ基準
            int fitWidth = width * 3 / 4;

            int heightx = 0;
            int widthx = 0;
            int itemHeight = 0;
            int itemWidth = 0;
            // シングル
            if(beef.beefType == BeefType.SingleId) {
                // ここから初期化肉テキスト作り

                List<string> inputOrder = new List<string>();

                // The top third of the height is reserved for the number item and the barcode.
                // Example: height 480 gives inH 160.
                int inH = height / 3;

                // The first input is hidden and has a fixed data length. Its caption depends on
                // whether a second input follows, and each input also gets a preset column.
                TextItem t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "入力";
                if(beef.inputType != BeefInputType.SingleBarcode) {
                    t.item.caption = "入力1";
                }
                t.item.tag = 20000;
                t.item.printProperty.isPrintOut = false;
                t.item.dataSource = DataSource.Input;
                t.item.dataLen = (ushort)height1mm;
                t.item.printLen = (ushort)height1mm;
                t.isFixDataLength = true;
                // The text box is given the item's current size before MakeSize and Make recompute
                // it from the new settings.
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);
                pre.AddColumn(t.item.id, t.item.caption);

                // The second input exists only for input types other than SingleBarcode; it
                // mirrors the first, with tag 20001.
                if(beef.inputType != BeefInputType.SingleBarcode) {
                    // 入力2
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "入力2";
                    t.item.tag = 20001;
                    t.item.printProperty.isPrintOut = false;
                    t.item.dataSource = DataSource.Input;
                    t.item.dataLen = (ushort)height1mm;
                    t.item.printLen = (ushort)height1mm;
                    t.isFixDataLength = true;
                    itemHeight = t.height;
                    itemWidth = t.width;
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)itemWidth;
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    clyt.AddItem(t, false);
                    pre.AddColumn(t.item.id, t.item.caption);
                }

                // 251
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "個体識別番号";
                t.item.tag = 251;
                t.item.dataSource = DataSource.Input;
                t.item.dataLen = 10;
                t.item.printLen = 10;
                t.isFixDataLength = true;
                t.item.dataSet = ItemDataSet.Number;
                t.item.inputProperty = InputProperty.MustInput | InputProperty.MustFull;
                t.MakeSize(et);
                t.Make(et);
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.item.comProperty.fillChar = (sbyte)'0';
                t.item.comProperty.fillMode = CompositeFillMode.FillLeft;
                t.MakeSize(et);
                t.Make(et);
                // 番号を1列にしたらサイズにあわせて中央にする
                if(t.height > inH / 2) {
                    t.item.y = (short)(inH - t.height);
                }
                else {
                    t.item.y = (short)(inH / 2);
                }
                t.item.x = (short)((((width - t.width) / 2) > 0) ? ((width - t.width) / 2) : 0);
                // heightx tracks the lowest edge placed so far. y and x keep the number's bottom
                // and left edge for later columns, and widthx keeps its right edge.
                heightx = t.item.y + t.height;
                int y = heightx;
                int x = t.item.x;
                widthx = t.item.x + t.width;
                clyt.AddItem(t, false);
                pre.AddColumn(t.item.id, t.item.caption);

                string tlink = t.item.id;

                // 251を横並び
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "251";
                t.item.printProperty.isPrintOut = false;
                t.item.dataSource = DataSource.Fix;
                t.item.dataLen = 0;
                t.item.printLen = 3;
                t.item.fixDataNo = clyt.AddAFixData("251");
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);

                string n251 = t.item.id;
                // The barcode takes its data through the composite chain and prints 13 characters.
                // It goes at y = inH, or lower if the number reaches further down; its x is
                // centred after it has been added.
                BarcodeItem bi = new BarcodeItem();
                bi.item.barcode.cd = CDWay.Check;
                bi.owner = clyt;
                bi.item.id = clyt.keys.GetItemKey(bi.item.type);
                bi.item.caption = "個体識別バーコード";
                bi.item.dataSource = DataSource.Composite;
                bi.item.comProperty.firstItemKey = n251;
                bi.item.printLen = 13;
                bi.item.dataLen = 0;
                bi.item.barType = BarcodeType.EAN128;
                clyt.items[n251].itemBase.comProperty.nextItemKey = tlink;
                bi.MakeSize(et);
                bi.Make(et);
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;

                t.MakeSize(et);
                t.Make(et);
                bi.item.y = (short)inH;
                if(bi.item.y < heightx) bi.item.y = (short)heightx;
                bi.inputData = "2510000000000";
                clyt.AddItem(bi, false);

                bi.item.x = (short)((((width - bi.width) / 2) > 0) ? ((width - bi.width) / 2) : 0);
                if(bi.item.x < 0) bi.item.x = 0;
                heightx = bi.item.y + bi.height;

                // URL
                if(beef.hasURL) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "URL";
                    t.item.dataSource = DataSource.Fix;
                    t.item.dataLen = 0;
                    t.item.printLen = (ushort)et.GetLength("www.labelmaker.example");
                    t.item.fixDataNo = clyt.AddAFixData("www.labelmaker.example");

                    t.MakeSize(et);
                    t.Make(et);
                    t.item.y = (short)(heightx + 10);
                    heightx = t.item.y + t.height;
                    itemHeight = t.height;
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(t.item.textBox.width * 1.25);
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.item.x = (short)((((width - t.width) / 2) > 0) ? ((width - t.width) / 2) : 0);

                    t.MakeSize(et);
                    t.Make(et);
                    clyt.AddItem(t, false);
                    clyt.ResizeAllItemGroup();
                }

                // 印字枚数入力
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "印字枚数入力";
                t.item.dataSource = DataSource.Fix;
                t.item.dataLen = 0;
                t.item.printLen = 1 + 11;
                t.item.fixDataNo = clyt.AddAFixData("印字枚数入力");
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);
                header.keyItem = t.item.id;

                t.item.printProperty.isPrintOut = false;

                // ここまで初期化肉テキスト作りのための準備
                y = heightx;
                // The AI values of all four arrays are processed in array order; 0 and 251 are
                // skipped. A value with no case in the switch still gets a generic input text item
                // whose printLen equals its default dataLen.
                List<short> totalAi = new List<short>();
                totalAi.AddRange(beef.ai1);
                totalAi.AddRange(beef.ai2);
                totalAi.AddRange(beef.aiex1);
                totalAi.AddRange(beef.aiex2);
                string link7002 = "";
                foreach(short sh in totalAi) {
                    ushort us = (ushort)sh;
                    if(us == 251 || us == 0) continue;
                    // Date item: it takes six digits as yymmdd and prints eight characters as
                    // yy.mm.dd, in the left column at x.
                    if(us == 11) {
                        DateTimeItem dt = new DateTimeItem();
                        dt.owner = clyt;
                        dt.item.caption = "製造年月日";
                        dt.item.id = clyt.keys.GetItemKey(dt.item.type);
                        dt.item.timeType = TimeType.Date;
                        dt.item.date.format = "yy.mm.dd";
                        dt.item.printLen = 8;
                        dt.item.dataLen = 6;
                        dt.item.isInputDateTimeData = true;
                        dt.item.date.inputFormat = "yymmdd";
                        dt.item.x = (short)x;
                        dt.item.y = (short)heightx;
                        dt.MakeSize(et);
                        dt.Make(et);
                        heightx = dt.item.y + dt.height;
                        dt.item.tag = (int)us;
                        dt.item.dataSource = DataSource.Input;
                        clyt.AddItem(dt, false);
                        pre.AddColumn(dt.item.id, dt.item.caption);
                    }
                    else {
                        t = new TextItem();
                        t.owner = clyt;
                        t.item.id = clyt.keys.GetItemKey(t.item.type);
                        t.item.x = (short)x;
                        t.item.y = (short)heightx;
                        t.MakeSize(et);
                        t.Make(et);
                        itemHeight = t.height;
                        itemWidth = t.width;
                        t.item.isTextBox = true;
                        t.item.textBox.width = (short)itemWidth;
                        t.width = t.item.textBox.width;
                        t.item.textBox.height = (short)itemHeight;
                        t.height = t.item.textBox.height;
                        t.MakeSize(et);
                        t.Make(et);
                        heightx = t.item.y + t.height;
                        t.item.tag = (int)us;
                        t.item.dataSource = DataSource.Input;
                        // Each case sets the data length, caption and allowed character set; the
                        // 3102 and 1 cases also require full input.
                        switch(us) {
                        case 1:
                            t.item.dataLen = 14; //CD付き
                            t.item.caption = "商品コード";
                            t.isFixDataLength = true;
                            t.item.dataSet = ItemDataSet.Number;
                            t.item.inputProperty = InputProperty.MustInput | InputProperty.MustFull;
                            break;
                        case 21:
                            t.item.dataLen = 12;
                            t.item.caption = "カートンＩＤ";
                            t.isFixDataLength = true;
                            t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                            break;
                        case 10:
                            t.item.dataLen = 20;
                            t.item.caption = "ロット番号";
                            t.isFixDataLength = true;
                            t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                            break;
                        case 3102:
                            t.item.dataLen = 6;
                            t.item.caption = "重量";
                            t.isFixDataLength = true;
                            t.item.dataSet = ItemDataSet.Number;
                            t.item.inputProperty = InputProperty.MustInput | InputProperty.MustFull;
                            break;
                        case 7002: // 個別番号
                            t.item.dataLen = 30;
                            t.item.caption = "枝肉番号・カット規格番号";
                            t.item.dataSet = ItemDataSet.Number;
                            // link7002 keeps the id of the latest 7002 item; the sub-items below
                            // slice this item's data.
                            link7002 = t.item.id;
                            t.isFixDataLength = true;
                            break;
                        case 240:
                            t.item.dataLen = 30;
                            t.item.caption = "カット規格番号";
                            t.isFixDataLength = true;
                            t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                            break;
                        }
                        // Print length always follows the data length chosen in the switch.
                        t.item.printLen = t.item.dataLen;
                        clyt.AddItem(t, false);
                        pre.AddColumn(t.item.id, t.item.caption);
                    }
                }
                // When 3102 appears in any array, a hidden 4-digit input with tag 3101 is also
                // added, whatever position 3102 held.
                if(totalAi.Contains((short)3102)) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    itemWidth = t.width;
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)itemWidth;
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.tag = 3101;
                    t.item.dataSource = DataSource.Input;
                    t.item.dataLen = 4;
                    t.item.caption = "重量AI";
                    t.isFixDataLength = true;
                    t.item.dataSet = ItemDataSet.Number;
                    t.item.printProperty.isPrintOut = false;
                    t.item.printLen = t.item.dataLen;
                    clyt.AddItem(t, false);
                    pre.AddColumn(t.item.id, t.item.caption);
                }
                // AI7002が有った。
                if(link7002 != "") {
                    // Sub-items are created only when ai7002Type is 1. They go in a column at
                    // widthx, stacked down from y, and each reads a fixed slice of the linked
                    // input: 0–2, 3–6, 7, 8, 9–10, 11–12 and 13.
                    if(beef.ai7002Type == 1) {

                        if(beef.hasMaker) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "工場番号";
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            y = t.item.y + t.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Link;
                            t.item.link.offset = 0;
                            t.item.link.parentItemKey = link7002;
                            t.item.printLen = 3;
                            clyt.AddItem(t, false);
                        }

                        if(beef.hasBeef) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "枝肉番号";
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            y = t.item.y + t.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Link;
                            t.item.link.offset = 3;
                            t.item.link.parentItemKey = link7002;
                            t.item.printLen = 4;
                            clyt.AddItem(t, false);
                        }

                        if(beef.hasLeftRight) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "左右区分";
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            y = t.item.y + t.height;
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Link;
                            t.item.link.offset = 7;
                            t.item.link.parentItemKey = link7002;
                            t.item.printLen = 1;
                            clyt.AddItem(t, false);
                        }

                        if(beef.hasBeastType) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "畜種key";
                            t.item.printProperty.isPrintOut = false;
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Table;
                            // The key item reads one character at offset 8 of the linked input, as
                            // its extended source. Its table field is keyFieldIndex, and its print
                            // length comes from fields[keyFieldIndex - 1]. If the import returns
                            // null, the whole method ends here.
                            Table tbl = owner.owner.ImportBeefTable("トレサビ用畜種表.tb7", 1);
                            if(tbl == null) return;
                            t.item.tableId = (short)tbl.header.id;
                            t.item.tableFieldNo = tbl.header.keyFieldIndex;
                            t.item.printLen = (ushort)tbl.fields[tbl.header.keyFieldIndex - 1].fieldSize; //key=2
                            t.item.extendFlag = 1;
                            t.item.extendDataSource = DataSource.Link;
                            t.item.link.parentItemKey = link7002;
                            t.item.link.offset = 8;
                            t.item.exDataLen = 1; // テーブル1番目の長さ得られなかった。
                            clyt.AddItem(t, false);

                            // The visible item prints the field after the key. Example with
                            // keyFieldIndex 2: the key uses field number 2 and fields[1], and the
                            // display uses field number 3 and fields[2], found through
                            // keyItemIdWhenUseMultiTable.
                            string key = t.item.id;

                            // テーブルの値を使用する為、テーブルの次の項目に印字したい項目を配置する
                            t = new TextItem();
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "畜種";
                            t.owner = clyt;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            y = t.item.y + t.height;
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Table;
                            t.item.tableId = (short)tbl.header.id;
                            t.item.tableFieldNo = (byte)(tbl.header.keyFieldIndex + 1);
                            t.item.printLen = (ushort)tbl.fields[tbl.header.keyFieldIndex].fieldSize; //key=2
                            t.item.keyItemIdWhenUseMultiTable = key;
                            clyt.AddItem(t, false);
                        }

                        if(beef.hasBeefType) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "品種key";
                            t.item.printProperty.isPrintOut = false;
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Table;
                            // Same key/display pattern as the beast-type pair, with a
                            // two-character slice at offset 9 and its own table.
                            Table tbl = owner.owner.ImportBeefTable("トレサビ用品種表.tb7", 2);
                            if(tbl == null) return;
                            t.item.tableId = (short)(tbl.header.id);
                            t.item.tableFieldNo = tbl.header.keyFieldIndex;
                            t.item.printLen = (ushort)tbl.fields[tbl.header.keyFieldIndex - 1].fieldSize; //key=3 primarykey
                            t.item.extendFlag = 1;
                            t.item.extendDataSource = DataSource.Link;
                            t.item.link.parentItemKey = link7002;
                            t.item.link.offset = 9;
                            t.item.exDataLen = 2; // テーブル1番目の長さ得られなかった。
                            clyt.AddItem(t, false);

                            string key = t.item.id;

                            // テーブルの値を使用する為、テーブルの次の項目に印字したい項目を配置する
                            t = new TextItem();
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "品種";
                            t.owner = clyt;
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            y = t.item.y + t.height;
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Table;
                            t.item.tableId = (short)tbl.header.id;
                            t.item.tableFieldNo = (byte)(tbl.header.keyFieldIndex + 1);
                            t.item.printLen = (ushort)tbl.fields[tbl.header.keyFieldIndex].fieldSize; //key=3
                            t.item.keyItemIdWhenUseMultiTable = key;
                            clyt.AddItem(t, false);
                        }

                        if(beef.hasMakerAddress) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "産地key";
                            t.item.printProperty.isPrintOut = false;
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Table;
                            // Same pattern, with a two-character slice at offset 11. A null table
                            // returns before any item of this pair is added.
                            Table tbl = owner.owner.ImportBeefTable("トレサビ用産地表.tb7", 3);
                            if(tbl == null) return;
                            t.item.tableId = (short)(tbl.header.id);
                            t.item.tableFieldNo = tbl.header.keyFieldIndex;
                            t.item.printLen = (ushort)tbl.fields[tbl.header.keyFieldIndex - 1].fieldSize; //key=3 primarykey
                            t.item.extendFlag = 1;
                            t.item.extendDataSource = DataSource.Link;
                            t.item.link.parentItemKey = link7002;
                            t.item.link.offset = 11;
                            t.item.exDataLen = 2; // テーブル1番目の長さ得られなかった。
                            clyt.AddItem(t, false);

                            string key = t.item.id;

                            // テーブルの値を使用する為、テーブルの次の項目に印字したい項目を配置する
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "産地";
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            y = t.item.y + t.height;
                            t.item.dataLen = 0;
                            if(tbl == null) return;
                            t.item.dataSource = DataSource.Table;
                            t.item.tableId = (short)(tbl.header.id);
                            t.item.tableFieldNo = (byte)(tbl.header.keyFieldIndex + 1);
                            t.item.printLen = (ushort)tbl.fields[tbl.header.keyFieldIndex].fieldSize; //key=3
                            t.item.keyItemIdWhenUseMultiTable = key;
                            clyt.AddItem(t, false);
                        }

                        // A one-character linked slice at offset 13, with no table lookup.
                        if(beef.hasJis) {
                            t = new TextItem();
                            t.owner = clyt;
                            t.item.id = clyt.keys.GetItemKey(t.item.type);
                            t.item.caption = "JIS区分";
                            t.MakeSize(et);
                            t.Make(et);
                            itemHeight = t.height;
                            itemWidth = t.width;
                            t.item.isTextBox = true;
                            t.item.textBox.width = (short)itemWidth;
                            t.width = t.item.textBox.width;
                            t.item.textBox.height = (short)itemHeight;
                            t.height = t.item.textBox.height;
                            t.item.dataSet = ItemDataSet.Number;
                            t.MakeSize(et);
                            t.Make(et);
                            t.item.x = (short)widthx;
                            t.item.y = (short)y;
                            y = t.item.y + t.height;
                            t.item.dataLen = 0;
                            t.item.dataSource = DataSource.Link;
                            t.item.link.offset = 13;
                            t.item.link.parentItemKey = link7002;
                            t.item.printLen = 1;
                            clyt.AddItem(t, false);
                        }
                    }
                }

                clyt.SetInputOrder(inputOrder);
            }
            // マルチ
            if(beef.beefType == BeefType.MultiId) {
                int heighty = height / 4;

                // 入力項目
                TextItem t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "入力";
                t.item.tag = 20002;
                t.item.printProperty.isPrintOut = false;
                t.item.dataSource = DataSource.Input;
                t.item.dataLen = 200;
                t.item.printLen = 200;
                t.item.dataSet = ItemDataSet.Number;
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.isFixDataLength = true;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);
                clyt.header.firstItem = t.item.id;
                pre.AddColumn(t.item.id, t.item.caption);

                string tlink = t.item.id;

                // 個体識別番号
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "個体識別番号";
                t.item.dataSource = DataSource.Fix;
                t.item.dataLen = 0;
                t.item.fixDataNo = clyt.AddAFixData("個体識別番号");
                t.item.printLen = (ushort)et.GetLength(clyt.fixDatas[t.item.fixDataNo]);
                t.item.textBox.horAlign = HorAlign.Equal;
                t.MakeSize(et);
                t.Make(et);
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                // 番号を1列にしたらサイズにあわせて中央にする
                if(t.height > heighty / 2) {
                    t.item.y = (short)(heighty - t.height);
                }
                else {
                    t.item.y = (short)(heighty / 2);
                }
                t.item.x = (short)((((width - t.width) / 2) > 0) ? ((width - t.width) / 2) : 0);
                heightx = t.item.y + t.height;
                int y = heightx + 5;
                int x = t.item.x;
                widthx = t.item.x + t.width;
                clyt.AddItem(t, false);
                // ここから固定位置に追加する項目
                List<LayoutItemBase> tt = new List<LayoutItemBase>();

                // 一行目
                if(beef.lines >= 1) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "1行表示";
                    t.item.textBox.height = (short)(heighty * 2);
                    t.height = t.item.textBox.height;
                    t.item.dataLen = 0;
                    t.item.printLen = 10; // 2mm
                    t.item.dataSource = DataSource.Link;
                    t.item.link.parentItemKey = tlink;
                    t.item.link.offset = 0;
                    t.item.dataSet = ItemDataSet.Number;
                    t.item.formulaPrintOut = clyt.AddAFormula(String.Format("I{0}{1}<=Z00110", tlink, '\u001F'));
                    t.myFont.fontNo = 1000;
                    // Font height is the box height minus 5, clamped to 16..900. Example: a box
                    // 240 high gives 235.
                    t.myFont.height = (short)(t.item.textBox.height - 5);
                    if(t.myFont.height < 16) t.myFont.height = 16;
                    if(t.myFont.height > 900) t.myFont.height = 900;
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    // Row width is based on fitWidth. Example: width 640 gives fitWidth 480 and
                    // font width 96. The box becomes 485 wide, with x = (640-480)/2 = 80. When the
                    // font width would fall below 16, it is set to 16 and the width falls back to
                    // height1mm.
                    itemWidth = fitWidth;
                    t.myFont.width = (short)(itemWidth / 5);
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                        itemWidth = height1mm;
                    }
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(itemWidth + 5);
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.x = (short)((width - itemWidth > 0) ? (width - itemWidth) / 2 : 0);
                    t.item.y = (short)y;
                    heightx = t.item.y + t.height;
                    tt.Add((LayoutItemBase)t);
                    clyt.AddItem(t, false);
                }

                // 2行目
                if(beef.lines >= 2) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "2行表示";
                    t.item.textBox.height = (short)(heighty);
                    t.height = t.item.textBox.height;
                    t.item.dataLen = 0;
                    t.item.printLen = 20;
                    t.item.dataSource = DataSource.Link;
                    t.item.link.parentItemKey = tlink;
                    t.item.link.offset = 0;
                    t.item.dataSet = ItemDataSet.Number;
                    t.item.formulaPrintOut = clyt.AddAFormula(String.Format("I{0}{1}>Z00110{2}&&I{3}{4}<=Z00120",
                        tlink, '\u001F', '\u001F', tlink, '\u001F'));
                    t.myFont.fontNo = 1000;
                    t.myFont.height = (short)(t.item.textBox.height - 5);
                    if(t.myFont.height < 16) t.myFont.height = 16;
                    if(t.myFont.height > 900) t.myFont.height = 900; // HIGH=16..900
                    t.myFont.width = t.myFont.height;
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    itemWidth = fitWidth;
                    t.myFont.width = (short)(itemWidth / 5);
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                        itemWidth = height1mm;
                    }
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(itemWidth + 5);
                    t.width = t.item.textBox.width;
                    // Row 2's box is twice the measured item height and row 3's is three times, so
                    // each row leaves room for two or three text lines.
                    t.item.textBox.height = (short)(itemHeight * 2);
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.x = (short)((width - itemWidth > 0) ? (width - itemWidth) / 2 : 0);
                    t.item.y = (short)y;
                    heightx = t.item.y + t.height;
                    clyt.AddItem(t, false);
                    tt.Add((LayoutItemBase)t);
                }

                // 3行目
                if(beef.lines >= 3) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "3行表示";
                    t.item.textBox.height = (short)(heighty * 2 / 3f);
                    t.height = t.item.textBox.height;
                    t.item.dataLen = 0;
                    t.item.printLen = 30;
                    t.item.dataSource = DataSource.Link;
                    t.item.link.parentItemKey = tlink;
                    t.item.link.offset = 0;
                    t.item.dataSet = ItemDataSet.Number;
                    t.item.formulaPrintOut = clyt.AddAFormula(String.Format("I{0}{1}>Z00120", tlink, '\u001F'));
                    t.myFont.fontNo = 1000;
                    t.myFont.height = (short)(t.item.textBox.height - 5);
                    if(t.myFont.height < 16) t.myFont.height = 16;
                    if(t.myFont.height > 900) t.myFont.height = 900; // HIGH=16..900
                    t.myFont.width = t.myFont.height;
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    itemWidth = fitWidth;
                    t.myFont.width = (short)(itemWidth / 5);
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                        itemWidth = height1mm;
                    }
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(itemWidth + 5);
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)(itemHeight * 3);
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.x = (short)((width - itemWidth > 0) ? (width - itemWidth) / 2 : 0);
                    t.item.y = (short)y;
                    heightx = t.item.y + t.height;
                    clyt.AddItem(t, false);
                    tt.Add((LayoutItemBase)t);
                }

                // The rows are grouped only when there are at least two of them and the child is
                // not free-size.
                if(tt.Count > 1 && !clyt.header.isFreeSize) {
                    List<string> its = new List<string>();
                    foreach(LayoutItemBase li in tt) {
                        its.Add(li.itemBase.id);
                    }
                    clyt.SetItemGroup(its);
                }

                // URL
                if(beef.hasURL) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "URL";
                    t.item.dataSource = DataSource.Fix;
                    t.item.dataLen = 0;
                    t.item.printLen = (ushort)et.GetLength("www.labelmaker.example");
                    t.item.fixDataNo = clyt.AddAFixData("www.labelmaker.example");

                    t.MakeSize(et);
                    t.Make(et);
                    // The fixed text goes at three quarters of the height, or lower if the rows
                    // already reach past that point.
                    t.item.y = (short)(heighty * 3);
                    if(t.item.y < heightx) t.item.y = (short)heightx;
                    heightx = t.item.y + t.height;
                    itemHeight = t.height;
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(t.item.textBox.width * 1.25);
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.item.x = (short)((((width - t.width) / 2) > 0) ? ((width - t.width) / 2) : 0);

                    t.MakeSize(et);
                    t.Make(et);
                    clyt.AddItem(t, false);
                    clyt.ResizeAllItemGroup();
                }

                // 印字枚数入力
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "印字枚数入力";
                t.item.dataSource = DataSource.Fix;
                t.item.dataLen = 0;
                t.item.printLen = 1 + 11;
                t.item.fixDataNo = clyt.AddAFixData("印字枚数入力");
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);
                header.keyItem = t.item.id;

                t.item.printProperty.isPrintOut = false;
            }
            // 生産履歴確認番号
            if(beef.beefType == BeefType.MultiMaker) {
                int heighty = height / 4;

                // 入力項目
                TextItem t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "入力";
                t.item.tag = 20003;
                t.item.printProperty.isPrintOut = false;
                t.item.dataSource = DataSource.Input;
                t.item.dataLen = 200;
                t.item.printLen = 200;
                t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.isFixDataLength = true;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);
                clyt.header.firstItem = t.item.id;
                pre.AddColumn(t.item.id, t.item.caption);

                string tlink = t.item.id;

                // 生産履歴確認番号
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "生産履歴確認番号";
                t.item.dataSource = DataSource.Fix;
                t.item.dataLen = 0;
                t.item.fixDataNo = clyt.AddAFixData("生産履歴確認番号");
                t.item.printLen = (ushort)et.GetLength(clyt.fixDatas[t.item.fixDataNo]);
                t.item.textBox.horAlign = HorAlign.Equal;
                t.MakeSize(et);
                t.Make(et);
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                // 番号を1列にしたらサイズにあわせて中央にする
                if(t.height > heighty / 2) {
                    t.item.y = (short)(heighty - t.height);
                }
                else {
                    t.item.y = (short)(heighty / 2);
                }
                t.item.x = (short)((((width - t.width) / 2) > 0) ? ((width - t.width) / 2) : 0);
                heightx = t.item.y + t.height;
                int y = heightx + 5;
                int x = t.item.x;
                widthx = t.item.x + t.width;
                clyt.AddItem(t, false);
                // ここから固定位置に追加する項目
                List<LayoutItemBase> tt = new List<LayoutItemBase>();

                // 一行目
                if(beef.lines >= 1) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "1行表示";
                    t.item.textBox.height = (short)(heighty * 2);
                    t.height = t.item.textBox.height;
                    t.item.dataLen = 0;
                    t.item.printLen = (ushort)beef.cBits;
                    t.item.dataSource = DataSource.Link;
                    t.item.link.parentItemKey = tlink;
                    t.item.link.offset = 0;
                    t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                    t.item.formulaPrintOut = clyt.AddAFormula(String.Format("I{0}{1}<=Z001{2}",
                        tlink, '\u001F', beef.cBits));
                    t.myFont.fontNo = 1000;
                    t.myFont.height = (short)(t.item.textBox.height - 5);
                    if(t.myFont.height < 16) t.myFont.height = 16;
                    if(t.myFont.height > 900) t.myFont.height = 900;
                    t.myFont.width = t.myFont.height;
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    itemWidth = fitWidth;
                    // Font width = fitWidth / cBits * 2, with the division done first. Example:
                    // fitWidth 480 and cBits 20 give 48 and width 480. cBits 100 gives 8, clamped
                    // to 16, so the width becomes 800.
                    t.myFont.width = (short)(itemWidth / beef.cBits * 2);
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                    }
                    itemWidth = t.myFont.width * beef.cBits / 2;
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                        itemWidth = width1mm;
                    }
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(itemWidth);
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.x = (short)((width - itemWidth > 0) ? (width - itemWidth) / 2 : 0);
                    t.item.y = (short)y;
                    heightx = t.item.y + t.height;
                    clyt.AddItem(t, false);
                    tt.Add((LayoutItemBase)t);
                }

                // 2行目
                if(beef.lines >= 2) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "2行表示";
                    t.item.textBox.height = (short)(heighty);
                    t.height = t.item.textBox.height;
                    t.item.dataLen = 0;
                    t.item.printLen = (ushort)(beef.cBits * 2);
                    t.item.dataSource = DataSource.Link;
                    t.item.link.parentItemKey = tlink;
                    t.item.link.offset = 0;
                    t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                    // The format places cBits at {5} and 2×cBits at {6}, so row 2's range bounds
                    // follow the configured length.
                    t.item.formulaPrintOut = clyt.AddAFormula(String.Format("I{0}{1}>Z001{5}{2}&&I{3}{4}<=Z001{6}",
                        tlink, '\u001F', '\u001F',
                        tlink, '\u001F', beef.cBits, beef.cBits * 2));
                    t.myFont.fontNo = 1000;
                    t.myFont.height = (short)(t.item.textBox.height - 5);
                    if(t.myFont.height < 16) t.myFont.height = 16;
                    if(t.myFont.height > 900) t.myFont.height = 900; // HIGH=16..900
                    t.myFont.width = t.myFont.height;
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    itemWidth = fitWidth;
                    t.myFont.width = (short)(itemWidth / beef.cBits * 2);
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                    }
                    itemWidth = t.myFont.width * beef.cBits / 2;
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                        itemWidth = width1mm;
                    }
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)itemWidth;
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)(itemHeight * 2);
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.x = (short)((width - itemWidth > 0) ? (width - itemWidth) / 2 : 0);
                    t.item.y = (short)y;
                    heightx = t.item.y + t.height;
                    clyt.AddItem(t, false);
                    tt.Add((LayoutItemBase)t);
                }

                // 3行目
                if(beef.lines >= 3) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "3行表示";
                    t.item.textBox.height = (short)(heighty * 2 / 3f);
                    t.height = t.item.textBox.height;
                    t.item.dataLen = 0;
                    t.item.printLen = (ushort)(beef.cBits * 3);
                    t.item.dataSource = DataSource.Link;
                    t.item.link.parentItemKey = tlink;
                    t.item.link.offset = 0;
                    t.item.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
                    t.item.formulaPrintOut = clyt.AddAFormula(String.Format("I{0}{1}>Z001{2}", tlink, '\u001F', beef.cBits * 2));
                    t.myFont.fontNo = 1000;
                    t.myFont.height = (short)(t.item.textBox.height - 5);
                    if(t.myFont.height < 16) t.myFont.height = 16;
                    if(t.myFont.height > 900) t.myFont.height = 900; // HIGH=16..900
                    t.myFont.width = t.myFont.height;
                    t.MakeSize(et);
                    t.Make(et);
                    itemHeight = t.height;
                    itemWidth = fitWidth;
                    t.myFont.width = (short)(itemWidth / beef.cBits * 2);
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                    }
                    itemWidth = t.myFont.width * beef.cBits / 2;
                    if(t.myFont.width < 16) {
                        t.myFont.width = 16;
                        itemWidth = width1mm;
                    }
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)itemWidth;
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)(itemHeight * 3);
                    t.height = t.item.textBox.height;
                    t.MakeSize(et);
                    t.Make(et);
                    t.item.x = (short)((width - itemWidth > 0) ? (width - itemWidth) / 2 : 0);
                    t.item.y = (short)y;
                    heightx = t.item.y + t.height;
                    clyt.AddItem(t, false);
                    tt.Add((LayoutItemBase)t);
                }

                if(tt.Count > 1 && !clyt.header.isFreeSize) {
                    List<string> its = new List<string>();
                    foreach(LayoutItemBase li in tt) {
                        its.Add(li.itemBase.id);
                    }
                    clyt.SetItemGroup(its);
                }

                // URL
                if(beef.hasURL) {
                    t = new TextItem();
                    t.owner = clyt;
                    t.item.id = clyt.keys.GetItemKey(t.item.type);
                    t.item.caption = "URL";
                    t.item.dataSource = DataSource.Fix;
                    t.item.dataLen = 0;
                    t.item.printLen = (ushort)et.GetLength("www.labelmaker.example");
                    t.item.fixDataNo = clyt.AddAFixData("www.labelmaker.example");

                    t.MakeSize(et);
                    t.Make(et);
                    t.item.y = (short)(heighty * 3);
                    if(t.item.y < heightx) t.item.y = (short)heightx;
                    heightx = t.item.y + t.height;
                    itemHeight = t.height;
                    t.item.isTextBox = true;
                    t.item.textBox.width = (short)(t.item.textBox.width * 1.25);
                    t.width = t.item.textBox.width;
                    t.item.textBox.height = (short)itemHeight;
                    t.height = t.item.textBox.height;
                    t.item.x = (short)((((width - t.width) / 2) > 0) ? ((width - t.width) / 2) : 0);

                    t.MakeSize(et);
                    t.Make(et);
                    clyt.AddItem(t, false);
                    clyt.ResizeAllItemGroup();
                }

                // 印字枚数入力
                t = new TextItem();
                t.owner = clyt;
                t.item.id = clyt.keys.GetItemKey(t.item.type);
                t.item.caption = "印字枚数入力";
                t.item.dataSource = DataSource.Fix;
                t.item.dataLen = 0;
                t.item.printLen = 1 + 11;
                t.item.fixDataNo = clyt.AddAFixData("印字枚数入力");
                itemHeight = t.height;
                itemWidth = t.width;
                t.item.isTextBox = true;
                t.item.textBox.width = (short)itemWidth;
                t.width = t.item.textBox.width;
                t.item.textBox.height = (short)itemHeight;
                t.height = t.item.textBox.height;
                t.MakeSize(et);
                t.Make(et);
                clyt.AddItem(t, false);
                header.keyItem = t.item.id;

                t.item.printProperty.isPrintOut = false;
            }

            // For a free-size child, the item up-links are reset once all the items are in place.
            if(clyt.header.isFreeSize) {
                clyt.freeSize.ResetItemUpLink();
            }
        }

        /// <summary>
        /// With several children and a Formula child-layout type, it returns the first child whose
        /// non-empty print formula evaluates true against data. If none does, it returns the cid
        /// 100 child. In every other case it returns the current child.
        /// </summary>
        public ChildLayout GetChildLayoutFromData(Dictionary<string, string> data) {
            if(HasMultiChildLayout()) {
                if(header.childLayoutType == ChildLayoutType.Formula) {
                    foreach(ChildLayout clyt in childLayouts) {
                        if(clyt.header.printFormula == "") continue;
                        bool rst;
                        string rp = clyt.GetItemFormulaData(clyt.header.printFormula, data, owner.owner.tableManager, DataCenter.GetET(), null, out rst);
                        if(rst) {
                            return clyt;
                        }
                    }
                    return GetChildLayout();
                }
            }
            return GetCurrentChildLayout();
        }

        /// <summary>
        /// Reordering is offered only when there are at least two children and the type is Select
        /// or AllPrint.
        /// </summary>
        public bool IsEnableMoveChildLayoutOrder() {
            return childLayouts.Count > 1 && (header.childLayoutType == ChildLayoutType.Select ||
                header.childLayoutType == ChildLayoutType.AllPrint);
        }

        /// <summary>
        /// Clones the current child into a new one and makes the new child current. The cid is
        /// assigned after CopyTo so that it replaces the cloned cid.
        /// </summary>
        public ChildLayout NewChildLayout() {
            ChildLayout clyt = new ChildLayout();
            clyt.owner = this;
            ChildLayout current = GetCurrentChildLayout();
            current.CopyTo(clyt);
            clyt.cid = GetAFreeChildLayoutCid();
            childLayouts.Add(clyt);
            currentChildLayoutCid = clyt.cid;

            // 設定項目の存在チェック
            if(current.items[header.keyItem] == null || !current.items[header.keyItem].IsDataSourceInput()) {
                header.keyItem = "";
            }
            if(current.items[header.keyBarcodeItem] == null || !current.items[header.keyBarcodeItem].IsDataSourceInput()) {
                header.keyBarcodeItem = "";
            }
            if(current.items[header.indexItemId] == null || !current.items[header.indexItemId].IsDataSourceInput()) {
                header.indexItemId = "";
            }
            return clyt;
        }

        /// <summary>
        /// Moves the current cid to the next child, or to the previous one when the last child is
        /// removed. Example: with cids [100,101,102], deleting 101 selects 102 and deleting 102
        /// selects 101. Deleting the only child sets the current cid to 0.
        /// </summary>
        public void DeleteChildLayout(int cid) {
            for(int i = 0; i < childLayouts.Count; i++) {
                ChildLayout clyt = childLayouts[i];
                if(clyt.cid == cid) {
                    if(childLayouts.Count > 1) {
                        if(i == childLayouts.Count - 1) {
                            currentChildLayoutCid = childLayouts[i - 1].cid;
                        }
                        else {
                            currentChildLayoutCid = childLayouts[i + 1].cid;
                        }
                    }
                    else {
                        currentChildLayoutCid = 0;
                    }
                    childLayouts.RemoveAt(i);
                    break;
                }
            }
        }

        /// <summary>
        /// Asks the current child's key store for up to 1001 candidates, excluding each rejected
        /// one on the next call. It returns the first key that no child uses, or "" if every
        /// attempt is taken.
        /// </summary>
        public string GetAEmptyKey(ItemType t) {
            int maxTry = 1000;
            ChildLayout clyt = GetCurrentChildLayout();
            int n = 0;
            List<string> keys = new List<string>();
            while(n <= maxTry) {
                string key = clyt.keys.GetItemKey(t, keys);
                keys.Add(key);
                bool f = false;
                foreach(ChildLayout ch in childLayouts) {
                    if(ch.items[key] != null) {
                        f = true;
                        break;
                    }
                }
                if(!f) return key;
                n++;
            }
            return "";
        }

        /// <summary>
        /// With a single child any choice is allowed. With several, exactly one active item must be
        /// selected, and it must be an input item.
        /// </summary>
        public bool EnableMultiChildLayoutKeyItem() {
            if(!HasMultiChildLayout()) return true;
            ChildLayout clyt = GetCurrentChildLayout();
            List<LayoutItemBase> items = clyt.GetActiveItems();
            if(items.Count != 1) return false;
            if(items[0].IsDataSourceInput()) return true;
            return false;
        }

        public bool EnableMultiChildLayoutIndexItem() {
            if(!HasMultiChildLayout()) return true;
            ChildLayout clyt = GetCurrentChildLayout();
            List<LayoutItemBase> items = clyt.GetActiveItems();
            if(items.Count != 1) return false;
            if(items[0].IsDataSourceInput()) return true;
            return false;
        }

        /// <summary>
        /// Like the key-item check, but the single active input item must also be a BarcodeItem.
        /// </summary>
        public bool EnableMultiChildLayoutKeyBarcode() {
            if(!HasMultiChildLayout()) return true;
            ChildLayout clyt = GetCurrentChildLayout();
            List<LayoutItemBase> items = clyt.GetActiveItems();
            if(items.Count != 1) return false;
            if(items[0].IsDataSourceInput() && items[0] as BarcodeItem != null) return true;
            return false;
        }

        /// <summary>
        /// Passes the same id list to every child.
        /// </summary>
        public void MoveNoPrintItemOutLabel(params string[] ids) {
            childLayouts.ForEach(clyt => {
                clyt.MoveNoPrintItemOutLabel(ids);
            });
        }

        public void MakeVerTextItemFromFile() {
            childLayouts.ForEach(clyt => {
                clyt.MakeVerTextItemFromFile();
            });
        }

        /// <summary>
        /// プリセットの列を現在の子レイアウトの入力項目に合わせ（足りない列を追加し、不要な列を削除）、データをチェックし直す
        /// </summary>
        public void CheckPresetList(Preset pst, EncodeTransfer et) {
            if(pst == null) return;
            // Adds missing columns first, then prunes. DeletePresetColumnNotExist fetches the
            // preset for header.id from presetManager rather than using pst, and CheckAllData then
            // runs on pst.
            foreach(LayoutInputStruct ip in GetCurrentChildLayout().GetInputOrder()) {
                if(!pst.ContainsColumn(ip.id)) pst.AddColumn(ip.id, ip.caption);
            }
            DeletePresetColumnNotExist();
            pst.CheckAllData();
        }
    }
}
