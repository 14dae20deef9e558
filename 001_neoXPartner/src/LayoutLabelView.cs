/*
 * Hosts an editable label layout on a picture box that fills the control. Scroll bars, mouse-wheel
 * handling, a hover-delay character-count tip and a small print-direction icon are layered over
 * it. Load wires every handler and starts the tip timer. Resize re-lays out the panel and moves
 * the icon. The icon grows when hovered, and a second timer then slides a scaled snapshot of the
 * label through it to show the feed direction. The rotation and two-page state of the owning
 * ChildLayout drive what is drawn.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;

namespace neoXPartner {
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet {
        public event EventHandler<LayoutViewMouseDownEventArgs> LayoutViewMouseDown;
        public event EventHandler<LayoutViewMouseUpEventArgs> LayoutViewMouseUp;
        public event EventHandler<LayoutViewMouseMoveEventArgs> LayoutViewMouseMove;
        public event EventHandler<LayoutViewMouseDoubleClickEventArgs> LayoutViewMouseDoubleClick;
        public event EventHandler<LayoutViewMouseClickEventArgs> LayoutViewMouseClick;
        /// <summary>
        /// Layout whose groups, view scale, rotation and header are read by the timers and the icon
        /// painter; the resize and count-tip timer handlers return early while it is null.
        /// </summary>
        public ChildLayout ownerChildLayout = null;
        public EncodeTransfer et = null;

        public LayoutView owner = null;
        private PartnerPictureBox labelPic = new PartnerPictureBox();

        Point p1, p2;
        public Cursor cursor;

        private ContextMenuStrip itemContextMenuStrip;
        private ToolStripMenuItem cutToolStripMenuItem;
        private ToolStripMenuItem copyToolStripMenuItem;
        private ToolStripMenuItem pasteToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem cloneToolStripMenuItem;
        private ToolStripMenuItem cloneItemAndPresetToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem selAllToolStripMenuItem;
        private ToolStripMenuItem delAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem alignToolStripMenuItem;
        private ToolStripMenuItem alignLeftToolStripMenuItem;
        private ToolStripMenuItem alignCenterToolStripMenuItem;
        private ToolStripMenuItem alignRightToolStripMenuItem;
        private ToolStripMenuItem alignTopToolStripMenuItem;
        private ToolStripMenuItem alignMiddleToolStripMenuItem;
        private ToolStripMenuItem alignBottomToolStripMenuItem;
        private ToolStripMenuItem alignHorEqualToolStripMenuItem;
        private ToolStripMenuItem alignVerEqualToolStripMenuItem;
        private ToolStripMenuItem rotToolStripMenuItem;
        private ToolStripMenuItem rot0ToolStripMenuItem;
        private ToolStripMenuItem rot90ToolStripMenuItem;
        private ToolStripMenuItem rot180ToolStripMenuItem;
        private ToolStripMenuItem rot270ToolStripMenuItem;
        private ToolStripMenuItem orderToolStripMenuItem;
        private ToolStripMenuItem bringForwardToolStripMenuItem;
        private ToolStripMenuItem bringToFrontToolStripMenuItem;
        private ToolStripMenuItem sendTowardToolStripMenuItem;
        private ToolStripMenuItem sendToBackToolStripMenuItem;
        private ToolStripMenuItem groupToolStripMenuItem;
        private ToolStripMenuItem makeGroupToolStripMenuItem;
        private ToolStripMenuItem disGroupToolStripMenuItem;
        private ToolStripMenuItem disGroupAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem lockToolStripMenuItem;
        private ToolStripMenuItem lockAllToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem keyToolStripMenuItem;
        private ToolStripMenuItem keyBarcodeToolStripMenuItem;
        private ToolStripMenuItem keyTextToolStripMenuItem;
        private ToolStripMenuItem imageOrgSizeToolStripMenuItem;
        private ToolStripMenuItem shiftTowPageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator8;
        private ToolStripMenuItem printAreaCopyAddToolStripMenuItem;
        private ToolStripMenuItem printAreaCopyRevToolStripMenuItem;
        private ToolStripMenuItem itemPropertyToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem previewToolStripMenuItem;
        private ToolStripMenuItem setAllItemShowtoolStripMenuItem;
        private ToolStripMenuItem freeTextToolStripMenuItem;
        private ToolStripMenuItem addCutLineToolStripMenuItem;
        private ToolStripMenuItem deleteCutLineToolStripMenuItem;

        /// <summary>
        /// Canvas pixel offsets of the ruler origin; they are subtracted, together with the ruler
        /// size, when a mouse position is turned back into layout units.
        /// </summary>
        public int rulerZeroX = 0;
        public int rulerZeroY = 0;
        private int gap = 0;
        private bool itemClick = false;
        private bool itemSel = false;
        private bool itemEdit = false;
        private bool choicing { get; set; } = false;
        private ItemGroup clickFixTextGroup = null;
        /// <summary>
        /// Counts 100 ms ticks of timego since the last clear; the character-count tip is looked up
        /// only once it reaches 10.
        /// </summary>
        private int timer = 0;
        private int prevDistLine = int.MaxValue;
        Point linkPointM = new Point(0, 0);
        bool gotoLine = false;
        LayoutItemBase linkedLine = null;
        private DateTime mouseDownTime = DateTime.Now;
        private bool mouseDown = false;

        public bool group = false;
        private bool adding = false;
        private bool resizing = false;
        public int rsztoward = 0;
        bool modified = false;

        public HScrollBar hscroll = new HScrollBar();
        public FreeVScroll vscroll = new FreeVScroll();

        int xmove = 0;
        int ymove = 0;
        int xmoveGrid = 0;
        int ymoveGrid = 0;
        Dictionary<string, int> moveGridX = new Dictionary<string, int>();
        Dictionary<string, int> moveGridY = new Dictionary<string, int>();
        private bool showCurror = true;
        private bool moving = false;

        bool drawImage = false;
        int imageX = -10000;
        int imageY = -10000;
        public bool isLoadViewb = false;

        Bitmap newBMP = null;

        public bool isEnableMouseDown = true;
        public bool rightUp = false;
        private bool isAutoScroll = false;
        /// <summary>
        /// Vertical pixel offset of the animated label inside the print-direction icon; it restarts
        /// at posOrg whenever the animation stops.
        /// </summary>
        private int bmpPos = posOrg;
        /// <summary>
        /// Last mouse position used for the character-count tip; HideTextToolTip moves it far off
        /// the canvas so no group matches it.
        /// </summary>
        private int xcharCount = 0;
        private int ycharCount = 0;

        /// <summary>
        /// Scaled label snapshot for the enlarged icon; it is non-null only while the icon is
        /// enlarged and animating, and SetPrintDirectImage both creates and disposes it.
        /// </summary>
        Bitmap lblbmp = null;
        /// <summary>
        /// Cleared by MouseLeave so the hover wait loop in PrinterBox_MouseEnter can stop early.
        /// </summary>
        bool isShowPrintDirection = false;
        private PictureBox printerBox = new PictureBox();
        private Timer timerp = new Timer();
        private Timer timego = new Timer();
        private bool isShowCount = true;
        private bool isItemMoved = false;
        private bool isItemResized = false;
        private ImageManager oldImgMng = null;
        private bool isModifyImageMng = false;
        private int rulerSize = 0;
        private IContainer components = null;


        public LayoutLabelView() {
            // Double-buffered, full-repaint styles keep the canvas from flickering while items are
            // dragged and redrawn.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
        }


        /// <summary>
        /// Each handler is removed before it is added, so running Load again never attaches it
        /// twice and no event fires twice.
        /// </summary>
        private void LayoutLabelView_Load(object sender, EventArgs e) {
            // Create a resizable textbox.
            labelPic.owner = this;
            labelPic.Left = 0;
            labelPic.Top = 0;
            labelPic.Width = this.Width;
            labelPic.Height = this.Height;
            labelPic.BackColor = Color.WhiteSmoke;
            this.Controls.Add(labelPic);
            labelPic.Paint -= new PaintEventHandler(LabelPic_Paint);
            labelPic.MouseDown -= new MouseEventHandler(LabelPic_MouseDown);
            labelPic.MouseMove -= new MouseEventHandler(LabelPic_MouseMove);
            labelPic.MouseUp -= new MouseEventHandler(LabelPic_MouseUp);
            labelPic.MouseLeave -= new EventHandler(LabelPic_MouseLeave);
            labelPic.MouseDoubleClick -= new MouseEventHandler(LabelPic_MouseDoubleClick);
            labelPic.MouseClick -= new MouseEventHandler(LabelPic_MouseClick);
            labelPic.LostFocus -= new EventHandler(LabelPic_LostFocus);

            labelPic.Paint += new PaintEventHandler(LabelPic_Paint);
            labelPic.MouseDown += new MouseEventHandler(LabelPic_MouseDown);
            labelPic.MouseMove += new MouseEventHandler(LabelPic_MouseMove);
            labelPic.MouseUp += new MouseEventHandler(LabelPic_MouseUp);
            labelPic.MouseLeave += new EventHandler(LabelPic_MouseLeave);
            labelPic.MouseDoubleClick += new MouseEventHandler(LabelPic_MouseDoubleClick);
            labelPic.MouseClick += new MouseEventHandler(LabelPic_MouseClick);
            labelPic.LostFocus += new EventHandler(LabelPic_LostFocus);
            // Right-clicking the canvas shows the item menu, because the picture box covers the
            // whole control and receives the clicks itself.
            labelPic.ContextMenuStrip = itemContextMenuStrip;

            //Scroll
            this.Controls.Add(hscroll);
            // Both scroll bars start hidden; they are docked so that showing one shrinks the
            // client area left for the canvas.
            hscroll.Visible = false;
            hscroll.Dock = DockStyle.Bottom;
            hscroll.ValueChanged -= new EventHandler(Hscroll_ValueChanged);
            hscroll.ValueChanged += new EventHandler(Hscroll_ValueChanged);

            this.Controls.Add(vscroll);
            vscroll.Visible = false;
            vscroll.Dock = DockStyle.Right;
            vscroll.ValueChanged -= new EventHandler(Vscroll_ValueChanged);
            vscroll.ValueChanged += new EventHandler(Vscroll_ValueChanged);

            MouseWheel -= new MouseEventHandler(LayoutLabelView_MouseWheel);
            MouseWheel += new MouseEventHandler(LayoutLabelView_MouseWheel);

            // Set print direction icon
            this.Controls.Add(printerBox);
            printerBox.BringToFront();
            printerBox.BackColor = Color.White;
            printerBox.Size = new Size(32, 32);
            // Icon sits 5 px inside the bottom-right corner; SetPrintDirectImage recomputes this
            // when the scroll bars are visible.
            printerBox.Location = new Point(this.Width - printerBox.Width - 5, this.Height - printerBox.Height - 5);
            printerBox.MouseEnter -= new EventHandler(PrinterBox_MouseEnter);
            printerBox.MouseLeave -= new EventHandler(PrinterBox_MouseLeave);
            printerBox.Paint -= new PaintEventHandler(PrinterBox_Paint);
            printerBox.MouseEnter += new EventHandler(PrinterBox_MouseEnter);
            printerBox.MouseLeave += new EventHandler(PrinterBox_MouseLeave);
            printerBox.Paint += new PaintEventHandler(PrinterBox_Paint);
            printerBox.SizeMode = PictureBoxSizeMode.CenterImage;
            printerBox.BorderStyle = BorderStyle.FixedSingle;
            printerBox.Image = PartnerRes.label1;

            timerp.Interval = 100;
            timerp.Tick -= new EventHandler(Timerp_Tick);
            timerp.Tick += new EventHandler(Timerp_Tick);

            // Count-tip timer runs for the control's whole life, while the icon animation timer
            // timerp stays off until the icon is enlarged.
            timego.Enabled = true;
            timego.Interval = 100;
            timego.Tick -= new EventHandler(Timego_Tick);
            timego.Tick += new EventHandler(Timego_Tick);
        }
        private void LayoutLabelView_Resize(object sender, EventArgs e) {
            if (ownerChildLayout == null) return; // Mono auto-scales (resizes) in InitializeComponent's ResumeLayout, before the owner is set
            if (MainFormNeoX.GetForm().WindowState == FormWindowState.Minimized) return;

            printerBox.Size = new Size(32, 32);
            // Preview layouts are scaled to fit through FullLabel, while editing layouts rebuild
            // the panel and then move the icon to the new corner.
            if (ownerChildLayout.isPreview) {
                this.FullLabel(200, 40, 1f);
            } else {
                SetPanel();
                SetPrintDirectImage();
            }
            // Owner preview is refreshed after every handled resize, so it tracks the new size in
            // both branches.
            owner.RefreshLayoutPreview();
        }

        public override bool IsActived() {
            // Focus is tracked on the inner picture box, since that is the control that takes the
            // keyboard and mouse.
            return labelPic.Focused;
        }

        public void HideTextToolTip() {
            xcharCount = -100000;
            ycharCount = -100000;
        }
        public override void SetCharCountTimerClear() {
            timer = 0;

        }

        /// <summary>
        /// Ruler thickness in pixels: 26 when the label ruler setting is on, otherwise 0.
        /// </summary>
        public int GetRulerSize() {
            return MainUISetting.isShowLabelRuler ? 26 : 0;
        }
        /// <summary>
        /// Runs every 100 ms. After 10 quiet ticks, which is about one second, it maps the last
        /// mouse point into layout units and asks each group for a text item under it. Example:
        /// xcharCount 226, rulerZeroX 0, ruler 26, scale 200% gives x = (226 - 0 - 26) / 2 = 100.
        /// </summary>
        private void Timego_Tick(object sender, EventArgs e) {
            try {
                if (!isShowCount)
                    return;

                if (ownerChildLayout == null) return;

                if (timer >= 10) {
                    TextItem tItem = null;

                    int x = (int)((xcharCount - rulerZeroX - this.GetRulerSize()) / (ownerChildLayout.vop.scalePercent / 100.0f));
                    int y = (int)((ycharCount - rulerZeroY - this.GetRulerSize()) / (ownerChildLayout.vop.scalePercent / 100.0f));

                    // Search stops at the first group that reports a hit; tItem is left null when
                    // none does.
                    foreach (ItemGroup group in ownerChildLayout.groups) {
                        if (group.IsPaintCharCount(x, y, out tItem)) {
                            break;
                        }
                    }
                    if (tItem != null) {
                        tItem.isShowCount = true;
                        // Tip is placed at the raw screen-space mouse point, not at the layout
                        // coordinates used for the hit test.
                        tItem.rx = xcharCount;
                        tItem.ry = ycharCount;

                        // Cho phép vẽ
                        this.Refresh();
                    }
                } else {
                    // Timer keeps counting toward 10 until SetCharCountTimerClear resets it.
                    timer++;
                }

            } catch {
                // On any exception the timer restarts and the tip point moves off the canvas, so
                // the next ticks find no item.
                timer = 0;
                xcharCount = -10000;

                ycharCount = -10000;
            }
        }
        private void Timerp_Tick(object sender, EventArgs e) {
            try {
                if (lblbmp != null) {
                    // Label moves down 5 px every 100 ms; once past 160 it restarts one
                    // label-height above posOrg, so it slides in again from the top.
                    bmpPos = bmpPos + 5;
                    if (bmpPos > 160) {
                        bmpPos = posOrg - lblbmp.Height;
                    }

                    printerBox.Refresh();
                }
            } catch {
            }
        }
        /// <summary>
        /// Draws only while a label snapshot exists, meaning the icon is enlarged. It paints the
        /// background, then the paper graphic, then the label, clipped so that nothing appears
        /// above src_y.
        /// </summary>
        private void PrinterBox_Paint(object sender, PaintEventArgs e) {
            if (lblbmp != null) {
                Graphics g = e.Graphics;
                // Backgrown
                g.FillRectangle(Brushes.LightBlue, new Rectangle(0, 0, printerBox.Width, printerBox.Height));

                // Paper
                int w1 = (int)((printerBox.Width) * 2f / 3f + 10);
                // Paper graphic is about two thirds of the icon width plus 10; for the 160 px
                // enlarged icon w1 = 116. It is centred and drawn from 16 px above posOrg.
                g.DrawImage(PartnerRes.label_out, new Rectangle((printerBox.Width - w1) / 2 - 4, posOrg - 16, w1 + 6, PartnerRes.label_out.Height), new Rectangle(0, 0, PartnerRes.label_out.Width, PartnerRes.label_out.Height), GraphicsUnit.Pixel);

                int src_y = posOrg - 2;
                // While the label is still partly above src_y, only its lower labelH rows are
                // drawn, starting at src_y. Example: label height 80 and bmpPos = src_y - 30 give
                // labelH 50, so source rows 30 to 79 are drawn.
                if (bmpPos < src_y) {
                    int labelH = bmpPos + lblbmp.Height - src_y;
                    g.DrawImage(lblbmp, new Rectangle((printerBox.Width - lblbmp.Width) / 2, src_y, lblbmp.Width, labelH), new Rectangle(0, lblbmp.Height - labelH, lblbmp.Width, labelH), GraphicsUnit.Pixel);

                    // Halfway line is added only once more than half the label is visible, so it
                    // does not land above the clip edge.
                    if (labelH > lblbmp.Height / 2)
                    {
                        // Both rotation branches draw the same line across the label's half height
                        // when the header marks two pages.
                        if (ownerChildLayout.rotation == LabelRotation.R0 || ownerChildLayout.rotation == LabelRotation.R180) {
                            if (ownerChildLayout.header.isTowPages) {
                                 var pen = new Pen(Brushes.LightBlue, 2);
                                int x1 = (printerBox.Width - lblbmp.Width) / 2;
                                int y1 = bmpPos + lblbmp.Height / 2;
                                g.DrawLine(pen, x1, y1, printerBox.Width - x1, y1);
                                pen.Dispose();
                            }
                        } else {
                            if (ownerChildLayout.header.isTowPages) {
                                var pen = new Pen(Brushes.LightBlue, 2);
                                int x1 = (printerBox.Width - lblbmp.Width) / 2;
                                int y1 = bmpPos + lblbmp.Height / 2;
                                g.DrawLine(pen, x1, y1, printerBox.Width - x1, y1);
                                pen.Dispose();
                            }

                        }
                    }
                } else {
                    // Label has fully cleared the clip edge, so the whole bitmap is drawn at
                    // bmpPos.
                    g.DrawImage(lblbmp, (printerBox.Width - lblbmp.Width) / 2, bmpPos);
                    if (ownerChildLayout.rotation == LabelRotation.R0 || ownerChildLayout.rotation == LabelRotation.R180) {
                        if (ownerChildLayout.header.isTowPages) {
                            var pen = new Pen(Brushes.LightBlue, 2);
                            int x1 = (printerBox.Width - lblbmp.Width) / 2;
                            int y1 = bmpPos + lblbmp.Height / 2;
                            g.DrawLine(pen, x1, y1, printerBox.Width - x1, y1);
                            pen.Dispose();
                        }
                    } else {
                        if (ownerChildLayout.header.isTowPages) {

                            var pen = new Pen(Brushes.LightBlue, 2);
                            int x1 = (printerBox.Width - lblbmp.Width) / 2;
                            int y1 = bmpPos + lblbmp.Height / 2;
                            g.DrawLine(pen, x1, y1, printerBox.Width - x1, y1);
                            pen.Dispose();
                        }
                    }
                }
            }
        }
        private void PrinterBox_MouseLeave(object sender, EventArgs e) {
            isShowPrintDirection = false;
            // Back to 32 px, which SetPrintDirectImage treats as the signal to stop the animation
            // and restore the static icon.
            printerBox.Size = new Size(32, 32);
            SetPrintDirectImage();
        }
        private void PrinterBox_MouseEnter(object sender, EventArgs e) {
            isShowPrintDirection = true;
            // Hover must last 60 × 20 ms, about 1.2 s, before the icon grows. DoEvents lets
            // MouseLeave run during the wait and clear the flag, which ends the loop.
            for (int i = 0; i < 60; i++) {
                System.Threading.Thread.Sleep(20);
                Application.DoEvents();
                if (!isShowPrintDirection) return;
            }

            if (!isShowPrintDirection) return;

            int mul = 5;
            // Enlarged icon is five times the base size, 160 × 160, which tells
            // SetPrintDirectImage to build the animation.
            printerBox.Size = new Size(32 * mul, 32 * mul);
            SetPrintDirectImage();

        }

        /// <summary>
        /// Re-anchors the icon to the bottom-right corner, clear of any visible scroll bar, and
        /// switches between the static image and the animated label. The width alone decides which
        /// mode applies.
        /// </summary>
        private void SetPrintDirectImage() {
            int x = this.Width - printerBox.Width - 5;
            int y = this.Height - printerBox.Height - 5;
            if (vscroll.Visible) {
                x = x - vscroll.Width;
            }

            if (hscroll.Visible) {
                y = y - hscroll.Height;
            }
            printerBox.Location = new Point(x, y);

            // Small mode: stop the timer, reset the position and release the snapshot so it is
            // rebuilt the next time the icon grows.
            if (printerBox.Width == 32) {
                if (lblbmp != null) {
                    timerp.Enabled = false;
                    bmpPos = posOrg;
                    lblbmp.Dispose();
                    lblbmp = null;
                    printerBox.Image = PartnerRes.label1;
                }

            } else {
                // Snapshot is built only once per enlargement; repeated calls while enlarged just
                // move the icon.
                if (lblbmp == null) {
                    printerBox.Image = null;

                    Bitmap bmpPrinter = GetLabelBmp();
                    // Label must fit two thirds of the icon width. Example: icon 160 gives wBull
                    // 106, so a 300 × 150 label becomes 106 × 53 with its aspect ratio kept.
                    int wBull = (int)(printerBox.Width * 2.0f / 3.0f);
                    int hBull = (int)(printerBox.Height * 2.0f / 3.0f);
                    if (bmpPrinter.Width > wBull) {
                        lblbmp = new Bitmap(wBull, (int)(bmpPrinter.Height * ((float)wBull / (float)bmpPrinter.Width)));
                        Graphics g = Graphics.FromImage(lblbmp);
                        g.DrawImage(bmpPrinter, new Rectangle(0, 0, lblbmp.Width, lblbmp.Height), new Rectangle(0, 0, bmpPrinter.Width, bmpPrinter.Height), GraphicsUnit.Pixel);
                        g.Dispose();
                    }

                    // A label already within the width limit is used at its own size as a copy.
                    if (lblbmp == null) lblbmp = (Bitmap)bmpPrinter.Clone();
                    // Animation starts with the label just above posOrg, so the first painted
                    // frames reveal it from its bottom edge.
                    bmpPos = posOrg - lblbmp.Height;

                    timerp.Enabled = true;
                }
            }
        }
    }
}
