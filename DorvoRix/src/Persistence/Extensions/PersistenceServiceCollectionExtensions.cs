using DorvoRix.Persistence.Infrastructure;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace DorvoRix.Persistence.Extensions
{
    public static class PersistenceServiceCollectionExtensions
    {
        /// <summary>
        /// Registers the Realm repository, unless the app registered an IRepository already. Units of
        /// work are not registered: they are opened where needed with UnitOfWork.Start().
        /// </summary>
        public static IServiceCollection RegisterPersistence(this IServiceCollection services)
        {
            services.TryAddSingleton<IRepository, RealmRepository>();
            return services;
        }
    }
}
