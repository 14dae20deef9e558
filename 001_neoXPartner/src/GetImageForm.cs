/*
 * Shows a source image beside its black-and-white version and lets the user move a threshold
 * slider to redo the conversion. The caller sets PrevBmp, Data, Bmp and Threshold before showing
 * the dialog. Each slider move rewrites Data from PrevBmp and swaps in a freshly cloned Bmp,
 * disposing the previous one. After OK the caller reads the final Threshold, Data and Bmp.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 取り込む画像の白黒化（しきい値）を確認・調整するダイアログ。
    /// PrevBmp が元画像、Data/Bmp がしきい値 Threshold で白黒化した結果。
    /// </summary>
    public class GetImageForm : CommonDialog, IUIAppColorSet
    {
        public Bitmap PrevBmp { get; set; } = null;
        public Bitmap Bmp { get; set; } = null;
        public byte[] Data { get; set; } = null;
        public int Threshold { get; set; } = 128;

        private PictureBox prevPictureBox, bmpPictureBox;
        private Label thresholdLabel;
        private TrackBar thresholdTrackBar;
        private Button okButton, cancelButton;
        /// <summary>
        /// True while Load positions the slider, so the ValueChanged handler skips rebuilding the
        /// image for that change.
        /// </summary>
        private bool isAutoSet = false;

        public GetImageForm()
        {
            InitializeComponent();
        }

        private void GetImageForm_Load(object sender, EventArgs e)
        {
            isAutoSet = true;
            // Clamps the stored threshold into the slider's 0..255 range, e.g. 300 becomes 255;
            // the Threshold property itself keeps its value until the slider is moved.
            thresholdTrackBar.Value = Math.Max(thresholdTrackBar.Minimum, Math.Min(thresholdTrackBar.Maximum, Threshold));
            thresholdLabel.Text = string.Format("しきい値: {0}", thresholdTrackBar.Value);
            isAutoSet = false;
            prevPictureBox.Image = PrevBmp;
            bmpPictureBox.Image = Bmp;
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void thresholdTrackBar_ValueChanged(object sender, EventArgs e)
        {
            // Without a source image or a data buffer there is nothing to convert, so even the
            // label is left alone.
            if (isAutoSet || PrevBmp == null || Data == null) return;
            Threshold = thresholdTrackBar.Value;
            thresholdLabel.Text = string.Format("しきい値: {0}", Threshold);
            // The buffer is zeroed first so the conversion starts from empty data rather than the
            // previous result.
            Array.Clear(Data, 0, Data.Length);
            ImageTransfer.TrasferBmp(PrevBmp, Threshold, Data);
            Bitmap old = Bmp;
            // BuildBmp の結果は共有バッファ上にあるので複製して持つ
            Bmp = (Bitmap)ImageTransfer.BuildBmp(Data, PrevBmp.Width, PrevBmp.Height).Clone();
            bmpPictureBox.Image = Bmp;
            // The old bitmap is disposed only after the picture box has been given the new one.
            if (old != null) old.Dispose();
        }

        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            prevPictureBox = new PictureBox { BorderStyle = BorderStyle.FixedSingle, Location = new Point(12, 12), Size = new Size(240, 240), SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
            bmpPictureBox = new PictureBox { BorderStyle = BorderStyle.FixedSingle, Location = new Point(262, 12), Size = new Size(240, 240), SizeMode = PictureBoxSizeMode.Zoom, BackColor = Color.White };
            thresholdLabel = new Label { AutoSize = true, Location = new Point(12, 264) };
            thresholdTrackBar = new TrackBar { Location = new Point(120, 258), Size = new Size(382, 45), Minimum = 0, Maximum = 255, TickFrequency = 16 };
            thresholdTrackBar.ValueChanged += thresholdTrackBar_ValueChanged;
            okButton = new Button { Location = new Point(326, 308), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(417, 308), Size = new Size(85, 25), Text = "キャンセル" };
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(514, 345);
            Controls.AddRange(new Control[] { prevPictureBox, bmpPictureBox, thresholdLabel, thresholdTrackBar, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "GetImageForm";
            Text = "画像の取り込み";
            Load += GetImageForm_Load;
        }
    }
}
