/*
 * Stand-in for the Unity engine, not Unity itself: the components that the game's scripts use.
 * A MonoBehaviour's messages (Awake, Start, FixedUpdate, Update, OnGUI) and coroutines are found
 * by name, as Unity finds them, and called by frameLoop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		// After Instantiate: references to objects inside the copied tree point at their copies.
		internal virtual void copied(Dictionary<Object, Object> copies) {
			for (Type t = GetType(); t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					Object o = f.GetValue(this) as Object;
					if (o != null && copies.ContainsKey(o)) f.SetValue(this, copies[o]);
				}
		}
	}

	public class MonoBehaviour : Component {
		class coroutine {
			public string name;
			public IEnumerator routine;
			public float resumeAt;
			public int startFrame;
		}

		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		List<coroutine> coroutines = new List<coroutine>();
		internal bool started;

		internal object call(string method) {
			MethodInfo m;
			if (!messages.TryGetValue((GetType(), method), out m))
				messages[(GetType(), method)] = m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// Exceptions thrown by a script are not wrapped and stop the run, whereas Unity logs
			// an exception from a message and goes on.
			return m == null ? null : m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
		}

		/// <summary>
		/// Takes only a method name and returns nothing, unlike Unity's StartCoroutine, which also
		/// takes an IEnumerator and returns a Coroutine.
		/// </summary>
		public void StartCoroutine(string methodName) {
			coroutine c = new coroutine { name = methodName, routine = (IEnumerator)call(methodName), startFrame = frameLoop.frameCount };
			coroutines.Add(c);
			advance(c);
		}

		public void StopCoroutine(string methodName) {
			coroutines.RemoveAll(c => c.name == methodName);
		}

		/// <summary>
		/// Writes to standard output, where Unity's print goes to the log.
		/// </summary>
		public static void print(object message) {
			Console.WriteLine(message);
		}

		// Once a frame, after Update; a coroutine started in this frame already ran to its first yield.
		internal void stepCoroutines() {
			foreach (coroutine c in coroutines.ToArray())
				if (coroutines.Contains(c) && c.startFrame != frameLoop.frameCount && frameLoop.time >= c.resumeAt) advance(c);
		}

		void advance(coroutine c) {
			if (!c.routine.MoveNext()) {
				coroutines.Remove(c);
				return;
			}
			// Only WaitForSeconds delays here; any other yielded value resumes the next frame,
			// whereas Unity gives WaitForEndOfFrame and WaitForFixedUpdate their own timing.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.resumeAt = wait == null ? 0 : frameLoop.time + wait.seconds;
		}

		internal override void copied(Dictionary<Object, Object> copies) {
			base.copied(copies);
			coroutines = new List<coroutine>();
		}
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Transform : Component {
		Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localScale = new Vector3(1, 1, 1);

		// Keeps the world position and rotation, as Unity does.
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				position = p;
				rotation = r;
			}
		}

		public Vector3 position {
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition; }
			set { localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position); }
		}

		public Quaternion rotation {
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}

		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		public void Translate(Vector3 translation) {
			position = position + rotation * translation;
		}

		// Turns forward toward the point with the world up kept up; a zero view vector changes nothing.
		public void LookAt(Vector3 worldPosition) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude == 0) return;
			rotation = Quaternion.Euler(-Mathf.Asin(d.y / d.magnitude) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		internal override void copied(Dictionary<Object, Object> copies) {
			base.copied(copies);
			children = children.ConvertAll(c => (Transform)copies[c]);
		}
	}

	public class Material : Object {
		public Color color = Color.white;
	}

	public class Renderer : Component {
		Material[] own = { new Material() };

		public Material material { get { return own[0]; } }
		public Material[] materials { get { return own; } }

		internal override void copied(Dictionary<Object, Object> copies) {
			base.copied(copies);
			own = Array.ConvertAll(own, m => new Material { color = m.color });
		}
	}

	public class Mesh : Object {
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class GUIText : Component {
		public string text = "";
		public Material material = new Material();
	}

	public class ParticleEmitter : Component {
		public bool emit;
	}

	public class BoxCollider : Component {
	}
}
