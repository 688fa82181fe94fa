// Stand-in for the BralaVo REST back end that DorvoRix.BralaVo (DorvoRix.BralaVo) talks to.
// The real back end can't be had here, so this ASP.NET Core minimal API answers the calls the
// apps (Time, Eco, Enrollment) make, with the same wire protocol: OAuth-style sign-in on
// oauth/token and login-options (Basic client id and secret), bearer tokens that expire so the
// client's refresh path runs, and Newtonsoft JSON in the library's snake_case naming with nulls
// left out and enums by name. Its data is an in-memory store filled at start from seed.json.
// Start: dotnet run --project stubs/BralaVoServer   (http://127.0.0.1:5080; --urls changes it,
// --TokenLifetimeSeconds sets how long an access token lives, --Seed points at another seed file).
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Logging;

namespace BralaVoServer
{
    public class Program
    {
        public const string DefaultUrl = "http://127.0.0.1:5080";

        public static void Main(string[] args)
        {
            Build(args).Run();
        }

        /// <summary>
        /// Builds the server without starting it. Tests call this with --urls http://127.0.0.1:0
        /// and read the bound address from app.Urls after StartAsync.
        /// </summary>
        public static WebApplication Build(string[] args)
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions
            {
                Args = args,
                ContentRootPath = AppContext.BaseDirectory
            });

            if (string.IsNullOrEmpty(builder.Configuration["urls"]))
            {
                builder.WebHost.UseUrls(DefaultUrl);
            }

            builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

            var seedPath = builder.Configuration["Seed"] ?? Path.Combine(AppContext.BaseDirectory, "seed.json");
            var lifetime = builder.Configuration.GetValue<int?>("TokenLifetimeSeconds") ?? 600;
            var store = Store.Load(seedPath, TimeSpan.FromSeconds(lifetime));

            var app = builder.Build();
            app.Use(async (context, next) => await Auth.Guard(store, context, next));

            Auth.Map(app, store);
            OpenId.Map(app, store);
            TimeApi.Map(app, store);
            EcoApi.Map(app, store);
            EnrollmentApi.Map(app, store);

            return app;
        }

        /// <summary>
        /// Builds and starts the server on the given URL; returns it with its bound address in
        /// app.Urls (port 0 picks a free port).
        /// </summary>
        public static async Task<WebApplication> StartAsync(string url, params string[] extraArgs)
        {
            var app = Build(new[] { "--urls", url }.Concat(extraArgs).ToArray());
            await app.StartAsync();
            return app;
        }
    }
}
