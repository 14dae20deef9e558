/*
 * Pairs a DiscountItem reference, null until assigned, with a fresh neoXDiscountItem.DiscInput,
 * adding both to what DiscountItemBase provides.
 */
using Microsoft.VisualBasic.CompilerServices;
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace neoXPartner
{
	public class DiscountInput : DiscountItemBase
	{
		public DiscountItem owner = null;

		public neoXDiscountItem.DiscInput input = new neoXDiscountItem.DiscInput();

		public DiscountInput()
		{
		}
	}
}
