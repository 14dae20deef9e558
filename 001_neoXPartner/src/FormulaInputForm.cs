/*
 * Edits a conditional formula of up to three linked comparisons plus a TRUE and a FALSE result,
 * keeping the controls and a free-text display string in step in both directions. Callers set the
 * context fields and call Init, which fills the choice lists, then SetFormula; RefreshFormulaUI
 * pushes the parsed Formula into the controls, again on Shown. Each control change calls
 * MakeFormulaString, which builds a new Formula from the controls and writes its display text
 * back. Typing in the text box parses it and refreshes the controls. The flags refreshUI,
 * makeString and bclose keep these two paths from re-triggering each other.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using neoXPartner;


namespace neoXPartner
{
    /// <summary>
    /// Dialog form for one formula; GetFormula, GetFormulaDisplay and GetPrintLen read its results,
    /// while the context fields itemId, ownerLayout, isUseLayoutItem, isFormulaCheck, maxLength and
    /// the managers steer what Init offers.
    /// </summary>
    public class FormulaInputForm : CommonDialog, IUIAppColorSet
    {
        // 文字列修飾子
        public const Char US = '\x1F';
        // 文字列修飾子
        public const Char GS = '\x1D';
        /// <summary>
        /// Raw formula string last given to SetFormula or the FormulaString setter; it is only
        /// stored, and the live formula is kept in the formula field instead.
        /// </summary>
        private String formulaString;
        //
        // Itemへの参照
        public String itemId;
        //
        // LayoutItemBaseへの参照
        public ChildLayout ownerLayout;
        /// <summary>
        /// The six items of each operator combo are ==, !=, &gt;=, &gt;, &lt;=, &lt; in this order.
        /// MakeFormulaString and RefreshFormulaUI both hard-code these positions: 2 is MoreOrEqual,
        /// 3 is More, 4 is LessOrEqual and 5 is Less, so reordering the items breaks both
        /// directions.
        /// </summary>
        private PartnerComboBox op1ComboBox;        //演算子選択用コンボボックス(①)
        private System.Windows.Forms.RadioButton item1PrintRadioButton;
        private System.Windows.Forms.RadioButton item1InputRadioButton;
        private PartnerComboBox item1TypeComboBox;
        private PartnerComboBox item1ComboBox;
        private System.Windows.Forms.RadioButton item1ValuePrintRadioButton;
        private System.Windows.Forms.RadioButton item1ValueInputRadioButton;
        private PartnerComboBox item1ValueTypeComboBox;
        private PartnerComboBox item1ValueComboBox;
        /// <summary>
        /// Link before condition 2: index 0 (無し) builds condition 1 alone, 1 is And (&amp;&amp;), 2
        /// is Or (||). andOr2ComboBox plays the same role before condition 3.
        /// </summary>
        private PartnerComboBox andOr1ComboBox;
        private System.Windows.Forms.RadioButton truePrintRadioButton;
        private System.Windows.Forms.RadioButton trueInputRadioButton;
        private PartnerComboBox trueTypeComboBox;
        private PartnerComboBox trueComboBox;
        private System.Windows.Forms.RadioButton item2ValuePrintRadioButton;
        private System.Windows.Forms.RadioButton item2ValueInputRadioButton;
        private PartnerComboBox item2ValueTypeComboBox;
        private PartnerComboBox item2ValueComboBox;
        private System.Windows.Forms.RadioButton item2PrintRadioButton;
        private System.Windows.Forms.RadioButton item2InputRadioButton;
        private PartnerComboBox item2TypeComboBox;
        private PartnerComboBox item2ComboBox;
        private PartnerComboBox op2ComboBox;        //演算子選択用コンボボックス(②)
        private System.Windows.Forms.RadioButton falsePrintRadioButton;
        private System.Windows.Forms.RadioButton falseInputRadioButton;
        private PartnerComboBox falseTypeComboBox;
        private PartnerComboBox falseComboBox;
        /// <summary>
        /// Holds the display form of the formula. It is both the output of MakeFormulaString and an
        /// input that formulaTextBox_TextChanged parses.
        /// </summary>
        private System.Windows.Forms.TextBox formulaTextBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        /// <summary>
        /// Set to an empty string after a successful parse of the text box.
        /// </summary>
        private System.Windows.Forms.Label errorLabel;
        /// <summary>
        /// Data length for the Z001 special value of condition 1, limited to 0..2000 and starting
        /// at 1 by InitializeComponent; it is visible only while Z001 is chosen, and its value
        /// becomes rightValueEx.
        /// </summary>
        private PartnerNumericUpDown dataLengthNumericUpDown1;
        private PartnerNumericUpDown dataLengthNumericUpDown2;
        /// <summary>
        /// Number-ring pickers for the Z005 special value; their items come from comNR, keyed by
        /// the ring id as two digits.
        /// </summary>
        private PartnerComboBox comNR2ComboBox;
        private PartnerComboBox comNR1ComboBox;
        /// <summary>
        /// Preset-group pickers for the Z006 special value. Index 0 is the "000" entry, so group i
        /// of presetGroupManager sits at index i + 1.
        /// </summary>
        private PartnerComboBox presetGroup2ComboBox;
        private PartnerComboBox presetGroup1ComboBox;
        private PartnerComboBox andOr2ComboBox;
        private PartnerComboBox item3ValueComboBox;
        private System.Windows.Forms.RadioButton item3ValueInputRadioButton;
        private PartnerComboBox item3ValueTypeComboBox;
        private System.Windows.Forms.RadioButton item3ValuePrintRadioButton;
        private PartnerNumericUpDown dataLengthNumericUpDown3;
        private PartnerComboBox presetGroup3ComboBox;
        private PartnerComboBox comNR3ComboBox;
        private System.Windows.Forms.RadioButton item3InputRadioButton;
        private PartnerComboBox item3TypeComboBox;
        private PartnerComboBox item3ComboBox;
        private System.Windows.Forms.RadioButton item3PrintRadioButton;
        private PartnerComboBox op3ComboBox;        //演算子選択用コンボボックス(③)
        /// <summary>
        /// Container for condition 1; f2panel and f3panel hold conditions 2 and 3 and are enabled
        /// or disabled as a whole by the link combos, by RefreshFormulaUI and by SetReadOnly.
        /// </summary>
        private System.Windows.Forms.Panel f1panel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel f2panel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel f3panel;
        private System.Windows.Forms.Label label3;
        /// <summary>
        /// Holds the TRUE and FALSE result editors. Init hides it in formula-check mode, and
        /// MakeFormulaString only builds results while it is visible.
        /// </summary>
        private System.Windows.Forms.Panel rstPanel;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;


        /// <summary>
        /// Rebuilds the items list of selectable layout items from ownerLayout without touching any
        /// combo box. It applies the same filters as Init, except that the edited item is excluded
        /// whatever IsData says and the child-layout input-only rule is not applied. Nothing
        /// happens when ownerLayout is null.
        /// </summary>
        public void InitItems()
        {
            if (ownerLayout == null)
                return;

            // The edited item; in a discount layout its discount group decides which grouped items
            // stay in the list.
            LayoutItemBase selfItem = ownerLayout.items[itemId];

            // Cleared first so repeated calls do not pile up duplicate entries.
            items.Clear();
            foreach (LayoutItemBase item in ownerLayout.items)
            {
                // Line項目は除去
                if (item is LineItem)
                {
                    continue;
                }

                // Self項目は除去
                if (item.itemBase.id == itemId)
                {
                    continue;
                }

                // 置換項目は除去
                if (item.itemBase.caption.Length > 0 && item.itemBase.caption[0] == '~')
                {
                    // A caption that starts with '~' marks a replacement item, which is skipped;
                    // checking the length first keeps an empty caption from throwing on
                    // caption[0].
                    continue;
                }
                // 非表示項目は除去
                if (item.itemBase.printProperty.isHidden)
                {
                    continue;
                }

                // 値引項目条件
                if (ownerLayout.owner.IsDiscLayout())
                {
                    // In a discount layout an item with a discount group is kept only when the
                    // edited item is in the same group. Items without a group pass, and when
                    // selfItem is null no item is dropped here. Example: self in group A, a
                    // candidate in group B is skipped, one in group A or in none is kept.
                    if (item.itemBase.discountGroup != DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                    {
                        if (selfItem != null)
                        {
                            if (item.itemBase.discountGroup != selfItem.itemBase.discountGroup)
                            {
                                continue;
                            }
                        }
                    }
                }

                // 割合割引で使用する印字しない入力項目も除去する
                if (item.IsDiscountHideInputItem())
                {
                    // Items for which IsDiscountHideInputItem is true are left out as well.
                    continue;
                }

                // Each remaining item becomes a KeyValue of id and caption; the combo boxes show
                // the caption through KeyValue.ToString and the code reads the id from key.
                KeyValue kv = new KeyValue();
                kv.key = item.itemBase.id;
                kv.value = item.itemBase.caption;
                items.Add(kv);
            }
        }
        /// <summary>
        /// When false, the layout-item branches of the type handlers and of MakeFormulaString are
        /// skipped. Together with isFormulaCheck it also makes Init remove the layout-item entry
        /// from the type combo boxes.
        /// </summary>
        public Boolean isUseLayoutItem = true;
        /// <summary>
        /// Positions in item1/2/3TypeComboBox, matching the items 本体設定ID, レイアウト項目ID, 時間情報, 本体情報.
        /// They are instance fields because Init lowers itemTypeTime from 2 to 1 and
        /// itemTypePrinterInfo from 3 to 2 when it removes the layout-item entry.
        /// </summary>
        int itemTypePrinterSetting = 0;
        int itemTypeLayoutItem = 1;
        int itemTypeTime = 2;
        int itemTypePrinterInfo = 3;
        /// <summary>
        /// Positions in the value type combo boxes (ユーザ定義, レイアウト項目ID, 特別条件); itemValueSpecial drops
        /// from 2 to 1 under the same Init rule.
        /// </summary>
        int itemValueCustom = 0;
        int itemValueLayoutItem = 1;
        int itemValueSpecial = 2;
        /// <summary>
        /// Current formula. MakeFormulaString replaces it with a freshly built one and reads the
        /// previous one only to carry over user-defined ids; it becomes null when the text box is
        /// emptied by the user.
        /// </summary>
        Formula formula = null;


        //
        // 式修飾子がoLayoutかどうか
        public Boolean isChildLayoutFormula = false;

        /// <summary>
        /// Static, so every form instance and the static GetFormulaOptions share one settings list.
        /// It supplies the printer setting and printer info choices, and GetStringLen looks up
        /// print lengths in it by key.
        /// </summary>
        private static neoXSettingList settingList = new neoXSettingList();
        /// <summary>
        /// Printer setting choices copied from settingList.settings by Init, in the same order; oo1
        /// keeps just their keys.
        /// </summary>
        List<KeyValue> printerSetting = new List<KeyValue>();

        /// <summary>
        /// Layout items offered in the item, value and result combo boxes, filled by Init or
        /// InitItems. GetStringLen only measures item ids found in this list.
        /// </summary>
        List<KeyValue> items = new List<KeyValue>();
        /// <summary>
        /// Time formats for the time left side and the time result; Init appends them.
        /// </summary>
        List<string> times = new List<string>();
        /// <summary>
        /// Printer info choices copied from settingList.infos by Init; hh1 keeps just their keys,
        /// which start with "H".
        /// </summary>
        List<KeyValue> printerInfo = new List<KeyValue>();

        /// <summary>
        /// The six special right-hand values Z001 to Z006 built by Init. The value combo appends a
        /// user-defined entry after them, so index 6 there means Special_Custom.
        /// </summary>
        List<KeyValue> specialRight = new List<KeyValue>();

        /// <summary>
        /// Number rings from numberRingManager, keyed by ring id as two digits (id 7 gives "07"),
        /// the same form RefreshFormulaUI compares with rightValueEx.
        /// </summary>
        List<KeyValue> comNR = new List<KeyValue>();
        /// <summary>
        /// Preset groups preceded by a "000" entry, so the combo index of a group is its position
        /// in presetGroupManager.groups plus one.
        /// </summary>
        List<KeyValue> presetGroups = new List<KeyValue>();

        /// <summary>
        /// Static history of custom values. okButton_Click adds each non-empty custom text not yet
        /// listed, and the custom value and result combos of every later form offer the whole list
        /// for the rest of the process.
        /// </summary>
        private static List<string> datas = new List<string>();

        //
        // 期待する文字列最大長
        public Int32 maxLength = 64;
        //
        // EncodeTransferへの参照
        public EncodeTransfer et = null;
        /// <summary>
        /// Formula-check mode: Init hides the result panel and shrinks the form, and with
        /// isUseLayoutItem false it also removes the layout-item type entries.
        /// </summary>
        public bool isFormulaCheck = false;

        /// <summary>
        /// Backing field for IsData; when true, Init leaves the edited item out of the layout item
        /// list.
        /// </summary>
        bool isData = false;

        /// <summary>
        /// Key sets of the listed printer settings (oo1), printer infos (hh1) and special values
        /// (zz1). When a user-defined entry is selected, MakeFormulaString keeps the previous
        /// formula's id only if that id is not in the matching set, so an id typed into the text
        /// box survives a rebuild.
        /// </summary>
        List<string> oo1 = new List<string>();
        List<string> hh1 = new List<string>();
        List<string> zz1 = new List<string>();
        /// <summary>
        /// If left null, Init takes both managers from ownerLayout.owner.owner.owner. Init then
        /// walks numberRingManager.comNumberRings directly, so one of the two sources has to
        /// provide the ring manager before Init runs.
        /// </summary>
        public ComNumberRingManager numberRingManager = null;
        public PresetGroupManager presetGroupManager = null;

        /// <summary>
        /// Ring id that Init compares with each ring while listing them.
        /// </summary>
        public uint currentComNumberId = 0;


        /// <summary>
        /// Set by GetStringLen when a result is printer info. GetPrintLen clears it before
        /// measuring and afterwards uses it to switch to the edited item's own print length.
        /// </summary>
        bool bPrinterInfoRst = false;


        /// <summary>
        /// 再呼び出し可能ではない演算を行うかどうか
        /// </summary>
        bool refreshUI = false;
        /// <summary>
        /// 文字列生成中かどうか
        /// </summary>
        bool makeString = false;
        /// <summary>
        /// フォームを閉じているかどうか
        /// </summary>
        bool bclose = false;

        /// <summary>
        /// Component container released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Builds the controls, takes the shared EncodeTransfer from DataCenter, used to measure
        /// custom strings and the formula size, and applies the current UI colour settings.
        /// </summary>
        public FormulaInputForm()
        {
            InitializeComponent();

            et = DataCenter.GetET();

            ResetUI(UIAPPSettingManager.Setting);
        }


        /// <summary>
        /// Applies the read-only rules once the form has loaded and its controls exist.
        /// </summary>
        private void FormulaInputForm_Load(object sender, EventArgs e)
        {
            SetReadOnly();
        }
        /// <summary>
        /// Disables all editing when the current user lacks edit-all permission or
        /// ProgramSetting.IsVerProOrAddVerDev() returns false. The condition panels, both links, OK
        /// and the text box are disabled, while cancel stays usable so the dialog can still be
        /// closed.
        /// </summary>
        public void SetReadOnly()
        {
            bool isReadOnly = false;
            isReadOnly |= (DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll() == false);
            isReadOnly |= (ProgramSetting.IsVerProOrAddVerDev() == false);

            if (isReadOnly == true)
            {
                f1panel.Enabled = false;
                f2panel.Enabled = false;
                f3panel.Enabled = false;
                rstPanel.Enabled = false;

                andOr1ComboBox.Enabled = false;
                andOr2ComboBox.Enabled = false;
                okButton.Enabled = false;
                formulaTextBox.Enabled = false;
            }

        }


        #region プロパティ
        /// <summary>
        /// 文字列を設定する
        /// </summary>
        public String FormulaString
        {
            // Only stores the string; SetFormula is what parses and displays one.
            set => formulaString = value;
            get => formulaString;
        }
        #endregion


        #region 集約設定メニュー
        /// <summary>
        /// Builds the combined list of printer settings followed by printer infos as FormulaOption
        /// entries from the static settings list, so it needs no form instance.
        /// </summary>
        public static List<FormulaOption> GetFormulaOptions()
        {
            neoXSettingList settingList = FormulaInputForm.settingList;
            List<FormulaOption> options = new List<FormulaOption>();
            foreach (var item in settingList.settings)
            {
                FormulaOption option = new FormulaOption();
                option.id = item.key;
                option.name = item.value;
                options.Add(option);
            }
            foreach (var item in settingList.infos)
            {
                FormulaOption option = new FormulaOption();
                option.id = item.key;
                option.name = item.value;
                options.Add(option);
            }

            // Five ids are dropped; walking from the end keeps RemoveAt from shifting entries that
            // have not been checked yet.
            for (int i = options.Count - 1; i >= 0; i--)
            {
                if (options[i].id == "O029" || options[i].id == "O161" || options[i].id == "O162" || options[i].id == "H003" || options[i].id == "H007")
                {
                    options.RemoveAt(i);
                }
            }

            return options;
        }
        /// <summary>
        /// Loads a formula string: keeps the raw string, parses it with the current managers and
        /// layout, and shows its display form. Run Init first when the managers are to be taken
        /// from ownerLayout, since the parser receives them here.
        /// </summary>
        public void SetFormula(String formulaStr)
        {
            formulaString = formulaStr;

            formula = Formula.FromFormulaString(formulaStr, presetGroupManager, numberRingManager, ownerLayout);
            if (formula == null)
            {
                // A string that does not parse leaves an empty Formula rather than null, so
                // MakeFormulaString and GetFormula still have an object.
                formula = new Formula();
            }
            // Setting the text raises formulaTextBox_TextChanged, which parses the display text
            // again and refreshes the controls from it.
            formulaTextBox.Text = Formula.ChangeToDisplay(formulaStr);

            // For an empty formula the value and result types go back to the custom entry.
            // refreshUI stops the handlers this triggers from building a formula out of half-reset
            // controls.
            if (formulaTextBox.Text == "")
            {
                // 再帰呼び出しを避ける
                refreshUI = true;
                item1ValueTypeComboBox.SelectedIndex = itemValueCustom;
                item2ValueTypeComboBox.SelectedIndex = itemValueCustom;
                item3ValueTypeComboBox.SelectedIndex = itemValueCustom;

                trueTypeComboBox.SelectedIndex = 0; //PartnerRes.Custom;
                falseTypeComboBox.SelectedIndex = 0;//PartnerRes.Custom;
                refreshUI = false;
            }
        }



        /// <summary>
        /// Stored form of the current formula, or an empty string when there is none, for example
        /// after the user cleared the text box.
        /// </summary>
        public string GetFormula()
        {
            if (this.formula != null)
            {
                return this.formula.ToFormulaString();
            }

            return "";
        }


        /// <summary>
        /// Display form of the current formula, or an empty string when there is none.
        /// </summary>
        public string GetFormulaDisplay()
        {
            if (this.formula != null)
            {
                return this.formula.ToDisplayString();
            }

            return "";
        }


        /// <summary>
        /// Ring id that Init compares with each listed ring.
        /// </summary>
        public uint CurrentComNumberId
        {
            set => currentComNumberId = value;
            get => currentComNumberId;
        }

        /// <summary>
        /// When true, Init excludes the edited item from the layout item list.
        /// </summary>
        public bool IsData
        {
            get
            {
                return isData;
            }
            set
            {
                isData = value;
            }
        }


        //
        // 部品設定を行う
        public void Init()
        {
            // In formula-check mode without layout items, entry 1 (レイアウト項目ID) is removed from
            // every type combo, so the later entries move up by one. Example: 時間情報 moves from 2 to
            // 1, so itemTypeTime becomes 1, itemTypePrinterInfo 2 and itemValueSpecial 1.
            // itemTypeLayoutItem stays 1; the layout-item branches of the type handlers and of
            // MakeFormulaString check isUseLayoutItem first.
            if (!isUseLayoutItem && isFormulaCheck)
            {
                item1TypeComboBox.Items.RemoveAt(1);
                item2TypeComboBox.Items.RemoveAt(1);
                item3TypeComboBox.Items.RemoveAt(1);
                itemTypeTime--;
                itemTypePrinterInfo--;

                item1ValueTypeComboBox.Items.RemoveAt(1);
                item2ValueTypeComboBox.Items.RemoveAt(1);
                item3ValueTypeComboBox.Items.RemoveAt(1);
                itemValueSpecial --;
            }



            // Falls back to the managers of the data that owns the layout, three owner steps up
            // from ownerLayout.
            if (numberRingManager == null)
            {
                if (ownerLayout != null)
                {
                    numberRingManager = ownerLayout.owner.owner.owner.comNumberRingManager;
                }
            }
            if (presetGroupManager == null)
            {
                if (ownerLayout != null)
                {
                    presetGroupManager = ownerLayout.owner.owner.owner.presetGroupManager;
                }
            }

            // The local name hides the static field but refers to the same shared list.
            neoXSettingList settingList = FormulaInputForm.settingList;
            //
            // 集約設定
            printerSetting.Clear();
            oo1.Clear();
            // Rebuilds the printer settings and printer infos from the shared list and records
            // each key in oo1 or hh1 for MakeFormulaString.
            settingList.settings.ForEach(delegate (neoXSettingKeyValue kv)
            {
                KeyValue p = new KeyValue();
                p.key = kv.key;
                p.value = kv.value;
                printerSetting.Add(p);

                oo1.Add(kv.key);
            });
            printerInfo.Clear();
            hh1.Clear();
            settingList.infos.ForEach(delegate (neoXSettingKeyValue kv)
            {
                KeyValue p = new KeyValue();
                p.key = kv.key;
                p.value = kv.value;
                printerInfo.Add(p);

                hh1.Add(kv.key);
            });
            //
            // レイアウト項目
            items.Clear();
            // Layout items are listed only when both ownerLayout and itemId are set; otherwise
            // items stays empty and the layout-item choices show nothing.
            if (ownerLayout != null)
            {
                if (itemId != null)
                {
                    LayoutItemBase selfItem = ownerLayout.items[itemId];

                    foreach (LayoutItemBase item in ownerLayout.items)
                    {
                        // Line項目は除去
                        if (item is LineItem)
                        {
                            continue;
                        }

                        // Self項目は除去
                        if (IsData == true)
                        {
                            // The edited item is excluded only when IsData is true, unlike
                            // InitItems, which always excludes it.
                            if (item.itemBase.id == itemId)
                            {
                                continue;
                            }
                        }

                        // 置換項目は除去
                        if (item.itemBase.caption.Length > 0 && item.itemBase.caption[0] == '~')
                        {
                            continue;
                        }
                        // 非表示項目は除去
                        if (item.itemBase.printProperty.isHidden)
                        {
                            continue;
                        }

                        // 値引項目条件
                        if (ownerLayout.owner.IsDiscLayout())
                        {
                            if (item.itemBase.discountGroup != DiscountGroupsEnum.DISCOUNT_GROUP_NONE)
                            {
                                if (selfItem != null)
                                {
                                    if (item.itemBase.discountGroup != selfItem.itemBase.discountGroup)
                                    {
                                        continue;
                                    }
                                }
                            }
                        }

                        // 割合割引で使用する印字しない入力項目も除去する
                        if (item.IsDiscountHideInputItem())
                        {
                            continue;
                        }

                        //
                        // 式修飾子がoLayoutの時はレイアウト項目は入力データ項目のみ選択可能にする
                        if (isChildLayoutFormula == true)
                        {
                            // With the child-layout formula flag, only items whose data source is
                            // Input are offered.
                            if (item.IsDataSource(DataSource.Input) == false)
                            {
                                continue;
                            }
                        }

                        KeyValue kv = new KeyValue();
                        kv.key = item.itemBase.id;
                        kv.value = item.itemBase.caption;
                        items.Add(kv);
                    }
                }
            }

            // Special right-hand values. Their order is fixed because the handlers address them by
            // position: 0 is Z001, 1 Z002, 2 Z003, 3 Z004, 4 Z005, 5 Z006.
            zz1.Clear();
            // 特別設定
            specialRight.Clear();
            KeyValue p1 = new KeyValue();
            p1.key = "Z001";
            p1.value = "データ長";
            specialRight.Add(p1);
            zz1.Add(p1.key);
            KeyValue p2 = new KeyValue();
            p2.key = "Z002";
            p2.value = "閏年";
            specialRight.Add(p2);
            zz1.Add(p2.key);
            KeyValue p3 = new KeyValue();
            p3.key = "Z003";
            p3.value = "NONPLU";
            specialRight.Add(p3);
            zz1.Add(p3.key);
            KeyValue p4 = new KeyValue();
            p4.key = "Z004";
            p4.value = "プリセットの最後印字時間";
            specialRight.Add(p4);
            zz1.Add(p4.key);
            KeyValue p5 = new KeyValue();
            p5.key = "Z005";
            p5.value = "通し番号の最後印字時間";
            specialRight.Add(p5);
            zz1.Add(p5.key);
            KeyValue p6 = new KeyValue();
            p6.key = "Z006";
            p6.value = "分類";
            specialRight.Add(p6);
            zz1.Add(p6.key);

            // Ring keys use two digits and are copied into all three ring pickers in the manager's
            // order, which RefreshFormulaUI relies on when it selects a ring by position.
            comNR.Clear();
            int comNRCurIndex = -1;
            foreach (ComNumberRing comNumberRing in numberRingManager.comNumberRings)
            {
                KeyValue kv = new KeyValue();
                kv.key = comNumberRing.ring.id.ToString("00");
                kv.value = comNumberRing.ring.name;
                comNR.Add(kv);

                //
                // 通し番号のカレント取得
                if (comNumberRing.ring.id == currentComNumberId)
                {
                    comNRCurIndex = comNR.Count - 1;
                }
            }
            comNR1ComboBox.Items.Clear();
            comNR1ComboBox.Items.AddRange(comNR.ToArray());
            comNR2ComboBox.Items.Clear();
            comNR2ComboBox.Items.AddRange(comNR.ToArray());
            comNR3ComboBox.Items.Clear();
            comNR3ComboBox.Items.AddRange(comNR.ToArray());

            presetGroups.Clear();
            KeyValue p0 = new KeyValue();
            p0.key = "000";
            p0.value = PartnerRes.PresetGroupNot;
            presetGroups.Add(p0);

            // Groups are added after the "000" entry. Any exception while reading
            // presetGroupManager is swallowed, leaving only the entries added so far.
            try
            {
                // 予期せぬタイミングでPresetGroupManagerにアクセスが行われると例外が発生する
                // 直ぐに対処が行えない理由によりTry Catchで例外事由をジャマしている
                if (presetGroupManager != null)
                {
                    foreach (PresetGroup presetGroup in presetGroupManager.groups)
                    {
                        KeyValue kv = new KeyValue();
                        // Group ids as three digits, e.g. 5 becomes "005", the same form as the
                        // rightValueEx that RefreshFormulaUI compares.
                        kv.key = presetGroup.group.id.ToString("000");
                        kv.value = presetGroup.group.caption;
                        presetGroups.Add(kv);
                    }
                }
            }
            catch
            {
                // 無視とする
            }
            // SelectedIndex -1 leaves each picker empty until a formula or the user picks a group;
            // MakeFormulaString then writes an empty rightValueEx.
            presetGroup1ComboBox.Items.Clear();
            presetGroup1ComboBox.Items.AddRange(presetGroups.ToArray());
            presetGroup1ComboBox.SelectedIndex = -1;    // Clear
            presetGroup2ComboBox.Items.Clear();
            presetGroup2ComboBox.Items.AddRange(presetGroups.ToArray());
            presetGroup2ComboBox.SelectedIndex = -1;    // Clear
            presetGroup3ComboBox.Items.Clear();
            presetGroup3ComboBox.Items.AddRange(presetGroups.ToArray());
            presetGroup3ComboBox.SelectedIndex = -1;    // Clear

            // Time formats offered for the time left side and the time result; a time combo also
            // accepts typed text.
            times.Add("YYYYMMDD");
            times.Add("YYMMDD");
            times.Add("MMDD");
            times.Add("DD");
            times.Add("hhmmss");
            times.Add("hhmm");
            times.Add("hh");
            times.Add("mm");

            // 再帰呼び出しを避ける
            refreshUI = true;
            // Defaults for all three conditions and both results: printer setting type, ==, custom
            // value, no link. The type handlers still run and fill the item lists, but refreshUI
            // stops each of them from building a formula.
            item1TypeComboBox.SelectedIndex = itemTypePrinterSetting;
            op1ComboBox.SelectedIndex = 0;
            item1ValueTypeComboBox.SelectedIndex = itemValueCustom;
            andOr1ComboBox.SelectedIndex = 0;
            item2TypeComboBox.SelectedIndex = itemTypePrinterSetting;
            op2ComboBox.SelectedIndex = 0;
            item2ValueTypeComboBox.SelectedIndex = itemValueCustom;
            andOr2ComboBox.SelectedIndex = 0;
            item3TypeComboBox.SelectedIndex = itemTypePrinterSetting;
            op3ComboBox.SelectedIndex = 0;
            item3ValueTypeComboBox.SelectedIndex = itemValueCustom;
            trueTypeComboBox.SelectedIndex = 0; //PartnerRes.Custom;
            falseTypeComboBox.SelectedIndex = 0; //PartnerRes.Custom;
            refreshUI = false;


            // Formula-check mode needs no results, so the result panel is hidden and the form,
            // both buttons and the text box move up by its height.
            if (this.isFormulaCheck)
            {
                rstPanel.Visible = false;
                this.Height -= rstPanel.Height;
                okButton.Top -= rstPanel.Height;
                cancelButton.Top -= rstPanel.Height;
                formulaTextBox.Top -= rstPanel.Height;
            }
        }
        #endregion


        #region 文字列長の取得（レイアウトアイテム生成専用）
        /// <summary>
        /// 文字列長の取得
        ///
        /// dispString [in]　結果文字列
        /// isNotCheck [out] Bool -1:影響なし (PrinterInfoNotを返す)
        /// </summary>
        public int GetPrintLen(string dispString, out bool isNotCheck, int r = 0)
        {
            // Returns the larger print length of the TRUE and FALSE results of a display string,
            // or 0 when it does not parse. isNotCheck reports the flag of the wider result, and r
            // is passed to GetStringLen for price items.
            isNotCheck = false;
            int printLen = 0;

            // Formula作成
            Formula f = Formula.FromDisplayString(dispString, presetGroupManager, numberRingManager, ownerLayout);
            if (f == null)
            {
                // NG
                return 0;
            }

            // Cleared before measuring, so only this call's results can set it.
            bPrinterInfoRst = false;

            bool trueIsNot;
            bool falseIsNot;
            int printLenTrue = GetStringLen(f.rstTrue, out trueIsNot, r);
            int printLenFalse = GetStringLen(f.rstFalse, out falseIsNot, r);
            // The wider result decides isNotCheck; on a tie the FALSE flag is used. Example: TRUE
            // 6 and FALSE 4 give 6 with TRUE's flag, TRUE 4 and FALSE 4 give 4 with FALSE's flag.
            isNotCheck = (printLenTrue > printLenFalse ? trueIsNot : falseIsNot);
            printLen = Math.Max(printLenTrue, printLenFalse);

            //
            // 本体情報の場合のサイズは固定されていない為に項目の印字長を返す
            if (bPrinterInfoRst)
            {
                // When either result is printer info and EnableChangeDataLen leaves isResult false
                // for the edited item, that item's own printLen replaces the computed value,
                // except for date-time items.
                if (this.ownerLayout != null)
                {
                    bool isResult = false;
                    int dataLenRst = 0;
                    this.ownerLayout.EnableChangeDataLen(this.ownerLayout.items[this.itemId], ref isResult, ref dataLenRst);
                    if (isResult == false)
                    {
                        if (this.ownerLayout.items[this.itemId].GetType() != typeof(DateTimeItem))
                        {
                            printLen = this.ownerLayout.items[this.itemId].itemBase.printLen;
                        }
                    }
                }
            }

            return printLen;
        }
        /// <summary>
        /// Print length of one result, chosen by its type: custom text by encoded length, a time
        /// format by its character count, printer info from the settings list, layout items from
        /// their item settings. Unhandled types give 0.
        /// </summary>
        private int GetStringLen(FormulaResult rst, out bool isNotCheck, int r = 0)
        {
            isNotCheck = false;
            int printLen = 0;

            switch (rst.type)
            {
                case FormulaResultTypeEnum.Custom:
                    // Custom text is measured with et.GetLength rather than character count, the
                    // same measure okButton_Click compares with maxLength.
                    printLen = et.GetLength(rst.value);
                    break;

                case FormulaResultTypeEnum.DateTime:
                    // A time format's length is its character count, e.g. "YYMMDD" gives 6.
                    printLen = rst.value.Length;
                    break;

                case FormulaResultTypeEnum.PrinterInfo:
                    {
                        // Printer info values are stored without the "H" prefix, so it is added
                        // back for the settings lookup. An unknown key leaves length 0 and
                        // isNotCheck false, but bPrinterInfoRst is still set.
                        String key = "H" + rst.value;

                        neoXSettingKeyValue kv = settingList[key];
                        if (kv != null)
                        {
                            printLen = kv.printLen;
                            isNotCheck = !kv.check;
                        }
                        bPrinterInfoRst = true;
                    }
                    break;

                case FormulaResultTypeEnum.ItemInputData:
                    {
                        String itemId = rst.value;

                        // Only ids present in items are measured; any other id gives 0.
                        foreach (KeyValue kv in items)
                        {
                            if (kv.key == itemId)
                            {
                                // デフォルトはitemBaseからデータ桁数とする
                                printLen = ownerLayout.items[kv.key].itemBase.printLen;

                                LayoutItemBase item = ownerLayout.items[kv.key];

                                // For a table-sourced item whose table is a code table, dataLen
                                // replaces printLen.
                                if (item.IsDataSource(DataSource.Table))
                                {
                                    Table table = ownerLayout.owner.owner.owner.tableManager.GetTable(item.itemBase.tableId);
                                    if (table != null)
                                    {
                                        if (table.IsCodeTable())
                                        {
                                            printLen = item.itemBase.dataLen;
                                        }
                                    }
                                }

                                // Date-time items: an adjusted length overrides the default, and
                                // the input data length overrides that too when both flags are
                                // set, since it is applied last.
                                if (ownerLayout.items[kv.key] is DateTimeItem)
                                {
                                    DateTimeItem dt = ownerLayout.items[kv.key] as DateTimeItem;
                                    if (dt.item.isAdjust)
                                    {
                                        printLen = dt.item.adjustLength;
                                    }

                                    if (dt.item.isInputDateTimeData)
                                    {
                                        printLen = dt.GetInputDataLen();
                                    }
                                }

                                // Counter items count as 4 for input data, whatever the earlier
                                // steps set.
                                CounterItem counterItem = ownerLayout.items[kv.key] as CounterItem;
                                if (counterItem != null)
                                {
                                    printLen = 4;
                                }
                                break;
                            }
                        }
                    }
                    break;

                case FormulaResultTypeEnum.ItemPrintData:
                    {
                        String itemId = rst.value;

                        // Print data starts from the same default as input data but with different
                        // overrides.
                        foreach (KeyValue kv in items)
                        {
                            if (kv.key == itemId)
                            {
                                // デフォルトはitemBaseからデータ桁数とする
                                printLen = ownerLayout.items[kv.key].itemBase.printLen;

                                // Print data of a counter item counts as 8.
                                CounterItem counterItem = ownerLayout.items[kv.key] as CounterItem;
                                if (counterItem != null)
                                {
                                    printLen = 8;
                                }

                                PriceItem priceItem = ownerLayout.items[kv.key] as PriceItem;
                                if (priceItem != null)
                                {
                                    // Price items add r unless IsPrintLenAddR returns true;
                                    // printLen 7 with r 2 gives 9.
                                    if (priceItem.IsPrintLenAddR() == false)
                                    {
                                        printLen += r;
                                    }
                                }

                                break;
                            }
                        }
                    }
                    break;
            }

            return printLen;
        }
        #endregion


        #region 式文字列の事象
        /// <summary>
        /// Parses what the user types. An empty box clears formula; a text that parses becomes the
        /// new formula and refreshes the controls, while one that does not only turns red and
        /// leaves the previous formula in place.
        /// </summary>
        private void formulaTextBox_TextChanged(object sender, EventArgs e)
        {
            // Set by FormulaInputForm_FormClosed while it clears the text, so that clearing does
            // not null formula.
            if (bclose)
                return;

            if (formulaTextBox.Text == "")
            {
                formula = null;
                return;
            }

            // Parsed with the same managers and layout as SetFormula, so ring and preset ids
            // resolve the same way.
            Formula f = Formula.FromDisplayString(formulaTextBox.Text, presetGroupManager, numberRingManager, ownerLayout);
            //
            // OK
            if (f != null)
            {
                // Black text marks a valid formula; the red set below marks an unparsable one.
                formulaTextBox.ForeColor = Color.Black;
                formula = f;

                //
                // UI項目の更新を行う
                RefreshFormulaUI();


                errorLabel.Text = "";
            }
            // NG
            else
            {
                // The failed text is kept for further editing, and GetFormula still returns the
                // last valid formula.
                formulaTextBox.ForeColor = Color.Red;
            }
        }
        /// <summary>
        /// Pushes formula into the controls: conditions 1 to 3 with links, operators and right-hand
        /// values, then both results. Each SelectedIndex change runs its handler, which refills
        /// dependent lists before the searches below, while refreshUI keeps MakeFormulaString from
        /// running. An exception ends the refresh at that point and is ignored.
        /// </summary>
        private void RefreshFormulaUI()
        {
            try
            {
                // Skipped while MakeFormulaString writes the text box, since formula already
                // matches the controls then.
                if (makeString)
                    return;

                if (formula == null)
                    return;

                // An empty display string leaves the controls as they are.
                String fStr = formula.ToDisplayString();
                if (fStr.Length <= 0)
                    return;

                FormulaItem formulaItem;
                FormulaResult formulaResult;

                // 再帰呼び出しを避ける
                refreshUI = true;

                // 条件１
                formulaItem = null;
                // Condition 1 is the first formula item; a formula with no items leaves its
                // controls untouched.
                if (formula.items.Count > 0)
                {
                    formulaItem = formula.items[0];
                }


                if (formulaItem != null)
                {
                    //
                    // 系統
                    switch (formulaItem.leftType)
                    {
                        // Setting the type first makes its handler load the printer setting list
                        // with the user-defined entry last.
                        case FormulaItemLeftTypeEnum.PrinterSetting:
                            item1TypeComboBox.SelectedIndex = itemTypePrinterSetting;

                            // Listed keys are prefix plus value, e.g. leftValueEx "O" with
                            // leftValue "012" gives "O012". The search stops before the last
                            // entry, the user-defined one, and falls back to it when no key
                            // matches.
                            String kLeft = formulaItem.leftValueEx + formulaItem.leftValue;
                            Boolean isFinded = false;
                            for (int i = 0; i < (item1ComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)item1ComboBox.Items[i]).key == kLeft)
                                {
                                    isFinded = true;
                                    item1ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!isFinded)
                            {
                                item1ComboBox.SelectedIndex = item1ComboBox.Items.Count - 1;
                            }
                            break;

                        case FormulaItemLeftTypeEnum.PrinterInfo:
                            item1TypeComboBox.SelectedIndex = itemTypePrinterInfo;

                            // Printer info keys carry an "H" prefix that leftValue lacks;
                            // unmatched values select the user-defined entry.
                            String hLeft = "H" + formulaItem.leftValue;
                            bool hFinded = false;
                            for (int i = 0; i < (item1ComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)item1ComboBox.Items[i]).key == hLeft)
                                {
                                    hFinded = true;
                                    item1ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!hFinded)
                            {
                                item1ComboBox.SelectedIndex = item1ComboBox.Items.Count - 1;
                            }
                            break;

                        case FormulaItemLeftTypeEnum.DateTime:
                            item1TypeComboBox.SelectedIndex = itemTypeTime;

                            // The time format goes straight into the combo text, so a format that
                            // is not listed is shown as typed.
                            String time = formulaItem.leftValue;

                            item1ComboBox.Text = time;

                            break;

                        case FormulaItemLeftTypeEnum.ItemInputData:
                            item1TypeComboBox.SelectedIndex = itemTypeLayoutItem;

                            // Layout items are searched over the whole list since it has no
                            // user-defined entry; an id not found leaves the first item that the
                            // type handler selected.
                            String inputId = formulaItem.leftValue;
                            for (int i = 0; i < item1ComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item1ComboBox.Items[i]).key == inputId)
                                {
                                    item1ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // Set after the item search, because selecting the item can change the
                            // radio buttons through the item handler.
                            item1InputRadioButton.Checked = true;

                            break;

                        case FormulaItemLeftTypeEnum.ItemPrintData:
                            item1TypeComboBox.SelectedIndex = itemTypeLayoutItem;

                            String printId = formulaItem.leftValue;
                            for (int i = 0; i < item1ComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item1ComboBox.Items[i]).key == printId)
                                {
                                    item1ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            item1PrintRadioButton.Checked = true;

                            break;
                    }
                    // Operator to combo position, following ==, !=, >=, >, <=, <; More is 3 and
                    // MoreOrEqual is 2.
                    switch (formulaItem.method)
                    {
                        case FormulaMethodEnum.Equal:
                            op1ComboBox.SelectedIndex = 0;
                            break;

                        case FormulaMethodEnum.NotEqual:
                            op1ComboBox.SelectedIndex = 1;
                            break;

                        case FormulaMethodEnum.More:
                            op1ComboBox.SelectedIndex = 3;
                            break;

                        case FormulaMethodEnum.MoreOrEqual:
                            op1ComboBox.SelectedIndex = 2;
                            break;

                        case FormulaMethodEnum.Less:
                            op1ComboBox.SelectedIndex = 5;
                            break;

                        case FormulaMethodEnum.LessOrEqual:
                            op1ComboBox.SelectedIndex = 4;
                            break;

                    }
                    switch (formulaItem.rightType)
                    {
                        // Special values select their entry by position: 0 Z001, 1 Z002, 2 Z003, 3
                        // Z004, 4 Z005, 5 Z006, 6 the appended user-defined entry.
                        case FormulaItemRightTypeEnum.Special_DataLen:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item1ValueComboBox.SelectedIndex = 0;   //Z001
                            // rightValueEx holds the data length as text. A value that is not a
                            // number, or lies outside 0..2000, throws here, and the outer catch
                            // ends the refresh.
                            dataLengthNumericUpDown1.Value = int.Parse(formulaItem.rightValueEx);
                            break;

                        case FormulaItemRightTypeEnum.Special_ComNumberRingLastTime:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item1ValueComboBox.SelectedIndex = 4;   //Z005

                            // The picker position equals the ring's position in comNumberRings
                            // because Init filled the picker in that order; an unknown id clears
                            // the picker.
                            bool isRingFinded = false;
                            for (int i = 0; i < numberRingManager.comNumberRings.Count; i++)
                            {
                                if (numberRingManager.comNumberRings[i].ring.id.ToString("00") == formulaItem.rightValueEx)
                                {
                                    comNR1ComboBox.SelectedIndex = i;
                                    isRingFinded = true;

                                    break;
                                }
                            }

                            if (!isRingFinded)
                            {
                                comNR1ComboBox.SelectedIndex = -1;
                            }

                            break;

                        case FormulaItemRightTypeEnum.Special_Custom:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            // Index 6 is the user-defined entry appended after the six special
                            // values.
                            item1ValueComboBox.SelectedIndex = 6;
                            break;

                        case FormulaItemRightTypeEnum.Special_LeapYear:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item1ValueComboBox.SelectedIndex = 1;   //Z002
                            break;

                        case FormulaItemRightTypeEnum.Special_NONPLU:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item1ValueComboBox.SelectedIndex = 2;   //Z003
                            break;

                        case FormulaItemRightTypeEnum.Special_PresetGroup:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item1ValueComboBox.SelectedIndex = 5;   //Z006

                            String testId = formulaItem.rightValueEx;
                            Boolean isPresetGrFinded = false;
                            // "000" is the first picker entry; other ids are searched in
                            // presetGroupManager and selected at i + 1 to skip it, with exceptions
                            // from the manager swallowed.
                            if (testId == "000")
                            {
                                presetGroup1ComboBox.SelectedIndex = 0;
                                isPresetGrFinded = true;
                            }
                            else
                            {
                                try
                                {
                                    // 予期せぬタイミングでPresetGroupManagerにアクセスが行われると例外が発生する
                                    // 直ぐに対処が行えない理由によりTry Catchで例外事由をジャマしている
                                    for (int i = 0; i < presetGroupManager.groups.Count; i++)
                                    {
                                        if (presetGroupManager.groups[i].group.id.ToString("000") == testId)
                                        {
                                            presetGroup1ComboBox.SelectedIndex = i + 1;
                                            isPresetGrFinded = true;

                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            if (!isPresetGrFinded)
                            {
                                presetGroup1ComboBox.SelectedIndex = -1;
                            }
                            break;

                        case FormulaItemRightTypeEnum.Special_PresetLastTime:
                            item1ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item1ValueComboBox.SelectedIndex = 3;   //Z004
                            break;

                        case FormulaItemRightTypeEnum.Custom:
                            item1ValueTypeComboBox.SelectedIndex = itemValueCustom;
                            // Custom values appear as text in the editable combo.
                            item1ValueComboBox.Text = formulaItem.rightValue;
                            break;

                        case FormulaItemRightTypeEnum.ItemInputData:
                            item1ValueTypeComboBox.SelectedIndex = itemValueLayoutItem;
                            // The radio is set before the item search, so selecting an item
                            // without data length can still switch it to print data.
                            item1ValueInputRadioButton.Checked = true;

                            String inputId = formulaItem.rightValue;
                            for (int i = 0; i < item1ValueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item1ValueComboBox.Items[i]).key == inputId)
                                {
                                    item1ValueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }
                            break;

                        case FormulaItemRightTypeEnum.ItemPrintData:
                            item1ValueTypeComboBox.SelectedIndex = itemValueLayoutItem;
                            item1ValuePrintRadioButton.Checked = true;

                            String printId = formulaItem.rightValue;
                            for (int i = 0; i < item1ValueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item1ValueComboBox.Items[i]).key == printId)
                                {
                                    item1ValueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            break;
                    }
                }


                //
                // 条件２
                formulaItem = null;
                // Condition 2 exists only when the formula has a second item; selecting its link
                // runs andOr1ComboBox's handler, which enables f2panel.
                if (formula.items.Count > 1)
                {
                    formulaItem = formula.items[1];
                }


                if (formulaItem != null)
                {
                    // And is index 1 (&&), Or index 2 (||).
                    switch (formulaItem.link)
                    {
                        case FormulaItemLinkEnum.And:
                            andOr1ComboBox.SelectedIndex = 1;
                            break;

                        case FormulaItemLinkEnum.Or:
                            andOr1ComboBox.SelectedIndex = 2;
                            break;
                    }

                    //
                    // 系統
                    switch (formulaItem.leftType)
                    {
                        case FormulaItemLeftTypeEnum.PrinterSetting:
                            // Condition 2 left side, searched the same way as condition 1.
                            item2TypeComboBox.SelectedIndex = itemTypePrinterSetting;

                            String kLeft = formulaItem.leftValueEx + formulaItem.leftValue;
                            Boolean isFinded = false;
                            for (int i = 0; i < (item2ComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)item2ComboBox.Items[i]).key == kLeft)
                                {
                                    isFinded = true;
                                    item2ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!isFinded)
                            {
                                item2ComboBox.SelectedIndex = item2ComboBox.Items.Count - 1;
                            }
                            break;

                        case FormulaItemLeftTypeEnum.PrinterInfo:
                            item2TypeComboBox.SelectedIndex = itemTypePrinterInfo;

                            String hLeft = "H" + formulaItem.leftValue;
                            bool hFinded = false;
                            for (int i = 0; i < (item2ComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)item2ComboBox.Items[i]).key == hLeft)
                                {
                                    hFinded = true;
                                    item2ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!hFinded)
                            {
                                item2ComboBox.SelectedIndex = item2ComboBox.Items.Count - 1;
                            }
                            break;

                        case FormulaItemLeftTypeEnum.DateTime:
                            item2TypeComboBox.SelectedIndex = itemTypeTime;

                            String time = formulaItem.leftValue;
                            item2ComboBox.Text = time;

                            break;

                        case FormulaItemLeftTypeEnum.ItemInputData:
                            item2TypeComboBox.SelectedIndex = itemTypeLayoutItem;

                            String inputId = formulaItem.leftValue;
                            for (int i = 0; i < item2ComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item2ComboBox.Items[i]).key == inputId)
                                {
                                    item2ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            item2InputRadioButton.Checked = true;

                            break;

                        case FormulaItemLeftTypeEnum.ItemPrintData:
                            item2TypeComboBox.SelectedIndex = itemTypeLayoutItem;

                            String printId = formulaItem.leftValue;
                            for (int i = 0; i < item2ComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item2ComboBox.Items[i]).key == printId)
                                {
                                    item2ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            item2PrintRadioButton.Checked = true;

                            break;
                    }

                    switch (formulaItem.method)
                    {
                        case FormulaMethodEnum.Equal:
                            op2ComboBox.SelectedIndex = 0;
                            break;

                        case FormulaMethodEnum.NotEqual:
                            op2ComboBox.SelectedIndex = 1;
                            break;

                        case FormulaMethodEnum.More:
                            op2ComboBox.SelectedIndex = 3;
                            break;

                        case FormulaMethodEnum.MoreOrEqual:
                            op2ComboBox.SelectedIndex = 2;
                            break;

                        case FormulaMethodEnum.Less:
                            op2ComboBox.SelectedIndex = 5;
                            break;

                        case FormulaMethodEnum.LessOrEqual:
                            op2ComboBox.SelectedIndex = 4;
                            break;

                    }
                    // Condition 2 right side, same positions as condition 1.
                    switch (formulaItem.rightType)
                    {
                        case FormulaItemRightTypeEnum.Special_DataLen:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 0;
                            dataLengthNumericUpDown2.Value = int.Parse(formulaItem.rightValueEx);
                            break;

                        case FormulaItemRightTypeEnum.Special_ComNumberRingLastTime:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 4;   //Z005

                            bool isRingFinded = false;
                            for (int i = 0; i < numberRingManager.comNumberRings.Count; i++)
                            {
                                if (numberRingManager.comNumberRings[i].ring.id.ToString("00") == formulaItem.rightValueEx)
                                {
                                    comNR2ComboBox.SelectedIndex = i;
                                    isRingFinded = true;

                                    break;
                                }
                            }

                            if (!isRingFinded)
                            {
                                comNR2ComboBox.SelectedIndex = -1;
                            }

                            break;

                        case FormulaItemRightTypeEnum.Special_Custom:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 6;
                            break;

                        case FormulaItemRightTypeEnum.Special_LeapYear:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 1;   //Z002
                            break;

                        case FormulaItemRightTypeEnum.Special_NONPLU:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 2;   //Z003
                            break;

                        case FormulaItemRightTypeEnum.Special_PresetGroup:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 5;   //Z006

                            String testId = formulaItem.rightValueEx;
                            Boolean isPresetGrFinded = false;
                            if (testId == "000")
                            {
                                presetGroup2ComboBox.SelectedIndex = 0;
                                isPresetGrFinded = true;
                            }
                            else
                            {
                                try
                                {
                                    // 予期せぬタイミングでPresetGroupManagerにアクセスが行われると例外が発生する
                                    // 直ぐに対処が行えない理由によりTry Catchで例外事由をジャマしている
                                    for (int i = 0; i < presetGroupManager.groups.Count; i++)
                                    {
                                        if (presetGroupManager.groups[i].group.id.ToString("000") == testId)
                                        {
                                            presetGroup2ComboBox.SelectedIndex = i + 1;
                                            isPresetGrFinded = true;

                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            if (!isPresetGrFinded)
                            {
                                presetGroup2ComboBox.SelectedIndex = -1;
                            }
                            break;

                        case FormulaItemRightTypeEnum.Special_PresetLastTime:
                            item2ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item2ValueComboBox.SelectedIndex = 3;   //Z004
                            break;

                        case FormulaItemRightTypeEnum.Custom:
                            item2ValueTypeComboBox.SelectedIndex = itemValueCustom;
                            item2ValueComboBox.Text = formulaItem.rightValue;
                            break;

                        case FormulaItemRightTypeEnum.ItemInputData:
                            item2ValueTypeComboBox.SelectedIndex = itemValueLayoutItem;
                            item2ValueInputRadioButton.Checked = true;

                            String inputId = formulaItem.rightValue;
                            for (int i = 0; i < item2ValueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item2ValueComboBox.Items[i]).key == inputId)
                                {
                                    item2ValueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }
                            break;

                        case FormulaItemRightTypeEnum.ItemPrintData:
                            item2ValueTypeComboBox.SelectedIndex = itemValueLayoutItem;
                            item2ValuePrintRadioButton.Checked = true;

                            String printId = formulaItem.rightValue;
                            for (int i = 0; i < item2ValueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item2ValueComboBox.Items[i]).key == printId)
                                {
                                    item2ValueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            break;
                    }

                    // The second link can be edited only with edit-all permission.
                    andOr2ComboBox.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
                }
                else
                {
                    // Without a second item the first link goes back to none and both later panels
                    // are disabled.
                    andOr1ComboBox.SelectedIndex = 0;
                    andOr2ComboBox.Enabled = false;

                    f2panel.Enabled = false;
                    f3panel.Enabled = false;
                }


                // 条件３
                formulaItem = null;
                // Condition 3 exists only when the formula has a third item.
                if (formula.items.Count > 2)
                {
                    formulaItem = formula.items[2];
                }

                if (formulaItem != null)
                {
                    switch (formulaItem.link)
                    {
                        case FormulaItemLinkEnum.And:
                            andOr2ComboBox.SelectedIndex = 1;
                            break;

                        case FormulaItemLinkEnum.Or:
                            andOr2ComboBox.SelectedIndex = 2;
                            break;
                    }

                    //
                    // 系統
                    switch (formulaItem.leftType)
                    {
                        case FormulaItemLeftTypeEnum.PrinterSetting:
                            // Condition 3 left side, searched the same way as condition 1.
                            item3TypeComboBox.SelectedIndex = itemTypePrinterSetting;

                            String kLeft = formulaItem.leftValueEx + formulaItem.leftValue;
                            Boolean isFinded = false;
                            for (int i = 0; i < (item3ComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)item3ComboBox.Items[i]).key == kLeft)
                                {
                                    isFinded = true;
                                    item3ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!isFinded)
                            {
                                item3ComboBox.SelectedIndex = item3ComboBox.Items.Count - 1;
                            }
                            break;

                        case FormulaItemLeftTypeEnum.PrinterInfo:
                            item3TypeComboBox.SelectedIndex = itemTypePrinterInfo;

                            String hLeft = "H" + formulaItem.leftValue;
                            bool hFinded = false;
                            for (int i = 0; i < (item3ComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)item3ComboBox.Items[i]).key == hLeft)
                                {
                                    hFinded = true;
                                    item3ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!hFinded)
                            {
                                item3ComboBox.SelectedIndex = item3ComboBox.Items.Count - 1;
                            }
                            break;

                        case FormulaItemLeftTypeEnum.DateTime:
                            item3TypeComboBox.SelectedIndex = itemTypeTime;

                            String time = formulaItem.leftValue;
                            item3ComboBox.Text = time;

                            break;

                        case FormulaItemLeftTypeEnum.ItemInputData:
                            item3TypeComboBox.SelectedIndex = itemTypeLayoutItem;

                            String inputId = formulaItem.leftValue;
                            for (int i = 0; i < item3ComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item3ComboBox.Items[i]).key == inputId)
                                {
                                    item3ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            item3InputRadioButton.Checked = true;

                            break;

                        case FormulaItemLeftTypeEnum.ItemPrintData:
                            item3TypeComboBox.SelectedIndex = itemTypeLayoutItem;

                            String printId = formulaItem.leftValue;
                            for (int i = 0; i < item3ComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item3ComboBox.Items[i]).key == printId)
                                {
                                    item3ComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            item3PrintRadioButton.Checked = true;

                            break;
                    }

                    switch (formulaItem.method)
                    {
                        case FormulaMethodEnum.Equal:
                            op3ComboBox.SelectedIndex = 0;
                            break;

                        case FormulaMethodEnum.NotEqual:
                            op3ComboBox.SelectedIndex = 1;
                            break;

                        case FormulaMethodEnum.More:
                            op3ComboBox.SelectedIndex = 3;
                            break;

                        case FormulaMethodEnum.MoreOrEqual:
                            op3ComboBox.SelectedIndex = 2;
                            break;

                        case FormulaMethodEnum.Less:
                            op3ComboBox.SelectedIndex = 5;
                            break;

                        case FormulaMethodEnum.LessOrEqual:
                            op3ComboBox.SelectedIndex = 4;
                            break;
                    }

                    // Condition 3 right side, same positions as condition 1.
                    switch (formulaItem.rightType)
                    {
                        case FormulaItemRightTypeEnum.Special_DataLen:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 0;
                            dataLengthNumericUpDown3.Value = int.Parse(formulaItem.rightValueEx);
                            break;

                        case FormulaItemRightTypeEnum.Special_ComNumberRingLastTime:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 4;   //Z005

                            bool isRingFinded = false;
                            for (int i = 0; i < numberRingManager.comNumberRings.Count; i++)
                            {
                                if (numberRingManager.comNumberRings[i].ring.id.ToString("00") == formulaItem.rightValueEx)
                                {
                                    comNR3ComboBox.SelectedIndex = i;
                                    isRingFinded = true;

                                    break;
                                }
                            }

                            if (!isRingFinded)
                            {
                                comNR3ComboBox.SelectedIndex = -1;
                            }

                            break;

                        case FormulaItemRightTypeEnum.Special_Custom:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 6;
                            break;

                        case FormulaItemRightTypeEnum.Special_LeapYear:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 1;   //Z002
                            break;

                        case FormulaItemRightTypeEnum.Special_NONPLU:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 2;   //Z003
                            break;

                        case FormulaItemRightTypeEnum.Special_PresetGroup:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 5;   //Z006

                            String testId = formulaItem.rightValueEx;
                            Boolean isPresetGrFinded = false;
                            if (testId == "000")
                            {
                                presetGroup3ComboBox.SelectedIndex = 0;
                                isPresetGrFinded = true;
                            }
                            else
                            {
                                try
                                {
                                    // 予期せぬタイミングでPresetGroupManagerにアクセスが行われると例外が発生する
                                    // 直ぐに対処が行えない理由によりTry Catchで例外事由をジャマしている
                                    for (int i = 0; i < presetGroupManager.groups.Count; i++)
                                    {
                                        if (presetGroupManager.groups[i].group.id.ToString("000") == testId)
                                        {
                                            presetGroup3ComboBox.SelectedIndex = i + 1;
                                            isPresetGrFinded = true;

                                            break;
                                        }
                                    }
                                }
                                catch
                                {
                                }
                            }

                            if (!isPresetGrFinded)
                            {
                                presetGroup3ComboBox.SelectedIndex = -1;
                            }
                            break;

                        case FormulaItemRightTypeEnum.Special_PresetLastTime:
                            item3ValueTypeComboBox.SelectedIndex = itemValueSpecial;
                            item3ValueComboBox.SelectedIndex = 3;   //Z004
                            break;

                        case FormulaItemRightTypeEnum.Custom:
                            item3ValueTypeComboBox.SelectedIndex = itemValueCustom;
                            item3ValueComboBox.Text = formulaItem.rightValue;
                            break;

                        case FormulaItemRightTypeEnum.ItemInputData:
                            item3ValueTypeComboBox.SelectedIndex = itemValueLayoutItem;
                            item3ValueInputRadioButton.Checked = true;

                            String inputId = formulaItem.rightValue;
                            for (int i = 0; i < item3ValueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item3ValueComboBox.Items[i]).key == inputId)
                                {
                                    item3ValueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            break;

                        case FormulaItemRightTypeEnum.ItemPrintData:
                            item3ValueTypeComboBox.SelectedIndex = itemValueLayoutItem;
                            item3ValuePrintRadioButton.Checked = true;

                            String printId = formulaItem.rightValue;
                            for (int i = 0; i < item3ValueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)item3ValueComboBox.Items[i]).key == printId)
                                {
                                    item3ValueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }
                            break;
                    }
                }
                else
                {
                    // Without a third item, the second link is reset only while condition 2 is
                    // active; the third panel is disabled either way.
                    if (f2panel.Enabled)
                    {
                        andOr2ComboBox.SelectedIndex = 0;
                    }
                    f3panel.Enabled = false;
                }

                // TrueのReset
                formulaResult = formula.rstTrue;
                // Results use fixed positions of the result type combo: 0 custom, 1 layout item, 2
                // time, 3 printer info.
                if (formulaResult != null)
                {
                    switch (formulaResult.type)
                    {
                        case FormulaResultTypeEnum.Custom:
                            // Custom and time results are shown as text, listed or not.
                            trueTypeComboBox.SelectedIndex = 0; //PartnerRes.Custom;
                            trueComboBox.Text = formulaResult.value;
                            break;

                        case FormulaResultTypeEnum.DateTime:
                            trueTypeComboBox.SelectedIndex = 2; //PartnerRes.TimeInfo;
                            trueComboBox.Text = formulaResult.value;
                            break;

                        case FormulaResultTypeEnum.ItemInputData:
                            trueTypeComboBox.SelectedIndex = 1; //PartnerRes.LayoutItemID;

                            String inputId = formulaResult.value;
                            for (int i = 0; i < trueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)trueComboBox.Items[i]).key == inputId)
                                {
                                    trueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            trueInputRadioButton.Checked = true;
                            break;

                        case FormulaResultTypeEnum.ItemPrintData:
                            trueTypeComboBox.SelectedIndex = 1; //PartnerRes.LayoutItemID;

                            String printId = formulaResult.value;
                            for (int i = 0; i < trueComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)trueComboBox.Items[i]).key == printId)
                                {
                                    trueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            truePrintRadioButton.Checked = true;
                            break;

                        case FormulaResultTypeEnum.PrinterInfo:
                            // Printer info results match "H" plus the value, with the last,
                            // user-defined entry as fallback.
                            trueTypeComboBox.SelectedIndex = 3; //PartnerRes.PrinterInfo;

                            String hPrint = "H" + formulaResult.value;
                            bool hFinded = false;
                            for (int i = 0; i < (trueComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)trueComboBox.Items[i]).key == hPrint)
                                {
                                    hFinded = true;
                                    trueComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!hFinded)
                            {
                                trueComboBox.SelectedIndex = trueComboBox.Items.Count - 1;
                            }
                            break;
                    }
                }


                // Falseのリセット
                formulaResult = formula.rstFalse;
                // FALSE result, filled the same way as TRUE.
                if (formulaResult != null)
                {
                    switch (formulaResult.type)
                    {
                        case FormulaResultTypeEnum.Custom:
                            falseTypeComboBox.SelectedIndex = 0; //PartnerRes.Custom;
                            falseComboBox.Text = formulaResult.value;
                            break;

                        case FormulaResultTypeEnum.DateTime:
                            falseTypeComboBox.SelectedIndex = 2; //PartnerRes.TimeInfo;
                            falseComboBox.Text = formulaResult.value;
                            break;

                        case FormulaResultTypeEnum.ItemInputData:
                            falseTypeComboBox.SelectedIndex = 1; //PartnerRes.LayoutItemID;

                            String inputId = formulaResult.value;
                            for (int i = 0; i < falseComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)falseComboBox.Items[i]).key == inputId)
                                {
                                    falseComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            falseInputRadioButton.Checked = true;
                            break;

                        case FormulaResultTypeEnum.ItemPrintData:
                            falseTypeComboBox.SelectedIndex = 1; //PartnerRes.LayoutItemID;

                            String printId = formulaResult.value;
                            for (int i = 0; i < falseComboBox.Items.Count; i++)
                            {
                                if (((KeyValue)falseComboBox.Items[i]).key == printId)
                                {
                                    falseComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            falsePrintRadioButton.Checked = true;
                            break;

                        case FormulaResultTypeEnum.PrinterInfo:
                            falseTypeComboBox.SelectedIndex = 3; //PartnerRes.PrinterInfo;

                            String hPrint = "H" + formulaResult.value;
                            bool hFinded = false;
                            for (int i = 0; i < (falseComboBox.Items.Count - 1); i++)
                            {
                                if (((KeyValue)falseComboBox.Items[i]).key == hPrint)
                                {
                                    hFinded = true;
                                    falseComboBox.SelectedIndex = i;

                                    break;
                                }
                            }

                            // ユーザー定義
                            if (!hFinded)
                            {
                                falseComboBox.SelectedIndex = falseComboBox.Items.Count - 1;
                            }
                            break;
                    }
                }
            }
            catch
            {
                //
                // 特に動作無し
            }

            // Cleared after the catch, so a failed refresh does not leave MakeFormulaString
            // blocked.
            refreshUI = false;
        }
        /// <summary>
        /// Refills item1ComboBox for the chosen left-hand type and enables the input/print radios
        /// only for layout items, then rebuilds the formula. The printer setting and printer info
        /// lists end with a user-defined entry with an empty key, which MakeFormulaString and
        /// RefreshFormulaUI treat as the last position.
        /// </summary>
        private void item1TypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item1TypeComboBox.SelectedIndex == this.itemTypePrinterSetting)
            {
                item1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item1ComboBox.Items.Clear();
                item1ComboBox.Items.AddRange(printerSetting.ToArray());
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item1ComboBox.Items.Add(kv);
                item1InputRadioButton.Enabled = false;
                item1PrintRadioButton.Enabled = false;
                item1InputRadioButton.Checked = false;
                item1PrintRadioButton.Checked = false;
                // Printer settings default to the first entry and get a wider drop-down (420) than
                // the other types.
                item1ComboBox.SelectedIndex = 0;
                item1ComboBox.DropDownWidth = 420;
                item1ComboBox.DropDownHeight = 200;
            }

            if (this.isUseLayoutItem == true)
            {
                if (item1TypeComboBox.SelectedIndex == this.itemTypeLayoutItem)
                {
                    item1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    item1ComboBox.Items.Clear();
                    item1ComboBox.Items.AddRange(items.ToArray());
                    item1InputRadioButton.Enabled = true;
                    item1PrintRadioButton.Enabled = true;
                    // Layout items default to print data; the item handlers disable input data for
                    // items whose dataLen is 0 or less.
                    item1PrintRadioButton.Checked = true;
                    if (items.Count > 0)
                    {
                        item1ComboBox.SelectedIndex = -1;
                        item1ComboBox.SelectedIndex = 0;
                    }
                    item1ComboBox.DropDownWidth = 200;
                }
            }

            if (item1TypeComboBox.SelectedIndex == this.itemTypeTime)
            {
                // DropDown style lets a time format be typed as well as picked.
                item1ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                item1ComboBox.Items.Clear();
                item1ComboBox.Items.AddRange(times.ToArray());
                item1InputRadioButton.Enabled = false;
                item1PrintRadioButton.Enabled = false;
                item1InputRadioButton.Checked = false;
                item1PrintRadioButton.Checked = false;
                item1ComboBox.SelectedIndex = 0;
                item1ComboBox.DropDownWidth = 200;
            }

            if (item1TypeComboBox.SelectedIndex == this.itemTypePrinterInfo)
            {
                item1ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item1ComboBox.Items.Clear();
                item1ComboBox.Items.AddRange(printerInfo.ToArray());
                item1InputRadioButton.Enabled = false;
                item1PrintRadioButton.Enabled = false;
                item1InputRadioButton.Checked = false;
                item1PrintRadioButton.Checked = false;
                item1ComboBox.SelectedIndex = 0;
                item1ComboBox.DropDownWidth = 200;
                // The user-defined entry is added after selecting index 0, so it still ends the
                // list.
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item1ComboBox.Items.Add(kv);
            }
            // Always called; it returns at once while refreshUI is set.
            MakeFormulaString();
        }
        /// <summary>
        /// Same as item1TypeComboBox_SelectedIndexChanged for condition 2.
        /// </summary>
        private void item2TypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item2TypeComboBox.SelectedIndex == this.itemTypePrinterSetting)
            {
                item2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item2ComboBox.Items.Clear();
                item2ComboBox.Items.AddRange(printerSetting.ToArray());
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item2ComboBox.Items.Add(kv);
                item2InputRadioButton.Enabled = false;
                item2PrintRadioButton.Enabled = false;
                item2InputRadioButton.Checked = false;
                item2PrintRadioButton.Checked = false;
                item2ComboBox.SelectedIndex = 0;
                item2ComboBox.DropDownWidth = 420;
                item2ComboBox.DropDownHeight = 200;
            }

            if (this.isUseLayoutItem == true)
            {
                if (item2TypeComboBox.SelectedIndex == itemTypeLayoutItem)
                {
                    item2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    item2ComboBox.Items.Clear();
                    item2ComboBox.Items.AddRange(items.ToArray());
                    item2InputRadioButton.Enabled = true;
                    item2PrintRadioButton.Enabled = true;
                    item2PrintRadioButton.Checked = true;
                    item2ComboBox.DropDownWidth = 200;
                    if (items.Count > 0)
                    {
                        item2ComboBox.SelectedIndex = 0;
                    }
                }
            }

            if (item2TypeComboBox.SelectedIndex == this.itemTypeTime)
            {
                item2ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                item2ComboBox.Items.Clear();
                item2ComboBox.Items.AddRange(times.ToArray());
                item2InputRadioButton.Enabled = false;
                item2PrintRadioButton.Enabled = false;
                item2InputRadioButton.Checked = false;
                item2PrintRadioButton.Checked = false;
                item2ComboBox.SelectedIndex = 0;
                item2ComboBox.DropDownWidth = 200;
            }

            if (item2TypeComboBox.SelectedIndex == this.itemTypePrinterInfo)
            {
                item2ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item2ComboBox.Items.Clear();
                item2ComboBox.Items.AddRange(printerInfo.ToArray());
                item2InputRadioButton.Enabled = false;
                item2PrintRadioButton.Enabled = false;
                item2InputRadioButton.Checked = false;
                item2PrintRadioButton.Checked = false;
                item2ComboBox.SelectedIndex = 0;
                item2ComboBox.DropDownWidth = 200;
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item2ComboBox.Items.Add(kv);
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Same as item1TypeComboBox_SelectedIndexChanged for condition 3.
        /// </summary>
        private void item3TypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item3TypeComboBox.SelectedIndex == this.itemTypePrinterSetting)
            {
                item3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item3ComboBox.Items.Clear();
                item3ComboBox.Items.AddRange(printerSetting.ToArray());
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item3ComboBox.Items.Add(kv);
                item3InputRadioButton.Enabled = false;
                item3PrintRadioButton.Enabled = false;
                item3InputRadioButton.Checked = false;
                item3PrintRadioButton.Checked = false;
                item3ComboBox.SelectedIndex = 0;
                item3ComboBox.DropDownWidth = 420;
                item3ComboBox.DropDownHeight = 200;
            }

            if (this.isUseLayoutItem == true)
            {
                if (item3TypeComboBox.SelectedIndex == this.itemTypeLayoutItem)
                {
                    item3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    item3ComboBox.Items.Clear();
                    item3ComboBox.Items.AddRange(items.ToArray());
                    item3InputRadioButton.Enabled = true;
                    item3PrintRadioButton.Enabled = true;
                    item3PrintRadioButton.Checked = true;
                    item3ComboBox.DropDownWidth = 200;
                    if (items.Count > 0)
                    {
                        item3ComboBox.SelectedIndex = 0;
                    }
                }
            }

            if (item3TypeComboBox.SelectedIndex == this.itemTypeTime)
            {
                item3ComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                item3ComboBox.Items.Clear();
                item3ComboBox.Items.AddRange(times.ToArray());
                item3InputRadioButton.Enabled = false;
                item3PrintRadioButton.Enabled = false;
                item3InputRadioButton.Checked = false;
                item3PrintRadioButton.Checked = false;
                item3ComboBox.SelectedIndex = 0;
                item3ComboBox.DropDownWidth = 200;
            }

            if (item3TypeComboBox.SelectedIndex == this.itemTypePrinterInfo)
            {
                item3ComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item3ComboBox.Items.Clear();
                item3ComboBox.Items.AddRange(printerInfo.ToArray());
                item3InputRadioButton.Enabled = false;
                item3PrintRadioButton.Enabled = false;
                item3InputRadioButton.Checked = false;
                item3PrintRadioButton.Checked = false;
                item3ComboBox.SelectedIndex = 0;
                item3ComboBox.DropDownWidth = 200;
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item3ComboBox.Items.Add(kv);
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Refills item1ValueComboBox for the chosen right-hand type: custom values from the static
        /// datas history, layout items with print data preselected, or the six special values plus
        /// a user-defined entry with Z002 preselected. The formula is rebuilt afterwards.
        /// </summary>
        private void item1ValueTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item1ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                // The custom case clears the text, so changing the type drops any typed value, and
                // it restores the full width because no extra picker is shown.
                item1ValueComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                item1ValueComboBox.Text = "";
                item1ValueComboBox.Items.Clear();
                item1ValueComboBox.Items.AddRange(datas.ToArray());
                item1ValueComboBox.DropDownWidth = 200;
                item1ValueInputRadioButton.Enabled = false;
                item1ValueInputRadioButton.Checked = false;
                item1ValuePrintRadioButton.Enabled = false;
                item1ValuePrintRadioButton.Checked = false;
                item1ValueComboBox.Width = item1ValueTypeComboBox.Width;
                dataLengthNumericUpDown1.Visible = false;
            }

            if (this.isUseLayoutItem == true)
            {
                if (item1ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem)
                {
                    item1ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    item1ValueComboBox.Items.Clear();
                    item1ValueComboBox.Items.AddRange(items.ToArray());
                    item1ValueComboBox.DropDownWidth = 200;
                    item1ValueInputRadioButton.Enabled = true;
                    item1ValueInputRadioButton.Checked = false;
                    item1ValuePrintRadioButton.Enabled = true;
                    item1ValuePrintRadioButton.Checked = true;
                    if (items.Count > 0)
                    {
                        item1ValueComboBox.SelectedIndex = 0;
                    }
                    item1ValueComboBox.Width = item1ValueTypeComboBox.Width;
                    dataLengthNumericUpDown1.Visible = false;
                }
            }

            if (item1ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                item1ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item1ValueComboBox.Items.Clear();
                item1ValueComboBox.Items.AddRange(specialRight.ToArray());
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item1ValueComboBox.Items.Add(kv);
                item1ValueInputRadioButton.Enabled = false;
                item1ValueInputRadioButton.Checked = false;
                item1ValuePrintRadioButton.Enabled = false;
                item1ValuePrintRadioButton.Checked = false;
                // Z002 is the default special value, so the data length, ring and preset pickers
                // stay hidden until Z001, Z005 or Z006 is chosen.
                item1ValueComboBox.SelectedIndex = 1;   //Z002
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Same as item1ValueTypeComboBox_SelectedIndexChanged for condition 2.
        /// </summary>
        private void item2ValueTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item2ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                item2ValueComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                item2ValueComboBox.Text = "";
                item2ValueComboBox.Items.Clear();
                item2ValueComboBox.Items.AddRange(datas.ToArray());
                item2ValueComboBox.DropDownWidth = 200;
                item2ValueInputRadioButton.Enabled = false;
                item2ValueInputRadioButton.Checked = false;
                item2ValuePrintRadioButton.Enabled = false;
                item2ValuePrintRadioButton.Checked = false;
                item2ValueComboBox.Width = item2ValueTypeComboBox.Width;
                dataLengthNumericUpDown2.Visible = false;
            }

            if (this.isUseLayoutItem == true)
            {
                if (item2ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem)
                {
                    item2ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    item2ValueComboBox.Items.Clear();
                    item2ValueComboBox.Items.AddRange(items.ToArray());
                    item2ValueComboBox.DropDownWidth = 200;
                    item2ValueInputRadioButton.Enabled = true;
                    item2ValueInputRadioButton.Checked = false;
                    item2ValuePrintRadioButton.Enabled = true;
                    item2ValuePrintRadioButton.Checked = true;
                    if (items.Count > 0)
                    {
                        item2ValueComboBox.SelectedIndex = 0;
                    }
                    item2ValueComboBox.Width = item2ValueTypeComboBox.Width;
                    dataLengthNumericUpDown2.Visible = false;
                }
            }

            if (item2ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                item2ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item2ValueComboBox.Items.Clear();
                item2ValueComboBox.Items.AddRange(specialRight.ToArray());
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item2ValueComboBox.Items.Add(kv);
                item2ValueInputRadioButton.Enabled = false;
                item2ValueInputRadioButton.Checked = false;
                item2ValuePrintRadioButton.Enabled = false;
                item2ValuePrintRadioButton.Checked = false;
                item2ValueComboBox.SelectedIndex = 1;   //Z002
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Same as item1ValueTypeComboBox_SelectedIndexChanged for condition 3.
        /// </summary>
        private void item3ValueTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item3ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                item3ValueComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                item3ValueComboBox.Text = "";
                item3ValueComboBox.Items.Clear();
                item3ValueComboBox.Items.AddRange(datas.ToArray());
                item3ValueComboBox.DropDownWidth = 200;
                item3ValueInputRadioButton.Enabled = false;
                item3ValueInputRadioButton.Checked = false;
                item3ValuePrintRadioButton.Enabled = false;
                item3ValuePrintRadioButton.Checked = false;
                item3ValueComboBox.Width = item3ValueTypeComboBox.Width;
                dataLengthNumericUpDown3.Visible = false;
            }

            if (this.isUseLayoutItem == true)
            {
                if (item3ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem)
                {
                    item3ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    item3ValueComboBox.Items.Clear();
                    item3ValueComboBox.Items.AddRange(items.ToArray());
                    item3ValueComboBox.DropDownWidth = 200;
                    item3ValueInputRadioButton.Enabled = true;
                    item3ValueInputRadioButton.Checked = false;
                    item3ValuePrintRadioButton.Enabled = true;
                    item3ValuePrintRadioButton.Checked = true;
                    if (items.Count > 0)
                    {
                        item3ValueComboBox.SelectedIndex = 0;
                    }
                    item3ValueComboBox.Width = item3ValueTypeComboBox.Width;
                    dataLengthNumericUpDown3.Visible = false;
                }
            }

            if (item3ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                item3ValueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                item3ValueComboBox.Items.Clear();
                item3ValueComboBox.Items.AddRange(specialRight.ToArray());
                KeyValue kv = new KeyValue();
                kv.key = "";
                kv.value = "ユーザ定義";
                item3ValueComboBox.Items.Add(kv);
                item3ValueInputRadioButton.Enabled = false;
                item3ValueInputRadioButton.Checked = false;
                item3ValuePrintRadioButton.Enabled = false;
                item3ValuePrintRadioButton.Checked = false;
                item3ValueComboBox.SelectedIndex = 1;   //Z002
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Index 0 (no link) disables condition 2 and resets and disables the second link, which
        /// also disables condition 3. Any other link enables condition 2 and the second link only
        /// with edit-all permission, and condition 3 only if the second link is already set.
        /// </summary>
        private void andOr1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (andOr1ComboBox.SelectedIndex == 0)
            {
                f2panel.Enabled = false;
                andOr2ComboBox.Enabled = false;
                // Resetting the second link also runs its handler, which disables f3panel.
                andOr2ComboBox.SelectedIndex = 0;
                f3panel.Enabled = false;
            }
            else
            {
                f2panel.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
                andOr2ComboBox.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
                f3panel.Enabled = (andOr2ComboBox.SelectedIndex > 0);
            }
            MakeFormulaString();
        }

        /// <summary>
        /// The condition 3 panel follows the second link, subject to edit-all permission.
        /// </summary>
        private void andOr2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (andOr2ComboBox.SelectedIndex == 0)
            {
                f3panel.Enabled = false;
            }
            else
            {
                f3panel.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Refills trueComboBox for the result type at position 0 custom, 1 layout item, 2 time
        /// format or 3 printer info, then rebuilds the formula.
        /// </summary>
        private void trueTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (trueTypeComboBox.SelectedIndex)
            {
                case 0: //PartnerRes.Custom:
                    trueComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    trueComboBox.Text = "";
                    trueComboBox.Items.Clear();
                    trueComboBox.Items.AddRange(datas.ToArray());
                    trueComboBox.DropDownWidth = 200;
                    trueInputRadioButton.Enabled = false;
                    truePrintRadioButton.Enabled = false;
                    trueInputRadioButton.Checked = false;
                    truePrintRadioButton.Checked = false;
                    break;


                case 99:
                    trueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    trueComboBox.Items.Clear();
                    trueComboBox.Items.AddRange(printerSetting.ToArray());
                    KeyValue kv1 = new KeyValue();
                    kv1.key = "";
                    kv1.value = "ユーザ定義";
                    trueComboBox.Items.Add(kv1);
                    trueInputRadioButton.Enabled = false;
                    truePrintRadioButton.Enabled = false;
                    trueInputRadioButton.Checked = false;
                    truePrintRadioButton.Checked = false;
                    trueComboBox.SelectedIndex = 0;
                    trueComboBox.DropDownWidth = 420;
                    trueComboBox.DropDownHeight = 200;
                    break;


                // Layout item results default to print data and the first listed item.
                case 1: //PartnerRes.LayoutItemID:
                    trueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    trueComboBox.Items.Clear();
                    trueComboBox.Items.AddRange(items.ToArray());
                    trueInputRadioButton.Enabled = true;
                    truePrintRadioButton.Enabled = true;
                    truePrintRadioButton.Checked = true;
                    trueComboBox.DropDownWidth = 200;
                    if (items.Count > 0)
                    {
                        trueComboBox.SelectedIndex = 0;
                    }
                    break;


                case 2: //PartnerRes.TimeInfo:
                    trueComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    trueComboBox.Items.Clear();
                    trueComboBox.Items.AddRange(times.ToArray());
                    trueInputRadioButton.Enabled = false;
                    truePrintRadioButton.Enabled = false;
                    trueInputRadioButton.Checked = false;
                    truePrintRadioButton.Checked = false;
                    trueComboBox.SelectedIndex = 0;
                    trueComboBox.DropDownWidth = 200;
                    break;


                // The user-defined entry is added last, after index 0 is selected.
                case 3: //PartnerRes.PrinterInfo:
                    trueComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    trueComboBox.Items.Clear();
                    trueComboBox.Items.AddRange(printerInfo.ToArray());
                    trueInputRadioButton.Enabled = false;
                    truePrintRadioButton.Enabled = false;
                    trueInputRadioButton.Checked = false;
                    truePrintRadioButton.Checked = false;
                    trueComboBox.SelectedIndex = 0;
                    trueComboBox.DropDownWidth = 200;
                    KeyValue kv2 = new KeyValue();
                    kv2.key = "";
                    kv2.value = "ユーザ定義";
                    trueComboBox.Items.Add(kv2);
                    break;
            }
            MakeFormulaString();
        }

        /// <summary>
        /// Same as trueTypeComboBox_SelectedIndexChanged for the FALSE result.
        /// </summary>
        private void falseTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (falseTypeComboBox.SelectedIndex)
            {
                case 0: //PartnerRes.Custom:
                    falseComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    falseComboBox.Text = "";
                    falseComboBox.Items.Clear();
                    falseComboBox.Items.AddRange(datas.ToArray());
                    falseComboBox.DropDownWidth = 200;
                    falseInputRadioButton.Enabled = false;
                    falsePrintRadioButton.Enabled = false;
                    falseInputRadioButton.Checked = false;
                    falsePrintRadioButton.Checked = false;
                    break;

                case 99:
                    falseComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    falseComboBox.Items.Clear();
                    falseComboBox.Items.AddRange(printerSetting.ToArray());
                    KeyValue kv1 = new KeyValue();
                    kv1.key = "";
                    kv1.value = "ユーザ定義";
                    falseComboBox.Items.Add(kv1);
                    falseInputRadioButton.Enabled = false;
                    falsePrintRadioButton.Enabled = false;
                    falseInputRadioButton.Checked = false;
                    falsePrintRadioButton.Checked = false;
                    falseComboBox.SelectedIndex = 0;
                    falseComboBox.DropDownWidth = 420;
                    falseComboBox.DropDownHeight = 200;
                    break;


                case 1: //PartnerRes.LayoutItemID:
                    falseComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    falseComboBox.Items.Clear();
                    falseComboBox.Items.AddRange(items.ToArray());
                    falseInputRadioButton.Enabled = true;
                    falsePrintRadioButton.Enabled = true;
                    falsePrintRadioButton.Checked = true;
                    falseComboBox.DropDownWidth = 200;
                    if (items.Count > 0)
                    {
                        falseComboBox.SelectedIndex = 0;
                    }
                    break;


                case 2: //PartnerRes.TimeInfo:
                    falseComboBox.DropDownStyle = ComboBoxStyle.DropDown;
                    falseComboBox.Items.Clear();
                    falseComboBox.Items.AddRange(times.ToArray());
                    falseInputRadioButton.Enabled = false;
                    falsePrintRadioButton.Enabled = false;
                    falseInputRadioButton.Checked = false;
                    falsePrintRadioButton.Checked = false;
                    falseComboBox.SelectedIndex = 0;
                    falseComboBox.DropDownWidth = 200;
                    break;


                case 3: //PartnerRes.PrinterInfo:
                    falseComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    falseComboBox.Items.Clear();
                    falseComboBox.Items.AddRange(printerInfo.ToArray());
                    falseInputRadioButton.Enabled = false;
                    falsePrintRadioButton.Enabled = false;
                    falseInputRadioButton.Checked = false;
                    falsePrintRadioButton.Checked = false;
                    falseComboBox.SelectedIndex = 0;
                    falseComboBox.DropDownWidth = 200;
                    KeyValue kv2 = new KeyValue();
                    kv2.key = "";
                    kv2.value = "ユーザ定義";
                    falseComboBox.Items.Add(kv2);
                    break;
            }
            MakeFormulaString();
        }
        /// <summary>
        /// For a layout item whose dataLen is 0 or less, input data is disabled and print data
        /// forced; the formula is then rebuilt. The key came from items, so it refers to an item of
        /// ownerLayout.
        /// </summary>
        private void item1ComboBox_TextChanged(object sender, EventArgs e)
        {
            if (item1TypeComboBox.SelectedIndex == this.itemTypeLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item1ComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item1InputRadioButton.Enabled = false;
                        item1PrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item1InputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Same check for condition 2.
        /// </summary>
        private void item2ComboBox_TextChanged(object sender, EventArgs e)
        {
            if (item2TypeComboBox.SelectedIndex == this.itemTypeLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item2ComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item2InputRadioButton.Enabled = false;
                        item2PrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item2InputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Same check for condition 3.
        /// </summary>
        private void item3ComboBox_TextChanged(object sender, EventArgs e)
        {
            if (item3TypeComboBox.SelectedIndex == this.itemTypeLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item3ComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item3InputRadioButton.Enabled = false;
                        item3PrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item3InputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        /// <summary>
        /// Same dataLen check as the TextChanged handler, run on a selection change.
        /// </summary>
        private void item1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item1TypeComboBox.SelectedIndex == this.itemTypeLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item1ComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item1InputRadioButton.Enabled = false;
                        item1PrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item1InputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Selection change of condition 2, same as its TextChanged handler.
        /// </summary>
        private void item2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item2TypeComboBox.SelectedIndex == this.itemTypeLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item2ComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item2InputRadioButton.Enabled = false;
                        item2PrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item2InputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Selection change of condition 3, same as its TextChanged handler.
        /// </summary>
        private void item3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item3TypeComboBox.SelectedIndex == this.itemTypeLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item3ComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item3InputRadioButton.Enabled = false;
                        item3PrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item3InputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }
        /// <summary>
        /// Radio, operator, data length, ring and preset changes only rebuild the formula.
        /// </summary>
        private void item1InputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item2InputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item3InputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item1PrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item2PrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item3PrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        /// <summary>
        /// The operator is read by position in MakeFormulaString.
        /// </summary>
        private void op1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void op2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void op3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }







        /// <summary>
        /// Right-hand layout items follow the same dataLen rule as the left side.
        /// </summary>
        private void item1ValueComboBox_TextChanged(object sender, EventArgs e)
        {
            if (item1ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item1ValueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item1ValueInputRadioButton.Enabled = false;
                        item1ValuePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item1ValueInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        private void item2ValueComboBox_TextChanged(object sender, EventArgs e)
        {
            if (item2ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item2ValueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item2ValueInputRadioButton.Enabled = false;
                        item2ValuePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item2ValueInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        private void item3ValueComboBox_TextChanged(object sender, EventArgs e)
        {
            if (item3ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item3ValueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item3ValueInputRadioButton.Enabled = false;
                        item3ValuePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item3ValueInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        /// <summary>
        /// Right-hand radio changes only rebuild the formula.
        /// </summary>
        private void item1ValueInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item2ValueInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item3ValueInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item1ValuePrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item2ValuePrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void item3ValuePrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        /// <summary>
        /// Result type 1 is the layout item type, so the dataLen rule applies there.
        /// </summary>
        private void trueComboBox_TextChanged(object sender, EventArgs e)
        {
            if (trueTypeComboBox.SelectedIndex == 1 && ownerLayout != null)
            {
                KeyValue selectIt = trueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        trueInputRadioButton.Enabled = false;
                        truePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        trueInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        private void trueInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void truePrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        /// <summary>
        /// Same rule for the FALSE result.
        /// </summary>
        private void falseComboBox_TextChanged(object sender, EventArgs e)
        {
            if (falseTypeComboBox.SelectedIndex == 1 && ownerLayout != null)
            {
                KeyValue selectIt = falseComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        falseInputRadioButton.Enabled = false;
                        falsePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        falseInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        private void falseInputRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        private void falsePrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }


        /// <summary>
        /// Besides the dataLen rule for layout items, a special value shows its extra picker beside
        /// the value combo and narrows it: Z001 the data length box, Z005 the ring picker, Z006 the
        /// preset picker. With widths 165 and 70, the value combo becomes 165 - 70 - 5 = 90.
        /// </summary>
        private void item1ValueComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item1ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item1ValueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item1ValueInputRadioButton.Enabled = false;
                        item1ValuePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item1ValueInputRadioButton.Enabled = true;
                    }
                }
            }
            if (item1ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                // Z001
                if (item1ValueComboBox.SelectedIndex == 0)
                {
                    item1ValueComboBox.Width = (item1ValueTypeComboBox.Width - dataLengthNumericUpDown1.Width - 5);

                    dataLengthNumericUpDown1.Visible = true;
                    comNR1ComboBox.Visible = false;
                    presetGroup1ComboBox.Visible = false;
                }
                // Z005
                else if (item1ValueComboBox.SelectedIndex == 4)
                {
                    item1ValueComboBox.Width = (item1ValueTypeComboBox.Width - comNR1ComboBox.Width - 5);

                    dataLengthNumericUpDown1.Visible = false;
                    comNR1ComboBox.Visible = true;
                    presetGroup1ComboBox.Visible = false;
                }
                // Z006
                else if (item1ValueComboBox.SelectedIndex == 5)
                {
                    item1ValueComboBox.Width = (item1ValueTypeComboBox.Width - presetGroup1ComboBox.Width - 5);

                    dataLengthNumericUpDown1.Visible = false;
                    comNR1ComboBox.Visible = false;
                    presetGroup1ComboBox.Visible = true;
                }
                else
                {
                    // Other special values use the full width and hide every extra picker.
                    item1ValueComboBox.Width = item1ValueTypeComboBox.Width;

                    dataLengthNumericUpDown1.Visible = false;
                    comNR1ComboBox.Visible = false;
                    presetGroup1ComboBox.Visible = false;
                }
            }

            MakeFormulaString();
        }

        /// <summary>
        /// Same as item1ValueComboBox_SelectedIndexChanged for condition 2.
        /// </summary>
        private void item2ValueComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item2ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item2ValueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item2ValueInputRadioButton.Enabled = false;
                        item2ValuePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item2ValueInputRadioButton.Enabled = true;
                    }
                }
            }
            if (item2ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                // Z001
                if (item2ValueComboBox.SelectedIndex == 0)
                {
                    item2ValueComboBox.Width = (item2ValueTypeComboBox.Width - dataLengthNumericUpDown2.Width - 5);

                    dataLengthNumericUpDown2.Visible = true;
                    comNR2ComboBox.Visible = false;
                    presetGroup2ComboBox.Visible = false;
                }
                // Z005
                else if (item2ValueComboBox.SelectedIndex == 4)
                {
                    item2ValueComboBox.Width = (item2ValueTypeComboBox.Width - comNR2ComboBox.Width - 5);

                    dataLengthNumericUpDown2.Visible = false;
                    comNR2ComboBox.Visible = true;
                    presetGroup2ComboBox.Visible = false;
                }
                // Z006
                else if (item2ValueComboBox.SelectedIndex == 5)
                {
                    item2ValueComboBox.Width = (item2ValueTypeComboBox.Width - presetGroup2ComboBox.Width - 5);

                    dataLengthNumericUpDown2.Visible = false;
                    comNR2ComboBox.Visible = false;
                    presetGroup2ComboBox.Visible = true;
                }
                else
                {
                    item2ValueComboBox.Width = item2ValueTypeComboBox.Width;

                    dataLengthNumericUpDown2.Visible = false;
                    comNR2ComboBox.Visible = false;
                    presetGroup2ComboBox.Visible = false;
                }
            }

            MakeFormulaString();
        }

        /// <summary>
        /// Same as item1ValueComboBox_SelectedIndexChanged for condition 3.
        /// </summary>
        private void item3ValueComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (item3ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem && ownerLayout != null)
            {
                KeyValue selectIt = item3ValueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        item3ValueInputRadioButton.Enabled = false;
                        item3ValuePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        item3ValueInputRadioButton.Enabled = true;
                    }
                }
            }
            if (item3ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                // Z001
                if (item3ValueComboBox.SelectedIndex == 0)
                {
                    item3ValueComboBox.Width = (item3ValueTypeComboBox.Width - dataLengthNumericUpDown3.Width - 5);

                    dataLengthNumericUpDown3.Visible = true;
                    comNR3ComboBox.Visible = false;
                    presetGroup3ComboBox.Visible = false;
                }
                // Z005
                else if (item3ValueComboBox.SelectedIndex == 4)
                {
                    item3ValueComboBox.Width = (item3ValueTypeComboBox.Width - comNR3ComboBox.Width - 5);

                    dataLengthNumericUpDown3.Visible = false;
                    comNR3ComboBox.Visible = true;
                    presetGroup3ComboBox.Visible = false;
                }
                // Z006
                else if (item3ValueComboBox.SelectedIndex == 5)
                {
                    item3ValueComboBox.Width = (item3ValueTypeComboBox.Width - presetGroup3ComboBox.Width - 5);

                    dataLengthNumericUpDown3.Visible = false;
                    comNR3ComboBox.Visible = false;
                    presetGroup3ComboBox.Visible = true;
                }
                else
                {
                    item3ValueComboBox.Width = item3ValueTypeComboBox.Width;
                    dataLengthNumericUpDown3.Visible = false;
                    comNR3ComboBox.Visible = false;
                    presetGroup3ComboBox.Visible = false;
                }
            }

            MakeFormulaString();
        }

        /// <summary>
        /// Selection change of the TRUE result, same as its TextChanged handler.
        /// </summary>
        private void trueComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (trueTypeComboBox.SelectedIndex == 1 && ownerLayout != null)
            {
                KeyValue selectIt = trueComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        trueInputRadioButton.Enabled = false;
                        truePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        trueInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }

        /// <summary>
        /// Selection change of the FALSE result, same as its TextChanged handler.
        /// </summary>
        private void falseComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (falseTypeComboBox.SelectedIndex == 1 && ownerLayout != null)
            {
                KeyValue selectIt = falseComboBox.SelectedItem as KeyValue;
                if (selectIt != null)
                {
                    if (ownerLayout.items[selectIt.key].itemBase.dataLen <= 0)
                    {
                        falseInputRadioButton.Enabled = false;
                        falsePrintRadioButton.Checked = true;
                    }
                    else
                    {
                        falseInputRadioButton.Enabled = true;
                    }
                }
            }
            MakeFormulaString();
        }
        //
        // 式文字列作成
        private void MakeFormulaString()
        {
            // Builds a new Formula from the controls and shows it in the text box, returning at
            // once while refreshUI is set. The previous formula is read only to carry over
            // user-defined ids, which the lists cannot show.
            if (refreshUI == true)
                return;

            // Gives the lookups of the previous formula below an object to read.
            if (formula == null)
                formula = new Formula();

            // Built from scratch each time, so fields of the old formula that no control covers
            // are dropped.
            Formula f = new Formula();

            FormulaItem selectIt;
            FormulaResult formulaResult;

            
            //
            // 条件1
            selectIt = new FormulaItem();
            if (this.item1TypeComboBox.SelectedIndex == this.itemTypePrinterSetting)
            {
                selectIt.leftType = FormulaItemLeftTypeEnum.PrinterSetting;
                // The default printer setting is prefix "O" with value "000", split from the
                // literal by Substring(1) and [0].
                selectIt.leftValue = "O000".Substring(1);
                selectIt.leftValueEx = "O000"[0].ToString();
                // The last entry is the user-defined one: the previous first item's prefix and
                // value are kept if it was a printer setting whose key is not in oo1, otherwise
                // the default stays.
                if (item1ComboBox.SelectedIndex == (item1ComboBox.Items.Count - 1))
                {
                    if (formula.items.Count > 0)
                    {
                        if (formula.items[0].leftType == FormulaItemLeftTypeEnum.PrinterSetting)
                        {
                            if (!oo1.Contains(formula.items[0].leftValueEx + formula.items[0].leftValue))
                            {
                                selectIt.leftValue = formula.items[0].leftValue;
                                selectIt.leftValueEx = formula.items[0].leftValueEx;
                            }
                        }
                    }
                }
                else
                {
                    // A listed key is split into its first character as leftValueEx and the rest
                    // as leftValue, e.g. "O012" gives "O" and "012".
                    if (item1ComboBox.SelectedItem is KeyValue)
                    {
                        selectIt.leftValue = ((KeyValue)item1ComboBox.SelectedItem).key.Substring(1);
                        selectIt.leftValueEx = ((KeyValue)item1ComboBox.SelectedItem).key[0].ToString();
                    }
                }
            }
            if (this.isUseLayoutItem == true)
            {
                // leftType is set only from a checked radio button, while leftValue takes the item
                // id either way.
                if (this.item1TypeComboBox.SelectedIndex == this.itemTypeLayoutItem)
                {
                    if (item1ComboBox.SelectedItem is KeyValue)
                    {
                        if (item1InputRadioButton.Checked)
                        {
                            selectIt.leftType = FormulaItemLeftTypeEnum.ItemInputData;
                        }
                        else if (item1PrintRadioButton.Checked)
                        {
                            selectIt.leftType = FormulaItemLeftTypeEnum.ItemPrintData;
                        }

                        selectIt.leftValue = ((KeyValue)item1ComboBox.SelectedItem).key;
                    }
                }
            }
            // The time left side is the combo text, typed or picked.
            if (this.item1TypeComboBox.SelectedIndex == this.itemTypeTime)
            {
                selectIt.leftType = FormulaItemLeftTypeEnum.DateTime;
                selectIt.leftValue = item1ComboBox.Text;
            }
            // Printer info keeps only the part after the "H" prefix, default "000"; the
            // user-defined entry keeps a previous value that is not in hh1.
            if (this.item1TypeComboBox.SelectedIndex == this.itemTypePrinterInfo)
            {
                selectIt.leftType = FormulaItemLeftTypeEnum.PrinterInfo;
                selectIt.leftValue = "H000".Substring(1);
                if (item1ComboBox.SelectedIndex == (item1ComboBox.Items.Count - 1))
                {
                    if (formula.items.Count > 0)
                    {
                        if (formula.items[0].leftType == FormulaItemLeftTypeEnum.PrinterInfo)
                        {
                            if (!hh1.Contains("H" + formula.items[0].leftValue))
                            {
                                selectIt.leftValue = formula.items[0].leftValue;
                            }
                        }
                    }
                }
                else
                {
                    if (item1ComboBox.SelectedItem is KeyValue)
                    {
                        selectIt.leftValue = ((KeyValue)item1ComboBox.SelectedItem).key.Substring(1);
                    }
                }
            }
            // Combo position to method; the order must match the operator items.
            switch (this.op1ComboBox.SelectedIndex)
            {
                case 0:
                    selectIt.method = FormulaMethodEnum.Equal;
                    break;

                case 1:
                    selectIt.method = FormulaMethodEnum.NotEqual;
                    break;

                case 2:
                    selectIt.method = FormulaMethodEnum.MoreOrEqual;
                    break;

                case 3:
                    selectIt.method = FormulaMethodEnum.More;
                    break;

                case 4:
                    selectIt.method = FormulaMethodEnum.LessOrEqual;
                    break;

                case 5:
                    selectIt.method = FormulaMethodEnum.Less;
                    break;
            }
            // The custom right side is the combo text, possibly empty.
            if (this.item1ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                selectIt.rightType = FormulaItemRightTypeEnum.Custom;
                selectIt.rightValue = item1ValueComboBox.Text;
            }
            if (this.isUseLayoutItem == true)
            {
                if (this.item1ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem)
                {
                    // With no item selected, the layout-item right side is not set.
                    if (item1ValueComboBox.SelectedIndex >= 0)
                    {
                        if (item1ValueInputRadioButton.Checked)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.ItemInputData;
                        }
                        else if (item1ValuePrintRadioButton.Checked)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.ItemPrintData;
                        }
                        selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key;
                    }
                }
            }
            if (this.item1ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
            {
                // The user-defined special value defaults to "000" and keeps the previous first
                // item's value when that was Special_Custom and "Z" plus it is not in zz1.
                if (item1ValueComboBox.SelectedIndex == (item1ValueComboBox.Items.Count - 1))
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_Custom;
                    selectIt.rightValue = "000";
                    // 既存読込み
                    if (formula.items.Count > 0)
                    {
                        if (formula.items[0].rightType == FormulaItemRightTypeEnum.Special_Custom)
                        {
                            if (!zz1.Contains("Z" + formula.items[0].rightValue))
                            {
                                selectIt.rightValue = formula.items[0].rightValue;
                            }
                        }
                    }
                }
                // Z001
                else if (item1ValueComboBox.SelectedIndex == 0)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_DataLen;
                    selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key.Substring(1);
                    // Z001 stores its key without the "Z" as rightValue and the data length as
                    // rightValueEx, e.g. 12 gives "12".
                    selectIt.rightValueEx = dataLengthNumericUpDown1.Value.ToString();
                }
                // Z002
                else if (item1ValueComboBox.SelectedIndex == 1)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_LeapYear;
                    selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key.Substring(1);
                }
                // Z003
                else if (item1ValueComboBox.SelectedIndex == 2)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_NONPLU;
                    selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key.Substring(1);
                }
                // Z004
                else if (item1ValueComboBox.SelectedIndex == 3)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_PresetLastTime;
                    selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key.Substring(1);
                }
                // Z005
                else if (item1ValueComboBox.SelectedIndex == 4)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_ComNumberRingLastTime;
                    selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key.Substring(1);
                    // Z005 stores the chosen ring key as rightValueEx, or an empty string when no
                    // ring is picked.
                    selectIt.rightValueEx = comNR1ComboBox.SelectedItem == null ? "" : ((KeyValue)comNR1ComboBox.SelectedItem).key;
                }
                // Z006
                else if (item1ValueComboBox.SelectedIndex == 5)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Special_PresetGroup;
                    selectIt.rightValue = ((KeyValue)item1ValueComboBox.SelectedItem).key.Substring(1);
                    // Z006 stores the chosen group key, or an empty string when no group is
                    // picked.
                    selectIt.rightValueEx = presetGroup1ComboBox.SelectedItem == null ? "" : ((KeyValue)presetGroup1ComboBox.SelectedItem).key;
                }
            }

            // Condition 1 is added whatever the links say.
            f.items.Add(selectIt);

            //
            // 条件2
            if (andOr1ComboBox.SelectedIndex > 0)
            {
                // Condition 2 is built only when the first link is set; its link field carries And
                // or Or.
                selectIt = new FormulaItem();

                switch (andOr1ComboBox.SelectedIndex)
                {
                    case 1:
                        selectIt.link = FormulaItemLinkEnum.And;
                        break;

                    case 2:
                        selectIt.link = FormulaItemLinkEnum.Or;
                        break;
                }
                // Condition 2 is read like condition 1 but falls back on the previous formula's
                // second item.
                if (this.item2TypeComboBox.SelectedIndex == this.itemTypePrinterSetting)
                {
                    selectIt.leftType = FormulaItemLeftTypeEnum.PrinterSetting;
                    selectIt.leftValue = "O000".Substring(1);
                    selectIt.leftValueEx = "O000"[0].ToString();
                    if (item2ComboBox.SelectedIndex == (item2ComboBox.Items.Count - 1))
                    {
                        if (formula.items.Count > 1)
                        {
                            if (formula.items[1].leftType == FormulaItemLeftTypeEnum.PrinterSetting)
                            {
                                if (!oo1.Contains(formula.items[1].leftValueEx + formula.items[1].leftValue))
                                {
                                    selectIt.leftValue = formula.items[1].leftValue;
                                    selectIt.leftValueEx = formula.items[1].leftValueEx;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (item2ComboBox.SelectedItem is KeyValue)
                        {
                            selectIt.leftValue = ((KeyValue)item2ComboBox.SelectedItem).key.Substring(1);
                            selectIt.leftValueEx = ((KeyValue)item2ComboBox.SelectedItem).key[0].ToString();
                        }
                    }
                }
                if (this.isUseLayoutItem == true)
                {
                    if (this.item2TypeComboBox.SelectedIndex == this.itemTypeLayoutItem)
                    {
                        if (item2ComboBox.SelectedItem is KeyValue)
                        {
                            if (item2InputRadioButton.Checked)
                            {
                                selectIt.leftType = FormulaItemLeftTypeEnum.ItemInputData;
                            }
                            else if (item2PrintRadioButton.Checked)
                            {
                                selectIt.leftType = FormulaItemLeftTypeEnum.ItemPrintData;
                            }
                            selectIt.leftValue = ((KeyValue)item2ComboBox.SelectedItem).key;
                        }
                    }
                }
                if (this.item2TypeComboBox.SelectedIndex == this.itemTypeTime)
                {
                    selectIt.leftType = FormulaItemLeftTypeEnum.DateTime;
                    selectIt.leftValue = item2ComboBox.Text;
                }
                if (this.item2TypeComboBox.SelectedIndex == this.itemTypePrinterInfo)
                {
                    selectIt.leftType = FormulaItemLeftTypeEnum.PrinterInfo;
                    selectIt.leftValue = "H000".Substring(1);
                    if (item2ComboBox.SelectedIndex == (item2ComboBox.Items.Count - 1))
                    {
                        if (formula.items.Count > 1)
                        {
                            if (formula.items[1].leftType == FormulaItemLeftTypeEnum.PrinterInfo)
                            {
                                if (!hh1.Contains("H" + formula.items[1].leftValue))
                                {
                                    selectIt.leftValue = formula.items[1].leftValue;
                                }
                            }
                        }
                    }
                    else
                    {
                        if (item2ComboBox.SelectedItem is KeyValue)
                        {
                            selectIt.leftValue = ((KeyValue)item2ComboBox.SelectedItem).key.Substring(1);
                        }
                    }
                }
                // Same operator positions as condition 1.
                switch (this.op2ComboBox.SelectedIndex)
                {
                    case 0:
                        selectIt.method = FormulaMethodEnum.Equal;
                        break;

                    case 1:
                        selectIt.method = FormulaMethodEnum.NotEqual;
                        break;

                    case 2:
                        selectIt.method = FormulaMethodEnum.MoreOrEqual;
                        break;

                    case 3:
                        selectIt.method = FormulaMethodEnum.More;
                        break;

                    case 4:
                        selectIt.method = FormulaMethodEnum.LessOrEqual;
                        break;

                    case 5:
                        selectIt.method = FormulaMethodEnum.Less;
                        break;
                }
                if (this.item2ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
                {
                    selectIt.rightType = FormulaItemRightTypeEnum.Custom;
                    selectIt.rightValue = item2ValueComboBox.Text;
                }
                if (this.isUseLayoutItem == true)
                {
                    if (this.item2ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem)
                    {
                        if (item2ValueComboBox.SelectedIndex >= 0)
                        {
                            if (item2ValueInputRadioButton.Checked)
                            {
                                selectIt.rightType = FormulaItemRightTypeEnum.ItemInputData;
                            }
                            else if (item2ValuePrintRadioButton.Checked)
                            {
                                selectIt.rightType = FormulaItemRightTypeEnum.ItemPrintData;
                            }
                            selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key;
                        }
                    }
                }
                // User-defined special value of condition 2, checked against the previous second
                // item.
                if (this.item2ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
                {
                    if (item2ValueComboBox.SelectedIndex == (item2ValueComboBox.Items.Count - 1))
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_Custom;
                        selectIt.rightValue = "000";
                        // 既存読込み
                        if (formula.items.Count > 1)
                        {
                            if (formula.items[1].rightType == FormulaItemRightTypeEnum.Special_Custom)
                            {
                                if (!zz1.Contains("Z" + formula.items[1].rightValue))
                                {
                                    selectIt.rightValue = formula.items[1].rightValue;
                                }
                            }
                        }
                    }
                    // Z001
                    else if (item2ValueComboBox.SelectedIndex == 0)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_DataLen;
                        selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key.Substring(1);
                        selectIt.rightValueEx = dataLengthNumericUpDown2.Value.ToString();
                    }
                    // Z002
                    else if (item2ValueComboBox.SelectedIndex == 1)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_LeapYear;
                        selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key.Substring(1);
                    }
                    // Z003
                    else if (item2ValueComboBox.SelectedIndex == 2)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_NONPLU;
                        selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key.Substring(1);
                    }
                    // Z004
                    else if (item2ValueComboBox.SelectedIndex == 3)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_PresetLastTime;
                        selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key.Substring(1);
                    }
                    // Z005
                    else if (item2ValueComboBox.SelectedIndex == 4)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_ComNumberRingLastTime;
                        selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key.Substring(1);
                        selectIt.rightValueEx = comNR2ComboBox.SelectedItem == null ? "" : ((KeyValue)comNR2ComboBox.SelectedItem).key;
                    }
                    // Z006
                    else if (item2ValueComboBox.SelectedIndex == 5)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Special_PresetGroup;
                        selectIt.rightValue = ((KeyValue)item2ValueComboBox.SelectedItem).key.Substring(1);
                        selectIt.rightValueEx = presetGroup2ComboBox.SelectedItem == null ? "" : ((KeyValue)presetGroup2ComboBox.SelectedItem).key;
                    }
                }

                // Condition 2 is added only inside this branch.
                f.items.Add(selectIt);

                //
                // 条件3
                if (this.andOr2ComboBox.SelectedIndex > 0)
                {
                    // Nested under condition 2, so condition 3 is built only when both links are
                    // set.
                    selectIt = new FormulaItem();

                    switch (andOr2ComboBox.SelectedIndex)
                    {
                        case 1:
                            selectIt.link = FormulaItemLinkEnum.And;
                            break;

                        case 2:
                            selectIt.link = FormulaItemLinkEnum.Or;
                            break;
                    }
                    // Condition 3 falls back on the previous formula's third item.
                    if (this.item3TypeComboBox.SelectedIndex == this.itemTypePrinterSetting)
                    {
                        selectIt.leftType = FormulaItemLeftTypeEnum.PrinterSetting;
                        selectIt.leftValue = "O000".Substring(1);
                        selectIt.leftValueEx = "O000"[0].ToString();
                        if (item3ComboBox.SelectedIndex == (item3ComboBox.Items.Count - 1))
                        {
                            if (formula.items.Count > 2)
                            {
                                if (formula.items[2].leftType == FormulaItemLeftTypeEnum.PrinterSetting)
                                {
                                    if (!oo1.Contains(formula.items[2].leftValueEx + formula.items[2].leftValue))
                                    {
                                        selectIt.leftValue = formula.items[2].leftValue;
                                        selectIt.leftValueEx = formula.items[2].leftValueEx;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (item3ComboBox.SelectedItem is KeyValue)
                            {
                                selectIt.leftValue = ((KeyValue)item3ComboBox.SelectedItem).key.Substring(1);
                                selectIt.leftValueEx = ((KeyValue)item3ComboBox.SelectedItem).key[0].ToString();
                            }
                        }
                    }
                    if (this.isUseLayoutItem == true)
                    {
                        if (this.item3TypeComboBox.SelectedIndex == this.itemTypeLayoutItem)
                        {
                            if (item3ComboBox.SelectedItem is KeyValue)
                            {
                                if (item3InputRadioButton.Checked)
                                {
                                    selectIt.leftType = FormulaItemLeftTypeEnum.ItemInputData;
                                }
                                else if (item3PrintRadioButton.Checked)
                                {
                                    selectIt.leftType = FormulaItemLeftTypeEnum.ItemPrintData;
                                }
                                selectIt.leftValue = ((KeyValue)item3ComboBox.SelectedItem).key;
                            }
                        }
                    }
                    if (this.item3TypeComboBox.SelectedIndex == this.itemTypeTime)
                    {
                        selectIt.leftType = FormulaItemLeftTypeEnum.DateTime;
                        selectIt.leftValue = item3ComboBox.Text;
                    }
                    if (this.item3TypeComboBox.SelectedIndex == this.itemTypePrinterInfo)
                    {
                        selectIt.leftType = FormulaItemLeftTypeEnum.PrinterInfo;
                        selectIt.leftValue = "H000".Substring(1);
                        if (item3ComboBox.SelectedIndex == (item3ComboBox.Items.Count - 1))
                        {
                            if (formula.items.Count > 2)
                            {
                                if (formula.items[2].leftType == FormulaItemLeftTypeEnum.PrinterInfo)
                                {
                                    if (!hh1.Contains("H" + formula.items[2].leftValue))
                                    {
                                        selectIt.leftValue = formula.items[2].leftValue;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (item3ComboBox.SelectedItem is KeyValue)
                            {
                                selectIt.leftValue = ((KeyValue)item3ComboBox.SelectedItem).key.Substring(1);
                            }
                        }
                    }
                    switch (this.op3ComboBox.SelectedIndex)
                    {
                        case 0:
                            selectIt.method = FormulaMethodEnum.Equal;
                            break;

                        case 1:
                            selectIt.method = FormulaMethodEnum.NotEqual;
                            break;

                        case 2:
                            selectIt.method = FormulaMethodEnum.MoreOrEqual;
                            break;

                        case 3:
                            selectIt.method = FormulaMethodEnum.More;
                            break;

                        case 4:
                            selectIt.method = FormulaMethodEnum.LessOrEqual;
                            break;

                        case 5:
                            selectIt.method = FormulaMethodEnum.Less;
                            break;
                    }
                    if (this.item3ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
                    {
                        selectIt.rightType = FormulaItemRightTypeEnum.Custom;
                        selectIt.rightValue = item3ValueComboBox.Text;
                    }
                    if (this.isUseLayoutItem == true)
                    {
                        if (this.item3ValueTypeComboBox.SelectedIndex == this.itemValueLayoutItem)
                        {
                            if (item3ValueComboBox.SelectedIndex >= 0)
                            {
                                if (item3ValueInputRadioButton.Checked)
                                {
                                    selectIt.rightType = FormulaItemRightTypeEnum.ItemInputData;
                                }
                                else if (item3ValuePrintRadioButton.Checked)
                                {
                                    selectIt.rightType = FormulaItemRightTypeEnum.ItemPrintData;
                                }
                                selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key;
                            }
                        }
                    }
                    // User-defined special value of condition 3, checked against the previous
                    // third item.
                    if (this.item3ValueTypeComboBox.SelectedIndex == this.itemValueSpecial)
                    {
                        if (item3ValueComboBox.SelectedIndex == (item3ValueComboBox.Items.Count - 1))
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_Custom;
                            selectIt.rightValue = "000";
                            // 既存読込み
                            if (formula.items.Count > 2)
                            {
                                if (formula.items[2].rightType == FormulaItemRightTypeEnum.Special_Custom)
                                {
                                    if (!zz1.Contains("Z" + formula.items[2].rightValue))
                                    {
                                        selectIt.rightValue = formula.items[2].rightValue;
                                    }
                                }
                            }
                        }
                        // Z001
                        else if (item3ValueComboBox.SelectedIndex == 0)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_DataLen;
                            selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key.Substring(1);
                            selectIt.rightValueEx = dataLengthNumericUpDown3.Value.ToString();
                        }
                        // Z002
                        else if (item3ValueComboBox.SelectedIndex == 1)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_LeapYear;
                            selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key.Substring(1);
                        }
                        // Z003
                        else if (item3ValueComboBox.SelectedIndex == 2)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_NONPLU;
                            selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key.Substring(1);
                        }
                        // Z004
                        else if (item3ValueComboBox.SelectedIndex == 3)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_PresetLastTime;
                            selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key.Substring(1);
                        }
                        // Z005
                        else if (item3ValueComboBox.SelectedIndex == 4)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_ComNumberRingLastTime;
                            selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key.Substring(1);
                            selectIt.rightValueEx = comNR3ComboBox.SelectedItem == null ? "" : ((KeyValue)comNR3ComboBox.SelectedItem).key;
                        }
                        // Z006
                        else if (item3ValueComboBox.SelectedIndex == 5)
                        {
                            selectIt.rightType = FormulaItemRightTypeEnum.Special_PresetGroup;
                            selectIt.rightValue = ((KeyValue)item3ValueComboBox.SelectedItem).key.Substring(1);
                            selectIt.rightValueEx = presetGroup3ComboBox.SelectedItem == null ? "" : ((KeyValue)presetGroup3ComboBox.SelectedItem).key;
                        }
                    }

                    f.items.Add(selectIt);
                }
            }


            // True確認
            if (this.rstPanel.Visible)
            {
                // Results are built only while rstPanel is visible; in formula-check mode the
                // built formula gets no TRUE or FALSE part here.
                formulaResult = new FormulaResult();

                switch (this.trueTypeComboBox.SelectedIndex)
                {
                    case 0: //PartnerRes.Custom:
                        formulaResult.type = FormulaResultTypeEnum.Custom;
                        formulaResult.value = trueComboBox.Text;
                        break;


                    case 1: //PartnerRes.LayoutItemID:
                        if (trueComboBox.SelectedItem is KeyValue)
                        {
                            if (trueInputRadioButton.Checked)
                            {
                                formulaResult.type = FormulaResultTypeEnum.ItemInputData;
                            }
                            else if (truePrintRadioButton.Checked)
                            {
                                formulaResult.type = FormulaResultTypeEnum.ItemPrintData;
                            }

                            // The layout item result stores the item id; with no item selected,
                            // type and value are not set.
                            formulaResult.value = ((KeyValue)trueComboBox.SelectedItem).key;
                        }
                        break;


                    case 2: //PartnerRes.TimeInfo:
                        formulaResult.type = FormulaResultTypeEnum.DateTime;
                        formulaResult.value = trueComboBox.Text;
                        break;


                    case 3: //PartnerRes.PrinterInfo:
                        formulaResult.type = FormulaResultTypeEnum.PrinterInfo;
                        formulaResult.value = "H000".Substring(1);
                        // The user-defined printer info entry keeps the previous TRUE value when
                        // "H" plus it is not in hh1; otherwise "000" is used.
                        if (trueComboBox.SelectedIndex == (trueComboBox.Items.Count - 1))
                        {
                            if (formula.rstTrue != null)
                            {
                                if (!hh1.Contains("H" + formula.rstTrue.value))
                                {
                                    formulaResult.value = formula.rstTrue.value;
                                }
                            }
                        }
                        else
                        {
                            if (trueComboBox.SelectedItem is KeyValue)
                            {
                                formulaResult.value = ((KeyValue)trueComboBox.SelectedItem).key.Substring(1); ;
                            }
                        }
                        break;
                }
                // The TRUE result is stored before the FALSE one is built.
                f.rstTrue = formulaResult;


                //
                // False確認
                formulaResult = new FormulaResult();

                // FALSE result, read the same way as TRUE.
                switch (this.falseTypeComboBox.SelectedIndex)
                {
                    case 0: //PartnerRes.Custom:
                        formulaResult.type = FormulaResultTypeEnum.Custom;
                        formulaResult.value = falseComboBox.Text;
                        break;

                    case 1: //PartnerRes.LayoutItemID:
                        if (falseComboBox.SelectedItem is KeyValue)
                        {
                            if (falseInputRadioButton.Checked)
                            {
                                formulaResult.type = FormulaResultTypeEnum.ItemInputData;
                            }
                            else if (falsePrintRadioButton.Checked)
                            {
                                formulaResult.type = FormulaResultTypeEnum.ItemPrintData;
                            }

                            formulaResult.value = ((KeyValue)falseComboBox.SelectedItem).key;
                        }
                        break;


                    case 2: //PartnerRes.TimeInfo:
                        formulaResult.type = FormulaResultTypeEnum.DateTime;
                        formulaResult.value = falseComboBox.Text;
                        break;


                    case 3: //PartnerRes.PrinterInfo:
                        formulaResult.type = FormulaResultTypeEnum.PrinterInfo;
                        formulaResult.value = "H000".Substring(1);
                        // Same user-defined fallback, against the previous FALSE value.
                        if (falseComboBox.SelectedIndex == (falseComboBox.Items.Count - 1))
                        {
                            if (formula.rstFalse != null)
                            {
                                if (!hh1.Contains("H" + formula.rstFalse.value))
                                {
                                    formulaResult.value = formula.rstFalse.value;
                                }
                            }
                        }
                        else
                        {
                            if (falseComboBox.SelectedItem is KeyValue)
                            {
                                formulaResult.value = ((KeyValue)falseComboBox.SelectedItem).key.Substring(1);
                            }
                        }
                        break;
                }
                f.rstFalse = formulaResult;
            }



            // The built formula replaces the old one before the text is written.
            formula = f;
            // With makeString set, the TextChanged handler still parses the text and stores its
            // parsed copy in formula, but RefreshFormulaUI returns early, so the controls being
            // edited are not rewritten.
            makeString = true;
            formulaTextBox.Text = formula.ToDisplayString();
            makeString = false;
        }
        #endregion
        /// <summary>
        /// Accepts the dialog: a non-empty text must pass Formula.CheckDisplayString, and its
        /// stored form must fit in maxLength as measured by et. Custom values in use are then added
        /// to the static datas history before OK is returned; a failed check shows a message and
        /// keeps the form open.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            if (formulaTextBox.Text != "")
            {
                // Validated with the same managers and layout used for parsing.
                if (!Formula.CheckDisplayString(formulaTextBox.Text, presetGroupManager, numberRingManager, ownerLayout))
                {
                    // 失敗
                    MessageBox.Show("不正な条件です。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    return;
                }
            }
            // maxLength 0 or less turns the size check off; with 64, a stored string measuring 65
            // is refused.
            if (this.maxLength > 0 && !string.IsNullOrEmpty(formulaTextBox.Text))
            {
                Formula formula = Formula.FromDisplayString(formulaTextBox.Text, presetGroupManager, numberRingManager, ownerLayout);
                String formulaString = formula.ToFormulaString();
                if (this.et.GetLength(formulaString) > this.maxLength)
                {
                    MessageBox.Show(string.Format("最大桁数（{0}バイト）を超えました！", this.maxLength), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
            }
            // Only custom-typed right sides and results enter the history; duplicates and empty
            // texts are skipped.
            if (item1ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                if (item1ValueComboBox.Text != "")
                {
                    if (!datas.Contains(item1ValueComboBox.Text))
                    {
                        datas.Add(item1ValueComboBox.Text);
                    }
                }
            }
            if (item2ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                if (item2ValueComboBox.Text != "")
                {
                    if (!datas.Contains(item2ValueComboBox.Text))
                    {
                        datas.Add(item2ValueComboBox.Text);
                    }
                }
            }
            if (item3ValueTypeComboBox.SelectedIndex == this.itemValueCustom)
            {
                if (item3ValueComboBox.Text != "")
                {
                    if (!datas.Contains(item3ValueComboBox.Text))
                    {
                        datas.Add(item3ValueComboBox.Text);
                    }
                }
            }
            if (trueTypeComboBox.SelectedIndex == 0) //PartnerRes.Custom)
            {
                if (trueComboBox.Text != "")
                {
                    if (!datas.Contains(trueComboBox.Text))
                    {
                        datas.Add(trueComboBox.Text);
                    }
                }
            }
            if (falseTypeComboBox.SelectedIndex == 0) //PartnerRes.Custom)
            {
                if (falseComboBox.Text != "")
                {
                    if (!datas.Contains(falseComboBox.Text))
                    {
                        datas.Add(falseComboBox.Text);
                    }
                }
            }

            // OK is returned only after every check above has passed.
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Cancel returns without validating or touching the history.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Resets the type combos and clears the text box when the form closes.
        /// </summary>
        private void FormulaInputForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // 再帰呼び出しを避ける
            {
                // refreshUI keeps the handlers from rebuilding the formula while the types are
                // cleared.
                refreshUI = true;


                item1ValueTypeComboBox.SelectedIndex = -1;
                item2ValueTypeComboBox.SelectedIndex = -1;
                item3ValueTypeComboBox.SelectedIndex = -1;
                trueTypeComboBox.SelectedIndex = -1;
                falseTypeComboBox.SelectedIndex = -1;
                refreshUI = false;

                // bclose makes the TextChanged handler return before nulling formula, so
                // GetFormula and GetFormulaDisplay still return the edited formula after closing.
                bclose = true;
                formulaTextBox.Text = "";
                bclose = false;
            }
        }
        /// <summary>
        /// Data length changes rebuild the formula with the new rightValueEx.
        /// </summary>
        private void dataLengthNumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        private void dataLengthNumericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        private void dataLengthNumericUpDown3_ValueChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        /// <summary>
        /// Ring choices are read as rightValueEx in MakeFormulaString.
        /// </summary>
        private void comNR1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        private void comNR2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        private void comNR3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        /// <summary>
        /// Preset group choices are read as rightValueEx in MakeFormulaString.
        /// </summary>
        private void presetGroup1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        private void presetGroup2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }
        private void presetGroup3ComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            MakeFormulaString();
        }

        /// <summary>
        /// Applies the colour and font settings to the form, both buttons, the four panels and the
        /// text box; the constructor calls it with the current setting.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetControls(f1panel);
            setting.SetControls(f2panel);
            setting.SetControls(f3panel);
            setting.SetControls(rstPanel);
            setting.SetTextBox(formulaTextBox);
            setting.SetFont(this);
        }

        /// <summary>
        /// Fills the controls from the formula set before the form was shown.
        /// </summary>
        private void FormulaInputForm_Shown(object sender, EventArgs e)
        {
            RefreshFormulaUI();
        }





        /// <summary>
        /// Releases the component container when disposing, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls. It fixes the item order of the type, operator and
        /// link combos that the index fields and literal positions in this class rely on, limits
        /// the data length boxes to 0..2000 starting at 1, and wires each control's event to its
        /// handler.
        /// </summary>
        private void InitializeComponent()
        {
            errorLabel = new System.Windows.Forms.Label();
            cancelButton = new System.Windows.Forms.Button();
            okButton = new System.Windows.Forms.Button();
            formulaTextBox = new System.Windows.Forms.TextBox();
            item2ValueComboBox = new neoXPartner.PartnerComboBox();
            item2ValueInputRadioButton = new System.Windows.Forms.RadioButton();
            item2ValueTypeComboBox = new neoXPartner.PartnerComboBox();
            item2ValuePrintRadioButton = new System.Windows.Forms.RadioButton();
            dataLengthNumericUpDown2 = new neoXPartner.PartnerNumericUpDown();
            presetGroup2ComboBox = new neoXPartner.PartnerComboBox();
            comNR2ComboBox = new neoXPartner.PartnerComboBox();
            item2InputRadioButton = new System.Windows.Forms.RadioButton();
            item2TypeComboBox = new neoXPartner.PartnerComboBox();
            item2ComboBox = new neoXPartner.PartnerComboBox();
            item2PrintRadioButton = new System.Windows.Forms.RadioButton();
            op2ComboBox = new neoXPartner.PartnerComboBox();
            falseInputRadioButton = new System.Windows.Forms.RadioButton();
            falseTypeComboBox = new neoXPartner.PartnerComboBox();
            falseComboBox = new neoXPartner.PartnerComboBox();
            falsePrintRadioButton = new System.Windows.Forms.RadioButton();
            trueInputRadioButton = new System.Windows.Forms.RadioButton();
            trueTypeComboBox = new neoXPartner.PartnerComboBox();
            trueComboBox = new neoXPartner.PartnerComboBox();
            truePrintRadioButton = new System.Windows.Forms.RadioButton();
            andOr1ComboBox = new neoXPartner.PartnerComboBox();
            item1ValueComboBox = new neoXPartner.PartnerComboBox();
            item1ValueInputRadioButton = new System.Windows.Forms.RadioButton();
            item1ValueTypeComboBox = new neoXPartner.PartnerComboBox();
            item1ValuePrintRadioButton = new System.Windows.Forms.RadioButton();
            dataLengthNumericUpDown1 = new neoXPartner.PartnerNumericUpDown();
            presetGroup1ComboBox = new neoXPartner.PartnerComboBox();
            comNR1ComboBox = new neoXPartner.PartnerComboBox();
            item1InputRadioButton = new System.Windows.Forms.RadioButton();
            item1TypeComboBox = new neoXPartner.PartnerComboBox();
            item1ComboBox = new neoXPartner.PartnerComboBox();
            item1PrintRadioButton = new System.Windows.Forms.RadioButton();
            op1ComboBox = new neoXPartner.PartnerComboBox();
            andOr2ComboBox = new neoXPartner.PartnerComboBox();
            item3ValueComboBox = new neoXPartner.PartnerComboBox();
            item3ValueInputRadioButton = new System.Windows.Forms.RadioButton();
            item3ValueTypeComboBox = new neoXPartner.PartnerComboBox();
            item3ValuePrintRadioButton = new System.Windows.Forms.RadioButton();
            dataLengthNumericUpDown3 = new neoXPartner.PartnerNumericUpDown();
            presetGroup3ComboBox = new neoXPartner.PartnerComboBox();
            comNR3ComboBox = new neoXPartner.PartnerComboBox();
            item3InputRadioButton = new System.Windows.Forms.RadioButton();
            item3TypeComboBox = new neoXPartner.PartnerComboBox();
            item3ComboBox = new neoXPartner.PartnerComboBox();
            item3PrintRadioButton = new System.Windows.Forms.RadioButton();
            op3ComboBox = new neoXPartner.PartnerComboBox();
            this.f1panel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.f2panel = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.f3panel = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.rstPanel = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label6 = new System.Windows.Forms.Label();
            this.panel5 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel8 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.dataLengthNumericUpDown2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLengthNumericUpDown1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLengthNumericUpDown3)).BeginInit();
            this.f1panel.SuspendLayout();
            this.f2panel.SuspendLayout();
            this.f3panel.SuspendLayout();
            this.rstPanel.SuspendLayout();
            this.panel6.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel7.SuspendLayout();
            this.panel8.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorLabel
            // 
            this.errorLabel.AutoSize = true;
            this.errorLabel.ForeColor = System.Drawing.Color.Red;
            this.errorLabel.Location = new System.Drawing.Point(8, 435);
            this.errorLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(0, 15);
            this.errorLabel.TabIndex = 7;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(1266, 381);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 29);
            this.cancelButton.TabIndex = 6;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(1172, 381);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 29);
            this.okButton.TabIndex = 5;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // formulaTextBox
            // 
            this.formulaTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.formulaTextBox.Location = new System.Drawing.Point(12, 308);
            this.formulaTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.formulaTextBox.Multiline = true;
            this.formulaTextBox.Name = "formulaTextBox";
            this.formulaTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.formulaTextBox.Size = new System.Drawing.Size(1342, 65);
            this.formulaTextBox.TabIndex = 4;
            this.formulaTextBox.TextChanged += new System.EventHandler(this.formulaTextBox_TextChanged);
            // 
            // item2ValueComboBox
            // 
            this.item2ValueComboBox.DropDownHeight = 200;
            this.item2ValueComboBox.DropDownWidth = 200;
            this.item2ValueComboBox.FormattingEnabled = true;
            this.item2ValueComboBox.IntegralHeight = false;
            this.item2ValueComboBox.Location = new System.Drawing.Point(234, 55);
            this.item2ValueComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item2ValueComboBox.Name = "item2ValueComboBox";
            this.item2ValueComboBox.Size = new System.Drawing.Size(88, 23);
            this.item2ValueComboBox.TabIndex = 1;
            this.item2ValueComboBox.SelectedIndexChanged += new System.EventHandler(this.item2ValueComboBox_SelectedIndexChanged);
            this.item2ValueComboBox.TextChanged += new System.EventHandler(this.item2ValueComboBox_TextChanged);
            // 
            // item2ValueInputRadioButton
            // 
            this.item2ValueInputRadioButton.AutoSize = true;
            this.item2ValueInputRadioButton.Location = new System.Drawing.Point(4, 4);
            this.item2ValueInputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item2ValueInputRadioButton.Name = "item2ValueInputRadioButton";
            this.item2ValueInputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item2ValueInputRadioButton.TabIndex = 2;
            this.item2ValueInputRadioButton.TabStop = true;
            this.item2ValueInputRadioButton.Text = "入力データ";
            this.item2ValueInputRadioButton.UseVisualStyleBackColor = true;
            this.item2ValueInputRadioButton.CheckedChanged += new System.EventHandler(this.item2ValueInputRadioButton_CheckedChanged);
            // 
            // item2ValueTypeComboBox
            // 
            this.item2ValueTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.item2ValueTypeComboBox.FormattingEnabled = true;
            this.item2ValueTypeComboBox.Items.AddRange(new object[] {
            "ユーザ定義",
            "レイアウト項目ID",
            "特別条件"});
            this.item2ValueTypeComboBox.Location = new System.Drawing.Point(234, 27);
            this.item2ValueTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item2ValueTypeComboBox.Name = "item2ValueTypeComboBox";
            this.item2ValueTypeComboBox.Size = new System.Drawing.Size(165, 23);
            this.item2ValueTypeComboBox.TabIndex = 0;
            this.item2ValueTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.item2ValueTypeComboBox_SelectedIndexChanged);
            // 
            // item2ValuePrintRadioButton
            // 
            this.item2ValuePrintRadioButton.AutoSize = true;
            this.item2ValuePrintRadioButton.Location = new System.Drawing.Point(4, 23);
            this.item2ValuePrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item2ValuePrintRadioButton.Name = "item2ValuePrintRadioButton";
            this.item2ValuePrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item2ValuePrintRadioButton.TabIndex = 3;
            this.item2ValuePrintRadioButton.TabStop = true;
            this.item2ValuePrintRadioButton.Text = "印字データ";
            this.item2ValuePrintRadioButton.UseVisualStyleBackColor = true;
            this.item2ValuePrintRadioButton.CheckedChanged += new System.EventHandler(this.item2ValuePrintRadioButton_CheckedChanged);
            // 
            // dataLengthNumericUpDown2
            // 
            this.dataLengthNumericUpDown2.Location = new System.Drawing.Point(329, 55);
            this.dataLengthNumericUpDown2.Margin = new System.Windows.Forms.Padding(4);
            this.dataLengthNumericUpDown2.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.dataLengthNumericUpDown2.Name = "dataLengthNumericUpDown2";
            this.dataLengthNumericUpDown2.Size = new System.Drawing.Size(70, 23);
            this.dataLengthNumericUpDown2.TabIndex = 9;
            this.dataLengthNumericUpDown2.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataLengthNumericUpDown2.ValueChanged += new System.EventHandler(this.dataLengthNumericUpDown2_ValueChanged);
            // 
            // presetGroup2ComboBox
            // 
            this.presetGroup2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetGroup2ComboBox.DropDownWidth = 200;
            this.presetGroup2ComboBox.FormattingEnabled = true;
            this.presetGroup2ComboBox.Location = new System.Drawing.Point(329, 55);
            this.presetGroup2ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.presetGroup2ComboBox.Name = "presetGroup2ComboBox";
            this.presetGroup2ComboBox.Size = new System.Drawing.Size(70, 23);
            this.presetGroup2ComboBox.TabIndex = 10;
            this.presetGroup2ComboBox.Visible = false;
            this.presetGroup2ComboBox.SelectedIndexChanged += new System.EventHandler(this.presetGroup2ComboBox_SelectedIndexChanged);
            // 
            // comNR2ComboBox
            // 
            this.comNR2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comNR2ComboBox.DropDownWidth = 200;
            this.comNR2ComboBox.FormattingEnabled = true;
            this.comNR2ComboBox.Location = new System.Drawing.Point(329, 55);
            this.comNR2ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.comNR2ComboBox.Name = "comNR2ComboBox";
            this.comNR2ComboBox.Size = new System.Drawing.Size(70, 23);
            this.comNR2ComboBox.TabIndex = 8;
            this.comNR2ComboBox.Visible = false;
            this.comNR2ComboBox.SelectedIndexChanged += new System.EventHandler(this.comNR2ComboBox_SelectedIndexChanged);
            // 
            // item2InputRadioButton
            // 
            this.item2InputRadioButton.AutoSize = true;
            this.item2InputRadioButton.Location = new System.Drawing.Point(4, 4);
            this.item2InputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item2InputRadioButton.Name = "item2InputRadioButton";
            this.item2InputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item2InputRadioButton.TabIndex = 2;
            this.item2InputRadioButton.TabStop = true;
            this.item2InputRadioButton.Text = "入力データ";
            this.item2InputRadioButton.UseVisualStyleBackColor = true;
            this.item2InputRadioButton.CheckedChanged += new System.EventHandler(this.item2InputRadioButton_CheckedChanged);
            // 
            // item2TypeComboBox
            // 
            this.item2TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.item2TypeComboBox.FormattingEnabled = true;
            this.item2TypeComboBox.Items.AddRange(new object[] {
            "本体設定ID",
            "レイアウト項目ID",
            "時間情報",
            "本体情報"});
            this.item2TypeComboBox.Location = new System.Drawing.Point(4, 27);
            this.item2TypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item2TypeComboBox.Name = "item2TypeComboBox";
            this.item2TypeComboBox.Size = new System.Drawing.Size(165, 23);
            this.item2TypeComboBox.TabIndex = 0;
            this.item2TypeComboBox.SelectedIndexChanged += new System.EventHandler(this.item2TypeComboBox_SelectedIndexChanged);
            // 
            // item2ComboBox
            // 
            this.item2ComboBox.DropDownWidth = 200;
            this.item2ComboBox.FormattingEnabled = true;
            this.item2ComboBox.Location = new System.Drawing.Point(4, 55);
            this.item2ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item2ComboBox.Name = "item2ComboBox";
            this.item2ComboBox.Size = new System.Drawing.Size(165, 23);
            this.item2ComboBox.TabIndex = 1;
            this.item2ComboBox.SelectedIndexChanged += new System.EventHandler(this.item2ComboBox_SelectedIndexChanged);
            this.item2ComboBox.TextChanged += new System.EventHandler(this.item2ComboBox_TextChanged);
            // 
            // item2PrintRadioButton
            // 
            this.item2PrintRadioButton.AutoSize = true;
            this.item2PrintRadioButton.Location = new System.Drawing.Point(4, 23);
            this.item2PrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item2PrintRadioButton.Name = "item2PrintRadioButton";
            this.item2PrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item2PrintRadioButton.TabIndex = 3;
            this.item2PrintRadioButton.TabStop = true;
            this.item2PrintRadioButton.Text = "印字データ";
            this.item2PrintRadioButton.UseVisualStyleBackColor = true;
            this.item2PrintRadioButton.CheckedChanged += new System.EventHandler(this.item2PrintRadioButton_CheckedChanged);
            // 
            // op2ComboBox
            // 
            this.op2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.op2ComboBox.FormattingEnabled = true;
            this.op2ComboBox.Items.AddRange(new object[] {
            "==",
            "!=",
            ">=",
            ">",
            "<=",
            "<"});
            this.op2ComboBox.Location = new System.Drawing.Point(172, 55);
            this.op2ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.op2ComboBox.Name = "op2ComboBox";
            this.op2ComboBox.Size = new System.Drawing.Size(59, 23);
            this.op2ComboBox.TabIndex = 1;
            this.op2ComboBox.SelectedIndexChanged += new System.EventHandler(this.op2ComboBox_SelectedIndexChanged);
            // 
            // falseInputRadioButton
            // 
            this.falseInputRadioButton.AutoSize = true;
            this.falseInputRadioButton.Location = new System.Drawing.Point(7, 77);
            this.falseInputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.falseInputRadioButton.Name = "falseInputRadioButton";
            this.falseInputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.falseInputRadioButton.TabIndex = 2;
            this.falseInputRadioButton.TabStop = true;
            this.falseInputRadioButton.Text = "入力データ";
            this.falseInputRadioButton.UseVisualStyleBackColor = true;
            this.falseInputRadioButton.CheckedChanged += new System.EventHandler(this.falseInputRadioButton_CheckedChanged);
            // 
            // falseTypeComboBox
            // 
            this.falseTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.falseTypeComboBox.FormattingEnabled = true;
            this.falseTypeComboBox.Items.AddRange(new object[] {
            "ユーザ定義",
            "レイアウト項目ID",
            "時間情報",
            "本体情報"});
            this.falseTypeComboBox.Location = new System.Drawing.Point(4, 24);
            this.falseTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.falseTypeComboBox.Name = "falseTypeComboBox";
            this.falseTypeComboBox.Size = new System.Drawing.Size(198, 23);
            this.falseTypeComboBox.TabIndex = 0;
            this.falseTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.falseTypeComboBox_SelectedIndexChanged);
            // 
            // falseComboBox
            // 
            this.falseComboBox.DropDownWidth = 200;
            this.falseComboBox.FormattingEnabled = true;
            this.falseComboBox.Location = new System.Drawing.Point(4, 52);
            this.falseComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.falseComboBox.Name = "falseComboBox";
            this.falseComboBox.Size = new System.Drawing.Size(198, 23);
            this.falseComboBox.TabIndex = 1;
            this.falseComboBox.SelectedIndexChanged += new System.EventHandler(this.falseComboBox_SelectedIndexChanged);
            this.falseComboBox.TextChanged += new System.EventHandler(this.falseComboBox_TextChanged);
            // 
            // falsePrintRadioButton
            // 
            this.falsePrintRadioButton.AutoSize = true;
            this.falsePrintRadioButton.Location = new System.Drawing.Point(7, 95);
            this.falsePrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.falsePrintRadioButton.Name = "falsePrintRadioButton";
            this.falsePrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.falsePrintRadioButton.TabIndex = 3;
            this.falsePrintRadioButton.TabStop = true;
            this.falsePrintRadioButton.Text = "印字データ";
            this.falsePrintRadioButton.UseVisualStyleBackColor = true;
            this.falsePrintRadioButton.CheckedChanged += new System.EventHandler(this.falsePrintRadioButton_CheckedChanged);
            // 
            // trueInputRadioButton
            // 
            this.trueInputRadioButton.AutoSize = true;
            this.trueInputRadioButton.Location = new System.Drawing.Point(7, 77);
            this.trueInputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.trueInputRadioButton.Name = "trueInputRadioButton";
            this.trueInputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.trueInputRadioButton.TabIndex = 2;
            this.trueInputRadioButton.TabStop = true;
            this.trueInputRadioButton.Text = "入力データ";
            this.trueInputRadioButton.UseVisualStyleBackColor = true;
            this.trueInputRadioButton.CheckedChanged += new System.EventHandler(this.trueInputRadioButton_CheckedChanged);
            // 
            // trueTypeComboBox
            // 
            this.trueTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.trueTypeComboBox.FormattingEnabled = true;
            this.trueTypeComboBox.Items.AddRange(new object[] {
            "ユーザ定義",
            "レイアウト項目ID",
            "時間情報",
            "本体情報"});
            this.trueTypeComboBox.Location = new System.Drawing.Point(4, 24);
            this.trueTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.trueTypeComboBox.Name = "trueTypeComboBox";
            this.trueTypeComboBox.Size = new System.Drawing.Size(198, 23);
            this.trueTypeComboBox.TabIndex = 0;
            this.trueTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.trueTypeComboBox_SelectedIndexChanged);
            // 
            // trueComboBox
            // 
            this.trueComboBox.DropDownWidth = 200;
            this.trueComboBox.FormattingEnabled = true;
            this.trueComboBox.Location = new System.Drawing.Point(4, 52);
            this.trueComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.trueComboBox.Name = "trueComboBox";
            this.trueComboBox.Size = new System.Drawing.Size(198, 23);
            this.trueComboBox.TabIndex = 1;
            this.trueComboBox.SelectedIndexChanged += new System.EventHandler(this.trueComboBox_SelectedIndexChanged);
            this.trueComboBox.TextChanged += new System.EventHandler(this.trueComboBox_TextChanged);
            // 
            // truePrintRadioButton
            // 
            this.truePrintRadioButton.AutoSize = true;
            this.truePrintRadioButton.Location = new System.Drawing.Point(7, 95);
            this.truePrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.truePrintRadioButton.Name = "truePrintRadioButton";
            this.truePrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.truePrintRadioButton.TabIndex = 3;
            this.truePrintRadioButton.TabStop = true;
            this.truePrintRadioButton.Text = "印字データ";
            this.truePrintRadioButton.UseVisualStyleBackColor = true;
            this.truePrintRadioButton.CheckedChanged += new System.EventHandler(this.truePrintRadioButton_CheckedChanged);
            // 
            // andOr1ComboBox
            // 
            this.andOr1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.andOr1ComboBox.FormattingEnabled = true;
            this.andOr1ComboBox.Items.AddRange(new object[] {
            "無し",
            "&&",
            "||"});
            this.andOr1ComboBox.Location = new System.Drawing.Point(420, 68);
            this.andOr1ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.andOr1ComboBox.Name = "andOr1ComboBox";
            this.andOr1ComboBox.Size = new System.Drawing.Size(59, 23);
            this.andOr1ComboBox.TabIndex = 1;
            this.andOr1ComboBox.SelectedIndexChanged += new System.EventHandler(this.andOr1ComboBox_SelectedIndexChanged);
            // 
            // item1ValueComboBox
            // 
            this.item1ValueComboBox.DropDownHeight = 200;
            this.item1ValueComboBox.DropDownWidth = 200;
            this.item1ValueComboBox.FormattingEnabled = true;
            this.item1ValueComboBox.IntegralHeight = false;
            this.item1ValueComboBox.Location = new System.Drawing.Point(234, 55);
            this.item1ValueComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item1ValueComboBox.Name = "item1ValueComboBox";
            this.item1ValueComboBox.Size = new System.Drawing.Size(88, 23);
            this.item1ValueComboBox.TabIndex = 1;
            this.item1ValueComboBox.SelectedIndexChanged += new System.EventHandler(this.item1ValueComboBox_SelectedIndexChanged);
            this.item1ValueComboBox.TextChanged += new System.EventHandler(this.item1ValueComboBox_TextChanged);
            // 
            // item1ValueInputRadioButton
            // 
            this.item1ValueInputRadioButton.AutoSize = true;
            this.item1ValueInputRadioButton.Location = new System.Drawing.Point(4, 4);
            this.item1ValueInputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item1ValueInputRadioButton.Name = "item1ValueInputRadioButton";
            this.item1ValueInputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item1ValueInputRadioButton.TabIndex = 2;
            this.item1ValueInputRadioButton.TabStop = true;
            this.item1ValueInputRadioButton.Text = "入力データ";
            this.item1ValueInputRadioButton.UseVisualStyleBackColor = true;
            this.item1ValueInputRadioButton.CheckedChanged += new System.EventHandler(this.item1ValueInputRadioButton_CheckedChanged);
            // 
            // item1ValueTypeComboBox
            // 
            this.item1ValueTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.item1ValueTypeComboBox.FormattingEnabled = true;
            this.item1ValueTypeComboBox.Items.AddRange(new object[] {
            "ユーザ定義",
            "レイアウト項目ID",
            "特別条件"});
            this.item1ValueTypeComboBox.Location = new System.Drawing.Point(234, 27);
            this.item1ValueTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item1ValueTypeComboBox.Name = "item1ValueTypeComboBox";
            this.item1ValueTypeComboBox.Size = new System.Drawing.Size(165, 23);
            this.item1ValueTypeComboBox.TabIndex = 0;
            this.item1ValueTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.item1ValueTypeComboBox_SelectedIndexChanged);
            // 
            // item1ValuePrintRadioButton
            // 
            this.item1ValuePrintRadioButton.AutoSize = true;
            this.item1ValuePrintRadioButton.Location = new System.Drawing.Point(4, 23);
            this.item1ValuePrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item1ValuePrintRadioButton.Name = "item1ValuePrintRadioButton";
            this.item1ValuePrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item1ValuePrintRadioButton.TabIndex = 3;
            this.item1ValuePrintRadioButton.TabStop = true;
            this.item1ValuePrintRadioButton.Text = "印字データ";
            this.item1ValuePrintRadioButton.UseVisualStyleBackColor = true;
            this.item1ValuePrintRadioButton.CheckedChanged += new System.EventHandler(this.item1ValuePrintRadioButton_CheckedChanged);
            // 
            // dataLengthNumericUpDown1
            // 
            this.dataLengthNumericUpDown1.Location = new System.Drawing.Point(329, 55);
            this.dataLengthNumericUpDown1.Margin = new System.Windows.Forms.Padding(4);
            this.dataLengthNumericUpDown1.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.dataLengthNumericUpDown1.Name = "dataLengthNumericUpDown1";
            this.dataLengthNumericUpDown1.Size = new System.Drawing.Size(70, 23);
            this.dataLengthNumericUpDown1.TabIndex = 8;
            this.dataLengthNumericUpDown1.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataLengthNumericUpDown1.ValueChanged += new System.EventHandler(this.dataLengthNumericUpDown1_ValueChanged);
            // 
            // presetGroup1ComboBox
            // 
            this.presetGroup1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetGroup1ComboBox.DropDownWidth = 200;
            this.presetGroup1ComboBox.FormattingEnabled = true;
            this.presetGroup1ComboBox.Location = new System.Drawing.Point(329, 55);
            this.presetGroup1ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.presetGroup1ComboBox.Name = "presetGroup1ComboBox";
            this.presetGroup1ComboBox.Size = new System.Drawing.Size(70, 23);
            this.presetGroup1ComboBox.TabIndex = 9;
            this.presetGroup1ComboBox.Visible = false;
            this.presetGroup1ComboBox.SelectedIndexChanged += new System.EventHandler(this.presetGroup1ComboBox_SelectedIndexChanged);
            // 
            // comNR1ComboBox
            // 
            this.comNR1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comNR1ComboBox.DropDownWidth = 200;
            this.comNR1ComboBox.FormattingEnabled = true;
            this.comNR1ComboBox.Location = new System.Drawing.Point(329, 55);
            this.comNR1ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.comNR1ComboBox.Name = "comNR1ComboBox";
            this.comNR1ComboBox.Size = new System.Drawing.Size(70, 23);
            this.comNR1ComboBox.TabIndex = 4;
            this.comNR1ComboBox.Visible = false;
            this.comNR1ComboBox.SelectedIndexChanged += new System.EventHandler(this.comNR1ComboBox_SelectedIndexChanged);
            // 
            // item1InputRadioButton
            // 
            this.item1InputRadioButton.AutoSize = true;
            this.item1InputRadioButton.Location = new System.Drawing.Point(4, 4);
            this.item1InputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item1InputRadioButton.Name = "item1InputRadioButton";
            this.item1InputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item1InputRadioButton.TabIndex = 2;
            this.item1InputRadioButton.TabStop = true;
            this.item1InputRadioButton.Text = "入力データ";
            this.item1InputRadioButton.UseVisualStyleBackColor = true;
            this.item1InputRadioButton.CheckedChanged += new System.EventHandler(this.item1InputRadioButton_CheckedChanged);
            // 
            // item1TypeComboBox
            // 
            this.item1TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.item1TypeComboBox.FormattingEnabled = true;
            this.item1TypeComboBox.Items.AddRange(new object[] {
            "本体設定ID",
            "レイアウト項目ID",
            "時間情報",
            "本体情報"});
            this.item1TypeComboBox.Location = new System.Drawing.Point(4, 27);
            this.item1TypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item1TypeComboBox.Name = "item1TypeComboBox";
            this.item1TypeComboBox.Size = new System.Drawing.Size(165, 23);
            this.item1TypeComboBox.TabIndex = 0;
            this.item1TypeComboBox.SelectedIndexChanged += new System.EventHandler(this.item1TypeComboBox_SelectedIndexChanged);
            // 
            // item1ComboBox
            // 
            this.item1ComboBox.DropDownWidth = 240;
            this.item1ComboBox.FormattingEnabled = true;
            this.item1ComboBox.Location = new System.Drawing.Point(4, 55);
            this.item1ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item1ComboBox.Name = "item1ComboBox";
            this.item1ComboBox.Size = new System.Drawing.Size(165, 23);
            this.item1ComboBox.TabIndex = 1;
            this.item1ComboBox.SelectedIndexChanged += new System.EventHandler(this.item1ComboBox_SelectedIndexChanged);
            this.item1ComboBox.TextChanged += new System.EventHandler(this.item1ComboBox_TextChanged);
            // 
            // item1PrintRadioButton
            // 
            this.item1PrintRadioButton.AutoSize = true;
            this.item1PrintRadioButton.Location = new System.Drawing.Point(4, 23);
            this.item1PrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item1PrintRadioButton.Name = "item1PrintRadioButton";
            this.item1PrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item1PrintRadioButton.TabIndex = 3;
            this.item1PrintRadioButton.TabStop = true;
            this.item1PrintRadioButton.Text = "印字データ";
            this.item1PrintRadioButton.UseVisualStyleBackColor = true;
            this.item1PrintRadioButton.CheckedChanged += new System.EventHandler(this.item1PrintRadioButton_CheckedChanged);
            // 
            // op1ComboBox
            // 
            this.op1ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.op1ComboBox.FormattingEnabled = true;
            this.op1ComboBox.Items.AddRange(new object[] {
            "==",
            "!=",
            ">=",
            ">",
            "<=",
            "<"});
            this.op1ComboBox.Location = new System.Drawing.Point(172, 55);
            this.op1ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.op1ComboBox.Name = "op1ComboBox";
            this.op1ComboBox.Size = new System.Drawing.Size(59, 23);
            this.op1ComboBox.TabIndex = 1;
            this.op1ComboBox.SelectedIndexChanged += new System.EventHandler(this.op1ComboBox_SelectedIndexChanged);
            // 
            // andOr2ComboBox
            // 
            this.andOr2ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.andOr2ComboBox.FormattingEnabled = true;
            this.andOr2ComboBox.Items.AddRange(new object[] {
            "無し",
            "&&",
            "||"});
            this.andOr2ComboBox.Location = new System.Drawing.Point(888, 68);
            this.andOr2ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.andOr2ComboBox.Name = "andOr2ComboBox";
            this.andOr2ComboBox.Size = new System.Drawing.Size(59, 23);
            this.andOr2ComboBox.TabIndex = 8;
            this.andOr2ComboBox.SelectedIndexChanged += new System.EventHandler(this.andOr2ComboBox_SelectedIndexChanged);
            // 
            // item3ValueComboBox
            // 
            this.item3ValueComboBox.DropDownHeight = 200;
            this.item3ValueComboBox.DropDownWidth = 200;
            this.item3ValueComboBox.FormattingEnabled = true;
            this.item3ValueComboBox.IntegralHeight = false;
            this.item3ValueComboBox.Location = new System.Drawing.Point(234, 55);
            this.item3ValueComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item3ValueComboBox.Name = "item3ValueComboBox";
            this.item3ValueComboBox.Size = new System.Drawing.Size(88, 23);
            this.item3ValueComboBox.TabIndex = 1;
            this.item3ValueComboBox.SelectedIndexChanged += new System.EventHandler(this.item3ValueComboBox_SelectedIndexChanged);
            this.item3ValueComboBox.TextChanged += new System.EventHandler(this.item3ValueComboBox_TextChanged);
            // 
            // item3ValueInputRadioButton
            // 
            this.item3ValueInputRadioButton.AutoSize = true;
            this.item3ValueInputRadioButton.Location = new System.Drawing.Point(4, 4);
            this.item3ValueInputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item3ValueInputRadioButton.Name = "item3ValueInputRadioButton";
            this.item3ValueInputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item3ValueInputRadioButton.TabIndex = 2;
            this.item3ValueInputRadioButton.TabStop = true;
            this.item3ValueInputRadioButton.Text = "入力データ";
            this.item3ValueInputRadioButton.UseVisualStyleBackColor = true;
            this.item3ValueInputRadioButton.CheckedChanged += new System.EventHandler(this.item3ValueInputRadioButton_CheckedChanged);
            // 
            // item3ValueTypeComboBox
            // 
            this.item3ValueTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.item3ValueTypeComboBox.FormattingEnabled = true;
            this.item3ValueTypeComboBox.Items.AddRange(new object[] {
            "ユーザ定義",
            "レイアウト項目ID",
            "特別条件"});
            this.item3ValueTypeComboBox.Location = new System.Drawing.Point(234, 27);
            this.item3ValueTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item3ValueTypeComboBox.Name = "item3ValueTypeComboBox";
            this.item3ValueTypeComboBox.Size = new System.Drawing.Size(165, 23);
            this.item3ValueTypeComboBox.TabIndex = 0;
            this.item3ValueTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.item3ValueTypeComboBox_SelectedIndexChanged);
            // 
            // item3ValuePrintRadioButton
            // 
            this.item3ValuePrintRadioButton.AutoSize = true;
            this.item3ValuePrintRadioButton.Location = new System.Drawing.Point(4, 23);
            this.item3ValuePrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item3ValuePrintRadioButton.Name = "item3ValuePrintRadioButton";
            this.item3ValuePrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item3ValuePrintRadioButton.TabIndex = 3;
            this.item3ValuePrintRadioButton.TabStop = true;
            this.item3ValuePrintRadioButton.Text = "印字データ";
            this.item3ValuePrintRadioButton.UseVisualStyleBackColor = true;
            this.item3ValuePrintRadioButton.CheckedChanged += new System.EventHandler(this.item3ValuePrintRadioButton_CheckedChanged);
            // 
            // dataLengthNumericUpDown3
            // 
            this.dataLengthNumericUpDown3.Location = new System.Drawing.Point(329, 55);
            this.dataLengthNumericUpDown3.Margin = new System.Windows.Forms.Padding(4);
            this.dataLengthNumericUpDown3.Maximum = new decimal(new int[] {
            2000,
            0,
            0,
            0});
            this.dataLengthNumericUpDown3.Name = "dataLengthNumericUpDown3";
            this.dataLengthNumericUpDown3.Size = new System.Drawing.Size(70, 23);
            this.dataLengthNumericUpDown3.TabIndex = 9;
            this.dataLengthNumericUpDown3.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.dataLengthNumericUpDown3.ValueChanged += new System.EventHandler(this.dataLengthNumericUpDown3_ValueChanged);
            // 
            // presetGroup3ComboBox
            // 
            this.presetGroup3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.presetGroup3ComboBox.DropDownWidth = 200;
            this.presetGroup3ComboBox.FormattingEnabled = true;
            this.presetGroup3ComboBox.Location = new System.Drawing.Point(328, 55);
            this.presetGroup3ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.presetGroup3ComboBox.Name = "presetGroup3ComboBox";
            this.presetGroup3ComboBox.Size = new System.Drawing.Size(70, 23);
            this.presetGroup3ComboBox.TabIndex = 10;
            this.presetGroup3ComboBox.Visible = false;
            this.presetGroup3ComboBox.SelectedIndexChanged += new System.EventHandler(this.presetGroup3ComboBox_SelectedIndexChanged);
            // 
            // comNR3ComboBox
            // 
            this.comNR3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comNR3ComboBox.DropDownWidth = 200;
            this.comNR3ComboBox.FormattingEnabled = true;
            this.comNR3ComboBox.Location = new System.Drawing.Point(328, 55);
            this.comNR3ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.comNR3ComboBox.Name = "comNR3ComboBox";
            this.comNR3ComboBox.Size = new System.Drawing.Size(70, 23);
            this.comNR3ComboBox.TabIndex = 8;
            this.comNR3ComboBox.Visible = false;
            this.comNR3ComboBox.SelectedIndexChanged += new System.EventHandler(this.comNR3ComboBox_SelectedIndexChanged);
            // 
            // item3InputRadioButton
            // 
            this.item3InputRadioButton.AutoSize = true;
            this.item3InputRadioButton.Location = new System.Drawing.Point(4, 4);
            this.item3InputRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item3InputRadioButton.Name = "item3InputRadioButton";
            this.item3InputRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item3InputRadioButton.TabIndex = 2;
            this.item3InputRadioButton.TabStop = true;
            this.item3InputRadioButton.Text = "入力データ";
            this.item3InputRadioButton.UseVisualStyleBackColor = true;
            this.item3InputRadioButton.CheckedChanged += new System.EventHandler(this.item3InputRadioButton_CheckedChanged);
            // 
            // item3TypeComboBox
            // 
            this.item3TypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.item3TypeComboBox.FormattingEnabled = true;
            this.item3TypeComboBox.Items.AddRange(new object[] {
            "本体設定ID",
            "レイアウト項目ID",
            "時間情報",
            "本体情報"});
            this.item3TypeComboBox.Location = new System.Drawing.Point(4, 27);
            this.item3TypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item3TypeComboBox.Name = "item3TypeComboBox";
            this.item3TypeComboBox.Size = new System.Drawing.Size(165, 23);
            this.item3TypeComboBox.TabIndex = 0;
            this.item3TypeComboBox.SelectedIndexChanged += new System.EventHandler(this.item3TypeComboBox_SelectedIndexChanged);
            // 
            // item3ComboBox
            // 
            this.item3ComboBox.DropDownWidth = 200;
            this.item3ComboBox.FormattingEnabled = true;
            this.item3ComboBox.Location = new System.Drawing.Point(4, 55);
            this.item3ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.item3ComboBox.Name = "item3ComboBox";
            this.item3ComboBox.Size = new System.Drawing.Size(165, 23);
            this.item3ComboBox.TabIndex = 1;
            this.item3ComboBox.SelectedIndexChanged += new System.EventHandler(this.item3ComboBox_SelectedIndexChanged);
            this.item3ComboBox.TextChanged += new System.EventHandler(this.item3ComboBox_TextChanged);
            // 
            // item3PrintRadioButton
            // 
            this.item3PrintRadioButton.AutoSize = true;
            this.item3PrintRadioButton.Location = new System.Drawing.Point(4, 23);
            this.item3PrintRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.item3PrintRadioButton.Name = "item3PrintRadioButton";
            this.item3PrintRadioButton.Size = new System.Drawing.Size(77, 19);
            this.item3PrintRadioButton.TabIndex = 3;
            this.item3PrintRadioButton.TabStop = true;
            this.item3PrintRadioButton.Text = "印字データ";
            this.item3PrintRadioButton.UseVisualStyleBackColor = true;
            this.item3PrintRadioButton.CheckedChanged += new System.EventHandler(this.item3PrintRadioButton_CheckedChanged);
            // 
            // op3ComboBox
            // 
            this.op3ComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.op3ComboBox.FormattingEnabled = true;
            this.op3ComboBox.Items.AddRange(new object[] {
            "==",
            "!=",
            ">=",
            ">",
            "<=",
            "<"});
            this.op3ComboBox.Location = new System.Drawing.Point(172, 55);
            this.op3ComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.op3ComboBox.Name = "op3ComboBox";
            this.op3ComboBox.Size = new System.Drawing.Size(59, 23);
            this.op3ComboBox.TabIndex = 1;
            this.op3ComboBox.SelectedIndexChanged += new System.EventHandler(this.op3ComboBox_SelectedIndexChanged);
            // 
            // f1panel
            // 
            this.f1panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.f1panel.Controls.Add(this.panel7);
            this.f1panel.Controls.Add(this.panel8);
            this.f1panel.Controls.Add(this.comNR1ComboBox);
            this.f1panel.Controls.Add(this.item1ValueComboBox);
            this.f1panel.Controls.Add(this.label1);
            this.f1panel.Controls.Add(this.item1ValueTypeComboBox);
            this.f1panel.Controls.Add(this.op1ComboBox);
            this.f1panel.Controls.Add(this.dataLengthNumericUpDown1);
            this.f1panel.Controls.Add(this.item1TypeComboBox);
            this.f1panel.Controls.Add(this.item1ComboBox);
            this.f1panel.Controls.Add(this.presetGroup1ComboBox);
            this.f1panel.Location = new System.Drawing.Point(12, 12);
            this.f1panel.Name = "f1panel";
            this.f1panel.Size = new System.Drawing.Size(405, 130);
            this.f1panel.TabIndex = 9;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(67, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "条件１定義";
            // 
            // f2panel
            // 
            this.f2panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.f2panel.Controls.Add(this.panel3);
            this.f2panel.Controls.Add(this.panel4);
            this.f2panel.Controls.Add(this.item2ValueComboBox);
            this.f2panel.Controls.Add(this.label2);
            this.f2panel.Controls.Add(this.item2ValueTypeComboBox);
            this.f2panel.Controls.Add(this.op2ComboBox);
            this.f2panel.Controls.Add(this.dataLengthNumericUpDown2);
            this.f2panel.Controls.Add(this.item2TypeComboBox);
            this.f2panel.Controls.Add(this.item2ComboBox);
            this.f2panel.Controls.Add(this.comNR2ComboBox);
            this.f2panel.Controls.Add(this.presetGroup2ComboBox);
            this.f2panel.Location = new System.Drawing.Point(481, 12);
            this.f2panel.Name = "f2panel";
            this.f2panel.Size = new System.Drawing.Size(405, 130);
            this.f2panel.TabIndex = 10;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 5);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 15);
            this.label2.TabIndex = 1;
            this.label2.Text = "条件2定義";
            // 
            // f3panel
            // 
            this.f3panel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.f3panel.Controls.Add(this.panel1);
            this.f3panel.Controls.Add(this.panel2);
            this.f3panel.Controls.Add(this.item3ValueComboBox);
            this.f3panel.Controls.Add(this.label3);
            this.f3panel.Controls.Add(this.item3ValueTypeComboBox);
            this.f3panel.Controls.Add(this.op3ComboBox);
            this.f3panel.Controls.Add(this.item3TypeComboBox);
            this.f3panel.Controls.Add(this.item3ComboBox);
            this.f3panel.Controls.Add(this.presetGroup3ComboBox);
            this.f3panel.Controls.Add(this.dataLengthNumericUpDown3);
            this.f3panel.Controls.Add(this.comNR3ComboBox);
            this.f3panel.Location = new System.Drawing.Point(949, 12);
            this.f3panel.Name = "f3panel";
            this.f3panel.Size = new System.Drawing.Size(405, 130);
            this.f3panel.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(5, 5);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(62, 15);
            this.label3.TabIndex = 1;
            this.label3.Text = "条件3定義";
            // 
            // rstPanel
            // 
            this.rstPanel.Controls.Add(this.panel6);
            this.rstPanel.Controls.Add(this.panel5);
            this.rstPanel.Controls.Add(this.label4);
            this.rstPanel.Location = new System.Drawing.Point(4, 148);
            this.rstPanel.Name = "rstPanel";
            this.rstPanel.Size = new System.Drawing.Size(446, 153);
            this.rstPanel.TabIndex = 12;
            // 
            // panel6
            // 
            this.panel6.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel6.Controls.Add(this.falseInputRadioButton);
            this.panel6.Controls.Add(this.label6);
            this.panel6.Controls.Add(this.falseTypeComboBox);
            this.panel6.Controls.Add(this.falseComboBox);
            this.panel6.Controls.Add(this.falsePrintRadioButton);
            this.panel6.Location = new System.Drawing.Point(223, 25);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(210, 120);
            this.panel6.TabIndex = 4;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(5, 5);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(43, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "FALSE";
            // 
            // panel5
            // 
            this.panel5.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel5.Controls.Add(this.trueInputRadioButton);
            this.panel5.Controls.Add(this.label5);
            this.panel5.Controls.Add(this.trueTypeComboBox);
            this.panel5.Controls.Add(this.trueComboBox);
            this.panel5.Controls.Add(this.truePrintRadioButton);
            this.panel5.Location = new System.Drawing.Point(8, 25);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(210, 120);
            this.panel5.TabIndex = 3;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(5, 5);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(39, 15);
            this.label5.TabIndex = 3;
            this.label5.Text = "TRUE";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(5, 5);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(31, 15);
            this.label4.TabIndex = 2;
            this.label4.Text = "結果";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.item3ValueInputRadioButton);
            this.panel1.Controls.Add(this.item3ValuePrintRadioButton);
            this.panel1.Location = new System.Drawing.Point(234, 81);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 100);
            this.panel1.TabIndex = 13;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.item3InputRadioButton);
            this.panel2.Controls.Add(this.item3PrintRadioButton);
            this.panel2.Location = new System.Drawing.Point(4, 81);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(200, 100);
            this.panel2.TabIndex = 14;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.item2ValueInputRadioButton);
            this.panel3.Controls.Add(this.item2ValuePrintRadioButton);
            this.panel3.Location = new System.Drawing.Point(234, 81);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(200, 100);
            this.panel3.TabIndex = 14;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.item2InputRadioButton);
            this.panel4.Controls.Add(this.item2PrintRadioButton);
            this.panel4.Location = new System.Drawing.Point(4, 81);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(200, 100);
            this.panel4.TabIndex = 14;
            // 
            // panel7
            // 
            this.panel7.Controls.Add(this.item1ValueInputRadioButton);
            this.panel7.Controls.Add(this.item1ValuePrintRadioButton);
            this.panel7.Location = new System.Drawing.Point(234, 81);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(200, 100);
            this.panel7.TabIndex = 14;
            // 
            // panel8
            // 
            this.panel8.Controls.Add(this.item1InputRadioButton);
            this.panel8.Controls.Add(this.item1PrintRadioButton);
            this.panel8.Location = new System.Drawing.Point(4, 81);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(200, 100);
            this.panel8.TabIndex = 14;
            // 
            // FormulaInputForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1365, 419);
            this.Controls.Add(this.rstPanel);
            this.Controls.Add(this.f3panel);
            this.Controls.Add(this.f2panel);
            this.Controls.Add(this.f1panel);
            this.Controls.Add(this.andOr2ComboBox);
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.formulaTextBox);
            this.Controls.Add(this.andOr1ComboBox);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "FormulaInputForm";
            this.Text = "条件指定";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormulaInputForm_FormClosed);
            this.Load += new System.EventHandler(this.FormulaInputForm_Load);
            this.Shown += new System.EventHandler(this.FormulaInputForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.dataLengthNumericUpDown2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLengthNumericUpDown1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLengthNumericUpDown3)).EndInit();
            this.f1panel.ResumeLayout(false);
            this.f1panel.PerformLayout();
            this.f2panel.ResumeLayout(false);
            this.f2panel.PerformLayout();
            this.f3panel.ResumeLayout(false);
            this.f3panel.PerformLayout();
            this.rstPanel.ResumeLayout(false);
            this.rstPanel.PerformLayout();
            this.panel6.ResumeLayout(false);
            this.panel6.PerformLayout();
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            this.panel7.ResumeLayout(false);
            this.panel7.PerformLayout();
            this.panel8.ResumeLayout(false);
            this.panel8.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Key や value のペア
        /// </summary>
        private class KeyValue
        {
            /// <summary>
            /// Combo boxes show a KeyValue through ToString, so the caption is displayed while key
            /// keeps the id.
            /// </summary>
            public override string ToString()
            {
                return this.value;
            }

            /// <summary>
            /// An empty key marks the user-defined entries appended to the lists.
            /// </summary>
            public string key = "";
            public string value = "";
        }
    }
}
