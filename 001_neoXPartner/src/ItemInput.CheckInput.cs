/*
 * Validates the settings entered in this item-editing control and reacts when the data length or
 * the data-source radio buttons change. CheckInput first copies the checked radio button into
 * item.itemBase.dataSource. It then runs the checks for that source and collects the ids of the
 * items this item reads from. Those ids go to CheckDataSource to find circular references, and the
 * size, extent and child-layout checks follow. Every check returns false on its first failure and
 * shows a message box only when asked to. The change handlers share isAutoSet, which stops the
 * value changes they make themselves from re-entering the handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Windows.Forms;


namespace neoXPartner
{
	/// <summary>
	/// ItemInput の概要の説明です。
	/// </summary>
	public partial class ItemInput : UserControl, ICheckPropertyData, IUIAppColorSet
	{
		#region データソースチェック
		/// <summary>
		/// Returns true only when every check passes; isCheckFixData false skips the empty
		/// fixed-text test and is passed on to CheckExtentAndDefault. It also writes dataSource
		/// into the item and may overwrite the data-length controls, so even a failed call leaves
		/// state changed.
		/// </summary>
		private bool CheckInput(bool isShowMsg, bool isCheckFixData = true)
		{
			// Starts from None so that an item with no checked radio button ends with no source;
			// if several were checked, the last test here would win.
			item.itemBase.dataSource = DataSource.None;

			if (fixRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Fix;
			}

			if (formulaRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Formula;
			}

			if (mathRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Math;
			}

			if (linkRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Link;
			}

			if (compositeRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Composite;
			}

			if (inputRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Input;
			}

			if (tableRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.Table;
			}

			if (fromPrinterRadioButton.Checked)
			{
				item.itemBase.dataSource = DataSource.FromPrinter;
			}


			//文字列データのみ、印字桁以上にはできない
			if (item is PriceItem || item is TextItem)
			{
				// For price and text items the length to compare is the length control's value (at
				// least 1), or the fixed text's length as measured by et, or the formula's
				// printLen after DoOk(false) recomputes it without messages.
				int printLenWk = (int)dataLengthNumericUpDown.Value; if (printLenWk <= 0) printLenWk = 1;
				if (item.IsDataSource(DataSource.Fix)) printLenWk = et.GetLength(fixTextBox.Text);
				if (item.IsDataSource(DataSource.Formula)) { forMula.DoOk(false); printLenWk = forMula.printLen; }

				// When the owner reports that dependent formula or composite items cannot follow a
				// length change, any difference from oldprintlen is rejected.
				bool isEnable = item.owner.EnableChangeFormulaAndComItemDataLen(item, et);
				if (!isEnable && printLenWk != oldprintlen)
				{
					// Formats DataLenError with oldprintlen and 0, then drops the last two
					// characters of the result before showing it.
					string mes = string.Format(MessageRes.DataLenError, oldprintlen, 0);
					mes = mes.Substring(0, mes.Length - 2);
					if (isShowMsg)
						MessageBox.Show(mes, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}
			// 固定値
			// 固定値入力欄が空
			if (item.IsDataSource(DataSource.Fix))
			{
				// Items other than time only need non-empty fixed text; time items are validated
				// through the masked date or time box instead.
				if (item.itemBase.type != ItemType.Time)
				{
					if (fixTextBox.Text == "" && isCheckFixData)
					{
						if (isShowMsg)
							MessageBox.Show(MessageRes.ItemSetFixNotEmpty, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
				}
				else
				{
					DateTimeItem dTime = (DateTimeItem)item;

					//日付の場合
					if (dTime.item.timeType == TimeType.Date)
					{
						if (!fixDayRadioButton.Checked)
						{
							// Splits the masked date at the first character of the year, month and
							// day resource strings; a blank part leaves its value 0, and CheckDate
							// decides whether that is acceptable.
							string[] wDateStr = fixDateMaskedTextBox.Text.Split(PartnerRes.DateYear[0], PartnerRes.DateMonth[0], PartnerRes.DateDay[0]);

							int year = 0;
							int month = 0;
							int day = 0;

							if (wDateStr[0].Trim() != "")
							{
								// Only years 2000 through 2099 pass, so 1999 or 2100 is refused
								// here before CheckDate runs.
								if (!int.TryParse(wDateStr[0], out year) || year < 2000 || year > 2099)
								{
									if (isShowMsg)
										MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}
							if (wDateStr[1].Trim() != "")
							{
								if (!int.TryParse(wDateStr[1], out month))
								{
									if (isShowMsg)
										MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}
							if (wDateStr[2].Trim() != "")
							{
								if (!int.TryParse(wDateStr[2], out day))
								{
									if (isShowMsg)
										MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}

							if (!dTime.CheckDate(year, month, day))
							{
								if (isShowMsg)
									MessageBox.Show(MessageRes.ItemDateFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						else
						{
							// In day-count mode the length becomes 4 when the day number has more
							// than three digits, e.g. 1000; otherwise it is adjustLength, or 4
							// when that is 0 or less.
							if (((int)fixDayNumericUpDown.Value).ToString().Length > 3)
								dataLengthNumericUpDown.Value = 4;
							else
								dataLengthNumericUpDown.Value = (decimal)(dTime.item.adjustLength <= 0 ? 4 : dTime.item.adjustLength);
						}
					}
					else
					{
						//時間の場合.
						if (!fixHourRadioButton.Checked)
						{
							// Time parts are parsed the same way, with blank parts left 0 for
							// CheckTime to judge.
							string[] wDateStr = fixTimeMaskedTextBox.Text.Split(PartnerRes.TimeHour[0], PartnerRes.TimeMinute[0], PartnerRes.TimeSecond[0]);

							int hour = 0;
							int minute = 0;
							int second = 0;

							if (wDateStr[0].Trim() != "")
							{
								if (!int.TryParse(wDateStr[0], out hour))
								{
									if (isShowMsg)
										MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}
							if (wDateStr[1].Trim() != "")
							{
								if (!int.TryParse(wDateStr[1], out minute))
								{
									if (isShowMsg)
										MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}
							if (wDateStr[2].Trim() != "")
							{
								if (!int.TryParse(wDateStr[2], out second))
								{
									if (isShowMsg)
										MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}

							if (!dTime.CheckTime(hour, minute, second))
							{
								if (isShowMsg)
									MessageBox.Show(MessageRes.ItemTimeFixDataError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
						else
						{
							// Hour-count mode sets the length by the same rule as the day count
							// above.
							if (((int)fixHourNumericUpDown.Value).ToString().Length > 3)
								dataLengthNumericUpDown.Value = 4;
							else
								dataLengthNumericUpDown.Value = (decimal)(dTime.item.adjustLength <= 0 ? 4 : dTime.item.adjustLength);
						}
					}
				}
			}
			// keys gathers the ids of items this item draws data from, for the circular-reference
			// check further down.
			List<String> keys = new List<String>();
			int wPrintLen;

			// 計算式項目
			if (item.IsDataSource(DataSource.Formula))
			{
				// DoOk validates the formula and refreshes formula and printLen; on failure
				// nothing below runs.
				if (!forMula.DoOk(isShowMsg))
					return false;

				String formula = forMula.formula;
				int wPos = 0;
				Boolean rekey = true;

				while (wPos < formula.Length)
				{
					char wch = formula[wPos];

					if (rekey && (wch == 'I' || wch == 'P'))
					{
						rekey = false;
						String wItemId = formula.Substring(wPos + 1, 4);
						wPos += 5;

						if (item.owner.items[wItemId] != null)
						{
							if (!keys.Contains(wItemId))
								keys.Add(wItemId);
						}
					}
					else
					{
						rekey = false;
						wPos++;
						if (wch == '=' || wch == '>' || wch == '<' ||
							wch == '&' || wch == '|' || wch == '\u001d')
							rekey = true;
					}
				}

				// printLen is raised to 1, then clamped to the control's range, and for adjusted
				// date-time items to 3..4, so 7 becomes 4.
				wPrintLen = forMula.printLen;
				if (wPrintLen <= 0) wPrintLen = 1;

				if (wPrintLen < dataLengthNumericUpDown.Minimum)
					wPrintLen = (int)dataLengthNumericUpDown.Minimum;

				if (wPrintLen > dataLengthNumericUpDown.Maximum)
					wPrintLen = (int)dataLengthNumericUpDown.Maximum;

				DateTimeItem dTime = item as DateTimeItem;
				if (dTime != null)
				{
					if (dTime.item.isAdjust)
					{
						if (wPrintLen < 3)
							wPrintLen = 3;
						if (wPrintLen > 4)
							wPrintLen = 4;
					}
				}

				// Holding isAutoSet during these two assignments makes
				// DataLengthNumericUpDown_TextChanged return early instead of rewriting the item's
				// lengths; the previous flag value is then restored.
				bool wFlag = isAutoSet;
				isAutoSet = true;

				dataLengthNumericUpDown.Value = wPrintLen;
				linkDataLenNumericUpDown.Value = wPrintLen;

				isAutoSet = wFlag;
			}

			// リンク項目
			if (item.IsDataSource(DataSource.Link))
			{
				// 親項目が未設定
				if (linkParentComboBox.SelectedIndex < 0)
				{
					if (isShowMsg)
						MessageBox.Show(MessageRes.ItemSetLinkParentError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				// If the selected key finds no item, the length checks below are skipped, but the
				// key is still added to keys.
				ItemKeyProperty wKey = (ItemKeyProperty)linkParentComboBox.Items[linkParentComboBox.SelectedIndex];
				LayoutItemBase wItem = item.owner.items[wKey.Key];


				if (wItem != null)
				{

					// Extraction mode index 2 is allowed only when the parent's exact type is
					// BarcodeItem; because GetType is compared, a subclass would not match.
					if ((wItem.GetType()) != (typeof(BarcodeItem)))
					{
						if (linkExtComboBox.SelectedIndex == 2)
						{
							if (isShowMsg)
								MessageBox.Show("AIデータのリンク先を設定可能な項目はバーコード項目のみです。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
							return false;
						}
					}


					int sourceL;
					int start;
					int length;

					if (linkExtComboBox.SelectedIndex > 0)
					{

						// For any extraction mode other than index 0, a text parent with a
						// non-zero keepInputId is refused.
						TextItem textlink = wItem as TextItem;
						if (textlink != null)
						{
							if(textlink.item.keepInputId > 0)
							{
								if(isShowMsg)
									MessageBox.Show("リンク先は連続入力項目を設定できません。",PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);									
								return false;
							}
						}
						
					}
					// コピー元の文字数
					sourceL = (wItem.itemBase.dataLen == 0 ? wItem.itemBase.printLen : wItem.itemBase.dataLen);
					DateTimeItem dateItem = wItem as DateTimeItem;
					if (dateItem != null)
					{
						if (dateItem.item.isAdjust)
						{
							sourceL = 4;
						}
						if (dateItem.item.isInputDateTimeData)
						{
							if (dateItem.item.timeType == TimeType.Date)
							{
								sourceL = dateItem.item.date.inputFormat.Length;
							}
							else
							{
								sourceL = dateItem.item.hour.inputFormat.Length;
							}
						}
					}


					// リンク抽出開始位置
					start = (int)linkStartNumericUpDown.Value;
					// リンク抽出開始位置がコピー元の文字数を超えている
					if (start > sourceL)
					{
						if (isShowMsg)
							MessageBox.Show(MessageRes.ItemSetLinkOffsetError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					// リンク項目長
					length = (int)linkDataLenNumericUpDown.Value;
					// Text items with isHri set skip these checks. In modes 0 and 1 the cut must
					// end inside the source: start 3 with length 5 on a source of 6 gives 3+5-1=7,
					// which fails. Mode 2 compares only the length with the source.
					if (!(item is TextItem) || !((TextItem)item).item.isHri)
					{
						// 切り取り
						if (linkExtComboBox.SelectedIndex == 0 || linkExtComboBox.SelectedIndex == 1)
						{
							// リンク項目長、リンク抽出開始位置から、コピー元の長さを超えている
							if (start + length - 1 > sourceL)
							{
								if (isShowMsg)
									MessageBox.Show(MessageRes.LinkLengthError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}

						// AI.PDF417
						if (linkExtComboBox.SelectedIndex == 2)
						{
							// リンク項目がコピー元の長さを超えている
							if (length > sourceL)
							{
								if (isShowMsg)
									MessageBox.Show(MessageRes.LinkLengthError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								return false;
							}
						}
					}
				}

				// The parent's key is recorded even when its lookup returned null.
				keys.Add(wKey.Key);
			}

			// 合成項目
			if (item.IsDataSource(DataSource.Composite))
			{
				// 合成子項目に項目が未設定
				if (toList.Count <= 0)
				{
					if (isShowMsg)
						MessageBox.Show(MessageRes.ItemSetCompositeChildEmpty, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
				// An empty or one-character separator always passes; a longer one passes only if
				// CheckControlChar accepts it.
				if (comIntervalTextBox.Text.Length > 1 && !CheckControlChar(comIntervalTextBox.Text))
				{
					if (isShowMsg)
						MessageBox.Show("区切り文字を全角・半角の1文字にして下さい。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				// Null entries in toList are skipped, and each remaining child key goes to the
				// cycle check.
				for (int i = 0; i < toList.Count; i++)
				{
					if (toList[i] != null)
					{
						ItemKeyProperty wKey = toList[i];
						keys.Add(wKey.Key);
					}
				}
			}
			// 演算項目
			if (item.IsDataSource(DataSource.Math))
			{
				// 演算項目1か演算項目2が未設定
				if (opItem1ComboBox.SelectedIndex < 0 || opItem2ComboBox.SelectedIndex < 0)
				{
					if (isShowMsg)
						MessageBox.Show(MessageRes.ItemSetMathEmptyItem, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

				string id1 = "";
				string id2 = "";

				// A key is added only when the selection is an ItemKeyProperty; otherwise the id
				// stays "" and is still passed to CheckDateTimeMath.
				if (opItem1ComboBox.SelectedItem is ItemKeyProperty)
				{
					id1 = ((ItemKeyProperty)opItem1ComboBox.SelectedItem).Key;
					keys.Add(id1);
				}
				if (opItem2ComboBox.SelectedItem is ItemKeyProperty)
				{
					id2 = ((ItemKeyProperty)opItem2ComboBox.SelectedItem).Key;
					keys.Add(id2);
				}

				if (!CheckDateTimeMath(id1, id2, isShowMsg))
					return false;
			}
			if (item.IsDataSource(DataSource.Table))
			{
				// For a table source, only the selection of both a table and a field is checked
				// here.
				int wtableindex = tableComboBox.SelectedIndex;
				int wfieldindex = tableFieldComboBox.SelectedIndex;
				if (wtableindex < 0 || wfieldindex < 0)
				{
					if (isShowMsg)
						MessageBox.Show(MessageRes.TableInputSetError, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			// 連鎖チェック
			if (keys.Count > 0)
			{
				String wErrKeys;
				// CheckDataSource follows the collected keys through the owner's items. On failure
				// wErrKeys holds the chain, joined by "_" + guid + "_", and the message lists this
				// item's caption followed by each item in the chain, with DataSourceFrom before
				// each one.
				Boolean ret = CheckDataSource(item.owner, item, keys, out wErrKeys);

				if (!ret)
				{
					String[] wItems = wErrKeys.Split(new String[] { "_" + guid.ToString() + "_" }, StringSplitOptions.RemoveEmptyEntries);
					wErrKeys = MessageRes.DataSourceCircle + "\r\n" + item.itemBase.caption;
					for (int i = 0; i < wItems.Length; i++)
						wErrKeys += MessageRes.DataSourceFrom + wItems[i];

					if (isShowMsg)
						MessageBox.Show(wErrKeys, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}
			}

			// Every price item with a tax type other than None that names this item as
			// inputPriceId is asked through EnableChangeFormulaAndComItemDataLen; if it cannot
			// follow, a length different from oldprintlen is refused.
			if (item is PriceItem)
			{
				foreach (LayoutItemBase il in item.owner.items)
				{
					if (il is PriceItem)
					{
						PriceItem pl = il as PriceItem;
						if (pl.item.tax.type != PriceType.None)
						{
							if (pl.item.tax.inputPriceId == item.itemBase.id)
							{
								bool isEnable = item.owner.EnableChangeFormulaAndComItemDataLen(pl, et);
								if (!isEnable && dataLengthNumericUpDown.Value != oldprintlen)
								{
									string mes = string.Format(MessageRes.DataLenError, oldprintlen, 0);
									mes = mes.Substring(0, mes.Length - 2);
									if (isShowMsg)
										MessageBox.Show(mes, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
									return false;
								}
							}
						}
					}
				}
			}

			if (item is DateTimeItem)
			{
				//長さ変更は自由.
			}
			else if (item is TextItem || item is BarcodeItem || item is PriceItem)
			{
				// The link length replaces the data length for a link source; the owner then
				// checks whether a composite parent would grow past the 2000-byte limit quoted in
				// the message.
				int wLen = (int)dataLengthNumericUpDown.Value;
				if (item.IsDataSourceLink())
					wLen = (int)linkDataLenNumericUpDown.Value;

				string parentItemName;
				if (item.owner.IsComParentItemDataLenMax(item, wLen, out parentItemName, DataCenter.GetET()))
				{
					string message3 = String.Format("この項目サイズ変更により、関連項目「{0}」のサイズが最大{1}バイト制限を超えました。サイズ変更ができません。", parentItemName, 2000);
					if (isShowMsg) MessageBox.Show(message3, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
					return false;
				}

			}




			// Range and default checks, and then the child-layout checks, run only after every
			// source check above has passed.
			if (!CheckExtentAndDefault(isCheckFixData, isShowMsg)) return false;

			if (!CheckChildLayout(isShowMsg)) return false;

			return true;
		}

		/// <summary>
		/// Passes unless the layout has several child layouts, the control is enabled, the old and
		/// current item both use an Input source, and dataLen has changed; in that case every child
		/// layout must accept the new length for this item id, and the first refusal fails.
		/// </summary>
		private bool CheckChildLayout(bool isShowMng)
		{
			if (!item.owner.owner.HasMultiChildLayout()) return true;

			if (this.Enabled)
			{
				if (oldItem.IsDataSource(DataSource.Input) && item.IsDataSource(DataSource.Input))
				{

					if (oldItem.itemBase.dataLen != item.itemBase.dataLen)
					{
						foreach (ChildLayout childLayout in item.owner.owner.childLayouts)
						{
							bool isEnable = childLayout.EnableChangeChildLayoutItemDatalen(item.itemBase.id, et, null);
							if (!isEnable)
							{
								if (isShowMng)
								{
									MessageBox.Show(string.Format("「{0}」項目は、子レイアウト「{1}」の項目に使用されているため、桁数の変更できません。", item.itemBase.caption, childLayout.header.caption), PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
								}
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Checks that the operand types suit a math item. Every rule writes the same error text,
		/// so any single failing rule fails the check. A date or hour target with a date-time first
		/// operand needs that operand to be of the same kind and the operator + or -. Two date-time
		/// operands must both be dates joined by -. An adjusted target needs a date-time second
		/// operand, while a target using input date-time data must not have one. A text target may
		/// not pair a date-time first operand with a second operand that is not date-time.
		/// </summary>
		private bool CheckDateTimeMath(String id1, String id2, bool showmsg)
		{
			LayoutItemBase item1 = item.owner.items[id1];
			LayoutItemBase item2 = item.owner.items[id2];

			string errorMsg = "";
			if (item is DateTimeItem)
			{
				DateTimeItem dt = item as DateTimeItem;
				if (dt.item.timeType == TimeType.Date)
				{
					DateTimeItem fd = item1 as DateTimeItem;
					if (fd != null)
					{
						if (fd.item.timeType != TimeType.Date || (!(opMethodComboBox.Text == "+" || opMethodComboBox.Text == "-")))
						{
							errorMsg = "演算式設定エラー";
						}
					}
				}
				//時間
				if (dt.item.timeType == TimeType.Hour)
				{
					DateTimeItem fd = item1 as DateTimeItem;
					if (fd != null)
					{
						if (fd.item.timeType != TimeType.Hour || (!(opMethodComboBox.Text == "+" || opMethodComboBox.Text == "-")))
						{
							errorMsg = "演算式設定エラー";
						}
					}
				}
			}

			if (item1 is DateTimeItem && item2 is DateTimeItem)
			{
				DateTimeItem fd1 = item1 as DateTimeItem;
				DateTimeItem fd2 = item2 as DateTimeItem;
				if (fd1.item.timeType == TimeType.Hour || fd2.item.timeType == TimeType.Hour)
				{
					errorMsg = "演算式設定エラー";
				}
				else
				{
					if (opMethodComboBox.Text != "-")
					{
						errorMsg = "演算式設定エラー";
					}
				}
			}

			DateTimeItem dti = item as DateTimeItem;
			if (dti != null)
			{
				if (dti.item.isAdjust)
				{
					DateTimeItem fd2 = item2 as DateTimeItem;
					if (fd2 == null)
					{
						errorMsg = "演算式設定エラー";
					}
				}
				if (dti.item.isInputDateTimeData)
				{
					if (item2 is DateTimeItem)
					{
						errorMsg = "演算式設定エラー";
					}
				}

			}
			if (item is TextItem)
			{
				if (item1 is DateTimeItem && !(item2 is DateTimeItem))
				{
					errorMsg = "演算式設定エラー";
				}
			}


			if (errorMsg != "")
			{
				if (showmsg)
				{
					MessageBox.Show(errorMsg, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				return false;
			}
			return true;
		}

		/// <summary>
		/// Chooses the length by compositeMode: the et-measured length of the printed string or of
		/// the fixed-length data, cast to ushort; for SourceData, the input data length or
		/// adjustLength. Any other case, including SourceData with neither flag set, returns 0.
		/// </summary>
		private int SetDateTimePrintLen(DateTimeItem dt)
		{
			switch (dt.item.compositeMode)
			{
				case TimeCompositeMode.PrintData:
					return (ushort)et.GetLength(dt.MakeItemString(et, false));
				case TimeCompositeMode.FixLength:
					return (ushort)et.GetLength(dt.GetFixLengthData(et));
				case TimeCompositeMode.SourceData:
					if (dt.item.isInputDateTimeData)
					{
						return dt.GetInputDataLen();
					}
					else
					{
						if (dt.item.isAdjust)
							return dt.item.adjustLength;
					}
					break;
			}
			return 0;
		}

		#endregion
		/// <summary>
		/// Copies the length control into the item: an Input source gets both dataLen and printLen,
		/// while other sources get dataLen 0 and the value as printLen. When the step is 2, odd
		/// values are rounded up, so 5 becomes 6 and is written back while isAutoSet blocks
		/// re-entry. DataLengthChanged and SetProperty run after the flag is cleared.
		/// </summary>
		private void DataLengthNumericUpDown_TextChanged(object sender, EventArgs e)
		{
			if (item == null) return;
			if (isAutoSet) return;
			isAutoSet = true;

			ushort wDataLen = (ushort)dataLengthNumericUpDown.Value;
			if (wDataLen <= 0) wDataLen = 1;

			if(dataLengthNumericUpDown.Increment == new decimal(2))
			{
				if(wDataLen % 2 != 0)
				{
					wDataLen ++;
					dataLengthNumericUpDown.Value = wDataLen;
				}
			}
			
			if (item.IsDataSource(DataSource.Input))
			{
				item.itemBase.dataLen = wDataLen;
				item.itemBase.printLen = wDataLen;
			}
			else
			{
				item.itemBase.dataLen = 0;
				item.itemBase.printLen = wDataLen;
			}
			isAutoSet = false;

			if (DataLengthChanged != null)
				DataLengthChanged(this, new EventArgs());

			SetProperty();

		}

		/// <summary>
		/// Ignored while isAutoSetLock is set; otherwise the lock state follows the box, and the
		/// event and SetProperty run only when the change is not an automatic one.
		/// </summary>
		private void fixDataLenCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!isAutoSetLock)
			{
				SetLockStatus(fixDataLenCheckBox.Checked);
				isFixDataLength = fixDataLenCheckBox.Checked;
				if (!isAutoSet)
				{
					if (LockDataLengthChanged != null)
						LockDataLengthChanged(this, new EventArgs());

					SetProperty();
				}
			}
		}

		/// <summary>
		/// Runs on both check and uncheck. Unchecking clears the default and keep-input boxes, and
		/// disables the input groups unless the table source is now checked.
		/// </summary>
		private void inputRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (isAutoSet) return;
			isAutoSet = true;

			if (!inputRadioButton.Checked)
			{
				if (!tableRadioButton.Checked)
				{
					DisableGroupbox1(true, false);
					inputPropertyGroupBox.Enabled = false;
				}
				inputDefaultCheckBox.Checked = false;
				keepInputCheckBox.Checked = false;
				keepInputCheckBox.Enabled = false;

				SetFormulaButtonTextColor();

				isAutoSet = false;
			}
			else
			{
				// データソース：入力

				// 共通
				// BEEF項目は固定項目チェックをつけることはできない
				EnableGroupbox1(!isBeefItem);
				SetLockStatus(isFixDataLength);

				// タブページ作成
				if (ProgramSetting.IsVerProOrAddVerDev())
				{
					SetTabPage(normalInputTabPage);
				}
				else
				{
					ClearAllPage();
				}

				input_DefaultGroupBox.Visible = false;

				ushort keepinputid;
				// Keep-input is enabled only when the control is not read-only, options exist, and
				// keepInputManager reports that this item is not used by input fields.
				keepInputCheckBox.Enabled = (!readOnly && keepInputComboBox.Items.Count > 0 && !item.owner.owner.owner.owner.keepInputManager.CheckItemUsedByInputFields(item, out keepinputid));

				SetFormulaButtonTextColor();

				// 項目情報
				item.itemBase.dataSource = DataSource.Input;
				if (item.owner.IsNonpluChild(item))
				{
					mustFullCheckBox.Checked = true;
				}
				// 入力項目は必ず1以上になる
				if (fixDataLen > 0)
				{
					// A positive fixDataLen takes precedence, and an input length is never left
					// below 1.
					dataLengthNumericUpDown.Value = fixDataLen;
				}
				if (dataLengthNumericUpDown.Value <= 0)
				{
					dataLengthNumericUpDown.Value = 1;
				}
				// コントロール
				EnableGroupbox1(!isBeefItem);

				inputPropertyGroupBox.Enabled = (!readOnly);

				

				// DataSourceChanged fires before the date-time limits below are applied, while
				// isAutoSet is still set.
				if (DataSourceChanged != null)
					DataSourceChanged(this, new EventArgs());

				DateTimeItem dItem = item as DateTimeItem;
				if (dItem != null)
				{
					// 入力日付時刻データを使用する場合は、域長は日付時刻データの文字数に固定
					if (dItem.item.isAdjust)
					{
						// Adjusted date-time items are limited to 3..4, with an out-of-range
						// adjustLength reset to 4. Other date-time items have the control disabled
						// and fixed at the length of their input format.
						dataLengthNumericUpDown.Minimum = 3;
						dataLengthNumericUpDown.Maximum = 4;
						dataLengthNumericUpDown.Enabled = (!readOnly);
						if (dItem.item.adjustLength < 3 || dItem.item.adjustLength > 4)
						{
							dItem.item.adjustLength = 4;
						}
						dataLengthNumericUpDown.Value = dItem.item.adjustLength;
					}
					else
					{
						dataLengthNumericUpDown.Minimum = 0;
						dataLengthNumericUpDown.Maximum = 2000;
						dataLengthNumericUpDown.Enabled = false;
						dataLengthNumericUpDown.Value = (dItem.item.timeType == TimeType.Date ? dItem.item.date.inputFormat.Length : dItem.item.hour.inputFormat.Length);
					}
				}

				dataLengthNumericUpDown.Visible = true;
				dataLenlabel.Visible = true;

				// The flag is cleared before SetProperty so that later user edits are handled
				// again.
				isAutoSet = false;
				SetProperty();
			}
		}
		/// <summary>
		/// On check it saves the current limits in dataMin and dataMax and widens the range to
		/// 0..2000; on uncheck it restores each saved limit that is positive and returns. Print
		/// layouts with a tag from 1 to 999 also disable changeSavedCheckBox.
		/// </summary>
		private void compositeRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (isAutoSet) return;
			isAutoSet = true;

			if (compositeRadioButton.Checked)
			{
				dataMin = (int)dataLengthNumericUpDown.Minimum;
				dataLengthNumericUpDown.Minimum = 0;
				dataMax = (int)dataLengthNumericUpDown.Maximum;
				dataLengthNumericUpDown.Maximum = 2000;

				DisableGroupbox2();
				DisableGroupbox1(true, false);

				if (item.owner.owner.IsPrintLayout() && item.itemBase.tag >= 1 && item.itemBase.tag <= 999)
					changeSavedCheckBox.Enabled = false;
			}
			else
			{
				if (dataMin > 0)
					dataLengthNumericUpDown.Minimum = dataMin;
				if (dataMax > 0)
					dataLengthNumericUpDown.Maximum = dataMax;

				isAutoSet = false;
				return;
			}

			InitCompositePage(true);
			SetTabPage(compositeTabPage);
			// extendFlag is cleared and the source is set before ReSetComDataLen recomputes the
			// lengths that depend on the composite.
			item.itemBase.extendFlag = 0;
			item.itemBase.dataSource = DataSource.Composite;
			SetLockStatus(isFixDataLength);

			// 合成の変更があった場合に、元データの設定に依存しているh項目の桁数も変わっていないかチェックする
			ReSetComDataLen();

			dataLengthNumericUpDown.Visible = true;
			dataLenlabel.Visible = true;

			if (DataSourceChanged != null)
				DataSourceChanged(this, new EventArgs());

			isAutoSet = false;
			SetProperty();
		}

		/// <summary>
		/// Resets the formula button colors on both check and uncheck. Unchecking clears the
		/// default and extend boxes, and hides the extend panels unless the Pro or dev check
		/// passes. Checking widens the length range to 0..2000 like the composite handler, sets the
		/// source before InitTablePage, disables the default and extend options, and clears
		/// must-full for a nonplu child.
		/// </summary>
		private void tableRadioButton_CheckedChanged(object sender, EventArgs e)
		{
			if (isAutoSet) return;

			changeFormulaButton.ResetFormulaColor(false);
			changeSaveFormulaButton.ResetFormulaColor(false);
			formulaCheckInputButton.ResetFormulaColor(false);

			isAutoSet = true;

			if (!tableRadioButton.Checked)
			{
				tableDefaultCheckBox.Checked = false;
				tableExtendCheckBox.Checked = false;
				if (!ProgramSetting.IsVerProOrAddVerDev())
				{
					table_extendPanel.Visible = false;
					table_extendGroupBox.Visible = false;
				}
				isAutoSet = false;
			}
			else
			{
				dataMin = (int)dataLengthNumericUpDown.Minimum;
				dataLengthNumericUpDown.Minimum = 0;
				dataMax = (int)dataLengthNumericUpDown.Maximum;
				dataLengthNumericUpDown.Maximum = 2000;

				tableTabPage.Text = PartnerRes.UseTable;
				item.itemBase.dataSource = DataSource.Table;
				InitTablePage();
				SetTabPage(tableTabPage);

				SetLockStatus(isFixDataLength);

				tableDefaultCheckBox.Checked = false;
				tableExtendCheckBox.Checked = false;
				tableDefaultCheckBox.Enabled = false;
				tableExtendCheckBox.Enabled = false;

				table_extendGroupBox.Visible = false;
				usePrinterStoreCheckBox.Visible = false;

				if (item.owner.IsNonpluChild(item))
				{
					mustFullCheckBox.Checked = false;
				}

				dataLengthNumericUpDown.Visible = true;
				dataLenlabel.Visible = true;

				if (DataSourceChanged != null)
					DataSourceChanged(this, new EventArgs());

				isAutoSet = false;
				SetProperty();
			}

		}


	}
}
