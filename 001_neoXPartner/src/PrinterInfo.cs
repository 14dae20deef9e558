/*
 * Parses a JSON array of info groups from a system-information string and answers simple questions
 * about it. Only the group whose name equals printerInfoGroupName is searched. Each item is a
 * label/value pair, and labels are compared exactly with the label constants. IsNeo10 looks only
 * at the first version item it finds, while GetPrinterInfo_Simple keeps the last value seen for
 * each label and otherwise returns empty strings.
 */
using System;
using System.Collections.Generic;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;

namespace neoXPartner
{
    /// <summary>
    /// プリンタ情報
    /// </summary>
    public class PrinterInfo
    {
        /// <summary>
        /// These label texts are matched exactly against InfoItem.first, and either of the two
        /// version labels counts.
        /// </summary>
        public const string printerIdText = "機械番号";
        public const string printerVerText1 = "システムバージョン";
        public const string printerVerText2 = "システム";
        public const string storeIdText = "店舗番号";
        public const string departmentIdText = "部門番号";
        public const string printerInfoGroupName = "プリンタ情報";

        private string sysInfo;

        /// <summary>
        /// Stays an empty list when deserialising returns null.
        /// </summary>
        public List<PrinterInfoGroup> groups = new List<PrinterInfoGroup>();

        public PrinterInfo(string sysInfo)
        {
            this.sysInfo = sysInfo;
            PrinterInfoGroup[] info = Json.Deserialize<PrinterInfoGroup[]>(sysInfo);
            if (info != null)
            {
                this.groups = new List<PrinterInfoGroup>(info);
            }
        }

        /// <summary>
        /// neo10かどうか
        /// </summary>
        /// <returns></returns>
        public bool IsNeo10()
        {
            // Returns at the first version item in a matching group. A value of "neo10 v1" gives
            // true and "neo9" gives false, and with no version item the result is false. The match
            // is case-sensitive.
            foreach (PrinterInfoGroup group in this.groups)
            {
                if (group.groupName == PrinterInfo.printerInfoGroupName)
                {
                    foreach (PrinterInfoGroup.InfoItem item in group.subList)
                    {
                        if (item.first == PrinterInfo.printerVerText1 || item.first == PrinterInfo.printerVerText2)
                        {
                            return (item.second.IndexOf("neo10") >= 0);
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// プリンタ情報を見る（簡易）
        /// </summary>
        /// <param name="printerVer"></param>
        /// <param name="printerID"></param>
        /// <param name="storeId"></param>
        /// <param name="departmentId"></param>
        public void GetPrinterInfo_Simple(out string printerVer, out string printerID, out string storeId, out string departmentId)
        {
            // Every out value starts empty, so a label that is absent comes back as "".
            printerVer = "";
            printerID = "";
            storeId = "";
            departmentId = "";

            // There is no early exit, so a later item or group with the same label overwrites an
            // earlier value.
            foreach (PrinterInfoGroup group in this.groups)
            {
                if (group.groupName == PrinterInfo.printerInfoGroupName)
                {
                    foreach (PrinterInfoGroup.InfoItem item in group.subList)
                    {
                        if (item.first == PrinterInfo.printerVerText1 || item.first == PrinterInfo.printerVerText2)
                        {
                            printerVer = item.second;
                        }

                        if (item.first == PrinterInfo.printerIdText)
                        {
                            printerID = item.second;
                        }

                        if (item.first == PrinterInfo.storeIdText)
                        {
                            storeId = item.second;
                        }

                        if (item.first == PrinterInfo.departmentIdText)
                        {
                            departmentId = item.second;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Info
        /// </summary>
        class InfoGroup
        {
            /// <summary>
            /// groups
            /// </summary>
            public PrinterInfoGroup[] groups = null;

            /// <summary>
            /// 宣言
            /// </summary>
            public InfoGroup()
            {
            }
        }


    }
}
