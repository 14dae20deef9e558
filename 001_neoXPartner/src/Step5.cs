/*
 * The list box, the property grid and the preview all read the same option.Children. Every change
 * to that list goes through RefreshList, which rebuilds the list box and the preview from scratch
 * and then reselects an index. BarLen, PriceLen, Cd, UserNoLen and the Has* flags should be set
 * before Init, because the default children and the preview are built from them. DoOk checks the
 * children's lengths against BarLen and Cd.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// Wizard page that defines the children of the output (discount) barcode: a list of the
    /// children with add, remove and move buttons, the properties of the selected child, and a
    /// picture of the barcode. Init() builds the default children from the earlier pages,
    /// Init(false) only shows Option again.
    /// </summary>
    public class Step5 : UserControl, IUIAppColorSet
    {
        /// <summary>
        /// The Option setter replaces this object whole; the handlers read the field on each event,
        /// so they follow the new object.
        /// </summary>
        private Step5Option option = new Step5Option();
        /// <summary>
        /// Rebuilt by RefreshList; its ShowOutBarChild event asks this page for the text of the
        /// child at ActiveChild.
        /// </summary>
        private DiscOutBarcodeComponent preview = new DiscOutBarcodeComponent();
        private ListBox childListBox = new ListBox();
        private PropertyGrid childPropertyGrid = new PropertyGrid();
        private Button addButton = new Button();
        private Button removeButton = new Button();
        private Button upButton = new Button();
        private Button downButton = new Button();

        public int BarLen { get; set; } = 13;
        public int PriceLen { get; set; } = 0;
        public bool Cd { get; set; } = false;
        public int UserNoLen { get; set; } = 0;
        public bool HasUserNo { get; set; } = false;
        public bool HasOldPrice { get; set; } = false;
        public bool HasNewPrice { get; set; } = false;

        public Step5Option Option
        {
            get { return option; }
            set { option = value; }
        }

        /// <summary>All children are shown at once, so there is no earlier child view to go back to.</summary>
        public int CurChildIndex
        {
            get { return 0; }
        }

        public Step5()
        {
            preview.Dock = DockStyle.Top;
            preview.Height = 70;
            preview.EnableChangeCaption = false;
            preview.ShowOutBarChild += (s, e) =>
            {
                // An out-of-range index leaves Message as it was, empty by default.
                if (e.ActiveChild >= 0 && e.ActiveChild < option.Children.Count) e.Message = option.Children[e.ActiveChild].ToString();
            };
            Panel left = new Panel() { Dock = DockStyle.Left, Width = 230 };
            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, Height = 34 };
            foreach (var b in new[] { Tuple.Create(addButton, "追加"), Tuple.Create(removeButton, "削除"), Tuple.Create(upButton, "↑"), Tuple.Create(downButton, "↓") })
            {
                b.Item1.Text = b.Item2;
                b.Item1.Width = 52;
                buttons.Controls.Add(b.Item1);
            }
            addButton.Click += (s, e) =>
            {
                // A new child is a one-digit fixed text, appended at the end and then selected.
                option.Children.Add(new OutputBarcodeChild() { ChildType = OutputBarcodeChildType.FixText, DataLen = 1, Caption = option.GetFixTextCaption() });
                RefreshList(option.Children.Count - 1);
            };
            removeButton.Click += (s, e) =>
            {
                int i = childListBox.SelectedIndex;
                if (i < 0) return;
                option.Children.RemoveAt(i);
                // Selects the child that moved into the removed slot, or the new last one.
                // Example: removing index 2 of 3 gives min(2, 1) = 1, and removing the only child
                // gives -1, no selection.
                RefreshList(Math.Min(i, option.Children.Count - 1));
            };
            upButton.Click += (s, e) => Move(-1);
            downButton.Click += (s, e) => Move(1);
            childListBox.Dock = DockStyle.Fill;
            childListBox.SelectedIndexChanged += (s, e) =>
            {
                int i = childListBox.SelectedIndex;
                childPropertyGrid.SelectedObject = i >= 0 && i < option.Children.Count ? option.Children[i] : null;
                preview.ShowChildIndex = i;
            };
            left.Controls.Add(childListBox);
            left.Controls.Add(buttons);
            childPropertyGrid.Dock = DockStyle.Fill;
            childPropertyGrid.ToolbarVisible = false;
            // A grid edit can change type, length or caption, so the list text and the preview are
            // rebuilt and the same row is kept selected.
            childPropertyGrid.PropertyValueChanged += (s, e) => RefreshList(childListBox.SelectedIndex);
            Controls.Add(childPropertyGrid);
            Controls.Add(left);
            Controls.Add(preview);
        }

        /// <summary>
        /// Swaps the selected child with its neighbour d places away (-1 up, +1 down) and keeps it
        /// selected; nothing happens at either end or with no selection.
        /// </summary>
        private void Move(int d)
        {
            int i = childListBox.SelectedIndex, j = i + d;
            if (i < 0 || j < 0 || j >= option.Children.Count) return;
            OutputBarcodeChild c = option.Children[i];
            option.Children[i] = option.Children[j];
            option.Children[j] = c;
            RefreshList(j);
        }

        /// <summary>
        /// A default child whose caption is the display string of its type.
        /// </summary>
        private static OutputBarcodeChild Child(OutputBarcodeChildType t, int len)
        {
            return new OutputBarcodeChild() { ChildType = t, DataLen = len, Caption = OutputBarcodeChild.GetChildString(t) };
        }

        public void Init()
        {
            Init(true);
        }

        /// <summary>
        /// With reset, the children are rebuilt in a fixed order: discount method (1 digit),
        /// discount value (PriceLen), then old price, new price and user number, each only when its
        /// flag is set. Example: PriceLen 4 with HasOldPrice, and HasUserNo with UserNoLen 6, gives
        /// lengths 1, 4, 4, 6. Without reset, the existing children are kept and only redrawn.
        /// </summary>
        public void Init(bool reset)
        {
            if (reset)
            {
                option.Children.Clear();
                option.Children.Add(Child(OutputBarcodeChildType.DiscountMethod, 1));
                option.Children.Add(Child(OutputBarcodeChildType.DiscountValue, PriceLen));
                if (HasOldPrice) option.Children.Add(Child(OutputBarcodeChildType.OldPrice, PriceLen));
                if (HasNewPrice) option.Children.Add(Child(OutputBarcodeChildType.NewPrice, PriceLen));
                if (HasUserNo) option.Children.Add(Child(OutputBarcodeChildType.UserNo, UserNoLen));
            }
            option.CurIndex = option.Children.Count;
            RefreshList(option.Children.Count > 0 ? 0 : -1);
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void RefreshList(int select)
        {
            childListBox.Items.Clear();
            // The preview is reinitialised to BarLen each time, so children are added to an empty
            // barcode.
            preview.Init(BarLen, false);
            preview.Cd = Cd;
            foreach (OutputBarcodeChild c in option.Children)
            {
                childListBox.Items.Add(OutputBarcodeChild.GetChildString(c.ChildType) + " (" + c.DataLen + ") " + c.Caption);
                // A discount value with PriceCheck takes one extra digit in the barcode; DoOk uses
                // the same rule when it totals the lengths.
                preview.AddChild(c.ChildType == OutputBarcodeChildType.DiscountValue && c.PriceCheck ? c.DataLen + 1 : c.DataLen, c.Caption, false);
            }
            // A change of SelectedIndex raises SelectedIndexChanged, which updates the property
            // grid and the preview's shown child; an out-of-range select clears the selection.
            childListBox.SelectedIndex = select >= 0 && select < option.Children.Count ? select : -1;
            preview.Invalidate();
        }

        public void PrevChild()
        {
            // Moves the selection up one row; it does nothing at the first row or with no
            // selection.
            if (childListBox.SelectedIndex > 0) childListBox.SelectedIndex--;
        }

        /// <summary>
        /// True when any child carries a price: a discount value, an old price or a new price.
        /// </summary>
        public bool HasPriceChild()
        {
            foreach (OutputBarcodeChild c in option.Children)
            {
                if (c.ChildType == OutputBarcodeChildType.DiscountValue || c.ChildType == OutputBarcodeChildType.OldPrice || c.ChildType == OutputBarcodeChildType.NewPrice) return true;
            }
            return false;
        }

        /// <summary>
        /// The children must fit the barcode (the check digit excluded) and each must have a type
        /// and a length.
        /// </summary>
        public bool DoOk()
        {
            // Example: BarLen 13 with Cd leaves 12 digits. Children of 1, 4 with PriceCheck
            // (counting 5) and 6 total 12 and pass; one more digit fails.
            int total = 0;
            foreach (OutputBarcodeChild c in option.Children)
            {
                if (c.ChildType == OutputBarcodeChildType.None || c.DataLen <= 0)
                {
                    // The child's caption is the message text, which shows which child lacks a
                    // type or length; checking stops at the first such child.
                    MessageBox.Show(this, c.Caption, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                total += c.DataLen + (c.ChildType == OutputBarcodeChildType.DiscountValue && c.PriceCheck ? 1 : 0);
            }
            if (total > BarLen - (Cd ? 1 : 0))
            {
                MessageBox.Show(this, string.Format("桁数の合計({0})がバーコード桁数を超えています。", total), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            option.CurIndex = option.Children.Count;
            return true;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetListBox(childListBox);
            foreach (Button b in new[] { addButton, removeButton, upButton, downButton }) setting.SetButtonAppearance(b);
            preview.ResetUI(setting);
            setting.SetFont(this);
        }
    }
}
