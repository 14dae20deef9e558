/*
 * Holds the list of Area objects, each wrapping one area data record; the list starts empty.
 */
using System.Collections.Generic;


namespace neoXPartner
{
    // ******************************
    // エリアマネージャ
    // ******************************
    public class AreaManager
    {
        #region パブリック変数

        public List<Area> areas = new List<Area>();

        #endregion

    }
}
