/*
 * Holds a partner's form manual record and adds equality, copying, conversion to and from
 * neoXManual, and undo-buffer support. UndoWrite writes a length prefix, then a fixed-size header
 * carrying version 1, then the record's own data; UndoRead takes those three parts back in the
 * same order.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    // ---------------------------
    // 帳票説明タワー
    // ---------------------------
    public class Manual : IUndoWrite  , IDisposable , IUndoData
    {
        #region パブリック変数

        // パートナーの識別ID
        public string partnerId { 
            get { return guid.guid; }
            set { guid.guid = value; }
        }

        // 説明内容
        public neoXManual manual = new neoXManual();

        #endregion

        #region プライベート変数

        // パートナー識別ID
        private PartnerGUId guid = new PartnerGUId();

        /// <summary>
        /// Header slice size shared by UndoWrite and UndoRead; both must agree on it for the record
        /// data to start in the right place.
        /// </summary>
        private const
                int headSize = 128;

        #endregion

        // =========================================
        //  equals値を比較
        // =========================================

        public override bool Equals(object obj)
        {
            // Equality looks only at the manual record; the partner id is not compared.
            if (base.Equals(obj)) return true;

            Manual m = obj as Manual;
            if (m == null) return false;
            if (!m.manual.Equals(manual)) return false;
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        // =========================================
        //  ディープコピーを返す
        // =========================================
        public Manual Copy()
        {
            Manual mn = new Manual();
            CopyTo(mn);
            return mn;
        }

        public void CopyTo(Manual mn)
        {
            // The copy receives the partner id as well as the record.
            mn.guid = guid.Copy();
            mn.manual = manual.Copy();
        }

        // =========================================
        //  アンドゥ操作用バッファ格納処理
        // =========================================
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            UndoWrite(write, et);
        }
        // =========================================
        //  アンドゥ操作用バッファ読込処理
        // =========================================
        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            UndoRead(read, et);
        }
        // =========================================
        //  アンドゥ操作用保存処理
        // =========================================
        public void UndoWrite(
                PartnerBuffer write, EncodeTransfer et)
        {
            // The body is built first so its length can be written ahead of it.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(
                      headSize);
            // バージョン
            head.WriteInt(1);
            pb.WritePartnerBuffer(head);
            head.Dispose();
            //----
            // 保存処理
            // ---
            manual.Write(pb, et);
            // ----
            // 書き込み
            // ----
            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        // =========================================
        //  アンドゥ操作の読み込み処理
        // =========================================
        public void UndoRead(
                PartnerBuffer read, EncodeTransfer et)
        {
            // --------
            // 長さ
            // --------
            int length = read.ReadInt();
            // Reading is limited to the block named by the length prefix.
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(
                    read, length);
            // The header slice comes off before the record; ver is read only to step past it and
            // does not change how the record is read.
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(
                    pb, headSize);
            // バージョン
            int ver = head.ReadInt();
            head.Dispose();
            // ---
            // レイアウト読込
            // ---
            manual.Read(pb, et);
            // ----
            pb.Dispose();
        }

        // =========================================
        //  Dispose
        // =========================================
        public void Dispose()
        {
        }

        // =========================================
        // neoXManualからの変換処理
        // =========================================
        public void FromNeoXManual(neoXManual xManual)
        {
            // The current record is replaced, not merged, with the result of xManual.Copy.
            manual = xManual.Copy();
        }

        public neoXManual ToNeoXManual()
        {
            return manual.Copy();
        }
    }
}
