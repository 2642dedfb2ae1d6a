// Stand-in for the Unity 4 engine API: assets (textures with real PNG encoding through BigGustave, WWW file loading, stand-in asset bundles, audio clips, scriptable objects, text assets).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using BigGustave;

namespace UnityEngine
{
	public class Texture : Object
	{
		public virtual int width { get { return 0; } }
		public virtual int height { get { return 0; } }
	}

	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }

	// Pixels are kept row by row from the bottom, as in Unity; a PNG stores its top row first.
	public class Texture2D : Texture
	{
		int w, h;
		Color[] pixels;
		public TextureFormat format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { Resize(width, height); this.format = format; }

		void Resize(int width, int height)
		{
			w = width; h = height;
			pixels = new Color[w * h];
			for (int i = 0; i < pixels.Length; i++) pixels[i] = Color.white;
		}

		public override int width { get { return w; } }
		public override int height { get { return h; } }
		public void SetPixel(int x, int y, Color color) { pixels[y * w + x] = color; }
		public Color GetPixel(int x, int y) { return pixels[Math.Clamp(y, 0, h - 1) * w + Math.Clamp(x, 0, w - 1)]; }
		public void Apply() { }

		// The screen is blank here, so the read pixels are black.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			for (int y = 0; y < (int)source.height; y++)
				for (int x = 0; x < (int)source.width; x++)
					if (destX + x < w && destY + y < h) SetPixel(destX + x, destY + y, Color.black);
		}

		public byte[] EncodeToPNG()
		{
			PngBuilder png = PngBuilder.Create(w, h, format != TextureFormat.RGB24);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color c = pixels[y * w + x];
					png.SetPixel(new Pixel(Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a), false), x, h - 1 - y);
				}
			using (MemoryStream stream = new MemoryStream())
			{
				png.Save(stream);
				return stream.ToArray();
			}
		}

		public bool LoadImage(byte[] data)
		{
			Png png;
			try { png = Png.Open(new MemoryStream(data)); }
			catch (Exception) { return false; }
			Resize(png.Width, png.Height);
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Pixel p = png.GetPixel(x, h - 1 - y);
					pixels[y * w + x] = new Color(p.R / 255f, p.G / 255f, p.B / 255f, p.A / 255f);
				}
			return true;
		}

		static byte Byte(float f) { return (byte)Math.Round(Mathf.Clamp01(f) * 255f); }
	}

	// Reads the file at once ("file://path" or a plain path); a coroutine that yields it goes on next frame.
	public class WWW
	{
		string path;
		AssetBundle bundle;
		public readonly byte[] bytes;
		public readonly string error;

		public WWW(string url)
		{
			path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = File.ReadAllBytes(path); }
			catch (Exception e) { error = e.Message; }
		}

		public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }

		// Nothing native is held here: the read bytes go with the object.
		public void Dispose() { }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(2, 2);
				t.name = Path.GetFileNameWithoutExtension(path);
				if (bytes != null) t.LoadImage(bytes);
				return t;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (bundle == null && bytes != null) bundle = new AssetBundle(Path.GetFileNameWithoutExtension(path), bytes);
				return bundle;
			}
		}
	}

	// A stand-in bundle is a zip: each .png entry is a texture asset named by its file name; the main asset is a
	// prefab named after the bundle file, with a BoxCollider and a renderer.
	public class AssetBundle : Object
	{
		List<Object> assets = new List<Object>();
		public Object mainAsset;

		internal AssetBundle(string bundleName, byte[] data)
		{
			name = bundleName;
			using (ZipArchive zip = new ZipArchive(new MemoryStream(data)))
				foreach (ZipArchiveEntry entry in zip.Entries)
				{
					if (!entry.Name.EndsWith(".png", StringComparison.OrdinalIgnoreCase)) continue;
					MemoryStream content = new MemoryStream();
					using (Stream s = entry.Open()) s.CopyTo(content);
					Texture2D t = new Texture2D(2, 2);
					t.name = Path.GetFileNameWithoutExtension(entry.Name);
					t.LoadImage(content.ToArray());
					assets.Add(t);
				}
			GameObject prefab = new GameObject(bundleName);
			prefab.AddComponent<BoxCollider>();
			prefab.AddComponent<Renderer>();
			mainAsset = Engine.Prefab(prefab);
			assets.Add(prefab);
		}

		public Object Load(string name) { return assets.Find(a => a.name == name); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects) foreach (Object a in assets) DestroyImmediate(a);
			assets.Clear();
		}
	}

	public class AudioClip : Object { }

	public class TextAsset : Object { public string text = ""; }

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return Activator.CreateInstance<T>(); }
	}
}
