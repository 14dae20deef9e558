/*
 * Converts printer formulas between an object form and a text form, and checks the text against
 * the current layout, preset groups and rings. A formula is an ordered list of conditions joined
 * by && or ||, plus an optional pair of results. ToFormulaString writes the stored form, which
 * uses the control characters US and GS as separators. ChangeToDisplay swaps those characters for
 * the letters "US" and "GS", and FromDisplayString parses that display form back into a Formula,
 * returning null on any malformed or unverifiable part. The remaining methods report on or rewrite
 * the ring and preset-group ids held in the conditions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
    /// <summary>
    /// 打印器公式
    /// </summary>
    public class Formula
    {
        #region Private Consts

        /// <summary>
        /// Separators in the stored form. US comes before each link token and each comparison
        /// operator, and GS comes before each result.
        /// </summary>
        private const char US = (char)0x1F;
        private const char GS = (char)0x1D;
        /// <summary>
        /// The display form shows the separators as these two-letter words. The parser upper-cases
        /// what it compares, so "us" and "gs" are also accepted as separators.
        /// </summary>
        private const string USS = "US";
        private const string GSS = "GS";
        /// <summary>
        /// Link tokens that follow a US separator to join a condition to the one before it.
        /// </summary>
        private const string andStr = "&&";
        private const string orStr = "||";

        #endregion
        #region Public Variables 

        /// <summary>
        /// Conditions in evaluation order. Each item's link field tells how it joins the previous
        /// item; the first item is normally written with link None.
        /// </summary>
        public List<FormulaItem> items = new List<FormulaItem>();

        /// <summary>
        /// Result used when the conditions hold. It is null when the formula has no result section.
        /// The parser sets it together with rstFalse or leaves both unset.
        /// </summary>
        public FormulaResult rstTrue = null;

        /// <summary>
        /// Result used when the conditions fail. It is written after rstTrue as the second GS part.
        /// </summary>
        public FormulaResult rstFalse = null;

        /// <summary>
        /// Operator text used by ToFormulaString. It has no entry for FormulaMethodEnum.None, so
        /// serialising an item whose method was never set throws KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<FormulaMethodEnum, string> methodStringDic = new Dictionary<FormulaMethodEnum, string>{
            { FormulaMethodEnum.Equal, "==" },
            { FormulaMethodEnum.NotEqual, "!=" },
            { FormulaMethodEnum.More, ">" },
            { FormulaMethodEnum.MoreOrEqual, ">=" },
            { FormulaMethodEnum.Less, "<" },
            { FormulaMethodEnum.LessOrEqual, "<=" },
        };
        /// <summary>
        /// Reverse of methodStringDic, used by the parser to turn operator text back into an enum
        /// value.
        /// </summary>
        private static readonly Dictionary<string, FormulaMethodEnum> methodEnumDic = new Dictionary<string, FormulaMethodEnum> {
            { "==", FormulaMethodEnum.Equal },
            { "!=", FormulaMethodEnum.NotEqual },
            { ">", FormulaMethodEnum.More },
            { ">=", FormulaMethodEnum.MoreOrEqual },
            { "<", FormulaMethodEnum.Less },
            { "<=", FormulaMethodEnum.LessOrEqual },
        };
        /// <summary>
        /// Builds the stored form by appending each condition and then the results. For example,
        /// condition I0001 == "A" with results "X" and "Y" gives I0001, US, ==, "A", GS, "X", GS,
        /// "Y". Operand text is copied in as it is, with no escaping.
        /// </summary>
        public string ToFormulaString()
        {
            // An empty condition list gives "" even when results are set, so such a formula cannot
            // round-trip its results.
            if (items.Count <= 0) return "";
            string str = "";
            foreach (FormulaItem item in items)
            {
                // Link None writes nothing, so the first condition starts directly with its left
                // operand.
                if (item.link == FormulaItemLinkEnum.And)
                {
                    str += US + andStr;
                }
                if (item.link == FormulaItemLinkEnum.Or)
                {
                    str += US + orStr;
                }

                //转为公式格式
                switch (item.leftType)
                {
                    // Unlike the other left types, this prefix is not fixed: it is taken from
                    // leftValueEx, which the parser fills with "O" or "Q". For example,
                    // leftValueEx "O" and leftValue "012" give O012.
                    case FormulaItemLeftTypeEnum.PrinterSetting:
                        str += item.leftValueEx + item.leftValue;
                        break;
                    case FormulaItemLeftTypeEnum.PrinterInfo:
                        str += "H" + item.leftValue;
                        break;
                    case FormulaItemLeftTypeEnum.ItemInputData:
                        str += "I" + item.leftValue;
                        break;
                    case FormulaItemLeftTypeEnum.ItemPrintData:
                        str += "P" + item.leftValue;
                        break;
                    case FormulaItemLeftTypeEnum.DateTime:
                        str += "T" + item.leftValue;
                        break;
                }

                //转为公式格式
                str += US + methodStringDic[item.method];
                //转为公式格式
                switch (item.rightType)
                {
                    // For special conditions, the value is Z plus a three-digit code held in
                    // rightValue. Codes that carry data also append rightValueEx, so code 001 with
                    // length 12 becomes Z00112.
                    case FormulaItemRightTypeEnum.Special_DataLen:
                        str += "Z" + item.rightValue + item.rightValueEx;
                        break;
                    case FormulaItemRightTypeEnum.Special_NONPLU:
                        str += "Z" + item.rightValue;
                        break;
                    case FormulaItemRightTypeEnum.Special_ComNumberRingLastTime:
                        str += "Z" + item.rightValue + item.rightValueEx;
                        break;
                    case FormulaItemRightTypeEnum.Special_Custom:
                        str += "Z" + item.rightValue;
                        break;
                    case FormulaItemRightTypeEnum.Special_LeapYear:
                        str += "Z" + item.rightValue;
                        break;
                    case FormulaItemRightTypeEnum.Special_PresetGroup:
                        str += "Z" + item.rightValue + item.rightValueEx;
                        break;
                    case FormulaItemRightTypeEnum.Special_PresetLastTime:
                        str += "Z" + item.rightValue;
                        break;
                    // Literal values are wrapped in double quotes. The parser finds the closing
                    // quote by searching for a quote followed by US or GS.
                    case FormulaItemRightTypeEnum.Custom:
                        str += string.Format("\"{0}\"", item.rightValue);
                        break;
                    case FormulaItemRightTypeEnum.ItemInputData:
                        str += "I" + item.rightValue;
                        break;
                    case FormulaItemRightTypeEnum.ItemPrintData:
                        str += "P" + item.rightValue;
                        break;
                }
            }

            // Each non-null result is written after its own GS separator. A result whose type
            // matches no case writes only the separator.
            FormulaResult rst = rstTrue;
            if (rst != null)
            {
                str += GS;
                switch (rst.type)
                {
                    case FormulaResultTypeEnum.Custom:
                        str += string.Format("\"{0}\"", rst.value);
                        break;
                    case FormulaResultTypeEnum.DateTime:
                        str += "T" + rst.value;
                        break;
                    case FormulaResultTypeEnum.PrinterInfo:
                        str += "H" + rst.value;
                        break;
                    case FormulaResultTypeEnum.ItemInputData:
                        str += "I" + rst.value;
                        break;
                    case FormulaResultTypeEnum.ItemPrintData:
                        str += "P" + rst.value;
                        break;
                }
            }

            rst = rstFalse;
            if (rst != null)
            {
                str += GS;
                switch (rst.type)
                {
                    case FormulaResultTypeEnum.Custom:
                        str += string.Format("\"{0}\"", rst.value);
                        break;
                    case FormulaResultTypeEnum.DateTime:
                        str += "T" + rst.value;
                        break;
                    case FormulaResultTypeEnum.PrinterInfo:
                        str += "H" + rst.value;
                        break;
                    case FormulaResultTypeEnum.ItemInputData:
                        str += "I" + rst.value;
                        break;
                    case FormulaResultTypeEnum.ItemPrintData:
                        str += "P" + rst.value;
                        break;
                }
            }

            return str;
        }

        /// <summary>
        /// Same text as ToFormulaString, but readable: the separator characters are replaced by the
        /// words US and GS.
        /// </summary>
        public string ToDisplayString()
        {
            return Formula.ChangeToDisplay(ToFormulaString());
        }

        /// <summary>
        /// Returns "" for null or empty input. Only the two separator characters are replaced, so
        /// text that is already in display form passes through unchanged.
        /// </summary>
        public static string ChangeToDisplay(string formulaStr)
        {
            if (string.IsNullOrEmpty(formulaStr)) return "";
            return formulaStr.Replace(US.ToString(), USS).Replace(GS.ToString(), GSS);
        }

        /// <summary>
        /// Parses the stored form by converting it to display form first. The parameters and the
        /// null-on-failure rule are the same as FromDisplayString.
        /// </summary>
        public static Formula FromFormulaString(string formula, PresetGroupManager pgm, ComNumberRingManager cnrm, ChildLayout clyt = null)
        {
            if (string.IsNullOrEmpty(formula)) return null;
            return FromDisplayString(ChangeToDisplay(formula), pgm, cnrm, clyt);
        }

        /// <summary>
        /// Parses display text into a Formula. It consumes tmpString from the front: for each
        /// condition it reads an optional link, a left operand, a US-prefixed operator and a right
        /// operand. After the conditions it reads two GS-prefixed results. Item addresses are
        /// checked against clyt, ring ids against cnrm and preset group ids against pgm.
        /// </summary>
        public static Formula FromDisplayString(string dispString, PresetGroupManager pgm, ComNumberRingManager cnrm, ChildLayout clyt = null)
        {
            if (string.IsNullOrEmpty(dispString)) return null;
            Formula rstFormula = new Formula();
            // Every rejection throws, and so does any Substring or int.Parse call on text that is
            // too short or not numeric. The catch below turns all of these into a null return.
            try
            {
                string tmpString = dispString;

                // The loop leaves in two ways. It returns early when the text ends right after a
                // condition, giving a formula with no results. It breaks when the next part starts
                // with GS, and the results are then parsed after the loop.
                while (true)
                {
                    FormulaItem tmpItem = new FormulaItem();

                    //获取逻辑连接符
                    string sKey = tmpString.Substring(0, 2).ToUpper();
                    // A leading US means a link token follows. On the first pass the text normally
                    // starts with the left operand instead, so no link is read.
                    if (sKey == USS)
                    {
                        sKey = tmpString.Substring(2, 2);
                        if (sKey == andStr)
                        {
                            tmpItem.link = FormulaItemLinkEnum.And;
                        }
                        else if (sKey == orStr)
                        {
                            tmpItem.link = FormulaItemLinkEnum.Or;
                        }
                        else
                        {
                            throw new Exception();
                        }
                        tmpString = tmpString.Substring(4);
                    }

                    //判断是否有结果
                    if (sKey == GSS)
                    {
                        // tmpString still starts with GS at this point. The result parsing after
                        // the loop reads and removes it again.
                        break;
                    }

                    //获取左值类型及值
                    char cKey = tmpString.ToUpper()[0];
                    tmpString = tmpString.Substring(1);
                    switch (cKey)
                    {
                        // Item operands are always exactly four characters after the letter. For
                        // example, I0001US== gives the address "0001" and leaves US== to be read
                        // next.
                        case 'I':
                        case 'P':
                            //子项
                            string addr = tmpString.Substring(0, 4);
                            tmpString = tmpString.Substring(4);
                            if (cKey == 'I')
                            {
                                tmpItem.leftType = FormulaItemLeftTypeEnum.ItemInputData;
                            }
                            else
                            {
                                tmpItem.leftType = FormulaItemLeftTypeEnum.ItemPrintData;
                            }
                            // The address must name an entry in the child layout. This means a
                            // null clyt rejects every formula that refers to an item, including
                            // the later item checks for the special codes.
                            if (clyt == null || clyt.items[addr] == null)
                            {
                                throw new Exception();
                            }
                            tmpItem.leftValue = addr;
                            break;
                        // The time format runs up to the next US, which is the one before the
                        // operator. An empty format (index 0) or a missing US rejects the formula,
                        // and CheckTimeFormat must accept the text.
                        case 'T':
                            //获取终止位置，必须要有
                            int iEnd = tmpString.ToUpper().IndexOf(USS);
                            if (iEnd <= 0)
                            {
                                throw new Exception();
                            }
                            string tFormat = tmpString.Substring(0, iEnd);
                            tmpString = tmpString.Substring(iEnd);
                            if (!CheckTimeFormat(tFormat))
                            {
                                throw new Exception();
                            }
                            tmpItem.leftType = FormulaItemLeftTypeEnum.DateTime;
                            tmpItem.leftValue = tFormat;
                            break;
                        // Printer operands are a letter followed by exactly three characters. O
                        // and Q become PrinterSetting, with the letter kept in leftValueEx so that
                        // ToFormulaString can write it back. H becomes PrinterInfo.
                        case 'H':
                        case 'O':
                        case 'Q':
                            //获取三位设置项
                            string sKey2 = tmpString.Substring(0, 3);
                            tmpString = tmpString.Substring(3);
                            // The parsed number itself is not kept. The parse only serves to make
                            // non-numeric codes throw, which rejects the formula.
                            int iKey = int.Parse(sKey2);
                            //临时直接转为整数
                            if (cKey == 'O' || cKey == 'Q')
                            {
                                tmpItem.leftValueEx = cKey.ToString();
                                tmpItem.leftType = FormulaItemLeftTypeEnum.PrinterSetting;
                            }
                            else
                            {
                                tmpItem.leftType = FormulaItemLeftTypeEnum.PrinterInfo;
                            }
                            tmpItem.leftValue = sKey2;
                            break;
                        default:
                            throw new Exception();
                    }

                    //获取比较符临时
                    sKey = tmpString.Substring(0, 2).ToUpper();
                    // The operator must come right after a US separator. The two-character
                    // operators are tried first so that ">=" is not read as ">" followed by a
                    // stray "=".
                    if (sKey == USS)
                    {
                        sKey = tmpString.Substring(2, 2);
                        if (methodEnumDic.ContainsKey(sKey))
                        {
                            tmpItem.method = methodEnumDic[sKey];
                            tmpString = tmpString.Substring(4);
                        }
                        else
                        {
                            // When the two characters are not an operator, only the first one is
                            // tried, as in US>"5" where ">\"" is not in the table and ">" is.
                            sKey = tmpString.Substring(2, 1);
                            tmpString = tmpString.Substring(3);
                            if (methodEnumDic.ContainsKey(sKey))
                            {
                                tmpItem.method = methodEnumDic[sKey];
                            }
                            else
                            {
                                throw new Exception();
                            }
                        }
                    }
                    else
                    {
                        throw new Exception();
                    }

                    //获取右值结果
                    cKey = tmpString.ToUpper()[0];
                    tmpString = tmpString.Substring(1);
                    // Right operand: an item address, quoted literal text, or Z followed by a
                    // system condition code.
                    switch (cKey)
                    {
                        case 'I':
                        case 'P':
                            //子项
                            string addr = tmpString.Substring(0, 4);
                            tmpString = tmpString.Substring(4);
                            if (cKey == 'I')
                            {
                                tmpItem.rightType = FormulaItemRightTypeEnum.ItemInputData;
                            }
                            else
                            {
                                tmpItem.rightType = FormulaItemRightTypeEnum.ItemPrintData;
                            }
                            // Same four-character address rule and layout check as for the left
                            // operand.
                            if (clyt == null || clyt.items[addr] == null)
                            {
                                throw new Exception();
                            }
                            tmpItem.rightValue = addr;
                            break;
                        case '\"':
                            // Quoted text ends at the next quote followed by "US" (more conditions
                            // follow). Failing that, it ends at the next quote followed by "GS"
                            // (results follow). Failing both, it must be the end of the text and
                            // finish with a quote.
                            int iEnd = tmpString.ToUpper().IndexOf("\"" + USS) + 1;
                            // IndexOf returns -1 when the text is not found, so adding 1 turns
                            // "not found" into 0 and "found" into the position just past the
                            // closing quote. For example, with A"GS"X"GS"Y" left, the "\"US"
                            // search gives 0 and the "\"GS" search gives 2.
                            if (iEnd <= 0)
                            {
                                iEnd = tmpString.ToUpper().IndexOf("\"" + GSS) + 1;
                                if (iEnd <= 0)
                                {
                                    if (tmpString[tmpString.Length - 1] != '\"')
                                    {
                                        throw new Exception();
                                    }
                                }
                            }
                            tmpItem.rightType = FormulaItemRightTypeEnum.Custom;
                            // No US or GS follows the closing quote, so the literal is the rest of
                            // the text minus its final quote, and the string is used up.
                            if (iEnd <= 0)
                            {
                                tmpItem.rightValue = tmpString.Substring(0, tmpString.Length - 1);
                                tmpString = "";
                                break;
                            }
                            else
                            {
                                // Continuing the example: iEnd 2 gives sValue A" and the value A,
                                // leaving GS"X"GS"Y" for the next steps.
                                string sValue = tmpString.Substring(0, iEnd);
                                if (sValue[sValue.Length - 1] != '\"')
                                {
                                    throw new Exception();
                                }
                                tmpItem.rightValue = sValue.Substring(0, sValue.Length - 1);
                                tmpString = tmpString.Substring(iEnd);

                                //打印类型检查
                                if (tmpItem.leftType == FormulaItemLeftTypeEnum.PrinterInfo && tmpItem.leftValue == "009")
                                {
                                    // When the left side is printer info code 009, the literal
                                    // must parse as an integer equal to 2 or 3. Anything else,
                                    // including non-numeric text, rejects the formula.
                                    int iCtrTag = int.Parse(tmpItem.rightValue);
                                    if (iCtrTag != 2 && iCtrTag != 3)
                                    {
                                        throw new Exception();
                                    }
                                }

                            }
                            break;
                        // A system condition is a three-digit code followed by an optional value.
                        // The value runs to the nearer of the next US or GS, or to the end of the
                        // text.
                        case 'Z':
                            //获取三位系统条件类型数值
                            string sKey2 = tmpString.Substring(0, 3);
                            tmpString = tmpString.Substring(3);

                            //减少判断计算
                            int iUsEnd = tmpString.ToUpper().IndexOf(USS);
                            int iGsEnd = tmpString.ToUpper().IndexOf(GSS);
                            // Math.Min is only right when both separators are found. The three
                            // checks below handle the cases where one or both searches returned
                            // -1. For example, with 12US&& left, iUsEnd is 2, iGsEnd is -1, and
                            // the value is "12".
                            int iSysCdEnd = Math.Min(iUsEnd, iGsEnd);
                            if (iUsEnd < 0 && iGsEnd < 0)
                            {
                                iSysCdEnd = tmpString.Length;
                            }
                            if (iUsEnd >= 0 && iGsEnd < 0)
                            {
                                iSysCdEnd = iUsEnd;
                            }
                            if (iUsEnd < 0 && iGsEnd >= 0)
                            {
                                iSysCdEnd = iGsEnd;
                            }

                            string rstValue = tmpString.Substring(0, iSysCdEnd);
                            tmpString = tmpString.Substring(iSysCdEnd);

                            //检查系统条件值
                            int iSysCd = int.Parse(sKey2);
                            // Each known code limits which operators and left operands it may be
                            // combined with. The value is kept in rightValueEx only for codes 1, 5
                            // and 6.
                            switch (iSysCd)
                            {
                                // Code 001 compares the data length of an item. The value must be
                                // an integer from 0 to 2000, so an empty value throws in
                                // int.Parse.
                                case 1:
                                    if (tmpItem.leftType != FormulaItemLeftTypeEnum.ItemInputData && tmpItem.leftType != FormulaItemLeftTypeEnum.ItemPrintData)
                                    {
                                        throw new Exception();
                                    }
                                    int iLen = int.Parse(rstValue);
                                    if (iLen < 0 || iLen > 2000)
                                    {
                                        throw new Exception();
                                    }
                                    // "Less than 0" can never be true, so Less combined with
                                    // length 0 is rejected.
                                    if (tmpItem.method == FormulaMethodEnum.Less && iLen <= 0)
                                    {
                                        throw new Exception();
                                    }
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_DataLen;
                                    tmpItem.rightValue = sKey2;
                                    tmpItem.rightValueEx = rstValue;
                                    break;
                                // Code 002 accepts only == and !=, and the left side must supply a
                                // four-digit year.
                                case 2:
                                    if (tmpItem.method != FormulaMethodEnum.Equal && tmpItem.method != FormulaMethodEnum.NotEqual)
                                    {
                                        throw new Exception();
                                    }
                                    if (tmpItem.leftType == FormulaItemLeftTypeEnum.DateTime)
                                    {
                                        // A DateTime format must begin with YYYY. A format shorter
                                        // than four characters throws in Substring and is rejected
                                        // as well.
                                        string sDateTimeFormat = tmpItem.leftValue.ToUpper().Substring(0, 4);
                                        if (sDateTimeFormat != "YYYY")
                                        {
                                            throw new Exception();
                                        }
                                    }
                                    else if (tmpItem.leftType == FormulaItemLeftTypeEnum.ItemInputData || tmpItem.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                                    {
                                        // clyt is always non-null here, because reading an item
                                        // left operand already required it.
                                        if (clyt != null)
                                        {
                                            //项目
                                            LayoutItemBase item = clyt.items[tmpItem.leftValue];

                                            bool bIsYearPass = false;

                                            //日期项格式须以 YYYY 开头
                                            DateTimeItem dItem = item as DateTimeItem;
                                            if (dItem != null)
                                            {
                                                // A date item passes when the format that applies
                                                // begins with YYYY. For input data of an item
                                                // flagged as input date-time data, that is the input
                                                // format; otherwise it is the print format.
                                                if (dItem.item.timeType == TimeType.Date)
                                                {
                                                    if (tmpItem.leftType == FormulaItemLeftTypeEnum.ItemInputData && dItem.item.isInputDateTimeData)
                                                    {
                                                        if (dItem.item.date.inputFormat.ToUpper().IndexOf("YYYY") == 0)
                                                        {
                                                            bIsYearPass = true;
                                                        }

                                                    }
                                                    else
                                                    {
                                                        if (dItem.item.date.format.ToUpper().IndexOf("YYYY") == 0)
                                                        {
                                                            bIsYearPass = true;
                                                        }
                                                    }
                                                }
                                            }

                                            // Text and barcode items pass when their print length
                                            // is at least 4, which leaves room for a four-digit
                                            // year.
                                            if (item is TextItem || item is BarcodeItem)
                                            {
                                                if (item.itemBase.printLen >= 4)
                                                {
                                                    bIsYearPass = true;
                                                }
                                            }

                                            if (!bIsYearPass)
                                            {
                                                throw new Exception();
                                            }

                                        }

                                    }
                                    else
                                    {
                                        throw new Exception();
                                    }
                                    // Only the code is stored. Any value text after it was
                                    // consumed but is dropped, so serialising writes back only
                                    // Z002.
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_LeapYear;
                                    tmpItem.rightValue = sKey2;
                                    break;
                                // Code 003 accepts only == and !=, and only item operands that are
                                // text or barcode items.
                                case 3:
                                    if (tmpItem.method != FormulaMethodEnum.Equal && tmpItem.method != FormulaMethodEnum.NotEqual)
                                    {
                                        throw new Exception();
                                    }
                                    if (tmpItem.leftType == FormulaItemLeftTypeEnum.ItemInputData || tmpItem.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                                    {
                                        //测试项
                                        if (clyt != null)
                                        {
                                            LayoutItemBase item = clyt.items[tmpItem.leftValue];
                                            if (!(item is TextItem || item is BarcodeItem))
                                            {
                                                throw new Exception();
                                            }
                                        }
                                        
                                    }
                                    else
                                    {
                                        throw new Exception();
                                    }
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_NONPLU;
                                    tmpItem.rightValue = sKey2;
                                    break;
                                // Code 004 needs a DateTime left operand, or an item that is a
                                // date-time, text or barcode item. It takes no operator
                                // restriction and stores no value.
                                case 4:
                                    //通常不可能，还是检查一下
                                    bool bIsPass = false;
                                    if (tmpItem.leftType == FormulaItemLeftTypeEnum.DateTime)
                                    {
                                        bIsPass = true;
                                    }
                                    else if (tmpItem.leftType == FormulaItemLeftTypeEnum.ItemInputData || tmpItem.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                                    {
                                        //项目
                                        if (clyt != null)
                                        {
                                            LayoutItemBase item = clyt.items[tmpItem.leftValue];
                                            if (item is DateTimeItem || item is TextItem || item is BarcodeItem)
                                            {
                                                bIsPass = true;
                                            }
                                        }
                                    }

                                    if (!bIsPass)
                                    {
                                        throw new Exception();
                                    }
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_PresetLastTime;
                                    tmpItem.rightValue = sKey2;
                                    break;
                                // Code 005 applies the same left-operand rule as 004, then also
                                // requires the value to name an existing ring in cnrm. A null cnrm
                                // rejects it.
                                case 5:
                                    bIsPass = false;
                                    if (tmpItem.leftType == FormulaItemLeftTypeEnum.DateTime)
                                    {
                                        bIsPass = true;
                                    }
                                    else if (tmpItem.leftType == FormulaItemLeftTypeEnum.ItemInputData || tmpItem.leftType == FormulaItemLeftTypeEnum.ItemPrintData)
                                    {
                                        //项目
                                        if (clyt != null)
                                        {
                                            LayoutItemBase item = clyt.items[tmpItem.leftValue];
                                            if (item is DateTimeItem || item is TextItem || item is BarcodeItem)
                                            {
                                                bIsPass = true;
                                            }
                                        }
                                    }
                                    
                                    if (bIsPass)
                                    {
                                        bIsPass = false;
                                        //这里的数据是当前定义的所有对象:(
                                        if (cnrm != null)
                                        {
                                            foreach (ComNumberRing ring in cnrm.comNumberRings)
                                            {
                                                // Ids are compared as text formatted to at least two
                                                // digits. Ring id 7 therefore matches the value "07"
                                                // but not "7".
                                                if (ring.ring.id.ToString("00") == rstValue)
                                                {
                                                    bIsPass = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    
                                    if (!bIsPass)
                                    {
                                        throw new Exception();
                                    }
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_ComNumberRingLastTime;
                                    tmpItem.rightValue = sKey2;
                                    tmpItem.rightValueEx = rstValue;
                                    break;
                                // Code 006 takes any operator and left operand. The value must be
                                // "000" or the three-digit id of a group in pgm.
                                case 6:
                                    bIsPass = false;
                                    // "000" is accepted without looking at pgm, so it works even
                                    // when pgm is null.
                                    if (rstValue == "000")
                                    {
                                        bIsPass = true;
                                    }
                                    else {
                                        //这里数据是当前定义的所有对象:(
                                        if (pgm != null)
                                        {
                                            foreach (PresetGroup pg in pgm.groups)
                                            {
                                                if (pg.group.id.ToString("000") == rstValue)
                                                {
                                                    bIsPass = true;
                                                    break;
                                                }
                                            }
                                        }
                                    }
                                    
                                    if (!bIsPass)
                                    {
                                        throw new Exception();
                                    }
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_PresetGroup;
                                    tmpItem.rightValue = sKey2;
                                    tmpItem.rightValueEx = rstValue;
                                    break;
                                // Unknown codes are accepted as custom conditions. Only the code
                                // is kept, and any value text after it is dropped.
                                default:
                                    tmpItem.rightType = FormulaItemRightTypeEnum.Special_Custom;
                                    tmpItem.rightValue = sKey2;
                                    break;
                            }
                            break;
                        default:
                            throw new Exception();
                    }

                    //加入项目
                    rstFormula.items.Add(tmpItem);

                    //检查有可能没有结果
                    if (tmpString == "")
                    {
                        // The text ended right after a condition, so the formula has conditions
                        // only and both results stay null.
                        return rstFormula;
                    }

                }

                //获取CheckTrue结果
                string sRstKey = tmpString.Substring(0, 2).ToUpper();
                // Result section. It must start with GS, and once it appears both results are
                // required: text that has a true result but no false one fails at the second GS
                // check.
                if (sRstKey != GSS)
                {
                    throw new Exception();
                }
                tmpString = tmpString.Substring(2);
                FormulaResult tmpRst = new FormulaResult();

                //判断结果类型及值
                char cKey2 = tmpString.ToUpper()[0];
                tmpString = tmpString.Substring(1);
                switch (cKey2)
                {
                    // Item results use the same four-character address and layout check as
                    // operands.
                    case 'I':
                    case 'P':
                        //项目
                        string addr = tmpString.Substring(0, 4);
                        tmpString = tmpString.Substring(4);
                        if (cKey2 == 'I')
                        {
                            tmpRst.type = FormulaResultTypeEnum.ItemInputData;
                        }
                        else
                        {
                            tmpRst.type = FormulaResultTypeEnum.ItemPrintData;
                        }
                        if (clyt == null || clyt.items[addr] == null)
                        {
                            throw new Exception();
                        }
                        tmpRst.value = addr;
                        break;
                    // Printer info results are H followed by three characters. The parse only
                    // rejects non-numeric codes.
                    case 'H':
                        //获取三位设置项
                        string sKey3 = tmpString.Substring(0, 3);
                        tmpString = tmpString.Substring(3);
                        //临时转为整数检查
                        int iKey = int.Parse(sKey3);
                        tmpRst.type = FormulaResultTypeEnum.PrinterInfo;
                        tmpRst.value = sKey3;
                        break;
                    // A time-format true result runs up to the next GS, which must exist and must
                    // not be at index 0.
                    case 'T':
                        //获取终止位置，必须要有
                        int iEnd = tmpString.ToUpper().IndexOf(GSS);
                        if (iEnd <= 0)
                        {
                            throw new Exception();
                        }
                        string tFormat = tmpString.Substring(0, iEnd);
                        tmpString = tmpString.Substring(iEnd);
                        if (!CheckTimeFormat(tFormat))
                        {
                            throw new Exception();
                        }
                        tmpRst.type = FormulaResultTypeEnum.DateTime;
                        tmpRst.value = tFormat;
                        break;
                    // A quoted true result ends at the first GS, which must come right after the
                    // closing quote. For example, OK"GS"NG" gives the value OK and leaves GS"NG".
                    case '\"':
                        int iEnd2 = tmpString.ToUpper().IndexOf(GSS);
                        if (iEnd2 <= 0)
                        {
                            throw new Exception();
                        }
                        tmpRst.type = FormulaResultTypeEnum.Custom;
                        string sValue = tmpString.Substring(0, iEnd2);
                        if (sValue[sValue.Length - 1] != '\"')
                        {
                            throw new Exception();
                        }
                        tmpRst.value = sValue.Substring(0, sValue.Length - 1);
                        tmpString = tmpString.Substring(iEnd2);
                        break;
                    default:
                        throw new Exception();
                }

                // rstTrue is assigned only after its text has passed every check.
                rstFormula.rstTrue = tmpRst;

                //获取CheckFalse结果
                sRstKey = tmpString.Substring(0, 2).ToUpper();
                // The false result must follow directly, with its own GS.
                if (sRstKey != GSS)
                {
                    throw new Exception();
                }
                tmpString = tmpString.Substring(2);
                FormulaResult tmpRst2 = new FormulaResult();

                //判断结果类型及值
                char cKey3 = tmpString.ToUpper()[0];
                tmpString = tmpString.Substring(1);
                switch (cKey3)
                {
                    case 'I':
                    case 'P':
                        string addr = tmpString.Substring(0, 4);
                        tmpString = tmpString.Substring(4);
                        if (cKey3 == 'I')
                        {
                            tmpRst2.type = FormulaResultTypeEnum.ItemInputData;
                        }
                        else
                        {
                            tmpRst2.type = FormulaResultTypeEnum.ItemPrintData;
                        }
                        if (clyt == null || clyt.items[addr] == null)
                        {
                            throw new Exception();
                        }
                        tmpRst2.value = addr;
                        break;
                    case 'H':
                        //获取三位设置项
                        string sKey3 = tmpString.Substring(0, 3);
                        tmpString = tmpString.Substring(3);
                        //临时转为整数检查
                        int iKey2 = int.Parse(sKey3);
                        tmpRst2.type = FormulaResultTypeEnum.PrinterInfo;
                        tmpRst2.value = sKey3;
                        break;
                    // The false result is last, so a time format takes the whole rest of the text.
                    // CheckTimeFormat must still accept it.
                    case 'T':
                        string tEnd = tmpString;
                        tmpString = "";
                        if (!CheckTimeFormat(tEnd))
                        {
                            throw new Exception();
                        }
                        tmpRst2.type = FormulaResultTypeEnum.DateTime;
                        tmpRst2.value = tEnd;
                        break;
                    // A quoted false result is the rest of the text, which must end with a quote;
                    // that quote is removed from the stored value.
                    case '\"':
                        tmpRst2.type = FormulaResultTypeEnum.Custom;
                        string sValue = tmpString;
                        if (sValue[sValue.Length - 1] != '\"')
                        {
                            throw new Exception();
                        }
                        tmpRst2.value = sValue.Substring(0, sValue.Length - 1);
                        tmpString = "";
                        break;
                    default:
                        throw new Exception();
                }
                rstFormula.rstFalse = tmpRst2;


            }
            catch 
            {
                // Any failure above, whether a deliberate throw or an out-of-range or parse
                // exception, makes the whole parse return null, so callers never get a partly
                // filled formula.
                return null;
            }


            return rstFormula;
        }

        /// <summary>
        /// Accepts a time format built from Y, M and D (upper case) and h, m and s (lower case)
        /// only. The check is case-sensitive and allows no separators. Each letter must form one
        /// contiguous run: Y appears 2 or 4 times and the others exactly twice, so the longest
        /// valid format has 14 characters.
        /// </summary>
        private static bool CheckTimeFormat(string timeString)
        {
            if ((timeString == "") || (timeString == null)) return false;

            bool bYYYY = false;
            bool bMM = false;
            bool bDD = false;
            bool bHH = false;
            bool bmm = false;
            bool bss = false;

            string sTmp = timeString;
            if (sTmp.Length <= 0 || sTmp.Length > 14) return false;

            // cFirstChar holds the letter of the current run. When a letter that was seen before
            // shows up while a different run is current, it has appeared twice apart. For example,
            // YYMMYY fails when its third Y meets the current run M.
            char cFirstChar = ' ';
            for (int i = 0; i < sTmp.Length; i += 1)
            {
                char cTemp = sTmp[i];
                switch (cTemp)
                {
                    case 'Y':
                        if (!bYYYY)
                        {
                            cFirstChar = cTemp;
                            bYYYY = true;
                        }
                        if (cFirstChar != cTemp) return false;
                        break;
                    case 'M':
                        if (!bMM)
                        {
                            cFirstChar = cTemp;
                            bMM = true;
                        }
                        if (cFirstChar != cTemp) return false;
                        break;
                    case 'D':
                        if (!bDD)
                        {
                            cFirstChar = cTemp;
                            bDD = true;
                        }
                        if (cFirstChar != cTemp) return false;
                        break;
                    case 'h':
                        if (!bHH)
                        {
                            cFirstChar = cTemp;
                            bHH = true;
                        }
                        if (cFirstChar != cTemp) return false;
                        break;
                    case 'm':
                        if (!bmm)
                        {
                            cFirstChar = cTemp;
                            bmm = true;
                        }
                        if (cFirstChar != cTemp) return false;
                        break;
                    case 's':
                        if (!bss)
                        {
                            cFirstChar = cTemp;
                            bss = true;
                        }
                        if (cFirstChar != cTemp) return false;
                        break;
                    default:
                        return false;
                }
            }

            // Counts each letter by the length lost when it is removed. For example, YYYMMDD has
            // three Y and fails, while YYYYMMDDhhmm passes.
            int iLen = sTmp.Length - sTmp.Replace("Y", "").Length;
            if ((iLen > 0) && (iLen != 2) && (iLen != 4)) return false;

            iLen = sTmp.Length - sTmp.Replace("M", "").Length;
            if ((iLen > 0) && (iLen != 2)) return false;

            iLen = sTmp.Length - sTmp.Replace("D", "").Length;
            if ((iLen > 0) && (iLen != 2)) return false;

            iLen = sTmp.Length - sTmp.Replace("h", "").Length;
            if ((iLen > 0) && (iLen != 2)) return false;

            iLen = sTmp.Length - sTmp.Replace("m", "").Length;
            if ((iLen > 0) && (iLen != 2)) return false;

            iLen = sTmp.Length - sTmp.Replace("s", "").Length;
            if ((iLen > 0) && (iLen != 2)) return false;

            return true;
        }

        /// <summary>
        /// True when the display text parses. Parsing applies all checks, so the result depends on
        /// the given layout, preset groups and rings as well as the syntax.
        /// </summary>
        public static bool CheckDisplayString(string dispString, PresetGroupManager pgm, ComNumberRingManager cnrm, ChildLayout clyt = null)
        {
            return FromDisplayString(dispString, pgm, cnrm, clyt) != null;
        }

        /// <summary>
        /// Stored-form counterpart of CheckDisplayString.
        /// </summary>
        public static bool CheckFormulaString(string formula, PresetGroupManager pgm, ComNumberRingManager cnrm, ChildLayout clyt = null)
        {
            return FromFormulaString(formula, pgm, cnrm, clyt) != null;
        }

        /// <summary>
        /// True when any condition is a ring "last time" check whose stored id parses to the given
        /// id. Values that are not numbers are skipped.
        /// </summary>
        public bool IsUsedComNumberRing(int id)
        {
            foreach (FormulaItem item in items)
            {
                if (item.rightType == FormulaItemRightTypeEnum.Special_ComNumberRingLastTime)
                {
                    int iId;
                    if (int.TryParse(item.rightValueEx, out iId))
                    {
                        if (iId == id) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Same scan for preset group conditions. The stored value "000" parses to 0, so asking
        /// about id 0 matches those conditions.
        /// </summary>
        public bool IsUsedPresetGroup(int id)
        {
            foreach (FormulaItem item in items)
            {
                if (item.rightType == FormulaItemRightTypeEnum.Special_PresetGroup)
                {
                    int iId;
                    if (int.TryParse(item.rightValueEx, out iId))
                    {
                        if (iId == id) return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Rewrites matching ring ids in the conditions, in the same "00" format the parser
        /// compares against. Results and left operands are not touched, and the new id is not
        /// checked against the ring list.
        /// </summary>
        public void ReplaceComNumberRingId(int oldId, int newId)
        {
            foreach (FormulaItem item in items)
            {
                if (item.rightType == FormulaItemRightTypeEnum.Special_ComNumberRingLastTime)
                {
                    int iId;
                    if (int.TryParse(item.rightValueEx, out iId))
                    {
                        if (iId == oldId)
                        {
                            item.rightValueEx = newId.ToString("00");
                        }
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>
    /// One comparison: a left operand, an operator and a right operand, plus the link to the
    /// previous condition. Each operand type decides how its value strings are written and read.
    /// </summary>
    public class FormulaItem
    {
        /// <summary>
        /// None writes no link token. The parser leaves it at None when a condition has no
        /// preceding US.
        /// </summary>
        public FormulaItemLinkEnum link = FormulaItemLinkEnum.None;

        public FormulaItemLeftTypeEnum leftType = FormulaItemLeftTypeEnum.None;
        //打印机信息、设置信息或者项目编码等
        public string leftValue = "";
        /// <summary>
        /// Set only for PrinterSetting left operands, where it holds the prefix letter that
        /// ToFormulaString writes before leftValue.
        /// </summary>
        public string leftValueEx = "";

        public FormulaMethodEnum method = FormulaMethodEnum.None;

        public FormulaItemRightTypeEnum rightType = FormulaItemRightTypeEnum.None;
        public string rightValue = "";
        /// <summary>
        /// Extra data for a system condition: the length for code 001, the ring id for 005 and the
        /// preset group id for 006. For other right types it stays empty.
        /// </summary>
        public string rightValueEx = "";
    }

    /// <summary>
    /// One branch result of a formula. type chooses the prefix or quoting used by ToFormulaString,
    /// and value holds an item address, three-digit code, time format or literal text.
    /// </summary>
    public class FormulaResult
    {
        public FormulaResultTypeEnum type = FormulaResultTypeEnum.None;
        public string value = "";
    }

}
