/*
 * Builds the printable string for each layout item from its data sources and item kind, and caches
 * the result per item id. GetItemDataEx runs the source lookups in order: fixed, link, math,
 * composite, formula, printer, then table. Text, price, preset-number, discount and date/time
 * items then get their own rules, and the result goes into itemMakeDatas or into the dictionary
 * the caller passes in. Price items are converted between tax-included and tax-excluded forms by
 * GetTaxData (from another price item) or GetTaxDataEx (from their own value). Both scale the
 * value by 1000 to split three fractional digits and then round with MakeDecimal and MakeDigit.
 * CheckTaxData runs the GetTaxDataEx conversion over every preset row. The math and link helpers
 * call GetItemData for the items they reference, and they pass back flags such as
 * isCheckPrintWidth and isFromDateTimeEmpty through those items.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using SkiaSharp;
using Newtonsoft.Json;

namespace neoXPartner {
    /// <summary>
    /// 帳票レイアウトを取得し、データと割り合わせて印字する
    /// </summary>
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail {
        #region アイテムからデータを作成
        /// <summary>
        /// アイテムで指定したデータを作成
        /// </summary>
        /// <param name="item">レイアウトアイテム</param>
        /// <param name="presetData">プリセットデータ</param>
        /// <param name="tmg">データ（テーブル出力用、なければnull)</param>
        /// <returns></returns>
        private string GetItemDataEx(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et, bool makeItemTax, bool getCodeTableKey, Dictionary<string, string> existData = null) {
            // Hidden items return an empty string before any cache lookup or store, so nothing is
            // recorded for them.
            if (item.itemBase.printProperty.isHidden) {
                return "";
            }
            // With no caller dictionary, itemMakeDatas is the per-item cache keyed by id. A hit
            // returns the stored string and skips every computation below, including its side
            // effects on item flags.
            if (existData == null) {
                if (itemMakeDatas.ContainsKey(item.itemBase.id)) {
                    return itemMakeDatas[item.itemBase.id];
                }

            } else {
                // 制御項目の二度出力のため、他プロセスから割り込みがあるので汎用出力側のキー項目の格納,
                if (existData.ContainsKey(item.itemBase.id)) {
                    return existData[item.itemBase.id];
                }
            }

            // The source checks below are not exclusive. Each matching source overwrites ret, so
            // when several are set, the last one in this order wins; the item-kind rules that
            // follow can override them again.
            string ret = "";
            // 固定
            if (item.IsExtendDataSource(DataSource.Fix)) {
                ret = GetItemFixData(item, et);
            }
            // リンク
            if (item.IsExtendDataSource(DataSource.Link)) {
                 ret = GetItemLinkData(item, presetData, tmg, et);
            }
            // 数式
            if (item.IsExtendDataSource(DataSource.Math)) {
                 ret = GetItemMathData(item, presetData, tmg, et);
            }
            // 複合
            if (item.IsExtendDataSource(DataSource.Composite)) {
                 ret = GetItemCompositeData(item, presetData, tmg, et);
            }

            // 数式テキスト
            if (item.IsExtendDataSource(DataSource.Formula)) {
                ret = GetItemFormulaData(item, presetData, tmg, et);
                // GetItemFormulaData signals that it has no value by returning null, and the
                // item's default text is printed instead.
                if (ret == null) {
                    ret = item.defaultText;
                }
            }

            //プリンターの値
            if (item.IsDataSource(DataSource.FromPrinter)) {
                // A printer-provided value replaces anything the extended sources produced.
                ret = GetItemPrinterData(item);
            }

            // A text item linked to an adjustable date item that takes no direct date input prints
            // one of two switch names, chosen from the date item's adjustment amount.
            if (item is TextItem) {

                TextItem tItem = (TextItem)item;
                // The items indexer gives null when linkDateId names no item, and the text item
                // then keeps its earlier value.
                LayoutItemBase li = items[tItem.item.linkDateId];
                if (li != null) {
                    if (li is DateTimeItem) {
                        DateTimeItem itemTime = (DateTimeItem)li;
                        if (itemTime.item.isAdjust && !itemTime.item.isInputDateTimeData) {
                            // The linked date item's value is read as an integer adjustment. A
                            // non-numeric value selects SwitchDateName1.
                            string rs = this.GetItemData(itemTime, presetData, tmg, et, makeItemTax, getCodeTableKey, null, false);
                            int ret2;
                            if (int.TryParse(rs, out ret2)) {
                                // A positive adjustment in years always selects the second name,
                                // without any day comparison.
                                if (itemTime.item.date.adjustUnit == AdjustUnit.Year && ret2 > 0) {
                                    ret = PartnerRes.SwitchDateName2;
                                } else {
                                    if (itemTime.item.date.adjustUnit == AdjustUnit.Month) {
                                        // Month adjustments are turned into a day count, and other
                                        // units add the hour-derived days. For example, with
                                        // daysForSwitchDayName 1, a result of 0 or 1 gives name 1,
                                        // while 2 or a negative result gives name 2.
                                        ret2 = itemTime.GetAdjustMonthDays(ret2);
                                    } else {
                                        ret2 += itemTime.GetAdjustHourDays();

                                    }
                                    if (ret2 >= 0 && ret2 <= itemTime.item.date.daysForSwitchDayName) {
                                        ret = PartnerRes.SwitchDateName1;
                                    } else {
                                        ret = PartnerRes.SwitchDateName2;
                                    }
                                }
                            } else {
                                ret = PartnerRes.SwitchDateName1;
                            }
                        }
                    }
                }
            }
            //テーブル
            if (item.IsExtendDataSource(DataSource.Table) && item.itemBase.extendTableId > 0) {
                // A table lookup only overrides the value when a positive extended table id is
                // set.
                ret = GetTableDataEx(item, presetData, tmg, et, getCodeTableKey);
            }

            //価格の場合
            if (item is PriceItem) {
                PriceItem price = (PriceItem)item;
                // For any tax type other than None, this item's value is derived from the price
                // item named by inputPriceId. A non-empty result replaces ret, and an empty one
                // keeps the value from the sources above.
                if (price.item.tax.type != PriceType.None) { //通常以外の場合
                    string rets = GetTaxData(price, presetData, tmg, et);
                    if (rets != "") {
                        ret = rets;
                    }
                }

                // Only internal calls with makeItemTax convert a price item's own value. This
                // happens when no item exists at inputPriceId; inputTaxString keeps the value
                // before conversion.
                if (makeItemTax) {    //内部処理の場合
                    if (price.item.tax.type == PriceType.IncludeTax || price.item.tax.type == PriceType.WithoutTax) { //通常以外の場合
                        if (price.item.tax.isInputOtherPrice) { //本体価格の入力がない場合
                            if (items[price.item.tax.inputPriceId] == null) {
                                inputTaxString = ret;
                                string rets = GetTaxDataEx(price, ret, presetData, tmg);
                                if (rets != "") {
                                    ret = rets;
                                }
                            }
                        }
                    }
                }
                decimal ret2;
                // Price output must parse as a decimal. Anything else, including text from a
                // source, prints as blank.
                if (!decimal.TryParse(ret, out ret2)) { //数値変換できない物は空白
                    ret = "";
                }
            }

            if (item is PresetNoItem) {
                // The preset number only applies when the preset row has a PresetNo key, and ret
                // is unchanged otherwise.
                if (presetData.ContainsKey("PresetNo")) {
                    ret = presetData["PresetNo"];
                }
            }
            if (item is DiscountItem) {
                // A discount item's value comes entirely from GetDiscountData, replacing every
                // earlier result.
                ret = GetDiscountData(item, presetData, tmg, et);
            }

            if (item is DateTimeItem) {
                // A date item computes and renders its referenced hour item first, so that it can
                // copy that item's hoursAdjust. Date/time items are never truncated to printLen
                // here.
                DateTimeItem tmItem = (DateTimeItem)item;
                if (tmItem.item.timeType == TimeType.Date) {
                    LayoutItemBase li = items[tmItem.item.date.hourItem];

                    if (li != null) {
                        if (li is DateTimeItem) {
                            li.inputData = this.GetItemData(li, presetData, tmg, et, makeItemTax, getCodeTableKey, null, false);
                            ((DateTimeItem)li).MakeItemString(et, true);
                            tmItem.hoursAdjust = ((DateTimeItem)li).hoursAdjust;
                        }
                    }
                }
            } else {
                // Length is measured in the encoding's units. For example, printLen 5 cuts 1234567
                // to 12345. The cut is skipped when the link step returned a rendered empty date.
                if (et.GetLength(ret) > item.itemBase.printLen && !item.isFromDateTimeEmpty) { //二度計算の際
                    ret = et.SubString(ret, item.itemBase.printLen);
                }
            }

            // The result is stored in the same dictionary that was consulted at the top, so later
            // calls for this id return it directly.
            if (existData == null) {
                itemMakeDatas[item.itemBase.id] = ret;
            } else {
                // 制御項目の二度出力のため、他プロセスから割り込みがあるので汎用出力側のキー項目の格納,
                existData[item.itemBase.id] = ret;
            }
            return ret;
        }
        #endregion

        #region 税金計算(standardNum)
        /// <summary>
        /// Converts the value of the price item at inputPriceId into this item's tax form: body
        /// price, tax amount or tax-included price. It returns an empty string when the source is
        /// missing, of another type, non-numeric, or when no branch matches this item's type.
        /// </summary>
        private string GetTaxData(PriceItem price, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et) {
            if (price == null) return "";
            // The rate is a fraction: the code multiplies it by 100 to get a percentage and by
            // 1000 to scale it to thousandths.
            float tax = GetTaxRate(presetData, tmg);
            LayoutItemBase lib = items[price.item.tax.inputPriceId];
            if (lib == null) return "";
            // The exact-type comparison means only a plain PriceItem can be a source.
            if (lib.GetType() != typeof(PriceItem)) return "";
            PriceItem pi = (PriceItem)lib;
            // The source must itself be tax-included or tax-excluded. A tax-amount or plain source
            // gives no conversion.
            if (pi.item.tax.type == PriceType.None || pi.item.tax.type == PriceType.Tax) return "";
            string rets = "";
            // The source value is fetched with makeItemTax set, so a source that converts its own
            // input is already converted here.
            string pv = GetItemData(pi, presetData, tmg, et, true, false, null, true);
            if (pv == "") {
                // An empty source clears this item's print-width check. The parse just below then
                // fails, and the method returns an empty string.
                price.isCheckPrintWidth = false;
            }
            long dataValue = 0;
            // Only whole numbers convert, so a source such as 100.5 yields an empty string.
            if (!long.TryParse(pv, out dataValue)) return "";
            DecimalTreament dt = pi.item.tax.digitProcess;
            int priceDigitBit = pi.item.tax.priceDigitBit;
            bool isNotTreaTax = pi.item.tax.isNotTreaTax;
            decimal nebikimaeprice = 0;
            decimal uragesi = 0;
            decimal ret = 0;
            // For a tax-included source, the body price is the source multiplied by 100/(100 +
            // rate percent), in thousandths.
            if (pi.item.tax.type == PriceType.IncludeTax) {
                if (isNotTreaTax) {
                    int tax2 = Convert.ToInt32(tax * 100);
                    // The long division truncates beyond the third decimal. For example, with rate
                    // 0.1, 1000 gives 100*1000*1000/110 = 909090, so ints is 909, bits is 090, and
                    // ret is 909.090 before rounding.
                    uragesi = 100 * dataValue * 1000 / (100 + tax2);
                    string ints = ((long)uragesi / 1000).ToString();
                    string bits = ((long)uragesi % 1000).ToString("000");
                    ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    if (price.item.tax.type == PriceType.WithoutTax) {
                        rets = ret.ToString();
                    }
                    if (price.item.tax.type == PriceType.Tax) {
                        //逆算消費税
                        if (pi.item.tax.isInputOtherPrice) {
                            // In reverse mode the source is treated as a body price. For example,
                            // 1000 at rate 0.1 gives 1000*1100 = 1100000, which is 1100.000, and
                            // the tax is 1100 - 1000 = 100.
                            uragesi = dataValue * (1000 + Convert.ToInt32(1000 * tax));
                            ints = ((long)uragesi / 1000).ToString();
                            bits = ((long)uragesi % 1000).ToString("000");
                            ret = decimal.Parse(ints + "." + bits);
                            ret = MakeDecimal(price, dt, priceDigitBit, ret);
                            nebikimaeprice = ret - dataValue;
                            rets = nebikimaeprice.ToString();
                        } else {
                            // The tax is the included source minus the rounded body price, for
                            // example 1100 - 1000 = 100.
                            nebikimaeprice = dataValue - ret;
                            rets = nebikimaeprice.ToString();
                        }
                    }
                } else {
                    // When rounding applies, the tax portion is computed and rounded first. For
                    // example, 1100 at rate 0.1 gives 100*1100*100/110 = 100000, which is 100.000.
                    int tax2 = Convert.ToInt32(tax * 100);
                    nebikimaeprice = Convert.ToDecimal(tax * 1000) * dataValue * 100 / (100 + tax2);
                    string ints = ((long)nebikimaeprice / 1000).ToString();
                    string bits = ((long)nebikimaeprice % 1000).ToString("000");
                    ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    // The body price is the source minus the rounded tax, so any rounding
                    // difference goes to the body price: 1100 - 100 = 1000.
                    uragesi = dataValue - ret;
                    if (price.item.tax.type == PriceType.WithoutTax) {
                        rets = uragesi.ToString();
                    }
                    if (price.item.tax.type == PriceType.Tax) {
                        rets = ret.ToString();
                    }
                }
            }

            // For a tax-excluded source, the tax-included price is the source times (1000 + rate
            // in thousandths), scaled down by 1000.
            if (pi.item.tax.type == PriceType.WithoutTax) {
                if (isNotTreaTax) { //端数処理しない
                    // For example, 1000 at rate 0.1 gives 1100000, so ret is 1100.000 before
                    // rounding.
                    uragesi = dataValue * (1000 + Convert.ToInt32(1000 * tax));
                    string ints = ((long)uragesi / 1000).ToString();
                    string bits = ((long)uragesi % 1000).ToString("000");
                    ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    if (price.item.tax.type == PriceType.IncludeTax) {
                        rets = ret.ToString();
                    }
                    if (price.item.tax.type == PriceType.Tax) {
                        //逆算消費税
                        if (pi.item.tax.isInputOtherPrice) {
                            int tax2 = Convert.ToInt32(tax * 100);
                            // In reverse mode the source is treated as an included price. For
                            // example, 1100 gives 1000000, which is 1000.000, and the tax is 1100
                            // - 1000 = 100.
                            uragesi = 100 * dataValue * 1000 / (100 + tax2);
                            ints = ((long)uragesi / 1000).ToString();
                            bits = ((long)uragesi % 1000).ToString("000");
                            ret = decimal.Parse(ints + "." + bits);
                            ret = MakeDecimal(price, dt, priceDigitBit, ret);
                            nebikimaeprice = dataValue - ret;
                            rets = nebikimaeprice.ToString();
                        } else {
                            // The tax is the rounded included price minus the body price.
                            nebikimaeprice = ret - dataValue;
                            rets = nebikimaeprice.ToString();
                        }
                    }
                } else {
                    // The tax portion is source times rate in thousandths. For example, 1000*100 =
                    // 100000 gives 100.000, and the included price is 1000 + 100 = 1100.
                    nebikimaeprice = dataValue * Convert.ToDecimal(tax * 1000);
                    string ints = ((long)nebikimaeprice / 1000).ToString();
                    string bits = ((long)nebikimaeprice % 1000).ToString("000");
                    ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    uragesi = dataValue + ret;
                    if (price.item.tax.type == PriceType.IncludeTax) {
                        rets = uragesi.ToString();
                    }
                    if (price.item.tax.type == PriceType.Tax) {
                        rets = ret.ToString();
                    }
                }
            }
            // rets stays empty when no branch assigned it, for example when this item has the same
            // tax type as its source. GetItemDataEx then keeps its earlier value.
            return rets;
        }

        /// <summary>
        /// Converts a price item's own input string rather than another item's value. A
        /// tax-included item whose input is the body price returns the included price, and a
        /// tax-excluded item whose input is the included price returns the body price.
        /// </summary>
        private string GetTaxDataEx(PriceItem price, string rets, Dictionary<string, string> data, TableManager tmg) {
            if (price == null) return "";
            LayoutItemBase lib = items[price.item.tax.inputPriceId];
            // The conversion only runs when no item exists at inputPriceId. Otherwise GetTaxData
            // handles the item, and this method returns an empty string.
            if (lib != null) return "";
            float tax = GetTaxRate(data, tmg);
            PriceItem pi = price;
            if (pi.item.tax.type == PriceType.None || pi.item.tax.type == PriceType.Tax) return "";
            // The item must be flagged as taking the other price as input. Without that flag there
            // is nothing to convert.
            if (!price.item.tax.isInputOtherPrice) return "";
            string rets2 = "";

            string pv = rets;
            if (pv == "") {
                price.isCheckPrintWidth = false;
            }
            long dataValue = 0;
            // A blank or fractional input fails the parse and gives an empty string.
            if (!long.TryParse(pv, out dataValue)) return "";
            DecimalTreament dt = pi.item.tax.digitProcess;
            int priceDigitBit = pi.item.tax.priceDigitBit;
            bool isNotTreaTax = pi.item.tax.isNotTreaTax;
            string ints = "";
            string bits = "";
            if (pi.item.tax.type == PriceType.IncludeTax) {
                if (isNotTreaTax) { //端数処理しない
                    long uragesi = 0;
                    // Computed in long arithmetic. For example, 980 at rate 0.08 gives 980*1080 =
                    // 1058400, which is 1058.400 before MakeDecimal.
                    uragesi = dataValue * (1000 + Convert.ToInt32(1000 * tax));
                    ints = (uragesi / 1000).ToString();
                    bits = (uragesi % 1000).ToString("000");
                    decimal ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    rets2 = ret.ToString();
                } else {
                    // The tax is rounded on its own, for example 980*80 = 78400, which is 78.400.
                    // The rounded tax is added to the input.
                    long nebikimaeprice = dataValue * Convert.ToInt32(tax * 1000);
                    ints = (nebikimaeprice / 1000).ToString();
                    bits = (nebikimaeprice % 1000).ToString("000");
                    decimal ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    rets2 = (dataValue + ret).ToString();
                }
            }

            if (pi.item.tax.type == PriceType.WithoutTax) {
                if (isNotTreaTax) { //端数処理しない
                    int tax2 = Convert.ToInt32(tax * 100);
                    // For example, 1080 at rate 0.08 gives 100*1080*1000/108 = 1000000, which is
                    // 1000.000.
                    long uragesi = 100 * dataValue * 1000 / (100 + tax2);
                    ints = (uragesi / 1000).ToString();
                    bits = (uragesi % 1000).ToString("000");
                    decimal ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    rets2 = ret.ToString();
                } else {
                    int tax2 = Convert.ToInt32(tax * 100);
                    // The tax portion comes first: 80*1080*100/108 = 80000, which is 80.000. The
                    // body price is 1080 - 80 = 1000.
                    long nebikimaeprice = Convert.ToInt32(tax * 1000) * dataValue * 100 / (100 + tax2);
                    ints = (nebikimaeprice / 1000).ToString();
                    bits = (nebikimaeprice % 1000).ToString("000");
                    decimal ret = decimal.Parse(ints + "." + bits);
                    ret = MakeDecimal(price, dt, priceDigitBit, ret);
                    rets2 = (dataValue - ret).ToString();
                }
            }
            return rets2;
        }
        #endregion

        /// <summary>
        /// Checks every preset row for input price items whose converted value has more integer
        /// digits than printLen. It stops at the first failure and reports the row index, the
        /// column id and a message through the out parameters, and returns true when no row fails.
        /// </summary>
        internal bool CheckTaxData(Preset pst, out int rIndex, out string cName, out string retMsg, TableManager tmg) {
            rIndex = 0;
            cName = "";
            retMsg = "";
            foreach (LayoutItemBase li in items) {


                PriceItem pi = li as PriceItem;
                if (pi == null) {
                    continue;
                }
                // Only directly input, non-table price items with a tax-included or tax-excluded
                // type and a matching preset column are checked.
                if (!li.IsDataSource(DataSource.Input)) {
                    continue;
                }
                if (li.IsDataSource(DataSource.Table)) {
                    continue;
                }
                if (pi.item.tax.type != PriceType.IncludeTax &&
                    pi.item.tax.type != PriceType.WithoutTax) {
                    continue;
                }
                //プリセットにデータがない
                if (!pst.ContainsColumn(pi.item.id)) {
                    continue;
                }

                if (pi.item.tax.type == PriceType.IncludeTax) { //通常以外の場合
                    if (!pi.item.tax.isInputOtherPrice) { //本体価格の入力がない場合
                        continue;
                    }
                    //税込みのみチェックする
                    for (int rindex = 0; rindex < pst.data.Rows.Count; rindex++) {
                        DataRow dr = pst.data.Rows[rindex];
                        PresetRowExt pstRow;
                        Dictionary<string, string> data = pst.GetRowData(rindex, out pstRow);
                        // A database null in a cell reads as DBNull, whose string is empty, so the
                        // conversion returns an empty string and the row passes.
                        if (dr[pi.item.id] != null) {
                            string ret = dr[pi.item.id].ToString();
                            ret = GetTaxDataEx(pi, ret, data, tmg);
                            // Only the integer digits are counted. For example, 1058.40 becomes
                            // 1058, which has length 4 and fails when printLen is 3.
                            ret = GetTaxNumber(ret);
                            if (ret != "") {
                                if (ret.Length > pi.item.printLen) {
                                    rIndex = rindex;
                                    cName = pi.item.id;
                                    retMsg = "消費税率で算出した税込価格は有効桁数を超えている本体価格があります。";
                                    // The scan stops at the first offending row.
                                    return false;
                                }
                            }
                        }
                    }
                }

                if (pi.item.tax.type == PriceType.WithoutTax) {
                    if (pi.item.tax.isInputOtherPrice) { //本体価格の入力がない場合　逆算は戻し計算でしか使わない
                        continue;
                    }
                    // A tax-excluded item entered as a body price is only checked when some
                    // tax-included item takes its input from it with the same printLen.
                    bool isInputTax = false;
                    PriceItem pi2;
                    foreach (LayoutItemBase li2 in items) {
                        if (!(li2 is PriceItem)) {
                            continue;
                        }
                        if (!(((PriceItem)li2).item.tax.type == PriceType.IncludeTax)) {
                            continue;
                        }
                        PriceItem pin = (PriceItem)li2;
                        if (pin.item.tax.inputPriceId == pi.item.id
                            && pin.item.printLen == pi.item.printLen) {
                            isInputTax = true;
                            break;
                        }
                    }
                    if (!isInputTax) {
                        continue;
                    }
                    // The check runs on pi2, which is set to tax-included with its own input.
                    // GetTaxDataEx therefore computes the included price that the linked item
                    // would show for each row's body price.
                    pi2 = (PriceItem)pi.Copy();
                    pi2.item.tax.type = PriceType.IncludeTax;
                    pi2.item.tax.isInputOtherPrice = true;
                    for (int rindex = 0; rindex < pst.data.Rows.Count; rindex++) {
                        DataRow dr = pst.data.Rows[rindex];
                        PresetRowExt pstRow;
                        Dictionary<string, string> data = pst.GetRowData(rindex, out pstRow);
                        if (dr[pi.item.id] != null) {
                            string ret = dr[pi.item.id].ToString();
                            ret = GetTaxDataEx(pi2, ret, data, tmg);
                            ret = GetTaxNumber(ret);
                            if (ret != "") {
                                // The limit is pi's printLen, which the search above required to
                                // equal the linked tax-included item's.
                                if (ret.Length > pi.item.printLen) {
                                    rIndex = rindex;
                                    cName = pi.item.id;
                                    retMsg = "消費税率で算出した税込価格は有効桁数を超えている本体価格があります。";
                                    return false;
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the text before the last period, or the string unchanged when it has none. For
        /// example, 12.5 becomes 12.
        /// </summary>
        private string GetTaxNumber(string s) {
            int pos = s.LastIndexOf('.');
            if (pos < 0) return s;
            s = s.Substring(0, pos);
            return s;
        }

        /// <summary>
        /// 固定データを取得
        /// </summary>
        /// <param name="itemBase"></param>
        /// <returns></returns>
        private string GetItemFixData(LayoutItemBase item, EncodeTransfer et) {
            // A fixed-data number with no entry in fixDatas yields an empty string.
            short no = item.itemBase.fixDataNo;
            if (fixDatas.ContainsKey(no))
                return fixDatas[no];
            return "";
        }

        /// <summary>
        /// 数式データを取得
        /// </summary>
        /// <param name="item"></param>
        /// <param name="presetData"></param>
        /// <param name="tmg"></param>
        /// <returns></returns>
        private string GetItemMathData(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et) {
            // Combines the two items named in mathPro. When the target is a date or time, the
            // second operand is either a date or an offset; date operands give a date difference;
            // anything else uses decimal arithmetic.
            string ret = "";
            string fKey = item.itemBase.mathPro.firstItemKey;
            string sKey = item.itemBase.mathPro.secondItemKey;
            LayoutItemBase itemFirst = items[fKey];
            LayoutItemBase itemSecond = items[sKey];
            if (itemFirst == null || itemSecond == null) return "";
            // Both flags are set to true before the operands are fetched, so that a fetch that
            // clears one can be seen afterwards and passed on to this item.
            itemFirst.isCheckPrintWidth = true;
            itemSecond.isCheckPrintWidth = true;
            string firstValue = GetItemData(itemFirst, presetData, tmg, et, true, false, null,false);
            string secondValue = GetItemData(itemSecond, presetData, tmg, et, true, false, null,false);
            if (!itemFirst.isCheckPrintWidth || !itemSecond.isCheckPrintWidth) {
                item.isCheckPrintWidth = false;
            }
            // An empty non-date operand counts as 0. Date operands stay empty so that
            // MakeItemString can render them.
            if (itemFirst.GetType() != typeof(DateTimeItem)) {
                if (firstValue == "") {
                    firstValue = "0";
                }
            }
            if (itemSecond.GetType() != typeof(DateTimeItem)) {
                if (secondValue == "") {
                    secondValue = "0";
                }
            }

            DateTimeItem dti = item as DateTimeItem;
            if (dti != null) {
                // The difference unit comes from the first item's format: d gives whole days, m
                // with y gives months across years, m alone gives the month difference, and y
                // alone gives years. For example, March minus the previous November with y and m
                // gives 12 + 3 - 11 = 4.
                if (itemSecond is DateTimeItem) {
                    itemFirst.inputData = firstValue;
                    itemSecond.inputData = secondValue;

                    ((DateTimeItem)itemFirst).MakeItemString(et, true);
                    ((DateTimeItem)itemSecond).MakeItemString(et, true);

                    TimeSpan ts = ((DateTimeItem)itemFirst).printDateTime - ((DateTimeItem)itemSecond).printDateTime;
                    string monthSEP = ((DateTimeItem)itemFirst).item.date.format;
                    if (monthSEP.Contains("d")) {
                        ret = ((int)ts.TotalDays).ToString();
                    } else if (monthSEP.Contains("m")) {
                        if (monthSEP.Contains("y")) {
                            ret = (
                                (((DateTimeItem)itemFirst).printDateTime.Year - ((DateTimeItem)itemSecond).printDateTime.Year) * 12 +
                                 ((DateTimeItem)itemFirst).printDateTime.Month - ((DateTimeItem)itemSecond).printDateTime.Month).ToString();
                        } else {
                            ret = (((DateTimeItem)itemFirst).printDateTime.Month - ((DateTimeItem)itemSecond).printDateTime.Month).ToString();
                        }
                    } else if (monthSEP.Contains("y")) {
                        ret = (((DateTimeItem)itemFirst).printDateTime.Year - ((DateTimeItem)itemSecond).printDateTime.Year).ToString();
                    }
                } else {
                    // The second operand is an integer offset, negated for Minus. A non-integer
                    // offset leaves the result empty.
                    int adjust = 0;
                    if (int.TryParse(secondValue, out adjust)) {
                        if (item.itemBase.mathPro.method == MathMethod.Minus) {
                            adjust = -adjust;
                        }
                        // A text first operand cannot be shifted, so the result is empty.
                        if (itemFirst is TextItem) return ret;
                        itemFirst.inputData = firstValue;
                        ((DateTimeItem)itemFirst).MakeItemString(et, true);
                        DateTime dt = ((DateTimeItem)itemFirst).printDateTime;
                        DateTimeItem dti2 = item as DateTimeItem;
                        if (dti2.item.timeType == TimeType.Date) {
                            // The time of day is dropped before the offset is applied in the
                            // target's unit.
                            dt = new DateTime(dt.Year, dt.Month, dt.Day);
                            try {
                                switch (dti2.item.date.adjustUnit) {
                                    case AdjustUnit.Year: //年月日
                                        dt = dt.AddYears(adjust);
                                        break;
                                    case AdjustUnit.Month: //年月
                                        dt = dt.AddMonths(adjust);
                                        break;
                                    case AdjustUnit.Day: //日
                                        //1日後で引かれたときに、マイナス1日にする
                                        if (dti2.item.date.isAdjustTodayWhenOneDay && adjust > 0)
                                            adjust--;
                                        dt = dt.AddDays(adjust);
                                        break;
                                }
                            } catch { }
                            // The stored formats use lowercase m for months. .NET needs M, because
                            // m means minutes.
                            ret = dt.ToString(dti2.item.date.inputFormat.Replace("m", "M"));
                        } else {
                            // Only the clock time of the operand is kept, on today's date. An hour
                            // or minute shift can roll it into another day.
                            dt = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, dt.Hour, dt.Minute, dt.Second);
                            try {
                                switch (dti2.item.hour.adjustUnit) {
                                    case TimeAdjustUnit.Hour: //時
                                        dt = dt.AddHours(adjust);
                                        break;
                                    case TimeAdjustUnit.Minute: //分
                                        dt = dt.AddMinutes(adjust);
                                        break;
                                }
                            } catch { }
                            DateTime dtRet = new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, 0, 0);
                            DateTime dtNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, 0, 0);
                            // Records the whole-hour distance from the current hour. For example,
                            // at 23:40, 22:30 plus 3 hours is 01:30 the next day, which gives
                            // 01:00 - 23:00 = 2.
                            dti.fromMathHoursAdjust = (int)(dtRet - dtNow).TotalHours;
                            // h becomes H so that the time prints in 24-hour form.
                            ret = dt.ToString(dti2.item.hour.inputFormat.Replace("h", "H"));
                        }
                    }
                }
            } else if (itemFirst is DateTimeItem && itemSecond is DateTimeItem) {
                // This is the same date difference as above, for a non-date target whose two
                // operands are both dates.
                itemFirst.inputData = firstValue;
                itemSecond.inputData = secondValue;

                ((DateTimeItem)itemFirst).MakeItemString(et, true);
                ((DateTimeItem)itemSecond).MakeItemString(et, true);

                TimeSpan ts = ((DateTimeItem)itemFirst).printDateTime - ((DateTimeItem)itemSecond).printDateTime;
                string monthSEP = ((DateTimeItem)itemFirst).item.date.format;
                if (monthSEP.Contains("d")) {
                    ret = ((int)ts.TotalDays).ToString();
                } else if (monthSEP.Contains("m")) {
                    if (monthSEP.Contains("y")) {
                        ret = (
                            (((DateTimeItem)itemFirst).printDateTime.Year - ((DateTimeItem)itemSecond).printDateTime.Year) * 12 + 
                             ((DateTimeItem)itemFirst).printDateTime.Month - ((DateTimeItem)itemSecond).printDateTime.Month).ToString();
                    } else {
                        ret = (((DateTimeItem)itemFirst).printDateTime.Month - ((DateTimeItem)itemSecond).printDateTime.Month).ToString();
                    }
                } else if (monthSEP.Contains("y")) {
                    ret = (((DateTimeItem)itemFirst).printDateTime.Year - ((DateTimeItem)itemSecond).printDateTime.Year).ToString();
                }
            } else {
                //数値かどうか
                decimal first;
                decimal second;
                // Either operand failing to parse as a decimal gives an empty result.
                if (!decimal.TryParse(firstValue, out first) ||
                    !decimal.TryParse(secondValue, out second))                    
                    return "";
                decimal result = 0;
                try {
                    switch (item.itemBase.mathPro.method) {
                        case MathMethod.Plus: //+
                            result = first + second;
                            break;
                        case MathMethod.Minus: //-
                            result = first - second;
                            break;
                        case MathMethod.Multiply: //X
                            result = first * second;
                            break;
                        case MathMethod.Divide: ///
                            // Division by zero gives an empty result instead of throwing.
                            if (second != 0) {
                                result = first / second;
                            }
                            else {
                                return "";
                            }
                            break;
                        case MathMethod.Mod: //mod 
                            // Mod is only computed for a non-negative first operand and a positive
                            // second operand.
                            if (first < 0 || second <= 0) {
                                return "";
                            }
                            result = first % second;
                            break;
                    }
                } catch {
                    return "";
                }
                // The result is formatted to digitCount decimals, using the item's truncate, round
                // or carry setting.
                string st = MakeDigit(item.itemBase.mathPro.decimalTreament, item.itemBase.mathPro.digitCount, result);
                ret = st;
            }
            return ret;
        }

        /// <summary>
        /// 数値計算の切り捨てなどの処理関数
        /// </summary>
        /// <param name="method"></param>
        /// <param name="digitCount"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        private static string MakeDigit(DecimalTreament method, byte digitCount, decimal result) {
            // Splits the value into its sign, integer part and first five fractional digits. For
            // example, 12.3456789 formats its fraction as 0.345679, and the method passes 12 and
            // 34567 on.
            bool falgMins = result < 0;
            if (falgMins) {
                result = -result;
            }
            string bit = (result % 1).ToString("0.000000");
            if (falgMins) {
                // A negative value is processed as its absolute value and then prefixed with a
                // minus sign. Rounding therefore moves away from zero, so -2.5 rounded gives -3.
                return "-" + MakeDigit(method, (int)digitCount, ((long)result).ToString(), bit.Substring(2, 5));
            } else {
                // For non-negative input, a magnitude beyond the long range returns an empty
                // string instead of overflowing the cast.
                if (result < long.MinValue || result > long.MaxValue) {
                    return "";
                } else {
                    return MakeDigit(method, (int)digitCount, ((long)result).ToString(), bit.Substring(2, 5));
                }
            }
        }

        /// <summary>
        /// Applies truncate, round or carry to an integer string and a fractional digit string,
        /// working on digit text rather than decimal arithmetic. The fraction is first padded to 8
        /// digits, so 34567 becomes 34567000.
        /// </summary>
        private static string MakeDigit(DecimalTreament method, int digitCount, string result, string bit) {

            string ret = "";
            string bitSrc = bit;
            int lessor = bitSrc.Length;
            //ビット数が足りない場合
            for (int i = 0; i < 8 - lessor; i++) {
                bitSrc += "0";
            }
            switch (method) {
                case DecimalTreament.Strip: //切り捨て
                    if (digitCount > 0) {
                        // Truncation keeps the first digitCount fractional digits. For example, 12
                        // with 34567000 and 2 digits gives 12.34.
                        ret = result.ToString() + "." + bitSrc.Substring(0, digitCount);
                    } else {
                        ret = result.ToString();
                    }
                    break;
                case DecimalTreament.Round: //四捨五入
                    if (digitCount > 0) {


                        long rstInt = long.Parse(result);
                        // A leading 1 keeps leading zeros in the fraction when it is handled as a
                        // number. Index digitCount + 1 is therefore the first dropped fractional
                        // digit.
                        long rstInt2 = long.Parse("1" + bitSrc);

                        int bitNum1 = int.Parse(rstInt2.ToString()[digitCount + 1].ToString());
                        // Dividing by 10^(8 - digitCount) keeps the 1 plus digitCount digits. For
                        // example, 134567000 becomes 134 for 2 digits, and a 5 in the next place
                        // makes it 135, so the result is 12.35.
                        long rstInt3 = rstInt2 / Convert.ToInt32(Math.Pow(10, 8 - digitCount));
                        if (bitNum1 > 4) {
                            rstInt3 += 1;
                            string rstString = rstInt3.ToString();
                            // A leading digit above 1 means the increment overflowed the fraction,
                            // for example 199 + 1 = 200. The integer part goes up, and the
                            // fraction becomes 00.
                            if (rstString[0] > '1') {
                                rstInt++;
                            }
                            rstString = rstString.Substring(1);
                            ret = rstInt.ToString() + "." + rstString.ToString();
                        } else {
                            ret = result + "." + bitSrc.Substring(0, digitCount);
                        }
                    } else {
                        // With no decimals, only the first fractional digit decides: 5 or more
                        // rounds the integer up.
                        int cost = int.Parse(bitSrc[0].ToString());
                        long rests = long.Parse(result);
                        if (cost > 4) {
                            rests += 1;
                        }
                        ret = rests.ToString();
                    }
                    break;
                case DecimalTreament.Carry: //切り上げ
                    if (digitCount > 0) {
                        long rstInt = long.Parse(result);
                        long rstInt2 = long.Parse("1" + bitSrc);
                        long rstInt3 = rstInt2 / Convert.ToInt32(Math.Pow(10, 8 - digitCount));
                        // Carry only inspects the single digit after the kept ones. For example,
                        // 12.99500 with 2 digits sees 5, so 199 becomes 200, which gives 13.00.
                        long rstInt4 = bitSrc.Length > digitCount ? long.Parse(bitSrc[digitCount].ToString()) : 0L;
                        if (rstInt4 > 0)
                            rstInt3 += 1;
                        string rstString = rstInt3.ToString();
                        if (rstString[0] > '1') {
                            rstInt++;
                        }
                        rstString = rstString.Substring(1);
                        ret = rstInt.ToString() + "." + rstString.ToString();
                    } else {
                        // With no decimals, any non-zero first fractional digit raises the integer
                        // by one.
                        long cost = long.Parse(bitSrc[0].ToString());
                        if (cost > 0) {
                            result = (long.Parse(result) + 1).ToString();
                        }
                        ret = result.ToString();
                    }
                    break;
            }
            return ret;
        }

        /// <summary>
        /// 数値を整形する
        /// </summary>
        /// <param name="price"></param>
        /// <param name="dgt"></param>
        /// <param name="digitpricebit"></param>
        /// <param name="rst"></param>
        private static decimal MakeDecimal(PriceItem price, DecimalTreament dgt, int digitpricebit, decimal rst) {
            // Rounds a computed price according to the item's decimal places and digitpricebit. An
            // item with no decimal places, or the static makeDecimalNormal flag, forces a
            // whole-number result.
            if ((price.item.decimalBit <= 0) || makeDecimalNormal) {//整数まで
                switch (digitpricebit) {
                    case 0: //1円まで
                        switch (dgt) {
                            case DecimalTreament.Carry: //切り上げ
                                // Carry runs in three passes, to 2, 1 and 0 decimals. For example,
                                // 909.090 becomes 909.09 and then 909.1, because the 9 carries,
                                // and then 910.
                                rst = decimal.Parse(MakeDigit(dgt, 2, rst));
                                rst = decimal.Parse(MakeDigit(dgt, 1, rst));
                                rst = decimal.Parse(MakeDigit(dgt, 0, rst));
                                break;
                            case DecimalTreament.Strip: //切り捨て
                                rst = decimal.Parse(MakeDigit(dgt, 0, rst));
                                break;
                            case DecimalTreament.Round: //四捨五入
                                rst = decimal.Parse(MakeDigit(dgt, 0, rst));
                                break;
                        }
                        break;
                    case 1: //10円まで
                        // This case makes a single pass to a whole number with the configured
                        // method.
                        rst = decimal.Parse(MakeDigit(dgt, 0, rst));
                        break;
                    case 2: //100円まで
                        // This case makes two passes, to 1 decimal and then to 0 decimals, with
                        // the configured method.
                        rst = decimal.Parse(MakeDigit(dgt, 1, rst));
                        rst = decimal.Parse(MakeDigit(dgt, 0, rst));
                        break;
                }
            } else if (price.item.decimalBit == 1) { //小数点1位
                // With one decimal place, the value is always rounded half up, whatever the
                // configured method.
                rst = decimal.Parse(MakeDigit(DecimalTreament.Round, 1, rst));
            } else { //小数点2位
                if (digitpricebit == 0 && dgt == DecimalTreament.Carry) { //1円まで
                    // The expression reads the thousandths of the fraction. A fraction below 0.010
                    // carries to 2 decimals, so 12.004 becomes 12.01; anything else rounds, so
                    // 12.345 becomes 12.35.
                    if ((int)(rst * 1000) % 1000 < 10) { //１桁だけ残る場合
                        rst = decimal.Parse(MakeDigit(dgt, 2, rst));
                    } else {
                        rst = decimal.Parse(MakeDigit(DecimalTreament.Round, 2, rst));
                    }
                } else {
                    rst = decimal.Parse(MakeDigit(DecimalTreament.Round, 2, rst));
                }
            }
            return rst;
        }

        /// <summary>
        /// リンクデータを取得
        /// </summary>
        /// <param name="item"></param>
        /// <param name="presetData"></param>
        /// <param name="tmg"></param>
        /// <returns></returns>
        private string GetItemLinkData(LayoutItemBase item, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et) {
            // Takes the parent item's value and slices it by link type: left offset and length,
            // right offset and length, or the text after a parenthesised number.
            LayoutItemBase itemParent = items[item.itemBase.link.parentItemKey];
            if (itemParent == null) return "";
            string target = GetItemData(itemParent, presetData, tmg, et, true, false, null,false);
            DiscountItem di = itemParent as DiscountItem;
            if (di != null) {
                if (di.item.type == DiscountItemType.Barcode) {
                    // A barcode-type discount parent is sliced from its output barcode text
                    // instead of the plain value.
                    target = GetDiscountOutBarcodText(itemParent, presetData, tmg, true, et);
                }
            }
            bool isDateEmpty = false;
            // An empty parent clears this item's width check. A date parent renders its empty
            // form, which is returned whole at the end, and a barcode parent falls back to its
            // default text; any other parent gives an empty string.
            if (target == "") {
                item.isCheckPrintWidth = false;
                DateTimeItem di2 = itemParent as DateTimeItem;
                if (di2 != null) {
                    itemParent.inputData = target;
                    target = di2.MakeItemString(et, true);
                    isDateEmpty = true;
                } else {
                    BarcodeItem bi3 = itemParent as BarcodeItem;
                    if (bi3 != null) {
                        target = itemParent.defaultText;
                    } else {
                        item.isFromDateTimeEmpty = false;
                        return "";
                    }
                }
            }
            string hri = target;
            // Barcode and barcode discount parents convert the text through GetHriData before
            // slicing.
            if (hri != null && hri != "") {
                if (di != null) {
                    if (di.item.type == DiscountItemType.Barcode) {
                        hri = di.outBarcode.GetHriData(hri, et);
                    }
                }
                BarcodeItem bi = itemParent as BarcodeItem;
                if (bi != null) {
                    hri = bi.GetHriData(hri, et);
                }
            }
            target = hri;
            string ret = "";
            // nn is the length in the encoding's units, so offsets and lengths below count those
            // units rather than characters.
            int nn = et.GetLength(target);
            ItemLinkType lt = item.GetLinkType();
            switch (lt) {
                case ItemLinkType.Left:
                    // Left slicing takes up to the print length, reduced by 3 when the price has
                    // the R suffix, or a smaller positive exDataLen. For example, ABCDEFG with
                    // offset 2 and printLen 3 gives AB and ABCDE as prefixes, and the difference
                    // is CDE.
                    int offset = item.GetOffset();
                    if (nn <= offset) return "";
                    int len = item.itemBase.printLen;
                    PriceItem priceLeft = item as PriceItem;
                    if (priceLeft != null) {
                        if (priceLeft.IsPrintLenAddR()) {
                            len -= 3; //Rが付くので引く
                        }
                    }
                    if (item.GetType() != typeof(DateTimeItem)) {
                        if (nn > len) {
                            nn = len;
                        }
                    }
                    if (item.itemBase.exDataLen < len && item.itemBase.exDataLen > 0) {
                        nn = item.itemBase.exDataLen;
                    }
                    string offsetString = et.SubString(target, offset);
                    string subString = et.SubString(target, offset + nn);
                    ret = subString.Substring(offsetString.Length);
                    break;
                case ItemLinkType.Right:
                    // The offset counts from the right end. For example, ABCDEFG with offset 2
                    // keeps the first 5 units, ABCDE, and printLen 3 then takes its last 3, CDE.
                    ushort offset2 = (ushort)(item.GetOffset() + 1);//+1は仕様による
                    if (offset2 <= 0 || nn - offset2 < 0) return "";
                    int offset2b = nn;
                    int len2 = item.itemBase.printLen;
                    PriceItem priceRight = item as PriceItem;
                    if (priceRight != null) {
                        if (priceRight.IsPrintLenAddR()) {
                            len2 -= 3; //Rが付くので引く
                        }
                    }
                    if (item.GetType() != typeof(DateTimeItem)) {
                        if (nn > len2) {
                            nn = len2;
                        }
                    } else {
                        // For a date target, the kept length is the adjust length or the input
                        // data length instead of printLen.
                        DateTimeItem di2 = item as DateTimeItem;
                        if (di2.item.isAdjust) {
                            nn = di2.item.adjustLength;
                        } else if (di2.item.isInputDateTimeData) {
                            nn = di2.GetInputDataLen();
                        }
                    }
                    if (item.itemBase.exDataLen < len2 && item.itemBase.exDataLen > 0) {
                        nn = item.itemBase.exDataLen;
                    }
                    string rs = et.SubString(target, offset2b - offset2 + 1);
                    if (et.GetLength(rs) <= nn) {
                        ret = rs;
                    } else {
                        string rs2 = et.SubString(rs, et.GetLength(rs) - nn);
                        ret = rs.Substring(rs2.Length);
                    }
                    break;
                case ItemLinkType.AI:
                    int ai = item.GetAI();
                    string hsp = target;
                    // Looks for a parenthesised number equal to GetAI(); 01 parses as 1. Text
                    // after the match, or the whole target when nothing matches, is cut at the
                    // next opening parenthesis. For example, (01)123(10)AB with 10 gives AB.
                    for (int n = 0; n < target.Length; n++) {
                        string rests = target.Substring(n);
                        if (rests.Length > 0) {
                            if (rests[0] == '(') {
                                int pr = rests.IndexOf(')');
                                if (pr >= 0) {
                                    string restss = rests.Substring(1, pr - 1);
                                    int nout;
                                    if (int.TryParse(restss, out nout)) {
                                        if (ai == nout) {
                                            if (rests.Length > pr) {
                                                hsp = rests.Substring(pr + 1);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    int rp2 = hsp.IndexOf('(');
                    if (rp2 >= 0) {
                        hsp = hsp.Substring(0, rp2);
                    }
                    if (item.GetType() == typeof(DateTimeItem)) {
                        ret = hsp;
                    } else {
                        // A non-date value is limited to printLen through et.SubString. A date
                        // keeps the full segment.
                        ret = et.SubString(hsp, 0, item.itemBase.printLen);
                    }
                    break;

            }
            // For an empty date parent, the rendered date replaces the slice. isFromDateTimeEmpty
            // then tells GetItemDataEx to skip its printLen truncation.
            if (isDateEmpty) {
                ret = target;
                item.isFromDateTimeEmpty = true;
            } else {
                item.isFromDateTimeEmpty = false;
            }
            return ret;
        }
    }
}
