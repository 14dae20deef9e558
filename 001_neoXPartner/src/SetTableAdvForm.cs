/*
 * Options dialog for one table's settings: general flags, a temp/layout-table section with mode
 * and input-property flags, and barcode scan-call details. The caller sets the public properties
 * and shows the dialog. SetTableAdvForm_Load copies the properties into the controls. The change
 * handlers then keep dependent controls consistent while the user edits. DoOk reads the controls
 * back into the same fields and sets DialogResult.OK, after which the caller reads the properties.
 * The shared `auto` flag marks programmatic control changes, so most handlers skip their
 * default-filling while Load or another handler is writing values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections.Generic;

using neoXPartner;

namespace neoXPartner
{
	/// <summary>
	/// SetTableAdv の摘要描述。
	/// </summary>
	public class SetTableAdvForm : CommonDialog, IUIAppColorSet
	{
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.CheckBox printZeroCheckBox;
		private System.Windows.Forms.CheckBox displayInPrinterCheckBox;
		private System.Windows.Forms.CheckBox storeInfoCheckBox;
		private System.Windows.Forms.GroupBox groupBox1;
		private PartnerNumericUpDown userDefineNumericUpDown;
		private System.Windows.Forms.Label label27;

		private bool store = false;
		private bool displayInPrinter = false;
		private bool printZero = false;
		private bool isCodeTable = false;
		private bool hasStore = false;

		/// <summary>
		/// Edited through userDefineNumericUpDown; Load widens that control's range to
		/// 0..uint.MaxValue so any stored value fits.
		/// </summary>
		private uint userDefineValue = 0;

		private System.Windows.Forms.GroupBox groupBox5;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.CheckBox tempTableCheckBox;
		private PartnerComboBox layoutTypeComboBox;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.CheckBox keepcheckBox;
		private System.Windows.Forms.RadioButton noradioButton;
		private System.Windows.Forms.RadioButton viewRadioButton;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.CheckBox modeSetCheckBox;
		private System.Windows.Forms.CheckBox modeGroupCheckBox;
		private System.Windows.Forms.CheckBox modeBarCheckBox;
		private System.Windows.Forms.CheckBox modeTextCheckBox;
		private System.Windows.Forms.CheckBox modeInputCheckBox;
		private System.Windows.Forms.CheckBox modeNoCheckBox;
		private System.Windows.Forms.TextBox titleTextBox;
		private System.Windows.Forms.CheckBox allowErrorNoCheckBox;
		private System.Windows.Forms.CheckBox scannerEnableCheckBox;
		private System.Windows.Forms.GroupBox scannerGroupBox;
		private PartnerNumericUpDown barStartNumericUpDown;
		private PartnerNumericUpDown barLengthNumericUpDown;
		private PartnerComboBox barTypeComboBox;
		private System.Windows.Forms.CheckBox barLengthCheckBox;
		private System.Windows.Forms.CheckBox barTypeCheckBox;
		private System.Windows.Forms.CheckBox scannerInfoCheckBox;
		private PartnerNumericUpDown aiNumericUpDown;
		private System.Windows.Forms.Label label28;
		private PartnerComboBox linkExtComboBox;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox4;
		private System.Windows.Forms.CheckBox scanOnlyCheckBox;
		private System.Windows.Forms.CheckBox linkTableReadTableOnlyCheckBox;
		private System.Windows.Forms.CheckBox allowScannerCheckBox;
		private System.Windows.Forms.CheckBox fullAutoEndCheckBox;
		private System.Windows.Forms.CheckBox notZeroCheckBox;
		private System.Windows.Forms.CheckBox mustFullCheckBox;
		private System.Windows.Forms.CheckBox mustInputCheckBox;

		public bool Store
		{
			get { return store; }
			set { store = value; }
		}
		public bool DisplayInPrinter
		{
			get { return displayInPrinter; }
			set { displayInPrinter = value; }
		}
		public bool PrintZero
		{
			get { return printZero; }
			set { printZero = value; }
		}
		public bool IsCodeTable
		{
			get { return isCodeTable; } 
			set { isCodeTable = value; }
		}

		public bool HasStore
		{
			get { return hasStore; }
			set { hasStore = value; }
		}


		public uint UserDefineValue
		{
			get { return userDefineValue; }
			set { userDefineValue = value; }
		}


		private bool isTempTable = false;

		public bool IsTempTable
		{
			get { return isTempTable; }
			set { isTempTable = value; }
		}

		private LayoutType tableLayoutType = LayoutType.AllType;
		public LayoutType TableLayoutType
		{
			get { return tableLayoutType; }
			set { tableLayoutType = value; }
		}

		/// <summary>
		/// Load and DoOk handle only TableInputPri.NO and View, each through its own radio button.
		/// </summary>
		private TableInputPri inputPri = TableInputPri.NO;
		public TableInputPri InputPri
		{
			get { return inputPri; }
			set { inputPri = value; }
		}

		private bool inputPriKeep = false;
		public bool InputPriKeep
		{
			get { return inputPriKeep; }
			set { inputPriKeep = value; }
		}

		private string tempTitle = "";
		public string TempTitle
		{
			get { return tempTitle; }
			set { tempTitle = value; }
		}

		/// <summary>
		/// Treated as bit flags: Load tests each bit with a bitwise AND, and DoOk builds the value
		/// with |= starting from None.
		/// </summary>
		private TempTableMode tempMode = TempTableMode.NO;
		public TempTableMode TempMode
		{
			get { return tempMode; }
			set { tempMode = value; }
		}

		private bool enableChangeTemp = false;
		public bool EnableChangeTemp
		{
			get { return enableChangeTemp; }
			set { enableChangeTemp = value; }
		}

		private bool allowErrorNo = false;
		public bool AllowErrorNo
		{
			get { return allowErrorNo; }
			set { allowErrorNo = value; }
		}

		private bool isEnableScanner = false;
		public bool IsEnableScanner
		{
			set { isEnableScanner = value; }
			get { return isEnableScanner; }
		}
		/// <summary>
		/// 0xFF means no barcode type chosen; Load ticks barTypeCheckBox only for values below
		/// 0xFF.
		/// </summary>
		private byte scannerBarcodeType = 0;
		public byte ScannerBarcodeType
		{
			set { scannerBarcodeType = value; }
			get { return scannerBarcodeType; }
		}
		/// <summary>
		/// 0 means no fixed length; Load ticks barLengthCheckBox only when this is above 0.
		/// </summary>
		private byte scannerBarcodeLength = 0;
		public byte ScannerBarcodeLength
		{
			set { scannerBarcodeLength = value; }
			get { return scannerBarcodeLength; }
		}
		private byte scannerBarcodeStart = 0;
		public byte ScannerBarcodeStart
		{
			set { scannerBarcodeStart = value; }
			get { return scannerBarcodeStart; }
		}
		private bool isScannerInfo = false;
		public bool IsScannerInfo
		{
			set { isScannerInfo = value; }
			get { return isScannerInfo; }
		}
		/// <summary>
		/// Index into linkExtComboBox's four items (0–3); values 2 and 3 are the AI modes that use
		/// ScannerBarcodeAI.
		/// </summary>
		private byte scannerBarcodeDataType = 0;
		public byte ScannerBarcodeDataType
		{
			set { scannerBarcodeDataType = value; }
			get { return scannerBarcodeDataType; }
		}
		/// <summary>
		/// Kept only for data types 2 and 3 and must not exceed 9999, the designer maximum of
		/// aiNumericUpDown.
		/// </summary>
		private ushort scannerBarcodeAI = 0;
		public ushort ScannerBarcodeAI
		{
			set { scannerBarcodeAI = value; }
			get { return scannerBarcodeAI; }
		}

		private InputProperty inputProperty;

		public InputProperty InputProperty
		{
			get { return inputProperty; }
			set { inputProperty = value; }
		}
		//
		// 必要なデザイナ変数です。
		//
		private System.ComponentModel.IContainer components = null;

		public SetTableAdvForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
			// Runs before the size is forced to 390×280, replacing the designer ClientSize.
			ResetUI(UIAPPSettingManager.Setting);
			this.Width = 390;
			this.Height = 280;
			// Without this edition check passing, the special-value row is hidden, and the form
			// and both buttons move up by 30 pixels to close the gap.
			if (!ProgramSetting.IsVerProOrAddVerDev())
			{
				label27.Visible = false;
				userDefineNumericUpDown.Visible = false;
				this.Height = 250;
				okButton.Top -= 30;
				cancelButton.Top -= 30;
			}
		}
		/// <summary>
		/// Raised while code, not the user, changes controls. The barcode, scan-info and link
		/// handlers return at once while it is set. The layout and temp-table handlers only skip
		/// auto-ticking modeNoCheckBox.
		/// </summary>
		bool auto = false;
		/// <summary>
		/// ロードが終了した時
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SetTableAdvForm_Load(object sender, System.EventArgs e)
		{
			auto = true;
			printZeroCheckBox.Checked = printZero;
			displayInPrinterCheckBox.Checked = displayInPrinter;

			storeInfoCheckBox.Checked = store;

            //必ずuint.MaxValueより小さいデータ型で実行しないと誤差が発生(0xfffffffe→0x100000000等)
            userDefineNumericUpDown.Minimum = 0;
			userDefineNumericUpDown.Maximum = uint.MaxValue;
			userDefineNumericUpDown.Value = (decimal)userDefineValue;
			// Fires tempTableCheckBox_CheckedChanged with auto set; when false it disables
			// groupBox5 and clears the mode boxes before they are restored below.
			tempTableCheckBox.Checked = isTempTable;

			// Enum-to-index map that must match the Items order in InitializeComponent and the
			// reverse switch in DoOk. For example, Custum3 selects index 6. A value not listed
			// leaves the selection unchanged. Setting SelectedIndex fires
			// layoutTypeComboBox_SelectedIndexChanged, which clears the mode boxes for any index
			// other than 0. The boxes are ticked only after this step, so they survive.
			switch (tableLayoutType)
			{
				case LayoutType.None:
					layoutTypeComboBox.SelectedIndex =  0;
					break;
				case LayoutType.Discount:
					layoutTypeComboBox.SelectedIndex =  1;
					break;
				case LayoutType.CopyLayout:
					layoutTypeComboBox.SelectedIndex =  2;
					break;
				case LayoutType.Beef:
					layoutTypeComboBox.SelectedIndex =  3;
					break;
				case LayoutType.Custum1:
					layoutTypeComboBox.SelectedIndex =  4;
					break;
				case LayoutType.Custum2:
					layoutTypeComboBox.SelectedIndex =  5;
					break;
				case LayoutType.Custum3:
					layoutTypeComboBox.SelectedIndex =  6;
					break;
				case LayoutType.Custum4:
					layoutTypeComboBox.SelectedIndex =  7;
					break;
				case LayoutType.Custum5:
					layoutTypeComboBox.SelectedIndex =  8;
					break;
				case LayoutType.Custum6:
					layoutTypeComboBox.SelectedIndex =  9;
					break;
				case LayoutType.Custum7:
					layoutTypeComboBox.SelectedIndex =  10;
					break;
				case LayoutType.Custum8:
					layoutTypeComboBox.SelectedIndex =  11;
					break;
				case LayoutType.Custum9:
					layoutTypeComboBox.SelectedIndex =  12;
					break;
				case LayoutType.Custum10:
					layoutTypeComboBox.SelectedIndex =  13;
					break;
				case LayoutType.TableLayout:
					layoutTypeComboBox.SelectedIndex =  14;
					break;
                case LayoutType.POPingNetzXLayout:
                    layoutTypeComboBox.SelectedIndex = 15;
                    break;
                case LayoutType.FA4Layout:
                    layoutTypeComboBox.SelectedIndex = 16;
                    break;
                case LayoutType.AllType:
					layoutTypeComboBox.SelectedIndex =  17;
					break;
			}
			// Each set bit ticks its box; nothing is unticked here, so boxes start from the
			// designer's unticked state.
			if (((int)tempMode & (int)TempTableMode.NO) > 0)
			{
				modeNoCheckBox.Checked = true;
			}
			if (((int)tempMode & (int)TempTableMode.Input) > 0)
			{
				modeInputCheckBox.Checked = true;
			}
			if (((int)tempMode & (int)TempTableMode.Group) > 0)
			{
				modeGroupCheckBox.Checked = true;
			}
			if (((int)tempMode & (int)TempTableMode.SearchBarcode) > 0)
			{
				modeBarCheckBox.Checked = true;
			}
			if (((int)tempMode & (int)TempTableMode.SearchText) > 0)
			{
				modeTextCheckBox.Checked = true;
			}
			if (((int)tempMode & (int)TempTableMode.Set) > 0)
			{
				modeSetCheckBox.Checked = true;
			}

			// Input-property boxes are restored only for a temp table; otherwise DoOk stores None
			// anyway.
			if (isTempTable)
			{
				if(((int)inputProperty & (int)neoXPartner.InputProperty.MustInput) >0)
				{
					mustInputCheckBox.Checked = true;
				}
				if(((int)inputProperty & (int)neoXPartner.InputProperty.MustFull) > 0)
				{
					mustFullCheckBox.Checked = true;
				}
				if(((int)inputProperty & (int)neoXPartner.InputProperty.ZeroDisable) > 0)
				{
					notZeroCheckBox.Checked = true;
				}
				if(((int)inputProperty & (int)neoXPartner.InputProperty.ExitWhenFull) > 0)
				{
					fullAutoEndCheckBox.Checked = true;
				}
				if(((int)inputProperty & (int)neoXPartner.InputProperty.ScannerEnable) > 0)
				{
					allowScannerCheckBox.Checked = true;
				}
				if(((int)inputProperty & (int)neoXPartner.InputProperty.ScanerOnly) > 0)
				{
					scanOnlyCheckBox.Checked = true;
				}
			}
			if (!isTempTable)
			{
				groupBox5.Enabled = false;
			}
			titleTextBox.Text = tempTitle;

			if (inputPri == TableInputPri.NO)
			{
				noradioButton.Checked = true;
			}
			if (inputPri == TableInputPri.View)
			{
				viewRadioButton.Checked = true;
			}
			keepcheckBox.Checked = inputPriKeep;

			if (IsCodeTable)
			{
				storeInfoCheckBox.Visible = false;
			}

			if (hasStore)
			{
				storeInfoCheckBox.Enabled = false;
			}

			// When the temp status may not change, the checkbox is locked. An existing temp table
			// keeps its title and modes editable but its layout type fixed; a non-temp table gets
			// the whole section disabled.
			if(!enableChangeTemp)
			{
				// 一時テーブルではありえない(店舗情報をチェックループに入れることがある)
				tempTableCheckBox.Enabled = false;
				if (!tempTableCheckBox.Checked)
				{
					groupBox5.Enabled = false;
				}
				else
				{
					label8.Enabled = false;
					layoutTypeComboBox.Enabled = false;
				}
			}

			// Without edit-all permission every top-level control, including okButton and the
			// group boxes with their children, is disabled. Cancel is re-enabled, so the dialog
			// can only be closed without saving.
			if (!DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll())
			{
				foreach(Control c in this.Controls)
					c.Enabled = false;
				cancelButton.Enabled = true;
			}
			allowErrorNoCheckBox.Checked = allowErrorNo;

			scannerEnableCheckBox.Checked = isEnableScanner;

			// Default for the non-scan-info case; its change handler returns at once because auto
			// is set.
			linkExtComboBox.SelectedIndex = 0;
			if (isScannerInfo)
			{
				scannerInfoCheckBox.Checked = true;
				scannerGroupBox.Enabled = true;
				barTypeCheckBox.Checked = scannerBarcodeType < 0xFF;
				if (barTypeCheckBox.Checked)
				{
					barTypeComboBox.Enabled = true;
					// Byte code to item index: codes 0,1,4,5,6,7,2,3,8 select indices 0 to 8. For
					// example, 0x02 selects index 6. DoOk applies the inverse map.
					switch (scannerBarcodeType)
					{
						case 0x00:
							barTypeComboBox.SelectedIndex = 0;
							break;
						case 0x01:
							barTypeComboBox.SelectedIndex = 1;
							break;
						case 0x04:
							barTypeComboBox.SelectedIndex = 2;
							break;
						case 0x05:
							barTypeComboBox.SelectedIndex = 3;
							break;
						case 0x06:
							barTypeComboBox.SelectedIndex = 4;
							break;
						case 0x07:
							barTypeComboBox.SelectedIndex = 5;
							break;
						case 0x02:
							barTypeComboBox.SelectedIndex = 6;
							break;
						case 0x03:
							barTypeComboBox.SelectedIndex = 7;
							break;
						case 0x08:
							barTypeComboBox.SelectedIndex = 8;
							break;
					}
				}
				else
				{
					barTypeComboBox.SelectedIndex = -1;
					barTypeComboBox.Enabled = false;
				}

				barLengthCheckBox.Checked = (scannerBarcodeLength > 0);
				if (barLengthCheckBox.Checked)
				{
					barLengthNumericUpDown.Value = (decimal)scannerBarcodeLength;
					// Indices 0, 1, 6 and 7 are the fixed-length types, so the stored length is
					// shown but locked.
					switch (barTypeComboBox.SelectedIndex)
					{
						case 0:
						case 1:
						case 6:
						case 7:
							barLengthNumericUpDown.Enabled = false;
							break;
						default:
							barLengthNumericUpDown.Enabled = true;
							break;
					}
					barLengthNumericUpDown.Minimum = 1;
					barLengthNumericUpDown.Maximum = 255;
				}
				else
				{
					barLengthNumericUpDown.Enabled = false;
					barLengthNumericUpDown.Value = 0;
					barLengthNumericUpDown.Minimum = 0;
					barLengthNumericUpDown.Maximum = 255;
				}
				// barStartNumericUpDown has a designer minimum of 1, and NumericUpDown rejects a
				// Value below Minimum. A stored 0, which DoOk writes when scan info is off, is
				// raised to 1 first.
				if (scannerBarcodeStart <= 0)
				{
					scannerBarcodeStart = 1;
				}
				barStartNumericUpDown.Value = scannerBarcodeStart;
				if (scannerBarcodeDataType < 0)
				{
					scannerBarcodeDataType = 0;
				}
				aiNumericUpDown.Minimum = 0;
				// Requires scannerBarcodeDataType to be 0–3, matching the four items; indices 2
				// and 3 enable the AI field.
				linkExtComboBox.SelectedIndex = scannerBarcodeDataType;
				if (linkExtComboBox.SelectedIndex > 1)
				{
					aiNumericUpDown.Enabled = true;
					aiNumericUpDown.Value = scannerBarcodeAI;
				}
				else
				{
					aiNumericUpDown.Enabled = false;
					aiNumericUpDown.Value = 0;
				}
			}
			else
			{
				scannerGroupBox.Enabled = false;
			}
			auto = false;
		}

		private void okButton_Click(object sender, System.EventArgs e)
		{
			DoOk();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
		/// <summary>
		/// OKボタンを押したとき
		/// </summary>
		protected override void DoOk()
		{
			// Fetched before validation; the title-length check below uses et.GetLength, so the
			// limit of 32 is in that encoder's units, not characters.
			PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
			EncodeTransfer et = DataCenter.GetET();

			
			base.DoOk ();

			printZero = printZeroCheckBox.Checked;
			store = storeInfoCheckBox.Checked;
			displayInPrinter = displayInPrinterCheckBox.Checked;
			userDefineValue = (uint)userDefineNumericUpDown.Value;
			// Exactly one of the two radio buttons is expected to be checked; if neither is,
			// inputPri keeps its previous value.
			if (noradioButton.Checked)
			{
				inputPri = TableInputPri.NO;
			}
			if (viewRadioButton.Checked)
			{
				inputPri = TableInputPri.View;
			}
			inputPriKeep = keepcheckBox.Checked;

			if (tempTableCheckBox.Checked)
			{
				isTempTable = true;
				// An overlong title shows an error and returns without setting DialogResult, so
				// the dialog stays open. Fields assigned above already hold the new values at that
				// point.
				if (et.GetLength(titleTextBox.Text) > 32)
				{
					MessageBox.Show(String.Format(MessageRes.TableTempInputLayoutNameError, 16, 32), PartnerRes.MessageBoxError, 
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
					return;
				}
				tempTitle = titleTextBox.Text;

				// Inverse of the Load switch: item index back to LayoutType, in the same order as
				// the combo's Items.
				switch (layoutTypeComboBox.SelectedIndex)
				{
					case 0:
						tableLayoutType = LayoutType.None;
						break;
					case 1:
						tableLayoutType = LayoutType.Discount;
						break;
					case 2:
						tableLayoutType = LayoutType.CopyLayout;
						break;
					case 3:
						tableLayoutType = LayoutType.Beef;
						break;
					case 4:
						tableLayoutType = LayoutType.Custum1;
						break;
					case 5:
						tableLayoutType = LayoutType.Custum2;
						break;
					case 6:
						tableLayoutType = LayoutType.Custum3;
						break;
					case 7:
						tableLayoutType = LayoutType.Custum4;
						break;
					case 8:
						tableLayoutType = LayoutType.Custum5;
						break;
					case 9:
						tableLayoutType = LayoutType.Custum6;
						break;
					case 10:
						tableLayoutType = LayoutType.Custum7;
						break;
					case 11:
						tableLayoutType = LayoutType.Custum8;
						break;
					case 12:
						tableLayoutType = LayoutType.Custum9;
						break;
					case 13:
						tableLayoutType = LayoutType.Custum10;
						break;
					case 14:
						tableLayoutType = LayoutType.TableLayout;
                        break;
                    case 15:
                        tableLayoutType = LayoutType.POPingNetzXLayout;
                        break;
                    case 16:
                        tableLayoutType = LayoutType.FA4Layout;
                        break;
                    case 17:
						tableLayoutType = LayoutType.AllType;
						break;
				}
				// Modes are collected only for layout index 0, the first item. For any other
				// layout the mode boxes are disabled and cleared by the layout handler, and None
				// is stored.
				tempMode = TempTableMode.None;
				if (layoutTypeComboBox.SelectedIndex == 0)
				{
					if (modeBarCheckBox.Checked)
					{
						tempMode |= TempTableMode.SearchBarcode;
					}
					if (modeGroupCheckBox.Checked)
					{
						tempMode |= TempTableMode.Group;
					}
					if (modeInputCheckBox.Checked)
					{
						tempMode |= TempTableMode.Input;
					}
					if (modeNoCheckBox.Checked)
					{
						tempMode |= TempTableMode.NO;
					}
					if (modeSetCheckBox.Checked)
					{
						tempMode |= TempTableMode.Set;
					}
					if (modeTextCheckBox.Checked)
					{
						tempMode |= TempTableMode.SearchText;
					}
				}
				inputProperty = neoXPartner.InputProperty.None;
				if(mustInputCheckBox.Checked)
				{
					inputProperty |= neoXPartner.InputProperty.MustInput;
				}
				if(mustFullCheckBox.Checked)
				{
					inputProperty|= neoXPartner.InputProperty.MustFull;
				}
				if(notZeroCheckBox.Checked)
				{
					inputProperty |= neoXPartner.InputProperty.ZeroDisable;
				}
				if(fullAutoEndCheckBox.Checked)
				{
					inputProperty |= neoXPartner.InputProperty.ExitWhenFull;
				}
				// ScanerOnly is added only together with ScannerEnable, matching the pairing kept
				// by the two scanner checkbox handlers.
				if(allowScannerCheckBox.Checked)
				{
					inputProperty |= neoXPartner.InputProperty.ScannerEnable;
					if(scanOnlyCheckBox.Checked)
					{
						inputProperty |= neoXPartner.InputProperty.ScanerOnly;
					}
				}
			}
			else
			{
				// A non-temp table stores neutral values, with AllType as the layout, matching the
				// field defaults.
				isTempTable = false;
				tempTitle = "";
				tempMode = neoXPartner.TempTableMode.None;
				tableLayoutType = LayoutType.AllType;
				inputProperty = neoXPartner.InputProperty.None;
			}
			allowErrorNo = allowErrorNoCheckBox.Checked;
			isEnableScanner = scannerEnableCheckBox.Checked;
			if (scannerInfoCheckBox.Checked)
			{
				isScannerInfo = true;
				if (barTypeCheckBox.Checked)
				{
					// Index to byte code, the inverse of Load's map: for example, index 2 stores
					// 0x04.
					switch (barTypeComboBox.SelectedIndex)
					{
						case 0:
							scannerBarcodeType = 0x00;
							break;
						case 1:
							scannerBarcodeType = 0x01;
							break;
						case 2:
							scannerBarcodeType = 0x04;
							break;
						case 3:
							scannerBarcodeType = 0x05;
							break;
						case 4:
							scannerBarcodeType = 0x06;
							break;
						case 5:
							scannerBarcodeType = 0x07;
							break;
						case 6:
							scannerBarcodeType = 0x02;
							break;
						case 7:
							scannerBarcodeType = 0x03;
							break;
						case 8:
							scannerBarcodeType = 0x08;
							break;
					}
				}
				else
				{
					// 0xFF marks "no type", which Load reads back as an unticked type box.
					scannerBarcodeType = 0xFF;
				}
				if (barLengthCheckBox.Checked)
				{
					scannerBarcodeLength = (byte)barLengthNumericUpDown.Value;
				}
				else
				{
					scannerBarcodeLength = 0;
				}
				scannerBarcodeStart = (byte)barStartNumericUpDown.Value;
				scannerBarcodeDataType = (byte)linkExtComboBox.SelectedIndex;
				// The AI value is kept only for the two AI data types (2 and 3); otherwise 0 is
				// stored.
				if (scannerBarcodeDataType > 1)
				{
					scannerBarcodeAI = (ushort)aiNumericUpDown.Value;
				}
				else
				{
					scannerBarcodeAI = 0;
				}
			}
			else
			{
				// Scan info off resets every scanner field. The start of 0 written here is raised
				// to 1 by Load next time.
				isScannerInfo = false;
                scannerBarcodeType = 0xFF;
				scannerBarcodeLength = 0x00;
				scannerBarcodeStart = 0x00;
				scannerBarcodeAI = 0x00;
				scannerBarcodeDataType = 0x00;
			}
			this.DialogResult = DialogResult.OK;
        }

		/// <summary>
		/// Index 0 enables the mode box group and, on a user change, ticks the call-mode box as a
		/// default so at least one mode is set. Any other index disables the group and unticks
		/// every mode, so DoOk stores None.
		/// </summary>
		private void layoutTypeComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (layoutTypeComboBox.SelectedIndex == 0)
			{
				groupBox3.Enabled = true;
				if (!auto)
				{
					modeNoCheckBox.Checked = true;
				}
			}
			else
			{
				groupBox3.Enabled = false;
				modeBarCheckBox.Checked = false;
				modeGroupCheckBox.Checked = false;
				modeInputCheckBox.Checked = false;
				modeNoCheckBox.Checked = false;
				modeSetCheckBox.Checked = false;
				modeTextCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Ticking enables the temp section, and on a user change with layout index 0 it ticks the
		/// call mode. Unticking disables the section and clears the modes; the input-property boxes
		/// stay as they are, but DoOk ignores them for non-temp tables.
		/// </summary>
		private void tempTableCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (tempTableCheckBox.Checked)
			{
				groupBox5.Enabled = true;
				if (!auto)
				{
					if (layoutTypeComboBox.SelectedIndex == 0)
					{
						modeNoCheckBox.Checked = true;
					}
				}
			}
			else
			{
				groupBox5.Enabled = false;
				modeBarCheckBox.Checked = false;
				modeGroupCheckBox.Checked = false;
				modeInputCheckBox.Checked = false;
				modeNoCheckBox.Checked = false;
				modeSetCheckBox.Checked = false;
				modeTextCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Store-info and temp table exclude each other. Ticking store info unticks the temp box,
		/// which runs tempTableCheckBox_CheckedChanged and clears the modes, and then locks it.
		/// Unticking only re-enables the temp box, leaving it unticked.
		/// </summary>
		private void storeInfoCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			if (storeInfoCheckBox.Checked)
			{
				tempTableCheckBox.Checked = false;
				tempTableCheckBox.Enabled = false;
				groupBox5.Enabled = false;
			}
			else
			{
				tempTableCheckBox.Enabled = true;
			}
		}

		private void scannerEnableCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// 空

		}

		/// <summary>
		/// On a user tick, the first type (index 0, 13 digits) is selected. Because auto is set,
		/// barTypeComboBox_SelectedIndexChanged is skipped, so the fixed length of 13 is applied
		/// here when the length box is ticked. Unticking clears the selection and makes the length
		/// editable again.
		/// </summary>
		private void barTypeCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			auto = true;
			if (barTypeCheckBox.Checked)
			{
				barTypeComboBox.SelectedIndex = 0;
				barTypeComboBox.Enabled = true;
				if (barLengthCheckBox.Checked)
				{
					barLengthNumericUpDown.Value = 13;
					barLengthNumericUpDown.Enabled = false;
				}
			}
			else
			{
				barTypeComboBox.SelectedIndex = -1;
				barTypeComboBox.Enabled = false;
				if (barLengthCheckBox.Checked)
				{
					barLengthNumericUpDown.Enabled = true;
				}
			}
			auto = false;
		}

		/// <summary>
		/// Fixed lengths per type index: 0→13, 1→8, 6→12, 7→7, all locked. For another type, Value
		/// becomes 0 and then Minimum becomes 1. NumericUpDown raises Value to a new Minimum above
		/// it, so the box shows 1. For example, picking index 2 and ticking length shows 1,
		/// editable. Unticking lowers Minimum first so Value can become 0.
		/// </summary>
		private void barLengthCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			auto = true;
			if (barLengthCheckBox.Checked)
			{
				if (barTypeCheckBox.Checked)
				{
					if (barTypeComboBox.SelectedIndex == 0)
					{
						barLengthNumericUpDown.Enabled = false;
						barLengthNumericUpDown.Value = 13;
					}
					else if (barTypeComboBox.SelectedIndex == 1)
					{
						barLengthNumericUpDown.Enabled = false;
						barLengthNumericUpDown.Value = 8;
					}
					else if (barTypeComboBox.SelectedIndex == 6)
					{
						barLengthNumericUpDown.Enabled = false;
						barLengthNumericUpDown.Value = 12;
					}
					else if(barTypeComboBox.SelectedIndex == 7)
					{
						barLengthNumericUpDown.Enabled = false;
						barLengthNumericUpDown.Value = 7;
					}
					else
					{
						barLengthNumericUpDown.Enabled = true;
						barLengthNumericUpDown.Value = 0;
					}
				}
				else
				{
					barLengthNumericUpDown.Enabled = true;
					barLengthNumericUpDown.Value = 1;
				}
				barLengthNumericUpDown.Minimum = 1;
			}
			else
			{
				barLengthNumericUpDown.Minimum = 0;
				barLengthNumericUpDown.Enabled = false;
				barLengthNumericUpDown.Value = 0;
			}
			auto = false;
		}

		/// <summary>
		/// Acts only while the length box is ticked. Fixed-length types set and lock the length,
		/// and other types unlock it and keep the current value. Index -1 falls into the unlock
		/// branch.
		/// </summary>
		private void barTypeComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			auto = true;
			if (barLengthCheckBox.Checked)
			{
				if (barTypeComboBox.SelectedIndex == 0)
				{
					barLengthNumericUpDown.Enabled = false;
					barLengthNumericUpDown.Value = 13;
				}
				else if (barTypeComboBox.SelectedIndex == 1)
				{
					barLengthNumericUpDown.Enabled = false;
					barLengthNumericUpDown.Value = 8;
				}
				else if (barTypeComboBox.SelectedIndex == 6)
				{
					barLengthNumericUpDown.Enabled = false;
					barLengthNumericUpDown.Value = 12;
				}
				else if( barTypeComboBox.SelectedIndex ==7 )
				{
					barLengthNumericUpDown.Enabled = false;
					barLengthNumericUpDown.Value = 7;
				}
				else
				{
					barLengthNumericUpDown.Enabled = true;
				}
			}
			auto = false;
		}

		/// <summary>
		/// Unticking resets every scanner control to the same defaults DoOk stores when scan info
		/// is off. Minimum is lowered before Value is set to 0, and the auto flag stops the nested
		/// checkbox and combo handlers from refilling values.
		/// </summary>
		private void scannerInfoCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			auto = true;
			if (scannerInfoCheckBox.Checked)
			{
				scannerGroupBox.Enabled = true;
			}
			else
			{
				barLengthNumericUpDown.Minimum = 0;
				barTypeComboBox.SelectedIndex = -1;
				barTypeComboBox.Enabled = false;
				barTypeCheckBox.Checked = false;
				barLengthCheckBox.Checked = false;
				barLengthNumericUpDown.Enabled = false;
				barLengthNumericUpDown.Value = 0;
				barStartNumericUpDown.Value = 1;
				aiNumericUpDown.Value = 0;
				linkExtComboBox.SelectedIndex = 0;
				aiNumericUpDown.Enabled = false;
				scannerGroupBox.Enabled = false;
			}
			auto = false;
		}

		/// <summary>
		/// Data types 2 and 3 (the AI items) enable the AI value; the others disable it and zero
		/// it, so DoOk stores 0.
		/// </summary>
		private void linkExtComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (auto)
				return;
			auto = true;
			if (linkExtComboBox.SelectedIndex > 1)
			{
				aiNumericUpDown.Enabled = true;
			}
			else
			{
				aiNumericUpDown.Enabled = false;
				aiNumericUpDown.Value = 0;
			}
			auto = false;
		}

		/// <summary>
		/// Keeps the rule that scanner-only implies scanner allowed. The resulting allowScanner
		/// change does nothing further, because that box is now ticked.
		/// </summary>
		private void scanOnlyCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (scanOnlyCheckBox.Checked)
				allowScannerCheckBox.Checked = true;
		}

		/// <summary>
		/// The counterpart rule: removing scanner permission also removes scanner-only. The two
		/// handlers stop after one step each.
		/// </summary>
		private void allowScannerCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			if (!allowScannerCheckBox.Checked)
				scanOnlyCheckBox.Checked = false;
		}

		#region IUIAppColorSet メンバ

		/// <summary>
		/// Applies the shared color and font settings. It is called from the constructor, so it
		/// also works as the IUIAppColorSet reset for this form.
		/// </summary>
		public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
		{
			this.BackColor = setting.backColor;
			this.ForeColor = setting.foreColor;
			setting.SetButtonAppearance(this.okButton);
			setting.SetButtonAppearance(this.cancelButton);
			setting.SetControls(this.groupBox1);
            setting.SetFont(this);
		}

		#endregion

		#region Windows フォーム デザイナ で生成されたコード 

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		#endregion

		/// <summary>
		/// Builds the controls. The Items order of layoutTypeComboBox, barTypeComboBox and
		/// linkExtComboBox must stay in step with the index switches in Load, DoOk and the
		/// handlers. Ranges set here, such as the start minimum of 1 and the AI maximum of 9999,
		/// constrain the values Load may assign.
		/// </summary>
		private void InitializeComponent()
		{
            this.cancelButton = new System.Windows.Forms.Button();
            this.okButton = new System.Windows.Forms.Button();
            this.printZeroCheckBox = new System.Windows.Forms.CheckBox();
            this.displayInPrinterCheckBox = new System.Windows.Forms.CheckBox();
            this.storeInfoCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.scannerInfoCheckBox = new System.Windows.Forms.CheckBox();
            this.scannerEnableCheckBox = new System.Windows.Forms.CheckBox();
            this.tempTableCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.scanOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this.linkTableReadTableOnlyCheckBox = new System.Windows.Forms.CheckBox();
            this.allowScannerCheckBox = new System.Windows.Forms.CheckBox();
            this.fullAutoEndCheckBox = new System.Windows.Forms.CheckBox();
            this.notZeroCheckBox = new System.Windows.Forms.CheckBox();
            this.mustFullCheckBox = new System.Windows.Forms.CheckBox();
            this.mustInputCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.modeSetCheckBox = new System.Windows.Forms.CheckBox();
            this.modeGroupCheckBox = new System.Windows.Forms.CheckBox();
            this.modeBarCheckBox = new System.Windows.Forms.CheckBox();
            this.modeTextCheckBox = new System.Windows.Forms.CheckBox();
            this.modeInputCheckBox = new System.Windows.Forms.CheckBox();
            this.modeNoCheckBox = new System.Windows.Forms.CheckBox();
            this.titleTextBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.layoutTypeComboBox = new neoXPartner.PartnerComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.scannerGroupBox = new System.Windows.Forms.GroupBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.aiNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label28 = new System.Windows.Forms.Label();
            this.linkExtComboBox = new neoXPartner.PartnerComboBox();
            this.barStartNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.barLengthNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.barTypeComboBox = new neoXPartner.PartnerComboBox();
            this.barLengthCheckBox = new System.Windows.Forms.CheckBox();
            this.barTypeCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.keepcheckBox = new System.Windows.Forms.CheckBox();
            this.noradioButton = new System.Windows.Forms.RadioButton();
            this.viewRadioButton = new System.Windows.Forms.RadioButton();
            this.allowErrorNoCheckBox = new System.Windows.Forms.CheckBox();
            this.userDefineNumericUpDown = new neoXPartner.PartnerNumericUpDown();
            this.label27 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.scannerGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aiNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barStartNumericUpDown)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barLengthNumericUpDown)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userDefineNumericUpDown)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(255, 193);
            this.cancelButton.Margin = new System.Windows.Forms.Padding(4);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(88, 29);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "キャンセル";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // okButton
            // 
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(161, 193);
            this.okButton.Margin = new System.Windows.Forms.Padding(4);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(88, 29);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // printZeroCheckBox
            // 
            this.printZeroCheckBox.AutoSize = true;
            this.printZeroCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.printZeroCheckBox.Location = new System.Drawing.Point(24, 64);
            this.printZeroCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.printZeroCheckBox.Name = "printZeroCheckBox";
            this.printZeroCheckBox.Size = new System.Drawing.Size(160, 19);
            this.printZeroCheckBox.TabIndex = 17;
            this.printZeroCheckBox.Text = "Key項目に「0」コードが有効";
            this.printZeroCheckBox.UseVisualStyleBackColor = true;
            // 
            // displayInPrinterCheckBox
            // 
            this.displayInPrinterCheckBox.AutoSize = true;
            this.displayInPrinterCheckBox.Checked = true;
            this.displayInPrinterCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.displayInPrinterCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.displayInPrinterCheckBox.Location = new System.Drawing.Point(24, 24);
            this.displayInPrinterCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.displayInPrinterCheckBox.Name = "displayInPrinterCheckBox";
            this.displayInPrinterCheckBox.Size = new System.Drawing.Size(84, 19);
            this.displayInPrinterCheckBox.TabIndex = 16;
            this.displayInPrinterCheckBox.Text = "本体で表示";
            this.displayInPrinterCheckBox.UseVisualStyleBackColor = true;
            // 
            // storeInfoCheckBox
            // 
            this.storeInfoCheckBox.AutoSize = true;
            this.storeInfoCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.storeInfoCheckBox.Location = new System.Drawing.Point(233, 34);
            this.storeInfoCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.storeInfoCheckBox.Name = "storeInfoCheckBox";
            this.storeInfoCheckBox.Size = new System.Drawing.Size(145, 19);
            this.storeInfoCheckBox.TabIndex = 15;
            this.storeInfoCheckBox.Text = "店舗情報テーブルに指定";
            this.storeInfoCheckBox.UseVisualStyleBackColor = true;
            this.storeInfoCheckBox.Visible = false;
            this.storeInfoCheckBox.CheckedChanged += new System.EventHandler(this.storeInfoCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.scannerInfoCheckBox);
            this.groupBox1.Controls.Add(this.scannerEnableCheckBox);
            this.groupBox1.Controls.Add(this.tempTableCheckBox);
            this.groupBox1.Controls.Add(this.storeInfoCheckBox);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Controls.Add(this.scannerGroupBox);
            this.groupBox1.Location = new System.Drawing.Point(680, 13);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox1.Size = new System.Drawing.Size(446, 670);
            this.groupBox1.TabIndex = 18;
            this.groupBox1.TabStop = false;
            // 
            // scannerInfoCheckBox
            // 
            this.scannerInfoCheckBox.AutoSize = true;
            this.scannerInfoCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.scannerInfoCheckBox.Location = new System.Drawing.Point(19, 463);
            this.scannerInfoCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.scannerInfoCheckBox.Name = "scannerInfoCheckBox";
            this.scannerInfoCheckBox.Size = new System.Drawing.Size(144, 19);
            this.scannerInfoCheckBox.TabIndex = 38;
            this.scannerInfoCheckBox.Text = "スキャン呼出の詳細設定";
            this.scannerInfoCheckBox.UseVisualStyleBackColor = true;
            this.scannerInfoCheckBox.CheckedChanged += new System.EventHandler(this.scannerInfoCheckBox_CheckedChanged);
            // 
            // scannerEnableCheckBox
            // 
            this.scannerEnableCheckBox.AutoSize = true;
            this.scannerEnableCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.scannerEnableCheckBox.Location = new System.Drawing.Point(19, 443);
            this.scannerEnableCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.scannerEnableCheckBox.Name = "scannerEnableCheckBox";
            this.scannerEnableCheckBox.Size = new System.Drawing.Size(170, 19);
            this.scannerEnableCheckBox.TabIndex = 37;
            this.scannerEnableCheckBox.Text = "連続入力時スキャン呼出許可";
            this.scannerEnableCheckBox.UseVisualStyleBackColor = true;
            this.scannerEnableCheckBox.CheckedChanged += new System.EventHandler(this.scannerEnableCheckBox_CheckedChanged);
            // 
            // tempTableCheckBox
            // 
            this.tempTableCheckBox.AutoSize = true;
            this.tempTableCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.tempTableCheckBox.Location = new System.Drawing.Point(19, 34);
            this.tempTableCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.tempTableCheckBox.Name = "tempTableCheckBox";
            this.tempTableCheckBox.Size = new System.Drawing.Size(141, 19);
            this.tempTableCheckBox.TabIndex = 0;
            this.tempTableCheckBox.Text = "レイアウトテーブルに指定";
            this.tempTableCheckBox.UseVisualStyleBackColor = true;
            this.tempTableCheckBox.CheckedChanged += new System.EventHandler(this.tempTableCheckBox_CheckedChanged);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.groupBox4);
            this.groupBox5.Controls.Add(this.groupBox3);
            this.groupBox5.Controls.Add(this.titleTextBox);
            this.groupBox5.Controls.Add(this.label1);
            this.groupBox5.Controls.Add(this.layoutTypeComboBox);
            this.groupBox5.Controls.Add(this.label8);
            this.groupBox5.Location = new System.Drawing.Point(19, 51);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox5.Size = new System.Drawing.Size(408, 257);
            this.groupBox5.TabIndex = 34;
            this.groupBox5.TabStop = false;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.scanOnlyCheckBox);
            this.groupBox4.Controls.Add(this.linkTableReadTableOnlyCheckBox);
            this.groupBox4.Controls.Add(this.allowScannerCheckBox);
            this.groupBox4.Controls.Add(this.fullAutoEndCheckBox);
            this.groupBox4.Controls.Add(this.notZeroCheckBox);
            this.groupBox4.Controls.Add(this.mustFullCheckBox);
            this.groupBox4.Controls.Add(this.mustInputCheckBox);
            this.groupBox4.Location = new System.Drawing.Point(19, 161);
            this.groupBox4.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox4.Size = new System.Drawing.Size(362, 80);
            this.groupBox4.TabIndex = 37;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "入力方式";
            // 
            // scanOnlyCheckBox
            // 
            this.scanOnlyCheckBox.AutoSize = true;
            this.scanOnlyCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.scanOnlyCheckBox.Location = new System.Drawing.Point(182, 56);
            this.scanOnlyCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.scanOnlyCheckBox.Name = "scanOnlyCheckBox";
            this.scanOnlyCheckBox.Size = new System.Drawing.Size(132, 19);
            this.scanOnlyCheckBox.TabIndex = 7;
            this.scanOnlyCheckBox.Text = "スキャナのみ入力許可";
            this.scanOnlyCheckBox.UseVisualStyleBackColor = true;
            this.scanOnlyCheckBox.CheckedChanged += new System.EventHandler(this.scanOnlyCheckBox_CheckedChanged);
            // 
            // linkTableReadTableOnlyCheckBox
            // 
            this.linkTableReadTableOnlyCheckBox.AutoSize = true;
            this.linkTableReadTableOnlyCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.linkTableReadTableOnlyCheckBox.Location = new System.Drawing.Point(7, 182);
            this.linkTableReadTableOnlyCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.linkTableReadTableOnlyCheckBox.Name = "linkTableReadTableOnlyCheckBox";
            this.linkTableReadTableOnlyCheckBox.Size = new System.Drawing.Size(181, 19);
            this.linkTableReadTableOnlyCheckBox.TabIndex = 6;
            this.linkTableReadTableOnlyCheckBox.Text = "テーブル内容選択のみ入力可能";
            this.linkTableReadTableOnlyCheckBox.UseVisualStyleBackColor = true;
            this.linkTableReadTableOnlyCheckBox.Visible = false;
            // 
            // allowScannerCheckBox
            // 
            this.allowScannerCheckBox.AutoSize = true;
            this.allowScannerCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.allowScannerCheckBox.Location = new System.Drawing.Point(16, 56);
            this.allowScannerCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.allowScannerCheckBox.Name = "allowScannerCheckBox";
            this.allowScannerCheckBox.Size = new System.Drawing.Size(121, 19);
            this.allowScannerCheckBox.TabIndex = 5;
            this.allowScannerCheckBox.Text = "スキャナー入力許可";
            this.allowScannerCheckBox.UseVisualStyleBackColor = true;
            this.allowScannerCheckBox.CheckedChanged += new System.EventHandler(this.allowScannerCheckBox_CheckedChanged);
            // 
            // fullAutoEndCheckBox
            // 
            this.fullAutoEndCheckBox.AutoSize = true;
            this.fullAutoEndCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.fullAutoEndCheckBox.Location = new System.Drawing.Point(182, 37);
            this.fullAutoEndCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.fullAutoEndCheckBox.Name = "fullAutoEndCheckBox";
            this.fullAutoEndCheckBox.Size = new System.Drawing.Size(142, 19);
            this.fullAutoEndCheckBox.TabIndex = 3;
            this.fullAutoEndCheckBox.Text = "全桁入力後次の項目へ";
            this.fullAutoEndCheckBox.UseVisualStyleBackColor = true;
            // 
            // notZeroCheckBox
            // 
            this.notZeroCheckBox.AutoSize = true;
            this.notZeroCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.notZeroCheckBox.Location = new System.Drawing.Point(16, 37);
            this.notZeroCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.notZeroCheckBox.Name = "notZeroCheckBox";
            this.notZeroCheckBox.Size = new System.Drawing.Size(81, 19);
            this.notZeroCheckBox.TabIndex = 2;
            this.notZeroCheckBox.Text = "0入力禁止";
            this.notZeroCheckBox.UseVisualStyleBackColor = true;
            // 
            // mustFullCheckBox
            // 
            this.mustFullCheckBox.AutoSize = true;
            this.mustFullCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mustFullCheckBox.Location = new System.Drawing.Point(182, 17);
            this.mustFullCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.mustFullCheckBox.Name = "mustFullCheckBox";
            this.mustFullCheckBox.Size = new System.Drawing.Size(74, 19);
            this.mustFullCheckBox.TabIndex = 1;
            this.mustFullCheckBox.Text = "全桁入力";
            this.mustFullCheckBox.UseVisualStyleBackColor = true;
            // 
            // mustInputCheckBox
            // 
            this.mustInputCheckBox.AutoSize = true;
            this.mustInputCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mustInputCheckBox.Location = new System.Drawing.Point(16, 17);
            this.mustInputCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.mustInputCheckBox.Name = "mustInputCheckBox";
            this.mustInputCheckBox.Size = new System.Drawing.Size(74, 19);
            this.mustInputCheckBox.TabIndex = 0;
            this.mustInputCheckBox.Text = "入力必須";
            this.mustInputCheckBox.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.modeSetCheckBox);
            this.groupBox3.Controls.Add(this.modeGroupCheckBox);
            this.groupBox3.Controls.Add(this.modeBarCheckBox);
            this.groupBox3.Controls.Add(this.modeTextCheckBox);
            this.groupBox3.Controls.Add(this.modeInputCheckBox);
            this.groupBox3.Controls.Add(this.modeNoCheckBox);
            this.groupBox3.Location = new System.Drawing.Point(19, 72);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox3.Size = new System.Drawing.Size(362, 84);
            this.groupBox3.TabIndex = 36;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "モード定義";
            // 
            // modeSetCheckBox
            // 
            this.modeSetCheckBox.AutoSize = true;
            this.modeSetCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.modeSetCheckBox.Location = new System.Drawing.Point(182, 56);
            this.modeSetCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.modeSetCheckBox.Name = "modeSetCheckBox";
            this.modeSetCheckBox.Size = new System.Drawing.Size(75, 19);
            this.modeSetCheckBox.TabIndex = 23;
            this.modeSetCheckBox.Text = "セット発行";
            this.modeSetCheckBox.UseVisualStyleBackColor = true;
            // 
            // modeGroupCheckBox
            // 
            this.modeGroupCheckBox.AutoSize = true;
            this.modeGroupCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.modeGroupCheckBox.Location = new System.Drawing.Point(16, 56);
            this.modeGroupCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.modeGroupCheckBox.Name = "modeGroupCheckBox";
            this.modeGroupCheckBox.Size = new System.Drawing.Size(74, 19);
            this.modeGroupCheckBox.TabIndex = 22;
            this.modeGroupCheckBox.Text = "分類発行";
            this.modeGroupCheckBox.UseVisualStyleBackColor = true;
            // 
            // modeBarCheckBox
            // 
            this.modeBarCheckBox.AutoSize = true;
            this.modeBarCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.modeBarCheckBox.Location = new System.Drawing.Point(182, 38);
            this.modeBarCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.modeBarCheckBox.Name = "modeBarCheckBox";
            this.modeBarCheckBox.Size = new System.Drawing.Size(120, 19);
            this.modeBarCheckBox.TabIndex = 21;
            this.modeBarCheckBox.Text = "バーコード検索発行";
            this.modeBarCheckBox.UseVisualStyleBackColor = true;
            // 
            // modeTextCheckBox
            // 
            this.modeTextCheckBox.AutoSize = true;
            this.modeTextCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.modeTextCheckBox.Location = new System.Drawing.Point(16, 38);
            this.modeTextCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.modeTextCheckBox.Name = "modeTextCheckBox";
            this.modeTextCheckBox.Size = new System.Drawing.Size(98, 19);
            this.modeTextCheckBox.TabIndex = 20;
            this.modeTextCheckBox.Text = "文字検索発行";
            this.modeTextCheckBox.UseVisualStyleBackColor = true;
            // 
            // modeInputCheckBox
            // 
            this.modeInputCheckBox.AutoSize = true;
            this.modeInputCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.modeInputCheckBox.Location = new System.Drawing.Point(182, 19);
            this.modeInputCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.modeInputCheckBox.Name = "modeInputCheckBox";
            this.modeInputCheckBox.Size = new System.Drawing.Size(74, 19);
            this.modeInputCheckBox.TabIndex = 19;
            this.modeInputCheckBox.Text = "入力発行";
            this.modeInputCheckBox.UseVisualStyleBackColor = true;
            // 
            // modeNoCheckBox
            // 
            this.modeNoCheckBox.AutoSize = true;
            this.modeNoCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.modeNoCheckBox.Location = new System.Drawing.Point(16, 19);
            this.modeNoCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.modeNoCheckBox.Name = "modeNoCheckBox";
            this.modeNoCheckBox.Size = new System.Drawing.Size(74, 19);
            this.modeNoCheckBox.TabIndex = 18;
            this.modeNoCheckBox.Text = "呼出発行";
            this.modeNoCheckBox.UseVisualStyleBackColor = true;
            // 
            // titleTextBox
            // 
            this.titleTextBox.Location = new System.Drawing.Point(141, 18);
            this.titleTextBox.Margin = new System.Windows.Forms.Padding(4);
            this.titleTextBox.Name = "titleTextBox";
            this.titleTextBox.Size = new System.Drawing.Size(238, 23);
            this.titleTextBox.TabIndex = 33;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(16, 22);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 15);
            this.label1.TabIndex = 32;
            this.label1.Text = "入力時のタイトル";
            // 
            // layoutTypeComboBox
            // 
            this.layoutTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.layoutTypeComboBox.FormattingEnabled = true;
            this.layoutTypeComboBox.Items.AddRange(new object[] {
            "普通レイアウト",
            "値下レイアウト",
            "コピー発行レイアウト",
            "トレーサビリティ レイアウト",
            "ユーザ定義1",
            "ユーザ定義2",
            "ユーザ定義3",
            "ユーザ定義4",
            "ユーザ定義5",
            "ユーザ定義6",
            "ユーザ定義7",
            "ユーザ定義8",
            "ユーザ定義9",
            "ユーザ定義10",
            "テーブル一覧発行レイアウト",
			"POPingNetzXレイアウト",
			"特殊レイアウト",
            "全てのレイアウト"});
            this.layoutTypeComboBox.Location = new System.Drawing.Point(141, 46);
            this.layoutTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.layoutTypeComboBox.Name = "layoutTypeComboBox";
            this.layoutTypeComboBox.Size = new System.Drawing.Size(238, 23);
            this.layoutTypeComboBox.TabIndex = 9;
            this.layoutTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.layoutTypeComboBox_SelectedIndexChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label8.Location = new System.Drawing.Point(16, 50);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(99, 15);
            this.label8.TabIndex = 8;
            this.label8.Text = "関連レイアウト種類";
            // 
            // scannerGroupBox
            // 
            this.scannerGroupBox.Controls.Add(this.label3);
            this.scannerGroupBox.Controls.Add(this.label2);
            this.scannerGroupBox.Controls.Add(this.aiNumericUpDown);
            this.scannerGroupBox.Controls.Add(this.label28);
            this.scannerGroupBox.Controls.Add(this.linkExtComboBox);
            this.scannerGroupBox.Controls.Add(this.barStartNumericUpDown);
            this.scannerGroupBox.Controls.Add(this.barLengthNumericUpDown);
            this.scannerGroupBox.Controls.Add(this.barTypeComboBox);
            this.scannerGroupBox.Controls.Add(this.barLengthCheckBox);
            this.scannerGroupBox.Controls.Add(this.barTypeCheckBox);
            this.scannerGroupBox.Location = new System.Drawing.Point(19, 480);
            this.scannerGroupBox.Margin = new System.Windows.Forms.Padding(4);
            this.scannerGroupBox.Name = "scannerGroupBox";
            this.scannerGroupBox.Padding = new System.Windows.Forms.Padding(4);
            this.scannerGroupBox.Size = new System.Drawing.Size(408, 150);
            this.scannerGroupBox.TabIndex = 36;
            this.scannerGroupBox.TabStop = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(38, 69);
            this.label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 15);
            this.label3.TabIndex = 49;
            this.label3.Text = "開始位置";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(37, 96);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 15);
            this.label2.TabIndex = 48;
            this.label2.Text = "データ取得方式";
            // 
            // aiNumericUpDown
            // 
            this.aiNumericUpDown.Enabled = false;
            this.aiNumericUpDown.Location = new System.Drawing.Point(177, 119);
            this.aiNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.aiNumericUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.aiNumericUpDown.Name = "aiNumericUpDown";
            this.aiNumericUpDown.Size = new System.Drawing.Size(203, 23);
            this.aiNumericUpDown.TabIndex = 45;
            // 
            // label28
            // 
            this.label28.AutoSize = true;
            this.label28.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label28.Location = new System.Drawing.Point(38, 123);
            this.label28.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label28.Name = "label28";
            this.label28.Size = new System.Drawing.Size(44, 15);
            this.label28.TabIndex = 44;
            this.label28.Text = "AI設定";
            // 
            // linkExtComboBox
            // 
            this.linkExtComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.linkExtComboBox.DropDownWidth = 200;
            this.linkExtComboBox.FormattingEnabled = true;
            this.linkExtComboBox.Items.AddRange(new object[] {
            "先頭から取得",
            "末尾から取得",
            "AIデータ 先頭から取得",
            "AIデータ 末尾から取得"});
            this.linkExtComboBox.Location = new System.Drawing.Point(177, 92);
            this.linkExtComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.linkExtComboBox.Name = "linkExtComboBox";
            this.linkExtComboBox.Size = new System.Drawing.Size(202, 23);
            this.linkExtComboBox.TabIndex = 43;
            this.linkExtComboBox.SelectedIndexChanged += new System.EventHandler(this.linkExtComboBox_SelectedIndexChanged);
            // 
            // barStartNumericUpDown
            // 
            this.barStartNumericUpDown.Location = new System.Drawing.Point(177, 66);
            this.barStartNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.barStartNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.barStartNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.barStartNumericUpDown.Name = "barStartNumericUpDown";
            this.barStartNumericUpDown.Size = new System.Drawing.Size(203, 23);
            this.barStartNumericUpDown.TabIndex = 41;
            this.barStartNumericUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // barLengthNumericUpDown
            // 
            this.barLengthNumericUpDown.Enabled = false;
            this.barLengthNumericUpDown.Location = new System.Drawing.Point(177, 40);
            this.barLengthNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.barLengthNumericUpDown.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.barLengthNumericUpDown.Name = "barLengthNumericUpDown";
            this.barLengthNumericUpDown.Size = new System.Drawing.Size(203, 23);
            this.barLengthNumericUpDown.TabIndex = 38;
            // 
            // barTypeComboBox
            // 
            this.barTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.barTypeComboBox.DropDownWidth = 180;
            this.barTypeComboBox.Enabled = false;
            this.barTypeComboBox.FormattingEnabled = true;
            this.barTypeComboBox.Items.AddRange(new object[] {
            "JAN13(13桁)",
            "JAN8(8桁)",
            "ITF",
            "NW7",
            "CODE39",
            "CODE128",
            "UPC-A(12桁)",
            "UPC-E(7桁)",
			"EAN128"});
            this.barTypeComboBox.Location = new System.Drawing.Point(177, 14);
            this.barTypeComboBox.Margin = new System.Windows.Forms.Padding(4);
            this.barTypeComboBox.Name = "barTypeComboBox";
            this.barTypeComboBox.Size = new System.Drawing.Size(202, 23);
            this.barTypeComboBox.TabIndex = 37;
            this.barTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.barTypeComboBox_SelectedIndexChanged);
            // 
            // barLengthCheckBox
            // 
            this.barLengthCheckBox.AutoSize = true;
            this.barLengthCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.barLengthCheckBox.Location = new System.Drawing.Point(19, 41);
            this.barLengthCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.barLengthCheckBox.Name = "barLengthCheckBox";
            this.barLengthCheckBox.Size = new System.Drawing.Size(92, 19);
            this.barLengthCheckBox.TabIndex = 39;
            this.barLengthCheckBox.Text = "バーコード長さ";
            this.barLengthCheckBox.UseVisualStyleBackColor = true;
            this.barLengthCheckBox.CheckedChanged += new System.EventHandler(this.barLengthCheckBox_CheckedChanged);
            // 
            // barTypeCheckBox
            // 
            this.barTypeCheckBox.AutoSize = true;
            this.barTypeCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.barTypeCheckBox.Location = new System.Drawing.Point(19, 16);
            this.barTypeCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.barTypeCheckBox.Name = "barTypeCheckBox";
            this.barTypeCheckBox.Size = new System.Drawing.Size(98, 19);
            this.barTypeCheckBox.TabIndex = 38;
            this.barTypeCheckBox.Text = "バーコードタイプ";
            this.barTypeCheckBox.UseVisualStyleBackColor = true;
            this.barTypeCheckBox.CheckedChanged += new System.EventHandler(this.barTypeCheckBox_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.keepcheckBox);
            this.groupBox2.Controls.Add(this.noradioButton);
            this.groupBox2.Controls.Add(this.viewRadioButton);
            this.groupBox2.Location = new System.Drawing.Point(24, 84);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4);
            this.groupBox2.Size = new System.Drawing.Size(319, 68);
            this.groupBox2.TabIndex = 35;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "入力時優先するモード";
            // 
            // keepcheckBox
            // 
            this.keepcheckBox.AutoSize = true;
            this.keepcheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.keepcheckBox.Location = new System.Drawing.Point(24, 43);
            this.keepcheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.keepcheckBox.Name = "keepcheckBox";
            this.keepcheckBox.Size = new System.Drawing.Size(125, 19);
            this.keepcheckBox.TabIndex = 18;
            this.keepcheckBox.Text = "優先入力モード維持";
            this.keepcheckBox.UseVisualStyleBackColor = true;
            // 
            // noradioButton
            // 
            this.noradioButton.AutoSize = true;
            this.noradioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.noradioButton.Location = new System.Drawing.Point(24, 22);
            this.noradioButton.Margin = new System.Windows.Forms.Padding(4);
            this.noradioButton.Name = "noradioButton";
            this.noradioButton.Size = new System.Drawing.Size(49, 19);
            this.noradioButton.TabIndex = 3;
            this.noradioButton.Text = "番号";
            this.noradioButton.UseVisualStyleBackColor = true;
            // 
            // viewRadioButton
            // 
            this.viewRadioButton.AutoSize = true;
            this.viewRadioButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.viewRadioButton.Location = new System.Drawing.Point(177, 22);
            this.viewRadioButton.Margin = new System.Windows.Forms.Padding(4);
            this.viewRadioButton.Name = "viewRadioButton";
            this.viewRadioButton.Size = new System.Drawing.Size(49, 19);
            this.viewRadioButton.TabIndex = 2;
            this.viewRadioButton.Text = "一覧";
            this.viewRadioButton.UseVisualStyleBackColor = true;
            // 
            // allowErrorNoCheckBox
            // 
            this.allowErrorNoCheckBox.AutoSize = true;
            this.allowErrorNoCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.allowErrorNoCheckBox.Location = new System.Drawing.Point(24, 43);
            this.allowErrorNoCheckBox.Margin = new System.Windows.Forms.Padding(4);
            this.allowErrorNoCheckBox.Name = "allowErrorNoCheckBox";
            this.allowErrorNoCheckBox.Size = new System.Drawing.Size(248, 19);
            this.allowErrorNoCheckBox.TabIndex = 36;
            this.allowErrorNoCheckBox.Text = "番号入力時、存在していない番号の入力許可";
            this.allowErrorNoCheckBox.UseVisualStyleBackColor = true;
            // 
            // userDefineNumericUpDown
            // 
            this.userDefineNumericUpDown.Location = new System.Drawing.Point(140, 160);
            this.userDefineNumericUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.userDefineNumericUpDown.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.userDefineNumericUpDown.Minimum = new decimal(new int[] {
            100000,
            0,
            0,
            -2147483648});
            this.userDefineNumericUpDown.Name = "userDefineNumericUpDown";
            this.userDefineNumericUpDown.Size = new System.Drawing.Size(203, 23);
            this.userDefineNumericUpDown.TabIndex = 32;
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label27.Location = new System.Drawing.Point(22, 162);
            this.label27.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(67, 15);
            this.label27.TabIndex = 31;
            this.label27.Text = "特殊項目値";
            // 
            // SetTableAdvForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1225, 712);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.userDefineNumericUpDown);
            this.Controls.Add(this.allowErrorNoCheckBox);
            this.Controls.Add(this.printZeroCheckBox);
            this.Controls.Add(this.label27);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.displayInPrinterCheckBox);
            this.Font = new System.Drawing.Font("Meiryo UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "SetTableAdvForm";
            this.Text = "オプション";
            this.Load += new System.EventHandler(this.SetTableAdvForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.scannerGroupBox.ResumeLayout(false);
            this.scannerGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aiNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barStartNumericUpDown)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barLengthNumericUpDown)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.userDefineNumericUpDown)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
