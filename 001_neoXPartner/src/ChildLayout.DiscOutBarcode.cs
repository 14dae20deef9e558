/*
 * Builds a discount output barcode item on this layout from the wizard options op, together with
 * the child items whose values feed it. A single pass over op.Step5.Children turns each child kind
 * into layout items (date, time, fixed text, user number and discount price items). For each child
 * it also records either a fixed code or the new item's id in the barcode's children array, and
 * copies method, barcode-type and term settings into owner.discount. Fallback blocks then create
 * the user number and discount price items that the Step3 and Step2 choices ask for but no child
 * produced, using local band flags to avoid duplicates. Finally the barcode is sized and centred
 * inside the label margins and the user number and text items are stacked beneath it. When
 * owner.discount.isJan2 is set, two EAN-13 barcodes are also composed from text items and the
 * label rotation is changed.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace neoXPartner
{
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// アイテムを作成する。
        /// </summary>
        /// <param name="op">オプション</param>
        /// <param name="et">エンコード変換</param>
        public void MakeDiscOutBarcode(DiscWizardOption op, EncodeTransfer et)
        {
            //値引き印字バーコード
            var discResult = new DiscountItem();
            // The barcode item's type is assigned first and Init() is called after it, so Init()
            // runs with the Barcode type already in place. Every other DiscountItem in this method
            // follows the same type-then-Init order.
            discResult.item.type = DiscountItemType.Barcode;
            //発行種
            discResult.Init();

            //値引き印字バーコード要素
            DiscountOutBarcode outBarcode = discResult.outBarcode;

            // The id comes from the key generator using the item's own base type. Later it serves
            // as the parent key of the two Jan2 Link text items, which read slices of this
            // barcode's data.
            discResult.item.id = keys.GetItemKey(discResult.itemBase.type);
            discResult.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.Barcode);
            discResult.item.dataSource = DataSource.None;
            // Whether a check digit is added comes straight from the Step4 wizard page. The
            // printed length comes from Step4.BarLength.
            discResult.item.barcode.isAddCd = op.Step4.Cd;
            discResult.item.dataLen = 0;
            discResult.item.printLen = (ushort)op.Step4.BarLength;
            // The barcode is registered before its position is known. Its x, y, bar height and
            // input data are filled in only near the end of the method, after all the child items
            // exist.
            AddItem(discResult, false);

            // The barcode item is kept out of every discount group. The group is set after
            // AddItem, so AddItem sees whatever group Init() left in place.
            discResult.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;

            // childCount is the next free slot in outBarcode.outBarcode.children. It advances once
            // per child that writes a code or id, so the order of op.Step5.Children decides the
            // slot order.
            int childCount = 0;
            // childStructure counts the items stacked in rows below the price area (date, time,
            // user number). Each such item takes the current value and increments it, so the rows
            // are spaced by childLayoutCaptionWidth.
            int childStructure = 0;
            // Vertical step between stacked rows. Example: with yMargin 100 and both area heights
            // 400, the first row's y is 0*40+100+400+400=900 and the second row's y is 940.
            int childLayoutCaptionWidth = 40;
            // These flags record which kinds of price item the child loop has already produced.
            // The blocks after the loop read them and create the missing kinds from the Step2
            // selection only when the matching flag is still false.
            bool percentBandFlag = false;
            bool priceBandFlag = false;
            bool newPriceBandFlag = false;
            bool oldPriceBandFlag = false;
            bool dateTimeBandFlag = false;

            //発行種ラベル
            PartnerLabel issueLabel = GetLabel();
            //ラベルを一時保存
            LabelRotation saveLabelRotation = rotation;

            //OP2対応のJan2段バーコード表示時は印字方向を0°とします
            if (owner.discount.isJan2)
            {
                // Jan2 layouts are built in the 0° orientation. saveLabelRotation keeps the
                // previous rotation so that it can be restored at the end of the Jan2 block, just
                // before the final rotation to 90°.
                Rotate(LabelRotation.R0, et);
            }
            // The label size is read after any rotation above, so all margins and areas below are
            // computed in the orientation the items are laid out in.
            int width = (int)issueLabel.widthD;
            int height = (int)issueLabel.heightD;
            // The margins are one tenth of each side, using integer division. Example: a 1000 by
            // 1000 label gives xMargin 100 and yMargin 100.
            int xMargin = width / 10;
            int yMargin = height / 10;

            //面積は80%まで使ってよい（後で10%ずつ取り除く）
            int nikukanWidth = width * 2 / 5;
            // Each price area is two fifths of the label. Example: width 1000 gives nikukanWidth
            // 400. Items with an original price sit at xMargin (100) and items without one sit at
            // xMargin+nikukanWidth (500), so together they fill the 80% that the margins leave.
            int nikukanHeight = height * 2 / 5;
            //第2配置用
            int nikukanWidth2 = width * 4 / 5;
            // The second area spans four fifths of the width and two fifths of the height. Its
            // height sets the vertical offset of the stacked rows and, halved or quartered, the
            // barcode heights.
            int nikukanHeight2 = height * 2 / 5;
            //高さと幅の293mm制限を対応
            int maxHeightAndWidth1 = nikukanHeight > 900 ? 900 : nikukanHeight;
            // The same cap applied to the width-based size. This value becomes the item height in
            // Jan2 mode, where items are rotated 270° so their height runs along the label width.
            int maxHeightAndWidth2 = nikukanWidth > 900 ? 900 : nikukanWidth;
            // Separates the first Inherit child from any later ones: the first sets
            // inherit1Datalen and every later one writes inherit2Datalen.
            bool barcode1stFlag = true;

            // Both inherit lengths start at 0, so a layout with no Inherit child, or only one,
            // keeps 0 in the unused field.
            outBarcode.inherit1Datalen = 0;
            outBarcode.inherit2Datalen = 0;

            // Children are handled in wizard order. Each case may add layout items, write into the
            // children array and copy settings into owner.discount.
            foreach (OutputBarcodeChild obc in op.Step5.Children)
            {
                switch (obc.ChildType)
                {
                    case OutputBarcodeChildType.Date:

                        //日付
                        var dateTimeResult = new DateTimeItem();
                        dateTimeResult.item.timeType = TimeType.Date;
                        dateTimeResult.item.printProperty.isPrintOut = false;
                        dateTimeResult.item.x = (short)xMargin;
                        // The y value is the stacked-row formula: current row index times 40, plus
                        // the top margin, plus both area heights, which places the row below the
                        // price area and the barcode band.
                        dateTimeResult.item.y = (short)((childStructure++ * childLayoutCaptionWidth) + (yMargin) + (nikukanHeight2) + nikukanHeight);
                        dateTimeResult.item.id = keys.GetItemKey(ItemType.Time);
                        dateTimeResult.item.caption = obc.Caption;
                        dateTimeResult.item.dataLen = 0;
                        dateTimeResult.item.printLen = (short)obc.DataLen;
                        //フォーマットを適用
                        dateTimeResult.item.date.format = GetDateFormat(obc.DateFormat);
                        dateTimeResult.item.printProperty.rotate = ItemRotate.Rotate0;
                        dateTimeResult.item.dataSource = DataSource.None;
                        // The date item's id, not a fixed code, goes into the children slot, so
                        // the barcode refers to this item directly.
                        outBarcode.outBarcode.children[childCount++] = dateTimeResult.item.id;

                        //日付は印字時に入れ替えのためのオブジェクトなので
                        //グループは外しておく。
                        dateTimeResult.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;

                        // The item is added before MakeSize and Make run. The Date, Time and
                        // FixText cases follow the same add-then-make order.
                        AddItem(dateTimeResult, false);

                        dateTimeResult.MakeSize(et);
                        dateTimeResult.Make(et);

                        break;
                    // The discount method child writes only the fixed code Z003 and the three
                    // method flags. It creates no layout item.
                    case OutputBarcodeChildType.DiscountMethod:

                        //ユーザー区分
                        outBarcode.outBarcode.children[childCount++] = "Z003";

                        //OP2対応によりNeo8側で持つメソッドのチェックがデフォルトから外されていたら値引き印字バーコード
                        //にこのメソッドは出力しない。
                        owner.discount.percentOffFlag = (byte)obc.PercentFlag;
                        // The values are narrowed to byte from the child's flag values and stored
                        // on owner.discount, which is shared by the whole layout.
                        owner.discount.priceOffFlag = (byte)obc.PriceFlag;
                        owner.discount.newPriceFlag = (byte)obc.NewPriceFlag;

                        break;
                    // This case builds up to six price items, one for each discount group bit set
                    // in owner.discount.orDiscountGroups. All of them share a single children
                    // slot, which advances once at the end of the case.
                    case OutputBarcodeChildType.DiscountValue:

                        //　ここから、％引き元価格[有り]、味の%引き元価格[無し]、円引き元価格[有り]、円引き元価格[無し]、新価格[元が有り]、新価格[元が無し]の全部を出力する。
                        //値引き割合
                        //％引き元価格[有り]
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                        {
                            // This is the percent item for the with-original-price group. In
                            // normal mode it sits in the left area at (xMargin, yMargin).
                            var discResult3 = new DiscountItem();
                            discResult3.item.type = DiscountItemType.PercentDisc;
                            //発行種
                            discResult3.Init();
                            discResult3.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;

                            discResult3.itemBase.x = (short)xMargin;
                            discResult3.itemBase.y = (short)yMargin;
                            discResult3.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult3.item.caption = "％引き元価格あり_" + obc.Caption;
                            discResult3.item.dataLen = 0;
                            discResult3.item.printLen = (short)obc.DataLen;
                            discResult3.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult3.item.printProperty.isPrintOut = true;
                            discResult3.item.dataSource = DataSource.None;
                            AddItem(discResult3, false);

                            // MakeSize runs before the area size is forced. The width and height
                            // set next replace whatever MakeSize computed, and the font size
                            // follows the forced height.
                            discResult3.MakeSize(et);
                            discResult3.width = nikukanWidth;
                            discResult3.height = maxHeightAndWidth1;
                            discResult3.align.width = (short)discResult3.width;
                            // The auto-selected font size is tied to the item height, and
                            // percentHeight 75 is set together with it. Example: height 400 gives
                            // autoSelectFontSize 400.
                            discResult3.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult3.height;
                            discResult3.percentSub.sub.selectFont.percentHeight = 75;
                            discResult3.percentSub.sub.selectFont.isAutoSelectFont = true;
                            discResult3.align.align = HorAlign.Center;
                            discResult3.percentSub.sub.numberFont.isCompressComma = true;
                            outBarcode.outBarcode.children[childCount] = "Z004";

                            // Setting this flag stops the percent fallback block after the loop
                            // from adding a second set of percent items.
                            percentBandFlag = true;
                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                // In Jan2 mode the item is rotated 270° and anchored at the right
                                // edge, x = width - xMargin (900 for width 1000). Its width and
                                // height swap to the height-based area and the width-based size.
                                discResult3.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult3.itemBase.x = (short)(width - xMargin);
                                discResult3.itemBase.y = (short)yMargin;
                                discResult3.width = nikukanHeight;
                                // The with-original-price items take three quarters of the capped
                                // width size. Example: 400 * 3 / 4 = 300. The no-original-price
                                // items take the full value.
                                discResult3.height = maxHeightAndWidth2 * 3 / 4;
                                discResult3.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult3.height;
                                discResult3.align.width = (short)discResult3.width;
                            }
                            discResult3.Make(et);
                        }
                        //％引き元価格[無し]を追加
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
                        {
                            // The percent item for the no-original-price group sits in the right
                            // area, x = xMargin + nikukanWidth, and keeps that x in Jan2 mode.
                            var discResult4 = new DiscountItem();
                            discResult4.item.type = DiscountItemType.PercentDisc;
                            //発行種
                            discResult4.Init();
                            discResult4.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE;

                            discResult4.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult4.itemBase.y = (short)yMargin;
                            discResult4.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult4.item.caption = "％引き元価格なし_" + obc.Caption;
                            discResult4.item.dataLen = 0;
                            discResult4.item.printLen = (ushort)obc.DataLen;
                            discResult4.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult4.item.printProperty.isPrintOut = true;
                            discResult4.item.dataSource = DataSource.None;
                            AddItem(discResult4, false);

                            discResult4.MakeSize(et);
                            discResult4.width = nikukanWidth;
                            discResult4.height = maxHeightAndWidth1;
                            discResult4.align.width = (short)discResult4.width;
                            discResult4.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult4.height;
                            discResult4.percentSub.sub.selectFont.percentHeight = 75;
                            discResult4.percentSub.sub.selectFont.isAutoSelectFont = true;
                            discResult4.align.align = HorAlign.Center;
                            discResult4.percentSub.sub.numberFont.isCompressComma = true;
                            outBarcode.outBarcode.children[childCount] = "Z004";
                            percentBandFlag = true;
                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult4.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult4.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult4.itemBase.y = (short)yMargin;
                                discResult4.width = nikukanHeight;
                                discResult4.height = maxHeightAndWidth2;
                                discResult4.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult4.height;
                                discResult4.align.width = (short)discResult4.width;
                            }
                            discResult4.Make(et);
                        }
                        //円引き元価格[有り]を追加
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                        {
                            //円引き
                            var discResult5 = new DiscountItem();
                            // The yen-off items mirror the percent ones: with-original-price on
                            // the left (right edge in Jan2 mode) and without on the right. Their
                            // font settings go through priceSub instead of percentSub.
                            discResult5.item.type = DiscountItemType.PriceDisc;
                            //発行種
                            discResult5.Init();
                            // The group is OR-ed into whatever discountGroup the new item holds,
                            // while the percent items above assign it outright.
                            discResult5.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                            discResult5.itemBase.x = (short)xMargin;
                            discResult5.itemBase.y = (short)yMargin;
                            discResult5.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult5.item.caption = "円引き元価格あり_" + obc.Caption;
                            discResult5.item.dataLen = 0;
                            discResult5.item.printLen = (ushort)obc.DataLen;
                            discResult5.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult5.item.printProperty.isPrintOut = true;
                            discResult5.item.dataSource = DataSource.None;
                            AddItem(discResult5, false);

                            discResult5.MakeSize(et);
                            discResult5.width = nikukanWidth;
                            discResult5.height = maxHeightAndWidth1;
                            //％はすべておなじ値を使用する
                            discResult5.align.width = (short)discResult5.width;
                            discResult5.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult5.height;
                            discResult5.priceSub.sub.selectFont.percentHeight = 75;
                            discResult5.priceSub.sub.selectFont.isAutoSelectFont = true;
                            discResult5.align.align = HorAlign.Center;
                            // Comma compression is set on myFont here, while the percent items set
                            // it on percentSub.sub.numberFont.
                            discResult5.myFont.isCompressComma = true;
                            outBarcode.outBarcode.children[childCount] = "Z004";
                            // Setting this flag stops the yen-off fallback block after the loop
                            // from creating these items again.
                            priceBandFlag = true;
                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult5.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult5.itemBase.x = (short)(width - xMargin);
                                discResult5.itemBase.y = (short)(yMargin);
                                discResult5.width = nikukanHeight;
                                discResult5.height = maxHeightAndWidth2 * 3 / 4;
                                discResult5.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult5.height;
                                discResult5.align.width = (short)discResult5.width;
                            }
                            discResult5.Make(et);
                        }
                        //円引き元価格[無し]を追加
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
                        {
                            //円引き
                            var discResult6 = new DiscountItem();
                            discResult6.item.type = DiscountItemType.PriceDisc;
                            //発行種
                            discResult6.Init();
                            discResult6.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE;
                            discResult6.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult6.itemBase.y = (short)yMargin;
                            discResult6.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult6.item.caption = "円引き元価格なし_" + obc.Caption;
                            discResult6.item.dataLen = 0;
                            discResult6.item.printLen = (short)obc.DataLen;
                            discResult6.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult6.item.printProperty.isPrintOut = true;
                            discResult6.item.dataSource = DataSource.None;
                            AddItem(discResult6, false);

                            discResult6.MakeSize(et);
                            discResult6.width = nikukanWidth;
                            discResult6.height = maxHeightAndWidth1;
                            discResult6.align.width = (short)discResult6.width;
                            discResult6.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult6.height;
                            discResult6.priceSub.sub.selectFont.percentHeight = 75;
                            discResult6.priceSub.sub.selectFont.isAutoSelectFont = true;
                            discResult6.align.align = HorAlign.Center;
                            discResult6.myFont.isCompressComma = true;
                            outBarcode.outBarcode.children[childCount] = "Z004";
                            priceBandFlag = true;
                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult6.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult6.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult6.itemBase.y = (short)yMargin;
                                discResult6.width = nikukanHeight;
                                discResult6.height = maxHeightAndWidth2;
                                discResult6.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult6.height;
                                discResult6.align.width = (short)discResult6.width;
                            }
                            discResult6.Make(et);
                        }
                        // 新価格は元が有りと無しを作る
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0
                            || (owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                        {
                            // The new-price pair is entered when either new-price group bit is
                            // set. Each item is then created only if its own bit is set.
                            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
                            {
                                //新価格
                                var discResult7 = new DiscountItem();
                                discResult7.item.type = DiscountItemType.NewPrice;
                                discResult7.Init();
                                //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                                discResult7.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
                                discResult7.item.id = keys.GetItemKey(ItemType.Discount);
                                discResult7.item.caption = "新価格 元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                                discResult7.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult7.itemBase.y = (short)yMargin;
                                discResult7.item.printProperty.rotate = ItemRotate.Rotate0;
                                discResult7.item.printProperty.isPrintOut = true;
                                discResult7.item.dataLen = 0;
                                // Inside the discount value child, the new-price items take their
                                // print length from Step4.PriceLength rather than from the child's
                                // DataLen.
                                discResult7.item.printLen = (ushort)op.Step4.PriceLength;
                                discResult7.item.dataSource = DataSource.None;
                                AddItem(discResult7, false);

                                discResult7.MakeSize(et);
                                discResult7.width = nikukanWidth;
                                discResult7.height = maxHeightAndWidth1;
                                discResult7.align.width = (short)discResult7.width;
                                discResult7.newPrice.price.selectFont.autoSelectFontSize = (short)discResult7.height;
                                discResult7.newPrice.price.selectFont.isAutoSelectFont = true;
                                discResult7.align.align = HorAlign.Center;
                                discResult7.myFont.isCompressComma = true;
                                outBarcode.outBarcode.children[childCount] = "Z004";
                                // newPriceBandFlag is set only when a new-price item is actually
                                // created here. The NewPrice child case, by contrast, sets it
                                // unconditionally.
                                newPriceBandFlag = true;
                                // OP2対応用
                                if (owner.discount.isJan2)
                                {
                                    discResult7.item.printProperty.rotate = ItemRotate.Rotate270;
                                    discResult7.itemBase.x = (short)(xMargin + nikukanWidth);
                                    discResult7.itemBase.y = (short)yMargin;
                                    discResult7.width = nikukanHeight;
                                    discResult7.height = maxHeightAndWidth2;
                                    discResult7.align.width = (short)discResult7.width;
                                    discResult7.newPrice.price.selectFont.autoSelectFontSize = (short)discResult7.height;

                                }
                                discResult7.Make(et);
                            }
                            //新価格[元が無し]を追加
                            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                            {
                                var discResult8 = new DiscountItem();
                                discResult8.item.type = DiscountItemType.NewPrice;
                                discResult8.Init();
                                //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                                discResult8.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
                                discResult8.item.id = keys.GetItemKey(ItemType.Discount);
                                discResult8.item.caption = "新価格 元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                                discResult8.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult8.itemBase.y = (short)yMargin;
                                discResult8.item.printProperty.rotate = ItemRotate.Rotate0;
                                discResult8.item.printProperty.isPrintOut = true;
                                discResult8.item.dataLen = 0;
                                discResult8.item.printLen = (ushort)op.Step4.PriceLength;
                                discResult8.item.dataSource = DataSource.None;
                                AddItem(discResult8, false);

                                discResult8.MakeSize(et);
                                discResult8.width = nikukanWidth;
                                discResult8.height = maxHeightAndWidth1;
                                discResult8.align.width = (short)discResult8.width;
                                discResult8.newPrice.price.selectFont.autoSelectFontSize = (short)discResult8.height;
                                discResult8.newPrice.price.selectFont.isAutoSelectFont = true;
                                discResult8.align.align = HorAlign.Center;
                                discResult8.myFont.isCompressComma = true;
                                outBarcode.outBarcode.children[childCount] = "Z004";
                                newPriceBandFlag = true;

                                // OP2対応用
                                if (owner.discount.isJan2)
                                {
                                    discResult8.item.printProperty.rotate = ItemRotate.Rotate270;
                                    discResult8.itemBase.x = (short)(xMargin + nikukanWidth);
                                    discResult8.itemBase.y = (short)yMargin;
                                    discResult8.width = nikukanHeight;
                                    discResult8.height = maxHeightAndWidth2;
                                    discResult8.align.width = (short)discResult8.width;
                                    discResult8.newPrice.price.selectFont.autoSelectFontSize = (short)discResult8.height;
                                }
                                discResult8.Make(et);
                            }
                        }

                        // isPriceCheck is copied from the child on every discount value child, so
                        // a later child of this kind overrides an earlier one.
                        if (obc.PriceCheck)
                        {
                            discResult.outBarcode.outBarcode.isPriceCheck = true;
                        }
                        else
                        {
                            discResult.outBarcode.outBarcode.isPriceCheck = false;
                        }
                        // The shared slot advances once for the whole case, even when no group bit
                        // is set and no item or Z004 code was written.
                        childCount++;
                        break;
                    // A fixed text child stores its text through AddAFixData and links to it by
                    // number. It is not printed itself.
                    case OutputBarcodeChildType.FixText:

                        //固定文字
                        var textResult = new TextItem();
                        // The item starts at (0, 0). The placement loop after the barcode is built
                        // moves every TextItem in the layout under the barcode.
                        textResult.itemBase.x = 0;
                        textResult.itemBase.y = 0;
                        textResult.item.id = keys.GetItemKey(ItemType.Text);
                        textResult.item.caption = obc.Caption;
                        textResult.item.dataLen = 0;
                        textResult.item.printLen = (ushort)obc.DataLen;
                        textResult.item.printProperty.rotate = ItemRotate.Rotate0;
                        textResult.item.printProperty.isPrintOut = false;
                        textResult.item.dataSet = ItemDataSet.Number;
                        textResult.item.dataSource = DataSource.Fix;
                        // AddAFixData returns the number under which obc.FixText is stored, and
                        // the item reads its value from that entry because its data source is Fix.
                        textResult.item.fixDataNo = AddAFixData(obc.FixText);
                        outBarcode.outBarcode.children[childCount++] = textResult.item.id;
                        textResult.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                        AddItem(textResult, false);

                        textResult.MakeSize(et);
                        textResult.Make(et);
                        break;
                    // The new-price child builds the with- and without-original-price new-price
                    // items for whichever group bits are set. It then writes code Z006 into its
                    // own slot.
                    case OutputBarcodeChildType.NewPrice:

                        // ここから、新価格[元が有り]と新価格[元が無し]、またはそのどちらか一方を出力する。
                        // 新価格
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
                        {
                            // Here discountGroup is OR-ed in before Init() rather than after it.
                            // The print length comes from the child's DataLen.
                            var discResult7 = new DiscountItem();
                            discResult7.item.type = DiscountItemType.NewPrice;
                            //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                            discResult7.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
                            //発行種
                            discResult7.Init();
                            discResult7.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult7.item.caption = "新価格 元価格あり_" + obc.Caption;
                            discResult7.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult7.itemBase.y = (short)yMargin;
                            discResult7.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult7.item.printProperty.isPrintOut = true;
                            discResult7.item.dataLen = 0;
                            discResult7.item.printLen = (short)obc.DataLen;
                            discResult7.item.dataSource = DataSource.None;
                            AddItem(discResult7, false);

                            discResult7.MakeSize(et);
                            discResult7.width = nikukanWidth;
                            discResult7.height = maxHeightAndWidth1;
                            discResult7.align.width = (short)discResult7.width;
                            discResult7.newPrice.price.selectFont.autoSelectFontSize = (short)discResult7.height;
                            discResult7.newPrice.price.selectFont.isAutoSelectFont = true;
                            discResult7.align.align = HorAlign.Center;
                            discResult7.myFont.isCompressComma = true;

                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult7.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult7.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult7.itemBase.y = (short)yMargin;
                                discResult7.width = nikukanHeight;
                                discResult7.height = maxHeightAndWidth2;
                                discResult7.align.width = (short)discResult7.width;
                                discResult7.newPrice.price.selectFont.autoSelectFontSize = (short)discResult7.height;
                            }
                            discResult7.Make(et);
                        }
                        //新価格[元が無し]を追加
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                        {
                            var discResult8 = new DiscountItem();
                            discResult8.item.type = DiscountItemType.NewPrice;
                            //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                            discResult8.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
                            discResult8.Init();
                            discResult8.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult8.item.caption = "新価格 元価格なし_" + obc.Caption;
                            discResult8.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult8.itemBase.y = (short)yMargin;
                            discResult8.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult8.item.printProperty.isPrintOut = true;
                            discResult8.item.dataLen = 0;
                            discResult8.item.printLen = (short)obc.DataLen;
                            discResult8.item.dataSource = DataSource.None;
                            AddItem(discResult8, false);

                            discResult8.MakeSize(et);
                            discResult8.width = nikukanWidth;
                            discResult8.height = maxHeightAndWidth1;
                            discResult8.align.width = (short)discResult8.width;
                            discResult8.newPrice.price.selectFont.autoSelectFontSize = (short)discResult8.height;
                            discResult8.newPrice.price.selectFont.isAutoSelectFont = true;
                            discResult8.align.align = HorAlign.Center;
                            discResult8.myFont.isCompressComma = true;

                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult8.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult8.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult8.itemBase.y = (short)yMargin;
                                discResult8.width = nikukanHeight;
                                discResult8.height = maxHeightAndWidth2;
                                discResult8.align.width = (short)discResult8.width;
                                discResult8.newPrice.price.selectFont.autoSelectFontSize = (short)discResult8.height;
                            }
                            discResult8.Make(et);
                        }
                        outBarcode.outBarcode.children[childCount++] = "Z006";
                        // The flag is set even when neither new-price bit is set and no item was
                        // made, which also stops the Step2 new-price fallback.
                        newPriceBandFlag = true;
                        break;
                    // The first row of the old barcode contributes only the fixed code Z001 to the
                    // children list.
                    case OutputBarcodeChildType.OldBarcodeData:

                        //旧バーコード種（1段目）
                        outBarcode.outBarcode.children[childCount++] = "Z001";

                        break;
                    // The second row writes code Z002 and copies the four barcode-type flags into
                    // owner.discount as bytes.
                    case OutputBarcodeChildType.OldBarcodeType:

                        //旧バーコード種（2段目）
                        outBarcode.outBarcode.children[childCount++] = "Z002";

                        owner.discount.jan13Flag = (byte)obc.Jan13Flag;
                        owner.discount.jan8Flag = (byte)obc.Jan8Flag;
                        owner.discount.upcaFlag = (byte)obc.UpcaFlag;
                        owner.discount.upceFlag = (byte)obc.UpceFlag;

                        break;
                    // For each with-original-price group that is set, this child builds an item of
                    // type NewPrice tagged with that group, placed in the right area. It then
                    // writes code Z005.
                    case OutputBarcodeChildType.OldPrice:

                        // ここから、％引き元価格[有り]と円引き元価格[有り]をそれぞれ出力する。
                        // 元価格
                        // ％引き元価格[有り]
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                        {
                            DiscountItem discResult9 = new DiscountItem();
                            // The item type is NewPrice even though the group is the percent one.
                            // Its font settings therefore go through newPrice.price rather than
                            // percentSub.
                            discResult9.item.type = DiscountItemType.NewPrice;
                            //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                            discResult9.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
                            //発行種
                            discResult9.Init();
                            discResult9.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult9.item.caption = "％引き元価格あり_" + obc.Caption;
                            discResult9.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult9.itemBase.y = (short)yMargin;
                            discResult9.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult9.item.printProperty.isPrintOut = true;
                            discResult9.item.dataLen = 0;
                            discResult9.item.printLen = (short)obc.DataLen;
                            discResult9.item.dataSource = DataSource.None;
                            AddItem(discResult9, false);

                            discResult9.MakeSize(et);
                            discResult9.width = nikukanWidth;
                            discResult9.height = maxHeightAndWidth1;
                            discResult9.align.width = (short)discResult9.width;
                            discResult9.newPrice.price.selectFont.autoSelectFontSize = (short)discResult9.height;
                            discResult9.newPrice.price.selectFont.isAutoSelectFont = true;
                            discResult9.align.align = HorAlign.Center;
                            discResult9.myFont.isCompressComma = true;

                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult9.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult9.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult9.itemBase.y = (short)yMargin;
                                discResult9.width = nikukanHeight;
                                discResult9.height = maxHeightAndWidth2;
                                discResult9.align.width = (short)discResult9.width;
                                discResult9.newPrice.price.selectFont.autoSelectFontSize = (short)discResult9.height;
                            }
                            discResult9.Make(et);
                        }
                        //円引き元価格[有り]を追加
                        if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                        {
                            var discResult11 = new DiscountItem();
                            discResult11.item.type = DiscountItemType.NewPrice;
                            discResult11.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                            //発行種
                            discResult11.Init();
                            discResult11.item.id = keys.GetItemKey(ItemType.Discount);
                            discResult11.item.caption = "円引き元価格あり_" + obc.Caption;
                            discResult11.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult11.itemBase.y = (short)yMargin;
                            discResult11.item.printProperty.rotate = ItemRotate.Rotate0;
                            discResult11.item.printProperty.isPrintOut = true;
                            discResult11.item.dataLen = 0;
                            discResult11.item.printLen = (ushort)obc.DataLen;
                            discResult11.item.dataSource = DataSource.None;
                            AddItem(discResult11, false);

                            discResult11.MakeSize(et);
                            discResult11.width = nikukanWidth;
                            discResult11.height = maxHeightAndWidth1;
                            discResult11.align.width = (short)discResult11.width;
                            discResult11.newPrice.price.selectFont.autoSelectFontSize = (short)discResult11.height;
                            discResult11.newPrice.price.selectFont.isAutoSelectFont = true;
                            discResult11.align.align = HorAlign.Center;
                            discResult11.myFont.isCompressComma = true;

                            // OP2対応用
                            if (owner.discount.isJan2)
                            {
                                discResult11.item.printProperty.rotate = ItemRotate.Rotate270;
                                discResult11.itemBase.x = (short)(xMargin + nikukanWidth);
                                discResult11.itemBase.y = (short)yMargin;
                                discResult11.width = nikukanHeight;
                                discResult11.height = maxHeightAndWidth2;
                                discResult11.align.width = (short)discResult11.width;
                                discResult11.newPrice.price.selectFont.autoSelectFontSize = (short)discResult11.height;
                            }
                            discResult11.Make(et);
                        }
                        outBarcode.outBarcode.children[childCount++] = "Z005";
                        // The flag is set regardless of whether any item was created, which also
                        // suppresses the old-price fallback block after the loop.
                        oldPriceBandFlag = true;
                        break;
                    case OutputBarcodeChildType.Time:

                        //時刻印字
                        var dateTimeResult2 = new DateTimeItem();
                        // The time item uses the same stacked-row y formula as the date item,
                        // takes its format from obc.TimeFormat, and is not printed itself.
                        dateTimeResult2.item.timeType = TimeType.Hour;
                        dateTimeResult2.itemBase.x = (short)xMargin;
                        dateTimeResult2.itemBase.y = (short)((childStructure++ * childLayoutCaptionWidth) + (yMargin) + (nikukanHeight2)
                        + nikukanHeight);
                        dateTimeResult2.item.id = keys.GetItemKey(ItemType.Time);
                        dateTimeResult2.item.caption = obc.Caption;
                        dateTimeResult2.item.dataLen = 0;
                        dateTimeResult2.item.printLen = (ushort)obc.DataLen;
                        //フォーマットを適用
                        dateTimeResult2.item.hour.format = GetTimeFormat(obc.TimeFormat);

                        dateTimeResult2.item.printProperty.rotate = ItemRotate.Rotate0;
                        dateTimeResult2.item.printProperty.isPrintOut = false;
                        dateTimeResult2.item.dataSource = DataSource.None;
                        outBarcode.outBarcode.children[childCount++] = dateTimeResult2.item.id;

                        //日付は印字時に入れ替えのためのオブジェクトなので
                        //グループは外しておく。
                        dateTimeResult2.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                        AddItem(dateTimeResult2, false);

                        dateTimeResult2.MakeSize(et);
                        dateTimeResult2.Make(et);

                        break;
                    // The user number child creates a printed DiscountItem in the next stacked row
                    // and puts its id into the children slot. It is moved under the barcode later.
                    case OutputBarcodeChildType.UserNo:

                        //ユーザー区分
                        //発行元を決定する対応
                        // OP2対応
                        var discResult2 = new DiscountItem();
                        discResult2.item.type = DiscountItemType.UserNo;
                        //発行種

                        discResult2.Init();
                        discResult2.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult2.item.caption = obc.Caption;
                        discResult2.itemBase.x = (short)(xMargin);
                        discResult2.itemBase.y = (short)((childStructure++ * childLayoutCaptionWidth) + (yMargin) + (nikukanHeight2)
                        + nikukanHeight);
                        discResult2.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult2.item.printProperty.isPrintOut = true;
                        discResult2.item.dataLen = 0;
                        discResult2.item.printLen = (ushort)obc.DataLen;
                        discResult2.item.dataSource = DataSource.None;

                        // The slot is filled before AddItem. Only the item's id is needed for the
                        // children list.
                        outBarcode.outBarcode.children[childCount++] = discResult2.item.id;

                        AddItem(discResult2, false);

                        // align.width is copied from width before MakeSize runs. Here the order is
                        // the reverse of the price items, which set the width after MakeSize.
                        discResult2.align.width = (short)discResult2.width;
                        discResult2.MakeSize(et);
                        discResult2.Make(et);

                        //ユーザー抽出機能では使わないのでグループは外す
                        discResult2.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                        // This flag marks that a user number item exists, and it makes the Step3
                        // fallback below skip creating a second one.
                        dateTimeBandFlag = true;

                        break;
                    // The term child writes code Z007 and copies the term, term format, term data
                    // and the comparison and no-check settings into owner.discount. It creates no
                    // layout item.
                    case OutputBarcodeChildType.Term:

                        //期限関係の印字バーコード
                        // OP2対応
                        outBarcode.outBarcode.children[childCount++] = "Z007";

                        //責任
                        owner.discount.term = obc.Term;
                        //materへの値引き期限（Term）
                        owner.discount.termFormat = obc.TermFormat;
                        //データ整形
                        owner.discount.termData = obc.TermData;

                        //比較フラグ
                        owner.discount.termNoFlagCompare = obc.TermNoFlagCompare;

                        //NOチェック（期限チェック対象外）
                        owner.discount.termNoCheck = obc.TermNoCheck;

                        break;
                    // The term flag child writes code Z008 and copies its check flags into
                    // owner.discount. It creates no layout item.
                    case OutputBarcodeChildType.TermFlag:

                        //期限チェック
                        outBarcode.outBarcode.children[childCount++] = "Z008";

                        //全てチェック
                        owner.discount.termAllFlag = obc.TermAllFlag;

                        //MD
                        owner.discount.termMDFlag = obc.TermMDFlag;

                        //用球
                        owner.discount.termNoFlag = obc.TermNoFlag;

                        //No（期限チェック対象外）
                        owner.discount.termNoscan = obc.TermNoscan;

                        // True:あり False:なし
                        owner.discount.isTermPrinterCheck = obc.TermPrinterCheck;

                        /// Neo7の固定データを読み込むかを保持する
                        owner.discount.isTermNeo7FixData = obc.TermNeo7FixData;
                        break;
                    // Each Inherit child takes a slot with code Z009. Its DataLen goes to
                    // inherit1Datalen for the first Inherit child and to inherit2Datalen for the
                    // rest, so a third Inherit child overwrites the second's length.
                    case OutputBarcodeChildType.Inherit:

                        //データ引き継ぎ
                        outBarcode.outBarcode.children[childCount++] = "Z009";

                        if (barcode1stFlag == true)
                        {
                            outBarcode.inherit1Datalen = obc.DataLen;
                            barcode1stFlag = false;
                        }
                        else
                        {
                            outBarcode.inherit2Datalen = obc.DataLen;
                        }

                        break;
                }
            }

            // If the Step3 page asked for a user number and no UserNo child made one, a default
            // user number item is created here with the default caption and Step3.UserNoLength.
            if (op.Step3.HasUserNo == true)
            {
                if (dateTimeBandFlag == false)
                {
                    var discResult2 = new DiscountItem();
                    discResult2.item.type = DiscountItemType.UserNo;
                    //発行種

                    discResult2.Init();
                    discResult2.item.id = keys.GetItemKey(ItemType.Discount);
                    // The caption comes from GetCaption for the UserNo type rather than from a
                    // child, because no child exists for this item.
                    discResult2.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.UserNo);
                    discResult2.itemBase.x = (short)xMargin;
                    discResult2.itemBase.y = (short)((childStructure++ * childLayoutCaptionWidth) + (yMargin) + (nikukanHeight2)
                    + nikukanHeight);
                    discResult2.item.printProperty.rotate = ItemRotate.Rotate0;
                    discResult2.item.printProperty.isPrintOut = true;
                    discResult2.item.dataLen = 0;
                    discResult2.item.printLen = (ushort)op.Step3.UserNoLength;
                    discResult2.item.dataSource = DataSource.None;

                    AddItem(discResult2, false);

                    discResult2.align.width = (short)discResult2.width;
                    discResult2.MakeSize(et);
                    discResult2.Make(et);

                    //ユーザー抽出機能では使わないのでグループは外す
                    discResult2.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                }
            }
            // The fallback is keyed on the Step2 group selection, while the items inside are still
            // gated on orDiscountGroups bits. A Step2 bit with no matching orDiscountGroups bit
            // therefore creates nothing.
            if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0
                || (op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
            {
                // Skipped when the loop set newPriceBandFlag, through either the discount value
                // child or the new-price child. This avoids duplicate new-price items.
                if (newPriceBandFlag == false)
                {
                    // ここから、新価格[元が有り]と新価格[元が無し]、またはそのどちらか一方を印字する。
                    // 新価格
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
                    {
                        var discResult7 = new DiscountItem();
                        discResult7.item.type = DiscountItemType.NewPrice;
                        //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                        discResult7.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
                        //発行種
                        discResult7.Init();
                        discResult7.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult7.item.caption = "新価格 元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                        discResult7.itemBase.x = (short)(xMargin + nikukanWidth);
                        discResult7.itemBase.y = (short)yMargin;
                        discResult7.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult7.item.printProperty.isPrintOut = true;
                        discResult7.item.dataLen = 0;
                        // Fallback items have no child to take a length from, so they use
                        // Step4.PriceLength and a GetCaption caption.
                        discResult7.item.printLen = (short)op.Step4.PriceLength;
                        discResult7.item.dataSource = DataSource.None;
                        AddItem(discResult7, false);

                        discResult7.MakeSize(et);
                        discResult7.width = nikukanWidth;
                        discResult7.height = maxHeightAndWidth1;
                        discResult7.align.width = (short)discResult7.width;
                        discResult7.newPrice.price.selectFont.autoSelectFontSize = (short)discResult7.height;
                        discResult7.newPrice.price.selectFont.isAutoSelectFont = true;
                        discResult7.align.align = HorAlign.Center;
                        discResult7.myFont.isCompressComma = true;

                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult7.item.printProperty.rotate = ItemRotate.Rotate270;
                            discResult7.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult7.itemBase.y = (short)yMargin;
                            discResult7.width = nikukanHeight;
                            discResult7.height = maxHeightAndWidth2;
                            discResult7.align.width = (short)discResult7.width;
                            discResult7.newPrice.price.selectFont.autoSelectFontSize = (short)discResult7.height;
                        }
                        discResult7.Make(et);
                    }
                    //新価格[元が無し]を追加
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                    {
                        var discResult8 = new DiscountItem();
                        discResult8.item.type = DiscountItemType.NewPrice;
                        //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                        discResult8.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
                        discResult8.Init();
                        discResult8.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult8.item.caption = "新価格 元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                        discResult8.itemBase.x = (short)(xMargin + nikukanWidth);
                        discResult8.itemBase.y = (short)yMargin;
                        discResult8.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult8.item.printProperty.isPrintOut = true;
                        discResult8.item.dataLen = 0;
                        discResult8.item.printLen = (short)op.Step4.PriceLength;
                        discResult8.item.dataSource = DataSource.None;
                        AddItem(discResult8, false);

                        discResult8.MakeSize(et);
                        discResult8.width = nikukanWidth;
                        discResult8.height = maxHeightAndWidth1;
                        discResult8.align.width = (short)discResult8.width;
                        discResult8.newPrice.price.selectFont.autoSelectFontSize = (short)discResult8.height;
                        discResult8.newPrice.price.selectFont.isAutoSelectFont = true;
                        discResult8.align.align = HorAlign.Center;
                        discResult8.myFont.isCompressComma = true;

                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult8.item.printProperty.rotate = ItemRotate.Rotate270;
                            discResult8.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult8.itemBase.y = (short)yMargin;
                            discResult8.width = nikukanHeight;
                            discResult8.height = maxHeightAndWidth2;
                            discResult8.align.width = (short)discResult8.width;
                            discResult8.newPrice.price.selectFont.autoSelectFontSize = (short)discResult8.height;
                        }
                        discResult8.Make(et);
                    }
                }
            }

            // The percent fallback runs only when no discount value child produced a percent item.
            // It places the items exactly as the discount value child does, using
            // Step4.PriceLength.
            if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0
                || (op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
            {
                if (percentBandFlag == false)
                {
                    // ここから、％引き元価格[有り]と％引き元価格[無し]を印字する。
                    // 値引き割合
                    // ％引き元価格[有り]
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                    {
                        DiscountItem discResult3 = new DiscountItem();
                        discResult3.item.type = DiscountItemType.PercentDisc;

                        discResult3.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;

                        //発行種
                        discResult3.Init();

                        discResult3.itemBase.x = (short)xMargin;
                        discResult3.itemBase.y = (short)yMargin;
                        discResult3.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult3.item.caption = "％引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.PercentDisc);
                        discResult3.item.dataLen = 0;
                        // Step4.PriceLength is the print length for the percent fallback items.
                        discResult3.item.printLen = (short)op.Step4.PriceLength;
                        discResult3.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult3.item.printProperty.isPrintOut = true;
                        discResult3.item.dataSource = DataSource.None;
                        AddItem(discResult3, false);

                        discResult3.MakeSize(et);
                        discResult3.width = nikukanWidth;
                        discResult3.height = maxHeightAndWidth1;
                        discResult3.align.width = (short)discResult3.width;
                        discResult3.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult3.height;
                        discResult3.percentSub.sub.selectFont.percentHeight = 75;
                        discResult3.percentSub.sub.selectFont.isAutoSelectFont = true;
                        discResult3.align.align = HorAlign.Center;
                        discResult3.myFont.isCompressComma = true;

                        //0519 バンド洗い出し対応
                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult3.item.printProperty.rotate = ItemRotate.Rotate270;

                            discResult3.itemBase.x = (short)(width - xMargin);
                            discResult3.itemBase.y = (short)yMargin;
                            discResult3.width = nikukanHeight;
                            discResult3.height = maxHeightAndWidth2 * 3 / 4;
                            discResult3.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult3.height;
                            discResult3.align.width = (short)discResult3.width;
                        }
                        discResult3.Make(et);
                    }
                    //％引き元価格[無し]を追加
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
                    {
                        var discResult4 = new DiscountItem();
                        discResult4.item.type = DiscountItemType.PercentDisc;
                        discResult4.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE;

                        //発行種
                        discResult4.Init();

                        discResult4.itemBase.x = (short)(xMargin + nikukanWidth);
                        discResult4.itemBase.y = (short)yMargin;
                        discResult4.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult4.item.caption = "％引き元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.PercentDisc);
                        discResult4.item.dataLen = 0;
                        discResult4.item.printLen = (short)op.Step4.PriceLength;
                        discResult4.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult4.item.printProperty.isPrintOut = true;
                        discResult4.item.dataSource = DataSource.None;
                        AddItem(discResult4, false);

                        discResult4.MakeSize(et);
                        discResult4.width = nikukanWidth;
                        discResult4.height = maxHeightAndWidth1;
                        discResult4.align.width = (short)discResult4.width;
                        discResult4.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult4.height;
                        discResult4.percentSub.sub.selectFont.percentHeight = 75;
                        discResult4.percentSub.sub.selectFont.isAutoSelectFont = true;
                        discResult4.align.align = HorAlign.Center;
                        discResult4.myFont.isCompressComma = true;

                        //0519 バンド洗い出し対応
                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult4.item.printProperty.rotate = ItemRotate.Rotate270;

                            discResult4.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult4.itemBase.y = (short)yMargin;
                            discResult4.width = nikukanHeight;
                            discResult4.height = maxHeightAndWidth2;
                            discResult4.percentSub.sub.selectFont.autoSelectFontSize = (short)discResult4.height;
                            discResult4.align.width = (short)discResult4.width;
                        }
                        discResult4.Make(et);
                    }
                }
            }
            // The yen-off fallback mirrors the percent one and is gated on priceBandFlag, which
            // only the discount value child sets.
            if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0
                || (op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
            {
                if (priceBandFlag == false)
                {
                    //円引き元価格[有り]を追加
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                    {
                        //円引き
                        var discResult5 = new DiscountItem();
                        discResult5.item.type = DiscountItemType.PriceDisc;
                        //発行種
                        discResult5.Init();
                        discResult5.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                        discResult5.itemBase.x = (short)xMargin;
                        discResult5.itemBase.y = (short)yMargin;
                        discResult5.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult5.item.caption = "円引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.PriceDisc);
                        discResult5.item.dataLen = 0;
                        // The print length again comes from Step4.PriceLength, as for the other
                        // fallback items.
                        discResult5.item.printLen = (ushort)op.Step4.PriceLength;
                        discResult5.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult5.item.printProperty.isPrintOut = true;
                        discResult5.item.dataSource = DataSource.None;
                        AddItem(discResult5, false);

                        discResult5.MakeSize(et);
                        discResult5.width = nikukanWidth;
                        discResult5.height = maxHeightAndWidth1;
                        //％はすべておなじ値を使用する
                        discResult5.align.width = (short)discResult5.width;
                        discResult5.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult5.height;
                        discResult5.priceSub.sub.selectFont.percentHeight = 75;
                        discResult5.priceSub.sub.selectFont.isAutoSelectFont = true;
                        discResult5.align.align = HorAlign.Center;
                        discResult5.myFont.isCompressComma = true;

                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult5.item.printProperty.rotate = ItemRotate.Rotate270;
                            discResult5.itemBase.x = (short)(width - xMargin);
                            discResult5.itemBase.y = (short)(yMargin);
                            discResult5.width = nikukanHeight;
                            discResult5.height = maxHeightAndWidth2 * 3 / 4;
                            discResult5.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult5.height;
                            discResult5.align.width = (short)discResult5.width;
                        }
                        discResult5.Make(et);
                    }
                    //円引き元価格[無し]を追加
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
                    {
                        //円引き
                        var discResult6 = new DiscountItem();
                        discResult6.item.type = DiscountItemType.PriceDisc;
                        discResult6.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE;

                        //発行種
                        discResult6.Init();
                        discResult6.itemBase.x = (short)(xMargin + nikukanWidth);
                        discResult6.itemBase.y = (short)yMargin;
                        discResult6.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult6.item.caption = "円引き元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.PriceDisc);
                        discResult6.item.dataLen = 0;
                        discResult6.item.printLen = (short)op.Step4.PriceLength;
                        discResult6.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult6.item.printProperty.isPrintOut = true;
                        discResult6.item.dataSource = DataSource.None;
                        AddItem(discResult6, false);

                        discResult6.MakeSize(et);
                        discResult6.width = nikukanWidth;
                        discResult6.height = maxHeightAndWidth1;
                        discResult6.align.width = (short)discResult6.width;
                        discResult6.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult6.height;
                        discResult6.priceSub.sub.selectFont.percentHeight = 75;
                        discResult6.priceSub.sub.selectFont.isAutoSelectFont = true;
                        discResult6.align.align = HorAlign.Center;
                        discResult6.myFont.isCompressComma = true;

                        //0520 バンド洗い出し対応
                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult6.item.printProperty.rotate = ItemRotate.Rotate270;

                            discResult6.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult6.itemBase.y = (short)yMargin;
                            discResult6.width = nikukanHeight;
                            discResult6.height = maxHeightAndWidth2;
                            discResult6.priceSub.sub.selectFont.autoSelectFontSize = (short)discResult6.height;
                            discResult6.align.width = (short)discResult6.width;
                        }
                        discResult6.Make(et);
                    }
                }
            }
            // The old-price fallback is entered when Step2 selects either with-original-price
            // group and no OldPrice child ran.
            if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0
                || (op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
            {
                if (oldPriceBandFlag == false)
                {
                    // ここから、％引き元価格[有り]と円引き元価格[有り]をそれぞれ印字する。
                    // 元価格
                    // ％引き元価格[有り]
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                    {
                        DiscountItem discResult9 = new DiscountItem();
                        // As in the OldPrice child, the percent group's original-price item is
                        // built with the NewPrice type and placed in the right area.
                        discResult9.item.type = DiscountItemType.NewPrice;

                        //エントリ件数 を更新する、「Z005，Z006，N0N0」での値引き印字バーコード対応
                        discResult9.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
                        //発行種
                        discResult9.Init();
                        discResult9.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult9.item.caption = "％引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                        discResult9.itemBase.x = (short)(xMargin + nikukanWidth);
                        discResult9.itemBase.y = (short)yMargin;
                        discResult9.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult9.item.printProperty.isPrintOut = true;
                        discResult9.item.dataLen = 0;
                        discResult9.item.printLen = (short)op.Step4.PriceLength;
                        discResult9.item.dataSource = DataSource.None;
                        AddItem(discResult9, false);

                        discResult9.MakeSize(et);
                        discResult9.width = nikukanWidth;
                        discResult9.height = maxHeightAndWidth1;
                        discResult9.align.width = (short)discResult9.width;
                        discResult9.newPrice.price.selectFont.autoSelectFontSize = (short)discResult9.height;
                        discResult9.newPrice.price.selectFont.isAutoSelectFont = true;
                        discResult9.align.align = HorAlign.Center;
                        discResult9.myFont.isCompressComma = true;

                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult9.item.printProperty.rotate = ItemRotate.Rotate270;
                            discResult9.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult9.itemBase.y = (short)yMargin;
                            discResult9.width = nikukanHeight;
                            discResult9.height = maxHeightAndWidth2;
                            discResult9.align.width = (short)discResult9.width;
                            discResult9.newPrice.price.selectFont.autoSelectFontSize = (short)discResult9.height;
                        }
                        discResult9.Make(et);
                    }
                    //円引き元価格[有り]を追加
                    if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                    {
                        var discResult10 = new DiscountItem();
                        discResult10.item.type = DiscountItemType.NewPrice;
                        discResult10.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                        //発行種
                        discResult10.Init();
                        discResult10.item.id = keys.GetItemKey(ItemType.Discount);
                        discResult10.item.caption = "円引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                        discResult10.itemBase.x = (short)(xMargin + nikukanWidth);
                        discResult10.itemBase.y = (short)yMargin;
                        discResult10.item.printProperty.rotate = ItemRotate.Rotate0;
                        discResult10.item.printProperty.isPrintOut = true;
                        discResult10.item.dataLen = 0;
                        discResult10.item.printLen = (short)op.Step4.PriceLength;
                        discResult10.item.dataSource = DataSource.None;
                        AddItem(discResult10, false);

                        // For this item the width, height and font size are set before MakeSize,
                        // and the font size is written through item.newPrice.selectFont.
                        discResult10.width = nikukanWidth;
                        discResult10.height = maxHeightAndWidth1;
                        discResult10.align.width = (short)discResult10.width;
                        discResult10.item.newPrice.selectFont.autoSelectFontSize = (short)discResult10.height;
                        discResult10.item.newPrice.selectFont.isAutoSelectFont = true;
                        discResult10.align.align = HorAlign.Center;
                        discResult10.myFont.isCompressComma = true;
                        discResult10.MakeSize(et);

                        // OP2対応用
                        if (owner.discount.isJan2)
                        {
                            discResult10.item.printProperty.rotate = ItemRotate.Rotate270;
                            discResult10.itemBase.x = (short)(xMargin + nikukanWidth);
                            discResult10.itemBase.y = (short)yMargin;
                            discResult10.width = nikukanHeight;
                            discResult10.height = maxHeightAndWidth2;
                            discResult10.align.width = (short)discResult10.width;
                            discResult10.item.newPrice.selectFont.autoSelectFontSize = (short)discResult10.height;
                        }
                        discResult10.Make(et);
                    }
                }
            }
            //印字します。
            discResult.itemBase.x = (short)(width / 20f);
            discResult.itemBase.y = (short)(yMargin + nikukanHeight);
            // The bar height is half the second area's height, so 400 gives 200.
            discResult.item.barcode.barHeight = (short)(nikukanHeight2 / 2f);
            // The barcode's input data is built from its own settings with an empty dictionary and
            // the table manager three owner levels up. It is computed after every child item
            // exists so that all of them can be taken into account.
            discResult.inputData = GetDiscountOutBarcodText(discResult, new Dictionary<string, string>(), owner.owner.owner.tableManager, true, et); //DiscountItemの配列
            //Template->Item->BarCode の順に入れる
            discResult.Make(et);
            // Make and then MakeSize run before the margin checks, which read discResult.width.
            discResult.MakeSize(et);

            //値引き印字バーコードの右端位置をラベルの右端位置と揃える。
            if (discResult.itemBase.x + discResult.width > width - issueLabel.rightMarginD)
            {
                // If the right edge passes the label's right margin, the barcode is pulled left
                // until it ends exactly at width - rightMarginD.
                discResult.itemBase.x = (short)((width - issueLabel.rightMarginD) - discResult.width);
            }

            //はみ出していたらラベルの余白と同じ位置にしてみる
            if (discResult.itemBase.x < issueLabel.leftMarginD)
            {
                // If that pull-back pushes it past the left margin, it is set one unit inside the
                // left margin, and the right edge may overflow again.
                discResult.itemBase.x = (short)((issueLabel.leftMarginD) + 1);
            }

            // While the barcode still overflows on the right, the module width drops by one and
            // Make rebuilds the barcode to get the new width. The loop stops at module width 2
            // even if the barcode still overflows.
            while (discResult.itemBase.x + discResult.width > width - issueLabel.rightMarginD && discResult.item.barcode.moduleWidth > 2)
            {
                discResult.item.barcode.moduleWidth = (byte)(discResult.item.barcode.moduleWidth - 1);
                discResult.Make(et);
            }

            // When the barcode is narrower than the printable width, it is centred and any earlier
            // x is replaced. Example: width 1000, margins 20 and 20, barcode 600 give x = 20 +
            // (960-600)/2 = 200.
            if (discResult.width < width - issueLabel.rightMarginD - issueLabel.leftMarginD)
            {
                discResult.itemBase.x = (short)(issueLabel.leftMarginD + ((width - issueLabel.rightMarginD - issueLabel.leftMarginD - discResult.width) / 2));
            }

            //ユーザーNｏと固定文字の位置を値引き印字バーコードの
            //左端に揃え、値引き印字バーコードの真下に順に並べる
            var items = this.items;
            // The stacking origin is the barcode's left edge, 3 units below its bottom.
            int childXPos = discResult.itemBase.x;
            int childYPos = discResult.itemBase.y + discResult.height + 3;

            // Every UserNo DiscountItem and every TextItem in the layout, including any added
            // before this method, is moved under the barcode in list order. The Jan2 text items
            // added below are not yet in the list.
            foreach (LayoutItemBase item in items)
            {
                var ditemd = item as DiscountItem;
                if (ditemd != null && ditemd.item.type == DiscountItemType.UserNo)
                {
                    //ユーザーNo
                    item.itemBase.x = (short)childXPos;
                    item.itemBase.y = (short)childYPos;
                    // Items are stacked with no gap between them. Each one starts where the
                    // previous one's height ends.
                    childYPos += item.height;
                }
                if (item is TextItem)
                {
                    //固定文字
                    item.itemBase.x = (short)childXPos;
                    item.itemBase.y = (short)childYPos;
                    childYPos += item.height;
                }
            }

            // OP2対応
            if (owner.discount.isJan2)
            {
                // In Jan2 mode the main barcode is kept but not printed. It remains the Link
                // source for the two text items that feed the EAN-13 rows.
                discResult.item.printProperty.isPrintOut = false;

                //バーコードの下にJAN2段バーコード情報を印字する
                //先頭フラグ
                var jan2FirstFlagItem = new TextItem();
                var jan2SecondFlagItem = new TextItem();

                jan2FirstFlagItem.item.dataSource = DataSource.Fix;
                jan2FirstFlagItem.item.dataLen = 0;
                jan2FirstFlagItem.item.printLen = 2;
                // The flag is stored as two digits, so 5 becomes "05". This matches printLen 2 and
                // forms the first two characters of the composite barcode data.
                jan2FirstFlagItem.item.fixDataNo = (AddAFixData(owner.discount.jan2FirstFlag.ToString("00")));
                jan2FirstFlagItem.item.printProperty.isPrintOut = false;
                // The caption prefixed with ~~ is used for the internal, non-printed Jan2 items.
                jan2FirstFlagItem.item.caption = "~~Jan2Flag1";
                jan2FirstFlagItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                //id廃止
                jan2FirstFlagItem.item.id = keys.GetItemKey(ItemType.Text);
                AddItem(jan2FirstFlagItem, false);
                // Each Jan2 helper item follows the order add, MakeSize, Make, with printing
                // turned off.
                jan2FirstFlagItem.MakeSize(et);
                jan2FirstFlagItem.Make(et);

                //後置フラグ
                jan2SecondFlagItem.item.dataSource = DataSource.Fix;
                jan2SecondFlagItem.item.dataLen = 0;
                jan2SecondFlagItem.item.printLen = 2;
                jan2SecondFlagItem.item.fixDataNo = (AddAFixData(owner.discount.jan2SecondFlag.ToString("00")));
                jan2SecondFlagItem.item.printProperty.isPrintOut = false;
                jan2SecondFlagItem.item.caption = "~~Jan2Flag2";
                jan2SecondFlagItem.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                //id廃止
                jan2SecondFlagItem.item.id = keys.GetItemKey(ItemType.Text);
                AddItem(jan2SecondFlagItem, false);
                jan2SecondFlagItem.MakeSize(et);
                jan2SecondFlagItem.Make(et);

                //商品コード上段（0介して米の右5桁，左8桁順の値）
                var jan2Item1 = new TextItem();
                var jan2Item2 = new TextItem();

                jan2Item1.item.printProperty.isPrintOut = false;
                // The text reads its value from the main barcode item by Link, with the parent key
                // taken from discResult.item.id.
                jan2Item1.item.dataSource = DataSource.Link;
                jan2Item1.item.link.parentItemKey = discResult.item.id;
                // The first text takes characters 0 to 9 of the parent's data and the second, with
                // offset 10, takes characters 10 to 19, so each supplies a 10-character part.
                jan2Item1.item.link.offset = 0;
                jan2Item1.item.dataLen = 0;
                jan2Item1.item.printLen = 10;
                jan2Item1.item.caption = "~~Jan2Text1";
                jan2Item1.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                //id廃止
                jan2Item1.item.id = keys.GetItemKey(ItemType.Text);
                AddItem(jan2Item1, false);
                jan2Item1.MakeSize(et);
                jan2Item1.Make(et);

                //商品コード下段（商品コードの右5桁，左8桁順の値）
                jan2Item2.item.printProperty.isPrintOut = false;
                jan2Item2.item.dataSource = DataSource.Link;
                jan2Item2.item.link.parentItemKey = discResult.item.id;
                jan2Item2.item.link.offset = 10;
                jan2Item2.item.dataLen = 0;
                jan2Item2.item.printLen = 10;
                jan2Item2.item.caption = "~~Jan2Text2";
                jan2Item2.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                //id廃止
                jan2Item2.item.id = keys.GetItemKey(ItemType.Text);
                AddItem(jan2Item2, false);
                jan2Item2.MakeSize(et);
                jan2Item2.Make(et);

                // Each EAN-13 row is composed from a 2-digit flag item followed by a 10-digit text
                // item. 2 + 10 gives the 12 characters of printLen, and CDWay.Add is set on both
                // rows.
                var jan2BarcodeItem1 = new BarcodeItem();
                var jan2BarcodeItem2 = new BarcodeItem();

                jan2BarcodeItem1.item.barType = BarcodeType.EAN13;
                jan2BarcodeItem1.item.dataLen = 0;
                jan2BarcodeItem1.item.printLen = 12;
                jan2BarcodeItem1.item.barcode.cd = CDWay.Add;
                jan2BarcodeItem1.item.dataSource = DataSource.Composite;
                jan2BarcodeItem1.item.comProperty.firstItemKey = jan2FirstFlagItem.item.id;

                jan2FirstFlagItem.item.comProperty.nextItemKey = jan2Item1.item.id;
                jan2FirstFlagItem.item.comProperty.fillMode = CompositeFillMode.FillLeft;
                jan2FirstFlagItem.item.comProperty.fillChar = sbyte.Parse("0");
                // Both parts of the chain are set to left-fill mode with the fill value parsed
                // from "0".
                jan2Item1.item.comProperty.fillMode = CompositeFillMode.FillLeft;
                jan2Item1.item.comProperty.fillChar = sbyte.Parse("0");

                jan2BarcodeItem1.item.caption = "JAN2段1段目";
                //id廃止
                jan2BarcodeItem1.item.id = keys.GetItemKey(ItemType.Barcode);
                jan2BarcodeItem1.itemBase.x = (short)xMargin;
                // The first EAN-13 row starts 2 units below the top of the main barcode. Its bar
                // height is a quarter of the second area's height, so 400 gives 100.
                jan2BarcodeItem1.itemBase.y = (short)((discResult.itemBase.y) + 2);
                jan2BarcodeItem1.item.barcode.height = (short)(nikukanHeight2 / 4);
                AddItem(jan2BarcodeItem1, false);
                jan2BarcodeItem1.MakeSize(et);
                jan2BarcodeItem1.Make(et);

                jan2BarcodeItem2.item.barType = BarcodeType.EAN13;
                jan2BarcodeItem2.item.dataLen = 0;
                jan2BarcodeItem2.item.printLen = 12;
                jan2BarcodeItem2.item.barcode.cd = CDWay.Add;
                jan2BarcodeItem2.item.dataSource = DataSource.Composite;
                jan2BarcodeItem2.item.comProperty.firstItemKey = jan2SecondFlagItem.item.id;

                jan2SecondFlagItem.item.comProperty.nextItemKey = jan2Item2.item.id;
                jan2SecondFlagItem.item.comProperty.fillMode = CompositeFillMode.FillLeft;
                jan2SecondFlagItem.item.comProperty.fillChar = sbyte.Parse("0");
                jan2Item2.item.comProperty.fillMode = CompositeFillMode.FillLeft;
                jan2Item2.item.comProperty.fillChar = sbyte.Parse("0");

                jan2BarcodeItem2.item.caption = "JAN2段2段目";
                //id廃止
                jan2BarcodeItem2.item.id = keys.GetItemKey(ItemType.Barcode);
                jan2BarcodeItem2.itemBase.x = (short)xMargin;
                // The second row starts below the first, at the main barcode's y plus the first
                // row's height plus 4.
                jan2BarcodeItem2.itemBase.y = (short)((discResult.itemBase.y) + (jan2BarcodeItem1.height) + 4);

                jan2BarcodeItem2.item.barcode.height = (short)(nikukanHeight2 / 4);
                AddItem(jan2BarcodeItem2, false);
                jan2BarcodeItem2.MakeSize(et);
                jan2BarcodeItem2.Make(et);

                // Both EAN-13 rows are taken out of the discount groups after they have been made.
                jan2BarcodeItem1.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                jan2BarcodeItem2.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;

                //値引き印字バーコードの右端位置をラベルの右端位置と揃える。
                if (jan2BarcodeItem1.itemBase.x + jan2BarcodeItem1.width > width - issueLabel.rightMarginD)
                {
                    jan2BarcodeItem1.itemBase.x = (short)((width - issueLabel.rightMarginD) - jan2BarcodeItem1.width);
                }

                //はみ出していたらラベルの余白と同じ位置にしてみる
                if (jan2BarcodeItem1.itemBase.x < issueLabel.leftMarginD)
                {
                    jan2BarcodeItem1.itemBase.x = (short)((issueLabel.leftMarginD) + 1);
                }

                // The first row gets the same right-edge pull-back, left-margin check, module
                // shrink down to 2 and centring as the main barcode.
                while (jan2BarcodeItem1.itemBase.x + jan2BarcodeItem1.width > width - issueLabel.rightMarginD && jan2BarcodeItem1.item.barcode.moduleWidth > 2)
                {
                    jan2BarcodeItem1.item.barcode.moduleWidth = (byte)(jan2BarcodeItem1.item.barcode.moduleWidth - 1);
                    jan2BarcodeItem1.Make(et);
                }

                if (jan2BarcodeItem1.width < width - issueLabel.rightMarginD - issueLabel.leftMarginD)
                {
                    jan2BarcodeItem1.itemBase.x = (short)(issueLabel.leftMarginD + ((width - issueLabel.rightMarginD - issueLabel.leftMarginD - jan2BarcodeItem1.width) / 2));
                }

                // The second row copies the first row's x and module width, so the two rows line
                // up. The second row's own width is not checked against the margins.
                jan2BarcodeItem2.itemBase.x = jan2BarcodeItem1.itemBase.x;
                // The module width is copied after the second row's Make has already run.
                jan2BarcodeItem2.item.barcode.moduleWidth = jan2BarcodeItem1.item.barcode.moduleWidth;

                //ユーザーNｏの位置を 2段の下に持ってくる
                foreach (LayoutItemBase item in items)
                {
                    // Every UserNo item is moved again, to the first row's x and 3 units below the
                    // second row's bottom, which replaces the earlier placement under the main
                    // barcode.
                    var ditem = item as DiscountItem;
                    if (!(ditem == null))
                    {
                        if (ditem.item.type == DiscountItemType.UserNo)
                        {
                            //ユーザーNo
                            item.itemBase.x = jan2BarcodeItem1.itemBase.x;
                            item.itemBase.y = (short)((jan2BarcodeItem2.itemBase.y) + (jan2BarcodeItem2.height) + 3);
                        }
                    }
                }

                // The rotation saved before the Jan2 layout is restored first, and the label is
                // then turned to 90°. Both calls happen only on the Jan2 path, which is also the
                // only path that rotated to 0° at the start.
                Rotate(saveLabelRotation, et);
                Rotate(LabelRotation.R90, et); //ラベル横姿勢で印刷を行う
            }
        }
    }
}
