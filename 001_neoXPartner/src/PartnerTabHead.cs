using System.Drawing;

namespace neoXPartner
{
    /// <summary>
    /// One tab of a PartnerTabHeader. The *1 colours are used while the tab is not selected, the
    /// *2 colours while it is. A button tab (isButton) opens its page's menu instead of the page.
    /// </summary>
    public class PartnerTabHead
    {
        public string key = "";
        public string text = "";
        public int index = -1;
        public bool isButton = false;
        public Color headerFlagColor1 = Color.Transparent;
        public Color headerFlagColor2 = Color.SteelBlue;
        public Color headerBackColor1 = Color.White;
        public Color headerBackColor2 = Color.White;
        public Color headerForeColor1 = Color.Black;
        public Color headerForeColor2 = Color.Black;
        /// <summary>Area last drawn, used for hit tests.</summary>
        public Rectangle bounds = Rectangle.Empty;
    }
}
