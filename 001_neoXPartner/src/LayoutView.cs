/*
 * Hosts a label editing view and an optional preview of the same layout, docked at the bottom or
 * on the right with a splitter between them. On load it subscribes to the label view's mouse
 * events and re-raises each one with this control as the sender. It shows the preview when the
 * owning child layout's preview option says to. That option holds the preview's orientation, size
 * and visibility: ResetLayoutPreview writes all three, and the preview's Resize handler records
 * sizes the user drags to. A guard flag stops the resize handler from recording sizes that
 * ResetLayoutPreview sets itself.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public class LayoutView : System.Windows.Forms.UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Each of these five mouse events is re-raised from the label view event of the same name,
        /// with the same args.
        /// </summary>
        public event EventHandler<LayoutViewMouseDownEventArgs> LayoutViewMouseDown;
        public event EventHandler<LayoutViewMouseClickEventArgs> LayoutViewMouseClick;
        public event EventHandler<LayoutViewMouseDoubleClickEventArgs> LayoutViewMouseDoubleClick;
        public event EventHandler<LayoutViewMouseUpEventArgs> LayoutViewMouseUp;
        public event EventHandler<LayoutViewMouseMoveEventArgs> LayoutViewMouseMove;
        /// <summary>
        /// Raised by CheckLayoutOrItemProperty; handlers give their verdict through the args'
        /// isRetOK.
        /// </summary>
        public event EventHandler<LayoutOrItemPropertyCheckEventArgs> LayoutOrItemPropertyCheck;
        /// <summary>
        /// Always a child of this control; when the preview is hidden it is the only child.
        /// </summary>
        public LayoutLabelView labelView = new LayoutLabelView();
        /// <summary>
        /// 레이프리뷰 창
        /// </summary>
        public LayoutPreviewEx layoutPrevew = new LayoutPreviewEx();
        /// <summary>
        /// Docked on the same side as the preview. Dragging it resizes the preview, which runs
        /// LayoutPrevew_Resize.
        /// </summary>
        public System.Windows.Forms.Splitter splitter = new Splitter();
        public LayoutControl owner = null;
        /// <summary>
        /// Must be set before Load, which reads its pviewOp without a null check and hands it to
        /// the label view.
        /// </summary>
        public ChildLayout ownerChildLayout = null;
        /// <summary>
        /// Passed on to the label view when Load runs, so it must be assigned before then.
        /// </summary>
        public EncodeTransfer et = null;
        /// <summary>
        /// 자동으로 프리뷰 설정을 바꾸는 경우
        /// </summary>
        bool isAutoResetPreviewOp = false;
        private System.ComponentModel.IContainer components = null;
        public LayoutView()
        {
            // ResizeRedraw repaints the whole control on every size change, and double buffering
            // keeps those repaints from flickering.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }
        /// <summary>
        /// Each -= before its matching += keeps a handler from being attached twice if Load runs
        /// again.
        /// </summary>
        private void LayoutView_Load(object sender, EventArgs e)
        {
            labelView.Dock = DockStyle.Fill;
            labelView.BorderStyle = BorderStyle.FixedSingle;
            labelView.ownerChildLayout = ownerChildLayout;
            labelView.LayoutViewMouseDown -= new EventHandler<LayoutViewMouseDownEventArgs>(LabelView_LayoutViewMouseDown);
            labelView.LayoutViewMouseUp -= new EventHandler<LayoutViewMouseUpEventArgs>(LabelView_LayoutViewMouseUp);
            labelView.LayoutViewMouseMove -= new EventHandler<LayoutViewMouseMoveEventArgs>(LabelView_LayoutViewMouseMove);
            labelView.LayoutViewMouseDoubleClick -= new EventHandler<LayoutViewMouseDoubleClickEventArgs>(LabelView_LayoutViewMouseDoubleClick);
            labelView.LayoutViewMouseClick -= new EventHandler<LayoutViewMouseClickEventArgs>(LabelView_LayoutViewMouseClick);
            labelView.LayoutViewMouseDown += new EventHandler<LayoutViewMouseDownEventArgs>(LabelView_LayoutViewMouseDown);
            labelView.LayoutViewMouseUp += new EventHandler<LayoutViewMouseUpEventArgs>(LabelView_LayoutViewMouseUp);
            labelView.LayoutViewMouseMove += new EventHandler<LayoutViewMouseMoveEventArgs>(LabelView_LayoutViewMouseMove);
            labelView.LayoutViewMouseDoubleClick += new EventHandler<LayoutViewMouseDoubleClickEventArgs>(LabelView_LayoutViewMouseDoubleClick);
            labelView.LayoutViewMouseClick += new EventHandler<LayoutViewMouseClickEventArgs>(LabelView_LayoutViewMouseClick);
            labelView.owner = this;
            labelView.et = et;
            layoutPrevew.owner = this;
            layoutPrevew.Resize -= new EventHandler(LayoutPrevew_Resize);
            layoutPrevew.Resize += new EventHandler(LayoutPrevew_Resize);
            // Lets the splitter shrink the preview down to zero pixels.
            splitter.MinSize = 0;
            // Showing the preview adds all three controls; otherwise only the label view is added.
            if (ownerChildLayout.pviewOp.isShow)
            {
                ResetLayoutPreview(true);
            }
            else
            {
                this.Controls.AddRange(new System.Windows.Forms.Control[] { labelView });
            }
            // Colors and font also go to the preview, even while it is not shown.
            ResetUI(UIAPPSettingManager.Setting);
        }
        void LayoutPrevew_Resize(object sender, EventArgs e)
        {
            if (ownerChildLayout == null) return;
            // Skips sizes that ResetLayoutPreview sets while it docks the preview.
            if (isAutoResetPreviewOp) return;
            LayoutViewPreviewOption op = ownerChildLayout.pviewOp;
            // When the style's numeric value is 0 the width is stored, otherwise the height. This
            // matches the axis ResetLayoutPreview sizes for each orientation.
            op.size = (byte)op.style == 0 ? layoutPrevew.Width : layoutPrevew.Height;
            RefreshLayoutPreview();
        }
        /// <summary>
        /// Rebuilds the preview bitmap from the child layout's current state. Returns at once when
        /// there is no child layout or the preview is hidden.
        /// </summary>
        public void RefreshLayoutPreview()
        {
            if (ownerChildLayout == null) return;
            LayoutViewPreviewOption op = ownerChildLayout.pviewOp;
            if (op.isShow == false)
            {
                return;
            }
            PartnerLabel label = ownerChildLayout.GetLabel();
            LabelRotation rot = ownerChildLayout.rotation;
            layoutPrevew.rot = rot;
            layoutPrevew.isTowPage = ownerChildLayout.header.isTowPages;
            label.GetLabelDot(0);
            Bitmap b = ownerChildLayout.GetBmp(true, ownerChildLayout.currentDiscount);
            // The preview owns its image, so the old bitmap is disposed before the new one
            // replaces it.
            if (layoutPrevew.layoutImg != null) {
                layoutPrevew.layoutImg.Dispose();
            }
            layoutPrevew.layoutImg = b;
            layoutPrevew.Refresh();
        }
        /// <summary>
        /// Showing clears and re-adds the child controls, then picks the orientation from the
        /// label's dot size after rotation. Wider than tall docks the preview at the bottom;
        /// otherwise it goes on the right. Hiding only sets the flag and removes the preview and
        /// splitter.
        /// </summary>
        public void ResetLayoutPreview(bool isShow)
        {
            if (ownerChildLayout == null) return;
            LayoutViewPreviewOption op = ownerChildLayout.pviewOp;
            isAutoResetPreviewOp = true;
            if (isShow)
            {
                // The controls are re-added as label view, splitter, preview. In WinForms the
                // first-added control is docked last, so the Fill label view takes what the
                // preview and splitter leave.
                this.Controls.Clear();
                op.isShow = true;
                PartnerLabel label = ownerChildLayout.GetLabel();
                label.GetLabelDot(0);
                uint wd = label.widthD;
                uint hd = (uint)ownerChildLayout.GetHeightD();
                // A 90 or 270 degree rotation swaps width and height. For example, an 800 by 400
                // label rotated 90 is treated as 400 by 800 and gets a right-docked preview.
                if (ownerChildLayout.rotation == LabelRotation.R90 || ownerChildLayout.rotation == LabelRotation.R270)
                {
                    wd = (uint)ownerChildLayout.GetHeightD();
                    hd = label.widthD;
                }
                // Clears the stored size when the stored style is the other orientation, so a
                // width is never reused as a height. Numeric style 0 is treated as the opposite of
                // Hor here.
                if (wd > hd && (byte)op.style == 0 || wd <= hd && op.style == LayoutPreviewStyle.Hor)
                {
                    op.size = 0;
                }
                if (wd > hd)
                {
                    op.style = LayoutPreviewStyle.Hor;
                    layoutPrevew.Dock = DockStyle.Bottom;
                    splitter.Dock = DockStyle.Bottom;
                    this.Controls.AddRange(new System.Windows.Forms.Control[] { labelView, splitter, layoutPrevew });
                    layoutPrevew.Height = op.size;
                    // A stored size of 0 falls back to a third of this control's height; for
                    // example, 600 px gives 200, which is written back to the option.
                    if (layoutPrevew.Height <= 0)
                    {
                        layoutPrevew.Height = this.Height / 3;
                        op.size = layoutPrevew.Height;
                    }
                }
                else
                {
                    op.style = LayoutPreviewStyle.Ver;
                    layoutPrevew.Dock = DockStyle.Right;
                    splitter.Dock = DockStyle.Right;
                    this.Controls.AddRange(new System.Windows.Forms.Control[] { labelView, splitter, layoutPrevew });
                    layoutPrevew.Width = op.size;
                    if (layoutPrevew.Width <= 0)
                    {
                        // A stored size of 0 falls back to a quarter of this control's width; for
                        // example, 1000 px gives 250.
                        layoutPrevew.Width = this.Width / 4;
                        op.size = layoutPrevew.Width;
                    }
                }
            }
            else
            {
                op.isShow = false;
                // With the preview shown there are three children; with it hidden there is only
                // the label view, so nothing is removed.
                if (this.Controls.Count >= 3)
                {
                    this.Controls.Remove(splitter);
                    this.Controls.Remove(layoutPrevew);
                }
            }
            // Cleared only after all docking and sizing is done, so resize events raised above are
            // ignored.
            isAutoResetPreviewOp = false;
        }
        void LabelView_LayoutViewMouseClick(object sender, LayoutViewMouseClickEventArgs e)
        {
            if (LayoutViewMouseClick != null)
            {
                LayoutViewMouseClick(this, e);
            }
        }

        void LabelView_LayoutViewMouseDoubleClick(object sender, LayoutViewMouseDoubleClickEventArgs e)
        {
            if (LayoutViewMouseDoubleClick != null)
            {
                LayoutViewMouseDoubleClick(this, e);
            }
        }

        void LabelView_LayoutViewMouseMove(object sender, LayoutViewMouseMoveEventArgs e)
        {
            if (LayoutViewMouseMove != null)
            {
                LayoutViewMouseMove(this, e);
            }
        }

        void LabelView_LayoutViewMouseUp(object sender, LayoutViewMouseUpEventArgs e)
        {
            if (LayoutViewMouseUp != null)
            {
                LayoutViewMouseUp(this, e);
            }
        }

        void LabelView_LayoutViewMouseDown(object sender, LayoutViewMouseDownEventArgs e)
        {
            if (LayoutViewMouseDown != null)
            {
                LayoutViewMouseDown(this, e);
            }
        }
        /// <summary>
        /// Returns isRetOK after all handlers have run. With no subscriber it is whatever a new
        /// args object starts with.
        /// </summary>
        public bool CheckLayoutOrItemProperty()
        {
            LayoutOrItemPropertyCheckEventArgs e = new LayoutOrItemPropertyCheckEventArgs();
            if (LayoutOrItemPropertyCheck != null)
            {
                LayoutOrItemPropertyCheck(this, e);
            }
            return e.isRetOK;
        }
        /// <summary>
        /// The label view redraws first, then the preview is rebuilt if it is shown.
        /// </summary>
        public void RefreshView()
        {
            if (labelView != null) labelView.RefreshView();
            RefreshLayoutPreview();
        }
        public void ReleaseAddImageBMP()
        {
            labelView.ReleaseAddImageBMP();
        }
        public void HideTextToolTip()
        {
            labelView.HideTextToolTip();
        }
        public void SetPanel()
        {
            labelView.SetPanel();
            RefreshLayoutPreview();
        }
        /// <summary>
        /// Returns the label view, the only item view this control holds.
        /// </summary>
        public ItemView GetActivedView()
        {
            return labelView;
        }
        public void SetMouseEnable(bool enable)
        {
            labelView.isEnableMouseDown = enable;
        }
        #region IUIAppColorSet 멤버

        /// <summary>
        /// Passes the same setting to both child views before applying the font to this control.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            labelView.ResetUI(setting);
            layoutPrevew.ResetUI(setting);
            setting.SetFont(this);


        }

        #endregion
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 구성 요소 디자이너에서 생성한 코드

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // LayoutView
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LayoutView";
            this.Load += new System.EventHandler(this.LayoutView_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
