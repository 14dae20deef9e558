/*
 * Reports whether a returned byte array yields both a message list and a data list from
 * Command.GetDataFromRtnData.
 */
using System.Collections.Generic;

namespace midaTra
{
    class CommandDataEnd
    {
        public static bool Check(byte[] rstData)
        {
            List<string> msgs;
            List<byte[]> data;
            Command.GetDataFromRtnData(rstData, out msgs, out data);
            return (msgs != null && data != null);
        }
    }
}
