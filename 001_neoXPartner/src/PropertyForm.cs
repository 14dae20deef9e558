/*
 * Dialog that hosts one property-editing control at a time in proCtrlPanel, with X/Y boxes above
 * it and OK/Cancel below. Its behaviour branches on MainUISetting.itemPropertyStyle: Neo7 sizes
 * the form exactly to the hosted control, shows OK/Cancel, validates before closing with OK and
 * runs the control's init hooks on Shown. Neo10 hides OK/Cancel, shows the lock button, only hides
 * the form when the user closes it, and records an undo step on each X/Y edit. The form's offset
 * from the main form is saved to MainUISetting on every move or resize, except while MoveTo
 * positions it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner;
using neoXPartner.UI.PartnerControl.Layout;

namespace neoXPartner
{
    public partial class PropertyForm : CommonDialog , IUIAppColorSet
    {
        public static bool isFirstShowResetLoc;
		public PropertyForm()
		{
			InitializeComponent();
			// Double buffering plus full repaint on resize avoids flicker when the hosted control
			// is swapped or the form is resized.
			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.isReloadControl = false;

			// Runs on every activation of this form; any exception is swallowed so a failing
			// preset commit never interrupts activation.
			this.Activated += (sender, e) =>
			{
				try
				{
					//非アクティブになると即コミット
					if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
					{
						MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
					}
					MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
				}
				catch 
				{
				}
			};
		}

		/// <summary>
		/// The LayoutControl this form reports to; while null, X/Y edits and the lock button do
		/// nothing.
		/// </summary>
		public LayoutControl ownerControl = null;
		/// <summary>
		/// True only while GetXYFromLayout writes the boxes, so the TextChanged handlers ignore
		/// those programmatic changes.
		/// </summary>
		private bool isAutoXY = false;
		
		private void PropertyForm_Load(object sender, EventArgs e)
		{
            lockPropertyButton.FlatAppearance.BorderSize = 0;
            lockPropertyButton.Image = LayoutRec.lockPropertyImage;
            // TextChanged fires on each typed change, so the layout is updated while the user
            // types, not only when the value is committed.
            xNumericUpDown.TextChanged += new System.EventHandler(this.XNumericUpDown_TextChanged);
            yNumericUpDown.TextChanged += new System.EventHandler(this.YNumericUpDown_TextChanged);

            ResetUI(UIAPPSettingManager.Setting);
            UIAPPSettingManager.AddControl(this);
            // Styles other than Neo10 and Neo7 keep the designer's visibility for both controls.
            if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
            {
                buttonPanel.Visible = false;
                lockPropertyButton.Visible = true;
            }//neo7なら
            if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo7)
            {
                buttonPanel.Visible = true;
                lockPropertyButton.Visible = false;
            }

        }

		/// <summary>
		/// Does nothing when the main form's CheckLayoutOrItemProperty(true) check fails; otherwise
		/// asks the owner to switch its property view.
		/// </summary>
		private void lockPropertyButton_Click(object sender, EventArgs e)
		{
			//欠陥対応
			if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true))
				return;
			if (this.ownerControl != null)
			{
				ownerControl.ShiftPropertyView(true);
			}
		}

		private void PropertyForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Cleared first; the Neo10 user-close branch sets it back because that form stays
			// alive.
			ItemInput.ownerPropertyForm = null;

			if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo7)
			{
				// Neo7's × closes and disposes the form: the hosted panel is LayoutControl's shared one, so it is taken out first.
				RemovePropertyControl();
			}	
			else if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
				ItemInput.ownerPropertyForm = this;
				//欠陥対応
				if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true))
				{
					return;
				}
				this.Hide();
			}
		}

		/// <summary>
		/// Read-only state is applied to both the new control and this form before the same-control
		/// early return, so permissions are refreshed even when c is already hosted.
		/// </summary>
		public void SetPropertyControl(Control c, bool isShowXY = true)
		{
			if (c is ICheckPropertyData)
			{
				((ICheckPropertyData)c).SetReadOnlyUI();
			}
			this.SetReadOnlyUI();

			if (this.proCtrlPanel.Controls.Count > 0)
			{
				if (c == this.proCtrlPanel.Controls[0])
				{
					return;
				}
			}
			
			// Scroll is reset to 0 before swapping so the new control appears at the top-left
			// instead of inheriting the old offset.
			this.proCtrlPanel.VerticalScroll.Value = 0;
			this.proCtrlPanel.HorizontalScroll.Value = 0;
			c.Left = 0;
			c.Top = 0;
			// Clear only detaches the previous control; it is not disposed and can be hosted again
			// later.
			proCtrlPanel.Controls.Clear();
			proCtrlPanel.Controls.Add(c);

			// The static acForm points at this form only while a DiscBarcodeProperty is hosted;
			// any other control clears it.
			if (c is DiscBarcodeProperty)
			{
				DiscOutBarcodeComponent.acForm = this;
			}
			else
			{
				DiscOutBarcodeComponent.acForm = null;
			}

			if (isShowXY)
			{
				labelx.Visible = true;
				labely.Visible = true;
				xNumericUpDown.Visible = true;
				yNumericUpDown.Visible = true;
				this.panel1.Controls.Add(lockPropertyButton);
				// Right-aligned with a 4px margin: a 512-wide panel and 29-wide button give Left =
				// 479, the designer's position.
				lockPropertyButton.Left = panel1.Width - lockPropertyButton.Width - 4;
				lockPropertyButton.Top = 3;
				panel1.Visible = true;
			}
			else
			{
				labelx.Visible = false;
				labely.Visible = false;
				xNumericUpDown.Visible = false;
				yNumericUpDown.Visible = false;
				panel1.Visible = false;
				// With panel1 hidden, the lock button is moved onto the form itself, two button
				// widths from its right edge, and brought in front of panel3.
				this.Controls.Add(lockPropertyButton);
				lockPropertyButton.Top = 3;
				lockPropertyButton.Left = this.Width - 2 * lockPropertyButton.Width;
				lockPropertyButton.BringToFront();
			}

			ResetSize();
			ScreenInfo.SetFormScroll(this, false);
		}

		/// <summary>
		/// Only one child is ever kept in proCtrlPanel, so the first control is the hosted one;
		/// null when empty.
		/// </summary>
		public Control GetPropertyControl()
		{
			if (this.proCtrlPanel.Controls.Count > 0)
			{
				return this.proCtrlPanel.Controls[0];
			}
			return null;
		}

		public void ClearPropertyControl()
		{
			this.proCtrlPanel.Controls.Clear();
		}

		private bool autoSet = false;
		/// <summary>
		/// x and y are offsets from the main form's top-left: main at (100,50) and MoveTo(30,20)
		/// puts this form at (130,70). autoSet stops the Move handler from writing the settings
		/// mid-update; the offsets are written once at the end.
		/// </summary>
		public void MoveTo(int x, int y)
		{
			autoSet = true;
			var mainForm = MainFormNeoX.GetForm();
			this.Left = mainForm.Left + x;
			this.Top = mainForm.Top + y;
			autoSet = false;
			MainUISetting.propertyFormX = x;
			MainUISetting.propertyFormY = y;
			MainUISetting.Write();
		}

		/// <summary>
		/// Persists the offset on every event: form at (130,70) with main at (100,50) saves
		/// (30,20).
		/// </summary>
		private void PropertyForm_Resize(object sender, EventArgs e)
		{
			if (autoSet) return;
			var mainForm = MainFormNeoX.GetForm();
			MainUISetting.propertyFormX = this.Left - mainForm.Left;
			MainUISetting.propertyFormY = this.Top - mainForm.Top;
			MainUISetting.Write();
		}

		private void PropertyForm_Move(object sender, EventArgs e)
		{
			if (autoSet) return;
			var mainForm = MainFormNeoX.GetForm();
			MainUISetting.propertyFormX = this.Left - mainForm.Left;
			MainUISetting.propertyFormY = this.Top - mainForm.Top;
			MainUISetting.Write();
		}

		/// <summary>
		/// Detaches the hosted control without disposing it and returns it, or null when nothing is
		/// hosted.
		/// </summary>
		public Control RemovePropertyControl()
		{
			if (this.proCtrlPanel.Controls.Count > 0)
			{
				var  ctrl = this.proCtrlPanel.Controls[0];
				this.proCtrlPanel.Controls.RemoveAt(0);
				return ctrl;
			}
			return null;
		}

		/// <summary>
		/// Setting Value raises TextChanged; isAutoXY keeps those events from being pushed back to
		/// the layout. Values outside the designer's ±20000 range make the Value setter throw.
		/// </summary>
		public void GetXYFromLayout(short x, short y)
		{
			this.isAutoXY = true;
			this.xNumericUpDown.Value = x;
			this.yNumericUpDown.Value = y;
			this.isAutoXY = false;
		}

		/// <summary>
		/// Reads Text rather than Value so it reflects what is typed. Both boxes must parse as
		/// short, or both outputs stay 0: "150" and "abc" give (0,0).
		/// </summary>
		public void SetXYToLayout(out short x, out short y)
		{
			x = 0;
			y = 0;
			var xs = this.xNumericUpDown.Text;
			var ys = this.yNumericUpDown.Text;
			short xVal, yVal;

			if (short.TryParse(xs, out xVal) && short.TryParse(ys, out yVal))
			{
				x = xVal;
				y = yVal;
			}
		}
		/// <summary>
		/// Set whenever an X/Y edit is accepted by the owner; reset to false each time the form is
		/// shown.
		/// </summary>
		public bool isXYModified = false;

		private void YNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if (this.isAutoXY) return;
			if (this.ownerControl == null) return;
			// Only a true result from the owner counts as a change; in Neo10 an undo entry with an
			// empty data array is then recorded.
			if (this.ownerControl.SetXYToLayout())
			{
                isXYModified = true;
                if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
                {
                    MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout(new IUndoData[] { });
                }
            }

		}

		private void XNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if (this.isAutoXY) return;
			if (this.ownerControl == null) return;
			// Same flow as the Y handler, so X and Y edits are treated alike.
			if (this.ownerControl.SetXYToLayout())
			{
                isXYModified = true;
                //QXX-207	レイアウトが変更されているのに、元に戻る操作ができない
                if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
                {
                    MainFormNeoX.GetForm().method.undo.ModifyCurrentLayout(new IUndoData[] { });
                }
            }
		}

		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(okbutton);
			setting.SetButtonAppearance(cancelButton);
			setting.SetToolsButtonAppearance(lockPropertyButton);
			setting.SetNumericUpDown(xNumericUpDown);
			setting.SetNumericUpDown(yNumericUpDown);
			setting.SetFont(this);
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			// Setting DialogResult closes the form when it was opened with ShowDialog.
			this.DialogResult = DialogResult.Cancel;
		}

		private void okbutton_Click(object sender, EventArgs e)
		{
			DoOk();
		}

		public void SetOK()
		{
			DoOk();
		}
		/// <summary>
		/// True only when the OK/Cancel panel is visible, which the style branches make the Neo7
		/// case.
		/// </summary>
		public bool IsEnableSetOK()
		{
			return buttonPanel.Visible;
		}

		/// <summary>
		/// Neo10 does nothing here. In Neo7 a hosted control implementing ICheckPropertyData must
		/// pass CheckData(true), or the form stays open; other controls are accepted unchecked.
		/// </summary>
		protected override void DoOk()
		{
		
			if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
			{

			}
			else
			{
				var c = GetPropertyControl();
				var checker = c as ICheckPropertyData;

				if (checker != null)
				{
					if (!checker.CheckData(true))
					{
						return;
					}
				}
				
				this.DialogResult = DialogResult.OK;
			}
		}

		private void PropertyForm_Shown(object sender, EventArgs e)
		{
			this.isXYModified = false;

			var prop = GetPropertyControl();

			if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo7)
			{
				//いったん、OKボタン（代替させている）押下時まですべて処理をとめて
				//パートナー情報画面およびLayout画面の方を最新の状態にした上で、
				//初期化処理を行うようにします。
				IInitFontEx initFontProperty = prop as IInitFontEx;
				// A control may implement several of these interfaces; each applies, always in
				// this order: font, input, number ring, nonplu, then the old-layout resave.
				if (initFontProperty != null)
				{
					initFontProperty.InitFont();
				}
				IInitInputEx initInputProperty = prop as IInitInputEx;
				if (initInputProperty != null)
				{
					initInputProperty.InitInput();
				}
				IInitNumberRingEx initNumberRingProperty = prop as IInitNumberRingEx;
				if (initNumberRingProperty != null)
				{
					initNumberRingProperty.InitNumberRing();
				}
				IInitNonpluEx initNonpluProperty = prop as IInitNonpluEx;
				if (initNonpluProperty != null)
				{
					initNonpluProperty.InitNonplu();
				}
				TextProperty textProperty = prop as TextProperty;
				if (textProperty != null)
				{
					textProperty.ResaveOldlyt();
				}
				BarcodeProperty barcodeProperty = prop as BarcodeProperty;
				if (barcodeProperty != null)
				{
					barcodeProperty.ResaveOldlyt();
				}
				buttonPanel.Visible = true;
				lockPropertyButton.Visible = false;
			}
			if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
			{
				buttonPanel.Visible = false;
				lockPropertyButton.Visible = true;
			}

			ResetSize();
			ScreenInfo.SetFormScroll(this, false);

			ItemInput.ownerPropertyForm = this;//管理側にフォームを教えてあげる

		}

		/// <summary>
		/// 再読み込みされえると、Shownが呼ばれないので作成。
		/// Showを押したときの動作と共通にするとバグりそうなので分けている。
		/// </summary>
		public void SetNeo10Show()
		{
			var prop = GetPropertyControl();

			if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
			{
				buttonPanel.Visible = false;
				lockPropertyButton.Visible = true;
			}

			ResetSize();
			ScreenInfo.SetFormScroll(this, false);
		}

		private void ResetSize()
		{
			// Width is the control's plus 20; height adds panel1, 20 for ChildLayoutProperty or 40
			// otherwise, and the button panel in Neo7. E.g. a 400x200 control in Neo7 gives 420 by
			// 200+35+40+46 = 321.
			var prop = GetPropertyControl();
			if (prop != null)
			{
				var width = prop.Width + 20;
				var height = prop.Height + panel1.Height + (prop is ChildLayoutProperty ? 20 : 40) +(MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo7 ? buttonPanel.Height : 0);
				if (MainUISetting.itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo7)
				{
					this.Width = width;
					this.Height = height;
				}
				else
				{
					// Neo10 only grows the form, never shrinks it, so a size the user enlarged is
					// kept.
					if (this.Width < width)
					{
						this.Width = width;
					}
					if (this.Height < height)
					{
						this.Height = height;
					}
				}
			}
		}

		public void SetReadOnlyUI()
		{
			// Read-only whenever the current partner's password manager does not allow editing
			// everything.
			var isReadOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();

			// Only OK and the X/Y boxes are disabled; Cancel and the lock button stay usable.
			this.okbutton.Enabled = !isReadOnly;
			this.xNumericUpDown.Enabled = !isReadOnly;
			this.yNumericUpDown.Enabled = !isReadOnly;
		}
	}
}
