/*
 * Keeps an in-memory navigation trail as a list where the last item is the current crumb and the
 * one before it is the parent. Lookups on a trail that is too short return default(T), which is
 * null for reference types. GoBack throws in that case instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorvoRix.Services.Searching
{
    public class BreadCrumbService<T> : IBreadCrumbService<T>
    {
        private readonly List<T> breadCrumbs;

        public BreadCrumbService()
        {
            breadCrumbs = new List<T>();
        }

        public void AddCrumb(T crumb)
        {
            breadCrumbs.Add(crumb);
        }

        public T CurrentCrumb()
        {
            return breadCrumbs.Count > 0 ? breadCrumbs.Last() : default;
        }

        public T ParentCrumb()
        {
            // Needs at least two crumbs, the same threshold that CanGoBack uses.
            return breadCrumbs.Count > 1 ? breadCrumbs[breadCrumbs.Count - 2] : default;
        }

        public bool CanGoBack()
        {
            return breadCrumbs.Count >= 2;
        }

        public T GoBack()
        {
            if (!CanGoBack())
                throw new InvalidOperationException("Can't go back because there are not enough breadcrumbs");

            // Removes both the current crumb and the parent, and returns the parent. With [A, B,
            // C] it returns B and leaves [A], so B is no longer on the trail unless the caller
            // adds it again.
            var lastCrumb = breadCrumbs.ElementAt(breadCrumbs.Count - 2);
            breadCrumbs.RemoveAt(breadCrumbs.Count - 1);
            breadCrumbs.RemoveAt(breadCrumbs.Count - 1);
            return lastCrumb;
        }

        public void ClearCrumbs()
        {
            breadCrumbs.Clear();
        }

        public bool HasCrumbs()
        {
            return breadCrumbs.Count > 0;
        }
    }
}
