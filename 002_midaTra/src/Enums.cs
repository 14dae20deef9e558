namespace midaTra
{
    enum LogLevel
    {
        Nor = 0,
        Mid = 1,
        Adv = 2,
    }

    enum LogType
    {
        None = 0,
        StartExe = 1,
        Com = 2,
        All = 0xff,
    }

    public enum Language
    {
        Jp = 0,
        En = 1,
        Zh = 2,
    }

    public enum ProgramVer
    {
        Std = 0,
        Pro = 1,
    }

    /// <summary>
    /// Control bytes of the pipe and printer frames (SUB is the BN byte of ComPartnerData/Command).
    /// </summary>
    enum ASCII : byte
    {
        STX = 0x02,
        ETX = 0x03,
        SUB = 0x1A,
        GS = 0x1D,
        US = 0x1F,
    }

    /// <summary>
    /// One value per link; 001 names the same values _HID (USB) and _socket/MDH/PRINTER (Socket).
    /// </summary>
    public enum neoXPrinterType
    {
        None = 0,
        USB = 1,
        Socket = 2,
        _HID = USB,
        _socket = Socket,
        MDH = Socket,
        PRINTER = Socket,
    }

    public static class neoXMySharp
    {
    }
}
