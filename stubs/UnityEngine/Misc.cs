// Stand-in for the Unity engine API (UnityEngine): Debug, Application, PlayerPrefs, JsonUtility, Random,
// Mathf, Vector2/Vector3/Quaternion/Color and TouchScreenKeyboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // Each message is one line on Console.Out and one entry of EngineHost.Log.
    public static class Debug
    {
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void LogWarning(object message) => Write("Warning: " + (message ?? "Null"));
        public static void LogError(object message) => Write("Error: " + (message ?? "Null"));

        static void Write(string line)
        {
            // Line breaks become spaces so each message stays on one line, whereas Unity keeps
            // them in the logged message.
            line = line.Replace("\r", "").Replace('\n', ' ');
            lock (EngineHost.Log) EngineHost.Log.Add(line);
            Console.Out.WriteLine(line);
        }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        // From PERSISTENT_DATA_PATH, read at each access (default: ~/.werewolf-helper); created if missing.
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(p))
                    p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".werewolf-helper");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        public static RuntimePlatform platform =>
            OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;

        public static void Quit()
        {
            // This only sets the flag and saves prefs, and nothing shuts down here. A Unity player
            // exits.
            EngineHost.QuitRequested = true;
            PlayerPrefs.Save(); // as Unity, which writes the prefs when the player quits
            Debug.Log("Application.Quit");
        }

        /// <summary>
        /// This only logs the URL, while Unity opens it with the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

        // No renderer: writes a blank placeholder picture (relative names go under persistentDataPath),
        // as a device does, after the end of the frame is over.
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename);
            EngineHost.s_afterFrame.Add(() => File.WriteAllBytes(path, BlankPng.Bytes));
            Debug.Log("CaptureScreenshot " + path);
        }
    }

    // A valid 1x1 white PNG, built once.
    internal static class BlankPng
    {
        static byte[] s_bytes;
        public static byte[] Bytes => (byte[])(s_bytes ??= Build()).Clone();

        static byte[] Build()
        {
            var ms = new MemoryStream();
            ms.Write(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
            Chunk(ms, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 6, 0, 0, 0 }); // 1x1, 8-bit RGBA
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true)) z.Write(new byte[] { 0, 255, 255, 255, 255 });
            Chunk(ms, "IDAT", raw.ToArray());
            Chunk(ms, "IEND", Array.Empty<byte>());
            return ms.ToArray();
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] head = { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length };
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            data.CopyTo(body, 4);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            crc ^= 0xFFFFFFFF;
            s.Write(head); s.Write(body);
            s.Write(new[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
        }
    }

    // Kept in memory; loaded lazily from PlayerPrefs.json in persistentDataPath, written by Save().
    // When persistentDataPath changes, the prefs are reloaded from the new folder (unsaved values dropped).
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        const string FileName = "PlayerPrefs.json";
        static Store s_store;
        static string s_dir;

        static Store Data
        {
            get
            {
                string dir = Application.persistentDataPath;
                if (s_store == null || s_dir != dir)
                {
                    s_dir = dir;
                    s_store = new Store();
                    string file = Path.Combine(dir, FileName);
                    if (File.Exists(file))
                    {
                        try { s_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) ?? new Store(); }
                        catch (JsonException) { s_store = new Store(); }
                    }
                }
                return s_store;
            }
        }

        internal static void ResetCache() { s_store = null; s_dir = null; }

        public static bool HasKey(string key) { var d = Data; return d.ints.ContainsKey(key) || d.floats.ContainsKey(key) || d.strings.ContainsKey(key); }
        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key) => GetFloat(key, 0f);
        public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static void SetInt(string key, int value) { DeleteKey(key); Data.ints[key] = value; }
        public static void SetFloat(string key, float value) { DeleteKey(key); Data.floats[key] = value; }
        public static void SetString(string key, string value) { DeleteKey(key); Data.strings[key] = value ?? ""; }
        public static void DeleteKey(string key) { var d = Data; d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key); }
        public static void Save()
        {
            Store d = Data;
            File.WriteAllText(Path.Combine(s_dir, FileName), JsonSerializer.Serialize(d, new JsonSerializerOptions { WriteIndented = true }));
        }
    }

    // Public fields (and properties) through System.Text.Json; text kept unescaped as Unity writes it.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions s_compact = Options(false), s_pretty = Options(true);
        static JsonSerializerOptions Options(bool pretty) => new JsonSerializerOptions
        {
            IncludeFields = true,
            WriteIndented = pretty,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            AllowTrailingCommas = true,
            ReadCommentHandling = JsonCommentHandling.Skip,
        };
        public static T FromJson<T>(string json) => string.IsNullOrWhiteSpace(json) ? default : JsonSerializer.Deserialize<T>(json, s_compact);
        public static object FromJson(string json, Type type) => string.IsNullOrWhiteSpace(json) ? null : JsonSerializer.Deserialize(json, type, s_compact);
        public static string ToJson(object obj) => ToJson(obj, false);
        /// <summary>
        /// Dictionaries are serialized here as System.Text.Json allows, while Unity's JsonUtility
        /// skips dictionary fields.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? s_pretty : s_compact);
    }

    public static class Random
    {
        static System.Random s_rng = new System.Random();
        public static void InitState(int seed) => s_rng = new System.Random(seed);
        /// <summary>
        /// When max is below min this always gives min, while Unity then picks from the reversed
        /// range.
        /// </summary>
        public static int Range(int min, int max) => max <= min ? min : s_rng.Next(min, max);          // max exclusive
        public static float Range(float min, float max) => min + (float)s_rng.NextDouble() * (max - min); // inclusive
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
        public static float Ceil(float f) => (float)Math.Ceiling(f);
        public static float Abs(float f) => Math.Abs(f);
        public static float Clamp(float v, float min, float max) => v < min ? min : v > max ? max : v;
        public static int Clamp(int v, int min, int max) => v < min ? min : v > max ? max : v;
        public static float Clamp01(float v) => Clamp(v, 0f, 1f);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public override string ToString() => $"({x:F1}, {y:F1})";
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white => new Color(1, 1, 1, 1);
        public override string ToString() => $"RGBA({r:F3}, {g:F3}, {b:F3}, {a:F3})";
    }

    public static class TouchScreenKeyboard
    {
        /// <summary>
        /// This is always false, as there is no on-screen keyboard here, while Unity reports
        /// whether its keyboard is shown.
        /// </summary>
        public static bool visible => false;
    }
}
