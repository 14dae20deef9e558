/*
 * Wraps one neoXMenu and forwards copying, equality, string form and undo serialization to it.
 * Copy creates a new instance and fills it through CopyTo, which replaces the target's menu with
 * this.menu.Copy(). UndoWrite and UndoRead pass the same buffer and EncodeTransfer straight to the
 * menu, so the byte layout is whatever neoXMenu reads and writes. Dispose sets menu to null, after
 * which the forwarding methods have no menu to use.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// otog.xmlのメニューのファイル
    /// </summary>
    public class PrinterMenu : IUndoWrite, IDisposable
    {
        #region フィールド
        public neoXMenu menu = new neoXMenu();
        private bool isDisposed = false;
        #endregion
        #region イベント
        #endregion

        #region プロパティ
        #endregion

        #region メソッド


        #region クローン

        /// <summary>
        /// 同じ内容をもつオブジェクトを新しく作成する
        /// </summary>
        /// <returns></returns>
        public PrinterMenu Copy()
        {
            PrinterMenu clone = new PrinterMenu();
            this.CopyTo(clone);
            return clone;
        }
        public void CopyTo(PrinterMenu menu)
        {
            menu.menu = this.menu.Copy();
        }
        #endregion
        #region IDisposable メンバ

        public void Dispose()
        {
            // The flag makes repeated calls return without further effect.
            if (isDisposed)
            {
                return;
            }
            isDisposed = true;

            menu = null;
        }
        #endregion
        #region 汎用メソッド
        /// <summary>
        /// The same reference is always equal; otherwise only another PrinterMenu whose menu equals
        /// this menu counts as equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            PrinterMenu obj2 = obj as PrinterMenu;
            if (obj2 == null)
            {

                return false;
            }
            if (!obj2.menu.Equals(this.menu))
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return this.menu.ToString();
        }
        #endregion
        #region IUndoWrite メンバ

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            this.menu.Read(read, et);
        }

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            this.menu.Write(write, et);
        }
        #endregion

        #endregion


    }
}
