namespace neoXPartner
{
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Infragistics.Win.UltraWinTree;
    using System.Drawing;

    partial class FindAndReplaceForm
    {
        /// <summary>
        /// 필수 디자이너 변수입니다.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 사용 중인 모든 리소스를 정리합니다.
        /// </summary>
        /// <param name="disposing">관리되는 리소스이면 true이고 관리되지 않는 리소스이면 false입니다.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form 디자이너에서 생성한 코드

        /// <summary>
        /// 디자이너 지원에 필요한 메서드입니다.
        /// 이 메서드의 내용을 코드 편집기로 수정하지 마십시오.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FindAndReplaceForm));
            this.searchTextComboBox1 = new PartnerComboBox();
            this.searchRangeComboBox = new PartnerComboBox();
            this.searchNextButton1 = new System.Windows.Forms.Button();
            this.fullCheckBox2 = new System.Windows.Forms.CheckBox();
            this.sameCheckBox2 = new System.Windows.Forms.CheckBox();
            this.searchTextComboBox2 = new PartnerComboBox();
            this.replaceTextComboBox = new PartnerComboBox();
            this.replaceAllButton = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.replaceRangeComboBox = new PartnerComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.upCheckBox2 = new System.Windows.Forms.CheckBox();
            this.forwardCheckBox2 = new System.Windows.Forms.CheckBox();
            this.searchNextButton2 = new System.Windows.Forms.Button();
            this.replaceButton = new System.Windows.Forms.Button();
            this.fullCheckBox1 = new System.Windows.Forms.CheckBox();
            this.sameCheckBox1 = new System.Windows.Forms.CheckBox();
            this.upCheckBox1 = new System.Windows.Forms.CheckBox();
            this.forwardCheckBox = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.findAndReplaceTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.checkPrintDataCheckBox = new System.Windows.Forms.CheckBox();
            this.findAndReplaceTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // searchTextComboBox1
            // 
            resources.ApplyResources(this.searchTextComboBox1, "searchTextComboBox1");
            this.searchTextComboBox1.FormattingEnabled = true;
            this.searchTextComboBox1.Name = "searchTextComboBox1";
            // 
            // searchRangeComboBox
            // 
            resources.ApplyResources(this.searchRangeComboBox, "searchRangeComboBox");
            this.searchRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.searchRangeComboBox.FormattingEnabled = true;
            this.searchRangeComboBox.Items.AddRange(new object[] {
            resources.GetString("searchRangeComboBox.Items"),
            resources.GetString("searchRangeComboBox.Items1"),
            resources.GetString("searchRangeComboBox.Items2")});
            this.searchRangeComboBox.Name = "searchRangeComboBox";
            this.searchRangeComboBox.SelectedIndexChanged += new System.EventHandler(this.searchRangeComboBox_SelectedIndexChanged);
            // 
            // searchNextButton1
            // 
            resources.ApplyResources(this.searchNextButton1, "searchNextButton1");
            this.searchNextButton1.Name = "searchNextButton1";
            this.searchNextButton1.UseVisualStyleBackColor = true;
            this.searchNextButton1.Click += new System.EventHandler(this.searchNextButton1_Click);
            // 
            // fullCheckBox2
            // 
            resources.ApplyResources(this.fullCheckBox2, "fullCheckBox2");
            this.fullCheckBox2.Name = "fullCheckBox2";
            this.fullCheckBox2.UseVisualStyleBackColor = true;
            // 
            // sameCheckBox2
            // 
            resources.ApplyResources(this.sameCheckBox2, "sameCheckBox2");
            this.sameCheckBox2.Name = "sameCheckBox2";
            this.sameCheckBox2.UseVisualStyleBackColor = true;
            // 
            // searchTextComboBox2
            // 
            resources.ApplyResources(this.searchTextComboBox2, "searchTextComboBox2");
            this.searchTextComboBox2.FormattingEnabled = true;
            this.searchTextComboBox2.Name = "searchTextComboBox2";
            // 
            // replaceTextComboBox
            // 
            resources.ApplyResources(this.replaceTextComboBox, "replaceTextComboBox");
            this.replaceTextComboBox.FormattingEnabled = true;
            this.replaceTextComboBox.Name = "replaceTextComboBox";
            // 
            // replaceAllButton
            // 
            resources.ApplyResources(this.replaceAllButton, "replaceAllButton");
            this.replaceAllButton.Name = "replaceAllButton";
            this.replaceAllButton.UseVisualStyleBackColor = true;
            this.replaceAllButton.Click += new System.EventHandler(this.replaceAllButton_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // replaceRangeComboBox
            // 
            resources.ApplyResources(this.replaceRangeComboBox, "replaceRangeComboBox");
            this.replaceRangeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.replaceRangeComboBox.FormattingEnabled = true;
            this.replaceRangeComboBox.Items.AddRange(new object[] {
            resources.GetString("replaceRangeComboBox.Items"),
            resources.GetString("replaceRangeComboBox.Items1"),
            resources.GetString("replaceRangeComboBox.Items2")});
            this.replaceRangeComboBox.Name = "replaceRangeComboBox";
            this.replaceRangeComboBox.SelectedIndexChanged += new System.EventHandler(this.replaceRangeComboBox_SelectedIndexChanged);
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // upCheckBox2
            // 
            resources.ApplyResources(this.upCheckBox2, "upCheckBox2");
            this.upCheckBox2.Name = "upCheckBox2";
            this.upCheckBox2.UseVisualStyleBackColor = true;
            // 
            // forwardCheckBox2
            // 
            resources.ApplyResources(this.forwardCheckBox2, "forwardCheckBox2");
            this.forwardCheckBox2.Name = "forwardCheckBox2";
            this.forwardCheckBox2.UseVisualStyleBackColor = true;
            // 
            // searchNextButton2
            // 
            resources.ApplyResources(this.searchNextButton2, "searchNextButton2");
            this.searchNextButton2.Name = "searchNextButton2";
            this.searchNextButton2.UseVisualStyleBackColor = true;
            this.searchNextButton2.Click += new System.EventHandler(this.searchNextButton2_Click);
            // 
            // replaceButton
            // 
            resources.ApplyResources(this.replaceButton, "replaceButton");
            this.replaceButton.Name = "replaceButton";
            this.replaceButton.UseVisualStyleBackColor = true;
            this.replaceButton.Click += new System.EventHandler(this.replaceButton_Click);
            // 
            // fullCheckBox1
            // 
            resources.ApplyResources(this.fullCheckBox1, "fullCheckBox1");
            this.fullCheckBox1.Name = "fullCheckBox1";
            this.fullCheckBox1.UseVisualStyleBackColor = true;
            // 
            // sameCheckBox1
            // 
            resources.ApplyResources(this.sameCheckBox1, "sameCheckBox1");
            this.sameCheckBox1.Name = "sameCheckBox1";
            this.sameCheckBox1.UseVisualStyleBackColor = true;
            // 
            // upCheckBox1
            // 
            resources.ApplyResources(this.upCheckBox1, "upCheckBox1");
            this.upCheckBox1.Name = "upCheckBox1";
            this.upCheckBox1.UseVisualStyleBackColor = true;
            // 
            // forwardCheckBox
            // 
            resources.ApplyResources(this.forwardCheckBox, "forwardCheckBox");
            this.forwardCheckBox.Name = "forwardCheckBox";
            this.forwardCheckBox.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // findAndReplaceTabControl
            // 
            resources.ApplyResources(this.findAndReplaceTabControl, "findAndReplaceTabControl");
            this.findAndReplaceTabControl.Controls.Add(this.tabPage1);
            this.findAndReplaceTabControl.Controls.Add(this.tabPage2);
            this.findAndReplaceTabControl.Name = "findAndReplaceTabControl";
            this.findAndReplaceTabControl.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.checkPrintDataCheckBox);
            this.tabPage1.Controls.Add(this.label2);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.searchNextButton1);
            this.tabPage1.Controls.Add(this.fullCheckBox1);
            this.tabPage1.Controls.Add(this.searchRangeComboBox);
            this.tabPage1.Controls.Add(this.sameCheckBox1);
            this.tabPage1.Controls.Add(this.searchTextComboBox1);
            this.tabPage1.Controls.Add(this.upCheckBox1);
            this.tabPage1.Controls.Add(this.forwardCheckBox);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.fullCheckBox2);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.sameCheckBox2);
            this.tabPage2.Controls.Add(this.replaceButton);
            this.tabPage2.Controls.Add(this.searchTextComboBox2);
            this.tabPage2.Controls.Add(this.searchNextButton2);
            this.tabPage2.Controls.Add(this.replaceTextComboBox);
            this.tabPage2.Controls.Add(this.forwardCheckBox2);
            this.tabPage2.Controls.Add(this.replaceAllButton);
            this.tabPage2.Controls.Add(this.upCheckBox2);
            this.tabPage2.Controls.Add(this.label5);
            this.tabPage2.Controls.Add(this.replaceRangeComboBox);
            this.tabPage2.Controls.Add(this.label3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // checkPrintDataCheckBox
            // 
            resources.ApplyResources(this.checkPrintDataCheckBox, "checkPrintDataCheckBox");
            this.checkPrintDataCheckBox.Name = "checkPrintDataCheckBox";
            this.checkPrintDataCheckBox.UseVisualStyleBackColor = true;
            // 
            // FindAndReplaceForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.findAndReplaceTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "FindAndReplaceForm";
            this.Activated += new System.EventHandler(this.FindAndReplaceForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FindAndReplaceForm_FormClosing);
            this.Load += new System.EventHandler(this.FindAndReplaceForm_Load);
            this.Shown += new System.EventHandler(this.FindAndReplaceForm_Shown);
            this.VisibleChanged += new System.EventHandler(this.FindAndReplaceForm_VisibleChanged);
            this.Enter += new System.EventHandler(this.FindAndReplaceForm_Enter);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FindAndReplaceForm_KeyDown);
            this.findAndReplaceTabControl.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button searchNextButton1;
        private PartnerComboBox searchRangeComboBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label3;
        private neoXPartner.PartnerComboBox replaceRangeComboBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox upCheckBox2;
        private System.Windows.Forms.CheckBox forwardCheckBox2;
        private System.Windows.Forms.Button searchNextButton2;
        private System.Windows.Forms.Button replaceButton;
        private System.Windows.Forms.Button replaceAllButton;
        private PartnerComboBox searchTextComboBox1;
        private PartnerComboBox searchTextComboBox2;
        private PartnerComboBox replaceTextComboBox;
        private System.Windows.Forms.CheckBox fullCheckBox2;
        private System.Windows.Forms.CheckBox sameCheckBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox fullCheckBox1;
        private System.Windows.Forms.CheckBox sameCheckBox1;
        private System.Windows.Forms.CheckBox upCheckBox1;
        private System.Windows.Forms.CheckBox forwardCheckBox;
        private System.Windows.Forms.TabControl findAndReplaceTabControl;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox checkPrintDataCheckBox;
    }
}
