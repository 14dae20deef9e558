/*
 * Lists the current partner data's images that share the item's mark kind, shows the item's image
 * and its horizontal and vertical ratios, and saves the chosen image id into the owner's fixed
 * data and into inputData. LoadDetail rebuilds the list before it loads the ratios, and SaveDetail
 * turns the combo index back into an id through the parallel imageIds list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace neoXPartner
{
    /// <summary>
    /// 画像項目のプロパティパネル。固定データの画像は一覧から選ぶ。
    /// </summary>
    public class ImageProperty : ItemPropertyBase
    {
        private ImageItem image = null;
        private ComboBox imageComboBox;
        private NumericUpDown horRatioNumericUpDown;
        private NumericUpDown verRatioNumericUpDown;
        /// <summary>
        /// Image ids in the same order as the combo box items, so a combo index maps straight to an
        /// id.
        /// </summary>
        private readonly List<int> imageIds = new List<int>();

        public ImageProperty() : base(true, false, true)
        {
            imageComboBox = AddComboBox("画像");
            horRatioNumericUpDown = AddNumeric("横倍率", 1, 255);
            verRatioNumericUpDown = AddNumeric("縦倍率", 1, 255);
            ResetUI(UIAPPSettingManager.Setting);
        }

        public void Init(ImageItem i)
        {
            // Stored before InitItem because LoadDetail and SaveDetail dereference image.
            image = i;
            InitItem(i);
        }

        /// <summary>
        /// 画像の一覧を現在のデータから作り直す
        /// </summary>
        public void RefreshImageList()
        {
            // The previous flag value is restored at the end, so a caller that had already raised
            // it keeps it raised.
            bool bak = isAutoSet;
            isAutoSet = true;
            imageComboBox.Items.Clear();
            imageIds.Clear();
            int sel = -1;
            if (image != null)
            {
                string cur = CurrentImageId();
                bool mark = image.IsMark();
                foreach (PartnerImage p in DataCenter.GetData().GetCurrentPartnerData().imageManager.images)
                {
                    if (p.IsMark() != mark) continue;
                    imageIds.Add(p.img.id);
                    imageComboBox.Items.Add(p.img.caption);
                    // If the current id is not in the filtered list, sel stays -1 and no entry is
                    // selected.
                    if (p.img.id.ToString() == cur) sel = imageIds.Count - 1;
                }
                imageComboBox.SelectedIndex = sel;
                // An image can be chosen only when the item takes its data from fixed data.
                imageComboBox.Enabled = image.IsDataSource(DataSource.Fix);
            }
            isAutoSet = bak;
        }

        private string CurrentImageId()
        {
            string id;
            // A fixed-data entry under the item's fixDataNo takes precedence; without one, the
            // item's inputData is used.
            return image.owner.fixDatas.TryGetValue(image.item.fixDataNo, out id) ? id : image.inputData;
        }

        protected override void LoadDetail()
        {
            RefreshImageList();
            SetValue(horRatioNumericUpDown, image.item.horRatio);
            SetValue(verRatioNumericUpDown, image.item.verRatio);
        }

        protected override void SaveDetail()
        {
            if (imageComboBox.Enabled && imageComboBox.SelectedIndex >= 0)
            {
                string id = imageIds[imageComboBox.SelectedIndex].ToString();
                // An existing fixed-data entry is overwritten; otherwise a new one is added, and
                // the item points at the number AddAFixData returns.
                if (image.owner.fixDatas.ContainsKey(image.item.fixDataNo)) image.owner.fixDatas[image.item.fixDataNo] = id;
                else image.item.fixDataNo = image.owner.AddAFixData(id);
                image.inputData = id;
            }
            image.item.horRatio = (byte)horRatioNumericUpDown.Value;
            image.item.verRatio = (byte)verRatioNumericUpDown.Value;
        }
    }
}
