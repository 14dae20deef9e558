using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class FontManager : IUndoData
    {
        public enum ExtFontTypeEnum { User }
    }
}
