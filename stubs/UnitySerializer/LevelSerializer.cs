// Stand-in for the UnitySerializer library: saves and loads the objects that carry a UniqueIdentifier, as JSON text.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json.Nodes;
using UnityEngine;
using Object = UnityEngine.Object;

public class SerializeThis : Attribute { }

public class MonoBehaviourEx : MonoBehaviour { }

public static class DelegateSupport
{
	internal static readonly List<Type[]> functionTypes = new List<Type[]>();
	public static void RegisterFunctionType<TType, TReturns>() { functionTypes.Add(new[] { typeof(TType), typeof(TReturns) }); }
}

public static class ExtendedCoroutines
{
	// The routine is kept with a saved level and resumed after a load.
	public static Coroutine StartExtendedCoroutine(this MonoBehaviour behaviour, IEnumerator routine)
	{
		Coroutine c = behaviour.StartCoroutine(routine);
		c.kept = true;
		return c;
	}
}

public class UniqueIdentifier : MonoBehaviour
{
	public string Id = Guid.NewGuid().ToString();
	internal string prefab;

	public bool IsDeserializing { get { return LevelSerializer.IsDeserializing; } }

	// A copy made by Instantiate carries its original's Id: it takes a new one, and remembers the prefab it was made from.
	void Awake()
	{
		UniqueIdentifier same = Engine.objects.Where(g => g != gameObject).Select(g => g.GetComponent<UniqueIdentifier>()).FirstOrDefault(u => u != null && u.Id == Id);
		if (same == null) return;
		if (same.gameObject.isPrefab) prefab = same.name;
		Id = Guid.NewGuid().ToString();
	}
}

// A save: {"level": name, "objects": [...]}, parents before their children. Each object: id, prefab, path, name, tag, layer,
// active, parent (Id) or parentPath, local pos/rot/scale, renderer colour and texture, and its components with their saved fields
// and kept routines (those started by StartExtendedCoroutine or run by a MonoBehaviourEx): each routine's iterators, outermost
// first, with their state machine's fields.
public static class LevelSerializer
{
	static bool loading;
	static MonoBehaviour runner;
	const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// True from the start of a load until the restored objects' Start has run (an Engine.Reset ends it too).
	public static bool IsDeserializing { get { return loading && Alive; } }

	public static byte[] SerializeLevel(bool urgent, string id) { return Encoding.UTF8.GetBytes(Save()); }

	public static void SerializeLevelToFile(string name, string folder)
	{
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, name + ".tb2"), Save());
	}

	public static void LoadNow(byte[] data, bool dontDeleteExistingItems, bool showLoadingGUI) { Load(Encoding.UTF8.GetString(data), !dontDeleteExistingItems); }

	public static void LoadSavedLevelFromFile(string file, string folder) { Load(File.ReadAllText(Path.Combine(folder, file)), true); }

	// Makes the saved objects in the current scene at once; the callback gets the first of them.
	public static void LoadObjectTreeFromFile(string path, Action<GameObject> callback = null)
	{
		Runner().StartCoroutine(Done());
		loading = true;
		GameObject first = null;
		Engine.Build(() => first = Apply((JsonArray)JsonNode.Parse(File.ReadAllText(path))["objects"], false, false));
		if (callback != null) callback(first);
	}

	static bool Alive { get { return runner != null && runner.gameObject != null; } }

	static MonoBehaviour Runner()
	{
		if (!Alive)
		{
			GameObject g = new GameObject("LevelSerializer");
			Object.DontDestroyOnLoad(g);
			runner = g.AddComponent<MonoBehaviour>();
		}
		return runner;
	}

	static void Load(string text, bool removeOthers)
	{
		loading = true;
		Runner().StartCoroutine(Finish(JsonNode.Parse(text), removeOthers));
	}

	// At the end of the frame the saved level is built afresh and the save applied; a frame later, after the Starts, loading is over.
	static IEnumerator Finish(JsonNode save, bool removeOthers)
	{
		yield return new WaitForEndOfFrame();
		Engine.LoadLevel((string)save["level"]);
		yield return null;
		Engine.Build(() => Apply((JsonArray)save["objects"], true, removeOthers));
		yield return Done();
	}

	static IEnumerator Done()
	{
		yield return null;
		loading = false;
	}

	static string Save()
	{
		JsonArray list = new JsonArray();
		foreach (GameObject g in Engine.LiveObjects().Where(o => o.transform.parent == null).ToArray()) SaveTree(g, list);
		return new JsonObject { ["level"] = Engine.loadedLevelName, ["objects"] = list }.ToJsonString();
	}

	static void SaveTree(GameObject g, JsonArray list)
	{
		UniqueIdentifier u = g.GetComponent<UniqueIdentifier>();
		if (u != null) list.Add(SaveObject(g, u));
		foreach (Transform child in g.transform.children.ToArray()) SaveTree(child.gameObject, list);
	}

	static JsonObject SaveObject(GameObject g, UniqueIdentifier u)
	{
		Transform t = g.transform;
		JsonObject o = new JsonObject
		{
			["id"] = u.Id, ["prefab"] = u.prefab, ["path"] = PathOf(t), ["name"] = g.name, ["tag"] = g.tag, ["layer"] = g.layer, ["active"] = g.activeSelf,
			["pos"] = Node(t.localPosition), ["rot"] = Node(t.localRotation), ["scale"] = Node(t.localScale)
		};
		if (t.parent != null)
		{
			UniqueIdentifier pu = t.parent.GetComponent<UniqueIdentifier>();
			if (pu != null) o["parent"] = pu.Id;
			else o["parentPath"] = PathOf(t.parent);
		}
		if (g.renderer != null) { o["color"] = Node(g.renderer.material.color); o["texture"] = Node(g.renderer.material.mainTexture); }
		JsonArray comps = new JsonArray();
		foreach (Component c in g.components.Skip(1).Where(c => !(c is UniqueIdentifier)))
		{
			MonoBehaviour b = c as MonoBehaviour;
			JsonObject e = Entry(c, (object)b != null ? Fields(c.GetType()) : new FieldInfo[0]);
			if (c is Behaviour) e["enabled"] = ((Behaviour)c).enabled;
			if ((object)b != null)
				e["routines"] = new JsonArray(b.routines.Where(r => !r.done && (r.kept || b is MonoBehaviourEx))
					.Select(r => (JsonNode)new JsonArray(r.stack.Reverse().Select(i => (JsonNode)Entry(i, i.GetType().GetFields(Declared))).ToArray())).ToArray());
			comps.Add(e);
		}
		o["components"] = comps;
		return o;
	}

	// Matches each saved object by Id, then by path, with the scene's identified objects (a full load), or makes it again.
	static GameObject Apply(JsonArray saved, bool level, bool removeOthers)
	{
		List<UniqueIdentifier> pool = level ? Engine.LiveObjects().Select(g => g.GetComponent<UniqueIdentifier>()).Where(u => u != null).ToList() : new List<UniqueIdentifier>();
		Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
		GameObject first = null;
		foreach (JsonObject o in saved)
		{
			string id = (string)o["id"], path = (string)o["path"], prefabName = (string)o["prefab"];
			UniqueIdentifier u = pool.FirstOrDefault(x => x.Id == id) ?? pool.FirstOrDefault(x => PathOf(x.transform) == path);
			if (u != null) pool.Remove(u);
			else
			{
				GameObject prefab = Engine.objects.FirstOrDefault(g => g.isPrefab && g.name == prefabName);
				GameObject g = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
				u = g.GetComponent<UniqueIdentifier>() ?? g.AddComponent<UniqueIdentifier>();
				u.prefab = prefab != null ? prefabName : null;
				if (prefab != null) pool.AddRange(g.GetComponentsInChildren<UniqueIdentifier>(true).Where(x => x != u));
			}
			u.Id = id;
			GameObject go = made[id] = u.gameObject;
			if (first == null) first = go;
			go.name = (string)o["name"];
			Transform t = go.transform;
			Transform p = o["parent"] != null ? Find((string)o["parent"], made).transform : o["parentPath"] != null ? FindPath((string)o["parentPath"]) : null;
			if (t.parent != p) t.parent = p;
			t.localPosition = (Vector3)Dec(o["pos"], typeof(Vector3), null, made);
			t.localRotation = (Quaternion)Dec(o["rot"], typeof(Quaternion), null, made);
			t.localScale = (Vector3)Dec(o["scale"], typeof(Vector3), null, made);
		}
		if (removeOthers) foreach (UniqueIdentifier u in pool) if (u != null) Object.DestroyImmediate(u.gameObject);
		foreach (JsonObject o in saved)
		{
			GameObject g = made[(string)o["id"]];
			g.tag = (string)o["tag"];
			g.layer = (int)o["layer"];
			List<Component> kept = new List<Component>();
			foreach (JsonObject e in (JsonArray)o["components"])
			{
				Type type = Engine.FindType((string)e["type"]);
				Component c = g.components.FirstOrDefault(x => x.GetType() == type && !kept.Contains(x)) ?? g.AddComponent(type);
				kept.Add(c);
				Fill(c, e, Fields(type), made);
				if (e["enabled"] != null) ((Behaviour)c).enabled = (bool)e["enabled"];
				if (e["routines"] != null) foreach (JsonArray routine in (JsonArray)e["routines"]) Resume((MonoBehaviour)c, routine, made);
			}
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().Where(b => !(b is UniqueIdentifier) && !kept.Contains(b)).ToArray()) Object.DestroyImmediate(b);
			if (o["color"] != null && g.renderer != null) g.renderer.material.color = (Color)Dec(o["color"], typeof(Color), null, made);
			if (o["texture"] != null && g.renderer != null) g.renderer.material.mainTexture = (Texture2D)Dec(o["texture"], typeof(Texture2D), null, made);
			g.SetActive((bool)o["active"]);
		}
		return first;
	}

	// An object's type and the values of those fields that can be saved; Fill sets them again.
	static JsonObject Entry(object target, IEnumerable<FieldInfo> fields)
	{
		JsonObject values = new JsonObject();
		JsonNode n;
		foreach (FieldInfo f in fields) if (Enc(f.GetValue(target), out n)) values[f.Name] = n;
		return new JsonObject { ["type"] = target.GetType().FullName, ["fields"] = values };
	}

	static void Fill(object target, JsonNode entry, IEnumerable<FieldInfo> fields, Dictionary<string, GameObject> made)
	{
		foreach (KeyValuePair<string, JsonNode> p in (JsonObject)entry["fields"])
		{
			FieldInfo f = fields.First(x => x.Name == p.Key);
			f.SetValue(target, Dec(p.Value, f.FieldType, f.GetValue(target), made));
		}
	}

	// A kept routine goes on from where it was saved: its iterators are made again with their saved state, and it runs from the next frame.
	static void Resume(MonoBehaviour owner, JsonArray saved, Dictionary<string, GameObject> made)
	{
		Coroutine r = new Coroutine { owner = owner, kept = true };
		foreach (JsonNode e in saved)
		{
			Type type = Engine.FindType((string)e["type"]);
			object i = RuntimeHelpers.GetUninitializedObject(type);
			Fill(i, e, type.GetFields(Declared), made);
			r.stack.Push((IEnumerator)i);
		}
		owner.routines.Add(r);
		Engine.coroutines.Add(r);
	}

	// A script's saved fields, as Unity's: public, [SerializeField] or [SerializeThis], not [NonSerialized].
	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Declared))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true) || f.IsDefined(typeof(SerializeThis), true)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && f.FieldType != typeof(object))
					yield return f;
	}

	static JsonNode Node(object value) { JsonNode n; Enc(value, out n); return n; }

	// False when the value is not saved (a prefab asset, an object without an identifier...): loading keeps the field's value.
	static bool Enc(object v, out JsonNode n)
	{
		n = null;
		if (v == null || v is Object && (Object)v == null) return true;
		Type t = v.GetType();
		if (v is string) n = (string)v;
		else if (v is bool) n = (bool)v;
		else if (t.IsEnum) n = Convert.ToInt64(v);
		else if (v is float) n = (float)v;
		else if (t.IsPrimitive && !(v is char)) n = Convert.ToDouble(v);
		else if (v is byte[]) n = Convert.ToBase64String((byte[])v);
		else if (v is Texture2D) n = new JsonObject { ["png"] = Convert.ToBase64String(((Texture2D)v).EncodeToPNG()) };
		else if (v is GameObject || v is Component)
		{
			GameObject g = v as GameObject ?? ((Component)v).gameObject;
			UniqueIdentifier u = g.GetComponent<UniqueIdentifier>();
			if (u == null || g.IsPrefab) return false;
			n = new JsonObject { ["ref"] = u.Id, ["type"] = v is Component ? t.FullName : null };
		}
		else if (v is IList)
		{
			JsonArray a = new JsonArray();
			foreach (object item in (IList)v) { JsonNode e; if (!Enc(item, out e)) return false; a.Add(e); }
			n = a;
		}
		else if (t.IsValueType || v is ScriptableObject || t.IsDefined(typeof(SerializableAttribute), false) && !(v is Object) && !(v is Delegate) && t.Assembly != typeof(object).Assembly)
		{
			JsonObject o = new JsonObject();
			JsonNode e;
			foreach (FieldInfo f in Fields(t)) if (Enc(f.GetValue(v), out e)) o[f.Name] = e;
			n = o;
		}
		else return false;
		return true;
	}

	static object Dec(JsonNode n, Type t, object current, Dictionary<string, GameObject> made)
	{
		if (n == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
		if (t == typeof(string)) return (string)n;
		if (t == typeof(bool)) return (bool)n;
		if (t.IsEnum) return Enum.ToObject(t, (long)n);
		if (t.IsPrimitive) return Convert.ChangeType((double)n, t);
		if (t == typeof(byte[])) return Convert.FromBase64String((string)n);
		if (t == typeof(Texture2D))
		{
			Texture2D tex = new Texture2D(2, 2);
			tex.LoadImage(Convert.FromBase64String((string)n["png"]));
			return tex;
		}
		if (n is JsonObject && ((JsonObject)n).ContainsKey("ref"))
		{
			GameObject g = Find((string)n["ref"], made);
			string type = (string)n["type"];
			return g == null || type == null ? (object)g : g.components.FirstOrDefault(c => c.GetType().FullName == type);
		}
		if (n is JsonArray)
		{
			JsonArray a = (JsonArray)n;
			IList old = current as IList;
			Type et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
			IList list = t.IsArray ? Array.CreateInstance(et, a.Count) : (IList)Activator.CreateInstance(t);
			for (int i = 0; i < a.Count; i++)
			{
				object e = Dec(a[i], et, old != null && i < old.Count ? old[i] : null, made);
				if (t.IsArray) list[i] = e;
				else list.Add(e);
			}
			return list;
		}
		object o = current ?? Activator.CreateInstance(t);
		foreach (FieldInfo f in Fields(t))
			if (((JsonObject)n).ContainsKey(f.Name)) f.SetValue(o, Dec(n[f.Name], f.FieldType, f.GetValue(o), made));
		return o;
	}

	static GameObject Find(string id, Dictionary<string, GameObject> made)
	{
		GameObject g;
		if (made.TryGetValue(id, out g)) return g;
		return Engine.LiveObjects().FirstOrDefault(x => x.GetComponent<UniqueIdentifier>() != null && x.GetComponent<UniqueIdentifier>().Id == id);
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	static Transform FindPath(string path)
	{
		GameObject g = Engine.LiveObjects().FirstOrDefault(x => PathOf(x.transform) == path);
		return g == null ? null : g.transform;
	}
}
