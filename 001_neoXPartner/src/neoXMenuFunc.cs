/*
 * Holds a menu function's id, name, optional extension data and default data system; ToString
 * returns the name.
 */
namespace neoXPartner
{
    public class neoXMenuFunc
    {
        public override string ToString()
        {
            return name;
        }

        public int id = 0;
        public neoXMenuExtData extData = null;
        public string name = "";
        public DataSystemEnum defaultSys = DataSystemEnum.None;
    }
}
