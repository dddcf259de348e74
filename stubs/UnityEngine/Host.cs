// The host's side of the Unity stand-in: what the engine does around the scripts. It runs frames
// (Start, Update, coroutines, Invokes, OnGUI, deferred Destroys and level loads), feeds input, clears
// the scene between runs, reads what GUI drew and what AudioSources played, and registers prefabs and
// textures under Resources paths. Only the example and the tests call it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<(MonoBehaviour owner, string method, double at)> invokes = new List<(MonoBehaviour, string, double)>();
		internal static List<(Object obj, double at)> destroys = new List<(Object, double)>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<(AudioSource source, AudioClip clip)> sounds = new List<(AudioSource, AudioClip)>();
		internal static List<(Rect rect, string text, Texture image)> drawn = new List<(Rect, string, Texture)>();
		internal static Vector2? guiClick;

		/// <summary>Seconds of one frame, before timeScale.</summary>
		public static float frameSeconds = 0.02f;

		internal static IEnumerable<GameObject> Live() { return objects.Where(g => g.inScene && g.activeInHierarchy).ToArray(); }

		/// <summary>Clears the scene and the stand-in's state; the level named is the loaded one.</summary>
		public static void Reset(string level = "Main")
		{
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); resources.Clear(); sounds.Clear(); drawn.Clear();
			guiClick = null;
			Time.now = 0; Time.frameCount = 0; Time.deltaTime = 0; Time.timeScale = 1; frameSeconds = 0.02f;
			ClearInput();
			Input.mousePosition = Vector3.zero;
			PlayerPrefs.prefs.Clear();
			Application.levels.Clear();
			Application.pendingLoad = null;
			Application.quit = false;
			Application.loadedLevelName = level;
			if (Directory.Exists(Application.persistentDataPath ?? "")) Directory.Delete(Application.persistentDataPath, true);
			Application.persistentDataPath = Directory.CreateTempSubdirectory("unity-stand-in").FullName;
			AudioListener.pause = false;
			Cursor.visible = true;
			SceneManagement.SceneManager.Clear();
			Random.InitState(1);
		}

		/// <summary>The build's level list, for LoadLevel(index) and loadedLevel.</summary>
		public static void Levels(params string[] names) { Application.levels = names.ToList(); }

		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = frameSeconds * Time.timeScale;
			Time.now += Time.deltaTime;
			foreach (var b in Behaviours(b => !b.started)) { b.started = true; b.Call("Start"); }
			foreach (var b in Behaviours(b => b.started)) if (b.enabled && !b.destroyed) b.Call("Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!co.owner || !co.owner.gameObject.activeInHierarchy) co.done = true;
				else if (co.Due()) co.Step();
			}
			coroutines.RemoveAll(co => co.done);
			foreach (var inv in invokes.Where(i => Time.now >= i.at - 1e-6).ToArray())
			{
				invokes.Remove(inv);
				if (inv.owner) inv.owner.Call(inv.method);
			}
			drawn.Clear();
			foreach (var b in Behaviours(b => b.started)) b.Call("OnGUI");
			foreach (var d in destroys.Where(d => Time.now >= d.at - 1e-6).ToArray()) { destroys.Remove(d); Object.DestroyNow(d.obj); }
			if (Application.pendingLoad != null)
			{
				string level = Application.pendingLoad;
				Application.pendingLoad = null;
				foreach (var g in objects.Where(g => g.inScene && g.transform.parent == null && !g.kept).ToArray()) g.DestroyTree();
				Application.loadedLevelName = level;
				SceneManagement.SceneManager.Loaded(level);
			}
			ClearInput();
		}

		static Behaviour[] Behaviours(Func<Behaviour, bool> which)
		{
			return Live().SelectMany(g => g.components.OfType<Behaviour>()).Where(b => b.enabled && b.awoken && which(b)).ToArray();
		}

		static void ClearInput()
		{
			Input.keys.Clear();
			Input.down = new bool[3];
			Input.up = new bool[3];
			Input.touches = new Touch[0];
			guiClick = null;
		}

		/// <summary>Runs frames for that many unscaled seconds.</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / frameSeconds); n > 0; n--) Frame();
		}

		public static void Key(KeyCode key) { Input.keys.Add(key); }
		public static void Mouse(float x, float y) { Input.mousePosition = new Vector3(x, y, 0); }
		public static void MouseDown(float x, float y) { Mouse(x, y); Input.down[0] = true; }
		public static void MouseUp(float x, float y) { Mouse(x, y); Input.up[0] = true; }
		/// <summary>A click at a GUI point (y down) for the next frame's GUI.Button calls.</summary>
		public static void ClickGUI(float x, float y) { guiClick = new Vector2(x, y); }

		/// <summary>The texts GUI drew in the last frame.</summary>
		public static List<string> Drawn() { return drawn.Select(d => d.text).ToList(); }
		public static List<Texture> DrawnImages() { return drawn.Where(d => d.image != null).Select(d => d.image).ToList(); }
		/// <summary>Where GUI drew each item of the last frame (GUI space), in drawing order.</summary>
		public static List<Rect> DrawnRects() { return drawn.Select(d => d.rect).ToList(); }
		/// <summary>The names of the clips a source played (null: PlayClipAtPoint).</summary>
		public static List<string> Played(AudioSource source) { return sounds.Where(s => s.source == source).Select(s => s.clip.name).ToList(); }
		public static bool Quit() { return Application.quit; }
		public static string Playing(Animation animation) { return animation.playing; }
		public static void Play(ParticleSystem system, float duration) { system.duration = duration; system.Play(); }

		public static void Register(string path, Object obj) { resources[path] = obj; }

		/// <summary>A GameObject kept out of the scene, to be copied by Instantiate.</summary>
		public static GameObject Prefab(string name) { return new GameObject(name) { isPrefab = true }; }

		/// <summary>A new object whose component gets Awake only after setup has set its fields, as a scene's would.</summary>
		public static T Make<T>(string name, Action<T> setup = null) where T : Component, new()
		{
			var go = new GameObject(name);
			go.SetActive(false);
			var c = go.AddComponent<T>();
			setup?.Invoke(c);
			go.SetActive(true);
			return c;
		}

		public static ContactPoint Contact(Vector3 point, Collider thisCollider, Collider otherCollider)
		{
			return new ContactPoint { point = point, thisCollider = thisCollider, otherCollider = otherCollider };
		}

		public static Collision Collision(GameObject other, Vector3 relativeVelocity, params ContactPoint[] contacts)
		{
			return new Collision { gameObject = other, relativeVelocity = relativeVelocity, contacts = contacts };
		}
	}
}
