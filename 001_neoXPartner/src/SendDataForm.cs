/*
 * Shows a borderless marquee progress bar while the SendData event runs. On Shown, a worker thread
 * waits one second, raises SendData, then closes the form.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;

namespace neoXPartner {
	/// <summary>
	/// データ送信時のインタフェースクラス。
	/// </summary>
	class SendDataForm : CommonDialog {
		public event EventHandler SendData;
		private System.Windows.Forms.ProgressBar progressBar1;
		private System.ComponentModel.IContainer components = null;
		
		public SendDataForm() {
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		void SendDataForm_Load(object sender, EventArgs e)
		{
		}
		
		void SendDataForm_Shown(object sender, EventArgs e)
		{
			Thread th = new Thread(this.SendDataThread);
			th.Start();
		}
		void SendDataThread(){
			Thread.Sleep(1000);
			//送信
			if ( this.SendData != null ) {
				// Handlers run on the worker thread, not the UI thread, so any UI access in them
				// needs marshalling.
				this.SendData(this,new EventArgs());
			}
			// Close must run on the UI thread, so it is passed through Invoke.
			this.Invoke(new MethodInvoker(this.Close));
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent() {
			this.progressBar1 = new System.Windows.Forms.ProgressBar();
			this.SuspendLayout();
			// 
			// progressBar1
			// 
			this.progressBar1.Location = new System.Drawing.Point(12, 12);
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new System.Drawing.Size(292, 23);
			this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progressBar1.TabIndex = 0;
			// 
			// SendDataForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(316, 47);
			this.Controls.Add(this.progressBar1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "SendDataForm";
			this.Text = "SendDataForm";
			this.Load += new System.EventHandler(this.SendDataForm_Load);
			this.Shown += new System.EventHandler(this.SendDataForm_Shown);
			this.ResumeLayout(false);

		}
	}
}
