/*
 * Holds fourteen string fields, each starting empty, and Copy returns a new instance with every
 * field set to the same value.
 */
using System.ComponentModel.Design;
using System.Runtime.CompilerServices;

namespace neoXPartner
{
	public class LayoutBeefInputData
	{
		/// <summary>
		/// Fields default to empty strings, not null, until a caller assigns them.
		/// </summary>
		public string ai01Text = "";

		public string ai10Text = "";

		public string ai11Text = "";

		public string ai21Text = "";

		public string ai3102Text = "";

		public string ai251Text = "";

		public string ai7002Text = "";

		public string ai240Text = "";

		public string id1Text = "";

		public string id2Text = "";

		public string id3Text = "";

		public string log1Text = "";

		public string log2Text = "";

		public string log3Text = "";

		public LayoutBeefInputData Copy()
		{
			// Since strings are immutable, later changes to either instance leave the other's
			// fields unchanged.
			return new LayoutBeefInputData
			{
				ai01Text = ai01Text,
				ai10Text = ai10Text,
				ai11Text = ai11Text,
				ai21Text = ai21Text,
				ai240Text = ai240Text,
				ai251Text = ai251Text,
				ai3102Text = ai3102Text,
				ai7002Text = ai7002Text,
				id1Text = id1Text,
				id2Text = id2Text,
				id3Text = id3Text,
				log1Text = log1Text,
				log2Text = log2Text,
				log3Text = log3Text
			};
		}
	}
}
