/*
 * Lets the user edit the advanced settings of the PartnerLabel in the public label field: print
 * position and feed adjustments, battery and AC print speeds, margins, the cut and transparent
 * flags, and the no-label check mode. On Load, InitLabelInfo copies the label's values into the
 * controls while autoSet is true. Load then narrows the margin ranges for very long or very small
 * labels and disables editing when the password manager does not allow full editing. OK validates
 * the speeds through CheckPrintSpeed(true), writes the controls back through GetLabelData and
 * closes with DialogResult.OK. The margin ValueChanged handlers reapply the stored minimums once
 * autoSet is false.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace neoXPartner
{
    /// <summary>
    /// Derives from CommonDialog, and the OK button goes through the DoOk override below.
    /// </summary>
    public class LabelProForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// The caller fills this before showing the form, and OK writes the edits back into the
        /// same object. setSenButton_Click also writes the control values and the sensor results
        /// into it, so those changes remain even if the dialog is then cancelled.
        /// </summary>
        public PartnerLabel label = new PartnerLabel();
        private GroupBox groupBox3;
        private Button setSenButton;
        private GroupBox groupBox5;
        private PartnerComboBox printSpeedACComboBox;
        private Label label25;
        private Label label22;
        private PartnerComboBox printSpeedComboBox;
        private PartnerNumericUpDown cutAdjustNumericUpDown;
        private Label label24;
        private PartnerNumericUpDown peeloffAdujstNumericUpDown;
        private Label label21;
        private PartnerNumericUpDown tearOffNumericUpDown;
        private Label label11;
        private Label label10;
        private PartnerNumericUpDown printPosNumericUpDown;
        private Button cancelButton;
        private Button okButton;
        private GroupBox groupBox2;
        private Button clearMarginButton;
        private PartnerNumericUpDown leftMarginNumericUpDown;
        private Label label6;
        private PartnerNumericUpDown bottomMarginNumericUpDown;
        private PartnerNumericUpDown topMarginNumericUpDown;
        private Label label3;
        private Label label4;
        private CheckBox adjustCheckBox;
        private CheckBox noCutCheckBox;
        private CheckBox isTransparentPaperCheckBox;
        private Label label1;
        private PartnerComboBox checkNoLabelWithPaperComboBox;
        /// <summary>
        /// Set on Load from the password manager. When true, the editing controls and OK are
        /// disabled, and the sensor button skips its confirmation prompt.
        /// </summary>
        bool isReadOnly = false;
        public LabelProForm()
        {
            InitializeComponent();

            ResetUI(UIAPPSettingManager.Setting);
        }

        private void LabelProForm_Load(object sender, EventArgs e)
        {
            isReadOnly = !DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            // Captures the designer captions before InitLabelInfo appends range text to them,
            // because InitLabelInfo builds each caption from these saved strings.
            l1 = label10.Text;
            l2 = label11.Text;
            l5 = label21.Text;
            l7 = label24.Text;
            InitLabelInfo();
            if (isReadOnly)
            {
                label10.Enabled = false;
                printPosNumericUpDown.Enabled = false;
                groupBox3.Enabled = false;
                adjustCheckBox.Enabled = false;
                groupBox5.Enabled = false;
                groupBox2.Enabled = false;
                okButton.Enabled = false;
                label1.Enabled = false;
                checkNoLabelWithPaperComboBox.Enabled = false;
                noCutCheckBox.Enabled = false;
                isTransparentPaperCheckBox.Enabled = false;
            }
            // For very long labels the top and bottom minimums drop below 1. Example: heightF 799
            // gives (800-799)/2*10 = 5, ceiling 5, /10 = 0.5.
            if (label.label.heightF >= 798)
            {
                float hh = (float)Math.Ceiling((800 - label.label.heightF) / 2 * 10) / 10;
                // Takes the smaller of the current value and hh, so lowering the minimum never
                // changes the value that was loaded.
                decimal dd = Math.Min(this.bottomMarginNumericUpDown.Value, (decimal)hh);

                label3.Text = string.Format(PartnerRes.LabelMarginBottom + "({0}～20)", hh.ToString("0.#"));
                bottomMarginNumericUpDown.Minimum = dd;

                if (label.label.isFreesizeLabel)
                {
                    hh = 2;
                }
                decimal dd2 = Math.Min(this.topMarginNumericUpDown.Value, (decimal)hh);
                this.label4.Text = string.Format(PartnerRes.LabelMarginTop + "({0}～20)", hh.ToString("0.#"));
                topMarginNumericUpDown.Minimum = dd2;
                // Both the top and bottom ValueChanged handlers restore this value as their
                // Minimum after the user edits.
                oldTopMaginMin = hh;
            }

            if (label.label.heightF < 41)
            {
                // The integer divisions truncate. Example: heightF 30 gives 3000-100 = 2900, /2 =
                // 1450, /10 = 145, /10f = 14.5, which becomes the top and bottom maximum.
                float hh = (int)(Convert.ToInt32((label.label.heightF * 100 - 100)) / 2 / 10) / 10f;
                label4.Text = string.Format(PartnerRes.LabelMarginTop + "(1～{0})", hh.ToString("0.#"));
                topMarginNumericUpDown.Maximum = (decimal)hh;

                label3.Text = string.Format(PartnerRes.LabelMarginBottom + "(1～{0})", hh.ToString("0.#"));
                bottomMarginNumericUpDown.Maximum = (decimal)hh;
            }

            if (label.label.widthF < 41)
            {
                // Uses the same formula on the width, and replaces the label6 caption that
                // InitLabelInfo wrote.
                float hh = (int)(Convert.ToInt32((label.label.widthF * 100 - 100)) / 2 / 10) / 10f;
                label6.Text = string.Format(PartnerRes.LabelMarginLeftRight + "(0～{0})", hh.ToString("0.#"));
                leftMarginNumericUpDown.Maximum = (decimal)hh;
            }

            noCutCheckBox.Checked = label.label.isForbidCut;
            isTransparentPaperCheckBox.Checked = label.label.isTransparentPaper;
            checkNoLabelWithPaperComboBox.SelectedIndex = label.label.checkNoLabelWithPaper;
        }

        private void InitLabelInfo()
        {
            // Saves and later restores autoSet, so a caller that already set it keeps its state.
            // While it is true, the margin ValueChanged handlers do nothing.
            bool a = autoSet;
            autoSet = true;
            // Value is set while the designer range is ±100000, and the following Minimum and
            // Maximum then clamp it. For example, a stored 12 ends up as 10.
            this.printPosNumericUpDown.Value = (decimal)label.label.printPosAdjust;
            printPosNumericUpDown.Minimum = -10;
            printPosNumericUpDown.Maximum = 10;
            // Produces a caption such as "…(-10.0～10.0mm)".
            label10.Text = l1 + "(" + printPosNumericUpDown.Minimum.ToString("f1") + "～" + printPosNumericUpDown.Maximum.ToString("f1") + "mm)";

            this.tearOffNumericUpDown.Value = (decimal)label.label.tearOffPosAdjust;
            tearOffNumericUpDown.Minimum = -10;
            tearOffNumericUpDown.Maximum = 10;
            label11.Text = l2 + "(" + tearOffNumericUpDown.Minimum.ToString("f1") + "～" + tearOffNumericUpDown.Maximum.ToString("f1") + "mm)";

            this.peeloffAdujstNumericUpDown.Value = (decimal)label.label.peelOffPosAdjust;
            peeloffAdujstNumericUpDown.Minimum = -10;
            peeloffAdujstNumericUpDown.Maximum = 10;
            label21.Text = l5 + "(" + peeloffAdujstNumericUpDown.Minimum.ToString("f1") + "～" + peeloffAdujstNumericUpDown.Maximum.ToString("f1") + "mm)";

            this.cutAdjustNumericUpDown.Value = (decimal)label.label.cutPosAdjust;
            cutAdjustNumericUpDown.Minimum = -10;
            cutAdjustNumericUpDown.Maximum = 10;
            label24.Text = l7 + "(" + cutAdjustNumericUpDown.Minimum.ToString("f1") + "～" + cutAdjustNumericUpDown.Maximum.ToString("f1") + "mm)";

            // One control serves both the left and right margins. It shows the larger of the two,
            // and GetLabelData writes that value back to both.
            float d = Math.Max(label.label.leftMarginF, label.label.rightMarginF);

            this.leftMarginNumericUpDown.Minimum = 0;
            if (label.label.widthF > 56)
            {
                // Labels wider than 56 get a raised left minimum. Example: widthF 60 gives
                // (60-56)/2*10 = 20, ceiling 20, /10 = 2.0.
                float xx = (float)Math.Ceiling((label.label.widthF - 56) / 2 * 10) / 10;
                if ((float)leftMarginNumericUpDown.Minimum < xx)
                {
                    this.leftMarginNumericUpDown.Minimum = (decimal)xx;
                    oldLeftMin = xx;
                }
            }

            // Fixed caption. Load overwrites it when widthF is below 41.
            label6.Text = string.Format("左右マージン({0}～20)", leftMarginNumericUpDown.Minimum.ToString("0.#"));
            if (d < (float)leftMarginNumericUpDown.Minimum)
            {
                d = (float)leftMarginNumericUpDown.Minimum;
            }
            this.leftMarginNumericUpDown.Value = (decimal)d;
            leftMarginNumericUpDown.Maximum = 20;

            // The minimum falls to 0 when the stored top margin is below the usual floor (2 for
            // freesize labels, otherwise 1), so the value is not raised on load.
            // topMarginNumericUpDown_ValueChanged puts back oldTopMaginMin on the first user edit.
            if (label.label.isFreesizeLabel)
            {
                if (label.label.topMarginF < 2)
                {
                    topMarginNumericUpDown.Minimum = 0;
                }
                else
                {
                    topMarginNumericUpDown.Minimum = 2;
                }
            }
            else
            {
                if (label.label.topMarginF < 1)
                {
                    topMarginNumericUpDown.Minimum = 0;
                }
                else
                {
                    topMarginNumericUpDown.Minimum = 1;
                }
            }

            this.topMarginNumericUpDown.Value = (decimal)label.label.topMarginF;
            topMarginNumericUpDown.Maximum = 20;

            this.bottomMarginNumericUpDown.Value = (decimal)label.label.bottomMarginF;
            // Value is set before Minimum becomes 1, so a stored bottom margin below 1 is raised
            // to 1 here.
            bottomMarginNumericUpDown.Minimum = 1;
            bottomMarginNumericUpDown.Maximum = 20;

            // Maps the stored battery speed to one of the items "70", "85" and "100". 0 picks the
            // last item, and 80 falls in the ≤85 branch and picks index 1.
            if (label.label.printSpeedDC == 0)
            {
                printSpeedComboBox.SelectedIndex = printSpeedComboBox.Items.Count - 1;
            }
            else if (label.label.printSpeedDC <= 70)
            {
                printSpeedComboBox.SelectedIndex = 0;
            }
            else if (label.label.printSpeedDC <= 85)
            {
                printSpeedComboBox.SelectedIndex = 1;
            }
            else
            {
                printSpeedComboBox.SelectedIndex = 2;
            }

            // Maps the AC speed to "100", "130" and "150" in the same way. For example, 120 picks
            // index 1.
            if (label.label.printSpeedAC == 0)
            {
                printSpeedACComboBox.SelectedIndex = printSpeedACComboBox.Items.Count - 1;
            }
            else if (label.label.printSpeedAC <= 100)
            {
                printSpeedACComboBox.SelectedIndex = 0;
            }
            else if (label.label.printSpeedAC <= 130)
            {
                printSpeedACComboBox.SelectedIndex = 1;
            }
            else
            {
                printSpeedACComboBox.SelectedIndex = 2;
            }

            // Checks the box when any feed adjustment is non-zero. The else branch disables
            // groupBox3 itself because setting Checked to false again raises no CheckedChanged.
            if (this.tearOffNumericUpDown.Value != 0
                || this.peeloffAdujstNumericUpDown.Value != 0
                || this.cutAdjustNumericUpDown.Value != 0)
            {
                adjustCheckBox.Checked = true;
            }
            else
            {
                this.adjustCheckBox.Checked = false;
                this.groupBox3.Enabled = false;
            }
            this.autoSet = a;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void setSenButton_Click(object sender, EventArgs e)
        {
            if (!isReadOnly)
            {
                // Only editable sessions are asked to confirm, and answering No aborts.
                if (MessageBox.Show(MessageRes.LabelSensorSetting, PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == DialogResult.No) return;
            }

            // Pushes the unsaved control values into label first, so the sensor form starts from
            // what is on screen.
            GetLabelData(label);
            using SetLabelSenForm frm = new SetLabelSenForm();
            // The sensor form works on a copy. Only the four sensor fields are copied back, and
            // only on OK.
            frm.label = label.Copy();
            if (frm.ShowDialog() == DialogResult.OK)
            {
                this.label.label.markDCP = frm.label.label.markDCP;
                this.label.label.gapDCP = frm.label.label.gapDCP;
                this.label.label.markSensitivity = frm.label.label.markSensitivity;
                this.label.label.gapSensitivity = frm.label.label.gapSensitivity;
            }
        }

        private void GetLabelData(PartnerLabel label)
        {
            // Rounds each value to 0.1 mm. Convert.ToInt32(decimal) rounds half to even, so 1.25
            // gives 12.5, then 12, then 1.2.
            label.label.printPosAdjust = Convert.ToInt32(this.printPosNumericUpDown.Value * 10) / 10.0f;
            label.label.peelOffPosAdjust = Convert.ToInt32(this.peeloffAdujstNumericUpDown.Value * 10) / 10.0f;
            label.label.tearOffPosAdjust = Convert.ToInt32(this.tearOffNumericUpDown.Value * 10) / 10.0f;
            label.label.cutPosAdjust = Convert.ToInt32(this.cutAdjustNumericUpDown.Value * 10) / 10.0f;
            label.label.topMarginF = Convert.ToInt32(this.topMarginNumericUpDown.Value * 10) / 10.0f;
            label.label.bottomMarginF = Convert.ToInt32(this.bottomMarginNumericUpDown.Value * 10) / 10.0f;
            label.label.leftMarginF = Convert.ToInt32(this.leftMarginNumericUpDown.Value * 10) / 10.0f;
            label.label.rightMarginF = label.label.leftMarginF;
            label.GetLabelDot(0);
            // Writes the parsed speeds into the label field, which is the same object that both
            // callers pass in.
            this.CheckPrintSpeed(false);
            label.label.isForbidCut = noCutCheckBox.Checked;
            label.label.isTransparentPaper = isTransparentPaperCheckBox.Checked;
            // With no selection (-1), this stores 0.
            label.label.checkNoLabelWithPaper = checkNoLabelWithPaperComboBox.SelectedIndex < 0 ? (byte)0 : (byte)checkNoLabelWithPaperComboBox.SelectedIndex;
        }

        private bool CheckPrintSpeed(bool showmsg)
        {
            // Reads the combo text and accepts battery speeds 60 to 100 and AC speeds 60 to 160.
            // Every designer item is within range, so parsing fails only when nothing is selected
            // and the text is empty.
            string ss = string.Format(MessageRes.LabelPrintSpeedB, 60, 100);
            int i;
            if (int.TryParse(printSpeedComboBox.Text, out i))
            {
                if (i < 60 || i > 100)
                {
                    if (showmsg)
                    {
                        MessageBox.Show(ss, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }
                // The battery speed is stored before the AC check, so a failing AC value still
                // leaves it updated.
                label.label.printSpeedDC = Convert.ToByte(i);
            }
            else
            {
                if (showmsg)
                {
                    MessageBox.Show(ss, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }

            ss = string.Format(MessageRes.LabelPrintSpeedAC, 60, 160);
            if (int.TryParse(printSpeedACComboBox.Text, out i))
            {
                if (i < 60 || i > 160)
                {
                    if (showmsg)
                    {
                        MessageBox.Show(ss, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    return false;
                }
                label.label.printSpeedAC = Convert.ToByte(i);
            }
            else
            {
                if (showmsg)
                {
                    MessageBox.Show(ss, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                }
                return false;
            }
            return true;
        }

        private void clearMarginButton_Click(object sender, EventArgs e)
        {
            this.SetMarginZero();
        }

        private void SetMarginZero()
        {
            // autoSet keeps the ValueChanged handlers from reapplying the stored minimums during
            // these assignments.
            autoSet = true;
            this.leftMarginNumericUpDown.Value = 0;
            this.topMarginNumericUpDown.Value = 0;
            this.bottomMarginNumericUpDown.Value = 0;
            autoSet = false;
        }

        /// <summary>
        /// Turns all margin inputs and the clear button on or off together.
        /// </summary>
        private void SetMarginEnable(bool b)
        {
            topMarginNumericUpDown.Enabled = b;
            bottomMarginNumericUpDown.Enabled = b;
            leftMarginNumericUpDown.Enabled = b;
            clearMarginButton.Enabled = b;
        }

        /// <summary>
        /// Unchecking zeroes the three feed adjustments, so a disabled group never holds non-zero
        /// values that GetLabelData would save.
        /// </summary>
        private void adjustCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.adjustCheckBox.Checked)
            {
                this.groupBox3.Enabled = true;
            }
            else
            {
                this.groupBox3.Enabled = false;
                tearOffNumericUpDown.Value = 0;
                peeloffAdujstNumericUpDown.Value = 0;
                cutAdjustNumericUpDown.Value = 0;
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DoOk();
        }

        /// <summary>
        /// A speed failure stops OK, but a left margin below 1 only shows a warning and the dialog
        /// still closes with OK.
        /// </summary>
        protected override void DoOk()
        {
            if (!this.CheckPrintSpeed(true)) return;

            if (leftMarginNumericUpDown.Value < 1)
            {
                MessageBox.Show(MessageRes.LabelMarginLeftRightWarn, PartnerRes.MessageBoxWarn, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }

            this.GetLabelData(this.label);
            this.DialogResult = DialogResult.OK;
        }

        private void printPosNumericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        private void printSpeedACComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After loading, the first user change sets Minimum to oldTopMaginMin. That is 1 by
        /// default, or the hh value Load computed for long labels, and it tightens any 0 or 2
        /// minimum set by InitLabelInfo.
        /// </summary>
        private void topMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!autoSet)
            {
                this.topMarginNumericUpDown.Minimum = (decimal)oldTopMaginMin;
            }
        }

        /// <summary>
        /// Uses the same stored minimum as the top margin.
        /// </summary>
        private void bottomMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!autoSet)
            {
                this.bottomMarginNumericUpDown.Minimum = (decimal)oldTopMaginMin;
            }
        }

        /// <summary>
        /// Default floor of 1 for the top and bottom margins, overridden in Load for labels at
        /// least 798 high.
        /// </summary>
        float oldTopMaginMin = 1;
        string l1 = "";
        string l2 = "";
        string l3 = "";
        string l4 = "";
        string l5 = "";
        string l6 = "";
        string l7 = "";

        /// <summary>
        /// Restores the width-based minimum from InitLabelInfo once the user edits.
        /// </summary>
        private void leftMarginNumericUpDown_ValueChanged(object sender, EventArgs e)
        {
            if (!autoSet)
            {
                this.leftMarginNumericUpDown.Minimum = (decimal)oldLeftMin;
            }
        }
        /// <summary>
        /// Stays 0 unless the label is wider than 56.
        /// </summary>
        float oldLeftMin = 0;

        /// <summary>
        /// True while code fills controls, so the margin handlers leave their minimums alone.
        /// </summary>
        bool autoSet = false;

        #region IUIAPPColorSet 成员
        /// <summary>
        /// The constructor calls this right after InitializeComponent, so every control already
        /// exists when colours, button styles and fonts are applied.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetButtonAppearance(this.okButton);
            setting.SetButtonAppearance(this.cancelButton);
            setting.SetButtonAppearance(this.setSenButton);

            setting.SetControls(this);
            setting.SetFont(this);
        }
        #endregion

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer component container, if any, before the base dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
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
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cutAdjustNumericUpDown = new PartnerNumericUpDown();
            this.label24 = new System.Windows.Forms.Label();
            this.peeloffAdujstNumericUpDown = new PartnerNumericUpDown();
            this.label21 = new System.Windows.Forms.Label();
            this.tearOffNumericUpDown = new PartnerNumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.adjustCheckBox = new System.Windows.Forms.CheckBox();
            this.setSenButton = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.printSpeedACComboBox = new PartnerComboBox();
            this.label25 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.printSpeedComboBox = new PartnerComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.printPosNumericUpDown = new PartnerNumericUpDown();
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.clearMarginButton = new System.Windows.Forms.Button();
            this.leftMarginNumericUpDown = new PartnerNumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.bottomMarginNumericUpDown = new PartnerNumericUpDown();
            this.topMarginNumericUpDown = new PartnerNumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.noCutCheckBox = new System.Windows.Forms.CheckBox();
            this.isTransparentPaperCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.checkNoLabelWithPaperComboBox = new PartnerComboBox();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cutAdjustNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.peeloffAdujstNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tearOffNumericUpDown)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printPosNumericUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftMarginNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomMarginNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.topMarginNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cutAdjustNumericUpDown);
            this.groupBox3.Controls.Add(this.label24);
            this.groupBox3.Controls.Add(this.peeloffAdujstNumericUpDown);
            this.groupBox3.Controls.Add(this.label21);
            this.groupBox3.Controls.Add(this.tearOffNumericUpDown);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Location = new System.Drawing.Point(15, 54);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(492, 117);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "              ";
            // 
            // cutAdjustNumericUpDown
            // 
            this.cutAdjustNumericUpDown.DecimalPlaces = 1;
            this.cutAdjustNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.cutAdjustNumericUpDown.Location = new System.Drawing.Point(273, 80);
            this.cutAdjustNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.cutAdjustNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.cutAdjustNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.cutAdjustNumericUpDown.Name = "cutAdjustNumericUpDown";
            this.cutAdjustNumericUpDown.Size = new System.Drawing.Size(192, 23);
            this.cutAdjustNumericUpDown.TabIndex = 7;
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.label24.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label24.Location = new System.Drawing.Point(26, 83);
            this.label24.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label24.Name = "label24";
            this.label24.Size = new System.Drawing.Size(73, 15);
            this.label24.TabIndex = 6;
            this.label24.Text = "カッター送り量";
            // 
            // peeloffAdujstNumericUpDown
            // 
            this.peeloffAdujstNumericUpDown.DecimalPlaces = 1;
            this.peeloffAdujstNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.peeloffAdujstNumericUpDown.Location = new System.Drawing.Point(273, 53);
            this.peeloffAdujstNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.peeloffAdujstNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.peeloffAdujstNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.peeloffAdujstNumericUpDown.Name = "peeloffAdujstNumericUpDown";
            this.peeloffAdujstNumericUpDown.Size = new System.Drawing.Size(192, 23);
            this.peeloffAdujstNumericUpDown.TabIndex = 3;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label21.Location = new System.Drawing.Point(26, 55);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(63, 15);
            this.label21.TabIndex = 2;
            this.label21.Text = "剥離送り量";
            // 
            // tearOffNumericUpDown
            // 
            this.tearOffNumericUpDown.DecimalPlaces = 1;
            this.tearOffNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.tearOffNumericUpDown.Location = new System.Drawing.Point(273, 25);
            this.tearOffNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.tearOffNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.tearOffNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.tearOffNumericUpDown.Name = "tearOffNumericUpDown";
            this.tearOffNumericUpDown.Size = new System.Drawing.Size(192, 23);
            this.tearOffNumericUpDown.TabIndex = 1;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label11.Location = new System.Drawing.Point(26, 28);
            this.label11.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(81, 15);
            this.label11.TabIndex = 0;
            this.label11.Text = "ティアオフ送り量";
            // 
            // adjustCheckBox
            // 
            this.adjustCheckBox.AutoSize = true;
            this.adjustCheckBox.Location = new System.Drawing.Point(24, 52);
            this.adjustCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.adjustCheckBox.Name = "adjustCheckBox";
            this.adjustCheckBox.Size = new System.Drawing.Size(82, 19);
            this.adjustCheckBox.TabIndex = 2;
            this.adjustCheckBox.Text = "送り量設定";
            this.adjustCheckBox.UseVisualStyleBackColor = true;
            this.adjustCheckBox.CheckedChanged += new System.EventHandler(this.adjustCheckBox_CheckedChanged);
            // 
            // setSenButton
            // 
            this.setSenButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.setSenButton.Location = new System.Drawing.Point(426, 391);
            this.setSenButton.Margin = new System.Windows.Forms.Padding(4);
            this.setSenButton.Name = "setSenButton";
            this.setSenButton.Size = new System.Drawing.Size(83, 29);
            this.setSenButton.TabIndex = 8;
            this.setSenButton.Text = "センサー設定";
            this.setSenButton.UseVisualStyleBackColor = true;
            this.setSenButton.Visible = false;
            this.setSenButton.Click += new System.EventHandler(this.setSenButton_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.printSpeedACComboBox);
            this.groupBox5.Controls.Add(this.label25);
            this.groupBox5.Controls.Add(this.label22);
            this.groupBox5.Controls.Add(this.printSpeedComboBox);
            this.groupBox5.Location = new System.Drawing.Point(15, 176);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox5.Size = new System.Drawing.Size(492, 84);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "印字速度設定";
            // 
            // printSpeedACComboBox
            // 
            this.printSpeedACComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printSpeedACComboBox.FormattingEnabled = true;
            this.printSpeedACComboBox.Items.AddRange(new object[] {
            "100",
            "130",
            "150"});
            this.printSpeedACComboBox.Location = new System.Drawing.Point(273, 48);
            this.printSpeedACComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.printSpeedACComboBox.Name = "printSpeedACComboBox";
            this.printSpeedACComboBox.Size = new System.Drawing.Size(192, 23);
            this.printSpeedACComboBox.TabIndex = 3;
            this.printSpeedACComboBox.SelectedIndexChanged += new System.EventHandler(this.printSpeedACComboBox_SelectedIndexChanged);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label25.Location = new System.Drawing.Point(26, 51);
            this.label25.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(71, 15);
            this.label25.TabIndex = 2;
            this.label25.Text = "AC電源速度";
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label22.Location = new System.Drawing.Point(26, 22);
            this.label22.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(74, 15);
            this.label22.TabIndex = 0;
            this.label22.Text = "バッテリー速度";
            // 
            // printSpeedComboBox
            // 
            this.printSpeedComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.printSpeedComboBox.FormattingEnabled = true;
            this.printSpeedComboBox.Items.AddRange(new object[] {
            "70",
            "85",
            "100"});
            this.printSpeedComboBox.Location = new System.Drawing.Point(273, 19);
            this.printSpeedComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.printSpeedComboBox.Name = "printSpeedComboBox";
            this.printSpeedComboBox.Size = new System.Drawing.Size(192, 23);
            this.printSpeedComboBox.TabIndex = 1;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label10.Location = new System.Drawing.Point(21, 22);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(115, 15);
            this.label10.TabIndex = 0;
            this.label10.Text = "印字位置上下微調整";
            // 
            // printPosNumericUpDown
            // 
            this.printPosNumericUpDown.DecimalPlaces = 1;
            this.printPosNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.printPosNumericUpDown.Location = new System.Drawing.Point(288, 20);
            this.printPosNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.printPosNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.printPosNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.printPosNumericUpDown.Name = "printPosNumericUpDown";
            this.printPosNumericUpDown.Size = new System.Drawing.Size(192, 23);
            this.printPosNumericUpDown.TabIndex = 1;
            this.printPosNumericUpDown.ValueChanged += new System.EventHandler(this.printPosNumericUpDown_ValueChanged);
            // 
            // cancelButton
            // 
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(419, 425);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 29);
            this.cancelButton.TabIndex = 1;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(323, 425);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 29);
            this.okButton.TabIndex = 0;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.clearMarginButton);
            this.groupBox2.Controls.Add(this.leftMarginNumericUpDown);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.bottomMarginNumericUpDown);
            this.groupBox2.Controls.Add(this.topMarginNumericUpDown);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Location = new System.Drawing.Point(15, 264);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(492, 88);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "マージン（単位：mm）";
            // 
            // clearMarginButton
            // 
            this.clearMarginButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.clearMarginButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.clearMarginButton.Location = new System.Drawing.Point(273, 52);
            this.clearMarginButton.Margin = new System.Windows.Forms.Padding(4);
            this.clearMarginButton.Name = "clearMarginButton";
            this.clearMarginButton.Size = new System.Drawing.Size(192, 29);
            this.clearMarginButton.TabIndex = 8;
            this.clearMarginButton.Text = "マージンクリア";
            this.clearMarginButton.UseVisualStyleBackColor = true;
            this.clearMarginButton.Visible = false;
            this.clearMarginButton.Click += new System.EventHandler(this.clearMarginButton_Click);
            // 
            // leftMarginNumericUpDown
            // 
            this.leftMarginNumericUpDown.DecimalPlaces = 1;
            this.leftMarginNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.leftMarginNumericUpDown.Location = new System.Drawing.Point(154, 55);
            this.leftMarginNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.leftMarginNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.leftMarginNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.leftMarginNumericUpDown.Name = "leftMarginNumericUpDown";
            this.leftMarginNumericUpDown.Size = new System.Drawing.Size(75, 23);
            this.leftMarginNumericUpDown.TabIndex = 5;
            this.leftMarginNumericUpDown.ValueChanged += new System.EventHandler(this.leftMarginNumericUpDown_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label6.Location = new System.Drawing.Point(26, 57);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(112, 15);
            this.label6.TabIndex = 4;
            this.label6.Text = "左右マージン(1～20)";
            // 
            // bottomMarginNumericUpDown
            // 
            this.bottomMarginNumericUpDown.DecimalPlaces = 1;
            this.bottomMarginNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.bottomMarginNumericUpDown.Location = new System.Drawing.Point(390, 26);
            this.bottomMarginNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.bottomMarginNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.bottomMarginNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.bottomMarginNumericUpDown.Name = "bottomMarginNumericUpDown";
            this.bottomMarginNumericUpDown.Size = new System.Drawing.Size(75, 23);
            this.bottomMarginNumericUpDown.TabIndex = 3;
            this.bottomMarginNumericUpDown.ValueChanged += new System.EventHandler(this.bottomMarginNumericUpDown_ValueChanged);
            // 
            // topMarginNumericUpDown
            // 
            this.topMarginNumericUpDown.DecimalPlaces = 1;
            this.topMarginNumericUpDown.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.topMarginNumericUpDown.Location = new System.Drawing.Point(154, 26);
            this.topMarginNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.topMarginNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.topMarginNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.topMarginNumericUpDown.Name = "topMarginNumericUpDown";
            this.topMarginNumericUpDown.Size = new System.Drawing.Size(75, 23);
            this.topMarginNumericUpDown.TabIndex = 1;
            this.topMarginNumericUpDown.ValueChanged += new System.EventHandler(this.topMarginNumericUpDown_ValueChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(270, 29);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(112, 15);
            this.label3.TabIndex = 2;
            this.label3.Text = "末尾マージン(1～20)";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label4.Location = new System.Drawing.Point(26, 29);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(112, 15);
            this.label4.TabIndex = 0;
            this.label4.Text = "先頭マージン(1～20)";
            // 
            // noCutCheckBox
            // 
            this.noCutCheckBox.AutoSize = true;
            this.noCutCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.noCutCheckBox.Location = new System.Drawing.Point(23, 391);
            this.noCutCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.noCutCheckBox.Name = "noCutCheckBox";
            this.noCutCheckBox.Size = new System.Drawing.Size(132, 19);
            this.noCutCheckBox.TabIndex = 26;
            this.noCutCheckBox.Text = "カッター機能強制無効";
            this.noCutCheckBox.UseVisualStyleBackColor = true;
            // 
            // isTransparentPaperCheckBox
            // 
            this.isTransparentPaperCheckBox.AutoSize = true;
            this.isTransparentPaperCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.isTransparentPaperCheckBox.Location = new System.Drawing.Point(288, 391);
            this.isTransparentPaperCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.isTransparentPaperCheckBox.Name = "isTransparentPaperCheckBox";
            this.isTransparentPaperCheckBox.Size = new System.Drawing.Size(78, 19);
            this.isTransparentPaperCheckBox.TabIndex = 28;
            this.isTransparentPaperCheckBox.Text = "透明ラベル";
            this.isTransparentPaperCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 363);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 15);
            this.label1.TabIndex = 29;
            this.label1.Text = "ラベル抜き検出機能有効";
            // 
            // checkNoLabelWithPaperComboBox
            // 
            this.checkNoLabelWithPaperComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.checkNoLabelWithPaperComboBox.FormattingEnabled = true;
            this.checkNoLabelWithPaperComboBox.Items.AddRange(new object[] {
            "本体設定依存",
            "有効",
            "無効"});
            this.checkNoLabelWithPaperComboBox.Location = new System.Drawing.Point(288, 360);
            this.checkNoLabelWithPaperComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.checkNoLabelWithPaperComboBox.Name = "checkNoLabelWithPaperComboBox";
            this.checkNoLabelWithPaperComboBox.Size = new System.Drawing.Size(192, 23);
            this.checkNoLabelWithPaperComboBox.TabIndex = 4;
            // 
            // LabelProForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(520, 471);
            this.Controls.Add(this.checkNoLabelWithPaperComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.isTransparentPaperCheckBox);
            this.Controls.Add(this.noCutCheckBox);
            this.Controls.Add(this.adjustCheckBox);
            this.Controls.Add(this.setSenButton);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.printPosNumericUpDown);
            this.Controls.Add(this.label10);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "LabelProForm";
            this.Text = "詳細設定";
            this.Load += new System.EventHandler(this.LabelProForm_Load);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cutAdjustNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.peeloffAdujstNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tearOffNumericUpDown)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printPosNumericUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.leftMarginNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomMarginNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.topMarginNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
