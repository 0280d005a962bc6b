// Stand-in for the Unity engine, not the engine: the running scene, the frame step, input, time and GUI.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	// The host's side: fill or clear the scene and run frames.
	public static class Engine
	{
		public static readonly List<GameObject> scene = new List<GameObject>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(System.Type, string), MethodInfo> methods = new Dictionary<(System.Type, string), MethodInfo>();

		public static void Clear()
		{
			scene.Clear();
			touching.Clear();
			Input.held.Clear();
			Input.down.Clear();
			GUI.drawn.Clear();
			GUI.color = Color.white;
			Time.now = 0;
			Time.timeScale = 1f;
			Application.hasQuit = false;
		}

		public static void Frame(float seconds)
		{
			float dt = seconds * Time.timeScale;
			Time.now += dt;
			var scripts = scene.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
			foreach (var s in scripts)
				if (!s.started)
				{
					s.started = true;
					Send(s, "Start");
				}
			// Update goes to every script whether enabled or not, while Unity calls Update only on
			// enabled behaviours.
			foreach (var s in scripts)
				Send(s, "Update");
			foreach (var b in scene.SelectMany(o => o.components.OfType<Rigidbody>()))
			{
				b.velocity += b.force * dt;
				b.force = new Vector3();
				b.transform.position += b.velocity * dt;
			}
			// Sweep along x: only colliders whose x extents meet are compared.
			var cs = scene.SelectMany(o => o.components.OfType<Collider>()).OrderBy(c => c.transform.position.x - c.radius).ToArray();
			var now = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < cs.Length; i++)
			{
				Vector3 p = cs[i].transform.position;
				for (int j = i + 1; j < cs.Length && cs[j].transform.position.x - cs[j].radius < p.x + cs[i].radius; j++)
				{
					Vector3 q = cs[j].transform.position;
					// Any two overlapping spheres raise OnTriggerEnter here, with no trigger flag
					// or Rigidbody needed, whereas Unity needs a trigger collider and a Rigidbody
					// on at least one side.
					if (new Vector3(p.x - q.x, p.y - q.y, p.z - q.z).magnitude >= cs[i].radius + cs[j].radius)
						continue;
					now.Add((cs[i], cs[j]));
					if (touching.Contains((cs[i], cs[j])) || touching.Contains((cs[j], cs[i])))
						continue;
					foreach (var s in cs[i].gameObject.components.OfType<MonoBehaviour>())
						Send(s, "OnTriggerEnter", cs[j]);
					foreach (var s in cs[j].gameObject.components.OfType<MonoBehaviour>())
						Send(s, "OnTriggerEnter", cs[i]);
				}
			}
			touching = now;
			GUI.drawn.Clear();
			foreach (var s in scripts)
				Send(s, "OnGUI");
			Input.down.Clear();
		}

		static void Send(MonoBehaviour s, string name, params object[] args)
		{
			var key = (s.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = s.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			m?.Invoke(s, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	public static class Time
	{
		internal static double now;
		public static float time => (float)now;
		public static float timeScale = 1f;
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;
		public static void Hold(KeyCode key) { if (held.Add(key)) down.Add(key); }
		public static void Release(KeyCode key) => held.Remove(key);
		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
	}

	public static class Screen
	{
		/// <summary>
		/// The screen is a fixed 1024 by 768 here, while Unity reports the real window size.
		/// </summary>
		public static int width => 1024;
		public static int height => 768;
	}

	public static class Application
	{
		public static bool hasQuit;
		public static void Quit() => hasQuit = true;
		// Nothing is rendered here: the screenshot is an empty placeholder file.
		public static void CaptureScreenshot(string filename) => System.IO.File.WriteAllBytes(filename, new byte[0]);
	}

	// What GUI drew in the last frame, with GUI.color at the time, is kept in drawn.
	public static class GUI
	{
		public static Color color = Color.white;
		public static readonly List<(Rect rect, string text, Texture2D image, Color color)> drawn = new List<(Rect, string, Texture2D, Color)>();
		public static void DrawTexture(Rect position, Texture2D image, ScaleMode scaleMode) => drawn.Add((position, null, image, color));
		public static void Label(Rect position, string text, GUIStyle style) => drawn.Add((position, text, null, color));
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();
		public static float value => (float)source.NextDouble();
	}
}
