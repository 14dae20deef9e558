using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Shows the picture of the current layout, scaled to fit and centred. The owner sets the
    /// picture with SetLayoutImage; the previous picture is kept until then.
    /// </summary>
    public class LayoutPreview : UserControl
    {
        private Image layoutImage = null;

        public LayoutPreview()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BackColor = Color.White;
        }

        public void SetLayoutImage(Image img)
        {
            layoutImage = img;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (layoutImage == null) return;
            LayoutPreviewEx.DrawFit(e.Graphics, layoutImage, ClientRectangle, 4);
        }
    }

    /// <summary>
    /// Preview pane beside the label editor (see LayoutView). It draws layoutImg turned by rot and
    /// scaled to fit; isTowPage marks a two-page label, whose halves are divided by a line.
    /// </summary>
    public class LayoutPreviewEx : UserControl, IUIAppColorSet
    {
        public Bitmap layoutImg = null;
        public LayoutView owner = null;
        public LabelRotation rot = LabelRotation.R0;
        public bool isTowPage = false;

        public LayoutPreviewEx()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            BorderStyle = BorderStyle.FixedSingle;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetFont(this);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (layoutImg == null) return;
            using (Bitmap b = (Bitmap)layoutImg.Clone())
            {
                switch (rot)
                {
                    case LabelRotation.R90: b.RotateFlip(RotateFlipType.Rotate90FlipNone); break;
                    case LabelRotation.R180: b.RotateFlip(RotateFlipType.Rotate180FlipNone); break;
                    case LabelRotation.R270: b.RotateFlip(RotateFlipType.Rotate270FlipNone); break;
                }
                Rectangle r = DrawFit(e.Graphics, b, ClientRectangle, 6);
                if (isTowPage)
                {
                    using (Pen p = new Pen(Color.Gray) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                    {
                        if (r.Width >= r.Height) e.Graphics.DrawLine(p, r.Left + r.Width / 2, r.Top, r.Left + r.Width / 2, r.Bottom);
                        else e.Graphics.DrawLine(p, r.Left, r.Top + r.Height / 2, r.Right, r.Top + r.Height / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Draws img inside area less margin, keeping its proportions, and returns where it went.
        /// </summary>
        internal static Rectangle DrawFit(Graphics g, Image img, Rectangle area, int margin)
        {
            int w = area.Width - margin * 2, h = area.Height - margin * 2;
            if (w <= 0 || h <= 0 || img.Width <= 0 || img.Height <= 0) return Rectangle.Empty;
            float s = System.Math.Min((float)w / img.Width, (float)h / img.Height);
            int dw = (int)(img.Width * s), dh = (int)(img.Height * s);
            Rectangle r = new Rectangle(area.Left + (area.Width - dw) / 2, area.Top + (area.Height - dh) / 2, dw, dh);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            g.DrawImage(img, r);
            g.DrawRectangle(Pens.Gray, r.X - 1, r.Y - 1, r.Width + 1, r.Height + 1);
            return r;
        }
    }
}
