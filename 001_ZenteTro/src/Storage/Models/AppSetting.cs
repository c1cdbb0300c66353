/*
 * Stores one string value per string Id in the AppSettings table.
 */
using PelveNix.Mobile.Storage;
using SQLite;

namespace ZenteTro.Storage.Models
{
    [Table("AppSettings")]
    public class AppSetting : IEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Value { get; set; }
    }
}
