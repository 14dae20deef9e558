/*
 * Plain holder for the chosen data source, whether the data length is locked, and that length.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// 項目入力画面で選択されているデータ元とデータ長の状態
    /// </summary>
    public class DataStatus
    {
        public DataSource DataSource { get; set; } = DataSource.None;
        public bool LockDataLength { get; set; } = false;
        public int DataLength { get; set; } = 0;
    }
}
