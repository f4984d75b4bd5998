// Stand-in for the appC cloud SDK: its data store (a key-value server, here a JSON file under
// Application.persistentDataPath), analytics (nothing to do) and purchase (billing: answers unpaid,
// only keeps the item counts the game sets). Only the members the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class AppCCloud
{
    public enum API { DataStore, Analytics, Purchase }

    public const string StoreFileName = "appccloud_store.json";

    public readonly _Data Data = new _Data();
    public readonly _Purchase Purchase = new _Purchase();

    public AppCCloud SetMK_iOS(string mediaKey) { return this; }
    public AppCCloud On(API api) { return this; }
    public AppCCloud Start() { return this; }

    public class DataStore
    {
        public DataStore(string text) { Text = text; }
        public string Text { get; private set; }
    }

    public class Item
    {
        public Item(int count) { Count = count; }
        public int Count { get; private set; }
    }

    public class _Data
    {
        public void SetDataStore(string key, string value)
        {
            StoreFile f = StoreFile.Load();
            f.Data[key] = value ?? string.Empty;
            f.Save();
        }

        // null for a key never set, as the server answers.
        public DataStore GetDataStore(string key)
        {
            string text;
            return StoreFile.Load().Data.TryGetValue(key, out text) ? new DataStore(text) : null;
        }
    }

    public class _Purchase
    {
        public void SetItemCount(string category, int count)
        {
            StoreFile f = StoreFile.Load();
            f.Items[category] = count;
            f.Save();
        }

        public Item GetItem(string category)
        {
            int count;
            return new Item(StoreFile.Load().Items.TryGetValue(category, out count) ? count : 0);
        }

        // The store screen takes the app to the background and back; nothing is ever bought here.
        public void OpenPurchaseView()
        {
            Console.WriteLine("[store] purchase view opened (billing stand-in: nothing bought)");
            UnityEngine.Engine.QueuePause(true);
            UnityEngine.Engine.QueuePause(false);
        }
    }

    // Read on every call and written on every change, so a new persistentDataPath is honoured at once.
    private class StoreFile
    {
        public Dictionary<string, string> Data { get; set; } = new Dictionary<string, string>();
        public Dictionary<string, int> Items { get; set; } = new Dictionary<string, int>();

        private static string FilePath()
        {
            return Path.Combine(UnityEngine.Application.persistentDataPath, StoreFileName);
        }

        public static StoreFile Load()
        {
            string path = FilePath();
            if (!File.Exists(path)) return new StoreFile();
            try
            {
                StoreFile f = JsonSerializer.Deserialize<StoreFile>(File.ReadAllText(path)) ?? new StoreFile();
                if (f.Data == null) f.Data = new Dictionary<string, string>();
                if (f.Items == null) f.Items = new Dictionary<string, int>();
                return f;
            }
            catch (JsonException e)
            {
                Console.WriteLine("[store] unreadable " + path + " (" + e.Message + "), starting empty");
                return new StoreFile();
            }
        }

        public void Save()
        {
            string path = FilePath();
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, JsonSerializer.Serialize(this));
        }
    }
}
