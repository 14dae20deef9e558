/*
 * Wraps a neoXLog with copying, comparison, undo-stream storage and the logic for log file names
 * and field captions. A name format is a chain of backslash-separated tokens, each a letter plus
 * an argument: C is literal text, D a date pattern, T a time pattern, and G, M, N or S a number.
 * The two validators check such chains through the shared date and time checkers,
 * GetFormatFileString renders a placeholder preview, and MakeLogFileName fills in the current
 * time, a store number and OnlinePrintSetting ids. The undo methods read and write the inner log
 * directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using neoXPartner;

namespace neoXPartner
{
    public class PrinterLog : IUndoWrite, IDisposable
    {
        public neoXLog log = new neoXLog();

        public PrinterLog()
        {
        }

        /// <summary>
        /// True for the same object, or when the other PrinterLog's log compares equal through
        /// neoXLog.Equals; null or any other type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (base.Equals(obj))
                return true;
            PrinterLog pl = obj as PrinterLog;
            if (pl == null)
                return false;
            if (!pl.log.Equals(this.log))
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return log.ToString();
        }

        public PrinterLog Copy()
        {
            PrinterLog log = new PrinterLog();
            CopyTo(log);
            return log;
        }

        /// <summary>
        /// Replaces the target's log with a copy of this one rather than sharing it; the parameter
        /// and the local in Copy are named log and shadow the field, hence this.log.
        /// </summary>
        public void CopyTo(PrinterLog log)
        {
            log.log = this.log.Copy();
        }

        /// <summary>
        /// Stores a copy of the given log, so the caller keeps its own object; ToNeoXLog likewise
        /// hands out a copy.
        /// </summary>
        public void FromNeoXLog(neoXLog log)
        {
            this.log = log.Copy();
        }

        public neoXLog ToNeoXLog()
        {
            neoXLog l = this.log.Copy();            
            return l;
        }

        /// <summary>
        /// Writes the log straight into the stream with no length prefix, unlike
        /// PresetGroup.UndoWrite, so UndoRead has to read from the same position of a stream
        /// written this way.
        /// </summary>
        public void UndoWrite(PartnerBuffer write, EncodeTransfer et)
        {
            log.Write(write,et);
        }

        public void UndoRead(PartnerBuffer read, EncodeTransfer et)
        {
            log.Read(read, et);
        }

        /// <summary>
        /// Only records that Dispose ran; a second call returns at once.
        /// </summary>
        private bool isDisposed = false;

        public void Dispose()
        {
            if (this.isDisposed)
                return;
            this.isDisposed = true;            
        }

        /// <summary>
        /// A non-empty format must end with a NUL character. All NULs are then removed, the rest is
        /// uppercased and split on backslashes, with empty pieces dropped so doubled or leading
        /// backslashes pass. An empty string, or one holding only NULs, is accepted.
        /// </summary>
        public bool ValidatingLogFileNameFormat(string format)
        {
            if (format == "")
                return true;
            if (format[format.Length - 1] != '\0')
                return false;
            format = format.Replace("\0", "");
            try
            {
                format = format.ToUpper();
                // Example: \CLOG\DYYYYMMDD\S4 followed by a NUL splits into CLOG, DYYYYMMDD and
                // S4, which all pass; \X1 fails on the unknown letter X.
                string[] subs = format.Split(new char[] { '\\' }, System.StringSplitOptions.RemoveEmptyEntries);
                foreach (string s in subs)
                {
                    switch (s[0])
                    {
                        // A bare C is allowed; longer literal text is tried as a FileInfo path,
                        // and any exception from that constructor rejects the format.
                        case 'C':
                            if (s.Length > 1)
                            {
                                try
                                {
                                    FileInfo f = new FileInfo(s);
                                }
                                catch
                                {
                                    return false;
                                }
                            }
                            break;
                        case 'D':
                            if (!(s.Length > 1))
                                return false;
                            string d = s.Substring(1);
                            if (!ValidateDateFormat(d))
                                return false;
                            break;
                        case 'T':
                            if (!(s.Length > 1))
                                return false;
                            string t = s.Substring(1);
                            if (!ValidateTimeFormat(t))
                                return false;
                            break;
                        // The number must parse as an int and be zero or more; int.TryParse also
                        // fails on values that overflow Int32.
                        case 'G':
                        case 'M':
                        case 'N':
                        case 'S':
                            if (!(s.Length > 1))
                                return false;
                            string n = s.Substring(1);
                            int itn;
                            if (!int.TryParse(n, out itn))
                                return false;
                            if (itn < 0)
                                return false;
                            break;
                        default:
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Accepts 1 to 8 characters made only of Y, M and D, where each letter forms at most one
        /// unbroken run, Y up to four long and M and D up to two. last holds the current run and is
        /// cleared when the letter changes, so meeting a letter already seen while last is empty
        /// means a second run. Example: YYYYMMDD passes, YYMMYY fails when the second Y run starts,
        /// YYYYY fails at the fifth Y. Letters are case sensitive, so callers uppercase first.
        /// </summary>
        private bool ValidateDateFormat(string format)
        {
            if (format == null || format.Length <= 0 || format.Length > 8)
                return false;
            bool Y_reg = false, M_reg = false, D_reg = false;
            string last = "";
            for(int i=0;i<format.Length;i++)
            {
                char c = format[i];
                if (i >= 1)
                {
                    if (c != format[i - 1])
                        last = "";
                }


                switch(c)
                {
                    case 'Y':
                        if (last.Length <= 0 && Y_reg)
                            return false;
                        Y_reg = true;
                        last += "Y";
                        if (last.Length > 4)
                            return false;
                        break;
                    case 'M':
                        if (last.Length <= 0 && M_reg)
                            return false;
                        M_reg = true;
                        last += "M";
                        if (last.Length > 2)
                            return false;
                        break;
                    case 'D':
                        if (last.Length <= 0 && D_reg)
                            return false;
                        D_reg = true;
                        last += "D";
                        if (last.Length > 2)
                            return false;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same run rules as ValidateDateFormat for H, M and S, each at most two long, hence the
        /// cap of 6; HHMMSS passes and HMH fails.
        /// </summary>
        private bool ValidateTimeFormat(string format)
        {
            if (format == null || format.Length <= 0 || format.Length > 6)
                return false;
            bool h_reg = false, m_reg = false, s_reg = false;
            string last = "";
            for (int i = 0; i < format.Length; i++)
            {
                char c = format[i];
                if (i >= 1)
                {
                    if (c != format[i - 1])
                        last = "";
                }


                switch (c)
                {
                    case 'H':
                        if (last.Length <= 0 && h_reg)
                            return false;
                        h_reg = true;
                        last += "H";
                        if (last.Length > 2)
                            return false;
                        break;
                    case 'M':
                        if (last.Length <= 0 && m_reg)
                            return false;
                        m_reg = true;
                        last += "M";
                        if (last.Length > 2)
                            return false;
                        break;
                    case 'S':
                        if (last.Length <= 0 && s_reg)
                            return false;
                        s_reg = true;
                        last += "S";
                        if (last.Length > 2)
                            return false;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a preview of a name format without real values: text before the first backslash
        /// is kept, C, T and D pieces contribute their text after the letter as typed but
        /// uppercased, and G, M, N and S pieces become that many x characters. Example:
        /// LOG\DYYYYMMDD\S4 gives LOGYYYYMMDDxxxx. Any exception, such as a non-numeric or negative
        /// count, ends the walk and returns what was built so far.
        /// </summary>
        public string GetFormatFileString(string format)
        {
            string completeName = "";
            format = format.ToUpper();
            try
            {
                int pos = format.IndexOf('\\');
                if (pos < 0)
                {
                    completeName = format;
                }
                else
                {
                    if (pos > 0)
                    {
                        completeName += format.Substring(0, pos);
                    }
                    // pos is relative to the current format, which is cut just after that
                    // backslash each pass, so the index n found in the cut string becomes the next
                    // pos. The loop stops when no backslash remains or the last one ends the
                    // string.
                    while (pos >= 0 && pos < format.Length - 1)
                    {
                        format = format.Substring(pos + 1);

                        int n = format.IndexOf('\\');
                        string sub = format;
                        // When n is 0 (a doubled backslash) sub stays the whole remainder starting
                        // with a backslash, matches no case and is stepped over on the next pass.
                        if (n > 0)
                        {
                            sub = sub.Substring(0, n);
                        }

                        switch (sub[0])
                        {
                            case 'C':
                                completeName += sub.Substring(1);                                
                                break;                           
                            case 'T':
                                completeName += sub.Substring(1);
                                break;
                            case 'D':
                                completeName += sub.Substring(1);
                                break;
                            case 'G':
                            case 'M':
                            case 'N':
                            case 'S':
                                int len_ = int.Parse(sub.Substring(1));
                                completeName += new string('x', len_);
                                break;
                        }

                        pos = n;
                    }
                }
            }
            catch
            {

            }

            return completeName;
        }

        /// <summary>
        /// The whole name must first be accepted by the DirectoryInfo constructor; after that every
        /// piece following a backslash must be a valid token, while text before the first backslash
        /// is not checked and interval is not read. Example: LOGS\DYYYYMM passes, LOGS\ fails on
        /// the trailing backslash, LOGS\OLD fails on the letter O, and a null name fails through
        /// the catch.
        /// </summary>
        public bool ValidatingLogFileDirectoryName(char interval, string name)
        {
            try
            {
                DirectoryInfo d = new DirectoryInfo(name);
                string format = name.ToUpper();

                int n = format.IndexOf('\\');
                string sub = format;
                while (n >= 0)
                {
                    // f begins at the backslash found at n in sub; if nothing follows it, the name
                    // ends in a backslash.
                    string f = sub.Substring(n);
                    if (!(f.Length > 1))
                        return false;
                    sub = f.Substring(1);
                    int m = sub.IndexOf('\\');
                    if (m == 0)
                        return false;
                    // f still starts with the backslash, so Substring(1, m) takes exactly the m
                    // characters between the two backslashes.
                    if (m > 0)
                    {
                        f = f.Substring(1, m);
                    }
                    else
                    {
                        f = sub;
                    }
                    
                    switch (f[0])
                    {
                        case 'C':
                            if (f.Length > 1)
                            {
                                try
                                {
                                    FileInfo fl = new FileInfo(f);
                                }
                                catch 
                                {
                                    return false;
                                }
                            }
                            break;
                        case 'D':
                            if (!(f.Length > 1))
                                return false;
                            string df = f.Substring(1);
                            if (!ValidateDateFormat(df))
                                return false;
                            break;
                        case 'T':
                            if (!(f.Length > 1))
                                return false;
                            string tf = f.Substring(1);
                            if (!ValidateTimeFormat(tf))
                                return false;
                            break;
                        case 'G':
                        case 'M':
                        case 'N':
                        case 'S':
                            if (!(f.Length > 1))
                                return false;
                            string en = f.Substring(1);
                            int itn;
                            if (!int.TryParse(en, out itn))
                                return false;
                            if (itn < 0)
                                return false;
                            break;
                        default:
                            return false;
                    }
                    
                    // m is an index into the shortened sub, which is where the next pass searches,
                    // so it becomes the next n.
                    n = m;
                }
            }
            catch
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns the first of prefix+1, prefix+2 and so on that is not in ids. It tries Count + 1
        /// candidates against at most Count distinct ids, so one is always free: ids holding
        /// prefix+1 and prefix+2 give prefix+3, and an empty list gives prefix+1.
        /// </summary>
        public string GetAFieldCaption(List<string> ids)
        {
            string prefix = PartnerRes.MaintLogFieldAutoCaption;
            for (int i = 1; i <= ids.Count + 1; i++)
            {
                string s = prefix + i.ToString();
                bool used = false;
                foreach (string str in ids)
                {
                    if (str == s)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                {
                    return s;
                }
            }
            return prefix;
        }

        /// <summary>
        /// Same search over the captions in log.fields with the table field prefix, but capped at
        /// 28 candidates; when prefix+1 through prefix+28 are all taken it returns the bare prefix.
        /// </summary>
        public string GetAFieldCaption()
        {
            string prefix = PartnerRes.TableFieldDefCaption;
            int print_field = 28;
            for (int i = 1; i <= print_field ; i++)
            {
                string s = prefix + i.ToString();
                bool used = false;
                foreach (neoXLogField f in log.fields)
                {
                    if (f.caption == s)
                    {
                        used = true;
                        break;
                    }
                }
                if (!used)
                {
                    return s;
                }
            }
            return prefix;
        }

        /// <summary>
        /// True when the given log matches this one in everything neoXLog.Equals compares except
        /// id: a copy takes this log's id before comparing, so the caller's object keeps its own
        /// id.
        /// </summary>
        public bool ImportUseExistEnable(PrinterLog log)
        {
            PrinterLog import_pl = log.Copy();
            import_pl.log.id = this.log.id;
            return this.Equals(import_pl);
        }

        /// <summary>
        /// NULs are removed first, then each piece is read as an uppercased token letter plus its
        /// text up to the next backslash. Unlike GetFormatFileString, text before the first
        /// backslash is also read as a token, so literal text needs a C token. Example:
        /// \CLOG\DYYYYMMDD\S4 with storeNo 7 and extension txt gives LOG, the current date as
        /// yyyyMMdd, 0007 and .txt.
        /// </summary>
        public string MakeLogFileName(string storeNo="")
        {
            string completeName = "";
            string format = log.logFileNameFormat.Replace("\0", "");

            // Leading backslashes are skipped, so a format may also start with a token letter, as
            // the validator allows.
            while (format.Length > 0)
            {
                format = format.TrimStart('\\');
                if (format.Length > 0)
                {
                    char c = char.ToUpper(format[0]);
                    format = format.Substring(1);
                    switch (c)
                    {
                        case 'D':                            
                            string d = format;
                            int n = d.IndexOf('\\');
                            if (n >= 0)
                            {
                                d = d.Substring(0, n);
                                format = format.Substring(n);
                            }
                            else
                            {
                                format = "";
                            }
                            // Uppercasing and then lowering Y and D turns either yyyymmdd or
                            // YYYYMMDD into the .NET pattern yyyyMMdd, leaving M as the month.
                            d = d.ToUpper().Replace("Y", "y").Replace("D", "d");
                            if (d.Length > 0)
                            {
                                // A one-letter pattern gets a % prefix because DateTime.ToString
                                // reads a lone d, M or y as a standard format; with it, D alone
                                // yields the day number, such as 5.
                                completeName += DateTime.Now.ToString(d.Length == 1 ? "%" + d : d);
                            }
                            break;
                        case 'T':
                            string t = format;
                            int n2 = t.IndexOf('\\');
                            if (n2 >= 0)
                            {
                                t = t.Substring(0, n2);
                                format = format.Substring(n2);
                            }
                            else
                            {
                                format = "";
                            }
                            // The hour runs become uppercase and the others lowercase, so HH is a
                            // 24-hour clock and MM is minutes.
                            t = t.Replace("h", "H").Replace("M", "m").Replace("S", "s");
                            if (t.Length > 0)
                            {
                                // Same % rule for one-letter time patterns such as H alone.
                                completeName += DateTime.Now.ToString(t.Length == 1 ? "%" + t : t);
                            }
                            break;
                        case 'S':
                            string s = format;
                            int n3 = s.IndexOf('\\');
                            if (n3 >= 0)
                            {
                                s = s.Substring(0, n3);
                                format = format.Substring(n3);
                            }
                            else
                            {
                                format = "";
                            }

                            int length;
                            // A numeric argument is a minimum width: storeNo is left-padded with
                            // zeros up to it but never cut, so S4 with 12 gives 0012 and S1 with
                            // 12 gives 12; a missing, non-numeric or negative width appends
                            // storeNo unchanged.
                            if (int.TryParse(s, out length))
                            {
                                if (length <= storeNo.Length)
                                {
                                    completeName += storeNo;
                                }
                                else
                                {
                                    completeName += new string('0', length - storeNo.Length) + storeNo;
                                }
                            }
                            else
                            {
                                completeName += storeNo;
                            }
                            break;
                        case 'M':
                            string m = format;
                            int n4 = m.IndexOf('\\');
                            if (n4 >= 0)
                            {
                                m = m.Substring(0, n4);
                                format = format.Substring(n4);
                            }
                            else
                            {
                                format = "";
                            }
                            // M pads OnlinePrintSetting.printerId in the same way.
                            int length2;
                            if (int.TryParse(m, out length2))
                            {
                                if (length2 <= OnlinePrintSetting.printerId.Length)
                                {
                                    completeName += OnlinePrintSetting.printerId;
                                }
                                else
                                {
                                    completeName += new string('0', length2 - OnlinePrintSetting.printerId.Length) + OnlinePrintSetting.printerId;
                                }
                            }
                            else
                            {
                                completeName += OnlinePrintSetting.printerId;
                            }
                            break;
                        case 'G':
                            string g = format;
                            int n5 = g.IndexOf('\\');
                            if (n5 >= 0)
                            {
                                g = g.Substring(0, n5);
                                format = format.Substring(n5);
                            }
                            else
                            {
                                format = "";
                            }
                            // G pads OnlinePrintSetting.departmentId in the same way.
                            int length3;
                            if (int.TryParse(g, out length3))
                            {
                                if (length3 <= OnlinePrintSetting.departmentId.Length)
                                {
                                    completeName += OnlinePrintSetting.departmentId;
                                }
                                else
                                {
                                    completeName += new string('0', length3 - OnlinePrintSetting.departmentId.Length) + OnlinePrintSetting.departmentId;
                                }
                            }
                            else
                            {
                                completeName += OnlinePrintSetting.departmentId;
                            }
                            break;
                        // Copies the text after C up to the next backslash or NUL, keeping its
                        // original case, since only the token letter is uppercased.
                        case 'C':
                            string c_ = format;
                            int n6 = c_.IndexOf('\\');
                            int n7 = c_.IndexOf('\0');
                            if (n6 >= 0 && n7 >= 0)
                            {
                                int min = Math.Min(n6, n7);
                                c_ = c_.Substring(0, min);
                                format = format.Substring(min);
                            }
                            else if (n6 >= 0)
                            {
                                c_ = c_.Substring(0, n6);
                                format = format.Substring(n6);

                            }
                            else if (n7 >= 0)
                            {
                                c_ = c_.Substring(0, n7);
                                format = format.Substring(n7);
                            }
                            else
                            {
                                format = "";
                            }
                            completeName += c_;
                            break;
                        // Any other letter, N included, skips its piece and adds nothing to the
                        // name.
                        default:
                            int n8 = format.IndexOf('\\');
                            format = n8 >= 0 ? format.Substring(n8) : "";
                            break;
                    }
                }
            }

            // The extension is appended even when no token produced text, which gives a name made
            // of only a dot and the extension.
            return completeName + "." + log.logFileExtName;            
        }
    }//PrinterLog
}
