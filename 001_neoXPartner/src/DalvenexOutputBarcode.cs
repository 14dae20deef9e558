/*
 * Pairs a caption with a list of OutputBarcodeChild entries; ToString returns the caption, which
 * is null until Caption is set.
 */
using System.Collections.Generic;

namespace neoXPartner {
	/// <summary>
	/// 申請書の出力（横持ちの列見出し）のデータを保持するクラス。
	/// </summary>
	public class DalvenexOutputBarcode {

        private string caption;

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value;
            }
        }

        /// <summary>
        /// Starts as an empty list, but the setter accepts any list, including null.
        /// </summary>
        private List<OutputBarcodeChild> children = new List<OutputBarcodeChild>();

        public List<OutputBarcodeChild> Children
        {
            get { return children; }
            set { children = value; }
        }


        /// <summary>
		/// 見出しを返す
		/// </summary>
		/// <returns></returns>
		public override string ToString() {
			return caption;
		}
	}
}
