using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class StockParam
    {
        public enum ChildLayoutStockType { Normal }
    }
}
