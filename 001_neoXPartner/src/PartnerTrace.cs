/*
 * Writes timestamped trace lines through System.Diagnostics.Trace, but only for categories whose
 * flags overlap the static traceType mask. Optionally it also copies each line to LogManager's
 * Trace log. The string overloads prefix the name of the calling method, found from the stack. The
 * PartnerMessage and Error overloads convert their argument to text and forward it. Every method
 * returns the DateTime.Now it took on entry, even when nothing is printed.
 */
using System;
using System.Diagnostics;

namespace neoXPartner
{
    public static class PartnerTrace
    {
        /// <summary>
        /// The default mask. Callers passing other TraceType flags, such as TraceType.MainForm,
        /// print nothing unless those bits are added here.
        /// </summary>
        public static TraceType traceType = TraceType.ReadFile | TraceType.SaveFile | TraceType.LoadFile
                                            | TraceType.AddOpertation | TraceType.Undo | TraceType.Redo | TraceType.PresetEdit;
        /// <summary>
        /// Serializes the add, write and remove sequence on LogManager, so one call cannot remove
        /// the Trace log type while another call is writing with it.
        /// </summary>
        private static object lockObj = new object();

        public static DateTime PrintTime(TraceType trace = TraceType.All, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;
            // Any shared bit is enough. The TraceType.All default passes whenever the mask is
            // nonzero.
            if ((trace & traceType) != 0)
            {
                var m = "||===== " + time.ToString("T");
                Trace.Write(m);

                lock (lockObj)
                {
                    if (isWriteLog)
                    {
                        // The Trace log type is switched on only around this one write, then
                        // removed again.
                        LogManager.AddLogType(LogType.Trace);
                        LogManager.WriteLog(m, LogType.Trace);
                        LogManager.RemoveLogType(LogType.Trace);
                    }
                }
            }

            return time;
        }

        public static DateTime PrintMessage(string msg, TraceType trace = TraceType.All, bool printTime = true, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;

            if (msg == null) return time;

            if ((trace & traceType) != 0)
            {
                // Skipping one frame leaves the caller of this method as frame 0. When called
                // through the PartnerMessage or Error overload, that caller is the overload, so
                // the printed name is PrintMessage.
                StackTrace ss = new StackTrace(1, true);
                StackFrame sf = ss.GetFrame(0);
                string methodName = sf.GetMethod().Name;

                if (printTime)
                {
                    msg = string.Format("||===== {0} - {1} - {2}", time.ToString("T"), methodName, msg);
                }
                else
                {
                    msg = string.Format("||===== {0} - {1}", methodName, msg);
                }

                // Write adds no line break. PrintMessageLine is the variant that ends each message
                // with one.
                Trace.Write(msg);

                lock (lockObj)
                {
                    if (isWriteLog)
                    {
                        LogManager.AddLogType(LogType.Trace);
                        LogManager.WriteLog(msg, LogType.Trace);
                        LogManager.RemoveLogType(LogType.Trace);
                    }
                }
            }

            return time;
        }

        public static DateTime PrintMessage(PartnerMessage pmsg, TraceType trace = TraceType.All, bool printTime = true, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;

            if (pmsg == null) return time;

            // A null message returns the time without output. Otherwise the text goes through the
            // string overload, which also applies the mask check.
            return PrintMessage(pmsg.ToString(), trace, printTime, isWriteLog);
        }

        public static DateTime PrintMessage(Error err, TraceType trace = TraceType.All, bool printTime = true, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;

            if (err == null) return time;

            // The Error is printed with an "Error: " prefix in front of its ToString text.
            return PrintMessage("Error: " + err.ToString(), trace, printTime, isWriteLog);
        }


        public static DateTime PrintMessageLine(string msg, TraceType trace = TraceType.All, bool printTime = true, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;

            if (msg == null) return time;

            if ((trace & traceType) != 0)
            {
                StackTrace ss = new StackTrace(1, true);
                StackFrame sf = ss.GetFrame(0);
                string methodName = sf.GetMethod().Name;

                if (printTime)
                {
                    msg = string.Format("||===== {0} - {1} - {2}", time.ToString("T"), methodName, msg);
                }
                else
                {
                    msg = string.Format("||===== {0} - {1}", methodName, msg);
                }

                Trace.WriteLine(msg);

                lock (lockObj)
                {
                    if (isWriteLog)
                    {
                        LogManager.AddLogType(LogType.Trace);
                        LogManager.WriteLog(msg, LogType.Trace);
                        LogManager.RemoveLogType(LogType.Trace);
                    }
                }
            }

            return time;
        }

        public static DateTime PrintMessageLine(PartnerMessage pmsg, TraceType trace = TraceType.All, bool printTime = true, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;

            if (pmsg == null) return time;

            return PrintMessageLine(pmsg.ToString(), trace, printTime, isWriteLog);
        }

        public static DateTime PrintMessageLine(Error err, TraceType trace = TraceType.All, bool printTime = true, bool isWriteLog = false)
        {
            DateTime time = DateTime.Now;

            if (err == null) return time;

            return PrintMessageLine("Error: " + err.ToString(), trace, printTime, isWriteLog);
        }

    }
}
