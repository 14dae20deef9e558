using System;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// NumericUpDown that, like PartnerComboBox, ignores the mouse wheel while it has no focus, so
    /// scrolling a property panel does not change the values under the pointer.
    /// </summary>
    public class PartnerNumericUpDown : NumericUpDown
    {
        private const int WM_MOUSEWHEEL = 0x20A;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_MOUSEWHEEL && !ContainsFocus)
            {
                m.Result = IntPtr.Zero;
                return;
            }
            base.WndProc(ref m);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            if (!ContainsFocus) return;
            base.OnMouseWheel(e);
        }
    }
}
