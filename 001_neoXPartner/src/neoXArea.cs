/*
 * Plain data holder that pairs an integer id with a name.
 */
namespace neoXPartner
{
    public class neoXArea
    {
        public int id;
        public string name;
	public neoXArea() { }
    }
}
