/*
 * Lets the user tick which layout items to print and then prints preset rows as a table through
 * one shared PrintDocument. It works either for one layout, with rows from that layout's preset,
 * or, when IsAllPreset is set, for several layouts at once, with rows from the PresetData table
 * where each row carries its layout id. PrintPresetForm_Load fills the tick list, and
 * print_BeginPrint reads the ticked entries back in list order, turning them into printItems and
 * into the column widths from GetColumnWidth. print_PrintPage is then raised once per page and
 * resumes from the row index pos. print_EndPrint clears pos, printItems, the widths and the page
 * counter so the next preview or print starts from the first row. The font, grid, two-column and
 * orientation controls only set fields that these print handlers read.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Text;
using Infragistics.Win;
using IComparer = System.Collections.IComparer;
using Color = System.Drawing.Color;
using System.Collections.Generic;
using Infragistics.Win.UltraWinTabControl;
using Infragistics.Win.UltraWinTree;
using Font = System.Drawing.Font;
using Pen = System.Drawing.Pen;
using Brushes = System.Drawing.Brushes;
using Graphics = System.Drawing.Graphics;
using Rectangle = System.Drawing.Rectangle;
using RectangleF = System.Drawing.RectangleF;
using SkiaSharp;
using System.Data;
using System.Linq;
using Microsoft.VisualBasic;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;
using Infragistics.Win.UltraWinGrid;
using Newtonsoft.Json;

namespace neoXPartner
{
    /// <summary>
    /// 照合一覧印刷フォームクラス
    /// </summary>
    
    public class PrintPresetForm : CommonDialog, IUIAppColorSet
    {
        /// <summary>
        /// Layout whose current child layout supplies the items in single-layout mode; in
        /// all-preset mode GetColumnWidth overwrites it with the first entry of lyts.
        /// </summary>
        private Layout lyt = null;
        public Layout Lyt
        {
            get { return lyt; }
            set { lyt = value; }
        }

        /// <summary>
        /// Set from printGridCheckBox; when true, print_PrintPage draws vertical lines between
        /// cells and a rule under every data row.
        /// </summary>
        private bool printGrid = false;

        /// <summary>
        /// Chooses between the two branches found in Load, BeginPrint, PrintPage and
        /// GetColumnWidth: several layouts read from presetData, or one layout read from its own
        /// preset.
        /// </summary>
        private bool isAllPreset = false;
        public bool IsAllPreset
        {
            get { return isAllPreset; }
            set { isAllPreset = value; }
        }
        /// <summary>
        /// Only read by PrintPresetForm_Load, where it also keeps master layouts when filtering
        /// lyts.
        /// </summary>
        private bool isMaster = false;
        public bool IsMaster
        {
            get { return isMaster; }
            set { isMaster = value; }
        }
        /// <summary>
        /// Row source for all-preset mode: leading header columns, then the preset number column,
        /// then input values in input order, with the layout id near the end of each row.
        /// </summary>
        private System.Data.DataTable presetData = null;
        public System.Data.DataTable PresetData
        {
            get { return presetData; }
            set { presetData = value; }
        }

        /// <summary>
        /// Layouts that may own rows of presetData; PrintPresetForm_Load replaces it with a
        /// filtered copy.
        /// </summary>
        private List<Layout> lyts = new List<Layout>();
        public List<Layout> Lyts
        {
            get { return lyts; }
            set { lyts = value; }
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListView itemslistView;
        private System.Windows.Forms.Button prevButton;
        private System.Windows.Forms.Button printButton;
        private System.Windows.Forms.Button closeButton;
        private System.Windows.Forms.Button fontButton;
        //印刷フォント
        private Font printFont = new Font("ms gothic", 10f);

        /// <summary>
        /// Set from the print font's height in print_BeginPrint.
        /// </summary>
        private int lineHeight = 0;

        //印刷ドキュメント
        private PrintDocument print = new PrintDocument();
        /// <summary>
        /// Keys of the columns to print, in list order: captions in all-preset mode, item ids (and
        /// "PresetNo") in single-layout mode.
        /// </summary>
        private List<string> printItems = new List<string>();
        private System.Windows.Forms.CheckBox printGridCheckBox;

        /// <summary>
        /// When set, the layout id of a presetData row is read from its fourth-last column instead
        /// of its third-last.
        /// </summary>
        private bool isPrintGroup = false;
        public bool IsPrintGroup
        {
            get { return isPrintGroup; }
            set { isPrintGroup = value;}
        }

        /// <summary>
        /// Index of the next presetData or preset row to print; it survives between PrintPage calls
        /// so each page continues after the previous one.
        /// </summary>
        private int pos = 0;
        /// <summary>
        /// Vertical offset below the top margin where the next line goes, restarted on every page.
        /// </summary>
        private int printTop = 0;
        /// <summary>
        /// One width per entry of printItems, in the same order; filled by print_BeginPrint and
        /// cleared by print_EndPrint.
        /// </summary>
        private List<int> columnWidths = null;
        /// <summary>
        /// Number of the page being drawn, starting at 1; raised whenever a page break is asked
        /// for.
        /// </summary>
        private int pageIndex = 1;

        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Runs after every print or preview job and returns the paging state to its start;
        /// print_BeginPrint only appends to printItems, so without the Clear a second job would
        /// list every selected column twice.
        /// </summary>
        private void print_EndPrint(object sender, PrintEventArgs e)
        {
            //印刷終了後の処理
            
            pos = 0;
            printTop = 0;
            printItems.Clear();
            columnWidths = null;
            pageIndex = 1;
            // Mono's landscape job has landscape pages and asks CUPS to turn them too, which every page
            // after the first shows: CUPS is told portrait, and printButton_Click sets it back.
            if (Type.GetType("Mono.Runtime") != null && !print.PrintController.IsPreview) print.DefaultPageSettings.Landscape = false;
        }

        /// <summary>
        /// Runs before the first page of a job: reads the ticked entries of itemslistView in list
        /// order into printItems and computes columnWidths from the printable width, so the
        /// selection, font and orientation in force now hold for the whole job.
        /// </summary>
        private void print_BeginPrint(object sender, PrintEventArgs e)
        {
            //印刷開始するときの処理
            ChildLayout layout = lyt.GetCurrentChildLayout();
            // In all-preset mode printItems holds the captions themselves, since one caption may
            // stand for a different item in each layout and is resolved per layout in
            // print_PrintPage.
            if (isAllPreset)
            {
                lineHeight = (int)printFont.GetHeight();
                // Entry 0 is the preset number entry that PrintPresetForm_Load adds first in both
                // modes, so it is handled apart from the loop that starts at 1.
                if (itemslistView.Items[0].Checked)
                {
                    printItems.Add(itemslistView.Items[0].Text);
                }
                for (int i = 1; i < itemslistView.Items.Count; i++)
                {
                    if (itemslistView.Items[i].Checked)
                    {
                       
                        printItems.Add(itemslistView.Items[i].Text);
                    }
                }
                // PaperSize gives portrait dimensions, so in landscape the paper height less the
                // top and bottom margins is the usable line width. Example: A4 is 827 by 1169
                // hundredths of an inch; with 100 on every margin that gives 627 in portrait and
                // 969 in landscape.
                if (!print.DefaultPageSettings.Landscape)
                {
                    columnWidths = GetColumnWidth(print.DefaultPageSettings.PaperSize.Width - print.DefaultPageSettings.Margins.Left - print.DefaultPageSettings.Margins.Right);
                }
                else
                {
                    //縦方向
                    columnWidths = GetColumnWidth(print.DefaultPageSettings.PaperSize.Height - print.DefaultPageSettings.Margins.Top - print.DefaultPageSettings.Margins.Bottom);
                }


            }
            else { 
                // In single-layout mode printItems holds item ids instead of captions, with the
                // fixed key "PresetNo" for entry 0, because print_PrintPage reads the preset table
                // by column name and the layout items by id.
                lineHeight = (int)printFont.GetHeight();
                if (itemslistView.Items[0].Checked)
                {
                    printItems.Add("PresetNo");
                }
                List<LayoutItemBase> itemsL = layout.items.ToList();
                for (int i = 1; i < itemslistView.Items.Count; i++)
                {
                    if (itemslistView.Items[i].Checked)
                    {
                        // A ticked caption maps to the first layout item carrying it; a caption
                        // found on no item adds nothing, so printItems can be shorter than the
                        // ticked list.
                        foreach (LayoutItemBase item in itemsL)
                        {
                            if (item.itemBase.caption == itemslistView.Items[i].Text)
                            {
                                printItems.Add(item.itemBase.id);
                                break;
                            }
                        }
                    }
                }
                if (!print.DefaultPageSettings.Landscape)
                {
                    columnWidths = GetColumnWidth(print.DefaultPageSettings.PaperSize.Width - print.DefaultPageSettings.Margins.Left - print.DefaultPageSettings.Margins.Right);
                }
                else
                {
                    //縦方向
                    columnWidths = GetColumnWidth(print.DefaultPageSettings.PaperSize.Height - print.DefaultPageSettings.Margins.Top - print.DefaultPageSettings.Margins.Bottom);
                }
            }
        }

        /// <summary>
        /// Raised by the PrintDocument once per page. Each branch draws the field-name row at the
        /// top of the page (and again atop the right half in two-column mode), prints rows from pos
        /// until one does not fit, then sets HasMorePages to ask for another call; pos, pageIndex
        /// and columnWidths live in fields so that call resumes where this one stopped.
        /// </summary>
        private void print_PrintPage(object sender, PrintPageEventArgs e)
        {

            MainFormNeoX mf = MainFormNeoX.GetForm();
            PartnerData pd = DataCenter.GetData().GetCurrentPartnerData();
            EncodeTransfer et = DataCenter.GetET();
            // A Mono print's lines follow the page unit (1/100 inch), but libgdiplus draws its text in points, 1.39
            // times larger: draw in points scaled to 1/100 inch (set, not multiplied: every page has the same Graphics).
            if (Type.GetType("Mono.Runtime") != null && !print.PrintController.IsPreview)
            {
                e.Graphics.PageUnit = System.Drawing.GraphicsUnit.Point;
                e.Graphics.Transform = new System.Drawing.Drawing2D.Matrix(0.72f, 0, 0, 0.72f, 0, 0);
            }

            // All-preset branch: every row is matched to its layout through its layout-id cell,
            // and each printed caption is looked up in that layout.
            if (isAllPreset)
            {
                // With nothing selected nothing is drawn and HasMorePages stays false, so the job
                // ends after this page.
                if (printItems.Count > 0)
                {

                    //ペン
                    Pen pen = new Pen(Brushes.Black);
                    //グラフィックスオブジェクト
                    Graphics g = e.Graphics;

                    //ページの印刷可能領域
                    int pageWidth = e.MarginBounds.Width;
                    int pageHeight = e.MarginBounds.Height;
                    int top = e.MarginBounds.Top;
                    int left = e.MarginBounds.Left;
                    // printTop counts from the top margin and restarts at 0 on each page;
                    // pageHeight is the bound it is tested against.
                    printTop = 0;
                    // Counts the halves already filled on this page in two-column mode, so the
                    // jump to the right half happens at most once per page.
                    int tmpcolumn = 0;

                    //印刷可能領域の高さを超える場合は
                    //改ページさせる
                    //まずはヘッダーを印刷
                    Font printheaderfont = new Font(printFont.Name, printFont.Size + 3f);
                    // Room for the layout caption is kept above the field-name row, measured with
                    // a header font 3 points larger than the print font, plus a 5-unit gap.
                    printTop += (int)g.MeasureString(lyt.header.caption, printheaderfont).Height + 5;
                    // Saved so the right half in two-column mode starts at the same height as the
                    // left one.
                    int tmpprintTop = printTop;
                    // Becomes true once a data row is printed on this page; a break is only taken
                    // after that, so a row taller than the page is still printed rather than
                    // pushed onto blank page after blank page.
                    bool printedRow = false;
    // Reached again by goto when the left half is full in two-column mode; everything below, the
    // field-name row and the lookup tables, is redone for the right half with left already moved.
    RETRY:
                    //次の行の高さ
                    int printHeight = 0;
                    // The field-name row is as tall as the tallest caption wrapped to its column
                    // width. If even that row does not fit, the handler returns without
                    // HasMorePages, which ends the job on this page.
                    List<string> printlineitems = new List<string>();

                    foreach (string printitem in printItems)
                    {
                        string tmp = printitem;
                        int tmpheight = (int)g.MeasureString(tmp, printFont, columnWidths[(int)printlineitems.Count]).Height;
                        if (printHeight < tmpheight)
                        {
                            printHeight = tmpheight;
                        }
                        printlineitems.Add(tmp);
                    }


                    //次の行を印刷するとページの印刷可能領域をはみ出す時
                    if (printTop + printHeight > pageHeight)
                    {
                        //改ページの必要あり
                        return;
                    }

                    //満行ハイライトの描画
                    g.FillRectangle(Brushes.WhiteSmoke, new Rectangle(left, printTop + top, towColumn ? pageWidth / 2 - 10 : pageWidth, printHeight + 5));

                    //線を引く
                    g.DrawLine(pen, left, printTop + top, left + (towColumn ? pageWidth / 2 - 10 : pageWidth), printTop + top);
                    // Leaves a 5-unit gap between the top rule and the text; vertical grid lines
                    // start 5 units above printTop to cover it.
                    printTop += 5;


                    // Running x offset of the next cell relative to left, summed from
                    // columnWidths, so cells of a row sit end to end.
                    int tmpleft = 0;

                    //フィールド名を印刷
                    for (int i = 0; i < printlineitems.Count; i++)
                    {
                        //印刷：
                        g.DrawString(printlineitems[i], printFont, Brushes.Black,
                            new RectangleF(tmpleft + left, printTop + top, columnWidths[i], printHeight));

                        //線を引く
                        if (printGrid)
                        {
                            g.DrawLine(pen, tmpleft + left, printTop - 5 + top, tmpleft + left, printTop + top + printHeight);
                            // After the last cell a closing line is drawn at the right edge of the
                            // half or of the full width, not at the summed column widths.
                            if (i == printlineitems.Count - 1)
                            {
                                g.DrawLine(pen,
                                    (towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop - 5 + top, (towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop + top + printHeight);
                            }
                        }
                        tmpleft += columnWidths[i];
                    }
                    // Moves below the row plus a 5-unit gap; the rule under the row is drawn 5
                    // units above the new printTop.
                    printTop += printHeight + 5;
                    //線を引く
                    g.DrawLine(pen, left, printTop - 5 + top, left + (towColumn ? pageWidth / 2 - 10 : pageWidth), printTop - 5 + top);





                    //次の行
                    Dictionary<string, Layout> tmplyt = new Dictionary<string, Layout>();
                    // Maps each layout's header id, as a string, to its layout so a row's
                    // layout-id cell can find it; a repeated id keeps the last layout.
                    foreach (Layout l in lyts)
                    {
                        tmplyt[l.header.id.ToString()] = l;
                    }

                    // For every layout, columns gives the presetData column index of each printed
                    // caption, or -1 when the caption is not an input item, and columnitems gives
                    // the layout item behind the caption, used to compute -1 values and to spot
                    // image items.
                    Dictionary<Layout,Dictionary<string, int>> columns = new Dictionary<Layout, Dictionary<string, int>>();
                    Dictionary<Layout, Dictionary<string,LayoutItemBase>> columnitems = new Dictionary<Layout, Dictionary<string, LayoutItemBase>>();
                    foreach (Layout l in lyts)
                    {
                        ChildLayout tmplayout = l.GetCurrentChildLayout();
                        Dictionary<string, int> olditems = new Dictionary<string, int>();
                        columns[l] = olditems;
                        Dictionary<string, LayoutItemBase> olditems2 = new Dictionary<string, LayoutItemBase>();
                        columnitems[l] = olditems2;

                        List<LayoutInputStruct> inputsequence = tmplayout.GetInputOrder();
                        List<string> inputq = new List<string>();
                        inputsequence.ForEach(delegate (LayoutInputStruct v) { inputq.Add(v.id); });
                        List<LayoutItemBase> itemList = tmplayout.items.ToList();
                        foreach (string item in printItems)
                        {
                            if (item == PartnerRes.PresetNoColumnKey)
                            {
                                // The preset number sits in the first column after the leading
                                // header columns, at index AllPresetHeaderColumnCount.
                                olditems[item] = allPresetHeaderColumnCount;
                            }
                            else
                            {
                                for (int i = 0; i < inputq.Count; i++)
                                {
                                    string inputid = inputq[i];
                                    // Input items follow the preset number in input order.
                                    // Example: with one header column, the caption of the third
                                    // input (i = 2) is read from column 2 + 1 + 1 = 4.
                                    if (tmplayout.items[inputid].itemBase.caption == item)
                                    {
                                        olditems[item] = i + allPresetHeaderColumnCount + 1;
                                        olditems2[item] = tmplayout.items[inputid];
                                        break;
                                    }
                                }
                                // A caption that is no input item gets -1 and, when a non-input
                                // item of the layout carries it, that item, so its value can be
                                // computed from the row's inputs.
                                if (!olditems.ContainsKey(item))
                                {
                                    olditems[item] = -1;
                                    foreach (LayoutItemBase itemitem in itemList)
                                    {
                                        if (inputq.Contains(itemitem.itemBase.id)) continue;
                                        if (itemitem.itemBase.caption == item)
                                        {
                                            olditems2[item] = itemitem;
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Shared by every row on this page: each row writes its preset number and its
                    // input values under the input ids, and GetItemData reads them to compute
                    // non-input items; keys a row does not write keep earlier values.
                    Dictionary<string, string> printValues = new Dictionary<string, string>();

                    // pos is a field, so on the next page this loop resumes at the first row that
                    // did not fit.
                    while (pos < presetData.Rows.Count)
                    {
                        DataRow row = presetData.Rows[pos];

                        // The layout id is read from the third-last column, or the fourth-last
                        // when IsPrintGroup is set, the same columns PrintPresetForm_Load tests.
                        string tmpprintId = row[presetData.Columns.Count - 3].ToString();
                        if (isPrintGroup)
                        {
                            tmpprintId = row[presetData.Columns.Count - 4].ToString();
                        }

                        // Rows whose layout was dropped in PrintPresetForm_Load, or that match no
                        // layout in lyts, are skipped without being drawn.
                        if (!tmplyt.ContainsKey(tmpprintId))
                        {
                            pos++;
                            continue;
                        }

                        Layout tmplyt2 = tmplyt[tmpprintId];
                        ChildLayout childLayout = tmplyt2.GetCurrentChildLayout();
                        List<string> printlineitems2 = new List<string>();
                        List<LayoutInputStruct> order = childLayout.GetInputOrder();
                        List<string> inputOrder = new List<string>();
                        order.ForEach(delegate (LayoutInputStruct v) { inputOrder.Add(v.id); });

                        // Walks the row from the preset number column on. Example with one header
                        // column, column 1 named PresetNo and a layout of two inputs: columns 2
                        // and 3 go to inputOrder[0] and inputOrder[1], and column 4 onward lies
                        // past the inputs and is skipped.
                        for (int i = allPresetHeaderColumnCount; i < presetData.Columns.Count; i++)
                        {
                            DataColumn column = presetData.Columns[i];

                            string tmp = "";
                            // A DBNull cell's ToString gives an empty string, so empty cells print
                            // as blanks.
                            if (row[column] != null)
                            {
                                tmp = row[column].ToString();
                            }
                            if (column.ColumnName == "PresetNo")
                            {
                                printValues["PresetNo"] = tmp;
                                printlineitems2.Add(tmp);
                                continue;
                            }
                            else
                            {
                                if (i > inputOrder.Count + allPresetHeaderColumnCount)
                                {
                                    continue;
                                }
                                printValues[inputOrder[i - 1 - allPresetHeaderColumnCount]] = tmp;
                                printlineitems2.Add(tmp);
                            }
                            
                        }

                        //次の行の高さ
                        List<string> printlineitems3 = new List<string>();
                        foreach (string printitem in printItems)
                        {
                            // A value comes straight from the row at the index found above, or,
                            // for -1, from GetItemData using the input values this row wrote into
                            // printValues.
                            int printColIdx = columns[tmplyt2][printitem];
                            ChildLayout tmplayout2 = tmplyt2.GetCurrentChildLayout();
                            string str = "";
                            if (printColIdx >= 0)
                            {
                                str = row[printColIdx].ToString();
                            }
                            else
                            {
                                str = tmplayout2.GetItemData(columnitems[tmplyt2][printitem], printValues, pd.tableManager, et, true);
                            }
                            // Image items hold an image id; it is replaced by the caption of the
                            // image with that id in the partner's image manager, and left as it is
                            // when none matches.
                            if (printitem != PartnerRes.PresetNoColumnKey && columnitems[tmplyt2][printitem] is ImageItem)
                            {
                                foreach (var img in pd.imageManager.images)
                                {
                                    if (img.img.id.ToString() == str)
                                    {
                                        str = img.img.caption;
                                        break;
                                    }
                                }
                            }
                            printlineitems3.Add(str);
                        }

                        // A row whose preset number and input values are all empty is skipped and
                        // takes no space on the page.
                        bool hasblank = true;
                        foreach (string str in printlineitems2)
                        {
                            if (str != "")
                            {
                                hasblank = false;
                                break;
                            }
                        }
                        if (hasblank)
                        {
                            pos++;
                            continue;
                        }

                        // The row is as tall as the tallest of its values wrapped to their column
                        // widths, the same rule as for the field-name row.
                        int nextPrintHeight = 0;
                        for (int i = 0; i < printlineitems3.Count; i++)
                        {
                            string tmp = printlineitems3[i];
                            int tmpheight = (int)g.MeasureString(tmp, printFont, columnWidths[i]).Height;
                            if (nextPrintHeight < tmpheight)
                            {
                                nextPrintHeight = tmpheight;
                            }
                        }



                        //次の行を印刷するとページの印刷可能領域をはみ出す時
                        if (printTop + nextPrintHeight > pageHeight && printedRow)
                        {
                            //改ページの必要あり
                            if (towColumn && tmpcolumn <= 0)
                            {
                                //いったんページ改廃して部数追加
                                tmpcolumn++;
                                // Moves to the right half: halves are pageWidth / 2 - 10 wide and
                                // 20 units apart. Example: with pageWidth 700 and left 50 the
                                // right half starts at x 410, is 340 wide and ends at the right
                                // margin, 750.
                                left += pageWidth / 2 + 10;
                                printTop = tmpprintTop;
                                // pos is unchanged, so the row that did not fit is measured again
                                // in the right half once the field-name row is drawn there.
                                goto RETRY;
                            }
                            else
                            {
                                // The row at pos is left for the next page; pageIndex is counted
                                // up now, so the page number below subtracts one.
                                e.HasMorePages = true;
                                pageIndex++;
                                break;
                            }

                        }



                        // Cells are drawn in a rectangle as tall as the page so no wrapped line is
                        // clipped; the measured height, not the rectangle, decides where the next
                        // row starts.
                        int tmpleft2 = 0;
                        //行を印刷
                        for (int i = 0; i < printlineitems3.Count; i++)
                        {
                            //印刷：
                            g.DrawString(printlineitems3[i], printFont, Brushes.Black,
                                new RectangleF(tmpleft2 + left, printTop + top, columnWidths[i], pageHeight));

                            //線を引く
                            if (printGrid)
                            {
                                g.DrawLine(pen, tmpleft2 + left, printTop - 5 + top, tmpleft2 + left, printTop + top + nextPrintHeight);
                                if (i == printlineitems3.Count - 1)
                                {
                                    g.DrawLine(pen,
                                        (towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop - 5 + top, (towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop + top + nextPrintHeight);
                                }
                            }
                            tmpleft2 += columnWidths[i];
                        }
                        // Advances by the measured row height plus the 5-unit gap.
                        printTop += nextPrintHeight + 5;

                        //線を引く
                        if (printGrid)
                        {
                            g.DrawLine(pen, left, printTop - 5 + top, left + (towColumn ? pageWidth / 2 - 10 : pageWidth), printTop - 5 + top);
                        }

                        // Marks progress on this page, which allows the next overflowing row to
                        // break the page.
                        printedRow = true;
                        pos++;
                    }

                    //ページ番号の印刷
                    string pstr = string.Format("- {0} -", e.HasMorePages ? pageIndex - 1 : pageIndex);
                    // Example: when a row overflows page 1, pageIndex is already 2 and
                    // HasMorePages is true, so "- 1 -" is printed; on the last page HasMorePages
                    // stays false and pageIndex is printed as it is.
                    int pstrWidth = (int)g.MeasureString(pstr, printFont).Width;
                    int pstrHeight = (int)g.MeasureString(pstr, printFont).Height;
                    // Centred on the margin box and drawn 5 units below its bottom edge, inside
                    // the bottom margin.
                    g.DrawString(pstr, printFont, Brushes.Black,
                        (pageWidth - pstrWidth) / 2 + e.MarginBounds.Left,
                        top + pageHeight + 5);

                    //お掃除
                    // Not e.Graphics: the print controller ends the page with it.
                    pen.Dispose();

                }
            }
            else
            {
                //通常の照合一覧
                if (printItems.Count > 0)
                {

                    //ペン
                    Pen pen = new Pen(Brushes.Black);
                    //グラフィックスオブジェクト
                    Graphics g = e.Graphics;

                    //ページの印刷可能領域
                    int pageWidth = e.MarginBounds.Width;
                    int pageHeight = e.MarginBounds.Height;
                    int top = e.MarginBounds.Top;
                    int left = e.MarginBounds.Left;
                    // Same paging state as in the all-preset branch, where printTop, tmpcolumn and
                    // printedRow steer the page and half breaks.
                    printTop = 0;
                    int tmpcolumn = 0;

                    //印刷可能領域の高さを超える場合は
                    //改ページさせる
                    //まずはヘッダーを印刷
                    Font printheaderfont = new Font(printFont.Name, printFont.Size + 3f);
                    // Here the layout caption is drawn, 20 units in from the left margin in the
                    // larger header font, before the field-name row.
                    g.DrawString(lyt.header.caption, printheaderfont, Brushes.Black, left + 20, printTop + top);
                    printTop += (int)g.MeasureString(lyt.header.caption, printheaderfont).Height + 5;
                    int tmpprintTop = printTop;
                    bool printedRow = false;
// Target of the jump to the right half; the caption is not drawn again there, only the field-name
// row.
RETRY:
                    //次の行の高さ
                    int printHeight = 0;
                    List<string> printlineitems = new List<string>();

                    // Items are looked up by the ids in printItems in lyt's current child layout.
                    ChildLayout layout = lyt.GetCurrentChildLayout();

                    foreach (string printitem in printItems)
                    {
                        string tmp = "";
                        // The "PresetNo" key prints under the PresetNoColumnKey resource text,
                        // every other id under its layout caption.
                        if (printitem == "PresetNo")
                        {
                            tmp = PartnerRes.PresetNoColumnKey;
                        }
                        else
                        {
                            tmp = layout.items[printitem].itemBase.caption;
                        }
                        int tmpheight = (int)g.MeasureString(tmp, printFont, columnWidths[(int)printlineitems.Count]).Height;
                        if (printHeight < tmpheight)
                        {
                            printHeight = tmpheight;
                        }
                        printlineitems.Add(tmp);
                    }


                    //次の行を印刷するとページの印刷可能領域をはみ出す時
                    if (printTop + printHeight > pageHeight)
                    {
                        //改ページの必要あり
                        return;
                    }

                    //満行ハイライトの描画
                    g.FillRectangle(Brushes.WhiteSmoke, new Rectangle(left, printTop + top, this.towColumn ? pageWidth /2 - 10 : pageWidth, printHeight + 5));

                    //線を引く
                    g.DrawLine(pen, left, printTop + top, left + (this.towColumn ? pageWidth / 2 - 10 : pageWidth), printTop + top);
                    printTop += 5;


                    int tmpleft = 0;

                    //フィールド名を印刷
                    for (int i = 0; i < printlineitems.Count; i++)
                    {
                        //印刷：
                        g.DrawString(printlineitems[i], printFont, Brushes.Black,
                            new RectangleF(tmpleft + left, printTop + top, columnWidths[i], printHeight));

                        //線を引く
                        if (printGrid)
                        {
                            g.DrawLine(pen, tmpleft + left, printTop - 5 + top, tmpleft + left, printTop + top + printHeight);
                            if (i == printlineitems.Count - 1)
                            {
                                g.DrawLine(pen,
                                    (this.towColumn ? pageWidth /2 - 10 : pageWidth) + left, printTop - 5 + top, (this.towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop + top + printHeight);
                            }
                        }
                        tmpleft += columnWidths[i];
                    }
                    printTop += printHeight + 5;
                    //線を引く
                    g.DrawLine(pen, left, printTop - 5 + top, left + (this.towColumn ? pageWidth / 2 - 10 : pageWidth), printTop - 5 + top);


                    //次の行
                    Preset opreset = pd.GetPreset(lyt.header.id);
                    // Shared by the rows of this page; every row rewrites a value for each column
                    // name of the preset table.
                    Dictionary<string, string> printValues = new Dictionary<string, string>();
                    // Rows come from the preset of lyt's header id in the current partner data;
                    // pos resumes across pages as in the all-preset branch.
                    while (pos < opreset.data.Rows.Count)
                    {
                        DataRow row = opreset.data.Rows[pos];
                        List<string> tmplist = new List<string>();
                        // printValues is keyed by column name and tmplist keeps the same values in
                        // column order for the blank test below.
                        foreach (DataColumn col in opreset.data.Columns)
                        {
                            if (row[col] == null)
                            {
                                printValues[col.ColumnName] = "";
                                tmplist.Add("");
                            }
                            else
                            {
                                printValues[col.ColumnName] = row[col].ToString();
                                tmplist.Add(row[col].ToString());
                            }
                        }


                        //次の行の高さ
                        List<string> printlineitems2 = new List<string>();
                        foreach (string printitem in printItems)
                        {
                            string str = "";
                            // An id that names a preset column is printed from the row; any other
                            // id is computed by GetItemData from the row's values.
                            if (printValues.ContainsKey(printitem))
                            {
                                str = printValues[printitem];
                            }
                            else
                            {
                                str = layout.GetItemData(layout.items[printitem], printValues, pd.tableManager, et, true);
                            }
                            if (printitem != "PresetNo" && layout.items[printitem] is ImageItem)
                            {
                                foreach (var img in pd.imageManager.images)
                                {
                                    if (img.img.id.ToString() == str)
                                    {
                                        str = img.img.caption;
                                        break;
                                    }
                                }
                            }
                            printlineitems2.Add(str);
                        }

                        // A row is skipped only when every column of the preset table is empty,
                        // not just the printed ones.
                        bool hasblank = true;
                        foreach (string str in tmplist)
                        {
                            if (str != "")
                            {
                                hasblank = false;
                                break;
                            }
                        }
                        if (hasblank) { pos++; continue; }

                        int nextPrintHeight = 0;
                        for (int i = 0; i < printlineitems2.Count; i++)
                        {
                            string tmp = printlineitems2[i];
                            int tmpheight = (int)g.MeasureString(tmp, printFont, columnWidths[i]).Height;
                            if (nextPrintHeight < tmpheight)
                            {
                                nextPrintHeight = tmpheight;
                            }
                        }

                        

                        //次の行を印刷するとページの印刷可能領域をはみ出す時
                        if (printTop + nextPrintHeight > pageHeight && printedRow)
                        {
                            //改ページの必要あり
                            if (towColumn && tmpcolumn <= 0)
                            {
                                //いったんページ改廃して部数追加
                                tmpcolumn++;
                                // Same move to the right half as in the all-preset branch; the
                                // goto redraws the field-name row there and retries the row at
                                // pos.
                                left += pageWidth / 2 + 10;
                                printTop = tmpprintTop;
                                goto RETRY;
                            }
                            else
                            {
                                // Leaves the row at pos for the next page and counts the page up
                                // before the page number is drawn.
                                e.HasMorePages = true;
                                pageIndex++;
                                break;
                            }

                        }



                        // Same cell placement as the field-name row, with page-tall rectangles so
                        // wrapped text is not clipped.
                        int tmpleft2 = 0;
                        //行を印刷
                        for (int i = 0; i < printlineitems2.Count; i++)
                        {
                            //印刷：
                            g.DrawString(printlineitems2[i], printFont, Brushes.Black,
                                new RectangleF(tmpleft2 + left, printTop + top, columnWidths[i], pageHeight));

                            //線を引く
                            if (printGrid)
                            {
                                g.DrawLine(pen, tmpleft2 + left, printTop - 5 + top, tmpleft2 + left, printTop + top + nextPrintHeight);
                                // The field-name row has one entry per printed item, as
                                // printlineitems2 does, so this marks the last cell.
                                if (i == printlineitems.Count - 1)
                                {
                                    g.DrawLine(pen,
                                        (this.towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop - 5 + top, (this.towColumn ? pageWidth / 2 - 10 : pageWidth) + left, printTop + top + nextPrintHeight);
                                }
                            }
                            tmpleft2 += columnWidths[i];
                        }
                        printTop += nextPrintHeight + 5;

                        //線を引く
                        if (printGrid)
                        {
                            g.DrawLine(pen, left, printTop - 5 + top, left + (this.towColumn ? pageWidth / 2 - 10 : pageWidth), printTop - 5 + top);
                        }

                        printedRow = true;
                        pos++;
                    }

                    //ページ番号の印刷
                    string pstr = string.Format("- {0} -", e.HasMorePages ? pageIndex - 1 : pageIndex);
                    // Same page-number rule as in the all-preset branch: one less than pageIndex
                    // when another page follows.
                    int pstrWidth = (int)g.MeasureString(pstr, printFont).Width;
                    int pstrHeight = (int)g.MeasureString(pstr, printFont).Height;
                    g.DrawString(pstr, printFont, Brushes.Black,
                        (pageWidth - pstrWidth) / 2 + e.MarginBounds.Left,
                        top + pageHeight + 5);

                    //お掃除
                    // Not e.Graphics: the print controller ends the page with it.
                    pen.Dispose();

                }
            }
        }

        /// <summary>
        /// The chosen font is read by the next print_BeginPrint and GetColumnWidth; a cancelled
        /// dialog keeps the old font.
        /// </summary>
        private void fontButton_Click(object sender, EventArgs e)
        {
            //フォント
            FontDialog fontDialog = new FontDialog();
            fontDialog.Font = printFont;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                printFont = fontDialog.Font;
            }
        }

        /// <summary>
        /// Opens the printer dialog on the shared PrintDocument and prints; an exception from the
        /// dialog or the job is shown in an error message box instead of leaving the handler.
        /// </summary>
        private void printButton_Click(object sender, EventArgs e)
        {
            //印刷
            try
            {
                PrintDialog printDialog = new PrintDialog();
                printDialog.Document = print;
                printDialog.AllowSomePages = true;


                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    // Moves the orientation radio buttons to the orientation chosen in the printer
                    // dialog, so the form shows what the job uses.
                    if (print.DefaultPageSettings.Landscape)
                    {
                        this.horPrintRadioButton.Checked = true;
                    }
                    else
                    {
                        verPrintRadioButton.Checked = true;
                    }
                    // Print raises print_BeginPrint, print_PrintPage once per page and
                    // print_EndPrint on this form.
                    print.Print();
                    // Sets Landscape from the radio buttons again after the job, since
                    // print_EndPrint may turn it off under Mono.
                    print.DefaultPageSettings.Landscape = horPrintRadioButton.Checked;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, PartnerRes.MessageBoxError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void printGridCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Read by print_PrintPage for every cell, so it applies from the next preview or
            // print.
            printGrid = printGridCheckBox.Checked;
        }
        private void verPrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // The orientation radio buttons write straight into the document's default page
            // settings, which print_BeginPrint reads for the line width.
            print.DefaultPageSettings.Landscape = false;
        }
        private void horPrintRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            print.DefaultPageSettings.Landscape = true;
        }

        /// <summary>
        /// Number of leading presetData columns before the preset number column: the preset number
        /// is read at this index and the first input at the next one; PrintPresetForm_Load's input
        /// test starts here too.
        /// </summary>
        private int allPresetHeaderColumnCount = 1;

        public int AllPresetHeaderColumnCount
        {
            get { return allPresetHeaderColumnCount; }
            set { allPresetHeaderColumnCount = value; }
        }

        /// <summary>
        /// Two-column mode: each page holds two halves side by side and GetColumnWidth fits the
        /// columns into one half.
        /// </summary>
        private bool towColumn = false;

        /// <summary>
        /// Splits printWidth among printItems: the preset number gets its key text width, each
        /// price item the width of ten digits, and the normal items share the rest. Example: width
        /// 800, five items with the preset number first and one price item, key width 60 and digit
        /// width 90; the share 800 / 5 = 160 caps neither, the others get (800 - 60 - 90) / 3 =
        /// 216, giving 60, 216, 90, 216, 216 in item order.
        /// </summary>
        private List<int> GetColumnWidth(int printWidth)
        {
            if (isAllPreset)
            {
                //ただいまのプログラムを汎用化する
                List<int> ret1 = new List<int>();
                // With nothing selected an empty list is returned and print_PrintPage then draws
                // nothing.
                if (printItems.Count <= 0) return ret1;
                int columnWidth = printWidth;
                // In two-column mode the columns fit one half, pageWidth / 2 - 10, matching the
                // halves print_PrintPage draws.
                if (this.towColumn)
                {
                    columnWidth = printWidth / 2 - 10;
                }

                //固定長の項目に使用する文字列と幅
                string str = PartnerRes.PresetNoColumnKey + "0";
                // Width of the preset number column: its key text plus one digit, measured with
                // the form's window graphics in the print font.
                int charMaxWidth = (int)Graphics.FromHwnd(this.Handle).MeasureString(str, printFont).Width;


                // All-preset widths follow the first layout: lyt is set to lyts[0] here, and that
                // layout decides which captions are price items.
                lyt = lyts[0];


                //1.先頭が呼出番号の番号で固定
                //2.2番目からは呼出番号は含めない
                //3.基準になるデータがなにかあるはず
                Dictionary<Layout, Dictionary<string,LayoutItemBase>> columnitems = new Dictionary<Layout, Dictionary<string, LayoutItemBase>>();
                // Maps every printed caption except the preset number to the first item of each
                // layout that carries it.
                foreach (Layout l in lyts)
                {
                    ChildLayout tmplayout = l.GetCurrentChildLayout();
                    Dictionary<string, LayoutItemBase> olditems2 = new Dictionary<string, LayoutItemBase>();
                    columnitems[l] = olditems2;

                    List<LayoutItemBase> itemList = tmplayout.items.ToList();
                    foreach (string item in printItems)
                    {
                        //PresetNoは含めない
                        if (item == PartnerRes.PresetNoColumnKey)
                        {
                            continue;
                        }
                        else
                        {
                            foreach (LayoutItemBase itemitem in itemList)
                            {
                                if (itemitem.itemBase.caption == item)
                                {
                                    olditems2[item] = itemitem;
                                    break;
                                }
                            }
                        }
                    }
                }

                int decimalCharMaxWidth = 0;
                int decimalItemCount = 0;
                //必要となる列数の確認
                for (int i = 0; i < printItems.Count; i++)
                {
                    if (printItems[i] == PartnerRes.PresetNoColumnKey)
                    {
                        continue;
                    }

                    LayoutItemBase baseitem = columnitems[lyt][printItems[i]];
                    if (baseitem is PriceItem)
                    {
                        //固定長の項目になる
                        string tmpstr2 = "9999999999";
                        // Each price item gets the width of ten 9 digits; decimalItemCount counts
                        // these fixed-width items.
                        decimalCharMaxWidth = (int)Graphics.FromHwnd(this.Handle).MeasureString(tmpstr2, printFont).Width;
                        decimalItemCount++;
                    }
                }

                // An even share of the width per selected item caps the preset number width here
                // and the price width below.
                int otherColumnLength = columnWidth / printItems.Count;
                if (charMaxWidth > otherColumnLength)
                {
                    charMaxWidth = otherColumnLength;
                }

                // Items left after taking out the price items; the preset number is taken out next
                // when it is selected.
                int normalItemCount = printItems.Count - decimalItemCount;

                //ちようはすでにやった
                //先頭は呼出番号か、最後は計算式かどうか
                if (printItems[0] == PartnerRes.PresetNoColumnKey)
                {
                    // The preset number can only be first, since print_BeginPrint adds it before
                    // all other items.
                    ret1.Add(charMaxWidth);
                    normalItemCount--;
                }
                else
                {
                    // Without a preset number column its width becomes 0 so nothing is reserved
                    // for it below.
                    charMaxWidth = 0;
                }

                if (decimalCharMaxWidth > otherColumnLength)
                {
                    decimalCharMaxWidth = otherColumnLength;
                }


                // When no normal item remains only fixed widths are returned: the preset number
                // width, if selected, then one price width per price item.
                if (normalItemCount <= 0)
                {
                    //固定長の列であふれる可能性
                    for (int i = 0; i < decimalItemCount; i++)
                    {
                        ret1.Add(decimalCharMaxWidth);
                    }
                }
                else
                {
                    // Normal items share what the fixed columns leave, floored at 0; integer
                    // division can leave up to normalItemCount - 1 units of the line unused.
                    columnWidth = columnWidth - charMaxWidth - decimalItemCount * decimalCharMaxWidth;
                    if (columnWidth < 0)
                    {
                        columnWidth = 0;
                    }
                    otherColumnLength = columnWidth / normalItemCount;


                    for (int i = 0; i < printItems.Count; i++)
                    {
                        if (printItems[i] == PartnerRes.PresetNoColumnKey)
                        {
                            continue;
                        }

                        // Widths are added in printItems order, so columnWidths[i] always belongs
                        // to printItems[i] after the preset number.
                        LayoutItemBase baseitem = columnitems[lyt][printItems[i]];
                        if (baseitem is PriceItem)
                        {
                            //固定長の項目になる
                            ret1.Add(decimalCharMaxWidth);
                        }
                        else
                        {
                            ret1.Add(otherColumnLength);
                        }
                    }
                }

                return ret1;
            }
            else
            {

                // Same calculation for one layout, except that items are looked up by id in lyt's
                // current child layout and the preset number key is "PresetNo".
                List<int> ret1 = new List<int>();
                if (printItems.Count <= 0) return ret1;
                int columnWidth = printWidth;
                if (this.towColumn)
                {
                    columnWidth = printWidth / 2 - 10;
                }

                //固定長の項目に使用する文字列と幅
                string str = PartnerRes.PresetNoColumnKey + "0";
                int charMaxWidth = (int)Graphics.FromHwnd(this.Handle).MeasureString(str, printFont).Width;

                ChildLayout layout = lyt.GetCurrentChildLayout();
                int decimalCharMaxWidth = 0;
                int decimalItemCount = 0;
                //必要となる列数の確認
                for (int i = 0; i < printItems.Count; i++)
                {
                    if (printItems[i] == "PresetNo")
                    {
                        continue;
                    }

                    LayoutItemBase baseitem = layout.items[printItems[i]];
                    if (baseitem is PriceItem)
                    {
                        //固定長の項目になる
                        string tmpstr2 = "9999999999";
                        decimalCharMaxWidth = (int)Graphics.FromHwnd(this.Handle).MeasureString(tmpstr2, printFont).Width;
                        decimalItemCount++;
                    }
                }

                int otherColumnLength = columnWidth / printItems.Count;
                if (charMaxWidth > otherColumnLength)
                {
                    charMaxWidth = otherColumnLength;
                }

                int normalItemCount = printItems.Count - decimalItemCount;

                //ちようはすでにやった
                //先頭は呼出番号か、最後は計算式かどうか
                if (printItems[0] == "PresetNo")
                {
                    ret1.Add(charMaxWidth);
                    normalItemCount--;
                }
                else
                {
                    charMaxWidth = 0;
                }

                if (decimalCharMaxWidth > otherColumnLength)
                {
                    decimalCharMaxWidth = otherColumnLength;
                }


                if (normalItemCount <= 0)
                {
                    //固定長の列であふれる可能性
                    for (int i = 0; i < decimalItemCount; i++)
                    {
                        ret1.Add(decimalCharMaxWidth);
                    }
                }
                else
                {
                    // Normal items again share the width left after the fixed columns, floored at
                    // 0.
                    columnWidth = columnWidth - charMaxWidth - decimalItemCount * decimalCharMaxWidth;
                    if (columnWidth < 0)
                    {
                        columnWidth = 0;
                    }
                    otherColumnLength = columnWidth / normalItemCount;


                    for (int i = 0; i < printItems.Count; i++)
                    {
                        if (printItems[i] == "PresetNo")
                        {
                            continue;
                        }

                        LayoutItemBase baseitem = layout.items[printItems[i]];
                        if (baseitem is PriceItem)
                        {
                            //固定長の項目になる
                            ret1.Add(decimalCharMaxWidth);
                        }
                        else
                        {
                            ret1.Add(otherColumnLength);
                        }
                    }
                }

                return ret1;
            }
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        private System.Windows.Forms.RadioButton verPrintRadioButton;
        private System.Windows.Forms.RadioButton horPrintRadioButton;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox towColumnCheckBox;
        
        /// <summary>
        /// Read by GetColumnWidth at the next print_BeginPrint and by print_PrintPage for the
        /// halves.
        /// </summary>
        private void towColumnCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            towColumn = towColumnCheckBox.Checked;
        }

        /// <summary>
        /// Fills the tick list, whose order print_BeginPrint relies on: the preset number first,
        /// then the printable captions. In all-preset mode it also filters lyts down to layouts
        /// with data and offers only captions found in all of them.
        /// </summary>
        private void PrintPresetForm_Load(object sender, EventArgs e)
        {
            // Lyts is copied into a new list so removing layouts below does not change the list
            // given through Lyts.
            List<Layout> newlayouts = new List<Layout>();
            foreach (var l in this.lyts)
            {
                newlayouts.Add(l);
            }
            List<Layout> oldlayouts = this.lyts;
            this.lyts = newlayouts;

            if (isAllPreset)
            {
                // The preset number entry is added first and ticked, in both modes.
                itemslistView.Items.Add(PartnerRes.PresetNoColumnKey);
                itemslistView.Items[0].Checked = true;

                // Walks backwards so RemoveAt does not shift layouts not yet visited. A layout is
                // kept if it is a none layout or a Teltavik layout, or a master layout when IsMaster
                // is set. It must also have at least one row with a value.
                for (int i = this.lyts.Count - 1; i >= 0; i--)
                {
                    Layout l = this.lyts[i];
                    if (IsMaster)
                    {
                        if (!l.IsNoneLayout() && l.header.dataSystem != DataSystemEnum.Teltavik
                            && !l.IsMasterLayout())
                        {
                            this.lyts.RemoveAt(i);
                            continue;
                        }
                    }
                    else
                    {
                        if (!l.IsNoneLayout() && l.header.dataSystem != DataSystemEnum.Teltavik)
                        {
                            this.lyts.RemoveAt(i);
                            continue;
                        }
                    }
                    //全レイアウトをチェック、入力がされていないやつはダメ
                    ChildLayout tmplayout = l.GetCurrentChildLayout();
                    List<LayoutInputStruct> inputsequence = tmplayout.GetInputOrder();
                    List<string> inpurOrder = new List<string>();
                    inputsequence.ForEach(delegate (LayoutInputStruct v) { inpurOrder.Add(v.id); });
                    bool hasinput = false;
                    string lytid = l.header.id.ToString();
                    // Looks for a row of this layout, matched by the same layout-id column as
                    // print_PrintPage, with a value in the preset number column or any input
                    // column. Example with one header column and three inputs: columns 1 to 4 are
                    // tested.
                    foreach (DataRow row in this.presetData.Rows)
                    {
                        string tmpprintId = row[presetData.Columns.Count - 3].ToString();
                        if (isPrintGroup)
                        {
                            tmpprintId = row[presetData.Columns.Count - 4].ToString();

                        }
                        if (tmpprintId == lytid)
                        {
                            for (int j = allPresetHeaderColumnCount; j < allPresetHeaderColumnCount + inpurOrder.Count + 1; j++)
                            {
                                if (row[j] != null && row[j].ToString() != "")
                                {
                                    hasinput = true;
                                    break;
                                }
                            }
                            if (hasinput)
                            {
                                break;
                            }
                        }
                    }
                    // Layouts without any such row are removed, so their captions do not narrow
                    // the offered list.
                    if (!hasinput)
                    {
                        this.lyts.RemoveAt(i);
                    }
                }

                // If every layout was removed, the full copy is used again so later code still has
                // a first layout to read.
                if (this.lyts.Count <= 0)
                {
                    this.lyts = oldlayouts;
                }

                // With more than one layout a notice is shown that only captions shared by all
                // layouts can be printed.
                if (this.lyts.Count > 1)
                {
                    MessageBox.Show("呼出番号以外、全レイアウトで同じ名前の項目のみ印刷可能です。各レイアウトで項目名が異なる項目は対象外です。", PartnerRes.MessageBoxNotice, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }

                //全レイアウトの項目属性が該当のもののみ取得
                Layout tl = this.lyts[0];
                // Captions are taken from the first remaining layout, in its item order.
                ChildLayout layout = tl.GetCurrentChildLayout();
                List<LayoutItemBase> itemList = layout.items.ToList();
                List<string> items = new List<string>();


                foreach (LayoutItemBase item in itemList)
                {
                    if (item is LineItem)
                    {
                        continue;
                    }
                    // A caption is offered only if every other layout has a non-line item with the
                    // same caption; hasitem2 stays true when the caption is missing from one
                    // layout, which rules the caption out.
                    bool hasitem = true;
                    for (int i = 1; i < this.lyts.Count; i++)
                    {
                        Layout tlayout = this.lyts[i];
                        ChildLayout tlayout2 = tlayout.GetCurrentChildLayout();
                        List<LayoutItemBase> itemList2 = tlayout2.items.ToList();
                        bool hasitem2 = true;
                        foreach (LayoutItemBase item2 in itemList2)
                        {
                            if (item2 is LineItem)
                            {
                                continue;
                            }
                            if (item2.itemBase.caption == item.itemBase.caption)
                            {
                                hasitem2 = false;

                                break;
                            }
                        }
                        if (hasitem2)
                        {
                            hasitem = false;
                            break;
                        }

                    }
                    if (hasitem)
                    {
                        // A caption repeated within the first layout is listed only once.
                        if (!items.Contains(item.itemBase.caption))
                        {
                            items.Add(item.itemBase.caption);
                        }

                    }
                }
                foreach (string item in items)
                {
                    itemslistView.Items.Add(item);
                }



            }
            else
            {
                // Single-layout mode lists the preset number, then the input items in input order,
                // then the other items.
                ChildLayout layout = lyt.GetCurrentChildLayout();
                List<LayoutItemBase> itemList = layout.items.ToList();
                List<LayoutInputStruct> order = layout.GetInputOrder();
                List<string> inputs = new List<string>();
                order.ForEach(delegate (LayoutInputStruct v) { inputs.Add(v.id); });

                itemslistView.Items.Add(PartnerRes.PresetNoColumnKey);
                itemslistView.Items[0].Checked = true;

                // An input id with no layout item adds an empty entry.
                foreach (string inputid in inputs)
                {
                    string tmpcaption = layout.items[inputid] == null ? "" : layout.items[inputid].itemBase.caption;
                    itemslistView.Items.Add(tmpcaption);
                }


                // Then each remaining non-line item that is not an input, in layout order;
                // print_PrintPage computes its value with GetItemData.
                foreach (LayoutItemBase item in itemList)
                {
                    if (item is LineItem)
                    {
                        continue;
                    }


                    if (!inputs.Contains(item.itemBase.id))
                    {
                        itemslistView.Items.Add(item.itemBase.caption);

                    }
                }
            }
            // Applies the current app colour setting to the form and its controls.
            ResetUI(UIAPPSettingManager.Setting);
            
        }

        /// <summary>
        /// Shows a preview of the same PrintDocument, which raises the same BeginPrint, PrintPage
        /// and EndPrint handlers as a real print.
        /// </summary>
        private void prevButton_Click(object sender, EventArgs e)
        {
            //印刷プレビュー
            using PrintPreviewDialog previewDlg = new PrintPreviewDialog();
            previewDlg.Width = 800;
            previewDlg.Height = 600;
            previewDlg.Document = print;
            // Mono's preview leaves its own controller in print (.NET puts the old one back): a second
            // preview would draw into the first dialog's pages and a print would reach no printer.
            // It also prints through a status dialog controller it finds there (a print leaves one)
            // and previews nothing, so it starts with none.
            PrintController controller = print.PrintController;
            print.PrintController = null;
            previewDlg.ShowDialog();
            // The controller saved before the preview is put back so a later print or preview uses
            // it again.
            print.PrintController = controller;
        }
        private System.Windows.Forms.Button pageSettingButton;
        private System.Windows.Forms.CheckBox selectAllCheckBox;

        /// <summary>
        /// The dialog edits the PrintDocument's default page settings directly, so nothing is left
        /// to do on OK; paper and margins take effect at the next print_BeginPrint.
        /// </summary>
        private void pageSettingButton_Click(object sender, EventArgs e)
        {
            //ページ設定
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            // EnableMetric lets the dialog show margins in millimetres where the locale is metric.
            pageSetupDialog.EnableMetric = true;
            pageSetupDialog.Document = print;
            if (pageSetupDialog.ShowDialog() == DialogResult.OK)
            {
            }
        }

        /// <summary>
        /// Raised while itemslistView_ItemChecked sets the select-all box, so the select-all
        /// handler does not then tick or untick every item.
        /// </summary>
        private bool selall = false;
        /// <summary>
        /// Ticks or unticks every item; each change raises itemslistView_ItemChecked, which may set
        /// the select-all box in turn.
        /// </summary>
        private void selectAllCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (selall) return;
            if (selectAllCheckBox.Checked)
            {
                for (int i = 0; i < itemslistView.Items.Count; i++)
                {
                    itemslistView.Items[i].Checked = true;
                }
            }
            else
            {
                for (int i = 0; i < itemslistView.Items.Count; i++)
                {
                    itemslistView.Items[i].Checked = false;
                }
            }
        }

        /// <summary>
        /// Keeps the select-all box in step: ticked only when every item is ticked, unticked as
        /// soon as any item is unticked.
        /// </summary>
        private void itemslistView_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            selall = true;
            if (e.Item.Checked)
            {
                bool all = true;
                for (int i = 0; i < itemslistView.Items.Count; i++)
                {
                    if (!itemslistView.Items[i].Checked)
                    {
                        all = false;
                        break;
                    }
                }
                selectAllCheckBox.Checked = all;
            }
            else
            {
                selectAllCheckBox.Checked = false;
            }
            selall = false;
        }

        /// <summary>
        /// Wires the shared PrintDocument to this form's handlers, so both print and preview go
        /// through print_BeginPrint, print_PrintPage and print_EndPrint.
        /// </summary>
        public PrintPresetForm()
        {
            InitializeComponent();
            print.PrintPage += new PrintPageEventHandler(print_PrintPage);
            print.BeginPrint += new PrintEventHandler(print_BeginPrint);
            print.EndPrint += new PrintEventHandler(print_EndPrint);
        }

        /// <summary>
        /// Applies the given app colour setting to the form, its check boxes, group box, buttons,
        /// list and font.
        /// </summary>
        public void ResetUI(UIAPPSettingManager.UIAPPSetting setting)
        {
            this.BackColor = setting.backColor;
            this.ForeColor = setting.foreColor;
            setting.SetCheckBox(this.printGridCheckBox);
            setting.SetCheckBox(this.towColumnCheckBox);
            setting.SetCheckBox(this.selectAllCheckBox);
            setting.SetControls(this.groupBox1);
            setting.SetButtonAppearance(this.fontButton);
            setting.SetButtonAppearance(this.prevButton);
            setting.SetButtonAppearance(this.pageSettingButton);
            setting.SetButtonAppearance(this.closeButton);
            setting.SetButtonAppearance(this.printButton);
            setting.SetListView(this.itemslistView);
            setting.SetFont(this);
        }

        private System.Windows.Forms.ColumnHeader columnHeader1;

        /// <summary>
        /// Disposes the designer components along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: texts and positions come from the form's resources, while the item
        /// check boxes, the headerless details view and the handler wiring are set here;
        /// verPrintRadioButton starts checked, so portrait is the default.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PrintPresetForm));
            this.label1 = new System.Windows.Forms.Label();
            this.itemslistView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.prevButton = new System.Windows.Forms.Button();
            this.printButton = new System.Windows.Forms.Button();
            this.closeButton = new System.Windows.Forms.Button();
            this.fontButton = new System.Windows.Forms.Button();
            this.printGridCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.verPrintRadioButton = new System.Windows.Forms.RadioButton();
            this.horPrintRadioButton = new System.Windows.Forms.RadioButton();
            this.towColumnCheckBox = new System.Windows.Forms.CheckBox();
            this.pageSettingButton = new System.Windows.Forms.Button();
            this.selectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // itemslistView
            // 
            resources.ApplyResources(this.itemslistView, "itemslistView");
            this.itemslistView.CheckBoxes = true;
            this.itemslistView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.itemslistView.FullRowSelect = true;
            this.itemslistView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.itemslistView.HideSelection = false;
            this.itemslistView.Name = "itemslistView";
            this.itemslistView.UseCompatibleStateImageBehavior = false;
            this.itemslistView.View = System.Windows.Forms.View.Details;
            this.itemslistView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.itemslistView_ItemChecked);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // prevButton
            // 
            resources.ApplyResources(this.prevButton, "prevButton");
            this.prevButton.Name = "prevButton";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // printButton
            // 
            resources.ApplyResources(this.printButton, "printButton");
            this.printButton.Name = "printButton";
            this.printButton.UseVisualStyleBackColor = true;
            this.printButton.Click += new System.EventHandler(this.printButton_Click);
            // 
            // closeButton
            // 
            resources.ApplyResources(this.closeButton, "closeButton");
            this.closeButton.Name = "closeButton";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // fontButton
            // 
            resources.ApplyResources(this.fontButton, "fontButton");
            this.fontButton.Name = "fontButton";
            this.fontButton.UseVisualStyleBackColor = true;
            this.fontButton.Click += new System.EventHandler(this.fontButton_Click);
            // 
            // printGridCheckBox
            // 
            resources.ApplyResources(this.printGridCheckBox, "printGridCheckBox");
            this.printGridCheckBox.Name = "printGridCheckBox";
            this.printGridCheckBox.UseVisualStyleBackColor = true;
            this.printGridCheckBox.CheckedChanged += new System.EventHandler(this.printGridCheckBox_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.verPrintRadioButton);
            this.groupBox1.Controls.Add(this.horPrintRadioButton);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // verPrintRadioButton
            // 
            resources.ApplyResources(this.verPrintRadioButton, "verPrintRadioButton");
            this.verPrintRadioButton.Checked = true;
            this.verPrintRadioButton.Name = "verPrintRadioButton";
            this.verPrintRadioButton.TabStop = true;
            this.verPrintRadioButton.UseVisualStyleBackColor = true;
            this.verPrintRadioButton.CheckedChanged += new System.EventHandler(this.verPrintRadioButton_CheckedChanged);
            // 
            // horPrintRadioButton
            // 
            resources.ApplyResources(this.horPrintRadioButton, "horPrintRadioButton");
            this.horPrintRadioButton.Name = "horPrintRadioButton";
            this.horPrintRadioButton.TabStop = true;
            this.horPrintRadioButton.UseVisualStyleBackColor = true;
            this.horPrintRadioButton.CheckedChanged += new System.EventHandler(this.horPrintRadioButton_CheckedChanged);
            // 
            // towColumnCheckBox
            // 
            resources.ApplyResources(this.towColumnCheckBox, "towColumnCheckBox");
            this.towColumnCheckBox.Name = "towColumnCheckBox";
            this.towColumnCheckBox.UseVisualStyleBackColor = true;
            this.towColumnCheckBox.CheckedChanged += new System.EventHandler(this.towColumnCheckBox_CheckedChanged);
            // 
            // pageSettingButton
            // 
            resources.ApplyResources(this.pageSettingButton, "pageSettingButton");
            this.pageSettingButton.Name = "pageSettingButton";
            this.pageSettingButton.UseVisualStyleBackColor = true;
            this.pageSettingButton.Click += new System.EventHandler(this.pageSettingButton_Click);
            // 
            // selectAllCheckBox
            // 
            resources.ApplyResources(this.selectAllCheckBox, "selectAllCheckBox");
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.UseVisualStyleBackColor = true;
            this.selectAllCheckBox.CheckedChanged += new System.EventHandler(this.selectAllCheckBox_CheckedChanged);
            // 
            // PrintPresetForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selectAllCheckBox);
            this.Controls.Add(this.pageSettingButton);
            this.Controls.Add(this.towColumnCheckBox);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.printGridCheckBox);
            this.Controls.Add(this.fontButton);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.printButton);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.itemslistView);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "PrintPresetForm";
            this.Load += new System.EventHandler(this.PrintPresetForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
