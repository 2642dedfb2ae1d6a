// Stand-in for the Unity 4 engine API, core: objects, the scene, the script lifecycle, frames and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
	/// <summary>
	/// Does nothing in this stub; Unity adds the named component when a script carrying this
	/// attribute is added.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Object
	{
		static int nextId;
		int id = ++nextId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public int GetInstanceID() { return id; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		internal Object ShallowCopy()
		{
			Object copy = (Object)MemberwiseClone();
			copy.id = ++nextId;
			return copy;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Engine.Clone(original, position, rotation); }
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static Object[] FindObjectsOfType(Type type)
		{
			// Only components are searched here, so asking for GameObject or another non-component
			// type gives an empty array; Unity also finds GameObjects and other loaded objects.
			return Engine.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c)).ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool activeSelfValue = true, dontDestroy, isPrefab;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Transform t = new Transform();
			t.go = this;
			components.Add(t);
			Engine.objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name)
		{
			foreach (Type c in components) AddComponent(c);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfValue; } }
		public bool activeInHierarchy { get { return activeSelfValue && !IsPrefab && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		internal bool IsPrefab { get { return transform.root.gameObject.isPrefab; } }

		public void SetActive(bool value)
		{
			if (activeSelfValue == value) return;
			activeSelfValue = value;
			foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>(true)) Engine.Refresh(b);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(Engine.FindType(className)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			if (c is MonoBehaviour) Engine.FillSerialized(c);
			components.Add(c);
			if (c is MonoBehaviour) Engine.Added((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => type.IsInstanceOfType(c)).ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject g, bool includeInactive, List<T> found)
		{
			if (!includeInactive && !g.activeInHierarchy) return;
			found.AddRange(g.components.OfType<T>());
			foreach (Transform child in g.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
		}

		public bool CompareTag(string tag) { return this.tag == tag; }
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			for (Transform t = transform; t != null; t = t.parent) received |= Engine.Send(t.gameObject, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in Engine.LiveObjects())
			{
				if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
				Transform t = g.transform;
				int i = path.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == path[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		/// <summary>
		/// A tag that is not defined gives an empty array here, and null from
		/// FindGameObjectWithTag; Unity throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public GUITexture guiTexture { get { return go.guiTexture; } }
		public Camera camera { get { return go.camera; } }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { go.SendMessageUpwards(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool enabledValue = true;
		public bool enabled
		{
			get { return enabledValue; }
			set { enabledValue = value; if (this is MonoBehaviour) Engine.Refresh((MonoBehaviour)this); }
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, running;
		internal List<Coroutine> routines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Engine.FindMethod(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return Engine.StartRoutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new[] { value } : null));
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public class YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal bool kept;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, endOfFrame;
		internal float resumeAt;
		internal Coroutine waitFor;
		internal int lastFrame = -1;
	}

	public static class Time
	{
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static float time;
		public static int frameCount;
		public static float realtimeSinceStartup;
		/// <summary>
		/// Always fixedDeltaTime times timeScale in this stub, e.g. 0.02 at scale 1 or 0.01 at 0.5;
		/// Unity measures how long the last frame took.
		/// </summary>
		public static float deltaTime { get { return fixedDeltaTime * timeScale; } }
	}

	// The host side: scenes, frames and the log. The console start and the tests drive the game through it.
	public static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		internal static List<MonoBehaviour> pendingAwake;
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		internal static string levelToLoad;

		public static string loadedLevelName = "";
		public static readonly List<string> log = new List<string>();
		public static event Action<string> LogAdded;
		public static bool quitRequested;
		public static readonly List<string> openedUrls = new List<string>();

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		// Starts over: an empty scene, time 0, no input, PlayerPrefs read again from the working folder.
		public static void Reset()
		{
			foreach (GameObject g in objects.ToArray())
			{
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
			}
			objects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear(); destroyQueue.Clear();
			pendingAwake = null; levelToLoad = null; loadedLevelName = "";
			log.Clear(); openedUrls.Clear(); quitRequested = false;
			Time.time = 0; Time.timeScale = 1; Time.frameCount = 0; Time.realtimeSinceStartup = 0;
			Input.Reset(); Physics.Reset(); PlayerPrefs.Reset(); GUI.BeginFrame();
		}

		// Loads a scene at once (Application.LoadLevel waits for the end of the frame).
		public static void LoadLevel(string name)
		{
			foreach (GameObject g in objects.Where(o => o.transform.parent == null && !o.dontDestroy && !o.isPrefab).ToArray()) DestroyNow(g);
			loadedLevelName = name;
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Level '" + name + "' couldn't be loaded"); return; }
			Build(build);
		}

		// Runs a scene builder: every Awake waits until all its objects exist, as when Unity loads a scene.
		public static void Build(Action build)
		{
			pendingAwake = new List<MonoBehaviour>();
			try { build(); }
			finally { FlushAwake(); }
		}

		// Runs the Awake and OnEnable that a scene builder holds back, so it can set up what they made.
		public static void FlushAwake()
		{
			List<MonoBehaviour> list = pendingAwake;
			pendingAwake = null;
			if (list != null) foreach (MonoBehaviour b in list) Refresh(b);
		}

		// Marks an object as a prefab asset: its scripts never run and scene queries never see it.
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>(true)) Refresh(b);
			return go;
		}

		public static IEnumerable<GameObject> LiveObjects() { return objects.Where(g => !g.destroyed && !g.IsPrefab); }

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		public static void Frame()
		{
			foreach (MonoBehaviour b in pendingStart.ToArray())
			{
				if (!b.running || b.started) continue;
				b.started = true;
				pendingStart.Remove(b);
				Call(b, "Start", null);
			}
			// FixedUpdate and the physics step run exactly once a frame here, or not at all while
			// timeScale is 0 or less; Unity runs them as many times as elapsed time calls for.
			if (Time.timeScale > 0)
			{
				ForAll("FixedUpdate");
				Physics.Step(Time.deltaTime);
			}
			MouseDown();
			ForAll("Update");
			StepRoutines(false);
			ForAll("LateUpdate");
			GUI.BeginFrame();
			ForAll("OnGUI");
			StepRoutines(true);
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
			if (quitRequested) Quit();
			else if (levelToLoad != null)
			{
				string level = levelToLoad;
				levelToLoad = null;
				LoadLevel(level);
			}
			Input.EndFrame();
			Time.time += Time.deltaTime;
			// Grows by fixedDeltaTime each frame, whatever timeScale is, rather than by real
			// elapsed time as in Unity.
			Time.realtimeSinceStartup += Time.fixedDeltaTime;
			Time.frameCount++;
		}

		// Ends the game as Unity does on quitting: every object is disabled and destroyed (OnDisable, OnDestroy).
		public static void Quit()
		{
			foreach (GameObject g in LiveObjects().Where(o => o.transform.parent == null).ToArray()) DestroyNow(g);
		}

		// A press of the left mouse button sends OnMouseDown to the object under the pointer.
		static void MouseDown()
		{
			RaycastHit hit;
			if (Input.GetKeyDown(KeyCode.Mouse0) && Camera.main != null && Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
				hit.collider.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		}

		static void ForAll(string message)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.running && b.started) Call(b, message, null);
		}

		internal static void AddLog(string line)
		{
			log.Add(line);
			if (LogAdded != null) LogAdded(line);
		}

		internal static Type FindType(string name)
		{
			return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false) ?? a.GetType("UnityEngine." + name, false)).FirstOrDefault(t => t != null);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		// Calls a script's message method; an exception is logged and the frame goes on, as in Unity.
		internal static bool Call(MonoBehaviour b, string name, object value)
		{
			MethodInfo m = FindMethod(b.GetType(), name);
			if (m == null) return false;
			try
			{
				object arg = value;
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && arg != null && !ps[0].ParameterType.IsInstanceOfType(arg) && arg is IConvertible)
					arg = Convert.ChangeType(arg, ps[0].ParameterType);
				object result = m.Invoke(b, ps.Length == 1 ? new[] { arg } : null);
				if (result is IEnumerator) StartRoutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			catch (ArgumentException e) { LogException(e); }
			return true;
		}

		internal static void LogException(Exception e) { AddLog(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }

		internal static bool Send(GameObject g, string name, object value)
		{
			if (g == null || !g.activeInHierarchy) return false;
			bool received = false;
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToArray()) received |= Call(b, name, value);
			return received;
		}

		// Unity's serializer leaves no public array, list or string field of a new script null.
		internal static void FillSerialized(object target)
		{
			for (Type type = target.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.GetValue(target) != null || !f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if (f.FieldType.IsArray) f.SetValue(target, Array.CreateInstance(f.FieldType.GetElementType(), 0));
					else if (f.FieldType == typeof(string)) f.SetValue(target, "");
					else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>) || f.FieldType.IsDefined(typeof(SerializableAttribute), false) && f.FieldType.IsClass)
						f.SetValue(target, Activator.CreateInstance(f.FieldType));
				}
		}

		internal static void Added(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (pendingAwake != null) pendingAwake.Add(b);
			else Refresh(b);
		}

		// Brings a script's Awake / OnEnable / OnDisable up to date with its object's state.
		internal static void Refresh(MonoBehaviour b)
		{
			if (pendingAwake != null && pendingAwake.Contains(b)) return;
			bool live = !b.destroyed && b.go.activeInHierarchy;
			if (live && !b.awoken)
			{
				b.awoken = true;
				Call(b, "Awake", null);
				if (b.destroyed) return;
			}
			bool run = live && b.enabled;
			if (run && !b.running)
			{
				b.running = true;
				if (!b.started && !pendingStart.Contains(b)) pendingStart.Add(b);
				Call(b, "OnEnable", null);
			}
			else if (!run && b.running)
			{
				b.running = false;
				Call(b, "OnDisable", null);
			}
			if (!b.go.activeInHierarchy) foreach (Coroutine c in b.routines) c.done = true;
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject g = obj as GameObject;
			if (g != null)
			{
				foreach (Transform child in g.transform.children.ToArray()) DestroyNow(child.gameObject);
				foreach (Component c in g.components.Skip(1).ToArray()) DestroyNow(c);
				g.transform.destroyed = true;
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				objects.Remove(g);
				g.destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp is Transform) return;
			obj.destroyed = true;
			if ((object)comp == null) return;
			MonoBehaviour b = comp as MonoBehaviour;
			if ((object)b != null)
			{
				if (b.running) { b.running = false; Call(b, "OnDisable", null); }
				if (b.awoken) Call(b, "OnDestroy", null);
				foreach (Coroutine c in b.routines) c.done = true;
				behaviours.Remove(b);
				pendingStart.Remove(b);
			}
			comp.go.components.Remove(comp);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = owner };
			if (routine == null) return c;
			c.stack.Push(routine);
			owner.routines.Add(c);
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void StepRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.endOfFrame != endOfFrame || c.lastFrame == Time.frameCount && !endOfFrame) continue;
				if (c.waitFor != null && !c.waitFor.done) continue;
				if (c.resumeAt > Time.time) continue;
				Step(c);
			}
			coroutines.RemoveAll(c => c.done);
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = Time.frameCount;
			c.endOfFrame = false; c.waitFor = null; c.resumeAt = 0;
			while (!c.done)
			{
				if (c.owner.destroyed) { c.done = true; break; }
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; c.stack.Clear(); }
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { c.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is WaitForEndOfFrame) c.endOfFrame = true;
				else if (y is Coroutine) c.waitFor = (Coroutine)y;
				break;
			}
			if (c.done) c.owner.routines.Remove(c);
		}

		// Instantiate: copies the whole hierarchy, and points every field that referred into the original at its copy.
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null) return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<MonoBehaviour> made = new List<MonoBehaviour>();
			GameObject copy = CopyTree(source, null, map, made);
			copy.name = source.name + "(Clone)";
			if (position.HasValue) { copy.transform.position = position.Value; copy.transform.rotation = rotation.Value; }
			foreach (Object o in map.Values) if (o is Component && !(o is Transform)) Remap(o, map);
			foreach (MonoBehaviour b in made) Added(b);
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map, List<MonoBehaviour> made)
		{
			GameObject g = new GameObject(source.name);
			g.tag = source.tag; g.layer = source.layer; g.activeSelfValue = source.activeSelfValue;
			Transform t = g.transform, st = source.transform;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			if (parent != null) { t.par = parent; parent.children.Add(t); }
			map[source] = g; map[st] = t;
			foreach (Component c in source.components.Skip(1))
			{
				Component cc = (Component)c.ShallowCopy();
				cc.go = g;
				g.components.Add(cc);
				map[c] = cc;
				MonoBehaviour b = cc as MonoBehaviour;
				if ((object)b != null)
				{
					b.awoken = b.started = b.running = false;
					b.routines = new List<Coroutine>();
					made.Add(b);
				}
			}
			foreach (Transform child in st.children) CopyTree(child.gameObject, t, map, made);
			return g;
		}

		static void Remap(object target, Dictionary<Object, Object> map)
		{
			for (Type type = target.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component) && type != typeof(object); type = type.BaseType)
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(target, CopyValue(f.GetValue(target), map));
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) { Object mapped; return map.TryGetValue(o, out mapped) ? mapped : o; }
			Array a = value as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && value.GetType().IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(value.GetType());
				foreach (object item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			if (value != null && value.GetType().IsClass && value.GetType().IsDefined(typeof(SerializableAttribute), false) && value.GetType().Assembly != typeof(object).Assembly)
			{
				object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(value, null);
				Remap(copy, map);
				return copy;
			}
			return value;
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Vector3 localPositionValue = Vector3.zero, localScaleValue = Vector3.one;
		internal Quaternion localRotationValue = Quaternion.identity;
		internal Transform par;
		internal List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }
		public Vector3 lossyScale { get { return par == null ? localScaleValue : Vector3.Scale(par.lossyScale, localScaleValue); } }
		public Vector3 position
		{
			get { return par == null ? localPositionValue : par.TransformPoint(localPositionValue); }
			set { localPositionValue = par == null ? value : par.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return par == null ? localRotationValue : par.rotation * localRotationValue; }
			set { localRotationValue = par == null ? value : Quaternion.Inverse(par.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Transform parent
		{
			get { return par; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if (par != null) par.children.Remove(this);
				par = value;
				if (par != null) par.children.Add(this);
				position = p; rotation = r;
				if (par != null) { Vector3 ps = par.lossyScale; localScaleValue = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z); }
				foreach (MonoBehaviour b in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Engine.Refresh(b);
			}
		}
		public Transform root { get { return par == null ? this : par.root; } }
		public int childCount { get { return children.Count; } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform p) { return this == p || par != null && par.IsChildOf(p); }

		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, l = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(l.x / s.x, l.y / s.y, l.z / s.z);
		}
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }
		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotationValue = localRotationValue * q;
			else rotation = q * rotation;
		}
		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotationValue = localRotationValue * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}
		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }
		public void Translate(Vector3 translation, Space relativeTo) { position += relativeTo == Space.Self ? TransformDirection(translation) : translation; }
		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			if (worldPosition != position) rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}
	}
}
