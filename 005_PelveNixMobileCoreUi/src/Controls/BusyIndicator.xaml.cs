/*
 * A busy overlay that is shown only while IsBusy is true, with an activity indicator, a text label
 * and an optional cancel button built in XAML. Each public property is backed by a bindable
 * property whose change callback pushes the value onto the named child controls, so values set
 * from code and values set through bindings have the same effect. While busy, the toolbar items of
 * the nearest enclosing page are taken off and kept in a static table shared by every instance,
 * then put back when busy ends. Tapping cancel runs CancelCommand only if AllowCancel is true at
 * that moment.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace PelveNix.Mobile.Core.Ui.Controls
{
    public partial class BusyIndicator : ContentView
    {
        #region Constructors

        public BusyIndicator()
        {
            // InitializeComponent must run first so the XAML child controls exist; IsBusy defaults
            // to false, so the view starts hidden.
            InitializeComponent();
            IsVisible = IsBusy;
        }

        #endregion

        #region Properties

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        /// <summary>
        /// Wrapped in a Command and given to the cancel tap recognizer; AllowCancel is read on each
        /// tap, so turning it off later stops execution even though the recognizer stays wired, and
        /// CancelCommand is executed with a null parameter.
        /// </summary>
        void ExecuteCancel()
        {
            if (AllowCancel)
                CancelCommand?.Execute(null);
        }

        public bool AllowCancel
        {
            get => (bool)GetValue(AllowCancelProperty);
            set => SetValue(AllowCancelProperty, value);
        }

        public string CancelText
        {
            get => (string)GetValue(CancelTextProperty);
            set => SetValue(CancelTextProperty, value);
        }

        public Color IndicatorColor
        {
            get => (Color)GetValue(IndicatorColorProperty);
            set => SetValue(IndicatorColorProperty, value);
        }

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set
            {
                // Both this setter and the change callback set IsVisible; this copy also covers
                // setting the same value again, when no change callback fires.
                SetValue(IsBusyProperty, value);
                IsVisible = value;
            }
        }
        public string IsBusyText
        {
            get => (string)GetValue(IsBusyTextProperty);
            set
            {
                // Label text and layout are refreshed here; the change callback calls this setter,
                // so bound values take the same path, and the repeated SetValue with an equal
                // value raises no further change.
                SetValue(IsBusyTextProperty, value);
                ActivityIndicatorLabel.Text = value;
                InvalidateLayout();
            }
        }

        #endregion

        #region BindableProperties

        public static readonly BindableProperty CancelCommandProperty = BindableProperty.Create(
            nameof(CancelCommand),
            typeof(ICommand),
            typeof(BusyIndicator),
            propertyChanged: (bindable, oldValue, value) =>
            {
                var view = bindable as BusyIndicator;
                // A new Command is made on every change, but it only calls ExecuteCancel, which
                // reads the current CancelCommand when tapped.
                if (view != null)
                    view._cancelTapRecognizer.Command = new Command(view.ExecuteCancel);
            });


        public static readonly BindableProperty AllowCancelProperty = BindableProperty.Create(
            nameof(AllowCancel),
            typeof(bool),
            typeof(BusyIndicator),
            propertyChanged: (bindable, oldValue, value) =>
            {
                var view = bindable as BusyIndicator;
                // The cancel button is visible only for a true value; any other value hides it.
                if (view != null)
                    view._cancelButton.IsVisible = value is bool && (bool)value;
            });

        public static readonly BindableProperty CancelTextProperty = BindableProperty.Create(
            nameof(CancelText),
            typeof(string),
            typeof(BusyIndicator),
            propertyChanged: (bindable, oldValue, value) =>
            {
                var view = bindable as BusyIndicator;
                if (view != null)
                    view._cancelButtonLabel.Text = value as string;
            });

        public static readonly BindableProperty IndicatorColorProperty = BindableProperty.Create<BusyIndicator, Color>(
            s => s.IndicatorColor,
            Color.Blue,
            BindingMode.TwoWay,
            propertyChanged: (bindable, value, newValue) =>
            {
                var view = bindable as BusyIndicator;
                // One colour goes to the spinner, label, cancel button border and cancel text so
                // they always match.
                if (view != null)
                {
                    view.ActivityIndicatorControl.Color = newValue;
                    view.ActivityIndicatorLabel.TextColor = newValue;
                    view._cancelButton.BorderColor = newValue;
                    view._cancelButtonLabel.TextColor = newValue;
                }
            });

        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create<BusyIndicator, bool>(
            s => s.IsBusy,
            false,
            BindingMode.TwoWay,
            propertyChanged: (bindable, value, newValue) =>
            {
                var view = bindable as BusyIndicator;
                if (view != null)
                {
                    // A value set through a binding calls SetValue but not the property setter.
                    // IsVisible is kept in step here.
                    view.IsVisible = newValue;

                    // Climbs the parent chain to the nearest Page; if the view is not yet inside a
                    // page, the loop ends at null and the toolbar is left alone.
                    var parent = view.Parent;
                    while (parent != null)
                    {
                        if (parent is Page)
                            break;
                        parent = parent.Parent;
                    }

                    if (parent != null)
                    {
                        var actualParent = parent as Page;
                        if (actualParent != null)
                        {
                            // IsBusy already holds newValue here, because the callback runs after
                            // SetValue.
                            if (view.IsBusy)
                            {
                                // While busy, the page's toolbar items are stored and removed so
                                // none can be tapped. A list that another busy indicator on the
                                // page stored is kept while the toolbar is empty; otherwise it is
                                // cleared first so only the items now shown are stored.
                                if (!_hiddenToolbarItems.ContainsKey(actualParent))
                                    _hiddenToolbarItems[actualParent] = new List<ToolbarItem>();
                                else if (actualParent.ToolbarItems.Count > 0)
                                    _hiddenToolbarItems[actualParent].Clear();

                                _hiddenToolbarItems[actualParent].AddRange(actualParent.ToolbarItems);
                                actualParent.ToolbarItems.Clear();
                            }
                            else
                            {
                                // Items are restored only when the toolbar is still empty. If
                                // items were added while busy, the stored ones are not put back.
                                // Either way the page's entry is dropped, so the page is not kept.
                                if (_hiddenToolbarItems.ContainsKey(actualParent) && actualParent.ToolbarItems.Count == 0)
                                    foreach (var item in _hiddenToolbarItems[actualParent])
                                        actualParent.ToolbarItems.Add(item);
                                _hiddenToolbarItems.Remove(actualParent);
                            }
                        }
                    }
                     
                   
                }
            });

        public static readonly BindableProperty IsBusyTextProperty = BindableProperty.Create<BusyIndicator, string>(
            s => s.IsBusyText,
            "Please wait...",
            BindingMode.TwoWay,
            propertyChanged: (bindable, value, newValue) =>
            {
                var view = bindable as BusyIndicator;
                if (view != null)
                    view.IsBusyText = newValue;
            });

        /// <summary>
        /// Static, so shared by all BusyIndicator instances and keyed by page; an entry lives from
        /// the start of busy until busy ends on that same page.
        /// </summary>
        static Dictionary<Page, List<ToolbarItem>> _hiddenToolbarItems = new Dictionary<Page, List<ToolbarItem>>();
        #endregion
    }
}
