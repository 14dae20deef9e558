/*
 * Builds the text shown for each item in the layout tree, renders preview bitmaps, finds item
 * groups, reports label sizes, makes default captions and fixed-data keys, deep-copies a child
 * layout, groups items, gives date/time items their colors, and saves or restores the whole child
 * layout for undo. GetItemTreeText reads fixDatas, items and the table list reached through
 * owner.owner.owner. GetBmp swaps currentDiscount while it paints and puts it back afterwards.
 * CopyTo and UndoRead both rebuild items before groups, because group leaves are pointed back at
 * items looked up by id. UndoWrite and UndoRead must keep the same field order, since the reader
 * reads fields in sequence with no tags.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner
{
    /// <summary>
    /// 子レイアウト
    /// </summary>
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        #region メソッド

        /// <summary>
        /// レイアウトにリストされるテキスト
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetItemTreeText(LayoutItemBase item)
        {
            // Notes are appended in a fixed order: fixed value, math, link, composite, table,
            // conditional data, print state, date link, discount group and dev id. The result is
            // the caption, a space, then all notes. Most notes need extendFlag to be 0.
            string str = "";
            //固定の場合

            if (item.itemBase.extendFlag == 0 && item.IsDataSource(DataSource.Fix))
            {
                //固定値を確認する
                if (fixDatas.ContainsKey(item.itemBase.fixDataNo))
                {
                    //イメージ場合
                    if (item is ImageItem)
                    {
                    }
                    //イメージ場合以外
                    else
                    {
                        // A fixed value is shown only up to its first carriage return, with "..."
                        // added; "ABC\r\nDEF" is shown as "ABC...".
                        string fixData = fixDatas[item.itemBase.fixDataNo];
                        if (fixData.IndexOf("\r") >= 0)
                        {
                            int index = fixData.IndexOf("\r");
                            fixData = fixData.Substring(0, index) + "...";
                        }
                        
                        //固定値は税区分の場合
                        SpecialItem sItem = item as SpecialItem;
                        // For a Tax special item, the stored values "1" and "2" are shown as the
                        // reduced-rate and standard-rate names. Any other value is shown as
                        // stored.
                        if (sItem != null)
                        {
                            if (sItem.item.specialType == SpecialItemTypeEnum.Tax)
                            {
                                if (fixData == "1")
                                {
                                    fixData = "軽減税率";
                                }
                                if (fixData == "2")
                                {
                                    fixData = "標準税率";
                                }
                            }
                        }
                        
                        // Image items are skipped above and add no fixed-value note, because their
                        // fixed data is not text.
                        str += string.Format(PartnerRes.ItemTreeFix, fixData);
                    }
                }

            }
            //演算
            if (item.itemBase.extendFlag == 0 && item.IsDataSource(DataSource.Math))
            {
                // The math note is added only when both operand keys resolve to items. If either
                // lookup is null, nothing is appended for math.
                if (items[item.itemBase.mathPro.firstItemKey] != null && items[item.itemBase.mathPro.secondItemKey] != null)
                {

                    // A method not covered by the switch leaves the operator empty, so the two
                    // captions are formatted with nothing between them.
                    string mathMehodString = "";
                    //演算方法
                    switch (item.itemBase.mathPro.method)
                    {
                        case MathMethod.Divide:
                            mathMehodString = " / ";
                            break;
                        case MathMethod.Minus:
                            mathMehodString = " - ";
                            break;
                        case MathMethod.Multiply:
                            mathMehodString = " x ";
                            break;
                        case MathMethod.Plus:
                            mathMehodString = " + ";
                            break;
                        case MathMethod.Mod:
                            mathMehodString = " % ";
                            break;
                    }
                    // Operands captioned "A" and "B" with Multiply fill ItemTreeMath with "A", " x
                    // " and "B".
                    str += string.Format(PartnerRes.ItemTreeMath, items[item.itemBase.mathPro.firstItemKey].itemBase.caption, mathMehodString, items[item.itemBase.mathPro.secondItemKey].itemBase.caption);

                }
            }
            //リンクの場合
            if (item.itemBase.extendFlag == 0 && item.IsDataSource(DataSource.Link))
            {
                // The link note needs the parent item to be found; otherwise nothing is added.
                if (items[item.itemBase.link.parentItemKey] != null)
                {
                    // Left shows the offset counted from the start, Right counts from the end, and
                    // AI shows the AI value instead of an offset. Link types not in the switch add
                    // nothing.
                    switch (item.GetLinkType())
                    {
                        case ItemLinkType.Left:
                            // GetOffset is zero-based, so 1 is added for display; an offset of 0
                            // is shown as digit 1.
                            str += string.Format(PartnerRes.ItemTreeLink, items[item.itemBase.link.parentItemKey].itemBase.caption, item.GetOffset() + 1);
                            break;
                        case ItemLinkType.Right: 
                            str += string.Format(" [リンク = \"{0}\"の末尾{1}桁目から]", items[item.itemBase.link.parentItemKey].itemBase.caption, item.GetOffset() + 1);
                            break;
                        case ItemLinkType.AI: 
                            str += string.Format(" [リンク = \"{0}\"内のAI({1})から]", items[item.itemBase.link.parentItemKey].itemBase.caption, item.GetAI());
                            break;
                    }
                }
            }
            //複合の場合
            if (item.itemBase.extendFlag == 0 && item.IsDataSource(DataSource.Composite))
            {
                // The composite parts form a chain that starts at firstItemKey and follows each
                // part's nextItemKey until a lookup returns null.
                List<string> comList = new List<string>();
                LayoutItemBase comItem = items[item.itemBase.comProperty.firstItemKey];
                while (comItem != null)
                {

                    // A part whose caption is longer than two characters and starts with "~~" ends
                    // the whole method. Only that caption is returned, and the item's own caption
                    // and all notes built so far are dropped.
                    if (comItem.itemBase.caption.Length > 2)
                    {
                        if (comItem.itemBase.caption.Substring(0, 2) == "~~")
                            return comItem.itemBase.caption;
                    }
                    // Hidden parts are left out of the list, but the walk still goes through them
                    // to reach later parts.
                    if (!comItem.itemBase.printProperty.isHidden)
                    {
                        comList.Add(comItem.itemBase.caption);
                    }
                    comItem = items[comItem.itemBase.comProperty.nextItemKey];

                }
                str += PartnerRes.ItemTreeCom1;
                foreach (string s in comList)
                {
                    // The separator has five characters: quote, space, plus, space, quote.
                    str += s + "\" + \"";

                }
                // Trimming four characters keeps the closing quote after the last caption. Parts A
                // and B give A" + "B" between ItemTreeCom1 and ItemTreeCom2.
                str = str.Substring(0, str.Length - 4);
                str += PartnerRes.ItemTreeCom2;
            }

            //テーブルの場合
            if ((item.itemBase.extendFlag == 0 || item.itemBase.tableId > 0) && item.IsDataSource(DataSource.Table))
            {
                // Table notes are also allowed on extended items when they have a tableId above 0.
                int tblId = item.itemBase.tableId;
                int fileldNo = item.itemBase.tableFieldNo;
                string tableCap = "", tableFieldCap = "";
                // Every table with a matching id adds a note. If none matches, nothing is added.
                foreach (Table t in owner.owner.owner.tableManager.tables)
                {
                    if (t.header.id == tblId)
                    {
                        tableCap = t.header.caption;
                        // Multi tables also show the field caption. tableFieldNo is 1-based, so
                        // field 1 reads fields[0].
                        if (t.header.type == NeoXTableType.Multi)
                        {
                            tableFieldCap = t.fields[fileldNo - 1].caption;
                            str += " [" + PartnerRes.ItemTreeTable + " = \"" + tableCap + "\" - \"" + tableFieldCap + "\"]";

                        }
                        else
                        {
                            str += " [" + PartnerRes.ItemTreeTable + " = \"" + tableCap + "\"]";
                        }
                    }
                }

            }

            //条件付きデータ
            if (item.itemBase.extendFlag == 0 && item.IsDataSource(DataSource.Formula))
                str += " [条件付きデータ]";

            //条件付き印字
            if (item.itemBase.formulaPrintOut > 0)
                str += "[条件印字]";
            //印字しないかどうか
            else if (!item.itemBase.printProperty.isPrintOut)
                str += PartnerRes.ItemTreeNotPrint;

            //日付の場合
            if (item is DateTimeItem)
            {
                // A Date item linked to an hour item gets the link text either as its own bracket
                // or inside the first existing bracket.
                DateTimeItem dtItem = item as DateTimeItem;
                if (dtItem != null)
                {
                    //日付の場合
                    if (dtItem.item.timeType == TimeType.Date)
                    {
                        if (items[dtItem.item.date.hourItem] != null)
                        {
                            string linkItem = string.Format(PartnerRes.ItemTreeTimeLink, items[dtItem.item.date.hourItem].itemBase.caption);
                            // With no notes yet, the link becomes its own bracket, " [link]".
                            if (str.Length == 0)
                            {
                                str = " [" + linkItem + "]";
                            }
                            else
                            {
                                //リンクの属性を追加
                                if (str.Length > 3)
                                {
                                    // The link is inserted just after the first '[', so " [X]"
                                    // becomes " [link; X]". A non-empty note of three characters
                                    // or fewer, or one with no '[', gets no link text.
                                    int index = str.IndexOf('[');
                                    if (index >= 0)
                                        str = str.Insert(index + 1, linkItem + "; ");
                                }
                            }
                        }
                    }
                }
            }

            //値引の場合
            if (owner.IsDiscLayout())
            {
                // Discount group tags are added only for discount layouts. Each group value has
                // its own tag, and values not listed here add nothing.
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupNone);
                }
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_NEW)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupNew);
                }
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupNeoNoOld);
                }
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupPercent);
                }
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupPercentNoOld);
                }
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_PRICE)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupPrice);
                }
                if (item.itemBase.discountGroup == DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE)
                {
                    str += string.Format("[{0}]", PartnerRes.LayoutDiscGroupPriceNoOld);
                }

            }
            // When ProgramSetting.IsAddVerDev is on, the item id is appended in parentheses.
            if (ProgramSetting.IsAddVerDev())
                str += string.Format("({0})", item.itemBase.id);
            // The caption always comes first, even when no note was added; in that case the text
            // ends with a space.
            return item.itemBase.caption + " " + str;
        }

        /// <summary>
        /// プレビュー用のビットマップ
        /// </summary>
        /// <returns></returns>
        public Bitmap GetBmp(bool drawLabelBackGroup = false, DiscountGroupsEnum disGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
        {

            // Returns null when no label matches header.labelGid. The value returned by
            // GetLabelDot is not used here.
            PartnerLabel partnerLabel = owner.owner.owner.GetLabel(header.labelGid);
            if (partnerLabel == null) return null;
            partnerLabel.GetLabelDot(0);
            // The size is taken from the label width and the layout height. Two-page layouts get
            // double height through GetHeightD.
            int height = (int)GetHeightD();
            int width = (int)partnerLabel.widthD;

            // At 90 or 270 degrees, width and height swap, so the bitmap matches the rotated
            // layout.
            if (rotation == LabelRotation.R90 || rotation == LabelRotation.R270)
            {
                width = (int)(GetHeightD());
                height = (int)(partnerLabel.widthD);
            }

            //フリーサイズの場合
            if (header.isFreeSize)
            {
                // Free-size layouts replace the height with the last cut line. This comes after
                // the rotation swap, so it applies whatever the rotation.
                height = freeSize.GetLastCutLine();
            }
            // The requested discount group is set for the time items paint, so they draw for that
            // group. The saved value is restored just before returning.
            DiscountGroupsEnum tempDiscount = currentDiscount;
            currentDiscount = disGroup;
            Bitmap bmp = new Bitmap(width, height);
            Graphics g = Graphics.FromImage(bmp);
            // The bitmap starts white; the optional label image and the items are drawn over it.
            g.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);

            //ラベル背景を描画
            if (drawLabelBackGroup)
            {
                //写真で描写
                if (partnerLabel.isUseImage)
                {
                    // The label image is stretched over the whole bitmap, whatever its own size.
                    Bitmap labelImage = (Bitmap)Bitmap.FromStream(new MemoryStream(partnerLabel.imageData));
                    g.DrawImage(labelImage,
                           new Rectangle(0, 0, width, height),
                           new Rectangle(0, 0, labelImage.Width, labelImage.Height),
                           GraphicsUnit.Pixel);
                    labelImage.Dispose();
                }
            }

            // Items are painted in collection order, so later items draw over earlier ones.
            foreach (LayoutItemBase item in items)
            {
                //かんたんプレビューの場合、隠しは表示しないのください
                if (item.IsHideInLayout())
                    continue;

                // Items hidden before print or by formula are skipped, as are items hidden in the
                // layout and items whose isNull is set.
                ItemPrintOutEnum opType = item.GetPrintOutEnum();
                if (opType == ItemPrintOutEnum.HideAndInputBeforePrint
                    || opType == ItemPrintOutEnum.FormulaHide
                    || opType == ItemPrintOutEnum.FormulaHideAndInputBeforePrint )
                    continue;
                //空の場合、隠し
                if (item.isNull)
                    continue;

                // isDrawInPreview is set only for the Paint call at scale 100, so preview drawing
                // can differ from normal drawing.
                item.isDrawInPreview = true;
                item.Paint(g, 100.0f, owner.owner.owner.et);
                item.isDrawInPreview = false;
            }

            // Print areas are painted onto the same bitmap. Their source is a snapshot taken
            // before either area is drawn, so area2 reads the picture without area1's changes.
            if (area1.area.isUsed || area2.area.isUsed)
            {
                Bitmap bmpArea = new Bitmap(bmp.Width, bmp.Height);
                Graphics gArea = Graphics.FromImage(bmpArea);
                gArea.DrawImage(bmp, 0, 0);
                gArea.Dispose();

                if (area1.area.isUsed)
                {
                    area1.PaintArea(g, 100.0f, bmpArea, rotation);
                }

                if (area2.area.isUsed)
                {
                    area2.PaintArea(g, 100.0f, bmpArea, rotation);
                }
                bmpArea.Dispose();
            }
            currentDiscount = tempDiscount;
            return bmp;
        }

        /// <summary>
        /// 図形グループの検索
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ItemGroup GetItemGroup(LayoutItemBase item)
        {
            // Each top group is checked first, then every group from its GetAllGroups list. The
            // first group for which IsItem is true is returned, or null if none.
            foreach (ItemGroup ig in groups)
            {
                if (ig.IsItem(item))
                    return ig;
                List<ItemGroup> list = ig.GetAllGroups();
                foreach (ItemGroup g in list)
                {
                    if (g.IsItem(item))
                        return g;

                }
            }
            return null;
        }

        /// <summary>
        /// TOP図形グループの検索
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public ItemGroup GetTopItemGroup(LayoutItemBase item)
        {
            // Returns the top-level group whose GetAllGroups list holds a group that contains the
            // item, not the inner group itself.
            foreach (ItemGroup ig in groups)
            {
                List<ItemGroup> list = ig.GetAllGroups();
                foreach (ItemGroup g in list)
                {
                    if (g.IsItem(item))
                        return ig;

                }
            }
            return null;
        }

        /// <summary>
        /// 高さ
        /// </summary>
        /// <returns></returns>
        public float GetHeightD()
        {
            // Returns 0 when no label is found.
            PartnerLabel label = GetLabel();
            if (label == null) return 0;
            // Fixed-size two-page layouts double the label height. Free-size layouts use the
            // single label height; GetBmp then swaps in the cut line.
            switch (header.isFreeSize)
            {
                case false:
                    return header.isTowPages ? (label.heightD * 2) : label.heightD;

                case true:
                    return label.heightD;
            }
            return 0;
        }

        /// <summary>
        /// 高さ
        /// </summary>
        /// <returns></returns>
        public float GetHeightF()
        {
            // Uses the same rule as GetHeightD, but reads label.label.heightF.
            PartnerLabel label = GetLabel();
            if (label == null) return 0;
            switch (header.isFreeSize)
            {
                case false:
                    return header.isTowPages ? label.label.heightF * 2 : label.label.heightF;

                case true:
                    return label.label.heightF;
            }
            return 0;
        }

        /// <summary>
        /// 幅
        /// </summary>
        /// <returns></returns>
        public float GetWidthF()
        {
            // The width is never doubled, even for two-page layouts; 0 is returned when no label
            // is found.
            PartnerLabel label = GetLabel();
            if (label == null) return 0;
            return label.label.widthF;
        }

        /// <summary>
        /// 幅
        /// </summary>
        /// <returns></returns>
        public uint GetWidthD()
        {
            // Returns label.widthD, or 0 when no label is found.
            PartnerLabel label = GetLabel();
            if (label == null) return 0;
            return label.widthD;
        }
        /// <summary>
        /// 項目の名前
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        public string GetCaption(ItemType t, string capExt = "", DiscountItemType discType = DiscountItemType.None)
        {

            // Most types get a prefix, either the PartnerRes default or capExt when it is not
            // empty, plus the lowest number not yet used. Item types not in the switch return "".
            string str = "";
            switch (t)
            {
                case ItemType.SpecialItem:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.DefaultCaption_special : capExt);
                    break;
                case ItemType.Barcode:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.BarcodeItem : capExt);
                    break;

                case ItemType.Counter:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.DefaultCaption_counter : capExt);
                    break;
                case ItemType.Discount:
                    // Discount items get a fixed caption chosen by discType, with no number. An
                    // unrecognised discType returns capExt unchanged.
                    if (discType == DiscountItemType.Barcode)
                    {
                        str = PartnerRes.DiscountOutBarcodeItem;
                    }
                    else if (discType == DiscountItemType.UserNo)
                    {
                        str = PartnerRes.DiscountUserNo;
                    }
                    else if (discType == DiscountItemType.PercentDisc || discType == DiscountItemType.PriceDisc)
                    {
                        str = PartnerRes.DiscountMethodItem;
                    }
                    else if (discType == DiscountItemType.OldPrice)
                    {
                        str = PartnerRes.DiscountOldPriceItem;
                    }
                    else if (discType == DiscountItemType.NewPrice)
                    {
                        str = PartnerRes.DiscountNewPriceItem;
                    }
                    else
                    {
                        str = capExt;
                    }
                    break;

                case ItemType.Image:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.DefaultCaption_image : capExt);
                    break;
                case ItemType.Line:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.DefaultCaption_line : capExt);
                    break;
                case ItemType.PresetNo:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.DefaultCaption_presetNo : capExt);
                    break;
                case ItemType.Price:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.PriceItem : capExt);
                    break;
                case ItemType.Text:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.TextItem : capExt);
                    break;
                case ItemType.Time:
                    str = GetCommonCaption(capExt == "" ? PartnerRes.DefaultCaption_dateTime : capExt);
                    break;

            }

            return str;
        }

        /// <summary>
        /// Finds the smallest n such that prev+n is not an existing caption. Captions are compared
        /// exactly.
        /// </summary>
        private string GetCommonCaption(string prev)
        {
            LayoutItemBaseCollection coll = items;
            string defaultCap = prev + "1";

            int num = 1;
            // Each pass scans all items for prev+num and moves num up on a match. Count+1 passes
            // are enough to step past every caption in use. With "Text1" and "Text2" present, the
            // passes give num 2, then 3, then "Text3". With only "Text2", the result is "Text1".
            for (int i = 1; i <= coll.Count + 1; i++)
            {
                bool isFind = false;
                foreach (LayoutItemBase item in items)
                {
                    //リストに同じキャプションがある場合
                    if (item.itemBase.caption == prev + num.ToString())
                    {
                        isFind = true;
                        num++;
                        break;
                    }
                }
                //同じキャプションがない場合
                if (!isFind)
                {
                    defaultCap = prev + num.ToString();
                }
            }
            return defaultCap;
        }

        /// <summary>
        /// 固定データの追加
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public short AddAFixData(string data)
        {
            // Stores data under the first free key from 1 to 999 and returns that key. Key 0 is
            // never used, so a return of 0 means all 999 keys are taken and nothing was stored.
            for (short i = 1; i <= 999; i++)
            {
                if (!fixDatas.ContainsKey(i))
                {
                    fixDatas[i] = data;
                    return i;
                }
            }

            //ラベル内の固定部品が999個を超えました。
            return 0;
        }
        /// <summary>
        /// 図形グループの全体リストを取る
        /// </summary>
        /// <returns></returns>
        public List<ItemGroup> GetAllGroup()
        {
            // The flat list holds what GetAllGroups returns for each top group, in top-group
            // order.
            List<ItemGroup> list = new List<ItemGroup>();
            foreach (ItemGroup ig in groups)
            {
                list.AddRange(ig.GetAllGroups());
            }
            return list;
        }

        /// <summary>
        /// 子レイアウトのコピー
        /// </summary>
        /// <returns></returns>
        public ChildLayout Copy()
        {
            // The new layout is filled by CopyTo, which also sets its owner to the same owner as
            // this one.
            ChildLayout clyt = new ChildLayout();
            CopyTo(clyt);
            return clyt;
        }
        /// <summary>
        /// 子レイアウトのコピー
        /// </summary>
        /// <returns></returns>
        public void CopyTo(ChildLayout clyt)
        {
            //レイアウトID
            clyt.cid = cid;
            //ヘッダー
            clyt.header = header.Copy();
            //部品
            foreach (LayoutItemBase item in clyt.items)
            {
                // Items already in the target are disposed and cleared before the copies go in.
                // Each copy is re-owned by the target.
                item.Dispose();
            }
            clyt.items.Clear();
            foreach (LayoutItemBase itemBase in items)
            {
                LayoutItemBase newItem = itemBase.Copy();
                newItem.owner = clyt;
                clyt.items.Add(newItem);
            }
            //keys
            clyt.keys = keys.Copy();
            //owner
            clyt.owner = owner;
            //isPreview
            clyt.isPreview = isPreview;
            //rotation
            clyt.rotation = rotation;
            //fixDatas,formula
            clyt.fixDatas.Clear();
            // The entries go into the target's own dictionaries, so later changes to one layout's
            // fixed data or formulas do not reach the other.
            foreach (KeyValuePair<short, string> kvp in fixDatas)
            {
                clyt.fixDatas[kvp.Key] = kvp.Value;
            }
            clyt.formulas.Clear();
            foreach (KeyValuePair<short, string> kvp in formulas)
            {
                clyt.formulas[kvp.Key] = kvp.Value;
            }

            //groups
            foreach (ItemGroup group in clyt.groups)
            {
                group.Dispose();
            }
            clyt.groups.Clear();
            foreach (ItemGroup ig in groups)
            {
                // Groups are copied after the items. This order lets each leaf be linked to the
                // target's new item with the same id.
                ItemGroup group = ig.Copy();
                group.owner = clyt;
                clyt.groups.Add(group);

                List<ItemGroup> groupList = group.GetAllGroups();
                foreach (ItemGroup gg in groupList)
                {
                    // Whatever item ig.Copy attached to a leaf is disposed and replaced by the
                    // target item with the same id. Groups and the item list then share the same
                    // objects. If no item has that id, the leaf is left null.
                    if (gg.item != null)
                    {
                        string itemId = gg.item.itemBase.id;
                        gg.item.Dispose();
                        gg.item = null;
                        if (clyt.items[itemId] != null)
                        {
                            gg.item = clyt.items[itemId];
                        }
                    }
                }
            }

            //printSetting
            clyt.printSetting = printSetting.Copy();

            //フリーサイズラベル
            clyt.freeSize = freeSize.Copy();
            // The copied free-size and free-barcode objects are pointed at the target, so they
            // work on the copy and not the source.
            clyt.freeSize.owner = clyt;

            clyt.freeBarcode = freeBarcode.Copy();
            clyt.freeBarcode.owner = clyt;

            //印字範囲
            clyt.area1 = area1.Copy();
            clyt.area2 = area2.Copy();

            //dateTimeColorList
            clyt.dateTimeColorList.Clear();
            foreach (DateTimeColor dt in dateTimeColorList)
            {
                // Color entries are rebuilt as new objects, so the two layouts do not share them.
                DateTimeColor dtClr = new DateTimeColor();
                dtClr.id1 = dt.id1;
                dtClr.id2 = dt.id2;
                dtClr.colorIndex = dt.colorIndex;
                clyt.dateTimeColorList.Add(dtClr);
            }
            //discountGroup
            clyt.currentDiscount = currentDiscount;
            //guid
            clyt.guid = guid.Copy();
            //itemsViewOp
            clyt.itemsViewOp = itemsViewOp.Copy();
            // The view options are reset against the target after its items exist, so their item
            // references belong to the copy.
            clyt.itemsViewOp.ResetUseItems(clyt);
            //pviewOp
            clyt.pviewOp = pviewOp.Copy();
            //vop
            clyt.vop = vop.Copy();
            // Runs last, once all items, header and settings are in place.
            clyt.SetBarcodeNonpluPriceLength();

        }

        /// <summary>
        /// 選ばれたのアイテムをグループ化にする
        /// </summary>
        /// <param name="itemIds"></param>
        /// <returns></returns>
        public ItemGroup SetItemGroup(List<string> itemIds)
        {
            // Collects the leaf groups, at any depth, whose item id is in itemIds. The other
            // overload returns null unless each of these is a top group, so a selected item that
            // already sits inside a larger group makes grouping fail. An empty selection still
            // creates a new group with no members.
            List<ItemGroup> gps = GetAllGroup();
            List<ItemGroup> iggs = new List<ItemGroup>();
            gps.ForEach(delegate (ItemGroup gp)
            {
                if (gp.item != null)
                {
                    if (itemIds.Contains(gp.item.itemBase.id))
                    {
                        iggs.Add(gp);
                    }
                }
            });
            return SetItemGroup(iggs);
        }
        /// <summary>
        /// 選ばれたのアイテムをグループ化にする
        /// </summary>
        /// <param name="groups"></param>
        /// <returns></returns>
        public ItemGroup SetItemGroup(List<ItemGroup> groups)
        {
            // Every group is checked first, so a single non-top group aborts before anything
            // changes.
            foreach (ItemGroup g1 in groups)
            {
                if (!g1.isTopGroup)
                    return null;
            }

            foreach (ItemGroup g1 in groups)
            {
                // The parameter groups hides the field of the same name, so this.groups is the
                // layout's top list. Each chosen group is found by id, removed from it and marked
                // as neither top nor active.
                for (int i = 0; i < this.groups.Count; i++)
                {
                    if (g1.id == this.groups[i].id)
                    {
                        //離れる
                        g1.isTopGroup = false;
                        g1.isActived = false;
                        this.groups.RemoveAt(i);
                        break;
                    }
                }
            }

            ItemGroup newGroup = new ItemGroup();
            // The id comes from keys. The new group is registered with keys after it is added to
            // the top list.
            newGroup.id = keys.GetItemGroupKey();
            newGroup.isTopGroup = true;

            // The list is copied, so the caller's list and the group's children are separate
            // objects.
            newGroup.groups = new List<ItemGroup>(groups);

            this.groups.Add(newGroup);
            keys.AddItemGroupKey(newGroup);

            newGroup.owner = this;

            // Resize runs after the owner is set, on the new group and the children it now holds.
            newGroup.Resize();
            return newGroup;
        }
        
        /// <summary>
        /// 日付にして、カラー設定
        /// </summary>
        /// <param name="id1"></param>
        /// <param name="id2"></param>
        /// <returns></returns>
        public Color GetDateTimeColor(string id1, string id2)
        {
            //空白の場合、黒色に設定する
            if (id1 == "" && id2 == "")
                return Color.Black;

            // The first entry gets colorIndex 0. Empty ids are stored only when they are not
            // empty, so ids left blank keep their default.
            if (dateTimeColorList.Count <= 0)
            {
                DateTimeColor dtColor = new DateTimeColor();
                if (id1 != "")
                {
                    dtColor.id1 = id1;
                }
                if (id2 != "")
                {
                    dtColor.id2 = id2;
                }
                dtColor.colorIndex = 0;
                dateTimeColorList.Add(dtColor);
                return dateTimeColor[dtColor.colorIndex];
            }
            else
            {
                // If either id matches either slot of an existing entry, that entry's color is
                // reused, which keeps a date and its hour item the same color. Empty ids never
                // match because of the != "" checks. The modulo wraps the index into the palette:
                // with four colors, index 5 uses entry 1.
                foreach (DateTimeColor dt in dateTimeColorList)
                {
                    if (dt.id1 == id1 && id1 != "")
                    {
                        return dateTimeColor[dt.colorIndex % dateTimeColor.Length];
                    }
                    if (dt.id1 == id2 && id2 != "")
                    {
                        return dateTimeColor[dt.colorIndex % dateTimeColor.Length];
                    }
                    if (dt.id2 == id1 && id1 != "")
                    {
                        return dateTimeColor[dt.colorIndex % dateTimeColor.Length];
                    }
                    if (dt.id2 == id2 && id2 != "")
                    {
                        return dateTimeColor[dt.colorIndex % dateTimeColor.Length];
                    }
                }

                // Looks for the first gap in the colorIndex sequence between neighbours and fills
                // it. With indexes 0, 1 and 3, a new entry with index 2 is inserted at position 2,
                // so an index freed by a deleted item is used again.
                for (int i = 0; i < dateTimeColorList.Count - 1; i++)
                {
                    if (dateTimeColorList[i].colorIndex != dateTimeColorList[i + 1].colorIndex - 1)
                    {
                        DateTimeColor dtClr1 = new DateTimeColor();
                        if (id1 != "")
                        {
                            dtClr1.id1 = id1;
                        }
                        if (id2 != "")
                        {
                            dtClr1.id2 = id2;
                        }
                        dtClr1.colorIndex = dateTimeColorList[i].colorIndex + 1;
                        dateTimeColorList.Insert(i + 1, dtClr1);
                        return dateTimeColor[dtClr1.colorIndex % dateTimeColor.Length];
                    }
                }
                DateTimeColor dtClr = new DateTimeColor();
                if (id1 != "")
                {
                    dtClr.id1 = id1;
                }
                if (id2 != "")
                {
                    dtClr.id2 = id2;
                }

                // With no gap, the new entry takes the last index plus one and goes to the end.
                dtClr.colorIndex = dateTimeColorList[dateTimeColorList.Count - 1].colorIndex + 1;
                dateTimeColorList.Add(dtClr);
                return dateTimeColor[dtClr.colorIndex % dateTimeColor.Length];

            }
        }
        /// <summary>
        /// 全ての日付色を設定する
        /// </summary>
        public void SetAllDateTimeColor()
        {
            // Date items are handled before Hour items. A Date linked to an hour item colors both
            // from one pair entry and marks both as done, so the second pass skips the linked hour
            // item.
            List<LayoutItemBase> dtItems = new List<LayoutItemBase>();
            foreach (LayoutItemBase item in items)
            {
                DateTimeItem dtItem = item as DateTimeItem;
                if (dtItem != null)
                {
                    if (dtItems.Contains(dtItem))
                        continue;
                    if (dtItem.item.timeType == TimeType.Date)
                    {
                        LayoutItemBase hourItem = items[dtItem.item.date.hourItem];
                        if (hourItem != null)
                        {
                            // hourItem is cast to DateTimeItem here, which needs the linked item
                            // to be a date/time item.
                            dtItem.textColor = GetDateTimeColor(dtItem.item.id, hourItem.itemBase.id);
                            ((DateTimeItem)hourItem).textColor = dtItem.textColor;
                            dtItems.Add(dtItem);
                            dtItems.Add(hourItem);
                        }
                        else
                        {
                            dtItem.textColor = GetDateTimeColor(dtItem.item.id, "");
                            dtItems.Add(dtItem);
                        }
                    }
                }
            }
            // The second pass colors Hour items that no Date links to, each from its own entry.
            foreach (LayoutItemBase item in items)
            {
                DateTimeItem dtItem = item as DateTimeItem;
                if (dtItem != null)
                {
                    if (dtItems.Contains(dtItem))
                        continue;
                    if (dtItem.item.timeType == TimeType.Hour)
                    {
                        dtItem.textColor = GetDateTimeColor(dtItem.item.id, "");
                        dtItems.Add(dtItem);
                    }
                }
            }
            
        }
        /// <summary>
        /// 削除した日付の色情報も削除する
        /// </summary>
        public void RemoveColorFromDeleteDatetime()
        {
            // Drops color entries whose ids match no remaining date/time item. The gaps this
            // leaves in colorIndex are refilled later by GetDateTimeColor.
            List<DateTimeItem> dtItems = new List<DateTimeItem>();

            foreach (LayoutItemBase item in items)
            {
                if (item is DateTimeItem)
                {
                    dtItems.Add(item as DateTimeItem);
                }
            }

            // The loop runs backwards, so RemoveAt does not shift entries that are still to be
            // checked.
            for (int i = dateTimeColorList.Count - 1; i >= 0; i--)
            {
                string id1 = dateTimeColorList[i].id1;
                string id2 = dateTimeColorList[i].id2;
                bool isFind = false;
                foreach (DateTimeItem dtItem in dtItems)
                {
                    if (id1 == dtItem.item.id
                        || id2 == dtItem.item.id)
                    {
                        isFind = true;
                        break;
                    }
                }

                if (!isFind)
                {
                    dateTimeColorList.RemoveAt(i);
                }
            }

        }
        /// <summary>
        /// 子レイアウト変更情報の書きだし
        /// </summary>
        /// <param name="write"></param>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // Everything is written to a temporary buffer first, so its length can be written
            // ahead of it. UndoRead uses that length to take exactly this section.
            PartnerBuffer pbuf = PartnerBuffer.MakeAPartnerBuffer();

            //フラッグ
            pbuf.WriteAsciiString(undoFlag, 32);
            // The flag and guid are fixed-width ASCII fields of 32 and 36 characters. UndoRead
            // reads them with the same widths.
            pbuf.WriteAsciiString(guid.guid, 36);
            //レイアウトID
            pbuf.WriteInt(cid);
            //isPreview
            pbuf.WriteBool(isPreview);
            //rotation
            pbuf.WriteByte((byte)rotation);
            //discount
            pbuf.WriteInt((byte)currentDiscount);
            //ヘッダー
            header.Write(pbuf, et, cid);
            //プリンタ設定
            printSetting.Write(pbuf, et, cid);

            //フリーサイズラベル
            freeSize.UndoWrite(pbuf, et);

            //フリーサイズバーコード
            freeBarcode.UndoWrite(pbuf, et);

            //データ固定
            pbuf.WriteInt(fixDatas.Count);
            // Each entry is written as a short key then a string. The count comes first so the
            // reader knows how many pairs follow.
            foreach (KeyValuePair<short, string> kvp in fixDatas)
            {
                pbuf.WriteShort(kvp.Key);
                pbuf.WriteString(kvp.Value, et);
            }
            //データ固定
            pbuf.WriteInt(formulas.Count);
            foreach (KeyValuePair<short, string> kvp in formulas)
            {
                pbuf.WriteShort(kvp.Key);
                pbuf.WriteString(kvp.Value, et);
            }

            //部品
            pbuf.WriteInt(items.Count);
            // Each item writes its own record. UndoRead peeks at the item type inside each record
            // before it creates the object.
            foreach (LayoutItemBase item in items)
            {
                item.UndoWrite(pbuf, et);
            }
            //図形グループ
            pbuf.WriteInt(groups.Count);
            foreach (ItemGroup ig in groups)
            {
                ig.UndoWrite(pbuf, et);
            }
            //keys
            keys.UndoWrite(pbuf, et);
            //区域１
            area1.area.Write(pbuf);
            //区域２
            area2.area.Write(pbuf);

            //日付のカラーリスト
            pbuf.WriteInt(dateTimeColorList.Count);
            foreach (DateTimeColor dt in dateTimeColorList)
            {
                // The two date ids are written as 4-character ASCII fields, matching
                // ReadAsciiString(4) in UndoRead.
                pbuf.WriteAsciiString(dt.id1, 4);
                pbuf.WriteAsciiString(dt.id2, 4);
                pbuf.WriteInt(dt.colorIndex);
            }
            //レイアウトの情報
            itemsViewOp.UndoWrite(pbuf, et);
            pviewOp.UndoWrite(pbuf, et);
            vop.UndoWrite(pbuf, et);

            // The length prefix comes first, then the buffer contents. pbuf is disposed after its
            // contents are copied into write.
            write.WriteInt((int)pbuf.Length);
            write.WritePartnerBuffer(pbuf);
            pbuf.Dispose();
        }

        /// <summary>
        /// 子レイアウト変更情報の読み取り
        /// </summary>
        /// <param name="read"></param>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Only pLength bytes from read are wrapped. The rest of this method reads from that
            // wrapped buffer in the order UndoWrite wrote it.
            int pLength = read.ReadInt();
            PartnerBuffer pbuf = PartnerBuffer.MakeAPartnerBuffer(read, pLength, false);
            // The flag and guid are read with the same 32 and 36 character widths used to write
            // them.
            string undoFlag1 = pbuf.ReadAsciiString(32);
            guid.guid = pbuf.ReadAsciiString(36);
            //レイアウトID
            cid = pbuf.ReadInt();
            //isPreview
            isPreview = pbuf.ReadBool();
            //rotation
            rotation = (LabelRotation)pbuf.ReadByte();
            //discount
            currentDiscount = (DiscountGroupsEnum)(byte)pbuf.ReadInt();
            //ヘッダー
            header.Read(pbuf, et);
            //プリンタ設定
            printSetting.Read(pbuf, et);

            //フリーサイズラベル
            freeSize.UndoRead(pbuf, et);

            //フリーサイズバーコード
            freeBarcode.UndoRead(pbuf, et);

            //データ固定
            fixDatas.Clear();
            // fixDatas is cleared before the pairs are read. A repeated key would overwrite the
            // earlier value.
            int num = pbuf.ReadInt();
            for (int i = 0; i < num; i++)
            {
                short kt = pbuf.ReadShort();
                string str = pbuf.ReadString(et);
                fixDatas[kt] = str;
            }
            //データ固定
            formulas.Clear();
            num = pbuf.ReadInt();
            for (int i = 0; i < num; i++)
            {
                short kt = pbuf.ReadShort();
                string str = pbuf.ReadString(et);
                formulas[kt] = str;
            }
            //部品
            items.ForEach(delegate (LayoutItemBase item)
            {
                item.Dispose();
            });
            items.Clear();
            num = pbuf.ReadInt();
            for (int i = 0; i < num; i++)
            {
                LayoutItemBase item = null;
                // Peeks the item type at byte 8 of the record, then moves back 9 bytes so the
                // item's own UndoRead starts at the record start.
                pbuf.Position += 8;
                ItemType branch = (ItemType)pbuf.ReadSbyte();
                pbuf.Position -= 9;
                switch (branch)
                {
                    case ItemType.Text:
                        item = new TextItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Discount:
                        item = new DiscountItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Barcode:
                        item = new BarcodeItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Price:
                        item = new PriceItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.PresetNo:
                        item = new PresetNoItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Counter:
                        item = new CounterItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Line:
                        item = new LineItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Image:
                        item = new ImageItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.Time:
                        item = new DateTimeItem();
                        item.UndoRead(pbuf, et);
                        break;
                    case ItemType.SpecialItem:
                        item = new SpecialItem();
                        item.UndoRead(pbuf, et);
                        break;
                }
                // Each item is given this layout as owner after it is read, then added to the
                // list.
                item.owner = this;
                items.Add(item);
            }
            //図形グループ
            foreach (ItemGroup ig in groups)
            {
                ig.Dispose();
            }
            // Groups are rebuilt after the items, so each leaf's stored undoItemId can be linked
            // to the new item with that id. A linked id is then cleared; an id with no match is
            // kept as read.
            groups.Clear();
            num = pbuf.ReadInt();
            for (int i = 0; i < num; i++)
            {
                ItemGroup ig = new ItemGroup();
                ig.owner = this;
                ig.UndoRead(pbuf, et);
                groups.Add(ig);
                List<ItemGroup> glist = ig.GetAllGroups();
                glist.ForEach(delegate (ItemGroup gg)
                {
                    if (items[gg.undoItemId] != null)
                    {
                        gg.item = items[gg.undoItemId];
                        gg.undoItemId = "";
                    }
                });
            }
            //keys
            keys.UndoRead(pbuf, et);

            //区域１
            area1.area.Read(pbuf);
            //区域２
            area2.area.Read(pbuf);

            //日付のカラーリスト
            dateTimeColorList.Clear();
            // Color entries are read as two 4-character ids and an int index, the same layout
            // UndoWrite used.
            num = pbuf.ReadInt();
            for (int i = 0; i < num; i++)
            {
                DateTimeColor dt = new DateTimeColor();
                dt.id1 = pbuf.ReadAsciiString(4);
                dt.id2 = pbuf.ReadAsciiString(4);
                dt.colorIndex = pbuf.ReadInt();
                dateTimeColorList.Add(dt);
            }
            //レイアウトの情報
            itemsViewOp.UndoRead(pbuf, et);
            pviewOp.UndoRead(pbuf, et);
            vop.UndoRead(pbuf, et);

            // Follow-up steps run after the whole section is read. The free-size and free-barcode
            // AfterRead calls depend on header flags read earlier in this method.
            pbuf.Dispose();
            SetBarcodeNonpluPriceLength();
            if (header.isFreeSize)
            {
                freeSize.AfterRead();
            }
            if (header.isFreeBarcode)
            {
                freeBarcode.AfterRead();
            }
        }

        /// <summary>
        /// 値引グループ選択かとき、ラベル画像を取る
        /// </summary>
        /// <param name="listIg"></param>
        /// <param name="et"></param>
        /// <returns></returns>
        public Bitmap GetCopyItemsImage(List<ItemGroup> listIg, EncodeTransfer et)
        {
            int minX, minY;
            // Delegates to GetItemsImage, passes whether the owner is a discount layout, and
            // returns only the bitmap. The minimum coordinates from the out parameters are not
            // used.
            Bitmap copiedImages = GetItemsImage(listIg, out minX, out minY, false, owner.IsDiscLayout(), et);
            return copiedImages;
        }
        #endregion
    }
}
