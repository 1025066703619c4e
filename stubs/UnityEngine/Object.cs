// Stand-in of the Unity engine (UnityEngine): objects, game objects, components, transforms, scripts and coroutines.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => a || b ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, (Transform t) => {
			t.position = position;
			t.rotation = rotation;
		});
		/// <summary>
		/// Copies only a GameObject original; Unity also takes a component and returns its copy.
		/// </summary>
		static T Instantiate<T>(T original, System.Action<Transform> place) where T : Object {
			Dictionary<object, object> copies = new Dictionary<object, object>();
			GameObject copy = Copy(original as GameObject, copies);
			copy.name += "(Clone)";
			foreach (object o in copies.Values) {
				for (System.Type t = o.GetType(); t != null; t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						f.SetValue(o, Remap(f.GetValue(o), copies));
					}
				}
				if (o is MonoBehaviour b) {
					b.started = false;
					b.coroutines = new List<Coroutine>();
				}
			}
			copy.transform.parent = null;
			place?.Invoke(copy.transform);
			if (!Engine.building) {
				foreach (GameObject g in copies.Values.OfType<GameObject>()) {
					g.SendMessage("Awake");
				}
			}
			return (T)(Object)copy;
		}
		static GameObject Copy(GameObject original, Dictionary<object, object> copies) {
			GameObject g = (GameObject)original.MemberwiseClone();
			g.prefab = g.keep = false;
			copies[original] = g;
			Engine.objects.Add(g);
			foreach (Component c in original.components) {
				copies[c] = c.MemberwiseClone();
			}
			foreach (Transform child in original.transform.children) {
				Copy(child.gameObject, copies);
			}
			return g;
		}
		static object Remap(object value, Dictionary<object, object> copies) {
			if (value is Object o) {
				return copies.TryGetValue(o, out object copy) ? copy : o;
			}
			if (value is System.Array a) {
				a = (System.Array)a.Clone();
				for (int i = 0; i < a.Length; i++) {
					a.SetValue(Remap(a.GetValue(i), copies), i);
				}
				return a;
			}
			if (value is IList list) {
				IList l = (IList)System.Activator.CreateInstance(value.GetType());
				foreach (object e in list) {
					l.Add(Remap(e, copies));
				}
				return l;
			}
			if (value is IDictionary dictionary) {
				IDictionary d = (IDictionary)System.Activator.CreateInstance(value.GetType());
				foreach (DictionaryEntry e in dictionary) {
					d[e.Key] = Remap(e.Value, copies);
				}
				return d;
			}
			return value;
		}

		public static void Destroy(Object obj) {
			Engine.destroying.Add(obj);
		}
		public static void DontDestroyOnLoad(Object target) {
			((target as Component)?.gameObject ?? (GameObject)target).keep = true;
		}
		public static T[] FindObjectsOfType<T>() where T : Object {
			return Engine.objects.Where(Engine.Live).SelectMany(g => g.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool prefab, keep;

		public GameObject(string name) {
			this.name = name;
			components.Add(transform = new Transform { gameObject = this });
			Engine.objects.Add(this);
		}
		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.name == name && Engine.Live(g));
		}
		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}
		public T GetComponentInChildren<T>() {
			T c = GetComponent<T>();
			foreach (Transform child in transform.children) {
				if (c == null) {
					c = child.gameObject.GetComponentInChildren<T>();
				}
			}
			return c;
		}
		public T AddComponent<T>() where T : Component, new() {
			T c = new T { gameObject = this };
			if (c is UI.Graphic && !(transform is RectTransform)) {
				components[0] = transform = new RectTransform { gameObject = this };
			}
			components.Add(c);
			if (!Engine.building && c is MonoBehaviour b) {
				Engine.Call(b, "Awake");
			}
			return c;
		}
		public void SendMessage(string methodName, object value = null) {
			// Disabled scripts are skipped here; Unity's SendMessage reaches disabled components
			// too.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList()) {
				Engine.Call(b, methodName, value);
			}
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) {
			Coroutine c = new Coroutine { routine = routine };
			coroutines.Add(c);
			c.Step();
			return c;
		}
		public void StopCoroutine(Coroutine routine) {
			routine.done = true;
		}
	}

	public class Coroutine {
		internal IEnumerator routine;
		internal bool done;
		float until;
		int frame = -1;

		internal void Step() {
			if (done || frame == Engine.frame || until > Engine.time) {
				return;
			}
			frame = Engine.frame;
			if (!routine.MoveNext()) {
				done = true;
			} else {
				// Any yield but WaitForSeconds resumes next frame, so yielding a nested coroutine
				// does not wait for it as in Unity.
				until = routine.Current is WaitForSeconds w ? Engine.time + w.seconds : 0;
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component {
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;
		internal Transform parent;
		public Transform root => parent ? parent.root : this;
		internal List<Transform> children = new List<Transform>();

		public Vector3 position {
			// Parent scale is ignored, unlike Unity, where it also stretches the child's world
			// position.
			get => parent ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
		}
		public Quaternion rotation {
			get => parent ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent ? Quaternion.Inverse(parent.rotation) * value : value;
		}
		public Vector3 forward {
			get => rotation * Vector3.forward;
			set => rotation = Quaternion.LookRotation(value);
		}
		public void SetParent(Transform p, bool worldPositionStays) {
			Vector3 pos = position;
			Quaternion rot = rotation;
			parent?.children.Remove(this);
			parent = p;
			// A null parent throws here, while Unity's SetParent(null) detaches the transform.
			p.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
		}
		public Transform GetChild(int index) => children[index];
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
	}
}
