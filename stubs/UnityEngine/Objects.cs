// Stand-in for the Unity engine (not Unity): objects, components, the hierarchy and behaviours,
// as far as the game's scripts and the host use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public virtual string name { get; set; }

		/// <summary>A copy of the whole hierarchy; references inside it point into the copy.</summary>
		public static GameObject Instantiate(GameObject original, Transform parent) {
			var map = new Dictionary<Object, Object>();
			GameObject copy = Copy(original, parent, map);
			foreach (Object o in map.Values) {
				if (o is Transform || !(o is Component)) continue;
				for (Type t = o.GetType(); t != typeof(Object); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object v = f.GetValue(o);
						if (v is Object r && map.TryGetValue(r, out Object n)) f.SetValue(o, n);
						else if (v is ICollection && !(v is Array)) f.SetValue(o, Activator.CreateInstance(v.GetType(), v));
					}
				}
			}
			Engine.Wake();
			return copy;
		}

		static GameObject Copy(GameObject g, Transform parent, Dictionary<Object, Object> map) {
			var c = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
			c.transform.parent = parent;
			c.transform.local = g.transform.local;
			c.transform.rotation = g.transform.rotation;
			c.transform.localScale = g.transform.localScale;
			map[g] = c;
			map[g.transform] = c.transform;
			foreach (Component k in g.components) {
				if (k is Transform) continue;
				var n = (Component)k.MemberwiseClone();
				n.gameObject = c;
				n.awake = n.started = false;
				c.components.Add(n);
				map[k] = n;
			}
			foreach (Transform child in g.transform.children) Copy(child.gameObject, c.transform, map);
			return c;
		}

		/// <summary>
		/// This stub removes the object at once and accepts only GameObjects, so a component fails
		/// the cast. Unity accepts components and destroys at the end of the frame.
		/// </summary>
		public static void Destroy(Object target) {
			Engine.Remove((GameObject)target);
		}

		public static void DontDestroyOnLoad(Object target) {
			((GameObject)target).dontDestroy = true;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		internal bool active = true, dontDestroy;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Transform transform { get; }
		public GameObject gameObject => this;
		public bool activeSelf => active;
		internal bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// No OnEnable or OnDisable is called here, unlike Unity.
		/// </summary>
		public void SetActive(bool value) {
			active = value;
		}

		public bool CompareTag(string value) => tag == value;

		public T AddComponent<T>() where T : Component, new() {
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T found) return found;
			}
			return default;
		}

		/// <summary>Calls the named method, if it has one, on every component of this object.</summary>
		internal void SendMessage(string method, object value = null) {
			foreach (Component c in components.ToArray()) c.Call(method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awake, started;

		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();

		internal void Call(string method, object value = null) {
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, value == null ? null : new[] { value });
		}
	}

	/// <summary>Children move with their parent; the parent's rotation and scale are not applied.</summary>
	public class Transform : Component {
		private Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		internal Vector3 local;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Vector3 position {
			get => parentTransform == null ? local : parentTransform.position + local;
			set => local = parentTransform == null ? value : value - parentTransform.position;
		}

		public Transform parent {
			get => parentTransform;
			set {
				Vector3 keep = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = keep;
			}
		}

		public Transform GetChild(int index) => children[index];
	}

	public class MonoBehaviour : Component {
		/// <summary>Runs the routine at once up to its first yield, then once a frame from the engine.</summary>
		public void StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Engine.coroutines.Add(c);
			c.Step();
		}

		public void StopAllCoroutines() {
			foreach (Coroutine c in Engine.coroutines) {
				if (c.owner == this) c.stack.Clear();
			}
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	internal class Coroutine {
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float resume;
		internal int frame;

		/// <summary>A nested IEnumerator runs to its end before the one that yielded it goes on.</summary>
		internal void Step() {
			frame = Engine.frameCount;
			while (stack.Count > 0) {
				IEnumerator top = stack.Peek();
				if (!top.MoveNext()) {
					stack.Pop();
					continue;
				}
				if (top.Current is IEnumerator inner) {
					stack.Push(inner);
					continue;
				}
				if (top.Current is WaitForSeconds wait) resume = Engine.time + wait.seconds;
				return;
			}
		}
	}
}
