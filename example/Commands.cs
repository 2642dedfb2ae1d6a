// The start's commands: what a player does to the game, one command a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using iGUI;

/// <summary>
/// Turns one text line into a key, touch, iGUI or inspection action and returns the answer text;
/// between calls it remembers which log entries were already printed and which finger id each
/// touched name owns.
/// </summary>
public static class Commands
{
	static int logShown;
	/// <summary>
	/// Finger id for each name or "X,Y" spot passed to Touch, handed out in order of first use (0,
	/// 1, 2...), so press, drag and lift of one name share one finger; nothing here removes an
	/// entry.
	/// </summary>
	static Dictionary<string, int> fingers = new Dictionary<string, int>();

	public static string Run(string line)
	{
		// At most three words: the command, a name, and the rest of the line kept whole, so "drag
		// Fire 20 -10" leaves "20 -10" in w[2] and a set value may hold spaces.
		string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return "";
		try
		{
			switch (w[0])
			{
				case "frames": Engine.Frames(int.Parse(w[1])); return "time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture);
				case "key": Input.PressKey(Key(w[1])); Engine.Frames(2); return "pressed " + w[1];
				case "hold": Input.HoldKey(Key(w[1])); return "holding " + w[1];
				case "release": Input.ReleaseKey(Key(w[1])); return "released " + w[1];
				case "axis":
					// An axis name may hold spaces, so the line past its first five characters is
					// split again: the last word is the value and the rest is rejoined as the
					// name. For example, "axis Mouse X 0.5" sets "Mouse X" to 0.5.
					string[] a = line.Trim().Substring(5).Trim().Split(' ');
					Input.SetAxis(string.Join(" ", a.Take(a.Length - 1)), Number(a.Last()));
					return "axis set";
				case "tap":
					// One frame runs after the finger goes down and another after it lifts, so the
					// down and the up fall in different frames.
					Touch(w[1], true);
					Engine.Frame();
					Touch(w[1], false);
					Engine.Frame();
					return "tapped " + w[1];
				case "press": Touch(w[1], true); return "touching " + w[1];
				case "lift": Touch(w[1], false); return "lifted " + w[1];
				case "drag": Drag(w[1], w[2].Split(' ')); return "dragged " + w[1];
				case "click": return Element(w[1]).Click() ? "clicked " + w[1] : w[1] + " is hidden or passive";
				case "set": return Element(w[1]).SetValueFromString(w.Length > 2 ? w[2] : "") ? w[1] + " = " + Element(w[1]).GetValueAsString() : w[1] + " did not take it";
				case "aim":
					Camera.main.transform.LookAt(Find(w[1]).transform.position);
					return "aiming at " + w[1];
				case "dump": return Dump(Find(w[1]));
				case "screen": return ScreenText();
				case "platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), w[1], true); return "platform " + Application.platform;
			}
			return "unknown command: " + w[0];
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException || e is NullReferenceException)
		{
			// Only the four filtered types reach here: a missing word gives
			// IndexOutOfRangeException, a bad number gives FormatException, and an unknown object,
			// element or enum name gives ArgumentException. Any other exception leaves Run.
			return "error: " + e.Message;
		}
	}

	static KeyCode Key(string name)
	{
		// A lone digit means the number-row key, so "1" becomes Alpha1; other names are parsed
		// ignoring case, so "space" gives Space.
		if (name.Length == 1 && char.IsDigit(name[0])) name = "Alpha" + name;
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// An object by name or path; "Name*" is the newest one named Name and a number, as the scripts name what they spawn.
	static GameObject Find(string name)
	{
		// For "Zombie*" the prefix is "Zombie" and a match needs a non-empty all-digit rest:
		// "Zombie12" matches, "Zombie" and "ZombieBoss" do not. Without a star, GameObject.Find
		// goes first and an exact name among LiveObjects is the fallback.
		string prefix = name.TrimEnd('*');
		GameObject g = name.EndsWith("*")
			? Engine.LiveObjects().LastOrDefault(o => o.name.StartsWith(prefix) && o.name.Length > prefix.Length && o.name.Substring(prefix.Length).All(char.IsDigit))
			: GameObject.Find(name) ?? Engine.LiveObjects().FirstOrDefault(o => o.name == name);
		if (g == null) throw new ArgumentException("no object " + name);
		return g;
	}

	static iGUIElement Element(string name)
	{
		iGUIElement e = iGUIRoot.FindElement(name);
		if (e == null) throw new ArgumentException("no iGUI element " + name);
		return e;
	}

	// A finger on the centre of the object's GUITexture, or on the screen spot "X,Y" (pixels from the bottom left),
	// and the left mouse button there; or lifted.
	static void Touch(string name, bool down)
	{
		Vector2 centre = Spot(name);
		int id;
		// A new name takes the current count as its id: tapping Fire then Jump gives them 0 and 1,
		// and Fire keeps 0 afterwards.
		if (!fingers.TryGetValue(name, out id)) fingers[name] = id = fingers.Count;
		if (down) Input.PlaceTouch(id, centre);
		else Input.LiftTouch(id);
		Input.SetMouse(centre, down);
	}

	static Vector2 Spot(string name)
	{
		// A name that splits into exactly two parts on a comma is taken as a spot, so "100,200" is
		// the pixel (100, 200).
		string[] xy = name.Split(',');
		if (xy.Length == 2) return new Vector2(Number(xy[0]), Number(xy[1]));
		Rect r = Find(name).guiTexture.GetScreenRect();
		return new Vector2(r.x + r.width / 2, r.y + r.height / 2);
	}

	// Moves the finger put on NAME by DX, DY pixels for one frame (phase Moved; after its Began frame), and the mouse with it.
	static void Drag(string name, string[] by)
	{
		int id;
		// The name must have been pressed and its finger must still be on the screen (not Ended);
		// otherwise the answer is "error: no finger on NAME".
		if (!fingers.TryGetValue(name, out id) || !Input.touches.Any(t => t.fingerId == id && t.phase != TouchPhase.Ended)) throw new ArgumentException("no finger on " + name);
		if (Input.touches.First(t => t.fingerId == id).phase == TouchPhase.Began) Engine.Frame();
		Vector2 at = Input.touches.First(t => t.fingerId == id).position;
		// The offsets add to where the finger is now: a finger at (100, 100) given "drag Fire 20
		// -10" moves to (120, 90).
		Vector2 to = new Vector2(at.x + Number(by[0]), at.y + Number(by[1]));
		Input.PlaceTouch(id, to);
		Input.SetMouse(to, true);
		Engine.Frame();
	}

	public static string Dump(GameObject g)
	{
		StringBuilder s = new StringBuilder();
		Transform t = g.transform;
		s.AppendLine(g.name + (g.activeInHierarchy ? " (active)" : " (inactive)") + " tag " + g.tag + " layer " + g.layer + (t.parent != null ? " parent " + t.parent.name : ""));
		s.AppendLine("  position " + t.position + " rotation " + t.eulerAngles + " scale " + t.localScale + " children " + string.Join(", ", t.Cast<Transform>().Select(c => c.name)));
		// The first component, the Transform in Unity, is skipped because the lines above already
		// show it.
		foreach (Component c in g.GetComponents<Component>().Skip(1))
		{
			s.AppendLine("  " + c.GetType().Name + (c is Behaviour && !((Behaviour)c).enabled ? " (disabled)" : ""));
			// Walks from the component's own class up its base classes and stops at MonoBehaviour,
			// Behaviour or Component; DeclaredOnly lists each member once, at the class that
			// declares it.
			for (Type type = c.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
			{
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					s.AppendLine("    " + f.Name + " = " + Show(f.GetValue(c)));
				foreach (PropertyInfo p in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
					if (p.CanRead && p.GetIndexParameters().Length == 0 && (p.PropertyType.IsValueType || p.PropertyType == typeof(string)))
						s.AppendLine("    " + p.Name + " = " + Show(p.GetValue(c)));
			}
			// The renderer's own materials, read without making instances of shared ones.
			if (c is Renderer) s.AppendLine("    materials = " + Show(typeof(Renderer).GetField("mats", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(c)));
		}
		return s.ToString().TrimEnd();
	}

	static string Show(object v)
	{
		// Unity objects are checked first, so a Transform, which is also enumerable, prints as its
		// name and not as a list of children. A destroyed object compares equal to null and prints
		// "null".
		if (v is UnityEngine.Object) return (UnityEngine.Object)v == null ? "null" : (((UnityEngine.Object)v).name + Values(v)).TrimStart();
		if (v is iGUIContent) return "\"" + ((iGUIContent)v).text + "\"";
		// Strings are checked before IEnumerable, since a string is itself an enumerable of chars.
		if (v is string) return "\"" + v + "\"";
		if (v is IEnumerable)
		{
			List<string> items = ((IEnumerable)v).Cast<object>().Select(Show).ToList();
			// At most twelve items print: a list of 20 shows its first 12, then ", ... 20 in all".
			return "[" + string.Join(", ", items.Take(12)) + (items.Count > 12 ? ", ... " + items.Count + " in all" : "") + "]";
		}
		return v == null ? "null" : Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	// A material's or physic material's values (colour, texture, tiling and offset; friction, bounciness...).
	static string Values(object v)
	{
		if (!(v is Material || v is PhysicMaterial)) return "";
		return " {" + string.Join(", ", v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly).Select(f => f.Name + " " + Show(f.GetValue(v)))) + "}";
	}

	// What the player sees: the iGUI elements shown, what OnGUI drew, the sound and quality settings, and the log since the last look.
	public static string ScreenText()
	{
		StringBuilder s = new StringBuilder("iGUI:\n");
		foreach (iGUIRoot r in iGUIRoot.Live()) Shown(r.transform, 1, s);
		s.AppendLine("OnGUI:");
		foreach (string d in GUI.drawn) s.AppendLine("  " + d);
		s.AppendLine("settings: volume " + Show(AudioListener.volume) + ", quality " + QualitySettings.GetQualityLevel() + ", anti-aliasing " + QualitySettings.antiAliasing);
		s.AppendLine("log:");
		// If the log is now shorter than what was already printed, printing starts again from its
		// first entry.
		if (logShown > Engine.log.Count) logShown = 0;
		for (; logShown < Engine.log.Count; logShown++) s.AppendLine("  " + Engine.log[logShown]);
		return s.ToString().TrimEnd();
	}

	static void Shown(Transform t, int depth, StringBuilder s)
	{
		iGUIElement e = t.GetComponent<iGUIElement>();
		// A hidden element skips its whole subtree; an object without an iGUIElement prints
		// nothing, but its children are still visited one level deeper.
		if (e != null && !e.IsShown()) return;
		if (e != null)
		{
			string value = e.GetValueAsString();
			// Substring(4) drops the first four characters of the type name, so a type named
			// iGUIButton prints as Button; a null value leaves out " = ".
			s.AppendLine(new string(' ', depth * 2) + t.name + " [" + e.GetType().Name.Substring(4) + "] \"" + e.label.text + "\"" + (value != null ? " = " + value : "") + (e.passive ? " (passive)" : ""));
		}
		foreach (Transform c in t) Shown(c, depth + 1, s);
	}
}
