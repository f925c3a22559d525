using BrideBex.Daldazo.Produktkatalog.Client.Models;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace BrideBex.Daldazo.Produktkatalog.Data
{
    /// <summary>
    /// Unbounded and never evicted; entries live as long as the owning client.
    /// </summary>
    public class MemoryCache
    {
        private readonly IDictionary<string, FolderNode> _cache = new ConcurrentDictionary<string, FolderNode>();

        public MemoryCache() { }

        public bool IsCached(string key)
        {
            return _cache.ContainsKey(key);
        }

        public FolderNode GetEntry(string key)
        {
            return _cache[key];
        }

        /// <summary>
        /// Two overlapping loads of one key both store; the later one replaces the earlier.
        /// </summary>
        public void Store(string key, FolderNode model)
        {
            _cache[key] = model;
        }
    }
}
