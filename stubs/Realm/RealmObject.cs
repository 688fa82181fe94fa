// Stand-in for the Realm package (Realms.RealmObject, PrimaryKeyAttribute): objects live in a store, one
// per database file.
using System;
using System.Linq;
using System.Reflection;

namespace Realms
{
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    public class RealmObject
    {
        internal RealmStore Store { get; set; }

        /// <summary>
        /// True while the object is stored in a realm (added and not removed).
        /// </summary>
        public bool IsManaged => Store != null;

        internal RealmObject CopyUnmanaged()
        {
            var copy = (RealmObject)MemberwiseClone();
            copy.Store = null;
            return copy;
        }

        internal static PropertyInfo PrimaryKeyOf(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(p => p.GetCustomAttribute<PrimaryKeyAttribute>() != null);
        }
    }
}
