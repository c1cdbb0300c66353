// Stand-in for PanCardView's CarouselView: a Xamarin.Forms view that shows one card at a time,
// the item at SelectedIndex, built from ItemTemplate (a DataTemplateSelector picks the template
// per item) with the item as its binding context. Each card is built once and kept until the
// items or the template change.
using System;
using System.Collections;
using PanCardView.EventArgs;
using Xamarin.Forms;

namespace PanCardView
{
    public class CarouselView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IList), typeof(CarouselView), propertyChanged: OnCardsChanged);

        public static readonly BindableProperty ItemTemplateProperty =
            BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(CarouselView), propertyChanged: OnCardsChanged);

        public static readonly BindableProperty SelectedIndexProperty =
            BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(CarouselView), 0, propertyChanged: OnSelectedIndexChanged);

        public static readonly BindableProperty RefreshModeProperty =
            BindableProperty.Create(nameof(RefreshMode), typeof(RefreshMode), typeof(CarouselView), RefreshMode.Manual);

        private View[] _cards = Array.Empty<View>();

        public event EventHandler<ItemAppearingEventArgs> ItemAppearing;

        public IList ItemsSource
        {
            get { return (IList)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)GetValue(ItemTemplateProperty); }
            set { SetValue(ItemTemplateProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public RefreshMode RefreshMode
        {
            get { return (RefreshMode)GetValue(RefreshModeProperty); }
            set { SetValue(RefreshModeProperty, value); }
        }

        /// <summary>
        /// Shows the card at SelectedIndex; with no item there, nothing shows.
        /// </summary>
        private void ShowSelectedCard()
        {
            var items = ItemsSource;
            var index = SelectedIndex;
            if (items == null || index < 0 || index >= items.Count)
            {
                Content = null;
                return;
            }

            if (_cards.Length != items.Count)
            {
                _cards = new View[items.Count];
            }

            if (_cards[index] == null)
            {
                _cards[index] = CreateCard(items[index]);
            }

            Content = _cards[index];
            ItemAppearing?.Invoke(this, new ItemAppearingEventArgs());
        }

        private View CreateCard(object item)
        {
            var template = ItemTemplate;
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            if (template == null)
            {
                // Without a template, an item that is a view is its own card.
                return item as View;
            }

            var card = (View)template.CreateContent();
            card.BindingContext = item;
            return card;
        }

        private static void OnCardsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var carousel = (CarouselView)bindable;
            carousel._cards = Array.Empty<View>();
            carousel.ShowSelectedCard();
        }

        private static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((CarouselView)bindable).ShowSelectedCard();
        }
    }
}
