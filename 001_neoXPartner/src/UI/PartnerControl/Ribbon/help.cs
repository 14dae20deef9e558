/*
 * Provides the help ribbon's context menu: a tip item, a home page link, a manual submenu and a
 * version-info dialog, with colors and fonts taken from UIAPPSettingManager. Web pages, files and
 * folders go through OpenUrl, which hands the target to the shell and shows any failure in a
 * message box. The user-specific manual is kept as bytes on the current partner data. When chosen,
 * it is written into the user temp folder after older temp entries are purged; an HTML archive is
 * extracted and searched for an index page, while a PDF is opened directly. The submenu hides that
 * item whenever IsWriteFile is false for the current manual.
 */
using Ionic.Zip;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class help : UserControl, IUIAppColorSet,IShowMenuRibbonButton
    {
        public const string dalvenex = "https://www.vendor.example/";
        public const string lpHelp = "https://support.vendor.example/manual/neo-10/std/lp";
        public const string printerHelp = "https://support.vendor.example/manual/neo-10/std/printer";

        /// <summary>
        /// The paint styles are set before the designer builds the menu, and ResetUI runs only
        /// after InitializeComponent because it needs contextMenuStrip1 to exist.
        /// </summary>
        public help()
        {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            InitializeComponent();
            UIAPPSettingManager.AddControl(this);
            this.contextMenuStrip1.Opening += ContextMenuStrip1_Opening;
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void TextBox_Enter(object sender, EventArgs e)
        {
            this.ActiveControl = null;
        }

        /// <summary>
        /// Replaces the designer's placeholder text on the first item with the resource tip text
        /// each time the menu opens.
        /// </summary>
        private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            this.ddToolStripMenuItem.Text = RibbonRes.menu_tipText;
        }

        /// <summary>
        /// Returns the same ContextMenuStrip instance on every call, so items and handlers wired
        /// here apply wherever the caller shows it.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return this.contextMenuStrip1;
        }

        /// <summary>
        /// Colors are set on the control itself, while the menu and the control are passed to the
        /// setting so it can apply its own menu styling and font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetContexStripMenu(this.contextMenuStrip1);
            setting.SetFont(this);
        }
        private void helpToolStripMenuItem_DropDownOpening(object sender, EventArgs e)
        {
            var data = DataCenter.GetData();

            var currentPartnerData = data.GetCurrentPartnerData();
            // This runs on each opening, so the item is shown only while the current data has a manual.
            printerHeipToolStripMenuItem.Visible = currentPartnerData.manual.manual.IsWriteFile();
        }

        private void homePageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenUrl(dalvenex);
        }

        /// <summary>
        /// The splash form is shown modally over the main form and is disposed by the using
        /// declaration once ShowDialog returns.
        /// </summary>
        private void aboutHelpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            using SplashForm SplashForm = new SplashForm();
            SplashForm.StartPosition = FormStartPosition.CenterParent;
            SplashForm.isStart = false;
            SplashForm.ShowDialog(MainFormNeoX.GetForm());
        }

        private void lpHeipToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenUrl(lpHelp);
        }
        /// <summary>
        /// The manual check is repeated here instead of relying on the hidden item, and nothing
        /// happens when it fails.
        /// </summary>
        private void printerHeipToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var data = DataCenter.GetData();

            var currentPartnerData = data.GetCurrentPartnerData();
            if (currentPartnerData.manual.manual.IsWriteFile())
            {
                var tmp = PartnerPath.GetUserProgramTempPath();
                DirectoryInfo di = new DirectoryInfo(tmp);
                if (di.Exists == false)
                {
                    di.Create();
                }
                //三日前のファイルは消す
                var files = di.GetFiles();
                foreach (var f in files)
                {
                    var t = f.LastWriteTime;
                    // TotalDays > 3 means strictly more than 72 hours since the last write: a file
                    // written 3.5 days ago is removed, while one written 2.9 days ago stays. A
                    // delete that throws, for example on a file still open, is skipped silently.
                    if ((DateTime.Now - t).TotalDays > 3d)
                    {
                        try
                        {
                            f.Delete();
                        }
                        catch { }
                    }
                }
                var dirs = di.GetDirectories();
                foreach (var f in dirs)
                {
                    var t = f.LastWriteTime;
                    if ((DateTime.Now - t).TotalDays > 3d)
                    {
                        try
                        {
                            // Delete(true) removes earlier extraction folders together with all
                            // their contents.
                            f.Delete(true);
                        }
                        catch { }
                    }
                }
                if (currentPartnerData.manual.manual.manualType == ManualTypeEnum.HTML)
                {
                    // Every click writes a fresh GUID-named archive and folder, so earlier copies
                    // never collide and are left for the three-day purge.
                    tmp = tmp + "\\" + PartnerPath.GetANewGUIDFileName("") + ".zip";
                    File.WriteAllBytes(tmp, currentPartnerData.manual.manual.data);
                    string directoryName = PartnerPath.GetUserProgramTempPath() + "\\" + PartnerPath.GetANewGUIDFileName("");
                    Directory.CreateDirectory(directoryName);
                    ZipFile zipFile = new ZipFile(tmp, DataCenter.GetET().ec);
                    zipFile.Password = "";
                    ZipEntry[] array = zipFile.Entries.ToArray<ZipEntry>();
                    // The root gets a trailing separator so that a sibling such as ...\abcd is not
                    // taken as lying inside ...\abc by the prefix test below.
                    string extractRoot = Path.GetFullPath(directoryName);
                    if (!extractRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                    {
                        extractRoot += Path.DirectorySeparatorChar;
                    }
                    foreach (ZipEntry zipEntry in array)
                    {
                        string entryPath = Path.GetFullPath(Path.Combine(directoryName, zipEntry.FileName));
                        // Entries whose combined full path resolves outside the extraction folder,
                        // for example a name with ..\ segments, are not extracted.
                        if (!entryPath.StartsWith(extractRoot, StringComparison.OrdinalIgnoreCase))
                        {
                            continue;
                        }
                        zipEntry.Extract(directoryName);
                    }
                    //indexを探しに行く
                    var d = new DirectoryInfo(directoryName);
                    var fs = d.GetFiles();
                    // A file counts as the index when its lowercased name contains "index."
                    // anywhere. Top-level files are searched first, then one level of subfolders,
                    // and the first match in enumeration order is opened.
                    foreach (var f in fs)
                    {
                        if (f.Name.ToLower().IndexOf("index.") >= 0)
                        {
                            OpenUrl(f.FullName);
                            return;
                        }
                    }
                    var ds = d.GetDirectories();
                    foreach (var dd in ds)
                    {
                        fs = dd.GetFiles();
                        foreach (var f in fs)
                        {
                            if (f.Name.ToLower().IndexOf("index.") >= 0)
                            {
                                OpenUrl(f.FullName);
                                return;
                            }
                        }
                    }
                    // When no index page is found, the extraction folder itself is opened.
                    OpenUrl(directoryName);

                }
                else if (currentPartnerData.manual.manual.manualType == ManualTypeEnum.PDF)
                {
                    // A PDF manual is written straight to a GUID-named file and handed to the
                    // shell. Any other manualType does nothing beyond the purge.
                    tmp = tmp + "\\" + PartnerPath.GetANewGUIDFileName("") + ".pdf";
                    File.WriteAllBytes(tmp, currentPartnerData.manual.manual.data);
                    OpenUrl(tmp);
                }
            }
        }

        private void OpenUrl(string url)
        {
            try
            {
                // A URL, file or folder is handed to the shell. Errors become a message box
                // instead of propagating. Mono's Process.Start hands none of them on, so under Mono the
                // desktop's opener (xdg-open) gets it, a path with / separators.
                if (Type.GetType("Mono.Runtime") != null) Process.Start("xdg-open", "\"" + url.Replace('\\', '/') + "\"");
                else Process.Start(url);
            }
            catch (Exception ex)
            {
                // The main form owns the message box, so it appears over the application instead
                // of behind it.
                MessageBox.Show(MainFormNeoX.GetForm(), ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        private void printerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenUrl(printerHelp);
        }
    }
}
