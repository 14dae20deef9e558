/*
 * A PictureBox subclass that re-declares AllowDrop, passing its get and set straight through to
 * the base control.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    public class AllowDropPictureBox : PictureBox
    {
        public override bool AllowDrop
        {
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        public AllowDropPictureBox()
        {

        }
    }
}
