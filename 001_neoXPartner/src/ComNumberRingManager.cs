/*
 * Keeps the list of serial-number rings for a partner and answers questions about it: picking free
 * ids and default names, finding a ring by id, and checking or rewriting references to ring ids
 * and layout ids. Reset formulas are parsed through Formula with the owner's presetGroupManager,
 * so owner must be set before the formula methods run, and Copy does not carry owner over. Undo
 * data is a length-prefixed block holding a fixed-size header with version and count, followed by
 * each ring's own data; UndoRead rebuilds the list from that count.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace neoXPartner
{
    // ****************************************
    //  通し番号管理
    // ****************************************
    public class ComNumberRingManager : IUndoWrite , IDisposable , IUndoData
    {
        #region パブリック変数

        // パートナーのオーナーデータ
        public PartnerData owner = null;

        // 通し番号リスト
        public List<ComNumberRing> comNumberRings = new List<ComNumberRing>();

        // パートナーの識別ID
        public string partnerId { 
            get { return guid.guid; }
            set { guid.guid = value; }
        }

        #endregion

        #region プライベート変数

        // パートナー識別ID
        private PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// Size of the header slice: UndoWrite builds a header buffer of this size and UndoRead
        /// slices the same size off before the rings, so both sides depend on this one value.
        /// </summary>
        private const
                int headSize = 64;

        #endregion

        // =========================================
        //  equals値を比較
        // =========================================

        public override bool Equals(object obj)
        {
            // Only the ring lists are compared, element by element in order; the partner id is not
            // part of equality, and the same rings in another order compare unequal.
            if (base.Equals(obj)) return true;

            ComNumberRingManager m = obj as ComNumberRingManager;
            if (m == null) return false;
            if (m.comNumberRings.Count != comNumberRings.Count) return false;
            for (int i = 0; i < comNumberRings.Count; i++)
            {
                if (!comNumberRings[i].Equals(m.comNumberRings[i]))
                    return false;
            }

            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // =========================================
        //  ディープコピーを返す
        // =========================================
        public ComNumberRingManager Copy()
        {
            ComNumberRingManager cnrm = new ComNumberRingManager();
            CopyTo(cnrm);
            return cnrm;
        }

        public void CopyTo(ComNumberRingManager cnrm)
        {
            // The guid and every ring are copied, but owner stays null on the new manager.
            cnrm.guid = guid.Copy();
            // Clearing first makes CopyTo replace the target's rings instead of appending to them.
            cnrm.comNumberRings.Clear();
            foreach (ComNumberRing cr in comNumberRings)
            {
                cnrm.comNumberRings.Add(cr.Copy());
            }
        }

        // =========================================
        //  Dispose
        // =========================================
        public void Dispose()
        {
        }

        // =========================================
        //  アンドゥ操作用バッファ読込処理
        // =========================================
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            UndoRead(read, et);
        }

        // =========================================
        //  アンドゥ操作用バッファ格納処理
        // =========================================
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            UndoWrite(write, et);
        }

        // =========================================
        //  アンドゥ操作の読み込み処理
        // =========================================
        public void UndoRead(
                PartnerBuffer read, EncodeTransfer et)
        {
            // ---------------------------
            // バッファ長
            // ---------------------------
            int bufLen = read.ReadInt();
            // The sub-buffer covers the bufLen bytes written by UndoWrite, so everything below
            // reads from it rather than from the outer buffer.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, bufLen);
            // ---------------------------
            // ヘッダー部読み込み
            // ---------------------------
            PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer(pb, headSize);
            // バージョン
            pb1.ReadInt();
            // 個数
            int count = pb1.ReadInt();
            pb1.Dispose();
            // --------------------------
            // データ本体部
            // --------------------------
            comNumberRings.Clear();
            // Rings follow the header inside pb in the order they were written; a count of zero
            // leaves the list empty.
            for (int i = 0; i < count; i++)
            {
                ComNumberRing cr = new ComNumberRing();
                cr.UndoRead(pb, et);
                comNumberRings.Add(cr);
            }

            pb.Dispose();
        }

        // =========================================
        //  アンドゥ操作用保存処理
        // =========================================
        public void UndoWrite(
                PartnerBuffer write, EncodeTransfer et)
        {
            // The body is built in a separate buffer first so its total length can be written
            // ahead of it.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pb1 = PartnerBuffer.MakeAPartnerBuffer(headSize);
            pb1.WriteInt(1); // バージョン
            pb1.WriteInt(comNumberRings.Count); // カウント1
            pb.WritePartnerBuffer(pb1);
            pb1.Dispose();
            // 通し番号保存
            foreach (ComNumberRing cr in comNumberRings)
            {
                cr.UndoWrite(pb, et);
            }

            // Length prefix first, then the body, matching the bufLen that UndoRead takes at its
            // start.
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        // *********************************
        //  通し番号ＩＤ取得
        // *********************************
        public int GetAID(List<int> exceptIds = null)
        {
            // Returns the smallest positive id that is neither in exceptIds nor held by any ring;
            // for example rings 1, 2 and 4 with exceptIds {3} give 5. Each candidate rescans the
            // whole ring list.
            for (int i = 1; i <= Int32.MaxValue; i++)
            {
                // #2557 除外IDの場合は、pass
                if (exceptIds != null && exceptIds.Contains(i))
                {
                    // nop
                }
                else
                {
                    bool isExist = false;
                    foreach (ComNumberRing cr1 in this.comNumberRings)
                    {
                        if (cr1.ring.id == i)
                        {
                            isExist = true;
                            break;
                        }
                    }

                    #region ＩＤが見つかった場合、返却
                    if (!isExist)
                    {
                        return i;
                    }
                    #endregion
                }
            }
            return 0;
        }

        // *********************************
        //  通し番号名取得
        // *********************************
        public string GetAName()
        {
            // Tries the base name with suffixes 1 to 32 and returns the first one no ring uses;
            // with rings named base+1 and base+2 the result is base+3. When all 32 are taken, the
            // bare base name is returned.
            string defName = "通し番号";

            for (int i = 1; i <= 32; i++)
            {
                string name = defName + i.ToString();
                foreach (ComNumberRing cr1 in this.comNumberRings)
                {
                    if (cr1.ring.name == name)
                    {
                        // Emptying name marks this candidate as taken, which the check below reads
                        // as used.
                        name = "";
                        break;
                    }
                }
                if (name != "")
                {
                    return name;
                }
            }
            return defName;
        }


        // ***********************************
        //  ＩＤから通し番号を取得
        // ***********************************
        public ComNumberRing GetNumberRing(int id)
        {
            // Returns the first ring with the id, or null when none has it.
            foreach (ComNumberRing cr1 in this.comNumberRings)
            {
                if (cr1.ring.id == id)
                    return cr1;
            }
            return null;
        }

        // ***********************************
        //  通し番号式に、番号指定されているかを判定
        // ***********************************
        public bool IsUseComNumberRingInComNumberFormula(int id)
        {
            // Every ring's reset formula is checked, the ring with the given id included; a
            // formula that does not parse to a Formula is skipped.
            foreach (ComNumberRing cr1 in this.comNumberRings)
            {
                string formula = cr1.ring.resetFormula;
                Formula f = Formula.FromFormulaString(
                        formula, owner.presetGroupManager, this);
                if (f != null)
                {
                    if (f.IsUsedComNumberRing(id))
                        return true;
                }
            }
            return false;
        }

        // ****************************************
        // 通し番号に通し番号Idを置換
        //【神の箱データ変換】#23427
        // ****************************************
        public void ReplaceComNumberRingId(int oldId, int newId)
        {
            // Renames matching ring ids and also rewrites references in every ring's reset
            // formula, so formulas keep pointing at the renamed ring.
            foreach (ComNumberRing cr in this.comNumberRings)
            {
                if (cr.ring.id == oldId)
                {
                    cr.ring.id = newId;
                }

                string formula = cr.ring.resetFormula;
                Formula f = Formula.FromFormulaString(
                        formula, owner.presetGroupManager, this);
                if (f != null)
                {
                    f.ReplaceComNumberRingId(oldId, newId);
                    // Only formulas that parse are rewritten, with the text regenerated from the
                    // parsed Formula; unparsed ones keep their original text.
                    cr.ring.resetFormula = f.ToFormulaString();
                }
            }
        }

        // ****************************************
        // レイアウトが使用されているか？
        // ****************************************
        public bool IsUsedLayoutId(int lytId)
        {
            foreach (ComNumberRing cr in this.comNumberRings)
            {
                // Only rings whose use type is Layout have a layout number that counts here.
                if (cr.ring.useType == ComNumberRingType.Layout
                        && cr.ring.useTypeLayoutNo == lytId)
                    return true;
            }

            return false;
        }

        // ****************************************
        // レイアウトが置換される
        // ****************************************
        public void ReplaceLayoutId(int oldId, int newId)
        {
            // Every Layout-type ring on oldId moves to newId; rings of other use types are left
            // alone even if their layout number matches.
            foreach (ComNumberRing cr in this.comNumberRings)
            {
                if (cr.ring.useType == ComNumberRingType.Layout
                        && cr.ring.useTypeLayoutNo == oldId)
                {
                    cr.ring.useTypeLayoutNo = newId;
                }
            }
        }
    }
}
