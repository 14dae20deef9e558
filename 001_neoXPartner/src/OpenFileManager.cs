/*
 * Tracks the path of the file being edited and keeps that file locked against writes from other
 * openers while it is open. LockFile keeps a read stream open with FileShare.Read and, on Mono,
 * also takes a shared flock; UnlockFile closes that stream. IsEnableWrite checks whether a path
 * can be written by opening it for writing and, on Mono, trying an exclusive flock, and it can
 * show a warning when the write is refused.
 */
using System;
using System.Windows.Forms;
using System.IO;
using neoXPartner.UI.PartnerControl;
using MessageRes = neoXPartner.MessageRes;

namespace neoXPartner
{
    public static class OpenFileManager
    {
        /// <summary>
        /// 現在編集中の書式のファイル名称
        /// フルパス
        /// </summary>
        public static string currentFileName = "";
        /// <summary>
        /// LP10ファイルか判定して戻す
        /// プレビューファイル等はlp10へ変更して戻す
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static string GetANeoXFileName(string fileName)
        {
            if (FileSetting.IsNeoXFile(fileName))
            {
                return fileName;
            }
            else if (FileSetting.IsNeo7StdFile(fileName) || FileSetting.IsNeo7FA4File(fileName))
            {
                // For example, "C:\d\x.abc" becomes "C:\d\x.lp10": only the extension changes, and
                // the result is not checked for existence.
                return Path.ChangeExtension(fileName, ".lp10");
            }
            // Any other file type gives an empty string.
            return "";
        }
        /// <summary>
        /// Only one locked stream is kept; LockFile assigns it without closing a stream already
        /// held here.
        /// </summary>
        private static FileStream fsLock = null;
        #region ロックファイル
        public static void LockCurrentFile()
        {
            LockFile(OpenFileManager.currentFileName);
        }
        public static void LockFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return; 
            try
            {
                // FileShare.Read lets others open the file for reading but makes their write opens
                // fail while this stream stays open.
                FileStream fs = File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.Read);
                // The Flock result is not checked, so the stream is kept even when the flock call
                // fails.
                Flock(fs, 1);
                fsLock = fs;
            }
            catch
            {
                // Any open failure, such as a missing or denied file, leaves no lock held.
                fsLock = null;
            }
        }
        public static bool UnlockCurrentFile()
        {
            return UnlockFile(OpenFileManager.currentFileName);
        }
        /// <summary>
        /// Only closes the handle when the name matches the locked stream's full path, so a path
        /// differing in form or case leaves the lock in place. Returns whether it was released.
        /// </summary>
        public static bool UnlockFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return false;
            if (fsLock == null) return false;
            if (fileName != fsLock.Name) return false;
            try
            {
                if (fsLock != null)
                {
                    fsLock.Close();
                    fsLock = null;
                }
            }
            catch { };
            return true;
        }
        // Mono keeps a FileShare within its own process: there the lock also holds a shared flock (1), which another
        // process's write check meets with an exclusive one (2), not waiting (4).
        private static bool Flock(FileStream fs, int operation)
        {
            // On runtimes other than Mono this returns true without calling into libc; on Mono a
            // zero return from flock means success.
            return Type.GetType("Mono.Runtime") == null || flock((int)fs.SafeFileHandle.DangerousGetHandle(), operation | 4) == 0;
        }
        [System.Runtime.InteropServices.DllImport("libc")]
        private static extern int flock(int fd, int operation);
        #endregion
        public static bool IsEnableWrite(string fileName, bool isShowMsg = true)
        {
            // An empty path counts as writable.
            if (string.IsNullOrEmpty(fileName)) return true;
            try
            {
                //アクセスチェック
                if (fsLock != null)
                {
                    // The file that this process locked itself counts as writable.
                    if (fsLock.Name == fileName) return true;
                }
                bool isExists = File.Exists(fileName);
                // OpenWrite creates the file when it is missing, which is why a file that did not
                // exist before is deleted again below.
                FileStream fs = File.OpenWrite(fileName);
                bool held = !Flock(fs, 2);
                fs.Close();
                // Throwing here sends a held lock down the same catch path, and so to the same
                // messages, as an open failure.
                if (held) throw new IOException(fileName);
                //元々無かったファイルなら削除
                if (!isExists)
                {
                    File.Delete(fileName);
                }
            }
            catch
            {
                if (isShowMsg)
                {
                    try
                    {
                        FileInfo fi = new FileInfo(fileName);
                        //neoXファイルの時
                        if (fi.Exists && FileSetting.IsNeoXFile(fi.FullName))
                        {
                            if (fi.IsReadOnly)
                            {
                                MessageBox.Show(MainFormNeoX.GetForm(), MessageRes.FileReadOnly1, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                            else
                            {
                                MessageBox.Show(MainFormNeoX.GetForm(), MessageRes.FileReadOnly2, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(MainFormNeoX.GetForm(), ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                return false;
            }
            return true;
        }
        public static bool IsEnableWriteCurrentFile(bool isShowMsg = true)
        {
            return IsEnableWrite(OpenFileManager.currentFileName, isShowMsg);
        }
    }
}
