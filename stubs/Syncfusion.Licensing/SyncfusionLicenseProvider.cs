// Stand-in for Syncfusion's licence registration. It takes the call and checks nothing: the
// stand-in controls need no licence, and no key is made or required here.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
        }
    }
}
