/*
 * Edits one table in a grid dialog: its caption, fields, rows, column order, column widths and row
 * heights. When OK passes validation, the edited Table is handed back through NewTable. Load
 * copies the table into oldTable and records, for each layout and child layout, which layout items
 * bind to which field number of this table (modifiedItems for the main binding, modifiedItemsEx
 * for the extended one). Column reorders and field deletions rewrite those numbers and the
 * keep-input field ids so they follow the moved columns. Each edit handler ends in AddOperation,
 * which pushes the table, a TableUndoData snapshot and the keep-input manager onto the shared
 * table undo stack. Saving runs SaveTable, then SaveColumnOrder, then CheckKeyDataSort, then
 * SaveCheck.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Linq;
using System.IO;
using Infragistics.Win.UltraWinGrid;
using System.Text.RegularExpressions;

namespace neoXPartner
{
	/// <summary>
	/// 累積情報テーブルのご指定。
	/// </summary>
	public partial class SetTableForm : CommonDialog, IUIAppColorSet, IFindAndReplaceForm
	{
		/// <summary>変更されたテーブルの内容に関する情報</summary>
		/// <remarks>OKボタンを押すとこの情報が返る</remarks>
		private Table newTable;
		/// <summary>
		/// DoUndo and DoRedo assign a restored Table through this setter, so after undo or redo the
		/// instance held here can be a different object from the one passed to the constructor.
		/// </summary>
		public Table NewTable { get => newTable; set => newTable = value; }

		/// <summary>
		/// Static, so every instance of the form shares it, and Load clears and rebuilds it each
		/// time. It holds one dictionary per layout, in layout-list order. Each maps a child layout
		/// cid to a dictionary from layout item id to the 1-based field number of this table that
		/// the item binds through tableId/tableFieldNo.
		/// </summary>
		static List<Dictionary<int, Dictionary<string, int>>> modifiedItems = new List<Dictionary<int, Dictionary<string, int>>>();
		/// <summary>
		/// Same shape as modifiedItems, but for items bound through extendTableId/extendTableField.
		/// The column-reorder and field-delete code updates it in parallel with modifiedItems.
		/// </summary>
		static List<Dictionary<int, Dictionary<string, int>>> modifiedItemsEx = new List<Dictionary<int, Dictionary<string, int>>>();

		/// <summary>
		/// The setters replace the shared static lists for every instance, not just this form.
		/// </summary>
		public static List<Dictionary<int, Dictionary<string, int>>> ModifiedItems { get => modifiedItems; set => modifiedItems = value; }
		public static List<Dictionary<int, Dictionary<string, int>>> ModifiedItemsEx { get => modifiedItemsEx; set => modifiedItemsEx = value; }

		/// <summary>
		/// Set to newTable just before StoreRowSelected or RowSelected is raised, so handlers can
		/// read the table through StoreInfoTable. FormClosing sets it back to null unless the close
		/// is cancelled.
		/// </summary>
		static Table storeInfoTable = null;
		public static Table StoreInfoTable
		{
			get { return storeInfoTable; }
			set { storeInfoTable = value; }
		}

		/// <summary>
		/// Copy of the table taken in Load, after the tax-table row trim. SaveTable compares
		/// against it to set Modified, and FormClosing compares against it to decide whether to ask
		/// about unsaved changes.
		/// </summary>
		private Table oldTable;
		private LayoutManager lytMng;
		private AreaManager amg;
		/// <summary>
		/// Part of every undo snapshot; DoUndo and DoRedo swap it for the restored instance. Field
		/// deletion renumbers table field ids through it.
		/// </summary>
		private KeepInputManager inputMng = new KeepInputManager();
		/// <summary>
		/// Used for byte lengths, narrow/wide conversion, substring cuts and CSV decoding. Init
		/// already runs the key checks, which call GetLength on every non-empty key, so this must
		/// be assigned before the form loads.
		/// </summary>
		private EncodeTransfer et;

		public LayoutManager LytMng {
			set { lytMng = value; }
			get { return lytMng; }
		}
		public AreaManager Amg {
			set { amg = value; }
			get { return amg; }
		}
		public KeepInputManager InputMng { get => inputMng; set => inputMng = value; }
		public EncodeTransfer Et {
			set { et = value; }
			get { return et; }
		}

		/// <summary>
		/// Caption text as shown right after Load's Init. SaveTable skips the duplicate-caption
		/// check when the caption still equals this, and FormClosing treats a differing caption as
		/// an unsaved change.
		/// </summary>
		private string oldCap;
		/// <summary>
		/// Created in the constructor rather than in the designer code, docked into panel4, and
		/// given the field context menu.
		/// </summary>
		private PartnerGrid tablePartnerGrid;

		/// <summary>
		/// Set by SaveTable to whether the saved table differs from oldTable according to
		/// Table.Equals.
		/// </summary>
		private bool modified = false;
		public bool Modified {
			set { modified = value; }
			get { return modified; }
		}

		/// <summary>
		/// Captions the edited caption must not equal. SaveTable checks against it only when the
		/// caption differs from oldCap.
		/// </summary>
		private List<string> captions = new List<string>();
		public List<string> Captions { get => captions; set => captions = value; }

		/// <summary>
		/// storeInfoSelectIndex as Init last saw it. FormClosing puts it back into the table when
		/// the dialog is not closing with OK, so a store-row selection made in a cancelled session
		/// is dropped.
		/// </summary>
		int preStoreSelectIndex = -1;
		/// <summary>
		/// Message of the first key error found by CheckKeyData. SaveCheckData shows it and
		/// compares it with MessageRes.TableKeyDataError to tell duplicate-key errors apart.
		/// </summary>
		string keyErrMsg = "";
		/// <summary>
		/// Row of the first error recorded by CheckKeyData, CheckAllData or CheckColumn; -1 means
		/// none. The check methods only fill it while it is still negative, so callers reset it
		/// before a fresh scan.
		/// </summary>
		int keyRowIndex = -1;
		/// <summary>
		/// Column name paired with keyRowIndex; SaveCheckData gives both to the grid to mark and
		/// focus the error cell.
		/// </summary>
		string keyCap = "";
		/// <summary>
		/// CellEndEdit sets this to the edited row just before calling CheckKeyData. CheckKeyData
		/// reads and resets it, and then records only an error on that row rather than the first
		/// error in the table.
		/// </summary>
		int edittingRowIndex = -1;
		/// <summary>
		/// Cell value captured at begin edit. CellEndEdit compares the converted value with it to
		/// decide whether the edit is worth an undo step, then stores the new value.
		/// </summary>
		string oldValue = "";
		/// <summary>
		/// While true, cell-end-edit error boxes are suppressed, SaveCheckData does not move the
		/// current cell into edit mode, and the context menu disables structural and row commands.
		/// </summary>
		bool saveCheckData = false;
		/// <summary>
		/// Turned on by SetTableReadOnly. For tables other than store tables it enables the
		/// light-blue temporary row selection and the RowSelected event.
		/// </summary>
		bool showTable = false;

		UndoMethod undo = new UndoMethod();
		/// <summary>
		/// Thin wrapper over the table undo stack from MainUndo. Each call passes the
		/// EncodeTransfer from DataCenter, and every recorded step uses the Table_Modify operation
		/// kind.
		/// </summary>
		private class UndoMethod
		{
			/// <summary>
			/// Resets the table undo stack so the given objects become its starting state;
			/// InitUndoData calls it once per Load.
			/// </summary>
			public void Init(List<IUndoData> datas)
			{
				MainUndo.GetTableUndo().Init(datas, DataCenter.GetET());
			}
			/// <summary>
			/// Params overload, so callers can pass the table, the undo data and the keep-input
			/// manager directly.
			/// </summary>
			public void Init(params IUndoData[] datas)
			{
				Init(new List<IUndoData>(datas));
			}
			public bool IsEnableUndo()
			{
				return MainUndo.GetTableUndo().IsEnableUndo();
			}
			public bool IsEnableRedo()
			{
				return MainUndo.GetTableUndo().IsEnableRedo();
			}
			/// <summary>
			/// Records one more undo step made of the given objects. Callers pass newTable,
			/// undoData and inputMng in that order, and DoUndo/DoRedo tell them apart by type.
			/// </summary>
			public void AddOperation(List<IUndoData> datas)
			{
				MainUndo.GetTableUndo().AddOperation(MainUndoOperationEnum.Table_Modify, DataCenter.GetET(), datas);
			}
			public void AddOperation(params IUndoData[] datas)
			{
				AddOperation(new List<IUndoData>(datas));
			}

			/// <summary>
			/// The list created here is replaced by the one Undo returns through its out parameter;
			/// the returned operation kind is not used.
			/// </summary>
			public void DoUndo(out List<IUndoData> datas)
			{
				datas = new List<IUndoData>();
				MainUndoOperationEnum op;
				MainUndo.GetTableUndo().Undo(out op, out datas, DataCenter.GetET());
			}
			/// <summary>
			/// Redo counterpart of DoUndo, with the same handling of the out list and the discarded
			/// operation kind.
			/// </summary>
			public void DoRedo(out List<IUndoData> datas)
			{
				datas = new List<IUndoData>();
				MainUndoOperationEnum op;
				MainUndo.GetTableUndo().Redo(out op, out datas, DataCenter.GetET());
			}
		}

		/// <summary>
		/// Current form-side undo state. SetDataToUndoData refills it before each push, and
		/// DoUndo/DoRedo replace it with the restored instance.
		/// </summary>
		TableUndoData undoData = new TableUndoData();
		/// <summary>
		/// Form state that a Table does not hold: the caption text, the column order and both
		/// layout-binding maps. It is saved with the table and keep-input manager in each undo
		/// step, and it can serialise itself into an undo buffer.
		/// </summary>
		class TableUndoData : IUndoData
		{
			/// <summary>
			/// Backed by the PartnerGUId object, so reading or writing goes through its guid
			/// string.
			/// </summary>
			public string partnerId
			{
				get { return guid.guid; }
				set { guid.guid = value; }
			}

			public string caption = "";
			public List<string> columnOrder = new List<string>();
			public List<Dictionary<int, Dictionary<string, int>>> modifiedItems = new List<Dictionary<int, Dictionary<string, int>>>();
			public List<Dictionary<int, Dictionary<string, int>>> modifiedItemsEx = new List<Dictionary<int, Dictionary<string, int>>>();
			private PartnerGUId guid = new PartnerGUId();

			/// <summary>
			/// The head is a fixed 64-byte block in both UndoWrite and UndoRead, and only four ints
			/// are read from it. Both sides must use the same size, or the caption and later fields
			/// would be read from the wrong offset.
			/// </summary>
			const int headerSize = 64;

			/// <summary>
			/// Deep copy: the column order list and every nested dictionary are rebuilt entry by
			/// entry. Later edits to this object's maps therefore do not show up in the copy.
			/// </summary>
			public TableUndoData Copy()
			{
				TableUndoData tud = new TableUndoData();
				tud.caption = this.caption;
				tud.partnerId = this.partnerId;
				tud.columnOrder = new List<string>(columnOrder.ToArray());
				this.modifiedItems.ForEach(m =>
				{
					Dictionary<int, Dictionary<string, int>> mm = new Dictionary<int, Dictionary<string, int>>();
					tud.modifiedItems.Add(mm);
					var mList = m.ToList();
					mList.ForEach(k =>
					{
						mm[k.Key] = new Dictionary<string, int>();
						var kList = k.Value.ToList();
						kList.ForEach(kk =>
						{
							mm[k.Key][kk.Key] = kk.Value;
						});
					});
				});
				this.modifiedItemsEx.ForEach(m =>
				{
					Dictionary<int, Dictionary<string, int>> mm = new Dictionary<int, Dictionary<string, int>>();
					tud.modifiedItemsEx.Add(mm);
					var mList = m.ToList();
					mList.ForEach(k =>
					{
						mm[k.Key] = new Dictionary<string, int>();
						var kList = k.Value.ToList();
						kList.ForEach(kk =>
						{
							mm[k.Key][kk.Key] = kk.Value;
						});
					});
				});
				return tud;
			}

			/// <summary>
			/// Nothing is owned, so there is nothing to release.
			/// </summary>
			public void Dispose()
			{
			}

			/// <summary>
			/// IUndoData read entry point; all the work is in UndoRead.
			/// </summary>
			public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
			{
				UndoRead(read, et);
			}

			/// <summary>
			/// IUndoData write entry point; all the work is in UndoWrite.
			/// </summary>
			public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
			{
				UndoWrite(write, et);
			}

			/// <summary>
			/// The record is an int length followed by a body of that many bytes. The body holds
			/// the 64-byte head (type, column count, map count, extended map count), the caption,
			/// the column names, and then for each map the key count and, per key, cid, item count
			/// and (item id, field) pairs. For one layout whose child cid 5 binds item "A" to field
			/// 3, the map section reads 1, 5, 1, "A", 3.
			/// </summary>
			public void UndoRead(PartnerBuffer read, EncodeTransfer et)
			{
				// The length prefix lets the body buffer take exactly this record's bytes out of
				// the shared stream.
				int length = read.ReadInt();
				PartnerBuffer body = PartnerBuffer.MakeAPartnerBuffer(read, length);
				PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(body, headerSize);
				int type = head.ReadInt();
				int columnCount = head.ReadInt();
				int modifiedCount = head.ReadInt();
				int modifiedCount2 = head.ReadInt();
				head.Dispose();

				// The caption is the first thing after the fixed head; the counts read from the
				// head drive all the loops below.
				caption = body.ReadString(et);

				// Lists are cleared first, so reading into an object that already has state
				// replaces it instead of appending to it.
				columnOrder.Clear();
				for(int i = 0; i < columnCount; ++i) {
					columnOrder.Add(body.ReadString(et));
				}
				modifiedItems.Clear();
				for(int i = 0; i < modifiedCount; ++i) {
					Dictionary<int, Dictionary<string, int>> mi = new Dictionary<int, Dictionary<string, int>>();
					modifiedItems.Add(mi);
					int keys = body.ReadInt();
					for(int j = 0; j < keys; ++j) {
						int key = body.ReadInt();
						int icount = body.ReadInt();
						Dictionary<string, int> item = new Dictionary<string, int>();
						for(int k = 0; k < icount; ++k) {
							string iiKey = body.ReadString(et);
							int iiValue = body.ReadInt();
							item[iiKey] = iiValue;
						}
						mi[key] = item;
					}
				}
				modifiedItemsEx.Clear();
				for(int i = 0; i < modifiedCount2; ++i) {
					Dictionary<int, Dictionary<string, int>> mi = new Dictionary<int, Dictionary<string, int>>();
					modifiedItemsEx.Add(mi);
					int keys = body.ReadInt();
					for(int j = 0; j < keys; ++j) {
						int key = body.ReadInt();
						int icount = body.ReadInt();
						Dictionary<string, int> item = new Dictionary<string, int>();
						for(int k = 0; k < icount; ++k) {
							string iiKey = body.ReadString(et);
							int iiValue = body.ReadInt();
							item[iiKey] = iiValue;
						}
						mi[key] = item;
					}
				}
				body.Dispose();
			}
			/// <summary>
			/// Writes the layout UndoRead expects. The body is built in a separate buffer first so
			/// its byte length can be written ahead of it.
			/// </summary>
			public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
			{
                //ヘッダ指示
                PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();

                PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
                // Type is written as 1 and sits first in the head.
                head.WriteInt(1);
                head.WriteInt(columnOrder.Count);
                head.WriteInt(modifiedItems.Count);
                head.WriteInt(modifiedItemsEx.Count);
                buf.WritePartnerBuffer(head);
                head.Dispose();

                //データ書き込み
                buf.WriteString(caption, et);
				// Column names come right after the caption, matching the columnCount loop in
				// UndoRead.
				columnOrder.ForEach(s => { buf.WriteString(s, et); });
				modifiedItems.ForEach(mi =>
				{
					buf.WriteInt(mi.Count);
					foreach(KeyValuePair<int, Dictionary<string, int>> kv in mi) {
						buf.WriteInt(kv.Key);
						buf.WriteInt(kv.Value.Count);
						foreach(var ikv in kv.Value) {
							buf.WriteString(ikv.Key, et);
							buf.WriteInt(ikv.Value);
						}
					}
				});
				modifiedItemsEx.ForEach(mi =>
				{
					buf.WriteInt(mi.Count);
					foreach(KeyValuePair<int, Dictionary<string, int>> kv in mi) {
						buf.WriteInt(kv.Key);
						buf.WriteInt(kv.Value.Count);
						foreach(var ikv in kv.Value) {
							buf.WriteString(ikv.Key, et);
							buf.WriteInt(ikv.Value);
						}
					}
				});
				
				// The int length prefix comes before the body, which UndoRead relies on to slice
				// out the record.
				write.WriteInt((int)buf.Length);
				write.WritePartnerBuffer(buf);
				buf.Dispose();
			}
		}

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="t">変更前テーブルの内容を受け取ります</param>
		public SetTableForm(Table t, TableManager tableOwner)
		{
			// Designer controls are created first; the grid is built by hand below and put into
			// panel4.
			InitializeComponent();

			this.tablePartnerGrid = new PartnerGrid();
			this.panel4.Controls.Add(this.tablePartnerGrid);

			this.tablePartnerGrid.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tablePartnerGrid.CellDropDownOpen = false;
			// The field context menu is attached to the grid so right-clicking a cell opens it.
			this.tablePartnerGrid.ContextMenuStrip = fieldContextMenuStrip;
			// Grid events are routed to handlers that convert values, run checks, track the
			// selected row and record undo steps.
			this.tablePartnerGrid.AferCellUpdate += new EventHandler<CellEditEventArgs>(tablePartnerGrid_AferCellUpdate);
			this.tablePartnerGrid.PresetDelete += new System.EventHandler(this.tablePartnerGrid_PresetDelete);
			this.tablePartnerGrid.CellSelected += new System.EventHandler<CellSelectedEventArgs>(this.tablePartnerGrid_CellSelected);
			this.tablePartnerGrid.PresetPaste += new System.EventHandler(this.tablePartnerGrid_PresetPaste);
			this.tablePartnerGrid.RowSelected += new EventHandler<RowSelectedEventArgs>(this.tablePartnerGrid_RowSelected);
			this.tablePartnerGrid.CellUpdate += new System.EventHandler<CellEditEventArgs>(this.tablePartnerGrid_CellUpdate);
			this.tablePartnerGrid.CellEndEdit += new System.EventHandler<CellEditEventArgs>(tablePartnerGrid_CellEndEdit);
			this.tablePartnerGrid.CellBeginEdit += new System.EventHandler<CellEditEventArgs>(this.tablePartnerGrid_CellBeginEdit);
			this.tablePartnerGrid.RowHeightChanged += new EventHandler<Infragistics.Win.UltraWinGrid.RowEventArgs>(tablePartnerGrid_RowHeightChanged);
			this.tablePartnerGrid.ColumnWidthChanged += new System.EventHandler(this.tablePartnerGrid_ColumnWidthChanged);
			this.tablePartnerGrid.NewRowAdd += new EventHandler<PartnerGrid.NewRowEventArgs>(tablePartnerGrid_NewRowAdd);
			this.tablePartnerGrid.FindAndReplace += new EventHandler(tablePartnerGrid_FindAndReplace);
            this.tablePartnerGrid.RowResizeAuto += TablePartnerGrid_RowResizeAuto;
            this.tablePartnerGrid.Scroll += TablePartnerGrid_Scroll;

            // The passed table is edited in place; Load makes the oldTable copy used for
            // comparison.
            newTable = t;
			// Owner is set to the given manager here. SaveCheck later sets it to the current
			// data's table manager before checking.
			newTable.owner = tableOwner;

            // The undo and redo buttons get separate images for their enabled and disabled states.
            undoButton.enableBackImage = UIImageRes.ui_undo_black;
            undoButton.disableBackImage = UIImageRes.ui_undo_dis;
            redoButton.enableBackImage = UIImageRes.ui_redo_black;
            redoButton.disableBackImage = UIImageRes.ui_redo_dis;

            // Applies the colours, button looks and font from the current UI setting, including to
            // the grid.
            this.ResetUI(UIAPPSettingManager.Setting);
        }

        private void TablePartnerGrid_Scroll(object sender, ScrollEventArgs e)
        {
        }

        private void TablePartnerGrid_RowResizeAuto(object sender, RowResizeEventArgs e)
        {
        }

        /// <summary>
        /// The grid's find request opens the shared table find window.
        /// </summary>
        void tablePartnerGrid_FindAndReplace(object sender, EventArgs e)
		{
			this.FindAndReplace();
		}
		/// <summary>
		/// A row added by the grid becomes an undo step.
		/// </summary>
		void tablePartnerGrid_NewRowAdd(object sender, EventArgs e)
		{
			AddOperation();
		}

		/// <summary>
		/// Column width changes are recorded as undo steps, and AddOperation copies the grid's
		/// widths into the table first.
		/// </summary>
		private void tablePartnerGrid_ColumnWidthChanged(object sender, EventArgs e)
		{
			AddOperation();
		}

		/// <summary>
		/// Row height changes are recorded the same way; AddOperation copies the grid's heights
		/// into the table first.
		/// </summary>
		private void tablePartnerGrid_RowHeightChanged(object sender, Infragistics.Win.UltraWinGrid.RowEventArgs e)
		{
			AddOperation();
		}

		/// <summary>
		/// Load prepares the table (tax trim), snapshots it, builds the binding maps, applies
		/// permissions, binds the grid, then sets the tax index and seeds the undo stack. The order
		/// matters: the undo stack is seeded last, so undo cannot go back past the load-time
		/// changes.
		/// </summary>
		private void SetTableForm_Load(object sender, System.EventArgs e)
		{
			isKeyEsc = false;
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList LytLst = data.GetLayoutList();
			isKeyEnter = false;

            // Tax tables keep only rows 0 and 1; rows from index 2 up are removed from the end
            // downward. Row adding and pasting into a new row are switched off for them.
            if (newTable.IsTaxTable())
            {
                for(int i= newTable.table.Rows.Count - 1; i >= 2; --i)
                {
                    newTable.table.Rows.RemoveAt(i);
                }
                tablePartnerGrid.EnableAddRow = false;
                tablePartnerGrid.PasteNewRow = false;
            }

			// Copied after the tax trim, so the removed rows do not count as a change when the
			// form closes.
			oldTable = newTable.Copy();
            // Rebuilt from scratch. For example, a layout whose child cid 7 has item "X" bound to
            // field 3 of this table produces modifiedItems[that layout][7]["X"] = 3. Children with
            // no binding still get an empty dictionary, so the cid lookups done later succeed.
            modifiedItems.Clear();
            modifiedItemsEx.Clear();
            foreach (Layout lyt in LytLst.layouts)
            {
                List<ChildLayout> childs = lyt.childLayouts;
                Dictionary<int, Dictionary<string, int>> mi = new Dictionary<int, Dictionary<string, int>>();
                Dictionary<int, Dictionary<string, int>> mi2 = new Dictionary<int, Dictionary<string, int>>();

                foreach (ChildLayout c in childs)
                {
                    LayoutItemBaseCollection items = c.items;
                    Dictionary<string, int> item = new Dictionary<string, int>();
                    foreach (LayoutItemBase l in items)
                    {
                        if (l.IsDataSource(DataSource.Table) && l.itemBase.tableId == newTable.header.id)
                        {
                            item[l.itemBase.id] = l.itemBase.tableFieldNo;
                        }
                    }
                    mi[c.cid] = item;

                    item = new Dictionary<string, int>();
                    foreach (LayoutItemBase l in items)
                    {
                        if (l.IsExtendDataSource(DataSource.Table) && l.itemBase.extendTableId == newTable.header.id)
                        {
                            item[l.itemBase.id] = l.itemBase.extendTableField;
                        }
                    }
                    mi2[c.cid] = item;
                }
                modifiedItems.Add(mi);
                modifiedItemsEx.Add(mi2);
            }
            // Permissions are applied before Init binds the grid, so the grid's read-only flag and
            // the column-move lock are already set.
            SetUIReadOnly();
			// A null column list leaves the grid in the table's own column order.
			Init(null);

			// 変更前のキャプションを保存
			oldCap = this.captionTextBox.Text;
			// Init wrote the grid's applied sizes back into newTable through SetGridSizeToTable.
			// Copying them here means the snapshot holds those same lists, so loading alone does
			// not make the two tables differ in widths or heights.
			oldTable.columnWidths.Clear();
			oldTable.rowHeights.Clear();
			oldTable.columnWidths.AddRange(newTable.columnWidths.ToArray());
			oldTable.rowHeights.AddRange(newTable.rowHeights.ToArray());
			// サイズ変更可能に
			MaximizeBox = true;
			// First columnOrder; tablePartnerGrid_ColumnsOrderChanged compares each new order with
			// it.
			GetColumnOrder();
            // 1桁目の行は上寄せに変更
            tablePartnerGrid.SetAllCellVorAlignTop(newTable.table.Columns[0].ColumnName);

			// In the dev build mode the table tag is shown in the title when positive.
			if (ProgramSetting.IsAddVerDev())
			{
				if (newTable.header.tag > 0)
				{
					this.Text += string.Format("  Tag:{0}", newTable.header.tag);
				}
			}

            // Runs after Init because it reads the bound rows and repaints the tax row through the
            // grid.
            SetTaxIndex();

			// Seeds the undo stack after every load-time change.
			InitUndoData();
            // The shared find form is fetched for this dialog and centred over it.
            FindAndReplaceForm tableFindForm = FindAndReplaceForm.GetTableFindForm(this);
            tableFindForm.Left = this.Left + (this.Width - tableFindForm.Width) / 2;
			tableFindForm.Top = this.Top + (this.Height - tableFindForm.Height) / 2;
		}

		/// <summary>
		/// With full edit permission nothing is changed. Otherwise the caption, undo/redo and
		/// field-structure commands are switched off, data commands follow the preset-edit
		/// permission, the grid becomes read-only without it, and column moving is locked.
		/// </summary>
		private void SetUIReadOnly()
		{
			bool enableEditAll = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
			bool enableEditPreset = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset();
			if (enableEditAll) return;
			captionTextBox.Enabled = false;
			undoButton.Enabled = false;
			redoButton.Enabled = false;
			inputCSVButton.Enabled = enableEditPreset;
			okButton.Enabled = enableEditPreset;

			addFieldToolStripMenuItem.Enabled = false;
			deleteFieldToolStripMenuItem.Enabled = false;
			displayFieldToolStripMenuItem.Enabled = false;
			searchFieldIndexToolStripMenuItem.Enabled = false;
			rowInsertToolStripMenuItem.Enabled = enableEditPreset;
			rowDeleteToolStripMenuItem.Enabled = enableEditPreset;
			addRowsToolStripMenuItem.Enabled = enableEditPreset;
			copyToolStripMenuItem.Enabled = enableEditPreset;
			cutToolStripMenuItem.Enabled = enableEditPreset;
			pasteToolStripMenuItem.Enabled = enableEditPreset;
			ascSortToolStripMenuItem.Enabled = enableEditPreset;
			dscSortToolStripMenuItem.Enabled = enableEditPreset;
			autoSetKeyToolStripMenuItem.Enabled = enableEditPreset;
			tablePartnerGrid.ReadOnly = !enableEditPreset;
			tablePartnerGrid.SetColumnMoveDisable();
		}

		/// <summary>
		/// Shorthand that also runs the key and cell checks.
		/// </summary>
		private void Init(List<string> cols)
		{
			Init(cols, true);
		}

		/// <summary>
		/// Rebinds the grid to newTable.table and reapplies each column setup: widths, hidden
		/// columns, area and link combos, image and mark choices, multiline text. A non-null cols
		/// restores a saved display order (undo, redo, after sort). checkData false skips
		/// validation, which CheckKeyDataSort uses after running its own checks.
		/// </summary>
		private void Init(List<string> cols, bool checkData)
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();

			// 入力値のセット
			captionTextBox.Text = newTable.header.caption;

			tablePartnerGrid.Table = newTable.table;
			if (NewTable.IsCodeTable() || newTable.IsVoiceTable())
			{
				tablePartnerGrid.SetColumnMoveDisable();
			}
			// Removing before adding keeps exactly one subscription, however many times Init runs.
			tablePartnerGrid.ColumnsOrderChanged -= tablePartnerGrid_ColumnsOrderChanged;
			tablePartnerGrid.ColumnsOrderChanged += new EventHandler<ColumnsOrderChangedEventArgs>(tablePartnerGrid_ColumnsOrderChanged);
			if (cols != null)
				tablePartnerGrid.SetColumnOrder(cols.ToArray());
			if (newTable.IsCodeTable())
			{
				// Code tables: the first column is 100 wide and the second takes the grid width
				// minus 170.
				tablePartnerGrid.SetColumnWidth(new int[] { 100, tablePartnerGrid.Width - 170 });
			}
			if (newTable.IsVoiceTable())
			{
				// Voice tables: the first column gets width 0 and is hidden, so only columns 1 and
				// 2 are edited.
				tablePartnerGrid.SetColumnWidth(new int[] { 0, 200, tablePartnerGrid.Width - 300 });
				tablePartnerGrid.SetColumnVisible(newTable.table.Columns[0].ColumnName, false);
			}

			if (NewTable.IsStoreTable())
			{
				// areaFieldIndex is 1-based and must point past the first column, up to the last
				// field. When a saved order is given, the column is taken from it at
				// areaFieldIndex - 2, because that list leaves out the first column; for example,
				// areaFieldIndex 3 picks cols[1].
				if (NewTable.header.areaFieldIndex > 1 && NewTable.header.areaFieldIndex <= NewTable.fields.Count)
				{
					List<string> area_vals = new List<string>();
					List<string> area_texts = new List<string>();
					// The area combo offers each area id as its value with the area name as
					// display text.
					foreach (Area a in data.areaManager.areas)
					{
						area_vals.Add(a.area.id.ToString());
						area_texts.Add(a.area.name);
					}
					string col_area = newTable.table.Columns[NewTable.header.areaFieldIndex - 1].ColumnName;
					if (cols != null)
						col_area = cols[NewTable.header.areaFieldIndex - 2];
					tablePartnerGrid.ResetComboBoxColumnItems(col_area, area_vals, area_texts);
				}
				// The remembered store row is shown in light blue and its index stored as the
				// restore point for FormClosing.
				if (newTable.storeInfoSelectIndex >= 0)
				{
					tablePartnerGrid.SetRowBackColor(newTable.storeInfoSelectIndex, Color.LightBlue);
				}
				preStoreSelectIndex = newTable.storeInfoSelectIndex;
				// Listeners get the table through StoreInfoTable, so it is set before the event
				// fires.
				if (StoreRowSelected != null)
				{
					storeInfoTable = newTable;
					StoreRowSelected(this, new EventArgs());
				}
			}
			else
			{
				// Tables other than store tables show a temporary selected row only in the mode
				// set by SetTableReadOnly.
				if(this.showTable)
				{
					if (newTable.tempSelectedIndex >= 0)
					{
						tablePartnerGrid.SetRowBackColor(newTable.tempSelectedIndex, Color.LightBlue);
                        tablePartnerGrid.SelectRow(newTable.tempSelectedIndex);
                    }
					if (RowSelected != null)
					{
						storeInfoTable = newTable;
						RowSelected(this, new EventArgs());
					}
				}
			}

			// Image and mark choice lists are built once from the image manager and then attached
			// to each field whose type needs them. Code tables skip this and only make column 1
			// multiline.
			if (NewTable.header.type != NeoXTableType.Code)
			{
				List<string> vals = new List<string>();
				List<bool> isMark = new List<bool>();
				List<string> texts = new List<string>();
				List<string> texts2 = new List<string>();
				Dictionary<ImageType, List<string>> imageTexts = new Dictionary<ImageType, List<string>>();
				Dictionary<ImageType, List<string>> imageVals = new Dictionary<ImageType, List<string>>();

				// Each image kind gets its own value and text lists, and all except Mark start
				// with a "なし" entry whose value is "0".
				imageVals[ImageType.Mark] = new List<string>();
				imageTexts[ImageType.Mark] = new List<string>();
				imageVals[ImageType.Image] = new List<string>();
				imageTexts[ImageType.Image] = new List<string>();
				imageTexts[ImageType.Image].Add("なし");
				imageVals[ImageType.Image].Add("0");
				imageVals[ImageType.TeltavikImage] = new List<string>();
				imageTexts[ImageType.TeltavikImage] = new List<string>();
				imageTexts[ImageType.TeltavikImage].Add("なし");
				imageVals[ImageType.TeltavikImage].Add("0");
				imageVals[ImageType.TeltavikMark] = new List<string>();
				imageTexts[ImageType.TeltavikMark] = new List<string>();
				imageTexts[ImageType.TeltavikMark].Add("なし");
				imageVals[ImageType.TeltavikMark].Add("0");
				imageVals[ImageType.TeltavikPop] = new List<string>();
				imageTexts[ImageType.TeltavikPop] = new List<string>();
				imageTexts[ImageType.TeltavikPop].Add("なし");
				imageVals[ImageType.TeltavikPop].Add("0");

				// Mark choices go into texts and texts2, which also start with the "なし"/"0" entry.
				texts.Add("なし");
				texts2.Add("0");
				// Menu images are left out, marks go to the mark lists, and other images go to the
				// list of their kind. When an image has more than one of the kind flags, the last
				// one tested wins.
				foreach (PartnerImage i in data.imageManager.images)
				{
					if (i.IsMenuImage())
					{
						continue;
					}
					else if (i.IsMark())
					{
						texts.Add(i.img.caption);
						texts2.Add(i.img.id.ToString());
					}
					else
					{
						ImageType type = ImageType.Image;
						if (i.IsTeltavikImage())
						{
							type = ImageType.TeltavikImage;
						}
						if (i.IsTeltavikMark())
						{
							type = ImageType.TeltavikMark;
						}
						if (i.IsTeltavikPop())
						{
							type = ImageType.TeltavikPop;
						}
						imageTexts[type].Add(i.img.caption);
						imageVals[type].Add(i.img.id.ToString());
					}
				}
				
				// vals and isMark are cleared each time, so each SetImageColumn call covers one
				// column. Mark fields get the plain image list plus the mark list with isMark
				// true; any other type except Key and Text gets its kind's list with isMark false.
				for(int index = 0; index < NewTable.fields.Count; ++index)
				{
					vals.Clear();
					isMark.Clear();
					neoXTableField f = this.NewTable.fields[index];
					if(f.type == TableFieldType.Mark)
					{
						vals.Add(this.NewTable.table.Columns[index].ColumnName);
						isMark.Add(true);
						tablePartnerGrid.SetImageColumn(vals, isMark, imageTexts[ImageType.Image], imageVals[ImageType.Image], texts, texts2);
					}
					else if(f.type != TableFieldType.Key && f.type != TableFieldType.Text)
					{
						isMark.Add(false);
						vals.Add(this.NewTable.table.Columns[index].ColumnName);
						ImageType type = ImageType.Image;
						if (f.type == TableFieldType.TeltavikImage)
						{
							type = ImageType.TeltavikImage;
						}
						if (f.type == TableFieldType.TeltavikMark)
						{
							type = ImageType.TeltavikMark;
						}
						if (f.type == TableFieldType.TeltavikPop)
						{
							type = ImageType.TeltavikPop;
						}
						tablePartnerGrid.SetImageColumn(vals, isMark, imageTexts[type], imageVals[type], texts, texts2);
					}
				}

                // Text columns become multiline, except the area column of a store table, which is
                // a combo.
                for(int i = 0; i < NewTable.fields.Count; ++i)
                {
                    neoXTableField e = NewTable.fields[i];
                    if(e.type == TableFieldType.Text)
                    {
						if(newTable.IsStoreTable() && newTable.header.areaFieldIndex == i + 1)
						{
						}
						else
						{
							tablePartnerGrid.SetColumnMultiline(NewTable.table.Columns[i].ColumnName, true);
						}
                    }
                }
			}
			else
			{
				tablePartnerGrid.SetColumnMultiline(NewTable.table.Columns[1].ColumnName, true);
			}

			// Linked text fields become combos over the linked table's keys.
			SetLinkedTable();

			// The table's stored sizes are pushed into the grid and then read back, so newTable
			// holds exactly what the grid applied.
			this.GetGridSizeFromTable();
			this.SetGridSizeToTable();
			if(checkData)
			{
                CheckKeyData();
                CheckAllData();
            }

            InitGridFont();
        }

        private void InitGridFont()
        {
        }

        #region Init Function

        /// <summary>
        /// Tax tables only. It finds the first row whose column 0 text equals header.taxS and
        /// stores that row 1-based in tax1IndexEx, or 0 when taxS is negative or no row matches.
        /// For example, taxS 8 with rows "10" and "8" gives tax1IndexEx 2. The checks then rerun so
        /// the tax row is repainted light blue.
        /// </summary>
        void SetTaxIndex()
        {
            if (!newTable.IsTaxTable()) return;
            newTable.tax1IndexEx = 0;
            newTable.tax2IndexEx = 0;
            if (newTable.header.taxS >= 0)
            {
                for (int i = 0; i < newTable.table.Rows.Count; ++i)
                {
                    if (newTable.table.Rows[i][0] != null)
                    {
                        if (newTable.table.Rows[i][0].ToString() == newTable.header.taxS.ToString())
                        {
                            newTable.tax1IndexEx = (ushort)(i + 1);
                            newTable.tax2IndexEx = 0;
                            break;
                        }
                    }
                }
            }
            CheckKeyData();
            CheckAllData();
        }

		/// <summary>
		/// Only Text fields whose linkTableNo is positive and names an existing table are set up.
		/// Their columns become combos whose values are the linked keys (ulong as text) and whose
		/// display texts come from GetLinkTableKeyValues.
		/// </summary>
		void SetLinkedTable()
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			for (int index = 0; index < NewTable.fields.Count; ++index)
			{
				neoXTableField f = NewTable.fields[index];
				if (f.type != TableFieldType.Text) continue;
				short id = f.linkTableNo;
				if (id <= 0) continue;
				Table linkTable = data.tableManager.GetTable(id);
				if (linkTable == null) continue;
				List<string> vals = new List<string>();
				List<string> texts = new List<string>();
				List<KeyValuePair<ulong, string>> pairs =
					data.tableManager.GetLinkTableKeyValues(id);

				foreach (KeyValuePair<ulong, string> kp in pairs)
				{
					vals.Add(kp.Key.ToString());
					texts.Add(kp.Value);
				}
				string columnName = newTable.table.Columns[index].ColumnName;
				tablePartnerGrid.ResetComboBoxColumnItems(columnName, vals, texts);
			}
		}
		#endregion



		/// <summary>
		/// Column names in displayed order without the first column. When the grid returns null,
		/// the list is left empty.
		/// </summary>
		private void GetColumnOrder() 
		{
			// 列順保存
			columnOrder.Clear();
			string[] r = tablePartnerGrid.GetColumnOrderWithOutFirstColumn();
			if (r != null) columnOrder.AddRange(r);
		}

		#region 操作イベント
		/// <summary>
		/// Ignored while auto is set, because undo/redo rebuilds the grid through Init. Otherwise
		/// the old order is saved, the new one read, and if they differ every stored binding,
		/// keep-input field and the tax display field is remapped, then an undo step is recorded.
		/// </summary>
		private void tablePartnerGrid_ColumnsOrderChanged(object sender, ColumnsOrderChangedEventArgs e)
		{
			if (auto)
			{
				return;
			}

            List<string> cols = new List<string>();
            cols.AddRange(columnOrder.ToArray());

            GetColumnOrder();

            bool changed = false;
            // Only positions within the old list are compared; a new list that is shorter also
            // counts as a change.
            for (int i = 0; i < cols.Count; i++)
            {
                if (i >= columnOrder.Count)
                {
                    changed = true;
                    break;
                }
                if (columnOrder[i] != cols[i])
                {
                    changed = true;
                    break;
                }
            }

            if (!changed) return;

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            LayoutList LytLst = data.GetLayoutList();
            List<string> changedKeys = new List<string>();
            List<int> changedValues = new List<int>();
            // Layouts are looked up by the same index as the maps, so this relies on the layout
            // list keeping the order it had when Load built them.
            for (int i = 0; i < modifiedItems.Count; ++i)
            {
                Layout lyt = LytLst.layouts[i];
                List<ChildLayout> childs = lyt.childLayouts;
                Dictionary<int, Dictionary<string, int>> mi = modifiedItems[i];
                foreach (ChildLayout c in childs)
                {
                    if (!mi.ContainsKey(c.cid)) continue;
                    Dictionary<string, int> item = mi[c.cid];
                    foreach (KeyValuePair<string, int> kv in item)
                    {
                        // The layout item is looked up again by its stored id; entries whose item
                        // is gone or no longer bound to this table are left as they are.
                        LayoutItemBase l = c.items[kv.Key];
                        if (l != null && l.IsDataSource(DataSource.Table) && l.itemBase.tableId == newTable.header.id)
                        {
                            // Field numbers are 1-based with the first column as 1, so subtracting
                            // 2 indexes the old order list. For example, old [B,C,D] and new
                            // [C,B,D]: a binding to field 3 gives pos 1, which is "C", which now
                            // sits at index 0, so the binding becomes field 2. Field 1 gives a
                            // negative pos and is skipped.
                            int pos = kv.Value - 2;
                            if (pos < 0)
                            {
                                continue;
                            }
                            string colName = cols[pos];
                            // If the name is not found in the new order, pos stays at its old
                            // index.
                            for (int k = 0; k < columnOrder.Count; ++k)
                            {
                                if (colName == columnOrder[k])
                                {
                                    pos = k;
                                    break;
                                }
                            }
                            changedKeys.Add(kv.Key);
                            changedValues.Add(pos + 2);
                        }
                    }
                    // Updates are applied after the foreach, because assigning into the dictionary
                    // while enumerating it would throw.
                    for (int i1 = 0; i1 < changedKeys.Count; ++i1)
                    {
                        if (item.ContainsKey(changedKeys[i1]))
                        {
                            item[changedKeys[i1]] = changedValues[i1];
                        }
                    }
                    changedKeys.Clear();
                    changedValues.Clear();
                }
            }
            // Same remapping for the extended bindings.
            for (int i = 0; i < modifiedItemsEx.Count; ++i)
            {
                Layout lyt = LytLst.layouts[i];
                List<ChildLayout> childs = lyt.childLayouts;
                Dictionary<int, Dictionary<string, int>> mi = modifiedItemsEx[i];
                foreach (ChildLayout c in childs)
                {
                    if (!mi.ContainsKey(c.cid)) continue;
                    Dictionary<string, int> item = mi[c.cid];
                    foreach (KeyValuePair<string, int> kv in item)
                    {
                        LayoutItemBase l = c.items[kv.Key];
                        if (l != null && l.IsExtendDataSource(DataSource.Table) && l.itemBase.extendTableId == newTable.header.id)
                        {
                            int pos = kv.Value - 2;
                            if (pos < 0)
                            {
                                continue;
                            }
                            string colName = cols[pos];
                            for (int k = 0; k < columnOrder.Count; ++k)
                            {
                                if (colName == columnOrder[k])
                                {
                                    pos = k;
                                    break;
                                }
                            }
                            changedKeys.Add(kv.Key);
                            changedValues.Add(pos + 2);
                        }
                    }
                    for (int i1 = 0; i1 < changedKeys.Count; ++i1)
                    {
                        if (item.ContainsKey(changedKeys[i1]))
                        {
                            item[changedKeys[i1]] = changedValues[i1];
                        }
                    }
                    changedKeys.Clear();
                    changedValues.Clear();
                }
            }

            // Keep-input fields of input type 2 that point at this table are remapped the same
            // way. Field 1 is left alone, and field numbers outside 1..count+1 are skipped.
            foreach(KeepInput keep in data.keepInputManager.inputList)
            {
                foreach(neoXKeepInputField f in keep.input.fields)
                {
                    if (f.inputType != 2) continue;
                    if (f.tableId != newTable.header.id) continue;
                    byte pos = f.tableFieldId;
                    if (pos == 1) continue;
                    if (pos < 1 || pos > cols.Count + 1) continue;
                    string colName = cols[pos - 2];
                    pos = (byte)columnOrder.IndexOf(colName);
                    f.tableFieldId = (byte)(pos + 2);
                }
            }

			ResetTaxDisplayField();

            AddOperation();
		}

        /// <summary>
        /// Tax tables only. The display field becomes the column at visible position 1 (the first
        /// after the leading column), stored 1-based when that column index is between 1 and
        /// fields.Count - 1. For example, column index 2 gives displayFieldIndex 3.
        /// </summary>
        void ResetTaxDisplayField()
        {
            if (!newTable.IsTaxTable()) return;
            int pos = tablePartnerGrid.GetColumnByVisiblePosition(1);
            if (pos > 0 && pos < newTable.fields.Count)
            {
                newTable.header.displayFieldIndex = (byte)(pos + 1);
            }
        }

		/// <summary>
		/// Rebuilds the DataTable in columnOrder, so the displayed order becomes the stored order.
		/// Fields and widths are reordered alongside, and the header's area, display, search and
		/// key numbers follow their columns. Code tables are skipped. For example, columns [K,A,B]
		/// with order [B,A] become [K,B,A], and a display index of 2 (A) becomes 3.
		/// </summary>
		private void SaveColumnOrder()
		{			
			if (NewTable.header.type == NeoXTableType.Code) return;
			List<neoXTableField> fs = new List<neoXTableField>();
			DataTable tempTable = new DataTable("table");

			// The first column is kept first and is not part of columnOrder.
			fs.Add(NewTable.fields[0]);
			DataColumn c = new DataColumn();
			c.ColumnName = NewTable.table.Columns[0].ColumnName;
			c.Caption = NewTable.table.Columns[0].Caption;
			tempTable.Columns.Add(c);
            
			List<int> widths = new List<int>();
			widths.Add(newTable.columnWidths[0]);

			// areaFieldIndex is compared after it may have been rewritten, so these flags stop a
			// later column whose old number equals the new value from moving it again. The first
			// branch sets all three flags, so it is reassigned at most once.
			bool IsSetAreaIndex = false;
            bool isAreaColIndex = false;
            bool isCdAreaIndex = false;
            // The display, search and key field numbers move the same way, from their numbers
            // before the rebuild.
            byte displayIndex = newTable.header.displayFieldIndex, searchIndex = newTable.header.searchFieldIndex, keyIndex = newTable.header.keyFieldIndex;
			for (int i = 0; i < columnOrder.Count; ++i)
			{
				string col = columnOrder[i];
				for (int j = 1; j < NewTable.table.Columns.Count; ++j)
				{
					if (NewTable.table.Columns[j].ColumnName == col)
					{
                        fs.Add(NewTable.fields[j]);
						c = new DataColumn();
						c.Caption = NewTable.table.Columns[j].Caption;
						c.ColumnName = col;
						tempTable.Columns.Add(c);
						widths.Add(newTable.columnWidths[j]);

                        if (newTable.header.areaFieldIndex == j + 1 && !IsSetAreaIndex)
						{
							// 入力の際に常に最初になるため
							newTable.header.areaFieldIndex = ((byte)(i + 2));
                            IsSetAreaIndex = isCdAreaIndex = isAreaColIndex = true;
						}
                        if (newTable.header.areaFieldIndex == j + 1 && !isCdAreaIndex)
                        {
                            newTable.header.areaFieldIndex = ((byte)(i + 2));
                            isCdAreaIndex = true;
                        }
                        if (newTable.header.areaFieldIndex == j + 1 && !isAreaColIndex)
                        {
                            newTable.header.areaFieldIndex = ((byte)(i + 2));
                            isAreaColIndex = true;
                        }
                        if (displayIndex == j + 1) newTable.header.displayFieldIndex = (byte)(i + 2);
                        if (searchIndex == j + 1) newTable.header.searchFieldIndex = (byte)(i + 2);
                        if (keyIndex == j + 1) newTable.header.keyFieldIndex = (byte)(i + 2);
                        break;
					}
				}
			}

			// Values are copied as strings into the new columns by name.
			foreach (DataRow dr in NewTable.table.Rows)
			{
				DataRow ndr = tempTable.NewRow();
				ndr[0] = dr[0].ToString();
				foreach (string col in columnOrder)
				{
					ndr[col] = dr[col].ToString();
				}
				tempTable.Rows.Add(ndr);
			}

			// The old DataTable is disposed and replaced. Callers rebind the grid afterwards,
			// through Init directly or through CheckKeyDataSort.
			NewTable.fields = fs;
			NewTable.table.Dispose();
			NewTable.table = tempTable;
			newTable.columnWidths = widths;
		}

		/// <summary>
		/// Applies the table's stored row heights and column widths to the grid.
		/// </summary>
		private void GetGridSizeFromTable()
		{
			tablePartnerGrid.SetRowHeightEx(NewTable.rowHeights);
			tablePartnerGrid.SetColumnWidthEx(NewTable.columnWidths);
		}

		/// <summary>
		/// Reads the grid's current sizes into the table; AddOperation calls this so every undo
		/// step carries them.
		/// </summary>
		private void SetGridSizeToTable()
		{
			NewTable.rowHeights = tablePartnerGrid.GetRowHeightEx();
			NewTable.columnWidths = tablePartnerGrid.GetColumnWidthEx();
		}

		/// <summary>
		/// Setting DialogResult closes the form; FormClosing then decides whether to offer saving.
		/// </summary>
		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			DoOk();
		}

		/// <summary>
		/// Overrides the dialog's OK path; the form closes only when SaveTable succeeds.
		/// </summary>
		protected override void DoOk()
		{
			if (!SaveTable()) return;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Returns false and keeps the dialog open on any refusal. The caption is checked first:
		/// non-empty, at most 32 bytes by et, and unique when changed. Then rows with an empty key
		/// but other data are looked for, the order is rebuilt, keys are sorted if duplicated, the
		/// table is checked, and the header is finalised.
		/// </summary>
		private bool SaveTable()
		{
			// 入力項目チェック
			string cap = captionTextBox.Text;
			if (cap == "")
			{
				MessageBox.Show(MessageRes.TableCaptionEmptyError,
					PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			int capLength = et.GetLength(cap);
			if (capLength > 32)
			{
				// The length message is filled in with 16 and 32.
				string format = string.Format(MessageRes.TableCaptionLenError, 16, 32);
				MessageBox.Show(format,
					PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return false;
			}

			if (cap != oldCap)
			{
				if (captions.Contains(cap))
				{
					MessageBox.Show(MessageRes.TableCaptionAlreadyExist,
						PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			// Starts true and turns false when a row with an empty key still has other data; in a
			// tax table any empty key does it. Voice tables skip the scan. Despite its name, false
			// here means a problem was found.
			bool isEmpty = true;

            if (!newTable.IsVoiceTable())
            {
                // 全部入力しろ
                foreach (DataRow dr in NewTable.table.Rows)
                {
                    // keyFieldIndex is 1-based, hence the minus one for the column index.
                    string s = dr[NewTable.header.keyFieldIndex - 1].ToString();
                    if (s == "")
                    {
                        if (newTable.IsTaxTable())
                        {
                            isEmpty = false;
                        }
                        else
                        {
                            for (int i = 0; i < NewTable.table.Columns.Count; ++i)
                            {
                                if (i == NewTable.header.keyFieldIndex - 1) continue;
                                if (dr[i].ToString() != "")
                                {
                                    isEmpty = false;
                                    break;
                                }
                            }
                        }
                    }
                    if (!isEmpty) break;
                }
            }

			// The column rebuild happens before the checks, so they see the final column
			// positions.
			SaveColumnOrder();
			GetColumnOrder();

			// Sorts by key when duplicate keys exist, then rebinds the grid without validating
			// again.
			CheckKeyDataSort();
			// エラーチェック
			bool? checkResult = SaveCheck();
			if (checkResult == false)
			{
				isEmpty = true;
			}
			else if (checkResult == null)
			{
				return false;
			}

			// Tax tables refuse to save with an empty key. Other tables ask whether to clear rows
			// whose key is empty; No re-enables undo, redo and both CSV buttons and stays open.
			if (!isEmpty)
			{
                if(newTable.IsTaxTable())
                {
                    MessageBox.Show(MessageRes.TableTaxError,
                        PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    CheckKeyData();
                    return false;
                }

				// 全部空の行があれば削除
				DialogResult result = MessageBox.Show(MessageRes.TableDataDeleteRow,
					PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
					MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
				if (result == DialogResult.No)
				{
                    undoButton.Enabled = true;
                    redoButton.Enabled = true;
                    inputCSVButton.Enabled = true;
                    outputCSVButton.Enabled = true;
                    return false;
				}
				else
				{
					// Only non-key cells of empty-key rows are cleared; the rows stay in the
					// table.
					foreach (DataRow dr in NewTable.table.Rows)
					{
						string s = dr[NewTable.header.keyFieldIndex - 1].ToString();
						if (s == "")
						{
							for (int i = 0; i < NewTable.table.Columns.Count; ++i)
							{
								if (i == NewTable.header.keyFieldIndex - 1) continue;
								dr[i] = "";
							}
						}
					}
				}
			}

			// The caption is written to the header only after every check has passed.
			NewTable.header.caption = cap;
            SetTaxField();

			// Modified reflects the state being saved, including the caption, tax values and
			// reordered columns.
			modified = !oldTable.Equals(newTable);
			if (NewTable.header.type != NeoXTableType.Code)
			{
				// With only the key field, the display field is the key itself.
				if (newTable.fields.Count == 1)
				{
					newTable.header.displayFieldIndex = newTable.header.keyFieldIndex;
				}
			}
			return true;
		}

        /// <summary>
        /// Tax tables only: header.taxS and header.tax are taken from column 0 of the two rows, and
        /// tax1IndexEx picks which row is taxS. If it points at row 0, taxS is row 0 and tax is row
        /// 1; if at row 1, they are swapped. This applies only when both parse as short and differ.
        /// For example, rows "8" and "10" with tax1IndexEx 2 give taxS 10 and tax 8.
        /// </summary>
        void SetTaxField()
        {
            if (!newTable.IsTaxTable()) return;
            bool isChange = false;
            if(newTable.tax1IndexEx > 0 && newTable.tax1IndexEx <= newTable.table.Rows.Count)
            {
                int index = newTable.tax1IndexEx - 1;
                if(index == 0)
                {
                    string tax1 = tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, 0);
                    string tax2 = tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, 1);
                    if(short.TryParse(tax1, out short value1) 
                        && short.TryParse(tax2, out short value2))
                    {
                        if(value1 != value2)
                        {
                            newTable.header.taxS = value1;
                            newTable.header.tax = value2;
                            isChange = true;
                        }
                    }
                }
                if (index == 1)
                {
                    string tax1 = tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, 1);
                    string tax2 = tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, 0);
                    if (short.TryParse(tax1, out short value1)
                        && short.TryParse(tax2, out short value2))
                    {
                        if (value1 != value2)
                        {
                            newTable.header.taxS = value1;
                            newTable.header.tax = value2;
                            isChange = true;
                        }
                    }
                }
            }
            // Fallback: row 0 becomes taxS and row 1 becomes tax. If either fails to parse as
            // short, both are set to 0.
            if(!isChange)
            {
				try
				{
					newTable.header.taxS = short.Parse(tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, 0));
					newTable.header.tax = short.Parse(tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, 1));
				}
                catch
                {
                    newTable.header.tax = 0;
                    newTable.header.taxS = 0;
                }
			}
            // With more than the key field, the second field is the display field.
            if (newTable.fields.Count > 1)
            {
                newTable.header.displayFieldIndex = 2;
            }
        }

		/// <summary>
		/// The table is checked by CheckData and by the manager's linked-table check. On failure
		/// the user is asked whether to see the error; Yes shows it and returns null. No leads to a
		/// second question whose Yes saves anyway (false) and whose No also shows the error (null).
		/// </summary>
		private bool? SaveCheck()
		{
			// エラーチェック
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			// The table's owner is pointed at the current table manager before CheckData runs.
			newTable.owner = data.tableManager;
			if (!newTable.CheckData(DataCenter.GetET()) ||
				!data.tableManager.CheckLinkedTable(newTable))
			{
				if (MessageBox.Show(MessageRes.TableDataErrorCheck,
					PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
					MessageBoxIcon.Question) == DialogResult.Yes)
				{
					SaveCheckData();
					return null;
				}
				else
				{
					if (MessageBox.Show(MessageRes.TableDataErrorSave,
						PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo,
						MessageBoxIcon.Question) == DialogResult.Yes)
					{
						return false;
					}
					else
					{
						SaveCheckData();
						return null;
					}	
				}
			}
			return true;
		}

		/// <summary>
		/// Shows the first error and puts the cursor on it. Key errors take priority over other
		/// cell errors; the grid marks the cell from keyCap and keyRowIndex, and unless
		/// saveCheckData is set the cell is made current and put into edit mode. keyRowIndex is
		/// reset at the start so the scan records the first error afresh.
		/// </summary>
		private void SaveCheckData()
		{
			keyRowIndex = -1;
			if (!CheckKeyData())
			{
				MessageBox.Show(keyErrMsg, PartnerRes.MessageBoxError,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				tablePartnerGrid.CheckCellColumnName = keyCap;
				tablePartnerGrid.CheckCellRowIndex = keyRowIndex;
                tablePartnerGrid.Select();
				if (!saveCheckData)
				{
					tablePartnerGrid.ClearSelected();
					// For a duplicate-key error that is not on the last row, the current cell
					// first moves to the next row and then back to the error row.
					if ((keyErrMsg == MessageRes.TableKeyDataError) && (keyRowIndex < NewTable.table.Rows.Count - 1))
						tablePartnerGrid.SetCurrentCell(keyRowIndex + 1, keyCap);
					tablePartnerGrid.SetCurrentCell(keyRowIndex, keyCap);
					tablePartnerGrid.BeginEdit();
				}
				saveCheckData = false;
				keyRowIndex = -1;
			}
			else if (!CheckAllData())
			{
				MessageBox.Show(MessageRes.TableDataError, PartnerRes.MessageBoxError,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				tablePartnerGrid.CheckCellColumnName = keyCap;
				tablePartnerGrid.CheckCellRowIndex = keyRowIndex;
                tablePartnerGrid.Select();
                if (!saveCheckData)
				{
					tablePartnerGrid.ClearSelected();
					tablePartnerGrid.SetCurrentCell(keyRowIndex, keyCap);
					tablePartnerGrid.BeginEdit();
				}
				saveCheckData = false;
				keyRowIndex = -1;
			}
		}

		/// <summary>
		/// Only a duplicate-key result leads to a sort. The grid is detached, CheckKeyData runs,
		/// and if the recorded error is a duplicate the rows are sorted ascending by the key
		/// column. Both branches end by rebinding through Init with the saved column order and
		/// without rechecking.
		/// </summary>
		private void CheckKeyDataSort()
		{
			int keyIndex = newTable.header.keyFieldIndex - 1;
            bool isSort = true;
			keyCap = NewTable.table.Columns[NewTable.header.keyFieldIndex - 1].ColumnName;
            tablePartnerGrid.Table = null;
            // エラーチェック
            bool checkResult = true;
            if (!CheckKeyData())
			{
				if ((keyErrMsg == MessageRes.TableKeyDataError))
				{
					checkResult = false;

				}
			}
            if (!checkResult)
            {
				string ss = "";
				// The key of the selected store row is remembered, so the selection can be found
				// again after sorting. If several rows share that key, the last one wins because
				// the loop does not stop.
				if (NewTable.IsStoreTable() && newTable.storeInfoSelectIndex >= 0 && newTable.storeInfoSelectIndex < newTable.table.Rows.Count)
                {
					ss = NewTable.table.Rows[newTable.storeInfoSelectIndex][NewTable.header.keyFieldIndex - 1].ToString();
				}

                if (newTable.Sort(NewTable.header.keyFieldIndex - 1, true))
				{
					if (NewTable.IsStoreTable())
					{
						for (int i = 0; i < NewTable.table.Rows.Count; ++i)
						{
							if (NewTable.table.Rows[i][NewTable.header.keyFieldIndex - 1].ToString() == ss)
							{
								newTable.storeInfoSelectIndex = i;
							}
						}
					}
					tablePartnerGrid.RefreshData();
					CheckAllData();
					CheckKeyData();
					AddOperation();
				}
				Init(columnOrder, false);
			}
            else Init(columnOrder, false);
        }

		/// <summary>
		/// Validates the key column and paints each key cell. A key is an error if it duplicates
		/// another, contains a non-digit after narrow conversion, or is longer in bytes than the
		/// field size; an empty key is an error only in tax tables. The first error's message and
		/// row are recorded, or only the edited row's error when one is pending. Returns false if
		/// any key failed.
		/// </summary>
		private bool CheckKeyData()
		{
			keyRowIndex = -1;
			// The pending edited row is taken and cleared, so it affects only this one call.
			int ei = edittingRowIndex;
			edittingRowIndex = -1;

			int keyIndex = newTable.header.keyFieldIndex - 1;
			bool checkResult = true; // 戻り値
			keyCap = NewTable.table.Columns[NewTable.header.keyFieldIndex - 1].ColumnName;
			//既にエラーに設定されているRowのインデックスリスト
			List<int> errRows = new List<int>();

			List<ulong> keys = new List<ulong>();
			List<int> indices = new List<int>();
			List<int> errIndices = new List<int>();
			for (int i = 0; i < newTable.table.Rows.Count; ++i)
			{
				DataRow drows = newTable.table.Rows[i];
				// Only keys that parse as ulong enter the duplicate search; non-numeric ones are
				// caught by the digit check below.
				if (drows[keyIndex] != null && drows[keyIndex].ToString() != "")
				{
					if (ulong.TryParse(drows[keyIndex].ToString(), out ulong u64))
					{
						keys.Add(u64);
						indices.Add(i);
					}
				}
			}

			// Pairwise comparison of numeric values, so "01" and "1" both parse to 1 and both rows
			// are flagged.
			for (int i = 0; i < keys.Count; ++i)
			{
				for (int j = i + 1; j < keys.Count; ++j)
				{
					if (keys[i] == keys[j])
					{
						errIndices.Add(indices[i]);
						errIndices.Add(indices[j]);
					}
				}
			}

			// Sorting and dropping neighbours leaves each row once. For example, equal keys on
			// rows 1, 2 and 4 give pairs [1,2,1,4,2,4], which sort to [1,1,2,2,4,4] and reduce to
			// [1,2,4].
			errIndices.Sort();
			for (int i = errIndices.Count - 1; i > 0; --i)
			{
				if (errIndices[i] == errIndices[i - 1])
				{
					errIndices.RemoveAt(i);
				}
			}

            errRows.Clear();
			// チェックするグリッドのRowの数だけ
			for (int row = 0; row < newTable.table.Rows.Count; row++)
			{
				//チェックするグリッドの行
				DataRow r = newTable.table.Rows[row];
				//正常扱いにする
				bool correct = true;
				// キーデータのチェック
				if (r[keyIndex] != null && r[keyIndex].ToString() != "")
				{
					string s = r[keyIndex].ToString();
					string keyVal = s;
					PartnerGridCell cell = new PartnerGridCell();
					cell.Value = keyVal;
					cell.RowIndex = row;
					cell.ColumnName = newTable.table.Columns[keyIndex].ColumnName;
					// Full-width digits are narrowed for the checks only; the cell value itself is
					// not changed here.
					keyVal = ConvertToNarrow(cell);
					//既にチェックしたインデックスならば無視
					if (errRows.Contains(row)) continue;
					if (errIndices.Contains(row))
					{
						correct = false; checkResult = false;
						tablePartnerGrid.SetCellBackColor(NewTable.table.Columns[keyIndex].ColumnName, row, tablePartnerGrid.errorCellColor);
						// With no pending edited row the first error row is recorded; otherwise
						// only an error on the edited row is.
						if (ei < 0)
						{
							if (keyRowIndex < 0)
							{
								keyErrMsg = MessageRes.TableKeyDataError;
								keyRowIndex = row;
							}
						}
						else
						{
							if (ei == row)
							{
								keyErrMsg = MessageRes.TableKeyDataError;
								keyRowIndex = row;
							}
						}
					}
					// 数値のみ
					if (correct && Regex.IsMatch(keyVal, @"[^\d]+"))
					{
						tablePartnerGrid.SetCellBackColor(
							newTable.table.Columns[keyIndex].ColumnName, row, tablePartnerGrid.errorCellColor);

						correct = false; checkResult = false;
						if (ei < 0)
						{
							if (keyRowIndex < 0)
							{
								keyErrMsg = MessageRes.TableDataNumberOnly;
								keyRowIndex = row;
							}
						}
						else
						{
							if (ei == row)
							{
								keyErrMsg = MessageRes.TableDataNumberOnly;
								keyRowIndex = row;
							}
						}
					}
					// バイト数
					if (correct)
					{
						// Byte length is measured by et, so it can differ from the character
						// count.
						if (et.GetLength(keyVal) > NewTable.fields[keyIndex].fieldSize)
						{
							tablePartnerGrid.SetCellBackColor(
								newTable.table.Columns[keyIndex].ColumnName, row, tablePartnerGrid.errorCellColor);

							correct = false; checkResult = false;
							if (ei < 0)
							{
								if (keyRowIndex < 0)
								{
									keyErrMsg = MessageRes.TableDataLenError;
									keyRowIndex = row;
								}
							}
							else
							{
								if (ei == row)
								{
									keyErrMsg = MessageRes.TableDataLenError;
									keyRowIndex = row;
								}
							}
						}
					}
				}
				else
				{
					// Empty keys are allowed outside tax tables; SaveTable deals with those rows
					// separately.
					if (newTable.IsTaxTable())
					{
						// 空は不可
						correct = false; checkResult = false;
						tablePartnerGrid.SetCellBackColor(
							NewTable.table.Columns[keyIndex].ColumnName, row, tablePartnerGrid.errorCellColor);

						if (ei < 0)
						{
							if (keyRowIndex < 0)
							{
								keyErrMsg = MessageRes.TableTaxError;
								keyRowIndex = row;
							}
						}
						else
						{
							if (ei == row)
							{
								keyErrMsg = MessageRes.TableTaxError;
								keyRowIndex = row;
							}
						}
					}
				}

				// 正常であれば背景色を白に戻す
                if (correct)
                {
					// A passing key cell on the selected store row stays light blue; any other
					// passing cell goes back to the default colour.
					if(newTable.IsStoreTable() && newTable.storeInfoSelectIndex == row)
                    {
                        tablePartnerGrid.SetCellBackColor(
                            newTable.table.Columns[keyIndex].ColumnName, row, Color.LightBlue);
                    }
                    else
                    {
                        tablePartnerGrid.SetCellBackColor(
                            newTable.table.Columns[keyIndex].ColumnName, row, tablePartnerGrid.GetEmptyCellBackColor());
                    }
                }
			}

			// The tax row's highlight is restored after the key cells were repainted.
			CheckTaxData();
			return checkResult;
		}

        /// <summary>
        /// Tax tables only: every cell of row 0 or 1 that tax1IndexEx points at is painted light
        /// blue, unless it already shows the error colour.
        /// </summary>
        void CheckTaxData()
        {
            if (!NewTable.IsTaxTable()) return;
            for (int i = 0; i < 2; ++i)
            {
                for (int c = 0; c < newTable.fields.Count; ++c)
                {
                    Color color = tablePartnerGrid.GetCellColor(newTable.table.Columns[c].ColumnName, i);
                    if (color != tablePartnerGrid.errorCellColor)
                    {
                        if (IsTax1Key(i))
                        {
                            tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName, i, Color.LightBlue);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for a tax table, a row index of 0 or 1, and a 1-based tax1IndexEx equal to the
        /// row index plus one.
        /// </summary>
        bool IsTax1Key(int i)
        {
            if (!newTable.IsTaxTable()) return false;
            if (i < 0 || i > 1) return false;
            if (i + 1 == newTable.tax1IndexEx) return true;
            return false;
        }

		/// <summary>
		/// Repaints errors on one row after its selection highlight is removed. The key cell is
		/// checked for length, digits and duplicates, where a duplicate matches either the text or
		/// the numeric value ("007" and "7"). Other cells get the drop-down, length and digit
		/// checks. Returns false only for an out-of-range row.
		/// </summary>
		private bool CheckRowData(int rowIndex)
		{
			if (rowIndex < 0 || rowIndex >= newTable.table.Rows.Count) return false;
            DataRow r = newTable.table.Rows[rowIndex];
			// チェックするグリッドの列の数だけ(管理番号以外)
			for (int c = 0; c < newTable.table.Columns.Count; c++)
			{
				// 取り出すフィールドの列の中から管理番号の列だけ取り出す
				if (c == newTable.header.keyFieldIndex - 1)
				{
					string s = r[c].ToString();
					string keyVal = s;
					PartnerGridCell cell = new PartnerGridCell();
					cell.Value = keyVal;
					cell.RowIndex = rowIndex;
					cell.ColumnName = newTable.table.Columns[c].ColumnName;
					keyVal = ConvertToNarrow(cell);

					//正常扱いにする
					bool correct = true;
					// バイト数
					if (et.GetLength(keyVal) > NewTable.fields[c].fieldSize)
					{
						tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName, rowIndex,
							tablePartnerGrid.errorCellColor);

						correct = false;
					}
					else
					{
                        if(Regex.IsMatch(keyVal, @"[^\d]+"))
                        {
                            tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName, rowIndex,
                            tablePartnerGrid.errorCellColor);
                            correct = false;
                        }
                    }
					if (correct)
					{
						// 重複チェック
						for (int i = 0; i < newTable.table.Rows.Count; i++)
						{
							//チェックするグリッドの行
							if (rowIndex == i) continue;
							DataRow ir = newTable.table.Rows[i];
							//管理番号が入力されてたら
							if (ir[c] != null && ir[c].ToString() != "")
							{
								string key = ir[c].ToString();
								if (key == s)
								{
									tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName,
                                        rowIndex, tablePartnerGrid.errorCellColor);
									tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName,
                                        i, tablePartnerGrid.errorCellColor);
									correct = false;
									break;
								}
								else
								{
									if (ulong.TryParse(s, out ulong settingedValue) &&
										ulong.TryParse(key, out ulong GridValue))
									{
										if (settingedValue == GridValue)
										{
											tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName, 
                                                rowIndex, tablePartnerGrid.errorCellColor);
											tablePartnerGrid.SetCellBackColor(newTable.table.Columns[c].ColumnName, 
                                                i, tablePartnerGrid.errorCellColor);
											correct = false;
											break;
										}
									}
								}
							}
						}
					}
				}
				// キー以外
				else
				{
					// The caller has already repainted the row with the form's back colour, so
					// this branch only paints cells that fail.
					DataColumn dc = NewTable.table.Columns[c];
					string newText = r[dc].ToString();
					PartnerGridCell cell = new PartnerGridCell();
					cell.Value = newText;
					cell.RowIndex = rowIndex;
					cell.ColumnName = dc.ColumnName;
					newText = ConvertToNarrow(cell);

					//正常扱いにする
					bool correct = false;

					string errStr = null;

					if (!tablePartnerGrid.CheckDropDownCellText(cell.Value, cell.ColumnName, out errStr, true))
					{
						tablePartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, tablePartnerGrid.errorCellColor);

						correct = true;
					}

					if (et.GetLength(newText) > NewTable.fields[c].fieldSize)
					{
						tablePartnerGrid.SetCellBackColor(dc.ColumnName, rowIndex, tablePartnerGrid.errorCellColor);

						correct = true;

					}
					// Digits are required only for Image and Mark fields and for the store area
					// column.
					if (((NewTable.fields[c].type == TableFieldType.Image) || (NewTable.fields[c].type == TableFieldType.Mark))
						|| (newTable.IsStoreTable() && c == newTable.header.areaFieldIndex - 1))
					{
						if (Regex.IsMatch(newText, @"[^\d]+"))
						{
							tablePartnerGrid.SetCellBackColor(dc.ColumnName, rowIndex, tablePartnerGrid.errorCellColor);

							correct = true;
						}
					}
				}
			}
            return true;
        }

		/// <summary>
		/// When a manually set id changes, keep-input fields of input type 2 that point at the old
		/// id are moved to the new one. Nothing happens if the ids are equal or the new id is 0.
		/// </summary>
		private void ModifyKeepInputTableId(ushort oldId, ushort id)
		{
			if (oldId == id) return;
			if (id <= 0) return;
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			// 既に登録されてる固定入力キーの属性値を更新する
			foreach (KeepInput input in data.keepInputManager.inputList)
			{
				foreach (neoXKeepInputField field in input.input.fields)
				{
					if (field.inputType != 2)
						continue;
					if (field.tableId == oldId)
					{
						field.tableId = (short)id;
					}
				}
			}
		}

		/// <summary>
		/// Opens the table property dialog with the current header values. The key can be chosen
		/// only for tables that are not code tables and are not used by any layout, and the
		/// temp-table option is off for used, code or store tables. On OK the values are copied
		/// back, the key is found by caption, the keep-input ids follow a manual id change, and an
		/// undo step is recorded only if the header changed.
		/// </summary>
		private void setButton_Click(object sender, System.EventArgs e)
		{
			using SetTablePropertyForm dlg = new SetTablePropertyForm();
			dlg.Caption = newTable.header.caption;
            dlg.TableTag = (uint)newTable.header.tag;
			dlg.Et = et;
			dlg.Captions = captions;
			dlg.Captions.Remove(oldCap);
            dlg.InputProperty = NewTable.header.inputProperty;
            dlg.AllowErrorNo = NewTable.header.isAllowErrorNo;
			for (int i = 0; i < NewTable.fields.Count; ++i)
			{
				neoXTableField f = NewTable.fields[i];
				if (f.type != TableFieldType.Key) continue;
				dlg.FieldsKey.Add(f.caption);
			}
			neoXTableField key = NewTable.GetField(NewTable.header.keyFieldIndex - 1);
			dlg.KeyField = key.caption;

			if (NewTable.IsCodeTable())
			{
				dlg.SetKeyEnable(false);
			}
			else
			{
				if (GetTableUsed())
				{
					dlg.SetKeyEnable(false);
				}
			}

			if (GetTableUsed() || newTable.IsCodeTable())
			{
				dlg.SetTempTableEnable(false);
			}
			if (newTable.IsStoreTable())
            {
                dlg.SetTempTableEnable(false);
            }

			dlg.IsTempTable = NewTable.header.isTempTable;
			dlg.LytType = NewTable.header.tempLayoutType;
			dlg.DisplayInPrinter = !NewTable.header.isNotDisplayInPrinter;
			dlg.IsPrintZero = NewTable.header.isZeroKeyToNormalData;
			dlg.ShowAdv = true;
			dlg.UserDefineValue = (uint)NewTable.header.userDefineValue;
			dlg.InputPri = newTable.header.inputPri;
			dlg.InputPriKeep = newTable.header.isInputPriKeep;
			dlg.TempMode = newTable.header.tempMode;
            dlg.TempTitle = newTable.header.tempTitle;
			dlg.IsTagColumn = newTable.header.isTagColumn;
			dlg.IsManualId = NewTable.header.isManualId;
			dlg.TableId = (ushort)NewTable.header.id;
            dlg.IsEnableScanner = NewTable.header.isEnableScanner;
            dlg.ScannerBarcodeType = NewTable.header.scannerBarcodeType;
            dlg.ScannerBarcodeLength = NewTable.header.scannerBarcodeLength;
            dlg.ScannerBarcodeStart = NewTable.header.scannerBarcodeStart;
			dlg.IsScannerInfo = newTable.header.isScannerInfo;
			dlg.ScannerBarcodeAI = (ushort)newTable.header.scannerBarcodeAI;
			dlg.ScannerBarcodeDataType = newTable.header.scannerBarocdeDataType;

            if (dlg.ShowDialog() == DialogResult.OK)
			{
				// A header copy, compared at the end to decide whether an undo step is needed.
				neoXTableHeader old = NewTable.header.Copy();
				NewTable.header.inputProperty = dlg.InputProperty;
				newTable.header.isTagColumn = dlg.IsTagColumn;
				newTable.header.tag = (int)dlg.TableTag;
				newTable.header.isAllowErrorNo = dlg.AllowErrorNo;

				NewTable.header.isZeroKeyToNormalData = dlg.IsPrintZero;
				NewTable.header.caption = dlg.Caption;

				captionTextBox.Text = dlg.Caption;
				NewTable.header.tempLayoutType = dlg.LytType;
				NewTable.header.isTempTable = dlg.IsTempTable;
				NewTable.header.isNotDisplayInPrinter = !dlg.DisplayInPrinter;
				NewTable.header.userDefineValue = (int)dlg.UserDefineValue;
				newTable.header.inputPri = dlg.InputPri;
				newTable.header.isInputPriKeep = dlg.InputPriKeep;
                newTable.header.tempTitle = dlg.TempTitle;
                newTable.header.tempMode = dlg.TempMode;

                NewTable.header.isEnableScanner = dlg.IsEnableScanner;
                NewTable.header.scannerBarcodeType = dlg.ScannerBarcodeType;
                NewTable.header.scannerBarcodeLength = dlg.ScannerBarcodeLength;
                NewTable.header.scannerBarcodeStart = dlg.ScannerBarcodeStart;
				newTable.header.isScannerInfo = dlg.IsScannerInfo;
				newTable.header.scannerBarcodeAI = (short)dlg.ScannerBarcodeAI;
				newTable.header.scannerBarocdeDataType = dlg.ScannerBarcodeDataType;

				// The first field whose caption matches becomes the key. If none matches,
				// keyFieldIndex stays as it was.
				for (int i = 0; i < NewTable.fields.Count; ++i)
				{
					if (NewTable.fields[i].caption == dlg.KeyField)
					{
						NewTable.header.keyFieldIndex = (byte)(i + 1);
						break;
					}
				}
				// key Column Add for first
				tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);


				NewTable.header.isManualId = dlg.IsManualId;
				if (dlg.IsManualId)
				{
					// Keep inputs are updated from the current id before header.id is overwritten,
					// since the update needs the old value.
					ModifyKeepInputTableId((ushort)newTable.header.id, dlg.TableId);
					NewTable.header.id = dlg.TableId;
				}

				if (!old.Equals(NewTable.header))
				{
					AddOperation();
				}

                InitGridFont();
            }
		}
		#endregion

		#region フィールドコンテキストメニュー
		/// <summary>
		/// Opens the field property dialog for the first selected column. The editable parts depend
		/// on the table kind and on whether layouts or other tables use the field. On OK the field
		/// is updated, shrunk values are cut, column editors are reset for type or link changes,
		/// the column is rechecked, and a real change becomes an undo step.
		/// </summary>
		private void fieldProToolStripMenuItem_Click(object sender, EventArgs e)
		{
			int sel = tablePartnerGrid.GetFirstColumnSelect();
			if (sel < 0) return;
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			bool isUsed = false;
			isUsed = GetTableUsed();
			using SetTableFieldForm dlg = new SetTableFieldForm();
            dlg.IsTaxTable = newTable.IsTaxTable();
			dlg.Et = et;
			foreach (neoXTableField f in newTable.fields)
			{
				dlg.FieldsCaption.Add(f.caption);
			}
			// Normal fields may be up to 2000 in size, the key field up to 8.
			dlg.SizeMax = 2000;
            if(sel == newTable.header.keyFieldIndex - 1)
            {
                dlg.SizeMax = 8;
            }
            dlg.FieldType = NewTable.fields[sel].type;
			dlg.Caption = NewTable.fields[sel].caption;
			dlg.FieldSize = NewTable.fields[sel].fieldSize;
			dlg.DataSet = newTable.fields[sel].dataSet;
			dlg.DefaultDataSet = newTable.fields[sel].defaultDataSet;
			dlg.UserDefineValue = (uint)NewTable.fields[sel].userDefineValue;
            dlg.TagQ = (uint)newTable.fields[sel].tag;
            // The original size is kept so values can be cut only when the size shrinks.
            int bak = dlg.FieldSize;
            // Code tables: column 0 keeps its type, and its size is locked when layouts or other
            // tables use the table. Other columns lock their size when a layout item bound to them
            // refuses a length change, and their link option is hidden.
            if (NewTable.IsCodeTable())
            {
                if (sel == 0)
                {
                    dlg.SetFieldTypeEnable(false);
                    if (isUsed)
                    {
                        dlg.SetSizeEnable(false);
                    }
                    if (data.tableManager.UsedByOtherTable(newTable.header.id))
                    {
                        dlg.SetSizeEnable(false);
                    }
                }
                else
                {
                    if (!EnableChangeTableUsedItemDatalen(sel))
                    {
                        MessageBox.Show(MessageRes.DisableChangeFieldSize, PartnerRes.MessageBoxNotice,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                        dlg.SetSizeEnable(false);
                    }
                    dlg.SetLinkTableHide();
                }
            }

            // Multi, store and tax tables lock the key's type and lock its size when the field
            // (store) or the whole table (others) is used. `next` stops later checks once the size
            // is locked, so the layout length check runs only for fields not yet restricted.
            if (NewTable.IsMultiTable() || newTable.IsStoreTable() || newTable.IsTaxTable())
			{
				bool next = false;
				if (sel == NewTable.header.keyFieldIndex - 1)
				{
					dlg.SetFieldTypeEnable(false);
					if (newTable.IsStoreTable())
					{
						if (GetTableFieldUsed(sel + 1))
						{
							dlg.SetSizeEnable(false);
							next = true;
						}
					}
					else
					{
						if (isUsed)
						{
							dlg.SetSizeEnable(false);
							next = true;
						}
					}
					if (data.tableManager.UsedByOtherTable(newTable.header.id))
					{
						dlg.SetSizeEnable(false);
					}
				}
				if (!next && newTable.IsStoreTable())
                {
                    string c = newTable.table.Columns[sel].ColumnName;
					if (newTable.header.areaFieldIndex >= 2)
					{
						// The area column is found by comparing names through columnOrder, because
						// areaFieldIndex counts in display order.
						if (c == columnOrder[newTable.header.areaFieldIndex - 2])
						{
							dlg.SetSizeEnable(false);
							dlg.SetFieldTypeEnable(false);
							next = true;
						}
					}
				}
                if (!next && newTable.IsTaxTable())
                {
                    neoXTableField tf = newTable.fields[sel];
                    // In tax tables a field tagged 1 keeps both type and size, and one tagged 3
                    // keeps its size.
                    if (tf.tag == 1)
                    {
                        dlg.SetSizeEnable(false);
                        dlg.SetFieldTypeEnable(false);
                        next = true;
                    }
                    if (tf.tag == 3)
                    {
                        dlg.SetSizeEnable(false);
                        next = true;
                    }
                }
                if (!next)
				{
                    if (!EnableChangeTableUsedItemDatalen(sel))
                    {
                        MessageBox.Show(MessageRes.DisableChangeFieldSize, PartnerRes.MessageBoxNotice,
                        MessageBoxButtons.OK, MessageBoxIcon.Information);
                        dlg.SetSizeEnable(false);
                    }
                }
			}
			if (newTable.IsVoiceTable())
			{
				dlg.SetCaptionEnable(false);
				dlg.SetFieldTypeEnable(false);
				dlg.SetSizeEnable(false);
			}
			// The field type is locked when any layout item binds to this field number (sel + 1).
			if (NewTable.IsMultiTable() || newTable.IsTaxTable())
            {
                if(sel == NewTable.header.keyFieldIndex - 1)
                {
                    dlg.SetFieldTypeEnable(false);
                }
                // Layoutで使われていたらチェンジ不可
                LayoutList list = data.GetLayoutList();
				foreach (Layout lyt in list.layouts)
				{

					foreach (ChildLayout c in lyt.childLayouts)
					{
						LayoutItemBaseCollection items = c.items;
						foreach (LayoutItemBase l in items)
						{
							if (l.IsDataSource(DataSource.Table))
							{
								if (l.itemBase.tableId == NewTable.header.id)
								{
									if (l.itemBase.tableFieldNo == sel + 1)
									{
										dlg.SetFieldTypeEnable(false);
										break;
									}
								}
							}
						}
					}
				}
			}

            TableFieldType bak_type = NewTable.fields[sel].type;
            // Starts as whether the field had a link before the dialog.
            bool tableTypeChange = newTable.fields[sel].linkTableNo > 0;
            var usedTableList = data.tableManager.GetUsedByOtherTables(newTable.header.id);
            // Link candidates are every other table except code tables and tables that already use
            // this one.
            foreach (Table t in data.tableManager.tables)
            {
                if (t.header.id == newTable.header.id)
                {
                    continue;
                }
                if (t.IsCodeTable())
                {
                    continue;
                }
                bool isExitTableHeaderID = false;
                foreach (Table c in usedTableList)
                {
                    if (t.header.id == c.header.id)
                    {
                        isExitTableHeaderID = true;
                        break;
                    }
                }
                if (isExitTableHeaderID)
                {
                    continue;
                }
                dlg.Tables.Add(t);
            }
            dlg.LinkTableNo = (ushort)newTable.fields[sel].linkTableNo;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                //変更があったかどうかを調べる
                bool isModified = false;
                // Only caption, type, size, user value, tag and link count as a change for undo;
                // data-set edits alone do not.
                if (!(NewTable.fields[sel].caption == dlg.Caption
                    && NewTable.fields[sel].type == dlg.FieldType
                    && NewTable.fields[sel].fieldSize == (ushort)dlg.FieldSize
                    && NewTable.fields[sel].userDefineValue == dlg.UserDefineValue
                    && newTable.fields[sel].tag == dlg.TagQ)
                || newTable.fields[sel].linkTableNo != dlg.LinkTableNo)
                {
                    isModified = true;
                }

                newTable.fields[sel].tag = (int)dlg.TagQ;
                NewTable.fields[sel].userDefineValue = (int)dlg.UserDefineValue;
                newTable.fields[sel].caption = dlg.Caption;
                newTable.fields[sel].type = dlg.FieldType;
                newTable.fields[sel].fieldSize = (short)dlg.FieldSize;
                newTable.fields[sel].defaultDataSet = dlg.DefaultDataSet;
                newTable.fields[sel].dataSet = dlg.DataSet;
                // When both old and new links are set, the flag becomes whether the link stayed
                // the same. Traced: 0→5 gives false and the combo is built; 5→5 gives true and
                // nothing reloads; 5→6 gives false and it reloads; 5→0 stays true and the column
                // goes back to a text box.
                if (dlg.LinkTableNo > 0 && newTable.fields[sel].linkTableNo > 0)
                {
                    tableTypeChange = newTable.fields[sel].linkTableNo == dlg.LinkTableNo;
                }
                newTable.fields[sel].linkTableNo = (short)dlg.LinkTableNo;

                // The column header shows the caption with the byte size; for example "Name" at
                // size 20 reads "Name(20B)".
                NewTable.table.Columns[sel].Caption = dlg.Caption + "(" +
                    newTable.fields[sel].fieldSize.ToString() + "B)";

                // When the size shrinks, each value is cut to the new size with et.SubString.
                if (dlg.FieldSize < bak)
                {
                    foreach (DataRow dr in NewTable.table.Rows)
                    {
                        if (sel >= 0 && sel < NewTable.table.Columns.Count)
                        {
                            dr[sel] = et.SubString(dr[sel].ToString(), dlg.FieldSize);
                        }
                    }
                }

                if (tableTypeChange && dlg.LinkTableNo <= 0)
                {
                    tablePartnerGrid.ResetTextBoxColumn(newTable.table.Columns[sel].ColumnName);
                }

                // 名称タイプから画像タイプに変更
                if (!(bak_type == dlg.FieldType))
                {
                    if (dlg.FieldType == TableFieldType.Text)
                    {
                        tablePartnerGrid.ResetTextBoxColumn(NewTable.table.Columns[sel].ColumnName);
                        tablePartnerGrid.SetColumnMultiline(NewTable.table.Columns[sel].ColumnName, true);
                    }
                    else
                    {
                        tablePartnerGrid.SetColumnMultiline(NewTable.table.Columns[sel].ColumnName, false);
                    }
                    // Mark fields get only mark images as choices, after the image manager's marks
                    // are reinitialised.
                    if (dlg.FieldType == TableFieldType.Mark)
                    {
                        data.imageManager.InitMark();
                        List<string> vals = new List<string>();
                        List<bool> isMark = new List<bool>();
                        List<string> texts = new List<string>();
                        List<string> texts2 = new List<string>();

                        texts.Add("なし");
                        texts2.Add("0");
                        foreach (PartnerImage i in data.imageManager.images)
                        {
                            if (i.IsMark())
                            {
                                texts.Add(i.img.caption);
                                texts2.Add(i.img.id.ToString());
                            }
                        }

                        vals.Add(NewTable.table.Columns[sel].ColumnName);
                        isMark.Add(true);
                        tablePartnerGrid.SetImageColumn(vals, isMark, new List<string>(),
                            new List<string>(), texts, texts2);
                    }
                    else if (dlg.FieldType != TableFieldType.Text
                        && dlg.FieldType != TableFieldType.Key)
                    {
                        ImageType imageType = ImageType.Image;
                        if (dlg.FieldType == TableFieldType.TeltavikImage)
                        {
                            imageType = ImageType.TeltavikImage;
                        }
                        if (dlg.FieldType == TableFieldType.TeltavikMark)
                        {
                            imageType = ImageType.TeltavikMark;
                        }
                        if (dlg.FieldType == TableFieldType.TeltavikPop)
                        {
                            imageType = ImageType.TeltavikPop;
                        }

                        data.imageManager.InitMark();
                        List<string> vals = new List<string>();
                        List<bool> isMark = new List<bool>();
                        List<string> texts = new List<string>();
                        List<string> texts2 = new List<string>();

                        texts.Add("なし");
                        texts2.Add("0");
                        foreach (PartnerImage i in data.imageManager.images)
                        {
                            if (!i.IsMark())
                            {
                                if (i.img.type == (byte)imageType)
                                {
                                    texts.Add(i.img.caption);
                                    texts2.Add(i.img.id.ToString());
                                }
                            }
                        }

                        vals.Add(NewTable.table.Columns[sel].ColumnName);
                        isMark.Add(true);
                        tablePartnerGrid.SetImageColumn(vals, isMark, new List<string>(),
                            new List<string>(), texts, texts2);
                    }
                }

                // コード入力型になってしまったものは、リンクしないを見る(2005/7/5)
                if (!tableTypeChange && dlg.LinkTableNo > 0)
                {
                    SetLinkedTable();
                }

                // Only the edited column is rechecked, then the grid is refreshed.
                CheckColumn(sel);
                tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);
                if (isModified)
                {
                    AddOperation();
                }
            }
		}

        /// <summary>
        /// Each child layout is asked whether an item bound to this table allows its data length to
        /// change. For code tables any bound item counts; otherwise only items bound to field pos +
        /// 1. The first refusal returns false.
        /// </summary>
        private bool EnableChangeTableUsedItemDatalen(int pos)
        {
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            LayoutList list = data.GetLayoutList();
            EncodeTransfer et = DataCenter.GetET();
            foreach (Layout lyt in list.layouts)
            {
                foreach (ChildLayout c in lyt.childLayouts)
                {
                    LayoutItemBaseCollection items = c.items;
                    foreach (LayoutItemBase l in items)
                    {
                        if (l.IsDataSource(DataSource.Table))
                        {
                            if (l.itemBase.tableId == NewTable.header.id)
                            {
                                if (NewTable.IsCodeTable())
                                {
                                    if(!c.EnableChangeFormulaAndComItemDataLen(l, et, null))
                                    {
                                        return false;
                                    }
                                }
                                else
                                {
                                    if (l.itemBase.tableFieldNo == pos + 1)
                                    {
                                        if (!c.EnableChangeFormulaAndComItemDataLen(l, et, null))
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// True if any Table-sourced layout item points at this table by tableId or extendTableId;
        /// both tests sit inside the Table data-source check.
        /// </summary>
        private bool GetTableUsed()
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList list = data.GetLayoutList();
			foreach (Layout lyt in list.layouts)
			{
				foreach (ChildLayout c in lyt.childLayouts)
				{
					LayoutItemBaseCollection items = c.items;
					foreach (LayoutItemBase l in items)
					{
						if (l.IsDataSource(DataSource.Table))
						{
							if (l.itemBase.tableId == NewTable.header.id)
							{
								return true;
							}
							if (l.itemBase.extendTableId == NewTable.header.id)
							{
								return true;
							}
						}
					}
				}
			}

			return false;
		}

		/// <summary>
		/// id is the 1-based field number, checked against both the main and the extended binding.
		/// </summary>
		private bool GetTableFieldUsed(int id)
		{
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList list = data.GetLayoutList();
			foreach (Layout lyt in list.layouts)
			{
				foreach (ChildLayout c in lyt.childLayouts)
				{
					LayoutItemBaseCollection items = c.items;
					foreach (LayoutItemBase l in items)
					{
						if (l.IsDataSource(DataSource.Table))
						{
							if (l.itemBase.tableId == NewTable.header.id)
							{
								if (l.itemBase.tableFieldNo == id)
								{
									return true;
								}
							}
							if (l.itemBase.extendTableId == NewTable.header.id)
							{
								if (l.itemBase.extendTableField == id)
								{
									return true;
								}
							}
						}
					}

				}
			}

			return false;
		}

		/// <summary>
		/// The new field goes at the end; its column is made multiline and the order list refreshed
		/// before the undo step.
		/// </summary>
		private void addFieldToolStripMenuItem_Click(object sender, EventArgs e)
		{
			NewTable.NewField();
			tablePartnerGrid.SetColumnMultiline(newTable.table.Columns[newTable.table.Columns.Count - 1].ColumnName, true);
			tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);
			GetColumnOrder();
			ResetTaxDisplayField();
			AddOperation();
		}

		/// <summary>
		/// Deletes the first selected column. Column 0 cannot be deleted, and deletion is refused
		/// when a layout binding or a keep input uses the field. sel is turned into the column's
		/// display position plus one, so sel + 1 is the field number as stored in the bindings. For
		/// example, the third entry of columnOrder gives sel 3 and is blocked by any binding to
		/// field 4.
		/// </summary>
		private void deleteFieldToolStripMenuItem_Click(object sender, EventArgs e)
		{
			List<PartnerGridCell> pcs = tablePartnerGrid.GetSelectedRowCells();
			int sel = tablePartnerGrid.GetFirstColumnSelect();
			if (sel < 1) return;
			PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
			LayoutList list = data.GetLayoutList();

			int sel_org = sel;
			string del_key = NewTable.table.Columns[sel].ColumnName;
			for (int i = 0; i < columnOrder.Count; ++i)
			{
				if (columnOrder[i] == del_key)
				{
					sel = i + 1;
					break;
				}
			}

            for (int i = 0; i < modifiedItems.Count; ++i)
            {
                Layout lyt = list.layouts[i];
                List<ChildLayout> childs = lyt.childLayouts;
                Dictionary<int, Dictionary<string, int>> mi = modifiedItems[i];
                foreach (ChildLayout c in childs)
                {
                    if (!mi.ContainsKey(c.cid)) continue;
                    Dictionary<string, int> item = mi[c.cid];
                    foreach (KeyValuePair<string, int> kv in item)
                    {
                        LayoutItemBase l = c.items[kv.Key];
                        if (l != null && l.IsDataSource(DataSource.Table) && l.itemBase.tableId == newTable.header.id)
                        {
                            if (kv.Value == sel + 1)
                            {
                                MessageBox.Show(MessageRes.TableDeleteFieldUsedError, 
                                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < modifiedItemsEx.Count; ++i)
            {
                Layout lyt = list.layouts[i];
                List<ChildLayout> childs = lyt.childLayouts;
                Dictionary<int, Dictionary<string, int>> mi = modifiedItemsEx[i];
                foreach (ChildLayout c in childs)
                {
                    if (!mi.ContainsKey(c.cid)) continue;
                    Dictionary<string, int> item = mi[c.cid];
                    foreach (KeyValuePair<string, int> kv in item)
                    {
                        LayoutItemBase l = c.items[kv.Key];
                        if (l != null && l.IsExtendDataSource(DataSource.Table) && l.itemBase.extendTableId == newTable.header.id)
                        {
                            if (kv.Value == sel + 1)
                            {
                                MessageBox.Show(MessageRes.TableDeleteFieldUsedError,
                                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                        }
                    }
                }
            }
            // 固定入力で使われていないかしらべる
            ushort id;
            if (data.keepInputManager.CheckTableFieldUsedByInputFields((ushort)newTable.header.id, (byte)(sel + 1), out id))
            {
                data.keepInputManager.ShowTableFieldUsedMessage(newTable.fields[sel_org].caption, id);
            }
            else
            {
                // After the physical delete, bindings above the removed number move down one,
                // keep-input ids shift down, and header indices are adjusted.
                newTable.DeleteField(sel_org);

                List<string> changedKeys = new List<string>();
                List<int> changedValues = new List<int>();
                for (int i = 0; i < modifiedItems.Count; ++i)
                {
                    Layout lyt = list.layouts[i];
                    List<ChildLayout> childs = lyt.childLayouts;
                    Dictionary<int, Dictionary<string, int>> mi = modifiedItems[i];
                    foreach (ChildLayout c in childs)
                    {
                        if (!mi.ContainsKey(c.cid)) continue;
                        Dictionary<string, int> item = mi[c.cid];
                        foreach (KeyValuePair<string, int> kv in item)
                        {
                            LayoutItemBase l = c.items[kv.Key];
                            if (l != null && l.IsDataSource(DataSource.Table) && l.itemBase.tableId == newTable.header.id)
                            {
                                if (kv.Value > sel + 1)
                                {
                                    changedKeys.Add(kv.Key);
                                    changedValues.Add(kv.Value - 1);
                                }
                            }

                        }
                        for (int i1 = 0; i1 < changedKeys.Count; ++i1)
                        {
                            if (item.ContainsKey(changedKeys[i1]))
                            {
                                item[changedKeys[i1]] = changedValues[i1];
                            }
                        }
                        changedKeys.Clear();
                        changedValues.Clear();
                    }
                }
                for (int i = 0; i < modifiedItemsEx.Count; ++i)
                {
                    Layout lyt = list.layouts[i];
                    List<ChildLayout> childs = lyt.childLayouts;
                    Dictionary<int, Dictionary<string, int>> mi = modifiedItemsEx[i];
                    foreach (ChildLayout c in childs)
                    {
                        if (!mi.ContainsKey(c.cid)) continue;
                        Dictionary<string, int> item = mi[c.cid];
                        foreach (KeyValuePair<string, int> kv in item)
                        {
                            LayoutItemBase l = c.items[kv.Key];
                            if (l != null && l.IsExtendDataSource(DataSource.Table) && l.itemBase.extendTableId == newTable.header.id)
                            {
                                if (kv.Value > sel + 1)
                                {
                                    changedKeys.Add(kv.Key);
                                    changedValues.Add(kv.Value - 1);
                                }
                            }

                        }
                        for (int i1 = 0; i1 < changedKeys.Count; ++i1)
                        {
                            if (item.ContainsKey(changedKeys[i1]))
                            {
                                item[changedKeys[i1]] = changedValues[i1];
                            }
                        }
                        changedKeys.Clear();
                        changedValues.Clear();
                    }
                }
                // Each later field number is moved down by one. For example, deleting index 2 from
                // 5 fields leaves 4, so field 4 becomes 3 and field 5 becomes 4.
                for (int i = sel_org + 1; i <= newTable.fields.Count; ++i)
                {
                    inputMng.ChangeTableFieldId((ushort)newTable.header.id, (byte)(i + 1), (byte)i);
                }
                // Deleting the area, display or search column sets that index to 0; deleting a
                // column before it moves it down by one.
                if(newTable.IsStoreTable())
                {
                    if (sel_org  == newTable.header.areaFieldIndex - 1)
                    {
                        newTable.header.areaFieldIndex = 0;
                    }
                    else if (sel_org < newTable.header.areaFieldIndex - 1)
                    {
                        newTable.header.areaFieldIndex--;
                    }
                }
                if (newTable.header.displayFieldIndex - 1 > sel_org)
                {
                    newTable.header.displayFieldIndex--;
                }
                else if (newTable.header.displayFieldIndex - 1 == sel_org)
                {
                    newTable.header.displayFieldIndex = 0;
                }
                if (newTable.header.searchFieldIndex - 1 > sel_org)
                {
                    newTable.header.searchFieldIndex--;
                }
                else if (newTable.header.searchFieldIndex - 1 == sel_org)
                {
                    newTable.header.searchFieldIndex = 0;
                }
                if (sel_org < NewTable.header.keyFieldIndex - 1)
                {
                    NewTable.header.keyFieldIndex--;
                }

                GetColumnOrder();
                // The current cell moves to the column now at the deleted position, limited to the
                // last field.
                int selRowIndex = pcs[0].RowIndex;
                if (sel > 0)
                {
                    if(sel > newTable.fields.Count)
                    {
                        sel = newTable.fields.Count;
                    }
                    tablePartnerGrid.SetCurrentCell(selRowIndex, tablePartnerGrid.GetColumn(sel - 1).Key);
                }
                tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);
				ResetTaxDisplayField();
                AddOperation();
            }
		}
		#endregion

		#region ロワーコンテキストメニュー
		/// <summary>
		/// Inserts one blank row before each distinct selected row. A consecutive selection becomes
		/// one block insert at its first row. Otherwise rows are inserted from the bottom up, so
		/// earlier indices stay valid; for example, rows 2 and 5 insert at 5 first and then at 2.
		/// </summary>
		private void rowInsertToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			List<PartnerGridCell> pcs = tablePartnerGrid.GetSelectedRowCells();
			List<int> index = new List<int>();
			foreach (PartnerGridCell p in pcs)
			{
				if (!index.Contains(p.RowIndex))
				{
					index.Add(p.RowIndex);
				}
			}
			if (index.Count <= 0) return;

			this.Cursor = Cursors.WaitCursor;
			index.Sort();
			bool consecutive = true;
			for (int i = 0; i < index.Count - 1; ++i)
			{
				if (index[i] + 1 != index[i + 1])
				{
					consecutive = false;
					break;
				}
			}
			if (consecutive)
			{
				NewTable.InsertRow(index[0], index.Count);
			}
			else
			{
				for (int i = index.Count - 1; i >= 0; --i)
				{
					NewTable.InsertRow(index[i], 1);
				}
			}

			tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);

			// The store selection is found again by looking for the light-blue row; if none is
			// left the selection is cleared and listeners are told.
			if (newTable.IsStoreTable())
			{
				int bkIndex = tablePartnerGrid.GetFirstBackColorRow(Color.LightBlue);
				if (bkIndex < 0)
                {
					newTable.storeInfoSelectIndex = -1;
					if (StoreRowSelected != null)
                    {
						storeInfoTable = newTable;
						StoreRowSelected(this, new EventArgs());
					}
				}
                else
                {
					newTable.storeInfoSelectIndex = bkIndex;
				}
			}
            else
            {
				// In showTable mode the temporary selection is cleared, because row indices have
				// moved.
				if(showTable)
                {
					newTable.tempSelectedIndex = -1;
					if (RowSelected != null)
					{
						storeInfoTable = newTable;
						RowSelected(this, new EventArgs());
					}
				}
            }

			tablePartnerGrid.SetRowHeaderDefaultFont();
			AddOperation();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Deletes every distinct selected row and puts the current cell on the row that follows
		/// the deleted block, or on the last row if the block reached the end. At least one row is
		/// always kept. Store tables then take the current row as the new selected store row.
		/// </summary>
		private void rowDeleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			List<PartnerGridCell> pcs = tablePartnerGrid.GetSelectedRowCells();
			List<int> index = new List<int>();
			int fRow = -1;
			string fRowCol = "";
			// カレント移動先を決める
			// 選択した行のなかで一番下の行の上
			foreach (PartnerGridCell p in pcs)
			{
				if (!index.Contains(p.RowIndex))
				{
					if (fRow < p.RowIndex)
					{
						fRow = p.RowIndex;
						fRowCol = p.ColumnName;
					}
					index.Add(p.RowIndex);
				}
			}
			if (index.Count <= 0) return;
			this.Cursor = Cursors.WaitCursor;
			// 削除する行を探す
			// 新しい縦インデックスを探す
			index.Sort();

			// The first row after the last deleted one slides up by the number of deleted rows.
			// For example, deleting 3, 4 and 7 gives 7 - 3 + 1 = 5, which is the old row 8.
			if (index[index.Count - 1] < NewTable.table.Rows.Count - 1)
			{
				fRow = index[index.Count - 1] - index.Count + 1;
			}
			else
			{
				fRow = -1; // 一番下の行以降
			}

			// Rows are removed from the bottom so the remaining indices stay valid.
			for (int i = index.Count - 1; i >= 0; i--)
			{
				NewTable.RemoveRow(index[i]);
			}


			if (newTable.table.Rows.Count <= 0)
			{
				DataRow newRow = newTable.table.NewRow();
				newTable.table.Rows.Add(newRow);
			}

			if (fRow >= 0)
			{
				tablePartnerGrid.SetCurrentCell(fRow, fRowCol);
			}
			else
			{
				if (NewTable.table.Rows.Count > 0)
				{
					tablePartnerGrid.SetCurrentCell(NewTable.table.Rows.Count - 1, fRowCol);
				}
			}
			tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);
			if (newTable.IsStoreTable())
			{
				if (NewTable.table.Rows.Count > 0)
				{
					tablePartnerGrid.SetRowBackColor(tablePartnerGrid.GetCurrentCell().Row.Index, Color.LightBlue);
				}

				int bkIndex = tablePartnerGrid.GetFirstBackColorRow(Color.LightBlue);
				if (bkIndex < 0)
				{
					newTable.storeInfoSelectIndex = -1;
					if (StoreRowSelected != null)
					{
						storeInfoTable = newTable;
						StoreRowSelected(this, new EventArgs());
					}
				}
				else
				{
					newTable.storeInfoSelectIndex = bkIndex;
				}
			}
			else
			{
				if(showTable)
                {
					newTable.tempSelectedIndex = -1;
					if (RowSelected != null)
					{
						storeInfoTable = newTable;
						RowSelected(this, new EventArgs());
					}
				}
			}
			AddOperation();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Clipboard commands are handled entirely by the grid.
		/// </summary>
		private void copyToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			tablePartnerGrid.CopyData();
		}

		private void cutToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			tablePartnerGrid.CutData();
		}

		private void deleteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			tablePartnerGrid.DeleteData();
		}

		private void pasteToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			tablePartnerGrid.PasteData();
		}
		#endregion

		#region フォーム
		/// <summary>
		/// When the table, caption or tax row has changed and the dialog is closing with Cancel
		/// (which includes the window's close box when shown modally), the user is asked whether to
		/// save. Yes with a successful save closes with OK; Yes with a failed save cancels the
		/// close; No discards.
		/// </summary>
		private void SetTableForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			if((!oldTable.Equals(newTable) || oldCap != captionTextBox.Text || IsTaxTableIndex())
				&& DialogResult == DialogResult.Cancel)
			{
				if(MessageBox.Show(MessageRes.TableFormCancel, PartnerRes.MessageBoxAffirm,
					MessageBoxButtons.YesNo, MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1) == DialogResult.Yes)
				{
					if (SaveTable())
					{
						DialogResult = DialogResult.OK;
						return;
					}
					else
					{
						// すべてのイベントをキャンセルする
						e.Cancel = true;
						return;
					}
				}
			}

			// When not closing with OK, the store selection goes back to its Init value.
			if(DialogResult != DialogResult.OK)
			{
				if (newTable.IsStoreTable())
				{
					newTable.storeInfoSelectIndex = preStoreSelectIndex;
				}
			}

			// CommonDialogのメソッドRunDialogの終了処理内の FormClosing処理より後にやらないと、RunDialogの呼び出し元に
			// storeInfoTable = null と newTable.storeInfoSelectIndex = -1 が返ってしまう
			if (!e.Cancel)
			{
				storeInfoTable = null;
                newTable.tempSelectedIndex = -1;
            }
		}
		/// <summary>
		/// True only for a tax table with a tax row set, when that row's column 0 text differs from
		/// the old header's tax value.
		/// </summary>
		bool IsTaxTableIndex()
		{
			if (!newTable.IsTaxTable()) return false;
			if (newTable.tax1IndexEx <= 0) return false;
			string s = tablePartnerGrid.GetCellValue(newTable.table.Columns[0].ColumnName, newTable.tax1IndexEx - 1);
			if (s != oldTable.header.tax.ToString()) return true;
			return false;
		}
		#endregion
		/// <summary>
		/// Scroll position saved before undo/redo and restored after the grid is rebuilt.
		/// </summary>
		int vScrollValue = 0;
		int hScrollValue = 0;
		#region テーブルグリッド
		/// <summary>
		/// After a cell edit, values of non-droplist cells are narrowed and written back, and a
		/// change from the value at begin edit is recorded for undo. Then come the drop-down check,
		/// the key check for this row, the byte-length check and, for non-Text fields, the digit
		/// check. The first failure paints the cell, shows its message unless saveCheckData is set,
		/// and stops.
		/// </summary>
		private void tablePartnerGrid_CellEndEdit(object sender, CellEditEventArgs e)
		{
			// If the column name is not found, index 0 is used.
			int colIndex = 0;
			bool needAddOp = false;
			for (int colI = 0; colI < NewTable.table.Columns.Count; ++colI)
			{
				if (NewTable.table.Columns[colI].ColumnName == e.Cell.ColumnName)
				{
					colIndex = colI;
					break;
				}
			}

			string displayText = e.Cell.Value;

			if(!tablePartnerGrid.IsDropList(e.Cell.ColumnName))
            {
				displayText = ConvertToNarrow(e.Cell);
				tablePartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, displayText);
				if(oldValue != displayText)
                {
					needAddOp = true;
					// oldValue is updated so a second end-edit with the same value does not add
					// another step.
					oldValue = displayText;
				}
			}
			if(needAddOp)
            {
				AddOperation();
			}

			// 数値欄のデータが英字、文字以外になっていないかをチェック
			string errStr = null;

			if (!tablePartnerGrid.CheckDropDownCellText(e.Cell.Value, e.Cell.ColumnName, out errStr, true))
			{
				tablePartnerGrid.SetCellBackColor(e.Cell.ColumnName, e.Cell.RowIndex, tablePartnerGrid.errorCellColor);
                if (!saveCheckData)
                {
                    MessageBox.Show(MessageRes.CheckItemDataFormatError,
                    PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
			}

            // Makes CheckKeyData report this row's error, which is what the message below shows.
            edittingRowIndex = e.Cell.RowIndex;
            if (!CheckKeyData())
			{
				// The message is shown only when the edited cell is itself among the key errors.
				if (tablePartnerGrid.IsCellError(e.Cell.ColumnName, e.Cell.RowIndex))
				{
					if (!saveCheckData)
                    {
                        MessageBox.Show(keyErrMsg, PartnerRes.MessageBoxError,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
					return;
				}
			}

			int charCount = et.GetLength(displayText);

			if (charCount > NewTable.fields[colIndex].fieldSize)
			{
				tablePartnerGrid.SetCellBackColor(e.Cell.ColumnName, e.Cell.RowIndex, 
					tablePartnerGrid.errorCellColor);
				if (!saveCheckData)
				{
					MessageBox.Show(MessageRes.TableDataLenError,
						PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
			}
			else
			{
				// 数値のみのチェック
				if (NewTable.fields[colIndex].type != TableFieldType.Text)
				{
					if (Regex.IsMatch(displayText, @"[^\d]+"))
					{
						tablePartnerGrid.SetCellBackColor(e.Cell.ColumnName, e.Cell.RowIndex, tablePartnerGrid.errorCellColor);
						if (!saveCheckData)
						{
							MessageBox.Show(MessageRes.TableDataNumberOnly, PartnerRes.MessageBoxError,
								MessageBoxButtons.OK, MessageBoxIcon.Error);
						}
						return;
					}
				}
                if(newTable.IsStoreTable() && newTable.storeInfoSelectIndex == e.Cell.RowIndex)
                {
                    tablePartnerGrid.SetCellBackColor(e.Cell.ColumnName, e.Cell.RowIndex, Color.LightBlue);
                }
                else
                {
                    tablePartnerGrid.SetCellBackColor(e.Cell.ColumnName, e.Cell.RowIndex, tablePartnerGrid.GetEmptyCellBackColor());
                }
                CheckTaxData();
            }
		}

		/// <summary>
		/// After the grid deletes cell contents, every cell is rechecked. An undo step is recorded
		/// only if the grid reports it changed data.
		/// </summary>
		private void tablePartnerGrid_PresetDelete(object sender, System.EventArgs e)
		{
			CheckAllData();
			CheckKeyData();
			if (tablePartnerGrid.Modified)
			{
				AddOperation();
			}
		}

		// columnIndexは具体番号
		void CheckColumn(int columnIndex)
		{
			bool correct = true;
			// ドロップリスト
			List<string> cambos = new List<string>();
			// Combo columns are the area column, Image and Mark fields, and linked fields; the
			// grid's drop-down check needs this list.
			for (int c = 0; c < NewTable.fields.Count; ++c)
			{
				if (c == NewTable.header.areaFieldIndex - 1)
				{
					cambos.Add(NewTable.table.Columns[c].ColumnName);
				}
				else
				{
					if ((NewTable.fields[c].type == TableFieldType.Image) || (NewTable.fields[c].type == TableFieldType.Mark))
					{
						cambos.Add(NewTable.table.Columns[c].ColumnName);
					}
					if (newTable.fields[c].linkTableNo > 0)
					{
						cambos.Add(NewTable.table.Columns[c].ColumnName);
					}
				}
			}
			tablePartnerGrid.InitCheckDropDown(cambos);
			// チェックするグリッドのRowの数だけ
			for (int r = 0; r < NewTable.table.Rows.Count; r++)
			{
				// チェックするグリッドの列の数だけ(管理番号以外)
				for (int c = 0; c < NewTable.table.Columns.Count; c++)
				{
					//チェックすべき列であれば
					if (c == columnIndex)
					{
						//キーの列はここではチェックしない
						if (c == newTable.header.keyFieldIndex - 1) continue;

						//チェックする列
						DataColumn dc = NewTable.table.Columns[c];
						//チェックする列の文字列データ
						string oldText = NewTable.table.Rows[r][dc].ToString();

						PartnerGridCell cell = new PartnerGridCell();
						cell.Value = oldText;
						cell.RowIndex = r;
						cell.ColumnName = dc.ColumnName;
						string newText = ConvertToNarrow(cell);
						
                        //正常扱いにする
						correct = false;

						string errStr = null;

						// The drop-down check uses the raw value, while the length and digit
						// checks use the narrowed text.
						if (!tablePartnerGrid.CheckDropDownCellTextEx(cell.Value, cell.ColumnName, out errStr, true))
						{
							tablePartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, tablePartnerGrid.errorCellColor);

							correct = true;
                            if(keyRowIndex < 0)
                            {
                                keyRowIndex = cell.RowIndex;
                                keyCap = cell.ColumnName;
                            }
						}


						int charCount = et.GetLength(newText);
						if (charCount > NewTable.fields[c].fieldSize)
						{
							tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, tablePartnerGrid.errorCellColor);
							correct = true;
                            if(keyRowIndex < 0)
                            {
                                keyRowIndex = cell.RowIndex;
                                keyCap = cell.ColumnName;
                            }
                        }
						// 数値のみのチェック
						if (NewTable.fields[c].type != TableFieldType.Text)
						{
							if (Regex.IsMatch(newText, @"[^\d]+"))
							{
								tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, tablePartnerGrid.errorCellColor);
								correct = true;
                                if (keyRowIndex < 0)
                                {
                                    keyRowIndex = cell.RowIndex;
                                    keyCap = cell.ColumnName;
                                }
                            }
						}
						// Here correct turns true when any check above failed, so only cells that
						// passed are repainted: light blue on the selected store row, default
						// elsewhere.
						if (!correct)
						{
                            if(newTable.IsStoreTable() && newTable.storeInfoSelectIndex == r)
                            {
                                tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, Color.LightBlue);
                            }
                            else
                            {
                                tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, tablePartnerGrid.GetEmptyCellBackColor());
                            }
                        }
					}
				}
			}

			CheckTaxData();
		}

		/// <summary>
		/// テーブルフィールドチェック関数
		/// </summary>
		/// <returns>成功:true 失敗:false</returns>
		private bool CheckAllData()
		{
			//戻り値
			bool checkResult = true;
			// ドロップリスト
			List<string> cambos = new List<string>();
			// Returns false when any non-key cell fails the drop-down, byte-length or digit check.
			// No message is shown; the first failing cell is recorded in keyRowIndex/keyCap if
			// none is recorded yet, and every failing cell is painted.
			for (int c = 0; c < NewTable.fields.Count; ++c)
			{
				if (c == NewTable.header.areaFieldIndex - 1)
				{
					cambos.Add(NewTable.table.Columns[c].ColumnName);
				}
				else
				{
					if ((NewTable.fields[c].type == TableFieldType.Image) || (NewTable.fields[c].type == TableFieldType.Mark))
					{
						cambos.Add(NewTable.table.Columns[c].ColumnName);
					}
					if (newTable.fields[c].linkTableNo > 0)
					{
						cambos.Add(newTable.table.Columns[c].ColumnName);
					}
				}
			}
			tablePartnerGrid.InitCheckDropDown(cambos);

			// チェックするグリッドのRowの数だけ
			for (int r = 0; r < NewTable.table.Rows.Count; r++)
			{
				// チェックするグリッドの列の数だけ(管理番号以外)
				for (int c = 0; c < NewTable.table.Columns.Count; c++)
				{
					//キーの列はここではチェックしない
					if (c == newTable.header.keyFieldIndex - 1)
						continue;

					//チェックする列
					DataColumn dc = NewTable.table.Columns[c];
					//チェックする列の文字列データ
					string oldText = NewTable.table.Rows[r][dc].ToString();
					PartnerGridCell cell = new PartnerGridCell();
					cell.Value = oldText;
					cell.RowIndex = r;
					cell.ColumnName = dc.ColumnName;
					string newText = ConvertToNarrow(cell);

					//正常扱いにする
					bool correct = false;

					string errStr = null;

					// The drop-down check runs against the list given to InitCheckDropDown just
					// above.
					if (!tablePartnerGrid.CheckDropDownCellTextEx(cell.Value, cell.ColumnName, out errStr, true))
					{
						tablePartnerGrid.SetCellBackColor(cell.ColumnName, cell.RowIndex, tablePartnerGrid.errorCellColor);

						correct = true;

						// 値不正はここでは警告けさず、保存時に警告だけだす。
						{
							checkResult = false;
                            if (keyRowIndex < 0)
                            {
                                keyRowIndex = cell.RowIndex;
                                keyCap = cell.ColumnName;
                            }
                        }

					}

                    int charCount = et.GetLength(newText);

					if (charCount > NewTable.fields[c].fieldSize)
					{
						tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, tablePartnerGrid.errorCellColor);

						correct = true;
                        checkResult = false;
                        if (keyRowIndex < 0)
                        {
                            keyRowIndex = cell.RowIndex;
                            keyCap = cell.ColumnName;
                        }
                    }
					// 数値のみのチェック
					if (NewTable.fields[c].type != TableFieldType.Text)
					{
						if (Regex.IsMatch(newText, @"[^\d]+"))
						{
							tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, tablePartnerGrid.errorCellColor);

							correct = true;
                            checkResult = false;
                            if (keyRowIndex < 0)
                            {
                                keyRowIndex = cell.RowIndex;
                                keyCap = cell.ColumnName;
                            }
                        }
					}

					// As in CheckColumn, correct means a check failed, so only passing cells are
					// repainted.
					if (!correct)
					{
                        if(newTable.IsStoreTable() && newTable.storeInfoSelectIndex == r)
                        {
                            tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, Color.LightBlue);
                        }
                        else
                        {
                            tablePartnerGrid.SetCellBackColor(dc.ColumnName, r, tablePartnerGrid.GetEmptyCellBackColor());
                        }
                    }
				}
			}
            CheckTaxData();
            return checkResult;
		}
        #endregion
		#region イベント処理
		/// <summary>
		/// After a paste, every cell is rechecked; an undo step is recorded only if the grid
		/// reports a change.
		/// </summary>
		private void tablePartnerGrid_PresetPaste(object sender, System.EventArgs e)
		{
			CheckAllData();
			CheckKeyData();
			if (tablePartnerGrid.Modified)
			{
				AddOperation();
			}
		}

		private void captionTextBox_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Leaving the caption box commits it to the header, recording an undo step only if it
		/// changed.
		/// </summary>
		private void captionTextBox_Leave(object sender, System.EventArgs e)
		{
			string oldCaption = NewTable.header.caption;
			newTable.header.caption = captionTextBox.Text;
			if (oldCaption != captionTextBox.Text)
			{
				AddOperation();
			}
		}

		/// <summary>
		/// Enter commits the caption the same way as leaving the box.
		/// </summary>
		private void captionTextBox_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Enter)
			{
				string oldCaption = NewTable.header.caption;
				newTable.header.caption = captionTextBox.Text;
				if (oldCaption != captionTextBox.Text)
				{
					AddOperation();
				}
			}
		}
		/// <summary>
		/// Values set by the grid are narrowed like typed ones.
		/// </summary>
		private void tablePartnerGrid_AferCellUpdate(object sender, CellEditEventArgs e)
		{
			tablePartnerGrid.SetCellValue(e.Cell.ColumnName, e.Cell.RowIndex, ConvertToNarrow(e.Cell));
		}

		/// <summary>
		/// For a non-Text field the value is narrowed, and the narrowed text is returned only if it
		/// has no non-digit character; otherwise the original is returned. For example, full-width
		/// "１２" becomes "12", while "１a" stays as entered. Text fields and unknown columns come
		/// back unchanged.
		/// </summary>
		private string ConvertToNarrow(PartnerGridCell e)
		{
			int colIndex = -1;
			for (int colI = 0; colI < NewTable.table.Columns.Count; ++colI)
			{
				if (NewTable.table.Columns[colI].ColumnName == e.ColumnName)
				{
					colIndex = colI;
					break;
				}
			}

			if (colIndex < 0) return e.Value;
			if (colIndex >= NewTable.fields.Count) return e.Value;

			neoXTableField cui = NewTable.fields[colIndex];
			if (cui.type != TableFieldType.Text)
			{
				string ts = et.ConvertToNarrow(e.Value);
				if (Regex.IsMatch(ts, @"[^\d]+"))
				{
					return e.Value;
				}
				return ts;
			}

			// 名称型の場合そのまま
			return e.Value;
		}

		private void tablePartnerGrid_CellUpdate(object sender, CellEditEventArgs e)
		{
		}

		#endregion contextMenu event

		/// <summary>
		/// Sets menu items for the current table and selection. Without full edit rights the
		/// structural items are off and the data items follow preset rights. While saveCheckData is
		/// set most commands are off. Otherwise the items depend on the table kind, the selected
		/// column and the field count.
		/// </summary>
		private void fieldContextMenuStrip_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
            setTax1ToolStripMenuItem.Visible = newTable.IsTaxTable();
            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
           
            bool disableEditAll = !data.passwordManager.IsEnableEditAll();
            if (disableEditAll)
            {
                addFieldToolStripMenuItem.Enabled = false;
                deleteFieldToolStripMenuItem.Enabled = false;
                displayFieldToolStripMenuItem.Enabled = false;
                searchFieldIndexToolStripMenuItem.Enabled = false;

                bool enableEditPreset = data.passwordManager.IsEnableEditPreset();
                rowInsertToolStripMenuItem.Enabled = enableEditPreset;
                rowDeleteToolStripMenuItem.Enabled = enableEditPreset;
                addRowsToolStripMenuItem.Enabled = enableEditPreset;
                copyToolStripMenuItem.Enabled = enableEditPreset;
                cutToolStripMenuItem.Enabled = enableEditPreset;
                deleteToolStripMenuItem.Enabled = enableEditPreset;
                pasteToolStripMenuItem.Enabled = enableEditPreset;
                ascSortToolStripMenuItem.Enabled = enableEditPreset;
                dscSortToolStripMenuItem.Enabled = enableEditPreset;
                setTax1ToolStripMenuItem.Enabled = enableEditPreset;
                return;
            }
			
			bool isVoiceTable = newTable.IsVoiceTable();
			if(saveCheckData)
			{
				fieldProToolStripMenuItem.Enabled = false;
				addFieldToolStripMenuItem.Enabled = false;
				deleteFieldToolStripMenuItem.Enabled = false;
				displayFieldToolStripMenuItem.Enabled = false;
				searchFieldIndexToolStripMenuItem.Enabled = false;
				rowInsertToolStripMenuItem.Enabled = false;
				rowDeleteToolStripMenuItem.Enabled = false;
				addRowsToolStripMenuItem.Enabled = false;
				ascSortToolStripMenuItem.Enabled = false;
				dscSortToolStripMenuItem.Enabled = false;
				autoSetKeyToolStripMenuItem.Enabled = false;
			}
			else
			{
				List<string> selCols = tablePartnerGrid.GetSelectedColumnKeys();

				fieldProToolStripMenuItem.Enabled = true;
				addFieldToolStripMenuItem.Enabled = !isVoiceTable;
				// Deleting a field needs exactly one selected column. Multi, store and tax tables
				// also block the key and area columns.
				deleteFieldToolStripMenuItem.Enabled = !isVoiceTable && selCols.Count==1;
				if (newTable.IsTaxTable() || newTable.IsCodeTable())
				{
					displayFieldToolStripMenuItem.Enabled = false;
				}
				else
				{
					displayFieldToolStripMenuItem.Enabled = !isVoiceTable;
				}
				searchFieldIndexToolStripMenuItem.Enabled = !isVoiceTable;
				rowInsertToolStripMenuItem.Enabled = true;
				rowDeleteToolStripMenuItem.Enabled = true;
				addRowsToolStripMenuItem.Enabled = true;
				ascSortToolStripMenuItem.Enabled = true;
				dscSortToolStripMenuItem.Enabled = true;
				autoSetKeyToolStripMenuItem.Enabled = !isVoiceTable;
				if (NewTable.IsCodeTable())
				{
					addFieldToolStripMenuItem.Enabled = false;
					deleteFieldToolStripMenuItem.Enabled = false;
				}
				int c = tablePartnerGrid.GetFirstColumnSelect();
				if(newTable.IsMultiTable() || newTable.IsStoreTable() || newTable.IsTaxTable())
				{
					if (c == NewTable.header.keyFieldIndex - 1 && c >= 0)
					{
						deleteFieldToolStripMenuItem.Enabled = false;
					}
					if (c == NewTable.header.areaFieldIndex - 1 && c >= 0)
					{
						deleteFieldToolStripMenuItem.Enabled = false;
					}
				}
				// The checkmark shows whether the selected column is the display field, and
				// clicking it toggles that.
				if (c == NewTable.header.displayFieldIndex - 1 && c >= 0)
				{
					displayFieldToolStripMenuItem.Checked = !isVoiceTable;
				}
				else
				{
					displayFieldToolStripMenuItem.Checked = false;
				}
				autoSetKeyToolStripMenuItem.Enabled = !isVoiceTable;
				searchFieldIndexToolStripMenuItem.Enabled = !isVoiceTable;
				if (c == newTable.header.searchFieldIndex - 1 && c >= 0)
				{
					searchFieldIndexToolStripMenuItem.Checked = true;
				}
				else
				{
					searchFieldIndexToolStripMenuItem.Checked = false;
				}

				// At 16 fields no more can be added.
				if (newTable.fields.Count >= 16)
                {
					addFieldToolStripMenuItem.Enabled = false;
                }
                if(newTable.IsTaxTable())
                {
                    autoSetKeyToolStripMenuItem.Enabled = false;
                    rowDeleteToolStripMenuItem.Enabled = false;
                    rowInsertToolStripMenuItem.Enabled = false;
                    addRowsToolStripMenuItem.Enabled = false;
                    ascSortToolStripMenuItem.Enabled = false;
                    dscSortToolStripMenuItem.Enabled = false;
                }
			}
		}

		/// <summary>
		/// Adds up to 100 blank rows, stopping at 30000 rows in total; for example, 29950 rows get
		/// 50 more. If nothing was added, it returns before refreshing or recording undo.
		/// </summary>
		private void addRowsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			int rowCount = newTable.table.Rows.Count;
			for (int i = 0; i < 100; i++)
			{
				if (newTable.table.Rows.Count >= 30000)
				{
					break;
				}
				DataRow newRow = NewTable.table.NewRow();
				NewTable.table.Rows.Add(newRow);
			}
			if(rowCount == newTable.table.Rows.Count)
            {
				this.Cursor = Cursors.Default;
				return;
            }
			tablePartnerGrid.RefreshData(NewTable.header.keyFieldIndex == 1);
			if (newTable.IsStoreTable())
			{
				int bkIndex = tablePartnerGrid.GetFirstBackColorRow(Color.LightBlue);
				if (bkIndex < 0)
				{
					newTable.storeInfoSelectIndex = -1;
					if (StoreRowSelected != null)
					{
						storeInfoTable = newTable;
						StoreRowSelected(this, new EventArgs());
					}
				}
				else
				{
					newTable.storeInfoSelectIndex = bkIndex;
				}
			}
			else
			{
				if(showTable)
                {
					newTable.tempSelectedIndex = -1;
					if (RowSelected != null)
					{
						storeInfoTable = newTable;
						RowSelected(this, new EventArgs());
					}
				}
			}
			AddOperation();
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// The wait cursor covers the whole rebuild.
		/// </summary>
		private void undoButton_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			DoUndo();
			this.Cursor = Cursors.Default;
		}

		private void redoButton_Click(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			DoRedo();
			this.Cursor = Cursors.Default;
		}
		/// <summary>
		/// True while DoUndo/DoRedo rebuild the grid, so the column-order handler does not remap
		/// bindings or record a step.
		/// </summary>
		bool auto = false;

		/// <summary>
		/// Copies the caption, column order and both binding maps into undoData. The nested
		/// dictionaries are rebuilt entry by entry instead of shared, so later edits to the static
		/// maps do not reach the snapshot.
		/// </summary>
		void SetDataToUndoData()
		{
			undoData.caption = captionTextBox.Text;
			undoData.columnOrder = new List<string>(columnOrder.ToArray());
			undoData.modifiedItems.Clear();
			modifiedItems.ForEach(m =>
			{
				Dictionary<int, Dictionary<string, int>> mm = new Dictionary<int, Dictionary<string, int>>();
				undoData.modifiedItems.Add(mm);
				var mList = m.ToList();
				mList.ForEach(k =>
				{
					mm[k.Key] = new Dictionary<string, int>();
					var kList = k.Value.ToList();
					kList.ForEach(kk =>
					{
						mm[k.Key][kk.Key] = kk.Value;
					});
				});
			});
			undoData.modifiedItemsEx.Clear();
			modifiedItemsEx.ForEach(m =>
			{
				Dictionary<int, Dictionary<string, int>> mm = new Dictionary<int, Dictionary<string, int>>();
				undoData.modifiedItemsEx.Add(mm);
				var mList = m.ToList();
				mList.ForEach(k =>
				{
					mm[k.Key] = new Dictionary<string, int>();
					var kList = k.Value.ToList();
					kList.ForEach(kk =>
					{
						mm[k.Key][kk.Key] = kk.Value;
					});
				});
			});
		}

		/// <summary>
		/// Reverse of SetDataToUndoData: the static maps and columnOrder are rebuilt from the
		/// restored snapshot.
		/// </summary>
		void GetDataFromUndoData()
		{
			captionTextBox.Text = undoData.caption;
			columnOrder = new List<string>(undoData.columnOrder.ToArray());
			modifiedItems.Clear();
			undoData.modifiedItems.ForEach(m =>
			{
				Dictionary<int, Dictionary<string, int>> mm = new Dictionary<int, Dictionary<string, int>>();
				modifiedItems.Add(mm);
				var mList = m.ToList();
				mList.ForEach(k =>
				{
					mm[k.Key] = new Dictionary<string, int>();
					var kList = k.Value.ToList();
					kList.ForEach(kk =>
					{
						mm[k.Key][kk.Key] = kk.Value;
					});
				});
			});
			modifiedItemsEx.Clear();
			undoData.modifiedItemsEx.ForEach(m =>
			{
				Dictionary<int, Dictionary<string, int>> mm = new Dictionary<int, Dictionary<string, int>>();
				modifiedItemsEx.Add(mm);
				var mList = m.ToList();
				mList.ForEach(k =>
				{
					mm[k.Key] = new Dictionary<string, int>();
					var kList = k.Value.ToList();
					kList.ForEach(kk =>
					{
						mm[k.Key][kk.Key] = kk.Value;
					});
				});
			});
		}

		/// <summary>
		/// Saves the scroll position, then pops a step with auto set. Table, undo data and
		/// keep-input manager are replaced by type. The grid is detached and the form state
		/// restored, then Init rebinds with the saved column order. After that the selection events
		/// are raised, everything is rechecked, the sizes reapplied, and the scroll and button
		/// states restored.
		/// </summary>
		void DoUndo()
		{
			// Scroll Init
			int top, left;
			tablePartnerGrid.GetScrollPosition(out left, out top);
			vScrollValue = top;
			hScrollValue = left;
			auto = true;
			List<IUndoData> lstnew = new List<IUndoData>();
			undo.DoUndo(out lstnew);
			foreach(IUndoData d in lstnew) {
				Table t = d as Table;
				if(t != null) {
                    NewTable = t;
				}
				TableUndoData c = d as TableUndoData;
				if(c != null) {
					undoData = c;
				}
                KeepInputManager km = d as KeepInputManager;
                if(km != null)
                {
                    inputMng = km;
                }
			}
			// An empty table detaches the grid before Init binds the restored one.
			tablePartnerGrid.Table = new DataTable();
			GetDataFromUndoData();
			Init(columnOrder);
			auto = false;
			if(newTable.IsStoreTable()) {
				if(StoreRowSelected != null) {
					storeInfoTable = newTable;
					StoreRowSelected(this, new EventArgs());
				}
			}
			else {
				if(showTable) {
					if(RowSelected != null) {
						storeInfoTable = newTable;
						RowSelected(this, new EventArgs());
					}
				}
			}

			CheckAllData();
			CheckKeyData();
			GetGridSizeFromTable();

			tablePartnerGrid.SetScrollPosition(hScrollValue, vScrollValue);
			undoButton.Enabled = undo.IsEnableUndo();
			redoButton.Enabled = undo.IsEnableRedo();
		}
		/// <summary>
		/// Same sequence as DoUndo, taking the step from the redo side.
		/// </summary>
		void DoRedo()
		{
			// Scroll Init
			int top, left;
			tablePartnerGrid.GetScrollPosition(out left, out top);
			vScrollValue = top;
			hScrollValue = left;
			auto = true;
			List<IUndoData> lstnew = new List<IUndoData>();
			undo.DoRedo(out lstnew);
			foreach(IUndoData d in lstnew) {
				Table t = d as Table;
				if(t != null) {
                    NewTable = t;
				}
				TableUndoData c = d as TableUndoData;
				if(c != null) {
					undoData = c;
				}
                KeepInputManager km = d as KeepInputManager;
                if (km != null)
                {
                    inputMng = km;
                }
			}
			tablePartnerGrid.Table = new DataTable();
			GetDataFromUndoData();
			Init(columnOrder);
			auto = false;
			if(newTable.IsStoreTable()) {
				if(StoreRowSelected != null) {
					storeInfoTable = newTable;
					StoreRowSelected(this, new EventArgs());
				}
			}
			else {
				if(showTable) {
					if(RowSelected != null) {
						storeInfoTable = newTable;
						RowSelected(this, new EventArgs());
					}
				}
			}
			CheckAllData();
			CheckKeyData();
			GetGridSizeFromTable();

			tablePartnerGrid.SetScrollPosition(hScrollValue, vScrollValue);
			undoButton.Enabled = undo.IsEnableUndo();
			redoButton.Enabled = undo.IsEnableRedo();
		}

		/// <summary>
		/// The undo data and grid sizes are copied into the objects before the push, so the
		/// recorded step matches what is on screen.
		/// </summary>
		void AddOperation()
		{
			SetDataToUndoData();
			SetGridSizeToTable();
			undo.AddOperation(newTable, undoData, inputMng);
			undoButton.Enabled = undo.IsEnableUndo();
			redoButton.Enabled = undo.IsEnableRedo();
		}

		/// <summary>
		/// Same preparation as AddOperation, but resets the stack to this state.
		/// </summary>
		void InitUndoData()
		{
			SetDataToUndoData();
			SetGridSizeToTable();
			undo.Init(newTable, undoData, inputMng);
			undoButton.Enabled = undo.IsEnableUndo();
			redoButton.Enabled = undo.IsEnableRedo();
		}
		int insertRowIndex = 0;
		string insertColumnName = "";
		/// <summary>
		/// Column names after the first, in display order. Used to remap bindings, to rebuild the
		/// table in SaveColumnOrder, and to restore the order on undo.
		/// </summary>
		List<string> columnOrder = new List<string>();

		private void tablePartnerGrid_CellBeginEdit(object sender, CellEditEventArgs e)
		{
			// The value before editing, compared at end edit.
			oldValue = e.Cell.Value;
			bool trimming = true;
			string[] columns = tablePartnerGrid.GetColumnOrderWithFirstColumn(true);
			if (newTable.header.type == NeoXTableType.Code)
			{
				if (columns[0] == e.Cell.ColumnName)
				{
					trimming = false;
				}
			}
			else
			{
				for (int i = 0; i < columns.Length; ++i)
				{
					if (columns[i] == e.Cell.ColumnName)
					{
						if (i == newTable.header.keyFieldIndex - 1 || newTable.fields[i].type != TableFieldType.Text)
						{
							trimming = false;
						}
						break;
					}
				}
			}
		}

		private void tablePartnerGrid_CellSelected(object sender, CellSelectedEventArgs e)
		{
			SelectStoreInfo(e.SelectedCell.RowIndex);
		}

		/// <summary>
		/// Raised after StoreInfoTable has been pointed at this table, so handlers can read the new
		/// selection from it.
		/// </summary>
		public event EventHandler StoreRowSelected;
		public event EventHandler RowSelected;
		private void tablePartnerGrid_RowSelected(object sender, RowSelectedEventArgs e)
		{
			SelectStoreInfo(e.RowIndex);
		}

		/// <summary>
		/// Moves the light-blue selected row; this requires full edit rights and does nothing for
		/// tax tables. Store tables update storeInfoSelectIndex; other tables update
		/// tempSelectedIndex, and only in showTable mode. The previous row is repainted with the
		/// form colour and rechecked so its errors show again. Each move is an undo step.
		/// </summary>
		private void SelectStoreInfo(int rowIndex)
		{
			if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll()) return;
			if (newTable.IsTaxTable()) return;
            if (!newTable.IsStoreTable())
            {
                if (!showTable) return;
                if (rowIndex == newTable.tempSelectedIndex) return;
                int bk = newTable.tempSelectedIndex;
                newTable.tempSelectedIndex = rowIndex;
                if (bk >= 0)
                {
                    tablePartnerGrid.SetRowBackColor(bk, this.BackColor);
                    CheckRowData(bk);
                }
                tablePartnerGrid.SetRowBackColor(rowIndex, Color.LightBlue);
                if (RowSelected != null)
                {
                    storeInfoTable = newTable;
                    RowSelected(this, new EventArgs());
                }
                AddOperation();
                return;
            }
			
			if (rowIndex == newTable.storeInfoSelectIndex) return;
			int bkIndex = newTable.storeInfoSelectIndex;
			newTable.storeInfoSelectIndex = rowIndex;
			if (bkIndex >= 0)
			{
				tablePartnerGrid.SetRowBackColor(bkIndex, this.BackColor);
				CheckRowData(bkIndex);
			}
			tablePartnerGrid.SetRowBackColor(rowIndex, Color.LightBlue);

			if (StoreRowSelected != null)
			{
				storeInfoTable = newTable;
				StoreRowSelected(this, new EventArgs());
			}
			AddOperation();
		}

		/// <summary>
		/// Locks caption and property editing and turns on showTable.
		/// </summary>
		internal void SetTableReadOnly()
		{
			captionTextBox.Enabled = false;
			setButton.Enabled = false;
			showTable = true;
		}

		/// <summary>
		/// Writes the table to a CSV file chosen by the user. The column rebuild and Init come
		/// first so the file follows the displayed order. The table is swapped for the output table
		/// from GetOutputDataTable during writing and restored in finally. Field captions become
		/// headers (voice tables drop the first), and the checkbox decides whether a header row is
		/// written.
		/// </summary>
		private void outputCSVButton_Click(object sender, EventArgs e)
		{
			try
			{
				SaveFileDialog dialog = new SaveFileDialog();
				dialog.Filter = PartnerRes.CSVFile;
				dialog.Title = PartnerRes.OutCSVTitle;
				dialog.AddExtension = true;
				dialog.FileName = NewTable.header.caption + ".csv";
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					FileInfo inf = new FileInfo(dialog.FileName);
					// The extension test is case-sensitive, so "a.CSV" becomes "a.CSV.csv".
					if (inf.Extension != ".csv")
					{
						dialog.FileName = dialog.FileName + ".csv";
					}
					SaveColumnOrder();
					GetColumnOrder();
                    this.Init(null);
					newTable.table.AcceptChanges();
					
					DataTable copyTable = newTable.table.Copy();
					List<string> hList = newTable.GetImageColumn();

					copyTable = newTable.GetOutputDataTable(hList);
					// csv のヘッダ作成
					List<string> headers = new List<string>();
					foreach(neoXTableField f in newTable.fields)
					{
						headers.Add(f.caption);
					}
					if (newTable.IsVoiceTable())
					{
						headers.RemoveAt(0);
					}
					DataTable tempTable = newTable.table;
                    newTable.table = copyTable;
					try
					{
						// csv にする
						newTable.WriteCsvFile(dialog.FileName, headers, DataCenter.GetET(), columnHeaderCheckBox.Checked);
					}
					finally
					{
						newTable.table = tempTable;
						copyTable.Dispose();
					}
				}
			}
			catch (Exception ee)
			{
				MessageBox.Show(ee.Message, PartnerRes.MessageBoxError,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		/// <summary>
		/// Replaces all rows with the contents of a CSV file after a confirmation. The file is read
		/// whole and decoded by et, and at most 30000 rows are taken (2 for tax tables). Columns
		/// beyond the table are ignored, and voice tables fill from column 1 because column 0 is
		/// hidden. Image captions are mapped to their numbers. Short results are padded to 200
		/// rows, or 2 for tax tables.
		/// </summary>
		private void inputCSVButton_Click(object sender, EventArgs e)
		{
			string msg = MessageRes.ImportCSVData2;
			DialogResult ret = MessageBox.Show(msg, PartnerRes.MessageBoxAffirm,
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (ret == DialogResult.No) return;
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.Filter = PartnerRes.CSVFile;
			if (dialog.ShowDialog() != DialogResult.OK) return;
			this.Cursor = Cursors.WaitCursor;
			try
			{
				FileInfo inf = new FileInfo(dialog.FileName);
				if (inf.Exists)
				{
					SaveColumnOrder();
					GetColumnOrder();
					Init(null);
					string txt = "";
					DataTable tempTable = newTable.table;
					using (FileStream fs = new FileStream(inf.FullName, FileMode.Open, FileAccess.Read))
					{
						byte[] bt = new byte[fs.Length];
						fs.Read(bt, 0, bt.Length);
						txt = et.GetString(bt, true);
					}

					List<string> headers = new List<string>();
					foreach (neoXTableField f in newTable.fields)
					{
						headers.Add(f.caption);
					}

					// Existing rows are cleared; the parsed rows are collected first and added
					// together at the end.
					tempTable.Rows.Clear();
					List<DataRow> rows = new List<DataRow>();

					string[][] result = CSVUtil.SplitCSV(txt, 1000);
					var imgDic = DataCenter.GetData().GetCurrentPartnerData().imageManager.GetImageCaption_No(true);
					for (int i = 0; i < result.Length; ++i)
					{
						if (i >= 30000) break;
						if (newTable.IsTaxTable() && rows.Count >= 2) break;
						DataRow dr = tempTable.NewRow();
						rows.Add(dr);
						for (int j = 0; j < result[i].Length; ++j)
						{
							string csvString = result[i][j];
							if(j >= (newTable.IsVoiceTable() ? tempTable.Columns.Count - 1 : tempTable.Columns.Count))
							{
								break;
							}
							// Every line break becomes CRLF: CRLF goes to LF, LF to CR, then CR to
							// CRLF. For example "a\nb\r\nc" becomes "a\r\nb\r\nc".
							csvString = csvString.Replace("\r\n", "\n");
							csvString = csvString.Replace("\n", "\r");
							csvString = csvString.Replace("\r", "\r\n");

							if (j < newTable.fields.Count)
							{
								// In Image fields, a value that matches an image caption is
								// replaced by that image's number.
								if (newTable.fields[j].type == TableFieldType.Image)
								{
									if (imgDic.ContainsKey(csvString))
									{
										csvString = imgDic[csvString];
									}
								}
							}

							if (newTable.IsVoiceTable())
							{
								if (j <= headers.Count)
								{
									dr[j + 1] = csvString;
								}
							}
							else
							{
								if (j <= headers.Count)
								{
									dr[j] = csvString;
								}
							}
						}
					}
					if (rows.Count < 200 && newTable.IsTaxTable() == false)
					{
						for (int i = 200 - rows.Count; i > 0; i--)
						{
							DataRow dr = tempTable.NewRow();
							rows.Add(dr);
						}
					}
					if (rows.Count < 2 && newTable.IsTaxTable())
					{
						for (int i = 2 - rows.Count; i > 0; i--)
						{
							DataRow dr = tempTable.NewRow();
							rows.Add(dr);
						}
					}
					foreach (DataRow dr in rows)
					{
						tempTable.Rows.Add(dr);
					}
				}

				// After the import the grid is refreshed, every cell checked, and one undo step
				// recorded.
				tablePartnerGrid.RefreshData();

				CheckAllData();
				CheckKeyData();
				AddOperation();
			}
			catch (Exception ee)
			{
				MessageBox.Show(ee.Message, PartnerRes.MessageBoxError,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Sorts descending by the first selected column. If Sort reports a change, the store
		/// selection is found again by its key value, the grid rebound and rechecked, sizes
		/// reapplied and an undo step recorded.
		/// </summary>
		private void dscSortToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string ss = "";
			if (NewTable.IsStoreTable() && newTable.storeInfoSelectIndex >= 0 && newTable.storeInfoSelectIndex < newTable.table.Rows.Count)
			{
				ss = NewTable.table.Rows[newTable.storeInfoSelectIndex][NewTable.header.keyFieldIndex - 1].ToString();
			}

			int sortIndex = tablePartnerGrid.GetFirstColumnSelect();
			if (sortIndex < 0) return;

			this.Cursor = Cursors.WaitCursor;
			if (newTable.Sort(sortIndex, false))
			{
				if (NewTable.IsStoreTable())
				{
					for (int i = 0; i < NewTable.table.Rows.Count; ++i)
					{
						if (NewTable.table.Rows[i][NewTable.header.keyFieldIndex - 1].ToString() == ss)
						{
							newTable.storeInfoSelectIndex = i;
						}
					}
				}
				tablePartnerGrid.Table = newTable.table;
				tablePartnerGrid.RefreshData();
				CheckAllData();
				CheckKeyData();
				GetGridSizeFromTable();
				AddOperation();
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Ascending counterpart of the descending sort, with the same follow-up steps.
		/// </summary>
		private void ascSortToolStripMenuItem_Click(object sender, EventArgs e)
		{
			string ss = "";
			if (NewTable.IsStoreTable() && newTable.storeInfoSelectIndex >= 0 && newTable.storeInfoSelectIndex < newTable.table.Rows.Count)
			{
				ss = NewTable.table.Rows[newTable.storeInfoSelectIndex][NewTable.header.keyFieldIndex - 1].ToString();
			}

			int sortIndex = tablePartnerGrid.GetFirstColumnSelect();
			if (sortIndex < 0) return;

			this.Cursor = Cursors.WaitCursor;
			if (newTable.Sort(sortIndex, true))
			{
				if (NewTable.IsStoreTable())
				{
					for (int i = 0; i < NewTable.table.Rows.Count; ++i)
					{
						if (NewTable.table.Rows[i][NewTable.header.keyFieldIndex - 1].ToString() == ss)
						{
							newTable.storeInfoSelectIndex = i;
						}
					}
				}
				tablePartnerGrid.Table = newTable.table;
				tablePartnerGrid.RefreshData();
				CheckAllData();
				CheckKeyData();
				GetGridSizeFromTable();
				AddOperation();
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Numbers keys in sequence. The dialog limits rows to 1..row count and keys to
		/// 1..10^keySize - 1 (size 3 gives 999). It starts at the first selected row, or row 1 with
		/// none selected. On OK keys fill existing rows from StartRow, and keys still left become
		/// new rows, up to 30000 rows in total. For example, 5 rows, start row 4, keys 1 to 4: rows
		/// 4 and 5 get 1 and 2, and two new rows get 3 and 4.
		/// </summary>
		private void autoSetKeyToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DateTime beginTime = DateTime.Now;
			using SetTableKeyDataForm dlg = new SetTableKeyDataForm();
			dlg.MinRow = 1;
			dlg.MaxRow = newTable.table.Rows.Count;
			dlg.StartRow = tablePartnerGrid.GetActiveRowIndex() + 1;
			int keySize = newTable.fields[newTable.header.keyFieldIndex - 1].fieldSize;
			dlg.MinKey = 1;
			dlg.MaxKey = (int)Math.Pow(10, keySize) - 1;
			List<int> rows = new List<int>();
			List<PartnerGridCell> pcs = tablePartnerGrid.GetSelectedRowCells();
			foreach (PartnerGridCell p in pcs)
			{
				if (!rows.Contains(p.RowIndex))
				{
					rows.Add(p.RowIndex);
				}
			}
			rows.Sort();
			if (rows.Count > 0)
			{
				dlg.StartRow = rows[0] + 1;
				dlg.Endid = rows.Count;
			}
			else
			{
				dlg.StartRow = 1;
				dlg.Endid = newTable.table.Rows.Count;
			}

			if (dlg.ShowDialog() == DialogResult.OK)
			{
				this.Cursor = Cursors.WaitCursor;
				int StartRow = dlg.StartRow;
				int StartKey = dlg.StartKey;
				int EndKey = dlg.EndKey;

				while(StartRow <= NewTable.table.Rows.Count
					&& StartKey <= EndKey)
				{
					NewTable.table.Rows[StartRow - 1][NewTable.header.keyFieldIndex - 1] = StartKey.ToString();
					StartRow++;
					StartKey++;
				}
				while(StartKey <= EndKey && newTable.table.Rows.Count < 30000)
                {
					DataRow r = newTable.table.NewRow();
					r[newTable.header.keyFieldIndex - 1] = StartKey.ToString();
					newTable.table.Rows.Add(r);
					StartKey++;
				}
				DateTime endTime = DateTime.Now;
				CheckKeyData();
				AddOperation();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Clicking a checked item clears the display field to 0; otherwise the first selected
		/// column, 1-based, becomes the display field. An undo step is recorded only if the value
		/// changed.
		/// </summary>
		private void displayFieldToolStripMenuItem_Click(object sender, EventArgs e)
		{
			byte bak = NewTable.header.displayFieldIndex;
			if (displayFieldToolStripMenuItem.Checked)
			{
				NewTable.header.displayFieldIndex = 0;
			}
			else
			{
				int c = tablePartnerGrid.GetFirstColumnSelect();
				NewTable.header.displayFieldIndex = (byte)(c + 1);
			}
			if (bak != NewTable.header.displayFieldIndex)
			{
				AddOperation();
			}
		}

		/// <summary>
		/// Same toggle for the search field, using the item's checked state before the click.
		/// </summary>
		private void searchFieldIndexToolStripMenuItem_Click(object sender, EventArgs e)
		{
			byte bak = NewTable.header.searchFieldIndex;
			int c = tablePartnerGrid.GetFirstColumnSelect();
			if (!searchFieldIndexToolStripMenuItem.Checked)
			{
				newTable.header.searchFieldIndex = (byte)(c + 1);
			}
			else
			{
				newTable.header.searchFieldIndex = 0;
			}
			if (bak != NewTable.header.searchFieldIndex)
			{
				AddOperation();
			}
		}

		#region FindAndReplaceForm
		/// <summary>
		/// The shared find window is shown, owned by this dialog, only if it is not already
		/// visible.
		/// </summary>
		private void FindAndReplace()
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			if (!form.Visible)
			{
				form.Show(this);
			}
		}

		/// <summary>
		/// Commits any cell being edited.
		/// </summary>
		public void PresetEndEdit()
		{
			tablePartnerGrid.EndEdit();
		}

		/// <summary>
		/// All column names, including the first, in display order; the row search indexes this
		/// list by visible position.
		/// </summary>
		private List<string> GetPresetGridColumnNames()
		{
			List<string> colList = new List<string>();
			string[] s = tablePartnerGrid.GetColumnOrderWithFirstColumn(true);
			if (s != null)
				colList.AddRange(s);
			return colList;
		}

		/// <summary>
		/// レイアウトから検索
		/// </summary>
		private bool SearchFromLayout(string data, out int rowIndex, out int columnIndex,
			bool fullHalf, bool uperLower, bool sameWord, bool forward)
		{
			rowIndex = -1;
			columnIndex = -1;

			// Starts from the current cell, or from cell (0,0) when there is none.
			UltraGridCell cell = tablePartnerGrid.GetCurrentCell();
			if (cell == null || cell.Row.Index < 0 || cell.Column.Index < 0)
			{
				cell = tablePartnerGrid.GetCell(0, 0);
			}
			bool book = false;
			if (forward)
			{
				return ForWardSearch(data, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, cell);
			}
			else
			{
				return ToWardSearch(data, ref rowIndex, ref columnIndex, fullHalf, uperLower, sameWord, cell);
			}
		}
		/// <summary>
		/// Despite the flag name, this walks upward: from the current row toward row 0, columns
		/// right to left, skipping start-row cells at or right of the start. It then wraps from the
		/// last row down to the start row. A hit becomes the current cell and returns true.
		/// Reaching the start cell saved in the find form ends the search with the end message.
		/// </summary>
		private bool ForWardSearch(string data, ref int rowIndex, ref int columnIndex,
			bool fullHalf, bool uperLower, bool sameWord, UltraGridCell c)
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			// 順方向検索
			List<string> columns = GetPresetGridColumnNames();
			bool book = false;
			for (int i = c.Row.Index; i >= 0; --i)
			{
				for (int j = columns.Count - 1; j >= 0; --j)
				{
					UltraGridColumn gc = tablePartnerGrid.GetColumn(columns[j]);
					if (i == c.Row.Index && gc.Header.VisiblePositionWithinBand >=
						tablePartnerGrid.GetColumn(c.Column.Index).Header.VisiblePositionWithinBand)
					{
						continue;
					}
					string str = tablePartnerGrid.GetCell(i, columns[j]).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str);
					if (book)
					{
						form.Searched = true;
						rowIndex = i;
						columnIndex = tablePartnerGrid.GetColumn(columns[j]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i, columns[j]);
						if (EndSearch(columns, i, j))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						if (EndSearch(columns, i, j))
						{
							tablePartnerGrid.SetCurrentCell(i, columns[j]);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}

			}
			// Wrap-around pass from the last row back down to the start row.
			for (int i = tablePartnerGrid.GetRowsCount() - 1; i >= c.Row.Index; --i)
			{
				for (int j = columns.Count - 1; j >= 0; --j)
				{
					UltraGridColumn gc = tablePartnerGrid.GetColumn(columns[j]);
					if (i == c.Row.Index && gc.Header.VisiblePositionWithinBand <
						tablePartnerGrid.GetColumn(c.Column.Index).Header.VisiblePositionWithinBand)
					{
						continue;
					}
					string str = tablePartnerGrid.GetCell(i, columns[j]).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str);
					if (book)
					{
						form.Searched = true;
						rowIndex = i;
						columnIndex = tablePartnerGrid.GetColumn(columns[j]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i, columns[j]);
						if (EndSearch(columns, i, j))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						if (EndSearch(columns, i, j))
						{
							tablePartnerGrid.SetCurrentCell(i, columns[j]);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}

			}
			// No hit and no return to the start: the cursor goes back to the saved start cell and
			// the end message is shown.
			if (form.CurCellRowIndex >= 0)
				tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
			ShowEndSearchMsg();
			form.Searched = false;
			return book;
		}

		/// <summary>
		/// True when (i, columns[j]) is the start cell saved in the find form; the current cell is
		/// also put there.
		/// </summary>
		private bool EndSearch(List<string> columns, int i, int j)
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			if (form.CurCellRowIndex == i && form.CurCellColumnName == columns[j])
			{
				tablePartnerGrid.SetCurrentCell(i, columns[j]);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Searched is set on each hit, so here it tells "search finished after a hit" apart from
		/// "nothing found".
		/// </summary>
		private void ShowEndSearchMsg()
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			if (form.Searched == true)
			{
				MessageBox.Show((IWin32Window)this, MessageRes.SearchEndmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			else
			{
				MessageBox.Show((IWin32Window)this, MessageRes.NotSearchmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
		}

		/// <summary>
		/// Same start-cell test with a column index instead of a name.
		/// </summary>
		private bool EndSearch(int i, int j)
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			UltraGridCell gc = tablePartnerGrid.GetCell(i, j);
			if (form.CurCellRowIndex == gc.Row.Index && form.CurCellColumnName == gc.Column.Key)
			{
				tablePartnerGrid.SetCurrentCell(i, tablePartnerGrid.GetColumn(j).Key);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Walks downward: from the current row to the end, columns left to right, skipping
		/// start-row cells at or left of the start. It then wraps from row 0; in the start row the
		/// wrap stops at columns right of the start.
		/// </summary>
		private bool ToWardSearch(string data, ref int rowIndex, ref int columnIndex,
			bool fullHalf, bool uperLower, bool sameWord, UltraGridCell c)
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			// 逆方向検索
			List<string> columns = GetPresetGridColumnNames();
			bool book = false;
			for (int i = c.Row.Index; i < tablePartnerGrid.GetRowsCount(); i++)
			{
				for (int j = 0; j < columns.Count; j++)
				{
					UltraGridColumn gc = tablePartnerGrid.GetColumn(columns[j]);
					if (i == c.Row.Index && gc.Header.VisiblePositionWithinBand <=
						tablePartnerGrid.GetColumn(c.Column.Index).Header.VisiblePositionWithinBand)
					{
						continue;
					}
					string str = tablePartnerGrid.GetCell(i, columns[j]).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str);

					if (book)
					{
						form.Searched = true;
						rowIndex = i;
						columnIndex = tablePartnerGrid.GetColumn(columns[j]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i, columns[j]);
						if (EndSearch(columns, i, j))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						if (EndSearch(columns, i, j))
						{
							tablePartnerGrid.SetCurrentCell(i, columns[j]);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
			}
			for (int i = 0; i <= c.Row.Index; i++)
			{
				for (int j = 0; j < columns.Count; j++)
				{
					UltraGridColumn gc = tablePartnerGrid.GetColumn(columns[j]);
					if (i == c.Row.Index && gc.Header.VisiblePositionWithinBand >
						tablePartnerGrid.GetColumn(c.Column.Index).Header.VisiblePositionWithinBand)
					{
						break;
					}
					string str = tablePartnerGrid.GetCell(i, columns[j]).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str);
					if (book)
					{
						form.Searched = true;
						rowIndex = i;
						columnIndex = tablePartnerGrid.GetColumn(columns[j]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i, columns[j]);
						if (EndSearch(columns, i, j))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						if (EndSearch(columns, i, j))
						{
							tablePartnerGrid.SetCurrentCell(i, columns[j]);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
			}
			return book;
		}

		/// <summary>
		/// Unless fullHalf is set both strings are narrowed, and unless uperLower is set both are
		/// upper-cased. sameWord asks for equality, otherwise a substring. For example, "ab" in
		/// "xＡＢy" with both flags off becomes "AB" in "XABY", a match.
		/// </summary>
		private bool CompareString(string data, bool fullHalf, bool uperLower, bool sameWord, string value)
		{
			bool book = false;
			if (!fullHalf)
			{
				value = et.ConvertToNarrow(value);
				data = et.ConvertToNarrow(data);
			}
			if (!uperLower)
			{
				value = et.ConvertToUppercase(value);
				data = et.ConvertToUppercase(data);
			}
			if (sameWord)
			{
				book = (value == data);
			}
			else
			{
				book = (value.IndexOf(data) >= 0);
			}
			return book;
		}

		/// <summary>
		/// カラムから検索
		/// </summary>
		private bool SearchFromColumn(string data, out int rowIndex, out int columnIndex,
			bool fullHalf, bool uperLower, bool sameWord, bool forward)
		{
			//カーソルがおいてあるカラム内だけを検索する
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			rowIndex = -1;
			columnIndex = -1;
			// Searches only the current cell's column. Forward goes upward from the row above the
			// start and wraps from the bottom; backward goes downward and wraps from the top. The
			// start row itself is skipped in the first pass.
			UltraGridCell cell = tablePartnerGrid.GetCurrentCell();
			if (cell == null || cell.Row.Index < 0 || cell.Column.Index < 0)
			{
				cell = tablePartnerGrid.GetCell(0, 0);
			}
			//返却値
			bool book = false;

			if (forward)
			{
				//順方向検索
				//カーソルから上方向へ検索する
				for (int i1 = cell.Row.Index; i1 >= 0; --i1)
				{
					if (i1 == cell.Row.Index)
					{
						continue;
					}
					string str1 = tablePartnerGrid.GetCell(i1, cell.Column.Index).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = i1;
						columnIndex = cell.Column.Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i1, cell.Column.Key);
						if (EndSearch(i1, cell.Column.Index))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(i1, cell.Column.Index))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
				//前方向内にみつからなければ折り返して下のほうを検索
				for (int i1 = tablePartnerGrid.GetRowsCount() - 1; i1 > cell.Row.Index; --i1)
				{
					string str1 = tablePartnerGrid.GetCell(i1, cell.Column.Index).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = i1;
						columnIndex = cell.Column.Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i1, cell.Column.Key);
						if (EndSearch(i1, cell.Column.Index))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(i1, cell.Column.Index))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
			}
			else
			{
				//逆方向検索							
				for (int i1 = cell.Row.Index; i1 < tablePartnerGrid.GetRowsCount(); ++i1)
				{
					if (i1 == cell.Row.Index)
					{
						continue;
					}
					string str1 = tablePartnerGrid.GetCell(i1, cell.Column.Index).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = i1;
						columnIndex = cell.Column.Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i1, cell.Column.Key);
						if (EndSearch(i1, cell.Column.Index))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(i1, cell.Column.Index))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
				//後方向内にみつからなければ上のほうを折り返して検索
				for (int i1 = 0; i1 < cell.Row.Index; ++i1)
				{
					string str1 = tablePartnerGrid.GetCell(i1, cell.Column.Index).Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = i1;
						columnIndex = cell.Column.Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(i1, cell.Column.Key);
						if (EndSearch(i1, cell.Column.Index))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(i1, cell.Column.Index))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
			}
			if (form.CurCellRowIndex >= 0)
				tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
			ShowEndSearchMsg();
			form.Searched = false;
			return book;
		}

		/// <summary>
		/// Rowから検索
		/// </summary>
		private bool SearchFromRow(string data, out int rowIndex, out int columnIndex,
			bool fullHalf, bool uperLower, bool sameWord, bool forward)
		{
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			//カーソルがおいてあるRowだけを検索する
			rowIndex = -1;
			columnIndex = -1;
			UltraGridCell cell = tablePartnerGrid.GetCurrentCell();
			if (cell == null || cell.Row.Index < 0 || cell.Column.Index < 0)
			{
				cell = tablePartnerGrid.GetCell(0, 0);
			}
			//返却値
			bool book = false;
			// Searches only the current row, moving by visible column position, which is also the
			// index into this list. Forward moves left and wraps from the rightmost column;
			// backward moves right and wraps from the leftmost.
			List<string> columns = GetPresetGridColumnNames();
			if (forward)
			{
				//順方向検索
				//カーソルから上方向へ検索する
				for (int i1 = cell.Column.Header.VisiblePositionWithinBand; i1 >= 0; --i1)
				{
					if (i1 == cell.Column.Header.VisiblePositionWithinBand)
					{
						continue;
					}
					string str1 = cell.Row.Cells[columns[i1]].Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = cell.Row.Index;
						columnIndex = tablePartnerGrid.GetColumn(columns[i1]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(cell.Row.Index, columns[i1]);
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
				//前方向内にみつからなければ折り返して隣行を検索
				for (int i1 = tablePartnerGrid.GetColumnsCount() - 1; i1 > cell.Column.Header.VisiblePositionWithinBand; --i1)
				{
					string str1 = cell.Row.Cells[columns[i1]].Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = cell.Row.Index;
						columnIndex = tablePartnerGrid.GetColumn(columns[i1]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(cell.Row.Index, columns[i1]);
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
			}
			else
			{
				//逆方向検索
				//カーソルから下方向へ検索する
				for (int i1 = cell.Column.Header.VisiblePositionWithinBand; i1 < tablePartnerGrid.GetColumnsCount(); ++i1)
				{
					if (i1 == cell.Column.Header.VisiblePositionWithinBand)
					{
						continue;
					}
					string str1 = cell.Row.Cells[columns[i1]].Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = cell.Row.Index;
						columnIndex = tablePartnerGrid.GetColumn(columns[i1]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(cell.Row.Index, columns[i1]);
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
				//前方向内にみつからなければ折り返して隣行を検索
				for (int i1 = 0; i1 < cell.Column.Header.VisiblePositionWithinBand; ++i1)
				{
					string str1 = cell.Row.Cells[columns[i1]].Value.ToString();
					book = CompareString(data, fullHalf, uperLower, sameWord, str1);
					if (book)
					{
						form.Searched = true;
						rowIndex = cell.Row.Index;
						columnIndex = tablePartnerGrid.GetColumn(columns[i1]).Index;
						tablePartnerGrid.ClearSelected();
						tablePartnerGrid.SetCurrentCell(cell.Row.Index, columns[i1]);
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							ShowEndSearchMsg();
							form.Searched = false;
						}
						return book;
					}
					else
					{
						//はじめの検索位置に戻ったら終わり
						if (EndSearch(columns, cell.Row.Index, i1))
						{
							if (form.CurCellRowIndex >= 0)
								tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
							ShowEndSearchMsg();
							form.Searched = false;
							return book;
						}
					}
				}
			}
			if (form.CurCellRowIndex >= 0)
				tablePartnerGrid.SetCurrentCell(form.CurCellRowIndex, form.CurCellColumnName);
			ShowEndSearchMsg();
			form.Searched = false;
			return book;
		}

		/// <summary>
		/// カーソルの書き込み
		/// </summary>
		public void SetCurrentCell()
		{
			// Records the current cell as the find form's start point, which the search loops use
			// to know when they have come full circle.
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			UltraGridCell cell = tablePartnerGrid.GetCurrentCell();
			form.CurCellRowIndex = cell.Row.Index;
			form.CurCellColumnName = cell.Column.Key;
		}

		/// <summary>
		/// プリセットの全て置換
		/// </summary>
		public int ReplaceAllDataFromPreset(string data, SearchAndReplaceMode searchMode,
			string replaceData, bool fullHalf, bool uperLower, bool sameWord)
		{
			// Layout mode replaces in every cell, Column mode in the current cell's column, and
			// Row mode in the current row; File mode does nothing. An edited cell showing the same
			// grid cell also gets the new value. The count is of cells changed, not occurrences,
			// and any change gives one undo step.
			int replaceCount = 0;
			switch (searchMode)
			{
				case SearchAndReplaceMode.Layout:
					RowsCollection row = tablePartnerGrid.GetRows();
					foreach (UltraGridRow gr in row)
					{
						foreach (UltraGridCell gc in gr.Cells)
						{
							if (CompareString(data, fullHalf, uperLower, sameWord, gc.Value.ToString()))
							{
								string value = gc.Value.ToString();
								ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref value);
								gc.Value = value;
                                replaceCount += 1;

                                if(tablePartnerGrid.GetEdittingCell() != null)
                                {
                                    if (tablePartnerGrid.GetEdittingCell().Row.Index == gc.Row.Index &&
                                        tablePartnerGrid.GetEdittingCell().Column.Index == gc.Column.Index)
                                    {
                                        tablePartnerGrid.GetEdittingCell().Value = value;
                                    }
                                }
                            }
						}
					}
					break;
				case SearchAndReplaceMode.File:
					break;
				case SearchAndReplaceMode.Column:
					UltraGridCell c = tablePartnerGrid.GetCurrentCell();
					if (c == null || c.Row.Index < 0 || c.Column.Index < 0)
					{
						return 0;
					}
					RowsCollection row1 = tablePartnerGrid.GetRows();
					foreach (UltraGridRow gr in row1)
					{
						UltraGridCell gc = gr.Cells[c.Column.Index];
						if (CompareString(data, fullHalf, uperLower, sameWord, gc.Value.ToString()))
						{
							string value = gc.Value.ToString();
							ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref value);
							gc.Value = value;

                            replaceCount += 1;
                            if (tablePartnerGrid.GetEdittingCell() != null)
                            {
                                if (tablePartnerGrid.GetEdittingCell().Row.Index == gc.Row.Index &&
                                    tablePartnerGrid.GetEdittingCell().Column.Index == gc.Column.Index)
                                {
                                    tablePartnerGrid.GetEdittingCell().Value = value;
                                }
                            }
                        }
					}
					break;
				case SearchAndReplaceMode.Row:
					UltraGridCell r = tablePartnerGrid.GetCurrentCell();
					if (r == null || r.Row.Index < 0 || r.Column.Index < 0)
					{
						return 0;
					}
					UltraGridRow gr1 = r.Row;
					foreach (UltraGridCell gc in gr1.Cells)
					{
						if (CompareString(data, fullHalf, uperLower, sameWord, gc.Value.ToString()))
						{
							string value = gc.Value.ToString();
							ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref value);
							gc.Value = value;
                            replaceCount += 1;
                            if (tablePartnerGrid.GetEdittingCell() != null)
                            {
                                if (tablePartnerGrid.GetEdittingCell().Row.Index == gc.Row.Index &&
                                    tablePartnerGrid.GetEdittingCell().Column.Index == gc.Column.Index)
                                {
                                    tablePartnerGrid.GetEdittingCell().Value = value;
                                }
                            }
                        }
					}
					break;
			}
			if (replaceCount > 0)
			{
				AddOperation();
			}
			return replaceCount;
		}

		private void ReplaceString(string data, string replaceData, bool fullHalf,
			bool uperLower, bool sameWord, ref string value)
		{
			string temp = value;
			string tempData = data;
			if (!fullHalf)
			{
				temp = et.ConvertToWide(value);
				data = et.ConvertToWide(data);
			}
			if (!uperLower)
			{
				temp = et.ConvertToLowercase(temp);
				data = et.ConvertToLowercase(data);
			}
			if (sameWord)
			{
				value = replaceData;
			}
			else
			{
				int index = temp.IndexOf(data, 0);
				if (temp.Length == value.Length)
				{
					while (index >= 0)
					{
						value = value.Remove(index, data.Length).Insert(index, ((Char)3).ToString());
						temp = temp.Remove(index, data.Length).Insert(index, ((Char)3).ToString());
						if ((index + 1) < value.Length)
						{
							index = temp.IndexOf(data, index + 1);
						}
						else
						{
							break;
						}

					}
					value = value.Replace(((Char)3).ToString(), replaceData);
				}
				else
				{
					// When normalising changed the length, matches are found in the original
					// through CompareString: j grows until value[index..j] contains a match, then
					// k shrinks from j until value[k..j] still matches. That shortest span is
					// replaced by the placeholder and the search continues after it.
					if (index >= 0)
					{
						index = 0;
						while (index < value.Length)
						{
							int j = index;
							string count = value.Substring(index, j - index + 1);
							while (!CompareString(tempData, fullHalf, uperLower, sameWord, count))
							{
								j++;
								if (j == value.Length)
								{
									break;
								}
								count = value.Substring(index, j - index + 1);
							}
							if (j == value.Length)
							{
								break;
							}
							int k = j;
							string kount = value.Substring(k, j - k + 1);
							while (!CompareString(tempData, fullHalf, uperLower, sameWord, kount))
							{
								k--;
								if (k < index)
								{
									break;
								}
								kount = value.Substring(k, j - k + 1);
							}
							if (k < index)
							{
								break;
							}
							value = value.Remove(k, j - k + 1).Insert(k, ((Char)3).ToString());
							index = k + 1;
						}
						value = value.Replace(((Char)3).ToString(), replaceData);
					}
				}
			}
		}

		/// <summary>
		/// プリセット中を検索
		/// </summary>
		public bool SearchFromPreset(string data, SearchAndReplaceMode searchMode, 
			out int rowIndex, out int columnIndex, bool fullHalf, bool uperLower,
			bool sameWord, bool forward, bool isPrintData)
		{
			// Makes sure the find form has a valid start cell, the current cell or else (0,0),
			// then runs the mode's search with LockCurrentCell set; File mode finds nothing.
			rowIndex = -1;
			columnIndex = -1;
			bool book = false;
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			if (form.CurCellRowIndex < 0)
			{
				UltraGridCell curCellEx = tablePartnerGrid.GetCurrentCell();
				form.CurCellRowIndex = curCellEx.Row.Index;
				form.CurCellColumnName = curCellEx.Column.Key;
			}
			if (form.CurCellRowIndex < 0 || ! tablePartnerGrid.HasCell(form.CurCellColumnName, form.CurCellRowIndex))
			{
				UltraGridCell curCellEx = tablePartnerGrid.GetCell(0, 0);
				form.CurCellRowIndex = curCellEx.Row.Index;
				form.CurCellColumnName = curCellEx.Column.Key;
			}

			form.LockCurrentCell = true;

			switch (searchMode)
			{
				case SearchAndReplaceMode.Layout:
					book = SearchFromLayout(data, out rowIndex, out columnIndex, fullHalf,
						uperLower, sameWord, forward);
					break;
				case SearchAndReplaceMode.Column:
					book = SearchFromColumn(data, out rowIndex, out columnIndex, fullHalf,
						uperLower, sameWord, forward);
					break;
				case SearchAndReplaceMode.Row:
					book = SearchFromRow(data, out rowIndex, out columnIndex, fullHalf,
						uperLower, sameWord, forward);
					break;
			}
			form.LockCurrentCell = false;
			return book;
		}

		/// <summary>
		/// プリセット中を置換
		/// </summary>
		public bool ReplaceFromPreset(string data, SearchAndReplaceMode searchMode,
			string replaceData, out int rowIndex, out int columnIndex,
			bool fullHalf, bool uperLower, bool sameWord, bool forward)
		{
			// If the current cell matches, only it is replaced and the search stops there, leaving
			// rowIndex and columnIndex at -1. Otherwise the next match is searched for in the
			// mode's direction and replaced. Any replacement gives one undo step.
			FindAndReplaceForm form = FindAndReplaceForm.GetTableFindForm(this);
			rowIndex = -1;
			columnIndex = -1;
			bool book = false;
			UltraGridCell cell = tablePartnerGrid.GetCurrentCell();
			if (cell == null || cell.Row.Index < 0 || cell.Column.Index < 0)
			{
				cell = null;
			}
			if (! tablePartnerGrid.HasCell(form.CurCellColumnName, form.CurCellRowIndex))
			{
				UltraGridCell curCellEx = tablePartnerGrid.GetCell(0, 0);
				form.CurCellRowIndex = curCellEx.Row.Index;
				form.CurCellColumnName = curCellEx.Column.Key;
			}
			form.LockCurrentCell = true;
			switch (searchMode)
			{
				case SearchAndReplaceMode.Layout:
					if (cell != null)
					{
						if (CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString()))
						{
							string value = cell.Value.ToString();
							ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref value);
							cell.Value = value;
                            if (tablePartnerGrid.GetEdittingCell() != null)
                            {
                                if (tablePartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    tablePartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    tablePartnerGrid.GetEdittingCell().Value = value;
                                }
                            }
                            book = true;
							break;
						}
					}
					book = SearchFromLayout(data, out rowIndex, out columnIndex, fullHalf,
						uperLower, sameWord, forward);
					if (book)
					{
						cell = tablePartnerGrid.GetCell(rowIndex, columnIndex);
                        string show = cell.Value.ToString();
						ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref show);
						cell.Value = show;
					}
					break;
				case SearchAndReplaceMode.Column:
					if (cell != null)
					{
						if (CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString()))
						{
							string value = cell.Value.ToString();
							ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref value);
							cell.Value = value;
                            if (tablePartnerGrid.GetEdittingCell() != null)
                            {
                                if (tablePartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    tablePartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    tablePartnerGrid.GetEdittingCell().Value = value;
                                }
                            }
                            book = true;
							break;
						}
					}
					book = SearchFromColumn(data, out rowIndex, out columnIndex, fullHalf,
						uperLower, sameWord, forward);
					if (book)
					{
						cell = tablePartnerGrid.GetCell(rowIndex, columnIndex);
                        string show = cell.Value.ToString();
						ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref show);
						cell.Value = show;
					}
					break;
				case SearchAndReplaceMode.Row:
					if (cell != null)
					{
						if (CompareString(data, fullHalf, uperLower, sameWord, cell.Value.ToString()))
						{
							string value = cell.Value.ToString();
							ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref value);
							cell.Value = value;
                            if (tablePartnerGrid.GetEdittingCell() != null)
                            {
                                if (tablePartnerGrid.GetEdittingCell().Row.Index == cell.Row.Index &&
                                    tablePartnerGrid.GetEdittingCell().Column.Index == cell.Column.Index)
                                {
                                    tablePartnerGrid.GetEdittingCell().Value = value;
                                }
                            }
                            book = true;
							break;
						}
					}
					book = SearchFromRow(data, out rowIndex, out columnIndex, fullHalf,
						uperLower, sameWord, forward);
					if (book)
					{
						cell = tablePartnerGrid.GetCell(rowIndex, columnIndex);
                        string show = cell.Value.ToString();
						ReplaceString(data, replaceData, fullHalf, uperLower, sameWord, ref show);
						cell.Value = show;
					}
					break;
			}
			form.LockCurrentCell = false;
			if (book)
			{
				AddOperation();
			}
			return book;
		}

		private void columnHeaderCheckBox_CheckedChanged(object sender, EventArgs e)
		{

		}

		#endregion

        /// <summary>
        /// Needs exactly one selected row. That row, 1-based, becomes the tax row; then the undo
        /// step is recorded and the checks repaint the highlight.
        /// </summary>
        private void SetTax1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int selectCount = tablePartnerGrid.GetSelectedRowsCount();
            if (selectCount != 1) return;

            var rows = tablePartnerGrid.GetSelectedRowCells();
            int fRow = -1;
            foreach(PartnerGridCell p in rows)
            {
                if (fRow < 0 && p.RowIndex >= 0)
                {
                    fRow = p.RowIndex;
                    break;
                }
            }
            newTable.tax1IndexEx = (ushort)(fRow + 1);

            AddOperation();
            CheckKeyData();
            CheckAllData();
        }

        /// <summary>
        /// Applies the setting's colours to the form and its look to each button, panel, the
        /// context menu and the grid, then sets the font for the whole form.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetButtonAppearance(setButton);
            setting.SetButtonAppearance(inputCSVButton);
            setting.SetButtonAppearance(outputCSVButton);
            setting.SetToolsButtonAppearance(undoButton);
            setting.SetToolsButtonAppearance(redoButton);

            setting.SetControls(panel2);

            setting.SetContexStripMenu(fieldContextMenuStrip);

            tablePartnerGrid.ResetUI(setting);

            setting.SetFont(this);
        }
    }
}
