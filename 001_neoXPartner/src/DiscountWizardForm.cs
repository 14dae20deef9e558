/*
 * Runs a multi-page wizard dialog that builds or edits a discount label setting held in one
 * DiscWizardOption. Seven page controls share a single panel, and only one is visible at a time.
 * The Prev and Next buttons record a direction flag and then move the Step property by one. The
 * Step setter is the wizard's engine: for the step it reaches, it validates the page the user
 * leaves, copies page results into the option, re-initializes later pages when an earlier choice
 * changed, and shows the next page. ModifyOption and Option must be set before the form loads,
 * because the Load handler chooses edit or create mode from them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;



namespace neoXPartner
{
    /// <summary>
    /// Wizard dialog that keeps the accumulated settings in option and shows one Step page at a
    /// time. It closes through DoOk with DialogResult.OK, or through Cancel.
    /// </summary>
    public class DiscountWizardForm : CommonDialog, IUIAppColorSet
    {
        private Button prevButton;
        private Button nextButton;
        private Button cancelButton;
        private Panel panel1;
        /// <summary>
        /// The whole wizard result. In edit mode the caller fills it before showing the form, and
        /// pages 2 to 6 are loaded from it. After OK it holds the copied results of each page.
        /// </summary>
        public DiscWizardOption Option
        {
            get { return option; }
            set { option = value; }
        }
        /// <summary>
        /// Set to the file name chosen on page 1 when the user imports a layout, and reset to null
        /// each time page 1 is validated in create mode. A non-null value makes Back from page 7
        /// return straight to page 1.
        /// </summary>
        public string ImportLayoutFileName
        {
            get { return importLayoutFileName; }
            set { importLayoutFileName = value; }
        }

        /// <summary>
        /// Selects edit mode, which starts on page 2, disables Back there and finishes from page 6.
        /// It is read in the Load handler, so it must be set before the form is shown.
        /// </summary>
        public bool ModifyOption
        {
            get { return modifyOption; }
            set { modifyOption = value; }
        }
        /// <summary>
        /// Step index n shows page n+1 (discStep1 at 0, discStep7 at 6). Each case runs both when
        /// moving forward and when moving back. The value is clamped to 0..8. A failed page
        /// validation undoes the move with step-- and keeps the current page visible. Some cases
        /// set step directly, so they can jump pages or stay inside page 5.
        /// </summary>
        public int Step
        {
            get { return step; }
            set
            {
                step = value;
                if (step < 0)
                {
                    step = 0;
                }
                if (step > 8)
                {
                    step = 8;
                }

                switch (step)
                {
                    case 0:
                        {
                            // Page 1 is shown without validation, so going back to it never checks
                            // the page being left.
                            Step1UI();
                        }
                        break;
                    case 1:
                        {
                            // In edit mode, page 2 is reloaded from the saved option. When moving
                            // forward, pages 3 to 6 are also reloaded from copies, so edits on the
                            // pages do not change option until it is assigned later. Page 4's
                            // Showop and pages 5 and 6 all start from the same saved Step5 data.
                            if (modifyOption)
                            {
                                discStep2.Option = option.Step2;
                                discStep2.InitEx();                                
                                Step2UI();
                                if (next)
                                {
                                    discStep3.Option = option.Step3.Copy();
                                    discStep3.InitEx();
                                    discStep4.Option = option.Step4.Copy();
                                    discStep4.Showop = option.Step5.Copy();
                                    discStep4.InitEx();
                                    discStep5.Option = option.Step5.Copy();
                                    discStep5.Init();
                                    discStep6.Option = option.Step5.Copy();
                                    discStep6.Init();                                    
                                }
                            }
                            else
                            {
                                // Create mode: page 1 must validate before anything moves on. A
                                // failure puts step back to 0, and page 1 stays shown because no
                                // UI call happens.
                                if (!discStep1.DoOk())
                                {
                                    step--;
                                    return;
                                }
                                importLayoutFileName = null;
                                // An imported layout skips pages 2 to 6. Page 7 is loaded from a
                                // copy of page 1's Op, and step is forced to 6 so that the next
                                // click goes through case 7.
                                if (discStep1.FileName != null)
                                {
                                    importLayoutFileName = discStep1.FileName;
                                    discStep7.Option = discStep1.Op.Copy();
                                    discStep7.Init();
                                    Step7UI();
                                    step = 6;
                                    return;
                                }
                                // Later pages are rebuilt from their defaults only when the page 1
                                // or label settings actually changed. This keeps the user's work
                                // on pages 2 to 6 when page 1 is revisited without edits. The new
                                // defaults are also stored in option right away.
                                if (!option.Step1.Equals(discStep1.Option) || !option.Label.Equals(discStep1.Loption))
                                {
                                    option.Step1 = discStep1.Option.Copy();
                                    option.Label = discStep1.Loption.Copy();

                                    discStep2.Init();
                                    option.Step2 = discStep2.Option.Copy();

                                    discStep3.Init();
                                    option.Step3 = discStep3.Option.Copy();

                                    discStep4.Init();
                                    option.Step4 = discStep4.Option.Copy();

                                    discStep5.Init();
                                    option.Step5 = discStep5.Option.Copy();

                                    discStep6.Init();
                                    option.Step6 = discStep6.Option.Copy();
                                }
                                Step2UI();
                            }
                        }
                        break;
                    case 2:
                        {
                            // Edit mode stores page 2's result without resetting later pages.
                            // Create mode below resets pages 3 to 6 when page 2's result differs
                            // from the stored one.
                            if (modifyOption)
                            {
                                if (!discStep2.DoOk())
                                {
                                    step--;
                                    return;
                                }
                                option.Step2 = discStep2.Option.Copy();
                              
                                Step3UI();
                            }
                            else
                            {
                                if (!discStep2.DoOk())
                                {
                                    step--;
                                    return;
                                }
                                // The comparison uses the stored option. For example, if page 2
                                // comes back unchanged after Back and Next, pages 3 to 6 keep
                                // their current values.
                                if (!option.Step2.Equals(discStep2.Option))
                                {
                                    option.Step2 = discStep2.Option.Copy();
                                    
                                    
                                    discStep3.Init();
                                    option.Step3 = discStep3.Option.Copy();

                                    discStep4.Init();
                                    option.Step4 = discStep4.Option.Copy();

                                    discStep5.Init();
                                    option.Step5 = discStep5.Option.Copy();

                                    discStep6.Init();
                                    option.Step6 = discStep6.Option.Copy();
                                }
                                Step3UI();
                            }
                        }
                        break;
                    case 3:
                        {
                            if (modifyOption)
                            {
                                // Back from page 5 (step 4 to 3) while page 5 is on a child after
                                // the first one: step is restored to 4, and the page moves to its
                                // previous child instead of leaving. For example, at child index
                                // 2, three Back clicks are needed before page 4 appears.
                                if (!next && discStep5.CurChildIndex > 0)
                                {
                                    ++step;
                                    discStep5.PrevChild();
                                    Step5UI();
                                    return;
                                }
                                if (!discStep3.DoOk())
                                {
                                    step--;
                                    return;
                                }
                                // In edit mode, a change on page 3 resets pages 4 to 6 only when a
                                // UserNo child in the saved Step5 no longer matches. That happens
                                // when page 3 no longer has a user number, or when its length
                                // differs from the child's DataLen. The loop stops at the first
                                // such child. The reset is not copied into option here.
                                if (!option.Step3.Equals(discStep3.Option))
                                {
                                    option.Step3 = discStep3.Option.Copy();
                                    
                                    foreach (OutputBarcodeChild cd in option.Step5.Children)
                                    {
                                        if (cd.ChildType == OutputBarcodeChildType.UserNo)
                                        {
                                            if (!option.Step3.HasUserNo || option.Step3.UserNoLength != cd.DataLen)
                                            {
                                                discStep4.Init();

                                                discStep5.Init();

                                                discStep6.Init();

                                                break;
                                            }
                                        }
                                    }
                                }
                                Step4UI();
                            }
                            else
                            {
                                if (!next && discStep5.CurChildIndex > 0)
                                {
                                    ++step;
                                    discStep5.PrevChild();
                                    Step5UI();
                                    return;
                                }
                                if (!discStep3.DoOk())
                                {
                                    step--;
                                    return;
                                }
                                // In create mode, any change on page 3 resets pages 4 to 6 and
                                // stores their defaults. Page 6 gets a fresh Step5Option before
                                // Init.
                                if (!option.Step3.Equals(discStep3.Option))
                                {
                                    option.Step3 = discStep3.Option.Copy();
                                    
                                    discStep4.Init();
                                    option.Step4 = discStep4.Option.Copy();

                                    discStep5.Init();
                                    option.Step5 = discStep5.Option.Copy();

                                    discStep6.Option = new Step5Option();
                                    discStep6.Init();
                                    option.Step6 = discStep6.Option.Copy();
                                }
                                Step4UI();
                            }
                        }
                        break;
                    case 4:
                        {
                            // Back from page 6 (step 5 to 4) returns to page 5 without
                            // re-validating page 4 when page 5 has children. PrevChild positions
                            // page 5 on its previous child.
                            if (!next)
                            {
                                if (option.Step5.Children.Count > 0)
                                {
                                    discStep5.PrevChild();
                                    Step5UI();
                                    return;
                                }                                
                            }
                            if (!discStep4.DoOk())
                            {
                                step--;
                            }else { 
                                // Page 5 learns from page 2's discount group whether old and new
                                // price fields apply. The new price flag is cleared first and then
                                // set when either NEW group bit is present.
                                if (discStep2.Option.MustOldPrice)
                                {
                                    discStep5.HasOldPrice = true;
                                }
                                discStep5.HasNewPrice = false;
                                if ((discStep2.Option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0 ||
                                    (discStep2.Option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0
                                   )
                                {
                                    discStep5.HasNewPrice = true;
                                }
                                // The previous page 4 result is kept in prOption so the check
                                // below can tell whether the user changed page 4.
                                Step4Option prOption = option.Step4.Copy();
                                option.Step4 = discStep4.Option.Copy();
                                if (discStep2.Option.MustOldPrice)
                                {
                                    discStep5.HasOldPrice = true;
                                }
                                discStep5.HasNewPrice = false;
                                if ((discStep2.Option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0 ||
                                    (discStep2.Option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0
                                   )
                                {
                                    discStep5.HasNewPrice = true;
                                }
                                // Page 5 receives the barcode length, price length, check digit
                                // and user number settings from pages 3 and 4 before it is
                                // re-initialized. The old price length is saved in pricelen first
                                // for the comparison that follows.
                                discStep5.BarLen = option.Step4.BarLength;
                                int pricelen = discStep5.PriceLen;
                                discStep5.PriceLen = option.Step4.PriceLength;
                                discStep5.Cd = option.Step4.Cd;
                                discStep5.UserNoLen = option.Step3.UserNoLength;
                                discStep5.HasUserNo = option.Step3.HasUserNo;
                                discStep5.Option.IsJan2 = option.Step4.IsJan2;
                                // Page 5 is fully rebuilt in two cases. The first is when page 4
                                // has no Showop and either the bar selection or its option changed
                                // since the last pass. The second is when the price length
                                // changed, for example from 4 to 5, and page 5 already holds a
                                // price child. Otherwise Init(false) is called. When Showop exists
                                // and the bar selection changed, page 5 is first loaded from a
                                // copy of Showop.
                                if ((discStep4.Showop == null &&
                                      !(barSelectedIndex == discStep4.BarSelectedIndex &&
                                        discStep4.Option.Equals(prOption))
                                     )|| (pricelen != discStep5.PriceLen && discStep5.HasPriceChild())
                                   )
                                {
                                    discStep5.Init();
                                }
                                else
                                {
                                    if (discStep4.Showop != null &&
                                        !(barSelectedIndex == discStep4.BarSelectedIndex))
                                    {
                                        discStep5.Option = discStep4.Showop.Copy();
                                        discStep5.Init(false);
                                    }
                                    else
                                    {
                                        discStep5.Init(false);
                                    }
                                }
                                // Remembered so that the next pass through this case can detect a
                                // new bar selection. It starts at -1 before page 4 has been
                                // passed.
                                barSelectedIndex = discStep4.BarSelectedIndex;
                                option.Step5 = discStep5.Option.Copy();

                                // Each pass through page 4 gives page 6 a fresh Step5Option and
                                // stores its defaults. Page 6 is later filled from page 5's result
                                // in case 5.
                                discStep6.Option = new Step5Option();
                                discStep6.Init();
                                option.Step6 = discStep6.Option.Copy();

                                Step5UI();
                            }
                        }
                        break;
                    case 5:
                        {
                            // Back from page 7 (step 6 to 5) after an imported layout jumps to
                            // page 1, because pages 2 to 6 were never used in that flow.
                            if (!next) 
                            {
                                if (importLayoutFileName != null)
                                {
                                    step = 0;
                                    Step1UI();
                                    return;
                                }
                            }
                            if (!discStep5.DoOk())
                            {
                                step--;
                            }
                            else
                            {
                                // Page 6 starts from a copy of page 5's validated result, so
                                // option.Step6 and option.Step5 hold equal data at this point.
                                // Barcode length, check digit and JAN2 flag come from page 4.
                                option.Step5 = discStep5.Option.Copy();

                                option.Step6 = option.Step5.Copy();
                                discStep6.Option = option.Step6.Copy();

                                discStep6.Barlen = option.Step4.BarLength;
                                discStep6.Cd = option.Step4.Cd;
                                discStep6.Option.IsJan2 = option.Step4.IsJan2;
                                discStep6.Option = option.Step6.Copy();
                                discStep6.Init();
                                Step6UI();
                                // In edit mode page 6 is the last page, so the Next button shows
                                // the finishing label here.
                                if (modifyOption)
                                {
                                    nextButton.Text = "終了";
                                }
                            }
                        }
                        break;
                    case 6:
                        {
                            if (!discStep6.DoOk())
                            {
                                step--;
                                return;
                            }
                            option.Step6 = discStep6.Option.Copy();
                            // Edit mode finishes as soon as page 6 validates. Case 7 and page 7
                            // are never reached in that mode.
                            if (modifyOption)
                            {
                                DoOk();
                                return;
                            }
                            // Page 7's JAN2 flag is synced with page 4. When JAN2 is on, page 7
                            // takes page 4's first and second flags. Init then runs with IsJan2
                            // set to false, and afterwards the synced value is put back.
                            if (option.Step4.IsJan2 != discStep7.Option.Option.IsJan2)
                            {
                                discStep7.Option.Option.IsJan2 = option.Step4.IsJan2;
                                if (option.Step4.IsJan2)
                                {
                                    discStep7.Option.Option.Jan1 = option.Step4.Jan2FirstFlag;
                                    discStep7.Option.Option.Jan2 = option.Step4.Jan2SecondFlag;
                                }

                                bool org = discStep7.Option.Option.IsJan2;

                                discStep7.Option.Option.IsJan2 = false;

                                discStep7.Init();

                                // 値戻し
                                discStep7.Option.Option.IsJan2 = org;
                            }
                            // Page 7 always takes the current price length from page 4, even when
                            // the JAN2 setting did not change.
                            discStep7.Option.Option.PriceLength = option.Step4.PriceLength;
                            discStep7.SetPriceLen();
                            Step7UI();
                        }
                        break;

                    case 7:
                        {
                            // Finishing requires page 7 to validate and its shortcut check to
                            // pass. On a failed shortcut check, SetShortCut is called and the
                            // wizard stays on page 7.
                            if (discStep7.DoOk())
                            {
                                if (!discStep7.CheckShortCut())
                                {
                                    discStep7.SetShortCut();
                                    step--;
                                    return;
                                }
                                option.Step7 = discStep7.Option.Copy();
                                // With JAN2 on, the flags chosen on page 7 are written back into
                                // the stored Step4, so option holds them in both places.
                                if (discStep7.Option.Option.IsJan2)
                                {
                                    option.Step4.Jan2FirstFlag = option.Step7.Option.Jan1;
                                    option.Step4.Jan2SecondFlag = option.Step7.Option.Jan2;
                                }
                                DoOk();                                
                            }
                            // Step ends back at 6 whether or not the dialog result was set. Page 7
                            // therefore stays the current step, and another Next click runs this
                            // case again.
                            step--;
                        }
                        break;
                }
            }

        }
        private void MakeChildren()
        {
            
        }

        /// <summary>
        /// Hides every page. Each StepNUI method calls it first so that exactly one page is
        /// visible.
        /// </summary>
        private void HideAll()
        {
            discStep1.Visible = false;
            discStep2.Visible = false;
            discStep3.Visible = false;
            discStep4.Visible = false;
            discStep5.Visible = false;
            discStep6.Visible = false;
            discStep7.Visible = false;
        }

        private void Step1UI()
        {
            HideAll();
            discStep1.Visible = true;
            prevButton.Enabled = false;
            nextButton.Text = "次へ";
        }

        /// <summary>
        /// In edit mode Back is disabled on page 2, because page 1 is not part of that flow.
        /// </summary>
        private void Step2UI()
        {
            HideAll();
            discStep2.Visible = true;
            prevButton.Enabled = !modifyOption;
            nextButton.Text = "次へ";
        }

        private void Step3UI()
        {
            HideAll();
            discStep3.Visible = true;
            prevButton.Enabled = true;
            nextButton.Text = "次へ";
        }

        private void Step4UI()
        {
            HideAll();
            discStep4.Visible = true;
            prevButton.Enabled = true;
            nextButton.Text = "次へ";
        }

        private void Step5UI()
        {
            HideAll();
            discStep5.Visible = true;
            prevButton.Enabled = true;
            nextButton.Text = "次へ";
        }

        private void Step6UI()
        {
            HideAll();
            discStep6.Visible = true;
            prevButton.Enabled = true;
            nextButton.Text = "次へ";
        }
        /// <summary>
        /// Page 7 is the last page in create mode, so Next carries the finishing label.
        /// </summary>
        private void Step7UI()
        {
            HideAll();
            discStep7.Visible = true;
            prevButton.Enabled = true;
            nextButton.Text = "終了";
        }
        private DiscWizardOption option = new DiscWizardOption();
        private string importLayoutFileName = null;
        private bool modifyOption = false;
        /// <summary>
        /// Direction of the last button click, set before Step changes. Cases 1, 3, 4 and 5 use it
        /// to tell Back from Next.
        /// </summary>
        private bool next = true;
        private int step = 0;
        private bool usDalvenexBarcodeFormat = false;
        private int barSelectedIndex = -1;
        private Step1 discStep1 = null;
        private Step2 discStep2 = null;
        private Step3 discStep3 = null;
        private Step4 discStep4 = null;
        private Step5 discStep5 = null;
        private Step6 discStep6 = null;
        private Step7 discStep7 = null;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Creates the seven pages, docks them to fill panel1 and hides them. Pages 2 to 7 are
        /// initialized with defaults so that later cases can compare against and copy their Option
        /// objects. Page 1 is initialized in the Load handler instead.
        /// </summary>
        public DiscountWizardForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            discStep1 = new Step1();
            discStep1.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep1);
            discStep1.Visible = false;

            discStep2 = new Step2();
            discStep2.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep2);
            discStep2.Visible = false;

            discStep3 = new Step3();
            discStep3.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep3);
            discStep3.Visible = false;

            discStep4 = new Step4();
            discStep4.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep4);
            discStep4.Visible = false;
            
            discStep5 = new Step5();
            discStep5.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep5);
            discStep5.Visible = false;

            discStep6 = new Step6();
            discStep6.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep6);
            discStep6.Visible = false;

            discStep7 = new Step7();
            discStep7.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(discStep7);
            discStep7.Visible = false;

            discStep2.Init();
            discStep3.Init();
            discStep4.Init();
            discStep5.Init();
            // Page 6 is given a new Step5Option before Init, the same option type that page 5
            // produces. The same pattern is used wherever page 6 is reset.
            discStep6.Option = new Step5Option();
            discStep6.Init();
            discStep7.Init();

            // Applies the current application color and font settings to the form and to every
            // page once all pages exist.
            ResetUI(UIAPPSettingManager.Setting);
        }
        /// <summary>
        /// The flag must be set before Step changes, because the setter reads it during the
        /// transition.
        /// </summary>
        private void prevButton_Click(object sender, EventArgs e)
        {
            next = false;
            Step--;
        }

        private void nextButton_Click(object sender, EventArgs e)
        {
            next = true;
            Step++;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Setting DialogResult to OK closes the modal dialog. Callers then read Option and
        /// ImportLayoutFileName.
        /// </summary>
        protected override void DoOk()
        {
            DialogResult = DialogResult.OK;
        }

        private void DiscountWizardForm_Load(object sender, EventArgs e)
        {
            isKeyEnter = false;
            // Edit mode enters at Step 1, which loads page 2 from the caller's Option. Create mode
            // shows page 1 first, then initializes it and records its defaults in option.Step1.
            // Case 1 compares against that baseline to decide whether pages 2 to 6 must be
            // rebuilt.
            if (modifyOption)
            {
                Step = 1;
                InitDalvenexOutBarcode();
            }
            else
            {
                Step = 0;

                discStep1.Init();
                option.Step1 = discStep1.Option.Copy();

                InitDalvenexLayout();
                InitDalvenexLabel();
                InitDalvenexOutBarcode();
            }
        }

        private void InitDalvenexLayout()
        {
        }

        private void InitDalvenexLabel()
        {
        }

        private void InitDalvenexOutBarcode()
        {
        }

        /// <summary>
        /// Disposes page 1 when the form closes.
        /// </summary>
        private void DiscountWizardForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            discStep1.Dispose();
        }
        /// <summary>
        /// Sets form colors, forwards the setting to each page, and then styles panel1, the three
        /// buttons and the form font through the setting object.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            discStep1.ResetUI(setting);
            discStep2.ResetUI(setting);
            discStep3.ResetUI(setting);
            discStep4.ResetUI(setting);
            discStep5.ResetUI(setting);
            discStep6.ResetUI(setting);
            discStep7.ResetUI(setting);
            setting.SetControls(this.panel1);
            setting.SetButtonAppearance(this.nextButton);
            setting.SetButtonAppearance(this.prevButton);
            setting.SetButtonAppearance(this.cancelButton);
            setting.SetFont(this);
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Standard designer cleanup, disposing the component container only when called from
            // Dispose rather than from a finalizer.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.prevButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // prevButton
            // 
            this.prevButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.prevButton.Location = new System.Drawing.Point(263, 570);
            this.prevButton.Margin = new System.Windows.Forms.Padding(4);
            this.prevButton.Name = "prevButton";
            this.prevButton.Size = new System.Drawing.Size(88, 29);
            this.prevButton.TabIndex = 0;
            this.prevButton.Text = "戻る";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // nextButton
            // 
            this.nextButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.nextButton.Location = new System.Drawing.Point(357, 570);
            this.nextButton.Margin = new System.Windows.Forms.Padding(4);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(88, 29);
            this.nextButton.TabIndex = 1;
            this.nextButton.Text = "次へ";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(451, 570);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 29);
            this.cancelButton.TabIndex = 2;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(569, 555);
            this.panel1.TabIndex = 9;
            // 
            // DiscountWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 615);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.cancelButton);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "DiscountWizardForm";
            this.Text = "値下ラベル作成ウィザード";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DiscountWizardForm_FormClosed);
            this.Load += new System.EventHandler(this.DiscountWizardForm_Load);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
