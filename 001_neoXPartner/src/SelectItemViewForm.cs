/*
 * Edits a ChildLayoutItemViewOption in place for the ChildLayout in clyt. On Load the option's
 * flags, DataSource bit set, item id and use status are copied into the check boxes and combo
 * boxes. DoOk writes the control states back into the same option object and sets DialogResult.OK,
 * while Cancel only sets DialogResult.Cancel. Each master check box enables its group box through
 * a CheckedChanged handler, and allCheckBox disables all three sections while it is checked.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
	public class SelectItemViewForm : CommonDialog, IUIAppColorSet
	{
		/// <summary>
		/// Combo box entry pairing a layout item id with its caption; ToString returns text, so the
		/// combo box shows the caption.
		/// </summary>
		public class ItemText
		{
			public string id = "";

			public string text = "";

			public override string ToString()
			{
				return this.text;
			}
		}

		private CheckBox inputCheckBox;

		private CheckBox tableCheckBox;

		private CheckBox fixCheckBox;

		private CheckBox compositeCheckBox;

		private CheckBox linkCheckBox;

		private CheckBox mathCheckBox;

		private CheckBox formalaCheckBox;

		private CheckBox changeCallCheckBox;

		private CheckBox changeKeyCheckBox;

		private CheckBox changeFormulaCheckBox;

		private PartnerComboBox itemsComboBox;

		private Label label1;

		private PartnerComboBox methodComboBox;

		private CheckBox allCheckBox;

		private Button okButton;

		private Button cancelButton;

		private GroupBox inputgroupBox;

		private GroupBox useItemGroupBox;

		private GroupBox changeGroupBox;

		private CheckBox inputSourceCheckBox;

		private CheckBox changeCheckBox;

		private CheckBox useItemCheckBox;

		/// <summary>
		/// Must be assigned before the form loads, because SelectItemViewForm_Load reads clyt.items
		/// without a null check.
		/// </summary>
		public ChildLayout clyt = null;

		/// <summary>
		/// Read on Load and overwritten field by field in DoOk, so the caller sees the edits in
		/// this same instance.
		/// </summary>
		public ChildLayoutItemViewOption option = null;

		private System.ComponentModel.IContainer components = null;

		public SelectItemViewForm()
		{
			this.InitializeComponent();
			// Runs after InitializeComponent because it styles the buttons and controls that
			// method creates.
			this.ResetUI(UIAPPSettingManager.Setting);
		}

		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			base.BackColor = setting.backColor;
			base.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(this.okButton);
			setting.SetButtonAppearance(this.cancelButton);
			setting.SetControls(this);
			setting.SetFont(this);
		}

		private void SelectItemViewForm_Load(object sender, EventArgs e)
		{
			// Must run before the item selection below, which searches the entries it adds; index
			// 0 is always the placeholder entry with an empty id.
			this.InitUseItems();
			this.inputSourceCheckBox.Checked = this.option.isDataSource;
			this.inputgroupBox.Enabled = this.option.isDataSource;
			// Each DataSource flag is tested by masking, and boxes are only ever set to true, so
			// flags that are absent leave the designer's unchecked default.
			if ((this.option.source & DataSource.Input) != DataSource.None)
			{
				this.inputCheckBox.Checked = true;
			}
			if ((this.option.source & DataSource.Fix) != DataSource.None)
			{
				this.fixCheckBox.Checked = true;
			}
			if ((this.option.source & DataSource.Link) != DataSource.None)
			{
				this.linkCheckBox.Checked = true;
			}
			if ((this.option.source & DataSource.Composite) != DataSource.None)
			{
				this.compositeCheckBox.Checked = true;
			}
			if ((this.option.source & DataSource.Table) != DataSource.None)
			{
				this.tableCheckBox.Checked = true;
			}
			if ((this.option.source & DataSource.Math) != DataSource.None)
			{
				this.mathCheckBox.Checked = true;
			}
			if ((this.option.source & DataSource.Formula) != DataSource.None)
			{
				this.formalaCheckBox.Checked = true;
			}
			this.changeCheckBox.Checked = this.option.isChange;
			this.changeCallCheckBox.Checked = this.option.isChangeCall;
			this.changeKeyCheckBox.Checked = this.option.isChangeKey;
			this.changeFormulaCheckBox.Checked = this.option.isChangeFormula;
			this.changeGroupBox.Enabled = this.option.isChange;
			this.useItemGroupBox.Enabled = this.option.isUseItem;
			this.useItemCheckBox.Checked = this.option.isUseItem;
			// The loop starts at 1 to skip the placeholder, and useStatus is cast straight to a
			// methodComboBox index, so its values must match the three entries in order.
			if (this.clyt.items.Contains(this.option.itemId))
			{
				for (int i = 1; i < this.itemsComboBox.Items.Count; i++)
				{
					SelectItemViewForm.ItemText itemText = this.itemsComboBox.Items[i] as SelectItemViewForm.ItemText;
					if (itemText != null)
					{
						if (itemText.id == this.option.itemId)
						{
							this.itemsComboBox.SelectedIndex = i;
							this.methodComboBox.SelectedIndex = (int)this.option.useStatus;
							this.methodComboBox.Enabled = true;
							break;
						}
					}
				}
			}
			else
			{
				// An id the layout does not contain falls back to the placeholder, with the method
				// reset to index 0 and disabled.
				this.itemsComboBox.SelectedIndex = 0;
				this.methodComboBox.Enabled = false;
				this.methodComboBox.SelectedIndex = 0;
			}
			// Set last on purpose: CheckedChanged fires only when the value changes, so a true
			// value here disables the three sections and overrides the enabled states set above.
			this.allCheckBox.Checked = this.option.isAllItems;
		}

		private void InitUseItems()
		{
			// Removes the sample entries that InitializeComponent adds.
			this.itemsComboBox.Items.Clear();
			this.itemsComboBox.Items.Add(new SelectItemViewForm.ItemText
			{
				id = "",
				text = "无"
			});
			if (this.clyt != null)
			{
				this.clyt.items.ForEach(delegate(LayoutItemBase item)
				{
					this.itemsComboBox.Items.Add(new SelectItemViewForm.ItemText
					{
						id = item.itemBase.id,
						text = item.itemBase.caption
					});
				});
			}
		}

		private void cancelButton_Click(object sender, EventArgs e)
		{
			base.DialogResult = DialogResult.Cancel;
		}

		protected override void DoOk()
		{
			this.option.isDataSource = this.inputSourceCheckBox.Checked;
			// The bit set is rebuilt from None, so any source whose box is unchecked is cleared.
			this.option.source = DataSource.None;
			if (this.inputCheckBox.Checked)
			{
				this.option.source |= DataSource.Input;
			}
			if (this.compositeCheckBox.Checked)
			{
				this.option.source |= DataSource.Composite;
			}
			if (this.fixCheckBox.Checked)
			{
				this.option.source |= DataSource.Fix;
			}
			if (this.mathCheckBox.Checked)
			{
				this.option.source |= DataSource.Math;
			}
			if (this.tableCheckBox.Checked)
			{
				this.option.source |= DataSource.Table;
			}
			if (this.linkCheckBox.Checked)
			{
				this.option.source |= DataSource.Link;
			}
			if (this.formalaCheckBox.Checked)
			{
				this.option.source |= DataSource.Formula;
			}
			this.option.isChange = this.changeCheckBox.Checked;
			this.option.isChangeCall = this.changeCallCheckBox.Checked;
			this.option.isChangeKey = this.changeKeyCheckBox.Checked;
			this.option.isChangeFormula = this.changeFormulaCheckBox.Checked;
			this.option.isUseItem = this.useItemCheckBox.Checked;
			SelectItemViewForm.ItemText itemText = this.itemsComboBox.SelectedItem as SelectItemViewForm.ItemText;
			// The placeholder's empty id, or an id missing from the layout, is stored as "".
			if (itemText != null && this.clyt.items.Contains(itemText.id))
			{
				this.option.itemId = itemText.id;
			}
			else
			{
				this.option.itemId = "";
			}
			// When the method combo is disabled its index is 0, so useStatus becomes the value
			// cast from 0.
			this.option.useStatus = (ChildLayoutItemViewOption.UseItemType)this.methodComboBox.SelectedIndex;
			// If none of the three sections is checked, all-items is forced on, so the saved
			// option always selects something.
			if (!this.inputSourceCheckBox.Checked && !this.changeCheckBox.Checked && !this.useItemCheckBox.Checked)
			{
				this.allCheckBox.Checked = true;
			}
			this.option.isAllItems = this.allCheckBox.Checked;
			base.DialogResult = DialogResult.OK;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			this.DoOk();
		}

		/// <summary>
		/// Unchecking restores each group box from its own master check box instead of enabling all
		/// of them.
		/// </summary>
		private void allCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (this.allCheckBox.Checked)
			{
				this.inputSourceCheckBox.Enabled = false;
				this.inputgroupBox.Enabled = false;
				this.changeCheckBox.Enabled = false;
				this.changeGroupBox.Enabled = false;
				this.useItemCheckBox.Enabled = false;
				this.useItemGroupBox.Enabled = false;
				return;
			}
			this.inputSourceCheckBox.Enabled = true;
			this.inputgroupBox.Enabled = this.inputSourceCheckBox.Checked;
			this.changeCheckBox.Enabled = true;
			this.changeGroupBox.Enabled = this.changeCheckBox.Checked;
			this.useItemCheckBox.Enabled = true;
			this.useItemGroupBox.Enabled = this.useItemCheckBox.Checked;
		}

		private void inputSourceCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.inputgroupBox.Enabled = this.inputSourceCheckBox.Checked;
		}

		private void changeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.changeGroupBox.Enabled = this.changeCheckBox.Checked;
		}

		private void useItemCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			this.useItemGroupBox.Enabled = this.useItemCheckBox.Checked;
		}

		/// <summary>
		/// An index of 0 or less covers both the placeholder and no selection (-1); in either case
		/// the method is reset to the first entry.
		/// </summary>
		private void itemsComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (this.itemsComboBox.SelectedIndex <= 0)
			{
				this.methodComboBox.Enabled = false;
				this.methodComboBox.SelectedIndex = 0;
				return;
			}
			this.methodComboBox.Enabled = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout code. The two sample entries added to itemsComboBox here are replaced at
		/// Load by InitUseItems.
		/// </summary>
		private void InitializeComponent()
		{
			this.inputCheckBox = new System.Windows.Forms.CheckBox();
			this.tableCheckBox = new System.Windows.Forms.CheckBox();
			this.fixCheckBox = new System.Windows.Forms.CheckBox();
			this.compositeCheckBox = new System.Windows.Forms.CheckBox();
			this.linkCheckBox = new System.Windows.Forms.CheckBox();
			this.mathCheckBox = new System.Windows.Forms.CheckBox();
			this.formalaCheckBox = new System.Windows.Forms.CheckBox();
			this.changeCallCheckBox = new System.Windows.Forms.CheckBox();
			this.changeKeyCheckBox = new System.Windows.Forms.CheckBox();
			this.changeFormulaCheckBox = new System.Windows.Forms.CheckBox();
			this.itemsComboBox = new neoXPartner.PartnerComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.methodComboBox = new neoXPartner.PartnerComboBox();
			this.allCheckBox = new System.Windows.Forms.CheckBox();
			this.okButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.inputgroupBox = new System.Windows.Forms.GroupBox();
			this.useItemGroupBox = new System.Windows.Forms.GroupBox();
			this.changeGroupBox = new System.Windows.Forms.GroupBox();
			this.inputSourceCheckBox = new System.Windows.Forms.CheckBox();
			this.changeCheckBox = new System.Windows.Forms.CheckBox();
			this.useItemCheckBox = new System.Windows.Forms.CheckBox();
			this.inputgroupBox.SuspendLayout();
			this.useItemGroupBox.SuspendLayout();
			this.changeGroupBox.SuspendLayout();
			base.SuspendLayout();
			this.inputCheckBox.AutoSize = true;
			this.inputCheckBox.Location = new System.Drawing.Point(26, 23);
			this.inputCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.inputCheckBox.Name = "inputCheckBox";
			this.inputCheckBox.Size = new System.Drawing.Size(74, 19);
			this.inputCheckBox.TabIndex = 0;
			this.inputCheckBox.Text = "一般入力";
			this.inputCheckBox.UseVisualStyleBackColor = true;
			this.tableCheckBox.AutoSize = true;
			this.tableCheckBox.Location = new System.Drawing.Point(26, 46);
			this.tableCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.tableCheckBox.Name = "tableCheckBox";
			this.tableCheckBox.Size = new System.Drawing.Size(62, 19);
			this.tableCheckBox.TabIndex = 1;
			this.tableCheckBox.Text = "表入力";
			this.tableCheckBox.UseVisualStyleBackColor = true;
			this.fixCheckBox.AutoSize = true;
			this.fixCheckBox.Location = new System.Drawing.Point(26, 70);
			this.fixCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.fixCheckBox.Name = "fixCheckBox";
			this.fixCheckBox.Size = new System.Drawing.Size(74, 19);
			this.fixCheckBox.TabIndex = 2;
			this.fixCheckBox.Text = "固定数据";
			this.fixCheckBox.UseVisualStyleBackColor = true;
			this.compositeCheckBox.AutoSize = true;
			this.compositeCheckBox.Location = new System.Drawing.Point(214, 23);
			this.compositeCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.compositeCheckBox.Name = "compositeCheckBox";
			this.compositeCheckBox.Size = new System.Drawing.Size(74, 19);
			this.compositeCheckBox.TabIndex = 3;
			this.compositeCheckBox.Text = "合成入力";
			this.compositeCheckBox.UseVisualStyleBackColor = true;
			this.linkCheckBox.AutoSize = true;
			this.linkCheckBox.Location = new System.Drawing.Point(214, 46);
			this.linkCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.linkCheckBox.Name = "linkCheckBox";
			this.linkCheckBox.Size = new System.Drawing.Size(74, 19);
			this.linkCheckBox.TabIndex = 4;
			this.linkCheckBox.Text = "Link入力";
			this.linkCheckBox.UseVisualStyleBackColor = true;
			this.mathCheckBox.AutoSize = true;
			this.mathCheckBox.Location = new System.Drawing.Point(214, 70);
			this.mathCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.mathCheckBox.Name = "mathCheckBox";
			this.mathCheckBox.Size = new System.Drawing.Size(74, 19);
			this.mathCheckBox.TabIndex = 5;
			this.mathCheckBox.Text = "运算入力";
			this.mathCheckBox.UseVisualStyleBackColor = true;
			this.formalaCheckBox.AutoSize = true;
			this.formalaCheckBox.Location = new System.Drawing.Point(26, 93);
			this.formalaCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.formalaCheckBox.Name = "formalaCheckBox";
			this.formalaCheckBox.Size = new System.Drawing.Size(74, 19);
			this.formalaCheckBox.TabIndex = 6;
			this.formalaCheckBox.Text = "条件入力";
			this.formalaCheckBox.UseVisualStyleBackColor = true;
			this.changeCallCheckBox.AutoSize = true;
			this.changeCallCheckBox.Location = new System.Drawing.Point(26, 23);
			this.changeCallCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.changeCallCheckBox.Name = "changeCallCheckBox";
			this.changeCallCheckBox.Size = new System.Drawing.Size(100, 19);
			this.changeCallCheckBox.TabIndex = 8;
			this.changeCallCheckBox.Text = "强制一时变更";
			this.changeCallCheckBox.UseVisualStyleBackColor = true;
			this.changeKeyCheckBox.AutoSize = true;
			this.changeKeyCheckBox.Location = new System.Drawing.Point(214, 23);
			this.changeKeyCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.changeKeyCheckBox.Name = "changeKeyCheckBox";
			this.changeKeyCheckBox.Size = new System.Drawing.Size(101, 19);
			this.changeKeyCheckBox.TabIndex = 9;
			this.changeKeyCheckBox.Text = "手动一时变更";
			this.changeKeyCheckBox.UseVisualStyleBackColor = true;
			this.changeFormulaCheckBox.AutoSize = true;
			this.changeFormulaCheckBox.Location = new System.Drawing.Point(26, 47);
			this.changeFormulaCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.changeFormulaCheckBox.Name = "changeFormulaCheckBox";
			this.changeFormulaCheckBox.Size = new System.Drawing.Size(100, 19);
			this.changeFormulaCheckBox.TabIndex = 10;
			this.changeFormulaCheckBox.Text = "条件一时变更";
			this.changeFormulaCheckBox.UseVisualStyleBackColor = true;
			this.itemsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.itemsComboBox.FormattingEnabled = true;
			this.itemsComboBox.Items.AddRange(new object[]
			{
				"无",
				"文字1"
			});
			this.itemsComboBox.Location = new System.Drawing.Point(26, 31);
			this.itemsComboBox.Margin = new System.Windows.Forms.Padding(4);
			this.itemsComboBox.Name = "itemsComboBox";
			this.itemsComboBox.Size = new System.Drawing.Size(153, 23);
			this.itemsComboBox.TabIndex = 11;
			this.itemsComboBox.SelectedIndexChanged += new System.EventHandler(this.itemsComboBox_SelectedIndexChanged);
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(186, 35);
			this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(19, 15);
			this.label1.TabIndex = 12;
			this.label1.Text = "的";
			this.methodComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.methodComboBox.FormattingEnabled = true;
			this.methodComboBox.Items.AddRange(new object[]
			{
				"所有相关项目",
				"父项目",
				"子项目"
			});
			this.methodComboBox.Location = new System.Drawing.Point(214, 31);
			this.methodComboBox.Margin = new System.Windows.Forms.Padding(4);
			this.methodComboBox.Name = "methodComboBox";
			this.methodComboBox.Size = new System.Drawing.Size(111, 23);
			this.methodComboBox.TabIndex = 13;
			this.allCheckBox.AutoSize = true;
			this.allCheckBox.Location = new System.Drawing.Point(13, 316);
			this.allCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.allCheckBox.Name = "allCheckBox";
			this.allCheckBox.Size = new System.Drawing.Size(75, 19);
			this.allCheckBox.TabIndex = 14;
			this.allCheckBox.Text = "全部项目";
			this.allCheckBox.UseVisualStyleBackColor = true;
			this.allCheckBox.CheckedChanged += new System.EventHandler(this.allCheckBox_CheckedChanged);
			this.okButton.Location = new System.Drawing.Point(231, 341);
			this.okButton.Margin = new System.Windows.Forms.Padding(4);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(88, 29);
			this.okButton.TabIndex = 15;
			this.okButton.Text = "OK";
			this.okButton.UseVisualStyleBackColor = true;
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			this.cancelButton.Location = new System.Drawing.Point(326, 341);
			this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(88, 29);
			this.cancelButton.TabIndex = 16;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			this.inputgroupBox.Controls.Add(this.inputCheckBox);
			this.inputgroupBox.Controls.Add(this.tableCheckBox);
			this.inputgroupBox.Controls.Add(this.formalaCheckBox);
			this.inputgroupBox.Controls.Add(this.fixCheckBox);
			this.inputgroupBox.Controls.Add(this.mathCheckBox);
			this.inputgroupBox.Controls.Add(this.linkCheckBox);
			this.inputgroupBox.Controls.Add(this.compositeCheckBox);
			this.inputgroupBox.Location = new System.Drawing.Point(23, 12);
			this.inputgroupBox.Name = "inputgroupBox";
			this.inputgroupBox.Size = new System.Drawing.Size(391, 127);
			this.inputgroupBox.TabIndex = 18;
			this.inputgroupBox.TabStop = false;
			this.useItemGroupBox.Controls.Add(this.itemsComboBox);
			this.useItemGroupBox.Controls.Add(this.methodComboBox);
			this.useItemGroupBox.Controls.Add(this.label1);
			this.useItemGroupBox.Location = new System.Drawing.Point(23, 228);
			this.useItemGroupBox.Name = "useItemGroupBox";
			this.useItemGroupBox.Size = new System.Drawing.Size(391, 78);
			this.useItemGroupBox.TabIndex = 19;
			this.useItemGroupBox.TabStop = false;
			this.changeGroupBox.Controls.Add(this.changeCallCheckBox);
			this.changeGroupBox.Controls.Add(this.changeKeyCheckBox);
			this.changeGroupBox.Controls.Add(this.changeFormulaCheckBox);
			this.changeGroupBox.Location = new System.Drawing.Point(23, 145);
			this.changeGroupBox.Name = "changeGroupBox";
			this.changeGroupBox.Size = new System.Drawing.Size(391, 77);
			this.changeGroupBox.TabIndex = 19;
			this.changeGroupBox.TabStop = false;
			this.inputSourceCheckBox.AutoSize = true;
			this.inputSourceCheckBox.Location = new System.Drawing.Point(13, 13);
			this.inputSourceCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.inputSourceCheckBox.Name = "inputSourceCheckBox";
			this.inputSourceCheckBox.Size = new System.Drawing.Size(66, 19);
			this.inputSourceCheckBox.TabIndex = 7;
			this.inputSourceCheckBox.Text = "データ元";
			this.inputSourceCheckBox.UseVisualStyleBackColor = true;
			this.inputSourceCheckBox.CheckedChanged += new System.EventHandler(this.inputSourceCheckBox_CheckedChanged);
			this.changeCheckBox.AutoSize = true;
			this.changeCheckBox.Location = new System.Drawing.Point(13, 145);
			this.changeCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.changeCheckBox.Name = "changeCheckBox";
			this.changeCheckBox.Size = new System.Drawing.Size(76, 19);
			this.changeCheckBox.TabIndex = 20;
			this.changeCheckBox.Text = "一时变更";
			this.changeCheckBox.UseVisualStyleBackColor = true;
			this.changeCheckBox.CheckedChanged += new System.EventHandler(this.changeCheckBox_CheckedChanged);
			this.useItemCheckBox.AutoSize = true;
			this.useItemCheckBox.Location = new System.Drawing.Point(13, 229);
			this.useItemCheckBox.Margin = new System.Windows.Forms.Padding(4);
			this.useItemCheckBox.Name = "useItemCheckBox";
			this.useItemCheckBox.Size = new System.Drawing.Size(75, 19);
			this.useItemCheckBox.TabIndex = 21;
			this.useItemCheckBox.Text = "相关项目";
			this.useItemCheckBox.UseVisualStyleBackColor = true;
			this.useItemCheckBox.CheckedChanged += new System.EventHandler(this.useItemCheckBox_CheckedChanged);
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.ClientSize = new System.Drawing.Size(437, 389);
			base.Controls.Add(this.useItemCheckBox);
			base.Controls.Add(this.changeCheckBox);
			base.Controls.Add(this.inputSourceCheckBox);
			base.Controls.Add(this.inputgroupBox);
			base.Controls.Add(this.useItemGroupBox);
			base.Controls.Add(this.changeGroupBox);
			base.Controls.Add(this.cancelButton);
			base.Controls.Add(this.okButton);
			base.Controls.Add(this.allCheckBox);
			this.Font = new System.Drawing.Font("Meiryo UI", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.Margin = new System.Windows.Forms.Padding(4);
			base.Name = "SelectItemViewForm";
			this.Text = "项目选择一览";
			base.Load += new System.EventHandler(this.SelectItemViewForm_Load);
			this.inputgroupBox.ResumeLayout(false);
			this.inputgroupBox.PerformLayout();
			this.useItemGroupBox.ResumeLayout(false);
			this.useItemGroupBox.PerformLayout();
			this.changeGroupBox.ResumeLayout(false);
			this.changeGroupBox.PerformLayout();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
