using System;
using DorvoRix.Persistance.Infrastructure;
using Realms;

namespace DorvoRix.Persistence.Infrastructure
{
    /// <summary>
    /// A unit of work on the app's Realm (the configuration given to the IoC container, or Realm's
    /// default). Start opens it for the calling thread, where RealmRepository finds it; the first
    /// write begins a write transaction, Complete commits it, and disposing without Complete undoes
    /// it. Units of work started inside one another on a thread stack up.
    /// </summary>
    public class UnitOfWork : IUnitOfWork
    {
        [ThreadStatic]
        private static UnitOfWork current;

        private readonly UnitOfWork outer;
        private Transaction transaction;
        private bool disposed;

        private UnitOfWork()
        {
            Session = Realm.GetInstance(IoCContainer.Container.RealmConfiguration ?? RealmConfiguration.DefaultConfiguration);
            outer = current;
            current = this;
        }

        /// <summary>
        /// The unit of work open on this thread; null when none is.
        /// </summary>
        public static UnitOfWork Current => current;

        public Realm Session { get; }

        public static IUnitOfWork Start()
        {
            return new UnitOfWork();
        }

        /// <summary>
        /// Begins the write transaction if none is running yet; the repository calls it before
        /// every change.
        /// </summary>
        public void BeginWrite()
        {
            if (transaction == null)
            {
                transaction = Session.BeginWrite();
            }
        }

        public void Complete()
        {
            transaction?.Commit();
            transaction = null;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }

            disposed = true;
            transaction?.Dispose();
            transaction = null;
            Session.Dispose();

            if (current == this)
            {
                current = outer;
            }
        }
    }
}
