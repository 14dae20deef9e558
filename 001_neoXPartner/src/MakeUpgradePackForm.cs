/*
 * Lets the user pick up to ten kinds of upgrade input (main app, label data, font, CTB, IFB, CTB
 * boot loader, SPM app, settings, extra apps and videos) through GetFilePanel controls, and writes
 * them into a single upgrade file. Each panel's FileGet handler checks the chosen files and, only
 * if every one passes, stores their paths in this form's fields; a rejected pick leaves the
 * previous selection in place. SetSaveButtonEnable runs after every change, so the save button is
 * enabled whenever at least one selection exists. Saving passes all stored paths, with empty
 * strings or empty lists for unused slots, to neoXFile.MakeUpgradeData and then to
 * WriteNeoXUpdateFile.
 */
using System;
using System.Windows.Forms;

using System.Collections.Generic;
using System.IO;
namespace neoXPartner
{
    public partial class MakeUpgradePackForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Extension constants keep their leading dot and are lower case, because CheckFileExtetion
        /// compares them with FileInfo.Extension (which includes the dot) after lower-casing it; an
        /// upper-case constant would never match.
        /// </summary>
        public const string apk = ".apk";
        public const string app_neo10 = ".neo10app";
        private const string mot = ".mot";
        private const string bin = ".bin";
        private const string setting = ".se10";
        private const string font = ".zip";
        private const string upgrade = ".uneo10p";
        private const string mp4 = ".mp4";
        public MakeUpgradePackForm()
        {
            InitializeComponent();           
        }

        /// <summary>
        /// An empty string means nothing is selected for that slot; SetSaveButtonEnable and
        /// MakeUpgradeData both receive these values as they stand.
        /// </summary>
        private string appFileName = "";
        private string neoXDataFileName = "";
        private string fontFileName = "";
        private string ctbSysFileName = "";
        private string ifbSysFileName = "";
        private string spmAppFileName = "";
        /// <summary>
        /// Holds the extra-app paths accepted in the last successful pick, up to
        /// addAppGetFilePanel.fileCountMax (4) entries.
        /// </summary>
        private List<string> addAppFileNames = new List<string>();
        /// <summary>
        /// Both setting paths are filled from the second and third entries of the settings panel's
        /// file list, not from the file the user sees named in the panel.
        /// </summary>
        private string settingFileName_cur = "";
        private string settingFileName_fac = "";
        private string ctbBootLoaderFileName = "";
        /// <summary>
        /// Holds the accepted video paths; each file name has already passed CheckVidioFile.
        /// </summary>
        private List<string> vidioFileNames = new List<string>();

        /// <summary>
        /// Read both when Load builds the file filters and when each handler checks a pick, so set
        /// it before the form loads; otherwise the filters and the checks disagree.
        /// </summary>
        public bool isDev = true;

        private void MakeUpgradePackForm_Load(object sender, EventArgs e)
        {
            // In dev mode the app-type panels also accept raw .apk files; otherwise only .neo10app
            // files are offered.
            this.appGetFilePanel.SetCaption("本体アプリ");
            this.appGetFilePanel.SetIntro("");
            if (this.isDev) {
                this.appGetFilePanel.fileFilter = string.Format("APK File(*{0})|*{1}|本体アプリ(*{2})|*{3}", apk, apk, app_neo10, app_neo10);
            }
            else {
                this.appGetFilePanel.fileFilter = string.Format("本体アプリ(*{0})|*{1}", app_neo10, app_neo10);
            }

            this.neoXDataGetFilePanel.SetCaption("ラベルパートナー");
            this.neoXDataGetFilePanel.SetIntro("");
            this.neoXDataGetFilePanel.fileFilter = string.Format("ラベルパートナー(*{0})|*{1}", ".lp10", ".lp10");

            this.fontGetFilePanel.SetCaption("フォント");
            this.fontGetFilePanel.SetIntro("");
            this.fontGetFilePanel.fileFilter = string.Format("フォント(*{0})|*{1}", font, font);

            this.ctbSysGetFilePanel.SetCaption("CTB");
            this.ctbSysGetFilePanel.SetIntro("");
            this.ctbSysGetFilePanel.fileFilter = string.Format("CTB File(*{0};*{1})|*{2};*{3}", mot, bin, mot, bin);

            this.ifbSysGetFilePanel.SetCaption("IFB");
            this.ifbSysGetFilePanel.SetIntro("");
            this.ifbSysGetFilePanel.fileFilter = string.Format("IFB File(*{0};*{1})|*{2};*{3}", mot, bin, mot, bin);

            this.ctbBootLoaderGetFilePanel.SetCaption("CTB BL");
            this.ctbBootLoaderGetFilePanel.SetIntro("");
            this.ctbBootLoaderGetFilePanel.fileFilter = string.Format("CTB BL(*{0};*{1})|*{2};*{3}", mot, bin, mot, bin);

            this.spmAppGetFilePanel.SetCaption("SPM");
            this.spmAppGetFilePanel.SetIntro("");
            if (this.isDev) {
                this.spmAppGetFilePanel.fileFilter = string.Format("APK File(*{0})|*{1}|SPMアプリ(*{2})|*{3}", apk, apk, app_neo10, app_neo10);
            }
            else {
                this.spmAppGetFilePanel.fileFilter = string.Format("SPMアプリ(*{0})|*{1}", app_neo10, app_neo10);
            }

            this.settingGetFilePanel.SetCaption("設定");
            this.settingGetFilePanel.SetIntro("");
            this.settingGetFilePanel.fileFilter = string.Format("設定(*{0})|*{1}", setting, setting);
            // The settings panel gets its own file type; the entries its FileGet event then
            // delivers are split up in settingGetFilePanel_FileGet.
            this.settingGetFilePanel.getFileType = GetFilePanel.GetFileTypeEnum.PrinterSetting;
            this.settingGetFilePanel.ResetGetFileType();

            this.addAppGetFilePanel.SetCaption("任意アプリ");
            this.addAppGetFilePanel.SetIntro("");
            // Up to four extra apps may be chosen at once; addAppGetFilePanel_FileGet enforces
            // this limit itself before checking any file.
            this.addAppGetFilePanel.fileCountMax = 4;
            if (this.isDev) {
                this.addAppGetFilePanel.fileFilter = string.Format("APK File(*{0})|*{1}|任意アプリ(*{2})|*{3}", apk, apk, app_neo10, app_neo10);
            }
            else {
                this.addAppGetFilePanel.fileFilter = string.Format("任意アプリ(*{0})|*{1}", app_neo10, app_neo10);
            }
            
            this.vidioGetFilePanel.SetCaption("動画(1ファイル当たり20MB以下）");
            this.vidioGetFilePanel.SetIntro("");
            // 9999 matches the highest number CheckVidioFile accepts in a video file name prefix.
            this.vidioGetFilePanel.fileCountMax = 9999;
            this.vidioGetFilePanel.fileFilter = string.Format("MP4アプリ(*{0})|*{1}", mp4, mp4);


            // Colours and fonts are applied before the widths are recomputed below.
            this.ResetUI(UIAPPSettingManager.Setting);

            // Replaces the designer widths with five equal columns per row, each placed at its
            // left neighbour's Right. With 212 the rows are 1060 wide, and since mainPanel1 starts
            // at x=14 the form becomes 14 + 1060 + 30 = 1104 wide. The save and clear buttons are
            // anchored bottom-right, so they move with the new width.
            int width = 212;
            this.mainPanel1.Width = width * 5;
            this.mainPanel2.Width = width * 5;

            // panel11 and panel3 keep their designer Left of 0, so each row's chain starts from
            // them.
            this.panel11.Width = width;

            this.panel8.Left = this.panel11.Right;
            this.panel8.Width = width;

            this.panel9.Left = this.panel8.Right;
            this.panel9.Width = width;

            this.panel10.Left = this.panel9.Right;
            this.panel10.Width = width;

            this.panel1.Left = this.panel10.Right;
            this.panel1.Width = width;

            this.panel3.Width = width;
            this.panel4.Left = this.panel3.Right;
            this.panel4.Width = width;

            this.panel5.Left = this.panel4.Right;
            this.panel5.Width = width;

            this.panel6.Left = this.panel5.Right;
            this.panel6.Width = width;

            this.panel7.Left = this.panel6.Right;
            this.panel7.Width = width;

            this.Width = this.mainPanel1.Right + 30;
        }

        /// <summary>
        /// Enables saving when any single-file path is non-empty or either list has entries. For
        /// example, with only one video chosen, the first bracket is true but vidioFileNames.Count
        /// is 1, so the whole negated expression is true and the button is enabled.
        /// </summary>
        private void SetSaveButtonEnable()
        {
            this.saveFilePackButton.Enabled = !
                ((string.IsNullOrEmpty(this.appFileName) &&
                string.IsNullOrEmpty(this.neoXDataFileName) &&
                string.IsNullOrEmpty(this.fontFileName) &&
                string.IsNullOrEmpty(this.ctbSysFileName) &&
                string.IsNullOrEmpty(this.ifbSysFileName) &&
                string.IsNullOrEmpty(this.ctbBootLoaderFileName) &&
                string.IsNullOrEmpty(this.settingFileName_cur) &&
                string.IsNullOrEmpty(this.settingFileName_fac) &&
                string.IsNullOrEmpty(this.spmAppFileName) &&
                this.addAppFileNames.Count <= 0) &&
                (this.vidioFileNames.Count <= 0));
        }

        /// <summary>
        /// Builds the package in memory first and only then asks where to save it, so a build
        /// failure shows MakeUpgradeData's error text and no dialog appears. Cancelling the dialog
        /// discards the built data without writing anything. The cursor is set back to default on
        /// every path out.
        /// </summary>
        private void makePackButton_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            neoXFile nfile = new neoXFile();

            string strErr = "";

            // Unselected slots go in as empty strings or empty lists; both this call and the write
            // below use the same EncodeTransfer from DataCenter.GetET().
            if (!nfile.MakeUpgradeData(this.appFileName,
                                this.fontFileName,
                                this.ctbSysFileName, this.ifbSysFileName,
                                this.neoXDataFileName,
                                this.spmAppFileName,
                                this.ctbBootLoaderFileName, 
                                this.settingFileName_cur, this.settingFileName_fac, 
                                this.addAppFileNames, 
                                this.vidioFileNames, 
                                DataCenter.GetET(), out strErr))
            {
                this.Cursor = Cursors.Default;
                MessageBox.Show(this, strErr, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            SaveFileDialog sav = new SaveFileDialog();
            sav.AddExtension = true;
            sav.Filter = string.Format("neo-10 Upgrade File(*{0})|*{1}", upgrade, upgrade);
            if (sav.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Any exception from writing is reported in a message box, and the form stays
                    // open so the user can try again.
                    nfile.WriteNeoXUpdateFile(sav.FileName, DataCenter.GetET());

                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Default;

                    MessageBox.Show(this, ex.Message,PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Accepts ext1 only if its lower-cased form equals one of ext2 exactly, and shows errorMsg
        /// otherwise. For example, "PACK.NEO10APP" has Extension ".NEO10APP", which lowers to
        /// ".neo10app" and matches app_neo10. Passing the same value twice, as the app handlers do
        /// when not in dev mode, changes nothing.
        /// </summary>
        private bool CheckFileExtetion(string ext1, string errorMsg, params string[] ext2)
        {
            List<string> extens = new List<string>(ext2);
            if (extens.IndexOf(ext1.ToLower()) < 0)
            {
                MessageBox.Show(this, errorMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// An empty file list means the panel was cleared, so the stored path is reset. Otherwise
        /// only the first entry is used.
        /// </summary>
        private void appGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.appGetFilePanel.SetIntro("");
                this.appFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            // The extension test runs first; because || short-circuits, CheckNeo10App opens the
            // file only when its extension was accepted.
            if (!this.CheckFileExtetion(fi.Extension, "APP File Error!", this.isDev ? apk : app_neo10, app_neo10) ||
                !this.CheckNeo10App(fi.FullName))
            {
                this.SetSaveButtonEnable();
                // On rejection the stored path is unchanged, so the delete button stays enabled
                // only if an earlier valid pick still exists.
                this.appGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.appFileName));
                return;
            }
            this.appFileName = sel;

            string intro = fi.Name;

            this.appGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        /// <summary>
        /// Follows the same pattern as the app handler but checks only the .lp10 extension, with no
        /// content check.
        /// </summary>
        private void neoXDataGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.neoXDataGetFilePanel.SetIntro("");
                this.neoXDataFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            if (!this.CheckFileExtetion(fi.Extension, "neo-10 Data File Error!", ".lp10"))
            {
                this.SetSaveButtonEnable();
                this.neoXDataGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.neoXDataFileName));
                return;
            }
            this.neoXDataFileName = sel;

            string intro = fi.Name;

            this.neoXDataGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        /// <summary>
        /// Fonts are checked only by their .zip extension; the archive content is not opened here.
        /// </summary>
        private void fontGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.fontGetFilePanel.SetIntro("");
                this.fontFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            if (!this.CheckFileExtetion(fi.Extension, "Font File Error!", font))
            {
                this.SetSaveButtonEnable();
                this.fontGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.fontFileName));
                return;
            }
            this.fontFileName = sel;

            string intro = fi.Name;

            this.fontGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        /// <summary>
        /// CTB, IFB and boot-loader picks each accept either .mot or .bin, and the content is not
        /// checked.
        /// </summary>
        private void ctbSysGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.ctbSysGetFilePanel.SetIntro("");
                this.ctbSysFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            if (!this.CheckFileExtetion(fi.Extension, "CTB SYS File Error!", mot,bin))
            {
                this.SetSaveButtonEnable();
                this.ctbSysGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.ctbSysFileName));
                return;
            }
            this.ctbSysFileName = sel;

            string intro = fi.Name;

            this.ctbSysGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        private void ifbSysGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.ifbSysGetFilePanel.SetIntro("");
                this.ifbSysFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            if (!this.CheckFileExtetion(fi.Extension, "IFB SYS File Error!", mot,bin))
            {
                this.SetSaveButtonEnable();
                this.ifbSysGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.ifbSysFileName));
                return;
            }
            this.ifbSysFileName = sel;

            string intro = fi.Name;

            this.ifbSysGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        private void ctbBootLoaderGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.ctbBootLoaderGetFilePanel.SetIntro("");
                this.ctbBootLoaderFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            if (!this.CheckFileExtetion(fi.Extension, "CTB Bootloader File Error!", mot, bin))
            {
                this.SetSaveButtonEnable();
                this.ctbBootLoaderGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.ctbBootLoaderFileName));
                return;
            }
            this.ctbBootLoaderFileName = sel;

            string intro = fi.Name;

            this.ctbBootLoaderGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }
        /// <summary>
        /// Uses the same rules as the main app panel: an extension check and then CheckNeo10App,
        /// with the dev-mode .apk allowance.
        /// </summary>
        private void spmAppGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.spmAppGetFilePanel.SetIntro("");
                this.spmAppFileName = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);
            if (!this.CheckFileExtetion(fi.Extension, "SPM APP File Error!", this.isDev ? apk : app_neo10, app_neo10) ||
                !this.CheckNeo10App(fi.FullName))
            {
                this.SetSaveButtonEnable();
                this.spmAppGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.spmAppFileName));
                return;
            }
            this.spmAppFileName = sel;

            string intro = fi.Name;

            this.spmAppGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }
        /// <summary>
        /// Only the first entry's extension is checked, and that entry only supplies the displayed
        /// name. Entries 1 and 2 become the current and factory setting paths, and any further
        /// entries are ignored. If the list has fewer than three entries, the setting fields it
        /// does not reach keep their earlier values.
        /// </summary>
        private void settingGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.settingGetFilePanel.SetIntro("");
                this.settingFileName_cur = "";
                this.settingFileName_fac = "";
                this.SetSaveButtonEnable();
                return;
            }

            string sel = e.fileNames[0];

            FileInfo fi = new FileInfo(sel);

            // A rejected extension keeps both earlier setting paths; the delete button stays
            // enabled if either one is set.
            if (!this.CheckFileExtetion(fi.Extension, "Setting File Error!", setting))
            {
                this.SetSaveButtonEnable();
                this.settingGetFilePanel.SetDeleteEnable(!string.IsNullOrEmpty(this.settingFileName_cur) || !string.IsNullOrEmpty(this.settingFileName_fac));
                return;
            }


            string intro = "";
            for(int i = 0 ; i < e.fileNames.Count; i++)
            {
                if (i == 0)
                {
                    FileInfo fi_pc = new FileInfo(e.fileNames[i]);
                    intro += fi_pc.Name;
                }
                else if (i == 1)
                {
                    this.settingFileName_cur = e.fileNames[i];
                }
                else if (i == 2)
                {
                    this.settingFileName_fac = e.fileNames[i];
                }
            }


            this.settingGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        /// <summary>
        /// The count limit is checked before any file is examined. The whole batch is then accepted
        /// only if every file passes both checks, so one bad file leaves the earlier list and panel
        /// text unchanged.
        /// </summary>
        private void addAppGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.addAppGetFilePanel.SetIntro("");
                this.addAppFileNames.Clear();
                this.SetSaveButtonEnable();
                return;
            }

            if(e.fileNames.Count > this.addAppGetFilePanel.fileCountMax)
            {
                MessageBox.Show(this, string.Format("Select files count max: {0}", this.addAppGetFilePanel.fileCountMax), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.SetSaveButtonEnable();
                this.addAppGetFilePanel.SetDeleteEnable(this.addAppFileNames.Count > 0);
                return;
            }

            List<string> files = e.fileNames;

            string intro = "";
            foreach(string f in files)
            {
                FileInfo fi = new FileInfo(f);

                if (!this.CheckFileExtetion(fi.Extension, fi.FullName + "\r\nAdd APP File Error!", this.isDev ? apk : app_neo10, app_neo10) ||
                    !this.CheckNeo10App(fi.FullName))
                {
                    this.SetSaveButtonEnable();
                    this.addAppGetFilePanel.SetDeleteEnable(this.addAppFileNames.Count > 0);
                    return;
                }
                // The panel text lists the accepted file names, each followed by CRLF.
                intro += fi.Name + "\r\n";
            }
            // Replaces the stored list with the event's list only after every entry has passed.
            this.addAppFileNames = files;

            this.addAppGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }

        /// <summary>
        /// Returns true when the file counts as an app package. In dev mode a file whose extension
        /// equals ".apk" passes without being opened. Any other file must be decompressible by
        /// LPFileZip as the APK type; a null stream or any exception during the attempt gives
        /// false.
        /// </summary>
        private bool CheckNeo10App(string file)
        {
            try
            {
                FileInfo fi = new FileInfo(file);
                if (this.isDev && fi.Extension == apk) return true;

                Stream stream = LPFileZip.ZipDecompress(file, LPFileZip.LPFileZipTypeEnum.APK);
                if(stream == null)
                {
                    // Throwing here sends a null result to the same catch that handles decompress
                    // failures, so both return false.
                    throw new Exception();
                }
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Uses the same all-or-nothing batch rule as the extra-app handler. Each file must also
        /// have a name that passes CheckVidioFile, whose failure shows its own error message
        /// because CheckVidioFile reports nothing itself.
        /// </summary>
        private void vidioGetFilePanel_FileGet(object sender, GetFileEventArgs e)
        {
            if (e.fileNames.Count <= 0)
            {
                this.vidioGetFilePanel.SetIntro("");
                this.vidioFileNames.Clear();
                this.SetSaveButtonEnable();
                return;
            }

            if (e.fileNames.Count > this.vidioGetFilePanel.fileCountMax)
            {
                MessageBox.Show(this, string.Format("Select files count max: {0}", this.vidioGetFilePanel.fileCountMax), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                this.SetSaveButtonEnable();
                this.vidioGetFilePanel.SetDeleteEnable(this.vidioFileNames.Count > 0);
                return;
            }

            List<string> files = e.fileNames;

            string intro = "";
            foreach (string f in files)
            {
                FileInfo fi = new FileInfo(f);

                if (!this.CheckFileExtetion(fi.Extension, fi.FullName + "\r\nAdd MP4 File Error!", mp4))
                {
                    this.SetSaveButtonEnable();
                    this.vidioGetFilePanel.SetDeleteEnable(this.vidioFileNames.Count > 0);
                    return;
                }
                if (!this.CheckVidioFile(fi.Name))
                {
                    MessageBox.Show(fi.FullName + "\r\nAdd MP4 File Error!", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.SetSaveButtonEnable();
                    this.vidioGetFilePanel.SetDeleteEnable(this.vidioFileNames.Count > 0);
                    return;
                }
                intro += fi.Name + "\r\n";
            }
            this.vidioFileNames = files;

            this.vidioGetFilePanel.SetIntro(intro);
            this.SetSaveButtonEnable();
        }
        /// <summary>
        /// Accepts names of the form number_title. "4_Movie.mp4" gives "4_Movie", which splits into
        /// "4" and "Movie" and is accepted. "My_Clip_2.mp4" splits into three parts and "Intro.mp4"
        /// into one, so both are rejected.
        /// </summary>
        private bool CheckVidioFile(string name)
        {
            name = Path.GetFileNameWithoutExtension(name);
            //"4_Movie"
            string[] n1s = name.Split('_');
            // Exactly one underscore is allowed, so a title cannot contain '_' itself.
            if (n1s.Length != 2) return false;

            //'4'
            int num;
            if (!int.TryParse(n1s[0], out num)) return false;
            // The number must lie in 1..9999, so "0_Intro" and "10000_Intro" are rejected.
            if (num <= 0 || num >9999) return false;


            EncodeTransfer et = DataCenter.GetET();

            // The title must be non-empty and at most 64 by the length EncodeTransfer.GetLength
            // reports; "4_" fails because its title is empty.
            if (string.IsNullOrEmpty(n1s[1]) || et.GetLength(n1s[1]) > 64) return false;


            return true;
        }

        /// <summary>
        /// Resets every stored path and list, clears each panel's text and disables its delete
        /// button. The final SetSaveButtonEnable call then finds everything empty and disables the
        /// save button.
        /// </summary>
        private void clearButton_Click(object sender, EventArgs e)
        {
            this.appFileName = "";
            this.appGetFilePanel.SetIntro("");
            this.appGetFilePanel.SetDeleteEnable(false);

            this.fontFileName = "";
            this.fontGetFilePanel.SetIntro("");
            this.fontGetFilePanel.SetDeleteEnable(false);

            this.neoXDataFileName = "";
            this.neoXDataGetFilePanel.SetIntro("");
            this.neoXDataGetFilePanel.SetDeleteEnable(false);

            this.spmAppFileName = "";
            this.spmAppGetFilePanel.SetIntro("");
            this.spmAppGetFilePanel.SetDeleteEnable(false);

            this.ctbSysFileName = "";
            this.ctbSysGetFilePanel.SetIntro("");
            this.ctbSysGetFilePanel.SetDeleteEnable(false);

            this.ifbSysFileName = "";
            this.ifbSysGetFilePanel.SetIntro("");
            this.ifbSysGetFilePanel.SetDeleteEnable(false);

            this.ctbBootLoaderFileName = "";
            this.ctbBootLoaderGetFilePanel.SetIntro("");
            this.ctbBootLoaderGetFilePanel.SetDeleteEnable(false);


            this.settingFileName_cur = "";
            this.settingFileName_fac = "";
            this.settingGetFilePanel.SetIntro("");
            this.settingGetFilePanel.SetDeleteEnable(false);

            this.addAppFileNames.Clear();
            this.addAppGetFilePanel.SetIntro("");
            this.addAppGetFilePanel.SetDeleteEnable(false);
            this.vidioFileNames.Clear();
            this.vidioGetFilePanel.SetIntro("");
            this.vidioGetFilePanel.SetDeleteEnable(false);

            this.SetSaveButtonEnable();
        }

        /// <summary>
        /// Applies the given colours to the form, passes the setting to every file panel, styles
        /// both buttons and sets the font last. Load calls it with UIAPPSettingManager.Setting.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            appGetFilePanel.ResetUI(setting);

            fontGetFilePanel.ResetUI(setting);
            neoXDataGetFilePanel.ResetUI(setting);
            spmAppGetFilePanel.ResetUI(setting);
            ctbSysGetFilePanel.ResetUI(setting);
            ifbSysGetFilePanel.ResetUI(setting);
            ctbBootLoaderGetFilePanel.ResetUI(setting);
            settingGetFilePanel.ResetUI(setting);
            addAppGetFilePanel.ResetUI(setting);
            vidioGetFilePanel.ResetUI(setting);

            setting.SetButtonAppearance(saveFilePackButton);
            setting.SetButtonAppearance(clearButton);

            setting.SetFont(this);
        }
    }
}
