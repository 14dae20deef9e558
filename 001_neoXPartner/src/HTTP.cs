/*
 * Declares HTTP, an empty class with only a parameterless constructor.
 */
namespace neoXPartner
{
    public class HTTP
    {
        public HTTP()
        { }
    }
}
