/*
 * Sets up a hidden temporary folder for fonts, one per run and named by a new GUID. It writes
 * three embedded font resources into that folder and loads each through DalvenexFontAndBarcodeAPI,
 * recording path and returned id in the caller's dictionary. The font files are deleted once
 * loaded. InitUDFontPath has to run before InitUDFont, because SetFontDir and WriteUDFont both
 * build on the shared udFontPath. At shutdown ClearUDFont removes this run's folder and sweeps
 * other leftover folders whose GUID name is not held as a mutex.
 */
using System;
using System.Collections.Generic;

using neoXPartner;
using System.IO;

using midaTra;
using System.Threading;
using SkiaSharp;

namespace neoXPartner
{
    public static class UDFontManager
    {
        public static string udFontPath = "";
        public const float fontHeightScale = 1.2f;
        /// <summary>
        /// UDフォントのパスの初期化
        /// </summary>
        public static void InitUDFontPath()
        {
            LogManager.WriteLog("Init udFont path START", LogType.ProStart);
            udFontPath = PartnerPath.GetUserProgramTempUDFontPath() + "\\";
            // Adds a GUID subfolder, so instances running at the same time never share a folder.
            // The cleanup sweep later reads this folder name and tests it with
            // PartnerPath.IsMutexLocked.
            udFontPath = GetANewPath(udFontPath);
            DirectoryInfo di = new DirectoryInfo(udFontPath);
            di.Create();
            // Adds the Hidden flag and keeps the folder's other attributes by OR-ing with their
            // current value.
            File.SetAttributes(udFontPath, File.GetAttributes(udFontPath) | FileAttributes.Hidden);//ディレクトリを隠しフォルダに

            LogManager.WriteLog("Init udFont path END: " + udFontPath, LogType.ProStart);
        }        
        /// <summary>
        /// UDフォントの初期化
        /// </summary>        
        public static void InitUDFont(Dictionary<String, int> fontFileNames)
        {            
            DalvenexFontAndBarcodeAPI.SetFontDir(udFontPath);

            byte[] f1 = PartnerRes.TT_UDShinGoPr6_Bold;
            byte[] f2 = PartnerRes.TT_UDShinGoPr6_DeBold;
            byte[] f3 = PartnerRes.TT_UDShinGoPr6_Medium;

            string path1, path2, path3;
            path1 = WriteUDFont(f1);
            path2 = WriteUDFont(f2);
            path3 = WriteUDFont(f3);

            int id1 = DalvenexFontAndBarcodeAPI.LoadFont(path1);
            int id2 = DalvenexFontAndBarcodeAPI.LoadFont(path2);
            int id3 = DalvenexFontAndBarcodeAPI.LoadFont(path3);

            // Dictionary.Add throws if a key is already there, so each written path must differ
            // from every path already in the caller's dictionary.
            fontFileNames.Add(path1, id1);
            fontFileNames.Add(path2, id2);
            fontFileNames.Add(path3, id3);

            // The three deletes run only after all three LoadFont calls. A file that can't be
            // deleted stays behind until the whole folder is removed by ClearUDFont.
            try
            {
                File.Delete(path1);
            }
            catch
            {
                //消えっちゃったならしょうがない
            }
            try
            {
                File.Delete(path2);
            }
            catch
            {
                //消えっちゃったならしょうがない
            }
            try
            {
                File.Delete(path3);
            }
            catch
            {
                //消えっちゃったならしょうがない
            }
        }
        /// <summary>
        /// 一時パスを取得する
        /// </summary>
        /// <param name="udFontPath"></param>
        /// <returns></returns>
        private static string GetANewPath(string udFontPath)
        {
            return udFontPath + System.Guid.NewGuid().ToString() + "\\";
        }
        /// <summary>
        /// uDフォントを書き出す
        /// </summary>
        /// <param name="f1"></param>
        /// <returns></returns>
        private static string WriteUDFont(byte[] f1)
        {
            // The font file goes straight into udFontPath. That folder has to exist already, which
            // InitUDFontPath ensures by creating it.
            string fontPath = udFontPath + SpecialFolder.GetATempFileName(".fnt");
            File.WriteAllBytes(fontPath, f1);

            return fontPath;
        }
        /// <summary>
        /// UDフォントを削除する
        /// </summary>
        public static void ClearUDFont()
        {
            try
            {
                // Deletes recursively, taking any font files still left in the folder. If
                // something still holds a file, the exception is swallowed and the folder stays.
                System.IO.Directory.Delete(udFontPath, true);
            }
            catch (Exception)
            {
                //ロックされてれば残る
            }
        }

        //複数インスタンスの同時終了時の不具合対策
        /// <summary>
        /// UDフォントを削除する
        /// </summary>
        public static void ClearUDFont(string path)
        {
            LogManager.WriteLog("clear udfont start", LogType.ProStart);
            try
            {
                System.IO.Directory.Delete(path, true);
            }
            catch (Exception err)
            {
                LogManager.WriteLog(err.Message, LogType.Except);
            }

            //ロック中のフォルダがあったら乗ってるソフトが終了した時に自動で消えると期待
            //udFontPath配下のフォルダのうち、mutexがロック中でないものを消す
            System.Threading.Mutex mutex;
            try
            {
                // The named mutex is shared across processes, so only one instance sweeps the base
                // folder at a time. WaitOne with no timeout blocks until any other sweeper
                // releases it.
                mutex = new Mutex(false, "neo10PartnerClearUDFont");
                //自分だけロック
                if (mutex.WaitOne())
                {
                    string folderPath = PartnerPath.GetUserProgramTempUDFontPath() + "\\";
                    DirectoryInfo d = new DirectoryInfo(folderPath);
                    DirectoryInfo[] subd = d.GetDirectories();
                    foreach (var subdi in subd)
                    {
                        try
                        {
                            string mutexName = subdi.Name;
                            // A folder is deleted only when no mutex named after it is locked.
                            // Folders of instances that are still running are kept, and errors on
                            // a single folder are ignored so the sweep goes on to the rest.
                            if (!PartnerPath.IsMutexLocked(mutexName))
                            {
                                subdi.Delete(true);
                            }
                        }
                        catch
                        {
                        }
                    }
                    mutex.ReleaseMutex();
                }
            }
            catch (Exception err)
            {
                LogManager.WriteLog(err.Message, LogType.Except);
            }
            LogManager.WriteLog("clear udfont end", LogType.ProStart);
        }

        /// <summary>
        /// Only 1010, 1011 and 1012 return true. These literals are compared with the given font
        /// id, not with the ids LoadFont returned above.
        /// </summary>
        public static bool IsUDFont(int fontId)
        {
            switch (fontId)
            {
                case 1010:
                case 1011:
                case 1012:
                    return true;
                default:
                    return false;
            }
        }
    }
}
