/*
 * Stores and reads cache entities in an Akavache SQLite blob cache, keyed by each entity's Id. The
 * constructor only resolves the filesystem provider through Splat and works out the cache folder.
 * The first method to touch _cache.Value creates that folder and opens the database file named in
 * the options. Close and Dispose shut the cache down only if it was opened.
 */
using Akavache;
using Microsoft.Extensions.Options;
using Splat;
using DorvoRix.Utils.Configuration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace DorvoRix.Cache
{
    public class AkavacheRepository : ICacheRepository
    {
        /// <summary>
        /// Lazy so that constructing the repository does no disk work; Dispose sets it to null.
        /// </summary>
        private Lazy<IBlobCache> _cache;
        private readonly AkavacheOptions _options;

        public AkavacheRepository(IOptions<AkavacheOptions> options)
        {
            _options = options.Value;
            Initialize();
        }

        private void Initialize()
        {
            var fs = Locator.Current.GetService<IFilesystemProvider>();
            var cacheFolder = fs.GetDefaultLocalMachineCacheDirectory();

            _cache = new Lazy<IBlobCache>(() =>
            {
                // The folder is created before SQLite opens the file inside it, and Wait blocks
                // the first caller until that finishes on the task pool.
                fs.CreateRecursive(cacheFolder)
                    .SubscribeOn(BlobCache.TaskpoolScheduler)
                    .Wait();

                return new Akavache.Sqlite3.SQLitePersistentBlobCache(
                    Path.Combine(cacheFolder, _options.DatabaseName), BlobCache.TaskpoolScheduler);
            });
        }

        public async Task<T> Get<T>(string id)
            where T : ICacheEntity<string>
        {
            return await _cache.Value
                .GetObject<T>(id);
        }

        public async Task<IEnumerable<T>> GetAll<T>()
            where T : ICacheEntity<string>
        {
            return await _cache.Value
                .GetAllObjects<T>();
        }

        public async Task<DateTimeOffset?> GetCreatedAt(string id)
        {
            return await _cache.Value
                .GetCreatedAt(id);
        }

        public async Task Insert<T>(T item)
             where T : ICacheEntity<string>
        {
            await _cache.Value
                .InsertObject(item.Id, item);
        }

        /// <summary>
        /// ToDictionary throws before anything is written if two items share an Id or an Id is
        /// null.
        /// </summary>
        public async Task InsertMany<T>(IEnumerable<T> items)
             where T : ICacheEntity<string>
        {
            await _cache.Value
                .InsertObjects(items
                .ToDictionary(item => item.Id, item => item));
        }

        public async Task Delete<T>(string key)
             where T : ICacheEntity<string>
        {
            await _cache.Value
                .InvalidateObject<T>(key);
        }

        public async Task DeleteMany<T>(IEnumerable<string> keys)
             where T : ICacheEntity<string>
        {
            await _cache.Value
                .InvalidateObjects<T>(keys);
        }

        /// <summary>
        /// Only removes objects stored as T; the parameterless overload below empties the whole
        /// cache.
        /// </summary>
        public async Task DeleteAll<T>()
             where T : ICacheEntity<string>
        {
            await _cache.Value
                .InvalidateAllObjects<T>();
        }

        public async Task DeleteAll()
        {
            await _cache.Value
                .InvalidateAll();
        }

        public void Close()
        {
            Shutdown();
        }

        public void Dispose()
        {
            Shutdown();
            _cache = null;
        }

        private void Shutdown()
        {
            // Skipping an unopened cache avoids creating the folder and database just to close
            // them; waiting on Shutdown blocks until the disposal has finished.
            if (_cache.IsValueCreated)
            {
                _cache.Value.Dispose();

                _cache.Value
                    .Shutdown.Wait();
            }
        }
    }
}
