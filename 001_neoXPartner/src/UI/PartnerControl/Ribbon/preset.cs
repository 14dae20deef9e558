/*
 * Builds a ribbon strip of tool buttons for editing presets, and every button or menu click
 * fetches the main form through MainFormNeoX.GetForm() and forwards to a matching method on
 * mainForm.method.presetEdit. Eight PartnerToolsButton instances are created in code, and two
 * designer MenuButtons give ascending and descending sorts, each with a text or number choice. The
 * buttons are laid out in one row with coloured underline panels per group. Whether they are
 * enabled depends on the current partner's passwordManager.IsEnableEditPreset() and on
 * MainViewStyleSetting.style being one of three preset-showing layouts. The same rule is applied
 * to the context menu returned by GetMenu, and colours come from UIAPPSettingManager.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class preset : UserControl,IUIAppColorSet,IShowMenuRibbonButton
    {
        /// <summary>
        /// These stay null until Init creates them from the constructor, so every later method
        /// relies on the constructor having finished.
        /// </summary>
        private PartnerToolsButton findButton = null;
        private PartnerToolsButton sortButton = null;
        private PartnerToolsButton insertButton = null;
        private PartnerToolsButton deleteButton = null;
        private PartnerToolsButton insertHeadButton = null;
        private PartnerToolsButton insertTailButton = null;
        private PartnerToolsButton insertCurButton = null;
        private PartnerToolsButton printPresetButton = null;

        public preset()
        {
            // Styles are set before InitializeComponent; ResizeRedraw repaints on resize, while
            // AllPaintingInWmPaint with OptimizedDoubleBuffer draws off-screen to cut flicker.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            // InitializeComponent must run before Init, because Init configures ascMenuButton,
            // dscMenuButton and contextMenuStrip1 and ResetLoc moves groupBox1 and groupBox2, all
            // of which the designer code creates.
            InitializeComponent();
            Init();

            // Registration with UIAPPSettingManager happens only after the control is fully built
            // and styled.
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Creates a 36x36 button with the given tooltip and adds it to Controls at its default
        /// position; ResetLoc places it later, and the caller sets images and the click handler on
        /// the returned button.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            PartnerToolsButton btn = new PartnerToolsButton();
            btn.Width = 36;
            btn.Height = 36;
            btn.toolTipText = toolTipText;
            this.Controls.Add(btn);

            return btn;
        }

        private void Init()
        {
            // For each button, Image and enableImage get the same picture, and disableImage gets
            // the matching _dis picture.
            findButton = AddButton(RibbonRes.preset_find);
            findButton.Image = UIImageRes.ui_findPreset;
            findButton.enableImage = UIImageRes.ui_findPreset;
            findButton.disableImage = UIImageRes.ui_findPreset_dis;
            findButton.Click += FindButton_Click;

            sortButton = AddButton(RibbonRes.preset_sort);
            sortButton.Image = UIImageRes.ui_sort;
            sortButton.enableImage = UIImageRes.ui_sort;
            sortButton.disableImage = UIImageRes.ui_sort_dis;
            sortButton.Click += SortButton_Click;

            insertButton = AddButton(RibbonRes.preset_insert);
            insertButton.Image = UIImageRes.ui_newRow;
            insertButton.enableImage = UIImageRes.ui_newRow;
            insertButton.disableImage = UIImageRes.ui_newRow_dis;
            insertButton.Click += InsertButton_Click;

            deleteButton = AddButton(RibbonRes.preset_delete);
            deleteButton.Image = UIImageRes.ui_deleteRow;
            deleteButton.enableImage = UIImageRes.ui_deleteRow;
            deleteButton.disableImage = UIImageRes.ui_deleteRow_dis;
            deleteButton.Click += DeleteButton_Click;

            insertHeadButton = AddButton(RibbonRes.preset_insert_head);
            insertHeadButton.Image = UIImageRes.ui_addRowHead;
            insertHeadButton.enableImage = UIImageRes.ui_addRowHead;
            insertHeadButton.disableImage = UIImageRes.ui_addRowHead_dis;
            insertHeadButton.Click += InsertHeadButton_Click;

            insertTailButton = AddButton(RibbonRes.preset_insert_tail);
            insertTailButton.Image = UIImageRes.ui_addRowTail;
            insertTailButton.enableImage = UIImageRes.ui_addRowTail;
            insertTailButton.disableImage = UIImageRes.ui_addRowTail_dis;
            insertTailButton.Click += InsertTailButton_Click;

            insertCurButton = AddButton(RibbonRes.preset_insert_cur);
            insertCurButton.Image = UIImageRes.ui_addRowCur;
            insertCurButton.enableImage = UIImageRes.ui_addRowCur;
            insertCurButton.disableImage = UIImageRes.ui_addRowCur_dis;
            insertCurButton.Click += InsertCurButton_Click;

            printPresetButton = AddButton(RibbonRes.preset_print);
            printPresetButton.Image = UIImageRes.ui_printPreset;
            printPresetButton.enableImage = UIImageRes.ui_printPreset;
            printPresetButton.disableImage = UIImageRes.ui_printPreset_dis;
            printPresetButton.Click += PrintPresetButton_Click;

            // The designer size of 32x32 is replaced by 36x36 so the sort buttons match the tool
            // buttons, which ResetLoc needs because it chains positions off each button's Right
            // edge.
            ascMenuButton.Width = 36;
            ascMenuButton.Height = 36;
            ascMenuButton.mainButton.Image = UIImageRes.ui_asc;
            ascMenuButton.mainButton.enableImage = UIImageRes.ui_asc;
            ascMenuButton.mainButton.disableImage = UIImageRes.ui_asc_dis;
            ascMenuButton.mainButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            ascMenuButton.mainButton.ImageAlign = ContentAlignment.MiddleLeft;
            ascMenuButton.mainButton.Text = "";
            ascMenuButton.mainButton.toolTipText = RibbonRes.preset_asc;
            // The drop-down is cleared first and then gets two entries, text sort and number sort,
            // each wired to its own handler.
            ascMenuButton.menu.Items.Clear();
            ascMenuButton.menu.Items.Add(RibbonRes.preset_sort_text, null, ascText_Click);
            ascMenuButton.menu.Items.Add(RibbonRes.preset_sort_number, null, ascNumber_Click);

            dscMenuButton.Width = 36;
            dscMenuButton.Height = 36;
            dscMenuButton.mainButton.Image = UIImageRes.ui_dsc;
            dscMenuButton.mainButton.enableImage = UIImageRes.ui_dsc;
            dscMenuButton.mainButton.disableImage = UIImageRes.ui_dsc_dis;
            dscMenuButton.mainButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            dscMenuButton.mainButton.ImageAlign = ContentAlignment.MiddleLeft;
            dscMenuButton.mainButton.Text = "";
            dscMenuButton.mainButton.toolTipText = RibbonRes.preset_dsc;
            dscMenuButton.menu.Items.Clear();
            dscMenuButton.menu.Items.Add(RibbonRes.preset_sort_text, null, dscText_Click);
            dscMenuButton.menu.Items.Add(RibbonRes.preset_sort_number, null, dscNumber_Click);

            // The order matters: ResetLoc positions buttons relative to one another, so all must
            // exist and be sized first, and ResetUI styles every button, so it runs last.
            InitMenu();
            ResetLoc();
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// The four sort handlers differ only in which presetEdit method they call; the menu-button
        /// drop-downs and the context-menu submenus share them.
        /// </summary>
        private void ascText_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.AscText();
        }

        private void ascNumber_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.AscNumber();
        }

        private void dscText_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.DscText();
        }

        private void dscNumber_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.DscNumber();
        }

        private void PrintPresetButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.PrintPreset();
        }

        private void InsertCurButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.InsertRowCurrent();
        }

        private void InsertTailButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.InsertRowTail();
        }

        private void InsertHeadButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.InsertRowHead();
        }

        private void DeleteButton_Click(object sender, EventArgs e)
        {
            // Before deleting, the preset control from the main form is stored as this button's
            // nextFocusControl. That happens even when the click comes from the context menu,
            // since both paths use this handler.
            deleteButton.nextFocusControl = MainFormNeoX.GetForm().GetPresetControl();
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.DeleteRow();
        }

        private void InsertButton_Click(object sender, EventArgs e)
        {
            // Sets nextFocusControl the same way as the delete handler before the row is inserted.
            insertButton.nextFocusControl = MainFormNeoX.GetForm().GetPresetControl();
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.InsertRow();
        }

        private void SortButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.Sort();
        }

        private void FindButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            mainForm.method.presetEdit.FindData();
        }

        /// <summary>
        /// Item indices here are relied on by ContextMenuStrip1_Opening: 0 find, 1 ascending, 2
        /// descending, 3 sort, 4 separator, 5 to 9 the insert and delete actions, 10 separator, 11
        /// print. Adding or reordering items shifts those indices.
        /// </summary>
        private void InitMenu()
        {
            contextMenuStrip1.Opening += ContextMenuStrip1_Opening;
            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.preset_find, UIImageRes.ui_findPreset, FindButton_Click);

            // Ascending and descending get no click handler; their text and number submenus are
            // added when the menu first opens.
            contextMenuStrip1.Items.Add(RibbonRes.preset_asc, UIImageRes.ui_asc);
            contextMenuStrip1.Items.Add(RibbonRes.preset_dsc, UIImageRes.ui_dsc);

            contextMenuStrip1.Items.Add(RibbonRes.preset_sort, UIImageRes.ui_sort, SortButton_Click);

            // A "-" entry becomes a ToolStripSeparator, which the Opening handler skips because it
            // is not a ToolStripMenuItem.
            contextMenuStrip1.Items.Add("-");

            contextMenuStrip1.Items.Add(RibbonRes.preset_insert, UIImageRes.ui_newRow, InsertButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.preset_delete, UIImageRes.ui_deleteRow, DeleteButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.preset_insert_head, UIImageRes.ui_addRowHead, InsertHeadButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.preset_insert_tail, UIImageRes.ui_addRowTail, InsertTailButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.preset_insert_cur, UIImageRes.ui_addRowCur, InsertCurButton_Click);

            contextMenuStrip1.Items.Add("-");
            contextMenuStrip1.Items.Add(RibbonRes.preset_print, UIImageRes.ui_printPreset, PrintPresetButton_Click);
        }

        /// <summary>
        /// Runs before every display of the context menu, so the enabled state always reflects the
        /// current partner data and view style.
        /// </summary>
        private void ContextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            bool enablPreset = partnerData.passwordManager.IsEnableEditPreset();

            ToolStripMenuItem mn = (ToolStripMenuItem)contextMenuStrip1.Items[1];
            // Submenus are added only while empty, so opening the menu repeatedly does not
            // duplicate the text and number entries.
            if(!(mn.DropDownItems.Count>0))
            {
                mn.DropDownItems.Add(RibbonRes.preset_sort_text, null, ascText_Click);
                mn.DropDownItems.Add(RibbonRes.preset_sort_number, null, ascNumber_Click);
            }

            ToolStripMenuItem mn2 = (ToolStripMenuItem)contextMenuStrip1.Items[2];
            if (!(mn2.DropDownItems.Count > 0))
            {
                mn2.DropDownItems.Add(RibbonRes.preset_sort_text, null, dscText_Click);
                mn2.DropDownItems.Add(RibbonRes.preset_sort_number, null, dscNumber_Click);
            }

            // Only these three styles count as a layout that shows presets; any other style
            // disables every item, including find and print.
            bool isLayout = MainViewStyleSetting.style == LayoutPresetStyle.LayoutAndPresetHor
                || MainViewStyleSetting.style == LayoutPresetStyle.LayoutAndPresetVer
                || MainViewStyleSetting.style == LayoutPresetStyle.NormalOnlyPreset;

            foreach (var obj in contextMenuStrip1.Items)
            {
                ToolStripMenuItem bn = obj as ToolStripMenuItem;
                if (bn == null) continue;
                // Every menu item first gets the editing rule, which needs both a preset layout
                // and edit permission.
                bn.Enabled = isLayout & enablPreset;
            }

            // Find and print are then reset to depend only on the layout, matching
            // ResetRibbonButton. Example: in a preset layout with editing locked, only find and
            // print stay enabled.
            contextMenuStrip1.Items[0].Enabled = isLayout;//찾기
            contextMenuStrip1.Items[11].Enabled = isLayout;//인쇄
        }

        private void preset_Load(object sender, EventArgs e)
        {
            // On first load the button states are set from the current partner data and view
            // style.
            ResetRibbonButton();
        }

        /// <summary>
        /// Applies the same enabling rule as the context menu to the ribbon buttons. The
        /// non-short-circuit &amp; on two bools gives the same result as &amp;&amp;.
        /// </summary>
        public void ResetRibbonButton()
        {
            PartnerData partnerData = DataCenter.GetData().GetCurrentPartnerData();
            bool enablPreset = partnerData.passwordManager.IsEnableEditPreset();

            bool isLayout = MainViewStyleSetting.style == LayoutPresetStyle.LayoutAndPresetHor 
                || MainViewStyleSetting.style == LayoutPresetStyle.LayoutAndPresetVer
                || MainViewStyleSetting.style == LayoutPresetStyle.NormalOnlyPreset;

            findButton.Enabled = isLayout;
            sortButton.Enabled = enablPreset & isLayout;
            ascMenuButton.Enabled = enablPreset & isLayout;
            dscMenuButton.Enabled = enablPreset & isLayout;

            insertButton.Enabled = enablPreset & isLayout;
            deleteButton.Enabled = enablPreset & isLayout;
            insertTailButton.Enabled = enablPreset & isLayout;
            insertHeadButton.Enabled = enablPreset & isLayout;
            insertCurButton.Enabled = enablPreset & isLayout;

            printPresetButton.Enabled = isLayout;
        }

        /// <summary>
        /// Lays the buttons out left to right at Top 3, each starting at the previous Right edge.
        /// With 36-pixel buttons, find spans 3 to 39, ascending 39 to 75, descending 75 to 111 and
        /// sort 111 to 147. The first underline panel is therefore 144 wide at Top 42 (Bottom 39
        /// plus 3). Designer locations for the menu buttons and group boxes are overwritten here.
        /// </summary>
        private void ResetLoc()
        {
            findButton.Top = 3;
            findButton.Left = 3;

            ascMenuButton.Top = 3;
            ascMenuButton.Left = findButton.Right;

            dscMenuButton.Top = 3;
            dscMenuButton.Left = ascMenuButton.Right;

            sortButton.Top = 3;
            sortButton.Left = dscMenuButton.Right;

            // The underline panels are not kept in fields, and each call adds three new ones, so
            // this method is only suitable for a single call; Init is its one caller.
            Panel bxpanel = new Panel();
            bxpanel.BackColor = PartnerRibbon.buttonGroupColors[0];
            bxpanel.Height = 3;
            bxpanel.Width = sortButton.Right - findButton.Left;
            bxpanel.Top = sortButton.Bottom + 3;
            bxpanel.Left = findButton.Left;
            this.Controls.Add(bxpanel);

            // The 2-pixel-wide group box serves as a vertical divider. Here it sits at 150 to 152,
            // so insert starts at 155 and the edit group runs to 335, giving a 180-wide underline.
            groupBox2.Top = 0;
            groupBox2.Left = sortButton.Right + 3;

            insertButton.Top = 3;
            insertButton.Left = groupBox2.Right + 3;

            deleteButton.Top = 3;
            deleteButton.Left = insertButton.Right;

            insertHeadButton.Top = 3;
            insertHeadButton.Left = deleteButton.Right;

            insertTailButton.Top = 3;
            insertTailButton.Left = insertHeadButton.Right;

            insertCurButton.Top = 3;
            insertCurButton.Left = insertTailButton.Right;

            bxpanel = new Panel();
            bxpanel.BackColor = PartnerRibbon.buttonGroupColors[1];
            bxpanel.Height = 3;
            bxpanel.Width = insertCurButton.Right - insertButton.Left;
            bxpanel.Top = insertCurButton.Bottom + 3;
            bxpanel.Left = insertButton.Left;
            this.Controls.Add(bxpanel);

            // The second divider lands at 338 to 340, putting print at 343 to 379 with its own
            // 36-wide underline.
            groupBox1.Top = 0;
            groupBox1.Left = insertCurButton.Right + 3;

            printPresetButton.Top = 3;
            printPresetButton.Left = groupBox1.Right + 3;

            bxpanel = new Panel();
            bxpanel.BackColor = PartnerRibbon.buttonGroupColors[2];
            bxpanel.Height = 3;
            bxpanel.Width = printPresetButton.Right - printPresetButton.Left;
            bxpanel.Top = printPresetButton.Bottom + 3;
            bxpanel.Left = printPresetButton.Left;
            this.Controls.Add(bxpanel);
        }

        /// <summary>
        /// Applies the given setting's back and fore colours to the control, the button appearance
        /// to each tool button, and each menu button's own ResetUI. It then styles the dividers and
        /// the context menu and sets the font. The underline panels are left alone, since their
        /// colours come from PartnerRibbon.buttonGroupColors.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
      
            setting.SetToolsButtonAppearance(findButton);
            setting.SetToolsButtonAppearance(sortButton);
            setting.SetToolsButtonAppearance(insertButton);
            setting.SetToolsButtonAppearance(deleteButton);
            setting.SetToolsButtonAppearance(insertHeadButton);
            setting.SetToolsButtonAppearance(insertTailButton);
            setting.SetToolsButtonAppearance(insertCurButton);
            setting.SetToolsButtonAppearance(printPresetButton);

            ascMenuButton.ResetUI(setting);
            dscMenuButton.ResetUI(setting);
           

            setting.SetControls(groupBox1);
            setting.SetControls(groupBox2);
          
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        /// <summary>
        /// Returns the context menu built by InitMenu, whose items share the ribbon buttons' click
        /// handlers and get their enabled state on opening.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip1;
        }
    }
}
