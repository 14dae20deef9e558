/*
 * Holds a set of view images and stores them as one length-prefixed block: a header with version,
 * guid, image count and the byte sizes of an index section and a data section, followed by the
 * index entries and then the image data. Write lays out the data section first so that each
 * image's offset and size are known before its index entry is written. Read reverses this by
 * reading every index entry before any data.
 */
namespace neoXPartner
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    #region neo7ViewImageManager
    public class neo7ViewImageManager : IDisposable
    {
        public String guid = "";
        /// <summary>
        /// Byte lengths of the index and data sections. Write overwrites both from the buffers it
        /// builds, and Read takes them from the header and checks them against the bytes left.
        /// </summary>
        public UInt32 indexSize = 0;
        public UInt32 dataSize = 0;

        public List<neo7ViewImage> images = new List<neo7ViewImage>();

        private bool isDisposed = false;

        /// <summary>
        /// Byte width reserved for the header. Read slices exactly this many bytes for it, and
        /// Write creates its header buffer with the same size, so the two must stay in step.
        /// </summary>
        public const int headerSize = 64;

        #region Copy
        public void CopyTo(neo7ViewImageManager imgMng)
        {
            imgMng.guid = guid;
            imgMng.indexSize = indexSize;
            imgMng.dataSize = dataSize;

            imgMng.images.Clear();
            foreach (neo7ViewImage img in images)
            {
                imgMng.images.Add(img.Copy());
            }
        }

        public neo7ViewImageManager Copy()
        {
            neo7ViewImageManager imgMng = new neo7ViewImageManager();
            CopyTo(imgMng);
            return imgMng;
        }
        #endregion

        #region Equals HashCode ToString
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
            {
                return true;
            }
            else
            {
                neo7ViewImageManager proper = obj as neo7ViewImageManager;
                if (proper == null)
                {
                    return false;
                }

                if (proper.guid != guid)
                {
                    return false;
                }
                if (proper.indexSize != indexSize)
                {
                    return false;
                }
                if (proper.dataSize != dataSize)
                {
                    return false;
                }

                if (proper.images.Count != images.Count)
                {
                    return false;
                }
                // Images are compared pairwise by position, so the same images in another order
                // are not equal.
                for (int n = 0; n < images.Count; n++)
                {
                    if (!proper.images[n].Equals(images[n]))
                    {
                        return false;
                    }
                }

                return true;
            }
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return base.ToString();
        }
        #endregion

        #region Write Read
        public void Write(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer();
            PartnerBuffer dataPB = PartnerBuffer.MakeAPartnerBuffer();

            // Offsets are positions within the data section, not the whole block: the first image
            // gets 0, and each later image gets the position where the previous image's data
            // ended.
            foreach (neo7ViewImage img in images)
            {
                img.offset = (UInt32)dataPB.Position;
                img.size = (UInt32)img.bmpData.Length;
                img.WriteData(dataPB, et);
            }

            // The index is built only after the loop above has set every offset and size, so
            // WriteIndex sees the values just assigned to each image.
            PartnerBuffer indexPB = PartnerBuffer.MakeAPartnerBuffer();
            foreach (neo7ViewImage img in images)
            {
                img.WriteIndex(indexPB, et);
            }

            indexSize = (UInt32)indexPB.Length;
            dataSize = (UInt32)dataPB.Length;

            PartnerBuffer headPB = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            headPB.WriteUint(1);
            headPB.WriteAsciiString(guid, 36);
            headPB.WriteUint((UInt32)images.Count);
            headPB.WriteUint(indexSize);
            headPB.WriteUint(dataSize);

            pb.WritePartnerBuffer(headPB);
            headPB.Dispose();
            pb.WritePartnerBuffer(indexPB);
            pb.WritePartnerBuffer(dataPB);
            indexPB.Dispose();
            dataPB.Dispose();


            write.WriteUint((UInt32)pb.Length);
            write.WritePartnerBuffer(pb);
            pb.Dispose();
        }

        public void Read(PartnerBuffer read, EncodeTransfer et)
        {
            UInt32 imgMngSize = read.ReadUint();

            PartnerBuffer headPB = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            UInt32 headerVersion = headPB.ReadUint();
            guid = headPB.ReadAsciiString(36);
            UInt32 imgCount = headPB.ReadUint();
            indexSize = headPB.ReadUint();
            dataSize = headPB.ReadUint();
            headPB.Dispose();

            long remaining = read.Length - read.Position;
            // The sum is done in long so that two large uint sizes cannot wrap around; 0xFFFFFFFF
            // plus 1 would wrap to 0 in uint and pass. A count above the index byte length is also
            // rejected, for example indexSize 40 with imgCount 41.
            if ((long)indexSize + (long)dataSize > remaining || imgCount > indexSize)
            {
                throw new InvalidDataException("View image header does not match the stored data.");
            }

            // The list is replaced, then one index entry is read per image in header order,
            // creating the images.
            images.Clear();
            PartnerBuffer indexPB = PartnerBuffer.MakeAPartnerBuffer(read, indexSize, false);
            {
                for (int y = 0; y < imgCount; y++)
                {
                    neo7ViewImage img = new neo7ViewImage();
                    img.ReadIndex(indexPB, et);
                    images.Add(img);
                }
            }
            indexPB.Dispose();

            PartnerBuffer dataPB = PartnerBuffer.MakeAPartnerBuffer(read, dataSize, false);
            {
                // Data is read in the same order as the index entries, with each image reading
                // from the shared data slice.
                foreach (neo7ViewImage img in images)
                {
                    img.ReadData(dataPB, et);
                }
            }
            dataPB.Dispose();
        }

        #endregion

        #region Dispose
        public void Dispose()
        {
            // Repeated calls return here, so each image is disposed only once.
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;

            foreach (neo7ViewImage img in images)
            {
                img.Dispose();
            }
            images.Clear();
        }
        #endregion
    }
    #endregion
}
