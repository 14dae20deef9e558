/*
 * Custom WinForms controls. Two of them are flat buttons, one for clicks and one for toggling,
 * that work the same way. Each swaps images or colors when its enabled state changes. Each shows
 * an owner-drawn tooltip: the ribbon tooltip image, scaled down, sits above wrapped text. Each
 * takes focus on mouse movement when it has tooltip text, and after a click it passes focus on to
 * a chosen control. The combo box ignores the mouse wheel unless it has focus, and the radio
 * button is styled as a flat toggle.
 */
using neoXPartner.UI.PartnerControl.Ribbon;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public class PartnerToolsButton : Button
    {
        /// <summary>
        /// The image and color fields are only applied in OnEnabledChanged, so setting them has no
        /// visible effect until Enabled actually changes.
        /// </summary>
        public Image disableImage = null;
        public Image enableImage = null;
        public Image disableBackImage = null;
        public Image enableBackImage = null;
        public Color enableForeColor = Color.Black;
        public Color enableBackColor = Color.White;
        public Color disableForeColor = Color.Gray;
        public Color disableBackColor = Color.LightGray;
        public Control nextFocusControl = null; // Tab Index 유지
        public string toolTipText = "";

        /// <summary>
        /// Shrinks the ribbon tooltip image inside the tooltip, e.g. a 64-pixel-wide image is drawn
        /// 24 pixels wide.
        /// </summary>
        public const float imgScale = 0.375f;
        /// <summary>
        /// The tooltip is owner-drawn, so the Popup handler sets its size and the Draw handler
        /// paints its contents.
        /// </summary>
        private ToolTip toolTip = new ToolTip();

        /// <summary>
        /// Static, so it is shared by every instance; it is true only while OnMouseMove's Focus
        /// call runs.
        /// </summary>
        public static bool isMouseMoveFocus = false;

        /// <summary>
        /// Constructor
        /// </summary>
        public PartnerToolsButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackgroundImageLayout = ImageLayout.Zoom;
            Text = "";

            toolTip.OwnerDraw = true;
            toolTip.Draw += ToolTip_Draw;
            toolTip.Popup += ToolTip_Popup;
        }

        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
            // The text comes from the tooltip itself, i.e. whatever OnMouseHover passed to Show,
            // so the size matches what Draw renders.
            string toolTipText = toolTip.GetToolTip(this);
            Font toolTipFont = new Font(Font.Name, 11);
            Size toolTipSize = TextRenderer.MeasureText(toolTipText, toolTipFont, new Size(300, 0), TextFormatFlags.WordBreak);
            Bitmap ui_toolTip = RibbonRes.ui_toolTip;

            // The width is the wider of the scaled image plus 10 and the text plus 20, e.g. a
            // 160-pixel image (60 scaled, 70) against 200-pixel text (220) gives 220. The height
            // is the scaled image height, plus 15 for the top margin, gap and bottom margin, plus
            // the text height.
            e.ToolTipSize = new Size(Math.Max((int)(ui_toolTip.Width * imgScale) + 10, toolTipSize.Width + 20), (int)(ui_toolTip.Height * imgScale) + 15 + toolTipSize.Height);
            toolTipFont.Dispose();
        }

        private void ToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            Font toolTipFont = new Font(Font.Name, 11);
            Graphics g = e.Graphics;
            Bitmap ui_toolTip = RibbonRes.ui_toolTip;

            g.FillRectangle(Brushes.White, e.Bounds);
            // The image is drawn at (5,5) at the scaled size, sampling the whole source bitmap.
            g.DrawImage(ui_toolTip, new Rectangle(5, 5, (int)(ui_toolTip.Width * imgScale), (int)(ui_toolTip.Height * imgScale)), new Rectangle(0, 0, ui_toolTip.Width, ui_toolTip.Height), GraphicsUnit.Pixel);

            int x = 5;
            // The text starts 5 pixels below the image's bottom edge (5 + scaled height); the 300
            // width matches the measuring limit in Popup.
            int y = (int)(ui_toolTip.Height * imgScale) + 10;
            TextRenderer.DrawText(g, toolTip.GetToolTip(this), toolTipFont, new Rectangle(x + 10, y, 300, e.Bounds.Height - y), Color.Black, TextFormatFlags.WordBreak);
            // The border is inset by one pixel so the right and bottom edges stay inside the
            // bounds.
            g.DrawRectangle(Pens.Gray, new Rectangle(0, 0, e.Bounds.Width - 1, e.Bounds.Height - 1));

            toolTipFont.Dispose();
        }

        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            if (string.IsNullOrEmpty(toolTipText) == false)
            {
                /* 툴팁 기능이 최초로 마우스 이벤트를 통해서만 한번은 수행될 수 있도록 처리한다.
                 * 해당 컨트롤(툴팁)에 마우스가 최초로 진입해서 포커스가 들어가면 툴팁 이벤트가 최초로 한번 발생하게 된다. */
                isMouseMoveFocus = true;
                // Handlers that run inside this Focus call can read the static flag to tell that
                // the focus came from mouse movement; it is cleared right after.
                Focus();
                isMouseMoveFocus = false;
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            // toolTipText 가 없는 경우 툴팁 표시 skip!
            if (string.IsNullOrEmpty(toolTipText) == false)
            {
                toolTip.Show(toolTipText, this, 0, Bottom); // 버튼 하단에 툴팁 표시
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // Hides the tooltip as soon as the pointer leaves, even if it was never shown.
            toolTip.Hide(this);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // A pair only counts when both images are set. A foreground image pair wins over a
            // background pair, and with neither, the color pairs are used. Each image branch
            // clears the other kind of image so the two never show together.
            if (disableImage != null && enableImage != null)
            {
                BackgroundImage = null;
                if (Enabled == true)
                {
                    Image = enableImage;
                }
                else
                {
                    Image = disableImage;
                }
            }
            else if (disableBackImage != null && enableBackImage != null)
            {
                Image = null;
                if (Enabled == true)
                {
                    BackgroundImage = enableBackImage;
                }
                else
                {
                    BackgroundImage = disableBackImage;
                }
            }
            else
            {
                if (Enabled == true)
                {
                    BackColor = enableBackColor;
                    ForeColor = enableForeColor;
                }
                else
                {
                    BackColor = disableBackColor;
                    ForeColor = disableForeColor;
                }
            }
            // The base call runs after the visuals are updated, so EnabledChanged subscribers see
            // the new image or colors.
            base.OnEnabledChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Before the base Click event fires, the preset control selects its group-all node and
            // ends any edit, so Click handlers see that state.
            MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
            MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();

            base.OnClick(e);

            // Focus is forwarded only if the click left this button focused.
            if (nextFocusControl != null && Focused == true)
            {
                nextFocusControl.Focus();
            }
        }
    }

    /// <summary>
    /// Toggle counterpart of PartnerToolsButton, with the same tooltip and enabled-state visuals.
    /// Its click does not touch the preset control, and its mouse move focuses without setting the
    /// static flag.
    /// </summary>
    public class PartnerCheckButton : CheckBox
    {
        public Image disableImage = null;
        public Image enableImage = null;
        public Image disableBackImage = null;
        public Image enableBackImage = null;
        public Color enableForeColor = Color.Black;
        public Color enableBackColor = Color.White;
        public Color disableForeColor = Color.Gray;
        public Color disableBackColor = Color.LightGray;
        public string toolTipText = "";
        public const float imgScale = 0.375f;
        private ToolTip toolTip = new ToolTip();
        public Control nextFocusControl = null; // Tab Index 유지

        /// <summary>
        /// Constructor
        /// </summary>
        public PartnerCheckButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            BackgroundImageLayout = ImageLayout.Zoom;
            // The button appearance makes the check box look like a push button that stays pressed
            // while checked.
            Appearance = Appearance.Button;

            toolTip.OwnerDraw = true;
            toolTip.Draw += ToolTip_Draw;
            toolTip.Popup += ToolTip_Popup;
        }

        /// <summary>
        /// Uses the same sizing as PartnerToolsButton: the wider of the scaled image plus 10 and
        /// the text plus 20, with 15 extra pixels of height.
        /// </summary>
        private void ToolTip_Popup(object sender, PopupEventArgs e)
        {
            string toolTipText = toolTip.GetToolTip(this);
            Font toolTipFont = new Font(Font.Name, 11);
            Size toolTipSize = TextRenderer.MeasureText(toolTipText, toolTipFont, new Size(300, 0), TextFormatFlags.WordBreak);
            Bitmap ui_toolTip = RibbonRes.ui_toolTip;

            e.ToolTipSize = new Size(Math.Max((int)(ui_toolTip.Width * imgScale) + 10, toolTipSize.Width + 20), (int)(ui_toolTip.Height * imgScale) + 15 + toolTipSize.Height);
            toolTipFont.Dispose();
        }

        private void ToolTip_Draw(object sender, DrawToolTipEventArgs e)
        {
            Font toolTipFont = new Font(Font.Name, 11);
            Graphics g = e.Graphics;
            Bitmap ui_toolTip = RibbonRes.ui_toolTip;
            
            g.FillRectangle(Brushes.White, e.Bounds);
            g.DrawImage(ui_toolTip, new Rectangle(5, 5, (int)(ui_toolTip.Width * imgScale), (int)(ui_toolTip.Height * imgScale)), new Rectangle(0, 0, ui_toolTip.Width, ui_toolTip.Height), GraphicsUnit.Pixel);

            int x = 5;
            int y = (int)(ui_toolTip.Height * imgScale) + 10;
            TextRenderer.DrawText(g, toolTip.GetToolTip(this), toolTipFont, new Rectangle(x + 10, y, 300, e.Bounds.Height - y), Color.Black, TextFormatFlags.WordBreak);
            g.DrawRectangle(Pens.Gray, new Rectangle(0, 0, e.Bounds.Width - 1, e.Bounds.Height - 1));

            toolTipFont.Dispose();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            // Uses the same precedence as PartnerToolsButton: a foreground image pair, then a
            // background image pair, then colors.
            if (disableImage != null && enableImage != null)
            {
                BackgroundImage = null;
                if (Enabled == true)
                {
                    this.Image = enableImage;
                }
                else
                {
                    this.Image = disableImage;
                }
            }
            else if (disableBackImage != null && enableBackImage != null)
            {
                Image = null;
                if (Enabled == true)
                {
                    BackgroundImage = enableBackImage;
                }
                else
                {
                    BackgroundImage = disableBackImage;
                }
            }
            else
            {
                if (Enabled == true)
                {
                    this.BackColor = enableBackColor;
                    this.ForeColor = enableForeColor;
                }
                else
                {
                    this.BackColor = disableBackColor;
                    this.ForeColor = disableForeColor;
                }
            }
            base.OnEnabledChanged(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Here base.OnClick runs first, so the checked state has toggled and Click subscribers
            // have run before focus moves on.
            base.OnClick(e);

            if (nextFocusControl != null && Focused == true)
            {
                nextFocusControl.Focus();
            }
        }

        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            if (string.IsNullOrEmpty(toolTipText) == false)
            {
                // Focus is taken on every mouse move while tooltip text is set, with no flag set
                // around it.
                Focus();
            }
        }

        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            // toolTipText 가 없는 경우 툴팁 표시 skip!
            if (string.IsNullOrEmpty(toolTipText) == false)
            {
                toolTip.Show(toolTipText, this, 0, Bottom); // 버튼 하단에 툴팁 표시
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            toolTip.Hide(this);
        }
    }

    /// <summary>
    /// Stops wheel scrolling over an unfocused combo box from changing its selection.
    /// </summary>
    public class PartnerComboBox : ComboBox
    {
        private const int WM_MOUSEWHEEL = 0x20A;

        protected override void WndProc(ref Message m)
        {
            // Other messages, and wheel messages while focused, go through base.WndProc.
            if (m.Msg == WM_MOUSEWHEEL)
            {
                if (Focused == false)
                {
                    // An unfocused wheel message is returned here and never reaches base.WndProc.
                    m.Result = IntPtr.Zero; // Don't care...just return
                    return;
                }
            }
            base.WndProc(ref m);
        }
    }

    /// <summary>
    /// The button appearance renders each option as a flat toggle button, and AutoSize sizes it to
    /// its text.
    /// </summary>
    public class PartnerRadioButton : RadioButton
    {
        public PartnerRadioButton()
        {
            FlatStyle = FlatStyle.Flat;
            Appearance = Appearance.Button;
            AutoSize = true;
        }
    }
}
