/*
 * A settings dialog whose public fields are filled by the caller before showing it. Load copies
 * those fields into the controls and then applies the app colour scheme through ResetUI. OK copies
 * the controls back into the fields and sets DialogResult, while Cancel leaves the fields as they
 * were. CheckControl is a user control that creates a TransPanel, registers it in the shared
 * TransPanelList.panels list, and on Init docks that panel hidden over itself.
 */
using System;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace neoXPartner
{
    /// <summary>
    /// ビュー設定画面
    /// </summary>
    public partial class ViewSettingForm : Form, IUIAppColorSet
    {
        /// <summary>Designerに設定された表示スタイル</summary>
        public LayoutPresetStyle viewStyle = LayoutPresetStyle.None;

        /// <summary>項目をグリッド線に合わせる</summary>
        public bool isMoveItemInGrid=false;
        public bool isLinkLine = false;
        public bool isShowLabelRuler = true;
        public bool isShowPresetGroup = false;
        public bool isShowItemBorder = true;
        public bool isShowStatusBar = true;

        /// <summary>
        /// Neo7 selects proTypeComboBox index 0 and Neo10 selects index 1 in Load; any other value
        /// leaves the combo with no selection.
        /// </summary>
        public MainUISetting.ItemPropertyStyle itemPropertyStyle = MainUISetting.ItemPropertyStyle.Neo7;
        public UIAPPColorStyleEnum colorStyle = UIAPPColorStyleEnum.Default;

        /// <summary>
        /// Index of the last style item, the user-defined entry. With 5 designer items this is 4.
        /// If Load then removes that item, indices run 0..3, no selection can equal 4, and OK can
        /// no longer produce Custom.
        /// </summary>
        private int custStyle = 0;

        public ViewSettingForm()
        {
            InitializeComponent();
        }

        private void ViewSettingForm_Load(object sender, EventArgs e)
        {
            // This must run before the RemoveAt below so that it records the index of the
            // user-defined item.
            custStyle = styleComboBox.Items.Count-1;
            switch (viewStyle)
            {
                case LayoutPresetStyle.LayoutAndPresetHor:
                    horRadioButton.Checked = true;
                    break;
                case LayoutPresetStyle.LayoutAndPresetVer:
                    verRadioButton.Checked = true;
                    break;
            }
            moveItemInGridcheckBox.Checked = isMoveItemInGrid;
            linkLinecheckBox.Checked = isLinkLine;
            // Custom selects the last item. Any other style removes that item and uses the enum's
            // integer value as the index, falling back to Default when the value is outside
            // 0..Count-1. For example, with 4 items left, a value of -1 or 4 becomes Default.
            if (colorStyle == UIAPPColorStyleEnum.Custom)
            {
                styleComboBox.SelectedIndex = styleComboBox.Items.Count - 1;
            }
            else
            {
                styleComboBox.Items.RemoveAt(styleComboBox.Items.Count - 1);
                if ((int)colorStyle < 0)
                {
                    colorStyle = UIAPPColorStyleEnum.Default;
                }
                if ((int)colorStyle >= styleComboBox.Items.Count)
                {
                    colorStyle = UIAPPColorStyleEnum.Default;
                }
                styleComboBox.SelectedIndex = (int)colorStyle;

            }
            labelRulerCheckBox.Checked = isShowLabelRuler;
            presetGroupCheckBox.Checked = isShowPresetGroup;
            itemBorderCheckBox.Checked = isShowItemBorder;
            statusBarCheckBox.Checked = isShowStatusBar;

            if (itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo7)
            {
                proTypeComboBox.SelectedIndex = 0;
            }
            if (itemPropertyStyle == MainUISetting.ItemPropertyStyle.Neo10)
            {
                proTypeComboBox.SelectedIndex = 1;
            }

            // Colours and fonts are applied after the values are loaded, using the current global
            // setting.
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void okbutton_Click(object sender, EventArgs e)
        {
            if (horRadioButton.Checked)
            {
                viewStyle = LayoutPresetStyle.LayoutAndPresetHor;
            }
            if (verRadioButton.Checked)
            {
                viewStyle = LayoutPresetStyle.LayoutAndPresetVer;
            }
            isMoveItemInGrid = moveItemInGridcheckBox.Checked;
            isLinkLine = linkLinecheckBox.Checked;
            if (styleComboBox.SelectedIndex == custStyle)
            {
                colorStyle = UIAPPColorStyleEnum.Custom;
            }
            else
            {
                // This cast relies on the remaining items being in the same order as the enum's
                // integer values.
                colorStyle = (UIAPPColorStyleEnum)styleComboBox.SelectedIndex;
            }

            isShowStatusBar = statusBarCheckBox.Checked;
            isShowLabelRuler = labelRulerCheckBox.Checked;
            isShowPresetGroup = presetGroupCheckBox.Checked;
            isShowItemBorder = itemBorderCheckBox.Checked;

            // The cast depends on the enum's integer values: index 0 yields value 1, and any other
            // index yields value 0.
            itemPropertyStyle = (MainUISetting.ItemPropertyStyle)
                (proTypeComboBox.SelectedIndex == 0 ? 1 : 0);

            // Setting DialogResult on a form shown with ShowDialog closes it and returns this
            // result to the caller.
            this.DialogResult = DialogResult.OK;
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }
        /// <summary>
        /// ユーザーUI設定
        /// </summary>
        /// <param name="setting"></param>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            // Sets the form colours first, then styles each control through the setting object,
            // and applies the font to the form last.
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetButtonAppearance(okbutton);
            setting.SetButtonAppearance(cancelButton);

            setting.SetCheckBox(statusBarCheckBox);
            setting.SetCheckBox(labelRulerCheckBox);
            setting.SetCheckBox(itemBorderCheckBox);
            setting.SetCheckBox(presetGroupCheckBox);
            setting.SetCheckBox(moveItemInGridcheckBox);
            setting.SetCheckBox(linkLinecheckBox);

            setting.SetRadio(verRadioButton);
            setting.SetRadio(horRadioButton);
            setting.SetComboBox(styleComboBox);
            setting.SetComboBox(proTypeComboBox);
            setting.SetFont(this);
        }
    }

    /// <summary>
    /// 透明制御
    /// </summary>
    public class CheckControl : UserControl
    {
        TransPanel pt = null;
        bool isCover = false;
        bool isAuto = false;
        public CheckControl()
        {
            // The panel keeps a back reference to this control and joins the shared list at
            // construction, but it is only added to Controls when Init runs.
            pt = new TransPanel();
            pt.owner = this;
            TransPanelList.panels.Add(pt);
            this.Enter += new EventHandler(CheckControl_Enter);
        }

        private void CheckControl_Enter(object sender, EventArgs e)
        {
            // Entering this control clears the extended item properties on the main form's layout
            // control.
            LayoutControl ctl = MainFormNeoX.GetForm().GetLayoutControl();

            ctl.ClearExtItemsProperty();
        }

        public void Init()
        {
            // The panel is transparent, fills the control and starts hidden, so it only catches
            // mouse presses once something makes it visible.
            pt.isTrans = true;
            this.Controls.Add(pt);
            pt.Dock = DockStyle.Fill;
            pt.BorderStyle = BorderStyle.None;
            pt.MouseDown += Pt_MouseDown;
            pt.Visible = false;
        }

        private void Pt_MouseDown(object sender, MouseEventArgs e)
        {
            // The check's result only decides whether to return early. Any exception it throws is
            // caught here and goes no further.
            try
            {
                if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true))
                {
                    return;
                }
            }
            catch
            {
            }
        }
    }
}
