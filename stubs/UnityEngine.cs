// Stand-in for the Unity engine (Unity 4's API), which these machines lack and no registry serves.
// It holds only the members that the game's scripts call, doing the small real work their jobs need,
// and, in Engine, the host's part that Unity's player does on a phone: scenes, frames, input, what a frame draws.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float frameTime = 0.0625f;
		public static Action<int> buildScene;
		public static readonly List<GameObject> scene = new List<GameObject>();
		public static readonly List<string> log = new List<string>();
		public static readonly List<(string kind, Rect rect, string what)> screen = new List<(string, Rect, string)>();
		public static readonly List<Vector2> touches = new List<Vector2>();
		public static KeyCode? key;
		public static Vector2? click;
		public static bool quit;
		internal static int? level;
		internal static readonly List<(float due, IEnumerator routine)> routines = new List<(float, IEnumerator)>();
		internal static readonly List<(float due, GameObject obj)> doomed = new List<(float, GameObject)>();

		public static void Load(int n)
		{
			scene.Clear();
			routines.Clear();
			doomed.Clear();
			level = null;
			buildScene(n);
		}

		// A prefab: an object kept out of the scene, for Instantiate to copy.
		public static GameObject Prefab(string name)
		{
			var prefab = new GameObject(name);
			scene.Remove(prefab);
			return prefab;
		}

		// One frame; true when a new scene was loaded after it.
		public static bool Frame()
		{
			Time.time += frameTime;
			screen.Clear();
			// Only activeSelf is checked, so a behaviour whose enabled is false still gets Start,
			// Update and OnGUI, which Unity would skip.
			var live = scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().ToList();
			foreach (var b in live.Where(b => !b.started).ToList())
			{
				b.started = true;
				Call(b, "Start");
			}
			foreach (var b in live)
				Call(b, "Update");
			foreach (var r in routines.Where(r => r.due <= Time.time).ToList())
			{
				routines.Remove(r);
				Resume(r.routine);
			}
			foreach (var d in doomed.Where(d => d.due <= Time.time).ToList())
			{
				doomed.Remove(d);
				if (scene.Remove(d.obj))
					log.Add("gone: " + d.obj.name);
			}
			// OnGUI runs once a frame here, while Unity calls it once for each GUI event, so
			// several times a frame.
			foreach (var b in live)
				Call(b, "OnGUI");
			key = null;
			click = null;
			touches.Clear();
			if (level == null)
				return false;
			Load(level.Value);
			return true;
		}

		public static void Wait(float seconds)
		{
			for (float end = Time.time + seconds; Time.time < end; )
				Frame();
		}

		internal static void Resume(IEnumerator routine)
		{
			// Any yield other than WaitForSeconds, such as null or another routine, resumes on the
			// next frame, while Unity waits for a yielded routine to end.
			if (routine.MoveNext())
				routines.Add((Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), routine));
		}

		/// <summary>
		/// GetMethod with a name and types finds only public methods, so a private Start or Update
		/// is never called here, while Unity calls them.
		/// </summary>
		static void Call(MonoBehaviour b, string method) =>
			b.GetType().GetMethod(method, Type.EmptyTypes)?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, null, null);
	}

	public class Object
	{
		public string name;

		/// <summary>
		/// Only a null test: a destroyed object stays true here, while Unity's operator gives false
		/// for it.
		/// </summary>
		public static implicit operator bool(Object exists) => exists != null;

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only a GameObject may be passed here (a component throws InvalidCastException, where
			// Unity copies its object). Component fields are copied shallowly, not remapped as
			// Unity does for references inside the copy.
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag, activeSelf = source.activeSelf };
			copy.components.Clear();
			foreach (var c in source.components)
			{
				var k = (Component)c.MemberwiseClone();
				k.gameObject = copy;
				if (k is MonoBehaviour b)
					b.started = false;
				copy.components.Add(k);
			}
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			Engine.log.Add("new: " + copy.name + " at " + position);
			return copy;
		}

		public static void Destroy(Object obj, float t = 0)
		{
			// A component passed here is ignored, while Unity destroys just that component.
			if (obj is GameObject g)
				Engine.doomed.Add((Time.time + t, g));
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
			Engine.scene.Add(this);
		}

		public GameObject gameObject => this;
		public Transform transform => (Transform)GetComponent(typeof(Transform));
		public Animation animation => (Animation)GetComponent(typeof(Animation));
		public Rigidbody rigidbody => (Rigidbody)GetComponent(typeof(Rigidbody));
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		// As Unity's serializer does, the new component's public GUIStyle fields that are still null are created.
		public T AddComponent<T>() where T : Component, new()
		{
			T c;
			Screen.constructing = true;
			try { c = new T { gameObject = this }; }
			finally { Screen.constructing = false; }
			foreach (var f in typeof(T).GetFields().Where(f => f.FieldType == typeof(GUIStyle) && f.GetValue(c) == null))
				f.SetValue(c, new GUIStyle());
			components.Add(c);
			return c;
		}

		public void SetActive(bool value)
		{
			if (value != activeSelf)
				Engine.log.Add((value ? "shown: " : "hidden: ") + name);
			activeSelf = value;
		}

		public static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.activeSelf && o.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Camera camera => (Camera)GetComponent(typeof(Camera));
		public Animation animation => gameObject.animation;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.identity;

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;

		public static Camera main => Engine.scene.Where(o => o.activeSelf && o.tag == "MainCamera")
			.Select(o => o.GetComponent(typeof(Camera)) as Camera).FirstOrDefault(c => c != null && c.enabled);

		public Ray ViewportPointToRay(Vector3 position)
		{
			float t = (float)Math.Tan(fieldOfView * Math.PI / 360);
			var direction = new Vector3((position.x - 0.5f) * 2 * t * Screen.width / Screen.height, (position.y - 0.5f) * 2 * t, 1);
			return new Ray(transform.position, transform.rotation * direction);
		}
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;
		float since;

		/// <summary>
		/// An unknown name gets a new empty state of length 0, where Unity gives null.
		/// </summary>
		public AnimationState this[string name] => states.TryGetValue(name, out var s) ? s : states[name] = new AnimationState();
		public bool isPlaying => playing != null && Time.time < since + this[playing].length;

		public void Play(string animation)
		{
			playing = animation;
			since = Time.time;
			Engine.log.Add("play: " + gameObject.name + " " + animation);
		}

		/// <summary>
		/// The fade length is ignored and the switch is immediate.
		/// </summary>
		public void CrossFade(string animation, float fadeLength) => Play(animation);
	}

	public class AnimationState
	{
		public float speed = 1;
		public float length;
		public int layer;
	}

	public class Rigidbody : Component
	{
		public Vector3 force;

		public void AddForce(Vector3 force) => this.force = this.force + force;
	}

	// A box of the given size around its object's position, for Physics.Raycast.
	public class Collider : Component
	{
		/// <summary>
		/// The box is axis-aligned and ignores the transform's rotation, unlike Unity's colliders.
		/// </summary>
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class CharacterController : Component { }
	public class GUIText : Behaviour { }
	public class AudioClip : Object { }
	public class AnimationClip : Object { }

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Engine.log.Add("sound: " + clip?.name);
	}

	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture { }

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles;
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState(), hover = new GUIStyleState(), active = new GUIStyleState();
		public int fontSize;
		public float fixedWidth, fixedHeight;
	}

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum KeyCode { Escape = 27 }

	public static class GUI
	{
		public static GUISkin skin;

		public static void DrawTexture(Rect position, Texture image) => Engine.screen.Add(("texture", position, image?.name));
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) => DrawTexture(position, image);
		public static void Label(Rect position, string text, GUIStyle style) => Engine.screen.Add(("label", position, text));

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Engine.screen.Add(("button", position, style.normal.background?.name ?? text));
			return Engine.click is Vector2 p && position.Contains(p);
		}
	}

	// As in Unity, a component's constructor and field initializers may not ask for the screen's size.
	public static class Screen
	{
		static int w, h;
		internal static bool constructing;
		public static int sleepTimeout;
		public static int width { get => Size(w); set => w = value; }
		public static int height { get => Size(h); set => h = value; }

		static int Size(int size) => constructing ? throw new InvalidOperationException("the screen's size is not known in a component's constructor; ask in Start") : size;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		public bool Contains(Vector2 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		public override string ToString() => FormattableString.Invariant($"({x:0.#}, {y:0.#}, {width:0.#}x{height:0.#})");
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion
	{
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity => new Quaternion(0, 0, 0, 1);

		// v + 2w(u × v) + 2u × (u × v), u the rotation's axis part
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var u = new Vector3(q.x, q.y, q.z);
			var t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}

		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		/// <summary>
		/// The direction is kept as given, while Unity's Ray normalizes it.
		/// </summary>
		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction;
		}
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		// The nearest collider of an active object that the ray crosses.
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = default;
			float best = float.MaxValue;
			foreach (var o in Engine.scene.Where(o => o.activeSelf))
			{
				if (!(o.GetComponent(typeof(Collider)) is Collider c))
					continue;
				Vector3 p = o.transform.position;
				float near = 0, far = best;
				for (int i = 0; i < 3; i++)
				{
					float t1 = (p[i] - c.size[i] / 2 - ray.origin[i]) / ray.direction[i];
					float t2 = (p[i] + c.size[i] / 2 - ray.origin[i]) / ray.direction[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (near <= far)
				{
					best = near;
					hit = new RaycastHit { collider = c, point = ray.origin + ray.direction * near };
				}
			}
			return hit.collider != null;
		}
	}

	// Saved to a file outside the repository, and read from it at the first call after the program starts.
	public static class PlayerPrefs
	{
		public static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PakArmySniper.prefs");
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs => prefs ??= File.Exists(file)
			? File.ReadAllLines(file).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
			: new Dictionary<string, string>();

		public static string GetString(string key) => Prefs.TryGetValue(key, out var value) ? value : "";
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
		public static void Save() => File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value));
		public static void DeleteAll() => prefs = new Dictionary<string, string>();
	}

	// Loads <path>.png of the game's Resources folders, copied to the build output; null where there is none.
	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Texture2D));

		/// <summary>
		/// The type is ignored: every file found loads as a Texture2D, with its size read from the
		/// PNG header, where width and height are big-endian at bytes 16 and 20.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file))
				return null;
			var png = File.ReadAllBytes(file);
			return new Texture2D { name = path, width = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), height = BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)) };
		}
	}

	public static class Input
	{
		public static int touchCount => Engine.touches.Count;
		public static bool GetKeyDown(KeyCode key) => Engine.key == key;
		public static Touch GetTouch(int index) => new Touch { position = Engine.touches[index] };
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.log.Add("log: " + message);
	}

	public static class Application
	{
		public static void LoadLevel(int index)
		{
			Engine.level = index;
			Engine.log.Add("level: " + index);
		}

		public static void OpenURL(string url) => Engine.log.Add("open: " + url);

		public static void Quit()
		{
			Engine.quit = true;
			Engine.log.Add("quit");
		}
	}

	public static class Time
	{
		public static float time;
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static int Range(int min, int max) => random.Next(min, max);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored, while Unity's AddComponent would also add the required component.
		/// </summary>
		public RequireComponent(Type requiredComponent) { }
	}

	public class AndroidJavaObject { }
	public class AndroidJavaClass : AndroidJavaObject { }
}
