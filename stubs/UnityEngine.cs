// Stand-in for the Unity engine (UnityEngine), not the engine itself: it holds only the members that
// the scripts in src/ and the host in host/ call, draws nothing, and runs the frame loop that
// ../shared/engine.md describes (Runtime, at the end of this file).
using System;
using System.Collections;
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

		internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Alive(a) ? Alive(b) && ReferenceEquals(a, b) : !Alive(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj, float t = 0f)
		{
			if (Alive(obj)) Runtime.destroys.Add((obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { Runtime.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			go.keep = true;
		}
		public static Object Instantiate(Object original) { return Runtime.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Runtime.Clone(original, position); }
		public static Object FindObjectOfType(Type type)
		{
			return Runtime.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
		}
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, asset, keep;

		public GameObject(string name)
		{
			this.name = name;
			var t = new Transform();
			t.go = this;
			t.name = name;
			components.Add(t);
			Runtime.objects.Add(this);
		}
		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Runtime.Refresh(this);
		}
		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T();
			c.go = this;
			c.name = name;
			components.Add(c);
			if (c is Behaviour b) Runtime.Refresh(b);
			return c;
		}
		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>()
		{
			var list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy) return;
			list.AddRange(go.components.OfType<T>());
			foreach (var child in go.transform.children.ToArray()) Collect(child.gameObject, list);
		}
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Runtime.Call(b, methodName, value);
		}
		public static GameObject Find(string name)
		{
			return Runtime.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public Renderer renderer { get { return go.renderer; } }
		public Collider collider { get { return go.collider; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public AudioSource audio { get { return go.audio; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value = null) { go.SendMessage(methodName, value); }
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Transform parent
		{
			get { return parentT; }
			set
			{
				if (parentT != null) parentT.children.Remove(this);
				parentT = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Vector3 position
		{
			// World position is the parent's position plus the local one, ignoring the parent's
			// rotation and scale, which Unity's Transform applies.
			get { return parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT == null ? value : value - parentT.position; }
		}
		public void Rotate(Vector3 eulers) { localEulerAngles += eulers; }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		internal bool awoken, started, isOn;
		public bool enabled
		{
			get { return isEnabled; }
			set { if (isEnabled != value) { isEnabled = value; Runtime.Refresh(this); } }
		}
		internal override Component Copy()
		{
			var b = (Behaviour)base.Copy();
			b.awoken = b.started = b.isOn = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public void Invoke(string methodName, float time) { Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = -1 }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Runtime.invokes.Add(new Runtime.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate }); }
		public void CancelInvoke(string methodName) { Runtime.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
		public void StartCoroutine(string methodName)
		{
			if (Runtime.Call(this, methodName, null) is IEnumerator e) Runtime.Step(new Runtime.Routine { owner = this, body = e });
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
		/// <summary>
		/// Adds the vector straight to the velocity whatever the mode and with no mass, as Unity
		/// does only for VelocityChange. Unity scales Force and Impulse by the inverse mass, and
		/// Force and Acceleration by the time step.
		/// </summary>
		public void AddForce(float x, float y, float z, ForceMode mode) { velocity += new Vector3(x, y, z); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool mute;
		/// <summary>
		/// Plays nothing: it records the object name and this source's index among the object's
		/// sources, marked when muted, for the host's show command.
		/// </summary>
		public void Play() { Runtime.played.Add(go.name + "#" + Array.IndexOf(go.GetComponents<AudioSource>(), this) + (mute ? " (muted)" : "")); }
	}

	public class AudioListener : Behaviour { }

	public class Camera : Behaviour
	{
		public const float PixelsPerUnit = 100f;
		/// <summary>
		/// Picks the first enabled camera on an active object. Unity's Camera.main looks for the
		/// camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Runtime.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); } }
		/// <summary>
		/// A fixed mapping of 100 pixels per unit around the screen centre that ignores this
		/// camera's position and projection. Unity's conversions use both.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) { return new Vector3((p.x - Screen.width / 2f) / PixelsPerUnit, (p.y - Screen.height / 2f) / PixelsPerUnit, p.z); }
		public Vector3 WorldToScreenPoint(Vector3 p) { return new Vector3(p.x * PixelsPerUnit + Screen.width / 2f, p.y * PixelsPerUnit + Screen.height / 2f, p.z); }
	}

	public static class Screen
	{
		public static int width = 960, height = 640;
	}

	public class Texture2D : Object
	{
		readonly int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		/// <summary>A blank white image as PNG bytes.</summary>
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			using (var z = new System.IO.Compression.ZLibStream(raw, System.IO.Compression.CompressionLevel.Optimal, true))
				for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)255, width * 4).ToArray()); }
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var header = new byte[13];
			Put(header, 0, width); Put(header, 4, height);
			header[8] = 8; header[9] = 6;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", raw.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}
		static void Put(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }
		static void Chunk(Stream s, string type, byte[] data)
		{
			var body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			var n = new byte[4];
			Put(n, 0, data.Length); s.Write(n);
			s.Write(body);
			Put(n, 0, (int)~crc); s.Write(n);
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
		public override string ToString() { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color Lerp(Color x, Color y, float t) { return new Color(x.r + (y.r - x.r) * t, x.g + (y.g - x.g) * t, x.b + (y.b - x.b) * t, x.a + (y.a - x.a) * t); }
		public static implicit operator Color(Color32 c) { return new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f); }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(float px, float py) { return px >= x && px < x + width && py >= y && py < y + height; }
	}

	public static class Mathf
	{
		public const float Rad2Deg = 57.29578f;
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Min(float a, float b) { return Math.Min(a, b); }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		public static int seed { set { rng = new System.Random(value); } }
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float time, deltaTime;
		public static float timeScale = 1f;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool held, down, escape;
		/// <summary>
		/// Ignores the button number: every button reports the one pointer, unlike Unity, which
		/// tracks each mouse button.
		/// </summary>
		public static bool GetMouseButton(int button) { return held; }
		public static bool GetMouseButtonDown(int button) { return down; }
		/// <summary>
		/// Ignores the key asked for and answers whether Escape was pressed this frame.
		/// </summary>
		public static bool GetKeyDown(KeyCode key) { return escape; }
	}

	public static class PlayerPrefs
	{
		static string file = "PlayerPrefs.txt";
		static Dictionary<string, int> data;

		/// <summary>The file that keeps the preferences between runs (a setting of the host and the tests).</summary>
		public static string FilePath { get { return file; } set { file = value; data = null; } }
		static Dictionary<string, int> Data
		{
			get
			{
				if (data == null)
				{
					data = new Dictionary<string, int>();
					if (File.Exists(file))
						foreach (var line in File.ReadAllLines(file))
						{
							int at = line.LastIndexOf('=');
							if (at > 0) data[line.Substring(0, at)] = int.Parse(line.Substring(at + 1));
						}
				}
				return data;
			}
		}
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static int GetInt(string key) { return Data.TryGetValue(key, out int v) ? v : 0; }
		public static void SetInt(string key, int value)
		{
			Data[key] = value;
			// Writes the whole file on every SetInt. Unity keeps changes in memory until
			// PlayerPrefs.Save or the application quits.
			File.WriteAllLines(file, data.Select(p => p.Key + "=" + p.Value));
		}
	}

	public static class Application
	{
		/// <summary>The folder that holds Plugins/ (a setting of the host and the tests).</summary>
		public static string dataPath = "src";
		public static void LoadLevel(int index) { Runtime.pendingLevel = index; }
		public static void Quit() { Runtime.quit = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class GUI
	{
		public static bool Button(Rect position, string text)
		{
			Runtime.guiButtons.Add((position, text));
			// Returns true in the frame the pointer goes down inside the rectangle. Unity's
			// GUI.Button returns true on release over the button.
			return Input.down && position.Contains(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		}
	}

	/// <summary>
	/// The player loop: scene loads, messages, invokes, coroutines, destroys, mouse messages and
	/// rigidbody motion. The host sets SceneBuilder, the pointer and keys, and calls Frame.
	/// </summary>
	public static class Runtime
	{
		public const float FrameSeconds = 1f / 60f;
		public static Action<int> SceneBuilder;
		public static int pendingLevel = -1, loadedLevel = -1;
		public static bool quit, pointerDown, escape;
		static bool started;
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly List<string> played = new List<string>();
		public static readonly List<(Rect, string)> guiButtons = new List<(Rect, string)>();
		internal static readonly List<(Object, float)> destroys = new List<(Object, float)>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Routine> routines = new List<Routine>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int suspended, frame;
		static GameObject hover, pressed;

		internal class Invocation { public MonoBehaviour owner; public string method; public float due, repeat; }
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wakeAt; public int wakeFrame; }

		public static void Reset()
		{
			objects.Clear(); played.Clear(); guiButtons.Clear(); destroys.Clear(); invokes.Clear(); routines.Clear();
			pendingLevel = loadedLevel = -1;
			quit = pointerDown = escape = started = Input.held = Input.down = Input.escape = false;
			Time.time = Time.deltaTime = 0; Time.timeScale = 1;
			hover = pressed = null;
		}

		/// <summary>Destroys every object not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
		public static void Load(int level)
		{
			foreach (var o in objects.ToArray()) if (o.transform.parent == null && !o.keep) DestroyNow(o);
			loadedLevel = level;
			suspended++;
			int first = objects.Count;
			SceneBuilder(level);
			suspended--;
			foreach (var o in objects.Skip(first).ToArray()) Refresh(o);
			// As the player does at start-up, after Awake and OnEnable: the app is not paused.
			if (!started) { started = true; Broadcast("OnApplicationPause", false); }
			EndOfFrame();
		}

		/// <summary>Takes prefab assets out of the scene: no message reaches them.</summary>
		public static void MakePrefab(GameObject root)
		{
			root.asset = true;
			objects.Remove(root);
			foreach (var child in root.transform.children) MakePrefab(child.gameObject);
		}

		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.down = pointerDown && !Input.held;
			bool up = !pointerDown && Input.held;
			Input.held = pointerDown;
			Input.escape = escape;
			escape = false;
			guiButtons.Clear();

			foreach (var o in objects.ToArray())
			{
				var body = o.rigidbody;
				if (body == null || body.isKinematic || !o.activeInHierarchy) continue;
				body.velocity += new Vector3(0, -9.81f, 0) * Time.deltaTime;
				o.transform.position += body.velocity * Time.deltaTime;
			}

			var over = UnderPointer();
			if (over != hover)
			{
				if (hover) hover.SendMessage("OnMouseExit");
				hover = over;
				if (over) over.SendMessage("OnMouseEnter");
			}
			if (Input.down && over) { pressed = over; over.SendMessage("OnMouseDown"); }
			if (up && pressed)
			{
				pressed.SendMessage("OnMouseUp");
				if (pressed == over) pressed.SendMessage("OnMouseUpAsButton");
				pressed = null;
			}

			foreach (var b in Behaviours())
			{
				if (!b.isOn) continue;
				if (!b.started) { b.started = true; Call(b, "Start", null); }
				if (b.isOn) Call(b, "Update", null);
			}

			foreach (var i in invokes.ToArray())
			{
				if (!i.owner) { invokes.Remove(i); continue; }
				if (Time.time < i.due || !invokes.Contains(i)) continue;
				if (i.repeat < 0) invokes.Remove(i); else i.due += i.repeat;
				Call(i.owner, i.method, null);
			}

			foreach (var r in routines.ToArray())
				if (r.owner && r.owner.gameObject.activeInHierarchy && frame >= r.wakeFrame && Time.time >= r.wakeAt) Step(r);
			routines.RemoveAll(r => !r.owner || !r.owner.gameObject.activeInHierarchy);

			foreach (var b in Behaviours()) if (b.isOn) Call(b, "OnGUI", null);

			EndOfFrame();
			if (pendingLevel >= 0) { int level = pendingLevel; pendingLevel = -1; Load(level); }
			if (quit) Broadcast("OnApplicationQuit", null);
		}

		/// <summary>Sends a message to every behaviour of every object (OnApplicationPause, OnApplicationQuit).</summary>
		public static void Broadcast(string message, object value)
		{
			foreach (var b in Behaviours()) Call(b, message, value);
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			return objects.ToArray().SelectMany(o => o.components.OfType<MonoBehaviour>().ToArray()).ToArray();
		}

		static void EndOfFrame()
		{
			foreach (var d in destroys.ToArray())
				if (Time.time >= d.Item2) { destroys.Remove(d); DestroyNow(d.Item1); }
		}

		static GameObject UnderPointer()
		{
			var p = new Camera().ScreenToWorldPoint(Input.mousePosition);
			GameObject best = null;
			foreach (var o in objects)
			{
				var c = o.collider;
				if (c == null || !c.enabled || !o.activeInHierarchy) continue;
				var size = c is BoxCollider box ? box.size : Vector3.one;
				var at = o.transform.position;
				var s = o.transform.localScale;
				// Hits are tested as boxes in x and y, from the collider's size times the scale,
				// with no ray and no rotation; the lowest z wins where boxes overlap. Unity
				// raycasts from the camera for its mouse messages.
				if (Math.Abs(p.x - at.x) <= Math.Abs(size.x * s.x) / 2 && Math.Abs(p.y - at.y) <= Math.Abs(size.y * s.y) / 2
					&& (best == null || at.z < best.transform.position.z))
					best = o;
			}
			return best;
		}

		internal static void Step(Routine r)
		{
			routines.Remove(r);
			if (!r.body.MoveNext()) return;
			if (r.body.Current is WaitForSeconds w) { r.wakeAt = Time.time + w.seconds; r.wakeFrame = 0; }
			else { r.wakeAt = 0; r.wakeFrame = frame + 1; }
			routines.Add(r);
		}

		/// <summary>Calls a method by name, private ones too; one that takes no parameter ignores the value.</summary>
		internal static object Call(MonoBehaviour b, string name, object value)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
			{
				for (var t = b.GetType(); m == null && t != null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return null;
			try
			{
				return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + b.GetType().Name + "." + name + ": " + e.InnerException);
				return null;
			}
		}

		/// <summary>Wakes and enables, or disables, a behaviour as its enabled and active state now stands.</summary>
		internal static void Refresh(Behaviour b)
		{
			if (suspended > 0 || b.go.asset || b.destroyed) return;
			bool on = b.enabled && b.go.activeInHierarchy;
			var mono = b as MonoBehaviour;
			if (!b.awoken && b.go.activeInHierarchy)
			{
				b.awoken = true;
				if (mono != null) Call(mono, "Awake", null);
			}
			if (on != b.isOn)
			{
				b.isOn = on;
				if (mono != null) Call(mono, on ? "OnEnable" : "OnDisable", null);
			}
		}

		internal static void Refresh(GameObject o)
		{
			foreach (var b in o.components.OfType<Behaviour>().ToArray()) Refresh(b);
			foreach (var child in o.transform.children.ToArray()) Refresh(child.gameObject);
		}

		internal static void DestroyNow(Object obj)
		{
			if (!Object.Alive(obj)) return;
			if (obj is GameObject o)
			{
				foreach (var child in o.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (var c in o.components.ToArray()) DestroyNow(c);
				o.destroyed = true;
				objects.Remove(o);
				o.transform.parent = null;
				return;
			}
			var comp = (Component)obj;
			if (comp is Behaviour b)
			{
				if (b.isOn) { b.isOn = false; if (b is MonoBehaviour m) Call(m, "OnDisable", null); }
				if (b.awoken && b is MonoBehaviour mb) Call(mb, "OnDestroy", null);
			}
			comp.destroyed = true;
			if (!(comp is Transform)) comp.go.components.Remove(comp);
		}

		/// <summary>Clones the whole hierarchy and points fields that referred inside it at the clone's counterparts.</summary>
		internal static Object Clone(Object original, Vector3? position)
		{
			var src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			suspended++;
			var root = CopyTree(src, null, map);
			root.name = src.name + "(Clone)";
			foreach (var c in map.Values.OfType<Component>()) Remap(c, map);
			if (position.HasValue) root.transform.position = position.Value;
			suspended--;
			Refresh(root);
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var o = new GameObject(src.name) { active = src.active };
			map[src] = o;
			map[src.transform] = o.transform;
			o.transform.localPosition = src.transform.localPosition;
			o.transform.localScale = src.transform.localScale;
			o.transform.localEulerAngles = src.transform.localEulerAngles;
			o.transform.parent = parent;
			foreach (var c in src.components.Skip(1))
			{
				var copy = c.Copy();
				copy.go = o;
				o.components.Add(copy);
				map[c] = copy;
			}
			foreach (var child in src.transform.children) CopyTree(child.gameObject, o.transform, map);
			return o;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			if (c is Transform) return;
			for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					var v = f.GetValue(c);
					if (v is Object o && map.TryGetValue(o, out var n)) f.SetValue(c, n);
					else if (v is Object[] arr)
					{
						var copy = (Object[])arr.Clone();
						for (int i = 0; i < copy.Length; i++) if (copy[i] != null && map.TryGetValue(copy[i], out var m)) copy[i] = m;
						f.SetValue(c, copy);
					}
				}
		}
	}
}
