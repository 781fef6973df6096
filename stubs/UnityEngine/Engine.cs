// Stand-in for the Unity engine (not Unity): the frame loop, scenes, resources, input, camera,
// time, application and 2D physics. The host registers scenes and resources and runs the frames.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;

namespace UnityEngine {
	public static class Engine {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static string scene;
		public static bool quit;
		internal static string pending;
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static int frameCount;
		internal static float time;

		/// <summary>Registers a resource; a GameObject becomes a prefab, kept out of the scene.</summary>
		public static void Resource(string name, Object asset) {
			resources[name] = asset;
			if (asset is GameObject g) Remove(g);
		}

		internal static void Remove(GameObject g) {
			objects.Remove(g);
			foreach (Transform child in g.transform.children) Remove(child.gameObject);
		}

		internal static List<T> Active<T>() {
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToList();
		}

		/// <summary>Awake, once, for every component of an active object.</summary>
		internal static void Wake() {
			foreach (Component c in Active<Component>()) {
				if (c.awake) continue;
				c.awake = true;
				c.Call("Awake");
			}
		}

		public static void Frame() {
			frameCount++;
			time += Time.deltaTime;
			Wake();
			foreach (MonoBehaviour b in Active<MonoBehaviour>()) {
				if (b.started || !b.gameObject.activeInHierarchy) continue;
				b.started = true;
				b.Call("Start");
			}
			Triggers();
			foreach (MonoBehaviour b in Active<MonoBehaviour>()) {
				if (b.gameObject.activeInHierarchy) b.Call("Update");
			}
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.stack.Count > 0 && c.frame != frameCount && time >= c.resume - 0.001f) c.Step();
			}
			coroutines.RemoveAll(c => c.stack.Count == 0);
			Tween.Step();
			foreach (Animator a in Active<Animator>()) a.Step();
			if (pending != null) Load();
		}

		/// <summary>Enter, stay and exit for every overlapping pair of which one is a circle.</summary>
		static void Triggers() {
			List<Collider2D> all = Active<Collider2D>();
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++) {
				for (int j = i + 1; j < all.Count; j++) {
					CircleCollider2D c = all[i] as CircleCollider2D ?? all[j] as CircleCollider2D;
					if (c == null) continue;
					Collider2D other = c == all[i] ? all[j] : all[i];
					// This stub tests only pairs that include a circle and needs no trigger flag
					// or Rigidbody2D, unlike Unity, which tests every shape pair and needs both.
					if (other.Distance(c.transform.position) <= c.radius) now.Add((all[i], all[j]));
				}
			}
			foreach (var pair in now) Message(pair, touching.Contains(pair) ? "OnTriggerStay2D" : "OnTriggerEnter2D");
			foreach (var pair in touching) {
				if (!now.Contains(pair)) Message(pair, "OnTriggerExit2D");
			}
			touching = now;
		}

		static void Message((Collider2D a, Collider2D b) pair, string method) {
			pair.a.gameObject.SendMessage(method, pair.b);
			pair.b.gameObject.SendMessage(method, pair.a);
		}

		static void Load() {
			string name = pending;
			pending = null;
			objects.RemoveAll(g => !Root(g).dontDestroy);
			coroutines.RemoveAll(c => !objects.Contains(c.owner.gameObject));
			Tween.all.RemoveAll(t => !objects.Contains(t.target.gameObject));
			touching.Clear();
			scene = name;
			scenes[name]();
			Wake();
		}

		static GameObject Root(GameObject g) {
			return g.transform.parent == null ? g : Root(g.transform.parent.gameObject);
		}
	}

	namespace SceneManagement {
		public static class SceneManager {
			/// <summary>Loads at the end of the frame the scene that the host registered by that name.</summary>
			public static void LoadScene(string name) {
				Engine.pending = name;
			}
		}
	}

	public static class Resources {
		public static Object Load(string name) {
			return Engine.resources[name];
		}
	}

	public static class Time {
		/// <summary>
		/// This is fixed at 1/60 s in this stub, unlike Unity, where it is the measured duration of
		/// the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60;
	}

	public static class Application {
		public static int targetFrameRate;

		public static void Quit() {
			Engine.quit = true;
		}
	}

	public enum KeyCode {
		None,
		Escape
	}

	public static class Input {
		static bool held, wasHeld;
		static KeyCode key;

		public static Vector3 mousePosition { get; private set; }

		/// <summary>The host sets the mouse, the left button and the key pressed for each frame.</summary>
		public static void Set(Vector3 mouse, bool button, KeyCode pressed) {
			mousePosition = mouse;
			wasHeld = held;
			held = button;
			key = pressed;
		}

		/// <summary>
		/// The button number is ignored here, so every number reads the one button the host sets,
		/// unlike Unity, where 0, 1 and 2 are separate buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => held && !wasHeld;
		public static bool GetMouseButton(int button) => held;
		public static bool GetMouseButtonUp(int button) => !held && wasHeld;
		public static bool GetKeyDown(KeyCode code) => key == code;
	}

	/// <summary>Screen and world are the same, 1:1.</summary>
	public class Camera {
		public static Camera main = new Camera();

		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Ray ScreenPointToRay(Vector3 position) => new Ray(position, Vector3.forward);
	}

	public struct Ray {
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Transform transform => collider.transform;
	}

	public static class Physics2D {
		/// <summary>The first collider of an active object on the mask's layers that holds the origin.</summary>
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1) {
			// direction and distance are ignored here, so only a collider containing the origin is
			// hit, unlike Unity, which casts along direction for distance.
			foreach (Collider2D c in Engine.Active<Collider2D>()) {
				if ((layerMask & 1 << c.gameObject.layer) != 0 && c.Distance(origin) <= 0) return new RaycastHit2D { collider = c };
			}
			return default;
		}
	}

	public abstract class Collider2D : Component {
		/// <summary>How far the point lies outside the shape, 0 inside.</summary>
		internal abstract float Distance(Vector3 point);
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal override float Distance(Vector3 point) {
			Vector3 c = transform.position;
			float dx = Math.Max(Math.Abs(point.x - c.x) - size.x / 2, 0), dy = Math.Max(Math.Abs(point.y - c.y) - size.y / 2, 0);
			return (float)Math.Sqrt(dx * dx + dy * dy);
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius = 0.5f;

		internal override float Distance(Vector3 point) => Math.Max(Vector3.Distance(point, transform.position) - radius, 0);
	}

	public class EdgeCollider2D : Collider2D {
		public Vector2[] points = new Vector2[0];
		public float edgeRadius;

		internal override float Distance(Vector3 point) {
			float d = float.PositiveInfinity;
			for (int i = 0; i < points.Length; i++) {
				Vector3 a = transform.position + points[i], ab = transform.position + points[Math.Min(i + 1, points.Length - 1)] - a;
				float length = ab.x * ab.x + ab.y * ab.y;
				float t = length == 0 ? 0 : Math.Clamp(((point.x - a.x) * ab.x + (point.y - a.y) * ab.y) / length, 0, 1);
				d = Math.Min(d, Vector3.Distance(point, a + ab * t));
			}
			return Math.Max(d - edgeRadius, 0);
		}
	}
}
