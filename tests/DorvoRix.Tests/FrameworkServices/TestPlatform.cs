using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DorvoRix.Styles;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace DorvoRix.Tests.FrameworkServices
{
    /// <summary>
    /// The least of a phone platform Xamarin.Forms objects need in a test: main-thread work runs at
    /// once (the phone host's UI thread would run it later), animations end at once, no system
    /// resources, and the phone host's platform head. Alerts and action sheets take the answers a test
    /// queues in <see cref="Answers"/>; with none queued they are cancelled and their text is kept in
    /// <see cref="Unanswered"/>, so a test that meets one fails with its text instead of waiting for good.
    /// </summary>
    public static class TestPlatform
    {
        private static readonly object gate = new object();
        private static bool initialized;

        /// <summary>
        /// Answers for the next alerts or action sheets, in order: an alert's or sheet's button text.
        /// </summary>
        public static readonly ConcurrentQueue<string> Answers = new ConcurrentQueue<string>();

        /// <summary>
        /// The text of each alert or action sheet that no queued answer met.
        /// </summary>
        public static readonly ConcurrentQueue<string> Unanswered = new ConcurrentQueue<string>();

        public static void Init()
        {
            lock (gate)
            {
                if (initialized)
                {
                    return;
                }

                Device.PlatformServices = new InlinePlatformServices();
                DependencyService.Register<ISystemResourcesProvider, PhoneHost.HeadlessSystemResources>();
                PhoneHost.PlatformHead.Register();
                MessagingCenter.Subscribe<Page, AlertArguments>(gate, Page.AlertSignalName, (page, alert) =>
                    alert.SetResult(Answers.TryDequeue(out string answer) ? answer == alert.Accept : Cancel($"{alert.Title}: {alert.Message}", false)));
                MessagingCenter.Subscribe<Page, ActionSheetArguments>(gate, Page.ActionSheetSignalName, (page, sheet) =>
                    sheet.SetResult(Answers.TryDequeue(out string answer) ? answer : Cancel(sheet.Title, sheet.Cancel)));
                initialized = true;
            }
        }

        private static T Cancel<T>(string text, T answer)
        {
            Unanswered.Enqueue(text);
            return answer;
        }

        private sealed class InlinePlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new PhoneHost.HeadlessTicker();

            public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

            public string GetHash(string input) => GetMD5Hash(input);

            public string GetMD5Hash(string input) => input.GetHashCode().ToString("x8");

            public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => 14;

            public Color GetNamedColor(string name) => Color.Default;

            public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => throw new NotSupportedException();

            public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException();

            public void OpenUriAction(Uri uri)
            {
            }

            public void QuitApplication()
            {
            }

            public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

            public void StartTimer(TimeSpan interval, Func<bool> callback)
            {
            }
        }
    }
}
