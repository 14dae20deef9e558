/*
 * Holds the application's color and font theme and applies it to WinForms controls. A UIAPPSetting
 * instance carries the colors, the chosen font and a menu renderer. Its Set* methods each style
 * one kind of control, and SetControls walks a container tree. The static manager keeps the
 * current setting and a locked list of registered IUIAppColorSet listeners. SetStyle builds a new
 * setting from a copy of defaultSetting plus per-style overrides, makes the menu renderer use the
 * button colors, calls ResetUI on each registered listener and can refresh the main form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public static class UIAPPSettingManager
    {
        /// <summary>
        /// A theme value. The public lowercase fields hold the colors, and the attributed
        /// properties expose some of them to a property grid under Japanese display names. A new
        /// field must be added to both Copy and Equals, or copies will lose it and comparisons will
        /// ignore it.
        /// </summary>
        public class UIAPPSetting
        {
            public Color titleColor = Color.White;
            public Color titleButtonMouseOverColor = Color.White;
            public Color titleButtonMouseDownColor = Color.White;
            public Color titleButtonBorderColor = Color.White;

            /// <summary>
            /// Browsable, DisplayName and Category only affect how a PropertyGrid lists these
            /// properties. Fields that have no wrapping property are not shown there at all.
            /// </summary>
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DisplayName("タイトル背景色")]
            [System.ComponentModel.Category("ウィンドウ色")]
            public Color TitleColor
            {
                get { return titleColor; }
                set { titleColor = value; }
            }
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DisplayName("タイトルバーアクティブ色")]
            [System.ComponentModel.Category("ウィンドウ色")]
            public Color TitleButtonMouseOverColor
            {
                get { return titleButtonMouseOverColor; }
                set { titleButtonMouseOverColor = value; }
            }
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DisplayName("タイトルバー押下色")]
            [System.ComponentModel.Category("ウィンドウ色")]
            public Color TitleButtonMouseDownColor
            {
                get { return titleButtonMouseDownColor; }
                set { titleButtonMouseDownColor = value; }
            }

            public Color titleForeColor = Color.White;

            public Color backColor = Color.White;
            public Color controlColor = Color.White;
            public Color foreColor = Color.Black;
              
            public Color borderColor = Color.White;

            public Color buttonDisableForeColor = Color.White;
            public Color buttonDisableBackColor = Color.White;
            public Color buttonMouseDownColor = Color.Gray;
            public Color buttonMouseOverColor = Color.LightGray;
            public Color buttonBackColor = Color.White;
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DisplayName("ボタン背景色")]
            [System.ComponentModel.Category("ウィンドウ色")]
            public Color ButtonBackColor
            {
                get { return buttonBackColor; }
                set { buttonBackColor = value; }
            }
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DisplayName("ボタンアクティブ色")]
            [System.ComponentModel.Category("ウィンドウ色")]
            public Color ButtonMouseOverColor
            {
                get { return buttonMouseOverColor; }
                set { buttonMouseOverColor = value; }
            }
            [System.ComponentModel.Browsable(true)]
            [System.ComponentModel.DisplayName("ボタン押下色")]
            [System.ComponentModel.Category("ウィンドウ色")]
            public Color ButtonMouseDownColor
            {
                get { return buttonMouseDownColor; }
                set { buttonMouseDownColor = value; }
            }

            public Color buttonForeColor = Color.Black;

            /// <summary>
            /// fontName is the font given to controls, and realFontName is the name SetFont
            /// compares against. The constructor sets both to the same value.
            /// </summary>
            public string fontName = "Meiryo UI";
            public string realFontName = "";

            public const string jpnWinFontName = "Meiryo UI";
            public const string italicFontName = "MS PGothic";

            /// <summary>
            /// Each setting owns its own renderer instance. Copy creates a fresh one and transfers
            /// only its two colors, so changing a copy's renderer never affects the source.
            /// </summary>
            public neoXPartner.PartnerMenuItemRender menuItemRender = new PartnerMenuItemRender();

            /// <summary>
            /// Checks whether the font is installed. GDI+ substitutes another family when the
            /// requested one is missing, so a Font.Name that differs from fontName means the font
            /// is absent and italicFontName is used instead. In both branches realFontName ends up
            /// equal to fontName.
            /// </summary>
            public UIAPPSetting()
            {
                var f = new Font(fontName, 12f);
                if (f.Name != fontName)
                {
                    fontName = italicFontName;
                    realFontName = fontName;
                }
                else
                    realFontName = fontName;
            }
            /// <summary>
            /// Builds a fresh instance, which runs the font check again. It then overwrites every
            /// color, both font names and the renderer colors, so the check's result is replaced by
            /// the source's names.
            /// </summary>
            public UIAPPSetting Copy()
            {
                var setting = new UIAPPSetting();

                setting.titleColor = titleColor;
                setting.titleButtonMouseOverColor = titleButtonMouseOverColor;
                setting.titleButtonMouseDownColor = titleButtonMouseDownColor;
                setting.titleForeColor = titleForeColor;
                setting.titleButtonBorderColor = titleButtonBorderColor;

                setting.buttonBackColor = buttonBackColor;
                setting.buttonDisableForeColor = buttonDisableForeColor;
                setting.buttonDisableBackColor = buttonDisableBackColor;
                setting.buttonForeColor = buttonForeColor;

                setting.backColor = backColor;
                setting.controlColor = controlColor;
                setting.foreColor = foreColor;
                setting.buttonMouseDownColor = buttonMouseDownColor;
                setting.buttonMouseOverColor = buttonMouseOverColor;
                setting.borderColor = borderColor;

                setting.fontName = fontName;
                setting.realFontName = realFontName;

                setting.menuItemRender.mouseDownColor = this.menuItemRender.mouseDownColor;
                setting.menuItemRender.mouseOverColor = this.menuItemRender.mouseOverColor;

                return setting;
            }
            /// <summary>
            /// Compares by value over the same fields that Copy transfers, after a
            /// reference-equality shortcut. A null argument or one that is not a UIAPPSetting gives
            /// false. Renderers are compared by their two colors rather than by identity, so a Copy
            /// compares equal to its source.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (base.Equals(obj)) return true;
                var s = obj as UIAPPSetting;
                if (s == null) return false;

                if (s.titleColor != titleColor) return false;
                if (s.titleForeColor != titleForeColor) return false;
                if (s.titleButtonMouseOverColor != titleButtonMouseOverColor) return false;
                if (s.titleButtonMouseDownColor != titleButtonMouseDownColor) return false;
                if (s.titleButtonBorderColor != titleButtonBorderColor) return false;

                if (s.buttonBackColor != buttonBackColor) return false;
                if (s.buttonDisableForeColor != buttonDisableForeColor) return false;
                if (s.buttonDisableBackColor != buttonDisableBackColor) return false;
                if (s.buttonForeColor != buttonForeColor) return false;

                if (s.backColor != backColor) return false;
                if (s.controlColor != controlColor) return false;
                if (s.foreColor != foreColor) return false;
                if (s.buttonMouseDownColor != buttonMouseDownColor) return false;
                if (s.buttonMouseOverColor != buttonMouseOverColor) return false;
                if (s.borderColor != borderColor) return false;

                if (s.fontName != fontName) return false;
                if (s.realFontName != realFontName) return false;

                if (s.menuItemRender.mouseDownColor != this.menuItemRender.mouseDownColor) return false;
                if (s.menuItemRender.mouseOverColor != this.menuItemRender.mouseOverColor) return false;

                return true;
            }
            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            /// <summary>
            /// Reads its colors through the manager's static setting field, not this instance's
            /// fields, so the result follows whatever setting is current. BorderSize 0 hides the
            /// flat border even though BorderColor is still assigned.
            /// </summary>
            public void SetButtonAppearance(Button btn)
            {
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.BorderSize = 0;
                btn.FlatAppearance.MouseOverBackColor = setting.buttonMouseOverColor;
                btn.FlatAppearance.MouseDownBackColor = setting.buttonMouseDownColor;
                btn.BackColor = setting.buttonBackColor;
                btn.ForeColor = setting.buttonForeColor;
                btn.FlatAppearance.BorderColor = setting.borderColor;
                SetFont(btn);
            }
            /// <summary>
            /// Works like SetButtonAppearance, except that the text color goes into the button's
            /// defaultForeColor field instead of ForeColor.
            /// </summary>
            public void SetFormulaButtonAppearance(PartnerFormulaButton btn)
            {
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.BorderSize = 0;
                btn.FlatAppearance.MouseOverBackColor = setting.buttonMouseOverColor;
                btn.FlatAppearance.MouseDownBackColor = setting.buttonMouseDownColor;
                btn.BackColor = setting.buttonBackColor;
                btn.defaultForeColor = setting.buttonForeColor;
                btn.FlatAppearance.BorderColor = setting.borderColor;
                SetFont(btn);
            }

            /// <summary>
            /// Tool buttons take backColor instead of buttonBackColor. Zoom scales any background
            /// image to fit the button while keeping its aspect ratio.
            /// </summary>
            public void SetToolsButtonAppearance(Button btn)
            {
                btn.FlatStyle = FlatStyle.Flat;
                btn.FlatAppearance.BorderSize = 0;
                btn.FlatAppearance.MouseOverBackColor = setting.buttonMouseOverColor;
                btn.FlatAppearance.MouseDownBackColor = setting.buttonMouseDownColor;
                btn.BackColor = setting.backColor;
                btn.ForeColor = setting.buttonForeColor;
                btn.FlatAppearance.BorderColor = setting.borderColor;
                btn.BackgroundImageLayout = ImageLayout.Zoom;
                SetFont(btn);
            }

            /// <summary>
            /// Plain checkbox: only this instance's back and fore colors and the font are set,
            /// unlike the flat styling in SetCheckButton.
            /// </summary>
            public void SetCheckBox(CheckBox checkBox)
            {
                checkBox.BackColor = backColor;
                checkBox.ForeColor = foreColor;
                SetFont(checkBox);
            }
            /// <summary>
            /// For checkboxes styled as flat buttons. CheckedBackColor uses the press color, so a
            /// checked box is drawn in the same color as a pressed button.
            /// </summary>
            public void SetCheckButton(CheckBox checkButton)
            {
                checkButton.FlatStyle = FlatStyle.Flat;
                checkButton.FlatAppearance.BorderSize = 0;
                checkButton.FlatAppearance.MouseOverBackColor = setting.buttonMouseOverColor;
                checkButton.FlatAppearance.MouseDownBackColor = setting.buttonMouseDownColor;
                checkButton.BackColor = setting.backColor;
                checkButton.ForeColor = setting.buttonForeColor;
                checkButton.FlatAppearance.BorderColor = setting.borderColor;
                checkButton.FlatAppearance.CheckedBackColor = setting.buttonMouseDownColor;
                checkButton.BackgroundImageLayout = ImageLayout.Zoom;
                SetFont(checkButton);
            }
            /// <summary>
            /// Radio counterpart of SetCheckButton: a checked option is drawn in the press color.
            /// </summary>
            public void SetRadioButton(RadioButton radio)
            {
                radio.FlatStyle = FlatStyle.Flat;
                radio.FlatAppearance.BorderSize = 0;
                radio.FlatAppearance.MouseOverBackColor = setting.buttonMouseOverColor;
                radio.FlatAppearance.MouseDownBackColor = setting.buttonMouseDownColor;
                radio.BackColor = setting.backColor;
                radio.ForeColor = setting.buttonForeColor;
                radio.FlatAppearance.BorderColor = setting.borderColor;
                radio.FlatAppearance.CheckedBackColor = setting.buttonMouseDownColor;
                radio.BackgroundImageLayout = ImageLayout.Zoom;
                SetFont(radio);
            }
            /// <summary>
            /// Plain radio variant, used by SetControls. It reads its colors from the static
            /// setting, as the button methods do.
            /// </summary>
            public void SetRadio(RadioButton radio)
            {
                radio.BackColor = setting.backColor;
                radio.ForeColor = setting.foreColor;
                SetFont(radio);
            }
            public void SetNumericUpDown(NumericUpDown nud)
            {
                nud.BackColor = backColor;
                nud.ForeColor = foreColor;
                SetFont(nud);
            }

            public void SetTextBox(TextBox txt)
            {
                txt.BackColor = backColor;
                txt.ForeColor = foreColor;
                SetFont(txt);
            }

            public void SetComboBox(ComboBox cmb)
            {
                cmb.BackColor = backColor;
                cmb.ForeColor = foreColor;
                SetFont(cmb);
            }
            public void SetContexStripMenu(ContextMenuStrip menu)
            {
                menu.BackColor = backColor;
                menu.ForeColor = foreColor;
                menu.Renderer = menuItemRender;
                SetFont(menu);
            }
            /// <summary>
            /// UserControls and Forms are switched to DPI scaling first. The font is replaced only
            /// when its family differs from realFontName, and the current size is kept. For
            /// example, a 9pt Tahoma control becomes a 9pt fontName control, while a control
            /// already using realFontName is left as it is, including its style.
            /// </summary>
            public void SetFont(Control c)
            {
                var u = c as UserControl;
                if (u != null)
                {
                    u.AutoScaleMode = AutoScaleMode.Dpi;
                }
                var f = c as Form;
                if (f != null)
                {
                    f.AutoScaleMode = AutoScaleMode.Dpi;
                }

                if (c.Font.Name != realFontName)
                    c.Font = new System.Drawing.Font(fontName, c.Font.Size);
            }
            /// <summary>
            /// Grids are not passed through SetFont. The header and cell fonts are rebuilt from
            /// realFontName at their current sizes, and selected cells use the press color with the
            /// button text color. MouseMoveColor is set only in this PartnerDataGridView overload.
            /// </summary>
            public void SetDataGridView(PartnerDataGridView grid)
            {
                grid.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(realFontName, grid.ColumnHeadersDefaultCellStyle.Font.Size);
                grid.DefaultCellStyle.Font = new System.Drawing.Font(realFontName, grid.DefaultCellStyle.Font.Size);
                grid.DefaultCellStyle.SelectionBackColor = buttonMouseDownColor;
                grid.DefaultCellStyle.SelectionForeColor = buttonForeColor;
                grid.MouseMoveColor = buttonMouseOverColor;
                grid.BackgroundColor = backColor;
                grid.ForeColor = foreColor;
                grid.DefaultCellStyle.BackColor = backColor;
                grid.DefaultCellStyle.ForeColor = foreColor;
                grid.ColumnHeadersDefaultCellStyle.BackColor = backColor;
                grid.ColumnHeadersDefaultCellStyle.ForeColor = foreColor;
                grid.RowHeadersDefaultCellStyle.BackColor = backColor;
                grid.RowHeadersDefaultCellStyle.ForeColor = foreColor;
            }
            /// <summary>
            /// Plain DataGridView overload: the same styling, but without the hover color.
            /// </summary>
            public void SetDataGridView(DataGridView grid)
            {
                grid.ColumnHeadersDefaultCellStyle.Font = new System.Drawing.Font(realFontName, grid.ColumnHeadersDefaultCellStyle.Font.Size);
                grid.DefaultCellStyle.Font = new System.Drawing.Font(realFontName, grid.DefaultCellStyle.Font.Size);
                grid.DefaultCellStyle.SelectionBackColor = buttonMouseDownColor;
                grid.DefaultCellStyle.SelectionForeColor = buttonForeColor;

                grid.BackgroundColor = backColor;
                grid.ForeColor = foreColor;
                grid.DefaultCellStyle.BackColor = backColor;
                grid.DefaultCellStyle.ForeColor = foreColor;
                grid.ColumnHeadersDefaultCellStyle.BackColor = backColor;
                grid.ColumnHeadersDefaultCellStyle.ForeColor = foreColor;
                grid.RowHeadersDefaultCellStyle.BackColor = backColor;
                grid.RowHeadersDefaultCellStyle.ForeColor = foreColor;
            }
            public void SetCheckedListBox(CheckedListBox listBox)
            {
                listBox.BackColor = backColor;
                listBox.ForeColor = foreColor;
                SetFont(listBox);
            }
            public void SetListView(ListView lv)
            {
                lv.BackColor = backColor;
                lv.ForeColor = foreColor;
                SetFont(lv);
            }
            public void SetNormalTree(TreeView tree)
            {
                tree.BackColor = backColor;
                tree.ForeColor = foreColor;
                SetFont(tree);
            }
            /// <summary>
            /// Colors the container itself, then each direct child by type, and recurses so nested
            /// controls are reached too. The type checks are separate ifs, not else-ifs, so a child
            /// that matches several of them gets every matching setter. Children of any other type
            /// keep their own colors and font.
            /// </summary>
            public void SetControls(Control c)
            {
                c.BackColor = backColor;
                c.ForeColor = foreColor;
                foreach (Control cx in c.Controls)
                {
                    var tbx = cx as TextBox;
                    if (tbx != null) { SetTextBox(tbx); }
                    var nux = cx as NumericUpDown;
                    if (nux != null) { SetNumericUpDown(nux); }
                    var cmb = cx as ComboBox;
                    if (cmb != null) { SetComboBox(cmb); }
                    var chk = cx as CheckBox;
                    if (chk != null) { SetCheckBox(chk); }
                    var ra = cx as RadioButton;
                    if (ra != null) { SetRadio(ra); }
                    var gd = cx as DataGridView;
                    if (gd != null) { SetDataGridView(gd); }
                    var gdx = cx as PartnerDataGridView;
                    if (gdx != null) { SetDataGridView(gdx); }
                    var lvx = cx as ListView;
                    if (lvx != null) { SetListView(lvx); }
                    var chd = cx as CheckedListBox;
                    if (chd != null) { SetCheckedListBox(chd); }
                    var tre = cx as TreeView;
                    if (tre != null) { SetNormalTree(tre); }
                    var lb = cx as Label;
                    if (lb != null) { SetLabel(lb); }

                    // Only these three container types are descended into. A TabControl child, for
                    // example, is not reached here, which is why SetTabControls exists.
                    if (cx is Panel || cx is GroupBox || cx is TabPage)
                    {
                        SetControls(cx);
                    }
                }
                // The container's own font is set only for GroupBox and TabPage, after its
                // children. A Panel or a top-level control of another type keeps its font.
                if (c is GroupBox || c is TabPage)
                {
                    this.SetFont(c);
                }
            }
            /// <summary>
            /// Labels get only a fore color, so their background stays whatever they inherit or
            /// were given.
            /// </summary>
            void SetLabel(Label lbl)
            {
                lbl.ForeColor = foreColor;
                SetFont(lbl);
            }
            /// <summary>
            /// Styles the contents of each page. The TabControl itself is not recolored.
            /// </summary>
            public void SetTabControls(TabControl tab)
            {
                foreach (TabPage t in tab.TabPages)
                {
                    SetControls(t);
                }
            }
            public void SetListBox(ListBox list)
            {
                list.BackColor = backColor;
                list.ForeColor = foreColor;
                SetFont(list);
            }
        }

        /// <summary>
        /// The current theme, which SetStyle swaps for a newly built instance.
        /// </summary>
        public static UIAPPSetting Setting { get { return setting; } }

        /// <summary>
        /// Registered listeners that SetStyle re-themes. Every access happens under a lock on the
        /// list itself.
        /// </summary>
        static List<IUIAppColorSet> controls = new List<IUIAppColorSet>();

        /// <summary>
        /// The base theme that SetStyle copies before applying a style's overrides, so every style
        /// except a non-null Custom starts from these values. Its renderer has its own gray tones,
        /// but SetStyle overwrites the renderer colors on the copy.
        /// </summary>
        public static readonly UIAPPSetting defaultSetting = new UIAPPSetting()
        {
            titleColor = Color.FromArgb(29, 89, 250),
            titleButtonMouseOverColor = Color.FromArgb(243, 118, 24),
            titleButtonMouseDownColor = Color.FromArgb(29, 89, 250),
            titleButtonBorderColor = Color.FromArgb(29, 89, 250),

            controlColor = Color.White,

            backColor = Color.White,
            foreColor = Color.Black,

            buttonMouseOverColor = Color.FromArgb(152, 231, 184),
            buttonMouseDownColor = Color.FromArgb(204, 242, 219),
            buttonBackColor = Color.FromArgb(224, 224, 224),
            buttonDisableForeColor = Color.Silver,
            buttonDisableBackColor = Color.LightGray,
            buttonForeColor = Color.Black,

            borderColor = Color.White,

            menuItemRender = new PartnerMenuItemRender()
            {
                mouseOverColor = Color.LightGray,
                mouseDownColor = Color.Silver
            }
        };

        /// <summary>
        /// An alternative blue-and-silver palette. SetStyle does not start from it.
        /// </summary>
        public static readonly UIAPPSetting defaultSetting2 = new UIAPPSetting()
        {
            titleColor = Color.FromArgb(0, 110, 215),
            titleButtonMouseOverColor = Color.FromArgb(0, 70, 175),
            titleButtonMouseDownColor = Color.LightSteelBlue,
            titleButtonBorderColor = Color.FromArgb(0, 110, 215),

            controlColor = Color.White,

            backColor = Color.White,
            foreColor = Color.Black,

            buttonMouseOverColor = Color.LightGray,
            buttonMouseDownColor = Color.Silver,
            buttonBackColor = Color.Silver,
            buttonDisableForeColor = Color.Silver,
            buttonDisableBackColor = Color.LightGray,
            buttonForeColor = Color.Black,

            borderColor = Color.White,

            menuItemRender = new PartnerMenuItemRender()
            {
                mouseOverColor = Color.LightGray,
                mouseDownColor = Color.Silver
            }
        };
        /// <summary>
        /// Field initializers run in textual order, so this line must stay below defaultSetting or
        /// it would capture null. Until SetStyle runs, this is the defaultSetting object itself,
        /// not a copy.
        /// </summary>
        static UIAPPSetting setting = defaultSetting;
        /// <summary>
        /// Rebuilds the theme in a fixed order: copy the defaults, apply the style's overrides, set
        /// the renderer colors, run the two WaitAll calls, reset every listener under the list
        /// lock, then optionally refresh the main form.
        /// </summary>
        public static void SetStyle( UIAPPColorStyleEnum style = UIAPPColorStyleEnum.Default , bool isRefreshForm = true , UIAPPSetting cust = null)
        {
            // Starting from a copy leaves defaultSetting unchanged and clears any override left by
            // the previous style.
            setting = defaultSetting.Copy();

            switch (style)
            {
                case UIAPPColorStyleEnum.DarkYellow:
                    setting.titleColor = Color.SaddleBrown;
                    setting.titleButtonMouseOverColor = Color.Peru;
                    // The press color is the title color lightened by 40: SaddleBrown is (139, 69,
                    // 19), giving (179, 109, 59). FromArgb throws if a channel falls outside 0 to
                    // 255, so these offsets only work with base colors that leave room for them.
                    setting.titleButtonMouseDownColor = Color.FromArgb(setting.titleColor.R + 40, setting.titleColor.G + 40, setting.titleColor.B + 40);
                    setting.titleButtonBorderColor = setting.titleColor;

                    setting.buttonMouseOverColor = Color.PeachPuff;
                    setting.buttonMouseDownColor = Color.BurlyWood;
                    setting.buttonBackColor = Color.SandyBrown;
                    setting.buttonForeColor = Color.Black;
                    break;

                case UIAPPColorStyleEnum.DarkGreen:
                    setting.titleColor = Color.DarkGreen;
                    // DarkGreen is (0, 100, 0), so hover becomes (0, 50, 0) and press (40, 140,
                    // 40).
                    setting.titleButtonMouseOverColor = Color.FromArgb(0, setting.titleColor.G - 50, 0);
                    setting.titleButtonMouseDownColor = Color.FromArgb(setting.titleColor.R + 40, setting.titleColor.G + 40, setting.titleColor.B + 40);
                    setting.titleButtonBorderColor = setting.titleColor;

                    setting.buttonMouseOverColor = Color.FromArgb(182, 255, 182);
                    setting.buttonMouseDownColor = Color.LightGreen;
                    setting.buttonBackColor = Color.MediumSeaGreen;
                    setting.buttonForeColor = Color.Black;
                    break;

                case UIAPPColorStyleEnum.DarkBlue:
                    setting.titleColor = Color.FromArgb(0, 0, 160);
                    // From (0, 0, 160), hover becomes (0, 0, 110) and press (40, 40, 200).
                    setting.titleButtonMouseOverColor = Color.FromArgb(0, 0, setting.titleColor.B - 50);
                    setting.titleButtonMouseDownColor = Color.FromArgb(setting.titleColor.R + 40, setting.titleColor.G + 40, setting.titleColor.B + 40);
                    setting.titleButtonBorderColor = setting.titleColor;

                    setting.buttonMouseOverColor = Color.FromArgb(195, 236, 250);
                    setting.buttonMouseDownColor = Color.LightBlue;
                    setting.buttonBackColor = Color.LightSkyBlue;
                    setting.buttonForeColor = Color.Black;
                    break;

                case UIAPPColorStyleEnum.DarkGray:
                    setting.titleColor = Color.DimGray;
                    // DimGray is (105, 105, 105), so hover becomes (65, 65, 65) and press (145,
                    // 145, 145). This is the only preset that also changes the background and text
                    // colors.
                    setting.titleButtonMouseOverColor = Color.FromArgb(setting.titleColor.R - 40, setting.titleColor.G - 40, setting.titleColor.B - 40);
                    setting.titleButtonMouseDownColor = Color.FromArgb(setting.titleColor.R + 40, setting.titleColor.G + 40, setting.titleColor.B + 40);
                    setting.titleButtonBorderColor = setting.titleColor;

                    setting.buttonMouseOverColor = Color.Gainsboro;
                    setting.buttonMouseDownColor = Color.Silver;

                    setting.controlColor = Color.AliceBlue;
                    setting.foreColor = Color.Blue;
                    setting.buttonForeColor = Color.Blue;
                    setting.backColor = Color.AliceBlue;
                    break;

                case UIAPPColorStyleEnum.Default:
                    break;
                // A null cust leaves the plain default copy in place. The custom copy's renderer
                // colors are still overwritten just below.
                case UIAPPColorStyleEnum.Custom:
                    if (cust != null)
                    {
                        setting = cust.Copy();
                    }
                    break;
            }
            // This applies to every style, including Custom, so menu hover and press colors always
            // match the button colors.
            setting.menuItemRender.mouseDownColor = setting.buttonMouseDownColor;
            setting.menuItemRender.mouseOverColor = setting.buttonMouseOverColor;

            // Both WaitAll calls complete before any listener is reset.
            CreateMainFormControl.WaitAll();
            CreateItemPropertyControl.WaitAll();

            // The lock stops AddControl and Remove from changing the list during the pass. Null
            // entries are skipped, and an exception from one ResetUI is swallowed so the remaining
            // listeners still receive the new setting.
            lock (controls)
            {
                controls.ForEach(cc =>
                    {
                        if (cc != null)
                        {
                            try
                            {
                                cc.ResetUI(setting);
                            }
                            catch
                            {
                            }
                        }
                    });
            }

            // Refresh repaints the main form and its child controls after the listeners have been
            // updated.
            if (isRefreshForm)
            {
                MainFormNeoX.GetForm().Refresh();
            }
        }

        /// <summary>
        /// List.Add allows duplicates, so a listener registered twice is reset twice by SetStyle.
        /// </summary>
        public static void AddControl(IUIAppColorSet sc)
        {
            lock (controls)
            {
                controls.Add(sc);
            }
        }
        /// <summary>
        /// Removes only the first matching entry. A listener that is not in the list is ignored.
        /// </summary>
        public static void Remove(IUIAppColorSet sc)
        {
            lock (controls)
            {
                controls.Remove(sc);
            }
        }
    }



}
