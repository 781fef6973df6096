// Stand-in for the Unity engine (not Unity): plain data where the engine would draw, sound or
// animate. AudioSource.Play prints "sound NAME"; an Animator sends its timed events to its object.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public class Material : Object {
		private Dictionary<string, float> floats = new Dictionary<string, float>();

		public void SetFloat(string property, float value) {
			floats[property] = value;
		}

		public float GetFloat(string property) {
			floats.TryGetValue(property, out float value);
			return value;
		}
	}

	public class Renderer : Component {
		public Material sharedMaterial;
	}

	public class SpriteRenderer : Renderer {
		public Color color = Color.white;
		public int sortingOrder;
	}

	public class LineRenderer : Renderer {
		private List<Vector3> positions = new List<Vector3>();

		public int positionCount {
			get => positions.Count;
			set {
				while (positions.Count < value) positions.Add(Vector3.zero);
				positions.RemoveRange(value, positions.Count - value);
			}
		}

		public void SetPosition(int index, Vector3 position) {
			positions[index] = position;
		}

		public Vector3 GetPosition(int index) => positions[index];
	}

	/// <summary>Nothing is drawn, so there is no trail to clear.</summary>
	public class TrailRenderer : Renderer {
		public Color startColor, endColor;

		public void Clear() {
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public AudioClip clip;
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
			Console.WriteLine("sound " + clip.name);
		}

		public void Stop() {
			isPlaying = false;
		}
	}

	public class RuntimeAnimatorController : Object {
	}

	public class AnimationEvent {
		public float time;
		public string functionName;
	}

	public class Animator : Component {
		public RuntimeAnimatorController runtimeAnimatorController;
		public List<AnimationEvent> events = new List<AnimationEvent>();
		private List<string> trueBools = new List<string>();
		private float time;

		public void SetBool(string name, bool value) {
			trueBools.Remove(name);
			if (value) trueBools.Add(name);
		}

		public bool GetBool(string name) => trueBools.Contains(name);

		/// <summary>One frame while active: each event whose time is reached is sent once.</summary>
		internal void Step() {
			float before = time;
			time += Time.deltaTime;
			foreach (AnimationEvent e in events) {
				if (e.time >= before && e.time < time) gameObject.SendMessage(e.functionName);
			}
		}
	}

	/// <summary>Editor drawing: does nothing here.</summary>
	public static class Gizmos {
		public static Color color;

		public static void DrawSphere(Vector3 center, float radius) {
		}
	}
}
