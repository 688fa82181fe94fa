// Stands in for the phone and its renderer: it does the OS's part of starting an app (platform services, the
// platform head's DependencyService stand-ins, `new App()` and its start) and the renderer's part of showing it
// (the first Shell page is created, pages are enabled as on a device), prints the screen as text after each step
// and takes the user's taps and typing, NFC tags and barcodes as commands on stdin:
//   tap N | type N text | select N | back | outside | flyout | alert ANSWER | nfc UID | acr UID | scan CODE | keys TEXT | push KEY=VALUE... | ble ADDRESS NAME RSSI [HEX] | gps LAT LON | network on|off | photo PATH | file PATH | show | quit
// Start: dotnet run --project stubs/PhoneHost -- Time   (or Eco, Enrollment)
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    public static class Program
    {
        private static readonly TimeSpan Quiet = TimeSpan.FromMilliseconds(int.TryParse(Environment.GetEnvironmentVariable("PHONEHOST_QUIET_MS"), out var ms) ? ms : 700);
        private static readonly TimeSpan MaxWait = TimeSpan.FromSeconds(15);
        private static readonly Screen Screen = new Screen();
        private static UiThread _ui;
        private static AlertArguments _alert;
        private static ActionSheetArguments _actionSheet;
        private static PromptArguments _prompt;

        public static int Main(string[] args)
        {
            var appName = args.FirstOrDefault() ?? "Time";
            if (!Heads.Known.Contains(appName))
            {
                Console.Error.WriteLine($"usage: PhoneHost {string.Join("|", Heads.Known)}");
                return 2;
            }
            if (Environment.GetEnvironmentVariable("DORVORIX_OPENID") == null)
            {
                // The Microsoft and Google sign-in pages are served by the back end's stand-in.
                Environment.SetEnvironmentVariable("DORVORIX_OPENID", "http://127.0.0.1:5080/oidc/");
            }
            // Every HttpClient handler of the process asks this proxy its way, so the phone's network state reaches them all.
            System.Net.Http.HttpClient.DefaultProxy = new Network();
            _ui = Start(appName);
            Show();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                Console.WriteLine($"> {line}");
                if (line == "quit")
                {
                    break;
                }
                try
                {
                    _ui.Invoke(() => Execute(line));
                }
                catch (Exception e)
                {
                    Console.WriteLine($"! {e.InnerException?.Message ?? e.Message}");
                }
                Show();
            }
            return 0;
        }

        /// <summary>
        /// Starts the app as the phone's OS would and returns its UI thread.
        /// </summary>
        public static UiThread Start(string appName)
        {
            var ui = new UiThread();
            ui.Invoke(() =>
            {
                Device.PlatformServices = new HeadlessPlatformServices(ui);
                Device.Info = new HeadlessDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                DependencyService.Register<ISystemResourcesProvider, HeadlessSystemResources>();
                MessagingCenter.Subscribe<Page, AlertArguments>(ui, Page.AlertSignalName, (page, arguments) => _alert = arguments);
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(ui, Page.ActionSheetSignalName, (page, arguments) => _actionSheet = arguments);
                MessagingCenter.Subscribe<Page, PromptArguments>(ui, Page.PromptSignalName, (page, arguments) => _prompt = arguments);
                var app = Heads.CreateApp(appName);
                app.PageAppearing += (sender, page) => page.IsPlatformEnabled = true;
                if (app.MainPage != null)
                {
                    app.MainPage.IsPlatformEnabled = true;
                }
                app.SendStart();
            });
            ui.WaitIdle(Quiet, MaxWait);
            return ui;
        }

        /// <summary>
        /// Prints the screen once the app has settled: the UI thread is quiet and no busy indicator runs.
        /// </summary>
        private static void Show()
        {
            var end = DateTime.UtcNow + MaxWait;
            string text = null;
            var appeared = false;
            do
            {
                _ui.WaitIdle(Quiet, MaxWait);
                try
                {
                    _ui.Invoke(() =>
                    {
                        CreateShellContent();
                        appeared = SendAppearance();
                        text = Screen.Render(CurrentPage(), Application.Current?.MainPage as Shell, Pending());
                    });
                }
                catch (Exception e)
                {
                    // On a phone the app would stop here; the host shows the fault and stays.
                    text = $"! the app failed: {e.InnerException?.InnerException?.InnerException ?? e.InnerException ?? e}\n";
                    break;
                }
            }
            while ((appeared || Screen.Busy || Screen.Loaded) && DateTime.UtcNow < end);
            Console.Write(text);
            Console.Out.Flush();
        }

        private static Page _shownPage;

        /// <summary>
        /// A renderer tells the page it brings on screen that it appears and the one it hides that it
        /// disappears (popups tell their own). True when a page newly appeared.
        /// </summary>
        private static bool SendAppearance()
        {
            var main = Application.Current?.MainPage;
            var page = main == null ? null : Innermost(main.Navigation.ModalStack.Count > 0 ? main.Navigation.ModalStack[main.Navigation.ModalStack.Count - 1] : main);
            if (page == _shownPage)
            {
                return false;
            }
            _shownPage?.SendDisappearing();
            _shownPage = page;
            page?.SendAppearing();
            return page != null;
        }

        /// <summary>
        /// A renderer creates the page of the current Shell content; headless, the host does.
        /// </summary>
        private static void CreateShellContent()
        {
            if (Application.Current?.MainPage is Shell shell && shell.CurrentItem?.CurrentItem?.CurrentItem is IShellContentController content)
            {
                var page = content.GetOrCreateContent();
                page.IsPlatformEnabled = true;
            }
        }

        public static Page CurrentPage()
        {
            var popups = PopupNavigation.Instance.PopupStack;
            if (popups.Count > 0)
            {
                return popups[popups.Count - 1];
            }
            var main = Application.Current?.MainPage;
            if (main == null)
            {
                return null;
            }
            if (main.Navigation.ModalStack.Count > 0)
            {
                return Innermost(main.Navigation.ModalStack[main.Navigation.ModalStack.Count - 1]);
            }
            return Innermost(main);
        }

        private static Page Innermost(Page page)
        {
            switch (page)
            {
                case Shell shell:
                    return shell.CurrentPage ?? shell;
                case NavigationPage navigation:
                    return Innermost(navigation.CurrentPage);
                case FlyoutPage flyout:
                    return Innermost(flyout.Detail);
                case TabbedPage tabbed:
                    return Innermost(tabbed.CurrentPage);
                default:
                    return page;
            }
        }

        private static string Pending()
        {
            if (_alert != null)
            {
                return $"!! {_alert.Title}: {_alert.Message}  [{_alert.Accept}]{(_alert.Cancel != null ? $" [{_alert.Cancel}]" : "")}   (alert ANSWER)";
            }
            if (_actionSheet != null)
            {
                var buttons = (_actionSheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { _actionSheet.Destruction, _actionSheet.Cancel }).Where(b => b != null);
                return $"!! {_actionSheet.Title}: {string.Join(" ", buttons.Select(b => $"[{b}]"))}   (alert ANSWER)";
            }
            if (_prompt != null)
            {
                return $"!! {_prompt.Title}: {_prompt.Message}   (alert TEXT)";
            }
            if (Xamarin.Essentials.WebAuthenticator.SignInUrl != null)
            {
                return "!! browser: the provider's sign-in page   (alert EMAIL signs in as that user, alert cancel closes it)";
            }
            return null;
        }

        private static void Execute(string line)
        {
            var parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            var command = parts[0];
            var argument = line.Length > command.Length ? line.Substring(command.Length).Trim() : "";
            switch (command)
            {
                case "show":
                    return;
                case "tap":
                    Tap(Item(parts));
                    return;
                case "type":
                    Type(Item(parts), parts.Length > 2 ? parts[2] : "");
                    return;
                case "select":
                    Select(Item(parts));
                    return;
                case "back":
                    Back();
                    return;
                case "outside":
                    // A tap on the background around the top popup.
                    if (PopupNavigation.Instance.PopupStack.Count == 0)
                    {
                        throw new ArgumentException("no popup is open");
                    }
                    Rg.Plugins.Popup.Popup.SendBackgroundClickAsync();
                    return;
                case "flyout":
                    // A swipe from the edge or the menu button opens the Shell's flyout.
                    if (!Screen.HasMenu(CurrentPage(), Application.Current.MainPage as Shell))
                    {
                        throw new ArgumentException("there is no menu on this page");
                    }
                    ((Shell)Application.Current.MainPage).FlyoutIsPresented = true;
                    return;
                case "keys":
                    Keys(argument);
                    return;
                case "push":
                    TimeHead.Push(argument.Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(pair => pair.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair.Length > 1 ? pair[1] : ""));
                    return;
                case "alert":
                    Answer(argument);
                    return;
                case "nfc":
                    Heads.Nfc(argument);
                    return;
                case "scan":
                    Heads.Scan(argument);
                    return;
                case "photo":
                    // The camera or gallery gives this picture: photo PATH
                    Plugin.Media.CrossMedia.GiveFile(argument);
                    return;
                case "file":
                    // The file picker gives this file: file PATH
                    Plugin.FilePicker.CrossFilePicker.GiveFile(argument);
                    return;
                case "acr":
                    EnrollmentHead.HoldToReader(argument);
                    return;
                case "ble":
                    Ble(argument.Split(' ', StringSplitOptions.RemoveEmptyEntries));
                    return;
                case "network":
                    // The phone goes on or off line: network on|off
                    if (argument != "on" && argument != "off")
                    {
                        throw new ArgumentException("network on|off");
                    }
                    Xamarin.Essentials.Connectivity.SetNetworkAccess(argument == "off" ? Xamarin.Essentials.NetworkAccess.None : Xamarin.Essentials.NetworkAccess.Internet);
                    return;
                case "gps":
                    // The phone's position from now on: gps LAT LON
                    Xamarin.Essentials.Geolocation.SetPosition(double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture), double.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture));
                    return;
                default:
                    Console.WriteLine("! commands: tap N | type N text | select N | back | outside | flyout | alert ANSWER | nfc UID | acr UID | scan CODE | keys TEXT | push KEY=VALUE... | ble ADDRESS NAME RSSI [HEX] | gps LAT LON | network on|off | photo PATH | file PATH | show | quit");
                    return;
            }
        }

        /// <summary>
        /// A Bluetooth device comes in range: ble ADDRESS NAME RSSI [HEX], HEX being the manufacturer data it
        /// advertises. Its id is made from the address as Android's Plugin.BLE makes it.
        /// </summary>
        private static void Ble(string[] words)
        {
            var address = words[0].Replace(":", "").PadLeft(12, '0');
            var records = words.Length > 3
                ? new[] { new Plugin.BLE.Abstractions.AdvertisementRecord(Plugin.BLE.Abstractions.AdvertisementRecordType.ManufacturerSpecificData, Convert.FromHexString(words[3])) }
                : new Plugin.BLE.Abstractions.AdvertisementRecord[0];
            Plugin.BLE.CrossBluetoothLE.AddDevice(Guid.Parse("00000000-0000-0000-0000-" + address), words[1], int.Parse(words[2]), records);
        }

        /// <summary>
        /// A hardware scanner types the code and Enter; as the Android renderer does, each key goes up to
        /// the shown page by its key name and character.
        /// </summary>
        private static void Keys(string text)
        {
            if (!(CurrentPage() is DorvoRix.Views.Base.CustomContentPage page))
            {
                throw new ArgumentException("the shown page takes no keys");
            }
            foreach (var c in text)
            {
                page.HandleKeyUp(char.IsDigit(c) ? "Num" + c : char.ToUpperInvariant(c).ToString(), c);
            }
            page.HandleKeyUp("Enter", '\n');
        }

        private static ScreenItem Item(string[] parts)
        {
            if (parts.Length < 2 || !int.TryParse(parts[1], out var number) || number < 1 || number > Screen.Items.Count)
            {
                throw new ArgumentException("no such element number");
            }
            return Screen.Items[number - 1];
        }

        private static void Tap(ScreenItem item)
        {
            switch (item.Element)
            {
                case Button button:
                    if (button.IsEnabled)
                    {
                        ((IButtonController)button).SendClicked();
                    }
                    return;
                case ImageButton imageButton:
                    if (imageButton.IsEnabled)
                    {
                        ((IButtonController)imageButton).SendClicked();
                    }
                    return;
                case Xamarin.Forms.Maps.Pin pin:
                    pin.SendMarkerClick();
                    return;
                case MenuItem menuItem:
                    ((IMenuItemController)menuItem).Activate();
                    return;
                case Switch toggle:
                    toggle.IsToggled = !toggle.IsToggled;
                    return;
                case CheckBox checkBox:
                    checkBox.IsChecked = !checkBox.IsChecked;
                    return;
                case SearchBar searchBar:
                    Focus(searchBar);
                    return;
                case RadioButton radio:
                    radio.IsChecked = true;
                    return;
                case ShellItem shellItem:
                    var menu = shellItem.GetType().GetProperty("MenuItem")?.GetValue(shellItem) as MenuItem;
                    Shell.Current.FlyoutIsPresented = false;
                    if (menu != null)
                    {
                        ((IMenuItemController)menu).Activate();
                    }
                    else
                    {
                        Shell.Current.CurrentItem = shellItem;
                    }
                    return;
                case View view when view.GestureRecognizers.OfType<TapGestureRecognizer>().Any():
                    foreach (var gesture in view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList())
                    {
                        gesture.SendTapped(view);
                    }
                    return;
                default:
                    if (item.ListItem != null)
                    {
                        Select(item);
                        return;
                    }
                    throw new ArgumentException("that element takes no tap");
            }
        }

        private static void Type(ScreenItem item, string text)
        {
            switch (item.Element)
            {
                case Entry entry:
                    entry.Text = text;
                    entry.SendCompleted();
                    return;
                case Editor editor:
                    editor.Text = text;
                    editor.SendCompleted();
                    return;
                case SearchBar searchBar:
                    // Tapped, typed into and searched; then, as the renderer does, it gives up its focus.
                    Focus(searchBar);
                    searchBar.Text = text;
                    ((ISearchBarController)searchBar).OnSearchButtonPressed();
                    searchBar.Unfocus();
                    return;
                case DatePicker datePicker:
                    datePicker.Date = DateTime.Parse(text);
                    return;
                case TimePicker timePicker:
                    timePicker.Time = TimeSpan.Parse(text);
                    return;
                case Picker picker:
                    var index = int.TryParse(text, out var number) ? number : picker.Items.IndexOf(text);
                    if (index < 0 || index >= picker.Items.Count)
                    {
                        throw new ArgumentException($"that picker has no item {text}");
                    }
                    picker.SelectedIndex = index;
                    return;
                default:
                    throw new ArgumentException("that element takes no text");
            }
        }

        /// <summary>
        /// A tap gives the element focus; as a renderer, the host then answers its focus requests.
        /// </summary>
        private static void Focus(VisualElement element)
        {
            var controller = (IVisualElementController)element;
            controller.FocusChangeRequested -= FocusChangeRequested;
            controller.FocusChangeRequested += FocusChangeRequested;
            controller.SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, true);
        }

        private static void FocusChangeRequested(object sender, VisualElement.FocusRequestArgs args)
        {
            ((IVisualElementController)sender).SetValueFromRenderer(VisualElement.IsFocusedPropertyKey, args.Focus);
            args.Result = true;
        }

        private static void Select(ScreenItem item)
        {
            switch (item.List)
            {
                case ListView listView:
                    var items = listView.ItemsSource.Cast<object>().ToList();
                    // As the renderer does: the row tap selects the item (one ItemSelected) and raises ItemTapped.
                    ((IListViewController)listView).NotifyRowTapped(Math.Max(0, items.IndexOf(item.ListItem)), null);
                    return;
                case SelectableItemsView selectable:
                    if (selectable.SelectionMode == SelectionMode.Multiple)
                    {
                        if (!selectable.SelectedItems.Remove(item.ListItem))
                        {
                            selectable.SelectedItems.Add(item.ListItem);
                        }
                    }
                    else
                    {
                        selectable.SelectedItem = item.ListItem;
                    }
                    return;
                default:
                    Tap(new ScreenItem { Element = item.Element });
                    return;
            }
        }

        private static void Back()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                Rg.Plugins.Popup.Popup.SendBackPressedAsync();
                return;
            }
            var page = CurrentPage();
            if (page == null || page.SendBackButtonPressed())
            {
                return;
            }
            var main = Application.Current.MainPage;
            if (main.Navigation.ModalStack.Count > 0)
            {
                main.Navigation.PopModalAsync();
            }
            else if (main is Shell shell && shell.Navigation.NavigationStack.Count > 1)
            {
                shell.GoToAsync("..");
            }
            else if (page.Navigation.NavigationStack.Count > 1)
            {
                page.Navigation.PopAsync();
            }
        }

        /// <summary>
        /// The browser signs in at the provider as the user with this e-mail and returns where the
        /// provider sends it back to.
        /// </summary>
        private static string Browse(string signInUrl, string email)
        {
            using (var client = new System.Net.Http.HttpClient(new System.Net.Http.HttpClientHandler { AllowAutoRedirect = false }))
            {
                var response = client.GetAsync($"{signInUrl}&login_hint={Uri.EscapeDataString(email)}").GetAwaiter().GetResult();
                return response.Headers.Location?.ToString();
            }
        }

        /// <summary>
        /// The phone's network: on line, requests go straight to the host; off line (`network off`), every
        /// request, on a new or an open connection, is sent to a port where nothing listens and fails.
        /// </summary>
        private sealed class Network : System.Net.IWebProxy
        {
            public System.Net.ICredentials Credentials { get; set; }

            public Uri GetProxy(Uri destination) => new Uri("http://127.0.0.1:9/");

            public bool IsBypassed(Uri host) => Xamarin.Essentials.Connectivity.NetworkAccess != Xamarin.Essentials.NetworkAccess.None;
        }

        private static void Answer(string answer)
        {
            bool Is(string text) => text != null && string.Equals(text, answer, StringComparison.OrdinalIgnoreCase);
            if (_alert != null)
            {
                var alert = _alert;
                _alert = null;
                alert.SetResult(Is(alert.Accept) || new[] { "yes", "ok", "true", "accept" }.Contains(answer.ToLowerInvariant()));
            }
            else if (_actionSheet != null)
            {
                var sheet = _actionSheet;
                _actionSheet = null;
                var buttons = (sheet.Buttons ?? Enumerable.Empty<string>()).Concat(new[] { sheet.Destruction, sheet.Cancel }).Where(b => b != null).ToList();
                sheet.SetResult(buttons.FirstOrDefault(Is) ?? (int.TryParse(answer, out var n) && n >= 1 && n <= buttons.Count ? buttons[n - 1] : sheet.Cancel));
            }
            else if (_prompt != null)
            {
                var prompt = _prompt;
                _prompt = null;
                prompt.SetResult(answer);
            }
            else if (Xamarin.Essentials.WebAuthenticator.SignInUrl is string signIn)
            {
                Xamarin.Essentials.WebAuthenticator.GiveCallback(Is("cancel") ? null : Browse(signIn, answer));
            }
            else
            {
                throw new ArgumentException("no alert is open");
            }
        }
    }
}
