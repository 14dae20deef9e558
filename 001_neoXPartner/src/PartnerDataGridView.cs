/*
 * Highlights the row under the mouse pointer. Cell-enter and mouse-leave events record the hovered
 * row index and invalidate only the previous and new rows. When a row is pre-painted, the hovered
 * row gets MouseMoveColor as its back colour unless it is selected, and every other row has its
 * back colour cleared.
 */
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// DataGridView that paints the row under the mouse pointer in MouseMoveColor.
    /// </summary>
    public class PartnerDataGridView : DataGridView
    {
        private Color mouseMoveColor = Color.LightGray;
        private int hotRow = -1;

        public Color MouseMoveColor
        {
            get { return mouseMoveColor; }
            set { mouseMoveColor = value; Invalidate(); }
        }

        protected override void OnCellMouseEnter(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseEnter(e);
            SetHotRow(e.RowIndex);
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);
            SetHotRow(-1);
        }

        private void SetHotRow(int row)
        {
            // Moving between cells of the same row does not repaint anything.
            if (row == hotRow) return;
            int old = hotRow;
            hotRow = row;
            // The range checks skip -1, which is what a header cell enter and a mouse leave pass.
            // They also skip an index left over from a row that has since been removed.
            if (old >= 0 && old < Rows.Count) InvalidateRow(old);
            if (hotRow >= 0 && hotRow < Rows.Count) InvalidateRow(hotRow);
        }

        protected override void OnRowPrePaint(DataGridViewRowPrePaintEventArgs e)
        {
            if (e.RowIndex == hotRow && !Rows[e.RowIndex].Selected)
            {
                Rows[e.RowIndex].DefaultCellStyle.BackColor = mouseMoveColor;
            }
            else
            {
                // Color.Empty makes the row fall back to its inherited style, which drops the
                // highlight from a row that is no longer hot or has been selected.
                Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.Empty;
            }
            base.OnRowPrePaint(e);
        }
    }
}
