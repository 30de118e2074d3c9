// Part of the plain stand-in for the Unity engine (Unity is not available here): assets, Resources
// and AssetBundle. Nothing is drawn: art is a blank placeholder, a prefab a blank GameObject.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		private readonly byte[] m_Bytes;

		public TextAsset(string text) { m_Bytes = System.Text.Encoding.UTF8.GetBytes(text); }

		internal TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_Bytes = bytes;
		}

		public string text { get { return System.Text.Encoding.UTF8.GetString(m_Bytes).TrimStart('\uFEFF'); } }

		public byte[] bytes { get { return m_Bytes; } }
	}

	public class Font : Object
	{
		public Font() { }

		public Font(string name) { this.name = name; }
	}

	public class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
		public TextureWrapMode wrapMode { get; set; }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
	}

	public enum TextureWrapMode
	{
		Repeat,
		Clamp
	}

	public enum FilterMode
	{
		Point,
		Bilinear,
		Trilinear
	}

	public enum TextureFormat
	{
		Alpha8 = 1,
		RGB24 = 3,
		RGBA32 = 4
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		private Color[] m_Pixels;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

		public void SetPixel(int x, int y, Color color)
		{
			if (m_Pixels == null)
				m_Pixels = new Color[width * height];
			m_Pixels[y * width + x] = color;
		}

		/// <summary>Plain: nothing is uploaded to a GPU.</summary>
		public void Apply() { }

		public static Texture2D whiteTexture { get; } = new Texture2D(4, 4) { name = "UnityWhite" };
	}

	public sealed class MeshFilter : Component
	{
	}

	public static class StaticBatchingUtility
	{
		/// <summary>Plain: nothing is rendered, so there is nothing to batch.</summary>
		public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		/// <summary>Reads dataPath/Resources/path.*; the file's extension says what it is.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string dir = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path) ?? "");
			string name = Path.GetFileName(path);
			if (!Directory.Exists(dir))
				return null;
			foreach (string file in Directory.GetFiles(dir, name + ".*").Where(f => !f.EndsWith(".meta")))
			{
				Object asset = AssetFromFile(file, name);
				if (asset != null && systemTypeInstance.IsInstanceOfType(asset))
					return asset;
			}
			return null;
		}

		internal static Object AssetFromFile(string file, string name)
		{
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".ttf":
				case ".otf":
					return new Font(name);
				case ".prefab":
					return new GameObject(name, true);
				case ".png":
				case ".jpg":
					return new Texture2D(0, 0) { name = name };
				case ".txt":
				case ".json":
				case ".bytes":
				case ".csv":
					return new TextAsset(name, File.ReadAllBytes(file));
				default:
					return null;
			}
		}
	}

	public sealed class AssetBundleCreateRequest : AsyncOperation
	{
		public AssetBundle assetBundle { get; internal set; }
	}

	public sealed class AssetBundleRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>Plain: a bundle file (a blank placeholder) holds one blank GameObject named after it; no file gives no bundle.</summary>
	public sealed class AssetBundle : Object
	{
		private string[] m_AssetNames;

		public static AssetBundleCreateRequest LoadFromFileAsync(string path)
		{
			if (!File.Exists(path))
				return new AssetBundleCreateRequest { isDone = true };
			var bundle = new AssetBundle { name = Path.GetFileNameWithoutExtension(path) };
			bundle.m_AssetNames = new[] { bundle.name.ToLowerInvariant() };
			return new AssetBundleCreateRequest { assetBundle = bundle, isDone = true };
		}

		public string[] GetAllAssetNames() { return (string[])m_AssetNames.Clone(); }

		public AssetBundleRequest LoadAssetAsync<T>(string name) { return new AssetBundleRequest { asset = new GameObject(name, true), isDone = true }; }

		public void Unload(bool unloadAllLoadedObjects) { }
	}
}
