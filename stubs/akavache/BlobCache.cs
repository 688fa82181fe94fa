// Stand-in for the akavache package (IBlobCache, IObjectBlobCache, BlobCache, the object
// extension methods, IFilesystemProvider and its Splat registration).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using Splat;

namespace Akavache
{
    public interface IBlobCache : IDisposable
    {
        /// <summary>
        /// Completes once the cache has been disposed and written out.
        /// </summary>
        IObservable<Unit> Shutdown { get; }

        IScheduler Scheduler { get; }

        IObservable<DateTimeOffset?> GetCreatedAt(string key);

        IObservable<Unit> InvalidateAll();
    }

    /// <summary>
    /// A cache that stores objects under their own key together with their type name.
    /// </summary>
    public interface IObjectBlobCache : IBlobCache
    {
        IObservable<Unit> InsertObject<T>(string key, T value);

        IObservable<T> GetObject<T>(string key);

        IObservable<IEnumerable<T>> GetAllObjects<T>();

        IObservable<Unit> InvalidateObject<T>(string key);

        IObservable<Unit> InvalidateAllObjects<T>();
    }

    public static class BlobCache
    {
        public static IScheduler TaskpoolScheduler { get; set; } = TaskPoolScheduler.Default;
    }

    public static class JsonSerializationMixin
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value)
        {
            return Objects(blobCache).InsertObject(key, value);
        }

        public static IObservable<Unit> InsertObjects<T>(this IBlobCache blobCache, IDictionary<string, T> keyValuePairs)
        {
            var cache = Objects(blobCache);
            return Observable.Start(() =>
            {
                foreach (var pair in keyValuePairs)
                {
                    cache.InsertObject(pair.Key, pair.Value).Wait();
                }
            }, cache.Scheduler);
        }

        public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key)
        {
            return Objects(blobCache).GetObject<T>(key);
        }

        public static IObservable<IEnumerable<T>> GetAllObjects<T>(this IBlobCache blobCache)
        {
            return Objects(blobCache).GetAllObjects<T>();
        }

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key)
        {
            return Objects(blobCache).InvalidateObject<T>(key);
        }

        public static IObservable<Unit> InvalidateObjects<T>(this IBlobCache blobCache, IEnumerable<string> keys)
        {
            var cache = Objects(blobCache);
            return Observable.Start(() =>
            {
                foreach (var key in keys)
                {
                    cache.InvalidateObject<T>(key).Wait();
                }
            }, cache.Scheduler);
        }

        public static IObservable<Unit> InvalidateAllObjects<T>(this IBlobCache blobCache)
        {
            return Objects(blobCache).InvalidateAllObjects<T>();
        }

        private static IObjectBlobCache Objects(IBlobCache blobCache)
        {
            // Akavache's object extensions fall back to serializing into a plain IBlobCache when
            // the cache is not an IObjectBlobCache; this stub instead throws NotSupportedException
            // for any such cache.
            return blobCache as IObjectBlobCache
                ?? throw new NotSupportedException("This cache does not store objects.");
        }
    }

    public interface IFilesystemProvider
    {
        string GetDefaultLocalMachineCacheDirectory();

        IObservable<Unit> CreateRecursive(string path);
    }

    /// <summary>
    /// Cache folders under DORVORIX_DATA when it is set, else under the user's local data folder.
    /// </summary>
    public class SimpleFilesystemProvider : IFilesystemProvider
    {
        public string GetDefaultLocalMachineCacheDirectory()
        {
            var root = Environment.GetEnvironmentVariable("DORVORIX_DATA");
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                    System.Reflection.Assembly.GetEntryAssembly()?.GetName().Name ?? "app");
            }
            return Path.Combine(root, "BlobCache");
        }

        public IObservable<Unit> CreateRecursive(string path)
        {
            return Observable.Start(() => { Directory.CreateDirectory(path); }, BlobCache.TaskpoolScheduler);
        }
    }

    internal static class Registrations
    {
        [ModuleInitializer]
        internal static void Register()
        {
            Locator.CurrentMutable.RegisterConstant<IFilesystemProvider>(new SimpleFilesystemProvider());
        }
    }
}
