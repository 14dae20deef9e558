/*
 * Keeps a partner's list of printer menus and converts it to and from neoXMenuManager,
 * deep-copying each menu in both directions. Copy, CopyTo and Equals clone or compare the guid and
 * the menus in list order. InitDefaultMenu reads a menu file from the executable's menu folder,
 * adds its images to an ImageManager under new ids and rewrites the menus' image references before
 * importing them. WriteUndoBuffer and ReadUndoBuffer store the list as a length-prefixed block
 * that starts with a header holding the menu count, so their layouts must stay in step.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace neoXPartner
{
    public class PrinterMenuManager:IUndoData
    {
        /// <summary>
        /// Reads and writes through the guid object, so CopyTo replacing a target's guid also
        /// changes that target's partnerId.
        /// </summary>
        public string partnerId
        {
            get
            {
                return (guid.guid);
            }
            set
            {
                guid.guid = value;
            }
        }
        private PartnerGUId guid = new PartnerGUId();
        public PartnerData owner = null;
        public List<PrinterMenu> menus = new List<PrinterMenu>();
        public PrinterMenuManager Copy()
        {
            PrinterMenuManager menuMng = new PrinterMenuManager();
            CopyTo(menuMng);
            return (menuMng);
        }
        public void CopyTo(PrinterMenuManager menuMng)
        {
            menuMng.guid = guid.Copy();
            menuMng.menus.Clear();
            foreach (var m in menus)
            {
                menuMng.menus.Add(m.Copy());
            }
            // The owner reference is shared rather than copied, so both managers point at the same
            // PartnerData.
            menuMng.owner = this.owner;
        }
        public override bool Equals(object obj)
        {
            // Reference equality short-circuits; otherwise the guids and every menu must match
            // pairwise in the same order, and owner is not compared.
            if (base.Equals(obj) == true)
            {
                return (true);
            }
            else
            {
                if (!(obj is PrinterMenuManager))
                {
                    return (false);
                }
                PrinterMenuManager menus = (PrinterMenuManager)obj;
                if (menus.guid.Equals(this.guid) == false)
                {
                    return (false);
                }
                if (menus.menus.Count != this.menus.Count)
                {
                    return (false);
                }
                for (int i = 0; i < this.menus.Count; i++)
                {
                    if (this.menus[i].Equals(menus.menus[i]) == false)
                    {
                        return (false);
                    }
                }
            }
            return (true);
        }
        public override int GetHashCode()
        {
            return (base.GetHashCode());
        }
        public override string ToString()
        {
            return (base.ToString());
        }
        /// <summary>
        /// Existing menus are dropped and each source menu is wrapped as a copy, so later edits to
        /// mng do not reach this list.
        /// </summary>
        public void FromNeoXMenuManager(neoXMenuManager mng)
        {
            menus.Clear();
            mng.menus.ForEach(m =>
            {
                PrinterMenu menu = new PrinterMenu();
                menu.menu = m.Copy();
                menus.Add(menu);
            });
        }
        public neoXMenuManager ToNeoXMenuManager()
        {
            neoXMenuManager mng = new neoXMenuManager();
            this.menus.ForEach(m =>
            {
                mng.menus.Add(m.menu.Copy());
            });
            return (mng);
        }
        /// <summary>
        /// Tries "NewItem", then "NewItem1" up to "NewItem79", returning the first name no menu
        /// uses; with "NewItem" and "NewItem1" taken it returns "NewItem2". If all 80 are taken it
        /// returns "NewItem79".
        /// </summary>
        public string GetAMenuName()
        {
            string retName = "NewItem";
            for (int i = 0; i < 80; i++)
            {
                retName = "NewItem";
                if (i > 0)
                {
                    retName = retName + i.ToString();
                }
                bool find = false;
                foreach (var m in this.menus)
                {
                    if (m.menu.name == retName)
                    {
                        find = true;
                        break;
                    }
                }
                if (find == true)
                {
                    continue;
                }
                return (retName);
            }
            return (retName);
        }
        /// <summary>
        /// Returns the smallest id from 1 to 80 that no menu holds, for example 3 when ids 1, 2 and
        /// 4 exist, or 0 when all 80 are in use.
        /// </summary>
        public int GetAId()
        {
            for (int i = 1; i <= 80; i++)
            {
                bool find = false;
                foreach (var m in this.menus)
                {
                    if (m.menu.id == i)
                    {
                        find = true;
                        break;
                    }
                }
                if (find == true)
                {
                    continue;
                }
                else
                {
                    return (i);
                }
            }
            return(0);
        }
        public void InitDefaultMenu(ImageManager imgMng,EncodeTransfer et)
        {
            string path = PartnerPath.GetExeMenuPath() + "\\neo10.mn10";
            // A missing file leaves the current menus untouched.
            if (File.Exists(path) == false)
            {
                return;
            }
            neoXImageManager nximgMng;
            neoXMenuManager mng = neoXFile.ReadNeoXMenuFile(path,et, out nximgMng);
            if (nximgMng != null)
            {
                if (imgMng != null)
                {
                    // Maps each image id from the file to the id it receives in imgMng; Add throws
                    // if the file holds two images with the same id.
                    Dictionary<int, int> old_ids = new Dictionary<int, int>();
                    nximgMng.images.ForEach(img =>
                    {
                        PartnerImage p = new PartnerImage();
                        p.img = img.Copy();
                        var oldId = p.img.id;
                        p.img.id = imgMng.GetImageId(neoXImageType.Menu, null);//neo10 init images id greater than one thousand
                        old_ids.Add(oldId, p.img.id);
                        imgMng.AddImage(p);
                    });
                    //reset ids in menus;
                    mng.menus.ForEach(m =>
                    {
                        // Image ids with no entry in the map are kept as they were in the file.
                        if (old_ids.ContainsKey(m.imageId1))
                        {
                            m.imageId1 = old_ids[m.imageId1];
                        }
                        if (old_ids.ContainsKey(m.imageId2))
                        {
                            m.imageId2 = old_ids[m.imageId2];
                        }
                    });
                }
            }
            // Importing happens after the remapping, so the stored menus reference the new image
            // ids; when imgMng is null the file's ids are kept.
            if (mng != null)
            {
                FromNeoXMenuManager(mng);
            }
        }
        /// <summary>
        /// ReadUndoBuffer takes this many bytes from the block as the header, so the header written
        /// here is created with the same size.
        /// </summary>
        const int headerSize = 64;
        public void WriteUndoBuffer(PartnerBuffer write,EncodeTransfer et)
        {
            PartnerBuffer allBuffer = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            //write header info
            header.WriteInt(this.menus.Count);
            allBuffer.WritePartnerBuffer(header);
            header.Dispose();
            foreach (var m in menus)
            {
                m.UndoWrite(allBuffer,et);
            }
            // The length prefix lets the reader cut exactly this block out of the shared buffer
            // before parsing it.
            write.WriteInt((int)allBuffer.Length);
            write.WritePartnerBuffer(allBuffer);
            allBuffer.Dispose();
        }
        public void ReadUndoBuffer(PartnerBuffer read,EncodeTransfer et)
        {
            int length = read.ReadInt();
            // The header and each menu are then read from allBuffer in the order WriteUndoBuffer
            // wrote them.
            PartnerBuffer allBuffer = PartnerBuffer.MakeAPartnerBuffer(read, length, false);
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(allBuffer, headerSize, false);
            int menuCount = header.ReadInt();
            header.Dispose();
            //before clear, dispose the menus held
            foreach (var m in menus)
            {
                m.Dispose();
            }
            menus.Clear();
            // Each new menu consumes its own bytes from allBuffer, so menuCount must match the
            // number of menus that were written.
            for (int i = 0; i < menuCount; i++)
            {
                PrinterMenu m = new PrinterMenu();
                m.UndoRead(allBuffer,et);
                menus.Add(m);
            }
            allBuffer.Dispose();
        }
    }
}
