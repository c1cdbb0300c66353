// ReSharper disable InconsistentNaming
namespace PelveNix.Mobile.Core.Station.Web20
{
    public enum DataId
    {
        /// <summary>
        /// Values fall in blocks: 1000 to 1027, 1100 to 1111, 1200 to 1210, then 1302 and 9991.
        /// Gaps such as 1003, 1006, 1007 and 1011 have no member. Permissions to Roles (1018 to
        /// 1021) reuse the same numbers as ViewId's members of those names.
        /// </summary>
        User = 1000,
        GeneralSettings = 1001,
        Authorities = 1002,
        Services = 1004,
        SettingsFile = 1005,
        PublicFiles = 1008,
        AutoTimeSync = 1009,
        MiscSettings = 1010,
        Plans = 1012,
        Cameras = 1013,
        MailserverSettings = 1014,
        EntityKeys = 1015,
        EntityTypeKeys = 1016,
        EntityTypes = 1017,
        Permissions = 1018,
        RolePermissions = 1019,
        RoleEntityPermissions = 1020,
        Roles = 1021,
        PlanElementTypes = 1022,
        PlanElements = 1023,
        DaemonSettings = 1024,
        ControlPanelLeds = 1025,
        Dashboard = 1026,
        WebRtcConfiguration = 1027,
        /// <summary>
        /// These System names match ViewId's System members, but use the 1100 range here where
        /// ViewId uses the 2200 range.
        /// </summary>
        SystemSicherungsbereiche = 1100,
        SystemMeldebereiche = 1101,
        SystemMeldergruppen = 1102,
        SystemTagalarm = 1103,
        SystemStoerung = 1104,
        SystemSabotage = 1105,
        SystemRelais = 1106,
        SystemTuertableau = 1107,
        SystemAnwesenheitstableau = 1108,
        SystemEreignisspeicher = 1109,
        SystemIMT = 1110,
        SystemUmweltsensor = 1111,
        EventLogFile = 1200,
        UpdateFile = 1201,
        Files = 1202,
        Journal = 1203,
        MobileDeviceLayouts = 1204,
        ColorSchemes = 1205,
        DynamicData = 1206,
        FavElements = 1207,
        LicenseFile = 1208,
        InternalSettings = 1209,
        ManualFiles = 1210,
        EnvironmentSensor = 1302,
        Bedrohung = 9991
    }
}
