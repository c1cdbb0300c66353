/*
 * Nested payload shapes: a system-info message holds one record, and that record's licence data is
 * a list of key/value string properties. No constructor fills the nested references.
 */
using System.Collections.Generic;

namespace PelveNix.Mobile.Cloud.WebSocket.Message
{
    public class SystemInfoMessage
    {
        public SystemInfoRecord SystemInfo { get; set; }
    }

    public class SystemInfoRecord
    {
        public LicenseData LicenseData { get; set; }
    }

    public class LicenseData
    {
        public List<LicenseProperty> LicenseProperties { get; set; }
    }

    public class LicenseProperty
    {
        public string Key { get; set; }
        public string Value { get; set; }
    }
}
