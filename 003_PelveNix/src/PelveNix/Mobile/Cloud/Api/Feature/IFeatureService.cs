namespace PelveNix.Mobile.Cloud.Api.Feature
{
    /// <summary>
    /// Keeps the features that the cloud grants the logged-in user.
    /// </summary>
    public interface IFeatureService
    {
        void ClearFeatures();

        void AddFeature(string key, string value);
    }
}
