namespace neoXPartner
{
	/// <summary>
	/// 追加アイテム時の初期状態を表す文字列。
	/// </summary>
	public static class AddItemStatus
	{
		/// <summary>追加なし。</summary>
		public const string AddNone = "";

		/// <summary>テキストピースを追加。</summary>
		public static readonly string AddText = PartnerRes.AddString_text;
		
		/// <summary>数値テキストピースを追加。</summary>
		public static readonly string AddTextNumber = PartnerRes.AddString_number;
		
		/// <summary>ASCIIテキストピースを追加。</summary>
		public static readonly string AddTextAscii = PartnerRes.AddString_ascii;
		
		/// <summary>"番号"＋"項目名"＋"数値"テキストを追加。</summary>
		public static readonly string AddTextNumberRing = PartnerRes.AddString_numberRing;

		/// <summary>バーコードピースを追加。</summary>
		public static readonly string AddBarcode = PartnerRes.AddString_barcode;
		/// <summary>JAN13バーコードを追加。</summary>
		public static readonly string AddBarcodeJan13 = PartnerRes.AddString_jan13;
		/// <summary>JAN8バーコードを追加。</summary>
		public static readonly string AddBarcodeJan8 = PartnerRes.AddString_jan8;
		/// <summary>QRバーコードを追加。</summary>
		public static readonly string AddBarcodeQr = PartnerRes.AddString_qr;
		/// <summary>EAN128バーコードを追加。</summary>
		public static readonly string AddBarcodeEan128 = PartnerRes.AddString_ean128;
		/// <summary>Code39バーコードを追加。</summary>
		public static readonly string AddBarcodeCode39 = PartnerRes.AddString_code39;
		/// <summary>Nw7バーコードを追加。</summary>
		public static readonly string AddBarcodeNw7 = PartnerRes.AddString_nw7;
		/// <summary>Code128バーコードを追加。</summary>
		public static readonly string AddBarcodeCode128 = PartnerRes.AddString_code128;
		/// <summary>Itfバーコードを追加。</summary>
		public static readonly string AddBarcodeItf = PartnerRes.AddString_itf;



		/// <summary>線分ピースを追加。</summary>
		public static readonly string AddLine = PartnerRes.AddString_line;

		/// <summary>線分ピースを追加。</summary>
		public static readonly string AddLine1 = PartnerRes.AddString_line;
		
		/// <summary>傾いた線分ピースを追加。</summary>
		public static readonly string AddLine2 = PartnerRes.AddString_obliLine;

		/// <summary>矩形ピースを追加。</summary>
		public static readonly string AddRec = PartnerRes.AddString_rectangle;
		
		/// <summary>画像ピースを追加。</summary>
		public static readonly string AddImage = PartnerRes.AddString_image;
		
		/// <summary>角丸形画像ピースを追加。</summary>
		public static readonly string AddImageMark = PartnerRes.AddString_mark;
		
		/// <summary>申請印影込みの画像ピースを追加。</summary>
		public static readonly string AddImageDalvenexImage = PartnerRes.AddString_dalvenexImage;

		/// <summary>金額ピースを追加。</summary>
		public static readonly string AddPrice = PartnerRes.AddString_price;
		
		/// <summary>"小計"＋"消費税"＋"合計金額"テキストを追加。</summary>
		public static readonly string AddPriceTax = PartnerRes.AddString_priceTax;
		
		/// <summary>初期表示項目 "値引き"＋"小計"＋"消費税"＋"合計金額"テキストを追加。</summary>
		public static readonly string AddPriceTax1 = PartnerRes.AddString_priceTax1;
		
		/// <summary>日付時刻ピースを追加。</summary>
		public static readonly string AddDateTime = PartnerRes.AddString_dateTime;
		
		/// <summary>日付ピースを追加。</summary>
		public static readonly string AddDate = PartnerRes.AddString_date;
		
		/// <summary>時刻ピースを追加。</summary>
		public static readonly string AddTime = PartnerRes.AddString_time;

		/// <summary>プリセット番号ピースを追加。</summary>
		public static readonly string AddPresetNo = PartnerRes.AddString_presetNo;
		
		/// <summary>印字ページピースを追加。</summary>
		public static readonly string AddCounter = PartnerRes.AddString_page;
		/// <summary>単価ピースを追加。</summary>
		public static readonly string AddSpecialItem = PartnerRes.AddString_special;
		/// <summary>"小計"＋"消費税"ピースを追加。</summary>
		public static readonly string AddTax = PartnerRes.AddString_special_tax;
		/// <summary>印字回数ピースを追加。</summary>
		public static readonly string AddPrintCopy = PartnerRes.AddString_printCopy;

		/// <summary>値引き項目ピースを追加</summary>
		public static readonly string AddDiscItem = PartnerRes.DiscountItem;

		/// <summary>値引き新額ピースを追加</summary>
		public static readonly string AddNewPriceItem = PartnerRes.DiscNewPrice;

		/// <summary>値引き旧額ピースを追加</summary>
		public static readonly string AddOldPriceItem = PartnerRes.DiscOldPrice;

		/// <summary>値引き割合ピースを追加</summary>
		public static readonly string AddPercentDiscItem = 
			PartnerRes.DiscPercentPer + PartnerRes.DiscPercentMark;
		/// <summary>値引き額ピースを追加</summary>
		public static readonly string AddPriceDiscItem = 
			PartnerRes.DiscPercentPri + PartnerRes.DiscPercentMark;
	}
}
