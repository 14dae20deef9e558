/*
 * Keeps undo and redo history as serialised snapshots keyed by partnerId. currentDatas holds the
 * latest snapshot for each id. AddOperation records each item's previous and new snapshots as one
 * step, pushes it onto the undo list and clears the redo list. Undo pops a step, puts the previous
 * snapshots back into currentDatas and returns fresh instances built from them; Redo does the same
 * with the new snapshots. Init should register the starting data first, or the first step has no
 * previous state to return to.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// 元に戻す／やり直しの履歴
    /// 
    /// データは partnerId ごとに直列化したスナップショットで保持する。操作ごとに、対象データの
    /// 操作前と操作後のスナップショットを記録し、元に戻す時は操作前、やり直す時は操作後の
    /// スナップショットから新しいインスタンスを作って返す（操作前が無いデータは返さない）。
    /// </summary>
    public class MainUndo
    {
        private class UndoSnapshot
        {
            /// <summary>
            /// The concrete type is kept so that Restore can recreate the same class.
            /// </summary>
            public Type type;
            public string partnerId;
            public byte[] data;
        }

        private class UndoOperation
        {
            /// <summary>
            /// partnerIds, befores and afters are parallel lists read by the same index.
            /// </summary>
            public MainUndoOperationEnum op;
            public List<string> partnerIds = new List<string>();
            public List<UndoSnapshot> befores = new List<UndoSnapshot>();
            public List<UndoSnapshot> afters = new List<UndoSnapshot>();
        }

        /// <summary>
        /// Three separate histories, each created on first request.
        /// </summary>
        private static MainUndo undo = null;
        private static MainUndo tableUndo = null;
        private static MainUndo allPresetUndo = null;

        /// <summary>
        /// The latest snapshot for each id. It supplies the "before" side of the next operation.
        /// </summary>
        private Dictionary<string, UndoSnapshot> currentDatas = new Dictionary<string, UndoSnapshot>();
        private List<UndoOperation> undoList = new List<UndoOperation>();
        private List<UndoOperation> redoList = new List<UndoOperation>();

        /// <summary>
        /// メイン画面の履歴
        /// </summary>
        public static MainUndo GetUndo()
        {
            if (undo == null) undo = new MainUndo();
            return undo;
        }

        /// <summary>
        /// テーブル設定画面の履歴
        /// </summary>
        public static MainUndo GetTableUndo()
        {
            if (tableUndo == null) tableUndo = new MainUndo();
            return tableUndo;
        }

        /// <summary>
        /// 全プリセット画面の履歴
        /// </summary>
        public static MainUndo GetAllPresetUndo()
        {
            if (allPresetUndo == null) allPresetUndo = new MainUndo();
            return allPresetUndo;
        }

        /// <summary>
        /// 履歴を消去し、渡されたデータを現在の状態として登録する
        /// </summary>
        public void Init(List<IUndoData> datas, EncodeTransfer et)
        {
            currentDatas.Clear();
            undoList.Clear();
            redoList.Clear();
            foreach (IUndoData data in datas)
            {
                if (data == null) continue;
                UndoSnapshot s = MakeSnapshot(data, et);
                // If two items share an id, the later one replaces the earlier.
                currentDatas[s.partnerId] = s;
            }
        }

        public void AddOperation(MainUndoOperationEnum op, EncodeTransfer et, List<IUndoData> datas)
        {
            UndoOperation o = new UndoOperation();
            o.op = op;
            foreach (IUndoData data in datas)
            {
                if (data == null) continue;
                UndoSnapshot after = MakeSnapshot(data, et);
                UndoSnapshot before;
                // An unknown id leaves before as null, which tells Undo that the data did not
                // exist before this operation.
                currentDatas.TryGetValue(after.partnerId, out before);
                o.partnerIds.Add(after.partnerId);
                o.befores.Add(before);
                o.afters.Add(after);
                currentDatas[after.partnerId] = after;
            }
            undoList.Add(o);
            // A new operation discards any redo steps.
            redoList.Clear();
        }

        public bool IsEnableUndo()
        {
            return undoList.Count > 0;
        }

        public bool IsEnableRedo()
        {
            return redoList.Count > 0;
        }

        public void Undo(out MainUndoOperationEnum op, out List<IUndoData> datas, EncodeTransfer et)
        {
            datas = new List<IUndoData>();
            op = MainUndoOperationEnum.None;
            if (!IsEnableUndo()) return;

            // Steps come off the end of the list, so the last step recorded is undone first.
            UndoOperation o = undoList[undoList.Count - 1];
            undoList.RemoveAt(undoList.Count - 1);
            op = o.op;
            for (int i = 0; i < o.partnerIds.Count; i++)
            {
                UndoSnapshot before = o.befores[i];
                // Data that did not exist before the operation is dropped from the current state
                // and not returned.
                if (before == null)
                {
                    currentDatas.Remove(o.partnerIds[i]);
                    continue;
                }
                currentDatas[before.partnerId] = before;
                datas.Add(Restore(before, et));
            }
            // The step moves to the redo list so that Redo can reapply its afters.
            redoList.Add(o);
        }

        public void Redo(out MainUndoOperationEnum op, out List<IUndoData> datas, EncodeTransfer et)
        {
            datas = new List<IUndoData>();
            op = MainUndoOperationEnum.None;
            if (!IsEnableRedo()) return;

            UndoOperation o = redoList[redoList.Count - 1];
            redoList.RemoveAt(redoList.Count - 1);
            op = o.op;
            // Every after exists, so every item of the step is returned, unlike in Undo.
            foreach (UndoSnapshot after in o.afters)
            {
                currentDatas[after.partnerId] = after;
                datas.Add(Restore(after, et));
            }
            undoList.Add(o);
        }

        /// <summary>
        /// やり直しの履歴を捨てる
        /// </summary>
        public void ClearNextOperation()
        {
            redoList.Clear();
        }

        /// <summary>
        /// 履歴が保持している現在の状態（無ければ null）
        /// </summary>
        public IUndoData GetCurrentData(string partnerId, EncodeTransfer et)
        {
            UndoSnapshot s;
            if (partnerId == null || !currentDatas.TryGetValue(partnerId, out s)) return null;
            return Restore(s, et);
        }

        private static UndoSnapshot MakeSnapshot(IUndoData data, EncodeTransfer et)
        {
            UndoSnapshot s = new UndoSnapshot();
            s.type = data.GetType();
            // A null id is stored as "", and Restore gives "" back rather than null.
            s.partnerId = data.partnerId ?? "";
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            data.WriteUndoBuffer(pb, et);
            // The bytes are taken before the buffer is disposed.
            s.data = pb.ReadByteArray();
            pb.Dispose();
            return s;
        }

        private static IUndoData Restore(UndoSnapshot s, EncodeTransfer et)
        {
            // The true argument allows a non-public parameterless constructor, but the type still
            // needs one.
            IUndoData data = (IUndoData)Activator.CreateInstance(s.type, true);
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(s.data);
            data.ReadUndoBuffer(pb, et);
            pb.Dispose();
            // The id is set after reading, so the snapshot's key overrides whatever the read
            // assigned.
            data.partnerId = s.partnerId;
            return data;
        }
    }
}
