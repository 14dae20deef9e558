/*
 * Declares the public class Sqlite, which has no members here.
 */
using System.Data.Common;


namespace neoXPartner
{
    public  class Sqlite
    {

    }
}
