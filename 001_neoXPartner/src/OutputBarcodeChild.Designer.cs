namespace neoXPartner
{
    [System.Serializable]
    public class OutputBarcodeChild
    {
        //M4282対応　定数を追加
        public const int TermFormatLength = 14;

        private OutputBarcodeChildType childType;
        private string dateFormat;
        private string timeFormat;
        private int dataLen;

        public OutputBarcodeChildType ChildType
        {
            get { return this.childType; }
            set { this.childType = value; }
        }
        public string Caption
        {
            get { return this.caption; }
            set { this.caption = value; }
        }
        public bool PriceCheck
        {
            get { return this.priceCheck; }
            set { this.priceCheck = value; }
        }
        public string FixText
        {
            get { return this.fixText; }
            set { this.fixText = value; }
        }
        public string DateFormat
        {
            get { return this.dateFormat; }
            set { this.dateFormat = value; }
        }
        public string TimeFormat
        {
            get { return this.timeFormat; }
            set { this.timeFormat = value; }
        }
        public int DataLen
        {
            get { return this.dataLen; }
            set { this.dataLen = value; }
        }
        public int Jan13Flag
        {
            get { return this.jan13Flag; }
            set { this.jan13Flag = value; }
        }
        public int Jan8Flag
        {
            get { return this.jan8Flag; }
            set { this.jan8Flag = value; }
        }
        public int UpcaFlag
        {
            get { return this.upcaFlag; }
            set { this.upcaFlag = value; }
        }
        public int UpceFlag
        {
            get { return this.upceFlag; }
            set { this.upceFlag = value; }
        }
        public int PercentFlag
        {
            get { return this.percentFlag; }
            set { this.percentFlag = value; }
        }
        public int PriceFlag
        {
            get { return this.priceFlag; }
            set { this.priceFlag = value; }
        }
        public int NewPriceFlag
        {
            get { return this.newPriceFlag; }
            set { this.newPriceFlag = value; }
        }

        //　←　M4282対応追加

        public byte Term
        {
            get { return this.term; }
            set { this.term = value; }
        }

        public string TermFormat
        {
            get { return this.termFormat; }
            set { this.termFormat = value; }
        }

        public string TermData
        {
            get { return this.termData; }
            set { this.termData = value; }
        }

        public byte TermAllFlag
        {
            get { return this.termAllFlag; }
            set { this.termAllFlag = value; }
        }

        public byte TermMDFlag
        {
            get { return this.termMDFlag; }
            set { this.termMDFlag = value; }
        }

        public byte TermNoFlag
        {
            get { return this.termNoFlag; }
            set { this.termNoFlag = value; }
        }

        public byte TermNoscan
        {
            get { return this.termNoscan; }
            set { this.termNoscan = value; }
        }

        public byte TermNoFlagCompare
        {
            get { return this.termNoFlagCompare; }
            set { this.termNoFlagCompare = value; }
        }

        public string TermNoCheck
        {
            get { return this.termNoCheck; }
            set { this.termNoCheck = value; }
        }

        public bool TermPrinterCheck
        {
            get { return this.termPrinterCheck; }
            set { this.termPrinterCheck = value; }
        }

        public bool TermNeo7FixData
        {
            get { return this.termNeo7FixData; }
            set { this.termNeo7FixData = value; }
        }


        public override bool Equals(object obj)
        {
            OutputBarcodeChild child = obj as OutputBarcodeChild;
            if (child == null)
            {
                return false;
            }
            if (child.caption != this.caption)
            {
                return false;
            }
            if (child.upceFlag != this.upceFlag)
            {
                return false;
            }
            if (child.upcaFlag != this.upcaFlag)
            {
                return false;
            }
            if (child.timeFormat != this.timeFormat)
            {
                return false;
            }
            if (child.priceFlag != this.priceFlag)
            {
                return false;
            }
            if (child.percentFlag != this.percentFlag)
            {
                return false;
            }
            if (child.newPriceFlag != this.newPriceFlag)
            {
                return false;
            }
            if (child.jan8Flag != this.jan8Flag)
            {
                return false;
            }
            if (child.jan13Flag != this.jan13Flag)
            {
                return false;
            }
            if (child.fixText != this.fixText)
            {
                return false;
            }
            if (child.dateFormat != this.dateFormat)
            {
                return false;
            }
            if (child.dataLen != this.dataLen)
            {
                return false;
            }
            if (child.childType != this.childType)
            {
                return false;
            }
            if (child.priceCheck != this.priceCheck)
            {
                return false;
            }

            //M4282対応 以下を追加
            if (child.term != this.term)
            {
                return false;
            }
            if (child.TermFormat != this.TermFormat)
            {
                return false;
            }
            if (child.termData != this.termData)
            {
                return false;
            }
            if (child.termAllFlag != this.termAllFlag)
            {
                return false;
            }
            if (child.termMDFlag != this.termMDFlag)
            {
                return false;
            }
            if (child.TermNoFlag != this.TermNoFlag)
            {
                return false;
            }
            if (child.termNoscan != this.termNoscan)
            {
                return false;
            }
            if (child.termNoFlagCompare != this.termNoFlagCompare)
            {
                return false;
            }
            if (child.termNoCheck != this.termNoCheck)
            {
                return false;
            }
            if (child.termPrinterCheck != this.termPrinterCheck)
            {
                return false;
            }
            if (child.termNeo7FixData != this.termNeo7FixData)
            {
                return false;
            }

            return true;
        }

        public bool EqualsEx(object obj)
        {
            OutputBarcodeChild child = obj as OutputBarcodeChild;
            if (child == null)
            {
                return false;
            }
            switch (childType)
            {
                case OutputBarcodeChildType.Date:
                    if (child.dateFormat != this.dateFormat)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.DiscountMethod:
                    if (child.priceFlag != this.priceFlag)
                    {
                        return false;
                    }
                    if (child.percentFlag != this.percentFlag)
                    {
                        return false;
                    }
                    if (child.newPriceFlag != this.newPriceFlag)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.DiscountValue:
                    if (child.priceCheck != this.priceCheck)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.FixText:
                    if (child.fixText != this.fixText)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.Inherit:
                    if (child.fixText != this.fixText)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.NewPrice:
                    break;
                case OutputBarcodeChildType.OldBarcodeData:
                    break;
                case OutputBarcodeChildType.OldBarcodeType:
                    if (child.upceFlag != this.upceFlag)
                    {
                        return false;
                    }
                    if (child.upcaFlag != this.upcaFlag)
                    {
                        return false;
                    }
                    if (child.jan8Flag != this.jan8Flag)
                    {
                        return false;
                    }
                    if (child.jan13Flag != this.jan13Flag)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.OldPrice:
                    break;
                case OutputBarcodeChildType.Time:
                    if (child.timeFormat != this.timeFormat)
                    {
                        return false;
                    }
                    break;
                case OutputBarcodeChildType.UserNo:
                    break;

                //M4282対応
                case OutputBarcodeChildType.Term:
                    if (child.term != this.term)
                    {
                        return false;
                    }
                    if (child.TermFormat != this.TermFormat)
                    {
                        return false;
                    }
                    if (child.termData != this.termData)
                    {
                        return false;
                    }
                    if (child.TermNoFlagCompare != this.TermNoFlagCompare)
                    {
                        return false;
                    }
                    if (child.termNoCheck != this.termNoCheck)
                    {
                        return false;
                    }
                    break;

                //M4282対応
                case OutputBarcodeChildType.TermFlag:
                    if (child.termAllFlag != this.termAllFlag)
                    {
                        return false;
                    }
                    if (child.termMDFlag != this.termMDFlag)
                    {
                        return false;
                    }
                    if (child.TermNoFlag != this.TermNoFlag)
                    {
                        return false;
                    }
                    if (child.termNoscan != this.termNoscan)
                    {
                        return false;
                    }
                    if (child.termPrinterCheck != this.termPrinterCheck)
                    {
                        return false;
                    }
                    if (child.termNeo7FixData != this.termNeo7FixData)
                    {
                        return false;
                    }
                    break;
            }

            if (child.dataLen != this.dataLen)
            {
                return false;
            }
            if (child.childType != this.childType)
            {
                return false;
            }
            return true;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public OutputBarcodeChild Copy()
        {
            OutputBarcodeChild child = new OutputBarcodeChild();
            child.caption = this.caption;
            child.childType = this.childType;
            child.dataLen = this.dataLen;
            child.dateFormat = this.dateFormat;
            child.fixText = this.fixText;
            child.jan13Flag = this.jan13Flag;
            child.jan8Flag = this.jan8Flag;
            child.newPriceFlag = this.newPriceFlag;
            child.percentFlag = this.percentFlag;
            child.priceFlag = this.priceFlag;
            child.timeFormat = this.timeFormat;
            child.upcaFlag = this.upcaFlag;
            child.upceFlag = this.upceFlag;
            child.priceCheck = this.priceCheck;

            child.term = this.term;
            child.TermFormat = this.TermFormat;
            child.termData = this.termData;
            child.termAllFlag = this.termAllFlag;
            child.termMDFlag = this.termMDFlag;
            child.termNoFlag = this.termNoFlag;
            child.termNoscan = this.termNoscan;
            child.TermNoFlagCompare = this.TermNoFlagCompare;
            child.termNoCheck = this.termNoCheck;
            child.termPrinterCheck = this.termPrinterCheck;
            child.termNeo7FixData = this.termNeo7FixData;
            return child;
        }


        public override string ToString()
        {
            string str = "";
            switch (this.childType)
            {
                case OutputBarcodeChildType.Date:
                    str = PartnerRes.DiscDate + string.Format(PartnerRes.DiscDataLen, DataLen);
                    str += "\r\n" + PartnerRes.DiscDateFormat + "：" + this.dateFormat;
                    break;
                case OutputBarcodeChildType.DiscountMethod:
                    str = PartnerRes.DiscMethod + "\r\n";
                    str += PartnerRes.DiscPercentFlag + "：\t\t" + percentFlag.ToString() + "\r\n";
                    str += PartnerRes.DiscPriceFlag + "：\t\t" + priceFlag.ToString() + "\r\n";
                    str += PartnerRes.DiscNewPriceFlag + "：\t" + newPriceFlag.ToString();
                    break;
                case OutputBarcodeChildType.DiscountValue:
                    str = PartnerRes.DiscValue + string.Format(PartnerRes.DiscDataLen, DataLen);
                    if (this.priceCheck)
                    {
                        str += "\r\n" + PartnerRes.DiscPriceCheck;
                    }
                    break;
                case OutputBarcodeChildType.FixText:
                    str = PartnerRes.DiscFixData + string.Format(PartnerRes.DiscDataLen, DataLen);
                    str += "\r\n" + PartnerRes.DiscFixTextData + "：" + this.fixText;
                    break;
                case OutputBarcodeChildType.NewPrice:
                    str = PartnerRes.DiscNewPrice + string.Format(PartnerRes.DiscDataLen, DataLen);
                    break;
                case OutputBarcodeChildType.OldBarcodeData:
                    str = PartnerRes.DiscOldBarData;
                    break;
                case OutputBarcodeChildType.OldBarcodeType:
                    str = PartnerRes.DiscOldBarType + "\r\n";
                    str += "JAN13：\t" + Jan13Flag.ToString() + "\r\n";
                    str += "JAN8：\t\t" + jan8Flag.ToString() + "\r\n";
                    str += "UPCA：\t\t" + upcaFlag.ToString() + "\r\n";
                    str += "UPCE：\t\t" + upceFlag.ToString();
                    break;
                case OutputBarcodeChildType.OldPrice:
                    str = PartnerRes.DiscOldPrice + string.Format(PartnerRes.DiscDataLen, DataLen);
                    break;
                case OutputBarcodeChildType.Time:
                    str = PartnerRes.DiscTime + string.Format(PartnerRes.DiscDataLen, DataLen);
                    str += "\r\n" + PartnerRes.DiscTimeFormat + "：" + this.timeFormat;
                    break;
                case OutputBarcodeChildType.UserNo:
                    str = PartnerRes.DiscUserNo + string.Format(PartnerRes.DiscDataLen, DataLen);
                    break;

                //M4282対応
                case OutputBarcodeChildType.Term:
                    str = PartnerRes.DiscTerm + string.Format(PartnerRes.DiscDataLen, DataLen) + "\r\n";
                    str += "neo7で生成：\t" + ((term == 0) ? "手入力" : "固定値") + "\r\n";
                    str += "フォーマット：\t" + TermFormat + "\r\n";
                    str += "データ：\t" + termData + "\r\n";
                    str += "チェック方式：\t" + ((termNoFlagCompare == 0) ? "チェックしない" : (termNoFlagCompare == 1) ? "全チェック" : "月日のみチェック") + "\r\n";
                    if (termNoCheck != "")
                    {
                        str += "時間無視：\t" + termNoCheck.ToString();
                    }
                    break;
                case OutputBarcodeChildType.TermFlag:
                    str = PartnerRes.DiscTermFlag + string.Format(PartnerRes.DiscDataLen, DataLen) + "\r\n";
                    str += "全て：\t\t" + termAllFlag.ToString() + "\r\n";
                    str += "月日のみ：\t" + termMDFlag.ToString() + "\r\n";
                    str += "しない：\t" + TermNoFlag.ToString() + "\r\n";
                    str += "チェックフラグ無視許可：\t" + termPrinterCheck.ToString().ToUpper() + "\r\n";
                    str += "neo7で生成：\t" + ((termNeo7FixData) ? termNoscan.ToString() : "リストから選択");
                    break;

                case OutputBarcodeChildType.Inherit:
                    str = PartnerRes.DiscInherit + string.Format(PartnerRes.DiscDataLen, DataLen) + "\r\n";
                    break;
            }

            return str;
        }
        public static OutputBarcodeChildType GetChildTypeFromString(string msg)
        {
            OutputBarcodeChildType none = OutputBarcodeChildType.None;
            if (msg == PartnerRes.DiscValue)
            {
                none = OutputBarcodeChildType.DiscountValue;
            }
            if (msg == PartnerRes.DiscUserNo)
            {
                none = OutputBarcodeChildType.UserNo;
            }
            if (msg == PartnerRes.DiscTime)
            {
                none = OutputBarcodeChildType.Time;
            }
            if (msg == PartnerRes.DiscOldPrice)
            {
                none = OutputBarcodeChildType.OldPrice;
            }
            if (msg == PartnerRes.DiscOldBarType)
            {
                none = OutputBarcodeChildType.OldBarcodeType;
            }
            if (msg == PartnerRes.DiscOldBarData)
            {
                none = OutputBarcodeChildType.OldBarcodeData;
            }
            if (msg == PartnerRes.DiscNewPrice)
            {
                none = OutputBarcodeChildType.NewPrice;
            }
            if (msg == PartnerRes.DiscMethod)
            {
                none = OutputBarcodeChildType.DiscountMethod;
            }
            if (msg == PartnerRes.DiscFixData)
            {
                none = OutputBarcodeChildType.FixText;
            }
            if (msg == PartnerRes.DiscDate)
            {
                none = OutputBarcodeChildType.Date;
            }

            if (msg == PartnerRes.DiscTerm)
            {
                none = OutputBarcodeChildType.Term;
            }
            if (msg == PartnerRes.DiscTermFlag)
            {
                none = OutputBarcodeChildType.TermFlag;
            }

            if (msg == PartnerRes.DiscInherit)
            {
                none = OutputBarcodeChildType.Inherit;
            }

            return none;
        }
        public static string GetChildString(OutputBarcodeChildType t)
        {
            string str = "";
            switch (t)
            {
                case OutputBarcodeChildType.Date:
                    str = PartnerRes.DiscDate;
                    break;
                case OutputBarcodeChildType.DiscountMethod:
                    str = PartnerRes.DiscMethod;
                    break;
                case OutputBarcodeChildType.DiscountValue:
                    str = PartnerRes.DiscValue;
                    break;
                case OutputBarcodeChildType.FixText:
                    str = PartnerRes.DiscFixData;
                    break;
                case OutputBarcodeChildType.NewPrice:
                    str = PartnerRes.DiscNewPrice;
                    break;
                case OutputBarcodeChildType.OldBarcodeData:
                    str = PartnerRes.DiscOldBarData;
                    break;
                case OutputBarcodeChildType.OldBarcodeType:
                    str = PartnerRes.DiscOldBarType;
                    break;
                case OutputBarcodeChildType.OldPrice:
                    str = PartnerRes.DiscOldPrice;
                    break;
                case OutputBarcodeChildType.Time:
                    str = PartnerRes.DiscTime;
                    break;
                case OutputBarcodeChildType.UserNo:
                    str = PartnerRes.DiscUserNo;
                    break;

                case OutputBarcodeChildType.Term:
                    str = PartnerRes.DiscTerm;
                    break;

                case OutputBarcodeChildType.TermFlag:
                    str = PartnerRes.DiscTermFlag;
                    break;

                case OutputBarcodeChildType.Inherit:
                    str = PartnerRes.DiscInherit;
                    break;
            }
            return str;
        }


        #region プロパティ
        private string caption = "";
        private bool priceCheck = false;
        private string fixText = "";
        private int jan13Flag = 1;
        private int jan8Flag = 3;
        private int upcaFlag = 2;
        private int upceFlag = 6;
        private int percentFlag = 1;
        private int priceFlag = 2;
        private int newPriceFlag = 3;

        private byte term = 0;

        private string termFormat = "MMDDhh"; //M4282対応　与えられた桁数まで切り詰めて使用 (NEO6固定)

        private string termData = "";   //M4282対応　

        private byte termAllFlag = 1;   //チェックのみ(Neo5互換)
        private byte termMDFlag = 2;    //月日のみチェック　※1ユーザ用はこちらをセット
        private byte termNoFlag = 0;    //チェックしない

        private byte termNoscan = 3;   //neo内省略

        private byte termNoFlagCompare = 0; //期間の比較方法
        private string termNoCheck = "";    //比較フラグOFF

        private bool termPrinterCheck = false;
        private bool termNeo7FixData = false;
        #endregion

    }
}
