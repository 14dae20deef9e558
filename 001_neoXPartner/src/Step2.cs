/*
 * Lets the user choose which discount styles to allow and whether an original-price entry screen
 * is shown, keeping six checkboxes in step with the flag set in a Step2Option and three bool
 * settings. Each style checkbox's CheckedChanged handler adds or removes its flag in option.group
 * and shows or hides a preview image, so any code that sets Checked also rewrites the option. Init
 * starts from a fresh Step2Option, and InitEx pushes the current option back into the controls.
 * DoOk validates before the step is accepted, and ResetUI applies the shared colour and font
 * setting.
 */
namespace neoXPartner {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Wizard step control; the option instance is the shared state that both the UI handlers and
    /// callers of Option read and write.
    /// </summary>
    public class Step2 : System.Windows.Forms.UserControl, IUIAppColorSet {
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox newCheckBox;
        private System.Windows.Forms.CheckBox subCheckBox;
        private System.Windows.Forms.PictureBox newPictureBox;
        private System.Windows.Forms.PictureBox subPictureBox;
        private System.Windows.Forms.PictureBox percentPictureBox;
        private System.Windows.Forms.CheckBox percentCheckBox;
        private System.Windows.Forms.PictureBox newOldPictureBox;
        private System.Windows.Forms.PictureBox subOldPictureBox;
        private System.Windows.Forms.PictureBox percentOldPictureBox;
        private System.Windows.Forms.CheckBox newOldCheckBox;
        private System.Windows.Forms.CheckBox percentOldCheckBox;
        private System.Windows.Forms.CheckBox subOldCheckBox;
        private System.Windows.Forms.CheckBox isShowOldPriceMenuCheckBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox mustCheckBox;
        private System.Windows.Forms.CheckBox notNewPriceCheckBox;

        /// <summary>
        /// Returns the live instance the handlers mutate; the setter only swaps the reference and
        /// leaves the checkboxes untouched, so InitEx must follow to show the new values.
        /// </summary>
        public Step2Option Option {
            get {
                return this.option;
            }
            set {
                this.option = value;
            }
        }

        /// <summary>
        /// Replaced wholesale by Init; every checkbox handler writes into whichever instance is
        /// held here at the time.
        /// </summary>
        private Step2Option option = new Step2Option();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The designer code sets the initial Checked states before attaching the handlers, so
        /// those defaults do not change option.
        /// </summary>
        public Step2() {
            this.InitializeComponent();
        }

        #region ########## 初期化 ##########

        /// <summary>
        /// ステップ２初期化処理
        /// </summary>
        public void Init() {
            // Boxes are only ever set to checked below; a box that is already checked keeps its
            // state and raises no CheckedChanged.
            this.option = new Step2Option();
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0) {
                this.percentOldCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0) {
                this.percentCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0) {
                this.subOldCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0) {
                this.subCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0) {
                this.newOldCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0) {
                this.newCheckBox.Checked = true;
            }
            // Setting this box fires its handler, which writes ShowOldPriceMenu back and enables
            // or disables groupBox1.
            this.isShowOldPriceMenuCheckBox.Checked = this.option.ShowOldPriceMenu;
            if (!this.isShowOldPriceMenuCheckBox.Checked) {
                this.groupBox1.Enabled = false;
                // If mustCheckBox was checked, clearing it fires its handler, which shows the
                // three no-old-price boxes again and rechecks the percent and yen ones, adding
                // their flags to option.group.
                this.mustCheckBox.Checked = false;
                this.notNewPriceCheckBox.Checked = false;
            } else {
                this.groupBox1.Enabled = true;
                // This runs after the style boxes are set, so turning MustOldPrice on here
                // unchecks and hides the no-old-price boxes and strips their flags.
                this.mustCheckBox.Checked = this.option.MustOldPrice;
                this.notNewPriceCheckBox.Checked = this.option.OldPriceNotNew;
            }

            // Colours and fonts are applied only in Init; InitEx does not reapply them.
            this.ResetUI(UIAPPSettingManager.Setting);
        }

        public void InitEx() {

            // Copied first because clearing the boxes below fires each handler, which removes that
            // box's flag from option.group; without the copy, every flag would be lost before it
            // could be read.
            DiscountGroupsEnum groups = this.option.group;

            this.percentOldCheckBox.Checked = false;
            this.percentCheckBox.Checked = false;
            this.subOldCheckBox.Checked = false;
            this.subCheckBox.Checked = false;
            this.newOldCheckBox.Checked = false;
            this.newCheckBox.Checked = false;

            // Restores the saved flags, so the checks that follow see the group as it was on
            // entry.
            this.option.group = groups;

            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0) {
                this.percentOldCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0) {
                this.percentCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0) {
                this.subOldCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0) {
                this.subCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0) {
                this.newOldCheckBox.Checked = true;
            }
            if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0) {
                this.newCheckBox.Checked = true;
            }
            // From here the steps match Init, including the side effects of the must and show-menu
            // handlers.
            this.isShowOldPriceMenuCheckBox.Checked = this.option.ShowOldPriceMenu;
            if (!this.isShowOldPriceMenuCheckBox.Checked) {
                this.groupBox1.Enabled = false;
                this.mustCheckBox.Checked = false;
                this.notNewPriceCheckBox.Checked = false;
            } else {
                this.groupBox1.Enabled = true;
                this.mustCheckBox.Checked = this.option.MustOldPrice;
                this.notNewPriceCheckBox.Checked = this.option.OldPriceNotNew;
            }
        }

        /// <summary>
        /// ステップ２ＯＫ処理
        /// </summary>
        /// <returns></returns>
        public bool DoOk() {
            // Tests the checkboxes, not option.group, and a hidden box still counts if it is
            // checked. Returns false and shows a stop dialog when all six are clear.
            if (!this.percentCheckBox.Checked
                && !this.percentOldCheckBox.Checked
                && !this.subOldCheckBox.Checked
                && !this.subCheckBox.Checked
                && !this.newOldCheckBox.Checked
                && !this.newCheckBox.Checked) {

                MessageBox.Show(MessageRes.DiscGroupSelectEmptyError, PartnerRes.MessageBoxError,
                    MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return false;
            }

            return true;
        }

        /// <summary>
        /// ％引（元価格有り）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void percentOldCheckBox_CheckedChanged(object sender, EventArgs e) {
            // Each preview image is visible exactly when its box is checked.
            this.percentOldPictureBox.Visible = this.percentOldCheckBox.Checked;
            if (this.percentOldCheckBox.Checked == true) {
                this.option.group |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
            } else {
                // Because of the bit test, the value is only subtracted when it is present; with a
                // flag of 4 and a group of 6, 6 − 4 leaves 2, which is the same as clearing that
                // flag. Without the test, the subtraction would corrupt the other flags.
                if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0) {
                    this.option.group -= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT;
                }
            }
        }

        /// <summary>
        /// ％引（元価格無し）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void percentCheckBox_CheckedChanged(object sender, EventArgs e) {
            // Same add-or-remove pattern as the other style handlers, for the
            // percent-without-original-price flag.
            this.percentPictureBox.Visible = this.percentCheckBox.Checked;
            if (this.percentCheckBox.Checked == true) {
                this.option.group |= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE;
            } else {
                if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0) {
                    this.option.group -= DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE;
                }
            }
        }

        /// <summary>
        /// 円引（元価格有り）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void subOldCheckBox_CheckedChanged(object sender, EventArgs e) {
            // Yen-off with original price; same pattern.
            this.subOldPictureBox.Visible = this.subOldCheckBox.Checked;
            if (this.subOldCheckBox.Checked == true) {
                this.option.group |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
            } else {
                if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0) {
                    this.option.group -= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE;
                }
            }
        }

        /// <summary>
        /// 円引（元価格無し）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void subCheckBox_CheckedChanged(object sender, EventArgs e) {
            // Yen-off without original price; mustCheckBox both unchecks and hides this box.
            this.subPictureBox.Visible = this.subCheckBox.Checked;
            if (this.subCheckBox.Checked == true) {
                this.option.group |= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE;
            } else {
                if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0) {
                    this.option.group -= DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE;
                }
            }
        }

        /// <summary>
        /// 新価格（元価格有り）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newOldCheckBox_CheckedChanged(object sender, EventArgs e) {
            // New-price with original price; same pattern.
            this.newOldPictureBox.Visible = this.newOldCheckBox.Checked;
            if (this.newOldCheckBox.Checked == true) {
                this.option.group |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
            } else {
                if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0) {
                    this.option.group -= DiscountGroupsEnum.DISCOUNT_GROUP_NEW;
                }
            }
        }

        /// <summary>
        /// 新価格（元価格無し）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void newCheckBox_CheckedChanged(object sender, EventArgs e) {
            // New-price without original price; unlike the other two, unchecking mustCheckBox does
            // not recheck it.
            this.newPictureBox.Visible = this.newCheckBox.Checked;
            if (this.newCheckBox.Checked == true) {
                this.option.group |= DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
            } else {
                if ((this.option.group & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0) {
                    this.option.group -= DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE;
                }
            }
        }

        /// <summary>
        /// Turning the menu off clears both inner boxes first, and their handlers set MustOldPrice
        /// and OldPriceNotNew to false, so no required-entry setting survives while the menu is
        /// off.
        /// </summary>
        private void isShowOldPriceMenuCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (this.isShowOldPriceMenuCheckBox.Checked) {
                this.groupBox1.Enabled = true;
                this.option.ShowOldPriceMenu = true;
            } else {
                this.groupBox1.Enabled = false;
                this.mustCheckBox.Checked = false;
                this.notNewPriceCheckBox.Checked = false;
                this.option.ShowOldPriceMenu = false;
            }
        }

        /// <summary>
        /// Requiring an original price rules out the three no-old-price styles: they are unchecked,
        /// which fires their handlers and removes their flags, and are then hidden so they cannot
        /// be picked.
        /// </summary>
        private void mustCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (this.mustCheckBox.Checked) {

                this.percentCheckBox.Checked = false;
                this.subCheckBox.Checked = false;
                this.newCheckBox.Checked = false;

                this.percentCheckBox.Visible = false;
                this.subCheckBox.Visible = false;
                this.newCheckBox.Visible = false;

                this.option.MustOldPrice = true;
            } else {
                // The boxes are shown before being rechecked; only the percent and yen boxes are
                // set again, so their flags return but the new-price one stays off.
                this.percentCheckBox.Visible = true;
                this.subCheckBox.Visible = true;
                this.newCheckBox.Visible = true;

                this.percentCheckBox.Checked = true;
                this.subCheckBox.Checked = true;

                this.option.MustOldPrice = false;
            }
        }

        /// <summary>
        /// Copies the checkbox state straight into OldPriceNotNew with no other effect.
        /// </summary>
        private void notNewPriceCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (this.notNewPriceCheckBox.Checked) {
                this.option.OldPriceNotNew = true;
            } else {
                this.option.OldPriceNotNew = false;
            }
        }

        #endregion

        /// <summary>
        /// UI反映
        /// </summary>
        /// <param name="setting"></param>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) {
            // Only this control's colours are set directly; the nested controls are handed to the
            // setting's SetControls through groupBox3.
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetControls(this.groupBox3);

            setting.SetFont(this);
        }

        /// <summary>
        /// dispose
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing) {
            // components is never assigned in the code shown, so the null check covers the case
            // where it stays null.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent() {
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.isShowOldPriceMenuCheckBox = new System.Windows.Forms.CheckBox();
            this.newCheckBox = new System.Windows.Forms.CheckBox();
            this.subCheckBox = new System.Windows.Forms.CheckBox();
            this.newPictureBox = new System.Windows.Forms.PictureBox();
            this.subPictureBox = new System.Windows.Forms.PictureBox();
            this.percentPictureBox = new System.Windows.Forms.PictureBox();
            this.percentCheckBox = new System.Windows.Forms.CheckBox();
            this.newOldPictureBox = new System.Windows.Forms.PictureBox();
            this.subOldPictureBox = new System.Windows.Forms.PictureBox();
            this.percentOldPictureBox = new System.Windows.Forms.PictureBox();
            this.newOldCheckBox = new System.Windows.Forms.CheckBox();
            this.percentOldCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mustCheckBox = new System.Windows.Forms.CheckBox();
            this.notNewPriceCheckBox = new System.Windows.Forms.CheckBox();
            this.subOldCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.percentPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.newOldPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.subOldPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.percentOldPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.isShowOldPriceMenuCheckBox);
            this.groupBox3.Controls.Add(this.newCheckBox);
            this.groupBox3.Controls.Add(this.subCheckBox);
            this.groupBox3.Controls.Add(this.newPictureBox);
            this.groupBox3.Controls.Add(this.subPictureBox);
            this.groupBox3.Controls.Add(this.percentPictureBox);
            this.groupBox3.Controls.Add(this.percentCheckBox);
            this.groupBox3.Controls.Add(this.newOldPictureBox);
            this.groupBox3.Controls.Add(this.subOldPictureBox);
            this.groupBox3.Controls.Add(this.percentOldPictureBox);
            this.groupBox3.Controls.Add(this.newOldCheckBox);
            this.groupBox3.Controls.Add(this.percentOldCheckBox);
            this.groupBox3.Controls.Add(this.groupBox1);
            this.groupBox3.Controls.Add(this.subOldCheckBox);
            this.groupBox3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox3.Location = new System.Drawing.Point(0, 0);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(570, 395);
            this.groupBox3.TabIndex = 0;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "値下げ方式選択";
            // 
            // isShowOldPriceMenuCheckBox
            // 
            this.isShowOldPriceMenuCheckBox.AutoSize = true;
            this.isShowOldPriceMenuCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.isShowOldPriceMenuCheckBox.Location = new System.Drawing.Point(7, 20);
            this.isShowOldPriceMenuCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.isShowOldPriceMenuCheckBox.Name = "isShowOldPriceMenuCheckBox";
            this.isShowOldPriceMenuCheckBox.Size = new System.Drawing.Size(110, 19);
            this.isShowOldPriceMenuCheckBox.TabIndex = 55;
            this.isShowOldPriceMenuCheckBox.Text = "元価格入力画面";
            this.isShowOldPriceMenuCheckBox.UseVisualStyleBackColor = true;
            this.isShowOldPriceMenuCheckBox.CheckedChanged += new System.EventHandler(this.isShowOldPriceMenuCheckBox_CheckedChanged);
            // 
            // newCheckBox
            // 
            this.newCheckBox.AutoSize = true;
            this.newCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.newCheckBox.Location = new System.Drawing.Point(389, 258);
            this.newCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.newCheckBox.Name = "newCheckBox";
            this.newCheckBox.Size = new System.Drawing.Size(129, 19);
            this.newCheckBox.TabIndex = 6;
            this.newCheckBox.Text = "新価格(元価格無し)";
            this.newCheckBox.UseVisualStyleBackColor = true;
            this.newCheckBox.CheckedChanged += new System.EventHandler(this.newCheckBox_CheckedChanged);
            // 
            // subCheckBox
            // 
            this.subCheckBox.AutoSize = true;
            this.subCheckBox.Checked = true;
            this.subCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.subCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.subCheckBox.Location = new System.Drawing.Point(195, 258);
            this.subCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.subCheckBox.Name = "subCheckBox";
            this.subCheckBox.Size = new System.Drawing.Size(129, 19);
            this.subCheckBox.TabIndex = 5;
            this.subCheckBox.Text = "円引額(元価格無し)";
            this.subCheckBox.UseVisualStyleBackColor = true;
            this.subCheckBox.CheckedChanged += new System.EventHandler(this.subCheckBox_CheckedChanged);
            // 
            // newPictureBox
            // 
            this.newPictureBox.Image = PartnerRes.NewPrice;
            this.newPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.newPictureBox.Location = new System.Drawing.Point(389, 278);
            this.newPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.newPictureBox.Name = "newPictureBox";
            this.newPictureBox.Size = new System.Drawing.Size(155, 108);
            this.newPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.newPictureBox.TabIndex = 54;
            this.newPictureBox.TabStop = false;
            this.newPictureBox.Visible = false;
            // 
            // subPictureBox
            // 
            this.subPictureBox.Image = PartnerRes.PriceOff;
            this.subPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.subPictureBox.Location = new System.Drawing.Point(195, 278);
            this.subPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.subPictureBox.Name = "subPictureBox";
            this.subPictureBox.Size = new System.Drawing.Size(155, 108);
            this.subPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.subPictureBox.TabIndex = 53;
            this.subPictureBox.TabStop = false;
            // 
            // percentPictureBox
            // 
            this.percentPictureBox.Image = PartnerRes.PercentOff;
            this.percentPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.percentPictureBox.Location = new System.Drawing.Point(7, 278);
            this.percentPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.percentPictureBox.Name = "percentPictureBox";
            this.percentPictureBox.Size = new System.Drawing.Size(155, 108);
            this.percentPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.percentPictureBox.TabIndex = 52;
            this.percentPictureBox.TabStop = false;
            // 
            // percentCheckBox
            // 
            this.percentCheckBox.AutoSize = true;
            this.percentCheckBox.Checked = true;
            this.percentCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.percentCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.percentCheckBox.Location = new System.Drawing.Point(7, 258);
            this.percentCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.percentCheckBox.Name = "percentCheckBox";
            this.percentCheckBox.Size = new System.Drawing.Size(117, 19);
            this.percentCheckBox.TabIndex = 4;
            this.percentCheckBox.Text = "％引(元価格無し)";
            this.percentCheckBox.UseVisualStyleBackColor = true;
            this.percentCheckBox.CheckedChanged += new System.EventHandler(this.percentCheckBox_CheckedChanged);
            // 
            // newOldPictureBox
            // 
            this.newOldPictureBox.Image = PartnerRes.NewPrice;
            this.newOldPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.newOldPictureBox.Location = new System.Drawing.Point(389, 121);
            this.newOldPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.newOldPictureBox.Name = "newOldPictureBox";
            this.newOldPictureBox.Size = new System.Drawing.Size(155, 108);
            this.newOldPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.newOldPictureBox.TabIndex = 48;
            this.newOldPictureBox.TabStop = false;
            // 
            // subOldPictureBox
            // 
            this.subOldPictureBox.Image = PartnerRes.PriceOffOldPrice;
            this.subOldPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.subOldPictureBox.Location = new System.Drawing.Point(195, 121);
            this.subOldPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.subOldPictureBox.Name = "subOldPictureBox";
            this.subOldPictureBox.Size = new System.Drawing.Size(155, 108);
            this.subOldPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.subOldPictureBox.TabIndex = 47;
            this.subOldPictureBox.TabStop = false;
            // 
            // percentOldPictureBox
            // 
            this.percentOldPictureBox.Image = PartnerRes.PercentOffOldPrice;
            this.percentOldPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.percentOldPictureBox.Location = new System.Drawing.Point(7, 121);
            this.percentOldPictureBox.Margin = new System.Windows.Forms.Padding(4);
            this.percentOldPictureBox.Name = "percentOldPictureBox";
            this.percentOldPictureBox.Size = new System.Drawing.Size(155, 108);
            this.percentOldPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.percentOldPictureBox.TabIndex = 46;
            this.percentOldPictureBox.TabStop = false;
            // 
            // newOldCheckBox
            // 
            this.newOldCheckBox.AutoSize = true;
            this.newOldCheckBox.Checked = true;
            this.newOldCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.newOldCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.newOldCheckBox.Location = new System.Drawing.Point(389, 101);
            this.newOldCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.newOldCheckBox.Name = "newOldCheckBox";
            this.newOldCheckBox.Size = new System.Drawing.Size(128, 19);
            this.newOldCheckBox.TabIndex = 3;
            this.newOldCheckBox.Text = "新価格(元価格有り)";
            this.newOldCheckBox.UseVisualStyleBackColor = true;
            this.newOldCheckBox.CheckedChanged += new System.EventHandler(this.newOldCheckBox_CheckedChanged);
            // 
            // percentOldCheckBox
            // 
            this.percentOldCheckBox.AutoSize = true;
            this.percentOldCheckBox.Checked = true;
            this.percentOldCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.percentOldCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.percentOldCheckBox.Location = new System.Drawing.Point(7, 101);
            this.percentOldCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.percentOldCheckBox.Name = "percentOldCheckBox";
            this.percentOldCheckBox.Size = new System.Drawing.Size(116, 19);
            this.percentOldCheckBox.TabIndex = 1;
            this.percentOldCheckBox.Text = "％引(元価格有り)";
            this.percentOldCheckBox.UseVisualStyleBackColor = true;
            this.percentOldCheckBox.CheckedChanged += new System.EventHandler(this.percentOldCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mustCheckBox);
            this.groupBox1.Controls.Add(this.notNewPriceCheckBox);
            this.groupBox1.Location = new System.Drawing.Point(26, 38);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(521, 54);
            this.groupBox1.TabIndex = 62;
            this.groupBox1.TabStop = false;
            // 
            // mustCheckBox
            // 
            this.mustCheckBox.AutoSize = true;
            this.mustCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mustCheckBox.Location = new System.Drawing.Point(23, 20);
            this.mustCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.mustCheckBox.Name = "mustCheckBox";
            this.mustCheckBox.Size = new System.Drawing.Size(74, 19);
            this.mustCheckBox.TabIndex = 59;
            this.mustCheckBox.Text = "入力必須";
            this.mustCheckBox.UseVisualStyleBackColor = true;
            this.mustCheckBox.CheckedChanged += new System.EventHandler(this.mustCheckBox_CheckedChanged);
            // 
            // notNewPriceCheckBox
            // 
            this.notNewPriceCheckBox.AutoSize = true;
            this.notNewPriceCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.notNewPriceCheckBox.Location = new System.Drawing.Point(164, 20);
            this.notNewPriceCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.notNewPriceCheckBox.Name = "notNewPriceCheckBox";
            this.notNewPriceCheckBox.Size = new System.Drawing.Size(152, 19);
            this.notNewPriceCheckBox.TabIndex = 60;
            this.notNewPriceCheckBox.Text = "新価格の場合、入力不要";
            this.notNewPriceCheckBox.UseVisualStyleBackColor = true;
            this.notNewPriceCheckBox.CheckedChanged += new System.EventHandler(this.notNewPriceCheckBox_CheckedChanged);
            // 
            // subOldCheckBox
            // 
            this.subOldCheckBox.AutoSize = true;
            this.subOldCheckBox.Checked = true;
            this.subOldCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.subOldCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.subOldCheckBox.Location = new System.Drawing.Point(195, 101);
            this.subOldCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.subOldCheckBox.Name = "subOldCheckBox";
            this.subOldCheckBox.Size = new System.Drawing.Size(142, 19);
            this.subOldCheckBox.TabIndex = 2;
            this.subOldCheckBox.Text = "円引額（元価格有り）";
            this.subOldCheckBox.UseVisualStyleBackColor = true;
            this.subOldCheckBox.CheckedChanged += new System.EventHandler(this.subOldCheckBox_CheckedChanged);
            // 
            // Step2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "Step2";
            this.Size = new System.Drawing.Size(570, 395);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.newPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.percentPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.newOldPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.subOldPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.percentOldPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
