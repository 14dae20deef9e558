/*
 * Shows the owner's layouts in a read-only grid, one row per layout with its caption, kind and
 * label, and keeps a preview bitmap per row in layoutImages at the same index. The owner field
 * must be set before InitLayoutList fills rows and images. SelectCurrentLayout then marks the row
 * of the current layout id and hands its image to the owner's preview. A user selection goes
 * through RowStateChanged, which asks the owner to validate pending edits and either reverts to
 * oldLytIndex or loads the chosen layout. The isAutoSel flag silences that handler while the code
 * changes the selection itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


using Infragistics.Win.UltraWinTree;
using Infragistics.Win.UltraWinGrid;

using neoXPartner;
namespace neoXPartner.UI.PartnerControl.Layout
{
    public partial class SelectLayoutList : UserControl, IUIAppColorSet
    {
        public SelectLayoutList()
        {
            InitializeComponent();
            // Double buffering with AllPaintingInWmPaint cuts flicker, and ResizeRedraw repaints
            // the whole control whenever it is resized.
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

        }
        /// <summary>
        /// Must be set before use: InitLayoutList and SelectCurrentLayout return early without it,
        /// while the grid handlers and ResetLayout read owner.myPData directly.
        /// </summary>
        public LayoutControl owner = null;

        private void SelectLayoutList_Load(object sender, EventArgs e)
        {
            InitColumnSize();
        }

        /// <summary>
        /// Insets the grid 3 pixels on each side, then gives the first column half of the width
        /// less 24 and each other column a sixth; for a 1109-wide control the grid is 1103, w is
        /// 1079, column 0 gets 539 and the rest 179 each.
        /// </summary>
        public void InitColumnSize()
        {
            layoutDataGridView.Left = 3;
            layoutDataGridView.Top = 3;
            layoutDataGridView.Width = this.Width - 6;
            layoutDataGridView.Height = this.Height - 6;

            int w = layoutDataGridView.Width - 24;
            layoutDataGridView.Columns[0].Width = w / 2;
            layoutDataGridView.Columns[1].Width = w / 6;
            layoutDataGridView.Columns[2].Width = w / 6;
            layoutDataGridView.Columns[3].Width = w / 6;

        }



        /// <summary>
        /// Holds one entry per grid row at the same index, or null where a preview could not be
        /// built; these bitmaps are disposed here when the list is reloaded or a row is rebuilt.
        /// </summary>
        List<Image> layoutImages = new List<Image>();
        /// <summary>
        /// Row index last accepted as the selection, used to restore it when the owner rejects a
        /// change; stays -1 until a row is accepted.
        /// </summary>
        int oldLytIndex = -1;
        private void layoutDataGridView_Resize(object sender, EventArgs e)
        {

            InitColumnSize();
        }
        public void InitLayoutList()
        {
            if (owner == null) return;

            PartnerData pData = owner.myPData;

            layoutDataGridView.Rows.Clear();
            // The preview is cleared first because it may still show a bitmap from layoutImages
            // that is disposed just below.
            owner.SetLayoutPrevew(null);

            foreach(Image image in layoutImages)
            {
                if (image != null) image.Dispose();
            }
            layoutImages.Clear();
            LayoutList layouts = pData.GetLayoutList();
            // All rows are created up front, so a layout whose preview fails keeps its row.
            // layoutImages is later indexed by row number; every row adds its image, or an empty
            // entry, in order.
            layoutDataGridView.RowCount = layouts.layouts.Count;

            for(int i=0; i< layouts.layouts.Count; i++)
            {
                try
                {
                    neoXPartner.Layout l = layouts.layouts[i];
                    ChildLayout cl = l.GetCurrentChildLayout();

                    DataGridViewRow row = layoutDataGridView.Rows[i];
                    row.Cells[0].Value = l.GetDevCaption();
                    // The kind checks are independent, so the last matching one wins, and a layout
                    // matching none leaves the cell empty.
                    if (l.IsNoneLayout()) row.Cells[1].Value = "普通レイアウト";
                    if (l.IsDiscLayout()) row.Cells[1].Value = "値下レイアウト";
                    if (l.IsCopyLayout()) row.Cells[1].Value = "コピー発行レイアウト";
                    if (l.IsBeefLayout()) row.Cells[1].Value = "トレーサビリティ レイアウト";
                    if (l.IsCustomLayout())
                    {
                        int t = (int)l.header.type;
                        // User-defined layouts are numbered from the header type, so type 2 shows
                        // as 1 and type 5 as 4.
                        row.Cells[1].Value = "ユーザ定義" + ((t - 2) + 1).ToString();
                    }

                    row.Cells[2].Value = pData.GetLabel(cl.header.labelGid).label.caption;
                    Preset prest = pData.GetPreset(l.header.id);
                    // Loads the layout's preset data into the child layout before rendering, so
                    // the preview shows those values.
                    cl.RefreshData(prest, 0, pData.tableManager, pData.et);
                    Bitmap bmp = cl.GetBmp(true, cl.currentDiscount);
                    Graphics dg = Graphics.FromImage(bmp);
                    Pen frameP= new Pen(this.ForeColor);
                    // The frame uses width and height minus one because a 1-pixel pen rectangle
                    // covers one pixel more than its size.
                    dg.DrawRectangle(frameP, new Rectangle(0, 0, bmp.Width - 1, bmp.Height - 1));
                    frameP.Dispose();
                    dg.Dispose();
                    layoutImages.Add(bmp);

                }
                catch (Exception)
                {
                    // A row whose preview failed keeps an empty entry so later rows stay aligned.
                    if (layoutImages.Count == i) layoutImages.Add(null);
                }

            }
        }
        /// <summary>
        /// True while the code itself changes the selection, so RowStateChanged neither
        /// re-validates nor reloads the layout.
        /// </summary>
        bool isAutoSel = false;
        private void layoutDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // If the owner refuses to leave the current layout, the previously accepted row is
            // selected again instead.
            if(!owner.CheckLayoutOrItemProperty(true))
            {
                isAutoSel = true;
                layoutDataGridView.Rows[oldLytIndex].Selected = true;
                isAutoSel = false;        
            }
            else
            {
                PartnerData pData = owner.myPData;

                LayoutList layouts = pData.GetLayoutList();
                // Header cells report row index -1, so out-of-range indexes are ignored.
                if (e.RowIndex < 0 || e.RowIndex >= layouts.layouts.Count) return;

                if (owner != null)
                {
                    owner.SelectLayoutByButton(layouts.layouts[e.RowIndex].header.id.ToString());
                }
            }

        }

        private void layoutDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
 
        }

        public void SelectCurrentLayout()
        {
            if (owner == null) return;

            PartnerData pData = owner.myPData;
            LayoutList layouts = pData.GetLayoutList();
            isAutoSel = true;
            // If no layout matches the current id, nothing is selected and oldLytIndex stays as it
            // was.
            layoutDataGridView.ClearSelection();
            for (int i = 0; i < layouts.layouts.Count; i++)
            {
                if (layouts.layouts[i].header.id == pData.layoutManager.currentLayoutId)
                {
                    layoutDataGridView.Rows[i].Selected = true;
                    // A row whose preview failed passes a null image to the owner.
                    owner.SetLayoutPrevew(layoutImages[i]);
                    oldLytIndex = i;
                    break;
                }
            }
            isAutoSel = false;
        }
        /// <summary>
        /// Rebuilds the caption and preview of the row holding layoutId and returns the new image,
        /// which stays in layoutImages and is disposed on the next reload or rebuild; returns null
        /// if no such row exists.
        /// </summary>
        public Image ResetLayout(int layoutId, int cid)
        {
            PartnerData pData = owner.myPData;
            LayoutList layouts = pData.GetLayoutList();
            for (int i = 0; i < layouts.layouts.Count; i++)
            {
                neoXPartner.Layout l = layouts.layouts[i];
                if (l.header.id == layoutId && i<layoutDataGridView.Rows.Count)
                {
                    layoutDataGridView.Rows[i].Cells[0].Value = l.GetDevCaption();
                    if (layoutImages[i] != null) layoutImages[i].Dispose();
                    layoutImages[i] = (Image)l.GetCurrentChildLayout().GetBmp(true, l.GetCurrentChildLayout().currentDiscount);
                    Image image = layoutImages[i];
                    Graphics dg = Graphics.FromImage(image);
                    Pen frameP = new Pen(this.ForeColor);
                    dg.DrawRectangle(frameP, new Rectangle(0, 0, image.Width - 1, image.Height - 1));
                    frameP.Dispose();
                    dg.Dispose();
                    // Pads the framed image to a square of its longer side and centres it; a
                    // 300x200 image becomes 300x300 drawn at y = (300-200)/2 = 50, while a taller
                    // image is centred horizontally.
                    int w = Math.Max(image.Width, image.Height);
                    Bitmap sizedBmp = new Bitmap(w, w);
                    Graphics sizedImage = Graphics.FromImage(sizedBmp);

                    if (w == image.Width)
                    {
                        sizedImage.DrawImage(image, new Rectangle(0, (sizedBmp.Height - image.Height) / 2, image.Width, image.Height),
                            new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    }
                    else if (w == image.Height)
                    {
                        sizedImage.DrawImage(image, new Rectangle((sizedBmp.Width - image.Width) / 2, 0, image.Width, image.Height),
                            new Rectangle(0, 0, image.Width, image.Height), GraphicsUnit.Pixel);
                    }


                    sizedImage.Dispose();
                    // The unpadded bitmap is no longer needed once copied, so only the square one
                    // is kept in the list.
                    image.Dispose();
                    layoutImages[i] = (Image)sizedBmp;
                    return layoutImages[i];
                }
            }
            return null;
        }

        private void layoutDataGridView_RowStateChanged(object sender, DataGridViewRowStateChangedEventArgs e)
        {
            if (isAutoSel) return;

            // Fires for deselection too; only a row becoming selected is acted on.
            if ((e.Row.State & DataGridViewElementStates.Selected) > 0)
            {
                // Skips rows with no image entry yet, such as while InitLayoutList is still
                // filling layoutImages.
                if (e.Row.Index < 0 || e.Row.Index >= layoutImages.Count) return;

                PartnerData pData = owner.myPData;

                LayoutList layouts = pData.GetLayoutList();
                if (!owner.CheckLayoutOrItemProperty(true))
                {
                    isAutoSel = true;
                    layoutDataGridView.ClearSelection();
                    layoutDataGridView.Rows[oldLytIndex].Selected = true;
                    isAutoSel = false;                    
                }
                else
                {
                    // Clears active marks and the item tree before loading, and records the row
                    // only after the owner has switched, so a rejected change later falls back to
                    // the last accepted row.
                    layouts.layouts[e.Row.Index].GetCurrentChildLayout().ClearActived();
                    owner.ClearItemTreeSelected();
                    owner.SetLayoutPrevew(layoutImages[e.Row.Index]);
                    owner.LoadChildLayoutProperty(layouts.layouts[e.Row.Index].GetCurrentChildLayout());
                    owner.SelectLayout(layouts.layouts[e.Row.Index].header.id, -1);
                    owner.ShowLayoutPrevew();
                    oldLytIndex = e.Row.Index;
                }
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            // Frames already drawn on preview images keep their old colour until the list or row
            // is rebuilt with the new ForeColor.
            this.ForeColor = setting.foreColor;

            setting.SetDataGridView(layoutDataGridView);
            setting.SetFont(this);

        }
    }
}
