/*
 * Grid that, while no cell is being edited, turns Ctrl+C, Ctrl+V, Ctrl+X, Delete and Backspace
 * into the CopyPreset, PastePreset, CutPreset and DeletePreset events and makes Enter act as Tab.
 */
using System.Windows.Forms;

namespace neoXPartner
{
    public class SimpleDataGridView : DataGridView
    {
        public delegate void PresetCopy();
        public delegate void PresetCut();
        public delegate void PresetPaste();
        public delegate void PresetDelete();
        public event PresetCopy CopyPreset;
        public event PresetCut CutPreset;
        public event PresetPaste PastePreset;
        public event PresetDelete DeletePreset;
        private DataGridViewCell edittingCell = null;
        /// <summary>
        /// Callers set this to the cell under edit and back to null afterwards. While it is
        /// non-null, every key goes to the base grid, so the editing control receives the clipboard
        /// and delete keys.
        /// </summary>
        public DataGridViewCell EdittingCell
        {
            set { edittingCell = value; }
            get { return edittingCell; }
        }
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool cut = false;
            if (edittingCell == null)
            {
                //複製貼上
                if ((keyData == (Keys.C | Keys.Control)))
                {
                    if (cut == false)
                    {
                        if (CopyPreset != null)
                        {
                            CopyPreset();
                        }
                    }
                    // Returning true marks the key as handled even when nobody subscribes, so the
                    // grid's own copy handling never runs outside editing.
                    return true;
                }
                else if ((keyData == (Keys.V | Keys.Control)))
                {
                    if (cut == false)
                    {
                        if (PastePreset != null)
                        {
                            PastePreset();
                        }
                    }
                    return true;
                }
                else if ((keyData == (Keys.X | Keys.Control)))
                {
                    if (cut == false)
                    {
                        if (CutPreset != null)
                        {
                            CutPreset();
                        }
                    }
                    return true;
                }
                //Enter鍵
                if (keyData == Keys.Enter)
                {
                    // Queues a Tab keystroke, so Enter moves to the next cell the way Tab does
                    // instead of making the grid's default Enter move.
                    SendKeys.Send("{TAB}");
                    return true;
                }
                // Backspace is routed to DeletePreset the same way as Delete.
                if (keyData == Keys.Delete || keyData == Keys.Back)
                {
                    if (cut == false)
                    {
                        if (DeletePreset != null)
                        {
                            DeletePreset();
                        }
                    }
                    return true;
                }

            }


            return base.ProcessCmdKey(ref msg, keyData);
        }
    }

}
