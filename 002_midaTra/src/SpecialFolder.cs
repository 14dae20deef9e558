/*
 * Static helpers that return well-known folder paths through Environment.GetFolderPath, plus
 * temporary file paths built with the Path temp APIs. The temp helpers differ in whether the
 * result has a trailing separator, whether it is a full path or a bare name, and whether a file
 * exists at the returned path.
 */
using System;
using System.IO;
using System.Reflection;

namespace midaTra
{
    static class SpecialFolder
    {
        public static string GetIETempFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.InternetCache);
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
        /// Desktop is the shell's virtual desktop, while GetMyDesktopFolder returns the physical
        /// folder behind it.
        /// </summary>
        public static string GetMyDesktop()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
        }
        public static string GetProgramFilesFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
        }
        public static string GetTempFolder()
        {
            // Path.GetTempPath ends with a directory separator, so removing the last character
            // gives, for example, C:\Temp from C:\Temp\.
            string fullTempPathWithTrailingSlash = Path.GetTempPath();
            return fullTempPathWithTrailingSlash.Substring(0, fullTempPathWithTrailingSlash.Length - 1);
        }

        public static string GetCommonAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        public static string GetExeFolder()
        {
            Assembly myAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The assembly's directory without a trailing separator.
            string path = Path.GetDirectoryName(myAssembly.Location);
            return path;
        }

        public static string GetATempFileFullName(string extension)
        {
            // Path.GetTempFileName creates an empty .tmp file; the path returned here differs only
            // in extension, and no file is created at it.
            string Path1 = Path.GetTempFileName();
            // ChangeExtension accepts the extension with or without its dot, so both "txt" and
            // ".txt" turn tmpA1.tmp into tmpA1.txt.
            string Path2 = Path.ChangeExtension(Path1, extension);
            return Path2;
        }

        public static string GetATempFileName(string extension)
        {
            string Path1 = Path.GetTempFileName();
            string Path2 = Path.ChangeExtension(Path1, extension);
            // Only the file name is returned, for example tmpA1.txt, without its folder.
            string Path3 = Path.GetFileName(Path2);
            return Path3;
        }
        public static string CreateATempFile(string extension)
        {
            string oldPath = Path.GetTempFileName();
            string newPath = Path.ChangeExtension(oldPath, extension);
            // Renaming the created file makes a file exist at the returned path. File.Move throws
            // if a file with that name already exists.
            File.Move(oldPath, newPath);
            return newPath;
        }
        public static string GetAFileNameInTempFolder(string fileName)
        {
            // This is plain concatenation, relying on the trailing separator that GetTempPath
            // keeps and GetTempFolder removes.
            return Path.GetTempPath() + fileName;
        }
    }
}
