using System;
using System.Collections.Generic;
using System.IO;
using LanguageExt;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using static LanguageExt.Prelude;

namespace Elvera.Domain.TextChecking.Storage
{
    /// <summary>
    /// Each storage is a JSON file of the folder, named after it: its values with their expiries.
    /// </summary>
    public sealed class CommonPersistentStorageFactory : ICommonPersistentStorageFactory
    {
        private readonly string _folder;
        private readonly Dictionary<string, Storage> _storages = new Dictionary<string, Storage>();

        public CommonPersistentStorageFactory(string folder)
        {
            _folder = folder;
        }

        public ICommonPersistentStorage GetOrCreateStorage(string name)
        {
            lock (_storages)
            {
                if (!_storages.TryGetValue(name, out var storage))
                {
                    storage = _storages[name] = new Storage(Path.Combine(_folder, name + ".json"));
                }

                return storage;
            }
        }

        private sealed class Entry
        {
            public JToken Value { get; set; }

            public DateTime? ExpiresAtUtc { get; set; }
        }

        private sealed class Storage : ICommonPersistentStorage
        {
            private readonly string _path;
            private readonly object _lock = new object();

            public Storage(string path)
            {
                _path = path;
            }

            public Option<T> Retrieve<T>(string key)
            {
                lock (_lock)
                {
                    return Read().TryGetValue(key, out var entry) && (entry.ExpiresAtUtc == null || entry.ExpiresAtUtc > DateTime.UtcNow)
                        ? Some(entry.Value.ToObject<T>())
                        : None;
                }
            }

            public void Save<T>(string key, T value, Option<DateTime> expiresAtUtc)
            {
                lock (_lock)
                {
                    var entries = Read();
                    entries[key] = new Entry { Value = JToken.FromObject(value), ExpiresAtUtc = expiresAtUtc.MatchUnsafe(at => (DateTime?)at, () => null) };
                    Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    File.WriteAllText(_path, JsonConvert.SerializeObject(entries));
                }
            }

            private Dictionary<string, Entry> Read() =>
                File.Exists(_path)
                    ? JsonConvert.DeserializeObject<Dictionary<string, Entry>>(File.ReadAllText(_path)) ?? new Dictionary<string, Entry>()
                    : new Dictionary<string, Entry>();
        }
    }
}
