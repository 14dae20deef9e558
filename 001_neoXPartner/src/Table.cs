/*
 * Keeps one editable table in memory: a header, a list of field definitions, a DataTable whose
 * column i holds field i as strings, and per-row and per-column sizes. FromNeoXTable fills it from
 * the fixed-width records of a neoXTable, and ToNeoXTable packs it back. Voice tables are reshaped
 * into three columns on load and folded back into two columns on save. UndoWrite and UndoRead hold
 * the whole state as one length-prefixed record, which the undo buffer, temp data and table files
 * all reuse. Old-format input switches the shared static VarToByte.DataEndian to big endian and
 * sets it back to little endian afterwards.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Text.RegularExpressions;

namespace neoXPartner {
	public class Table : IDisposable, IUndoWrite, IUndoData {
		public PartnerGUId guid = new PartnerGUId();
		/// <summary>
		/// CheckAllData and GetOutputDataTable reach the image and area managers through
		/// owner.owner, so this must be set before they run.
		/// </summary>
		public TableManager owner = null;

		/// <summary>
		/// fields and table.Columns stay in step by position: AddField, DeleteField and
		/// ConvertVoiceTable change both together, and most lookups pair fields[i] with column i.
		/// </summary>
		public neoXTableHeader header = new neoXTableHeader();
		public List<neoXTableField> fields = new List<neoXTableField>();
		public DataTable table = new DataTable("table");

		/// <summary>
		/// These four values are only carried along here: Equals compares them, CopyTo copies them,
		/// and UndoWrite/UndoRead store them after the table bytes.
		/// </summary>
		public int tempSelectedIndex = -1;
		public int storeInfoSelectIndex = -1;

		public int tax1IndexEx = 0;
		public int tax2IndexEx = 0;

		///<summary>列の幅</summary>
		public List<int> columnWidths = new List<int>();
		///<summary>行の高さ</summary>
		public List<int> rowHeights = new List<int>();

		/// <summary>
		/// Makes a second Dispose call return at once.
		/// </summary>
		private bool isDisposed = false;

		/// <summary>
		/// Size of the count block at the start of every UndoWrite record; UndoRead cuts exactly
		/// this many bytes off before it reads the header, so both sides must use the same value.
		/// </summary>
		private const int headerSize = 64;
		/// <summary>
		/// ReadFromFile compares the first string of a file with these two flags to pick the
		/// reader.
		/// </summary>
		private const string tableFileFlag7 = "LablePartnerTableFile7";
		private const string tableFileFlag = "LablePartnerTableFile10";
		private const string tableFileVer = "1.0";
		/// <summary>
		/// Size of the block that WriteToFile puts before the table record; it holds the flag, the
		/// version and the image count.
		/// </summary>
		private const int tableFileHeaderSize = 128;


		/// <summary>
		/// Record length is the sum of all fieldSize values. For example, sizes 4, 100 and 100 give
		/// 204-byte records, and a tail shorter than 204 bytes is not read. When isTmpFile is true
		/// the data is a serialized DataTable instead, and it replaces the columns built here.
		/// </summary>
		public void FromNeoXTable(neoXTable tbl, EncodeTransfer et, bool isTmpFile = false) {
			this.header = tbl.header.Copy();
			this.fields.Clear();
			int size = 0;
			foreach (neoXTableField f in tbl.fields) {
				neoXTableField tf = f.Copy();
				this.fields.Add(tf);
				size += f.fieldSize;

				//99 以外は 数字、記号、英字
				if (tf.dataSet != ItemDataSet.All && tf.dataSet != ItemDataSet.Number) {
					tf.dataSet = ItemDataSet.Number | ItemDataSet.Mark | ItemDataSet.Letter;
				}
				tf.defaultDataSet = tf.dataSet;
			}
			// The old DataTable is disposed and a fresh one is made, so no earlier columns or rows
			// survive a reload.
			if (this.table != null) {
				this.table.Dispose();
				this.table = new DataTable("table");
			}
			// Column names are the captions, and the record reader below writes cells by caption,
			// so captions must be distinct; DataColumnCollection rejects a duplicate name.
			foreach (neoXTableField tf in this.fields) {
				DataColumn dc = new DataColumn();
				dc.ColumnName = tf.caption;
				dc.Caption = tf.caption;
				this.table.Columns.Add(dc);
			}

			// VarToByte.DataEndian is shared static state; it is reset to little endian after both
			// branches.
			if (tbl.isFromNeo7) {
				VarToByte.DataEndian = DataEndian.BigEndian;
			}

			if (isTmpFile) {
				using (MemoryStream ms = new MemoryStream(tbl.data)) {
					BinaryFormatter bf = new BinaryFormatter();
					// The binder limits what Deserialize may build to the DataTable types it
					// lists.
					bf.Binder = new DataTableBinder();
					this.table.RemotingFormat = System.Data.SerializationFormat.Binary;
					this.table = (DataTable)bf.Deserialize(ms);
				}
			} else {
				PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(tbl.data);
				while (buffer.Length - buffer.Position >= size) {
					PartnerBuffer b = PartnerBuffer.MakeAPartnerBuffer(buffer, size);
					DataRow dr = this.table.NewRow();
					foreach (neoXTableField tf in this.fields) {
						string s = b.ReadString(et, tf.fieldSize);
						// Lone carriage returns from the stored text become CRLF for editing;
						// ToNeoXTableEx turns CRLF back into a lone CR.
						dr[tf.caption] = s.Replace("\r", "\r\n");
					}
					this.table.Rows.Add(dr);
					b.Dispose();
				}

				buffer.Dispose();
			}
			VarToByte.DataEndian = DataEndian.LittleEndian;

			// The voice reshaping needs the rows already loaded, and padding comes last, so the
			// padding rows are added to the final column layout.
			ConvertVoiceTable();
			this.InitEmptyRow();
		}

		/// <summary>
		/// Brings a voice table to three columns: key, word and pronunciation. With two fields, the
		/// key column is dropped first, and the one-field case then runs because the second test is
		/// a separate if. With one field, each body cell such as "abc,xyz" is split into "abc" and
		/// "xyz", and the key is left empty. With more than two fields, the extra columns are
		/// removed and columns 1 and 2 are renamed and resized to 100.
		/// </summary>
		private void ConvertVoiceTable() {
			if (!IsVoiceTable()) {
				return;
			}

			if (fields.Count == 2) {
				//Key,BODY
				fields.RemoveAt(0);
				table.Columns.RemoveAt(0);
			}

			if (fields.Count == 1) {
				//0,0,BODY
				List<neoXTableField> newTableList = new List<neoXTableField>();
				neoXTableField field = new neoXTableField();
				field.type = TableFieldType.Key;
				field.fieldSize = 4;
				field.caption = "Key";
				newTableList.Add(field);

				field = new neoXTableField();
				field.type = TableFieldType.Text;
				field.fieldSize = 100;
				field.caption = "単語";
				newTableList.Add(field);

				field = new neoXTableField();
				field.type = TableFieldType.Text;
				field.fieldSize = 100;
				field.caption = "発音";
				newTableList.Add(field);

				// Header indexes are 1-based: keyFieldIndex 1 points at column 0,
				// displayFieldIndex 2 at column 1, and 0 matches no column.
				header.fieldCount = 3;
				header.keyFieldIndex = 1;
				header.displayFieldIndex = 2;
				header.areaFieldIndex = 0;
				header.filterFieldIndex = 0;
				header.searchFieldIndex = 0;
				header.filterFieldIndex = 0;

				DataTable newTable = new DataTable("table");
				DataColumn dc = new DataColumn();
				dc.Caption = newTableList[0].caption;
				dc.ColumnName = newTableList[0].caption;
				newTable.Columns.Add(dc);

				dc = new DataColumn();
				dc.Caption = newTableList[1].caption;
				dc.ColumnName = newTableList[1].caption;
				newTable.Columns.Add(dc);

				dc = new DataColumn();
				dc.Caption = newTableList[2].caption;
				dc.ColumnName = newTableList[2].caption;
				newTable.Columns.Add(dc);

				for (int i = 0; i < table.Rows.Count; i++) {
					DataRow dr = table.Rows[i];
					if (dr[0] == null) {
						continue;
					}
					string s = dr[0].ToString();
					// Only the first two parts are kept: "a,b,c" gives "a" and "b". A cell without
					// a comma gives one part and is skipped.
					string[] ss = s.Split(new char[] { ',' });
					if (ss.Length < 2) continue;
					DataRow drr = newTable.NewRow();
					drr[1] = ss[0];
					drr[2] = ss[1];
					newTable.Rows.Add(drr);
				}

				// The rebuilt table has only the split rows; InitEmptyRow pads it back to 200 rows
				// afterwards.
				fields = newTableList;
				table.Dispose();
				table = newTable;
			} else if (fields.Count > 2) {
				// Removes from the end so the remaining indexes stay valid while deleting.
				for (int i = fields.Count - 1; i >= 3; i--) {
					fields.RemoveAt(i);
					table.Columns.RemoveAt(i);
				}

				header.fieldCount = 3;
				header.keyFieldIndex = 1;
				header.displayFieldIndex = 2;

				fields[1].caption = "単語";
				fields[1].fieldSize = 100;
				table.Columns[1].Caption = fields[1].caption;
				table.Columns[1].ColumnName = fields[1].caption;

				fields[2].caption = "発音";
				fields[2].fieldSize = 100;
				table.Columns[2].Caption = fields[2].caption;
				table.Columns[2].ColumnName = fields[2].caption;
			}
		}

		/// <summary>
		/// Voice tables are first packed into the two-column form by ConvertToVoiceTable, the
		/// reverse of ConvertVoiceTable, and only then encoded.
		/// </summary>
		public neoXTable ToNeoXTable(EncodeTransfer et, bool isTmpFile = false) {
			if (IsVoiceTable()) {
				Table ve = ConvertToVoiceTable();
				return ve.ToNeoXTableEx(et, isTmpFile);
			} else {
				return ToNeoXTableEx(et, isTmpFile);
			}
		}

		/// <summary>
		/// In the record branch, rows whose key cell is empty are skipped, so the padding rows from
		/// InitEmptyRow are not saved. Each cell is written with its field's fieldSize, the same
		/// width FromNeoXTable reads.
		/// </summary>
		private neoXTable ToNeoXTableEx(EncodeTransfer et, bool isTmpFile = false) {
			neoXTable tbl = new neoXTable();
			tbl.header = this.header.Copy();

			foreach (neoXTableField f in this.fields) {
				tbl.fields.Add(f.Copy());
			}

			if (isTmpFile) {
				PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();
				using (MemoryStream ms = new MemoryStream()) {
					this.table.TableName = "table";
					BinaryFormatter bf = new BinaryFormatter();
					this.table.RemotingFormat = System.Data.SerializationFormat.Binary;
					bf.Serialize(ms, this.table);
					buffer.WriteMemoryStream(ms);
				}
				buffer.Position = 0;
				tbl.data = buffer.ReadByteArrayToTail();
				buffer.Dispose();
			} else {
				PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();
				for (int ri = 0; ri < this.table.Rows.Count; ri++) {
					if (IsRowEmpty(ri)) {
						continue;
					}
					PartnerBuffer rowBuffer = PartnerBuffer.MakeAPartnerBuffer();

					DataRow dr = this.table.Rows[ri];
					for (int i = 0; i < fields.Count; i++) {
						neoXTableField tf = fields[i];
						// A DBNull cell, such as a cell in a padding row, gives an empty string
						// through ToString.
						string str = dr[i] == null ? "" : dr[i].ToString();
						rowBuffer.WriteString(str.Replace("\r\n", "\r"), et, tf.fieldSize);
					}
					buffer.WritePartnerBuffer(rowBuffer);
					rowBuffer.Dispose();
				}

				buffer.Position = 0;
				tbl.data = buffer.ReadByteArrayToTail();
				buffer.Dispose();
			}

			return tbl;
		}

		/// <summary>
		/// Builds a two-field table: a 6-byte key and one text field sized fields[1] + fields[2] +
		/// 1, with the extra byte for the comma (100 + 100 + 1 = 201). Rows missing either word or
		/// pronunciation are left out. The copied header keeps the voice type, so IsRowEmpty on the
		/// new table tests column 0, which holds the sequence number. Only Caption is set on these
		/// columns, and ToNeoXTableEx reads cells by index.
		/// </summary>
		private Table ConvertToVoiceTable() {
			Table newTable = new Table();
			newTable.header = this.header.Copy();
			newTable.header.fieldCount = 2;
			newTable.header.keyFieldIndex = 1;
			newTable.header.displayFieldIndex = 2;

			newTable.table = new DataTable("table");

			neoXTableField tf0 = new neoXTableField();
			tf0.caption = "Key";
			tf0.type = TableFieldType.Key;
			tf0.fieldSize = 6;
			newTable.fields.Add(tf0);

			DataColumn dc0 = new DataColumn();
			dc0.Caption = tf0.caption;
			newTable.table.Columns.Add(dc0);

			tf0 = new neoXTableField();
			tf0.caption = "発音";
			tf0.type = TableFieldType.Text;
			tf0.fieldSize = (short)(this.fields[1].fieldSize + this.fields[2].fieldSize + 1);
			newTable.fields.Add(tf0);

			dc0 = new DataColumn();
			dc0.Caption = tf0.caption;
			newTable.table.Columns.Add(dc0);

			foreach (DataRow dr in this.table.Rows) {
				DataRow ndr = newTable.table.NewRow();
				if (dr[1] == null || string.IsNullOrEmpty(dr[1].ToString())) {
					continue;
				}
				if (dr[2] == null || string.IsNullOrEmpty(dr[2].ToString())) {
					continue;
				}
				// Rows.Count is read before Add, so kept rows are numbered 1, 2, 3 in order.
				ndr[0] = newTable.table.Rows.Count + 1;
				ndr[1] = dr[1].ToString() + "," + dr[2].ToString();
				newTable.table.Rows.Add(ndr);
			}

			return newTable;
		}

		/// <summary>
		/// Decides which rows ToNeoXTableEx skips. An index out of range counts as empty. Voice
		/// tables test column 0, and other tables test the key column. A key index outside the
		/// fields makes every row empty.
		/// </summary>
		private bool IsRowEmpty(int index) {
			if (index < 0 || index >= table.Rows.Count) {
				return true;
			}

			if (IsVoiceTable()) {
				DataRow dr = table.Rows[index];
				if (dr[0] != null) {
					string s = dr[0].ToString();
					if (s != "") {
						return false;
					}
				}
			} else {
				if (this.header.keyFieldIndex - 1 < 0 || this.header.keyFieldIndex - 1 >= this.fields.Count) {
					return true;
				}

				DataRow dr = table.Rows[index];
				if (dr[this.header.keyFieldIndex - 1] != null) {
					string s = dr[this.header.keyFieldIndex - 1].ToString();
					if (s != "") {
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Same as IsRowEmpty except for voice tables, where any column after the key counts; voice
		/// rows loaded from one-field data have an empty key, and the CSV export still has to write
		/// them.
		/// </summary>
		private bool IsRowEmptyEx(int index) {
			if (index < 0 || index >= table.Rows.Count) {
				return true;
			}

			if (IsVoiceTable()) {
				DataRow dr = table.Rows[index];
				for (int i = 1; i < table.Columns.Count; i++) {
					if (dr[i] != null) {
						string s = dr[i].ToString();
						if (s != "") {
							return false;
						}
					}
				}
			} else {
				if (this.header.keyFieldIndex - 1 < 0 || this.header.keyFieldIndex - 1 >= this.fields.Count) {
					return true;
				}

				DataRow dr = table.Rows[index];
				if (dr[this.header.keyFieldIndex - 1] != null) {
					string s = dr[this.header.keyFieldIndex - 1].ToString();
					if (s != "") {
						return false;
					}
				}
			}
			return true;
		}

		public string partnerId {
			get {
				return guid.guid;
			}
			set {
				guid.guid = value;
			}
		}

		/// <summary>
		/// 使用済みリソースのクリーンアップを実行します。
		/// </summary>
		public void Dispose() {
			// After Dispose, table is null, so members that read table throw
			// NullReferenceException.
			if (this.isDisposed) {
				return;
			}
			this.isDisposed = true;
			if (table != null) {
				this.table.Dispose();
				this.table = null;
			}
		}

		public bool ContainsField(int v) {
			return v >= 0 && v < this.fields.Count;
		}

		public neoXTableField GetField(int v) {
			if (v >= 0 && v < fields.Count) {
				return this.fields[v];
			} else {
				return null;
			}
		}

		public bool IsStoreTable() {
			return header.type == NeoXTableType.Store;
		}

		public bool IsTaxTable() {
			return header.type == NeoXTableType.Tax;
		}

		public bool IsCodeTable() {
			return header.type == NeoXTableType.Code;
		}

		public bool IsMultiTable() {
			return header.type == NeoXTableType.Multi;
		}

		public override bool Equals(object obj) {
			// Reference equality comes first, then a member-by-member comparison. Cells are
			// compared by ToString, so DBNull and "" count as equal.
			if (base.Equals(obj)) {
				return true;
			}
			Table t = obj as Table;
			if (t == null) {
				return false;
			}
			if (!t.guid.Equals(this.guid)) {
				return false;
			}
			if (!t.header.Equals(this.header)) {
				return false;
			}
			if (t.fields.Count != this.fields.Count) {
				return false;
			}
			for (int i = 0; i < t.fields.Count; i++) {
				if (!t.fields[i].Equals(this.fields[i])) {
					return false;
				}
			}
			if (t.tempSelectedIndex != this.tempSelectedIndex) {
				return false;
			}
			if (t.storeInfoSelectIndex != this.storeInfoSelectIndex) {
				return false;
			}
			if (t.tax1IndexEx != this.tax1IndexEx) {
				return false;
			}
			if (t.tax2IndexEx != this.tax2IndexEx) {
				return false;
			}

			if (t.columnWidths.Count != this.columnWidths.Count) {
				return false;
			}
			for (int i = 0; i < this.columnWidths.Count; i++) {
				if (this.columnWidths[i] != t.columnWidths[i]) {
					return false;
				}
			}
			if (t.rowHeights.Count != this.rowHeights.Count) {
				return false;
			}
			for (int i = 0; i < this.rowHeights.Count; i++) {
				if (this.rowHeights[i] != t.rowHeights[i]) {
					return false;
				}
			}

			if (t.table.Rows.Count != this.table.Rows.Count) {
				return false;
			}
			if (t.table.Columns.Count != this.table.Columns.Count) {
				return false;
			}
			for (int i = 0; i < this.table.Rows.Count; i++) {
				for (int j = 0; j < this.table.Columns.Count; j++) {
					if (this.table.Rows[i][j].ToString() != t.table.Rows[i][j].ToString()) {
						return false;
					}
				}
			}

			return true;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		public override string ToString() {
			return header.caption + "-" + header.id.ToString();
		}

		public Table Copy() {
			Table t = new Table();
			CopyTo(t);
			return t;
		}

		/// <summary>
		/// Copies deep, except owner, which is not copied. AcceptChanges runs on the source before
		/// Copy, so the source rows are committed too and the copy starts with every row Unchanged.
		/// </summary>
		public void CopyTo(Table t) {
			t.guid = this.guid.Copy();
			t.header = this.header.Copy();
			t.fields.Clear();
			foreach (neoXTableField tf in this.fields) {
				t.fields.Add(tf.Copy());
			}
			t.tempSelectedIndex = this.tempSelectedIndex;
			t.storeInfoSelectIndex = this.storeInfoSelectIndex;
			t.tax1IndexEx = this.tax1IndexEx;
			t.tax2IndexEx = this.tax2IndexEx;

			t.rowHeights.Clear();
			foreach (int h in this.rowHeights) {
				t.rowHeights.Add(h);
			}
			t.columnWidths.Clear();
			foreach (int c in this.columnWidths) {
				t.columnWidths.Add(c);
			}

			t.table.Dispose();
			this.table.AcceptChanges();
			t.table = this.table.Copy();
		}

		/// <summary>
		/// Temp data uses the same record format as undo.
		/// </summary>
		public void WriteTempData(PartnerBuffer write, EncodeTransfer et) {
			UndoWrite(write, et);
		}

		public void ReadTempData(PartnerBuffer read, EncodeTransfer et) {
			UndoRead(read, et);
		}

		/// <summary>
		/// Record layout: an int length, then the 64-byte block with the field count, row-height
		/// count and column-width count, the header, each field, the table bytes with their length
		/// in front, four index ints, the row heights and the column widths. The outer length lets
		/// UndoRead take exactly one record, so several records can follow each other in one
		/// buffer.
		/// </summary>
		public void UndoWrite(PartnerBuffer write, EncodeTransfer et) {
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
			PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer(headerSize);
			pb1.WriteInt(this.fields.Count);
			pb1.WriteInt(this.rowHeights.Count);
			pb1.WriteInt(this.columnWidths.Count);
			pb.WritePartnerBuffer(pb1);
			pb1.Dispose();

			header.Write(pb, et);
			this.fields.ForEach(delegate (neoXTableField f) {
				f.Write(pb, et);
			});
			using (MemoryStream ms = new MemoryStream()) {
				BinaryFormatter bf = new BinaryFormatter();
				this.table.RemotingFormat = System.Data.SerializationFormat.Binary;
				bf.Serialize(ms, this.table);

				// This length prefix lets UndoRead hand exactly the DataTable bytes to the
				// deserializer.
				pb.WriteInt((int)(ms.Length));
				ms.Position = 0;
				pb.WriteMemoryStream(ms);
			}

			pb.WriteInt(this.tempSelectedIndex);
			pb.WriteInt(this.storeInfoSelectIndex);
			pb.WriteInt(this.tax1IndexEx);
			pb.WriteInt(this.tax2IndexEx);
			this.rowHeights.ForEach(delegate (int h) {
				pb.WriteInt(h);
			});
			this.columnWidths.ForEach(delegate (int c) {
				pb.WriteInt(c);
			});

			write.WriteInt((int)(pb.Length));
			write.WritePartnerBuffer(pb);
			pb.Dispose();
		}

		/// <summary>
		/// Reads in the same order UndoWrite writes. The three counts must be read first, because
		/// they give how many fields, heights and widths follow.
		/// </summary>
		public void UndoRead(PartnerBuffer read, EncodeTransfer et) {
			int length = read.ReadInt();
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length);
			PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer(pb, headerSize);

			int fcount = pb1.ReadInt();
			int rcount = pb1.ReadInt();
			int ccount = pb1.ReadInt();
			pb1.Dispose();

			header.Read(pb, et);

			this.fields.Clear();
			for (int i = 0; i < fcount; i++) {
				neoXTableField tf = new neoXTableField();
				tf.Read(pb, et);
				this.fields.Add(tf);
			}

			int tbLength = pb.ReadInt();
			using (MemoryStream ms = pb.ReadMemoryStream(tbLength, false)) {
				this.table = new DataTable("table");
				BinaryFormatter bf = new BinaryFormatter();
				bf.Binder = new DataTableBinder();
				this.table.RemotingFormat = System.Data.SerializationFormat.Binary;
				this.table = (DataTable)bf.Deserialize(ms);
			}

			this.tempSelectedIndex = pb.ReadInt();
			this.storeInfoSelectIndex = pb.ReadInt();
			this.tax1IndexEx = pb.ReadInt();
			this.tax2IndexEx = pb.ReadInt();
			this.rowHeights.Clear();
			for (int i = 0; i < rcount; i++) {
				this.rowHeights.Add(pb.ReadInt());
			}
			this.columnWidths.Clear();
			for (int i = 0; i < ccount; i++) {
				this.columnWidths.Add(pb.ReadInt());
			}

			pb.Dispose();
		}

		public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et) {
			UndoWrite(write, et);
		}

		public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et) {
			UndoRead(read, et);
		}

		/// <summary>
		/// Parses the key column as ulong. Empty or non-numeric cells are skipped, and a key index
		/// outside the fields gives an empty list.
		/// </summary>
		public List<ulong> GetKeyList() {
			List<ulong> lst = new List<ulong>();
			int ki = this.header.keyFieldIndex - 1;
			if (ki >= 0 && ki < this.fields.Count) {
				foreach (DataRow dr in this.table.Rows) {
					string s = dr[ki].ToString();
					ulong r;
					if (ulong.TryParse(s, out r)) {
						lst.Add(r);
					}
				}
			}

			return lst;
		}

		/// <summary>
		/// The key check runs first, and a failure there skips the cell check.
		/// </summary>
		public bool CheckData(EncodeTransfer et) {
			if (!CheckKeyData(et)) {
				return false;
			}

			if (!CheckAllData(et)) {
				return false;
			}

			return true;
		}
		/// <summary>
		/// Checks every non-empty cell outside the key column and keeps going after a failure, so
		/// the result is false if any cell fails. Mark and Image cells must parse as int, and a
		/// positive id must match a loaded image of the matching kind. An id of zero or below skips
		/// the remaining tests for that cell, including the length test. In store tables, the area
		/// column must equal some area id as text. Length is measured in bytes of et and must not
		/// exceed fieldSize.
		/// </summary>
		private bool CheckAllData(EncodeTransfer et) {
			bool bok = true;
			for (int ri = 0; ri < this.table.Rows.Count; ri++) {
				for (int icol = 0; icol < this.table.Columns.Count; icol++) {
					if (icol == header.keyFieldIndex - 1) {
						continue;
					}
					DataColumn dc = table.Columns[icol];

					string s = this.table.Rows[ri][dc].ToString();
					if (string.IsNullOrEmpty(s)) {
						continue;
					}
					PartnerGridCell cell = new PartnerGridCell();
					cell.Value = s;
					cell.RowIndex = ri;
					cell.ColumnName = dc.ColumnName;
					s = ConvertToNarrow(cell, et);
					bool b = false;
					if (fields[icol].type == TableFieldType.Mark) {
						int id;
						if (!int.TryParse(s, out id)) {
							b = true;
							bok = false;
						} else {
							if (id <= 0) {
								continue;
							}
							bool bo = false;
							foreach (PartnerImage img in owner.owner.imageManager.images) {
								if (img.img.id == id && img.IsMark()) {
									bo = true;
									break;
								}
							}
							if (!bo) {
								b = true;
								bok = false;
							}
						}
					}
					if (fields[icol].type == TableFieldType.Image) {
						int id;
						if (!int.TryParse(s, out id)) {
							b = true;
							bok = false;
						} else {
							if (id <= 0) {
								continue;
							}
							bool bo = false;
							foreach (PartnerImage img in owner.owner.imageManager.images) {
								if (img.img.id == id && !img.IsMark()) {
									bo = true;
									break;
								}
							}
							if (!bo) {
								b = true;
								bok = false;
							}
						}
					}
					if (IsStoreTable()) {
						if (header.areaFieldIndex == icol + 1) {
							bool bo = false;
							foreach (Area ar in owner.owner.areaManager.areas) {
								if (ar.area.id.ToString() == s) {
									bo = true;
									break;
								}
							}
							if (!bo) {
								b = true;
								bok = false;
							}
						}
					}


					if (et.GetLength(s) > this.fields[icol].fieldSize) {
						b = true;
						bok = false;
					}
					if (this.fields[icol].type == TableFieldType.Key) {
						// The pattern matches any non-digit character, so "12a" fails and "120"
						// passes.
						if (Regex.IsMatch(s, "[^\\d]+")) {
							b = true;
							bok = false;
						}
					}
				}
			}
			return bok;
		}

		/// <summary>
		/// Finds the column by name. For any field type except Text, the converted value is kept
		/// only if it is all digits: if et.ConvertToNarrow gives "12", "12" is returned, and if it
		/// gives "12A", the original cell text is returned unchanged.
		/// </summary>
		private string ConvertToNarrow(PartnerGridCell e, EncodeTransfer et) {

			int icol = -1;
			for (int i = 0; i < this.table.Columns.Count; i++) {
				if (this.table.Columns[i].ColumnName == e.ColumnName) {
					icol = i;
					break;
				}
			}
			if (icol < 0 || icol >= this.fields.Count) {
				return e.Value;
			}

			neoXTableField tf = this.fields[icol];
			if (tf.type != TableFieldType.Text) {
				string s = et.ConvertToNarrow(e.Value);
				if (Regex.IsMatch(s, "[^\\d]+")) {
					return e.Value;
				}

				return s;
			}

			return e.Value;
		}

		/// <summary>
		/// Requires keyFieldIndex between 1 and the column count; there is no range guard here.
		/// Duplicates are found on the parsed number, so "007" and "7" clash. Both rows of every
		/// equal pair are marked. For keys "5" in rows 0, 3 and 7, the pairs give [0,3,0,7,3,7],
		/// which sorts to [0,0,3,3,7,7] and collapses to [0,3,7].
		/// </summary>
		private bool CheckKeyData(EncodeTransfer et) {
			if (IsVoiceTable()) {
				return true;
			}

			int ki = this.header.keyFieldIndex - 1;
			bool bRet = true;
			List<ulong> idata = new List<ulong>();
			List<int> irows = new List<int>();
			for (int i = 0; i < this.table.Rows.Count; i++) {
				DataRow dr = this.table.Rows[i];
				if (dr[ki] == null || dr[ki].ToString() == "") {
					continue;
				}
				ulong d;
				if (ulong.TryParse(dr[ki].ToString(), out d)) {
					idata.Add(d);
					irows.Add(i);
				}
			}
			List<int> badIndex = new List<int>();
			for (int i = 0; i < idata.Count; i++) {
				for (int j = i + 1; j < idata.Count; j++) {
					if (idata[i] == idata[j]) {
						badIndex.Add(irows[i]);
						badIndex.Add(irows[j]);
					}
				}
			}
			badIndex.Sort();
			// Walks backward over the sorted list, so removing an adjacent repeat does not shift
			// indexes still to be visited.
			for (int i = badIndex.Count - 1; i > 0; i--) {
				if (badIndex[i] == badIndex[i - 1]) {
					badIndex.RemoveAt(i);
				}
			}

			for (int i = 0; i < this.table.Rows.Count; i++) {
				DataRow dr = this.table.Rows[i];
				bool b = true;
				if (dr[ki] != null && dr[ki].ToString() != "") {
					string s = dr[ki].ToString();
					PartnerGridCell cell = new PartnerGridCell();
					cell.Value = s;
					cell.RowIndex = i;
					cell.ColumnName = this.table.Columns[ki].ColumnName;
					s = ConvertToNarrow(cell, et);

					if (et.GetLength(s) > this.fields[ki].fieldSize) {
						b = false;
						bRet = false;
					}
					// Each key is tested for length, then digits, then duplicates, and the first
					// failure stops the later tests for that row.
					if (b && Regex.IsMatch(s, "[^\\d]+")) {
						b = false;
						bRet = false;
					}

					if (b) {
						if (badIndex.Contains(i)) {
							b = false;
							bRet = false;
						}
					}
				}
			}

			return bRet;
		}

		/// <summary>
		/// Tax keys must be unique as text, parse as float, and have at most one digit after the
		/// point: "1.5" and "1." pass and "1.25" fails. Uniqueness is by text, so "1" and "1.0" are
		/// both accepted.
		/// </summary>
		private bool CheckTaxKey() {
			int ki = this.header.keyFieldIndex - 1;
			if (ki < 0 || ki >= this.fields.Count) {
				return false;
			}
			List<string> lst = new List<string>();
			for (int i = 0; i < table.Rows.Count; i++) {
				DataRow dr = table.Rows[i];
				string k = dr[ki] == null ? "" : dr[ki].ToString();
				if (k == "") {
					continue;
				}
				if (lst.Contains(k)) {
					return false;
				}
				float f;
				if (!float.TryParse(k, out f)) {
					return false;
				}
				int index = k.IndexOf('.');
				if (index >= 0) {
					if (index < k.Length - 2) {
						return false;
					}
				}
				lst.Add(k);
			}
			return true;
		}

		/// <summary>
		/// Matches the field caption, then sorts by that field's column position. It returns false
		/// only when no caption matches.
		/// </summary>
		public bool Sort(string fieldName, bool asc) {
			bool bRet = false;
			int index = -1;
			for (int i = 0; i < this.fields.Count; i++) {
				neoXTableField tf = this.fields[i];
				if (tf.caption == fieldName) {
					index = i;
					break;
				}
			}
			if (index < 0) {
				return false;
			}
			bRet = Sort(index, asc);
			return bRet;
		}

		/// <summary>
		/// Turns MainSetting.isPresetSortNumber on for this sort and puts the old value back
		/// afterwards. rowHeights is indexed by row here, so it needs at least as many entries as
		/// the table has rows. The heights go into the preset, and whatever the preset holds per
		/// row afterwards is read back. The table is replaced by a copy of the sorted data.
		/// </summary>
		public bool Sort(int columnIndex, bool asc) {
			string columnName = this.table.Columns[columnIndex].ColumnName;

			//コードのプレゼットソートモードを初期化
			bool presetMode = MainSetting.isPresetSortNumber;
			MainSetting.isPresetSortNumber = true;

			//プレゼットクラスを初期化
			Preset preset = new Preset();
			preset.data = this.table;
			for (int i = 0; i < this.table.Rows.Count; i++) {
				preset.table_rowHeights[i] = this.rowHeights[i];
			}

			//ソート
			preset.Simple_Sort(columnName, asc, false, false);
			for (int i = 0; i < this.table.Rows.Count; i++) {
				this.rowHeights[i] = preset.table_rowHeights[i];
			}
			this.table = preset.data.Copy();

			//デフォルトのコードプレゼットモードを元に戻す
			MainSetting.isPresetSortNumber = presetMode;
			return true;
		}


		/// <summary>
		/// Returns the column names of Image-type fields, found by matching position.
		/// </summary>
		public List<string> GetImageColumn() {
			List<string> lst = new List<string>();
			for (int ci = 0; ci < this.fields.Count; ci++) {
				if (fields[ci].type == TableFieldType.Image) {
					lst.Add(this.table.Columns[ci].ColumnName);
				}
			}
			return lst;
		}

		/// <summary>
		/// 画像・印鑑カラムは文字に変換、その他のカラムはそのまま出力
		/// </summary>
		/// <returns></returns>
		public DataTable GetOutputDataTable(List<string> imgList) {
			// The changes are committed and the table is copied, so the live table's values stay
			// as they are. In the listed columns, a cell whose text is a key of the image
			// dictionary gets the dictionary value; all other cells are copied as they are.
			table.AcceptChanges();
			DataTable dt = table.Copy();
			var dic = owner.owner.imageManager.GetImageNo_Caption();
			foreach (DataRow dr in dt.Rows) {
				foreach (DataColumn dc in dt.Columns) {
					if (imgList.Contains(dc.ColumnName) && dr[dc] != null && dic.ContainsKey(dr[dc].ToString())) {
						dr[dc] = dic[dr[dc].ToString()];
					}
				}
			}
			return dt;
		}

		/// <summary>
		/// Each name in columnsName is looked up in the table; a name that isn't there falls back
		/// to the column at the same position. Every value is quoted, quotes are doubled, line
		/// breaks become LF inside cells, and records end with CRLF. The whole text is encoded with
		/// et once and overwrites the file.
		/// </summary>
		public void WriteCsvFile(string fileName, List<string> columnsName, EncodeTransfer et, bool isWriteColumnHeader = false) {


			DataTable table = this.table;
			FileInfo fi = new FileInfo(fileName);
			List<string> cols = columnsName;

			using (FileStream sw = new FileStream(fi.FullName, FileMode.Create, FileAccess.Write)) {

				int lastIndex = -1;
				StringBuilder sb = new StringBuilder();

				if (isWriteColumnHeader) {
					for (int i = 0; i < cols.Count; i++) {
						if (i < cols.Count - 1) {
							sb.Append(string.Format("\"{0}\",", cols[i]));
						} else {
							sb.Append(string.Format("\"{0}\"\r\n", cols[i]));
						}
					}
				}

				for (int ri = 0; ri < table.Rows.Count; ri++) {
					DataRow dr = table.Rows[ri];
					if (IsRowEmptyEx(ri)) {
						continue;
					}

					//空白行を補完
					if (ri != lastIndex + 1) {
						for (int k = lastIndex + 1; k < ri; k++) {
							for (int ci = 0; ci < cols.Count; ci++) {
								string s = cols[ci];
								string d = "";
								if (table.Columns.Contains(s)) {
									d = table.Rows[k][s].ToString();
								} else {
									d = table.Rows[k][ci].ToString();
								}
								sb.Append("\"");
								d = d.Replace("\"", "\"\"");
								d = d.Replace("\r\n", "\n");
								d = d.Replace("\r", "\n");

								sb.Append(d);
								sb.Append("\",");
							}
							// Drops the comma after the row's last cell.
							if (sb.Length > 1) {
								sb.Remove(sb.Length - 1, 1);
							}
							sb.Append("\r\n");
						}
					}

					for (int ci = 0; ci < cols.Count; ci++) {
						string s = cols[ci];
						string d = "";
						if (table.Columns.Contains(s)) {
							d = table.Rows[ri][s].ToString();
						} else {
							d = table.Rows[ri][ci].ToString();
						}
						sb.Append("\"");
						d = d.Replace("\"", "\"\"");
						d = d.Replace("\r\n", "\n");
						d = d.Replace("\r", "\n");

						sb.Append(d);
						sb.Append("\",");
					}
					if (sb.Length > 1) {
						sb.Remove(sb.Length - 1, 1);
					}
					sb.Append("\r\n");

					lastIndex = ri;
				}

				string str = sb.ToString();
				byte[] bs = et.GetBytes(str);
				sw.Write(bs, 0, bs.Length);
			}
		}

		/// <summary>
		/// An index out of range is ignored; rowHeights is not changed here.
		/// </summary>
		public void RemoveRow(int pos) {
			if (pos < 0 || pos >= table.Rows.Count) {
				return;
			}
			table.Rows.RemoveAt(pos);
		}

		/// <summary>
		/// pos may equal the row count, which appends. Each new row goes in at the same pos, so the
		/// new rows end up next to each other. Insertion stops once the table holds 30000 rows.
		/// </summary>
		public void InsertRow(int pos, int count) {
			if (count <= 0 || pos < 0 || pos > table.Rows.Count) {
				return;
			}

			for (int i = 0; i < count; i++) {
				if (table.Rows.Count >= 30000) {
					return;
				}
				DataRow dr = table.NewRow();
				table.Rows.InsertAt(dr, pos);
			}
		}

		/// <summary>
		/// In code tables the key column can't be deleted. fieldCount is a byte, so it follows the
		/// field count only while that fits.
		/// </summary>
		public void DeleteField(int fieldNo) {
			if (!ContainsField(fieldNo)) {
				return;
			}
			if (IsCodeTable()) {
				if (fieldNo == this.header.keyFieldIndex - 1) {
					return; //キーフィールドは削除不可
				}
			}

			this.fields.RemoveAt(fieldNo);
			this.table.Columns.RemoveAt(fieldNo);
			this.header.fieldCount = (byte)this.fields.Count;
		}

		public void NewField() {
			neoXTableField ntf = new neoXTableField();
			ntf.caption = GetFieldCaption();
			ntf.fieldSize = 60;
			AddField(ntf);
		}

		/// <summary>
		/// Returns the lowest numbered caption not in use. With captions prefix1 and prefix3, it
		/// returns prefix2.
		/// </summary>
		private string GetFieldCaption() {
			for (int i = 0; i <= fields.Count; i++) {
				bool be = false;
				string s = PartnerRes.TableFieldDefCaption + (i + 1).ToString();
				foreach (neoXTableField nf in fields) {
					if (nf.caption == s) {
						be = true;
						break;
					}
				}
				if (!be) {
					return s;
				}
			}
			return PartnerRes.TableFieldDefCaption + (this.fields.Count + 2).ToString();
		}

		/// <summary>
		/// A field whose caption already exists is ignored. The column gets only a Caption showing
		/// the size, such as "Name(60B)"; its ColumnName is the collection's default.
		/// </summary>
		public void AddField(neoXTableField tf) {
			foreach (neoXTableField f in fields) {
				if (tf.caption == f.caption) {
					return;
				}
			}

			this.fields.Add(tf);

			DataColumn dc = new DataColumn();
			dc.Caption = tf.caption + "(" + tf.fieldSize.ToString() + "B)";
			this.table.Columns.Add(dc);
			this.header.fieldCount = (byte)this.fields.Count;
		}

		/// <summary>
		/// Counts only rows with a key, so padding rows don't push the total over 30000.
		/// </summary>
		internal bool CheckRowCount() {
			if (GetRecCount() > 30000) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Requires keyFieldIndex between 1 and the column count.
		/// </summary>
		public int GetRecCount() {
			int count = 0;
			foreach (DataRow dr in this.table.Rows) {
				if (dr[this.header.keyFieldIndex - 1] != null && dr[this.header.keyFieldIndex - 1].ToString() != "") {
					count++;
				}
			}
			return count;
		}

		/// <summary>
		/// Pads the table to 200 rows; a table that already has 200 or more rows is left as it is.
		/// </summary>
		public void InitEmptyRow() {
			for (int ri = this.table.Rows.Count; ri < 200; ri++) {
				DataRow dr = this.table.NewRow();
				this.table.Rows.Add(dr);
			}
		}

		/// <summary>
		/// Only Image-type fields are searched, not Mark fields. Cells that are empty or not an int
		/// are ignored.
		/// </summary>
		public bool IsUseImage(int id) {
			//画像が使用中かチェックする
			for (int fi = 0; fi < fields.Count; fi++) {
				neoXTableField tf = fields[fi];
				if (tf.type == TableFieldType.Image) {
					foreach (DataRow dr in this.table.Rows) {
						object obj = dr[fi];
						if (obj == null) {
							//IGNORE
						} else {
							string s = obj.ToString();
							if (string.IsNullOrEmpty(s)) {
								continue;
							}
							int did;
							if (!int.TryParse(s, out did)) {
								continue;
							}
							if (did == id) {
								return true;
							}
						}
					}
				}
			}
			return false;
		}

		public void ReplaceImageId(int oldId, int newId) {
			//画像の変更をリンクする
			for (int fi = 0; fi < fields.Count; fi++) {
				neoXTableField tf = fields[fi];
				if (tf.type == TableFieldType.Image) {
					foreach (DataRow dr in this.table.Rows) {
						object obj = dr[fi];
						if (obj == null) {
							//IGNORE
						} else {
							string s = obj.ToString();
							if (string.IsNullOrEmpty(s)) {
								continue;
							}
							int did;
							if (!int.TryParse(s, out did)) {
								continue;
							}
							if (did == oldId) {
								// A newId of zero or below clears the cell instead of writing an
								// id.
								dr[fi] = newId > 0 ? newId.ToString() : "";
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Compares the table caption, the field count, and each field's caption, type and size in
		/// order; rows are not compared.
		/// </summary>
		public bool ImportUseExistEnable(Table t) {
			if (this.header.caption != t.header.caption) {
				return false;
			}
			if (this.fields.Count != t.fields.Count) {
				return false;
			}

			for (int fi = 0; fi < this.fields.Count; fi++) {
				neoXTableField f1 = this.fields[fi];
				neoXTableField f2 = t.fields[fi];
				if (f1.caption != f2.caption) {
					return false;
				}
				if (f1.type != f2.type) {
					return false;
				}
				if (f1.fieldSize != f2.fieldSize) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// newId is cast to short for the link numbers.
		/// </summary>
		public void ReplaceTalbeId(int oldId, int newId = 0) {
			if (this.header.id == oldId) {
				this.header.id = newId;
			}
			foreach (neoXTableField f in this.fields) {
				if (f.linkTableNo == oldId) {
					f.linkTableNo = (short)newId;
				}
			}
		}

		public bool IsUseTable(int id) {
			// A table is not counted as using itself, even when one of its fields links to its own
			// id.
			if (header.id == id) {
				return false;
			}
			foreach (neoXTableField f in fields) {
				if (f.linkTableNo == id) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// File layout: the 128-byte block with the flag, the version and the image count, then one
		/// UndoWrite record, then each image. A null list writes zero images.
		/// </summary>
		public void WriteToFile(string file, List<PartnerImage> imgs, EncodeTransfer et) {
			if (imgs == null) {
				imgs = new List<PartnerImage>();
			}
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
			PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer(tableFileHeaderSize);
			pb1.WriteString(tableFileFlag, et);
			pb1.WriteString(tableFileVer, et);
			pb1.WriteInt(imgs.Count);
			pb.WritePartnerBuffer(pb1);
			pb1.Dispose();

			WriteTempData(pb, et);
			imgs.ForEach(delegate (PartnerImage img) {
				img.img.Write(pb, et);
			});

			pb.SaveToFile(file);
			pb.Dispose();

		}

		public void ReadFromFile(string file, out List<PartnerImage> imgs, out List<PartnerImage> marks, EncodeTransfer et) {
			imgs = new List<PartnerImage>();
			marks = new List<PartnerImage>();
			PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(file);
			string s = pb.ReadString(et);
			if (s == tableFileFlag) {
				// Both readers start from the beginning of the file and read the flag again, so
				// the position is rewound.
				pb.Position = 0;
				ReadTableFile(pb, imgs, marks, et);
			} else if (s == tableFileFlag7) {
				pb.Position = 0;
				ReadNeo7TableFile(pb, imgs, marks, et);
			} else {
				throw new Exception(MessageRes.FileOpenError);
			}
		}
		/// <summary>
		/// Images are sorted into the two output lists by IsImage and IsMark.
		/// </summary>
		void ReadTableFile(PartnerBuffer read, List<PartnerImage> imgsO, List<PartnerImage> marksO, EncodeTransfer et) {

			if (imgsO == null) return;
			if (marksO == null) return;


			List<PartnerImage> imgs = new List<PartnerImage>();

			PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer(read, tableFileHeaderSize);
			string flag = pb1.ReadString(et);
			string ver = pb1.ReadString(et);
			int imgCount = pb1.ReadInt();
			pb1.Dispose();

			ReadTempData(read, et);
			for (int i = 0; i < imgCount; i++) {
				PartnerImage img = new PartnerImage();
				img.img.Read(read, et);
				imgs.Add(img);
			}

			imgs.ForEach(delegate (PartnerImage img) {
				if (img.IsImage()) {
					imgsO.Add(img);
				}
				if (img.IsMark()) {
					marksO.Add(img);
				}
			});
		}
		/// <summary>
		/// The old format has its flag and version strings with no fixed block. It is read big
		/// endian and converted through neoXTable.FromNeo7Table and FromNeoXTable. Header id 65535
		/// then sets the store type, and 65534 the tax type.
		/// </summary>
		void ReadNeo7TableFile(PartnerBuffer read, List<PartnerImage> imgsO, List<PartnerImage> marksO, EncodeTransfer et) {

			if (imgsO == null) return;
			if (marksO == null) return;

			string flag = read.ReadString(et);
			string ver = read.ReadString(et);

			VarToByte.DataEndian = DataEndian.BigEndian;
			neo7Table neo7table = new neo7Table();
			neo7table.Read(read, et);
			VarToByte.DataEndian = DataEndian.LittleEndian;

			neoXTable table = new neoXTable();
			table.FromNeo7Table(neo7table);
			table.header.isTempTable = false;
			FromNeoXTable(table, et);
			if (neo7table.header.id == 65535) {
				this.header.type = NeoXTableType.Store;
			}
			if (neo7table.header.id == 65534) {
				this.header.type = NeoXTableType.Tax;
			}

			//印鑑テーブル取得
			VarToByte.DataEndian = DataEndian.BigEndian;
			// A count comes first, then that many marks; the images follow in the same shape.
			int mkc = read.ReadInt();
			for (int i = 0; i < mkc; i++) {
				neo7Image neo7img = new neo7Image();
				neo7img.Read(read, et);
				neoXImage img = new neoXImage();
				img.FromNeo7Image(neo7img);
				PartnerImage mk = new PartnerImage();
				mk.img = img;
				marksO.Add(mk);
			}

			//画像テーブル
			int ic = read.ReadInt();
			for (int i = 0; i < ic; i++) {
				neo7Image neo7img = new neo7Image();
				neo7img.Read(read, et);
				neoXImage img = new neoXImage();
				img.FromNeo7Image(neo7img);
				PartnerImage im = new PartnerImage();
				im.img = img;
				imgsO.Add(im);
			}

			VarToByte.DataEndian = DataEndian.LittleEndian;

		}

		public bool IsVoiceTable() {
			return this.header.type == NeoXTableType.Voice;
		}
	}

	/// <summary>
	/// Lets BinaryFormatter build only the types that a DataTable saved with SerializationFormat.Binary holds (the
	/// tables, templates and undo data keep their rows so), so bytes from a file cannot make it build any other type.
	/// The assembly version is not compared, so tables written under another framework version still read.
	/// </summary>
	internal sealed class DataTableBinder : SerializationBinder {
		/// <summary>
		/// GetType may return null, so BindToType skips null entries.
		/// </summary>
		private static readonly Type[] allowedTypes = {
			typeof(DataTable), typeof(SerializationFormat), typeof(MappingType), typeof(DataSetDateTime), typeof(PropertyCollection),
			typeof(Version), typeof(System.Collections.ArrayList), typeof(System.Collections.BitArray), typeof(System.Collections.Hashtable),
			// Column types and DBNull default values are written as this holder.
			typeof(DBNull).Assembly.GetType("System.UnitySerializationHolder")
		};

		/// <summary>
		/// Compares the simple assembly name and the full type name. Any other type throws
		/// SerializationException, which comes out of Deserialize in FromNeoXTable and UndoRead.
		/// </summary>
		public override Type BindToType(string assemblyName, string typeName) {
			string assembly = new System.Reflection.AssemblyName(assemblyName).Name;
			foreach (Type t in allowedTypes) {
				if (t != null && t.FullName == typeName && t.Assembly.GetName().Name == assembly) {
					return t;
				}
			}
			throw new SerializationException("Type not allowed in a table: " + typeName);
		}
	}
}
