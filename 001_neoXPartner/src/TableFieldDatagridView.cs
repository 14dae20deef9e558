/*
 * A DataGridView that moves focus as Tab does when Enter is pressed, and after each repaint writes
 * "Key" into the third cell of the first row, in white when that cell is selected.
 */
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// EnterキーをTabキーとして扱い、先頭行に「Key」の文字を描くDataGridView。
    /// </summary>
    public class TableFieldDatagridView : DataGridView
    {
        // Tabキーに置き換える
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Return)
            {
                // Returning true marks Enter as handled, so the grid's own Enter behaviour does
                // not run.
                SendKeys.Send("{TAB}");
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        // [KEY]の文字を描く
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Rows.Count <= 1)
            {
                return;
            }
            if (Columns.Count <= 2)
            {
                return;
            }

            Font myFont = new Font("Ms gothic", 9);
            int x = 0;
            int y = 0;

            // Centres the text vertically in row 0; a 22-pixel row with a 12-pixel font gives 5
            // pixels below the header.
            y = ColumnHeadersHeight + ((Rows[0].Height - myFont.Height) / 2);
            // The left edge of the third column lies past the row header and the first two column
            // widths.
            x = RowHeadersWidth + Columns[0].Width + Columns[1].Width;

            Graphics g = e.Graphics;
            Brush pen = Brushes.Black;

            if (Rows[0].Cells[2].Selected)
            {
                pen = Brushes.White;
            }

            g.DrawString("Key", myFont, pen, new PointF(x, y));
            // The font is created on every paint, so it is released here.
            myFont.Dispose();
        }
    }
}
