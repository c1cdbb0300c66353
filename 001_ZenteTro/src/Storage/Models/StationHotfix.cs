/*
 * Records one latest hotfix number per station, with the station id as primary key.
 */
using PelveNix.Mobile.Storage;
using SQLite;

namespace ZenteTro.Storage.Models
{
    [Table("StationHotfixes")]
    public class StationHotfix : IEntity
    {
        [PrimaryKey]
        public string StationId { get; set; }

        public int LatestHotfix { get; set; }

    }
}
