/*
 * Lets the user pick an output barcode layout: one of the template files read from a folder, or a
 * custom Code128 layout that is always the last combo entry. Init or InitEx fills four parallel
 * lists (ops, opcaps, opcds, jan2s) from the templates and rebuilds the combo. The selection
 * handler then copies the chosen template's lengths and check digit into the controls and option,
 * and draws its children in the single-row preview or the two-row JAN2 preview. The autoset flag
 * marks changes made by the code itself so the length handlers ignore them. Those handlers fall
 * back to the custom entry when a user change no longer fits the shown layout, showop, and DoOk
 * checks the two JAN2 flag boxes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using neoXPartner;

namespace neoXPartner
{
    public partial class Step4 : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Settings edited on this page; Init replaces it with defaults, while InitEx keeps
        /// whatever was set through Option.
        /// </summary>
        private Step4Option option = new Step4Option();
        /// <summary>
        /// Format for groupBox4's caption; {0} becomes Code128 or JAN2段 depending on the layout
        /// shown.
        /// </summary>
        private string cap = "出入力バーコード定義({0})";
        /// <summary>
        /// Templates read from the folder; opcaps, opcds and jan2s hold each template's caption,
        /// check-digit flag and JAN2 flag at the same index as in ops.
        /// </summary>
        private List<Step5Option> ops = new List<Step5Option>();
        private List<string> opcaps = new List<string>();
        private List<bool> opcds = new List<bool>();
        private List<bool> jan2s = new List<bool>();
        /// <summary>
        /// True while this class changes controls itself, so the two length handlers return at
        /// once; the selection handler also sets it and clears it when it finishes.
        /// </summary>
        private bool autoset = false;
        /// <summary>
        /// Layout drawn in the preview: a template from ops, an empty Step5Option for the custom
        /// entry, or a trimmed copy.
        /// </summary>
        private Step5Option showop = null;
        public Step4Option Option { get => option; set => option = value; }

        public Step4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Index of the selected layout; the last index is the custom entry.
        /// </summary>
        public int BarSelectedIndex
        {
            get => outputBarTypeComboBox.SelectedIndex;
            set
            {
                // Values outside -1..Items.Count-1 are ignored.
                if ((value >= -1) && (value < outputBarTypeComboBox.Items.Count))
                {
                    // Going through -1 first makes the selection handler run even when value
                    // equals the current index, because assigning the same index raises no event;
                    // the handler returns early for -1.
                    outputBarTypeComboBox.SelectedIndex = -1;
                    outputBarTypeComboBox.SelectedIndex = value;
                }
            }
        }
        /// <summary>
        /// Rebuilds the template list from the discount barcode template folder, creating the
        /// folder when absent, resets option to defaults and selects the first entry; with no
        /// template files only the custom entry remains, so index 0 selects it.
        /// </summary>
        public void Init()
        {
            // Keeps the value assignments below from triggering the length handlers.
            autoset = true;
            option = new Step4Option();
            string path = PartnerPath.GetExeDiscountBarcodeTemplate();
            DirectoryInfo folder = new DirectoryInfo(path);
            if (!folder.Exists)
            {
                folder.Create();
            }
            ops.Clear();
            opcaps.Clear();
            opcds.Clear();
            jan2s.Clear();
            // 添付プログラムの一覧化
            FileInfo[] fileAttach = folder.GetFiles();
            int cdCnt = 0;
            foreach (FileInfo file in fileAttach)
            {
                string fileName = file.FullName;
                cdCnt++;
                Step5Option op = new Step5Option();
                bool cd;
                string cap;
                bool jan2;
                // Each file is read as an ini template, giving its layout plus check-digit flag,
                // caption and JAN2 flag.
                op.ReadFromIni(fileName, out cd, out cap, out jan2);
                op.IsJan2 = jan2;
                // A caption already in opcaps is skipped, so the first file read with a given
                // caption wins.
                if (!opcaps.Contains(cap))
                {
                    bool infilg = false;
                    for (int i = 0; i < opcaps.Count - 1; i++)
                    {
                        if (string.Equals(cap, opcaps[i]) && string.Equals(opcaps[i + 1], cap))
                        {
                            infilg = true;
                            opcaps.Insert(i + 1, cap);
                            ops.Insert(i + 1, op);
                            opcds.Insert(i + 1, cd);
                            jan2s.Insert(i + 1, jan2);
                            break;
                        }
                    }
                    if (!infilg)
                    {
                        // Since cap is not yet in opcaps, this is true whenever the list is
                        // non-empty: the first template is appended and each later new caption
                        // goes to index 0, so files A, B, C come out as C, B, A.
                        if ((opcaps.Count > 0) && (!string.Equals(opcaps[opcaps.Count - 1], cap)))
                        {
                            opcaps.Insert(0, cap);
                            ops.Insert(0, op);
                            opcds.Insert(0, cd);
                            jan2s.Insert(0, jan2);
                        }
                        else
                        {
                            opcaps.Add(cap);
                            ops.Add(op);
                            opcds.Add(cd);
                            jan2s.Add(jan2);
                        }
                    }
                }
                int lenCnt = 0;
                foreach (OutputBarcodeChild ba in op.Children)
                {
                    lenCnt += ba.DataLen;
                }
            }
            // custS is static and is empty only on the first call, when the last item is still the
            // designer's 新規 entry; later calls keep the stored text, so the CODE128 prefix is
            // never added twice.
            if (custS == "")
            {
                custS = outputBarTypeComboBox.Items[outputBarTypeComboBox.Items.Count - 1].ToString();
            }
            // Items.Clear leaves no selection, so the later assignment of index 0 always raises
            // SelectedIndexChanged.
            outputBarTypeComboBox.Items.Clear();
            foreach (string cap in opcaps)
            {
                outputBarTypeComboBox.Items.Add(cap);
            }
            // The custom entry must stay last, because the selection handler and both length
            // handlers find it as Items.Count - 1.
            outputBarTypeComboBox.Items.Add("CODE128" + custS);
            // This raises cdCheckBox_CheckedChanged, which has no autoset guard, so option.Cd and
            // the preview's Cd are written back here.
            cdCheckBox.Checked = option.Cd;
            barcodeLegthNumericUpDown.Value = option.BarLength;
            priceLengthNumericUpDown.Value = option.PriceLength;
            outBarDiscOutBarcodeComponent.Init(option.BarLength);
            outBarDiscOutBarcodeComponent.Cd = option.Cd;
            outBarDiscOutBarcodeComponent.EnableChangeCaption = false;
            // Runs the selection handler, which loads the first template or, with none, the custom
            // defaults; that handler leaves autoset false when it returns.
            outputBarTypeComboBox.SelectedIndex = 0;
            groupBox1.Enabled = option.IsJan2;
            jan2UpTextBox.Text = option.Jan2FirstFlag.ToString("00");
            jan2DownTextBox.Text = option.Jan2SecondFlag.ToString("00");
            autoset = false;
            // Applies the current color and font settings after the controls are rebuilt.
            ResetUI(UIAPPSettingManager.Setting);
        }
        /// <summary>
        /// Works like Init, but reads the Discount\BarcodeTemplate folder beside the executable and
        /// keeps the current option. It then tries to reselect the template equal to showop that
        /// also has the same check-digit and JAN2 flags. showop must be set through Showop
        /// beforehand, because it is copied below without a null check.
        /// </summary>
        public void InitEx()
        {
            autoset = true;

            string path = Application.ExecutablePath;
            FileInfo fi = new FileInfo(path);
            path = fi.Directory + "\\Discount\\BarcodeTemplate\\";

            DirectoryInfo folder = new DirectoryInfo(path);
            if (!folder.Exists)
            {
                folder.Create();
            }
            ops.Clear();
            opcaps.Clear();
            opcds.Clear();
            jan2s.Clear();
            // 添付プログラムの一覧化
            FileInfo[] fileAttach = folder.GetFiles();
            int cdCnt = 0;
            foreach (FileInfo file in fileAttach)
            {
                string fileName = file.FullName;
                cdCnt++;
                Step5Option op = new Step5Option();
                bool cd;
                string cap;
                bool jan2;
                op.ReadFromIni(fileName, out cd, out cap, out jan2);
                op.IsJan2 = jan2;
                if (!opcaps.Contains(cap))
                {
                    bool infilg = false;
                    for (int i = 0; i < opcaps.Count - 1; i++)
                    {
                        if (string.Equals(cap, opcaps[i]) && string.Equals(opcaps[i + 1], cap))
                        {
                            infilg = true;
                            opcaps.Insert(i + 1, cap);
                            ops.Insert(i + 1, op);
                            opcds.Insert(i + 1, cd);
                            jan2s.Insert(i + 1, jan2);
                            break;
                        }
                    }
                    if (!infilg)
                    {
                        if ((opcaps.Count > 0) && (!string.Equals(opcaps[opcaps.Count - 1], cap)))
                        {
                            opcaps.Insert(0, cap);
                            ops.Insert(0, op);
                            opcds.Insert(0, cd);
                            jan2s.Insert(0, jan2);
                        }
                        else
                        {
                            opcaps.Add(cap);
                            ops.Add(op);
                            opcds.Add(cd);
                            jan2s.Add(jan2);
                        }
                    }
                }
                int lenCnt = 0;
                foreach (OutputBarcodeChild ba in op.Children)
                {
                    lenCnt += ba.DataLen;
                }
            }
            // Same custom-entry suffix handling as in Init.
            if (custS == "")
            {
                custS = outputBarTypeComboBox.Items[outputBarTypeComboBox.Items.Count - 1].ToString();
            }
            outputBarTypeComboBox.Items.Clear();
            foreach (string cap in opcaps)
            {
                outputBarTypeComboBox.Items.Add(cap);
            }
            outputBarTypeComboBox.Items.Add("CODE128" + custS);
            cdCheckBox.Checked = option.Cd;
            barcodeLegthNumericUpDown.Value = option.BarLength;
            priceLengthNumericUpDown.Value = option.PriceLength;

            groupBox1.Enabled = option.IsJan2;
            jan2UpTextBox.Text = option.Jan2FirstFlag.ToString("00");
            jan2DownTextBox.Text = option.Jan2SecondFlag.ToString("00");
            bool flag = false;
            // A template matches only when EqualsEx accepts it and its check-digit and JAN2 flags
            // equal those in option; the first match is selected, which runs the selection
            // handler.
            for (int i = 0; i < ops.Count; i++)
            {
                if (ops[i].EqualsEx(showop))
                {
                    if ((option.Cd == opcds[i]) && (option.IsJan2 == jan2s[i]))
                    {
                        outputBarTypeComboBox.SelectedIndex = i;
                        flag = true;
                        break;
                    }
                }
            }
            // Copied before the custom entry is selected, because the custom branch of the
            // selection handler replaces showop with an empty Step5Option.
            Step5Option op1 = showop.Copy();
            if (!flag)
            {
                // Read before the selection below, which resets option's lengths and check digit
                // to defaults.
                int pLen = option.PriceLength;
                bool cd = option.Cd;
                // 2段目かどうかをチェックする。
                if (option.IsJan2)
                {
                    // With no matching template, the custom entry is selected and the saved layout
                    // is then put back into showop.
                    outputBarTypeComboBox.SelectedIndex = outputBarTypeComboBox.Items.Count - 1;
                    showop = op1;
                    jan2Component1.Visible = true;
                    outBarDiscOutBarcodeComponent.Visible = false;
                }
                else
                {
                    outputBarTypeComboBox.SelectedIndex = outputBarTypeComboBox.Items.Count - 1;
                    showop = op1;
                    jan2Component1.Visible = false;
                    outBarDiscOutBarcodeComponent.Visible = true;
                }
                Step5Option op = showop;
                bool isJan2 = option.IsJan2;
                // The total counts each child's DataLen, one more for a DiscountValue child with
                // PriceCheck, and one for the check digit; pLen ends as the DataLen of the last
                // DiscountValue, NewPrice or OldPrice child. Example: children of 13 and 6 digits,
                // the 6 being a DiscountValue with PriceCheck, plus cd give 13 + 6 + 1 + 1 = 21,
                // and pLen is 6.
                int barLenCnt = 0;
                foreach (OutputBarcodeChild child in op.Children)
                {
                    barLenCnt += child.DataLen;
                    if (child.ChildType == OutputBarcodeChildType.DiscountValue)
                    {
                        if (child.PriceCheck) barLenCnt++;
                        pLen = child.DataLen;
                    }
                    if (child.ChildType == OutputBarcodeChildType.NewPrice)
                    {
                        pLen = child.DataLen;
                    }
                    if (child.ChildType == OutputBarcodeChildType.OldPrice)
                    {
                        pLen = child.DataLen;
                    }
                }
                if (cd) barLenCnt++;
                cdCheckBox.Checked = cd;
                barcodeLegthNumericUpDown.Value = barLenCnt;
                priceLengthNumericUpDown.Value = pLen;
                outBarDiscOutBarcodeComponent.Cd = cd;
                outBarDiscOutBarcodeComponent.Init(barLenCnt);
                // Every child with PriceCheck is drawn one digit wider, whatever its type.
                foreach (OutputBarcodeChild child in op.Children)
                {
                    if (child.PriceCheck)
                    {
                        outBarDiscOutBarcodeComponent.AddChild(child.DataLen + 1, "");
                    }
                    else
                    {
                        outBarDiscOutBarcodeComponent.AddChild(child.DataLen, "");
                    }
                }
                // Points the preview at the last child.
                outBarDiscOutBarcodeComponent.ShowChildIndex = op.Children.Count - 1;
                showop = op;
                ShowJan2UI(isJan2);
                option.IsJan2 = isJan2;
                if(isJan2)
                {
                    groupBox4.Text = string.Format(cap, "JAN2段");
                }
                else
                {
                    groupBox4.Text = string.Format(cap, "Code128");
                }
            }
            autoset = false;
            // The price length stays locked when option forbids changing it.
            if (!option.EnableModifyPriceLen)
            {
                priceLengthNumericUpDown.Enabled = false;
            }
        }

        /// <summary>
        /// Checks both JAN2 flag boxes and stores them in option; on the first failure it shows the
        /// flag error and returns false. Each box must hold exactly two characters that parse as
        /// ushort, so 07 gives 7, while 7 or ab is rejected. The first flag is stored before the
        /// second box is checked, so a failure on the second box still leaves the first flag
        /// updated.
        /// </summary>
        public bool DoOk()
        {
            // JAN2のフラグをチェックする。
            if (jan2UpTextBox.Text.Trim() == "")
            {
                MessageBox.Show(MessageRes.Jan2FlagError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            // ushort.TryParse accepts leading and trailing white space, so a box holding a space
            // and 7 passes both this check and the length check, and is stored as 7.
            if (!ushort.TryParse(jan2UpTextBox.Text, out ushort us))
            {
                MessageBox.Show(MessageRes.Jan2FlagError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (jan2UpTextBox.Text.Length != 2)
            {
                MessageBox.Show(MessageRes.Jan2FlagError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            option.Jan2FirstFlag = us;
            if (jan2DownTextBox.Text.Trim() == "")
            {
                MessageBox.Show(MessageRes.Jan2FlagError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (!ushort.TryParse(jan2DownTextBox.Text, out us))
            {
                MessageBox.Show(MessageRes.Jan2FlagError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            if (jan2DownTextBox.Text.Length != 2)
            {
                MessageBox.Show(MessageRes.Jan2FlagError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            option.Jan2SecondFlag = us;
            return true;

        }
        /// <summary>
        /// Index at which the selection handler last finished; used to restore the selection when a
        /// template's price length is refused.
        /// </summary>
        private int prevBarIndex = 0;
        /// <summary>
        /// InitEx reads this to find the layout to reselect.
        /// </summary>
        public Step5Option Showop { get => showop; set => showop = value; }

        /// <summary>
        /// Applies the chosen entry to option, the controls and the preview. The last entry is the
        /// custom layout: it unlocks the length controls and gives them default values. Any other
        /// entry loads the template with the matching caption, locks the controls and shows its
        /// layout in the single-row or JAN2 preview.
        /// </summary>
        private void outputBarTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index -1 comes from Items.Clear or from the -1 step used to force this handler to
            // run again.
            if (outputBarTypeComboBox.SelectedIndex < 0)
            {
                return;
            }
            autoset = true;
            if (outputBarTypeComboBox.SelectedIndex == (outputBarTypeComboBox.Items.Count - 1))
            {
                option.BarType = OutputBarTypeEnum.Custom;

                outBarDiscOutBarcodeComponent.Cd = cdCheckBox.Checked;
                outBarDiscOutBarcodeComponent.ShowChildIndex = -1;
                outBarDiscOutBarcodeComponent.Init((int)barcodeLegthNumericUpDown.Value);
                // The custom layout starts with a new, empty Step5Option.
                showop = new Step5Option();
                label1.Enabled = true;
                label7.Enabled = true;
                label10.Enabled = true;
                label9.Enabled = true;
                cdCheckBox.Enabled = true;
                barcodeLegthNumericUpDown.Enabled = true;
                if(!option.EnableModifyPriceLen)
                {
                    priceLengthNumericUpDown.Enabled = false;
                }
                else
                {
                    priceLengthNumericUpDown.Enabled = true;
                }
                // A fresh Step4Option supplies the defaults; autoset keeps the length handlers
                // quiet, but setting the check box still raises cdCheckBox_CheckedChanged, so
                // option.Cd becomes true too.
                Step4Option op = new Step4Option();
                cdCheckBox.Checked = true;
                barcodeLegthNumericUpDown.Value = op.BarLength;
                priceLengthNumericUpDown.Value = op.PriceLength;
                option.BarLength = (int)barcodeLegthNumericUpDown.Value;
                option.PriceLength = (int)priceLengthNumericUpDown.Value;
                ShowJan2UI(false);
                option.IsJan2 = false;
                groupBox4.Text = string.Format(cap, "Code128");
                outBarDiscOutBarcodeComponent.Init(option.BarLength, true);
            }
            else
            {
                try
                {
                    option.BarType = OutputBarTypeEnum.Other;
                    string selectedCap = outputBarTypeComboBox.SelectedItem.ToString();
                    // The template is found by caption text, which Init keeps unique; a caption
                    // missing from opcaps makes IndexOf return -1, and ops[-1] throws into the
                    // catch below.
                    int index = opcaps.IndexOf(selectedCap);
                    Step5Option op = ops[index];
                    showop = op;
                    bool cd = opcds[index];
                    bool jan2 = jan2s[index];
                    // Same length rule as in InitEx: children, DiscountValue PriceCheck digit and
                    // check digit.
                    int barLenCnt = 0;
                    int pLen = 0;
                    foreach (OutputBarcodeChild child in op.Children)
                    {
                        barLenCnt += child.DataLen;
                        if (child.ChildType == OutputBarcodeChildType.DiscountValue)
                        {
                            if (child.PriceCheck)
                                barLenCnt++;
                            pLen = child.DataLen;
                        }
                        if (child.ChildType == OutputBarcodeChildType.NewPrice)
                        {
                            pLen = child.DataLen;
                        }
                        if (child.ChildType == OutputBarcodeChildType.OldPrice)
                        {
                            pLen = child.DataLen;
                        }
                    }
                    if (cd) barLenCnt++;
                    label1.Enabled = false;
                    label7.Enabled = false;
                    label10.Enabled = false;
                    label9.Enabled = false;
                    cdCheckBox.Enabled = false;
                    barcodeLegthNumericUpDown.Enabled = false;
                    priceLengthNumericUpDown.Enabled = false;
                    // When price length may not change, a template whose price length differs from
                    // the current value is refused: the message is shown and the previous
                    // selection restored. That nested selection runs this handler again, which
                    // clears autoset and sets prevBarIndex before control comes back to this
                    // return.
                    if (!option.EnableModifyPriceLen)
                    {
                        if (priceLengthNumericUpDown.Value != pLen)
                        {
                            MessageBox.Show("不允许修改价格长度。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            outputBarTypeComboBox.SelectedIndex = prevBarIndex;
                            return;
                        }
                    }
                    cdCheckBox.Checked = cd;
                    barcodeLegthNumericUpDown.Value = barLenCnt;
                    priceLengthNumericUpDown.Value = pLen;
                    option.BarLength = (int)barcodeLegthNumericUpDown.Value;
                    option.PriceLength = (int)priceLengthNumericUpDown.Value;
                    outBarDiscOutBarcodeComponent.Cd = cd;
                    outBarDiscOutBarcodeComponent.Init(barLenCnt, false);
                    foreach (OutputBarcodeChild child in op.Children)
                    {
                        if (child.PriceCheck)
                        {
                            outBarDiscOutBarcodeComponent.AddChild(child.DataLen + 1, "", false);
                        }
                        else
                        {
                            outBarDiscOutBarcodeComponent.AddChild(child.DataLen, "", false);
                        }
                    }
                    outBarDiscOutBarcodeComponent.ShowChildIndex = op.Children.Count - 1;
                    // Repaints the preview after its children are replaced.
                    outBarDiscOutBarcodeComponent.Refresh();
                    showop = op;
                    ShowJan2UI(jan2);
                    option.IsJan2 = jan2;
                    if (jan2)
                    {
                        groupBox4.Text = string.Format(cap, "JAN2段");
                    }
                    else
                    {
                        groupBox4.Text = string.Format(cap, "Code128");
                    }
                }
                catch
                {
                    // Any failure above drops the template lists, keeps only the last combo item
                    // and selects it through -1, so this handler runs again on the custom branch.
                    // The local custS is that item's current text, not the static field.
                    ops.Clear();
                    opcaps.Clear();
                    opcds.Clear();
                    string custS = outputBarTypeComboBox.Items[outputBarTypeComboBox.Items.Count - 1].ToString();
                    outputBarTypeComboBox.Items.Clear();
                    outputBarTypeComboBox.Items.Add(custS);
                    outputBarTypeComboBox.SelectedIndex = -1;
                    outputBarTypeComboBox.SelectedIndex = 0;
                }
            }
            autoset = false;
            // Recorded only when the handler runs to the end.
            prevBarIndex = outputBarTypeComboBox.SelectedIndex;
        }
        /// <summary>
        /// Handles a change of the total barcode length. While the shown layout still fits, it is
        /// redrawn at the new length. When it no longer fits, the selection moves to the custom
        /// entry and children are removed from the end of a copy of the layout until it fits.
        /// </summary>
        private void barcodeLegthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (autoset) return;
            autoset = true;
            int oldiBarLen = option.BarLength;
            option.BarLength = (int)barcodeLegthNumericUpDown.Value;
            // Copies taken before the custom selection below, which resets option and replaces
            // showop.
            Step4Option op = option.Copy();
            Step5Option op1 = showop.Copy();
            if (showop.Children.Count > 0)
            {
                // Here only a DiscountValue child with PriceCheck adds a digit, plus one more when
                // the check-digit box is checked.
                int iBarLen = 0;
                foreach (OutputBarcodeChild child in showop.Children)
                {
                    iBarLen += child.DataLen;
                    if ((child.ChildType == OutputBarcodeChildType.DiscountValue) && (child.PriceCheck))
                    {
                        iBarLen++;
                    }
                }
                if (cdCheckBox.Checked)
                {
                    iBarLen++;
                }
                if (iBarLen > option.BarLength)
                {
                    int barLength = option.BarLength;
                    int priceLength = option.PriceLength;
                    // Selecting the custom entry through -1 resets option, the check box and
                    // showop, so the saved lengths are restored afterwards; that handler ends by
                    // clearing autoset, so the Value assignment below is not shielded by it.
                    outputBarTypeComboBox.SelectedIndex = -1;
                    outputBarTypeComboBox.SelectedIndex = outputBarTypeComboBox.Items.Count - 1;
                    option.PriceLength = priceLength;
                    option.BarLength = barLength;
                    barcodeLegthNumericUpDown.Value = barLength;
                    // Trimming works on the copy taken before the custom selection.
                    showop = op1;
                    // バーコードを切る。
                    while (iBarLen > option.BarLength)
                    {
                        // Children are dropped from the end until the total fits. Example: 13 and
                        // 6 digits, the 6 a DiscountValue with PriceCheck, with check digit need
                        // 21; at length 18 the 6-digit child goes and 14 remains. With no children
                        // left the total is at most 1, below the minimum length of 13, so the loop
                        // stops before the list is empty.
                        showop.Children.RemoveAt(showop.Children.Count - 1);
                        iBarLen = 0;
                        foreach (OutputBarcodeChild child in showop.Children)
                        {
                            iBarLen += child.DataLen;
                            if ((child.ChildType == OutputBarcodeChildType.DiscountValue) && (child.PriceCheck))
                            {
                                iBarLen++;
                            }
                        }
                        if (cdCheckBox.Checked)
                        {
                            iBarLen++;
                        }
                    }
                    // Set again because the custom selection cleared it; the values come from the
                    // copy taken at the start, which holds the new bar length.
                    autoset = true;
                    priceLengthNumericUpDown.Value = op.PriceLength;
                    barcodeLegthNumericUpDown.Value = op.BarLength;
                }
            }
            // Redraws whichever layout remains, the original or the trimmed one, at the new
            // length.
            outBarDiscOutBarcodeComponent.Init(option.BarLength, false);
            if (showop.Children.Count >= 0)
            {
                foreach (OutputBarcodeChild child in showop.Children)
                {
                    if (child.PriceCheck)
                    {
                        outBarDiscOutBarcodeComponent.AddChild(child.DataLen + 1, "", false);
                    }
                    else
                    {
                        outBarDiscOutBarcodeComponent.AddChild(child.DataLen, "", false);
                    }
                }
                outBarDiscOutBarcodeComponent.ShowChildIndex = showop.Children.Count -1;
                outBarDiscOutBarcodeComponent.Refresh();
            }

            autoset = false;
        }

        /// <summary>
        /// Handles a change of the price length. The first DiscountValue, NewPrice or OldPrice
        /// child of the shown layout is compared with the new value. If they differ, the selection
        /// moves to the custom entry, and the new price length and current bar length are put back
        /// after the reset.
        /// </summary>
        private void priceLengthNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (autoset) return;
            autoset = true;
            option.PriceLength = (int)priceLengthNumericUpDown.Value;
            // ここに、showopを変える。
            if (showop != null)
            {
                foreach (OutputBarcodeChild child in showop.Children)
                {
                    if ((child.ChildType == OutputBarcodeChildType.DiscountValue) || child.ChildType == OutputBarcodeChildType.NewPrice || child.ChildType == OutputBarcodeChildType.OldPrice)
                    {
                        if (child.DataLen != option.PriceLength)
                        {
                            // The copy holds the new price length; the custom selection below
                            // overwrites option with defaults.
                            Step4Option op = option.Copy();
                            outputBarTypeComboBox.SelectedIndex = -1;
                            if (option.IsJan2)
                            {
                                outputBarTypeComboBox.SelectedIndex = outputBarTypeComboBox.Items.Count - 1;
                            }
                            else
                            {
                                outputBarTypeComboBox.SelectedIndex = outputBarTypeComboBox.Items.Count - 1;
                            }
                            showop = new Step5Option();
                            // Set again because the selection handler cleared it.
                            autoset = true;
                            priceLengthNumericUpDown.Value = op.PriceLength;
                            barcodeLegthNumericUpDown.Value = op.BarLength;
                            option.BarLength = op.BarLength;
                            option.PriceLength = op.PriceLength;
                            outBarDiscOutBarcodeComponent.Init(option.BarLength);
                        }
                        // Only the first price child is compared.
                        break;
                    }
                }

            }
            autoset = false;
        }

        /// <summary>
        /// Without an autoset guard, programmatic changes of the box also reach option.Cd and the
        /// preview.
        /// </summary>
        private void cdCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            option.Cd = cdCheckBox.Checked;
            outBarDiscOutBarcodeComponent.Cd = option.Cd;
        }

        /// <summary>
        /// Supplies the hover text for a child of the single-row preview; an index outside showop's
        /// children leaves the message unchanged.
        /// </summary>
        private void outBarDiscOutBarcodeComponent_ShowOutBarChild(object sender, ShowOutBarChildEventArgs e)
        {
            if (showop == null)
                return;
            if ((e.ActiveChild >= 0) && (e.ActiveChild <= showop.Children.Count - 1))
            {
                e.Message = showop.Children[e.ActiveChild].ToString();
            }
        }

        private void Step4_VisibleChanged(object sender, EventArgs e)
        {
            // The preview's tip is hidden whenever this page stops being visible.
            if (!Visible)
            {
                outBarDiscOutBarcodeComponent.HideTip();
            }
        }

        /// <summary>
        /// Shows or hides the JAN2 preview with one show index per data child, then repaints it.
        /// </summary>
        private void ShowJan2UI(bool b)
        {
            ShowJan2UI(b,true, false);
            jan2Component1.Refresh();
        }
        /// <summary>
        /// Switches between the single-row and JAN2 previews and sets option.IsJan2 to match. For
        /// JAN2 each row starts with a 2-digit flag child. showop's children then fill the upper
        /// row up to 10 digits, the child that reaches 10 is cut to fit, and the rest go to the
        /// lower row. showCI adds a show index per data child, and refresh is passed on to
        /// AddChild.
        /// </summary>
        private void ShowJan2UI(bool b, bool showCI, bool refresh)
        {
            outBarDiscOutBarcodeComponent.Visible = !b;
            jan2Component1.Visible = b;
            groupBox1.Enabled = b;
            option.IsJan2 = b;
            if (b)
            {
                jan2Component1.Init();
                jan2Component1.AddChild(0, 2, refresh);
                jan2Component1.AddChild(1, 2, refresh);
                jan2Component1.AddShowIndex(-1);
                jan2Component1.AddShowIndex(0);
                jan2Component1.AddShowIndex(1);
                if (showop != null)
                {
                    if (showop.Children.Count > 0)
                    {
                        int dataLen;
                        int upLen = 0;
                        int showIndex = -1;
                        for (int i = 0; i < showop.Children.Count; i++)
                        {
                            dataLen = showop.Children[i].DataLen;
                            upLen += dataLen;
                            // Example: children of 4, 5 and 3 digits give upper-row pieces 4, 5
                            // and 1 (3 - 12 + 10), ending with upLen 12 and showIndex 2.
                            if (upLen < 10)
                            {
                                jan2Component1.AddChild(0, showop.Children[i].DataLen, refresh);
                                showIndex++;
                                if (showCI)
                                {
                                    jan2Component1.AddShowIndex(0);
                                }
                            }
                            else
                            {
                                jan2Component1.AddChild(0, showop.Children[i].DataLen - upLen + 10, refresh);
                                showIndex++;
                                if (showCI)
                                {
                                    jan2Component1.AddShowIndex(0);
                                }
                                break;
                            }
                        }
                        // When the upper row never reaches 10 digits, nothing goes to the lower
                        // row.
                        if (upLen >= 10)
                        {
                            if (showIndex >= 0)
                            {
                                int downLen = 0;
                                while ((downLen < 10) && (showIndex < showop.Children.Count))
                                {
                                    int lenx;
                                    // The first lower piece is the remainder of the cut child, 12
                                    // - 10 = 2 in the example; later pieces are whole children,
                                    // added until the lower row holds 10 or more digits or the
                                    // children run out. With exactly 10 on the upper row there is
                                    // no remainder, and the lower row starts with the next child.
                                    if (upLen > 10)
                                    {
                                        lenx = upLen - 10;
                                        upLen = 0;
                                    }
                                    else
                                    {
                                        if (showIndex >= (showop.Children.Count - 1))
                                        {
                                            // Returning here ends the whole method; the
                                            // one-argument overload still repaints afterwards.
                                            return;
                                        }
                                        else
                                        {
                                            showIndex++;
                                            lenx = showop.Children[showIndex].DataLen;
                                        }
                                    }
                                    jan2Component1.AddChild(1, lenx, refresh);
                                    if (showCI)
                                    {
                                        jan2Component1.AddShowIndex(1);
                                    }
                                    downLen += lenx;
                                }

                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Hover text for the upper row: index 0 is the flag, and index k maps to showop child k -
        /// 1.
        /// </summary>
        private void jan2Component1_ShowOutBarChild1(object sender, ShowOutBarChildEventArgs e)
        {
            if (showop == null)
                return;
            if (e.ActiveChild == 0)
            {
                e.Message = "1段目フラグ";
            }
            else
            {
                if ((e.ActiveChild > 0) && (e.ActiveChild <= showop.Children.Count))
                {
                    e.Message = showop.Children[e.ActiveChild - 1].ToString();
                }
            }
        }

        /// <summary>
        /// Hover text for the lower row: i2 is the first child whose running total passes 10, and
        /// lower index k maps to child k + i2 - 1. Example: children of 4, 5 and 3 give totals 4, 9
        /// and 12, so i2 is 2 and index 1 names the 3-digit child whose remainder starts the row.
        /// If no total passes 10, i2 stays 0.
        /// </summary>
        private void jan2Component1_ShowOutBarChild2(object sender, ShowOutBarChildEventArgs e)
        {
            if (showop == null)
                return;
            if (e.ActiveChild == 0)
            {
                e.Message = "2段目フラグ";
            }
            else
            {
                if ((e.ActiveChild > 0) && (e.ActiveChild <= showop.Children.Count))
                {
                    int len = 0;
                    int i2 = 0;
                    for (int i = 0; i < showop.Children.Count; i++)
                    {
                        len += showop.Children[i].DataLen;
                        if (len > 10)
                        {
                            i2 = i;
                            break;
                        }
                    }
                    e.Message = showop.Children[e.ActiveChild + i2 - 1].ToString();
                }
            }
        }

        /// <summary>
        /// Applies the color and font settings to this page, groupBox4's controls and both
        /// previews.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetControls(groupBox4);
            jan2Component1.ResetUI(setting);
            outBarDiscOutBarcodeComponent.ResetUI(setting);
            setting.SetFont(this);
        }
    }
}
