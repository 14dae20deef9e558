/*
 * Holds the list of generated font entries and moves them through the undo stream and the file
 * system. Each CreateFontDataType records how a font was made (number, name, size, source string,
 * type, vertical flag), plus the file it lives in and that file's bytes. UserFontManager writes a
 * 64-byte header holding the count, followed by each entry's length-prefixed block, and reads that
 * layout back after disposing the current entries. ReadFromFile and WriteToFile load or store each
 * entry's bytes, and ReleaseAllFontData drops them from memory. Disposing an entry deletes its
 * file.
 */
using System;
using System.IO;
using System.Collections.Generic;

using neoXPartner;

namespace neoXPartner
{
    public class UserFontManager : IUndoWrite, IDisposable
    {
        const int headSize = 64;

        public List<CreateFontDataType> fonts = new List<CreateFontDataType>();

        public UserFontManager()
        {
        }

        bool isDisposed = false;
        public override string ToString()
        {
            return string.Format("CreateFontCount: {0}", fonts.Count);
        }

        /// <summary>
        /// Entries are matched by fontNo rather than by position, after the counts are found equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            UserFontManager ctMng = obj as UserFontManager;
            if (ctMng == null) return false;

            if (ctMng.fonts.Count != fonts.Count) return false;

            for (int i = 0; i < fonts.Count; i++)
            {
                CreateFontDataType ct = fonts[i];
                CreateFontDataType ct2 = ctMng.GetFontDataType(ct.fontNo);

                if (ct2 == null) return false;

                if (!ct.Equals(ct2)) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public UserFontManager Copy()
        {
            UserFontManager ctm = new UserFontManager();
            CopyTo(ctm);
            return ctm;
        }

        /// <summary>
        /// Disposing the target's current entries deletes their files before the copies are added.
        /// The copies carry no font bytes, since CreateFontDataType.CopyTo leaves undoFontData out.
        /// </summary>
        public void CopyTo(UserFontManager ctMng)
        {
            ctMng.fonts.ForEach((cf) => { cf.Dispose(); });
            ctMng.fonts.Clear();

            foreach (CreateFontDataType cf in fonts)
            {
                ctMng.fonts.Add(cf.Copy());
            }
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            fonts.ForEach((ct) => { ct.Dispose(); });
            fonts.Clear();
        }

        public CreateFontDataType GetFontDataType(int fontNo)
        {
            foreach (CreateFontDataType f in fonts)
            {
                if (f.fontNo == fontNo) return f;
            }

            return null;
        }

        /// <summary>
        /// Filters on exact type and on the vertical flag, which defaults to horizontal.
        /// </summary>
        public List<CreateFontDataType> GetFontDataTypeList(CreateFontType t, bool isVerText = false)
        {
            List<CreateFontDataType> list = new List<CreateFontDataType>();

            foreach (CreateFontDataType cf in fonts)
            {
                if (cf.type == t && cf.isVerText == isVerText)
                {
                    list.Add(cf);
                }
            }

            return list;
        }

        /// <summary>
        /// Keeps scanning after a match. An entry is disposed, which deletes its file, only when
        /// isDeleteFile is true.
        /// </summary>
        public void Remove(int fontNo, bool isDeleteFile = true)
        {
            for (int i = 0; i < fonts.Count; i++)
            {
                if (fonts[i].fontNo == fontNo)
                {
                    if (isDeleteFile)
                    {
                        fonts[i].Dispose();
                    }

                    fonts.RemoveAt(i);
                }
            }
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // Disposing first deletes the current entries' files and clears the list, then the
            // flag is reset so the manager stays usable.
            Dispose();
            isDisposed = false;

            int length = read.ReadInt();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length);

            // The header size must equal the one UndoWrite uses so that the entries are read from
            // the right offset.
            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer(pb, headSize);
            int fontCount = pb2.ReadInt();
            pb2.Dispose();

            for (int i = 0; i < fontCount; i++)
            {
                CreateFontDataType f = new CreateFontDataType();
                f.UndoRead(pb, et);
                fonts.Add(f);
            }

            pb.Dispose();
        }

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer(headSize);
            pb2.WriteInt(fonts.Count);
            pb.WritePartnerBuffer(pb2);
            pb2.Dispose();

            foreach (CreateFontDataType ct in fonts)
            {
                ct.UndoWrite(pb, et);
            }

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }
        public void ReadFromFile()
        {
            foreach (CreateFontDataType cf in fonts)
            {
                cf.ReadFromFile();
            }
        }
        /// <summary>
        /// Keeps the descriptions and file names but frees the bytes, so UndoWrite needs
        /// ReadFromFile first.
        /// </summary>
        public void ReleaseAllFontData()
        {
            fonts.ForEach((f) => { f.undoFontData = null; });
        }
        /// <summary>
        /// Entries whose bytes were released are skipped rather than having their files
        /// overwritten.
        /// </summary>
        public void WriteToFile()
        {
            foreach (CreateFontDataType cf in fonts)
            {
                if (cf.undoFontData == null) continue;
                cf.WriteToFile();
            }
        }

        /// <summary>
        /// The same reset as at the start of UndoRead: entries are disposed, deleting their files,
        /// and the manager is made usable again.
        /// </summary>
        public void Init()
        {
            Dispose();
            isDisposed = false;
        }
    }

    public class CreateFontDataType : IUndoWrite, IDisposable
    {
        //基本
        public bool isVerText = false;

        //仕様部分 
        //以下はプリンターには印刷されない情報
        public CreateFontType type = CreateFontType.Text;

        public int fontNo = 0;
        public string fontName = "";
        public int fontSize = 0;
        public string fontString = "";

        public string fileName = "";

        public byte[] undoFontData = null;
        bool isDisposed = false;

        /// <summary>
        /// Equality covers every descriptive field and the file name, but not the font bytes.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            CreateFontDataType c = obj as CreateFontDataType;
            if (c == null) return false;

            if (c.isVerText != isVerText) return false;
            if (c.type != type) return false;

            if (c.fontNo != fontNo) return false;
            if (c.fontName != fontName) return false;
            if (c.fontSize != fontSize) return false;
            if (c.fontString != fontString) return false;

            if (c.fileName != fileName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return string.Format("{0}({1}) - {2} - {3}", fontName, fontNo, type.ToString(), fileName);
        }

        public CreateFontDataType Copy()
        {
            CreateFontDataType c = new CreateFontDataType();
            CopyTo(c);
            return c;
        }

        /// <summary>
        /// undoFontData is not copied, so a copy needs ReadFromFile before it can be written to the
        /// undo stream.
        /// </summary>
        public void CopyTo(CreateFontDataType ct)
        {
            ct.isVerText = isVerText;
            ct.type = type;
            ct.fontNo = fontNo;
            ct.fontName = fontName;
            ct.fontSize = fontSize;
            ct.fontString = fontString;
            ct.fileName = fileName;
        }

        /// <summary>
        /// Field order must match UndoRead exactly: fontNo, fontName, type, fontSize, fontString,
        /// isVerText, fileName, then the byte count and the bytes. undoFontData must be loaded
        /// first.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();

            pb.WriteInt(fontNo);
            pb.WriteString(fontName, et);
            pb.WriteInt((int)type);
            pb.WriteInt(fontSize);
            pb.WriteString(fontString, et);
            pb.WriteBool(isVerText);
            pb.WriteString(fileName, et);

            //font
            pb.WriteInt(undoFontData.Length);
            pb.WriteByteArray(undoFontData);

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public void ReadFromFile()
        {
            undoFontData = File.ReadAllBytes(fileName);
        }
        public void WriteToFile()
        {
            File.WriteAllBytes(fileName, undoFontData);
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int length = read.ReadInt();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length);

            fontNo = pb.ReadInt();
            fontName = pb.ReadString(et);
            type = (CreateFontType)pb.ReadInt();
            fontSize = pb.ReadInt();
            fontString = pb.ReadString(et);
            isVerText = pb.ReadBool();
            fileName = pb.ReadString(et);

            //font
            int length2 = pb.ReadInt();

            // The font bytes are taken into their own sub-buffer of the recorded length, rewound
            // to the start and read to the end.
            PartnerBuffer fontBuffer = PartnerBuffer.MakeAPartnerBuffer(pb, length2);

            fontBuffer.Position = 0;
            undoFontData = fontBuffer.ReadByteArrayToTail();
            fontBuffer.Dispose();

            pb.Dispose();
        }

        /// <summary>
        /// Runs once; nulls the bytes and deletes the file, and any delete error is swallowed.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            try
            {
                undoFontData = null;
                File.Delete(fileName);
            }
            catch { }
        }


    }
}
