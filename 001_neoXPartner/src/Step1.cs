/*
 * Lets the user choose a discount price-tag layout and previews the chosen template and its
 * barcode structure. Templates are read once from the discount template folder into static lists
 * shared by every instance, guarded by a lock and sorted by layout caption. Init fills the layout
 * combo box from those templates plus one final resource-defined entry that stands for using no
 * template. Choosing an entry rebuilds the preview image and the barcode breakdown from a fresh
 * Step5Option, switching to the two-row JAN2 view when the layout asks for it. DoOk then records
 * the chosen indices and, for a template, writes it to a working file whose path is exposed
 * through FileName.
 */
using Ionic.Zip;
using Infragistics.Win.UltraWinGrid;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace neoXPartner
{
    public partial class Step1 : UserControl, IDisposable, IUIAppColorSet
    {
        /// <summary>
        /// Holds the combo box indices that Init and DoOk record; Step1Option compares and copies
        /// only these two integers.
        /// </summary>
        Step1Option option = new Step1Option();
        public Step1Option Option
        {
            get
            {
                return option;
            }
            set
            {
                option = value;
            }
        }
        /// <summary>
        /// Path of the working file written by DoOk; stays null when the final, non-template entry
        /// is chosen or when DoOk has not run.
        /// </summary>
        string fileName = null;
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }
        /// <summary>
        /// Rebuilt on each template selection and read by the tooltip handlers and ShowJan2UI; null
        /// until the first template is selected, which the handlers check.
        /// </summary>
        Step5Option op5 = null;
        Step7Option op = new Step7Option();
        LabelOption loption = new LabelOption();
        // ディスカウント値札用のテンプレートファイルリスト
        static List<PartnerData> templates = new List<PartnerData>();
        /// <summary>
        /// Kept parallel to templates: entry i is the source path of template i, and SortTemplates
        /// reorders both lists together.
        /// </summary>
        static List<string> fileNames = new List<string>();
        // テンプレートファイルにアクセスする際の排他制御用ロックオブジェクト
        static object lockObj = new object();
        // 作業用のディスカウント値札ファイル保存場所
        static string discFileName = "";

        public Step1()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the combo boxes are reset first, then InitTemplate refills the layout
        /// list, whose selection change rebuilds the barcode component that was just set up with a
        /// length of 15.
        /// </summary>
        public void Init()
        {
            discLabelComboBox.SelectedIndex = 0;
            option.DiscLabelType = discLabelComboBox.SelectedIndex;

            discLayoutComboBox.SelectedIndex = 0;
            option.DiscLayoutType = discLayoutComboBox.SelectedIndex;

            outputBarDiscOutBarcodeComponent.Init(15);
            outputBarDiscOutBarcodeComponent.EnableChangeCaption = false;

            InitTemplate();

            setDiscLabel1.Init();

            ResetUI(UIAPPSettingManager.Setting);
        }

        // ディスカウント値札のテンプレートファイルを読み込み
        // PlusTag側は読み込みを行わない
        static void ReadTemplateLayout()
        {
            // The lock makes the empty check, the load and the sort one step, so two controls
            // starting at once cannot both fill the shared lists.
            lock (lockObj)
            {
                EncodeTransfer et = DataCenter.GetET();
                // Templates load only once per process; if the folder yields no usable template,
                // the list stays empty and the next call scans again.
                if (templates.Count <= 0)
                {
                    // 値札のテンプレートはNEO7ファイル、NEO10ファイル共に使用可能
                    templates = new List<PartnerData>();

                    // Every Step1 instance writes to this one working file, so a later DoOk
                    // overwrites the file an earlier one produced.
                    discFileName = PartnerPath.GetUserProgramGUIDPath() + "\\disc.lp10";

                    templates.Clear();
                    fileNames.Clear();

                    // ディスカウント値札の場所を読み込む
                    string path = PartnerPath.GetExeDiscountLayoutTemplate();

                    DirectoryInfo di = new DirectoryInfo(path);
                    FileInfo[] fi = di.GetFiles();
                    // Each file is tested against both formats; a NEO7 file is converted through
                    // neo7Data and neoXData, while a NEO10 file is read directly.
                    foreach (FileInfo fl in fi)
                    {
                        if (FileSetting.IsNeo7StdFile(fl.FullName))
                        {
                            neo7File original = new neo7File();
                            original.Read(fl.FullName, et);
                            neo7Data data = new neo7Data();
                            data.ReadFromNeo7File(original, et);

                            string errMessage = neo7Data.ToNeoXDataCheck.CheckAll(data);
                            if (!string.IsNullOrEmpty(errMessage))
                            {
                                // A NEO7 file that fails the conversion check is skipped silently,
                                // so it adds to neither list and the two lists stay aligned.
                                continue;
                            }

                            neoXData neo = new neoXData();
                            neo.FromNeo7Data(data);

                            PartnerData pData = new PartnerData();
                            pData.FromNeoXData(neo, et);
                            pData.et = et;
                            pData.layoutManager.InitDiscountLayoutInputItemAndPreset(et);
                            templates.Add(pData);
                            fileNames.Add(fl.FullName);
                        }
                        if (FileSetting.IsNeoXFile(fl.FullName))
                        {
                            neoXFile neofile = new neoXFile();
                            bool changed;
                            neofile.Read(fl.FullName, et, out changed);
                            neoXData neo = new neoXData();
                            neo.ReadFromNeoXFile(neofile, et);

                            PartnerData pData = new PartnerData();
                            pData.FromNeoXData(neo, et);
                            pData.et = et;
                            pData.layoutManager.InitDiscountLayoutInputItemAndPreset(et);
                            templates.Add(pData);
                            fileNames.Add(fl.FullName);
                        }
                    }

                    // Sorting happens inside the lock, before any reader can see the new lists.
                    SortTemplates();
                }
            }
        }

        private void InitTemplate()
        {
            EncodeTransfer et = DataCenter.GetET();
            // PLusTag用にディスカウント値札情報を読む
            // templateにデータがあるかどうかのチェックはReadTemplateLayout()
            // でボトムネックがかかる
            ReadTemplateLayout();
            // Keeps the text of the final item that the designer loads from resources; it must
            // exist, because Items.Count - 1 would be -1 on an empty list.
            string last = discLayoutComboBox.Items[discLayoutComboBox.Items.Count - 1].ToString();
            discLayoutComboBox.Items.Clear();
            // Only templates with at least one layout get an entry, and each entry shows the
            // caption of the first layout.
            foreach (PartnerData pData in templates)
            {
                LayoutList pllist = pData.GetLayoutList();
                if (pllist.layouts.Count > 0)
                {
                    discLayoutComboBox.Items.Add(pllist.layouts[0].header.caption);
                }
            }
            discLayoutComboBox.Items.Add(last);
            // After Clear the index is -1, so setting it to 0 raises SelectedIndexChanged; with no
            // templates, index 0 is the final non-template entry.
            discLayoutComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Insertion sort by first-layout caption, using string.Compare under the current culture;
        /// it needs every template to have at least one layout.
        /// </summary>
        static void SortTemplates()
        {
            List<PartnerData> tmpControls = new List<PartnerData>();
            List<string> tmpFileNames = new List<string>();

            for (int i = 0; i < templates.Count; i++)
            {
                PartnerData aData = templates[i];

                string path = "";
                if (i < fileNames.Count)
                {
                    path = fileNames[i];
                }

                int j;
                // Each template goes before the first sorted entry whose caption is not smaller,
                // so equal captions come out in reverse order: B, A, B' sorts to A, B', B.
                for (j = 0; j < tmpControls.Count; j++)
                {
                    PartnerData tmpData = tmpControls[j];
                    if (string.Compare(tmpData.GetLayoutList().layouts[0].header.caption, aData.GetLayoutList().layouts[0].header.caption) < 0)
                    {
                        continue;
                    }
                    tmpControls.Insert(j, aData);
                    tmpFileNames.Insert(j, path);
                    break;
                }

                // The loop ran to the end without inserting, so the caption is the largest so far
                // and is appended.
                if (j >= tmpControls.Count)
                {
                    tmpControls.Add(aData);
                    tmpFileNames.Add(path);
                }
            }

            // The lists are replaced, not edited in place, so the loop above reads the old order
            // the whole time.
            templates = tmpControls;
            fileNames = tmpFileNames;
        }

        public Step7Option Op
        {
            get
            {
                return op;
            }
            set
            {
                op = value;
            }
        }

        public LabelOption Loption
        {
            get { return loption; }
            set { loption = value; }
        }

        /// <summary>
        /// Returns false and changes nothing when the label settings fail their own check;
        /// otherwise it saves the indices and, for a template entry, builds the working file.
        /// </summary>
        public bool DoOk()
        {
            if (!setDiscLabel1.DoOk()) return false;

            EncodeTransfer et = DataCenter.GetET();
            // The label is copied, so later edits in setDiscLabel1 do not change loption.
            loption.Label = setDiscLabel1.Option.Label.Copy();

            option.DiscLabelType = discLabelComboBox.SelectedIndex;

            option.DiscLayoutType = discLayoutComboBox.SelectedIndex;

            // Cleared first, so choosing the final entry leaves FileName null.
            fileName = null;

            // The final combo item means no template, so no working file is written.
            if (option.DiscLayoutType != discLayoutComboBox.Items.Count - 1)
            {
                // ディスカウント値札テンプレートファイルから
                // 作業用ファイルを作成
                if (discLayoutComboBox.SelectedIndex >= 0 && discLayoutComboBox.SelectedIndex < fileNames.Count)
                {
                    PartnerData pData = templates[discLayoutComboBox.SelectedIndex];
                    neoXData nData = pData.ToNeoXData(et, false);
                    neoXFile nFile = nData.WriteToNeoXFile(et);
                    // The template is converted back to NEO10 data and written to the shared
                    // working file, overwriting any earlier content.
                    nFile.Write(discFileName, et);

                    fileName = discFileName;

                    // Copies the settings of the template's first layout into the Step7 option
                    // exposed through Op.
                    op.Option.ReadFromLayout(templates[discLayoutComboBox.SelectedIndex].GetLayoutList().layouts[0]);
                }
            }
            return true;
        }

        /// <summary>
        /// Entries other than the final one index straight into templates, so the combo order must
        /// match the sorted template order.
        /// </summary>
        private void discLayoutComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The label-type choice applies only without a template; for a template it is forced
            // back to 0 and locked.
            if (discLayoutComboBox.SelectedIndex == discLayoutComboBox.Items.Count - 1)
            {
                discLabelComboBox.Enabled = true;
            }
            else
            {
                discLabelComboBox.SelectedIndex = 0;
                discLabelComboBox.Enabled = false;
            }
            outputBarDiscOutBarcodeComponent.Visible = false;

            // Any index below the final entry, or any valid template index, counts as a template;
            // otherwise the label settings panel replaces the preview.
            if (discLayoutComboBox.SelectedIndex >= 0 && (discLayoutComboBox.SelectedIndex < discLayoutComboBox.Items.Count - 1 || discLayoutComboBox.SelectedIndex < templates.Count))
            {
                setDiscLabel1.Visible = false;
                // 外部からインストールされているフォントを使用するので更新する
                PartnerData pData = templates[discLayoutComboBox.SelectedIndex];
                pData.fontManager.ReloadDLLUserAndCustomFont();
                LayoutList layoutList = pData.GetLayoutList();
                if (layoutList.layouts.Count > 0)
                {
                    Layout layout = layoutList.layouts[0];
                    ChildLayout childLayout = layout.GetCurrentChildLayout();
                    // Fills the child layout with the layout's preset data, when one exists,
                    // before rendering the previews.
                    Preset preset = pData.presetManager.GetPreset(layout.header.id);
                    if (preset != null)
                    {
                        childLayout.RefreshData(preset, 0, pData.tableManager, DataCenter.GetET());
                    }

                    List<Bitmap> bmps = new List<Bitmap>();

                    if (layout.IsDiscLayout())
                    {
                        // At most three sample bitmaps are drawn, chosen in this fixed order among
                        // the discount groups the layout turns on: percent, price, the two
                        // no-old-price forms, then new and new without old price.
                        const int maxcount = 3;

                        if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT) != 0)
                        {
                            Bitmap bmp = childLayout.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT);
                            bmps.Add(bmp);
                        }

                        if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE) != 0)
                        {
                            if (bmps.Count < maxcount)
                            {
                                Bitmap bmp = childLayout.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_PRICE);
                                bmps.Add(bmp);
                            }
                        }

                        if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE) != 0)
                        {
                            if (bmps.Count < maxcount)
                            {
                                Bitmap bmp = childLayout.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_PERCENT_NO_OLD_PRICE);
                                bmps.Add(bmp);
                            }
                        }

                        if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE) != 0)
                        {
                            if (bmps.Count < maxcount)
                            {
                                Bitmap bmp = childLayout.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_PRICE_NO_OLD_PRICE);
                                bmps.Add(bmp);
                            }
                        }

                        if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW) != 0)
                        {
                            if (bmps.Count < maxcount)
                            {
                                Bitmap bmp = childLayout.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_NEW);
                                bmps.Add(bmp);
                            }
                        }

                        if ((layout.discount.orDiscountGroups & DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE) != 0)
                        {
                            if (bmps.Count < maxcount)
                            {
                                Bitmap bmp = childLayout.GetBmp(true, DiscountGroupsEnum.DISCOUNT_GROUP_NEW_NO_OLD_PRICE);
                                bmps.Add(bmp);
                            }
                        }

                        if (bmps.Count > 0)
                        {
                            // プレビューを描画する
                            int height = bmps[0].Height;
                            int width = 0;
                            foreach (Bitmap bmp in bmps)
                            {
                                width += bmp.Width;
                            }
                            // The canvas takes the height of the first bitmap and the summed
                            // widths plus 6; for widths 100, 120 and 80 it is 306 wide, with
                            // images drawn at x 0, 102 and 226.
                            Bitmap preview = new Bitmap(width + 6, height);
                            Graphics gp = Graphics.FromImage(preview);
                            width = 0;
                            // The gap grows 2, then 4, and the two gaps between three images add
                            // up to the 6 extra pixels of the canvas.
                            int marginWidth = 2;

                            foreach (Bitmap bmp in bmps)
                            {
                                gp.DrawImage(bmp, width, 0);
                                width += bmp.Width + marginWidth;
                                marginWidth += 2;
                                // Each source bitmap is released right after it is drawn; only the
                                // combined preview stays in use.
                                bmp.Dispose();
                            }
                            gp.Dispose();
                            showLayoutPictureBox.Image = preview;
                        }
                    }

                    // Reads the barcode length, the check-digit flag and the child fields from the
                    // selected layout.
                    op5 = new Step5Option();

                    bool cd;
                    int dataLen = op5.ReadFromLayout(layout, out cd);

                    outputBarDiscOutBarcodeComponent.Init(dataLen);

                    outputBarDiscOutBarcodeComponent.Cd = cd;

                    foreach (OutputBarcodeChild child in op5.Children)
                    {
                        // A discount-value field with PriceCheck takes one extra position in the
                        // barcode display.
                        if (child.ChildType == OutputBarcodeChildType.DiscountValue && child.PriceCheck)
                        {
                            outputBarDiscOutBarcodeComponent.AddChild(child.DataLen + 1, "");
                        }
                        else
                        {
                            outputBarDiscOutBarcodeComponent.AddChild(child.DataLen, "");
                        }
                    }

                    // Shows the last child as the active one.
                    outputBarDiscOutBarcodeComponent.ShowChildIndex = op5.Children.Count - 1;
                    outputBarDiscOutBarcodeComponent.Refresh();
                    outputBarDiscOutBarcodeComponent.Visible = true;

                    // Picks either the single barcode view or the two-row JAN2 view, according to
                    // the layout.
                    ShowJan2UI(op5.IsJan2);
                }
            }
            else
            {
                setDiscLabel1.Visible = true;
                showLayoutPictureBox.Image = null;
                outputBarDiscOutBarcodeComponent.Visible = false;
                jan2Component1.Visible = false;
            }
        }

        /// <summary>
        /// Indexes the Step5 children directly, because the barcode component's children were added
        /// in the same order.
        /// </summary>
        private void outputBarDiscOutBarcodeComponent_ShowOutBarChild(object sender, ShowOutBarChildEventArgs e)
        {
            if (e.ActiveChild >= 0)
            {
                if (op5 != null)
                {
                    if (e.ActiveChild >= 0 && e.ActiveChild < op5.Children.Count)
                    {
                        e.Message = op5.Children[e.ActiveChild].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Hides the barcode tooltip so it does not stay on screen once the control is hidden.
        /// </summary>
        private void Step1_VisibleChanged(object sender, EventArgs e)
        {
            if (!Visible)
            {
                outputBarDiscOutBarcodeComponent.HideTip();
            }
        }

        /// <summary>
        /// Because the class lists IDisposable again, calls through that interface map to this
        /// empty method rather than to Component.Dispose.
        /// </summary>
        public new void Dispose()
        {
        }

        private void ShowJan2UI(bool b)
        {
            ShowJan2UI(b, true, true);
        }

        /// <summary>
        /// Shows just one of the two barcode views and stores the choice in op5. Each JAN2 row
        /// starts with a 2-digit flag, and then the data children fill 10 digits per row.
        /// </summary>
        private void ShowJan2UI(bool b, bool showCI, bool refresh)
        {
            outputBarDiscOutBarcodeComponent.Visible = !b;
            jan2Component1.Visible = b;
            Step5Option op5 = this.op5;
            op5.IsJan2 = b;
            if (b)
            {
                jan2Component1.Init();

                // フラグ領域2バイト
                jan2Component1.AddChild(0, 2, refresh);
                jan2Component1.AddChild(1, 2, refresh);
                // Show-index entries control which children the component lists; -1, 0 and 1 are
                // always added before any data child.
                jan2Component1.AddShowIndex(-1);
                jan2Component1.AddShowIndex(0);
                jan2Component1.AddShowIndex(1);

                if (op5 != null)
                {
                    if (op5.Children.Count > 0)
                    {
                        // Fills row 0 until the running total reaches 10, and the child that
                        // crosses 10 is split. For lengths 4, 5 and 3 the totals are 4, 9 and 12,
                        // so the third child puts 3 - 12 + 10 = 1 digit in row 0, leaving j = 2
                        // and tmp = 12.
                        int tmp = 0;
                        int i = 0;
                        int j = -1;
                        for (; i < op5.Children.Count; i++)
                        {
                            tmp += op5.Children[i].DataLen;
                            if (tmp < 10)
                            {
                                jan2Component1.AddChild(0, op5.Children[i].DataLen, refresh);
                                j++;
                                if (showCI)
                                {
                                    jan2Component1.AddShowIndex(0);
                                }
                            }
                            else
                            {
                                // 分割
                                jan2Component1.AddChild(0, op5.Children[i].DataLen - tmp + 10, refresh);
                                j++;
                                if (showCI)
                                {
                                    jan2Component1.AddShowIndex(0);
                                }
                                break;
                            }
                        }
                        // When all data fits in row 0, there is nothing for row 1.
                        if (tmp < 10) return;
                        if (j < 0) return;
                        i = 0;
                        // Row 1 first takes the rest of the split child, tmp - 10 (2 in the
                        // example), then whole later children until 10 digits are used or no
                        // children remain.
                        while (i < 10 && j < op5.Children.Count)
                        {
                            int len = 0;
                            if (tmp > 10)
                            {
                                len = tmp - 10;
                                tmp = 0;
                            }
                            else
                            {
                                // When tmp is exactly 10, no child was split, so row 1 starts with
                                // the next child; the method stops once the last child has been
                                // placed.
                                if (j >= op5.Children.Count - 1) return;
                                j++;
                                len = op5.Children[j].DataLen;
                            }

                            jan2Component1.AddChild(1, len, refresh);
                            if (showCI)
                            {
                                jan2Component1.AddShowIndex(1);
                            }
                            i += len;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Child 0 of row 1 is its flag; child n maps to Step5 child n - 1.
        /// </summary>
        private void jan2Component1_ShowOutBarChild1(object sender, ShowOutBarChildEventArgs e)
        {
            Step5Option op5 = this.op5;
            if (op5 == null) return;
            if (e.ActiveChild == 0)
            {
                e.Message = "1段目フラグ";
            }
            else if (e.ActiveChild > 0 && e.ActiveChild <= op5.Children.Count)
            {
                e.Message = op5.Children[e.ActiveChild - 1].ToString();
            }
        }

        /// <summary>
        /// Child 0 of row 2 is its flag; the later children are offset by the index of the first
        /// child that starts or spills into row 2.
        /// </summary>
        private void jan2Component1_ShowOutBarChild2(object sender, ShowOutBarChildEventArgs e)
        {
            Step5Option op5 = this.op5;
            if (op5 == null) return;
            if (e.ActiveChild == 0)
            {
                e.Message = "2段目フラグ";
            }
            else if (e.ActiveChild > 0 && e.ActiveChild <= op5.Children.Count)
            {
                int tmp = 0;
                int j = 0;
                // Finds the first child where the running total passes 10; for lengths 4, 5, 3
                // that is j = 2, so child 1 of row 2 shows child 2. When the total never passes
                // 10, j stays 0.
                for (int i = 0; i < op5.Children.Count; i++)
                {
                    tmp += op5.Children[i].DataLen;
                    if (tmp > 10)
                    {
                        j = i;
                        break;
                    }
                }
                e.Message = op5.Children[e.ActiveChild + j - 1].ToString();
            }
        }

        private void groupBox9_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Applies the colors to this control and to each custom child first, then the shared
        /// settings to the group box contents and the font to the whole control.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            BackColor = setting.backColor;
            ForeColor = setting.foreColor;
            outputBarDiscOutBarcodeComponent.ResetUI(setting);
            jan2Component1.ResetUI(setting);

            setDiscLabel1.ResetUI(setting);

            setting.SetControls(groupBox9);
            setting.SetFont(this);
        }
    }

    /// <summary>
    /// Stores the two combo box indices, where the last layout index means that no template is
    /// used.
    /// </summary>
    public class Step1Option
    {
        int discLayoutType = 0;
        public int DiscLayoutType
        {
            get
            {
                return discLayoutType;
            }
            set
            {
                discLayoutType = value;
            }
        }

        int discLabelType = 0;
        public int DiscLabelType
        {
            get
            {
                return discLabelType;
            }
            set
            {
                discLabelType = value;
            }
        }
        /// <summary>
        /// Two options are equal when both indices match; any other type, or null, is unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            Step1Option sOp1 = obj as Step1Option;
            if ((object)sOp1 == null)
                return false;
            if (sOp1.discLayoutType != this.discLayoutType)
                return false;
            if (sOp1.discLabelType != this.discLabelType)
                return false;
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Returns a separate instance, so changes to the copy do not reach this option.
        /// </summary>
        public Step1Option Copy()
        {
            Step1Option option = new Step1Option();
            option.discLabelType = this.discLabelType;
            option.discLayoutType = this.discLayoutType;
            return option;
        }
    }
}
