// Stand-in for the Unity 4 engine API: immediate GUI (recorded for the host), GUITexture, TextMesh, renderers, materials, audio and animation components. Nothing is drawn or heard; they hold values.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	// What OnGUI drew this frame, one line each ("Label (x,y,w,h): text", "Texture (x,y,w,h): name", colour added when not white).
	public static class GUI
	{
		public static Color color = Color.white;
		public static GUISkin skin = new GUISkin();
		public static readonly List<string> drawn = new List<string>();

		internal static void BeginFrame() { drawn.Clear(); color = Color.white; }

		public static void Label(Rect position, string text) { Record("Label", position, text, null); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image == null ? "null" : image.name, null); }

		internal static void Record(string kind, Rect? r, string text, GUIStyle style)
		{
			Color c = color;
			if (style != null) { Color t = style.normal.textColor; c = new Color(c.r * t.r, c.g * t.g, c.b * t.b, c.a * t.a); }
			string line = kind + (r.HasValue ? Mathf.Format(" ({0},{1},{2},{3})", r.Value.x, r.Value.y, r.Value.width, r.Value.height) : "") + ": " + text;
			if (c.r != 1f || c.g != 1f || c.b != 1f || c.a != 1f) line += " " + c;
			drawn.Add(line);
		}
	}

	public static class GUILayout
	{
		public static void Label(string text) { GUI.Record("Label", null, text, null); }
		public static void Label(string text, GUIStyle style) { GUI.Record("Label", null, text, style); }
		/// <summary>
		/// Empty here, while Unity's FlexibleSpace adds layout space. Labels made by GUILayout are
		/// recorded with no rectangle.
		/// </summary>
		public static void FlexibleSpace() { }
	}

	[Serializable]
	public class GUIStyleState { public Color textColor = Color.white; }

	[Serializable]
	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public class GUISkin { public GUIStyle label = new GUIStyle(); }

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;

		// Screen rectangle, origin bottom left like touches: the viewport position (0..1) and localScale (x,y) times the
		// screen size, centred on the position, then moved by pixelInset x,y and grown by its width,height.
		public Rect GetScreenRect()
		{
			Vector3 p = transform.position, s = transform.localScale;
			float w = Screen.width, h = Screen.height;
			return new Rect(p.x * w - s.x * w * 0.5f + pixelInset.x, p.y * h - s.y * h * 0.5f + pixelInset.y, s.x * w + pixelInset.width, s.y * h + pixelInset.height);
		}
		public bool HitTest(Vector3 screenPosition) { return GetScreenRect().Contains(screenPosition); }
	}

	public class TextMesh : Component { public string text = ""; }

	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = new Material[0];

		// As in Unity, material/materials give this renderer its own copies of shared materials on first use.
		public Material material
		{
			get { return materials.Length > 0 ? materials[0] : null; }
			set { if (mats.Length == 0) mats = new Material[1]; mats[0] = value; if (value != null) value.owner = this; }
		}
		public Material[] materials
		{
			get
			{
				if (mats.Length == 0) mats = new[] { new Material((Shader)null) { name = "Default-Diffuse" } };
				for (int i = 0; i < mats.Length; i++)
					if (mats[i] != null && mats[i].owner != this) { mats[i] = new Material(mats[i]) { owner = this }; mats[i].name += " (Instance)"; }
				return mats;
			}
			set { mats = value; foreach (Material m in mats) if (m != null) m.owner = this; }
		}
	}

	public class Material : Object
	{
		internal Renderer owner;
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureOffset = Vector2.zero, mainTextureScale = new Vector2(1f, 1f);

		public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
		public Material(Material source)
		{
			name = source.name; shader = source.shader; color = source.color; mainTexture = source.mainTexture;
			mainTextureOffset = source.mainTextureOffset; mainTextureScale = source.mainTextureScale;
		}
		/// <summary>
		/// Any property name but _Color is ignored here, as is any name but _MainTex below, whereas
		/// Unity sets whichever shader property is named.
		/// </summary>
		public void SetColor(string propertyName, Color c) { if (propertyName == "_Color") color = c; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { if (propertyName == "_MainTex") mainTextureOffset = offset; }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Always gives a new shader, even for a name that matches none, where Unity returns null.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Mesh : Object { }
	public class MeshFilter : Component { public Mesh mesh; }

	public class ParticleSystem : Component { public float startSpeed = 5f; }

	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[2];
		public float startWidth = 1f, endWidth = 1f;
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
		public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
	}

	public class TrailRenderer : Renderer { public float time = 5f, startWidth = 1f, endWidth; }

	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, playOnAwake = true;
		public AudioRolloffMode rolloffMode;
		public bool isPlaying;
		public AudioClip lastClipPlayed;

		/// <summary>
		/// isPlaying stays true until Stop, even once a clip that does not loop would have ended,
		/// unlike Unity.
		/// </summary>
		public void Play() { isPlaying = clip != null; if (isPlaying) lastClipPlayed = clip; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { if (oneShot != null) lastClipPlayed = oneShot; }
	}

	public class AudioListener : Behaviour { public static float volume = 1f; }

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public WrapMode wrapMode;
		public int layer;
	}

	// Holds its clip states (made on first use by name) and remembers the clip playing.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string playing;

		public AnimationState this[string name]
		{
			get { AnimationState s; if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState { name = name }; return s; }
		}
		/// <summary>
		/// True until Stop is called with the same name, whatever the wrap mode, while Unity's
		/// turns false when a non-looping clip ends.
		/// </summary>
		public bool isPlaying { get { return playing != null; } }
		public void Play(string name) { playing = name; }
		public void CrossFade(string name) { playing = name; }
		public void CrossFadeQueued(string name, float fadeLength, QueueMode queue) { playing = name; }
		public void Stop(string name) { if (playing == name) playing = null; }
	}
}
