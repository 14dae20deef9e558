/*
 * Converts between numeric values and fixed-size byte arrays, with one byte order for all calls
 * set by the static DataEndian field. In BigEndian mode the integer types are split or rebuilt by
 * shifting, most significant byte first, while float and double reverse the bytes that
 * BitConverter produces. In LittleEndian mode every method defers to BitConverter, which follows
 * the host's byte order. Any other DataEndian value makes ToBytes return an all-zero array of the
 * right length and the FromBytes methods return zero.
 */
using System;

namespace neoXPartner
{
    public class VarToByte
    {
        /// <summary>
        /// 转换方式，当前为默认转换方式
        /// </summary>
        public static DataEndian DataEndian;

        #region 转换为二进制
        /// <summary>
        /// 与下面转换方式一样。
        /// </summary>
        /// <param name="x">变量</param>
        /// <returns>记录数据的数组</returns>
        public static Byte[] ToBytes(int x)
        {
            Byte[] _var = new Byte[4];

            // DataEndian is global, so bytes must be read back under the same setting they were
            // written with. Example in BigEndian: 0x12345678 is shifted by 24, 16, 8 and 0, and
            // the byte cast keeps the low eight bits, giving 12 34 56 78; -2 gives FF FF FF FE.
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 4; i++)
                {
                    _var[i] = (Byte)(x >> (3 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                // BitConverter returns a new four-byte array in host order, which replaces the
                // preallocated one.
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }

        public static Byte[] ToBytes(long x)
        {
            Byte[] _var = new Byte[8];

            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Shifts run from 56 down to 0, so the highest byte comes first.
                    _var[i] = (Byte)(x >> (7 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }

        public static Byte[] ToBytes(short x)
        {
            Byte[] _var = new Byte[2];
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 2; i++)
                {
                    // The short is promoted to int before shifting and the cast keeps the low
                    // byte, so -2 gives FF FE.
                    _var[i] = (Byte)(x >> (1 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }

        public static Byte[] ToBytes(ushort x)
        {
            Byte[] _var = new Byte[2];
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 2; i++)
                {
                    _var[i] = (Byte)(x >> (1 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }

        public static Byte[] ToBytes(uint x)
        {
            Byte[] _var = new Byte[4];
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 4; i++)
                {
                    _var[i] = (Byte)(x >> (3 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }

        public static Byte[] ToBytes(float x)
        {
            // The bytes come from BitConverter in host order, so reversing them yields big-endian
            // only on a little-endian host: 1.0f gives 00 00 80 3F, reversed to 3F 80 00 00.
            Byte[] _v = BitConverter.GetBytes(x);
            Byte[] _var = new Byte[4];

            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 4; i++)
                {
                    _var[i] = _v[3 - i];
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }

        public static Byte[] ToBytes(double x)
        {
            // Same reversal as for float, over eight bytes.
            Byte[] _v = BitConverter.GetBytes(x);
            Byte[] _var = new Byte[8];

            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 8; i++)
                {
                    _var[i] = _v[7 - i];
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                _var = BitConverter.GetBytes(x);
            }

            return _var;
        }
        #endregion

        #region 从二进制转换为变量
        public static int IntFromBytes(Byte[] b)
        {
            // A wrong length, including an empty array, returns 0, which cannot be told apart from
            // a stored zero; a null array throws.
            if (b.Length != 4) return 0;
            int x = 0;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 4; i++)
                {
                    int t = (int)b[i];
                    // Each byte fills its own bit range, so the sum never carries. FF FF FF FE
                    // gives -16777216 + 16711680 + 65280 + 254 = -2, with the shift of 0xFF by 24
                    // supplying the sign bit.
                    x += t << (3 - i) * 8;
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                x = BitConverter.ToInt32(b, 0);
            }
            return x;
        }

        public static short ShortFromBytes(Byte[] b)
        {
            if (b.Length != 2) return 0;
            short x = 0;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 2; i++)
                {
                    short t = (short)b[i];
                    // The shift is done in int and the result is cast back to short. FF FE gives
                    // (short)65280 = -256, and -256 + 254 = -2.
                    x += (short)(t << (1 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                x = BitConverter.ToInt16(b, 0);
            }
            return x;
        }

        public static UInt16 UShortFromBytes(Byte[] b)
        {
            if (b.Length != 2) return 0;
            UInt16 x = 0;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 2; i++)
                {
                    UInt16 t = (UInt16)b[i];
                    // The bytes are the same as in the signed case but read unsigned: FF FE gives
                    // 65280 + 254 = 65534.
                    x += (UInt16)(t << (1 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                x = BitConverter.ToUInt16(b, 0);
            }
            return x;
        }

        public static uint UintFromBytes(Byte[] b)
        {
            if (b.Length != 4) return 0;
            uint x = 0;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 4; i++)
                {
                    uint t = (uint)b[i];
                    // 01 00 00 00 gives 1 shifted by 24, which is 16777216.
                    x += (t << (3 - i) * 8);
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                x = BitConverter.ToUInt32(b, 0);
            }
            return x;
        }

        public static float FloatFromBytes(Byte[] b)
        {
            if (b.Length != 4) return 0;
            Byte[] t = new Byte[4];
            float x;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Reverses into a scratch array so the caller's array is left untouched, and
                    // BitConverter then reads it in host order. If DataEndian is neither value, t
                    // stays zero and the result is 0.
                    t[i] = b[3 - i];
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                b.CopyTo(t, 0);
            }
            x = BitConverter.ToSingle(t, 0);
            return x;
        }

        public static double DoubleFromBytes(Byte[] b)
        {
            if (b.Length != 8) return 0;
            Byte[] t = new Byte[8];
            double x;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Same reversal as for float, over eight bytes.
                    t[i] = b[7 - i];
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                b.CopyTo(t, 0);
            }
            x = BitConverter.ToDouble(t, 0);
            return x;
        }

        public static long LongFromBytes(Byte[] b)
        {
            if (b.Length != 8) return 0;
            long x = 0;
            if (VarToByte.DataEndian == DataEndian.BigEndian)
            {
                for (int i = 0; i < 8; i++)
                {
                    // Widening to long before the shift keeps all bits for shifts up to 56, so 00
                    // 00 00 01 00 00 00 00 gives 1 shifted by 32, which is 4294967296.
                    long t = (long)b[i];
                    x += t << (7 - i) * 8;
                }
            }
            else if (VarToByte.DataEndian == DataEndian.LittleEndian)
            {
                x = BitConverter.ToInt64(b, 0);
            }
            return x;
        }
        #endregion
    }
}
