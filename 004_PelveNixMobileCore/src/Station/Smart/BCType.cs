/*
 * Device kinds; BC22Type and BC85Type select the display and LED layouts in PharaoSmartViewModel.
 */
namespace PelveNix.Mobile.Core.Station.Smart
{
    public enum BCType
    {
        BCUnknowType,
        BC22Type,
        BC85Type
    }
}
