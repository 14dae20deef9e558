/*
 * Builds error records holding a message, a call-stack text, a creation time and a random
 * PartnerGUId. A record comes either from a caught exception or from a message plus the stack
 * captured at the call site. The constructor is private, so instances come only from the two
 * factory methods and Copy. Copy and Equals both treat Time only to whole seconds, so a copy
 * compares equal to its source. ToLogString and ToString render the same fields as a multi-line
 * log block or a one-line summary.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace neoXPartner {
    /// <summary>
    /// neo10Patnnerと通信する際に必要となるエラーオブジェクトを定義するクラス
    /// </summary>
    public class Error {
        public string Message {
            get;
            set;
        } = "";

        public string CallStack {
            get;
            set;
        } = "";

        /// <summary>
        /// Stamped when the object is constructed, so a factory call records the moment of the
        /// call; Copy replaces it.
        /// </summary>
        public DateTime Time {
            get;
            set;
        } = DateTime.Now;

        /// <summary>
        /// Each new Error gets a fresh random ID; Copy overwrites it with the source's ID through
        /// CopyTo.
        /// </summary>
        public PartnerGUId Guid {
            get;
            set;
        } = new PartnerGUId();
        

        private Error()
        {
            // デフォルトは使用させない
        }

        /// <summary>
        /// 例外からエラーオブジェクトを作る
        /// </summary>
        /// <param name="ex"></param>
        /// <returns></returns>
        public static Error CreateAError(Exception ex)
        {
            Error error = new Error();
            error.Message = ex.Message;
            // StackTrace is null for an exception that was created but never thrown, so CallStack
            // can be null here rather than empty.
            error.CallStack = ex.StackTrace;
            return error;
        }

        public static Error CreateAError(string errorData)
        {
            Error error = new Error();
            error.Message = errorData;
            error.CallStack = "";
            // Skipping one frame drops this method, so the trace starts at the caller; true
            // requests file and line data. Frames without a file name are left out below, so
            // CallStack may stay empty; each kept frame adds a line such as "Run:\t\tA.cs - 42".
            StackTrace stackTrace = new StackTrace(1, true);
            for (int i = 0; i < stackTrace.FrameCount; i++)
            {
                StackFrame stackFrame = stackTrace.GetFrame(i);
                MethodBase methodBase = stackFrame.GetMethod();
                string fileName = stackFrame.GetFileName();
                int fileLineNumber = stackFrame.GetFileLineNumber();
                if (fileName != null)
                {
                    error.CallStack += string.Format("{0}:\t\t{1} - {2}\r\n", methodBase.Name, fileName, fileLineNumber);
                }
            }

            return error;
        }

        public Error Copy()
        {
            Error error = new Error();
            error.Message = this.Message;
            error.CallStack = this.CallStack;
            this.Guid.CopyTo(error.Guid);
            // Rebuilding from the parts drops the fraction of a second and leaves Kind as
            // Unspecified; Equals also stops at seconds, so the copy still equals the original.
            error.Time = new DateTime(
                                this.Time.Year,
                                this.Time.Month,
                                this.Time.Day,
                                 this.Time.Hour,
                                 this.Time.Minute,
                                 this.Time.Second
                );
            
            return error;
        }

        public string ToLogString()
        {
            string logString = string.Format("Guid:\t\t{0}\r\nMessage:\t{1}\r\nTime:\t\t{2}\r\n--------------------\r\nCallStack:\r\n{3}\r\n--------------------", this.Guid, this.Message, this.Time.ToString("yyyy/MM/dd HH:mm:ss"), this.CallStack);
            return logString;
        }

        public override string ToString()
        {
            return string.Format("Error: {0} = {1} = {2}", this.Guid.ToString(), this.Message, this.Time.ToString("yyyy/MM/dd HH:mm:ss"));
        }

        public override bool Equals(object obj)
        {
            // Checks reference identity first. Otherwise it compares the fields one by one,
            // matching Time from year down to second, so two values that differ only in
            // milliseconds count as equal.
            if (base.Equals(obj))
                return true;

            Error err = obj as Error;
            if (err == null)
                return false;

            if (err.Message != this.Message)
                return false;

            if (err.CallStack != this.CallStack)
                return false;

            if (!err.Guid.Equals(this.Guid))
                return false;

            if (!(err.Time.Year == this.Time.Year))
                return false;
            if (!(err.Time.Month == this.Time.Month))
                return false;
            if (!(err.Time.Day == this.Time.Day))
                return false;
            if (!(err.Time.Hour == this.Time.Hour))
                return false;
            if (!(err.Time.Minute == this.Time.Minute))
                return false;
            if (!(err.Time.Second == this.Time.Second))
                return false;
            
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
    }
}
