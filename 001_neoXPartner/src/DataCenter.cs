/*
 * Keeps the shared editing state in one DataCenter instance, created on first use. It holds the
 * label data list (PartnerData), the GUID of the selected entry, printer data, a label manager and
 * an EncodeTransfer passed to new label data. Callers reach it through GetData or GetET. GUID
 * lookups scan a list in order and return or remove the first match. MasterData is label data
 * tagged with the data system it is the master for, and GetMasterData finds it.
 */
namespace neoXPartner
{
    using System.Collections.Generic;

    /// <summary>
    /// 現在のラベルを記憶する
    /// </summary>
    public class DataCenter
    {
        #region Variable

        /// <summary>
        /// 自身
        /// </summary>
        private static DataCenter instance;

        /// <summary>
        /// Although this is created with Unicode, the constructor switches it to Shift_jis, because
        /// field initializers run before the constructor body.
        /// </summary>
        public EncodeTransfer et = new EncodeTransfer(EncodeType.Unicode);

        /// <summary>
        /// 現在のパートナーデータ
        /// </summary>
        public PartnerGUId currentPartnerDataGUID = new PartnerGUId();

        /// <summary>
        /// パートナーデータ
        /// </summary>
        public List<PartnerData> partnerDatas = new List<PartnerData>();

        /// <summary>
        /// プリンタ（上り）データ
        /// </summary>
        public List<PrinterData> printerData = new List<PrinterData>();

        /// <summary>
        /// ラベルマネージャ
        /// </summary>
        public DalvenexLabelManager labelManager = new DalvenexLabelManager();
        #endregion

        #region Constructor
        private DataCenter()
        {
            et.EnType = EncodeType.Shift_jis;
        }
        #endregion

        #region Method
        /// <summary>
        /// 現在のシールデータを返す
        /// </summary>
        /// <returns></returns>
        public PartnerData GetCurrentPartnerData()
        {
            // Returns null when no entry in partnerDatas has the current GUID.
            return this.GetPartnerData(this.currentPartnerDataGUID);
        }

        /// <summary>
        /// 作成されているジョブデータから引数のガイドのデータを返す
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public PartnerData GetPartnerData(string guid)
        {
            // A linear scan compares guid strings. The first match is returned, and null comes
            // back when nothing matches.
            for (int i = 0; i < this.partnerDatas.Count; i++)
            {
                if (this.partnerDatas[i].guid.guid == guid)
                {
                    return this.partnerDatas[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 作成されているジョブデータから引数のガイドのデータを返す
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public PartnerData GetPartnerData(PartnerGUId guid)
        {
            return this.GetPartnerData(guid.guid);
        }

        /// <summary>
        /// 引数のガイドのパートナーデータを外す
        /// </summary>
        /// <param name="guid"></param>
        public void RemovePartnerData(string guid)
        {
            for (int i = 0; i < this.partnerDatas.Count; i++)
            {
                if (this.partnerDatas[i].guid.guid == guid)
                {
                    // Only the first match is removed. currentPartnerDataGUID is not touched and
                    // may then name data that is no longer in the list.
                    this.partnerDatas.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 引数のガイドのパートナーデータを外す
        /// </summary>
        /// <param name="guid"></param>
        public void RemovePartnerData(PartnerGUId guid)
        {
            this.RemovePartnerData(guid.guid);
        }

        /// <summary>
        /// 引数のガイドのプリンタデータを返す
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public PrinterData GetPrinterData(string guid)
        {
            for (int i = 0; i < this.printerData.Count; i++)
            {
                if (this.printerData[i].guid.guid == guid)
                {
                    return this.printerData[i];
                }
            }

            return null;
        }

        /// <summary>
        /// 引数のガイドのプリンタデータを返す
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public PrinterData GetPrinterData(PartnerGUId guid)
        {
            return this.GetPrinterData(guid.guid);
        }

        /// <summary>
        /// 引数のガイドのプリンタデータを外す
        /// </summary>
        /// <param name="guid"></param>
        public void RemovePrinterData(string guid)
        {
            for (int i = 0; i < this.printerData.Count; i++)
            {
                if (this.printerData[i].guid.guid == guid)
                {
                    this.printerData.RemoveAt(i);
                    return;
                }
            }
        }

        /// <summary>
        /// 引数のガイドのプリンタデータを外す
        /// </summary>
        /// <param name="guid"></param>
        public void RemovePrinterData(PartnerGUId guid)
        {
            this.RemovePrinterData(guid.guid);
        }


        /// <summary>
        /// シールデータを新規で作成する
        /// </summary>
        public PartnerData NewPartnerData(bool addToList = true, DataSystemEnum systemId = DataSystemEnum.Std)
        {
            var partnerData = new PartnerData();
            // et is assigned before InitALayout runs, and InitALayout also receives it.
            partnerData.et = et;
            partnerData.InitALayout((ProgramSetting.defaultLabelCaption), et, systemId);

            partnerData.printerMenuManager.InitDefaultMenu(partnerData.imageManager, et);
            // With addToList, the new data joins partnerDatas and becomes current, and its GUID is
            // stored through guid.Copy(). Without it, the data is only returned.
            if (addToList)
            {
                this.partnerDatas.Add(partnerData);
                this.currentPartnerDataGUID = partnerData.guid.Copy();
            }

            return partnerData;
        }

        /// <summary>
        /// Returns the first MasterData whose masterSystem equals sys as a whole value, not by bit
        /// test, or null if none does.
        /// </summary>
        public PartnerData GetMasterData(DataSystemEnum sys)
        {
            foreach (var pd in partnerDatas)
            {
                var masterData = pd as MasterData;
                if (masterData != null)
                {
                    if (masterData.masterSystem == sys)
                        return masterData;
                }
            }

            return null;
        }

		public void AddAPrinterData(PrinterData data)
		{
			// neoXData entries have their font data zipped before they join printerData; other
			// PrinterData is added as it is.
			var nxdata = data as neoXData;
			if (nxdata != null)
			{
				nxdata.fontManager.ZipFontData();
			}
			printerData.Add(data);
		}

		/// <summary>
		/// インスタンスを返す
		/// </summary>
		/// <returns></returns>
		public static DataCenter GetData()
        {
            // The instance is created on the first call, and later calls return that same
            // instance.
            if (instance == null)
            {
                instance = new DataCenter();
            }

            return instance;
        }

        public static EncodeTransfer GetET()
        {
            return GetData().et;
        }
        #endregion
    }

    /// <summary>
    /// PartnerData marked as the master for one data system; masterSystem starts at None.
    /// </summary>
    public class MasterData : PartnerData
    {
        public DataSystemEnum masterSystem;

        public MasterData()
        {
            masterSystem = DataSystemEnum.None;
        }
    }
}
