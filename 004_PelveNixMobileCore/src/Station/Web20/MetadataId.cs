// ReSharper disable InconsistentNaming
namespace PelveNix.Mobile.Core.Station.Web20
{
    public enum MetadataId
    {
        /// <summary>
        /// Values run without gaps from 3000 to 3011; several names match CommandId members, which
        /// use the 4000 range.
        /// </summary>
        Sicherungsbereich = 3000,
        AutoTimeSync = 3001,
        CameraType = 3002,
        Roles = 3003,
        Stations = 3004,
        Meldebereich = 3005,
        Meldergruppe = 3006,
        Camera = 3007,
        Relais = 3008,
        Tuertableau = 3009,
        Anwesenheitstableau = 3010,
        SupportedCultures = 3011
    }
}
