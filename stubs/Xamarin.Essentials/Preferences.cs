// Stand-in for Xamarin.Essentials (device part): Preferences, string values kept in a JSON file
// (FilePath), so that a second start of the app reads what the first one saved.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly object gate = new object();

        public static string FilePath { get; set; } = Path.Combine(Path.GetTempPath(), "MyCoffeeApp", "preferences.json");

        static Dictionary<string, string> Load() =>
            File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();

        static void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        public static string Get(string key, string defaultValue)
        {
            lock (gate)
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        public static void Set(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                // As on the phone, a null value removes the key.
                if (value == null) values.Remove(key);
                else values[key] = value;
                Save(values);
            }
        }
    }
}
