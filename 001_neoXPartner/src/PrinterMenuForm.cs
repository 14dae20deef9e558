/*
 * Edits the printer's menu list in a dialog. A grid on the left lists menu entries, and the panels
 * on the right show the selected entry's name, ID, display formula, function, two button images
 * and one function-specific settings panel. The entries live in menuMng and their images in
 * imageManager, and the grid row order mirrors menuMng.menus, so a row index is used directly as a
 * list index. Each control handler writes straight into the selected entry, while RefreshMenu
 * copies an entry back into the controls with the isAutoSet flag raised so those handlers skip
 * their writes. Copies of both managers taken at load let closing detect edits, and the menus are
 * validated by CheckAllMenu before they are saved to a .mn10 file or sent through a temporary one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using neoXPartner;

namespace neoXPartner
{
    public partial class PrinterMenuForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Snapshots taken at the end of loading. CheckChanged compares the live managers against
        /// them, and the open, default and clear actions take their partnerId from them, so the
        /// rebuilt managers keep the owner of the data they replace.
        /// </summary>
        PrinterMenuManager oldMenu = new PrinterMenuManager();
        ImageManager oldImg = new ImageManager();

        /// <summary>
        /// The live menu entries and their images. The order of menuMng.menus is the grid row
        /// order, and the image ids stored in each menu refer to entries in imageManager. The open,
        /// default and clear actions replace both objects wholesale.
        /// </summary>
        public PrinterMenuManager menuMng = new PrinterMenuManager();
        public ImageManager imageManager = new ImageManager();

        /// <summary>
        /// Raised while code, not the user, fills the controls. Every change handler returns early
        /// while it is true, so loading an entry into the controls cannot write those values back
        /// into that entry or into the entry shown before it.
        /// </summary>
        bool isAutoSet = false;

        public PrinterMenuForm()
        {
            InitializeComponent();

            upbutton.BackgroundImage = UIImageRes.button_angle_up;
            upbutton.enableBackImage = UIImageRes.button_angle_up;
            upbutton.disableBackImage = UIImageRes.button_angle_up_dis;

            downbutton.BackgroundImage = UIImageRes.button_angle_down;
            downbutton.enableBackImage = UIImageRes.button_angle_down;
            downbutton.disableBackImage = UIImageRes.button_angle_down_dis;

            imagePictureBox1.AllowDrop = true;

            // Sets the form width from panel1: 1718 + 35 gives 1753, which is narrower than the
            // designer client width of 1886. That wider layout held the spare panels to the right
            // of panel1.
            Width = panel1.Width + 35;

            // Each function-specific panel is moved into exPropertyPanel, hidden and docked to
            // fill it, so they all stack in one place. RefreshMenu later makes at most one of them
            // visible, chosen by the runtime type of the selected menu's extData.
            exPropertyPanel.Controls.Add(this.presetNoPanel);
            presetNoPanel.Visible = false;
            presetNoPanel.Dock = DockStyle.Fill;

            exPropertyPanel.Controls.Add(this.regpanel);
            regpanel.Visible = false;
            regpanel.Dock = DockStyle.Fill;


            exPropertyPanel.Controls.Add(this.printLayoutPanel);
            printLayoutPanel.Visible = false;
            printLayoutPanel.Dock = DockStyle.Fill;


            exPropertyPanel.Controls.Add(this.inputPanel);
            inputPanel.Visible = false;
            inputPanel.Dock = DockStyle.Fill;

            exPropertyPanel.Controls.Add(this.custPanel);
            custPanel.Visible = false;
            custPanel.Dock = DockStyle.Fill;

            exPropertyPanel.Controls.Add(this.custLytPanel);
            custLytPanel.Visible = false;
            custLytPanel.Dock = DockStyle.Fill;

            exPropertyPanel.Controls.Add(this.groupPanel);
            groupPanel.Visible = false;
            groupPanel.Dock = DockStyle.Fill;


            exPropertyPanel.Controls.Add(this.setPanel);
            setPanel.Visible = false;
            setPanel.Dock = DockStyle.Fill;





            // Applies the current application color and font settings to the form, its grid and
            // its buttons.
            ResetUI(UIAPPSettingManager.Setting);
        }

        private void PrinterMenuForm_Load(object sender, EventArgs e)
        {
            // The combo boxes are filled before InitMenu runs, because RefreshMenu selects items
            // in them by position and by id.
            Init();

            //本体ﾒﾆｭｰ機能ID
            foreach (neoXMenuFunc func in neoXConst.neoXfuncs)
            {
                // The function list comes from neoXConst.neoXfuncs. RefreshMenu finds an entry's
                // function by matching neoXMenuFunc.id, and funcComboBox_SelectedIndexChanged
                // takes the chosen function's id and extData template from here.
                funcComboBox.Items.Add(func);
            }

            InitMenu();

            // The snapshots are taken only after the menus are shown. A dialog closed without
            // edits then compares equal in CheckChanged and closes without a prompt.
            oldMenu = menuMng.Copy();
            oldImg = imageManager.Copy();

        }

        /// <summary>
        /// Fills the lookup combos from the current partner data. The designer already put one
        /// fixed entry first in the layout, group and set combos, so loaded items start at index 1,
        /// and the handlers treat index 0 as id 0.
        /// </summary>
        void Init()
        {
            PartnerData dt = DataCenter.GetData().GetCurrentPartnerData();

            List<PresetGroup> groupList = new List<PresetGroup>();
            foreach (PresetGroup group in dt.presetGroupManager.groups)
            {
                // Only groups that belong to the partner's current system are offered.
                if (group.group.system == dt.currentSystemId)
                {
                    groupList.Add(group);
                }
            }
            foreach (PresetGroup group in groupList)
            {
                groupcomboBox.Items.Add(group);
            }
            List<Layout> v_Layout = new List<Layout>();
            foreach (Layout layout in dt.layoutManager.layouts)
            {
                v_Layout.Add(layout);
            }
            foreach (Layout layout in v_Layout)
            {
                // Master layouts are left out. Each remaining layout is wrapped in a LayoutItem,
                // so the combo shows its caption while the handler reads its id.
                if (layout.IsMasterLayout() == false)
                {
                    LayoutItem item = new LayoutItem();
                    item.id = layout.header.id;
                    item.name = layout.header.caption;
                    layoutComboBox.Items.Add(item);
                }
            }


            foreach (PresetSet set in dt.presetSetManager.sets)
            {
                setcomboBox.Items.Add(set);
            }


            // The preset-number box accepts no more characters than the current preset-number
            // length. The Min, Max and page handlers also cut longer input to this same length.
            presetNoTextBox.MaxLength = (int)dt.GetCurrentPresetNoLength();
        }



        private void PrinterMenuForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close started by the user is checked. A dialog already marked OK by DoOk, or
            // by the Yes branch below, closes without a prompt.
            if (e.CloseReason != CloseReason.UserClosing) return;

            if (DialogResult == DialogResult.OK) return;

            // CheckChanged returns false when anything differs from the snapshots, so the prompt
            // appears only after edits. Yes validates all menus and keeps the dialog open if any
            // of them fails. No closes with a result that is not OK. Cancel keeps the dialog open.
            if (!CheckChanged())
            {
                DialogResult dlgRslt = MessageBox.Show("保存しますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (dlgRslt == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                else if (dlgRslt == DialogResult.No)
                {
                    return;
                }

                if (dlgRslt == DialogResult.Yes)
                {
                    if (!CheckAllMenu())
                    {
                        e.Cancel = true;
                        return;
                    }

                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Returns true when both live managers equal their snapshots, and false as soon as either
        /// differs. The result depends on the Equals implementations of PrinterMenuManager and
        /// ImageManager.
        /// </summary>
        private bool CheckChanged()
        {
            if (!oldMenu.Equals(menuMng)) return false;
            if (!oldImg.Equals(imageManager)) return false;

            return true;
        }

        /// <summary>
        /// Recomputes the button states from the menu count and the selected row. For example, with
        /// 5 rows and row 4 selected, up stays enabled and down is disabled, because 4 is not below
        /// RowCount - 1. With 80 menus the new button is disabled.
        /// </summary>
        private void ResetButtonEnable()
        {
            //制限80個
            newMenuButton.Enabled = (menuMng.menus.Count < 80);
            deleteMenuButton.Enabled = (menuMng.menus.Count > 0);
            clearAllButton.Enabled = (menuMng.menus.Count > 0);
            sendButton.Enabled = (menuMng.menus.Count > 0);
            saveFileButton.Enabled = (menuMng.menus.Count > 0);
            okButton.Enabled = (menuMng.menus.Count > 0);
            if (menuDataGridView.SelectedRows.Count <= 0)
            {
                upbutton.Enabled = false;
                downbutton.Enabled = false;
            }
            else
            {
                upbutton.Enabled = (menuDataGridView.SelectedRows[0].Index > 0);
                downbutton.Enabled = (menuDataGridView.SelectedRows[0].Index < menuDataGridView.RowCount - 1);
            }
        }

        void InitMenu()
        {
            // The previous flag value is restored at the end, so InitMenu can run inside another
            // muted section without clearing its flag.
            bool isOldAutoSet = isAutoSet;
            isAutoSet = true;

            // Setting RowCount rebuilds the grid to one row per menu before the names are written,
            // which keeps row i tied to menuMng.menus[i].
            menuDataGridView.RowCount = menuMng.menus.Count;
            for (int i = 0; i < menuMng.menus.Count; i++)
            {
                menuDataGridView.Rows[i].Cells[0].Value = menuMng.menus[i].menu.name;
            }

            if (menuDataGridView.RowCount > 0)
            {
                // With handlers muted, selecting the row does not run SelectionChanged, so
                // RefreshMenu is called directly.
                menuDataGridView.Rows[0].Selected = true;

                propertyPanel.Enabled = true;
                RefreshMenu(GetCurrentMenu());
            }
            else
            {
                // With no menus, the function panels are hidden, the first image is released and
                // the property area is disabled, so no property control can be used while there is
                // no current menu.
                presetNoPanel.Visible = false;
                regpanel.Visible = false;
                printLayoutPanel.Visible = false;

                // The bitmap is disposed before the reference is dropped. An image loaded by
                // AddImage1 comes from Image.FromFile, which holds its file open until the Image
                // is disposed.
                if(imagePictureBox1.Image!=null)
                {
                    imagePictureBox1.Image.Dispose();
                    imagePictureBox1.Image = null;

                }


                nameTextBox.Text = "";

                propertyPanel.Enabled = false;
            }

            isAutoSet = isOldAutoSet; 

            // Button states are recalculated after the flag is restored, for the new row count and
            // selection.
            ResetButtonEnable();

        }


        /// <summary>
        /// Maps the selected grid row to the menu at the same list index, or returns null when
        /// nothing is selected. It relies on the grid and menuMng.menus having the same order.
        /// </summary>
        PrinterMenu GetCurrentMenu()
        {
            if (menuDataGridView.SelectedRows.Count > 0)
            {
                return menuMng.menus[menuDataGridView.SelectedRows[0].Index];
            }

            return null;
        }

        /// <summary>
        /// Returns the selected row index, or -1 when no row is selected.
        /// </summary>
        int GetCurrentMenuIndex()
        {
            if (menuDataGridView.SelectedRows.Count <= 0) return -1;
            return menuDataGridView.SelectedRows[0].Index;
        }

        /// <summary>
        /// Validates every menu in list order and stops at the first failure. That row is selected,
        /// which with handlers active runs SelectionChanged and shows the failing entry; then an
        /// error box is shown and false is returned. An empty list also fails.
        /// </summary>
        bool CheckAllMenu()
        {
            if (menuMng.menus.Count <= 0)
            {
                System.Windows.Forms.MessageBox.Show("メニュー項目なし！", PartnerRes.MessageBoxError,
                    System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return false;
            }
            else
            {
                for (int i = 0; i < menuMng.menus.Count; i++)
                {
                    PrinterMenu menu = menuMng.menus[i];
                    // 機能ID
                    if (menu.menu.funcId < 0)
                    {
                        // A funcId below zero is the mark newMenuButton_Click puts on an entry
                        // whose function was never chosen.
                        menuDataGridView.Rows[i].Selected = true;
                        System.Windows.Forms.MessageBox.Show("メニューID設定なし！", PartnerRes.MessageBoxError,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return false;
                    }

                    // An image side counts only if its id is positive and imageManager still holds
                    // that id. A menu passes when at least one of its two sides counts.
                    bool isValidImage1 = true;
                    bool isValidImage2 = true;
                    if (menu.menu.imageId1 <= 0 || imageManager.GetImage(menu.menu.imageId1) == null)
                    {
                        isValidImage1 = false;
                    }
                    if (menu.menu.imageId2 <= 0 || imageManager.GetImage(menu.menu.imageId2) == null)
                    {
                        isValidImage2 = false;
                    }
                    if (!isValidImage1 && !isValidImage2)
                    {
                        menuDataGridView.Rows[i].Selected = true;
                        System.Windows.Forms.MessageBox.Show("ボタンイメージ設定エラー！", PartnerRes.MessageBoxError,
                            System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                        return false;
                    }

                    // Preset-number data is checked in this order: number above zero, page count
                    // not negative, Min not negative, Max not negative and not below Min, and
                    // finally the number within Min..Max. For example, Min 1, Max 99 and number
                    // 100 pass the first four checks and fail the last.
                    if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_PresetNo)
                    {
                        neoXMenuExtData_PresetNo data = menu.menu.extData as neoXMenuExtData_PresetNo;

                        //呼出番号
                        if (data.presetNo <= 0)
                        {
                            menuDataGridView.Rows[i].Selected = true;

                            System.Windows.Forms.MessageBox.Show("呼出番号設定エラー！", PartnerRes.MessageBoxError,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return false;
                        }

                        //印字枚数
                        if (data.printPage < 0)
                        {
                            menuDataGridView.Rows[i].Selected = true;

                            System.Windows.Forms.MessageBox.Show("印字枚数設定エラー！", PartnerRes.MessageBoxError,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return false;
                        }

                        //最小値
                        if (data.presetNoMin < 0)
                        {
                            menuDataGridView.Rows[i].Selected = true;

                            System.Windows.Forms.MessageBox.Show("Min設定エラー！", PartnerRes.MessageBoxError,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return false;
                        }

                        //最大値
                        if (data.presetNoMax < 0 || data.presetNoMin > data.presetNoMax)
                        {
                            menuDataGridView.Rows[i].Selected = true;

                            System.Windows.Forms.MessageBox.Show("Max設定エラー！", PartnerRes.MessageBoxError,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return false;
                        }

                        //入力された番号がMin,MAX内かどうか？
                        if (data.presetNo < data.presetNoMin || data.presetNo > data.presetNoMax)
                        {
                            menuDataGridView.Rows[i].Selected = true;

                            System.Windows.Forms.MessageBox.Show("呼出番号 - Min - Max設定エラー！", PartnerRes.MessageBoxError,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return false;
                        }


                    }

                    //レイアウトID
                    if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_InputPrint)
                    {
                        // Layout id 0 is what layoutComboBox_SelectedIndexChanged stores for the
                        // fixed first item. An input-print menu therefore passes only with a
                        // loaded layout selected.
                        if ((menu.menu.extData as neoXMenuExtData_InputPrint).layoutId <= 0)
                        {
                            menuDataGridView.Rows[i].Selected = true;

                            System.Windows.Forms.MessageBox.Show("レイアウトID設定エラー！", PartnerRes.MessageBoxError,
                                System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }

                // Runs only after every menu has passed. A menu with a single image gets that id
                // on both sides, so imageId1 0 and imageId2 5 become 5 and 5, and the later file
                // write sees both ids set.
                menuMng.menus.ForEach(m =>
                {
                    if (m.menu.imageId1 <= 0 && m.menu.imageId2 > 0)
                    {
                        m.menu.imageId1 = m.menu.imageId2;
                    }
                    if (m.menu.imageId2 <= 0 && m.menu.imageId1 > 0)
                    {
                        m.menu.imageId2 = m.menu.imageId1;
                    }
                });

                return true;
            }
        }

        /// <summary>
        /// Loads a .mn10 file and, after a confirmation, replaces the current menus and images with
        /// its contents. The file is parsed with the application's EncodeTransfer. If either the
        /// menu manager or the image manager comes back null, nothing is changed.
        /// </summary>
        private void OpenMenuFile()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = string.Format("neo-10 menu file(*{0})|*{1}", ".mn10", ".mn10");
            dlg.Multiselect = false;
            dlg.AddExtension = true;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filePath = dlg.FileName;
                if (System.IO.File.Exists(filePath) == false)
                {
                    return;
                }

                DialogResult dlgRslt = MessageBox.Show("上書きしますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (dlgRslt == DialogResult.No) return;

                neoXImageManager imgMng;
                var menuMngNew = neoXFile.ReadNeoXMenuFile(filePath, DataCenter.GetET(), out imgMng);
                if (menuMngNew == null || imgMng == null) return;


                // The old image manager is disposed and rebuilt from copies of the file's images.
                // It takes its partnerId from the load-time snapshot.
                imageManager.Dispose();
                imageManager = new ImageManager();

                imgMng.images.ForEach(img =>
                {
                    PartnerImage pimg = new PartnerImage();
                    pimg.img = img.Copy();
                    imageManager.AddImage(pimg);
                });
                imageManager.partnerId = oldImg.partnerId;

                // The read menus are converted into menuMng. InitMenu then rebuilds the grid and
                // selects the first row.
                menuMng.FromNeoXMenuManager(menuMngNew);

                InitMenu();
            }
        }

        /// <summary>
        /// ファイル書込
        /// </summary>
        private void WriteMenuFile()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = string.Format("neo-10 menu file(*{0})|*{1}", ".mn10", ".mn10");
            dlg.AddExtension = true;
            dlg.FileName = "neo-10Menu";
            // No validation happens here; saveFileButton_Click runs CheckAllMenu before calling
            // this.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string filePath = dlg.FileName;

                // The menus are converted to the file's menu type, and each image's img is passed
                // through Copy into a new neoXImageManager before writing.
                var neoxMenu = menuMng.ToNeoXMenuManager();
                neoXImageManager imgMng = new neoXImageManager();
                imageManager.images.ForEach(img =>
                {
                    imgMng.images.Add(img.img.Copy());
                });
                neoXFile.WriteNeoXMenuFile(filePath, neoxMenu, imgMng, DataCenter.GetET());
            }
        }

        private void RefreshMenu(PrinterMenu menu)
        {
            // Copies one menu into all property controls with isAutoSet raised, so the change
            // handlers fired by these assignments return without writing. A null menu leaves the
            // controls as they are.
            if (menu == null) return;

            propertyPanel.Enabled = true;

            bool isOldAutoSet = isAutoSet;
            isAutoSet = true;

            nameTextBox.Text = menu.menu.name;
            visibleCheckBox.Checked = menu.menu.isVisible;
            // The formula button's color shows whether a display condition is set; a null formula
            // and an empty one both count as none.
            if (menu.menu.formula == null || menu.menu.formula == "")
            {
                formulaButton.ResetFormulaColor(false);
            }
            else
            {
                formulaButton.ResetFormulaColor(true);
            }

            // The first function is selected before the search. A menu whose funcId matches no
            // entry, such as a new one with -1, shows the first function while its funcId stays
            // unchanged, because the handler is muted.
            funcComboBox.SelectedIndex = 0;
            for (int i = 0; i < funcComboBox.Items.Count; i++)
            {
                if ((funcComboBox.Items[i] as neoXMenuFunc).id == menu.menu.funcId)
                {
                    funcComboBox.SelectedIndex = i;
                    break;
                }
            }

            // The previous bitmap is disposed before a new one from GetBMP replaces it. When the
            // image id is not in imageManager, the box stays empty.
            if (imagePictureBox1.Image != null)
            {
                imagePictureBox1.Image.Dispose();
                imagePictureBox1.Image = null;
            }

            var img = imageManager.GetImage(menu.menu.imageId1);
            if (img != null)
            {
                var b = img.GetBMP();

                imagePictureBox1.Image = b;
            }

            // The second box shows an image only when imageId2 is positive and differs from
            // imageId1. A menu that uses one image for both sides shows it only in the first box,
            // and the second box is cleared.
            if ((menu.menu.imageId2 != menu.menu.imageId1) && menu.menu.imageId2 > 0)
            {
                if (imagePictureBox2.Image != null)
                {
                    imagePictureBox2.Image.Dispose();
                    imagePictureBox2.Image = null;
                }

                var img2 = imageManager.GetImage(menu.menu.imageId2);
                if (img2 != null)
                {
                    var b = img2.GetBMP();

                    imagePictureBox2.Image = b;
                }
            }
            else
            {
                if (imagePictureBox2.Image != null)
                {
                    imagePictureBox2.Image.Dispose();
                    imagePictureBox2.Image = null;
                }
            }

            // At most one function panel is chosen, from the runtime type of extData. When extData
            // is null or of none of the listed types, every panel is hidden.
            Panel p2beShow = null;

            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_CustID)
            {

                // custId counts from 1 and the combo from 0, so custId 3 selects index 2;
                // methodComboBox_SelectedIndexChanged adds the 1 back.
                methodComboBox.SelectedIndex = (menu.menu.extData as neoXMenuExtData_CustID).custId - 1;

                p2beShow = custPanel;
            }

            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_CustLayout)
            {

                // The custom layout combo starts at LayoutType value 2, so a custType of 2 selects
                // index 0; custLytComboBox_SelectedIndexChanged adds the 2 back.
                custLytComboBox.SelectedIndex = (int)((menu.menu.extData as neoXMenuExtData_CustLayout).custType) - 2;

                p2beShow = custLytPanel;
            }

            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_Group)
            {

                // A group id of 0 or less selects the fixed first item. Otherwise the loaded
                // groups from index 1 onward are searched by id.
                if ((menu.menu.extData as neoXMenuExtData_Group).groupId <= 0)
                {
                    groupcomboBox.SelectedIndex = 0;
                }
                else
                {

                    for (int j = 1; j < groupcomboBox.Items.Count; j++)
                    {
                        PresetGroup lc = (groupcomboBox.Items[j] as PresetGroup);
                        if (lc != null)
                        {
                            if (lc.group.id == (menu.menu.extData as neoXMenuExtData_Group).groupId)
                            {
                                groupcomboBox.SelectedIndex = j;
                                break;
                            }
                        }


                    }
                }
                p2beShow = groupPanel;
            }



            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_InputPrint)
            {
                // Index 0, the fixed first item, stands for no layout. It stays selected when the
                // id matches no loaded layout.
                layoutComboBox.SelectedIndex = 0;
                for (int j = 1; j < layoutComboBox.Items.Count; j++)
                {
                    LayoutItem lc = (layoutComboBox.Items[j] as LayoutItem);
                    if (lc != null)
                    {
                        if (lc.id == (menu.menu.extData as neoXMenuExtData_InputPrint).layoutId)
                        {
                            layoutComboBox.SelectedIndex = j;
                            break;
                        }
                    }
                }
                p2beShow = inputPanel;
            }



            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_PresetNo)
            {
                // The four numbers are written as text. Because isAutoSet is raised, their
                // TextChanged handlers do not parse them back into the menu.
                presetNoTextBox.Text = (menu.menu.extData as neoXMenuExtData_PresetNo).presetNo.ToString();
                pageTextBox.Text = (menu.menu.extData as neoXMenuExtData_PresetNo).printPage.ToString();
                mintextBox.Text = (menu.menu.extData as neoXMenuExtData_PresetNo).presetNoMin.ToString();
                maxtextBox.Text = (menu.menu.extData as neoXMenuExtData_PresetNo).presetNoMax.ToString();
                p2beShow = presetNoPanel;
            }

            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_PrintLayout)
            {
                printLayoutNameTextBox.Text = (menu.menu.extData as neoXMenuExtData_PrintLayout).printLayoutName;
                // printMode is used directly as the combo index, matching the byte that
                // printModeComboBox_SelectedIndexChanged writes.
                printModeComboBox.SelectedIndex = (int)((menu.menu.extData as neoXMenuExtData_PrintLayout).printMode);
                p2beShow = printLayoutPanel;
            }

            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_RegPrint)
            {
                multiGroupCheckBox.Checked = (menu.menu.extData as neoXMenuExtData_RegPrint).isUseMultiGroup;
                itemInputcheckBox.Checked = (menu.menu.extData as neoXMenuExtData_RegPrint).isUseItemInput;
                samePresetNocheckBox.Checked = (menu.menu.extData as neoXMenuExtData_RegPrint).isEnableSamePresetNo;
                testPartterncheckBox.Checked = (menu.menu.extData as neoXMenuExtData_RegPrint).isUseTestParttern;
                deleteAfterPrintcheckBox.Checked = (menu.menu.extData as neoXMenuExtData_RegPrint).isDeleteAfterPrint;
                printModeComboBoxEx.SelectedIndex = (int)((menu.menu.extData as neoXMenuExtData_RegPrint).printMode);
                p2beShow = regpanel;
            }

            if (menu.menu.extData != null && menu.menu.extData is neoXMenuExtData_Set)
            {
                // The selection is cleared first, so a set id that matches no loaded set leaves no
                // item selected instead of the previous menu's set.
                setcomboBox.SelectedIndex = -1;

                if ((menu.menu.extData as neoXMenuExtData_Set).setId <= 0)
                {
                    setcomboBox.SelectedIndex = 0;
                }
                else
                {

                    for (int j = 1; j < setcomboBox.Items.Count; j++)
                    {
                        PresetSet lc = (setcomboBox.Items[j] as PresetSet);
                        if (lc != null)
                        {
                            if (lc.set.id == (menu.menu.extData as neoXMenuExtData_Set).setId)
                            {
                                setcomboBox.SelectedIndex = j;
                                break;
                            }
                        }


                    }
                }


                setPrintComboBox.SelectedIndex = (int)((menu.menu.extData as neoXMenuExtData_Set).printType);
                p2beShow = setPanel;
            }

            // Shows only the chosen panel among exPropertyPanel's children and hides the rest.
            foreach (Control c in exPropertyPanel.Controls)
            {
                if (c == p2beShow)
                {
                    c.Visible = true;
                }
                else
                {
                    c.Visible = false;
                }
            }

            idNumericUpDown.Value = menu.menu.id;
            // The display-mode combo index is the numeric value of dispayMode, the inverse of the
            // cast in displayModePartnerComboBox_SelectedIndexChanged.
            displayModePartnerComboBox.SelectedIndex = (int)menu.menu.dispayMode;

            isAutoSet = isOldAutoSet;
        }

        /// <summary>
        /// Validates the menus, writes them and their images to a temporary .mn10 file, reads its
        /// bytes and sends them through a ComOperatorEx from a SendDataForm shown over the main
        /// form. isModifierKeyAlt comes from the Alt state at the click.
        /// </summary>
        void SendMenuData(bool isModifierKeyAlt)
        {
            if (!CheckAllMenu()) return;

            var neoxMenus = menuMng.ToNeoXMenuManager();
            var filepath = SpecialFolder.GetATempFileFullName(".mn10");

            neoXImageManager imgMng = new neoXImageManager();
            imageManager.images.ForEach(img =>
            {
                imgMng.images.Add(img.img.Copy());
            });
            neoXFile.WriteNeoXMenuFile(filepath, neoxMenus, imgMng, DataCenter.GetET());

            // The file bytes are read once and captured by the SendData handler, so every send
            // started from that form uses the same payload.
            var fileData = System.IO.File.ReadAllBytes(filepath);
            ComOperatorEx co = new ComOperatorEx();

            co.isModifierKeyAlt = isModifierKeyAlt;


            // A wait cursor is shown during the modal send dialog. An exception from the dialog or
            // from the send is shown as a message, and the cursor is restored after either path.
            Cursor = Cursors.WaitCursor;


            try
            {
                // The send form is disposed when the try block ends.
                using var frms = new SendDataForm();
                frms.SendData += (sender, e) =>
                {
                    co.SendAllData(fileData, frms, "");
                };

                frms.ShowDialog(MainFormNeoX.GetForm());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            Cursor = Cursors.Default;

        }
        #region Click

        private void openFileButton_Click(object sender, EventArgs e)
        {
            OpenMenuFile();
        }

        private void useDefaultButton_Click(object sender, EventArgs e)
        {
            // After a confirmation, replaces all menus and images with the default set and keeps
            // both partnerIds from the snapshots. InitDefaultMenu receives the new image manager
            // and the application's EncodeTransfer.
            DialogResult dlgRslt = MessageBox.Show("上書きしますか？", PartnerRes.MessageBoxAffirm, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (dlgRslt == DialogResult.No) return;

            menuMng = new PrinterMenuManager();
            menuMng.partnerId = oldMenu.partnerId;
            imageManager.Dispose();
            imageManager = new ImageManager();
            imageManager.partnerId = oldImg.partnerId;
            menuMng.InitDefaultMenu(imageManager, DataCenter.GetET());

            InitMenu();
        }

        /// <summary>
        /// The exact comparison means that only Alt pressed alone sets the flag; Alt together with
        /// Shift or Control sends with it off.
        /// </summary>
        private void sendButton_Click(object sender, EventArgs e)
        {
            //Altを押したら、
            SendMenuData(ModifierKeys == Keys.Alt);

        }

        private void saveFileButton_Click(object sender, EventArgs e)
        {
            // Writing is skipped when any menu fails validation. CheckAllMenu also fills a missing
            // image side before WriteMenuFile runs.
            if (CheckAllMenu())
            {
                WriteMenuFile();
            }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            DoOk();
        }

        /// <summary>
        /// Marks the dialog OK only when all menus pass validation, which also fills missing image
        /// sides. FormClosing lets an OK result close without a prompt.
        /// </summary>
        protected override void DoOk()
        {
            if (CheckAllMenu())
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void newMenuButton_Click(object sender, EventArgs e)
        {

            DataCenter dc = DataCenter.GetData();
            PartnerData dt = dc.GetCurrentPartnerData();

            // The new menu gets a generated name and id, funcId -1 and the current system as
            // systemData. Images added to it later take their system and department from these
            // data fields.
            PrinterMenu menu = new PrinterMenu();
            menu.menu.name = menuMng.GetAMenuName();
            menu.menu.id = menuMng.GetAId();
            menu.menu.funcId = -1;

            menu.menu.systemDisp = DataSystemEnum.None;
            menu.menu.systemData = dt.currentSystemId;
            menu.menu.departmentIdDisp = 0;
            menu.menu.departmentIdData = 0;



            menuMng.menus.Add(menu);

            // RowCount++ appends one empty row. Selecting it fires SelectionChanged, which shows
            // the new entry.
            menuDataGridView.RowCount++;
            menuDataGridView.Rows[menuDataGridView.Rows.Count - 1].Cells[0].Value = menu.menu.name;
            menuDataGridView.Rows[menuDataGridView.Rows.Count - 1].Selected = true;


            // Scrolls so that the new last row is visible.
            menuDataGridView.FirstDisplayedScrollingRowIndex = menuDataGridView.Rows.Count - 1;


            // Recalculated here so the new button becomes disabled once the 80th menu is added.
            ResetButtonEnable();
        }

        /// <summary>
        /// Deletes the selected menu and its two images, then selects the entry that takes its
        /// place, or the one before it when the last entry was deleted.
        /// </summary>
        private void deleteMenuButton_Click(object sender, EventArgs e)
        {
            PrinterMenu curMenu = GetCurrentMenu();
            int index = GetCurrentMenuIndex();
            if (curMenu == null || index < 0) return;
            if (index >= menuMng.menus.Count) return;

            //削除後、前のを選ぶ
            int nextIndex = index;
            // The check uses the count before removal. With 3 menus, deleting index 1 keeps
            // nextIndex 1, which is then the former third entry; deleting index 2 moves to 1;
            // deleting the only menu gives -1 and empties the property area.
            if (nextIndex >= menuMng.menus.Count - 1)
            {
                nextIndex--;
            }
            menuMng.menus.RemoveAt(index);
            imageManager.RemoveImageById(curMenu.menu.imageId1);
            imageManager.RemoveImageById(curMenu.menu.imageId2);

            // Row removal and reselection would fire SelectionChanged against a list that is
            // already one shorter. The handlers are muted here and RefreshMenu is called directly.
            isAutoSet = true;
            menuDataGridView.Rows.RemoveAt(index);
            if (nextIndex >= 0 && nextIndex < menuDataGridView.RowCount)
            {
                menuDataGridView.Rows[nextIndex].Selected = true;
                RefreshMenu(GetCurrentMenu());
            }
            else
            {
                if (imagePictureBox1.Image != null)
                {
                    imagePictureBox1.Image.Dispose();
                    imagePictureBox1.Image = null;

                }

                nameTextBox.Text = "";

                propertyPanel.Enabled = false;
            }
            // Handlers are active again from here, and the buttons are recalculated for the
            // shorter list.
            isAutoSet = false;

            ResetButtonEnable();
        }

        /// <summary>
        /// Empties the menus and images without a confirmation and keeps both partnerIds from the
        /// snapshots. InitMenu then disables the property area.
        /// </summary>
        private void clearAllButton_Click(object sender, EventArgs e)
        {
            menuMng = new PrinterMenuManager();
            menuMng.partnerId = oldMenu.partnerId;
            imageManager.Dispose();
            imageManager = new ImageManager();
            imageManager.partnerId = oldImg.partnerId;


            InitMenu();
        }

        /// <summary>
        /// Swaps the selected menu with the one above it in both the list and the grid. Both grid
        /// names are rewritten from the list after the move, so the row text keeps matching the
        /// list order.
        /// </summary>
        private void upbutton_Click(object sender, EventArgs e)
        {
            int index = GetCurrentMenuIndex();
            if (index <= 0) return;
            PrinterMenu menu = menuMng.menus[index];
            menuMng.menus.RemoveAt(index);
            menuMng.menus.Insert(index - 1, menu);
            menuDataGridView.Rows[index - 1].Cells[0].Value = menu.menu.name;
            menuDataGridView.Rows[index].Cells[0].Value = menuMng.menus[index].menu.name;

            // Selecting the moved row fires SelectionChanged, which shows its properties again.
            menuDataGridView.Rows[index - 1].Selected = true;
            ResetButtonEnable();
        }

        /// <summary>
        /// Mirror of upbutton_Click. A selection that is already on the last menu is left as it is.
        /// </summary>
        private void downbutton_Click(object sender, EventArgs e)
        {
            int index = GetCurrentMenuIndex();
            if (index < 0) return;
            if (index >= menuMng.menus.Count - 1) return;
            PrinterMenu menu = menuMng.menus[index];
            menuMng.menus.RemoveAt(index);
            menuMng.menus.Insert(index + 1, menu);
            menuDataGridView.Rows[index + 1].Cells[0].Value = menu.menu.name;
            menuDataGridView.Rows[index].Cells[0].Value = menuMng.menus[index].menu.name;
            menuDataGridView.Rows[index + 1].Selected = true;
            ResetButtonEnable();
        }

        private void menuDataGridView_SelectionChanged(object sender, EventArgs e)
        {
            // Mono keeps the other rows selected when the code selects one.
            for (int i = menuDataGridView.SelectedRows.Count - 1; i > 0; i--) menuDataGridView.SelectedRows[i].Selected = false;
            // Selections made while isAutoSet is raised, as in InitMenu and
            // deleteMenuButton_Click, stop here because those methods call RefreshMenu themselves.
            if (isAutoSet) return;
            //menuを選択
            RefreshMenu(GetCurrentMenu());
            ResetButtonEnable();
        }

        /// <summary>
        /// Edits the selected menu's display formula in a FormulaInputForm limited to 64
        /// characters, with formula checking on and layout items off. The button sits on
        /// propertyPanel, which is disabled whenever the list becomes empty.
        /// </summary>
        private void formulaButton_Click(object sender, EventArgs e)
        {
            MainFormNeoX mainForm = MainFormNeoX.GetForm();
            PartnerData dt = DataCenter.GetData().GetCurrentPartnerData();
            PrinterMenu menu = GetCurrentMenu();
            using FormulaInputForm formulaInputForm = new FormulaInputForm();
            formulaInputForm.maxLength = 64;
            formulaInputForm.isFormulaCheck = true;
            formulaInputForm.isUseLayoutItem = false;
            formulaInputForm.numberRingManager = dt.comNumberRingManager;
            formulaInputForm.presetGroupManager = dt.presetGroupManager;
            formulaInputForm.Init();
            formulaInputForm.SetFormula(menu.menu.formula);

            if (formulaInputForm.ShowDialog() == DialogResult.OK)
            {
                menu.menu.formula = formulaInputForm.GetFormula();
                // Cancelling keeps the old formula. On OK, the color shows whether the new formula
                // is empty.
                formulaButton.ResetFormulaColor(formulaInputForm.GetFormula() != "");
            }




        }

        /// <summary>
        /// Choosing a function stores its id, plus the result of Copy() on its extData template or
        /// null when it has none, so the previous function's settings are dropped. RefreshMenu then
        /// shows the panel for the new data type.
        /// </summary>
        private void funcComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            if (funcComboBox.SelectedIndex < 0) return;
            neoXMenuFunc func = funcComboBox.Items[funcComboBox.SelectedIndex] as neoXMenuFunc;
            if (func == null) return;
            PrinterMenu menu = GetCurrentMenu();
            menu.menu.funcId = func.id;
            if (func.extData == null)
            {
                menu.menu.extData = null;
            }
            else
            {
                menu.menu.extData = func.extData.Copy();
            }
            RefreshMenu(menu);
        }

        /// <summary>
        /// Stores the typed name in the selected menu and its grid row. An empty box is ignored,
        /// which leaves the last non-empty name. A name longer than 16 by the EncodeTransfer's
        /// length is cut with its SubString; the cut name is stored and shown in the grid, while
        /// the text box keeps the full text.
        /// </summary>
        private void nameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            String name = nameTextBox.Text;
            if (name == "") return;
            EncodeTransfer et = DataCenter.GetET();

            if (et.GetLength(name) > 16)
            {
                name = et.SubString(name, 16);
            }
            PrinterMenu menu = GetCurrentMenu();
            menu.menu.name = name;
            int index = GetCurrentMenuIndex();
            menuDataGridView.Rows[index].Cells[0].Value = name;
        }

        private void visibleCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            PrinterMenu menu = GetCurrentMenu();
            menu.menu.isVisible = visibleCheckBox.Checked;
        }

        /// <summary>
        /// A double-click picks an image file for the first button image; the file filter comes
        /// from PartnerRes.ImageFileExt.
        /// </summary>
        private void imagePictureBox1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = PartnerRes.ImageFileExt;
            dlg.Multiselect = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                AddImage1(dlg.FileName);
            }
        }

        private void imagePictureBox1_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first of the dropped files is used.
            string name = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();  //ﾌｧｲﾙのpath
            AddImage1(name);
        }
        /// <summary>
        /// Loads the file as the first image of the selected menu. The old first image is removed
        /// from imageManager, and if the second side shared that id it is set to 0. The new entry
        /// gets a new Menu image id, the menu's system and department data, its pixel size cast to
        /// short, and the file bytes unchanged in bmpData. Any exception is shown in an error box.
        /// </summary>
        private void AddImage1(string fileName)
        {
            if (System.IO.File.Exists(fileName) == false) return;
            Image img = null;
            try
            {

                img = Image.FromFile(fileName);
                PrinterMenu menu = GetCurrentMenu();
                if (menu == null) return;

                imageManager.RemoveImageById(menu.menu.imageId1);
                if (menu.menu.imageId1 == menu.menu.imageId2)
                {
                    menu.menu.imageId2 = 0;
                }

                PartnerImage img1 = new PartnerImage();
                img1.img.id = imageManager.GetImageId(neoXImageType.Menu, null);
                img1.img.departmentId = menu.menu.departmentIdData;
                img1.img.system = menu.menu.systemData;
                img1.img.width = (short)img.Width;
                img1.img.height = (short)img.Height;
                img1.img.type = neoXImageType.Menu;
                byte[] imgByteAry = System.IO.File.ReadAllBytes(fileName);
                img1.img.bmpData = imgByteAry;

                if (imagePictureBox1.Image != null)
                {
                    imagePictureBox1.Image.Dispose();
                    imagePictureBox1.Image = null;
                }

                // The picture box keeps the loaded Image, so its file stays open until the next
                // replace or refresh disposes it.
                imagePictureBox1.Image = img;
                imageManager.AddImage(img1);
                menu.menu.imageId1 = img1.img.id;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }

        }
        /// <summary>
        /// Accepts a drag only when it carries files, signalled with the Link effect; any other
        /// data gets the no-drop effect.
        /// </summary>
        private void imagePictureBox_DragEnter(object sender, DragEventArgs e)
        {
            //ﾄﾞﾗｯｸﾞの真ﾌｧｲﾙのﾃﾞｰﾀが、ﾎﾞﾀﾝ上にあったら、
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }
        #endregion

        /// <summary>
        /// The registration-print handlers below each write one field into the selected menu's
        /// RegPrint data, and only when extData is of that type. For any other type the change
        /// stores nothing.
        /// </summary>
        private void multiGroupCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_RegPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_RegPrint) != null))
            {
                data.isUseMultiGroup = multiGroupCheckBox.Checked;
            }

        }

        private void testPartterncheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_RegPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_RegPrint) != null))
            {
                data.isUseTestParttern = testPartterncheckBox.Checked;
            }
        }

        private void itemInputcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_RegPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_RegPrint) != null))
            {
                data.isUseItemInput = itemInputcheckBox.Checked;
            }

        }

        private void deleteAfterPrintcheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_RegPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_RegPrint) != null))
            {
                data.isDeleteAfterPrint = deleteAfterPrintcheckBox.Checked;
            }

        }

        private void samePresetNocheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_RegPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_RegPrint) != null))
            {
                data.isEnableSamePresetNo = samePresetNocheckBox.Checked;
            }
        }

        /// <summary>
        /// The combo index is stored as the byte printMode, the same value RefreshMenu uses as the
        /// index.
        /// </summary>
        private void printModeComboBoxEx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_RegPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_RegPrint) != null))
            {
                data.printMode = (byte)printModeComboBoxEx.SelectedIndex;
            }
        }

        /// <summary>
        /// Empty text is ignored. A name longer than 32 by the EncodeTransfer's length is cut to 32
        /// before being stored, while the text box keeps the full text.
        /// </summary>
        private void printLayoutNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;
            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_PrintLayout data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_PrintLayout) != null))
            {
                String name = printLayoutNameTextBox.Text;
                if (name == "") return;
                EncodeTransfer et = DataCenter.GetET();

                if (et.GetLength(name) > 32)
                {
                    name = et.SubString(name, 32);
                }
                data.printLayoutName = name;
            }
        }

        /// <summary>
        /// Parses the call number as Int64; text that does not parse leaves the stored number
        /// unchanged. Text longer than the current preset-number length keeps only its leading
        /// characters, so with length 4, 123456 stores 1234. The result is cast to int.
        /// </summary>
        private void presetNoTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            PartnerData dt = DataCenter.GetData().GetCurrentPartnerData();
            neoXMenuExtData_PresetNo data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_PresetNo) != null))
            {
                String presetNoText = presetNoTextBox.Text;
                if (presetNoText == "") return;
                Int64 tmpPresetNo;
                if (Int64.TryParse(presetNoText, out tmpPresetNo))
                {
                    if (presetNoText.Length > dt.GetCurrentPresetNoLength())
                    {
                        presetNoText = presetNoText.Substring(0, (int)dt.GetCurrentPresetNoLength());
                        tmpPresetNo = Int64.Parse(presetNoText);
                    }
                    data.presetNo = (int)tmpPresetNo;
                }
            }

        }

        /// <summary>
        /// Uses the same scheme for the page count, parsed as Int16 and cut to the preset-number
        /// length; the designer limits this box to 4 characters. A value of 0 passes CheckAllMenu,
        /// which rejects only negatives.
        /// </summary>
        private void pageTextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            PartnerData dt = DataCenter.GetData().GetCurrentPartnerData();
            neoXMenuExtData_PresetNo data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_PresetNo) != null))
            {
                String presetNoText = pageTextBox.Text;
                if (presetNoText == "") return;
                Int16 tmpPresetNo;
                if (Int16.TryParse(presetNoText, out tmpPresetNo))
                {
                    if (presetNoText.Length > dt.GetCurrentPresetNoLength())
                    {
                        presetNoText = presetNoText.Substring(0, (int)dt.GetCurrentPresetNoLength());
                        tmpPresetNo = Int16.Parse(presetNoText);
                    }
                    data.printPage = tmpPresetNo;
                }
            }
        }

        /// <summary>
        /// Stores the index plus 1 as custId, so the first item gives 1 and the tenth gives 10.
        /// </summary>
        private void methodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_CustID data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_CustID) != null))
            {
                data.custId = methodComboBox.SelectedIndex + 1;
            }
        }

        /// <summary>
        /// Index 0 (the fixed first item) or no selection stores layoutId 0, which CheckAllMenu
        /// rejects. Any other item stores its LayoutItem id.
        /// </summary>
        private void layoutComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_InputPrint data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_InputPrint) != null))
            {
                if (layoutComboBox.SelectedIndex <= 0)
                {
                    data.layoutId = 0;
                }
                else
                {
                    LayoutItem lc = layoutComboBox.Items[layoutComboBox.SelectedIndex] as LayoutItem;
                    if (lc != null)
                    {
                        data.layoutId = lc.id;
                    }
                }
            }
        }
        /// <summary>
        /// Index 0 or no selection stores groupId 0, which RefreshMenu maps back to index 0.
        /// </summary>
        private void groupcomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_Group data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_Group) != null))
            {
                if (groupcomboBox.SelectedIndex <= 0)
                {
                    data.groupId = 0;
                }
                else
                {
                    PresetGroup lc = groupcomboBox.Items[groupcomboBox.SelectedIndex] as PresetGroup;
                    if (lc != null)
                    {
                        data.groupId = lc.group.id;
                    }
                }
            }
        }
        /// <summary>
        /// Index 0 or no selection stores setId 0, which RefreshMenu maps back to index 0; other
        /// items store the set's id.
        /// </summary>
        private void setcomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_Set data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_Set) != null))
            {
                if (setcomboBox.SelectedIndex <= 0)
                {
                    data.setId = 0;
                }
                else
                {
                    PresetSet lc = setcomboBox.Items[setcomboBox.SelectedIndex] as PresetSet;
                    if (lc != null)
                    {
                        data.setId = lc.set.id;
                    }
                }
            }
        }



        /// <summary>
        /// The combo index is stored as the byte printType, which RefreshMenu uses as the index
        /// again.
        /// </summary>
        private void setPrintComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_Set data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_Set) != null))
            {
                data.printType = (byte)setPrintComboBox.SelectedIndex;
            }
        }

        /// <summary>
        /// The combo index is stored as the byte printMode of the print-layout data.
        /// </summary>
        private void printModeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_PrintLayout data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_PrintLayout) != null))
            {
                data.printMode = (byte)printModeComboBox.SelectedIndex;
            }
        }

        #region UI

        /// <summary>
        /// Applies the given setting's colors to the form, its styling to the grid and its
        /// appearances to the buttons, then general control colors and the font. The constructor
        /// calls it with the current setting.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;

            setting.SetDataGridView(menuDataGridView);

            setting.SetButtonAppearance(okButton);
            setting.SetButtonAppearance(openFileButton);
            setting.SetButtonAppearance(useDefaultButton);
            setting.SetButtonAppearance(sendButton);
            setting.SetButtonAppearance(saveFileButton);
            setting.SetButtonAppearance(newMenuButton);
            setting.SetButtonAppearance(deleteMenuButton);
            setting.SetButtonAppearance(clearAllButton);

            setting.SetToolsButtonAppearance(upbutton);
            setting.SetToolsButtonAppearance(downbutton);

            setting.SetFormulaButtonAppearance(formulaButton);

            setting.SetControls(this);

            setting.SetFont(this);

        }

        #endregion

        private void idNumericUpDown_ValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Runs when the ID box is validated. A disabled box is skipped. A value outside 1..Maximum
        /// cancels the focus change. Otherwise the id is stored unless a menu with a different
        /// current id already uses it: with ids 1, 2 and 3 and menu 2 selected, typing 3 shows the
        /// duplicate message and keeps id 2, while typing 4 stores 4.
        /// </summary>
        private void idNumericUpDown_Validating(object sender, CancelEventArgs e)
        {
            // Mono's Close validates the disabled box too (an editor with no entry): as .NET, it is not checked.
            if (!idNumericUpDown.Enabled) return;
            int id = (int)idNumericUpDown.Value;
            if (id <= 0 || id > idNumericUpDown.Maximum)
            {
                e.Cancel = true;
            }
            else
            {
                PrinterMenu currentMenu = GetCurrentMenu();
                List<PrinterMenu> otherMenus = new List<PrinterMenu>();
                foreach (PrinterMenu menu in menuMng.menus)
                {
                    if (menu.menu.id != currentMenu.menu.id)
                    {
                        otherMenus.Add(menu);
                    }
                }
                foreach (PrinterMenu menu in otherMenus)
                {
                    if (menu.menu.id == id)
                    {
                        MessageBox.Show("メニューID重複！", PartnerRes.MessageBoxError,
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                currentMenu.menu.id = id;

            }
        }

        private void imagePictureBox2_DragDrop(object sender, DragEventArgs e)
        {
            // Only the first of the dropped files is used.
            string name = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();  //ﾌｧｲﾙのpath
            AddImage2(name);
        }
        /// <summary>
        /// Loads the file as the second image. The old second image is removed only when it is not
        /// also the first image, since a shared id still serves the first side. The new entry is
        /// built as in AddImage1, and its id goes to imageId2.
        /// </summary>
        void AddImage2(string fileName)
        {
            if (System.IO.File.Exists(fileName) == false) return;
            Image img = null;
            try
            {

                img = Image.FromFile(fileName);
                PrinterMenu menu = GetCurrentMenu();
                if (menu == null) return;

                if (menu.menu.imageId1 != menu.menu.imageId2)
                {
                    imageManager.RemoveImageById(menu.menu.imageId2);
                }

                PartnerImage img1 = new PartnerImage();
                img1.img.id = imageManager.GetImageId(neoXImageType.Menu, null);
                img1.img.departmentId = menu.menu.departmentIdData;
                img1.img.system = menu.menu.systemData;
                img1.img.width = (short)img.Width;
                img1.img.height = (short)img.Height;
                img1.img.type = neoXImageType.Menu;
                byte[] imgByteAry = System.IO.File.ReadAllBytes(fileName);
                img1.img.bmpData = imgByteAry;

                if (imagePictureBox2.Image != null)
                {
                    imagePictureBox2.Image.Dispose();
                    imagePictureBox2.Image = null;
                }

                imagePictureBox2.Image = img;
                imageManager.AddImage(img1);
                menu.menu.imageId2 = img1.img.id;

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Accepts a drag only when it carries files, signalled with the Link effect; any other
        /// data gets the no-drop effect.
        /// </summary>
        private void imagePictureBox2_DragEnter(object sender, DragEventArgs e)
        {
            //ﾄﾞﾗｯｸﾞの真ﾌｧｲﾙのﾃﾞｰﾀが、ﾎﾞﾀﾝ上にあったら、
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Link;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// A double-click picks an image file for the second button image.
        /// </summary>
        private void imagePictureBox2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = PartnerRes.ImageFileExt;
            dlg.Multiselect = false;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                AddImage2(dlg.FileName);
            }
        }

        /// <summary>
        /// Min uses the same parsing and cutting as the call number. The Min..Max range itself is
        /// checked only in CheckAllMenu.
        /// </summary>
        private void mintextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            PrinterMenu menu = GetCurrentMenu();
            PartnerData dt = DataCenter.GetData().GetCurrentPartnerData();
            neoXMenuExtData_PresetNo data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_PresetNo) != null))
            {
                String presetNoText = mintextBox.Text;
                if (presetNoText == "") return;
                Int64 tmpPresetNo;
                if (Int64.TryParse(presetNoText, out tmpPresetNo))
                {
                    if (presetNoText.Length > dt.GetCurrentPresetNoLength())
                    {
                        presetNoText = presetNoText.Substring(0, (int)dt.GetCurrentPresetNoLength());
                        tmpPresetNo = Int64.Parse(presetNoText);
                    }
                    data.presetNoMin = (int)tmpPresetNo;
                }
            }
        }

        /// <summary>
        /// Max is parsed and cut the same way. With preset-number length 3, typing 1000 stores 100.
        /// </summary>
        private void maxtextBox_TextChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            PrinterMenu menu = GetCurrentMenu();
            PartnerData dt = DataCenter.GetData().GetCurrentPartnerData();
            neoXMenuExtData_PresetNo data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_PresetNo) != null))
            {
                String presetNoText = maxtextBox.Text;
                if (presetNoText == "") return;
                Int64 tmpPresetNo;
                if (Int64.TryParse(presetNoText, out tmpPresetNo))
                {
                    if (presetNoText.Length > dt.GetCurrentPresetNoLength())
                    {
                        presetNoText = presetNoText.Substring(0, (int)dt.GetCurrentPresetNoLength());
                        tmpPresetNo = Int64.Parse(presetNoText);
                    }
                    data.presetNoMax = (int)tmpPresetNo;
                }
            }
        }

        /// <summary>
        /// Stores the index plus 2 as LayoutType, so index 0 gives value 2, the inverse of the
        /// subtraction in RefreshMenu.
        /// </summary>
        private void custLytComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;


            PrinterMenu menu = GetCurrentMenu();
            neoXMenuExtData_CustLayout data;
            if (menu.menu.extData != null && ((data = menu.menu.extData as neoXMenuExtData_CustLayout) != null))
            {
                data.custType = (LayoutType)(custLytComboBox.SelectedIndex + 2);
            }
        }

        /// <summary>
        /// The index passes through byte into PrinterMenuDisplayModeEnum, the inverse of
        /// RefreshMenu's cast.
        /// </summary>
        private void displayModePartnerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (isAutoSet) return;

            PrinterMenu menu = GetCurrentMenu();
            menu.menu.dispayMode = (PrinterMenuDisplayModeEnum)(byte)displayModePartnerComboBox.SelectedIndex;
        }

        /// <summary>
        /// Combo item for a non-master layout. ToString returns the name, so the combo shows the
        /// caption while the handlers read id.
        /// </summary>
        public class LayoutItem
        {
            public int id;
            public String name;
            public override string ToString()
            {
                return name;
            }
        }
    }
}
