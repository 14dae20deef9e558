/*
 * Keeps a group's images in two lists tied to a group id: images, the working set, and orgImages,
 * a parallel list that AddImage and InsertImage fill with copies. Ids come from a linear scan over
 * images, with 1–10000 used for marks and 10001–19999 for normal and menu images. InitMark fills
 * the mark range from bitmap files in the executable's mark folder, each run through ImageTransfer
 * and stored as PNG data. Add, insert and remove work on both lists at the same index. The undo
 * buffer writes both counts in a 64-byte header, then every image of images and then of orgImages.
 * PartnerImage wraps one neoXImage and classifies it by its type code.
 */
using System;
using System.IO;
using System.Drawing;
using System.Collections.Generic;

using neoXPartner;

namespace neoXPartner
{
    /// <summary>
    /// GUIDを使ってImageDataを管理
    /// </summary>
    public class ImageManager : IDisposable, IUndoData
    {
        /// <summary>
        /// Fixed size of the count header in the undo buffer; WriteUndoBuffer and ReadUndoBuffer
        /// must agree on it.
        /// </summary>
        const int headSize = 64;

        PartnerGUId gid = new PartnerGUId();
        /// <summary>
        /// グループを識別するID
        /// </summary>
        public string partnerId
        {
            get
            {
                return gid.guid;
            }
            set
            {
                gid.guid = value;
            }
        }

        /// <summary>
        /// Supplies the text encoder InitMark uses to measure and cut captions, so it must be set
        /// before InitMark runs.
        /// </summary>
        public PartnerData owner = null;

        public List<PartnerImage> images = new List<PartnerImage>();

        public List<PartnerImage> orgImages = new List<PartnerImage>();

        bool isDisposed = false;
        /// <summary>
        /// Disposes every image in both lists and clears them; runs only once unless a caller
        /// resets the flag, as CopyTo does.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            foreach (PartnerImage p in images)
            {
                p.Dispose();
            }
            images.Clear();

            foreach (PartnerImage p in orgImages)
            {
                p.Dispose();
            }
            orgImages.Clear();
        }

        public bool EnableAddImage()
        {
            return true;
        }

        /// <summary>
        /// Returns false without touching the folder when images already holds any mark, so marks
        /// are loaded only into a group that has none. Otherwise each readable file in the folder
        /// becomes a mark, and files that fail to load are skipped by the empty catch.
        /// </summary>
        public bool InitMark()
        {
            //1packもののmarkはぜったい書き換えてはならぬ。(markの無限ループに入る)
            foreach (PartnerImage img in images)
            {
                if (img.IsMark())
                {
                    return false;
                }
            }

            string path = PartnerPath.GetExeMarkPath();

            DirectoryInfo di = new DirectoryInfo(path);

            // Creates the folder on first use so that GetFiles below does not run against a
            // missing directory.
            if (!di.Exists)
            {
                di.Create();
            }

            FileInfo[] files = di.GetFiles();

            foreach (FileInfo file in files)
            {
                try
                {
                    Bitmap bmp = (Bitmap)Bitmap.FromFile(file.FullName);
                    // Each file takes the lowest free mark number at that moment; AddDefaultMark
                    // puts it into images before the next file, so the next call returns a higher
                    // number. When all numbers are taken this is 0.
                    int markno = GetMarkNo();
                    string caption = file.Name;

                    // Only names longer than four characters lose their extension: "logo.png"
                    // becomes "logo", while "a.b" is kept whole.
                    if (caption.Length > 4)
                    {
                        caption = Path.GetFileNameWithoutExtension(caption);
                    }

                    var et = owner.et;

                    // Length is measured by the encoder rather than in characters, and the caption
                    // is cut to 32 in that measure.
                    if (et.GetLength(caption) > 32)
                    {
                        caption = et.SubString(caption, 32);
                    }

                    AddDefaultMark(bmp, (short)markno, caption);
                }
                catch { }
            }

            return true;
        }

        /// <summary>
        /// Returns the smallest number from 1 to 10000 that no entry in images uses as its id,
        /// whatever its type, or 0 when all are taken. orgImages is not consulted. Each candidate
        /// rescans the whole list.
        /// </summary>
        public ushort GetMarkNo()
        {
            //1-10000がマーク区間

            for (int markno = 1; markno <= 10000; markno++)
            {
                bool check = false;

                foreach (PartnerImage img in images)
                {
                    if (img.img.id == markno)
                    {
                        check = true;
                        break;
                    }
                }

                if (!check)
                {
                    return (ushort)markno;
                }
            }

            //失敗
            return 0;
        }

        public void AddDefaultMark(Bitmap bmp, short id, string cap)
        {
            if (bmp == null) return;

            // The buffer is sized to the bitmap's byte form; BestTreshold fills it from bmp, and
            // BuildBmp turns it back into a bitmap of the same width and height.
            byte[] image = new byte[ImageTransfer.GetBytes(bmp).Length];
            ImageTransfer.BestTreshold(bmp, image);

            int w = bmp.Width;
            int h = bmp.Height;
            // The bitmap passed in is disposed here, so callers must not use it after this call.
            bmp.Dispose();

            Bitmap bmp1 = ImageTransfer.BuildBmp(image, w, h);

            //取ったbitmapはそのままた利用できないので全体をコピー
            PartnerImage img = new PartnerImage();
            // Dispose sets img to null, so a fresh neoXImage is assigned before the fields are
            // filled.
            img.Dispose();
            img.img = new neoXImage();

            img.img.bmpData = ImageTransfer.GetPngDataFromImage(bmp1);
            bmp1.Dispose();

            img.img.caption = cap;
            img.img.height = (short)h;
            img.img.width = (short)w;
            img.img.id = id;
            img.img.type = neoXImageType.Mark;
            // The same instance goes into both lists, unlike AddImage, so a change made to this
            // mark through images also shows in orgImages.
            images.Add(img);
            orgImages.Add(img);
        }

        /// <summary>
        /// Counts every entry whose type is not Menu, so marks and other types are included.
        /// </summary>
        public int GetImageCountNotMenu()
        {
            int cnt = 0;
            foreach (PartnerImage pimg in images)
            {
                if (!pimg.IsMenuImage())
                {
                    cnt++;
                }
            }

            return cnt;
        }

        /// <summary>
        /// 0を返した場合は空きがありませんでした
        /// 通常画像は10001-19999を返す。1-10000はmarkに使われる。
        /// </summary>
        /// <param name="imageType"></param>
        /// <param name="exceptIds">除外するIDのリスト</param>
        /// <returns></returns>
        public int GetImageId(int imageType = 0, List<int> exceptIds = null)
        {
            // Mark delegates to GetMarkNo. Normal and Menu scan 10001–19999 for the first id that
            // is not in exceptIds and not used in images. Any other type returns 0. Example: with
            // 10001 and 10002 used and exceptIds holding 10003, the result is 10004.
            var t = imageType;

            if (imageType == neoXImageType.Mark)
            {
                return GetMarkNo();
            }
            else if (t == neoXImageType.Normal || t == neoXImageType.Menu)    //暗黙的に通常画像と思って良い
            {
                for (int i = 10001; i < 20000; i++)
                {
                    if (exceptIds != null && exceptIds.Contains(i)) continue;

                    bool check = false;

                    foreach (PartnerImage pimg in images)
                    {
                        if (pimg.img.id == i)
                        {
                            check = true;
                            break;
                        }
                    }

                    if (!check) return i;
                }
            }

            return 0;
        }

        /// <summary>
        /// Linear search that returns the first image with that id, or null.
        /// </summary>
        public PartnerImage GetImage(int usedid)
        {
            foreach (PartnerImage p in images)
            {
                if (p.img.id == usedid) return p;
            }
            return null;
        }

        public PartnerImage GetOrgImage(int usedid)
        {
            foreach (PartnerImage p in orgImages)
            {
                if (p.img.id == usedid) return p;
            }

            return null;
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            ImageManager imgMng = obj as ImageManager;
            if (imgMng == null) return false;

            // Compares the group id, then both lists element by element in order, so the same
            // images in a different order are unequal.
            if (!imgMng.gid.Equals(gid)) return false;

            if (imgMng.images.Count != images.Count) return false;
            for (int i = 0; i < images.Count; i++)
            {
                if (!images[i].Equals(imgMng.images[i])) return false;
            }

            if (imgMng.orgImages.Count != orgImages.Count) return false;
            for (int i = 0; i < orgImages.Count; i++)
            {
                if (!orgImages[i].Equals(imgMng.orgImages[i])) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public ImageManager Copy()
        {
            ImageManager imgMng = new ImageManager();
            CopyTo(imgMng);
            return imgMng;
        }

        public void CopyTo(ImageManager imgMng)
        {
            // Clears the target by disposing it, which disposes its images, then resets the flag
            // so it stays usable. The owner is shared by reference, while the guid and each image
            // go through their Copy methods.
            imgMng.Dispose();

            imgMng.isDisposed = false;

            imgMng.gid = gid.Copy();

            imgMng.owner = owner;

            foreach (PartnerImage p in images)
            {
                imgMng.images.Add(p.Copy());
            }

            foreach (PartnerImage p in orgImages)
            {
                imgMng.orgImages.Add(p.Copy());
            }

        }

        public void AddImage(PartnerImage img)
        {
            // images holds the given instance, and orgImages a separate PartnerImage built by Copy
            // at this moment.
            images.Add(img);
            orgImages.Add(img.Copy());
        }

        public void InsertImage(int index, PartnerImage img)
        {
            images.Insert(index, img);
            orgImages.Insert(index, img.Copy());
        }

        /// <summary>
        /// Index-based removal relies on both lists having the same entry at that index.
        /// </summary>
        public void RemoveImage(int index)
        {
            images[index].Dispose();
            orgImages[index].Dispose();

            images.RemoveAt(index);
            orgImages.RemoveAt(index);
        }

        public void RemoveImageById(int id)
        {
            for (int i = 0; i < images.Count; i++)
            {
                if (images[i].img.id == id)
                {
                    images.RemoveAt(i);
                }

                if (orgImages[i].img.id == id)
                {
                    orgImages.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Maps caption to id text for choosing an image. Marks and menu images are skipped, and
        /// the first image with a given caption wins. The なし entry maps to a space, or to "0" when
        /// isTable is set.
        /// </summary>
        public Dictionary<string, string> GetImageCaption_No(bool isTable = false)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic["なし"] = " ";

            if (isTable)
            {
                dic["なし"] = "0";
            }

            foreach (PartnerImage pImg in images)
            {
                if (pImg.IsMark()) continue;
                if (pImg.IsMenuImage()) continue;

                //すみませんけど同名はだめです。
                if (dic.ContainsKey(pImg.img.caption)) continue;

                dic[pImg.img.caption] = pImg.img.id.ToString();
            }

            return dic;
        }

        /// <summary>
        /// Reverse lookup from id text to caption. Both "0" and " " map to なし, so either
        /// placeholder from GetImageCaption_No resolves back. Unlike that method, menu images are
        /// included, and a later entry with the same id overwrites an earlier one.
        /// </summary>
        public Dictionary<string, string> GetImageNo_Caption()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();

            dic["0"] = "なし";
            dic[" "] = "なし";

            foreach (PartnerImage pImg in images)
            {
                if (pImg.IsMark()) continue;

                dic[pImg.img.id.ToString()] = pImg.img.caption;
            }

            return dic;
        }

        /// <summary>
        /// Layout: total length, then a 64-byte header with both counts, then each neoXImage of
        /// images followed by each of orgImages. ReadUndoBuffer reads in that same order.
        /// </summary>
        public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer(headSize);
            pb2.WriteInt(images.Count);
            pb2.WriteInt(orgImages.Count);
            pb.WritePartnerBuffer(pb2);
            pb2.Dispose();

            images.ForEach((img) => { img.img.Write(pb, et); });
            orgImages.ForEach((img) => { img.img.Write(pb, et); });

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
        {
            int length = read.ReadInt();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length);

            // The header size must match headSize in WriteUndoBuffer so that the images are read
            // from the right offset.
            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer(pb, headSize);
            int imageCount = pb2.ReadInt();
            int imageCount2 = pb2.ReadInt();
            pb2.Dispose();

            // The current images are disposed and cleared before rebuilding, so a restore replaces
            // the lists rather than merging into them.
            images.ForEach((img) => { img.Dispose(); });
            orgImages.ForEach((img) => { img.Dispose(); });

            images.Clear();
            orgImages.Clear();

            for (int i = 0; i < imageCount; i++)
            {
                PartnerImage img = new PartnerImage();
                img.img.Read(pb, et);

                images.Add(img);
            }

            for (int i = 0; i < imageCount2; i++)
            {
                PartnerImage img = new PartnerImage();
                img.img.Read(pb, et);
                orgImages.Add(img);
            }

            pb.Dispose();
        }

        /// <summary>
        /// Counts only the Normal type, unlike GetImageCountNotMenu, which also counts marks and
        /// the other types.
        /// </summary>
        public int GetImageCount()
        {
            int cnt = 0;

            foreach (PartnerImage pImg in images)
            {
                if (pImg.IsImage()) cnt++;
            }

            return cnt;
        }

        public bool HasMark()
        {
            foreach (PartnerImage pImg in images)
            {
                if (pImg.IsMark()) return true;
            }

            return false;
        }

        /// <summary>
        /// A newId of zero or less removes the image instead of renumbering it; otherwise each
        /// matching entry in both lists takes the new id.
        /// </summary>
        public void ReplaceImageId(int oldId, int newId)
        {
            if (newId <= 0)
            {
                RemoveImageById(oldId);
            }
            else
            {
                foreach (PartnerImage pimg in images)
                {
                    if (pimg.img.id == oldId)
                    {
                        pimg.img.id = newId;
                    }
                }

                foreach (PartnerImage pimg in orgImages)
                {
                    if (pimg.img.id == oldId)
                    {
                        pimg.img.id = newId;
                    }
                }
            }
        }
    }

    /// <summary>
    /// これ一枚単位で画像データを取り出す
    /// </summary>
    public class PartnerImage : IDisposable
    {
        /// <summary>
        /// 画像
        /// </summary>
        public neoXImage img = new neoXImage();
        bool isDisposed = false;
    
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            PartnerImage p = obj as PartnerImage;
            if (p == null) return false;

            if (!p.img.Equals(img)) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public PartnerImage Copy()
        {
            PartnerImage pimg = new PartnerImage();
            CopyTo(pimg);
            return pimg;
        }

        /// <summary>
        /// Only img is copied; the target's disposed flag is left as it was.
        /// </summary>
        public void CopyTo(PartnerImage img)
        {
            img.img = this.img.Copy();
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            img = null;
        }

        /// <summary>
        /// Returns null when there is no PNG data; otherwise the PNG data is decoded into a new
        /// bitmap, which the caller should dispose.
        /// </summary>
        public Bitmap GetBMP()
        {
            if (img.bmpData == null) return null;

            return ImageTransfer.GetBmpFromPngData(img.bmpData);
        }

        /// <summary>
        /// Scales the stored image by drawing the decoded PNG onto a new bitmap of the requested
        /// size, then re-encodes it and records the new size. Width and height are stored as short.
        /// </summary>
        public void Resize(int WidthModified, int HeightModified)
        {
            var nBmp = new Bitmap(WidthModified, HeightModified);
            using (var g = Graphics.FromImage(nBmp))
            {
                var oBmp = ImageTransfer.GetBmpFromPngData(img.bmpData);
                g.DrawImage(oBmp, new Rectangle(0, 0, nBmp.Width, nBmp.Height), new Rectangle(0, 0, oBmp.Width, oBmp.Height), GraphicsUnit.Pixel);

                oBmp.Dispose();
            }

            var bmp = nBmp;

            img.width = (short)bmp.Width;
            img.height = (short)bmp.Height;

            img.bmpData = ImageTransfer.GetPngDataFromImage(bmp);
            bmp.Dispose();
            bmp = null;
        }

        public bool IsMark()
        {
            return img.type == neoXImageType.Mark;
        }

        public bool IsImage()
        {
            return img.type == neoXImageType.Normal;
        }

        public bool IsTeltavikImage()
        {
            return img.type == neoXImageType.TeltavikImage;
        }

        public bool IsTeltavikMark()
        {
            return img.type == neoXImageType.TeltavikMark;
        }

        public bool IsTeltavikPop()
        {
            return img.type == neoXImageType.TeltavikPop;
        }

        public bool IsMenuImage()
        {
            return img.type == neoXImageType.Menu;
        }

        /// <summary>
        /// The preset and table-row kinds are inclusive ranges of type codes rather than single
        /// values: 1001–2000, 2001–3000, 3001–4000 and 10001–20000.
        /// </summary>
        public bool IsPresetImage()
        {
            return img.type >= 1001 && img.type <= 2000;
        }

        public bool IsPresetGroupImage()
        {
            return img.type >= 2001 && img.type <= 3000;
        }

        public bool IsPresetSetImage()
        {
            return img.type >= 3001 && img.type <= 4000;
        }

        public bool IsTableRowImage()
        {
            return img.type >= 10001 && img.type <= 20000;
        }

        /// <summary>
        /// Copies the other image, gives the copy this image's id and compares, so two images that
        /// match in all but id count as equal here.
        /// </summary>
        public bool ImportUseExistEnable(PartnerImage imgr)
        {
            PartnerImage p = imgr.Copy();
            p.img.id = img.id;
            return Equals(p);
        }
    }
}
