/*
 * WaitAllLock blocks until whichever thread holds checkFont releases it, then returns at once.
 */
namespace neoXPartner
{
    public static class StartLockObject
    {
        public static object checkFont = new object();
        public static void WaitAllLock()
        {
            lock (checkFont)
            {
                return;
            }
        }
    }
}
