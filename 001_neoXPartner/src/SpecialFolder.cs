/*
 * Returns paths of well-known folders through Environment.GetFolderPath, plus the assembly folder
 * and temp-file names built with System.IO.Path. The temp helpers differ in whether they leave the
 * created temp file under its original name, rename it, or return only a bare file name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace neoXPartner
{
    public static class SpecialFolder
    {
        public static string GetIETempFolder()
        {
            // Mono has no InternetCache folder (""): the user's own AppData folder then, as InternetCache is the user's own.
            string path = Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
            return path != "" ? path : GetAppDataFolder();
        }

        public static string GetAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        public static string GetMyDocumentFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public static string GetMyDesktopFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        /// <summary>
        /// 路径
        /// </summary>
        /// <returns></returns>
#pragma warning disable CS0618
        public static string GetMyDesktop()
        {
            
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }

        public static string GetProgramFilesFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }
#pragma warning restore CS0618
        public static string GetTempFolder()
        {
            var path = System.IO.Path.GetTempPath();

            // Drops the last character, the trailing directory separator that GetTempPath returns.
            return path.Substring(0, path.Length - 1);
        }

        public static string GetCommonAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        public static string GetExeFolder()
        {
            // The executing assembly is the one containing this class, so the folder is that
            // assembly's location.
            System.Reflection.Assembly a = System.Reflection.Assembly.GetExecutingAssembly();

            string path = Path.GetDirectoryName(a.Location);
            return path;
        }

        public static string GetATempFileFullName(string extension)
        {
            // GetTempFileName creates an empty file. ChangeExtension only changes the returned
            // string, so the created file stays under its original name.
            var tempFile = System.IO.Path.GetTempFileName();
            var newFile =  System.IO.Path.ChangeExtension(tempFile, extension);

            return newFile;
        }

        public static string GetATempFileName(string extension)
        {
            var tempFile = System.IO.Path.GetTempFileName();
            var newFile = System.IO.Path.ChangeExtension(tempFile, extension);
            // Only the name part is returned, without the folder.
            newFile = System.IO.Path.GetFileName(newFile);

            return newFile;
        }

        public static string CreateATempFile(string extension)
        {
            var tempFile = System.IO.Path.GetTempFileName();
            var newFile = System.IO.Path.ChangeExtension(tempFile, extension);
            // Here the created file is renamed to the new extension, so the returned path exists
            // on disk.
            File.Move(tempFile, newFile);
            return newFile;
        }

        public static string GetAFileNameInTempFolder(string fileName)
        {
            // Plain concatenation that relies on the separator at the end of GetTempPath.
            return System.IO.Path.GetTempPath() + fileName;
        }
    }
}
