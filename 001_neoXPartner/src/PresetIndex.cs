/*
 * An empty class whose only member is a constructor that does nothing.
 */
namespace neoXPartner
{
    public class PresetIndex
    {
        public PresetIndex()
        {

        }
    }
}
