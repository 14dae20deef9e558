/*
 * Holds the discount-label print settings: a maximum rate and rate step, UPC-E printing flags, the
 * rounding rule for percent-off prices, JAN2 flags, and three six-entry tables of discount
 * percents, discount amounts and new prices. ReadFromLayout fills these from a Layout's discount
 * block, and WriteToLayout writes them back under the same field mapping, so an instance can be
 * edited on its own and then committed to the layout. Copy gives a snapshot with its own arrays.
 * Equals compares two instances field by field, including the first six entries of each table.
 */
namespace neoXPartner
{
	/// <summary>
	/// 印刷物の設定を表すクラス
	/// </summary>
	public class DLayoutOption
	{
		/// <summary>最大割引率</summary>
		public byte MaxDiscountRate {
			get { return maxDiscountRate; }
			set { maxDiscountRate = value; }
		}
		/// <summary>
		/// Defaults to 50 and is carried by Equals, Copy and both layout transfers.
		/// </summary>
		private byte maxDiscountRate = 50;

		/// <summary>割引率の間隔</summary>
		public byte DiscountRateStep {
			get { return discountRateStep; }
			set { discountRateStep = value; }
		}
		/// <summary>
		/// Starts at 0; like the other settings it is overwritten whenever ReadFromLayout runs.
		/// </summary>
		private byte discountRateStep = 0;

		/// <summary>
		/// ノンプラスキャナかどうか
		/// </summary>
		public bool NonpluScanner {
			get { return nonpluScanner; }
			set { nonpluScanner = value; }
		}
        private bool nonpluScanner = false;
		public bool IsSelectRateStep {
			get => isSelectRateStep;
			set => isSelectRateStep = value;
		}
        private bool isSelectRateStep = false;

        /// <summary>
        /// UPC-Eを出力可能なプリンタにて出力する時に、UPC-Eを UPC-Aとして印字する。(UPC-Eの拡張コードは ２００２０６仕様)
        /// </summary>
        public bool IsExpandUPCEToUPCA {
			get { return isExpandUPCEToUPCA; }
			set { isExpandUPCEToUPCA = value; }
		}
		private bool isExpandUPCEToUPCA = false;
		
        /// <summary>
        /// ●印刷時に、UPC-EのCDキャラクタをバーの下部に印刷する 　したい：１　したくない：０（デフォルトはしたくない）
        /// </summary>
        public bool IsReserveCDOfUPCEWhenZeroAlign {
			get { return isReserveCDOfUPCEWhenZeroAlign; }
			set { isReserveCDOfUPCEWhenZeroAlign = value; }
		}
        private bool isReserveCDOfUPCEWhenZeroAlign = false;

        /// <summary>
        /// 割引額決定方法　（ｘｘ％ＯＦＦになる場合端数の処理）
        /// 切り捨て、切り上げ、四捨五入
        /// </summary>
        public DecimalTreament DigitProcessWhenPercentOff {
			get { return digitProcessWhenPercentOff; }
			set { digitProcessWhenPercentOff = value; }
		}
		private DecimalTreament digitProcessWhenPercentOff = DecimalTreament.Strip;

		/// <summary>
		/// 割引価格末尾桁数
		/// </summary>
		public byte DiscountDigitBit {
			get { return discountDigitBit; }
			set { discountDigitBit = value; }
		}
		private byte discountDigitBit = 0;

		/// <summary>
		/// 「○○円ＯＦＦ」をオフの時は割引価格の末尾桁にＯＦＦの表示する
		/// </summary>
		public bool IsDigitPriceOff {
			get { return isDigitPriceOff; }
			set { isDigitPriceOff = value; }
		}
		private bool isDigitPriceOff = false;

        /// <summary>
        /// JAN2割引き出力で使用する
        /// JAN１の半額時に出力される
        /// </summary>
        public ushort Jan1 {
			get { return jan1; }
			set { jan1 = value; }
		}
		private ushort jan1 = 0;

        /// <summary>
        /// JAN2割引き出力で使用する
        /// JAN2の半額時に出力される
        /// </summary>
        public ushort Jan2 {
			get { return jan2; }
			set { jan2 = value; }
		}
		private ushort jan2 = 0;

        /// <summary>
        /// JAN2割引き出力で使用する
        /// 「印字する」を指定した場合true
        /// </summary>
        public bool IsJan2 {
			get { return isJan2; }
			set { isJan2 = value; }
		}
        private bool isJan2 = false;

		#region Fields
		/// <summary>
		/// The three tables are parallel arrays indexed 0 to 5. Equals, Copy and both layout
		/// transfers walk exactly six entries, so assigning an array shorter than six through a
		/// setter makes them throw IndexOutOfRangeException, and entries past index 5 are ignored.
		/// </summary>
		private byte[] discPercent = new byte[6];
		private uint[] discPrice = new uint[6];
		private uint[] newPrice = new uint[6];
		#endregion Fields

		/// <summary>
		/// 割引率の配列
		/// </summary>
		public byte[] DiscPercent { 
			get{return discPercent;}
			set{discPercent = value;}
		}

		/// <summary>
		/// 割引価格の配列
		/// </summary>
		public uint[] DiscPrice {
			get { return discPrice; }
			set { discPrice = value;}
		}

		/// <summary>
		/// 新価格の配列
		/// </summary>
		public uint[]  NewPrice{
			get{return newPrice;}
			set{newPrice = value;}
		}

		/// <summary>
		/// 新価格の桁数
		/// </summary>
		public int PriceLength { 
			get{return priceLength;}
			set{priceLength = value;}
		}
		private int priceLength;

		/// <summary>
		/// 初期化
		/// </summary>
		public DLayoutOption() {
			// Default tables are percents 5 to 50 and both amount tables 10 to 500, so a new
			// instance already has six choices before ReadFromLayout replaces them.
			discPercent[0] = 5;
			discPercent[1] = 10;
			discPercent[2] = 20;
			discPercent[3] = 30;
			discPercent[4] = 40;
			discPercent[5] = 50;

			discPrice[0] = 10;
			discPrice[1] = 50;
			discPrice[2] = 100;
			discPrice[3] = 200;
			discPrice[4] = 300;
			discPrice[5] = 500;

			newPrice[0] = 10;
			newPrice[1] = 50;
			newPrice[2] = 100;
			newPrice[3] = 200;
			newPrice[4] = 300;
			newPrice[5] = 500;

		}
		#region OverridedMethod

		/// <summary>
		/// The as cast makes null or any other type return false. The method stops at the first
		/// differing field and compares the tables entry by entry rather than by reference, so two
		/// instances holding separate but equal arrays are equal.
		/// </summary>
		public override bool Equals(object obj) {
			DLayoutOption opt = obj as DLayoutOption;
			if (opt == null) return false;
			if (opt.maxDiscountRate != maxDiscountRate) return false;
			if (opt.isReserveCDOfUPCEWhenZeroAlign != isReserveCDOfUPCEWhenZeroAlign) return false;
			if (opt.isExpandUPCEToUPCA != isExpandUPCEToUPCA) return false;
			if (opt.discountRateStep != discountRateStep) return false;
			if (opt.isSelectRateStep != isSelectRateStep) return false;
			if (opt.digitProcessWhenPercentOff != digitProcessWhenPercentOff) return false;
			if (opt.DiscountDigitBit != DiscountDigitBit) return false;
			if (opt.IsDigitPriceOff != IsDigitPriceOff) return false;
			if (opt.jan1 != jan1) return false;
			if (opt.jan2 != jan2) return false;
			if (opt.IsJan2 != IsJan2) return false;
			for (int i = 0; i < 6; i++) {
				if (opt.discPercent[i] != discPercent[i]) return false;
				if (opt.discPrice[i] != discPrice[i]) return false;
				if (opt.newPrice[i] != newPrice[i]) return false;
			}
			if (opt.nonpluScanner != nonpluScanner) return false;
			return true;
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// ディープコピー
		/// </summary>
		/// <returns></returns>
		public DLayoutOption Copy() {
			// Starts from a fresh instance so the copy owns its three arrays. The loop below
			// copies values into them instead of sharing the source arrays, so later edits to
			// either instance's tables do not reach the other.
			DLayoutOption copy = new DLayoutOption();
			copy.discountRateStep = discountRateStep;
			copy.isSelectRateStep = isSelectRateStep;
			copy.isExpandUPCEToUPCA = isExpandUPCEToUPCA;
			copy.isReserveCDOfUPCEWhenZeroAlign = isReserveCDOfUPCEWhenZeroAlign;
			copy.maxDiscountRate = maxDiscountRate;
			copy.digitProcessWhenPercentOff = digitProcessWhenPercentOff;
			copy.isDigitPriceOff = isDigitPriceOff;
			copy.DiscountDigitBit = DiscountDigitBit;
			copy.jan1 = jan1;
			copy.jan2 = jan2;
			copy.IsJan2 = IsJan2;
			for (int i=0; i < 6; i++) {
				copy.newPrice[i] = newPrice[i];
				copy.discPrice[i] = discPrice[i];
				copy.discPercent[i] = discPercent[i];
			}
			copy.priceLength = priceLength;
			copy.nonpluScanner = nonpluScanner;
			return copy;
		}
		#endregion OverridedMethod

		/// <summary>
		/// Layoutクラスのインスタンスを元に、各プロパティを初期化する
		/// </summary>
		/// <param name="lyt"></param>
		public void ReadFromLayout(Layout lyt) {
			// A null lyt throws NullReferenceException. The names differ between the two sides:
			// jan2FirstFlag and jan2SecondFlag land in jan1 and jan2, and discountPriceLen lands
			// in priceLength.
			digitProcessWhenPercentOff = lyt.discount.digitProcessWhenPercentOff;
			discountRateStep = lyt.discount.discountRateStep;
			isSelectRateStep = lyt.discount.isSelectRateStep;
			isExpandUPCEToUPCA = lyt.discount.isExpandUPCEToUPCA;
			isReserveCDOfUPCEWhenZeroAlign = lyt.discount.isReserveCDOfUPCEWhenZeroAlign;
			maxDiscountRate = lyt.discount.maxDiscountRate;
			DiscountDigitBit = lyt.discount.discountDigitBit;
			isDigitPriceOff = lyt.discount.isDigitPriceOff;
			jan1 = lyt.discount.jan2FirstFlag;
			jan2 = lyt.discount.jan2SecondFlag;
			IsJan2 = lyt.discount.isJan2;
			for (int i = 0; i < 6; i++) {
				newPrice[i] = (uint)lyt.discount.newPrice[i];
				discPrice[i] = (uint)lyt.discount.discPrice[i];
				discPercent[i] = lyt.discount.discPercent[i];
			}
			priceLength = lyt.discount.discountPriceLen;
			nonpluScanner = lyt.discount.isNonpluScanner;
		}

		/// <summary>
		/// プロパティの内容をLayoutクラスに反映する
		/// </summary>
		/// <param name="lyt"></param>
		public void WriteToLayout(Layout lyt) {
			lyt.discount.digitProcessWhenPercentOff = digitProcessWhenPercentOff;
			lyt.discount.discountRateStep = discountRateStep;
			lyt.discount.isSelectRateStep = isSelectRateStep;
			lyt.discount.isExpandUPCEToUPCA = isExpandUPCEToUPCA;
			lyt.discount.isReserveCDOfUPCEWhenZeroAlign = isReserveCDOfUPCEWhenZeroAlign;
			lyt.discount.maxDiscountRate = maxDiscountRate;
			lyt.discount.isDigitPriceOff = isDigitPriceOff;
			lyt.discount.discountDigitBit = DiscountDigitBit;
			lyt.discount.jan2FirstFlag = jan1;
			lyt.discount.jan2SecondFlag = jan2;
			lyt.discount.isJan2 = IsJan2;
			// This block runs after the flags are stored in lyt.discount because it reads them
			// back from there. In every child layout, each fixed-source text item whose caption
			// matches one of the two marker strings has its fixed-data slot, chosen by fixDataNo,
			// replaced by the matching flag with at least two digits, e.g. 5 becomes "05" and 123
			// stays "123". When IsJan2 is false those slots keep their previous text.
			if (IsJan2) {
				foreach (ChildLayout child in lyt.childLayouts) {
					LayoutItemBaseCollection rows = child.items;
					foreach (LayoutItemBase item in rows) {
						if (item is TextItem && item.IsDataSource(DataSource.Fix) && item.itemBase.caption == "~~Jan2Flag1") {
							child.fixDatas[item.itemBase.fixDataNo] = lyt.discount.jan2FirstFlag.ToString("00");
						}
						if (item is TextItem && item.IsDataSource(DataSource.Fix) && item.itemBase.caption == "~~Jan2Flag2") {
							child.fixDatas[item.itemBase.fixDataNo] = lyt.discount.jan2SecondFlag.ToString("00");
						}
					}
				}
			}
			for (int i = 0; i < 6; i++) {
				lyt.discount.newPrice[i] = (int)newPrice[i];
				lyt.discount.discPrice[i] = (int)discPrice[i];
				lyt.discount.discPercent[i] = discPercent[i];
			}
			// In the default unchecked context the byte cast keeps only the low 8 bits, e.g. a
			// priceLength of 300 is stored as 44.
			lyt.discount.discountPriceLen = (byte)priceLength;
			lyt.discount.isNonpluScanner = nonpluScanner;
		}
	}
}
