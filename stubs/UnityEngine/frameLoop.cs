/*
 * Stand-in for the Unity engine, not Unity itself: the scene, the levels and the frame loop that
 * Unity's player runs, with the input, GUI, time, screen and application calls of the scripts.
 * The start registers the level builders and feeds the input through wait, click and key.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public static class frameLoop {
		public static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		// What OnGUI drew in the last frame.
		public static readonly List<(string kind, Rect rect, string text)> drawn = new List<(string, Rect, string)>();
		public static bool quit;
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(GameObject obj, float at)> dying = new List<(GameObject, float)>();
		internal static float time;
		internal static int frameCount;
		static string nextLevel;

		// Clears the scene, builds the level and wakes its objects once all of them are there.
		public static void load(string level) {
			foreach (GameObject g in scene.ToArray()) g.destroy();
			dying.Clear();
			nextLevel = null;
			levels[level]();
			foreach (MonoBehaviour b in behaviours()) b.call("Awake");
		}

		// Takes the object and its children out of the scene, for Instantiate to copy.
		public static GameObject prefab(GameObject original) {
			scene.Remove(original);
			foreach (Transform child in original.transform.children) prefab(child.gameObject);
			return original;
		}

		static List<MonoBehaviour> behaviours() {
			List<MonoBehaviour> found = new List<MonoBehaviour>();
			foreach (GameObject g in scene) if (g.active) foreach (Component c in g.components) if (c is MonoBehaviour) found.Add((MonoBehaviour)c);
			return found;
		}

		static void each(List<MonoBehaviour> live, Action<MonoBehaviour> step) {
			foreach (MonoBehaviour b in live) if (!b.destroyed && b.gameObject.active) step(b);
		}

		// One frame: Start where due, FixedUpdate, Update, coroutines, OnGUI; then what was
		// destroyed or loaded in it takes effect.
		static void frame() {
			List<MonoBehaviour> live = behaviours();
			each(live, b => { if (!b.started) { b.started = true; b.call("Start"); } });
			each(live, b => b.call("FixedUpdate"));
			each(live, b => b.call("Update"));
			each(live, b => b.stepCoroutines());
			drawn.Clear();
			each(live, b => b.call("OnGUI"));
			time += Time.deltaTime;
			foreach (var d in dying.ToArray()) if (d.at <= time) {
				dying.Remove(d);
				d.obj.destroy();
			}
			if (nextLevel != null) load(nextLevel);
			frameCount++;
		}

		public static void wait(int frames) {
			for (int i = 0; i < frames && !quit; i++) frame();
		}

		// The mouse moves to the pixel (origin top left, as the GUI has it) and is released there.
		public static void click(int x, int y) {
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
			Input.mouseUp = true;
			wait(1);
			Input.mouseUp = false;
		}

		// The key is held for one frame and released in the next.
		public static void key(KeyCode key) {
			Input.held = key;
			wait(1);
			Input.held = null;
			Input.released = key;
			wait(1);
			Input.released = null;
		}

		internal static void loadLevel(string level) {
			nextLevel = level;
		}
	}

	public static class Application {
		public static void LoadLevel(string name) {
			frameLoop.loadLevel(name);
		}

		public static void Quit() {
			frameLoop.quit = true;
		}
	}

	public static class Time {
		public static float deltaTime { get { return 0.02f; } }
	}

	public static class Screen {
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
	}

	public enum KeyCode { Backspace, Tab, Return, Escape, Space, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input {
		internal static KeyCode? held, released;
		internal static bool mouseUp;

		// Screen pixels with the origin at the bottom left.
		public static Vector3 mousePosition { get; internal set; }
		public static bool anyKey { get { return held != null; } }

		public static bool GetKey(KeyCode key) {
			return held == key;
		}

		public static bool GetKeyUp(KeyCode key) {
			return released == key;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && mouseUp;
		}
	}

	public static class GUI {
		public static void Label(Rect position, string text) {
			frameLoop.drawn.Add(("label", position, text));
		}

		// True in the frame of a click inside the rectangle (GUI origin top left).
		public static bool Button(Rect position, string text) {
			frameLoop.drawn.Add(("button", position, text));
			return Input.mouseUp && position.Contains(new Vector3(Input.mousePosition.x, Screen.height - Input.mousePosition.y, 0));
		}
	}
}
