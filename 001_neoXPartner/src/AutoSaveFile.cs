/*
 * Writes a recovery copy of the current document to a per-user folder on a background timer, and
 * at startup offers to restore one that no running instance still holds. Start launches a thread
 * that ticks every 100 ms and adds to waitPos under lockObj until the configured number of seconds
 * has passed, then calls AutoSave; a save through AutoSaveWidthLock also resets the counter. Each
 * path written is kept in files, so ClearAutoSaveFile can stop further saves and delete them.
 * CheckAndLoadAutoSaveFile holds a named Mutex, shared by all processes, while it claims, deletes
 * or lists recovery files. GetRecFiles leaves out files whose name-derived guid
 * PartnerPath.IsMutexLocked reports as locked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 自動保存ファイル
    /// </summary>
    public static class AutoSaveFile
    {
        /// <summary>
        /// 開始
        /// </summary>
        public static void Start()
        {
            // The thread is a foreground thread, so it ends only by leaving its loop, either when
            // isAutoT is cleared or when the main form is disposed.
            System.Threading.Thread t = new System.Threading.Thread(AutoSaveFile.AutoThread);
            t.Start();
        }

        /// <summary>
        /// 自動T
        /// </summary>
        private static void AutoThread()
        {
            // isAutoT is cleared only by ClearAutoSaveFile; once it is false this loop ends and no
            // timed save happens again.
            while (AutoSaveFile.isAutoT)
            {
                lock (AutoSaveFile.lockObj)
                {
                    // A setting of zero or less turns timed saving off. The counter then stays
                    // where it is while the thread keeps polling.
                    if (MainSetting.autoSaveFileSecond > 0)
                    {
                        // waitPos counts milliseconds in 100 ms steps, so a setting of 60 fires
                        // once waitPos reaches 60000, after about 600 ticks plus the time spent
                        // sleeping. isAutoT is checked again here, inside the lock, because
                        // ClearAutoSaveFile may have cleared it after the loop condition was read.
                        if (AutoSaveFile.waitPos >= (MainSetting.autoSaveFileSecond*1000) && AutoSaveFile.isAutoT)
                        {
                            AutoSave();
                        }
                        else
                        {
                            AutoSaveFile.waitPos += 100;
                        }
                    }
                }

                // The sleep happens outside the lock, so AutoSaveWidthLock and ClearAutoSaveFile
                // can take the lock between ticks.
                System.Threading.Thread.Sleep(100);

                // Stops the thread once the main window is disposed, so it does not outlive the
                // form.
                MainFormNeoX splashForm = MainFormNeoX.GetForm();
                if (splashForm.IsDisposed == true)
                {
                    break;
                }
            }
         
        }

        /// <summary>
        /// 自動保存（ロック有り）
        /// </summary>
        public static void AutoSaveWidthLock(string fileName = "")
        {
            // Uses the same lock as the timer thread, so a requested save and a timed save never
            // write at the same time. After ClearAutoSaveFile this does nothing.
            lock (AutoSaveFile.lockObj)
            {
                if (AutoSaveFile.isAutoT == true)
                {
                    AutoSave(fileName);
                }
            }
        }

        /// <summary>
        /// 自動保存
        /// </summary>
        static void AutoSave(string fileName = "")
        {
            // The name comes from PartnerPath.guid, so each process has one recovery file name and
            // every save replaces the previous file.
            string path = PartnerPath.GetUserProgramRecPath();
            string recFile = path + "\\" + PartnerPath.guid + ".lp10";
            // A file is copied as-is only if FileSetting.IsNeoXFile accepts it. Otherwise fileName
            // is blanked and the in-memory document is written instead.
            if (!string.IsNullOrEmpty(fileName))
            {
                if (FileSetting.IsNeoXFile(fileName) == false)
                {
                    fileName = "";
                }
            }

            //ファイルが使用中かどうか
            while (true)
            {
                // If removing the old recovery file throws, an underscore is added to the name and
                // the next pass tries that name, so "abc.lp10" becomes "abc_.lp10", then
                // "abc__.lp10". The loop ends once a name is free or can be deleted. GetRecFiles
                // removes the underscores when it matches the guid.
                try
                {
                    if (System.IO.File.Exists(recFile) == true)
                    {
                        System.IO.FileInfo f = new System.IO.FileInfo(recFile);
                        f.IsReadOnly = false;
                        f.Delete();
                    }

                    break;
                }
                catch
                {
                    recFile = path + "\\" + System.IO.Path.GetFileNameWithoutExtension(recFile) + "_" + ".lp10";
                }
            }

            // With no usable file, the current PartnerData is converted with ToNeoXData and then
            // written as a neoXFile.
            if (string.IsNullOrEmpty(fileName))
            {
                try
                {
                    DataCenter data = DataCenter.GetData();
                    PartnerData part = data.GetCurrentPartnerData();
                    neoXData n = part.ToNeoXData(data.et, true);
                    neoXFile f = n.WriteToNeoXFile(data.et);

                    // The path is recorded before writing, so ClearAutoSaveFile also removes a
                    // file whose write failed partway. The list can hold the same path more than
                    // once.
                    AutoSaveFile.files.Add(recFile);
                    f.Write(recFile, data.et);
                    
                    PartnerTrace.PrintMessageLine("AutoSaveFile...1", TraceType.All, true, false);
                }
                catch
                {

                }
            }
            else
            {
                try
                {
                    AutoSaveFile.files.Add(recFile);

                    // File.Copy without overwrite throws if the target exists, so this relies on
                    // the delete loop above having cleared recFile.
                    System.IO.File.Copy(fileName, recFile);

                    PartnerTrace.PrintMessageLine("AutoSaveFile...2 " + fileName, TraceType.All, true, false);
                }
                catch
                {
                }
            }

            // The counter is reset after either branch, even when the write threw, so the next
            // attempt waits a full interval.
            AutoSaveFile.waitPos = 0;
        }

        /// <summary>
        /// Mutex
        /// </summary>
        static System.Threading.Mutex mutex = new System.Threading.Mutex(false, "PartnerLoadAutoSaveFile");

        /// <summary>
        /// 自動保存ファイルのクリア
        /// </summary>
        public static void ClearAutoSaveFile()
        {
            lock (AutoSaveFile.lockObj)
            {
                // Cleared first and under the lock, so the timer thread and AutoSaveWidthLock,
                // which both test it under this lock, stop saving for good.
                AutoSaveFile.isAutoT = false;

                // 現在生成中の既存のAutonSaveファイルを削除
                files.ForEach((f) =>
                {
                    //ファイルが使用中かどうか
                    try
                    {
                        // Each delete failure is swallowed on its own, so one locked file does not
                        // stop the others. The list itself is not emptied.
                        System.IO.FileInfo info = new System.IO.FileInfo(f);
                        if (info.Exists == true)
                        {
                            info.IsReadOnly = false;

                            info.Delete();
                        }
                    }
                    catch
                    {

                    }
                });
            }
        }

        /// <summary>
        /// 自動保存ファイルを読む
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static bool LoadAutoSaveFile(string fileName)
        {
            // Any exception while reading, converting or swapping the document makes the method
            // return false.
            try
            {
                DataCenter data = DataCenter.GetData();
                neoXFile f = new neoXFile();
                bool issue;
                f.Read(fileName, data.et, out issue);

                neoXData n = new neoXData();
                n.ReadFromNeoXFile(f, data.et);

                // The document returned here is disposed once the restored document has taken its
                // place in the list.
                PartnerData old = data.NewPartnerData(true, DataSystemEnum.Std);

                PartnerData d = new PartnerData();
                d.FromNeoXData(n, data.et);

                d.layoutManager.InitDiscountLayoutInputItemAndPreset(data.et);

                d.et = data.et;

                // The restored document is added and made current, then the entry at index 0 is
                // removed, so the list keeps its length.
                data.partnerDatas.Add(d);
                data.currentPartnerDataGUID = d.guid.Copy();
                data.partnerDatas.RemoveAt(0);

                old.Dispose();

                //■フォント等の取得
                //DLL読み込み
                d.fontManager.ReloadDLLUserAndCustomFont();

                //不要なdllの削除
                d.fontManager.DeleteOtherUserAndCustomFontFile();
            }
            catch(Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 自動保存ファイルをチェックして読む
        /// </summary>
        public static bool CheckAndLoadAutoSaveFile()
        {
            bool isLoad = false;
            string fileName = "";

            string path = PartnerPath.GetUserProgramRecPath();
            System.IO.DirectoryInfo dt = new System.IO.DirectoryInfo(path);

            // WaitOne blocks until no other process holds the named mutex, so only one instance at
            // a time picks a recovery file.
            if (AutoSaveFile.mutex.WaitOne() == true)
            {
                try
                {
                    // Only files that no running instance holds are listed, and only the first one
                    // is taken.
                    System.IO.FileInfo[] fs = GetRecFiles(dt.FullName);

                    if (fs.Length > 0)
                    {
                        System.IO.FileInfo f = fs[0];
                        f.IsReadOnly = false;
                        // Moving the file into the copy folder while holding the mutex claims it:
                        // another starting process no longer sees it in the recovery folder.
                        fileName = PartnerPath.GetUserProgramRecCopyPath() + "\\" + f.Name;
                        System.IO.File.Move(f.FullName, fileName);
                    }
                }
                catch
                {
                    // On any failure fileName stays empty, so nothing is offered or loaded.
                    fileName = "";
                }
                finally
                {
                    AutoSaveFile.mutex.ReleaseMutex();
                }
            }

            if (string.IsNullOrEmpty(fileName) == false && System.IO.File.Exists(fileName) == true)
            {
                // When isNoMsg is set, the file is loaded without asking the user.
                if (AutoSaveFile.isNoMsg == false)
                {
                    DialogResult r = MessageBox.Show(ProgramStart.GetProgramStart().splash, MessageRes.AutoRecovedFile, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // If the user declines, every unheld recovery file and the claimed copy are
                    // deleted and the method returns false, so none of them is offered again.
                    if (r != DialogResult.Yes)
                    {
                        if (AutoSaveFile.mutex.WaitOne() == true)
                        {
                            try
                            {
                                System.IO.FileInfo[] fts = GetRecFiles(dt.FullName);

                                foreach (System.IO.FileInfo f in fts)
                                {
                                    try
                                    {
                                        //ファイルを削除
                                        f.IsReadOnly = false;
                                        f.Delete();
                                    }
                                    catch
                                    {
                                    }
                                }

                                try
                                {
                                    System.IO.File.Delete(fileName);
                                }
                                catch
                                {
                                }

                            }
                            catch
                            {
                            }

                            AutoSaveFile.mutex.ReleaseMutex();
                        }

                        return false;
                    }
                }

                // The claimed copy is loaded whatever happens next, and isLoad carries the result
                // back to the caller.
                isLoad = AutoSaveFile.LoadAutoSaveFile(fileName);

                // The claimed copy is deleted after the load, whether the load succeeded or not.
                if (AutoSaveFile.mutex.WaitOne() == true)
                {
                    try
                    {
                        System.IO.File.Delete(fileName);
                    }
                    catch
                    {
                    }

                    try
                    {
                        System.IO.FileInfo[] fts = GetRecFiles(dt.FullName);

                        // One file is restored per call. If unheld recovery files remain,
                        // ProgramArgs.RunExeWithArgs.ReadAutoSaveFileNotMsg is called for them.
                        if (fts.Length > 0)
                        {
                            //■削除されている分があるという前提で、他のファイルチェックなしでとにかく再起動する

                            ProgramArgs.RunExeWithArgs.ReadAutoSaveFileNotMsg();
                        }
                    }
                    catch
                    {
                    }

                    AutoSaveFile.mutex.ReleaseMutex();
                }

            }

            return isLoad;
        }

        /// <summary>
        /// When true, CheckAndLoadAutoSaveFile skips the Yes/No prompt and loads directly.
        /// </summary>
        public static bool isNoMsg = false;

        /// <summary>
        /// Every path AutoSave has written in this process, possibly with repeats. Only
        /// ClearAutoSaveFile reads it.
        /// </summary>
        static List<string> files = new List<string>();
        static bool isAutoT = true;

        /// <summary>
        /// Milliseconds since the last save. Only the timer thread advances it, and AutoSave sets
        /// it back to zero.
        /// </summary>
        static int waitPos = 0;

        /// <summary>
        /// Guards waitPos, isAutoT and the act of saving across the timer thread and callers.
        /// </summary>
        private static object lockObj = new object();

        /// <summary>
        /// 他のプロセスが使用していない自動保存ファイルを取得する
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static System.IO.FileInfo[] GetRecFiles(string path)
        {
            // Every file in the folder is considered, whatever its extension.
            System.IO.DirectoryInfo dt = new System.IO.DirectoryInfo(path);
            System.IO.FileInfo[] fs = dt.GetFiles();

            List<System.IO.FileInfo> fList = new List<System.IO.FileInfo>(fs);

            // Walks backwards, so RemoveAt never shifts an item that has not been visited yet.
            for (int i = fList.Count - 1; i >= 0;i-- )
            {
                System.IO.FileInfo f = fList[i];

                if (f.Exists == true)
                {
                    // Removing the underscores maps "abc_.lp10" to the same guid "abc" as
                    // "abc.lp10". Underscores anywhere else in the name are removed too.
                    string guid = System.IO.Path.GetFileNameWithoutExtension(f.Name).Replace("_", "");

                    if (PartnerPath.IsMutexLocked(guid) == true)
                    {
                        fList.RemoveAt(i);
                    }
                }
            }

            fs = fList.ToArray();

            return fs;
        }


    }
}
