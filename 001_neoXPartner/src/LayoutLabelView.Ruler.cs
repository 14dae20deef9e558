/*
 * Paints the rulers along the top and left edges of the label picture box. It fills two white
 * bands with border lines and, when exactly one printable group is active, shades that group's
 * extent on both rulers. It draws an orientation arrow in the corner square, then minor, mid and
 * major ticks, labelling every tenth tick. All positions are scaled by the child layout's
 * scalePercent. The rulerZeroX and rulerZeroY values shift the ruler origin, and when an origin is
 * positive, ticks are drawn both forward and backward from it. SwapInt exchanges the hint width
 * and height for quarter-turn item rotations.
 */
using Infragistics.Win.UltraWinTree;
using System;
using System.Collections.Generic;
using System.Drawing;
using neoXPartner;
using System.Windows.Forms;
using Ionic.Zip;

namespace neoXPartner
{
    public partial class LayoutLabelView : ItemView,ILayoutCheckView,IUIAppColorSet
    {
        private void DrawLabelRuler(Graphics g)
        {
           
            try
            {
                // The pen is disposed only at the end of the try block.
                Pen pen = new Pen(Brushes.Black);


                int startX = 0;
                int startY = 0;


                // The picture box's Width and Height bound how far the tick loops run.
                PartnerPictureBox labelPic = this.labelPic;

                float scalePercent = ownerChildLayout.vop.scalePercent;

                // Each band is rulerSize-1 wide, so the border lines drawn next at rulerSize-1 sit
                // on the band's inner edge.
                g.FillRectangle(Brushes.White,startX,startY,rulerSize-1,labelPic.Height);

                g.FillRectangle(Brushes.White,startX,startY,labelPic.Width,rulerSize-1);
                // Both border lines start one fifth of the ruler size from the corner rather than
                // at zero.
                g.DrawLine(pen,startX+(rulerSize-1)/5f,startY+rulerSize-1,startX+labelPic.Width,startY+rulerSize-1);
                g.DrawLine(pen,startX+rulerSize-1,startY+(rulerSize-1)/5f,startX+rulerSize-1,startY+labelPic.Height);

                //show selected item size 
                List<ItemGroup> groups = ownerChildLayout.GetActivedGroups();
                // The selection is shaded only when exactly one group is active; with none or
                // several, no hint is drawn.
                if( groups.Count == 1 )
                {
                    ItemGroup group = groups[0];
                    // Groups that fail IsPrintOut get no size hint.
                    if( group.IsPrintOut() )
                    {
                        //region selected
                        int hintOffsetX = (int)(group.x*scalePercent/100);
                        // Model coordinates are scaled to screen pixels, for example y=40 at
                        // scalePercent 150 gives 60.
                        int hintOffsetY = (int)(group.y*scalePercent/100);
                        int hintWidth = (int)(group.width*scalePercent/100);
                        int hintHeight = (int)(group.height*scalePercent/100);
                        bool resizing = this.resizing;

                        if( group.item != null )
                        {
                            // A positive widthModify or heightModify on the item replaces the
                            // group's own size in the hint.
                            if( group.item.widthModify > 0 )
                                hintWidth = (int)(group.item.widthModify*scalePercent/100);
                            if( group.item.heightModify > 0 )
                                hintHeight = (int)(group.item.heightModify*scalePercent/100);


                            // For quarter turns the width and height swap, and the offset moves
                            // back by the swapped extent. For example, at Rotate90 a 100x30 hint
                            // becomes 30 wide and 100 high, and offsetY drops by 100.
                            switch( group.item.itemBase.printProperty.rotate )
                            {
                                case ItemRotate.Rotate0:
                                break;
                                case ItemRotate.Rotate90:
                                    SwapInt(ref hintWidth,ref hintHeight);
                                    hintOffsetY -= hintHeight;
                                break;
                                case ItemRotate.Rotate180:
                                    hintOffsetX -= hintWidth;
                                    hintOffsetY -= hintHeight;
                                break;
                                case ItemRotate.Rotate270:
                                    SwapInt(ref hintWidth,ref hintHeight);
                                    hintOffsetX -= hintWidth;
                                break;
                            }


                        }

                        // Hint coordinates are moved past the ruler band and by the ruler origin,
                        // so they line up with the tick positions drawn below.
                        float sX = (hintOffsetX)  + rulerSize + rulerZeroX ;
                        float sY = (hintOffsetY)  + rulerSize + rulerZeroY ;

                        // While resizing, no grey hint is painted.
                        if( !resizing)
                        {

                            // The vertical band is shaded over the hint's height and the
                            // horizontal band over its width.
                            g.FillRectangle(Brushes.Gainsboro,0,sY,rulerSize-1,hintHeight);
                            g.FillRectangle(Brushes.Gainsboro,sX,0,hintWidth,rulerSize-1);
                        }
                    }

                    
                }


                float ml = 0;
                    // The tick spacing is scalePercent/100 times 11.8 pixels, so 100% gives 11.8
                    // and 200% gives 23.6.
                    ml = ownerChildLayout.vop.scalePercent / 100f * 11.8f;        
                    // A negative scale falls back to the 100% spacing.
                    if( ml < 0 )
                        ml = 11.8f;

                // The arrow shown for each rotation depends on pageDir. With Dir0, R0 shows up,
                // R90 left, R180 down and R270 right; otherwise each arrow is reversed.
                if( ownerChildLayout.printSetting.pageDir == PageDir.Dir0 )
                {
                    switch( ownerChildLayout.rotation )
                    {
                        case LabelRotation.R0:
                            // The arrow image is stretched from its full source size into the
                            // corner square at the origin.
                            g.DrawImage(UIImageRes.action_arrow_up_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_up_32px.Width,UIImageRes.action_arrow_up_32px.Height),GraphicsUnit.Pixel);
                        break;
                        case LabelRotation.R90:
                            g.DrawImage(UIImageRes.action_arrow_left_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_left_32px.Width,UIImageRes.action_arrow_left_32px.Height),GraphicsUnit.Pixel);
                        break;
                        case LabelRotation.R180:
                            g.DrawImage(UIImageRes.action_arrow_down_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_down_32px.Width,UIImageRes.action_arrow_down_32px.Height),GraphicsUnit.Pixel);
                        break;
                        case LabelRotation.R270:
                            g.DrawImage(UIImageRes.action_arrow_right_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_right_32px.Width,UIImageRes.action_arrow_right_32px.Height),GraphicsUnit.Pixel);
                        break;
                    }
                }
                else
                {
                    switch( ownerChildLayout.rotation )
                    {
                        case LabelRotation.R0:
                            g.DrawImage(UIImageRes.action_arrow_down_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_down_32px.Width,UIImageRes.action_arrow_down_32px.Height),GraphicsUnit.Pixel);
                        break;
                        case LabelRotation.R90:
                            g.DrawImage(UIImageRes.action_arrow_right_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_right_32px.Width,UIImageRes.action_arrow_right_32px.Height),GraphicsUnit.Pixel);
                        break;
                        case LabelRotation.R180:
                            g.DrawImage(UIImageRes.action_arrow_up_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_up_32px.Width,UIImageRes.action_arrow_up_32px.Height),GraphicsUnit.Pixel);
                        break;
                        case LabelRotation.R270:
                            g.DrawImage(UIImageRes.action_arrow_left_32px,new Rectangle(0,0,rulerSize-1,rulerSize),new Rectangle(0,0,UIImageRes.action_arrow_left_32px.Width,UIImageRes.action_arrow_left_32px.Height),GraphicsUnit.Pixel);
                        break;
                    }
                }

                    PartnerLabel label = ownerChildLayout.GetLabel();
                    if( ownerChildLayout.rotation == LabelRotation.R90 )
                    {   
                        label = label.Copy();
                        label.RotationLabel();
                    }
                    if( ownerChildLayout.rotation == LabelRotation.R270 )
                    {   
                        label = label.Copy();
                        label.RotationLabel();
                        label.RotationLabel();
                        label.RotationLabel();
                    }                

                    //-------- landscape ,X

                    if (rulerZeroX <= 0)
                    {
                        // This loop starts at i=1, so with a non-positive origin no tick is drawn
                        // at the ruler's own edge. Tick i sits at rulerSize + i*ml; with rulerSize
                        // 25 and ml 11.8, tick 10 lands at 143.
                        for (int i = 1; i < 10000; i ++)
                        {
                            float fn = startX + rulerSize + i * ml;
                            // Every tick covers the bottom fifth of the band. With rulerSize 25 it
                            // runs from 19.2 to 24.
                            g.DrawLine(pen,fn,startY+((rulerSize-1)*4/5f),fn,startY+rulerSize-1);
                            // Every fifth tick reaches down from three fifths of the band, and
                            // every tenth from two fifths.
                            if( i%5 == 0 )
                                g.DrawLine(pen,fn,startY+((rulerSize-1)*3/5f),fn,startY+rulerSize-1);
                            if( i%10 == 0 )
                            {
                                g.DrawLine(pen,fn,startY+((rulerSize-1)*2/5f),fn,startY+rulerSize-1);
                                // Only every tenth tick gets a number, i/10, so the labels count
                                // whole groups of ten ticks.
                                int num = i/10;
                                if( i != 0 )
                                {    
                                    Font font = new Font("New Times Roman",(rulerSize-1)*2/5f,FontStyle.Regular);
                                    // The label is shifted left of its tick by 10 pixels, or 17
                                    // pixels for two-digit numbers.
                                    int offsetX = 10;
                                    if( num > 9 )
                                        offsetX += 7;
                                    g.DrawString( num.ToString(),font,Brushes.Black,(fn-offsetX),startY);
                                    font.Dispose();
                                }
                            }
                            // Drawing stops after the first tick beyond the picture's width; the
                            // 10000-iteration limit bounds the loop otherwise.
                            if( fn > labelPic.Width )
                                break;
                        }
                    }
                    else
                    {
                        // With a positive origin, each iteration draws the forward tick at
                        // origin+i*ml and the mirrored tick at origin-i*ml. Here i starts at 0, so
                        // the origin itself gets a major tick and the label 0.
                        for( int i = 0 ; i < 10000 ; i ++ )
                        {
                            float fn = startX + rulerSize + i*ml + rulerZeroX;
                            g.DrawLine(pen,fn,startY+((rulerSize-1)*4/5f),fn,startY+rulerSize-1);
                            if( i%5 == 0 )
                                g.DrawLine(pen,fn,startY+((rulerSize-1)*3/5f),fn,startY+rulerSize-1);

                            if( i%10 == 0 )
                            {
                                g.DrawLine(pen,fn,startY+((rulerSize-1)*2/5f),fn,startY+rulerSize-1);
                                int num = i/10;
                                Font font = new Font("New Times Roman",(rulerSize-1)*2/5f,FontStyle.Regular);
                                int offsetX = 10;
                                if( num > 9 )
                                    offsetX += 7;
                                g.DrawString( num.ToString(),font,Brushes.Black,(fn-offsetX),startY);
                                font.Dispose();
                            }

                            // A backward tick is drawn only while it stays right of the ruler
                            // band, which keeps it out of the corner square.
                            float fnBack = startX + rulerSize - i*ml + rulerZeroX;
                            if( fnBack > rulerSize )
                            {    
                                g.DrawLine(pen,fnBack,startY+((rulerSize-1)*4/5f),fnBack,startY+rulerSize-1);
                                if( i%5 == 0 )
                                    g.DrawLine(pen,fnBack,startY+((rulerSize-1)*3/5f),fnBack,startY+rulerSize-1);
                                if( i%10 == 0 )
                                {    
                                    g.DrawLine(pen,fnBack,startY+((rulerSize-1)*2/5f),fnBack,startY+rulerSize-1);
                                    // Backward labels are negative. Their larger offset of 15, or
                                    // 21 pixels beyond -9, leaves room for the minus sign.
                                    int num = -i/10;
                                    if( i != 0 )
                                    {    
                                        Font font = new Font("New Times Roman",((rulerSize-1)*2/5),FontStyle.Regular);
                                        int offsetX = 15;
                                        if( num < -9 )
                                            offsetX += 6;
                                        g.DrawString( num.ToString(),font,Brushes.Black,(fnBack-offsetX),startY);
                                        font.Dispose();
                                    }
                                }
                            }

                            // The loop ends only when the forward tick passes the edge and the
                            // backward tick has reached the ruler band.
                            if( fn > labelPic.Width && fnBack <= rulerSize )
                                break;
                        }
                    }

                   
                    //------ landscape ,Y
                    if( rulerZeroY <= 0 )
                    {
                        // The vertical ruler mirrors the horizontal one with x and y exchanged.
                        // This loop starts at i=0, so a tick is drawn at the edge, but the label 0
                        // is skipped.
                        for( int i = 0 ; i < 10000 ;i ++)
                        {
                            float fn = startY + rulerSize + i*ml ;
                            g.DrawLine(pen,startX+((rulerSize-1)*4/5f),fn,startX+rulerSize-1,fn);
                            if( i%5 == 0 )
                                g.DrawLine(pen,startX+((rulerSize-1)*3/5f),fn,startX+rulerSize-1,fn);
                            if( i%10 == 0 )
                            {
                                g.DrawLine(pen,startX+((rulerSize-1)*2/5f),fn,startX+rulerSize-1,fn);
                                int num = i/10;
                                if( i != 0 )
                                {    
                                    Font font = new Font("New Times Roman",(rulerSize-1)*2/5f,FontStyle.Regular);
                                    // Labels are drawn at the band's left edge, raised three
                                    // fifths of the ruler size above their tick.
                                    g.DrawString( num.ToString(),font,Brushes.Black,startX,(fn-((rulerSize-1)*3/5f)));
                                    font.Dispose();
                                }
                            }
                            // Drawing stops once a tick passes the picture's height.
                            if( fn > labelPic.Height )
                                break;
                        }
                    }
                    else
                    {
                        // With a positive vertical origin, ticks run both down and up from
                        // rulerZeroY, and the origin is labelled 0.
                        for( int i = 0 ; i < 10000 ;i ++)
                        {
                            float fn = startY + rulerSize + i*ml + rulerZeroY ;
                            g.DrawLine(pen,startX+((rulerSize-1)*4/5f),fn,startX+rulerSize-1,fn);
                            if( i%5 == 0 )
                                g.DrawLine(pen,startX+((rulerSize-1)*3/5f),fn,startX+rulerSize-1,fn);
                            if( i%10 == 0 )
                            {
                                g.DrawLine(pen,startX+((rulerSize-1)*2/5f),fn,startX+rulerSize-1,fn);
                                int num = i/10;
                                Font font = new Font("New Times Roman",(rulerSize-1)*2/5f,FontStyle.Regular);
                                g.DrawString( num.ToString(),font,Brushes.Black,startX,(fn-((rulerSize-1)*3/5f)));
                                font.Dispose();
                            }

                            float fnBack = startY + rulerSize-i*ml + rulerZeroY ;
                            // Unlike the horizontal case, a backward tick exactly at rulerSize is
                            // still drawn here.
                            if( fnBack >= rulerSize )
                            {
                                g.DrawLine(pen,startX+((rulerSize-1)*4/5f),fnBack,startX+rulerSize-1,fnBack);
                                if( i%5 == 0 )
                                    g.DrawLine(pen,startX+((rulerSize-1)*3/5f),fnBack,startX+rulerSize-1,fnBack);
                                if( i%10 == 0 )
                                {
                                    g.DrawLine(pen,startX+((rulerSize-1)*2/5f),fnBack,startX+rulerSize-1,fnBack);
                                    int num = -i/10;
                                    if( i != 0 )
                                    {    
                                        Font font = new Font("New Times Roman",(rulerSize-1)*2/5f,FontStyle.Regular);
                                        g.DrawString( num.ToString(),font,Brushes.Black,startX,(fnBack-((rulerSize-1)*3/5f)));
                                        font.Dispose();
                                    }
                                }
                            }
                            // The loop ends only when the forward tick is past the height and the
                            // backward tick is above the band.
                            if( fn > labelPic.Height && fnBack < rulerSize )
                                break;
                        }
                    }
                    
               
                pen.Dispose();
            }
            catch( Exception )
            {
            }
        }
        /// <summary>
        /// Exchanges two ints through a temporary. It is used to trade hint width and height for 90
        /// and 270 degree rotations.
        /// </summary>
        private void SwapInt(ref int a,ref int b)
        {
            int temp = a;
            a=b;b=temp;
        }
    }
}
