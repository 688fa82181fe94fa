/*
 * Implements the repository on the Realm of the unit of work open on the calling thread. Every
 * call looks that unit of work up again and throws InvalidOperationException when there is none.
 * Reads go straight to its Realm. Each change first makes sure a write transaction is open, which
 * the unit of work must later commit.
 */
using System;
using System.Linq;
using System.Reflection;
using Realms;

namespace DorvoRix.Persistence.Infrastructure
{
    /// <summary>
    /// IRepository on the Realm of the unit of work open on the calling thread (UnitOfWork.Start);
    /// changes need that unit of work to be completed. An object read and detached (Clone) is
    /// updated or removed through its primary key.
    /// </summary>
    public class RealmRepository : IRepository
    {
        public T Get<T>(long id) where T : RealmObject
        {
            return Session.Find<T>(id);
        }

        public T Get<T>(string id) where T : RealmObject
        {
            return Session.Find<T>(id);
        }

        public IQueryable<T> GetAll<T>() where T : RealmObject
        {
            return Session.All<T>();
        }

        public void Add<T>(T entity) where T : RealmObject
        {
            WriteSession.Add(entity);
        }

        public void Update<T>(T entity) where T : RealmObject
        {
            // Adding with update set to true replaces a stored object that has the same primary
            // key and inserts the entity otherwise. SaveOrUpdate does the same.
            WriteSession.Add(entity, true);
        }

        public void Remove<T>(T entity) where T : RealmObject
        {
            Realm session = WriteSession;
            // A managed object is removed directly. A detached object is first matched to its
            // stored copy by primary key, and if no copy is found nothing is removed.
            T stored = entity.IsManaged ? entity : FindStored(session, entity);
            if (stored != null)
            {
                session.Remove(stored);
            }
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            WriteSession.RemoveAll<T>();
        }

        public void SaveOrUpdate<T>(T entity) where T : RealmObject
        {
            WriteSession.Add(entity, true);
        }

        private static UnitOfWork UnitOfWork =>
            Infrastructure.UnitOfWork.Current ?? throw new InvalidOperationException("No unit of work is open on this thread; use UnitOfWork.Start().");

        private static Realm Session => UnitOfWork.Session;

        private static Realm WriteSession
        {
            get
            {
                UnitOfWork unitOfWork = UnitOfWork;
                // BeginWrite opens a transaction only once per unit of work, so later changes join
                // the same transaction.
                unitOfWork.BeginWrite();
                return unitOfWork.Session;
            }
        }

        private static T FindStored<T>(Realm session, T entity) where T : RealmObject
        {
            // The key is the first public property that carries PrimaryKey. A type without one
            // returns null, which makes Remove do nothing.
            PropertyInfo primaryKey = typeof(T).GetProperties().FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);
            if (primaryKey == null)
            {
                return null;
            }

            object key = primaryKey.GetValue(entity);
            // This loads every stored object of the type and compares keys with Equals. For
            // example, a detached object with Id "a1" matches the stored object whose Id is "a1".
            return session.All<T>().ToList().FirstOrDefault(stored => Equals(primaryKey.GetValue(stored), key));
        }
    }
}
