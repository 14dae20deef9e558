/*
 * Holds two helpers. Ini reads and writes INI-file values through the Win32 private profile
 * functions in kernel32, retrying a failed write once and stripping comments and spaces from
 * values it reads. Log is one log entry: level, type, message, stack trace options and the time it
 * was created. It supports copying, field-by-field comparison and the text form that LogManager
 * appends to its file.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Threading;
using System.Drawing.Imaging;

namespace neoXPartner
{
    /// <summary> INIファイルの読み書き用のクラス </summary>
    public class Ini
    {
        /// <summary> KERNELL32.DLLのprivate profile api </summary>
        /// <param name="section">iniファイルのセクション名</param>
        /// <param name="key">iniファイルのキー名</param>
        /// <param name="val">iniファイルに書き込む値</param>
        /// <param name="filePath">iniファイルの絶対パス</param>
        /// <returns></returns>
        [DllImport("KERNEL32.DLL")]
        private static extern long WritePrivateProfileString(
            string section,
                string key, 
                string val,
                string filePath);

         /// <summary> KERNELL32.DLLのprivate profile api </summary>
        /// <param name="section">iniファイルのセクション名</param>
        /// <param name="key">iniファイルのキー名</param>
        /// <param name="def">iniファイルの値が取れなかったときの返却値</param>
        /// <param name="retVal">iniファイルで取れた値が返却される文字列バッファ</param>
        /// <param name="size">iniファイルで取れた値が返却される文字列バッファサイズ</param>
        /// <param name="filePath">iniファイルの絶対パス</param>
        /// <returns>戻り値</returns>
        [DllImport("KERNEL32.DLL")]
        private static extern int GetPrivateProfileString(
            string section,
                string key, 
                string def, 
                StringBuilder retVal,
                int size, 
                string filePath);
        
        /// <summary> iniファイルに文字列型を書き込むメソッド </summary>
        /// <param name="section">section括弧の中の文字列</param>
        /// <param name="key">Iniキーの文字列</param>
        /// <param name="value">val値の文字列</param>
        /// <param name="fileName">iniファイルのパス</param>
        public static void IniWriteValue(string section, string key, string value, string fileName)
        {
            // If the native call throws, the method waits one second and tries once more; a second
            // failure is ignored. The call's return value is not read.
            try
            {
                WritePrivateProfileString(section, key, value, fileName);
            }
            catch
            {
                Thread.Sleep(1000);
                try
                {
                    Ini.WritePrivateProfileString(section, key, value, fileName);
                }
                catch
                {
                }
            }
            
        }

        /// <summary> iniファイルから文字列型を読み込むメソッド </summary>
        /// <param name="section">section括弧の中の文字列</param>
        /// <param name="key">Iniキーの文字列</param>
        /// <param name="fileName">iniファイルのパス</param>
        public static string IniReadValue(string section, string key, string fileName)
        {
            // The 65535-character buffer caps how long a value can be read; a missing key returns
            // the empty default.
            StringBuilder temp = new StringBuilder();
            temp.Capacity = 65535;
            int i = GetPrivateProfileString(section, key, "", temp, temp.Capacity, fileName);
            string ss = temp.ToString();
            // Everything from the first # on is dropped, so "abc # note" becomes "abc" after
            // trimming; a # inside a value is cut in the same way.
            int index = ss.IndexOf("#");
            if (index >= 0)
            {
                ss = ss.Substring(0, ss.IndexOf("#"));// #からこっち前はコメント
            }
            ss = ss.Trim();// 前後の半角全角空白を無視する
            return ss;
        }

    }

    // 20181228 MYS-16995 ログ統合対応 Start
    /// <summary> ログに記載する中身 </summary>
    public class Log
    {
        /// <summary> <param name="level">ログレベル</param> </summary>
        public LogLevel level = LogLevel.Nor;
        /// <summary> <param name="logT">ログタイプ</param> </summary>
        public LogType logT = LogType.None;
        /// <summary> <param name="Message">メッセージ</param> </summary>
        public string Message = null;

        /// <summary> スタックトレースは記載するかどうか </summary>
        public bool isWriteStackTrace = false;

        /// <summary> スタックトレースは何レベルさかのぼるか </summary>
        public int stackTraceLevel = 0;

        /// <summary>
        /// Set when the entry is constructed, not when it is written; Copy and CopyTo carry it
        /// over.
        /// </summary>
        private System.DateTime time = DateTime.Now;

        /// <summary> 中身をコピーする </summary>
        public Log Copy()
        {
            Log temp = new Log();
            CopyTo(temp);
            return temp;
        }

        /// <summary> 自身の値を指定オブジェクトにコピーする </summary>
        /// <param name="l">コピー先</param>
        public void CopyTo(Log l)
        {
            // A null target is ignored without error.
            if (l == null)
                return;
            l.level = level;
            l.logT = logT;
            l.Message = Message;
            l.time = time;
            l.stackTraceLevel = stackTraceLevel;
            l.isWriteStackTrace = isWriteStackTrace;
        }

        /// <summary> オーバーライド：比較 </summary>
        public override bool Equals(object obj)
        {
            // The same reference is equal at once. Otherwise every field must match, and the times
            // match only to the second, because they are compared as yyyyMMddHHmmss text.
            if (base.Equals(obj))
                return true;
            Log l = obj as Log;
            if (l == null)
                return false;
            if (l.level != level)
                return false;
            if (l.logT != logT)
                return false;
            if (l.Message != Message)
                return false;
            if (l.stackTraceLevel != stackTraceLevel)
                return false;
            if (l.isWriteStackTrace != isWriteStackTrace)
                return false;
            if (l.time.ToString("yyyyMMddHHmmss") != time.ToString("yyyyMMddHHmmss"))
                return false;
            return true;
        }

        /// <summary> オーバーライド：ハッシュ値 </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary> ログを文字の列にする ファイル末尾改行付き </summary>
        public override string ToString()
        {
            string st = "";
            if (isWriteStackTrace == true)
            {
                // Skips stackTraceLevel frames counted from this method, and frame 0 of the
                // remaining trace names the method shown in the entry. Through
                // LogManager.WriteLog(string, ...), which adds 3, the skipped frames are ToString,
                // WriteLog(Log) and WriteLog(string, ...), leaving the caller.
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace(stackTraceLevel, true);
                System.Diagnostics.StackFrame stackFrame = stackTrace.GetFrame(0);
                st = stackFrame.GetMethod().Name;
            }
            // Output is two lines. The first holds the time, type, a tab, the level and the method
            // name; the second holds the message indented by two spaces. Each line ends in CRLF.
            String ret = String.Format("{0} {1}\t{2} {3}\r\n  {4}\r\n",
                time.ToString("yyyy.MM.dd_HH:mm:ss"), logT.ToString(), level.ToString(), st, Message);
            return ret;
        }
    }
    // 20181228 MYS-16995 ログ統合対応 End
}
