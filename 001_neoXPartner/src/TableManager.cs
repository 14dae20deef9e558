/*
 * Keeps the program's set of data tables and answers questions about them: lookup by id, finding
 * tax, voice and store tables, and tracking which tables link to which through field link numbers.
 * Table ids and captions are chosen by scanning the list for the lowest unused value. Link values
 * are checked and resolved across tables, recursively where a display field itself links further.
 * The nested TableOrder records the current id order of the list into undo buffers and reads it
 * back. It relies on the owner back-reference that the constructor sets.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;

namespace neoXPartner {
	public class TableManager:IDisposable {
		/// <summary>
		/// Tables are held in list order; that order is what TableOrder records for undo.
		/// </summary>
		public PartnerData owner = null;
		public TableOrder tableOrder = new TableOrder();

		public List<Table> tables = new List<Table>();
		bool isDisposed = false;

		/// <summary>
		/// TableOrder needs this back-reference because WriteUndoBuffer reads the ids from
		/// owner.tables.
		/// </summary>
		public TableManager() {
			tableOrder.owner = this;
		}

		/// <summary>
		/// The flag makes a second call a no-op. Tables are disposed but left in the list.
		/// </summary>
		public void Dispose() {
			if(isDisposed) return;
			isDisposed = true;
			
			foreach(Table t in tables) {
				t.Dispose();
			}

		}

		public bool ContainsTable(int id) {
			foreach(Table t in tables) {
				if(t.header.id == id) return true;
			}
			return false;
		}

		public Table GetTable(int id) {
			foreach(Table t in tables) {
				if(t.header.id == id) return t;
			}
			return null;
		}

		public Table GetTaxTable(DataSystemEnum sys = DataSystemEnum.Std) {
			foreach(Table t in tables) {
				if(t.IsTaxTable()  && t.header.dataSystemId == sys) return t;
			}
			return null;
		}

		/// <summary>
		/// tableFieldNo is compared against the stored keyFieldIndex as is. A missing table counts
		/// as no key field.
		/// </summary>
		public bool IsKeyField(short tableNo, byte tableFieldNo) {
			Table table = GetTable(tableNo);
			if(table != null) {
				return table.header.keyFieldIndex == tableFieldNo;
			}
			return false;
		}

		/// <summary>
		/// Returns true for a null item, an image item, or an item whose table is missing. It
		/// returns false unless the item uses both the Table and Input data sources, or when its
		/// table sets isAllowErrorNo.
		/// </summary>
		public bool IsCheckNoInputError(LayoutItemBase item) {
			if(item == null) return true;

			if(item is ImageItem) return true;
			if(item.IsDataSource(DataSource.Table) == false) return false;
			if(item.IsDataSource(DataSource.Input) == false) return false;

			Table table = GetTable(item.itemBase.tableId);
			if(table == null) return true;
			if(table.header.isAllowErrorNo) return false;
			return true;
		}

		/// <summary>
		/// Builds key and display pairs from a table's rows. keyFieldIndex and displayFieldIndex
		/// are 1-based, hence the -1. Code tables always show column 1. An out-of-range display
		/// index falls back to column 0.
		/// </summary>
		public List<KeyValuePair<ulong, string>> GetLinkTableKeyValues(int tableId) {
			List<KeyValuePair<ulong, string>> rt = new List<KeyValuePair<ulong, string>>();
			Table table = GetTable(tableId);
			if(table == null) return rt;

			int fieldno = table.header.displayFieldIndex - 1;

			if(table.IsCodeTable()) {
				fieldno = 1;
			}

			if(!(fieldno < table.fields.Count)) {
				fieldno = -1;
			}

			if(fieldno < 0) {
				fieldno = 0;
			}
			if(fieldno >= 0) {
				int no = 1;
				foreach(DataRow dr in table.table.Rows) {
					// Rows with an empty key are skipped. A non-numeric key asserts in debug
					// builds and is skipped as well.
					if(dr[table.header.keyFieldIndex -1] == null || dr[table.header.keyFieldIndex-1].ToString() == "") {
						continue;
					}
					ulong key;
					if(!ulong.TryParse(dr[table.header.keyFieldIndex - 1].ToString(), out key)) {
						Debug.Assert(false);
						continue;
					}
					// Empty display values get strings of growing length made of spaces, so they
					// stay distinct. The first gets one space, the second two, and so on.
					if(dr[fieldno] == null || dr[fieldno].ToString() == "") {
						string s = new string(' ', no);
						no += 1;
						KeyValuePair<ulong, string> newKV = new KeyValuePair<ulong, string>(key, s);
						rt.Add(newKV);
						continue;
					}
					KeyValuePair<ulong, string> _newKV = new KeyValuePair<ulong, string>(key, dr[fieldno].ToString());
					rt.Add(_newKV);
				}
				// If the display field links to another table, numeric display values are swapped
				// for that table's display text. For example, "3" becomes the text paired with key
				// 3 there, or "3" itself if that text is empty. Values that are not numbers are
				// left unchanged.
				var field = table.fields[fieldno];
				if(field.linkTableNo > 0) {
					List<KeyValuePair<ulong, string>> rt2 = GetLinkTableKeyValues(field.linkTableNo);
					for(int i = 0; i < rt.Count; ++i) {
						var item = rt[i];
						ulong key;
						if(!ulong.TryParse(item.Value, out key)) {
							continue;
						}
						foreach(KeyValuePair<ulong, string> kv in rt2) {
							if(key == kv.Key) {
								rt[i] = new KeyValuePair<ulong, string>(item.Key, kv.Value == "" ? kv.Key.ToString() : kv.Value);
								break;
							}
						}
					}
				}
			}

			return rt;
		}

		/// <summary>
		/// Returns the lowest id from 1 to 0x7ffe that no table uses and that is not in exceptIds.
		/// It returns 0 when every id is taken.
		/// </summary>
		public int GetATableId(List<int> exceptIds = null) {
			for(int i = 1; i < 0x7fff; ++i) {
				if(exceptIds != null && exceptIds.Contains(i)) continue;

				bool match = false;
				foreach(Table t in tables) {
					if(t.header.id == i) {
						match = true;
						break;
					}
				}
				if(!match) return i;
			}
			Debug.Assert(false);
			return 0;
		}

		/// <summary>
		/// For each field of type 0 that links to an existing table, checks that every non-empty
		/// value in that column is a key of the linked table. Code tables use column 0 as key;
		/// other tables use keyFieldIndex-1. A non-numeric or unknown value fails the whole check.
		/// </summary>
		public bool CheckLinkedTable(Table table) {
			for(int i = 0; i < table.fields.Count; ++i) {
				var f = table.fields[i];
				if(f.type != 0) continue;
				if(!(f.linkTableNo > 0)) continue;
				if(GetTable(f.linkTableNo) == null) continue;

				List<ulong> list = new List<ulong>();
				int keyField = GetTable(f.linkTableNo).header.keyFieldIndex -1;
				if(GetTable(f.linkTableNo).header.type == NeoXTableType.Code) {
					keyField = 0;
				}

				foreach(DataRow dr in GetTable(f.linkTableNo).table.Rows) {
					if(dr[keyField] == null || dr[keyField].ToString() == "")
						continue;
					ulong key;
					if(!ulong.TryParse(dr[keyField].ToString(), out key)) {
						Debug.Assert(false);
						continue;
					}
					list.Add(key);
				}
				list.Sort();

				foreach(DataRow dr in table.table.Rows) {
					if(dr[i] == null || dr[i].ToString() == "")
						continue;
					ulong key;
					if(!ulong.TryParse(dr[i].ToString(), out key)) {
						Debug.Assert(false);
						return false;
					}
					if(!list.Contains(key)) {
						Debug.Assert(false);
						return false;
					}
				}
			}
			return true;
		}

		public bool UsedByOtherTable(int tableId) {
			return GetUsedByOtherTables(tableId).Count > 0;
		}

		public List<Table> GetUsedByOtherTables(int tableId) {
			return GetUsedByOtherTables(tableId, new HashSet<int>());
		}

		/// <summary>
		/// Collects tables that link to tableId, then, recursively, tables that link to those. The
		/// visited set stops the walk from looping on circular links. Each table is added once per
		/// matching table, at its first linking field, because of the break.
		/// </summary>
		private List<Table> GetUsedByOtherTables(int tableId, HashSet<int> visited) {
			List<Table> rt = new List<Table>();
			Table t = GetTable(tableId);
			if(t == null) return rt;
			visited.Add(tableId);

			foreach(Table tb in tables) {
				if(tb.header.id == tableId)
					continue;
				foreach(var tf in tb.fields) {
					if(tf.linkTableNo > 0 && tf.linkTableNo == tableId) {
						rt.Add(tb);
						if(!visited.Contains(tb.header.id))
							rt.AddRange(GetUsedByOtherTables(tb.header.id, visited));
						break;
					}
				}
			}
			return rt;
		}

		/// <summary>
		/// Picks the lowest free numbered caption, such as the base caption plus "1" or "2". With n
		/// tables, trying numbers 1 through n+1 always finds a free one. Voice tables get a fixed
		/// caption with no number. Types not listed use the code-table caption as base.
		/// </summary>
		public string GetCaption(NeoXTableType t) {
			string caption = PartnerRes.TableCode;

			switch(t) {
				case NeoXTableType.Code:
					caption = PartnerRes.TableCode;
					break;
				case NeoXTableType.Multi:
					caption = PartnerRes.TableMulti;
					break;
				case NeoXTableType.Voice:
					return "発音テーブル";

			}
			for(int i = 0; i <= tables.Count; ++i) {
				int n = i + 1;
				bool match = false;
				foreach(Table t2 in tables) {
					if(t2.header.caption == caption + n.ToString()) {
						match = true;
						break;
					}
				}
				if(!match) {
					return caption + n.ToString();
				}
			}
			return "";
		}

		public bool HasVoiceTable() {
			foreach(Table t in tables) {
				if(t.IsVoiceTable()) return true;
			}
			return false;
		}

		public bool HasTaxTable(DataSystemEnum sys = DataSystemEnum.Std) {
			foreach(Table t in tables) {
				if(t.IsTaxTable() && t.header.dataSystemId == sys) return true;
			}
			return false;
		}

		/// <summary>
		/// Returns null when a standard-system tax table already exists or the file is absent.
		/// Otherwise it reads the .tb7 file through neo7Table and converts it to neoXTable, then to
		/// Table. The result is not added to tables; the caller must call AddTable.
		/// </summary>
		public Table InitTaxTable(EncodeTransfer et) {
			if(HasTaxTable()) return null;

			string path = PartnerPath.GetExeTaxTablePath() + "\\軽減税率テーブル.tb7";
			if(!File.Exists(path)) return null;

			neo7Table table = new neo7Table();
			table.ReadNeo7TableFile(path, et);

			neoXTable neoTable = new neoXTable();
			neoTable.FromNeo7Table(table);

			Table rt = new Table();
			rt.FromNeoXTable(neoTable, et);
			rt.header.type = NeoXTableType.Tax;
			
			return rt;
		}

		public bool HasStoreTable() {
			foreach(Table t in tables) {
				if(t.IsStoreTable()) return true;
			}
			return false;
		}

		/// <summary>
		/// Assigns the lowest unused id from 1 to 32767. If all are taken, the table keeps whatever
		/// id it had. It also sets owner before the table is appended.
		/// </summary>
		public void AddTable(Table t) {

			for(int id = 1; id <= 32767; ++id) {
				bool match = false;
				foreach(Table tbl in tables) {
					if(tbl.header.id == id) {
						match = true;
						break;
					}
				}
				if(!match) {
					t.header.id = id;
					break;
				}
			}

			t.owner = this;
			tables.Add(t);
		}

		/// <summary>
		/// Uses the given id without checking it. A caption already in use gets the first free
		/// numeric suffix, for example "Name" becomes "Name1", then "Name2".
		/// </summary>
		public void AddTable(Table t, int id) {
			bool duplicate = false;
			foreach(Table tt in tables) {
				if(tt.header.caption == t.header.caption) {
					duplicate = true;
					break;
				}
			}
			if(duplicate) {
				for(int i = 1; i < 10000; ++i) {
					string s = t.header.caption + i.ToString();
					bool b = false;
					foreach(Table tt in tables) {
						if(tt.header.caption == s) {
							b = true;
							break;
						}
					}
					if(!b) {
						t.header.caption = s;
						break;
					}
				}
			}
			t.header.id = id;
			t.owner = this;
			tables.Add(t);
		}

		/// <summary>
		/// Removes the last table with that id; the removed table is not disposed. An unknown id
		/// only asserts in debug builds.
		/// </summary>
		public void DeleteTable(int id) {
			for(int i = tables.Count -1;i >=0; --i) {
				if(tables[i].header.id == id) {
					tables.RemoveAt(i);
					return;
				}
			}
			Debug.Assert(false);
		}

		/// <summary>
		/// Stops at the first table that fails its own data check or its link check and reports
		/// that table's id. tableId stays -1 when all pass.
		/// </summary>
		public bool CheckAllTable(out int tableId, EncodeTransfer et) {
			tableId = -1;

			foreach(Table t in tables) {
				if(!t.CheckData(et)) {
					tableId = t.header.id;
					return false;
				}
				if(!CheckLinkedTable(t)) {
					tableId = t.header.id;
					return false;
				}
			}
			return true;
		}

		public bool CheckAllTableRowCount(out int tableId) {
			tableId = -1;
			foreach(Table t in tables) {
				if(!t.CheckRowCount()) {
					tableId = t.header.id;
					return false;
				}
			}
			return true;
		}

		public bool IsUseMark() {
			foreach(Table t in this.tables) {
				foreach(neoXTableField f in t.fields) {
					if(f.type == TableFieldType.Mark) {
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Removes only the last tax table in the list, whatever its data system.
		/// </summary>
		public void RemoveTaxTable() {
			for(int i = tables.Count - 1; i >= 0; --i) {
				if(tables[i].IsTaxTable()) {
					tables.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Repoints every field that links to oldId to the new id, narrowed to short. It returns
		/// each changed table once through the dictionary. Nothing happens when the ids are equal
		/// or the new id is not positive.
		/// </summary>
		public void ModifyTableLinkTable(int oldId, int id, out List<Table> mtableList) {
			mtableList = new List<Table>();
			Dictionary<int, Table> dic = new Dictionary<int, Table>();
			if(oldId == id) return;
			if(!(id > 0)) return;

			foreach(Table t in tables) {
				foreach(var f in t.fields) {
					if(f.linkTableNo == oldId) {
						f.linkTableNo = (short)id;
						if(!dic.ContainsKey(t.header.id)) {
							dic[t.header.id] = t;
						}
					}
				}
			}
			foreach(var kv in dic) {
				mtableList.Add(kv.Value);
			}
		}

		public bool IsTempTable(short tableId) {
			foreach(Table t in tables) {
				if(t.header.id == tableId && t.header.isTempTable) return true;
			}
			return false;
		}

		public bool IsUseTable(int id) {
			foreach(var t in tables) {
				if(t.IsUseTable(id)) return true;
			}
			return false;
		}

		public bool IsUseImage(int id) {
			foreach(Table t in tables) {
				if(t.IsUseImage(id)) return true;
			}
			return false;
		}

		public void ReplaceImageId(int oldId, int newId) {
			foreach(Table t in tables) {
				t.ReplaceImageId(oldId, newId);
			}
		}

		public void ReplaceTalbeId(int oldId, int newId = 0) {
			tables.ForEach(t => {
				t.ReplaceTalbeId(oldId, newId);
			});
		}

		/// <summary>
		/// Returns null if a voice table exists. The new table is not added to tables. It has three
		/// text-sized fields, with key at field 1 and display at field 2 (1-based). The DataTable
		/// columns are named after the field captions, in the same order.
		/// </summary>
		public Table InitVoiceTable(EncodeTransfer encodeTransfer) {
			if(HasVoiceTable()) return null;

			Table rt = new Table();
			rt.header.type = NeoXTableType.Voice;
			rt.header.fieldCount = 3;
			rt.header.keyFieldIndex = 1;
			rt.header.displayFieldIndex = 2;
			rt.header.caption = GetCaption(NeoXTableType.Voice);

			List<neoXTableField> fields = new List<neoXTableField>();
			neoXTableField f = new neoXTableField();
			f.type = TableFieldType.Key;
			f.fieldSize = 4;
			f.caption = "Key";
			fields.Add(f);

			f = new neoXTableField();
			f.type = TableFieldType.Text;
			f.fieldSize = 100;
			f.caption = "単語";
			fields.Add(f);

			f = new neoXTableField();
			f.type = TableFieldType.Text;
			f.fieldSize = 100;
			f.caption = "発音";
			fields.Add(f);

			rt.fields = fields;

			DataTable table = new DataTable("table");

			DataColumn dc = new DataColumn();
			dc.Caption = fields[0].caption;
			dc.ColumnName = fields[0].caption;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.Caption = fields[1].caption;
			dc.ColumnName = fields[1].caption;
			table.Columns.Add(dc);

			dc = new DataColumn();
			dc.Caption = fields[2].caption;
			dc.ColumnName = fields[2].caption;
			table.Columns.Add(dc);

			rt.table = table;
			rt.InitEmptyRow();

			return rt;
		}
		

		/// <summary>
		/// Undo data holding the list order of table ids. WriteUndoBuffer first refreshes tableIds
		/// from the owner, so the saved order is always the current one.
		/// </summary>
		public class TableOrder:IUndoData {
			const int headerSize = 64;
			public TableManager owner = null;
			public string partnerId {
				get { return guid.guid; }
				set { guid.guid = value; }
			}
			PartnerGUId guid = new PartnerGUId();
			public List<int> tableIds = new List<int>();

			public TableOrder Copy() {
				TableOrder na = new TableOrder();
				CopyTo(na);
				return na;
			}

			/// <summary>
			/// The owner is shared, while the guid and the id list are copied so later edits do not
			/// touch the source.
			/// </summary>
			public void CopyTo(TableOrder nr) {
				nr.owner = owner;
				nr.guid = guid.Copy();
				nr.tableIds = new List<int>(tableIds.ToArray());
			}

			/// <summary>
			/// Mirrors WriteUndoBuffer. It reads a length prefix, then a header block of headerSize
			/// carrying the id count, then that many ids. The two methods must keep the same layout
			/// and order.
			/// </summary>
			public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et) {
				int partsize = read.ReadInt();
				PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, partsize);
				PartnerBuffer b = PartnerBuffer.MakeAPartnerBuffer(pb, headerSize);
				int size = b.ReadInt();
				b.Dispose();

				tableIds.Clear();
				for(int i = 0; i < size; ++i) {
					tableIds.Add(pb.ReadInt());
				}
				pb.Dispose();
			}

			public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et) {
				tableIds.Clear();
				owner.tables.ForEach(t => {
					tableIds.Add(t.header.id);
				});
				PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
				PartnerBuffer b = PartnerBuffer.MakeAPartnerBuffer(headerSize);
				b.WriteInt(tableIds.Count);
				pb.WritePartnerBuffer(b);
				b.Dispose();
				tableIds.ForEach(id => {
					pb.WriteInt(id);
				});
				// The length prefix lets ReadUndoBuffer cut out exactly this part from a larger
				// buffer.
				write.WriteInt((int)pb.Length);
				write.WritePartnerBuffer(pb);
				pb.Dispose();
			}
		}

	}
}
