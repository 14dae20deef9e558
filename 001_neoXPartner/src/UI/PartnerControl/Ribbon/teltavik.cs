/*
 * Ribbon group of six icon buttons in a row, with a matching right-click menu. AddButton builds
 * five of them in code, and the sixth is a designer-made menu button with three image entries;
 * Init fills them all, places them with ResetLoc and styles them with ResetUI. On Load,
 * ResetRibbonButton disables every button, and each context menu entry is also created disabled.
 * The control registers itself with UIAPPSettingManager and hands out its context menu through
 * GetMenu.
 */
using System.Windows.Forms;
using neoXPartner.UI;

namespace neoXPartner.UI.PartnerControl.Ribbon
{

    public partial class teltavik : UserControl, IUIAppColorSet ,IShowMenuRibbonButton
    {
        /// <summary>
        /// Created in Init rather than by the designer, and null until then, so ResetLoc, ResetUI
        /// and ResetRibbonButton need Init to have run.
        /// </summary>
        private PartnerToolsButton productIdButton = null;
        private PartnerToolsButton contrlFontButton = null;
        private PartnerToolsButton fa4LogButton = null;
        private PartnerToolsButton groupIDButton = null;
        private PartnerToolsButton popintNetzXButton = null;

        public teltavik()
        {
            this.SetStyle(ControlStyles.ResizeRedraw |
              ControlStyles.AllPaintingInWmPaint |
              ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Must follow InitializeComponent, which creates the teltavikImageMenuListButton and
            // contextMenuStrip1 that Init configures.
            Init();

            UIAPPSettingManager.AddControl(this);
        }
        /// <summary>
        /// Makes a 36 by 36 button with the given tooltip and adds it to Controls; ResetLoc sets
        /// its position later.
        /// </summary>
        private PartnerToolsButton AddButton(string toolTipText)
        {
            PartnerToolsButton button = new PartnerToolsButton();
            button.Width = 36;
            button.Height = 36;
            button.toolTipText = toolTipText;
            this.Controls.Add(button);
            return button;
        }
        private void Init()
        {
            productIdButton = AddButton(RibbonRes.teltavik_productId);
            productIdButton.Image = UIImageRes.ui_fa4_data;
            productIdButton.enableImage = UIImageRes.ui_fa4_data;
            productIdButton.disableImage = UIImageRes.ui_fa4_data_dis;

            contrlFontButton = AddButton(RibbonRes.teltavik_font);
            contrlFontButton.Image = UIImageRes.ui_fa4_font;
            contrlFontButton.enableImage = UIImageRes.ui_fa4_font;
            contrlFontButton.disableImage = UIImageRes.ui_fa4_font_dis;

            fa4LogButton = AddButton(RibbonRes.teltavik_log);
            fa4LogButton.Image = UIImageRes.ui_fa4_log;
            fa4LogButton.enableImage = UIImageRes.ui_fa4_log;
            fa4LogButton.disableImage = UIImageRes.ui_fa4_log_dis;

            groupIDButton = AddButton(RibbonRes.teltavik_group);
            groupIDButton.Image = UIImageRes.ui_fa4_setting;
            groupIDButton.enableImage = UIImageRes.ui_fa4_setting;
            groupIDButton.disableImage = UIImageRes.ui_fa4_setting_dis;


            popintNetzXButton = AddButton(RibbonRes.teltavik_popingNetzX);
            popintNetzXButton.Image = UIImageRes.ui_fa4_coin;
            popintNetzXButton.enableImage = UIImageRes.ui_fa4_coin;
            popintNetzXButton.disableImage = UIImageRes.ui_fa4_coin_dis;


            // Sized like the other buttons so that ResetLoc's spacing and underline width come out
            // even.
            teltavikImageMenuListButton.Width = 36;
            teltavikImageMenuListButton.Height = 36;
            teltavikImageMenuListButton.mainButton.Image = UIImageRes.ui_fa4_image;
            teltavikImageMenuListButton.mainButton.enableImage = UIImageRes.ui_fa4_image;
            teltavikImageMenuListButton.mainButton.disableImage = UIImageRes.ui_fa4_image_dis;
            teltavikImageMenuListButton.mainButton.TextImageRelation = TextImageRelation.ImageAboveText;
            teltavikImageMenuListButton.mainButton.Text = "";
            teltavikImageMenuListButton.mainButton.toolTipText = RibbonRes.teltavik_imageManager;

            // Cleared first so the drop-down holds exactly these three image entries.
            teltavikImageMenuListButton.menu.Items.Clear();
            teltavikImageMenuListButton.menu.Items.Add(RibbonRes.teltavik_image_mark);
            teltavikImageMenuListButton.menu.Items.Add(RibbonRes.teltavik_image_image);
            teltavikImageMenuListButton.menu.Items.Add(RibbonRes.teltavik_image_pop);


            // Order matters: ResetLoc reads the Right of each button set up above, and ResetUI
            // styles buttons that must already exist.
            InitMenu();
            ResetLoc();
            ResetUI(UIAPPSettingManager.Setting);
        }
        private void InitMenu()
        {
            contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuStrip1_Opening);

            contextMenuStrip1.Items.Clear();
            contextMenuStrip1.Items.Add(RibbonRes.teltavik_productId, UIImageRes.ui_fa4_data);
            // Count - 1 is the item just added, so each entry is disabled as soon as it is
            // created; the six entries follow the buttons' order.
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Enabled = false;
            contextMenuStrip1.Items.Add(RibbonRes.teltavik_font, UIImageRes.ui_fa4_font);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Enabled = false;
            contextMenuStrip1.Items.Add(RibbonRes.teltavik_log, UIImageRes.ui_fa4_log);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Enabled = false;
            contextMenuStrip1.Items.Add(RibbonRes.teltavik_group, UIImageRes.ui_fa4_setting);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Enabled = false;
            contextMenuStrip1.Items.Add(RibbonRes.teltavik_popingNetzX, UIImageRes.ui_fa4_coin);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Enabled = false;

            contextMenuStrip1.Items.Add(RibbonRes.teltavik_imageManager, UIImageRes.ui_fa4_image);
            contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1].Enabled = false;
        }
        private void ContextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // InitMenu adds the image manager entry last, so the last item is taken; the cast
            // holds because a ContextMenuStrip makes ToolStripMenuItem entries from Add(string,
            // Image). The submenu is filled only while it is empty, so opening the menu again adds
            // no duplicates.
            ToolStripMenuItem m = (ToolStripMenuItem)contextMenuStrip1.Items[contextMenuStrip1.Items.Count - 1];
            if (m.DropDownItems.Count <= 0)
            {
                m.DropDownItems.Add(RibbonRes.teltavik_image_mark);
                m.DropDownItems.Add(RibbonRes.teltavik_image_image);
                m.DropDownItems.Add(RibbonRes.teltavik_image_pop);
            }
        }
        /// <summary>
        /// Handles Load as wired in the designer, so the buttons start out disabled.
        /// </summary>
        private void fa4_Load(object sender, System.EventArgs e)
        {
            ResetRibbonButton();
        }


        public void ResetRibbonButton()
        {
            productIdButton.Enabled = false;
            fa4LogButton.Enabled = false;
            groupIDButton.Enabled = false;
            popintNetzXButton.Enabled = false;
            teltavikImageMenuListButton.Enabled = false;
            contrlFontButton.Enabled = false;
        }

        private void ResetLoc()
        {
            // Chains the buttons left to right with 36-pixel widths: the left edges are 3, 39, 75,
            // 111, 147 and 183, and the image menu button ends at 219, replacing its designer
            // location.
            productIdButton.Top = 3;
            productIdButton.Left = 3;
            contrlFontButton.Top = 3;
            contrlFontButton.Left = productIdButton.Right;
            fa4LogButton.Top = 3;
            fa4LogButton.Left = contrlFontButton.Right;
            groupIDButton.Top = 3;
            groupIDButton.Left = fa4LogButton.Right;
            popintNetzXButton.Top = 3;
            popintNetzXButton.Left = groupIDButton.Right;
            teltavikImageMenuListButton.Top = 3;
            teltavikImageMenuListButton.Left = popintNetzXButton.Right;

            // The underline spans the whole row, with width 219 - 3 = 216 and top 3 + 36 + 3 = 42.
            // No field keeps it, and each call adds a new panel.
            Panel p = new Panel();
            p.BackColor = PartnerRibbon.buttonGroupColors[0];
            p.Height = 3;
            p.Width = teltavikImageMenuListButton.Right - productIdButton.Left;
            p.Top = teltavikImageMenuListButton.Bottom + 3;
            p.Left = productIdButton.Left;
            this.Controls.Add(p);
        }


        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetToolsButtonAppearance(productIdButton);
            setting.SetToolsButtonAppearance(contrlFontButton);
            setting.SetToolsButtonAppearance(fa4LogButton);
            setting.SetToolsButtonAppearance(groupIDButton);
            setting.SetToolsButtonAppearance(popintNetzXButton);
            // Styled through its own ResetUI rather than SetToolsButtonAppearance.
            teltavikImageMenuListButton.ResetUI(setting);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        /// <summary>
        /// Returns the context menu whose entries mirror the buttons, all created disabled.
        /// </summary>
        public ContextMenuStrip GetMenu()
        {
            return contextMenuStrip1;
        }
    }
}
