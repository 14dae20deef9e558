/*
 * Holds the preset table of one layout: a DataTable in which every row carries a unique long in
 * Preset_Row_Flag, plus dictionaries keyed by that flag for row extensions, cell error marks,
 * same-input marks and preset row heights. FromNeoXPreset builds the table from fixed-size binary
 * records or from temp-file XML, and ToNeoXPreset writes it back out in the same formats.
 * UndoWrite/UndoRead and WriteTail/ReadTail save and restore the table, its extensions and the
 * grid sizes, splitting large parts into chunks that run on parallel tasks and are put back
 * together by tag. Row edits, sorting, validation and group filtering either replace data or
 * change it in place, and each of them must keep every row's flag matched to an entry in
 * rowExtsDic. Many lookups, such as rowExtsDic[GetRowFlagFromRowIndex(i)], depend on that match.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;

namespace neoXPartner
{
    /// <summary>
    /// Covers IUndoWrite and IUndoData through UndoWrite/UndoRead and the
    /// WriteUndoBuffer/ReadUndoBuffer wrappers. Dispose only sets a flag: the table and
    /// dictionaries stay usable after it is called.
    /// </summary>
    public class Preset: IDisposable, IUndoWrite, IUndoData
    {
        #region 全般 -xx-2019.04.02-

        /// <summary>
        /// ASCII tag written into the first undoFlagSize bytes of each undo head by UndoWrite.
        /// ToNeoXPreset also uses it as the table name in temp-file XML. UndoRead reads the tag
        /// back, but it picks sections by their own numeric tags, not by this value.
        /// </summary>
        public const string undoFlag = "Preset"; //ヘッダフラグ
        public const int undoFlagSize = 32;
        /// <summary>
        /// Id of this preset's layout. It is resolved through owner.owner for layout lookups and is
        /// stored in the undo head, so UndoRead restores it along with the data.
        /// </summary>
        public int layoutid;
        /// <summary>
        /// UndoWrite and UndoRead both cut the head with this size, so the list of sections always
        /// starts at the same offset after the head.
        /// </summary>
        private const int undo_headSize = 64;
        /// <summary>
        /// Numbers the chunk-sort tasks. Each Sort and Simple_Sort call resets it to 0. The number
        /// only labels trace lines, because each task takes whichever chunk is first in sortList2.
        /// </summary>
        private static int sortFlag;
        //DataRowの追加で必要だから
        private static long rowFlag;

        /// <summary>
        /// Flag set that picks which undo sections are written. UndoWrite writes the values 1, 2
        /// and 4 as literal section tags and UndoRead compares against these members, so the
        /// literals and the members must stay equal. All sets every bit, so every section is
        /// included.
        /// </summary>
        [Flags]
        public enum PresetUndoEnum : uint
        {
            None = 0,
            Data = 1,
            RowExt = 2,
            Grid = 4,
            All = uint.MaxValue,
        }
        #endregion

        #region プロパティ -xx-2019.04.02-
        /// <summary>
        /// Copied by CopyTo. The partnerId property reads and writes its guid string.
        /// </summary>
        public PartnerGUId guid = new PartnerGUId();
        /// <summary>
        /// owner.owner is the PartnerData used to look up layouts, tables and images. InsertRows,
        /// AddRows, CheckItemData, CheckItemAllData, CheckPresetNo and the image methods follow
        /// this chain and need it set. InitRowCount also works when it is null.
        /// </summary>
        public PresetManager owner = null;
        public DataTable data;                            //プリセットのデータ部分
        /// <summary>
        /// Keyed by the row's Preset_Row_Flag value, not by row position. Rows can therefore be
        /// inserted, sorted or filtered and still find their extension, as long as their flag
        /// travels with them.
        /// </summary>
        public Dictionary<long, PresetRowExt> rowExtsDic;  //プリセットの拡張データ
        /// <summary>
        /// Written into both the undo head and the tail block, and restored from either one.
        /// </summary>
        public int curRowIndex;                            //カーソルの位置
        /// <summary>
        /// Keyed by column name. table_rowHeights below is keyed by row index, and
        /// preset_rowHeights by row flag.
        /// </summary>
        public Dictionary<string, int> columnWidths;      //タイトルの幅
        public Dictionary<int, int> table_rowHeights;     //table行の高さ
        public Dictionary<long, int> preset_rowHeights;   //preset行の高さ

        private bool isDisposed = false;
        /// <summary>
        /// Decides which sections UndoWrite emits and which parts MergeFrom copies from a source
        /// preset. UndoRead overwrites it with the value stored in the head, so a later UndoWrite
        /// emits the same sections.
        /// </summary>
        public PresetUndoEnum undoEnum = PresetUndoEnum.All;
        #endregion

        #region コンストラクタ -xx-2019.04.02-
        /// <summary>
        /// Starts with only the two fixed columns. Preset_Row_Flag is typed long because code
        /// throughout casts it with (long); PresetNo keeps the default string type. Every
        /// collection is created here, so later methods can call Clear on them without null checks.
        /// </summary>
        public Preset()
        {
            //自身の値の初期化
            data = new DataTable("preset");
            DataColumn c0 = new System.Data.DataColumn();
            c0.ColumnName = "Preset_Row_Flag";
            c0.Caption = "Preset_Row_Flag";
            c0.DataType = typeof(long);
            this.data.Columns.Add(c0);
            DataColumn c1 = new System.Data.DataColumn();
            c1.ColumnName = "PresetNo";
            c1.Caption = PartnerRes.PresetNoColumnKey;
            this.data.Columns.Add(c1);

            this.rowExtsDic = new Dictionary<long, PresetRowExt>();
            this.errCellDics = new Dictionary<string, Dictionary<long, bool>>();
            this.sameCellDics = new Dictionary<string, Dictionary<long, bool>>();
            this.columnWidths = new Dictionary<string, int>();
            this.curRowIndex = 0;
            this.table_rowHeights = new Dictionary<int, int>();
            this.preset_rowHeights = new Dictionary<long, int>();

            this.presetNoList = new List<int>();

            // Sort state: columnIndex, asc and sortempty are set by each sort call and then read
            // by the chunk tasks, CompareRowEx and MergeList.
            mergeRowIndex = 0;
            this.sortList = new List<List<SortDataRow>>();
            this.sortList2 = new List<List<SortDataRow>>();
            columnIndex = 0;
            asc = true;
            this.sortempty = false;


            // A null backupPresetData means no group filter is currently shown; SetPresetGroupData
            // and IsUseGroup test this.
            backupPresetData = null;
            backupPresetExt = new Dictionary<long, PresetRowExt>();
            backupColumnWidths = new Dictionary<string, int>();
            backupRowHeights = new Dictionary<long, int>();
        }
        #endregion

        #region  インポート関数 -xx-2019.04.02-
        /// <summary>
        /// neoXデータから変換
        /// </summary>
        /// <param name="pst"></param>
        /// <param name="lyt"></param>
        public void FromNeoXPreset(neoXPreset pst, Layout lyt, EncodeTransfer et, bool isFromNeo7 = false, bool isTmpFile = false)
        {
            // Columns are ordered by the current child layout's input order, while each binary
            // record stores item fields in the layout's save order. The method needs both lists.
            ChildLayout ChdLay = lyt.GetCurrentChildLayout();
            //入力順で
            List<LayoutInputStruct> inputOrder = ChdLay.GetInputOrder();
            //保存順で
            List<LayoutInputStruct> ordered = lyt.GetSaveOrder();
            //ヘッダ
            neoXLayoutHeader hd = lyt.header;
            // Byte size of all item fields in one binary record; it goes into the record length
            // len below.
            int presetSize = hd.presetSize;
            //クリア
            if (this.data != null)
            {
                // The old table is disposed and replaced by a new one holding only the two fixed
                // columns. rowExtsDic is cleared only later, once column building is done.
                this.data.Dispose();
            }
            this.data = new DataTable();
            DataColumn c0 = new System.Data.DataColumn();
            c0.ColumnName = "Preset_Row_Flag";
            c0.Caption = "Preset_Row_Flag";
            c0.DataType = typeof(long);
            this.data.Columns.Add(c0);
            DataColumn c1 = new System.Data.DataColumn();
            c1.ColumnName = "PresetNo";
            c1.Caption = PartnerRes.PresetNoColumnKey;
            this.data.Columns.Add(c1);

            // The condition reduces to: disc, copy, beef or custom layout. For such a layout with
            // isFromNeo7 input, the method returns here. data then holds only the two fixed
            // columns and no rows, and rowExtsDic and presetNoList keep their old contents.
            if (!((!lyt.IsDiscLayout()) && (!lyt.IsCopyLayout()) && (!lyt.IsBeefLayout())) || lyt.IsCustomLayout())
            {
                if (isFromNeo7) return;
            }

            //列の構築
            List<DataColumn> remainingCols = new List<DataColumn>();
            // Every saved item first gets a column in save order. Those columns are then moved
            // into the table in input order, and items never found in the input order are appended
            // at the end. Example: save order A, B, C with input order C, A gives Preset_Row_Flag,
            // PresetNo, C, A, B.
            foreach (LayoutInputStruct bs in ordered)
            {
                c1 = new System.Data.DataColumn();
                c1.ColumnName = bs.id;
                c1.Caption = bs.caption;
                remainingCols.Add(c1);
            }
            foreach (LayoutInputStruct bs in inputOrder)
            {
                for (int i = 0; i < remainingCols.Count; i++)
                {
                    if (bs.id == remainingCols[i].ColumnName)
                    {
                        this.data.Columns.Add(remainingCols[i]);
                        // Removing the match and breaking adds each column at most once, even if
                        // an id appears twice in the input order.
                        remainingCols.RemoveAt(i);
                        break;
                    }
                }
            }
            remainingCols.ForEach(c =>
            {
                this.data.Columns.Add(c);
            });
            //pstバイナリの読み込み
            this.rowExtsDic.Clear();
            // Copies of the header's extension slot types and lengths. Every row's PresetRowExt
            // gets one entry per slot, in this order.
            List<byte> presetExtLength = new List<byte>();
            List<byte> presetExtType = new List<byte>();
            //①拡張データ列の有無と長さの入力
            for (int i = 0; i < lyt.header.presetExtType.Length; i++)
            {
                presetExtLength.Add(lyt.header.presetExtLength[i]);
                presetExtType.Add(lyt.header.presetExtType[i]);
            }
            //②拡張データを入力
            PartnerBuffer br = PartnerBuffer.MakeAPartnerBuffer(pst.preset);
            br.Position = 0;
            // Length of one fixed-size record: 4 for the preset number, presetSize for the item
            // fields, 4 more for a group short plus an unused short when the input is not
            // isFromNeo7, then every extension slot whose type is above zero. Example: presetSize
            // 100 and one slot of type 1 and length 20 give 128 normally and 124 for isFromNeo7
            // input.
            int len = 4 + presetSize + (isFromNeo7 ? 0 : 4);
            for (int i = 0; i < lyt.header.presetExtType.Length; i++)
            {
                if (0 < lyt.header.presetExtType[i])
                {
                    len += lyt.header.presetExtLength[i];
                }
            }
            // The endianness is a static setting that the buffer reads follow. isFromNeo7 input is
            // read big-endian, and the setting is put back to little-endian after reading.
            VarToByte.DataEndian = isFromNeo7 ? DataEndian.BigEndian : DataEndian.LittleEndian;
            // Temp files hold the whole table as XML instead of fixed records. The isFromNeo7 and
            // normal temp layouts differ in their framing and in whether they carry extension
            // data.
            if (isTmpFile)
            {
                
                if (isFromNeo7)
                {
                    // NEWデータの取得
                    string newTemp = br.ReadString(et);

                    // Only data whose leading string equals "NewTemp" is read. Any other value
                    // leaves the table with the rebuilt columns and no rows.
                    if (newTemp == "NewTemp")
                    {
                        // A uint length comes next, followed by that many bytes of XML table.
                        uint presetSize2 = br.ReadUint();
                        PartnerBuffer shori = PartnerBuffer.MakeAPartnerBuffer(br, presetSize2, false);

                        using (MemoryStream mem = shori.ReadMemoryStream())
                        {
                            data = new DataTable();
                            // ReadXml fills a fresh table from the XML, so the columns built above
                            // are dropped in favour of whatever schema the XML carries.
                            data.ReadXml(mem);

                            // XML without the flag column gets one inserted at ordinal 0, and
                            // every row gets a fresh flag. Without this, rowExtsDic could not be
                            // keyed and the casts to long further on would fail.
                            if (!data.Columns.Contains("Preset_Row_Flag"))
                            {
                                DataColumn c = new System.Data.DataColumn("Preset_Row_Flag");
                                c.DataType = typeof(long);
                                data.Columns.Add(c);
                                c.SetOrdinal(0);
                                foreach (DataRow r in data.Rows)
                                {
                                    r["Preset_Row_Flag"] = GetRowFlag();
                                }
                            }
                        }
                        shori.Dispose();

                        // This format carries no extension payload. Each row gets group 0 and one
                        // empty-string entry per header slot, so the slot count still matches the
                        // layout.
                        foreach (DataRow r in data.Rows)
                        {
                            PresetRowExt pre = new PresetRowExt();
                            pre.groupId = 0;

                            if (0 < presetExtType.Count)
                            {
                                for (int i = 0; i < presetExtType.Count; i++)
                                {
                                    PresetRowExt.PresetExt prext = new PresetRowExt.PresetExt();
                                    prext.type = presetExtType[i];
                                    prext.length = presetExtLength[i];
                                    prext.data = "";
                                    pre.extList.Add(prext);
                                }
                            }
                            rowExtsDic[(long)r["Preset_Row_Flag"]] = pre;
                        }
                    }
                }
                else
                {
                    // Normal temp layout, as written by ToNeoXPreset: an int length and the XML
                    // table, then an int length and an extension block holding one record per row.
                    int presetSize2 = br.ReadInt();
                    PartnerBuffer shori = PartnerBuffer.MakeAPartnerBuffer(br, presetSize2, false);

                    using (MemoryStream mem = shori.ReadMemoryStream())
                    {
                        data = new DataTable();
                        data.ReadXml(mem);

                        if (!data.Columns.Contains("Preset_Row_Flag"))
                        {
                            DataColumn c = new System.Data.DataColumn("Preset_Row_Flag");
                            c.DataType = typeof(long);
                            data.Columns.Add(c);
                            c.SetOrdinal(0);
                            foreach (DataRow r in data.Rows)
                            {
                                r["Preset_Row_Flag"] = GetRowFlag();
                            }
                        }
                    }
                    shori.Dispose();

                    presetSize2 = br.ReadInt();
                    shori = PartnerBuffer.MakeAPartnerBuffer(br, presetSize2, false);

                    // Extension records are read in row order, so the i-th record belongs to the
                    // i-th XML row. Each record is a group short followed by one fixed-length
                    // string per header slot.
                    foreach (DataRow r in data.Rows)
                    {
                        PresetRowExt pre = new PresetRowExt();
                        pre.groupId = shori.ReadShort();
                        if (0 < presetExtType.Count)
                        {
                            for (int i = 0; i < presetExtType.Count; i++)
                            {
                                PresetRowExt.PresetExt prext = new PresetRowExt.PresetExt();
                                prext.type = presetExtType[i];
                                prext.length = presetExtLength[i];
                                prext.data = shori.ReadString(et, prext.length);
                                pre.extList.Add(prext);
                            }
                        }
                        rowExtsDic[(long)r["Preset_Row_Flag"]] = pre;
                    }
                    shori.Dispose();
                }
            }
            else
            {
                // Reads whole records while at least len bytes remain; a shorter tail is ignored.
                // Example: three 128-byte records followed by 40 stray bytes give three rows.
                while (!((br.Length - br.Position) < len))
                {
                    DataRow row = data.NewRow();
                    // UNDO用フラグ
                    long f = GetRowFlag();
                    // A flag is taken even for rows the isFromNeo7 index filter drops later, so
                    // flags in a table need not be contiguous.
                    row["Preset_Row_Flag"] = f;
                    // Each record is sliced off as its own buffer. Reads inside one record
                    // therefore cannot run into the next, and br moves exactly len bytes each
                    // time.
                    PartnerBuffer shori = br.ReadPartnerBuffer(len, false);
                    int presetNo = shori.ReadInt();
                    short groupId = 0;
                    if (!isFromNeo7)
                    {
                        groupId = shori.ReadShort();
                        // Moves past the second short of the 4-byte group field, which holds no
                        // data.
                        shori.ReadShort();
                    }
                    row["PresetNo"] = presetNo;

                    for (int i = 0; i < ordered.Count; i++)
                    {
                        string value = shori.ReadString(et, ordered[i].dataLen);
                        // Stored text ends lines with a bare CR and the table uses CRLF.
                        // ToNeoXPreset turns them back on export.
                        row[ordered[i].id] = value.Replace("\r", "\r\n");
                    }
                    PresetRowExt pre = new PresetRowExt();
                    pre.groupId = groupId;

                    if (0 < presetExtType.Count)
                    {
                        for (int i = 0; i < presetExtType.Count; i++)
                        {
                            PresetRowExt.PresetExt prext = new PresetRowExt.PresetExt();
                            prext.type = presetExtType[i];
                            prext.length = presetExtLength[i];
                            // A zero-length slot reads nothing and gets an empty string, so its
                            // entry still exists in extList.
                            if (0 < prext.length)
                            {
                                prext.data = shori.ReadString(et, prext.length);
                            }
                            else
                            {
                                prext.data = "";
                            }
                            pre.extList.Add(prext);
                        }
                    }
                    shori.Dispose();
                    // For isFromNeo7 input, a row is kept only if the PresetNo index lists its
                    // preset number under this layout's header id; its group id is then taken from
                    // that index. A number missing from the index, or listed under another layout,
                    // makes continue drop the row.
                    if (isFromNeo7)
                    {
                        bool b = false;
                        foreach (neo7PresetIndex idx in pst.neo7AddData.indexManager.presetIndexs)
                        {
                            if (idx.type == neo7PresetIndexType.PresetNo)
                            {
                                if (!idx.presetIndexs.ContainsKey((uint)presetNo))
                                {
                                    b = true;
                                    break;
                                }
                                else
                                {
                                    if (idx.presetIndexs[(uint)presetNo].layoutNo != hd.id)
                                    {
                                        b = true;
                                        break;
                                    }
                                    else
                                    {
                                        pre.groupId = (short)idx.presetIndexs[(uint)presetNo].groupId;
                                    }
                                }
                            }
                        }
                        if (b) continue;
                    }
                    // The extension goes into rowExtsDic under the row's flag just before the row
                    // is added, so every added row has one.
                    this.rowExtsDic[f] = pre;
                    data.Rows.Add(row);
                }
            }
            VarToByte.DataEndian = DataEndian.LittleEndian;

            br.Dispose();

            // Pads the table to 200 rows for a layout where IsNoneLayout is true, and to at least
            // one row otherwise. Padding rows get layout default extensions when the owner chain
            // finds the layout.
            InitRowCount(lyt.IsNoneLayout() ? 200 : 1);
            // Rebuilds the sorted presetNoList from the new rows, for GetPresetNoUsedCount.
            SetPresetNoList();
        }
        #endregion

        #region エクスポート関数 -xx-2019.04.02-
        /// <summary>
        /// neoXデータへ変換
        /// </summary>
        /// <param name="lyt"></param>
        /// <returns></returns>
        public neoXPreset ToNeoXPreset(Layout lyt, EncodeTransfer et, bool isTmpFile = false)
        {
            neoXPreset preset = new neoXPreset();
            List<LayoutInputStruct> ordered = lyt.GetSaveOrder();
            //ヘッダ
            neoXLayoutHeader hd = lyt.header;
            int presetSize = hd.presetSize;
            //pstバイナリの作成
            preset.layoutId = hd.id;
            // The temp format keeps every row, empty ones included, together with the full XML
            // schema. The binary format below keeps only rows whose PresetNo parses as an int.
            if (isTmpFile)
            {
                PartnerBuffer readTemp = PartnerBuffer.MakeAPartnerBuffer();

                PartnerBuffer shori = PartnerBuffer.MakeAPartnerBuffer();
                using (MemoryStream mem = new MemoryStream())
                {
                    // WriteSchema stores column types with the rows, so ReadXml on import restores
                    // Preset_Row_Flag as long.
                    data.TableName = undoFlag;
                    data.WriteXml(mem, System.Data.XmlWriteMode.WriteSchema);
                    shori.WriteMemoryStream(mem);
                }
                // Layout: an int length and the XML, then an int length and the extension block.
                // FromNeoXPreset's normal temp branch reads the parts in this order.
                readTemp.WriteInt((int)shori.Length);
                readTemp.WritePartnerBuffer(shori);
                shori.Dispose();

                shori = PartnerBuffer.MakeAPartnerBuffer();
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    // The Dictionary indexer throws KeyNotFoundException if a row's flag has no
                    // entry, so every row needs an extension before export.
                    PresetRowExt pre = rowExtsDic[GetRowFlagFromRowIndex(i)];
                    PartnerBuffer pre_pb = PartnerBuffer.MakeAPartnerBuffer();
                    pre_pb.WriteShort(pre.groupId);
                    int count = 0;
                    // Only slots whose type is above zero are written, each padded or cut to the
                    // header's length for that slot.
                    for (int j = 0; j < hd.presetExtType.Length; j++)
                    {
                        if (0 < hd.presetExtType[j])
                        {
                            // 領域
                            int length = hd.presetExtLength[j];
                            string shoriData = pre.GetData(hd.presetExtType[j]);
                            pre_pb.WriteString(shoriData, et, length);
                            count++;
                        }
                    }
                    shori.WritePartnerBuffer(pre_pb);
                    pre_pb.Dispose();
                }
                readTemp.WriteInt((int)shori.Length);
                readTemp.WritePartnerBuffer(shori);
                shori.Dispose();

                readTemp.Position = 0;
                preset.preset = readTemp.ReadByteArrayToTail();
                readTemp.Dispose();
            }
            else
            {
                PartnerBuffer b = PartnerBuffer.MakeAPartnerBuffer();
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    // Rows with a blank PresetNo are left out of the binary records.
                    if (IsRowEmpty(i))
                    {
                        continue;
                    }
                    DataRow row = data.Rows[i];
                    PresetRowExt pre = rowExtsDic[GetRowFlagFromRowIndex(i)];
                    PartnerBuffer shori = PartnerBuffer.MakeAPartnerBuffer();
                    int presetNo;
                    // The record buffer is filled only inside this branch, so a row whose PresetNo
                    // does not parse as an int writes nothing. Example: "12a" is skipped just like
                    // a blank row.
                    if (int.TryParse(row["PresetNo"].ToString(), out presetNo))
                    {
                        shori.WriteInt(presetNo);
                        shori.WriteShort(pre.groupId);
                        // Zero fills the unused short that FromNeoXPreset skips, keeping each
                        // record at the length the reader computes.
                        shori.WriteShort(0);

                        // Inside this loop the name data refers to the LayoutInputStruct, not to
                        // the table field.
                        foreach (LayoutInputStruct data in ordered)
                        {
                            string value = row[data.id] == null ? "" : row[data.id].ToString();
                            // Each value is written at its item's dataLen, in save order, matching
                            // the reader. CRLF goes back to a bare CR.
                            shori.WriteString(value.Replace("\r\n", "\r"), et, data.dataLen);
                        }
                        int count = 0;
                        // Writes only slots of type above zero, the same slots FromNeoXPreset adds
                        // to the record length.
                        for (int j = 0; j < hd.presetExtType.Length; j++)
                        {
                            if (0 < hd.presetExtType[j])
                            {
                                // 領域
                                int length = hd.presetExtLength[j];
                                string shoriData = pre.GetData(hd.presetExtType[j]);
                                shori.WriteString(shoriData, et, length);
                                count++;
                            }
                        }
                        b.WritePartnerBuffer(shori);
                    }
                    shori.Dispose();
                }
                b.Position = 0;
                preset.preset = b.ReadByteArrayToTail();
                b.Dispose();
            }
            return preset;
        }
        #endregion

        #region 各種テーブル操作 -xx-2019.04.02-
        /// <summary>
        /// その行が空行かどうか
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public bool IsRowEmpty(int i)
        {
            // An out-of-range index counts as empty instead of throwing.
            if (i < 0 || i >= data.Rows.Count)
                return true;
            DataRow row = data.Rows[i];
            if (data.Columns.Contains("PresetNo"))
            {
                if (row["PresetNo"] != null)
                {
                    // DBNull converts to "", so an unset PresetNo also counts as empty. Other
                    // columns are not looked at: a row with item data but no preset number is
                    // still empty here.
                    if (row["PresetNo"].ToString() != "")
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// データ件数を指定の件数にする
        /// </summary>
        /// <param name="rowCount"></param>
        /// <returns></returns>
        public void InitRowCount(int rowCount = 200)
        {
            // The layout is found only when owner and owner.owner are both set. Without it,
            // padding rows get a blank PresetRowExt instead of layout defaults.
            Layout lyt = null;
            if (this.owner != null)
            {
                if (this.owner.owner != null)
                {
                    PartnerData pd = this.owner.owner;
                    lyt = pd.GetLayout(layoutid);
                }
            }
            // Without the flag column, rows are still added but no extension is recorded for them.
            bool isContains = this.data.Columns.Contains("Preset_Row_Flag");
            // Only grows the table; a table already at or above rowCount stays as it is. Example:
            // 3 rows with rowCount 200 adds 197 rows.
            if (this.data.Rows.Count < rowCount)
            {
                int remainingRowCount = rowCount - this.data.Rows.Count;
                for (int i = 0; i < remainingRowCount; i++)
                {
                    DataRow row = this.data.NewRow();
                    PresetRowExt pre = new PresetRowExt();
                    if (lyt != null)
                    {
                        lyt.MakeAPresetRowExt(pre);
                    }
                    if (isContains)
                    {
                        long f = GetRowFlag();
                        row["Preset_Row_Flag"] = f;
                        this.rowExtsDic[f] = pre;
                    }
                    this.data.Rows.Add(row);
                }
            }
        }
        /// <summary>
        /// IDisposable
        /// </summary>
        public void Dispose()
        {
            // Only marks the instance; a second call does nothing.
            if (isDisposed) return;
            isDisposed = true;
        }
        public void AddColumn(string id, string caption)
        {
            DataColumn c1 = new System.Data.DataColumn();
            c1.ColumnName = id;
            c1.Caption = caption;
            // If a column with this name already exists it is kept unchanged, including its
            // caption.
            if (!this.data.Columns.Contains(id))
            {
                this.data.Columns.Add(c1);
            }
        }
        public void InsertColumn(int index, string id, string caption)
        {
            DataColumn c1 = new System.Data.DataColumn();
            c1.ColumnName = id;
            c1.Caption = caption;
            if (!this.data.Columns.Contains(id))
            {
                this.data.Columns.Add(c1);
                // SetOrdinal runs after Add because the column must belong to the table first.
                // Columns at or after index move one place right.
                c1.SetOrdinal(index);
            }
        }
        #endregion

        #region 各種テーブルコピー -xx-2019.04.02-
        public void MergeFrom(Preset pst)
        {
            // Copies only the parts flagged in the source's undoEnum; parts that are not flagged
            // keep this instance's current values.
            if ((pst.undoEnum & PresetUndoEnum.Data) != 0)
            {
                // AcceptChanges on the source first, so the copied rows are all in the Unchanged
                // state.
                pst.data.AcceptChanges();
                this.data = pst.data.Copy();

                this.errCellDics = new Dictionary<string, Dictionary<long, bool>>();
                // Error and same-cell marks are copied together with Data because they are keyed
                // by the flags of the rows copied here.
                pst.errCellDics.ToList().ForEach(edic =>
                {
                    this.errCellDics[edic.Key] = new Dictionary<long, bool>();
                    edic.Value.ToList().ForEach(ev =>
                    {
                        this.errCellDics[edic.Key][ev.Key] = ev.Value;
                    });
                });
                this.sameCellDics = new Dictionary<string, Dictionary<long, bool>>();
                pst.sameCellDics.ToList().ForEach(edic =>
                {
                    this.sameCellDics[edic.Key] = new Dictionary<long, bool>();
                    edic.Value.ToList().ForEach(ev =>
                    {
                        this.sameCellDics[edic.Key][ev.Key] = ev.Value;
                    });
                });
            }
            if ((pst.undoEnum & PresetUndoEnum.RowExt) != 0)
            {
                // Source entries are put in as they are, not through PresetRowExt.Copy as CopyTo
                // does.
                this.rowExtsDic.Clear();
                foreach (var kvp in pst.rowExtsDic)
                {
                    this.rowExtsDic[kvp.Key] = kvp.Value;
                }
            }
            if ((pst.undoEnum & PresetUndoEnum.Grid) != 0)
            {
                // Grid sizes are copied into new dictionaries, so later edits on either preset do
                // not show in the other.
                this.columnWidths = new Dictionary<string, int>();
                pst.columnWidths.ToList().ForEach(k =>
                {
                    this.columnWidths[k.Key] = k.Value;
                });
                this.table_rowHeights = new Dictionary<int, int>();
                pst.table_rowHeights.ToList().ForEach(k =>
                {
                    this.table_rowHeights[k.Key] = k.Value;
                });
                this.preset_rowHeights = new Dictionary<long, int>();
                pst.preset_rowHeights.ToList().ForEach(k =>
                {
                    this.preset_rowHeights[k.Key] = k.Value;
                });
            }
        }
        #endregion

        #region テンプレート書き込み -xx-2019.04.02-

        /// <summary>
        /// Writes an int total length, then the head and then one section per flag set in undoEnum.
        /// The head holds the ASCII tag, layoutid, undoEnum, curRowIndex and the section count.
        /// Sections are built on parallel tasks and appended in the order they finish. Each section
        /// begins with its uint tag (1 Data, 2 RowExt, 4 Grid), so UndoRead can handle them in any
        /// order.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            //データを積むestream
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            List<PartnerBuffer> pbList = new List<PartnerBuffer>();

            var head = PartnerBuffer.MakeAPartnerBuffer(undo_headSize);
            head.WriteAsciiString(undoFlag, undoFlagSize);
            head.WriteInt(layoutid);
            head.WriteUint((uint)this.undoEnum);

            head.WriteInt(this.curRowIndex);


            // One task per requested section. Each task fills its own buffer and adds it to pbList
            // under a lock, since List<T>.Add is not meant for concurrent callers.
            List<Task> taskList = new List<Task>();

            if ((undoEnum & PresetUndoEnum.Data) != 0)
            {
                //Data
                Task wd = Task.Run(() =>
                {
                    // PrintMessageLine's return value is used as the start time for the
                    // elapsed-seconds trace line written at the end.
                    var d1 = PartnerTrace.PrintMessageLine(" ------ Data start...", TraceType.AddOpertation, true);
                    PartnerBuffer pbd = PartnerBuffer.MakeAPartnerBuffer();
                    // The tag written first equals the PresetUndoEnum bit of this section.
                    pbd.WriteUint(1);
                    wD(pbd, et);
                    lock (pbList)
                    {
                        pbList.Add(pbd);
                    }
                    PartnerTrace.PrintMessageLine(" ------ Data: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.AddOpertation, true);
                });
                taskList.Add(wd);
            }
            if ((undoEnum & PresetUndoEnum.RowExt) != 0)
            {
                //RowExt
                Task wrext = Task.Run(() =>
                {
                    var d1 = PartnerTrace.PrintMessageLine(" ------ Ext start...", TraceType.AddOpertation, true);
                    PartnerBuffer pbext = PartnerBuffer.MakeAPartnerBuffer();
                    pbext.WriteUint(2);
                    wRowExt(pbext, et);
                    lock (pbList)
                    {
                        pbList.Add(pbext);
                    }
                    PartnerTrace.PrintMessageLine(" ------ Ext: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.AddOpertation, true);
                });
                taskList.Add(wrext);
            }
            if ((undoEnum & PresetUndoEnum.Grid) != 0)
            {
                //Grid
                Task wtail = Task.Run(() =>
                {
                    var d1 = PartnerTrace.PrintMessageLine(" ------ Grid start...", TraceType.AddOpertation, true);
                    PartnerBuffer pbtail = PartnerBuffer.MakeAPartnerBuffer();
                    pbtail.WriteUint(4);
                    wGrid(pbtail, et);
                    lock (pbList)
                    {
                        pbList.Add(pbtail);
                    }
                    PartnerTrace.PrintMessageLine(" ------ Grid: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.AddOpertation, true);
                });
                taskList.Add(wtail);
            }

            // All tasks must end before the section count goes into the head and the sections are
            // appended; the count is the number of buffers actually produced.
            taskList.ForEach(t => { t.Wait(); });

            //info部書き込み
            head.WriteInt(pbList.Count);
            pb.WritePartnerBuffer(head);
            head.Dispose();

            var d = PartnerTrace.PrintMessageLine(" ------ Merge start...", TraceType.AddOpertation, true);
            // Each section buffer is rewound, appended after the head and disposed.
            pbList.ForEach(p => { p.Position = 0; pb.WritePartnerBuffer(p); p.Dispose(); });

            //書き込み
            write.WriteInt((int)pb.Length);
            // The total length in front lets UndoRead cut exactly this preset's bytes out of a
            // larger buffer.
            write.WritePartnerBuffer(pb);
            pb.Dispose();

            PartnerTrace.PrintMessageLine(" ------ Merge: " + (DateTime.Now - d).TotalSeconds.ToString("0.###"), TraceType.AddOpertation, true);
        }

        #endregion

        #region テンプレート書き出し サブ -xx-2019.04.02-
        /// <summary>
        /// Data section: row count, chunk count, then each chunk as a length-prefixed
        /// BinaryFormatter image of up to 50000 rows, then the error-cell and same-cell marks, all
        /// prefixed with the total length. Chunks are taken from the end of the table, so chunk 0
        /// holds the last rows; rD undoes this when it rebuilds.
        /// </summary>
        private void wD(PartnerBuffer pbw, EncodeTransfer et)
        {
            // AcceptChanges first, so Clone and ImportRow work on committed rows only.
            this.data.AcceptChanges();
            PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer();
            pb1.WriteInt(this.data.Rows.Count);
            int dlen = 50000;
            int tlen = this.data.Rows.Count;
            int i = 0;

            Dictionary<int, PartnerBuffer> plist = new Dictionary<int, PartnerBuffer>();
            List<Task> tlst = new List<Task>();
            int tt = 0;
            while (0 < tlen)
            {
                // Example: 120000 rows give chunk 0 = rows 70000 to 119999, chunk 1 = rows 20000
                // to 69999 and chunk 2 = rows 0 to 19999.
                int d = Math.Min(dlen, tlen); tlen -= d;
                // Clone copies only the schema. Each chunk gets its own table, so the
                // serialization tasks share no table.
                var tb = this.data.Clone();
                int start = this.data.Rows.Count - i - d;
                i += d;
                while (0 < d--)
                {
                    tb.ImportRow(this.data.Rows[start]); start++;
                }
                // ttag is copied for each chunk, so every task captures its own number and not the
                // shared counter tt.
                int ttag = tt;
                tt++;
                Task t1 = Task.Run(() =>
                {
                    var d1 = PartnerTrace.PrintMessageLine($" --------- Data {ttag} start...", TraceType.AddOpertation, true);
                    PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

                    //write Data
                    using (MemoryStream mem = new MemoryStream())
                    {
                        BinaryFormatter bf = new BinaryFormatter();
                        // The Binary remoting format makes BinaryFormatter store the table in
                        // binary form instead of XML.
                        tb.RemotingFormat = SerializationFormat.Binary;
                        bf.Serialize(mem, tb);
                        pb.WriteInt((int)mem.Length);

                        mem.Position = 0;
                        pb.WriteMemoryStream(mem);
                    }
                    lock (plist)
                    {
                        // Results land in a dictionary by tag because the tasks finish in no fixed
                        // order.
                        plist[ttag] = pb;
                    }
                    tb.Dispose();
                    PartnerTrace.PrintMessageLine($" --------- Data {ttag}: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.AddOpertation, true);
                });
                tlst.Add(t1);
            }
            // After every task ends, chunks are written in tag order 0 to tt-1, so the file order
            // does not depend on finish order.
            tlst.ForEach(t => { t.Wait(); });
            pb1.WriteInt(plist.Count);
            for (i = 0; i < tt; i++)
            {
                var tp = plist[i];
                pb1.WriteInt((int)tp.Length);
                pb1.WritePartnerBuffer(tp);
            }

            //write infoエラーセル
            pb1.WriteInt(this.errCellDics.Count);
            // Marks are written as column key, entry count, then flag and bool pairs; rD reads
            // them back in the same order.
            foreach (var kvp in this.errCellDics)
            {
                pb1.WriteString(kvp.Key, et);
                pb1.WriteInt(kvp.Value.Count);
                foreach (var v in kvp.Value)
                {
                    pb1.WriteLong(v.Key);
                    pb1.WriteBool(v.Value);
                }
            }
            //write info同一入力警告セル
            pb1.WriteInt(this.sameCellDics.Count);
            // Same-input warning marks follow in the same layout as the error marks.
            foreach (var kvp in this.sameCellDics)
            {
                pb1.WriteString(kvp.Key, et);
                pb1.WriteInt(kvp.Value.Count);
                foreach (var v in kvp.Value)
                {
                    pb1.WriteLong(v.Key);
                    pb1.WriteBool(v.Value);
                }
            }

            //書き込み
            pbw.WriteInt((int)pb1.Length);
            // The length in front lets UndoRead slice exactly this section.
            pbw.WritePartnerBuffer(pb1);
            pb1.Dispose();
        }
        /// <summary>
        /// RowExt section: entry count, then every (flag, extension) pair with no lengths between
        /// chunks. Pairs are built in 50000-entry chunks on parallel tasks and appended in chunk
        /// order; the whole section is length-prefixed.
        /// </summary>
        private void wRowExt(PartnerBuffer pbw, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            pb.WriteInt(this.rowExtsDic.Count);

            int dlen = 50000;
            // A snapshot array fixes the enumeration order, so the chunks cover the entries
            // without overlap.
            KeyValuePair<long, PresetRowExt>[] tarr = this.rowExtsDic.ToArray();
            List<List<KeyValuePair<long, PresetRowExt>>> tlst = new List<List<KeyValuePair<long, PresetRowExt>>>();
            List<PartnerBuffer> pbList2 = new List<PartnerBuffer>();
            int i = 0;
            int tlen = tarr.Length;
            while (0 < tlen)
            {
                int d = Math.Min(tlen, dlen);
                // On the last chunk tlen drops to zero or below, which ends the loop.
                tlen -= dlen;
                KeyValuePair<long, PresetRowExt>[] arr = new KeyValuePair<long, PresetRowExt>[d];
                Array.Copy(tarr, i, arr, 0, d);
                List<KeyValuePair<long, PresetRowExt>> larr = new List<KeyValuePair<long, PresetRowExt>>(arr);
                tlst.Add(larr);
                i += d;
            }
            List<Task> tasklst = new List<Task>();
            int tt = 0;
            // tt is read and bumped on this thread inside ForEach, so tags follow the order of the
            // chunk lists.
            tlst.ForEach(lst =>
            {
                int ttag = tt;
                tt++;
                Task t = Task.Run(() =>
                {
                    var d1 = PartnerTrace.PrintMessageLine($" --------- Ext {ttag} start...", TraceType.AddOpertation, true);
                    var ppb = PartnerBuffer.MakeAPartnerBuffer();
                    // The tag stored on the buffer is used later to put the chunks back in order.
                    ppb.tag = ttag;
                    lst.ForEach(lr =>
                    {
                        ppb.WriteLong(lr.Key);
                        lr.Value.UndoWrite(ppb, et);
                    });
                    lock (pbList2)
                    {
                        pbList2.Add(ppb);
                    }
                    PartnerTrace.PrintMessageLine($" --------- Ext {ttag}: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.AddOpertation, true);
                });
                tasklst.Add(t);
            });
            foreach (var t in tasklst)
            {
                t.Wait();
            }
            // For each tag j, the finished buffers are scanned for the one carrying j, so the
            // chunks are written in their original order whatever order the tasks ended in.
            for (int j = 0; j < pbList2.Count; j++)
            {
                foreach (var ppb in pbList2)
                {
                    if ((int)ppb.tag == j)
                    {
                        ppb.Position = 0;
                        pb.WritePartnerBuffer(ppb);
                        ppb.Dispose();
                    }
                }
            }

            //書き込み
            pbw.WriteInt((int)pb.Length);
            pbw.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// Grid section: column widths by name, table row heights by index and preset row heights
        /// by row flag, each as a count followed by pairs; the whole is length-prefixed.
        /// </summary>
        private void wGrid(PartnerBuffer pbw, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

            //列の幅
            pb.WriteInt(this.columnWidths.Count);
            foreach (var kvp in this.columnWidths)
            {
                pb.WriteString(kvp.Key, et);
                pb.WriteInt(kvp.Value);
            }
            //行の高さ
            pb.WriteInt(this.table_rowHeights.Count);
            foreach (var kvp in this.table_rowHeights)
            {
                pb.WriteInt(kvp.Key);
                pb.WriteInt(kvp.Value);
            }
            //行の高さ
            pb.WriteInt(this.preset_rowHeights.Count);
            foreach (var kvp in this.preset_rowHeights)
            {
                pb.WriteLong(kvp.Key);
                pb.WriteInt(kvp.Value);
            }

            pbw.WriteInt((int)pb.Length);
            pbw.WritePartnerBuffer(pb);
            pb.Dispose();
        }
        #endregion

        #region テンプレート読み込み -xx-2019.04.02-
        /// <summary>
        /// Reverses UndoWrite: cuts out the length-prefixed block, reads the head, then for each
        /// section reads its uint tag and int size, slices it and parses it on its own task. The
        /// parsers write different fields (rD data and marks, rRowExt rowExtsDic, rGrid the sizes).
        /// All tasks end before the block is disposed.
        /// </summary>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            //入れ物
            int sLen = read.ReadInt();
            PartnerBuffer sb = PartnerBuffer.MakeAPartnerBuffer(read, sLen, false);

            //ヘッダ読み込み
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(sb, undo_headSize, false);
            // The tag is read to move past its field; the sections are told apart by their own
            // tags.
            string flag = head.ReadAsciiString(undoFlagSize);
            this.layoutid = head.ReadInt();
            // undoEnum takes the stored value, so it again describes the sections this snapshot
            // holds.
            this.undoEnum = (PresetUndoEnum)head.ReadUint();
            this.curRowIndex = head.ReadInt();
            // undo情報数
            int iNum = head.ReadInt();
            head.Dispose();

            List<Task> tasklst = new List<Task>();
            for (int i = 0; i < iNum; i++)
            {
                var en = (PresetUndoEnum)sb.ReadUint();
                int size = sb.ReadInt();
                // The slice is cut on this thread, which moves sb past the section before the next
                // tag is read. Each task therefore gets a separate buffer.
                PartnerBuffer sgb = PartnerBuffer.MakeAPartnerBuffer(sb, size, false);
                // A section whose tag matches none of the three members is read past and ignored.
                Task t = Task.Run(() =>
                {
                    if (en == PresetUndoEnum.Data)
                    {
                        var d1 = PartnerTrace.PrintMessageLine(" ------ Data start...", TraceType.Undo | TraceType.Redo, true);
                        rD(sgb, et);
                        PartnerTrace.PrintMessageLine(" ------ Data: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo, true);
                    }
                    if (en == PresetUndoEnum.RowExt)
                    {
                        var d1 = PartnerTrace.PrintMessageLine(" ------ Ext start...", TraceType.Undo | TraceType.Redo, true);
                        rRowExt(sgb, et);
                        PartnerTrace.PrintMessageLine(" ------ Ext: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo, true);
                    }
                    if (en == PresetUndoEnum.Grid)
                    {
                        var d1 = PartnerTrace.PrintMessageLine(" ------ Grid start...", TraceType.Undo | TraceType.Redo, true);
                        rGrid(sgb, et);
                        PartnerTrace.PrintMessageLine(" ------ Grid: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo, true);
                    }
                });
                tasklst.Add(t);
            }
            tasklst.ForEach(t => { t.Wait(); });

            sb.Dispose();
        }
        /// <summary>
        /// Reads the Data section written by wD. Chunk i in file order is stored under key
        /// tblt-i-1, so the chunk with the first rows gets key 0. After parallel deserialization
        /// the tables are joined from key 0 upward. Example: with 3 chunks, file chunk 2 (rows 0 to
        /// 19999) becomes key 0.
        /// </summary>
        private void rD(PartnerBuffer pbr, EncodeTransfer et)
        {
            // データ部分
            int dsize = pbr.ReadInt();
            // The first int read above is wD's row count and is not needed here; this one is the
            // chunk count.
            int tblt = pbr.ReadInt();
            Dictionary<int, PartnerBuffer> pbs = new Dictionary<int, PartnerBuffer>();
            for (int i = 0; i < tblt; i++)
            {
                int size = pbr.ReadInt();
                PartnerBuffer sr = PartnerBuffer.MakeAPartnerBuffer(pbr, size, false);
                pbs[tblt - i - 1] = sr;
            }

            Dictionary<int, DataTable> tblDic = new Dictionary<int, DataTable>();
            List<Task> tasklst = new List<Task>();
            foreach (var kvp in pbs)
            {
                // A copy of the loop variable for the task to capture.
                var r = kvp;
                var task = Task.Run(() =>
                {
                    var d1 = PartnerTrace.PrintMessageLine($" --------- Data {r.Key} start...", TraceType.Undo | TraceType.Redo, true);

                    var size = r.Value.ReadInt();

                    using (MemoryStream mem = r.Value.ReadMemoryStream(size, false))
                    {
                        //read Data
                        var tb = this.data.Clone();
                        BinaryFormatter bf = new BinaryFormatter();
                        // The binder maps type names found in the stream to types while
                        // Deserialize runs.
                        bf.Binder = new DataTableBinder();
                        tb.RemotingFormat = SerializationFormat.Binary;
                        tb = (DataTable)bf.Deserialize(mem);

                        lock (tblDic)
                        {
                            tblDic[r.Key] = tb;
                        }
                    }
                    PartnerTrace.PrintMessageLine($" --------- Data {r.Key}: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo, true);
                });

                tasklst.Add(task);
            }
            tasklst.ForEach(tt => { tt.Wait(); });
            // With no chunks the table becomes an empty clone of the current schema. Otherwise the
            // key-0 table is copied and the rest are imported row by row, in key order.
            this.data = tblDic.Count > 0 ? null : this.data.Clone();
            for (int i = 0; i < tblDic.Count; i++)
            {
                DataTable dt = tblDic[i];
                if (this.data == null)
                {
                    this.data = dt.Copy();
                }
                else
                {
                    foreach (DataRow r in dt.Rows)
                    {
                        this.data.ImportRow(r);
                    }
                }
            }

            //read エラー
            int errCol = pbr.ReadInt();
            // Marks are cleared and refilled from the stream in the order wD wrote them.
            this.errCellDics.Clear();
            for (int i = 0; i < errCol; i++)
            {
                string id = pbr.ReadString(et);
                this.errCellDics[id] = new Dictionary<long, bool>();
                int errRow = pbr.ReadInt();
                for (int j = 0; j < errRow; j++)
                {
                    long l = pbr.ReadLong();
                    bool value = pbr.ReadBool();
                    this.errCellDics[id][l] = value;
                }
            }
            //read
            errCol = pbr.ReadInt();
            this.sameCellDics.Clear();
            for (int i = 0; i < errCol; i++)
            {
                string id = pbr.ReadString(et);
                this.sameCellDics[id] = new Dictionary<long, bool>();
                int errRow = pbr.ReadInt();
                for (int j = 0; j < errRow; j++)
                {
                    long l = pbr.ReadLong();
                    bool value = pbr.ReadBool();
                    this.sameCellDics[id][l] = value;
                }
            }
        }
        /// <summary>
        /// Reads the RowExt section. wRowExt writes no chunk lengths, so each chunk's byte span is
        /// taken as the average entry size times the chunk's entry count. This slicing needs every
        /// entry to take the same number of bytes. Chunks are parsed in parallel and merged in tag
        /// order.
        /// </summary>
        private void rRowExt(PartnerBuffer pbr, EncodeTransfer et)
        {
            this.rowExtsDic.Clear();

            int trct = pbr.ReadInt();
            // A zero count leaves rowExtsDic empty.
            if (trct <= 0)
            {
                return;
            }
            int dlen = 50000;
            //線形化
            Dictionary<int, List<KeyValuePair<long, PresetRowExt>>> rlist = new Dictionary<int, List<KeyValuePair<long, PresetRowExt>>>();
            List<Task> tasklst = new List<Task>();

            // Subtracts the 4-byte count already read and divides the rest evenly. Example: 3
            // entries in 4 + 180 bytes give rowLen 60.
            long rowLen = (pbr.Length - 4) / trct;
            int tt = 0;
            while (0 < trct)
            {
                int dt = Math.Min(dlen, trct);
                // trct drops by the chunk size; at zero or below the loop ends.
                trct -= dlen;
                int d = (int)(rowLen * dt);
                // The slice is cut on this thread, so the slices follow one another in pbr.
                PartnerBuffer pbq = PartnerBuffer.MakeAPartnerBuffer(pbr, d, false);
                int ttg = tt;
                Task t = Task.Run(() =>
                {
                    var d1 = PartnerTrace.PrintMessageLine($" --------- Ext {ttg} start...", TraceType.Undo | TraceType.Redo, true);
                    List<KeyValuePair<long, PresetRowExt>> lst = new List<KeyValuePair<long, PresetRowExt>>();
                    // The chunk's list is registered under its tag before it is filled; the lock
                    // guards the shared dictionary.
                    lock (rlist)
                    {
                        rlist[ttg] = lst;
                    }
                    for (int i = 0; i < dt; i++)
                    {
                        long l = pbq.ReadLong();
                        PresetRowExt prext = new PresetRowExt();
                        prext.UndoRead(pbq, et);
                        lst.Add(new KeyValuePair<long, PresetRowExt>(l, prext));
                    }
                    PartnerTrace.PrintMessageLine($" --------- Ext {ttg}: " + (DateTime.Now - d1).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo, true);
                });
                tt++;
                tasklst.Add(t);
            }
            tasklst.ForEach(t => { t.Wait(); });

            // Merging runs in tag order, so if a flag appears twice, the later chunk's entry wins.
            for (int i = 0; i < tt; i++)
            {
                foreach (var kvp in rlist)
                {
                    if (kvp.Key == i)
                    {
                        foreach (var v in kvp.Value)
                        {
                            this.rowExtsDic[v.Key] = v.Value;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Clears and refills the three grid dictionaries in the order wGrid wrote them.
        /// </summary>
        private void rGrid(PartnerBuffer pbr, EncodeTransfer et)
        {
            // 列の幅
            int vc = pbr.ReadInt();
            this.columnWidths.Clear();
            for (int i = 0; i < vc; i++)
            {
                string str = pbr.ReadString(et);
                int width = pbr.ReadInt();
                this.columnWidths[str] = width;
            }
            // 行の高さ
            vc = pbr.ReadInt();
            this.table_rowHeights.Clear();
            for (int i = 0; i < vc; i++)
            {
                int rowIndex = pbr.ReadInt();
                int height = pbr.ReadInt();
                this.table_rowHeights[rowIndex] = height;
            }
            // 行の高さ（プリセット用）
            vc = pbr.ReadInt();
            this.preset_rowHeights.Clear();
            for (int i = 0; i < vc; i++)
            {
                long rowFlg = pbr.ReadLong();
                int height = pbr.ReadInt();
                this.preset_rowHeights[rowFlg] = height;
            }
        }
        #endregion

        #region テンプレートの読み書きサブ -xx-2019.04.02-
        /// <summary>
        /// Tail block: an int length, then either a length-prefixed data block (when isWriteData is
        /// set) or 0, then curRowIndex, column widths, table row heights and preset row heights.
        /// ReadTail reads the same order and treats the last part as optional.
        /// </summary>
        public void WriteTail(PartnerBuffer write, EncodeTransfer et, bool isWriteData = false)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            if (isWriteData)
            {
                PartnerBuffer writeTemp = PartnerBuffer.MakeAPartnerBuffer();
                PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer();

                using (MemoryStream mem = new MemoryStream())
                {
                    // AcceptChanges before Copy, so the saved table holds committed rows only.
                    this.data.AcceptChanges();
                    DataTable dt = this.data.Copy();
                    // The flag column is left out of the saved table; ReadTailData adds it back
                    // and fills it with fresh flags.
                    dt.Columns.Remove("Preset_Row_Flag");

                    BinaryFormatter bf = new BinaryFormatter();
                    dt.RemotingFormat = SerializationFormat.Binary;
                    bf.Serialize(mem, dt);
                    dt.Dispose();
                    pb2.WriteInt((int)mem.Length);

                    mem.Position = 0;
                    pb2.WriteMemoryStream(mem);
                }

                // In row order: the rows' flags are not written, so ReadTailData gives the i-th extension to the
                // i-th row. A row without an extension gets an empty one, so the rows after it keep theirs.
                pb2.WriteInt(this.data.Rows.Count);
                foreach (DataRow r in this.data.Rows)
                {
                    long f = (long)r["Preset_Row_Flag"];
                    // The flag value is written, but ReadTailData reads it only to move past it.
                    pb2.WriteLong(f);
                    (this.rowExtsDic.ContainsKey(f) ? this.rowExtsDic[f] : new PresetRowExt()).UndoWrite(pb2, et);
                }

                writeTemp.WriteInt((int)pb2.Length);
                writeTemp.WritePartnerBuffer(pb2);
                pb2.Dispose();

                writeTemp.Position = 0;
                pb.WriteInt((int)writeTemp.Length);
                pb.WritePartnerBuffer(writeTemp);
                writeTemp.Dispose();
            }
            else
            {
                // A zero length tells ReadTail there is no data block to read.
                pb.WriteInt(0);
            }
            pb.WriteInt(this.curRowIndex);
            pb.WriteInt(this.columnWidths.Count);
            foreach (var kvp in this.columnWidths)
            {
                pb.WriteString(kvp.Key, et);
                pb.WriteInt(kvp.Value);
            }
            pb.WriteInt(this.table_rowHeights.Count);
            foreach (var kvp in this.table_rowHeights)
            {
                pb.WriteInt(kvp.Key);
                pb.WriteInt(kvp.Value);
            }
            pb.WriteInt(this.preset_rowHeights.Count);
            foreach (var kvp in this.preset_rowHeights)
            {
                pb.WriteLong(kvp.Key);
                pb.WriteInt(kvp.Value);
            }

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }
        /// <summary>
        /// Reads a WriteTail block. data and rowExtsDic are replaced only when the data length is
        /// above zero, so a tail without data keeps the current table and extensions.
        /// </summary>
        public void ReadTail(PartnerBuffer read, EncodeTransfer et)
        {
            int sLen = read.ReadInt();
            PartnerBuffer sb = PartnerBuffer.MakeAPartnerBuffer(read, sLen, false);

            int size = sb.ReadInt();
            if (size > 0)
            {
                PartnerBuffer shori = PartnerBuffer.MakeAPartnerBuffer(sb, size, false);
                ReadTailData(shori, et);
                shori.Dispose();
            }
            // The cursor row is restored as saved; it is not checked against the row count.
            this.curRowIndex = sb.ReadInt();

            // 列の幅
            int vc = sb.ReadInt();
            this.columnWidths.Clear();
            for (int i = 0; i < vc; i++)
            {
                string str = sb.ReadString(et);
                int width = sb.ReadInt();
                this.columnWidths[str] = width;
            }
            // 行の高さ
            vc = sb.ReadInt();
            this.table_rowHeights.Clear();
            for (int i = 0; i < vc; i++)
            {
                int rowIndex = sb.ReadInt();
                int height = sb.ReadInt();
                this.table_rowHeights[rowIndex] = height;
            }
            // 行の高さ（プリセット用）
            if (sb.Length > sb.Position)
            {
                // Preset row heights are read only when bytes remain. A block that ends after the
                // table row heights still loads and keeps the current preset_rowHeights.
                vc = sb.ReadInt();
                this.preset_rowHeights.Clear();
                for (int i = 0; i < vc; i++)
                {
                    long rowFlg = sb.ReadLong();
                    int height = sb.ReadInt();
                    this.preset_rowHeights[rowFlg] = height;
                }
            }
            sb.Dispose();
        }
        /// <summary>
        /// Replaces data and rowExtsDic from the data block inside a WriteTail tail.
        /// </summary>
        private void ReadTailData(PartnerBuffer readTemp, EncodeTransfer et)
        {
            int sLen = readTemp.ReadInt();
            PartnerBuffer sb = PartnerBuffer.MakeAPartnerBuffer(readTemp, sLen, false);

            // データ
            int dataSize = sb.ReadInt();
            using (MemoryStream mem = sb.ReadMemoryStream(dataSize, false))
            {
                // The new DataTable set up here is replaced by the deserialized one; the binder is
                // set before Deserialize runs.
                this.data = new DataTable("preset");
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new DataTableBinder();
                this.data.RemotingFormat = SerializationFormat.Binary;
                this.data = (DataTable)bf.Deserialize(mem);

                // Tables saved by WriteTail carry no flag column, so one is inserted at ordinal 0
                // and every row gets a new flag.
                if (!this.data.Columns.Contains("Preset_Row_Flag"))
                {
                    DataColumn c = new System.Data.DataColumn("Preset_Row_Flag");
                    c.DataType = typeof(long);
                    this.data.Columns.Add(c);
                    c.SetOrdinal(0);
                    foreach (DataRow r in this.data.Rows)
                    {
                        r["Preset_Row_Flag"] = GetRowFlag();
                    }
                }
            }

            // 拡張データ
            int extCount = sb.ReadInt();
            this.rowExtsDic.Clear();
            // When fewer than 50 bytes per entry remain, the entries are not parsed and each row
            // gets a blank extension. Example: 10 entries with 400 bytes left fall below 500 and
            // take the blank path.
            if (!(sb.Length - sb.Position < extCount * 50))
            {
                for (int i = 0; i < extCount; i++)
                {
                    // The stored flag is skipped. The i-th extension goes to the i-th row under
                    // its new flag, and entries past the row count are read but dropped.
                    sb.ReadLong();
                    PresetRowExt pre = new PresetRowExt();
                    pre.UndoRead(sb, et);
                    if (i < this.data.Rows.Count)
                    {
                        this.rowExtsDic[(long)this.data.Rows[i]["Preset_Row_Flag"]] = pre;
                    }
                }
            }
            else
            {
                for (int i = 0; i < extCount; i++)
                {
                    PresetRowExt pre = new PresetRowExt();
                    if (i < this.data.Rows.Count)
                    {
                        this.rowExtsDic[(long)this.data.Rows[i]["Preset_Row_Flag"]] = pre;
                    }
                }
            }
            sb.Dispose();
        }
        #endregion

        #region ピックアップのためのコピー -xx-2019.04.02-------------------------
        /// <summary>
        /// Builds a new Preset and fills it through CopyTo.
        /// </summary>
        public Preset Copy(bool isIncludeData = true)
        {
            Preset pst = new Preset();
            CopyTo(pst, isIncludeData);
            return pst;
        }
        /// <summary>
        /// Copies guid, layout id, grid sizes, cursor and owner into pst. With isIncludeData it
        /// also copies the rows, the cell marks and each extension through PresetRowExt.Copy;
        /// otherwise only the column schema is copied, with no rows.
        /// </summary>
        public void CopyTo(Preset pst, bool isIncludeData = true)
        {
            pst.guid = guid.Copy();
            pst.layoutid = layoutid;
            pst.data.Clear();
            if (isIncludeData)
            {
                // AcceptChanges before Copy, so the copied rows are committed.
                data.AcceptChanges();
                pst.data = this.data.Copy();
                pst.rowExtsDic.Clear();
                this.rowExtsDic.ToList().ForEach(k =>
                {
                    pst.rowExtsDic[k.Key] = k.Value.Copy();
                });
                pst.errCellDics = new Dictionary<string, Dictionary<long, bool>>();
                errCellDics.ToList().ForEach(edic =>
                {
                    pst.errCellDics[edic.Key] = new Dictionary<long, bool>();
                    edic.Value.ToList().ForEach(ev =>
                    {
                        pst.errCellDics[edic.Key][ev.Key] = ev.Value;
                    });
                });
                pst.sameCellDics = new Dictionary<string, Dictionary<long, bool>>();
                sameCellDics.ToList().ForEach(edic =>
                {
                    pst.sameCellDics[edic.Key] = new Dictionary<long, bool>();
                    edic.Value.ToList().ForEach(ev =>
                    {
                        pst.sameCellDics[edic.Key][ev.Key] = ev.Value;
                    });
                });
            }
            else
            {
                // Clone copies the schema only; the following Clear calls leave pst with no rows,
                // extensions or marks.
                pst.data = this.data.Clone();
                pst.data.Rows.Clear();
                pst.rowExtsDic.Clear();
                pst.errCellDics.Clear();
                pst.sameCellDics.Clear();
            }
            pst.curRowIndex = this.curRowIndex;
            pst.columnWidths = new Dictionary<string, int>();
            foreach (var kvp in this.columnWidths)
            {
                pst.columnWidths[kvp.Key] = kvp.Value;
            }
            pst.table_rowHeights = new Dictionary<int, int>();
            foreach (var kvp in this.table_rowHeights)
            {
                pst.table_rowHeights[kvp.Key] = kvp.Value;
            }
            pst.preset_rowHeights = new Dictionary<long, int>();
            foreach (var kvp in this.preset_rowHeights)
            {
                pst.preset_rowHeights[kvp.Key] = kvp.Value;
            }

            // owner is shared, not copied, so the copy resolves layouts through the same
            // PartnerData.
            pst.owner = this.owner;
        }
        #endregion

        #region スクリプト用処理
        /// <summary>
        /// Returns each requested column as a string array in row order. Ids with no column are
        /// left out of the result, and DBNull becomes "".
        /// </summary>
        public Dictionary<string, string[]> GetItemData(List<string> ids)
        {
            Dictionary<string, string[]> ret = new Dictionary<string, string[]>();
            foreach (string id in ids)
            {
                if (data.Columns.Contains(id))
                {
                    List<string> val = new List<string>();
                    foreach (DataRow row in data.Rows)
                    {
                        string v = "";
                        if (row[id] != null)
                        {
                            v = row[id].ToString();
                        }
                        val.Add(v);
                    }
                    ret[id] = val.ToArray();
                }
            }
            return ret;
        }
        /// <summary>
        /// Writes values by row position into existing columns; unknown keys are skipped. Values
        /// past the last row are dropped and no rows are added. Example: 5 values into a 3-row
        /// table set rows 0 to 2.
        /// </summary>
        public void SetItemData(Dictionary<string, string[]> pst)
        {
            if (pst == null) return;
            foreach (var kvp in pst)
            {
                if (data.Columns.Contains(kvp.Key))
                {
                    string[] arr = kvp.Value;
                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (i >= data.Rows.Count)
                        {
                            break;
                        }
                        data.Rows[i][kvp.Key] = arr[i];
                    }
                }
            }
        }
        public bool ContainsColumn(string id)
        {
            return data.Columns.Contains(id);
        }
        /// <summary>
        /// Drops each named column that exists, together with its error marks; names not in the
        /// table are skipped.
        /// </summary>
        public void RemoveColumn(params string[] columnNames)
        {
            foreach (string columnName in columnNames)
            {
                if (ContainsColumn(columnName))
                {
                    data.Columns.Remove(columnName);
                    this.errCellDics.Remove(columnName);
                }
            }
        }
        #endregion

        #region プリセット操作 -xx-2019.04.02-

        /// <summary>
        /// Returns every column of the row as text, the flag column included, plus a copy of its
        /// extension, so the caller can change pre without touching rowExtsDic. An out-of-range
        /// index returns an empty dictionary and a blank extension.
        /// </summary>
        public Dictionary<string, string> GetRowData(int rowIndex, out PresetRowExt pre)
        {
            Dictionary<string, string> row = new Dictionary<string, string>();
            pre = new PresetRowExt();
            if (rowIndex < data.Rows.Count && rowIndex >= 0)
            {
                foreach (DataColumn col in data.Columns)
                {
                    row.Add(col.ColumnName, this.data.Rows[rowIndex][col].ToString());
                }

                pre = rowExtsDic[GetRowFlagFromRowIndex(rowIndex)].Copy();
            }
            return row;
        }
        /// <summary>
        /// 指定アイテムの、指定行の値を取得
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public string GetRowData(int rowIndex, LayoutItemBase item)
        {
            // Any exception during the lookup, such as an item id with no column, ends in the
            // empty string.
            try
            {
                // A PresetNoItem reads the fixed PresetNo column instead of a column named by the
                // item id.
                if (item is PresetNoItem)
                {
                    if (rowIndex < data.Rows.Count && rowIndex >= 0)
                    {
                        return data.Rows[rowIndex]["PresetNo"].ToString();
                    }
                }
                else
                {
                    if (rowIndex < data.Rows.Count && rowIndex >= 0)
                    {
                        return data.Rows[rowIndex][item.itemBase.id].ToString();
                    }
                }
            }
            catch
            {

            }
            return "";
        }
        /// <summary>
        /// 指定の列のCaptionを変更する`
        /// </summary>
        /// <param name="id"></param>
        /// <param name="cap"></param>
        public bool ResetColumn(string id, string cap, bool isInput)
        {
            // Three outcomes. An input item without a column gets one and returns true. A
            // non-input item with a column loses it and its error marks and returns true.
            // Otherwise only the caption is refreshed if the column exists, and the result is
            // false. The return value tells whether the schema changed.
            if (isInput && !data.Columns.Contains(id))
            {
                DataColumn c = new DataColumn();
                c.ColumnName = id;
                c.Caption = cap;
                data.Columns.Add(c);

                return true;
            }
            else if (!isInput && data.Columns.Contains(id))
            {
                data.Columns.Remove(id);
                this.errCellDics.Remove(id);

                return true;
            }
            else
            {
                if (data.Columns.Contains(id))
                {
                    this.data.Columns[id].Caption = cap;
                }
                return false;
            }
        }
        /// <summary>
        /// 指定の列のCaptionを変更する`
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newCaption"></param>
        public bool RenameColumn(string key, string newCaption)
        {
            // Changes only the caption; the column name, which the dictionaries use as key, stays
            // the same.
            if (!data.Columns.Contains(key)) return false;
            this.data.Columns[key].Caption = newCaption;
            return true;
        }
        /// <summary>
        /// 指定の列の列名を変更する
        /// </summary>
        /// <param name="key"></param>
        /// <param name="newKey"></param>
        public bool RenameColumnName(string key, string newKey)
        {
            // Returns false when no column has the old name; otherwise renames it in place.
            if (!data.Columns.Contains(key)) return false;
            this.data.Columns[key].ColumnName = newKey;
            return true;
        }
        /// <summary>
        /// Sets every row's cell to the empty string. The column must exist, because the DataRow
        /// indexer throws for an unknown name.
        /// </summary>
        public void EmptyColumn(string id)
        {
            foreach (DataRow row in data.Rows)
            {
                row[id] = "";
            }
        }

        /// <summary>
        /// Sorted ascending by SetPresetNoList; GetPresetNoUsedCount's binary search depends on
        /// that order.
        /// </summary>
        private List<int> presetNoList = new List<int>();

        public List<int> PresetNoList
        {
            get { return presetNoList; }
            set { presetNoList = value; }
        }

        public string partnerId
        {
            get { return guid.guid; }
            set { guid.guid = value; }
        }

        /// <summary>
        /// プリセットNoの一覧を作成する
        /// </summary>
        public int SetPresetNoList()
        {
            // The parameterless form fills presetNoList itself, with no early return.
            return SetPresetNoList(presetNoList, false, false);
        }
        /// <summary>
        /// Fills list with every PresetNo that parses as an int, sorted ascending; blank cells are
        /// skipped. With ret set, the first row that does not parse returns its index at once,
        /// leaving list partly filled and unsorted. Otherwise the result is -1. Only
        /// isWriteToPresetNoList copies the result into presetNoList.
        /// </summary>
        public int SetPresetNoList(List<int> list, bool ret, bool isWriteToPresetNoList = false)
        {
            list.Clear();
            for (int i = 0; i < this.data.Rows.Count; i++)
            {
                DataRow row = this.data.Rows[i];
                if (row["PresetNo"].ToString() == "")
                {
                    continue;
                }
                int presetNo;
                if (int.TryParse(row["PresetNo"].ToString(), out presetNo))
                {
                    list.Add(presetNo);
                }
                else if (ret)
                {
                    return i;
                }
            }
            list.Sort();
            if (isWriteToPresetNoList)
            {
                this.presetNoList.Clear();
                this.presetNoList.AddRange(list);
            }
            return -1;
        }
        /// <summary>
        /// Answers 0, 1 or 2, where 2 means two or more. presetNoList is sorted, so equal numbers
        /// sit next to the found index. Example: in [3,5,5,8], 5 is found at index 1 and its right
        /// neighbour is also 5, giving 2; 8 is found at index 3 with no equal neighbour, giving 1.
        /// </summary>
        public int GetPresetNoUsedCount(int presetNo)
        {
            int index = Binsch(presetNoList, presetNo);
            if (index < 0) return 0;
            if (index + 1 < presetNoList.Count)
            {
                if (presetNoList[index + 1] == presetNo)
                {
                    return 2;
                }
            }
            if (index - 1 >= 0)
            {
                if (presetNoList[index - 1] == presetNo)
                {
                    return 2;
                }
            }
            return 1;
        }

        /// <summary>
        /// Binary search over an ascending list. Returns an index holding key, which need not be
        /// the first one, or -1. Example: [3,5,5,8] with key 8: mid 1 (5) moves begin to 2, mid 2
        /// (5) moves begin to 3, and mid 3 matches.
        /// </summary>
        public int Binsch(List<int> a, int key)
        {
            int begin = 0, end = a.Count - 1;
            while (begin <= end)
            {
                int mid = (begin + end) / 2;
                if (mid >= 0 && mid < a.Count)
                {
                    if (key == a[mid]) return mid;
                    else if (key < a[mid]) end = mid - 1;
                    else begin = mid + 1;
                }
                else
                {
                    return -1;
                }

            }
            return -1;
        }
        /// <summary>
        /// Inserts key into an ascending list and keeps it ascending. An empty list just gets the
        /// key; end is then -1, so the loop is skipped. Example: [1,3,5] with key 2: mid 1 holds 3,
        /// which is at least 2, a[0] = 1 is at most 2, and mid equals begin+1, so 2 goes in at
        /// index 1, giving [1,2,3,5].
        /// </summary>
        public void Insert(List<int> a, int key)
        {
            int begin = 0, end = a.Count - 1;
            if (a.Count == 0) a.Add(key);
            while (begin <= end)
            {
                int mid = (begin + end) / 2;
                if (mid >= 0 && mid < a.Count)
                {
                    if (a[mid] >= key && a[begin] <= key)
                    {
                        if (mid == begin || mid == begin + 1)
                        {
                            a.Insert(mid, key);
                            break;
                        }
                        else
                            end = mid - 1;
                        continue;
                    }
                    else if (a[begin] >= key)
                    {
                        a.Insert(begin, key);
                        break;
                    }

                    // Right-hand case: a key at or above a[mid] goes near end. A key above every
                    // element goes after the last one; [1,3,5] with 9 gives [1,3,5,9].
                    if (a[mid] <= key && a[end] >= key)
                    {
                        if (mid == end || mid == end - 1)
                        {
                            a.Insert(end, key);
                            break;
                        }
                        else
                            begin = mid + 1;
                        continue;
                    }
                    else if (a[end] <= key)
                    {
                        a.Insert(end + 1, key);
                        break;
                    }
                }
                else
                {
                    break;
                }

            }
        }
        #endregion

        /// <summary>
        /// 全セルの値を取得する
        /// </summary>
        public List<PartnerGridCell> GetCells()
        {
            List<PartnerGridCell> cells = new List<PartnerGridCell>();

            // Row-major order with one cell per column, the flag and PresetNo columns included.
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];
                foreach (DataColumn column in data.Columns)
                {
                    PartnerGridCell cell = new PartnerGridCell();
                    cell.RowIndex = i;
                    cell.ColumnName = column.ColumnName;
                    cell.Value = row[column].ToString();
                    cells.Add(cell);
                }
            }

            return cells;
        }
        public List<PartnerGridCell> GetCells(string columnName)
        {
            List<PartnerGridCell> cells = new List<PartnerGridCell>();
            // A missing column gives an empty list instead of an exception.
            if (data.Columns.Contains(columnName))
            {
                DataColumn column = data.Columns[columnName];
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    DataRow row = data.Rows[i];
                    PartnerGridCell cell = new PartnerGridCell();
                    cell.RowIndex = i;
                    cell.ColumnName = column.ColumnName;
                    cell.Value = row[column].ToString();
                    cells.Add(cell);
                }
            }
            return cells;
        }

        /// <summary>
        /// Removes every CRLF in the column and joins the lines with nothing between them:
        /// "ab\r\ncd" becomes "abcd". A missing column is ignored.
        /// </summary>
        public void CancelTextBox(string key)
        {
            if (!data.Columns.Contains(key)) return;
            foreach (DataRow row in data.Rows)
            {
                row[key] = row[key].ToString().Replace("\r\n", "");
            }
        }

        /// <summary>
        /// Builds the new table as a copy and swaps it in, handing the old table back in tmp. If
        /// pos is outside 0 to Rows.Count, nothing is swapped and -1 is returned.
        /// </summary>
        public int InsertRows(int pos, int rowsCount, out DataTable tmp)
        {
            tmp = new DataTable();
            if (pos < 0 || pos > data.Rows.Count) return -1;
            int ret = -1;
            // Needs owner.owner and a layout for layoutid, so new rows can get layout default
            // extensions.
            PartnerData pd = owner.owner;
            Layout lyt = pd.GetLayout(layoutid);

            bool isContains = this.data.Columns.Contains("Preset_Row_Flag");

            data.AcceptChanges();
            DataTable ndt = data.Copy();
            List<DataRow> dtl = new List<DataRow>();
            // Rows from pos to the end are copied into new rows of the same table, flags included,
            // and then removed. The new rows are appended, and the copied rows follow them.
            for (int i = ndt.Rows.Count - 1; i >= pos; i--)
            {
                DataRow r = ndt.NewRow();
                for (int j = 0; j < r.ItemArray.Length; j++)
                {
                    r[j] = ndt.Rows[i][j];
                }
                dtl.Add(r);
                ndt.Rows.RemoveAt(i);
            }
            // Reversing puts the rows back in their original order, since they were collected from
            // the end.
            dtl.Reverse();
            for (int i = 0; i < rowsCount; i++)
            {
                PresetRowExt pre = new PresetRowExt();
                lyt.MakeAPresetRowExt(pre);
                DataRow row = ndt.NewRow();
                if (isContains)
                {
                    long f = GetRowFlag();
                    row["Preset_Row_Flag"] = f;
                    this.rowExtsDic[f] = pre;
                }
                ndt.Rows.Add(row);
                // Stops adding once the new rows and the moved rows together reach 1,000,000.
                if (ndt.Rows.Count + dtl.Count >= 1000000) break;//認識MAX行数以上
            }
            // Returns the index where the first moved-back row lands, or the last new row's index
            // when nothing followed pos. Example: with 5 rows, pos 2 and 3 new rows, rows 2 to 4
            // move out, the table reaches 5 rows and 5 is returned; the final table has 8 rows.
            // With pos 5 nothing moves and 7 is returned.
            ret = dtl.Count > 0 ? ndt.Rows.Count : ndt.Rows.Count - 1;
            dtl.ForEach(r =>
            {
                ndt.Rows.Add(r);
            });


            // The caller receives the old table in tmp and decides what to do with it.
            tmp = data;
            this.data = ndt;

            return ret;
        }
        /// <summary>
        /// With isUseCopy, the rows go into a copy that replaces data, and the old table is
        /// returned in tmp. Without it, rows are added to data in place and tmp stays an empty
        /// table.
        /// </summary>
        public void AddRows(int rowsCount, out DataTable tmp, bool isUseCopy = true)
        {
            tmp = new DataTable();
            PartnerData pd = owner.owner;
            Layout lyt = pd.GetLayout(layoutid);

            bool isContains = this.data.Columns.Contains("Preset_Row_Flag");

            DataTable ndt = this.data;
            if (isUseCopy)
            {
                data.AcceptChanges();
                ndt = data.Copy();
            }

            for (int i = 0; i < rowsCount; i++)
            {
                PresetRowExt pre = new PresetRowExt();
                lyt.MakeAPresetRowExt(pre);
                DataRow row = ndt.NewRow();
                if (isContains)
                {
                    long f = GetRowFlag();
                    row["Preset_Row_Flag"] = f;
                    this.rowExtsDic[f] = pre;
                }
                ndt.Rows.Add(row);
                // The cap counts all rows, old ones included, so a table already at 1,000,000
                // still gets one new row before the loop stops.
                if (ndt.Rows.Count >= 1000000) break;//認識MAX行数以上
            }
            if (isUseCopy)
            {
                tmp = data;
                this.data = ndt;
            }
        }
        public void RemoveRows(int startIndex, int endIndex, out DataTable tmp, bool isUsedCopy = true)
        {
            tmp = new DataTable();
            // Nothing happens when startIndex is above endIndex or past the last row; tmp is then
            // an empty table.
            if (startIndex > endIndex || startIndex >= data.Rows.Count) return;
            DataTable ndt = this.data;
            if (isUsedCopy)
            {
                data.AcceptChanges();
                ndt = data.Copy();
            }

            // endIndex past the end is clamped. Example: with 10 rows, (7, 20) removes rows 9, 8
            // and 7.
            int eIndex = endIndex >= ndt.Rows.Count ? ndt.Rows.Count - 1 : endIndex;
            // Removing from the end keeps the lower indexes still to be removed valid.
            for (int i = eIndex; i >= startIndex; i--)
            {
                DataRow row = ndt.Rows[i];
                // Each removed row's extension and its error marks are dropped by its flag before
                // the row goes.
                if (ndt.Columns.Contains("Preset_Row_Flag") && !row.IsNull("Preset_Row_Flag"))
                {
                    long lg = (long)row["Preset_Row_Flag"];
                    this.rowExtsDic.Remove(lg);
                    foreach (var kvp in errCellDics)
                    {
                        kvp.Value.Remove(lg);
                    }
                }
                ndt.Rows.RemoveAt(i);
            }

            // Only the copy path swaps tables and returns the old one in tmp.
            if (isUsedCopy)
            {
                tmp = data;
                this.data = ndt;
            }
        }

        #region フォームに出す前のチェック -xx-2019.04.02-
        /// <summary>
        /// Finds the first row that has data in some item column but no PresetNo, returning false
        /// with its index. Custom and table layouts always pass.
        /// </summary>
        public bool CheckEmptyPresetNo(out int rowIndex)
        {
            Layout lyt = owner.owner.layoutManager.GetLayout(layoutid);
            rowIndex = 0;
            if (lyt.IsCustomLayout() || lyt.IsTableLayout()) return true;
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow row = data.Rows[i];
                if (row["PresetNo"] == null || row["PresetNo"].ToString() == "")
                {
                    foreach (DataColumn col in data.Columns)
                    {
                        if (col.ColumnName != "PresetNo" && col.ColumnName != "Preset_Row_Flag")
                        {
                            if (row[col] != null && row[col].ToString() != "")
                            {
                                rowIndex = i;
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// データベーステーブルチェック
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="columnName"></param>
        /// <param name="ret"></param>
        /// <returns></returns>
        public bool CheckItemData(out int rowIndex, out string columnName, out string ret, EncodeTransfer et)
        {
            Layout lyt = owner.owner.layoutManager.GetLayout(layoutid);
            ChildLayout cLyt = lyt.GetCurrentChildLayout();
            TableManager tblMana = owner.owner.tableManager;
            rowIndex = 0;
            columnName = "";
            ret = "";

            bool fs = false;
            // The free-size and free-barcode edit flags are turned off for the check and restored
            // in finally, even when a failing cell returns early.
            if (cLyt.header.isFreeSize)
            {
                fs = cLyt.freeSize.isEdit;
                cLyt.freeSize.SetEditting(false);
            }


            bool fb = false;
            if (cLyt.header.isFreeBarcode)
            {
                fb = cLyt.freeBarcode.isEdit;
                cLyt.freeBarcode.SetEditting(false);
            }

            try
            {
                // Columns are checked one after another, with rows inside each. The first failure
                // fills rowIndex, columnName and ret and returns false.
                foreach (DataColumn col in data.Columns)
                {
                    // When no item is found for the column, the item checks below are skipped.
                    LayoutItemBase item = cLyt.items[col.ColumnName];

                    Table tbl = null;
                    List<ulong> kl = null;
                    //キーリストを得る
                    if (item != null)
                    {
                        // A key list applies only to items fed by both a table and input, and only
                        // when that table does not allow error numbers.
                        if (item.IsDataSource(DataSource.Table) && item.IsDataSource(DataSource.Input))
                        {
                            tbl = tblMana.GetTable(item.itemBase.tableId);
                            if (tbl != null)
                            {
                                if (!tbl.header.isAllowErrorNo)
                                {
                                    kl = tbl.GetKeyList();
                                }
                            }
                        }
                    }

                    //ゼロキーの扱い
                    if (kl != null)
                    {
                        // kl is set only when isAllowErrorNo is false, so zero is added as a valid
                        // key exactly when isZeroKeyToNormalData is false. Example: then a cell
                        // "0" passes the key test.
                        if (!tbl.header.isZeroKeyToNormalData || tbl.header.isAllowErrorNo)
                        {
                            kl.Insert(0, 0);
                        }
                    }

                    // 列名がPresetNoの場合は、チェック不要
                    if (col.ColumnName == "PresetNo") continue;
                    for (int i = 0; i < data.Rows.Count; i++)
                    {
                        DataRow row = data.Rows[i];

                        if (item != null)
                        {
                            if (!item.CheckData(row[col].ToString(), out ret, et))
                            {
                                rowIndex = i;
                                columnName = col.ColumnName;
                                return false;
                            }
                            if (tbl != null && kl != null)
                            {
                                // A non-empty value must parse as ulong and be in the key list.
                                // Both "12a" and a number that is not a table key fail with the
                                // format error text.
                                string v = row[col].ToString();
                                if (v != "")
                                {
                                    ulong vl;
                                    if (!ulong.TryParse(v, out vl) || !kl.Contains(vl))
                                    {
                                        rowIndex = i;
                                        columnName = col.ColumnName;
                                        ret = MessageRes.CheckItemDataFormatError;
                                        return false;
                                    }
                                }
                            }
                        }


                        // For the tax special item, a row that has a preset number must also have
                        // a value in this column.
                        SpecialItem si = item as SpecialItem;
                        if (si != null
                          && si.item.specialType == SpecialItemTypeEnum.Tax)//軽減税率
                        {
                            if (row["PresetNo"] != null)
                            {
                                string presetNo = row["PresetNo"].ToString();
                                // プリセットNoが入力して、税率が未入力の場合エラー
                                if (presetNo != "")
                                {
                                    if (row[col] == null || row[col].ToString() == "")
                                    {
                                        // 税率を必ず入力してくださいを表示
                                        rowIndex = i;
                                        columnName = col.ColumnName;
                                        ret = "税率項目は入力必須です！";
                                        return false;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                if (cLyt.header.isFreeSize)
                {
                    cLyt.freeSize.SetEditting(fs);
                }
                if (cLyt.header.isFreeBarcode)
                {
                    cLyt.freeBarcode.SetEditting(fb);
                }
            }
            return true;
        }
        /// <summary>
        /// 指定のアイテムのデータベーステーブルチェック
        /// </summary>
        /// <param name="item"></param>
        public void CheckItemAllData(LayoutItemBase item)
        {
            // Same rules as CheckItemData for one item's column, but every row is checked and each
            // result goes into errCellDics through SetCellError instead of a return value.
            Layout lyt = owner.owner.layoutManager.GetLayout(layoutid);
            ChildLayout cLyt = lyt.GetCurrentChildLayout();
            TableManager tblMana = owner.owner.tableManager;
            // The encoding comes from DataCenter because this method takes no et parameter.
            EncodeTransfer et = DataCenter.GetET();
            string ret = "";
            // A null item returns after the layout lookups, before the edit flags are touched.
            if (item == null) return;

            bool fs = false;
            if (cLyt.header.isFreeSize)
            {
                fs = cLyt.freeSize.isEdit;
                cLyt.freeSize.SetEditting(false);
            }


            bool fb = false;
            if (cLyt.header.isFreeBarcode)
            {
                fb = cLyt.freeBarcode.isEdit;
                cLyt.freeBarcode.SetEditting(false);
            }

            foreach (DataColumn col in data.Columns)
            {
                if (col.ColumnName == item.itemBase.id)
                {
                    Table tbl = null;
                    List<ulong> kl = null;
                    //キーリストを得る
                    if (item != null)
                    {
                        if (item.IsDataSource(DataSource.Table) && item.IsDataSource(DataSource.Input))
                        {
                            tbl = tblMana.GetTable(item.itemBase.tableId);
                            if (tbl != null)
                            {
                                if (!tbl.header.isAllowErrorNo)
                                {
                                    kl = tbl.GetKeyList();
                                }
                            }
                        }
                    }

                    //ゼロキーの扱い
                    if (kl != null)
                    {
                        if (!tbl.header.isZeroKeyToNormalData || tbl.header.isAllowErrorNo)
                        {
                            kl.Insert(0, 0);
                        }
                    }

                    for (int i = 0; i < data.Rows.Count; i++)
                    {
                        DataRow row = data.Rows[i];
                        // Errors are keyed by row flag, so the rows must have the flag column.
                        long f = (long)row["Preset_Row_Flag"];
                        // A failed item check marks the cell and skips the other rules for that
                        // row.
                        if (!item.CheckData(row[col].ToString(), out ret, et))
                        {
                            SetCellError(f, item.itemBase.id, true);
                        }
                        else
                        {
                            if (tbl != null && kl != null)
                            {
                                string v = row[col].ToString();
                                if (v != "")
                                {
                                    ulong vl;
                                    if (!ulong.TryParse(v, out vl) || !kl.Contains(vl))
                                    {
                                        SetCellError(f, item.itemBase.id, true);
                                        continue;
                                    }
                                }
                            }


                            SpecialItem si = item as SpecialItem;
                            if (si != null
                              && si.item.specialType == SpecialItemTypeEnum.Tax)//軽減税率
                            {
                                if (row["PresetNo"] != null)
                                {
                                    string presetNo = row["PresetNo"].ToString();
                                    // プリセットNoが入力して、税率が未入力の場合エラー
                                    if (presetNo != "")
                                    {
                                        if (row[col] == null || row[col].ToString() == "")
                                        {
                                            // 税率を必ず入力してくださいを表示
                                            SetCellError(f, item.itemBase.id, true);
                                            continue;
                                        }
                                    }
                                }
                            }


                            // Reaching this point clears the mark. SetCellError records false only
                            // for cells that already had an entry.
                            SetCellError(f, item.itemBase.id, false);
                        }
                    }


                    // Only the first column whose name matches the item is checked.
                    break;
                }
            }

            if (cLyt.header.isFreeSize)
            {
                cLyt.freeSize.SetEditting(fs);
            }
            if (cLyt.header.isFreeBarcode)
            {
                cLyt.freeBarcode.SetEditting(fb);
            }
        }
        /// <summary>
        /// データベーステーブルチェック
        /// </summary>
        public void CheckAllData()
        {
            // データベース関連処理
            Layout lyt = owner.owner.GetLayout(layoutid);
            // Returns without clearing anything when the layout is not found.
            if (lyt == null) return;
            ChildLayout cLyt = lyt.GetCurrentChildLayout();
            // All marks are cleared first, so columns that have no matching item end up with no
            // marks at all.
            errCellDics.Clear();
            // The column tasks below run at once and each one turns the edit flags off and back, so one could
            // read the flag another had turned off and put it back off; they are turned off here for all of
            // them and put back when all have ended.
            bool fs = false;
            if (cLyt.header.isFreeSize)
            {
                fs = cLyt.freeSize.isEdit;
                cLyt.freeSize.SetEditting(false);
            }
            bool fb = false;
            if (cLyt.header.isFreeBarcode)
            {
                fb = cLyt.freeBarcode.isEdit;
                cLyt.freeBarcode.SetEditting(false);
            }
            List<Task> taskList = new List<Task>();
            // One task per column: PresetNo goes through CheckPresetNo, item columns through
            // CheckItemAllData, and the flag column is skipped. Every task writes its marks into
            // errCellDics.
            foreach (DataColumn col in data.Columns)
            {
                if(col.ColumnName == "Preset_Row_Flag")//プリセット列入力有効フラグ
                {
                }
                else if (col.ColumnName == "PresetNo")//プリセット列
                {
                    var t = Task.Run(() =>
                    {
                        var d = PartnerTrace.PrintMessageLine($" --- check presetNo start...", TraceType.NormalCommand, true);
                        CheckPresetNo();
                        PartnerTrace.PrintMessageLine($" --- check presetNo end: " + (DateTime.Now - d).TotalSeconds.ToString("0.###"), TraceType.NormalCommand, true);
                    });
                    taskList.Add(t);
                }
                else
                {
                    LayoutItemBase it = cLyt.items[col.ColumnName];
                    if (it != null)
                    {
                        var t = Task.Run(() =>
                        {
                            var d = PartnerTrace.PrintMessageLine($" --- check {it.itemBase.caption}({it.itemBase.id}) start...", TraceType.NormalCommand, true);
                            CheckItemAllData(it);
                            PartnerTrace.PrintMessageLine($" --- check {it.itemBase.caption}({it.itemBase.id}) end: {(DateTime.Now - d).TotalSeconds.ToString("0.###")}", TraceType.NormalCommand, true);
                        });
                        taskList.Add(t);
                    }
                }
            }
            // The edit flags are restored only after every column task has ended.
            taskList.ForEach(t => { t.Wait(); });
            if (cLyt.header.isFreeSize)
            {
                cLyt.freeSize.SetEditting(fs);
            }
            if (cLyt.header.isFreeBarcode)
            {
                cLyt.freeBarcode.SetEditting(fb);
            }
        }
        #endregion

        #region ソート -xx-2019.04.02-

        /// <summary>
        /// sortList holds the chunk lists that MergeList combines. sortList2 holds the same list
        /// objects as a queue that the chunk tasks take from.
        /// </summary>
        private List<List<SortDataRow>> sortList;
        private List<List<SortDataRow>> sortList2;
        private int mergeRowIndex = 0;


        /// <summary>
        /// Sort column index, direction and empty-cell rule for the current sort. They are read by
        /// the chunk tasks, CompareRowEx and MergeList, so a sort call must set them before
        /// starting tasks.
        /// </summary>
        private int columnIndex = 0;
        private bool asc = true;
        private bool sortempty = false;


        /// <summary>
        /// Pairs a row with Tag. Tag holds the cell's ulong value when numeric sorting is on and
        /// the cell parses; otherwise it stays null.
        /// </summary>
        private class SortDataRow
        {
            DataRow r;
            public DataRow R
            {
                get { return r; }
                set { r = value; }
            }
            object tag = null;
            public object Tag
            {
                get { return tag; }
                set { tag = value; }
            }
        }

        /// <summary>
        /// Sorts a copy of the table by one column in 20000-row chunks on parallel tasks, then
        /// merges the chunks into the copy and makes it data. Rows keep their flags, so their
        /// rowExtsDic entries still match.
        /// </summary>
        public bool Sort(string columnName, bool asc, bool sortEmpty)
        {
            var d = PartnerTrace.PrintMessageLine($" --- sort start...", TraceType.NormalCommand, true);
            sortList.Clear();

            //ソート用列取得
            for (int i = 0; i < data.Columns.Count; i++)
            {
                // An unknown column name leaves columnIndex at its previous value.
                if (data.Columns[i].ColumnName == columnName)
                {
                    columnIndex = i;
                    break;
                }
            }
            this.asc = asc;
            sortempty = sortEmpty;
            data.AcceptChanges();
            DataTable tdt = data.Copy();
            List<SortDataRow> tdtl = new List<SortDataRow>();
            bool isContains = tdt.Columns.Contains("Preset_Row_Flag");
            //2万件ずつに分割
            for (int i = 0; i < tdt.Rows.Count; i++)
            {
                // At i = 0 the still-empty first list is added as well; MergeList removes empty
                // lists later. Example: 45000 rows give lists of 0, 20000, 20000 and 5000 rows.
                if (i % 20000 == 0)
                {
                    sortList.Add(tdtl);
                    tdtl = new List<SortDataRow>();
                }

                SortDataRow sdr1;
                DataRow rt1 = tdt.NewRow();
                if (isContains)
                {
                    // This fresh flag is overwritten by CopyRow, which copies every column
                    // including Preset_Row_Flag, so sorted rows keep their original flags.
                    rt1["Preset_Row_Flag"] = GetRowFlag();
                }

                sdr1 = new SortDataRow()
                {
                    R = rt1
                };
                SortDataRow sdr = new SortDataRow()
                {
                    R = tdt.Rows[i]
                };

                // CopyRow also copies Tag, which is still null at this point.
                CopyRow(sdr, sdr1);
                tdtl.Add(sdr1);
            }
            if (tdtl.Count > 0)
            {
                sortList.Add(tdtl);
            }

            sortList2.Clear();
            // Both lists hold the same List objects, so sorting a list taken from sortList2 also
            // sorts it inside sortList.
            sortList.ForEach(s => { sortList2.Add(s); });

            //各スレッドでソート
            sortFlag = 0;
            List<Task> tlst = new List<Task>();
            // One task per list. Each takes whichever list is first in sortList2, under a lock, so
            // every list is sorted exactly once and in place.
            foreach (List<SortDataRow> lsdr in sortList)
            {
                var tf = sortFlag;
                sortFlag++;
                Task tk = Task.Run(() =>
                {
                    //  1スレッド
                    Sort(tf);
                });
                tlst.Add(tk);
            }
            tlst.ForEach(tt => { tt.Wait(); });

            //ソートしたリストをマージ
            mergeRowIndex = 0;
            // The merge rebuilds tdt's rows in sorted order before tdt becomes data.
            MergeList(tdt);
            data = tdt;
            PartnerTrace.PrintMessageLine($" --- sort end: {(DateTime.Now - d).TotalSeconds.ToString("0.###")}", TraceType.NormalCommand, true);


            return true;
        }
        /// <summary>
        /// Same steps as Sort; afterwards, when showGrid is set, it pushes the result to the main
        /// form's preset grid.
        /// </summary>
        public bool Simple_Sort(string columnName, bool asc, bool sortEmpty, bool showGrid)
        {
            var d = PartnerTrace.PrintMessageLine($" --- simple sort start...", TraceType.NormalCommand, true);
            sortList.Clear();

            //ソート用列取得
            for (int i = 0; i < data.Columns.Count; i++)
            {
                if (data.Columns[i].ColumnName == columnName)
                {
                    columnIndex = i;
                    break;
                }
            }
            this.asc = asc;
            sortempty = sortEmpty;
            data.AcceptChanges();
            DataTable tdt = data.Copy();
            List<SortDataRow> tdtl = new List<SortDataRow>();
            bool isContains = tdt.Columns.Contains("Preset_Row_Flag");
            //2万件ずつに分割
            for (int i = 0; i < tdt.Rows.Count; i++)
            {
                if (i % 20000 == 0)
                {
                    sortList.Add(tdtl);
                    tdtl = new List<SortDataRow>();
                }

                SortDataRow sdr1;
                DataRow rt1 = tdt.NewRow();
                if (isContains)
                {
                    rt1["Preset_Row_Flag"] = GetRowFlag();
                }

                sdr1 = new SortDataRow()
                {
                    R = rt1
                };
                SortDataRow sdr = new SortDataRow()
                {
                    R = tdt.Rows[i]
                };

                CopyRow(sdr, sdr1);
                tdtl.Add(sdr1);
            }
            if (tdtl.Count > 0)
            {
                sortList.Add(tdtl);
            }

            sortList2.Clear();
            sortList.ForEach(s => { sortList2.Add(s); });

            //各スレッドでソート
            sortFlag = 0;
            List<Task> tlst = new List<Task>();
            foreach (List<SortDataRow> lsdr in sortList)
            {
                var tf = sortFlag;
                sortFlag++;
                Task tk = Task.Run(() =>
                {
                    //  1スレッド
                    Sort(tf);
                });
                tlst.Add(tk);
            }
            tlst.ForEach(tt => { tt.Wait(); });

            //ソートしたリストをマージ
            mergeRowIndex = 0;
            MergeList(tdt);
            data = tdt;

            if (showGrid)
            {
                MainFormNeoX.GetForm().GetPresetControl().SetPresetToGrid(true);
            }
            PartnerTrace.PrintMessageLine($" --- simple sort end: {(DateTime.Now - d).TotalSeconds.ToString("0.###")}", TraceType.NormalCommand, true);


            return true;
        }
        /// <summary>
        /// k-way merge. It repeatedly compares the head of every list, with the same ordering as
        /// CompareRowEx, and takes the one that should come first. Ties keep the lower list, so
        /// rows from earlier chunks stay first. Each taken row is copied into a new row of dt; when
        /// the last list empties, dt's rows are replaced by the merged rows.
        /// </summary>
        private void MergeList(DataTable dt)
        {
            var d = PartnerTrace.PrintMessageLine($" ------ sort merge...", TraceType.NormalCommand, true);
            List<SortDataRow> res = new List<SortDataRow>();

            // Empty lists, such as the first one Sort adds, are removed so every remaining list
            // has a head.
            for (int i = sortList.Count - 1; i >= 0; i--)
            {
                if (!(sortList[i].Count > 0))
                {
                    sortList.RemoveAt(i);
                }
            }
            // With no rows at all, dt is left as it was.
            if (!(sortList.Count > 0)) return;

            bool isContains = dt.Columns.Contains("Preset_Row_Flag");
            // The loop ends through the return below, which runs when the last list is removed.
            while (sortList[0].Count > 0)
            {
                SortDataRow temp = sortList[0][0];
                bool isTemptag = temp.Tag != null;
                UInt64 temptag = 0;
                if (isTemptag)
                {
                    temptag = (UInt64)temp.Tag;
                }

                string tempv = "";
                if (!isTemptag)
                {
                    tempv = temp.R[columnIndex].ToString();
                }

                int minIndex = 0;
                //そのレコードの中で
                for (int i = 1; i < sortList.Count; i++)
                {
                    //頭
                    SortDataRow comp = sortList[i][0];
                    //比較
                    bool iscomptag = comp.Tag != null;
                    UInt64 comptag = 0;
                    if (iscomptag)
                    {
                        comptag = (UInt64)comp.Tag;
                    }
                    string compv = "";
                    if (!iscomptag)
                    {
                        compv = comp.R[columnIndex].ToString();
                    }
                    // Ascending: numbers come before text, and empty cells go first when sortempty
                    // is set and last otherwise.
                    if (asc)
                    {
                        if (isTemptag && iscomptag)
                        {
                            if (temptag > comptag)
                            {
                                minIndex = i;
                                temptag = comptag;
                            }
                        }
                        else if (isTemptag)
                        {
                            if (compv == "")
                            {
                                if (sortempty)
                                {
                                    minIndex = i;
                                    tempv = "";
                                    isTemptag = false;
                                }
                            }
                        }
                        else if (iscomptag)
                        {
                            if (tempv == "" && sortempty)
                            {
                            }
                            else
                            {
                                minIndex = i;
                                temptag = comptag;
                                isTemptag = true;
                            }

                        }
                        else
                        {
                            if (tempv != "" && compv != "")
                            {
                                if (string.Compare(tempv, compv) > 0)
                                {
                                    minIndex = i;
                                    tempv = comp.R[columnIndex].ToString();
                                }
                            }
                            else if (tempv != "")
                            {
                                if (sortempty)
                                {
                                    minIndex = i;
                                    tempv = comp.R[columnIndex].ToString();
                                }
                            }
                            else if (compv != "")
                            {
                                if (sortempty)
                                {
                                }
                                else
                                {
                                    minIndex = i;
                                    tempv = comp.R[columnIndex].ToString();
                                }

                            }
                        }
                    }
                    else
                    {
                        // Descending: text comes before numbers, and empty cells always go last.
                        if (isTemptag && iscomptag)
                        {
                            if (temptag < comptag)
                            {
                                minIndex = i;
                                temptag = comptag;
                            }
                        }
                        else if (isTemptag)
                        {
                            if (compv == "")
                            {
                            }
                            else
                            {
                                minIndex = i;
                                temptag = comptag;
                                tempv = compv;
                                isTemptag = false;
                            }
                        }
                        else if (iscomptag)
                        {
                            if (tempv == "")
                            {
                                minIndex = i;
                                temptag = comptag;
                                isTemptag = true;
                            }

                        }
                        else
                        {
                            if (tempv != "" && compv != "")
                            {
                                if (string.Compare(tempv, compv) < 0)
                                {
                                    minIndex = i;
                                    tempv = comp.R[columnIndex].ToString();
                                }
                            }
                            else
                            {
                                if (tempv != "")
                                {
                                }
                                else
                                {
                                    if (compv != "")
                                    {
                                        minIndex = i;
                                        tempv = comp.R[columnIndex].ToString();
                                    }

                                }
                            }
                        }
                    }
                }
                // A new row of dt, whose fresh flag CopyRow replaces with the original one.
                SortDataRow sdr1 = new SortDataRow() { R = dt.NewRow() };
                if (isContains)
                {
                    sdr1.R["Preset_Row_Flag"] = GetRowFlag();
                }
                CopyRow(sortList[minIndex][0], sdr1);
                res.Add(sdr1);
                sortList[minIndex].RemoveAt(0);
                if (!(sortList[minIndex].Count > 0))
                {
                    sortList.RemoveAt(minIndex);
                    if (!(sortList.Count > 0))
                    {
                        // The merged rows are added back in merge order; all of them were made by
                        // dt.NewRow, so dt accepts them.
                        dt.Rows.Clear();
                        for (int i = 0; i < res.Count; i++)
                        {
                            SortDataRow r = res[i];
                            dt.Rows.Add(r.R);
                        }
                        return;
                    }
                }
            }
            PartnerTrace.PrintMessageLine($" ------ sort merge: {(DateTime.Now - d).TotalSeconds.ToString("0.###")}", TraceType.NormalCommand, true);


        }

        /// <summary>
        /// 各スレッド
        /// </summary>
        /// <param name="flag"></param>
        private void Sort(int flag)
        {
            // flag only labels the trace lines; the list sorted is the one taken from sortList2.
            var d = PartnerTrace.PrintMessageLine($" ------ sort thread start {flag}...", TraceType.NormalCommand, true);
            List<SortDataRow> res;
            lock (sortList2)
            {
                res = sortList2[0];
                sortList2.RemoveAt(0);
            }
            Sort(columnIndex, asc, sortempty, res);
            PartnerTrace.PrintMessageLine($" ------ sort thread end {flag}: {(DateTime.Now - d).TotalSeconds.ToString("0.###")}", TraceType.NormalCommand, true);
        }

        /// <summary>
        /// list 内のレコードを、指定した列により並べ替える
        /// </summary>
        /// <param name="columnIndex"></param>
        /// <param name="asc"></param>
        /// <param name="sortEmpty"></param>
        /// <param name="list"></param>
        private bool Sort(int columnIndex, bool asc, bool sortEmpty, List<SortDataRow> list)
        {
            bool ret = false;

            #region 挿入ソート

            //頭の数字列が入力されてたら，Tagに入れておく
            bool isTag = MainSetting.isPresetSortNumber;
            // With numeric sorting on, each cell that parses as ulong gets its value in Tag. "10"
            // then sorts after "9", whereas as text it would sort before it.
            if (isTag)
            {
                foreach (SortDataRow r in list)
                {
                    ulong t;
                    if (ulong.TryParse(r.R[columnIndex].ToString(), out t))
                    {
                        r.Tag = t;
                    }
                }
            }

            // Insertion sort: each row goes where FindPositionInList places it, after rows that
            // compare equal, so equal rows keep their order.
            List<SortDataRow> res = new List<SortDataRow>();
            foreach (SortDataRow r in list)
            {
                int position = FindPositionInList(res, r, asc, sortEmpty);
                if (position < 0 || position > res.Count) continue;
                res.Insert(position, r);
            }
            // The same List object is refilled, which lets sortList see the sorted chunk.
            list.Clear();
            list.AddRange(res);

            #endregion

            return ret;
        }
        /// <summary>
        /// リスト内を比較して挿入位置を探す
        /// </summary>
        /// <param name="desList"></param>
        /// <param name="r"></param>
        /// <param name="asc"></param>
        /// <param name="sortEmpty"></param>
        /// <returns></returns>
        private int FindPositionInList(List<SortDataRow> desList, SortDataRow r, bool asc, bool sortEmpty)
        {
            // Counts how many leading rows r should follow. Ascending, it passes rows that are
            // less than or equal to r and stops at the first greater one. Descending, it passes
            // rows that are greater than or equal to r and stops at the first one that r is
            // greater than.
            int position = 0;
            foreach (SortDataRow kr in desList)
            {
                int c = CompareRowEx(r, kr, asc, sortEmpty);
                if (asc)
                {
                    if (c >= 0) position++;
                    if (c < 0) break;
                }
                else
                {
                    if (c > 0) break;
                    if (c <= 0) position++;
                }
            }
            return position;
        }
        /// <summary>
        /// 二つ行を比較
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        /// <param name="asc"></param>
        /// <param name="sortEmpty"></param>
        /// <returns></returns>
        private int CompareRowEx(SortDataRow r1, SortDataRow r2, bool asc, bool sortEmpty)
        {
            // Returns the sign of r1 against r2 under the sort rules. Tagged values compare as
            // numbers, and a number compares below non-empty text. When one side is empty, the
            // result is chosen so that, ascending, empties go first with sortEmpty and last
            // without; descending, empties go last.
            int ret = 0;

            bool s1 = r1.Tag != null;
            UInt64 v1 = 0;
            if (s1)
            {
                v1 = (UInt64)r1.Tag;
            }
            string t1 = "";
            if (!s1)
            {
                t1 = r1.R[columnIndex].ToString();
            }

            bool s2 = r2.Tag != null;
            UInt64 v2 = 0;
            if (s2)
            {
                v2 = (UInt64)r2.Tag;
            }
            string t2 = "";
            if (!s2)
            {
                t2 = r2.R[columnIndex].ToString();
            }

            // Example ascending without sortEmpty over "b", "" and "a": "" against "b" gives 1, so
            // it goes after "b"; "a" against "b" gives -1, so the list becomes "a", "b", "".
            if (s1 && s2)
            {
                if (v1 > v2) ret = 1;
                else if (v1 == v2) ret = 0;
                else ret = -1;
            }
            else if (s1)
            {
                if (t2 == "")
                {
                    if (asc)
                    {
                        if (sortEmpty)
                        {
                            return 1;
                        }
                        else
                        {
                            ret = -1;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                else
                {
                    ret = -1;
                }
            }
            else if (s2)
            {
                if (t1 == "")
                {
                    if (asc)
                    {
                        if (sortEmpty)
                        {
                            ret = -1;
                        }
                        else
                        {
                            return 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
                else
                {
                    ret = 1;
                }
            }
            else
            {
                if (t1 != "" && t2 != "")
                {
                    // string.Compare uses the current culture.
                    ret = string.Compare(t1, t2);
                }
                else if (t1 != "")
                {
                    if (asc)
                    {
                        if (sortEmpty)
                        {
                            return 1;
                        }
                        else
                        {
                            ret = -1;
                        }
                    }
                    else
                    {
                        return 1;
                    }
                }
                else if (t2 != "")
                {
                    if (asc)
                    {
                        if (sortEmpty)
                        {
                            ret = -1;
                        }
                        else
                        {
                            ret = 1;
                        }
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// 行をコピー
        /// </summary>
        /// <param name="r1"></param>
        /// <param name="r2"></param>
        private void CopyRow(SortDataRow r1, SortDataRow r2)
        {
            // Rows with different column counts are left untouched. Values are copied as strings
            // and converted back by each column's type, which is how the long flag survives the
            // copy.
            if (r1.R.ItemArray.Length != r2.R.ItemArray.Length) return;
            for (int i = 0; i < r1.R.ItemArray.Length; i++)
            {
                r2.R[i] = r1.R[i].ToString();
            }
            r2.Tag = r1.Tag;
        }
        #endregion

        #region プリセットグループ -xx-2019.04.02-
        public bool IsUseGroup(int groupId)
        {
            // While a group filter is shown, filtered-out rows exist only in the backup, so the
            // backup extensions are searched instead.
            var dic = this.rowExtsDic;
            //グループ表示用のバックアップ情報があれば、そちらを見る
            if (backupPresetData != null)
            {
                dic = backupPresetExt;
            }
            foreach (var kvp in dic)
            {
                if (kvp.Value.groupId == groupId) return true;
            }
            return false;
        }
        /// <summary>
        /// True if any of the listed groups is used by some row.
        /// </summary>
        public bool IsUseGroup(List<int> groupIdList)
        {
            foreach (int l in groupIdList)
            {
                if (IsUseGroup(l)) return true;
            }
            return false;
        }
        #endregion
        #region Undo -xx-2019.04.02-
        /// <summary>
        /// Undo store entry point; it writes the same format as UndoWrite.
        /// </summary>
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            // データ
            UndoWrite(write, et);
        }
        /// <summary>
        /// Undo store entry point; it reads the same format through UndoRead.
        /// </summary>
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            // データ
            UndoRead(read, et);
        }
        #endregion

        #region プリセットグループ操作 -xx-2019.04.02-
        /// <summary>
        /// Counts rows whose PresetNo parses as uint; "-3", "abc" and blank cells are not counted.
        /// </summary>
        public int GetPresetCount()
        {
            int c = 0;
            foreach (DataRow r in this.data.Rows)
            {
                if (r["PresetNo"] == null || r["PresetNo"] == System.DBNull.Value) continue;
                string sv = r["PresetNo"].ToString();
                if (sv == "") continue;
                uint v;
                if (!uint.TryParse(sv, out v)) continue;
                c++;
            }
            return c;
        }
        /// <summary>
        /// プリセットテーブルの初期化
        /// </summary>
        /// <param name="inputs"></param>
        public void InitCopyPreset(List<LayoutInputStruct> inputs)
        {

            // Existing columns are kept, so calling this again only adds new ids.
            inputs.ForEach(ip =>
            {
                this.AddColumn(ip.id, ip.caption);
            });
        }
        /// <summary>
        /// Same as InitCopyPreset: adds missing columns for the given inputs.
        /// </summary>
        public void InitBeefPreset(List<LayoutInputStruct> inputs)
        {
            inputs.ForEach(ip =>
            {
                this.AddColumn(ip.id, ip.caption);
            });

        }
        /// <summary>
        /// プリセットの中を、全グループまたは指定グループのみにする
        /// 0は戻す
        /// </summary>
        /// <param name="p"></param>
        public void SetPresetGroupData(int p)
        {
            // Every filter call starts from the full set. The first call saves data, extensions,
            // column widths and preset row heights to the backup; later calls restore from it;
            // only then are rows removed, so filters never stack. Example: groups 0, 1, 2, 1 with
            // p = 1 keep rows 1 and 3; p = 2 next restores four rows and keeps row 2; p = 0
            // restores everything and drops the backup.
            if (p == 0)
            {
                if (backupPresetData != null)
                {
                    backupPresetData.AcceptChanges();
                    data = backupPresetData.Copy();
                    backupPresetData.Dispose();
                    backupPresetData = null;
                    rowExtsDic.Clear();
                    backupPresetExt.ToList().ForEach(k =>
                    {
                        rowExtsDic[k.Key] = k.Value;
                    });
                    columnWidths.Clear();
                    backupColumnWidths.ToList().ForEach(t =>
                    {
                        columnWidths[t.Key] = t.Value;
                    });
                    preset_rowHeights.Clear();
                    backupRowHeights.ToList().ForEach(t =>
                    {
                        preset_rowHeights[t.Key] = t.Value;
                    });
                }
            }
            else if (p < 0)
            {
                // A negative p keeps only rows whose group id is 0 or below.
                if (this.backupPresetData == null)
                {
                    data.AcceptChanges();
                    this.backupPresetData = data.Copy();
                    backupPresetExt.Clear();
                    rowExtsDic.ToList().ForEach(k =>
                    {
                        backupPresetExt[k.Key] = k.Value;
                    });
                    backupColumnWidths.Clear();
                    columnWidths.ToList().ForEach(t =>
                    {
                        backupColumnWidths[t.Key] = t.Value;
                    });
                    backupRowHeights.Clear();
                    preset_rowHeights.ToList().ForEach(t =>
                    {
                        backupRowHeights[t.Key] = t.Value;
                    });
                }
                else
                {
                    backupPresetData.AcceptChanges();
                    data = backupPresetData.Copy();
                    rowExtsDic.Clear();
                    backupPresetExt.ToList().ForEach(k =>
                    {
                        rowExtsDic[k.Key] = k.Value;
                    });
                    columnWidths.Clear();
                    backupColumnWidths.ToList().ForEach(t =>
                    {
                        columnWidths[t.Key] = t.Value;
                    });
                    preset_rowHeights.Clear();
                    backupRowHeights.ToList().ForEach(t =>
                    {
                        preset_rowHeights[t.Key] = t.Value;
                    });
                }

                // Rows are removed from the end so indexes stay valid. Each removed row's
                // extension leaves rowExtsDic, while the backup still holds it.
                for (int i = data.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = data.Rows[i];
                    long l = (long)row["Preset_Row_Flag"];
                    short gid = rowExtsDic[l].groupId;
                    if (gid > 0)// 0番は除外した状態が「-1」なので
                    {
                        data.Rows.RemoveAt(i);
                        rowExtsDic.Remove(l);
                    }
                }
            }
            else
            {
                // A positive p keeps only rows of that exact group.
                if (this.backupPresetData == null)
                {
                    data.AcceptChanges();
                    this.backupPresetData = data.Copy();
                    backupPresetExt.Clear();
                    rowExtsDic.ToList().ForEach(k =>
                    {
                        backupPresetExt[k.Key] = k.Value;
                    });
                    backupColumnWidths.Clear();
                    columnWidths.ToList().ForEach(t =>
                    {
                        backupColumnWidths[t.Key] = t.Value;
                    });
                    backupRowHeights.Clear();
                    preset_rowHeights.ToList().ForEach(t =>
                    {
                        backupRowHeights[t.Key] = t.Value;
                    });
                }
                else
                {
                    backupPresetData.AcceptChanges();
                    data = backupPresetData.Copy();
                    rowExtsDic.Clear();
                    backupPresetExt.ToList().ForEach(k =>
                    {
                        rowExtsDic[k.Key] = k.Value;
                    });

                    columnWidths.Clear();
                    backupColumnWidths.ToList().ForEach(t =>
                    {
                        columnWidths[t.Key] = t.Value;
                    });
                    preset_rowHeights.Clear();
                    backupRowHeights.ToList().ForEach(t =>
                    {
                        preset_rowHeights[t.Key] = t.Value;
                    });
                }
                for (int i = data.Rows.Count - 1; i >= 0; i--)
                {
                    DataRow row = data.Rows[i];
                    long l = (long)row["Preset_Row_Flag"];
                    short gid = rowExtsDic[l].groupId;
                    if (gid != p)
                    {
                        data.Rows.RemoveAt(i);
                        rowExtsDic.Remove(l);
                    }
                }
            }
        }
        /// <summary>
        /// List form. An empty list restores the full set and ends the filter. Otherwise the same
        /// backup-or-restore step runs first, and then only rows whose group id is in ids stay.
        /// </summary>
        public void SetPresetGroupData(List<int> ids)
        {
            if (ids.Count == 0)
            {
                if (this.backupPresetData != null)
                {
                    backupPresetData.AcceptChanges();
                    data = backupPresetData.Copy();
                    backupPresetData.Dispose();
                    backupPresetData = null;
                    rowExtsDic.Clear();
                    backupPresetExt.ToList().ForEach(k =>
                    {
                        rowExtsDic[k.Key] = k.Value;
                    });
                    columnWidths.Clear();
                    backupColumnWidths.ToList().ForEach(t =>
                    {
                        columnWidths[t.Key] = t.Value;
                    });
                    preset_rowHeights.Clear();
                    backupRowHeights.ToList().ForEach(t =>
                    {
                        preset_rowHeights[t.Key] = t.Value;
                    });
                }
                return;
            }
            if (this.backupPresetData == null)
            {
                data.AcceptChanges();
                this.backupPresetData = data.Copy();
                backupPresetExt.Clear();
                rowExtsDic.ToList().ForEach(k =>
                {
                    backupPresetExt[k.Key] = k.Value;
                });
                backupColumnWidths.Clear();
                columnWidths.ToList().ForEach(t =>
                {
                    backupColumnWidths[t.Key] = t.Value;
                });
                backupRowHeights.Clear();
                preset_rowHeights.ToList().ForEach(t =>
                {
                    backupRowHeights[t.Key] = t.Value;
                });
            }
            else
            {
                backupPresetData.AcceptChanges();
                data = backupPresetData.Copy();
                rowExtsDic.Clear();
                backupPresetExt.ToList().ForEach(k =>
                {
                    rowExtsDic[k.Key] = k.Value;
                });
                columnWidths.Clear();
                backupColumnWidths.ToList().ForEach(t =>
                {
                    columnWidths[t.Key] = t.Value;
                });
                preset_rowHeights.Clear();
                backupRowHeights.ToList().ForEach(t =>
                {
                    preset_rowHeights[t.Key] = t.Value;
                });
            }
            for (int i = data.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = data.Rows[i];
                long l = (long)row["Preset_Row_Flag"];
                short gid = rowExtsDic[l].groupId;
                if (!ids.Contains(gid))
                {
                    data.Rows.RemoveAt(i);
                    rowExtsDic.Remove(l);
                }
            }
        }

        #endregion

        #region プログラム処理 -xx-2019.04.02-

        /// <summary>
        /// 2.4.1 自由形状印刷チェック用
        /// </summary>
        public void ResetCustomLayoutRow()
        {
            // Leaves exactly one row with an empty PresetNo. An empty table gets one row, extra
            // rows are removed, and the other cells of the kept row stay as they were.
            if (data.Rows.Count <= 0)
            {
                InitRowCount(1);
            }
            if (data.Rows.Count > 1)
            {
                RemoveRows(1, data.Rows.Count - 1, out var tt);
                // RemoveRows swaps in a copy and returns the old table, which is disposed here on
                // a background task.
                Task.Run(() => { tt.Dispose(); });
            }
            data.Rows[0]["PresetNo"] = "";
        }
        #endregion

        #region 画像 -xx-2019.04.02-

        /// <summary>
        /// Looks only at image items that take input and have a column. A cell that parses as an
        /// int equal to id counts as a use.
        /// </summary>
        public bool IsUseImage(int id)
        {
            Layout lyt = this.owner.owner.layoutManager.GetLayout(this.layoutid);
            if (lyt == null) return false;
            ChildLayout cLyt = lyt.GetCurrentChildLayout();
            List<LayoutItemBase> lst = cLyt.items.ToList();

            foreach (LayoutItemBase item in lst)
            {
                ImageItem imgItem = item as ImageItem;
                if (imgItem == null) continue;
                if (!imgItem.IsImage()) continue;
                if (!item.IsDataSourceInput()) continue;
                if (!ContainsColumn(item.itemBase.id)) continue;
                int val;
                foreach (DataRow row in data.Rows)
                {
                    object obj = row[item.itemBase.id];
                    if (obj == null) continue;
                    string vv = obj.ToString();
                    if (string.IsNullOrEmpty(vv)) continue;
                    if (!int.TryParse(vv, out val)) continue;
                    if (val == id) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Rewrites matching cells in the same columns; a newId of zero or below clears them to "".
        /// </summary>
        public void ReplaceImageId(int oldId, int newId)
        {
            Layout lyt = this.owner.owner.layoutManager.GetLayout(this.layoutid);
            if (lyt == null) return;
            ChildLayout cLyt = lyt.GetCurrentChildLayout();
            List<LayoutItemBase> lst = cLyt.items.ToList();

            foreach (LayoutItemBase item in lst)
            {
                ImageItem imgItem = item as ImageItem;
                if (imgItem == null) continue;
                if (!imgItem.IsImage()) continue;
                if (!item.IsDataSourceInput()) continue;
                if (!ContainsColumn(item.itemBase.id)) continue;
                int val;
                foreach (DataRow row in data.Rows)
                {
                    object obj = row[item.itemBase.id];
                    if (obj == null) continue;
                    string vv = obj.ToString();
                    if (string.IsNullOrEmpty(vv)) continue;
                    if (!int.TryParse(vv, out val)) continue;
                    if (val == oldId)
                    {
                        // Only cells that parse as an int equal to oldId change; other values stay
                        // as they are.
                        row[item.itemBase.id] = newId > 0 ? newId.ToString() : "";
                    }
                }
            }
        }
        #endregion

        #region csv書き込み（ファイル） -xx-2019.04.02-
        /// <summary>
        /// Writes the preset as CSV. On a copy of the table, image numbers in imgList columns are
        /// swapped for their captions. Rows are then written with PresetNo first and the
        /// input-order columns after, every value quoted.
        /// </summary>
        public void WriteCSVFileToOutport(string fileName, List<LayoutInputStruct> inputOrder, List<string> imgList)
        {
            // データを画像番号→キャプションに変更する
            data.AcceptChanges();
            DataTable tmpDt = data.Copy();
            // Maps image number strings to captions; cells with no entry keep their number.
            Dictionary<string, string> imgDic = owner.owner.imageManager.GetImageNo_Caption();
            foreach (DataRow row in tmpDt.Rows)
            {
                foreach (DataColumn col in tmpDt.Columns)
                {
                    if (imgList.Contains(col.ColumnName) && row[col] != null)
                    {
                        string id = row[col].ToString();
                        if (imgDic.ContainsKey(id))
                        {
                            row[col] = imgDic[id];
                        }
                    }
                }
            }
            //instance a new file
            var fi = new FileInfo(fileName);

            List<string> colName = new List<string>();
            colName.Add("PresetNo");
            //列名をcsv順に格納
            foreach (var csvData in inputOrder)
            {
                colName.Add(csvData.id);
            }

            // FileMode.Create replaces any existing file.
            using (var fs = new FileStream(fi.FullName, FileMode.Create, FileAccess.Write))
            {
                // 最終出力行番号
                int lastRowNo = -1;


                // 1行づつ順次StringBuilderに追加し、csvの形式にする
                var str = new StringBuilder();
                // Only rows with a PresetNo trigger output, but blank rows before them are written
                // too, so row positions are kept. Blank rows after the last numbered row are
                // dropped. Example: rows blank, 1, blank, blank, 2, blank write rows 0 to 4.
                for (int i = 0; i < tmpDt.Rows.Count; i++)
                {
                    DataRow row = tmpDt.Rows[i];

                    // PresetNoがあったら
                    if ((row["PresetNo"] != null) && (row["PresetNo"] != DBNull.Value) && (row["PresetNo"].ToString().Trim() != ""))
                    {
                        // 現在位置の一つ前のインデックスが最終出力行番号と同じであったら、
                        // 間を飛ばさずに詰めて出力
                        if (i == lastRowNo + 1)
                        {
                            // 改行を行う必要がないため非処理
                        }
                        else
                        {
                            // 今回出力する行番号-最終出力行番号分、以下の処理を行う
                            for (int s = lastRowNo + 1; s < i; s++)
                            {
                                for (int j = 0; j < colName.Count; j++)
                                {
                                    string columnName = colName[j];
                                    string value = "";
                                    if (tmpDt.Columns.Contains(columnName))
                                    {
                                        value = tmpDt.Rows[s][columnName].ToString();
                                    }
                                    else
                                    {
                                        // A name missing from the table falls back to the column
                                        // at the same position j in the copy.
                                        value = tmpDt.Rows[s][j].ToString();
                                    }
                                    str.Append("\"");
                                    // Quotes are doubled, and CRLF or a bare CR becomes LF inside
                                    // the quoted field.
                                    value = value.Replace("\"", "\"\"");
                                    value = value.Replace("\r\n", "\n");
                                    value = value.Replace("\r", "\n");
                                    str.Append(value);
                                    str.Append("\",");
                                }

                                // 最後にデリミタがついているので、削除する
                                if (str.Length > 1)
                                {
                                    // Removes the comma after the last field of the line.
                                    str.Remove(str.Length - 1, 1);
                                }

                                // 改行追加
                                str.Append("\r\n");
                            }
                        }

                        //列データを1行にまとめる
                        for (int j = 0; j < colName.Count; j++)
                        {
                            string columnName = colName[j];
                            string value = "";
                            if (tmpDt.Columns.Contains(columnName))
                            {
                                value = tmpDt.Rows[i][columnName].ToString();
                            }
                            else
                            {
                                value = tmpDt.Rows[i][j].ToString();
                            }
                            str.Append("\"");
                            value = value.Replace("\"", "\"\"");
                            value = value.Replace("\r\n", "\n");
                            value = value.Replace("\r", "\n");
                            str.Append(value);
                            str.Append("\",");
                        }

                        // 最後にデリミタがついているので、削除する
                        if (str.Length > 1)
                        {
                            str.Remove(str.Length - 1, 1);
                        }

                        // 改行を追加
                        str.Append("\r\n");

                        // 最終出力行番号更新
                        lastRowNo = i;
                    }
                }

                // バイト配列化
                string s1 = str.ToString();
                // The text is encoded with the EncodeTransfer from DataCenter.GetET() before
                // writing.
                byte[] mojiCode = DataCenter.GetET().GetBytes(s1);

                // 書き込み
                fs.Write(mojiCode, 0, mojiCode.Length);
            }
        }
        #endregion

        #region カスタム自由形状用 -xx-2019.04.02-
        /// <summary>
        /// Adds missing columns for the given inputs; existing ones are kept.
        /// </summary>
        public void InitCustomPreset(List<LayoutInputStruct> inputs)
        {
            inputs.ForEach(ip =>
            {
                this.AddColumn(ip.id, ip.caption);
            });
        }
        #endregion

        #region 行フラグの操作  -xx-2019.04.02-
        /// <summary>
        /// RowFlagの取得;
        /// </summary>
        /// <returns></returns>
        public static long GetRowFlag()
        {
            // Returns the current counter and then bumps it. The counter is static, so flags are
            // unique across every Preset in the process, starting from 0.
            long v = rowFlag;
            rowFlag++;
            return v;
        }
        /// <summary>
        /// Always records an error, but records a non-error only for a cell that already has an
        /// entry, so clearing never adds keys. Example: (42, "A", false) with no entry for 42 does
        /// nothing; after (42, "A", true), the same false call sets the entry to false.
        /// </summary>
        public void SetCellError(long rowFlag, string columnKey, bool isError)
        {
            lock (this.errCellDics)
            {
                if (!this.errCellDics.ContainsKey(columnKey))
                {
                    this.errCellDics[columnKey] = new Dictionary<long, bool>();
                }
                if (this.errCellDics[columnKey].ContainsKey(rowFlag) || isError)
                {
                    this.errCellDics[columnKey][rowFlag] = isError;
                }
            }
        }
        /// <summary>
        /// Creates an empty dictionary on first use and returns the live inner one, so writes
        /// through it show in errCellDics.
        /// </summary>
        public Dictionary<long, bool> GetErrorDic(string columnKey)
        {
            lock (this.errCellDics)
            {
                if (!this.errCellDics.ContainsKey(columnKey))
                {
                    this.errCellDics[columnKey] = new Dictionary<long, bool>();
                }
                return this.errCellDics[columnKey];
            }
        }

        /// <summary>
        /// Column key, then row flag, then error. RemoveRows, RemoveColumn and ResetRowFlag keep it
        /// in step with the rows and columns.
        /// </summary>
        public Dictionary<string, Dictionary<long, bool>> errCellDics = new Dictionary<string, Dictionary<long, bool>>();
        /// <summary>
        /// Column key, then row flag, then same-input warning. It travels with errCellDics in undo
        /// data, copies and ResetRowFlag.
        /// </summary>
        private Dictionary<string, Dictionary<long, bool>> sameCellDics = new Dictionary<string, Dictionary<long, bool>>();
        /// <summary>
        /// Same recording rule as SetCellError: true is always stored, false only over an existing
        /// entry.
        /// </summary>
        public void SetCellSame(long rowFlag, string columnKey, bool isError)
        {
            if (!this.sameCellDics.ContainsKey(columnKey))
            {
                this.sameCellDics[columnKey] = new Dictionary<long, bool>();
            }
            if (this.sameCellDics[columnKey].ContainsKey(rowFlag) || isError)
            {
                this.sameCellDics[columnKey][rowFlag] = isError;
            }
        }
        /// <summary>
        /// Creates an empty dictionary on first use and returns the live one.
        /// </summary>
        public Dictionary<long, bool> GetSameDic(string columnKey)
        {
            if (!this.sameCellDics.ContainsKey(columnKey))
            {
                this.sameCellDics[columnKey] = new Dictionary<long, bool>();
            }
            return this.sameCellDics[columnKey];
        }

        public int GetRowIndexFromRowFlag(long rowFlag)
        {
            return GetRowIndexFromRowFlag(rowFlag, data);
        }
        /// <summary>
        /// Uses DataTable.Select with a filter such as Preset_Row_Flag = '42', where the quoted
        /// value is converted to the column's long type. Returns the index of the first match or
        /// -1.
        /// </summary>
        public static int GetRowIndexFromRowFlag(long rowFlag, DataTable dt)
        {
            DataRow[] drs = dt.Select($"{"Preset_Row_Flag"} = '{rowFlag}'");
            if (drs.Length > 0)
            {
                return dt.Rows.IndexOf(drs[0]);
            }
            return -1;
        }
        public long GetRowFlagFromRowIndex(int rowIndex)
        {
            // The row must exist and its flag must not be DBNull, or the index or the cast throws.
            return (long)data.Rows[rowIndex]["Preset_Row_Flag"];
        }
        public void CheckPresetNo()
        {
            // Clears each row's PresetNo mark, then marks rows whose value is not an int or that
            // owner.owner.CheckPresetNo rejects. Blank cells stay unmarked.
            var ed= GetErrorDic("PresetNo");
            string ret;
            foreach (DataRow row in data.Rows)
            {
                long f = (long)row["Preset_Row_Flag"];
                SetCellError(f, "PresetNo", false);
                object obj = row["PresetNo"];
                if (obj == null || obj == System.DBNull.Value) continue;
                string vv = obj.ToString();
                if (string.IsNullOrEmpty(vv)) continue;
                int val;
                if (int.TryParse(vv, out val))
                {
                    if (!owner.owner.CheckPresetNo(val, out ret))
                    {
                        ed[(long)row["Preset_Row_Flag"]] = true;
                    }
                }
                else
                {
                    ed[(long)row["Preset_Row_Flag"]] = true;
                }
            }
        }

        /// <summary>
        /// Gives every row a new flag and rebuilds rowExtsDic, errCellDics and sameCellDics under
        /// the new keys. Entries whose flag belongs to no row are dropped. Example: rows flagged 7
        /// and 9 might become 100 and 101, and rowExtsDic[7] then moves to key 100.
        /// </summary>
        public void ResetRowFlag()
        {
            Dictionary<long, long> rowTrans = new Dictionary<long, long>();
            for (int i = 0; i < data.Rows.Count; i++)
            {
                var row = data.Rows[i];
                var f = (long)row["Preset_Row_Flag"];
                var nf = GetRowFlag();
                rowTrans[f] = nf;
                row["Preset_Row_Flag"] = nf;
            }
            var nrext = new Dictionary<long, PresetRowExt>();
            var nerr = new Dictionary<string, Dictionary<long, bool>>();
            var nsame = new Dictionary<string, Dictionary<long, bool>>();
            foreach (var kvp in rowTrans)
            {
                if (this.rowExtsDic.ContainsKey(kvp.Key))
                {
                    nrext[kvp.Value] = this.rowExtsDic[kvp.Key];
                }
            }
            foreach (var kvp in this.errCellDics)
            {
                nerr[kvp.Key] = new Dictionary<long, bool>();
                foreach (var kkvp in rowTrans)
                {
                    if (kvp.Value.ContainsKey(kkvp.Key))
                    {
                        nerr[kvp.Key][kkvp.Value] = kvp.Value[kkvp.Key];
                    }
                }
            }
            foreach (var kvp in this.sameCellDics)
            {
                nsame[kvp.Key] = new Dictionary<long, bool>();
                foreach (var kkvp in rowTrans)
                {
                    if (kvp.Value.ContainsKey(kkvp.Key))
                    {
                        nsame[kvp.Key][kkvp.Value] = kvp.Value[kkvp.Key];
                    }
                }
            }
            // The rebuilt dictionaries replace the old ones only after every row has its new flag.
            this.rowExtsDic = nrext;
            this.errCellDics = nerr;
            this.sameCellDics = nsame;

        }
        #endregion

        #region バックアップ用 -xx-2019.04.02-
        /// <summary>
        /// Not null while a group filter is shown; holds the full table that SetPresetGroupData
        /// restores.
        /// </summary>
        public DataTable backupPresetData = null;
        /// <summary>
        /// The full extensions, column widths and preset row heights saved with backupPresetData,
        /// restored together with it.
        /// </summary>
        public Dictionary<long, PresetRowExt> backupPresetExt = new Dictionary<long, PresetRowExt>();
        public Dictionary<string, int> backupColumnWidths = new Dictionary<string, int>();
        public Dictionary<long, int> backupRowHeights = new Dictionary<long, int>();
        #endregion
    }
}
