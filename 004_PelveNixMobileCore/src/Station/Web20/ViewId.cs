/*
 * Screen identifiers grouped by hundreds: 2000 for None, the 2200 block for System views, the 2300
 * block for Settings, and 2400, 2500 and 2550 for single entries. Some members break this
 * grouping: SystemEventLog is 2290, and Permissions through Favorites use 1018 to 1023 inside the
 * Settings region. Declaration order is not numeric order; for example, SystemJournal is 2207 but
 * is declared after 2215.
 */
namespace PelveNix.Mobile.Core.Station.Web20
{
    public enum ViewId
    {
        /// <summary>
        /// None is 2000, not 0, so default(ViewId) is 0 and matches no member.
        /// </summary>
        None = 2000,

        #region System

        System = 2200,
        /// <summary>
        ///     Sicherungsbereiche 
        /// </summary>
        SystemSicherungsbereiche = 2201,
        /// <summary>
        ///     Meldebereiche 
        /// </summary>
        SystemMeldebereiche = 2202,
        /// <summary>
        ///     Meldergruppe 
        /// </summary>
        SystemMeldergruppen = 2203,
        /// <summary>
        ///     Tagalarm 
        /// </summary>
        SystemTagalarm = 2204,
        /// <summary>
        ///     Störung
        /// </summary>
        SystemStoerung = 2205,
        /// <summary>
        ///     Sabotage
        /// </summary>
        SystemSabotage = 2206,
        /// <summary>
        ///     Ereignisspeicher
        /// </summary>
        SystemEreignisspeicher = 2216,
        /// <summary>
        ///     Bedienteil
        /// </summary>
        SystemBedienteil = 2208,
        /// <summary>
        ///     Relais
        /// </summary>
        SystemRelais = 2209,
        /// <summary>
        ///     Video
        /// </summary>
        SystemVideo = 2210,
        /// <summary>
        ///     Türtablaeu
        /// </summary>
        SystemTuertableau = 2211,
        /// <summary>
        ///     Anwesenheitstableau
        /// </summary>
        SystemAnwesenheitstableau = 2212,
        /// <summary>
        ///     Brand
        /// </summary>
        SystemBrand = 2213,
        /// <summary>
        ///     Pläne
        /// </summary>
        SystemPlaene = 2214,
        /// <summary>
        ///     Haustechnik
        /// </summary>
        SystemHaustechnik = 2215,
        /// <summary>
        ///     Journal
        /// </summary>
        SystemJournal = 2207,
        /// <summary>
        ///     Reporting
        /// </summary>
        SystemReporting = 2217,
        /// <summary>
        ///     Bedienungsanleitungen
        /// </summary>
        SystemManualFiles = 2218,
        SystemControlFunctions = 2219,
        /// <summary>
        /// Ereignisspeicher
        /// </summary>
        SystemEventLog = 2290,
        /// <summary>
        /// Access control members continue the System numbering at 2220 to 2223, after the 2290
        /// entry above.
        /// </summary>
        SystemAccessControlImt = 2220,
        SystemAccessControlSpecialDay = 2221,
        SystemAccessControlImtControlTime = 2222,
        SystemAccessControlImtPlan = 2223,
        /// <summary>
        /// Highest sequential System value, 2224.
        /// </summary>
        SystemUmweltsensor = 2224,
        #endregion

        #region Settings
        Settings = 2300,
        /// <summary>
        /// Settings values run from 2301 to 2322, with 2315 absent.
        /// </summary>
        SettingsAllgemein = 2301,
        SettingsBenutzer = 2302,
        SettingsBerechtigungenAllgemein = 2303,
        SettingsBerechtigungenSicherungsbereich = 2304,
        SettingsFunktionen = 2305,
        SettingsTreiberEinstellungen = 2306,
        SettingsSettingsDownload = 2307,
        SettingsSettingsUpload = 2308,
        SettingsUpdate = 2309,
        SettingsVersionsinfo = 2310,
        SettingsZeitsynchronisierung = 2311,
        SettingsSonstiges = 2312,
        SettingsSmartphoneGuiKonfig = 2313,
        SettingsPlanVerwaltung = 2314,
        SettingsRelais = 2316,
        SettingsKameras = 2317,
        SettingsMailVersand = 2318,
        SettingsColorSchemes = 2319,
        SettingsPlanElementTypes = 2320,
        SettingsControlPanelLeds = 2321,
        SettingsLicenseUpload = 2322,
        /// <summary>
        /// These six reuse values from the 1000 range: 1018 to 1021 equal DataId's Permissions to
        /// Roles, and 1022 and 1023 equal DataId's PlanElementTypes and PlanElements.
        /// </summary>
        Permissions = 1018,
        RolePermissions = 1019,
        RoleEntityPermissions = 1020,
        Roles = 1021,
        DynamicView = 1022,
        Favorites = 1023,
        #endregion

        /// <summary>
        /// Single entries outside both regions, at 2400, 2500 and 2550.
        /// </summary>
        PasswortAendern = 2400,
        Ausloggen = 2500,
        Bedienungsanleitung = 2550
    }
}
