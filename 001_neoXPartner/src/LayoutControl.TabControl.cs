/*
 * Adds colour and event-argument types to LayoutControl and defines the tab control that hosts
 * layouts, which turns keyboard shortcuts into edits on the active item view of the current child
 * layout. On every key, ProcessCmdKey looks up the current partner data, layout, child layout and
 * layout view. It sends arrow keys to group nudges, which record undo only when a nudge succeeds,
 * and sends Ctrl shortcuts to the form's layoutEdit methods. WndProc can swallow mouse button
 * presses when the form's property check fails, and ResetUI restyles the control from a UI
 * setting.
 */
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinTabControl;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using static neoXPartner.LayoutControl;

namespace neoXPartner
{
    public partial class LayoutControl : UserControl, IUIAppColorSet
    {

        /// <summary>
        /// Five fixed RGB colours; readonly fixes only the array reference, so callers can still
        /// replace its elements.
        /// </summary>
        public static readonly Color[] customLayoutColors = new Color[] { Color.FromArgb(160,160,255), Color.FromArgb(100,170,255), Color.FromArgb(60, 200, 255), Color.FromArgb(170, 100, 255), Color.FromArgb(210, 180, 225) };

        /// <summary>
        /// Carries a layout id change as its previous and new value.
        /// </summary>
        public class ShiftLayoutEventArgs : EventArgs
        {
            public int oldId;
            public int newId;
        }
        /// <summary>
        /// Names a layout by lytId and carries the old and new value of one of its child ids.
        /// </summary>
        public class ShiftChildLayoutEventArgs : EventArgs
        {
            public int lytId;
            public int oldCidId;
            public int newCidId;
        }
    }

    public class LayoutTabControl : UltraTabControl, IUIAppColorSet
    {
        /// <summary>
        /// Time of the last accepted arrow-key nudge, shared by all four arrow cases to throttle
        /// key repeat.
        /// </summary>
        private DateTime move = DateTime.Now;
        public LayoutControl owner = null;

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool fun = false;
            if (fun) return base.ProcessCmdKey(ref msg, keyData);

            MainFormNeoX form = MainFormNeoX.GetForm();
            LayoutControl control = form.GetLayoutControl();

            EncodeTransfer et = DataCenter.GetET();

            PartnerData data = DataCenter.GetData().GetCurrentPartnerData();
            Layout lyt = data.layoutManager.GetCurrentLayout();
            ChildLayout clyt = lyt.GetCurrentChildLayout();

            // The view is found by the current layout's header id and the child layout's cid, so
            // it follows whichever layout is current when the key arrives.
            LayoutView layoutView = form.GetLayoutControl().GetLayoutView(lyt.header.id, clyt.cid);
            ItemView itemView = layoutView.GetActivedView();
            // With no active item view the key goes straight to the base handling, before any tip
            // is hidden or timer cleared.
            if (itemView == null) return base.ProcessCmdKey(ref msg, keyData);

            clyt.HideTextTip();
            itemView.SetCharCountTimerClear();
            Keys k = keyData;
            Trace.WriteLine("keys: {0}", k.ToString());
            // Shift alone is stripped so Shift+arrow nudges like a plain arrow; for example
            // keyData Left|Shift becomes Left. With Ctrl also held, ModifierKeys is not exactly
            // Shift, so Shift stays and the Ctrl+Shift zoom cases below can still match.
            if (Control.ModifierKeys == Keys.Shift)
            {
                k = (Keys)(k - Keys.Shift);
            }

            switch (k)
            {
                case Keys.Left:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        DateTime n = DateTime.Now;
                        // A nudge within 60 ms of the last accepted one is dropped: a repeat 40 ms
                        // later is ignored, one 70 ms later is applied. Abs keeps a clock set
                        // backwards from blocking moves.
                        if (Math.Abs((n - move).TotalMilliseconds) > 60)
                        {
                            move = n;
                            // The view refresh and undo snapshot happen only when the step reports
                            // a change.
                            if (clyt.SetGroupLeftStep())
                            {
                                itemView.RefreshView();
                                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                            }
                        }
                    }
                    // Arrow keys are consumed even when editing is not allowed or the press was
                    // throttled, so they never reach the base tab control.
                    return true;
                case Keys.Right:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        DateTime n = DateTime.Now;
                        if (Math.Abs((n - move).TotalMilliseconds) > 60)
                        {
                            move = n;
                            if (clyt.SetGroupRightStep())
                            {
                                itemView.RefreshView();
                                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                            }
                        }
                    }
                    return true;
                case Keys.Up:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        DateTime n = DateTime.Now;
                        if (Math.Abs((n - move).TotalMilliseconds) > 60)
                        {
                            move = n;
                            if (clyt.SetGroupUpStep())
                            {
                                itemView.RefreshView();
                                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                            }
                        }
                    }
                    return true;
                case Keys.Down:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        DateTime n = DateTime.Now;
                        if (Math.Abs((n - move).TotalMilliseconds) > 60)
                        {
                            move = n;
                            if (clyt.SetGroupDownStep())
                            {
                                itemView.RefreshView();
                                MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                            }
                        }
                    }
                    return true;
                // Select all, zoom and Delete run without the IsEnableEditAll check; cut, copy,
                // paste and send-to-back need it.
                case Keys.Control | Keys.A:
                    form.method.layoutEdit.SelectAllItems();
                    return true;
                case Keys.Control | Keys.X:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        form.method.layoutEdit.CutItems();
                    }
                    return true;
                case Keys.Control | Keys.C:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        form.method.layoutEdit.CopyItems();
                    }
                    return true;
                case Keys.Control | Keys.V:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        form.method.layoutEdit.PasteItems();
                    }
                    return true;
                case Keys.Control | Keys.Q:
                    if (data.passwordManager.IsEnableEditAll())
                    {
                        form.method.layoutEdit.SendToBack();
                    }
                    return true;
                case Keys.Control | Keys.Subtract:
                // Keypad minus with Ctrl, or main-row minus with Ctrl and Shift, both zoom out;
                // the plus pair below zooms in the same way.
                case Keys.Control | Keys.OemMinus | Keys.Shift:
                    form.method.layoutEdit.ZoomOut();
                    return true;
                case Keys.Control | Keys.Add:
                case Keys.Control | Keys.Oemplus | Keys.Shift:
                    form.method.layoutEdit.ZoomIn();
                    return true;
                case Keys.Delete:
                    form.method.layoutEdit.DeleteItems();
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }


        /// <summary>
        /// Left, right and 0x0207 button presses are checked first; when
        /// CheckLayoutOrItemProperty(true) returns false the message is dropped, so the click never
        /// reaches the tab control.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WINMessage.WM_LBUTTONDOWN
                 || m.Msg == WINMessage.WM_RBUTTONDOWN
                || m.Msg == 0x0207)
            {
                // Any exception from the check is swallowed and the message is passed on as if the
                // check had passed.
                try
                {
                    if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true))
                    {
                        return;
                    }
                }
                catch { }
            }

            base.WndProc(ref m);
        }
        /// <summary>
        /// Sets background, foreground and font name on the control and its appearance objects,
        /// then lets the setting apply its font to the control last.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.Appearance.BackColor = setting.backColor;
            this.Appearance.ForeColor = setting.foreColor;

            this.TabHeaderAreaAppearance.BackColor = setting.backColor;

            this.ActiveTabAppearance.FontData.Name = setting.realFontName;
            this.SelectedTabAppearance.FontData.Name = setting.realFontName;
            this.Appearance.FontData.Name = setting.realFontName;

            setting.SetFont(this);
        }
    }
}
