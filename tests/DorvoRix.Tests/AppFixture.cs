using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using DorvoRix.Tests.FrameworkServices;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Xamarin.Forms;
using Xunit;

namespace DorvoRix.Tests
{
    /// <summary>
    /// The phone's data folder (DORVORIX_DATA) of the test run, for the tests that start no app; each app
    /// fixture keeps its own under it. Removed when the run ends.
    /// </summary>
    public static class TestData
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "dorvorix-tests-" + Guid.NewGuid().ToString("N"));

        [ModuleInitializer]
        internal static void Init()
        {
            Environment.SetEnvironmentVariable("DORVORIX_DATA", Root);
            AppDomain.CurrentDomain.ProcessExit += (sender, args) => Remove(Root);
        }

        /// <summary>
        /// Removes a data folder; what an app still writes into it goes with the run's folder.
        /// </summary>
        public static void Remove(string folder)
        {
            try
            {
                Directory.Delete(folder, true);
            }
            catch (IOException)
            {
            }
        }
    }

    /// <summary>
    /// An app as the phone starts it, with BralaVoServer in the test process on a free loopback port.
    /// App reads its back end from its embedded settings (127.0.0.1:5080), so the fixture runs App's own
    /// service set-up again with those settings pointed at the test's server.
    /// </summary>
    public abstract class AppFixture<TApp> : IAsyncLifetime where TApp : Application, new()
    {
        public WebApplication Server { get; private set; }
        public string BaseUrl { get; private set; }
        public TApp App { get; private set; }

        private string data;

        protected abstract string Name { get; }

        /// <summary>
        /// Registers what the app's platform head would.
        /// </summary>
        protected virtual void RegisterHead()
        {
        }

        public async Task InitializeAsync()
        {
            Server = await BralaVoServer.Program.StartAsync("http://127.0.0.1:0");
            BaseUrl = Server.Urls.First().TrimEnd('/') + "/";

            data = Path.Combine(TestData.Root, $"{Name.ToLowerInvariant()}-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("DORVORIX_DATA", data);
            Xamarin.Essentials.AppInfo.Name = Name;
            TestPlatform.Init();
            RegisterHead();

            App = new TApp();
            PointAt(BaseUrl);
        }

        /// <summary>
        /// The phone leaves the app: what its pages left listening to the phone's devices stops.
        /// </summary>
        protected virtual void Leave()
        {
        }

        public async Task DisposeAsync()
        {
            Leave();
            await Server.StopAsync();
            await Server.DisposeAsync();
            TestData.Remove(data);
        }

        private void PointAt(string baseUrl)
        {
            IConfiguration configuration;
            using (Stream stream = typeof(TApp).Assembly.GetManifestResourceStream($"{Name}.appsettings.json"))
            {
                configuration = new ConfigurationBuilder()
                    .AddJsonStream(stream)
                    .AddInMemoryCollection(new Dictionary<string, string>
                    {
                        ["BralaVoApi:BaseUrl"] = baseUrl,
                        ["BralaVoApi:BaseUrlTest"] = baseUrl,
                        ["BralaVoApi:BaseUrlAcceptance"] = baseUrl
                    })
                    .Build();
            }

            typeof(TApp).GetField("_configuration", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, configuration);
            typeof(TApp).GetMethod("ConfigureServiceProvider", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(App, null);
            typeof(TApp).GetMethod("ConfigureOpenIdConfigurations", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            typeof(TApp).GetMethod("ConfigureAppCenter", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }
    }
}
