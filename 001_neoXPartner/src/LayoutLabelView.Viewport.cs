/*
 * Handles the scrollable, zoomable viewport of the layout label view, plus the line-snapping test
 * used while a line end is dragged. PointStandbyLine looks for the closest other line or rectangle
 * edge near a point, using GetPointToRec and GetPointLineDist. Across calls it keeps its snap
 * state in gotoLine, linkedLine, linkPointM and prevDistLine. SetPanel and RefreshView size
 * labelPic and the scroll bars from GetLavelViewRectangle, then restore the scroll positions saved
 * in ownerChildLayout.vop. DrawView sets rulerZeroX and rulerZeroY from the label gap, and the
 * sizing and preview methods read those values afterwards. isAutoScroll is raised around scroll
 * changes made in code, so the ValueChanged handlers only move labelPic and do not save the value
 * or refresh the preview.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace neoXPartner
{
	/// <summary>
	/// レイアウトエディタのラベル表示用ビュークラス
	/// </summary>
	public partial class LayoutLabelView : ItemView, ILayoutCheckView, IUIAppColorSet
	{
		/// <summary>
		/// Returns true when outP holds a snapped position for the dragged point (xp, yp); xe and
		/// ye are the raw cursor position in control pixels. Snapping needs
		/// MainUISetting.isLinkLine and at least one LineItem other than lineLink itself. Line ends
		/// within 2 × linkLineFlag are tried first. Segment bodies and rectangle edges must lie
		/// within linkLineFlag. The closest candidate wins.
		/// </summary>
		public bool PointStandbyLine(LineItem lineLink, int xp, int yp, float linkLineFlag, int xe, int ye, ref Point outP)
        {
			LayoutItemBaseCollection items = this.ownerChildLayout.items;
			float num = this.ownerChildLayout.vop.scalePercent;
			bool flag = true;
			if (!MainUISetting.isLinkLine)
			{
				flag = false;
			}
			if (flag)
			{
				bool flag2 = false;
				// Quick pre-check so that the copy and scan below are skipped when lineLink is the
				// only line in the layout.
				foreach (LayoutItemBase layoutItemBase in items)
				{
					if (layoutItemBase is LineItem && layoutItemBase.itemBase.id != lineLink.item.id)
					{
						flag2 = true;
						break;
					}
				}
				if (!flag2)
				{
					flag = false;
				}
				if (flag)
				{
					LineItem nearstLine = null;
					LayoutItemBaseCollection copy = this.ownerChildLayout.items.Copy();
					// The loop runs backwards so that RemoveAt does not shift entries that have
					// not been checked yet. It keeps only items whose exact runtime type is
					// LineItem, and drops the line being dragged so it cannot snap to itself.
					for (int i = copy.Count - 1; i >= 0; i--)
					{
						if (!(copy[i].GetType() != typeof(LineItem)))
						{
							if (copy[i].itemBase.id == lineLink.item.id)
							{
								copy.RemoveAt(i);
							}
						}
						else
						{
							copy.RemoveAt(i);
						}
					}
					// num2 holds the smallest distance so far; starting at int.MaxValue means the
					// first candidate within range always replaces it.
					int num2 = 2147483647;
					Point nearstP = default(Point);
					Point aidP = default(Point);
					bool flag3 = false;
					foreach (LayoutItemBase layoutItemBase2 in copy)
					{
						LineItem lineItem = (LineItem)layoutItemBase2;
						if (lineItem.item.lineItemType == LineItemType.Line)
						{
							int x = lineItem.item.x;
							int y = lineItem.item.y;
							int endX = lineItem.item.endX;
							int endY = lineItem.item.endY;
							int x2 = xp;
							int y2 = yp;
							int num3 = Convert.ToInt32(Math.Sqrt(Math.Pow((double)(x - xp), 2.0) + Math.Pow((double)(y - yp), 2.0)));
							// Example: with linkLineFlag 5, a line end up to 10 units away counts
							// as a candidate.
							if (num3 <= linkLineFlag * 2f)
							{
								flag3 = true;
								if (num3 < num2)
								{
									num2 = num3;
									nearstP = new Point(x, y);
									nearstLine = lineItem;
									aidP = new Point(xp, yp);
								}
							}
							int num4 = Convert.ToInt32(Math.Sqrt(Math.Pow((double)(endX - xp), 2.0) + Math.Pow((double)(endY - yp), 2.0)));
							if (num4 <= linkLineFlag * 2f)
							{
								flag3 = true;
								if (num4 < num2)
								{
									num2 = num4;
									nearstP = new Point(endX, endY);
									nearstLine = lineItem;
									aidP = new Point(xp, yp);
								}
							}
							// flag3 is declared outside the loop. Segment distance is therefore
							// tested only while no end-point hit has been recorded in this call.
							if (!flag3)
							{
								Point point;
								int num5 = Convert.ToInt32(neoXPartner.LayoutLabelView.GetPointLineDist(new Point(x2, y2), new Point(x, y), new Point(endX, endY), out point));
								if ((double)num5 <= linkLineFlag)
								{
									if (num5 < num2)
									{
										num2 = num5;
										nearstP = point;
										nearstLine = lineItem;
										aidP = new Point(x2, y2);
									}
								}
							}
						}
						if (lineItem.item.lineItemType == LineItemType.Rectangle)
						{
							int x3 = lineItem.item.x;
							int y3 = lineItem.item.y;
							int endX2 = lineItem.item.endX;
							int endY2 = lineItem.item.endY;
							int x4 = xp;
							int y4 = yp;
							neoXPartner.LayoutLabelView.GetPointToRec(linkLineFlag, ref nearstLine, ref num2, ref nearstP, ref aidP, lineItem, x3, y3, endX2, endY2, x4, y4);
						}
					}
					// No candidate: clearing gotoLine here is what lets the next approach to a
					// line snap again.
					if (nearstLine == null)
					{
						flag = false;
						this.gotoLine = false;
					}
					else
					{
						// linkedLine is kept only when the point already sits on the nearest line
						// (distance 0 or 1). flag4 is therefore true exactly when num2 > 1.
						if (num2 <= 1)
						{
							this.linkedLine = nearstLine;
						}
						else
						{
							this.linkedLine = null;
						}
						bool flag4 = false;
						if (this.linkedLine == null)
						{
							flag4 = true;
						}
						else if (this.linkedLine.itemBase.id != nearstLine.itemBase.id)
						{
							flag4 = true;
						}
						else
						{
							flag4 = false;
						}
						if (!flag4 || this.gotoLine)
						{
							// Measures how far the cursor has moved from linkPointM, the cursor
							// position saved at the last snap, and converts it to layout units.
							// Example: at scalePercent 200, a 20 px move becomes 10.
							int num6 = (int)((float)(xe - this.linkPointM.X) / (num / 100f));
							int num7 = (int)((float)(ye - this.linkPointM.Y) / (num / 100f));
							// Moving more than linkLineFlag + 6 units away from the snap point
							// breaks free. That call returns false, and later calls return the
							// plain cursor position until a call finds no line in range.
							if (this.gotoLine || Math.Sqrt(Math.Pow((double)num6, 2.0) + Math.Pow((double)num7, 2.0)) > (double)(linkLineFlag + 6f))
							{
								if (this.gotoLine)
								{
									// The cursor is converted to layout units by removing the
									// ruler width and the gap offset, then dividing by the zoom
									// factor.
									int xLoc = (int)((float)(xe - this.rulerZeroX - this.GetRulerSize()) / (num / 100f));
									int yLoc = (int)((float)(ye - this.rulerZeroY - this.GetRulerSize()) / (num / 100f));
									outP = new Point(xLoc, yLoc);
									flag = true;
								}
								else
								{
									flag = false;
								}
								this.gotoLine = true;
								this.linkedLine = null;
							}
						}
						// A new snap is made only outside break-free mode. It records the cursor
						// position that later calls measure from.
						if (flag4 && !this.gotoLine && flag)
						{
							outP = nearstP;
							this.linkPointM = new Point(xe, ye);
							this.linkedLine = nearstLine;
						}
						this.prevDistLine = num2;
					}
				}
			}
			return flag;
		}

		/// <summary>
		/// Tests the query point (x, y) against the four edges of the rectangle spanned by (x1, y1)
		/// and (x2, y2): left, top, bottom and right. The ref arguments change only when an edge
		/// lies within linkLineFlag and is strictly closer than dist, so they carry the running
		/// best result from the caller.
		/// </summary>
		public static void GetPointToRec(float linkLineFlag, ref LineItem nearstLine, ref int dist, ref Point nearstP, ref Point aidP, LineItem line, int x1, int y1, int x2, int y2, int x, int y)
        {
			Point point;
			int num = Convert.ToInt32(neoXPartner.LayoutLabelView.GetPointLineDist(new Point(x, y), new Point(x1, y1), new Point(x1, y2), out point));
			if ((double)num <= linkLineFlag)
			{
				if (num < dist)
				{
					dist = num;
					nearstP = point;
					nearstLine = line;
					aidP = new Point(x, y);
				}
			}
			Point point2;
			int num2 = Convert.ToInt32(neoXPartner.LayoutLabelView.GetPointLineDist(new Point(x, y), new Point(x1, y1), new Point(x2, y1), out point2));
			if ((double)num2 <= linkLineFlag)
			{
				if (num2 < dist)
				{
					dist = num2;
					nearstP = point2;
					nearstLine = line;
					aidP = new Point(x, y);
				}
			}
			Point point3;
            int num3 = Convert.ToInt32(neoXPartner.LayoutLabelView.GetPointLineDist(new Point(x, y), new Point(x1, y2), new Point(x2, y2), out point3));
			if ((double)num3 <= linkLineFlag)
			{
				if (num3 < dist)
				{
					dist = num3;
					nearstP = point3;
					nearstLine = line;
					aidP = new Point(x, y);
				}
			}
			Point point4;
			int num4 = Convert.ToInt32(neoXPartner.LayoutLabelView.GetPointLineDist(new Point(x, y), new Point(x2, y1), new Point(x2, y2), out point4));
			if ((double)num4 <= linkLineFlag)
			{
				if (num4 < dist)
				{
					dist = num4;
					nearstP = point4;
					nearstLine = line;
					aidP = new Point(x, y);
				}
			}
		}

		/// <summary>
		/// Returns the distance from p to the segment pp–pq and puts the closest point found in
		/// ret. Vertical and horizontal segments are solved directly. When p lies past both ends,
		/// the distance is measured to the nearer end instead of to the projection.
		/// </summary>
		public static double GetPointLineDist(Point p, Point pp, Point pq, out Point ret)
		{
			ret = p;
			double num;
			if (pp.X == pq.X)
			{
				num = (double)Math.Abs(p.X - pp.X);
				ret = new Point(pp.X, p.Y);
				if (p.Y < pp.Y && p.Y < pq.Y)
				{
					// p is above both ends of a vertical segment, so the top end (smaller Y) is
					// the closest point.
					int num2 = pp.Y < pq.Y ? pp.Y : pq.Y;
					num = Math.Sqrt(Math.Pow((double)(p.X - pp.X), 2.0) + Math.Pow((double)(num2 - p.Y), 2.0));
					ret = new Point(pp.X, num2);
				}
				if (p.Y > pp.Y && p.Y > pq.Y)
				{
					// p is below both ends, so the bottom end (larger Y) is the closest point.
					int num3 = (pq.Y < pp.Y) ? pp.Y : pq.Y;
					num = Math.Sqrt(Math.Pow((double)(p.X - pp.X), 2.0) + Math.Pow((double)(num3 - p.Y), 2.0));
					ret = new Point(pp.X, num3);
				}
			}
			else if (pp.Y == pq.Y)
			{
				num = (double)Math.Abs(p.Y - pp.Y);
				ret = new Point(p.X, pp.Y);
				if (p.X < pp.X && p.X < pq.X)
				{
					int num4 = (pp.X < pq.X) ? pp.X : pq.X;
					num = Math.Sqrt(Math.Pow((double)(p.Y - pp.Y), 2.0) + Math.Pow((double)(num4 - p.X), 2.0));
					ret = new Point(num4, pp.Y);
				}
				if (p.X > pp.X && p.X > pq.X)
				{
					int num5 = (pp.X > pq.X) ? pp.X : pq.X;
					num = Math.Sqrt(Math.Pow((double)(p.Y - pp.Y), 2.0) + Math.Pow((double)(num5 - p.X), 2.0));
					ret = new Point(num5, pp.Y);
				}
			}
			else
			{
				// Diagonal segments are scanned point by point across the integer bounding box, so
				// the cost grows with the box area. Only lattice points whose slope from pq
				// matches the segment slope within 0.01 count. Column i == pq.X divides by zero in
				// float and never matches, but pp always matches. Example: pp (0,0), pq (4,2), p
				// (2,2): matches are (0,0) and (2,1), so the result is 1 with ret (2,1).
				int num6 = 2147483647;
				int num7 = (pp.X < pq.X) ? pp.X : pq.X;
				int num8 = (pp.X < pq.X) ? pq.X : pp.X;
				int num9 = (pp.Y < pq.Y) ? pp.Y : pq.Y;
				int num10 = (pp.Y < pq.Y) ? pq.Y : pp.Y;
				for (int i = num7; i <= num8; i++)
				{
					for (int j = num9; j <= num10; j++)
					{
						float num11 = (float)(pp.Y - pq.Y) / (float)(pp.X - pq.X);
						if ((double)Math.Abs(num11 - (float)(j - pq.Y) / (float)(i - pq.X)) < 0.01)
						{
							int num12 = Convert.ToInt32(Math.Sqrt(Math.Pow((double)(i - p.X), 2.0) + Math.Pow((double)(j - p.Y), 2.0)));
							if (num6 > num12)
							{
								num6 = num12;
								ret = new Point(i, j);
							}
						}
					}
				}
				num = (double)num6;
			}
			return num;
		}

		/// <summary>
		/// Painting is skipped while isLoadViewb is set.
		/// </summary>
		private void LabelPic_Paint(object sender, PaintEventArgs e)
		{
            if (isLoadViewb == true)
            {
                return;
            }
            DrawView(e.Graphics);
        }

		/// <summary>
		/// Computes the pixel size of the whole drawn content: ruler, gap offset and label at the
		/// current zoom. It returns an empty rectangle when there is no label. It reads rulerZeroX
		/// and rulerZeroY as set by the last DrawView.
		/// </summary>
		private Rectangle GetLavelViewRectangle()
		{
			Rectangle result = default(Rectangle);
			PartnerLabel label = this.ownerChildLayout.GetLabel();
			if (label == null)
			{
				return result;
			}
			// Rotation and dot calculation work on the result of Copy(), not on the layout's own
			// label object.
			label = label.Copy();
			if (this.ownerChildLayout.rotation == LabelRotation.R90 ||
                this.ownerChildLayout.rotation == LabelRotation.R270)
			{
				label.RotationLabel();
			}
			label.GetLabelDot(0f);
			result.X = 0;
			result.Y = 0;
			float num = this.ownerChildLayout.vop.scalePercent / 100f;
			float heightD = this.ownerChildLayout.GetHeightD();
			int num2;
			if (this.ownerChildLayout.rotation == LabelRotation.R0 ||
                this.ownerChildLayout.rotation == LabelRotation.R180)
			{
				num2 = (int)((float)(GetRulerSize() + rulerZeroX) + (float)label.widthD * num);
				result.Width = num2;
				// Twice rulerZeroY adds the gap above and below the label. Example: ruler 20, gap
				// 24 at 100% (rulerZeroY 12), heightD 400 gives a height of 444.
				num2 = (int)((float)(GetRulerSize() + rulerZeroY * 2) + heightD * num);
				result.Height = num2;
			}
			else
			{
				// For 90/270 the gap runs horizontally, and the layout height becomes the drawn
				// width.
				num2 = (int)((float)(GetRulerSize() + rulerZeroX * 2) + heightD * num);
				result.Width = num2;
				num2 = (int)((float)(GetRulerSize() + rulerZeroY) + (float)label.heightD * num);
				result.Height = num2;
			}
			return result;
		}
		
		/// <summary>
		/// Sizes labelPic and sets up each scroll bar from the content size plus the scroll bar
		/// thickness. When the content fits, the bar is hidden and labelPic fills the control.
		/// Otherwise the bar range covers labelPic, and one page is the visible width or height.
		/// </summary>
		public void SetPanel()
		{
			if (this.ownerChildLayout == null)
			{
				return;
			}
			Rectangle lavelViewRectangle = this.GetLavelViewRectangle();
			int width = this.Width;
			int height = this.Height;
			int width2 = this.vscroll.Width;
			int height2 = this.hscroll.Height;
			lavelViewRectangle.Width += width2;
			lavelViewRectangle.Height += height2;
			float num = this.ownerChildLayout.vop.scalePercent / 100f;
			if (lavelViewRectangle.Width <= width)
			{
				this.hscroll.Visible = false;
				this.hscroll.Value = 0;
				this.labelPic.Width = width;
				this.labelPic.Left = 0;
			}
			else
			{
				this.labelPic.Width = lavelViewRectangle.Width;
				int num2 = 0;
				if (lavelViewRectangle.Height > height)
				{
					num2 = this.vscroll.Width;
				}
				this.hscroll.Visible = true;
				this.hscroll.Minimum = 0;
				this.hscroll.Maximum = this.labelPic.Width;
				this.hscroll.SmallChange = (int)num;
				this.hscroll.LargeChange = width;
				// When both bars are needed, each page is reduced by the other bar's thickness,
				// because that bar covers part of the view.
				if (num2 > 0 && this.hscroll.LargeChange > this.vscroll.Width)
				{
					this.hscroll.LargeChange -= this.vscroll.Width;
				}
				this.hscroll.BringToFront();
				// The value is clamped when the content has shrunk, for example after zooming out.
				// Setting Value also fires the ValueChanged handler.
				if (this.hscroll.Value > this.hscroll.Maximum - this.hscroll.LargeChange)
				{
					this.hscroll.Value = this.hscroll.Maximum - this.hscroll.LargeChange;
					this.labelPic.Left = -this.hscroll.Value;
				}
			}
			if (lavelViewRectangle.Height <= height)
			{
				this.vscroll.Visible = false;
				this.vscroll.Value = 0;
				this.labelPic.Height = height;
				this.labelPic.Top = 0;
			}
			else
			{
				this.labelPic.Height = lavelViewRectangle.Height;
				int num3 = 0;
				if (lavelViewRectangle.Width > width)
				{
					num3 = this.hscroll.Height;
				}
				this.vscroll.Visible = true;
				this.vscroll.Minimum = 0;
				this.vscroll.Maximum = this.labelPic.Height;
				this.vscroll.SmallChange = (int)num;
				this.vscroll.LargeChange = height;
				if (num3 > 0 && this.vscroll.LargeChange > this.hscroll.Height)
				{
					this.vscroll.LargeChange -= this.hscroll.Height;
				}
				this.vscroll.BringToFront();
				if (this.vscroll.Value > this.vscroll.Maximum - this.vscroll.LargeChange)
				{
					this.vscroll.Value = this.vscroll.Maximum - this.vscroll.LargeChange;
					this.labelPic.Top = -this.vscroll.Value;
				}
			}
			this.SetPrintDirectImage();
		}

		/// <summary>
		/// Restores the scroll positions saved in vop, clamped to the range SetPanel configured,
		/// then refreshes the owner. resetPreview controls whether the owner's layout preview is
		/// rebuilt too.
		/// </summary>
		public void RefreshView(bool resetPreview)
		{
			if (this.ownerChildLayout == null)
			{
				return;
			}
			int num = this.ownerChildLayout.vop.hscrollValue;
			if (num < this.hscroll.Minimum)
			{
				num = this.hscroll.Minimum;
			}
			if (num > this.hscroll.Maximum - this.hscroll.LargeChange)
			{
				num = this.hscroll.Maximum - this.hscroll.LargeChange;
			}
			if (this.hscroll.Visible)
			{
				// isAutoScroll stops Hscroll_ValueChanged from writing the value back to vop and
				// rebuilding the preview during this restore.
				this.isAutoScroll = true;
				this.hscroll.Value = num;
				this.isAutoScroll = false;
			}
			int num2 = this.ownerChildLayout.vop.vscrollValue;
			if (num2 < this.vscroll.Minimum)
			{
				num2 = this.vscroll.Minimum;
			}
			if (num2 > this.vscroll.Maximum - this.vscroll.LargeChange)
			{
				num2 = this.vscroll.Maximum - this.vscroll.LargeChange;
			}
			if (this.vscroll.Visible)
			{
				this.isAutoScroll = true;
				this.vscroll.Value = num2;
				this.isAutoScroll = false;
			}
			if (this.ownerChildLayout.isPreview)
			{
				// Preview mode refits the zoom to between 40% and 200%; FullLabel only writes
				// scalePercent.
				this.FullLabel(200, 40, 1f);
				this.printerBox.Visible = false;
			}
			if (this.owner != null)
			{
				if (resetPreview)
				{
					this.owner.RefreshLayoutPreview();
				}
				this.owner.Refresh();
				this.labelPic.Invalidate(); // Mono's Refresh repaints only the owner's direct children, not labelPic below them
			}
		}

		public override void RefreshView()
		{
			this.RefreshView(true);
		}

		/// <summary>
		/// Picks the zoom percent that fits the whole label inside the control, using the smaller
		/// of the height-fit and width-fit values. The result is clamped to
		/// LayoutConst.ZoomMin/ZoomMax and then to [min, max]. Outside preview it is rounded down
		/// to a multiple of 10.
		/// </summary>
		public void FullLabel(int max, int min, float scale)
		{
			PartnerLabel label = this.ownerChildLayout.GetLabel();
			// R90 rotates once and R270 rotates three times. Each rotation is applied to a copy of
			// the label.
			if (this.ownerChildLayout.rotation == LabelRotation.R90)
			{
				label = label.Copy();
				label.RotationLabel();
			}
			if (this.ownerChildLayout.rotation == LabelRotation.R270)
			{
				label = label.Copy();
				label.RotationLabel();
				label.RotationLabel();
				label.RotationLabel();
			}
			int num = 0;
			int num2 = 0;
			float num3 = label.label.widthF;
			float num4 = this.ownerChildLayout.GetHeightF();
			if (this.ownerChildLayout.rotation == LabelRotation.R90 || 
                this.ownerChildLayout.rotation == LabelRotation.R270)
			{
				num3 = this.ownerChildLayout.GetHeightF();
				num4 = label.label.heightF;
			}

            // 11.8fは1mmあたりのピクセル数
            num = (int)((scale * (float)(this.Height - this.GetRulerSize()) * 100f) / (num4 * 11.8f));
			// Example: usable height 580 px on a 50 mm label gives 58000/590 = 98. Usable width
			// 780 px on 60 mm gives 110. The smaller value, 98, becomes 90 outside preview.
			num2 = (int)((scale * (float)(this.Width - this.GetRulerSize()) * 100f) / (num3 * 11.8f));

			int min2 = (num > num2 ? num2 : num);
			if (min2 < LayoutConst.ZoomMin)
			{
				min2 = (int)LayoutConst.ZoomMin;
			}
			if (min2 > LayoutConst.ZoomMax)
			{
				min2 = (int)LayoutConst.ZoomMax;
            }
            int recalc = min2 / 10 * 10;
			if (this.ownerChildLayout.isPreview)
			{
				recalc = min2;
			}
			if (recalc > max)
			{
				this.ownerChildLayout.vop.scalePercent = max;
			}
			else if (recalc < min)
			{
				this.ownerChildLayout.vop.scalePercent = min;
			}
			else
			{
				this.ownerChildLayout.vop.scalePercent = recalc;
			}
		}

		public bool CheckLayoutOrItemProperty()
		{
			// Returns true when there is no owner; otherwise the owner decides.
			return this.owner == null || this.owner.CheckLayoutOrItemProperty();
		}

		/// <summary>
		/// Returns the part of the label visible through the scroll bars, in unscaled layout units,
		/// for the preview. When a bar is hidden, the full label extent is used on that axis.
		/// </summary>
		public Rectangle GetLabelPreviewRec()
		{
			Rectangle result = default(Rectangle);
			PartnerLabel label = this.ownerChildLayout.GetLabel().Copy();
			label.GetLabelDot(0f);
			if (this.ownerChildLayout.rotation == LabelRotation.R90 || 
                this.ownerChildLayout.rotation == LabelRotation.R270)
			{
				label.RotationLabel();
			}
			float num = this.ownerChildLayout.GetHeightD();
            float height = (this.ownerChildLayout.rotation == LabelRotation.R0 || this.ownerChildLayout.rotation == LabelRotation.R180) ? num : (float)label.heightD;
			float width = (this.ownerChildLayout.rotation == LabelRotation.R0 || this.ownerChildLayout.rotation == LabelRotation.R180) ? (float)(label.widthD) : num;
			float num2 = this.ownerChildLayout.vop.scalePercent / 100f;
			if (this.vscroll.Visible)
			{
				// The scroll value is a pixel offset that includes the ruler and gap. Subtracting
				// them gives the offset inside the label. If that is negative, the part before the
				// label is cut off the height.
				result.Y = this.vscroll.Value - this.rulerZeroY - this.GetRulerSize();
				if (result.Y < 0)
				{
					result.Height = this.vscroll.LargeChange + result.Y;
                    result.Y = 0;
				}
				else
				{
					result.Height = this.vscroll.LargeChange;
				}
				// The height is capped so the visible area does not extend past the bottom of the
				// label.
				if (result.Height + result.Y > this.rulerZeroY + this.GetRulerSize() + height * num2)
				{
					result.Height = Convert.ToInt32((float)this.rulerZeroY + this.GetRulerSize() + height * num2 - (float)result.Y);
				}
				// Example: value 10, rulerZeroY 12, ruler 20 gives Y -22. A page of 300 becomes a
				// height of 278 at Y 0, or 139 units at 200% zoom.
				result.Y = Convert.ToInt32((float)result.Y / num2);
				result.Height = Convert.ToInt32((float)result.Height / num2);
			}
			else
			{
				result.Y = 0;
				result.Height = (int)height;
			}
			if (this.hscroll.Visible)
			{
				result.X = this.hscroll.Value - this.rulerZeroX - this.GetRulerSize();
				if (result.X < 0)
				{
					result.Width = this.hscroll.LargeChange + result.X;
					result.X = 0;
				}
				else
				{
					result.Width = this.hscroll.LargeChange;
				}
				if (result.Width + result.X > this.rulerZeroX + this.GetRulerSize() + width * num2)
				{
					result.Width = Convert.ToInt32((float)this.rulerZeroX + this.GetRulerSize() + width * num2 - (float)result.X);
				}
				result.X = Convert.ToInt32((float)result.X / num2);
				result.Width = Convert.ToInt32((float)result.Width / num2);
			}
			else
			{
				result.X = 0;
				result.Width = (int)width;
			}
			return result;
		}

		/// <summary>
		/// Inverse of GetLabelPreviewRec: takes a rectangle in layout units and stores scroll
		/// values that line up its right and bottom edges with the view's right and bottom edges.
		/// RefreshView then clamps the values and applies them.
		/// </summary>
		public void SetShowLabelLoc(Rectangle rec)
		{
			float num = this.ownerChildLayout.vop.scalePercent / 100f;
			rec.X = Convert.ToInt32((float)rec.X * num);
			rec.Y = Convert.ToInt32((float)rec.Y * num);
			rec.Width = Convert.ToInt32((float)rec.Width * num);
			rec.Height = Convert.ToInt32((float)rec.Height * num);
			PartnerLabel label = this.ownerChildLayout.GetLabel();
			label.GetLabelDot(0f);
			if (this.hscroll.Visible)
			{
				// Example: at 100% with rec right edge 500, page 300, rulerZeroX 0 and ruler 20,
				// the saved value is 220.
				this.ownerChildLayout.vop.hscrollValue = Convert.ToInt32((float)rec.X + (float)rec.Width - (float)this.hscroll.LargeChange + 
                (float)this.rulerZeroX + this.GetRulerSize());
			}
			else
			{
				this.hscroll.Value = 0;
				this.ownerChildLayout.vop.hscrollValue = 0;
			}
			if (this.vscroll.Visible)
			{
				this.ownerChildLayout.vop.vscrollValue = Convert.ToInt32((float)rec.Y + (float)rec.Height - (float)this.vscroll.LargeChange 
                + (float)this.rulerZeroY + this.GetRulerSize());
			}
			else
			{
				this.vscroll.Value = 0;
				this.ownerChildLayout.vop.vscrollValue = 0;
			}
			this.RefreshView(true);
		}

		/// <summary>
		/// labelPic moves on every change. Saving the value and rebuilding the preview happen only
		/// for changes the user makes.
		/// </summary>
		private void Hscroll_ValueChanged(object sender, EventArgs e)
		{
			this.labelPic.Left = -this.hscroll.Value;
			if (this.isAutoScroll)
			{
				return;
			}
			this.owner.RefreshLayoutPreview();
			this.ownerChildLayout.vop.hscrollValue = this.hscroll.Value;
		}

		private void LayoutLabelView_MouseWheel(object sender, MouseEventArgs e)
		{
			if (!this.vscroll.Visible)
			{
				return;
			}
			// A standard wheel notch of 120 gives 12 px. A negative delta scrolls down.
			int num = e.Delta / 10;
            // At the bottom, scrolling down can grow free-size and free-barcode layouts through
            // AppendLayoutHeight. That call may adjust the scroll value, which is passed by ref.
            if (this.vscroll.Value >= this.vscroll.Maximum - this.vscroll.LargeChange && num < 0)
			{
				if (this.ownerChildLayout.header.isFreeSize)
				{
					this.isAutoScroll = true;
					int num2 = this.vscroll.Value;
                    this.ownerChildLayout.freeSize.AppendLayoutHeight(this.rulerZeroX, this.rulerZeroY, this.Height, num, ref num2, this.vscroll.Maximum, this.vscroll.LargeChange);
					this.vscroll.Value = num2;
					this.isAutoScroll = false;
				}
				else if (this.ownerChildLayout.header.isFreeBarcode)
				{
					this.isAutoScroll = true;
					int num3 = this.vscroll.Value;
					this.ownerChildLayout.freeBarcode.AppendLayoutHeight(this.rulerZeroX, this.rulerZeroY, this.Height, 
                    num, ref num3, this.vscroll.Maximum, this.vscroll.LargeChange);
					this.vscroll.Value = num3;
					this.isAutoScroll = false;
				}
				else
				{
					this.isAutoScroll = true;
					// Other layouts stay pinned at the last scrollable position.
					this.vscroll.Value = this.vscroll.Maximum - this.vscroll.LargeChange;
					this.labelPic.Top = -this.vscroll.Value;
					this.isAutoScroll = false;
				}
				this.owner.RefreshLayoutPreview();
				this.ownerChildLayout.vop.vscrollValue = this.vscroll.Value;
			}
			else
			{
				this.isAutoScroll = true;
				// Scrolling up by more than the current offset stops at the top instead of going
				// negative.
				if (num > this.vscroll.Value && num > 0)
				{
					this.vscroll.Value = 0;
				}
				else
				{
					this.vscroll.Value -= num;
				}
				this.isAutoScroll = false;
				this.labelPic.Top = -this.vscroll.Value;
				this.owner.RefreshLayoutPreview();
				this.ownerChildLayout.vop.vscrollValue = this.vscroll.Value;
			}
		}

		/// <summary>
		/// Same pattern as Hscroll_ValueChanged, for the vertical offset.
		/// </summary>
		private void Vscroll_ValueChanged(object sender, EventArgs e)
		{
			this.labelPic.Top = -this.vscroll.Value;
			if (this.isAutoScroll)
			{
				return;
			}
			this.owner.RefreshLayoutPreview();
			this.ownerChildLayout.vop.vscrollValue = this.vscroll.Value;
		}

		/// <summary>
		/// Paints the view in layers: ruler, paper, label, print-area backgrounds, background
		/// image, grid, margin, print-area borders, label border, items, print-area copies, the
		/// ruler again on top, and the selection rectangle. After that come the add-item cursor
		/// images.
		/// </summary>
		private void DrawView(Graphics g)
		{
			foreach (LayoutItemBase layoutItemBase in this.ownerChildLayout.items)
			{
				layoutItemBase.isOutLabelDrawBorder = true;
			}
			PartnerLabel label = this.ownerChildLayout.GetLabel();
			if (label == null)
			{
				return;
			}
			if (this.ownerChildLayout.rotation == LabelRotation.R90)
			{
				label = label.Copy();
				label.RotationLabel();
			}
			if (this.ownerChildLayout.rotation == LabelRotation.R270)
			{
				label = label.Copy();
				label.RotationLabel();
				label.RotationLabel();
				label.RotationLabel();
			}
			// Half the gap, scaled, offsets the label from the ruler: vertically for 0/180,
			// horizontally for 90/270. The sizing and scrolling methods reuse these values later.
			this.gap = (int)label.gapD;
			this.rulerZeroX = 0;
			this.rulerZeroY = (int)((float)this.gap / 2f * this.ownerChildLayout.vop.scalePercent / 100f);
			if (this.ownerChildLayout.rotation == LabelRotation.R90 || 
                this.ownerChildLayout.rotation == LabelRotation.R270)
			{
				this.rulerZeroY = 0;
				this.rulerZeroX = (int)((float)this.gap / 2f * this.ownerChildLayout.vop.scalePercent / 100f);
			}
			this.rulerSize = this.GetRulerSize();
			if (MainUISetting.isShowLabelRuler)
			{
				this.DrawLabelRuler(g);
			}
			this.DrawPaper(g);
			this.DrawLabel(g);
			this.DrawPrintAreaCopyBackgroup(g);
			this.DrawBackgroudImage(g);
			if (MainUISetting.isShowLabelGrid)
			{
				this.DrawGrid(g);
			}
			this.DrawLabelMargin(g);
			this.DrawPrintAreaCopyBorder(g);
			this.DrawLabelBorder(g);
			this.DrawItems(g, this.et);
			this.DrawPrintAreaCopy(g);
			if (MainUISetting.isShowLabelRuler)
			{
				this.DrawLabelRuler(g);
			}
			if (this.choicing)
			{
				this.DrawChoicing(g);
			}
			// In these add modes the pending item's cursor bitmap is drawn at imageX/imageY,
			// unscaled.
			if (AddItemBar.addItem.addItemString == AddItemStatus.AddText || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddTextNumber || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddTextAscii || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddTextNumberRing || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan13 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode128 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeCode39 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeEan128 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeItf || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeJan8 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeNw7 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddBarcodeQr || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddPrice || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddPriceTax || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddPriceTax1 || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddDateTime || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddDate || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddTime || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddImageMark || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddPresetNo || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddCounter || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddTax || 
                (AddItemBar.addItem.addItemString == AddItemStatus.AddImage && !AddItemBar.addItem.isFastAddImage) ||
				AddItemBar.addItem.addItemString == AddItemStatus.AddImageDalvenexImage || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddNewPriceItem || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddOldPriceItem || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddPercentDiscItem || 
                AddItemBar.addItem.addItemString == AddItemStatus.AddPriceDiscItem)
			{
				if (AddItemBar.addItem.curseBmp != null)
				{
					Bitmap bitmap = new Bitmap(AddItemBar.addItem.curseBmp.Width, AddItemBar.addItem.curseBmp.Height);
					Graphics graphics = Graphics.FromImage(bitmap);
					graphics.DrawImage(AddItemBar.addItem.curseBmp, 0, 0);
					graphics.Dispose();
					g.DrawImage(bitmap, new Rectangle(this.imageX + this.rulerZeroX + this.rulerSize, this.imageY + this.rulerZeroY + this.rulerSize, bitmap.Width, bitmap.Height), 
                        new Rectangle(0, 0, bitmap.Width, bitmap.Height), GraphicsUnit.Pixel);
				}
			}
			if (AddItemBar.addItem.newImage != null)
			{
				// newBMP is built once, with white made transparent, and reused while it stays
				// non-null. It is drawn at the current zoom.
				if (this.newBMP == null)
				{
					Bitmap bmp = AddItemBar.addItem.newImage.GetBMP();
					bmp.MakeTransparent(Color.White);
					this.newBMP = bmp;
				}
				g.DrawImage(this.newBMP, 
                new Rectangle(this.imageX + this.rulerZeroX + this.rulerSize, this.imageY + this.rulerZeroY + this.rulerSize, 
                (int)((float)this.newBMP.Width * this.ownerChildLayout.vop.scalePercent / 100f), (int)((float)this.newBMP.Height * this.ownerChildLayout.vop.scalePercent / 100f)), 
                new Rectangle(0, 0, this.newBMP.Width, this.newBMP.Height), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Moves the origin to the label's top-left corner, past the ruler and gap, for the area
		/// painters, then moves it back. Nothing is drawn when there is no owner or neither print
		/// area is in use.
		/// </summary>
		private void DrawPrintAreaCopyBackgroup(Graphics g)
		{
			if (this.owner == null)
			{
				return;
			}
			PrintAreaCopy area = this.ownerChildLayout.area1;
			PrintAreaCopy area2 = this.ownerChildLayout.area2;
			if (!area.area.isUsed && !area2.area.isUsed)
			{
				return;
			}
			float scalePercent = this.ownerChildLayout.vop.scalePercent;
			g.TranslateTransform((float)(this.rulerZeroX + this.rulerSize), (float)(this.rulerZeroY + this.rulerSize));
			this.DrawPrintAreaCopyBack(area, area2, g, scalePercent);
			g.TranslateTransform((float)(-(float)this.rulerZeroX - this.rulerSize), (float)(-(float)this.rulerZeroY - this.rulerSize));
		}

		/// <summary>
		/// Paints the background of each print area that is in use, with the current zoom and
		/// rotation.
		/// </summary>
		private void DrawPrintAreaCopyBack(PrintAreaCopy pc1, PrintAreaCopy pc2, Graphics g, float scalePercent)
		{
			if (pc1.area.isUsed)
			{
				pc1.PaintBack(g, scalePercent, this.ownerChildLayout.rotation);
			}
			if (pc2.area.isUsed)
			{
				pc2.PaintBack(g, scalePercent, this.ownerChildLayout.rotation);
			}
		}

		private void DrawPrintAreaCopyBorder(PrintAreaCopy pc1, PrintAreaCopy pc2, Graphics g, float scalePercent)
		{
			if (pc1.area.isUsed)
			{
				pc1.PaintBorder(g, scalePercent, this.ownerChildLayout.rotation);
			}
			if (pc2.area.isUsed)
			{
				pc2.PaintBorder(g, scalePercent, this.ownerChildLayout.rotation);
			}
		}

		/// <summary>
		/// Paints the contents of each print area that is in use from bmp, with the current zoom
		/// and rotation.
		/// </summary>
		private void DrawPrintAreaCopy(PrintAreaCopy pc1, PrintAreaCopy pc2, Graphics g, float scalePercent, Bitmap bmp)
		{
			if (pc1.area.isUsed)
			{
				pc1.PaintArea(g, scalePercent, bmp, this.ownerChildLayout.rotation);
			}
			if (pc2.area.isUsed)
			{
				pc2.PaintArea(g, scalePercent, bmp, this.ownerChildLayout.rotation);
			}
		}

		/// <summary>
		/// Same origin shift as DrawPrintAreaCopyBackgroup, used for the area borders; the
		/// translations must stay paired so later layers are not offset.
		/// </summary>
		private void DrawPrintAreaCopyBorder(Graphics g)
		{
			if (this.owner == null)
			{
				return;
			}
			PrintAreaCopy area = this.ownerChildLayout.area1;
			PrintAreaCopy area2 = this.ownerChildLayout.area2;
			if (!area.area.isUsed && !area2.area.isUsed)
			{
				return;
			}
			float scalePercent = this.ownerChildLayout.vop.scalePercent;
			g.TranslateTransform((float)(this.rulerZeroX + this.rulerSize), (float)(this.rulerZeroY + this.rulerSize));
			this.DrawPrintAreaCopyBorder(area, area2, g, scalePercent);
			g.TranslateTransform((float)(-(float)this.rulerZeroX - this.rulerSize), (float)(-(float)this.rulerZeroY - this.rulerSize));
		}
	}
}
