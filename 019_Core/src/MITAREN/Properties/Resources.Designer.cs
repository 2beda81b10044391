namespace MITAREN.Properties {
    using System;
    
    
    /// <summary>
    ///   用於查詢當地語系化字串等的強類型資源類別。
    /// </summary>
    // 這個類別是利用 StronglyTypedResourceBuilder
    // 類別透過一類似 ResGen 或 Visual Studio 的工具自動產生的。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (以 /str 選項)，或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回這個類別所使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.Equals(null, resourceMan)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("MITAREN.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒的 CurrentUICulture 屬性，對
        ///   所有資源查閱執行因以下的動作: 使用這個
        ///   強類型的資源類別。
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
    
        internal static System.Drawing.Bitmap _1pnlTest_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("_1pnlTest_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_1_result {
            get {
                object obj = ResourceManager.GetObject("icon_1_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap icon_2_result {
            get {
                object obj = ResourceManager.GetObject("icon_2_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap labelExit_Image {
            get {
                object obj = ResourceManager.GetObject("labelExit_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap labelExit2_Image {
            get {
                object obj = ResourceManager.GetObject("labelExit2_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap labelLogin_Image {
            get {
                object obj = ResourceManager.GetObject("labelLogin_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap labelLogin2_Image {
            get {
                object obj = ResourceManager.GetObject("labelLogin2_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap labelSetup_Image {
            get {
                object obj = ResourceManager.GetObject("labelSetup_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap labelSetup2_Image {
            get {
                object obj = ResourceManager.GetObject("labelSetup2_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap pnlTest_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("pnlTest_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }

        internal static System.Drawing.Icon PresidentLogo {
            get {
                object obj = ResourceManager.GetObject("PresidentLogo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap PSLogo {
            get {
                object obj = ResourceManager.GetObject("PSLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap words_result {
            get {
                object obj = ResourceManager.GetObject("words_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap 統一期貨登入_2_result {
            get {
                object obj = ResourceManager.GetObject("統一期貨登入_2_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap 統一期貨登入_20210504 {
            get {
                object obj = ResourceManager.GetObject("統一期貨登入_20210504", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap 統一期貨登入_3_result {
            get {
                object obj = ResourceManager.GetObject("統一期貨登入_3_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
