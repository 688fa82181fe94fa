/*
 * Async cache contract for entities with a string Id: typed get, insert and delete, plus a
 * creation-time lookup by id. The untyped DeleteAll() is a separate overload from DeleteAll<T>(),
 * and Close sits beside Dispose.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DorvoRix.Cache
{
    public interface ICacheRepository : IDisposable
    {
        Task<T> Get<T>(string id) where T : ICacheEntity<string>;
        Task<IEnumerable<T>> GetAll<T>() where T : ICacheEntity<string>;
        Task<DateTimeOffset?> GetCreatedAt(string id);

        Task Insert<T>(T item) where T : ICacheEntity<string>;
        Task InsertMany<T>(IEnumerable<T> items) where T : ICacheEntity<string>;

        Task Delete<T>(string id) where T : ICacheEntity<string>;
        Task DeleteMany<T>(IEnumerable<string> ids) where T : ICacheEntity<string>;
        Task DeleteAll<T>() where T : ICacheEntity<string>;
        Task DeleteAll();
        void Close();
    }
}
