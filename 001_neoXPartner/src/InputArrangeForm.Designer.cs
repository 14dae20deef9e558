namespace neoXPartner
{
    partial class InputArrangeForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputArrangeForm));
            this.label1 = new System.Windows.Forms.Label();
            this.upButton = new PartnerToolsButton();
            this.downButton = new PartnerToolsButton();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.inputDataGridView = new System.Windows.Forms.DataGridView();
            this.autoSetInputOrderButton = new System.Windows.Forms.Button();
            this.printOrderButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.inputDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // upButton
            // 
            resources.ApplyResources(this.upButton, "upButton");
            this.upButton.FlatAppearance.BorderSize = 0;
            this.upButton.Image = UIImageRes.button_angle_up;
            this.upButton.Name = "upButton";
            this.upButton.UseVisualStyleBackColor = true;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.FlatAppearance.BorderSize = 0;
            this.downButton.Image = UIImageRes.button_angle_down;
            this.downButton.Name = "downButton";
            this.downButton.UseVisualStyleBackColor = true;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            this.okButton.Name = "okButton";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // inputDataGridView
            // 
            resources.ApplyResources(this.inputDataGridView, "inputDataGridView");
            this.inputDataGridView.AllowDrop = true;
            this.inputDataGridView.AllowUserToAddRows = false;
            this.inputDataGridView.AllowUserToDeleteRows = false;
            this.inputDataGridView.AllowUserToResizeColumns = false;
            this.inputDataGridView.AllowUserToResizeRows = false;
            this.inputDataGridView.BackgroundColor = System.Drawing.Color.White;
            this.inputDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.inputDataGridView.ColumnHeadersVisible = false;
            this.inputDataGridView.MultiSelect = false;
            this.inputDataGridView.Name = "inputDataGridView";
            this.inputDataGridView.RowHeadersVisible = false;
            this.inputDataGridView.RowTemplate.Height = 30;
            this.inputDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.inputDataGridView.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.inputDataGridView_RowPostPaint);
            this.inputDataGridView.DragDrop += new System.Windows.Forms.DragEventHandler(this.inputDataGridView_DragDrop);
            this.inputDataGridView.DragOver += new System.Windows.Forms.DragEventHandler(this.inputDataGridView_DragOver);
            this.inputDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.inputDataGridView_MouseDown);
            this.inputDataGridView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.inputDataGridView_MouseMove);
            this.inputDataGridView.MouseUp += new System.Windows.Forms.MouseEventHandler(this.inputDataGridView_MouseUp);
            // 
            // autoSetInputOrderButton
            // 
            resources.ApplyResources(this.autoSetInputOrderButton, "autoSetInputOrderButton");
            this.autoSetInputOrderButton.Name = "autoSetInputOrderButton";
            this.autoSetInputOrderButton.UseVisualStyleBackColor = true;
            this.autoSetInputOrderButton.Click += new System.EventHandler(this.autoSetInputOrderButton_Click);
            // 
            // printOrderButton
            // 
            resources.ApplyResources(this.printOrderButton, "printOrderButton");
            this.printOrderButton.Name = "printOrderButton";
            this.printOrderButton.UseVisualStyleBackColor = true;
            this.printOrderButton.Click += new System.EventHandler(this.printOrderButton_Click);
            // 
            // InputArrangeForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.printOrderButton);
            this.Controls.Add(this.autoSetInputOrderButton);
            this.Controls.Add(this.inputDataGridView);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "InputArrangeForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.InputArrangeForm_FormClosed);
            this.Load += new System.EventHandler(this.InputArrangeForm_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InputArrangeForm_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.inputDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private PartnerToolsButton upButton;
        private PartnerToolsButton downButton;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;
        private System.Windows.Forms.DataGridView inputDataGridView;
        private System.Windows.Forms.Button autoSetInputOrderButton;
        private System.Windows.Forms.Button printOrderButton;
    }
}
