/*
 * Shows recent files as a vertical stack of flat buttons inside a scrolling panel, split into a
 * pinned group and a recent group by section labels. SetFileList reuses, adds or disposes buttons
 * so the button pool matches the list one to one, then places them below a header whose height the
 * constructor fixes. Hovering or focusing a button marks it as the hovered one. Clicking raises
 * OpenRecentFile with the file's name. Toggling a pin writes the change through RecentFileList and
 * RecentFileListSetting and rebuilds the list. ResetUI recolors the control, its panel and every
 * button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace neoXPartner
{
    public class RecentFileListUI:UserControl,IUIAppColorSet
    {
        #region 定数や変数

        /// <summary>
        /// 開かれた時に呼び出される
        /// </summary>
        public event EventHandler<RecentFileEventArgs> OpenRecentFile;

        /// <summary>
        /// Horizontal rule under the header; it stays null in new-file mode, which is why OnResize
        /// checks it.
        /// </summary>
        Panel horGX = null;
        Panel mainP = null;

        /// <summary>
        /// Holds the caller's list after SetFileList has reversed it; entry i belongs to
        /// filesBNF[i].
        /// </summary>
        List<RecentFileList.RecentFile> files = null;

        /// <summary>
        /// Button pool reused across SetFileList calls; after each call its count equals
        /// files.Count.
        /// </summary>
        private List<FileButton> filesBNF = new List<FileButton>();
        /// <summary>
        /// Vertical offset where the list starts: 64 with the header (rule top 55 + height 4 + 5),
        /// 0 in new-file mode.
        /// </summary>
        private int headHeight = 0;
        private bool isNewFile = false;
        ToolTip tt = new ToolTip();

        /// <summary>
        /// One label per group, removed and re-added on every layout, so each label shows at most
        /// once.
        /// </summary>
        Label lfix = new Label();
        Label lrec = new Label();
        #endregion

        #region プロパティ
        public bool IsNewFile {
            get => isNewFile;
            set => isNewFile = value;
        }

        #endregion
        #region メソッド

        public RecentFileListUI(bool isNewFile=false)
        {
            Panel p = new Panel();
            p.AutoScroll = true;
            p.Dock = DockStyle.Fill;
            mainP = p;
            this.Controls.Add(p);

            this.isNewFile = isNewFile;
            if (!IsNewFile)
            {
                Label t = new Label();
                t.Text = "開く";
                t.Top = 20;
                t.Left = 5;
                t.AutoSize = false;
                t.Width = 200;
                p.Controls.Add(t);
                Panel horG = new Panel();
                horG.Height = 4;
                horG.Left = 5;
                horG.Top = 55;
                horG.BorderStyle = BorderStyle.Fixed3D;
                p.Controls.Add(horG);
                headHeight = horG.Top + horG.Height + 5;
                horGX = horG;
            }
            else
            {
                headHeight = 0;
                p.BackColor = Color.White;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            //すべてのボタンサイズを調整する
            //ボタンは自動で縮んでいくようにプログラミングする
            filesBNF.ForEach(b => b.Width = this.Width - 30);
            //横線の伸縮
            if (horGX != null)
            {
                horGX.Width = this.Width - 28;
            }
            // In new-file mode with at most 14 buttons the width set above is overridden by a
            // wider one: a 300 pixel control gives buttons of 290 instead of 270.
            if (IsNewFile)
            {
                if (filesBNF.Count <= 14)
                {
                    filesBNF.ForEach(b => b.Width = this.Width - 10);
                }
            }
            base.OnResize(e);
        }
        /// <summary>
        /// ファイルリストを指定する
        /// </summary>
        /// <param name="list"></param>
        public void SetFileList(List<RecentFileList.RecentFile> list)
        {
            // Reverse works in place, so the caller's list is reordered too, and its last entry is
            // shown first.
            list.Reverse();
            files = list;
            // Extra buttons are removed from the end and disposed; missing ones are created with
            // their handlers attached and styled from the current global setting.
            if (filesBNF.Count > files.Count)
            {
                int fbnf = filesBNF.Count - files.Count;
                for(int i = filesBNF.Count - 1; i >= files.Count; i--)
                {
                    var b = filesBNF[i];
                    mainP.Controls.Remove(b);
                    filesBNF.RemoveAt(i);
                    b.Dispose();
                }
            }
            else
            {
                int fl = files.Count - filesBNF.Count;
                for (int i = 0; i < fl; i++)
                {
                    FileButton b = new FileButton();
                    b.Text = "";
                    b.TextAlign = ContentAlignment.TopLeft;
                    b.FlatStyle = FlatStyle.Flat;
                    b.FlatAppearance.BorderSize = 0;
                    b.Click += this.B_Click;
                    b.MouseMove += this.B_MouseMove;
                    b.GotFocus += this.B_GotFocus;
                    b.Left = 5;
                    b.Width = this.Width - 35;
                    b.LockChanged += this.B_LockChanged;
                    mainP.Controls.Add(b);
                    filesBNF.Add(b);
                    b.ResetUI(UIAPPSettingManager.Setting);
                }
            }
            // Scroll is reset to the top first, because a child's Top in a scrolled panel is
            // measured from the visible area.
            mainP.VerticalScroll.Value = 0;
            mainP.Controls.Remove(lfix);
            mainP.Controls.Remove(lrec);
            int height = headHeight;
            // Lock state of the previous button; it is null before the first, so a label always
            // goes above the first button.
            bool? lh = null;
            for (int i = 0; i < files.Count; i++)
            {
                var b = filesBNF[i];
                b.file = files[i].Copy();
                string text = "";
                // A label is placed whenever the lock state differs from the previous button, and
                // each label pushes later buttons down by its height plus 20. Example with header
                // 64, button height h, label height L and a pinned first file: the label sits at
                // 79 and button 0 at 84 + L.
                if (lh != b.file.isLocked)
                {
                    if (b.file.isLocked)
                    {
                        text = "ピン留め";
                        var l = lfix;
                        l.Text = text;
                        l.Top = i * b.Height + height + 15;
                        l.Left = 5;
                        l.AutoSize = false;
                        l.Width = 200;
                        mainP.Controls.Add(l);
                        height += l.Height + 20;
                        lh = true;
                    }
                    else
                    {
                        text = "最近使用";
                        var l = lrec;
                        l.Text = text;
                        l.Top = i * b.Height + height + 15;
                        l.Left = 5;
                        l.AutoSize = false;
                        l.Width = 200;
                        mainP.Controls.Add(l);
                        height += l.Height + 20;
                        lh = false;
                    }
                }
                b.Text = "";
                b.Top = i * b.Height + height;
                b.InitHint();
                // Only the final button gets IsLastItem set here.
                if(i == files.Count - 1)
                {
                    b.IsLastItem = true;
                }
                // In new-file mode only even rows get a white background; odd rows are left as
                // they are.
                if (isNewFile)
                {
                    if (i % 2 == 0)
                    {
                        b.BackColor = Color.White;
                    }
                    else
                    {

                    }
                }
                tt.SetToolTip(b, b.file.name);
            }
        }

        private void B_LockChanged(object sender, EventArgs e)
        {
            var fb = sender as FileButton;
            if (fb == null) return;
            // The pin state is stored first, then the list is reloaded and rebuilt, and the
            // setting is written last.
            RecentFileList.SetLockFile(fb.file.name, fb.file.isLocked);
            this.SetFileList(RecentFileList.GetFiles());
            // The panel of the buttons: under Mono, Refresh repaints a control's children but not theirs.
            mainP.Refresh();
            RecentFileListSetting.Write();
        }

        private void B_GotFocus(object sender, EventArgs e)
        {
            // Focus moves to the panel, so a button does not keep the focus it just got.
            mainP.Focus();
            var fbn = sender as FileButton;
            if(fbn != null){
                //すべてのボタンからマウスアウトを呼び出す
                filesBNF.ForEach(b => {
                    bool isMouse = b.IsMouse;
                    b.IsMouse = false;
                    // Only buttons that were hovered and belong to another file are repainted;
                    // buttons are told apart by file name.
                    if (isMouse && b.file.name != fbn.file.name)
                    {
                        b.Refresh();
                    }
                });
                fbn.IsMouse = true;
            }
        }

        private void B_MouseMove(object sender, MouseEventArgs e)
        {
            // Same hover handling as B_GotFocus, run on each mouse move over a button.
            mainP.Focus();
            var fbn = sender as FileButton;
            if (fbn != null)
            {
                //すべてのボタンからマウスアウトを呼び出す
                filesBNF.ForEach(b => {
                    bool isMouse = b.IsMouse;
                    b.IsMouse = false;
                    if (isMouse && b.file.name != fbn.file.name)
                    {
                        b.Refresh();
                    }
                });
                fbn.IsMouse = true;
            }
        }

        private void B_Click(object sender, EventArgs e)
        {
            var fb = sender as FileButton;
            if(fb != null)
            {
                // The event is raised only when something has subscribed, and it carries just the
                // file name.
                if(OpenRecentFile != null)
                {
                    RecentFileEventArgs args = new RecentFileEventArgs();
                    args.FileName = fb.file.name;
                    OpenRecentFile(this, args);
                }
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            mainP.BackColor = setting.backColor;
            mainP.ForeColor = setting.foreColor;
            // Buttons created later by SetFileList take their colors from
            // UIAPPSettingManager.Setting, not from this argument.
            filesBNF.ForEach(b => {
                b.ResetUI(setting);
            });
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "RecentFileListUI";
            this.Size = new Size(800, 800);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
