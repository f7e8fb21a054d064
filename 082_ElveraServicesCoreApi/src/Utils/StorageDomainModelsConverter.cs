/*
 * Translates between storage protocol messages and the domain storage models. Incoming Get, Clear
 * and Save messages become StorageGet, StorageClear and StorageSave. Nullable order and direction
 * become Option values, and each enum is mapped case by case, with unknown values throwing.
 * StorageEntries go back out as MessageEntries. ToStorageList is the extension KeyPrefixesStorage
 * uses to wrap sorted StorageData into StorageEntry values, capped at an optional maximum.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using Elvera.Domain.TextChecking.Storage.Models;
using Elvera.StorageClient.Protocol;
using LanguageExt;
using Entry = Elvera.StorageClient.Protocol.Entry;

namespace Elvera.Services.CoreApi.Utils
{
    public static class StorageDomainModelsConverter
    {
        /// <summary>
        /// A missing OrderBy or Direction becomes None, which KeyPrefixesStorage later defaults to
        /// creation time, descending.
        /// </summary>
        public static StorageGet StorageGetFrom(MessageGet messageGet)
        {
            return new StorageGet(
                messageGet.Id, 
                messageGet.KeyPrefixes, 
                messageGet.MaxEntries, 
                ToOrderByStorage(messageGet.OrderBy), 
                ToDirectionStorage(messageGet.Direction));
        }

        public static StorageClear StorageClearFrom(MessageClear messageClear)
        {
            return new StorageClear(
                messageClear.Id, 
                messageClear.KeyPrefixes);
        }

        /// <summary>
        /// MaxAgeOrigin is not nullable here, so it is always converted, and an unknown value
        /// throws.
        /// </summary>
        public static StorageSave StorageSaveFrom(MessageSave messageSave)
        {
            return new StorageSave(
                messageSave.Id, 
                messageSave.Key, 
                messageSave.Data, 
                messageSave.MaxAgeSeconds, 
                ToMaxAgeOriginStorage(messageSave.MaxAgeOrigin));
        }

        /// <summary>
        /// Each StorageEntry becomes a protocol Entry carrying its Key and Data, and the list is
        /// materialized with ToList.
        /// </summary>
        public static MessageEntries MessageEntriesFrom(StorageEntries storageEntries)
        {
            return new MessageEntries()
            {
                Id = storageEntries.Id,
                Data = storageEntries.Data.Map(ToEntry).ToList()
            };
        }
        
        /// <summary>
        /// Write and Read map to their storage namesakes. Any other value throws
        /// ArgumentOutOfRangeException, so a new protocol value needs a case here.
        /// </summary>
        private static MaxAgeOriginStorage ToMaxAgeOriginStorage(this MaxAgeOrigin maxAgeOrigin)
        {
            switch (maxAgeOrigin)
            {
                case MaxAgeOrigin.Write:
                    return MaxAgeOriginStorage.Write;
                case MaxAgeOrigin.Read:
                    return MaxAgeOriginStorage.Read;
                default:
                    throw new ArgumentOutOfRangeException(nameof(maxAgeOrigin), maxAgeOrigin, null);
            }
        }

        /// <summary>
        /// Null gives None. CreationTime and ExpirationTime map across. Any other value leaves the
        /// switch and reaches the throw after it.
        /// </summary>
        private static Option<OrderByStorage> ToOrderByStorage(this OrderBy? orderBy)
        {
            if (orderBy == null)
            {
                return Prelude.None;
            }
            
            switch (orderBy)
            {
                case OrderBy.CreationTime:
                    return OrderByStorage.CreationTime;
                case OrderBy.ExpirationTime:
                    return OrderByStorage.ExpirationTime;
            }

            throw new ArgumentOutOfRangeException(nameof(orderBy), orderBy, null);
        }
        
        /// <summary>
        /// Same pattern as the order mapping: null gives None, Asc and Desc map across, and
        /// anything else throws.
        /// </summary>
        private static Option<DirectionStorage> ToDirectionStorage(this Direction? direction)
        {
            if (direction == null)
            {
                return Prelude.None;
            }
            
            switch (direction)
            {
                case Direction.Asc:
                    return DirectionStorage.Asc;
                case Direction.Desc:
                    return DirectionStorage.Desc;
            }

            throw new ArgumentOutOfRangeException(nameof(direction), direction, null);
        }

        /// <summary>
        /// With a maximum of n, only the first n items are kept in their current order, so the
        /// caller must sort first. For example, n = 2 over five items yields two entries. With no
        /// maximum, every item is wrapped. A maximum of zero or less gives an empty list, since
        /// Take returns nothing.
        /// </summary>
        public static ImmutableList<StorageEntry> ToStorageList(this IEnumerable<StorageData> list, Option<int> maxValue)
        {
            return maxValue.Match(value => list?.Take(value)
                .Map(data => new StorageEntry(data))
                .ToImmutableList(), () => list.Map(data => new StorageEntry(data)).ToImmutableList());
        }

        /// <summary>
        /// Copies only Key and Data into the protocol Entry.
        /// </summary>
        private static Entry ToEntry(StorageEntry storageEntry)
        {
            return new Entry()
            {
                Key = storageEntry.Key,
                Data = storageEntry.Data
            };
        }
    }
}
