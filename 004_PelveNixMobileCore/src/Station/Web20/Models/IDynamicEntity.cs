/*
 * Two small contracts: entities tied to a ViewId with an id comparison, and plan entities exposing
 * a title and a layout.
 */
using Newtonsoft.Json.Linq;

namespace PelveNix.Mobile.Core.Station.Web20.Models
{
    public interface IDynamicEntity
    {
        ViewId ViewId { get; }

        bool EqualsEntityId(string entityId);
    }

    public interface IPlanEntity
    {
        string PlanTitle { get; }
        string Layout { get; }
    }
}
