/*
 * Runs a bundled adb.exe as a hidden child process and returns the text it prints, and builds
 * device tasks on top of it. Init and Dispose end running processes named adb, and InitUSB starts
 * the adb server. For Socket printers, a screen capture first connects adb over Wi‑Fi to the
 * address from GetDebugIP on port 5555 and disconnects afterwards. The capture is pulled to the
 * PC, resized, written as a .png and a .webp, copied to a configured folder and the clipboard,
 * then shown to the user. SetupApp installs a package and turns adb's output into a status or
 * error message.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using midaTra;
using SkiaSharp;

namespace neoXPartner
{
    /// <summary>
    /// Adbコマンドを使用する機能クラス
    /// </summary>
    public static class Adb
    {
        #region プロパティ･変数

        // 破棄済みか
        static bool IsDisposed;

        #endregion

        #region メソッド

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
            // Every process named adb on the machine is ended, not only ones this class started,
            // so any server already running is stopped before InitUSB starts one.
            Process[] pList = Process.GetProcessesByName("adb");
            foreach (Process p in pList)
            {
                p.Kill();
                p.Close();
                p.Dispose();
            }
        }

        /// <summary>
        /// USB
        /// </summary>
        public static void InitUSB()
        {
            // start-server launches the adb server if none is running; the printed output is
            // discarded.
            SendCmd("start-server");
        }

        /// <summary>
        /// ADB コマンドを実行
        /// </summary>
        /// <param name="cmd">コマンド文</param>
        public static string SendCmd(string cmd)
        {
            string err;
            // Standard error is read but dropped here; callers that need it use the overload with
            // err.
            return SendCmd(cmd, out err);
        }
        /// <summary>
        /// Passes cmd to adb.exe as its whole argument string and returns everything printed to
        /// standard output, with standard error in err; the call blocks until adb exits.
        /// </summary>
        public static string SendCmd(string cmd, out string err)
        {

            err = "";

            try
            {
                Process p = new Process();

                // The executable is always adb\adb.exe under the program folder, never an adb
                // found on PATH.
                p.StartInfo.FileName = SpecialFolder.GetExeFolder() + "\\adb\\adb.exe";
                p.StartInfo.Arguments = cmd;
                // Stream redirection needs UseShellExecute false, and CreateNoWindow keeps a
                // console window from appearing for each command.
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.RedirectStandardError = true;
                p.StartInfo.CreateNoWindow = true;

                //将启动程序将标准是输出到管道
                p.Start();
                // Both streams are read to their end before the process is waited on.
                var errTask = p.StandardError.ReadToEndAsync();

                //输出错误流拦截控制输出内容
                string outLines = p.StandardOutput.ReadToEnd();
                // Standard error drains on a task while standard output is read, so adb cannot
                // stall on a full error pipe while this thread waits on the output pipe.
                string errLines = errTask.Result;
                p.WaitForExit();
                // err changes only after a completed run; if starting or reading fails, it keeps
                // the empty value set at the start.
                err = errLines;

                //结束关闭进程
                p.Close();
                p.Dispose();

                //返回控制台输出信息
                return outLines;

            }
            catch (Exception e)
            {
                // A failure such as a missing adb.exe reaches the caller as an exception.
                throw e;
            }
        }

        /// <summary>
        /// デバイス指定の転送指定
        /// </summary>
        public static void Forward(string deviceNo, string localPort, string remotePort)
        {
            // Example: Forward("R58M", "9000", "9001") runs "-s R58M forward tcp:9000 tcp:9001",
            // sending local TCP port 9000 to port 9001 on that device.
            string cmd = string.Format("-s {0} forward tcp:{1} tcp:{2}", deviceNo, localPort, remotePort);
            SendCmd(cmd);
        }

        /// <summary>
        ///　接続しているデバイス番号を取得
        ///  複数存在する場合はリストで返す
        /// </summary>
        public static string[] GetDevices(string adb_devices)
        {
            List<string> devices = new List<string>();

            // adb_devices goes to adb unchanged as the full command text.
            string result = SendCmd(adb_devices);

            if (!string.IsNullOrEmpty(result))
            {
                string[] values = result.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (values.Length > 1)
                {
                    // The first line is the listing header, so parsing starts at index 1; a line
                    // counts only if tabs split it into exactly two parts. Example: "List of
                    // devices attached\r\nR58M\tdevice\r\n" yields {"R58M"}, while empty or
                    // header-only output yields an empty array.
                    for (int i = 1; i < values.Length; i++)
                    {
                        string[] num = values[i].Split('\t');
                        if (num.Length == 2)
                        {
                            devices.Add(num[0]);
                        }
                    }
                }
            }

            return devices.ToArray();
        }

        /// <summary>
        /// DebugのIPアドレスを取得
        /// </summary>
        /// <returns></returns>
        public static string GetDebugIP()
        {

            string ip = "";

            // Outside Socket mode the result is "", and callers then build ":5555" from it.
            if (ComSetting.comType == PrinterComTypeEnum.Socket)
            {
                if (ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
                {
                    ip = ComSetting.ip;
                }
                else
                {
                    // Without IP selection the address of the printer from GetAPrinter is used, or
                    // "" when that is null.
                    midaTra.neoXPrinter printer = neoXServer.GetServer().GetAPrinter();
                    if (printer != null)
                    {
                        ip = printer.address;
                    }
                }
            }

            return ip;
        }


        /// <summary>
        /// ADBをWifi繋げる
        /// </summary>
        /// <returns></returns>
        static bool ConnectADBWifi()
        {
            AdbSetting.Read();

            // Settings are read again on each call, so the current connection type and address are
            // used.
            ComSetting.Read();

            if (ComSetting.comType == PrinterComTypeEnum.Socket)
            {
                string debugIP = GetDebugIP();
                // Port 5555 is fixed here, in DisconnectADBWifi and in Screencap's -s prefix; a
                // change must be made in all three.
                string resultConnect = Adb.SendCmd(string.Format(" connect {0}:{1}", debugIP, "5555"));
                // Only output containing "cannot", in any letter case, counts as failure; any
                // other text, and every non-Socket setup, returns true.
                if (resultConnect.ToLower().IndexOf("cannot") >= 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// ADBをWifi解除
        /// </summary>
        static void DisconnectADBWifi()
        {
            AdbSetting.Read();

            ComSetting.Read();

            if (ComSetting.comType == PrinterComTypeEnum.Socket)
            {
                string debugIP = GetDebugIP();
                // The same ip:5555 target as the connect is released; non-Socket setups send
                // nothing.
                Adb.SendCmd(string.Format(" disconnect {0}:{1}", debugIP, "5555"));
            }
        }


        /// <summary>
        /// 画面キャプチャ
        /// </summary>
        public static void Screencap()
        {
            AdbSetting.Read();

            // On a failed connect the user sees an error and the method returns without
            // disconnecting.
            if (!ConnectADBWifi())
            {
                MessageBox.Show(MainFormNeoX.GetForm(), "ADB cannot connect driver."
                                    , PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            //画面キャプチャと移動
            string now = DateTime.Now.ToString("yyyyMMddHHmmss");
            // now is a timestamp to the second and is the base name of the device file, the pulled
            // copy, the .png and the .webp.
            string cmd = string.Format("shell screencap -p /sdcard/{0}.png", now);

            // A configured cmd_screencap replaces the whole command, including its device path, so
            // the timestamped device name then goes unused.
            if (!string.IsNullOrEmpty(AdbSetting.cmd_screencap))
            {
                cmd = AdbSetting.cmd_screencap;
            }

            // In Socket mode each command names the Wi‑Fi device with -s ip:5555; over USB no
            // device is named, so adb needs exactly one attached device.
            string commandhead = ComSetting.comType == PrinterComTypeEnum.Socket ? string.Format(" -s {0}:{1} ", GetDebugIP(), "5555") : "";

            //コマンド出力
            Adb.SendCmd(commandhead + cmd);

            // Without a pull command the capture stays on the device, and only the disconnect
            // follows.
            if (!string.IsNullOrEmpty(AdbSetting.cmd_pullfile))
            {

                // Any exception from here on is caught and dropped, so later steps are skipped and
                // control still reaches the disconnect.
                try
                {

                    string path = PartnerPath.GetCommonProgramPath() + "\\imgGet\\";

                    //ディレクトリが存在しない場合作成
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        DirectoryInfo dir = new DirectoryInfo(path);
                        // The folder's creation date serves as a daily marker: a folder made on
                        // another day is deleted with its contents and recreated, so only today's
                        // captures remain.
                        if (dir.CreationTime.ToString("yyyyMMdd") != DateTime.Now.ToString("yyyyMMdd"))
                        {
                            Directory.Delete(path, true);
                            Directory.CreateDirectory(path);
                        }
                    }

                    string getfilepath = path + now + ".png";

                    //コマンド出力
                    cmd = AdbSetting.cmd_pullfile + " \"" + getfilepath + "\"";
                    // The quoted local path is appended after cmd_pullfile, so that setting
                    // supplies the pull command and the device-side source.
                    Adb.SendCmd(commandhead + cmd);

                    path = PartnerPath.GetCommonProgramPath() + "\\img\\";

                    //ディレクトリが存在しない場合作成
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    else
                    {
                        DirectoryInfo dir = new DirectoryInfo(path);
                        // The img folder follows the same rule as imgGet: it is cleared and
                        // recreated when its creation date is not today.
                        if (dir.CreationTime.ToString("yyyyMMdd") != DateTime.Now.ToString("yyyyMMdd"))
                        {
                            Directory.Delete(path, true);
                            Directory.CreateDirectory(path);
                        }
                    }

                    // GDI+ (Bitmap, Image.FromFile, Save) takes the path as it is: folders separated as this system does.
                    string targetfilepath = (path + now + ".png").Replace('\\', Path.DirectorySeparatorChar);

                    // Copy does not overwrite; an existing target, e.g. from two captures in the
                    // same second, throws and ends the capture through the catch.
                    File.Copy(getfilepath, targetfilepath);


                    Bitmap bmpSource = new Bitmap(targetfilepath);

                    // Width and height come from settings and the aspect ratio is not kept: a
                    // 1080×2400 capture drawn into 540×960 scales width by 0.5 and height by 0.4.
                    Bitmap bmpTarget = new Bitmap(AdbSetting.cmd_screencap_width, AdbSetting.cmd_screencap_height);

                    Graphics grap = Graphics.FromImage(bmpTarget);

                    grap.DrawImage(bmpSource, new Rectangle(0, 0, bmpTarget.Width, bmpTarget.Height), new Rectangle(0, 0, bmpSource.Width, bmpSource.Height), GraphicsUnit.Pixel);

                    grap.Dispose();
                    // GDI+ keeps an image file locked while a Bitmap loaded from it exists, so
                    // bmpSource is disposed before bmpTarget is saved to the same path.
                    bmpSource.Dispose();

                    bmpTarget.Save(targetfilepath);

                    // pngPath keeps the resized image's path, because targetfilepath is switched
                    // to the .webp name below.
                    var pngPath = targetfilepath;

                    // aブラウザ表示用webp処理
                    using (FileStream fileStream = new FileStream(targetfilepath, FileMode.Open, FileAccess.Read))
                    {
                        SKBitmap bitmap = SKBitmap.Decode(fileStream);

                        using (SKImage image = SKImage.FromBitmap(bitmap))
                        {
                            // SkiaSharp encodes the resized image as WebP at quality 75 on its
                            // 0–100 scale, and the result is written beside the .png with the same
                            // timestamp.
                            using (SKData webpData = image.Encode(SKEncodedImageFormat.Webp, 75))
                            {
                                using (var stream = new MemoryStream())
                                {
                                    webpData.SaveTo(stream);
                                    stream.Position = 0;
                                    targetfilepath = path + now + ".webp";
                                    File.WriteAllBytes(targetfilepath, stream.ToArray());
                                }
                            }
                        }
                        bitmap.Dispose();
                    }

                    var filePath = AdbSetting.cmd_screencap_file_path;
                    // The .webp is copied only if the configured folder exists; the folder is
                    // never created.
                    var dir2 = new DirectoryInfo(filePath);

                    //ファイルパスを新しく作る
                    filePath = dir2.FullName + "\\" + now + ".webp";

                    //ディレクトリが存在する場合のみコピーする
                    if (dir2.Exists)
                    {
                        //通常コピー
                        File.Copy(targetfilepath, filePath);
                    }

                    //形式ファイルにコピー
                    DataObject data = new DataObject();
                    data.SetImage(Image.FromFile(pngPath));
                    // Clipboard.SetDataObject needs an STA thread, so Screencap has to run on the
                    // UI thread.
                    Clipboard.SetDataObject(data);

                    // cmd_isShowImg chooses between a dialog showing the resized capture and a
                    // plain notice.
                    if (AdbSetting.cmd_isShowImg)
                    {
                        var image = new Bitmap(pngPath);
                        using var newForm = new ShowImageForm(image);
                        newForm.ShowDialog(MainFormNeoX.GetForm());
                    }
                    else
                    {
                        MessageBox.Show(MainFormNeoX.GetForm(), "画面キャプチャーしました。", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }

                }
                catch
                {

                }
            }


            // Runs after every successful connect, whether or not the pull steps completed.
            DisconnectADBWifi();

        }
        
        /// <summary>
        /// ADB　Kill
        /// </summary>
        public static void Dispose()
        {
            // IsDisposed limits killing to the first call; later calls do nothing, unlike Init,
            // which kills on every call.
            if (!IsDisposed)
            {
                Process[] pList = Process.GetProcessesByName("adb");
                foreach (Process p in pList)
                {
                    p.Kill();
                    p.Close();
                    p.Dispose();
                }
                IsDisposed = true;
            }
        }


        /// <summary>
        /// Adb経由でAppをアップロード
        /// </summary>
        /// <param name="path">Appファイルパス</param>
        /// <param name="errMsg">エラーメッセージ</param>
        /// <returns>実行内容</returns>
        internal static string SetupApp(string path, string oldFile, out string errMsg)
        {
            errMsg = "";
            // The quotes keep a path containing spaces as one argument to adb install.
            string cmd = string.Format(" install \"{0}\"", path);
            string head = "";
            cmd = head + cmd;

            string err;
            string reslt = SendCmd(cmd, out err);
            // Failure needs both text on standard error and no "Success" on standard output, so an
            // install that succeeds while printing warnings is reported as OK.
            if (err != "" && reslt.IndexOf("Success") <0)
            {
                // Each occurrence of path in the error text is replaced with oldFile, so the
                // message shows that name instead.
                err = err.Replace(path, oldFile);
                errMsg = "App setup error:\r\n" + err;
                return "";
            }
            else if (reslt != "")
            {
                // Any non-empty output without that failure counts as success; empty output with
                // no error returns "".
                return "App setup OK!";
            }
            return "";
        }

        public static bool CheckAdb()
        {
            // True whenever any process named adb is running, including ones this program did not
            // start.
            Process[] pList = Process.GetProcessesByName("adb");
            return (pList.Length != 0);
        }

        #endregion
    }

}
