// Stand-in for the MonkeyCache.FileStore library: Barrel, a cache of JSON values, each with an
// expiry, kept in one file under the temp folder so that it outlives the process.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace MonkeyCache.FileStore
{
    public class Barrel
    {
        class Entry
        {
            public string Data { get; set; }
            public DateTime ExpiresUtc { get; set; }
        }

        // Names the cache's folder; the entry assembly's name when not set.
        public static string ApplicationId { get; set; }

        public static Barrel Current { get; } = new Barrel();

        readonly object gate = new object();

        static string FilePath =>
            Path.Combine(Path.GetTempPath(), ApplicationId ?? Assembly.GetEntryAssembly()?.GetName().Name ?? "app", "barrel.json");

        Dictionary<string, Entry> Load()
        {
            var path = FilePath;
            return File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(path))
                : new Dictionary<string, Entry>();
        }

        void Save(Dictionary<string, Entry> entries)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(entries));
        }

        public void Add<T>(string key, T data, TimeSpan expireIn)
        {
            lock (gate)
            {
                var entries = Load();
                entries[key] = new Entry { Data = JsonSerializer.Serialize(data), ExpiresUtc = DateTime.UtcNow.Add(expireIn) };
                Save(entries);
            }
        }

        // The stored value, expired or not; default when there is none.
        public T Get<T>(string key)
        {
            lock (gate)
                return Load().TryGetValue(key, out var entry) ? JsonSerializer.Deserialize<T>(entry.Data) : default;
        }

        // A key with nothing stored counts as expired.
        public bool IsExpired(string key)
        {
            lock (gate)
                return !Load().TryGetValue(key, out var entry) || entry.ExpiresUtc <= DateTime.UtcNow;
        }

        public void EmptyAll()
        {
            lock (gate)
                Save(new Dictionary<string, Entry>());
        }
    }
}
