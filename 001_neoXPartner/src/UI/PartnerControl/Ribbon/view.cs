/*
 * Builds the ribbon page for view options. Two check buttons toggle a layout-only or preset-only
 * view, a third toggles the label grid, a menu button picks the grid pitch, and a tool button
 * opens the view settings dialog. The same actions are mirrored in contextMenuStrip1, which
 * PartnerTab shows through GetMenu when this page's head asks for a menu. State lives in the
 * static MainViewStyleSetting, MainUISetting and UIColorSetting classes; each handler changes it,
 * writes it, then asks the main form to redraw, while ResetRibbonButton and the menu's Opening
 * handler read it back into check and enabled states.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Ribbon
{
    /// <summary>
    /// Ribbon tab "表示": layout only / preset only view of plain layouts, the label grid and its
    /// pitch, and the view setting dialog.
    /// </summary>
    public class view : UserControl, IUIAppColorSet, IShowMenuRibbonButton
    {
        /// <summary>
        /// Grid pitches offered in the grid menu, in millimetres. Each item's Tag holds its float,
        /// and the check mark compares it with MainUISetting.layoutGridWidth using ==, so a stored
        /// pitch that is not in this list leaves no item checked.
        /// </summary>
        private static readonly float[] gridWidths = { 0.5f, 1f, 2f, 5f, 10f };

        private IContainer components = new Container();
        private ContextMenuStrip contextMenuStrip1;
        private PartnerCheckButton layoutButton;
        private PartnerCheckButton presetButton;
        private PartnerCheckButton gridButton;
        private MenuButton gridSettingMenuButton;
        private PartnerToolsButton settingButton;

        public view()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            contextMenuStrip1 = new ContextMenuStrip(components);
            contextMenuStrip1.Opening += contextMenuStrip1_Opening;
            Name = "view";
            Size = new Size(1207, 85);
            // Init builds the controls and applies colors at once; the check and enabled states
            // are first set at Load.
            Init();
            Load += (s, e) => ResetRibbonButton();
            UIAPPSettingManager.AddControl(this);
        }

        /// <summary>
        /// Creates a 36 px check button at top 3 with its enabled and disabled images; its Left is
        /// set later in Init.
        /// </summary>
        private PartnerCheckButton AddCheckButton(string toolTipText, Image img, Image dis, EventHandler click)
        {
            PartnerCheckButton b = new PartnerCheckButton();
            b.Width = 36;
            b.Height = 36;
            b.Top = 3;
            b.toolTipText = toolTipText;
            b.Image = img;
            b.enableImage = img;
            b.disableImage = dis;
            b.Click += click;
            Controls.Add(b);
            return b;
        }

        private void Init()
        {
            layoutButton = AddCheckButton(RibbonRes.view_layout, UIImageRes.ui_layout_show, UIImageRes.ui_layout_show_dis, layoutButton_Click);
            presetButton = AddCheckButton(RibbonRes.view_preset, UIImageRes.ui_preset_show, UIImageRes.ui_preset_show_dis, presetButton_Click);
            gridButton = AddCheckButton(RibbonRes.view_layoutGrid, UIImageRes.ui_layout_grid, UIImageRes.ui_layout_grid_dis, gridButton_Click);

            gridSettingMenuButton = new MenuButton();
            gridSettingMenuButton.Width = 36;
            gridSettingMenuButton.Height = 36;
            gridSettingMenuButton.Top = 3;
            gridSettingMenuButton.mainButton.Text = "";
            gridSettingMenuButton.mainButton.Image = UIImageRes.ui_layout_grid_config;
            gridSettingMenuButton.mainButton.enableImage = UIImageRes.ui_layout_grid_config;
            gridSettingMenuButton.mainButton.disableImage = UIImageRes.ui_layout_grid_config_dis;
            gridSettingMenuButton.mainButton.toolTipText = RibbonRes.view_layoutGridSetting;
            gridSettingMenuButton.menu.Opening += gridMenu_Opening;
            // One menu item per pitch, labelled by float.ToString in the current culture plus "
            // mm", for example "0.5 mm".
            foreach (float w in gridWidths)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(w.ToString() + " mm");
                item.Tag = w;
                item.Click += gridWidthItem_Click;
                gridSettingMenuButton.menu.Items.Add(item);
            }
            Controls.Add(gridSettingMenuButton);

            settingButton = new PartnerToolsButton();
            settingButton.Width = 36;
            settingButton.Height = 36;
            settingButton.Top = 3;
            settingButton.toolTipText = RibbonRes.view_setting;
            settingButton.Image = UIImageRes.ui_view_config;
            settingButton.enableImage = UIImageRes.ui_view_config;
            settingButton.disableImage = UIImageRes.ui_view_config_dis;
            settingButton.Click += settingButton_Click;
            Controls.Add(settingButton);

            // The order of these four entries matters, because contextMenuStrip1_Opening addresses
            // the first three by index.
            contextMenuStrip1.Items.Add(RibbonRes.view_layout, UIImageRes.ui_layout_show, layoutButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.view_preset, UIImageRes.ui_preset_show, presetButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.view_layoutGrid, UIImageRes.ui_layout_grid, gridButton_Click);
            contextMenuStrip1.Items.Add(RibbonRes.view_setting, UIImageRes.ui_view_config, settingButton_Click);

            // Buttons are placed in groups separated by 6 px gaps: layout from 3 to 39, preset
            // from 39 to 75, grid from 81 to 117, grid menu from 117 to 153, and setting from 159.
            layoutButton.Left = 3;
            presetButton.Left = layoutButton.Right;
            gridButton.Left = presetButton.Right + 6;
            gridSettingMenuButton.Left = gridButton.Right;
            settingButton.Left = gridSettingMenuButton.Right + 6;
            // AddUnderline reads Left and Right, so it must follow the placement. It draws a 3 px
            // bar at y 42 under each group, 72 px wide for the first two groups and 36 px under
            // the setting button.
            AddUnderline(layoutButton, presetButton, 0);
            AddUnderline(gridButton, gridSettingMenuButton, 1);
            AddUnderline(settingButton, settingButton, 2);
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void AddUnderline(Control first, Control last, int color)
        {
            Panel panel = new Panel();
            // color indexes PartnerRibbon.buttonGroupColors, one entry per group.
            panel.BackColor = PartnerRibbon.buttonGroupColors[color];
            panel.Height = 3;
            panel.Width = last.Right - first.Left;
            panel.Top = first.Bottom + 3;
            panel.Left = first.Left;
            Controls.Add(panel);
        }

        private static bool IsPlainLayout()
        {
            // Returns false when there is no current layout; otherwise returns whether
            // IsNoneLayout reports a plain layout.
            neoXPartner.Layout lyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
            return lyt != null && lyt.IsNoneLayout();
        }

        /// <summary>
        /// Switches plain layouts to the given "only" style, or back to the normal style when it is
        /// already on.
        /// </summary>
        private void ShiftOnlyStyle(LayoutPresetStyle style)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            // Nothing changes when the main form's CheckLayoutOrItemProperty returns false.
            if (!frm.CheckLayoutOrItemProperty(true)) return;
            // Clicking the active style turns it off (None); clicking the other style switches
            // straight to it.
            MainViewStyleSetting.onlyStyle = MainViewStyleSetting.onlyStyle == style ? LayoutPresetStyle.None : style;
            neoXPartner.Layout lyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
            // Applies the new style to the current layout's view, saves it, then refreshes the
            // ribbon tool bar.
            frm.ResetMainUIViewStyle(lyt.header.id);
            MainViewStyleSetting.Write();
            frm.ResetRibbonToolBarButton();
        }

        private void layoutButton_Click(object sender, EventArgs e)
        {
            ShiftOnlyStyle(LayoutPresetStyle.NormalOnlyLayout);
        }

        private void presetButton_Click(object sender, EventArgs e)
        {
            ShiftOnlyStyle(LayoutPresetStyle.NormalOnlyPreset);
        }

        private void gridButton_Click(object sender, EventArgs e)
        {
            // Flips the flag, saves it, redraws the layout, then resyncs the grid button's check
            // state.
            MainUISetting.isShowLabelGrid = !MainUISetting.isShowLabelGrid;
            MainUISetting.Write();
            MainFormNeoX.GetForm().RefreshCurrentLayoutView();
            ResetRibbonButton();
        }

        private void gridMenu_Opening(object sender, CancelEventArgs e)
        {
            // Checks are recomputed each time the menu opens, so gridWidthItem_Click needs no
            // check update of its own.
            foreach (ToolStripMenuItem item in gridSettingMenuButton.menu.Items)
            {
                item.Checked = (float)item.Tag == MainUISetting.layoutGridWidth;
            }
        }

        private void gridWidthItem_Click(object sender, EventArgs e)
        {
            // Tag was set to a float in Init, so the unboxing cast matches.
            MainUISetting.layoutGridWidth = (float)((ToolStripMenuItem)sender).Tag;
            MainUISetting.Write();
            MainFormNeoX.GetForm().RefreshCurrentLayoutView();
        }

        /// <summary>
        /// Opens the view setting dialog with the current settings and applies what it returns.
        /// </summary>
        private void settingButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX frm = MainFormNeoX.GetForm();
            if (!frm.CheckLayoutOrItemProperty(true)) return;
            using ViewSettingForm form = new ViewSettingForm();
            // The dialog starts from the current settings; any result other than OK leaves
            // everything unchanged.
            form.viewStyle = MainViewStyleSetting.normalStyle;
            form.isMoveItemInGrid = MainUISetting.isMoveItemGrid;
            form.isLinkLine = MainUISetting.isLinkLine;
            form.isShowLabelRuler = MainUISetting.isShowLabelRuler;
            form.isShowPresetGroup = MainUISetting.isShowPresetGroup;
            form.isShowItemBorder = MainUISetting.isShowItemBorder;
            form.isShowStatusBar = MainUISetting.isShowStatusBar;
            form.itemPropertyStyle = MainUISetting.itemPropertyStyle;
            form.colorStyle = UIColorSetting.uiStyle;
            form.StartPosition = FormStartPosition.CenterParent;
            if (form.ShowDialog(frm) != DialogResult.OK) return;

            // The flags are copied back and written before the status bar is shown or hidden from
            // them.
            MainUISetting.isMoveItemGrid = form.isMoveItemInGrid;
            MainUISetting.isLinkLine = form.isLinkLine;
            MainUISetting.isShowLabelRuler = form.isShowLabelRuler;
            MainUISetting.isShowPresetGroup = form.isShowPresetGroup;
            MainUISetting.isShowItemBorder = form.isShowItemBorder;
            MainUISetting.isShowStatusBar = form.isShowStatusBar;
            MainUISetting.itemPropertyStyle = form.itemPropertyStyle;
            MainUISetting.Write();
            frm.SetStatusBarVisible(MainUISetting.isShowStatusBar);

            // Colors are restyled only when the style changed; only the Custom style passes
            // UIColorSetting.custSetting, every other style passes null.
            if (form.colorStyle != UIColorSetting.uiStyle)
            {
                UIColorSetting.uiStyle = form.colorStyle;
                UIAPPSettingManager.SetStyle(form.colorStyle, true, form.colorStyle == UIAPPColorStyleEnum.Custom ? UIColorSetting.custSetting : null);
                UIColorSetting.Write();
            }

            // A None or unchanged view style is ignored, so the view is rebuilt only when
            // normalStyle really changes.
            if (form.viewStyle != LayoutPresetStyle.None && form.viewStyle != MainViewStyleSetting.normalStyle)
            {
                MainViewStyleSetting.normalStyle = form.viewStyle;
                neoXPartner.Layout lyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
                frm.ResetMainUIViewStyle(lyt.header.id);
                MainViewStyleSetting.Write();
            }
            // The redraw and ribbon refresh run on every OK result, since the grid, ruler, border
            // and other flags may have changed.
            frm.RefreshCurrentLayoutView();
            frm.ResetRibbonToolBarButton();
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // Layout-only and preset-only entries are enabled only for a plain layout, while their
            // checks still show the saved onlyStyle; the casts rely on the first three entries
            // being ToolStripMenuItems, which is what Items.Add creates on a ContextMenuStrip.
            bool plain = IsPlainLayout();
            contextMenuStrip1.Items[0].Enabled = plain;
            contextMenuStrip1.Items[1].Enabled = plain;
            ((ToolStripMenuItem)contextMenuStrip1.Items[0]).Checked = MainViewStyleSetting.onlyStyle == LayoutPresetStyle.NormalOnlyLayout;
            ((ToolStripMenuItem)contextMenuStrip1.Items[1]).Checked = MainViewStyleSetting.onlyStyle == LayoutPresetStyle.NormalOnlyPreset;
            ((ToolStripMenuItem)contextMenuStrip1.Items[2]).Checked = MainUISetting.isShowLabelGrid;
        }

        public void ResetRibbonButton()
        {
            // Applies the same rules as contextMenuStrip1_Opening, but to the buttons.
            bool plain = IsPlainLayout();
            layoutButton.Enabled = plain;
            presetButton.Enabled = plain;
            layoutButton.Checked = MainViewStyleSetting.onlyStyle == LayoutPresetStyle.NormalOnlyLayout;
            presetButton.Checked = MainViewStyleSetting.onlyStyle == LayoutPresetStyle.NormalOnlyPreset;
            gridButton.Checked = MainUISetting.isShowLabelGrid;
        }

        public ContextMenuStrip GetMenu()
        {
            // PartnerTab shows this menu when this page's head asks for a menu.
            return contextMenuStrip1;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // Colors every child; the grid menu button styles its own button and menu.
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetCheckButton(layoutButton);
            setting.SetCheckButton(presetButton);
            setting.SetCheckButton(gridButton);
            gridSettingMenuButton.ResetUI(setting);
            setting.SetToolsButtonAppearance(settingButton);
            setting.SetContexStripMenu(contextMenuStrip1);
            setting.SetFont(this);
        }

        protected override void Dispose(bool disposing)
        {
            // components owns contextMenuStrip1, so the menu is disposed together with the page.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
