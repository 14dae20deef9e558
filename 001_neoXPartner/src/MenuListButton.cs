/*
 * Builds a split button: a main button fills the control and a narrow arrow button docked on the
 * right drops down a context menu. Entries in the text/image list are looked up by exact text to
 * get their normal or disabled image, or null when none match. ResetUI applies one appearance
 * setting to both buttons and the menu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public class MenuListButton : UserControl, IUIAppColorSet
    {
        private PartnerToolsButton listButton;
        private ContextMenuStrip contextMenuStrip1;
        private PartnerToolsButton button;

        public PartnerToolsButton mainButton
        {
            get { return button; }
        }

        public ContextMenuStrip menu
        {
            get { return contextMenuStrip1; }
        }

        public List<TextImageAddItem> list = new List<TextImageAddItem>();

        private IContainer components = null;

        public MenuListButton()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            // Must run after InitializeComponent, because listButton only exists once that method
            // has created it.
            listButton.disableImage = UIImageRes.ui_arraw_menu_dis;
            listButton.enableImage = UIImageRes.ui_arraw_menu;
            contextMenuStrip1.Tag = this;
        }

        public Image GetImage(string text)
        {
            // Linear scan: with duplicate texts the first entry wins, and an empty list gives
            // null.
            foreach (TextImageAddItem t in list)
            {
                if (t.text == text) return t.image; 
            }
            return null;
        }

        public Image GetDisableImage(string text)
        {
            foreach (TextImageAddItem t in list)
            {
                if (t.text == text) return t.disableImage;
            }
            return null;
        }

        private void listButton_Click(object sender, EventArgs e)
        {
            // The offsets are relative to listButton, so the menu opens just under its bottom-left
            // corner.
            contextMenuStrip1.Show(listButton, 0, listButton.Height);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetToolsButtonAppearance(this.mainButton);
            setting.SetToolsButtonAppearance(this.listButton);
            setting.SetContexStripMenu(this.menu);
        }

        protected override void Dispose(bool disposing)
        {
            // The context menu was created with this container, so disposing the container
            // disposes the menu as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.contextMenuStrip1 = new ContextMenuStrip(this.components);
            this.button = new PartnerToolsButton();
            this.listButton = new PartnerToolsButton();
            this.SuspendLayout();
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new Size(61, 4);
            // 
            // button
            // 
            this.button.BackgroundImageLayout = ImageLayout.Zoom;
            this.button.Dock = DockStyle.Fill;
            this.button.FlatAppearance.BorderSize = 0;
            this.button.FlatStyle = FlatStyle.Flat;
            this.button.Location = new Point(0, 0);
            this.button.Name = "button";
            this.button.Size = new Size(133, 150);
            this.button.TabIndex = 2;
            this.button.Text = "button1";
            this.button.UseVisualStyleBackColor = true;
            // 
            // listButton
            // 
            this.listButton.BackgroundImageLayout = ImageLayout.Zoom;
            this.listButton.Dock = DockStyle.Right;
            this.listButton.FlatAppearance.BorderSize = 0;
            this.listButton.FlatStyle = FlatStyle.Flat;
            this.listButton.Image = UIImageRes.ui_arraw_menu;
            this.listButton.Location = new Point(133, 0);
            this.listButton.Name = "listButton";
            this.listButton.Size = new Size(17, 150);
            this.listButton.TabIndex = 1;
            this.listButton.UseVisualStyleBackColor = true;
            this.listButton.Click += new EventHandler(this.listButton_Click);
            // 
            // MenuListButton
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.button);
            this.Controls.Add(this.listButton);
            this.Name = "MenuListButton";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// Holds one entry's text with its normal and disabled images, which MenuListButton's lookups
    /// match by text.
    /// </summary>
    public class TextImageAddItem
    {
        public string text = "";
        public Image image = null;
        public Image disableImage = null;

        public TextImageAddItem(string text, Image image, Image disableImage)
        {
            this.text = text;
            this.image = image;
            this.disableImage = disableImage;
        }
    }
}
