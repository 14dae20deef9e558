/*
 * Pairs a key with its display text; ToString returns the caption, so list and combo controls show
 * the caption.
 */
using System;

namespace neoXPartner
{
    /// <summary>
    /// プリセット列のキー（項目ID）と表示名
    /// </summary>
    public class ColumnId
    {
        public string id = "";
        public string caption = "";

        public override string ToString()
        {
            return caption;
        }
    }
}
