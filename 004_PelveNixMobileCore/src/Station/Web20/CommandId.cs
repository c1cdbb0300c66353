// ReSharper disable InconsistentNaming
namespace PelveNix.Mobile.Core.Station.Web20
{
    public enum CommandId
    {
        /// <summary>
        /// Command identifiers occupy 4000 to 4012, where 4007 has no member, plus 9999 for
        /// CustomCamera.
        /// </summary>
        Sicherungsbereich = 4000,
        Meldebereich = 4001,
        Meldergruppe = 4002,
        TimeSync = 4003,
        Relais = 4004,
        Tuertableau = 4005,
        Anwesenheitstableau = 4006,
        Functions = 4008,
        VirtualControlPanel = 4009,
        DynamicCommand = 4010,
        Favorites = 4011,
        Schaltfunktionen = 4012,
        CustomCamera = 9999
    }
}
