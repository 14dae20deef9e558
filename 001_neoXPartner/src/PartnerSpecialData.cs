/*
 * Reads and writes the hidden trailing data kept with partner data, applying what it reads to the
 * labels, layouts, settings, presets, online print data and password held by owner. The older
 * format is read only. It is big-endian and is walked field by field, with unwanted blocks skipped
 * by their lengths. The newer format is gzip-compressed: a 64-byte common header with a version
 * and a section count, then sections framed by PartnerDataSection. Writing builds one section per
 * owner part, and reading sends each section by type back to the same part. owner is dereferenced
 * throughout, so it must be assigned first.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace neoXPartner
{
    public class PartnerSpecialData
    {
        #region データ
        /// <summary>
        /// Target of every read and source of every write; null until a caller assigns it.
        /// </summary>
        public PartnerData owner = null;
        #endregion

        #region メソッド
        #region ネオ情報その他（隠されている内容の構造）読込み
        /// <summary>
        /// Size of the new format's common header; only its first two ints, the version and the
        /// section count, are used here.
        /// </summary>
        const int headerSize = 64;

        /// <summary>
        /// Throws InvalidDataException unless length fits in the bytes left after Position.
        /// Example: with Length 100 and Position 90, a length of 10 passes, while 11 or -1 throws.
        /// Called before images, headers, section payloads and the tax block are read.
        /// </summary>
        private static void CheckRemaining(PartnerBuffer buf, long length)
        {
            if (length < 0 || length > buf.Length - buf.Position)
            {
                throw new InvalidDataException();
            }
        }

        /// <summary>
        /// Reads the old big-endian trailing format. Empty input leaves every owner setting as it
        /// was. Byte order is switched globally and set back to little-endian when the method
        /// ends, including when an exception is thrown part-way.
        /// </summary>
        public void ReadNeo7ParnterSpecialData(byte[] data)
        {
            if (data.Length == 0)
            {
                return;
            }
            EncodeTransfer et = DataCenter.GetET();
            // Global switch that the buffer readers below pick up; the finally block restores
            // little-endian, so later readers are not left in big-endian mode.
            VarToByte.DataEndian = DataEndian.BigEndian;
            try
            {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(data);
            // The first 4 bytes are skipped without being interpreted.
            buf.Position = 4;

            // First block: count1 records of flag, length and payload, each skipped by advancing
            // Position by its length.
            uint count1 = buf.ReadUint();
            for (int i = 0; i < count1; i++)
            {
                uint lastFlag = buf.ReadUint();
                uint len = buf.ReadUint();
                buf.Position += len;
            }
            // Label image records: a 60-byte ASCII gid, a length, then that many image bytes.
            uint count = buf.ReadUint();
            for (int i = 0; i < count; i++)
            {
                string label_gid = buf.ReadAsciiString(60);
                uint imglen = buf.ReadUint();
                CheckRemaining(buf, imglen);
                byte[] img = buf.ReadByteArray(imglen);
                // Every label whose gid equals the record's gid gets the same array and is
                // switched to image mode. A gid that matches no label changes nothing, and a later
                // record with the same gid overwrites an earlier one.
                foreach (PartnerLabel label in owner.labelManager.labels)
                {
                    if (label.label.gid == label_gid)
                    {
                        label.imageData = img;
                        label.isUseImage = true;
                    }
                }
            }
            // Read to move past a length-prefixed string before the preset block.
            string UnlocakPassword = buf.ReadString(et);
            //帳票コード情報（事前データ）
            uint presetCount = buf.ReadUint();
            // Preset records (ushort code, length, payload) are skipped.
            for (int i = 0; i < presetCount; i++)
            {
                UInt16 setCode = buf.ReadUshort();
                uint len = buf.ReadUint();
                buf.Position += len;
            }

            //バージョンアップカード連携
            int dummyLen = buf.ReadInt();
            // A signed length, skipped like the blocks above.
            buf.Position += dummyLen;

            //vFlow登録者情報取得（文書管理）
            if (buf.Length > buf.Position)
            {
                // This block and the two after it are optional. Each is read only while bytes
                // remain, so shorter data stops early and leaves the related owner values
                // unchanged.
                uint vFlowlen = buf.ReadUint();
                buf.Position += vFlowlen;
            }
            //編集可能パスワード？
            if (buf.Length > buf.Position)
            {
                // The modify password is read with a fixed length of 32 and decoded through et.
                string password = buf.ReadString(et, 32);
                owner.passwordManager.partnerModifyPassword = password;
            }
            //税関係設定の読込
            if (buf.Length > buf.Position)
            {
                //最終処理結果の長さ
                uint length = buf.ReadUint();
                // The tax block is read through a sub-buffer of exactly length bytes.
                CheckRemaining(buf, length);
                PartnerBuffer readTaxSetting = PartnerBuffer.MakeAPartnerBuffer(buf, length, false);
                // Field order in the block is decimal flag, sales/purchase flag, balance byte,
                // then treatment byte. SetTaxDecimalTreament takes them in a different order, so
                // the argument list below must be matched by name, not position.
                bool isEnableTreamentForDecimal = readTaxSetting.ReadBool();
                
                bool isEnableTreablesalesAndPurchase = readTaxSetting.ReadBool();
                
                byte notSalesTreatmentBalance = readTaxSetting.ReadByte();

                DecimalTreament decimalTreament = (DecimalTreament)readTaxSetting.ReadByte();

                owner.setting.SetTaxDecimalTreament(
                    isEnableTreamentForDecimal, decimalTreament,
                    notSalesTreatmentBalance, isEnableTreablesalesAndPurchase);

                readTaxSetting.Dispose();
            }
            
            buf.Dispose();
            }
            finally
            {
                VarToByte.DataEndian = DataEndian.LittleEndian;
            }
        }
        /// <summary>
        /// Empty input changes nothing. Otherwise the data is decompressed, the header and all
        /// section frames are read, and the sections are then applied by type.
        /// </summary>
        public void ReadNeoXPartnerSpecialData(byte[] data, EncodeTransfer et)
        {
            if (data.Length == 0)
            {
                return;
            }
            byte[] gzipData = GZip.GZipDecompress(data);
            PartnerBuffer read = PartnerBuffer.MakeAPartnerBuffer(gzipData);

            //共通ヘッダを読み込む
            CheckRemaining(read, headerSize);
            // Sections are read from read right after this, so they must start directly after
            // these 64 bytes.
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
            //OK消しバージョン
            int version = head.ReadInt();
            int sectionCount = head.ReadInt();
            head.Dispose();
            //セクションを読み込む
            List<PartnerDataSection> sections = new List<PartnerDataSection>();
            // All frames are read before any is applied, so a truncated or oversized frame throws
            // InvalidDataException before owner is modified.
            for (int i = 0; i < sectionCount; i++)
            {
                PartnerDataSection section = new PartnerDataSection();
                section.Read(read, et);
                sections.Add(section);
            }
            foreach (PartnerDataSection section in sections)
            {
                // Types missing from the switch, None included, are ignored. Sections are applied
                // in file order, and a repeated type is applied again.
                switch (section.type)
                {
                    case neoXFileTailSectionType.Label:
                        ReadLabelSection(section, et);
                        break;
                    case neoXFileTailSectionType.Layout:
                        ReadLayoutSection(section, et);
                        break;
                    case neoXFileTailSectionType.Option:
                        ReadOptionSection(section, et);
                        break;
                    case neoXFileTailSectionType.Preset:
                        ReadPresetSection(section, et);
                        break;
                    case neoXFileTailSectionType.OnlinePrint:
                        ReadOnlinePrintSection(section, et);
                        break;
                    case neoXFileTailSectionType.Password:
                        ReadPasswordSection(section, et);
                        break;
                }
            }

            read.Dispose();
        }

        /// <summary>
        /// Each Read*Section helper wraps its payload in its own buffer, so a part that reads short
        /// or long cannot shift where the next section starts.
        /// </summary>
        private void ReadOnlinePrintSection(PartnerDataSection ps, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(ps.data);
            owner.onlinePrintData.ReadTail(buf, et);
            buf.Dispose();
        }

        private void ReadPresetSection(PartnerDataSection ps, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(ps.data);
            owner.presetManager.ReadTail(buf, et);
            buf.Dispose();
        }

        private void ReadOptionSection(PartnerDataSection ps, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(ps.data);
            owner.setting.ReadTail(buf, et);
            buf.Dispose();
        }

        private void ReadLayoutSection(PartnerDataSection ps, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(ps.data);
            owner.layoutManager.ReadTail(buf, et);
            buf.Dispose();
        }

        private void ReadLabelSection(PartnerDataSection ps, EncodeTransfer et)
        {
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(ps.data);
            // The layout matches WriteLabelSection: an int count, then for each label a 36-byte
            // ASCII gid, an int length and the image bytes. Lengths are signed here, so
            // CheckRemaining also rejects negative values.
            int SectionLen = buf.ReadInt();
            for (int i = 0; i < SectionLen; i++)
            {
                string label_gid = buf.ReadAsciiString(36);
                int imglen = buf.ReadInt();
                CheckRemaining(buf, imglen);
                byte[] img = buf.ReadByteArray(imglen);
                foreach (PartnerLabel label in owner.labelManager.labels)
                {
                    if (label.label.gid == label_gid)
                    {
                        label.imageData = img;
                        label.isUseImage = true;

                    }
                }
            }

            buf.Dispose();
        }
        private void ReadPasswordSection(PartnerDataSection ps, EncodeTransfer et)
        {
            // Field order must match WritePasswordSection: the bool flag, then the string. The
            // password read here also decides isReadOnly.
            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer(ps.data);
            //ボタンの有効無効のフラグ
            owner.passwordManager.isEnableEditPresetData = buf.ReadBool();
            //パスワード
            owner.passwordManager.partnerModifyPassword = buf.ReadString(et);
            
            //文書管理の場合は帳票登録以外ボタンを押せなくする
            owner.passwordManager.isReadOnly = owner.passwordManager.HasPassword();
            buf.Dispose();
        }

        #endregion

        #region 情報隠し情報のデータ
        /// <summary>
        /// 一つ分の領域のデータ
        /// 64バイトのヘッダがある
        /// </summary>
        class PartnerDataSection
        {
            /// <summary>
            /// Stored in the header as an int and cast back on read; the default None is ignored by
            /// the reader's switch.
            /// </summary>
            public neoXFileTailSectionType type = neoXFileTailSectionType.None;
            public byte[] data;
            /// <summary>
            /// Each frame starts with 64 header bytes, of which the first 8 hold the type and the
            /// payload length; the payload follows directly after.
            /// </summary>
            const int headerSize = 64;
            /// <summary>
            /// Writes the header, then the payload; Read takes them back in the same order.
            /// </summary>
            public void Write(PartnerBuffer write, EncodeTransfer et)
            {
                PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
                head.WriteInt((int)type);
                head.WriteInt(data.Length);

                write.WritePartnerBuffer(head);
                head.Dispose();

                write.WriteByteArray(data, false);
            }
            /// <summary>
            /// Checks both the 64-byte header and the declared payload length against the remaining
            /// bytes, so a negative or oversized dataLen throws InvalidDataException.
            /// </summary>
            public void Read(PartnerBuffer read, EncodeTransfer et)
            {
                CheckRemaining(read, headerSize);
                PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(read, headerSize, false);
                type = (neoXFileTailSectionType)head.ReadInt();
                int dataLen = head.ReadInt();
                head.Dispose();
                CheckRemaining(read, dataLen);
                //領域を確保して
                data = read.ReadByteArray(dataLen);            
            }
        }

        //インクリメントしていく
        enum neoXFileTailSectionType
        {
            /// <summary>
            /// These values are stored in section headers, so each must stay fixed for existing
            /// data to reach the right reader.
            /// </summary>
            None = 0,
            Layout = 9,
            Preset = 10,
            Label = 18,
            //OK消しバージョン
            Option = 13,
            OnlinePrint = 10000,

            //パスワード
            Password = 10001,
        }
        #endregion

        #region 情報隠し情報 書込み

        /// <summary>
        /// The header version is always 1, and sectionCount must equal the number of frames
        /// written, since the reader loops exactly that many times. Example: online print to write
        /// and a password set give 4 + 1 + 1 = 6.
        /// </summary>
        public byte[] WriteNeoXPartnerSpecialData(EncodeTransfer et)
        {
            int sectionCount = 4;
            if (owner.onlinePrintData.IsWriteFile())
            {
                sectionCount++;
            }
            if (owner.passwordManager.HasPassword())
            {
                sectionCount++;
            }
            PartnerBuffer write = PartnerBuffer.MakeAPartnerBuffer();
            //共通ヘッダを書き込む
            PartnerBuffer head = PartnerBuffer.MakeAPartnerBuffer(headerSize);
            head.WriteInt((int)1);
            head.WriteInt(sectionCount);
            write.WritePartnerBuffer(head);
            head.Dispose();
            //セクションを書き込む
            PartnerDataSection ps = WriteLabelSection(et);
            ps.Write(write, et);

            ps = WriteLayoutSection(et);
            ps.Write(write, et);

            ps = WriteOptionSection(et);
            ps.Write(write, et);

            ps = WritePresetSection(et);
            ps.Write(write, et);

            //印刷履歴のボタン(印刷履歴ではない)
            if (owner.onlinePrintData.IsWriteFile())
            {
                // Written only when IsWriteFile is true, matching the increment above.
                ps = WriteOnlinePrintSection(et);
                ps.Write(write, et);
            }

            //パスワード領域
            if (owner.passwordManager.HasPassword())
            {
                // Written only for a non-empty password; without this section, a reader keeps its
                // current password settings.
                ps = WritePasswordSection(et);
                ps.Write(write, et);
            }
            byte[] data = write.ReadByteArray();
            write.Dispose();
            // Compressed with gzip, which ReadNeoXPartnerSpecialData undoes first.
            data = GZip.GZipCompress(data);
            return data;
        }

        /// <summary>
        /// Each Write*Section helper lets one owner part write its tail into a fresh buffer and
        /// keeps those bytes as a typed section payload.
        /// </summary>
        private PartnerDataSection WriteOnlinePrintSection(EncodeTransfer et)
        {
            PartnerDataSection result = new PartnerDataSection();
            result.type = neoXFileTailSectionType.OnlinePrint;

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            owner.onlinePrintData.WriteTail(buf, et);

            result.data = buf.ReadByteArray();
            buf.Dispose();

            return result;
        }

        private PartnerDataSection WritePresetSection(EncodeTransfer et)
        {
            PartnerDataSection result = new PartnerDataSection();
            result.type = neoXFileTailSectionType.Preset;

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            owner.presetManager.WriteTail(buf, et);

            result.data = buf.ReadByteArray();
            buf.Dispose();

            return result;
        }

        private PartnerDataSection WriteOptionSection(EncodeTransfer et)
        {
            PartnerDataSection result = new PartnerDataSection();
            result.type = neoXFileTailSectionType.Option;

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            owner.setting.WriteTail(buf, et);

            result.data = buf.ReadByteArray();
            buf.Dispose();

            return result;
        }

        private PartnerDataSection WriteLayoutSection(EncodeTransfer et)
        {
            PartnerDataSection result = new PartnerDataSection();
            result.type = neoXFileTailSectionType.Layout;

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            owner.layoutManager.WriteTail(buf, et);

            result.data = buf.ReadByteArray();
            buf.Dispose();

            return result;
        }

        private PartnerDataSection WriteLabelSection(EncodeTransfer et)
        {
            PartnerDataSection result = new PartnerDataSection();
            result.type = neoXFileTailSectionType.Label;

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            // Images are counted first because the count comes before the entries; both loops test
            // isUseImage, so the count equals the number of entries written.
            int imageLabelCount = 0;
            foreach (PartnerLabel label in owner.labelManager.labels)
            {
                if (label.isUseImage)
                {
                    imageLabelCount++;
                }
            }
            buf.WriteInt(imageLabelCount);
            foreach (PartnerLabel label in owner.labelManager.labels)
            {
                if (label.isUseImage)
                {
                    // Written at the 36-byte width that ReadLabelSection expects.
                    buf.WriteAsciiString(label.label.gid, 36);
                    buf.WriteInt(label.imageData.Length);
                    buf.WriteByteArray(label.imageData, false);
                }
            }

            result.data = buf.ReadByteArray();
            buf.Dispose();

            return result;

        }
        private PartnerDataSection WritePasswordSection(EncodeTransfer et)
        {
            PartnerDataSection result = new PartnerDataSection();
            result.type = neoXFileTailSectionType.Password;

            PartnerBuffer buf = PartnerBuffer.MakeAPartnerBuffer();
            // The bool-then-string order is what ReadPasswordSection reads.
            buf.WriteBool(owner.passwordManager.isEnableEditPresetData);
            buf.WriteString(owner.passwordManager.partnerModifyPassword, et);
            
            result.data = buf.ReadByteArray();
            buf.Dispose();

            return result;
        }
        
        #endregion
        #endregion
    }
}
