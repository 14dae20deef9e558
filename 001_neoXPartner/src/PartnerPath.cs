/*
 * Builds the program's fixed folder paths by plain string concatenation with literal backslashes
 * under three roots: the user AppData folder, the shared AppData folder and the executable's
 * folder. The per-run GUID in the static guid field gives each process its own \Program\<guid>
 * work area. Init creates the main folders, removes earlier runs' work areas that no running
 * process still owns, and deletes both ini folders. IsMutexLocked, HoldKey and BindKey decide
 * whether a GUID is still owned: by a named mutex on .NET, or by binding an abstract Unix socket
 * name on Mono.
 */
using System;
using System.IO;

namespace neoXPartner {
    /// <summary>
    /// Fixed folder layout: user AppData, shared AppData, and the exe folder, each with a
    /// \dalvenex\neo10Partner style subtree.
    /// </summary>
    public static class PartnerPath {

        #region ユーザ別のワーキング等
        /// <summary>
        /// 新申告用ユーザパスの取得を行う関数
        /// </summary>
        /// <returns></returns>
        public static string GetUserDalvenexPath() {
            // Root of every user-side path: all GetUserProgram... methods extend this through
            // GetUserProgramPath, so changing it moves them all.
            return SpecialFolder.GetAppDataFolder() + @"\dalvenex";
        }

        /// <summary>
        /// 共用エリア
        /// </summary>
        /// <returns></returns>
        public static string GetCommonDalvenexPath() {
            // Same layout under the shared AppData folder; every GetCommon... path hangs off this
            // root.
            return SpecialFolder.GetCommonAppDataFolder() + @"\dalvenex";
        }

        /// <summary>
        /// ユーザの各種設定等が格納された場所の取得
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramPath() {
            // Parent of every per-user subfolder below, including the Program folder that holds
            // one work area per run.
            return GetUserDalvenexPath() + @"\neo10Partner";
        }

        public static string GetUserProgramPathUpgrade() {
            return GetUserProgramPath() + @"\upgrade";
        }

        public static string GetUserProgramSysFont() {
            return GetUserProgramPath() + @"\sysFont";
        }

        /// <summary>
        /// //CopyDataその他使用する為の場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramCopyDataPath() {
            return GetUserProgramPath() + @"\CopyData";
        }

        /// <summary>
        /// データの中身解析など一時的に使うtemp
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramTempPath() {
            return GetUserProgramPath() + @"\Temp";
        }

        /// <summary>
        /// 更新形
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramTempUDFontPath() {
            return GetUserProgramPath() + @"\TF";
        }

        /// <summary>
        /// 共用エリア利用場所の取得
        /// </summary>
        /// <returns></returns>
        public static string GetCommonProgramPath() {
            return GetCommonDalvenexPath() + @"\neo10Partner";
        }

        /// <summary>
        /// サーバで利用するGUID別の保存先フォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramGUIDPath() {
            // Appends the static guid field, which is new for each process, so this path and every
            // path built on it point to a folder private to the current run, e.g. <user program
            // path>\Program\<guid>. Assigning guid later moves all of them.
            return GetUserProgramPath() + @"\Program\" + guid;
        }

        /// <summary>
        /// configやデータが保管されるフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramIniPath() {
            return GetUserProgramPath() + @"\ini";
        }

        /// <summary>
        /// configやデータが保管されるフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramConfigPath() {
            return GetUserProgramPath() + @"\config";
        }

        /// <summary>
        /// 端末毎のconfigファイルが格納される場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramConfigPathD() {
            return GetUserProgramConfigPath() + @"\D";
        }

        /// <summary>
        /// システム毎のconfigファイルが格納される場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramConfigPathS() {
            return GetUserProgramConfigPath() + @"\S";
        }

        /// <summary>
        /// 共用エリアの、configやデータが保管されるフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetCommonIniPath() {
            return GetCommonProgramPath() + @"\ini";
        }

        /// <summary>
        /// 共用エリアの、configやデータが保管されるフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetCommonConfigPath() {
            return GetCommonProgramPath() + @"\config";
        }

        /// <summary>
        /// 共用エリアの端末毎のconfigファイルが格納される場所
        /// </summary>
        /// <returns></returns>
        public static string GetCommonConfigPathD() {
            return GetCommonConfigPath() + @"\D";
        }

        /// <summary>
        /// 共用エリアのシステム毎のconfigファイルが格納される場所
        /// </summary>
        /// <returns></returns>
        public static string GetCommonConfigPathS() {
            return GetCommonConfigPath() + @"\S";
        }


        /// <summary>
        /// 実行ファイル直下は使わない事、install時に対象
        /// </summary>
        /// <returns></returns>
        public static string GetExeConfigPath() {
            return SpecialFolder.GetExeFolder() + @"\config";
        }

        /// <summary>
        /// sampleデータ格納場所
        /// </summary>
        /// <returns></returns>
        public static string GetExeSamplePath() {
            return SpecialFolder.GetExeFolder() + @"\Sample";
        }


        /// <summary>
        /// //js変更部分の格納場所
        /// </summary>
        /// <returns></returns>
        public static string GetExeJSPath() {
            return SpecialFolder.GetExeFolder() + @"\js";
        }
        /// <summary>
        /// recファイル格納場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramRecPath() {
            return GetUserProgramPath() + @"\rec";
        }

        /// <summary>
        /// log格納場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramLogPath() {
            return GetUserProgramPath() + @"\logs";
        }

        /// <summary>
        /// recファイルコピー用格納場所（読み込みしか見ない為に）
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramRecCopyPath() {
            return GetUserProgramPath() + @"\rec_copy";
        }

        /// <summary>
        /// 別途実行するフォントアップロードやファンタジー用フォントを配置する場所
        /// guid毎の場所にしておきます
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramGUIDFontPath() {
            return GetUserProgramGUIDPath() + @"\userFonts";
        }

        /// <summary>
        /// フォント確認用の場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramGUIDCheckFontPath() {
            return GetUserProgramGUIDPath() + @"\checkFonts";
        }

        /// <summary>
        /// 出力作成したフォント確認場所
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramGUIDCreateFontPath() {
            return GetUserProgramGUIDPath() + @"\createFonts";
        }

        /// <summary>
        /// 別スレで実施させる場合に備えてGUID毎につくる
        /// </summary>
        /// <returns></returns>
        public static string GetUserProgramGUIDGetPrinterDataPath() {
            return GetUserProgramGUIDPath() + @"\getPrinterData";
        }
        #endregion

        #region プログラムに付属するデータ系の置き場
        #region フォント
        /// <summary>
        /// 出力用のフォントが格納される場所
        /// </summary>
        /// <returns></returns>
        public static string GetExeFontPath() {
            return SpecialFolder.GetExeFolder() + @"\Fonts\300";
        }
        /// <summary>
        /// テーブルが入っているパスの取得
        /// </summary>
        /// <returns></returns>
        public static string GetExeTablePath() {
            return SpecialFolder.GetExeFolder() + @"\Tables";
        }

        /// <summary>
        /// 海外と特別版の切り分け
        /// </summary>
        /// <returns></returns>
        public static string GetExeTaxTablePath() {
            return SpecialFolder.GetExeFolder() + @"\SpecialTables";
        }

        #endregion
        #region Menu系

        /// <summary>
        /// メニュー用のデータが入っているフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetExeMenuPath() {
            return SpecialFolder.GetExeFolder() + @"\Menu";
        }

        #endregion
        #region 掲示物
        /// <summary>
        /// お知らせ用の掲示物情報が配置されるフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetExeDiscountPath() {
            return SpecialFolder.GetExeFolder() + @"\Discount";
        }

        /// <summary>
        /// お知らせ用の掲示物のテンプレートが配置されたフォルダ
        /// </summary>
        /// <returns></returns>
        public static string GetExeDiscountLayoutTemplate() {
            return GetExeDiscountPath() + @"\LayoutTemplate";
        }
        /// <summary>
        /// お知らせ用の掲示物のテンプレートが配置されたフォルダ（バーコード）
        /// </summary>
        /// <returns></returns>
        public static string GetExeDiscountBarcodeTemplate() {
            return GetExeDiscountPath() + @"\BarcodeTemplate";
        }
        #endregion

        #region ラベルデータ
        /// <summary>
        /// ラベルデータが格納される場所
        /// </summary>
        /// <returns></returns>
        public static string GetExeLabelPath() {
            return SpecialFolder.GetExeFolder() + @"\Labels";
        }
        #endregion


        #region 取消し印
        public static string GetExeMarkPath() {
            return SpecialFolder.GetExeFolder() + @"\RecycleMarks";
        }
        #endregion

        #region 電帳法達
        public static string GetExeDalvenexImagePath() {
            return SpecialFolder.GetExeFolder() + @"\dalvenexImages";
        }
        #endregion
        #endregion

        /// <summary>
        /// Returns a random GUID file name with an optional extension, adding a leading dot when it
        /// is missing: "txt" and ".txt" both give "&lt;guid&gt;.txt", while null or "" give the
        /// bare GUID. Only the first character is checked, so "..txt" is kept as given.
        /// </summary>
        public static string GetANewGUIDFileName(string ex = "")
        {
            if (ex == null)
                ex = "";

            if (ex != "")
            {
                if (ex[0] != '.')
                {
                    ex = "." + ex;
                }
            }

            return System.Guid.NewGuid().ToString() + ex;
        }

        #region GUID毎のUndo実施フォルダ
        public static string GetUserGUIDUndoFolder() {
            return GetUserProgramGUIDPath() + @"\undo";
        }
        #endregion

        #region 概要のバージョンアップ系の処理まとめ
        #region neoFixMaster
        public static string GetNeoFixMasterFolder() {
            return SpecialFolder.GetExeFolder() + @"\Master\neoFix";
        }
        #endregion
        #region ifMaster
        public static string GetTeltavikMasterFolder() {
            return SpecialFolder.GetExeFolder() + @"\Master\if";
        }
        #endregion
        #endregion


        /// <summary>
        /// 必要な初期化を行う
        /// ※実行ごとに　guidを変えて隔離エリアでの作業を行う
        /// </summary>
        public static void Init() {
            //共通フォルダの作成
            Directory.CreateDirectory(GetUserDalvenexPath());
            // Directory.CreateDirectory also creates any missing parents and does nothing for a
            // folder that already exists, so running Init again does not fail on existing folders.
            Directory.CreateDirectory(GetCommonDalvenexPath());

            Directory.CreateDirectory(GetUserProgramPath());
            Directory.CreateDirectory(GetCommonProgramPath());
            //guid毎のフォルダの作成
            Directory.CreateDirectory(GetUserProgramGUIDPath());
            //configやデータのフォルダの作成
            Directory.CreateDirectory(GetUserProgramConfigPath());
            Directory.CreateDirectory(GetUserProgramConfigPathD());
            Directory.CreateDirectory(GetUserProgramConfigPathS());
            Directory.CreateDirectory(GetCommonConfigPath());
            Directory.CreateDirectory(GetCommonConfigPathD());
            Directory.CreateDirectory(GetCommonConfigPathS());

            //recファイルフォルダの作成
            Directory.CreateDirectory(PartnerPath.GetUserProgramRecPath());
            //ログフォルダの作成
            Directory.CreateDirectory(PartnerPath.GetUserProgramLogPath());
            Directory.CreateDirectory(PartnerPath.GetUserProgramRecCopyPath());
            //フォントフォルダの作成
            Directory.CreateDirectory(PartnerPath.GetUserProgramGUIDFontPath());
            Directory.CreateDirectory(PartnerPath.GetUserProgramCopyDataPath());

            //sampleフォルダの作成
            Directory.CreateDirectory(PartnerPath.GetExeSamplePath());
            // These font and printer-data folders sit inside this run's GUID folder, so a later
            // run's ClearProgramDir removes them together with it.
            Directory.CreateDirectory(PartnerPath.GetUserProgramGUIDCheckFontPath());
            Directory.CreateDirectory(PartnerPath.GetUserProgramGUIDCreateFontPath());
            Directory.CreateDirectory(PartnerPath.GetUserProgramGUIDGetPrinterDataPath());

            // システムフォントのインストール先フォルダの作成
            Directory.CreateDirectory(PartnerPath.GetUserProgramSysFont());
            // アップロード先フォルダの作成
            Directory.CreateDirectory(PartnerPath.GetUserProgramPathUpgrade());

            //過去の実行データが残っているフォルダは削除を試みる
            PartnerPath.ClearProgramDir();

            //古いiniファイルは削除しておく
            if (Directory.Exists(PartnerPath.GetUserProgramIniPath())) {
                // Both ini folders are deleted recursively on every Init. An open file inside
                // makes Directory.Delete throw an IOException; Init does not catch it, so the
                // exception leaves Init after all the folders above have been created.
                Directory.Delete(PartnerPath.GetUserProgramIniPath(), true);
            }
            if (Directory.Exists(PartnerPath.GetCommonIniPath())) {
                Directory.Delete(PartnerPath.GetCommonIniPath(), true);
            }
        }

        //古い実行フォルダの削除
        private static void ClearProgramDir() {
            // The Program folder exists by now because Init has already created this run's GUID
            // folder inside it; otherwise GetDirectories would throw DirectoryNotFoundException.
            DirectoryInfo[] dirs = new DirectoryInfo(PartnerPath.GetUserProgramPath() + @"\Program" + @"\").GetDirectories();
            // Each subfolder is the work area of an earlier or the current run, named by its GUID.
            foreach (DirectoryInfo dir in dirs) {
                // Names that fail the GUID pattern give null and are left alone, as is this run's
                // own folder.
                PartnerGUId id = PartnerGUId.GetAPartnerGUID(dir.Name);
                if (id != null && id.guid != PartnerPath.guid) {
                    //現在このソフト自身のフォルダでなければ
                    if (!PartnerPath.IsMutexLocked(id.guid)) {
                        //削除できればしてみます
                        try {
                            // Any error, such as a file still open, is swallowed. A partly deleted
                            // folder may then remain, and a later Init tries it again.
                            dir.Delete(true);
                        }
                        catch {
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Fresh for each load of this class. It names this run's work folder, and it is the key
        /// that another run's ClearProgramDir passes to IsMutexLocked before deleting that folder.
        /// </summary>
        public static string guid = System.Guid.NewGuid().ToString();

        public static bool IsMutexLocked(string key)
        {
            // The Mono.Runtime type exists only when running on Mono. There a key counts as held
            // if this process holds it, or if binding its socket name fails because another
            // process has it bound.
            if (Type.GetType("Mono.Runtime") != null)
            {
                // A key this process holds is reported as locked without creating a socket; the
                // entry counts even when the stored socket is null after a failed bind.
                if (heldKeys.ContainsKey(key)) return true;
                System.Net.Sockets.Socket s = BindKey(key);
                if (s == null) return true;
                // The bind succeeded, so nobody held the name; closing the socket releases the
                // name at once, so the test itself does not lock the key.
                s.Close();
                return false;
            }
            try
            {
                // initiallyOwned false opens or creates the named mutex without taking it. If
                // another process owns it, WaitOne times out after 100 ms and returns false;
                // ReleaseMutex then throws because this thread is not the owner, and the catch
                // returns true. If the mutex is free, WaitOne takes it and ReleaseMutex hands it
                // back, so false is returned.
                System.Threading.Mutex testMutex = new System.Threading.Mutex(false, key);
                testMutex.WaitOne(100, false);
                testMutex.ReleaseMutex();
            }
            catch
            {
                //通信中はMutexは解放できない
                return true;
            }

            return false;
        }

        // Mono's named mutexes are seen only inside their own process: there a held key is also an abstract
        // unix socket bound under its name, which other processes can test and the kernel frees when the process ends.
        private static readonly System.Collections.Generic.Dictionary<string, System.Net.Sockets.Socket> heldKeys = new System.Collections.Generic.Dictionary<string, System.Net.Sockets.Socket>();

        public static void HoldKey(string key)
        {
            // On Mono the bound socket is kept in heldKeys so the name stays bound while the
            // process runs; on other runtimes this does nothing.
            if (Type.GetType("Mono.Runtime") != null) heldKeys[key] = BindKey(key);
        }

        private static System.Net.Sockets.Socket BindKey(string key)
        {
            // A Unix-domain stream socket; binding it to the key's name is the whole test, and no
            // connection is ever made.
            System.Net.Sockets.Socket s = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.Unix, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Unspecified);
            // Only a SocketException, raised for example when the name is already bound, maps to
            // null, which callers read as held. The socket is closed first, so the failed attempt
            // holds nothing.
            try { s.Bind(new KeyEndPoint(key)); return s; }
            catch (System.Net.Sockets.SocketException) { s.Close(); return null; }
        }

        /// <summary>
        /// Turns a key into an abstract Unix socket address, supplying only AddressFamily and
        /// Serialize, which Bind uses to build the native address.
        /// </summary>
        private class KeyEndPoint : System.Net.EndPoint
        {
            private readonly string key;
            public KeyEndPoint(string key) { this.key = key; }
            public override System.Net.Sockets.AddressFamily AddressFamily { get { return System.Net.Sockets.AddressFamily.Unix; } }
            public override System.Net.SocketAddress Serialize()
            {
                // The prefix keeps these names apart from other programs' abstract names; key "ab"
                // becomes the 15-byte name "neo10Partner.ab".
                byte[] name = System.Text.Encoding.UTF8.GetBytes("neo10Partner." + key);
                // Bytes 0 and 1 carry the address family, byte 2 marks the name as abstract and
                // the name starts at byte 3, so the size is 3 + name length: 18 for key "ab". No
                // terminating zero is added, because the size alone marks the end.
                System.Net.SocketAddress sa = new System.Net.SocketAddress(System.Net.Sockets.AddressFamily.Unix, 3 + name.Length);
                for (int i = 0; i < name.Length; i++) sa[3 + i] = name[i]; // sa[2] stays 0: an abstract name
                return sa;
            }
        }
    }
}
