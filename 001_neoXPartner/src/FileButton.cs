/*
 * Draws a recent-file entry as a button: an icon picked by file type, the file name, and its
 * directory in gray below it, plus a child lock button on the right. Clicking the lock button
 * flips the entry's isLocked flag and raises LockChanged. The lock icon only appears while the
 * entry is highlighted, which happens when a caller sets IsMouse or the button has focus. ResetUI
 * applies the appearance settings to both buttons, and OnPaint reads the resulting
 * MouseOverBackColor for the highlight.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public class FileButton : Button, IUIAppColorSet
    {
        const int imgWidth = 32;
        public event EventHandler LockChanged;

        public bool IsLastItem
        {
            get { return isLastItem; }
            set { isLastItem = value; }
        }

        public bool IsMouse
        {
            get { return isMouse; }
            set { isMouse = value; }
        }

        /// <summary>
        /// The entry shown here. OnPaint reads its name as a full path and reads its isLocked flag,
        /// and the lock button toggles isLocked in place.
        /// </summary>
        public RecentFileList.RecentFile file = new RecentFileList.RecentFile();
        public Color lightColor = Color.Gray;

        protected string Text = "";
        private bool isLastItem = false;
        private bool isMouse = false;
        private Button lockButton = new Button();

        public FileButton()
            : base()
        {
            // Height fits two text lines plus padding: with a measured "C" height of 16 pixels it
            // becomes 2 * 16 + 15 = 47.
            Font = new Font("ms ui gothic", Font.Size + 2);
            System.Drawing.Graphics g = System.Drawing.Graphics.FromHwnd(Handle);
            SizeF s = g.MeasureString("C", Font);
            Height = 2 * (int)s.Height + 15;

            lockButton.Width = 24;
            lockButton.Height = 24;
            Controls.Add(lockButton);
            lockButton.Click += LockButton_Click;
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Keeps the 24-pixel lock button 20 pixels from the right edge and centered
            // vertically; at a size of 300 by 47 it sits at Left 256, Top 11.
            lockButton.Left = Width - lockButton.Width - 20;
            lockButton.Top = (Height - lockButton.Height) / 2;
        }

        private void LockButton_Click(object sender, EventArgs e)
        {
            // The flag changes before LockChanged fires, so handlers see the new state.
            file.isLocked = !file.isLocked;
            if (LockChanged != null)
            {
                LockChanged(this, EventArgs.Empty);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);
                System.Drawing.Graphics g = e.Graphics;

                // lightColor is overwritten on every paint, so a value assigned from outside lasts
                // only until the next repaint.
                lightColor = this.FlatAppearance.MouseOverBackColor;

                // IsMouse is not tracked by this class; callers set it and then repaint.
                if (isMouse == true || this.Focused == true)
                {
                    SolidBrush _br = new SolidBrush(lightColor);
                    g.FillRectangle(_br, new RectangleF(0, 0, Width, Height));
                    _br.Dispose();

                    lockButton.FlatAppearance.BorderColor = this.FlatAppearance.MouseOverBackColor;
                    lockButton.BackColor = FlatAppearance.MouseOverBackColor;
                    lockButton.Image = file.isLocked ? UIImageRes.ui_unlock_file : UIImageRes.ui_lock_file;
                }
                else
                {
                    lockButton.FlatAppearance.BorderColor = this.FlatAppearance.BorderColor;
                    lockButton.BackColor = BackColor;
                    lockButton.Image = null;
                }

                string fileName;
                string filePath;

                // FileInfo splits the stored path into a name and a directory; an invalid path
                // throws, and the empty catch below ends painting at that point.
                System.IO.FileInfo info = new System.IO.FileInfo(file.name);
                fileName = info.Name;
                filePath = info.Directory.FullName;

                Image img = null;
                if (FileSetting.IsNeo7StdFile(file.name))
                {
                    img = UIImageRes.neo7_File;
                }

                // This is checked after the neo7 test, so a name matching both tests gets LP_file.
                if (FileSetting.IsNeoXFile(file.name) == true)
                {
                    img = UIImageRes.LP_file;
                }

                int start_X = 5 + 1;
                // The icon is drawn at x 6 and centered vertically; with no icon nothing is drawn
                // there, and the text keeps its place.
                int start_Y = img != null ? (Height - img.Height) / 2 : 0;
                if (img != null)
                {
                    g.DrawImage(img, start_X, start_Y);
                }

                SizeF s = g.MeasureString("C", Font);
                SolidBrush _brush = new SolidBrush(this.ForeColor);
                // The name line starts at x 35 and y 3. The path line starts at x 55, one text
                // height plus 3 pixels lower, e.g. y 22 for a 16-pixel height.
                g.DrawString("  " + fileName, Font, _brush, 35, 3);
                _brush.Dispose();
                g.DrawString("  " + filePath, Font, Brushes.Gray, new Point(55, 3 + (int)s.Height + 3));
            }
            catch (Exception)
            {
            }
        }
        public void InitHint()
        {

        }

        protected override void WndProc(ref Message m)
        {
            const int WM_LBUTTONDOWN = 0x201;
            // A left press raises Click at once and is not passed to the base Button, so Click
            // comes from the press rather than from a press and release.
            if (m.Msg == WM_LBUTTONDOWN)
            {
                OnClick(new EventArgs());
                return;
            }
            base.WndProc(ref m);
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetToolsButtonAppearance(this);
            setting.SetToolsButtonAppearance(lockButton);
            // Overrides the shared hover color for the lock button only.
            lockButton.FlatAppearance.MouseOverBackColor = setting.buttonMouseDownColor;
            setting.SetFont(this);
        }
    }

}
