namespace neoXPartner
{
    partial class BeefInput
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージ リソースを破棄する場合は true、破棄しない場合は false です。</param>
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
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.ai01TextBox = new System.Windows.Forms.TextBox();
            this.ai3102TextBox = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.ai11TextBox = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.ai21TextBox = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.ai10TextBox = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.ai7002TextBox = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.ai251TextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.ai240TextBox = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.id1TextBox = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.id3TextBox = new System.Windows.Forms.TextBox();
            this.id2TextBox = new System.Windows.Forms.TextBox();
            this.log2TextBox = new System.Windows.Forms.TextBox();
            this.log3TextBox = new System.Windows.Forms.TextBox();
            this.log1TextBox = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.refreshButton = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.onlinePrintButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 35);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(164, 15);
            this.label1.TabIndex = 0;
            this.label1.Text = "商品コード（14桁，AI = 01）";
            // 
            // ai01TextBox
            // 
            this.ai01TextBox.Location = new System.Drawing.Point(12, 52);
            this.ai01TextBox.MaxLength = 14;
            this.ai01TextBox.Name = "ai01TextBox";
            this.ai01TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai01TextBox.TabIndex = 1;
            this.ai01TextBox.TextChanged += new System.EventHandler(this.ai01TextBox_TextChanged);
            // 
            // ai3102TextBox
            // 
            this.ai3102TextBox.Location = new System.Drawing.Point(12, 95);
            this.ai3102TextBox.MaxLength = 6;
            this.ai3102TextBox.Name = "ai3102TextBox";
            this.ai3102TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai3102TextBox.TabIndex = 3;
            this.ai3102TextBox.TextChanged += new System.EventHandler(this.ai3102TextBox_TextChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 78);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(271, 15);
            this.label2.TabIndex = 2;
            this.label2.Text = "重量（6桁，AI=3102or AI=3202or AI=3201）";
            // 
            // ai11TextBox
            // 
            this.ai11TextBox.Location = new System.Drawing.Point(12, 139);
            this.ai11TextBox.MaxLength = 6;
            this.ai11TextBox.Name = "ai11TextBox";
            this.ai11TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai11TextBox.TabIndex = 5;
            this.ai11TextBox.TextChanged += new System.EventHandler(this.ai11TextBox_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 122);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(167, 15);
            this.label3.TabIndex = 4;
            this.label3.Text = "製造年月日（6桁，AI = 11）";
            // 
            // ai21TextBox
            // 
            this.ai21TextBox.Location = new System.Drawing.Point(12, 182);
            this.ai21TextBox.MaxLength = 12;
            this.ai21TextBox.Name = "ai21TextBox";
            this.ai21TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai21TextBox.TabIndex = 7;
            this.ai21TextBox.TextChanged += new System.EventHandler(this.ai21TextBox_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 165);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(198, 15);
            this.label4.TabIndex = 6;
            this.label4.Text = "カートンＩＤ（最大12桁，AI = 21）";
            // 
            // ai10TextBox
            // 
            this.ai10TextBox.Location = new System.Drawing.Point(12, 227);
            this.ai10TextBox.MaxLength = 20;
            this.ai10TextBox.Name = "ai10TextBox";
            this.ai10TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai10TextBox.TabIndex = 9;
            this.ai10TextBox.TextChanged += new System.EventHandler(this.ai10TextBox_TextChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 210);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(186, 15);
            this.label5.TabIndex = 8;
            this.label5.Text = "ロット番号（最大20桁，AI = 10）";
            // 
            // ai7002TextBox
            // 
            this.ai7002TextBox.Location = new System.Drawing.Point(12, 273);
            this.ai7002TextBox.MaxLength = 30;
            this.ai7002TextBox.Name = "ai7002TextBox";
            this.ai7002TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai7002TextBox.TabIndex = 11;
            this.ai7002TextBox.TextChanged += new System.EventHandler(this.ai7002TextBox_TextChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 256);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(200, 15);
            this.label6.TabIndex = 10;
            this.label6.Text = "枝肉番号（最大30桁，AI = 7002）";
            // 
            // ai251TextBox
            // 
            this.ai251TextBox.Location = new System.Drawing.Point(12, 318);
            this.ai251TextBox.MaxLength = 10;
            this.ai251TextBox.Name = "ai251TextBox";
            this.ai251TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai251TextBox.TabIndex = 13;
            this.ai251TextBox.TextChanged += new System.EventHandler(this.ai251TextBox_TextChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 301);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(193, 15);
            this.label7.TabIndex = 12;
            this.label7.Text = "個体識別番号（10桁，AI = 251）";
            // 
            // ai240TextBox
            // 
            this.ai240TextBox.Location = new System.Drawing.Point(12, 365);
            this.ai240TextBox.MaxLength = 30;
            this.ai240TextBox.Name = "ai240TextBox";
            this.ai240TextBox.Size = new System.Drawing.Size(223, 23);
            this.ai240TextBox.TabIndex = 15;
            this.ai240TextBox.TextChanged += new System.EventHandler(this.ai240TextBox_TextChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 348);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(217, 15);
            this.label8.TabIndex = 14;
            this.label8.Text = "カット規格番号（最大30桁，AI = 240）";
            // 
            // id1TextBox
            // 
            this.id1TextBox.Location = new System.Drawing.Point(12, 412);
            this.id1TextBox.MaxLength = 10;
            this.id1TextBox.Name = "id1TextBox";
            this.id1TextBox.Size = new System.Drawing.Size(223, 23);
            this.id1TextBox.TabIndex = 17;
            this.id1TextBox.Click += new System.EventHandler(this.id1TextBox_Click);
            this.id1TextBox.TextChanged += new System.EventHandler(this.id1TextBox_TextChanged);
            this.id1TextBox.Enter += new System.EventHandler(this.id1TextBox_Enter);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 395);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(129, 15);
            this.label9.TabIndex = 16;
            this.label9.Text = "個体識別番号（10桁）";
            // 
            // id3TextBox
            // 
            this.id3TextBox.Location = new System.Drawing.Point(12, 466);
            this.id3TextBox.MaxLength = 10;
            this.id3TextBox.Name = "id3TextBox";
            this.id3TextBox.Size = new System.Drawing.Size(223, 23);
            this.id3TextBox.TabIndex = 18;
            this.id3TextBox.Click += new System.EventHandler(this.id1TextBox_Click);
            this.id3TextBox.TextChanged += new System.EventHandler(this.id3TextBox_TextChanged);
            this.id3TextBox.Enter += new System.EventHandler(this.id1TextBox_Enter);
            // 
            // id2TextBox
            // 
            this.id2TextBox.Location = new System.Drawing.Point(12, 439);
            this.id2TextBox.MaxLength = 10;
            this.id2TextBox.Name = "id2TextBox";
            this.id2TextBox.Size = new System.Drawing.Size(223, 23);
            this.id2TextBox.TabIndex = 19;
            this.id2TextBox.Click += new System.EventHandler(this.id1TextBox_Click);
            this.id2TextBox.TextChanged += new System.EventHandler(this.id2TextBox_TextChanged);
            this.id2TextBox.Enter += new System.EventHandler(this.id1TextBox_Enter);
            // 
            // log2TextBox
            // 
            this.log2TextBox.Location = new System.Drawing.Point(12, 539);
            this.log2TextBox.MaxLength = 20;
            this.log2TextBox.Name = "log2TextBox";
            this.log2TextBox.Size = new System.Drawing.Size(223, 23);
            this.log2TextBox.TabIndex = 23;
            this.log2TextBox.Click += new System.EventHandler(this.id1TextBox_Click);
            this.log2TextBox.TextChanged += new System.EventHandler(this.log2TextBox_TextChanged);
            this.log2TextBox.Enter += new System.EventHandler(this.id1TextBox_Enter);
            // 
            // log3TextBox
            // 
            this.log3TextBox.Location = new System.Drawing.Point(12, 566);
            this.log3TextBox.MaxLength = 20;
            this.log3TextBox.Name = "log3TextBox";
            this.log3TextBox.Size = new System.Drawing.Size(223, 23);
            this.log3TextBox.TabIndex = 22;
            this.log3TextBox.Click += new System.EventHandler(this.id1TextBox_Click);
            this.log3TextBox.TextChanged += new System.EventHandler(this.log3TextBox_TextChanged);
            this.log3TextBox.Enter += new System.EventHandler(this.id1TextBox_Enter);
            // 
            // log1TextBox
            // 
            this.log1TextBox.Location = new System.Drawing.Point(12, 512);
            this.log1TextBox.MaxLength = 20;
            this.log1TextBox.Name = "log1TextBox";
            this.log1TextBox.Size = new System.Drawing.Size(223, 23);
            this.log1TextBox.TabIndex = 21;
            this.log1TextBox.Click += new System.EventHandler(this.id1TextBox_Click);
            this.log1TextBox.TextChanged += new System.EventHandler(this.log1TextBox_TextChanged);
            this.log1TextBox.Enter += new System.EventHandler(this.id1TextBox_Enter);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(12, 495);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(177, 15);
            this.label10.TabIndex = 20;
            this.label10.Text = "生産履歴確認番号（最大20桁）";
            // 
            // refreshButton
            // 
            this.refreshButton.Location = new System.Drawing.Point(12, 622);
            this.refreshButton.Name = "refreshButton";
            this.refreshButton.Size = new System.Drawing.Size(223, 23);
            this.refreshButton.TabIndex = 24;
            this.refreshButton.Text = "画面を更新";
            this.refreshButton.UseVisualStyleBackColor = true;
            this.refreshButton.Visible = false;
            this.refreshButton.Click += new System.EventHandler(this.refreshButton_Click);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(12, 12);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(43, 15);
            this.label11.TabIndex = 25;
            this.label11.Text = "种类：";
            // 
            // onlinePrintButton
            // 
            this.onlinePrintButton.Location = new System.Drawing.Point(12, 593);
            this.onlinePrintButton.Name = "onlinePrintButton";
            this.onlinePrintButton.Size = new System.Drawing.Size(223, 23);
            this.onlinePrintButton.TabIndex = 26;
            this.onlinePrintButton.Text = "確認発行";
            this.onlinePrintButton.UseVisualStyleBackColor = true;
            this.onlinePrintButton.Click += new System.EventHandler(this.onlinePrintButton_Click);
            // 
            // BeefInput
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.onlinePrintButton);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.refreshButton);
            this.Controls.Add(this.log2TextBox);
            this.Controls.Add(this.log3TextBox);
            this.Controls.Add(this.log1TextBox);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.id2TextBox);
            this.Controls.Add(this.id3TextBox);
            this.Controls.Add(this.id1TextBox);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.ai240TextBox);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.ai251TextBox);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.ai7002TextBox);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.ai10TextBox);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.ai21TextBox);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.ai11TextBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.ai3102TextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.ai01TextBox);
            this.Controls.Add(this.label1);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "BeefInput";
            this.Size = new System.Drawing.Size(307, 683);
            this.Load += new System.EventHandler(this.BeefInput_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox ai01TextBox;
        private System.Windows.Forms.TextBox ai3102TextBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox ai11TextBox;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox ai21TextBox;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox ai10TextBox;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox ai7002TextBox;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox ai251TextBox;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox ai240TextBox;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox id1TextBox;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox id3TextBox;
        private System.Windows.Forms.TextBox id2TextBox;
        private System.Windows.Forms.TextBox log2TextBox;
        private System.Windows.Forms.TextBox log3TextBox;
        private System.Windows.Forms.TextBox log1TextBox;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Button refreshButton;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Button onlinePrintButton;
    }
}
