// Stand-in of the Unity engine (UnityEngine): meshes, renderers, colliders, bodies, animators, audio and cameras.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Mesh : Object {
		public Vector3[] vertices;
		public Vector2[] uv;
		public int[] triangles;
		public Vector3[] normals;

		public void RecalculateNormals() {
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3) {
				Vector3 a = vertices[triangles[i]];
				Vector3 n = Vector3.Cross(vertices[triangles[i + 1]] - a, vertices[triangles[i + 2]] - a);
				for (int k = 0; k < 3; k++) {
					normals[triangles[i + k]] += n;
				}
			}
			for (int i = 0; i < normals.Length; i++) {
				normals[i].Normalize();
			}
		}
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
		public Material(string name) { this.name = name; }
	}

	public class Renderer : Behaviour {
		public Material material;
	}

	public class MeshRenderer : Renderer {
	}

	public class SpriteRenderer : Renderer {
		public Color color = new Color(1, 1, 1);
	}

	internal struct Box {
		internal Vector3 min, max;
		internal Box(Vector3 min, Vector3 max) { this.min = min; this.max = max; }
		internal bool Overlaps(Box b) {
			return min.x < b.max.x && b.min.x < max.x && min.y < b.max.y && b.min.y < max.y && min.z < b.max.z && b.min.z < max.z;
		}
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		internal virtual List<Box> Boxes() => new List<Box>();
		internal int Touches(Collider other) {
			List<Box> mine = Boxes();
			return other.Boxes().Count(b => mine.Any(b.Overlaps));
		}
	}

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>
		/// Ignores the transform's rotation and scale, unlike Unity, whose box collider turns and
		/// scales with its object.
		/// </summary>
		internal override List<Box> Boxes() {
			Vector3 c = transform.position + center;
			return new List<Box> { new Box(c - size / 2, c + size / 2) };
		}
	}

	public class MeshCollider : Collider {
		Mesh baked;
		List<Box> boxes;
		/// <summary>
		/// Each triangle becomes its bounding box, offset by position only; Unity collides against
		/// the triangles themselves.
		/// </summary>
		internal override List<Box> Boxes() {
			Mesh m = GetComponent<MeshFilter>().mesh;
			if (m != baked) {
				baked = m;
				boxes = new List<Box>();
				for (int i = 0; i + 2 < m.triangles.Length; i += 3) {
					Vector3[] v = { m.vertices[m.triangles[i]], m.vertices[m.triangles[i + 1]], m.vertices[m.triangles[i + 2]] };
					Vector3 min = new Vector3(v.Min(p => p.x), v.Min(p => p.y), v.Min(p => p.z));
					Vector3 max = new Vector3(v.Max(p => p.x), v.Max(p => p.y), v.Max(p => p.z));
					boxes.Add(new Box(min + transform.position, max + transform.position));
				}
			}
			return boxes;
		}
	}

	public struct ContactPoint {
	}

	public class Collision {
		public GameObject gameObject;
		public Transform transform;
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;
	}

	public class Animator : Behaviour {
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, bool> triggers = new Dictionary<string, bool>();
		Dictionary<string, string> events = new Dictionary<string, string>();

		/// <summary>
		/// Sends the bound message at once; in Unity, animation events fire from clips as they
		/// play, and BindEvent is not a Unity method.
		/// </summary>
		public void SetTrigger(string name) {
			triggers[name] = true;
			if (events.TryGetValue(name, out string message)) {
				gameObject.SendMessage(message);
			}
		}
		public void SetFloat(string name, float value) {
			floats[name] = value;
		}
		public void BindEvent(string trigger, string message) {
			events[trigger] = message;
		}
	}

	public class AudioClip : Object {
		public float length { get; }
		public AudioClip(string name, float length) {
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		float end;

		public bool isPlaying => Engine.realTime < end;
		public void Play() {
			end = clip ? Engine.realTime + clip.length : 0;
		}
		public void Stop() {
			end = 0;
		}
	}

	public class Camera : Behaviour {
		public Matrix4x4 projectionMatrix = Matrix4x4.Perspective(60, 16 / 9f, 0.3f, 1000);
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
	}
}
