/*
 * Drives the host side of the font check. Init loads the saved good and bad lists, drops good
 * entries for fonts no longer installed, and queues every installed font with no recorded verdict
 * into CheckFont.fonts. CallCheckFont starts one pipe server per call and returns its pipe name.
 * WaitAllCheckFont polls until the number of verdicts reaches the queued count or isChecking is
 * cleared. It then moves the verdicts into userFonts and the saved lists, and finally starts
 * separate threads to write the settings and to resolve font names.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;

namespace neoXPartner
{
    /// <summary>
    /// チェックフォント
    /// </summary>
    public static class CheckFontPool
    {
        /// <summary>
        /// The number of fonts queued by Init, which is the target WaitAllCheckFont waits for. With
        /// zero queued, the wait ends at once.
        /// </summary>
        static int checkCountMax = 0;

        /// <summary>
        /// Null until Init runs. CheckFont servers add verdicts here under CheckFont's lock.
        /// </summary>
        public static List<string> fontsOk = null;
        public static List<string> fontsErr = null;

        /// <summary>
        /// Starts with the fonts already known to be good, and gains each font that passes.
        /// FinishCheckFont then replaces every entry with the name returned by
        /// FontManager.GetFontName.
        /// </summary>
        public static List<string> userFonts = new List<string>();
        public static List<string> userVerFonts = new List<string>();

        /// <summary>
        /// Clearing this ends WaitAllCheckFont early, keeping whatever verdicts have arrived.
        /// </summary>
        public static bool isChecking = true;

        /// <summary>
        /// 初期化
        /// </summary>
        public static void Init()
        {
            // IniPathのiniファイルからiniファイルの配置してあるPathを取得する
            CheckFontSetting.CopyIniFile();

            // iniファイルの読み込み
            CheckFontSetting.Read();

            List<string> allFonts = GetAllFonts();
            // Walks backwards, so RemoveAt does not skip entries.
            for (int i = CheckFontSetting.okFonts.Count - 1; i >= 0; i--)
            {
                if (allFonts.Contains(CheckFontSetting.okFonts[i]) == false)
                {
                    //削除されているのでいらない
                    CheckFontSetting.okFonts.RemoveAt(i);
                }
            }

            // If A, B and C are installed, with A saved as good and B saved as bad, only C is left
            // to queue.
            for (int i = allFonts.Count - 1; i >= 0; i--)
            {
                string f = allFonts[i];

                if (CheckFontSetting.okFonts.Contains(f) == true)
                {
                    //使える事がＯＫならチェックはしない
                    allFonts.RemoveAt(i);
                }
                else if (CheckFontSetting.errFonts.Contains(f) == true)
                {
                    //使えないフォントもチェックはしない
                    allFonts.RemoveAt(i);
                }
            }
            userFonts.AddRange(CheckFontSetting.okFonts);

            fontsOk = new List<string>();
            fontsErr = new List<string>();

            CheckFont.fonts = new List<string>();
            foreach (string v in allFonts)
            {
                CheckFont.fonts.Add(v);
            }

            // Fixed here and compared in WaitAllCheckFont with the combined count of fontsOk and
            // fontsErr.
            checkCountMax = CheckFont.fonts.Count;
        }

        /// <summary>
        /// 全てのフォントリストを取得する
        /// </summary>
        /// <returns></returns>
        private static List<string> GetAllFonts()
        {
            List<string> l = new List<string>();

            //PrinterのFontを列挙
            System.Drawing.Text.InstalledFontCollection fontCol = new System.Drawing.Text.InstalledFontCollection();
            // Uses the installed font family names exactly as the system reports them.
            FontFamily[] fontFamilies = fontCol.Families;
            foreach (FontFamily fontFamily in fontFamilies)
            {
                l.Add(fontFamily.Name);
            }

            return l;
        }

        /// <summary>
        /// チェックフォントを呼ぶ
        /// </summary>
        public static string CallCheckFont()
        {
            CheckFont check = new CheckFont();
            check.CallCheckFont();

            return check.pipName;
        }

        /// <summary>
        /// すべてのcheckFontを待つ
        /// </summary>
        public static void WaitAllCheckFont()
        {

            // スレッドセーフな部分のCuluture設定
            EncodeTransfer et = DataCenter.GetET();
            // Sets the EncodeTransfer culture on the calling thread before the results are merged.
            Thread.CurrentThread.CurrentCulture = et.ci;
            Thread.CurrentThread.CurrentUICulture = et.ci;

            // With 10 queued, 7 good and 2 bad verdicts keep the wait going, and one more verdict
            // of either kind ends it.
            while (CheckFontPool.fontsOk.Count + CheckFontPool.fontsErr.Count < CheckFontPool.checkCountMax && isChecking == true) 
            {
                System.Threading.Thread.Sleep(100);
            }

            // Both lists are drained from the front, and empty names are skipped.
            while (CheckFontPool.fontsOk.Count > 0)
            {
                string f = CheckFontPool.fontsOk[0];
                CheckFontPool.fontsOk.RemoveAt(0);
                if (string.IsNullOrEmpty(f) == true)
                {
                    continue;
                }

                CheckFontPool.userFonts.Add(f);
                CheckFontSetting.okFonts.Add(f);
            }

            while (CheckFontPool.fontsErr.Count > 0)
            {
                string f = CheckFontPool.fontsErr[0];
                CheckFontPool.fontsErr.RemoveAt(0);
                if (string.IsNullOrEmpty(f) == true)
                {
                    continue;
                }

                CheckFontSetting.errFonts.Add(f);
            }

            //★別スレッドで実行
            System.Threading.Thread wLogT = new System.Threading.Thread(new System.Threading.ThreadStart(CheckFontPool.FinishCheckFont));
            // The two threads start without being waited on, so WriteCheckFont and FinishCheckFont
            // run at the same time and after this method returns.
            wLogT.Start();

            System.Threading.Thread wIniT = new System.Threading.Thread(new System.Threading.ThreadStart(CheckFontPool.WriteCheckFont));
            wIniT.Start();
            
        }

        /// <summary>
        /// チェックフォントを書き込む
        /// </summary>
        private static void WriteCheckFont()
        {
            CheckFontSetting.Write();
        }
        
        /// <summary>
        /// 終了
        /// </summary>
        private static void FinishCheckFont()
        {
            // Holds StartLockObject.checkFont while both name lists are rewritten in place.
            lock (StartLockObject.checkFont)
            {
                for (int i = 0; i < CheckFontPool.userFonts.Count; i++)
                {
                    CheckFontPool.userFonts[i] = FontManager.GetFontName(CheckFontPool.userFonts[i], 16f, false);
                }

                //ver4のフォントも取得
                CheckVerFont cvFont = new CheckVerFont();
                // Takes the verFonts list from a new CheckVerFont and copies it before the names
                // are rewritten.
                userVerFonts = new List<string>(cvFont.verFonts);

                for (int i = 0; i < userVerFonts.Count; i++)
                {
                    userVerFonts[i] = FontManager.GetFontName(userVerFonts[i], 16f, false);
                }

            }
        }
    }

}
