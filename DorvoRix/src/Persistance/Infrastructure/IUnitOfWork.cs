/*
 * Exposes a Realm session and a Complete step, and is disposable.
 */
using System;
using Realms;

namespace DorvoRix.Persistance.Infrastructure
{
    public interface IUnitOfWork : IDisposable
    {
        Realm Session { get; }
        void Complete();
    }
}
