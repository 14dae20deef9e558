/*
 * Holds one table of preset rows along with per-row extension objects, per-cell error flags,
 * column widths and row heights, all tied to rows through the long value in the Preset_Row_Flag
 * column. Row edits (insert, append, remove) work on a committed copy of the table by default and
 * return the replaced table through an out parameter, while updating the shared extension and
 * error dictionaries in place. UndoWrite serializes the table, the extensions and the grid sizes
 * into three tagged sections built on parallel tasks, and UndoRead parses the same layout back, so
 * both sides must change together. Large tables and extension sets are split into chunks of 50000
 * entries that are encoded concurrently and put back together in order.
 */
using neoXPartner;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace neoXPartner
{
    /// <summary>
    /// 目录之数据行集合。
    /// </summary>
    public class AllPresetDataTable : IUndoData, IUndoWrite, IDisposable
    {
        /// <summary>
        /// 数据行集合本身数据。
        /// </summary>
        public DataTable data = new DataTable("preset");

        /// <summary>
        /// 数据行集合的数据行扩充数据字典。
        /// </summary>
        public Dictionary<long, PresetRowExt> rowExtsDic = new Dictionary<long, PresetRowExt>();

        /// <summary>
        /// 单元格错误状态字典。
        /// </summary>
        public Dictionary<string, Dictionary<long, bool>> errCellDics = new Dictionary<string, Dictionary<long, bool>>();

        /// <summary>
        /// 列宽字典。
        /// </summary>
        public Dictionary<string, int> columnWidths = new Dictionary<string, int>();

        /// <summary>
        /// 行高字典。
        /// </summary>
        public Dictionary<long, int> rowHeights = new Dictionary<long, int>();

        /// <summary>
        /// 数据行集合的“伙伴id”。
        /// 该属性值用于区分当前集合是否和伙伴（服务端或客户端）的集合“同一”。
        /// 服务端寄存器中的集合和本导入器中的集合，如果属性值一致，那么就是“同一”集合。
        /// </summary>
        PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// 数据行集合的“伙伴id”。
        /// 该属性值用于区分当前集合是否和伙伴（服务端或客户端）的集合“同一”。
        /// 服务端寄存器中的集合和本导入器中的集合，如果属性值一致，那么就是“同一”集合。
        /// </summary>
        public string partnerId { get => guid.guid; set => guid.guid = value; }

        /// <summary>
        /// 克隆，生成一个自身的副本。
        /// </summary>
        /// <returns>生成的集合副本。</returns>
        public AllPresetDataTable Copy()
        {
            // Copy and CopyTo produce the same state; Copy only supplies a fresh target.
            var ret = new AllPresetDataTable();
            this.CopyTo(ret);
            return ret;
        }

        /// <summary>
        /// 克隆，生成一个自身的副本。
        /// </summary>
        /// <param name="dest">生成集合副本的目标。</param>
        /// <returns>生成的集合副本。</returns>
        public void CopyTo(AllPresetDataTable dest)
        {
            //复制数据行集合本身数据。
            dest.guid = guid.Copy();
            // Commits pending changes on the source before copying, so the copy holds only current
            // rows in the Unchanged state; this also changes the row states of this table itself.
            this.data.AcceptChanges();
            dest.data = this.data.Copy();

            //复制数据行集合的数据行扩充数据字典。
            dest.rowExtsDic.Clear();

            // Snapshots with ToList before iterating; entries are assigned as they are, with no
            // call on PresetRowExt to duplicate them.
            rowExtsDic.ToList().ForEach(k =>
            {
                dest.rowExtsDic[k.Key] = k.Value;
            });

            //复制单元格错误状态字典。
            dest.errCellDics.Clear();

            errCellDics.ToList().ForEach(k =>
            {
                // Each column gets a new inner dictionary, so later error changes on the copy do
                // not reach the source's inner dictionaries.
                dest.errCellDics[k.Key] = new Dictionary<long, bool>();
                k.Value.ToList().ForEach(kk =>
                {
                    dest.errCellDics[k.Key][kk.Key] = kk.Value;
                });
            });

            //复制列宽字典。
            dest.columnWidths.Clear();

            // Widths and heights are plain values, copied entry by entry after the target is
            // cleared.
            columnWidths.ToList().ForEach(k =>
            {
                dest.columnWidths[k.Key] = k.Value;
            });

            //复制行高字典。
            dest.rowHeights.Clear();

            rowHeights.ToList().ForEach(k =>
            {
                dest.rowHeights[k.Key] = k.Value;
            });
        }

        /// <summary>
        /// 根据一个行标识获取其在数据集合中的索引位置。
        /// </summary>
        /// <param name="rowFlag">目标行标识。</param>
        /// <returns>行索引。</returns>
        public int GetRowIndexFromRowFlag(long rowFlag)
        {
            // DataTable.Select evaluates a filter such as Preset_Row_Flag = '42'; only the first
            // match is used, and Rows.IndexOf then scans the rows for its position.
            var rows = this.data.Select(string.Format("{0} = '{1}'", "Preset_Row_Flag", rowFlag));
            if (rows.Length > 0)
            { return this.data.Rows.IndexOf(rows[0]); }
            // -1 means no row carries this flag; a table without the Preset_Row_Flag column makes
            // Select throw instead.
            return -1;
        }

        /// <summary>
        /// 根据某位置行的行索引在数据集合中获取对应的行标识。
        /// </summary>
        /// <param name="rowIndex">目标行索引。</param>
        /// <returns>行标识。</returns>
        public long GetRowFlagFromRowIndex(int rowIndex)
        {
            // Throws for an index outside the rows, and the cast throws if the cell holds DBNull.
            return (long)this.data.Rows[rowIndex]["Preset_Row_Flag"];
        }

        #region Undo/Redo

        /// <summary>
        /// 读撤消/重做缓冲区。
        /// </summary>
        /// <param name="read">撤消/重做缓冲区，即PartnerBuffer。</param>
        /// <param name="et">编码转换规则。</param>
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            this.UndoRead(read, et);
        }

        /// <summary>
        /// 读撤消/重做缓冲区。
        /// </summary>
        /// <param name="read">撤消/重做缓冲区，即PartnerBuffer。</param>
        /// <param name="et">编码转换规则。</param>
        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // The layout read here is the one UndoWrite produces: an int total length, a header of
            // undo_headSize bytes holding the section count, then for each section a uint type
            // tag, an int length and the section body.
            int len = read.ReadInt();
            var pb0 = PartnerBuffer.MakeAPartnerBuffer(read, len);
            // The header is taken as a fixed undo_headSize-byte block even though only its first
            // int is read, so section parsing in pb0 starts right after those bytes.
            var pbuffer = PartnerBuffer.MakeAPartnerBuffer(pb0, AllPresetDataTable.undo_headSize);

            int num = pbuffer.ReadInt();
            pbuffer.Dispose();

            var taskList = new List<Task>();

            // Sections are carved out one after another on this thread because each starts where
            // the previous one ends; only their decoding runs in parallel.
            for (int i = 0; i < num; i++)
            {
                // Sections are matched by their type tag, not by position, because UndoWrite
                // appends them in whichever order its tasks finish.
                var pty = (Preset.PresetUndoEnum)pb0.ReadUint();
                var len0 = pb0.ReadInt();
                var pbb = PartnerBuffer.MakeAPartnerBuffer(pb0, len0);

                // The three kinds write disjoint state (data with errCellDics, rowExtsDic,
                // columnWidths with rowHeights), so the tasks do not touch the same fields; a tag
                // matching none of them leaves its section unread.
                var task = Task.Run(() =>
                {
                    //数据。
                    if (pty == Preset.PresetUndoEnum.Data)
                    {
                        // The returned value serves as the start time for the elapsed seconds
                        // logged afterwards.
                        var dt = PartnerTrace.PrintMessageLine(" ------ Data start...", TraceType.Undo | TraceType.Redo);

                        this.ReadData(pbb, et);

                        PartnerTrace.PrintMessageLine(" ------ Data: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo);
                    }

                    //扩充。
                    if (pty == Preset.PresetUndoEnum.RowExt)
                    {
                        var dt = PartnerTrace.PrintMessageLine(" ------ Ext start...", TraceType.Undo | TraceType.Redo);
                        this.ReadExt(pbb, et);
                        
                        PartnerTrace.PrintMessageLine(" ------ Ext: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo);
                    }

                    //格子属性。
                    if (pty == Preset.PresetUndoEnum.Grid)
                    {
                        var dt = PartnerTrace.PrintMessageLine(" ------ Grid start...", TraceType.Undo | TraceType.Redo);
                        this.ReadGrid(pbb, et);
                        
                        PartnerTrace.PrintMessageLine(" ------ Grid: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo);
                    }
                });
                taskList.Add(task);
            }
            // Waiting on every task means all state is replaced before UndoRead returns; an
            // exception inside a task surfaces here as an AggregateException.
            taskList.ForEach(t =>
            {
                t.Wait();
            });

            pb0.Dispose();
        }

        /// <summary>
        /// 撤消/重做之：读数据。
        /// </summary>
        /// <param name="pbr">撤消/重做缓冲区。</param>
        /// <param name="et">编码转换规则。</param>
        void ReadData(PartnerBuffer pbr, EncodeTransfer et)
        {
            // Total row count as written by WriteData; the merged table's size comes from the
            // chunks that follow.
            var taboDataNum = pbr.ReadInt();

            var pbDic = new Dictionary<int, PartnerBuffer>();

            int tabeNum = pbr.ReadInt();

            var taskList = new List<Task>();

            // All chunk buffers are carved out sequentially before any task starts, which also
            // leaves pbr at the error-cell data read further below.
            for (int i = 0; i < tabeNum; i++)
            {
                var len = pbr.ReadInt();
                var pb = PartnerBuffer.MakeAPartnerBuffer(pbr, len);

                // WriteData emits chunks starting from the end of the table, so keys are reversed
                // here to put the first rows under key 0: with 120000 rows, the first chunk
                // written holds rows 70000 to 119999 and is stored under key 2, while the
                // 20000-row chunk holding rows 0 to 19999 lands under key 0.
                pbDic[tabeNum - i - 1] = pb;
            }

            var tblDic = new Dictionary<int, DataTable>();
            taskList = new List<Task>();

            // Each task parses only its own chunk buffer; tblDic is the one structure the tasks
            // share.
            foreach (var pbd in pbDic)
            {
                var task = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(string.Format(" --------- Data {0} start...", pbd.Key), TraceType.Undo | TraceType.Redo);

                    // Each chunk body is an int byte count followed by the XML written by
                    // DataTable.WriteXml together with its schema.
                    var len1 = pbd.Value.ReadInt();
                    // DTD processing is prohibited and no resolver is set, so the XML cannot pull
                    // in external entities or documents.
                    using (var ms = pbd.Value.ReadMemoryStream(len1))
                    using (var xr = XmlReader.Create(ms, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                    {
                        // Clone copies only the schema of the current table, giving ReadXml typed
                        // columns to fill.
                        var tbl = this.data.Clone();
                        tbl.ReadXml(xr);
                        // Dictionary is not thread-safe, so each task takes the lock before
                        // storing its table.
                        lock (tblDic) { tblDic[pbd.Key] = tbl; }
                    }

                    PartnerTrace.PrintMessageLine(string.Format(" --------- Data {0}: ", pbd.Key) + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo);
                });
                taskList.Add(task);
            }

            taskList.ForEach(tt =>
            {
                tt.Wait();
            });

            // Merging in ascending key order restores the original row order. The first chunk is
            // copied and later chunks are imported after it. If no chunk was read, data becomes
            // an empty table with the current schema.
            this.data = tblDic.Count > 0 ? null : this.data.Clone();
            for (int i = 0; i < tblDic.Count; i++)
            {
                // Indexing from 0 to Count-1 relies on the keys being exactly 0 to tabeNum-1,
                // which the reversal above provides.
                var tbl = tblDic[i];
                if (this.data == null)
                {
                    this.data = tbl.Copy();
                }
                else
                {
                    foreach (DataRow row in tbl.Rows)
                    { this.data.ImportRow(row); }
                }
            }

            //读取单元格错误状态字典数据。
            var len11 = pbr.ReadInt();
            // Error flags are replaced wholesale: a column count, then per column its key, a pair
            // count and (row flag, bool) pairs, in the order WriteData wrote them.
            this.errCellDics.Clear();
            for (int n = 0; n < len11; n++)
            {
                var columnKey = pbr.ReadString(et);
                this.errCellDics[columnKey] = new Dictionary<long, bool>();
                var len2 = pbr.ReadInt();
                for (int i = 0; i < len2; i++)
                {
                    var rf = pbr.ReadLong();
                    var ie = pbr.ReadBool();
                    this.errCellDics[columnKey][rf] = ie;
                }
            }
        }

        /// <summary>
        /// 撤消/重做之：读扩充。
        /// </summary>
        /// <param name="pbr">撤消/重做缓冲区。</param>
        /// <param name="et">编码转换规则。</param>
        void ReadExt(PartnerBuffer pbr, EncodeTransfer et)
        {
            // The old extensions are dropped first, so a count of zero or less leaves the
            // dictionary empty.
            this.rowExtsDic.Clear();

            var rowExtsDicCount = pbr.ReadInt();
            if (rowExtsDicCount <= 0)
            {
                return;
            }

            //当有拷贝大量行的时候，转成DataTable可能发生跨线程引用的问题，加大RowExtNum分解文件数量上限，避免该问题。
            int RowExtNum = 50000;

            var rlist = new Dictionary<int, List<KeyValuePair<long, PresetRowExt>>>();

            var taskList = new List<Task>();

            // The per-entry size is taken from the section length minus the 4 bytes of the leading
            // count, which requires every entry to serialize to the same number of bytes: a
            // 124-byte section with 3 entries gives 40 bytes each.
            long rowLen = (pbr.Length - 4) / rowExtsDicCount;

            int stId = 0;
            while (rowExtsDicCount > 0)
            {
                // Chunks hold up to 50000 entries; subtracting the full 50000 afterwards may drive
                // the remainder negative, which simply ends the loop: 120000 entries give chunks
                // of 50000, 50000 and 20000.
                var rowCount = Math.Min(RowExtNum, rowExtsDicCount);
                rowExtsDicCount -= RowExtNum;

                var len = (int)(rowLen * rowCount);
                // The chunk's bytes are carved out here on the calling thread, so each task reads
                // only its own buffer.
                var pbq = PartnerBuffer.MakeAPartnerBuffer(pbr, len);
                // ttg captures the current chunk number so each lambda keeps its own value rather
                // than the later-incremented stId.
                int ttg = stId;
                var task = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(string.Format(" --------- Ext {0} start...", ttg), TraceType.Undo | TraceType.Redo);

                    var list = new List<KeyValuePair<long, PresetRowExt>>();
                    // The list is registered before it is filled; the lock guards rlist itself,
                    // since each list is filled by one task only.
                    lock (rlist)
                    {
                        rlist[ttg] = list;
                    }

                    for (int j = 0; j < rowCount; j++)
                    {
                        var rf = pbq.ReadLong();
                        var ex = new PresetRowExt();
                        ex.UndoRead(pbq, et);
                        list.Add(new KeyValuePair<long, PresetRowExt>(rf, ex));
                    }

                    PartnerTrace.PrintMessageLine(string.Format(" --------- Ext {0}: ", ttg) + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.Undo | TraceType.Redo);
                });

                stId++;
                taskList.Add(task);
            }

            taskList.ForEach(t =>
            {
                t.Wait();
            });

            // Chunks are merged in index order, so for a flag present in more than one chunk the
            // entry from the later chunk wins; the inner scan picks the list whose key equals i.
            for (int i = 0; i < stId; ++i)
            {
                foreach (var p in rlist)
                {
                    if (p.Key == i)
                    {
                        foreach (var v in p.Value)
                        {
                            this.rowExtsDic[v.Key] = v.Value;
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// 撤消/重做之：读格子属性。
        /// </summary>
        /// <param name="pbr">撤消/重做缓冲区。</param>
        /// <param name="et">编码转换规则。</param>
        void ReadGrid(PartnerBuffer pbr, EncodeTransfer et)
        {
            // Reads what WriteGrid writes: a count and (column name, width) pairs, then a count
            // and (long key, height) pairs; each dictionary is cleared before it is refilled.
            var columnWidthsDicCount = pbr.ReadInt();
            this.columnWidths.Clear();
            for (int i = 0; i < columnWidthsDicCount; i++)
            {
                var cn = pbr.ReadString(et);
                var cw = pbr.ReadInt();
                this.columnWidths[cn] = cw;
            }

            var rowHeightsDicCount = pbr.ReadInt();
            this.rowHeights.Clear();
            for (int i = 0; i < rowHeightsDicCount; i++)
            {
                var rn = pbr.ReadLong();
                var rh = pbr.ReadInt();
                this.rowHeights[rn] = rh;
            }
        }

        /// <summary>
        /// 写撤消/重做缓冲区。
        /// </summary>
        /// <param name="write">撤消/重做缓冲区，即PartnerBuffer。</param>
        /// <param name="et">编码转换规则。</param>
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            this.UndoWrite(write, et);
        }

        /// <summary>
        /// 撤消/重做之全部数据的缓冲区大小。
        /// </summary>
        private const int undo_headSize = 64;

        /// <summary>
        /// 写撤消/重做缓冲区。
        /// </summary>
        /// <param name="write">撤消/重做缓冲区，即PartnerBuffer。</param>
        /// <param name="et">编码转换规则。</param>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            // The record produced is an int total length, a header block holding the section
            // count, then the sections, each beginning with its uint type tag followed by an int
            // length and the body.
            var pb = PartnerBuffer.MakeAPartnerBuffer();

            var pbList = new List<PartnerBuffer>();

            var taskList = new List<Task>();

            // Only sections whose bit is set in pty are written; UndoRead expects the header count
            // to equal the number of sections that follow.
            var pty = Preset.PresetUndoEnum.All;

            //数据。
            if ((pty & Preset.PresetUndoEnum.Data) != 0)
            {
                // Each section is built in its own buffer on a separate task; the shared pbList is
                // only touched under the lock.
                var task = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(" ------ Data start...", TraceType.AddOpertation);

                    var pbw = PartnerBuffer.MakeAPartnerBuffer();
                    pbw.WriteUint((uint)Preset.PresetUndoEnum.Data);
                    this.WriteData(pbw, et);
                    lock (pbList) { pbList.Add(pbw); }

                    PartnerTrace.PrintMessageLine(" ------ Data: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.AddOpertation);
                });
                taskList.Add(task);
            }

            //扩充。
            if ((pty & Preset.PresetUndoEnum.RowExt) != 0)
            {
                var task = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(" ------ Ext start...", TraceType.AddOpertation);
                    
                    var pbw = PartnerBuffer.MakeAPartnerBuffer();
                    pbw.WriteUint((uint)Preset.PresetUndoEnum.RowExt);
                    this.WriteExt(pbw, et);
                    lock (pbList) { pbList.Add(pbw); }
                    
                    PartnerTrace.PrintMessageLine(" ------ Ext: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.AddOpertation);
                });
                taskList.Add(task);
            }

            //拉线等属性。
            if ((pty & Preset.PresetUndoEnum.Grid) != 0)
            {
                var task = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(" ------ Grid start...", TraceType.AddOpertation);
                    
                    var pbw = PartnerBuffer.MakeAPartnerBuffer();
                    pbw.WriteUint((uint)Preset.PresetUndoEnum.Grid);
                    this.WriteGrid(pbw, et);
                    lock (pbList) { pbList.Add(pbw); }
                    
                    PartnerTrace.PrintMessageLine(" ------ Grid: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.AddOpertation);
                });
                taskList.Add(task);
            }

            // All sections must be complete before the header is written, because its count is
            // taken from pbList.
            taskList.ForEach(t =>
            {
                t.Wait();
            });

            // UndoRead carves exactly undo_headSize bytes for this header, so the block written
            // here has to occupy that many bytes for the sections behind it to line up.
            var write1 = PartnerBuffer.MakeAPartnerBuffer(64);
            write1.WriteInt(pbList.Count);
            pb.WritePartnerBuffer(write1);
            write1.Dispose();

            var dt0 = PartnerTrace.PrintMessageLine(" ------ Merge start...", TraceType.AddOpertation);
            // Sections are appended in completion order, which the reader handles through each
            // section's type tag; each section buffer is disposed once copied.
            pbList.ForEach(p =>
            {
                p.Position = 0;
                pb.WritePartnerBuffer(p);
                p.Dispose();
            });
            // The total length prefix lets UndoRead take the whole record as a single buffer.
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
            PartnerTrace.PrintMessageLine(" ------ Merge: " + (DateTime.Now - dt0).TotalSeconds.ToString("0.###"), TraceType.AddOpertation);
        }

        /// <summary>
        /// 撤消/重做之：写数据。
        /// </summary>
        /// <param name="pbw">撤消/重做缓冲区。</param>
        /// <param name="et">编码转换规则。</param>
        void WriteData(PartnerBuffer pbw, EncodeTransfer et)
        {
            // Commits pending edits so rows marked deleted are gone and every remaining row has
            // current values to import.
            this.data.AcceptChanges();

            var pb0 = PartnerBuffer.MakeAPartnerBuffer();

            pb0.WriteInt(this.data.Rows.Count);

            //当有拷贝大量行的时候，转成DataTable可能发生跨线程引用的问题，加大tableNum分解文件数量上限，避免该问题。
            int tableNum = 50000;

            // pndt is an empty table with the same schema; each chunk table is a further clone of
            // it.
            var pndt = this.data.Clone();
            int tableCount = this.data.Rows.Count;
            int rtot = 0;

            var pbDic0 = new Dictionary<int, PartnerBuffer>();
            var taskList = new List<Task>();

            int stId = 0;
            while (tableCount > 0)
            {
                var rowCount = Math.Min(tableNum, tableCount);
                tableCount -= rowCount;

                var pndt0 = pndt.Clone();

                // Chunks are cut from the end backward: with 120000 rows, chunk 0 starts at pos
                // 70000 and takes rows 70000 to 119999, chunk 1 takes 20000 to 69999 and chunk 2
                // takes 0 to 19999; ReadData reverses the numbering to restore order.
                int pos = this.data.Rows.Count - rtot - rowCount;
                rtot += rowCount;

                // Rows are imported on this thread, keeping all reads of this.data off the worker
                // tasks, which only serialize their own chunk tables.
                while (rowCount > 0)
                {
                    pndt0.ImportRow(this.data.Rows[pos]); pos++;

                    rowCount--;
                }

                // ttag holds this chunk's number for the lambda, independent of later changes to
                // stId.
                int ttag = stId;

                var task = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(string.Format(" --------- Data {0} start...", ttag), TraceType.AddOpertation);

                    var pb1 = PartnerBuffer.MakeAPartnerBuffer();
                    using (var ms = new MemoryStream())
                    {
                        // WriteSchema puts the column definitions into each chunk's XML ahead of
                        // the rows.
                        pndt0.WriteXml(ms, XmlWriteMode.WriteSchema);
                        // The XML byte count precedes the XML so the reader can take exactly that
                        // many bytes as a memory stream.
                        pb1.WriteInt((int)ms.Length);
                        ms.Position = 0;
                        pb1.WriteMemoryStream(ms);
                    }
                    lock (pbDic0)
                    {
                        pbDic0[ttag] = pb1;
                    }

                    pndt0.Dispose();
                    PartnerTrace.PrintMessageLine(string.Format(" --------- Data {0}: ", ttag) + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), TraceType.AddOpertation);
                });

                stId++;
                taskList.Add(task);
            }

            taskList.ForEach(t =>
            {
                t.Wait();
            });

            // Chunks go out in number order, each with an int length prefix; an empty table yields
            // a count of zero and no chunks, which ReadData turns into an empty clone.
            pb0.WriteInt(pbDic0.Count);
            for (int i = 0; i < stId; i++)
            {
                var pb = pbDic0[i];

                pb0.WriteInt((int)pb.Length);
                pb0.WritePartnerBuffer(pb);
            }

            //存储单元格错误状态字典数据。
            pb0.WriteInt(this.errCellDics.Count);
            // Error flags follow the chunks in the layout ReadData expects: column key, pair
            // count, then (row flag, bool) pairs.
            foreach (var kvp in this.errCellDics)
            {
                pb0.WriteString(kvp.Key, et);
                pb0.WriteInt(kvp.Value.Count);
                foreach (var kvpp in kvp.Value)
                {
                    pb0.WriteLong(kvpp.Key);
                    pb0.WriteBool(kvpp.Value);
                }
            }

            // This length prefix is what UndoRead reads as the section length before carving the
            // section out.
            pbw.WriteInt((int)pb0.Length);
            pbw.WritePartnerBuffer(pb0);
            pb0.Dispose();
        }

        /// <summary>
        /// 撤消/重做之：写扩充。
        /// </summary>
        /// <param name="pbw">撤消/重做缓冲区。</param>
        /// <param name="et">编码转换规则。</param>
        void WriteExt(PartnerBuffer pbw, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();

            // Only the entry count is written up front; chunks carry no length of their own, and
            // ReadExt splits them by assuming equal-sized entries.
            pb.WriteInt(this.rowExtsDic.Count);

            //当有拷贝大量行的时候，转成DataTable可能发生跨线程引用的问题，加大RowExtNum分解文件数量上限，避免该问题。
            int RowExtNum = 50000;

            // ToArray snapshots the entries in dictionary enumeration order, and chunks are
            // consecutive slices of it: 120000 entries give slices at offsets 0, 50000 and 100000.
            var ary = this.rowExtsDic.ToArray();
            var lst0 = new List<List<KeyValuePair<long, PresetRowExt>>>();
            var lstQ = new List<PartnerBuffer>();
            int stId = 0;
            var rowExtsDicCount = ary.Length;
            while (rowExtsDicCount > 0)
            {
                var rowCount = Math.Min(rowExtsDicCount, RowExtNum);
                rowExtsDicCount -= RowExtNum;

                var arr = new KeyValuePair<long, PresetRowExt>[rowCount];
                Array.Copy(ary, stId, arr, 0, rowCount);
                stId += rowCount;

                var ls = new List<KeyValuePair<long, PresetRowExt>>(arr);
                lst0.Add(ls);
            }

            var tlst = new List<Task>();

            int tt = 0;
            lst0.ForEach(lst =>
            {
                // tag numbers the chunks in list order and is stored on the buffer, because lstQ
                // is filled in whichever order the tasks finish.
                var tag = tt; tt++;

                var t = Task.Run(() =>
                {
                    var dt = PartnerTrace.PrintMessageLine(string.Format(" --------- Ext {0} start...", tag), TraceType.AddOpertation);

                    var pbb = PartnerBuffer.MakeAPartnerBuffer();
                    pbb.tag = tag;
                    lst.ForEach(lr =>
                    {
                        pbb.WriteLong(lr.Key);
                        lr.Value.UndoWrite(pbb, et);
                    });

                    lock (lstQ) { lstQ.Add(pbb); }

                    PartnerTrace.PrintMessageLine(string.Format(" --------- Ext {0}: " + (DateTime.Now - dt).TotalSeconds.ToString("0.###"), tag), TraceType.AddOpertation);
                });

                tlst.Add(t);
            });

            foreach (var t in tlst)
            {
                t.Wait();
            }

            // Buffers are written out by tag, 0 first, so entry order in the section matches the
            // snapshot order; each is disposed after being copied.
            for (int i = 0; i < lstQ.Count; i++)
            {
                foreach (var d in lstQ)
                {
                    if ((int)d.tag == i)
                    {
                        d.Position = 0;
                        pb.WritePartnerBuffer(d);
                        d.Dispose();
                    }
                }
            }

            pbw.WriteInt((int)pb.Length);
            pbw.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// 撤消/重做之：写格子属性。
        /// </summary>
        /// <param name="pbw">撤消/重做缓冲区。</param>
        /// <param name="et">编码转换规则。</param>
        void WriteGrid(PartnerBuffer pbw, EncodeTransfer et)
        {
            var pb = PartnerBuffer.MakeAPartnerBuffer();

            // Writes the count-prefixed layout ReadGrid reads back, then wraps it with its total
            // length.
            pb.WriteInt(this.columnWidths.Count);
            foreach (var kvp in this.columnWidths)
            {
                pb.WriteString(kvp.Key, et);
                pb.WriteInt(kvp.Value);
            }
            pb.WriteInt(this.rowHeights.Count);
            foreach (var kvp in this.rowHeights)
            {
                pb.WriteLong(kvp.Key);
                pb.WriteInt(kvp.Value);
            }

            pbw.WriteInt((int)pb.Length);
            pbw.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        #endregion Undo/Redo

        /// <summary>
        /// 释放资源。
        /// </summary>
        public void Dispose()
        {
            this.data.Dispose();
            this.errCellDics.Clear();
            this.rowExtsDic.Clear();
            this.rowHeights.Clear();
            this.columnWidths.Clear();
        }

        public void SetCellError(long rowFlag, string columnKey, bool isError)
        {
            // The inner dictionary for a column is created on first use, even when the call ends
            // up storing nothing.
            if (!this.errCellDics.ContainsKey(columnKey))
            {
                this.errCellDics[columnKey] = new Dictionary<long, bool>();
            }
            // The non-short-circuit | stores a value only when the cell already has an entry or
            // isError is true: marking a never-flagged cell false adds nothing, while a cell once
            // marked true keeps an entry that can later become false.
            if (this.errCellDics[columnKey].ContainsKey(rowFlag) | isError)
            {
                this.errCellDics[columnKey][rowFlag] = isError;
            }
        }

        /// <summary>
        /// 设置单元格错误状态。
        /// </summary>
        /// <param name="columnKey">目标列关键字。</param>
        /// <param name="rowFlag">目标行标识。</param>
        /// <param name="isError">true，表示“数据错误”。</param>
        public void SetErrorCell(string columnKey, long rowFlag, bool isError)
        {
            // Same rule as SetCellError, with the column key passed first.
            if (!this.errCellDics.ContainsKey(columnKey))
            {
                this.errCellDics[columnKey] = new Dictionary<long, bool>();
            }
            if (this.errCellDics[columnKey].ContainsKey(rowFlag) | isError)
            {
                this.errCellDics[columnKey][rowFlag] = isError;
            }
        }

        /// <summary>
        /// 插入数据行。
        /// </summary>
        /// <param name="pos">起始插入位置。该位置的原数据行将被移动到插入的数据行的后面。</param>
        /// <param name="rowsCount">插入数据行的数量。</param>
        /// <param name="tmp">返回已废弃的数据行集合。</param>
        /// <param name="lyt">指定插入的数据行的布局。</param>
        /// <returns>插入行的起始行索引。</returns>
        public int InsertRows(int pos, int rowsCount, out DataTable tmp, Layout lyt)
        {
            // -1 is returned when pos lies outside 0 to the row count; pos equal to the row count
            // appends at the end.
            int ret = -1;

            // On the early return tmp is an empty table; only a completed insert hands back the
            // replaced table.
            tmp = new DataTable();

            //数据行集合本身位置合法性检查。
            if (pos < 0 || pos > this.data.Rows.Count)
            { return ret; }

            // Flags are assigned and extensions registered only when the table has the
            // Preset_Row_Flag column; lytId and lytName are written regardless, so those columns
            // must exist.
            bool b = this.data.Columns.Contains("Preset_Row_Flag");

            this.data.AcceptChanges();
            // Work is done on a committed copy, so this.data keeps its rows until the final swap.
            var pndt = this.data.Copy();

            var rlst = new List<DataRow>();

            // Rows from pos to the end are copied value by value into new rows and removed,
            // walking backward so removal does not shift rows still to be visited; the list is
            // reversed afterwards to restore their order.
            for (int i = pndt.Rows.Count - 1; i >= pos; --i)
            {
                var r = pndt.NewRow();
                for (int j = 0; j < r.ItemArray.Length; ++j)
                {
                    r[j] = pndt.Rows[i][j];
                }
                rlst.Add(r);
                pndt.Rows.RemoveAt(i);
            }

            rlst.Reverse();

            for (int i = 0; i < rowsCount; i++)
            {
                var ext = new PresetRowExt();
                // An extension is built from the layout for every new row but kept only when the
                // row gets a flag.
                lyt.MakeAPresetRowExt(ext);

                var row = pndt.NewRow();
                row["lytId"] = lyt.header.id;
                row["lytName"] = lyt.header.caption;
                if (b)
                {
                    // Each new row gets a fresh flag from Preset.GetRowFlag, and its extension
                    // goes into the shared rowExtsDic right away, before the table swap.
                    var rflag = Preset.GetRowFlag();
                    row["Preset_Row_Flag"] = rflag;
                    this.rowExtsDic[rflag] = ext;
                }
                pndt.Rows.Add(row);

                // The moved-out rows count toward the 1,000,000 limit, and the check follows Add,
                // so the row reaching the limit is kept: with 999,998 rows in total and 5
                // requested, 2 are inserted.
                if (pndt.Rows.Count + rlst.Count >= 1000000)
                { break; }
            }

            // The inserted rows start at pos, so with 10 rows, pos 3 and 2 inserted rows this
            // gives 3.
            ret = pos;

            // The rows taken out earlier are appended after the new ones, so they end up behind
            // the insertion point.
            rlst.ForEach(r =>
            {
                pndt.Rows.Add(r);
            });

            // The caller receives the previous table through tmp, while this.data now refers to
            // the new one.
            tmp = this.data;
            this.data = pndt;

            return ret;
        }

        /// <summary>
        /// 插入数据行。
        /// </summary>
        /// <param name="isUseCopy">true，不替换当前数据集合，生成副本接受结果。</param>
        /// <param name="rowsCount">插入数据行的数量。</param>
        /// <param name="tmp">返回已废弃的数据行集合。</param>
        /// <param name="lyt">指定插入的数据行的布局。</param>
        public void AddRows(int rowsCount, out DataTable tmp, Layout lyt, bool isUseCopy = true)
        {
            tmp = new DataTable();

            // Same flag rule as InsertRows: flags and extensions only when the column exists.
            bool b = this.data.Columns.Contains("Preset_Row_Flag");

            var tt = this.data;
            // With isUseCopy false the rows go straight into this.data and tmp stays an empty new
            // table.
            if (isUseCopy)
            {
                this.data.AcceptChanges();
                tt = this.data.Copy();
            }

            for (int i = 0; i < rowsCount; i++)
            {
                var ext = new PresetRowExt();
                lyt.MakeAPresetRowExt(ext);

                var row = tt.NewRow();
                row["lytId"] = lyt.header.id;
                row["lytName"] = lyt.header.caption;
                if (b)
                {
                    var rflag = Preset.GetRowFlag();
                    row["Preset_Row_Flag"] = rflag;
                    this.rowExtsDic[rflag] = ext;
                }
                // Since the limit check follows Add, a table already holding 1,000,000 rows still
                // receives one row before the loop stops.
                tt.Rows.Add(row);

                //数据行超过限制，停止。
                if (tt.Rows.Count >= 1000000)
                { break; }
            }

            // Only when working on a copy is the old table handed back and replaced.
            if (isUseCopy)
            {
                tmp = this.data;
                this.data = tt;
            }
        }

        /// <summary>
        /// 删除数据行。
        /// </summary>
        /// <param name="isUsedCopy">true，不替换当前数据集合，生成副本接受结果。</param>
        /// <param name="startIndex">起始行的行索引。包含startIndex处行。</param>
        /// <param name="endIndex">终止行的行索引。不包含endIndex处行，含义和0~startIndex相同。</param>
        /// <param name="tmp">返回已废弃的数据行集合。</param>
        public void RemoveRows(int startIndex, int endIndex, out DataTable tmp, bool isUsedCopy = true)
        {
            // tmp stays empty and nothing is removed when startIndex exceeds endIndex or is not
            // below the row count.
            tmp = new DataTable();

            //数据集合位置合法性检查。
            if (startIndex > endIndex || startIndex >= this.data.Rows.Count)
            { return; }

            var tt = this.data;
            if (isUsedCopy)
            {
                this.data.AcceptChanges();
                tt = this.data.Copy();
            }

            // endIndex is clamped to the last row and the loop includes it: with 10 rows,
            // startIndex 2 and endIndex 4 remove rows 2, 3 and 4, while endIndex 20 removes rows 2
            // through 9.
            var iend = endIndex >= tt.Rows.Count ? tt.Rows.Count - 1 : endIndex;

            // Removing from the highest index down keeps the indices still to be visited
            // unchanged.
            for (int i = iend; i >= startIndex; i--)
            {
                var row = tt.Rows[i];
                // For rows with a flag, the extension and every column's error entry are dropped
                // from the shared dictionaries, even though with a copy the old table returned in
                // tmp still holds those rows; rows without a flag are removed with no dictionary
                // change.
                if (tt.Columns.Contains("Preset_Row_Flag") && !row.IsNull("Preset_Row_Flag"))
                {
                    var rf = (long)row["Preset_Row_Flag"];
                    this.rowExtsDic.Remove(rf);

                    foreach (var ec in this.errCellDics)
                    {
                        ec.Value.Remove(rf);
                    }
                }
                tt.Rows.RemoveAt(i);
            }

            if (isUsedCopy)
            {
                tmp = this.data;
                this.data = tt;
            }
        }
    }
}
