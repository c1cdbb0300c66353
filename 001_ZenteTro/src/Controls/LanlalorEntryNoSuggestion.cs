using Xamarin.Forms;

namespace ZenteTro.Controls
{
    /// <summary>
    /// Derives from LanlalorEntry and adds no behavior of its own.
    /// </summary>
    public class LanlalorEntryNoSuggestion : LanlalorEntry
    {
        public LanlalorEntryNoSuggestion() : base()
        {

        }
    }
}
