/*
 * Wraps one flat PartnerToolsButton that fills the control and opens a context menu below itself
 * when clicked; callers fill the menu through the menu property and style both parts through
 * ResetUI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    /// <summary>
    /// Ribbon button that opens its menu: a click on mainButton shows menu right below it. Unlike
    /// MenuListButton there is no separate arrow, and the main image stays fixed.
    /// </summary>
    public class MenuButton : UserControl, IUIAppColorSet
    {
        private PartnerToolsButton button;
        private ContextMenuStrip contextMenuStrip1;
        /// <summary>
        /// Owns contextMenuStrip1, so Dispose releases the menu along with the control.
        /// </summary>
        private IContainer components = null;

        public List<TextImageAddItem> list = new List<TextImageAddItem>();

        public PartnerToolsButton mainButton
        {
            get { return button; }
        }

        public ContextMenuStrip menu
        {
            get { return contextMenuStrip1; }
        }

        public MenuButton()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            components = new Container();
            contextMenuStrip1 = new ContextMenuStrip(components);
            contextMenuStrip1.Name = "contextMenuStrip1";
            // Tag points back at this control, so code holding only the strip can reach its owner.
            contextMenuStrip1.Tag = this;
            button = new PartnerToolsButton();
            button.Name = "button";
            button.Dock = DockStyle.Fill;
            button.FlatStyle = FlatStyle.Flat;
            button.FlatAppearance.BorderSize = 0;
            button.BackgroundImageLayout = ImageLayout.Zoom;
            button.UseVisualStyleBackColor = true;
            button.Click += new EventHandler(button_Click);
            Controls.Add(button);
            Name = "MenuButton";
            Size = new Size(36, 36);
        }

        private void button_Click(object sender, EventArgs e)
        {
            // The offset (0, Height) in button coordinates puts the menu's top left corner at the
            // button's lower left corner.
            contextMenuStrip1.Show(button, 0, button.Height);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // The setting object styles both the button and the menu.
            setting.SetToolsButtonAppearance(mainButton);
            setting.SetContexStripMenu(menu);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
