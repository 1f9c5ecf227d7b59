// Stand-in for Unity's PlayerPrefs (engine stand-in): kept in memory and in a JSON file, written on every change.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // The file's shape: each value sits under its kind, so an int stays an int.
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { WriteIndented = true };

        private static string filePath;
        private static Store store;

        // Where the values are kept. Setting it points the store at that file and loads it (no file: empty).
        public static string FilePath
        {
            get
            {
                if (filePath == null)
                {
                    filePath = DefaultPath();
                }
                return filePath;
            }
            set
            {
                filePath = value;
                store = Load(filePath);
            }
        }

        private static string DefaultPath()
        {
            // Unity chooses its own storage place for each platform and offers no path setting;
            // here the PLAYERPREFS_PATH environment variable decides, or else a file under the
            // user's home folder.
            string fromEnvironment = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
            if (!string.IsNullOrEmpty(fromEnvironment))
            {
                return fromEnvironment;
            }
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return Path.Combine(home, ".local", "share", "basketball-game", "playerprefs.json");
        }

        private static Store Values
        {
            get
            {
                if (store == null)
                {
                    store = Load(FilePath);
                }
                return store;
            }
        }

        private static Store Load(string path)
        {
            if (!File.Exists(path))
            {
                return new Store();
            }
            Store loaded = JsonSerializer.Deserialize<Store>(File.ReadAllText(path), JsonOptions);
            if (loaded == null)
            {
                return new Store();
            }
            loaded.Ints = loaded.Ints ?? new Dictionary<string, int>();
            loaded.Strings = loaded.Strings ?? new Dictionary<string, string>();
            return loaded;
        }

        public static void Save()
        {
            string path = Path.GetFullPath(FilePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(Values, JsonOptions));
        }

        private static void Remove(string key)
        {
            Values.Ints.Remove(key);
            Values.Strings.Remove(key);
        }

        public static int GetInt(string key)
        {
            int value;
            return Values.Ints.TryGetValue(key, out value) ? value : 0;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Values.Ints[key] = value;
            // Every set writes the whole file to disk. Unity keeps changes in memory until Save is
            // called or the application quits.
            Save();
        }

        public static string GetString(string key)
        {
            string value;
            return Values.Strings.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Values.Strings[key] = value ?? string.Empty;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.Ints.ContainsKey(key) || Values.Strings.ContainsKey(key);
        }
    }
}
