/*
 * Shows a borderless marquee progress bar while data is sent to printer through server on a worker
 * thread started once the form is shown. Callers set server, printer and data before showing it;
 * afterwards err is empty on success or holds one fixed message. The worker closes the form
 * through Invoke, so Close runs on the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace midaTra
{
	internal class SendDataForm : CommonDialog
	{
		private const string errStr = "Send data error.";
		
		private ProgressBar progressBar1;
		public partnerServer server = null;
		public neoXPrinter printer = null;
		public byte[] data = null;
		public string err = "";
		private IContainer components = null;
		
		public SendDataForm()
		{
			InitializeComponent();
		}

		private void SendDataForm_Load(object sender, EventArgs e)
		{

		}

		private void SendDataForm_Shown(object sender, EventArgs e)
		{
			System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(SendData));
			t.Start();
		}

		private void SendData()
		{
			if(server == null || printer == null || data == null)
			{
				err = errStr;
				Invoke(new MethodInvoker(Close));
				return;
			}
			
			string sendErr;
			server.SendCmd(printer, data, false, out sendErr, 0);
			// Any non-empty sendErr collapses into the generic message, and its detail is not
			// kept.
			if(sendErr != "")
			{
				err = errStr;
			}
			
			Invoke(new MethodInvoker(Close));
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.progressBar1 = new ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new Point(12, 12);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new Size(292, 23);
			this.progressBar1.Style = ProgressBarStyle.Marquee;
			this.progressBar1.TabIndex = 0;
			// 
			// SendDataForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(316, 47);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = FormBorderStyle.None;
			this.Name = "SendDataForm";
			this.Text = "SendDataForm";
			this.Load += new EventHandler(this.SendDataForm_Load);
			this.Shown += new EventHandler(this.SendDataForm_Shown);
			this.ResumeLayout(false);
		}
	}
}
