/*
 * Paints menu item backgrounds in flat colors: the hover color while an item is selected, the
 * press color while it is pressed, and the normal professional look otherwise.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    public class PartnerMenuItemRender : ToolStripProfessionalRenderer
    {
        public System.Drawing.Color mouseOverColor;
        public System.Drawing.Color mouseDownColor;

        /// <summary>
        /// Selected is tested first, so an item that is both selected and pressed gets the hover
        /// color. The fill starts at 0,0 because it uses only the item's width and height.
        /// </summary>
        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            if (e.Item.Selected == true)
            {
                var g = e.Graphics;
                var brush = new System.Drawing.SolidBrush(mouseOverColor);

                g.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, e.Item.Bounds.Width, e.Item.Bounds.Height));

                brush.Dispose();
            }
            else if (e.Item.Pressed == true)
            {
                var g = e.Graphics;
                var brush = new System.Drawing.SolidBrush(mouseDownColor);

                g.FillRectangle(brush, new System.Drawing.Rectangle(0, 0, e.Item.Bounds.Width, e.Item.Bounds.Height));

                brush.Dispose();
            }
            else
                base.OnRenderMenuItemBackground(e);
        }
    }
}
