// Stands in for Unity's player loop: the host surface (scenes, frames, taps, pause/quit, reset) and the
// lifecycle of objects, components and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static float FrameStep = ReadFrameStep();
		public static bool QuitRequested;
		public static readonly List<string> Output = new List<string>();
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> GuiLabels = new List<string>();
		public static string ResourcesRoot { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }
		public static string ServerRoot
		{
			get { return Environment.GetEnvironmentVariable("UNITY_SERVER_ROOT") ?? Path.Combine(AppContext.BaseDirectory, "server"); }
		}
		public static IEnumerable<GameObject> Objects { get { return all.ToArray(); } }

		internal static readonly List<GameObject> all = new List<GameObject>();
		internal static int templateMode, defer, frame;
		internal static double now;
		internal static string pendingLoad;
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Queue<Vector2> taps = new Queue<Vector2>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		static float ReadFrameStep()
		{
			float step;
			return float.TryParse(Environment.GetEnvironmentVariable("UNITY_FRAME_STEP"), NumberStyles.Float, CultureInfo.InvariantCulture, out step) && step > 0 ? step : 1f / 30f;
		}

		public static void Print(string line)
		{
			Console.WriteLine(line);
			Output.Add(line);
		}

		internal static void Log(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Logs.Add(line);
			if (Environment.GetEnvironmentVariable("UNITY_LOG") == "1")
				Console.Error.WriteLine(line);
		}

		static void LogException(Exception ex)
		{
			while (ex is TargetInvocationException && ex.InnerException != null)
				ex = ex.InnerException;
			Logs.Add("[Error] " + ex);
			Console.Error.WriteLine("[Error] " + ex);
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>
		/// The scene is torn down and rebuilt within this call, whereas Unity's LoadScene finishes
		/// the load in the next frame.
		/// </summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && g.transform.parent == null && !g.keep)
					Kill(g);
			doomed.RemoveAll(d => d.Key.destroyed);
			Application.loadedLevelName = name;
			defer++;
			try { build(); }
			catch (Exception ex) { LogException(ex); }
			finally { defer--; }
			foreach (GameObject g in all.ToArray())
				foreach (Component c in g.comps.ToArray())
					Sync(c);
		}

		public static void Frame()
		{
			frame++;
			// Time advances by the fixed FrameStep times timeScale, not by measured real time as
			// in Unity.
			Time.deltaTime = FrameStep * Time.timeScale;
			now += Time.deltaTime;
			Input.down = taps.Count > 0;
			if (Input.down)
				Input.mousePosition = taps.Dequeue();
			for (int pass = 0; pass < 10; pass++) {
				Component[] fresh = Live().Where(c => !c.started).ToArray();
				if (fresh.Length == 0)
					break;
				foreach (Component c in fresh) {
					if (!c.live || c.started)
						continue;
					c.started = true;
					IEnumerator e = Call(c, "Start", null, false) as IEnumerator;
					if (e != null && c is MonoBehaviour)
						StartRoutine((MonoBehaviour)c, e);
				}
			}
			if (Input.down)
				MouseClick(Input.mousePosition);
			// No FixedUpdate pass runs here, unlike in Unity's player loop.
			Pass("Update");
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && !c.stopped && c.waitOn == null && frame >= c.waitFrame && now + 1e-6 >= c.waitTime)
					Step(c);
			routines.RemoveAll(c => c.done || c.stopped);
			Pass("LateUpdate");
			GuiLabels.Clear();
			Pass("OnGUI");
			foreach (KeyValuePair<Object, double> d in doomed.ToArray()) {
				if (d.Value <= now + 1e-6) {
					doomed.Remove(d);
					DestroyNow(d.Key);
				}
			}
			if (pendingLoad != null) {
				string level = pendingLoad;
				pendingLoad = null;
				LoadScene(level);
			}
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / FrameStep - 1e-4); n > 0; n--)
				Frame();
		}

		public static void Tap(Vector2 screen) { taps.Enqueue(screen); }
		public static void TapWorld(Vector3 world) { Tap(Camera.main.WorldToScreenPoint(world)); }

		public static void Pause() { Broadcast("OnApplicationPause", true); }
		public static void Resume() { Broadcast("OnApplicationPause", false); }
		public static void Quit() { Broadcast("OnApplicationQuit", null); }

		public static void Reset()
		{
			foreach (GameObject g in all.ToArray())
				if (!g.destroyed && g.transform.parent == null)
					Kill(g);
			all.Clear();
			routines.Clear();
			doomed.Clear();
			taps.Clear();
			assets.Clear();
			Output.Clear();
			Logs.Clear();
			GuiLabels.Clear();
			pendingLoad = null;
			QuitRequested = false;
			now = 0;
			frame = defer = templateMode = 0;
			Time.timeScale = 1f;
			Time.deltaTime = 0f;
			Input.down = false;
			Input.mousePosition = Vector3.zero;
			Application.loadedLevelName = "";
			Application.targetFrameRate = -1;
			Screen.Reset();
			PlayerPrefs.Reload();
			Random.Reseed();
		}

		static IEnumerable<Component> Live()
		{
			return all.ToArray().SelectMany(g => g.comps.ToArray()).Where(c => c.live && !c.destroyed);
		}

		static void Pass(string method)
		{
			foreach (Component c in Live().ToArray())
				if (c.live && c.started && !c.destroyed)
					Call(c, method, null, false);
		}

		static void Broadcast(string method, object arg)
		{
			foreach (GameObject g in all.ToArray())
				if (g.activeInHierarchy)
					foreach (Component c in g.comps.ToArray())
						if (c.awoken && !c.destroyed)
							Call(c, method, arg, arg != null);
		}

		/// <summary>
		/// A tap counts as a press and a release in the same frame, so only OnMouseUpAsButton is
		/// sent, whereas Unity also sends OnMouseDown and OnMouseUp.
		/// </summary>
		static void MouseClick(Vector3 screen)
		{
			GameObject hit = null;
			foreach (GameObject g in all.ToArray()) {
				if (!g.activeInHierarchy)
					continue;
				foreach (Behaviour b in g.GetComponents<Behaviour>()) {
					MethodInfo m = b.enabled ? b.GetType().GetMethod("HitTest", new[] { typeof(Vector3) }) : null;
					if (m != null && (bool)m.Invoke(b, new object[] { screen }))
						hit = g;
				}
			}
			if (hit == null && Camera.main != null) {
				Collider2D col = Physics2D.OverlapPoint(Camera.main.ScreenToWorldPoint(screen));
				hit = col == null ? null : col.gameObject;
			}
			if (hit != null)
				hit.SendMessage("OnMouseUpAsButton", null, SendMessageOptions.DontRequireReceiver);
		}

		static MethodInfo Method(Type type, string name, int args)
		{
			string key = type.FullName + ":" + name + ":" + args;
			MethodInfo found;
			if (methods.TryGetValue(key, out found))
				return found;
			for (Type t = type; found == null && t != null && t != typeof(Component); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args);
			return methods[key] = found;
		}

		internal static object Call(Component c, string name, object arg, bool hasArg)
		{
			MethodInfo m = Method(c.GetType(), name, hasArg ? 1 : 0);
			if (m == null)
				return null;
			try { return m.Invoke(c, hasArg ? new[] { Coerce(arg, m.GetParameters()[0].ParameterType, null) } : null); }
			catch (Exception ex) { LogException(ex); return null; }
		}

		internal static void SendMessage(GameObject g, string name, object value, SendMessageOptions options)
		{
			bool received = false;
			if (g.activeInHierarchy) {
				foreach (Component c in g.comps.ToArray()) {
					if (!(c is MonoBehaviour) || c.destroyed)
						continue;
					MethodInfo m = Method(c.GetType(), name, value != null ? 1 : 0) ?? Method(c.GetType(), name, value != null ? 0 : 1);
					if (m == null)
						continue;
					received = true;
					Call(c, name, m.GetParameters().Length == 1 ? value : null, m.GetParameters().Length == 1);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static void Sync(Component c)
		{
			if (c.destroyed || c.go == null || c.go.template)
				return;
			bool act = c.go.activeInHierarchy;
			if (act && !c.awoken) {
				if (defer > 0)
					return;
				c.awoken = true;
				Call(c, "Awake", null, false);
				if (c.destroyed)
					return;
				act = c.go.activeInHierarchy;
			}
			Behaviour b = c as Behaviour;
			bool want = act && c.awoken && (b == null || b.enabled);
			if (want != c.live) {
				c.live = want;
				Call(c, want ? "OnEnable" : "OnDisable", null, false);
			}
			if (!act && c is MonoBehaviour)
				StopRoutines((MonoBehaviour)c, r => true);
		}

		internal static void SyncTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				Sync(c);
			foreach (Transform t in g.transform.children.ToArray())
				SyncTree(t.gameObject);
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!ReferenceEquals(obj, null))
				doomed.Add(new KeyValuePair<Object, double>(obj, now + t));
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed)
				return;
			GameObject g = obj as GameObject;
			Component c = obj as Component;
			if (g != null) {
				Transform p = g.transform.parent;
				Kill(g);
				if (p != null)
					p.children.Remove(g.transform);
			} else if (c is Transform) {
				Debug.LogError("Destroying the transform component is not permitted.");
			} else if (c != null) {
				KillComponent(c);
				c.go.comps.Remove(c);
			} else {
				obj.destroyed = true;
			}
		}

		static void Kill(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				KillComponent(c);
			foreach (Transform t in g.transform.children.ToArray())
				Kill(t.gameObject);
			g.destroyed = true;
			all.Remove(g);
		}

		static void KillComponent(Component c)
		{
			if (c.live) {
				c.live = false;
				Call(c, "OnDisable", null, false);
			}
			if (c.awoken)
				Call(c, "OnDestroy", null, false);
			c.destroyed = true;
			if (c is MonoBehaviour)
				StopRoutines((MonoBehaviour)c, r => true);
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
				throw new NullReferenceException("routine is null");
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine };
			c.stack.Push(routine);
			routines.Add(c);
			Step(c);
			return c;
		}

		internal static void StopRoutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in routines)
				if (c.owner == owner && which(c))
					c.stopped = true;
		}

		// A yielded IEnumerator runs nested; anything else not known here (null, an int, a WWW) resumes next frame.
		static void Step(Coroutine c)
		{
			while (!c.done && !c.stopped) {
				IEnumerator e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { LogException(ex); more = false; c.stack.Clear(); c.stack.Push(e); }
				if (c.stopped)
					return;
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count > 0)
						continue;
					c.done = true;
					foreach (Coroutine w in routines.ToArray())
						if (w.waitOn == c && !w.stopped) {
							w.waitOn = null;
							Step(w);
						}
					return;
				}
				object y = e.Current;
				c.waitFrame = frame + 1;
				c.waitTime = -1;
				WaitForSeconds wait = y as WaitForSeconds;
				Coroutine sub = y as Coroutine;
				if (wait != null)
					c.waitTime = now + wait.seconds;
				else if (sub != null && !sub.done)
					c.waitOn = sub;
				else if (sub != null)
					continue;
				else if (y is IEnumerator) {
					c.stack.Push((IEnumerator)y);
					continue;
				}
				return;
			}
		}

		internal static Object Instantiate(Object original)
		{
			if (!original)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) {
				// An asset that is not a GameObject gets a shallow MemberwiseClone, so its lists
				// and arrays stay shared with the original, whereas Unity's Instantiate copies the
				// serialized data into new containers.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject clone;
			defer++;
			try { clone = Prefab.Clone(src, map); }
			finally { defer--; }
			clone.name = src.name + "(Clone)";
			if (defer == 0)
				SyncTree(clone);
			return (Object)map[original];
		}
	}
}
