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
    /// once, animations end at once, no system resources, and image paths as the Android head gives
    /// them.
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
                DependencyService.Register<ISystemResourcesProvider, EmptySystemResources>();
                DependencyService.Register<IGuiHelper, PathGuiHelper>();
                initialized = true;
            }
        }

        private sealed class InlinePlatformServices : IPlatformServices
        {
            public bool IsInvokeRequired => false;

            public string RuntimePlatform => Device.Android;

            public OSAppTheme RequestedTheme => OSAppTheme.Light;

            public void BeginInvokeOnMainThread(Action action) => action();

            public Ticker CreateTicker() => new StoppedTicker();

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

        private sealed class StoppedTicker : Ticker
        {
            public override bool SystemEnabled => false;

            protected override void EnableTimer()
            {
            }

            protected override void DisableTimer()
            {
            }
        }

        private sealed class EmptySystemResources : ISystemResourcesProvider
        {
            public IResourceDictionary GetSystemResources() => new ResourceDictionary();
        }

        private sealed class PathGuiHelper : IGuiHelper
        {
            public float DpToPx(int dp) => dp;

            public float PxToDp(int px) => px;

            public string GetResourcesPath(string filename) => "DorvoRix.Resources.Images." + filename;

            public string GetDownloadFolderPath() => Path.GetTempPath();

            public void OpenFileWithDefaultApp(string filename, string contentType)
            {
            }

            public int GetScreenWidth() => 1080;

            public int GetScreenHeight() => 1920;
        }
    }
}
