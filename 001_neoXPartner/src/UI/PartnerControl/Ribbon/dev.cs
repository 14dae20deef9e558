/*
 * Provides a ribbon panel of ten 36x36 tool buttons in one row, plus a context menu with the same
 * actions, that edit parts of the current partner data and the UI colours through modal dialogs.
 * The constructor runs InitializeComponent, which creates the context menu. It then runs Init,
 * which creates the buttons, fills the menu, lays the buttons out and applies colours, and finally
 * registers the control with UIAPPSettingManager. The data-editing handlers give their dialog a
 * copy and write a copy back only when Equals reports a change, and then record an undo step
 * through the main form. The number ring handler decides by comparison alone, whatever the dialog
 * returns.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using neoXPartner.UI;
using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinEditors;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    /// <summary>
    /// Menu entry that carries a Table and shows its header caption; the text is taken once at
    /// construction, so a null t throws there, and later caption changes are not reflected in Text.
    /// </summary>
    public class TableMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Public and reassignable after construction, which is why ToString checks it for null and
        /// then returns an empty string.
        /// </summary>
        public Table table = null;
        public TableMenuItem(Table t) {
            table = t;
            Text = t.header.caption;
        }
        public override string ToString()
        {
            if (table == null) return "";
            return table.header.caption;
        }
    }
    public class dev : UserControl, IUIAppColorSet,IShowMenuRibbonButton
    {
        /// <summary>
        /// Created in InitializeComponent inside the components container, so it is disposed with
        /// that container; InitMenu needs it to exist first.
        /// </summary>
        private ContextMenuStrip contextMenuStrip1;

        /// <summary>
        /// All button fields stay null until Init runs; ResetLoc and ResetUI dereference them, so
        /// they may only be called after Init.
        /// </summary>
        PartnerToolsButton applogButton = null;
        PartnerToolsButton uiColorButton = null;
        PartnerToolsButton jsFileButton = null;
        PartnerToolsButton manualButton = null;
        PartnerToolsButton apkButton = null;
        PartnerToolsButton printerSettingButton = null;
        PartnerToolsButton installAppButton = null;
        PartnerToolsButton packButton = null;
        PartnerToolsButton printerMenuButton = null;
        PartnerToolsButton comNumberRingButton = null;

        private System.ComponentModel.IContainer components = null;


        public dev()
        {
            // Double buffering and full repaint on resize, set before any child controls are
            // added.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Must come before Init, because InitMenu and ResetUI use contextMenuStrip1, which is
            // created here.
            InitializeComponent();
            Init();
            // Registration happens last, once every button and the menu exist and have their first
            // appearance.
            UIAPPSettingManager.AddControl(this);
        }
        /// <summary>
        /// Creates a 36x36 button with the given tooltip and adds it to Controls at the default
        /// position; ResetLoc places it afterwards.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            var button = new PartnerToolsButton();
            button.Width = 36;
            button.Height = 36;
            button.toolTipText = toolTipText;
            this.Controls.Add(button);
            return button;
        }
        private void Init() {
            applogButton = AddButton(RibbonRes.dev_app_log);
            applogButton.Image = UIImageRes.ui_app_log;
            applogButton.enableImage = UIImageRes.ui_app_log;
            applogButton.disableImage = UIImageRes.ui_app_log_dis;
            applogButton.Click += new System.EventHandler(ApplogButton_Click);
            // The app log button starts disabled and its handler does nothing; the matching menu
            // entry is disabled too.
            applogButton.Enabled = false;

            uiColorButton = AddButton(RibbonRes.dev_color);
            uiColorButton.Image = UIImageRes.ui_color;
            uiColorButton.enableImage = UIImageRes.ui_color;
            uiColorButton.disableImage = UIImageRes.ui_color_dis;
            uiColorButton.Click += new System.EventHandler(UiColorButton_Click);

            jsFileButton = AddButton(RibbonRes.data_jsFile);
            jsFileButton.Image = UIImageRes.ui_js;
            jsFileButton.enableImage = UIImageRes.ui_js;
            jsFileButton.disableImage = UIImageRes.ui_js_dis;
            jsFileButton.Click += new System.EventHandler(JsFileButton_Click);

            manualButton = AddButton(RibbonRes.data_help);
            manualButton.Image = UIImageRes.ui_help;
            manualButton.enableImage = UIImageRes.ui_help;
            manualButton.disableImage=UIImageRes.ui_help_dis;
            manualButton.Click += new System.EventHandler(ManualButton_Click);

            apkButton = AddButton(RibbonRes.dev_zip_apk);
            apkButton.Image = UIImageRes.ui_zip_apk;
            apkButton.enableImage = UIImageRes.ui_zip_apk;
            // The APK button uses the same image for its enabled and disabled states.
            apkButton.disableImage = UIImageRes.ui_zip_apk;
            apkButton.Click += new System.EventHandler(ApkButton_Click);

            printerSettingButton = AddButton(RibbonRes.dev_printerSetting);
            printerSettingButton.Image = UIImageRes.ui_printer_setting;
            printerSettingButton.enableImage = UIImageRes.ui_printer_setting;
            printerSettingButton.disableImage = UIImageRes.ui_printer_setting_dis;
            printerSettingButton.Click += new System.EventHandler(PrinterSettingButton_Click);

            installAppButton = AddButton(RibbonRes.dev_installApp);
            installAppButton.Image = UIImageRes.ui_installAPP;
            installAppButton.enableImage = UIImageRes.ui_installAPP;
            installAppButton.disableImage = UIImageRes.ui_installAPP_dis;
            installAppButton.Click += new System.EventHandler(installAppButton_Click);

            packButton = AddButton(RibbonRes.dev_pack);
            packButton.Image = UIImageRes.ui_pack;
            packButton.enableImage = UIImageRes.ui_pack;
            packButton.disableImage = UIImageRes.ui_pack_dis;
            packButton.Click += new System.EventHandler(packButton_Click);

            printerMenuButton = AddButton(RibbonRes.dev_menu);
            printerMenuButton.Image = UIImageRes.ui_menu;
            printerMenuButton.enableImage = UIImageRes.ui_menu;
            printerMenuButton.disableImage = UIImageRes.ui_menu_dis;
            printerMenuButton.Click += new System.EventHandler(printerMenuButton_Click);

            comNumberRingButton = AddButton(RibbonRes.data_comNR);
            comNumberRingButton.Image = UIImageRes.ui_numberRing;
            comNumberRingButton.enableImage = UIImageRes.ui_numberRing;
            comNumberRingButton.disableImage = UIImageRes.ui_numberRing_dis;
            comNumberRingButton.Click += new System.EventHandler(ComNumberRingButton_Click);

            // Order matters: the menu is filled, the buttons are placed left to right, then
            // colours and fonts are applied to the placed controls.
            InitMenu();
            ResetLoc();
            ResetUI(UIAPPSettingManager.Setting);


        }

        /// <summary>
        /// Edits printer menus and menu images together. On OK, every menu image in the partner
        /// data is replaced by the dialog's images under freshly allocated ids, and the menus'
        /// image references are remapped to those ids. Example: a dialog image with id 7 that
        /// receives id 12 turns a menu's imageId1 of 7 into 12. Ids not in the map are left
        /// unchanged.
        /// </summary>
        private void printerMenuButton_Click(object sender,EventArgs e) {
            MainFormNeoX main = MainFormNeoX.GetForm();
            // Clears any layout selection before the modal dialog opens.
            main.GetLayoutControl().HideAllSelectLayout();


            PartnerData pdata =DataCenter.GetData().GetCurrentPartnerData();
            using PrinterMenuForm printermenu = new PrinterMenuForm();

            // The dialog works on a copy of the menu manager and copies of the menu images only,
            // so Cancel leaves pdata untouched.
            printermenu.menuMng= pdata.printerMenuManager.Copy();
            foreach (PartnerImage img in pdata.imageManager.images) {
                if (img.IsMenuImage()) {
                    printermenu.imageManager.AddImage(img.Copy());
                }
                    
            }

            if (printermenu.ShowDialog() == DialogResult.OK) {
                // A snapshot taken before the rebuild, used only to detect whether the image set
                // changed.
                ImageManager old = pdata.imageManager.Copy();
                // Iterates backwards so that RemoveImage(i) does not shift the indexes still to be
                // visited.
                for (int i = pdata.imageManager.images.Count-1;i>=0;i--) {
                    if (pdata.imageManager.images[i].IsMenuImage()) {
                        pdata.imageManager.RemoveImage(i);
                    }
                }
                Dictionary<int, int> old_new_imageId = new Dictionary<int, int>();
                printermenu.imageManager.images.ForEach(img=> {
                    // Ids are allocated after all old menu images are gone, one per dialog image,
                    // and the dialog image is renumbered before its copy is stored.
                    int newId = pdata.imageManager.GetImageId(neoXImageType.Menu);
                    old_new_imageId[img.img.id] = newId;
                    img.img.id = newId;
                    pdata.imageManager.AddImage(img.Copy());

                });

                // The comparison runs before the snapshot is disposed; ch1 is true when the
                // rebuilt manager differs from the old one.
                bool ch1 = !old.Equals(pdata.imageManager);
                old.Dispose();

                

                // Remapping happens before the comparison and copy below, so the stored menus
                // point at the ids the images now have.
                foreach (PrinterMenu menu in printermenu.menuMng.menus) {
                    if (old_new_imageId.ContainsKey(menu.menu.imageId1)) {
                        menu.menu.imageId1 = old_new_imageId[menu.menu.imageId1];
                    }
                    if (old_new_imageId.ContainsKey(menu.menu.imageId2)) {
                        menu.menu.imageId2 = old_new_imageId[menu.menu.imageId2];
                    }
                }


                bool ch2 = !pdata.printerMenuManager.Equals(printermenu.menuMng);
                pdata.printerMenuManager = printermenu.menuMng.Copy();

                // The undo entry contains only the managers that changed, and no undo step is
                // recorded when neither changed.
                List<IUndoData> data = new List<IUndoData>();
                if (ch2) {
                    data.Add(pdata.printerMenuManager);
                }
                if (ch1) {
                    data.Add(pdata.imageManager);
                }

                if (data.Count > 0) {
                    main.method.undo.ModifyMenuManager(data.ToArray());
                }



            }



            // The ribbon buttons are reset whether the dialog was confirmed or not.
            main.ResetRibbonToolBarButton();
        }

        /// <summary>
        /// Delegates the install to the main form's com helper; nothing is prepared here.
        /// </summary>
        private void installAppButton_Click(object sender, EventArgs e) {
            MainFormNeoX form = MainFormNeoX.GetForm();
            form.method.com.InstallApp();
        }

        /// <summary>
        /// Modal dialog whose result is not used.
        /// </summary>
        private void packButton_Click(object sender, EventArgs e) {
            using MakeUpgradePackForm f = new MakeUpgradePackForm();
            f.ShowDialog();
        }

        /// <summary>
        /// Opens the printer setting dialog over the main form; both option strings are passed as
        /// set here and the OK result triggers nothing in this method.
        /// </summary>
        private void PrinterSettingButton_Click(object sender, EventArgs e) {

            string currentOption = "";
            string factoryOption = "";

            MainFormNeoX.GetForm().GetLayoutControl().HideAllSelectLayout();

            using PrinterSettingForm f = new PrinterSettingForm();
            f.currentOption = currentOption;
            f.factoryOption = factoryOption;
            if (f.ShowDialog(MainFormNeoX.GetForm())==DialogResult.OK) {
            }
        }

        /// <summary>
        /// Packs a chosen APK into a .neo10app file in the same folder. The APK's base name and the
        /// base names of every file in that folder, including the APK itself, go to
        /// DifferenceText.GetDifferenceText, whose result becomes the output base name. Cancelling
        /// the file dialog does nothing.
        /// </summary>
        private void ApkButton_Click(object sender, EventArgs e) {

            var openFileDialog = new OpenFileDialog();
            openFileDialog.Multiselect = false;
            openFileDialog.AddExtension = true;
            openFileDialog.Filter = "APK File(*.apk)|*.apk";

            if (openFileDialog.ShowDialog(MainFormNeoX.GetForm()) == DialogResult.OK) {
                string path = openFileDialog.FileName;
                FileInfo fi = new FileInfo(path);
                var dirInfo = fi.Directory;
                var files = dirInfo.GetFiles();
                List<string> names = new List<string>();
                foreach (FileInfo file in files) {
                    // Extensions are stripped, so for example app.apk and app.neo10app both
                    // contribute the name app.
                    names.Add(Path.GetFileNameWithoutExtension(file.FullName));
                }
                string outputName = Path.GetFileNameWithoutExtension(path);
                outputName = DifferenceText.GetDifferenceText(outputName,names, DataCenter.GetET());
                outputName += ".neo10app";

                // The folder and file name are joined with a literal backslash.
                outputName = dirInfo.FullName + "\\" + outputName;
                // The whole APK is read into memory and compressed from a MemoryStream with the
                // APK zip type.
                byte[] data = File.ReadAllBytes(path);
                LPFileZip.ZipCompress(new MemoryStream(data), outputName, LPFileZip.LPFileZipTypeEnum.APK);



            }
        }

        /// <summary>
        /// The dialog edits a copy of the manual; the copy is stored and an undo step is recorded
        /// only on OK when it differs from the current manual.
        /// </summary>
        private void ManualButton_Click(object sender, EventArgs e) {

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            MainFormNeoX main = MainFormNeoX.GetForm();



            using ManualForm form = new ManualForm();
            form.manual = data.manual.Copy();

            if (form.ShowDialog(main) == DialogResult.OK) {
                if (!form.manual.Equals(data.manual)) {
                    data.manual = form.manual.Copy();
                    main.method.undo.ModifyManual();
                }
                    
            }
        }

        /// <summary>
        /// Builds a voice table for the script dialog, lets it edit both the script manager and
        /// that table, and writes changed voice values back to the layout items. Only items with a
        /// voice in or out id above zero, or price items with a tax voice above zero, get an entry.
        /// </summary>
        private void JsFileButton_Click(object sender, EventArgs e) {

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            MainFormNeoX main = MainFormNeoX.GetForm();

            // Keys: layout header id, then child layout cid, then item id. The tuple holds
            // voiceIn, voiceOut, splTaxVoice and stdTaxVoice.
            Dictionary<int, Dictionary<int, Dictionary<string,Tuple<short,short,short,short>>>> voices = new Dictionary<int, Dictionary<int, Dictionary<string, Tuple<short, short, short, short>>>>();
            foreach (neoXPartner.Layout lyt in data.layoutManager.layouts) {
                foreach(ChildLayout cl in lyt.childLayouts) {
                    // A snapshot of the child layout's items is iterated.
                    var items = cl.items.ToList();
                    foreach (LayoutItemBase item in items) {
                        if (item.itemBase.voiceInId>0 || item.itemBase.voiceOutId > 0) {
                            if (!voices.ContainsKey(lyt.header.id)) {
                                voices[lyt.header.id] = new Dictionary<int, Dictionary<string, Tuple<short, short, short, short>>>();
                            }
                            if (!voices[lyt.header.id].ContainsKey(cl.cid)) {
                                voices[lyt.header.id][cl.cid] = new Dictionary<string, Tuple<short, short, short, short>>();
                            }
                            // Non-price items store zero for both tax voices.
                            voices[lyt.header.id][cl.cid][item.itemBase.id] = new Tuple<short,short,short,short>(item.itemBase.voiceInId, item.itemBase.voiceOutId, 0,0);
                        }
                        PriceItem p = item as PriceItem;
                        if(p != null) {
                            if(p.item.splTaxVoice > 0 || p.item.stdTaxVoice>0) {
                                if (!voices.ContainsKey(lyt.header.id)) {
                                    voices[lyt.header.id] = new Dictionary<int, Dictionary<string, Tuple<short, short, short, short>>>();
                                }
                                if (!voices[lyt.header.id].ContainsKey(cl.cid)) {
                                    voices[lyt.header.id][cl.cid] = new Dictionary<string, Tuple<short, short, short, short>>();
                                }
                                // For a price item this overwrites any entry made just above, so
                                // the tuple then also carries both tax voices.
                                voices[lyt.header.id][cl.cid][item.itemBase.id] = new Tuple<short, short, short, short>(item.itemBase.voiceInId, item.itemBase.voiceOutId, p.item.splTaxVoice, p.item.stdTaxVoice);

                            }
                        }
                    }
                }
            }


            using JSFileManagerForm form = new JSFileManagerForm();
            form.jsMng = data.jsManager.Copy();
            // The dictionary itself is handed over, not a copy, so any edits the dialog makes to
            // it are read back below.
            form.voices = voices;

            if (form.ShowDialog(main) == DialogResult.OK) {
                // Voice values are written back only inside this branch, that is, only when the
                // script manager differs from the stored one.
                if (!form.jsMng.Equals(data.jsManager)) {
                    data.jsManager = form.jsMng.Copy();


                    List<int> lids = new List<int>();
                    foreach (var lyt in voices) {
                        neoXPartner.Layout layout = data.GetLayout(lyt.Key);
                        foreach (var cl in lyt.Value) {
                            ChildLayout child = layout.GetChildLayout(cl.Key);
                            foreach(var item in cl.Value) {
                                // Items are looked up by the item id used as the dictionary key;
                                // the layout and child come from the same ids collected above.
                                var i = child.items[item.Key];

                                // A layout id is added once, and only when a value on one of its
                                // items actually differs from the table.
                                if (i.itemBase.voiceInId != item.Value.Item1 || i.itemBase.voiceOutId != item.Value.Item2) {
                                    i.itemBase.voiceInId = item.Value.Item1;
                                    i.itemBase.voiceOutId = item.Value.Item2;

                                    if (!lids.Contains(layout.header.id)) {
                                        lids.Add(layout.header.id);
                                    }
                                }
                                PriceItem p = i as PriceItem;
                                if (p != null) {
                                    if(p.item.splTaxVoice != item.Value.Item3 || p.item.stdTaxVoice != item.Value.Item4) {
                                        p.item.splTaxVoice = item.Value.Item3;
                                        p.item.stdTaxVoice = item.Value.Item4;

                                        if (!lids.Contains(layout.header.id)) {
                                            lids.Add(layout.header.id);
                                        }
                                    }
                                }

                            }
                            
                        }
                    }

                    List<neoXPartner.Layout> lyts = new List<neoXPartner.Layout>();
                    lids.ForEach(id => {
                        lyts.Add(data.GetLayout(id));
                    });

                    // The undo step lists the changed layouts and is recorded even when that list
                    // is empty; the property panel is then cleared.
                    main.method.undo.ModifyJSFile(lyts.ToArray());
                    main.GetLayoutControl().ShowProperty(null, false);
                }
            }




        }




        /// <summary>
        /// The colour dialog edits a copy of the current setting. On OK with a change, the style
        /// becomes Custom, is applied through SetStyle, and a further copy is saved as the custom
        /// setting and written out.
        /// </summary>
        private void UiColorButton_Click(object sender, EventArgs e) {
            using SetUIColorForm form = new SetUIColorForm();
            var old = UIAPPSettingManager.Setting.Copy();
            form.setting = old;

            if (form.ShowDialog() == DialogResult.OK) {
                if (!UIAPPSettingManager.Setting.Equals(form.setting)) {
                    UIColorSetting.uiStyle = UIAPPColorStyleEnum.Custom;
                    UIAPPSettingManager.SetStyle(UIAPPColorStyleEnum.Custom, true, form.setting);

                    UIColorSetting.custSetting = form.setting.Copy();
                    UIColorSetting.Write();


                }
            }
        }

        /// <summary>
        /// The number ring dialog edits a copy whose owner is the partner data. After it closes, a
        /// change is detected by Equals alone, and the stored copy gets its owner set again. Each
        /// ring is then pushed into every text item across all layouts whose number ring refers to
        /// that ring's id, and the affected layouts go into one undo step.
        /// </summary>
        private void ComNumberRingButton_Click(object sender, EventArgs e) {

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();

            using ComNumberRingManagerForm form = new ComNumberRingManagerForm();
            form.NumberRingManager = data.comNumberRingManager.Copy();
            form.NumberRingManager.owner = data;
            form.ShowDialog();

            if (!data.comNumberRingManager.Equals(form.NumberRingManager)) {
                data.comNumberRingManager = form.NumberRingManager.Copy();
                data.comNumberRingManager.owner = data;


                LayoutList list = data.GetLayoutList();
                List<int> lids = new List<int>();
                foreach (ComNumberRing ring in data.comNumberRingManager.comNumberRings) {
                    // The ring id is stamped into its number ring before copying, so every copy
                    // handed to text items carries it; the byte cast keeps only the low 8 bits, so
                    // 300 becomes 44.
                    ring.ring.numberRing.comNumberRingId = (byte)ring.ring.id;
                   

                    foreach (neoXPartner.Layout lyt in list.layouts) {
                        foreach (ChildLayout cl in lyt.childLayouts) {
                            var items = cl.items.ToList();
                            foreach (LayoutItemBase item in items) {
                                if (item is TextItem) {
                                    // Each matching text item receives its own copy, and the
                                    // layout is noted once.
                                    if (((TextItem)item).item.numberRing.comNumberRingId == ring.ring.id) {
                                        ((TextItem)item).item.numberRing = ring.ring.numberRing.Copy();
                                        if (!lids.Contains(lyt.header.id))
                                            lids.Add(lyt.header.id);
                                    }
                                }
                            }

                        }
                    }
                }
                // The undo list follows the order of list.layouts, not the order in which matches
                // were found.
                List<IUndoData> lyts = new List<IUndoData>();
                foreach (var lyt in list.layouts) {
                    if (lids.Contains(lyt.header.id)) {
                        lyts.Add(lyt);
                    }
                }

                MainFormNeoX.GetForm().method.undo.ModifyCommNumberRing(lyts.ToArray());
                MainFormNeoX.GetForm().GetLayoutControl().ShowProperty(null,false);


            }
        }


        private void ApplogButton_Click(object sender, EventArgs e) {
        }

        /// <summary>
        /// Clears the menu first so it can be rebuilt; the entries mirror the buttons in the same
        /// order and reuse their click handlers, except the first, which has no handler and is
        /// disabled.
        /// </summary>
        void InitMenu()
        {
            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.dev_app_log,UIImageRes.ui_app_log);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count-1].Enabled = false;
            contextMenuStrip1.Items.Add(RibbonRes.dev_color, UIImageRes.ui_color,UiColorButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_jsFile,UIImageRes.ui_js,JsFileButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_help, UIImageRes.ui_help,ManualButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.dev_zip_apk, UIImageRes.ui_zip_apk,ApkButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.dev_printerSetting,UIImageRes.ui_printer_setting,PrinterSettingButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.dev_installApp,UIImageRes.ui_installAPP,installAppButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.dev_pack,UIImageRes.ui_pack,packButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.dev_menu,UIImageRes.ui_menu,printerMenuButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.data_comNR,UIImageRes.ui_numberRing,ComNumberRingButton_Click);
        }

        private void dev_Load(object sender, EventArgs e)
        {
            ResetRibbonButton();
        }
        public void ResetRibbonButton() {
        }

        void ResetLoc()
        {
            applogButton.Top = 3;
            applogButton.Left = 3;

            uiColorButton.Top = 3;
            uiColorButton.Left = applogButton.Right;


            jsFileButton.Top = 3;
            jsFileButton.Left = uiColorButton.Right;


            manualButton.Top = 3;
            manualButton.Left = jsFileButton.Right;

            apkButton.Top = 3;
            apkButton.Left = manualButton.Right;

            printerSettingButton.Top = 3;
            printerSettingButton.Left = apkButton.Right;

            installAppButton.Top = 3;
            installAppButton.Left = printerSettingButton.Right;

            packButton.Top = 3;
            packButton.Left = installAppButton.Right;

            printerMenuButton.Top = 3;
            printerMenuButton.Left = packButton.Right;

            comNumberRingButton.Top = 3;
            comNumberRingButton.Left = printerMenuButton.Right;


            Panel line = new Panel();
            line.BackColor = PartnerRibbon.buttonGroupColors[0];
            line.Height = 3;
            line.Width = comNumberRingButton.Right - applogButton.Left;
            line.Top = comNumberRingButton.Bottom + 3;
            line.Left = applogButton.Left;
            this.Controls.Add(line);
        }

        /// <summary>
        /// Applies the setting's back and fore colours, tool button appearance for the buttons
        /// listed, context menu styling and fonts; the constructor calls it once at the end of
        /// Init.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(applogButton);
            setting.SetToolsButtonAppearance(uiColorButton);
            setting.SetToolsButtonAppearance(jsFileButton);
            setting.SetToolsButtonAppearance(manualButton);
            setting.SetToolsButtonAppearance(printerSettingButton);
            setting.SetToolsButtonAppearance(installAppButton);
            setting.SetToolsButtonAppearance(packButton);
            setting.SetToolsButtonAppearance(printerMenuButton);
            setting.SetToolsButtonAppearance(comNumberRingButton);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        /// <summary>
        /// Returns the same strip instance that InitMenu filled and ResetUI styled, not a copy.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
          
            return contextMenuStrip1;
        }

        /// <summary>
        /// The components container owns contextMenuStrip1; the buttons and line panel are in
        /// Controls and are disposed by the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the context menu inside the components container, sets the panel size to 1300x85
        /// and hooks dev_Load to the Load event.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(61, 4);
            // 
            // dev
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "dev";
            this.Size = new System.Drawing.Size(1300, 85);
            this.Load += new System.EventHandler(this.dev_Load);
            this.ResumeLayout(false);
        }
    }
}
