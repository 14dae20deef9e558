/*
 * Parses delimited text into a rectangular string table and writes such a table back as fully
 * quoted CSV. SplitCSV reads the text one character at a time. It builds the current field in a
 * StringBuilder and the current row in an ArrayList, and a flag marks whether the scan is inside a
 * quoted field, where separators and line breaks count as ordinary text. Finished rows collect in
 * a list, and at the end every row is padded with empty strings to the widest row's column count.
 * WriteCSV quotes every field and ends every row with CRLF.
 */
using System;
using System.Collections;
using System.Text;

namespace neoXPartner
{
    public static class CSVUtil
    {
        /// <summary>
        /// Uses a comma and applies no column limit, because beyand is passed as false, so
        /// maxColumnCount is ignored here.
        /// </summary>
        public static string[][] SplitCSV(string src, int maxColumnCount)
        {
            return SplitCSV(src, ',', false, maxColumnCount);
        }

        /// <summary>
        /// Applies the column limit: if any row grows past maxColumnCount fields, the whole call
        /// returns null instead of a table.
        /// </summary>
        public static string[][] SplitCSV(string src, char separater, int maxColumnCount)
        {
            return SplitCSV(src, separater, true, maxColumnCount);
        }

        /// <summary>
        /// CSVテキストを２次元配列に変換する
        /// </summary>
        /// <param name="src">CSV形式テキスト</param>
        /// <param name="beyand">最大列数を超える列数ならnullを返す</param>
        private static string[][] SplitCSV(string src, char separater, bool beyand, int maxColumnCount)
        {
            // Null or empty input yields an empty array, not null.
            if (src == null || src.Length == 0)
                return new string[0][];

            StringBuilder sb = new StringBuilder();

            ArrayList list = new ArrayList();
            ArrayList rowArray = new ArrayList();
            Boolean splitFLG = false;
            // Widest row seen so far, used at the end to pad shorter rows.
            int maxColumns = 0;

            for (int i = 0; i < src.Length; i++)
            {
                char c = src[i];
                if (c == '\r')
                {
                    if (splitFLG == true) { ///分割中は文字として扱う
                        sb.Append(c);
                    }else
                    {
                        // A CR followed by LF counts as one line break, so the LF is skipped; the
                        // LF branch below treats LF followed by CR the same way.
                        if (i + 1 < src.Length && src[i + 1] == '\n')
                            i++;
                        // Ends the row. The pending field is always added, so an empty line
                        // becomes a row with one empty field.
                        rowArray.Add(sb.ToString());
                        if (beyand && rowArray.Count > maxColumnCount)
                        {
                            return null;
                        }
                        sb = new StringBuilder();
                        maxColumns = rowArray.Count > maxColumns ? rowArray.Count : maxColumns;
                        list.Add(rowArray);
                        rowArray = new ArrayList();
                    }
                }
                else if (c == '\n')
                {
                    if (splitFLG == true)
                    { ///分割中は文字として扱う
                        sb.Append(c);
                    }
                    else
                    {
                        if (i + 1 < src.Length && src[i + 1] == '\r')
                            i++;
                        rowArray.Add(sb.ToString());
                        if (beyand && rowArray.Count > maxColumnCount)
                        {
                            return null;
                        }
                        sb = new StringBuilder();
                        maxColumns = rowArray.Count > maxColumns ? rowArray.Count : maxColumns;
                        list.Add(rowArray);
                        rowArray = new ArrayList();
                    }
                }
                else if (c == '"')
                {
                    // A quote inside a quoted field looks at the next character: "" gives one
                    // literal quote, a following separator closes the field, and a line break closes
                    // quoting and is stepped back over so the row ends normally.
                    if (splitFLG == true)
                    {
                        i++;
                        // A closing quote as the very last character ends quoting; the loop stops
                        // and the tail code below adds the field.
                        if (i >= src.Length)
                        {
                            splitFLG = false;
                            break;
                        }
                        c = src[i];
                        if (c == '"')
                        {
                            sb.Append((c));
                        }
                        else if (c == separater)
                        {
                            rowArray.Add(sb.ToString());
                            if (beyand && rowArray.Count > maxColumnCount)
                            {
                                return null;
                            }
                            sb = new StringBuilder();
                            splitFLG = false;
                        }
                        else if (c == '\n' || c == '\r')
                        {
                            splitFLG = false;
                            // Steps back so the loop's increment revisits the line break, which
                            // now, outside quotes, closes the row.
                            i--;
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                        // A quote opens quoting only at the start of a field; a quote after text
                        // has begun in an unquoted field is dropped and not added to the field.
                        if (sb.Length == 0)
                        {
                            splitFLG = true;
                        }
                        else
                        {
                        }
                    }
                }
                else if(c == separater)
                {
                    if (splitFLG == true)
                    {///分割中は文字として扱う
                        sb.Append(c);
                    }
                    else
                    {
                        rowArray.Add(sb.ToString());
                        if (beyand && rowArray.Count > maxColumnCount)
                        {
                            return null;
                        }
                        sb = new StringBuilder();
                        splitFLG = false;
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            // Adds the last row when the text does not end in a line break. If the text ends while
            // still inside quotes, that pending row is not added.
            if (rowArray.Count > 0 || sb.Length > 0)
            {
                if (splitFLG == true)
                {
                }
                else
                {
                    rowArray.Add(sb.ToString());
                    if (beyand && rowArray.Count > maxColumnCount)
                    {
                        return null;
                    }
                    maxColumns = rowArray.Count > maxColumns ? rowArray.Count : maxColumns;
                    list.Add(rowArray);
                }
            }
            // Pads to maxColumns: for the text a,b CRLF c the rows are [a,b] and [c], so the
            // result is [[a,b],[c,""]].
            string[][] sanitized = new string[list.Count][];
            for (int l = 0; l < sanitized.Length; l++)
            {
                rowArray = (ArrayList)list[l];
                sanitized[l] = new string[maxColumns];
                for (int i = 0; i < maxColumns; i++)
                {
                    if (i < rowArray.Count)
                    {
                        sanitized[l][i] = rowArray[i].ToString();
                    }
                    else
                    {
                        sanitized[l][i] = "";
                    }
                }
            }
            return sanitized;
        }

        /// <summary>
        /// Wraps each field in double quotes and doubles any inner quote, so a"b is written as
        /// "a""b"; a null field is written as an empty pair of quotes.
        /// </summary>
        public static string WriteCSV(string[][] src)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string [] row in src)
            {
                foreach (string col in row)
                {
                    sb.Append("\"");
                    sb.Append(col == null ? null : col.Replace("\"", "\"\""));
                    sb.Append("\",");
                }
                // Removes the last character, which after a non-empty row is the comma following
                // the final field.
                if (sb.Length > 1)
                {
                    sb.Remove(sb.Length - 1, 1);
                }
                // Every row, including the last, ends with CRLF.
                sb.Append("\r\n");
            }
            return sb.ToString();

        }
    }
}
