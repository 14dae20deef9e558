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

        // Mono leaves ChangingText set when the text shown was already right, so the next typed change
        // was taken as the control's own and lost unless Return was pressed; .NET clears it here too.
        protected override void UpdateEditText()
        {
            base.UpdateEditText();
            ChangingText = false;
        }
    }
}
