/*
 * Builds a horizontal row of six control-panel keys whose label text, LED state, commands and
 * permission state all bind by path to the page's binding context. CreateKey stacks one label per
 * bound path and wires every key to KeyDownCommand. BindPermission adds opacity and enabled
 * bindings to two of the keys. The shared converter hides labels whose bound text is null or
 * empty.
 */
using ZenteTro.Controls;
using ZenteTro.ViewModels;
using System;
using System.Globalization;
using GalaSoft.MvvmLight.Messaging;
using ZenteTro.Models;
using Xamarin.Forms;

namespace ZenteTro.Views.Phone.Parts
{
  public partial class StationViewHorizontalPage : ContentPage
  {
    /// <summary>
    /// One static converter instance is reused by every label binding that hides empty lines.
    /// </summary>
    private static readonly IValueConverter HasText = new HasTextConverter();

    private View CreateStationKeys()
    {
      var keys = new StackLayout { Orientation = StackOrientation.Horizontal };

      // The first key's LED uses index 14, and its labels stay visible even when their text is
      // empty.
      keys.Children.Add(CreateKey(14, false,
        nameof(StationControlPanelViewModel.Erkundung1),
        nameof(StationControlPanelViewModel.Verzogerung1)));

      var exploreKey = CreateKey(15, true,
        nameof(StationControlPanelViewModel.Erkundung1),
        nameof(StationControlPanelViewModel.Erkundung2));
      // Only this key gets a key-up command; the other keys report key down only.
      exploreKey.SetBinding(ControlPanelButton.KeyUpCommandProperty, nameof(StationControlPanelViewModel.KeyUpCommand));
      BindPermission(exploreKey);
      keys.Children.Add(exploreKey);

      var buzzerKey = CreateKey(16, true,
        nameof(StationControlPanelViewModel.SummerRuck1),
        nameof(StationControlPanelViewModel.SummerRuck2),
        nameof(StationControlPanelViewModel.SummerRuck3));
      BindPermission(buzzerKey);
      keys.Children.Add(buzzerKey);

      keys.Children.Add(CreateKey(null, true,
        nameof(StationControlPanelViewModel.AnlageAlarm1),
        nameof(StationControlPanelViewModel.AnlageAlarm2),
        nameof(StationControlPanelViewModel.AnlageAlarm3)));

      // This key has no LED and no lines, so its content is an empty stack, but it still gets
      // KeyDownCommand.
      keys.Children.Add(CreateKey(null, false));

      keys.Children.Add(CreateKey(null, true,
        nameof(StationControlPanelViewModel.Ortsinfo1),
        nameof(StationControlPanelViewModel.Ortsinfo2)));

      return keys;
    }

    /// <summary>
    /// Each entry in lines becomes a binding path on a new label. A null ledIndex skips the LED
    /// binding; for example, 15 yields the path "StationLeds.StationLedModels[15].State".
    /// </summary>
    private static ControlPanelButton CreateKey(int? ledIndex, bool hideEmptyLines, params string[] lines)
    {
      var stack = new StackLayout();
      foreach (var path in lines)
      {
        var label = new Label();
        label.SetBinding(Label.TextProperty, path);
        if (hideEmptyLines)
          label.SetBinding(VisualElement.IsVisibleProperty, new Binding(path, BindingMode.Default, HasText));
        stack.Children.Add(label);
      }

      var key = new ControlPanelButton { Content = stack };
      if (ledIndex.HasValue)
        key.SetBinding(ControlPanelButton.LedStateProperty, $"StationLeds.StationLedModels[{ledIndex.Value}].State");
      key.SetBinding(ControlPanelButton.KeyDownCommandProperty, nameof(StationControlPanelViewModel.KeyDownCommand));
      return key;
    }

    private static void BindPermission(ControlPanelButton key)
    {
      key.SetBinding(VisualElement.OpacityProperty, nameof(StationControlPanelViewModel.PermissionOpacity));
      key.SetBinding(VisualElement.IsEnabledProperty, nameof(StationControlPanelViewModel.PermissionEnabled));
    }

    private class HasTextConverter : IValueConverter
    {
      public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
      {
        // The as cast turns any non-string value into null, so only non-empty strings give true.
        return !string.IsNullOrEmpty(value as string);
      }

      public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
      {
        return null;
      }
    }
  }
}
