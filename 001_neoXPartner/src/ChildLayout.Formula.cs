/*
 * Evaluates the condition formulas attached to layout items and turns the outcome into a text
 * value, and also manages which item groups are marked active. GetItemFormulaData parses a formula
 * and evaluates each condition: the left side becomes a string, and the right side becomes either
 * a string that CompareFormulaData checks or a direct true/false test such as length, leap year or
 * CheckNonpluText. The conditions are folded left to right into one boolean, and the true or false
 * branch then picks the returned text. Item values are fetched through GetItemData and cached per
 * item id in checkDic[checkDicIndex]. The Actived methods read and set isActived flags on the
 * shared groups list, and ClearActived resets them before SetActived marks new ones.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace neoXPartner
{
    public partial class ChildLayout : IDisposable, IUndoWrite, IWriteTail
    {
        /// <summary>
        /// Returns the text chosen by the true or false branch of the formula, and reports through
        /// resultB whether the combined condition held. It returns "" when the formula does not
        /// parse, when the chosen branch is missing, when a result item is not found, or when any
        /// step throws. resultB starts as true, so a formula that does not parse, or one that has
        /// no conditions, reports true. If an exception occurs, resultB keeps whatever value it had
        /// reached at that point.
        /// </summary>
        public string GetItemFormulaData(string formula, Dictionary<string, string> presetData, TableManager tmg, EncodeTransfer et, bool? isFormulaInput, out bool resultB)
        {
            // With no conditions the loop never runs, so resultB stays true and the rstTrue branch
            // is used.
            resultB = true;

            string rst = "";



            try
            {
                // Parsing needs the preset group and number ring managers from the top-level owner
                // and this layout for item lookups; a null result ends evaluation with "" and
                // resultB true.
                Formula f = Formula.FromFormulaString(formula, owner.owner.owner.presetGroupManager, owner.owner.owner.comNumberRingManager, this);

                if (f == null) return rst;

                // Each condition item is evaluated on its own, then merged into resultB by its
                // link type at the bottom of the loop.
                for (int i = 0; i < f.items.Count; i++)
                {
                    // tmpData holds the left-side value and tmpResult the outcome of this
                    // condition; tmpResult starts true, so a right-side case that sets neither
                    // tmpResult nor tmpRst counts as satisfied.
                    string tmpData = "";
                    bool tmpResult = true;
                    // bPrinterOp stays true while no value has been found for the left side, and
                    // it decides whether the option table is used as a fallback.
                    bool bPrinterOp = false;
                    // canResize is cleared only when the left side renders a DateTimeItem for
                    // printing; the leap-year test then reads the rendered string instead of
                    // fetching input again.
                    bool canResize = true;
                    // tmpTimeType is set only by the DateTime left side, as "T" plus the
                    // upper-cased format, and the leap-year test reads it when the left side is
                    // not an item.
                    string tmpTimeType = "";
                    string tmpRst = null;
                    // nLog keeps the layout item that supplied the left value, if any; the
                    // leap-year and NONPLU tests inspect its type.
                    LayoutItemBase nLog = null;

                    switch (f.items[i].leftType)
                    {
                        // Code 029 always yields the tax rate as a whole percentage. Codes 161 and
                        // 162 yield the second and third rates only when the owner uses tax rates,
                        // and otherwise fall through to the option lookup.
                        case FormulaItemLeftTypeEnum.PrinterSetting:
                            #region 打印机設定
                            bPrinterOp = true;
                            if (f.items[i].leftValue == "029")
                            {
                                // Convert.ToInt32 rounds the scaled rate: a taxRate of 0.08 gives
                                // 8.000000000000002, which becomes "8".
                                tmpData = Convert.ToInt32(owner.owner.owner.commData.taxRate * 100).ToString();
                                bPrinterOp = false;
                            }
                            if (f.items[i].leftValue == "161")
                            {
                                if (owner.IsUseTaxRate())
                                {
                                    tmpData = Convert.ToInt32(owner.owner.owner.commData.taxRate1 * 100).ToString();
                                    bPrinterOp = false;
                                }
                            }
                            if (f.items[i].leftValue == "162")
                            {
                                if (owner.IsUseTaxRate())
                                {
                                    tmpData = Convert.ToInt32(owner.owner.owner.commData.taxRate2 * 100).ToString();
                                    bPrinterOp = false;
                                } 
                            }

                            // Any code not resolved above is looked up in the formula option table
                            // under leftValueEx followed by leftValue; if no option exists,
                            // tmpData stays "".
                            if (bPrinterOp)
                            {
                                FormulaOption fo = owner.owner.owner.setting.formulaOpManager.GetOption(f.items[i].leftValueEx + f.items[i].leftValue, true);

                                if (fo != null)
                                {
                                    tmpData = fo.value;
                                    bPrinterOp = false;
                                }
                            }
                            #endregion
                            break;
                        // Printer info codes are resolved from the preset data or the layout
                        // header first; the option table, keyed by "H" plus the code, is used only
                        // if none of those applied.
                        case FormulaItemLeftTypeEnum.PrinterInfo:
                            bPrinterOp = true;
                            if (f.items[i].leftValue == "007")
                            {
                                        // Code 007 yields the PresetNo entry only if presetData
                                        // has one; otherwise the option lookup below is tried.
                                        if (presetData.ContainsKey("PresetNo"))
                                        {
                                            tmpData = presetData["PresetNo"];
                                            bPrinterOp = false;
                                        }
                            }

                            if (f.items[i].leftValue == "003")
                            {
                                tmpData = owner.header.caption;
                                bPrinterOp = false;
                            } 

                            if (f.items[i].leftValue == "011")
                            {
                                // Code 011 reads the preset group id from presetData without
                                // padding, unlike the result branch further down, which pads it to
                                // three digits.
                                if (presetData.ContainsKey("____PresetGroupId____"))
                                {
                                    tmpData = presetData["____PresetGroupId____"];
                                    bPrinterOp = false;
                                }
                            }

                            if (bPrinterOp)
                            {
                                FormulaOption fo = owner.owner.owner.setting.formulaOpManager.GetOption("H" + f.items[i].leftValue, true);

                                if (fo != null)
                                {
                                    tmpData = fo.value;
                                    bPrinterOp = false;
                                }
                            }
                            break;
                        case FormulaItemLeftTypeEnum.DateTime:
                            // Upper-case Y and D become y and d, and h becomes H, before .NET
                            // formatting, so "YYYY/MM/DD hh:mm" formats as "yyyy/MM/dd HH:mm" with
                            // a 24-hour clock.
                            tmpData = DateTime.Now.ToString(f.items[i].leftValue.Replace("Y", "y").Replace("D", "d").Replace("h", "H"));
                            // For "yyyy/mm/dd" this stores "TYYYY/MM/DD"; the leap-year test
                            // checks for "T" followed by "YYYY" here.
                            tmpTimeType = "T" + f.items[i].leftValue.ToUpper();
                            break;
                        // The left side is an item's input value, taken from checkDic when cached;
                        // otherwise it comes from GetItemData and is stored under the item id for
                        // later lookups.
                        case FormulaItemLeftTypeEnum.ItemInputData:
                            LayoutItemBase tmpLog = items[f.items[i].leftValue];

                            string nData = null;

                                // checkDic is optional; when it is null, every lookup calls
                                // GetItemData again.
                                if (checkDic != null)
                                {
                                    if (checkDic[checkDicIndex].ContainsKey(tmpLog.itemBase.id))
                                    {
                                        nData = checkDic[checkDicIndex][tmpLog.itemBase.id];
                                    }
                                }

                                if (nData == null)
                                {
                                    nData = GetItemData(tmpLog, presetData, tmg, et, true, true, null, false);

                                    if (checkDic != null)
                                    {
                                        checkDic[checkDicIndex][tmpLog.itemBase.id] = nData;
                                    }
                                }

                            // For a tax-including or tax-excluding price whose linked input-price
                            // item cannot be found, and which is flagged to take another price as
                            // input, inputTaxString replaces the fetched value.
                            if (tmpLog is PriceItem)
                            {
                                PriceItem tmpLog2 = tmpLog as PriceItem;

                                if (tmpLog2.item.tax.type == PriceType.IncludeTax || tmpLog2.item.tax.type == PriceType.WithoutTax)
                                {
                                    if (items[tmpLog2.item.tax.inputPriceId] == null && tmpLog2.item.tax.isInputOtherPrice)
                                    {
                                        nData = inputTaxString;
                                    }
                                }
                            }

                            // For a date-only DateTimeItem that takes input data, the fetched
                            // value is written back into the item's inputData, so the item keeps
                            // that value after evaluation.
                            DateTimeItem tmpLog5 = tmpLog as DateTimeItem;

                            if (tmpLog5 != null)
                            {
                                if (tmpLog5.item.timeType == TimeType.Date)
                                {
                                    if (tmpLog5.item.isInputDateTimeData)
                                    {
                                        tmpLog5.inputData = nData;
                                    }
                                }
                            }

                            nLog = tmpLog;
                            tmpData = nData;
                            break;
                        // The left side is the item's printed form: the raw value (cached the same
                        // way as input data) is loaded into inputData and then rendered by the
                        // item's own formatter.
                        case FormulaItemLeftTypeEnum.ItemPrintData:
                            LayoutItemBase tmpLog3 = items[f.items[i].leftValue];

                            string nData2 = null;

                                if (checkDic != null)
                                {
                                    if (checkDic[checkDicIndex].ContainsKey(tmpLog3.itemBase.id))
                                    {
                                        nData2 = checkDic[checkDicIndex][tmpLog3.itemBase.id];
                                    }
                                }

                                if (nData2 == null)
                                {
                                    nData2 = GetItemData(tmpLog3, presetData, tmg, et, true, false, null, false);

                                    if (checkDic != null)
                                    {
                                        checkDic[checkDicIndex][tmpLog3.itemBase.id] = nData2;
                                    }
                                }

                            // Date and time items use the string returned by MakeItemString, and
                            // the leap-year test then reuses that rendering instead of fetching
                            // input.
                            if (tmpLog3 is DateTimeItem)
                            {
                                tmpLog3.inputData = nData2;
                                nData2 = ((DateTimeItem)tmpLog3).MakeItemString(et, true);

                                canResize = false;
                            } 

                            // Price and counter items are rendered by MakeItemString, and the text
                            // is read back from printText.
                            PriceItem tmpLog4 = tmpLog3 as PriceItem;
                            if (tmpLog4 != null)
                            {
                                tmpLog3.inputData = nData2;
                                tmpLog4.MakeItemString(et);
                                nData2 = tmpLog3.printText;
                            }

                            CounterItem tmpLog6 = tmpLog3 as CounterItem;
                            if (tmpLog6 != null)
                            {
                                tmpLog3.inputData = nData2;
                                tmpLog6.MakeItemString(et);
                                nData2 = tmpLog3.printText;
                            }

                            nLog = tmpLog3;
                            tmpData = nData2;
                            break;
                    }

                    switch (f.items[i].rightType)
                    {
                        // Compares the length of the left value, as measured by et.GetLength, with
                        // the integer in rightValueEx. For example, "ABC" with rightValueEx "5"
                        // and method Less is true if GetLength returns 3. A non-numeric
                        // rightValueEx makes int.Parse throw, and the method then returns "".
                        case FormulaItemRightTypeEnum.Special_DataLen:
                            int tmpLen = et.GetLength(tmpData);
                            int tmpLen2 = int.Parse(f.items[i].rightValueEx);

                            switch (f.items[i].method)
                            {
                                case FormulaMethodEnum.Equal:
                                    tmpResult = (tmpLen == tmpLen2);
                                    break;
                                case FormulaMethodEnum.NotEqual:
                                    tmpResult = (tmpLen != tmpLen2);
                                    break;
                                case FormulaMethodEnum.More:
                                    tmpResult = (tmpLen > tmpLen2);
                                    break;
                                case FormulaMethodEnum.MoreOrEqual:
                                    tmpResult = (tmpLen >= tmpLen2);
                                    break;
                                case FormulaMethodEnum.Less:
                                    tmpResult = (tmpLen < tmpLen2);
                                    break;
                                case FormulaMethodEnum.LessOrEqual:
                                    tmpResult = (tmpLen <= tmpLen2);
                                    break;
                            }
                            break;
                        // Takes a year from the first four characters of a value and tests it for
                        // a leap year. When the left side is not an item, the current year is used
                        // only if the DateTime format began with YYYY. When it is a non-hour
                        // DateTimeItem, input data is fetched again, or the printed form is reused
                        // if the left side was already rendered.
                        case FormulaItemRightTypeEnum.Special_LeapYear:
                            if (nLog == null)
                            {
                                tmpData = "";

                                if (tmpTimeType[0] == 'T')
                                {
                                    if (tmpTimeType.Length >= 5)
                                    {
                                        string tmpStr = tmpTimeType.Substring(1, 4);
                                        if (tmpStr == "YYYY")
                                        {
                                            tmpData = DateTime.Now.Year.ToString();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (nLog is DateTimeItem)
                                {
                                    DateTimeItem tmpLog7 = nLog as DateTimeItem;
                                    // Hour-type items are skipped, so tmpData keeps the left
                                    // value.
                                    if (tmpLog7.item.timeType != TimeType.Hour)
                                    {
                                        if (canResize)
                                        {
                                            if (tmpLog7.item.isInputDateTimeData)
                                            {
                                                tmpLog7.inputData = GetItemData(tmpLog7, presetData, tmg, et, true, false, null, false);
                                                tmpData = tmpLog7.inputData;
                                            }
                                        }
                                        else
                                        {
                                            tmpData = tmpLog7.MakeItemString(et, true);
                                        }
                                    }
                                }
                            }
                             
                            // "2024/02/29" gives the year 2024, which is a leap year, so Equal
                            // yields true and NotEqual yields false. Any method other than Equal
                            // or NotEqual yields false. A value shorter than four characters, or
                            // one whose first four characters are not an integer, leaves tmpResult
                            // at its initial true.
                            if (tmpData.Length >= 4)
                            {
                                string tmpDataStr = tmpData.Substring(0, 4);

                                int tmpYear;
                                if (int.TryParse(tmpDataStr, out tmpYear))
                                {
                                    tmpResult = ((DateTimeItem.IsLeapYear(tmpYear) && f.items[i].method == FormulaMethodEnum.Equal) || (!DateTimeItem.IsLeapYear(tmpYear) && f.items[i].method == FormulaMethodEnum.NotEqual));
                                }
                            }
                            break;
                        // Tests whether the left item holds a code accepted by CheckNonpluText.
                        // Equal is true on a match, and NotEqual is true when there is none. Left
                        // items other than text items, and barcodes other than CODE39 or EAN8,
                        // leave tmpResult unchanged.
                        case FormulaItemRightTypeEnum.Special_NONPLU:
                            // A text item's input value is fetched directly through GetItemData,
                            // bypassing checkDic.
                            if (nLog is TextItem)
                            {
                                string tmpData1 = GetItemData(nLog, presetData, tmg, et, true, false, null, false);

                                if (CheckNonpluText(tmpData1, et))
                                {
                                    if (f.items[i].method == FormulaMethodEnum.Equal)
                                    {
                                        tmpResult = true;
                                    }
                                    else
                                    {
                                        tmpResult = false;
                                    }
                                }
                                else
                                {
                                    tmpResult = (f.items[i].method == FormulaMethodEnum.NotEqual);
                                }
                            }
                            if (nLog is BarcodeItem)
                            {
                                BarcodeItem tmpLog2 = nLog as BarcodeItem;
                                // A CODE39 or EAN8 barcode already flagged as nonplu counts as a
                                // match without reading its text; otherwise its data is checked
                                // the same way as a text item's.
                                if (tmpLog2.item.barType == BarcodeType.CODE39 || tmpLog2.item.barType == BarcodeType.EAN8)
                                {
                                    if (tmpLog2.item.barcode.isNonplu)
                                    {
                                        if (f.items[i].method == FormulaMethodEnum.Equal)
                                        {
                                            tmpResult = true;
                                        }
                                        else
                                        {
                                            tmpResult = false;
                                        }
                                    }
                                    else
                                    {
                                        string tmpData1 = GetItemData(nLog, presetData, tmg, et, true, false, null, false);

                                        if (CheckNonpluText(tmpData1, et))
                                        {
                                            if (f.items[i].method == FormulaMethodEnum.Equal)
                                            {
                                                tmpResult = true;
                                            }
                                            else
                                            {
                                                tmpResult = false;
                                            }
                                        }
                                        else
                                        {
                                            tmpResult = (f.items[i].method == FormulaMethodEnum.NotEqual);
                                        }
                                    }
                                }
                            }
                            break;
                        case FormulaItemRightTypeEnum.Special_PresetLastTime:
                            break;
                        case FormulaItemRightTypeEnum.Special_ComNumberRingLastTime:
                            break;
                        // rightValue is normalized through int, so "007" becomes "7"; because
                        // CompareFormulaData compares digit-only strings numerically, "007" on the
                        // left still equals it. A non-integer rightValue leaves tmpRst null and
                        // the condition true.
                        case FormulaItemRightTypeEnum.Special_PresetGroup:
                            if (int.TryParse(f.items[i].rightValue, out int nPg))
                            {
                                tmpRst = nPg.ToString();
                            }
                            break;
                        case FormulaItemRightTypeEnum.Special_Custom:

                            break;
                        // Same fetch, cache and tax-string substitution as the ItemInputData left
                        // side, but the result becomes the right-hand operand tmpRst.
                        case FormulaItemRightTypeEnum.ItemInputData:
                            LayoutItemBase tmpLog4 = items[f.items[i].rightValue];

                            string nData3 = null;

                            if (checkDic != null)
                            {
                                if (checkDic[checkDicIndex].ContainsKey(tmpLog4.itemBase.id))
                                {
                                    nData3 = checkDic[checkDicIndex][tmpLog4.itemBase.id];
                                }
                            }

                            if (nData3 == null)
                            {
                                nData3 = GetItemData(tmpLog4, presetData, tmg, et, true, true, null, false);

                                if (checkDic != null)
                                {
                                    checkDic[checkDicIndex][tmpLog4.itemBase.id] = nData3;
                                }
                            }

                            if (tmpLog4 is PriceItem)
                            {
                                PriceItem tmpLog5 = tmpLog4 as PriceItem;

                                if (tmpLog5.item.tax.type == PriceType.IncludeTax || tmpLog5.item.tax.type == PriceType.WithoutTax)
                                {
                                    if (items[tmpLog5.item.tax.inputPriceId] == null && tmpLog5.item.tax.isInputOtherPrice)
                                    {
                                        nData3 = inputTaxString;
                                    }
                                }
                            }

                            tmpRst = nData3;
                            break;
                        // Same rendering as the ItemPrintData left side, except that canResize is
                        // not touched, because only the left side drives the leap-year path.
                        case FormulaItemRightTypeEnum.ItemPrintData:
                            LayoutItemBase tmpLog9 = items[f.items[i].rightValue];

                            string nData4 = null;

                                if (checkDic != null)
                                {
                                    if (checkDic[checkDicIndex].ContainsKey(tmpLog9.itemBase.id))
                                    {
                                        nData4 = checkDic[checkDicIndex][tmpLog9.itemBase.id];
                                    }
                                }

                                if (nData4 == null)
                                {
                                    nData4 = GetItemData(tmpLog9, presetData, tmg, et, true, false, null, false);

                                    if (checkDic != null)
                                    {
                                        checkDic[checkDicIndex][tmpLog9.itemBase.id] = nData4;
                                    }
                                }

                            if (tmpLog9 is DateTimeItem)
                            {
                                tmpLog9.inputData = nData4;
                                nData4 = ((DateTimeItem)tmpLog9).MakeItemString(et, true);
                            }

                            PriceItem tmpLog10 = tmpLog9 as PriceItem;
                            if (tmpLog10 != null)
                            {
                                tmpLog9.inputData = nData4;
                                tmpLog10.MakeItemString(et);
                                nData4 = tmpLog9.printText;
                            }

                            CounterItem tmpLog12 = tmpLog9 as CounterItem;
                            if (tmpLog12 != null)
                            {
                                tmpLog9.inputData = nData4;
                                tmpLog12.MakeItemString(et);
                                nData4 = tmpLog9.printText;
                            }

                            tmpRst = nData4;
                            break;
                        // A literal right side is used exactly as written in the formula.
                        case FormulaItemRightTypeEnum.Custom:
                            tmpRst = f.items[i].rightValue;
                            break;
                    }


                    // Only right sides that produced a comparison operand reach here. The formula
                    // method is converted into an operator string such as "==" through
                    // Formula.methodStringDic.
                    if (tmpRst != null)
                    {
                        tmpResult = CompareFormulaData(tmpData, tmpRst, Formula.methodStringDic[f.items[i].method]);
                    }

                    // Links are applied strictly left to right with no precedence. A None link
                    // overwrites the running value: for conditions true (None), false (And) and
                    // true (Or), the result is (true & false) | true = true.
                    switch (f.items[i].link)
                    {
                        case FormulaItemLinkEnum.None:
                            resultB = tmpResult;
                            break;
                        case FormulaItemLinkEnum.And:
                            resultB = (resultB & tmpResult);
                            break;
                        case FormulaItemLinkEnum.Or:
                            resultB = (resultB | tmpResult);
                            break;
                    }
                }



                FormulaResult fr = null;

                // The combined result selects rstTrue or rstFalse, and the two branches below
                // resolve values the same way.
                if (resultB)
                {
                    fr = f.rstTrue;

                    if (fr != null)
                    {
                        switch (fr.type)
                        {
                            case FormulaResultTypeEnum.Custom:
                                rst = fr.value;
                                break;
                            case FormulaResultTypeEnum.DateTime:
                                // Uses the same letter mapping as the DateTime left side, so
                                // "YYYYMMDD" prints the current date, for example "20240229".
                                rst = DateTime.Now.ToString(fr.value.Replace("Y", "y").Replace("D", "d").Replace("h", "H"));
                                break;
                            case FormulaResultTypeEnum.PrinterInfo:
                                // In a result, code 007 is always the literal "0" rather than the
                                // preset number used on the left side.
                                if (fr.value == "007")
                                {
                                    rst = "0";
                                }
                                else if (fr.value == "003")
                                {
                                    rst = owner.header.caption;
                                }
                                else if (fr.value == "011")
                                {
                                    if (presetData.ContainsKey("____PresetGroupId____"))
                                    {
                                        rst = presetData["____PresetGroupId____"];

                                        // The group id is left-padded with zeros to three
                                        // characters: "7" becomes "007", while "1234" is returned
                                        // unchanged. If presetData has no group id, rst stays "".
                                        if (rst.Length < 3)
                                        {
                                            rst = new string('0', 3 - rst.Length) + rst;
                                        }
                                    }
                                }
                                else
                                {
                                    // Other printer info codes come from the option table under
                                    // "H" plus the code; if no option exists, the result is "".
                                    FormulaOption fo = owner.owner.owner.setting.formulaOpManager.GetOption("H" + fr.value, true);

                                    if (fo != null)
                                    {
                                        rst = fo.value;
                                    }
                                }
                                break;
                            case FormulaResultTypeEnum.ItemInputData:
                                // An item id that does not resolve ends the whole evaluation with
                                // "", whatever resultB is.
                                LayoutItemBase tmpLog = items[fr.value];
                                if (tmpLog == null)
                                {
                                    return "";
                                }
                                string nData = null;

                                    if (checkDic != null)
                                    {
                                        if (checkDic[checkDicIndex].ContainsKey(tmpLog.itemBase.id))
                                        {
                                            nData = checkDic[checkDicIndex][tmpLog.itemBase.id];
                                        }
                                    }

                                    if (nData == null)
                                    {
                                        nData = GetItemData(tmpLog, presetData, tmg, et, true, true, null, false);

                                        if (checkDic != null)
                                        {
                                            checkDic[checkDicIndex][tmpLog.itemBase.id] = nData;
                                        }
                                    }

                                if (tmpLog is PriceItem)
                                {
                                    PriceItem tmpLog2 = tmpLog as PriceItem;

                                    if (tmpLog2.item.tax.type == PriceType.IncludeTax || tmpLog2.item.tax.type == PriceType.WithoutTax)
                                    {
                                        if (items[tmpLog2.item.tax.inputPriceId] == null && tmpLog2.item.tax.isInputOtherPrice)
                                        {
                                            nData = inputTaxString;
                                        }
                                    }
                                }

                                rst = nData;
                                break;
                            // Unlike the condition side, price and counter items here return the
                            // string from MakeItemString directly, and the counter check runs
                            // before the price check.
                            case FormulaResultTypeEnum.ItemPrintData:
                                LayoutItemBase tmpLog3 = items[fr.value];

                                if (tmpLog3 == null)
                                {
                                    return "";
                                }
                                string nData2 = null;

                                    if (checkDic != null)
                                    {
                                        if (checkDic[checkDicIndex].ContainsKey(tmpLog3.itemBase.id))
                                        {
                                            nData2 = checkDic[checkDicIndex][tmpLog3.itemBase.id];
                                        }
                                    }

                                    if (nData2 == null)
                                    {
                                        nData2 = GetItemData(tmpLog3, presetData, tmg, et, true, false, null, false);

                                        if (checkDic != null)
                                        {
                                            checkDic[checkDicIndex][tmpLog3.itemBase.id] = nData2;
                                        }
                                    }

                                if (tmpLog3 is DateTimeItem)
                                {
                                    tmpLog3.inputData = nData2;
                                    nData2 = ((DateTimeItem)tmpLog3).MakeItemString(et, true);
                                }

                                CounterItem tmpLog6 = tmpLog3 as CounterItem;
                                if (tmpLog6 != null)
                                {
                                    tmpLog3.inputData = nData2;
                                    nData2 = tmpLog6.MakeItemString(et);
                                }

                                if (tmpLog3 is PriceItem)
                                {
                                    tmpLog3.inputData = nData2;
                                    nData2 = ((PriceItem)tmpLog3).MakeItemString(et);
                                }

                                rst = nData2;
                                break;
                        }
                    }
                }
                else
                {
                    // The false branch mirrors the true branch case for case, so any change to how
                    // one result type is resolved has to be made in both.
                    fr = f.rstFalse;
                    if (fr != null)
                    {
                        switch (fr.type)
                        {
                            case FormulaResultTypeEnum.Custom:
                                rst = fr.value;
                                break;
                            case FormulaResultTypeEnum.DateTime:
                                rst = DateTime.Now.ToString(fr.value.Replace("Y", "y").Replace("D", "d").Replace("h", "H"));
                                break;
                            case FormulaResultTypeEnum.PrinterInfo:
                                if (fr.value == "007")
                                {
                                    rst = "0";
                                }
                                else if (fr.value == "003")
                                {
                                    rst = owner.header.caption;
                                }
                                else if (fr.value == "011")
                                {
                                    if (presetData.ContainsKey("____PresetGroupId____"))
                                    {
                                        rst = presetData["____PresetGroupId____"];

                                        if (rst.Length < 3)
                                        {
                                            rst = new string('0', 3 - rst.Length) + rst;
                                        }
                                    }
                                }
                                else
                                {
                                    FormulaOption fo = owner.owner.owner.setting.formulaOpManager.GetOption("H" + fr.value, true);

                                    if (fo != null)
                                    {
                                        rst = fo.value;
                                    }
                                }
                                break;
                            case FormulaResultTypeEnum.ItemInputData:
                                LayoutItemBase tmpLog = items[fr.value];

                                if (tmpLog == null)
                                {
                                    return "";
                                }
                                string nData = null;

                                    if (checkDic != null)
                                    {
                                        if (checkDic[checkDicIndex].ContainsKey(tmpLog.itemBase.id))
                                        {
                                            nData = checkDic[checkDicIndex][tmpLog.itemBase.id];
                                        }
                                    }

                                    if (nData == null)
                                    {
                                        nData = GetItemData(tmpLog, presetData, tmg, et, true, true, null, false);

                                        if (checkDic != null)
                                        {
                                            checkDic[checkDicIndex][tmpLog.itemBase.id] = nData;
                                        }
                                    }

                                if (tmpLog is PriceItem)
                                {
                                    PriceItem tmpLog2 = tmpLog as PriceItem;

                                    if (tmpLog2.item.tax.type == PriceType.IncludeTax || tmpLog2.item.tax.type == PriceType.WithoutTax)
                                    {
                                        if (items[tmpLog2.item.tax.inputPriceId] == null && tmpLog2.item.tax.isInputOtherPrice)
                                        {
                                            nData = inputTaxString;
                                        }
                                    }
                                }

                                rst = nData;
                                break;
                            case FormulaResultTypeEnum.ItemPrintData:
                                LayoutItemBase tmpLog3 = items[fr.value];

                                if (tmpLog3 == null)
                                {
                                    return "";
                                }
                                string nData2 = null;

                                    if (checkDic != null)
                                    {
                                        if (checkDic[checkDicIndex].ContainsKey(tmpLog3.itemBase.id))
                                        {
                                            nData2 = checkDic[checkDicIndex][tmpLog3.itemBase.id];
                                        }
                                    }

                                    if (nData2 == null)
                                    {
                                        nData2 = GetItemData(tmpLog3, presetData, tmg, et, true, false, null, false);

                                        if (checkDic != null)
                                        {
                                            checkDic[checkDicIndex][tmpLog3.itemBase.id] = nData2;
                                        }
                                    }

                                if (tmpLog3 is DateTimeItem)
                                {
                                    tmpLog3.inputData = nData2;
                                    nData2 = ((DateTimeItem)tmpLog3).MakeItemString(et, true);
                                }

                                CounterItem tmpLog6 = tmpLog3 as CounterItem;
                                if (tmpLog6 != null)
                                {
                                    tmpLog3.inputData = nData2;
                                    nData2 = tmpLog6.MakeItemString(et);
                                }

                                if (tmpLog3 is PriceItem)
                                {
                                    tmpLog3.inputData = nData2;
                                    nData2 = ((PriceItem)tmpLog3).MakeItemString(et);
                                }

                                rst = nData2;
                                break;
                        }
                    }
                }
                // A missing branch returns "" even though resultB still reports the condition
                // outcome.
                if (fr == null)
                {
                    return "";
                }

                return rst;
            }
            catch (Exception e)
            {
                return "";
            }
        }

        /// <summary>
        /// Compares two strings with an operator string such as "==" or "&lt;=". If both contain
        /// only digits and minus signs and both parse as doubles, they are compared as numbers;
        /// otherwise they are compared as strings. An unknown operator returns true.
        /// </summary>
        private bool CompareFormulaData(string tmpData, string tmpRst, string tmpOp)
        {
            // The pattern matches any character other than a digit or '-', so a decimal point such
            // as "1.5" forces string comparison.
            var tmpRegex = new Regex("[^-0-9]+");

            if (tmpRegex.IsMatch(tmpData) == false && tmpRegex.IsMatch(tmpRst) == false)
            {
                double tmpParseData;
                double tmpParseRst;

                // The empty string passes the character test but fails TryParse, so it falls
                // through to string comparison.
                if (double.TryParse(tmpData, out tmpParseData) && double.TryParse(tmpRst, out tmpParseRst))
                {
                    if (tmpOp == "!=")
                    {
                        // Numeric equality uses a 1e-11 tolerance, so "0010" and "10" are equal,
                        // and "10" > "9" is true numerically where a string comparison would say
                        // false.
                        return (Math.Abs(tmpParseData - tmpParseRst) > 1e-11);
                    }
                    if (tmpOp == "==")
                    {
                        return (Math.Abs(tmpParseData - tmpParseRst) <= 1e-11);
                    }
                    if (tmpOp == ">")
                    {
                        return (tmpParseData > tmpParseRst);
                    }
                    if (tmpOp == ">=")
                    {
                        return (tmpParseData >= tmpParseRst);
                    }
                    if (tmpOp == "<")
                    {
                        return (tmpParseData < tmpParseRst);
                    }
                    if (tmpOp == "<=")
                    {
                        return (tmpParseData <= tmpParseRst);
                    }
                }
            }

            if (tmpOp == "!=")
            {
                return (tmpData != tmpRst);
            }
            else if (tmpOp == "==")
            {
                return (tmpData == tmpRst);
            }
            else if (tmpOp == ">")
            {
                // Fallback comparisons use string.Compare, which is culture-sensitive, so "10"
                // compares as less than "9" here.
                if (string.Compare(tmpData, tmpRst) > 0)
                    return true;
                else
                    return false;
            }
            else if (tmpOp == ">=")
            {
                if (string.Compare(tmpData, tmpRst) >= 0)
                    return true;
                else
                    return false;
            }
            else if (tmpOp == "<")
            {
                if (string.Compare(tmpData, tmpRst) < 0)
                    return true;
                else
                    return false;
            }
            else if (tmpOp == "<=")
            {
                if (string.Compare(tmpData, tmpRst) <= 0)
                    return true;
                else
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Checks whether a code counts as nonplu. An empty string always does. Otherwise the code
        /// must be 8 or 13 characters long by et.GetLength and parse as an unsigned integer.
        /// Eight-character codes are checked against option O034, and thirteen-character codes
        /// against options O031, O032, O033 and O054.
        /// </summary>
        private bool CheckNonpluText(string sl, EncodeTransfer et)
        {
            if (sl == "")
                return true;

            if(et.GetLength(sl) != 8 && et.GetLength(sl) != 13)
                return false;

            ulong sl1;
            if (ulong.TryParse(sl, out sl1)==false)
                return false;

            string[] codeList = new string[]{ "O031", "O032", "O033", "O054" };
            string codeList1 = "O034";
            int tmpIndex;

            // For eight-character codes, any single character in option O034's value is an
            // accepted first digit: with value "24", "20123456" matches.
            if (et.GetLength(sl) == 8)
            {
                FormulaOption tmpFo = null;

                tmpFo = owner.owner.owner.setting.formulaOpManager.GetOption(codeList1, false);

                if (tmpFo != null)
                {
                    if (tmpFo.value.IndexOf(sl[0]) >= 0)
                        return true;
                }
            }
            else
            {
                // For thirteen-character codes, each option value is read as a run of
                // two-character prefixes, and a match counts only at an even index. For example,
                // in "4549" the prefix "45" sits at index 0 and is accepted, while "54" sits at
                // index 1 and is rejected.
                string tmpSl = sl.Substring(0, 2);

                FormulaOption tmpFo = null;

                // The four options are tried in order, and the first that matches returns true;
                // missing options are skipped.
                tmpFo = owner.owner.owner.setting.formulaOpManager.GetOption(codeList[0], false);

                if (tmpFo != null)
                {
                    tmpIndex = tmpFo.value.IndexOf(tmpSl);

                    if (tmpIndex >= 0 && tmpIndex % 2 == 0)
                        return true;
                }

                tmpFo = owner.owner.owner.setting.formulaOpManager.GetOption(codeList[1], false);

                if (tmpFo != null)
                {
                    tmpIndex = tmpFo.value.IndexOf(tmpSl);

                    if (tmpIndex >= 0 && tmpIndex % 2 == 0)
                        return true;
                }

                tmpFo = owner.owner.owner.setting.formulaOpManager.GetOption(codeList[2], false);

                if (tmpFo != null)
                {
                    tmpIndex = tmpFo.value.IndexOf(tmpSl);

                    if (tmpIndex >= 0 && tmpIndex % 2 == 0)
                        return true;
                }

                tmpFo = owner.owner.owner.setting.formulaOpManager.GetOption(codeList[3], false);

                if (tmpFo != null)
                {
                    tmpIndex = tmpFo.value.IndexOf(tmpSl);

                    if (tmpIndex >= 0 && tmpIndex % 2 == 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Produces a sample value for a numbered text item. It returns the start number of the
        /// item's shared number ring if one is set; otherwise it returns the digits 1 up to
        /// printLen run together, so printLen 3 gives "123" and printLen 12 gives
        /// "123456789101112". It returns "" if the item is not a text item or no ring has a
        /// matching id.
        /// </summary>
        private string GetItemPrinterData(LayoutItemBase item)
        {
            string rst = "";
            TextItem numberText;
            ComNumberRing comNumberRing;

            try
            {
                // The digit string is built before any checks, so it is what comes back when the
                // ring's start number is empty, or when a later step throws.
                for (int i = 1; i <= item.itemBase.printLen; i++)
                {
                    rst += i.ToString();
                }

                numberText = item as TextItem;
                if (numberText == null)
                    return "";

                comNumberRing = null;
                // The ring is found by a linear search of the shared ring list on ring id; the
                // first match wins.
                foreach (ComNumberRing v in owner.owner.owner.comNumberRingManager.comNumberRings)
                {
                    if (v.ring.id == numberText.numberRing.comNumberRingId)
                    {
                        comNumberRing = v;
                        break;
                    }
                }

                if (comNumberRing == null)
                    return "";

                if (comNumberRing.ring.numberRing.startNumber == "")
                    return rst;
                    
                return comNumberRing.ring.numberRing.startNumber;
            }
            catch (Exception e)
            {
            }

            return rst;
        }

        /// <summary>
        /// Asks every group to recompute its bounds; groups are resized in list order.
        /// </summary>
        public void ResizeAllItemGroup()
        {
            foreach (ItemGroup v in groups)
            {
                v.Resize();
            }
        }

        /// <summary>
        /// Counts top-level groups flagged active; nested groups marked only as secondary are not
        /// counted.
        /// </summary>
        public int GetActivedGroupCount()
        {
            int rst = 0;

            foreach (ItemGroup v in groups)
            {
                if (v.isActived)
                    rst++;
            }

            return rst;
        }

        /// <summary>
        /// Marks the given groups active without clearing others, unlike SetActived, which clears
        /// first.
        /// </summary>
        public void AddActived(List<ItemGroup> list)
        {
            foreach (ItemGroup v in list)
            {
                v.isActived = true;
            }
        }

        /// <summary>
        /// For each item, a group that wraps the item directly is activated, and the search for
        /// that item stops. A composite group is searched through GetAllGroups: the matching inner
        /// group is marked secondary-active and the outer group active, but the scan then continues
        /// to later groups.
        /// </summary>
        public void AddActived(params LayoutItemBase[] items)
        {
            foreach (LayoutItemBase lbi in items)
            {
                foreach (ItemGroup v in groups)
                {
                    if (v.item != null)
                    {
                        if (v.item.itemBase.id == lbi.itemBase.id)
                        {
                            v.isActived = true;
                            break;
                        }
                    }
                    else
                    {
                        var tmpList = v.GetAllGroups();

                        foreach (ItemGroup v1 in tmpList)
                        {
                            if (v1.item != null)
                            {
                                if (v1.item.itemBase.id == lbi.itemBase.id) 
                                {
                                    v1.isSecondActived = true;
                                    v.isActived = true;
                                    break;
                                }
                            }
                        }
                    }
                }    
            }            
        }

        /// <summary>
        /// Clears every group's and area's active flags before marking the given groups, so
        /// afterwards exactly the listed groups are active.
        /// </summary>
        public void SetActived(List<ItemGroup> list)
        {
            ClearActived();

            foreach (ItemGroup v in list)
            {
                v.isActived = true;
            }
        }

        /// <summary>
        /// Wraps the params array in a list and resolves it through the item-based overload.
        /// </summary>
        public void SetActived(params LayoutItemBase[] items)
        {
            SetActived(new List<LayoutItemBase>(items));
        }

        /// <summary>
        /// Maps items to the top-level groups that contain them, then activates only those groups.
        /// Each item is claimed by the first group in list order that contains it, because it is
        /// removed from the working list once found. The list is copied first, so the caller's list
        /// is not changed.
        /// </summary>
        public void SetActived(List<LayoutItemBase> list)
        {
            var tmpList = new List<LayoutItemBase>(list);
            var tmpItems = new List<ItemGroup>();

            foreach (ItemGroup v in groups)
            {   
                // The inner list is walked backwards so that RemoveAt does not shift entries that
                // have not yet been checked.
                for (int i = tmpList.Count - 1; i >= 0; i--)
                {
                    LayoutItemBase lbi = tmpList[i];

                    if (v.ContainsItem(lbi.itemBase.id))
                    {
                        // A group containing several of the items is added once per item;
                        // duplicates only set the same flag again.
                        tmpItems.Add(v);
                        tmpList.RemoveAt(i);
                    }
                }
            }

            SetActived(tmpItems);
        }

        /// <summary>
        /// Resets the active and paste-active flags of both areas, plus every group's secondary and
        /// primary active flags.
        /// </summary>
        public void ClearActived()
        {
            area1.isActivedArea = false;
            area1.isActivedAreaPaste = false;
            area2.isActivedArea = false;
            area2.isActivedAreaPaste = false;
            groups.ForEach(delegate(ItemGroup g)
            {
                g.ClearSecondActived();
                g.isActived = false;
            });
        }
        
        /// <summary>
        /// Returns a new list of top-level groups flagged active, in group order; changing the list
        /// does not affect the layout.
        /// </summary>
        public List<ItemGroup> GetActivedGroups()
        {
            List<ItemGroup> rst = new List<ItemGroup>();

            foreach (ItemGroup v in groups)
            {
                if (v.isActived)
                {
                    rst.Add(v);
                }
            }

            return rst;
        }

        /// <summary>
        /// Flattens the active groups into their items using GetAllItems, so items inside composite
        /// groups are included.
        /// </summary>
        public List<LayoutItemBase> GetActiveItems()
        {
            List<LayoutItemBase> rst = new List<LayoutItemBase>();
            List<ItemGroup> groupList = GetActivedGroups();

            foreach (ItemGroup v in groupList)
            {
                rst.AddRange(v.GetAllItems());
            }

            return rst;
        }

        /// <summary>
        /// The isDisposed flag makes repeated calls no-ops, so each item is disposed at most once
        /// through this layout.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed)
                return;

            isDisposed = true;

            foreach (LayoutItemBase lbi in items)
            {
                lbi.Dispose();
            }
        }
    }
}
