/*
 * Modeless search box in which the previous and next buttons, Enter and Shift+Enter all go through
 * DoSearch. DoSearch remembers the text and raises SearchText with the direction, and the
 * listeners carry out the search. Escape or the close button closes the form. The static left and
 * top record where the user last moved a search window and are shared by every instance. While
 * isAutoMove is true, moving the form does not overwrite them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// プリンタ設定画面の検索ウィンドウ（モードレス）。検索ボタンで SearchText を発生させる。
    /// </summary>
    public class SearchOptionForm : Form, IUIAppColorSet
    {
        public enum SearchTypeEnum
        {
            next,
            previou,
        }

        public class SearchEventArg : EventArgs
        {
            public string text = "";
            public SearchTypeEnum searchType = SearchTypeEnum.next;
        }

        /// <summary>最後に表示した位置。-999 は未保存。</summary>
        public static int left = -999;
        public static int top = -999;
        /// <summary>true の間は移動しても位置を保存しない。</summary>
        public bool isAutoMove = false;

        public event EventHandler<SearchEventArg> SearchText;

        /// <summary>
        /// Because this is static, each new instance's text box starts with the last searched text,
        /// which InitializeComponent assigns.
        /// </summary>
        private static string lastText = "";
        private TextBox searchTextBox;
        private Button nextButton;
        private Button prevButton;
        private Button closeButton;

        public SearchOptionForm()
        {
            InitializeComponent();
        }

        private void DoSearch(SearchTypeEnum type)
        {
            lastText = searchTextBox.Text;
            SearchText?.Invoke(this, new SearchEventArg { text = searchTextBox.Text, searchType = type });
        }

        private void SearchOptionForm_Move(object sender, EventArgs e)
        {
            if (isAutoMove) return;
            left = Left;
            top = Top;
        }

        private void SearchOptionForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape) Close();
            if (e.KeyCode == Keys.Enter)
            {
                DoSearch(e.Shift ? SearchTypeEnum.previou : SearchTypeEnum.next);
                // Suppressing the key press stops Enter from also being handled by the text box.
                e.SuppressKeyPress = true;
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(searchTextBox);
            setting.SetButtonAppearance(nextButton);
            setting.SetButtonAppearance(prevButton);
            setting.SetButtonAppearance(closeButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            searchTextBox = new TextBox { Location = new Point(12, 12), Size = new Size(260, 23), Text = lastText };
            prevButton = new Button { Location = new Point(12, 44), Size = new Size(85, 25), Text = "前を検索" };
            nextButton = new Button { Location = new Point(100, 44), Size = new Size(85, 25), Text = "次を検索" };
            closeButton = new Button { Location = new Point(188, 44), Size = new Size(85, 25), Text = "閉じる" };
            prevButton.Click += (s, e) => DoSearch(SearchTypeEnum.previou);
            nextButton.Click += (s, e) => DoSearch(SearchTypeEnum.next);
            closeButton.Click += (s, e) => Close();
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(286, 80);
            Controls.AddRange(new Control[] { searchTextBox, prevButton, nextButton, closeButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            KeyPreview = true;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "SearchOptionForm";
            Text = "検索";
            Move += SearchOptionForm_Move;
            KeyDown += SearchOptionForm_KeyDown;
            Load += (s, e) => ResetUI(UIAPPSettingManager.Setting);
        }
    }
}
