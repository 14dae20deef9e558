using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public static class MainForm
    {
        public static bool bJavaModKind = false;
    }
}
