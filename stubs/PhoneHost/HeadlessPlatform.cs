// Stands in for the phone's platform layer (what Forms.Init sets up on Android): the main thread with its
// SynchronizationContext, timers, a ticker that ends animations at once, device facts and system resources.
// Nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace PhoneHost
{
    /// <summary>
    /// The phone's main (UI) thread: one thread that runs posted work in order.
    /// </summary>
    public sealed class UiThread : SynchronizationContext
    {
        private readonly BlockingCollection<(SendOrPostCallback callback, object state)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        private readonly Thread _thread;
        private int _pending;
        private long _lastWorkTicks = DateTime.UtcNow.Ticks;

        public UiThread()
        {
            _thread = new Thread(Run) { IsBackground = true, Name = "UI" };
            _thread.Start();
        }

        public bool IsCurrent => Thread.CurrentThread == _thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add((d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrent)
            {
                d(state);
                return;
            }
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(_ =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception e)
                    {
                        error = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, null);
                done.Wait();
            }
            if (error != null)
            {
                throw new AggregateException(error);
            }
        }

        public void Invoke(Action action) => Send(_ => action(), null);

        /// <summary>
        /// Waits until no work has run on the UI thread for <paramref name="quiet"/>, at most <paramref name="max"/>.
        /// </summary>
        public void WaitIdle(TimeSpan quiet, TimeSpan max)
        {
            var end = DateTime.UtcNow + max;
            while (DateTime.UtcNow < end)
            {
                if (Volatile.Read(ref _pending) == 0 && DateTime.UtcNow.Ticks - Interlocked.Read(ref _lastWorkTicks) > quiet.Ticks)
                {
                    return;
                }
                Thread.Sleep(20);
            }
        }

        private void Run()
        {
            SetSynchronizationContext(this);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception e)
                {
                    Console.WriteLine($"! unhandled on the UI thread: {e}");
                }
                finally
                {
                    Interlocked.Exchange(ref _lastWorkTicks, DateTime.UtcNow.Ticks);
                    Interlocked.Decrement(ref _pending);
                }
            }
        }
    }

    internal sealed class HeadlessPlatformServices : IPlatformServices
    {
        private readonly UiThread _ui;

        public HeadlessPlatformServices(UiThread ui)
        {
            _ui = ui;
        }

        public bool IsInvokeRequired => !_ui.IsCurrent;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// The theme is fixed at Light here, whereas Xamarin.Forms on Android reads the device's
        /// current night mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _ui.Post(_ => action(), null);

        public Ticker CreateTicker() => new HeadlessTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
            {
                return Convert.ToHexString(md5.ComputeHash(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
            }
        }

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                case NamedSize.Header: return 96;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new System.Net.Http.HttpClient().GetStreamAsync(uri);

        /// <summary>
        /// This stub throws, unlike Xamarin.Forms on Android, which hands out the application's
        /// isolated storage store.
        /// </summary>
        public IIsolatedStorageFile GetUserStoreForApplication() => throw new NotSupportedException("no isolated storage on the phone stand-in");

        /// <summary>
        /// This only prints the URI, where Xamarin.Forms on Android starts an activity that opens
        /// it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine($"(opens {uri})");

        public void QuitApplication() => Environment.Exit(0);

        /// <summary>
        /// Every view measures as zero size, since no native view exists, unlike Xamarin.Forms on
        /// Android, which asks the view's renderer for the native control's desired size.
        /// </summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) => new SizeRequest(new Size(0, 0));

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => _ui.Post(__ =>
            {
                if (!callback())
                {
                    timer.Dispose();
                }
            }, null), null, interval, interval);
        }
    }

    /// <summary>
    /// With the system ticker off, Xamarin.Forms finishes each animation at once.
    /// </summary>
    public sealed class HeadlessTicker : Ticker
    {
        public override bool SystemEnabled => false;

        protected override void EnableTimer()
        {
        }

        protected override void DisableTimer()
        {
        }
    }

    public sealed class HeadlessSystemResources : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    internal sealed class HeadlessDeviceInfo : DeviceInfo
    {
        private static readonly Xamarin.Essentials.DisplayInfo Display = Xamarin.Essentials.DeviceDisplay.MainDisplayInfo;

        public override Size PixelScreenSize => new Size(Display.Width, Display.Height);

        public override Size ScaledScreenSize => new Size(Display.Width / Display.Density, Display.Height / Display.Density);

        public override double ScalingFactor => Display.Density;
    }
}
