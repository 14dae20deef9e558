/*
 * Keeps the recent-files list in memory with the oldest entry first and the newest unlocked entry
 * just before any locked ones. AddFile inserts each new name after the last unlocked entry, so
 * locked entries gather at the end. When the list grows past 100, the trim from the front removes
 * old unlocked entries first. The list is saved and loaded as plain strings, with a lock marker
 * placed before locked names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace neoXPartner
{
    public static class RecentFileList
    {
        public class RecentFile
        {
            /// <summary>
            /// Copies both fields into a new object, so changes made to the copy leave the listed
            /// entry alone.
            /// </summary>
            public RecentFile Copy()
            {
                RecentFile rf = new RecentFile();
                rf.name = this.name;
                rf.isLocked = this.isLocked;
                return rf;
            }
            public bool isLocked = false;
            public string name = "";
        }
        private static List<RecentFile> recnetFiles = new List<RecentFile>();
        /// <summary>
        /// Prefix that GetFileNamesToSetting writes before a locked name and that
        /// SetFilesFromSetting recognizes on load.
        /// </summary>
        private const string lockFileFlag = "<neo10LP_lockFileFlag_..\"\"''>-";
        private const int fileCountMax = 100;
        /// <summary>
        /// 設定ファイルに書き込むファイル名のリスト
        /// </summary>
        /// <returns>設定ファイルに書き込むファイル名のリスト</returns>
        public static string[] GetFileNames()
        {
            List<string> files = new List<string>();
            recnetFiles.ForEach((f) =>
            {
                files.Add(f.name);
            });
            return files.ToArray();
        }
        public static string[] GetFileNamesToSetting()
        {
            List<string> files = new List<string>();
            recnetFiles.ForEach((f) =>
            {
                // For example, a locked "C:\d\a.lp10" is written as the marker followed by that
                // path; an unlocked entry is written as the path alone.
                string name = $@"{(f.isLocked ? lockFileFlag : "")}{f.name}";
                files.Add(name);
            });
            return files.ToArray();
        }
        public static List<RecentFile> GetFiles()
        {
            // The list is new, but it holds the same RecentFile objects, so setting isLocked on
            // one of them changes the stored entry.
            return new List<RecentFile>(recnetFiles);
        }
        /// <summary>
        /// 設定ファイルのファイルのリストを読み込む
        /// </summary>
        /// <param name="files"></param>
        public static void SetFilesFromSetting(string[] files)
        {
            recnetFiles = new List<RecentFile>();
            foreach (string fileName in files)
            {
                RecentFile rf = new RecentFile();
                // Only a marker at index 0 sets the flag, but the Replace below removes the marker
                // wherever it appears in the name.
                if (fileName.IndexOf(lockFileFlag) == 0)
                {
                    rf.isLocked = true;
                }
                rf.name = fileName.Replace(lockFileFlag, "");
                if (FileSetting.IsNeo7FA4File(rf.name) || FileSetting.IsNeo7StdFile(rf.name))
                {
                    continue;
                }
                recnetFiles.Add(rf);
            }
            //後の方の同じ名前を削除する
            for (int i = recnetFiles.Count - 1; i >= 0; i--)
            {
                // Compares each entry with every earlier one and keeps the first occurrence; for
                // example, [A, B, A] becomes [A, B].
                for (int j = 0; j < i; j++)
                {
                    if (recnetFiles[i].name == recnetFiles[j].name)
                    {
                        recnetFiles.RemoveAt(i);
                        break;
                    }
                }
            }
            // Keeps the last 100 entries and drops the oldest ones from the front.
            if (recnetFiles.Count > fileCountMax) recnetFiles.RemoveRange(0, recnetFiles.Count - fileCountMax);
        }
        /// <summary>
        /// ファイル名をリストに追加する
        /// </summary>
        /// <param name="file"></param>
        public static void AddFile(string file, bool isLocked = false)
        {
            // Rejects names without a backslash or starting with one, unless they start with "/", so only
            // full local paths (Windows or Unix) are stored.
            if (file.IndexOf("\\") <= 0 && !file.StartsWith("/")) return; // フルパスのみを受け入れる
            //デフォルトフォルダは登録しない
            FileInfo fi = new FileInfo(file);
            // Files directly in the sample folder are skipped; the match is an exact string
            // comparison of the folder path.
            if (fi.Directory.FullName == PartnerPath.GetExeSamplePath()) return;
            //プレビューファイルは登録しない
            if (FileSetting.IsNeo7StdFile(file) || FileSetting.IsNeo7FA4File(file)) return;
            //元々ロックされていたら登録しない。
            if (IsLockedFile(file)) return;
            RemoveFile(file); //追加するファイルの重複を削除する。
            RecentFile rf = new RecentFile() { name = file, isLocked = isLocked };
            //空なら追加して終わり
            if (recnetFiles.Count <= 0)
            {
                recnetFiles.Add(rf);
            }
            else
            {
                //一番後ろから検索してロックされていないファイルがあればその後ろに挿入
                for (int i = recnetFiles.Count - 1; i >= 0; i--)
                {
                    // Example: adding C to [A, B(locked)], i=1 is locked and i=0 is not, so C goes
                    // to index 1, giving [A, C, B(locked)].
                    if (!recnetFiles[i].isLocked)
                    {
                        recnetFiles.Insert(i + 1, rf);
                        break;
                    }
                    else if (i == 0)
                    {
                        // When every entry is locked, the new one goes to the front, the first
                        // place the trim cuts.
                        recnetFiles.Insert(0, rf);
                    }
                }
            }
            //max件数を超えたら前からカットする
            if (recnetFiles.Count > fileCountMax) recnetFiles.RemoveRange(0, recnetFiles.Count - fileCountMax);
        }
        /// <summary>
        /// リストをクリアする
        /// </summary>
        public static void Clear()
        {
            recnetFiles.Clear();
        }
        /// <summary>
        /// 指定ファイルを削除する
        /// </summary>
        /// <param name="file"></param>
        /// <param name="isDeleteLocked">ロック済みを削除するかどうか</param>
        public static RecentFile RemoveFile(string file, bool isDeleteLocked = true)
        {
            // Scans from the end and removes at most one matching entry; with isDeleteLocked
            // false, a locked match is skipped and the search goes on.
            for (int i = recnetFiles.Count - 1; i >= 0; i--)
            {
                if (recnetFiles[i].name == file)
                {
                    //ロック済みを削除しないか、ロック済みでないなら削除する
                    if (isDeleteLocked || !recnetFiles[i].isLocked)
                    {
                        var ret = recnetFiles[i];
                        recnetFiles.RemoveAt(i);
                        return ret;
                    }
                }
            }
            return null;
        }
        public static bool IsLockedFile(string file)
        {
            foreach (RecentFile rf in recnetFiles)
            {
                if (rf.name == file) return rf.isLocked;
            }
            return false;
        }
        public static RecentFile GetFile(string file)
        {
            foreach (RecentFile rf in recnetFiles)
            {
                if (rf.name == file)
                {
                    return rf;
                }
            }
            return null;
        }
        public static void SetLockFile(string file, bool isLocked)
        {
            // A name that is not in the list reads as unlocked, so unlocking it returns here, and
            // locking it stops at the null check below.
            if (IsLockedFile(file) == isLocked) return;
            var ret = RemoveFile(file);
            if (ret == null) return;
            ret.isLocked = isLocked;
            // Re-adding moves the entry to the place the AddFile rule gives it; if AddFile rejects
            // the name, the entry stays removed.
            AddFile(ret.name, ret.isLocked);
        }
    }
}
