/*
 * Event handlers for the ItemInput control's input pages: default-source radio buttons, composite,
 * link, math and extend-table settings. They share the isAutoSet flag. Each handler returns at
 * once while it is set, and sets it while it changes other controls so the events those changes
 * raise are ignored. It then clears the flag and calls SetProperty to write the new state back.
 * isAutoDefault and isAutoExtend block handlers the same way during bulk setup, and the radio
 * handlers add or remove tab pages through AppendTabPage and the Init*Page methods.
 */
using System;
using System.Windows.Forms;

namespace neoXPartner
{
	public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
	{
		/// <summary>
		/// Sums the print lengths of the composite entries in toList, clamps the total to the data
		/// length control's range and shows it there. It then raises ComDataLenSet and returns
		/// false if a subscriber cancels. Example: other entries of 3 and 5 plus len2 = 2 give 10.
		/// </summary>
		private bool ResetItemComDataLen(LayoutItemBase item, int len2)
		{
			// In default or extend-table mode there is no composite length to recompute, so the
			// length is accepted as it is.
			if(IsDefault() || IsExtendTable()) return true;
			int len = 0;
			foreach(ItemKeyProperty key in toList) {
				// Entries whose key no longer resolves to an item add nothing to the total.
				if(item.owner.items[key.Key] == null) continue;
				if(key.Key != item.itemBase.id) {
					if(item.owner.items[key.Key] is DateTimeItem) {
						len += SetDateTimePrintLen((DateTimeItem)item.owner.items[key.Key]);
					}
					else {
						len += item.owner.items[key.Key].itemBase.printLen;
					}
				}
				else {
					// The edited item counts with the caller's len2 instead of its stored
					// printLen, so a proposed length can be checked before it is kept.
					len += len2;
				}
			}

			if(len < dataLengthNumericUpDown.Minimum) len = (int)dataLengthNumericUpDown.Minimum;
			if(len > dataLengthNumericUpDown.Maximum) len = (int)dataLengthNumericUpDown.Maximum;
			// The previous flag value is restored rather than cleared, because callers may already
			// be inside a guarded section; the Value change then triggers no handler logic.
			bool autoset = isAutoSet;
			isAutoSet = true;
			dataLengthNumericUpDown.Value = len;
			isAutoSet = autoset;

			if(ComDataLenSet != null) {
				SetComDataLenEventArgs e = new SetComDataLenEventArgs();
				e.Len = len;
				ComDataLenSet(this, e);

				// A subscriber can veto the length; the caller sees false.
				if(e.Cancel) return false;
			}
			return true;
		}

		/// <summary>
		/// Moves the selected composite entry up one place in both toList and the grid, keeping row
		/// indexes equal to list indexes.
		/// </summary>
		private void upButton_Click(object sender, EventArgs e)
		{
			if(toDataGridView.SelectedRows.Count <= 0) return;
			int index = toDataGridView.SelectedRows[0].Index;

			// The first row cannot move up, and a row beyond the list is ignored.
			if(index <= 0 || index > toList.Count - 1) return;
			isAutoSet = true;
			ItemKeyProperty key;
			key = toList[index];
			toList.Remove(key);
			toList.Insert(index - 1, key);

			// The same row object is moved rather than rebuilt, so its cell values stay and it can
			// be reselected.
			DataGridViewRow row = toDataGridView.Rows[index];
			toDataGridView.Rows.Remove(row);
			toDataGridView.Rows.Insert(index - 1, row);
			row.Selected = true;

			isAutoSet = false;
			SetProperty();
		}

		private void downButton_Click(object sender, EventArgs e)
		{
			if(toDataGridView.SelectedRows.Count <= 0) return;
			int index = toDataGridView.SelectedRows[0].Index;

			// The last row cannot move down.
			if(index < 0 || !(index < toList.Count - 1)) return;
			isAutoSet = true;
			ItemKeyProperty key;
			key = toList[index];
			toList.Remove(key);
			toList.Insert(index + 1, key);

			DataGridViewRow row = toDataGridView.Rows[index];
			toDataGridView.Rows.Remove(row);
			toDataGridView.Rows.Insert(index + 1, row);
			row.Selected = true;

			isAutoSet = false;
			SetProperty();
		}

		private void fullComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;

			if(toDataGridView.SelectedRows.Count <= 0) return;

			isAutoSet = true;
			int index = toDataGridView.SelectedRows[0].Index;
			ItemKeyProperty key;
			key = toList[index];
			// Indexes 0 to 2 map to the three fill modes; any other index leaves the mode
			// unchanged.
			switch(fullComboBox.SelectedIndex) {
				case 0:
					key.FillMode = CompositeFillMode.FillNone;
					break;
				case 1:
					key.FillMode = CompositeFillMode.FillLeft;
					break;
				case 2:
					key.FillMode = CompositeFillMode.FillRight;
					break;
			}

			isAutoSet = false;
			SetProperty();
		}

		private void fullCharComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(fullCharComboBox.SelectedIndex < 0) return;
			if(toDataGridView.SelectedRows.Count <= 0) return;

			isAutoSet = true;
			int index = toDataGridView.SelectedRows[0].Index;
			ItemKeyProperty key;
			key = toList[index];
			index = fullCharComboBox.SelectedIndex;
			// The combo index is offset by 32 to form a character code: index 0 gives 32 (space),
			// index 1 gives 33.
			key.FillChar = (sbyte)(index + 32);

			isAutoSet = false;
			SetProperty();
		}

		/// <summary>
		/// Sets the time composite mode on the entry. For a DateTimeItem it also copies the mode
		/// into the item's compositeMode and writes the recomputed print length into grid column 1.
		/// It then notifies FixORTableORComDataChanged before ReSetComDataLen recomputes the total.
		/// </summary>
		private void timeCompositeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(timeCompositeComboBox.SelectedIndex < 0) return;

			if(toDataGridView.SelectedRows.Count <= 0) return;

			isAutoSet = true;
			int index = toDataGridView.SelectedRows[0].Index;
			ItemKeyProperty key;
			key = toList[index];
			switch(timeCompositeComboBox.SelectedIndex) {
				case 0:
					key.timeComMode = TimeCompositeMode.FixLength;
					break;
				case 1:
					key.timeComMode = TimeCompositeMode.PrintData;
					break;
				case 2:
					key.timeComMode = TimeCompositeMode.SourceData;
					break;
			}
			LayoutItemBase comItem = item.owner.items[key.Key];
			// For non-date entries only the key's mode changes; the grid and the event are
			// skipped.
			DateTimeItem dateItem = comItem as DateTimeItem;
			if(dateItem != null) {
				dateItem.item.compositeMode = key.timeComMode;
				int len = SetDateTimePrintLen(dateItem);
				toDataGridView.Rows[index].Cells[1].Value = len;
				if(FixORTableORComDataChanged != null) {
					FixORTableORComDataChanged(this, new EventArgs());
				}
			}
			ReSetComDataLen();
			isAutoSet = false;
            SetProperty();
		}

		/// <summary>
		/// Only forwards a user edit to SetProperty; the control's value is read there.
		/// </summary>
		private void comIntervalTextBox_TextChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			isAutoSet = false;
			SetProperty();
		}

		/// <summary>
		/// On choosing a link parent, derives the parent's source length, shows it as the start
		/// range "(1-n)", resets the start to 1 and sets the link length from it.
		/// </summary>
		private void linkParentComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(linkParentComboBox.SelectedIndex < 0) return;
			isAutoSet = true;
			ItemKeyProperty key = (ItemKeyProperty)linkParentComboBox.Items[linkParentComboBox.SelectedIndex];
			LayoutItemBase parent = item.owner.items[key.Key];
			if(parent != null) {
				// printLen stands in when dataLen is 0; example: dataLen 0 and printLen 8 give 8.
				int dataLen = parent.itemBase.dataLen == 0 ? parent.itemBase.printLen : parent.itemBase.dataLen;
				if(parent is DateTimeItem) {
					DateTimeItem dateItem = parent as DateTimeItem;
					// An adjusted date parent counts as 4 characters; input date/time data uses
					// its input format length, which wins when both apply.
					if(dateItem.item.isAdjust) {
						dataLen = 4;
					}
					if(dateItem.item.isInputDateTimeData) {
						if(dateItem.item.timeType == TimeType.Date) dataLen = dateItem.item.date.inputFormat.Length;
						else dataLen = dateItem.item.hour.inputFormat.Length;
					}
				}
				int parentStart = (int)linkStartNumericUpDown.Value;
				linkStartRangeLabel.Text = string.Format("(1-{0})", dataLen);
				linkStartNumericUpDown.Value = 1;

				if(linkDataLenNumericUpDown.Enabled) {
					// A text item takes the full source length, clamped to the control's range.
					if(item is TextItem) {
						// The Max/Min pair keeps the value inside the control's range, whichever
						// side it falls off.
						linkDataLenNumericUpDown.Value = Math.Max(linkDataLenNumericUpDown.Minimum, Math.Min(linkDataLenNumericUpDown.Maximum, dataLen));
					}
					else {
						// Other items are only capped at the maximum; a DateTimeItem always takes
						// dateTimeLinkLen, fixed when the link page was set up, not the parent
						// length.
						if(dataLen > linkDataLenNumericUpDown.Maximum) dataLen = (int)linkDataLenNumericUpDown.Maximum;
						if(item is DateTimeItem) dataLen = dateTimeLinkLen;
						linkDataLenNumericUpDown.Value = dataLen;
					}
				}
				else {
					// With the length control disabled, the length follows the parent only in ext
					// modes above 1 and only for a non-date parent.
					if(linkExtComboBox.SelectedIndex > 1) {
						if(parent.GetType() != typeof(DateTimeItem)) {
							if(dataLen > linkDataLenNumericUpDown.Maximum) dataLen = (int)linkDataLenNumericUpDown.Maximum;
							if(item is DateTimeItem) dataLen = dateTimeLinkLen;
							linkDataLenNumericUpDown.Value = dataLen;
						}
					}
				}
			}
			isAutoSet = false;
			SetProperty();
		}

		private void linkExtComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;

			// Mode 2 enables the extra numeric control, fixes the start at 1, takes the parent's
			// printLen (clamped) as the link length unless the item is a DateTimeItem, and
			// disables the length control.
			if(linkExtComboBox.SelectedIndex == 2) {
				// Controls are enabled only when not read-only.
				aiNumericUpDown.Enabled = !readOnly;
				linkStartNumericUpDown.Enabled = false;

				if(!(linkParentComboBox.SelectedIndex < 0)) {
					ItemKeyProperty key;
					key = (ItemKeyProperty)linkParentComboBox.Items[linkParentComboBox.SelectedIndex];
					string parentId = key.Key;
					if(item.owner.items[parentId] != null) {
						if(item.GetType() != typeof(DateTimeItem)) {
							linkDataLenNumericUpDown.Value = Math.Max(linkDataLenNumericUpDown.Minimum, Math.Min(linkDataLenNumericUpDown.Maximum, item.owner.items[parentId].itemBase.printLen));
						}
					}
				}
				SetLinkDatalenNumericUpDownEnable(false);
				// The start is reset after being disabled; isAutoSet keeps its TextChanged handler
				// from running.
				linkStartNumericUpDown.Value = 1;
			}
			else {
				aiNumericUpDown.Enabled = false;
				linkStartNumericUpDown.Enabled = !readOnly;

				// Other modes restore the length control's enabled state from the value saved for
				// date items or from isEnableDatalength.
				if(item is DateTimeItem) {
					SetLinkDatalenNumericUpDownEnable(dateTimeLinkLenEnable);
				}
				else {
					SetLinkDatalenNumericUpDownEnable(isEnableDatalength);
				}
			}
			SetParentLenLabel();

			isAutoSet = false;
			SetProperty();
		}

		private void AiNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			isAutoSet = false;
			SetProperty();
		}

		private void LinkDataLenNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			// The link length is mirrored into the main data length except in default or
			// extend-table mode.
			if(!IsDefault() && !IsExtendTable()) dataLengthNumericUpDown.Value = linkDataLenNumericUpDown.Value;
			SetParentLenLabel();
			isAutoSet = false;
			SetProperty();
		}

		private void LinkStartNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			SetParentLenLabel();
			isAutoSet = false;
			SetProperty();
		}

		/// <summary>
		/// For date or text items, enables digit count and decimal treatment when the first operand
		/// is a TextItem and disables them for a DateTimeItem. Each early return clears isAutoSet
		/// so later events are not blocked, but skips SetProperty and ResetAdjust.
		/// </summary>
		private void opItem1ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;

			if(item is DateTimeItem || item is TextItem) {
				if(opItem1ComboBox.SelectedIndex < 0) {
					isAutoSet = false;
					return;
				}
				ItemKeyProperty key = opItem1ComboBox.Items[opItem1ComboBox.SelectedIndex] as ItemKeyProperty;
				if(key == null) {
					isAutoSet = false;
					return;
				}
				LayoutItemBase src = item.owner.items[key.Key];
				if(src == null) {
					isAutoSet = false;
					return;
				}
				if(src is TextItem) {
					digitCountNumericUpDown.Enabled = !readOnly;
					decimalTreamentComboBox.Enabled = !readOnly;
				}
				if(src is DateTimeItem) {
					digitCountNumericUpDown.Enabled = false;
					decimalTreamentComboBox.Enabled = false;
				}
			}

			isAutoSet = false;
			SetProperty();

			// After the property is written, a DateProperty owner recalculates its adjust
			// settings.
			DateProperty prop = ownerCheck as DateProperty;
			if(prop != null) {
				prop.ResetAdjust();
			}
		}

		private void opMethodComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			if(item is DateTimeItem) {
				;
			}
			else {
				// For non-date items, method index 4 shows a fixed note label; other indexes hide
				// it.
				modlabel.Visible = opMethodComboBox.SelectedIndex == 4;
				modlabel.Text = "※注：あまり計算は正数のみ対応しています。";
			}

			isAutoSet = false;
			SetProperty();
			DateProperty prop = ownerCheck as DateProperty;
			if(prop != null) {
				prop.ResetAdjust();
			}
		}

		/// <summary>
		/// Only text items react: any operand that is not a DateTimeItem enables digit count and
		/// decimal treatment, unlike opItem1 which reacts only to text and date sources.
		/// </summary>
		private void opItem2ComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;

			if(item is TextItem) {
				if(opItem2ComboBox.SelectedIndex < 0) {
					isAutoSet = false;
					return;
				}
				ItemKeyProperty key;
				key = opItem2ComboBox.Items[opItem2ComboBox.SelectedIndex] as ItemKeyProperty;
				if(key == null) {
					isAutoSet = false;
					return;
				}
				LayoutItemBase src = item.owner.items[key.Key];
				if(src == null) {
					isAutoSet = false;
					return;
				}
				if(src is DateTimeItem) {
					digitCountNumericUpDown.Enabled = false;
					decimalTreamentComboBox.Enabled = false;
				}
				else {
					digitCountNumericUpDown.Enabled = !readOnly;
					decimalTreamentComboBox.Enabled = !readOnly;
				}
			}
			isAutoSet = false;
			SetProperty();

			DateProperty prop = ownerCheck as DateProperty;
			if(prop != null) {
				prop.ResetAdjust();
			}
		}
		private void decimalTreamentComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			// Indexes 0 to 2 map to Strip, Carry and Round, written straight into the item's
			// mathPro; other indexes leave it unchanged.
			switch(decimalTreamentComboBox.SelectedIndex) {
				case 0:
					item.itemBase.mathPro.decimalTreament = DecimalTreament.Strip;
					break;

				case 1:
					item.itemBase.mathPro.decimalTreament = DecimalTreament.Carry;
					break;

				case 2:
					item.itemBase.mathPro.decimalTreament = DecimalTreament.Round;
					break;
			}
			isAutoSet = false;
			SetProperty();
		}

		private void DigitCountNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;
			// Written straight into mathPro before SetProperty; the byte cast relies on the
			// control's range.
			item.itemBase.mathPro.digitCount = (byte)digitCountNumericUpDown.Value;
			isAutoSet = false;
			SetProperty();
		}

		private void inputDefaultCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoDefault) return;
			isAutoSet = true;
			// Unchecking clears all six default radio buttons and hides their group. It then shows
			// the normal input page or clears all pages and makes the panel read-only, depending
			// on ProgramSetting.
			if(inputDefaultCheckBox.Checked) {
				input_DefaultGroupBox.Visible = true;
			}
			else {
				// isAutoSet is set, so these unchecks do not run the radio handlers and do not
				// remove pages one by one.
				input_defaultTableRadioButton.Checked = false;
				input_defaultFixRadioButton.Checked = false;
				input_defaultFormulaRadioButton.Checked = false;
				input_defaultLinkRadioButton.Checked = false;
				input_defaultMathRadioButton.Checked = false;
				input_defaultComRadioButton.Checked = false;
				input_DefaultGroupBox.Visible = false;
				if(ProgramSetting.IsVerProOrAddVerDev()) {
					SetTabPage(normalInputTabPage);
				}
				else {
					ClearAllPage();
					SetInputPanelReadOnly();
				}
			}
			isAutoSet = false;
			SetProperty();

		}

		private void defaultTableRadioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoDefault) return;
			isAutoSet = true;
			if(input_defaultTableRadioButton.Checked) {
                // InitExtendTable gets true only when the item's current extend table exists and
                // is not a store table.
                Table table = tmgMng.GetTable(item.itemBase.extendTableId);
				extendUsePrinterStoreCheckBox.Visible = false;
				AppendTabPage(extendTableTabPage);
				InitExtendTable(table == null ? false: !table.IsStoreTable());
			}
			else {
				inputModeTabControl.TabPages.Remove(extendTableTabPage);
			}
			isAutoSet = false;
			SetProperty();
		}

		private void defaultComRadioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoDefault) return;

			isAutoSet = true;
			// When unchecked, the page is removed and the method returns without SetProperty.
			if(input_defaultComRadioButton.Checked) {
			}
			else {
				inputModeTabControl.TabPages.Remove(compositeTabPage);
				isAutoSet = false;
				return;
			}
			AppendTabPage(compositeTabPage);
			InitCompositePage(false);
			
			isAutoSet = false;
			SetProperty();
		}

		private void defaultFixRadioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoDefault) return;
			isAutoSet = true;
			if(!input_defaultFixRadioButton.Checked) {
				inputModeTabControl.TabPages.Remove(fixTabPage);
				isAutoSet = false;
				return;
			}
			// Shows and resets the fixed-value page with an empty text. For time items it makes
			// sure one radio pair is chosen, defaulting to day for dates and hour for times.
			AppendTabPage(fixTabPage);
			InitFixPage(false);

			fixTextBox.Text = "";

			if(item.itemBase.type == ItemType.Time) {
				DateTimeItem dateItem = (DateTimeItem)item;
				if(dateItem.item.timeType == TimeType.Date) {
					if(fixDateRadioButton.Checked == false && fixDayRadioButton.Checked == false) {
						fixDayRadioButton.Checked = true;
					}
				}
				else {
					if(fixHourRadioButton.Checked == false && fixTimeRadioButton.Checked == false) {
						fixHourRadioButton.Checked = true;
					}
				}
			}

			// Day and hour fixed values are the adjusted kinds, recorded in isDateTimeFixAdjust.
			if(fixDayRadioButton.Checked || fixHourRadioButton.Checked) {
				isDateTimeFixAdjust = true;
			}
			else {
				isDateTimeFixAdjust = false;
			}
			isAutoSet = false;
			SetProperty();
		}

		private void defaultLinkRadioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			// The parent is cleared before the isAutoDefault check, so it happens during automatic
			// setup too; the parent handler returns because the index is -1.
			linkParentComboBox.SelectedIndex = -1;
			if(isAutoDefault) return;
			isAutoSet = true;

			if(!input_defaultLinkRadioButton.Checked) {
				inputModeTabControl.TabPages.Remove(linkTabPage);
				isAutoSet = false;
				return;
			}

			AppendTabPage(linkTabPage);
			InitLinkPage(false);

			// For date items the link length range depends on the item: 3 to 4 when adjusted, 0 to
			// 2000 and locked for input date data.
			DateTimeItem src = item as DateTimeItem;
			if(src != null) {
				if(src.item.isAdjust) {
					linkDataLenNumericUpDown.Minimum = 3;
					linkDataLenNumericUpDown.Maximum = 4;
					dateTimeLinkLenEnable = dataLengthNumericUpDown.Enabled;
				}
				else if(src.item.isInputDateTimeData) {
					linkDataLenNumericUpDown.Minimum = 0;

					linkDataLenNumericUpDown.Maximum = 2000;
					dateTimeLinkLenEnable = false;
				}

				// A current data length outside the range is replaced by the maximum; example: an
				// adjusted item with data length 10 gets 4.
				dateTimeLinkLen = (int)dataLengthNumericUpDown.Value;

				if(dateTimeLinkLen < linkDataLenNumericUpDown.Minimum || dateTimeLinkLen > linkDataLenNumericUpDown.Maximum) {
					dateTimeLinkLen = (int)linkDataLenNumericUpDown.Maximum;
				}

				linkDataLenNumericUpDown.Value = dateTimeLinkLen;
				SetLinkDatalenNumericUpDownEnable(dateTimeLinkLenEnable);
			}
			else {
				// The range is copied before the value, as above, so the value always lies inside it.
				linkDataLenNumericUpDown.Minimum = dataLengthNumericUpDown.Minimum;
				linkDataLenNumericUpDown.Maximum = dataLengthNumericUpDown.Maximum;
				linkDataLenNumericUpDown.Value = dataLengthNumericUpDown.Value;
				SetLinkDatalenNumericUpDownEnable(true);
			}

			SetParentLenLabel();
			// isAutoSet is still set, so selecting the first parent does not run its handler and
			// the parent's length is not applied here.
			if(linkParentComboBox.Items.Count > 0) {
				linkParentComboBox.SelectedIndex = 0;
			}
			isAutoSet = false;
			SetProperty();
		}

		private void defaultFormulaRadioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoDefault) return;
			isAutoSet = true;
			if(!input_defaultFormulaRadioButton.Checked) {
				inputModeTabControl.TabPages.Remove(formulaTabPage);
				isAutoSet = false;
				return;
			}

			//初期化
			InitFormulaPage(false);

			AppendTabPage(formulaTabPage);
			// Error messages are switched off only while the formula is cleared to an empty
			// string.
			forMula.ShowErrorMsg = false;
			forMula.SetFormula("");
			forMula.ShowErrorMsg = true;
			isAutoSet = false;
			SetProperty();
		}

		private void defaultMathRadioButton1_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoDefault) return;
			isAutoSet = true;
			// When unchecked, the page is removed and SetProperty is not called.
			if(!input_defaultMathRadioButton.Checked) {
				inputModeTabControl.TabPages.Remove(mathTabPage);
				isAutoSet = false;
			}
			else {
				InitMathPage(false);
				AppendTabPage(mathTabPage);
				isAutoSet = false;
				SetProperty();
			}
		}

		/// <summary>
		/// Finds the chosen table by caption; the last match wins because the loop does not stop.
		/// It rebuilds the field list and sets up the printer-store box, and isAutoExtend keeps the
		/// field combo's handler quiet meanwhile.
		/// </summary>
		private void extendTableComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoExtend || isAutoDefault) return;
			isAutoSet = true;
			isAutoExtend = true;
			int index = extendTableComboBox.SelectedIndex;
			if(index < 0) {
				isAutoExtend = false;
				isAutoSet = false;
				return;
			}

			Table src = null;
			foreach(Table table in tmgMng.tables) {
				if(table.header.caption == extendTableComboBox.Items[extendTableComboBox.SelectedIndex].ToString()) {
					src = table;
				}
			}
			if(src == null) {
				isAutoExtend = false;
				isAutoSet = false;
				return;
			}
			// Multi, store and tax tables skip their key field in the list.
			bool usePrinterStore = src.IsMultiTable() || src.IsStoreTable() || src.IsTaxTable();

			extendTableFieldComboBox.Items.Clear();
			for(int i = 0; i < src.fields.Count; i++) {
				// keyFieldIndex is 1-based: a value of 1 skips fields[0]. The list indexes can
				// then differ from field indexes, so later handlers match fields by caption.
				if(usePrinterStore && i == (src.header.keyFieldIndex - 1)) continue;

				neoXTableField field = src.fields[i];
				if(field.type == TableFieldType.Mark || field.type == TableFieldType.Image) continue;
				extendTableFieldComboBox.Items.Add(field.caption);
			}

			if(src.IsCodeTable()) {
				// Code tables fix the selection at list index 1 and lock it, returning before the
				// key combo is cleared.
				extendTableFieldComboBox.SelectedIndex = 1;
				extendTableFieldComboBox.Enabled = false;
				extendUsePrinterStoreCheckBox.Visible = false;
				isAutoExtend = false;
				isAutoSet = false;
				return;
			}
			extendTableFieldComboBox.Enabled = !readOnly;

			if(src.IsStoreTable()) {
				extendUsePrinterStoreCheckBox.Visible = true;
				extendUsePrinterStoreCheckBox.Checked = item.itemBase.isNotUserPrinterStoreInfo ? false : true;
				if(extendUsePrinterStoreCheckBox.Checked) {
					extendKeyComboBox.Enabled = false;
				}
				else { 
					extendKeyComboBox.Enabled = !readOnly;
				}
			}
			else {
				extendUsePrinterStoreCheckBox.Visible = false;
			}
			// Changing the table always leaves the key combo empty and disabled until a field is
			// chosen.
			isAutoExtend = false;
			label22.Enabled = false; 
			extendKeyComboBox.Enabled = false;
			extendKeyComboBox.Items.Clear();
			isAutoSet = false;
			SetProperty();
		}

		private void extendTableFieldComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			if(isAutoExtend || isAutoDefault) return;
			isAutoSet = true;

			int index = extendTableFieldComboBox.SelectedIndex;
			if(index < 0) {
				isAutoSet = false;
				return;
			}
			string fieldCaption = extendTableFieldComboBox.SelectedItem.ToString();
			index = extendTableComboBox.SelectedIndex;
			if(index < 0) {
				isAutoSet = false;
				return;
			}
			Table src = null;
			foreach(Table table in tmgMng.tables) {
				if(table.header.caption == extendTableComboBox.Items[extendTableComboBox.SelectedIndex].ToString()) {
					src = table;
				}
			}
			if(src == null) {
				isAutoSet = false;
				return;
			}

			neoXTableField fieldSrc = null;
			foreach(neoXTableField field in src.fields) {
				if(field.caption == fieldCaption) {
					fieldSrc = field;
					break;
				}
			}
			// For a store table, choosing the key field itself checks the printer-store box. Any
			// other field checks it only when no layout item is bound to the key field.
			if(src.IsStoreTable()) {

				if(fieldCaption == src.fields[src.header.keyFieldIndex - 1].caption) {
					// isAutoSet is set, so the box's handler does not run and
					// isNotUserPrinterStoreInfo is not updated here.
					extendUsePrinterStoreCheckBox.Checked = true;
				}
				else {
					if(LayoutHasKeyItem(src.header.id, src.header.keyFieldIndex)) {
						extendUsePrinterStoreCheckBox.Checked = false;
					}
					else { 
						extendUsePrinterStoreCheckBox.Checked = true;
					}
				}
			}
			ResetTableKeyItemEx();
			isAutoSet = false;
			SetProperty();
		}

		void ResetTableKeyItemEx()
		{
			// Callers first check that both combos have a selection, because SelectedItem is used
			// without a null check.
			string fieldCaption = extendTableFieldComboBox.SelectedItem.ToString();
			Table src = null;
			foreach(Table table in tmgMng.tables) {
				if(table.header.caption == extendTableComboBox.Items[extendTableComboBox.SelectedIndex].ToString()) {
					src = table;
				}
			}
			if(src == null) return;
			// No key item is needed when the chosen field is the key itself, or when a store table
			// takes the printer's store info.
			if(fieldCaption == src.fields[src.header.keyFieldIndex -1].caption ||
				((src.IsStoreTable() && extendUsePrinterStoreCheckBox.Checked))
				) {
				label22.Enabled = false;
				extendKeyComboBox.Enabled = false;
				extendKeyComboBox.Items.Clear();
			}
			else {
				label22.Enabled = !readOnly;
				extendKeyComboBox.Enabled = !readOnly;
				extendKeyComboBox.Items.Clear();
				// Candidates are other table-sourced items bound to the same table's key field. In
				// disc layouts, items of a different non-zero discount group are skipped.
				foreach(LayoutItemBase i in item.owner.items) {
					if(i.owner.owner.IsDiscLayout()) {
						if(i.itemBase.discountGroup != 0 && i.itemBase.discountGroup != item.itemBase.discountGroup) {
							continue;
						}
					}
					if(i.IsDataSource(DataSource.Table)) {
						if(i.itemBase.tableId == src.header.id) {
							if(i.itemBase.tableFieldNo == src.header.keyFieldIndex) {
								if(i.itemBase.id != item.itemBase.id) {
									ItemKeyProperty pro = new ItemKeyProperty();
									pro.Caption = i.itemBase.caption;
									pro.Key = i.itemBase.id;
									extendKeyComboBox.Items.Add(pro);
								}
							}
						}
					}
				}
				if(extendKeyComboBox.Items.Count > 0) {
					// The last candidate added is preselected.
					extendKeyComboBox.SelectedIndex = extendKeyComboBox.Items.Count - 1;
				}
			}
		}

		private void extendKeyComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;

			isAutoSet = false;
			SetProperty();
		}

		/// <summary>
		/// Applies only to store tables: stores the inverted checkbox state on the item. It
		/// rebuilds the key combo and enables it only when the chosen field is not the key field,
		/// the box is unchecked and the control is not read-only.
		/// </summary>
		private void extendUsePrinterStoreCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if(isAutoSet) return;
			isAutoSet = true;

			int index = extendTableComboBox.SelectedIndex;
			if(index < 0) {
				isAutoSet = false;
				return;
			}
			Table src = null;
			foreach(Table table in tmgMng.tables) {
				if(table.header.caption == extendTableComboBox.Items[extendTableComboBox.SelectedIndex].ToString()) {
					src = table;
				}
			}
			if(src == null) {
				isAutoSet = false;
				return;
			}
			if(!src.IsStoreTable()) {
				isAutoSet = false;
				return;
			}
			if(extendTableFieldComboBox.SelectedItem == null) {
				extendKeyComboBox.Enabled = false;
				isAutoSet = false;
				return;
			}
			string fieldCaption = extendTableFieldComboBox.SelectedItem.ToString();
			neoXTableField fieldSrc = null;
			foreach(neoXTableField field in src.fields) {
				if(field.caption == fieldCaption) {
					fieldSrc = field;
					break;
				}
			}
			item.itemBase.isNotUserPrinterStoreInfo = extendUsePrinterStoreCheckBox.Checked ? false : true;

			// fields is 0-based and keyFieldIndex 1-based: with keyFieldIndex 1, fields[0] is the
			// key and disables the key combo.
			if(src.fields.IndexOf(fieldSrc) != (src.header.keyFieldIndex - 1)) {
				ResetTableKeyItemEx();
				extendKeyComboBox.Enabled = !(readOnly || extendUsePrinterStoreCheckBox.Checked);
			}
			else {
				extendKeyComboBox.Enabled = false;
			}
			isAutoSet = false;
			SetProperty();
		}
	}
}
