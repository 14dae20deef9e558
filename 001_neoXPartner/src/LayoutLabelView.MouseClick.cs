/*
 * Renders a label layout into an off-screen bitmap and handles the mouse events of the label
 * picture box. GetLabelBmp reads the owning layout (label, rotation, page direction, free-size cut
 * lines, background image) and builds a new bitmap through a fixed pipeline: render, add gradient
 * bands, rotate, overlay onto the background, draw cut lines, then crop. The mouse handlers share
 * view state such as itemSel, choicing, moving, adding and resizing. LabelPic_MouseUp ends
 * whichever gesture those flags show, records an undo step, repaints, and then raises
 * LayoutViewMouseUp. ReleaseAddImageBMP disposes the pending add-item bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.IO;

namespace neoXPartner
{
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
    {
        /// <summary>
        /// ラベルを表す画像を取得します
        /// ラベルを回転した物やフリーサイズの印刷範囲外の印刷部分を印刷しないようにした画像も作成して返します
        /// このメソッドで返す画像はすべて修正可能です
        /// </summary>
        /// <returns></returns>
        Bitmap GetLabelBmp()
        {
            // For R90 the label is rotated once and for R270 three times, each time on the object
            // Copy returns. R0 and R180 keep the label as GetLabel returned it; those two
            // rotations are applied later by turning the finished bitmap.
            PartnerLabel label = ownerChildLayout.GetLabel();
            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                label = label.Copy();
                label.RotationLabel();
            }
            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                label = label.Copy();
                label.RotationLabel();
                label.RotationLabel();
                label.RotationLabel();
            }

            // Item borders are switched off so they are not drawn into the image, and the old
            // value is put back once the background has been merged. While this runs, any other
            // rendering that reads the shared setting also sees borders off.
            bool oldShowBorder = MainUISetting.isShowItemBorder;
            MainUISetting.isShowItemBorder = false;

            // Canvas size in whole pixels: label width by layout height, truncated. For R90 and
            // R270 it is built from the label height and the layout height instead, so that the
            // later 90 or 270 degree RotateFlip, which swaps width and height, yields the label's
            // final orientation.
            int x = (int)label.widthD;
            int y = (int)ownerChildLayout.GetHeightD();
            if (ownerChildLayout.rotation == LabelRotation.R90 || ownerChildLayout.rotation == LabelRotation.R270)
            {
                y = (int)label.heightD;
                x = (int)ownerChildLayout.GetHeightD();
            }
            // Free-size layouts take their height from the last cut line, not from the layout
            // height.
            if (ownerChildLayout.header.isFreeSize)
            {
                y = ownerChildLayout.freeSize.GetLastCutLine();
            }
            // labelX and labelY stay 0, so the rendered layout is always placed at the canvas
            // origin before any rotation.
            Bitmap newImage = new Bitmap(x, y);
            int labelX = 0;
            int labelY = 0;
            Bitmap drawImage = null;
            // pageAry holds the cut line positions. It is filled only for free-size layouts and is
            // used at the end to draw the cut lines and to crop the image.
            List<int> pageAry = new List<int>();
            if (ownerChildLayout.header.isFreeSize)
            {
                // The cut lines are copied first, so pageAry is filled even when no preset is
                // found and the data is not refreshed.
                pageAry.AddRange(ownerChildLayout.freeSize.cutLineLoc);
                // The preset is looked up through the owner chain using the id from the owning
                // layout's header. When one exists, the layout is refilled from the preset's
                // current row before rendering.
                Preset preset = ownerChildLayout.owner.owner.owner.GetPreset(ownerChildLayout.owner.header.id);
                if (preset != null)
                {
                    // Edit mode is switched off for the render, so GetBmp draws the non-editing
                    // look. If edit mode was on, SetEditting restores it afterwards and a second
                    // RefreshData brings the layout back to its editing state.
                    bool orgEdit = ownerChildLayout.freeSize.isEdit;
                    if (ownerChildLayout.freeSize.isEdit) ownerChildLayout.freeSize.isEdit = false;
                    ownerChildLayout.RefreshData(preset, preset.curRowIndex, ownerChildLayout.owner.owner.owner.tableManager, et);
                    // This copy is taken after RefreshData, so pageAry holds the cut lines as they
                    // stand after the refresh, not the earlier copy.
                    pageAry = new List<int>(ownerChildLayout.freeSize.cutLineLoc);
                    drawImage = ownerChildLayout.GetBmp(false, ownerChildLayout.currentDiscount);
                    // When the rendered height differs from the canvas, the canvas is rebuilt with
                    // its height taken from the last cut line. This relies on cutLineLoc having at
                    // least one entry.
                    if (newImage.Height != drawImage.Height)
                    {
                        newImage.Dispose();
                        newImage = new Bitmap(x, pageAry[pageAry.Count - 1]);
                    }
                    if (orgEdit != ownerChildLayout.freeSize.isEdit)
                    {
                        ownerChildLayout.freeSize.SetEditting(orgEdit);
                        ownerChildLayout.RefreshData(preset, preset.curRowIndex, ownerChildLayout.owner.owner.owner.tableManager, et);
                    }
                }
                else
                {
                    drawImage = ownerChildLayout.GetBmp(false, ownerChildLayout.currentDiscount);
                }
            }
            else if (ownerChildLayout.header.isFreeBarcode)
            {
                // Free-barcode layouts follow the same pattern as free size (turn edit mode off,
                // refresh, render, restore), but they have no cut lines and the canvas is not
                // resized.
                Preset preset = ownerChildLayout.owner.owner.owner.GetPreset(ownerChildLayout.owner.header.id);
                if (preset != null)
                {
                    bool orgEdit = ownerChildLayout.freeBarcode.isEdit;
                    if (ownerChildLayout.freeBarcode.isEdit) ownerChildLayout.freeBarcode.isEdit = false;
                    ownerChildLayout.RefreshData(preset, preset.curRowIndex, ownerChildLayout.owner.owner.owner.tableManager, et);
                    drawImage = ownerChildLayout.GetBmp(false, ownerChildLayout.currentDiscount);
                    if (orgEdit != ownerChildLayout.freeBarcode.isEdit)
                    {
                        ownerChildLayout.freeBarcode.SetEditting(orgEdit);
                        ownerChildLayout.RefreshData(preset, preset.curRowIndex, ownerChildLayout.owner.owner.owner.tableManager, et);
                    }
                }
                else
                {
                    drawImage = ownerChildLayout.GetBmp(false, ownerChildLayout.currentDiscount);
                }
            }
            else
            {
                // Ordinary layouts are rendered directly, with no refresh from a preset.
                drawImage = ownerChildLayout.GetBmp(false, ownerChildLayout.currentDiscount);
            }

            // White in the rendered layout becomes transparent, so the gradient bands drawn on the
            // canvas below show through blank areas.
            drawImage.MakeTransparent(Color.White);
            Graphics gp = Graphics.FromImage(newImage);
            gp.FillRectangle(Brushes.White, 0, 0, newImage.Width, newImage.Height);
            // Without a background image, a 50-pixel band fading between grey (215,215,215) and
            // white marks one edge. For R0, Dir0 draws the band at the bottom and the later
            // 180-degree turn moves it to the top; any other direction draws it at the top
            // directly. Both cases end with the band in the same place. The R90 and R270 branches
            // work the same way along the left or right edge.
            if (label.isUseImage == false)
            {
                Color color1 = Color.FromArgb(215, 215, 215);
                Color color2 = Color.FromArgb(255, 255, 255);
                if (ownerChildLayout.rotation == LabelRotation.R270 || ownerChildLayout.rotation == LabelRotation.R90)
                {
                    if (ownerChildLayout.printSetting.pageDir == PageDir.Dir0)
                    {
                        System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(newImage.Width - 50, 0, 50, newImage.Height), color2, color1, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                        gp.FillRectangle(rb, new System.Drawing.Rectangle(newImage.Width - 50, 0, 50, newImage.Height));
                        rb.Dispose();
                    }
                    else
                    {
                        System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0, 0, 50, newImage.Height), color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                        gp.FillRectangle(rb, new System.Drawing.Rectangle(0, 0, 50, newImage.Height));
                        rb.Dispose();
                    }
                }
                else
                {
                    if (ownerChildLayout.printSetting.pageDir == PageDir.Dir0)
                    {
                        int h = newImage.Height;
                        System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0, h - 50, newImage.Width, 50), color2, color1, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                        gp.FillRectangle(rb, new System.Drawing.Rectangle(0, h - 50, newImage.Width, 50));
                        rb.Dispose();
                    }
                    else
                    {
                        System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0, 0, newImage.Width, 50), color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                        gp.FillRectangle(rb, new System.Drawing.Rectangle(0, 0, newImage.Width, 50));
                        rb.Dispose();
                    }
                }

                // For isTowPages a second band marks the middle seam, with its grey side at the
                // midpoint. With a 600-pixel width, Dir0 fills x 250 to 300 and any other
                // direction fills x 300 to 350; the vertical case uses the height the same way.
                if (ownerChildLayout.rotation == LabelRotation.R270 || ownerChildLayout.rotation == LabelRotation.R90)
                {
                    if (ownerChildLayout.header.isTowPages)
                    {
                        if (ownerChildLayout.printSetting.pageDir == PageDir.Dir0)
                        {
                            System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(newImage.Width / 2 - 50, 0, 50, newImage.Height), color2, color1, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                            gp.FillRectangle(rb, new System.Drawing.Rectangle(newImage.Width / 2 - 50, 0, 50, newImage.Height));
                            rb.Dispose();
                        }
                        else
                        {
                            System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(newImage.Width / 2, 0, 50, newImage.Height), color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                            gp.FillRectangle(rb, new System.Drawing.Rectangle(newImage.Width / 2, 0, 50, newImage.Height));
                            rb.Dispose();
                        }
                    }
                }
                else
                {
                    if (ownerChildLayout.header.isTowPages)
                    {
                        if (ownerChildLayout.printSetting.pageDir == PageDir.Dir0)
                        {
                            System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0, newImage.Height / 2 - 50, newImage.Width, 50), color2, color1, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                            gp.FillRectangle(rb, new System.Drawing.Rectangle(0, newImage.Height / 2 - 50, newImage.Width, 50));
                            rb.Dispose();
                        }
                        else
                        {
                            System.Drawing.Drawing2D.LinearGradientBrush rb = new System.Drawing.Drawing2D.LinearGradientBrush(new System.Drawing.Rectangle(0, newImage.Height / 2, newImage.Width, 50), color1, color2, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                            gp.FillRectangle(rb, new System.Drawing.Rectangle(0, newImage.Height / 2, newImage.Width, 50));
                            rb.Dispose();
                        }
                    }
                }
            }
            // The layout is always drawn unrotated at the origin, and then the whole canvas, bands
            // included, is turned. Rotating by 90 or 270 degrees swaps the bitmap's width and
            // height.
            switch (ownerChildLayout.rotation)
            {
                case LabelRotation.R0:
                    gp.DrawImage(drawImage, labelX, labelY);
                    break;
                case LabelRotation.R180:
                    gp.DrawImage(drawImage, labelX, labelY);
                    newImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    break;
                case LabelRotation.R90:
                    gp.DrawImage(drawImage, labelX, labelY);
                    newImage.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    break;
                case LabelRotation.R270:
                    gp.DrawImage(drawImage, labelX, labelY);
                    newImage.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    break;
            }
            // Dir0 adds a further 180-degree turn after the rotation, so for R180 the two turns
            // cancel out.
            if (ownerChildLayout.printSetting.pageDir == PageDir.Dir0)
            {
                newImage.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }
            gp.Dispose();

            // Background path: imageData is decoded only when backGroudImage is still null, and
            // later calls reuse the cached bitmap.
            if (label.isUseImage == true)
            {
                if (ownerChildLayout.backGroudImage == null)
                {
                    // Image.FromStream needs its stream for the life of the image. Copying it into
                    // a new Bitmap gives a result that stays usable after the stream and the
                    // decoded image are disposed.
                    using (MemoryStream ms = new MemoryStream(label.imageData))
                    using (Image decoded = Image.FromStream(ms))
                    {
                        ownerChildLayout.backGroudImage = new Bitmap(decoded);
                    }
                }
                // The cached background is cloned and redrawn into a fresh 32bpp ARGB bitmap of
                // the same size. The rotations that follow then change only this copy and never
                // the cached backGroudImage.
                Bitmap imageorg = (Bitmap)ownerChildLayout.backGroudImage.Clone();
                Bitmap bitmap2 = new Bitmap(imageorg.Width, imageorg.Height);
                Graphics g2 = Graphics.FromImage(bitmap2);
                g2.DrawImage(imageorg, new Rectangle(0, 0, imageorg.Width, imageorg.Height), new Rectangle(0, 0, imageorg.Width, imageorg.Height), GraphicsUnit.Pixel);
                g2.Dispose();
                imageorg.Dispose();
                imageorg = bitmap2;

                // twoPages comes from isTowPages for all four rotations. The background receives
                // the same rotation as the label canvas, plus the extra 180 degrees for Dir0, so
                // the two line up.
                bool twoPages = false;
                switch (ownerChildLayout.rotation)
                {
                    case LabelRotation.R0:
                        twoPages = ownerChildLayout.header.isTowPages;
                        break;
                    case LabelRotation.R90:
                        twoPages = ownerChildLayout.header.isTowPages;
                        imageorg.RotateFlip(RotateFlipType.Rotate90FlipNone);
                        break;
                    case LabelRotation.R180:
                        twoPages = ownerChildLayout.header.isTowPages;
                        imageorg.RotateFlip(RotateFlipType.Rotate180FlipNone);
                        break;
                    case LabelRotation.R270:
                        twoPages = ownerChildLayout.header.isTowPages;
                        imageorg.RotateFlip(RotateFlipType.Rotate270FlipNone);
                        break;
                }
                if (ownerChildLayout.printSetting.pageDir == PageDir.Dir0)
                {
                    imageorg.RotateFlip(RotateFlipType.Rotate180FlipNone);
                }
                // The background is stretched over the whole canvas, or for two pages into top and
                // bottom halves. A 400x600 canvas, for example, gets two 400x300 copies. The label
                // canvas is then laid on top with its white made transparent.
                Bitmap newImage2 = new Bitmap(newImage.Width, newImage.Height);
                Graphics g = Graphics.FromImage(newImage2);
                if (twoPages == true)
                {
                    g.DrawImage(imageorg, new Rectangle(0, 0, newImage2.Width, newImage2.Height / 2), new Rectangle(0, 0, imageorg.Width, imageorg.Height), GraphicsUnit.Pixel);
                    g.DrawImage(imageorg, new Rectangle(0, newImage2.Height / 2, newImage2.Width, newImage2.Height / 2), new Rectangle(0, 0, imageorg.Width, imageorg.Height), GraphicsUnit.Pixel);
                }
                else
                {
                    g.DrawImage(imageorg, new Rectangle(0, 0, newImage2.Width, newImage2.Height), new Rectangle(0, 0, imageorg.Width, imageorg.Height), GraphicsUnit.Pixel);
                }
                newImage.MakeTransparent(Color.White);
                g.DrawImage(newImage, 0, 0);
                g.Dispose();
                // The old canvas is disposed and replaced by the merged image, so only one bitmap
                // remains for the cut line and crop steps.
                newImage.Dispose();
                newImage = newImage2;
                imageorg.Dispose();
            }
            MainUISetting.isShowItemBorder = oldShowBorder;

            //draw free size cutline
            if (ownerChildLayout.header.isFreeSize)
            {
                {
                    // Cut lines are drawn last, on the final, already rotated image, using the
                    // positions collected in pageAry.
                    Graphics gg = Graphics.FromImage(newImage);
                    ownerChildLayout.freeSize.DrawClipBmpCutline(gg, newImage.Width, pageAry);
                    gg.Dispose();

                    // An image taller than the last cut line is cropped to that height. Dir180
                    // keeps the top rows. Any other direction, including Dir0 whose canvas was
                    // turned 180 degrees, keeps the bottom rows: with height 1000 and lasth 800
                    // the image is drawn at y=-200, so rows 200 to 999 remain.
                    int lasth = pageAry[pageAry.Count - 1];
                    if (lasth < newImage.Height)
                    {
                        if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
                        {
                            Bitmap dst = new Bitmap(newImage.Width, lasth);
                            Graphics gg1 = Graphics.FromImage(dst);
                            gg1.DrawImage(newImage, 0, 0);
                            gg1.Dispose();
                            newImage.Dispose();
                            newImage = dst;
                        }
                        else
                        {
                            Bitmap dst = new Bitmap(newImage.Width, lasth);
                            Graphics gg1 = Graphics.FromImage(dst);
                            gg1.DrawImage(newImage, 0, -(newImage.Height - lasth));
                            gg1.Dispose();
                            newImage.Dispose();
                            newImage = dst;
                        }
                    }
                }
            }
            // A new bitmap is built on every call and no reference to it is kept, so the caller
            // owns it and must dispose it.
            return newImage;
        }


        /// <summary>
        /// Nothing happens unless editing of everything is allowed. The click event is raised next,
        /// before any selection check.
        /// </summary>
        private void LabelPic_MouseClick(object sender, MouseEventArgs e)
        {
            if (DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll() == false)
            {
                return;
            }

            if (LayoutViewMouseClick != null)
            {
                LayoutViewMouseClickEventArgs ee = new LayoutViewMouseClickEventArgs();
                LayoutViewMouseClick(this, ee);
            }

            // Each failed check clears itemSel and returns, so a set itemSel absorbs exactly one
            // click. The Ctrl test matches only Control pressed alone; Ctrl+Shift goes on to the
            // other checks.
            Keys ctr = Control.ModifierKeys;
            if (ctr == Keys.Control)
            {
                itemSel = false;
                return;
            }
            if (itemSel == true)
            {
                itemSel = false;
                return;
            }
            if (clickFixTextGroup == null)
            {
                itemSel = false;
                return;
            }
            List<ItemGroup> activeGroups = ownerChildLayout.GetActivedGroups();
            if (activeGroups.Count != 1)
            {
                itemSel = false;
                return;
            }
            if (activeGroups[0].item == null)
            {
                itemSel = false;
                return;
            }
            // GetType is compared for an exact match, so a class derived from TextItem does not
            // qualify. The click is flagged only for a single active group that holds a plain
            // TextItem with a Fix data source, and only while clickFixTextGroup is set.
            if (activeGroups[0].item.GetType() != typeof(TextItem))
            {
                itemSel = false;
                return;
            }
            if (activeGroups[0].item.IsDataSource(DataSource.Fix) == false)
            {
                itemSel = false;
                return;
            }
            this.itemClick = true;
            isShowCount = false;
        }

        private void LabelPic_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // timer is reset to 0 on every accepted double click.
            if (isEnableMouseDown == false) return;
            timer = 0;
            List<LayoutItemBase> activeItems = ownerChildLayout.GetActiveItems();
            //もしマウスポインタが選択したアイテムの上にはない場合は、アイテムを変更します
            if (activeItems.Count > 1)
            {
                // Screen position to layout coordinates: remove the ruler origin and the ruler
                // size, then divide by the zoom. Example: e.X 250, rulerZeroX 10, ruler 20, zoom
                // 200 percent gives (250-30)/2 = 110.
                int x = (int)((e.X - rulerZeroX - GetRulerSize()) / (ownerChildLayout.vop.scalePercent / 100f));
                int y = (int)((e.Y - rulerZeroY - GetRulerSize()) / (ownerChildLayout.vop.scalePercent / 100f));
                // A multiple selection is narrowed to the group under the pointer. A group with an
                // item becomes the only active group. For a group without an item, its subgroups
                // are searched, and a hit activates just that item and marks it isSecondActived.
                // The loop walks the list read before ClearActived, so a later group that also
                // contains the point replaces the earlier choice.
                List<ItemGroup> actives = ownerChildLayout.GetActivedGroups();
                foreach (ItemGroup ig in actives)
                {
                    if (ig.item != null)
                    {
                        if (ig.IncludePoint(x, y))
                        {
                            ownerChildLayout.ClearActived();
                            ownerChildLayout.SetActived(new List<ItemGroup>() { ig });
                            activeItems = ownerChildLayout.GetActiveItems();
                            break;
                        }
                    }
                    else
                    {
                        List<ItemGroup> subgroups = ig.GetAllGroups();
                        foreach (ItemGroup ig2 in subgroups)
                        {
                            if (ig2.item != null)
                            {
                                if (ig2.IncludePoint(x, y))
                                {
                                    ownerChildLayout.ClearActived();
                                    ownerChildLayout.SetActived(new LayoutItemBase[1] { ig2.item });
                                    ig2.isSecondActived = true;
                                    activeItems = ownerChildLayout.GetActiveItems();
                                    break;
                                }
                            }
                        }
                    }
                }
            }

            //１個のアイテムを選択している場合
            if (activeItems.Count <= 1)
            {
                // With zero or one active item, the property view is opened and focus goes to the
                // picture box.
                if (owner.owner != null)
                {
                    owner.owner.ShowPropertyView(false);
                    //フォーカス取得されたことを教えてやる
                    labelPic.Focus();
                }
            }
            else
            {
                // With several items, the property view opens only for a non-top subgroup that is
                // isSecondActived and holds an item. If more than one such subgroup exists,
                // ShowPropertyView runs once for each.
                List<ItemGroup> activedGroups = ownerChildLayout.GetActivedGroups();
                foreach (ItemGroup actived in activedGroups)
                {
                    List<ItemGroup> allGroup = actived.GetAllGroups();
                    foreach (ItemGroup found in allGroup)
                    {
                        if (found.isTopGroup == false)
                        {
                            if (found.isSecondActived == true)
                            {
                                if (found.item != null)
                                {
                                    if (owner.owner != null)
                                    {
                                        owner.owner.ShowPropertyView(false);
                                        labelPic.Focus();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        private void LabelPic_MouseLeave(object sender, EventArgs e)
        {
            // Moving imageX and imageY to -10000 puts them far outside the visible area, and
            // Refresh repaints the view at once.
            imageX = -10000;
            imageY = -10000;
            this.Refresh();
        }

        private void LabelPic_MouseUp(object sender, MouseEventArgs e)
        {
            // Mouse releases are ignored while the main form is loading data.
            if (MainFormNeoX.GetForm().isDataLoading == true)
            {
                return;
            }
            // readOnly is computed once. It gates the move, add, resize and cut line branches
            // below, but not the area selection or the refresh and event at the end.
            bool readOnly = (DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll() == false);
            PartnerPictureBox label = this.labelPic;
            // prevDistLine and gotoLine are reset on every release, and p2 records the release
            // point.
            prevDistLine = Int32.MaxValue;
            gotoLine = false;
            p2.X = e.X;
            p2.Y = e.Y;

            //エリアをドラッグで選択したときの処理
            if (choicing == true)
            {
                // Area selection: the current selection and the item tree selection are cleared
                // before the dragged rectangle is applied.
                ownerChildLayout.ClearActived();
                owner.owner.ClearItemTreeSelected();
                for (int i = ownerChildLayout.groups.Count - 1; i >= 0; i--)
                {
                    // The rectangle is normalised from p1 and p2: its corner is the smaller x and
                    // y, converted like a point, and its size is the absolute difference divided
                    // by the zoom, with no ruler offset. Example: at 200 percent zoom, a drag 200
                    // by 100 pixels covers 100 by 50 layout units.
                    int x = p1.X > p2.X ? p2.X : p1.X;
                    int y = p1.Y > p2.Y ? p2.Y : p1.Y;
                    x = (int)((x - rulerZeroX - GetRulerSize()) / (ownerChildLayout.vop.scalePercent / 100f));
                    y = (int)((y - rulerZeroY - GetRulerSize()) / (ownerChildLayout.vop.scalePercent / 100f));
                    int width = Math.Abs(p1.X - p2.X);
                    int height = Math.Abs(p1.Y - p2.Y);
                    width = (int)(width / (ownerChildLayout.vop.scalePercent / 100f));
                    height = (int)(height / (ownerChildLayout.vop.scalePercent / 100f));
                    List<ItemGroup> aGroup = new List<ItemGroup>();
                    // Groups are tested from the last index to the first, and each group for which
                    // IncludeArea is true is activated on its own. A group holding exactly one
                    // item also selects that item in the tree and its preset column, once per such
                    // group, in that descending order.
                    if (ownerChildLayout.groups[i].IncludeArea(x, y, width, height) == true)
                    {
                        aGroup.Add(ownerChildLayout.groups[i]);
                    }
                    ownerChildLayout.AddActived(aGroup);
                    if (aGroup.Count == 1)
                    {
                        List<LayoutItemBase> items = aGroup[0].GetAllItems();
                        if (items.Count == 1)
                        {
                            owner.owner.SelectItemTree(items[0]);
                            MainFormNeoX.GetForm().GetPresetControl().SelectColumn(items[0].itemBase.id);
                        }
                    }
                }
                choicing = false;
            }
            //移動中だった時の処理
            if (readOnly == false)
            {
                // End of a move: the cursor and the move offsets are reset.
                if (moving == true)
                {
                    moving = false;
                    label.Cursor = Cursors.Arrow;
                    cursor = label.Cursor;
                    xmove = 0;
                    ymove = 0;
                    // For free-size and free-barcode layouts, the selection is rebuilt from
                    // top-level groups. For each selected item, the first group in groups that
                    // contains it and is not yet listed is added, so selected subgroups are
                    // replaced by their top-level groups.
                    if (ownerChildLayout.header.isFreeSize || ownerChildLayout.header.isFreeBarcode)
                    {
                        List<ItemGroup> actives = ownerChildLayout.GetActivedGroups();
                        List<LayoutItemBase> items = new List<LayoutItemBase>();
                        foreach (ItemGroup item in actives)
                        {
                            List<LayoutItemBase> dest = item.GetAllItems();
                            items.AddRange(dest.ToArray());
                        }
                        actives = new List<ItemGroup>();
                        foreach (LayoutItemBase item in items)
                        {
                            foreach (ItemGroup ig in ownerChildLayout.groups)
                            {
                                List<LayoutItemBase> tmp = ig.GetAllItems();
                                if (ChildLayout.ContainsItem(tmp, item) == true)
                                {
                                    if (actives.Contains(ig) == false)
                                    {
                                        actives.Add(ig);
                                        break;
                                    }
                                }
                            }
                        }
                        ownerChildLayout.ClearActived();
                        ownerChildLayout.SetActived(actives);
                    }
                    ownerChildLayout.area1.isMoving = false;
                    ownerChildLayout.area2.isMoving = false;

                    //移動・サイズ変更したアイテムがあったかどうかをここで戻しています
                    if (isItemMoved == true)
                    {
                        // Only an actual move, recorded in isItemMoved, relinks the free-size or
                        // free-barcode items and adds an undo step. A click without movement
                        // records nothing.
                        if( ownerChildLayout.header.isFreeSize)
                        {
                            ownerChildLayout.freeSize.ResetItemUpLink();
                        }
                        if (ownerChildLayout.header.isFreeBarcode)
                        {
                            ownerChildLayout.freeBarcode.ResetItemUpLink();
                        }
                        MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                        isItemMoved = false;
                    }
                }
            }
            if (readOnly == false)
            {
                if (adding == true)
                {
                    {
                        // Adding an item is finished only when addItemString is not empty. The
                        // steps depend on which kind of item is being added.
                        List<ItemGroup> list = ownerChildLayout.GetAllGroup();
                        if (AddItemBar.addItem.addItemString != "")
                        {
                            if (AddItemBar.addItem.addItemString == AddItemStatus.AddRec)
                            {
                                LineItem li = (LineItem)AddItemBar.addItem.newItems[0];
                                // A rectangle less than 12 units wide or high is given a default
                                // size of 80 in both directions. Example: x 100 with endX 105
                                // becomes endX 180, and endY becomes y+80.
                                if (Math.Abs(li.item.x - li.item.endX) < 12 || Math.Abs(li.item.y - li.item.endY) < 12)
                                {
                                    li.item.endX = (short)(li.item.x + 80);
                                    li.item.endY = (short)(li.item.y + 80);
                                }
                                li.owner = ownerChildLayout;
                                li.MakeSize(et);
                                ownerChildLayout.ResizeAllItemGroup();
                            }
                            if (AddItemBar.addItem.addItemString == AddItemStatus.AddLine ||
                                AddItemBar.addItem.addItemString == AddItemStatus.AddLine2)
                            {
                                // MakeSize runs first. A line with no length then has endX moved
                                // one unit, and a purely horizontal or vertical line has isOpliqe
                                // cleared. The group holding the new line's id is resized
                                // afterwards.
                                LineItem li = (LineItem)AddItemBar.addItem.newItems[0];
                                li.owner = ownerChildLayout;
                                li.MakeSize(et);
                                if (li.item.x == li.item.endX && li.item.y == li.item.endY)
                                {
                                    li.item.endX++;
                                }
                                if (li.item.x == li.item.endX || li.item.y == li.item.endY)
                                {
                                    li.isOpliqe = false;
                                }
                                foreach (ItemGroup ig in list)
                                {
                                    if (ig.item != null)
                                    {
                                        if (ig.item.itemBase.id == li.item.id)
                                        {
                                            ig.Resize();
                                        }
                                    }
                                }
                            }
                            if (AddItemBar.addItem.addItemString == AddItemStatus.AddPrintCopy)
                            {
                                // Both print copy areas are reset for the current rotation, and
                                // the area still marked isAdding is finished; if both are marked,
                                // area2 wins. An area under 12 units in either direction becomes
                                // 12 by 12, with its print position one past the end, e.g. xStart
                                // 50 gives xEnd 62 and xPrint 63.
                                ownerChildLayout.area1.Reset(ownerChildLayout.rotation);
                                ownerChildLayout.area2.Reset(ownerChildLayout.rotation);
                                PrintAreaCopy show = null;
                                if (ownerChildLayout.area1.isAdding == true)
                                {
                                    show = ownerChildLayout.area1;
                                }
                                if (ownerChildLayout.area2.isAdding == true)
                                {
                                    show = ownerChildLayout.area2;
                                }
                                if (show != null)
                                {
                                    PrintAreaCopy pac = show;
                                    if (Math.Abs(pac.area.xStart - pac.area.xEnd) < 12 || Math.Abs(pac.area.yStart - pac.area.yEnd) < 12)
                                    {
                                        pac.area.xEnd = (short)(pac.area.xStart + 12);
                                        pac.area.yEnd = (short)(pac.area.yStart + 12);
                                        pac.area.xPrint = (short)(pac.area.xEnd + 1);
                                        pac.area.yPrint = (short)(pac.area.yEnd + 1);
                                    }
                                    show.isAdding = false;
                                    show.isActivedArea = true;
                                }
                            }
                            // The new items become the selection. Barcode and UserNo discount
                            // items and Tax and PrintPage special items get DISCOUNT_GROUP_NONE;
                            // every other new item takes the layout's currentDiscount.
                            modified = true;
                            ownerChildLayout.ClearActived();
                            ownerChildLayout.SetActived(AddItemBar.addItem.newItems);
                            AddItemBar.addItem.newItems.ForEach((a) =>
                            {
                                if (
                                    (a as DiscountItem != null && (
                                        (a as DiscountItem).item.type == DiscountItemType.Barcode ||
                                        (a as DiscountItem).item.type == DiscountItemType.UserNo
                                    )) ||
                                    (a as SpecialItem != null &&
                                        ((a as SpecialItem).item.specialType == SpecialItemTypeEnum.Tax ||
                                        (a as SpecialItem).item.specialType == SpecialItemTypeEnum.PrintPage))
                                    )
                                {
                                    a.itemBase.discountGroup = DiscountGroupsEnum.DISCOUNT_GROUP_NONE;
                                }
                                else
                                {
                                    a.itemBase.discountGroup = ownerChildLayout.currentDiscount;
                                }
                            });
                            // Preset columns are added for the new items and the item tree is
                            // rebuilt. When exactly one item was added, its column and tree node
                            // are selected.
                            PresetControl pre = MainFormNeoX.GetForm().GetPresetControl();
                            pre.SetColumnAddProperty(AddItemBar.addItem.newItems);
                            owner.owner.RefreshItemTreeEx(ownerChildLayout);
                            if (AddItemBar.addItem.newItems.Count == 1)
                            {
                                pre.SelectColumn(AddItemBar.addItem.newItems[0].itemBase.id);
                                owner.owner.SelectItemTree(AddItemBar.addItem.newItems[0]);
                            }
                            // The shared AddItemBar.addItem state and the pending image are
                            // cleared here, so the next add starts from an empty state.
                            AddItemBar.addItem.addItemString = "";
                            AddItemBar.addItem.newItems.Clear();
                            AddItemBar.addItem.newImage = null;
                            AddItemBar.addItem.curseBmp = null;
                            cursor = Cursors.Arrow;
                            label.Cursor = Cursors.Arrow;
                            owner.ReleaseAddImageBMP();

                            //プレビューを再描画
                            PartnerData param = ownerChildLayout.owner.owner.owner;
                            // The preview is refilled from the preset's current row only when that
                            // row exists. Example: with 3 rows, curRowIndex 3 falls back to
                            // RefreshData without data, and so does a missing preset.
                            Preset preset = param.GetPreset(ownerChildLayout.owner.header.id);
                            int rowIndex = -1;
                            if (preset == null || preset.curRowIndex < 0 || preset.curRowIndex >= preset.data.Rows.Count)
                            {
                                rowIndex = -1;
                            }
                            else
                            {
                                rowIndex = preset.curRowIndex;
                            }
                            if (rowIndex < 0)
                            {
                                ownerChildLayout.RefreshData(et);
                            }
                            else
                            {
                                ownerChildLayout.RefreshData(preset, rowIndex, param.tableManager, et);
                            }
                        }
                        // adding is cleared even when addItemString was empty. The undo step then
                        // receives the current preset, plus the image manager only when
                        // isModifyImageMng is set.
                        adding = false;
                        if (ownerChildLayout.header.isFreeSize)
                        {
                            ownerChildLayout.freeSize.ResetItemUpLink();
                        }
                        if (ownerChildLayout.header.isFreeBarcode)
                        {
                            ownerChildLayout.freeBarcode.ResetItemUpLink();
                        }
                        MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout(MainFormNeoX.GetForm().method.undo.GetCurrentPreset(),
                            (isModifyImageMng ? DataCenter.GetData().GetCurrentPartnerData().imageManager : null ));
                    }
                }
            }

            //リサイズ中だった時の処理
            if (readOnly == false)
            {
                // A resize is finished only when rsztoward is nonzero. Groups that are resizing
                // but not IsPrintOut keep their isResizing flag.
                if (resizing == true && rsztoward != 0)
                {
                    resizing = false;
                    label.Cursor = Cursors.Arrow;
                    rsztoward = 0;

                    List<TextItem> textColorChangeTarget = new List<TextItem>();
                    foreach (ItemGroup ig in ownerChildLayout.groups)
                    {
                        if (ig.isResizing == true)
                        {
                            if (ig.IsPrintOut() == true)
                            {
                                if (ig.item != null)
                                {
                                    ig.item.EndResize(et);
                                    modified = true;
                                    ig.Resize();

                                    // Resized text items are collected so that their preset column
                                    // colours are refreshed after the loop.
                                    TextItem ti = ig.item as TextItem;
                                    if (ti != null)
                                    {
                                        textColorChangeTarget.Add(ti);
                                    }
                                }
                                ig.isResizing = false;
                            }
                        }
                    }

                    // changedPresetColor becomes true as soon as one text item was resized, and it
                    // decides whether the current preset is passed to undo.
                    bool changedPresetColor = false;
                    foreach (TextItem ti in textColorChangeTarget)
                    {
                        changedPresetColor = true;
                        MainFormNeoX.GetForm().GetPresetControl().ShowColumnColor(ti.item.id, true);
                    }
                    // The || short-circuits, so area2 is asked only when area1 reports no active
                    // print area. Either one marks the layout modified.
                    Rectangle rect;
                    if ((
                        ownerChildLayout.area1.GetActivedPrintArea(out rect) ||
                        ownerChildLayout.area2.GetActivedPrintArea(out rect))
                        )
                    {
                        modified = true;
                    }

                    //移動・サイズ変更したアイテムがあったかどうかをここで戻しています
                    if (isItemResized == true)
                    {
                        if (ownerChildLayout.header.isFreeSize)
                        {
                            ownerChildLayout.freeSize.ResetItemUpLink();
                        }
                        if (ownerChildLayout.header.isFreeBarcode)
                        {
                            ownerChildLayout.freeBarcode.ResetItemUpLink();
                        }
                        // The image manager goes into the undo step only when oldImgMng exists and
                        // differs from the current manager. After the step, the saved oldImgMng is
                        // disposed and cleared.
                        bool isEqual = (oldImgMng != null && !oldImgMng.Equals(ownerChildLayout.owner.owner.owner.imageManager));
                        MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout(isEqual? ownerChildLayout.owner.owner.owner.imageManager : null, changedPresetColor? MainFormNeoX.GetForm().method.undo.GetCurrentPreset():null);
                        isItemResized = false;
                        oldImgMng.Dispose();
                        oldImgMng = null;
                    }
                }
            }
            if (readOnly == false)
            {
                if (ownerChildLayout.header.isFreeSize)
                {
                    // Releasing after a cut line drag stops the drag, relinks the items and
                    // records an undo step. This requires both resizingCutline and resizeCutline
                    // to be set.
                    if (ownerChildLayout.freeSize.resizingCutline == true && ownerChildLayout.freeSize.resizeCutline == true)
                    {
                        ownerChildLayout.freeSize.resizingCutline = false;
                        modified = true;
                        ownerChildLayout.freeSize.ResetItemUpLink();
                        MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout();
                    }
                }
            }
            // The view is repainted on every release, including read-only ones and releases where
            // no gesture was active.
            this.RefreshView();
            showCurror = true;

            List<ItemGroup> activedGroup = ownerChildLayout.GetActivedGroups();
            bool callMouseUpEvent = false;
            if (LayoutViewMouseUp != null)
            {
                LayoutViewMouseUpEventArgs ee = new LayoutViewMouseUpEventArgs();
                ee.layout = ownerChildLayout;

                // The event carries one item: the first non-top, isSecondActived subgroup with an
                // item across all active groups. The found flag stops the search after that first
                // match. When there is no such subgroup, every item of every active group is sent.
                bool found = false;
                foreach (ItemGroup ig in activedGroup)
                {
                    List<ItemGroup> legGroup = ig.GetAllGroups();
                    if (found == false)
                    {
                        foreach (ItemGroup ig2 in legGroup)
                        {
                            if (ig2.isTopGroup == false)
                            {
                                if (ig2.isSecondActived == true)
                                {
                                    if (ig2.item != null)
                                    {
                                        found = true;
                                        ee.items.Add(ig2.item);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                if (found == false)
                {
                    List<LayoutItemBase> itemsC = new List<LayoutItemBase>();
                    foreach (ItemGroup ig in activedGroup)
                    {
                        itemsC.AddRange(ig.GetAllItems());
                    }
                    ee.items.AddRange(itemsC);
                }
                LayoutViewMouseUp(this, ee);
                callMouseUpEvent = true;
            }
            // isShowSmallProFormOnMouseClick is set on every release and cleared when the picture
            // box loses focus. The property panel is reset only when no LayoutViewMouseUp handler
            // was attached.
            MainFormNeoX.GetForm().ResetRibbonToolBarButton();
            owner.owner.isShowSmallProFormOnMouseClick = true;
            if (callMouseUpEvent == false)
            {
                owner.owner.ShowProperty(null, false);
            }
        }

        private void LabelPic_LostFocus(object sender, EventArgs e)
        {
            owner.owner.isShowSmallProFormOnMouseClick = false;
        }

        public void ReleaseAddImageBMP()
        {
            // newBMP is disposed and set to null, so a second call finds null and does nothing.
            if (newBMP != null)
            {
                newBMP.Dispose();
                newBMP = null;
            }
        }
    }
}
