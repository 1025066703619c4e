// Stand-in of the Unity engine (UnityEngine): player prefs, time, input, logging, quitting, gizmos and physics queries.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public static class PlayerPrefs {
		/// <summary>
		/// Kept in memory only and lost when the program ends; Unity saves them between runs.
		/// </summary>
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => prefs.TryGetValue(key, out object v) && v is float f ? f : 0;
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
	}

	public static class Time {
		public static float deltaTime;
		public static float timeSinceLevelLoad;
		public static float timeScale = 1;
	}

	public enum KeyCode { Escape, Space, E, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input {
		internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
		static Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode> { { "Fire1", KeyCode.E }, { "Jump", KeyCode.Space } };
		static Dictionary<string, KeyCode[]> axes = new Dictionary<string, KeyCode[]> {
			{ "Horizontal", new[] { KeyCode.LeftArrow, KeyCode.RightArrow } },
			{ "Vertical", new[] { KeyCode.DownArrow, KeyCode.UpArrow } }
		};

		/// <summary>
		/// Jumps straight to -1, 0 or 1; Unity's default axes ease toward the target over several
		/// frames.
		/// </summary>
		public static float GetAxis(string axisName) => (GetKey(axes[axisName][1]) ? 1 : 0) - (GetKey(axes[axisName][0]) ? 1 : 0);
		public static bool GetButton(string buttonName) => GetKey(buttons[buttonName]);
		public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !before.Contains(buttons[buttonName]);
		public static bool GetKey(KeyCode key) => held.Contains(key);
	}

	public static class Debug {
		public static void Log(object message) {
			System.Console.Error.WriteLine(message);
		}
	}

	public static class Application {
		public static void Quit() {
			Engine.quit = true;
		}
	}

	// Editor drawing: nothing is drawn outside the editor.
	public static class Gizmos {
		public static Color color;
		public static void DrawLine(Vector3 from, Vector3 to) {
		}
	}

	public static class Physics {
		static Dictionary<(Collider, Collider), int> contacts = new Dictionary<(Collider, Collider), int>();
		static HashSet<(Collider, Collider)> triggers = new HashSet<(Collider, Collider)>();

		public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) {
			// orientation is ignored, unlike Unity, which turns the query box by it.
			Box query = new Box(center - halfExtents, center + halfExtents);
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.Boxes().Any(query.Overlaps)).ToArray();
		}

		internal static void Reset() {
			contacts.Clear();
			triggers.Clear();
		}

		internal static void Step() {
			List<Collider> colliders = Object.FindObjectsOfType<Collider>().Where(c => c.enabled).ToList();
			Dictionary<(Collider, Collider), int> now = new Dictionary<(Collider, Collider), int>();
			HashSet<(Collider, Collider)> inside = new HashSet<(Collider, Collider)>();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) {
				Collider own = body.GetComponent<Collider>();
				Transform t = body.transform;
				Vector3 d = body.isKinematic ? Vector3.zero : body.velocity * Time.deltaTime;
				if (!own || !own.enabled) {
					t.position += d;
					continue;
				}
				List<Collider> others = colliders.Where(c => c.gameObject != body.gameObject).ToList();
				List<Collider> solids = own.isTrigger ? new List<Collider>() : others.Where(c => !c.isTrigger).ToList();
				Dictionary<Collider, int> touching = Touching(own, solids);
				foreach (Vector3 step in new[] { new Vector3(d.x, 0, 0), new Vector3(0, d.y, 0), new Vector3(0, 0, d.z) }) {
					Vector3 from = t.position;
					Vector3 part = step;
					// A blocked step is retried at half length up to eight times; velocity is left
					// unchanged, unlike Unity, which alters it on contact.
					for (int i = 0; i < 8 && step.magnitude > 0; i++, part = part / 2) {
						t.position = from + part;
						Dictionary<Collider, int> after = Touching(own, solids);
						List<KeyValuePair<Collider, int>> hits = after.Where(p => !touching.ContainsKey(p.Key)).ToList();
						foreach (KeyValuePair<Collider, int> hit in hits) {
							Contact(now, own, hit.Key, hit.Value);
						}
						if (hits.Count > 0) {
							t.position = from;
							continue;
						}
						touching = after;
						if (i == 0) {
							break;
						}
						from = t.position;
					}
				}
				foreach (KeyValuePair<Collider, int> p in touching) {
					Contact(now, own, p.Key, p.Value);
				}
				foreach (Collider c in others.Where(c => c.isTrigger && own.Touches(c) > 0)) {
					inside.Add((own, c));
					inside.Add((c, own));
				}
			}
			foreach (KeyValuePair<(Collider, Collider), int> p in now) {
				Send(p.Key, contacts.ContainsKey(p.Key) ? "OnCollisionStay" : "OnCollisionEnter", p.Value);
			}
			foreach (KeyValuePair<(Collider, Collider), int> p in contacts.Where(p => !now.ContainsKey(p.Key))) {
				Send(p.Key, "OnCollisionExit", p.Value);
			}
			contacts = now;
			foreach ((Collider, Collider) k in inside.Concat(triggers.Where(k => !inside.Contains(k))).ToList()) {
				if (k.Item1 && k.Item2) {
					// No OnTriggerEnter is sent: a new overlap goes straight to OnTriggerStay,
					// unlike Unity.
					k.Item1.gameObject.SendMessage(inside.Contains(k) ? "OnTriggerStay" : "OnTriggerExit", k.Item2);
				}
			}
			triggers = inside;
		}

		static Dictionary<Collider, int> Touching(Collider own, List<Collider> solids) {
			return solids.Select(c => (c, n: own.Touches(c))).Where(p => p.n > 0).ToDictionary(p => p.c, p => p.n);
		}

		static void Contact(Dictionary<(Collider, Collider), int> now, Collider a, Collider b, int n) {
			now[(a, b)] = now[(b, a)] = System.Math.Max(n, now.GetValueOrDefault((a, b)));
		}

		static void Send((Collider, Collider) k, string message, int n) {
			if (k.Item1 && k.Item2) {
				k.Item1.gameObject.SendMessage(message, new Collision { gameObject = k.Item2.gameObject, transform = k.Item2.transform, collider = k.Item2, contacts = new ContactPoint[n] });
			}
		}
	}
}
