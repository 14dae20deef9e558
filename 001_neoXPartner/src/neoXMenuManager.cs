/*
 * Keeps an ordered list of menus and moves it to and from a PartnerBuffer as one block: an int
 * total size, then a header of headerSize bytes holding a version and menu count, then each menu
 * in list order. Read and Write mirror this layout and pass the same EncodeTransfer to every menu.
 * Copy and CopyTo build an independent list from each menu's Copy.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;

    public class neoXMenuManager
    {
        /// <summary>
        /// List order is both the write order and the order Equals compares in.
        /// </summary>
        public List<neoXMenu> menus = new List<neoXMenu>();

        public const int headerSize = 64;


        /// <summary>
        /// True only when there is at least one menu to serialize.
        /// </summary>
        public bool IsWriteFile()
        {
            return menus.Count > 0;
        }

        public void CopyTo(neoXMenuManager menuMng)
        {
            // Clearing first makes the target hold exactly this list rather than a merge.
            menuMng.menus.Clear();
            foreach (neoXMenu q in menus)
            {
                menuMng.menus.Add(q.Copy());
            }
        }

        public neoXMenuManager Copy()
        {
            neoXMenuManager menuMng = new neoXMenuManager();
            CopyTo(menuMng);
            return menuMng;
        }

        public override bool Equals(object obj)
        {
            // A shared reference is equal at once; otherwise counts must match and each menu must
            // equal the one at the same index.
            if (base.Equals(obj))
                return true;

            neoXMenuManager mm = obj as neoXMenuManager;
            if (mm == null)
                return false;
            if (mm.menus.Count != menus.Count)
                return false;

            for (int i = 0; i < menus.Count; i++)
            {
                if (!mm.menus[i].Equals(menus[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override String ToString()
        {
            return base.ToString();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            int totalSize = read.ReadInt();
            PartnerBuffer totalBuffer = PartnerBuffer.MakeAPartnerBuffer(read, totalSize, false);

            // Menus are read from totalBuffer after this header slice is taken from it, so they
            // come after the header.
            PartnerBuffer headerBuffer = PartnerBuffer.MakeAPartnerBuffer(totalBuffer, neoXMenuManager.headerSize, false);
            int version = headerBuffer.ReadInt();
            int menuCount = headerBuffer.ReadInt();
            headerBuffer.Dispose();

            // Any existing menus are discarded and replaced by menuCount new ones.
            menus.Clear();
            for (int i = 0; i < menuCount; i++)
            {
                neoXMenu m = new neoXMenu();
                m.Read(totalBuffer, et);
                menus.Add(m);
            }

            totalBuffer.Dispose();
        }

        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer totalBuffer = PartnerBuffer.MakeAPartnerBuffer();

            PartnerBuffer headerBuffer = PartnerBuffer.MakeAPartnerBuffer(neoXMenuManager.headerSize); // Header Size 64 byte
            headerBuffer.WriteInt(1); // Version
            headerBuffer.WriteInt(menus.Count); // Menu Count
            totalBuffer.WritePartnerBuffer(headerBuffer);
            headerBuffer.Dispose();


            foreach (neoXMenu m in menus)
            {
                m.Write(totalBuffer, et);
            }

            // The size prefix is known only after the header and all menus are staged in
            // totalBuffer, so they are not written straight into write.
            write.WriteInt((int)(totalBuffer.Length)); // Total Size
            write.WritePartnerBuffer(totalBuffer);

            totalBuffer.Dispose();
        }
    }
}
