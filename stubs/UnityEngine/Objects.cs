// Stand-in for the Unity engine, not the engine: game objects and the components that the game's scripts use.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		// Clones a game object with a copy of each component (each renderer with its own material) into the running scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)");
			copy.components.Clear();
			foreach (var c in source.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is Renderer r)
					r.material = new Material(r.material);
				copy.components.Add(k);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.scene.Add(copy);
			return copy;
		}

		/// <summary>
		/// Only components can be destroyed here, and they are removed at once. Unity's Destroy
		/// also takes game objects and waits until the end of the frame.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var c = (Component)obj;
			c.gameObject.components.Remove(c);
		}
	}

	public class GameObject : Object
	{
		public string name;
		public readonly List<Component> components = new List<Component>();
		public GameObject(string name) { this.name = name; AddComponent<Transform>(); }
		public Transform transform => (Transform)components[0];
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}
		public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public Camera camera => (Camera)GetComponent("Camera");
		public Rigidbody rigidbody => (Rigidbody)GetComponent("Rigidbody");
		public Component GetComponent(string type) => gameObject.GetComponent(type);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour { internal bool started; }

	public class Camera : Behaviour { public Color backgroundColor; }

	public class Halo : Behaviour { }

	public class AudioSource : Behaviour
	{
		public bool isPlaying;
		/// <summary>
		/// The time argument is ignored and isPlaying turns true at once, while Unity starts the
		/// sound only at that time on its audio clock.
		/// </summary>
		public void PlayScheduled(double time) => isPlaying = true;
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		internal Vector3 force;
		public void AddForce(Vector3 f) => force += f;
	}

	// A sphere around the object's position.
	public class Collider : Component { public float radius = 0.5f; }

	public class Material
	{
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Material() { }
		public Material(Material source) { colors = new Dictionary<string, Color>(source.colors); }
		public void SetColor(string name, Color value) => colors[name] = value;
	}

	public class Renderer : Component { public Material material = new Material(); }

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer { public float time; }

	public class Texture2D : Object { }

	public class GUIStyle { }
}
