// Stand-in for the iGUI widget library: widgets as plain-state components under an iGUIRoot, bound to the iGUICode_* script.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace iGUI
{
	public delegate void iGUIEventCallback(iGUIElement caller);
	public enum iGUIButtonType { ListItem, Vertical_TextOnly_NoScaling }
	public enum iGUIImageScaleMode { NoBorders }

	public class iGUIContent
	{
		public string text = "";
		public Texture image;
		public iGUIContent() { }
		public iGUIContent(string text) { this.text = text; }
	}

	public class iGUIElement : MonoBehaviour
	{
		public iGUIContent label = new iGUIContent();
		public bool passive;
		public iGUIEventCallback clickCallback;
		public Rect positionAndSize;
		public float opacity = 1;

		public void setPositionAndSize(Rect r) { positionAndSize = r; }

		public iGUIRoot GetRoot()
		{
			Transform t = transform;
			while (t != null && t.GetComponent<iGUIRoot>() == null) t = t.parent;
			return t == null ? null : t.GetComponent<iGUIRoot>();
		}

		// Shown while its object is active and it, every iGUI element above it and its root are enabled.
		public bool IsShown()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				iGUIElement e = t.GetComponent<iGUIElement>();
				if (e != null && !e.enabled) return false;
				if (e is iGUIRoot) return gameObject.activeInHierarchy;
			}
			return false;
		}

		// Host side: a click by the user; false when the element is hidden or passive.
		public bool Click()
		{
			if (passive || !IsShown()) return false;
			if (clickCallback != null) clickCallback(this);
			Send("_Click");
			return true;
		}

		// Host side: the user sets the widget's value; false when hidden, passive or not understood.
		public bool SetValueFromString(string v)
		{
			return !passive && IsShown() && Parse(v.Trim());
		}
		protected virtual bool Parse(string v) { return false; }
		public virtual string GetValueAsString() { return null; }

		protected void Send(string suffix)
		{
			iGUIRoot r = GetRoot();
			if (r != null && r.code != null) r.code.SendMessage(gameObject.name + suffix, this, SendMessageOptions.DontRequireReceiver);
		}
		protected void Change<T>(ref T field, T v, string suffix)
		{
			if (object.Equals(field, v)) return;
			field = v;
			Send(suffix);
		}
		protected static string Str(float f) { return f.ToString(CultureInfo.InvariantCulture); }
		protected static bool ParseFloat(string s, out float f) { return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f); }
	}

	public class iGUIContainer : iGUIElement
	{
		public T addElement<T>() where T : iGUIElement
		{
			GameObject g = new GameObject(gameObject.name + "_" + transform.childCount);
			g.transform.parent = transform;
			return g.AddComponent<T>();
		}
		public void removeAll()
		{
			foreach (Transform c in transform)
			{
				c.parent = null;
				Destroy(c.gameObject);
			}
		}
	}

	public class iGUIRoot : iGUIContainer
	{
		static List<iGUIRoot> all = new List<iGUIRoot>();
		public MonoBehaviour code;

		public static List<iGUIRoot> Live()
		{
			all.RemoveAll(r => r == null);
			return all;
		}

		public static iGUIElement FindElement(string name)
		{
			foreach (iGUIRoot r in Live())
			{
				iGUIElement e = Find(r.transform, name);
				if (e != null) return e;
			}
			return null;
		}
		static iGUIElement Find(Transform t, string name)
		{
			foreach (Transform c in t)
			{
				iGUIElement e = c.GetComponent<iGUIElement>();
				if (e != null && c.gameObject.name == name) return e;
				e = Find(c, name);
				if (e != null) return e;
			}
			return null;
		}

		void Awake()
		{
			Live().Add(this);
			foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
				if (m.GetType().Name.StartsWith("iGUICode_")) code = m;
			if (code == null) return;
			BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			Type type = code.GetType();
			foreach (FieldInfo f in type.GetFields(all))
			{
				if (f.FieldType == typeof(iGUIRoot)) f.SetValue(code, this);
				else if (typeof(iGUIElement).IsAssignableFrom(f.FieldType) && (f.GetValue(code) as Object) == null)
					f.SetValue(code, Make(f.Name, f.FieldType));
			}
			foreach (MethodInfo m in type.GetMethods(all))
			{
				int i = m.Name.LastIndexOf('_');
				if (i <= 0) continue;
				string x = m.Name.Substring(0, i), s = m.Name.Substring(i);
				if ((s == "_Click" || s == "_ValueChange" || s == "_TabChange") && type.GetField(x, all) == null && Find(transform, x) == null)
					Make(x, typeof(iGUIButton));
			}
		}
		Component Make(string name, Type t)
		{
			GameObject g = new GameObject(name);
			g.transform.parent = transform;
			return g.AddComponent(t);
		}
	}

	public class iGUIPanel : iGUIContainer { }
	public class iGUIListBox : iGUIContainer { }
	public class iGUILabel : iGUIElement { }
	public class iGUIProgressBar : iGUIElement { }

	public class iGUIScrollView : iGUIContainer
	{
		public float areaHeight = 1;
		public void setAreaHeight(float h) { areaHeight = h; }
	}

	public class iGUIButton : iGUIElement
	{
		public iGUIButtonType type;
	}

	public class iGUIImage : iGUIElement
	{
		public Texture image;
	}

	public class iGUISlideShow : iGUIElement
	{
		public List<Texture2D> images = new List<Texture2D>();
		public void addImage(Texture2D image, iGUIImageScaleMode scaleMode) { images.Add(image); }
	}

	// Its child panels are shown only while their index is the active one.
	public class iGUITabPanel : iGUIContainer
	{
		public List<iGUIContent> titles = new List<iGUIContent>();
		int active;
		public int activePanel
		{
			get { return active; }
			set
			{
				int i = 0;
				foreach (Transform c in transform)
				{
					iGUIPanel p = c.GetComponent<iGUIPanel>();
					if (p != null) p.enabled = i++ == value;
				}
				Change(ref active, value, "_TabChange");
			}
		}
		protected override bool Parse(string v) { int i; if (!int.TryParse(v, out i)) return false; activePanel = i; return true; }
		public override string GetValueAsString() { return active.ToString(); }
	}

	public class iGUISwitch : iGUIElement
	{
		bool val;
		public bool value { get { return val; } set { Change(ref val, value, "_ValueChange"); } }
		protected override bool Parse(string v)
		{
			v = v.ToLowerInvariant();
			if (v != "true" && v != "false" && v != "on" && v != "off" && v != "1" && v != "0") return false;
			value = v == "true" || v == "on" || v == "1";
			return true;
		}
		public override string GetValueAsString() { return val ? "on" : "off"; }
	}

	public class iGUIFloatHorizontalSlider : iGUIElement
	{
		float val;
		public float value { get { return val; } set { Change(ref val, value, "_ValueChange"); } }
		protected override bool Parse(string v) { float f; if (!ParseFloat(v, out f)) return false; value = f; return true; }
		public override string GetValueAsString() { return Str(val); }
	}

	public class iGUIIntHorizontalSlider : iGUIElement
	{
		int val;
		public int value { get { return val; } set { Change(ref val, value, "_ValueChange"); } }
		protected override bool Parse(string v) { int i; if (!int.TryParse(v, out i)) return false; value = i; return true; }
		public override string GetValueAsString() { return val.ToString(); }
	}

	public class iGUITextfield : iGUIElement
	{
		string val = "";
		public string value { get { return val; } set { Change(ref val, value, "_ValueChange"); } }
		protected override bool Parse(string v) { value = v; return true; }
		public override string GetValueAsString() { return val; }
	}

	// Value from the host: "r,g,b" or "r,g,b,a" in 0..1.
	public class iGUIColorPicker : iGUIElement
	{
		Color val = new Color(1, 1, 1, 1);
		public Color value { get { return val; } set { Change(ref val, value, "_ValueChange"); } }
		protected override bool Parse(string v)
		{
			string[] p = v.Split(',');
			float[] c = { 1, 1, 1, 1 };
			if (p.Length < 3 || p.Length > 4) return false;
			for (int i = 0; i < p.Length; i++) if (!ParseFloat(p[i].Trim(), out c[i])) return false;
			value = new Color(c[0], c[1], c[2], c[3]);
			return true;
		}
		public override string GetValueAsString() { return Str(val.r) + "," + Str(val.g) + "," + Str(val.b) + "," + Str(val.a); }
	}

	// Value from the host: an option's index or its text.
	public class iGUIDropDownList : iGUIElement
	{
		public List<iGUIContent> options = new List<iGUIContent>();
		int index;
		public int selectedIndex { get { return index; } set { Change(ref index, value, "_ValueChange"); } }
		public void addOption(string text) { options.Add(new iGUIContent(text)); }
		public void removeAll() { options.Clear(); }
		protected override bool Parse(string v)
		{
			int i;
			if (!int.TryParse(v, out i)) i = options.FindIndex(o => o.text == v);
			if (i < 0 || i >= options.Count) return false;
			selectedIndex = i;
			return true;
		}
		public override string GetValueAsString()
		{
			return index + (index >= 0 && index < options.Count ? " " + options[index].text : "");
		}
	}

	public class iGUIOpacityAnimation : MonoBehaviour
	{
		public float from = 0, to = 1, duration = 1;
		// Fades the element it sits on; the caller is only the element that started it.
		public void startActRoutine(iGUIElement caller) { StartCoroutine(Fade(GetComponent<iGUIElement>())); }
		IEnumerator Fade(iGUIElement target)
		{
			for (float t = 0; t < duration; t += Time.deltaTime)
			{
				target.opacity = from + (to - from) * t / duration;
				yield return null;
			}
			target.opacity = to;
		}
	}
}
