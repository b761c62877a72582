// Stand-in for the Unity engine, which can't run here: the members the scripts call, with
// Engine, through which the host (example/) builds scenes and runs frames. No renderer and no
// physics beyond moving rigidbodies and overlapping boxes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour owner, string method, float at)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		internal static readonly List<Action> posted = new List<Action>();
		static HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();
		internal static bool building;
		internal static string pending;
		internal static AsyncOperation loading;
		internal static SceneManagement.Scene scene;

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
			public float until;
		}

		// A prefab: kept out of the scene until Object.Instantiate puts a clone of it there.
		public static GameObject Asset(GameObject go)
		{
			foreach (var t in go.transform.Tree())
			{
				t.gameObject.asset = true;
				objects.Remove(t.gameObject);
			}
			return go;
		}

		public static void Frame()
		{
			Time.frameCount++;
			// Each frame lasts 1/60 s of game time, scaled by timeScale, whatever the wall clock
			// says; Unity measures deltaTime from real frame time.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			var callbacks = posted.ToList();
			posted.Clear();
			callbacks.ForEach(a => a());

			// Only Awake, Start, Update, OnTriggerEnter and invoked methods are ever sent; Unity
			// also sends OnEnable, FixedUpdate, LateUpdate and others.
			var live = Live<MonoBehaviour>().Where(b => b.enabled && b.awoken).ToList();
			foreach (var b in live.Where(b => !b.started))
			{
				b.started = true;
				b.Send("Start");
			}
			foreach (var b in live)
				if (b && b.enabled && b.gameObject.activeInHierarchy)
					b.Send("Update");

			invokes.RemoveAll(i => !i.owner);
			foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.owner)
					i.owner.Send(i.method);
			}
			// Coroutines stop only when their owner is destroyed; Unity also stops them when the
			// owner's GameObject is deactivated.
			foreach (var r in routines.ToList())
			{
				if (!r.owner)
					routines.Remove(r);
				else if (r.frame < Time.frameCount && r.until <= Time.time && !(r.body.Current is AsyncOperation op && !op.isDone))
					Step(r);
			}

			// Rigidbodies only drift by their velocity, with no gravity, drag or collision
			// response; Unity applies gravity by default.
			foreach (var body in Live<Rigidbody>())
				body.transform.position += body.velocity * Time.deltaTime;
			var colliders = Live<Collider>().Where(c => c.enabled).ToList();
			var touching = new HashSet<(Collider, Collider)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					// A pair fires OnTriggerEnter on both sides on the first frame they overlap,
					// with no trigger flag needed; Unity needs one collider to be a trigger and
					// otherwise sends collision messages.
					if ((a.GetComponent<Rigidbody>() || b.GetComponent<Rigidbody>()) && a.Overlaps(b))
					{
						touching.Add((a, b));
						if (!overlaps.Contains((a, b)))
						{
							Trigger(a, b);
							Trigger(b, a);
						}
					}
				}
			overlaps = touching;
			Input.down.Clear();

			if (loading != null && loading.allowSceneActivation)
			{
				Load(loading.scene);
				loading.isDone = true;
				loading = null;
			}
			if (pending != null)
			{
				Load(pending);
				pending = null;
			}
			foreach (var d in destroys.Where(d => d.at <= Time.time).ToList())
			{
				destroys.Remove(d);
				Kill(d.obj);
			}
		}

		// Empties the world: no objects, no prefs, time and input at rest, services signed out.
		public static void Reset()
		{
			foreach (var go in objects.ToList())
				Kill(go);
			invokes.Clear();
			routines.Clear();
			destroys.Clear();
			posted.Clear();
			overlaps.Clear();
			pending = null;
			loading = null;
			scene = default;
			Time.time = Time.deltaTime = 0;
			Time.timeScale = 1;
			Time.frameCount = 0;
			Input.held.Clear();
			Input.down.Clear();
			Input.mousePosition = default;
			AudioListener.volume = 1;
			PlayerPrefs.DeleteAll();
			Prime31.FacebookAndroid.Reset();
			Prime31.PlayGameServices.Reset();
		}

		internal static IEnumerable<T> Live<T>() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToList();

		internal static bool Known(string name)
		{
			if (Scenes.ContainsKey(name))
				return true;
			Debug.LogError("Scene '" + name + "' couldn't be loaded: it is not in the scene table.");
			return false;
		}

		internal static void Load(string name)
		{
			foreach (var go in objects.Where(o => o.transform.parent is null && !o.kept).ToList())
				Kill(go);
			scene = new SceneManagement.Scene { name = name };
			building = true;
			Scenes[name]();
			building = false;
			foreach (var go in objects.ToList())
				go.Wake();
		}

		internal static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext())
				return;
			r.frame = Time.frameCount;
			r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			routines.Add(r);
		}

		static void Trigger(Collider self, Collider other)
		{
			foreach (var b in self.gameObject.components.OfType<MonoBehaviour>().ToList())
				b.Send("OnTriggerEnter", other);
		}

		static void Kill(Object o)
		{
			// A destroyed component stays in its GameObject's list, so GetComponent can still
			// return it (equal to null); Unity removes it.
			o.destroyed = true;
			if (!(o is GameObject go))
				return;
			foreach (var t in go.transform.Tree().ToList())
			{
				t.gameObject.components.ForEach(c => c.destroyed = true);
				t.gameObject.destroyed = true;
				objects.Remove(t.gameObject);
			}
			go.transform.parent?.children.Remove(go.transform);
		}
	}

	public class Object
	{
		internal bool destroyed;
		public virtual string name { get; set; }
		public HideFlags hideFlags;

		// As in Unity, a destroyed object equals null and is false.
		static bool Alive(Object o) => !(o is null) && !o.destroyed;
		public static implicit operator bool(Object o) => Alive(o);
		public static bool operator ==(Object a, Object b) => a is null || b is null ? !Alive(a ?? b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		public static void Destroy(Object obj, float t = 0f) => Engine.destroys.Add((obj, Time.time + t));
		/// <summary>
		/// Only a GameObject is accepted; passing a component throws InvalidCastException, while
		/// Unity keeps that component's GameObject.
		/// </summary>
		public static void DontDestroyOnLoad(Object obj) => ((GameObject)obj).kept = true;

		public static GameObject Instantiate(GameObject original)
		{
			var clone = Copy(original, null);
			clone.name += "(Clone)";
			// The clone is always active, where Unity's keeps the original's active state.
			clone.SetActive(true);
			return clone;
		}

		static GameObject Copy(GameObject from, Transform parent)
		{
			var go = new GameObject(from.name) { tag = from.tag, active = from.active };
			go.transform.SetParent(parent);
			go.transform.localPosition = from.transform.localPosition;
			go.transform.localScale = from.transform.localScale;
			go.transform.eulerAngles = from.transform.eulerAngles;
			foreach (var c in from.components.Skip(1))
			{
				// Components are shallow copies, so a field referring to an object inside the
				// copied hierarchy still points at the original's; Unity redirects it to the
				// clone's counterpart.
				var copy = (Component)c.MemberwiseClone();
				copy.gameObject = go;
				if (copy is MonoBehaviour b)
					b.awoken = b.started = false;
				go.components.Add(copy);
			}
			foreach (var child in from.transform.children)
				Copy(child.gameObject, go.transform);
			return go;
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, kept, asset;
		public readonly Transform transform;
		public string tag = "Untagged";

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			active = value;
			Wake();
		}

		/// <summary>
		/// Only whole names match; Unity also accepts a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			Wake();
			return component;
		}

		internal IEnumerable<T> Active<T>() => transform.Tree().Where(t => t.gameObject.activeInHierarchy).SelectMany(t => t.gameObject.components.OfType<T>()).ToList();

		// Awake, once, for what is active in the scene; a scene in the making wakes when it is built.
		internal void Wake()
		{
			if (Engine.building || asset || destroyed)
				return;
			foreach (var b in Active<MonoBehaviour>())
				if (!b.awoken)
				{
					b.awoken = true;
					b.Send("Awake");
				}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponentsInChildren<T>() => gameObject.Active<T>().ToArray();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		public bool enabled = true;

		internal void Send(string message, params object[] args)
		{
			try
			{
				GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
		}

		public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));
		public bool IsInvoking(string methodName) => Engine.invokes.Any(i => i.owner == this && i.method == methodName);
		public void StartCoroutine(IEnumerator routine) => Engine.Step(new Engine.Routine { owner = this, body = routine });
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition, eulerAngles, localScale = Vector3.one;
		public Transform parent { get; private set; }

		public Vector3 position
		{
			// Parents add only their offset, ignoring parent rotation and scale, unlike Unity's
			// full transform chain.
			get => parent is null ? localPosition : parent.position + localPosition;
			set => localPosition = parent is null ? value : value - parent.position;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only direct children are searched and no slash path is understood, unlike Unity.
		/// </summary>
		public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);

		public void SetParent(Transform newParent)
		{
			var at = position;
			parent?.children.Remove(this);
			parent = newParent;
			newParent?.children.Add(this);
			position = at;
		}

		/// <summary>
		/// Moves along world axes, ignoring rotation; Unity's default moves along the object's own
		/// axes.
		/// </summary>
		public void Translate(float x, float y, float z) => localPosition += new Vector3(x, y, z);
		public void Rotate(float x, float y, float z) => eulerAngles += new Vector3(x, y, z);
		internal IEnumerable<Transform> Tree() => children.SelectMany(c => c.Tree()).Prepend(this);
	}

	public class Camera : Component
	{
		public float fieldOfView = 60f;

		public static Camera main => Engine.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

		// The camera looks along +z.
		public Ray ScreenPointToRay(Vector3 point)
		{
			float h = (float)Math.Tan(fieldOfView * Math.PI / 360);
			return new Ray(transform.position, new Vector3((2 * point.x / Screen.width - 1) * h * Screen.width / Screen.height, (2 * point.y / Screen.height - 1) * h, 1));
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float maxAngularVelocity = 7f;

		public void AddRelativeTorque(Vector3 torque, ForceMode mode)
		{
			angularVelocity += torque * Time.deltaTime;
			if (angularVelocity.magnitude > maxAngularVelocity)
				angularVelocity = angularVelocity.normalized * maxAngularVelocity;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		internal virtual Vector3 Box => Vector3.one;

		internal bool Overlaps(Collider other)
		{
			Vector3 d = transform.position - other.transform.position, a = Extent, b = other.Extent;
			// Every collider is an axis-aligned box sized by its own localScale, so spheres act as
			// cubes and rotation and parent scale are ignored.
			return Math.Abs(d.x) * 2 < a.x + b.x && Math.Abs(d.y) * 2 < a.y + b.y && Math.Abs(d.z) * 2 < a.z + b.z;
		}

		Vector3 Extent => new Vector3(transform.localScale.x * Box.x, transform.localScale.y * Box.y, transform.localScale.z * Box.z);
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Box => size;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Box => Vector3.one * (2 * radius);
	}

	public class MeshCollider : Collider { }

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
	}

	public class Renderer : Component
	{
		public Material material;
		public Material sharedMaterial { get => material; set => material = value; }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Component
	{
		public Color color = Color.white;
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		public Shader shader;
		readonly Dictionary<int, float> floats = new Dictionary<int, float>();

		public Material(Shader shader)
		{
			this.shader = shader;
			name = shader.name;
		}

		public Material(Material source)
		{
			shader = source.shader;
			name = source.name;
			floats = new Dictionary<int, float>(source.floats);
		}

		public void SetFloat(int nameID, float value) => floats[nameID] = value;
		public float GetFloat(int nameID) => floats.TryGetValue(nameID, out var value) ? value : 0f;
	}

	public class Shader : Object
	{
		static readonly string[] builtIn = { "Diffuse", "Standard", "Unlit/Color", "Sprites/Default", "UI/Default" };

		public static Shader Find(string name) => builtIn.Contains(name) ? new Shader { name = name } : null;
		public static int PropertyToID(string name) => name.GetHashCode();
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>
		/// Never acted on here; Unity starts the clip on Awake when it is true.
		/// </summary>
		public bool playOnAwake = true;
		public float volume = 1f;
		float playedAt = float.NegativeInfinity;

		public void Play() => playedAt = Time.time;
		public bool isPlaying => clip != null && Time.time < playedAt + clip.length;
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class AsyncOperation
	{
		public bool allowSceneActivation = true, isDone;
		internal string scene;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string dataPath = Path.Combine(AppContext.BaseDirectory, "Data");
		public static string persistentDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Program");

		public static void LoadLevel(string name)
		{
			if (Engine.Known(name))
				Engine.pending = name;
		}

		public static AsyncOperation LoadLevelAsync(string name)
		{
			var operation = new AsyncOperation { scene = name };
			if (Engine.Known(name))
				Engine.loading = operation;
			return operation;
		}

		public static void OpenURL(string url) => Debug.Log("Open URL: " + url);
	}

	// Kept in a file under Application.persistentDataPath: read at first use, written by Save.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

		static Dictionary<string, object> All
		{
			get
			{
				if (prefs == null)
				{
					prefs = new Dictionary<string, object>();
					if (System.IO.File.Exists(File))
						foreach (var line in System.IO.File.ReadAllLines(File).Select(l => l.Split('\t')))
							prefs[line[0]] = line[1] == "int" ? int.Parse(line[2]) : (object)float.Parse(line[2], CultureInfo.InvariantCulture);
				}
				return prefs;
			}
		}

		public static bool HasKey(string key) => All.ContainsKey(key);
		public static int GetInt(string key) => All.TryGetValue(key, out var value) && value is int i ? i : 0;
		public static float GetFloat(string key) => All.TryGetValue(key, out var value) && value is float f ? f : 0f;
		public static void SetInt(string key, int value) => All[key] = value;
		public static void SetFloat(string key, float value) => All[key] = value;
		public static void DeleteAll() => prefs = new Dictionary<string, object>();

		/// <summary>
		/// Unity also writes prefs on quit; here nothing reaches disk unless Save is called.
		/// </summary>
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, All.Select(p => p.Key + "\t" + (p.Value is int ? "int" : "float") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Resources
	{
		// Only sprites: Resources/<path>.png beside the program.
		public static T Load<T>(string path) where T : Object => System.IO.File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = Path.GetFileName(path) } as T : null;
	}

	public static class ScreenCapture
	{
		public static void CaptureScreenshot(string filename, int superSize) => Debug.Log("Screenshot (no renderer): " + filename);
	}

	public static class Input
	{
		internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		public static Vector3 mousePosition;

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

		public static void Press(KeyCode key)
		{
			held.Add(key);
			down.Add(key);
		}

		public static void Release(KeyCode key) => held.Remove(key);
	}

	public static class Time
	{
		public static float deltaTime, time, timeScale = 1f;
		public static int frameCount;
	}

	public static class Screen
	{
		public static int width = 720, height = 1280, sleepTimeout;
		public static bool fullScreen;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max);
		public static float Lerp(float a, float b, float t) => a + (b - a) * Clamp(t, 0f, 1f);
		public static int RoundToInt(float f) => (int)Math.Round(f);
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>
		/// The result never equals max, while Unity's float Range includes both ends.
		/// </summary>
		public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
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

		public static Vector3 one => new Vector3(1, 1, 1);
		public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
		public Vector3 normalized => magnitude > 0 ? this * (1 / magnitude) : default;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var d = target - current;
			return d.magnitude <= maxDistanceDelta ? target : current + d.normalized * maxDistanceDelta;
		}
	}

	public struct Color
	{
		public float r, g, b, a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public static Color white => new Color(1, 1, 1, 1);
	}

	public struct Ray
	{
		public Vector3 origin, direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			this.origin = origin;
			this.direction = direction.normalized;
		}
	}

	public enum KeyCode { None, Escape, UpArrow, DownArrow, Mouse0, Mouse1 }
	public enum ForceMode { Acceleration }
	public enum HideFlags { None, DontSave }
	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public class HeaderAttribute : Attribute
	{
		public HeaderAttribute(string header) { }
	}

	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}

	public class ExecuteInEditMode : Attribute { }
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color = Color.white;
	}

	public class Image : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1f;
	}

	public class RawImage : Component
	{
		public Color color = Color.white;
	}

	public class Button : Component
	{
		public bool interactable = true;
		/// <summary>
		/// A plain delegate, so assigning replaces any earlier handler; Unity's onClick is an event
		/// object with AddListener.
		/// </summary>
		public Action onClick;
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => Engine.scene;
	}
}

namespace UnityEngine.Rendering
{
	// MaterialFactory imports this namespace and uses nothing in it; C# needs a type for it to exist.
	public enum ShadowCastingMode { Off }
}

namespace UnityEngine.PostProcessing
{
	public static class GraphicsUtils
	{
		public static void Destroy(Object obj)
		{
			if (obj != null)
				Object.Destroy(obj);
		}
	}
}
