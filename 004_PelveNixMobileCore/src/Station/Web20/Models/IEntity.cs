/*
 * Contract for an item exposing its EntityKeyData and a string EntityKey.
 */
namespace PelveNix.Mobile.Core.Station.Web20.Models
{
    public interface IEntity
    {
        EntityKeyData EntityKeyData { get; }

        string EntityKey { get; }
    }
}
