/*
 * Compresses byte arrays of up to 10 MB with an LZ77 scheme and restores them. The output starts
 * with an 8-byte header: the original length and the payload bit count, each big-endian. A bit
 * stream follows, filled from each byte's low bit upward. Each token is either a 0 flag plus 8
 * literal bits, or a 1 flag plus a 10-bit offset into the preceding 1024 bytes and a length code.
 * Compress uses a shared scratch buffer under a lock; Decompress first checks the whole stream
 * with IsValidStream, so its writes stay within the output array.
 */
namespace neoXPartner
{
    using System;

    public unsafe class lz77
    {
        /// <summary>
        /// Ten offset bits address positions 0 to 1023, exactly the 1024-byte window; 0x3ff is the
        /// same ten bits as a mask.
        /// </summary>
        private const uint OFFSET_CODING_LENGTH = 10;
        private const uint MAX_WND_SIZE = 0x400;
        private const uint OFFSET_MASK_CODE = 0x3ff;

        /// <summary>
        /// Shared scratch area of 0xa00000 bytes, the same as the input limit. Compress uses it
        /// under lock(br), so concurrent calls run one at a time.
        /// </summary>
        private static byte[] br = new byte[0xa00000];
        /// <summary>
        /// Equals the three remainder bits of the length code, which the Golomb routines write as
        /// the literal 3.
        /// </summary>
        private const uint LZ77_M = 3;

        public static void Compress(byte[] buffer, out byte[] outBuffer)
        {
            // A null buffer throws a NullReferenceException here. An empty buffer yields just an
            // 8-byte header of zeros, which Decompress turns back into an empty array.
            if (buffer.Length > 10485760)
            {
                throw new Exception("Compress data size max is 10MB");
            }
            outBuffer = new byte[0];
            lock (br)
            {
                br.Initialize();
                // The worst case is all literals at 9 bits per byte, plus the 8 header bytes and
                // some slack: 1000 input bytes give (9000 + 7) / 8 + 16 = 1141. Inputs near the
                // limit need more than br holds, so a fresh array is used for them.
                long workLength = ((long)buffer.Length * 9 + 7) / 8 + 16;
                // Every bit up to the final count is written explicitly as 0 or 1, so leftover
                // content in the reused scratch buffer never reaches the decoded data.
                byte[] work = workLength > br.Length ? new byte[workLength] : br;
                fixed (byte* pBuffer = buffer, pWork = work)
                {
                    Compress(pBuffer, (uint)buffer.Length, pWork);
                    // The bit count sits in header bytes 4 to 7. Rounding it up to whole bytes and
                    // adding the 8 header bytes gives the output size: 15 bits give 2 + 8 = 10
                    // bytes.
                    int byteCount = (mem2int(pWork + 4) + 7) / 8;
                    outBuffer = new byte[byteCount + 8];
                    fixed (byte* pOut = outBuffer)
                    {
                        memmove(pOut, pWork, (uint)(byteCount + 8));
                    }
                }
            }
        }

        public static void Decompress(byte[] buffer, out byte[] outBuffer)
        {
            outBuffer = new byte[0];
            if (buffer == null || buffer.Length < 8)
            {
                throw new Exception("Decompress data is invalid");
            }
            fixed (byte* pBuffer = buffer)
            {
                // mem2int reads bytes 0 to 3 big-endian into an int, so a stored length of
                // 0x80000000 or more comes back negative and is rejected before anything is
                // allocated.
                int length = mem2int(pBuffer);
                if (length < 0 || !IsValidStream(pBuffer, (uint)buffer.Length, (uint)length))
                {
                    throw new Exception("Decompress data is invalid");
                }
                outBuffer = new byte[length];
                fixed (byte* pOut = outBuffer)
                {
                    Decompress(pBuffer, pOut);
                }
            }
        }

        private static void Compress(byte* pDataBuffer, uint ulDataLength, byte* pOutputBuffer)
        {
            uint matchOffset;
            byte* pWindow = null;
            // Writes the original length into bytes 0 to 3, then skips bytes 4 to 7, because the
            // bit count is only known once the loop ends.
            int2mem(pOutputBuffer, ulDataLength);
            pOutputBuffer += 4;
            pOutputBuffer += 4;
            // windowStart tracks position − 1024, the start of the 1024 bytes before the current
            // position. While it is negative, the window begins at the buffer start and holds only
            // the bytes seen so far; at position 0 it is empty, so the first byte is always a
            // literal.
            int windowStart = -1024;
            uint position = 0;
            uint bitOffset = 0;
            while (position < ulDataLength)
            {
                uint windowLength;
                if (windowStart >= 0)
                {
                    pWindow = pDataBuffer + windowStart;
                    windowLength = 0x400;
                }
                else if (windowStart >= -1024L)
                {
                    pWindow = pDataBuffer;
                    windowLength = (uint)(0x400 + windowStart);
                }
                else
                {
                    pWindow = null;
                    windowLength = 0;
                }
                byte* pCurrent = pDataBuffer + position;
                // Capping the window at the bytes left keeps every match inside the input, because
                // FindLongestSubstring lets a match from window offset o run at most windowLength
                // − o bytes.
                if (windowLength > (ulDataLength - position))
                {
                    windowLength = ulDataLength - position;
                }
                uint matchLength;
                FindLongestSubstring(pWindow, pCurrent, windowLength, out matchOffset, out matchLength);
                // A 2-byte match costs 1 + 10 + 4 = 15 bits against 18 for two literals, so
                // matches start at length 2; a single matching byte is cheaper as a 9-bit literal.
                if (matchLength > 1)
                {
                    Write1ToBitStream(pOutputBuffer, bitOffset);
                    bitOffset++;
                    for (int j = 0; j < 10L; j++)
                    {
                        if (((matchOffset >> j) & 1) != 0)
                        {
                            Write1ToBitStream(pOutputBuffer, bitOffset);
                        }
                        else
                        {
                            Write0ToBitStream(pOutputBuffer, bitOffset);
                        }
                        bitOffset++;
                    }
                    uint codeLength = WriteGolombCode(matchLength, pOutputBuffer, bitOffset);
                    bitOffset += codeLength;
                    windowStart += (int)matchLength;
                    position += matchLength;
                }
                else
                {
                    Write0ToBitStream(pOutputBuffer, bitOffset);
                    bitOffset++;
                    byte value = pCurrent[0];
                    for (int j = 0; j < 8; j++)
                    {
                        if (((value >> j) & 1) > 0)
                        {
                            Write1ToBitStream(pOutputBuffer, bitOffset);
                        }
                        else
                        {
                            Write0ToBitStream(pOutputBuffer, bitOffset);
                        }
                        bitOffset++;
                    }
                    windowStart++;
                    position++;
                }
            }
            // Steps back from the payload start to byte 4 so the final bit count lands in the
            // header.
            pOutputBuffer -= 4;
            int2mem(pOutputBuffer, bitOffset);
        }

        private static void Decompress(byte* pDataBuffer, byte* pOutputBuffer)
        {
            uint bit;
            byte value;
            uint bitCount = (uint)mem2int(pDataBuffer + 4);
            pDataBuffer += 8;
            // Mirrors the compressor: the window base is outputLength − 1024, clamped to the
            // output start, so offsets resolve against bytes already written.
            int windowStart = -1024;
            byte* pSourceString = null;
            uint bitOffset = 0;
            uint outputLength = 0;
            byte* pOut = pOutputBuffer;
            while (bitOffset < bitCount)
            {
                bit = ReadBitFromBitStream(pDataBuffer, bitOffset);
                bitOffset++;
                if (bit != 0)
                {
                    if (windowStart >= 0)
                    {
                        pSourceString = pOutputBuffer + windowStart;
                    }
                    else if (windowStart >= -1024L)
                    {
                        pSourceString = pOutputBuffer;
                    }
                    else
                    {
                        pSourceString = null;
                    }
                    uint matchLength = 0;
                    uint matchOffset = 0;
                    for (int i = 0; i < 10L; i++)
                    {
                        bit = ReadBitFromBitStream(pDataBuffer, bitOffset);
                        matchOffset |= bit << i;
                        bitOffset++;
                    }
                    uint codingLength = 0;
                    matchLength = ReadGolombCode(&codingLength, pDataBuffer, bitOffset);
                    bitOffset += codingLength;
                    // Copies forward one byte at a time, so a match that overlaps the bytes it is
                    // producing repeats them.
                    memmove(pOut, pSourceString + matchOffset, matchLength);
                    pOut += matchLength;
                    windowStart += (int)matchLength;
                    outputLength += matchLength;
                }
                else
                {
                    value = 0;
                    for (int i = 0; i < 8; i++)
                    {
                        bit = ReadBitFromBitStream(pDataBuffer, bitOffset);
                        value = (byte)(((byte)bit) << i | value);
                        bitOffset++;
                    }
                    pOut[0] = value;
                    windowStart++;
                    pOut++;
                    outputLength++;
                }
            }
        }

        private static bool IsValidStream(byte* pDataBuffer, uint ulDataLength, uint ulOutputLength)
        {
            if (ulDataLength < 8)
                return false;
            uint bitCount = (uint)mem2int(pDataBuffer + 4);
            // Rejects a header whose bit count needs more bytes than follow it; the ulong sum
            // keeps a count near 2^32 from wrapping.
            if (((ulong)bitCount + 7) / 8 > ulDataLength - 8)
                return false;
            byte* pBits = pDataBuffer + 8;
            uint bitOffset = 0;
            uint outputLength = 0;
            while (bitOffset < bitCount)
            {
                uint bit = ReadBitFromBitStream(pBits, bitOffset);
                bitOffset++;
                if (bit != 0)
                {
                    if (bitCount - bitOffset < 10)
                        return false;
                    uint matchOffset = 0;
                    for (int i = 0; i < 10; i++)
                    {
                        matchOffset |= ReadBitFromBitStream(pBits, bitOffset) << i;
                        bitOffset++;
                    }
                    // Quotient and match length are ulong, so a long run of 1 bits cannot wrap the
                    // length. For example, quotient 3 and remainder 5 give 5 + 24 + 1 = 30.
                    ulong quotient = 0;
                    while (true)
                    {
                        if (bitOffset >= bitCount)
                            return false;
                        bit = ReadBitFromBitStream(pBits, bitOffset);
                        bitOffset++;
                        if (bit == 0)
                            break;
                        quotient++;
                    }
                    if (bitCount - bitOffset < 3)
                        return false;
                    uint remainder = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        remainder |= ReadBitFromBitStream(pBits, bitOffset) << i;
                        bitOffset++;
                    }
                    ulong matchLength = remainder + (quotient << 3) + 1;
                    // Uses the same window base as the decoder: the copy must start inside the
                    // output already produced, and its length must fit in what remains of the
                    // declared size.
                    ulong windowBase = outputLength >= MAX_WND_SIZE ? outputLength - MAX_WND_SIZE : 0;
                    if (windowBase + matchOffset >= outputLength)
                        return false;
                    if (matchLength > ulOutputLength - outputLength)
                        return false;
                    outputLength += (uint)matchLength;
                }
                else
                {
                    if (bitCount - bitOffset < 8)
                        return false;
                    bitOffset += 8;
                    // A literal beyond the declared length would write past the end of the output
                    // array.
                    if (outputLength >= ulOutputLength)
                        return false;
                    outputLength++;
                }
            }
            return true;
        }

        /// <summary>
        /// Bit n lives in byte n / 8 at bit n % 8, low bit first; bit 11 is bit 3 of byte 1.
        /// </summary>
        private static void Write1ToBitStream(byte* pBuffer, uint ulBitOffset)
        {
            uint index = ulBitOffset >> 3;
            uint shift = ulBitOffset & 7;
            pBuffer[index] = (byte)(pBuffer[index] | ((byte)(((uint)1) << (int)shift)));
        }

        private static void Write0ToBitStream(byte* pBuffer, uint ulBitOffset)
        {
            uint index = ulBitOffset >> 3;
            uint shift = ulBitOffset & 7;
            pBuffer[index] = (byte)(pBuffer[index] & ((byte)~(((uint)1) << (int)shift)));
        }

        private static uint ReadBitFromBitStream(byte* pBuffer, uint ulBitOffset)
        {
            uint index = ulBitOffset >> 3;
            uint shift = ulBitOffset & 7;
            return ((uint)(pBuffer[index] >> (int)shift)) & 1;
        }

        /// <summary>
        /// Encodes a length of at least 1 by splitting x − 1 by 8: quotient ones, a 0, then the 3
        /// remainder bits, low bit first. For x = 20, 19 gives quotient 2 and remainder 3, written
        /// 1 1 0 1 1 0: six bits, matching the returned quotient + 4.
        /// </summary>
        private static uint WriteGolombCode(uint x, byte* pBuffer, uint ulBitOffset)
        {
            int k = 0;
            uint value = x - 1;
            uint quotient = value >> 3;
            uint remainder = value - (quotient << 3);
            for (k = 0; k < quotient; k++, ulBitOffset++)
            {
                Write1ToBitStream(pBuffer, ulBitOffset);
            }
            Write0ToBitStream(pBuffer, ulBitOffset);
            ulBitOffset++;
            for (k = 0; k < 3L; k++, ulBitOffset++)
            {
                if (((remainder >> k) & 1) != 0)
                {
                    Write1ToBitStream(pBuffer, ulBitOffset);
                }
                else
                {
                    Write0ToBitStream(pBuffer, ulBitOffset);
                }
            }
            return ((3 + quotient) + 1);
        }

        /// <summary>
        /// Reverses WriteGolombCode and reports the bits consumed, quotient + 4, through
        /// pulCodingLength. It relies on the stream containing a terminating 0 bit, which
        /// IsValidStream checks before Decompress runs.
        /// </summary>
        private static uint ReadGolombCode(uint* pulCodingLength, byte* pBuffer, uint ulBitOffset)
        {
            int i = 0;
            uint quotient = 0;
            uint bit = 0;
            uint remainder = 0;
            while (true)
            {
                bit = ReadBitFromBitStream(pBuffer, ulBitOffset);
                ulBitOffset++;
                if (bit == 0)
                {
                    break;
                }
                quotient++;
            }
            for (i = 0; i < 3L; i++, ulBitOffset++)
            {
                bit = ReadBitFromBitStream(pBuffer, ulBitOffset);
                bit = bit << i;
                remainder |= bit;
            }
            uint length = 3 + quotient;
            pulCodingLength[0] = length + 1;
            return (remainder + (quotient << 3) + 1);
        }

        private static uint CompareStrings(byte* string1, byte* string2, uint length)
        {
            uint count = 0;
            byte* p1 = string1;
            byte* p2 = string2;
            while (count < length)
            {
                if (p1[0] == p2[0])
                {
                    p1++;
                    p2++;
                    count++;
                }
                else
                {
                    break;
                }
            }
            return (uint)(p1 - string1);
        }

        /// <summary>
        /// Tries every start in the window and keeps the first longest match, so ties keep the
        /// smallest offset. A null pointer or a zero window length leaves the length at 0 and
        /// forces a literal.
        /// </summary>
        private static void FindLongestSubstring(byte* pSourceString, byte* pString, uint ulSourceStringLength, out uint pulSubstringOffset, out uint pulSubstringLength)
        {
            pulSubstringOffset = 0;
            pulSubstringLength = 0;
            if (pSourceString == null || pString == null)
            {
            }
            else
            {
                uint offset = 0;
                uint remaining = ulSourceStringLength;
                byte* pSource = pSourceString;
                while (remaining != 0)
                {
                    uint length = CompareStrings(pSource, pString, remaining);
                    if (length > pulSubstringLength)
                    {
                        pulSubstringLength = length;
                        pulSubstringOffset = offset;
                    }
                    pSource++;
                    offset++;
                    remaining--;
                }
            }
        }

        /// <summary>
        /// Writes bits into 32-bit words. At a word boundary the whole word is stored; otherwise
        /// the value is ORed in above the shift, and its high bits spill into the next word, which
        /// is overwritten.
        /// </summary>
        private static void WriteBits(byte* pDataBuffer, uint ulOffsetToWrite, uint ulBits, uint ulBitLength)
        {
            uint index = ulOffsetToWrite >> 5;
            uint shift = ulOffsetToWrite & 0x1f;
            uint rest = 0x20 - shift;
            uint* pWord = (uint*)(pDataBuffer + index * 4);
            if (shift == 0)
            {
                pWord[0] = ulBits;
            }
            else if (rest >= ulBitLength)
            {
                pWord[0] = pWord[0] | (ulBits << (int)shift);
            }
            else
            {
                pWord[0] = pWord[0] | (ulBits << (int)shift);
                pWord[1] = ulBits >> (int)rest;
            }
        }

        private static void ReadBits(byte* pDataBuffer, uint ulOffsetToRead, out uint pulBits)
        {
            uint index = ulOffsetToRead >> 5;
            uint shift = ulOffsetToRead & 0x1f;
            uint rest = 0x20 - shift;
            uint* pWord = (uint*)(pDataBuffer + index * 4);
            pulBits = pWord[0];
            // Needed because C# masks a uint shift count to five bits: with shift 0, rest would be
            // 32, and pWord[1] << 32 would OR the whole next word into the result.
            if (shift != 0)
            {
                pulBits = pulBits >> (int)shift;
                pulBits = pulBits | (pWord[1] << (int)rest);
            }
        }

        private static void memmove(byte* b1, byte* b2, uint length)
        {
            byte* pDest = b1;
            byte* pSrc = b2;
            // Post-decrement on a uint: length 0 copies nothing, and the loop stops after exactly
            // length bytes.
            while (length-- >= 1)
            {
                *(pDest++) = *(pSrc++);
            }
        }

        private static int mem2int(byte* b)
        {
            int value = 0;
            // Big-endian: bytes 00 00 01 02 give 258, and a first byte of 0x80 or more makes the
            // value negative.
            value |= (b[0] << 0x18) + (b[1] << 0x10) + (b[2] << 8) + b[3];
            return value;
        }

        private static void int2mem(byte* up, uint u)
        {
            byte* p = up;
            for (int i = 0; i < 4; i++)
            {
                // Writes the most significant byte first, matching mem2int: 258 becomes 00 00 01
                // 02.
                p[i] = (byte)(u >> (3 - i) * 8);
            }
        }
    }
}
