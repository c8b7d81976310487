// A plain stand-in for the Unity engine, which is not on these machines: only the members that
// src/ and host/ call. Sounds and links are written to the console.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		public static implicit operator bool (Object o)
		{
			return o != null && !o.destroyed;
		}

		/// <summary>
		/// Copies only the original's own components, shallowly, and no children, unlike Unity,
		/// which clones the whole hierarchy.
		/// </summary>
		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation)
		{
			GameObject g = new GameObject (original.name + "(Clone)");
			g.components = ((GameObject)original).components.Select (c => c.Copy (g)).ToList ();
			g.transform = g.GetComponent<Transform> ();
			g.transform.position = position;
			g.transform.rotation = rotation;
			return g;
		}

		/// <summary>
		/// The object leaves the scene at once; Unity destroys it only after the current frame's
		/// update.
		/// </summary>
		public static void Destroy (Object obj)
		{
			obj.destroyed = true;
			Scene.objects.Remove (obj as GameObject);
		}

		public static T[] FindObjectsOfType<T> () where T : Object
		{
			return Scene.Active ().SelectMany (g => g.components.OfType<T> ()).ToArray ();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component> ();
		public bool activeSelf = true;
		public Transform transform;

		public GameObject (string name)
		{
			this.name = name;
			transform = AddComponent<Transform> ();
			Scene.objects.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public AudioSource audio {
			get { return GetComponent<AudioSource> (); }
		}

		public T AddComponent<T> () where T : Component, new ()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			return c;
		}

		public T GetComponent<T> () where T : Component
		{
			return components.OfType<T> ().FirstOrDefault ();
		}

		/// <summary>
		/// Only sets the flag; no OnEnable or OnDisable is called, as Unity would call them.
		/// </summary>
		public void SetActive (bool value)
		{
			activeSelf = value;
		}

		public void SendMessage (string methodName)
		{
			Scene.Send (this, methodName);
		}

		public static GameObject Find (string name)
		{
			return Scene.Active ().FirstOrDefault (g => g.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public AudioSource audio {
			get { return gameObject.audio; }
		}

		public Rigidbody2D rigidbody2D {
			get { return GetComponent<Rigidbody2D> (); }
		}

		public T GetComponent<T> () where T : Component
		{
			return gameObject.GetComponent<T> ();
		}

		public void SendMessage (string methodName)
		{
			gameObject.SendMessage (methodName);
		}

		internal Component Copy (GameObject g)
		{
			Component c = (Component)MemberwiseClone ();
			c.gameObject = g;
			return c;
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print (object message)
		{
			Console.WriteLine (message);
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation;
		public Transform parent;

		/// <summary>
		/// Adds in world space; Unity's Translate defaults to the object's local axes.
		/// </summary>
		public void Translate (Vector3 translation)
		{
			position = position + translation;
		}
	}

	public class Rigidbody2D : Component
	{
		public bool isKinematic;
		public Vector2 velocity;

		/// <summary>
		/// The force goes straight into velocity, ignoring mass, time step and the point, unlike
		/// Unity, which also applies torque from the point.
		/// </summary>
		public void AddForceAtPosition (Vector2 force, Vector2 position)
		{
			velocity = new Vector2 (velocity.x + force.x, velocity.y + force.y);
		}
	}

	public class BoxCollider2D : Behaviour
	{
	}

	public class Collision2D
	{
	}

	public class TextMesh : Component
	{
		public string text;
		public Color color;
	}

	public class Material
	{
		public Vector2 mainTextureScale;
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial;
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public bool mute;

		public void PlayOneShot (AudioClip clip)
		{
			if (!mute)
				Console.WriteLine ("sound: " + clip.name);
		}

		/// <summary>
		/// Does nothing in this stub; Unity stops the source's playback.
		/// </summary>
		public void Stop ()
		{
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2 (float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 up {
			get { return new Vector2 (0, 1); }
		}

		public static Vector2 Lerp (Vector2 a, Vector2 b, float t)
		{
			return new Vector2 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t));
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3 (float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 left {
			get { return new Vector3 (-1, 0, 0); }
		}

		public static Vector3 zero {
			get { return new Vector3 (); }
		}

		public static Vector3 operator + (Vector3 a, Vector3 b)
		{
			return new Vector3 (a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator * (Vector3 a, float d)
		{
			return new Vector3 (a.x * d, a.y * d, a.z * d);
		}

		public static Vector3 Lerp (Vector3 a, Vector3 b, float t)
		{
			return new Vector3 (Mathf.Lerp (a.x, b.x, t), Mathf.Lerp (a.y, b.y, t), Mathf.Lerp (a.z, b.z, t));
		}
	}

	public struct Quaternion
	{
		public Vector3 eulerAngles;

		public static Quaternion Euler (Vector3 euler)
		{
			return new Quaternion { eulerAngles = euler };
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public static Color red {
			get { return new Color { r = 1, a = 1 }; }
		}
	}

	public static class Mathf
	{
		public static float Lerp (float a, float b, float t)
		{
			return a + (b - a) * Math.Clamp (t, 0, 1);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random ();

		// The upper bound is excluded, as in Unity.
		public static int Range (int min, int max)
		{
			return random.Next (min, max);
		}
	}

	// One fixed step a frame.
	public static class Time
	{
		public const float deltaTime = 0.02f;
		public const float smoothDeltaTime = 0.02f;
	}

	public enum KeyCode
	{
		Escape
	}

	public static class Input
	{
		// Keys pressed for the next frame.
		internal static HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static bool GetKeyDown (KeyCode key)
		{
			return down.Contains (key);
		}
	}

	public static class Application
	{
		public static bool hasQuit;

		public static void Quit ()
		{
			PlayerPrefs.Save ();
			hasQuit = true;
		}

		/// <summary>
		/// Loads at once inside the call; Unity completes the load in a later frame.
		/// </summary>
		public static void LoadLevel (int index)
		{
			Scene.objects.Clear ();
			Scene.load (index);
		}

		public static void OpenURL (string url)
		{
			Console.WriteLine ("open " + url);
		}
	}

	// Kept as key=value lines in a plain file, read at the first use of it.
	public static class PlayerPrefs
	{
		public static string file = "PlayerPrefs.txt";
		static string loaded;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs {
			get {
				if (loaded != file)
					prefs = File.Exists (loaded = file) ? File.ReadAllLines (file).Select (l => l.Split ('=', 2)).ToDictionary (p => p [0], p => p [1]) : new Dictionary<string, string> ();
				return prefs;
			}
		}

		public static string GetString (string key)
		{
			string value;
			return Prefs.TryGetValue (key, out value) ? value : "";
		}

		public static int GetInt (string key)
		{
			int value;
			int.TryParse (GetString (key), out value);
			return value;
		}

		public static void SetString (string key, string value)
		{
			Prefs [key] = value;
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value.ToString ();
		}

		public static void Save ()
		{
			File.WriteAllLines (file, Prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	// The stand-in's own: the loaded scene's objects, their messages and the frame loop.
	static class Scene
	{
		internal static List<GameObject> objects = new List<GameObject> ();
		// Builds a level anew; the host sets it.
		internal static Action<int> load;

		internal static IEnumerable<GameObject> Active ()
		{
			return objects.ToArray ().Where (g => g && g.activeInHierarchy);
		}

		static void Call (MonoBehaviour b, string method, object[] args)
		{
			MethodInfo m = b.GetType ().GetMethod (method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			// A missing method is skipped silently; Unity's SendMessage logs an error when nothing
			// receives it.
			if (m != null)
				m.Invoke (b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters ().Length == 0 ? null : args, null);
		}

		// A message or an event reaches every MonoBehaviour of the object, enabled or not.
		internal static void Send (GameObject g, string method, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ())
				Call (b, method, args);
		}

		// Calls method on each enabled MonoBehaviour of an active object, after its Start.
		static void Each (string method)
		{
			foreach (GameObject g in objects.ToArray ())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour> ().ToArray ())
					if (b.enabled && g && g.activeInHierarchy) {
						if (!b.started) {
							b.started = true;
							Call (b, "Start", null);
						}
						if (method != null)
							Call (b, method, null);
					}
		}

		internal static void Frame ()
		{
			Each (null);
			Each ("FixedUpdate");
			foreach (GameObject g in Active ()) {
				Rigidbody2D r = g.GetComponent<Rigidbody2D> ();
				if (r != null && !r.isKinematic) {
					r.velocity.y -= 9.81f * Time.deltaTime;
					g.transform.position = g.transform.position + new Vector3 (r.velocity.x, r.velocity.y, 0) * Time.deltaTime;
				}
			}
			Each ("Update");
			Input.down.Clear ();
		}

		internal static void Click (GameObject g)
		{
			BoxCollider2D c = g.GetComponent<BoxCollider2D> ();
			if (c != null && c.enabled)
				Send (g, "OnMouseDown");
		}

		internal static void Hit (GameObject g)
		{
			Send (g, "OnCollisionEnter2D", new Collision2D ());
		}
	}
}
