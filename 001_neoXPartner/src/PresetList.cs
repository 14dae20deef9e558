/*
 * A list of Preset objects that disposes each non-null element. The isDisposed flag makes repeated
 * Dispose calls do nothing.
 */
using System;
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    ///  一つの出荷履歴
    /// </summary>
    public class PresetList: List<Preset>, IDisposable
    {
        #region メソッド

        private bool isDisposed = false;
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            foreach (Preset i in this)
            {
                if (i != null)
                {
                    i.Dispose();
                }
            }
        }
        #endregion
    }
}
