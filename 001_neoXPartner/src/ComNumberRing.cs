/*
 * Wraps one serial-number ring record and adds identity, copying and undo-buffer support to it.
 * Equality and copying both go through the wrapped record, so two wrappers are equal when their
 * records compare equal. UndoWrite and UndoRead hand the buffer straight to the record's own Write
 * and Read, which must stay in matching order.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    // *********************************
    // 通し番号
    // *********************************
    public class ComNumberRing : IUndoWrite , IDisposable 
    {
        #region パブリック変数

        public neoXComNumberRing ring = new neoXComNumberRing();

        #endregion

        #region 識別

        // ==================================
        //  文字列で出力
        // ==================================
        public override string ToString()
        {
            return ring.name;
        }
        #endregion

        #region ディープコピー

        // ==================================
        // equalsで、比較
        // ==================================
        public override bool Equals(object obj)
        {
            // The same reference returns true at once; otherwise the result depends only on the
            // wrapped record, and any argument that is not a ComNumberRing, null included, gives
            // false.
            if (base.Equals(obj)) return true;

            ComNumberRing m = obj as ComNumberRing;
            if (m == null) return false;
            if (!m.ring.Equals(ring)) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // =====================================
        /// <summary>
        /// 新しく、ディープコピーして作成されたクラスを返却
        /// </summary>
        /// <returns></returns>
        // ==================================
        public ComNumberRing Copy()
        {
            ComNumberRing cnr = new ComNumberRing();
            CopyTo(cnr);
            return cnr;
        }

        public void CopyTo(ComNumberRing cr)
        {
            cr.ring = ring.Copy();
            
        }
        #endregion

        #region アンドゥバッファへ

        // ==================================
        // アンドゥ操作用保存処理
        // ==================================
        public void UndoWrite(
                PartnerBuffer write, EncodeTransfer et)
        {
            // Nothing is written around the record, so the manager's read loop relies on each
            // record reading back exactly what it wrote.
            ring.Write(write, et);
        }

        // ==================================
        //  アンドゥ操作の読み込み処理
        // ==================================
        public void UndoRead(
                PartnerBuffer read, EncodeTransfer et)
        {
            ring.Read(read, et);

        }

        #endregion

        // ====================================
        //  Dispose
        // ===================================
        public void Dispose()
        {
        }

        //*@20190403 外部通し番号チェックライブラリ
        public bool ImportUseExistEnable(ComNumberRing cnr)
        {
            // The work is done on a copy so the caller's ring keeps its id. Giving the copy this
            // ring's id takes the id out of the comparison, so true means the imported ring
            // matches this one in everything else Equals compares.
            ComNumberRing tmp = cnr.Copy();
            tmp.ring.id = ring.id;
            return Equals(tmp);
        }
    }
}
