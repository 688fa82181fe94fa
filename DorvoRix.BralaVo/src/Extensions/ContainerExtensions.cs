/*
 * Registers the BralaVo client in a dependency-injection container: bound options, a singleton
 * AuthenticationService, a transient AuthenticationMessageHandler, the service and login types,
 * and a Refit IBralaVo client whose requests pass through that handler. The two overloads differ
 * only in whether options come from an IConfiguration section or from a delegate. Because the
 * authentication service is a singleton, every transient handler instance shares one token.
 */
using System;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Options;
using Newtonsoft.Json;
using Refit;
using DorvoRix.BralaVo.Utils;

namespace DorvoRix.BralaVo.Extensions
{

    public static class ContainerExtensions
    {
        public static void AddBralaVo(this IServiceCollection services, IConfiguration configuration, bool usingOffline = false)
        {
            services.Configure<BralaVoOptions>(configuration);

            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddTransient<AuthenticationMessageHandler>();

            // Only one service interface is mapped. With usingOffline the class is registered as
            // IOnlineBralaVoService, and nothing is registered here for IBralaVoService.
            if (usingOffline)
                services.AddTransient<IOnlineBralaVoService, BralaVoService>();
            else
                services.AddTransient<IBralaVoService, BralaVoService>();


            services.AddTransient<IBralaVoLogin, BralaVoLogin>();

            // Request and response JSON uses lower snake-case names, ignores unknown response
            // fields and omits null properties.
            var refitSettings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore,
                    ContractResolver = new JsonLowerCaseUnderscoreContractResolver()
                })
            };

            // BaseUrl is read inside the ConfigureHttpClient lambda, so a missing key fails when
            // the client is built, not at registration.
            services.AddRefitClient<IBralaVo>(refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(configuration.GetValue<string>("BaseUrl")))
                .AddHttpMessageHandler<AuthenticationMessageHandler>();
        }

        public static void AddBralaVo(this IServiceCollection services, Action<BralaVoOptions> configuration, bool usingOffline = false)
        {
            // The delegate runs here to get BaseUrl for the HTTP client. It is also handed to
            // Configure, so it runs again when the options are resolved.
            var options = new BralaVoOptions();
            configuration(options);

            services.Configure<BralaVoOptions>(configuration);

            services.AddSingleton<IAuthenticationService, AuthenticationService>();
            services.AddTransient<AuthenticationMessageHandler>();

            if (usingOffline)
                services.AddTransient<IOnlineBralaVoService, BralaVoService>();
            else
                services.AddTransient<IBralaVoService, BralaVoService>();

            services.AddTransient<IBralaVoLogin, BralaVoLogin>();

            var refitSettings = new RefitSettings
            {
                ContentSerializer = new NewtonsoftJsonContentSerializer(new JsonSerializerSettings
                {
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                    NullValueHandling = NullValueHandling.Ignore,
                    ContractResolver = new JsonLowerCaseUnderscoreContractResolver()
                })
            };

            services.AddRefitClient<IBralaVo>(refitSettings)
                .ConfigureHttpClient(c => c.BaseAddress = new Uri(options.BaseUrl))
                .AddHttpMessageHandler<AuthenticationMessageHandler>();
        }
    }
}
