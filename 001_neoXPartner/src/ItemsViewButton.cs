/*
 * A side-panel toggle control built around one TurnButton, which registers itself with
 * UIAPPSettingManager when constructed and takes the current setting's colours and fonts on Load.
 * Each accepted click flips isShow and raises StatusChanged so listeners can show or hide the
 * panel. ResetStyle switches the button between a tall vertical shape and a wide horizontal one.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
    public partial class ItemsViewButton : UserControl, IUIAppColorSet
    {
        public const int verStyle = 1;
        public const int horStyle = 0;

        public event EventHandler StatusChanged;
        /// <summary>
        /// Starts false and is flipped on every click that passes the main form's check.
        /// </summary>
        public bool isShow = false;
        public int style = ItemsViewButton.verStyle;

        public ItemsViewButton()
        {
            //スタイル設定
            SetStyle(
                ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw |
                ControlStyles.AllPaintingInWmPaint, true);

            InitializeComponent();

            UIAPPSettingManager.AddControl(this);
        }

        private void ItemsViewButton_Load(object sender, EventArgs e)
        {
            this.viewTurnButton.ButtonText = "プロパティ / 項目一覧";
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void ResetStyle(int style)
        {
            this.style = style;
            this.viewTurnButton.style = style;
            // Any value other than verStyle takes the horizontal layout. The vertical case sets
            // only the size, so the button keeps its current position, such as the designer's (3,
            // 3).
            switch (style)
            {
                case ItemsViewButton.verStyle:
                    this.viewTurnButton.Width = 26;
                    this.viewTurnButton.Height = 156;
                    break;
                case ItemsViewButton.horStyle:
                default:
                    this.viewTurnButton.Width = 156;
                    this.viewTurnButton.Height = 26;
                    this.viewTurnButton.Left = 6;
                    this.viewTurnButton.Top = 3;
                    break;
            }
        }
        private void propertyTurnButton_Click(object sender, EventArgs e)
        {
            // A false result cancels the click: isShow stays as it is and no event is raised.
            if (!MainFormNeoX.GetForm().CheckLayoutOrItemProperty(true)) return;
            isShow = !isShow;
            // isShow is flipped before the event fires, so handlers read the new state.
            if (StatusChanged != null)
            {
                StatusChanged(this, EventArgs.Empty);
            }
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            //ボタン
            setting.SetFont(this.viewTurnButton);
            this.viewTurnButton.FlatAppearance.BorderSize = 0;
            this.viewTurnButton.BackColor = setting.buttonBackColor;
            this.viewTurnButton.FlatAppearance.MouseOverBackColor = setting.buttonMouseOverColor;
            this.viewTurnButton.FlatAppearance.MouseDownBackColor = setting.buttonMouseDownColor;
            this.viewTurnButton.ForeColor = setting.buttonForeColor;

            //設定したフォントを全体に反映する
            setting.SetFont(this);
        }
    }
}
