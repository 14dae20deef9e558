/*
 * Runs an eight-page wizard that fills a BeefOption describing a traceability label layout,
 * showing one page control at a time inside mainPanel. All navigation goes through the Step
 * property setter. Each Prev or Next click moves Step down or up by one. The setter then copies
 * values from the page being left into option.beef, loads the target page from option.beef, shows
 * it, and sets the window title and which of Prev, Next and OK are enabled. Some transitions call
 * the setter again with another value, so step numbers do not map one-to-one onto pages, and
 * two-barcode input visits step 2 twice. DoOk saves the current page and sets DialogResult.OK,
 * after which the caller reads Option.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    public class NewBeefLayoutWizardForm : CommonDialog, IUIAppColorSet
    {
        #region PROPERTIES

        /// <summary>
        /// Holds the settings being edited. The Load handler replaces it with a fresh BeefOption,
        /// and the Step setter and DoOk write into it page by page.
        /// </summary>
        BeefOption option;
        /// <summary>
        /// Read by the caller after the dialog returns OK. Load assigns a new BeefOption, so a
        /// value set here before the form loads does not reach the pages.
        /// </summary>
        internal BeefOption Option
        {
            get { return option; }
            set { option = value; }
        }

        #endregion


        #region 所有ページのイスタンス

        /// <summary>
        /// ページ１
        /// </summary>
        BeefStep1 step1;
        /// <summary>
        /// ページ２
        /// </summary>
        BeefStep2 step2;
        /// <summary>
        /// ページ３
        /// </summary>
        BeefStep3 step3;
        /// <summary>
        /// ページ４
        /// </summary>
        BeefStep4 step4;
        /// <summary>
        /// ページ５
        /// </summary>
        BeefStep5 step5;
        /// <summary>
        /// ページ６
        /// </summary>
        BeefStep6 step6;
        /// <summary>
        /// ページ７
        /// </summary>
        BeefStep7 step7;
        /// <summary>
        /// ページ８
        /// </summary>
        BeefStep8 step8;

        #endregion



        #region ページ移動

        /// <summary>
        /// 現在画面
        /// </summary>
        int step = 0;
        /// <summary>
        /// ページを移動するのプロパティ
        /// </summary>
        public int Step
        {
            // Returns the step number, not a page index. Steps 0 to 5 show BeefStep1 to BeefStep6,
            // while steps 6, 7 and 8 show BeefStep7, BeefStep8 and BeefStep4.
            get { return step; }


            // Each branch is keyed on the target value and on the current step. It saves the page
            // being left, may redirect by assigning Step again and returning, then shows the
            // target page. The field step is assigned only at the end of a show block, so a
            // redirected call still sees the old step and saves the right page. A value outside 0
            // to 8 matches no branch and changes nothing.
            set
            {
                #region STEP 0
                //step 0
                if (value == 0)
                {
                    // Arriving at step 0 from step 1 is Prev on the input-screen page, so its
                    // input type and UI flags are kept before the page is hidden.
                    if (step == 1)
                    {
                        step2.DoOK();
                        option.beef.inputType = step2.InputType;
                        option.beef.hasUI1 = step2.FirstUI;
                        option.beef.hasUI2 = step2.SecondUI;
                    }

                    // Steps 6 and 7 reach step 0 only through the redirects in the step 5 and step
                    // 6 branches, when Prev is pressed on a multi type's count page. The count
                    // entered there is saved here.
                    if (step == 6)
                    {
                        step7.DoOK();
                        option.beef.lines = (byte)step7.MaxLines;
                    }

                    // The maker-count page carries cBits as well as the line count; both are
                    // stored.
                    if (step == 7)
                    {
                        step8.DoOK();
                        option.beef.lines = (byte)step8.MaxLines;
                        option.beef.cBits = (int)step8.CBits;
                    }

                    // Every page sits in mainPanel at once, so all are hidden before the target is
                    // shown. The same pattern repeats in each branch.
                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    // The page's properties are set from option.beef before Init, the order every
                    // branch follows.
                    step1.BeefType = option.beef.beefType;
                    step1.Init();
                    step1.Visible = true;

                    // Step 0 is the first page, so Prev is off; OK stays off until a page that can
                    // finish the wizard.
                    prevButton.Enabled = false;
                    okButton.Enabled = false;
                    nextButton.Enabled = true;

                    Text = "出力形式";
                    step = value;
                }
                #endregion

                #region STEP 1
                //step 1
                if (value == 1)
                {
                    // Next from the output-format page stores the chosen type. MultiId jumps to
                    // step 6 and MultiMaker to step 7, skipping the barcode pages; any other type
                    // falls through to the input-screen page.
                    if (step == 0)
                    {
                        step1.DoOk();
                        option.beef.beefType = step1.BeefType;

                        if (option.beef.beefType == BeefType.MultiId)
                        {
                            // The return stops this branch from also showing step2's page; inside
                            // the nested call step is still 0.
                            Step = 6;
                            return;
                        }
                        else if (option.beef.beefType == BeefType.MultiMaker)
                        {
                            Step = 7;
                            return;
                        }
                    }
                    else if (step == 2)
                    {
                        // SingleBarcode has a single barcode screen, so only the other input types
                        // can be on a second screen here.
                        if (option.beef.inputType != BeefInputType.SingleBarcode)
                        {
                            // Prev on the second barcode screen saves ai2/aiex2 and returns to the first
                            // screen instead of leaving step 2.
                            if (step3.IsUI1 == false)
                            {
                                // Prev does not check DoOK's result, so whatever is selected, even
                                // nothing, is written back.
                                step3.DoOK();
                                // The copy pads the fixed-length array: slot i gets the page's
                                // i-th AI if there is one, else 0. With two AIs selected, slots 0
                                // and 1 are set and every later slot is 0. The same pattern fills
                                // all four arrays.
                                for (int i = 0; i < option.beef.ai2.Length; i++)
                                {
                                    option.beef.ai2[i] = 0;
                                    if (i < step3.Ai2.Count)
                                        option.beef.ai2[i] = (short)step3.Ai2[i];
                                }
                                for (int i = 0; i < option.beef.aiex2.Length; i++)
                                {
                                    option.beef.aiex2[i] = 0;
                                    if (i < step3.Aiex2.Count)
                                        option.beef.aiex2[i] = (short)step3.Aiex2[i];
                                }
                                // Re-entering Step = 2 while step is still 2 skips both save
                                // blocks of that branch and simply shows the first screen.
                                step3.IsUI1 = true;
                                Step = 2;
                                return;
                            }
                        }

                        // From the first (or only) barcode screen, the ai1/aiex1 selection is kept
                        // before returning to the input-screen page.
                        step3.DoOK();

                        for (int i = 0; i < option.beef.ai1.Length; i++)
                        {
                            option.beef.ai1[i] = 0;
                            if (i < step3.Ai1.Count)
                                option.beef.ai1[i] = (short)step3.Ai1[i];
                        }

                        for (int i = 0; i < option.beef.aiex1.Length; i++)
                        {
                            option.beef.aiex1[i] = 0;
                            if (i < step3.Aiex1.Count)
                                option.beef.aiex1[i] = (short)step3.Aiex1[i];
                        }
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    // The page is reloaded from option.beef, so the choices from an earlier visit
                    // reappear.
                    step2.InputType = option.beef.inputType;
                    step2.FirstUI = option.beef.hasUI1;
                    step2.SecondUI = option.beef.hasUI2;
                    step2.Init();
                    step2.Visible = true;

                    // Only Prev is changed here. Every path into step 1 comes from step 0 or step
                    // 2, and both already left Next on and OK off.
                    prevButton.Enabled = true;

                    Text = "入力画面構成";
                    step = value;
                }
                #endregion
                    
                #region STEP 2

                else if (value == 2)
                {
                    // If the input type changed, every AI array is cleared so the barcode pages
                    // start empty; an unchanged type keeps earlier selections.
                    if (step == 1)
                    {
                        step2.DoOK();
                        if (option.beef.inputType != step2.InputType)
                        {
                            for (int i = 0; i < option.beef.ai1.Length; i++)
                                option.beef.ai1[i] = 0;

                            for (int i = 0; i < option.beef.ai2.Length; i++)
                                option.beef.ai2[i] = 0;

                            for (int i = 0; i < option.beef.aiex1.Length; i++)
                                option.beef.aiex1[i] = 0;

                            for (int i = 0; i < option.beef.aiex2.Length; i++)
                                option.beef.aiex2[i] = 0;
                        }
                        option.beef.inputType = step2.InputType;
                        option.beef.hasUI1 = step2.FirstUI;
                        option.beef.hasUI2 = step2.SecondUI;

                        // Coming forward from the input-screen page always starts on the first
                        // barcode screen.
                        step3.IsUI1 = true;
                    }
                    else if (step == 3)
                    {
                        // Prev from the URL page saves hasURL and reopens the last barcode screen.
                        // With IsUI1 false, two-barcode input shows the second screen.
                        step3.IsUI1 = false;
                        step4.DoOK();
                        option.beef.hasURL = step4.HasURL;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    // The title shows which barcode the screen edits: for PriBarAndMinBar the
                    // first screen is 基本 and the second 補助, for MinBarAndPriBar the reverse.
                    // SingleBarcode keeps one title whatever IsUI1 holds.
                    switch (option.beef.inputType)
                    {
                        case BeefInputType.SingleBarcode:
                            Text = "入力バーコード";
                            break;
                        case BeefInputType.PriBarAndMinBar:
                            if (step3.IsUI1)
                                Text = "基本バーコード"; 
                            else
                                Text = "補助バーコード";
                                break;
                        case BeefInputType.MinBarAndPriBar:
                            if (step3.IsUI1)
                                Text = "補助バーコード";
                            else
                                Text = "基本バーコード";
                            break;
                    }

                    step3.InputType = option.beef.inputType;
                    // Each list is cleared before loading so a repeated visit does not append
                    // duplicates.
                    step3.Ai1.Clear();
                    foreach (short s in option.beef.ai1)
                    {
                        // Zero slots are dropped when loading. Each short is reinterpreted as
                        // ushort, so 0 is skipped while a negative value such as -1 becomes 65535
                        // and is kept.
                        ushort ai = (ushort)s;
                        if(ai>0)
                            step3.Ai1.Add(ai);
                    }
                    step3.Ai2.Clear();
                    foreach (short s in option.beef.ai2)
                    {
                        ushort ai = (ushort)s;
                        if (ai > 0)
                            step3.Ai2.Add(ai);
                    }
                    step3.Aiex1.Clear();
                    foreach (short s in option.beef.aiex1)
                    {
                        ushort ai = (ushort)s;
                        if (ai > 0)
                            step3.Aiex1.Add(ai);
                    }
                    step3.Aiex2.Clear();
                    foreach (short s in option.beef.aiex2)
                    {
                        ushort ai = (ushort)s;
                        if (ai > 0)
                            step3.Aiex2.Add(ai);
                    }
                    step3.Init();
                    step3.Visible = true;
                    // Both barcode screens have Next on and OK off.
                    nextButton.Enabled = true;
                    okButton.Enabled = false;
                    step = value;
                }
                #endregion

                #region STEP 3
                //step 3
                else if (value == 3)
                {
                    // When DoOK returns false, the message that at least one AI is required is
                    // shown, and the return leaves step and the visible page unchanged.
                    if (step == 2)
                    {
                        if (option.beef.inputType == BeefInputType.SingleBarcode)
                        {
                            if (step3.DoOK())
                            {
                                for (int i = 0; i < option.beef.ai1.Length; i++)
                                {
                                    option.beef.ai1[i] = 0;
                                    if (i < step3.Ai1.Count)
                                        option.beef.ai1[i] = (short)step3.Ai1[i];
                                }
                                // Single-barcode input keeps only ai1/aiex1, so the second pair of
                                // arrays is zeroed.
                                for (int i = 0; i < option.beef.ai2.Length; i++)
                                {
                                    option.beef.ai2[i] = 0;
                                }
                                for (int i = 0; i < option.beef.aiex1.Length; i++)
                                {
                                    option.beef.aiex1[i] = 0;
                                    if (i < step3.Aiex1.Count)
                                        option.beef.aiex1[i] = (short)step3.Aiex1[i];
                                }
                                for (int i = 0; i < option.beef.aiex2.Length; i++)
                                {
                                    option.beef.aiex2[i] = 0;
                                }
                            }
                            else
                            {
                                MessageBox.Show("少なくても１つのAIを選択する必要があります。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }


                        }
                        else
                        {
                            // With two barcodes, Next on the first screen saves ai1/aiex1 and goes
                            // to the second screen within step 2 instead of advancing.
                            if (step3.IsUI1)
                            {
                                if (step3.DoOK())
                                {
                                    for (int i = 0; i < option.beef.ai1.Length; i++)
                                    {
                                        option.beef.ai1[i] = 0;
                                        if (i < step3.Ai1.Count)
                                            option.beef.ai1[i] = (short)step3.Ai1[i];
                                    }
                                    for (int i = 0; i < option.beef.aiex1.Length; i++)
                                    {
                                        option.beef.aiex1[i] = 0;
                                        if (i < step3.Aiex1.Count)
                                            option.beef.aiex1[i] = (short)step3.Aiex1[i];
                                    }

                                }
                                else
                                {
                                    MessageBox.Show("少なくても１つのAIを選択する必要があります。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                step3.IsUI1 = false;
                                // step is still 2 here, so the step 2 branch skips its save blocks
                                // and shows the second screen.
                                Step = 2;
                                return;
                            }
                            else
                            {
                                if (step3.DoOK())
                                {
                                    for (int i = 0; i < option.beef.ai2.Length; i++)
                                    {
                                        option.beef.ai2[i] = 0;
                                        if (i < step3.Ai2.Count)
                                            option.beef.ai2[i] = (short)step3.Ai2[i];
                                    }
                                    for (int i = 0; i < option.beef.aiex2.Length; i++)
                                    {
                                        option.beef.aiex2[i] = 0;
                                        if (i < step3.Aiex2.Count)
                                            option.beef.aiex2[i] = (short)step3.Aiex2[i];
                                    }
                                }
                                else
                                {
                                    MessageBox.Show("少なくても１つのAIを選択する必要があります。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                // After the second screen is saved, AI 251 must appear in ai1 or
                                // ai2; aiex1 and aiex2 are not searched. If it is missing, the
                                // error box is shown and the wizard stays on the second screen.
                                if (new List<short>(option.beef.ai1).Contains(251) == false)
                                {
                                    if (new List<short>(option.beef.ai2).Contains(251) == false)
                                    {

                                        MessageBox.Show("AI 251(個体識別番号）を選択しなければなりません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                        return;
                                    }
                                }
                            }

                        }
                    }
                    // From step 4, which is Prev on the AI 7002 detail page, the selected type is
                    // saved.
                    if (step == 4)
                    {
                        step5.DoOK();
                        option.beef.ai7002Type = step5.Ai7002Type;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    step4.HasURL = option.beef.hasURL;
                    step4.Init();
                    step4.Visible = true;
                    Text = "URL印字設定";


                    // Whether step 4 follows depends on the saved AIs. With 7002 in any array,
                    // Next leads on to the 7002 pages; without it, OK finishes here.
                    bool hasAI7002 = HasAI7002();

                    if (hasAI7002 == false)
                    {
                        nextButton.Enabled = false;
                        okButton.Enabled = true;
                    }
                    else
                    {
                        nextButton.Enabled = true;
                        okButton.Enabled = false;
                    }
                    step = value;
                }
                #endregion

                #region STEP 4

                else if (value == 4)
                {
                    // Next from the URL page saves hasURL; Prev from the print-item page saves its
                    // seven flags.
                    if (step == 3)
                    {
                        step4.DoOK();
                        option.beef.hasURL = step4.HasURL;
                    }
                    if (step == 5)
                    {
                        step6.DoOK();
                        option.beef.hasMaker = step6.HasMaker;
                        option.beef.hasJis = step6.HasJis;
                        option.beef.hasLeftRight = step6.HasLeftRight;
                        option.beef.hasMakerAddress = step6.HasMakerAddress;
                        option.beef.hasBeefType = step6.HasBeefType;
                        option.beef.hasBeef = step6.HasBeef;
                        option.beef.hasBeastType = step6.HasBeastType;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    step5.Ai7002Type = option.beef.ai7002Type;
                    step5.Init();
                    step5.Visible = true;
                    Text = "AI 7002の詳細構成設定";

                    // Only ai7002Type 1 has a further page; any other value finishes with OK here.
                    // The AI7002Selected handler repeats this choice whenever the selection
                    // changes.
                    if (option.beef.ai7002Type == 1)
                    {
                        nextButton.Enabled = true;
                        okButton.Enabled = false;
                    }
                    else
                    {
                        nextButton.Enabled = false;
                        okButton.Enabled = true;
                    }
                    step = value;
                }
                #endregion

                #region STEP 5
                else if (value == 5)
                {
                    if (step == 4)
                    {
                        step5.DoOK();
                        option.beef.ai7002Type = step5.Ai7002Type;
                    }

                    // Arriving from step 6 is Prev on the MultiId ID-count page. It redirects to
                    // step 0, which saves the count because step is still 6.
                    if (step == 6)
                    {
                        Step = 0;
                        return;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    step6.HasMaker = option.beef.hasMaker;
                    step6.HasJis = option.beef.hasJis;
                    step6.HasLeftRight = option.beef.hasLeftRight;
                    step6.HasMakerAddress = option.beef.hasMakerAddress;
                    step6.HasBeefType = option.beef.hasBeefType;
                    step6.HasBeef = option.beef.hasBeef;
                    step6.HasBeastType = option.beef.hasBeastType;
                    step6.Init();
                    step6.Visible = true;
                    step = value;

                    Text = "AI 7002の印字項目設定";

                    // Step 5 is the last page on this path, so only OK is enabled.
                    nextButton.Enabled = false;
                    okButton.Enabled = true;
                }
                #endregion

                #region STEP 6
                else if (value == 6)
                {
                    // MultiMaker never shows the ID-count page. Prev from its maker-count page
                    // (step 7) lands here and is sent on to step 0, which saves that page.
                    if (option.beef.beefType == BeefType.MultiMaker)
                    {
                        Step = 0;
                        return;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    // lines is shared by the ID-count and maker-count pages, so each starts from
                    // the value the other saved.
                    step7.MaxLines = option.beef.lines;
                    step7.Init();
                    step7.Visible = true;
                    prevButton.Enabled = true;
                    nextButton.Enabled = true;
                    okButton.Enabled = false;
                    step = value;
                    Text = "個体識別番号を入力する数を設定";
                }
                #endregion
                    
                #region STEP 7
                else if (value == 7)
                {
                    // Next from the ID-count page skips the maker-count page and goes to step 8,
                    // which saves the ID count because step is still 6.
                    if (step == 6)
                    {
                        Step = 8;
                        return;
                    }

                    // Prev from step 8 returns MultiId to its ID-count page; MultiMaker falls
                    // through and shows the maker-count page.
                    if (option.beef.beefType == BeefType.MultiId && step == 8)
                    {
                        Step = 6;
                        return;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    step8.MaxLines = option.beef.lines;
                    // cBits is stored as int in option.beef and handed to the page as uint; the
                    // save blocks cast it back.
                    step8.CBits = (uint)option.beef.cBits;
                    step8.Init();
                    step8.Visible = true;
                    prevButton.Enabled = true;
                    nextButton.Enabled = true;
                    okButton.Enabled = false;
                    step = value;
                    Text = "生産者履歴確認番号を入力する数を設定";
                }
                #endregion

                #region STEP 8
                else if (value == 8)
                {
                    // Step 8 reuses the URL page (step4) as the last page of both multi paths. The
                    // count from the page being left is stored first.
                    if (step == 6)
                    {

                        step7.DoOK();
                        option.beef.lines = (byte)step7.MaxLines;
                    }
                    if (step == 7)
                    {
                        step8.DoOK();
                        option.beef.lines = (byte)step8.MaxLines;
                        option.beef.cBits = (int)step8.CBits;
                    }

                    foreach (Control c in mainPanel.Controls)
                        c.Visible = false;

                    step4.HasURL = option.beef.hasURL;
                    step4.Init();
                    step4.Visible = true;
                    step = value;
                    Text = "URL印字設定";
                    prevButton.Enabled = true;
                    // Step 8 is a final page, so Next is off and OK on.
                    nextButton.Enabled = false;
                    okButton.Enabled = true;
                }
                    #endregion
            }
        }
        
        /// <summary>
        /// 選択されたAIにAI7002があるかどうか判定
        /// </summary>
        bool HasAI7002()
        {
            // Scans all four AI arrays for 7002. Each break ends only that array's loop, and once
            // result is true no later loop resets it.
            bool result = false;
            for (int i = 0; i < option.beef.ai1.Length; i++)
            {
                if (option.beef.ai1[i] == 7002)
                {
                    result = true;
                    break;
                }
            }
            for (int i = 0; i < option.beef.ai2.Length; i++)
            {
                if (option.beef.ai2[i] == 7002)
                {
                    result = true;
                    break;
                }
            }
            for (int i = 0; i < option.beef.aiex1.Length; i++)
            {
                if (option.beef.aiex1[i] == 7002)
                {
                    result = true;
                    break;
                }
            }
            for (int i = 0; i < option.beef.aiex2.Length; i++)
            {
                if (option.beef.aiex2[i] == 7002)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        #endregion


        



        #region DESIGNER

        private System.Windows.Forms.Panel mainPanel;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.Button prevButton;
        private System.Windows.Forms.Button nextButton;
        private System.Windows.Forms.Button okButton;
        private System.ComponentModel.IContainer components = null;
 
        /// <summary>
        /// Creates all eight pages once, docks them to fill mainPanel and adds them there. The Step
        /// setter only toggles their visibility, so each page instance lasts as long as the form.
        /// Styling from UIAPPSettingManager.Setting is applied last, after the buttons exist.
        /// </summary>
        public NewBeefLayoutWizardForm()
        {
            InitializeComponent();

            step1 = new BeefStep1();
            step2 = new BeefStep2();
            step3 = new BeefStep3();
            step4 = new BeefStep4();
            step5 = new BeefStep5();
            step6 = new BeefStep6();
            step7 = new BeefStep7();
            step8 = new BeefStep8();

            step1.Dock = DockStyle.Fill;
            step2.Dock = DockStyle.Fill;
            step3.Dock = DockStyle.Fill;
            step4.Dock = DockStyle.Fill;
            step5.Dock = DockStyle.Fill;
            step6.Dock = DockStyle.Fill;
            step7.Dock = DockStyle.Fill;
            step8.Dock = DockStyle.Fill;

            mainPanel.Controls.Add(step1);
            mainPanel.Controls.Add(step2);
            mainPanel.Controls.Add(step3);
            mainPanel.Controls.Add(step4);
            mainPanel.Controls.Add(step5);
            mainPanel.Controls.Add(step6);
            mainPanel.Controls.Add(step7);
            mainPanel.Controls.Add(step8);

            // Lets the AI 7002 detail page switch between Next and OK as soon as its choice
            // changes, not only on navigation.
            step5.AI7002Selected += new EventHandler(step5_AI7002Selected);


            ResetUI(UIAPPSettingManager.Setting);
        }

        void step5_AI7002Selected(object sender, EventArgs e)
        {
            // DoOK reads the page's current choice into Ai7002Type. option.beef is not written
            // until the page is left or OK is pressed.
            step5.DoOK();
            if (step5.Ai7002Type == 1)
            {
                nextButton.Enabled = true;
                okButton.Enabled = false;
            }
            else
            {
                nextButton.Enabled = false;
                okButton.Enabled = true;
            }
        }





        /// <summary>
        /// Starts every run from a new BeefOption and shows the first page before any click is
        /// handled.
        /// </summary>
        private void NewBeefLayoutWizardForm_Load(object sender, EventArgs e)
        {
            option = new BeefOption();
            Step = 0;
        }

        private void prevButton_Click(object sender, EventArgs e)
        {
            // Prev and Next only move the number by one; the setter decides which page that means,
            // including redirects.
            Step--;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            Step++;
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            // Goes through the DoOk override, so the current page is saved before the result is
            // set.
            DoOk();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            // option keeps whatever the pages already saved; it is the OK path that finishes it.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// The setter saves a page only when it is left, so this saves the page of the current step
        /// first.
        /// </summary>
        protected override void DoOk()
        {
            if (step == 6)
            {

                step7.DoOK();
                option.beef.lines = (byte)step7.MaxLines;
            }
            if (step == 7)
            {
                step8.DoOK();
                option.beef.lines = (byte)step8.MaxLines;
                option.beef.cBits = (int)step8.CBits;
            }
            if (step == 3)
            {
                step4.DoOK();
                option.beef.hasURL = step4.HasURL;
            }
            if (step == 4)
            {
                step5.DoOK();
                option.beef.ai7002Type = step5.Ai7002Type;
            }

            if (step == 5)
            {
                step6.DoOK();
                option.beef.hasMaker = step6.HasMaker;
                option.beef.hasJis = step6.HasJis;
                option.beef.hasLeftRight = step6.HasLeftRight;
                option.beef.hasMakerAddress = step6.HasMakerAddress;
                option.beef.hasBeefType = step6.HasBeefType;
                option.beef.hasBeef = step6.HasBeef;
                option.beef.hasBeastType = step6.HasBeastType;
            }
            if (step == 8)
            {
                step4.DoOK();
                option.beef.hasURL = step4.HasURL;
            }

            // For any type other than SingleId, hasUI1 and hasUI2 are forced to false, whatever
            // the input-screen page held earlier.
            if (option.beef.beefType != BeefType.SingleId)
            {
                option.beef.hasUI1 = false;
                option.beef.hasUI2 = false;
            }
            this.DialogResult = DialogResult.OK;
        }
        #endregion

        #region IUIAppColorSet メンバー

        /// <summary>
        /// Applies the shared back and fore colors, button appearance and font from the given
        /// setting to the form and its four buttons.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetButtonAppearance(nextButton);
            setting.SetButtonAppearance(prevButton);
            setting.SetFont(this);
        }

        #endregion

        /// <summary>
        /// Disposes the designer container when disposing is true, then lets the base class release
        /// the rest.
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
        /// Builds mainPanel and the four buttons and wires their Click handlers and the Load
        /// handler. mainPanel is anchored on all four sides, so the pages docked into it follow its
        /// size; the buttons are anchored bottom-right.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.prevButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.mainPanel.Location = new System.Drawing.Point(12, 12);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.Size = new System.Drawing.Size(658, 276);
            this.mainPanel.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new System.Drawing.Point(571, 298);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(99, 23);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // prevButton
            // 
            this.prevButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.prevButton.Location = new System.Drawing.Point(256, 298);
            this.prevButton.Name = "prevButton";
            this.prevButton.Size = new System.Drawing.Size(99, 23);
            this.prevButton.TabIndex = 1;
            this.prevButton.Text = "戻る";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.nextButton.Location = new System.Drawing.Point(361, 298);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(99, 23);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = "次へ";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // okButton
            // 
            this.okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.okButton.Location = new System.Drawing.Point(466, 298);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(99, 23);
            this.okButton.TabIndex = 3;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // NewBeefLayoutWizardForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(682, 333);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.mainPanel);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "NewBeefLayoutWizardForm";
            this.Text = "トレーサビリティ ラベル作成ウィザード";
            this.Load += new System.EventHandler(this.NewBeefLayoutWizardForm_Load);
            this.ResumeLayout(false);
        }
    }
}
