/*
 * Builds the phone station view's content in code: a row of swipeable cards plus a busy panel, all
 * bound by property name against the view's inherited binding context. BuildLayout creates seven
 * cards through CreateCard, which builds each card's pair of labels with CreateInfoLabel. Only the
 * first card also gets key buttons. The busy panel is appended to LayoutTopPart.
 * SwipeView_ItemAppearing moves SwipeView from manual to automatic refresh once an item appears.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ZenteTro.ViewModels;

namespace ZenteTro.Views.Phone.Parts
{
    public partial class StationViewVerticalPage : ContentView
    {
        #region Private Methods

        private void BuildLayout()
        {
            // The first card is kept in a variable so the key row can be added beneath its two
            // labels before it goes into the list.
            var ortsinfoCard = CreateCard(nameof(StationControlPanelViewModel.Ortsinfo1), nameof(StationControlPanelViewModel.Ortsinfo2));

            var keysLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
            // Two passes give four text-less buttons in the order down, up, down, up.
            for (var i = 0; i < 2; i++)
            {
                keysLayout.Children.Add(CreateKeyButton(nameof(StationControlPanelViewModel.KeyDownCommand)));
                keysLayout.Children.Add(CreateKeyButton(nameof(StationControlPanelViewModel.KeyUpCommand)));
            }
            ortsinfoCard.Children.Add(keysLayout);

            // List order is the card order in SwipeView, with the first card as its first item.
            SwipeView.ItemsSource = new List<View>
            {
                ortsinfoCard,
                CreateCard(nameof(StationControlPanelViewModel.Zusatzinfo1), nameof(StationControlPanelViewModel.Zusatzinfo2)),
                CreateCard(nameof(StationControlPanelViewModel.Alarme1), nameof(StationControlPanelViewModel.Alarme2)),
                CreateCard(nameof(StationControlPanelViewModel.Storungen1), nameof(StationControlPanelViewModel.Storungen2)),
                CreateCard(nameof(StationControlPanelViewModel.Abschaltung1), nameof(StationControlPanelViewModel.Abschaltung2)),
                CreateCard(nameof(StationControlPanelViewModel.Auslosung1), nameof(StationControlPanelViewModel.Auslosung2)),
                CreateCard(nameof(StationControlPanelViewModel.WeitereListen1), nameof(StationControlPanelViewModel.WeitereListen2))
            };

            var busyLayout = new StackLayout();
            // The panel's visibility follows IsBusy, so the always-running indicator, label and
            // cancel button show only while busy.
            busyLayout.SetBinding(IsVisibleProperty, nameof(StationControlPanelViewModel.IsBusy));
            busyLayout.Children.Add(new ActivityIndicator { IsRunning = true });

            var busyLabel = new Label();
            busyLabel.SetBinding(Label.TextProperty, nameof(StationControlPanelViewModel.IsBusyText));
            busyLayout.Children.Add(busyLabel);

            var cancelButton = new Button();
            cancelButton.SetBinding(Button.CommandProperty, nameof(StationControlPanelViewModel.ConnectionCancelCommand));
            cancelButton.SetBinding(Button.TextProperty, nameof(StationControlPanelViewModel.ConnectionCancelCommandText));
            busyLayout.Children.Add(cancelButton);

            LayoutTopPart.Children.Add(busyLayout);
        }

        private static StackLayout CreateCard(string firstProperty, string secondProperty)
        {
            var card = new StackLayout();

            // Tapping anywhere on any card runs KeyDownCommand, the same command as the down
            // buttons.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(StationControlPanelViewModel.KeyDownCommand));
            card.GestureRecognizers.Add(tap);

            card.Children.Add(CreateInfoLabel(firstProperty));
            card.Children.Add(CreateInfoLabel(secondProperty));

            return card;
        }

        private static Label CreateInfoLabel(string propertyName)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, propertyName);

            // The label hides only while its bound value equals an empty string; a null value
            // doesn't match, so the label stays visible but shows no text. When the value changes
            // again, the trigger releases and the label reappears.
            var trigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding(propertyName),
                Value = string.Empty
            };
            trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
            label.Triggers.Add(trigger);

            return label;
        }

        private static Button CreateKeyButton(string commandProperty)
        {
            var button = new Button();
            button.SetBinding(Button.CommandProperty, commandProperty);
            return button;
        }

        private void PanCardView_RefreshChanged(object sender, PanCardView.EventArgs.RefreshChangedEventArgs e)
        {
        }

        private void SwipeView_ItemAppearing(object sender, PanCardView.EventArgs.ItemAppearingEventArgs e)
        {
            // Once the mode is Automatic this check fails, so later item appearances leave the
            // mode alone.
            if (SwipeView.RefreshMode == PanCardView.RefreshMode.Manual)
                SwipeView.RefreshMode = PanCardView.RefreshMode.Automatic;
        }

        #endregion
    }
}
