/*
 * Declares one method through which an implementer supplies a Windows Forms context menu.
 */
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl
{
    public interface IShowMenuRibbonButton
    {
        ContextMenuStrip GetMenu();
    }
}
