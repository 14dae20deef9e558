  /*
   * Wraps a single itemLine child control and passes data checks, UI settings, property updates
   * and initialization straight to it. The owner and et setters store the value and also push it
   * to the child, so both can be assigned after construction. Editing is turned off unless the
   * current partner's password manager allows editing everything.
   */
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Drawing;
  using System.Data;
  using System.Windows.Forms;

  namespace neoXPartner {
    public class ItemLineEx : UserControl, ICheckPropertyData, IUIAppColorSet {
      private itemLine itemLine1;
	  private Control _owner = null;
	  private EncodeTransfer _et = null;
	  public Control owner { get { return _owner; } set { _owner = value; itemLine1.owner = value; } }
	  public EncodeTransfer et { get { return _et; } set { _et = value; itemLine1.et = value; } }
      private IContainer components = null;

	  public ItemLineEx() {
        InitializeComponent();

        // Repaints the whole control on resize, with double buffering to avoid flicker.
        this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);

        this.ResetUI(UIAPPSettingManager.Setting);

        // Both fields are still null here, so the child receives null until the owner and et
        // setters run.
        itemLine1.owner = this.owner;
        itemLine1.et = this.et;
      }

      public LayoutItemBase itemChange { get { return this.itemLine1.itemChange; } }

      public bool CheckData(bool isShowMsg = true) {
        return this.itemLine1.CheckData(isShowMsg);
      }

      public void ResetUI(UIAPPSettingManager.UIAPPSetting setting) {
        this.itemLine1.ResetUI(setting);
      }

	  public void SetProperty(Control sender, bool isCallOSet = true) {
        this.itemLine1.SetProperty(sender, isCallOSet);
      }

      public void Init(List<LineItem> lines) {
        this.itemLine1.Init(lines);
      }

      public void SetReadOnlyUI() {
        // When IsEnableEditAll returns false, disabling the child makes the whole line read-only.
        this.itemLine1.Enabled = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
      }

      protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
          components.Dispose();
        }
        base.Dispose(disposing);
      }

      private void InitializeComponent() {
        this.itemLine1 = new itemLine();
        this.SuspendLayout();
        // 
        // itemLine1
        // 
        this.itemLine1.BackColor = Color.White;
        this.itemLine1.Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
        this.itemLine1.ForeColor = Color.Black;
        this.itemLine1.Location = new Point(0, 0);
        this.itemLine1.Margin = new Padding(4);
        this.itemLine1.Name = "itemLine1";
        this.itemLine1.Size = new Size(400, 100);
        this.itemLine1.TabIndex = 0;
        // 
        // ItemLineEx
        // 
        this.AutoScaleDimensions = new SizeF(6F, 12F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.itemLine1);
        this.Name = "ItemLineEx";
        this.Size = new Size(406, 100);
        this.ResumeLayout(false);
      }
    }
  }
