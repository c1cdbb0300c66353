/*
 * Declares one member, Count, which implementers answer with an int.
 */
namespace PelveNix.Mobile.Core.Ui.Services
{
    public interface IBadgeCountProvider
    {
        int Count();
    }
}
