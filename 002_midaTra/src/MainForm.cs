/*
 * Runs the program as a tray icon whose context menu starts, stops and restarts the static
 * PartnerServer, opens the setting and manager dialogs, and exits. Each dialog is shown modally,
 * with its field set while it is open and reset to null after disposal. The menu's Opening handler
 * reads those fields and PartnerServer.isRunning to enable the items each time the menu pops up.
 * The form itself starts minimized, with no taskbar entry or control box.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace midaTra
{
	internal class MainForm : Form
	{
		private NotifyIcon mainNotifyIcon;
		private ContextMenuStrip notifyIconContextMenuStrip;
		private ToolStripMenuItem startToolStripMenuItem;
		private ToolStripMenuItem stopToolStripMenuItem;
		private ToolStripMenuItem restartToolStripMenuItem;
		private ToolStripMenuItem settingToolStripMenuItem;
		private ToolStripMenuItem managerToolStripMenuItem;
		private ToolStripMenuItem exitServerToolStripMenuItem;
		/// <summary>
		/// Non-null only while the manager dialog is open; together with settingForm it gates the
		/// menu items and ShowManagerForm.
		/// </summary>
		private ServerManagerForm serverManagerForm = null;
		private SettingForm settingForm = null;
		private IContainer components = null;
		
		public MainForm()
		{
			InitializeComponent();
		}

		private void MainForm_Load(object sender, EventArgs e)
		{
		}

		private void notifyIconContextMenuStrip_Opening(Object sender, CancelEventArgs e)
		{
			// Recomputed on every opening, so while either dialog is open, Manager, Setting and
			// Exit are disabled.
			managerToolStripMenuItem.Enabled = serverManagerForm == null && settingForm == null;
			settingToolStripMenuItem.Enabled = serverManagerForm == null && settingForm == null;
			exitServerToolStripMenuItem.Enabled = serverManagerForm == null && settingForm == null;
			startToolStripMenuItem.Enabled = !PartnerServer.isRunning;
			stopToolStripMenuItem.Enabled = PartnerServer.isRunning;
			restartToolStripMenuItem.Enabled = PartnerServer.isRunning;
		}
		private void stopToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PartnerServer.Stop();
		}

		private void managerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			ShowManagerForm();
		}

		private void ShowManagerForm()
		{
			// Double-clicking the tray icon bypasses the menu's enabling, so the same check is
			// repeated here.
			if(serverManagerForm != null || settingForm != null)	return;
			
			serverManagerForm = new ServerManagerForm();
			// ShowDialog blocks until the dialog closes, so the field stays set for exactly that
			// period.
			serverManagerForm.ShowDialog();
			serverManagerForm.Dispose();
			serverManagerForm = null;
		}

		private void startToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PartnerServer.Start();
		}

		private void restartToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Restart is a stop followed by a start; the menu enables it only while the server is
			// running.
			PartnerServer.Stop();
			PartnerServer.Start();
		}

		private void exitServerToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PartnerServer.Stop();
			// The tray icon goes before the form: left to its finalizer, it runs after Mono's X11 driver has shut down.
			mainNotifyIcon.Visible = false;
			mainNotifyIcon.Dispose();
			Close();
		}

		private void settingToolStripMenuItem_Click(object sender, EventArgs e)
		{
			settingForm = new SettingForm();
			settingForm.ShowDialog();
			settingForm.Dispose();
			settingForm = null;
		}

		private void mainNotifyIcon_MouseDoubleClick(Object sender, MouseEventArgs e)
		{
			ShowManagerForm();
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
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			this.mainNotifyIcon = new NotifyIcon(this.components);
			this.notifyIconContextMenuStrip = new ContextMenuStrip(this.components);
			this.startToolStripMenuItem = new ToolStripMenuItem();
			this.stopToolStripMenuItem = new ToolStripMenuItem();
			this.restartToolStripMenuItem = new ToolStripMenuItem();
			this.exitServerToolStripMenuItem = new ToolStripMenuItem();
			this.settingToolStripMenuItem = new ToolStripMenuItem();
			this.managerToolStripMenuItem = new ToolStripMenuItem();
			this.notifyIconContextMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// mainNotifyIcon
			// 
			this.mainNotifyIcon.ContextMenuStrip = this.notifyIconContextMenuStrip;
			this.mainNotifyIcon.Icon = ((Icon)(resources.GetObject("mainNotifyIcon.Icon")));
			this.mainNotifyIcon.Visible = true;
			this.mainNotifyIcon.MouseDoubleClick += new MouseEventHandler(this.mainNotifyIcon_MouseDoubleClick);
			// 
			// notifyIconContextMenuStrip
			// 
			this.notifyIconContextMenuStrip.Items.AddRange(new ToolStripItem[] {
				this.startToolStripMenuItem,
				this.stopToolStripMenuItem,
				this.restartToolStripMenuItem,
				this.settingToolStripMenuItem,
				this.managerToolStripMenuItem,
				this.exitServerToolStripMenuItem});
			this.notifyIconContextMenuStrip.Name = "notifyIconContextMenuStrip";
			this.notifyIconContextMenuStrip.Size = new Size(159, 136);
			this.notifyIconContextMenuStrip.Opening += new CancelEventHandler(this.notifyIconContextMenuStrip_Opening);
			// 
			// startToolStripMenuItem
			// 
			this.startToolStripMenuItem.Name = "startToolStripMenuItem";
			this.startToolStripMenuItem.Size = new Size(158, 22);
			this.startToolStripMenuItem.Text = "Start Server";
			this.startToolStripMenuItem.Click += new EventHandler(this.startToolStripMenuItem_Click);
			// 
			// stopToolStripMenuItem
			// 
			this.stopToolStripMenuItem.Name = "stopToolStripMenuItem";
			this.stopToolStripMenuItem.Size = new Size(158, 22);
			this.stopToolStripMenuItem.Text = "Stop Server";
			this.stopToolStripMenuItem.Click += new EventHandler(this.stopToolStripMenuItem_Click);
			// 
			// restartToolStripMenuItem
			// 
			this.restartToolStripMenuItem.Name = "restartToolStripMenuItem";
			this.restartToolStripMenuItem.Size = new Size(158, 22);
			this.restartToolStripMenuItem.Text = "Restart Server";
			this.restartToolStripMenuItem.Click += new EventHandler(this.restartToolStripMenuItem_Click);
			// 
			// exitServerToolStripMenuItem
			// 
			this.exitServerToolStripMenuItem.Name = "exitServerToolStripMenuItem";
			this.exitServerToolStripMenuItem.Size = new Size(158, 22);
			this.exitServerToolStripMenuItem.Text = "Exit";
			this.exitServerToolStripMenuItem.Click += new EventHandler(this.exitServerToolStripMenuItem_Click);
			// 
			// settingToolStripMenuItem
			// 
			this.settingToolStripMenuItem.Name = "settingToolStripMenuItem";
			this.settingToolStripMenuItem.Size = new Size(158, 22);
			this.settingToolStripMenuItem.Text = "Setting";
			this.settingToolStripMenuItem.Click += new EventHandler(this.settingToolStripMenuItem_Click);
			// 
			// managerToolStripMenuItem
			// 
			this.managerToolStripMenuItem.Name = "managerToolStripMenuItem";
			this.managerToolStripMenuItem.Size = new Size(158, 22);
			this.managerToolStripMenuItem.Text = "Manager";
			this.managerToolStripMenuItem.Click += new EventHandler(this.managerToolStripMenuItem_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new SizeF(7F, 15F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(933, 465);
			this.ControlBox = false;
			this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.Margin = new Padding(4);
			this.Name = "MainForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "neo10PartnerServer";
			this.WindowState = FormWindowState.Minimized;
			this.Load += new EventHandler(this.MainForm_Load);
			this.notifyIconContextMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
