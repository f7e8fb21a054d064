/*
 * Serves key-prefix storage requests from an ILocalStorage. Get resolves the prefixes to concrete
 * keys, loads those entries, sorts them by creation or expiration time and trims them to the
 * requested maximum. Clear resolves prefixes the same way and deletes every matching key. Save
 * hands the whole request to the local storage under its Key. Every Get result carries the
 * request's Id.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using Elvera.Common.Batteries;
using Elvera.Domain.TextChecking.Storage;
using Elvera.Domain.TextChecking.Storage.Models;
using Elvera.Services.CoreApi.Utils;

namespace Elvera.Services.CoreApi.CheckingService.Storage
{
    public class KeyPrefixesStorage : IKeyPrefixesStorage
    {
        private readonly ILocalStorage _localStorage;

        public KeyPrefixesStorage(ILocalStorage localStorage)
        {
            _localStorage = localStorage;
        }

        public StorageEntries Get(StorageGet storageGet)
        {
            Guard.ArgumentNotNull(storageGet, nameof(storageGet));
            
            // Prefixes are expanded to the actual stored keys first, because the local storage
            // reads and clears by exact key.
            var storageKeys = _localStorage.GetKeys(storageGet.KeyPrefixes);
            // With no matching keys, the second lookup is skipped and the reply carries only the
            // Id. Data keeps whatever default StorageEntries gives it.
            if (storageKeys.Count == 0)
            {
                return new StorageEntries
                {
                    Id = storageGet.Id
                };
            }
            
            var storageDataList = _localStorage.Get(storageKeys);

            // Sorting and trimming happen here, after all matching entries are loaded.
            return GetSortedResult(storageGet, storageDataList);
        }

        public void Clear(ImmutableList<string> keyPrefixes)
        {
            // The same prefix-to-key expansion as Get, so Clear removes exactly what Get would
            // have returned, ignoring MaxEntries.
            var storageKeys = _localStorage.GetKeys(keyPrefixes);
            _localStorage.Clear(storageKeys);
        }

        public void Save(StorageSave storageSave)
        {
            // The StorageSave object itself, not only its Data, is passed to StorageData along
            // with its Key.
            _localStorage.Set(new StorageData(storageSave.Key, storageSave));
        }
        
        /// <summary>
        /// Turns the requested sort field into a key selector over StorageData. An enum value other
        /// than the two handled throws ArgumentOutOfRangeException.
        /// </summary>
        private static Func<StorageData, DateTime> GetOrderHandle(OrderByStorage storage)
        {
            DateTime GetExpirationTime(StorageData storageData) => storageData.ExpirationTime;
            DateTime GetCreationTime(StorageData storageData) => storageData.CreationTime;

            switch (storage)
            {
                case OrderByStorage.CreationTime:
                    return GetCreationTime;
                case OrderByStorage.ExpirationTime:
                    return GetExpirationTime;
                default:
                    throw new ArgumentOutOfRangeException(nameof(storage), storage, null);
            }
        }

        private StorageEntries GetSortedResult(StorageGet storageGet, ImmutableList<StorageData> storageDataList)
        {
            // When the request leaves them out, the defaults are creation time and descending
            // order, giving the newest entries first.
            var orderHandler = GetOrderHandle(storageGet.OrderByStorage.IfNone(OrderByStorage.CreationTime));
            var direction = storageGet.DirectionStorage.IfNone(DirectionStorage.Desc);

            var storageEntries = new StorageEntries
            {
                Id = storageGet.Id
            };

            switch (direction)
            {
                case DirectionStorage.Asc:
                    // Sorting happens before ToStorageList, so MaxEntries keeps the first N in the
                    // chosen order. For example, ascending with MaxEntries 2 over creation times
                    // 3, 1, 2 keeps the entries created at 1 and 2.
                    storageEntries.Data = storageDataList.OrderBy(orderHandler).ToStorageList(storageGet.MaxEntries);
                    break;
                
                case DirectionStorage.Desc:
                    storageEntries.Data = storageDataList.OrderByDescending(orderHandler).ToStorageList(storageGet.MaxEntries);
                    break;
                
                default:
                    // Reached only for a DirectionStorage value outside Asc and Desc.
                    throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
            }

            return storageEntries;
        }
    }
}
