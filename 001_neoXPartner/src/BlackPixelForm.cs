/*
 * Counts the dark pixels in the bitmap of the child layout lyt, shows the image and the share of
 * black dots. The caller sets lyt before showing the form; Load does all the work and falls back
 * to a message when there is no layout or no bitmap. The bitmap stays on the picture box until the
 * form closes and is disposed there.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 子レイアウト lyt を描画したときの黒ドット数と黒率を表示するダイアログ
    /// </summary>
    public class BlackPixelForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Read only in Load, so it must be set before the dialog is shown.
        /// </summary>
        public ChildLayout lyt = null;

        private PictureBox layoutPictureBox;
        private Label resultLabel;
        private Button closeButton;

        public BlackPixelForm()
        {
            InitializeComponent();
        }

        private void BlackPixelForm_Load(object sender, EventArgs e)
        {
            Bitmap bmp = lyt != null ? lyt.GetBmp() : null;
            if (bmp != null)
            {
                // The product is taken in long so that width times height cannot overflow int on
                // large labels.
                long black = 0, all = (long)bmp.Width * bmp.Height;
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // A pixel counts as black when it is not fully transparent and its darkest
                        // channel is below 128. For example (200,100,220) counts because 100 <
                        // 128, while (200,200,200) and any pixel with alpha 0 do not.
                        if (c.A > 0 && Math.Min(c.R, Math.Min(c.G, c.B)) < 128) black++;
                    }
                layoutPictureBox.Image = bmp;
                // With 1,000 black dots out of 40,000 this shows 2.50%; the all > 0 check keeps an
                // empty bitmap from dividing by zero.
                resultLabel.Text = string.Format("全ドット数: {0:#,0}　黒ドット数: {1:#,0}　黒率: {2:0.00}%", all, black, all > 0 ? black * 100.0 / all : 0.0);
            }
            else
            {
                resultLabel.Text = "ラベルが設定されていません。";
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Disposes the bitmap the picture box still holds once the form is gone.
            if (layoutPictureBox.Image != null) layoutPictureBox.Image.Dispose();
            base.OnFormClosed(e);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(closeButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            layoutPictureBox = new PictureBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                BorderStyle = BorderStyle.FixedSingle, BackColor = Color.White, Location = new Point(12, 12), Size = new Size(420, 300), SizeMode = PictureBoxSizeMode.Zoom,
            };
            resultLabel = new Label { Anchor = AnchorStyles.Bottom | AnchorStyles.Left, AutoSize = true, Location = new Point(12, 322) };
            closeButton = new Button { Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(347, 346), Size = new Size(85, 25), Text = "閉じる" };
            closeButton.Click += (s, e) => DoOk();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(444, 383);
            Controls.AddRange(new Control[] { layoutPictureBox, resultLabel, closeButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "BlackPixelForm";
            Text = "黒率";
            Load += BlackPixelForm_Load;
        }
    }
}
