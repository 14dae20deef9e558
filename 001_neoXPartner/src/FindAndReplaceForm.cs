/*
 * Runs a find-and-replace dialog that does no searching itself and hands each request to an
 * IFindAndReplaceForm owner. Two shared instances exist, one from GetAllPresetFindForm and one
 * from GetTableFindForm; each is built on first request or after disposal and is rebound to the
 * caller's owner on every request. Each button first calls owner.PresetEndEdit, then reads the
 * search text and options from the controls, maps the range combo index to a SearchAndReplaceMode,
 * calls the owner and records the texts in the combo histories. A user close only hides the form,
 * so the same instance and its histories are reused.
 */
namespace neoXPartner
{
    using System;
    using System.Windows.Forms;
    using Infragistics.Win.UltraWinTree;

    public partial class FindAndReplaceForm : CommonDialog, IUIAppColorSet

    {
        /// <summary>
        /// Shared instance returned by GetAllPresetFindForm; kept separate from frm_table so the
        /// two callers keep their own histories and options.
        /// </summary>
        private static FindAndReplaceForm frm = null;

        private static FindAndReplaceForm frm_table = null;

        /// <summary>
        /// Starts at -1; while LockCurrentCell is true, writes to CurCellRowIndex are silently
        /// ignored and this keeps its last value.
        /// </summary>
        int curCellRowIndex = -1;
        public int CurCellRowIndex { get => curCellRowIndex;


            set
            {
                if (lockCurrentCell)
                    return;
                curCellRowIndex = value;

            }
        }


        /// <summary>
        /// Like curCellRowIndex, frozen while lockCurrentCell is true.
        /// </summary>
        string curCellColumnName = "";

        public string CurCellColumnName { get => curCellColumnName; set {
                if (lockCurrentCell)
                    return;

                curCellColumnName = value; } }

        bool lockCurrentCell = false;
        public bool LockCurrentCell { get => lockCurrentCell; set => lockCurrentCell = value; }

        bool searched = false;

        public bool Searched { get => searched; set => searched = value; }

        /// <summary>
        /// Creates the instance only when none exists or the previous one was disposed, but always
        /// overwrites owner, so the last caller receives the searches even when the form is reused.
        /// </summary>
        public static FindAndReplaceForm GetAllPresetFindForm(IFindAndReplaceForm owner)
        {
            if (frm == null || frm.IsDisposed)
            {
                frm = new FindAndReplaceForm(owner);
            }
            frm.owner = owner;
            return frm;
        }

        public static FindAndReplaceForm GetTableFindForm(IFindAndReplaceForm owner)
        {
            if (frm_table == null || frm_table.IsDisposed)
            {
                frm_table = new FindAndReplaceForm(owner);
            }
            frm_table.owner = owner;
            return frm_table;
        }

        bool isShow = false;

        public bool IsShow { get => isShow; set => isShow = value; }
        IFindAndReplaceForm owner = null;
        /// <summary>
        /// Private so instances come only from the two static getters; applies the current UI
        /// setting and registers the form with UIAPPSettingManager.
        /// </summary>
        private FindAndReplaceForm(IFindAndReplaceForm owner)
        {
            InitializeComponent();
            this.owner = owner;
            ResetUI(UIAPPSettingManager.Setting);
            UIAPPSettingManager.AddControl(this);
        }

        private void FindAndReplaceForm_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                Hide();
            }
        }

        /// <summary>
        /// Index 0 on both range combos means Layout mode is the default when the form first loads.
        /// </summary>
        private void FindAndReplaceForm_Load(object sender, EventArgs e)
        {
            searchRangeComboBox.SelectedIndex = 0;
            replaceRangeComboBox.SelectedIndex = 0;
        }

        private void searchNextButton1_Click(object sender, EventArgs e)
        {
            SearchNext();
        }

        /// <summary>
        /// Serves both tabs: tab 0 is the search tab and any other index is the replace tab, each
        /// with its own text, range and option controls.
        /// </summary>
        void SearchNext()
        {
            // Ends any edit in progress in the owner before searching.
            owner.PresetEndEdit();
            SearchAndReplaceMode mode = SearchAndReplaceMode.Layout;
            string find = "";
            bool isSearched = false;
            if (findAndReplaceTabControl.SelectedIndex == 0)
            {
                find = searchTextComboBox1.Text;
                // An empty search text returns before anything is searched or added to history.
                if (find == "")
                {
                    return;
                }
                // Indexes 0, 1 and 2 give Layout, Column and Row; any other index, such as -1 with
                // no selection, keeps the Layout default.
                switch (searchRangeComboBox.SelectedIndex)
                {
                    case 0:
                        mode = SearchAndReplaceMode.Layout;
                        break;
                    case 1:
                        mode = SearchAndReplaceMode.Column;
                        break;
                    case 2:
                        mode = SearchAndReplaceMode.Row;
                        break;
                }
                int r = 0, c = 0;
                // Only the search tab passes checkPrintDataCheckBox; the replace-tab call passes
                // false for that argument.
                isSearched = owner.SearchFromPreset(find, mode, out r, out c, fullCheckBox1.Checked, upCheckBox1.Checked, sameCheckBox1.Checked, forwardCheckBox.Checked, checkPrintDataCheckBox.Checked);
            }
            else
            {
                find = searchTextComboBox2.Text;
                if (find == "")
                {
                    return;
                }
                switch (replaceRangeComboBox.SelectedIndex)
                {
                    case 0:
                        mode = SearchAndReplaceMode.Layout;
                        break;
                    case 1:
                        mode = SearchAndReplaceMode.Column;
                        break;
                    case 2:
                        mode = SearchAndReplaceMode.Row;
                        break;
                }
                int r = 0, c = 0;
                isSearched = owner.SearchFromPreset(find, mode, out c, out r, fullCheckBox2.Checked, upCheckBox2.Checked, sameCheckBox2.Checked, forwardCheckBox2.Checked,false);
            }
            // Both search combos get the text, so the two tabs share one search history.
            SetHistoryList(find, searchTextComboBox1);
            SetHistoryList(find, searchTextComboBox2);
        }

        private void replaceAllButton_Click(object sender, EventArgs e)
        {
            owner.PresetEndEdit();
            // The replace text enters its history before the empty-find check, so it is recorded
            // even when nothing is replaced.
            string replace = replaceTextComboBox.Text;
            if(replace != "")
            {
                SetHistoryList(replace, replaceTextComboBox);
            }
           
            int count = 0;
            SearchAndReplaceMode mode = SearchAndReplaceMode.Layout;
            string find = searchTextComboBox2.Text;
            if (find == "")
            {
                return;
            }
            switch (replaceRangeComboBox.SelectedIndex)
            {
                case 0:
                    mode = SearchAndReplaceMode.Layout;
                    break;
                case 1:
                    mode = SearchAndReplaceMode.Column;
                    break;
                case 2:
                    mode = SearchAndReplaceMode.Row;
                    break;
            }
            SetHistoryList(find, searchTextComboBox1);
            SetHistoryList(find, searchTextComboBox2);
            // The owner returns how many replacements it made; the replace text is passed even
            // when empty.
            count = owner.ReplaceAllDataFromPreset(find, mode, replaceTextComboBox.Text, fullCheckBox2.Checked, upCheckBox2.Checked, sameCheckBox2.Checked);
            // A positive count is formatted into ReplaceEndMsg, e.g. 3 gives the message with 3 in
            // place of its placeholder; zero shows NotSearchmsg instead.
            if (count > 0)
            {
                string msg = string.Format(MessageRes.ReplaceEndMsg, count);
                
                MessageBox.Show(this,msg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                MessageBox.Show(this, MessageRes.NotSearchmsg, PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
        }

        private void searchNextButton2_Click(object sender, EventArgs e)
        {
            SearchNext();
        }

        /// <summary>
        /// Follows the same order as replaceAllButton_Click, but asks the owner for a single
        /// replacement.
        /// </summary>
        private void replaceButton_Click(object sender, EventArgs e)
        {
            owner.PresetEndEdit();
            string replace = replaceTextComboBox.Text;
            if (replace != "")
            {
                SetHistoryList(replace, replaceTextComboBox);
            }
           
            SearchAndReplaceMode mode = SearchAndReplaceMode.Layout;
            string find = searchTextComboBox2.Text;
            if (find == "")
            {
                return;
            }
            switch (replaceRangeComboBox.SelectedIndex)
            {
                case 0:
                    mode = SearchAndReplaceMode.Layout;
                    break;
                case 1:
                    mode = SearchAndReplaceMode.Column;
                    break;
                case 2:
                    mode = SearchAndReplaceMode.Row;
                    break;
            }
            SetHistoryList(find, searchTextComboBox1);
            SetHistoryList(find, searchTextComboBox2);
            int line, idx;
            if (owner.ReplaceFromPreset(find, mode, replaceTextComboBox.Text, out line, out idx, fullCheckBox2.Checked, upCheckBox2.Checked, sameCheckBox2.Checked, forwardCheckBox2.Checked))
            {
                
            }
        }

        /// <summary>
        /// Moves txt to the top of the combo's list. Example: items [b, a, c] with txt a become [a,
        /// b, c]; text not yet present is simply inserted first.
        /// </summary>
        private void SetHistoryList(string txt,System.Windows.Forms.ComboBox combobox)
        {
            // Walks backwards so RemoveAt does not shift the indexes still to be checked; every
            // duplicate is removed, not just the first.
            for(int i=combobox.Items.Count-1;i>=0;i--)
            {
                if(combobox.Items[i].ToString() == txt)
                {
                    combobox.Items.RemoveAt(i);
                }
            }
            
            combobox.Items.Insert(0, txt);
            // Selecting index 0 also puts txt back into the combo's text.
            combobox.SelectedIndex = 0;
        }

        private void FindAndReplaceForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close is cancelled and turned into Hide, keeping the shared instance
            // alive; other close reasons let the form close normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                Hide();
                e.Cancel = true;
                // Owner here is the Form.Owner property, not the owner field.
                Owner.Focus();
                IsShow = false;
            }
        }

        /// <summary>
        /// Ends any pending owner edit when the search range changes.
        /// </summary>
        private void searchRangeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            owner.PresetEndEdit();
        }

        private void replaceRangeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            owner.PresetEndEdit();
        }

        private void FindAndReplaceForm_Enter(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Ends any pending owner edit whenever this form becomes active.
        /// </summary>
        private void FindAndReplaceForm_Activated(object sender, EventArgs e)
        {
            owner.PresetEndEdit();
        }

        private void FindAndReplaceForm_Shown(object sender, EventArgs e)
        {
            IsShow = true;
        }

        private void FindAndReplaceForm_VisibleChanged(object sender, EventArgs e)
        {
            // Runs on both show and hide; every control on the replace tab is enabled or disabled
            // together according to whether the password manager allows editing presets.
            if (DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditPreset())
            {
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

        /// <summary>
        /// Centers the form on the given parent rectangle. Example: left 100, width 800 and form
        /// width 400 give x = (800 - 400) / 2 + 100 = 300; a negative result is clamped to 0.
        /// </summary>
        internal void SetLocation(int parentLeft, int parentWdith, int parentTop, int parentHeight)
        {
            int x = (parentWdith - Width) / 2 + parentLeft;
            if (x < 0)
                x = 0;
            Left = x;
            int y = (parentHeight - Height) / 2 + parentTop;
            if (y < 0)
                y = 0;
            Top = y;
        }

        /// <summary>
        /// Applies the setting's colors, button look, tab control style and font; the constructor
        /// calls it once with the current setting.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetButtonAppearance(replaceButton);
            setting.SetButtonAppearance(searchNextButton1);
            setting.SetButtonAppearance(searchNextButton2);
            setting.SetButtonAppearance(replaceAllButton);
            setting.SetControls(findAndReplaceTabControl);
            setting.SetFont(this);
        }
    }
}
