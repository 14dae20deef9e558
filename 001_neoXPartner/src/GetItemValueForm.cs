/*
 * Shows and edits per-item values of a layout in two modal dialogs, plus a small key/caption
 * holder. GetItemValueForm lists each item of clyt with its special value and Tag value as
 * five-digit strings, reformats cells after editing, checks every filled cell against 0 to 99999
 * on OK and only then writes the numbers back into the items, copying them to same-id items of
 * sibling layouts for items that IsDataSourceInput accepts. InputArrangeForm keeps the grid table
 * itemGrid and the list inputOrder in step by index while rows are moved with buttons, by drag and
 * drop or by automatic ordering, and can open a nested copy of itself to edit the print-time order
 * held in showItems. Both forms read the edit permission from the current PartnerData, and with it
 * turned off the grid and the OK and ordering buttons cannot change anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;

namespace neoXPartner
{

    public partial class GetItemValueForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Layout whose items are listed; it must be set before the form loads, since
        /// GetItemValueForm_Load and SetValueToLayout read clyt.items and clyt.owner.
        /// </summary>
        public ChildLayout clyt = null;
        /// <summary>
        /// Becomes true in SetValueToLayout only when a special value or Tag value of one of clyt's
        /// own items actually changes; writes to sibling layouts do not set it.
        /// </summary>
        public bool modify { get; set; } = false;

        public GetItemValueForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 画面ロード時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetItemValueForm_Load(object sender, EventArgs e)
        {
            // Edit permission comes from the current partner data; when it is off, the grid turns
            // read-only and OK is disabled at the end of this method.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            bool enableEditAll = pdata.passwordManager.IsEnableEditAll();
            List<LayoutItemBase> itemList = clyt.items.ToList();
            // Four untyped columns: caption, special value, Tag value and the item id, which stays
            // hidden and is the key that SetValueToLayout looks items up by.
            DataTable dt = new DataTable();
            //項目名,項目特殊値,tag値, 項目id の4つ
            for (int i = 0; i < 4; i++)
            {
                DataColumn dc = new DataColumn();
                dt.Columns.Add(dc);
            }
            //テーブルに明細をセットする
            itemList.ForEach(a =>
            {
                DataRow dr = dt.NewRow();
                // When ProgramSetting.IsAddVerDev() returns true, the id is appended to the
                // caption, e.g. caption "Price" with id "12" shows as "Price(12)".
                dr[0] = ProgramSetting.IsAddVerDev() ? string.Format("{0}({1})", a.itemBase.caption, a.itemBase.id) : a.itemBase.caption;
                // Zero and negative values show as an empty cell; positive ones are padded to five
                // digits, e.g. 42 becomes "00042" and 123456 stays "123456".
                dr[1] = a.itemBase.userDefineValue > 0 ? a.itemBase.userDefineValue.ToString("00000") : "";
                dr[2] = a.itemBase.tag > 0 ? a.itemBase.tag.ToString("00000") : "";
                dr[3] = a.itemBase.id;
                dt.Rows.Add(dr);
            });
            // Column settings are applied after binding, because the DataGridView creates its
            // columns from the DataTable only once DataSource is set.
            itemsDataGridView.DataSource = dt;
            itemsDataGridView.Columns[0].HeaderText = "項目";
            itemsDataGridView.Columns[0].Width = 200;
            itemsDataGridView.Columns[0].ReadOnly = true;
            itemsDataGridView.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            itemsDataGridView.Columns[1].HeaderText = "項目特殊値";
            itemsDataGridView.Columns[2].HeaderText = "Tag値";
            itemsDataGridView.Columns[3].Visible = false;
            // Appearance is applied after the columns exist, so the grid styling also reaches the
            // generated columns.
            ResetUI(UIAPPSettingManager.Setting);
            okbutton.Enabled = enableEditAll;
            itemsDataGridView.ReadOnly = !enableEditAll;
        }

        /// <summary>
        /// キャンセルボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void closeButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// セル編集後
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemsDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Runs after every cell edit, so typed numbers are padded at once, e.g. "7" becomes
            // "00007".
            RefreshData();
        }

        /// <summary>
        /// データグリッドに表示されているデータを再表示する
        /// </summary>
        private void RefreshData()
        {
            // Only columns 1 and 2 are touched; cells that do not parse as an unsigned number,
            // including empty ones and text, are left as typed so CheckValue can report them on
            // OK.
            for (int i = 0; i < this.itemsDataGridView.Rows.Count; i++)
            {
                DataGridViewRow dr = this.itemsDataGridView.Rows[i];
                for (int j = 1; j < 3; j++)
                {
                    DataGridViewCell item = dr.Cells[j];
                    uint tmp;
                    if (uint.TryParse(item.Value.ToString(), out tmp))
                    {
                        item.Value = tmp.ToString("00000");
                    }
                }
            }
        }
        
        /// <summary>
        /// OKボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okbutton_Click(object sender, EventArgs e)
        {
            DoOk();
        }

        /// <summary>
        /// The order is required: nothing is written to the layout unless every cell passes the
        /// check, and setting DialogResult to OK is what closes the modal dialog, so a failed check
        /// keeps it open with the bad cell in edit mode.
        /// </summary>
        protected override void DoOk()
        {
            if(!CheckValue()) return;
            SetValueToLayout();
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// 入力形式チェック
        /// </summary>
        /// <returns></returns>
        private bool CheckValue()
        {
            //入力形式チェック
            for (int i = 0; i < this.itemsDataGridView.RowCount; i++)
            {
                for(int j=1; j < 3; j++)
                {
                    // Empty cells are allowed and mean no value; any other text must parse as an
                    // unsigned number no larger than 99999, so "-1", "abc" and "100000" are all
                    // rejected.
                    string str = this.itemsDataGridView.Rows[i].Cells[j].Value.ToString();
                    if (str != "")
                    {
                        uint tmp;
                        if (!(uint.TryParse(str, out tmp) && tmp >= 0 && tmp <= 99999))
                        {
                            // Stops at the first bad cell in row order, column 1 before column 2,
                            // shows the range 0 to 99999, then selects that cell and opens it for
                            // editing.
                            MessageBox.Show(string.Format(MessageRes.DataLenError, 0, 99999), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            this.itemsDataGridView.CurrentCell = this.itemsDataGridView.Rows[i].Cells[j];
                            this.itemsDataGridView.BeginEdit(true);
                            return false;
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// データグリッドの値をレイアウトにセットする
        /// </summary>
        private void SetValueToLayout()
        {
            for (int i = 0; i < this.itemsDataGridView.RowCount; i++)
            {
                // Each row is matched back to its item through the hidden id in column 3; rows
                // whose id no longer resolves in clyt.items are skipped.
                string userDefineValueStr = this.itemsDataGridView.Rows[i].Cells[1].Value.ToString();
                string tagValueStr = this.itemsDataGridView.Rows[i].Cells[2].Value.ToString();
                string itemId = this.itemsDataGridView.Rows[i].Cells[3].Value.ToString();
                int userDefineValue, tagValue;
                LayoutItemBase item = clyt.items[itemId];
                if (item == null) continue;
                // An empty cell fails to parse, so the item keeps its existing value; values
                // already passed CheckValue, so anything that parses fits in an int.
                if (int.TryParse(userDefineValueStr, out userDefineValue))
                {
                    if (item.itemBase.userDefineValue != userDefineValue)
                    {
                        modify = true;
                    }
                    item.itemBase.userDefineValue = userDefineValue;
                }
                if (int.TryParse(tagValueStr, out tagValue))
                {
                    if(item.itemBase.tag != tagValue)
                    {
                        modify = true;
                    }
                    item.itemBase.tag = tagValue;
                }
                //フォルダ単位
                if(item.IsDataSourceInput())
                {
                    // For these items the resulting values are copied to the item with the same id
                    // in every other child layout of the same owner; clyt itself is skipped by
                    // comparing cid.
                    foreach(ChildLayout tmp in clyt.owner.childLayouts)
                    {
                        if(tmp.cid == clyt.cid)
                        {
                            continue;
                        }
                        var tmpItem = tmp.items[itemId];
                        if (tmpItem != null)
                        {
                            tmpItem.itemBase.userDefineValue = item.itemBase.userDefineValue;
                            tmpItem.itemBase.tag = item.itemBase.tag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// キーボードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void itemsDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            //セル編集中は何もしない
            if (itemsDataGridView.CurrentCell.IsInEditMode) return;
            // Delete and Backspace clear values for whatever is selected, rows, whole columns or
            // single cells, and only in columns 1 and 2; the caption and the hidden id are never
            // blanked.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                //行選択
                foreach (DataGridViewRow rw in this.itemsDataGridView.SelectedRows)
                {
                    rw.Cells[1].Value = "";
                    rw.Cells[2].Value = "";
                }
                //列選択
                foreach (DataGridViewColumn col in this.itemsDataGridView.SelectedColumns)
                {
                    // Column 0 holds the caption and column 3 the id that SetValueToLayout relies
                    // on, so they are excluded from column clearing.
                    if (col.Index == 0|| col.Index == 3) continue;
                    foreach (DataGridViewRow rw in this.itemsDataGridView.Rows)
                    {
                        rw.Cells[col.Index].Value = "";
                    }
                }
                //セル選択
                foreach (DataGridViewCell cell in this.itemsDataGridView.SelectedCells)
                {
                    if (cell.ColumnIndex == 1 || cell.ColumnIndex == 2)
                    {
                        cell.Value = "";
                    }
                }
            }
        }

        #region 見た目の設定
        /// <summary>
        /// Called from GetItemValueForm_Load with the application-wide setting; copies colors to
        /// the form and styles the grid, both buttons and the font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetDataGridView(this.itemsDataGridView);
            setting.SetButtonAppearance(this.okbutton);
            setting.SetButtonAppearance(this.closeButton);
            setting.SetFont(this);
        }
        #endregion

    }

    /// <summary>
    /// 入力順変更ダイアログ
    /// </summary>
    public partial class InputArrangeForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// 表示・入力項目
        /// </summary>
        public List<InputOrder> inputOrder = null;
        /// <summary>
        /// レイアウト
        /// </summary>
        public ChildLayout clyt = null;
        /// <summary>
        /// True for the input-order dialog; false for the nested print-order dialog that
        /// printOrderButton_Click opens, which hides the print button and retitles the form in
        /// InputArrangeForm_Load.
        /// </summary>
        public bool isInput = true;
        /// <summary>
        /// 印刷前一時表示順
        /// </summary>
        private List<string> tmpShowItems = new List<string>();

        /// <summary>
        /// 基本表示・入力要素キー
        /// </summary>
        public List<string> showItems = new List<string>();
        //ドラッグアンドドロップのイベントにいったん用
        private int indexOfItemUnderMouseToDrag = -1;
        /// <summary>
        /// Row indexes used during drag and drop; -1 means no row, and indexOfItemUnderMouseOver is
        /// the row that RowPostPaint marks with a red line.
        /// </summary>
        private int indexOfItemUnderMouseToDrop = -1;
        private int indexOfItemUnderMouseOver = -1;
        /// <summary>
        /// Area around the mouse-down point that the pointer must leave before a drag starts; Empty
        /// means no drag is pending.
        /// </summary>
        private Rectangle dragBoxFromMouseDown = Rectangle.Empty;

        /// <summary>
        /// Single-column table of captions bound to the grid; row i always corresponds to
        /// inputOrder[i], so every move updates both in the same way.
        /// </summary>
        DataTable itemGrid = new DataTable();

        public InputArrangeForm()
        {
            InitializeComponent();
            // Starts with an empty list so a caller can add entries before showing the form, as
            // printOrderButton_Click does.
            inputOrder = new List<InputOrder>();
            // The up and down buttons show only their images.
            this.upButton.Text = "";
            this.downButton.Text = "";
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// 上移動クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upButton_Click(object sender, EventArgs e)
        {
            // Only the first selected row moves; the grid allows single full-row selection, so
            // that is the whole selection.
            if (!(inputDataGridView.SelectedRows.Count > 0)) return;
            int rowSeq = inputDataGridView.SelectedRows[0].Index;
            if (!(rowSeq > 0)) return;
            //1行目は編集不可
            if (clyt.owner.IsCopyLayout())
            {
                // With a copy layout row 0 is fixed, so row 1 cannot move up either, since that
                // would displace row 0.
                if (!(rowSeq > 1)) return;
            }
            // Example: with rowSeq 3 the captions of rows 2 and 3 swap, inputOrder[3] moves to
            // index 2, and the selection follows the row to index 2.
            string temp = itemGrid.Rows[rowSeq -1][0].ToString();
            itemGrid.Rows[rowSeq - 1][0] = itemGrid.Rows[rowSeq][0].ToString();
            itemGrid.Rows[rowSeq][0] = temp;

            InputOrder tmp = this.inputOrder[rowSeq];
            this.inputOrder.RemoveAt(rowSeq);
            this.inputOrder.Insert(rowSeq - 1, tmp);

            inputDataGridView.SelectedRows[0].Selected = false;
            inputDataGridView.Rows[rowSeq- 1].Selected = true;
        }

        /// <summary>
        /// 下移動クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downButton_Click(object sender, EventArgs e)
        {
            if (!(inputDataGridView.SelectedRows.Count > 0)) return;
            int rowSeq = inputDataGridView.SelectedRows[0].Index;
            // The last row cannot move down, and with a copy layout row 0 cannot move down,
            // keeping row 0 fixed.
            if (!(rowSeq < inputDataGridView.Rows.Count - 1)) return;
            if (clyt.owner.IsCopyLayout())
            {
                if (!(rowSeq > 0)) return;
            }
            string temp = itemGrid.Rows[rowSeq + 1][0].ToString();
            itemGrid.Rows[rowSeq + 1][0] = itemGrid.Rows[rowSeq][0].ToString();
            itemGrid.Rows[rowSeq][0] = temp;

            InputOrder tmp = this.inputOrder[rowSeq];
            this.inputOrder.RemoveAt(rowSeq);
            this.inputOrder.Insert(rowSeq + 1, tmp);

            inputDataGridView.SelectedRows[0].Selected = false;
            inputDataGridView.Rows[rowSeq + 1].Selected = true;
        }

        /// <summary>
        /// ロード時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputArrangeForm_Load(object sender, EventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            bool enableEditAll = pdata.passwordManager.IsEnableEditAll();
            //やむを得ず項目入力情報は入力画面かどうかに関わらず全部の項目を取得する
            DataColumn col = new DataColumn();
            // The column is created once here; InitInput only clears and refills rows, so it must
            // not be called before this line.
            this.itemGrid.Columns.Add(col);
            InitInput();

            // The working copy of the print order is taken before the check below, so both lists
            // are emptied together when the layout's first show item is missing from its items.
            tmpShowItems.AddRange(showItems);
            if (clyt.items[clyt.header.firstShowItem] == null)
            {
                showItems.Clear();
                tmpShowItems.Clear();
            }
            if (!this.isInput)
            {
                this.Text = "確認表示順番";
                this.printOrderButton.Visible = false;
                // Hiding the print button leaves a gap, so the form is shortened by the button
                // height and OK and Cancel are lifted by the same amount.
                this.Height -= this.printOrderButton.Height;
                this.okButton.Top -= this.printOrderButton.Height;
                this.cancelButton.Top -= this.printOrderButton.Height;
            }
            upButton.Enabled = enableEditAll;
            downButton.Enabled = enableEditAll;
            okButton.Enabled = enableEditAll;
            autoSetInputOrderButton.Enabled = enableEditAll;
        }

        /// <summary>
        /// 入力順一覧を表示する
        /// </summary>
        private void InitInput()
        {
            // Rebuilds every row from inputOrder, so it is called after any change that replaces
            // the list, such as automatic ordering.
            this.itemGrid.Rows.Clear();
            foreach (InputOrder tmp in this.inputOrder)
            {
                DataRow dr = this.itemGrid.NewRow();
                dr[0] = tmp.caption;
                this.itemGrid.Rows.Add(dr);
            }
            this.inputDataGridView.DataSource = this.itemGrid;
            foreach (DataGridViewRow dgvr in this.inputDataGridView.Rows)
            {
                dgvr.ReadOnly = true;
            }
            // Rows are read-only so a click never starts editing, and the single column is as wide
            // as the grid, leaving no empty area to the right.
            this.inputDataGridView.Columns[0].Width = this.inputDataGridView.Width;
        }

        /// <summary>
        /// 画面閉じた時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputArrangeForm_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// ＯＫボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            // Closes with OK without changing inputOrder or showItems; the caller reads those
            // fields after the dialog returns.
            DoOk();
            this.DialogResult = DialogResult.OK;
        }

        protected override void DoOk()
        {
            // Moves focus to the OK button, then closes with OK (Enter too, as the OK button).
            this.okButton.Focus();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// キャンセルボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// キーボードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InputArrangeForm_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyData includes modifiers, so only a plain Return or Escape matches; Shift+Return,
            // for example, does nothing here.
            if (e.KeyData == Keys.Return)
            {
                DoOk();
                this.DialogResult = DialogResult.OK;
            }
            if (e.KeyData == Keys.Escape)
            {
                this.DialogResult = DialogResult.Cancel;
            }
        }

        #region ドラッグアンドドロップ
        private void inputDataGridView_MouseDown(object sender, MouseEventArgs e)
        {
            // Permission is checked again on each mouse and drag event, so with editing off no
            // drag can start or complete.
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            bool enableEditAll = pdata.passwordManager.IsEnableEditAll();
            if (!enableEditAll) return;
            DataGridView.HitTestInfo hitTest = inputDataGridView.HitTest(e.X, e.Y);
            if (hitTest.Type != DataGridViewHitTestType.Cell) return;
                indexOfItemUnderMouseToDrag = hitTest.RowIndex;
                if (indexOfItemUnderMouseToDrag > -1)
                {
                    Size dragSize = SystemInformation.DragSize;
                    // Centers a box of the system drag size on the press point, e.g. a 4 by 4 drag
                    // size at (100, 50) gives a box from (98, 48) to (102, 52).
                    this.dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
                }
                else
                    this.dragBoxFromMouseDown = Rectangle.Empty;
        }

        private void inputDataGridView_MouseMove(object sender, MouseEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            bool enableEditAll = pdata.passwordManager.IsEnableEditAll();
            if (!enableEditAll) return;
            if ((e.Button & MouseButtons.Left) != MouseButtons.Left) return;

            // A drag starts only with the left button held and once the pointer has left the box;
            // DoDragDrop blocks until the drop ends, after which the insertion marker is cleared.
            if (dragBoxFromMouseDown != Rectangle.Empty &&
                !dragBoxFromMouseDown.Contains(e.X, e.Y))
            {
                if (this.indexOfItemUnderMouseToDrag < 0) return;
                DataGridViewRow dr = (DataGridViewRow)inputDataGridView.Rows[indexOfItemUnderMouseToDrag];
                DragDropEffects dropEffect = inputDataGridView.DoDragDrop(dr, DragDropEffects.All);
                OnRowDragOver(-1);
            }
        }

        /// <summary>
        /// Keeps a single marked row; it does nothing when the row is unchanged, otherwise repaints
        /// the old and new rows so the red line moves.
        /// </summary>
        private void OnRowDragOver(int rowIndex)
        {
            if (this.indexOfItemUnderMouseOver == rowIndex)
                return;

            int oldIndex = this.indexOfItemUnderMouseOver;
            this.indexOfItemUnderMouseOver = rowIndex;

            if (oldIndex > -1)
                inputDataGridView.InvalidateRow(oldIndex);
            if (rowIndex > -1)
                inputDataGridView.InvalidateRow(rowIndex);
        }

        private void inputDataGridView_MouseUp(object sender, MouseEventArgs e)
        {
            // Clearing the box stops a later move with no button press from starting a drag.
            dragBoxFromMouseDown = Rectangle.Empty;
        }

        private void inputDataGridView_DragDrop(object sender, DragEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            bool enableEditAll = pdata.passwordManager.IsEnableEditAll();
            if (!enableEditAll) return;
            System.Drawing.Point clientPoint = this.inputDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hitTest = this.inputDataGridView.HitTest(clientPoint.X, clientPoint.Y);

            // Dropping on the dragged row or on the row just below leaves the order as it was,
            // because the row is inserted above the target row; the second case is filtered here.
            if (hitTest.Type == DataGridViewHitTestType.Cell && hitTest.RowIndex != indexOfItemUnderMouseToDrag + 1)
            {
                indexOfItemUnderMouseToDrop = hitTest.RowIndex;
                //1行目は編集不可
                if (clyt.owner.IsCopyLayout())
                {
                    // With a copy layout row 0 can neither be dragged nor be displaced by a drop
                    // onto it.
                    if (indexOfItemUnderMouseToDrop <= 0 || indexOfItemUnderMouseToDrag <= 0) return;
                }

                //入力項目一覧を挿入する
                DataRow dr = this.itemGrid.NewRow();
                // The caption is copied into the new row before removal; after removal, later
                // indexes shift down, hence the decrement. Example: [A,B,C,D,E], drag B (1) onto E
                // (4): remove B, the target becomes 3, result [A,C,D,B,E], B just above E.
                dr[0] = itemGrid.Rows[indexOfItemUnderMouseToDrag][0];
                this.itemGrid.Rows.RemoveAt(indexOfItemUnderMouseToDrag);
                InputOrder tmp = this.inputOrder[indexOfItemUnderMouseToDrag];
                this.inputOrder.RemoveAt(indexOfItemUnderMouseToDrag);
                if (indexOfItemUnderMouseToDrag < indexOfItemUnderMouseToDrop)
                    indexOfItemUnderMouseToDrop--;
                this.itemGrid.Rows.InsertAt(dr, indexOfItemUnderMouseToDrop);
                this.inputOrder.Insert(indexOfItemUnderMouseToDrop, tmp);

                this.inputDataGridView.Update();
                this.inputDataGridView.Refresh();

            }
        }

        private void inputDataGridView_DragOver(object sender, DragEventArgs e)
        {
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            bool enableEditAll = pdata.passwordManager.IsEnableEditAll();
            if (!enableEditAll) return;
            System.Drawing.Point clientPoint = inputDataGridView.PointToClient(new Point(e.X, e.Y));
            DataGridView.HitTestInfo hitTest = inputDataGridView.HitTest(clientPoint.X, clientPoint.Y);

            // A drop is refused off the cells or on the dragged row itself; otherwise Move is
            // shown and the target row gets the marker.
            if (hitTest.Type != DataGridViewHitTestType.Cell || hitTest.RowIndex == indexOfItemUnderMouseToDrag)
            {
                e.Effect = DragDropEffects.None;
                OnRowDragOver(-1);
            }
            else
            {
                e.Effect = DragDropEffects.Move;
                OnRowDragOver(hitTest.RowIndex);
            }
        }

        private void inputDataGridView_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            // A 2-pixel red line on the top edge of the target row shows that the dragged row will
            // be placed above it.
            if (e.RowIndex == indexOfItemUnderMouseOver)
                e.Graphics.FillRectangle(Brushes.Red, e.RowBounds.X, e.RowBounds.Y, e.RowBounds.Width, 2);
        }
        #endregion

        /// <summary>
        /// 入力順自動設定クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void autoSetInputOrderButton_Click(object sender, EventArgs e)
        {
            List<LayoutItemBase> itemList = clyt.items.ToList();
            //ビフ処理に使用する項目は除いて
            for (int i = itemList.Count - 1; i >= 0; i--)
            {
                if (clyt.IsBeefItem(itemList[i]))
                {
                    itemList.RemoveAt(i);
                }
            }
            // Input order keeps only items whose data source is Input; print-time order keeps
            // items marked ModifyWhenCall, ModifyByKey or check-before-print.
            if (this.isInput)
            {
                for (int i = itemList.Count - 1; i >= 0; i--)
                {
                    LayoutItemBase tmpItem = itemList[i];
                    if (!tmpItem.IsDataSource(DataSource.Input))
                    {
                        itemList.RemoveAt(i);
                    }
                }
            }
            else
            {
                for (int i = itemList.Count- 1; i >= 0; i--)
                {
                    LayoutItemBase tmpItem = itemList[i];
                    if (!tmpItem.IsInputProperty(InputProperty.ModifyWhenCall) &&
                        !tmpItem.IsInputProperty(InputProperty.ModifyByKey) &&
                        !tmpItem.itemBase.isCheckBeforePrint)
                    {
                        itemList.RemoveAt(i);
                    }
                }
            }
            // The remaining items are ordered by clyt.SetInputOrderByY; a null result leaves the
            // current order untouched.
            List <InputOrder> ret = clyt.SetInputOrderByY(itemList);
            if (ret == null) return;
            //1行目は倍率の場合１
            if (clyt.owner.IsCopyLayout())
            {
                // With a copy layout the first TextItem whose special value is 1 is moved to the
                // front of the order; the outer loop stops at that item whether or not it is in
                // the result.
                foreach(LayoutItemBase item in clyt.items)
                {
                    //倍率
                    if (item is TextItem && item.itemBase.userDefineValue == 1)
                    {
                        for(int i = ret.Count-1; i >=0 ; i--)
                        {
                            if (ret[i].key == item.itemBase.id)
                            {
                                InputOrder tmp = ret[i];
                                ret.RemoveAt(i);
                                ret.Insert(0, tmp);
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            // The new list replaces inputOrder and the grid is rebuilt from it, keeping rows and
            // entries aligned.
            this.inputOrder = ret;
            InitInput();
        }

        /// <summary>
        /// 印刷順設定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void printOrderButton_Click(object sender, EventArgs e)
        {
            // Only the input dialog opens this; the nested dialog is disposed by the using
            // declaration when the method returns.
            if (!this.isInput) return;
            using InputArrangeForm input = new InputArrangeForm();
            input.isInput = false;
            input.clyt = clyt;
            var list = tmpShowItems;
            foreach (string tmp in list)
            {
                InputOrder item = new InputOrder();
                item.key = tmp;
                // Captions are looked up from clyt by key, so every key in tmpShowItems must exist
                // in clyt.items.
                item.caption = clyt.items[tmp].itemBase.caption;
                input.inputOrder.Add(item);
            }
            if (input.ShowDialog() == DialogResult.OK)
            {
                // On OK both showItems and the working copy take the nested order, so reopening
                // shows the latest order; on Cancel both stay as they were.
                this.showItems.Clear();
                foreach (InputOrder item in input.inputOrder)
                {
                    this.showItems.Add(item.key);
                }
                this.tmpShowItems.Clear();
                this.tmpShowItems.AddRange(this.showItems);
            }
        }

        #region 見た目設定
        /// <summary>
        /// Called from the constructor; the up and down buttons get the tools-button style, the
        /// other buttons the regular style.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetDataGridView(this.inputDataGridView);
            setting.SetButtonAppearance(this.okButton);
            setting.SetButtonAppearance(this.cancelButton);
            setting.SetButtonAppearance(this.printOrderButton);
            setting.SetToolsButtonAppearance(this.upButton);
            setting.SetToolsButtonAppearance(this.downButton);
            setting.SetButtonAppearance(this.autoSetInputOrderButton);
            setting.SetFont(this);
        }
        #endregion

    }

    /// <summary>
    /// 入力順用アクセサ
    /// </summary>
    public class InputOrderItem
    {
        public string key;
        public string caption;

        /// <summary>
        /// Returning the caption makes any control or string conversion that uses ToString show the
        /// caption rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return caption;
        }
    }
}
