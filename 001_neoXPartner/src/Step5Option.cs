/*
 * Holds the ordered parts of an output barcode, plus a JAN2 flag, and moves them between an INI
 * template file, a screen layout and other instances. ReadFromLayout rebuilds the list from the
 * layout's barcode discount item. ReadFromIni rebuilds it from a template that WriteToIni
 * produced. Copy and the two equality methods duplicate or compare the list. Both loaders clear
 * the list before filling it. CurIndex is changed only through its property and limits HasChild
 * and GetChildrenCount to the first CurIndex parts, so it has to be kept in step with the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace neoXPartner{
    public class Step5Option {

        /// <summary>
        /// Order matters: parts are written as Child1, Child2 and so on in list order, and they are
        /// read back in that same order.
        /// </summary>
        private List<OutputBarcodeChild> children = new List<OutputBarcodeChild>();

        public List<OutputBarcodeChild> Children {
            get { return children; }
            set { children = value; }
        }

        /// <summary>
        /// ReadFromLayout loads this from the layout's JAN2 setting and Copy carries it over.
        /// WriteToIni and ReadFromIni pass the flag through parameters instead of this field.
        /// </summary>
        bool isJan2 = false;

        public bool IsJan2 {
            get { return isJan2; }
            set { isJan2 = value; }
        }

#region Compare and copy
        /// <summary>
        /// The lists count as equal when their counts match and every child of obj has some Equals
        /// match here, in any order. IsJan2 and CurIndex are not compared. Each lookup scans the
        /// whole list, so the cost grows with the square of the child count.
        /// </summary>
        public override bool Equals(object obj) {
            Step5Option option = obj as Step5Option;
            if (option == null)
                return false;
            if (option.children.Count != children.Count)
                return false;
            foreach (OutputBarcodeChild child in option.children) {
                bool contain = false;
                foreach (OutputBarcodeChild child1 in children) {
                    if (child1.Equals(child)) {
                        contain = true;
                        break;
                    }
                }
                if (!contain)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Uses the same order-free matching as Equals, but tests each pair with the child's
        /// EqualsEx, so the result follows whatever EqualsEx compares on a child.
        /// </summary>
        public bool EqualsEx(object obj) {
            Step5Option option = obj as Step5Option;
            if (option == null)
                return false;
            if (option.children.Count != children.Count)
                return false;
            foreach (OutputBarcodeChild child in option.children) {
                bool contain = false;
                foreach (OutputBarcodeChild child1 in children) {
                    if (child1.EqualsEx(child)) {
                        contain = true;
                        break;
                    }
                }
                if (!contain)
                    return false;
            }
            return true;
        }


        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Makes a deep copy: each child is duplicated with its own Copy, so editing the copy's
        /// children leaves this instance alone. CurIndex is not copied and starts at 0, so HasChild
        /// and GetChildrenCount on the copy see no children until it is set.
        /// </summary>
        public Step5Option Copy() {
            Step5Option option = new Step5Option();
            foreach (OutputBarcodeChild child in children) {
                option.children.Add(child.Copy());
            }
            option.IsJan2 = IsJan2;
            return option;
        }

        public bool HasChild(OutputBarcodeChildType type) {
            // Only the first CurIndex children are searched. The extra bound against Count lets
            // CurIndex run past the list without throwing. With CurIndex 0 the result is false
            // even when the list holds the type.
            for (int i = 0; i < curIndex; i++) {
                if (i < children.Count) {
                    OutputBarcodeChild child = children[i];
                    if (child.ChildType == type)
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Finds the first unused numbered caption for a new fixed-text part by trying suffixes 1
        /// through Count. Example: with three children captioned base+1, base+3 and a date caption,
        /// 1 is taken and 2 is free, so base+2 is returned. With no children, or with every number
        /// from 1 to Count taken, the bare base caption is returned.
        /// </summary>
        public string GetFixTextCaption() {
            string caption = PartnerRes.DiscFixData;
            for (int i = 1; i <= children.Count; i++) {
                bool contain = false;
                foreach (OutputBarcodeChild child in children) {
                    // The match is exact string equality against the base caption joined with the
                    // number.
                    if (child.Caption == caption + i) {
                        contain = true;
                        break;
                    }
                }

                if (!contain)
                    return caption + i;
            }
            return caption;
        }
#endregion 

#region INI template  ==============
        public void WriteToIni(string fileName, bool cd, string tempCaption, bool jan2) {
            // FileMode.Create truncates any earlier template, and the note becomes the first line.
            // Closing the writer here flushes the note before the Ini calls below work on the same
            // file by name.
            using (FileStream fs = new FileStream(fileName, FileMode.Create, FileAccess.Write)) {
                string note = PartnerRes.DiscOutBarTemplateNote;
                using (StreamWriter sw = new StreamWriter(fs)) {
                    sw.WriteLine(note);
                }
            }

            // The Main section holds the template-wide values. Flags are stored as 1 or 0, and
            // ReadFromIni tests them against "1".
            string section = "Main";
            Ini.IniWriteValue(section, "Caption", tempCaption, fileName);
            // Children Count tells ReadFromIni how many ChildN sections to read back; sections are
            // numbered from 1.
            Ini.IniWriteValue(section, "Children Count", children.Count.ToString(), fileName);
            Ini.IniWriteValue(section, "CheckDigit", (cd ? 1 : 0).ToString(), fileName);
            Ini.IniWriteValue(section, "NewBarType", (jan2 ? 1 : 0).ToString(), fileName);
            // The price-type parts (DiscountValue, NewPrice and OldPrice) share one length in the
            // template. Each assignment overwrites the last, so the last such child in list order
            // wins. Example: NewPrice with length 5 followed by OldPrice with length 6 stores 6,
            // and on reading both get 6.
            int priceLength = 0;
            string strChild = "Child";
            for (int i = 0; i < children.Count; i++) {
                string strChildName = strChild + (i + 1).ToString();
                OutputBarcodeChild child = children[i];
                // The enum is stored as its integer value; ReadFromIni casts it back and skips
                // values below 1.
                Ini.IniWriteValue(strChildName, "Type", ((int)child.ChildType).ToString(), fileName);
                switch (child.ChildType) {
                    case OutputBarcodeChildType.Date:
                        Ini.IniWriteValue(strChildName, "Format", child.DateFormat, fileName);
                        break;
                    case OutputBarcodeChildType.DiscountMethod:
                        Ini.IniWriteValue(strChildName, "PercentDiscFlag", child.PercentFlag.ToString(),
                              fileName);
                        Ini.IniWriteValue(strChildName, "PriceDiscFlag", child.PriceFlag.ToString(), fileName);
                        Ini.IniWriteValue(strChildName, "NewPriceFlag", child.NewPriceFlag.ToString(), fileName);
                        break;
                    case OutputBarcodeChildType.DiscountValue:
                        priceLength = child.DataLen;
                        Ini.IniWriteValue(strChildName, "PriceCheck", (child.PriceCheck ? 1 : 0).ToString(),
                                    fileName);
                        break;
                    case OutputBarcodeChildType.FixText:
                        Ini.IniWriteValue(strChildName, "FixData", child.FixText, fileName);
                        break;
                    case OutputBarcodeChildType.NewPrice:
                        priceLength = child.DataLen;
                        break;
                    // Only the type is stored; ReadFromIni restores the fixed length of 13.
                    case OutputBarcodeChildType.OldBarcodeData:
                        break;
                    case OutputBarcodeChildType.OldBarcodeType:
                        Ini.IniWriteValue(strChildName, "Jan13Flag", child.Jan13Flag.ToString(), fileName);
                        Ini.IniWriteValue(strChildName, "Jan8Flag", child.Jan8Flag.ToString(), fileName);
                        Ini.IniWriteValue(strChildName, "UpcaFlag", child.UpcaFlag.ToString(), fileName);
                        Ini.IniWriteValue(strChildName, "UpceFlag", child.UpceFlag.ToString(), fileName);
                        break;
                    case OutputBarcodeChildType.OldPrice:
                        priceLength = child.DataLen;
                        break;
                    case OutputBarcodeChildType.Time:
                        Ini.IniWriteValue(strChildName, "Format", child.TimeFormat, fileName);
                        break;
                    // UserNo is the only part whose length is stored in its own child section.
                    case OutputBarcodeChildType.UserNo:
                        Ini.IniWriteValue(strChildName, "DataLen", child.DataLen.ToString(), fileName);
                        break;
                }
            }
            // This is written after the loop because its value is known only once every child has
            // been seen. It is 0 when no price-type child exists.
            Ini.IniWriteValue(section, "PriceLength", priceLength.ToString(), fileName);
        }

        /// <summary>
        /// Rebuilds the children from a template written by WriteToIni and returns the Main values
        /// through out parameters; IsJan2 is not set here. Most lengths are not stored and are
        /// rebuilt instead: a fixed 1 or 13, the length of the format or fixed text, or the shared
        /// PriceLength.
        /// </summary>
        public void ReadFromIni(string fileName, out bool cd, out string tempCation, out bool jan2) {
            jan2 = false;
            string section = "Main";
            tempCation = Ini.IniReadValue(section, "Caption", fileName);
            int childCount = 0;
            string s = Ini.IniReadValue(section, "Children Count", fileName);
            // int.TryParse sets its out value to 0 on failure, so a missing or malformed count
            // reads zero parts.
            int.TryParse(s, out childCount);
            s = Ini.IniReadValue(section, "CheckDigit", fileName);
            cd = (s == "1");
            int priceLength = 0;
            s = Ini.IniReadValue(section, "PriceLength", fileName);
            int.TryParse(s, out priceLength);
            s = Ini.IniReadValue(section, "NewBarType", fileName);
            jan2 = ( s == "1" );

            // The list is cleared only after the Main section is read. Existing children are lost
            // even when the file yields none.
            children.Clear();
            string strChild = "Child";
            int flag;
            for (int i = 0; i < childCount; i++) {
                string strChildName = strChild + (i + 1).ToString();
                OutputBarcodeChild child = new OutputBarcodeChild();
                s = Ini.IniReadValue(strChildName, "Type", fileName);
                // TryParse overwrites the -1 start and yields 0 on failure. A missing or
                // non-numeric type therefore lands below 1, and its section is skipped without
                // adding a child.
                int type = -1;
                int.TryParse(s, out type);
                if ( type < 1)
                    continue;
                // A type value that matches no case below still adds a child, which keeps its
                // default fields.
                OutputBarcodeChildType t = (OutputBarcodeChildType)type;
                switch (t) {
                    case OutputBarcodeChildType.Date:
                        child.ChildType = OutputBarcodeChildType.Date;
                        child.Caption = PartnerRes.DiscDate;
                        s = Ini.IniReadValue(strChildName, "Format", fileName);
                        // A format is accepted only when it has no space and an even length.
                        // Example: a six-character format is kept and sets DataLen 6. A
                        // five-character one is ignored, and the child keeps its default format
                        // and length.
                        if (s.IndexOf(" ") < 0 && (s.Length%2) == 0) {
                            child.DateFormat = s;
                            child.DataLen = child.DateFormat.Length;
                        }
                        break;
                    case OutputBarcodeChildType.DiscountMethod:
                        child.ChildType = OutputBarcodeChildType.DiscountMethod;
                        child.DataLen = 1;

                        s = Ini.IniReadValue(strChildName, "PercentDiscFlag", fileName);
                        // flag is shared by every flag read. Because TryParse always assigns it, a
                        // failed parse stores 0 rather than the previous flag.
                        int.TryParse(s, out flag);
                        child.PercentFlag = flag;

                        s = Ini.IniReadValue(strChildName, "PriceDiscFlag", fileName);
                        int.TryParse(s, out flag);
                        child.PriceFlag = flag;

                        s = Ini.IniReadValue(strChildName, "NewPriceFlag", fileName);
                        int.TryParse(s, out flag);
                        child.NewPriceFlag = flag;
                        break;
                    case OutputBarcodeChildType.DiscountValue:
                        child.ChildType = OutputBarcodeChildType.DiscountValue;
                        child.Caption = PartnerRes.DiscValue;
                        // The length comes from the Main section's PriceLength, not from this
                        // child's section.
                        child.DataLen = priceLength;

                        s = Ini.IniReadValue(strChildName, "PriceCheck", fileName);
                        child.PriceCheck = (s == "1");
                        break;
                    case OutputBarcodeChildType.FixText:
                        child.ChildType = OutputBarcodeChildType.FixText;
                        child.Caption = PartnerRes.DiscFixData;
                        child.FixText = Ini.IniReadValue(strChildName, "FixData", fileName);
                        // DataLen follows the text, so the text's length decides how many
                        // characters this part takes.
                        child.DataLen = child.FixText.Length;
                        break;
                    case OutputBarcodeChildType.NewPrice:
                        child.ChildType = OutputBarcodeChildType.NewPrice;
                        child.Caption = PartnerRes.DiscNewPrice;
                        child.DataLen = priceLength;
                        break;
                    case OutputBarcodeChildType.OldBarcodeData:
                        child.ChildType = OutputBarcodeChildType.OldBarcodeData;
                        // The fixed 13 matches WriteToIni storing no length for this type.
                        child.DataLen = 13;
                        break;
                    case OutputBarcodeChildType.OldBarcodeType:
                        child.ChildType = OutputBarcodeChildType.OldBarcodeType;
                        child.DataLen = 1;
                        s = Ini.IniReadValue(strChildName, "Jan13Flag", fileName);
                        int.TryParse(s, out flag);
                        child.Jan13Flag = flag;

                        s = Ini.IniReadValue(strChildName, "Jan8Flag", fileName);
                        int.TryParse(s, out flag);
                        child.Jan8Flag = flag;

                        s = Ini.IniReadValue(strChildName, "UpcaFlag", fileName);
                        int.TryParse(s, out flag);
                        child.UpcaFlag = flag;

                        s = Ini.IniReadValue(strChildName, "UpceFlag", fileName);
                        int.TryParse(s, out flag);
                        child.UpceFlag = flag;
                        break;
                    case OutputBarcodeChildType.OldPrice:
                        child.ChildType = OutputBarcodeChildType.OldPrice;
                        child.Caption = PartnerRes.DiscOldPrice;
                        child.DataLen = priceLength;
                        break;
                    case OutputBarcodeChildType.Time:
                        child.ChildType = OutputBarcodeChildType.Time;
                        child.Caption = PartnerRes.DiscTime;
                        s = Ini.IniReadValue(strChildName, "Format", fileName);
                        if (s.IndexOf(" ") < 0 && (s.Length % 2) == 0) {
                            child.TimeFormat = s;
                            child.DataLen = child.TimeFormat.Length;
                        }
                        break;
                    case OutputBarcodeChildType.UserNo:
                        s = Ini.IniReadValue(strChildName, "DataLen", fileName);
                        child.ChildType = OutputBarcodeChildType.UserNo;
                        child.Caption = PartnerRes.DiscUserNo;
                        int.TryParse(s, out flag);
                        child.DataLen = flag;
                        break;
                }
                    // A child is added for every type value of 1 or more, including values with no
                    // case above.
                    children.Add(child);
            }
         }
        #endregion 

        /// <summary>
        /// Number of leading children that HasChild and GetChildrenCount consider. It changes only
        /// through CurIndex; neither loader nor Copy touches it.
        /// </summary>
        int curIndex = 0;

        public int CurIndex {
            get { return curIndex; }
            set { curIndex = value; }
        }


        #region Read from layout  ===========
        /// <summary>
        /// Rebuilds the children from the layout's current child layout and returns the print
        /// length of its barcode discount item. It returns 0 when the layout is not a discount
        /// layout or has no such item; the list is cleared first, so it is empty in those cases. cd
        /// receives the add-check-digit setting and IsJan2 the layout's JAN2 setting, but only on
        /// success.
        /// </summary>
        public int ReadFromLayout(Layout layout, out bool cd) {
            cd = false;
            children.Clear();
            if (!layout.IsDiscLayout())
                return 0;
            ChildLayout currentChildLayout = layout.GetCurrentChildLayout();
            LayoutItemBaseCollection items = currentChildLayout.items;
            DiscountItem discountItem = null;
            // The first discount item of barcode type is the one used.
            foreach (LayoutItemBase item in items) {
                DiscountItem temp = item as DiscountItem;
                if (temp != null && temp.item.type == DiscountItemType.Barcode) {
                    discountItem = temp;
                    break;
                }
            }
            if (discountItem == null)
                return 0;

            int dateCount = 0;
            // Each name in the barcode's child list is looked up among the layout items. Found
            // items become fixed-text, date, time or user-number parts. Names not found are
            // compared with the Z001 to Z009 codes. A name that matches neither adds nothing, so
            // the list can be shorter than the name list.
            foreach (string child in discountItem.outBarcode.outBarcode.children) {
                LayoutItemBase info = items[child];
                if (info != null) {
                    if (info is TextItem) {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.Caption = info.itemBase.caption;
                        outputBarcodeChild.DataLen = info.itemBase.printLen;
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.FixText;
                        // A missing fix data number gives empty text rather than an error.
                        if (currentChildLayout.fixDatas.ContainsKey(info.itemBase.fixDataNo)) {
                            outputBarcodeChild.FixText = currentChildLayout.fixDatas[info.itemBase.fixDataNo];
                        } else {
                            outputBarcodeChild.FixText = "";
                        }
                        children.Add(outputBarcodeChild);
                    }
                    if (info is DateTimeItem) {
                        DateTimeItem dateTime = (DateTimeItem)info;
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        if (dateTime.item.timeType == TimeType.Date) {
                            outputBarcodeChild.ChildType = OutputBarcodeChildType.Date;
                            // Dots are removed so the length counts only the remaining characters.
                            // Example: an eight-character format holding two dots gives DataLen 6.
                            outputBarcodeChild.DataLen = dateTime.item.date.format.Replace(".", "").Length;
                            outputBarcodeChild.DateFormat = dateTime.item.date.format.Replace(".", "");
                        } else {
                            outputBarcodeChild.ChildType = OutputBarcodeChildType.Time;
                            // Times are handled the same way with colons removed. Example: a
                            // five-character format with one colon gives DataLen 4.
                            outputBarcodeChild.DataLen = dateTime.item.hour.format.Replace(":", "").Length;
                            outputBarcodeChild.TimeFormat = dateTime.item.hour.format.Replace(":", "");
                        }
                        children.Add(outputBarcodeChild);
                    }
                    DiscountItem temp = info as DiscountItem;
                    if (temp != null && temp.item.type == DiscountItemType.UserNo) {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.UserNo;
                        outputBarcodeChild.DataLen = info.itemBase.printLen;
                        children.Add(outputBarcodeChild);
                    }

                } else {
                    // Each Z code builds a part from the layout's discount settings instead of
                    // from a layout item.
                    if (child == "Z001") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.OldBarcodeData;
                        outputBarcodeChild.DataLen = 13;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z002") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.OldBarcodeType;
                        outputBarcodeChild.DataLen = 1;
                        outputBarcodeChild.Jan13Flag = layout.discount.jan13Flag;
                        outputBarcodeChild.Jan8Flag = layout.discount.jan8Flag;
                        outputBarcodeChild.UpcaFlag = layout.discount.upcaFlag;
                        outputBarcodeChild.UpceFlag = layout.discount.upceFlag;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z003") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.DataLen = 1;
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.DiscountMethod;
                        outputBarcodeChild.PercentFlag = layout.discount.percentOffFlag;
                        outputBarcodeChild.PriceFlag = layout.discount.priceOffFlag;
                        outputBarcodeChild.NewPriceFlag = layout.discount.newPriceFlag;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z004") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        // The length starts as the discount price length and is replaced by the
                        // print length of the first price or percent discount item, if there is
                        // one.
                        outputBarcodeChild.DataLen = layout.discount.discountPriceLen;
                        foreach (LayoutItemBase item in items) {
                            DiscountItem temp = item as DiscountItem;
                            if (temp != null && (temp.item.type == DiscountItemType.PriceDisc ||
                                temp.item.type == DiscountItemType.PercentDisc)) {
                                outputBarcodeChild.DataLen = temp.item.printLen;
                                break;
                            }
                        }
                        // PriceCheck is only ever set to true here; otherwise it keeps the value a
                        // new child starts with.
                        if (discountItem.outBarcode.outBarcode.isPriceCheck) {
                            outputBarcodeChild.PriceCheck = true;
                        }
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.DiscountValue;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z005") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        // The length falls back to the discount price length unless an old price
                        // item supplies its print length.
                        outputBarcodeChild.DataLen = layout.discount.discountPriceLen;
                        foreach (LayoutItemBase item in items) {
                            DiscountItem temp = item as DiscountItem;
                            if (temp != null && temp.item.type == DiscountItemType.OldPrice) {
                                outputBarcodeChild.DataLen = item.itemBase.printLen;
                                break;
                            }
                        }
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.OldPrice;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z006") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.DataLen = layout.discount.discountPriceLen;
                        foreach (LayoutItemBase item in items) {
                            DiscountItem temp = item as DiscountItem;
                            if (temp != null && temp.item.type == DiscountItemType.NewPrice) {
                                outputBarcodeChild.DataLen = item.itemBase.printLen;
                                break;
                            }
                        }
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.NewPrice;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z007") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.Term;
                        // The term part takes its length from the length of the term format
                        // string.
                        outputBarcodeChild.DataLen = layout.discount.termFormat.Length;
                        outputBarcodeChild.Term = layout.discount.term;
                        outputBarcodeChild.TermFormat = layout.discount.termFormat;
                        outputBarcodeChild.TermData = layout.discount.termData;
                        outputBarcodeChild.TermNoFlagCompare = layout.discount.termNoFlagCompare;
                        outputBarcodeChild.TermNoCheck = layout.discount.termNoCheck;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z008") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.DataLen = 1;
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.TermFlag;
                        outputBarcodeChild.TermAllFlag = layout.discount.termAllFlag;
                        outputBarcodeChild.TermMDFlag = layout.discount.termMDFlag;
                        outputBarcodeChild.TermNoFlag = layout.discount.termNoFlag;
                        outputBarcodeChild.TermNoscan = layout.discount.termNoscan;
                        outputBarcodeChild.TermPrinterCheck = layout.discount.isTermPrinterCheck;
                        outputBarcodeChild.TermNeo7FixData = layout.discount.isTermNeo7FixData;
                        children.Add(outputBarcodeChild);
                    }
                    if (child == "Z009") {
                        OutputBarcodeChild outputBarcodeChild = new OutputBarcodeChild();
                        outputBarcodeChild.ChildType = OutputBarcodeChildType.Inherit;
                        // The first Z009 takes its length from item %013 and each later one from
                        // %014. dateCount rises even when the item is missing, so after a skipped
                        // first Z009 the next one still uses %014. The continue moves to the next
                        // name without adding a part.
                        if (dateCount > 0) {
                            dateCount++;
                            string name = "%014";
                            if (items[name] == null)
                                continue;
                            outputBarcodeChild.DataLen = items[name].itemBase.dataLen;
                            children.Add(outputBarcodeChild);
                        } else {
                            dateCount++;
                            string name = "%013";
                            if (items[name] == null)
                                continue;
                            outputBarcodeChild.DataLen = items[name].itemBase.dataLen;
                            children.Add(outputBarcodeChild);
                        }
                    }
                }
            }

            // These are set only after all parts are built. The early returns above leave cd false
            // and IsJan2 unchanged.
            cd = discountItem.outBarcode.outBarcode.isAddCd;
            IsJan2 = layout.discount.isJan2;
            return discountItem.item.printLen;
        }
        #endregion

        /// <summary>
        /// Counts children of type t among the first CurIndex entries. Unlike HasChild, this method
        /// does not check against Count, so CurIndex must not exceed the list size or the list
        /// indexer throws.
        /// </summary>
        internal int GetChildrenCount(OutputBarcodeChildType t) {
            int count = 0;
            for (int i = 0; i < curIndex; i++) {
                OutputBarcodeChild child = children[i];
                if (child.ChildType == t) {
                    count++;
                }
            }
            return count;
        }
    }
}
