using System;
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
    /// resources, and the phone host's platform head.
    /// </summary>
    public static class TestPlatform
    {
        private static readonly object gate = new object();
        private static bool initialized;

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
                initialized = true;
            }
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
