// Stands in for Unity's Application, Time, Debug, Input, Screen, SystemInfo, PlayerPrefs and RuntimePlatform.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

	public static class Time
	{
		public static float time { get { return (float)Engine.now; } }
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log("[Log] ", message); }
		public static void LogWarning(object message) { Engine.Log("[Warning] ", message); }
		public static void LogError(object message) { Engine.Log("[Error] ", message); }
	}

	public static class Input
	{
		internal static bool down;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
		public static bool GetMouseButton(int button) { return button == 0 && down; }
	}

	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;
		public static bool fullScreen { get; set; } = true;
		public static void SetResolution(int width, int height, bool fullscreen)
		{
			Screen.width = width;
			Screen.height = height;
			fullScreen = fullscreen;
		}
		internal static void Reset() { SetResolution(640, 1136, true); }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier
		{
			// The id comes from UNITY_DEVICE_ID or a fixed default, so runs without that variable
			// share one id, while Unity derives it from the device.
			get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? "standin-device-0001"; }
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";
		public static int targetFrameRate { get; set; } = -1;

		public static void LoadLevel(string name) { Engine.pendingLoad = name; }
		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// Only prints the URL; Unity opens it in the browser.
		/// </summary>
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }

		public static RuntimePlatform platform
		{
			get {
				RuntimePlatform p;
				return Enum.TryParse(Environment.GetEnvironmentVariable("UNITY_PLATFORM"), true, out p) ? p : RuntimePlatform.Android;
			}
		}

		public static string persistentDataPath
		{
			get {
				string dir = Path.GetFullPath(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH") ?? "save");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}

		public static void CaptureScreenshot(string filename)
		{
			string file = Path.Combine(persistentDataPath, filename);
			// Writes a blank image of the screen's size instead of the rendered frame that Unity
			// captures.
			File.WriteAllBytes(file, BlankPng(Screen.width, Screen.height));
			Engine.Print("CaptureScreenshot " + file);
		}

		static byte[] BlankPng(int w, int h)
		{
			MemoryStream z = new MemoryStream();
			using (ZLibStream zs = new ZLibStream(z, CompressionLevel.Optimal))
				zs.Write(new byte[(w * 3 + 1) * h]);
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Action<string, byte[]> chunk = (type, data) => {
				byte[] td = new byte[data.Length + 4];
				Encoding.ASCII.GetBytes(type).CopyTo(td, 0);
				data.CopyTo(td, 4);
				png.Write(BigEndian((uint)data.Length));
				png.Write(td);
				uint c = 0xffffffff;
				foreach (byte b in td) {
					c ^= b;
					for (int k = 0; k < 8; k++)
						c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
				png.Write(BigEndian(~c));
			};
			byte[] ihdr = new byte[13];
			BigEndian((uint)w).CopyTo(ihdr, 0);
			BigEndian((uint)h).CopyTo(ihdr, 4);
			ihdr[8] = 8;
			ihdr[9] = 2;
			chunk("IHDR", ihdr);
			chunk("IDAT", z.ToArray());
			chunk("IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(uint v) { return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
	}

	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
		}

		static Store data;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }
		static Store D
		{
			get {
				if (data == null)
					data = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
				return data;
			}
		}
		internal static void Reload() { data = null; }

		public static string GetString(string key, string defaultValue = "") { string v; return D.Strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { int v; return D.Ints.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Each set writes the whole JSON file at once, while Unity keeps changes in memory until
		/// Save is called or the application quits.
		/// </summary>
		public static void SetString(string key, string value) { D.Strings[key] = value; Save(); }
		public static void SetInt(string key, int value) { D.Ints[key] = value; Save(); }
		public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(D)); }
	}
}
