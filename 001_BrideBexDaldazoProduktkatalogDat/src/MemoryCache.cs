using BrideBex.Daldazo.Produktkatalog.Client.Models;
using System.Collections.Generic;

namespace BrideBex.Daldazo.Produktkatalog.Data
{
    /// <summary>
    /// Unbounded and never evicted; entries live as long as the owning client.
    /// </summary>
    public class MemoryCache
    {
        private readonly IDictionary<string, FolderNode> _cache = new Dictionary<string, FolderNode>();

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
        /// Dictionary.Add throws on a duplicate key, so callers check IsCached before storing.
        /// </summary>
        public void Store(string key, FolderNode model)
        {
            _cache.Add(key, model);
        }
    }
}
