/*
 * Caches values in the process-wide MemoryCache.Default under per-user keys: GetOrSet reads an
 * entry or fills it from a callback, while Clear and Remove evict entries.
 */
using System;
using System.Linq;
using System.Runtime.Caching;
using ContractManager.Entities.Common;

namespace ContractManager.Services.Common
{
    public static class CacheManager
    {
        public static T GetOrSet<T>(string cacheKey, Func<T> getItemCallback, int? expiration = null, string userToken = null) where T : class
        {
            if (userToken == null)
                userToken = Context.Instance.CurrentUser.AuthToken.ToString();

            // Example: cacheKey "Users" with token "ABC" gives "users__abc", so Remove can match
            // it with its lowercased argument.
            var key = $"{cacheKey}__{userToken}".ToLower();

            if (!(MemoryCache.Default.Get(key) is T item))
            {
                item = getItemCallback();

                // A null result is not stored, so the callback runs again next time; entries
                // expire at an absolute time, 30 seconds by default.
                if (item != null)
                    MemoryCache.Default.Set(key, item, DateTime.UtcNow.AddSeconds(expiration ?? 30));
            }

            return item;
        }

        public static void Clear()
        {
            MemoryCache.Default
                .Select(keyValuePair => keyValuePair.Key)
                .ToList()
                .ForEach(key => MemoryCache.Default.Remove(key));
        }

        public static void Remove(string cacheKey)
        {
            // Matches by substring, so Remove("users") evicts "users__abc" for every token and any
            // other key containing that text.
            MemoryCache.Default
                .Where(keyValuePair => keyValuePair.Key.Contains(cacheKey.ToLower()))
                .Select(keyValuePair => keyValuePair.Key)
                .ToList()
                .ForEach(key => MemoryCache.Default.Remove(key));
        }
    }
}
