namespace PelveNix.Mobile.Cloud.Api.Models.Graph
{
    /// <summary>
    /// One filter statement of a sensor data query.
    /// </summary>
    public class GraphDataFilter
    {
        public string Statement { get; set; }

        public static GraphDataFilter StatementFromString(string statement)
        {
            return new GraphDataFilter { Statement = statement };
        }
    }
}
