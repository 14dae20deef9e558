/*
 * Reads screen measurements from GDI, SystemInformation and the Screen class, and reports some of
 * them through PartnerTrace. It checks whether a form rectangle sits acceptably on any monitor's
 * working area. SetFormScroll shrinks a form that is larger than its screen's working area. It can
 * first move all the form's controls into a full-size panel inside an auto-scrolling panel, so the
 * content stays reachable by scrolling.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace neoXPartner
{
    public class ScreenInfo
    {

        /// <summary>
        /// Native GDI call used to query device capabilities by index.
        /// </summary>
        [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps", SetLastError = true)]
        static private extern int GetDeviceCaps(IntPtr hdc, int nIndex);

        public static Size GetScreenDeviceSize()
        {
            Size s;
            s = new Size();
            // A Graphics for the zero window handle, whose device context is taken and then
            // released in finally, even if a query throws.
            using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
            {
                IntPtr hdc = graphics.GetHdc();
                try
                {
                    // Width comes from index 118 and height from index 117.
                    s.Width = GetDeviceCaps(hdc, 118);
                    s.Height = GetDeviceCaps(hdc, 117);
                }
                finally
                {
                    graphics.ReleaseHdc(hdc);
                }
            }

            return s;
        }

        public static Size GetMonitorSize()
        {
            // Uses only the primary monitor, whichever screen the caller is on.
            int height = SystemInformation.PrimaryMonitorSize.Height;
            int width = SystemInformation.PrimaryMonitorSize.Width;
            PartnerTrace.PrintMessageLine(string.Format("Get Monitor Size: \r\n\tWidth: {0}; Height: {1}", width, height));

            return new Size(width, height);
        }

        public static Size GetWorkAreaSize(Control c)
        {
            // The working area of the screen holding the control, which excludes the taskbar.
            Rectangle rect = Screen.GetWorkingArea(c);
            int width = rect.Width;
            int height = rect.Height;
            PartnerTrace.PrintMessageLine(string.Format("Get WorkArea Size: \r\n\tWidth: {0}; Height: {1}", width, height), TraceType.MainForm);

            return new Size(width, height);
        }

        /// <summary>
        /// Builds one multi-line report with the screen count and, for each screen, its device
        /// name, primary flag, bounds and working area. The report is traced once at the end.
        /// </summary>
        public static void GetMonitorInfo()
        {
            int screenCount = Screen.AllScreens.Length;
            string msg = string.Format("检测到的显示器数量: {0}\r\n", screenCount);

            for (int i = 0; i < screenCount; i++)
            {
                Screen screen = Screen.AllScreens[i];
                Rectangle bounds = screen.Bounds;
                Rectangle workingArea = screen.WorkingArea;

                msg += string.Format($"显示器 #{i} 信息:\r\n");
                msg += string.Format("设备名称: " + screen.DeviceName + "\r\n");
                msg += string.Format("是否为主显示器: {0}\r\n", screen.Primary);
                msg += string.Format($"边界(包括任务栏): X={bounds.X}, Y={bounds.Y}, 宽度={bounds.Width}, 高度={bounds.Height}\r\n");
                msg += string.Format(
                    $"工作区(不包括任务栏): X={workingArea.X}, Y={workingArea.Y}, 宽度={workingArea.Width}, 高度={workingArea.Height}\r\n");
            }

            PartnerTrace.PrintMessageLine(msg);
        }

        /// <summary>
        /// True if any screen passes. The top-left corner must lie inside the working area, and at
        /// most half the width and half the height may extend past its right and bottom edges. For
        /// example, with a working area at X 0 and width 1920, x 1500 and width 800 give 2300,
        /// which is within 1920 plus 400, so true. x 1600 gives 2400, so false.
        /// </summary>
        public static bool IsOKFormSize(int x, int y, int width, int height)
        {
            int screenCount = Screen.AllScreens.Length;
            for (int i = 0; i < screenCount; i++)
            {
                Screen screen = Screen.AllScreens[i];
                Rectangle bounds = screen.Bounds;
                Rectangle workingArea = screen.WorkingArea;

                if (x >= workingArea.X &&
                    x <= workingArea.X + workingArea.Width &&
                    y >= workingArea.Y &&
                    y <= workingArea.Y + workingArea.Height &&
                    x + width <= workingArea.X + workingArea.Width + width / 2 &&
                    y + height <= workingArea.Y + workingArea.Height + height / 2)
                {
                    return true;
                }
            }


            return false;
        }

        /// <summary>
        /// Does nothing when the form fits its working area. With reLoadControl false, it only
        /// clamps oversized sides and moves those sides to 0.
        /// </summary>
        public static void SetFormScroll(Form frm, bool reLoadControl = true)
        {
            Size workSize = GetWorkAreaSize(frm);
            int width = workSize.Width;
            int height = workSize.Height;

            if (frm.Width > width || frm.Height > height)
            {
                if (!reLoadControl)
                {
                    if (frm.Width > width)
                    {
                        frm.Width = width;
                        frm.Left = 0;
                    }

                    if (frm.Height > height)
                    {
                        frm.Height = height;
                        frm.Top = 0;
                    }
                }
                else
                {

                    // The content panel keeps the form's original size and background, so the
                    // scroll range covers the whole old layout.
                    Panel content = new Panel();
                    content.BackgroundImage = frm.BackgroundImage;
                    content.BackgroundImageLayout = ImageLayout.Stretch;
                    content.Width = frm.Width;
                    content.Height = frm.Height;
                    content.Dock = DockStyle.None;
                    content.Left = 0;
                    content.Top = 0;

                    // Adding a control to the panel removes it from the form's collection, so the
                    // loop walks backward to keep the indexes valid.
                    for (int i = frm.Controls.Count - 1; i >= 0; i--)
                    {
                        var c = frm.Controls[i];
                        content.Controls.Add(c);
                    }

                    Panel scrollPanel = new Panel();
                    scrollPanel.Dock = DockStyle.Fill;
                    scrollPanel.Controls.Add(content);
                    // The scroll panel is added only after the move, so it does not become a child
                    // of the content panel itself.
                    frm.Controls.Add(scrollPanel);
                    scrollPanel.BringToFront();
                    scrollPanel.AutoScroll = true;

                    // The form is shrunk only after its controls live in the scrolled panel.
                    if (frm.Width > width)
                    {
                        frm.Width = width;
                        frm.Left = 0;
                    }

                    if (frm.Height > height)
                    {
                        frm.Height = height;
                        frm.Top = 0;
                    }

                    // Starts the view scrolled to the top-left corner.
                    scrollPanel.AutoScrollPosition = new Point(0, 0);
                }
            }
        }
    }
}
