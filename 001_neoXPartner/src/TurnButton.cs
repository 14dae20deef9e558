/*
 * A button that, in style 1, paints its label turned a quarter turn. It draws into an offscreen
 * bitmap whose width and height are swapped, then rotates that bitmap 90 degrees clockwise onto
 * the control. In style 0 it uses the standard button drawing with ButtonText as Text. The mouse
 * overrides set two flags that OnPaint reads to pick the back color, with pressed taking
 * precedence over hovered.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace neoXPartner
{
    public class TurnButton : Button
    {
        /// <summary>
        /// 1 paints rotated text and 0 paints the standard button; any other value paints nothing,
        /// since neither branch runs.
        /// </summary>
        public int style = 1;
        public string ButtonText = "";
        private bool isMouse = false, isMouseD = false;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            isMouse = true;
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            isMouse = false;
        }
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            base.OnMouseDown(mevent);
            isMouseD = true;
        }
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
            isMouseD = false;
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (style == 1)
            {
                // Text is cleared so the base painter draws no label and ButtonText shows only in
                // rotated form.
                this.Text = "";
                base.OnPaint(pe);
                int center_x = this.Size.Width / 2;
                int center_y = this.Size.Height / 2;
                SizeF sizeF = pe.Graphics.MeasureString(ButtonText, this.Font);
                // Height and width are swapped, so a 30x100 control gets a 100x30 bitmap, which
                // becomes 30x100 again after rotation.
                Bitmap bitmap = new Bitmap(this.Height, this.Width);
                Graphics g = Graphics.FromImage(bitmap);
                g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                g.SmoothingMode = SmoothingMode.HighQuality;
                Brush bBack = new SolidBrush(this.BackColor);
                if (isMouseD)
                {
                    bBack.Dispose();
                    bBack = new SolidBrush(this.FlatAppearance.MouseDownBackColor);
                }
                else if (isMouse)
                {
                    bBack.Dispose();
                    bBack = new SolidBrush(this.FlatAppearance.MouseOverBackColor);
                }
                g.FillRectangle(bBack, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
                bBack.Dispose();
                Brush bFore = new SolidBrush(this.ForeColor);
                // Centers are swapped because the bitmap is unrotated: for a 30x100 control and
                // 40x12 text, x = 50 - 20 = 30 and y = 15 - 6 = 9.
                g.DrawString(ButtonText, this.Font, bFore, center_y - (int)sizeF.Width / 2, center_x - (int)sizeF.Height / 2);
                bFore.Dispose();
                g.Dispose();
                // A clockwise turn makes the text read from top to bottom on the control.
                bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                pe.Graphics.DrawImage(bitmap, 0, 0);
                bitmap.Dispose();
            }
            if (style == 0)
            {
                this.Text = ButtonText;
                base.OnPaint(pe);
            }
        }
    }
}
