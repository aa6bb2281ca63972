/*
 * Stand-in for the Unity engine, not Unity itself: Object and GameObject. A new GameObject is in
 * the scene (frameLoop.scene) until destroyed; frameLoop.prefab takes one out as a prefab, which
 * Instantiate copies back in with its children and components.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object obj) {
			return obj != null && !obj.destroyed;
		}

		internal Object clone() {
			return (Object)MemberwiseClone();
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Only a GameObject can be copied here; Unity's Instantiate also takes a component and
			// copies its object.
			GameObject copy = ((GameObject)original).copyTree(copies);
			foreach (Object o in copies.Values) if (o is Component) ((Component)o).copied(copies);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach (Object o in copies.Values) if (o is GameObject) frameLoop.scene.Add((GameObject)o);
			foreach (Object o in copies.Values) if (o is MonoBehaviour) ((MonoBehaviour)o).call("Awake");
			return copy;
		}

		public static void Destroy(Object obj) {
			Destroy(obj, 0);
		}

		public static void Destroy(Object obj, float t) {
			// The cast throws for a component, where Unity's Destroy removes just that component.
			frameLoop.dying.Add(((GameObject)obj, frameLoop.time + t));
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public bool active = true;
		internal List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			AddComponent<Transform>();
			frameLoop.scene.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type) {
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public Component GetComponent(string type) {
			return components.Find(c => c.GetType().Name == type);
		}

		public T GetComponent<T>() where T : Component {
			return (T)GetComponent(typeof(T));
		}

		public static GameObject Find(string name) {
			return frameLoop.scene.Find(g => g.active && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return frameLoop.scene.FindAll(g => g.active && g.tag == tag).ToArray();
		}

		internal GameObject copyTree(Dictionary<Object, Object> copies) {
			GameObject copy = (GameObject)clone();
			copies[this] = copy;
			copy.components = components.ConvertAll(c => {
				Component cc = (Component)c.clone();
				copies[c] = cc;
				return cc;
			});
			foreach (Transform child in transform.children) child.gameObject.copyTree(copies);
			return copy;
		}

		internal void destroy() {
			destroyed = true;
			frameLoop.scene.Remove(this);
			foreach (Component c in components) c.destroyed = true;
			foreach (Transform child in transform.children) child.gameObject.destroy();
		}
	}
}
