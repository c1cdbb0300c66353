// Stand-in for App Center's analytics service, which 002 names when it starts App Center.
namespace Microsoft.AppCenter.Analytics
{
    public class Analytics
    {
    }
}
