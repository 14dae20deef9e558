/*
 * Holds one log entry (level, type, message, stack-trace options and a timestamp taken when the
 * object is created) and renders it as text. Copy builds a fresh entry and then CopyTo overwrites
 * every field, including the private time, so the copy keeps the original's timestamp. Equals
 * compares those same fields.
 */
using System;
using System.Diagnostics;

namespace midaTra {
    class Log {
        public LogLevel level = LogLevel.Nor;
        public LogType logT = LogType.None;
        public string Message = null;
        public bool isWriteStackTrace = false;
        public int stackTraceLevel = 0;
        private DateTime time = DateTime.Now;
        public Log Copy() {
            var l = new Log();
            CopyTo(l);
            return l;
        }
        public void CopyTo(Log l) {
            if (l == null) return;
            l.level = level;
            l.logT = logT;
            l.Message = Message;
            l.time = time;
            l.stackTraceLevel = stackTraceLevel;
            l.isWriteStackTrace = isWriteStackTrace;
        }

        public override bool Equals(object obj) {
            if (base.Equals(obj)) return true;
            var l = obj as Log;
            if (l == null) return false;
            if (l.level != level) return false;
            if (l.logT != logT) return false;
            if (l.Message != Message) return false;
            if (l.stackTraceLevel != stackTraceLevel) return false;
            if (l.isWriteStackTrace != isWriteStackTrace) return false;
            // Comparing formatted strings drops sub-second precision, so two entries made within
            // the same second with equal fields count as equal.
            if (l.time.ToString("yyyyMMddHHmmss") != time.ToString("yyyyMMddHHmmss")) return false;
            return true;
        }
        public override int GetHashCode() {
            return base.GetHashCode();
        }
        public override string ToString() {
            string stackLine = "";
            if (isWriteStackTrace) {
                // The skip count is measured from ToString itself: with stackTraceLevel 0, frame 0
                // is ToString; with 1 it is its caller, and so on.
                StackTrace stackTrace = new StackTrace(stackTraceLevel, true); //frames to skip, get file info
                StackFrame stackFrame = stackTrace.GetFrame(0);  //specific frame
                // メソッド名の取得
                stackLine = stackFrame.GetMethod().Name;
            }
            // Puts time, type, level and the method name (empty unless isWriteStackTrace) on the
            // first line, then the message on a second line indented by two spaces, each ending in
            // CRLF.
            string str = string.Format("{0} {1}\t{2} {3}\r\n  {4}\r\n",
                time.ToString("yyyy.MM.dd_HH:mm:ss"), logT.ToString(),
                level.ToString(), stackLine, Message);
            return str;
        }
    }
}
