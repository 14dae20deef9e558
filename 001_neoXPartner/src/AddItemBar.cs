/*
 * Builds a vertical strip of "add item" buttons inside addItemPanel and records which item the
 * user picked in the shared static addItem object, where other code can read it. InitBar runs
 * InitNormal once to create the standard groups, then adds or removes the discount group and the
 * AddRec button according to the bar style, and restacks the controls top to bottom.
 * MakeAddItemGroup turns each group into a MenuButton, a MenuListButton or a plain
 * PartnerToolsButton. Every button and menu entry is wired to MainButton_Click, which stores the
 * chosen tag and, for AddImage, also loads, scales and thresholds a picture into addItem.newImage.
 * Menu_Opening enables or disables tax and discount entries from the current layout just before a
 * menu appears.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using Infragistics.Win.UltraWinTree;
using neoXPartner.UI.PartnerControl.Ribbon;

namespace neoXPartner
{
    /// <summary>
    /// メニューバークラス
    /// </summary>
    public partial class AddItemBar : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// アイテム追加クラス
        /// </summary>
        public class AddItem
        {
            /// <summary>
            /// Tag of the last chosen item; MainButton_Click sets it from the clicked control's Tag
            /// and resets it to empty when the number-ring dialog is cancelled.
            /// </summary>
            public string addItemString = "";
            public List<LayoutItemBase> newItems = new List<LayoutItemBase>();
            /// <summary>
            /// Filled by MainButton_Click for AddImage once the image dialog returns OK; it is left
            /// untouched on every failing path.
            /// </summary>
            public PartnerImage newImage = null;
            public Bitmap curseBmp = null;
            /// <summary>
            /// MainButton_Click sets this to true when an image add starts and back to false on
            /// every failing or cancelled path, so a reader can tell whether newImage came from the
            /// current attempt.
            /// </summary>
            public bool isFastAddImage = true;    // 高速画像登録数字データ貼り付け：true
            public AddItem()
            {
            }
        }

        /// <summary>
        /// アイテム追加用クラス
        /// </summary>
        public static AddItem addItem = new AddItem();

        /// <summary>
        /// 定数定義
        /// </summary>
        const int recIndex = 5;
        /// <summary>
        /// Width of MenuListButton groups; MenuButton groups and plain buttons use buttonWidth2.
        /// </summary>
        const int buttonWidth = 56;
        const int buttonWidth2 = 39;
        /// <summary>
        /// Row height shared by every group; MakeAddItemGroup advances nextPoint by this amount, so
        /// rows start 36 pixels apart.
        /// </summary>
        const int buttonHeight = 36;

        /// <summary>
        /// 初期設定したかどうか
        /// </summary>
        bool isInitNormal = false;

        /// <summary>
        /// Turns on double buffering before the designer controls exist, then registers the bar
        /// with UIAPPSettingManager.
        /// </summary>
        public AddItemBar()
        {
            this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            UIAPPSettingManager.AddControl(this);
            // When focus enters the bar, the preset panel selects its group-wide node and ends any
            // edit in progress; any exception from that is caught and ignored, so focus still
            // moves.
            this.Enter += new EventHandler((sender, e) =>
                {
                    try
                    {
                        MainFormNeoX.GetForm().GetPresetControl().SelectPresetGroupAllNode();
                        MainFormNeoX.GetForm().GetPresetControl().PresetEndEdit();
                    }
                    catch { }
                }
            );
        }

        private void AddItemBar_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// May be called repeatedly with different styles: each call adds only the groups that are
        /// absent and deletes only the ones present, so the panel ends up matching the last style
        /// given.
        /// </summary>
        public void InitBar(AddItemBarStyle style)
        {
            // Always (0,0); real positions come from ReLocButtons, which stacks controls by their
            // order in the panel, not by this point.
            Point addItemInitPosition=new Point();

            Point pointTemp=new Point();

            // The standard groups are built only on the first call; later calls only adjust the
            // discount and AddRec groups.
            if (isInitNormal == false)
            {
                InitNormal(addItemInitPosition, out pointTemp);
                isInitNormal = true;
            }

            // Teltavik and Normal share the same handling: the discount group is removed if
            // present.
            if (style == AddItemBarStyle.Teltavik)
            {
                DeleteButtonFromTag(AddItemStatus.AddDiscItem);
            }

            if (style == AddItemBarStyle.Normal)
            {
                DeleteButtonFromTag(AddItemStatus.AddDiscItem);
            }

            if (style == AddItemBarStyle.Discount)
            {
                // The check keeps repeated Discount calls from adding a second discount group;
                // InitDisc appends it after all existing rows.
                if (!HasButtonFromTag(AddItemStatus.AddDiscItem))
                {
                    InitDisc(addItemInitPosition, out pointTemp);
                    ReLocButtons();
                }

            }

            // FreeSizeOrFreeBarcode drops both the discount group and the AddRec button; every
            // other style restores AddRec if a previous call removed it.
            if (style == AddItemBarStyle.FreeSizeOrFreeBarcode)
            {
                DeleteButtonFromTag(AddItemStatus.AddDiscItem);
                DeleteButtonFromTag(AddItemStatus.AddRec);
                ReLocButtons();
            }
            else
            {
                // AddRec was created by InitNormal, so on the first call this is true and InitRec
                // is skipped; it runs only after a FreeSizeOrFreeBarcode call has deleted it.
                if (!HasButtonFromTag(AddItemStatus.AddRec))
                {
                    InitRec(addItemInitPosition, out pointTemp);
                    ReLocButtons();
                }
            }

            // Applies colors and fonts last so that controls added in this call are styled as
            // well.
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void ClearItems()
        {
            // Removes the controls from the panel without disposing them; the insert path in
            // MakeAddItemGroup re-adds them at once.
            addItemPanel.Controls.Clear();
        }

        /// <summary>
        /// 初期化処理_アイテム追加
        /// </summary>
        private void InitNormal(Point point1, out Point point2)
        {
            point2=new Point();

            // Each call returns the next row's point in point2, which becomes point1 for the next
            // group, so rows are laid out at Y = 0, 36, 72 and so on. The order here fixes the
            // panel order: text, barcode, price, date/time, line, AddRec, mark, image, preset
            // number, counter and special.
            MakeAddItemGroup(AddItemStatus.AddText, AddItemStatus.AddText, UIImageRes.ui_add_kanji, UIImageRes.ui_add_kanji_dis,
                new List<String>(){
                    AddItemStatus.AddTextNumber,
                    AddItemStatus.AddTextAscii
                },
                new List<Image>(){ 
                    UIImageRes.ui_add_number,
                    UIImageRes.ui_add_ascii
                },
                new List<Image>(){ 
                    UIImageRes.ui_add_number_dis,
                    UIImageRes.ui_add_ascii_dis
                },
                point1,
                out point2);

            // Without this carry-over every group would be placed at the same point until
            // ReLocButtons runs.
            point1=point2;

            MakeAddItemGroup(AddItemStatus.AddBarcodeJan13, AddItemStatus.AddBarcodeJan13, UIImageRes.ui_add_jan13, UIImageRes.ui_add_jan13_dis,
                new List<String>(){
                    AddItemStatus.AddBarcodeJan8,
                    AddItemStatus.AddBarcodeQr,
                    AddItemStatus.AddBarcodeEan128,
                    AddItemStatus.AddBarcodeCode39,
                    AddItemStatus.AddBarcodeNw7,
                    AddItemStatus.AddBarcodeCode128,
                    AddItemStatus.AddBarcodeItf
                },
                new List<Image>(){
                     UIImageRes.ui_add_jan8,
                    UIImageRes.ui_add_qr,
                    UIImageRes.ui_add_ean128,
                    UIImageRes.ui_add_code39,
                    UIImageRes.ui_add_nw7,
                    UIImageRes.ui_add_code128,
                     UIImageRes.ui_add_ITF
                },
                new List<Image>(){
                     UIImageRes.ui_add_jan8_dis,
                    UIImageRes.ui_add_qr_dis,
                    UIImageRes.ui_add_ean128_dis,
                    UIImageRes.ui_add_code39_dis,
                    UIImageRes.ui_add_nw7_dis,
                    UIImageRes.ui_add_code128_dis,
                     UIImageRes.ui_add_ITF_dis
                },
                point1,
                out point2);

            point1=point2;

            MakeAddItemGroup(AddItemStatus.AddPrice, AddItemStatus.AddPrice, UIImageRes.ui_add_orgPrice, UIImageRes.ui_add_orgPrice_dis,
               new List<String>(){
                    AddItemStatus.AddPriceTax1,
                    AddItemStatus.AddPriceTax
                },
               new List<Image>(){ 
                    UIImageRes.ui_add_2price,
                    UIImageRes.ui_add_3price
                },
                new List<Image>(){ 
                    UIImageRes.ui_add_2price_dis,
                    UIImageRes.ui_add_3price_dis
                },
                point1,
                out point2);

            point1=point2;

            MakeAddItemGroup(AddItemStatus.AddDateTime, AddItemStatus.AddDateTime, UIImageRes.ui_add_dateAndTime, UIImageRes.ui_add_dateAndTime_dis,
                new List<String>(){
                    AddItemStatus.AddDate,
                    AddItemStatus.AddTime
                },
               new List<Image>(){ 
                    UIImageRes.ui_add_date,
                    UIImageRes.ui_add_time
                },
                new List<Image>(){ 
                    UIImageRes.ui_add_date_dis,
                    UIImageRes.ui_add_time_dis
                },
                point1,
                out point2);

            point1=point2;

            MakeAddItemGroup(AddItemStatus.AddLine, AddItemStatus.AddLine, UIImageRes.ui_add_line, UIImageRes.ui_add_line_dis,
                new List<String>(){
                    AddItemStatus.AddLine2,
                },
               new List<Image>(){ 
                    UIImageRes.ui_add_obliLine,
                },
                new List<Image>(){ 
                    UIImageRes.ui_add_obliLine_dis,
                },
                point1,
                out point2);

            point1=point2;

            // An empty child list makes MakeAddItemGroup create a plain PartnerToolsButton; as the
            // sixth group it sits at panel index 5, the slot InitRec uses when it rebuilds AddRec.
            MakeAddItemGroup(AddItemStatus.AddRec, AddItemStatus.AddRec, UIImageRes.ui_add_rec, UIImageRes.ui_add_rec_dis,
                new List<String>(){ },
                null,
                null,
                point1,
                out point2);

            point1 = point2;

            MakeAddItemGroup(AddItemStatus.AddImageMark, AddItemStatus.AddImageMark, UIImageRes.ui_add_mark4, UIImageRes.ui_add_mark4_dis,
                new List<String>(){ },
                null,
                null,
                point1,
                out point2);

            point1=point2;

            MakeAddItemGroup(AddItemStatus.AddImage, AddItemStatus.AddImage, UIImageRes.ui_add_image, UIImageRes.ui_add_image_dis,
                new List<String>(){ },
                null,
                null,
                point1,
                out point2);

            point1 = point2;

            MakeAddItemGroup(AddItemStatus.AddPresetNo, AddItemStatus.AddPresetNo, UIImageRes.ui_add_presetNo, UIImageRes.ui_add_presetNo_dis,
                new List<String>() { },
                null,
                null,
                point1,
                out point2);

            point1 = point2;

            MakeAddItemGroup(AddItemStatus.AddCounter, AddItemStatus.AddCounter, UIImageRes.ui_add_counter, UIImageRes.ui_add_counter_dis,
                new List<String>() { },
                null,
                null,
                point1,
                out point2);

            point1 = point2;

            // An empty groupName selects the MenuButton form, whose main button only opens its
            // menu; its menu text AddSpecialItem is what Menu_Opening checks to control the AddTax
            // entry.
            MakeAddItemGroup("", AddItemStatus.AddSpecialItem, UIImageRes.ui_add_special,UIImageRes.ui_add_special_dis,
                new List<String>(){
                    AddItemStatus.AddTax,
                },
               new List<Image>(){ 
                    UIImageRes.ui_add_tax,
                },
                new List<Image>(){ 
                    UIImageRes.ui_add_tax_dis,
                },
                point1,
                out point2);
            point1 = point2;
        }

        /// <summary>
        /// 初期化処理_アイテム追加値引き
        /// </summary>
        private void InitDisc(Point point1, out Point point2)
        {
            point2=new Point();

            // Also uses the MenuButton form; its menu text AddDiscItem makes Menu_Opening enable
            // these four entries according to the layout's current discount group.
            MakeAddItemGroup("", AddItemStatus.AddDiscItem, UIImageRes.ui_add_disc, UIImageRes.ui_add_disc_dis,
                new List<String>(){
                    AddItemStatus.AddNewPriceItem,
                    AddItemStatus.AddOldPriceItem,
                    AddItemStatus.AddPercentDiscItem,
                    AddItemStatus.AddPriceDiscItem,
                },
               new List<Image>(){
                    UIImageRes.ui_add_newPrice,
                    UIImageRes.ui_add_oldPrice,
                    UIImageRes.ui_add_percent,
                    UIImageRes.ui_add_price
                },
               new List<Image>(){
                   UIImageRes.ui_add_newPrice_dis,
                    UIImageRes.ui_add_oldPrice_dis,
                    UIImageRes.ui_add_percent_dis,
                    UIImageRes.ui_add_price_dis
                },
                point1,
                out point2);
        }

        /// <summary>
        /// 初期化処理_アイテム追加吹き出し
        /// </summary>
        private void InitRec(Point point1,out Point point2)
        {
            point2=new Point();
            // Passing recIndex (5) inserts AddRec back at panel index 5, the slot it holds after
            // InitNormal, between the line group and the mark button. If the panel has fewer than
            // five controls, List.Insert throws ArgumentOutOfRangeException.
            MakeAddItemGroup(AddItemStatus.AddRec, AddItemStatus.AddRec, UIImageRes.ui_add_rec, UIImageRes.ui_add_rec_dis,
              new List<String>(){
                },
              null,
              null,
                point1,
                out point2,
                recIndex);
        }

        /// <summary>
        /// Returns true when any control in the panel carries the tag: a MenuButton or
        /// MenuListButton is matched by its main button's Tag, a Button by its own Tag. A
        /// MenuListButton's main button tag follows the user's last choice, so matching by the
        /// original group tag is reliable only for MenuButton groups and plain buttons.
        /// </summary>
        private bool HasButtonFromTag(string tag)
        {
            for (int i = addItemPanel.Controls.Count - 1; i >= 0; i--)
            {
                Control c = addItemPanel.Controls[i];
                MenuButton mb = c as MenuButton;
                if (mb != null)
                {
                    if (mb.mainButton.Tag.ToString() == tag)
                    {
                        return true;
                    }
                }
                MenuListButton mlb = c as MenuListButton;
                if (mlb != null)
                {
                    if (mlb.mainButton.Tag.ToString() == tag)
                    {
                        return true;
                    }
                }

                Button b = c as Button;
                if (b != null)
                {
                    if (b.Tag.ToString() == tag)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Walks backwards so that RemoveAt(i) only shifts controls that have already been checked,
        /// and removes every match, not just the first one.
        /// </summary>
        private void DeleteButtonFromTag(string tag)
        {
            for (int i = addItemPanel.Controls.Count - 1; i >= 0; i--)
            {
                Control c = addItemPanel.Controls[i];
                MenuButton mb = c as MenuButton;
                if (mb != null)
                {
                    if (mb.mainButton.Tag.ToString() == tag)
                    {
                        this.addItemPanel.Controls.RemoveAt(i);
                    }
                }
                MenuListButton mlb = c as MenuListButton;
                if (mlb != null)
                {
                    if (mlb.mainButton.Tag.ToString() == tag)
                    {
                        this.addItemPanel.Controls.RemoveAt(i);
                    }
                }

                Button b = c as Button;
                if (b != null)
                {
                    if (b.Tag.ToString() == tag)
                    {
                        this.addItemPanel.Controls.RemoveAt(i);
                    }
                }


            }

            // Closes the gaps left by removed rows; InitBar calls ReLocButtons again afterwards,
            // which changes nothing.
            ReLocButtons();

        }

        /// <summary>
        /// Stacks the controls with no gaps in their Controls order: with three 36-pixel rows, the
        /// tops become 0, 36 and 72. Left positions are not changed.
        /// </summary>
        private void ReLocButtons()
        {
            int top = 0;
            for (int i = 0; i < addItemPanel.Controls.Count; i++)
            {
                Control c = addItemPanel.Controls[i];
                c.Top = top;
                top += c.Height;
            }

        }

        /// <summary>
        /// アイテム追加グループボタンを作る
        /// </summary>
        private void MakeAddItemGroup(String groupName,
            String text, Image groupImg, Image groupDisImg,
            List<String> itemName,
            List<Image> imgs,
            List<Image> disimgs,
            Point p,
            out Point nextPoint,
            int insertPos=-1)
        {
            // Returns (0, p.Y + 36) on every path; for example the special group at Y=360 yields
            // (0,396).
            nextPoint = new Point(0, 0);

            /// メニューボタンを追加する
            if (itemName != null && itemName.Count > 0)
            {
                // An empty groupName selects MenuButton, a non-empty one selects MenuListButton; a
                // null or empty child list always gives a plain button, whatever groupName is.
                if (groupName == "")
                {
                    // MenuButton form: the main button's clicks are ignored by MainButton_Click,
                    // so a choice is made only from the menu entries.
                    MenuButton mb = new MenuButton();
                    mb.Name = groupName;
                    mb.mainButton.Image = groupImg;
                    mb.mainButton.enableImage = groupImg;
                    mb.mainButton.disableImage = groupDisImg;
                    mb.mainButton.Tag = text;
                    mb.mainButton.Text = "";
                    mb.mainButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
                    mb.Width = buttonWidth2;
                    mb.Height = buttonHeight;
                    mb.Location = p;
                    mb.mainButton.ImageAlign = ContentAlignment.MiddleLeft;

                    // A negative insertPos appends the control at the end; otherwise it is placed
                    // at that index.
                    if (insertPos < 0)
                    {
                        addItemPanel.Controls.Add(mb);
                    }
                    else
                    {
                        /// 挿入する場合、いったんバッファに入れて、元に戻す
                        List<Control> buffer=new List<Control>();
                        // Copies the current controls, inserts the new one at insertPos, then
                        // clears the panel and re-adds them all, so Controls order (the order
                        // ReLocButtons stacks in) has the new control in the requested slot.
                        foreach (Control c in addItemPanel.Controls)
                        {
                            buffer.Add(c);
                        }
                        buffer.Insert(insertPos, mb);
                        ClearItems();
                        buffer.ForEach((c) =>
                            {
                                addItemPanel.Controls.Add(c);
                            }
                        );
                  
                    }

                    // mb.list holds text/image pairs for the group and each child that has an
                    // image.
                    mb.list.Add(new TextImageAddItem(text, groupImg, groupDisImg));

                    mb.mainButton.Click += new EventHandler(MainButton_Click);

                    this.tagTip.SetToolTip(mb.mainButton, text);

                    // Menu_Opening identifies which group's menu is opening by comparing this
                    // text.
                    mb.menu.Text = text;

                    // Only MenuButton groups hook Menu_Opening; MenuListButton menus are never
                    // enabled or disabled by it.
                    mb.menu.Opening += new System.ComponentModel.CancelEventHandler(Menu_Opening);

                    /// 子メニューの追加
                    mb.menu.Items.Clear();
                    // Each menu entry's Text and Tag are the item string, so MainButton_Click sets
                    // addItemString from the Tag and Menu_Opening finds entries by their Text.
                    for (int i = 0; i < itemName.Count; i++)
                    {
                        mb.menu.Items.Add(itemName[i]);
                        mb.menu.Items[i].Tag = itemName[i];
                        mb.menu.Items[i].Click += new EventHandler(MainButton_Click);
                        // Children past the end of imgs get no image and no list entry; disimgs
                        // must have an entry at every index where imgs has one.
                        if (imgs != null && i < imgs.Count)
                        {
                            mb.menu.Items[i].Image = imgs[i];
                            mb.list.Add(new TextImageAddItem(itemName[i], imgs[i],disimgs[i]));
                        }
                    }

                }
                else
                {
                    // MenuListButton form: the menu's first entry repeats the group itself, and
                    // choosing any entry turns the main button into a shortcut for that choice.
                    MenuListButton mb = new MenuListButton();
                    mb.Name = groupName;
                    mb.mainButton.Image = groupImg;
                    mb.mainButton.enableImage = groupImg;
                    mb.mainButton.disableImage = groupDisImg;
                    mb.mainButton.Tag = text;
                    mb.mainButton.Text = "";
                    mb.mainButton.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();
                    // Wider than the other forms (56 instead of 39 pixels).
                    mb.Width = buttonWidth;
                    mb.Height = buttonHeight;
                    mb.Location = p;
                    mb.mainButton.ImageAlign = ContentAlignment.MiddleLeft;
                    if (insertPos < 0)
                    {
                        addItemPanel.Controls.Add(mb);
                    }
                    else
                    {
                        /// 挿入する場合、いったんバッファに入れて、元に戻す
                        List<Control> buffer = new List<Control>();
                        foreach (Control c in addItemPanel.Controls)
                        {
                            buffer.Add(c);
                        }
                        buffer.Insert(insertPos, mb);
                        ClearItems();
                        buffer.ForEach((c) =>
                        {
                            addItemPanel.Controls.Add(c);
                        }
                        );
                    }
                    this.tagTip.SetToolTip(mb.mainButton, text);


                    mb.list.Add(new TextImageAddItem(text, groupImg,groupDisImg));

                    mb.mainButton.Click += new EventHandler(MainButton_Click);

                    /// 子メニューの追加
                    mb.menu.Items.Clear();
                    // Entry 0 is the group's own item, so that the user can go back to it after
                    // picking a child.
                    mb.menu.Items.Add(text);
                    mb.menu.Items[0].Tag = text;
                    mb.menu.Items[0].Click += new EventHandler(MainButton_Click);
                    mb.menu.Items[0].Image = groupImg;

                    mb.list.Add(new TextImageAddItem(text, groupImg,groupDisImg));

                    // Children take menu indexes i + 1, after the group entry at index 0.
                    for (int i = 0; i < itemName.Count; i++)
                    {
                        mb.menu.Items.Add(itemName[i]);
                        mb.menu.Items[i + 1].Tag = itemName[i];
                        mb.menu.Items[i + 1].Click += new EventHandler(MainButton_Click);
                        if (imgs != null && i < imgs.Count)
                        {
                            mb.menu.Items[i + 1].Image = imgs[i];
                            mb.list.Add(new TextImageAddItem(itemName[i],imgs[i],disimgs[i]));
                        }

                    }
                }

            }
            else
            {
                /// ボタンを追加する
                PartnerToolsButton mb = new PartnerToolsButton();
                // Plain button form for groups without children; clicking it sets addItemString
                // straight from its Tag.
                mb.Name = groupName;
                mb.Text = "";
                mb.Image = groupImg;
                mb.enableImage = groupImg;
                mb.disableImage = groupDisImg;
                mb.Width = buttonWidth2;
                mb.Height = buttonHeight;
                mb.Location = p;
                mb.FlatAppearance.BorderSize = 0;
                mb.ImageAlign = ContentAlignment.MiddleLeft;
                mb.FlatStyle = FlatStyle.Flat;
                mb.nextFocusControl = MainFormNeoX.GetForm().GetLayoutControl();

                this.tagTip.SetToolTip(mb, text);

                // Uses the same rebuild-and-insert path as the menu forms; this is the path
                // InitRec takes with index 5.
                if(insertPos<0){
                    addItemPanel.Controls.Add(mb);
                }
                else
                {
                    /// 挿入する場合、いったんバッファに入れて、元に戻す
                    List<Control> buffer = new List<Control>();
                    foreach (Control c in addItemPanel.Controls)
                    {
                        buffer.Add(c);
                    }
                    buffer.Insert(insertPos, mb);
                    ClearItems();
                    buffer.ForEach((c) =>
                    {
                        addItemPanel.Controls.Add(c);
                    }
                    );
                }
                // The Tag is what HasButtonFromTag, DeleteButtonFromTag and MainButton_Click read;
                // it is never changed afterwards for this form.
                mb.Tag = text;
                mb.Click += new EventHandler(MainButton_Click);
            }

            nextPoint = new Point(0, p.Y + buttonHeight);

        }

        /// <summary>
        /// Runs before a MenuButton's menu is shown. It first switches the main form to item
        /// selection, then enables entries from the current layout. Menus with other texts are left
        /// unchanged.
        /// </summary>
        private void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.Windows.Forms.ContextMenuStrip cms = sender as System.Windows.Forms.ContextMenuStrip;
            if (cms == null) return;

            /// メニュー開く前にアイテム選択の状態にしておく
            MainFormNeoX.GetForm().CheckLayoutOrItemProperty(false);

            // Reads the current partner data and layout on each opening, so the entry states
            // follow the current layout at that moment.
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            Layout l = pd.layoutManager.GetCurrentLayout();

            if (cms.Text == AddItemStatus.AddSpecialItem)
            {
                // AddTax is disabled when the layout is a discount, copy or beef layout or uses a
                // tax rate. For example, a discount layout disables it.
                bool enabled = l.IsDiscLayout() || l.IsCopyLayout() || l.IsBeefLayout() || l.IsUseTaxRate();

                foreach (ToolStripMenuItem tsi in cms.Items)
                {
                    if (tsi.Text == AddItemStatus.AddTax)
                    {
                        tsi.Enabled = !enabled;
                    }
                }
            }
            if (cms.Text == AddItemStatus.AddDiscItem)
            {

                // These four are filled by matching the entries InitDisc creates; if one is
                // missing, it stays null and the assignments below throw.
                ToolStripMenuItem tsiOldNewDisc = null;
                ToolStripMenuItem tsiOldNewDiscNoOldPrice = null;
                ToolStripMenuItem tsiOldPercentDisc = null;
                ToolStripMenuItem tsiOldPriceDisc = null;

                foreach (ToolStripMenuItem tsi in cms.Items)
                {
                    if (tsi.Text == AddItemStatus.AddNewPriceItem)
                    {
                        tsiOldNewDisc = tsi;
                    }
                    if (tsi.Text == AddItemStatus.AddOldPriceItem)
                    {
                        tsiOldNewDiscNoOldPrice = tsi;
                    }
                    if (tsi.Text == AddItemStatus.AddPercentDiscItem)
                    {
                        tsiOldPercentDisc = tsi;
                    }
                    if (tsi.Text == AddItemStatus.AddPriceDiscItem)
                    {
                        tsiOldPriceDisc = tsi;
                    }
                }

                // The entry states depend only on the current child layout's currentDiscount; a
                // value not listed below leaves the states as they were.
                ChildLayout cl = l.GetCurrentChildLayout();

                // Price discount: all entries except percent are enabled.
                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PRICE)
                {
                    tsiOldNewDisc.Enabled = true;
                    tsiOldNewDiscNoOldPrice.Enabled = true;
                    tsiOldPercentDisc.Enabled = false;
                    tsiOldPriceDisc.Enabled = true;
                }

                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE)
                {
                    tsiOldNewDisc.Enabled = false;
                    tsiOldNewDiscNoOldPrice.Enabled = false;
                    tsiOldPercentDisc.Enabled = false;
                    tsiOldPriceDisc.Enabled = true;
                }

                // Percent discount: the new-price, old-price and percent entries are enabled and
                // only the price entry is disabled.
                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT)
                {
                    tsiOldNewDisc.Enabled = true;
                    tsiOldNewDiscNoOldPrice.Enabled = true;
                    tsiOldPercentDisc.Enabled = true;
                    tsiOldPriceDisc.Enabled = false;
                }

                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE)
                {
                    tsiOldNewDisc.Enabled = false;
                    tsiOldNewDiscNoOldPrice.Enabled = false;
                    tsiOldPercentDisc.Enabled = true;
                    tsiOldPriceDisc.Enabled = false;
                }

                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NEW)
                {
                    tsiOldNewDisc.Enabled = true;
                    tsiOldNewDiscNoOldPrice.Enabled = true;
                    tsiOldPercentDisc.Enabled = false;
                    tsiOldPriceDisc.Enabled = false;
                }

                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE)
                {
                    tsiOldNewDisc.Enabled = true;
                    tsiOldNewDiscNoOldPrice.Enabled = false;
                    tsiOldPercentDisc.Enabled = false;
                    tsiOldPriceDisc.Enabled = false;
                }

                // No discount group yet: only the new-price and old-price entries are enabled, the
                // same as DISCOUNT_GROUP_NEW.
                if (cl.currentDiscount == DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                {
                    tsiOldNewDisc.Enabled = true;
                    tsiOldNewDiscNoOldPrice.Enabled = true;
                    tsiOldPercentDisc.Enabled = false;
                    tsiOldPriceDisc.Enabled = false;
                }
            }

        }

        /// <summary>
        /// Shared click handler for every plain button, main button and menu entry. It stores the
        /// chosen tag in addItem.addItemString, makes a MenuListButton adopt the chosen entry, and
        /// for number rings and images runs a dialog first.
        /// </summary>
        private void MainButton_Click(object sender, EventArgs e)
        {
            // If the main form refuses the switch to item properties, nothing is recorded and
            // addItem keeps its previous values.
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty()) return;

            MainFormNeoX.GetForm().ResetFreeSizeAndFreeBarcodeEdit(true);

            MainFormNeoX.GetForm().GetLayoutControl().ClearExtItemsProperty();

            Control c1 = sender as System.Windows.Forms.Button;
            if (c1 != null)
            {
                // Main buttons of MenuButton groups return here, after the form resets above,
                // without changing addItemString.
                if (c1.Parent as MenuButton != null) return;
                addItem.addItemString = c1.Tag.ToString();
            }

            ToolStripMenuItem tsmi1 = sender as ToolStripMenuItem;
            if (tsmi1 != null)
            {
                addItem.addItemString = tsmi1.Tag.ToString();

                // When the owning strip's Tag holds a MenuListButton, its main button takes over
                // the chosen entry's tag, images and tooltip, so a later click on the main button
                // repeats that choice.
                object ownerTag = tsmi1.Owner.Tag;
                if (ownerTag != null)
                {
                    MenuListButton mlb = ownerTag as MenuListButton;

                    if (mlb != null)
                    {
                        mlb.mainButton.Tag = tsmi1.Tag.ToString();
                        mlb.mainButton.Image = mlb.GetImage(tsmi1.Tag.ToString());
                        mlb.mainButton.enableImage = mlb.mainButton.Image;
                        mlb.mainButton.disableImage = mlb.GetDisableImage(tsmi1.Tag.ToString());
                        this.tagTip.SetToolTip(mlb.mainButton, tsmi1.Tag.ToString());
                    }
                }
            }

            // A cancelled number-ring dialog clears addItemString; OK leaves the tag in place.
            if (addItem.addItemString == AddItemStatus.AddTextNumberRing)
            {
                using AddNumberRingItemForm f = new AddNumberRingItemForm();
                if (f.ShowDialog() == DialogResult.OK)
                {

                }
                else
                {
                    addItem.addItemString = "";
                }
            }

            if (addItem.addItemString == AddItemStatus.AddImage)
            {
                DataCenter dc = DataCenter.GetData();
                PartnerData pd = dc.GetCurrentPartnerData();
                Layout l = pd.layoutManager.GetCurrentLayout();
                ChildLayout cl=l.GetCurrentChildLayout();
                // Every path that does not reach a finished newImage sets isFastAddImage back to
                // false.
                if (pd.imageManager.EnableAddImage())
                {
                    //高速追加
                    addItem.isFastAddImage = true;

                    EncodeTransfer et = DataCenter.GetET();

                    // Only one file is picked, with the filter taken from PartnerRes.ImageFileExt.
                    OpenFileDialog dlg1 = new OpenFileDialog();
                    dlg1.Multiselect = false;
                    dlg1.AddExtension=true;
                    dlg1.Filter = PartnerRes.ImageFileExt;
                    if (dlg1.ShowDialog() == DialogResult.OK)
                    {
                        string imgFileName = dlg1.FileName;
                        System.IO.FileInfo ff = new System.IO.FileInfo(imgFileName);
                        if (ff.Exists)
                        {
                            // The caption is the file name without its extension, cut to 32 as
                            // measured by the EncodeTransfer.
                            string caption = ff.Name;
                            caption = System.IO.Path.GetFileNameWithoutExtension(caption);

                            if (et.GetLength(caption) > 32)
                            {
                                caption = et.SubString(caption, 32);
                            }

                            // The size bounds are swapped when the child layout is rotated 90 or
                            // 270 degrees, so the limit applies to the image as it will appear on
                            // the rotated label.
                            int baseWidth = neoXConst.image_widthMax;  //モチーフの最大幅
                            int baseHeight = neoXConst.image_heightMax; //モチーフの最大高さ

                            if (cl != null)
                            {
                                if (cl.rotation == LabelRotation.R90 || cl.rotation == LabelRotation.R270)
                                {
                                    baseWidth = neoXConst.image_heightMax;  //モチーフの最大幅
                                    baseHeight = neoXConst.image_widthMax; //モチーフの最大高さ
                                }
                            }

                            Bitmap bmp1 = new Bitmap(imgFileName);

                            // Only images larger than the bounds are scaled; smaller ones keep
                            // their size.
                            if (bmp1.Width > baseWidth || bmp1.Height > baseHeight)
                            {
                                // Compares aspect ratios to find the limiting side. For example,
                                // with bounds 200x100 and a 400x100 image, 2.0 <= 4.0, so the
                                // width limits it, the ratio is 0.5 and the result is 200x50.
                                if ((float)baseWidth / (float)baseHeight <= (float)bmp1.Width / (float)bmp1.Height)
                                {

                                    // Width-limited case: both sides are scaled by baseWidth /
                                    // width, truncated to int, on a white background.
                                    float ratio1 = (float)baseWidth / (float)bmp1.Width;

                                    Bitmap bmp1r = new Bitmap((int)(ratio1 * (float)bmp1.Width), (int)(ratio1 * (float)bmp1.Height));

                                    Graphics gg = Graphics.FromImage(bmp1r);

                                    gg.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp1r.Width, bmp1r.Height));

                                    gg.DrawImage(bmp1, new Rectangle(0, 0, bmp1r.Width, bmp1r.Height), new Rectangle(0, 0, bmp1.Width, bmp1.Height), GraphicsUnit.Pixel);

                                    gg.Dispose();
                                    bmp1.Dispose();

                                    bmp1 = bmp1r;
                                }
                                else
                                {
                                    // Height-limited case: both sides are scaled by baseHeight /
                                    // height, so the height equals baseHeight.
                                    float ratio1 = (float)baseHeight / (float)bmp1.Height;

                                    Bitmap bmp1r = new Bitmap((int)(ratio1 * (float)bmp1.Width), (int)(ratio1 * (float)bmp1.Height));

                                    Graphics gg = Graphics.FromImage(bmp1r);

                                    gg.FillRectangle(Brushes.White, new Rectangle(0, 0, bmp1r.Width, bmp1r.Height));

                                    gg.DrawImage(bmp1, new Rectangle(0, 0, bmp1r.Width, bmp1r.Height), new Rectangle(0, 0, bmp1.Width, bmp1.Height), GraphicsUnit.Pixel);

                                    gg.Dispose();
                                    bmp1.Dispose();

                                    bmp1 = bmp1r;
                                }
                            }

                            // Buffer sized for the device data of the scaled bitmap; it is passed
                            // to BestTreshold and then rebuilt into a bitmap by BuildBmp.
                            byte[] data1 = new byte[ImageTransfer.GetBmpDataSizeToPartner(bmp1)];

                            using GetImageForm gif = new GetImageForm();

                            // Redraws the image over a white fill, so transparent parts become
                            // white before thresholding.
                            Bitmap bmp2 = new Bitmap(bmp1.Width, bmp1.Height);

                            Graphics gg2 = Graphics.FromImage(bmp2);

                            gg2.FillRectangle(Brushes.White, new RectangleF(0, 0, (float)bmp2.Width, (float)bmp2.Height));

                            gg2.DrawImage(bmp1, 0, 0, bmp1.Width, bmp1.Height);

                            gg2.Dispose();

                            bmp1.Dispose();

                            bmp1 = bmp2;

                            // The preview keeps this flattened bitmap, so it must stay undisposed
                            // while the dialog is open; bmp1 is then reassigned without disposing
                            // it.
                            gif.PrevBmp = bmp1;

                            // threshold1 is handed to the dialog as its starting threshold.
                            int threshold1 = ImageTransfer.BestTreshold(bmp1, data1);

                            //データにして、
                            bmp1 = ImageTransfer.BuildBmp(data1, bmp1.Width, bmp1.Height);

                            //表示する
                            gif.Bmp = (Bitmap)bmp1.Clone();
                            // The dialog may return changed data; newImage is built from gif.Data,
                            // not from data1.
                            gif.Threshold = threshold1;
                            gif.Data = data1;

                            // Cancelling the image dialog ends the click with isFastAddImage false
                            // and newImage unchanged.
                            if (gif.ShowDialog() != DialogResult.OK)
                            {
                                addItem.isFastAddImage = false;
                                return;
                            }

                            // If the caption is already used, DifferenceText derives a new one
                            // from the list of all existing captions, so each caption stays unique
                            // in imageManager.
                            foreach (PartnerImage img1 in pd.imageManager.images)
                            {
                                if (img1.img.caption == caption)
                                {
                                    List<string> sl=new List<string>();
                                    foreach(PartnerImage img2 in pd.imageManager.images){
                                        sl.Add(img2.img.caption);
                                    }
                                    caption = DifferenceText.GetDifferenceText(caption, sl,et);
                                    break;
                                }
                            }

                            addItem.newImage = new PartnerImage();

                            // Stored as PNG at bmp1's size; width and height are narrowed to short
                            // from the dialog's bitmap.
                            Bitmap bmp3 = ImageTransfer.BuildBmp(gif.Data, bmp1.Width, bmp1.Height);
                            addItem.newImage.img.bmpData = ImageTransfer.GetPngDataFromImage(bmp3);
                            bmp3.Dispose();
                            addItem.newImage.img.caption = caption;
                            addItem.newImage.img.height = (short)gif.Bmp.Height;
                            addItem.newImage.img.width = (short)gif.Bmp.Width;
                            // The id comes from imageManager.GetImageId(0), and the image is tied
                            // to the current system id.
                            addItem.newImage.img.id = (short)pd.imageManager.GetImageId(0);

                            addItem.newImage.img.system = pd.currentSystemId;
                        }
                        else
                        {
                            addItem.isFastAddImage = false;
                        }
                    }
                    else
                    {
                        addItem.isFastAddImage=false;
                    }
                }
                else
                {
                    addItem.isFastAddImage = false;
                }
            }

            if (addItem.addItemString == AddItemStatus.AddImageDalvenexImage)
            {
            }
        }

        #region IUIAppColorSet メンバ

        /// <summary>
        /// Applies the shared UI settings to the bar, then to each child by its type: plain Buttons
        /// get tool-button styling, menu groups restyle themselves, and the font is set last.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            foreach (Control c in this.addItemPanel.Controls)
            {
                Button c2 = c as Button;
                if (c2 != null)
                {
                    setting.SetToolsButtonAppearance(c2);
                }
                MenuButton mb1 = c as MenuButton;
                if (mb1 != null)
                {
                    mb1.ResetUI(setting);
                }
                MenuListButton mlb1 = c as MenuListButton;
                if (mlb1 != null)
                {
                    mlb1.ResetUI(setting);
                }
            }
            setting.SetFont(this);
        }

        public void SetReadOnlyUI()
        {
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            // The whole bar, with all its buttons, is disabled unless the password manager allows
            // editing everything.
            this.Enabled = pd.passwordManager.IsEnableEditAll();
        }


        #endregion
    }

}
