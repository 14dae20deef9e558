/*
 * Shows a resizable window with a grid of printers. On load and on each Refresh click it asks
 * ComPartnerData for socket and USB printers and passes them to the grid. It asks only while
 * PartnerServer reports that it is running, and only for the kinds enabled there. The grid's
 * columns are set up once on load, before the first fill, and their widths are reset whenever the
 * grid resizes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace midaTra
{
	/// <summary>
	/// Manager window of the tray menu: lists the printers the running server finds (USB and socket).
	/// </summary>
	internal class ServerManagerForm : Form
	{
		private neoXPrinterDataGridView printersDataGridView;
		private Button refreshButton;
		private Button closeButton;

		public ServerManagerForm()
		{
			InitializeComponent();
		}

		private void ServerManagerForm_Load(object sender, EventArgs e)
		{
			printersDataGridView.InitColumn();
			printersDataGridView.ResetColumnWidth();
			RefreshPrinters();
		}

		private void RefreshPrinters()
		{
			List<neoXPrinter> printers = new List<neoXPrinter>();
			if (PartnerServer.isRunning)
			{
				if (PartnerServer.useSocketPrinter) printers.AddRange(ComPartnerData.GetSocketPrinters());
				if (PartnerServer.useUsbPrinter) printers.AddRange(ComPartnerData.GetUSBPrinters());
			}
			// When the server is not running, or neither kind is enabled, the list stays empty and
			// is still handed to the grid.
			printersDataGridView.SetPrinters(printers);
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			RefreshPrinters();
		}

		private void printersDataGridView_Resize(object sender, EventArgs e)
		{
			printersDataGridView.ResetColumnWidth();
		}

		private void InitializeComponent()
		{
			this.printersDataGridView = new neoXPrinterDataGridView();
			this.refreshButton = new Button();
			this.closeButton = new Button();
			this.SuspendLayout();
			this.printersDataGridView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.printersDataGridView.Location = new Point(12, 12);
			this.printersDataGridView.Size = new Size(560, 300);
			this.printersDataGridView.Resize += new EventHandler(this.printersDataGridView_Resize);
			this.refreshButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.refreshButton.Location = new Point(396, 326);
			this.refreshButton.Size = new Size(85, 25);
			this.refreshButton.Text = "Refresh";
			this.refreshButton.Click += new EventHandler(this.refreshButton_Click);
			this.closeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.closeButton.DialogResult = DialogResult.Cancel;
			this.closeButton.Location = new Point(487, 326);
			this.closeButton.Size = new Size(85, 25);
			this.closeButton.Text = "Close";
			this.CancelButton = this.closeButton;
			this.ClientSize = new Size(584, 361);
			this.Controls.Add(this.printersDataGridView);
			this.Controls.Add(this.refreshButton);
			this.Controls.Add(this.closeButton);
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "neo10PartnerServer Manager";
			this.Load += new EventHandler(this.ServerManagerForm_Load);
			this.ResumeLayout(false);
		}
	}
}
