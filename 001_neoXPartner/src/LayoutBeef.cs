/*
 * An empty class with no state and only a parameterless constructor.
 */
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace neoXPartner
{
	public class LayoutBeef
	{
		public LayoutBeef()
		{
		}
	}
}
