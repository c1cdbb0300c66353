namespace PelveNix.Mobile.I18n {
    using System.Reflection;
    
    
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie dann ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class AppResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal AppResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PelveNix.Mobile.I18n.AppResources", typeof(AppResources).GetTypeInfo().Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenabrufe mit dieser stark typisierten Ressourcenklasse.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Duplicate registration of {0} {1} findet.
        /// </summary>
        public static string AppViewContainer_DuplicateRegistration {
            get {
                return ResourceManager.GetString("AppViewContainer_DuplicateRegistration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die must inherit from {0} and implement {1} findet.
        /// </summary>
        public static string AppViewContainer_InvalidPhoneView {
            get {
                return ResourceManager.GetString("AppViewContainer_InvalidPhoneView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die must inherit from {0} and implement {1} findet.
        /// </summary>
        public static string AppViewContainer_InvalidTabletView {
            get {
                return ResourceManager.GetString("AppViewContainer_InvalidTabletView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The {0} address is incorrect or wrongly set.
        ///Please check that you entered the {0} address correctly. If the error persists, please contact your service partner. findet.
        /// </summary>
        public static string Bc22_Error_BcAddress_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_BcAddress_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wrong {0} address findet.
        /// </summary>
        public static string Bc22_Error_BcAddress_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_BcAddress_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The cloud device seems to be busy right now.
        ///Please try again in a few moments. If the error persists, please contact your service partner. findet.
        /// </summary>
        public static string Bc22_Error_CloudBusy_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_CloudBusy_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Cloud not available findet.
        /// </summary>
        public static string Bc22_Error_CloudBusy_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_CloudBusy_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please check your internet connection.findet.
        /// </summary>
        public static string Bc22_Error_CloudConnection_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_CloudConnection_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection error. findet.
        /// </summary>
        public static string Bc22_Error_CloudConnection_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_CloudConnection_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The permission for the cloud device has expired.
        ///The device checks in at regular intervals via internet. Please notify your administrator. findet.
        /// </summary>
        public static string Bc22_Error_CloudNetDevice_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_CloudNetDevice_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Permission expired findet.
        /// </summary>
        public static string Bc22_Error_CloudNetDevice_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_CloudNetDevice_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please check connection and try again. If the error persists, please contact your service partner. findet.
        /// </summary>
        public static string Bc22_Error_Communication_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_Communication_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Connection to the reader not available findet.
        /// </summary>
        public static string Bc22_Error_Communication_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_Communication_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die The {0} address is incorrect or wrongly set.
        ///Please check that you entered the {0} address correctly. If the error persists, please contact your service partner. findet.
        /// </summary>
        public static string Bc22_Error_LogIn_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_LogIn_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Wrong {0} address findet.
        /// </summary>
        public static string Bc22_Error_LogIn_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_LogIn_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please check if the McProWin service is balanced on loadbalancer 0 and try again. If the error persists, please contact service partner. findet.
        /// </summary>
        public static string Bc22_Error_McProWin_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_McProWin_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Access throws http 400 error. findet.
        /// </summary>
        public static string Bc22_Error_McProWin_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_McProWin_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server is busy. Please try again in a few moments. findet.
        /// </summary>
        public static string Bc22_Error_ServerBusy_1 {
            get {
                return ResourceManager.GetString("Bc22_Error_ServerBusy_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Server not available findet.
        /// </summary>
        public static string Bc22_Error_ServerBusy_2 {
            get {
                return ResourceManager.GetString("Bc22_Error_ServerBusy_2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Error findet.
        /// </summary>
        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Info findet.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die There was a communication error with the server. Please check your connection and try again. findet.
        /// </summary>
        public static string PharaoCloudApi_Error_Communication {
            get {
                return ResourceManager.GetString("PharaoCloudApi_Error_Communication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Sucht eine lokalisierte Zeichenfolge, die Please wait... findet.
        /// </summary>
        public static string PleaseWait {
            get {
                return ResourceManager.GetString("PleaseWait", resourceCulture);
            }
        }
    }
}
