// Stand-in for the Unity engine's value types, services, assets and WWW downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's value types, input, logging, storage, assets and WWW with plain .NET.
    /// PlayerPrefs lives in a JSON file under persistentDataPath, downloads run as tasks that
    /// Engine waits for each frame, and textures only hold raw bytes.
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public override string ToString() => $"({r}, {g}, {b}, {a})";
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        public static bool GetKey(KeyCode key) => Engine.HeldKeys.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".card-companion");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Prints the address instead of opening it, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier =>
            Convert.ToHexString(System.Security.Cryptography.SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))).ToLowerInvariant();
    }

    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        public static string GetString(string key) => Read().TryGetValue(key, out string value) ? value : "";

        public static void SetString(string key, string value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value;
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }
    }

    public class Sprite : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        byte[] data = new byte[0];
        public Texture2D(int width, int height) { }
        public int size => data.Length;

        /// <summary>Keeps the image bytes; nothing is decoded or drawn.</summary>
        public bool LoadImage(byte[] bytes)
        {
            data = bytes ?? new byte[0];
            // Any non-empty array counts as loaded here; Unity returns false for bytes that are
            // not a PNG or JPG image.
            return data.Length > 0;
        }

        /// <summary>
        /// Gives back the stored bytes without encoding them, unlike Unity.
        /// </summary>
        public byte[] EncodeToJPG() => data;
    }

    public static class Resources
    {
        /// <summary>Art is missing: a sprite is a blank placeholder carrying its name. A text asset is read from the Resources folder beside the build.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(Sprite))
                return new Sprite { name = path } as T;
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, path + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = path, text = File.ReadAllText(file) } as T;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    /// <summary>GETs, or POSTs a form, over http:// or reads a file:// address.</summary>
    public class WWW
    {
        static readonly HttpClient Client = new HttpClient();
        readonly Task<byte[]> request;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            request = Fetch(url, form);
            Engine.Requests.Add(request);
        }

        async Task<byte[]> Fetch(string url, WWWForm form)
        {
            try
            {
                if (url.StartsWith("file://"))
                    return File.ReadAllBytes(new Uri(url).LocalPath);
                HttpResponseMessage reply = form == null
                    ? await Client.GetAsync(url)
                    : await Client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                return await reply.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                error = e.Message;
                return new byte[0];
            }
        }

        public bool isDone => request.IsCompleted;
        public string error { get; private set; }
        public byte[] bytes => request.Result;
        public string text => Encoding.UTF8.GetString(bytes);

        /// <summary>As in the engine, a failed request gives a small question-mark placeholder.</summary>
        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(2, 2);
                texture.LoadImage(error == null ? bytes : Encoding.ASCII.GetBytes("?"));
                return texture;
            }
        }
    }

    public class Animator : Component
    {
        internal Dictionary<string, bool> flags = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => flags[name] = value;
        public bool GetBool(string name) => flags.TryGetValue(name, out bool value) && value;
        public IReadOnlyDictionary<string, bool> Flags => flags;
    }
}
