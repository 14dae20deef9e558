/*
 * Builds one StatusStrip holding eight labels and registers the control with UIAPPSettingManager.
 * Every count method fetches the current PartnerData through Data() and returns without touching
 * any label when there is none, so the labels keep their previous text. The input-length label is
 * the last strip item and springs to fill the rest of the width. ResizeAll, run on every resize,
 * gives the other items a fixed width. ResetUI copies colours and font from a setting onto both
 * the control and the strip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner.UI.MainForm.Others
{
    /// <summary>
    /// Status bar of the main window: counts of layouts, items, tables, images and fonts of the
    /// open file, the preset record counts, and the remaining input length of the cell being
    /// edited. Each Set* method reads the current data again.
    /// </summary>
    public class mainStatusBar : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// Items are added in declaration order below; ResizeAll treats the last item,
        /// inputLengthLabel, as the one it leaves alone.
        /// </summary>
        private StatusStrip statusStrip1 = new StatusStrip();
        private ToolStripStatusLabel layoutsLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel itemsLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel tableLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel imageLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel fontLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel layoutPresetLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel allPresetLabel = new ToolStripStatusLabel();
        private ToolStripStatusLabel inputLengthLabel = new ToolStripStatusLabel();

        public mainStatusBar()
        {
            statusStrip1.Dock = DockStyle.Fill;
            statusStrip1.SizingGrip = false;
            statusStrip1.LayoutStyle = ToolStripLayoutStyle.HorizontalStackWithOverflow;
            // The array order is the display order; keep inputLengthLabel last or ResizeAll will
            // fix its width and skip a count label.
            foreach (ToolStripStatusLabel l in new[] { layoutsLabel, itemsLabel, tableLabel, imageLabel, fontLabel, layoutPresetLabel, allPresetLabel, inputLengthLabel })
            {
                l.TextAlign = ContentAlignment.MiddleLeft;
                l.BorderSides = ToolStripStatusLabelBorderSides.Right;
                statusStrip1.Items.Add(l);
            }
            // Spring makes this label take whatever width the fixed-width labels leave. It drops
            // the right border because it is the last item.
            inputLengthLabel.Spring = true;
            inputLengthLabel.BorderSides = ToolStripStatusLabelBorderSides.None;
            layoutPresetLabel.ToolTipText = PartnerRes.StatusPresetSize;
            allPresetLabel.ToolTipText = PartnerRes.StatusPresetSize;
            Controls.Add(statusStrip1);
            UIAPPSettingManager.AddControl(this);
        }

        private static PartnerData Data()
        {
            DataCenter dc = DataCenter.GetData();
            // Either step can yield null; every caller checks for it before reading any manager.
            return dc == null ? null : dc.GetCurrentPartnerData();
        }

        public void SetAllStatus()
        {
            PartnerData pdata = Data();
            if (pdata == null) return;
            layoutsLabel.Text = string.Format(PartnerRes.StatusLayoutsCount, pdata.layoutManager.layouts.Count);
            Layout lyt = pdata.layoutManager.GetCurrentLayout();
            // The item count comes from the current child layout of the current layout, and shows
            // 0 when either is missing.
            ChildLayout clyt = lyt == null ? null : lyt.GetCurrentChildLayout();
            itemsLabel.Text = string.Format(PartnerRes.StatusItemCount, clyt == null ? 0 : clyt.items.Count);
            fontLabel.Text = string.Format(PartnerRes.StatusFontSize, pdata.fontManager.fonts.Count);
            // Table, image and preset labels reuse their own setters, each of which fetches the
            // data again.
            SetTableStatusBarLabel();
            SetImageStatusBarLabel();
            SetPresetSizeStatusBarLabel();
        }

        public void SetTableStatusBarLabel()
        {
            PartnerData pdata = Data();
            if (pdata == null) return;
            tableLabel.Text = string.Format(PartnerRes.StatusTableCount, pdata.tableManager.tables.Count);
        }

        public void SetImageStatusBarLabel()
        {
            PartnerData pdata = Data();
            if (pdata == null) return;
            imageLabel.Text = string.Format(PartnerRes.StatusImageCount, pdata.imageManager.GetImageCount());
        }

        public void SetPresetSizeStatusBarLabel()
        {
            PartnerData pdata = Data();
            if (pdata == null) return;
            Layout lyt = pdata.layoutManager.GetCurrentLayout();
            // The preset is looked up by the current layout's header id; no layout or no preset
            // shows a count of 0.
            Preset pst = lyt == null ? null : pdata.GetPreset(lyt.header.id);
            layoutPresetLabel.Text = string.Format(PartnerRes.StatusLayoutPresetSize, pst == null ? 0 : pst.GetPresetCount());
            int all;
            // The total preset size comes back through the out parameter and is shown against
            // PresetConst.PresetUserMaxCount.
            pdata.presetManager.GetAllPresetSize(out all);
            allPresetLabel.Text = string.Format(PartnerRes.StatusAllPresetSize, all, PresetConst.PresetUserMaxCount);
            // Red only when the total is strictly above the limit; a total equal to the limit
            // keeps the normal colour.
            allPresetLabel.ForeColor = all > PresetConst.PresetUserMaxCount ? Color.Red : ForeColor;
        }

        /// <summary>
        /// Shows how many bytes are left for the cell being edited (for text items also the
        /// number of full-width characters), or an error text in red when the input is too long.
        /// </summary>
        public void SetInputLengthStatusBarLabel(int length, int maxLength, bool textItem)
        {
            if (length > maxLength)
            {
                inputLengthLabel.Text = PartnerRes.StatusInputLengthError;
                inputLengthLabel.ForeColor = Color.Red;
                return;
            }
            // Example: maxLength 20 and length 7 give rest 13; a text item shows 13 and 13 / 2 =
            // 6, because integer division drops the half.
            int rest = maxLength - length;
            inputLengthLabel.Text = textItem ? string.Format(PartnerRes.StatusInputTextLength, rest, rest / 2)
                : string.Format(PartnerRes.StatusInputLength, rest);
            // Restores the normal colour in case an earlier call left the label red.
            inputLengthLabel.ForeColor = ForeColor;
        }

        public void SetInputLengthStatusBarLabel(string text)
        {
            inputLengthLabel.Text = text;
            // Also resets the colour, so a red error text from the numeric overload does not carry
            // over.
            inputLengthLabel.ForeColor = ForeColor;
        }

        public void SetInputLengthToolStripStatusLabelVisible(bool visible)
        {
            inputLengthLabel.Visible = visible;
        }

        /// <summary>
        /// Gives the count labels equal shares of the width left beside the input length label.
        /// </summary>
        public void ResizeAll()
        {
            // Counts every item except the last (the springing input label). Each gets an equal
            // share of two thirds of the control width, with at least 60 pixels. Example: width
            // 900 over 7 labels gives 600 / 7 = 85; width 300 gives 28, raised to 60. Math.Max(1,
            // n) keeps the division valid when the strip has a single item.
            int n = statusStrip1.Items.Count - 1;
            int w = Math.Max(60, (Width * 2 / 3) / Math.Max(1, n));
            for (int i = 0; i < n; i++)
            {
                // AutoSize has to be off for the assigned Width to stick.
                statusStrip1.Items[i].AutoSize = false;
                statusStrip1.Items[i].Width = w;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            ResizeAll();
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            statusStrip1.BackColor = setting.backColor;
            statusStrip1.ForeColor = setting.foreColor;
            setting.SetFont(this);
            // The font is applied to the user control first and then copied to the strip, so both
            // use the same one.
            statusStrip1.Font = Font;
        }
    }
}
