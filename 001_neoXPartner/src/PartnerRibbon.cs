/*
 * Draws the main window's own caption bar and ribbon: a header holding quick-action buttons, the
 * caption text and minimise, maximise and close buttons, above a PartnerTab that hosts the ribbon
 * pages. On Load it lays out the header buttons, creating the undo, redo and zoom buttons in code.
 * It then registers the ribbon pages according to the edition, applies the colour setting and
 * registers with UIAPPSettingManager. Header clicks forward to the MainFormNeoX singleton, most of
 * them only after committing preset edits and passing CheckLayoutOrItemProperty. Dragging the
 * caption moves the form using the ox, oy and isMouseDown state shared by the title panel and
 * label handlers, while ResetRibbonButton and ResetTitle refresh button states and the caption
 * from undo, file and password state.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win;
using System.IO;
using Newtonsoft.Json;
using neoXPartner.UI.PartnerControl.Ribbon;

namespace neoXPartner
{
    public partial class PartnerRibbon : CheckControl, IUIAppColorSet
    {
        /// <summary>
        /// Side length in pixels of every header button placed by InitTitle; at Top 0 a 36-pixel
        /// button leaves 5 of the header's 41 pixels free below it.
        /// </summary>
        public const int buttonSize = 36;
        /// <summary>
        /// Height that InitTitle forces on headPanel, replacing the 42 set in the designer.
        /// </summary>
        public const int headPanelHeight = 41;

        #region クラス変数

        /// <summary>
        /// Together with oy, holds the pointer position at the last press on titlePanel or
        /// caplabel, in that control's own coordinates; the MouseMove handlers measure each drag
        /// step against it.
        /// </summary>
        private int ox;
        private int oy;
        private Panel headPanel;
        private Panel titlePanel;
        private Label caplabel;
        private Panel systemBoxPanel;
        private Panel quickButtonPanel;
        private Panel mainPanel;
        private UI.PartnerControl.PartnerTab partnerTab1;
        private Button minButton;
        private Button maxButton;
        private Button closeButton;
        private Panel proIcoPanel;
        private Button newButton;
        private Button openButton;
        private Button saveButton;
        private Button sendbutton;
        private Panel buttonPanel;
        /// <summary>
        /// The undo, redo and zoom buttons are not designer controls: they stay null until
        /// InitTitle runs on Load, so ResetUI, ResetRibbonButton and the Enable methods throw if
        /// called before then.
        /// </summary>
        private PartnerToolsButton undoButton = null;
        private PartnerToolsButton redoButton = null;
        private PartnerToolsButton zoomInButton = null;
        private PartnerToolsButton zoomOutButton = null;

        /// <summary>
        /// タブページ登録
        /// </summary>
        public UI.PartnerControl.Ribbon.start start = CreateMainFormControl.GetStart();
        /// <summary>
        /// Every ribbon page except help comes from a CreateMainFormControl getter. Field
        /// initializers run before the constructor, so all pages exist before InitializeComponent.
        /// teltavik is never added as a page by InitTab, yet ResetRibbonButton still calls its
        /// ResetRibbonButton.
        /// </summary>
        public UI.PartnerControl.Ribbon.view view = CreateMainFormControl.GetView();

        public UI.PartnerControl.Ribbon.data data = CreateMainFormControl.GetData();

        public UI.PartnerControl.Ribbon.layout layout = CreateMainFormControl.GetLayout();

        public UI.PartnerControl.Ribbon.preset preset = CreateMainFormControl.GetPreset();

        public UI.PartnerControl.Ribbon.com com = CreateMainFormControl.GetCom();

        public UI.PartnerControl.Ribbon.option option = CreateMainFormControl.GetOption();

        public UI.PartnerControl.Ribbon.teltavik teltavik = CreateMainFormControl.GetTeltavik();

        public UI.PartnerControl.Ribbon.dev dev = CreateMainFormControl.GetDev();
        public pro pro = CreateMainFormControl.GetPro();

        public UI.PartnerControl.Ribbon.help help = new UI.PartnerControl.Ribbon.help();

        public service service = CreateMainFormControl.GetService();

        /// <summary>
        /// Drag flag shared by the titlePanel and caplabel handlers: a press on either sets it and
        /// a release on either clears it, so a drag begun on one surface is ended by the other.
        /// </summary>
        public bool isMouseDown = false;
        #endregion



        public PartnerRibbon()
        {
            InitializeComponent();
            // Double buffering and painting only in WM_PAINT cut flicker; ResizeRedraw repaints
            // the whole control when it changes size instead of only the newly exposed area.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

            // Initial caption only; ResetTitle later replaces it with the file name, modified
            // marker and protection suffix.
            caplabel.Text = ProgramSetting.IsVerPro() ? PartnerRes.mainForm_text + " Pro" : PartnerRes.mainForm_text;
            // When focus enters the ribbon, any preset edit in progress is committed, so a ribbon
            // command never acts on half-edited preset data. The step is skipped while
            // PartnerToolsButton.isMouseMoveFocus is set, and any exception is swallowed so that a
            // focus change never fails.
            Enter += (sender, e) =>
            {
                try
                {
                    if(!PartnerToolsButton.isMouseMoveFocus)
                    {
                        MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
                        MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
                    }
                }
                catch
                {

                }

            };
        }

        private void titlePanel_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Order matters: InitTitle creates the buttons that ResetUI styles, and InitTab must add
        /// the pages before partnerTab1.ResetUI reaches them; registering with UIAPPSettingManager
        /// comes last, once the control is fully built.
        /// </summary>
        private void PartnerRibbon_Load(object sender, EventArgs e)
        {
            InitTitle();
            InitTab();
            ResetUI(UIAPPSettingManager.Setting);
            UIAPPSettingManager.AddControl(this);
        }

        private void InitTitle()
        {
            int size = buttonSize;

            // Width 0 hides the icon panel; buttonPanel docks Fill beside it, so the quick buttons
            // take over that space.
            proIcoPanel.Width = 0;
            headPanel.Height = headPanelHeight;
            closeButton.Width = size;
            closeButton.Height = size;
            closeButton.Top = 0;
            // Buttons are chained right to left from the panel's right edge: with the designer
            // width of 96, close sits at 96 - 36 = 60 and max at 60 - 36 = 24, and min is placed
            // left of max in the same way.
            closeButton.Left = systemBoxPanel.Width - closeButton.Width;
            closeButton.BackgroundImage = UIImageRes.ui_windows_close;
            closeButton.FlatAppearance.BorderSize = 0;

            maxButton.Width = size;
            maxButton.Height = size;
            maxButton.Top = closeButton.Top;
            maxButton.Left = closeButton.Left - maxButton.Width;
            // No image is given to maxButton here; ResetMaxButtonImage chooses it from the window
            // state when ResetRibbonButton runs.
            maxButton.FlatAppearance.BorderSize = 0;


            minButton.Width = size;
            minButton.Height = size;
            minButton.Top = closeButton.Top;
            minButton.Left = maxButton.Left - minButton.Width;
            minButton.BackgroundImage = UIImageRes.ui_windows_min;
            minButton.FlatAppearance.BorderSize = 0;

            // The quick buttons form one row in which each Left is the previous Right: new 4, open
            // 40, save 76, undo 112, redo 148, zoom in 184, zoom out 220 and send 256, each 36
            // wide.
            newButton.Size = new Size(buttonSize, buttonSize);
            newButton.Top = 0;
            newButton.Left = 4;

            newButton.BackgroundImage = UIImageRes.ui_new_white;
            newButton.FlatAppearance.BorderSize = 0;

            openButton.Width = newButton.Width;
            openButton.Height = newButton.Height;
            openButton.Top = newButton.Top;
            openButton.Left = newButton.Right;
            openButton.BackgroundImage = UIImageRes.ui_open_white;
            openButton.FlatAppearance.BorderSize = 0;

            saveButton.Width = newButton.Width;
            saveButton.Height = newButton.Height;
            saveButton.Top = newButton.Top;
            saveButton.Left = openButton.Right;
            saveButton.BackgroundImage = UIImageRes.ui_save_white;
            saveButton.FlatAppearance.BorderSize = 0;

            // PartnerToolsButton carries separate enabled and disabled images, which lets the
            // Enable methods grey these buttons out; unlike the designer buttons, no BorderSize is
            // set on them here.
            undoButton = new PartnerToolsButton();
            buttonPanel.Controls.Add(undoButton);
            undoButton.Width = size;
            undoButton.Height = size;
            undoButton.Click += undoButton_Click;
            undoButton.Top = newButton.Top;
            undoButton.Left = saveButton.Right;
            undoButton.BackgroundImage = UIImageRes.ui_undo_white;
            undoButton.enableBackImage = UIImageRes.ui_undo_white;
            undoButton.disableBackImage = UIImageRes.ui_undo_dis;

            redoButton = new PartnerToolsButton();
            buttonPanel.Controls.Add(redoButton);
            redoButton.Width = size;
            redoButton.Height = size;
            redoButton.Click += redoButton_Click;
            redoButton.Top = newButton.Top;
            redoButton.Left = undoButton.Right;
            redoButton.BackgroundImage = UIImageRes.ui_redo_white;
            redoButton.enableBackImage = UIImageRes.ui_redo_white;
            redoButton.disableBackImage = UIImageRes.ui_redo_dis;


            zoomInButton = new PartnerToolsButton();
            buttonPanel.Controls.Add(zoomInButton);
            zoomInButton.Width = size;
            zoomInButton.Height = size;
            zoomInButton.Click += zoomInButton_Click;
            zoomInButton.BackgroundImage = UIImageRes.ui_zoom_in_white;
            zoomInButton.enableBackImage = UIImageRes.ui_zoom_in_white;
            zoomInButton.disableBackImage = UIImageRes.ui_zoom_in_dis;
            zoomInButton.Top = newButton.Top;
            zoomInButton.Left = redoButton.Right;


            zoomOutButton = new PartnerToolsButton();
            buttonPanel.Controls.Add(zoomOutButton);
            zoomOutButton.Width = size;
            zoomOutButton.Height = size;
            zoomOutButton.Click += zoomOutButton_Click;
            zoomOutButton.BackgroundImage = UIImageRes.ui_zoom_out_white;
            zoomOutButton.enableBackImage = UIImageRes.ui_zoom_out_white;
            zoomOutButton.disableBackImage = UIImageRes.ui_zoom_out_dis;
            zoomOutButton.Top = newButton.Top;
            zoomOutButton.Left = zoomInButton.Right;

            sendbutton.Width = newButton.Width;
            sendbutton.Height = newButton.Height;
            sendbutton.Top = newButton.Top;
            sendbutton.Left = zoomOutButton.Right;
            sendbutton.BackgroundImage = UIImageRes.ui_sendData_large_white;
            sendbutton.FlatAppearance.BorderSize = 0;


        }

        /// <summary>
        /// Builds the ribbon: the header is switched to ribbon style with a 100-pixel first-button
        /// bar and initialised before any page is added.
        /// </summary>
        private void InitTab()
        {
            partnerTab1.header.style = PartnerTabHeaderStyle.Ribbon;
            PartnerTabHeaderFirstButtonBar firstButtonBar = new PartnerTabHeaderFirstButtonBar();
            firstButtonBar.Width = 100;
            partnerTab1.header.firstButton = firstButtonBar;
            partnerTab1.header.Init();
            /*
             * タブページ登録（開始）
             */
            partnerTab1.header.headers.Clear();//デザイナ回避。
            // Keys are strings and do not follow the order of addition: the data page has key "4"
            // but is added after layout "2" and preset "3", and help "99" is added with isButton
            // set.
            AddPage("0", "ホーム", start);
            AddPage("1", "表示", view);
            AddPage("2", "レイアウト", layout);
            AddPage("3", "プリセット", preset);
            AddPage("4", "その他データ編集", data);
            AddPage("5", "通信", com);
            AddPage("6", "ツール", option);
            AddPage("99", "ヘルプ", help, true);
            // The dev edition always gets all three extra tabs; otherwise business and service are
            // added independently. teltavik is never added as a page here.
            if (ProgramSetting.IsAddVerDev())
            {
                AddPage("8", "営業", pro);
                AddPage("9", "業務", service);
                AddPage("100", "開発", dev);
            }
            else
            {
                if (ProgramSetting.IsAddVerBusiness())
                    AddPage("8", "営業", pro);
                if(ProgramSetting.IsAddVerService())
                    AddPage("9", "業務", service);
            }
            /*
             * タブページ登録（終了）
             */
            SelectPage(0);
        }


        public void SelectPage(int index)
        {
            partnerTab1.SelectPage(index);
        }

        /// <summary>
        /// Thin pass-through to partnerTab1; isButton defaults to false, so only the help page is
        /// added with it set.
        /// </summary>
        public void AddPage(string key, string name, Control ctrl, bool isButton = false)
        {
            partnerTab1.AddPage(key, name, ctrl, isButton);
        }
        private void closeButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().Close();
        }

        private void maxButton_Click(object sender, EventArgs e)
        {
            // The max button and a double-click on the caption both call ShiftMainFormState, so
            // they toggle the window in the same way.
            MainFormNeoX.GetForm().ShiftMainFormState();
        }

        private void minButton_Click(object sender, EventArgs e)
        {
            // isAutoResize is raised only around the minimise assignment and cleared straight
            // after, before WriteFormSize records the form size.
            MainFormNeoX.GetForm().isAutoResize = true;
            MainFormNeoX.GetForm().WindowState = FormWindowState.Minimized;
            MainFormNeoX.GetForm().isAutoResize = false;

            MainFormNeoX.GetForm().WriteFormSize();
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            // New, open, save and send all follow the same sequence: select every preset group
            // node, end preset editing, then stop unless CheckLayoutOrItemProperty(true) passes,
            // so that pending edits are committed and validated before the file or device action.
            MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
            MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;

            MainFormNeoX.GetForm().method.fileEdit.OpenFileByOpenFileDialog();
        }

        private void saveButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
            MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;

            MainFormNeoX.GetForm().method.fileEdit.SaveFile();
        }


        private void titlePanel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            MainFormNeoX.GetForm().ShiftMainFormState();
        }

        /// <summary>
        /// Records the grab point; the same logic as caplabel_MouseDown, so a drag can start on
        /// either surface.
        /// </summary>
        private void titlePanel_MouseDown(object sender, MouseEventArgs e)
        {
            this.ox = e.X;
            this.oy = e.Y;
            isMouseDown = true;
        }

        private void titlePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!isMouseDown) return;
            MainFormNeoX frm = MainFormNeoX.GetForm();
            if (frm.WindowState == FormWindowState.Normal)
            {
                // Each move shifts the form by the pointer's offset from the grab point. Example:
                // pressed at (100, 10), moved to (105, 12), the form moves 5 right and 2 down. The
                // panel moves with the form, so the pointer is back at (100, 10) and the next
                // delta starts from zero again. Only a Normal window moves, never a maximised or
                // minimised one.
                int l = e.X - ox;
                int t = e.Y - oy;
                frm.Left += l;
                frm.Top += t;
            }
        }

        private void titlePanel_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }


        private void caplabel_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            MainFormNeoX.GetForm().ShiftMainFormState();
        }

        private void caplabel_MouseMove(object sender, MouseEventArgs e)
        {

            if (!isMouseDown) return;
            MainFormNeoX frm = MainFormNeoX.GetForm();
            if (frm.WindowState == FormWindowState.Normal)
            {
                int l = e.X - ox;
                int t = e.Y - oy;
                frm.Left += l;
                frm.Top += t;
            }
        }

        private void caplabel_MouseUp(object sender, MouseEventArgs e)
        {
            isMouseDown = false;
        }
        private void sendbutton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
            MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;
            // True only when Alt is the only modifier held; with Alt+Shift the equality fails and
            // false is passed.
            MainFormNeoX.GetForm().method.com.SendAllData(ModifierKeys == Keys.Alt);
        }

        private void newButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
            MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;
            MainFormNeoX.GetForm().method.fileEdit.NewFile();
        }


        private void caplabel_MouseDown(object sender, MouseEventArgs e)
        {
            this.ox = e.X;
            this.oy = e.Y;
            isMouseDown = true;
        }


        /// <summary>
        /// Unlike the file buttons, the zoom buttons skip the preset commit and only run the
        /// property check.
        /// </summary>
        private void zoomOutButton_Click(object sender, EventArgs e)
        {
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;
            MainFormNeoX.GetForm().method.layoutEdit.ZoomOut();
        }

        private void zoomInButton_Click(object sender, EventArgs e)
        {
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;
            MainFormNeoX.GetForm().method.layoutEdit.ZoomIn();
        }

        public void EnableZoomInButton()
        {
            PartnerData date = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = date.layoutManager.GetCurrentLayout();
            ChildLayout childlayout = layout.GetCurrentChildLayout();

            // Zoom steps are 3.3333333 percent, and the button stays enabled as long as one more
            // step ends no more than 1 above ZoomMax. Example with a ZoomMax of 200: a scale of
            // 197 gives 200.33, which is not above 201, so the button stays enabled; a scale of
            // 198 gives 201.33, which is above 201, so it is disabled.
            if(childlayout.vop.scalePercent + 3.3333333f > LayoutConst.ZoomMax + 1)
            {
                zoomInButton.Enabled = false;
            }
            else
            {
                zoomInButton.Enabled = true;
            }

        }

        public void EnableZoomOutButton()
        {
            PartnerData date = DataCenter.GetData().GetCurrentPartnerData();
            Layout layout = date.layoutManager.GetCurrentLayout();
            ChildLayout childlayout = layout.GetCurrentChildLayout();
            // Mirrors EnableZoomInButton: the button stays enabled as long as one step down ends
            // no more than 1 below ZoomMin.
            if (childlayout.vop.scalePercent - 3.3333333f < LayoutConst.ZoomMin -1)
            {
                zoomOutButton.Enabled = false;
            }
            else
            {
                zoomOutButton.Enabled = true;
            }
        }
        /// <summary>
        /// Main refresh entry point after a state change: it resets the listed pages, recomputes
        /// the zoom, undo and redo enabled states, and rebuilds the caption and the max-button
        /// icon. service and help are not among the pages reset here.
        /// </summary>
        public void ResetRibbonButton()
        {
            start.ResetRibbonButton();
            view.ResetRibbonButton();
            layout.ResetRibbonButton();
            preset.ResetRibbonButton();
            data.ResetRibbonButton();
            com.ResetRibbonButton();
            dev.ResetRibbonButton();
            teltavik.ResetRibbonButton();
            option.ResetRibbonButton();
            pro.ResetRibbonButton();
            EnableZoomInButton();
            EnableZoomOutButton();
            EnableUndoButton();
            EnableRedoButton();
            ResetTitle();
            ResetMaxButtonImage();
        }

        public void ResetMaxButtonImage()
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            if (frm.WindowState == FormWindowState.Maximized)
            {
                // The restore icon is shown while the window is maximised and the maximise icon
                // otherwise.
                maxButton.BackgroundImage = UIImageRes.ui_windows_normal;
            }
            else
            {
                maxButton.BackgroundImage = UIImageRes.ui_windows_max;
            }
        }


        public void EnableUndoButton()
        {
            MainUndo undo = MainUndo.GetUndo();
            // Both conditions must hold: preset editing must be allowed by the password manager
            // and the undo stack must have an entry, so a protected file keeps the button disabled
            // even with undo history.
            undoButton.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset() && undo.IsEnableUndo();
        }


        public void EnableRedoButton()
        {
            MainUndo undo = MainUndo.GetUndo();
            redoButton.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset() && undo.IsEnableRedo();
        }

        private void undoButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            // The wait cursor is set on the whole form around the call and put back to the default
            // afterwards.
            frm.Cursor = Cursors.WaitCursor;
            frm.method.undo.Undo(true);
            frm.Cursor = Cursors.Default;
        }

        private void redoButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            frm.Cursor = Cursors.WaitCursor;
            frm.method.undo.Redo();
            frm.Cursor = Cursors.Default;
        }


        /// <summary>
        /// Caption format is fileName + marker + " - " + app name. Example: currentFileName
        /// "C:\labels\shop.dat" gives "shop" plus PartnerRes.FileModified whenever undo is
        /// possible, then " - " and the app text, with " Pro" added on that edition. With no
        /// current file, PartnerRes.AutoFileCaption stands in for the name.
        /// </summary>
        public void ResetTitle()
        {
            string title = ProgramSetting.IsVerPro() ? PartnerRes.mainForm_text + " Pro" : PartnerRes.mainForm_text;
            MainUndo undo = MainUndo.GetUndo();
            string q = undo.IsEnableUndo() ? PartnerRes.FileModified : "";
            string fileName = string.IsNullOrEmpty(OpenFileManager.currentFileName) ? PartnerRes.AutoFileCaption
                : Path.GetFileNameWithoutExtension(OpenFileManager.currentFileName);
            title = fileName + q + " - " + title;

            PartnerData date = DataCenter.GetData().GetCurrentPartnerData();
            if (date.passwordManager.HasPassword())
            {
                if (date.passwordManager.isReadOnly)
                {
                    // Only a file with a password gets a suffix: read-only with preset edits
                    // allowed shows that layout and table-structure changes are prohibited,
                    // read-only without shows that all writing is prohibited, and a file that is
                    // not read-only shows that protection is temporarily lifted.
                    title += string.Format("[保護：{0}]", date.passwordManager.isEnableEditPresetData ? "レイアウト変更、テーブル構造変更禁止" : "全て書き込み禁止");
                }
                else
                {
                    title += string.Format("[保護：一時解除]");
                }
            }

            caplabel.Text = title;
        }

        /// <summary>
        /// Applies a colour and font setting to the ribbon; it is called on Load with the current
        /// setting and can be called again with a new one.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            caplabel.Font = new Font(setting.fontName, 12);
            caplabel.ForeColor = setting.titleForeColor;
            // The close button's hover and press colours are a fixed red whatever the setting;
            // only its border follows the theme, while every other header button takes all three
            // colours from the setting.
            closeButton.FlatAppearance.MouseDownBackColor = Color.Red;
            closeButton.FlatAppearance.MouseOverBackColor = Color.Red;
            closeButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            maxButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            maxButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            maxButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            minButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            minButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            minButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            newButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            newButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            newButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            openButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            openButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            openButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            saveButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            saveButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            saveButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            undoButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            undoButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            undoButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            redoButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            redoButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            redoButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            zoomInButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            zoomInButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            zoomInButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            zoomOutButton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            zoomOutButton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            zoomOutButton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            sendbutton.FlatAppearance.MouseDownBackColor = setting.titleButtonMouseDownColor;
            sendbutton.FlatAppearance.MouseOverBackColor = setting.titleButtonMouseOverColor;
            sendbutton.FlatAppearance.BorderColor = setting.titleButtonBorderColor;

            headPanel.BackColor = setting.titleColor;
            partnerTab1.ResetUI(setting);
            // The tab strip is restyled first, then SetFont runs over the whole control, and
            // Refresh repaints it with the new colours.
            setting.SetFont(this);
            Refresh();
        }
    }
}
