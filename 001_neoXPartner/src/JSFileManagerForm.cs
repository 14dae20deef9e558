/*
 * Edits the JS function entries held in jsMng in a modal dialog: a single-column grid lists their
 * captions, and the right side shows the selected entry's description, type, ID, type number and
 * script text. jsMng.jsFiles and the grid rows are kept index-aligned, so every add, import and
 * delete touches both at the same position, and GetCurJsFile maps the selected row back to its
 * entry. Selection changes run RefreshCurJS, which loads the entry into the editors while
 * isAutoSet is set; the caption, script and ID handlers then write edits straight back into that
 * entry. The voices map is consulted to block deleting a referenced entry and is rewritten when an
 * Item entry's ID changes. OK closes with DialogResult.OK only after CheckJs accepts every entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class JSFileManagerForm : Form, IUIAppColorSet
    {
        #region variable
        /// <summary>
        /// Entries being edited; jsFiles[i] is always read through grid row i, so the list and the
        /// grid rows must stay in the same order and count.
        /// </summary>
        public JSManager jsMng = new JSManager();
        /// <summary>
        /// Nested by two int keys and a string key; each tuple's four shorts are compared against
        /// JS IDs, both to find references in IsUsed and to rename them in
        /// IdNumericUpDown_TextChanged.
        /// </summary>
        public Dictionary<int, Dictionary<int, Dictionary<string, Tuple<short, short, short, short>>>> voices = new Dictionary<int, Dictionary<int, Dictionary<string, Tuple<short, short, short, short>>>>();
        /// <summary>
        /// True only while RefreshCurJS writes the controls; the type and ID handlers return early
        /// on it so loading an entry does not reassign its ID or rewrite voices.
        /// </summary>
        private bool isAutoSet = false;
        /// <summary>
        /// Applied to each row as it is created, matching the grid's 40-pixel row template.
        /// </summary>
        private const int jsListRowHeight = 40;
        #endregion
        #region ctor
        /// <summary>
        /// The ID control's TextChanged is subscribed here rather than in the designer; the handler
        /// reads the control's Text, so it reacts to the text as it changes.
        /// </summary>
        public JSFileManagerForm()
        {
            InitializeComponent();
            idNumericUpDown.TextChanged += new EventHandler(IdNumericUpDown_TextChanged);
        }
        #endregion
        #region event
        private void JSFileManagerForm_Load(object sender, EventArgs e)
        {
            // The designer gives panel1 a fixed 950x690 size; docking it here makes it fill the
            // client area.
            this.panel1.Dock = DockStyle.Fill;

            openFileButton.BackgroundImage = UIImageRes.ui_open_file;
            openFileButton.enableBackImage = UIImageRes.ui_open_file;
            openFileButton.disableBackImage = UIImageRes.ui_open_file_dis;

            addDirPartnerToolsButton.BackgroundImage = UIImageRes.ui_add_folder;
            addDirPartnerToolsButton.enableBackImage = UIImageRes.ui_add_folder;
            addDirPartnerToolsButton.disableBackImage = UIImageRes.ui_add_folder_dis;

            addbutton.BackgroundImage = UIImageRes.ui_add;
            addbutton.enableBackImage = UIImageRes.ui_add;
            addbutton.disableBackImage = UIImageRes.ui_add_dis;

            delbutton.BackgroundImage = UIImageRes.ui_del;
            delbutton.enableBackImage = UIImageRes.ui_del;
            delbutton.disableBackImage = UIImageRes.ui_del_dis;

            // Colours and fonts come from the shared application setting, the same path other
            // forms take through IUIAppColorSet.
            ResetUI(UIAPPSettingManager.Setting);

            // InitType must run before RefreshJSList: selecting row 0 loads that entry, and
            // RefreshCurJS sets typeComboBox.SelectedIndex from its type, which needs the items in
            // place.
            InitType();
            RefreshJSList();
            // Called again so that with an empty list, where no selection event fires, the editors
            // are still cleared and disabled.
            RefreshCurJS();
            RefreshButton();
        }
        /// <summary>
        /// Replaces the designer's single placeholder item with the text of each jsTypeText entry
        /// in enumeration order; elsewhere the item at index i is taken to be JSTypeEnum value i,
        /// so that order must follow the enum values.
        /// </summary>
        private void InitType()
        {
            typeComboBox.Items.Clear();
            foreach (var kvp in neoXConst.JSConst.jsTypeText)
            {
                typeComboBox.Items.Add(kvp.Value);
            }
        }
        /// <summary>
        /// Entries are capped at 10000, the same cap the two import loops check, so reaching it
        /// disables every add and import button; delete is enabled only while a row is selected.
        /// </summary>
        private void RefreshButton()
        {
            addbutton.Enabled = jsMng.jsFiles.Count < 10000;
            openFileButton.Enabled = addbutton.Enabled;
            this.addDirPartnerToolsButton.Enabled = addbutton.Enabled;
            delbutton.Enabled = jsdataGridView.SelectedRows.Count > 0;
        }

        /// <summary>
        /// Returns the entry behind the first selected row, or null with no selection; this relies
        /// on the grid and jsFiles being index-aligned.
        /// </summary>
        public JSFile GetCurJsFile()
        {
            if (jsdataGridView.SelectedRows.Count <= 0)
            {
                return null;
            }
            int index = jsdataGridView.SelectedRows[0].Index;
            if (index < 0) return null;
            return jsMng.jsFiles[index];
        }
        /// <summary>
        /// Loads the selected entry into the editors, or clears and disables them when nothing is
        /// selected; isAutoSet is raised first so the handlers fired by these writes can tell them
        /// from user input.
        /// </summary>
        private void RefreshCurJS()
        {
            isAutoSet = true;
            var jsf = GetCurJsFile();
            try
            {
                if (jsf == null)
                {
                    captionTextBox.Enabled = false;
                    typeComboBox.Enabled = false;
                    jsTextBox.Enabled = false;

                    captionTextBox.Text = "";
                    typeComboBox.SelectedIndex = -1;
                    jsTextBox.Text = "";

                    // The ranges are widened before Value is set to 0 so that 0 is within them
                    // whatever range the previous entry left behind.
                    idNumericUpDown.Minimum = int.MinValue;
                    idNumericUpDown.Maximum = int.MaxValue;
                    idNumericUpDown.Enabled = false;
                    idNumericUpDown.Value = 0;

                    typeNoNumericUpDown.Minimum = short.MinValue;
                    typeNoNumericUpDown.Maximum = short.MaxValue;
                    typeNoNumericUpDown.Enabled = false;
                    typeNoNumericUpDown.Value = 0;
                }
                else
                {
                    var js = jsf.js;

                    captionTextBox.Enabled = true;
                    captionTextBox.Text = js.caption;

                    // Type, ID and type number are shown read-only here; only the description and
                    // the script text are editable for an existing entry.
                    typeComboBox.Enabled = false;//user cannot change type
                    typeComboBox.SelectedIndex = (byte)(jsf.jsType);//index=byte
                    idNumericUpDown.Enabled = false;
                    // Each type owns one ID range, the same ranges the imports use to pick a type
                    // from an ID; for example an Item entry is limited to 30001..32767.
                    switch (jsf.jsType)
                    {
                        case JSTypeEnum.Item:
                            idNumericUpDown.Minimum = (short)30001;
                            idNumericUpDown.Maximum = (short)32767;
                            break;
                        case JSTypeEnum.System:
                            idNumericUpDown.Minimum = (short)20001;
                            idNumericUpDown.Maximum = (short)21000;
                            break;
                        case JSTypeEnum.Message:
                            idNumericUpDown.Minimum = 1;
                            idNumericUpDown.Maximum = (short)10000;
                            break;
                        case JSTypeEnum.DataSource:
                            idNumericUpDown.Minimum = 21001;
                            idNumericUpDown.Maximum = 23000;
                            break;
                        case JSTypeEnum.Check:
                            idNumericUpDown.Minimum = 23001;
                            idNumericUpDown.Maximum = 26000;
                            break;
                    }
                    // The range is stretched to include the entry's current ID so the Value
                    // assignment stays within bounds; for an Item entry with ID 100, Minimum drops
                    // from 30001 to 100.
                    if (js.id < idNumericUpDown.Minimum) idNumericUpDown.Minimum = js.id;
                    if (js.id > idNumericUpDown.Maximum) idNumericUpDown.Maximum = js.id;
                    idNumericUpDown.Value = js.id;
                    typeNoNumericUpDown.Enabled = false;
                    typeNoNumericUpDown.Value = (int)js.typeNo;
                    jsTextBox.Enabled = true;
                    // Setting Text raises jsTextBox_TextChanged, which stores the text re-encoded
                    // as UTF-8 back into js.data.
                    jsTextBox.Text = System.Text.Encoding.UTF8.GetString(js.data);
                }
            }
            catch (Exception ex)
            {
            }
            // Reached after both branches and after any caught exception, so the flag does not
            // stay raised.
            isAutoSet = false;
        }
        /// <summary>
        /// Rebuilds the grid from jsFiles: RowCount is set to the entry count, then each row gets
        /// the fixed height and its entry's caption.
        /// </summary>
        private void RefreshJSList()
        {
            jsdataGridView.RowCount = jsMng.jsFiles.Count;
            for (int i = 0; i < jsdataGridView.RowCount; i++)
            {
                jsdataGridView.Rows[i].Height = jsListRowHeight;
                jsdataGridView.Rows[i].Cells[0].Value = jsMng.jsFiles[i].js.caption;
            }
            if (jsdataGridView.RowCount > 0)
            {
                // Selecting row 0 fires SelectionChanged and loads the first entry.
                jsdataGridView.Rows[0].Selected = true;
            }
            else
            {
                jsdataGridView.ClearSelection();
            }
        }
        private void okbutton_Click(object sender, EventArgs e)
        {
            DoOK();
        }
        /// <summary>
        /// Setting DialogResult closes the modal form, so a failed check leaves the dialog open on
        /// the offending entry.
        /// </summary>
        private void DoOK()
        {
            if (!CheckJs())
            {
                return;
            }
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Walks the entries in order and stops at the first failure, selecting its row (which
        /// loads it into the editors) and reporting why; the loop bound is the grid's row count,
        /// which equals the entry count while the two stay aligned.
        /// </summary>
        private bool CheckJs()
        {
            for (int i = 0; i < jsdataGridView.RowCount; i++)
            {
                JSFile jsf = jsMng.jsFiles[i];
                if (string.IsNullOrEmpty(jsf.js.caption))
                {
                    // Selecting the row fires SelectionChanged, which loads the failing entry into
                    // the editor.
                    jsdataGridView.Rows[i].Selected = true;
                    MessageBox.Show("Description is Empty.", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                var et = DataCenter.GetET();
                // The caption length as measured by et must not exceed 32, the limit the message
                // states in bytes; the imports cut captions with et.SubString to the same 32.
                if (et.GetLength(jsf.js.caption) > 32)
                {
                    jsdataGridView.Rows[i].Selected = true;
                    MessageBox.Show(string.Format("Description length max is {0}Bytes.", 32),
                        PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                // Each entry is compared only with earlier ones, so each pair is checked once and
                // a duplicate is reported at its later row. With entries A (ID 30001) and B (ID
                // 30001), i=1 and j=0 match on ID and row 1 is selected. Captions compare with ==,
                // so case matters.
                for (int j = 0; j < i; j++)
                {
                    if (jsMng.jsFiles[j].js.caption == jsf.js.caption)
                    {
                        jsdataGridView.Rows[i].Selected = true;
                        MessageBox.Show("Description is already used.", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                    if (jsMng.jsFiles[j].js.id == jsf.js.id)
                    {
                        jsdataGridView.Rows[i].Selected = true;
                        MessageBox.Show("ID is already used.", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return false;
                    }
                }
                // data holds the UTF-8 bytes of the script text, so an empty text box gives length
                // 0 here.
                if (jsf.js.data.Length == 0)
                {
                    jsdataGridView.Rows[i].Selected = true;
                    MessageBox.Show("JS Func is Empty.", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
            }
            return true;
        }
        private void cancelbutton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// Pushes the setting's colours, button appearance, grid style and fonts onto this form's
        /// controls.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;

            setting.SetToolsButtonAppearance(addbutton);
            setting.SetToolsButtonAppearance(delbutton);
            setting.SetToolsButtonAppearance(openFileButton);
            setting.SetToolsButtonAppearance(this.addDirPartnerToolsButton);

            setting.SetButtonAppearance(okbutton);
            setting.SetButtonAppearance(cancelbutton);

            setting.SetDataGridView(jsdataGridView);
            setting.SetFont(this);
        }
        /// <summary>
        /// Appends the chosen .js files to the existing entries without clearing them; duplicates
        /// are not rejected here and are left for CheckJs.
        /// </summary>
        private void openFileButton_Click(object sender, EventArgs e)
        {
            var et = DataCenter.GetET();

            OpenFileDialog opDlg = new OpenFileDialog();
            opDlg.Multiselect = true;
            opDlg.Filter = "JavaScript File(*.js)|*.js";
            if (opDlg.ShowDialog() == DialogResult.OK)
            {
                for (int i = 0; i < opDlg.FileNames.Length; i++)
                {
                    // Stops importing once the list holds 10000 entries, even if more files were
                    // chosen.
                    if (jsMng.jsFiles.Count >= 10000)
                    {
                        break;
                    }

                    try
                    {
                        string filepath = opDlg.FileNames[i];
                        string caption = Path.GetFileNameWithoutExtension(filepath);//caption includes id&typeno,like "100_0_aaaa"
                        // A null result means the name could not be parsed, and that file is
                        // skipped; otherwise Item1 is used as the caption, Item2 as the ID and
                        // Item3 as the type number.
                        var retVal = JSFile.ExtractData(caption);
                        if (retVal == null) continue;
                        caption = retVal.Item1;
                        caption = et.SubString(caption, 32);
                        JSFile jsf = new JSFile();
                        jsf.js.caption = caption;
                        jsf.js.id = retVal.Item2;
                        jsf.js.typeNo = (JSTypeNoEnum)retVal.Item3;
                        // The five ID ranges do not overlap, so at most one test matches; an ID of
                        // 30005 matches only the Item test, and an ID outside every range, such as
                        // 15000, keeps the type a new JSFile starts with.
                        if (jsf.js.id >= 20001 && jsf.js.id <= 21000)
                        {
                            jsf.jsType = JSTypeEnum.System;
                        }
                        if (jsf.js.id >= 1 && jsf.js.id <= 10000)
                        {
                            jsf.jsType = JSTypeEnum.Message;
                        }
                        if (jsf.js.id >= 30001 && jsf.js.id <= 32767)
                        {
                            jsf.jsType = JSTypeEnum.Item;
                        }
                        if (jsf.js.id >= 21001 && jsf.js.id <= 23000)
                        {
                            jsf.jsType = JSTypeEnum.DataSource;
                        }
                        if (jsf.js.id >= 23001 && jsf.js.id <= 26000)
                        {
                            jsf.jsType = JSTypeEnum.Check;
                        }
                        // The file is read before the entry is added, so a read failure leaves no
                        // half-built entry in the list.
                        jsf.js.data = File.ReadAllBytes(filepath);
                        jsMng.jsFiles.Add(jsf);

                        // The grid row is appended right after the list entry so both gain the
                        // same index.
                        jsdataGridView.Rows.Add(new DataGridViewRow());
                        jsdataGridView.Rows[jsdataGridView.RowCount - 1].Height = jsListRowHeight;
                        jsdataGridView.Rows[jsdataGridView.RowCount - 1].Cells[0].Value = jsf.js.caption;
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // Selecting the last row fires SelectionChanged, which shows the most recently
                // imported entry.
                if (jsdataGridView.RowCount > 0)
                {
                    // Selecting the last row fires SelectionChanged, which loads it into the
                    // editors.
                    jsdataGridView.Rows[jsdataGridView.RowCount - 1].Selected = true;
                }
                // Refreshed after the loop so reaching the 10000 cap disables the import buttons.
                RefreshButton();

            }
        }
        /// <summary>
        /// Creates an Item entry with a default description and an ID chosen by jsMng.GetId,
        /// appends it to both the list and the grid, and selects it so it is loaded for editing.
        /// </summary>
        private void addbutton_Click(object sender, EventArgs e)
        {
            var jsf = new JSFile();
            jsf.js.caption = jsMng.GetDefaultDescription();
            jsf.jsType = JSTypeEnum.Item;
            jsf.js.id = jsMng.GetId(JSTypeEnum.Item, null);
            jsMng.jsFiles.Add(jsf);
            jsdataGridView.Rows.Add(new DataGridViewRow());
            jsdataGridView.Rows[jsdataGridView.RowCount - 1].Height = jsListRowHeight;
            jsdataGridView.Rows[jsdataGridView.RowCount - 1].Cells[0].Value = jsf.js.caption;
            jsdataGridView.Rows[jsdataGridView.RowCount - 1].Selected = true;
            RefreshButton();
        }
        /// <summary>
        /// Scans every tuple in voices and returns true if any of its four values equals the
        /// entry's ID; an empty voices map always gives false.
        /// </summary>
        private bool IsUsed(JSFile jsf)
        {
            foreach (var kvpType in this.voices)
            {
                foreach (var kvpGroup in kvpType.Value)
                {
                    foreach (var kvpKey in kvpGroup.Value)
                    {
                        if (kvpKey.Value.Item1 == jsf.js.id
                            || kvpKey.Value.Item2 == jsf.js.id
                            || kvpKey.Value.Item3 == jsf.js.id
                            || kvpKey.Value.Item4 == jsf.js.id)
                        { return true; }
                    }
                }
            }
            return false;
        }
        private void delbutton_Click(object sender, EventArgs e)
        {
            // The index is checked against both the grid and the list before jsFiles is read.
            if (jsdataGridView.SelectedRows.Count <= 0) return;
            int index = jsdataGridView.SelectedRows[0].Index;
            if (index < 0 || index >= jsMng.jsFiles.Count) return;
            var curjs = jsMng.jsFiles[index];
            var data = DataCenter.GetData();
            var ndata = data.GetCurrentPartnerData();
            // A referenced entry is refused, leaving the list, grid and selection untouched.
            if (IsUsed(curjs))
            {
                MessageBox.Show(this, "The JS Func is used, can not delete it.", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            else
            {
                // A neighbouring row is selected before removal: the next row, or the previous one
                // when the last row goes, or none when it is the only row. With three rows,
                // deleting row 2 selects row 1; deleting row 0 selects row 1, which becomes row 0
                // once removed.
                if (jsdataGridView.RowCount == 1)
                {
                    jsdataGridView.ClearSelection();
                }
                else
                {
                    if (index == jsdataGridView.RowCount - 1)
                    {
                        jsdataGridView.Rows[jsdataGridView.RowCount - 2].Selected = true;
                    }
                    else
                    {
                        jsdataGridView.Rows[index + 1].Selected = true;
                    }
                }
                // The list and the grid row are removed at the same index to keep them aligned, the
                // grid row first: Mono raises SelectionChanged while it goes, and the selected row's
                // entry must still be in the list. RefreshCurJS then reloads from the selection that remains.
                jsdataGridView.Rows.RemoveAt(index);
                jsMng.jsFiles.RemoveAt(index);
                RefreshButton();
                RefreshCurJS();
            }
        }        
        private void jsdataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Mono keeps the other rows selected when the code selects one.
            for (int i = jsdataGridView.SelectedRows.Count - 1; i > 0; i--) jsdataGridView.SelectedRows[i].Selected = false;
            // With a single row left selected, the editors are reloaded before the buttons are
            // re-evaluated.
            RefreshCurJS();
            RefreshButton();
        }
        /// <summary>
        /// Writes the description into the entry and mirrors it into the selected grid cell so the
        /// list follows typing; it has no isAutoSet guard, so during RefreshCurJS it writes the
        /// loaded caption back unchanged.
        /// </summary>
        private void captionTextBox_TextChanged(object sender, EventArgs e)
        {
            var jsf = GetCurJsFile();
            if (jsf == null) return;
            jsf.js.caption = captionTextBox.Text;
            jsdataGridView.SelectedRows[0].Cells[0].Value = jsf.js.caption;
        }
        /// <summary>
        /// Changing the type moves the ID control to that type's range and takes a fresh ID from
        /// jsMng.GetId, so the entry's ID always falls in its type's range after this handler runs.
        /// </summary>
        private void typeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (typeComboBox.SelectedIndex < 0) return;
            var jsf = GetCurJsFile();
            if (jsf == null) return;
            // The index is the enum value, following the order InitType built the items in.
            jsf.jsType = (JSTypeEnum)(byte)typeComboBox.SelectedIndex;//index=byte
            switch (jsf.jsType)
            {
                case JSTypeEnum.Item:
                    idNumericUpDown.Minimum = (short)30001;
                    idNumericUpDown.Maximum = (short)32767;
                    break;
                case JSTypeEnum.System:
                    idNumericUpDown.Minimum = (short)20001;
                    idNumericUpDown.Maximum = (short)21000;
                    break;
                case JSTypeEnum.Message:
                    idNumericUpDown.Minimum = 1;
                    idNumericUpDown.Maximum = (short)10000;
                    break;
                case JSTypeEnum.DataSource:
                    idNumericUpDown.Minimum = 21001;
                    idNumericUpDown.Maximum = 23000;
                    break;
                case JSTypeEnum.Check:
                    idNumericUpDown.Minimum = 23001;
                    idNumericUpDown.Maximum = 26000;
                    break;
            }
            jsf.js.id = jsMng.GetId(jsf.jsType, null);
            idNumericUpDown.Value = jsf.js.id;
        }
        /// <summary>
        /// Each edit replaces the entry's bytes with the UTF-8 encoding of the whole text, the form
        /// CheckJs tests for emptiness.
        /// </summary>
        private void jsTextBox_TextChanged(object sender, EventArgs e)
        {
            var jsf = GetCurJsFile();
            if (jsf == null) return;
            var txt = jsTextBox.Text;
            jsf.js.data = System.Text.Encoding.UTF8.GetBytes(txt);
        }
        /// <summary>
        /// Copies the typed ID into the entry and, for Item entries, renames references to it in
        /// voices.
        /// </summary>
        private void IdNumericUpDown_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            var jsf = GetCurJsFile();
            if (jsf == null) return;
            try
            {
                var oldID = jsf.js.id;
                // Text that is not a valid Int16, such as an empty box or 40000, throws here
                // before the assignment, so the entry keeps its old ID and voices is not touched.
                jsf.js.id = Convert.ToInt16(idNumericUpDown.Text);
                if (jsf.jsType == JSTypeEnum.Item)
                {
                    // Matches are collected first and the tuples replaced afterwards, so the
                    // dictionaries are not modified while they are being enumerated.
                    List<Tuple<int, int, string>> changelist = new List<Tuple<int, int, string>>();
                    foreach (var kvpType in this.voices)
                    {
                        foreach (var kvpGroup in kvpType.Value)
                        {
                            foreach (var kvpKey in kvpGroup.Value)
                            {
                                if (kvpKey.Value.Item1 == oldID
                                    || kvpKey.Value.Item2 == oldID
                                    || kvpKey.Value.Item3 == oldID
                                    || kvpKey.Value.Item4 == oldID)
                                {
                                    changelist.Add(new Tuple<int, int, string>(kvpType.Key, kvpGroup.Key, kvpKey.Key));
                                }
                            }
                        }
                    }
                    // Tuples are immutable, so a new one is built with every slot that held the
                    // old ID replaced; going from 30001 to 30002 turns (30001, 0, 30001, 5) into
                    // (30002, 0, 30002, 5).
                    foreach (Tuple<int, int, string> x in changelist)
                    {
                        var item1 = this.voices[x.Item1][x.Item2][x.Item3].Item1 == oldID ? (short)jsf.js.id : this.voices[x.Item1][x.Item2][x.Item3].Item1;
                        var item2 = this.voices[x.Item1][x.Item2][x.Item3].Item2 == oldID ? (short)jsf.js.id : this.voices[x.Item1][x.Item2][x.Item3].Item2;
                        var item3 = this.voices[x.Item1][x.Item2][x.Item3].Item3 == oldID ? (short)jsf.js.id : this.voices[x.Item1][x.Item2][x.Item3].Item3;
                        var item4 = this.voices[x.Item1][x.Item2][x.Item3].Item4 == oldID ? (short)jsf.js.id : this.voices[x.Item1][x.Item2][x.Item3].Item4;
                        this.voices[x.Item1][x.Item2][x.Item3] = new Tuple<short, short, short, short>(item1, item2, item3, item4);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        #endregion

        /// <summary>
        /// Replaces the whole list with the .js files directly in the chosen folder, subfolders not
        /// included, parsing each name the same way the file import does.
        /// </summary>
        private void addDirPartnerToolsButton_Click(object sender, EventArgs e)
        {
            var et = DataCenter.GetET();

            var fbDlg = new FolderBrowserDialog();
            if (fbDlg.ShowDialog() == DialogResult.OK)
            {
                DirectoryInfo dirInfo = new DirectoryInfo(fbDlg.SelectedPath);
                // Returns before anything is cleared, so a folder that no longer exists leaves the
                // current entries intact.
                if (!dirInfo.Exists) return;
                // The list and the grid are emptied together to keep their indices aligned for the
                // rows added below.
                this.jsMng.jsFiles.Clear();
                this.jsdataGridView.RowCount = 0;
                var files = dirInfo.GetFiles();
                for (int i = 0; i < files.Length; i++)
                {
                    if (this.jsMng.jsFiles.Count >= 10000)
                    {
                        break;
                    }

                    var file = files[i];
                    // The extension comparison is case-sensitive, so a file ending in .JS is
                    // skipped.
                    if (file.Extension != ".js") continue;
                    try
                    {
                        string filepath = file.FullName;
                        string caption = Path.GetFileNameWithoutExtension(filepath);//caption includes id&typeno,like "100_0_aaaa"
                        var retVal = JSFile.ExtractData(caption);
                        if (retVal == null) continue;
                        caption = retVal.Item1;
                        caption = et.SubString(caption, 32);
                        JSFile jsf = new JSFile();
                        jsf.js.caption = caption;
                        jsf.js.id = retVal.Item2;
                        jsf.js.typeNo = (JSTypeNoEnum)retVal.Item3;
                        if (jsf.js.id >= 20001 && jsf.js.id <= 21000)
                        {
                            jsf.jsType = JSTypeEnum.System;
                        }
                        if (jsf.js.id >= 1 && jsf.js.id <= 10000)
                        {
                            jsf.jsType = JSTypeEnum.Message;
                        }
                        if (jsf.js.id >= 30001 && jsf.js.id <= 32767)
                        {
                            jsf.jsType = JSTypeEnum.Item;
                        }
                        if (jsf.js.id >= 21001 && jsf.js.id <= 23000)
                        {
                            jsf.jsType = JSTypeEnum.DataSource;
                        }
                        if (jsf.js.id >= 23001 && jsf.js.id <= 26000)
                        {
                            jsf.jsType = JSTypeEnum.Check;
                        }
                        jsf.js.data = File.ReadAllBytes(filepath);
                        this.jsMng.jsFiles.Add(jsf);

                        this.jsdataGridView.Rows.Add(new DataGridViewRow());
                        this.jsdataGridView.Rows[this.jsdataGridView.RowCount - 1].Height = jsListRowHeight;
                        this.jsdataGridView.Rows[this.jsdataGridView.RowCount - 1].Cells[0].Value = jsf.js.caption;
                    }
                    catch (Exception ex)
                    {
                    }
                }
                // Selecting the last row loads it; when no file was imported the grid stays empty.
                if (this.jsdataGridView.RowCount > 0)
                {
                    this.jsdataGridView.Rows[this.jsdataGridView.RowCount - 1].Selected = true;
                }
                RefreshButton();
            }
        }
    }
}
