using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// One file slot of the upgrade pack form: a caption, the chosen file(s) (SetIntro), a browse
    /// button, a delete button and a drop target. Every pick, drop or delete raises FileGet with
    /// the file names (empty when deleted); the owner checks them and sets the intro text.
    /// </summary>
    public class GetFilePanel : UserControl, IUIAppColorSet
    {
        public enum GetFileTypeEnum
        {
            Normal,
            /// <summary>Printer setting: the first pick is the current setting, an optional second one the factory setting.</summary>
            PrinterSetting,
        }

        public event EventHandler<GetFileEventArgs> FileGet;
        public string fileFilter = "";
        public int fileCountMax = 1;
        public GetFileTypeEnum getFileType = GetFileTypeEnum.Normal;

        private Label captionLabel = new Label();
        private Label introLabel = new Label();
        private Button openButton = new Button();
        private Button deleteButton = new Button();

        public GetFilePanel()
        {
            captionLabel.Dock = DockStyle.Top;
            captionLabel.Height = 24;
            captionLabel.TextAlign = ContentAlignment.MiddleCenter;
            openButton.Text = "...";
            openButton.Dock = DockStyle.Bottom;
            openButton.Height = 28;
            openButton.Click += openButton_Click;
            deleteButton.Text = "×";
            deleteButton.Dock = DockStyle.Bottom;
            deleteButton.Height = 28;
            deleteButton.Enabled = false;
            deleteButton.Click += deleteButton_Click;
            introLabel.Dock = DockStyle.Fill;
            introLabel.TextAlign = ContentAlignment.MiddleCenter;
            introLabel.BorderStyle = BorderStyle.FixedSingle;
            introLabel.AllowDrop = true;
            introLabel.DragEnter += Panel_DragEnter;
            introLabel.DragDrop += Panel_DragDrop;
            Controls.Add(introLabel);
            Controls.Add(openButton);
            Controls.Add(deleteButton);
            Controls.Add(captionLabel);
            DragEnter += Panel_DragEnter;
            DragDrop += Panel_DragDrop;
        }

        public void SetCaption(string caption)
        {
            captionLabel.Text = caption;
        }

        public void SetIntro(string intro)
        {
            introLabel.Text = intro;
        }

        public void SetDeleteEnable(bool enable)
        {
            deleteButton.Enabled = enable;
        }

        /// <summary>
        /// A printer setting slot takes up to two files (current, then factory setting).
        /// </summary>
        public void ResetGetFileType()
        {
            if (getFileType == GetFileTypeEnum.PrinterSetting) fileCountMax = 2;
        }

        private void RaiseFileGet(List<string> files)
        {
            if (getFileType == GetFileTypeEnum.PrinterSetting && files.Count > 0)
            {
                // Entry 0 names the slot; entry 1 is the current setting, entry 2 the factory one.
                files = new List<string>() { files[0], files[0], files.Count > 1 ? files[1] : "" };
            }
            deleteButton.Enabled = files.Count > 0;
            if (FileGet != null)
            {
                GetFileEventArgs e = new GetFileEventArgs();
                e.fileNames = files;
                FileGet(this, e);
            }
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = fileFilter;
                dlg.Multiselect = fileCountMax > 1;
                if (dlg.ShowDialog(FindForm()) != DialogResult.OK) return;
                RaiseFileGet(dlg.FileNames.ToList());
            }
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            RaiseFileGet(new List<string>());
        }

        private void Panel_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = e.Data.GetDataPresent(DataFormats.FileDrop) ? DragDropEffects.Copy : DragDropEffects.None;
        }

        private void Panel_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = e.Data.GetData(DataFormats.FileDrop) as string[];
            if (files == null || files.Length == 0) return;
            RaiseFileGet(files.ToList());
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            introLabel.BackColor = setting.controlColor;
            setting.SetButtonAppearance(openButton);
            setting.SetButtonAppearance(deleteButton);
            setting.SetFont(this);
        }
    }
}
