// Stand-in for the Unity engine's player loop and services (Input, Screen, Time, Debug, Resources, Application, WWW).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine {
	// The scene and its frames: Start once, Update, FixedUpdate, the coroutines started before this frame, LateUpdate.
	public static class Player {
		public static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<IEnumerator, int>> routines = new List<KeyValuePair<IEnumerator, int>>();
		public static int frameCount;

		public static void Frame() {
			foreach (MonoBehaviour s in Scripts())
				if (!s.started) { s.started = true; Call(s, "Start", null); }
			foreach (MonoBehaviour s in Scripts()) Call(s, "Update", null);
			foreach (MonoBehaviour s in Scripts()) Call(s, "FixedUpdate", null);
			foreach (var r in routines.ToArray())
				if (r.Value < frameCount && !Step(r.Key)) routines.Remove(r);
			foreach (MonoBehaviour s in Scripts()) Call(s, "LateUpdate", null);
			Input.EndFrame();
			frameCount++;
		}

		public static void Clear() {
			objects.Clear();
			routines.Clear();
		}

		static List<MonoBehaviour> Scripts() {
			return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
		}

		// Runs a coroutine up to its first yield; it resumes on later frames.
		internal static void StartCoroutine(IEnumerator routine) {
			if (Step(routine)) routines.Add(new KeyValuePair<IEnumerator, int>(routine, frameCount));
		}

		// A script's exception is logged and ends only that call, as in the engine.
		static bool Step(IEnumerator routine) {
			try { return routine.MoveNext(); }
			catch (Exception e) { Debug.Log(e); return false; }
		}

		internal static void Call(object target, string name, object value) {
			MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
				.Where(x => x.Name == name && x.GetParameters().Length <= 1)
				.OrderBy(x => x.GetParameters().Length == (value == null ? 0 : 1) ? 0 : 1).FirstOrDefault();
			if (m == null) return;
			try { m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}
	}

	public struct Touch {
		public Vector2 position, deltaPosition;
	}

	// Axes and held keys last until changed; button presses, the scroll wheel and touches last one frame.
	public static class Input {
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static readonly HashSet<string> keys = new HashSet<string>();
		public static bool mouseButtonDown, mouseButtonUp;
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];

		public static float GetAxis(string name) { float v; return axes.TryGetValue(name, out v) ? v : 0; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void EndFrame() {
			mouseButtonDown = mouseButtonUp = false;
			axes.Remove("Mouse ScrollWheel");
			touches = new Touch[0];
		}
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	public static class Time {
		public static float deltaTime = 1 / 60f;
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// Loads Resources/<name>.json beside the program as a template that is not in the scene.
	public static class Resources {
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			int count = Player.objects.Count;
			GameObject template = Build((Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(file)));
			Player.objects.RemoveRange(count, Player.objects.Count - count);
			return template;
		}

		static GameObject Build(Dictionary<string, object> prefab) {
			GameObject o = new GameObject((string)prefab["name"]);
			foreach (string type in (List<object>)prefab["components"])
				o.AddComponent(AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(type)).First(t => t != null));
			if (prefab.ContainsKey("children"))
				foreach (Dictionary<string, object> child in (List<object>)prefab["children"])
					Build(child).transform.parent = o.transform;
			return o;
		}
	}

	public static class Application {
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		public static void LoadLevel(string name) {
			Player.Clear();
			levels[name]();
		}
	}

	// A real HTTP GET, finished when constructed. WWW_SERVER, when set, replaces the scheme, host and port of every URL.
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		public readonly string url, text = "", error;
		public readonly byte[] bytes = new byte[0];

		public WWW(string url) {
			this.url = url;
			string server = Environment.GetEnvironmentVariable("WWW_SERVER");
			if (!string.IsNullOrEmpty(server)) url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
			try {
				HttpResponseMessage response = client.GetAsync(url).Result;
				bytes = response.Content.ReadAsByteArrayAsync().Result;
				text = Encoding.UTF8.GetString(bytes);
				if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				error = (e.InnerException ?? e).Message;
			}
		}

		public Texture2D texture { get { return new Texture2D { name = url }; } }
	}
}
