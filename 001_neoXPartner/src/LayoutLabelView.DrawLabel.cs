/*
 * Paints the static layers of a label-layout editor page onto a Graphics surface: the paper with
 * its gap, the white label body, an optional background image, margin strips, free-size cut lines,
 * a grid, borders and a rendered copy of the printable items. Each method reads the current label
 * from ownerChildLayout. For R90 and R270 layouts, each method first calls Copy() and then
 * RotationLabel once or three times. In those two rotations width and height are swapped against
 * GetHeightD/GetHeightF. Most positions are offset by rulerSize plus rulerZeroX/rulerZeroY, and
 * label sizes are scaled by scalePercent/100 and a fixed 11.8 factor.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
    {
        /// <summary>
        /// Renders every printed item into an offscreen bitmap and hands it, with the two
        /// print-area copy settings, to the DrawPrintAreaCopy overload. Bitmap size is the label
        /// size times scalePercent/100. For example, widthD 400 at scalePercent 50 gives a 200 px
        /// wide bitmap.
        /// </summary>
        void DrawPrintAreaCopy(Graphics g)
        {
            // The guard tests owner, while the rest of the method reads ownerChildLayout.
            if (owner == null)
                return;

            PrintAreaCopy area1 = ownerChildLayout.area1;
            PrintAreaCopy area2 = ownerChildLayout.area2;
            // Nothing is rendered unless at least one of the two areas is marked used, so the
            // bitmap is only built when it will be drawn.
            if (!area1.area.isUsed && !area2.area.isUsed)
                return;

            float dirZoom = ownerChildLayout.vop.scalePercent;            
            
            // R90 rotates the copied label once and R270 rotates it three times. R0 and R180 use
            // the label exactly as GetLabel returns it.
            PartnerLabel l = ownerChildLayout.GetLabel();

            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                l = l.Copy();
                l.RotationLabel();
            }
            
            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                l = l.Copy();
                l.RotationLabel();
                l.RotationLabel();
                l.RotationLabel();
            }            

            Bitmap printBimap = null;
            // The label width pairs with the layout height from GetHeightD. In rotated layouts the
            // roles swap: width comes from GetHeightD and height from the rotated label's heightD.
            int l_widthD = (int)l.widthD;
            int l_heightD =  (int)ownerChildLayout.GetHeightD();
            if (ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
            {
                l_widthD = (int)ownerChildLayout.GetHeightD();
                l_heightD = (int)l.heightD;
            }
            // The (int) casts truncate, so a width of 401 at scalePercent 50 yields 200 px, not
            // 201.
            printBimap = new Bitmap((int)(l_widthD * dirZoom / 100),
                                    (int)(l_heightD * dirZoom / 100));
            Graphics printbg = Graphics.FromImage(printBimap);
            printbg.FillRectangle(Brushes.White, new Rectangle(0, 0, printBimap.Width, printBimap.Height));
            // The item-border flag is global, so it is switched off only while items paint into
            // the bitmap and is put back afterwards. Otherwise editor borders would appear in the
            // rendered copy.
            bool isOld = MainUISetting.isShowItemBorder;
            MainUISetting.isShowItemBorder = false;
            LayoutItemBaseCollection collc = ownerChildLayout.items;
            foreach (LayoutItemBase item in collc)
            {
                // Items hidden in the layout are left out, and so are the three print-out modes
                // that hide the item on paper. This matches what actually prints.
                if (item.IsHideInLayout())
                    continue;
                ItemPrintOutEnum ItemPrintOut = item.GetPrintOutEnum();
                if (ItemPrintOut == ItemPrintOutEnum.HideAndInputBeforePrint ||
                    ItemPrintOut == ItemPrintOutEnum.FormulaHide ||
                    ItemPrintOut == ItemPrintOutEnum.FormulaHideAndInputBeforePrint)
                    continue;
                // Items paint at the same zoom used to size the bitmap, so their coordinates fit
                // inside it.
                item.Paint(printbg, dirZoom, et);
            }

            // The bitmap was prefilled white, so making white transparent lets only item pixels
            // show. Any pure white an item draws itself also becomes transparent.
            printBimap.MakeTransparent(Color.White);
            printbg.Dispose();
            MainUISetting.isShowItemBorder = isOld;

            // The overload draws relative to the label origin, so the origin is moved past the
            // rulers and moved back by the exact negation. This leaves g's transform as it was on
            // entry.
            g.TranslateTransform(rulerZeroX + rulerSize, rulerZeroY + rulerSize);
            DrawPrintAreaCopy(area1, area2, g, dirZoom, printBimap );                       
            g.TranslateTransform(-rulerZeroX - rulerSize, -rulerZeroY - rulerSize);

            printBimap.Dispose();
        }

        /// <summary>
        /// Draws the label's embedded image scaled onto the label area. For two-page headers it
        /// also draws a second copy. Every exception is caught and ignored, so a failed decode or
        /// draw simply leaves the image off.
        /// </summary>
        void DrawBackgroudImage(Graphics g)
        {
            try
            {
                // Free-size and free-barcode layouts never show a background image.
                if (ownerChildLayout.header.isFreeSize || ownerChildLayout.header.isFreeBarcode)
                    return;

                PartnerLabel l = ownerChildLayout.GetLabel();
                
                if (ownerChildLayout.rotation == LabelRotation.R90)
                {
                    l = l.Copy();
                    l.RotationLabel();
                }                

                if (ownerChildLayout.rotation == LabelRotation.R270)
                {
                    l = l.Copy();
                    l.RotationLabel();
                    l.RotationLabel();
                    l.RotationLabel();
                }               

                // Labels that do not use an image stop here, before any decode work.
                if (!l.isUseImage)
                {
                    return;
                }

                // The image is decoded only when backGroudImage is null. After that the cached
                // Bitmap is reused and imageData is not reread. If decoding throws, the cache
                // stays null and the next paint tries again.
                if (ownerChildLayout.backGroudImage == null)
                {
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream(l.imageData))
                    {
                        // Copying into a new Bitmap lets the MemoryStream and source Image be
                        // disposed. GDI+ images made by FromStream need their stream kept open for
                        // their lifetime.
                        using (Image src = Image.FromStream(ms))
                            ownerChildLayout.backGroudImage = new Bitmap(src);
                    }
                }

                // Converts label units to pixels. For example, at scalePercent 150, ratio1 = 1.5 ×
                // 11.8 = 17.7, so a 50-unit-wide label spans 885 px.
                float ratio1 = ownerChildLayout.vop.scalePercent / 100 * 11.8f;

                if (ownerChildLayout.backGroudImage != null)
                {
                    // The whole source image is stretched to the label's widthF × heightF at the
                    // current zoom, so the image's own aspect ratio is not kept.
                    RectangleF layoutRect = new RectangleF(rulerSize + rulerZeroX, rulerSize + rulerZeroY,
                           l.label.widthF * ratio1, l.label.heightF * ratio1);
                    RectangleF imageRect = new RectangleF(0, 0, ownerChildLayout.backGroudImage.Width,
                        ownerChildLayout.backGroudImage.Height);
                    g.DrawImage(ownerChildLayout.backGroudImage, layoutRect, imageRect, GraphicsUnit.Pixel);

                    // The second copy's placement depends on rotation. R90 and R270 put it to the
                    // right, one label width along. R0 and R180 put it below, one label height
                    // down. DrawLabelMargin and DrawLabelBorder use the same offsets.
                    switch (ownerChildLayout.rotation)
                    {
                        case LabelRotation.R270:
                            if (ownerChildLayout.header.isTowPages)
                            {
                                RectangleF towlayoutRect = new RectangleF(
                                    rulerSize + rulerZeroX + l.label.widthF * ratio1, rulerSize + rulerZeroY,
                                    l.label.widthF * ratio1, l.label.heightF * ratio1);
                                RectangleF towimageRect = new RectangleF(0, 0, ownerChildLayout.backGroudImage.Width,
                                    ownerChildLayout.backGroudImage.Height);
                                g.DrawImage(ownerChildLayout.backGroudImage, towlayoutRect, towimageRect, GraphicsUnit.Pixel);
                            }
                            break;
                        case LabelRotation.R90:
                            if (ownerChildLayout.header.isTowPages)
                            {
                                RectangleF towlayoutRect = new RectangleF(
                                    rulerSize + rulerZeroX + l.label.widthF * ratio1, rulerSize + rulerZeroY,
                                    l.label.widthF * ratio1, l.label.heightF * ratio1);
                                RectangleF towimageRect = new RectangleF(0, 0, ownerChildLayout.backGroudImage.Width,
                                    ownerChildLayout.backGroudImage.Height);
                                g.DrawImage(ownerChildLayout.backGroudImage, towlayoutRect, towimageRect, GraphicsUnit.Pixel);
                            }
                            break;
                        // For R180 and R0, a 40-unit-high label at scalePercent 100 places the
                        // second image 472 px below the first.
                        case LabelRotation.R180:
                            if (ownerChildLayout.header.isTowPages)
                            {
                                RectangleF towlayoutRect = new RectangleF(
                                    rulerSize + rulerZeroX, rulerSize + rulerZeroY + l.label.heightF * ratio1,
                                    l.label.widthF * ratio1, l.label.heightF * ratio1);
                                RectangleF towimageRect = new RectangleF(0, 0, ownerChildLayout.backGroudImage.Width,
                                    ownerChildLayout.backGroudImage.Height);
                                g.DrawImage(ownerChildLayout.backGroudImage, towlayoutRect, towimageRect, GraphicsUnit.Pixel);
                            }
                            break;
                        case LabelRotation.R0:
                            if (ownerChildLayout.header.isTowPages)
                            {
                                RectangleF towlayoutRect = new RectangleF(
                                    rulerSize + rulerZeroX, rulerSize + rulerZeroY + l.label.heightF * ratio1,
                                    l.label.widthF * ratio1, l.label.heightF * ratio1);
                                RectangleF towimageRect = new RectangleF(0, 0, ownerChildLayout.backGroudImage.Width,
                                    ownerChildLayout.backGroudImage.Height);
                                g.DrawImage(ownerChildLayout.backGroudImage, towlayoutRect, towimageRect, GraphicsUnit.Pixel);
                            }
                            break;
                    }
                }
            }
            catch            
            {

            }
            
        }

        /// <summary>
        /// Draws light-gray grid lines across the label area every MainUISetting.layoutGridWidth
        /// units. layoutGridWidth must be positive for either loop to end.
        /// </summary>
        void DrawGrid(Graphics g)
        {
            PartnerLabel l = ownerChildLayout.GetLabel();

            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                l = l.Copy();
                l.RotationLabel();
            }

            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                l = l.Copy();
                l.RotationLabel();
                l.RotationLabel();
                l.RotationLabel();
            }

            // Lines are drawn from a zero origin, so the origin is shifted past the rulers here
            // and shifted back by the same amount at the end.
            g.TranslateTransform(rulerZeroX + rulerSize, rulerZeroY + rulerSize);


            Pen P = new Pen(Brushes.LightGray);
            // Unlike ratio1 elsewhere, ratio leaves out the 11.8 factor, which is applied per
            // coordinate in the DrawLine calls.
            float ratio = ownerChildLayout.vop.scalePercent / 100;
            float drawXF = 0;
            float drawYF = ownerChildLayout.GetHeightF();
            float drawEndWidthF = l.label.widthF;
            if (ownerChildLayout.rotation == LabelRotation.R90 || ownerChildLayout.rotation == LabelRotation.R270)
            {
                drawEndWidthF = ownerChildLayout.GetHeightF();
                drawYF = l.label.heightF;
            }
            // The comparison is strict, so no line is drawn at the far edge. For example, width 50
            // with grid width 5 gives vertical lines at 0, 5 … 45. At scalePercent 100 those sit
            // at 0, 59 … 531 px.
            while (drawXF < drawEndWidthF)
            {
                g.DrawLine(P, drawXF * 11.8f * ratio, 0, drawXF * 11.8f * ratio, drawYF * 11.8f * ratio);
                drawXF += MainUISetting.layoutGridWidth;
            }

            // Horizontal lines span the full drawEndWidthF and stop just short of drawYF,
            // mirroring the vertical loop.
            float drawY = 0;
            while (drawY < drawYF)
            {
                g.DrawLine(P, 0, drawY * 11.8f * ratio, drawEndWidthF * 11.8f * ratio, drawY * 11.8f * ratio);
                drawY += MainUISetting.layoutGridWidth;
            }
            P.Dispose();

            g.TranslateTransform(-rulerZeroX - rulerSize, -rulerZeroY - rulerSize);

        }

        /// <summary>
        /// Fills and outlines the paper area: the label plus its gap, shaded light cyan. The
        /// rectangle starts at rulerSize only, without the rulerZeroX/rulerZeroY offsets the other
        /// layers add.
        /// </summary>
        void DrawPaper(Graphics g)
        {
            PartnerLabel l = ownerChildLayout.GetLabel();
            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                l = l.Copy();
                l.RotationLabel();
            }
            
            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                l = l.Copy();
                l.RotationLabel();
                l.RotationLabel();
                l.RotationLabel();
            }            

            Pen P = new Pen(Brushes.Black);
            float ratio = ownerChildLayout.vop.scalePercent / 100;            
            l.GetLabelDot(0);                    
                                
            // Sizes here come from the dot-based widthD/heightD and gapD, scaled only by
            // scalePercent/100, not by the 11.8 factor.
            float l_widthD = l.widthD;
            float l_heightD = ownerChildLayout.GetHeightD() ;
            if (ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
            {
                l_widthD= ownerChildLayout.GetHeightD();
                l_heightD = l.heightD;
            }

            // The gap is added along the axis where consecutive labels follow each other. That is
            // the width in R90/R270 and the height otherwise. For example, widthD 400 with gapD 24
            // at ratio 1.5 gives 636 px.
            if (ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
            {
                g.FillRectangle(Brushes.LightCyan, rulerSize, rulerSize,
                   Convert.ToInt32((l_widthD + l.gapD) * ratio), Convert.ToInt32(l_heightD * ratio));
                g.DrawRectangle(P, rulerSize, rulerSize,
                   Convert.ToInt32((l_widthD + l.gapD) * ratio), Convert.ToInt32(l_heightD * ratio));
            }
            else
            {
                // Convert.ToInt32 rounds to the nearest integer, with ties going to even, instead
                // of truncating like the casts in DrawPrintAreaCopy.
                g.FillRectangle(Brushes.LightCyan, rulerSize, rulerSize, Convert.ToInt32(l_widthD * ratio), Convert.ToInt32((l_heightD + l.gapD) * ratio));
                g.DrawRectangle(P, rulerSize, rulerSize, Convert.ToInt32(l_widthD * ratio), Convert.ToInt32((l_heightD + l.gapD) * ratio));
            }

            P.Dispose();
        }

        /// <summary>
        /// Shades the non-printable margins with a semi-transparent gray (alpha 160). Free-size
        /// layouts also get cut-line bands, an opaque tail area and cut icons. Two-page layouts get
        /// a second set of margins. Because DrawLabel fills opaque white over the same area, these
        /// strips only show if they are painted after it.
        /// </summary>
        void DrawLabelMargin(Graphics g)
        {
            PartnerLabel l = ownerChildLayout.GetLabel();            
            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                l = l.Copy();
                l.RotationLabel();
            }                

            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                l = l.Copy();
                l.RotationLabel();
                l.RotationLabel();
                l.RotationLabel();
            }                        

            // Each margin is converted to pixels with the same scalePercent/100 × 11.8 factor. For
            // example, topMarginF 2 at scalePercent 100 gives 23.6 px.
            float ratio1 = ownerChildLayout.vop.scalePercent / 100 * 11.8f;
            float top = l.label.topMarginF * ownerChildLayout.vop.scalePercent / 100 * 11.8f;
            float bottom = l.label.bottomMarginF * ownerChildLayout.vop.scalePercent / 100 * 11.8f;
            // With the page turned 180 degrees the printed top is the label's bottom, so the top
            // and bottom margins trade places.
            if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
            {
                float tm = top;
                top = bottom;
                bottom = tm;
            }
            float left = l.label.leftMarginF * ownerChildLayout.vop.scalePercent / 100 * 11.8f;
            float right = l.label.rightMarginF * ownerChildLayout.vop.scalePercent / 100 * 11.8f;

            // Left and right are swapped only for a Dir180 page in a rotated layout. In R0/R180
            // layouts they stay as given.
            if (ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
            {
                if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
                {
                    float t = left;
                    left = right;
                    right = t;
                }
            }

            

            // All strips are positioned from the label's on-screen origin past the rulers.
            float drawX = rulerSize + rulerZeroX;
            float drawY = rulerSize + rulerZeroY;
            float drawEndWidthF = l.label.widthF * 11.8f * ownerChildLayout.vop.scalePercent / 100;
            float drawEndHeightF = l.label.heightF * 11.8f * ownerChildLayout.vop.scalePercent / 100;

            // The four strips form a pinwheel with no overlap. Top covers x from 0 to W−right.
            // Left covers the rest of the height below top. Bottom runs from left to the full
            // width. Right runs from 0 to H−bottom. Each corner is tinted once, so the alpha does
            // not double up.
            if (ownerChildLayout.header.isFreeSize)
            {
                Pen p = new Pen(Brushes.Black);
                SolidBrush backColor = new SolidBrush(Color.FromArgb(171, 168, 153));
                SolidBrush backColor1 = new SolidBrush(Color.FromArgb(160, 171, 168, 153));

                g.FillRectangle(backColor1, new Rectangle((Convert.ToInt32(drawX)),
                  (Convert.ToInt32(drawY)), (Convert.ToInt32(drawEndWidthF - right)), Convert.ToInt32(top)));
                g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX), Convert.ToInt32(drawY + top),
                  Convert.ToInt32(left), (Convert.ToInt32(drawEndHeightF - top))));
                g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + left), Convert.ToInt32(drawY + drawEndHeightF - bottom),
                  (Convert.ToInt32(drawEndWidthF - left)), Convert.ToInt32(bottom)));
                g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + drawEndWidthF - right), Convert.ToInt32(drawY),
                  (Convert.ToInt32(right)), (Convert.ToInt32(drawEndHeightF - bottom))));

                // Cut locations are scaled by scalePercent/100 only, without the 11.8 factor, so
                // they are in different units from the margins.
                if (ownerChildLayout.freeSize.cutLineLoc.Count > 0)
                {
                    for (int i = 0; i < ownerChildLayout.freeSize.cutLineLoc.Count; i++)
                    {
                        // At each cut, a top-margin band is drawn just below the cut and a
                        // bottom-margin band just above it. This shows the margins of the pieces
                        // on either side.
                        int ii = ownerChildLayout.freeSize.cutLineLoc[i];
                        int yy = (int)(ii * ownerChildLayout.vop.scalePercent / 100);
                        g.FillRectangle(backColor1, new Rectangle((Convert.ToInt32(drawX)),
                            (Convert.ToInt32(drawY + yy)), (Convert.ToInt32(drawEndWidthF - right)), Convert.ToInt32(top)));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + left), Convert.ToInt32(drawY + yy - bottom),
                          (Convert.ToInt32(drawEndWidthF - right)), Convert.ToInt32(bottom)));
                    }

                    // The last entry in cutLineLoc is taken as the final cut. The scaled value is
                    // compared with GetHeightD() before the area below it is filled with the
                    // opaque gray brush.
                    int last = (int)(ownerChildLayout.freeSize.cutLineLoc[ownerChildLayout.freeSize.cutLineLoc.Count - 1] * ownerChildLayout.vop.scalePercent / 100);
                    if (last < ownerChildLayout.GetHeightD())
                    {
                        g.FillRectangle(backColor, new Rectangle((Convert.ToInt32(drawX)),
                            (Convert.ToInt32(drawY + last)), (Convert.ToInt32(drawEndWidthF)), Convert.ToInt32(ownerChildLayout.GetHeightD() * ownerChildLayout.vop.scalePercent / 100 - last)));
                    }

                    // Cut icons are drawn in a separate pass after all fills, so no band paints
                    // over them. Each icon is centered vertically on its cut line at the label's
                    // left edge.
                    for (int i = 0; i < ownerChildLayout.freeSize.cutLineLoc.Count; i++)
                    {
                        int ii = ownerChildLayout.freeSize.cutLineLoc[i];
                        int yy = (int)(ii * ownerChildLayout.vop.scalePercent / 100);
                        g.DrawImage(PartnerRes.cut_freesize, drawX, drawY + yy - PartnerRes.cut_freesize.Height / 2);
                    }
                }

                backColor.Dispose();
                backColor1.Dispose();
                p.Dispose();
            }
            else
            {
                Pen p = new Pen(Brushes.Black);
                SolidBrush backColor = new SolidBrush(Color.FromArgb(171, 168, 153));
                SolidBrush backColor1 = new SolidBrush(Color.FromArgb(160, 171, 168, 153));

                g.FillRectangle(backColor1, new Rectangle((Convert.ToInt32(drawX)),
                   (Convert.ToInt32(drawY)), (Convert.ToInt32(drawEndWidthF - right)), Convert.ToInt32(top)));
                g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX), Convert.ToInt32(drawY + top),
                   Convert.ToInt32(left), (Convert.ToInt32(drawEndHeightF - top))));
                g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + left), Convert.ToInt32(drawY + drawEndHeightF - bottom),
                   (Convert.ToInt32(drawEndWidthF - left)), Convert.ToInt32(bottom)));
                g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + drawEndWidthF - right), Convert.ToInt32(drawY),
                  (Convert.ToInt32(right)), (Convert.ToInt32(drawEndHeightF - bottom))));         

                // 2copy
                if (ownerChildLayout.rotation == LabelRotation.R90 ||
                    ownerChildLayout.rotation == LabelRotation.R270)
                {
                    // In rotated layouts the second page sits one label width to the right. Each
                    // strip is shifted by drawEndWidthF, and the right strip starts at 2 × width −
                    // right.
                    if (ownerChildLayout.header.isTowPages)
                    {
                        g.FillRectangle(backColor1, new Rectangle((Convert.ToInt32(drawX + drawEndWidthF)),
                           (Convert.ToInt32(drawY)), (Convert.ToInt32(drawEndWidthF - right)), Convert.ToInt32(top)));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + drawEndWidthF), Convert.ToInt32(drawY + top),
                           Convert.ToInt32(left), (Convert.ToInt32(drawEndHeightF - top))));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + left + drawEndWidthF), Convert.ToInt32(drawY + drawEndHeightF - bottom),
                           (Convert.ToInt32(drawEndWidthF - left)), Convert.ToInt32(bottom)));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + 2 * drawEndWidthF - right), Convert.ToInt32(drawY),
                          (Convert.ToInt32(right)), (Convert.ToInt32(drawEndHeightF - bottom))));
                    }
                }
                else
                {
                    // Otherwise the second page sits one label height below, and each strip's y is
                    // shifted by drawEndHeightF.
                    if (ownerChildLayout.header.isTowPages)
                    {
                        g.FillRectangle(backColor1, new Rectangle((Convert.ToInt32(drawX)),
                           (Convert.ToInt32(drawY + drawEndHeightF)), (Convert.ToInt32(drawEndWidthF - right)), Convert.ToInt32(top)));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX), Convert.ToInt32(drawY + top + drawEndHeightF),
                           Convert.ToInt32(left), (Convert.ToInt32(drawEndHeightF - top))));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + left), Convert.ToInt32(drawY + drawEndHeightF - bottom + drawEndHeightF),
                           (Convert.ToInt32(drawEndWidthF - left)), Convert.ToInt32(bottom)));
                        g.FillRectangle(backColor1, new Rectangle(Convert.ToInt32(drawX + drawEndWidthF - right), Convert.ToInt32(drawY + +drawEndHeightF),
                          (Convert.ToInt32(right)), (Convert.ToInt32(drawEndHeightF - bottom))));
                    }
                }

                backColor.Dispose();
                backColor1.Dispose();
                p.Dispose();
            }
        }

        /// <summary>
        /// Fills the label body with opaque white at the current zoom. This covers anything painted
        /// earlier in that area, such as DrawPaper's cyan.
        /// </summary>
        void DrawLabel(Graphics g)
        {
            PartnerLabel l = ownerChildLayout.GetLabel();
           
            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                l = l.Copy();
                l.RotationLabel();                
            }

            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                l = l.Copy();
                l.RotationLabel();
                l.RotationLabel();
                l.RotationLabel();               
            }                        

            Pen p = new Pen(Brushes.Black);
            float ratio1 = ownerChildLayout.vop.scalePercent / 100 * 11.8f;
            
            // R0/R180 pair the label width with the layout height. R90/R270 use the layout height
            // as width and the rotated label's height. For example, at scalePercent 100, width 50
            // and height 30 give an 590 × 354 px fill.
            float drawEndWidthF = l.label.widthF;
            float drawEndHeightF = ownerChildLayout.GetHeightF();
            if (ownerChildLayout.rotation == LabelRotation.R90 ||
                ownerChildLayout.rotation == LabelRotation.R270)
            {
                drawEndWidthF = ownerChildLayout.GetHeightF();
                drawEndHeightF = l.label.heightF;
            }

            // Only the first page is filled. The two-page copy area is not touched here.
            g.FillRectangle(Brushes.White, rulerSize + rulerZeroX, rulerSize + rulerZeroY,
                   drawEndWidthF * ratio1, drawEndHeightF * ratio1);
            
            p.Dispose();

        }

        /// <summary>
        /// Outlines the label. Free-size layouts get one rectangle spanning the layout height plus
        /// dotted cut lines. Other layouts get a rectangle per page, with the two-page copy placed
        /// as in DrawBackgroudImage.
        /// </summary>
        void DrawLabelBorder(Graphics g)
        {
            PartnerLabel l = ownerChildLayout.GetLabel();
            if (ownerChildLayout.rotation == LabelRotation.R90)
            {
                l = l.Copy();
                l.RotationLabel();
            }                

            if (ownerChildLayout.rotation == LabelRotation.R270)
            {
                l = l.Copy();
                l.RotationLabel();
                l.RotationLabel();
                l.RotationLabel();                
            }            

            float ratio1 = ownerChildLayout.vop.scalePercent / 100 * 11.8f;
            float top = l.label.topMarginF * ownerChildLayout.vop.scalePercent / 100;
            float bottom = l.label.bottomMarginF * ownerChildLayout.vop.scalePercent / 100;
            if (ownerChildLayout.printSetting.pageDir == PageDir.Dir180)
            {
                float tm = top;
                top = bottom;
                bottom = tm;
            }

            // The free-size outline is positioned at a fixed 26 plus rulerZeroX/rulerZeroY rather
            // than at rulerSize. Its height comes from GetHeightF instead of the label height.
            if (ownerChildLayout.header.isFreeSize)
            {

                Pen p = new Pen(Brushes.Black);
                float drawEndHeightF = ownerChildLayout.GetHeightF();
                g.DrawRectangle(p, 26 + rulerZeroX, 26 + rulerZeroY,
                    l.label.widthF * ratio1, drawEndHeightF * ratio1);
                Pen pp = new Pen(Brushes.Black, 2);
                pp.DashStyle = DashStyle.Dot;
                // Cut lines are 2 px dotted lines. They start 18 px in from the left edge and end
                // at the right edge.
                if (ownerChildLayout.freeSize.cutLineLoc.Count > 0)
                {
                    float y = 26 + rulerZeroY;
                    for (int i = 0; i < ownerChildLayout.freeSize.cutLineLoc.Count; i++)
                    {
                        int ii = ownerChildLayout.freeSize.cutLineLoc[i];
                        // The y position uses the same scalePercent/100 scaling as the cut bands
                        // in DrawLabelMargin, so the lines and bands fall on the same rows.
                        int yy = (int)(ii * ownerChildLayout.vop.scalePercent / 100);
                        g.DrawLine(pp, 26 + rulerZeroX + 18, y + yy, 26 + rulerZeroX + l.label.widthF * ratio1, y + yy);
                    }
                }
                pp.Dispose();
                p.Dispose();
            }
            else
            {
                // Non-free-size borders use the rotated label's widthF/heightF directly, with no
                // swap against GetHeightF.
                Pen p = new Pen(Brushes.Black);
                g.DrawRectangle(p, rulerSize + rulerZeroX, rulerSize + rulerZeroY,
                    l.label.widthF * ratio1, l.label.heightF * ratio1);

                // The second border is shifted right by one label width in R90/R270 and down by
                // one label height otherwise. This matches the second image and margin set.
                if (ownerChildLayout.header.isTowPages)
                {
                    if (ownerChildLayout.rotation == LabelRotation.R90 || ownerChildLayout.rotation == LabelRotation.R270)
                    {
                        g.DrawRectangle(p, rulerSize + rulerZeroX + l.label.widthF * ratio1, rulerSize + rulerZeroY,
                           l.label.widthF * ratio1, l.label.heightF * ratio1);
                    }
                    else
                    {
                        g.DrawRectangle(p, rulerSize + rulerZeroX, rulerSize + rulerZeroY + l.label.heightF * ratio1,
                           l.label.widthF * ratio1, l.label.heightF * ratio1);
                    }
                }
                p.Dispose();
                                
            }

        }
    }

}
