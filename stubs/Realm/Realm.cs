// Stand-in for the Realm package (Realms.Realm, RealmConfiguration, Transaction): a store per database
// path that does the real Add/All/Find/Remove work and keeps what is committed in its file, as a phone
// keeps the realm with the app's data (FileSystem.AppDataDirectory).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading;

namespace Realms
{
    public abstract class RealmConfigurationBase
    {
        protected RealmConfigurationBase(string databasePath)
        {
            DatabasePath = databasePath ?? "default.realm";
        }

        public string DatabasePath { get; }

        /// <summary>
        /// Never read by this stub; Realm compares it with the file's schema and may require a
        /// migration.
        /// </summary>
        public ulong SchemaVersion { get; set; }
    }

    public class RealmConfiguration : RealmConfigurationBase
    {
        public RealmConfiguration(string optionalPath = null)
            : base(optionalPath)
        {
        }

        public static RealmConfigurationBase DefaultConfiguration { get; set; } = new RealmConfiguration();
    }

    /// <summary>
    /// The objects of one database file, read from it when first opened; writes to it are taken one at a time.
    /// </summary>
    internal class RealmStore
    {
        private static readonly Dictionary<string, RealmStore> stores = new Dictionary<string, RealmStore>();

        private readonly Dictionary<Type, List<RealmObject>> objects = new Dictionary<Type, List<RealmObject>>();
        private readonly string file;

        private RealmStore(string file)
        {
            this.file = file;
            if (!File.Exists(file))
            {
                return;
            }
            foreach (var stored in JsonSerializer.Deserialize<Dictionary<string, JsonElement[]>>(File.ReadAllText(file)))
            {
                var type = Type.GetType(stored.Key, true);
                foreach (var element in stored.Value)
                {
                    var obj = (RealmObject)element.Deserialize(type);
                    obj.Store = this;
                    ListOf(type).Add(obj);
                }
            }
        }

        public SemaphoreSlim WriteLock { get; } = new SemaphoreSlim(1, 1);

        public static RealmStore For(string path)
        {
            path = Path.Combine(Xamarin.Essentials.FileSystem.AppDataDirectory, path);
            lock (stores)
            {
                if (!stores.TryGetValue(path, out var store))
                {
                    store = new RealmStore(path);
                    stores[path] = store;
                }
                return store;
            }
        }

        /// <summary>
        /// Writes every stored object to the file, each type under its name.
        /// </summary>
        public void Save()
        {
            lock (objects)
            {
                var all = objects.ToDictionary(pair => $"{pair.Key.FullName}, {pair.Key.Assembly.GetName().Name}", pair =>
                {
                    lock (pair.Value)
                    {
                        return pair.Value.Cast<object>().ToList();
                    }
                });
                File.WriteAllText(file, JsonSerializer.Serialize(all));
            }
        }

        public List<RealmObject> ListOf(Type type)
        {
            lock (objects)
            {
                if (!objects.TryGetValue(type, out var list))
                {
                    list = new List<RealmObject>();
                    objects[type] = list;
                }
                return list;
            }
        }

        public List<T> Snapshot<T>()
        {
            var list = ListOf(typeof(T));
            lock (list)
            {
                return list.Cast<T>().ToList();
            }
        }

        public bool Contains(RealmObject obj)
        {
            var list = ListOf(obj.GetType());
            lock (list)
            {
                return list.Contains(obj);
            }
        }
    }

    public sealed class Realm : IDisposable
    {
        private readonly RealmStore store;
        private Transaction transaction;
        private bool closed;

        private Realm(RealmConfigurationBase config)
        {
            store = RealmStore.For(config.DatabasePath);
        }

        public static Realm GetInstance(RealmConfigurationBase config = null)
        {
            return new Realm(config ?? RealmConfiguration.DefaultConfiguration);
        }

        public IQueryable<T> All<T>()
            where T : RealmObject
        {
            ThrowIfClosed();
            // A copy taken now: later writes do not show in it, unlike Realm's live query results.
            return store.Snapshot<T>().AsQueryable();
        }

        public T Find<T>(long? primaryKey)
            where T : RealmObject
        {
            return FindByKey<T>(key => key != null && primaryKey != null && Convert.ToInt64(key) == primaryKey.Value);
        }

        public T Find<T>(string primaryKey)
            where T : RealmObject
        {
            return FindByKey<T>(key => Equals(key as string, primaryKey));
        }

        /// <summary>
        /// Stores an unmanaged object. An object whose primary key is already stored replaces
        /// the stored one when update is true; otherwise that is an error.
        /// </summary>
        public T Add<T>(T obj, bool update = false)
            where T : RealmObject
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            ThrowIfNotWriting();
            if (obj.Store == store)
            {
                return obj;
            }
            if (obj.Store != null)
            {
                throw new InvalidOperationException("The object is already managed by another realm.");
            }

            var list = store.ListOf(obj.GetType());
            var primaryKey = RealmObject.PrimaryKeyOf(obj.GetType());
            lock (list)
            {
                if (primaryKey != null)
                {
                    var key = primaryKey.GetValue(obj);
                    var existing = list.FirstOrDefault(o => Equals(primaryKey.GetValue(o), key));
                    if (existing != null)
                    {
                        if (!update)
                        {
                            // Realm itself throws RealmDuplicatePrimaryKeyValueException here, not
                            // InvalidOperationException.
                            throw new InvalidOperationException($"A {obj.GetType().Name} with primary key '{key}' already exists.");
                        }
                        RemoveFrom(list, existing);
                    }
                }
                list.Add(obj);
                obj.Store = store;
                transaction.Undo.Push(() =>
                {
                    lock (list)
                    {
                        list.Remove(obj);
                        obj.Store = null;
                    }
                });
            }
            return obj;
        }

        public void Remove(RealmObject obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            ThrowIfNotWriting();
            if (obj.Store != store || !store.Contains(obj))
            {
                throw new ArgumentException("Only an object stored in this realm can be removed.", nameof(obj));
            }
            var list = store.ListOf(obj.GetType());
            lock (list)
            {
                RemoveFrom(list, obj);
            }
        }

        public void RemoveAll<T>()
            where T : RealmObject
        {
            ThrowIfNotWriting();
            var list = store.ListOf(typeof(T));
            lock (list)
            {
                foreach (var obj in list.ToList())
                {
                    RemoveFrom(list, obj);
                }
            }
        }

        public Transaction BeginWrite()
        {
            ThrowIfClosed();
            if (transaction != null)
            {
                throw new InvalidOperationException("The Realm is already in a write transaction.");
            }
            store.WriteLock.Wait();
            transaction = new Transaction(this);
            return transaction;
        }

        public void Dispose()
        {
            if (closed)
            {
                return;
            }
            transaction?.Dispose();
            closed = true;
        }

        internal void EndTransaction(Transaction ended, bool committed)
        {
            if (transaction == ended)
            {
                if (committed)
                {
                    store.Save();
                }
                transaction = null;
                store.WriteLock.Release();
            }
        }

        private void RemoveFrom(List<RealmObject> list, RealmObject obj)
        {
            var index = list.IndexOf(obj);
            list.RemoveAt(index);
            obj.Store = null;
            transaction.Undo.Push(() =>
            {
                lock (list)
                {
                    list.Insert(Math.Min(index, list.Count), obj);
                    obj.Store = store;
                }
            });
        }

        private T FindByKey<T>(Func<object, bool> matches)
            where T : RealmObject
        {
            ThrowIfClosed();
            var primaryKey = RealmObject.PrimaryKeyOf(typeof(T))
                ?? throw new InvalidOperationException($"{typeof(T).Name} has no primary key.");
            return store.Snapshot<T>().FirstOrDefault(o => matches(primaryKey.GetValue(o)));
        }

        private void ThrowIfClosed()
        {
            if (closed)
            {
                throw new ObjectDisposedException(nameof(Realm));
            }
        }

        private void ThrowIfNotWriting()
        {
            ThrowIfClosed();
            if (transaction == null)
            {
                throw new InvalidOperationException("Cannot modify managed objects outside of a write transaction.");
            }
        }
    }

    /// <summary>
    /// A write transaction: Commit keeps its changes and writes the realm's file; Dispose without Commit
    /// undoes its adds and removes.
    /// </summary>
    public class Transaction : IDisposable
    {
        private Realm realm;

        internal Transaction(Realm realm)
        {
            this.realm = realm;
        }

        internal Stack<Action> Undo { get; } = new Stack<Action>();

        public void Commit()
        {
            Undo.Clear();
            End(true);
        }

        public void Rollback()
        {
            while (Undo.Count > 0)
            {
                Undo.Pop()();
            }
            End(false);
        }

        public void Dispose()
        {
            if (realm != null)
            {
                Rollback();
            }
        }

        private void End(bool committed)
        {
            realm?.EndTransaction(this, committed);
            realm = null;
        }
    }
}
