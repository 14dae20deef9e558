/*
 * Plain data holder pairing a caption string with an integer length; both setters accept any value
 * unchecked.
 */
namespace neoXPartner
{
	public class NonpluChildItem
	{
		private string caption;
		private int length;

		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public int Length
		{
			get { return length; }
			set { length = value; }
		}
	}
}
