namespace ZenteTro.I18n {
    /// <summary>
    ///   Eine stark typisierte Ressourcenklasse zum Suchen von lokalisierten Zeichenfolgen usw.
    /// </summary>
    // Diese Klasse wurde von der StronglyTypedResourceBuilder automatisch generiert
    // -Klasse über ein Tool wie ResGen oder Visual Studio automatisch generiert.
    // Um Änderungen hinzuzufügen oder zu entfernen, bearbeiten Sie die ResX-Datei und führen Sie ResGen
    // mit der /str-Option erneut aus, oder Sie erstellen Ihr VS-Projekt neu.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ControlPanelResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ControlPanelResources() {
        }
        
        /// <summary>
        ///   Gibt die zwischengespeicherte ResourceManager-Instanz zurück, die von dieser Klasse verwendet wird.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ZenteTro.I18n.ControlPanelResources", typeof(ControlPanelResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Überschreibt die CurrentUICulture-Eigenschaft des aktuellen Threads für alle
        ///   Ressourcenzuordnungen, die diese stark typisierte Ressourcenklasse verwenden.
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
        
        public static string Abschaltung1 {
            get {
                return ResourceManager.GetString("Abschaltung1", resourceCulture);
            }
        }
        
        public static string Abschaltung2 {
            get {
                return ResourceManager.GetString("Abschaltung2", resourceCulture);
            }
        }
        
        public static string AbschaltungAlarm1 {
            get {
                return ResourceManager.GetString("AbschaltungAlarm1", resourceCulture);
            }
        }
        
        public static string AbschaltungAlarm2 {
            get {
                return ResourceManager.GetString("AbschaltungAlarm2", resourceCulture);
            }
        }
        
        public static string AbschaltungSum1 {
            get {
                return ResourceManager.GetString("AbschaltungSum1", resourceCulture);
            }
        }
        
        public static string AbschaltungSum2 {
            get {
                return ResourceManager.GetString("AbschaltungSum2", resourceCulture);
            }
        }
        
        public static string Alarme1 {
            get {
                return ResourceManager.GetString("Alarme1", resourceCulture);
            }
        }
        
        public static string Alarme2 {
            get {
                return ResourceManager.GetString("Alarme2", resourceCulture);
            }
        }
        
        public static string AnlageAlarm1 {
            get {
                return ResourceManager.GetString("AnlageAlarm1", resourceCulture);
            }
        }
        
        public static string AnlageAlarm2 {
            get {
                return ResourceManager.GetString("AnlageAlarm2", resourceCulture);
            }
        }
        
        public static string AnlageAlarm3 {
            get {
                return ResourceManager.GetString("AnlageAlarm3", resourceCulture);
            }
        }
        
        public static string Aus1 {
            get {
                return ResourceManager.GetString("Aus1", resourceCulture);
            }
        }
        
        public static string Aus2 {
            get {
                return ResourceManager.GetString("Aus2", resourceCulture);
            }
        }
        
        public static string Auslosung1 {
            get {
                return ResourceManager.GetString("Auslosung1", resourceCulture);
            }
        }
        
        public static string Auslosung2 {
            get {
                return ResourceManager.GetString("Auslosung2", resourceCulture);
            }
        }
        
        public static string AuslosungAlarm1 {
            get {
                return ResourceManager.GetString("AuslosungAlarm1", resourceCulture);
            }
        }
        
        public static string AuslosungAlarm11 {
            get {
                return ResourceManager.GetString("AuslosungAlarm11", resourceCulture);
            }
        }
        
        public static string AuslosungAlarm2 {
            get {
                return ResourceManager.GetString("AuslosungAlarm2", resourceCulture);
            }
        }
        
        public static string AuslosungAlarm22 {
            get {
                return ResourceManager.GetString("AuslosungAlarm22", resourceCulture);
            }
        }
        
        public static string Berechtigung1 {
            get {
                return ResourceManager.GetString("Berechtigung1", resourceCulture);
            }
        }
        
        public static string Berechtigung2 {
            get {
                return ResourceManager.GetString("Berechtigung2", resourceCulture);
            }
        }
        
        public static string BetriebSum1 {
            get {
                return ResourceManager.GetString("BetriebSum1", resourceCulture);
            }
        }
        
        public static string BetriebSum2 {
            get {
                return ResourceManager.GetString("BetriebSum2", resourceCulture);
            }
        }
        
        public static string BRAND1 {
            get {
                return ResourceManager.GetString("BRAND1", resourceCulture);
            }
        }
        
        public static string BrandschutzSum1 {
            get {
                return ResourceManager.GetString("BrandschutzSum1", resourceCulture);
            }
        }
        
        public static string BrandschutzSum2 {
            get {
                return ResourceManager.GetString("BrandschutzSum2", resourceCulture);
            }
        }
        
        public static string Ein1 {
            get {
                return ResourceManager.GetString("Ein1", resourceCulture);
            }
        }
        
        public static string Ein2 {
            get {
                return ResourceManager.GetString("Ein2", resourceCulture);
            }
        }
        
        public static string Eingang1 {
            get {
                return ResourceManager.GetString("Eingang1", resourceCulture);
            }
        }
        
        public static string Eingang2 {
            get {
                return ResourceManager.GetString("Eingang2", resourceCulture);
            }
        }
        
        public static string einrichtungSum1 {
            get {
                return ResourceManager.GetString("einrichtungSum1", resourceCulture);
            }
        }
        
        public static string einrichtungSum2 {
            get {
                return ResourceManager.GetString("einrichtungSum2", resourceCulture);
            }
        }
        
        public static string EnergieSum1 {
            get {
                return ResourceManager.GetString("EnergieSum1", resourceCulture);
            }
        }
        
        public static string EnergieSum2 {
            get {
                return ResourceManager.GetString("EnergieSum2", resourceCulture);
            }
        }
        
        public static string Erkundung1 {
            get {
                return ResourceManager.GetString("Erkundung1", resourceCulture);
            }
        }
        
        public static string Erkundung2 {
            get {
                return ResourceManager.GetString("Erkundung2", resourceCulture);
            }
        }
        
        public static string Feuerwehr1 {
            get {
                return ResourceManager.GetString("Feuerwehr1", resourceCulture);
            }
        }
        
        public static string Feuerwehr2 {
            get {
                return ResourceManager.GetString("Feuerwehr2", resourceCulture);
            }
        }
        
        public static string Funktion11 {
            get {
                return ResourceManager.GetString("Funktion11", resourceCulture);
            }
        }
        
        public static string Funktion12 {
            get {
                return ResourceManager.GetString("Funktion12", resourceCulture);
            }
        }
        
        public static string Funktion21 {
            get {
                return ResourceManager.GetString("Funktion21", resourceCulture);
            }
        }
        
        public static string Gruppe1 {
            get {
                return ResourceManager.GetString("Gruppe1", resourceCulture);
            }
        }
        
        public static string Gruppe2 {
            get {
                return ResourceManager.GetString("Gruppe2", resourceCulture);
            }
        }
        
        public static string LEDFunktion11 {
            get {
                return ResourceManager.GetString("LEDFunktion11", resourceCulture);
            }
        }
        
        public static string LEDFunktion12 {
            get {
                return ResourceManager.GetString("LEDFunktion12", resourceCulture);
            }
        }
        
        public static string LEDFunktion21 {
            get {
                return ResourceManager.GetString("LEDFunktion21", resourceCulture);
            }
        }
        
        public static string LEDFunktion22 {
            get {
                return ResourceManager.GetString("LEDFunktion22", resourceCulture);
            }
        }
        
        public static string Menu1 {
            get {
                return ResourceManager.GetString("Menu1", resourceCulture);
            }
        }
        
        public static string Menu2 {
            get {
                return ResourceManager.GetString("Menu2", resourceCulture);
            }
        }
        
        public static string Ortsinfo1 {
            get {
                return ResourceManager.GetString("Ortsinfo1", resourceCulture);
            }
        }
        
        public static string Ortsinfo2 {
            get {
                return ResourceManager.GetString("Ortsinfo2", resourceCulture);
            }
        }
        
        public static string RevisionSum1 {
            get {
                return ResourceManager.GetString("RevisionSum1", resourceCulture);
            }
        }
        
        public static string RevisionSum2 {
            get {
                return ResourceManager.GetString("RevisionSum2", resourceCulture);
            }
        }
        
        public static string RucksetzungAlarm1 {
            get {
                return ResourceManager.GetString("RucksetzungAlarm1", resourceCulture);
            }
        }
        
        public static string RucksetzungAlarm2 {
            get {
                return ResourceManager.GetString("RucksetzungAlarm2", resourceCulture);
            }
        }
        
        public static string ServiceRufenSum1 {
            get {
                return ResourceManager.GetString("ServiceRufenSum1", resourceCulture);
            }
        }
        
        public static string ServiceRufenSum2 {
            get {
                return ResourceManager.GetString("ServiceRufenSum2", resourceCulture);
            }
        }
        
        public static string SetzenRuck1 {
            get {
                return ResourceManager.GetString("SetzenRuck1", resourceCulture);
            }
        }
        
        public static string SetzenRuck2 {
            get {
                return ResourceManager.GetString("SetzenRuck2", resourceCulture);
            }
        }
        
        public static string Steuerung1 {
            get {
                return ResourceManager.GetString("Steuerung1", resourceCulture);
            }
        }
        
        public static string Steuerung2 {
            get {
                return ResourceManager.GetString("Steuerung2", resourceCulture);
            }
        }
        
        public static string StorungAlarm1 {
            get {
                return ResourceManager.GetString("StorungAlarm1", resourceCulture);
            }
        }
        
        public static string StorungAlarm2 {
            get {
                return ResourceManager.GetString("StorungAlarm2", resourceCulture);
            }
        }
        
        public static string Storungen1 {
            get {
                return ResourceManager.GetString("Storungen1", resourceCulture);
            }
        }
        
        public static string Storungen2 {
            get {
                return ResourceManager.GetString("Storungen2", resourceCulture);
            }
        }
        
        public static string StorungSum1 {
            get {
                return ResourceManager.GetString("StorungSum1", resourceCulture);
            }
        }
        
        public static string StorungSum2 {
            get {
                return ResourceManager.GetString("StorungSum2", resourceCulture);
            }
        }
        
        public static string SummerRuck1 {
            get {
                return ResourceManager.GetString("SummerRuck1", resourceCulture);
            }
        }
        
        public static string SummerRuck2 {
            get {
                return ResourceManager.GetString("SummerRuck2", resourceCulture);
            }
        }
        
        public static string SummerRuck3 {
            get {
                return ResourceManager.GetString("SummerRuck3", resourceCulture);
            }
        }
        
        public static string SystemSum1 {
            get {
                return ResourceManager.GetString("SystemSum1", resourceCulture);
            }
        }
        
        public static string SystemSum2 {
            get {
                return ResourceManager.GetString("SystemSum2", resourceCulture);
            }
        }
        
        public static string UEAbschaltung1 {
            get {
                return ResourceManager.GetString("UEAbschaltung1", resourceCulture);
            }
        }
        
        public static string UEAbschaltung2 {
            get {
                return ResourceManager.GetString("UEAbschaltung2", resourceCulture);
            }
        }
        
        public static string UEAuslosung1 {
            get {
                return ResourceManager.GetString("UEAuslosung1", resourceCulture);
            }
        }
        
        public static string UEAuslosung2 {
            get {
                return ResourceManager.GetString("UEAuslosung2", resourceCulture);
            }
        }
        
        public static string UEStorung1 {
            get {
                return ResourceManager.GetString("UEStorung1", resourceCulture);
            }
        }
        
        public static string UEStorung2 {
            get {
                return ResourceManager.GetString("UEStorung2", resourceCulture);
            }
        }
        
        public static string Verzogerung1 {
            get {
                return ResourceManager.GetString("Verzogerung1", resourceCulture);
            }
        }
        
        public static string WeitereBefehle1 {
            get {
                return ResourceManager.GetString("WeitereBefehle1", resourceCulture);
            }
        }
        
        public static string WeitereBefehle2 {
            get {
                return ResourceManager.GetString("WeitereBefehle2", resourceCulture);
            }
        }
        
        public static string WeitereElemente1 {
            get {
                return ResourceManager.GetString("WeitereElemente1", resourceCulture);
            }
        }
        
        public static string WeitereElemente2 {
            get {
                return ResourceManager.GetString("WeitereElemente2", resourceCulture);
            }
        }
        
        public static string WeitereListen1 {
            get {
                return ResourceManager.GetString("WeitereListen1", resourceCulture);
            }
        }
        
        public static string WeitereListen2 {
            get {
                return ResourceManager.GetString("WeitereListen2", resourceCulture);
            }
        }
        
        public static string Zusatzinfo1 {
            get {
                return ResourceManager.GetString("Zusatzinfo1", resourceCulture);
            }
        }
        
        public static string Zusatzinfo2 {
            get {
                return ResourceManager.GetString("Zusatzinfo2", resourceCulture);
            }
        }
    }
}
