/*
 * Runs a user-initiated program upgrade. HasNewVersion shows a form that reports the server's
 * latest version, setup file name and length, and compares that version with the running one.
 * DownLoadSetup then shows a download form, copies the downloaded file to a fresh setup path in
 * the upgrade folder, and starts background cleanup of older copies. RunSetup hands that path to
 * the upgrader. The steps share static fields, so HasNewVersion must run first to fill newExe and
 * fLen.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace neoXPartner
{
    public static class UpgradeCtrl
    {
        /// <summary>
        /// Set by HasNewVersion and read by UpgradeProgram; the three fields are empty or zero
        /// until then.
        /// </summary>
        static string newExe = "";
        static string newVer = "";
        static int fLen = 0;
        static string verP = MainConst.verString.Substring(0, MainConst.verString.LastIndexOf("."));

        /// <summary>
        /// Scans every running process and reports true as soon as one matches the upgrader's name.
        /// </summary>
        public static bool IsRunUpgrade()
        {

            Process[] ps = Process.GetProcesses();
            foreach (Process p in ps)
            {
                if ("neo10PartnerUpgrade" == midaTra.ProcessNames.Of(p))
                {
                    return true;
                }
            }

            return false;
        }


        public static void UpgradeProgram()
        {
            if (!HasNewVersion())
            {
                return;
            }

            // This default setup path may be replaced with a numbered variant and is returned
            // quoted through the ref argument.
            string path = PartnerPath.GetUserProgramPathUpgrade();
            string setupFile = path + "\\neo10PartnerSetup.exe";

            if (!DownLoadSetup(newExe, ref setupFile))
                return;

            RunSetup(setupFile);

        }

        private static bool DownLoadSetup(string newExe, ref string exeFile)
        {

            // Rejects an empty name, a name with path or invalid characters, or one made only of
            // dots, so the server value cannot point outside the upgrade folder.
            if (!IsPlainFileName(newExe))
            {
                MessageBox.Show("更新に失敗しました。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            using DownLoadSetupForm dlf = new DownLoadSetupForm();

            dlf.FileName = newExe;
            dlf.Len = fLen;

            dlf.ShowDialog();

            // The download form is expected to leave the file here; success needs both its flag
            // and the file on disk.
            string newExeFile = PartnerPath.GetUserProgramPathUpgrade() + "\\" + newExe;

            if (!dlf.Succeed || !System.IO.File.Exists(newExeFile))
            {
                MessageBox.Show("更新に失敗しました。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            List<string> delFileList = new List<string>();

            // Replaces exeFile with a free name and collects the taken ones for cleanup.
            exeFile = GetAFileName(exeFile, delFileList);

            // The cleanup is not awaited; it deletes collected files last accessed over a day ago
            // and ignores any failure, such as a file still in use.
            Task t = Task.Run(
                () =>
                   {
                       foreach(string s in delFileList)
                       {
                           try
                           {
                               System.IO.FileInfo fi = new System.IO.FileInfo(s);
                               if ((DateTime.Now - fi.LastAccessTime).TotalDays > 1.0)
                               {
                                   fi.Delete();
                               }
                           }
                           catch(Exception)
                           {

                           }
                       }
                   }
                );

            File.Copy(newExeFile, exeFile);
            // Under Mono the upgrader can start the setup only once it is marked executable (Windows starts any .exe).
            if (Type.GetType("Mono.Runtime") != null) Process.Start("chmod", "+x \"" + exeFile.Replace('\\', '/') + "\"").WaitForExit();

            // Quoted so a path containing spaces reaches the upgrader as one argument.
            exeFile = "\"" + exeFile + "\"";

            return true;
        }

        private static bool IsPlainFileName(string name)
        {
            return !string.IsNullOrEmpty(name)
                && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0
                && name.Trim('.').Length > 0;
        }

        /// <summary>
        /// If "dir\setup.exe" exists, tries "dir\setup_0.exe", then "_1", "_2" and so on, adding
        /// each existing name to delFileList and returning the first free one.
        /// </summary>
        private static string GetAFileName(string fileName, List<string> delFileList)
        {
            if (!File.Exists(fileName))
                return fileName;

            delFileList.Add(fileName);

            System.IO.FileInfo fi = new System.IO.FileInfo(fileName);
            string name = fi.Name;

            // A name that is only an extension, such as ".exe", keeps its full text as the base
            // name.
            if (fi.Extension != "" && fi.Extension.Length < name.Length)
            {
                name = name.Substring(0, name.Length - fi.Extension.Length);
            }

            string newName = fi.Directory.FullName + "\\" + name + "_0" + fi.Extension;

            int i = 1;
            while (File.Exists(newName))
            {
                delFileList.Add(newName);
                newName = fi.Directory.FullName + "\\" + name + "_" + i.ToString() + fi.Extension;
                i++;

            }
            return newName;

        }

        private static void RunSetup(string setupFile)
        {

            MessageBox.Show("ダウンロード終了しました。更新する前に全て起動しているラベルパートナーを終了して下さい。終了後更新が自動開始します。",
               PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

            Upgrade.UpgradeControl.Start(setupFile);
        }

        private static bool HasNewVersion()
        {
            using HasNewVersionForm nf = new HasNewVersionForm();
            nf.ShowDialog();

            string ver = nf.NewVersion;
            newExe = nf.NewExe;
            fLen = nf.FLen;

            // Empty values mean the version form got no answer from the server.
            if (ver == "" || newExe == "")
            {
                MessageBox.Show("接続に失敗しました。更新が確認できません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                return false;
            }


            if (CompareVer(ver, verP) > 0)
            {
                newVer = ver;
                return true;
            }
            else
            {
                MessageBox.Show("すでに最新バージョンです。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }


            return false;
        }

        /// <summary>
        /// Compares dotted parts as integers from the left, skipping parts that do not parse. For
        /// example, "1.3" against "1.2.5" gives 1 at the second part, and "1.2" against "1.2.5"
        /// gives -1 because ver ends first. A ver with more parts than verP gives 1.
        /// </summary>
        private static int CompareVer(string ver, string verP)
        {
            string[] vers = ver.Split('.');
            string[] vps = verP.Split('.');

            for (int i = 0; i < vers.Length; ++i)
            {
                if (i >= vps.Length)
                    return 1;

                int num, nump;

                if (int.TryParse(vers[i], out num) && int.TryParse(vps[i], out nump))
                {
                    if (num > nump)
                        return 1;
                    else if (num < nump)
                        return -1;

                }

                if (i == vers.Length - 1 && i < vps.Length - 1)
                {
                    return -1;
                }
            }

            return 0;
        }

    }
}
