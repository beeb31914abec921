// Stand-in for Unity's runtime services (Time, Input, Screen, Debug, PlayerPrefs, Application, WWW,
// GUI and the script attributes): a plain replacement for what the scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float timeScale { get; set; } = 1;

        // A frame is 0.02 s of game time times the time scale.
        internal static void Advance() { deltaTime = 0.02f * timeScale; time += deltaTime; }
        internal static void Reset() { deltaTime = time = 0; timeScale = 1; }
    }

    public enum KeyCode { None, Space, C, LeftShift, Mouse0 }

    // Keys, mouse buttons and named buttons share one table of held inputs, set by the host.
    public static class Input
    {
        static readonly HashSet<string> s_Held = new HashSet<string>();
        static readonly Dictionary<string, int> s_DownFrame = new Dictionary<string, int>();
        static readonly Dictionary<string, float> s_Axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key.ToString()); }
        public static bool GetKeyDown(KeyCode key) { return WentDown(key.ToString()); }
        public static bool GetMouseButton(int button) { return s_Held.Contains("Mouse" + button); }
        public static bool GetMouseButtonDown(int button) { return WentDown("Mouse" + button); }
        public static bool GetButton(string buttonName) { return s_Held.Contains(buttonName); }
        public static bool GetButtonDown(string buttonName) { return WentDown(buttonName); }

        public static float GetAxis(string axisName)
        {
            float value;
            return s_Axes.TryGetValue(axisName, out value) ? value : 0;
        }

        static bool WentDown(string input)
        {
            int frame;
            return s_DownFrame.TryGetValue(input, out frame) && frame == Engine.s_Frame;
        }

        // An input that goes down now counts as down on the next frame played.
        internal static void Set(string input, bool down)
        {
            if (down && s_Held.Add(input)) s_DownFrame[input] = Engine.s_Frame + 1;
            if (!down) s_Held.Remove(input);
        }

        internal static void SetAxis(string axisName, float value) { s_Axes[axisName] = value; }

        internal static void Reset()
        {
            s_Held.Clear();
            s_DownFrame.Clear();
            s_Axes.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, unlike Unity, which reports the actual window or screen size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message, Object context) { Console.WriteLine("warning: " + message); }
        internal static void LogError(object message) { Console.WriteLine("error: " + message); }
    }

    // Kept in Data/PlayerPrefs.txt, one key=value a line, written at each change.
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> s_Values = new Dictionary<string, int>();

        static string FilePath { get { return Path.Combine(Application.dataPath, "PlayerPrefs.txt"); } }

        public static int GetInt(string key, int defaultValue)
        {
            int value;
            return s_Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            s_Values[key] = value;
            Save();
        }

        public static void DeleteAll()
        {
            s_Values.Clear();
            Save();
        }

        internal static void Load()
        {
            s_Values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath))
            {
                string[] pair = line.Split('=');
                int value;
                if (pair.Length == 2 && int.TryParse(pair[1], out value)) s_Values[pair[0].Trim()] = value;
            }
        }

        static void Save()
        {
            Directory.CreateDirectory(Application.dataPath);
            File.WriteAllLines(FilePath, s_Values.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    public static class Application
    {
        // A blank 1 x 1 PNG: there is no renderer to capture.
        static readonly byte[] s_BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAIAAACQd1PeAAAADElEQVR4nGP4//8/AAX+Av4N70a4AAAAAElFTkSuQmCC");

        /// <summary>
        /// Resolves Data against the current working directory, unlike Unity, where it is the
        /// game's own data folder.
        /// </summary>
        public static string dataPath { get { return Path.GetFullPath("Data"); } }

        public static void CaptureScreenshot(string filename) { File.WriteAllBytes(filename, s_BlankPng); }
        /// <summary>
        /// Only prints the URL, unlike Unity, which opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("url: " + url); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    // Reads a file URL into a texture named after the file; a missing file gives no texture.
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.Substring(url.IndexOf(':') + 1).TrimStart('/');
            if (!Path.IsPathRooted(path)) path = "/" + path;
            if (File.Exists(path)) texture = new Texture2D { name = Path.GetFileNameWithoutExtension(path), m_Data = File.ReadAllBytes(path) };
        }

        public Texture2D texture { get; private set; }
    }

    public class GUIStyle { }

    // Keeps what was drawn this frame for the host's show command.
    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Engine.s_Labels.Add(text); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is ignored and nothing adds the required component, unlike Unity, which adds it
        /// when the script is added.
        /// </summary>
        public RequireComponent(Type type) { }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) { Engine.s_Pending = sceneName; }
        /// <summary>
        /// Any index gives the current scene, unlike Unity, which throws for an index outside the
        /// loaded scenes.
        /// </summary>
        public static Scene GetSceneAt(int index) { return new Scene { name = Engine.s_Scene }; }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text;
    }

    public class Slider : Behaviour
    {
        float m_Value;

        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}
