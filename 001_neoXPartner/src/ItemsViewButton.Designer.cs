namespace neoXPartner
{
    partial class ItemsViewButton
    {
        /// <summary> 
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true、破棄しない場合は false です。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region コンポーネント デザイナーで生成されたコード

        /// <summary> 
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を 
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.viewTurnButton = new neoXPartner.TurnButton();
            this.SuspendLayout();
            // 
            // viewTurnButton
            // 
            this.viewTurnButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.viewTurnButton.Location = new System.Drawing.Point(3, 3);
            this.viewTurnButton.Name = "viewTurnButton";
            this.viewTurnButton.Size = new System.Drawing.Size(26, 156);
            this.viewTurnButton.TabIndex = 4;
            this.viewTurnButton.UseVisualStyleBackColor = true;
            this.viewTurnButton.Click += new System.EventHandler(this.propertyTurnButton_Click);
            // 
            // ItemsViewButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.viewTurnButton);
            this.Name = "ItemsViewButton";
            this.Size = new System.Drawing.Size(32, 454);
            this.Load += new System.EventHandler(this.ItemsViewButton_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private TurnButton viewTurnButton;
    }
}
