namespace neoXPartner {
    /// <summary>
    ///   一個強型別的資源類別，可用來尋找當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動利用 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具自動產生。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (利用 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class UIImageRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal UIImageRes() {
        }
        
        /// <summary>
        ///   傳回這個類別使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("neoXPartner.UIImageRes", typeof(UIImageRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對
        ///   所有資源查閱執行緒皆可使用這項強型別資源類別。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_down_16px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_down_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_down_32px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_down_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_down_red {
            get {
                object obj = ResourceManager.GetObject("action_arrow_down_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_left_16px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_left_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_left_32px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_left_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_right_16px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_right_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_right_32px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_right_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_up_16px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_up_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_up_32px {
            get {
                object obj = ResourceManager.GetObject("action_arrow_up_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap action_arrow_up_red {
            get {
                object obj = ResourceManager.GetObject("action_arrow_up_red", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_down {
            get {
                object obj = ResourceManager.GetObject("button_angle_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_down_dis {
            get {
                object obj = ResourceManager.GetObject("button_angle_down_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_left {
            get {
                object obj = ResourceManager.GetObject("button_angle_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_left_dis {
            get {
                object obj = ResourceManager.GetObject("button_angle_left_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_right {
            get {
                object obj = ResourceManager.GetObject("button_angle_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_right_dis {
            get {
                object obj = ResourceManager.GetObject("button_angle_right_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_up {
            get {
                object obj = ResourceManager.GetObject("button_angle_up", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_angle_up_dis {
            get {
                object obj = ResourceManager.GetObject("button_angle_up_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_arrow_left {
            get {
                object obj = ResourceManager.GetObject("button_arrow_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap button_arrow_left_dis {
            get {
                object obj = ResourceManager.GetObject("button_arrow_left_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LP {
            get {
                object obj = ResourceManager.GetObject("LP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LP_file {
            get {
                object obj = ResourceManager.GetObject("LP_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap LPV {
            get {
                object obj = ResourceManager.GetObject("LPV", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap neo7_File {
            get {
                object obj = ResourceManager.GetObject("neo7_File", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap nLP {
            get {
                object obj = ResourceManager.GetObject("nLP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap nLP_Ex {
            get {
                object obj = ResourceManager.GetObject("nLP_Ex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_angle_down {
            get {
                object obj = ResourceManager.GetObject("symbol_angle_down", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_angle_down_16 {
            get {
                object obj = ResourceManager.GetObject("symbol_angle_down_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_angle_left_16 {
            get {
                object obj = ResourceManager.GetObject("symbol_angle_left_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_angle_right {
            get {
                object obj = ResourceManager.GetObject("symbol_angle_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_angle_right_16 {
            get {
                object obj = ResourceManager.GetObject("symbol_angle_right_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_angle_up_16 {
            get {
                object obj = ResourceManager.GetObject("symbol_angle_up_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_down_16px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_down_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_down_32px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_down_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_left_16px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_left_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_left_32px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_left_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_right_16px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_right_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_right_32px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_right_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_up_16px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_up_16px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap symbol_arrow_up_32px {
            get {
                object obj = ResourceManager.GetObject("symbol_arrow_up_32px", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add {
            get {
                object obj = ResourceManager.GetObject("ui_add", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_2price {
            get {
                object obj = ResourceManager.GetObject("ui_add_2price", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_2price_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_2price_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_3price {
            get {
                object obj = ResourceManager.GetObject("ui_add_3price", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_3price_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_3price_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_ascii {
            get {
                object obj = ResourceManager.GetObject("ui_add_ascii", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_ascii_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_ascii_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_barcode {
            get {
                object obj = ResourceManager.GetObject("ui_add_barcode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_barcode_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_barcode_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_code128 {
            get {
                object obj = ResourceManager.GetObject("ui_add_code128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_code128_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_code128_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_code39 {
            get {
                object obj = ResourceManager.GetObject("ui_add_code39", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_code39_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_code39_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_counter {
            get {
                object obj = ResourceManager.GetObject("ui_add_counter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_counter_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_counter_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_date {
            get {
                object obj = ResourceManager.GetObject("ui_add_date", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_date_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_date_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_dateAndTime {
            get {
                object obj = ResourceManager.GetObject("ui_add_dateAndTime", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_dateAndTime_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_dateAndTime_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_disc {
            get {
                object obj = ResourceManager.GetObject("ui_add_disc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_disc_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_disc_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_ean128 {
            get {
                object obj = ResourceManager.GetObject("ui_add_ean128", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_ean128_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_ean128_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_folder {
            get {
                object obj = ResourceManager.GetObject("ui_add_folder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_folder_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_folder_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_image {
            get {
                object obj = ResourceManager.GetObject("ui_add_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_image_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_image_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_ITF {
            get {
                object obj = ResourceManager.GetObject("ui_add_ITF", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_ITF_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_ITF_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_jan13 {
            get {
                object obj = ResourceManager.GetObject("ui_add_jan13", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_jan13_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_jan13_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_jan8 {
            get {
                object obj = ResourceManager.GetObject("ui_add_jan8", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_jan8_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_jan8_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_kanji {
            get {
                object obj = ResourceManager.GetObject("ui_add_kanji", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_kanji_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_kanji_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_line {
            get {
                object obj = ResourceManager.GetObject("ui_add_line", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_line_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_line_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_mark {
            get {
                object obj = ResourceManager.GetObject("ui_add_mark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_mark2 {
            get {
                object obj = ResourceManager.GetObject("ui_add_mark2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_mark4 {
            get {
                object obj = ResourceManager.GetObject("ui_add_mark4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_mark4_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_mark4_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_newPrice {
            get {
                object obj = ResourceManager.GetObject("ui_add_newPrice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_newPrice_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_newPrice_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_number {
            get {
                object obj = ResourceManager.GetObject("ui_add_number", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_number_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_number_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_nw7 {
            get {
                object obj = ResourceManager.GetObject("ui_add_nw7", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_nw7_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_nw7_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_obliLine {
            get {
                object obj = ResourceManager.GetObject("ui_add_obliLine", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_obliLine_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_obliLine_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_oldPrice {
            get {
                object obj = ResourceManager.GetObject("ui_add_oldPrice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_oldPrice_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_oldPrice_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_orgPrice {
            get {
                object obj = ResourceManager.GetObject("ui_add_orgPrice", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_orgPrice_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_orgPrice_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_percent {
            get {
                object obj = ResourceManager.GetObject("ui_add_percent", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_percent_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_percent_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_presetNo {
            get {
                object obj = ResourceManager.GetObject("ui_add_presetNo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_presetNo_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_presetNo_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_price {
            get {
                object obj = ResourceManager.GetObject("ui_add_price", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_price_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_price_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_qr {
            get {
                object obj = ResourceManager.GetObject("ui_add_qr", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_qr_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_qr_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_rec {
            get {
                object obj = ResourceManager.GetObject("ui_add_rec", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_rec_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_rec_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_special {
            get {
                object obj = ResourceManager.GetObject("ui_add_special", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_special_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_special_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_tax {
            get {
                object obj = ResourceManager.GetObject("ui_add_tax", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_tax_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_tax_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_text {
            get {
                object obj = ResourceManager.GetObject("ui_add_text", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_text_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_text_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_time {
            get {
                object obj = ResourceManager.GetObject("ui_add_time", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_add_time_dis {
            get {
                object obj = ResourceManager.GetObject("ui_add_time_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_addRowCur {
            get {
                object obj = ResourceManager.GetObject("ui_addRowCur", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_addRowCur_dis {
            get {
                object obj = ResourceManager.GetObject("ui_addRowCur_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_addRowHead {
            get {
                object obj = ResourceManager.GetObject("ui_addRowHead", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_addRowHead_dis {
            get {
                object obj = ResourceManager.GetObject("ui_addRowHead_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_addRowTail {
            get {
                object obj = ResourceManager.GetObject("ui_addRowTail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_addRowTail_dis {
            get {
                object obj = ResourceManager.GetObject("ui_addRowTail_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_align_x {
            get {
                object obj = ResourceManager.GetObject("ui_align_x", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_align_x_dis {
            get {
                object obj = ResourceManager.GetObject("ui_align_x_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_align_y {
            get {
                object obj = ResourceManager.GetObject("ui_align_y", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_align_y_dis {
            get {
                object obj = ResourceManager.GetObject("ui_align_y_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignBottom {
            get {
                object obj = ResourceManager.GetObject("ui_alignBottom", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignBottom_dis {
            get {
                object obj = ResourceManager.GetObject("ui_alignBottom_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignCenter {
            get {
                object obj = ResourceManager.GetObject("ui_alignCenter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignCenter_dis {
            get {
                object obj = ResourceManager.GetObject("ui_alignCenter_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignLeft {
            get {
                object obj = ResourceManager.GetObject("ui_alignLeft", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignLeft_dis {
            get {
                object obj = ResourceManager.GetObject("ui_alignLeft_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignMiddle {
            get {
                object obj = ResourceManager.GetObject("ui_alignMiddle", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignMiddle_dis {
            get {
                object obj = ResourceManager.GetObject("ui_alignMiddle_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignRight {
            get {
                object obj = ResourceManager.GetObject("ui_alignRight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignRight_dis {
            get {
                object obj = ResourceManager.GetObject("ui_alignRight_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignTop {
            get {
                object obj = ResourceManager.GetObject("ui_alignTop", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_alignTop_dis {
            get {
                object obj = ResourceManager.GetObject("ui_alignTop_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_app_log {
            get {
                object obj = ResourceManager.GetObject("ui_app_log", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_app_log_dis {
            get {
                object obj = ResourceManager.GetObject("ui_app_log_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_arraw_menu {
            get {
                object obj = ResourceManager.GetObject("ui_arraw_menu", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_arraw_menu_dis {
            get {
                object obj = ResourceManager.GetObject("ui_arraw_menu_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_asc {
            get {
                object obj = ResourceManager.GetObject("ui_asc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_asc_dis {
            get {
                object obj = ResourceManager.GetObject("ui_asc_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_autoFont {
            get {
                object obj = ResourceManager.GetObject("ui_autoFont", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_autoFont_dis {
            get {
                object obj = ResourceManager.GetObject("ui_autoFont_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_barcodeCD {
            get {
                object obj = ResourceManager.GetObject("ui_barcodeCD", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_barcodeCD_dis {
            get {
                object obj = ResourceManager.GetObject("ui_barcodeCD_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_barcodeCD2 {
            get {
                object obj = ResourceManager.GetObject("ui_barcodeCD2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_barcodeCD2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_barcodeCD2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_black_piex {
            get {
                object obj = ResourceManager.GetObject("ui_black_piex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_black_piex_dis {
            get {
                object obj = ResourceManager.GetObject("ui_black_piex_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_black_piex2 {
            get {
                object obj = ResourceManager.GetObject("ui_black_piex2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_black_piex2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_black_piex2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_bringForward {
            get {
                object obj = ResourceManager.GetObject("ui_bringForward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_bringForward_dis {
            get {
                object obj = ResourceManager.GetObject("ui_bringForward_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_bringFront {
            get {
                object obj = ResourceManager.GetObject("ui_bringFront", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_bringFront_dis {
            get {
                object obj = ResourceManager.GetObject("ui_bringFront_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone {
            get {
                object obj = ResourceManager.GetObject("ui_clone", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_16 {
            get {
                object obj = ResourceManager.GetObject("ui_clone_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_dis {
            get {
                object obj = ResourceManager.GetObject("ui_clone_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_item_preset {
            get {
                object obj = ResourceManager.GetObject("ui_clone_item_preset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_item_preset_16 {
            get {
                object obj = ResourceManager.GetObject("ui_clone_item_preset_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_item_preset_dis {
            get {
                object obj = ResourceManager.GetObject("ui_clone_item_preset_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_item_preset2 {
            get {
                object obj = ResourceManager.GetObject("ui_clone_item_preset2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone_item_preset2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_clone_item_preset2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone2 {
            get {
                object obj = ResourceManager.GetObject("ui_clone2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_clone2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_clone2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_close_ex {
            get {
                object obj = ResourceManager.GetObject("ui_close_ex", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_close_white {
            get {
                object obj = ResourceManager.GetObject("ui_close_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_cloud {
            get {
                object obj = ResourceManager.GetObject("ui_cloud", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_cloud_dis {
            get {
                object obj = ResourceManager.GetObject("ui_cloud_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_color {
            get {
                object obj = ResourceManager.GetObject("ui_color", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_color_dis {
            get {
                object obj = ResourceManager.GetObject("ui_color_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_copy {
            get {
                object obj = ResourceManager.GetObject("ui_copy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_copy_dis {
            get {
                object obj = ResourceManager.GetObject("ui_copy_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_customFont {
            get {
                object obj = ResourceManager.GetObject("ui_customFont", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_customFont_dis {
            get {
                object obj = ResourceManager.GetObject("ui_customFont_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_cut {
            get {
                object obj = ResourceManager.GetObject("ui_cut", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_cut_dis {
            get {
                object obj = ResourceManager.GetObject("ui_cut_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_datasystem {
            get {
                object obj = ResourceManager.GetObject("ui_datasystem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_datasystem_dis {
            get {
                object obj = ResourceManager.GetObject("ui_datasystem_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_debug_setting {
            get {
                object obj = ResourceManager.GetObject("ui_debug_setting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_debug_setting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_debug_setting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_debugPort {
            get {
                object obj = ResourceManager.GetObject("ui_debugPort", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_debugPort_dis {
            get {
                object obj = ResourceManager.GetObject("ui_debugPort_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_del {
            get {
                object obj = ResourceManager.GetObject("ui_del", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_del_dis {
            get {
                object obj = ResourceManager.GetObject("ui_del_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_deleteAll {
            get {
                object obj = ResourceManager.GetObject("ui_deleteAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_deleteAll_dis {
            get {
                object obj = ResourceManager.GetObject("ui_deleteAll_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_deleteRow {
            get {
                object obj = ResourceManager.GetObject("ui_deleteRow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_deleteRow_dis {
            get {
                object obj = ResourceManager.GetObject("ui_deleteRow_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_deleteTable {
            get {
                object obj = ResourceManager.GetObject("ui_deleteTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_deleteTable_dis {
            get {
                object obj = ResourceManager.GetObject("ui_deleteTable_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_department {
            get {
                object obj = ResourceManager.GetObject("ui_department", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_department_dis {
            get {
                object obj = ResourceManager.GetObject("ui_department_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_dsc {
            get {
                object obj = ResourceManager.GetObject("ui_dsc", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_dsc_dis {
            get {
                object obj = ResourceManager.GetObject("ui_dsc_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_editTable {
            get {
                object obj = ResourceManager.GetObject("ui_editTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_editTable_dis {
            get {
                object obj = ResourceManager.GetObject("ui_editTable_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_equalWidth1 {
            get {
                object obj = ResourceManager.GetObject("ui_equalWidth1", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_equalWidth1_dis {
            get {
                object obj = ResourceManager.GetObject("ui_equalWidth1_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_equalWidth2 {
            get {
                object obj = ResourceManager.GetObject("ui_equalWidth2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_equalWidth2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_equalWidth2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_exe {
            get {
                object obj = ResourceManager.GetObject("ui_exe", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_exe3 {
            get {
                object obj = ResourceManager.GetObject("ui_exe3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_exe4 {
            get {
                object obj = ResourceManager.GetObject("ui_exe4", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_eye {
            get {
                object obj = ResourceManager.GetObject("ui_eye", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_eye_no {
            get {
                object obj = ResourceManager.GetObject("ui_eye_no", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_eye_no_dis {
            get {
                object obj = ResourceManager.GetObject("ui_eye_no_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_coin {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_coin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_coin_dis {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_coin_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_data {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_data", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_data_dis {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_data_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_font {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_font", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_font_dis {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_font_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_image {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_image_dis {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_image_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_log {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_log", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_log_dis {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_log_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_setting {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_setting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_fa4_setting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_fa4_setting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_findPreset {
            get {
                object obj = ResourceManager.GetObject("ui_findPreset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_findPreset_dis {
            get {
                object obj = ResourceManager.GetObject("ui_findPreset_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_ftpSetting {
            get {
                object obj = ResourceManager.GetObject("ui_ftpSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_ftpSetting_2 {
            get {
                object obj = ResourceManager.GetObject("ui_ftpSetting_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_ftpSetting_2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_ftpSetting_2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_ftpSetting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_ftpSetting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getData {
            get {
                object obj = ResourceManager.GetObject("ui_getData", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getData_dis {
            get {
                object obj = ResourceManager.GetObject("ui_getData_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getMaintLog_2 {
            get {
                object obj = ResourceManager.GetObject("ui_getMaintLog_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getMaintLog_2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_getMaintLog_2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getMaintLog_21 {
            get {
                object obj = ResourceManager.GetObject("ui_getMaintLog_21", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getMaintLogs {
            get {
                object obj = ResourceManager.GetObject("ui_getMaintLogs", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_getMaintLogs_dis {
            get {
                object obj = ResourceManager.GetObject("ui_getMaintLogs_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_group {
            get {
                object obj = ResourceManager.GetObject("ui_group", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_group_dis {
            get {
                object obj = ResourceManager.GetObject("ui_group_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_help {
            get {
                object obj = ResourceManager.GetObject("ui_help", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_help_dis {
            get {
                object obj = ResourceManager.GetObject("ui_help_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_help2 {
            get {
                object obj = ResourceManager.GetObject("ui_help2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_help3 {
            get {
                object obj = ResourceManager.GetObject("ui_help3", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_hignlight {
            get {
                object obj = ResourceManager.GetObject("ui_hignlight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_hignlight_dis {
            get {
                object obj = ResourceManager.GetObject("ui_hignlight_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_home {
            get {
                object obj = ResourceManager.GetObject("ui_home", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_imageManager {
            get {
                object obj = ResourceManager.GetObject("ui_imageManager", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_imageManager_2 {
            get {
                object obj = ResourceManager.GetObject("ui_imageManager_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_imageManager_2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_imageManager_2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_imageManager_dis {
            get {
                object obj = ResourceManager.GetObject("ui_imageManager_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_imageRealSize {
            get {
                object obj = ResourceManager.GetObject("ui_imageRealSize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_imageRealSize_dis {
            get {
                object obj = ResourceManager.GetObject("ui_imageRealSize_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_inputOrder {
            get {
                object obj = ResourceManager.GetObject("ui_inputOrder", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_inputOrder_dis {
            get {
                object obj = ResourceManager.GetObject("ui_inputOrder_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_installAPP {
            get {
                object obj = ResourceManager.GetObject("ui_installAPP", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_installAPP_dis {
            get {
                object obj = ResourceManager.GetObject("ui_installAPP_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_item_filter {
            get {
                object obj = ResourceManager.GetObject("ui_item_filter", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_item_filter_16 {
            get {
                object obj = ResourceManager.GetObject("ui_item_filter_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_item_filter_all {
            get {
                object obj = ResourceManager.GetObject("ui_item_filter_all", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_item_filter_all_16 {
            get {
                object obj = ResourceManager.GetObject("ui_item_filter_all_16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_item_image {
            get {
                object obj = ResourceManager.GetObject("ui_item_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_item_image_dis {
            get {
                object obj = ResourceManager.GetObject("ui_item_image_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_bold {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_bold", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_bold_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_bold_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_italic {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_italic", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_italic_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_italic_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_underline {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_underline", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_underline_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_underline_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_xDown {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_xDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_xDown_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_xDown_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_xUp {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_xUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_xUp_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_xUp_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_yDown {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_yDown", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_yDown_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_yDown_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_yUp {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_yUp", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_itemFontEx_yUp_dis {
            get {
                object obj = ResourceManager.GetObject("ui_itemFontEx_yUp_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_js {
            get {
                object obj = ResourceManager.GetObject("ui_js", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_js_dis {
            get {
                object obj = ResourceManager.GetObject("ui_js_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_keepInput {
            get {
                object obj = ResourceManager.GetObject("ui_keepInput", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_keepInput_dis {
            get {
                object obj = ResourceManager.GetObject("ui_keepInput_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_key {
            get {
                object obj = ResourceManager.GetObject("ui_key", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_key_dis {
            get {
                object obj = ResourceManager.GetObject("ui_key_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_key_view2 {
            get {
                object obj = ResourceManager.GetObject("ui_key_view2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_key_view2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_key_view2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_label_image {
            get {
                object obj = ResourceManager.GetObject("ui_label_image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_label_image_dis {
            get {
                object obj = ResourceManager.GetObject("ui_label_image_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_labelSetting {
            get {
                object obj = ResourceManager.GetObject("ui_labelSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_labelSetting_2 {
            get {
                object obj = ResourceManager.GetObject("ui_labelSetting_2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_labelSetting_2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_labelSetting_2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_labelSetting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_labelSetting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_layout_grid {
            get {
                object obj = ResourceManager.GetObject("ui_layout_grid", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_layout_grid_config {
            get {
                object obj = ResourceManager.GetObject("ui_layout_grid_config", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_layout_grid_config_dis {
            get {
                object obj = ResourceManager.GetObject("ui_layout_grid_config_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_layout_grid_dis {
            get {
                object obj = ResourceManager.GetObject("ui_layout_grid_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_layout_show {
            get {
                object obj = ResourceManager.GetObject("ui_layout_show", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_layout_show_dis {
            get {
                object obj = ResourceManager.GetObject("ui_layout_show_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_light {
            get {
                object obj = ResourceManager.GetObject("ui_light", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_light2 {
            get {
                object obj = ResourceManager.GetObject("ui_light2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lock {
            get {
                object obj = ResourceManager.GetObject("ui_lock", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lock_dis {
            get {
                object obj = ResourceManager.GetObject("ui_lock_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lock_file {
            get {
                object obj = ResourceManager.GetObject("ui_lock_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lockAll {
            get {
                object obj = ResourceManager.GetObject("ui_lockAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lockAll_dis {
            get {
                object obj = ResourceManager.GetObject("ui_lockAll_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_log {
            get {
                object obj = ResourceManager.GetObject("ui_log", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_log_dis {
            get {
                object obj = ResourceManager.GetObject("ui_log_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lytSetting {
            get {
                object obj = ResourceManager.GetObject("ui_lytSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_lytSetting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_lytSetting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_max_white {
            get {
                object obj = ResourceManager.GetObject("ui_max_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_menu {
            get {
                object obj = ResourceManager.GetObject("ui_menu", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_menu_dis {
            get {
                object obj = ResourceManager.GetObject("ui_menu_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_min_white {
            get {
                object obj = ResourceManager.GetObject("ui_min_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_neoxSetting {
            get {
                object obj = ResourceManager.GetObject("ui_neoxSetting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_neoxSetting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_neoxSetting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_new_white {
            get {
                object obj = ResourceManager.GetObject("ui_new_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_newRow {
            get {
                object obj = ResourceManager.GetObject("ui_newRow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_newRow_dis {
            get {
                object obj = ResourceManager.GetObject("ui_newRow_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_newTable {
            get {
                object obj = ResourceManager.GetObject("ui_newTable", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_newTable_dis {
            get {
                object obj = ResourceManager.GetObject("ui_newTable_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_numberRing {
            get {
                object obj = ResourceManager.GetObject("ui_numberRing", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_numberRing_dis {
            get {
                object obj = ResourceManager.GetObject("ui_numberRing_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_onlinePrint {
            get {
                object obj = ResourceManager.GetObject("ui_onlinePrint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_onlinePrint_dis {
            get {
                object obj = ResourceManager.GetObject("ui_onlinePrint_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_onlinePrintEx {
            get {
                object obj = ResourceManager.GetObject("ui_onlinePrintEx", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_onlinePrintEx_dis {
            get {
                object obj = ResourceManager.GetObject("ui_onlinePrintEx_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_open_file {
            get {
                object obj = ResourceManager.GetObject("ui_open_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_open_file_dis {
            get {
                object obj = ResourceManager.GetObject("ui_open_file_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_open_white {
            get {
                object obj = ResourceManager.GetObject("ui_open_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_option {
            get {
                object obj = ResourceManager.GetObject("ui_option", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_option_dis {
            get {
                object obj = ResourceManager.GetObject("ui_option_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_pack {
            get {
                object obj = ResourceManager.GetObject("ui_pack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_pack_dis {
            get {
                object obj = ResourceManager.GetObject("ui_pack_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_paste {
            get {
                object obj = ResourceManager.GetObject("ui_paste", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_paste_dis {
            get {
                object obj = ResourceManager.GetObject("ui_paste_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_port {
            get {
                object obj = ResourceManager.GetObject("ui_port", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_port_dis {
            get {
                object obj = ResourceManager.GetObject("ui_port_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_powerOnlinePrint {
            get {
                object obj = ResourceManager.GetObject("ui_powerOnlinePrint", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_powerOnlinePrint_dis {
            get {
                object obj = ResourceManager.GetObject("ui_powerOnlinePrint_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_powerOnlinePrintEx {
            get {
                object obj = ResourceManager.GetObject("ui_powerOnlinePrintEx", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_powerOnlinePrintEx_dis {
            get {
                object obj = ResourceManager.GetObject("ui_powerOnlinePrintEx_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_preset_check {
            get {
                object obj = ResourceManager.GetObject("ui_preset_check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_preset_check_dis {
            get {
                object obj = ResourceManager.GetObject("ui_preset_check_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_preset_show {
            get {
                object obj = ResourceManager.GetObject("ui_preset_show", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_preset_show_dis {
            get {
                object obj = ResourceManager.GetObject("ui_preset_show_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_presetError_check {
            get {
                object obj = ResourceManager.GetObject("ui_presetError_check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_presetError_check_dis {
            get {
                object obj = ResourceManager.GetObject("ui_presetError_check_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_presetSameData_check {
            get {
                object obj = ResourceManager.GetObject("ui_presetSameData_check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_presetSameData_check_dis {
            get {
                object obj = ResourceManager.GetObject("ui_presetSameData_check_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printer_setting {
            get {
                object obj = ResourceManager.GetObject("ui_printer_setting", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printer_setting_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printer_setting_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printer_white {
            get {
                object obj = ResourceManager.GetObject("ui_printer_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printerInfo {
            get {
                object obj = ResourceManager.GetObject("ui_printerInfo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printerInfo_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printerInfo_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printers {
            get {
                object obj = ResourceManager.GetObject("ui_printers", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printers_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printers_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printLog {
            get {
                object obj = ResourceManager.GetObject("ui_printLog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printLog_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printLog_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printPreset {
            get {
                object obj = ResourceManager.GetObject("ui_printPreset", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printPreset_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printPreset_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printSize_check {
            get {
                object obj = ResourceManager.GetObject("ui_printSize_check", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printSize_check_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printSize_check_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printSize_check2 {
            get {
                object obj = ResourceManager.GetObject("ui_printSize_check2", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_printSize_check2_dis {
            get {
                object obj = ResourceManager.GetObject("ui_printSize_check2_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_project {
            get {
                object obj = ResourceManager.GetObject("ui_project", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_redo_black {
            get {
                object obj = ResourceManager.GetObject("ui_redo_black", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_redo_dis {
            get {
                object obj = ResourceManager.GetObject("ui_redo_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_redo_white {
            get {
                object obj = ResourceManager.GetObject("ui_redo_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_rotate {
            get {
                object obj = ResourceManager.GetObject("ui_rotate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_rotate_dis {
            get {
                object obj = ResourceManager.GetObject("ui_rotate_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_rotLabel {
            get {
                object obj = ResourceManager.GetObject("ui_rotLabel", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_rotLabel_dis {
            get {
                object obj = ResourceManager.GetObject("ui_rotLabel_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_rotLabelAndItem {
            get {
                object obj = ResourceManager.GetObject("ui_rotLabelAndItem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_rotLabelAndItem_dis {
            get {
                object obj = ResourceManager.GetObject("ui_rotLabelAndItem_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_save {
            get {
                object obj = ResourceManager.GetObject("ui_save", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_save_white {
            get {
                object obj = ResourceManager.GetObject("ui_save_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_screenCap {
            get {
                object obj = ResourceManager.GetObject("ui_screenCap", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_screenCap_dis {
            get {
                object obj = ResourceManager.GetObject("ui_screenCap_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchBarcode {
            get {
                object obj = ResourceManager.GetObject("ui_searchBarcode", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchBarcode_dis {
            get {
                object obj = ResourceManager.GetObject("ui_searchBarcode_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchBarcode_set {
            get {
                object obj = ResourceManager.GetObject("ui_searchBarcode_set", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchBarcode_set_dis {
            get {
                object obj = ResourceManager.GetObject("ui_searchBarcode_set_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchItem {
            get {
                object obj = ResourceManager.GetObject("ui_searchItem", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchItem_dis {
            get {
                object obj = ResourceManager.GetObject("ui_searchItem_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchItem_set {
            get {
                object obj = ResourceManager.GetObject("ui_searchItem_set", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_searchItem_set_dis {
            get {
                object obj = ResourceManager.GetObject("ui_searchItem_set_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_selAll {
            get {
                object obj = ResourceManager.GetObject("ui_selAll", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_selAll_dis {
            get {
                object obj = ResourceManager.GetObject("ui_selAll_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendBack {
            get {
                object obj = ResourceManager.GetObject("ui_sendBack", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendBack_dis {
            get {
                object obj = ResourceManager.GetObject("ui_sendBack_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendData {
            get {
                object obj = ResourceManager.GetObject("ui_sendData", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendData_dis {
            get {
                object obj = ResourceManager.GetObject("ui_sendData_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendData_large {
            get {
                object obj = ResourceManager.GetObject("ui_sendData_large", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendData_large_white {
            get {
                object obj = ResourceManager.GetObject("ui_sendData_large_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendToward {
            get {
                object obj = ResourceManager.GetObject("ui_sendToward", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sendToward_dis {
            get {
                object obj = ResourceManager.GetObject("ui_sendToward_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_set {
            get {
                object obj = ResourceManager.GetObject("ui_set", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_set_dis {
            get {
                object obj = ResourceManager.GetObject("ui_set_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_setMaintLog {
            get {
                object obj = ResourceManager.GetObject("ui_setMaintLog", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_setMaintLog_dis {
            get {
                object obj = ResourceManager.GetObject("ui_setMaintLog_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sort {
            get {
                object obj = ResourceManager.GetObject("ui_sort", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_sort_dis {
            get {
                object obj = ResourceManager.GetObject("ui_sort_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_table {
            get {
                object obj = ResourceManager.GetObject("ui_table", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_table_dis {
            get {
                object obj = ResourceManager.GetObject("ui_table_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_center {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_center", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_center_dis {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_center_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_justified {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_justified", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_justified_dis {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_justified_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_left {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_left", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_left_dis {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_left_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_right {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_right", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_text_align_right_dis {
            get {
                object obj = ResourceManager.GetObject("ui_text_align_right_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_undo_black {
            get {
                object obj = ResourceManager.GetObject("ui_undo_black", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_undo_dis {
            get {
                object obj = ResourceManager.GetObject("ui_undo_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_undo_white {
            get {
                object obj = ResourceManager.GetObject("ui_undo_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_ungroup {
            get {
                object obj = ResourceManager.GetObject("ui_ungroup", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_ungroup_dis {
            get {
                object obj = ResourceManager.GetObject("ui_ungroup_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_unlock_file {
            get {
                object obj = ResourceManager.GetObject("ui_unlock_file", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_view_config {
            get {
                object obj = ResourceManager.GetObject("ui_view_config", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_view_config_dis {
            get {
                object obj = ResourceManager.GetObject("ui_view_config_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_windows_close {
            get {
                object obj = ResourceManager.GetObject("ui_windows_close", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_windows_max {
            get {
                object obj = ResourceManager.GetObject("ui_windows_max", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_windows_min {
            get {
                object obj = ResourceManager.GetObject("ui_windows_min", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_windows_normal {
            get {
                object obj = ResourceManager.GetObject("ui_windows_normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zip_apk {
            get {
                object obj = ResourceManager.GetObject("ui_zip_apk", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zoom_in {
            get {
                object obj = ResourceManager.GetObject("ui_zoom_in", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zoom_in_dis {
            get {
                object obj = ResourceManager.GetObject("ui_zoom_in_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zoom_in_white {
            get {
                object obj = ResourceManager.GetObject("ui_zoom_in_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zoom_out {
            get {
                object obj = ResourceManager.GetObject("ui_zoom_out", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zoom_out_dis {
            get {
                object obj = ResourceManager.GetObject("ui_zoom_out_dis", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 System.Drawing.Bitmap 的 System.Drawing.Bitmap 型別的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap ui_zoom_out_white {
            get {
                object obj = ResourceManager.GetObject("ui_zoom_out_white", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
