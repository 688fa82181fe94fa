// Stand-in for the Realm package (Realms.Schema.RealmSchema, and the Realms.Sync.Exceptions
// namespace the code imports).
using System;
using System.Collections.Generic;

namespace Realms.Schema
{
    public class RealmSchema
    {
        private static readonly List<Type> defaultTypes = new List<Type>();

        /// <summary>
        /// The model types the default schema holds; the store takes any RealmObject,
        /// so the list is only kept.
        /// </summary>
        public static void AddDefaultTypes(IEnumerable<Type> types)
        {
            lock (defaultTypes)
            {
                foreach (var type in types)
                {
                    if (!defaultTypes.Contains(type))
                    {
                        defaultTypes.Add(type);
                    }
                }
            }
        }
    }
}

namespace Realms.Sync.Exceptions
{
    internal static class SyncExceptionsNamespaceAnchor
    {
    }
}
