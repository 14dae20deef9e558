/*
 * A single shared find-and-replace dialog for a PresetControl: one search tab and one replace tab,
 * whose text boxes and checkboxes are turned into calls on that owner. Each search or replace
 * action first calls owner.PresetEndEdit so pending cell edits reach the preset data. It then maps
 * the range combo index to a SearchAndReplaceMode and passes the text and flags to
 * SearchFromPreset, ReplaceFromPreset or ReplaceAllDataFromPreset. Search terms go into a
 * most-recent-first history in both search combos. A user close only hides the form, so the one
 * instance from GetForm keeps its history and settings between openings.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

// パートナー帳票 SearchAndReplaceForm を改造して作成
namespace neoXPartner
{
    /// <summary>
    /// The constructor is private and the instance is held in the static frm, so GetForm is the
    /// only way to obtain the dialog.
    /// </summary>
    public class FindAndReplacePresetForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>唯一のインスタンス</summary>
        private static FindAndReplacePresetForm frm;

        /// <summary>现在显示中的项目序号</summary>
        public int CurLayoutId
        {
            get
            {
                return curLayoutId;
            }
            set
            {
                // While the lock is on, assignments are ignored and the layout id keeps the value
                // it had when LockCurrentCell was set to true.
                if (LockCurrentCell == true)
                    return;

                curLayoutId = value;
            }
        }
        /// <summary>チェックボックスの値一覧</summary>
        public List<string> ItemsId
        {
            get
            {
                return itemsId;
            }
            set
            {
                itemsId = value;
            }
        }
        /// <summary>
        /// 現在Selected Index.
        /// </summary>
        public int ItemIndex
        { get { return itemIndex; } set { itemIndex = value; } }

        /// <summary>选择单元格的行Index</summary> 
        public int CurCellRowIndex
        {
            get
            {
                return curCellRowIndex;
            }
            set
            {
                // Reads the backing field instead of the LockCurrentCell property, which returns
                // the same flag, so the row index is frozen under the same condition as the layout
                // id.
                if (lockCurrentCell == true)
                    return;

                curCellRowIndex = value;
            }
        }
        /// <summary>選択セルのカラムインデックスを取得設定</summary> 
        public int CurCellColumnIndex
        {
            get
            {
                return curCellColumnIndex;
            }
            set
            {
                // The column index is frozen by the same lock, so row and column always stay the
                // pair recorded before the lock was set.
                if (lockCurrentCell == true)
                    return;
                curCellColumnIndex = value;
            }
        }
        /// <summary>選択セルロック：ダイアログが開いている間選択セルはロックする</summary> 
        public bool LockCurrentCell {
            get
            {
                return lockCurrentCell;
            }
            set
            {
                lockCurrentCell = value;
            }
        }
        /// <summary>検索済。一致する文字列がないものは、一致する文字列が見つかるまではfalseになる</summary> 
        public bool Searched
        {
            get
            {
                return searched;
            }
            set
            {
                searched = value;
            }
        }
        /// <summary>検索ダイアログが表示されているかどうか。他帳票の項目表示/非表示ごとにチェック</summary> 
        public bool IsShow
        {
            get
            {
                return isShow;
            }
            set
            {
                isShow = value;
            }
        }

        #region コンストラクタ

        private FindAndReplacePresetForm(PresetControl owner)
        {
            // InitializeComponent must run before ResetUI, because ResetUI styles the buttons and
            // the tab control that it creates.
            InitializeComponent();
            this.owner = owner;
            ResetUI(UIAPPSettingManager.Setting);
            //色塗りの為
            UIAPPSettingManager.AddControl(this);
        }
        #endregion


        /// <summary>参照本物件</summary> 
        private PresetControl owner = null;
        /// <summary>現在レイアウトId</summary> 
        private int curLayoutId = 0;
        /// <summary>チェックボックスの値一覧</summary> 
        private System.Collections.Generic.List<string> itemsId = new System.Collections.Generic.List<string>();
        /// <summary>セルの値一覧にて現在選択しているもの</summary> 
        private int itemIndex = -1;
        /// <summary>選択セルのRow番号</summary> 
        private int curCellRowIndex = -1;
        /// <summary>選択セルのカラム番号</summary> 
        private int curCellColumnIndex = -1;
        /// <summary>選択セルロック</summary> 
        private bool lockCurrentCell = false;
        /// <summary>検索済。一致する文字列がないものは、一致する文字列が見つかるまではfalseになる</summary> 
        private bool searched = false;
        /// <summary>検索ダイアログが表示されているかどうか。他帳票の項目表示/非表示ごとにチェック</summary> 
        private bool isShow = false;
        
        /// <summary>
        /// コントロールを生成する。
        /// </summary>
        /// <param name="owner"></param>
        /// <returns></returns>
        public static FindAndReplacePresetForm GetForm(PresetControl owner)
        {
            // The owner argument is used only when the instance is first created; a later call
            // with a different PresetControl returns the existing form, still bound to the first
            // owner.
            if (frm == null)
            {
                frm = new FindAndReplacePresetForm(owner);
            }
            return frm;
        }

        #region FindAndReplaceForm ユーザーイベント

        /// <summary>
        /// キーが押された時に取り込むイベントをセットします
        /// </summary>
        private void FindAndReplaceForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                // Escape hides the form instead of closing it, so the shared instance, its history
                // lists and its checkbox states stay as they are.
                this.Hide();
            }

        }
        #endregion

        #region FindAndReplaceForm コントロールイベント処理

        /// <summary>
        /// フォームがロードされる時にイベントを実行します
        /// </summary>
        private void FindAndReplaceForm_Load(object sender, System.EventArgs e)
        {
            // Index 0 maps to SearchAndReplaceMode.Layout in every switch below, so both tabs
            // start with the layout range selected. Load runs only once, because the form is
            // hidden rather than closed.
            searchRangeComboBox.SelectedIndex = 0;
            replaceRangeComboBox.SelectedIndex = 0;


        }

        /// <summary>
        /// searchNextButton1Buttonをクリックすると実施されるイベントです
        /// </summary>
        private void searchNextButton1_Click(object sender, System.EventArgs e)
        {
            SearchNext();
        }
        /// <summary>
        /// Shared by the search-next button on each tab; the tab selected in
        /// findAndReplaceTabControl decides which set of inputs is read. An empty search text
        /// returns before any call on the owner and before any history is written.
        /// </summary>
        void SearchNext()
        {
            owner.PresetEndEdit();

            // Stays Layout if the range combo index is outside 0 to 3, for example -1 when nothing
            // is selected.
            SearchAndReplaceMode searchMode = SearchAndReplaceMode.Layout;
            string target = "";
            bool result = false;
            if (findAndReplaceTabControl.SelectedIndex == 0)
            {
                target = searchTextComboBox1.Text;
                if (target == "")
                    return;
                // The mapping goes by value, not by case order: 0 is Layout, 1 Column, 2 Row, 3
                // File, and the same table is repeated for the replace tab.
                switch (searchRangeComboBox.SelectedIndex)
                {
                    case 0:
                        searchMode = SearchAndReplaceMode.Layout;
                        break;
                    case 3:
                        searchMode = SearchAndReplaceMode.File;
                        break;
                    case 1:
                        searchMode = SearchAndReplaceMode.Column;
                        break;
                    case 2:
                        searchMode = SearchAndReplaceMode.Row;
                        break;
                }
                // 検索と置き換えを分ける
                result = owner.SearchFromPreset(target, searchMode, out _, out _, out _, fullCheckBox1.Checked, upCheckBox1.Checked, sameCheckBox1.Checked, forwardCheckBox.Checked , checkPrintDataCheckBox.Checked);
            }
            else
            {
                // The replace tab reads searchTextComboBox2 and the checkboxes ending in 2. Its
                // last SearchFromPreset argument is fixed at false, because checkPrintDataCheckBox
                // is only on the search tab.
                target = searchTextComboBox2.Text;
                if (target == "")
                    return;
                switch (replaceRangeComboBox.SelectedIndex)
                {
                    case 0:
                        searchMode = SearchAndReplaceMode.Layout;
                        break;
                    case 3:
                        searchMode = SearchAndReplaceMode.File;
                        break;
                    case 1:
                        searchMode = SearchAndReplaceMode.Column;
                        break;
                    case 2:
                        searchMode = SearchAndReplaceMode.Row;
                        break;
                }
                // 検索と置き換えを分ける
                result = owner.SearchFromPreset(target, searchMode, out _,out _, out _, fullCheckBox2.Checked, upCheckBox2.Checked, sameCheckBox2.Checked, forwardCheckBox2.Checked,false);

            }

            // 検索の値の履歴を残す
            SetHistoryList(target, searchTextComboBox1);
            // The term goes into both search combos whichever tab was used, so after a search on
            // either tab the two histories start with the same entry.
            SetHistoryList(target, searchTextComboBox2);
        }

        /// <summary>
        /// replaceAllButtonButtonをクリックすると実施されるイベントです
        /// </summary>
        private void replaceAllButton_Click(object sender, System.EventArgs e)
        {
            // 前回の編集値をPresetDataに書き込む
            owner.PresetEndEdit();

            // 検索、置換の値の履歴を残す
            var replace = replaceTextComboBox.Text;
            // The replacement text is recorded before the empty-target check below. It stays in
            // history even when the method then returns without replacing; an empty replacement is
            // never added.
            if (replace != "")
            {
                SetHistoryList(replace, replaceTextComboBox);
            }
            
            int cnt = 0;
            SearchAndReplaceMode searchMode = SearchAndReplaceMode.Layout;
            string target = searchTextComboBox2.Text;

            // An empty search string ends the action here, after PresetEndEdit and the
            // replace-history update have already happened.
            if (target == "")
                return;
            switch (replaceRangeComboBox.SelectedIndex)
            {
                case 0:
                    searchMode = SearchAndReplaceMode.Layout;
                    break;
                case 3:
                    searchMode = SearchAndReplaceMode.File;
                    break;
                case 1:
                    searchMode = SearchAndReplaceMode.Column;
                    break;
                case 2:
                    searchMode = SearchAndReplaceMode.Row;
                    break;
            }
            

            // 検索、置換の値を履歴に残す
            SetHistoryList(target, searchTextComboBox1);
            SetHistoryList(target, searchTextComboBox2);
            
            // The full, up and same flags of the replace tab are passed, but forwardCheckBox2 is
            // not. The returned count alone decides which message follows.
            cnt = owner.ReplaceAllDataFromPreset(target, searchMode, replaceTextComboBox.Text, fullCheckBox2.Checked, upCheckBox2.Checked, sameCheckBox2.Checked);
            if (cnt > 0)
            {
                // For example a count of 3 fills ReplaceEndMsg with 3; a count of 0 or below shows
                // NotSearchmsg instead.
                string msg = string.Format(MessageRes.ReplaceEndMsg, cnt);
                MessageBox.Show(this, msg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, MessageRes.NotSearchmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        /// <summary>
        /// searchNextButton2Buttonをクリックすると実施されるイベントです
        /// </summary>
        private void searchNextButton2_Click(object sender, System.EventArgs e)
        {
            SearchNext();
        }

        // 置き換えボタン
        private void replaceButton_Click(object sender, EventArgs e)
        {
            owner.PresetEndEdit();

            // 検索、置換の値の履歴を残す            
            var replace = replaceTextComboBox.Text;
            if (replace != "")
            {
                SetHistoryList(replace, replaceTextComboBox);
            }

            SearchAndReplaceMode searchMode = SearchAndReplaceMode.Layout;
            string target = searchTextComboBox2.Text;

            if (target == "")
                return;
            switch (replaceRangeComboBox.SelectedIndex)
            {
                case 0:
                    searchMode = SearchAndReplaceMode.Layout;
                    break;
                case 3:
                    searchMode = SearchAndReplaceMode.File;
                    break;
                case 1:
                    searchMode = SearchAndReplaceMode.Column;
                    break;
                case 2:
                    searchMode = SearchAndReplaceMode.Row;
                    break;
            }

            // 検索、置換の値を履歴に残す
            SetHistoryList(target, searchTextComboBox1);
            SetHistoryList(target, searchTextComboBox2);

            // Replaces a single match, with the same flags as the replace tab's search-next
            // including forwardCheckBox2; the three out values are discarded.
            if (!owner.ReplaceFromPreset(target, searchMode, replaceTextComboBox.Text, out _, out _, out _, fullCheckBox2.Checked, upCheckBox2.Checked, sameCheckBox2.Checked, forwardCheckBox2.Checked))
            {
            }
        }
        
        #region 検索・置換の値の履歴を残す
        /// <summary>
        /// コンボボックスに履歴を記録する
        /// </summary>
        /// <param name="txt"></param>
        /// <param name="combobox"></param>
        private void SetHistoryList(string txt, ComboBox combobox)
        {
            // 履歴
            for (int i = combobox.Items.Count - 1; i >= 0; i--)
            {
                // Walks from the end so RemoveAt does not shift entries not yet visited, and
                // removes every exact, case-sensitive duplicate. Then txt goes on top and is
                // selected: items b, a, c with txt a become a, b, c with index 0.
                if (combobox.Items[i].ToString() == txt)
                {
                    combobox.Items.RemoveAt(i);
                }
            }
            combobox.Items.Insert(0, txt);
            combobox.SelectedIndex = 0;
        }
        #endregion


        /// <summary>
        /// FindAndReplaceFormがClosingした時に実施
        /// </summary>
        private void FindAndReplaceForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Only a close started by the user is turned into a hide; the Cancel keeps the shared
            // instance alive, while any other close reason goes ahead. Owner here is the Form
            // property, not the owner PresetControl field.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Hideする
                Hide();
                e.Cancel = true;
                Owner.Focus();
                isShow = false;
            }
        }

        /// <summary>
        /// searchRangeComboBoxのSelectedIndexChangedイベントです
        /// </summary>
        private void searchRangeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // 前回の編集値をPresetDataに書き込む
            owner.PresetEndEdit();
        }

        /// <summary>
        /// replaceRangeComboBoxのSelectedIndexChangedイベントです
        /// </summary>
        private void replaceRangeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // 前回の編集値をPresetDataに書き込む
            owner.PresetEndEdit();
        }

        /// <summary>
        /// FindAndReplaceFormにフォーカスが来たら実施
        /// </summary>
        private void FindAndReplaceForm_Enter(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Hideしていたフォームが再度アクティベートした時に実施
        /// </summary>
        private void FindAndReplaceForm_Activated(object sender, System.EventArgs e)
        {
            // 前回の編集値をPresetDataに書き込む
            owner.PresetEndEdit();
        }
        /// <summary>
        /// 検索ダイアログが表示された時
        /// </summary>
        private void FindAndReplaceForm_Shown(object sender, EventArgs e)
        {
            // isShow turns true here and turns false only in the user-close branch of FormClosing.
            isShow = true;
        }

        /// <summary>
        /// 権限に応じて置換タブのコントロールを有効/無効にする
        /// </summary>
        private void FindAndReplaceForm_VisibleChanged(object sender, EventArgs e)
        {
            // 置換できるのは管理権限以上
            if (DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset())
            {
                // VisibleChanged fires on both showing and hiding, so the permission is checked
                // again each time. Every direct child of the replace tab is switched, including
                // its search-next button; the search tab is never affected.
                foreach (Control c in tabPage2.Controls)
                {
                    c.Enabled = true;
                }
            }
            else
            {
                foreach (Control c in tabPage2.Controls)
                {
                    c.Enabled = false;
                }
            }
        }
        #endregion

        #region 位置を親の中央にする

        /// <summary>
        /// 現在フォームを表示する前に親ウィンドウの中央にする
        /// </summary>
        /// <param name="parentLeft">親ウィンドウの左</param>
        /// <param name="parentWdith">親ウィンドウの幅</param>
        /// <param name="parentTop">親ウィンドウの天井</param>
        /// <param name="parentHeight">親ウィンドウの高さ</param>
        internal void SetLocation(int parentLeft, int parentWdith, int parentTop, int parentHeight)
        {
            // Centres the form on the parent using integer division. A parent at left 100 with
            // width 800 and a form width of 400 gives x = (800 - 400) / 2 + 100 = 300. Only a
            // negative left or top is clamped to 0; no right or bottom limit is applied.
            int x = (parentWdith - this.Width) / 2 + parentLeft;
            if (x < 0)
            {
                x = 0;
            }
            this.Left = x;
            int y = (parentHeight - this.Height) / 2 + parentTop;
            if (y < 0)
            {
                y = 0;
            }
            this.Top = y;
        }
        #endregion

        #region Implements IUIAppColorSet
        /// <summary>
        /// 繼承對應用程式的色彩管理
        /// </summary>
        /// <param name="setting"></param>
        /// <remarks></remarks>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // Applies the colours, button appearance and font from the given setting. The four
            // buttons are styled one by one and the tab control through SetControls.
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetButtonAppearance(replaceButton);
            setting.SetButtonAppearance(searchNextButton1);
            setting.SetButtonAppearance(searchNextButton2);
            setting.SetButtonAppearance(replaceAllButton);
            setting.SetControls(findAndReplaceTabControl);
            setting.SetFont(this);
        }

        #endregion

        #region Contorol Designs
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Controls whose names end in 1, together with forwardCheckBox and checkPrintDataCheckBox,
        /// sit on tabPage1 (search). Those ending in 2, plus the replace text, the range combo and
        /// the replace buttons, sit on tabPage2 (replace).
        /// </summary>
        private System.Windows.Forms.Button searchNextButton1;
        private PartnerComboBox searchRangeComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private PartnerComboBox replaceRangeComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox upCheckBox2;
        private System.Windows.Forms.CheckBox forwardCheckBox2;
        private System.Windows.Forms.Button searchNextButton2;
        private System.Windows.Forms.Button replaceButton;
        private System.Windows.Forms.Button replaceAllButton;
        private PartnerComboBox searchTextComboBox1;
        private PartnerComboBox searchTextComboBox2;
        private PartnerComboBox replaceTextComboBox;
        private System.Windows.Forms.CheckBox fullCheckBox2;
        private System.Windows.Forms.CheckBox sameCheckBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox fullCheckBox1;
        private System.Windows.Forms.CheckBox sameCheckBox1;
        private System.Windows.Forms.CheckBox upCheckBox1;
        private System.Windows.Forms.CheckBox forwardCheckBox;
        private System.Windows.Forms.TabControl findAndReplaceTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox checkPrintDataCheckBox;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit Dispose call, and only if the designer
            // created it; the base class then releases the form itself.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindAndReplacePresetForm));
            this.searchTextComboBox1 = new neoXPartner.PartnerComboBox();
            this.searchRangeComboBox = new neoXPartner.PartnerComboBox();
            this.searchNextButton1 = new System.Windows.Forms.Button();
            this.fullCheckBox2 = new System.Windows.Forms.CheckBox();
            this.sameCheckBox2 = new System.Windows.Forms.CheckBox();
            this.searchTextComboBox2 = new neoXPartner.PartnerComboBox();
            this.replaceTextComboBox = new neoXPartner.PartnerComboBox();
            this.replaceAllButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.replaceRangeComboBox = new neoXPartner.PartnerComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.upCheckBox2 = new System.Windows.Forms.CheckBox();
            this.forwardCheckBox2 = new System.Windows.Forms.CheckBox();
            this.searchNextButton2 = new System.Windows.Forms.Button();
            this.replaceButton = new System.Windows.Forms.Button();
            this.fullCheckBox1 = new System.Windows.Forms.CheckBox();
            this.sameCheckBox1 = new System.Windows.Forms.CheckBox();
            this.upCheckBox1 = new System.Windows.Forms.CheckBox();
            this.forwardCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.findAndReplaceTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.checkPrintDataCheckBox = new CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.findAndReplaceTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchTextComboBox1
            // 
            resources.ApplyResources(this.searchTextComboBox1, "searchTextComboBox1");
            this.searchTextComboBox1.FormattingEnabled = true;
            this.searchTextComboBox1.Name = "searchTextComboBox1";
            // 
            // searchRangeComboBox
            // 
            resources.ApplyResources(this.searchRangeComboBox, "searchRangeComboBox");
            this.searchRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.searchRangeComboBox.FormattingEnabled = true;
            this.searchRangeComboBox.Items.AddRange(new object[] {
            resources.GetString("searchRangeComboBox.Items"),
            resources.GetString("searchRangeComboBox.Items1"),
            resources.GetString("searchRangeComboBox.Items2"),
            resources.GetString("searchRangeComboBox.Items3")});
            this.searchRangeComboBox.Name = "searchRangeComboBox";
            this.searchRangeComboBox.SelectedIndexChanged += new System.EventHandler(this.searchRangeComboBox_SelectedIndexChanged);
            // 
            // searchNextButton1
            // 
            resources.ApplyResources(this.searchNextButton1, "searchNextButton1");
            this.searchNextButton1.Name = "searchNextButton1";
            this.searchNextButton1.UseVisualStyleBackColor = true;
            this.searchNextButton1.Click += new System.EventHandler(this.searchNextButton1_Click);
            // 
            // fullCheckBox2
            // 
            resources.ApplyResources(this.fullCheckBox2, "fullCheckBox2");
            this.fullCheckBox2.Name = "fullCheckBox2";
            this.fullCheckBox2.UseVisualStyleBackColor = true;
            // 
            // sameCheckBox2
            // 
            resources.ApplyResources(this.sameCheckBox2, "sameCheckBox2");
            this.sameCheckBox2.Name = "sameCheckBox2";
            this.sameCheckBox2.UseVisualStyleBackColor = true;
            // 
            // searchTextComboBox2
            // 
            resources.ApplyResources(this.searchTextComboBox2, "searchTextComboBox2");
            this.searchTextComboBox2.FormattingEnabled = true;
            this.searchTextComboBox2.Name = "searchTextComboBox2";
            // 
            // replaceTextComboBox
            // 
            resources.ApplyResources(this.replaceTextComboBox, "replaceTextComboBox");
            this.replaceTextComboBox.FormattingEnabled = true;
            this.replaceTextComboBox.Name = "replaceTextComboBox";
            // 
            // replaceAllButton
            // 
            resources.ApplyResources(this.replaceAllButton, "replaceAllButton");
            this.replaceAllButton.Name = "replaceAllButton";
            this.replaceAllButton.UseVisualStyleBackColor = true;
            this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // replaceRangeComboBox
            // 
            resources.ApplyResources(this.replaceRangeComboBox, "replaceRangeComboBox");
            this.replaceRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.replaceRangeComboBox.FormattingEnabled = true;
            this.replaceRangeComboBox.Items.AddRange(new object[] {
            resources.GetString("replaceRangeComboBox.Items"),
            resources.GetString("replaceRangeComboBox.Items1"),
            resources.GetString("replaceRangeComboBox.Items2"),
            resources.GetString("replaceRangeComboBox.Items3")});
            this.replaceRangeComboBox.Name = "replaceRangeComboBox";
            this.replaceRangeComboBox.SelectedIndexChanged += new System.EventHandler(this.replaceRangeComboBox_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // upCheckBox2
            // 
            resources.ApplyResources(this.upCheckBox2, "upCheckBox2");
            this.upCheckBox2.Name = "upCheckBox2";
            this.upCheckBox2.UseVisualStyleBackColor = true;
            // 
            // forwardCheckBox2
            // 
            resources.ApplyResources(this.forwardCheckBox2, "forwardCheckBox2");
            this.forwardCheckBox2.Name = "forwardCheckBox2";
            this.forwardCheckBox2.UseVisualStyleBackColor = true;
            // 
            // searchNextButton2
            // 
            resources.ApplyResources(this.searchNextButton2, "searchNextButton2");
            this.searchNextButton2.Name = "searchNextButton2";
            this.searchNextButton2.UseVisualStyleBackColor = true;
            this.searchNextButton2.Click += new System.EventHandler(this.searchNextButton2_Click);
            // 
            // replaceButton
            // 
            resources.ApplyResources(this.replaceButton, "replaceButton");
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.UseVisualStyleBackColor = true;
            this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
            // 
            // fullCheckBox1
            // 
            resources.ApplyResources(this.fullCheckBox1, "fullCheckBox1");
            this.fullCheckBox1.Name = "fullCheckBox1";
            this.fullCheckBox1.UseVisualStyleBackColor = true;
            // 
            // sameCheckBox1
            // 
            resources.ApplyResources(this.sameCheckBox1, "sameCheckBox1");
            this.sameCheckBox1.Name = "sameCheckBox1";
            this.sameCheckBox1.UseVisualStyleBackColor = true;
            // 
            // upCheckBox1
            // 
            resources.ApplyResources(this.upCheckBox1, "upCheckBox1");
            this.upCheckBox1.Name = "upCheckBox1";
            this.upCheckBox1.UseVisualStyleBackColor = true;
            // 
            // forwardCheckBox
            // 
            resources.ApplyResources(this.forwardCheckBox, "forwardCheckBox");
            this.forwardCheckBox.Name = "forwardCheckBox";
            this.forwardCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // findAndReplaceTabControl
            // 
            resources.ApplyResources(this.findAndReplaceTabControl, "findAndReplaceTabControl");
            this.findAndReplaceTabControl.Controls.Add(this.tabPage1);
            this.findAndReplaceTabControl.Controls.Add(this.tabPage2);
            this.findAndReplaceTabControl.Name = "findAndReplaceTabControl";
            this.findAndReplaceTabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.checkPrintDataCheckBox);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.searchNextButton1);
            this.tabPage1.Controls.Add(this.fullCheckBox1);
            this.tabPage1.Controls.Add(this.searchRangeComboBox);
            this.tabPage1.Controls.Add(this.sameCheckBox1);
            this.tabPage1.Controls.Add(this.searchTextComboBox1);
            this.tabPage1.Controls.Add(this.upCheckBox1);
            this.tabPage1.Controls.Add(this.forwardCheckBox);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // checkPrintDataCheckBox
            // 
            resources.ApplyResources(this.checkPrintDataCheckBox, "checkPrintDataCheckBox");
            this.checkPrintDataCheckBox.Name = "checkPrintDataCheckBox";
            this.checkPrintDataCheckBox.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.fullCheckBox2);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.sameCheckBox2);
            this.tabPage2.Controls.Add(this.replaceButton);
            this.tabPage2.Controls.Add(this.searchTextComboBox2);
            this.tabPage2.Controls.Add(this.searchNextButton2);
            this.tabPage2.Controls.Add(this.replaceTextComboBox);
            this.tabPage2.Controls.Add(this.forwardCheckBox2);
            this.tabPage2.Controls.Add(this.replaceAllButton);
            this.tabPage2.Controls.Add(this.upCheckBox2);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.replaceRangeComboBox);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // FindAndReplaceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.findAndReplaceTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FindAndReplaceForm";
            this.Activated += new System.EventHandler(this.FindAndReplaceForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FindAndReplaceForm_FormClosing);
            this.Load += new System.EventHandler(this.FindAndReplaceForm_Load);
            this.Shown += new System.EventHandler(this.FindAndReplaceForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.FindAndReplaceForm_VisibleChanged);
            this.Enter += new System.EventHandler(this.FindAndReplaceForm_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindAndReplaceForm_KeyDown);
            this.findAndReplaceTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }
        
        #endregion
        #endregion

    }
}
