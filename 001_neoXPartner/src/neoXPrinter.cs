/*
 * A neoPrinter whose Dispose adds nothing to the base behavior.
 */
namespace neoXPartner
{
    public class neoXPrinter : neoPrinter
    {
        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
