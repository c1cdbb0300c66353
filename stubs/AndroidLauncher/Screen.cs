// The device's screen and finger as plain text, standing in for what Android and the Xamarin.Forms
// renderers draw and for the touches on them. After each change on the main thread it prints the
// top activity, its visible elements numbered in order: for a Xamarin.Forms activity the page on
// top (title and toolbar items, labels, entries, buttons, switches, pickers, boxes (lamps) with their
// colour, images (a stream one loaded), a PDF viewer's pages, zoom and text lines, list and table rows
// built from their items, open drawers' content), for another activity its views; a dialog that the
// app raised is printed instead, with its buttons. Commands (Help) name an element by its number and
// raise the events that a renderer raises; device inputs go in through the stand-ins' ways in.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Service.Notification;
using Android.Views;
using Android.Widget;
using FaulandCc.XF.GesturePatternView;
using Plugin.CurrentActivity;
using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;
using Plugin.Geolocator;
using Plugin.PushNotification;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;
using AButton = Android.Widget.Button;
using AView = Android.Views.View;
using Application = Xamarin.Forms.Application;
using Button = Xamarin.Forms.Button;
using Color = Xamarin.Forms.Color;
using CarouselView = PanCardView.CarouselView;
using ListView = Xamarin.Forms.ListView;
using Switch = Xamarin.Forms.Switch;
using View = Xamarin.Forms.View;

namespace AndroidLauncher
{
    internal sealed class Screen
    {
        public const string Help = "commands: tap N, type N text, toggle N, pick N value, back, notifications, open N, action N M, "
            + "push key=value ..., gps LAT LON, finger ok|fail|cancel, gesture 1-2-3..., screen, quit";

        private const int TICK_MILLIS = 250;

        private readonly Handler _main;
        private readonly List<object> _dialogs = new List<object>();
        private readonly HashSet<object> _appeared = new HashSet<object>();
        private readonly Dictionary<object, View> _itemViews = new Dictionary<object, View>();
        private readonly Dictionary<ItemsView, int> _reached = new Dictionary<ItemsView, int>();
        private List<Line> _lines = new List<Line>();
        private List<Line> _drawing;
        private string _shown;

        public Screen(Handler main)
        {
            _main = main;
        }

        /// <summary>
        /// Takes the app's dialogs as the platform does and draws the screen from now on.
        /// </summary>
        public void Start()
        {
            MessagingCenter.Subscribe<Page, AlertArguments>(this, Page.AlertSignalName, (page, alert) => _main.Post(() => _dialogs.Add(alert)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(this, Page.ActionSheetSignalName, (page, sheet) => _main.Post(() => _dialogs.Add(sheet)));
            // From here the screen is redrawn every 250 ms on the main thread, not on layout or
            // invalidation as on a device, so a change that no command caused, such as a timer's,
            // shows up within one tick.
            _main.PostDelayed(Tick, TICK_MILLIS);
            Console.WriteLine(Help);
        }

        /// <summary>
        /// Runs one command line, on the main thread.
        /// </summary>
        public void Run(string command)
        {
            Console.WriteLine("> " + command);
            Action action;
            try
            {
                action = Parse(command.Split(' ', 3));
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? " + e.Message);
                return;
            }

            action();
            Render(false);
        }

        private Action Parse(string[] words)
        {
            string text = words.Length > 2 ? words[2] : string.Empty;
            switch (words[0])
            {
                case "tap":
                case "toggle":
                    return At(words).Tap ?? throw new ArgumentException($"nothing to {words[0]} at {words[1]}");
                case "type":
                case "pick":
                    return (At(words).Set ?? throw new ArgumentException($"nothing to {words[0]} at {words[1]}"))(text);
                case "back":
                    return Back;
                case "screen":
                    return () => Render(true);
                case "notifications":
                    return ShowNotifications;
                case "open":
                    StatusBarNotification opened = NotificationAt(words);
                    return () => Open(opened);
                case "action":
                    Notification.Action[] actions = NotificationAt(words).Notification.Actions ?? new Notification.Action[0];
                    int index = int.Parse(text, CultureInfo.InvariantCulture) - 1;
                    PendingIntent intent = index >= 0 && index < actions.Length ? actions[index].ActionIntent : throw new ArgumentException($"no action {text}");
                    return intent.Send;
                case "push":
                    Dictionary<string, string> data = PushData(string.Join(" ", words.Skip(1)));
                    // Firebase delivers a push on a thread of its own.
                    return () => new Thread(() => PushNotificationManager.Deliver(data)).Start();
                case "gps":
                    double latitude = double.Parse(words[1], CultureInfo.InvariantCulture);
                    double longitude = double.Parse(text, CultureInfo.InvariantCulture);
                    return () => ((GeolocatorImplementation)CrossGeolocator.Current).SetPosition(latitude, longitude);
                case "finger":
                    var answers = new Dictionary<string, FingerprintAuthenticationResultStatus>
                    {
                        ["ok"] = FingerprintAuthenticationResultStatus.Succeeded,
                        ["fail"] = FingerprintAuthenticationResultStatus.Failed,
                        ["cancel"] = FingerprintAuthenticationResultStatus.Canceled
                    };
                    FingerprintAuthenticationResultStatus status = answers.TryGetValue(words.ElementAtOrDefault(1) ?? string.Empty, out var found) ? found : throw new ArgumentException("finger ok|fail|cancel");
                    return () => Console.WriteLine(((FingerprintImplementation)CrossFingerprint.Current).Answer(status) ? "fingerprint answered" : "no fingerprint prompt is open");
                case "gesture":
                    var pad = (GesturePatternView)(_lines.FirstOrDefault(l => l.Target is GesturePatternView)?.Target ?? throw new ArgumentException("no gesture pad shown"));
                    int[] points = words[1].Split('-').Select(p => int.Parse(p, CultureInfo.InvariantCulture)).ToArray();
                    return () => pad.DrawPattern(points);
                default:
                    throw new ArgumentException(Help);
            }
        }

        private Line At(string[] words)
        {
            int number = int.Parse(words.ElementAtOrDefault(1) ?? string.Empty, CultureInfo.InvariantCulture);
            return number >= 1 && number <= _lines.Count ? _lines[number - 1] : throw new ArgumentException($"no element {number} on the screen");
        }

        private void Back()
        {
            if (_dialogs.Count > 0 && CrossCurrentActivity.Current.Activity is FormsAppCompatActivity)
            {
                Answer(_dialogs[_dialogs.Count - 1], null);
                return;
            }

            CrossCurrentActivity.Current.Activity?.OnBackPressed();
        }

        /// <summary>
        /// Closes a dialog with the button pressed; no button (back) cancels it.
        /// </summary>
        private void Answer(object dialog, string button)
        {
            _dialogs.Remove(dialog);
            if (dialog is AlertArguments alert)
            {
                alert.SetResult(button != null && button == alert.Accept);
            }
            else
            {
                ((ActionSheetArguments)dialog).SetResult(button);
            }
        }

        private void Tick()
        {
            Render(false);
            _main.PostDelayed(Tick, TICK_MILLIS);
        }

        /// <summary>
        /// Draws the screen and prints it when it differs from the one printed last (or always).
        /// </summary>
        private void Render(bool always)
        {
            _drawing = new List<Line>();
            var screen = new StringBuilder($"== {Draw()} =={Environment.NewLine}");
            for (int i = 0; i < _drawing.Count; i++)
            {
                screen.AppendLine($"[{i + 1}] {_drawing[i].Text}");
            }

            _lines = _drawing;
            if (always || screen.ToString() != _shown)
            {
                _shown = screen.ToString();
                Console.Write(_shown);
            }
        }

        private string Draw()
        {
            Activity activity = CrossCurrentActivity.Current.Activity;
            // Dialogs stay in the list while another activity is on top and show again when a
            // Forms activity returns; only the newest is drawn, in place of the page.
            object dialog = activity is FormsAppCompatActivity ? _dialogs.LastOrDefault() : null;
            if (dialog is AlertArguments alert)
            {
                DrawDialog(alert.Title, alert.Message);
                foreach (string button in new[] { alert.Accept, alert.Cancel }.Where(b => b != null))
                {
                    Add("button: " + button, alert, () => Answer(alert, button));
                }

                return "alert";
            }

            if (dialog is ActionSheetArguments sheet)
            {
                DrawDialog(sheet.Title, null);
                foreach (string button in new[] { sheet.Destruction }.Concat(sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Cancel }).Where(b => b != null))
                {
                    Add("button: " + button, sheet, () => Answer(sheet, button));
                }

                return "action sheet";
            }

            if (activity is FormsAppCompatActivity)
            {
                return DrawPage(Application.Current?.MainPage);
            }

            if (activity == null)
            {
                return "home screen";
            }

            DrawView(activity.Window.DecorView);
            return activity.GetType().Name;
        }

        private void DrawDialog(string title, string message)
        {
            foreach (string text in new[] { title, message }.Where(t => !string.IsNullOrEmpty(t)))
            {
                Add(text, null);
            }
        }

        private void DrawView(AView view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                return;
            }

            if (view is TextView textView && !string.IsNullOrEmpty(textView.Text))
            {
                Add((view is AButton ? "button: " : string.Empty) + textView.Text, view, () => view.PerformClick());
            }

            for (int i = 0; view is ViewGroup group && i < group.ChildCount; i++)
            {
                DrawView(group.GetChildAt(i));
            }
        }

        private string DrawPage(Page page)
        {
            IReadOnlyList<Page> modals = page?.Navigation.ModalStack;
            page = modals != null && modals.Count > 0 ? modals[modals.Count - 1] : page;
            bool bar = false;
            while (page is NavigationPage navigationPage)
            {
                page = navigationPage.CurrentPage;
                bar = page != null && NavigationPage.GetHasNavigationBar(page);
            }

            if (page == null)
            {
                return "no page";
            }

            // Toolbar items are listed only under a navigation bar and only by Priority; secondary
            // items appear with the primary ones, with no overflow menu as Android gives them.
            foreach (ToolbarItem item in bar ? page.ToolbarItems.OrderBy(t => t.Priority) : Enumerable.Empty<ToolbarItem>())
            {
                Enable(Add($"toolbar: {item.Text} {Image(item.IconImageSource)}".TrimEnd(), item, () => ((IMenuItemController)item).Activate()), item.IsEnabled);
            }

            Walk(page, null);
            return page.GetType().Name + (bar && !string.IsNullOrEmpty(page.Title) ? $" \"{page.Title}\"" : string.Empty);
        }

        /// <summary>
        /// Draws a visible element and what it holds; a tap on a line that has no action of its own
        /// goes to the row or tap-gesture element around it.
        /// </summary>
        private void Walk(Element element, Action tap)
        {
            if (element is VisualElement visual)
            {
                if (!visual.IsVisible)
                {
                    return;
                }

                // Drawn, as by a renderer: the element may now lay out and raise its dialogs.
                visual.IsPlatformEnabled = true;
            }

            var gestures = (element as View)?.GestureRecognizers.OfType<TapGestureRecognizer>().ToList();
            if (gestures?.Count > 0)
            {
                Action tapped = () => gestures.ForEach(g => g.SendTapped((View)element));
                Row(element, tapped, "tap: ", () => Show(element, tapped));
            }
            else
            {
                Show(element, tap);
            }
        }

        private void Show(Element element, Action tap)
        {
            switch (element)
            {
                case Label label:
                    string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        Add(text, label, tap);
                    }

                    return;
                case Button button:
                    string caption = string.IsNullOrEmpty(button.Text) ? Image(button.ImageSource) : button.Text;
                    Enable(Add(string.IsNullOrEmpty(caption) ? "button" : "button: " + caption, button, () =>
                    {
                        button.SendPressed();
                        button.SendReleased();
                        button.SendClicked();
                    }), button.IsEnabled);
                    return;
                case Entry entry:
                    string shown = entry.IsPassword ? new string('*', entry.Text?.Length ?? 0) : entry.Text;
                    // Typing sets the whole text in one step and then raises Completed at once,
                    // where the Android renderer updates Text on each keystroke and raises
                    // Completed only on the keyboard's done action.
                    Enable(Add("entry: " + Hint(shown, entry.Placeholder), entry, tap, value => () =>
                    {
                        entry.SetValueFromRenderer(Entry.TextProperty, value);
                        entry.SendCompleted();
                    }), entry.IsEnabled);
                    return;
                case SearchBar search:
                    // Likewise the whole query is set at once and the search button is pressed
                    // right after, with none of the intermediate text changes that a keyboard
                    // would make.
                    Enable(Add("search: " + Hint(search.Text, search.Placeholder), search, tap, value => () =>
                    {
                        search.SetValueFromRenderer(SearchBar.TextProperty, value);
                        search.OnSearchButtonPressed();
                    }), search.IsEnabled);
                    return;
                case Switch toggle:
                    Enable(Add("switch: " + (toggle.IsToggled ? "on" : "off"), toggle, () => toggle.SetValueFromRenderer(Switch.IsToggledProperty, !toggle.IsToggled)), toggle.IsEnabled);
                    return;
                case Picker picker:
                    string selected = picker.SelectedIndex >= 0 && picker.SelectedIndex < picker.Items.Count ? picker.Items[picker.SelectedIndex] : null;
                    // No choice dialog opens as on Android: the value picks an item by its text,
                    // ignoring case, or else by its 1-based position; with items A, B and C, both
                    // "b" and "2" select index 1, and a name match wins over a number.
                    Enable(Add($"picker: {Hint(selected, picker.Title)}  [{string.Join(" | ", picker.Items)}]", picker, tap, value =>
                    {
                        int index = picker.Items.ToList().FindIndex(i => string.Equals(i, value, StringComparison.OrdinalIgnoreCase));
                        index = index >= 0 ? index : int.TryParse(value, out int number) && number >= 1 && number <= picker.Items.Count ? number - 1 : throw new ArgumentException($"no choice {value}");
                        return () => picker.SetValueFromRenderer(Picker.SelectedIndexProperty, index);
                    }), picker.IsEnabled);
                    return;
                case DatePicker date:
                    // No calendar dialog: the text is parsed with the invariant culture, and any
                    // time of day in it is dropped by .Date.
                    Enable(Add("date: " + date.Date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), date, tap, value =>
                    {
                        DateTime day = DateTime.Parse(value, CultureInfo.InvariantCulture).Date;
                        return () => date.SetValueFromRenderer(DatePicker.DateProperty, day);
                    }), date.IsEnabled);
                    return;
                case TimePicker time:
                    Enable(Add("time: " + time.Time.ToString(@"hh\:mm", CultureInfo.InvariantCulture), time, tap, value =>
                    {
                        TimeSpan of = TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                        return () => time.SetValueFromRenderer(TimePicker.TimeProperty, of);
                    }), time.IsEnabled);
                    return;
                case Image image:
                    if (image.Source != null)
                    {
                        Add("image: " + Image(image.Source), image, tap);
                    }

                    return;
                case BoxView box:
                    // A renderer fills the box with its colour, or with the background colour when it has none.
                    Color fill = box.Color != Color.Default ? box.Color : box.BackgroundColor;
                    Add("lamp: " + (fill != Color.Default ? fill : Color.Transparent).ToHex(), box, tap);
                    return;
                case SfPdfViewer viewer:
                    if (viewer.PageCount > 0)
                    {
                        Add($"pdf: {viewer.PageCount} page(s), zoom {viewer.ZoomPercentage.ToString(CultureInfo.InvariantCulture)}%", viewer, tap);
                        foreach (string line in viewer.TextLines)
                        {
                            Add(line, viewer, tap);
                        }
                    }

                    return;
                case ActivityIndicator indicator:
                    if (indicator.IsRunning)
                    {
                        Add("(busy)", indicator, tap);
                    }

                    return;
                case GesturePatternView pad:
                    Add($"gesture pad {pad.HorizontalTouchPoints}x{pad.VerticalTouchPoints}: {pad.GesturePatternValue}", pad, tap);
                    return;
                case ListView list:
                    ShowList(list);
                    return;
                case TableView table:
                    ShowTable(table);
                    return;
                case ItemsView items:
                    ShowItems(items);
                    return;
                case CarouselView carousel:
                    Add($"card {carousel.SelectedIndex + 1} of {carousel.ItemsSource?.Count ?? 0}", carousel, tap, value =>
                    {
                        int card = int.Parse(value, CultureInfo.InvariantCulture) - 1;
                        if (card < 0 || card >= (carousel.ItemsSource?.Count ?? 0))
                        {
                            throw new ArgumentException($"no card {value}");
                        }

                        return () => carousel.SetValueFromRenderer(CarouselView.SelectedIndexProperty, card);
                    });
                    break;
                case RefreshView refresh when refresh.IsRefreshing:
                    Add("(refreshing)", refresh, tap);
                    break;
            }

            foreach (Element child in ((IElementController)element).LogicalChildren.ToList())
            {
                Walk(child, tap);
            }
        }

        private void ShowList(ListView list)
        {
            if (list.IsRefreshing)
            {
                Add("(refreshing)", list, null);
            }

            ITemplatedItemsList<Cell> rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            for (int i = 0; i < rows.Count; i++)
            {
                int index = i;
                if (!list.IsGroupingEnabled)
                {
                    Cell cell = rows[index];
                    ShowCell(cell, list, () => list.NotifyRowTapped(index, cell));
                    continue;
                }

                ITemplatedItemsList<Cell> group = rows.GetGroup(index);
                ShowCell(group.HeaderContent, list, null, string.Empty);
                for (int j = 0; j < group.Count; j++)
                {
                    int inGroup = j;
                    Cell cell = group[inGroup];
                    ShowCell(cell, list, () => list.NotifyRowTapped(index, inGroup, cell));
                }
            }
        }

        private void ShowTable(TableView table)
        {
            ITableModel model = ((ITableViewController)table).Model;
            for (int s = 0; s < model.GetSectionCount(); s++)
            {
                if (!string.IsNullOrWhiteSpace(model.GetSectionTitle(s)))
                {
                    Add(model.GetSectionTitle(s), table, null);
                }

                for (int r = 0; r < model.GetRowCount(s); r++)
                {
                    int section = s, row = r;
                    ShowCell(model.GetCell(section, row), null, () => model.RowSelected(section, row));
                }
            }
        }

        private void ShowItems(ItemsView items)
        {
            var source = (items.ItemsSource ?? Enumerable.Empty<object>()).Cast<object>().ToList();
            foreach (object item in source)
            {
                // Every item is drawn, and each gets its view once: it is kept in _itemViews
                // across draws and added as a logical child of the ItemsView, where a
                // CollectionView on Android makes views only for items on screen and recycles
                // them. The cache is keyed by the item, so items that are Equal share one view.
                if (!_itemViews.TryGetValue(item, out View view))
                {
                    DataTemplate template = items.ItemTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, items) : items.ItemTemplate;
                    view = template?.CreateContent() as View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    items.AddLogicalChild(view);
                    _itemViews[item] = view;
                }

                // A tap selects only in a selectable view whose SelectionMode is not None, and
                // even in Multiple mode it sets SelectedItem, not SelectedItems as the Android
                // renderer does.
                Action tap = items is SelectableItemsView selectable && selectable.SelectionMode != SelectionMode.None
                    ? () => selectable.SetValueFromRenderer(SelectableItemsView.SelectedItemProperty, item)
                    : (Action)null;
                Row(item, tap, "row: ", () => Walk(view, tap));
            }

            // All items are drawn, as if scrolled to the end: the threshold is reached once a count.
            if (items.RemainingItemsThreshold >= 0 && source.Count > 0 && (!_reached.TryGetValue(items, out int count) || count != source.Count))
            {
                _reached[items] = source.Count;
                items.SendRemainingItemsThresholdReached();
            }
        }

        /// <summary>
        /// Draws a list or table row; a list row appears to the list the first time it is drawn.
        /// </summary>
        private void ShowCell(Cell cell, ListView list, Action tap, string kind = "row: ")
        {
            // ItemAppearing is raised only once per BindingContext (or per cell when it has none),
            // even if the row is dropped and drawn again or two rows share one context, where
            // Android's ListView raises it each time a row scrolls into view.
            if (list != null && _appeared.Add(cell.BindingContext ?? cell))
            {
                list.SendCellAppearing(cell);
            }

            tap = cell.IsEnabled ? tap : null;
            switch (cell)
            {
                case ViewCell viewCell:
                    Row(cell, tap, kind, () => Walk(viewCell.View, tap));
                    break;
                case TextCell textCell:
                    Add(kind + textCell.Text + (string.IsNullOrEmpty(textCell.Detail) ? string.Empty : " | " + textCell.Detail), cell, tap);
                    break;
            }

            // Context actions are listed under every row with no long press, where Android shows
            // them only in the action mode that a long press opens.
            foreach (MenuItem item in cell.HasContextActions ? cell.ContextActions : Enumerable.Empty<MenuItem>())
            {
                Add("  hold: " + item.Text, item, () => ((IMenuItemController)item).Activate());
            }
        }

        /// <summary>
        /// Draws a row: when it holds only texts that a tap on it reaches, as one line.
        /// </summary>
        private void Row(object target, Action tap, string kind, Action draw)
        {
            int first = _drawing.Count;
            draw();
            List<Line> inner = _drawing.GetRange(first, _drawing.Count - first);
            if (inner.All(l => l.Tap == tap && l.Set == null))
            {
                _drawing.RemoveRange(first, inner.Count);
                Add(kind + string.Join(" | ", inner.Select(l => l.Text)), target, tap);
                return;
            }

            inner.ForEach(l => l.Text = "  " + l.Text);
            _drawing.Insert(first, new Line { Text = kind.TrimEnd(' ', ':'), Target = target, Tap = tap });
        }

        private void ShowNotifications()
        {
            StatusBarNotification[] shown = Notifications();
            var shade = new StringBuilder($"== notifications: {shown.Length} =={Environment.NewLine}");
            for (int i = 0; i < shown.Length; i++)
            {
                Notification notification = shown[i].Notification;
                string text = notification.Extras.GetString(Notification.ExtraBigText) ?? notification.Extras.GetString(Notification.ExtraText);
                shade.AppendLine($"[{i + 1}] {notification.Extras.GetString(Notification.ExtraTitle)}: {text} (channel {notification.ChannelId})");
                for (int a = 0; a < (notification.Actions?.Length ?? 0); a++)
                {
                    shade.AppendLine($"    action {a + 1}: {notification.Actions[a].Title}");
                }
            }

            Console.Write(shade.ToString());
        }

        /// <summary>
        /// A tap on a notification in the shade: its content intent goes out, and an auto-cancel
        /// notification leaves the shade.
        /// </summary>
        private static void Open(StatusBarNotification shown)
        {
            shown.Notification.ContentIntent?.Send();
            if (shown.Notification.Flags.HasFlag(NotificationFlags.AutoCancel))
            {
                Manager().Cancel(shown.Id);
            }
        }

        private static StatusBarNotification NotificationAt(string[] words)
        {
            int number = int.Parse(words.ElementAtOrDefault(1) ?? string.Empty, CultureInfo.InvariantCulture);
            StatusBarNotification[] shown = Notifications();
            return number >= 1 && number <= shown.Length ? shown[number - 1] : throw new ArgumentException($"no notification {number}");
        }

        private static StatusBarNotification[] Notifications()
        {
            return Manager()?.GetActiveNotifications() ?? throw new ArgumentException("the app is not running");
        }

        private static NotificationManager Manager()
        {
            return (NotificationManager)Android.App.Application.Context?.GetSystemService(Android.Content.Context.NotificationService);
        }

        private static Dictionary<string, string> PushData(string text)
        {
            var data = new Dictionary<string, string>();
            string key = null;
            foreach (string word in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                int split = word.IndexOf('=');
                if (split > 0)
                {
                    key = word.Substring(0, split);
                    data[key] = word.Substring(split + 1);
                }
                else
                {
                    data[key ?? throw new ArgumentException("push key=value ...")] += " " + word;
                }
            }

            return data;
        }

        private static string Hint(string text, string placeholder)
        {
            return !string.IsNullOrEmpty(text) ? text : string.IsNullOrEmpty(placeholder) ? string.Empty : $"({placeholder})";
        }

        private static string Image(ImageSource source)
        {
            return source is FileImageSource file ? file.File : source is UriImageSource uri ? uri.Uri?.ToString() : source is StreamImageSource stream ? Loaded(stream) : source != null ? "image" : string.Empty;
        }

        /// <summary>
        /// Loads a stream source as a renderer does: a PNG shows with its size, anything else with its length.
        /// </summary>
        private static string Loaded(StreamImageSource source)
        {
            using (Stream stream = source.Stream(CancellationToken.None).Result)
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                byte[] bytes = memory.ToArray();
                // Only the header is read, not the picture: the 8-byte PNG signature, then the
                // IHDR chunk's big-endian width at byte 16 and height at byte 20, hence at least
                // 24 bytes; a file with a valid header but a broken body still shows its size.
                bool png = bytes.Length >= 24 && Encoding.Latin1.GetString(bytes, 0, 8) == "\u0089PNG\r\n\u001A\n";
                return png ? $"PNG {BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16))}x{BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20))}" : $"{bytes.Length} bytes";
            }
        }

        private static void Enable(Line line, bool enabled)
        {
            if (!enabled)
            {
                line.Text += " (disabled)";
                line.Tap = null;
                line.Set = null;
            }
        }

        private Line Add(string text, object target, Action tap = null, Func<string, Action> set = null)
        {
            var line = new Line { Text = text, Target = target, Tap = tap, Set = set };
            _drawing.Add(line);
            return line;
        }

        private sealed class Line
        {
            public string Text { get; set; }

            public object Target { get; set; }

            public Action Tap { get; set; }

            public Func<string, Action> Set { get; set; }
        }
    }
}
