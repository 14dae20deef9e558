/*
 * Builds the print string for a layout item by dispatching on its data source and item type, then
 * storing the result per item id. GetItemData first returns any value already stored in
 * itemMakeDatas or the caller's existData. Otherwise it fills the value from input (beef input
 * fields or preset data), fix, link, math, composite, formula, printer or table sources, then
 * applies type-specific handling for text items tied to dates, price/tax, preset-number, discount
 * and date items, and finally truncates to the print length. Discount items read the shared
 * currentDiscount flags and DiscountDefaultData values. GetDiscountOutBarcodText assembles Code128
 * discount barcodes from child codes and derives the two JAN2 halves from the first Code128
 * discount barcode in the layout.
 */
using System;
using System.Collections.Generic;
using static neoXPartner.neoXConst;

namespace neoXPartner
{
    /// <summary>
    /// 発注連番文字列を保持し、アイテムの印字文字列を作成を集中管理するクラス
    ///原則的に各アイテムは状態以外に情報を直接保持しない
    /// 例：システムアイテムの発注連番　ただしACTIVEX用に例外的にアイテム内部に保持している 
    /// </summary>
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// アイテムの印字文字列を作成します
        /// </summary>
        public string GetItemData(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et, bool makeItemTax = true, bool getCodeTableKey = false, Dictionary<string, string> existData = null,bool reGetTax = false)
        {
            // Hidden items print nothing; they return before any source lookup and are not stored
            // in either cache.
            if (item.itemBase.printProperty.isHidden) return "";
            // Unless reGetTax forces recomputation, a value already produced is returned as is.
            // The cache used is existData when the caller supplies one, otherwise the class-level
            // itemMakeDatas, keyed by item id in both cases.
            if(!reGetTax)
            {
                if (existData == null)
                {
                    if (itemMakeDatas.ContainsKey(item.itemBase.id))
                    {
                        return itemMakeDatas[item.itemBase.id];
                    }
                }
                else
                {
                    if (existData.ContainsKey(item.itemBase.id))
                    {
                        return existData[item.itemBase.id];
                    }
                }
            }
            // ret starts empty and each later block that matches overwrites it, so when several
            // conditions hold the last matching block decides the value.
            string ret = "";
            //入力データ
            if (item.IsDataSourceInput())
            {
                bool hit = false;
                // For beef layouts, input items take their text from the owner's beefInput
                // according to the item's tag. hit records whether a tag matched, so preset data
                // is consulted only for tags not listed here.
                if (owner.IsBeefLayout())
                {
                    BeefInputData biptd = owner.beefInput;
                    switch (item.itemBase.tag)
                    {
                        case 1:
                            ret = biptd.Ai01Text;
                            hit = true;
                            break;
                        case 10:
                            ret = biptd.Ai10Text;
                            hit = true;
                            break;
                        case 11:
                            ret = biptd.Ai11Text;
                            hit = true;
                            break;
                        case 21:
                            ret = biptd.Ai21Text;
                            hit = true;
                            break;
                        case 251:
                            ret = biptd.Ai251Text;
                            hit = true;
                            break;
                        case 7002:
                            ret = biptd.Ai7002Text;
                            hit = true;
                            break;
                        case 3102:
                            ret = biptd.Ai3102Text;
                            hit = true;
                            break;
                        case 240:
                            ret = biptd.Ai240Text;
                            hit = true;
                            break;
                        case 20002://ID:Id1+Id2+ID3
                            ret = biptd.Id1Text + biptd.Id2Text + biptd.Id3Text;
                            hit = true;
                            break;
                        case 20003://LOG:Log1+Log2+Log3
                            // Each log part is right-padded with spaces to owner.beef.cBits
                            // characters so the three parts sit at fixed offsets; e.g. cBits 8 and
                            // "AB" gives "AB" followed by six spaces.
                            string text1 = biptd.Log1Text + new string(' ', owner.beef.cBits - biptd.Log1Text.Length);
                            string text2 = biptd.Log2Text + new string(' ', owner.beef.cBits - biptd.Log2Text.Length);
                            string text3 = biptd.Log3Text + new string(' ', owner.beef.cBits - biptd.Log3Text.Length);
                            // A part that is all spaces is dropped entirely instead of kept
                            // padded; e.g. an empty Log2 between filled Log1 and Log3 places Log3
                            // directly after the padded Log1.
                            if (text1.Trim() == "")
                            {
                                text1 = "";
                            }
                            if (text2.Trim() == "")
                            {
                                text2 = "";
                            }
                            if (text3.Trim() == "")
                            {
                                text3 = "";
                            }
                            ret = text1 + text2 + text3;
                            hit = true;
                            break;
                    }
                }                
                // Non-beef layouts, and beef tags not handled above, fall back to the preset value
                // stored under the item id. With no such entry ret stays empty.
                if (!hit)
                {
                    if(presetData.ContainsKey(item.itemBase.id))
                    {
                        ret = presetData[item.itemBase.id];
                    }
                }
            }
            //フィックス
            if (item.itemBase.extendFlag == 0 && item.IsDataSourceFix())
            {
                ret = GetItemFixData(item, et);
            }
            //リンク
            if (item.itemBase.extendFlag == 0 && item.IsDataSourceLink())
            {
                ret = GetItemLinkData(item, presetData, tmg, et);
            }
            //演算
            if (item.itemBase.extendFlag == 0 && item.IsDataSourceMath())
            {
                ret = GetItemMathData(item, presetData, tmg, et);
            }
            //複合
            if (item.itemBase.extendFlag == 0 && item.IsDataSourceCom())
            {
                ret = GetItemCompositeData(item, presetData, tmg, et);
            }
            //式
            if (item.itemBase.extendFlag == 0 && item.IsDataSourceFormula())
            {
                ret = GetItemFormulaData(item, presetData, tmg, et);
            }
            //プリンタ
            if (item.itemBase.extendFlag == 0 && item.IsDataSourceFromPrinter())
            {
                ret = GetItemPrinterData(item);
            }
            //システム
            if (item is TextItem)
            {
                TextItem t = (TextItem)item;
                LayoutItemBase dl = items[t.item.linkDateId];
                if (dl != null && dl is DateTimeItem)
                {
                    DateTimeItem d = (DateTimeItem)dl;
                    // For an adjusted date that is not input data, the date item's own value is
                    // the adjustment amount. A positive year adjustment always selects the second
                    // name. Month adjustments become days through GetAdjustMonthDays and other
                    // units add GetAdjustHourDays. Example: daysForSwitchDayName 3 and a day value
                    // "2" with no hour days gives 2 <= 3, so SwitchDateName1. A non-numeric value
                    // also selects SwitchDateName1.
                    if (d.item.isAdjust && !d.item.isInputDateTimeData)
                    {
                        // This recursive call passes no existData, so the date item's value goes
                        // through itemMakeDatas even when the outer caller supplied its own cache.
                        string tmp = GetItemData(d, presetData, tmg, et, makeItemTax, getCodeTableKey);
                        int x;
                        if (int.TryParse(tmp, out x))
                        {
                            if (d.item.date.adjustUnit == AdjustUnit.Year && x > 0)//プラス年設定の場合
                            {
                                ret = PartnerRes.SwitchDateName2;
                            }
                            else
                            {
                                if (d.item.date.adjustUnit == AdjustUnit.Month)
                                {
                                    x = d.GetAdjustMonthDays(x);
                                }
                                else
                                {
                                    x = x + d.GetAdjustHourDays();//時間調整
                                }
                                if (x <= d.item.date.daysForSwitchDayName)
                                {
                                    ret = PartnerRes.SwitchDateName1;
                                }
                                else
                                {
                                    ret = PartnerRes.SwitchDateName2;
                                }
                            }
                        }
                        else
                        {
                            ret = PartnerRes.SwitchDateName1;
                        }
                    }

                    // For an input date without adjustment, the date is rendered through
                    // MakeItemString and compared at day precision with today. When the date item
                    // is a math item whose first operand is a date-only DateTimeItem, that
                    // operand's date replaces today.
                    if (d.item.isInputDateTimeData && !d.item.isAdjust)
                    {
                        string tmp = GetItemData(d, presetData, tmg, et, makeItemTax, getCodeTableKey);
                        // Writing inputData and calling MakeItemString updates the date item's
                        // printDateTime, which is read on the next line.
                        d.inputData = tmp;
                        d.MakeItemString(et, true);
                        DateTime printDate =  d.printDateTime;
                        // Time parts are dropped so the difference counts calendar days; e.g. a
                        // print date of the 10th at 23:00 against now on the 9th at 08:00 gives 1,
                        // not 0.
                        printDate = new DateTime(printDate.Year,printDate.Month,printDate.Day,0,0,0);
                        DateTime now = new DateTime(DateTime.Now.Year,DateTime.Now.Month,DateTime.Now.Day,0,0,0);
                        if(d.IsDataSource(DataSource.Math))
                        {
                            LayoutItemBase baseItem = items[d.item.mathPro.firstItemKey];
                            if(baseItem != null)
                            {
                                DateTimeItem rDt = baseItem as DateTimeItem;
                                if(rDt != null && rDt.item.timeType == TimeType.Date)
                                {
                                    string rDtText = GetItemData(rDt, presetData, tmg, et, makeItemTax, getCodeTableKey);
                                    rDt.inputData = rDtText;
                                    rDt.MakeItemString(et, true);
                                    DateTime rDtTime = rDt.printDateTime;
                                    now = new DateTime(rDtTime.Year,rDtTime.Month,rDtTime.Day,0,0,0);
                                }
                            }
                        }
                        int result = (printDate - now).Days;
                        // With isAdjustTodayWhenOneDay, today counts as day one, so a print date
                        // equal to today gives 1 instead of 0.
                        if(d.item.date.isAdjustTodayWhenOneDay)
                        {
                            result ++;
                        }

                        if(result <= d.item.date.daysForSwitchDayName)
                        {
                            ret = PartnerRes.SwitchDateName1;
                        }
                        else
                        {
                            ret = PartnerRes.SwitchDateName2;
                        }
                    }
                }
            }
            //テーブル
            if (item.IsDataSource(DataSource.Table) && item.itemBase.tableId > 0)
            {
                ret = GetTableData(item, presetData, tmg, et, getCodeTableKey);
            }
            if (item is PriceItem)
            {
                PriceItem pItem = (PriceItem)item;
                // Tax-typed prices take the value from GetTaxData when it returns something
                // non-empty; otherwise the earlier source value is kept.
                if (pItem.item.tax.type != PriceType.None)
                {
                    string strData = GetTaxData(pItem, presetData, tmg, et);
                    if (strData != "")
                    {
                        ret = strData;
                    }
                }
                // When makeItemTax is set, the price includes or excludes tax, no item exists for
                // inputPriceId and isInputOtherPrice is set, the current value is first saved to
                // inputTaxString. Then GetTaxDataEx's result, if non-empty, replaces it.
                if(makeItemTax)
                {
                    if (pItem.item.tax.type == PriceType.IncludeTax || pItem.item.tax.type == PriceType.WithoutTax)
                    {
                        if (items[pItem.item.tax.inputPriceId] == null)
                        {
                            if (pItem.item.tax.isInputOtherPrice)
                            {
                                string ret2 = GetTaxDataEx(pItem, ret, presetData, tmg);
                                inputTaxString = ret;
                                if (ret2 != "")
                                {
                                    ret = ret2;
                                }
                            }
                        }
                    }
                }                

                // A price that does not parse as a decimal is blanked; e.g. "12a" or an empty
                // string prints as empty.
                decimal num;
                if (!Decimal.TryParse(ret, out num))
                {
                    ret = "";
                }
            }
            // Preset-number items read the reserved "PresetNo" key of presetData instead of a key
            // named by the item id.
            if (item is PresetNoItem)
            {
                if (presetData.ContainsKey("PresetNo"))
                {
                    ret = presetData["PresetNo"];
                }
            }
            // Discount items always take GetDiscountData's result, which replaces any value set by
            // the source blocks.
            if(item is DiscountItem)
            {
                ret = GetDiscountData(item,presetData, tmg, et);
            }            

            if (item is DateTimeItem)
            {
                // A date-only item copies hoursAdjust from the DateTimeItem named by
                // date.hourItem. That item is rendered first so its hoursAdjust is current, and an
                // empty value resets its hoursAdjust to 0 before the copy.
                if (((DateTimeItem)item).item.timeType == TimeType.Date)
                {
                    LayoutItemBase pat = items[((DateTimeItem)item).item.date.hourItem];
                    if (pat != null)
                    {
                        if (pat is DateTimeItem)
                        {
                            // This stores the computed value in pat.inputData, so rendering this
                            // item changes the state of the hour item as a side effect.
                            pat.inputData = GetItemData(pat, presetData, tmg, et, makeItemTax, getCodeTableKey);
                            ((DateTimeItem)pat).MakeItemString(et, true);
                            if (pat.inputData == "")
                            {
                                ((DateTimeItem)pat).hoursAdjust = 0;
                            }
                            ((DateTimeItem)item).hoursAdjust = ((DateTimeItem)pat).hoursAdjust;
                        }
                    }
                }
            }
            else
            {
                //小数を切る
                if (item is PriceItem && ((PriceItem)item).item.decimalBit > 0)
                {
                    // For prices with decimal places, only the integer part's encoded length is
                    // compared with printLen; e.g. "123.45" with printLen 3 measures "123", length
                    // 3, so nothing is cut. Only a longer integer part causes the whole string to
                    // be cut.
                    string csv = ret;
                    if (ret.IndexOf('.') >= 0)
                    {
                        csv = ret.Substring(0, ret.IndexOf('.'));
                    }
                    if (et.GetLength(csv) > item.itemBase.printLen && !item.isFromDateTimeEmpty)
                    {
                        ret = et.SubString(ret, item.itemBase.printLen);
                    }
                }
                else if(!reGetTax)
                {
                    if (et.GetLength(ret) > item.itemBase.printLen && !item.isFromDateTimeEmpty)
                    {
                        ret = et.SubString(ret, item.itemBase.printLen);
                    }
                }
            }
            if (item is BarcodeItem)
            {
                // Barcode items do not return null; a null value from a source becomes an empty
                // string.
                if (ret == null)
                {
                    ret = "";
                }
            }
            // Input items in InputWithDefaultDataSetting mode with no table fall back to their
            // default text when the value is empty.
            if (item.itemBase.extendFlag == (int)TableSettingState.InputWithDefaultDataSetting &&
                item.IsDataSource(DataSource.Input) &&
                item.itemBase.tableId <= 0 &&
                ret == "")
            {
                ret = GetDefaultText(item, presetData, tmg, et, makeItemTax, getCodeTableKey);
            }
            // The result is stored under the item id in the same dictionary checked at entry, so
            // later calls return it without recomputation. Results computed with reGetTax are not
            // stored.
            if(!reGetTax)
            {
                if (existData == null)
                {
                    itemMakeDatas[item.itemBase.id] = ret;
                }
                else
                {
                    existData[item.itemBase.id] = ret;
                }
            }
            
            return ret;
        }
        /// <summary>
        /// Chooses a discount item's text by its type, mostly straight from DiscountDefaultData.
        /// New-price items use the entered new price when a new-price group flag is set and compute
        /// it otherwise. Barcode items build the discount barcode without a check digit. An item
        /// whose type matches none of the checks returns empty.
        /// </summary>
        private string GetDiscountData(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et)
        {
            string data = "";
            DiscountItem discItem = item as DiscountItem;
            if (discItem == null) return "";

            if (discItem.item.type == DiscountItemType.UserNo)
            {
                data = DiscountDefaultData.UserNo;
            }
            if (discItem.item.type == DiscountItemType.OldPrice)
            {
                data = DiscountDefaultData.OldPrice ;
            }
            if (discItem.item.type == DiscountItemType.NewPrice)
            {
                // currentDiscount is tested as a bit set; either new-price flag means the new
                // price was entered directly and needs no calculation.
                if ((currentDiscount & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0 || (currentDiscount & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                {
                    data = DiscountDefaultData.NewPrice;
                }
                else
                {
                    data = GetDiscountNewPrice();
                }
            }
            if (discItem.item.type == DiscountItemType.PriceDisc)
            {
                data = DiscountDefaultData.Price;
            }
            if (discItem.item.type == DiscountItemType.PercentDisc)
            {
                data = DiscountDefaultData.Percent;
            }
            if (discItem.item.type == DiscountItemType.Barcode)
            {
                data = GetDiscountOutBarcodText(item, presetData, tmg, false, et);
            }

            return data;
        }
        /// <summary>
        /// Computes the discounted price from DiscountDefaultData.OldPrice and the group flags in
        /// currentDiscount. It returns an empty string when the old price is not an integer. The
        /// price-off and new-price checks run after the percent block and overwrite its text, so a
        /// set new-price flag decides the result. An empty result becomes "0".
        /// </summary>
        private string GetDiscountNewPrice()
        {
            int oldPrice = 0;
            string newPriceText = "";
            if (int.TryParse(DiscountDefaultData.OldPrice, out oldPrice))
            {
                if ((currentDiscount & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                {
                    // isOff chooses between rounding the discount amount and subtracting it from
                    // the old price, or rounding the remaining price directly. bit and mode
                    // control which digits MakeDigit processes and how.
                    bool isOff = owner.discount.isDigitPriceOff;
                    int bit = owner.discount.discountDigitBit;
                    DecimalTreament mode = owner.discount.digitProcessWhenPercentOff;

                    int percent = 0;
                    if (int.TryParse(DiscountDefaultData.Percent, out percent))
                    {
                        if (isOff)
                        {
                            // Example: oldPrice 1980 and percent 15 give 297 as the discount
                            // amount before digit handling.
                            decimal tmpPrice = (decimal)(oldPrice * percent / (float)100);
                            // With bit 0, Strip and Round go straight to whole units. Other modes
                            // are applied to the tens digit, then the hundreds, then the ones,
                            // each step parsing MakeDigit's text as the next input.
                            if (bit == 0)
                            {
                                if (mode == DecimalTreament.Strip || mode == DecimalTreament.Round)
                                {
                                    newPriceText = MakeDigit(mode, DiscountDigit.None, tmpPrice);
                                }
                                else
                                {
                                    tmpPrice = Decimal.Parse(MakeDigit(mode, DiscountDigit.Ten, tmpPrice));
                                    tmpPrice = Decimal.Parse(MakeDigit(mode, DiscountDigit.Hundred, tmpPrice));
                                    newPriceText = MakeDigit(mode, DiscountDigit.None, tmpPrice);
                                }
                            }
                            else
                            {
                                // With bit 2, the hundreds step runs first, and a result that is
                                // not a decimal returns "1". Any other non-zero bit goes straight
                                // to the whole-unit step.
                                if (bit == 2)
                                {
                                    newPriceText = MakeDigit(mode, DiscountDigit.Hundred, tmpPrice);
                                    if (!Decimal.TryParse(newPriceText, out tmpPrice))
                                    {
                                        return "1";
                                    }
                                }
                                newPriceText = MakeDigit(mode, DiscountDigit.None, tmpPrice);
                            }

                            // The rounded discount amount is subtracted from the old price; e.g.
                            // old price 1980 with an amount of 297 gives "1683".
                            int offPrice = 0;
                            if (int.TryParse(newPriceText, out offPrice))
                            {
                                if (offPrice <= 0)
                                {
                                    newPriceText = "1";
                                }
                                newPriceText = (oldPrice - offPrice).ToString();
                            }
                        }
                        else
                        {
                            // Here the percentage is removed before rounding, so the rounding
                            // applies to the remaining price; e.g. old price 1000 at 15 percent
                            // gives 850.
                            decimal tmpPrice = (decimal)(oldPrice - (oldPrice * percent / (float)100));
                            if (bit == 0)
                            {
                                if (mode == DecimalTreament.Strip || mode == DecimalTreament.Round)
                                {
                                    newPriceText = MakeDigit(mode, DiscountDigit.None, tmpPrice);
                                }
                                else
                                {
                                    tmpPrice = Decimal.Parse(MakeDigit(mode, DiscountDigit.Ten, tmpPrice));
                                    tmpPrice = Decimal.Parse(MakeDigit(mode, DiscountDigit.Hundred, tmpPrice));
                                    newPriceText = MakeDigit(mode, DiscountDigit.None, tmpPrice);
                                }
                            }
                            else
                            {
                                if (bit == 2)
                                {
                                    newPriceText = MakeDigit(mode, DiscountDigit.Hundred, tmpPrice);
                                    if (!Decimal.TryParse(newPriceText, out tmpPrice))
                                    {
                                        return "1";
                                    }
                                }
                                newPriceText = MakeDigit(mode, DiscountDigit.None, tmpPrice);
                            }

                            // A computed new price of zero or less is replaced by "1".
                            int newPrice = 0;
                            if (int.TryParse(newPriceText, out newPrice))
                            {
                                if (newPrice <= 0)
                                {
                                    newPriceText = "1";
                                }
                            }
                        }
                    }
                }
                // Price-off subtracts the entered amount from the old price; e.g. old 500 and
                // price 50 gives "450". This result is not raised to a minimum.
                if ((currentDiscount & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                {
                    int offPrice = 0;
                    if (int.TryParse(DiscountDefaultData.Price, out offPrice))
                    {
                        newPriceText = (oldPrice - offPrice).ToString();
                    }
                }
                // An entered new price, with or without old price, replaces whatever the earlier
                // blocks computed.
                if ((currentDiscount & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
                {
                    int newPrice = 0;
                    if (int.TryParse(DiscountDefaultData.NewPrice, out newPrice))
                    {
                        newPriceText = newPrice.ToString();
                    }
                }
                if ((currentDiscount & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                {
                    int newPrice = 0;
                    if (int.TryParse(DiscountDefaultData.NewPrice, out newPrice))
                    {
                        newPriceText = newPrice.ToString();
                    }
                }
                if (newPriceText == "")
                {
                    newPriceText = "0";
                }
            }
            return newPriceText;
        }
        /// <summary>
        /// Builds the text of a discount barcode. For Code128 it walks the child codes in order,
        /// appending a special field for each code Z001 to Z009 and, for any other code, the value
        /// of the layout item with that id. cd asks for a check digit from GetDiscountCd. The two
        /// JAN2 types instead build the text of the first Code128 discount barcode item in the
        /// layout and take one half of it.
        /// </summary>
        private string GetDiscountOutBarcodText(LayoutItemBase item, Dictionary<string, string> data, TableManager tmg, bool cd, EncodeTransfer et)
        {
            string result = "";
            DiscountItem discItem = item as DiscountItem;
            if (discItem == null)
            {
                return result;
            }
            DiscountOutBarcode discOutBar = discItem.outBarcode;
            if (discOutBar == null) return result;

            if (discOutBar.outBarcode.barType == DiscountBarcodeType.Code128)
            {
                bool first = true;
                LayoutItemBaseCollection tmpDt = items;
                // The order of children sets the barcode layout. first tracks Z009: its first
                // occurrence appends zeros to the data length of item "%013", later ones to that
                // of "%014".
                foreach (string tmp in discOutBar.outBarcode.children)
                {
                    if (tmp == "Z001")
                    {
                        string tmp2 = DiscountDefaultData.OldBarcode;
                        // The old barcode is brought to 13 characters according to its recorded
                        // type. A code of 13 or more characters is used unchanged, and one too
                        // short for its type becomes thirteen zeros.
                        if (tmp2.Length < 13)
                        {
                            if (DiscountDefaultData.OldBarcodeType == owner.discount.jan8Flag.ToString())
                            {
                                if (tmp2.Length < 7)
                                {
                                    tmp2 = "0000000000000";
                                }
                                else
                                {
                                    // A temporary BarcodeItem set to EAN8 is used only to apply
                                    // GetRightData to the raw code. The result is then left-padded
                                    // with zeros to 13 characters.
                                    BarcodeItem bcItem = new BarcodeItem();
                                    bcItem.item.barType = BarcodeType.EAN8;
                                    bcItem.owner = this;
                                    bcItem.inputData = tmp2;
                                    tmp2 = bcItem.GetRightData(tmp2, et);
                                    for (int i = 13 - tmp2.Length, j = 0; j < i; j++)
                                    {
                                        tmp2 = "0" + tmp2;
                                    }
                                }
                            }
                            else if (DiscountDefaultData.OldBarcodeType == owner.discount.jan13Flag.ToString())
                            {
                                if (tmp2.Length < 12)
                                {
                                    tmp2 = "0000000000000";
                                }
                                else
                                {
                                    // For EAN13, GetRightData's result is used without further
                                    // padding.
                                    BarcodeItem bcItem = new BarcodeItem();
                                    bcItem.item.barType = BarcodeType.EAN13;
                                    bcItem.owner = this;
                                    bcItem.inputData = tmp2;
                                    tmp2 = bcItem.GetRightData(tmp2, et);
                                }
                            }
                            else if (DiscountDefaultData.OldBarcodeType == owner.discount.upcaFlag.ToString())
                            {
                                if (tmp2.Length < 11)
                                {
                                    tmp2 = "0000000000000";
                                }
                                else
                                {
                                    // For UPC-A, GetRightData's result gets one leading zero.
                                    BarcodeItem bcItem = new BarcodeItem();
                                    bcItem.item.barType = BarcodeType.UPCA;
                                    bcItem.owner = this;
                                    bcItem.inputData = tmp2;
                                    tmp2 = bcItem.GetRightData(tmp2, et);
                                    tmp2 = "0" + tmp2;
                                }
                            }
                            else if (DiscountDefaultData.OldBarcodeType == owner.discount.upceFlag.ToString())
                            {
                                if (tmp2.Length < 6)
                                {
                                    tmp2 = "0000000000000";
                                }
                                else
                                {
                                    // UPC-E codes are either expanded to UPC-A through
                                    // GetUpcaFromUpce and given one leading zero, or left-padded
                                    // with zeros to 13. GetRightData is applied before padding
                                    // only when isReserveCDOfUPCEWhenZeroAlign is set.
                                    bool isExpU = owner.discount.isExpandUPCEToUPCA;
                                    if (isExpU)
                                    {
                                        BarcodeItem bcItem = new BarcodeItem();
                                        bcItem.item.barType = BarcodeType.UPCE;
                                        bcItem.owner = this;
                                        bcItem.inputData = tmp2;
                                        tmp2 = bcItem.GetRightData(tmp2, et);
                                        tmp2 = GetUpcaFromUpce(tmp2);
                                        tmp2 = "0" + tmp2;
                                    }
                                    else
                                    {
                                        bool isAlign = owner.discount.isReserveCDOfUPCEWhenZeroAlign;
                                        if (isAlign)
                                        {
                                            BarcodeItem bcItem = new BarcodeItem();
                                            bcItem.item.barType = BarcodeType.UPCE;
                                            bcItem.owner = this;
                                            bcItem.inputData = tmp2;
                                            tmp2 = bcItem.GetRightData(tmp2, et);
                                            for (int i = 13 - tmp2.Length, j = 0; j < i; j++)
                                            {
                                                tmp2 = "0" + tmp2;
                                            }
                                        }
                                        else
                                        {
                                            // Without that flag the raw code is padded exactly as
                                            // entered.
                                            for (int i = 13 - tmp2.Length, j = 0; j < i; j++)
                                            {
                                                tmp2 = "0" + tmp2;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        result += tmp2;
                    }
                    else if (tmp == "Z002")
                    {
                        // Z002 appends the recorded old barcode type text.
                        result = result + DiscountDefaultData.OldBarcodeType;
                    }
                    else if (tmp == "Z003")
                    {
                        string tmp2 = "";
                        // Z003 appends the flag for the current discount group. The switch
                        // compares currentDiscount as a single value, so a combination of flags
                        // falls to the default "0".
                        switch (currentDiscount)
                        {
                            case DiscountGroupsEnum.DISCOUNT_GROUP_NEW:       
                            case DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE:
                                tmp2 = owner.discount.newPriceFlag.ToString();
                                break;
                            case DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT:      
                            case DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE: 
                                tmp2 = owner.discount.percentOffFlag.ToString();
                                break;
                            case DiscountGroupsEnum.DISCOUNT_GROUP_PRICE:  
                            case DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE:
                                tmp2 = owner.discount.priceOffFlag.ToString();
                                break;
                            default:
                                tmp2 = "0";
                                break;
                        }

                        result = result + tmp2;
                    }
                    else if (tmp == "Z004")
                    {
                        // Z004 passes the whole accumulated string to the other GetDiscountData
                        // overload, which returns it with the zero-padded discount value appended.
                        result = GetDiscountData(discOutBar, result, et);
                    }
                    else if (tmp == "Z005")
                    {
                        string tmp2 = DiscountDefaultData.OldPrice ;
                        int len = et.GetLength(tmp2);
                        // Z005 left-pads the old price with zeros to discountPriceLen; e.g. "980"
                        // with a length of 6 gives "000980". Longer values are kept whole.
                        if (len < owner.discount.discountPriceLen)
                        {
                            len = owner.discount.discountPriceLen - len;
                            for (int i = 0; i < len; i++)
                            {
                                tmp2 = "0" + tmp2;
                            }
                        }

                        result = result + tmp2;
                    }
                    else if (tmp == "Z006")
                    {
                        string tmp2 = GetDiscountNewPrice();
                        // Z006 uses the computed new price, which is empty only when the old price
                        // is not an integer; then the entered new price is used. It is padded like
                        // Z005.
                        if (tmp2 == "")
                        {
                            tmp2 = DiscountDefaultData.NewPrice;
                        }
                        int len = et.GetLength(tmp2);
                        if (len < owner.discount.discountPriceLen)
                        {
                            len = owner.discount.discountPriceLen - len;
                            for (int i = 0; i < len; i++)
                            {
                                tmp2 = "0" + tmp2;
                            }
                        }

                        result = result + tmp2;
                    }
                    else if (tmp == "Z007")
                    {
                        // Z007 appends the fixed term data or, when that is empty, the current
                        // date and time rendered through termFormat.
                        result = result + owner.discount.termData;
                        if (owner.discount.termData == "")
                        {
                            result += GetTermData(owner.discount.termFormat);
                        }
                    }
                    else if (tmp == "Z008")
                    {
                        // Z008 appends the term-all flag as text.
                        result = result + owner.discount.termAllFlag.ToString();
                    }
                    else if (tmp == "Z009")
                    {
                        if (first)
                        {
                            first = false;
                            LayoutItemBase patt = items["%013"];
                            if (patt != null)
                            {
                                result += new string('0', patt.itemBase.dataLen);
                            }
                        }
                        else
                        {
                            LayoutItemBase patt = items["%014"];
                            if (patt != null)
                            {
                                result += new string('0', patt.itemBase.dataLen);
                            }
                        }
                    }
                    else
                    {
                        // Any other code is taken as an item id. Only the first item with that id
                        // is used: date items contribute GetFixLengthData, others are left-padded
                        // with zeros to printLen. An id with no item adds nothing.
                        foreach (LayoutItemBase li in tmpDt)
                        {
                            if (li.itemBase.id == tmp)
                            {
                                if (li is DateTimeItem)
                                {
                                    // These GetItemData calls pass no existData, so they read and
                                    // fill itemMakeDatas.
                                    li.inputData = GetItemData(li, data, tmg, et);
                                    ((DateTimeItem)li).MakeItemString(et, true);
                                    result += ((DateTimeItem)li).GetFixLengthData(et);
                                }
                                else
                                {
                                    string tmpd = GetItemData(li, data, tmg, et);
                                    if (et.GetLength(tmpd) < li.itemBase.printLen)
                                    {
                                        for (int i = li.itemBase.printLen - et.GetLength(tmpd), j = 0; j < i; j++)
                                        {
                                            tmpd = "0" + tmpd;
                                        }
                                    }
                                    result += tmpd;
                                }
                                break;
                            }
                        }
                    }
                }
                // The check digit step works on the fully assembled Code128 text.
                if (cd)
                {
                    result = discOutBar.GetDiscountCd(result);
                }
            }
            // Jan2First needs a Code128 text of at least 19 characters. It produces the two-digit
            // jan2FirstFlag, the first 10 characters and a trailing "0"; e.g. flag 5 gives "05"
            // plus 10 characters plus "0". Shorter text leaves result empty.
            if (discOutBar.outBarcode.barType == DiscountBarcodeType.Jan2First)
            {
                LayoutItemBaseCollection tmpDt = items;
                string tmpCode = "";
                foreach (LayoutItemBase li in tmpDt)
                {
                    DiscountItem di = li as DiscountItem;
                    if (di != null && di.item.type == DiscountItemType.Barcode)
                    {
                        DiscountOutBarcode tmpOut = di.outBarcode;
                        if (tmpOut.outBarcode.barType == DiscountBarcodeType.Code128)
                        {
                            tmpCode = GetDiscountOutBarcodText(di, data, tmg, cd, et);
                            break;
                        }
                    }
                }
                if (tmpCode.Length >= 19)
                {
                    result = owner.discount.jan2FirstFlag.ToString("00") + tmpCode.Substring(0, 10) + "0";
                }
            }
            // Jan2Second takes everything from index 10 on; for a 19-character Code128 text that
            // is 9 characters, giving the two-digit flag, those 9 characters and "0".
            if (discOutBar.outBarcode.barType == DiscountBarcodeType.Jan2Second)
            {
                LayoutItemBaseCollection tmpDt = items;
                string tmpCode = "";
                foreach (LayoutItemBase li in tmpDt)
                {
                    DiscountItem di = li as DiscountItem;
                    if (di != null && di.item.type == DiscountItemType.Barcode)
                    {
                        DiscountOutBarcode tmpOut = di.outBarcode;
                        if (tmpOut.outBarcode.barType == DiscountBarcodeType.Code128)
                        {
                            tmpCode = GetDiscountOutBarcodText(di, data, tmg, cd, et);
                            break;
                        }
                    }
                }
                if (tmpCode.Length >= 19)
                {
                    result = owner.discount.jan2SecondFlag.ToString("00") + tmpCode.Substring(10) + "0";
                }

            }
            return result;
        }
        /// <summary>
        /// Renders the current local time by a format where YYYY or yyyy is the four-digit year, YY
        /// or yy the last two digits, MM the month, DD or dd the day, HH or hh the hour, mm the
        /// minute and SS or ss the second. A single letter and any other character produce nothing;
        /// e.g. "YYYY-MM" yields the year and month with no hyphen, and "YYY" yields two year
        /// digits.
        /// </summary>
        private string GetTermData(string termFormat)
        {
            if (termFormat == "") return "";
            DateTime now= DateTime.Now;
            string tmpData = "";
            for (int i = 0; i < termFormat.Length; i++)
            {
                char chr = termFormat[i];
                switch (chr)
                {
                    case 'Y':
                    case 'y':
                        if (i + 3 < termFormat.Length && termFormat[i + 1] == chr && termFormat[i+2] == chr && termFormat[i+3] == chr)
                        {
                            tmpData += now.Year.ToString();
                            i+=3;
                        }
                        else if (i + 1 < termFormat.Length && termFormat[i + 1] == chr) 
                        { 
                            tmpData += now.Year.ToString().Substring(2); 
                            i++; 
                        }
                        break;
                    case 'M':
                        if (i + 1 < termFormat.Length && termFormat[i + 1] == chr) 
                        { 
                            tmpData += now.Month.ToString("00"); 
                            i++; 
                        }
                        break;
                    case 'D':
                    case 'd':
                        if (i + 1 < termFormat.Length && termFormat[i + 1] == chr) 
                        { 
                            tmpData += now.Day.ToString("00"); 
                            i++; 
                        }
                        break;
                    case 'H':
                    case 'h':
                        if (i + 1 < termFormat.Length && termFormat[i + 1] == chr) 
                        { 
                            tmpData += now.Hour.ToString("00"); 
                            i++; 
                        }
                        break;
                    case 'm':
                        if (i + 1 < termFormat.Length && termFormat[i + 1] == chr) 
                        { 
                            tmpData += now.Minute.ToString("00"); 
                            i++;
                        }
                        break;
                    case 'S':
                    case 's':
                        if (i + 1 < termFormat.Length && termFormat[i + 1] == chr) 
                        { 
                            tmpData += now.Second.ToString("00"); 
                            i++; 
                        }
                        break;
                }
            }
            return tmpData;
        }
        /// <summary>
        /// Expands an 8-digit UPC-E string (number system, six data digits, check digit) into a
        /// 12-digit UPC-A string that starts with "0" and ends with the same check digit. The last
        /// data digit chooses where the zeros go. Example: "04252614" keeps "4", reads msg[6] as
        /// '1', and gives "0"+"42"+"10000"+"526"+"4" = "042100005264".
        /// </summary>
        private string GetUpcaFromUpce(string msg)
        {
            string ck = msg[msg.Length - 1].ToString();
            msg = msg.Substring(0, msg.Length - 1);
            string result = "0";
            // Because the number system digit leads, msg[6] is the last of the six data digits.
            switch (msg[6])
            {
                case '0':
                    result += msg[1].ToString() + msg[2].ToString();
                    result += "00000";
                    result += msg[3].ToString() + msg[4].ToString() + msg[5].ToString();
                    break;
                case '1':
                    result += msg[1].ToString() + msg[2].ToString();
                    result += "10000";
                    result += msg[3].ToString() + msg[4].ToString() + msg[5].ToString();
                    break;
                case '2':
                    result += msg[1].ToString() + msg[2].ToString();
                    result += "20000";
                    result += msg[3].ToString() + msg[4].ToString() + msg[5].ToString();
                    break;
                case '3':
                    result += msg[1].ToString() + msg[2].ToString() + msg[3].ToString();
                    result += "00000";
                    result += msg[4].ToString() + msg[5].ToString();
                    break;
                case '4':
                    result += msg[1].ToString() + msg[2].ToString() + msg[3].ToString() + msg[4].ToString();
                    result += "00000";
                    result += msg[5].ToString();
                    break;
                default:
                    result += msg[1].ToString() + msg[2].ToString() + msg[3].ToString() + msg[4].ToString() + msg[5].ToString();
                    result += "0000";
                    result += msg[6].ToString();
                    break;
            }
            result += ck;
            return result;
        }
        /// <summary>
        /// Appends to ret the entered value for the current discount group, left-padded with zeros
        /// to discountPriceLen. A combined or unknown flag leaves the value empty, so only zeros
        /// are appended. With isPriceCheck, GetPc's output is placed before the padded value.
        /// </summary>
        private string GetDiscountData(DiscountOutBarcode outbar, string ret, EncodeTransfer et)
        {
            string tmp2 = "";
            switch (currentDiscount)
            {
                case DiscountGroupsEnum.DISCOUNT_GROUP_NEW:                    
                case DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE:
                    tmp2 += DiscountDefaultData.NewPrice;
                    break;
                case DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT:
                case DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE:
                    tmp2 += DiscountDefaultData.Percent;
                    break;
                case DiscountGroupsEnum.DISCOUNT_GROUP_PRICE:                    
                case DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE:
                    tmp2 += DiscountDefaultData.Price;
                    break;
            }

            int len = et.GetLength(tmp2);
            if (len < owner.discount.discountPriceLen)
            {
                len = owner.discount.discountPriceLen - len;
                for (int i = 0; i < len; i++)
                {
                    tmp2 = "0" + tmp2;
                }
            }
            if (outbar.outBarcode.isPriceCheck)
            {
                tmp2 = DiscountOutBarcode.GetPc(tmp2, tmp2.Length) + tmp2;
            }

            ret += tmp2;
            return ret;
        }
        /// <summary>
        /// Returns empty unless the item is in InputWithDefaultDataSetting mode; otherwise it
        /// delegates to GetItemDataEx with the same options.
        /// </summary>
        private string GetDefaultText(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et, bool makeItemTax = true, bool getCodeTableKey = false)
        {
            if (item.itemBase.extendFlag != (int)TableSettingState.InputWithDefaultDataSetting) return "";
            return GetItemDataEx(item, presetData, tmg, et, makeItemTax, getCodeTableKey);
        }
    }
}
