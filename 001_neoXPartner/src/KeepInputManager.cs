/*
 * Keeps the partner's continuous-input definitions and checks or rewrites references from their
 * fields to layout items and tables. A field with inputType 1 holds item key data (layout id,
 * child layout id, item id) and one with inputType 2 points at a table id and table field id;
 * every method filters fields by that value. The Check methods report the first input using an
 * item, table or table field, and the Show methods look that input up by id to put up an error box
 * naming it. The Reset, Modify, Change and Replace methods rewrite ids in place when items or
 * tables are renumbered.
 */
using neoXPartner;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    // -------------------------
    // 連続入力管理
    // -------------------------
    public class KeepInputManager :IUndoData 
    {
        #region パブリック変数

        // パートナーの識別ID
        public string partnerId { 
            get { return guid.guid; }
            set { guid.guid = value; }
        }

        // 連続入力リスト
        public List<KeepInput> inputList = new List<KeepInput>();

        #endregion

        #region プライベート変数

        // パートナー識別ID
        private PartnerGUId guid = new PartnerGUId();

        #endregion

        // ******************************************
        // 項目フィールドを含むものを除く、連続入力管理を取得
        // ******************************************
        public List<KeepInput> GetTableInputs()
        {
            List<KeepInput> outList = new List<KeepInput>();

            // An input is returned when none of its fields has inputType 1, so inputs with no
            // fields are included.
            foreach (KeepInput ki in inputList)
            {
                bool isTable = false;
                foreach (neoXKeepInputField f in ki.input.fields)
                {
                    if (f.inputType == 1) // 項目フィールド
                    {
                        isTable = true;
                        break;
                    }
                }

                if (!isTable)
                {
                    outList.Add(ki);
                }
            }

            return outList;
        }

        // =========================================
        //  ディープコピーを返す
        // =========================================
        public KeepInputManager Copy()
        {
            KeepInputManager kim = new KeepInputManager();
            CopyTo(kim);
            return kim;
        }

        public void CopyTo(KeepInputManager kim)
        {
        }


        // ******************************************
        // 項目が連続入力のキー項目と使用されているかを判定
        // ******************************************
        public bool CheckItemUsedByInputFields(
                LayoutItemBase item, out ushort inputId)
        {
            inputId = 0;
            // Without an owner layout the item cannot be matched against key data, so it counts as
            // unused.
            if (item.owner == null) return false;

            foreach (KeepInput ki in inputList)
            {
                foreach (neoXKeepInputField f in ki.input.fields)
                {
                    if (f.inputType == 1) // キーフィールド
                    {
                        // The layout id comes from the header of the item owner's owner and the
                        // child id from the owner's cid; the first matching input's id is
                        // reported.
                        if (ContainsKey(f,
                                item.owner.owner.header.id,
                                item.owner.cid,
                                item.itemBase.id))
                        {
                            inputId = ki.input.id;
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        // ****************************
        // キー項目定数に使用されている判定
        // ****************************
        public bool ContainsKey(
                neoXKeepInputField f,
                int layoutId, int childLayoutId,
                string itemItem)
        {
            // True when any key entry matches all three of layout id, child layout id and item id.
            foreach (neoXKeepInputField.ItemKeyData ikd
                        in f.datas)
            {
                if (ikd.layoutId == layoutId
                        && ikd.cid == childLayoutId
                        && ikd.itemId == itemItem)
                            return true;
            }
            return false;
        }

        // **********************************
        // 使用時メッセージ表示
        // **********************************
        public void ShowItemUsedMessage(
                LayoutItemBase item, ushort inputId, bool isShowMsg)
        {
            // Finds the first input with the id; nothing is shown when none matches or isShowMsg
            // is false.
            KeepInput ki = null;
            foreach (KeepInput k1 in inputList)
            {
                if (k1.input.id == inputId)
                {
                    ki = k1;
                    break;
                }
            }

            if (ki == null) return;

            if (isShowMsg)
            {
                MessageBox.Show(string.Format(
                    "項目「{0}」は、連続入力「{1}」に使用されていますので、削除できません！",
                    item.itemBase.caption,
                    ki.input.caption),
                    PartnerRes.MessageBoxError,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        // **********************************
        // テーブルフィールドが使用されているかを判定
        // **********************************
        public bool CheckTableFieldUsedByInputFields(
            ushort tableId, byte fieldId, out ushort inputId)
        {
            inputId = 0;
            foreach (KeepInput ki in this.inputList)
            {
                foreach (neoXKeepInputField kif in ki.input.fields)
                {
                    if (kif.inputType == 2) // テーブルフィールド
                    {
                        // Both the table id and the field id must match; the first match sets
                        // inputId and returns.
                        if (kif.tableId == tableId
                            && kif.tableFieldId == fieldId)
                        {
                            inputId = ki.input.id;
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        // ==============================================
        //  使用しているメッセージ表示
        // ==============================================
        public void ShowTableFieldUsedMessage(string cap, ushort inputId)
        {
            // Nothing is shown when no input has inputId.
            KeepInput ki = null;
            foreach (KeepInput k1 in inputList)
            {
                if (k1.input.id == inputId)
                {
                    ki = k1;
                    break;
                }
            }

            if (ki == null) return;

            MessageBox.Show(string.Format(
                "フィールド「{0}」は、連続入力「{1}」に使用されていますので、削除できません！",
                cap,
                ki.input.caption),
                PartnerRes.MessageBoxError,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        // ********************************************
        // テーブルフィールドIDを変更する。
        // ********************************************
        public void ChangeTableFieldId(ushort tableId,
                                       byte oldFieldId,
                                       byte newFieldId)
        {
            foreach (KeepInput ki in this.inputList)
            {
                foreach (neoXKeepInputField kif in ki.input.fields)
                {
                    // Every matching field in every input is changed, not just the first.
                    if (kif.inputType == 2) // テーブルフィールド
                    {
                        if (kif.tableId == tableId
                                && kif.tableFieldId == oldFieldId)
                        {
                            kif.tableFieldId = newFieldId;
                        }
                    }
                }
            }
        }

        // *********************************************
        // テーブルのデータが使用されているか
        // *********************************************
        internal bool CheckTableUsedByInputFields(short id, out short inputId)
        {
            inputId = 0;
            foreach (KeepInput ki in this.inputList)
            {
                foreach (neoXKeepInputField kif in ki.input.fields)
                {
                    if (kif.inputType == 2) // テーブルフィールド
                    {
                        // inputId is set before the table test, so after a false result it holds
                        // the input id of the last type-2 field visited, or 0 when there is none.
                        inputId = ki.input.id;
                        if (kif.tableId == id)
                            return true;
                    }
                }
            }
            return false;
        }

        // **********************************************
        //  使用しているメッセージ表示
        // **********************************************
        internal void ShowTableUsedMessage(string cap, ushort inputId)
        {
            KeepInput ki = null;
            foreach (KeepInput k1 in inputList)
            {
                if (k1.input.id == inputId)
                {
                    ki = k1;
                    break;
                }
            }

            if (ki == null) return;

            MessageBox.Show(string.Format(
                "テーブル「{0}」は、連続入力「{1}」に使用されていますので、削除できません！",
                cap,
                ki.input.caption),
                PartnerRes.MessageBoxError,
                MessageBoxButtons.OK,
                MessageBoxIcon.Error);
        }

        // **********************************
        // 連続入力情報を取得
        // **********************************
        public KeepInput GetInputData(byte id)
        {
            // Returns the first input with the id, or null.
            foreach (KeepInput ki in inputList)
            {
                if (ki.input.id == id) return ki;
            }
            return null;
        }

        // **********************************
        //  項目Idを変更したときは、下記を
        //  実行する。
        // **********************************
        public void ResetLayoutItemId(ChildLayout clyt, string oldId,
                string newId)
        {
            // Equal ids leave nothing to rewrite.
            if (oldId == newId) return;

            foreach (KeepInput ki in inputList)
            {
                foreach (neoXKeepInputField kif in ki.input.fields)
                {
                    if (kif.inputType == 1) // 項目フィールド
                    {
                        foreach (neoXKeepInputField.ItemKeyData ikd
                                    in kif.datas)
                        {
                            // Only key data under this child layout's layout id and cid is
                            // touched, so items with the same id in other layouts keep theirs.
                            if (ikd.layoutId == clyt.owner.header.id
                                        && ikd.cid == clyt.cid)
                            {
                                if (ikd.itemId == oldId)
                                {
                                    ikd.itemId = newId;
                                }
                            }
                        }
                    }
                }
            }

        }

        // **********************************
        //  連続入力 テーブルが変更された場合
        // **********************************
        public void ModifyKeepInputTableId(int oldId, int id)
        {
            if (oldId == id) return;
            // A non-positive new id is ignored and leaves tables unchanged; clearing a table goes
            // through ReplaceTalbeId.
            if (id <= 0) return;
            foreach (KeepInput ki in this.inputList)
            {
                foreach (neoXKeepInputField kif in ki.input.fields)
                {
                    if (kif.inputType == 2) // テーブルフィールド
                    {
                        // The stored id is compared as ushort, so a negative stored id becomes a
                        // large value and never matches; with oldId 5 and id 7 a tableId of 5
                        // becomes 7.
                        if ((ushort)kif.tableId == oldId)
                        {
                            kif.tableId = (short)id;
                        }
                    }
                }
            }
        }

        // =========================================
        //  アンドゥ操作用バッファ格納処理
        // =========================================
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
        }

        // =========================================
        //  アンドゥ操作用バッファ読込処理
        // =========================================
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
        }

        // =========================================
        //  テーブルが指定されているかを判定
        // =========================================
        public bool IsUseTable(int id)
        {
            short inputId;
            // id is narrowed to short before the search, and the input id found is not used.
            if (this.CheckTableUsedByInputFields((short)id, out inputId))
                return true;

            return false;
        }

        // =========================================
        // テーブルを置換する。
        // =========================================
        public void ReplaceTalbeId(int oldId, int newId = 0)
        {
            inputList.ForEach(k =>
            {
                foreach (neoXKeepInputField kif in k.input.fields)
                {
                    if (kif.inputType == 2) // テーブルフィールド
                    {
                        // The new id is stored as short; with the default newId of 0 the table is
                        // cleared and its field id set to 0 as well.
                        if (kif.tableId == oldId)
                        {
                            kif.tableId = (short)newId;
                            if (newId <= 0)
                            {
                                // #11991 テーブル選択を「なし」に変更する際、そのテーブル内のフィールドを「0」に変更するように対応依頼
                                kif.tableFieldId = 0;
                            }
                        }
                    }
                }
            });
        }
    }
}
