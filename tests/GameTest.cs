// Shared set-up: every test starts from an empty engine, a fresh save folder and the player's scenes.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected static readonly string SaveDir = Path.Combine(Path.GetTempPath(), "party-tests-" + Environment.ProcessId);

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveDir);
		if (Directory.Exists(SaveDir)) Directory.Delete(SaveDir, true);
		Directory.CreateDirectory(SaveDir);
		Engine.Reset();
		Player.Register();
		// The plug-ins' static events outlive a scene, as on a device; a new test starts without old handlers.
		foreach (Type t in new[] { typeof(Soomla.Store.StoreEvents), typeof(TapjoyUnity.Tapjoy), typeof(TapjoyUnity.TJPlacement) })
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		Soomla.Store.SoomlaStore.TestPaid = false;
	}

	// Writes a save (fresh, then edited), starts the game from the Init scene and runs until Main is set up.
	protected static void StartGame(Action<UserSaveData> edit = null, float seconds = 4f)
	{
		UserData.Load();
		if (edit != null) edit(UserData.instance.data);
		UserData.Save();
		Engine.LoadScene("Init");
		Engine.Run(seconds);
	}

	public virtual void Dispose() { Engine.Reset(); }

	// Player commands, as the README's example file uses them.
	protected static void Play(params string[] lines) { foreach (string l in lines) Player.Command(l); }

	protected static GameObject Find(string name) { return GameObject.Find(name); }

	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static string TextOf(string name) { return Get<UnityEngine.UI.Text>(name).text; }

	protected static bool Printed(string part) { return Engine.Output.Any(l => l.Contains(part)); }
}
