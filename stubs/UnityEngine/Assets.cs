// Stand-in for the Unity engine API (UnityEngine): Resources (files under EngineHost.ResourcesRoot), the
// asset types (TextAsset, Texture2D, AudioClip, blank prefab GameObjects) and the engine components
// Animation, AudioSource and Canvas. Nothing is decoded or played: there is no renderer and no sound.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();
        internal static void ClearCache()
        {
            foreach (var o in s_cache.Values) if (o is GameObject go) go.DestroyNow();
            s_cache.Clear();
        }

        // The file under the resources root with that path and any known extension; null when none.
        public static Object Load(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            string key = path.Replace('\\', '/').Trim('/');
            if (s_cache.TryGetValue(key, out var cached) && !Object.IsNull(cached)) return cached;
            string file = FindFile(key);
            if (file == null) return null;
            string name = Path.GetFileNameWithoutExtension(file);
            Object asset;
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png": case ".jpg": case ".jpeg":
                    var tex = new Texture2D(1, 1); tex.LoadImage(File.ReadAllBytes(file)); asset = tex; break;
                case ".mp3": case ".ogg": case ".wav":
                    asset = new AudioClip(); break;
                case ".prefab":
                    asset = new GameObject(name, true) { m_asset = true }; break;
                default:
                    asset = new TextAsset(File.ReadAllText(file)); break;
            }
            asset.name = name;
            s_cache[key] = asset;
            return asset;
        }

        public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));

        static readonly string[] Known = { ".prefab", ".json", ".txt", ".bytes", ".xml", ".csv", ".png", ".jpg", ".jpeg", ".mp3", ".ogg", ".wav" };

        static string FindFile(string key)
        {
            string full = Path.Combine(EngineHost.ResourcesRoot, key);
            string dir = Path.GetDirectoryName(full), stem = Path.GetFileName(full);
            if (!Directory.Exists(dir)) return null;
            var candidates = Directory.GetFiles(dir)
                .Where(f => Known.Contains(Path.GetExtension(f).ToLowerInvariant()))
                .Where(f => string.Equals(Path.GetFileNameWithoutExtension(f), stem, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => Path.GetFileNameWithoutExtension(f) == stem ? 0 : 1)
                .ThenBy(f => Array.IndexOf(Known, Path.GetExtension(f).ToLowerInvariant()))
                .ToList();
            return candidates.FirstOrDefault();
        }
    }

    public class AsyncOperation : YieldInstruction { }

    // Loading is synchronous here, so the request is done at once.
    public class ResourceRequest : AsyncOperation
    {
        internal ResourceRequest(Object asset) { this.asset = asset; }
        public Object asset { get; }
    }

    public class TextAsset : Object
    {
        internal TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    public sealed class AudioClip : Object { }

    public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }

    public class Texture : Object { }

    // Bytes are kept, not decoded.
    public class Texture2D : Texture
    {
        byte[] m_bytes;
        /// <summary>
        /// Width and height are ignored in this stub, while Unity allocates a texture of that size.
        /// </summary>
        public Texture2D(int width, int height) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        public bool LoadImage(byte[] data)
        {
            if (data == null || data.Length == 0) return false;
            m_bytes = (byte[])data.Clone();
            return true;
        }

        /// <summary>
        /// Gives back the loaded bytes unchanged (JPEG data included), or a blank PNG when nothing
        /// was loaded. Unity instead encodes the texture's pixels as PNG.
        /// </summary>
        public byte[] EncodeToPNG() => m_bytes != null ? (byte[])m_bytes.Clone() : BlankPng.Bytes;

        internal static Texture2D Blank() { var t = new Texture2D(1, 1) { name = "blank" }; t.LoadImage(BlankPng.Bytes); return t; }
    }

    public sealed class AnimationClip : Object
    {
        public float length => 0f;
    }

    // Clips are blank: every clip has length 0.
    public sealed class Animation : Behaviour
    {
        /// <summary>
        /// This always gives true, and GetClip below always returns a new clip, even for a name
        /// that does not exist. Unity returns false and null when no such clip is found.
        /// </summary>
        public bool Play(string animation) => true;
        public AnimationClip GetClip(string name) => new AnimationClip { name = name };
    }

    // No sound: isPlaying is true after Play while a clip is set, until Stop (clips have no length).
    public sealed class AudioSource : Behaviour
    {
        AudioClip m_clip;
        bool m_playing;
        float m_volume = 1f;
        public AudioClip clip { get => m_clip; set { if (!ReferenceEquals(value, m_clip)) m_playing = false; m_clip = value; } }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public bool loop { get; set; }
        public bool isPlaying => m_playing && m_clip != null;
        public void Play() { m_playing = m_clip != null; }
        public void Stop() { m_playing = false; }
    }

    public sealed class Canvas : Behaviour { }
}
