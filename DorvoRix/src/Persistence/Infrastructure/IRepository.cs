/*
 * Generic Realm access by long or string id. GetAll returns IQueryable for further filtering, and
 * add, update, remove, remove-all and save-or-update cover the writes.
 */
using System.Linq;
using Realms;

namespace DorvoRix.Persistence.Infrastructure
{
    public interface IRepository
    {
        T Get<T>(long id) where T : RealmObject;
        T Get<T>(string id) where T : RealmObject;
        IQueryable<T> GetAll<T>() where T : RealmObject;
        void Add<T>(T entity) where T : RealmObject;
        void Update<T>(T entity) where T : RealmObject;
        void Remove<T>(T entity) where T : RealmObject;
        void RemoveAll<T>() where T : RealmObject;
        void SaveOrUpdate<T>(T entity) where T : RealmObject;
    }
}
