// Stand-in for Unity's WWW, AssetBundle and Caching. No network: file:// reads the file, http(s)://host/path?query
// reads <Engine.ServerRoot>/host/path; a missing file sets error. An asset bundle is a folder there.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		readonly string path;
		readonly byte[] bytes;
		public readonly string error;
		/// <summary>
		/// The constructor reads the file synchronously, so isDone is always true. Unity's WWW
		/// downloads in the background and is not done at first.
		/// </summary>
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			url = url.Trim();
			if (url.StartsWith("file://")) path = url.Substring(7);
			else if (url.StartsWith("http://") || url.StartsWith("https://"))
			{
				string rest = url.Substring(url.IndexOf("://") + 3);
				int q = rest.IndexOfAny(new[] { '?', '#' });
				path = Path.Combine(Engine.ServerRoot, (q >= 0 ? rest.Substring(0, q) : rest).TrimEnd('/'));
			}
			if (path == null) error = "unsupported URL";
			else if (File.Exists(path)) bytes = File.ReadAllBytes(path);
			else if (!Directory.Exists(path)) error = url.StartsWith("file://") ? "Couldn't open file " + path : "404 Not Found";
		}

		/// <summary>
		/// The version is ignored and nothing is cached, unlike Unity, which reuses a cached copy
		/// of that version.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }

		AssetBundle bundle;
		public AssetBundle assetBundle
		{
			get { return bundle ?? (bundle = error == null && Directory.Exists(path) ? new AssetBundle(path) : null); }
		}

		public Texture2D texture
		{
			get { var t = new Texture2D(2, 2); LoadImageIntoTexture(t); return t; }
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes ?? new byte[0]); }

		public void Dispose() { }
	}

	public class AssetBundle : Object
	{
		readonly string folder;
		bool unloaded;
		internal AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder); }

		public T LoadAsset<T>(string name) where T : Object { return LoadAsset(name, typeof(T)) as T; }

		public Object LoadAsset(string name, Type type)
		{
			return unloaded ? null : Engine.LoadAsset(Path.Combine(folder, name), type);
		}

		public void Unload(bool unloadAllLoadedObjects) { unloaded = true; DestroyImmediate(this); }
	}

	public static class Caching
	{
		public static bool CleanCache() { return true; }
	}
}
