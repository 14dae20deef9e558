/*
 * Turns an image layout item into a drawable bitmap and keeps its size, position and
 * width-to-height ratio in step with user resizing. Make treats the item's input data as an image
 * id and looks it up in the image manager reached through owner.owner.owner.owner; when the input
 * is empty it uses a bundled placeholder instead, and Paint calls Make whenever no bitmap is
 * cached. Resize works on temporary show coordinates during a drag. EndResize commits them, may
 * fork a shared DataSource.Fix image through CopyImageToResize after asking the user, then
 * rebuilds every non-mark image item in owner.items. The ratio field xs is carried through copy,
 * equality and the undo buffer.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
	public class ImageItem : LayoutItemBase
	{
		/// <summary>
		/// Cached rendered bitmap; when it is null or zero, Paint rebuilds it. Make, CopyTo (on the
		/// target) and UndoRead discard it.
		/// </summary>
		public PartnerItemBitmap itemBmp;
		/// <summary>
		/// Data object for this item; the constructor and CopyTo also store it in itemBase, so the
		/// base class and this class work on one instance.
		/// </summary>
		public neoXImageItem item;

		/// <summary>
		/// Width divided by height, set by SetXS and used by Shift-constrained resizing; it stays 0
		/// until SetXS runs, CopyTo copies it or UndoRead restores it.
		/// </summary>
		private float xs = 0; 
		public ImageItem()
		{
			item = new neoXImageItem();
			itemBase = item;
		}

		/// <summary>
		/// makeBmp
		/// </summary>
		public override void Make(EncodeTransfer et)
		{
			// Every exception is swallowed; a failure before the bitmap is built leaves itemBmp
			// null, and Paint then retries on its next call.
			try
			{

				string orgInputData = inputData;
				bool bMark = IsMark();
				bool bFind = false;
				// The previous bitmap is released first, so a lookup that finds nothing leaves
				// itemBmp null rather than stale.
				if (itemBmp != null)
				{
					itemBmp.Dispose();
					itemBmp = null;
				}

				printText = orgInputData;

				// Empty input shows a placeholder: the logo resource for images, the rec6mm
				// resource for marks.
				if (orgInputData == "")
				{
					bFind = true;
					if (!bMark)
					{
						// The resource is redrawn 1:1 into a new 32bpp ARGB bitmap, giving it an
						// alpha channel whatever the resource's own format; the temporary and its
						// Graphics are disposed once PartnerItemBitmap has been built from it.
						Bitmap orgBmp = new Bitmap(PartnerRes.DalvenexLogo.Width, PartnerRes.DalvenexLogo.Height,
								PixelFormat.Format32bppArgb);
						Graphics bg = Graphics.FromImage(orgBmp);
						bg.DrawImage(PartnerRes.DalvenexLogo,
							new Rectangle(0, 0, orgBmp.Width, orgBmp.Height),
							new Rectangle(0, 0, PartnerRes.DalvenexLogo.Width, PartnerRes.DalvenexLogo.Height),
							GraphicsUnit.Pixel);

						bg.Dispose();
						itemBmp = new PartnerItemBitmap(orgBmp);
						orgBmp.Dispose();
					}
					else
					{
						Bitmap orgBmp = new Bitmap(PartnerRes.rec6mm.Width, PartnerRes.rec6mm.Height,
								PixelFormat.Format32bppArgb);
						Graphics bg = Graphics.FromImage(orgBmp);
						bg.DrawImage(PartnerRes.rec6mm,
							new Rectangle(0, 0, orgBmp.Width, orgBmp.Height),
							new Rectangle(0, 0, PartnerRes.rec6mm.Width, PartnerRes.rec6mm.Height),
							GraphicsUnit.Pixel);

						bg.Dispose();
						itemBmp = new PartnerItemBitmap(orgBmp);
						orgBmp.Dispose();
					}
				}
				else
				{
					// A match needs both the id text and the image type, and the first match wins;
					// the bitmap returned by GetBMP is disposed after being redrawn into a 32bpp
					// ARGB copy.
					ImageManager iManager = owner.owner.owner.owner.imageManager;
					foreach (PartnerImage pi in iManager.images)
					{
						if (pi.img.id.ToString() == orgInputData && pi.img.type == item.imageType)
						{
							Bitmap orgBmp = pi.GetBMP();
							Bitmap orgBmp1 = new Bitmap(orgBmp.Width, orgBmp.Height, PixelFormat.Format32bppArgb);
							Graphics bg = Graphics.FromImage(orgBmp1);
							bg.DrawImage(orgBmp, 0, 0);
							bg.Dispose();

							orgBmp.Dispose();
							orgBmp = null;

							bFind = true;
							itemBmp = new PartnerItemBitmap(orgBmp1);
							orgBmp1.Dispose();
							break;
						}
					}
				}

				// When nothing matched, or the bitmap is empty, the item has no picture and the
				// size update below is skipped.
				if (itemBmp == null || itemBmp.IsZero())
					return;

				// The item's size follows the picture's pixel size; a 120x40 image sets width 120
				// and height 40.
				if (bFind)
				{
					width = itemBmp.bmp.Width;
					height = itemBmp.bmp.Height;
				}

				// White pixels are made transparent on every build; when isNull is set, the
				// picture is also turned gray.
				itemBmp.MakeTransparentWhite();
				if (isNull)
				{
					itemBmp.ConvertGray();
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Sets width and height without building a bitmap: the placeholder resource's size for
		/// empty input, otherwise the stored image's width and height. The lookup matches on id
		/// alone, without the type test Make uses. The size stays as it was when nothing matches,
		/// and exceptions are swallowed.
		/// </summary>
		public void MakeSize()
		{
			try
			{
				string orgInputData = inputData;

				bool bFind = false;

				bool bMark = IsMark();

				if (orgInputData == "")
				{
					bFind = true;
					if (!bMark)
					{
						width = PartnerRes.DalvenexLogo.Width;
						height = PartnerRes.DalvenexLogo.Height;
					}
					else
					{
						width = PartnerRes.rec6mm.Width;
						height = PartnerRes.rec6mm.Height;
					}
				}
				else
				{
					ImageManager iManager = owner.owner.owner.owner.imageManager;
					foreach (PartnerImage pi in iManager.images)
					{
						if (pi.img.id.ToString() == orgInputData)
						{
							width = pi.img.width;
							height = pi.img.height;
							bFind = true;
							break;
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Builds the bitmap on demand and draws a rotated copy, so the cached bitmap itself stays
		/// unrotated; base.Paint runs whether or not anything was drawn.
		/// </summary>
		public override void Paint(Graphics g, float scalePercent, EncodeTransfer et)
		{
			if (itemBmp == null || itemBmp.IsZero())
			{
				Make(et);
			}
			if (itemBmp != null && !itemBmp.IsZero())
			{
				// Make has already applied white transparency; this repeats it on each paint when
				// isTransparent is set.
				if (item.printProperty.isTransparent)
				{
					itemBmp.MakeTransparentWhite();
				}
				float nX = item.x;
				float nY = item.y;
				float itemWidth = itemBmp.bmp.Width;
				float itemHeight = itemBmp.bmp.Height;

				PartnerItemBitmap itemBmp1 = itemBmp.Copy();
				// RotateFlip turns the copy clockwise by the complementary angle (Rotate90 uses
				// 270). The draw origin then moves back by the rotated size, so x,y stays a fixed
				// corner; for Rotate180, a 100x50 image at (300,200) is drawn from (200,150).
				switch (item.printProperty.rotate)
				{
					case ItemRotate.Rotate0:
						break;
					case ItemRotate.Rotate90:
						{
							Bitmap bmp = itemBmp1.bmp;
							bmp.RotateFlip(RotateFlipType.Rotate270FlipNone);
							nY = nY - bmp.Height;
							break;
						}
					case ItemRotate.Rotate180:
						{
							Bitmap bmp = itemBmp1.bmp;
							bmp.RotateFlip(RotateFlipType.Rotate180FlipNone);
							nY = nY - bmp.Height;
							nX = nX - bmp.Width;

							break;
						}
					case ItemRotate.Rotate270:
						{
							Bitmap bmp = itemBmp1.bmp;
							bmp.RotateFlip(RotateFlipType.Rotate90FlipNone);
							nX = nX - bmp.Width;

							break;
						}
				}
					
				// Only PrintOut and FormulaPrintOut items are drawn. Position and size are scaled
				// by scalePercent/100, so at 150 an item at x 20 with width 80 is drawn at x 30
				// with width 120.
				ItemPrintOutEnum ipo = GetPrintOutEnum();
				if(ipo == ItemPrintOutEnum.PrintOut || ipo == ItemPrintOutEnum.FormulaPrintOut)
					g.DrawImage(itemBmp1.bmp, new RectangleF(nX * scalePercent / 100f,
						nY * scalePercent / 100f, itemBmp1.bmp.Width * scalePercent / 100f,
						itemBmp1.bmp.Height * scalePercent / 100f),
						new RectangleF(0, 0, itemBmp1.bmp.Width, itemBmp1.bmp.Height), GraphicsUnit.Pixel);

				// The rotated copy is released after drawing; the cached bitmap is kept.
				itemBmp1.Dispose();
			}
			base.Paint(g, scalePercent, et);
		}

		/// <summary>
		/// Aspect ratio for Shift resizing, e.g. 200x100 gives 2; a height of 0 makes the float
		/// division yield infinity or NaN instead of throwing.
		/// </summary>
		public void SetXS()
		{
			xs = (float)this.width / (float)this.height;
		}

		/// <summary>
		/// The vr flag turns every call after the first into a no-op.
		/// </summary>
		public override void Dispose()
		{
			if (vr)
				return;
			vr = true;
			if (itemBmp != null)
			{
				itemBmp.Dispose();
			}
		}
		public override LayoutItemBase Copy()
		{
			ImageItem imgItem = new ImageItem();
			CopyTo(imgItem);
			return imgItem;
		}

		/// <summary>
		/// Copies base state, then gives the target its own item from item.Copy and points itemBase
		/// at it. The target's cached bitmap is discarded rather than shared, so its first Paint
		/// rebuilds it.
		/// </summary>
		public void CopyTo(ImageItem img)
		{
			base.CopyTo(img);
			img.item = item.Copy();
			img.itemBase = img.item;
			img.xs = xs;
			if (img.itemBmp != null)
			{
				img.itemBmp.Dispose();
				img.itemBmp = null;
			}
		}

		/// <summary>
		/// Two items are equal only if base equality holds, obj is an ImageItem and the aspect
		/// ratios differ by at most 0.001; GetHashCode is left to the base, since xs only narrows
		/// which items are equal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (!base.Equals(obj))
				return false;
			ImageItem img = obj as ImageItem;
			if (img == null)
				return false;
			if (Math.Abs(img.xs - xs) > 0.001)
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}


		/// <summary>
		/// Writes a length-prefixed record: base state and then xs go into a scratch buffer, after
		/// which the buffer's length (as an int) and the buffer itself are written out. UndoRead
		/// must read the same fields in the same order.
		/// </summary>
		public override void UndoWrite(PartnerBuffer write, EncodeTransfer et)
		{
			PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer();
			base.UndoWrite(buffer, et);
			buffer.WriteFloat(xs);
			write.WriteInt((int)buffer.Length);
			write.WritePartnerBuffer(buffer);
			buffer.Dispose();
		}

		/// <summary>
		/// Reads the int length and wraps a sub-buffer of that length, then restores base state and
		/// xs from it. The cached bitmap is dropped so the next Paint rebuilds it from the restored
		/// data.
		/// </summary>
		public override void UndoRead(PartnerBuffer read, EncodeTransfer et)
		{
			int length = read.ReadInt();
			PartnerBuffer buffer = PartnerBuffer.MakeAPartnerBuffer(read, length, false);
			base.UndoRead(buffer, et);
			xs = buffer.ReadFloat();
			if (itemBmp != null)
			{
				itemBmp.Dispose();
				itemBmp = null;
			}
			buffer.Dispose();
		}

		/// <summary>
		/// Computes a new show rectangle during a drag from the cursor position xResize,yResize and
		/// the handle code resizeTo. The result goes into xModify, yModify, widthModify and
		/// heightModify; the item's own x, y and size change only in EndResize.
		/// </summary>
		public override void Resize(int xResize, int yResize, ref int resizeTo, EncodeTransfer et)
		{
			int xModify, yModify;
			GetShowCoordinate(out xModify, out yModify);
			int wModified = wModifiedTmp;
			int hModified = hModifiedTmp;			
			// For 90 and 270 degree rotation the stored size is swapped, so the arithmetic below
			// works on the size as shown on screen; it is swapped back when stored.
			switch(item.printProperty.rotate)
			{
				case ItemRotate.Rotate90:
                case ItemRotate.Rotate270:          
                    hModified = wModifiedTmp;
                    wModified = hModifiedTmp;                
                    break;
			}
			
			// Holding Shift alone keeps the width-to-height ratio xs.
			bool bShift = System.Windows.Forms.Control.ModifierKeys == Keys.Shift;
			int xModify0,yModify0;
			// By the arithmetic, 1 is the top-left handle, 2 bottom-right, 3 bottom-left, 4
			// top-right, 5 left, 6 right, 8 top and 7 bottom. Where the left edge moves, xModify
			// shifts by the width change so the right edge stays put: in case 1, starting at x 100
			// with width 200 and dragging to x 120 gives width 180; with Shift, height 100 and xs
			// 2, the width becomes 200 and x returns to 100.
			switch (resizeTo)
			{
				case 1:
					wModified -= xResize - xModify;
					hModified -= yResize - yModify;
					xModify = xResize;
					yModify = yResize;
					if (bShift)
					{
						int h = hModified;
						int w = Convert.ToInt32(h * xs);
						xModify -= w - wModified;
						wModified = w;
					}
					break;
				case 2:
					wModified = xResize - xModify;
					hModified = yResize - yModify;
					if (bShift)
					{
						int h = hModified;
						int w = Convert.ToInt32(h * xs);
						wModified = w;
					}
					break;
				case 3:
					wModified -= xResize - xModify;
					xModify = xResize;
					hModified = yResize - yModify;
					if (bShift)
					{
						int h = hModified;
						int w = Convert.ToInt32(h * xs);
						xModify -= w - wModified;
						wModified = w;
					}
					break;
				case 4:
					hModified -= yResize - yModify;
					yModify = yResize;
					wModified = xResize - xModify;
					if (bShift)
					{
						int h = hModified;
						int w = Convert.ToInt32(h * xs);
						wModified = w;
					}
					break;
				case 5:
					wModified -= xResize - xModify;
					xModify = xResize;
					if (bShift)
					{
						int w = wModified;
						int h = Convert.ToInt32(w / xs);
						hModified = h;
					}
					break;
				case 6:
					wModified = xResize - xModify;
					if (bShift)
					{
						int w = wModified;
						int h = Convert.ToInt32(w / xs);
						hModified = h;
					}
					break;
				case 8:
					hModified -= yResize - yModify;
					yModify = yResize;
					if (bShift)
					{
						int h = hModified;
						int w = Convert.ToInt32(h * xs);
						wModified = w;
					}
					break;
				case 7:
					hModified = yResize - yModify;
					if (bShift)
					{
						int h = hModified;
						int w = Convert.ToInt32(h * xs);
						wModified = w;
					}
					break;
			}
    
			// A size of 12 or less, or at or above text_TextBoxHeightMax, in either direction
			// abandons this step without calling base.Resize, keeping the last accepted rectangle.
			if (wModified <= 12 || wModified >= neoXConst.text_TextBoxHeightMax)
				return;
			if (hModified <= 12 || hModified >= neoXConst.text_TextBoxHeightMax)
				return;
			
			// SetShowCoordinate converts the shown position back to stored coordinates; for
			// rotated items, width and height are passed and stored swapped.
			if(item.printProperty.rotate == ItemRotate.Rotate0 ||
			   item.printProperty.rotate == ItemRotate.Rotate180)
            {
                SetShowCoordinate(xModify, yModify, out xModify0, out yModify0, wModified, hModified);	
                this.xModify = xModify0;
			    this.yModify = yModify0;
			    this.widthModify = wModified;
			    this.heightModify = hModified;
            }
			else
			{ 
				SetShowCoordinate(xModify, yModify, out xModify0, out yModify0,  hModified, wModified);	
			    this.xModify = xModify0;
                this.yModify = yModify0;
                this.widthModify = hModified;
			    this.heightModify = wModified;            
			}

			// Items not fed from DataSource.Fix get their stretch ratios reset to 1, so EndResize
			// takes their size from the bitmap alone.
			if(!IsDataSource(DataSource.Fix))
			{
				int horRatio=1,verRatio=1;
				item.horRatio = (byte)horRatio;
				item.verRatio = (byte)verRatio;
			}            
            base.Resize(xResize, yResize, ref resizeTo, et);            
        }
        
		/// <summary>
		/// Commits the drag. Non-Fix items and marks take their size back from the bitmap times the
		/// stretch ratios; DataSource.Fix images instead resize the stored image itself to
		/// widthModify by heightModify.
		/// </summary>
		public override void EndResize(EncodeTransfer et)
		{
			if (!IsDataSource(DataSource.Fix) || IsMark())
			{
				if (itemBmp != null && itemBmp.bmp != null)
				{
					width = itemBmp.bmp.Width*item.horRatio;
					height = itemBmp.bmp.Height*item.verRatio;
				}
			}
			else
			{
				// If another item shows the same image, the user chooses (No is the default): Yes
				// resizes the shared image, No forks a private copy first, and Cancel returns
				// without committing anything.
				if (CheckImageFixUsedByOthers())
				{
					DialogResult dr = System.Windows.Forms.MessageBox.Show(MessageRes.ResizeImageUsedByOuthers,
					                            PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
					                            MessageBoxDefaultButton.Button2);
					switch (dr)
					{
						case DialogResult.Yes:
							break;
						case DialogResult.No:
							CopyImageToResize(et); 
							break;									
						case DialogResult.Cancel:
							return;
					}
				}

				width = widthModify;
				height = heightModify;

				ImageManager iManager = owner.owner.owner.owner.imageManager;					
				// The lookup uses inputData, which CopyImageToResize has already switched to the
				// new copy's id when No was chosen.
				foreach (PartnerImage pi in iManager.images)
				{
					if (pi.img.id.ToString() == inputData && pi.img.type == item.imageType)
					{
						pi.Resize(widthModify, heightModify);
						break;
					}
				}
			}			
	  
	  		// Position is narrowed to short for storage; xs is recomputed from the new size before
	  		// the bitmap is rebuilt.
	  		item.x = (short)xModify;
	  		item.y = (short)yModify;   
            SetXS();
           
            MakeSize(et);
            Make(et);           

			SetModified(true);
        
            base.EndResize(et);

			// Update down item
			foreach (LayoutItemBase base0 in owner.items)
			{
				// Every ImageItem in owner.items, this one included, is re-sized and rebuilt
				// unless it is a mark, since a resized shared image may be shown by several of
				// them.
				ImageItem img = base0 as ImageItem;
				if (img != null)
				{
					if (!img.IsMark())
					{
						img.MakeSize(et);
						img.Make(et);
					}
				}
			}
		}
		/// <summary>
		/// Forks the image named by this item's fixed-data slot. The copy gets a new id from
		/// GetImageId and a caption made distinct from every existing caption, and both the slot
		/// and inputData are pointed at it. The matching orgImages entry is duplicated under the
		/// same new id and caption, so both lists keep a pair. Nothing changes if owner is null or
		/// no image matches id and type.
		/// </summary>
		public void CopyImageToResize(EncodeTransfer et)
		{
			if (owner != null)
			{
				ImageManager iManager = owner.owner.owner.owner.imageManager;
				string imageId = owner.fixDatas[item.fixDataNo];

				List<string> captionList = new List<string>();
				foreach (PartnerImage pi in iManager.images)
				{
					captionList.Add(pi.img.caption);
				}

				foreach (PartnerImage pi in iManager.images)
				{
					if (pi.img.id.ToString() == imageId && pi.img.type == item.imageType)
					{
						PartnerImage pi0 = pi.Copy();
						pi0.img.id = (short)iManager.GetImageId(pi0.img.type, null);
						pi0.img.caption = DifferenceText.GetDifferenceText(pi0.img.caption, captionList, et);
						iManager.images.Add(pi0);
						owner.fixDatas[item.fixDataNo] = pi0.img.id.ToString();
						inputData = pi0.img.id.ToString();

						foreach (PartnerImage pi1 in iManager.orgImages)
						{
							if (pi1.img.id == pi.img.id && pi1.img.type == pi.img.type)
							{
								PartnerImage pi2 = pi1.Copy();
								pi2.img.id = pi0.img.id;
								pi2.img.caption = pi0.img.caption;
								iManager.orgImages.Add(pi2);
								break;
							}
						}
						break;
					}
				}
			}
		}
		/// <summary>
		/// Reports whether another non-mark image item in any layout uses the same image id. Fix
		/// items are compared by fixed-data value. Input items are compared by scanning the rows of
		/// the preset for this item's layout, under the column named by that item's id. Returns
		/// false when this item is not DataSource.Fix or when anything throws.
		/// </summary>
		public bool CheckImageFixUsedByOthers()
		{
			if(!IsDataSourceFix())
				return false;
			
			try
			{
				List<Layout> layouts = owner.owner.owner.layouts;
				Preset pr = owner.owner.owner.owner.presetManager.GetPreset(owner.owner.header.id);
				List<int> layoutIdChecked = new List<int>();

				foreach (Layout gr in layouts)
				{
					foreach (ChildLayout cg in gr.childLayouts)
					{
						foreach (LayoutItemBase li in cg.items)
						{
							// Skips this very item, identified by layout id, child layout id and
							// item id together.
							if(gr.header.id == owner.owner.header.id && cg.cid == owner.cid &&li.itemBase.id == item.id)
								continue;
							
							ImageItem ii = li as ImageItem;
							if(ii == null)
								continue;							
							if(ii.IsMark())
								continue;							
							if (ii.IsDataSource(DataSource.Fix))
							{                            
                                if( cg.fixDatas[ii.item.fixDataNo] == owner.fixDatas[item.fixDataNo] )
                                   return true;
							}
							else if (ii.IsDataSource(DataSource.Input))
							{
                                // Input rows are scanned only while the layout id is unrecorded;
                                // the id is recorded after each child layout's items, so later
                                // child layouts of the same layout skip this check.
                                if(!layoutIdChecked.Contains(gr.header.id))                                
								{
									if(pr.ContainsColumn(ii.item.id))
									{
										foreach (DataRow row in pr.data.Rows)
										{
											if (row[ii.item.id].ToString() == owner.fixDatas[item.fixDataNo])
											{
												return true;
											}
										}
									}
								}
							}
						}
                        if (!layoutIdChecked.Contains(gr.header.id))
                        {
                            layoutIdChecked.Add(gr.header.id);
                        }                        
					}
				}
			}
			catch
			{
			}
			return false;
		}

        #region "#imageType"
        /// <summary>
        /// Marks use the rec6mm placeholder and are skipped by the sharing check and the rebuild
        /// loop in EndResize.
        /// </summary>
        public bool IsMark()
        {
            return item.imageType == (int)ImageType.Mark;
        }

        public bool IsImage()
		{
            return item.imageType == (int)ImageType.Image;
        }

		public bool IsTeltavikImage()
		{
			return item.imageType == (int)ImageType.TeltavikImage;			
		}
		public bool IsTeltavikMark()
        {
			return item.imageType == (int)ImageType.TeltavikMark;
        }
		public bool IsTeltavikPop()
		{
			return item.imageType == (int)ImageType.TeltavikPop;
		}
        #endregion "#imageType"

        /// <summary>
        /// Works like MakeSize but returns early when no bitmap is cached, keeping whatever size
        /// the lookup set. Non-Fix items are then scaled by the stretch ratios, so 40x30 with
        /// horRatio 2 and verRatio 1 gives 80x30; an unmatched id falls back to the rec6mm size.
        /// </summary>
        public void MakeSizeEx()
		{
			try
			{
				bool bFind = false;

				if (inputData == "")
				{
					bFind = true;
					if (!IsMark())
					{
						width = PartnerRes.DalvenexLogo.Width;
						height = PartnerRes.DalvenexLogo.Height;
					}
					else
					{
						width = PartnerRes.rec6mm.Width;
						height = PartnerRes.rec6mm.Height;
					}
				}
				else
				{
					ImageManager iManager = owner.owner.owner.owner.imageManager;
					foreach (PartnerImage pi in iManager.images)
					{
						if (pi.img.id.ToString() == inputData)
						{
							width = pi.img.width;
							height = pi.img.height;
							bFind = true;
							break;
						}
					}
				}

				if(itemBmp == null)
					return;
				
				if (bFind)
				{
                    if (IsDataSource(DataSource.Fix))
					{
					}
					else
					{
						width = width*item.horRatio;
						height = height*item.verRatio;
					}
				}
				else
					{
					width = PartnerRes.rec6mm.Width;
					height = PartnerRes.rec6mm.Height;
				}
			}
			catch
			{
			}
		}
	}
}
