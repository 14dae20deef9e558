using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    partial class Step1
    {
        private System.ComponentModel.IContainer components = null;

        private GroupBox groupBox9;
        private Label label17;
        private PartnerComboBox discLabelComboBox;
        private PictureBox showLayoutPictureBox;
        private Label label18;
        private PartnerComboBox discLayoutComboBox;
        private DiscOutBarcodeComponent outputBarDiscOutBarcodeComponent;
        private Jan2Component jan2Component1;
        private SetDiscLabel setDiscLabel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Step1));
            LabelOption labelOption1 = new LabelOption();
            PartnerLabel partnerLabel1 = new PartnerLabel();
            this.groupBox9 = new GroupBox();
            this.setDiscLabel1 = new SetDiscLabel();
            this.jan2Component1 = new Jan2Component();
            this.label17 = new Label();
            this.discLabelComboBox = new PartnerComboBox();
            this.showLayoutPictureBox = new PictureBox();
            this.discLayoutComboBox = new PartnerComboBox();
            this.label18 = new Label();
            this.outputBarDiscOutBarcodeComponent = new DiscOutBarcodeComponent();
            this.groupBox9.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.showLayoutPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox9
            // 
            resources.ApplyResources(this.groupBox9, "groupBox9");
            this.groupBox9.Controls.Add(this.label17);
            this.groupBox9.Controls.Add(this.discLabelComboBox);
            this.groupBox9.Controls.Add(this.discLayoutComboBox);
            this.groupBox9.Controls.Add(this.label18);
            this.groupBox9.Controls.Add(this.setDiscLabel1);
            this.groupBox9.Controls.Add(this.showLayoutPictureBox);
            this.groupBox9.Controls.Add(this.jan2Component1);
            this.groupBox9.Controls.Add(this.outputBarDiscOutBarcodeComponent);
            this.groupBox9.Name = "groupBox9";
            this.groupBox9.TabStop = false;
            this.groupBox9.Enter += new EventHandler(this.groupBox9_Enter);
            // 
            // setDiscLabel1
            // 
            resources.ApplyResources(this.setDiscLabel1, "setDiscLabel1");
            this.setDiscLabel1.Name = "setDiscLabel1";
            labelOption1.Label = partnerLabel1;
            this.setDiscLabel1.Option = labelOption1;
            // 
            // jan2Component1
            // 
            resources.ApplyResources(this.jan2Component1, "jan2Component1");
            this.jan2Component1.BackColor = Color.White;
            this.jan2Component1.ForeColor = Color.Black;
            this.jan2Component1.Name = "jan2Component1";
            this.jan2Component1.ShowOutBarChild1 += new EventHandler<ShowOutBarChildEventArgs>(this.jan2Component1_ShowOutBarChild1);
            this.jan2Component1.ShowOutBarChild2 += new EventHandler<ShowOutBarChildEventArgs>(this.jan2Component1_ShowOutBarChild2);
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            // 
            // discLabelComboBox
            // 
            resources.ApplyResources(this.discLabelComboBox, "discLabelComboBox");
            this.discLabelComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.discLabelComboBox.FormattingEnabled = true;
            this.discLabelComboBox.Items.AddRange(new object[] {
            resources.GetString("discLabelComboBox.Items")});
            this.discLabelComboBox.Name = "discLabelComboBox";
            // 
            // showLayoutPictureBox
            // 
            resources.ApplyResources(this.showLayoutPictureBox, "showLayoutPictureBox");
            this.showLayoutPictureBox.Name = "showLayoutPictureBox";
            this.showLayoutPictureBox.TabStop = false;
            // 
            // discLayoutComboBox
            // 
            resources.ApplyResources(this.discLayoutComboBox, "discLayoutComboBox");
            this.discLayoutComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.discLayoutComboBox.FormattingEnabled = true;
            this.discLayoutComboBox.Items.AddRange(new object[] {
            resources.GetString("discLayoutComboBox.Items")});
            this.discLayoutComboBox.Name = "discLayoutComboBox";
            this.discLayoutComboBox.SelectedIndexChanged += new EventHandler(this.discLayoutComboBox_SelectedIndexChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // outputBarDiscOutBarcodeComponent
            // 
            resources.ApplyResources(this.outputBarDiscOutBarcodeComponent, "outputBarDiscOutBarcodeComponent");
            this.outputBarDiscOutBarcodeComponent.BackColor = Color.White;
            this.outputBarDiscOutBarcodeComponent.BorderStyle = BorderStyle.Fixed3D;
            this.outputBarDiscOutBarcodeComponent.Cd = false;
            this.outputBarDiscOutBarcodeComponent.DataLen = 30;
            this.outputBarDiscOutBarcodeComponent.EnableChangeCaption = true;
            this.outputBarDiscOutBarcodeComponent.Name = "outputBarDiscOutBarcodeComponent";
            this.outputBarDiscOutBarcodeComponent.ShowChildIndex = -1;
            this.outputBarDiscOutBarcodeComponent.ShowOutBarChild += new EventHandler<ShowOutBarChildEventArgs>(this.outputBarDiscOutBarcodeComponent_ShowOutBarChild);
            // 
            // Step1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.groupBox9);
            this.Name = "Step1";
            this.VisibleChanged += new EventHandler(this.Step1_VisibleChanged);
            this.groupBox9.ResumeLayout(false);
            this.groupBox9.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.showLayoutPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
