/*
 * Keeps two string maps: values, which every getter reads, and saved, which holds only what the
 * setters wrote and is what SaveToDisk writes. Load fills both lazily on first use, and again
 * whenever the persistent data path changes, laying the saved keys over the DefaultSave defaults.
 */
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Key/value save store. Values are kept as strings, so GetString reads what SetInt stored. It
/// starts from the card tables in Resources/DefaultSave, overlaid with the saved file; SaveToDisk
/// writes what was set into that file.
/// </summary>
public static class SaveSystem
{
    static Dictionary<string, string> values;
    static Dictionary<string, string> saved;
    static string loadedPath;

    static string SavePath
    {
        get { return Application.persistentDataPath + "/Save.json"; }
    }

    static void Load()
    {
        // Comparing with loadedPath makes the load run once per path; when the path changes, both
        // maps are rebuilt from disk, so anything set but not yet saved is dropped.
        if (loadedPath != SavePath)
        {
            loadedPath = SavePath;
            values = JsonConvert.DeserializeObject<Dictionary<string, string>>(Resources.Load<TextAsset>("DefaultSave").text);
            saved = File.Exists(loadedPath)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(loadedPath))
                : new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> pair in saved)
            {
                values[pair.Key] = pair.Value;
            }
        }
    }

    static Dictionary<string, string> Values
    {
        get
        {
            Load();
            return values;
        }
    }

    public static string GetString(string key)
    {
        string value;
        return Values.TryGetValue(key, out value) ? value : "";
    }

    public static int GetInt(string key)
    {
        int value;
        // A missing or non-numeric value leaves the result at 0.
        int.TryParse(GetString(key), out value);
        return value;
    }

    public static bool GetBool(string key)
    {
        bool value;
        // Anything other than True or False, in any case, gives false.
        bool.TryParse(GetString(key), out value);
        return value;
    }

    public static void SetString(string key, string value)
    {
        // Reading Values runs Load first, so saved exists before the next line writes to it.
        Values[key] = value;
        saved[key] = value;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString());
    }

    public static void SetBool(string key, bool value)
    {
        SetString(key, value.ToString());
    }

    public static void SaveToDisk(string reason)
    {
        Load();
        // Only the keys that were set are written; the defaults stay in Resources.
        File.WriteAllText(SavePath, JsonConvert.SerializeObject(saved));
        Debug.Log("SaveToDisk: " + reason);
    }
}
