/*
 * Runs the application's main window as one shared instance that other code reaches through
 * GetForm. After the window is shown it either loops on the new-label dialog or opens the file
 * given at start, then starts autosave. Window bounds and state are saved to MainFormSetting
 * whenever the window moves or resizes. Pane sizes are saved to MainViewStyleSetting, which also
 * picks how the layout panel, the preset panel and the splitter are rearranged for each kind of
 * layout. Events from the layout control and the preset control lead to refreshes of the current
 * child layout. Dropped files are opened, overwritten or imported according to
 * MainSetting.dragOpenFileMode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner.UI.MainForm.Others;
using System.IO;

namespace neoXPartner
{
	public partial class MainFormNeoX : MainFormNoeXBase, IUIAppColorSet
	{
		/// <summary>
		/// Holds the single form instance. The constructor is private, so GetForm is the only way
		/// to get one: the first call creates it, and every later call returns the same object.
		/// </summary>
		private static MainFormNeoX instance;
		public static MainFormNeoX GetForm()
		{
			if (instance == null)
			{
				instance = new MainFormNeoX();
			}

			return instance;
		}

		/// <summary>
		/// Used by InitMainFormNeoX as the form's MaximumSize. A size of 0 x 0 is the WinForms
		/// value for no maximum.
		/// </summary>
		public int maxWidth = 0;

		public int maxHeight = 0;

		/// <summary>
		/// While this is true, WriteFormSize returns at once, so changes made during startup are
		/// not saved to the settings. MainFormNeoX_Shown sets it back to false when startup is
		/// over.
		/// </summary>
		public bool isInitShow = false;

		/// <summary>
		/// ShiftMainFormState sets this to true while it changes WindowState, so the Move and
		/// LocationChanged events raised in between don't save the in-between bounds.
		/// </summary>
		public bool isAutoResize = false;

		public Object autoLock = new Object();

		/// <summary>
		/// Set by InitAddItem. SetReadOnlyUI calls into it, so InitMainFormNeoX has to have run
		/// before SetReadOnlyUI is first called.
		/// </summary>
		private AddItemBar addItemBar = null;

		/// <summary>
		/// Chooses which startup path MainFormNeoX_Shown takes. When it is false, the new-label
		/// dialog loop runs. When it is true, openFileByStart is opened, or the current data is
		/// loaded if that string is empty.
		/// </summary>
		public bool isOpenedFileStart = false;
		public string openFileByStart = "";

		public MainFormNeoXMethod method = new MainFormNeoXMethod();

		/// <summary>
		/// True only while LoadPartnerData is running.
		/// </summary>
		public bool isDataLoading = false;

		/// <summary>
		/// The ratio of measured text height to a 24-pixel baseline, computed once in
		/// MakeFontScale.
		/// </summary>
		public float fontScale = 1.0f;

		/// <summary>
		/// Turns on double-buffered painting that also redraws on resize. After
		/// InitializeComponent, the main panel is inset from the form edges and the form is set to
		/// accept dropped files.
		/// </summary>
		private MainFormNeoX()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			InitializeComponent();
			InitMainPanelBounds();
			AllowDrop = true;
			// Only file drops are acted on. Any other data dropped on the form is ignored.
			DragDrop += (sender, e) =>
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					DragFile(e);
				}
			};
			// Files show the Link cursor and anything else shows Move. This sets only the
			// feedback; what happens on the drop is decided in DragDrop.
			DragOver += (sender, e) =>
			{
				if (e.Data.GetDataPresent(DataFormats.FileDrop))
				{
					e.Effect = DragDropEffects.Link;
				}
				else
				{
					e.Effect = DragDropEffects.Move;
				}
			};
		}

		/// <summary>
		/// MakeFontScale needs the window handle, and by the time Load runs the handle exists. The
		/// MaximumSizeChanged handler is attached only after the first assignment, so that
		/// assignment does not run it.
		/// </summary>
		private void MainFormNeoX_Load(object sender, EventArgs e)
		{
			MakeFontScale();
			MaximumSize = ScreenInfo.GetWorkAreaSize(this);
			this.MaximumSizeChanged += new System.EventHandler(this.MainFormNeoX_MaximumSizeChanged);

			ResetUI(UIAPPSettingManager.Setting);

			// Registers the form with UIAPPSettingManager, which holds the app color settings that
			// ResetUI applies.
			UIAPPSettingManager.AddControl(this);

			SetStatusBarVisible(MainUISetting.isShowStatusBar);
			PartnerTrace.PrintMessageLine(string.Format("MainForm Load: {0} - {1} + {2} - {3}", Left, Top, Width, Height), TraceType.ProgramStart);
		}

        /// <summary>
        /// Sets the four values one at a time. Changing Top or Left raises Move and
        /// LocationChanged, so WriteFormSize can run between steps unless isInitShow or
        /// isAutoResize is true.
        /// </summary>
        private void SetSize(int x, int y, int width, int height)
        {
            this.Top = y;
            this.Left = x;
            this.Width = width;
            this.Height = height;
        }


        private void MainFormNeoX_Shown(object sender, EventArgs e)
		{
			LogManager.WriteLog("close splash and show main form...End", LogType.ProStart, LogLevel.Nor, true, 0);
			// If the restored size is below the minimum, the saved bounds are zeroed so
			// InitMainFormSetting can rebuild them from the work area. The view-style sizes and
			// the panel arrangement are then rebuilt to match the new form size.
			if (MainFormSetting.IsSmallThanMin(Width, Height))
			{
				var size = ScreenInfo.GetWorkAreaSize(this);
				MainFormSetting.mainFormX = 0;
				MainFormSetting.mainFormY = 0;
				MainFormSetting.mainFormWidth = 0;
				MainFormSetting.mainFormHeight = 0;
				MainFormSetting.InitMainFormSetting(size);
                SetSize(MainFormSetting.mainFormX, MainFormSetting.mainFormY, MainFormSetting.mainFormWidth, MainFormSetting.mainFormHeight);
				MainViewStyleSetting.ResetAllStyleFormSize();
				ResetViewStyleSizeSetting();
				ResetLayoutPresetStyle();
			}
			partnerRibbon1.ResetMaxButtonImage();

			LogManager.WriteLog("show main form...Start", LogType.ProStart, LogLevel.Nor, true, 0);
			mainStatusBar1.ResizeAll();
			layoutControl1.ResetButton();
			DataCenter data = DataCenter.GetData();
			// Blocks until every startup lock held through StartLockObject is released, so the
			// data used below is ready.
			StartLockObject.WaitAllLock();
			LogManager.WriteLog("show main form...End", LogType.ProStart,  LogLevel.Nor, true, 0);
			if (!isOpenedFileStart)
			{
				bool isDialogCanceled = false;
				while (true)
				{
					// The labels are cleared at the start of every pass, so a failed file open
					// that loops back here starts the dialog from an empty label list.
					data.GetCurrentPartnerData().labelManager.labels.Clear();
					PartnerTrace.PrintMessageLine(string.Format("MainForm Show: {0} - {1} + {2} - {3}", Left, Top, Width, Height), TraceType.ProgramStart);
                    using NewLabelForm newForm = new NewLabelForm();
					newForm.isKeyEsc = false;
					newForm.isNewFile = true;
					newForm.isRunFirst = true;
					// OK with an empty openFileName means a new file was created in the dialog. OK
					// with a file name means open that file. Any other result cancels the loop.
					if (newForm.ShowDialog(this) == DialogResult.OK)
					{
                        if (newForm.openFileName == "")
						{
							PartnerData pdata = data.GetCurrentPartnerData();
							var lyt = pdata.layoutManager.GetCurrentLayout();
							lyt.header.caption = "";
							// Each child layout is bound to the first label, so the dialog must
							// leave at least one label. The parent caption is filled on the first
							// pass and computed again only while it is still empty.
							foreach (var item in lyt.childLayouts)
							{
								item.header.labelGid = pdata.labelManager.labels[0].label.gid;
								if (lyt.header.caption == "")
								{
									lyt.header.caption = pdata.layoutManager.GetLayoutCaption(lyt, DataCenter.GetET(), pdata.currentSystemId);
								}
								item.header.isFreeSize = pdata.labelManager.labels[0].label.isFreesizeLabel;
								// Free-size children start in edit mode with their own caption,
								// PeelOff print mode and a cutPage of 1.
								if (item.header.isFreeSize)
								{
									item.freeSize.SetEditting(true);
									item.header.caption = pdata.layoutManager.GetLayoutCaption(lyt, DataCenter.GetET(), pdata.currentSystemId);
									item.printSetting.printMode = neoXPrintMode.PeelOff;
									item.printSetting.cutPage = 1;
								}
							}

							LoadPartnerData(pdata);
							method.undo.InitUndo();
							ResetRibbonToolBarButton();
							SetReadOnlyUI();

							break;
						}
						else
						{
							Cursor = Cursors.WaitCursor;
							string res = "";
							try
							{
								// When ReadFile fails, the file is taken off the recent-file list
								// and saved. The message gets the FileOpenError text in front
								// unless res already contains it. For example, res "X" becomes
								// FileOpenError + "\r\n" + "X".
								if (!method.fileEdit.ReadFile(newForm.openFileName, out res))
								{
									RecentFileListSetting.Read();
									RecentFileList.RemoveFile(newForm.openFileName, true);
									RecentFileListSetting.Write();
									throw new Exception((res.IndexOf(MessageRes.FileOpenError) < 0) ? MessageRes.FileOpenError + "\r\n" + res : res);
								}
							}
							catch (Exception ex)
							{

								MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								// The error has been shown, so control goes back to the top of the
								// loop and the new-label dialog opens again.
								continue;
							}
							break;
						}
					}
					else
					{
						isDialogCanceled = true;
						break;
					}
				}
				// The wait cursor is set only on the file-open path. It is put back to Default
				// here unless the dialog was canceled.
				if (!isDialogCanceled)
				{
					Cursor = Cursors.Default;
				}
			}
			else
			{
				//load parsing file
				if (string.IsNullOrEmpty(openFileByStart))
				{
					// Started with no file name: presets are checked and the current in-memory
					// data is loaded into the views, the undo history is reset, and the ribbon and
					// read-only state are refreshed.
					var pdata = DataCenter.GetData().GetCurrentPartnerData();
					pdata.presetManager.CheckAllData();
					LoadPartnerData(pdata);
					method.undo.InitUndo();
					ResetRibbonToolBarButton();
					SetReadOnlyUI();
				}
				else
				{
					Cursor = Cursors.WaitCursor;
					try
					{
						string res;
						// If the file given at start can't be read, it is taken off the recent
						// list. After the error is shown, the current data is loaded so the views
						// are still filled.
						if (!method.fileEdit.ReadFile(openFileByStart, out res))
						{
							RecentFileListSetting.Read();
							RecentFileList.RemoveFile(openFileByStart, true);
							RecentFileListSetting.Write();
							throw new Exception((res.IndexOf(MessageRes.FileOpenError) < 0) ? MessageRes.FileOpenError + "\r\n" + res : res);
						}
					}
					catch (Exception ex)
					{

						MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						var pdata = DataCenter.GetData().GetCurrentPartnerData();
						LoadPartnerData(pdata);
						method.undo.InitUndo();
						ResetRibbonToolBarButton();
						SetReadOnlyUI();
					}
					Cursor = Cursors.Arrow;
				}

			}
			// From here on, WriteFormSize saves moves and resizes again.
			isInitShow = false;
			TransPanelList.InitAllPanel();

			ResetTitle();

			AutoSaveFile.Start();

			// Marks startup as finished and saves that flag.
			ProgramStartSetting.isStarting = false;
			ProgramStartSetting.Write();
		}

		private void MainFormNeoX_FormClosing(object sender, FormClosingEventArgs e)
		{
			layoutControl1.HideTextToolTip();
			// When SaveCurrentFile returns false, the close is canceled and the form stays open.
			if (!method.fileEdit.SaveCurrentFile())
			{
				e.Cancel = true;
			}
		}

		private void MainFormNeoX_FormClosed(object sender, FormClosedEventArgs e)
		{

		}

		private void MainFormNeoX_Activated(object sender, EventArgs e)
		{
			// Clears the ribbon's isMouseDown flag when the form gets focus again, and hides any
			// open layout tooltip.
			partnerRibbon1.isMouseDown = false;
			layoutControl1.HideTextToolTip();
		}

		private void MainFormNeoX_MaximumSizeChanged(object sender, EventArgs e)
		{
			// Any other change of MaximumSize is pulled back to the work area of the screen the
			// form is on.
			MaximumSize = ScreenInfo.GetWorkAreaSize(this);
			
		}

		private void MainFormNeoX_ResizeBegin(object sender, EventArgs e)
		{

		}

		private void MainFormNeoX_ResizeEnd(object sender, EventArgs e)
		{
			// After a drag or resize the form may be on another screen, so the maximum is taken
			// again from that screen's work area. The final size is then saved both as the form
			// bounds and in the current view style.
			MaximumSize = ScreenInfo.GetWorkAreaSize(this);
			WriteFormSize();
			MainViewStyleSetting.LayoutPresetViewStyle viewStyle = MainViewStyleSetting.GetViewStyle();
			viewStyle.formWidth = Width;
			viewStyle.formHeight = Height;
			MainViewStyleSetting.Write();
		}

		private void MainFormNeoX_Resize(object sender, EventArgs e)
		{

		}

		private void MainFormNeoX_Move(object sender, EventArgs e)
		{
			// Move and LocationChanged both save, so a single move can write the settings twice.
			WriteFormSize();
		}
		private void MainFormNeoX_LocationChanged(object sender, EventArgs e)
		{
			WriteFormSize();
		}

		/// <summary>
		///位置サイズを保存、Resize, Moveで呼ばれる
		/// </summary>
		public void WriteFormSize()
		{
			// Nothing is saved during startup or during ShiftMainFormState.
			if (isInitShow)
				return;
			if (isAutoResize)
				return;
			// Bounds are saved only in the Normal state. This keeps maximized or minimized sizes
			// from overwriting the restore bounds, while the state itself is still saved below.
			if (WindowState == FormWindowState.Normal)
			{
				MainFormSetting.mainFormX = Left;
				MainFormSetting.mainFormY = Top;
				MainFormSetting.mainFormWidth = Width;
				MainFormSetting.mainFormHeight = Height;
			}
			// The saved start-style codes are 0 for normal, 1 for minimized and 2 for maximized.
			// InitMainFormNeoX reads them back.
			switch (WindowState)
			{
				case FormWindowState.Normal:
					MainFormSetting.mainFormStartStyle = 0;
					break;
				case FormWindowState.Maximized:
					MainFormSetting.mainFormStartStyle = 2;
					break;
				case FormWindowState.Minimized:
					MainFormSetting.mainFormStartStyle = 1;
					break;
			}
			MainFormSetting.Write();
		}


		public PartnerRibbon GetToolBar()
		{
			return partnerRibbon1;
		}

		public LayoutControl GetLayoutControl()
		{
			return layoutControl1;
		}

		public PresetControl GetPresetControl()
		{
			return presetControl1;
		}

		/// <summary>
		/// Applies the saved start state and bounds, then builds the add-item bar, hooks up the
		/// layout and preset control events, and arranges the panels for the current style. Each
		/// call adds another AddItemBar and subscribes the handlers again, so calling it more than
		/// once duplicates both.
		/// </summary>
		public void InitMainFormNeoX()
		{
			MaximumSize = new Size(maxWidth, maxHeight);
			// A saved minimized state is turned into normal, so the next check sets the Normal
			// window state and the app never starts minimized.
			if (MainFormSetting.mainFormStartStyle == 1)
			{
				MainFormSetting.mainFormStartStyle = 0;
			}
			if (MainFormSetting.mainFormStartStyle == 2)
			{
				WindowState = FormWindowState.Maximized;
			}
			if (MainFormSetting.mainFormStartStyle == 0)
			{
				WindowState = FormWindowState.Normal;
			}
            SetSize(MainFormSetting.mainFormX, MainFormSetting.mainFormY, MainFormSetting.mainFormWidth, MainFormSetting.mainFormHeight);
            InitAddItem();
			InitLayoutControl();
			InitPresetControl();
			MainViewStyleSetting.InitAllStyle(Width, Height);
			ResetLayoutPresetStyle();
			PartnerTrace.PrintMessageLine(string.Format("MainForm Init: {0} - {1} + {2} - {3}", Left, Top, Width, Height), TraceType.ProgramStart);
		}

		public void ResetViewStyleSizeSetting()
		{
			// Recomputes the stored view-style sizes for the current form size and saves them.
			MainViewStyleSetting.ResetViewStyle(Width, Height);
			MainViewStyleSetting.Write();
		}

		/// <summary>
		/// Every branch first removes all three children from layoutAndPresetPanel, then adds back
		/// only those the style uses. Styles that match no branch leave the panels as they are, but
		/// the settings are still written at the end.
		/// </summary>
		public void ResetLayoutPresetStyle()
		{
			MainViewStyleSetting.LayoutPresetViewStyle viewStyle = MainViewStyleSetting.GetViewStyle();
			LayoutPresetStyle style = MainViewStyleSetting.style;
			if (style == LayoutPresetStyle.LayoutAndPresetVer)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				layoutPanel.Dock = DockStyle.Top;
				// The stored layout height is limited to the form height less 165 pixels. For
				// example, with Height 854 the limit is 689, so a stored 700 becomes (int)(689 * 2
				// / 3) = 459, and anything under 25 is raised to 25. A stored value already at or
				// below the limit is used as it is.
				if (viewStyle.layoutSize > (this.Height - 115 - 50))
				{
					viewStyle.layoutSize = (int)((this.Height - 115 - 50) * 2.0f / 3.0f);

					viewStyle.layoutSize = viewStyle.layoutSize < 25 ? 25 : viewStyle.layoutSize;
				}
				layoutPanel.Height = viewStyle.layoutSize;
				layoutAndPresetSplitter.Dock = DockStyle.Top;
				layoutAndPresetSplitter.Height = 10; // Mono's Splitter keeps its old size when re-docked (.NET keeps the thickness)
				layoutAndPresetSplitter.Enabled = true;
				presetPanel.Dock = DockStyle.Fill;
				// In WinForms, later children in the collection dock first, so layoutPanel takes
				// the top, the splitter sits below it and presetPanel fills the rest. A Splitter
				// resizes the control docked just before it, which here is layoutPanel.
				layoutAndPresetPanel.Controls.AddRange(new Control[]
				{
						presetPanel,
						layoutAndPresetSplitter,
						layoutPanel
				});
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.LayoutAndPresetHor)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				// In the side-by-side layout the width is limited to Width less 66. For example,
				// with Width 1278 the limit is 1212, and a larger stored value becomes 606, with
				// 75 as the lowest value.
				if (viewStyle.layoutSize > (this.Width - 66))
				{
					viewStyle.layoutSize = (int)((this.Width - 66) / 2.0f);

					viewStyle.layoutSize = viewStyle.layoutSize < 75 ? 75 : viewStyle.layoutSize;
				}
				layoutPanel.Dock = DockStyle.Left;
				layoutPanel.Width = viewStyle.layoutSize;
				layoutAndPresetSplitter.Dock = DockStyle.Left;
				layoutAndPresetSplitter.Width = 10;
				layoutAndPresetSplitter.Enabled = true;
				presetPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.AddRange(new Control[]
				{
						presetPanel,
						layoutAndPresetSplitter,
						layoutPanel
				});
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.DiscountLayout)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				
				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				// The layout-only styles add back just layoutPanel to fill the area. The preset
				// panel and the splitter stay detached until a split style is applied again.
				layoutPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.Add(layoutPanel);
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.CopyLayout)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				layoutPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.Add(layoutPanel);
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.BeefLayout)
			{
				addItemPanel.Width = viewStyle.addItemSize;

					
				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				layoutPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.Add(layoutPanel);
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.CustomLayout)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				layoutPanel.Dock = DockStyle.Top;
				// This style reserves 125 more pixels for the preset area, and an oversized value
				// is cut to the limit itself instead of to two thirds of it. For example, with
				// Height 854 the layout height becomes at most 564.
				if (viewStyle.layoutSize > (this.Height - 115 - 50 - 125))
				{
					viewStyle.layoutSize = (this.Height - 115 - 50 - 125);

					viewStyle.layoutSize = viewStyle.layoutSize < 25 ? 25 : viewStyle.layoutSize;
				}
				layoutPanel.Height = viewStyle.layoutSize;
				layoutAndPresetSplitter.Dock = DockStyle.Top;
				layoutAndPresetSplitter.Height = 10;
				layoutAndPresetSplitter.Enabled = true;
				presetPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.AddRange(new Control[]
				{
						presetPanel,
						layoutAndPresetSplitter,
						layoutPanel
				});
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.NormalOnlyLayout)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				layoutPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.Add(layoutPanel);
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			if (style == LayoutPresetStyle.NormalOnlyPreset)
			{
				addItemPanel.Width = viewStyle.addItemSize;

				layoutAndPresetPanel.Controls.Remove(presetPanel);
				layoutAndPresetPanel.Controls.Remove(layoutPanel);
				layoutAndPresetPanel.Controls.Remove(layoutAndPresetSplitter);
				layoutPanel.Dock = DockStyle.Top;
				if (viewStyle.layoutSize > (this.Height - 115 - 50))
				{
					viewStyle.layoutSize = (int)((this.Height - 115 - 50) * 2.0f / 3.0f);
					viewStyle.layoutSize = viewStyle.layoutSize < 25 ? 25 : viewStyle.layoutSize;
				}
				layoutPanel.Height = viewStyle.layoutSize;
				layoutAndPresetSplitter.Dock = DockStyle.Top;
				layoutAndPresetSplitter.Height = 10;
				// The splitter is kept for spacing but disabled, so in this style the layout
				// height stays at the stored value.
				layoutAndPresetSplitter.Enabled = false;
				layoutAndPresetSplitter.MinExtra = 0;
				layoutPanel.MinimumSize = new Size(0, 0);
				presetPanel.Dock = DockStyle.Fill;
				layoutAndPresetPanel.Controls.AddRange(new Control[]
				{
						presetPanel,
						layoutAndPresetSplitter,
						layoutPanel
				});
				layoutControl1.InitControlSize();
				presetControl1.InitControlSize();
			}
			MainViewStyleSetting.Write();
		}

		/// <summary>
		/// Saves the new pane size only for the three split styles. A drag below the minimum (25
		/// pixels high, or 75 pixels wide for the horizontal style) is moved back to the minimum.
		/// </summary>
		private void layoutAndPresetSplitter_SplitterMoved(object sender, SplitterEventArgs e)
		{
			MainViewStyleSetting.LayoutPresetViewStyle viewStyle = MainViewStyleSetting.GetViewStyle();
			LayoutPresetStyle style = MainViewStyleSetting.style;
			if (style == LayoutPresetStyle.LayoutAndPresetVer)
			{
				viewStyle.layoutSize = layoutPanel.Height;
				if (viewStyle.layoutSize < 25)
				{
					viewStyle.layoutSize = 25;
					layoutAndPresetSplitter.SplitPosition = viewStyle.layoutSize;
				}
			}
			if (style == LayoutPresetStyle.LayoutAndPresetHor)
			{
				viewStyle.layoutSize = layoutPanel.Width;
				if (viewStyle.layoutSize < 75)
				{
					viewStyle.layoutSize = 75;
					layoutAndPresetSplitter.SplitPosition = viewStyle.layoutSize;
				}
			}
			if (style == LayoutPresetStyle.CustomLayout)
			{
				viewStyle.layoutSize = layoutPanel.Height;
				if (viewStyle.layoutSize < 25)
				{
					viewStyle.layoutSize = 25;
					layoutAndPresetSplitter.SplitPosition = viewStyle.layoutSize;
				}
			}
			MainViewStyleSetting.Write();
		}

		private void InitAddItem()
		{
			AddItemBar bar = new AddItemBar();
			bar.Dock = DockStyle.Fill;
			addItemPanel.Controls.Add(bar);
			addItemBar = bar;
		}

		/// <summary>
		/// The test is true only when the current edit state differs from isEdit. For example,
		/// isEdit already true with the argument true does nothing. Each change triggers its own
		/// refresh, so a child that is both free size and free barcode can be refreshed twice.
		/// </summary>
		public void ResetFreeSizeAndFreeBarcodeEdit(bool isEdit = true)
		{
			var pdata = DataCenter.GetData().GetCurrentPartnerData();
			var lyt = pdata.layoutManager.GetCurrentLayout();
			var child = lyt.GetCurrentChildLayout();
			if (child.header.isFreeSize)
			{
				if (!child.freeSize.isEdit == isEdit)
				{
					child.freeSize.SetEditting(isEdit);
					PresetRefreshCurrentLayoutView();
				}

			}
			if (child.header.isFreeBarcode)
			{
				if (!child.freeBarcode.isEdit == isEdit)
				{
					child.freeBarcode.SetEditting(isEdit);
					PresetRefreshCurrentLayoutView();
				}
			}
		}

		public void ResetAddItem()
		{
			var lyt = DataCenter.GetData().GetCurrentPartnerData().layoutManager.GetCurrentLayout();
			// Acts only when the first control in addItemPanel is an AddItemBar, that is, after
			// InitAddItem. Layout kinds that match neither test leave the bar style unchanged.
			if (addItemPanel.Controls.Count > 0)
			{
				var contorl = addItemPanel.Controls[0];
				AddItemBar bar = contorl as AddItemBar;
				if (bar != null)
				{
					if (lyt.IsNoneLayout() || lyt.IsCopyLayout() || lyt.IsBeefLayout() || lyt.IsCustomLayout())
					{
						var child = lyt.GetCurrentChildLayout();
						if (child.header.isFreeSize || child.header.isFreeBarcode)
						{
							bar.InitBar(AddItemBarStyle.FreeSizeOrFreeBarcode);
						}
						else
						{
							bar.InitBar(AddItemBarStyle.Normal);
						}
					}
					else if (lyt.IsDiscLayout())
					{
						bar.InitBar(AddItemBarStyle.Discount);
					}
				}
			}
		}

		private void InitLayoutControl()
		{
			layoutControl1.ShiftLayoutChanged += new EventHandler<LayoutControl.ShiftLayoutEventArgs>(LayoutControl1_ShiftLayoutChanged);
			layoutControl1.ShiftChildLayoutChanged += new EventHandler<LayoutControl.ShiftChildLayoutEventArgs>(LayoutControl1_ShiftChildLayoutChanged);
		}

		/// <summary>
		/// The preset grid is filled again after a child-layout switch. Its scroll position is read
		/// before and restored after, so the user's view of the grid doesn't jump. The child is
		/// then refreshed from preset row 0.
		/// </summary>
		private void LayoutControl1_ShiftChildLayoutChanged(object sender, LayoutControl.ShiftChildLayoutEventArgs e)
		{
			DataCenter data = DataCenter.GetData();
			PartnerData pdata = data.GetCurrentPartnerData();
			Layout lyt = pdata.GetLayout(e.lytId);
			ChildLayout child = lyt.GetCurrentChildLayout();
			Preset preset = pdata.GetPreset(lyt.header.id);
			int pos,vpos;
			presetControl1.presetPartnerGrid.GetScrollPosition(out vpos, out pos);
			presetControl1.SetPresetToGrid(true);
			presetControl1.presetPartnerGrid.SetScrollPosition(vpos, pos);
			child.RefreshData(preset, 0, pdata.tableManager, data.et);
				
			ResetRibbonToolBarButton();

		}

		/// <summary>
		/// The view style is switched first, so the panels are arranged before the preset is
		/// loaded. RefreshData can receive a null preset when the new layout has none.
		/// </summary>
		private void LayoutControl1_ShiftLayoutChanged(object sender, LayoutControl.ShiftLayoutEventArgs e)
		{
			DataCenter data = DataCenter.GetData();
			PartnerData pdata = data.GetCurrentPartnerData();
			Layout newLyt = data.GetCurrentPartnerData().GetLayout(e.newId);
			ResetMainUIViewStyle(e.newId);
			Preset preset = pdata.GetPreset(e.newId);
			if (preset != null)
			{
				LoadPreset(preset);
			}
			ChildLayout child = newLyt.GetCurrentChildLayout();
			child.RefreshData(preset, 0, pdata.tableManager, data.et);

			ResetRibbonToolBarButton();
		}

		public void ResetMainUIViewStyle(int id)
		{
			DataCenter data = DataCenter.GetData();
			PartnerData pdata = data.GetCurrentPartnerData();
			Layout newLyt = data.GetCurrentPartnerData().GetLayout(id);
			LayoutPresetStyle oldStyle = MainViewStyleSetting.style;
			// A plain layout uses onlyStyle, or normalStyle when onlyStyle is None. The other
			// layout kinds each map to their own style.
			if (newLyt.IsNoneLayout())
			{
				MainViewStyleSetting.style = MainViewStyleSetting.onlyStyle == LayoutPresetStyle.None ? MainViewStyleSetting.normalStyle : MainViewStyleSetting.onlyStyle;
			}
			if (newLyt.IsDiscLayout())
			{
				MainViewStyleSetting.style = LayoutPresetStyle.DiscountLayout;
			}
			if (newLyt.IsCopyLayout())
			{
				MainViewStyleSetting.style = LayoutPresetStyle.CopyLayout;
			}
			if (newLyt.IsBeefLayout())
			{
				MainViewStyleSetting.style = LayoutPresetStyle.BeefLayout;
			}
			if (newLyt.IsCustomLayout())
			{
				MainViewStyleSetting.style = LayoutPresetStyle.CustomLayout;
			}
			PartnerTrace.PrintMessageLine(
				           string.Format("old UIViewStyle: {0} - new UIViewStyle: {1}",
				                         oldStyle,
				                         MainViewStyleSetting.style),
				           TraceType.All);
			// The panels are rebuilt and the sizes recomputed only when the style actually
			// changed. This keeps the user's splitter position when switching between layouts of
			// the same kind.
			if (oldStyle != MainViewStyleSetting.style)
			{
				ResetViewStyleSizeSetting();
				ResetLayoutPresetStyle();
			}
			ResetAddItem(); // the add-item bar follows the layout kind; nothing else in the tree fills it
		}

		private void InitPresetControl()
		{
			// The handler is attached before InitGrid, so refresh events raised while the grid is
			// built are not missed.
			presetControl1.RefreshLayout += new EventHandler<PresetRefreshDataEventArgs>(PresetControl1_RefreshLayout);
			presetControl1.InitGrid();
		}

		private void PresetControl1_RefreshLayout(object sender, PresetRefreshDataEventArgs e)
		{
			PresetRefreshCurrentLayoutView(e.preset, e.index);
			ResetRibbonToolBarButton();
		}


		/// <summary>
		/// The font list is loaded again for every data load. myPData is assigned before
		/// LoadPresetGroup, because that call works on the newly loaded data.
		/// </summary>
		public void LoadPartnerData(PartnerData pdata)
		{
			isDataLoading = true;
			pdata.fontManager.fonts = DalvenexFontAndBarcodeAPI.GetFontList(DataCenter.GetET());
			DataSystemEnum sys = pdata.currentSystemId;
			if (sys == DataSystemEnum.Teltavik)
			{
				LayoutList list = pdata.GetLayoutList();
				// A Teltavik file with at most one layout gets a print layout added before the views
				// load.
				if (list.layouts.Count <= 1)
				{
					method.layoutEdit.NewPrintLayout(sys, false);
				}
			}
			layoutControl1.LoadPartnerData(pdata);
			presetControl1.myPData = pdata;
			presetControl1.LoadPresetGroup();

			partnerRibbon1.data.RefreshTableMenu();

			isDataLoading = false;
		}

		public bool CheckLayoutOrItemProperty(bool isShowMsg = true)
		{
			bool hasCaption = layoutControl1.CheckLayoutOrItemProperty(isShowMsg);
			return hasCaption;
		}

		/// <summary>
		/// Redraws the current child layout without reading any preset values into it.
		/// </summary>
		public void RefreshCurrentLayoutView()
		{
			DataCenter data = DataCenter.GetData();
			Layout lyt = data.GetCurrentPartnerData().layoutManager.GetCurrentLayout();
			ChildLayout child = lyt.GetCurrentChildLayout();
			RefreshLayoutView(lyt.header.id, child.cid);
		}

		/// <summary>
		/// レイアウトエリアを更新
		/// </summary>
		/// <param name="isShowProperty">プロパティ画面を更新と合わせて 非表示（true）/ 前回のスタイルに復元（false）</param>
		public void RefreshLayoutView(int layoutId, int cid, bool isShowProperty = true)
		{
			layoutControl1.RefreshLayoutView(layoutId, cid);
			if (isShowProperty)
			{
				layoutControl1.ShowProperty(null);
			}
		}

		/// <summary>
		/// プリセット⇔レイアウト エリアを更新
		/// </summary>
		/// <param name="preset"></param>
		/// <param name="index"></param>
		public void PresetRefreshCurrentLayoutView(Preset preset, int index = 0)
		{
			DataCenter data = DataCenter.GetData();
			PartnerData pdata = data.GetCurrentPartnerData();
			Layout lyt = pdata.layoutManager.GetCurrentLayout();
			ChildLayout child = lyt.GetCurrentChildLayout();
			child.RefreshData(preset, index, pdata.tableManager, data.et);
			RefreshLayoutView(lyt.header.id, child.cid);
		}

		/// <summary>
		/// プリセット⇔レイアウト エリアを更新
		/// </summary>
		/// <param name="isShowProperty">プロパティ画面を更新と合わせて 非表示（true）/ 前回のスタイルに復元（false）</param>
		public void PresetRefreshCurrentLayoutView(bool isShowProperty = false)
		{
			// Uses the row currently selected in the preset grid.
			PresetRefreshCurrentLayoutView(isShowProperty, presetControl1.GetPresetCurRowIndex());
		}

		/// <summary>
		/// プリセット⇔レイアウト エリアを更新
		/// </summary>
		/// <param name="isShowProperty">プロパティ画面を更新と合わせて 非表示（true）/ 前回のスタイルに復元（false）</param>
		public void PresetRefreshCurrentLayoutView(bool isShowProperty, int presetIndex)
		{
			DataCenter data = DataCenter.GetData();
			PartnerData pdata = data.GetCurrentPartnerData();
			Layout lyt = pdata.layoutManager.GetCurrentLayout();
			ChildLayout child = lyt.GetCurrentChildLayout();
			// The preset is looked up by the current layout's id, so the child always shows its
			// own layout's preset.
			Preset preset = pdata.presetManager.GetPreset(lyt.header.id);
			child.RefreshData(preset, presetIndex, pdata.tableManager, data.et);
			RefreshLayoutView(lyt.header.id, child.cid, isShowProperty);
		}
		/// <summary>
		/// 求得Text文本縮放比例
		/// </summary>
		private void MakeFontScale()
		{
			// Measures a fixed string in a 16-point font on this window and divides the height by
			// 24. Results within 0.00001 of 1, 1.25 or 1.5 are snapped to those exact values.
			Graphics g = Graphics.FromHwnd(this.Handle);
			SizeF size = g.MeasureString("1234567890", new Font("MS GOTHIC", 16f));
			fontScale = size.Height / 24f;
			if (Math.Abs(fontScale - 1.0f) < 0.00001)
				fontScale = 1.0f;
			if (Math.Abs(fontScale - 1.25) < 0.00001)
				fontScale = 1.25f;
			if (Math.Abs(fontScale - 1.5) < 0.00001)
				fontScale = 1.5f;
		}

		public void LoadPreset(Preset pst)
		{
			presetControl1.LoadPreset(pst);
		}

		public void ShiftDepartment()
		{

			PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
			// Only the Std system reacts. It selects the first layout in the list, so the list
			// must not be empty, and then reloads all views.
			if (pdata.currentSystemId == DataSystemEnum.Std)
			{
				var list = pdata.layoutManager.GetLayoutList();
				pdata.layoutManager.currentLayoutId = list.layouts[0].header.id;
				LoadPartnerData(pdata);
				ResetRibbonToolBarButton();
			}
		}

		public void ShiftMainFormState()
		{
			// Bounds saving is paused while the state changes, and one WriteFormSize at the end
			// saves the final state.
			isAutoResize = true;
			if (WindowState == FormWindowState.Normal)
			{
				// MaximumSize is set to the work area before maximizing, so the maximized window
				// fits the screen's work area.
				var size = ScreenInfo.GetWorkAreaSize(this);
				MaximumSize = new Size(size.Width, size.Height);
				WindowState = FormWindowState.Maximized;
			}
			else if (WindowState == FormWindowState.Maximized)
			{
				WindowState = FormWindowState.Normal;
				// If the restored size is below the minimum, the saved bounds are rebuilt from the
				// work area, the same way as at startup.
				if (MainFormSetting.IsSmallThanMin(Width, Height))
				{
					var size = ScreenInfo.GetWorkAreaSize(this);
					MainFormSetting.mainFormX = 0;
					MainFormSetting.mainFormY = 0;
					MainFormSetting.mainFormWidth = 0;
					MainFormSetting.mainFormHeight = 0;
					MainFormSetting.InitMainFormSetting(size);
                    SetSize(MainFormSetting.mainFormX, MainFormSetting.mainFormY, MainFormSetting.mainFormWidth, MainFormSetting.mainFormHeight);
					MainViewStyleSetting.ResetAllStyleFormSize();
					ResetViewStyleSizeSetting();
					ResetLayoutPresetStyle();
				}
			}
			isAutoResize = false;
			WriteFormSize();
			partnerRibbon1.ResetMaxButtonImage();
		}

		public void DeletePresetColumnNotExist()
		{
			PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
			Layout lyt = pdata.layoutManager.GetCurrentLayout();
			lyt.DeletePresetColumnNotExist();
		}

		public void SetRibbonToolBarEnable(bool enable)
		{
			PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
			Layout lyt = pdata.layoutManager.GetCurrentLayout();
			ChildLayout child = lyt.GetCurrentChildLayout();
			// Enables or disables the whole ribbon panel at once.
			ribbonPanel.Enabled = enable;
		}

		public mainStatusBar GetMainStatusBar()
		{
			return mainStatusBar1;
		}

		public void ResetRibbonToolBarButton()
		{
			// Updates the ribbon buttons and the layout control's small form together, since both
			// depend on the current layout.
			partnerRibbon1.ResetRibbonButton();
			layoutControl1.ResetSmallForm();
		}

		public void DragFile(DragEventArgs e)
		{
			try
			{
				PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
				Array dropFileList = (Array)e.Data.GetData(DataFormats.FileDrop);
				List<string> dropFiles = new List<string>();
				// Keeps only files that neoFile reports as Neo7 or NeoX files. If none are left,
				// the exception below ends the drop with an error message.
				for (int i = 0; i < dropFileList.Length; i++)
				{
					string fullPath = dropFileList.GetValue(i).ToString();
					FileInfo f = new FileInfo(fullPath);
					
					if (!neoFile.IsNeo7File(f.FullName) && !neoFile.IsNeoXFile(f.FullName))
					{
						continue;
					}
					dropFiles.Add(dropFileList.GetValue(i).ToString());
				}

				if (dropFiles.Count <= 0)
				{
					throw new Exception(MessageRes.FileNameNotSurpose);//中途退出
				}

				// Import mode is refused while the current data is read-only.
				if (MainSetting.dragOpenFileMode == 2 && pdata.passwordManager.isReadOnly)
				{
					MessageBox.Show(this, MessageRes.FileCanNotAppend, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				if (dropFiles.Count >= 1)
				{
					string fileName = dropFiles[0];
					FileInfo finfo = new FileInfo(fileName);

                    // Mode 0 passes every dropped file to OpenFileByOtherExe. Modes 1 and 2 use
                    // only the first file. Any other mode opens nothing and only refreshes the
                    // ribbon.
                    if (MainSetting.dragOpenFileMode == 0)
                    {
                        //Multi Form
                        foreach (var item in dropFiles)
                        {
                            method.fileEdit.OpenFileByOtherExe(item);
                        }
                    }
                    else if (MainSetting.dragOpenFileMode == 1)
                    {
                        //Over Write

                        if (neoFile.IsNeo7File(finfo.FullName) || neoFile.IsNeoXFile(finfo.FullName))
                        {
                            // Overwrite mode first saves the current file, and does nothing more
                            // if saving returns false. If the read fails, the file is taken off
                            // the recent list and the error is shown.
                            if (!method.fileEdit.SaveCurrentFile())
                                return;
                            
                            Cursor = Cursors.WaitCursor;
                            string res;
                            if (!method.fileEdit.ReadFile(finfo.FullName, out res))
                            {
                                RecentFileListSetting.Read();
                                RecentFileList.RemoveFile(finfo.FullName, true);
                                RecentFileListSetting.Write();
                                Cursor = Cursors.Default;
                                MessageBox.Show(this, (res.IndexOf(MessageRes.FileOpenError) < 0) ? MessageRes.FileOpenError + "\r\n" + res : res, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            Cursor = Cursors.Default;
                        }
                        else
                        {
                            throw new Exception(MessageRes.FileNameNotSurpose);
                        }
                    }
                    else if (MainSetting.dragOpenFileMode == 2)
                    {
                        //Import
                        Cursor = Cursors.WaitCursor;
                        DataCenter data = DataCenter.GetData();
                        string res;
                        // Tooltips of all loaded data sets are hidden before the import.
                        foreach (var d in data.partnerDatas)
                        {
                            d.layoutManager.HideAllTextToolTip();
                        }
                        List<string> resList = new List<string>();
                        if (!method.fileEdit.ImportFile(finfo.FullName, out res, null, -1, resList))
                        {
                            MessageBox.Show(GetForm(), (res.IndexOf(MessageRes.FileOpenError) < 0) ? MessageRes.FileOpenError + "\r\n" + res : res, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            // Notices from a successful import are joined with line breaks into
                            // one message box.
                            if (resList.Count > 0)
                            {
                                string msg = "";
                                resList.ForEach(s =>
                                        {
                                            msg += s + "\r\n";
                                        });
                                MessageBox.Show(GetForm(), msg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            }
                        }
                        Cursor = Cursors.Default;
                        // After the import, a full collection runs, then waits for finalizers,
                        // then runs again.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                        GC.Collect();
                    }
                    GetForm().ResetRibbonToolBarButton();
				}

			}
			catch (Exception ex)
			{
				// Shows any error from the steps above, including the no-usable-file case, as a
				// single message box.
				MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
		}

		public PartnerRibbon GetRibbon()
		{
			return partnerRibbon1;
		}

		public void ResetTitle()
		{
			partnerRibbon1.ResetTitle();
		}


		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			BackColor = setting.backColor;
			ForeColor = setting.foreColor;

			// The splitter starts white from the designer, so it is recolored here too to match
			// the app background.
			layoutAndPresetSplitter.BackColor = setting.backColor;
		}

		public void SetStatusBarVisible(bool isShowStatusBar)
		{
			statusBarPanel.Visible = isShowStatusBar;
		}

		public void SetReadOnlyUI()
		{
			layoutControl1.SetReadOnlyUI();
            presetControl1.SetReadOnlyUI();
            // Forwards read-only mode to the layout control, the preset control and the add-item
            // bar. The bar exists only after InitAddItem.
            addItemBar.SetReadOnlyUI();
		}

		private void InitMainPanelBounds()
		{
			// Insets mainPanel 5 pixels on the top and left and sizes it from the form size less
			// 12 in width and 10 in height. The designer anchors the panel to all four sides, so
			// these margins hold as the form is resized.
			mainPanel.Top = 5;
			mainPanel.Left = 5;
			mainPanel.Width = Width - 5 - 5 - 2;
			mainPanel.Height = Height - 5 - 5;
		}
    }
}
