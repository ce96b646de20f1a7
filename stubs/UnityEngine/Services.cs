// Stand-in for the Unity engine: time, input, application, logging, PlayerPrefs, JsonUtility,
// Resources, assets, audio, sprites, GUI, screen, camera, canvas, coroutine yields and SceneManager.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time
        {
            get { return (float)Host.time; }
        }

        public static float deltaTime
        {
            get { return 1f / 60; }
        }
    }

    public enum KeyCode
    {
        Space,
        Escape
    }

    /// <summary>
    /// Keys and buttons count as down or up for the one frame after the host presses or releases
    /// them; axes keep the host's value.
    /// </summary>
    public static class Input
    {
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static HashSet<string> buttonsDown = new HashSet<string>();
        internal static HashSet<string> buttonsUp = new HashSet<string>();
        internal static Dictionary<string, float> axes = new Dictionary<string, float>();

        internal static void Clear()
        {
            keysDown.Clear();
            keysUp.Clear();
            buttonsDown.Clear();
            buttonsUp.Clear();
        }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetButtonDown(string name) { return buttonsDown.Contains(name); }
        public static bool GetButtonUp(string name) { return buttonsUp.Contains(name); }

        public static float GetAxis(string name)
        {
            float value;
            return axes.TryGetValue(name, out value) ? value : 0;
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        LinuxPlayer
    }

    public enum SystemLanguage
    {
        Chinese,
        ChineseSimplified,
        ChineseTraditional,
        English
    }

    public static class Application
    {
        public static int targetFrameRate;

        /// <summary>
        /// Set by the host; by default from the current UI culture.
        /// </summary>
        public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;

        public static RuntimePlatform platform
        {
            get { return RuntimePlatform.LinuxPlayer; }
        }

        /// <summary>
        /// The folder that holds Resources.
        /// </summary>
        public static string dataPath
        {
            get { return AppContext.BaseDirectory.TrimEnd('/'); }
        }

        public static void Quit()
        {
            Console.WriteLine("Quit");
            Host.quit = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine("Debug: " + message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    /// <summary>
    /// Kept in a JSON file that the host opens, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        public class Data
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Data data = new Data();
        static string path;

        public static void Open(string file)
        {
            path = file;
            data = File.Exists(file) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(file), JsonUtility.options) : new Data();
        }

        static void Save()
        {
            if (path != null)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(data, JsonUtility.options));
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return data.ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return data.strings.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            data.ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            data.strings[key] = value;
            Save();
        }
    }

    public static class JsonUtility
    {
        internal static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static string ToJson(object obj, bool prettyPrint = false)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions(options) { WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>
    /// One asset per file in Resources/PATH, named by the file name; a TextAsset holds the file's text.
    /// </summary>
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object, new()
        {
            var folder = Path.Combine(Application.dataPath, "Resources", path);
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(Create<T>).ToArray();
        }

        public static T Load<T>(string path) where T : Object, new()
        {
            return LoadAll<T>(Path.GetDirectoryName(path)).FirstOrDefault(a => a.name == Path.GetFileName(path));
        }

        static T Create<T>(string file) where T : Object, new()
        {
            var asset = new T();
            asset.name = Path.GetFileNameWithoutExtension(file);
            if (asset is TextAsset)
            {
                (asset as TextAsset).text = File.ReadAllText(file);
            }
            return asset;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    /// <summary>
    /// Art and sound are placeholders with a name: nothing is decoded or drawn.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Component
    {
        public bool mute;

        public void PlayOneShot(AudioClip clip, float volumeScale = 1)
        {
            if (!mute)
            {
                Console.WriteLine("Sound: " + clip.name);
            }
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class GUI
    {
        public static Color color = Color.white;
        public static int depth;

        public static void DrawTexture(Rect position, Texture image)
        {
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    /// <summary>
    /// Orthographic: orthographicSize is half the view's height, centred on the camera's position.
    /// </summary>
    public class Camera : Component
    {
        public float orthographicSize = 5;
        public float aspect = (float)Screen.width / Screen.height;

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var offset = position - transform.position;
            return new Vector3(offset.x / (2 * orthographicSize * aspect) + 0.5f, offset.y / (2 * orthographicSize) + 0.5f, offset.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return transform.position + new Vector3((position.x - 0.5f) * 2 * orthographicSize * aspect, (position.y - 0.5f) * 2 * orthographicSize, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var viewport = WorldToViewportPoint(position);
            return new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, viewport.z);
        }
    }

    public enum RenderMode
    {
        ScreenSpaceOverlay,
        ScreenSpaceCamera,
        WorldSpace
    }

    public class Canvas : Component
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// Without a camera, world units are screen pixels.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera camera, Vector3 worldPoint)
        {
            return camera == null ? (Vector2)worldPoint : (Vector2)camera.WorldToScreenPoint(worldPoint);
        }
    }

    public class YieldInstruction
    {
    }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame : YieldInstruction
    {
    }

    public class Coroutine : YieldInstruction
    {
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// The load happens at the end of the frame, through the builder the host registered.
    /// </summary>
    public static class SceneManager
    {
        public static void LoadScene(string sceneName)
        {
            Host.RequestScene(sceneName);
        }
    }
}
