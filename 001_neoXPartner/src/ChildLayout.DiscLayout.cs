/*
 * Rebuilds the printable and input items of a discount label so they match a newly confirmed set
 * of wizard options, and orders layout items by their displayed vertical position.
 * ModifyDiscLayout treats opL as the options already applied and op as the new ones. It first
 * deletes user-number items and discount-group items that are no longer selected. It then either
 * tears down and rebuilds the outer barcode when its settings changed, or adds items only for
 * groups newly switched on. It finishes by adding or removing the hidden %-keyed input items and
 * the matching preset columns, then re-syncs their data and print lengths. SetInputOrderByY and
 * EnableInitDiscountInputItemAndPreset are standalone helpers that read the same items collection
 * and preset.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// ディスカウントレイアウトの初期化
        /// </summary>
        public void ModifyDiscLayout(DiscWizardOption op, DiscWizardOption opL, EncodeTransfer et)
        {
            // Discount rebuilding applies only when the owning layout reports itself as a discount
            // layout; any other layout is left untouched.
            if (!owner.IsDiscLayout()) return;
            // The preset is looked up by the owning layout's header id; the hidden %-keyed input
            // items below add or remove columns in it so it keeps one column per input item.
            Preset pst = owner.owner.owner.GetPreset(this.owner.header.id);
            // The label's widthD and heightD are the base for every default position and size
            // computed in the incremental branch below.
            var p = GetLabel();
            bool isRotate = this.rotation == LabelRotation.R270 || this.rotation == LabelRotation.R90;
            #region 商品NO
            var op3 = op.Step3;
            var opL3 = opL.Step3;
            // When the new options turn the user number off, every UserNo discount item is
            // removed, along with the %001 and %002 input items and their preset columns.
            if (!op3.HasUserNo)
            {
                // The list is a snapshot so DeleteItems can change the items collection without
                // disturbing this loop.
                var ls = items.ToList();
                for (int i = 0; i < ls.Count; i++)
                {
                    var the = ls[i] as DiscountItem;
                    if (the != null && the.item.type == DiscountItemType.UserNo)
                    {
                        DeleteItems(ls[i]);
                    }
                }
                DeleteItems("%001", "%002");
                pst.RemoveColumn("%001", "%002");
            }
            else {
                // When the user number was already on and stays on, only the print length of the
                // first printable UserNo item is updated; the break leaves any later UserNo item
                // unchanged.
                if (opL3.HasUserNo) {
                    var ls = items.ToList();
                    for (int i = 0; i < ls.Count; i++)
                    {
                        var the = ls[i] as DiscountItem;
                        if (the != null && the.item.type == DiscountItemType.UserNo && !the.IsDataSourceInput())//商品番号
                        {
                            //printLen変更
                            ls[i].itemBase.printLen = (ushort)op3.UserNoLength;
                            break;
                        }
                    }
                }
            }
            #endregion
            #region 割引グループ
            // A group's items are deleted when the layout's current discount flags no longer
            // contain the group but the previous options did. For example, if opL had PERCENT set
            // and orDiscountGroups no longer has it, every PERCENT item goes; if opL never had it,
            // nothing is deleted.
            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) == 0
                && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
            {
                DeleteItems(DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT);
            }
            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) == 0
                && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
            {
                DeleteItems(DiscountGroupsEnum.DISCOUNT_GROUP_PRICE);
            }
            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) == 0
                && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
            {
                DeleteItems(DiscountGroupsEnum.DISCOUNT_GROUP_NEW);
            }
            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) == 0
                && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
            {
                DeleteItems(DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE);
            }
            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) == 0
                && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
            {
                DeleteItems(DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE);
            }
            if ((owner.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) == 0
                && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
            {
                DeleteItems(DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE);
            }
            #endregion
            #region 外バーコード
            //バーコードの外訂正
            //これは他のやつと挙動が異なる
            //訂正があるのでやるのは高速入力データなしの時
            //バーコード部が存在する時しかだめ
            //どれがどの出力かわからないので削除と再構成しかない
            if (!opL.Step5.EqualsEx(op.Step5))
            {
                #region 出力で個別に持っている項目の削除
                // Finds the first printable barcode item; its outBarcode.children list holds the
                // ids of the items generated for that barcode.
                DiscountOutBarcode the = null;
                List<LayoutItemBase> ls = items.ToList();
                foreach (var it in ls)
                {
                    var the1 = it as DiscountItem;
                    if (the1 != null && the1.item.type == DiscountItemType.Barcode && !it.IsDataSourceInput())//バーコード
                    {
                        the = the1.outBarcode;
                        break;
                    }
                }
                // Iterates backwards over the snapshot so deletions run from the end. Input items
                // are always kept. Items listed as barcode children are deleted even if they are
                // UserNo items. Every other printable discount item except UserNo is deleted,
                // including price items, because MakeDiscOutBarcode recreates them.
                for (int i = ls.Count - 1; i >= 0; i--)
                {
                    var the1 = ls[i] as DiscountItem;
                    if (ls[i].IsDataSourceInput())
                    {

                    }
                    else if (the != null && the.outBarcode.children.Contains(ls[i].itemBase.id))
                    {
                        // Deleted because the item was generated for the outer barcode that is
                        // about to be rebuilt.
                        DeleteItems(ls[i]);
                    }
                    else if (the1 != null && the1.item.type != DiscountItemType.UserNo)
                    {
                        // Price and discount items are deleted too, since the rebuild recreates
                        // the whole printed set from op.
                        DeleteItems(ls[i]);
                    }
                    else
                    {
                        //品コードとかは削除しなくていいっていうのがうざい
                    }
                }
                #endregion
                // Rebuilds the outer barcode and its items from the new options. The incremental
                // price-item branch below runs only when the barcode settings are unchanged.
                MakeDiscOutBarcode(op, et);
            }
            #endregion
            #region 出力項目
            //<値段ならおまけとしてNOT PRINTの値段を出して構わないのだけど出力も値段しかないし...
            else
            {
                // Default geometry in label dots: margins are a tenth of each side and default
                // item sizes are two fifths. For example, widthD 1000 and heightD 600 give mg 100,
                // mgy 60, half 400 and half2 240.
                int widthd = (int)p.widthD;
                int heightd = (int)p.heightD;
                int mg = widthd / 10;
                int mgy = heightd / 10;
                int half = (widthd * 2) / 5;                //新価格等々のヨコの大きさのデフォルト
                int half2 = (heightd * 2) / 5;              //新価格等々の縦のデフォルト
                int pmk = (widthd * 4) / 5;                 //％引きのYコ
                int pmkx = (heightd * 2) / 5;               //%引きの縦
                // Text sizes are capped at 900. With heightD 3000, half2 is 1200, so
                // percentHeight2 becomes 900; with widthD 1000, widthText stays 400.
                int percentHeight2 = half2 > 900 ? 900 : half2;
                int widthText = half > 900 ? 900 : half;
                #region 新価格
                // The new-price item is added only when this group is newly switched on: set in op
                // and clear in opL. Groups that were already on keep their existing items and
                // positions.
                if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0
                    && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) == 0)//change
                {
                    // Type and group are set before Init, and the id is taken from the key
                    // generator, so each added item gets its own key.
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.NewPrice;
                    item.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
                    item.Init();
                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = "新価格 元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                    item.item.x = (short)(mg + half);
                    item.item.y = (short)mgy;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataLen = 0;
                    item.item.printLen = (ushort)op.Step4.PriceLength;
                    item.item.dataSource = DataSource.None;
                    // AddItem comes before the size and font setup; Make and MakeSize then build
                    // the item from those values.
                    AddItem(item, false);

                    // The item is half wide and percentHeight2 tall, and the auto-selected font
                    // size equals that height so the digits fill the box.
                    item.width = half;
                    item.height = percentHeight2;
                    item.align.width = (short)item.width;
                    item.item.newPrice.selectFont.autoSelectFontSize = (short)item.height;
                    item.item.newPrice.selectFont.isAutoSelectFont = true;
                    item.align.align = HorAlign.Center;
                    item.myFont.isCompressComma = true;
                    item.Make(et);
                    item.MakeSize(et);
                    // For isJan2 the item is turned 270 degrees and its box is swapped: width
                    // becomes the vertical default half2 and height becomes widthText. These
                    // values are assigned after Make and MakeSize have run with the unrotated
                    // size. With widthD 1000 and heightD 600, width becomes 240 and height becomes
                    // 400.
                    if (owner.discount.isJan2)
                    {
                        item.item.printProperty.rotate = ItemRotate.Rotate270;
                        item.item.x = (short)(mg + half);
                        item.item.y = (short)mgy;
                        item.width = half2;
                        item.height = widthText;
                        item.align.width = (short)item.width;
                        item.item.newPrice.selectFont.autoSelectFontSize = (short)item.height;
                    }

                }
                #endregion
                #region 新価格元価格なし
                // The variant without an old price uses the same position and size as the
                // new-price item above, but sets its font through newPrice.price instead of
                // item.newPrice.
                if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0
                    && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) == 0)//change
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.NewPrice;
                    item.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
                    item.Init();

                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = "新価格 元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                    item.item.x = (short)(mg + half);
                    item.item.y = (short)mgy;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataLen = 0;
                    item.item.printLen = (ushort)op.Step4.PriceLength;
                    item.item.dataSource = DataSource.None;
                    AddItem(item, false);

                    item.width = half;
                    item.height = percentHeight2;
                    item.align.width = (short)item.width;
                    // The font settings here go through the newPrice.price member.
                    item.newPrice.price.selectFont.autoSelectFontSize = (short)item.height;
                    item.newPrice.price.selectFont.isAutoSelectFont = true;
                    item.align.align = HorAlign.Center;
                    item.myFont.isCompressComma = true;
                    item.Make(et);
                    item.MakeSize(et);
                    if (owner.discount.isJan2)
                    {
                        item.item.printProperty.rotate = ItemRotate.Rotate270;
                        item.item.x = (short)(mg + half);
                        item.item.y = (short)mgy;
                        item.width = half2;
                        item.height = widthText;
                        item.align.width = (short)item.width;
                        item.newPrice.price.selectFont.autoSelectFontSize = (short)item.height;
                    }
                }
                #endregion
                #region ％引き
                // A newly enabled percent-off group creates two items: the percent label at the
                // left margin (x = mg) and a new-price item next to it at mg + half, both tagged
                // with the PERCENT group.
                if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0
                    && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) == 0)//change
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.PercentDisc;
                    item.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
                    item.Init();
                    // The percent label sits at the left margin so the new price can take the slot
                    // to its right.
                    item.item.x = (short)mg;
                    item.item.y = (short)mgy;
                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = "％引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.PercentDisc);
                    item.item.dataLen = 0;
                    item.item.printLen = (ushort)op.Step4.PriceLength;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataSource = DataSource.None;
                    AddItem(item, false);

                    item.width = half;
                    item.height = percentHeight2;
                    item.align.width = (short)item.width;
                    item.percentSub.sub.selectFont.autoSelectFontSize = (short)item.height;
                    // The sub-text of the percent label is set to 75 percent height, so the second
                    // line prints smaller than the main digits.
                    item.percentSub.sub.selectFont.percentHeight = 75;
                    item.percentSub.sub.selectFont.isAutoSelectFont = true;
                    item.align.align = HorAlign.Center;
                    item.myFont.isCompressComma = true;
                    item.Make(et);
                    item.MakeSize(et);
                    // When rotated, the percent label moves to widthd - mg and its height shrinks
                    // to three quarters of widthText. For example, widthD 1000 gives x 900 and
                    // height 300.
                    if (owner.discount.isJan2)
                    {
                        item.item.printProperty.rotate = ItemRotate.Rotate270;
                        item.item.x = (short)(widthd - mg);
                        item.item.y = (short)mgy;
                        item.width = half2;
                        item.height = widthText * 3 / 4;
                        item.percentSub.sub.selectFont.autoSelectFontSize = (short)item.height;
                        item.align.width = (short)item.width;
                    }
                    // The paired new-price item carries the PERCENT group, so the group deletion
                    // at the top removes it together with the percent label.
                    DiscountItem itemNewPrice = new DiscountItem();
                    itemNewPrice.item.type = DiscountItemType.NewPrice;
                    itemNewPrice.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
                    itemNewPrice.Init();
                    itemNewPrice.item.id = keys.GetItemKey(ItemType.Discount);
                    itemNewPrice.item.caption = "％引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                    itemNewPrice.item.x = (short)(mg + half);
                    itemNewPrice.item.y = (short)mgy;
                    itemNewPrice.item.printProperty.rotate = ItemRotate.Rotate0;
                    itemNewPrice.item.printProperty.isPrintOut = true;
                    itemNewPrice.item.dataLen = 0;
                    itemNewPrice.item.printLen = (ushort)op.Step4.PriceLength;
                    itemNewPrice.item.dataSource = DataSource.None;
                    AddItem(itemNewPrice, false);

                    itemNewPrice.width = half;
                    itemNewPrice.height = percentHeight2;
                    itemNewPrice.align.width = (short)itemNewPrice.width;
                    itemNewPrice.newPrice.price.selectFont.autoSelectFontSize = (short)itemNewPrice.height;
                    itemNewPrice.newPrice.price.selectFont.isAutoSelectFont = true;
                    itemNewPrice.align.align = HorAlign.Center;
                    itemNewPrice.myFont.isCompressComma = true;
                    itemNewPrice.Make(et);
                    itemNewPrice.MakeSize(et);
                    if (owner.discount.isJan2)
                    {
                        itemNewPrice.item.printProperty.rotate = ItemRotate.Rotate270;
                        itemNewPrice.item.x = (short)(mg + half);
                        itemNewPrice.item.y = (short)mgy;
                        itemNewPrice.width = half2;
                        itemNewPrice.height = widthText;
                        itemNewPrice.align.width = (short)itemNewPrice.width;
                        itemNewPrice.newPrice.price.selectFont.autoSelectFontSize = (short)itemNewPrice.height;
                    }
                }
                #endregion
                #region ％引き元価格なし
                // Without an old price only the percent label is created, and it is placed at mg +
                // half, the slot the paired new price uses in the group with an old price.
                if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0
                    && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) == 0)//change
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.PercentDisc;
                    item.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE;
                    item.Init();
                    // Position mg + half, for example 500 on a 1000-dot-wide label.
                    item.item.x = (short)(mg + half);
                    item.item.y = (short)mgy;
                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = "％引き元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.PercentDisc);
                    item.item.dataLen = 0;
                    item.item.printLen = (ushort)op.Step4.PriceLength;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataSource = DataSource.None;
                    AddItem(item, false);

                    item.width = half;
                    item.height = percentHeight2;
                    item.align.width = (short)item.width;
                    item.percentSub.sub.selectFont.autoSelectFontSize = (short)item.height;
                    item.percentSub.sub.selectFont.percentHeight = 75;
                    item.percentSub.sub.selectFont.isAutoSelectFont = true;
                    item.align.align = HorAlign.Center;
                    item.myFont.isCompressComma = true;
                    item.Make(et);
                    item.MakeSize(et);
                    if (owner.discount.isJan2)
                    {
                        item.item.printProperty.rotate = ItemRotate.Rotate270;
                        item.item.x = (short)(mg + half);
                        item.item.y = (short)mgy;
                        item.width = half2;
                        item.height = widthText;
                        item.percentSub.sub.selectFont.autoSelectFontSize = (short)item.height;
                        item.align.width = (short)item.width;
                    }
                }
                #endregion
                #region 円引き
                // Yen-off mirrors the percent-off block: a price-off label at the left margin plus
                // a paired new-price item at mg + half, both tagged PRICE.
                if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0
                    && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) == 0)//change
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.PriceDisc;
                    item.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                    item.Init();
                    item.item.x = (short)mg;
                    item.item.y = (short)mgy;
                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = "円引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.PriceDisc);
                    item.item.dataLen = 0;
                    item.item.printLen = (ushort)op.Step4.PriceLength;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataSource = DataSource.None;
                    AddItem(item, false);
                    item.width = half;
                    item.height = percentHeight2;
                    item.align.width = (short)item.width;
                    item.priceSub.sub.selectFont.autoSelectFontSize = (short)item.height;
                    item.priceSub.sub.selectFont.percentHeight = 75;
                    item.priceSub.sub.selectFont.isAutoSelectFont = true;
                    item.align.align = HorAlign.Center;
                    item.myFont.isCompressComma = true;
                    item.Make(et);
                    item.MakeSize(et);
                    if (owner.discount.isJan2)
                    {
                        item.item.printProperty.rotate = ItemRotate.Rotate270;
                        item.item.x = (short)(widthd - mg);
                        item.item.y = (short)mgy;
                        item.width = half2;
                        item.height = widthText * 3 / 4;
                        item.priceSub.sub.selectFont.autoSelectFontSize = (short)item.height;
                        item.align.width = (short)item.width;
                    }
                    // Paired new-price item for the yen-off group, laid out and rotated exactly
                    // like the percent-off pair.
                    DiscountItem itemNewPrice = new DiscountItem();
                    itemNewPrice.item.type = DiscountItemType.NewPrice;
                    itemNewPrice.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                    itemNewPrice.Init();
                    itemNewPrice.item.id = keys.GetItemKey(ItemType.Discount);
                    itemNewPrice.item.caption = "円引き元価格あり_" + GetCaption(ItemType.Discount, "", DiscountItemType.NewPrice);
                    itemNewPrice.item.x = (short)(mg + half);
                    itemNewPrice.item.y = (short)mgy;
                    itemNewPrice.item.printProperty.rotate = ItemRotate.Rotate0;
                    itemNewPrice.item.printProperty.isPrintOut = true;
                    itemNewPrice.item.dataLen = 0;
                    itemNewPrice.item.printLen = (ushort)op.Step4.PriceLength;
                    itemNewPrice.item.dataSource = DataSource.None;
                    AddItem(itemNewPrice, false);

                    itemNewPrice.width = half;
                    itemNewPrice.height = percentHeight2;
                    itemNewPrice.align.width = (short)itemNewPrice.width;
                    itemNewPrice.newPrice.price.selectFont.autoSelectFontSize = (short)itemNewPrice.height;
                    itemNewPrice.newPrice.price.selectFont.isAutoSelectFont = true;
                    itemNewPrice.align.align = HorAlign.Center;
                    itemNewPrice.myFont.isCompressComma = true;
                    itemNewPrice.Make(et);
                    itemNewPrice.MakeSize(et);
                    if (owner.discount.isJan2)
                    {
                        itemNewPrice.item.printProperty.rotate = ItemRotate.Rotate270;
                        itemNewPrice.item.x = (short)(mg + half);
                        itemNewPrice.item.y = (short)mgy;
                        itemNewPrice.width = half2;
                        itemNewPrice.height = widthText;
                        itemNewPrice.align.width = (short)itemNewPrice.width;
                        itemNewPrice.newPrice.price.selectFont.autoSelectFontSize = (short)itemNewPrice.height;
                    }
                }
                #endregion
                #region 円引き元価格なし
                // Yen-off without an old price creates only the price-off label, at mg + half.
                if ((op.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0
                    && (opL.Step2.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) == 0)//change
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.PriceDisc;
                    item.item.discountGroup |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE;
                    item.Init();
                    item.item.x = (short)(mg + half);
                    item.item.y = (short)mgy;
                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = "円引き元価格なし_" + GetCaption(ItemType.Discount, "", DiscountItemType.PriceDisc);
                    item.item.dataLen = 0;
                    item.item.printLen = (Int16)op.Step4.PriceLength;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataSource = DataSource.None;
                    AddItem(item, false);

                    item.width = half;
                    item.height = percentHeight2;
                    item.align.width = (short)item.width;
                    // The font settings of this variant go through item.item.priceSub.
                    item.item.priceSub.selectFont.autoSelectFontSize = (short)item.height;
                    item.item.priceSub.selectFont.percentHeight = 75;
                    item.item.priceSub.selectFont.isAutoSelectFont = true;
                    item.align.align = HorAlign.Center;
                    item.myFont.isCompressComma = true;
                    item.Make(et);
                    item.MakeSize(et);
                    if (owner.discount.isJan2)
                    {
                        item.item.printProperty.rotate = ItemRotate.Rotate270;
                        item.item.x = (short)(mg + half);
                        item.item.y = (short)mgy;
                        item.width = half2;
                        item.height = widthText;
                        item.item.priceSub.selectFont.autoSelectFontSize = (short)item.height;
                        item.align.width = (short)item.width;
                    }
                }
                #endregion
            }
            #endregion
            #region UserNoテキストの作成
            if (op3.HasUserNo)
            {
                // A UserNo text item is created only if none exists. Its default position is taken
                // from a barcode item seen before the scan stops.
                var ls = items.ToList();
                bool containUserNo = false;
                // If no barcode item is found before the scan stops, the new UserNo item is placed
                // at 0,0.
                int x = 0, y = 0;
                foreach (var it in ls)
                {
                    var the = it as DiscountItem;
                    if (the != null && the.item.type == DiscountItemType.UserNo)
                    {
                        containUserNo = true;
                        break;
                    }
                    var the1 = it as DiscountItem;
                    // When several barcode items are found, the last one wins. Each new one
                    // overwrites x and y.
                    if (the1 != null && the1.item.type == DiscountItemType.Barcode)
                    {
                        x = it.itemBase.x;
                        // The UserNo text goes 10 dots below the barcode. For example, a barcode
                        // at y 200 with height 80 puts it at y 290.
                        y = it.itemBase.y + it.height + 10;
                    }
                }
                if (!containUserNo)
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.UserNo;
                    item.item.id = keys.GetItemKey(ItemType.Discount);
                    item.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.UserNo);
                    item.item.x = (short)x;
                    item.item.y = (short)y;
                    item.Init();
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = true;
                    item.item.dataLen = 0;
                    item.item.printLen = (ushort)op3.UserNoLength;
                    item.item.dataSource = DataSource.None;
                    AddItem(item, false);
                    // The group is set to NONE after AddItem, so the group deletions at the top
                    // never remove this item.
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    item.MakeSize(et);
                    item.Make(et);
                }
                #region コードにて商品マスタ, ２値商品マスタ(%001, %002)
                if (items["%001"] == null)
                {
                    // %001 is a hidden input item: isPrintOut is false and its data comes from
                    // input. It is added once and gets a preset column when a preset exists.
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.Input;
                    item.Init();
                    item.item.id = "%001";
                    item.item.caption = GetCaption(ItemType.Discount, "", DiscountItemType.UserNo);
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    // Data and print lengths both come from GetDiscountUserNoLen; the closing loop
                    // re-syncs them on later calls.
                    item.item.dataLen = GetDiscountUserNoLen();
                    item.item.printLen = item.item.dataLen;
                    item.item.dataSource = DataSource.Input;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = false;
                    AddItem(item, false);
                    item.Make(et);
                    item.MakeSize(et);
                    // %001 is flagged as not the manager number; %002 below is the manager-number
                    // input.
                    item.user.user.isManager = false;
                    if (pst != null)
                    {
                        pst.AddColumn(item.item.id, item.item.caption);
                    }
                }
                // %002 is created the same way as %001, with the ManagerNo caption and isManager
                // set to true.
                if (items["%002"] == null)
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.Input;
                    item.Init();
                    item.item.id = "%002";
                    item.item.caption = GetCaption(ItemType.Discount, "ManagerNo");
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    item.item.dataLen = GetDiscountUserNoLen();
                    item.item.printLen = item.item.dataLen;
                    item.item.dataSource = DataSource.Input;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = false;
                    AddItem(item, false);
                    item.Make(et);
                    item.MakeSize(et);
                    item.user.user.isManager = true;
                    if (pst != null)
                    {
                        pst.AddColumn(item.item.id, item.item.caption);
                    }
                }
                #endregion
            }
            #endregion
            // Each length the outer barcode needs decides whether an input item exists. A length
            // of zero or less deletes the item and its preset column; a positive length creates
            // the item if it is missing.
            var di = GetDiscOutBarcode();
            int len = di.outBarcode.GetTermDataLen();
            if (len <= 0)
            {
                DeleteItems("%011");
                pst.RemoveColumn("%011");
            }
            else
            {
                // An existing %011 is not resized here; the closing loop sets its lengths from the
                // barcode.
                LayoutItemBase dic = items["%011"];
                if (dic == null)
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.Input;
                    item.Init();
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    item.item.caption = PartnerRes.DiscTerm;
                    item.item.id = "%011";
                    // Data and print lengths both equal the term length the barcode needs.
                    item.item.dataLen = len;
                    item.item.printLen = len;
                    item.item.dataSource = DataSource.Input;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = false;
                    AddItem(item, false);
                    item.Make(et);
                    item.MakeSize(et);
                    pst.AddColumn(item.item.id, item.item.caption);
                }
            }

            // Same rule for the term flag %012. The closing loop does not adjust %012, so an
            // existing one keeps the lengths it was created with.
            len = di.outBarcode.GetTermFlagDataLen();
            if (len <= 0)
            {
                DeleteItems("%012");
                pst.RemoveColumn("%012");
            }
            else
            {
                LayoutItemBase dic = items["%012"];
                if (dic == null)
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.Input;
                    item.Init();
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    item.item.caption = PartnerRes.DiscTermFlag;
                    item.item.id = "%012";
                    item.item.dataLen = len;
                    item.item.printLen = len;
                    item.item.dataSource = DataSource.Input;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = false;
                    AddItem(item, false);
                    item.Make(et);
                    item.MakeSize(et);
                    pst.AddColumn(item.item.id, item.item.caption);
                }
            }
            // Same rule for the first inherited field %013; its caption is the inherit resource
            // text with "1" appended.
            len = di.outBarcode.GetInherit1DataLen();
            if (len <= 0)
            {
                DeleteItems("%013");
                pst.RemoveColumn("%013");
            }
            else
            {
                LayoutItemBase dic = items["%013"];
                if (dic == null)
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.Input;
                    item.Init();
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    item.item.caption = PartnerRes.DiscInherit + "1";
                    item.item.id = "%013";
                    item.item.dataLen = len;
                    item.item.printLen = len;
                    item.item.dataSource = DataSource.Input;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = false;
                    AddItem(item, false);
                    item.Make(et);
                    item.MakeSize(et);
                    pst.AddColumn(item.item.id, item.item.caption);
                }
            }
            // Same rule for the second inherited field %014, captioned with "2".
            len = di.outBarcode.GetInherit2DataLen();
            if (len <= 0)
            {
                DeleteItems("%014");
                pst.RemoveColumn("%014");
            }
            else
            {
                LayoutItemBase dic = items["%014"];
                if (dic == null)
                {
                    DiscountItem item = new DiscountItem();
                    item.item.type = DiscountItemType.Input;
                    item.Init();
                    item.item.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                    item.item.caption = PartnerRes.DiscInherit + "2";
                    item.item.id = "%014";
                    item.item.dataLen = len;
                    item.item.printLen = len;
                    item.item.dataSource = DataSource.Input;
                    item.item.printProperty.rotate = ItemRotate.Rotate0;
                    item.item.printProperty.isPrintOut = false;
                    AddItem(item, false);
                    item.Make(et);
                    item.MakeSize(et);
                    pst.AddColumn(item.item.id, item.item.caption);
                }
            }

            #region 割引項目で非表示のやつに関しての佐添字からの調整
            foreach (LayoutItemBase p_itemY in items)
            {
                var p_item = p_itemY as DiscountItem;
                if (p_item != null)
                {
                    // Only hidden discount input items are re-synced. Each known id takes its
                    // lengths from the setting that currently governs it, and print length always
                    // equals data length.
                    if (p_itemY.IsDiscountHideInputItem())
                    {
                        // %007, %008 and %010 follow the discount price length of the owning
                        // layout.
                        if (p_item.item.id == "%008" || p_item.item.id == "%010" || p_item.item.id == "%007")
                        {
                            p_item.item.dataLen = owner.discount.discountPriceLen;
                            p_item.item.printLen = p_item.item.dataLen;
                        }
                        if (p_item.item.id == "%001" || p_item.item.id == "%002")
                        {
                            p_item.item.dataLen = GetDiscountUserNoLen();
                            p_item.item.printLen = p_item.item.dataLen;
                        }
                        if (p_item.item.id == "%009" || p_item.item.id == "%004")
                        {
                            p_item.item.dataLen = GetDiscOutBarcodeLen();
                            p_item.item.printLen = p_item.item.dataLen;
                        }
                        // The barcode-derived fields %011, %013 and %014 are updated only when the
                        // outer barcode item is present.
                        if (di != null)
                        {
                            if (p_item.item.id == "%011")
                            {
                                p_item.item.dataLen = di.outBarcode.GetTermDataLen();
                                p_item.item.printLen = p_item.item.dataLen;
                            }
                            if (p_item.item.id == "%013")
                            {
                                p_item.item.dataLen = di.outBarcode.GetInherit1DataLen();
                                p_item.item.printLen = p_item.item.dataLen;
                            }
                            if (p_item.item.id == "%014")
                            {
                                p_item.item.dataLen = di.outBarcode.GetInherit2DataLen();
                                p_item.item.printLen = p_item.item.dataLen;
                            }
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Returns InputOrder entries sorted by each item's displayed Y, ascending, built by
        /// insertion into two parallel lists. An item whose Y equals an earlier one is placed
        /// before it: items at y 5 and then y 5 come out in reverse order. An empty input list
        /// returns null, not an empty list.
        /// </summary>
        public List<InputOrder> SetInputOrderByY(List<LayoutItemBase> list)
        {
            var result = new List<InputOrder>();
            // lay_list and yList stay in step: yList[k] is the displayed Y of lay_list[k], which
            // lets each insertion compare without recalculating coordinates.
            List<LayoutItemBase> lay_list = new List<LayoutItemBase>();
            List<int> yList = new List<int>();
            List<LayoutItemBase> newList = new List<LayoutItemBase>();
            for (int i = 0; i < list.Count; i++)
            {
                LayoutItemBase lay_item = list[i];
                int jcX, jcY;
                // Sorting uses the shown coordinate rather than itemBase.y.
                lay_item.GetShowCoordinate(out jcX, out jcY);
                if (lay_list.Count == 0)
                {
                    lay_list.Add(lay_item);
                    yList.Add(jcY);
                }
                else
                {
                    // Scans for the first slot whose Y is at least jcY. The index 0, middle and
                    // last cases differ only in which neighbours they compare.
                    for (int j = 0; j < lay_list.Count; j++)
                    {
                        if (j == 0)
                        {
                            // An item at or above the current top goes first.
                            if (jcY <= yList[j])
                            {
                                lay_list.Insert(0, lay_item);
                                yList.Insert(0, jcY);
                                break;
                            }
                            else
                            {
                                // With a single existing entry and a larger Y, the loop would end
                                // without an insert, so the item is appended here.
                                if (lay_list.Count == 1)
                                {
                                    lay_list.Add(lay_item);
                                    yList.Add(jcY);
                                    break;
                                }
                            }
                        }
                        else if (j == lay_list.Count - 1)
                        {
                            // At the last slot the item goes either before the last entry or, if
                            // its Y is larger, after it. This guarantees every item is placed.
                            if (jcY > yList[j - 1] && jcY <= yList[j])
                            {
                                lay_list.Insert(j, lay_item);
                                yList.Insert(j, jcY);
                                break;
                            }
                            else
                            {
                                lay_list.Add(lay_item);
                                yList.Add(jcY);
                                break;
                            }
                        }
                        else
                        {
                            // Middle slot: insert where the Y falls between the previous entry and
                            // this one.
                            if (jcY > yList[j - 1] && jcY <= yList[j])
                            {
                                lay_list.Insert(j, lay_item);
                                yList.Insert(j, jcY);
                                break;
                            }
                        }
                    }
                }

            }

            if (lay_list.Count > 0)
            {
                foreach (var item in lay_list)
                {
                    // Each entry copies the item's id, caption and data length; the display order
                    // comes from lay_list.
                    InputOrder l_input = default(InputOrder);
                    l_input.key = item.itemBase.id;
                    l_input.caption = item.itemBase.caption;
                    l_input.datalen = item.itemBase.dataLen;
                    result.Add(l_input);
                }
                return result;
            }
            return null;
        }

        /// <summary>
        /// キーの取得
        /// </summary>
        public string GetAItemKey(ItemType t,params string[] ks)
        {
            // Wraps the params array in a list for the key generator, which returns a key for item
            // type t based on the given strings.
            return keys.GetItemKey(t, new List<string>(ks));
        }

        /// <summary>
        /// Returns false only when %010 exists, takes its data from input, a preset exists and that
        /// preset already has a %010 column. Every other case returns true.
        /// </summary>
        public bool EnableInitDiscountInputItemAndPreset(){
            Preset pst = this.owner.owner.owner.presetManager.GetPreset(this.owner.header.id);
            // The preset here comes from presetManager on the same owner chain, keyed by the
            // header id.
            if (this.items["%010"] != null)
            {
                if (this.items["%010"].IsDataSourceInput())
                {
                    if (pst!=null)
                    {
                        if(pst.ContainsColumn("%010"))
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
