/*
 * Builds the input item's property screen in code. Place positions a control, sets its width and
 * text only when they are given, and adds it to a parent. NewSubPanel gives each tab page a
 * scrolling panel, and InitializeComponent lays out the groups and tabs and wires their handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 入力項目のプロパティ画面の部品の作成と配置
    /// </summary>
    public partial class ItemInput
    {
        private static T Place<T>(Control parent, T c, int x, int y, int width, string text = null) where T : Control
        {
            c.Location = new Point(x, y);
            if (width > 0) c.Width = width;
            if (text != null) c.Text = text;
            // These controls size themselves to their text, so callers pass width 0.
            if (c is Label || c is CheckBox || c is RadioButton) c.AutoSize = true;
            ComboBox cb = c as ComboBox;
            // Every combo box placed here becomes selection-only, with no free typing.
            if (cb != null) cb.DropDownStyle = ComboBoxStyle.DropDownList;
            parent.Controls.Add(c);
            return c;
        }

        private static Panel NewSubPanel(TabPage page)
        {
            Panel p = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            page.Controls.Add(p);
            return p;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.AutoScroll = true;
            this.Size = new Size(516, 690);
            this.Name = "ItemInput";

            // データ長
            this.dataLenlabel = Place(this, new Label(), 8, 10, 0, "データ長");
            this.dataLengthNumericUpDown = Place(this, new PartnerNumericUpDown(), 110, 7, 90);
            this.fixDataLenCheckBox = Place(this, new CheckBox(), 210, 9, 0, "桁数固定");
            this.fixDataLenCheckBox.CheckedChanged += new EventHandler(this.fixDataLenCheckBox_CheckedChanged);
            this.fixDataLenCheckBox.VisibleChanged += new EventHandler(this.fixDataLenCheckBox_VisibleChanged);

            // データの取得方法
            this.datasourceGroupBox = Place(this, new GroupBox(), 8, 36, 500, "データの取得方法");
            this.datasourceGroupBox.Height = 78;
            this.inputRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 12, 22, 0, "入力");
            this.tableRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 132, 22, 0, "テーブル");
            this.fixRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 252, 22, 0, "固定");
            this.compositeRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 372, 22, 0, "合成");
            this.linkRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 12, 48, 0, "リンク");
            this.mathRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 132, 48, 0, "計算");
            this.formulaRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 252, 48, 0, "計算式");
            this.fromPrinterRadioButton = Place(this.datasourceGroupBox, new RadioButton(), 372, 48, 0, "プリンタから");
            this.inputRadioButton.CheckedChanged += new EventHandler(this.inputRadioButton_CheckedChanged);
            this.tableRadioButton.CheckedChanged += new EventHandler(this.tableRadioButton_CheckedChanged);
            this.fixRadioButton.CheckedChanged += new EventHandler(this.fixRadioButton_CheckedChanged);
            this.compositeRadioButton.CheckedChanged += new EventHandler(this.compositeRadioButton_CheckedChanged);
            this.linkRadioButton.CheckedChanged += new EventHandler(this.linkRadioButton_CheckedChanged);
            this.mathRadioButton.CheckedChanged += new EventHandler(this.mathRadioButton_CheckedChanged);
            this.formulaRadioButton.CheckedChanged += new EventHandler(this.formulaRadioButton_CheckedChanged);
            this.fromPrinterRadioButton.CheckedChanged += new EventHandler(this.fromPrinterRadioButton_CheckedChanged);

            // 入力の設定
            this.inputPropertyGroupBox = Place(this, new GroupBox(), 8, 120, 500, "入力の設定");
            this.inputPropertyGroupBox.Height = 102;
            this.mustInputCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 12, 20, 0, "必須入力");
            this.mustFullCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 250, 20, 0, "桁数いっぱいまで入力");
            this.notZeroCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 12, 40, 0, "0 を入力不可");
            this.fullAutoEndCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 250, 40, 0, "桁数いっぱいで入力確定");
            this.allowScannerCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 12, 60, 0, "スキャナ入力を許可");
            this.scanOnlyCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 250, 60, 0, "スキャナ入力のみ");
            this.linkTableReadTableOnlyCheckBox = Place(this.inputPropertyGroupBox, new CheckBox(), 12, 80, 0, "テーブルの読み込みのみ");
            this.mustInputCheckBox.CheckedChanged += new EventHandler(this.mustInputCheckBox_CheckedChanged);
            this.mustFullCheckBox.CheckedChanged += new EventHandler(this.mustFullCheckBox_CheckedChanged);
            this.notZeroCheckBox.CheckedChanged += new EventHandler(this.notZeroCheckBox_CheckedChanged);
            this.fullAutoEndCheckBox.CheckedChanged += new EventHandler(this.fullAutoEndCheckBox_CheckedChanged);

            // 入力の保持と変更
            this.inputTempGroupBox = Place(this, new GroupBox(), 8, 228, 500, "入力の保持");
            this.inputTempGroupBox.Height = 160;
            this.keepInputCheckBox = Place(this.inputTempGroupBox, new CheckBox(), 12, 22, 0, "入力を保持");
            this.keepInputComboBox = Place(this.inputTempGroupBox, new PartnerComboBox(), 160, 20, 200);
            this.autoChangeCheckBox = Place(this.inputTempGroupBox, new CheckBox(), 12, 48, 0, "自動で変更");
            this.keyChangeCheckBox = Place(this.inputTempGroupBox, new CheckBox(), 250, 48, 0, "キー操作で変更");
            this.changeAfterClearCheckBox = Place(this.inputTempGroupBox, new CheckBox(), 12, 70, 0, "発行後にクリア");
            this.changeSavedCheckBox = Place(this.inputTempGroupBox, new CheckBox(), 250, 70, 0, "変更を保存");
            this.changeFormulaButton = Place(this.inputTempGroupBox, new PartnerFormulaButton(), 12, 96, 230, "変更の計算式");
            this.changeSaveFormulaButton = Place(this.inputTempGroupBox, new PartnerFormulaButton(), 250, 96, 230, "保存の計算式");
            this.formulaCheckInputButton = Place(this.inputTempGroupBox, new PartnerFormulaButton(), 12, 126, 230, "入力チェックの計算式");
            this.keepInputCheckBox.CheckedChanged += new EventHandler(this.keepInputCheckBox_CheckedChanged);
            this.keepInputComboBox.SelectedIndexChanged += new EventHandler(this.keepInputComboBox_SelectedIndexChanged);
            this.autoChangeCheckBox.CheckedChanged += new EventHandler(this.autoChangeCheckBox_CheckedChanged);
            this.autoChangeCheckBox.EnabledChanged += new EventHandler(this.autoChangeCheckBox_EnabledChanged);
            this.keyChangeCheckBox.CheckedChanged += new EventHandler(this.keyChangeCheckBox_CheckedChanged);
            this.keyChangeCheckBox.EnabledChanged += new EventHandler(this.keyChangeCheckBox_EnabledChanged);
            this.changeAfterClearCheckBox.CheckedChanged += new EventHandler(this.changeAfterClearCheckBox_CheckedChanged);
            this.changeSavedCheckBox.CheckedChanged += new EventHandler(this.changeSavedCheckBox_CheckedChanged);
            this.changeSaveFormulaButton.Click += new EventHandler(this.changeSaveFormulaButton_Click);
            this.formulaCheckInputButton.Click += new EventHandler(this.formulaCheckInputButton_Click);

            // 取得方法ごとの設定
            this.inputModeTabControl = Place(this, new TabControl(), 8, 394, 500);
            this.inputModeTabControl.Height = 290;
            this.normalInputTabPage = new TabPage("入力");
            this.tableTabPage = new TabPage("テーブル");
            this.fixTabPage = new TabPage("固定");
            this.compositeTabPage = new TabPage("合成");
            this.linkTabPage = new TabPage("リンク");
            this.mathTabPage = new TabPage("計算");
            this.formulaTabPage = new TabPage("計算式");
            this.extendTableTabPage = new TabPage("拡張テーブル");
            this.inputModeTabControl.TabPages.AddRange(new TabPage[] { this.normalInputTabPage, this.tableTabPage, this.fixTabPage,
                this.compositeTabPage, this.linkTabPage, this.mathTabPage, this.formulaTabPage, this.extendTableTabPage });

            // 入力：初期値
            this.panelSP1 = NewSubPanel(this.normalInputTabPage);
            this.inputDefaultCheckBox = Place(this.panelSP1, new CheckBox(), 8, 8, 0, "初期値を設定");
            this.input_DefaultGroupBox = Place(this.panelSP1, new GroupBox(), 8, 32, 470, "初期値の取得方法");
            this.input_DefaultGroupBox.Height = 76;
            this.input_defaultTableRadioButton = Place(this.input_DefaultGroupBox, new RadioButton(), 12, 22, 0, "テーブル");
            this.input_defaultFixRadioButton = Place(this.input_DefaultGroupBox, new RadioButton(), 160, 22, 0, "固定");
            this.input_defaultComRadioButton = Place(this.input_DefaultGroupBox, new RadioButton(), 308, 22, 0, "合成");
            this.input_defaultLinkRadioButton = Place(this.input_DefaultGroupBox, new RadioButton(), 12, 48, 0, "リンク");
            this.input_defaultMathRadioButton = Place(this.input_DefaultGroupBox, new RadioButton(), 160, 48, 0, "計算");
            this.input_defaultFormulaRadioButton = Place(this.input_DefaultGroupBox, new RadioButton(), 308, 48, 0, "計算式");
            this.inputDefaultCheckBox.CheckedChanged += new EventHandler(this.inputDefaultCheckBox_CheckedChanged);
            this.input_defaultTableRadioButton.CheckedChanged += new EventHandler(this.defaultTableRadioButton1_CheckedChanged);
            this.input_defaultFixRadioButton.CheckedChanged += new EventHandler(this.defaultFixRadioButton1_CheckedChanged);
            this.input_defaultComRadioButton.CheckedChanged += new EventHandler(this.defaultComRadioButton1_CheckedChanged);
            this.input_defaultLinkRadioButton.CheckedChanged += new EventHandler(this.defaultLinkRadioButton1_CheckedChanged);
            this.input_defaultMathRadioButton.CheckedChanged += new EventHandler(this.defaultMathRadioButton1_CheckedChanged);
            this.input_defaultFormulaRadioButton.CheckedChanged += new EventHandler(this.defaultFormulaRadioButton1_CheckedChanged);

            // テーブル
            this.panelSP7 = NewSubPanel(this.tableTabPage);
            this.label1 = Place(this.panelSP7, new Label(), 8, 11, 0, "テーブル");
            this.tableComboBox = Place(this.panelSP7, new PartnerComboBox(), 110, 8, 250);
            this.label2 = Place(this.panelSP7, new Label(), 8, 39, 0, "フィールド");
            this.tableFieldComboBox = Place(this.panelSP7, new PartnerComboBox(), 110, 36, 250);
            this.label21 = Place(this.panelSP7, new Label(), 8, 67, 0, "キー項目");
            this.keyItemComboBox = Place(this.panelSP7, new PartnerComboBox(), 110, 64, 250);
            this.usePrinterStoreCheckBox = Place(this.panelSP7, new CheckBox(), 8, 94, 0, "プリンタの店舗情報テーブルを使う");
            this.tableDefaultCheckBox = Place(this.panelSP7, new CheckBox(), 8, 116, 0, "入力の初期値にする");
            this.tableExtendCheckBox = Place(this.panelSP7, new CheckBox(), 250, 116, 0, "見つからない時の取得方法");
            this.table_extendPanel = Place(this.panelSP7, new Panel(), 8, 138, 470);
            this.table_extendPanel.Height = 84;
            this.table_extendGroupBox = Place(this.table_extendPanel, new GroupBox(), 0, 0, 470, "見つからない時の取得方法");
            this.table_extendGroupBox.Height = 80;
            this.table_extendTableRadioButton = Place(this.table_extendGroupBox, new RadioButton(), 12, 22, 0, "テーブル");
            this.table_extendFixRadioButton = Place(this.table_extendGroupBox, new RadioButton(), 160, 22, 0, "固定");
            this.table_extendComRadioButton = Place(this.table_extendGroupBox, new RadioButton(), 308, 22, 0, "合成");
            this.table_extendLinkRadioButton = Place(this.table_extendGroupBox, new RadioButton(), 12, 50, 0, "リンク");
            this.table_extendMathRadioButton = Place(this.table_extendGroupBox, new RadioButton(), 160, 50, 0, "計算");
            this.table_extendFormulaRadioButton = Place(this.table_extendGroupBox, new RadioButton(), 308, 50, 0, "計算式");
            this.tableComboBox.SelectedIndexChanged += new EventHandler(this.tableComboBox_SelectedIndexChanged);
            this.tableFieldComboBox.SelectedIndexChanged += new EventHandler(this.tableFieldComboBox_SelectedIndexChanged);
            this.keyItemComboBox.SelectedIndexChanged += new EventHandler(this.keyItemComboBox_SelectedIndexChanged);
            this.usePrinterStoreCheckBox.CheckedChanged += new EventHandler(this.usePrinterStoreCheckBox_CheckedChanged);
            this.tableDefaultCheckBox.CheckedChanged += new EventHandler(this.tableDefaultCheckBox_CheckedChanged);
            this.tableExtendCheckBox.CheckedChanged += new EventHandler(this.tableExtendCheckBox_CheckedChanged);
            this.table_extendTableRadioButton.CheckedChanged += new EventHandler(this.extendTableRadioButton_CheckedChanged);
            this.table_extendFixRadioButton.CheckedChanged += new EventHandler(this.extendFixRadioButton_CheckedChanged);
            this.table_extendComRadioButton.CheckedChanged += new EventHandler(this.extendComRadioButton_CheckedChanged);
            this.table_extendLinkRadioButton.CheckedChanged += new EventHandler(this.extendLinkRadioButton_CheckedChanged);
            this.table_extendMathRadioButton.CheckedChanged += new EventHandler(this.extendMathRadioButton_CheckedChanged);
            this.table_extendFormulaRadioButton.CheckedChanged += new EventHandler(this.extendFormulaRadioButton_CheckedChanged);

            // 固定（通常・日付・時刻の３つの入力欄を同じ位置に重ねる）
            this.panelSP2 = NewSubPanel(this.fixTabPage);
            this.label3 = Place(this.panelSP2, new Label(), 8, 8, 0, "固定データ");
            this.normalPanel = Place(this.panelSP2, new Panel(), 8, 30, 470);
            this.normalPanel.Height = 200;
            this.fixTextBox = Place(this.normalPanel, new TextBox(), 0, 0, 470);
            this.fixTextBox.Multiline = true;
            this.fixTextBox.ScrollBars = ScrollBars.Vertical;
            this.fixTextBox.Height = 196;
            this.datePanel = Place(this.panelSP2, new Panel(), 8, 30, 470);
            this.datePanel.Height = 80;
            this.label19 = Place(this.datePanel, new Label(), 0, 4, 0, "日付");
            this.fixDateRadioButton = Place(this.datePanel, new RadioButton(), 60, 2, 0, "日付を指定");
            this.fixDateMaskedTextBox = Place(this.datePanel, new MaskedTextBox(), 200, 0, 150);
            this.fixDayRadioButton = Place(this.datePanel, new RadioButton(), 60, 32, 0, "今日からの日数");
            this.fixDayNumericUpDown = Place(this.datePanel, new PartnerNumericUpDown(), 200, 30, 90);
            this.timePanel = Place(this.panelSP2, new Panel(), 8, 30, 470);
            this.timePanel.Height = 80;
            this.label20 = Place(this.timePanel, new Label(), 0, 4, 0, "時刻");
            this.fixTimeRadioButton = Place(this.timePanel, new RadioButton(), 60, 2, 0, "時刻を指定");
            this.fixTimeMaskedTextBox = Place(this.timePanel, new MaskedTextBox(), 200, 0, 150);
            this.fixHourRadioButton = Place(this.timePanel, new RadioButton(), 60, 32, 0, "今からの時間");
            this.fixHourNumericUpDown = Place(this.timePanel, new PartnerNumericUpDown(), 200, 30, 90);
            this.fixTextBox.TextChanged += new EventHandler(this.fixTextBox_TextChanged);
            this.fixTextBox.KeyDown += new KeyEventHandler(this.fixTextBox_KeyDown);
            this.fixTextBox.Leave += new EventHandler(this.fixTextBox_Leave);
            this.fixDateRadioButton.CheckedChanged += new EventHandler(this.fixDateRadioButton_CheckedChanged);
            this.fixDayRadioButton.CheckedChanged += new EventHandler(this.fixDayRadioButton_CheckedChanged);
            this.fixDateMaskedTextBox.TextChanged += new EventHandler(this.fixDateMaskedTextBox_TextChanged);
            this.fixTimeRadioButton.CheckedChanged += new EventHandler(this.fixTimeRadioButton_CheckedChanged);
            this.fixHourRadioButton.CheckedChanged += new EventHandler(this.fixHourRadioButton_CheckedChanged);
            this.fixTimeMaskedTextBox.TextChanged += new EventHandler(this.fixTimeMaskedTextBox_TextChanged);

            // 合成
            this.panelSP3 = NewSubPanel(this.compositeTabPage);
            this.label11 = Place(this.panelSP3, new Label(), 8, 6, 0, "項目");
            this.fromListBox = Place(this.panelSP3, new ListBox(), 8, 24, 170);
            this.fromListBox.Height = 150;
            this.toButton = Place(this.panelSP3, new PartnerToolsButton(), 186, 50, 32, "→");
            this.backButton = Place(this.panelSP3, new PartnerToolsButton(), 186, 86, 32, "←");
            this.upButton = Place(this.panelSP3, new PartnerToolsButton(), 186, 122, 32, "↑");
            this.downButton = Place(this.panelSP3, new PartnerToolsButton(), 186, 158, 32, "↓");
            this.label12 = Place(this.panelSP3, new Label(), 226, 6, 0, "合成する項目");
            this.toDataGridView = Place(this.panelSP3, new DataGridView(), 226, 24, 250);
            this.toDataGridView.Height = 150;
            this.itemColumn = new DataGridViewTextBoxColumn { HeaderText = "項目", ReadOnly = true, Width = 150, SortMode = DataGridViewColumnSortMode.NotSortable };
            this.lenColumn = new DataGridViewTextBoxColumn { HeaderText = "桁数", Width = 70, SortMode = DataGridViewColumnSortMode.NotSortable };
            this.toDataGridView.Columns.AddRange(new DataGridViewColumn[] { this.itemColumn, this.lenColumn });
            this.toDataGridView.AllowUserToAddRows = false;
            this.toDataGridView.AllowUserToDeleteRows = false;
            this.toDataGridView.AllowUserToResizeRows = false;
            this.toDataGridView.RowHeadersVisible = false;
            this.toDataGridView.MultiSelect = false;
            this.toDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.autoLenButton = Place(this.panelSP3, new Button(), 390, 178, 86, "桁数自動");
            this.label13 = Place(this.panelSP3, new Label(), 8, 184, 0, "埋め方");
            this.fullComboBox = Place(this.panelSP3, new PartnerComboBox(), 80, 181, 100);
            this.fullComboBox.Items.AddRange(new object[] { "埋めない", "左に埋める", "右に埋める" });
            this.label14 = Place(this.panelSP3, new Label(), 190, 184, 0, "埋め文字");
            this.fullCharComboBox = Place(this.panelSP3, new PartnerComboBox(), 260, 181, 60);
            for (int c = 32; c < 127; c++)
            {
                this.fullCharComboBox.Items.Add(((char)c).ToString());
            }
            this.label16 = Place(this.panelSP3, new Label(), 8, 212, 0, "日時の桁");
            this.timeCompositeComboBox = Place(this.panelSP3, new PartnerComboBox(), 80, 209, 120);
            this.timeCompositeComboBox.Items.AddRange(new object[] { comDateTimeModeString1, comDateTimeModeString2 });
            this.label31 = Place(this.panelSP3, new Label(), 210, 212, 0, "区切り");
            this.comIntervalTextBox = Place(this.panelSP3, new TextBox(), 260, 209, 100);
            this.fromListBox.MouseDoubleClick += new MouseEventHandler(this.fromListBox_MouseDoubleClick);
            this.toDataGridView.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.toDataGridView_CellMouseDoubleClick);
            this.toDataGridView.RowStateChanged += new DataGridViewRowStateChangedEventHandler(this.toDataGridView_RowStateChanged);
            this.toButton.Click += new EventHandler(this.toButton_Click);
            this.backButton.Click += new EventHandler(this.backButton_Click);
            this.upButton.Click += new EventHandler(this.upButton_Click);
            this.downButton.Click += new EventHandler(this.downButton_Click);
            this.autoLenButton.Click += new EventHandler(this.autoLenButton_Click);
            this.fullComboBox.SelectedIndexChanged += new EventHandler(this.fullComboBox_SelectedIndexChanged);
            this.fullCharComboBox.SelectedIndexChanged += new EventHandler(this.fullCharComboBox_SelectedIndexChanged);
            this.timeCompositeComboBox.SelectedIndexChanged += new EventHandler(this.timeCompositeComboBox_SelectedIndexChanged);
            this.comIntervalTextBox.TextChanged += new EventHandler(this.comIntervalTextBox_TextChanged);

            // リンク
            this.panelSP4 = NewSubPanel(this.linkTabPage);
            this.label9 = Place(this.panelSP4, new Label(), 8, 11, 0, "リンク元の項目");
            this.linkParentComboBox = Place(this.panelSP4, new PartnerComboBox(), 130, 8, 220);
            this.parentLenLabel = Place(this.panelSP4, new Label(), 360, 11, 0, "");
            this.label27 = Place(this.panelSP4, new Label(), 8, 39, 0, "取り出し方");
            this.linkExtComboBox = Place(this.panelSP4, new PartnerComboBox(), 130, 36, 150);
            this.linkExtComboBox.Items.AddRange(new object[] { "左から", "右から", "AI" });
            this.label28 = Place(this.panelSP4, new Label(), 290, 39, 0, "AI");
            this.aiNumericUpDown = Place(this.panelSP4, new PartnerNumericUpDown(), 320, 36, 80);
            this.label10 = Place(this.panelSP4, new Label(), 8, 67, 0, "開始位置");
            this.linkStartNumericUpDown = Place(this.panelSP4, new PartnerNumericUpDown(), 130, 64, 80);
            this.linkStartRangeLabel = Place(this.panelSP4, new Label(), 220, 67, 0, "");
            this.label17 = Place(this.panelSP4, new Label(), 8, 95, 0, "桁数");
            this.linkDataLenNumericUpDown = Place(this.panelSP4, new PartnerNumericUpDown(), 130, 92, 80);
            this.linkParentComboBox.SelectedIndexChanged += new EventHandler(this.linkParentComboBox_SelectedIndexChanged);

            // 計算
            this.panelSP5 = NewSubPanel(this.mathTabPage);
            this.label4 = Place(this.panelSP5, new Label(), 8, 11, 0, "項目１");
            this.opItem1ComboBox = Place(this.panelSP5, new PartnerComboBox(), 110, 8, 250);
            this.label5 = Place(this.panelSP5, new Label(), 8, 39, 0, "計算");
            this.opMethodComboBox = Place(this.panelSP5, new PartnerComboBox(), 110, 36, 100);
            this.opMethodComboBox.Items.AddRange(new object[] { "＋", "－", "×", "÷", "余り" });
            this.label6 = Place(this.panelSP5, new Label(), 8, 67, 0, "項目２");
            this.opItem2ComboBox = Place(this.panelSP5, new PartnerComboBox(), 110, 64, 250);
            this.mathDigitPanel = Place(this.panelSP5, new Panel(), 8, 92, 470);
            this.mathDigitPanel.Height = 56;
            this.label7 = Place(this.mathDigitPanel, new Label(), 0, 3, 0, "小数点以下の桁数");
            this.digitCountNumericUpDown = Place(this.mathDigitPanel, new PartnerNumericUpDown(), 130, 0, 80);
            this.label8 = Place(this.mathDigitPanel, new Label(), 0, 31, 0, "端数の処理");
            this.decimalTreamentComboBox = Place(this.mathDigitPanel, new PartnerComboBox(), 130, 28, 120);
            this.decimalTreamentComboBox.Items.AddRange(new object[] { "切り捨て", "切り上げ", "四捨五入" });
            this.modlabel = Place(this.panelSP5, new Label(), 8, 153, 0, "");
            this.modlabel2 = Place(this.panelSP5, new Label(), 8, 173, 0, "");
            this.modlabel.Visible = false;
            this.opItem1ComboBox.SelectedIndexChanged += new EventHandler(this.opItem1ComboBox_SelectedIndexChanged);
            this.opMethodComboBox.SelectedIndexChanged += new EventHandler(this.opMethodComboBox_SelectedIndexChanged);
            this.opItem2ComboBox.SelectedIndexChanged += new EventHandler(this.opItem2ComboBox_SelectedIndexChanged);
            this.decimalTreamentComboBox.SelectedIndexChanged += new EventHandler(this.decimalTreamentComboBox_SelectedIndexChanged);

            // 計算式（計算式の入力部品は表示時に追加する）
            this.panelSP8 = NewSubPanel(this.formulaTabPage);

            // 拡張テーブル
            this.panelSP6 = NewSubPanel(this.extendTableTabPage);
            this.label22 = Place(this.panelSP6, new Label(), 8, 11, 0, "テーブル");
            this.extendTableComboBox = Place(this.panelSP6, new PartnerComboBox(), 110, 8, 250);
            this.label23 = Place(this.panelSP6, new Label(), 8, 39, 0, "フィールド");
            this.extendTableFieldComboBox = Place(this.panelSP6, new PartnerComboBox(), 110, 36, 250);
            this.label24 = Place(this.panelSP6, new Label(), 8, 67, 0, "キー項目");
            this.extendKeyComboBox = Place(this.panelSP6, new PartnerComboBox(), 110, 64, 250);
            this.extendUsePrinterStoreCheckBox = Place(this.panelSP6, new CheckBox(), 8, 94, 0, "プリンタの店舗情報テーブルを使う");
            this.extendTableComboBox.SelectedIndexChanged += new EventHandler(this.extendTableComboBox_SelectedIndexChanged);
            this.extendTableFieldComboBox.SelectedIndexChanged += new EventHandler(this.extendTableFieldComboBox_SelectedIndexChanged);
            this.extendKeyComboBox.SelectedIndexChanged += new EventHandler(this.extendKeyComboBox_SelectedIndexChanged);
            this.extendUsePrinterStoreCheckBox.CheckedChanged += new EventHandler(this.extendUsePrinterStoreCheckBox_CheckedChanged);

            this.Load += new EventHandler(this.ItemInput_Load);
            this.ResumeLayout(false);
        }
    }
}
