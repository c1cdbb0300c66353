using Xamarin.Forms;
using ZenteTro.ViewModels;
using ZenteTro.Views.Phone.Parts;

namespace ZenteTro.Controls
{
    /// <summary>
    /// Picks the card of the station carousel by the title of its StationSwipeViewModel: the custom
    /// keys, the buttons and the keyboard each have their own card, and any other title shows the
    /// main card.
    /// </summary>
    public class CarouselTemplateSelector : DataTemplateSelector
    {
        private readonly DataTemplate _customKey = new DataTemplate(typeof(StationViewSwipeView4));
        private readonly DataTemplate _main = new DataTemplate(typeof(StationViewSwipeView1));
        private readonly DataTemplate _buttons = new DataTemplate(typeof(StationViewSwipeView2));
        private readonly DataTemplate _keyboard = new DataTemplate(typeof(StationViewSwipeView3));

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            switch ((item as StationSwipeViewModel)?.Title)
            {
                case "customKey":
                    return _customKey;
                case "buttons":
                    return _buttons;
                case "keyboard":
                    return _keyboard;
                default:
                    return _main;
            }
        }
    }
}
