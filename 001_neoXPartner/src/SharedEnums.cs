namespace neoXPartner
{
    /// <summary>
    /// Numeric values are part of the contract. FontAttribute numbers the same encodings
    /// differently, e.g. GB2312 is 1 here but 3 there, so never cast one enum to the other.
    /// </summary>
    public enum EncodeType
    {
        Ascii = 0,
        Gb2312 = 1,
        Shift_jis = 2,
        Unicode = 3,
    }
    /// <summary>
    /// 資料端序
    /// </summary>
    public enum DataEndian
    {
        /// <summary>
        /// 小端序
        /// </summary>
        LittleEndian = 0,

        /// <summary>
        /// 大端序
        /// </summary>
        BigEndian
    }
}
