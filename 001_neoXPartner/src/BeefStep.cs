/*
 * Pages of a step-by-step beef label setup, each a UserControl that stacks its inputs top-down
 * through the base class helpers. Every page keeps its state in public fields. Init copies those
 * fields into the controls and applies the theme, and DoOK (DoOk on page 1) copies the controls
 * back and reports whether the page may be left. Only page 3 can refuse, when no AI is checked.
 * Page 3 keeps the AI lists of both barcodes and works on one pair at a time, chosen by IsUI1, so
 * IsUI1 must be set before both Init and DoOK.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Common frame of the beef layout wizard pages (NewBeefLayoutWizardForm): a caption and a
    /// column of inputs. The wizard sets the page values, calls Init to show them and DoOK to
    /// read them back.
    /// </summary>
    public class BeefStepBase : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Y position for the next added control; it starts at 36, just under the caption that ends
        /// at 8 + 22 = 30.
        /// </summary>
        protected int nextTop = 36;
        private Label captionLabel = new Label();

        public BeefStepBase(string caption)
        {
            captionLabel.Text = caption;
            captionLabel.SetBounds(12, 8, 500, 22);
            Controls.Add(captionLabel);
        }

        /// <summary>
        /// Places c at the current row with fixed left 24 and width 460, then moves the row down by
        /// height plus a 6px gap. Three default radio buttons land at 36, 66 and 96. The control is
        /// returned so a constructor can keep it in a field in one line.
        /// </summary>
        protected T Add<T>(T c, string text, int height = 24) where T : Control
        {
            c.Text = text;
            c.SetBounds(24, nextTop, 460, height);
            Controls.Add(c);
            nextTop += height + 6;
            return c;
        }

        /// <summary>
        /// Puts a caption label and a number box on one 30px row. The label sits 3px lower so its
        /// text lines up with the box text. Min and max are set before any Value is assigned, so
        /// later Clamp calls use this range.
        /// </summary>
        protected PartnerNumericUpDown AddNumber(string caption, decimal min, decimal max)
        {
            Label l = new Label() { Text = caption, AutoSize = false };
            l.SetBounds(24, nextTop + 3, 240, 20);
            PartnerNumericUpDown n = new PartnerNumericUpDown() { Minimum = min, Maximum = max };
            n.SetBounds(270, nextTop, 100, 24);
            Controls.Add(l);
            Controls.Add(n);
            nextTop += 30;
            return n;
        }

        /// <summary>
        /// Brings v into the control's range before it is assigned to Value, which would throw
        /// otherwise; for example MaxLines 5 against a 1..3 box gives 3.
        /// </summary>
        protected static decimal Clamp(NumericUpDown n, decimal v)
        {
            return Math.Max(n.Minimum, Math.Min(n.Maximum, v));
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            setting.SetControls(this);
            setting.SetFont(this);
        }
    }

    /// <summary>Page 1: output form (one ID, several IDs, several producers).</summary>
    public class BeefStep1 : BeefStepBase
    {
        /// <summary>
        /// Page result; both Init and DoOk read and write it.
        /// </summary>
        public BeefType BeefType = BeefType.SingleId;
        /// <summary>
        /// All three buttons share the page as their container, so WinForms lets only one of them
        /// stay checked.
        /// </summary>
        private RadioButton singleRadioButton, multiIdRadioButton, multiMakerRadioButton;

        public BeefStep1() : base("出力形式を選択してください。")
        {
            singleRadioButton = Add(new RadioButton(), "個体識別番号（バーコード入力）");
            multiIdRadioButton = Add(new RadioButton(), "複数の個体識別番号");
            multiMakerRadioButton = Add(new RadioButton(), "複数の生産者履歴確認番号");
        }

        public void Init()
        {
            // Each button is set from BeefType, so exactly one ends up checked for any of the
            // three values.
            singleRadioButton.Checked = BeefType == BeefType.SingleId;
            multiIdRadioButton.Checked = BeefType == BeefType.MultiId;
            multiMakerRadioButton.Checked = BeefType == BeefType.MultiMaker;
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOk()
        {
            // When neither of the other buttons is checked, the result falls back to SingleId.
            BeefType = multiIdRadioButton.Checked ? BeefType.MultiId : multiMakerRadioButton.Checked ? BeefType.MultiMaker : BeefType.SingleId;
            return true;
        }
    }

    /// <summary>Page 2: how the barcodes are entered and which input screens are used.</summary>
    public class BeefStep2 : BeefStepBase
    {
        public BeefInputType InputType = BeefInputType.SingleBarcode;
        public bool FirstUI = false;
        public bool SecondUI = false;
        /// <summary>
        /// These three radio buttons form one group with the page as their parent; the two check
        /// boxes beside them are independent.
        /// </summary>
        private RadioButton singleRadioButton, priMinRadioButton, minPriRadioButton;
        private CheckBox firstUICheckBox, secondUICheckBox;

        public BeefStep2() : base("入力画面の構成を選択してください。")
        {
            singleRadioButton = Add(new RadioButton(), "１つのバーコードで入力");
            priMinRadioButton = Add(new RadioButton(), "基本バーコード → 補助バーコード");
            minPriRadioButton = Add(new RadioButton(), "補助バーコード → 基本バーコード");
            firstUICheckBox = Add(new CheckBox(), "１画面目の入力画面を使用する");
            secondUICheckBox = Add(new CheckBox(), "２画面目の入力画面を使用する");
        }

        public void Init()
        {
            singleRadioButton.Checked = InputType == BeefInputType.SingleBarcode;
            priMinRadioButton.Checked = InputType == BeefInputType.PriBarAndMinBar;
            minPriRadioButton.Checked = InputType == BeefInputType.MinBarAndPriBar;
            firstUICheckBox.Checked = FirstUI;
            secondUICheckBox.Checked = SecondUI;
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOK()
        {
            // Same fallback order as page 1: when neither two-barcode button is checked, the
            // result is SingleBarcode.
            InputType = priMinRadioButton.Checked ? BeefInputType.PriBarAndMinBar : minPriRadioButton.Checked ? BeefInputType.MinBarAndPriBar : BeefInputType.SingleBarcode;
            FirstUI = firstUICheckBox.Checked;
            SecondUI = secondUICheckBox.Checked;
            return true;
        }
    }

    /// <summary>
    /// Page 3: the AIs (GS1 application identifiers) of one input barcode; IsUI1 tells whether the
    /// first or the second barcode is shown. Ai* are the AIs read from the barcode, Aiex* the
    /// AIs entered by hand on the input screen.
    /// </summary>
    public class BeefStep3 : BeefStepBase
    {
        /// <summary>
        /// The fixed AI codes offered on this page. List item i in both boxes stands for ais[i],
        /// and Init and DoOK rely on that index match.
        /// </summary>
        private static readonly ushort[] ais = { 1, 10, 11, 21, 240, 251, 3102, 7002 };
        public BeefInputType InputType = BeefInputType.SingleBarcode;
        /// <summary>
        /// True edits Ai1/Aiex1 and false edits Ai2/Aiex2.
        /// </summary>
        public bool IsUI1 = true;
        public List<ushort> Ai1 = new List<ushort>();
        public List<ushort> Ai2 = new List<ushort>();
        public List<ushort> Aiex1 = new List<ushort>();
        public List<ushort> Aiex2 = new List<ushort>();
        private CheckedListBox aiListBox, aiexListBox;

        public BeefStep3() : base("バーコードに含まれるAIを選択してください。")
        {
            aiListBox = Add(new CheckedListBox() { CheckOnClick = true }, "", 150);
            Add(new Label(), "バーコード以外で入力するAI");
            aiexListBox = Add(new CheckedListBox() { CheckOnClick = true }, "", 150);
            foreach (ushort ai in ais)
            {
                // Codes under 10 get two digits and others print as they are: 1 gives "AI 01", 10
                // gives "AI 10" and 3102 gives "AI 3102".
                aiListBox.Items.Add("AI " + ai.ToString(ai < 10 ? "00" : "0"));
                aiexListBox.Items.Add("AI " + ai.ToString(ai < 10 ? "00" : "0"));
            }
        }

        public void Init()
        {
            // Picks the pair of lists for the barcode shown, so the same controls serve both
            // barcodes.
            List<ushort> ai = IsUI1 ? Ai1 : Ai2;
            List<ushort> aiex = IsUI1 ? Aiex1 : Aiex2;
            for (int i = 0; i < ais.Length; i++)
            {
                // Every item is set on each call, so checks left from the other barcode are
                // cleared.
                aiListBox.SetItemChecked(i, ai.Contains(ais[i]));
                aiexListBox.SetItemChecked(i, aiex.Contains(ais[i]));
            }
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>Reads the checked AIs into the lists of the shown barcode; false when none is checked.</summary>
        public bool DoOK()
        {
            List<ushort> ai = IsUI1 ? Ai1 : Ai2;
            List<ushort> aiex = IsUI1 ? Aiex1 : Aiex2;
            // The chosen lists are rebuilt in the order of ais, not in the order of clicks.
            ai.Clear();
            aiex.Clear();
            for (int i = 0; i < ais.Length; i++)
            {
                if (aiListBox.GetItemChecked(i)) ai.Add(ais[i]);
                if (aiexListBox.GetItemChecked(i)) aiex.Add(ais[i]);
            }
            // An AI from either box is enough; the lists are already written when this returns
            // false.
            return ai.Count + aiex.Count > 0;
        }
    }

    /// <summary>Page 4: whether the traceability URL is printed.</summary>
    public class BeefStep4 : BeefStepBase
    {
        public bool HasURL = true;
        private CheckBox urlCheckBox;

        public BeefStep4() : base("URLの印字を設定してください。")
        {
            urlCheckBox = Add(new CheckBox(), "URLを印字する");
        }

        public void Init()
        {
            urlCheckBox.Checked = HasURL;
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOK()
        {
            HasURL = urlCheckBox.Checked;
            return true;
        }
    }

    /// <summary>
    /// Page 5: how AI 7002 is built. Type 1 splits it into print items (chosen on page 6), type 0
    /// keeps it as one text. AI7002Selected reports a change of the choice.
    /// </summary>
    public class BeefStep5 : BeefStepBase
    {
        /// <summary>
        /// 1 means detailed (items picked on page 6); any other value shows as single text, and
        /// DoOK stores only 1 or 0.
        /// </summary>
        public byte Ai7002Type = 1;
        public event EventHandler AI7002Selected;
        private RadioButton detailRadioButton, textRadioButton;

        public BeefStep5() : base("AI 7002の構成を選択してください。")
        {
            detailRadioButton = Add(new RadioButton(), "詳細構成（印字項目を選択する）");
            textRadioButton = Add(new RadioButton(), "１つのテキストとして印字する");
            // CheckedChanged fires when the detail button turns on and when it turns off, so
            // listeners get one event per switch. Init can raise it too when it changes the state.
            detailRadioButton.CheckedChanged += (s, e) => { if (AI7002Selected != null) AI7002Selected(this, EventArgs.Empty); };
        }

        public void Init()
        {
            detailRadioButton.Checked = Ai7002Type == 1;
            // Any value other than 1 checks the text button, so one of the two is always checked
            // after Init.
            textRadioButton.Checked = Ai7002Type != 1;
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOK()
        {
            Ai7002Type = (byte)(detailRadioButton.Checked ? 1 : 0);
            return true;
        }
    }

    /// <summary>Page 6: the parts of AI 7002 that are printed.</summary>
    public class BeefStep6 : BeefStepBase
    {
        /// <summary>
        /// Each flag maps one-to-one to the check box of the same name, in both Init and DoOK.
        /// </summary>
        public bool HasMaker, HasJis, HasLeftRight, HasMakerAddress, HasBeefType, HasBeef, HasBeastType;
        private CheckBox makerCheckBox, jisCheckBox, leftRightCheckBox, makerAddressCheckBox, beefTypeCheckBox, beefCheckBox, beastTypeCheckBox;

        public BeefStep6() : base("AI 7002の印字項目を選択してください。")
        {
            // Row order on screen differs from the field order, but each box is read and written
            // by name, so moving rows changes only the layout.
            makerCheckBox = Add(new CheckBox(), "工場番号");
            makerAddressCheckBox = Add(new CheckBox(), "工場所在地");
            jisCheckBox = Add(new CheckBox(), "JISコード");
            beastTypeCheckBox = Add(new CheckBox(), "畜種");
            beefTypeCheckBox = Add(new CheckBox(), "部位の種類");
            beefCheckBox = Add(new CheckBox(), "部位");
            leftRightCheckBox = Add(new CheckBox(), "左右");
        }

        public void Init()
        {
            makerCheckBox.Checked = HasMaker;
            jisCheckBox.Checked = HasJis;
            leftRightCheckBox.Checked = HasLeftRight;
            makerAddressCheckBox.Checked = HasMakerAddress;
            beefTypeCheckBox.Checked = HasBeefType;
            beefCheckBox.Checked = HasBeef;
            beastTypeCheckBox.Checked = HasBeastType;
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOK()
        {
            HasMaker = makerCheckBox.Checked;
            HasJis = jisCheckBox.Checked;
            HasLeftRight = leftRightCheckBox.Checked;
            HasMakerAddress = makerAddressCheckBox.Checked;
            HasBeefType = beefTypeCheckBox.Checked;
            HasBeef = beefCheckBox.Checked;
            HasBeastType = beastTypeCheckBox.Checked;
            return true;
        }
    }

    /// <summary>Page 7: how many individual identification numbers are entered.</summary>
    public class BeefStep7 : BeefStepBase
    {
        /// <summary>
        /// Default 3 equals the box maximum; Init clamps any stored value into 1..3.
        /// </summary>
        public int MaxLines = 3;
        private PartnerNumericUpDown linesNumericUpDown;

        public BeefStep7() : base("個体識別番号を入力する数を設定してください。")
        {
            // The 1..3 range here also bounds MaxLines, because DoOK reads it back from the box.
            linesNumericUpDown = AddNumber("入力数", 1, 3);
        }

        public void Init()
        {
            linesNumericUpDown.Value = Clamp(linesNumericUpDown, MaxLines);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOK()
        {
            MaxLines = (int)linesNumericUpDown.Value;
            return true;
        }
    }

    /// <summary>Page 8: how many producer history numbers are entered and their length.</summary>
    public class BeefStep8 : BeefStepBase
    {
        public int MaxLines = 3;
        /// <summary>
        /// Digit count of the producer number, kept inside BeefOption.CBitsMin..CBitsMax by the
        /// number box.
        /// </summary>
        public uint CBits = BeefOption.CBitsDef;
        private PartnerNumericUpDown linesNumericUpDown, bitsNumericUpDown;

        public BeefStep8() : base("生産者履歴確認番号を入力する数を設定してください。")
        {
            linesNumericUpDown = AddNumber("入力数", 1, 3);
            bitsNumericUpDown = AddNumber("桁数", BeefOption.CBitsMin, BeefOption.CBitsMax);
        }

        public void Init()
        {
            linesNumericUpDown.Value = Clamp(linesNumericUpDown, MaxLines);
            // The uint converts to decimal for Clamp, and DoOK casts the whole-number Value back
            // to uint.
            bitsNumericUpDown.Value = Clamp(bitsNumericUpDown, CBits);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public bool DoOK()
        {
            MaxLines = (int)linesNumericUpDown.Value;
            CBits = (uint)bitsNumericUpDown.Value;
            return true;
        }
    }
}
