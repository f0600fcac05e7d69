// Stands in for Unity's object model: Object (fake null), GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, coroutine handles and the editor attributes the scripts carry.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		string objName = "";
		internal bool destroyed;
		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o == null ? Dead(this) : ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

		/// <summary>
		/// A child or its component marks its whole root tree to be kept, whereas Unity warns that
		/// this works only for root GameObjects.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}
	}

	public class ScriptableObject : Object { }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool template, keep, self = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			template = Engine.templateMode > 0;
			// Every object gets a RectTransform here, where Unity gives a plain Transform to
			// objects that are not UI elements.
			transform = new RectTransform();
			Attach(transform);
			if (!template)
				Engine.all.Add(this);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); }

		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy
		{
			get { return !template && !destroyed && self && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (value == self)
				return;
			self = value;
			Engine.SyncTree(this);
		}

		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			Collect(this, found, includeInactive);
			return found.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> found, bool inactive)
		{
			if (!inactive && !g.activeInHierarchy)
				return;
			found.AddRange(g.comps.OfType<T>());
			foreach (Transform child in g.transform.children)
				Collect(child.gameObject, found, inactive);
		}
		/// <summary>
		/// Inactive objects are searched too, whereas Unity's parameterless GetComponentInParent
		/// finds components only on active GameObjects.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return default(T);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				return transform;
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Sync(c);
			return c;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Engine.SendMessage(this, methodName, value, options);
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Trim('/').Split('/');
			foreach (GameObject g in Engine.all.ToArray()) {
				if (!g.activeInHierarchy || g.name != path[path.Length - 1])
					continue;
				Transform t = g.transform;
				int i = path.Length - 2;
				for (; i >= 0 && t.parent != null && t.parent.name == path[i]; i--)
					t = t.parent;
				if (i < 0 && (!name.StartsWith("/") || t.parent == null))
					return g;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined yields an empty array in this stub, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return Engine.all.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, live, started;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		bool on = true;
		public bool enabled
		{
			get { return on; }
			set {
				if (on == value)
					return;
				on = value;
				Engine.Sync(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine((IEnumerator)Engine.Call(this, methodName, null, false)); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopRoutines(this, c => c.root == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopRoutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopRoutines(this, c => true); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done, stopped;
		internal int waitFrame;
		internal double waitTime = -1;
		internal Coroutine waitOn;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class PropertyAttribute : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public sealed class RangeAttribute : PropertyAttribute
	{
		public RangeAttribute(float min, float max) { }
	}

	public sealed class TooltipAttribute : PropertyAttribute
	{
		public TooltipAttribute(string tooltip) { }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored and nothing is added, whereas Unity's AddComponent also adds each
		/// required component.
		/// </summary>
		public RequireComponent(Type type) { }
	}
}
