using System;
using System.Collections.Generic;

namespace neoXPartner
{
    public class DataVersion
    {
    }
}
