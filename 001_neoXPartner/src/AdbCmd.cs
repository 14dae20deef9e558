/*
 * Argument strings for the adb command-line tool, kept as constants. The ones with {0}, {1} or {2}
 * placeholders have to be filled in by string formatting before they are passed to adb.
 */
using Newtonsoft.Json;
using neoXPartner;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 所有ADB指令存放
    /// </summary>
    static class AdbCmd
    {
        internal const string adb_devices = "devices";
        internal const string adb_start_server = "start-server";
        internal const string adb_start_app = "-s {0} shell am start -n {1}";
        /// <summary>
        /// {0} is the device serial, {1} is the local PC port and {2} is the device port that
        /// traffic is forwarded to.
        /// </summary>
        internal const string adb_forward = "-s {0} forward tcp:{1} tcp:{2}";
        internal const string adb_imei = "-s {0} get-serialno";
        internal const string adb_screencap = "shell screencap -p /sdcard/{0}.png";
        internal const string adb_setupApp = " install {0}";
        internal const string adb_connect_wifi = " connect {0}:{1}";
        internal const string adb_disconnect_wifi = " disconnect {0}:{1}";
    }
}
