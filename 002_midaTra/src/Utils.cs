/*
 * Gathers small stateless helpers. GZip round-trips byte arrays through an in-memory GZipStream.
 * CSVUtil parses delimited text into a rectangular jagged array that honours quoted fields, and
 * writes such arrays back with every field quoted. DifferenceText picks a name not yet in a list
 * by appending a numeric suffix.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace midaTra {
    static class GZip {
        /// <summary>
        /// GZip圧縮されたデータを解凍します。
        /// </summary>
        /// <param name="data">解凍データ</param>
        /// <returns>解凍されたデータ</returns>
        public static byte[] GZipDecompress(byte[] data) {
            // The compressed input is wrapped in its own stream and read in 40960-byte chunks
            // until Read returns 0; each chunk is appended to ms, whose contents become the
            // result.
            using (MemoryStream ms = new MemoryStream())
            using (GZipStream gzOut = new GZipStream(new MemoryStream(data), CompressionMode.Decompress)) {
                byte[] decbuffer = new byte[40960];
                int recordCount;
                while ((recordCount = gzOut.Read(decbuffer, 0, decbuffer.Length)) != 0) {
                    ms.Write(decbuffer, 0, recordCount);
                }
                gzOut.Close();
                decbuffer = null;
                return ms.ToArray();
            }
        }

        /// <summary>
        /// byte配列をgzip圧縮して、byte配列にして返します。
        /// </summary>
        /// <param name="data">圧縮するbyte配列</param>
        /// <returns>圧縮されたbyte配列</returns>
        public static byte[] GZipCompress(byte[] data) {
            using (MemoryStream ms = new MemoryStream())
            using (GZipStream gzOut = new GZipStream(ms, CompressionMode.Compress)) {
                gzOut.Write(data, 0, data.Length);
                // Closing flushes the final compressed block and footer into ms; ToArray still
                // works on the closed MemoryStream, so the result is complete.
                gzOut.Close();
                return ms.ToArray();
            }
        }
    }

    /// <summary>
    /// CSV文字をDataSetに変換する支援クラス
    /// </summary>
    static class CSVUtil {

        /// <summary>
        /// カンマ区切りの文字列の文字列を配列に分割する。
        /// </summary>
        /// <param name="src">分割する文字列。</param>
        /// <returns>分割した文字列の配列。</returns>
        /// <remarks>
        /// <para>カンマ区切りの文字列を分割して、分割した文字列の配列を返します。</para>
        /// </remarks>
        public static string[][] SplitCSV(string src, int maxColumnCount) {
            // Passes beyand as false, so maxColumnCount is ignored and rows of any width are
            // accepted.
            return SplitCSV(src, ',', false, maxColumnCount);
        }

        /// <summary>
        /// カンマ区切りの文字列を指定された区切り文字で文字列を配列に分割する。
        /// </summary>
        /// <param name="src">分割する文字列。</param>
        /// <param name="separater">区切り文字。</param>
        /// <returns>分割した文字列の配列。</returns>
        /// <remarks>
        /// <para>区切り文字で区切られた文字列を分割して、分割した文字列の配列を返します。</para>
        /// </remarks>
        public static string[][] SplitCSV(string src, char separater, int maxColumnCount) {
            // Passes beyand as true, so a row wider than maxColumnCount makes the whole call
            // return null.
            return SplitCSV(src, separater, true, maxColumnCount);
        }

        /// <summary>
        /// カンマ区切りの文字列を指定された区切り文字で文字列を配列に分割する。
        /// </summary>
        /// <param name="src">分割する文字列。</param>
        /// <param name="separater">区切り文字。</param>
        /// <returns>分割した文字列の配列。</returns>
        /// <remarks>
        /// <para>区切り文字で区切られた文字列を分割して、分割した文字列の配列を返します。</para>
        /// </remarks>
        private static string[][] SplitCSV(string src, char separater, bool beyand, int maxColumnCount)
        {
            // Empty or null input gives an empty array, not null.
            if (src == null || src.Length == 0) return new string[0][];

            StringBuilder buffer = new StringBuilder();
            ArrayList rows = new ArrayList();
            ArrayList columns = new ArrayList();
            // quote is true while inside a quoted field. columnMaxCount tracks the widest row so
            // every row can be padded to it at the end.
            bool quote = false;
            int columnMaxCount = 0;
            for (int i = 0; i < src.Length; i++) {
                char c = src[i];
                // Outside quotes, CR ends the row and a following LF is consumed with it, so CRLF
                // is one break; inside quotes it stays in the field.
                if (c == '\r') {
                    if (quote) {
                        buffer.Append(c);
                    } else {
                        if (i + 1 < src.Length && src[i + 1] == '\n') {
                            i++;
                        }
                        columns.Add(buffer.ToString());
                        // The width check runs after each field is added, so the method returns
                        // null as soon as any row exceeds the limit, discarding rows already
                        // parsed.
                        if (beyand && columns.Count > maxColumnCount)
                        {
                            return null;
                        }
                        buffer = new StringBuilder();
                        columnMaxCount = columns.Count > columnMaxCount ? columns.Count : columnMaxCount;
                        rows.Add(columns);
                        columns = new ArrayList();
                    }
                } else if (c == '\n') {
                    if (quote) {
                        buffer.Append(c);
                    } else {
                        // LF followed by CR is also treated as a single break.
                        if (i + 1 < src.Length && src[i + 1] == '\r') {
                            i++;
                        }
                        columns.Add(buffer.ToString());
                        if (beyand && columns.Count > maxColumnCount)
                        {
                            return null;
                        }
                        buffer = new StringBuilder();
                        columnMaxCount = columns.Count > columnMaxCount ? columns.Count : columnMaxCount;
                        rows.Add(columns);
                        columns = new ArrayList();
                    }
                } else if (c == '"') {
                    // Inside a quoted field, a quote looks at the next character. A doubled quote
                    // adds one literal quote. A quote before the separator ends the field. A quote
                    // before CR or LF steps back so that newline ends the row on the next pass. A
                    // quote at the end of input simply closes the field.
                    if (quote) {
                        if (++i >= src.Length) {
                            quote = false;
                            break;
                        }

                        c = src[i];
                        if (c == '"') {
                            buffer.Append(c);
                        }
                        else if (c == separater) {
                            columns.Add(buffer.ToString());
                            if (beyand && columns.Count > maxColumnCount)
                            {
                                return null;
                            }
                            buffer = new StringBuilder();
                            quote = false;
                        }
                        else if (c == '\n' || c == '\r') {
                            quote = false;
                            i--;
                        }
                    }
                    else if (buffer.Length == 0) {
                        quote = true;
                    }
                } else if (c == separater) {
                    if (quote) {
                        buffer.Append(c);
                    } else {
                        columns.Add(buffer.ToString());
                        if (beyand && columns.Count > maxColumnCount)
                        {
                            return null;
                        }
                        buffer = new StringBuilder();
                        quote = false;
                    }
                } else {
                    buffer.Append(c);
                }
            }

            // Text after the last line break forms a final row. If the input ends inside an
            // unclosed quote, that partial row is dropped.
            if (columns.Count > 0 || buffer.Length > 0) {
                if (!quote) {
                    columns.Add(buffer.ToString());
                    if (beyand && columns.Count > maxColumnCount)
                    {
                        return null;
                    }
                    columnMaxCount = columns.Count > columnMaxCount ? columns.Count : columnMaxCount;
                    rows.Add(columns);
                }
            }

            // Shorter rows are padded with empty strings. For example, "a,\"b\"\"c\"\r\nd" gives
            // rows {a, b"c} and {d, ""}.
            string[][] ret = new string[rows.Count][];

            for (int i = 0; i < ret.Length; i++) {
                columns = (ArrayList)rows[i];
                ret[i] = new string[columnMaxCount];
                for (int j = 0; j < columnMaxCount; j++) {
                    if (j < columns.Count) {
                        ret[i][j] = columns[j].ToString();
                    }
                    else {
                        ret[i][j] = "";
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 与えられた2次元文字列配列をカンマ区切りのCSV形式に変換する。
        /// </summary>
        /// <param name="src">2次元文字列配列。</param>
        /// <returns>CSV形式になった文字列。</returns>
        /// <remarks>
        /// <para>与えられた2次元文字列配列をカンマ区切りのCSV形式に変換します。</para>
        /// </remarks>
        public static string WriteCSV(string[][] src) {
            StringBuilder buffer = new StringBuilder();
            // Every field is quoted and embedded quotes are doubled, so SplitCSV reads the fields
            // back as written.
            foreach (string[] row in src) {
                foreach (string column in row) {
                    buffer.Append("\"");
                    // A null field is written as an empty quoted field, because appending a null
                    // string adds nothing.
                    buffer.Append(column == null ? null : column.Replace("\"", "\"\""));
                    buffer.Append("\",");
                }
                // Drops the comma written after the row's last field before the line ends.
                if (buffer.Length > 1) {
                    buffer.Remove(buffer.Length - 1, 1);
                }
                buffer.Append("\r\n");
            }
            return buffer.ToString();
        }

    }

    static class DifferenceText {

        /// <summary>
        /// 既存の文字列リストにない、文字列を取得する。
        /// 文字列の直後に、末尾の再生 _xx を付与する。
        /// </summary>
        public static string GetDifferenceTextEx(string text, List<string> usedTexts) {
            // Tries the text unchanged first, then text_1, text_2 and so on up to _9999. For
            // example, with "a" and "a_1" already used, "a_2" is returned.
            for (int i = 0; i < 10000; i++) {
                string add = "_" + i;
                if (i == 0) add = "";
                string t = text;
                t += add;
                bool found = false;
                foreach (string s in usedTexts) {
                    if (s == t) {
                        found = true;
                        break;
                    }
                }
                if (!found) return t;
            }
            // If every candidate is taken, the original text is returned even though it is already
            // in the list.
            return text;
        }

    }
}
