/*
 * Session settings payload with two serialization switches. The constructor requires the layout
 * flag and defaults type-info serialization to off.
 */
namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    public class UpdateSessionSettingsMessage
    {
        public bool EnableTypeInfoSerialization { get; set; }
        public bool DisableDynamicLayoutSerialization { get; set; }

        public UpdateSessionSettingsMessage(bool disableDynamicLayoutSerialization, bool enableTypeInfoSerialization = false)
        {
            DisableDynamicLayoutSerialization = disableDynamicLayoutSerialization;
            EnableTypeInfoSerialization = enableTypeInfoSerialization;
        }
    }
}
