/*
 * Shows one image in a zoomed picture box, sized to the image but capped at three quarters of the
 * primary screen's working area in each direction; Escape closes it. The form disposes the image
 * when it closes, so the caller must not use it afterwards.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 画像を表示するだけのウィンドウ（画面キャプチャーの確認用）
    /// </summary>
    public class ShowImageForm : Form, IUIAppColorSet
    {
        private PictureBox imagePictureBox;

        public ShowImageForm(Image image)
        {
            InitializeComponent();
            imagePictureBox.Image = image;
            if (image != null)
            {
                Rectangle wa = Screen.PrimaryScreen.WorkingArea;
                // Example: a 1920x1080 working area caps the client at 1440x810, so a 2000x600
                // image gets a 1440x600 client and Zoom scales it down.
                ClientSize = new Size(Math.Min(image.Width, wa.Width * 3 / 4), Math.Min(image.Height, wa.Height * 3 / 4));
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (imagePictureBox.Image != null) imagePictureBox.Image.Dispose();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            imagePictureBox = new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom };
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(400, 600);
            Controls.Add(imagePictureBox);
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            KeyPreview = true;
            KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) Close(); };
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ShowImageForm";
            Text = "画面キャプチャー";
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}
