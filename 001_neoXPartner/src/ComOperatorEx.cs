/*
 * Wraps each printer operation in one request pattern against the printer handed out by
 * neoXServer: sending a whole document, printing a job, reading and writing options, reading data,
 * info and logs, and clearing or adding logs. Every public operation first calls GetAPrinter,
 * which may loop through dialogs that ask the user to set the port, and stores the result in the
 * shared printer field. It then applies the same guard, which lets a socket connection in IP mode
 * go ahead even without a usable printer. SendAllData and SetPrinterSetting also ask for
 * confirmation through CheckSendDataToPrinter, unless isModifierKeyAlt is set. Replies are split
 * by Command.GetDataFromRtnData into strings and byte blocks, of which only the first entry is
 * used, and failures in the send step are shown in a message box on ownerForm rather than thrown
 * to the caller.
 */
using midaTra;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    internal class ComOperatorEx
    {
        /// <summary>
        /// Payload for JobPrinting: the caption of the job layout's header and the job's row index,
        /// raised before the job data is built and sent.
        /// </summary>
        public class OnlinePrintingEventArgs : EventArgs
        {
            public string printLayoutName = "";
            public int rowIndex = -1;
            public OnlinePrintingEventArgs(string lytName, int rowIndex)
            {
                this.printLayoutName = lytName;
                this.rowIndex = rowIndex;
            }
        }
        /// <summary>
        /// Payload for WriteLog. A handler that sets cancel makes OnlinePrint show msg and report
        /// failure, although the data has already been sent by then.
        /// </summary>
        public class OnlinePrintingWriteLogEventArgs : EventArgs
        {
            public OnlinePrintJob job = null;
            public bool cancel = false;
            public String msg = "";
            public OnlinePrintingWriteLogEventArgs(OnlinePrintJob job)
            {
                this.job = job;
            }
        }
        public event EventHandler<OnlinePrintingEventArgs> JobPrinting;
        public event EventHandler<OnlinePrintingWriteLogEventArgs> WriteLog;

        /// <summary>
        /// Printer chosen by the most recent operation; CheckSendDataToPrinter reads it to fill the
        /// confirmation dialog, so GetAPrinter must set it first.
        /// </summary>
        private midaTra.neoXPrinter printer;
        private byte[] sendAllData;

        /// <summary>
        /// In socket IP mode this returns the server's printer at once, even when it is null.
        /// Otherwise it loops while there is no printer, or while a socket printer's flag is not 1
        /// and OnlinePrintingForm.isPrinting is false. Each pass asks the user whether to set the
        /// port; on Yes with a successful SetPort, it fetches the printer again. Answering No, a
        /// failed SetPort, or a switch to socket IP mode ends the loop, and the current printer is
        /// returned, possibly still null.
        /// </summary>
        private midaTra.neoXPrinter GetAPrinter(Form ownerForm)
        {
            midaTra.neoXPrinter printer = neoXServer.GetServer().GetAPrinter();
            if (ComSetting.comType == PrinterComTypeEnum.Socket &&
                ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
            {
                return printer;
            }

            while (printer == null ||
                (printer.type == neoXPrinterType.Socket && printer.flag != 1 && OnlinePrintingForm.isPrinting == false))//没有打印机
            {
                if (MessageBox.Show(ownerForm, MessageRes.ComLinkPrinterError2, PartnerRes.MessageBoxAffirm,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (MainFormNeoX.GetForm().method.com.SetPort(ownerForm))
                    {
                        printer = neoXServer.GetServer().GetAPrinter();
                        if (ComSetting.comType == PrinterComTypeEnum.Socket &&
                            ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
                        {
                            break;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                else
                {
                    break;
                }
            }

            return printer;
        }

        /// <summary>
        /// While isModifierKeyAlt is true, every confirmation is skipped.
        /// </summary>
        private bool CheckSendDataToPrinter(Form ownerForm, string msg = "")
        {
            if (isModifierKeyAlt == true)
                return true;
            // For USB, a Yes/No box appears only when msg is non-empty, and only No cancels; with
            // an empty msg, USB sends need no confirmation.
            if (ComSetting.comType == PrinterComTypeEnum.USB)
            {
                if (string.IsNullOrEmpty(msg) == false)
                {
                    if (MessageBox.Show(ownerForm, msg, PartnerRes.MessageBoxAffirm,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }
            else
            {
                using AffirmPrinterForm frm = new AffirmPrinterForm();
                frm.msg = msg;
                // For other connection types AffirmPrinterForm is always shown. It gets the
                // configured IP when socket IP mode is used with no printer, or with a printer
                // whose flag is not 1; otherwise it gets the printer's id, name, address and mac.
                if (printer == null)
                {
                    if (ComSetting.comType == PrinterComTypeEnum.Socket && ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP)
                    {
                        frm.ip = ComSetting.ip;
                    }
                }
                else
                {
                    if (ComSetting.comType == PrinterComTypeEnum.Socket && 
                        ComSetting.socketSelect == ComSetting.SocketSelectEnum.IP && printer.flag != 1)
                    {
                        frm.ip = ComSetting.ip;
                    }
                    else
                    {
                        frm.id = printer.printerId;
                        frm.name = printer.name;
                        frm.ip = printer.address;
                        frm.mac = printer.mac;
                    }
                }
                // Only a Yes result from the dialog lets the send go ahead.
                return frm.ShowDialog(ownerForm) == DialogResult.Yes;
            }
            return true;
        }
        /// <summary>
        /// 直接下文档
        /// </summary>
        /// <param name="file"></param>
        /// <param name="ownerForm"></param>
        /// <param name="msg"></param>
        public void SendAllData(byte[] file, Form ownerForm, string msg= "")
        {
            printer = GetAPrinter(ownerForm);
            // Shared guard: stop when there is no printer, or when a socket printer's flag is not
            // 1, unless socket IP mode is active. For example, Socket with MAC selection and flag
            // 0 returns here, while Socket with IP selection continues even with a null printer.
            if ((printer == null || (
                ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1 ))
                && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                )
            {
                return;
            }
            if (CheckSendDataToPrinter(ownerForm, msg) == false)
            {
                return;
            }

            // The packet is built before the send and kept in sendAllData; the reply is only
            // checked for null.
            sendAllData = Command.SendAllData(file);

            try
            {
                // Calls that parse a reply pass true as the third argument and send-only calls
                // pass false; a null reply is raised as ComError and shown by the catch below.
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendAllData, false,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// 按任务单打印
        /// </summary>
        /// <param name="jobm">打印任务单</param>
        /// <param name="ownerForm">对话框</param>
        /// <returns>true-发送成功;false-发送失败</returns>
        public bool OnlinePrint(OnlinePrintJob jobm, Form ownerForm)
        {
            printer = GetAPrinter(ownerForm);
            byte[] rtnData = null;
            // Same guard as elsewhere, with one extra exception: a socket printer whose flag is
            // not 1 is still used while OnlinePrintingForm.isPrinting is true, the same condition
            // GetAPrinter accepts.
            if ((printer == null || (
                ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1 && OnlinePrintingForm.isPrinting == false))
                && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                )
            {
                return false;
            }
            // JobPrinting fires before Command.OnlinePrint builds the data, so listeners see the
            // layout caption and row even if the send then fails.
            if (JobPrinting != null)
            {
                JobPrinting(this, new OnlinePrintingEventArgs(jobm.clyt.owner.header.caption, jobm.rowIndex));
            }

            byte[] onlinePrintData = Command.OnlinePrint(jobm);

            try
            {
                rtnData = neoXServer.GetServer().SendData(printer, onlinePrintData, false, 0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }
                //写日志
                if (WriteLog != null)
                {
                    // WriteLog runs only after a non-null reply; if a handler sets cancel, its msg
                    // is thrown, shown, and the method returns false.
                    OnlinePrintingWriteLogEventArgs arg_writeLog = new OnlinePrintingWriteLogEventArgs(jobm);
                    WriteLog(this, arg_writeLog);
                    if (arg_writeLog.cancel)
                    {
                        throw new Exception(arg_writeLog.msg);
                    }
                }


            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取打印机设置
        /// </summary>
        /// <param name="currentOption"></param>
        /// <param name="factoryOption"></param>
        /// <param name="ownerForm"></param>
        public void GetPrinterSetting(out string currentOption, out string factoryOption, Form ownerForm) 
        {
            currentOption = "";
            factoryOption = "";
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return;
                }

                List<String> cmds = null;
                List<byte[]> data = null;
                byte[] sendData = Command.GetCurrentOptions(); //发送
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }

                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                // An empty or null command list gives an empty option string, not an error.
                currentOption = (cmds == null || cmds.Count < 1)?"":cmds[0];

                sendData = Command.GetFactoryOptions(); //发送
                rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }

                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                factoryOption = (cmds == null || cmds.Count < 1) ? "" : cmds[0];
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                currentOption = "";
                factoryOption = "";
            }
            return;
        }
        /// <summary>
        /// 设置打印机的设置
        /// </summary>
        /// <param name="currentOption"></param>
        /// <param name="factoryOption"></param>
        /// <param name="ownerForm"></param>
        /// <returns></returns>
        public bool SetPrinterSetting(string currentOption, string factoryOption, Form ownerForm)
        {
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return false;
                }
                if (CheckSendDataToPrinter(ownerForm) == false)
                {
                    return false;
                }

                byte[] sendData = Command.SetCurrentOptions(currentOption);
                neoXServer.GetServer().SendData(printer, sendData, false,0);
                System.Threading.Thread.Sleep(1000);

                sendData = Command.SetFactoryOptions(factoryOption);
                neoXServer.GetServer().SendData(printer, sendData, false,0);
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 获取打印机数据
        /// </summary>
        /// <param name="ownerForm"></param>
        /// <returns></returns>
        public Byte[] GetPrinterData(Form ownerForm)
        {
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return null;
                }

                List<String> cmds = null;
                List<byte[]> data = null;
                byte[] sendData = Command.UploadData(); //发送
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }

                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                if (data == null || data.Count < 1 || data[0].Length == 0)
                {
                    throw new Exception(MessageRes.ComError);
                }
                return data[0];
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        /// <summary>
        /// 获取打印机信息
        /// </summary>
        /// <param name="printInfo">打印机信息</param>
        /// <param name="ownerForm"></param>
        public void GetPrinterInfo(out string printInfo, Form ownerForm)
        {
            printInfo = "";
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return;
                }

                List<String> cmds = null;
                List<byte[]> data = null;
                byte[] sendData = Command.GetSystemInfor(); //发送
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }

                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                printInfo = (cmds == null || cmds.Count < 1) ? "" : cmds[0];
                if (string.IsNullOrEmpty(printInfo))
                {
                    throw new Exception(MessageRes.ComError);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                printInfo = "";
            }
        }
        /// <summary>
        /// 获取打印机全部信息
        /// </summary>
        /// <param name="printInfo">打印机全部信息</param>
        /// <param name="ownerForm"></param>
        public void GetPrinterAllInfo(out string printInfo, Form ownerForm)
        {
            printInfo = "";
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return;
                }

                List<String> cmds = null;
                List<byte[]> data = null;
                byte[] sendData = Command.GetSystemAllInfor(); //发送
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }

                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                printInfo = (cmds == null || cmds.Count < 1) ? "" : cmds[0];
                if (string.IsNullOrEmpty(printInfo))
                {
                    throw new Exception(MessageRes.ComError);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                printInfo = "";
            }
        }
        /// <summary>
        /// 获取打印机日志
        /// </summary>
        /// <param name="ownerForm"></param>
        /// <returns>打印机日志</returns>
        public Byte[] GetPrinterLog(Form ownerForm)
        {
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return null;
                }

                List<String> cmds = null;
                List<byte[]> data = null;
                byte[] sendData = Command.ReadLogs(); //发送
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }

                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                if (data == null || data.Count <1 || data[0].Length == 0)
                {
                    throw new Exception(MessageRes.ComError);
                }
                return data[0];
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        /// <summary>
        /// 清除Log日志
        /// </summary>
        /// <param name="ownerForm"></param>
        public void ClearLog(Form ownerForm)
        {
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return;
                }
                byte[] sendData = Command.ClearLogs();
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, false,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads the maintenance logs via Command.ReadMaintLogs, with the same reply handling and
        /// null results as GetPrinterLog.
        /// </summary>
        public byte[] GetMaintLogs(Form ownerForm)
        {
            try
            {

                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return null;
                }
                List<String> cmds = null;
                List<byte[]> data = null;
                byte[] sendData = Command.ReadMaintLogs();
                byte[] rtnData = neoXServer.GetServer().SendData(printer, sendData, true,0);
                if (rtnData == null)
                {
                    throw new Exception(MessageRes.ComError);
                }
                Command.GetDataFromRtnData(rtnData, out cmds, out data);//返回数据
                if (data == null || data.Count < 1 || data[0].Length == 0)
                {
                    throw new Exception(MessageRes.ComError);
                }
                return data[0];
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }
        /// <summary>
        /// Sends log_bytes through Command.AddMaintLog without confirmation and without checking
        /// the reply; returns false only when the guard stops early or an exception occurs.
        /// </summary>
        public bool AddMaintLogs(Form ownerForm, Byte[] log_bytes)
        {
            try
            {
                printer = GetAPrinter(ownerForm);
                if ((printer == null || (
                    ComSetting.comType == PrinterComTypeEnum.Socket && printer.flag != 1))
                    && (ComSetting.comType != PrinterComTypeEnum.Socket || ComSetting.socketSelect != ComSetting.SocketSelectEnum.IP)
                    )
                {
                    return false;
                }
                byte[] sendData = Command.AddMaintLog(log_bytes);
                neoXServer.GetServer().SendData(printer, sendData, false, 0);
            }
            catch (Exception e)
            {
                MessageBox.Show(ownerForm, e.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// When true, CheckSendDataToPrinter returns true without any dialog; nothing in this class
        /// resets it.
        /// </summary>
        public bool isModifierKeyAlt = false;
    }
}
