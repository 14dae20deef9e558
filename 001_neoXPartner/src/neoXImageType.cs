/*
 * Holds integer constants for image kinds 0 to 4 and menu 1000, plus the numeric ranges 1001–2000,
 * 2001–3000, 3001–4000 and 10001–20000. The capitalized names are aliases that carry the same
 * values.
 */
namespace neoXPartner
{
    /// <summary>
    /// 이미지 종류 및 번호 범위입니다.
    /// </summary>
    public abstract class neoXImageType
    {
        public const int image = 0;
        public const int mark = 1;
        public const int teltavikImage = 2;
        public const int teltavikMark = 3;
        public const int teltavikPop = 4;
        public const int menu = 1000;
        public const int presetMin = 1001;
        public const int presetMax = 2000;
        public const int presetGroupMin = 2001;
        public const int presetGroupMax = 3000;
        public const int presetSetMin = 3001;
        public const int presetSetMax = 4000;
        public const int tableMin = 10001;
        public const int tableMax = 20000;

        /// <summary>画像の種類（PartnerImage.img.type の値）</summary>
        public const int Normal = image;
        public const int Mark = mark;
        public const int TeltavikImage = teltavikImage;
        public const int TeltavikMark = teltavikMark;
        public const int TeltavikPop = teltavikPop;
        public const int Menu = menu;

        /// <summary>
        /// The class is abstract and its constructor is protected, so it cannot be instantiated
        /// directly and its members are reached as constants through the type.
        /// </summary>
        protected neoXImageType()
        {
        }
    }
}
