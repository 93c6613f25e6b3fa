// Stand-in for the Unity engine (4.6 API), which can't be had here: only the members that the scripts
// in src/ call, plus a frame loop (Engine.Frame) with box triggers and a little gravity, and what the
// host in example/ needs to build a level and drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static readonly Vector3 zero = new Vector3(0, 0, 0), up = new Vector3(0, 1, 0), down = new Vector3(0, -1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public void Normalize() {
			float m = (float)Math.Sqrt(x * x + y * y + z * z);
			this = m > 1e-5f ? this * (1 / m) : zero;
		}
		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static readonly Vector2 zero = new Vector2(0, 0);
		public void Normalize() {
			float m = (float)Math.Sqrt(x * x + y * y);
			this = m > 1e-5f ? new Vector2(x / m, y / m) : zero;
		}
		public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
		public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
	}

	// A turn about Y, in degrees: all the game needs.
	public struct Quaternion {
		float angle;
		public static Quaternion identity { get { return new Quaternion(); } }
		/// <summary>
		/// The axis is ignored and the turn is always about Y, where Unity turns about the axis it
		/// is given.
		/// </summary>
		public static Quaternion AngleAxis(float angle, Vector3 axis) { return new Quaternion { angle = angle }; }
		public static Quaternion LookRotation(Vector3 forward) { return new Quaternion { angle = (float)(Math.Atan2(forward.x, forward.z) * 180 / Math.PI) }; }
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			double a = q.angle * Math.PI / 180, c = Math.Cos(a), s = Math.Sin(a);
			return new Vector3((float)(v.x * c + v.z * s), v.y, (float)(v.z * c - v.x * s));
		}
	}

	public struct Color {
		public float r, g, b, a;
		public static Color red { get { return new Color { r = 1, a = 1 }; } }
	}

	public class Material { public Color color; }

	public class Object {
		public virtual string name { get; set; }
		/// <summary>
		/// True for any non-null reference, even after Destroy, while Unity also gives false for a
		/// destroyed object.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null; }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Takes only a GameObject and always gives an active copy in the scene, where Unity
			// clones any Object and keeps the original's active state.
			GameObject o = (GameObject)original, copy = new GameObject(o.name + "(Clone)") { tag = o.tag };
			foreach (Component c in o.components.Where(c => !(c is Transform))) copy.Add((Component)c.MemberwiseClone());
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			return copy;
		}
		/// <summary>
		/// Removes the object from the scene at once and does nothing when given a component, while
		/// Unity destroys after the frame and removes a given component from its object.
		/// </summary>
		public static void Destroy(Object obj) { GameObject.scene.Remove(obj as GameObject); }
	}

	public class GameObject : Object {
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform;
		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			scene.Add(this);
		}
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Add(c);
			return c;
		}
		internal void Add(Component c) {
			c.gameObject = this;
			components.Add(c);
		}
		// An inactive object is out of the scene, as a prefab is.
		public void SetActive(bool value) {
			scene.Remove(this);
			if (value) scene.Add(this);
		}
		public static GameObject Find(string name) { return scene.FirstOrDefault(o => o.name == name); }
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return scene.Where(o => o.tag == tag).ToArray(); }
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		// No hierarchy here: the object itself.
		public T GetComponentInChildren<T>() where T : Component { return GetComponent<T>(); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public void Invoke(string methodName, float time) { Engine.Schedule(time, () => Engine.Send(this, methodName)); }
		/// <summary>
		/// A coroutine started from Update that yields null resumes in the same frame's timer pass,
		/// while Unity resumes it in the next frame.
		/// </summary>
		public void StartCoroutine(string methodName) { Engine.Step((IEnumerator)GetType().GetMethod(methodName, Engine.Any).Invoke(this, null)); }
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[Flags]
	public enum RigidbodyConstraints { FreezePositionX = 2, FreezePositionZ = 8, FreezeRotation = 112 }

	// Mass 1.
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
		public void AddForce(Vector3 force) { velocity += force * Time.deltaTime; }
	}

	// A box of the host's size, centred on its object's position.
	public class Collider : Component {
		public Vector3 size;
		public bool isTrigger;
		internal Vector3 min { get { return transform.position + size * -0.5f; } }
		internal Vector3 max { get { return transform.position + size * 0.5f; } }
		// With the box between corners a and b.
		internal bool Overlaps(Vector3 a, Vector3 b) {
			return min.x < Math.Max(a.x, b.x) && Math.Min(a.x, b.x) < max.x && min.y < Math.Max(a.y, b.y) && Math.Min(a.y, b.y) < max.y
				&& min.z < Math.Max(a.z, b.z) && Math.Min(a.z, b.z) < max.z;
		}
	}

	public class Renderer : Component { public Material material = new Material(); }

	// Keeps no state: nothing is drawn here.
	public class Animator : Component {
		public void SetFloat(string name, float value) {}
		public void SetTrigger(string name) {}
	}

	// A blank placeholder with a name.
	public class AudioClip : Object {}

	public class AudioSource : Behaviour {
		/// <summary>
		/// Prints the clip's name instead of playing it at the point, as Unity does.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Console.WriteLine("sound " + clip.name); }
	}

	public static class Physics {
		// True where the segment's bounds meet a solid box.
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) {
			// Trigger boxes are never hit here, while Unity's queries hit triggers by default.
			direction.Normalize();
			return Engine.All<Collider>().Any(c => !c.isTrigger && c.Overlaps(origin, origin + direction * distance));
		}
	}

	public static class Random {
		static System.Random generator = new System.Random();
		public static int Range(int min, int max) { return generator.Next(min, max); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Time {
		/// <summary>
		/// The same for every frame, while Unity measures each frame's length.
		/// </summary>
		public const float deltaTime = 0.02f;
	}

	public static class Application {
		// No scene files ship: the host adds the code that builds each level.
		public static List<Action> levels = new List<Action>();
		internal static int pending = -1;
		public static bool isLoadingLevel { get { return pending >= 0; } }
		// The load happens when the frame is over.
		public static void LoadLevel(int index) { pending = index; }
	}

	// The frame loop, in Unity's order; the host calls Frame once a frame.
	public static class Engine {
		internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static double now;
		static List<Tuple<double, Action>> timers = new List<Tuple<double, Action>>();
		static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();

		public static void Frame() {
			if (Application.isLoadingLevel) {
				int level = Application.pending;
				Application.pending = -1;
				GameObject.scene.Clear();
				timers.Clear();
				touching.Clear();
				Console.WriteLine("Loading level " + level);
				Application.levels[level]();
			}
			foreach (MonoBehaviour m in All<MonoBehaviour>().Where(m => !m.awoken)) {
				m.awoken = true;
				Send(m, "Awake");
			}
			foreach (MonoBehaviour m in All<MonoBehaviour>().Where(m => m.enabled && !m.started)) {
				m.started = true;
				Send(m, "Start");
			}
			foreach (MonoBehaviour m in All<MonoBehaviour>()) if (m.enabled) Send(m, "Update");
			foreach (Tuple<double, Action> t in timers.Where(t => t.Item1 <= now + 1e-6).ToList()) {
				timers.Remove(t);
				Call(t.Item2);
			}
			foreach (Rigidbody r in All<Rigidbody>()) Move(r);
			Touch();
			now += Time.deltaTime;
		}

		internal static List<T> All<T>() where T : Component { return GameObject.scene.ToList().SelectMany(o => o.components.OfType<T>()).ToList(); }

		internal static void Schedule(float delay, Action run) { timers.Add(Tuple.Create(now + delay, run)); }

		internal static void Step(IEnumerator coroutine) {
			if (coroutine.MoveNext()) Schedule(coroutine.Current is WaitForSeconds ? ((WaitForSeconds)coroutine.Current).seconds : 0, () => Step(coroutine));
		}

		// Messages reach private methods by name.
		internal static void Send(MonoBehaviour m, string method, params object[] args) {
			MethodInfo f = m.GetType().GetMethod(method, Any);
			if (f != null) Call(() => f.Invoke(m, args));
		}

		// A script's exception is printed and the frame goes on.
		static void Call(Action run) {
			try {
				run();
			} catch (Exception e) {
				if (e is TargetInvocationException) e = e.InnerException;
				Console.WriteLine(e.GetType().Name + ": " + e.Message);
			}
		}

		// Moves by velocity, falls with gravity, keeps frozen X and Z, and stops on the top of a solid box.
		static void Move(Rigidbody r) {
			if (r.useGravity) r.velocity.y -= 9.81f * Time.deltaTime;
			Vector3 p = r.transform.position, n = p + r.velocity * Time.deltaTime;
			if ((r.constraints & RigidbodyConstraints.FreezePositionX) != 0) n.x = p.x;
			if ((r.constraints & RigidbodyConstraints.FreezePositionZ) != 0) n.z = p.z;
			foreach (Collider c in All<Collider>().Where(c => !c.isTrigger && c.gameObject != r.gameObject)) {
				Vector3 lo = c.min, hi = c.max;
				if (p.y >= hi.y && n.y < hi.y && lo.x <= n.x && n.x <= hi.x && lo.z <= n.z && n.z <= hi.z) {
					n.y = hi.y;
					r.velocity.y = 0;
				}
			}
			r.transform.position = n;
		}

		// Where a trigger box and another, one of the two with a Rigidbody, start or stop overlapping.
		static void Touch() {
			List<Collider> all = All<Collider>();
			HashSet<Tuple<Collider, Collider>> found = new HashSet<Tuple<Collider, Collider>>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					Collider a = all[i], b = all[j];
					if ((a.isTrigger || b.isTrigger) && (a.rigidbody || b.rigidbody) && a.Overlaps(b.min, b.max)) {
						found.Add(Tuple.Create(a, b));
						found.Add(Tuple.Create(b, a));
					}
				}
			}
			foreach (Tuple<Collider, Collider> t in found.Where(t => !touching.Contains(t)).ToList()) Tell(t, "OnTriggerEnter");
			foreach (Tuple<Collider, Collider> t in touching.Where(t => !found.Contains(t)).ToList()) Tell(t, "OnTriggerExit");
			touching = found;
		}

		// Each pair stands both ways round: the message goes to the first's scripts.
		static void Tell(Tuple<Collider, Collider> pair, string message) {
			foreach (MonoBehaviour m in pair.Item1.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(m, message, pair.Item2);
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Component { public string text; }
}
