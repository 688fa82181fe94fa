// Stand-in for the akavache.sqlite3 package (Akavache.Sqlite3.SQLitePersistentBlobCache): the
// entries are kept in memory and written to the given file as JSON after each change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;
using Newtonsoft.Json;

namespace Akavache.Sqlite3
{
    public class SQLitePersistentBlobCache : IObjectBlobCache
    {
        private readonly string databaseFile;
        private readonly Dictionary<string, Entry> entries;
        private readonly AsyncSubject<Unit> shutdown = new AsyncSubject<Unit>();
        private bool disposed;

        public SQLitePersistentBlobCache(string databaseFile, IScheduler scheduler = null)
        {
            this.databaseFile = databaseFile;
            Scheduler = scheduler ?? BlobCache.TaskpoolScheduler;
            // An existing file is read as the JSON that Save writes, not as an SQLite database as
            // in akavache.sqlite3. A file made by that package would fail to parse here and make
            // the constructor throw.
            entries = File.Exists(databaseFile)
                ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(databaseFile)) ?? new Dictionary<string, Entry>()
                : new Dictionary<string, Entry>();
        }

        public IObservable<Unit> Shutdown => shutdown;

        public IScheduler Scheduler { get; }

        public IObservable<DateTimeOffset?> GetCreatedAt(string key)
        {
            return Read<DateTimeOffset?>(() => entries.TryGetValue(key, out var entry) ? entry.CreatedAt : null);
        }

        public IObservable<Unit> InvalidateAll()
        {
            return Change(() => entries.Clear());
        }

        public IObservable<Unit> InsertObject<T>(string key, T value)
        {
            var json = JsonConvert.SerializeObject(value);
            return Change(() => entries[key] = new Entry
            {
                Value = Encoding.UTF8.GetBytes(json),
                TypeName = typeof(T).FullName,
                CreatedAt = DateTimeOffset.Now
            });
        }

        public IObservable<T> GetObject<T>(string key)
        {
            return Read(() => Deserialize<T>(Find(key, typeof(T).FullName)));
        }

        public IObservable<IEnumerable<T>> GetAllObjects<T>()
        {
            return Read<IEnumerable<T>>(() => entries.Values
                .Where(entry => entry.TypeName == typeof(T).FullName)
                .Select(Deserialize<T>)
                .ToList());
        }

        public IObservable<Unit> InvalidateObject<T>(string key)
        {
            return Change(() =>
            {
                if (entries.TryGetValue(key, out var entry) && entry.TypeName == typeof(T).FullName)
                {
                    entries.Remove(key);
                }
            });
        }

        public IObservable<Unit> InvalidateAllObjects<T>()
        {
            return Change(() =>
            {
                foreach (var key in entries.Where(pair => pair.Value.TypeName == typeof(T).FullName).Select(pair => pair.Key).ToList())
                {
                    entries.Remove(key);
                }
            });
        }

        public void Dispose()
        {
            lock (entries)
            {
                if (disposed)
                {
                    return;
                }
                Save();
                disposed = true;
            }
            shutdown.OnNext(Unit.Default);
            shutdown.OnCompleted();
        }

        private Entry Find(string key, string typeName)
        {
            if (!entries.TryGetValue(key, out var entry) || entry.TypeName != typeName)
            {
                throw new KeyNotFoundException($"The given key '{key}' was not present in the cache.");
            }
            return entry;
        }

        private static T Deserialize<T>(Entry entry)
        {
            return JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(entry.Value));
        }

        private IObservable<T> Read<T>(Func<T> read)
        {
            return Observable.Start(() =>
            {
                lock (entries)
                {
                    ThrowIfDisposed();
                    return read();
                }
            }, Scheduler);
        }

        private IObservable<Unit> Change(Action change)
        {
            return Read(() =>
            {
                change();
                Save();
                return Unit.Default;
            });
        }

        private void Save()
        {
            File.WriteAllText(databaseFile, JsonConvert.SerializeObject(entries));
        }

        private void ThrowIfDisposed()
        {
            if (disposed)
            {
                throw new ObjectDisposedException(nameof(SQLitePersistentBlobCache));
            }
        }

        private class Entry
        {
            public byte[] Value { get; set; }

            public string TypeName { get; set; }

            public DateTimeOffset CreatedAt { get; set; }
        }
    }
}
