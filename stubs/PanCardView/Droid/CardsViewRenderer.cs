// Stand-in for PanCardView's Android renderer, whose Preserve() 002 calls at start so that the
// Android linker keeps the renderer. Nothing is linked away here, so there is nothing to keep.
namespace PanCardView.Droid
{
    public class CardsViewRenderer
    {
        public static void Preserve()
        {
        }
    }
}
