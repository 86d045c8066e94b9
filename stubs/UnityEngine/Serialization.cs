// Stand-in for Unity's serializer (UnityEngine): the fields a new component starts with, Instantiate's
// deep copy, JsonUtility through System.Text.Json, and the helper that sets a private [SerializeField].
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Serialization
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>The fields Unity serializes: public or [SerializeField], not static, const, readonly or [NonSerialized].</summary>
		internal static IEnumerable<FieldInfo> Fields(Type t)
		{
			var chain = new List<Type>();
			for (var x = t; x != null && x != typeof(object); x = x.BaseType) chain.Insert(0, x);
			return chain.SelectMany(x => x.GetFields(All)).Where(f => !f.IsInitOnly && !f.IsNotSerialized
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType));
		}

		static bool IsEngineType(Type t) => t.Namespace != null && (t.Namespace.StartsWith("UnityEngine") || t.Namespace == "TMPro");
		internal static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType()) && !t.GetElementType().IsArray;
			// A list of lists or of arrays counts as serializable here, whereas Unity does not
			// serialize nested collections.
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			if (t.IsValueType && IsEngineType(t)) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericTypeDefinition;
		}

		/// <summary>As Unity's deserializer leaves a new object: lists and arrays empty, strings "", serializable classes made.</summary>
		public static void InitFields(object o, int depth = 0)
		{
			// Depth 8 returns at once, so an object created at the eighth level of nesting keeps
			// null fields here, while Unity's serializer goes down ten levels.
			if (depth > 7 || o == null) return;
			foreach (var f in Fields(o.GetType()))
			{
				var t = f.FieldType;
				if (f.GetValue(o) != null || t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
				if (t == typeof(string)) f.SetValue(o, "");
				else if (t.IsArray) f.SetValue(o, Array.CreateInstance(t.GetElementType(), 0));
				else if (t.IsGenericType) f.SetValue(o, Activator.CreateInstance(t));
				else if (t.GetConstructor(Type.EmptyTypes) != null || t.IsValueType)
				{
					var v = Activator.CreateInstance(t);
					InitFields(v, depth + 1);
					f.SetValue(o, v);
				}
			}
		}

		/// <summary>Sets a field, private [SerializeField] ones too, as the Inspector does.</summary>
		public static void Set(object o, string field, object value)
		{
			for (var t = o.GetType(); t != null; t = t.BaseType)
			{
				var f = t.GetField(field, All);
				if (f != null) { f.SetValue(o, value); return; }
			}
			throw new MissingFieldException(o.GetType().Name, field);
		}

		// ---- Instantiate ----
		internal static object Copy(object v, Dictionary<Object, Object> map, int depth = 0)
		{
			switch (v)
			{
				case null: return null;
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case string _: return v;
				case Delegate d: return Remap(d, map);
			}
			var t = v.GetType();
			// Past depth 7 a value is returned as it is, so a deeply nested serializable instance
			// is shared between the original and the clone rather than copied as Unity does down
			// to its ten-level limit.
			if (t.IsPrimitive || t.IsEnum || depth > 7) return v;
			if (v is Array a)
			{
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map, depth + 1), i);
				return n;
			}
			if (v is IList l && t.IsGenericType)
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var e in l) n.Add(Copy(e, map, depth + 1));
				return n;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
			var c = t.IsValueType ? v : (t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));
			foreach (var f in t.IsValueType || IsEngineType(t) ? AllFields(t) : Fields(t)) f.SetValue(c, Copy(f.GetValue(v), map, depth + 1));
			return c;
		}
		static Delegate Remap(Delegate d, Dictionary<Object, Object> map)
		{
			var parts = d.GetInvocationList();
			if (parts.Length > 1) return Delegate.Combine(parts.Select(p => Remap(p, map)).ToArray());
			return d.Target is Object o && map.TryGetValue(o, out var m) ? Delegate.CreateDelegate(d.GetType(), m, d.Method) : d;
		}
		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (var x = t; x != null && x != typeof(object); x = x.BaseType)
				foreach (var f in x.GetFields(All)) if (!f.IsInitOnly && !f.IsNotSerialized) yield return f;
		}

		/// <summary>Fields copied by Instantiate: all of an engine component's, the serialized ones of a script.</summary>
		internal static IEnumerable<FieldInfo> CloneFields(Type t) =>
			AllFields(t).Where(f => f.DeclaringType != typeof(Object) && (IsEngineType(f.DeclaringType) || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)));

		// ---- JSON ----
		internal static void Write(Utf8JsonWriter w, object v, Type t)
		{
			if (v == null) { if (t == typeof(string)) w.WriteStringValue(""); else w.WriteNullValue(); return; }
			switch (v)
			{
				case string s: w.WriteStringValue(s); return;
				case bool b: w.WriteBooleanValue(b); return;
				case float f: if (float.IsFinite(f)) w.WriteNumberValue(f); else w.WriteStringValue(f.ToString(System.Globalization.CultureInfo.InvariantCulture)); return;
				case double d: if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteStringValue(d.ToString(System.Globalization.CultureInfo.InvariantCulture)); return;
				case Enum e: w.WriteNumberValue(Convert.ToInt64(e)); return;
				case Object o: w.WriteStartObject(); w.WriteNumber("instanceID", o.GetInstanceID()); w.WriteEndObject(); return;
			}
			if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToDecimal(v)); return; }
			if (v is IList l)
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				w.WriteStartArray();
				foreach (var e in l) Write(w, e, et);
				w.WriteEndArray();
				return;
			}
			w.WriteStartObject();
			foreach (var f in Fields(t)) { w.WritePropertyName(f.Name); Write(w, f.GetValue(v), f.FieldType); }
			w.WriteEndObject();
		}

		internal static object Read(JsonElement e, Type t)
		{
			if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : "";
			if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True;
			if (t == typeof(float)) return e.ValueKind == JsonValueKind.String ? float.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetSingle();
			if (t == typeof(double)) return e.ValueKind == JsonValueKind.String ? double.Parse(e.GetString(), System.Globalization.CultureInfo.InvariantCulture) : e.GetDouble();
			if (t.IsEnum) return Enum.ToObject(t, e.GetInt64());
			if (t.IsPrimitive) return Convert.ChangeType(e.GetDecimal(), t);
			if (typeof(Object).IsAssignableFrom(t)) return null;
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				var items = e.ValueKind == JsonValueKind.Array ? e.EnumerateArray().Select(x => Read(x, et)).ToList() : new List<object>();
				if (t.IsArray) { var a = Array.CreateInstance(et, items.Count); for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i); return a; }
				var list = (IList)Activator.CreateInstance(t);
				foreach (var x in items) list.Add(x);
				return list;
			}
			if (e.ValueKind != JsonValueKind.Object) return null;
			var o = Activator.CreateInstance(t);
			foreach (var f in Fields(t))
				if (e.TryGetProperty(f.Name, out var p)) f.SetValue(o, Read(p, f.FieldType));
			return o;
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			if (obj == null) return "";
			var ms = new System.IO.MemoryStream();
			using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
				Serialization.Write(w, obj, obj.GetType());
			return Encoding.UTF8.GetString(ms.ToArray());
		}
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type t)
		{
			using var doc = JsonDocument.Parse(json);
			return Serialization.Read(doc.RootElement, t);
		}
	}

	/// <summary>Instantiate: clones a whole hierarchy and points references inside it at the clones.</summary>
	internal static class Clone
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? at)
		{
			// Field values are assigned without copying, so a list, array or serializable class
			// field is shared by the original and the clone, whereas Unity's Instantiate gives the
			// new ScriptableObject its own copy of that data.
			if (original is ScriptableObject so) { var n = (Object)Activator.CreateInstance(so.GetType()); foreach (var f in Serialization.CloneFields(so.GetType())) f.SetValue(n, f.GetValue(so)); n.name = so.name + "(Clone)"; return n; }
			if (original is Material mat) return new Material(mat);
			var srcGo = original is GameObject g ? g : ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			Engine.loading++;
			GameObject root;
			try
			{
				root = Make(srcGo, map);
				foreach (var pair in map.ToList())
					if (pair.Key is Component sc && !(sc is Transform))
						foreach (var f in Serialization.CloneFields(sc.GetType())) f.SetValue(pair.Value, Serialization.Copy(f.GetValue(sc), map));
				root.name = srcGo.name + "(Clone)";
				root.transform.SetParent(parent, false);
				if (at.HasValue) { root.transform.position = at.Value.pos; root.transform.rotation = at.Value.rot; }
				else if (worldStays && parent != null) { root.transform.position = srcGo.transform.position; root.transform.rotation = srcGo.transform.rotation; }
			}
			finally { Engine.loading--; }
			if (root.Live) Engine.Activate(root);
			return original is GameObject ? root : map[original];
		}

		static GameObject Make(GameObject src, Dictionary<Object, Object> map)
		{
			var types = src.components.Where(c => !c.destroyed).Select(c => c.GetType()).ToArray();
			var n = new GameObject(src.name, types.Take(1).ToArray());
			n.layer = src.layer; n.tag = src.tag; n.activeSelfFlag = src.activeSelfFlag;
			map[src] = n;
			map[src.transform] = n.transform;
			n.transform.localPosition = src.transform.localPosition;
			n.transform.localRotation = src.transform.localRotation;
			n.transform.localScale = src.transform.localScale;
			if (src.transform is RectTransform rs) ((RectTransform)n.transform).sizeDelta = rs.sizeDelta;
			foreach (var c in src.components.Where(c => !c.destroyed && !(c is Transform)))
			{
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.go = n;
				if (c is Behaviour b) ((Behaviour)nc).enabledFlag = b.enabledFlag;
				n.components.Add(nc);
				Engine.Register(nc);
				map[c] = nc;
			}
			foreach (var ch in src.transform.children)
			{
				var cn = Make(ch.gameObject, map);
				cn.transform.parentT = n.transform;
				n.transform.children.Add(cn.transform);
			}
			return n;
		}
	}
}
