using System.IO;

namespace PelveNix.Mobile.Services.Media
{
    /// <summary>
    /// Offline store of plan elements downloaded from the cloud, keyed by their URL. Call
    /// PlanElementExists before GetPlanElement, so a URL that was never saved is not read. The same
    /// URL string must be used to save and to read an element.
    /// </summary>
    public interface IPlanElementStorrageService
    {/// <summary>
     /// Saves the specified plan element (from the plan element service on cloud) with the specified url as the key in db
     /// </summary>
     /// <param name="url">url of a plan element (used as key in a dictionary)</param>
     /// <param name="data">a plan element with the specified url (value of a dictionary)</param>
        void SavePlanElement(string url, MemoryStream data);

        /// <summary>
        /// Check if plan element exists in db
        /// </summary>
        /// <param name="url">url of a plan element</param>
        /// <returns>A value indicating if plan element exists in db</returns>
        bool PlanElementExists(string url);

        /// <summary>
        /// Gets a plan element as the value of the corresponding dictionary in db based on the specified url as the key
        /// </summary>
        /// <param name="url">url of a plan element</param>
        /// <returns>A memory stream of the plan element</returns>
        MemoryStream GetPlanElement(string url);
    }
}
