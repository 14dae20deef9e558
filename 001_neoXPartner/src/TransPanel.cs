/*
 * Panel with the WS_EX_TRANSPARENT extended style whose background painting can be turned off
 * through isTrans, plus a static list that hides, shows or initializes every registered panel at
 * once. Panels enter the list only when callers add them.
 */
using System.Collections.Generic;
using System.Windows.Forms;


// Create empty transparent panel
namespace neoXPartner
{
    public class TransPanel : Panel //publicly inherited from Panel
    {
        public CheckControl owner = null;
        public bool isTrans = false;
        // constructor
        public TransPanel()
            : base() // calling the base (Panel) constructor
        {
            CreateParams.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x00000020; // WS_EX_TRANSPARENT
                return cp;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // With isTrans set, the background is not filled, leaving whatever lies underneath
            // visible.
            if (!isTrans)
            {
                base.OnPaintBackground(e);
            }
        }
    }

    public static class TransPanelList
    {
        public static void HideAllPanel()
        {
            panels.ForEach(delegate (TransPanel p) { p.Visible = false; });
        }
        public static void ShowAllPanel()
        {
            // Each panel is brought to the front before being shown, so later panels in the list
            // end up above earlier ones where they overlap.
            panels.ForEach(delegate (TransPanel p) { p.BringToFront(); p.Visible = true; });
        }
        public static void InitAllPanel()
        {
            // Panels without an owner are skipped.
            panels.ForEach(delegate (TransPanel p) { if (p.owner != null) p.owner.Init(); });
        }
        public static List<TransPanel> panels = new List<TransPanel>();
    }
}
