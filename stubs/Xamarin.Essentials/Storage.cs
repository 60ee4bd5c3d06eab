// Stand-in for Xamarin.Essentials Preferences and SecureStorage: each a JSON file under
// LocalApplicationData/WeldeLor (or the folder in WELDELOR_DATA_DIR), re-read on every call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    internal sealed class JsonStore
    {
        static readonly object gate = new object();
        readonly string fileName;

        public JsonStore(string fileName) => this.fileName = fileName;

        public static string DataDirectory
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("WELDELOR_DATA_DIR");
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "WeldeLor");
                return dir;
            }
        }

        string FilePath => Path.Combine(DataDirectory, fileName);

        Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        void Save(Dictionary<string, string> values)
        {
            Directory.CreateDirectory(DataDirectory);
            var tmp = FilePath + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(values, Formatting.Indented));
            if (File.Exists(FilePath))
                File.Replace(tmp, FilePath, null);
            else
                File.Move(tmp, FilePath);
        }

        public bool TryGet(string key, out string value)
        {
            lock (gate)
                return Load().TryGetValue(key, out value);
        }

        public void Set(string key, string value)
        {
            lock (gate)
            {
                var values = Load();
                if (value == null)
                    values.Remove(key);
                else
                    values[key] = value;
                Save(values);
            }
        }

        public bool Remove(string key)
        {
            lock (gate)
            {
                var values = Load();
                if (!values.Remove(key))
                    return false;
                Save(values);
                return true;
            }
        }
    }

    public static class Preferences
    {
        static readonly JsonStore store = new JsonStore("preferences.json");

        public static bool ContainsKey(string key) => store.TryGet(key, out _);

        public static string Get(string key, string defaultValue) => store.TryGet(key, out var value) ? value : defaultValue;

        public static void Set(string key, string value) => store.Set(key, value);

        public static void Remove(string key) => store.Remove(key);
    }

    public static class SecureStorage
    {
        /// <summary>
        /// Values are stored as plain JSON text in securestorage.json, unlike Xamarin.Essentials
        /// SecureStorage, which keeps them encrypted in the platform's keychain or keystore.
        /// </summary>
        static readonly JsonStore store = new JsonStore("securestorage.json");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.TryGet(key, out var value) ? value : null);

        public static Task SetAsync(string key, string value)
        {
            if (value == null)
                throw new ArgumentNullException(nameof(value));
            store.Set(key, value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key) => store.Remove(key);
    }
}
