// Stands in for the Parse cloud service (sign-in and cloud copy of the save): one file per player id in a local folder.
using System;
using System.IO;
using UnityEngine;

namespace Parse
{
	public static class ParseCloud
	{
		public static string CurrentUser { get; private set; }

		public static string Root {
			get {
				string root = Environment.GetEnvironmentVariable("UNITY_PARSE_ROOT");
				if (string.IsNullOrEmpty(root))
					root = Path.Combine(Application.persistentDataPath, "parse");
				Directory.CreateDirectory(root);
				return root;
			}
		}

		static string FileOf(string id) { return Path.Combine(Root, id + ".bytes"); }

		public static bool SignIn(string id)
		{
			CurrentUser = id;
			Debug.Log("Parse: signed in " + id);
			return true;
		}

		public static byte[] Load(string id)
		{
			string file = FileOf(id);
			return File.Exists(file) ? File.ReadAllBytes(file) : null;
		}

		public static void Save(string id, byte[] bytes)
		{
			File.WriteAllBytes(FileOf(id), bytes);
		}

		public static void Delete(string id)
		{
			File.Delete(FileOf(id));
		}
	}
}
