/*
 * Queues print jobs for each printer and sends each printer's answer back to the requester over a
 * named pipe. ComPrinterData carries one job. SendData finds the printer by address, first in the
 * cache, then by fresh discovery, and finally by a default socket printer. It passes the job to a
 * send manager kept for that address. The manager runs its jobs one at a time, each on its own
 * thread, and each thread's Finish event starts the next job. A job thread connects, writes,
 * optionally reads, and then answers through ReturnData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO.Pipes;

namespace midaTra
{
    class ComPrinterData
    {
        internal string printerAddress = "";
        internal byte[] sendData = null;
        internal int timeout = 0;
        internal string rstPipeName = "";
        internal bool isNeedRst = false;
        internal neoXPrinterType printerType = neoXPrinterType.None;

    }

    static class PrinterManager
    {
        static Dictionary<string, neoXPrinter> printerDic = new Dictionary<string, neoXPrinter>();
        static Dictionary<string, cyvoTixPrinterSendManager> printerTs = new Dictionary<string, cyvoTixPrinterSendManager>();
        static object lockTs = new object();

        internal static void SendData(ComPrinterData printerData)
        {

            var printer = GetPrinter(printerData);
            if (printer != null)
            {
                cyvoTixPrinterSendManager sendPs = null;
                lock (lockTs)
                {
                    if (!printerTs.ContainsKey(printer.address))
                    {
                        var p = new cyvoTixPrinterSendManager() { printer = printer };
                        printerTs[printer.address] = p;
                    }
                }
                sendPs = printerTs[printer.address];
                LogManager.WriteLog("PrinterManager sendData...AddData");
                sendPs.AddData(printerData);
            }
            else
            {
                // An unknown printer is answered at once with an empty array, so the requester
                // does not wait for a reply.
                ReturnData(printerData.rstPipeName, new byte[] { });
            }

        }

        internal static void ReturnData(string pipName, byte[] data)
        {
            // Nothing is sent for null data or a missing pipe name. An empty array is still sent,
            // and it signals failure, while a reply starting with 1 signals success.
            if (data == null || string.IsNullOrEmpty(pipName)) return;
            try
            {
                using (NamedPipeClientStream pclient = new NamedPipeClientStream(pipName))
                {
                    // Waits up to one second for the requester's pipe server. Any failure to
                    // connect or write is ignored.
                    pclient.Connect(1000);

                    pclient.Write(data, 0, data.Length);
                    pclient.Flush();
                    pclient.Close();
                }
            }
            catch
            {

            }
        }

        internal static void Stop()
        {
            foreach (var ps in printerTs)
            {
                ps.Value.Stop();
            }
        }

        class cyvoTixPrinterSendManager
        {
            public neoXPrinter printer = null;

            /// <summary>
            /// The job queue. The entry at index 0 is the job currently running.
            /// </summary>
            List<cyvoTixPrinterThread> threads = new List<cyvoTixPrinterThread>();
            object lockThreads = new object();

            public void AddData(ComPrinterData data)
            {
                lock (lockThreads)
                {
                    cyvoTixPrinterThread nt = new cyvoTixPrinterThread();
                    nt.printer = printer;
                    nt.printerData = data;
                    nt.Finish += Thread_Finish;
                    threads.Add(nt);
                    // A job starts at once only if it is the only one queued. Otherwise
                    // Thread_Finish starts it after the jobs ahead of it end.
                    if (threads.Count <= 1)
                    {
                        nt.Run();
                    }
                }
            }

            private void Thread_Finish(object sender, EventArgs e)
            {
                cyvoTixPrinterThread nt = sender as cyvoTixPrinterThread;
                if (nt == null) return;
                lock (lockThreads)
                {
                    // Ignores a finish from a job no longer at the head, for example after Stop
                    // has cleared the list.
                    if (threads.Count == 0 || threads[0] != nt) return;
                    threads.RemoveAt(0);//第一个
                    if (threads.Count > 0)
                    {
                        threads[0].Run();
                    }
                }

            }

            /// <summary>
            /// Closes the printer for jobs that have started and empties the queue, so queued jobs
            /// never run.
            /// </summary>
            public void Stop()
            {
                lock (lockThreads)
                {
                    foreach (var pt in threads)
                    {
                        pt.Stop();
                    }
                    threads.Clear();
                }
            }
        }


        private static neoXPrinter GetPrinter(ComPrinterData printerData)
        {
            string key = printerData.printerAddress;
            // A cache miss triggers a fresh discovery over every enabled transport, and every
            // printer found is cached. A known address skips discovery.
            if (!printerDic.ContainsKey(key))
            {
                List<neoXPrinter> printers = new List<neoXPrinter>();
                if (PartnerServer.useSocketPrinter)
                {
                    var socketPrinters = ComPartnerData.GetSocketPrinters();
                    printers.AddRange(socketPrinters);
                }
                if (PartnerServer.useUsbPrinter)
                {
                    var usbPrinters = ComPartnerData.GetUSBPrinters();
                    printers.AddRange(usbPrinters);
                }
                foreach (var p in printers)
                {
                    printerDic[p.address] = p;
                }
            }
            if (printerDic.ContainsKey(printerData.printerAddress))
            {
                return printerDic[printerData.printerAddress];
            }
            else
            {
                // A socket job for an undiscovered address still gets a printer on port 10088.
                // That printer is not added to printerDic.
                if (printerData.printerType == neoXPrinterType.Socket)
                {
                    neoXPrinter printer = new neoXPrinter();
                    printer.address = printerData.printerAddress;
                    printer.port = 10088;
                    printer.type = neoXPrinterType.Socket;
                    return printer;
                }
                else
                {
                    return null;
                }
            }
        }
        public static void AddPrinter(string address, neoXPrinter printer)
        {
            printerDic[address] = printer;
        }

        class cyvoTixPrinterThread
        {
            bool isRunning = false;
            public neoXPrinter printer = null;
            public ComPrinterData printerData = null;
            public event EventHandler Finish;
            public void Run()
            {
                // Each job gets its own thread. isRunning is set only after the thread starts.
                Thread thr = new Thread(new ThreadStart(RunThread));
                thr.Start();
                isRunning = true;
            }

            private void RunThread()
            {
                try
                {
                    if (printer != null && printerData != null)
                    {
                        // A failed connect, write or read throws into the catch, which answers
                        // with an empty array.
                        if (!printer.Connect()) throw new Exception();

                        if (!printer.Write(printerData.sendData)) throw new Exception();

                        byte[] rcvData = null;
                        if (printerData.isNeedRst)
                        {
                            rcvData = printer.Read();

                            if (rcvData == null) throw new Exception();
                        }

                        byte[] trepair;
                        using (PartnerBuffer pb = PartnerBuffer.MakeAPartnerBuffer())
                        {
                            // The success reply is 1 followed by the printer's answer, or by STX
                            // ETX when no answer was asked for; for example isNeedRst false gives
                            // {1, 2, 3}.
                            pb.WriteByte(1);
                            if (rcvData == null)
                            {
                                pb.WriteByte(Command.STX);
                                pb.WriteByte(Command.ETX);
                            }
                            else
                            {
                                pb.WriteByteArray(rcvData, false);
                            }
                            pb.Position = 0;
                            trepair = pb.ReadByteArrayToTail();
                        }
                        printer.Close();
                        PrinterManager.ReturnData(printerData.rstPipeName, trepair);
                    }
                }
                catch
                {
                    PrinterManager.ReturnData(printerData.rstPipeName, new byte[] { });
                }
                // Raised after both success and failure, so the queue moves on either way.
                if (Finish != null)
                {
                    Finish(this, new EventArgs());
                }
            }
            public void Stop()
            {
                // Has no effect before Run has been called.
                if (!isRunning) return;
                isRunning = false;
                if (printer != null)
                {
                    printer.Close();
                }
            }
        }
    }
}
