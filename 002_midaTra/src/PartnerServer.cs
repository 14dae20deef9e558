/*
 * Runs the server end of the named-pipe link and the printer discovery behind it. Pipes registered
 * with AddComListon before Start each get a listener thread. That thread reads a connection
 * request, builds a per-client pipe with MakeAComPartner and starts a ComPartnerThread for it. The
 * ComPartnerThread reads commands, runs DoMethod and writes the bytes back. Every loop polls the
 * shared isRunning flag, which Start sets and Stop clears. Stop then releases printers, listen
 * pipes, client pipes, USB/adb and UDP discovery in that order. With no main form shown, a
 * watchdog ends the whole process once no "neo10Partner" process remains.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;

namespace midaTra
{
    static class PartnerServer
    {
        /// <summary>
        /// Listen pipes persist across Stop and Start, so a restart listens on the same pipes
        /// again.
        /// </summary>
        private static List<ComNamedPipe> comListon = new List<ComNamedPipe>();
        private static List<ComNamedPipe> comPartners = new List<ComNamedPipe>();
        private static List<ComPartnerListonThread> listonTs = new List<ComPartnerListonThread>();
        private static List<ComPartnerThread> partnerTs = new List<ComPartnerThread>();

        /// <summary>
        /// Shared by all server threads without a lock. Each loop re-checks it after its current
        /// Read returns.
        /// </summary>
        public static bool isRunning = false;
        /// <summary>
        /// ProgramStart.ReadArgsRun sets both printer flags before Start reads them.
        /// </summary>
        public static bool useUsbPrinter = true;
        public static bool useSocketPrinter = true;
        /// <summary>
        /// Shift_jis string encoding used for the pipe protocol. The client class partnerServer
        /// also writes its handshake with it.
        /// </summary>
        public static EncodeTransfer et = new EncodeTransfer(EncodeType.Shift_jis);

        public static void Start()
        {
            // A second Start while running does nothing, so listener threads are never duplicated.
            if (isRunning) return;

            if (useUsbPrinter)
            {
                LogManager.WriteLog("init usb...start", LogType.StartExe, LogLevel.Nor, true);
                USBCom.Init();
                LogManager.WriteLog("init usb...end", LogType.StartExe, LogLevel.Nor, true);
            }
            if (useSocketPrinter)
            {
                UDPCom.StartUDPPrintersCheck();
            }

            // Set before the listener threads start, because their loops exit at once while the
            // flag is false.
            isRunning = true;

            LogManager.WriteLog("comListon Count: " + comListon.Count.ToString(), LogType.StartExe, LogLevel.Nor, true);

            foreach (ComNamedPipe namePip in comListon)
            {
                ComPartnerListonThread th = new ComPartnerListonThread();
                th.comListon = namePip;
                // Clears a stopped state left by an earlier Stop, so the same pipe object can be
                // read again.
                namePip.isStoped = false;
                th.Run();
                listonTs.Add(th);
            }

            // The watchdog runs only in hidden mode, where no form can end the process.
            if (ProgramStart.isShowMainForm == false)
            {
                Thread th = new Thread(new ThreadStart(CheckPartner));
                th.Start();
            }
        }

        public static void Stop()
        {
            if (isRunning == false) return;

            LogManager.WriteLog("stop...start-----------------------------------", LogType.StartExe, LogLevel.Nor, true);
            // Cleared first so that listener and command loops end after their current iteration
            // instead of retrying.
            isRunning = false;

            LogManager.WriteLog("printer stop", LogType.StartExe, LogLevel.Nor, true);
            PrinterManager.Stop();

            LogManager.WriteLog("liston stop", LogType.StartExe, LogLevel.Nor, true);
            foreach (ComPartnerListonThread thListon in listonTs)
            {
                // Only the pipe is stopped. Its entry in comListon stays for a later Start, while
                // the thread wrappers are discarded.
                thListon.comListon.Stop();
            }
            listonTs.Clear();

            LogManager.WriteLog("partnerTs stop", LogType.StartExe, LogLevel.Nor, true);
            foreach (ComPartnerThread th in partnerTs )
            {
                // Takes that thread's lock, so a partner pipe is not stopped while a command reply
                // is being written.
                th.Stop();
            }
            partnerTs.Clear();

            LogManager.WriteLog("usb stop", LogType.StartExe, LogLevel.Nor, true);
            USBCom.Stop();
            UDPCom.StopUDPCheck();

            LogManager.WriteLog("stop adb", LogType.StartExe, LogLevel.Nor, true);
            Adb.Init();

            LogManager.WriteLog("stop ...end", LogType.StartExe, LogLevel.Nor, true);
        }

        public static void AddComListon(ComNamedPipe cliston)
        {
            comListon.Add(cliston);
        }

        public static int GetComListonCount()
        {
            return comListon.Count;
        }

        private static bool isStartCheckPartner = false;
        /// <summary>
        /// Checks every 200 ms and never returns on its own. Killing the process is the only way
        /// out.
        /// </summary>
        private static void CheckPartner()
        {
            while (true)
            {
                Process[] ps = ProcessNames.ByName("neo10Partner");
                if (ps.Length == 0)
                {
                    // Stop runs before Kill so that printers, pipes and adb are released before
                    // the process ends.
                    Stop();
                    Process.GetCurrentProcess().Kill();
                }

                Thread.Sleep(200);
            }
        }

        private class ComPartnerListonThread
        {
            public ComNamedPipe comListon = null;

            public void Run()
            {
                Thread th = new Thread(new ThreadStart(RunThread));
                th.Start();
            }

            private void RunThread()
            {
                LogManager.WriteLog(string.Format("liston thread ...start: {0}, {1}", PartnerServer.isRunning, comListon != null), LogType.StartExe, LogLevel.Nor, true);

                // Handles one connection request per iteration until the server stops or the pipe
                // field is null.
                while (PartnerServer.isRunning && comListon != null)
                {
                    try
                    {
                        LogManager.WriteLog("read liston pip name...start", LogType.StartExe, LogLevel.Nor, true);

                        ComPartnerData data = comListon.Read();
                        if (data != null)
                        {
                            // A null result from MakeAComPartner means no client pipe is created
                            // for this request.
                            ComNamedPipe cnp = data.MakeAComPartner();
                            if (cnp != null)
                            {
                                LogManager.WriteLog("read liston pip name...end", LogType.StartExe, LogLevel.Nor, true);

                                // These shared lists are changed from listener threads without a
                                // lock.
                                PartnerServer.comPartners.Add(cnp);

                                ComPartnerThread partnerTh = new ComPartnerThread();
                                partnerTh.comPartner = cnp;
                                partnerTh.Run();
                                PartnerServer.partnerTs.Add(partnerTh);
                            }
                        }

                        // The listen pipe is closed after every request, whether or not a client
                        // pipe was made. The next iteration then reads again.
                        comListon.Close();
                    }
                    catch 
                    {
                    }
                }

                LogManager.WriteLog("liston thread ...end", LogType.StartExe, LogLevel.Nor, true);
            }
        }

        private class ComPartnerThread
        {
            public ComNamedPipe comPartner = null;
            /// <summary>
            /// Lock shared by Stop and the reply step of RunThread, so stopping and replying never
            /// overlap.
            /// </summary>
            private object comPPP = new object();
            public void Run()
            {
                Thread th = new Thread(new ThreadStart(RunThread));
                th.Start();
            }

            public void Stop()
            {
                lock (comPPP)
                {
                    if (comPartner != null)
                    {
                        comPartner.Stop();
                    }
                }
            }

            private void RunThread()
            {
                LogManager.WriteLog("read command from pipe...start", LogType.StartExe, LogLevel.Nor, true);

                while (PartnerServer.isRunning && comPartner != null)
                {
                    try
                    {
                        ComPartnerData data = comPartner.Read();
                        if (data != null)
                        {
                            ComPartnerData result = new ComPartnerData();
                            lock (comPPP)
                            {
                                LogManager.WriteLog("read command from pipe...end", LogType.StartExe, LogLevel.Nor, true);
                                
                                // A null result sends no reply at all. A non-null result is always
                                // written back, even when empty.
                                byte[] dd = data.DoMethod();
                                if (dd != null)
                                {
                                    // For example, 12 returned bytes give result true with those
                                    // bytes, while an empty array gives result false with no data.
                                    result.result = dd.Length > 0;
                                    result.data = dd;

                                    comPartner.Write(result);
                                }
                            }
                        }
                    }
                    catch 
                    {
                    }
                }
            }
        }
    }
}
