// Stands in for the Plugin.Settings package (not served): a key-value store kept in a JSON file, so
// what the app saves survives a restart. The phone stand-in chooses the file through FilePath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static Settings Current { get; } = new Settings();
    }

    public class Settings
    {
        private readonly object gate = new object();

        /// <summary>The file that holds the values.</summary>
        public string FilePath { get; set; } =
            Environment.GetEnvironmentVariable("INTRANET_SETTINGS_FILE")
            ?? Path.Combine(Path.GetTempPath(), "intranet-app-settings.json");

        /// <summary>
        /// Takes only strings here; the package also has overloads for bool, int, long, double,
        /// DateTime and other types.
        /// </summary>
        public bool AddOrUpdateValue(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                var serializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
                using (var stream = File.Create(FilePath))
                    serializer.WriteObject(stream, values);
                return true;
            }
        }

        public string GetValueOrDefault(string key, string defaultValue)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var value) ? value : defaultValue;
            }
        }

        private Dictionary<string, string> Load()
        {
            if (!File.Exists(FilePath))
                return new Dictionary<string, string>();
            var serializer = new DataContractJsonSerializer(typeof(Dictionary<string, string>), new DataContractJsonSerializerSettings { UseSimpleDictionaryFormat = true });
            using (var stream = File.OpenRead(FilePath))
                return stream.Length == 0 ? new Dictionary<string, string>() : (Dictionary<string, string>)serializer.ReadObject(stream);
        }
    }
}
