/*
 * Base cache entity whose string Id defaults to a fresh GUID.
 */
using System;

namespace DorvoRix.Cache
{
    public class CacheEntity : ICacheEntity<string>
    {
        public virtual string Id { get; set; } = Guid.NewGuid().ToString();
    }
}
