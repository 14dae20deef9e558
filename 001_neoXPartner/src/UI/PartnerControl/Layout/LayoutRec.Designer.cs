namespace neoXPartner.UI.PartnerControl.Layout {
    /// <summary>
    ///   語彙集クラスなどを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder というクラスが ResGen または Visual Studio のようなツールを使用して 
    // 自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class LayoutRec {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LayoutRec() {
        }
        
        /// <summary>
        ///   このクラスで使用されるキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("neoXPartner.UI.PartnerControl.Layout.LayoutRec", typeof(LayoutRec).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   型付き Resource.resx リソースに対して、現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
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
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap findImage {
            get {
                object obj = ResourceManager.GetObject("findImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   S に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontSizeText1 {
            get {
                return ResourceManager.GetString("FontSizeText1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   M に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontSizeText2 {
            get {
                return ResourceManager.GetString("FontSizeText2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   L に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontSizeText3 {
            get {
                return ResourceManager.GetString("FontSizeText3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontSizeText4 {
            get {
                return ResourceManager.GetString("FontSizeText4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LLL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontSizeText5 {
            get {
                return ResourceManager.GetString("FontSizeText5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   LLLL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontSizeText6 {
            get {
                return ResourceManager.GetString("FontSizeText6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   文字数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        internal static string FontUnit {
            get {
                return ResourceManager.GetString("FontUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap itemAllImage {
            get {
                object obj = ResourceManager.GetObject("itemAllImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap lockPropertyImage {
            get {
                object obj = ResourceManager.GetObject("lockPropertyImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap selectLayoutListImage {
            get {
                object obj = ResourceManager.GetObject("selectLayoutListImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap selectLayoutMenuImage {
            get {
                object obj = ResourceManager.GetObject("selectLayoutMenuImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap selectLayoutViewImage {
            get {
                object obj = ResourceManager.GetObject("selectLayoutViewImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap selectLayoutViewSmallImage {
            get {
                object obj = ResourceManager.GetObject("selectLayoutViewSmallImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   System.Drawing.Bitmap 型のローカライズされたリソースを検索します。
        /// </summary>
        internal static System.Drawing.Bitmap unlockPropertyImage {
            get {
                object obj = ResourceManager.GetObject("unlockPropertyImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
