/*
 * Turns the layout's discount settings and items into a DiscWizardOption, filling one step object
 * after another. ToDiscOption reads flags from the owner's discount settings and finds the first
 * user-number and the first barcode discount item in this.items. It asks EnableModifyDiscLen
 * whether the user-number length may change. It takes the Step5 segment list from
 * GetOutBarcodeChildren, which maps each child key of the barcode item to an OutputBarcodeChild.
 * Helpers also collect item captions by type and put separators back into compact date and time
 * formats.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;
    using Infragistics.Win.UltraWinGrid;
    using Infragistics.Win.UltraWinTree;
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// Returns the captions of items whose type equals t, in the iteration order of this.items;
        /// the list is empty, not null, when none match.
        /// </summary>
        private List<string> GetAllItemCaption(ItemType t)
        {
            var list = new List<string>();
            foreach (var itemBase in this.items)
            {
                if (itemBase.itemBase.type == t)
                {
                    list.Add(itemBase.itemBase.caption);
                }
            }

            return list;
        }
        /// <summary>
        /// Puts ':' separators back into a compact time format, inserting one wherever two
        /// neighbouring characters differ: "HHmmss" becomes "HHmm:ss" at i=3 and then "HH:mm:ss" at
        /// i=1. A string that already contains ':' is returned unchanged, and a string shorter than
        /// two characters skips the loop.
        /// </summary>
        private string GetTimeFormat(string p)
        {
            if (p.IndexOf(':') < 0)
            {
                // The loop walks from the end backwards, so each insertion lands to the right of
                // every index still to be visited, and p[i] and p[i + 1] keep pointing at original
                // characters.
                for (var i = p.Length - 2; i >= 0; i--)
                {
                    if (p[i] != p[i + 1] && p[i] != ':' && p[i + 1] != ':')
                    {
                        p = p.Insert(i + 1, ":");
                    }
                }
            }

            return p;
        }
        /// <summary>
        /// Works like GetTimeFormat but with '.', so "yyyyMMdd" becomes "yyyy.MM.dd". This reverses
        /// the Replace(".", "") that GetOutBarcodeChildren applies to date formats.
        /// </summary>
        private string GetDateFormat(string p)
        {
            if (p.IndexOf('.') < 0)
            {
                for (var i = p.Length - 2; i >= 0; i--)
                {
                    if (p[i] != p[i + 1] && p[i] != '.' && p[i + 1] != '.')
                    {
                        p = p.Insert(i + 1, ".");
                    }
                }
            }

            return p;
        }

        /// <summary>
        /// Fills the option step by step from the owner's discount settings and the layout items. A
        /// layout that is not a discount layout gets the option as freshly constructed, with none
        /// of the steps filled here.
        /// </summary>
        public DiscWizardOption ToDiscOption()
        {
            var option = new DiscWizardOption();
            if (!this.owner.IsDiscLayout())
                return option;

            option.Step2.group = this.owner.discount.orDiscountGroups;
            option.Step2.MustOldPrice = this.owner.discount.isOldPriceNecessary;
            option.Step2.ShowOldPriceMenu = this.owner.discount.isShowOldPriceInputMenu;
            option.Step2.OldPriceNotNew = this.owner.discount.isDiscOldPriceNotNew;

            // These defaults stay for a layout without a user-number item: HasUserNo false and a
            // length of 7.
            option.Step3.HasUserNo = false;
            option.Step3.UserNoLength = 7;
            DiscountItem user = null;
            // Only the first UserNo discount item counts; its print length becomes the user-number
            // length.
            foreach (var item in this.items)
            {
                if (item is DiscountItem && (item as DiscountItem).item.type == DiscountItemType.UserNo)
                {
                    user = item as DiscountItem;
                    option.Step3.HasUserNo = true;
                    option.Step3.UserNoLength = item.itemBase.printLen;
                    break;
                }
            }

            if (user != null)
            {
                // Length editing is allowed only when no other item takes data from the
                // user-number item (see EnableModifyDiscLen). Without such an item, the flag keeps
                // its default.
                option.Step3.EnableModifyUserNo = this.EnableModifyDiscLen(user);
            }

            option.Step3.IsFullZero = this.owner.discount.isInsertZerosToUserNO;
            option.Step3.IsMaxPriceUser = false;
            option.Step3.IsNewPriceUser = false;
            // needManagerNO is a bit set. Each flag is tested on its own, so MaxPrice and NewPrice
            // can both be true at once.
            if ((this.owner.discount.needManagerNO & NeedManagerNOEnum.MaxPrice) != 0)
                option.Step3.IsMaxPriceUser = true;
            if ((this.owner.discount.needManagerNO & NeedManagerNOEnum.NewPrice) != 0)
                option.Step3.IsNewPriceUser = true;

            option.Step4.BarCaption = "";
            // BarLength and Cd come from the first Barcode discount item; when there is none, they
            // keep the values DiscWizardOption starts with.
            foreach (var item in this.items)
            {
                if (item is DiscountItem && (item as DiscountItem).item.type == DiscountItemType.Barcode)
                {
                    option.Step4.BarLength = item.itemBase.printLen;
                    option.Step4.Cd = (item as DiscountItem).outBarcode.outBarcode.isAddCd;
                    break;
                }
            }

            option.Step4.BarType = OutputBarTypeEnum.Custom;
            option.Step4.IsJan2 = this.owner.discount.isJan2;
            option.Step4.Jan2FirstFlag = this.owner.discount.jan2FirstFlag;
            option.Step4.Jan2SecondFlag = this.owner.discount.jan2SecondFlag;
            option.Step4.PriceLength = this.owner.discount.discountPriceLen;

            // Step5 starts empty when there is no barcode item.
            option.Step5 = GetOutBarcodeChildren() ?? new Step5Option();
            // CurIndex and IsJan2 are set after the list is built, so they also apply to the empty
            // fallback Step5Option.
            option.Step5.CurIndex = 0;
            option.Step5.IsJan2 = this.owner.discount.isJan2;

            // Step6 gets the result of Step5.Copy(), taken after those assignments, rather than
            // the Step5 reference itself.
            option.Step6 = option.Step5.Copy();
            return option;
        }

        /// <summary>
        /// Turns the children key list of the first Barcode discount item into ordered
        /// OutputBarcodeChild segments, and returns null when the layout has no barcode item. Keys
        /// Z001 to Z009 are fixed segment kinds whose lengths and flags come from the owner's
        /// discount settings. Any other key is looked up as a layout item, and a key that matches
        /// nothing adds no segment.
        /// </summary>
        private Step5Option GetOutBarcodeChildren()
        {
            var option = new Step5Option();
            DiscountItem bar = null;
            foreach (var item in this.items)
            {
                if (item is DiscountItem && (item as DiscountItem).item.type == DiscountItemType.Barcode)
                {
                    bar = (DiscountItem)item;
                    break;
                }
            }
            if (bar == null)
                return null;

            var isInherit = true;
            foreach (var key in bar.outBarcode.outBarcode.children)
            {
                // A new child is created for each key, so every added segment is a separate
                // object.
                var v = new OutputBarcodeChild();
                if (key == "Z001")
                {
                    v.ChildType = OutputBarcodeChildType.OldBarcodeData;
                    v.DataLen = 13;
                    option.Children.Add(v);
                }
                else if (key == "Z002")
                {
                    v.ChildType = OutputBarcodeChildType.OldBarcodeType;
                    v.DataLen = 1;
                    v.Jan13Flag = this.owner.discount.jan13Flag;
                    v.Jan8Flag = this.owner.discount.jan8Flag;
                    v.UpcaFlag = this.owner.discount.upcaFlag;
                    v.UpceFlag = this.owner.discount.upceFlag;
                    option.Children.Add(v);
                }
                else if (key == "Z003")
                {
                    v.ChildType = OutputBarcodeChildType.DiscountMethod;
                    v.DataLen = 1;
                    v.NewPriceFlag = this.owner.discount.newPriceFlag;
                    v.PercentFlag = this.owner.discount.percentOffFlag;
                    v.PriceFlag = this.owner.discount.priceOffFlag;
                    option.Children.Add(v);
                }
                else if (key == "Z004")
                {
                    v.ChildType = OutputBarcodeChildType.DiscountValue;
                    // Discount value, old price and new price segments all take discountPriceLen
                    // as their length.
                    v.DataLen = this.owner.discount.discountPriceLen;
                    v.PriceCheck = bar.outBarcode.outBarcode.isPriceCheck;
                    option.Children.Add(v);
                }
                else if (key == "Z005")
                {
                    v.ChildType = OutputBarcodeChildType.OldPrice;
                    v.DataLen = this.owner.discount.discountPriceLen;
                    option.Children.Add(v);
                }
                else if (key == "Z006")
                {
                    v.ChildType = OutputBarcodeChildType.NewPrice;
                    v.DataLen = this.owner.discount.discountPriceLen;
                    option.Children.Add(v);
                }
                else if (key == "Z007")
                {
                    v.ChildType = OutputBarcodeChildType.Term;
                    v.Term = this.owner.discount.term;
                    v.TermFormat = this.owner.discount.termFormat;
                    v.TermData = this.owner.discount.termData;
                    v.TermNoFlagCompare = this.owner.discount.termNoFlagCompare;
                    // The term segment is as long as its format string has characters.
                    v.DataLen = v.TermFormat.Length;
                    v.TermNoCheck = this.owner.discount.termNoCheck;
                    option.Children.Add(v);
                }
                else if (key == "Z008")
                {
                    v.ChildType = OutputBarcodeChildType.TermFlag;
                    v.TermAllFlag = this.owner.discount.termAllFlag;
                    v.TermMDFlag = this.owner.discount.termMDFlag;
                    v.TermNoFlag = this.owner.discount.termNoFlag;
                    v.TermNoscan = this.owner.discount.termNoscan;
                    v.TermPrinterCheck = this.owner.discount.isTermPrinterCheck;
                    v.TermNeo7FixData = this.owner.discount.isTermNeo7FixData;
                    v.DataLen = 1;
                    option.Children.Add(v);
                }
                else if (key == "Z009")
                {
                    // The first Z009 takes the data length of item "%013", and every later Z009
                    // takes that of "%014". isInherit flips before the lookup, so even if "%013"
                    // is missing and that segment is skipped, the next Z009 still uses "%014".
                    v.ChildType = OutputBarcodeChildType.Inherit;
                    if (isInherit)
                    {
                        isInherit = false;
                        var barcode = this.items["%013"];
                        if (barcode == null)
                            continue;

                        v.DataLen = barcode.itemBase.dataLen;
                        option.Children.Add(v);
                    }
                    else
                    {
                        var barcode = this.items["%014"];
                        if (barcode == null)
                            continue;

                        v.DataLen = barcode.itemBase.dataLen;
                        option.Children.Add(v);
                    }
                }
                else
                {
                    // Other keys name layout items. A key with no item, or an item of none of the
                    // types checked below, adds nothing.
                    var lib = this.items[key];

                    if (lib != null)
                    {
                        if (lib is TextItem)
                        {
                            v.ChildType = OutputBarcodeChildType.FixText;
                            v.DataLen = lib.itemBase.printLen;
                            // The segment text comes from fixDatas, indexed by the item's
                            // fixDataNo.
                            v.FixText = this.fixDatas[lib.itemBase.fixDataNo];
                            option.Children.Add(v);
                        }

                        if (lib is DateTimeItem)
                        {
                            var dateTimeItem = lib as DateTimeItem;
                            if (dateTimeItem.item.timeType == TimeType.Date)
                            {
                                v.ChildType = OutputBarcodeChildType.Date;
                                // Separators are stripped so the length matches the digits
                                // printed: "yyyy.MM.dd" becomes "yyyyMMdd", giving a DataLen of 8.
                                v.DateFormat = dateTimeItem.item.date.format.Replace(".", "");
                                v.DataLen = v.DateFormat.Length;
                                option.Children.Add(v);
                            }

                            if (dateTimeItem.item.timeType == TimeType.Hour)
                            {
                                v.ChildType = OutputBarcodeChildType.Time;
                                // In the same way, "HH:mm" becomes "HHmm", giving a DataLen of 4.
                                v.TimeFormat = dateTimeItem.item.hour.format.Replace(":", "");
                                v.DataLen = v.TimeFormat.Length;
                                option.Children.Add(v);
                            }
                        }

                        // Only a UserNo discount item becomes a segment here; other discount item
                        // types add nothing.
                        if (lib is DiscountItem && (lib as DiscountItem).item.type == DiscountItemType.UserNo)
                        {
                            v.ChildType = OutputBarcodeChildType.UserNo;
                            v.DataLen = lib.itemBase.printLen;
                            option.Children.Add(v);
                        }
                    }
                }
            }

            return option;
        }

        /// <summary>
        /// Returns false when any layout item takes its data from itemk in one of three ways: as
        /// the parent of a link, as either operand of a math item, or as a member of a composite
        /// chain. Returns true otherwise, including when there are no items.
        /// </summary>
        private bool EnableModifyDiscLen(LayoutItemBase itemk)
        {
            foreach (var item in this.items)
            {
                if (item.IsDataSource(DataSource.Link))
                {
                    if (item.itemBase.link.parentItemKey == itemk.itemBase.id)
                    {
                        return false;
                    }
                }

                if (item.IsDataSource(DataSource.Math))
                {
                    if (item.itemBase.mathPro.firstItemKey == itemk.itemBase.id
                        || item.itemBase.mathPro.secondItemKey == itemk.itemBase.id)
                    {
                        return false;
                    }
                }

                if (item.IsDataSource(DataSource.Composite))
                {
                    // The composite chain is followed from firstItemKey through each nextItemKey
                    // until a key has no item in this.items.
                    var id = item.itemBase.comProperty.firstItemKey;
                    while (this.items[id] != null)
                    {
                        if (id == itemk.itemBase.id)
                            return false;

                        id = this.items[id].itemBase.comProperty.nextItemKey;
                    }
                }
            }

            return true;
        }
    }
}
