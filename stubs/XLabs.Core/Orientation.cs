// Stand-in for XLabs' Orientation enum (XLabs.Core): the screen orientations that the app's
// display code tests for.
namespace XLabs.Enums
{
    public enum Orientation
    {
        Portrait,
        Landscape
    }
}
