// Stands in for Unity's Resources and asset classes (Texture, Texture2D, Sprite, TextAsset, AudioClip), read from files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadAsset(Path.Combine(Engine.ResourcesRoot, path), systemTypeInstance); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Engine.ResourcesRoot, path);
			if (!Directory.Exists(dir)) {
				T one = Load<T>(path);
				return one == null ? new T[0] : new[] { one };
			}
			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => Engine.LoadFile(f, typeof(T)) as T).Where(a => a != null).ToArray();
		}
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		public bool LoadImage(byte[] data)
		{
			// Only the size is read from a PNG or JPEG header and no pixels are decoded, unlike
			// Unity, which decodes the image into the texture.
			width = height = 8;
			if (data == null || data.Length < 24)
				return false;
			Func<int, int> be16 = i => data[i] << 8 | data[i + 1];
			if (data[0] == 137 && data[1] == 'P') {
				width = be16(16) << 16 | be16(18);
				height = be16(20) << 16 | be16(22);
				return true;
			}
			for (int i = 2; data[0] == 0xFF && i + 9 < data.Length && data[i] == 0xFF; i += 2 + be16(i + 2)) {
				if (data[i + 1] >= 0xC0 && data[i + 1] <= 0xC3) {
					height = be16(i + 5);
					width = be16(i + 7);
					return true;
				}
			}
			return false;
		}
	}

	public sealed class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			// The pivot argument is dropped, while Unity's sprite keeps it.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] data) { this.data = data; }
		public byte[] bytes { get { return data; } }
		public string text { get { return new UTF8Encoding(false).GetString(data).TrimStart('\uFEFF'); } }
	}

	public sealed class AudioClip : Object
	{
		public float length { get; private set; }

		internal static AudioClip FromFile(byte[] d)
		{
			AudioClip clip = new AudioClip();
			// A length is found only for WAV data; MP3 and OGG clips keep length 0 here, while
			// Unity reports their real length.
			if (d.Length >= 44 && Encoding.ASCII.GetString(d, 0, 4) == "RIFF") {
				int rate = BitConverter.ToInt32(d, 28);
				for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4)) {
					if (Encoding.ASCII.GetString(d, i, 4) == "data" && rate > 0) {
						clip.length = BitConverter.ToInt32(d, i + 4) / (float)rate;
						break;
					}
				}
			}
			return clip;
		}
	}

	public static partial class Engine
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		internal static Object LoadAsset(string pathWithoutExt, Type type)
		{
			string dir = Path.GetDirectoryName(pathWithoutExt), name = Path.GetFileName(pathWithoutExt);
			if (!Directory.Exists(dir))
				return null;
			return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name).OrderBy(f => f, StringComparer.Ordinal)
				.Select(f => LoadFile(f, type ?? typeof(Object))).FirstOrDefault(a => a != null);
		}

		internal static Object LoadFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			bool image = ext == ".png" || ext == ".jpg" || ext == ".jpeg";
			string key = file + (image && type == typeof(Sprite) ? "|sprite" : "");
			Object asset;
			if (!assets.TryGetValue(key, out asset)) {
				if (ext == ".prefab")
					asset = Prefab.Load(file);
				else if (ext == ".txt" || ext == ".json" || ext == ".bytes")
					asset = new TextAsset(File.ReadAllBytes(file));
				else if (ext == ".wav" || ext == ".mp3" || ext == ".ogg")
					asset = AudioClip.FromFile(File.ReadAllBytes(file));
				else if (image && key != file) {
					Texture2D tex = (Texture2D)LoadFile(file, typeof(Texture2D));
					asset = Sprite.Create(tex, new Rect(0f, 0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
				} else if (image) {
					Texture2D tex = new Texture2D(0, 0);
					tex.LoadImage(File.ReadAllBytes(file));
					asset = tex;
				}
				if (asset != null)
					asset.name = Path.GetFileNameWithoutExtension(file);
				assets[key] = asset;
			}
			return asset != null && type.IsInstanceOfType(asset) ? asset : null;
		}
	}
}
