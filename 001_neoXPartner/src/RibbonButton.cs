/*
 * Button that records its back color when pressed and repaints immediately after the base press
 * handling.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

using System.Drawing.Design;

namespace neoXPartner
{
    public class RibbonButton : Button
    {
        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            tmpC = this.BackColor;
            base.OnMouseDown(mevent);
            Refresh();
        }

        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            base.OnMouseUp(mevent);
        }

        private Color tmpC;


    }
}
