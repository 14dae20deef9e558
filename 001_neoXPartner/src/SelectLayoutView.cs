/*
 * Lists every layout of the owner's data as a thumbnail in a single-selection list view and turns
 * a user's selection into a layout switch on the owner. InitLayoutList builds parallel collections
 * indexed like the layout list. layoutImages keeps each bordered layout bitmap, while the image
 * list holds a square, centered copy keyed by the index as a string. A selection change is vetted
 * by the owner's property check and rolled back to oldLytIndex if it fails, with isAutoSel muting
 * the handler while the code changes the selection itself. After a failed check, isErrorMsg makes
 * the next attempt use childLytProperty.CheckData(false) instead of the owner's check.
 * SelectCurrentLayout moves the selection to the current layout id, and ResetLayout rebuilds one
 * thumbnail in place.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    public class SelectLayoutView : System.Windows.Forms.UserControl, IUIAppColorSet
    {
        /// <summary>
        /// 레이아웃 그릴때 사용할 이미지 스타일
        /// </summary>
        public enum LayoutImageStyle
        {
            Big,
            Small
        }
        /// <summary>
        /// Square thumbnail edge lengths, in pixels, for the Small and Big styles.
        /// </summary>
        public const int smallSize = 96;
        public const int bigSize = 160;
        private System.Windows.Forms.ListView layoutlistView;
        /// <summary>
        /// Holds the squared thumbnails under keys "0", "1" and so on, one per layout position.
        /// </summary>
        private System.Windows.Forms.ImageList imageList1;
        /// <summary>
        /// 소유 객체
        /// </summary>
        public LayoutControl owner = null;
        /// <summary>
        /// layout 을 보여줄 그림들 list
        /// </summary>
        private List<Image> layoutImages = new List<Image>();
        /// <summary>
        /// Read only by InitLayoutList, so a change takes effect on the next rebuild.
        /// </summary>
        public LayoutImageStyle imageStyle = LayoutImageStyle.Small;
        /// <summary>
        /// 예전 layout index
        /// </summary>
        private int oldLytIndex = -1;
        /// <summary>
        /// 자동으로 체크 할때 사용한다
        /// </summary>
        bool isAutoSel = false;
        /// <summary>
        /// 에러 메세지 한번만 보여줄때 사용
        /// </summary>
        bool isErrorMsg = false;
        private System.ComponentModel.IContainer components = null;
        public SelectLayoutView()
        {
            InitializeComponent();
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }
        /// <summary>
        /// Rebuilds the list from scratch and needs owner to be set. Old thumbnails and bitmaps are
        /// disposed before their lists are cleared. The owner's preview is set to null first,
        /// because SelectCurrentLayout and the selection handler hand it the same layoutImages
        /// bitmaps.
        /// </summary>
        internal void InitLayoutList()
        {
            if (owner == null) return;
            PartnerData data = owner.myPData;
            LayoutList lytlist = data.GetLayoutList();
            layoutlistView.Items.Clear();
            foreach (Image img in imageList1.Images)
            {
                img.Dispose();
            }
            imageList1.Images.Clear();
            // The image list scales every image to this size, so a 160 by 160 square shows as 96
            // by 96 under Small.
            if (this.imageStyle == LayoutImageStyle.Big)
            {
                this.imageList1.ImageSize = new Size(bigSize , bigSize);
            }
            if (this.imageStyle == LayoutImageStyle.Small)
            {
                this.imageList1.ImageSize = new Size(smallSize, smallSize);
            }
            owner.SetLayoutPrevew(null);
            foreach (Image img in layoutImages)
            {
                img.Dispose();
            }
            layoutImages.Clear();
            for (int i = 0; i < lytlist.layouts.Count; i++)
            {
                // A layout whose thumbnail cannot be built gets an empty placeholder, so the
                // indices stay aligned.
                try {
                    Layout lyt = lytlist.layouts[i];
                    ChildLayout child = lyt.GetCurrentChildLayout();
                    Preset p = data.GetPreset(lyt.header.id);
                    // Loads the layout's preset into the child layout so the thumbnail is drawn
                    // from current data.
                    child.RefreshData(p, 0, data.tableManager, data.et);
                    Bitmap bmp = child.GetBmp(true, child.currentDiscount);
                    Graphics g = Graphics.FromImage(bmp);
                    Pen pen = new Pen(this.ForeColor);
                    // Width - 1 and Height - 1 keep the right and bottom border lines inside the
                    // bitmap.
                    g.DrawRectangle(pen, new Rectangle(0, 0, bmp.Width - 1, bmp.Height - 1));
                    pen.Dispose();
                    g.Dispose();
                    // square
                    int iMax = Math.Max(bmp.Width, bmp.Height);
                    Bitmap img = new Bitmap(iMax, iMax);
                    Graphics imgg = Graphics.FromImage(img);
                    if (iMax == bmp.Width)
                    {
                        imgg.DrawImage(bmp, new Rectangle(0, (img.Height - bmp.Height) / 2, bmp.Width, bmp.Height),
                        new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                    }
                    else if (iMax == bmp.Height)
                    {
                        imgg.DrawImage(bmp, new Rectangle((img.Width - bmp.Width) / 2, 0, bmp.Width, bmp.Height),
                        new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
                    }
                    imgg.Dispose();
                    // layoutImages keeps the bordered, unpadded bitmap for the owner's preview;
                    // the padded copy goes to the image list.
                    layoutImages.Add(bmp);
                    bmp = img;
                    // imageList
                    imageList1.Images.Add(i.ToString(), bmp);
                    // listView.Items
                    ListViewItem item = new ListViewItem();
                    item.Text = lyt.GetDevCaption();
                    // The index-string key ties this item to the thumbnail added just above.
                    item.ImageKey = i.ToString();

                    layoutlistView.Items.Add(item);
                }
                catch (Exception)
                {
                    // Adds a 1 by 1 placeholder only to the collections the failed pass had not
                    // yet filled, so each holds one entry per layout. If the failure came after
                    // layoutImages.Add, only the thumbnail and a captionless item are added.
                    if (layoutImages.Count <= i) layoutImages.Add(new Bitmap(1, 1));
                    if (!imageList1.Images.ContainsKey(i.ToString())) imageList1.Images.Add(i.ToString(), new Bitmap(1, 1));
                    if (layoutlistView.Items.Count <= i)
                    {
                        ListViewItem item = new ListViewItem();
                        item.ImageKey = i.ToString();
                        layoutlistView.Items.Add(item);
                    }
                }
            }
        }
        private void layoutlistView_Leave(object sender, EventArgs e)
        {
        }
        private void SelectLayoutView_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// On failure the selection goes back to oldLytIndex with the change handler muted. On
        /// success the owner is asked to select the highlighted layout by its id as text.
        /// </summary>
        private void layoutlistView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (!owner.CheckLayoutOrItemProperty(true))
            {
                isAutoSel = true;
                layoutlistView.Items[oldLytIndex].Selected = true;
                isAutoSel = false;
                return;
            }
            PartnerData data = owner.myPData;
            LayoutList lytlist = data.GetLayoutList();
            for (int i = 0; i < layoutlistView.Items.Count; i++)
            {
                if (layoutlistView.Items[i].Selected)
                {
                    if (owner != null)
                        owner.SelectLayoutByButton(lytlist.layouts[i].header.id.ToString());
                    break;
                }
            }
        }
        private void layoutlistView_MouseClick(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// List positions are matched to layout-list positions, so this relies on InitLayoutList
        /// having made one item per layout in the same order. Also resets isErrorMsg. If no id
        /// matches, nothing ends up selected and oldLytIndex keeps its value.
        /// </summary>
        public void SelectCurrentLayout()
        {
            if (owner == null) return;
            PartnerData data = owner.myPData;
            LayoutList lytlist = data.GetLayoutList();
            this.isErrorMsg = false;
            this.isAutoSel = true;
            layoutlistView.SelectedItems.Clear();
            for (int i = 0; i < lytlist.layouts.Count; i++)
            {
                if (lytlist.layouts[i].header.id == data.layoutManager.currentLayoutId)
                {
                    layoutlistView.Items[i].Selected = true;
                    owner.SetLayoutPrevew(layoutImages[i]);
                    owner.LoadChildLayoutProperty(lytlist.layouts[i].GetCurrentChildLayout());
                    oldLytIndex = i;
                    break;
                }
            }
            isAutoSel = false;
        }
        private void layoutlistView_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSel) return;
            // When a ListView selection moves from one item to another, this event fires twice,
            // first with nothing selected. That first call ends here, as does re-selecting the
            // current item.
            if (!(layoutlistView.SelectedItems.Count > 0)) return;
            if (layoutlistView.SelectedItems[0].Index == oldLytIndex) return;
            // The first failed check rolls back to the previous layout and sets isErrorMsg, so the
            // next change takes the quieter CheckData(false) path below.
            if (!isErrorMsg && !owner.CheckLayoutOrItemProperty(true))
            {
                isErrorMsg = true;
                isAutoSel = true;
                layoutlistView.SelectedItems.Clear();
                layoutlistView.Items[oldLytIndex].Selected = true;
                isAutoSel = false;
                return;
            }
            if (isErrorMsg && !owner.childLytProperty.CheckData(false))
            {
                //에러메시지 보내는 순간 속성값 체크가 벗어났다면 레이어에 적용을 안한다
                //레이어 적용 되는 것은 isErrorMsg 여기서 계산된다는 것을 이용
                isErrorMsg = false;
                isAutoSel = true;
                layoutlistView.SelectedItems.Clear();
                layoutlistView.Items[oldLytIndex].Selected = true;
                isAutoSel = false;
                return;
            }
            // Clearing the flag here means the next failure goes through the owner's check again.
            isErrorMsg = false;
            PartnerData data = owner.myPData;
            LayoutList lytlist = data.GetLayoutList();
            for (int i = 0; i < layoutlistView.Items.Count; i++)
            {
                if (layoutlistView.Items[i].Selected)
                {
                    if (owner != null)
                    {
                        // Clears the layout's active items and the tree selection, shows the
                        // thumbnail, loads the properties, switches the layout and shows the
                        // preview. oldLytIndex is updated last, so later rollbacks return here.
                        lytlist.layouts[i].GetCurrentChildLayout().ClearActived();
                        owner.ClearItemTreeSelected();
                        owner.SetLayoutPrevew(layoutImages[i]);
                        owner.LoadChildLayoutProperty(lytlist.layouts[i].GetCurrentChildLayout());
                        owner.SelectLayout(lytlist.layouts[i].header.id, -1);
                        owner.ShowLayoutPrevew();
                        oldLytIndex = i;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// 레이아웃 갯수가 늘거나 줄면서 이미지가 바뀌어야 하는 경우 스위칭 해줌
        /// </summary>
        public Image ResetLayout(int layoutId, int cid)
        {
            // Finds the layout by id; the index guard skips layouts that have no list item.
            // Returns the new bordered, unpadded bitmap, or null when no matching layout has an
            // item.
            PartnerData data = owner.myPData;
            LayoutList lytlist = data.GetLayoutList();
            for (int i = 0; i < lytlist.layouts.Count; i++)
            {
                Layout lyt = lytlist.layouts[i];
                if (lyt.header.id == layoutId && i < layoutlistView.Items.Count)
                {
                    layoutlistView.Items[i].Text = lyt.GetDevCaption();
                    // The old bitmap is disposed before its slot is refilled, so any holder of it
                    // should take the returned image instead.
                    layoutImages[i].Dispose();
                    layoutImages[i] = lyt.GetCurrentChildLayout().GetBmp(true, lyt.GetCurrentChildLayout().currentDiscount);
                    Image img = layoutImages[i];
                    Graphics g = Graphics.FromImage(img);
                    Pen pen = new Pen(this.ForeColor);
                    g.DrawRectangle(pen, new Rectangle(0, 0, img.Width - 1, img.Height - 1));
                    pen.Dispose();
                    g.Dispose();
                    // square
                    int iMax = Math.Max(img.Width, img.Height);
                    Bitmap bmp = new Bitmap(iMax, iMax);
                    Graphics imgg = Graphics.FromImage(bmp);
                    if (iMax == img.Width)
                    {
                        imgg.DrawImage(img, new Rectangle(0, (bmp.Height - img.Height) / 2, img.Width, img.Height),
                        new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    }
                    else if (iMax == img.Height)
                    {
                        imgg.DrawImage(img, new Rectangle((bmp.Width - img.Width) / 2, 0, img.Width, img.Height),
                        new Rectangle(0, 0, img.Width, img.Height), GraphicsUnit.Pixel);
                    }
                    imgg.Dispose();
                    // imageList
                    imageList1.Images[i.ToString()].Dispose();
                    imageList1.Images.RemoveByKey(i.ToString());
                    imageList1.Images.Add(i.ToString(), bmp);
                    layoutlistView.Items[i].ImageKey = i.ToString();
                    return this.layoutImages[i];
                }
            }
            return null;
        }
        #region IUIAppColorSet 멤버

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetListView(layoutlistView);
            // Set after SetListView, so the list background stays Gainsboro whatever the setting
            // says. ForeColor set above is also the border color for thumbnails built afterwards.
            layoutlistView.BackColor = Color.Gainsboro;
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

        /// <summary>
        /// The two images this loads into imageList1 are disposed and cleared when InitLayoutList
        /// runs with an owner set.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectLayoutView));
            this.layoutlistView = new System.Windows.Forms.ListView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // layoutlistView
            this.layoutlistView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.layoutlistView.BackColor = System.Drawing.Color.Gainsboro;
            this.layoutlistView.HideSelection = false;
            this.layoutlistView.LargeImageList = this.imageList1;
            this.layoutlistView.Location = new System.Drawing.Point(3, 3);
            this.layoutlistView.MultiSelect = false;
            this.layoutlistView.Name = "layoutlistView";
            this.layoutlistView.Size = new System.Drawing.Size(1214, 883);
            this.layoutlistView.TabIndex = 0;
            this.layoutlistView.UseCompatibleStateImageBehavior = false;
            this.layoutlistView.SelectedIndexChanged += new System.EventHandler(this.layoutlistView_SelectedIndexChanged);
            this.layoutlistView.Leave += new System.EventHandler(this.layoutlistView_Leave);
            this.layoutlistView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.layoutlistView_MouseClick);
            this.layoutlistView.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.layoutlistView_MouseDoubleClick);
            // imageList1
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "dock-window-full.png");
            this.imageList1.Images.SetKeyName(1, "dock-window-half-right.png");
            // SelectLayoutView
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutlistView);
            this.Name = "SelectLayoutView";
            this.Size = new System.Drawing.Size(1220, 889);
            this.Load += new System.EventHandler(this.SelectLayoutView_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
