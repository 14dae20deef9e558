/*
 * Keeps a map from layout page numbers to online page indexes and stores it as a tail block. The
 * block is an int length prefix, then a fixed-size header holding a version and the pair count,
 * then one int pair per entry. WriteTail and ReadTail mirror each other, and IsWriteFile reports
 * whether there is anything to store.
 */
using System.Collections.Generic;

namespace neoXPartner
{
    /// <summary>
    /// PDF在线打印的补充信息
    /// </summary>
    public class OnlinePrintData : IWriteTail
    {
        /// <summary>
        /// Size of the header slice on both the writing and the reading side; version and count
        /// fill only its first two ints, so both sides must keep the same value.
        /// </summary>
        private const int headerSize = 128;
        /// <summary>
        /// 是否被写入数据而有意义
        /// </summary>
        /// <returns></returns>
        public bool IsWriteFile()
        {
            return onlinePages.Count > 0;
        }

        public void ReadTail(PartnerBuffer read, EncodeTransfer et)
        {
            // allLen is the length prefix written by WriteTail, and the whole block is sliced by
            // it before parsing.
            int allLen = read.ReadInt();
            PartnerBuffer total = PartnerBuffer.MakeAPartnerBuffer(read, allLen, false);
            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(total, headerSize, false);
            int version = header.ReadInt();
            int count = header.ReadInt();
            header.Dispose();
            onlinePages.Clear();
            for (int i = 0; i < count; i++)
            {
                int lytPageNum = total.ReadInt();//此为由页码循环，由1开始
                int onlinePageIndex = total.ReadInt();//此为右侧的页码循环，应由0开始
                // A repeated page number overwrites the earlier entry, so the map keeps the last
                // pair read for it.
                onlinePages[lytPageNum] = onlinePageIndex;
            }
            total.Dispose();
        }
        public void WriteTail(PartnerBuffer write, EncodeTransfer et)
        {
            PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();

            PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            int version = 1;
            header.WriteInt(version);
            int count = onlinePages.Count;
            header.WriteInt(count);
            buffer.WritePartnerBuffer(header);
            header.Dispose();
            foreach (KeyValuePair<int, int> pair in onlinePages)
            {
                buffer.WriteInt(pair.Key);//此为左侧的页码循环，由1开始
                buffer.WriteInt(pair.Value);//此为右侧的页码循环，应由0开始
            }

            write.WriteInt((int)buffer.Length);
            write.WritePartnerBuffer(buffer);
            buffer.Dispose();
        }

        public Dictionary<int, int> onlinePages = new Dictionary<int, int>();
    }
}
