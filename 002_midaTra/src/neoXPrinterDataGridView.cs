/*
 * Shows a list of printers in a grid with a check box per row and returns the addresses of the
 * checked ones. InitColumn builds the five columns (Select, Name, Type, Address, Connect) that
 * SetPrinters, ResetColumnWidth and GetSelectPrinters address by index, so it needs to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace midaTra
{
    public class neoXPrinterDataGridView : DataGridView
    {
        public neoXPrinterDataGridView()
            : base()
        {
            AllowUserToOrderColumns = false;
            AllowUserToAddRows = false;
            RowHeadersVisible = false;
            AllowUserToDeleteRows = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        }

        public void SetPrinters(List<neoXPrinter> printers)
        {
            // Setting RowCount adds or removes rows to match the list before each row is filled by
            // index; every Select box starts unchecked.
            RowCount = printers.Count;
            for (int i = 0; i < RowCount; i++)
            {
                var prnt = printers[i];
                DataGridViewRow row = Rows[i];
                row.Cells[0].Value = false;
                row.Cells[1].Value = prnt.name;
                row.Cells[2].Value = prnt.GetComTypeString();
                row.Cells[3].Value = prnt.address;
                // Connect shows as true only when the printer's flag equals 1.
                row.Cells[4].Value = (prnt.flag == 1);
            }
        }

        public void ResetColumnWidth()
        {
            if (Columns.Count < 4) return;

            Columns[0].Width = 50;
            // For a 500-pixel grid: 500 - 50 - 20 leaves 430, Type takes 100, and the other three
            // columns get 330 / 3 = 110 each.
            int Width = this.Width - Columns[0].Width - 20;
            if (Width > 0)
            {
                Columns[2].Width = 100;
                Width -= Columns[2].Width;
                if (Width < 0)
                {
                    // If the room left after Type is negative, 100 is shared instead, giving the
                    // three columns 33 pixels each.
                    Width = 100;
                }

                Columns[1].Width = Width / 3;
                Columns[3].Width = Width / 3;
                Columns[4].Width = Width / 3;
            }
        }

        public List<string> GetSelectPrinters()
        {
            List<string> printers = new List<string>();
            foreach (DataGridViewRow row in Rows)
            {
                if ((bool)row.Cells[0].Value)
                {
                    // Column 3 holds the address, so the result lists addresses, not names, in row
                    // order.
                    printers.Add(row.Cells[3].Value.ToString());
                }
            }

            return printers;
        }

        public void InitColumn()
        {
            Columns.Clear();
            DataGridViewCheckBoxColumn checkbox = new DataGridViewCheckBoxColumn();
            checkbox.HeaderText = "Select";
            Columns.Add(checkbox);
            DataGridViewTextBoxColumn textbox = new DataGridViewTextBoxColumn();
            textbox.HeaderText = "Name";
            textbox.ReadOnly = true;
            Columns.Add(textbox);
            textbox = new DataGridViewTextBoxColumn();
            textbox.HeaderText = "Type";
            textbox.ReadOnly = true;
            Columns.Add(textbox);
            textbox = new DataGridViewTextBoxColumn();
            textbox.HeaderText = "Address";
            textbox.ReadOnly = true;
            Columns.Add(textbox);
            textbox = new DataGridViewTextBoxColumn();
            textbox.HeaderText = "Connect";
            textbox.ReadOnly = true;
            Columns.Add(textbox);
        }
    }
}
