// Stands in for Unity's prefab assets and serialization: JSON prefab files become inactive template trees,
// Instantiate copies a tree with its serialized fields, SetMember sets a field or property by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static partial class Engine
	{
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static void SetMember(object target, string name, object value) { Assign(target, name, value, null); }

		internal static void Assign(object target, string name, object value, GameObject root)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(name, Declared);
				PropertyInfo p = f == null ? t.GetProperty(name, Declared) : null;
				if (f == null && (p == null || !p.CanWrite))
					continue;
				try {
					if (f != null)
						f.SetValue(target, Coerce(value, f.FieldType, root));
					else
						p.SetValue(target, Coerce(value, p.PropertyType, root));
				} catch (Exception ex) {
					Debug.LogError("Cannot set " + target.GetType().Name + "." + name + ": " + ex.Message);
				}
				return;
			}
			Debug.LogError(target.GetType().Name + " has no member " + name);
		}

		internal static object Coerce(object v, Type t, GameObject root)
		{
			if (v is JsonElement) {
				JsonElement j = (JsonElement)v;
				switch (j.ValueKind) {
				case JsonValueKind.String: v = j.GetString(); break;
				case JsonValueKind.Number: v = j.GetDouble(); break;
				case JsonValueKind.True:
				case JsonValueKind.False: v = j.GetBoolean(); break;
				case JsonValueKind.Array: v = j.EnumerateArray().Cast<object>().ToList(); break;
				case JsonValueKind.Object:
					object o = New(t);
					foreach (JsonProperty p in j.EnumerateObject())
						Assign(o, p.Name, p.Value, root);
					return o;
				default: v = null; break;
				}
			}
			if (v == null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			if (t.IsInstanceOfType(v))
				return v;
			string s = v as string;
			if (s != null && t.IsEnum)
				return Enum.Parse(t, s, true);
			if (s != null && (typeof(Object).IsAssignableFrom(t) || t.IsInterface)) {
				Transform at = root == null ? null : s == "" ? root.transform : root.transform.Find(s);
				if (at != null)
					return t == typeof(GameObject) ? at.gameObject : (object)at.gameObject.GetComponent(t);
				return t.IsInterface ? null : Resources.Load(s, t);
			}
			IList list = v as IList;
			if (list != null) {
				Func<int, float, float> f = (i, d) => i < list.Count ? (float)Coerce(list[i], typeof(float), null) : d;
				if (t == typeof(Vector2))
					return new Vector2(f(0, 0f), f(1, 0f));
				if (t == typeof(Vector3))
					return new Vector3(f(0, 0f), f(1, 0f), f(2, 0f));
				if (t == typeof(Color))
					return new Color(f(0, 0f), f(1, 0f), f(2, 0f), f(3, 1f));
				if (t == typeof(Rect))
					return new Rect(f(0, 0f), f(1, 0f), f(2, 0f), f(3, 0f));
				if (t.IsArray) {
					Array a = Array.CreateInstance(t.GetElementType(), list.Count);
					for (int i = 0; i < list.Count; i++)
						a.SetValue(Coerce(list[i], t.GetElementType(), root), i);
					return a;
				}
				if (typeof(IList).IsAssignableFrom(t) && t.IsGenericType) {
					IList l = (IList)Activator.CreateInstance(t);
					foreach (object x in list)
						l.Add(Coerce(x, t.GetGenericArguments()[0], root));
					return l;
				}
			}
			if (t.IsEnum)
				return Enum.ToObject(t, System.Convert.ToInt64(v, CultureInfo.InvariantCulture));
			return System.Convert.ChangeType(v, Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
		}

		internal static object New(Type t)
		{
			return t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
			found = AppDomain.CurrentDomain.GetAssemblies().Where(Ours).OrderBy(a => a.GetName().Name == "Assembly-CSharp" ? 0 : 1)
				.SelectMany(a => a.GetTypes()).FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (x.Name == name || x.FullName == name));
			return types[name] = found;
		}

		internal static bool Ours(Assembly a) { return a == typeof(Object).Assembly || a.GetReferencedAssemblies().Any(r => r.Name == "Stubs"); }

	}

	static class Prefab
	{
		internal static GameObject Load(string file)
		{
			JsonDocument doc;
			try { doc = JsonDocument.Parse(File.ReadAllText(file), new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip }); }
			catch (Exception ex) { Debug.LogError("Prefab " + file + ": " + ex.Message); return null; }
			using (doc) {
				Engine.templateMode++;
				try {
					List<KeyValuePair<Component, JsonElement>> sets = new List<KeyValuePair<Component, JsonElement>>();
					GameObject root = Build(doc.RootElement, null, sets);
					foreach (KeyValuePair<Component, JsonElement> s in sets)
						foreach (JsonProperty p in s.Value.EnumerateObject())
							if (p.Name != "type")
								Engine.Assign(s.Key, p.Name, p.Value, root);
					return root;
				} finally {
					Engine.templateMode--;
				}
			}
		}

		static GameObject Build(JsonElement e, Transform parent, List<KeyValuePair<Component, JsonElement>> sets)
		{
			JsonElement v;
			GameObject g = new GameObject(e.TryGetProperty("name", out v) ? v.GetString() : "GameObject");
			if (e.TryGetProperty("tag", out v))
				g.tag = v.GetString();
			if (e.TryGetProperty("active", out v))
				g.self = v.GetBoolean();
			if (parent != null)
				g.transform.SetParent(parent, false);
			if (e.TryGetProperty("components", out v)) {
				foreach (JsonElement c in v.EnumerateArray()) {
					string name = c.GetProperty("type").GetString();
					Type t = Engine.FindType(name);
					if (t == null)
						Debug.LogError("Prefab component type not found: " + name);
					else
						sets.Add(new KeyValuePair<Component, JsonElement>(g.AddComponent(t), c));
				}
			}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray())
					Build(c, g.transform, sets);
			return g;
		}

		internal static GameObject Clone(GameObject src, Dictionary<object, object> map)
		{
			GameObject g = CloneTree(src, null, map);
			foreach (KeyValuePair<object, object> kv in map.ToArray())
				if (kv.Key is Component && !(kv.Key is Transform))
					CopyFields(kv.Key, kv.Value, typeof(Component), map);
			return g;
		}

		// Copies what Unity would serialize (values, strings, object references, arrays and lists of them,
		// serializable classes); dictionaries, delegates and other state keep the fresh instance's own.
		static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
		{
			for (Type t = from.GetType(); t != stop && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Copyable(f.FieldType) && !f.IsDefined(typeof(NonSerializedAttribute)))
						f.SetValue(to, Dup(f.GetValue(from), map));
		}

		static bool Copyable(Type t)
		{
			if (t.IsArray)
				return Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Copyable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsClass && !typeof(Delegate).IsAssignableFrom(t)
				&& (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false) && Engine.Ours(t.Assembly));
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, self = src.self };
			RectTransform a = (RectTransform)src.transform, b = (RectTransform)g.transform;
			map[src] = g;
			map[a] = b;
			b.localPosition = parent == null ? a.position : a.localPosition;
			b.localRotation = parent == null ? a.rotation : a.localRotation;
			b.localScale = a.localScale;
			b.sizeDelta = a.sizeDelta;
			if (parent != null) {
				b.parentT = parent;
				parent.children.Add(b);
			}
			foreach (Component c in src.comps) {
				if (c is Transform)
					continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				g.Attach(d);
				map[c] = d;
			}
			foreach (Transform child in a.children)
				CloneTree(child.gameObject, b, map);
			return g;
		}

		static object Dup(object v, Dictionary<object, object> map)
		{
			object m;
			if (v == null)
				return null;
			if (map.TryGetValue(v, out m))
				return m;
			if (v is Object || v is string || v.GetType().IsValueType)
				return v;
			IList a = v as IList, b;
			if (a is Array)
				b = Array.CreateInstance(v.GetType().GetElementType(), a.Count);
			else
				b = a != null ? (IList)Activator.CreateInstance(v.GetType()) : null;
			if (b == null) {
				object c = Engine.New(v.GetType());
				// Recording the copy in map means two fields that share one plain object also
				// share its copy, whereas Unity serializes such classes by value and gives each
				// field its own copy.
				map[v] = c;
				CopyFields(v, c, typeof(object), map);
				return c;
			}
			map[v] = b;
			for (int i = 0; i < a.Count; i++)
				if (b is Array)
					b[i] = Dup(a[i], map);
				else
					b.Add(Dup(a[i], map));
			return b;
		}
	}
}
