/*
 * Edits the static ProgramSetting values in a fixed-size dialog: the language, USB printer,
 * write-log and test-log settings. The constructor copies the saved values into the controls. Only
 * OK copies them back, calls ProgramSetting.Write and sets the OK result, so Cancel leaves
 * ProgramSetting as it was.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace midaTra
{
	/// <summary>
	/// Setting window of the tray menu: edits the saved ProgramSetting values and writes them on OK.
	/// </summary>
	internal class SettingForm : Form
	{
		private ComboBox languageComboBox;
		private CheckBox usbCheckBox;
		private CheckBox writeLogCheckBox;
		private CheckBox testLogCheckBox;
		private Button okButton;
		private Button cancelButton;

		public SettingForm()
		{
			InitializeComponent();
			// The list is filled with every Language value before the saved one is selected,
			// because SelectedItem can only pick an item that is already in the list.
			languageComboBox.DataSource = Enum.GetValues(typeof(Language));
			languageComboBox.SelectedItem = ProgramSetting.language;
			usbCheckBox.Checked = ProgramSetting.isUsb;
			writeLogCheckBox.Checked = ProgramSetting.isWriteLog;
			testLogCheckBox.Checked = ProgramSetting.isTestLog;
		}

		private void okButton_Click(object sender, EventArgs e)
		{
			ProgramSetting.language = (Language)languageComboBox.SelectedItem;
			ProgramSetting.isUsb = usbCheckBox.Checked;
			ProgramSetting.isWriteLog = writeLogCheckBox.Checked;
			ProgramSetting.isTestLog = testLogCheckBox.Checked;
			ProgramSetting.Write();
			DialogResult = DialogResult.OK;
		}

		private void InitializeComponent()
		{
			this.languageComboBox = new ComboBox();
			this.usbCheckBox = new CheckBox();
			this.writeLogCheckBox = new CheckBox();
			this.testLogCheckBox = new CheckBox();
			this.okButton = new Button();
			this.cancelButton = new Button();
			Label languageLabel = new Label();
			this.SuspendLayout();
			languageLabel.Location = new Point(12, 15);
			languageLabel.Size = new Size(80, 20);
			languageLabel.Text = "Language";
			this.languageComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			this.languageComboBox.Location = new Point(100, 12);
			this.languageComboBox.Size = new Size(150, 21);
			this.usbCheckBox.Location = new Point(12, 45);
			this.usbCheckBox.Size = new Size(240, 20);
			this.usbCheckBox.Text = "USB printer";
			this.writeLogCheckBox.Location = new Point(12, 70);
			this.writeLogCheckBox.Size = new Size(240, 20);
			this.writeLogCheckBox.Text = "Write log";
			this.testLogCheckBox.Location = new Point(12, 95);
			this.testLogCheckBox.Size = new Size(240, 20);
			this.testLogCheckBox.Text = "Test log (desktop)";
			this.okButton.Location = new Point(84, 130);
			this.okButton.Size = new Size(80, 25);
			this.okButton.Text = "OK";
			this.okButton.Click += new EventHandler(this.okButton_Click);
			this.cancelButton.DialogResult = DialogResult.Cancel;
			this.cancelButton.Location = new Point(170, 130);
			this.cancelButton.Size = new Size(80, 25);
			this.cancelButton.Text = "Cancel";
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new Size(264, 167);
			this.Controls.Add(languageLabel);
			this.Controls.Add(this.languageComboBox);
			this.Controls.Add(this.usbCheckBox);
			this.Controls.Add(this.writeLogCheckBox);
			this.Controls.Add(this.testLogCheckBox);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.cancelButton);
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.Text = "neo10PartnerServer Setting";
			this.ResumeLayout(false);
		}
	}
}
