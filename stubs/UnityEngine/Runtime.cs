// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement): time,
// input, screen, application and level loading, PlayerPrefs, Debug, immediate-mode GUI and the UI
// Text. The host feeds the input and reads what GUI drew (Host.cs).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now;
		internal static int frameCount;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float time { get { return (float)now; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
	}

	public struct Touch
	{
		public Vector2 position;
	}

	/// <summary>Fed by the host for the next frame.</summary>
	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool[] down = new bool[3], up = new bool[3];
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// This gives the same answer as GetKey: it is true whenever the key is in the host's set.
		/// Unity's GetKeyDown is true only in the frame the key goes down.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>Key names as Unity spells them: "1", "space", "p".</summary>
		public static bool GetKeyDown(string name) { return keys.Contains(name.Length == 1 && char.IsDigit(name[0]) ? KeyCode.Alpha0 + (name[0] - '0') : Enum.Parse<KeyCode>(name, true)); }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 800;
		public static int height { get; internal set; } = 600;
	}

	public static class Cursor
	{
		public static bool visible = true;
	}

	public class Event
	{
		public static Event current = new Event();
		/// <summary>GUI space: y runs down from the top of the screen.</summary>
		public Vector2 mousePosition { get { return new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y); } }
	}

	public static class Application
	{
		internal static List<string> levels = new List<string>();
		internal static string pendingLoad;
		internal static bool quit;
		public static string loadedLevelName { get; internal set; } = "";
		public static int loadedLevel { get { return levels.IndexOf(loadedLevelName); } }
		public static string persistentDataPath { get; internal set; }

		/// <summary>Loads at the end of the frame: every object not kept is destroyed, then sceneLoaded is raised.</summary>
		public static void LoadLevel(string name) { pendingLoad = name; }
		/// <summary>
		/// An index outside the level list loads a name built as "Level" plus the index. Unity
		/// reports an error for a build index it cannot load.
		/// </summary>
		public static void LoadLevel(int index) { LoadLevel(index >= 0 && index < levels.Count ? levels[index] : "Level" + index); }
		public static void Quit() { quit = true; }
	}

	/// <summary>A missing key reads 0 or "".</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live in this dictionary in memory only, so they are gone when the process ends.
		/// Unity writes PlayerPrefs to disk.
		/// </summary>
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return prefs.TryGetValue(key, out var v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out var v) && v is float f ? f : 0; }
		public static string GetString(string key) { return prefs.TryGetValue(key, out var v) && v is string s ? s : ""; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void SetString(string key, string value) { prefs[key] = value; }
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class GUIStyle { }

	/// <summary>Draws into the host's per-frame list; a Button is true when the host clicked inside it this frame.</summary>
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		internal static Vector2 offset;

		static void Draw(Rect r, string text, Texture image = null) { Host.drawn.Add((new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height), text, image)); }
		public static void Box(Rect position, string text) { Draw(position, text); }
		/// <summary>
		/// The style argument is ignored here, while Unity draws with it. The same holds for Label
		/// and Button.
		/// </summary>
		public static void Box(Rect position, string text, GUIStyle style) { Draw(position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Draw(position, text); }
		public static void Label(Rect position, Texture image) { Draw(position, null, image); }
		public static bool Button(Rect position, string text) { return Button(position, text, null); }
		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Draw(position, text);
			var r = Host.drawn[Host.drawn.Count - 1].rect;
			return Host.guiClick.HasValue && r.Contains(Host.guiClick.Value);
		}
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Draw(clientRect, text);
			offset = new Vector2(clientRect.x, clientRect.y);
			try { func(id); } finally { offset = Vector2.zero; }
			return clientRect;
		}
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum HorizontalWrapMode { Wrap, Overflow }
	public enum VerticalWrapMode { Truncate, Overflow }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text = "";
		public TextAnchor alignment;
		public HorizontalWrapMode horizontalOverflow;
		public VerticalWrapMode verticalOverflow;
		public FontStyle fontStyle;
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		/// <summary>
		/// The mode passed is always Single, whatever way the level was loaded.
		/// </summary>
		internal static void Loaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }
		internal static void Clear() { sceneLoaded = null; }
	}
}
