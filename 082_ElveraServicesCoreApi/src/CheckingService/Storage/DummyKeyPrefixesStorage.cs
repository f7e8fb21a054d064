/*
 * Implements IKeyPrefixesStorage with nothing behind it: Get returns a new StorageEntries with no
 * Id or Data set, and Clear and Save do nothing.
 */
using System.Collections.Immutable;
using Elvera.Domain.TextChecking.Storage;
using Elvera.Domain.TextChecking.Storage.Models;

namespace Elvera.Services.CoreApi.CheckingService.Storage
{
    public class DummyKeyPrefixesStorage : IKeyPrefixesStorage
    {
        public StorageEntries Get(StorageGet storageGet)
        {
            return new StorageEntries();
        }

        public void Clear(ImmutableList<string> keyPrefixes)
        {
        }

        public void Save(StorageSave storageSave)
        {
        }
    }
}
