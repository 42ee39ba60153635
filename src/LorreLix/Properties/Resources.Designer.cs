namespace LorreLix.Properties {
    using System.Diagnostics;
    using System.Globalization;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder クラスが ResGen
    // または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションと共に
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LorreLix.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべての resource lookup の現在のスレッドの CurrentUICulture
        ///   プロパティをオーバーライドします。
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
        
        internal static string MSG_CONFIRM1 {
            get {
                return ResourceManager.GetString("MSG_CONFIRM1", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE1 {
            get {
                return ResourceManager.GetString("MSG_GUIDE1", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE2 {
            get {
                return ResourceManager.GetString("MSG_GUIDE2", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE3 {
            get {
                return ResourceManager.GetString("MSG_GUIDE3", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE4 {
            get {
                return ResourceManager.GetString("MSG_GUIDE4", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE5 {
            get {
                return ResourceManager.GetString("MSG_GUIDE5", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE6 {
            get {
                return ResourceManager.GetString("MSG_GUIDE6", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE7 {
            get {
                return ResourceManager.GetString("MSG_GUIDE7", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE8 {
            get {
                return ResourceManager.GetString("MSG_GUIDE8", resourceCulture);
            }
        }
        
        internal static string MSG_GUIDE9 {
            get {
                return ResourceManager.GetString("MSG_GUIDE9", resourceCulture);
            }
        }
        
        internal static string TT_MSG1 {
            get {
                return ResourceManager.GetString("TT_MSG1", resourceCulture);
            }
        }
        
        internal static string UI_TEXT1 {
            get {
                return ResourceManager.GetString("UI_TEXT1", resourceCulture);
            }
        }
        
        internal static string UI_TEXT10 {
            get {
                return ResourceManager.GetString("UI_TEXT10", resourceCulture);
            }
        }
        
        internal static string UI_TEXT11 {
            get {
                return ResourceManager.GetString("UI_TEXT11", resourceCulture);
            }
        }
        
        internal static string UI_TEXT12 {
            get {
                return ResourceManager.GetString("UI_TEXT12", resourceCulture);
            }
        }
        
        internal static string UI_TEXT13 {
            get {
                return ResourceManager.GetString("UI_TEXT13", resourceCulture);
            }
        }
        
        internal static string UI_TEXT14 {
            get {
                return ResourceManager.GetString("UI_TEXT14", resourceCulture);
            }
        }
        
        internal static string UI_TEXT15 {
            get {
                return ResourceManager.GetString("UI_TEXT15", resourceCulture);
            }
        }
        
        internal static string UI_TEXT16 {
            get {
                return ResourceManager.GetString("UI_TEXT16", resourceCulture);
            }
        }
        
        internal static string UI_TEXT17 {
            get {
                return ResourceManager.GetString("UI_TEXT17", resourceCulture);
            }
        }
        
        internal static string UI_TEXT18 {
            get {
                return ResourceManager.GetString("UI_TEXT18", resourceCulture);
            }
        }
        
        internal static string UI_TEXT19 {
            get {
                return ResourceManager.GetString("UI_TEXT19", resourceCulture);
            }
        }
        
        internal static string UI_TEXT2 {
            get {
                return ResourceManager.GetString("UI_TEXT2", resourceCulture);
            }
        }
        
        internal static string UI_TEXT3 {
            get {
                return ResourceManager.GetString("UI_TEXT3", resourceCulture);
            }
        }
        
        internal static string UI_TEXT4 {
            get {
                return ResourceManager.GetString("UI_TEXT4", resourceCulture);
            }
        }
        
        internal static string UI_TEXT5 {
            get {
                return ResourceManager.GetString("UI_TEXT5", resourceCulture);
            }
        }
        
        internal static string UI_TEXT6 {
            get {
                return ResourceManager.GetString("UI_TEXT6", resourceCulture);
            }
        }
        
        internal static string UI_TEXT7 {
            get {
                return ResourceManager.GetString("UI_TEXT7", resourceCulture);
            }
        }
        
        internal static string UI_TEXT8 {
            get {
                return ResourceManager.GetString("UI_TEXT8", resourceCulture);
            }
        }
        
        internal static string UI_TEXT9 {
            get {
                return ResourceManager.GetString("UI_TEXT9", resourceCulture);
            }
        }
    }
}
