using System;
using System.Drawing;
using System.Windows.Forms;
// Infragistics4.Win.UltraWinTabControl v25.1
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;

// 分析和编码设置

namespace neoXPartner
{
    /// <summary>
    /// 主窗口内部定义
    /// </summary>
    public class MainFormNoeXBase : System.Windows.Forms.Form
    {
        const int Fenvolin_HTLEFT = 10;
        const int Fenvolin_HTRIGHT = 11;
        const int Fenvolin_HTTOP = 12;
        const int Fenvolin_HTTOPLEFT = 13;
        const int Fenvolin_HTTOPRIGHT = 14;
        const int Fenvolin_HTBOTTOM = 15;
        const int Fenvolin_HTBOTTOMLEFT = 16;
        const int Fenvolin_HTBOTTOMRIGHT = 17;


        public const int topMargin = 5, bottomMargin = 5, leftMargin = 5, rightMargin = 5;
        const int sub = 5; //容差

        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0084:
                    base.WndProc(ref m);

                    if (this.WindowState == FormWindowState.Normal) // 窗口是还原状态的时候
                    {
                        // 这里必须注意 LParam 的类型 ，点击窗体的X坐标 = (short)(long)m.LParam;
                        //Y坐标 = (short)((long)m.LParam >> 16);
                        Point vPoint = new Point(unchecked((short)(long)m.LParam), unchecked((short)((long)m.LParam >> 16)));
                        vPoint = PointToClient(vPoint);


                        if (vPoint.X <= sub)
                        {
                            if (vPoint.Y <= sub)
                                m.Result = (IntPtr)Fenvolin_HTTOPLEFT;
                            else if (vPoint.Y >= ClientSize.Height - sub)
                                m.Result = (IntPtr)Fenvolin_HTBOTTOMLEFT;
                            else
                                m.Result = (IntPtr)Fenvolin_HTLEFT;
                        }
                        else if (vPoint.X >= ClientSize.Width - sub)
                        {
                            if (vPoint.Y <= sub)
                                m.Result = (IntPtr)Fenvolin_HTTOPRIGHT;
                            else if (vPoint.Y >= ClientSize.Height - sub)
                                m.Result = (IntPtr)Fenvolin_HTBOTTOMRIGHT;
                            else
                                m.Result = (IntPtr)Fenvolin_HTRIGHT;
                        }
                        else if (vPoint.Y <= sub)
                        {
                            m.Result = (IntPtr)Fenvolin_HTTOP;
                        }
                        else if (vPoint.Y >= ClientSize.Height - sub)
                        {
                            m.Result = (IntPtr)Fenvolin_HTBOTTOM;
                        }
                    }
                    return;
                case 0x0201://鼠标左键按下的消息 
                    if (this.WindowState == FormWindowState.Normal) // 窗口是还原状态的时候
                    {
                        m.Msg = 0x00A1;//更改消息为非客户区按下鼠标 
                        m.LParam = IntPtr.Zero;//默认值 
                        m.WParam = new IntPtr(2);//鼠标放在标题栏内 
                    }
                    base.WndProc(ref m);//此语句不能少
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }



        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            SolidBrush b = new SolidBrush(UIAPPSettingManager.Setting.titleColor);
            g.FillRectangle(b, 0, 0, this.Width, 46);
            b.Dispose();
            base.OnPaint(e);
        }

        /// <summary>
        /// 快捷键生效
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool runKey = false;
            if (runKey)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            Keys key = keyData;
            LayoutControl LC = MainFormNeoX.GetForm().GetLayoutControl();
            if (LC != null)
            {
                switch (key)
                {
                    case Keys.Escape: //esc
                        if (LC.HideAllSelectLayout())
                        {
                            return true;
                        }
                        break;
                    case Keys.Z | Keys.Control:
                        break;
                    case Keys.Y | Keys.Control:
                        break;
                    case Keys.S | Keys.Control:
                        //保存文件
                        MainFormNeoX.GetForm().method.fileEdit.SaveFile();
                        // handled: no char of the key follows for the grid's Save As flag to swallow
                        PartnerUltraGrid.isSaveAsFile = false;
                        return true;
                    case Keys.S | Keys.Shift | Keys.Control:
                        //另存为文件
                        MainFormNeoX.GetForm().method.fileEdit.SaveFileAsNewFile("");
                        PartnerUltraGrid.isSaveAsFile = false;
                        return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

    }
}
