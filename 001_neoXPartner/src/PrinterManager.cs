/*
 * Keeps one shared list of printer objects and finds, reuses, rebuilds or disposes them by guid or
 * by connection settings. Callers get the single instance through GetPrinterManager and then work
 * on printerList through its methods. GetAPrinter first rebuilds disposed entries or reopens
 * closed ones before it adds a new printer. ClearPrinter disposes every entry and, when the saved
 * setting is USB, also disposes Adb.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 打印機管理者
    /// </summary>
    public class PrinterManager
    {
        /// <summary>
        /// 建構式
        /// </summary>
        private PrinterManager()
        {
        }

        /// <summary>
        /// 打印機管理者
        /// </summary>
        private static PrinterManager instance = null;

        /// <summary>
        /// 取得打印機管理者
        /// </summary>
        /// <returns>打印機管理者</returns>
        public static PrinterManager GetPrinterManager()
        {
            // The instance is created lazily on the first call, and every later call returns that
            // same object.
            if (instance == null)
            {
                instance = new PrinterManager();
            }

            return instance;
        }

        /// <summary>
        /// 打印機清單
        /// </summary>
        public List<neoPrinter> printerList = new List<neoPrinter>();

        /// <summary>
        /// 取得打印機
        /// </summary>
        /// <param name="guid">打印機guid</param>
        /// <returns>打印機</returns>
        public neoPrinter GetPrinter(PartnerGUId guid)
        {
            // Scans in list order and returns the first entry whose guid equals the argument, or
            // null when none matches or the list is empty.
            for (int i = 0; i < printerList.Count; i++)
            {
                if (printerList[i].guid.Equals(guid))
                {
                    return printerList[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 移除打印機
        /// </summary>
        /// <param name="guid">打印機guid</param>
        public void RemovePrinter(PartnerGUId guid)
        {
            // Only the first matching entry is disposed and removed, and the method then returns
            // at once; with no match nothing happens.
            for (int i = 0; i < printerList.Count; i++)
            {
                if (printerList[i].guid.Equals(guid))
                {
                    printerList[i].Dispose();
                    printerList.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 打印機物件是否存在
        /// </summary>
        /// <param name="printer">打印機</param>
        /// <returns>是否存在</returns>
        public bool ContainPrinter(neoPrinter printer)
        {
            // The printer must not be null, because its guid is read for each entry. On an empty
            // list the method returns false without reading it.
            for (int i = 0; i < printerList.Count; i++)
            {
                if (printerList[i].guid.Equals(printer.guid))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 打印機guid是否存在
        /// </summary>
        /// <param name="guid">打印機guid</param>
        /// <returns>是否存在</returns>
        public bool ContainPrinter(PartnerGUId guid)
        {
            // Same match rule as GetPrinter, but it returns only whether an entry was found.
            for (int i = 0; i < printerList.Count; i++)
            {
                if (printerList[i].guid.Equals(guid))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 清除打印機
        /// </summary>
        public void ClearPrinter()
        {
            // Disposes each printer before the list is emptied, so no entry is dropped while still
            // holding its connection.
            foreach (neoPrinter item in printerList)
            {
                item.Dispose();
            }

            printerList.Clear();

            // Re-reads the connection setting so the USB check below uses the saved value, not a
            // stale one.
            ComSetting.Read();

            if (ComSetting.comType == PrinterComTypeEnum.USB)
            {
                Adb.Dispose();
            }
        }

        /// <summary>
        /// 取得打印機
        /// </summary>
        /// <param name="comType">接続方式</param>
        /// <param name="ip">ip位址</param>
        /// <param name="port">port</param>
        /// <returns>打印機</returns>
        public neoPrinter GetAPrinter(PrinterComTypeEnum comType, string ip, int port)
        {
            //重啟ADB USB清楚打印機
            if (comType == PrinterComTypeEnum.USB)
            {
                // When the ADB check fails, every USB entry is disposed but kept in the list. The
                // lookup below then finds it with IsDisposed set and replaces it in place with a
                // freshly initialised printer.
                if (!Adb.CheckAdb())
                {
                    foreach (neoPrinter item in printerList)
                    {
                        if (item.comType.comType == PrinterComTypeEnum.USB)
                        {
                            item.Dispose();
                        }
                    }
                }
            }

            // An entry matches when its connection type equals comType; for Socket its ip and port
            // must also match. A USB request therefore takes the first USB entry.
            for (int i = 0; i < printerList.Count; i++)
            {
                neoPrinter printerX = printerList[i];

                if (printerX.comType.comType != comType)
                {
                    continue;
                }

                if (comType == PrinterComTypeEnum.Socket)
                {
                    if (printerX.comType.ip != ip)
                    {
                        continue;
                    }

                    if (printerX.comType.port != port)
                    {
                        continue;
                    }
                }

                if (printerX.IsDisposed)
                {
                    // A disposed entry cannot be reused, so a new printer with the same connection
                    // settings takes its slot at index i. The list keeps its order and length.
                    printerX = new neoXPrinter();

                    if (comType == PrinterComTypeEnum.USB)
                    {
                        printerX.comType.comType = comType;
                    }

                    if (comType == PrinterComTypeEnum.Socket)
                    {
                        printerX.comType.comType = comType;
                        printerX.comType.ip = ip;
                        printerX.comType.port = port;
                    }

                    printerX.Init();
                    printerList[i] = printerX;
                    return printerX;
                }
                else
                {
                    // A live entry whose port is closed is initialised again in place rather than
                    // replaced.
                    if (!printerX.com.IsOpened())
                    {
                        printerX.Init();
                    }

                    return printerX;
                }
            }

            // No entry matched, so a new printer is configured, initialised and appended. Later
            // calls with the same settings then find it.
            neoXPrinter printerV3 = new neoXPrinter();

            if (comType == PrinterComTypeEnum.USB)
            {
                printerV3.comType.comType = comType;
            }

            if (comType == PrinterComTypeEnum.Socket)
            {
                printerV3.comType.comType = comType;
                printerV3.comType.ip = ip;
                printerV3.comType.port = port;
            }

            printerV3.Init();
            printerList.Add(printerV3);
            return printerV3;
        }
    }
}
