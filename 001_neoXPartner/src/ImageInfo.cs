/*
 * Tracks custom font files by numeric id and moves their bytes between disk, memory and a
 * length-prefixed undo stream. FontFileId pairs an id with a file path and keeps the file's bytes
 * in undoData. ReadFromFile and WriteToFile copy those bytes in and out of the file, and UndoWrite
 * and UndoRead serialize id, path and bytes as one block preceded by its length. CustomFontManager
 * owns a list of these entries: it writes a fixed 64-byte header holding the count followed by
 * each entry's block, and reads that layout back after disposing the current entries. Disposing an
 * entry drops its bytes and deletes its file.
 */
using System;
using System.IO;
using System.Collections.Generic;

using System.Drawing.Imaging;


namespace neoXPartner
{
    public class FontFileId : IUndoWrite, IDisposable
    {
        public int id = 0;
        public string fileName = "";
        public byte[] undoData = null;
        bool isDisposed = false;

        /// <summary>
        /// Runs once per instance. Clearing the bytes and deleting the file share one try block, so
        /// an exception from File.Delete is swallowed and disposal does not throw.
        /// </summary>
        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            try
            {
                undoData = null;
                File.Delete(fileName);
            }
            catch { }
        }

        public override string ToString()
        {
            return string.Format("{0}: {1}", id, fileName);
        }

        /// <summary>
        /// Entries match on id and file name only; the bytes in undoData are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            FontFileId ffi = obj as FontFileId;
            if (ffi == null) return false;

            if (ffi.id != id) return false;
            if (ffi.fileName != fileName) return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Disposing the target first deletes the file it named before and nulls its bytes, then
        /// the flag is reset so the target can be disposed again later. undoData is not copied, so
        /// the result carries only id and path until ReadFromFile is called on it.
        /// </summary>
        public void CopyTo(FontFileId ffi)
        {
            ffi.Dispose();
            ffi.isDisposed = false;
            ffi.id = id;
            ffi.fileName = fileName;
        }

        public FontFileId Copy()
        {
            FontFileId ffi = new FontFileId();
            CopyTo(ffi);
            return ffi;
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            // The block starts with its own length so that exactly that many bytes are taken into
            // a sub-buffer for this entry.
            int length = read.ReadInt();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length);

            id = pb.ReadInt();
            fileName = pb.ReadString(et);
            int length2 = pb.ReadInt();
            // Everything after the length field up to the end of the sub-buffer is taken as the
            // file bytes.
            undoData = pb.ReadByteArrayToTail();

            pb.Dispose();
        }

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            pb.WriteInt(id);
            pb.WriteString(fileName, et);
            // undoData must be loaded, for example by ReadFromFile, before this runs, because its
            // Length is read here.
            pb.WriteInt(undoData.Length);
            pb.WriteByteArray(undoData);

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }
        public void ReadFromFile()
        {
            undoData = File.ReadAllBytes(fileName);
        }
        public void WriteToFile()
        {
            File.WriteAllBytes(fileName, undoData);
        }
    }

    public class CustomFontManager : IUndoWrite, IDisposable
    {
        public List<FontFileId> fonts = new List<FontFileId>();
        bool isDisposed = false;
        /// <summary>
        /// Size of the header sub-buffer that holds the font count; UndoWrite and UndoRead must use
        /// the same value so the entries start at the same offset.
        /// </summary>
        const int headerSize = 64;

        public void Init()
        {
            fonts.ForEach((f) => { f.Dispose(); });
            fonts.Clear();
        }

        public override bool Equals(object obj)
        {
            if (base.Equals(obj)) return true;

            CustomFontManager cfm = obj as CustomFontManager;
            if (cfm == null) return false;

            if (cfm.fonts.Count != fonts.Count) return false;

            for (int i = 0; i < fonts.Count; i++)
            {
                var f = fonts[i];
                // Entries are looked up by id rather than by position, so two managers holding the
                // same fonts in a different order can still compare equal.
                var f2 = cfm.GetFontFile(f.id);

                if (f2 == null) return false;

                if (!f.Equals(f2)) return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public FontFileId GetFontFile(int id)
        {
            foreach (FontFileId f in fonts)
            {
                if (f.id == id) return f;
            }

            return null;
        }

        public void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;

            foreach (FontFileId f in fonts)
            {
                f.Dispose();
            }

            fonts.Clear();
        }

        public void ReadFromFile()
        {
            foreach (FontFileId f in fonts)
            {
                f.ReadFromFile();
            }
        }
        public void WriteToFile()
        {
            foreach (FontFileId f in fonts)
            {
                f.WriteToFile();
            }
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            int length = read.ReadInt();
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer(read, length);

            // Mirrors the fixed-size header written by UndoWrite; only the count is read from it,
            // and the entries follow in pb.
            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer(pb, headerSize);

            int fontCount = pb2.ReadInt();
            pb2.Dispose();

            foreach (FontFileId f in fonts)
            {
                f.Dispose();
            }

            fonts.Clear();

            for (int i = 0; i < fontCount; i++)
            {
                FontFileId f = new FontFileId();
                f.UndoRead(pb, et);
                fonts.Add(f);
            }

            pb.Dispose();
        }

        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer pb2 = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            pb2.WriteInt(fonts.Count);
            pb.WritePartnerBuffer(pb2);
            pb2.Dispose();

            foreach (FontFileId f in fonts)
            {
                f.UndoWrite(pb, et);
            }

            write.WriteInt((int)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        /// <summary>
        /// Scans from the end and stops at the first match, so only the last entry with that id is
        /// removed. The entry is not disposed; its file is deleted only when isDeleteFile is true,
        /// and delete errors are ignored.
        /// </summary>
        public void Remove(int id, bool isDeleteFile = true)
        {
            for (int i = fonts.Count - 1; i >= 0; i--)
            {
                FontFileId f = fonts[i];
                if (f.id == id)
                {
                    fonts.RemoveAt(i);

                    if (isDeleteFile)
                    {
                        try
                        {
                            File.Delete(f.fileName);
                        }
                        catch { }
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Frees the memory held by the byte copies while keeping ids and paths, so WriteToFile or
        /// UndoWrite on these entries needs ReadFromFile first.
        /// </summary>
        public void ReleaseAllFontData()
        {
            foreach (FontFileId f in fonts)
            {
                f.undoData = null;
            }
        }


    }
}
