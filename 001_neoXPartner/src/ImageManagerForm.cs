/*
 * Dialog for editing an image list: it adds image files as monochrome images, deletes images no
 * data uses, and renames captions. Every change goes straight into imageMng, so the caller should
 * read it back only after OK. The list box shows images, a view of imageMng.images without menu
 * images. List box indexes refer to that view, so RefreshList rebuilds it after every change. Add,
 * delete, rename and OK are enabled only when the current data's password manager allows editing
 * everything.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 画像の一覧を編集する（追加・削除・名称変更）ダイアログ。imageMng のコピーを編集する。
    /// </summary>
    public class ImageManagerForm : CommonDialog, IUIAppColorSet
    {
        public ImageManager imageMng = new ImageManager();
        /// <summary>
        /// Measures and cuts captions; if the caller leaves it null, Load takes it from DataCenter.
        /// </summary>
        public EncodeTransfer et = null;
        // 一覧に出す画像（メニュー画像は他の画像一覧と同じく除く）
        private List<PartnerImage> images = new List<PartnerImage>();

        private ListBox imageListBox;
        private PictureBox imagePictureBox;
        private TextBox captionTextBox;
        private Button addButton, deleteButton, renameButton, okButton, cancelButton;

        public ImageManagerForm()
        {
            InitializeComponent();
        }

        private void ImageManagerForm_Load(object sender, EventArgs e)
        {
            if (et == null) et = DataCenter.GetET();
            RefreshList(0);
            bool edit = DataCenter.GetData().GetCurrentPartnerData().passwordManager.IsEnableEditAll();
            addButton.Enabled = deleteButton.Enabled = renameButton.Enabled = okButton.Enabled = edit;
            ResetUI(UIAPPSettingManager.Setting);
        }

        /// <summary>
        /// Rebuilds the view and selects sel clamped into range, e.g. sel 5 with 3 items selects
        /// index 2; with no items it calls the selection handler itself so the preview and caption
        /// clear.
        /// </summary>
        private void RefreshList(int sel)
        {
            imageListBox.Items.Clear();
            images = imageMng.images.FindAll(p => !p.IsMenuImage());
            foreach (PartnerImage p in images) imageListBox.Items.Add(string.Format("{0}: {1}", p.img.id, p.img.caption));
            if (imageListBox.Items.Count > 0) imageListBox.SelectedIndex = Math.Max(0, Math.Min(sel, imageListBox.Items.Count - 1));
            else imageListBox_SelectedIndexChanged(null, null);
        }

        private void imageListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            int i = imageListBox.SelectedIndex;
            // The previous preview image is disposed once it has been replaced.
            Image old = imagePictureBox.Image;
            imagePictureBox.Image = i >= 0 ? images[i].GetBMP() : null;
            if (old != null) old.Dispose();
            captionTextBox.Text = i >= 0 ? images[i].img.caption : "";
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog { Filter = PartnerRes.ImageFileExt };
            if (ofd.ShowDialog(this) != DialogResult.OK) return;
            try
            {
                // An id of 0 or a full list ends the add silently.
                int id = imageMng.GetImageId(0);
                if (id == 0 || !imageMng.EnableAddImage()) return;
                Bitmap bmp;
                using (Bitmap src = new Bitmap(ofd.FileName))
                {
                    // 上限を超える画像は縦横比を保って縮小し、白地に描き直す
                    float ratio = Math.Min(1f, Math.Min((float)neoXConst.image_widthMax / src.Width, (float)neoXConst.image_heightMax / src.Height));
                    // ratio is capped at 1, so small images are never enlarged; a source twice the
                    // maximum width but within the height limit gets 0.5, halving both sides.
                    // Math.Max keeps each side at least one pixel.
                    bmp = new Bitmap(Math.Max(1, (int)(src.Width * ratio)), Math.Max(1, (int)(src.Height * ratio)));
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        // White fill first, so transparent parts of the source end up white on the
                        // redrawn bitmap.
                        g.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);
                        g.DrawImage(src, 0, 0, bmp.Width, bmp.Height);
                    }
                }
                // BestTreshold picks the threshold and fills the transfer buffer; the rendered
                // monochrome bitmap is then stored as PNG data.
                byte[] data = new byte[ImageTransfer.GetBmpDataSizeToPartner(bmp)];
                ImageTransfer.BestTreshold(bmp, data);
                Bitmap mono = ImageTransfer.BuildBmp(data, bmp.Width, bmp.Height);
                string caption = Path.GetFileNameWithoutExtension(ofd.FileName);
                // Captions are cut to 32 in et's length measure, the same limit rename uses.
                if (et.GetLength(caption) > 32) caption = et.SubString(caption, 32);
                PartnerImage pimg = new PartnerImage();
                pimg.img.bmpData = ImageTransfer.GetPngDataFromImage(mono);
                pimg.img.caption = caption;
                pimg.img.width = (short)bmp.Width;
                pimg.img.height = (short)bmp.Height;
                pimg.img.id = id;
                pimg.img.system = DataCenter.GetData().GetCurrentPartnerData().currentSystemId;
                bmp.Dispose();
                imageMng.AddImage(pimg);
                // RefreshList clamps this index to the last visible entry.
                RefreshList(imageMng.images.Count - 1);
            }
            catch (Exception ex)
            {
                // Any failure while loading or converting the file is reported in an error box
                // instead of being thrown.
                MessageBox.Show(this, ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void deleteButton_Click(object sender, EventArgs e)
        {
            int i = imageListBox.SelectedIndex;
            if (i < 0) return;
            int id = images[i].img.id;
            PartnerData pdata = DataCenter.GetData().GetCurrentPartnerData();
            // Deletion is refused while any layout, table or preset uses the image id.
            if (pdata.layoutManager.IsUseImage(id) || pdata.tableManager.IsUseImage(id) || pdata.presetManager.IsUseImage(id))
            {
                MessageBox.Show(this, "使用されているため削除できません。", PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // IndexOf maps the view entry back to its position in the full list, and
            // RefreshList(i) then selects the entry that moved into that slot.
            imageMng.RemoveImage(imageMng.images.IndexOf(images[i]));
            RefreshList(i);
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            int i = imageListBox.SelectedIndex;
            string cap = captionTextBox.Text.Trim();
            // A blank caption is ignored.
            if (i < 0 || cap == "") return;
            if (et.GetLength(cap) > 32) cap = et.SubString(cap, 32);
            // The view holds the same objects as imageMng.images, so this renames the image in the
            // manager too.
            images[i].img.caption = cap;
            RefreshList(i);
        }

        protected override void DoOk()
        {
            // Refuses to accept while OK is disabled, that is when editing is not allowed, however
            // DoOk is called.
            if (!okButton.Enabled) return;
            DialogResult = DialogResult.OK;
        }

        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            setting.SetListBox(imageListBox);
            setting.SetTextBox(captionTextBox);
            setting.SetButtonAppearance(addButton);
            setting.SetButtonAppearance(deleteButton);
            setting.SetButtonAppearance(renameButton);
            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(cancelButton);
            setting.SetFont(this);
        }

        private void InitializeComponent()
        {
            imageListBox = new ListBox { Location = new Point(12, 12), Size = new Size(220, 260), IntegralHeight = false };
            imagePictureBox = new PictureBox { BorderStyle = BorderStyle.FixedSingle, BackColor = Color.White, Location = new Point(242, 12), Size = new Size(220, 220), SizeMode = PictureBoxSizeMode.Zoom };
            captionTextBox = new TextBox { Location = new Point(242, 242), Size = new Size(130, 23) };
            renameButton = new Button { Location = new Point(377, 241), Size = new Size(85, 25), Text = "名称変更" };
            addButton = new Button { Location = new Point(12, 280), Size = new Size(85, 25), Text = "追加..." };
            deleteButton = new Button { Location = new Point(103, 280), Size = new Size(85, 25), Text = "削除" };
            okButton = new Button { Location = new Point(286, 318), Size = new Size(85, 25), Text = "OK" };
            cancelButton = new Button { Location = new Point(377, 318), Size = new Size(85, 25), Text = "キャンセル" };
            imageListBox.SelectedIndexChanged += imageListBox_SelectedIndexChanged;
            addButton.Click += addButton_Click;
            deleteButton.Click += deleteButton_Click;
            renameButton.Click += renameButton_Click;
            okButton.Click += (s, e) => DoOk();
            cancelButton.Click += (s, e) => DialogResult = DialogResult.Cancel;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new Size(474, 355);
            Controls.AddRange(new Control[] { imageListBox, imagePictureBox, captionTextBox, renameButton, addButton, deleteButton, okButton, cancelButton });
            Font = new Font("Meiryo UI", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Name = "ImageManagerForm";
            Text = "画像の管理";
            Load += ImageManagerForm_Load;
        }
    }
}
