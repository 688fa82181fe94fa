// Stand-in for the RealmClone package: Clone() gives a detached (unmanaged) copy of a stored
// object, so it can be changed outside a write transaction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Realms;

namespace RealmClone
{
    public static class RealmCloneExtensions
    {
        /// <summary>
        /// A copy of every field; lists are copied too, so the copy shares no list with the
        /// stored object. Null stays null.
        /// </summary>
        public static T Clone<T>(this T realmObject)
            where T : RealmObject
        {
            if (realmObject == null)
            {
                return null;
            }

            var copy = (T)realmObject.CopyUnmanaged();
            for (var type = copy.GetType(); type != typeof(RealmObject); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(copy) is IList list && field.FieldType.IsAssignableFrom(typeof(List<>).MakeGenericType(ElementType(list))))
                    {
                        var newList = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(ElementType(list)));
                        foreach (var item in list)
                        {
                            newList.Add(item);
                        }
                        field.SetValue(copy, newList);
                    }
                }
            }
            return copy;
        }

        private static Type ElementType(IList list)
        {
            return list.GetType().GetInterfaces()
                .Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))
                .Select(i => i.GetGenericArguments()[0])
                .FirstOrDefault() ?? typeof(object);
        }
    }
}
