/*
 * Emulates a Win32 PostMessage without user32: the control is found from its handle, the message
 * is queued on its UI thread, and then it is handed to the control's protected WndProc by
 * reflection.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// ウィンドウメッセージ番号
    /// </summary>
    public static class WINMessage
    {
        public const int WM_LBUTTONDOWN = 0x0201;
        public const int WM_RBUTTONDOWN = 0x0204;
    }

    /// <summary>
    /// Windows API の代わり
    /// 
    /// PostMessage は user32 を使わず、メッセージを対象コントロールのメッセージループに積み
    /// （BeginInvoke）、順番が来たらそのコントロールの WndProc に渡す。Mono の WinForms でも同じに動く。
    /// </summary>
    public static class WinAPI
    {
        /// <summary>
        /// Looked up once, because WndProc is protected and cannot be called directly.
        /// </summary>
        private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        public static bool PostMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            Control c = Control.FromHandle(hWnd);
            if (c == null || c.IsDisposed) return false;
            c.BeginInvoke(new Action(() =>
            {
                // The control can be disposed after the message is queued and before it runs, so
                // this is checked again.
                if (c.IsDisposed) return;
                object[] args = new object[] { Message.Create(hWnd, msg, (IntPtr)wParam, (IntPtr)lParam) };
                wndProc.Invoke(c, args);
            }));
            return true;
        }
    }
}
