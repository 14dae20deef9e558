/*
 * Declares neo7FreeFile as a class with no members.
 */
namespace neoXPartner
{
    public class neo7FreeFile
    {
    }
}
