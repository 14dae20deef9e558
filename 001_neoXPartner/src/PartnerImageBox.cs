/*
 * Picture box that draws its own image centered and zooms it with the mouse wheel in steps of ten
 * percent. Setting Image disposes the previous image, resets the zoom, and computes an initial
 * scale that shrinks large images to fit. OnMouseWheel then changes the shared sizeF factor within
 * limits tied to that scale. OnPaint turns sizeF into a centered rectangle. The pointer position
 * is recorded on mouse move while an image is loaded.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{

    public class PartnerImageBox : PictureBox
    {
        private int intImageWidth;
        private int intImageHeight;
        /// <summary>
        /// Fit-to-control scale set by ImageChanged; the wheel limits are 10 times and 0.1 times
        /// this value.
        /// </summary>
        private float fltIntialScale;
        private int intImageX;
        private int intImageY;
	    /// <summary>
	    /// Current zoom factor applied to the image's pixel size in OnPaint; width and height
	    /// always change together.
	    /// </summary>
	    private SizeF sizeF =new SizeF(1f,1f); //保存缩放尺寸
        private Image image;    //保存用户定义的图象
        private int intMouseX = -1;     //保存移动前鼠标坐标
        private int intMouseY = -1;     //保存移动前鼠标坐标
        private int intPastImageX = 0;      //保存移动前图象坐标
        private int intPastImageY = 0;      //保存移动前图象坐标
        private double dblZoomScale = -1;
        /// <summary>
        /// Cleared when a zoom limit is reached so zooming stops in that direction; a step the
        /// other way sets it again.
        /// </summary>
        private bool boolZoomLagerFlag = true;  //缩放标记
        private bool boolZoomSmallFlag = true;  //缩放标记


        //鼠标事件--捕捉滚轮事件
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // With no image there is nothing to zoom, so the event is ignored.
            if (image == null) return;
            int a = e.Delta;

            // A zero Delta falls into the zoom-out branch.
            if (a > 0)
            {
                // Example: with an initial scale of 0.5, zoom-in stops once the factor reaches 5
                // and zoom-out stops at 0.05.
                if (sizeF.Width >= 10 * fltIntialScale)
                {
                    //超出正常最大范围将缩放标记置 false
                    boolZoomLagerFlag = false;
                }

                if (boolZoomLagerFlag == true)
                {
                    //正常情况下 乘以量比。
                    sizeF.Width = (float)(sizeF.Width * 1.1);
                    sizeF.Height = (float)(sizeF.Height * 1.1);
                    boolZoomSmallFlag = true;
                    dblZoomScale = 0.1;
                }
            }
            else
            {
                if (sizeF.Width <= 0.1 * fltIntialScale)
                {
                    boolZoomSmallFlag = false;
                }

                if (boolZoomSmallFlag == true)
                {
                    sizeF.Width = (float)(sizeF.Width * 0.9);
                    sizeF.Height = (float)(sizeF.Height * 0.9);
                    boolZoomLagerFlag = true;
                    dblZoomScale = -0.1;
                }
            }
            // The position before the zoom is saved, then Refresh repaints with the new factor.
            intPastImageX = intImageX;
            intPastImageY = intImageY;
            this.Refresh();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe); //调用基类的OnPaint(),引发Paint事件
            if (Image != null) //用户定义有Image对象
            {
                // While either limit flag is false, the last rectangle is reused and the image is
                // drawn unchanged; for example, a 200x100 image at factor 1.1 in a 400x300 control
                // becomes 220x110 at (90, 95).
                if (boolZoomLagerFlag == true && boolZoomSmallFlag == true)
                {
                    //计算根据sizeF缩放后的图象大小
                    intImageWidth = Convert.ToInt32(Image.Width * sizeF.Width);
                    intImageHeight = Convert.ToInt32(Image.Height * sizeF.Height);
                    intImageX = (this.Width / 2) - (intImageWidth / 2);
                    intImageY = this.Height / 2 - intImageHeight / 2;
                }
                Rectangle rectImage = new Rectangle(intImageX, intImageY, intImageWidth, intImageHeight);
                pe.Graphics.DrawImage(Image, rectImage);     //绘制移动缩放后的图象
            }
        }

        //关联图象的Image属性            
        public Image Image{
            get { return image; }
            set{
                // The control owns the image, so the old one is disposed on replacement and
                // callers must not use it afterwards.
                if (image != null){ 
                    //先清理原来的Image对象
                    image.Dispose();
                }
                image = value;
                sizeF = new SizeF(1, 1); //回位缩放
                boolZoomLagerFlag = true;
                boolZoomSmallFlag = true;
                ImageChanged();
                this.Refresh(); //通知窗体，强制重绘
                                            
            }
        
        }

        private void ImageChanged()
        {
            // The scale is computed only for a loaded image with nonzero control and image sizes,
            // which keeps it from being zero or infinite; otherwise the previous value stays.
            if (image == null)
            {
            }
            else if (this.Width != 0 && image.Width != 0 &&  this.Height != 0 && image.Height != 0)
            {
                //计算初始化比例
                float fltScaleWidth = Convert.ToSingle(this.Width) / image.Width;
                float fltScaleHeight = Convert.ToSingle(this.Height) / image.Height;
                // The smaller ratio wins; for example, a 400x300 control with an 800x400 image
                // gives 0.5 and 0.75, so 0.5 is used and the image is drawn at 400x200.
                if (fltScaleWidth < fltScaleHeight)
                { fltIntialScale = fltScaleWidth; }
                else { fltIntialScale = fltScaleHeight; }
                // Images that already fit keep factor 1 and are drawn at full size; only larger
                // ones are shrunk.
                if (fltIntialScale < 1)
                {
                    sizeF.Width = fltIntialScale;
                    sizeF.Height = fltIntialScale;
                }
            }
            else
            {
            }
        }

        protected override void OnMouseEnter(System.EventArgs e)

        {

            base.OnMouseEnter(e);

        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // The pointer position is saved only while an image is loaded.
            if(image != null)
            {
                intMouseX = e.X;
                intMouseY = e.Y;
            }      

        }

    }

}
