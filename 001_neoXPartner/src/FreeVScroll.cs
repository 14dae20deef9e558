using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Vertical scroll bar of the label view. The view itself clamps Value to
    /// Maximum - LargeChange and grows free-size labels when scrolled past the end.
    /// </summary>
    public class FreeVScroll : VScrollBar
    {
    }
}
