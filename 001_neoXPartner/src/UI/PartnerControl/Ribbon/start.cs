/*
 * Builds a ribbon strip of editing commands for the current layout's selection, plus a right-click
 * context menu that offers the same commands. Init creates every button in code and wires its
 * click handler. It then fills the two drop-down menu buttons and the context menu, applies the
 * shared UI setting and places everything in one row, with a coloured underline under each group.
 * Most click handlers reset free-size/free-barcode editing on the main form and then call the
 * matching method on its layoutEdit object; align and order menu entries are dispatched by their
 * display text through menuMethods. ResetRibbonButton (for the buttons) and
 * contextMenuStrip_Opening (for the menu) each recompute Enabled and Checked from the selected
 * groups and items, their text alignment and the edit permission.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using neoXPartner.UI.PartnerControl;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    public partial class start : UserControl, IUIAppColorSet,IShowMenuRibbonButton
    {
        /// <summary>
        /// Clipboard-style commands shown in the first button group. Init creates them through
        /// AddButton, so they stay null until the constructor has run Init.
        /// </summary>
        PartnerToolsButton cloneButton = null;
        PartnerToolsButton cloneItemAndPresetbutton = null;
        PartnerToolsButton cutButton = null;
        PartnerToolsButton copyButton = null;
        PartnerToolsButton pasteButton = null;

        /// <summary>
        /// Selection alignment buttons. The X and Y ones are enabled only with three or more
        /// selected groups; the other six need at least one.
        /// </summary>
        PartnerToolsButton alignLeftButton = null;
        PartnerToolsButton alignCenterButton = null;
        PartnerToolsButton alignRightButton = null;
        PartnerToolsButton alignTopButton = null;
        PartnerToolsButton alignMiddleButton = null;
        PartnerToolsButton alignBottomButton = null;
        PartnerToolsButton alignXButton = null;
        PartnerToolsButton alignYButton = null;

        /// <summary>
        /// Stacking-order buttons. bringForwardButton and sendTowardButton are created but set
        /// invisible in Init, so only bring-to-front and send-to-back show.
        /// </summary>
        PartnerToolsButton bringForwardButton = null;
        PartnerToolsButton bringToFrontButton = null;
        PartnerToolsButton sendTowardButton = null;
        PartnerToolsButton sendToBackButton = null;

        /// <summary>
        /// Check buttons for the text alignment of the selected items. At most one of them is shown
        /// checked, and only when GetItemAlign returns a single entry.
        /// </summary>
        PartnerCheckButton textAlignLeftButton = null;
        PartnerCheckButton textAlignCenterButton = null;
        PartnerCheckButton textAlignRightButton = null;
        PartnerCheckButton textAlignEqualButton = null;

        /// <summary>
        /// Hides the selection through ShowItems(false, null); it has no check state of its own.
        /// </summary>
        PartnerToolsButton hideButton = null;

        /// <summary>
        /// lockButton and keyButton are check buttons: ResetRibbonButton sets their Checked value
        /// from the selection, and their click handlers pass that value on. rotButton is a plain
        /// button.
        /// </summary>
        PartnerCheckButton lockButton = null;
        PartnerToolsButton rotButton = null;
        PartnerCheckButton keyButton = null;

        /// <summary>
        /// Both width buttons are enabled only when more than one group is selected.
        /// </summary>
        PartnerToolsButton equalWidthButton = null;
        PartnerToolsButton equalWidth2Button = null;

        /// <summary>
        /// Grouping buttons. Ungroup also needs childLayout.EnableUngroup(), and both are disabled
        /// on free-size or free-barcode child layouts.
        /// </summary>
        PartnerToolsButton groupButton = null;
        PartnerToolsButton ungroupButton = null;

        /// <summary>
        /// Maps the exact display text of each align and order menu entry to the method it runs.
        /// MenuItem_Click looks entries up by ToolStripMenuItem.Text, so the keys and the menu
        /// texts must come from the same RibbonRes strings.
        /// </summary>
        private Dictionary<string, MenuMethod> menuMethods = null;

        /// <summary>
        /// Parameterless callback type used for the values of menuMethods.
        /// </summary>
        private delegate void MenuMethod();

        /// <summary>
        /// Runs the designer setup first, because Init uses panel1, the two menu buttons and
        /// contextMenuStrip created there.
        /// </summary>
        public start()
        {
            InitializeComponent();
            // Repaints on every resize and draws through an off-screen buffer inside WM_PAINT
            // only, which keeps the ribbon from flickering while it is resized.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);

            // The collection initializer calls Add, so two RibbonRes entries with the same text
            // would throw ArgumentException here and the control would fail to construct.
            menuMethods = new Dictionary<string, MenuMethod>
            {
		        //對齊
		        {RibbonRes.start_alignLeft, new MenuMethod(AlignLeft)},
		        {RibbonRes.start_alignCenter, new MenuMethod(AlignCenter)},
		        {RibbonRes.start_alignRight, new MenuMethod(AlignRight)},
		        {RibbonRes.start_alignTop, new MenuMethod(AlignTop)},
		        {RibbonRes.start_alignMiddle, new MenuMethod(AlignMiddle)},
		        {RibbonRes.start_alignBottom, new MenuMethod(AlignBottom)},
		        {RibbonRes.start_XEqual, new MenuMethod(XEqual)},
		        {RibbonRes.start_YEqual, new MenuMethod(YEqual)},
		        //順序
		        {RibbonRes.start_bringForward, new MenuMethod(BringForward)},
		        {RibbonRes.start_bringToFront, new MenuMethod(BringToFront)},
		        {RibbonRes.start_sendToward, new MenuMethod(SendToward)},
		        {RibbonRes.start_sendToBack, new MenuMethod(SendToBack)},
	        };

            // Creates, styles and positions all the buttons; it needs the controls made by
            // InitializeComponent.
            Init();
            // Hands this control to UIAPPSettingManager; the class implements IUIAppColorSet and
            // offers ResetUI for applying a setting.
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Computes the first Enabled and Checked states when the control loads; until then every
        /// button keeps its default state.
        /// </summary>
        private void start_Load(object sender, EventArgs e)
        {
            ResetRibbonButton();
        }

        /// <summary>
        /// Creates a 36 by 36 tools button with a centred image and a tooltip, and adds it to
        /// panel1 at the default location. ResetLoc sets the final position later; this fixed width
        /// is what gives the 36-pixel step when ResetLoc chains Left to the previous button's
        /// Right.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            PartnerToolsButton button = new PartnerToolsButton();
            button.Width = 36;
            button.Height = 36;
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.toolTipText = toolTipText;
            panel1.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Same as AddButton but for a PartnerCheckButton, used where the ribbon shows an on/off
        /// state: text alignment, lock and key.
        /// </summary>
        private PartnerCheckButton AddCheckButton(string toolTipText)
        {
            PartnerCheckButton button = new PartnerCheckButton();
            button.Width = 36;
            button.Height = 36;
            button.ImageAlign = ContentAlignment.MiddleCenter;
            button.toolTipText = toolTipText;
            panel1.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Builds the buttons in a fixed order, each with matching normal, enabled and disabled
        /// images and one click handler. It then configures the two drop-down menu buttons, fills
        /// the context menu, applies the current UI setting and lays the row out. ResetLoc comes
        /// last because it positions controls by reading the Right edges of the buttons created
        /// above.
        /// </summary>
        private void Init()
        {
            cloneButton = AddButton(RibbonRes.start_clone);
            cloneButton.Image = UIImageRes.ui_clone2;
            cloneButton.enableImage = UIImageRes.ui_clone2;
            cloneButton.disableImage = UIImageRes.ui_clone2_dis;
            cloneButton.Click += cloneButton_Click;

            cloneItemAndPresetbutton = AddButton(RibbonRes.start_cloneItemAndPreset);
            cloneItemAndPresetbutton.Image = UIImageRes.ui_clone_item_preset2;
            cloneItemAndPresetbutton.enableImage = UIImageRes.ui_clone_item_preset2;
            cloneItemAndPresetbutton.disableImage = UIImageRes.ui_clone_item_preset2_dis;
            cloneItemAndPresetbutton.Click += cloneItemAndPresetbutton_Click;

            cutButton = AddButton(RibbonRes.start_cut);
            cutButton.Image = UIImageRes.ui_cut;
            cutButton.enableImage = UIImageRes.ui_cut;
            cutButton.disableImage = UIImageRes.ui_cut_dis;
            cutButton.Click += cutButton_Click;

            copyButton = AddButton(RibbonRes.start_copy);
            copyButton.Image = UIImageRes.ui_copy;
            copyButton.enableImage = UIImageRes.ui_copy;
            copyButton.disableImage = UIImageRes.ui_copy_dis;
            copyButton.Click += copyButton_Click;

            pasteButton = AddButton(RibbonRes.start_paste);
            pasteButton.Image = UIImageRes.ui_paste;
            pasteButton.enableImage = UIImageRes.ui_paste;
            pasteButton.disableImage = UIImageRes.ui_paste_dis;
            pasteButton.Click += pasteButton_Click;

            //================

            alignLeftButton = AddButton(RibbonRes.start_alignLeft);
            alignLeftButton.Image = UIImageRes.ui_alignLeft;
            alignLeftButton.enableImage = UIImageRes.ui_alignLeft;
            alignLeftButton.disableImage = UIImageRes.ui_alignLeft_dis;
            alignLeftButton.Click += AlignLeftButton_Click;

            alignRightButton = AddButton(RibbonRes.start_alignRight);
            alignRightButton.Image = UIImageRes.ui_alignRight;
            alignRightButton.enableImage = UIImageRes.ui_alignRight;
            alignRightButton.disableImage = UIImageRes.ui_alignRight_dis;
            alignRightButton.Click += AlignRightButton_Click;

            alignCenterButton = AddButton(RibbonRes.start_alignCenter);
            alignCenterButton.Image = UIImageRes.ui_alignCenter;
            alignCenterButton.enableImage = UIImageRes.ui_alignCenter;
            alignCenterButton.disableImage = UIImageRes.ui_alignCenter_dis;
            alignCenterButton.Click += AlignCenterButton_Click;


            alignTopButton = AddButton(RibbonRes.start_alignTop);
            alignTopButton.Image = UIImageRes.ui_alignTop;
            alignTopButton.enableImage = UIImageRes.ui_alignTop;
            alignTopButton.disableImage = UIImageRes.ui_alignTop_dis;
            alignTopButton.Click += AlignTopButton_Click;


            alignMiddleButton = AddButton(RibbonRes.start_alignMiddle);
            alignMiddleButton.Image = UIImageRes.ui_alignMiddle;
            alignMiddleButton.enableImage = UIImageRes.ui_alignMiddle;
            alignMiddleButton.disableImage = UIImageRes.ui_alignMiddle_dis;
            alignMiddleButton.Click += AlignMiddleButton_Click;

            alignBottomButton = AddButton(RibbonRes.start_alignBottom);
            alignBottomButton.Image = UIImageRes.ui_alignBottom;
            alignBottomButton.enableImage = UIImageRes.ui_alignBottom;
            alignBottomButton.disableImage = UIImageRes.ui_alignBottom_dis;
            alignBottomButton.Click += AlignBottomButton_Click;

            alignXButton = AddButton(RibbonRes.start_XEqual);
            alignXButton.Image = UIImageRes.ui_align_x;
            alignXButton.enableImage = UIImageRes.ui_align_x;
            alignXButton.disableImage = UIImageRes.ui_align_x_dis;
            alignXButton.Click += AlignXButton_Click;

            alignYButton = AddButton(RibbonRes.start_YEqual);
            alignYButton.Image = UIImageRes.ui_align_y;
            alignYButton.enableImage = UIImageRes.ui_align_y;
            alignYButton.disableImage = UIImageRes.ui_align_y_dis;
            alignYButton.Click += AlignYButton_Click;
            //====================

            sendTowardButton = AddButton(RibbonRes.start_sendToward);
            sendTowardButton.Image = UIImageRes.ui_sendToward;
            sendTowardButton.enableImage = UIImageRes.ui_sendToward;
            sendTowardButton.disableImage = UIImageRes.ui_sendToward_dis;
            sendTowardButton.Click += SendTowardButton_Click;
            // Created and wired but hidden. The order group shows only bring-to-front and
            // send-to-back, matching the submenu entries hidden in contextMenuStrip_Opening.
            sendTowardButton.Visible = false;

            sendToBackButton = AddButton(RibbonRes.start_sendToBack);
            sendToBackButton.Image = UIImageRes.ui_sendBack;
            sendToBackButton.enableImage = UIImageRes.ui_sendBack;
            sendToBackButton.disableImage = UIImageRes.ui_sendBack_dis;
            sendToBackButton.Click += SendToBackButton_Click;

            bringForwardButton = AddButton(RibbonRes.start_bringForward);
            bringForwardButton.Image = UIImageRes.ui_bringForward;
            bringForwardButton.enableImage = UIImageRes.ui_bringForward;
            bringForwardButton.disableImage = UIImageRes.ui_bringForward_dis;
            bringForwardButton.Click += BringForwardButton_Click;
            // Hidden as well, which leaves two visible order buttons.
            bringForwardButton.Visible = false;

            bringToFrontButton = AddButton(RibbonRes.start_bringToFront);
            bringToFrontButton.Image = UIImageRes.ui_bringFront;
            bringToFrontButton.enableImage = UIImageRes.ui_bringFront;
            bringToFrontButton.disableImage = UIImageRes.ui_bringFront_dis;
            bringToFrontButton.Click += BringToFrontButton_Click;

            //====================

            textAlignLeftButton = AddCheckButton(RibbonRes.start_textAlignLeft);
            textAlignLeftButton.Image = UIImageRes.ui_text_align_left;
            textAlignLeftButton.enableImage = UIImageRes.ui_text_align_left;
            textAlignLeftButton.disableImage = UIImageRes.ui_text_align_left_dis;
            textAlignLeftButton.Click += textAlignLeftButton_Click;

            textAlignCenterButton = AddCheckButton(RibbonRes.start_textAlignCenter);
            textAlignCenterButton.Image = UIImageRes.ui_text_align_center;
            textAlignCenterButton.enableImage = UIImageRes.ui_text_align_center;
            textAlignCenterButton.disableImage = UIImageRes.ui_text_align_center_dis;
            textAlignCenterButton.Click += textAlignCenterButton_Click;

            textAlignRightButton = AddCheckButton(RibbonRes.start_textAlignRight);
            textAlignRightButton.Image = UIImageRes.ui_text_align_right;
            textAlignRightButton.enableImage = UIImageRes.ui_text_align_right;
            textAlignRightButton.disableImage = UIImageRes.ui_text_align_right_dis;
            textAlignRightButton.Click += textAlignRightButton_Click;

            textAlignEqualButton = AddCheckButton(RibbonRes.start_textAlignEqual);
            textAlignEqualButton.Image = UIImageRes.ui_text_align_justified;
            textAlignEqualButton.enableImage = UIImageRes.ui_text_align_justified;
            textAlignEqualButton.disableImage = UIImageRes.ui_text_align_justified_dis;
            textAlignEqualButton.Click += textAlignEqualButton_Click;

            //====================

            rotButton = AddButton(RibbonRes.start_rot);
            rotButton.Image = UIImageRes.ui_rotate;
            rotButton.enableImage = UIImageRes.ui_rotate;
            rotButton.disableImage = UIImageRes.ui_rotate_dis;
            rotButton.Click += rotButton_Click;

            hideButton = AddButton(RibbonRes.start_hide);
            hideButton.Image = UIImageRes.ui_eye_no;
            hideButton.enableImage = UIImageRes.ui_eye_no;
            hideButton.disableImage = UIImageRes.ui_eye_no_dis;
            hideButton.Click += hideButton_Click;


            lockButton = AddCheckButton(RibbonRes.start_lock);
            lockButton.Image = UIImageRes.ui_lock;
            lockButton.enableImage = UIImageRes.ui_lock;
            lockButton.disableImage = UIImageRes.ui_lock_dis;
            lockButton.Click += lockButton_Click;


            keyButton = AddCheckButton(RibbonRes.start_key);
            keyButton.Image = UIImageRes.ui_key;
            keyButton.enableImage = UIImageRes.ui_key;
            keyButton.disableImage = UIImageRes.ui_key_dis;
            keyButton.Click += keyButton_Click;


            equalWidthButton = AddButton(RibbonRes.start_width1);
            equalWidthButton.Image = UIImageRes.ui_equalWidth1;
            equalWidthButton.enableImage = UIImageRes.ui_equalWidth1;
            equalWidthButton.disableImage = UIImageRes.ui_equalWidth1_dis;
            equalWidthButton.Click += equalWidthButton_Click;

            equalWidth2Button = AddButton(RibbonRes.start_width2);
            equalWidth2Button.Image = UIImageRes.ui_equalWidth2;
            equalWidth2Button.enableImage = UIImageRes.ui_equalWidth2;
            equalWidth2Button.disableImage = UIImageRes.ui_equalWidth2_dis;
            equalWidth2Button.Click += equalWidth2Button_Click;

            groupButton = AddButton(RibbonRes.start_group);
            groupButton.Image = UIImageRes.ui_group;
            groupButton.enableImage = UIImageRes.ui_group;
            groupButton.disableImage = UIImageRes.ui_group_dis;
            groupButton.Click += groupButton_Click;

            ungroupButton = AddButton(RibbonRes.start_ungroup);
            ungroupButton.Image = UIImageRes.ui_ungroup;
            ungroupButton.enableImage = UIImageRes.ui_ungroup;
            ungroupButton.disableImage = UIImageRes.ui_ungroup_dis;
            ungroupButton.Click += ungroupButton_Click;

            //====================

            alignMenuButton.mainButton.Text = "";
            // The align drop-down button has an empty caption and the align-left icon. ResetLoc
            // places it in the same spot as alignLeftButton and hides it.
            alignMenuButton.Width = 36;
            alignMenuButton.Height = 36;
            alignMenuButton.mainButton.Image = UIImageRes.ui_alignLeft;
            alignMenuButton.mainButton.enableImage = UIImageRes.ui_alignLeft;
            alignMenuButton.mainButton.disableImage = UIImageRes.ui_alignLeft_dis;
            alignMenuButton.mainButton.BackgroundImageLayout = ImageLayout.Zoom;

            alignMenuButton.mainButton.ImageAlign = ContentAlignment.MiddleLeft;
            alignMenuButton.mainButton.TextAlign = ContentAlignment.MiddleLeft;
            alignMenuButton.mainButton.TextImageRelation = TextImageRelation.ImageBeforeText;

            alignMenuButton.mainButton.toolTipText = RibbonRes.start_align;

            // Clears the menu so that the indexes below are exact: 0-5 are the six align entries,
            // 6 is the separator that Add("-") creates, 7 is X-equal and 8 is Y-equal.
            // ResetRibbonButton reads items 7 and 8 by index.
            alignMenuButton.menu.Items.Clear();
            alignMenuButton.menu.Items.Add(RibbonRes.start_alignLeft, UIImageRes.ui_alignLeft, MenuItem_Click);
            alignMenuButton.menu.Items.Add(RibbonRes.start_alignCenter, UIImageRes.ui_alignCenter, MenuItem_Click);
            alignMenuButton.menu.Items.Add(RibbonRes.start_alignRight, UIImageRes.ui_alignRight, MenuItem_Click);
            alignMenuButton.menu.Items.Add(RibbonRes.start_alignTop, UIImageRes.ui_alignTop, MenuItem_Click);
            alignMenuButton.menu.Items.Add(RibbonRes.start_alignMiddle, UIImageRes.ui_alignMiddle, MenuItem_Click);
            alignMenuButton.menu.Items.Add(RibbonRes.start_alignBottom, UIImageRes.ui_alignBottom, MenuItem_Click);
            alignMenuButton.menu.Items.Add("-");
            alignMenuButton.menu.Items.Add(RibbonRes.start_XEqual, UIImageRes.ui_align_x, MenuItem_Click);
            alignMenuButton.menu.Items.Add(RibbonRes.start_YEqual, UIImageRes.ui_align_y, MenuItem_Click);

            //====================

            ctrlOrderMenuButton.mainButton.Text = "";
            ctrlOrderMenuButton.Width = 36;
            ctrlOrderMenuButton.Height = 36;
            ctrlOrderMenuButton.mainButton.Image = UIImageRes.ui_bringFront;
            ctrlOrderMenuButton.mainButton.enableImage = UIImageRes.ui_bringFront;
            ctrlOrderMenuButton.mainButton.disableImage = UIImageRes.ui_bringFront_dis;
            ctrlOrderMenuButton.mainButton.BackgroundImageLayout = ImageLayout.Zoom;

            ctrlOrderMenuButton.mainButton.ImageAlign = ContentAlignment.MiddleLeft;
            ctrlOrderMenuButton.mainButton.TextAlign = ContentAlignment.MiddleLeft;
            ctrlOrderMenuButton.mainButton.TextImageRelation = TextImageRelation.ImageBeforeText;
            ctrlOrderMenuButton.mainButton.toolTipText = RibbonRes.start_order;

            // Order entries in index order: 0 bring forward, 1 bring to front, 2 send toward, 3
            // send to back. Each entry dispatches through MenuItem_Click by its text.
            ctrlOrderMenuButton.menu.Items.Clear();
            ctrlOrderMenuButton.menu.Items.Add(RibbonRes.start_bringForward, UIImageRes.ui_bringForward, MenuItem_Click);
            ctrlOrderMenuButton.menu.Items.Add(RibbonRes.start_bringToFront, UIImageRes.ui_bringFront, MenuItem_Click);
            ctrlOrderMenuButton.menu.Items.Add(RibbonRes.start_sendToward, UIImageRes.ui_sendToward, MenuItem_Click);
            ctrlOrderMenuButton.menu.Items.Add(RibbonRes.start_sendToBack, UIImageRes.ui_sendBack, MenuItem_Click);

            //====================

            InitMenu();


            // Applies the shared UI setting to every button, both menu buttons, the context menu
            // and the font.
            ResetUI(UIAPPSettingManager.Setting);
            // Runs after every button exists with its 36-pixel size, since positions are chained
            // from neighbouring Right edges.
            ResetLoc();
        }

        //***********************************

        private void BringToFrontButton_Click(object sender, EventArgs e)
        {
            // Each ribbon click handler sets its own button's nextFocusControl to the layout
            // control before running the command. The shared command methods are also reached from
            // menu entries through MenuItem_Click, which skips this step.
            bringToFrontButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            BringToFront();
        }

        private void BringForwardButton_Click(object sender, EventArgs e)
        {
            bringForwardButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            BringForward();
        }

        private void SendToBackButton_Click(object sender, EventArgs e)
        {
            sendToBackButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            SendToBack();
        }

        private void SendTowardButton_Click(object sender, EventArgs e)
        {
            sendTowardButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            SendToward();
        }

        private void AlignYButton_Click(object sender, EventArgs e)
        {
            alignYButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            YEqual();
        }

        private void AlignXButton_Click(object sender, EventArgs e)
        {
            alignXButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            XEqual();
        }

        private void AlignBottomButton_Click(object sender, EventArgs e)
        {
            alignBottomButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            AlignBottom();
        }

        private void AlignMiddleButton_Click(object sender, EventArgs e)
        {
            alignMiddleButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            AlignMiddle();
        }

        private void AlignTopButton_Click(object sender, EventArgs e)
        {
            alignTopButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            AlignTop();
        }

        private void AlignCenterButton_Click(object sender, EventArgs e)
        {
            alignCenterButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            AlignCenter();
        }

        private void AlignRightButton_Click(object sender, EventArgs e)
        {
            alignRightButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            AlignRight();
        }

        private void AlignLeftButton_Click(object sender, EventArgs e)
        {
            alignLeftButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            AlignLeft();
        }

        //***********************************

        private void InitMenu()
        {
            // Rebuilds the context menu from scratch. contextMenuStrip_Opening, lockMButton_Click
            // and keyMButton_Click rely on each entry's index: 0 clone, 1 clone with preset, 2
            // copy, 3 cut, 4 paste, 5 separator, 6 align, 7 order, 8-11 text align
            // left/center/right/justified, 12 separator, 13 hide, 14 lock, 15 rotate, 16 key, 17
            // group, 18 ungroup, 19 and 20 the two width commands.
            contextMenuStrip.Items.Clear();

            // These entries reuse the ribbon button handlers, so choosing one from the menu also
            // sets that ribbon button's nextFocusControl.
            contextMenuStrip.Items.Add(RibbonRes.start_clone, UIImageRes.ui_clone2, cloneButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_cloneItemAndPreset, UIImageRes.ui_clone_item_preset2, cloneItemAndPresetbutton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_copy, UIImageRes.ui_copy, copyButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_cut, UIImageRes.ui_cut, cutButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_paste, UIImageRes.ui_paste, pasteButton_Click);
            contextMenuStrip.Items.Add("-");

            // Align and order get no click handler of their own. They are parent entries whose
            // submenus are filled on the first opening.
            contextMenuStrip.Items.Add(RibbonRes.start_align, UIImageRes.ui_alignLeft);

            contextMenuStrip.Items.Add(RibbonRes.start_order, UIImageRes.ui_bringFront);


            contextMenuStrip.Items.Add(RibbonRes.start_textAlignLeft, UIImageRes.ui_text_align_left, textAlignLeftButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_textAlignCenter, UIImageRes.ui_text_align_center, textAlignCenterButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_textAlignRight, UIImageRes.ui_text_align_right, textAlignRightButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_textAlignEqual, UIImageRes.ui_text_align_justified, textAlignEqualButton_Click);

            contextMenuStrip.Items.Add("-");

            contextMenuStrip.Items.Add(RibbonRes.start_hide, UIImageRes.ui_eye_no, hideButton_Click);
            // Lock and key use menu-specific handlers. A ToolStripMenuItem with the default
            // CheckOnClick does not toggle itself, so those handlers invert the Checked value set
            // during Opening.
            contextMenuStrip.Items.Add(RibbonRes.start_lock, UIImageRes.ui_lock, lockMButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_rot, UIImageRes.ui_rotate, rotButton_Click);

            contextMenuStrip.Items.Add(RibbonRes.start_key, UIImageRes.ui_key, keyMButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_group, UIImageRes.ui_group, groupButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_ungroup, UIImageRes.ui_ungroup, ungroupButton_Click);

            contextMenuStrip.Items.Add(RibbonRes.start_width1, UIImageRes.ui_equalWidth1, equalWidthButton_Click);
            contextMenuStrip.Items.Add(RibbonRes.start_width2, UIImageRes.ui_equalWidth2, equalWidth2Button_Click);
        }

        /// <summary>
        /// Refreshes the context menu just before it shows. It fills the align and order submenus
        /// on first use, then sets each entry's Enabled and Checked state from the current
        /// selection, largely with the same rules as ResetRibbonButton.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Items 6 and 7 are the align and order parents added by InitMenu; the casts below
            // depend on both being ToolStripMenuItem.
            ToolStripItem align = contextMenuStrip.Items[6];
            ToolStripItem ctrlOrder = contextMenuStrip.Items[7];


            // Submenus are filled only while empty, so they are built on the first opening and
            // kept afterwards; filling them again would duplicate every entry.
            if (((ToolStripMenuItem)align).DropDownItems.Count.Equals(0))
            {
                //===對齊

                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_alignLeft, UIImageRes.ui_alignLeft, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_alignCenter, UIImageRes.ui_alignCenter, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_alignRight, UIImageRes.ui_alignRight, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_alignTop, UIImageRes.ui_alignTop, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_alignMiddle, UIImageRes.ui_alignMiddle, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_alignBottom, UIImageRes.ui_alignBottom, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add("-");
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_XEqual, UIImageRes.ui_align_x, MenuItem_Click);
                ((ToolStripMenuItem)align).DropDownItems.Add(RibbonRes.start_YEqual, UIImageRes.ui_align_y, MenuItem_Click);
            }

            //===CTRL ORDER

            if (((ToolStripMenuItem)ctrlOrder).DropDownItems.Count.Equals(0))
            {
                ((ToolStripMenuItem)ctrlOrder).DropDownItems.Add(RibbonRes.start_bringForward, UIImageRes.ui_bringForward, MenuItem_Click);
                ((ToolStripMenuItem)ctrlOrder).DropDownItems.Add(RibbonRes.start_bringToFront, UIImageRes.ui_bringFront, MenuItem_Click);
                ((ToolStripMenuItem)ctrlOrder).DropDownItems.Add(RibbonRes.start_sendToward, UIImageRes.ui_sendToward, MenuItem_Click);
                ((ToolStripMenuItem)ctrlOrder).DropDownItems.Add(RibbonRes.start_sendToBack, UIImageRes.ui_sendBack, MenuItem_Click);

                ((ToolStripMenuItem)ctrlOrder).DropDownItems[0].Visible = false; //for arrange函數只留下tofront跟toback的前後控制
                ((ToolStripMenuItem)ctrlOrder).DropDownItems[2].Visible = false; //for arrange函數只留下tofront跟toback的前後控制

            }



            // Reads the form, partner data, layout and child layout on every opening, so the
            // states reflect the selection at the moment of the right-click.
            MainFormNeoX form = MainFormNeoX.GetForm();
            PresetControl presetControl = form.GetPresetControl();
            LayoutControl itemControl = form.GetLayoutControl();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            neoXPartner.Layout layout = data.layoutManager.GetCurrentLayout();
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            neoXPartner.Preset preset = data.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            // Every Enabled value set below is either false or includes enableEdit, so without
            // edit permission all editing entries end up disabled.
            bool enableEdit = data.passwordManager.IsEnableEditAll();

            ToolStripMenuItem cloneM = (ToolStripMenuItem)contextMenuStrip.Items[0];
            ToolStripMenuItem cloneItemAndPresetM = (ToolStripMenuItem)contextMenuStrip.Items[1];
            ToolStripMenuItem copyM = (ToolStripMenuItem)contextMenuStrip.Items[2];
            ToolStripMenuItem cutM = (ToolStripMenuItem)contextMenuStrip.Items[3];
            ToolStripMenuItem pasteM = (ToolStripMenuItem)contextMenuStrip.Items[4];

            ToolStripMenuItem alignM = (ToolStripMenuItem)contextMenuStrip.Items[6];
            ToolStripMenuItem ctrlOrderM = (ToolStripMenuItem)contextMenuStrip.Items[7];

            ToolStripMenuItem textAlignLeftM = (ToolStripMenuItem)contextMenuStrip.Items[8];
            ToolStripMenuItem textAlignCenterM = (ToolStripMenuItem)contextMenuStrip.Items[9];
            ToolStripMenuItem textAlignRightM = (ToolStripMenuItem)contextMenuStrip.Items[10];
            ToolStripMenuItem textAlignEqualM = (ToolStripMenuItem)contextMenuStrip.Items[11];

            ToolStripMenuItem hideM = (ToolStripMenuItem)contextMenuStrip.Items[13];
            ToolStripMenuItem lockM = (ToolStripMenuItem)contextMenuStrip.Items[14];
            ToolStripMenuItem rotM = (ToolStripMenuItem)contextMenuStrip.Items[15];
            ToolStripMenuItem keyM = (ToolStripMenuItem)contextMenuStrip.Items[16];
            ToolStripMenuItem groupM = (ToolStripMenuItem)contextMenuStrip.Items[17];
            ToolStripMenuItem ungroupM = (ToolStripMenuItem)contextMenuStrip.Items[18];
            ToolStripMenuItem width1M = (ToolStripMenuItem)contextMenuStrip.Items[19];
            ToolStripMenuItem width2M = (ToolStripMenuItem)contextMenuStrip.Items[20];

            // Entries 7 and 8 of the align submenu are X-equal and Y-equal; entry 6 is the
            // separator.
            ToolStripItem Button_AlignXEqual = ((ToolStripMenuItem)align).DropDownItems[7];
            ToolStripItem Button_AlignYEqual = ((ToolStripMenuItem)align).DropDownItems[8];

            // Paste depends only on permission and on ClipboardData holding item data, not on the
            // selection.
            pasteM.Enabled = enableEdit && ClipboardData.HasItemPasteData();

            List<ItemGroup> slctGroups = childLayout.GetActivedGroups();
            // X-equal and Y-equal need at least three selected groups. For example, two groups
            // leave them disabled, while three enable them when editing is allowed.
            Button_AlignXEqual.Enabled = enableEdit && slctGroups.Count >= 3;
            Button_AlignYEqual.Enabled = enableEdit && slctGroups.Count >= 3;

            // Indexes 0-5 of the align submenu are the six plain align entries, which need only
            // one selected group.
            for (int i = 0; i < 6; i++)
            {
                ((ToolStripMenuItem)align).DropDownItems[i].Enabled = enableEdit && slctGroups.Count > 0;
            }

            // All four order entries follow the one-group rule; entries 0 and 2 stay hidden either
            // way.
            for (int i = 0; i < 4; i++)
            {
                ctrlOrderM.DropDownItems[i].Enabled = enableEdit && slctGroups.Count > 0;
            }

            // More than one group: each selection command follows enableEdit, including group and
            // the two width commands.
            if (slctGroups.Count > 1)
            {
                cloneM.Enabled = enableEdit;
                cloneItemAndPresetM.Enabled = enableEdit;
                copyM.Enabled = enableEdit;
                cutM.Enabled = enableEdit;
                alignM.Enabled = enableEdit;
                ctrlOrderM.Enabled = enableEdit;
                hideM.Enabled = enableEdit;
                lockM.Enabled = enableEdit;
                rotM.Enabled = enableEdit;
                groupM.Enabled = enableEdit;
                width1M.Enabled = enableEdit;
                width2M.Enabled = enableEdit;

                ungroupM.Enabled = enableEdit && childLayout.EnableUngroup();



                // Lock shows checked only when all selected groups are locked. block starts true
                // and any unlocked group clears it, so three groups with one unlocked give an
                // unchecked entry.
                bool block = true;
                slctGroups.ForEach(g =>
                {
                    if (g.isLock == false)
                    {
                        block = false;
                    }
                });
                lockM.Checked = block;

            }
            else if (slctGroups.Count == 1)
            {
                // Exactly one group: group and both width commands are disabled, and lock shows
                // that group's own isLock.
                cloneM.Enabled = enableEdit;
                cloneItemAndPresetM.Enabled = enableEdit;
                copyM.Enabled = enableEdit;
                cutM.Enabled = enableEdit;
                alignM.Enabled = enableEdit;
                ctrlOrderM.Enabled = enableEdit;
                hideM.Enabled = enableEdit;
                lockM.Enabled = enableEdit;
                rotM.Enabled = enableEdit;
                groupM.Enabled = false;
                width1M.Enabled = false;
                width2M.Enabled = false;

                ungroupM.Enabled = enableEdit && childLayout.EnableUngroup();

                lockM.Checked = slctGroups[0].isLock;
            }
            else
            {
                // No selected group: each selection command is disabled and lock is shown
                // unchecked.
                cloneM.Enabled = false;
                cloneItemAndPresetM.Enabled = false;
                copyM.Enabled = false;
                cutM.Enabled = false;
                alignM.Enabled = false;
                ctrlOrderM.Enabled = false;
                hideM.Enabled = false;
                lockM.Enabled = false;
                rotM.Enabled = false;
                groupM.Enabled = false;
                ungroupM.Enabled = false;
                width1M.Enabled = false;
                width2M.Enabled = false;

                lockM.Checked = false;
            }

            // Placed after the count branches so that it overrides them: on free-size or
            // free-barcode child layouts, group, ungroup and rotate stay disabled even with a
            // valid selection.
            if (childLayout.header.isFreeSize || childLayout.header.isFreeBarcode)
            {
                groupM.Enabled = false;
                ungroupM.Enabled = false;
                rotM.Enabled = false;
            }

            // The list from GetItemAlign drives the four text-align entries, which are enabled
            // whenever the list is non-empty and editing is allowed.
            List<HorAlign> slectItemAligns = form.method.layoutEdit.GetItemAlign();

            textAlignCenterM.Enabled = enableEdit && slectItemAligns.Count > 0;
            textAlignEqualM.Enabled = enableEdit && slectItemAligns.Count > 0;
            textAlignRightM.Enabled = enableEdit && slectItemAligns.Count > 0;
            textAlignLeftM.Enabled = enableEdit && slectItemAligns.Count > 0;

            // Only a single-entry list marks one alignment as checked. An empty list, a list with
            // several entries, or a value outside the four cases leaves all four unchecked.
            if (slectItemAligns.Count == 1)
            {
                switch (slectItemAligns[0])
                {
                    case HorAlign.Left:
                        textAlignLeftM.Checked = true;
                        textAlignRightM.Checked = false;
                        textAlignCenterM.Checked = false;
                        textAlignEqualM.Checked = false;
                        break;
                    case HorAlign.Right:
                        textAlignLeftM.Checked = false;
                        textAlignRightM.Checked = true;
                        textAlignCenterM.Checked = false;
                        textAlignEqualM.Checked = false;
                        break;
                    case HorAlign.Center:
                        textAlignLeftM.Checked = false;
                        textAlignRightM.Checked = false;
                        textAlignCenterM.Checked = true;
                        textAlignEqualM.Checked = false;
                        break;
                    case HorAlign.Equal:
                        textAlignLeftM.Checked = false;
                        textAlignRightM.Checked = false;
                        textAlignCenterM.Checked = false;
                        textAlignEqualM.Checked = true;
                        break;
                    default:
                        textAlignLeftM.Checked = false;
                        textAlignRightM.Checked = false;
                        textAlignCenterM.Checked = false;
                        textAlignEqualM.Checked = false;
                        break;
                }
            }
            else
            {
                textAlignLeftM.Checked = false;
                textAlignRightM.Checked = false;
                textAlignCenterM.Checked = false;
                textAlignEqualM.Checked = false;
            }


            //===========================

            List<LayoutItemBase> slctItems = childLayout.GetActiveItems();
            // The key entry works on items rather than groups. It is enabled only with exactly one
            // active item that is not formula-sourced, and checked when that item's id equals the
            // layout header's keyItem.
            if (slctItems.Count <= 0)
            {
                keyM.Checked = false;
                keyM.Enabled = false;
            }
            else if (slctItems.Count == 1)
            {
                keyM.Checked = (layout.header.keyItem == slctItems[0].itemBase.id);
                keyM.Enabled = (enableEdit && !slctItems[0].IsDataSourceFormula());
            }
            else
            {
                keyM.Checked = false;
                keyM.Enabled = false;
            }
        }

        /// <summary>
        /// Recomputes Enabled and Checked for every ribbon button from the current selection and
        /// edit permission. It is public and is also run by start_Load.
        /// </summary>
        public void ResetRibbonButton()
        {
            MainFormNeoX form = MainFormNeoX.GetForm();
            PresetControl presetControl = form.GetPresetControl();
            LayoutControl itemControl = form.GetLayoutControl();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            // Returns early when there is no partner data or no current layout, leaving every
            // button in its previous state.
            if (data == null) return;
            neoXPartner.Layout layout = data.layoutManager.GetCurrentLayout();
            if(layout == null) return;
            ChildLayout childLayout = layout.GetCurrentChildLayout();
            neoXPartner.Preset preset = data.GetPreset(layout.header.id);
            EncodeTransfer et = DataCenter.GetET();
            bool enableEdit = data.passwordManager.IsEnableEditAll();
            // Items 7 and 8 of the align drop-down button's menu are its X-equal and Y-equal
            // entries (6 is the separator), so both take the three-group rule below.
            ToolStripItem align = alignMenuButton.menu.Items[7];
            ToolStripItem ctrlOrder = alignMenuButton.menu.Items[8];
            pasteButton.Enabled = enableEdit && ClipboardData.HasItemPasteData();
            List<ItemGroup> slctGroups = childLayout.GetActivedGroups();
            align.Enabled = enableEdit && slctGroups.Count >= 3;
            ctrlOrder.Enabled = enableEdit && slctGroups.Count >= 3;


            // Same thresholds as the context menu: three groups for X/Y equal, and one group for
            // the six aligns and all four order buttons, the hidden ones included.
            alignXButton.Enabled = enableEdit && slctGroups.Count >= 3;
            alignYButton.Enabled = enableEdit && slctGroups.Count >= 3;
            alignLeftButton.Enabled = enableEdit && slctGroups.Count > 0;
            alignCenterButton.Enabled = enableEdit && slctGroups.Count > 0;
            alignRightButton.Enabled = enableEdit && slctGroups.Count > 0;
            alignTopButton.Enabled = enableEdit && slctGroups.Count > 0;
            alignMiddleButton.Enabled = enableEdit && slctGroups.Count > 0;
            alignBottomButton.Enabled = enableEdit && slctGroups.Count > 0;
            bringToFrontButton.Enabled = enableEdit && slctGroups.Count > 0;
            bringForwardButton.Enabled = enableEdit && slctGroups.Count > 0;
            sendToBackButton.Enabled = enableEdit && slctGroups.Count > 0;
            sendTowardButton.Enabled = enableEdit && slctGroups.Count > 0;

            // Several groups: all selection buttons follow enableEdit, and ungroup also needs
            // childLayout.EnableUngroup().
            if (slctGroups.Count > 1)
            {
                cloneButton.Enabled = enableEdit;
                cloneItemAndPresetbutton.Enabled = enableEdit;
                copyButton.Enabled = enableEdit;
                cutButton.Enabled = enableEdit;
                alignMenuButton.Enabled = enableEdit;
                ctrlOrderMenuButton.Enabled = enableEdit;
                hideButton.Enabled = enableEdit;
                lockButton.Enabled = enableEdit;
                rotButton.Enabled = enableEdit;
                groupButton.Enabled = enableEdit;
                ungroupButton.Enabled = enableEdit && childLayout.EnableUngroup();
                equalWidthButton.Enabled = enableEdit;
                equalWidth2Button.Enabled = enableEdit;

                // Lock is shown checked only if every selected group is locked; a single unlocked
                // group among any number of them clears it.
                bool block = true;
                slctGroups.ForEach(g =>
                {
                    if (g.isLock == false)
                    {
                        block = false;
                    }
                });
                lockButton.Checked = block;
            }
            else if (slctGroups.Count == 1)
            {
                cloneButton.Enabled = enableEdit;
                cloneItemAndPresetbutton.Enabled = enableEdit;
                copyButton.Enabled = enableEdit;
                cutButton.Enabled = enableEdit; 
                alignMenuButton.Enabled = enableEdit;
                ctrlOrderMenuButton.Enabled = enableEdit;
                hideButton.Enabled = enableEdit;
                lockButton.Enabled = enableEdit;
                rotButton.Enabled = enableEdit;
                groupButton.Enabled = false;
                ungroupButton.Enabled = enableEdit && childLayout.EnableUngroup();
                equalWidthButton.Enabled = false;
                equalWidth2Button.Enabled = false;

                lockButton.Checked = slctGroups[0].isLock;
            }
            else
            {
                // Nothing selected: all selection buttons are off and lock is unchecked. Paste
                // keeps its clipboard-based state set above.
                cloneButton.Enabled = false;
                cloneItemAndPresetbutton.Enabled = false;
                copyButton.Enabled = false;
                cutButton.Enabled = false; 
                alignMenuButton.Enabled = false;
                ctrlOrderMenuButton.Enabled = false;
                hideButton.Enabled = false;
                lockButton.Enabled = false;
                rotButton.Enabled = false;
                groupButton.Enabled = false;
                ungroupButton.Enabled = false;
                equalWidthButton.Enabled = false;
                equalWidth2Button.Enabled = false;

                lockButton.Checked = false;
            }

            // Same text-align rules as the context menu: the buttons are enabled for a non-empty
            // list, and one is checked only for a single-entry list.
            List<HorAlign> slectItemAligns = form.method.layoutEdit.GetItemAlign();

            textAlignCenterButton.Enabled = enableEdit && slectItemAligns.Count > 0;
            textAlignEqualButton.Enabled = enableEdit && slectItemAligns.Count > 0;
            textAlignRightButton.Enabled = enableEdit && slectItemAligns.Count > 0;
            textAlignLeftButton.Enabled = enableEdit && slectItemAligns.Count > 0;

            if (slectItemAligns.Count == 1)
            {
                switch (slectItemAligns[0])
                {
                    case HorAlign.Left:
                        textAlignCenterButton.Checked = false;
                        textAlignEqualButton.Checked = false;
                        textAlignRightButton.Checked = false;
                        textAlignLeftButton.Checked = true;
                        break;
                    case HorAlign.Right:
                        textAlignCenterButton.Checked = false;
                        textAlignEqualButton.Checked = false;
                        textAlignRightButton.Checked = true;
                        textAlignLeftButton.Checked = false;
                        break;
                    case HorAlign.Center:
                        textAlignCenterButton.Checked = true;
                        textAlignEqualButton.Checked = false;
                        textAlignRightButton.Checked = false;
                        textAlignLeftButton.Checked = false;
                        break;
                    case HorAlign.Equal:
                        textAlignCenterButton.Checked = false;
                        textAlignEqualButton.Checked = true;
                        textAlignRightButton.Checked = false;
                        textAlignLeftButton.Checked = false;
                        break;
                    default:
                        textAlignCenterButton.Checked = false;
                        textAlignEqualButton.Checked = false;
                        textAlignRightButton.Checked = false;
                        textAlignLeftButton.Checked = false;
                        break;
                }
            }
            else
            {
                textAlignCenterButton.Checked = false;
                textAlignEqualButton.Checked = false;
                textAlignRightButton.Checked = false;
                textAlignLeftButton.Checked = false;
            }


            //===========================

            List<LayoutItemBase> slctItems = childLayout.GetActiveItems();
            // Unlike the context menu entry, keyButton's Enabled state also requires
            // layout.EnableMultiChildLayoutKeyItem(); the Checked rule is the same.
            if (slctItems.Count <= 0)
            {
                keyButton.Checked = false;
                keyButton.Enabled = false;
            }
            else if (slctItems.Count == 1)
            {
                keyButton.Checked = (layout.header.keyItem == slctItems[0].itemBase.id);
                keyButton.Enabled = (enableEdit &&
                                    !slctItems[0].IsDataSourceFormula() &&
                                    layout.EnableMultiChildLayoutKeyItem());
            }
            else
            {
                keyButton.Checked = false;
                keyButton.Enabled = false;
            }

            // Runs last so that it overrides the selection branches above on free-size or
            // free-barcode child layouts.
            if(childLayout.header.isFreeSize || childLayout.header.isFreeBarcode)
            {
                groupButton.Enabled = false;
                ungroupButton.Enabled = false;
                rotButton.Enabled = false;
            }
        }

        /// <summary>
        /// Places every button in one row at Top 3, chaining each group left to right by setting
        /// Left to the previous control's Right, with a 2-pixel group box divider and a 3-pixel gap
        /// between groups. Under each group a new Panel, 3 pixels high and in that group's colour
        /// from PartnerRibbon.buttonGroupColors[0..4], is added as an underline, so the array needs
        /// at least five entries. Each call adds five more strips without removing earlier ones;
        /// Init is the only caller here.
        /// </summary>
        private void ResetLoc()
        {
            //佈局:
            //=============================================================

            cloneButton.Top = 3;
            cloneButton.Left = 3;
            cloneItemAndPresetbutton.Top = 3;
            // With 36-pixel buttons the first group runs: clone 3-39, clone with preset 39-75,
            // copy 75-111, cut 111-147 and paste 147-183.
            cloneItemAndPresetbutton.Left = cloneButton.Right;
            copyButton.Top = 3;
            copyButton.Left = cloneItemAndPresetbutton.Right;
            cutButton.Top = 3;
            cutButton.Left = copyButton.Right;
            pasteButton.Top = 3;
            pasteButton.Left = cutButton.Right;


            Panel group = new Panel();
            group.BackColor = PartnerRibbon.buttonGroupColors[0];
            group.Height = 3;
            // The underline spans the group: 183 - 3 = 180 pixels wide, at Top 3 + 36 + 3 = 42,
            // which keeps it 3 pixels below the buttons and inside panel1's 58-pixel height.
            group.Width = pasteButton.Right - cloneButton.Left;
            group.Top = pasteButton.Bottom + 3;
            group.Left = cloneButton.Left;
            panel1.Controls.Add(group);

            //========================================

            groupBox2.Top = 0;
            // The divider sits at 186 and is two pixels wide, so the next group starts at 188 + 3
            // = 191.
            groupBox2.Left = pasteButton.Right + 3;

            alignMenuButton.Top = 3;
            alignMenuButton.Left = groupBox2.Right + 3;
            // The align drop-down button takes the same spot as alignLeftButton but is hidden, so
            // the individual align buttons are what show.
            alignMenuButton.Visible = false;

            alignLeftButton.Top = 3;
            alignLeftButton.Left = groupBox2.Right + 3;

            alignCenterButton.Top = 3;
            alignCenterButton.Left = alignLeftButton.Right;

            alignRightButton.Top = 3;
            alignRightButton.Left = alignCenterButton.Right;

            alignTopButton.Top = 3;
            alignTopButton.Left = alignRightButton.Right;

            alignMiddleButton.Top = 3;
            alignMiddleButton.Left = alignTopButton.Right;

            alignBottomButton.Top = 3;
            alignBottomButton.Left = alignMiddleButton.Right;

            alignXButton.Top = 3;
            alignXButton.Left = alignBottomButton.Right;

            alignYButton.Top = 3;
            // The eight align buttons end at 191 + 8 × 36 = 479, giving a 288-pixel underline.
            alignYButton.Left = alignXButton.Right;


            group = new Panel();
            group.BackColor = PartnerRibbon.buttonGroupColors[1];
            group.Height = 3;
            group.Width = alignYButton.Right - alignLeftButton.Left;
            group.Top = alignYButton.Bottom + 3;
            group.Left = alignLeftButton.Left;
            panel1.Controls.Add(group);

            //=====================

            groupBox3.Top = 0;
            groupBox3.Left = alignYButton.Right + 3;

            ctrlOrderMenuButton.Top = 3;
            // Chained to the hidden align menu button and hidden too; the visible order buttons
            // start after groupBox3 instead.
            ctrlOrderMenuButton.Left = alignMenuButton.Right;
            ctrlOrderMenuButton.Visible = false;

            bringToFrontButton.Top = 3;
            // Bring to front sits at 487-523 and send to back at 523-559; the hidden bringForward
            // and sendToward buttons are never positioned.
            bringToFrontButton.Left = groupBox3.Right + 3;

            sendToBackButton.Top = 3;
            sendToBackButton.Left = bringToFrontButton.Right;

            group = new Panel();
            group.BackColor = PartnerRibbon.buttonGroupColors[2];
            group.Height = 3;
            group.Width = sendToBackButton.Right - bringToFrontButton.Left;
            group.Top = sendToBackButton.Bottom + 3;
            group.Left = bringToFrontButton.Left;
            panel1.Controls.Add(group);
            //======================
            groupBox5.Top = 0;
            groupBox5.Left = sendToBackButton.Right + 3;

            textAlignLeftButton.Top = 3;
            // Text-align buttons start after the divider at 567 and end at 711.
            textAlignLeftButton.Left = groupBox5.Right + 3;

            textAlignCenterButton.Top = 3;
            textAlignCenterButton.Left = textAlignLeftButton.Right;

            textAlignRightButton.Top = 3;
            textAlignRightButton.Left = textAlignCenterButton.Right;

            textAlignEqualButton.Top = 3;
            textAlignEqualButton.Left = textAlignRightButton.Right;

            group = new Panel();
            group.BackColor = PartnerRibbon.buttonGroupColors[3];
            group.Height = 3;
            group.Width = textAlignEqualButton.Right - textAlignLeftButton.Left;
            group.Top = textAlignEqualButton.Bottom + 3;
            group.Left = textAlignLeftButton.Left;
            panel1.Controls.Add(group);
            //======================
            groupBox8.Top = 0;
            groupBox8.Left = textAlignEqualButton.Right + 3;

            hideButton.Top = 3;
            // The last group starts at 719 and its eight buttons reach 1007, wider than panel1's
            // designer width of 759. panel1 is anchored left and right, so it widens along with
            // the control.
            hideButton.Left = groupBox8.Right + 3;

            lockButton.Top = 3;
            lockButton.Left = hideButton.Right;

            rotButton.Top = 3;
            rotButton.Left = lockButton.Right;

            keyButton.Top = 3;
            keyButton.Left = rotButton.Right;

            groupButton.Top = 3;
            groupButton.Left = keyButton.Right;

            ungroupButton.Top = 3;
            ungroupButton.Left = groupButton.Right;

            equalWidthButton.Top = 3;
            equalWidthButton.Left = ungroupButton.Right;

            equalWidth2Button.Top = 3;
            equalWidth2Button.Left = equalWidthButton.Right;

            group = new Panel();
            group.BackColor = PartnerRibbon.buttonGroupColors[4];
            group.Height = 3;
            group.Width = equalWidth2Button.Right - hideButton.Left;
            group.Top = equalWidth2Button.Bottom + 3;
            group.Left = hideButton.Left;
            panel1.Controls.Add(group);
        }

        /// <summary>
        /// Shared click handler for every align and order entry, in both the menu buttons' menus
        /// and the context submenus. It finds the command by the clicked item's Text in menuMethods
        /// and does nothing when the sender is not a ToolStripMenuItem or the text has no key.
        /// </summary>
        private void MenuItem_Click(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            if (item == null) return;

            string text = item.Text;
            // For example, an entry added with RibbonRes.start_alignLeft as its text matches that
            // key and runs AlignLeft.
            if (menuMethods.ContainsKey(text))
            {
                menuMethods[text]();
            }
        }

        /// <summary>
        /// Each command method first calls ResetFreeSizeAndFreeBarcodeEdit(true) on the main form
        /// and then runs the matching layoutEdit operation, so ribbon buttons and menu entries
        /// share one path per command.
        /// </summary>
        private void AlignLeft()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.AlignLeft();
        }

        private void AlignRight()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.AlignRight();
        }

        private void AlignCenter()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.AlignCenter();
        }

        private void AlignTop()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.AlignTop();
        }

        private void AlignBottom()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.AlignBottom();
        }

        private void AlignMiddle()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.AlignMiddle();
        }

        private void XEqual()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.XEqual();
        }

        private void YEqual()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.YEqual();
        }

        private void BringToFront()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.BringToFront();
        }

        /// <summary>
        /// Bring forward and send toward use the same pattern, though their buttons and context
        /// submenu entries are hidden.
        /// </summary>
        private void BringForward()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.BringForward();
        }

        private void SendToBack()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.SendToBack();
        }

        private void SendToward()
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.SendToward();
        }

        /// <summary>
        /// Clipboard handlers are also wired to context menu entries in InitMenu, so sender may be
        /// a ToolStripMenuItem; they set the ribbon button's nextFocusControl either way.
        /// </summary>
        private void cloneButton_Click(object sender, EventArgs e)
        {
            cloneButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.CloneItems();
        }
        private void cloneItemAndPresetbutton_Click(object sender, EventArgs e)
        {
            cloneItemAndPresetbutton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.CloneItemsAndPresets();
        }
        private void copyButton_Click(object sender, EventArgs e)
        {
            copyButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.CopyItems();
        }

        private void cutButton_Click(object sender, EventArgs e)
        {
            cutButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.CutItems();
        }

        private void pasteButton_Click(object sender, EventArgs e)
        {
            pasteButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.PasteItems();
        }

        /// <summary>
        /// Each text-align handler applies one HorAlign value to the selection. Checked marks are
        /// not changed here; ResetRibbonButton or the next menu Opening recomputes them.
        /// </summary>
        private void textAlignLeftButton_Click(object sender, EventArgs e)
        {
            textAlignLeftButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.SetItemAlign(HorAlign.Left);
        }

        private void textAlignCenterButton_Click(object sender, EventArgs e)
        {
            textAlignCenterButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.SetItemAlign(HorAlign.Center);
        }

        private void textAlignRightButton_Click(object sender, EventArgs e)
        {
            textAlignRightButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.SetItemAlign(HorAlign.Right);
        }

        private void textAlignEqualButton_Click(object sender, EventArgs e)
        {
            textAlignEqualButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.SetItemAlign(HorAlign.Equal);
        }

        private void hideButton_Click(object sender, EventArgs e)
        {
            hideButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            // ShowItems(false, null) is the hide command; this handler offers only that direction.
            MainFormNeoX.GetForm().method.layoutEdit.ShowItems(false, null);
        }

        /// <summary>
        /// Passes lockButton.Checked as it stands when this handler runs; ResetRibbonButton sets
        /// that value checked only when all selected groups are locked.
        /// </summary>
        private void lockButton_Click(object sender, EventArgs e)
        {
            lockButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.Lock(lockButton.Checked);
        }

        /// <summary>
        /// Inverts the lock entry's Checked value from the last Opening. If every selected group
        /// was locked, the entry is checked and Lock(false) is requested; otherwise Lock(true).
        /// Index 14 must stay the lock entry in InitMenu.
        /// </summary>
        private void lockMButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            ToolStripMenuItem lockM = (ToolStripMenuItem)contextMenuStrip.Items[14];
            MainFormNeoX.GetForm().method.layoutEdit.Lock(!lockM.Checked);
        }

        /// <summary>
        /// Rotate, group and ungroup do not call ResetFreeSizeAndFreeBarcodeEdit, unlike the other
        /// commands, and their buttons are disabled on free-size or free-barcode child layouts.
        /// </summary>
        private void rotButton_Click(object sender, EventArgs e)
        {
            rotButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().method.layoutEdit.RotateNext();
        }

        private void keyButton_Click(object sender, EventArgs e)
        {
            keyButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            // Passes keyButton.Checked as it stands when this handler runs, in the same way as
            // lockButton_Click.
            MainFormNeoX.GetForm().method.layoutEdit.SetKey(keyButton.Checked);
        }

        /// <summary>
        /// Same inversion as lockMButton_Click: a checked key entry (the single active item is
        /// already the layout's key) requests SetKey(false), otherwise SetKey(true). Index 16 must
        /// stay the key entry.
        /// </summary>
        private void keyMButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            ToolStripMenuItem keyM = (ToolStripMenuItem)contextMenuStrip.Items[16];
            MainFormNeoX.GetForm().method.layoutEdit.SetKey(!keyM.Checked);
        }

        private void groupButton_Click(object sender, EventArgs e)
        {
            groupButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().method.layoutEdit.Group();
        }

        private void ungroupButton_Click(object sender, EventArgs e)
        {
            ungroupButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().method.layoutEdit.UnGroup();
        }

        private void equalWidthButton_Click(object sender, EventArgs e)
        {
            equalWidthButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.EqualWidth1();
        }
        private void equalWidth2Button_Click(object sender, EventArgs e)
        {
            equalWidth2Button.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);
            MainFormNeoX.GetForm().method.layoutEdit.EqualWidth2();
        }

        /// <summary>
        /// Applies a UI setting in this order: colours on the control itself, tool-button styling
        /// on every plain button (hidden ones included), check-button styling on the six check
        /// buttons, then the two menu buttons, the context menu and the font. It does not
        /// reposition anything.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetToolsButtonAppearance(cloneButton);
            setting.SetToolsButtonAppearance(cloneItemAndPresetbutton);
            setting.SetToolsButtonAppearance(cutButton);
            setting.SetToolsButtonAppearance(copyButton);
            setting.SetToolsButtonAppearance(pasteButton);
            setting.SetToolsButtonAppearance(hideButton);
            setting.SetToolsButtonAppearance(rotButton);
            setting.SetToolsButtonAppearance(equalWidthButton);
            setting.SetToolsButtonAppearance(equalWidth2Button);
            setting.SetToolsButtonAppearance(groupButton);
            setting.SetToolsButtonAppearance(ungroupButton);

            setting.SetToolsButtonAppearance(alignLeftButton);
            setting.SetToolsButtonAppearance(alignRightButton);
            setting.SetToolsButtonAppearance(alignCenterButton);
            setting.SetToolsButtonAppearance(alignTopButton);
            setting.SetToolsButtonAppearance(alignBottomButton);
            setting.SetToolsButtonAppearance(alignMiddleButton);
            setting.SetToolsButtonAppearance(alignXButton);
            setting.SetToolsButtonAppearance(alignYButton);
            setting.SetToolsButtonAppearance(bringForwardButton);
            setting.SetToolsButtonAppearance(bringToFrontButton);
            setting.SetToolsButtonAppearance(sendTowardButton);
            setting.SetToolsButtonAppearance(sendToBackButton);

            setting.SetCheckButton(textAlignLeftButton);
            setting.SetCheckButton(textAlignCenterButton);
            setting.SetCheckButton(textAlignRightButton);
            setting.SetCheckButton(textAlignEqualButton);
            setting.SetCheckButton(lockButton);
            setting.SetCheckButton(keyButton);

            alignMenuButton.ResetUI(setting);
            ctrlOrderMenuButton.ResetUI(setting);
            setting.SetContexStripMenu(contextMenuStrip);
            setting.SetFont(this);
        }

        /// <summary>
        /// Returns the context menu; showing it raises contextMenuStrip_Opening, which refreshes
        /// the entries first.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip;
        }
    }
}
