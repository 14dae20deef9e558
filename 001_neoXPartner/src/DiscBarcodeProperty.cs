/*
 * Property panel for the barcode settings of a discount item, mapping module width, bar height,
 * check digit flags and HRI position and alignment between the controls and disc.item.barcode.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 割引項目（出力バーコード）のプロパティパネル
    /// </summary>
    public class DiscBarcodeProperty : ItemPropertyBase
    {
        /// <summary>
        /// Lookup tables that turn a list index into an enum value and back, so the list order need
        /// not follow the enum numbering.
        /// </summary>
        private static readonly HriLocation[] hriLocs = { HriLocation.None, HriLocation.Top, HriLocation.Bottom };
        private static readonly HorAlign[] hriAligns = { HorAlign.Left, HorAlign.Center, HorAlign.Right, HorAlign.Equal };
        private DiscountItem disc = null;
        private NumericUpDown moduleWidthNumericUpDown;
        private NumericUpDown barHeightNumericUpDown;
        private CheckBox addCdCheckBox;
        private CheckBox priceCheckCheckBox;
        private ComboBox hriLocComboBox;
        private ComboBox hriAlignComboBox;

        public DiscBarcodeProperty() : base(false, true, true)
        {
            moduleWidthNumericUpDown = AddNumeric("モジュール幅", 1, 30);
            barHeightNumericUpDown = AddNumeric("バーの高さ", 12, 9440);
            addCdCheckBox = AddCheckBox("チェックデジットを付ける");
            priceCheckCheckBox = AddCheckBox("価格チェックデジットを付ける");
            hriLocComboBox = AddComboBox("HRI位置", "印字しない", "上に印字", "下に印字");
            hriAlignComboBox = AddComboBox("HRI左右位置", "左", "中央", "右", "均等");
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// Init must run before the panel loads, as both detail methods read disc.
        /// </summary>
        public void Init(DiscountItem d)
        {
            disc = d;
            InitItem(d);
        }

        protected override void LoadDetail()
        {
            neoXDiscountItem.DiscBarcode b = disc.item.barcode;
            SetValue(moduleWidthNumericUpDown, b.moduleWidth);
            SetValue(barHeightNumericUpDown, b.barHeight);
            addCdCheckBox.Checked = b.isAddCd;
            priceCheckCheckBox.Checked = b.isPriceCheck;
            // A value missing from the table gives index -1, which leaves the list with no
            // selection.
            hriLocComboBox.SelectedIndex = Array.IndexOf(hriLocs, b.hriLoc);
            hriAlignComboBox.SelectedIndex = Array.IndexOf(hriAligns, b.hriAlign);
        }

        protected override void SaveDetail()
        {
            neoXDiscountItem.DiscBarcode b = disc.item.barcode;
            // The numeric ranges keep the casts lossless: 1 to 30 fits a byte and 12 to 9440 fits
            // a short.
            b.moduleWidth = (byte)moduleWidthNumericUpDown.Value;
            b.barHeight = (short)barHeightNumericUpDown.Value;
            b.isAddCd = addCdCheckBox.Checked;
            b.isPriceCheck = priceCheckCheckBox.Checked;
            // With no selection the stored value is kept instead of indexing the table with -1.
            if (hriLocComboBox.SelectedIndex >= 0) b.hriLoc = hriLocs[hriLocComboBox.SelectedIndex];
            if (hriAlignComboBox.SelectedIndex >= 0) b.hriAlign = hriAligns[hriAlignComboBox.SelectedIndex];
        }
    }
}
