// Stand-in of the Unity engine: the player loop that builds the scenes and runs the game's frames, in Unity's order.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroying = new List<Object>();
		internal static List<(string name, System.Action build)> scenes = new List<(string, System.Action)>();
		internal static int active, pending = -1, frame;
		internal static float time, realTime;
		internal static bool building;
		public static bool quit;

		public static void AddScene(string name, System.Action build) {
			scenes.Add((name, build));
		}

		public static GameObject Prefab(GameObject g) {
			g.prefab = true;
			return g;
		}

		public static void Start() {
			objects.ForEach(Kill);
			objects.Clear();
			destroying.Clear();
			PlayerPrefs.prefs.Clear();
			Input.held.Clear();
			Physics.Reset();
			Time.timeScale = 1;
			pending = -1;
			quit = false;
			Load(0);
		}

		public static void Frame(float seconds, params KeyCode[] keys) {
			frame++;
			Input.before = Input.held;
			Input.held = new HashSet<KeyCode>(keys);
			Time.deltaTime = seconds * Time.timeScale;
			Time.timeSinceLevelLoad += Time.deltaTime;
			time += Time.deltaTime;
			realTime += seconds;
			List<MonoBehaviour> scripts = Object.FindObjectsOfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in scripts.Where(b => b.enabled && !b.started)) {
				b.started = true;
				Call(b, "Start");
			}
			// Physics.Step runs exactly once in each Frame call here, after Start and before
			// Update, whatever the seconds passed; Unity steps physics on its fixed timestep
			// instead, which can run zero or several times in one frame.
			Physics.Step();
			foreach (MonoBehaviour b in scripts.Where(b => b.enabled && b.started)) {
				Call(b, "Update");
			}
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				b.coroutines.ToList().ForEach(c => c.Step());
				b.coroutines.RemoveAll(c => c.done);
			}
			destroying.ForEach(Kill);
			destroying.Clear();
			objects.RemoveAll(g => g.destroyed);
			if (pending >= 0) {
				Load(pending);
			}
		}

		static void Load(int index) {
			objects.Where(g => !g.transform.root.gameObject.keep).ToList().ForEach(Kill);
			objects.RemoveAll(g => g.destroyed);
			pending = -1;
			active = index;
			Time.timeSinceLevelLoad = 0;
			int first = objects.Count;
			building = true;
			scenes[index].build();
			building = false;
			foreach (GameObject g in objects.Skip(first).Where(Live).ToList()) {
				g.SendMessage("Awake");
			}
		}

		static void Kill(Object o) {
			o.destroyed = true;
			if (o is Component c) {
				c.gameObject.components.Remove(c);
			} else if (o is GameObject g) {
				g.components.ForEach(k => k.destroyed = true);
				g.transform.children.ToList().ForEach(t => Kill(t.gameObject));
				g.transform.parent?.children.Remove(g.transform);
			}
		}

		internal static bool Live(GameObject g) => !g.destroyed && !g.transform.root.gameObject.prefab;

		internal static void Call(MonoBehaviour b, string method, object value = null) {
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { value }, null);
		}
	}
}
