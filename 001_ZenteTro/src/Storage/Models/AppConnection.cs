/*
 * Stores one string value per string Id in the AppConnections table.
 */
using PelveNix.Mobile.Storage;
using SQLite;

namespace ZenteTro.Storage.Models
{
    [Table("AppConnections")]
    public class AppConnection : IEntity
    {
        [PrimaryKey]
        public string Id { get; set; }

        public string Value { get; set; }
    }
}
