/*
 * A WinForms user control that shows a formula as read-only display text and lets the user edit it
 * through a modal FormulaInputForm dialog. The raw formula string and the dialog are kept in step:
 * SetFormula pushes a formula into both, and the button handler reloads the dialog before showing
 * it. Each change of the text re-validates it against managers reached through ownerLayout and
 * turns it red when invalid. DoOk validates again and, on success, recomputes printLen and takes
 * the formula back from the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace neoXPartner {
    public class FormulaInput : UserControl, IUIAppColorSet {
        public ChildLayout ownerLayout;
        public string itemId;
        private TextBox formulaTextBox;
        private Button fomulaButton;
        public string formula = "";
        public int printLen = 0;
        /// <summary>
        /// One dialog per control, reused on every button click, so its items and formula persist
        /// between openings; Init must run after itemId and ownerLayout are set because it copies
        /// them into it.
        /// </summary>
        FormulaInputForm frm = new FormulaInputForm();
        private bool showErrorMsg = true;  //確定時にエラーがあればメッセージを表示するか
        /// <summary>
        /// Set by DoOk from the user-define flag that GetPrintLen reports.
        /// </summary>
        private bool isNotCheckUserdefine = false;
        private IContainer components = null;
        public FormulaInput() {
            SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw | System.Windows.Forms.ControlStyles.AllPaintingInWmPaint | System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            InitializeComponent();
            ResetUI(UIAPPSettingManager.Setting);
        }


        private void FormulaInput_Load(object sender, EventArgs e) {
        }

        internal void Init() {
            frm.itemId = itemId;
            frm.ownerLayout = ownerLayout;
            frm.IsData = true;
            frm.Init();
        }

        internal void SetFormula(string formula) {
            this.formula = formula;
            formulaTextBox.Text = Formula.ChangeToDisplay(formula);
            frm.SetFormula(formula);
        }



        private void fomulaButton_Click(object sender, EventArgs e) {
            

            string oldvalue = formulaTextBox.Text;

            frm.IsData = true;
            frm.InitItems();
            frm.SetFormula(formula);
            // On Cancel nothing changes: formula, text and printLen keep their old values.
            if (frm.ShowDialog() == DialogResult.OK) {
                formula=frm.GetFormula();
                formulaTextBox.Text = frm.GetFormulaDisplay();
                string errorMsg;
                // printLen is refreshed only when the new display text validates, and here with 0
                // as the last argument, unlike DoOk.
                if (CheckFormula(formulaTextBox.Text, out errorMsg)) {
                    bool isUserdefine;
                    this.printLen = frm.GetPrintLen(formulaTextBox.Text, out isUserdefine, 0);
                }
                // The event compares display strings, so an edit that yields the same display text
                // raises nothing.
                if (oldvalue != formulaTextBox.Text) {
                    FormulaChanged?.Invoke(this, new EventArgs());

                }
            }
        }

        public event EventHandler FormulaChanged;

        /// <summary>
        /// errorMsg is always returned empty; callers get only the boolean, and the text colour is
        /// set as a side effect. ownerLayout must be set before any text change reaches here.
        /// </summary>
        private bool CheckFormula(string fomula, out string errorMsg) {
            errorMsg = "";
            if (Formula.CheckDisplayString(fomula, ownerLayout.owner.owner.owner.presetGroupManager, ownerLayout.owner.owner.owner.comNumberRingManager, ownerLayout)) {
                formulaTextBox.ForeColor = Color.Black;
                return true;
            } else {
                formulaTextBox.ForeColor = Color.Red;
                return false;
            }
        }

        private void formulaTextBox_TextChanged(object sender, EventArgs e) {
            string errorMsg;
            CheckFormula(formulaTextBox.Text, out errorMsg);
        }

        public bool ShowErrorMsg {
            get { return showErrorMsg; }
            set { showErrorMsg = value; }
        }

        public bool DoOk(bool isShowMsg=true) {
            string errorMsg;
            if (!CheckFormula(formulaTextBox.Text, out errorMsg)) {
                // Both flags must be true for the message to show.
                if (showErrorMsg&isShowMsg) {
                    MessageBox.Show("無効な条件定義です。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return false;
            }


            // Validity is checked first, so empty text fails here only when the checker accepts
            // it.
            if (formulaTextBox.Text == "") {

                if (showErrorMsg&isShowMsg) {
                    MessageBox.Show("条件を定義してください。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                    return false;
            }
                bool isUserdefine;
                // The last argument is 0 for PriceItem entries and 3 otherwise; itemId must be a
                // key in ownerLayout.items.
                printLen = frm.GetPrintLen(formulaTextBox.Text,out isUserdefine,   ownerLayout.items[this.itemId] is PriceItem ? 0 : 3);
                formula = frm.GetFormula();
                isNotCheckUserdefine = isUserdefine;
                return true;
            
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetTextBox(formulaTextBox);
            setting.SetButtonAppearance(fomulaButton);
            setting.SetFont(this);
        }

        public bool IsNotCheckUserdefine {
            get { return isNotCheckUserdefine; }
            set { isNotCheckUserdefine = value; }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The text box is read-only, so the dialog is the only way to change its text.
        /// </summary>
        private void InitializeComponent() {
            formulaTextBox = new TextBox();
            fomulaButton = new Button();
            SuspendLayout();
            // formulaTextBox
            formulaTextBox.Font = new Font("Microsoft Sans Serif", 14.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            formulaTextBox.Location = new Point(27, 45);
            formulaTextBox.Margin = new Padding(4, 4, 4, 4);
            formulaTextBox.Multiline = true;
            formulaTextBox.Name = "formulaTextBox";
            formulaTextBox.ReadOnly = true;
            formulaTextBox.ScrollBars = ScrollBars.Vertical;
            formulaTextBox.Size = new Size(349, 120);
            formulaTextBox.TabIndex = 0;
            formulaTextBox.TextChanged += new EventHandler(formulaTextBox_TextChanged);
            // fomulaButton
            fomulaButton.Location = new Point(243, 174);
            fomulaButton.Margin = new Padding(4, 4, 4, 4);
            fomulaButton.Name = "fomulaButton";
            fomulaButton.Size = new Size(134, 29);
            fomulaButton.TabIndex = 1;
            fomulaButton.Text = "条件指定";
            fomulaButton.UseVisualStyleBackColor = true;
            fomulaButton.Click += new EventHandler(fomulaButton_Click);
            // FormulaInput
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(fomulaButton);
            Controls.Add(formulaTextBox);
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Margin = new Padding(4, 4, 4, 4);
            Name = "FormulaInput";
            Size = new Size(410, 361);
            Load += new EventHandler(FormulaInput_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
