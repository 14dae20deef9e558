/*
 * Dialog that lets the user either pick existing print layouts, shown as thumbnails, or choose
 * master-layout items for a new layout. On Load the print layouts are collected from pdata and a
 * 200 px thumbnail cache is drawn once. SetImageStyle scales smaller sizes from that cache on
 * demand. These caches are static, so they outlive the form until ReleaseImage is called. The two
 * radio buttons swap which list is visible, and the shared auto flag stops the select-all box and
 * the per-item check events from re-triggering each other. DoOk writes the result into selLayouts
 * or copyItemIds before setting DialogResult to OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace neoXPartner
{
	/// <summary>
	/// 出力レイアウトのサンプルから取り込むフォームクラスです
	/// </summary>
	public class SelectPrintLayoutSampleForm2 : CommonDialog,IUIAppColorSet
	{
		private Button okButton;
		private Button cancelButton;
		private Label label6;
		private Label heightLabel;
		private Label widthLabel;
		private ListView listView1;
		private RadioButton newRdioButton;//出力レイアウトを新規作成
		private RadioButton selRadioButton;//内蔵
		/// <summary>
		/// Index of the chosen thumbnail size (0 = 200 px, 1 = 160, 2 = 100, 3 = 64, matching the
		/// combo box entries); static, so the next opening of the dialog starts at the size last
		/// picked.
		/// </summary>
		private static int imageStyle = 1;

		private PartnerComboBox imageStyleComboBox;
		private CheckBox selAllCheckBox;
		private CheckedListBox itemsCheckedListBox;
		private Label label1;

		/// <summary>
		/// Must be assigned before the form loads; when null, Load returns at once and both lists
		/// stay empty.
		/// </summary>
		public PartnerData pdata = null;//!< パートナーデータ
		/// <summary>
		/// Filled by DoOk in list-select mode with every print layout whose caption matches a
		/// checked list item.
		/// </summary>
		public List<Layout> selLayouts = new List<Layout>();//!< 選択したレイアウト
		private List<Layout> printLayouts = new List<Layout>();//全出力レイアウト
		public List<string> copyItemIds = new List<string>();//!< 選択、およびコピーした明細ID
		/// <summary>
		/// Kept in the same order as itemsCheckedListBox, sorted by tag, so DoOk can map a checked
		/// row index straight to an item id.
		/// </summary>
		private List<LayoutItemBase> mlytCopyItems = new List<LayoutItemBase>();//!< 標準で持っている明細ID
		/// <summary>
		/// While true, the check and combo box handlers return at once; it is raised around code
		/// that changes checks or the combo box, so select-all and the per-item checks don't keep
		/// rewriting each other.
		/// </summary>
		private bool auto = false;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public SelectPrintLayoutSampleForm2()
		{
			// Controls must exist before ResetUI styles them, so InitializeComponent comes first.
			InitializeComponent();
			ResetUI(UIAPPSettingManager.Setting);
		}
		/// <summary>
		/// イメージリストを破棄する
		/// </summary>
		public static void ReleaseImage()
		{
			// Disposes and clears the shared thumbnail caches; the next Load then draws the 200 px
			// list again, and the smaller lists are rebuilt when their size is chosen.
			if (imgListLargeLarge != null)
			{
				imgListLargeLarge.Dispose();
				imgListLargeLarge = null;
			}
			if (imgListLarge != null)
			{
				imgListLarge.Dispose();
				imgListLarge = null;
			}
			if (imgListMiddle != null)
			{
				imgListMiddle.Dispose();
				imgListMiddle = null;
			}
			if (imgListSmall != null)
			{
				imgListSmall.Dispose();
				imgListSmall = null;
			}
		}
		/// <summary>
		/// Thumbnail caches keyed by layout caption and shared by all instances; the 200 px list is
		/// the source the 160, 100 and 64 px lists are scaled from.
		/// </summary>
		private static ImageList imgListLargeLarge = null;
		private static ImageList imgListLarge = null;
		private static ImageList imgListMiddle = null;
		private static ImageList imgListSmall = null;
		/// <summary>
		/// 読み込み時の、イメージリストの画像を生成
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectPrintLayoutSampleForm_Load(object sender, EventArgs e)
		{
			// auto stays true so that setting the combo box index below doesn't run its handler;
			// SetImageStyle is then called directly.
			auto =true;
			if (pdata == null) return;
			LayoutList srcLayouts = pdata.GetLayoutList();
			EncodeTransfer et = DataCenter.GetET();

			//表示用リストについて
			//１つのテーブルについての出力レイアウトが格納される。
			foreach (Layout lyt in srcLayouts.layouts)
			{
				// Only print layouts are offered, and their order here is the order of the list
				// view items.
				if (lyt.IsPrintLayout())
				{
					printLayouts.Add(lyt);
				}
			}

			ImageList imgs = new ImageList();
			imgs.ImageSize = new Size(200, 200);
			imgs.ColorDepth = ColorDepth.Depth8Bit;
			//初回のみ生成
			if (imgListLargeLarge == null)
			{
				foreach (Layout lyt in printLayouts)
				{
					// Captions are image keys, so only the first layout with a given caption gets
					// a thumbnail.
					if (!imgs.Images.ContainsKey(lyt.header.caption))
					{
						ChildLayout childLayout = lyt.childLayouts[0];
						//多店舗データ(preset)について
						Preset pre = pdata.GetPreset(lyt.header.id);
						// When this layout has a preset, its data is refreshed before the bitmap
						// is drawn.
						if (pre != null)
						{
							childLayout.RefreshData(pre, 0, pdata.tableManager,et);
						}

						Bitmap bmp = childLayout.GetBmp(false, DiscountGroupsEnum.DISCOUNT_GROUP_NONE);
						Bitmap bmp2 = new Bitmap(200, 200);
						// Fits the bitmap into a 200x200 square, keeping its aspect ratio and
						// centring it with integer maths: a 400x800 bitmap is drawn 100 wide at x
						// = 50, and an 800x400 one is drawn 100 high at y = 50.
						if (bmp.Height > bmp.Width)
						{
							Graphics.FromImage(bmp2).DrawImage(bmp,
									new Rectangle((bmp2.Width - bmp.Width * bmp2.Height / bmp.Height) / 2, 0,bmp.Width * bmp2.Height / bmp.Height, bmp2.Height),
									new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
						}
						else
						{
							Graphics.FromImage(bmp2).DrawImage(bmp,
									new Rectangle(0, (bmp2.Height - bmp.Height * bmp2.Width / bmp.Width) / 2, bmp2.Width,bmp.Height* bmp2.Width / bmp.Width),
									new Rectangle(0, 0, bmp.Width, bmp.Height), GraphicsUnit.Pixel);
						}
						bmp.Dispose();
						
						imgs.Images.Add(lyt.header.caption, bmp2);
					}
				}
				imgListLargeLarge = imgs;
			}
			else
			{
				imgs = imgListLargeLarge;
			}
			imageStyleComboBox.SelectedIndex = imageStyle;

			SetImageStyle(imageStyle);
			auto = false;

			// The new-layout item list comes from the first child layout of the master layout.
			Layout mlyt = pdata.layoutManager.GetMasterLayout(DataSystemEnum.Teltavik);
			ChildLayout child = mlyt.childLayouts[0];
			List<LayoutItemBase> lst = new List<LayoutItemBase>(child.items);
			// SetItemChecked raises ItemCheck; auto keeps that handler from touching the
			// select-all box while the list is filled.
			auto = true;
			List<LayoutItemBase> tmpLst = new List<LayoutItemBase>();
			// Only items tagged 1 to 999 are listed. Each is inserted by tag into tmpLst and the
			// check list box at the same index, so both stay sorted and aligned. Example: tags 5,
			// 2, 7 give [5], then 2 goes before 5 at index 0, then 7 reaches the last index and is
			// appended, giving [2, 5, 7]. An equal tag lands after those already present.
			foreach (LayoutItemBase itm in lst) 
			{
				if (itm.itemBase.tag >= 1 && itm.itemBase.tag <= 999)
				{
					if (tmpLst.Count > 0)
					{
						for (int i = 0; i < tmpLst.Count; i++)
						{
							if (tmpLst[i].itemBase.tag > itm.itemBase.tag)
							{
								tmpLst.Insert(i, itm);
								itemsCheckedListBox.Items.Insert(i, itm.itemBase.caption);
								itemsCheckedListBox.SetItemChecked(i, true);
								break;
							}
							else if (i == tmpLst.Count - 1)
							{
								tmpLst.Add(itm);
								itemsCheckedListBox.Items.Add(itm.itemBase.caption);
								itemsCheckedListBox.SetItemChecked(itemsCheckedListBox.Items.Count - 1, true);
								break;
							}
						}
					}
					else 
					{
						// The first match starts both lists; every listed item begins checked.
						tmpLst.Add(itm);
						itemsCheckedListBox.Items.Add(itm.itemBase.caption);
						itemsCheckedListBox.SetItemChecked(itemsCheckedListBox.Items.Count - 1, true);
					}
					
				}
			}
			mlytCopyItems = tmpLst;

			// Hidden because the list-select radio button starts checked;
			// newRdioButton_CheckedChanged shows it.
			itemsCheckedListBox.Visible = false;
			auto = false;
			selRadioButton.Text = "リストから選択";
			newRdioButton.Text = "新規作成";
		}
		/// <summary>
		/// ［OK］ボタンで決定
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			DoOk();
		}
		/// <summary>
		/// OKボタン押下時の処理を行います
		/// </summary>
		protected override void DoOk()
		{
			// The radio buttons are exclusive, so only one of the two branches runs.
			if (selRadioButton.Checked)
			{
				for (int i = 0; i < listView1.Items.Count; i++)
				{
					if (listView1.Items[i].Checked)
					{
						// Matching is by caption, so every print layout sharing the checked
						// caption is added.
						foreach (Layout lyt in printLayouts)
						{
							if (lyt.header.caption == listView1.Items[i].Text)
							{
								selLayouts.Add(lyt);
							}
						}
					}
				}
				// With nothing checked the dialog stays open and DialogResult is left unset.
				if (selLayouts.Count <= 0)
				{
					MessageBox.Show("レイアウトを選択して下さい。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
			}
			if (newRdioButton.Checked)
			{
				List<string> strLst = new List<string>();
				for (int i = 0; i < itemsCheckedListBox.Items.Count; i++)
				{
					if (itemsCheckedListBox.GetItemChecked(i))
					{
						// Row i of the check list box is mlytCopyItems[i], since Load builds them
						// together.
						strLst.Add(mlytCopyItems[i].itemBase.id);
					}
				}
				Layout mlyt = pdata.layoutManager.GetMasterLayout(DataSystemEnum.Teltavik);
				ChildLayout child = mlyt.childLayouts[0];
				List<LayoutItemBase> lb = new List<LayoutItemBase>();
				foreach (string str in strLst) 
				{
					lb.Add(child.items[str]);
				}
				// An empty selection shows an error and keeps the dialog open; otherwise
				// copyItemIds is replaced with the checked ids in tag order.
				if (strLst.Count <= 0)
				{
					MessageBox.Show("項目を選択して下さい。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				copyItemIds = strLst;
			}

			DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// ［キャンセル］ボタンでキャンセル
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// キー入力時の処理を行います
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			if (keyData == Keys.Return)
			{

			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		/// <summary>
		/// リストビューで変更があったとき
		/// </summary>
		private void listView1_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			// The size labels are blanked and shown only when an item becomes selected and its
			// caption matches a print layout.
			if (e.IsSelected)
			{
				String name = e.Item.Text;
				foreach (Layout lyt in printLayouts)
				{
					if (lyt.header.caption == name)
					{
						widthLabel.Text = "";
						heightLabel.Text = "";
						widthLabel.Visible = true;
						heightLabel.Visible = true;
					}
				}
			}

		}
		/// <summary>
		/// Window size is saved when switching to new-layout mode and restored when switching back.
		/// The list-select button is checked before its handler is attached, so a restore only
		/// happens after newRdioButton_CheckedChanged has saved these.
		/// </summary>
		private int w = 0;
		private int h = 0;
		/// <summary>
		/// [ラジオボタン]内蔵レイアウト選択ての変更
		/// </summary>
		private void selRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (selRadioButton.Checked)
			{
				label1.Visible = true;
				listView1.Visible = true;
				imageStyleComboBox.Visible = true;
				itemsCheckedListBox.Visible = false;
				this.Width = w;
				this.Height = h;
				bool ite = false;
				// Select-all shows ticked only when every list view item is checked; an empty list
				// counts as all checked.
				for (int i = 0; i < listView1.Items.Count; i++)
				{
					if (!listView1.Items[i].Checked)
					{
						ite = true;
						break;
					}
				}
				// Guarded by auto, so selAllCheckBox_CheckedChanged leaves the current ticks as they
				// are.
				auto = true;
				selAllCheckBox.Checked = !ite;
				auto = false;
			}
		}
		/// <summary>
		/// ［ラジオボタン］出力レイアウト新規作成の変更
		/// </summary>
		private void newRdioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (newRdioButton.Checked)
			{
				label1.Visible = false;
				listView1.Visible = false;
				label6.Visible = false;
				heightLabel.Visible = false;
				widthLabel.Visible = false;
				imageStyleComboBox.Visible = false;
				itemsCheckedListBox.Visible = true;
				// Saves the current size before shrinking to 300x420 for the narrower item list.
				w = this.Width;
				h = this.Height;
				this.Width = 300;
				this.Height = 420;
				bool ite = false;
				for (int i = 0; i < itemsCheckedListBox.Items.Count; i++)
				{
					if (!itemsCheckedListBox.GetItemChecked(i))
					{
						ite = true;
						break;
					}
				}
				auto = true;
				selAllCheckBox.Checked = !ite;
				auto = false;
			}
		}
		/// <summary>
		/// 掲示サイズ変更
		/// </summary>
		private void imageStyleComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Ignored while Load sets the index; a negative index means no selection.
			if (auto) return;
			if (imageStyleComboBox.SelectedIndex < 0) return;
			// Stored in the static field so the size carries over to the next dialog.
			imageStyle = imageStyleComboBox.SelectedIndex;
			SetImageStyle(imageStyle);
		}

		/// <summary>
		/// 表示サイズを変更
		/// </summary>
		/// <param name="imageStyle">表示サイズ</param>
		private void SetImageStyle(int imageStyle)
		{
			// Checks are remembered by row index and restored after the items are rebuilt; this
			// works because items are always re-added in printLayouts order.
			List<int> checkLst = new List<int>();
			for (int i = 0; i < listView1.Items.Count; i++)
			{
				if (listView1.Items[i].Checked)
				{
					checkLst.Add(i);
				}
			}
			listView1.Items.Clear();
			ImageList ims = null;
			// Each smaller list is built once from the 200 px thumbnails by stretching the square
			// image onto a smaller square, so the aspect ratio set in Load still holds. This
			// relies on Load having filled imgListLargeLarge.
			switch (imageStyle)
			{
				case 0:
					ims = imgListLargeLarge;
					break;
				case 1:
					if (imgListLarge == null)
					{
						imgListLarge = new ImageList();
						imgListLarge.ImageSize = new Size(160, 160);
						imgListLarge.ColorDepth = ColorDepth.Depth8Bit;
						foreach (Layout lyt in printLayouts)
						{
							if (imgListLargeLarge.Images.ContainsKey(lyt.header.caption) && !imgListLarge.Images.ContainsKey(lyt.header.caption))
							{
								Bitmap img = new Bitmap(160, 160);
								Graphics gra = Graphics.FromImage(img);
								Bitmap org = (Bitmap)imgListLargeLarge.Images[lyt.header.caption];
								gra.DrawImage(org, new Rectangle(0, 0, img.Width, img.Height), new Rectangle(0, 0, org.Width, org.Height), GraphicsUnit.Pixel);
								gra.Dispose();
								imgListLarge.Images.Add(lyt.header.caption,img);
							}
						}
					}
					ims = imgListLarge;
					break;
				case 2:
					if (imgListMiddle == null)
					{
						imgListMiddle = new ImageList();
						imgListMiddle.ImageSize = new Size(100, 100);
						imgListMiddle.ColorDepth = ColorDepth.Depth8Bit;
						foreach (Layout lyt in printLayouts)
						{
							if (imgListLargeLarge.Images.ContainsKey(lyt.header.caption) && !imgListMiddle.Images.ContainsKey(lyt.header.caption))
							{
								Bitmap img = new Bitmap(100, 100);
								Graphics gra = Graphics.FromImage(img);
								Bitmap org = (Bitmap)imgListLargeLarge.Images[lyt.header.caption];
								gra.DrawImage(org, new Rectangle(0, 0, img.Width, img.Height), new Rectangle(0, 0, org.Width, org.Height), GraphicsUnit.Pixel);
								gra.Dispose();
								imgListMiddle.Images.Add(lyt.header.caption, img);
							}
						}
					}
					ims = imgListMiddle;
					break;
				case 3:
					if (imgListSmall == null)
					{
						imgListSmall = new ImageList();
						imgListSmall.ImageSize = new Size(64, 64);
						imgListSmall.ColorDepth = ColorDepth.Depth8Bit;
						foreach (Layout lyt in printLayouts)
						{
							if (imgListLargeLarge.Images.ContainsKey(lyt.header.caption) && !imgListSmall.Images.ContainsKey(lyt.header.caption))
							{
								Bitmap img = new Bitmap(64, 64);
								Graphics gra = Graphics.FromImage(img);
								Bitmap org = (Bitmap)imgListLargeLarge.Images[lyt.header.caption];
								gra.DrawImage(org, new Rectangle(0, 0, img.Width, img.Height), new Rectangle(0, 0, org.Width, org.Height), GraphicsUnit.Pixel);
								gra.Dispose();
								imgListSmall.Images.Add(lyt.header.caption, img);
							}
						}
					}
					ims = imgListSmall;
					break;
				default:
					break;
			}
			// An index outside 0 to 3 leaves the list view empty.
			if (ims == null) return;
			listView1.LargeImageList = ims;
			foreach (Layout lyt in printLayouts)
			{
				// The caption is both the item text and the image key, which ties each item to its
				// thumbnail.
				listView1.Items.Add(lyt.header.caption, lyt.header.caption);
			}
			for (int i = 0; i < checkLst.Count; i++)
			{
				listView1.Items[checkLst[i]].Checked = true;
			}
		}

		/// <summary>
		/// リストビュー クリック時の動作
		/// </summary>
		private void listView1_MouseClick(object sender, MouseEventArgs e)
		{
		}

		/// <summary>
		/// 全て選択にチェックを入れた時の動作
		/// </summary>
		private void selAllCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Ignored when code sets the box, so only a user click ticks or clears every item of
			// the visible list.
			if (auto) return;
            if (selRadioButton.Checked)
            {
				if (selAllCheckBox.Checked)
				{
					for (int i = 0; i < listView1.Items.Count; i++)
					{
						listView1.Items[i].Checked = true;
					}
				}
				else
				{
					for (int i = 0; i < listView1.Items.Count; i++)
					{
						listView1.Items[i].Checked = false;
					}
				}
			}
			if (newRdioButton.Checked)
			{
				if (selAllCheckBox.Checked)
				{
					for (int i = 0; i < itemsCheckedListBox.Items.Count; i++)
					{
						itemsCheckedListBox.SetItemChecked(i, true);
					}
				}
				else
				{
					for (int i = 0; i < itemsCheckedListBox.Items.Count; i++)
					{
						itemsCheckedListBox.SetItemChecked(i, false);
					}
				}
			}
		}

		/// <summary>
		/// リストビュー チェック時の動作
		/// </summary>
		private void listView1_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			// Sets select-all to match whether every item is checked, with auto raised so the
			// select-all handler doesn't re-tick the items.
			if (auto) return;
			auto = true;
			for (int i = 0; i < listView1.Items.Count; i++)
			{
				if (!listView1.Items[i].Checked)
				{
					selAllCheckBox.Checked = false;
					auto = false;
					return;
				}
			}
			selAllCheckBox.Checked = true;
			auto = false;
		}

		/// <summary>
		/// チェックリストボックスにチェック動作
		/// </summary>
		private void itemsCheckedListBox_ItemCheck(object sender, ItemCheckEventArgs e)
		{
			if (auto) return;
			auto = true;
			for (int i = 0; i < itemsCheckedListBox.Items.Count; i++)
			{
				// ItemCheck fires before the check state changes, so the row being changed is
				// judged by e.NewValue and the other rows by their current state.
				bool isChecked = (i == e.Index) ? e.NewValue == CheckState.Checked : itemsCheckedListBox.GetItemChecked(i);
				if (!isChecked)
				{
					selAllCheckBox.Checked = false;
					auto = false;
					return;
				}
			}
			selAllCheckBox.Checked = true;
			auto = false;
		}
		
		#region IUIAppColorSet メンバ
		
		/// <summary>
		/// 色設定を切り替える
		/// </summary>
		/// <param name="setting">UIAPPSetting</param>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			// Applies the setting's colours and its button, list view, control and font styles;
			// called from the constructor and through IUIAppColorSet.
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(okButton);
			setting.SetButtonAppearance(cancelButton);
			setting.SetListView(listView1);
			setting.SetControls(this);
			setting.SetFont(this);
		}
		
		#endregion

		#region components

		/// <summary>
		/// 必要なデザイナ変数です。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		#endregion
		#region Dispose
		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only designer components are disposed; the static thumbnail caches survive until
			// ReleaseImage.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。
		/// このメソッドの内容をコード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			okButton = new System.Windows.Forms.Button();
			cancelButton = new System.Windows.Forms.Button();
			label6 = new System.Windows.Forms.Label();
			heightLabel = new System.Windows.Forms.Label();
			widthLabel = new System.Windows.Forms.Label();
			listView1 = new System.Windows.Forms.ListView();
			newRdioButton = new System.Windows.Forms.RadioButton();
			selRadioButton = new System.Windows.Forms.RadioButton();
			imageStyleComboBox = new PartnerComboBox();
			selAllCheckBox = new System.Windows.Forms.CheckBox();
			itemsCheckedListBox = new System.Windows.Forms.CheckedListBox();
			label1 = new System.Windows.Forms.Label();
			SuspendLayout();
			// 
			okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			okButton.Location = new System.Drawing.Point(787, 819);
			okButton.Margin = new System.Windows.Forms.Padding(4);
			okButton.Name = "okButton";
			okButton.Size = new System.Drawing.Size(88, 29);
			okButton.TabIndex = 2;
			okButton.Text = "OK";
			okButton.UseVisualStyleBackColor = true;
			okButton.Click += okButton_Click;
			// 
			cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			cancelButton.Location = new System.Drawing.Point(881, 819);
			cancelButton.Margin = new System.Windows.Forms.Padding(4);
			cancelButton.Name = "cancelButton";
			cancelButton.Size = new System.Drawing.Size(88, 29);
			cancelButton.TabIndex = 3;
			cancelButton.Text = "キャンセル";
			cancelButton.UseVisualStyleBackColor = true;
			cancelButton.Click += cancelButton_Click;
			// 
			label6.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			label6.AutoSize = true;
			label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			label6.Location = new System.Drawing.Point(14, 777);
			label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(41, 15);
			label6.TabIndex = 7;
			label6.Text = "label7";
			label6.Visible = false;
			// 
			heightLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			heightLabel.AutoSize = true;
			heightLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			heightLabel.Location = new System.Drawing.Point(14, 795);
			heightLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			heightLabel.Name = "heightLabel";
			heightLabel.Size = new System.Drawing.Size(41, 15);
			heightLabel.TabIndex = 5;
			heightLabel.Text = "label7";
			heightLabel.Visible = false;
			// 
			widthLabel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left)));
			widthLabel.AutoSize = true;
			widthLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			widthLabel.Location = new System.Drawing.Point(110, 795);
			widthLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			widthLabel.Name = "widthLabel";
			widthLabel.Size = new System.Drawing.Size(41, 15);
			widthLabel.TabIndex = 6;
			widthLabel.Text = "label6";
			widthLabel.Visible = false;
			// 
			listView1.Alignment = ListViewAlignment.SnapToGrid;
			listView1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			listView1.BackColor = System.Drawing.Color.Gainsboro;
			listView1.CheckBoxes = true;
			listView1.Font = new System.Drawing.Font("MS PGothic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
			listView1.ForeColor = System.Drawing.Color.RoyalBlue;
			listView1.GridLines = true;
			listView1.HeaderStyle = ColumnHeaderStyle.None;
			listView1.HideSelection = false;
			listView1.Location = new System.Drawing.Point(16, 62);
			listView1.Margin = new System.Windows.Forms.Padding(4);
			listView1.Name = "listView1";
			listView1.RightToLeftLayout = true;
			listView1.Size = new System.Drawing.Size(953, 711);
			listView1.TabIndex = 8;
			listView1.UseCompatibleStateImageBehavior = false;
			listView1.ItemChecked += listView1_ItemChecked;
			listView1.ItemSelectionChanged += listView1_ItemSelectionChanged;
			listView1.MouseClick += listView1_MouseClick;
			// 
			newRdioButton.AutoSize = true;
			newRdioButton.Location = new System.Drawing.Point(20, 35);
			newRdioButton.Margin = new System.Windows.Forms.Padding(4);
			newRdioButton.Name = "newRdioButton";
			newRdioButton.Size = new System.Drawing.Size(197, 19);
			newRdioButton.TabIndex = 9;
			newRdioButton.Text = "neo固定タイプレイアウトを新規作成";
			newRdioButton.UseVisualStyleBackColor = true;
			newRdioButton.CheckedChanged += newRdioButton_CheckedChanged;
			// 
			selRadioButton.AutoSize = true;
			selRadioButton.Checked = true;
			selRadioButton.Location = new System.Drawing.Point(20, 15);
			selRadioButton.Margin = new System.Windows.Forms.Padding(4);
			selRadioButton.Name = "selRadioButton";
			selRadioButton.Size = new System.Drawing.Size(206, 19);
			selRadioButton.TabIndex = 10;
			selRadioButton.TabStop = true;
			selRadioButton.Text = "内蔵neo固定タイプレイアウトから選択";
			selRadioButton.UseVisualStyleBackColor = true;
			selRadioButton.CheckedChanged += selRadioButton_CheckedChanged;
			// 
			imageStyleComboBox.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			imageStyleComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			imageStyleComboBox.FormattingEnabled = true;
			imageStyleComboBox.Items.AddRange(new object[] {"特大", "大", "中", "小"});
			imageStyleComboBox.Location = new System.Drawing.Point(829, 31);
			imageStyleComboBox.Margin = new System.Windows.Forms.Padding(4);
			imageStyleComboBox.Name = "imageStyleComboBox";
			imageStyleComboBox.Size = new System.Drawing.Size(140, 23);
			imageStyleComboBox.TabIndex = 11;
			imageStyleComboBox.SelectedIndexChanged += imageStyleComboBox_SelectedIndexChanged;
			// 
			selAllCheckBox.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
			selAllCheckBox.AutoSize = true;
			selAllCheckBox.Location = new System.Drawing.Point(900, 781);
			selAllCheckBox.Margin = new System.Windows.Forms.Padding(4);
			selAllCheckBox.Name = "selAllCheckBox";
			selAllCheckBox.Size = new System.Drawing.Size(71, 19);
			selAllCheckBox.TabIndex = 12;
			selAllCheckBox.Text = "全て選択";
			selAllCheckBox.UseVisualStyleBackColor = true;
			selAllCheckBox.CheckedChanged += selAllCheckBox_CheckedChanged;
			// 
			itemsCheckedListBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right)));
			itemsCheckedListBox.FormattingEnabled = true;
			itemsCheckedListBox.Location = new System.Drawing.Point(16, 72);
			itemsCheckedListBox.Margin = new System.Windows.Forms.Padding(4);
			itemsCheckedListBox.Name = "itemsCheckedListBox";
			itemsCheckedListBox.Size = new System.Drawing.Size(953, 670);
			itemsCheckedListBox.TabIndex = 13;
			itemsCheckedListBox.ItemCheck += itemsCheckedListBox_ItemCheck;
			// 
			label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(717, 37);
			label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(104, 15);
			label1.TabIndex = 14;
			label1.Text = "レイアウト表示サイズ";
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(984, 861);
			Controls.Add(label1);
			Controls.Add(selAllCheckBox);
			Controls.Add(imageStyleComboBox);
			Controls.Add(newRdioButton);
			Controls.Add(listView1);
			Controls.Add(label6);
			Controls.Add(heightLabel);
			Controls.Add(widthLabel);
			Controls.Add(cancelButton);
			Controls.Add(okButton);
			Controls.Add(itemsCheckedListBox);
			Controls.Add(selRadioButton);
			Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			Margin = new System.Windows.Forms.Padding(4);
			MaximizeBox = true;
			Name = "SelectPrintLayoutSampleForm2";
			Text = "neo固定タイプレイアウトを追加";
			Load += SelectPrintLayoutSampleForm_Load;
			ResumeLayout(false);
			PerformLayout();
			
		}
		#endregion
	}
}
