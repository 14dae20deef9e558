/*
 * Sorts a path into neo7File, neoXFile or none, using only whether the file exists and its
 * extension.
 */
using System.IO;

namespace neoXPartner
{
    public class neoFile
    {
        /// <summary>
        /// neoFileか知らべるやつ
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static NeoFileType GetNeoFileType(string fileName)
        {
            // FileInfo throws on a malformed path. The empty catch turns any such exception into
            // none.
            try
            {
                FileInfo fi = new FileInfo(fileName);
                if (!fi.Exists)
                {
                    return NeoFileType.none;
                }
                //拡張子がlpiもしくはlp7の場合、neo7Fileとする
                if (fi.Extension == ".lpi" || fi.Extension == ".lp7")
                {
                    return NeoFileType.neo7File;
                }
                //拡張子がlp10の場合、neoXFileとする
                if (fi.Extension == ".lp10")
                {
                    return NeoFileType.neoXFile;
                }
            }
            catch { }
            return NeoFileType.none;
        }
        public static bool IsNeo7File(string fileName)
        {
            return GetNeoFileType(fileName) == NeoFileType.neo7File;
        }
        public static bool IsNeoXFile(string fileName)
        {
            return GetNeoFileType(fileName) == NeoFileType.neoXFile;
        }       
    }
}
