using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using DorvoRix.BralaVo;
using DorvoRix.Tests.FrameworkServices;
using Eco;
using Xunit;

namespace DorvoRix.Tests.Eco
{
    /// <summary>
    /// Eco's App as the phone starts it, with BralaVoServer in the test process on a free loopback
    /// port. App reads its back end from the embedded settings (127.0.0.1:5080), so the fixture runs
    /// App's own service set-up again with those settings pointed at the test's server.
    /// </summary>
    public sealed class EcoAppFixture : IAsyncLifetime
    {
        public WebApplication Server { get; private set; }
        public string BaseUrl { get; private set; }
        public App App { get; private set; }

        public async Task InitializeAsync()
        {
            Server = await BralaVoServer.Program.StartAsync("http://127.0.0.1:0");
            BaseUrl = Server.Urls.First().TrimEnd('/') + "/";

            string data = Path.Combine(Path.GetTempPath(), "dorvorix-eco-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("DORVORIX_DATA", data);
            Xamarin.Essentials.AppInfo.Name = "Eco";
            TestPlatform.Init();

            App = new App();
            PointAt(BaseUrl);
        }

        public async Task DisposeAsync()
        {
            await Server.StopAsync();
            await Server.DisposeAsync();
        }

        private void PointAt(string baseUrl)
        {
            IConfiguration configuration;
            using (Stream stream = typeof(App).Assembly.GetManifestResourceStream("Eco.appsettings.json"))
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

            typeof(App).GetField("_configuration", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, configuration);
            typeof(App).GetMethod("ConfigureServiceProvider", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(App, null);
            typeof(App).GetMethod("ConfigureOpenIdConfigurations", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
            typeof(App).GetMethod("ConfigureAppCenter", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Signs in as a seed user through the gateway App registered, as LoginViewModel does.
        /// </summary>
        public void SignIn(string username, string password)
        {
            IBralaVoLogin login = App.ServiceProvider.GetRequiredService<IBralaVoLogin>();
            login.LoginWithOptions(username, password);
            Assert.True(login.Login(username, password), $"sign-in of {username} failed");
        }
    }

    [CollectionDefinition("Eco", DisableParallelization = true)]
    public class EcoCollection : ICollectionFixture<EcoAppFixture>
    {
    }
}
