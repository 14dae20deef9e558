using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Button that opens a formula editor; its text is red while a formula is set and
    /// defaultForeColor (set by the UI colour setting) when none is.
    /// </summary>
    public class PartnerFormulaButton : Button
    {
        public Color defaultForeColor = Color.Black;

        public void ResetFormulaColor(bool hasFormula)
        {
            ForeColor = hasFormula ? Color.Red : defaultForeColor;
        }
    }
}
