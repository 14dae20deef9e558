using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner.UI.PartnerControl.Layout
{
    public partial class BarcodeProperty
    {
        private static Label NewLabel(string text, int x, int y)
        {
            return new Label { AutoSize = true, Location = new Point(x, y + 3), Text = text };
        }

        private static PartnerNumericUpDown NewNumeric(int x, int y, decimal min, decimal max)
        {
            return new PartnerNumericUpDown { Location = new Point(x, y), Size = new Size(90, 23), Minimum = min, Maximum = max, Value = min };
        }

        private static PartnerComboBox NewCombo(int x, int y, int w, params string[] items)
        {
            PartnerComboBox c = new PartnerComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(x, y), Size = new Size(w, 23) };
            c.Items.AddRange(items);
            return c;
        }

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.SuspendLayout();

            // 詳細タブ
            this.label31 = NewLabel("項目名", 12, 12);
            this.captionTextBox = new TextBox { Location = new Point(100, 12), Size = new Size(190, 23) };
            this.label1 = NewLabel("バーコード種類", 12, 42);
            this.barTypeComboBox = NewCombo(100, 42, 190,
                "JAN13(EAN13)", "JAN8(EAN8)", "ITF", "NW-7(CODABAR)", "CODE39", "CODE128", "UPC-A", "UPC-E", "GS1-128(EAN128)",
                "QRコード", "マイクロQRコード", "PDF417", "PDF417(トランケート)", "マイクロPDF417",
                "GS1 DataBar 標準型", "GS1 DataBar 標準型(トランケート)", "GS1 DataBar 二層型", "GS1 DataBar 二層型(全方向)",
                "GS1 DataBar 限定型", "GS1 DataBar 拡張型", "GS1 DataBar 拡張多層型");

            this.dataSetGroupBox = new GroupBox { Location = new Point(300, 4), Size = new Size(230, 66), Text = "文字種" };
            this.kanjiRadioButton = new RadioButton { AutoSize = true, Location = new Point(10, 20), Text = "全て" };
            this.asciiRadioButton = new RadioButton { AutoSize = true, Location = new Point(70, 20), Text = "英数記号" };
            this.numberRadioButton = new RadioButton { AutoSize = true, Location = new Point(160, 20), Text = "数字" };
            this.dataSetGroupBox.Controls.AddRange(new Control[] { this.kanjiRadioButton, this.asciiRadioButton, this.numberRadioButton });

            this.groupBox4 = new GroupBox { Location = new Point(540, 4), Size = new Size(260, 75), Text = "印字" };
            this.isPrintCheckBox = new CheckBox { AutoSize = true, Location = new Point(10, 20), Text = "印字する" };
            this.formulaButton = new PartnerFormulaButton { Location = new Point(120, 16), Size = new Size(120, 25), Text = "印字条件..." };
            this.label10 = NewLabel("回転", 10, 44);
            this.rotateComboBox = NewCombo(60, 44, 80, "0°", "90°", "180°", "270°");
            this.groupBox4.Controls.AddRange(new Control[] { this.isPrintCheckBox, this.formulaButton, this.label10, this.rotateComboBox });

            // 一次元バーコード
            this.barTabPage = new TabPage("バーコード");
            this.label2 = NewLabel("モジュール幅", 10, 10);
            this.barModuleWidthNumericUpDown = NewNumeric(120, 10, 1, 30);
            this.label3 = NewLabel("バーの高さ", 10, 40);
            this.barHeightNumericUpDown = NewNumeric(120, 40, 12, 9440);
            this.label4 = NewLabel("太細比", 10, 70);
            this.barRatioComboBox = NewCombo(120, 70, 90);
            this.label5 = NewLabel("チェックデジット", 10, 100);
            this.cdComboBox = NewCombo(120, 100, 160, PartnerRes.BarcodeCDAdd, PartnerRes.BarcodeCDNotAdd);
            this.advanceButton = new Button { Location = new Point(120, 130), Size = new Size(120, 25), Text = "拡張設定..." };
            this.groupBox3 = new GroupBox { Location = new Point(300, 6), Size = new Size(230, 110), Text = "HRI" };
            this.label6 = NewLabel("位置", 10, 20);
            this.barHriLocComboBox = NewCombo(80, 20, 140, "印字しない", "上に印字", "下に印字", "分割して印字");
            this.label7 = NewLabel("左右位置", 10, 50);
            this.barHriAlignComboBox = NewCombo(80, 50, 140, "左", "中央", "右", "均等");
            this.label29 = NewLabel("分割", 10, 80);
            this.barHirSplitTextBox = new TextBox { Location = new Point(80, 80), Size = new Size(140, 23) };
            this.groupBox3.Controls.AddRange(new Control[] { this.label6, this.barHriLocComboBox, this.label7, this.barHriAlignComboBox, this.label29, this.barHirSplitTextBox });
            this.nonpluCheckBox = new CheckBox { AutoSize = true, Location = new Point(10, 165), Text = "NONPLU（インストアコード）" };
            this.priceCheckCheckBox = new CheckBox { AutoSize = true, Location = new Point(250, 165), Text = "プライスチェック" };
            this.panel1 = new Panel { Location = new Point(10, 190), Size = new Size(760, 66) };
            this.barTabPage.Controls.AddRange(new Control[] { this.label2, this.barModuleWidthNumericUpDown, this.label3, this.barHeightNumericUpDown,
                this.label4, this.barRatioComboBox, this.label5, this.cdComboBox, this.advanceButton, this.groupBox3, this.nonpluCheckBox, this.priceCheckCheckBox, this.panel1 });

            // QRコード
            this.qrTabPage = new TabPage("QRコード");
            this.label11 = NewLabel("セルサイズ", 10, 10);
            this.qrCellSizeNumericUpDown = NewNumeric(120, 10, 3, 64);
            this.label12 = NewLabel("マスク", 10, 40);
            this.qrMaskNoComboBox = NewCombo(120, 40, 90, "自動", "0", "1", "2", "3", "4", "5", "6", "7");
            this.label13 = NewLabel("誤り訂正レベル", 10, 70);
            this.qrErrLvlComboBox = NewCombo(120, 70, 90, "L(7%)", "M(15%)", "Q(25%)", "H(30%)");
            this.label28 = NewLabel("バージョン", 10, 100);
            this.qrVersionPartnerNumericUpDown = NewNumeric(120, 100, 0, 40);
            this.gs1qrcheckBox = new CheckBox { AutoSize = true, Location = new Point(12, 132), Text = "GS1 QRコード" };
            this.qrTabPage.Controls.AddRange(new Control[] { this.label11, this.qrCellSizeNumericUpDown, this.label12, this.qrMaskNoComboBox,
                this.label13, this.qrErrLvlComboBox, this.label28, this.qrVersionPartnerNumericUpDown, this.gs1qrcheckBox });

            // PDF417
            this.pdfTabPage = new TabPage("PDF417");
            this.label15 = NewLabel("モジュール幅", 10, 10);
            this.pdfModuleWidthNumericUpDown = NewNumeric(120, 10, 2, 30);
            this.label16 = NewLabel("モジュール高さ", 10, 40);
            this.pdfModuleHeightNumericUpDown = NewNumeric(120, 40, 1, 255);
            this.label17 = NewLabel("列数", 10, 70);
            this.pdfColumnCountNumericUpDown = NewNumeric(120, 70, 0, 90);
            this.label18 = NewLabel("行数", 10, 100);
            this.pdfRowCountNumericUpDown = NewNumeric(120, 100, 0, 30);
            this.label19 = NewLabel("誤り訂正レベル", 250, 10);
            this.pdfErrorLvlComboBox = NewCombo(360, 10, 110, "0", "1", "2", "3", "4", "5", "6", "7", "8", "割合指定");
            this.label20 = NewLabel("訂正率(%)", 250, 40);
            this.pdfErrorLvaNumericUpDown = NewNumeric(360, 40, 0, 400);
            this.label21 = NewLabel("縦横比", 250, 70);
            this.pdfRatioPartnerNumericUpDown = NewNumeric(360, 70, 0, 100);
            this.pdfRatioPartnerNumericUpDown.DecimalPlaces = 1;
            this.pdfTabPage.Controls.AddRange(new Control[] { this.label15, this.pdfModuleWidthNumericUpDown, this.label16, this.pdfModuleHeightNumericUpDown,
                this.label17, this.pdfColumnCountNumericUpDown, this.label18, this.pdfRowCountNumericUpDown, this.label19, this.pdfErrorLvlComboBox,
                this.label20, this.pdfErrorLvaNumericUpDown, this.label21, this.pdfRatioPartnerNumericUpDown });

            // GS1 DataBar(RSS)
            this.rssTabPage = new TabPage("GS1 DataBar");
            this.label23 = NewLabel("モジュール幅", 10, 10);
            this.rssModuleWidthNumericUpDown = NewNumeric(120, 10, 2, 30);
            this.label24 = NewLabel("バーの高さ", 10, 40);
            this.rssBarHeightNumericUpDown = NewNumeric(120, 40, 12, 9440);
            this.label25 = NewLabel("1行の文字数", 10, 70);
            this.rssCharsInLineNumericUpDown = NewNumeric(120, 70, 2, 20);
            this.label26 = NewLabel("チェックデジット", 10, 100);
            this.cdMethodComboBox = NewCombo(120, 100, 160, PartnerRes.BarcodeCDAutoAdd, PartnerRes.BarcodeCDCheck);
            this.groupBox1 = new GroupBox { Location = new Point(300, 6), Size = new Size(230, 110), Text = "HRI" };
            this.label8 = NewLabel("位置", 10, 20);
            this.rssHriLocComboBox = NewCombo(80, 20, 140, "印字しない", "上に印字", "下に印字", "分割して印字");
            this.label9 = NewLabel("左右位置", 10, 50);
            this.rssHriAlignComboBox = NewCombo(80, 50, 140, "左", "中央", "右", "均等");
            this.label14 = NewLabel("分割", 10, 80);
            this.rssHriSplitTextBox = new TextBox { Location = new Point(80, 80), Size = new Size(140, 23) };
            this.groupBox1.Controls.AddRange(new Control[] { this.label8, this.rssHriLocComboBox, this.label9, this.rssHriAlignComboBox, this.label14, this.rssHriSplitTextBox });
            this.rssTabPage.Controls.AddRange(new Control[] { this.label23, this.rssModuleWidthNumericUpDown, this.label24, this.rssBarHeightNumericUpDown,
                this.label25, this.rssCharsInLineNumericUpDown, this.label26, this.cdMethodComboBox, this.groupBox1 });

            this.tabControl2 = new TabControl { Location = new Point(12, 82), Size = new Size(790, 290) };
            this.tabControl2.TabPages.AddRange(new TabPage[] { this.barTabPage, this.qrTabPage, this.pdfTabPage, this.rssTabPage });

            this.panel2 = new Panel { Location = new Point(12, 380), Size = new Size(790, 34) };
            this.label27 = NewLabel("項目特殊値", 0, 4);
            this.userDefineNumericUpDown = NewNumeric(90, 4, 0, uint.MaxValue);
            this.userDefineNumericUpDown.Size = new Size(110, 23);
            this.label22 = NewLabel("Tag値", 220, 4);
            this.tagNumericUpDown = NewNumeric(280, 4, 0, int.MaxValue);
            this.tagNumericUpDown.Size = new Size(110, 23);
            this.checkBeforePrintCheckBox = new CheckBox { AutoSize = true, Location = new Point(410, 6), Text = "印字前に確認する" };
            this.panel2.Controls.AddRange(new Control[] { this.label27, this.userDefineNumericUpDown, this.label22, this.tagNumericUpDown, this.checkBeforePrintCheckBox });

            this.panelSP1 = new Panel { AutoScroll = true, Dock = DockStyle.Fill };
            this.panelSP1.Controls.AddRange(new Control[] { this.label31, this.captionTextBox, this.label1, this.barTypeComboBox, this.dataSetGroupBox,
                this.groupBox4, this.tabControl2, this.panel2 });

            // データ・フォント・ナンバーリング・読み上げ
            this.itemInput1 = new ItemInput { Dock = DockStyle.Fill };
            this.itemFont1 = new ItemFont();
            this.itemNumberRing1 = new ItemNumberRing { Dock = DockStyle.Fill };
            this.itemVoice1 = new ItemVoice { Location = new Point(3, 3) };
            this.voicePanel = new Panel { Dock = DockStyle.Fill };
            this.voicePanel.Controls.Add(this.itemVoice1);

            this.tabPage1 = new TabPage("詳細");
            this.tabPage1.Controls.Add(this.panelSP1);
            this.tabPage2 = new TabPage("データ");
            this.tabPage2.Controls.Add(this.itemInput1);
            this.tabPage3 = new TabPage("フォント");
            this.tabPage3.Controls.Add(this.itemFont1);
            this.tabPage8 = new TabPage("ナンバーリング");
            this.tabPage8.Controls.Add(this.itemNumberRing1);
            this.tabPage4 = new TabPage("読み上げ");
            this.tabPage4.Controls.Add(this.voicePanel);
            this.tabControl1 = new TabControl { Dock = DockStyle.Fill };
            this.tabControl1.TabPages.AddRange(new TabPage[] { this.tabPage1, this.tabPage2, this.tabPage3, this.tabPage8, this.tabPage4 });

            this.partnerTabControl1 = new PartnerTabControl { Dock = DockStyle.Fill };

            // イベント
            this.captionTextBox.Validated += new System.EventHandler(this.captionTextBox_Validated);
            this.captionTextBox.KeyDown += new KeyEventHandler(this.captionTextBox_KeyDown);
            this.barTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.barTypeComboBox_SelectedIndexChanged);
            this.kanjiRadioButton.CheckedChanged += new System.EventHandler(this.dataSetRadioButton_CheckedChanged);
            this.asciiRadioButton.CheckedChanged += new System.EventHandler(this.dataSetRadioButton_CheckedChanged);
            this.numberRadioButton.CheckedChanged += new System.EventHandler(this.dataSetRadioButton_CheckedChanged);
            this.isPrintCheckBox.CheckedChanged += new System.EventHandler(this.isPrintCheckBox_CheckedChanged);
            this.formulaButton.Click += new System.EventHandler(this.formulaButton_Click);
            this.rotateComboBox.SelectedIndexChanged += new System.EventHandler(this.rotateComboBox_SelectedIndexChanged);
            this.barRatioComboBox.SelectedIndexChanged += new System.EventHandler(this.barRatioComboBox_SelectedIndexChanged);
            this.cdComboBox.SelectedIndexChanged += new System.EventHandler(this.cdComboBox_SelectedIndexChanged);
            this.advanceButton.Click += new System.EventHandler(this.advanceButton_Click);
            this.barHriLocComboBox.SelectedIndexChanged += new System.EventHandler(this.barHriLocComboBox_SelectedIndexChanged);
            this.barHriAlignComboBox.SelectedIndexChanged += new System.EventHandler(this.barHriAlignComboBox_SelectedIndexChanged);
            this.barHirSplitTextBox.TextChanged += new System.EventHandler(this.barHirSplitTextBox_TextChanged);
            this.nonpluCheckBox.CheckedChanged += new System.EventHandler(this.nonpluCheckBox_CheckedChanged);
            this.priceCheckCheckBox.CheckedChanged += new System.EventHandler(this.priceCheckCheckBox_CheckedChanged);
            this.qrMaskNoComboBox.SelectedIndexChanged += new System.EventHandler(this.qrMaskNoComboBox_SelectedIndexChanged);
            this.qrErrLvlComboBox.SelectedIndexChanged += new System.EventHandler(this.qrErrLvlComboBox_SelectedIndexChanged);
            this.gs1qrcheckBox.CheckedChanged += new System.EventHandler(this.gs1qrcheckBox_CheckedChanged);
            this.pdfErrorLvlComboBox.SelectedIndexChanged += new System.EventHandler(this.pdfErrorLvlComboBox_SelectedIndexChanged);
            this.pdfRatioPartnerNumericUpDown.TextChanged += new System.EventHandler(this.pdfRatiotextBox_TextChanged);
            this.cdMethodComboBox.SelectedIndexChanged += new System.EventHandler(this.cdMethodComboBox_SelectedIndexChanged);
            this.rssHriLocComboBox.SelectedIndexChanged += new System.EventHandler(this.rssHriLocComboBox_SelectedIndexChanged);
            this.rssHriAlignComboBox.SelectedIndexChanged += new System.EventHandler(this.rssHriAlignComboBox_SelectedIndexChanged);
            this.rssHriSplitTextBox.TextChanged += new System.EventHandler(this.rssHriSplitTextBox_TextChanged);

            // BarcodeProperty
            this.Controls.Add(this.partnerTabControl1);
            this.Controls.Add(this.tabControl1);
            this.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = "BarcodeProperty";
            this.Size = new Size(834, 500);
            this.ResumeLayout(false);
        }
    }
}
