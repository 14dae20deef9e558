/*
 * Keeps a partner's printer logs together with a guid and converts them to and from the neoX log
 * form. In the undo buffer it stores an int length followed by a block that holds a header with
 * the log count and then each log in order. Helpers hand out unused captions and ids, and look up
 * or renumber logs by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace neoXPartner
{
	public class PrinterLogManager : IUndoData
	{
		private PartnerGUId guid = new PartnerGUId();
        public List<PrinterLog> logs = new List<PrinterLog>();

		/// <summary>
		/// Two managers are equal when their guids match and their logs are equal pairwise in the
		/// same order.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (base.Equals (obj)) return true;

			PrinterLogManager logMng = obj as PrinterLogManager;

			if (logMng == null) return false;

			if (!logMng.guid.Equals (guid)) return false;

			if (logMng.logs.Count != logs.Count) return false;

			for (int i = 0; i < logs.Count; i++) {
				if (!logs[i].Equals (logMng.logs [i])) return false;
			}

			return true;
		}

		public override int GetHashCode ()
		{
			return base.GetHashCode ();
		}

		public override string ToString ()
		{
			return base.ToString ();
		}

		public PrinterLogManager Copy()
		{
			PrinterLogManager logMng = new PrinterLogManager ();
			CopyTo (logMng);
			return logMng;
		}

		public void CopyTo(PrinterLogManager logMng)
		{
			logMng.guid = guid.Copy ();

			logMng.logs.Clear ();

			logs.ForEach(l => {
				logMng.logs.Add (l.Copy ());
			});
		}

		#region 変換メソッド
		public void FromNeoXLogManager(neoXLogManager logMng)
		{
			logs.Clear ();

			logMng.logs.ForEach(l => {
				PrinterLog pl = new PrinterLog();
				pl.FromNeoXLog (l);
				logs.Add (pl);
			});
		}

		public neoXLogManager ToNeoXLogManager()
		{
			neoXLogManager logMng = new neoXLogManager ();

			logs.ForEach(l => {
				logMng.logs.Add(l.ToNeoXLog());
			});

			return logMng;
		}
		#endregion

		/// <summary>
		/// Header size used by both WriteUndoBuffer and ReadUndoBuffer; they must match, because
		/// the reader cuts exactly this many bytes for the count before reading the logs.
		/// </summary>
		private const int headerSize = 64;

		public void WriteUndoBuffer(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer count = PartnerBuffer.MakeAPartnerBuffer ();
			PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer (headerSize);
			header.WriteInt (logs.Count);
			count.WritePartnerBuffer (header);
			header.Dispose ();

			logs.ForEach(l => {
				l.UndoWrite(count, et);
			});

			// The length is measured after all logs are written, so it covers the header and every
			// log.
			write.WriteInt ((int)count.Length);

			write.WritePartnerBuffer (count);

			count.Dispose ();
		}

		public void ReadUndoBuffer(PartnerBuffer read, EncodeTransfer et)
		{
			int size = read.ReadInt ();

			// The recorded size bounds a sub-buffer, so log reads stay inside this block.
			PartnerBuffer count = PartnerBuffer.MakeAPartnerBuffer (read, size, false);

			PartnerBuffer header = PartnerBuffer.MakeAPartnerBuffer (count, headerSize, false);
			int n = header.ReadInt ();
			header.Dispose ();

			// Existing logs are dropped and n new ones are read back in the order they were
			// written.
			logs.Clear ();
			for (int i = 0; i < n; i++) {
				PrinterLog log = new PrinterLog ();
				log.UndoRead (count, et);
				logs.Add (log);
			}

			count.Dispose ();
		}

		public string partnerId { set { guid.guid = value; } get { return guid.guid; } }

		private bool isDisposed = false;

		/// <summary>
		/// Only marks the instance as disposed; repeated calls do nothing.
		/// </summary>
		public void Dispose()
		{
			if (isDisposed) return;

			isDisposed = true;
		}

		/// <summary>
		/// Tries the prefix followed by 1 through 10 and returns the first caption no log uses;
		/// when all ten are taken, the bare prefix is returned.
		/// </summary>
		public string GetACaption()
		{
			string text = "履歴";

			for (int i = 1; i <= 10; i++) {
				string nt = text + i.ToString ();

				bool exist = false;

				foreach (PrinterLog log in logs) {
					if (log.log.caption == nt) {
						exist = true;
						break;
					}
				}

				if (!exist) return nt;
			}

			return text;
		}

        /// <summary>
        /// Returns the lowest id from 1 to 100 that no log uses and that is not in exceptIds: with
        /// logs {1, 3} and exceptIds {2} it returns 4, and 0 when none is free.
        /// </summary>
        public int GetAId(List<int> exceptIds = null)
        {
            for (int i = 1; i <= 100; i++) {
                if (exceptIds != null && exceptIds.Contains(i)) continue;

                bool exist = false;

                foreach (PrinterLog log in logs) {
                    if (log.log.id == i) {
                        exist = true;
                        break;
                    }
                }

                if (!exist) return i;
            }

            return 0;
        }

		public PrinterLog GetLog(int logId)
		{
			foreach (PrinterLog log in logs) {
				if (log.log.id == logId) return log;
			}

			return null;
		}

        /// <summary>
        /// Changes every log that carries oldId, not just the first one.
        /// </summary>
        public void ReplaceLogId(int oldId, int newId)
        {
            foreach (PrinterLog log in logs) {
                if (log.log.id == oldId) {
                    log.log.id = newId;
                }
            }
        }
    }
}
