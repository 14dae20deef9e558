using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class LineItem : LayoutItemBase
    {
        public neoXLineItem item;
        public LineItem() { item = new neoXLineItem(); itemBase = item; }
        public override LayoutItemBase Copy() { return null; }
    }
}
