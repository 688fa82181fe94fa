using System;
using Microsoft.Extensions.DependencyInjection;
using Realms;

namespace DorvoRix.IoCContainer
{
    /// <summary>
    /// Holds the application's service provider for code that is not built by it (pages, static
    /// helpers, tags). InitializeWith must run before the first GetRequiredService.
    /// </summary>
    public static class Container
    {
        public static IServiceProvider ServiceProvider { get; private set; }

        /// <summary>
        /// The Realm configuration the app opens its database with; null when the app gave none.
        /// </summary>
        public static RealmConfiguration RealmConfiguration { get; private set; }

        public static void InitializeWith(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider ?? throw new ArgumentNullException(nameof(serviceProvider));
        }

        public static void InitializeWith(IServiceProvider serviceProvider, RealmConfiguration realmConfiguration)
        {
            InitializeWith(serviceProvider);
            RealmConfiguration = realmConfiguration;
        }

        public static T GetRequiredService<T>()
        {
            if (ServiceProvider == null)
            {
                throw new InvalidOperationException("The container is not initialized; call Container.InitializeWith first.");
            }

            return ServiceProvider.GetRequiredService<T>();
        }
    }
}
