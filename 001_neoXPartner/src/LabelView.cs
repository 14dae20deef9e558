using System.Windows.Forms;

namespace neoXPartner
{
	/// <summary>
	/// LabelView grid.
	/// </summary>
	public class LabelView : DataGridView
	{
		/// <summary>
		/// Overrides the datagrid view default.
		/// </summary>
		/// <param name="rowIndex">Current row.</param>
		/// <param name="e">Event args.</param>
		protected override void OnRowStateChanged(int rowIndex, DataGridViewRowStateChangedEventArgs e)
		{
			// Forwards to the base handler unchanged, so the standard DataGridView row state
			// behaviour and RowStateChanged event still occur.
			base.OnRowStateChanged(rowIndex, e);
		}
	}
}
