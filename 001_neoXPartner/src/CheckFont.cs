using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Pipes;
using System.Threading;

namespace neoXPartner
{
    /// <summary>
    /// チェックフォント
    /// </summary>
    public class CheckFont
    {
        /// <summary>
        /// The protocol words: pipOk is the client's greeting, checkOk and checkErr are its verdict
        /// on the last font, and quit ends the session in either direction.
        /// </summary>
        private const string command_pipOk = "pipOk";
        private const string command_checkOk = "checkOk";
        private const string command_checkErr = "checkErr";
        private const string command_quit = "quit";

        /// <summary>
        /// Set by CallCheckFont on the serving side. DoCheckFont returns at once while it is empty,
        /// so the client must be given the name first.
        /// </summary>
        public string pipName = "";

        /// <summary>
        /// フォントパスの初期化済みかどうか
        /// </summary>
        private bool isInitFontPath = false;

        /// <summary>
        /// Guards the shared fonts queue and the fontsOk and fontsErr lists, and also serialises
        /// the start of each pipe's connection wait.
        /// </summary>
        private static object fontLock = new object();

        /// <summary>
        /// The pending font queue, shared by every server in the process and filled by
        /// CheckFontPool.Init. While it is null, CallCheckFontT returns immediately.
        /// </summary>
        public static List<string> fonts = null;

        /// <summary>
        /// チェックフォントを呼ぶ
        /// </summary>
        public void CallCheckFont()
        {
            // A fresh GUID per call, so several servers can listen side by side without name
            // clashes.
            this.pipName = System.Guid.NewGuid().ToString();

            System.Threading.Thread t = new System.Threading.Thread(this.CallCheckFontT);
            t.Start();
        }

        /// <summary>
        /// パイプでチェック側とやり取りする
        /// </summary>
        public void CallCheckFontT()
        {
            //エラー
            if (CheckFont.fonts == null) return;

            using (NamedPipeServerStream nps = new NamedPipeServerStream(this.pipName))
            {
                //呼ばれていったフォント名
                string usedFontName = "";

                try
                {
                    // ログ出力クラスに書込み
                    LogManager.WriteLog("start call check fontT: " + this.pipName, LogType.ProStart, LogLevel.Nor, true, 0);

                    // Under Mono the first wait for a connection starts the runtime's I/O thread; several pipes
                    // starting it at once can deadlock with a garbage collection, so they begin one at a time.
                    IAsyncResult connecting;
                    // Only BeginWaitForConnection is serialised. The blocking EndWaitForConnection
                    // runs outside the lock, so other pipes are not held up while this one waits.
                    lock (CheckFont.fontLock)
                    {
                        connecting = nps.BeginWaitForConnection(null, null);
                    }
                    nps.EndWaitForConnection(connecting);

                    while (true)
                    {
                        LogManager.WriteLog("read pip: " + this.pipName, LogType.ProStart, LogLevel.Nor, true, 0);

                        // An empty read, for example once the client has closed and Read returns
                        // 0, is raised as an error and handled by the catch below.
                        string comData = this.ReadPip(nps);
                        if (string.IsNullOrEmpty(comData) == true)
                        {
                            throw new Exception("null pip return");
                        }

                        LogManager.WriteLog("pip data: " + this.pipName + " - " + comData, LogType.ProStart, LogLevel.Nor, true, 0);

                        // usedFontName holds the font last sent. Clearing it once its verdict is
                        // recorded means a later failure is not blamed on that font.
                        if (comData == CheckFont.command_checkOk)
                        {
                            if (string.IsNullOrEmpty(usedFontName) == false)
                            {
                                lock (CheckFont.fontLock)
                                {
                                    CheckFontPool.fontsOk.Add(usedFontName);
                                }

                                usedFontName = "";
                            }
                        }

                        if (comData == CheckFont.command_checkErr)
                        {
                            if (string.IsNullOrEmpty(usedFontName) == false)
                            {
                                lock (CheckFont.fontLock)
                                {
                                    CheckFontPool.fontsErr.Add(usedFontName);
                                }

                                usedFontName = "";
                            }
                        }

                        // Each of these three messages also asks for the next font. Any verdict it
                        // carried has already been recorded above.
                        if (comData == CheckFont.command_pipOk || comData == CheckFont.command_checkOk || comData == CheckFont.command_checkErr)
                        {
                            //キューが無ければquitを返す
                            if (CheckFont.fonts.Count <= 0)
                            {
                                usedFontName = "";

                                //■id=quit
                                this.WritePip(nps, CheckFont.command_quit);
                            }
                            else
                            {
                                string fontName = "";

                                lock (CheckFont.fontLock)
                                {
                                    fontName = CheckFont.fonts[0];
                                    CheckFont.fonts.RemoveAt(0);
                                }

                                // An empty queue entry is answered with quit rather than sent as a
                                // font name.
                                if (string.IsNullOrEmpty(fontName) == false)
                                {
                                    this.WritePip(nps, fontName);
                                    usedFontName = fontName;
                                }
                                else
                                {
                                    usedFontName = "";

                                    //■id=quit
                                    this.WritePip(nps, CheckFont.command_quit);
                                }
                            }
                        }

                        // A quit received here is the client echoing the server's quit, so the
                        // session ends and the pipe is closed.
                        if (comData == CheckFont.command_quit)
                        {
                            break;
                        }
                    }
                }
                catch(Exception e)
                {
                    // Recovery happens only when a font was outstanding. A failure with nothing in
                    // flight just closes the pipe.
                    if (string.IsNullOrEmpty(usedFontName) == false)
                    {
                        lock (CheckFont.fontLock)
                        {
                            CheckFontPool.fontsErr.Add(usedFontName);    
                        }

                        //落ちたら再起動する
                        LogManager.WriteLog(e.Message + " - " + this.pipName, LogType.Except, LogLevel.Nor, true, 0);

                        // Starts a new server thread with its own pipe name. That name is passed
                        // to the restarted program as "checkFont <name>", so checking continues
                        // from the remaining queue.
                        string errfontName = CheckFontPool.CallCheckFont();
                        string param = string.Format("{0} {1}", "checkFont", errfontName);

                        Program.Restart(param, true);
                    }
                    
                }

                nps.Close();
            }


        }


        /// <summary>
        /// pipに書く
        /// </summary>
        /// <param name="nps"></param>
        /// <param name="v"></param>
        private void WritePip(System.IO.Stream nps, string v)
        {
            byte[] bth = null;

            try
            {
                //値の書込み
                EncodeTransfer et = DataCenter.GetET();
                bth = et.GetBytes("\u0002" + v + "\u0003");

                nps.Write(bth, 0, bth.Length);
                nps.Flush();
            }
            catch (Exception e)
            {
                // Any write failure is rethrown as a new exception with a "write pip" prefix,
                // which ends the caller's loop.
                throw new Exception("write pip" + "\r\n" + e.Message);
            }

        }

        /// <summary>
        /// pipを読む
        /// </summary>
        /// <param name="nps"></param>
        /// <returns></returns>
        private string ReadPip(System.IO.Stream nps)
        {
            string ret = "";

            try
            {
                // 受信用の一次記憶装置を用意
                byte[] outBuffer = new Byte[1024];

                int length;

                // outBufferに受信データを格納
                length = nps.Read(outBuffer, 0, outBuffer.Length);

                List<byte> lst = new List<byte>();

                while(length > 0)
                {
                    byte[] blockData = new byte[length];
                    System.Array.Copy(outBuffer, blockData, length);

                    lst.AddRange(blockData);

                    // Only the last byte received so far is checked, so the end marker counts only
                    // when it is the final byte of a read.
                    if (lst[lst.Count - 1] == 0x03)
                    {
                        break;
                    }

                    length = nps.Read(outBuffer, 0, outBuffer.Length);
                }

                EncodeTransfer et = DataCenter.GetET();
                ret = et.GetString(lst.ToArray(), true);
                if (ret.Length > 2)
                {
                    ret = ret.Substring(1, ret.Length - 2);
                }
                
            }
            catch (Exception e)
            {
                throw new Exception("read pip" + "\r\n" + e.Message + "\r\n" + e.StackTrace);
            }

            return ret;
        }

        /// <summary>
        /// チェックフォントを開始する
        /// </summary>
        public void DoCheckFont()
        {
            if (string.IsNullOrEmpty(this.pipName) == true) return;

            // 共有ライブラリの読込
            if (DalvenexFontAndBarcodeAPI.InitDll(DataCenter.GetET()) == false)
            {
                // Without the shared library, the pipe is never opened and the server side stays
                // waiting for a connection.
                return;
            }

            // ログ出力クラスに書込み
            LogManager.WriteLog("check Font...Start", LogType.CreatFnt, LogLevel.Nor, true, 0);

            using (NamedPipeClientStream npc = new NamedPipeClientStream(this.pipName))
            {
                //呼ばれていったフォント名
                string usedFontName = "";

                try
                {
                    // Connect has no timeout here, so it blocks until the server is listening on
                    // this pipe name.
                    npc.Connect();

                    // The greeting is what makes the server send the first font name.
                    this.WritePip(npc, CheckFont.command_pipOk);

                    while (npc.IsConnected)
                    {
                        usedFontName = this.ReadPip(npc);
                        if (usedFontName == CheckFont.command_quit)
                        {
                            this.WritePip(npc, CheckFont.command_quit);
                            break;
                        }

                        if (string.IsNullOrEmpty(usedFontName) == false)
                        {
                            try
                            {
                                // ログ出力クラスに書込み
                                LogManager.WriteLog("start font: " + usedFontName, LogType.CreatFnt, LogLevel.Nor, true, 0);

                                // Each font is tested at size 16, so the probe file is named like
                                // "<guid>_16.fnt".
                                Font f = FontManager.GetFont(usedFontName, 16);
                                NeoFont n = new NeoFont();
                                n.name = f.Name;
                                n.size = f.Size;
                                n.codePage = DataCenter.GetData().et.ec.CodePage;

                                // フォント管理先のパスを取得する
                                string path = GetFontPath() + "\\" + Guid.NewGuid().ToString() + string.Format("_{0}.fnt", n.size);

                                // The sample text is the single character "0" in UTF-16, which is
                                // 2 bytes.
                                byte[] dt = System.Text.Encoding.Unicode.GetBytes("0");

                                // ログ出力クラスに書込み
                                LogManager.WriteLog("    create font: " + usedFontName, LogType.CreatFnt, LogLevel.Nor, true, 0);
                                DalvenexFontAndBarcodeAPI.CreateFont(n, path, dt, dt.Length, n.codePage, false);

                                // ログ出力クラスに書込み
                                LogManager.WriteLog("    delete font: " + usedFontName, LogType.CreatFnt, LogLevel.Nor, true, 0);
                                // The file is only a probe and is deleted before its result is
                                // read. The verdict comes from createResult, not from the file.
                                System.IO.File.Delete(path);

                                if (DalvenexFontAndBarcodeAPI.createResult == true)
                                {
                                    // ログ出力クラスに書込み
                                    LogManager.WriteLog("    reback: " + CheckFont.command_checkOk, LogType.CreatFnt, LogLevel.Nor, true, 0);

                                    this.WritePip(npc, CheckFont.command_checkOk);
                                }
                                else
                                {
                                    // ログ出力クラスに書込み
                                    LogManager.WriteLog("    reback: " + CheckFont.command_checkErr, LogType.CreatFnt, LogLevel.Nor, true, 0);

                                    this.WritePip(npc, CheckFont.command_checkErr);
                                }
                            }
                            catch(Exception e)
                            {
                                // Any exception while testing one font is reported as checkErr, so
                                // the server records it as bad and moves on to the next font.
                                this.WritePip(npc, CheckFont.command_checkErr);

                                // ログ出力クラスに書込み
                                LogManager.WriteLog("    reback: " + e.Message + " - " + CheckFont.command_checkErr, LogType.CreatFnt, LogLevel.Nor, true, 0);
                            }
                        }
                    }
                }
                catch(Exception e)
                {
                    // ログ出力クラスに書込み
                    LogManager.WriteLog(e.Message, LogType.Except, LogLevel.Nor, true, 0);
                }                
            }
            
            // ログ出力クラスに書込み
            LogManager.WriteLog("check Font...End", LogType.CreatFnt, LogLevel.Nor, true, 0);

            // 読込んだ共有ライブラリを開放
            DalvenexFontAndBarcodeAPI.UnloadDLL();

        }

        /// <summary>
        /// フォントのパスを取得する
        /// </summary>
        /// <returns></returns>
        private string GetFontPath()
        {
            // The directory is checked and created at most once per CheckFont instance. Later
            // calls return the path without touching the disk.
            string fontPath = PartnerPath.GetUserProgramGUIDCheckFontPath();

            if (this.isInitFontPath == false)
            {
                if (System.IO.Directory.Exists(fontPath) == false)
                {
                    // ディレクトリがないのなら、生成する
                    System.IO.Directory.CreateDirectory(fontPath);
                }

                this.isInitFontPath = true;
            }

            return fontPath;
        }
    }

}
