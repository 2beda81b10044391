namespace TELDEDEX.Properties {
    /// <summary>
    ///   一個強類型的資源類別，用以尋找當地語系化的字串等等。
    /// </summary>
    // 這個類別是自動產生的，執行 StronglyTypedResourceBuilder
    // 類別透過類似 ResGen 或 Visual Studio 的工具來建立。
    // 若要加入或移除成員，請編輯您的 .ResX 檔，然後重新執行 ResGen
    // (以 /str 選項) 或重建您的 VS 專案。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        /// <summary>
        /// This stays null until ResourceManager is first read; every property below goes through
        /// that getter.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// While this is null, lookups use the current thread's CurrentUICulture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        /// <summary>
        /// The class is only used through its static members, so its constructor is never called.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   傳回此類別使用的快取的 ResourceManager 執行個體。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                // This is not locked, so two threads may each build a manager and the last
                // assignment is kept. Both load the same resources, so either one serves.
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The name must match the manifest name of the embedded .resx; if the
                    // namespace or file is renamed, every lookup fails with
                    // MissingManifestResourceException.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TELDEDEX.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   覆寫目前執行緒之 CurrentUICulture 屬性，對
        ///   所有資源查閱執行所使用之目前執行緒。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                // This field is static, so a culture set here applies to every later lookup on
                // every thread, not only the caller's.
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap _1pnlTest_BackgroundImage {
            get {
                // GetObject returns null for a missing key, and casting null gives null, so
                // callers get null rather than an exception. A resource of another type throws
                // InvalidCastException.
                object obj = ResourceManager.GetObject("_1pnlTest_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap icon_1_result {
            get {
                object obj = ResourceManager.GetObject("icon_1_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap icon_2_result {
            get {
                object obj = ResourceManager.GetObject("icon_2_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢 System.Drawing.Bitmap 類型的當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap labelExit_Image {
            get {
                object obj = ResourceManager.GetObject("labelExit_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 zi_color_tr9_2bande12_2018811123040 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap labelExit2_Image {
            get {
                object obj = ResourceManager.GetObject("labelExit2_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap labelLogin_Image {
            get {
                object obj = ResourceManager.GetObject("labelLogin_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 zi_color_tr2_201936_20190624135622495 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap labelLogin2_Image {
            get {
                object obj = ResourceManager.GetObject("labelLogin2_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap labelSetup_Image {
            get {
                object obj = ResourceManager.GetObject("labelSetup_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 zi_color_tr82_20181011124343 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap labelSetup2_Image {
            get {
                object obj = ResourceManager.GetObject("labelSetup2_Image", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap pnlTest_BackgroundImage {
            get {
                object obj = ResourceManager.GetObject("pnlTest_BackgroundImage", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Icon 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Icon PresidentLogo {
            get {
                // Unlike the others this is an Icon, not a Bitmap. ImplMCTP and VALRIVIAPropertyDlg
                // both pass it to their base constructors.
                object obj = ResourceManager.GetObject("PresidentLogo", resourceCulture);
                return ((System.Drawing.Icon)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Bitmap) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap PSLogo {
            get {
                object obj = ResourceManager.GetObject("PSLogo", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap words_result {
            get {
                object obj = ResourceManager.GetObject("words_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 4 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap 統一期貨登入_2_result {
            get {
                // The key must match the .resx entry name exactly, including the non-ASCII
                // characters; a mismatch returns null with no error.
                object obj = ResourceManager.GetObject("統一期貨登入_2_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 (Icon) 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap 統一期貨登入_20210504 {
            get {
                object obj = ResourceManager.GetObject("統一期貨登入_20210504", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   查詢類似 3 的 System.Drawing.Bitmap 類型之當地語系化資源。
        /// </summary>
        internal static System.Drawing.Bitmap 統一期貨登入_3_result {
            get {
                object obj = ResourceManager.GetObject("統一期貨登入_3_result", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
