/*
 * Names the application variants as a plain enum numbered from 0.
 */
namespace PelveNix.Mobile.Core.MCVisu
{
    public enum MCVisuAppType
    {
        MCVisu,
        ElsarixConnect,
        Secura,
        MCVisuEdge,
        OWD,
        SecuriTel
    }
}
