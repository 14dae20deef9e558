/*
 * Shows a borderless splash window that draws a background image stretched to the window, with the
 * program's version text drawn on top. While isStart is true, clicks and keys are ignored. Once a
 * caller sets it to false, a click or Escape closes the window, and Ctrl+Shift+R opens an
 * InputCmdForm that closes the splash when it returns OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace neoXPartner
{
	public class SplashForm : System.Windows.Forms.Form
	{
		public bool isStart = true;

		private System.ComponentModel.IContainer components = null;

		public SplashForm()
		{
			InitializeComponent();
		}

		private void SplashForm_Load(object sender, EventArgs e)
		{

		}

		private void SplashForm_MouseClick(object sender, MouseEventArgs e)
		{
			if(!isStart)
			{
				this.Close();
			}
		}

		private void SplashForm_KeyDown(object sender, KeyEventArgs e)
		{
			if(!isStart)
			{
				if(e.KeyCode == Keys.Escape)
				{
					this.Close();
				}

				if(e.Control && e.Shift && e.KeyCode == Keys.R)
				{
					using InputCmdForm icf = new InputCmdForm();
					if(icf.ShowDialog() == DialogResult.OK)
					{
						this.Close();
					}
				}
			}
		}

		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			#region MyRegion
			// The last dot-separated part of verString is dropped, and then a trailing "0" part is
			// dropped as well. So x.y.0.z becomes x.y, and x.y.w.z becomes x.y.w.
			string ver = "Version : " + MainConst.verString.Substring(0, MainConst.verString.LastIndexOf("."));
			string[] sp = ver.Split('.');
			if(sp[sp.Length - 1] == "0")
			{
				ver = ver.Substring(0, ver.LastIndexOf("."));
			}

			string e = ProgramSetting.IsVerPro() ? "-Pro" : "";
			ver += e;
			Font versionFont = new Font("Arial Rounded MT", 21.75f, FontStyle.Bold);
			int pW = 370;
			int pH = 180;

			var bmp = new Bitmap(this.Width, this.Height);
			var bmpG = Graphics.FromImage(bmp);

			bmpG.DrawImage(UIImageRes.nLP_Ex,
						   new Rectangle(0, 0, UIImageRes.nLP_Ex.Width, UIImageRes.nLP_Ex.Height),
						   new Rectangle(0, 0, this.Width, this.Height), GraphicsUnit.Pixel);

			var verSize = bmpG.MeasureString(ver, versionFont);
			// Subtracting the measured width right-aligns the text so that it ends at x = 370,
			// with its top at y = 180.
			pW -= (int)verSize.Width;

			bmpG.DrawString(ver, versionFont, Brushes.Black, pW, pH);

			bmpG.Dispose();
			pevent.Graphics.DrawImage(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height),
									  new Rectangle(0, 0, this.Width, this.Height), GraphicsUnit.Pixel);

			bmp.Dispose();
			versionFont.Dispose();
			#endregion
		}

		private void SplashForm_Paint(object sender, PaintEventArgs e)
		{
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
			this.SuspendLayout();
			// 
			// SplashForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(650, 440);
			this.FormBorderStyle = FormBorderStyle.None;
			this.KeyPreview = true;
			this.Name = "SplashForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "SplashForm";
			this.Load += new EventHandler(this.SplashForm_Load);
			this.Paint += new PaintEventHandler(this.SplashForm_Paint);
			this.KeyDown += new KeyEventHandler(this.SplashForm_KeyDown);
			this.MouseClick += new MouseEventHandler(this.SplashForm_MouseClick);
			this.ResumeLayout(false);
		}
	}
}
