/*
 * Clears per-user program data when the install folder looks newer than the user's config folder.
 * Init compares the creation time of the "ja" folder next to the executable with that of the user
 * config folder and calls ClearProDir only when the install folder is more than one day newer.
 * ClearProDir deletes the config, copy-data and temp folders and every subfolder of the user
 * program folder whose name PartnerGUId accepts. Each delete ignores its own failure, so one
 * locked folder does not stop the rest.
 */
using neoXPartner;

namespace neoXPartner
{
    public abstract class SettingInit
    {
        public static void Init()
        {
            var path = SpecialFolder.GetExeFolder();
            path += @"\ja";
            System.IO.DirectoryInfo nInfo = new System.IO.DirectoryInfo(path);
            // If either folder is missing, nothing is cleared.
            if (nInfo.Exists)
            {
                var preset = PartnerPath.GetUserProgramConfigPathD();
                System.IO.DirectoryInfo preInfo = new System.IO.DirectoryInfo(preset);
                if (preInfo.Exists)
                {
                    // Example: "ja" created on day 10 and the config on day 8 gives 2 > 1, so the
                    // data is cleared; a config newer than "ja" gives a negative value and nothing
                    // happens.
                    if ((nInfo.CreationTime - preInfo.CreationTime).TotalDays > 1)
                    {
                        ClearProDir();
                    }
                }
            }
        }
        /// <summary>
        /// Public, so it can also be called on its own; every step is best-effort and no exception
        /// leaves the method.
        /// </summary>
        public static void ClearProDir()
        {
            var path = PartnerPath.GetUserProgramConfigPathD();
            if (System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.Delete(path, true);
                }
                catch
                {

                }
            }
            path = PartnerPath.GetUserProgramCopyDataPath();
            if (System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.Delete(path, true);
                }
                catch { }
            }
            path = PartnerPath.GetUserProgramTempPath();
            if (System.IO.Directory.Exists(path))
            {
                try
                {
                    System.IO.Directory.Delete(path, true);
                }
                catch
                {

                }
            }
            // The outer catch covers failures to open or list the program folder itself; the inner
            // one covers each single subfolder.
            try
            {
                System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(PartnerPath.GetUserProgramPath());
                var dirInfos = info.GetDirectories();
                foreach (var item in dirInfos)
                {
                    // Only subfolders whose names GetAPartnerGUID accepts, that is for which it
                    // returns non-null, are deleted; all others are kept.
                    if (PartnerGUId.GetAPartnerGUID(item.Name) != null)
                    {
                        try
                        {
                            item.Delete(true);
                        }
                        catch
                        {

                        }
                    }
                }
            }
            catch
            {

            }
        }
    }
}
