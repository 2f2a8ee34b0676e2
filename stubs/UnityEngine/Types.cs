// Stand-in for the Unity engine (see Engine.cs): values, assets, settings and services that the
// game scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
    /// <summary>
    /// Prints each channel in the default invariant form, such as RGBA(1, 1, 1, 1), where Unity
    /// prints three decimals, such as RGBA(1.000, 1.000, 1.000, 1.000).
    /// </summary>
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1, 0);
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        /// <summary>A turn of angle degrees about a unit axis.</summary>
        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            double half = angle * Math.PI / 360, s = Math.Sin(half);
            return new Quaternion((float)(axis.x * s), (float)(axis.y * s), (float)(axis.z * s), (float)Math.Cos(half));
        }

        public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
            a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
            a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
            a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
            a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Transform parent;

        public void SetParent(Transform p) => parent = p;
        public void Rotate(Vector3 axis, float angle) => rotation *= Quaternion.AngleAxis(angle, axis);
    }

    public class Rigidbody : Component { }

    public struct Color
    {
        public float r, g, b, a;
        public static Color white => new Color { r = 1, g = 1, b = 1, a = 1 };
        public override string ToString() => FormattableString.Invariant($"RGBA({r}, {g}, {b}, {a})");
    }

    public enum TextureFormat { RGB24, DXT1 }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        byte[] pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored here, and the buffer is always four bytes
        /// a pixel, unlike Unity, which sizes the texture by its format.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGB24, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 4];
        }

        /// <summary>Decodes an image file's bytes; false, and the texture unchanged, on bad data.</summary>
        public bool LoadImage(byte[] data)
        {
            try
            {
                var image = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                (width, height, pixels) = (image.Width, image.Height, image.Data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            new ImageWriter().WritePng(pixels, width, height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, png);
            return png.ToArray();
        }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Find never gives null in this stub: any name yields a new shader carrying that name,
        /// unlike Unity, which gives null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public Shader shader;
        public readonly HashSet<string> keywords = new HashSet<string>();
        public readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void SetFloat(string property, float value) => floats[property] = value;
    }

    public class Renderer : Component
    {
        Material own;
        /// <summary>Each renderer has its own material.</summary>
        public Material material => own ??= new Material();
    }

    public static class Resources
    {
        static readonly string folder = FindFolder();

        /// <summary>The folder Assets/Resources above the program, where the art lies.</summary>
        static string FindFolder()
        {
            for (var d = new DirectoryInfo(AppContext.BaseDirectory); d != null; d = d.Parent)
                if (Directory.Exists(Path.Combine(d.FullName, "Assets", "Resources")))
                    return Path.Combine(d.FullName, "Assets", "Resources");
            return Path.Combine("Assets", "Resources");
        }

        /// <summary>The image Assets/Resources/path.png or .jpg as a texture named path; null when there is none.</summary>
        public static Object Load(string path)
        {
            // Only .png and .jpg files on disk are found, and always as a Texture2D, unlike Unity,
            // whose Resources.Load reaches any asset type built into the player.
            string file = new[] { ".png", ".jpg" }.Select(e => Path.Combine(folder, path + e)).FirstOrDefault(File.Exists);
            if (file == null) return null;
            var texture = new Texture2D(1, 1) { name = path };
            texture.LoadImage(File.ReadAllBytes(file));
            return texture;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, where the call unloads assets no longer referenced and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>
    /// A request for a file:// address. As the engine's downloads do, it ends later: the frame loop
    /// reads the file after the frame's Updates, before the coroutines run on. A coroutine waits
    /// for it by yielding it.
    /// </summary>
    public class WWW : IEnumerator, IDisposable
    {
        internal static readonly List<WWW> pending = new List<WWW>();
        readonly string url;
        byte[] bytes;

        public WWW(string url)
        {
            this.url = url;
            pending.Add(this);
        }

        public bool isDone { get; private set; }

        internal void Finish()
        {
            bytes = File.ReadAllBytes(url.Substring("file://".Length));
            isDone = true;
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (isDone) texture.LoadImage(bytes);
            else Debug.LogError("WWW: the request has not finished, nothing is loaded");
        }

        public void Dispose() => bytes = null;

        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !isDone;
        void IEnumerator.Reset() { }
    }

    public static class Application
    {
        static string dataPath = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "bus-menus");

        /// <summary>The folder of settings, saves and skins: PERSISTENT_DATA_PATH, or bus-menus in the user's data folder.</summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }

        public static int targetFrameRate = -1;
        public static string version = "1.0";
        /// <summary>Set by Quit: the host ends.</summary>
        public static bool hasQuit;

        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the platform's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Open URL: " + url);

        /// <summary>
        /// Only sets hasQuit and logs, unlike Unity, which ends the running player.
        /// </summary>
        public static void Quit()
        {
            hasQuit = true;
            Debug.Log("Application.Quit");
        }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class QualitySettings
    {
        static int level;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        public static int GetQualityLevel() => level;
    }

    public static class SystemInfo
    {
        /// <summary>There is no graphics device here.</summary>
        public static Rendering.GraphicsDeviceType graphicsDeviceType => Rendering.GraphicsDeviceType.Null;
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
        /// <summary>The host's frames are an eighth of a second apart.</summary>
        public static float deltaTime = 0.125f;
        public static float time;
    }

    public enum KeyCode { Escape, LeftArrow, RightArrow, Return, F1, F2 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

        /// <summary>The host says that a key was released in this frame.</summary>
        public static void Release(KeyCode key) => released.Add(key);
        public static bool GetKeyUp(KeyCode key) => released.Contains(key);
    }

    public static class Debug
    {
        /// <summary>Every line logged since the engine started.</summary>
        public static readonly List<string> history = new List<string>();

        public static void Log(object message)
        {
            history.Add(message + "");
            Console.WriteLine(message);
        }

        /// <summary>
        /// Logs exactly as Log does, to the same history and console, unlike Unity, which files the
        /// message as an error.
        /// </summary>
        public static void LogError(object message) => Log(message);
    }

    /// <summary>Kept in a file under persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values()
        {
            string path = Path.Combine(Application.persistentDataPath, "playerprefs.txt");
            if (path != file)
            {
                file = path;
                values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
            }
            return values;
        }

        static void Write() => File.WriteAllLines(file, values.Select(p => p.Key + "\t" + p.Value));

        public static int GetInt(string key, int defaultValue = 0) =>
            int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Values().TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => SetString(key, value.ToString(CultureInfo.InvariantCulture));

        public static void SetString(string key, string value)
        {
            Values()[key] = value;
            Write();
        }

        public static void DeleteAll()
        {
            Values().Clear();
            Write();
        }
    }
}

namespace UnityEngine.Rendering
{
    public enum GraphicsDeviceType { Null }
}
