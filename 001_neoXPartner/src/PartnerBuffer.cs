/*
 * Wraps a growable MemoryStream as a binary buffer with one shared Position that every read and
 * write moves. Factory methods copy bytes from arrays, streams, other buffers or files into a
 * fresh buffer and rewind it to 0. They return null when the requested range does not fit. Typed
 * Write and Read pairs convert values through VarToByte and strings through EncodeTransfer, as
 * null-terminated or fixed-size fields. Zip and UnZip replace the whole stream with its gzip form
 * or back, and isZip tracks which form it holds. File loads and saves share a per-file-name lock,
 * so reads and writes of the same name do not overlap inside the process.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace neoXPartner
{
    public class PartnerBuffer : IDisposable
    {
        /// <summary>
        /// Maps each file name string to a lock object for the life of the process. Entries are
        /// never removed. Names that differ only in spelling, such as relative versus full paths,
        /// get different locks.
        /// </summary>
        private static Dictionary<string, object> lockFile = new Dictionary<string, object>();

        /// <summary>
        /// Locks the dictionary itself, so two threads asking for the same new name get the same
        /// object.
        /// </summary>
        private static object GetFileLockObject(string fileName)
        {
            lock (lockFile)
            {
                if (!lockFile.ContainsKey(fileName))
                {
                    lockFile[fileName] = new object();
                }
                return lockFile[fileName];
            }
        }

        public long Length { get { return bufferStream.Length; } }
        public long Position
        {
            get
            {
                return bufferStream.Position;
            }
            set
            {
                bufferStream.Position = value;
            }
        }

        /// <summary>
        /// Free slot for the caller's own data; nothing in this class reads it.
        /// </summary>
        public object tag = null;

        private MemoryStream bufferStream = new MemoryStream();

        private bool isDisposed = false;

        public bool isZip = false;

        /// <summary>
        /// The constructor is private, so every instance comes from a MakeAPartnerBuffer overload
        /// or Copy.
        /// </summary>
        private PartnerBuffer() { }

        public static PartnerBuffer MakeAPartnerBuffer()
        {
            return new PartnerBuffer();
        }

        public static PartnerBuffer MakeAPartnerBuffer(long size)
        {
            // A size-only buffer holds that many zero bytes at Position 0. WriteString and
            // WriteAsciiString rely on this for fixed-width fields.
            byte[] data = new byte[size];
            return MakeAPartnerBuffer(data);
        }

        public static PartnerBuffer MakeAPartnerBuffer(byte[] data)
        {
            return MakeAPartnerBuffer(data, data.Length);
        }

        public static PartnerBuffer MakeAPartnerBuffer(byte[] data, long length)
        {
            return MakeAPartnerBuffer(data, 0, length);
        }

        public static PartnerBuffer MakeAPartnerBuffer(byte[] data, long start, long length)
        {
            // The start and length must lie inside the source, otherwise the result is null rather
            // than an exception. For example, data of 10 bytes with start 4 and length 6 passes,
            // but length 7 fails.
            if (data == null || start < 0 || start + length > data.Length)
            {
                return null;
            }

            PartnerBuffer buffer = new PartnerBuffer();
            buffer.WriteByteArray(data, start, length);
            // Writing leaves Position at the end, so it is reset to let the new buffer be read
            // from the start.
            buffer.Position = 0;

            return buffer;
        }

        public static PartnerBuffer MakeAPartnerBuffer(Stream stream)
        {
            return MakeAPartnerBuffer(stream, 0, stream.Length);
        }

        /// <summary>
        /// Without fromZero the copy starts at the stream's current Position. With fromZero it
        /// starts at 0 and takes length bytes.
        /// </summary>
        public static PartnerBuffer MakeAPartnerBuffer(Stream stream, long length, bool fromZero = false)
        {
            return MakeAPartnerBuffer(stream, fromZero ? 0 : stream.Position, length);
        }

        public static PartnerBuffer MakeAPartnerBuffer(Stream stream, long start, long length)
        {
            if (stream == null || start < 0 || start + length > stream.Length)
            {
                return null;
            }

            byte[] data = new byte[length];
            // The source stream's Position is moved to start and then past the bytes read. The
            // caller's stream is left at a new position.
            stream.Position = start;
            stream.Read(data, 0, (int)length);

            return MakeAPartnerBuffer(data);

        }

        public static PartnerBuffer MakeAPartnerBuffer(PartnerBuffer buffer)
        {
            return MakeAPartnerBuffer(buffer, 0, buffer.Length);
        }

        public static PartnerBuffer MakeAPartnerBuffer(PartnerBuffer buffer, long length, bool fromZero = false)
        {
            return MakeAPartnerBuffer(buffer, fromZero ? 0 : buffer.Position, length);
        }

        public static PartnerBuffer MakeAPartnerBuffer(PartnerBuffer buffer, long start, long length)
        {
            if (buffer == null || start < 0 || start + length > buffer.Length)
            {
                return null;
            }

            // Reads the source buffer's stream directly, so the source's Position ends at start
            // plus length.
            return MakeAPartnerBuffer(buffer.bufferStream, start, length);
        }

        /// <summary>
        /// The whole file is read under its name's lock. Any failure, missing file included, yields
        /// null.
        /// </summary>
        public static PartnerBuffer MakeAPartnerBuffer(string fileName)
        {
            try
            {
                var fileLock = GetFileLockObject(fileName);
                byte[] data = null;
                lock (fileLock)
                {
                    data = File.ReadAllBytes(fileName);
                }                
                return MakeAPartnerBuffer(data);
            }
            catch
            {
                return null;
            }
        }

        public PartnerBuffer Copy()
        {
            // A full copy of the bytes with Position 0. It moves this buffer's Position to its
            // end, and isZip is not carried over.
            return MakeAPartnerBuffer(this);
        }


        public void WriteByteArray(byte[] data, bool fixLength = false)
        {
            WriteByteArray(data, 0, data.Length, fixLength);
        }

        public void WriteByteArray(byte[] data, long length, bool fixLength = false)
        {
            WriteByteArray(data, 0, length, fixLength);
        }

        public void WriteByteArray(byte[] data, long start, long length, bool fixLength = false)
        {
            // With fixLength the write is clipped to the bytes left before Length, so it
            // overwrites without growing the buffer. For example, on an 8-byte zero buffer at
            // Position 0, a 10-byte array writes 8 bytes, and a 3-byte array writes 3 and leaves 5
            // zeros.
            bufferStream.Write(data, (int)start, (int)(fixLength ? Math.Min(length, Length - Position) : length));
        }

        public void WriteMemoryStream(MemoryStream stream)
        {
            WriteMemoryStream(stream, 0, stream.Length);
        }

        public void WriteMemoryStream(MemoryStream stream, long length, bool fromZero = false)
        {
            WriteMemoryStream(stream, fromZero ? 0 : stream.Position, length);
        }

        /// <summary>
        /// The source stream's Position is moved to start and ends after the copied bytes. The
        /// bytes are appended at this buffer's Position.
        /// </summary>
        public void WriteMemoryStream(MemoryStream stream, long start, long length)
        {
            byte[] data = new byte[length];
            stream.Position = start;
            stream.Read(data, 0, (int)length);

            WriteByteArray(data);
        }

        public void WritePartnerBuffer(PartnerBuffer buffer)
        {
            WritePartnerBuffer(buffer, 0, buffer.Length);
        }

        public void WritePartnerBuffer(PartnerBuffer buffer, long length, bool fromZero = false)
        {
            WritePartnerBuffer(buffer, fromZero ? 0 : buffer.Position, length);
        }

        public void WritePartnerBuffer(PartnerBuffer buffer, long start, long length)
        {
            WriteMemoryStream(buffer.bufferStream, start, length);
        }

        public void WriteBool(bool value)
        {
            // True is stored as 1 and false as 0. ReadBool treats only 1 as true.
            WriteByte((byte)(value ? 1 : 0));
        }

        public void WriteByte(byte value)
        {
            bufferStream.WriteByte(value);
        }

        public void WriteSbyte(sbyte value)
        {
            WriteByte((byte)value);
        }

        public void WriteShort(short value)
        {
            // Byte order and width come from VarToByte. Each Read method takes the same count of
            // bytes back for its type: 2, 4 or 8.
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public void WriteUshort(ushort value)
        {
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public void WriteInt(int value)
        {
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public void WriteUint(uint value)
        {
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public void WriteFloat(float value)
        {
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public void WriteDouble(double value)
        {
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public void WriteString(string value, EncodeTransfer et)
        {
            // A zero byte is appended as the terminator that ReadString(EncodeTransfer) stops at.
            byte[] data = et.GetBytes(value + '\0');
            WriteByteArray(data);
        }

        /// <summary>
        /// Writes exactly size bytes. The encoded text is cut at size, or padded with zeros up to
        /// size.
        /// </summary>
        public void WriteString(string value, EncodeTransfer et, long size)
        {
            byte[] data = et.GetBytes(value);

            PartnerBuffer buffer = MakeAPartnerBuffer(size);
            buffer.WriteByteArray(data, true);

            WritePartnerBuffer(buffer);
        }

        public void WriteAsciiString(string value, long size)
        {
            byte[] data = System.Text.Encoding.ASCII.GetBytes(value);
            PartnerBuffer buffer = MakeAPartnerBuffer(size);
            buffer.WriteByteArray(data, true);            
            WritePartnerBuffer(buffer);
        }

        /// <summary>
        /// Appends size zero bytes.
        /// </summary>
        public void WriteReverse(long size)
        {
            byte[] data = new byte[size];
            WriteByteArray(data);
        }

        public byte[] ReadByteArray()
        {
            return ReadByteArray(0, Length);
        }

        public byte[] ReadByteArray(long length, bool fromZero = false)
        {
            return ReadByteArray(fromZero ? 0 : Position, length);
        }

        /// <summary>
        /// Sets Position to start and leaves it after the bytes read. If fewer bytes remain, the
        /// rest of the array stays zero.
        /// </summary>
        public byte[] ReadByteArray(long start, long length)
        {
            byte[] data = new byte[length];

            bufferStream.Position = start;
            bufferStream.Read(data, 0, (int)length);

            return data;
        }

        /// <summary>
        /// Returns the bytes from Position to Length and leaves Position at Length.
        /// </summary>
        public byte[] ReadByteArrayToTail()
        {
            return ReadByteArray(Length - Position);
        }

        public MemoryStream ReadMemoryStream()
        {
            return ReadMemoryStream(0, Length);
        }

        public MemoryStream ReadMemoryStream(long length, bool fromZero = false)
        {
            return ReadMemoryStream(fromZero ? 0 : Position, length);
        }

        public MemoryStream ReadMemoryStream(long start, long length)
        {
            byte[] data = ReadByteArray(start, length);

            return new MemoryStream(data);
        }

        public PartnerBuffer ReadPartnerBuffer()
        {
            return ReadPartnerBuffer(0, Length);
        }

        public PartnerBuffer ReadPartnerBuffer(long length, bool fromZero = false)
        {
            return ReadPartnerBuffer(fromZero ? 0 : Position, length);
        }

        public PartnerBuffer ReadPartnerBuffer(long start, long length)
        {
            // The result is a separate buffer rewound to 0. This buffer's Position moves past the
            // bytes taken.
            return MakeAPartnerBuffer(ReadMemoryStream(start, length));
        }

        public bool ReadBool()
        {
            // Past the end, MemoryStream.ReadByte gives -1, which is not 1, so the result is
            // false.
            return bufferStream.ReadByte() == 1;
        }

        public byte ReadByte()
        {
            // At the end, -1 cast to byte gives 255. For ReadSbyte it gives -1.
            return (byte)bufferStream.ReadByte();
        }

        public sbyte ReadSbyte()
        {
            return (sbyte)bufferStream.ReadByte();
        }

        public short ReadShort()
        {
            byte[] data = ReadByteArray(2);
            return VarToByte.ShortFromBytes(data);
        }

        public ushort ReadUshort()
        {
            byte[] data = ReadByteArray(2);
            return VarToByte.UShortFromBytes(data);
        }

        public int ReadInt()
        {
            byte[] data = ReadByteArray(4);
            return VarToByte.IntFromBytes(data);
        }

        public uint ReadUint()
        {
            byte[] data = ReadByteArray(4);
            return VarToByte.UintFromBytes(data);
        }

        public float ReadFloat()
        {
            byte[] data = ReadByteArray(4);
            return VarToByte.FloatFromBytes(data);
        }

        public double ReadDouble()
        {
            byte[] data = ReadByteArray(8);
            return VarToByte.DoubleFromBytes(data);
        }

        /// <summary>
        /// Collects bytes until a zero byte, which is consumed but not kept. It also stops right
        /// after adding a byte once Position reaches Length minus 1. No bytes collected gives an
        /// empty string.
        /// </summary>
        public string ReadString(EncodeTransfer et)
        {
            List<byte> data = new List<byte>();
            while (true)
            {
                byte b = ReadByte();
                if (b == 0x00)
                {
                    break;
                }
                data.Add(b);
                if (Position >= Length - 1)
                {
                    break;
                }
            }

            if (data.Count > 0)
            {
                byte[] byteData = data.ToArray();
                return et.GetString(byteData, true);
            }
            else
            {
                return "";
            }
        }

        public string ReadString(EncodeTransfer et, long size)
        {
            byte[] data = ReadByteArray(size);
            // Trim removes zero padding from both ends, such as the fill written by the fixed-size
            // WriteString.
            return et.GetString(data, true).Trim('\0');
        }

        public string ReadAsciiString(long size)
        {
            byte[] data = ReadByteArray(size);
            return System.Text.Encoding.ASCII.GetString(data).Trim('\0');
        }

        /// <summary>
        /// Saves the whole buffer whatever its Position, and leaves Position at Length. The write
        /// uses the same per-name lock as loading.
        /// </summary>
        public void SaveToFile(string fileName)
        {
            byte[] writeData = ReadByteArray();
            var fileLock = GetFileLockObject(fileName);
            lock (fileLock)
            {
                File.WriteAllBytes(fileName, writeData);
            }            
        }

        /// <summary>
        /// Calling Dispose twice is harmless because of the flag.
        /// </summary>
        public void Dispose()
        {
            if (!isDisposed)
            {
                bufferStream.Dispose();
                isDisposed = true;
            }
        }

        public void Zip()
        {
            // The flag guards against compressing twice. UnZip uses it the same way for
            // decompressing.
            if (isZip) return;
            isZip = true;

            bufferStream.Position = 0;
            byte[] data = ReadByteArray();
            byte[] zipData = GZip.GZipCompress(data);
            bufferStream.Close();
            bufferStream.Dispose();
            // The new stream wraps the compressed array at Position 0. A MemoryStream built on an
            // array cannot grow past that array's length.
            bufferStream = new MemoryStream(zipData);
        }

        public void UnZip()
        {
            if (!isZip) return;
            isZip = false;

            bufferStream.Position = 0;
            byte[] data = ReadByteArray();
            byte[] unzipData = GZip.GZipDecompress(data);
            bufferStream.Close();
            bufferStream.Dispose();
            bufferStream = new MemoryStream(unzipData);
        }

        public void WriteLong(long value)
        {
            byte[] data = VarToByte.ToBytes(value);
            WriteByteArray(data);
        }

        public long ReadLong()
        {
            byte[] data = ReadByteArray(8);
            return VarToByte.LongFromBytes(data);
        }
    }
}
