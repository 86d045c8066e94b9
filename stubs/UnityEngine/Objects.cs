// Stand-in for Unity's scene objects (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform, RectTransform. Lifecycle by name as Unity calls it; the frame loop is in Engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int id = ++nextId;
		static int nextId;
		string objName = "";

		public virtual string name { get => objName; set => objName = value; }
		public int GetInstanceID() => id;

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;
		public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && destroyed);
		public override int GetHashCode() => id;
		public override string ToString() => $"{name} ({GetType().Name})";

		public static T Instantiate<T>(T original) where T : Object => (T)Clone.Instantiate(original, null, false, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone.Instantiate(original, parent, false, null);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Clone.Instantiate(original, parent, worldPositionStays, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone.Instantiate(original, null, true, (position, rotation));
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone.Instantiate(original, parent, true, (position, rotation));
		public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static T FindObjectOfType<T>() where T : Object => Engine.SceneComponents(false).OfType<T>().FirstOrDefault();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		[NonSerialized] internal bool activeSelfFlag = true;
		[NonSerialized] internal bool prefab;
		public int layer;
		/// <summary>
		/// Any string is accepted as a tag here, whereas Unity throws when a tag not defined in its
		/// tag list is assigned and reports an error when CompareTag is given one.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Engine.Register(this);
			AddComponentInternal(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
			foreach (var t in types) if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => activeSelfFlag;
		public bool activeInHierarchy => !destroyed && activeSelfFlag && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		internal bool InScene => !destroyed && !prefab && (transform.parent == null || transform.parent.gameObject.InScene);
		internal bool Live => InScene && activeInHierarchy;

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = Live;
			if (!value && was) Engine.Deactivate(this);
			activeSelfFlag = value;
			if (value && Live) Engine.Activate(this);
		}

		public bool CompareTag(string t) => tag == t;
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1 })
					if (req != null && GetComponent(req) == null) AddComponent(req);
			if (t == typeof(RectTransform) && !(components[0] is RectTransform))
			{
				var old = transform;
				var rt = new RectTransform();
				rt.CopyFrom(old);
				components[0] = rt;
				rt.go = this;
				return rt;
			}
			var c = AddComponentInternal(t);
			if (Engine.loading == 0 && Live) Engine.Wake(c);
			return c;
		}
		Component AddComponentInternal(Type t)
		{
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			Serialization.InitFields(c);
			components.Add(c);
			Engine.Register(c);
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => !c.destroyed && t.IsInstanceOfType(c));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject g, List<T> list, bool inactive)
		{
			if (!inactive && !g.activeInHierarchy) return;
			list.AddRange(g.components.Where(c => !c.destroyed).OfType<T>());
			foreach (var ch in g.transform.children) Collect(ch.gameObject, list, inactive);
		}
		/// <summary>
		/// Inactive objects are searched too in this stub, whereas Unity's GetComponentInParent
		/// without includeInactive skips GameObjects that are inactive.
		/// </summary>
		public T GetComponentInParent<T>()
		{
			for (var t = transform; t != null; t = t.parent)
			{
				var c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default;
		}
		internal string Path => transform.parent == null ? name : transform.parent.gameObject.Path + "/" + name;
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.CompareTag(t);
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type t) => go.GetComponent(t);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
		internal virtual void CopyFrom(Component other) { }
	}

	public class Behaviour : Component
	{
		[NonSerialized] internal bool enabledFlag = true;
		[NonSerialized] internal bool awoken, onEnabled, started;
		public bool enabled
		{
			get => enabledFlag;
			set
			{
				if (enabledFlag == value) return;
				enabledFlag = value;
				if (awoken && go.Live)
				{
					if (value && !onEnabled) { onEnabled = true; Engine.Call(this, "OnEnable"); }
					else if (!value && onEnabled) { onEnabled = false; Engine.Call(this, "OnDisable"); }
				}
			}
		}
		public bool isActiveAndEnabled => enabledFlag && go != null && go.Live;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
		public void StopCoroutine(Coroutine c) => Engine.StopCoroutine(this, c, null);
		public void StopCoroutine(IEnumerator e) => Engine.StopCoroutine(this, null, e);
		public void StopAllCoroutines() => Engine.StopCoroutines(this);
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRot = Quaternion.identity;
		Vector3? eulerHint;
		public Vector3 localScale = Vector3.one;

		internal override void CopyFrom(Component o)
		{
			var t = (Transform)o;
			localPosition = t.localPosition; localRot = t.localRot; eulerHint = t.eulerHint; localScale = t.localScale;
			parentT = t.parentT; children = t.children;
			if (parentT != null) parentT.children[parentT.children.IndexOf(t)] = this;
			foreach (var c in children) c.parentT = this;
		}

		public Transform parent { get => parentT; set => SetParent(value, true); }
		public int childCount => children.Count;
		public Transform GetChild(int i) => children[i];
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		public Transform Find(string n)
		{
			var parts = n.Split('/');
			Transform t = this;
			foreach (var p in parts) { t = t.children.FirstOrDefault(c => c.name == p); if (t == null) return null; }
			return t;
		}

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentT) return;
			bool was = go.Live;
			Vector3 wp = position; Quaternion wr = rotation;
			if (was && p != null && !p.go.Live) Engine.Deactivate(go);
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; }
			if (!was && go.Live && Engine.loading == 0) Engine.Activate(go);
		}

		public Quaternion localRotation { get => localRot; set { localRot = value; eulerHint = null; } }
		public Vector3 localEulerAngles { get => eulerHint ?? localRot.eulerAngles; set { localRot = Quaternion.Euler(value); eulerHint = new Vector3(Norm(value.x), Norm(value.y), Norm(value.z)); } }
		static float Norm(float a) { a %= 360; return a < 0 ? a + 360 : a; }
		public Vector3 position
		{
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation
		{
			get => parentT == null ? localRot : parentT.rotation * localRot;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Vector3 TransformPoint(Vector3 v)
		{
			var p = localRot * Vector3.Scale(localScale, v) + localPosition;
			return parentT == null ? p : parentT.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 w)
		{
			var p = parentT == null ? w : parentT.InverseTransformPoint(w);
			var v = Quaternion.Inverse(localRot) * (p - localPosition);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}
		public Vector3 TransformDirection(Vector3 d) => rotation * d;

		public void Rotate(Vector3 euler) => localRotation = localRot * Quaternion.Euler(euler);
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			var q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
		/// <summary>
		/// The worldUp argument goes on to LookRotation, which discards it here, so it has no
		/// effect, unlike Unity, which uses it to orient the transform's up axis.
		/// </summary>
		public void LookAt(Vector3 target, Vector3 worldUp) => rotation = Quaternion.LookRotation(target - position, worldUp);
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// The size is written straight into sizeDelta here, which matches Unity only when the
		/// anchors on that axis coincide, because Unity subtracts the parent's size times the
		/// anchor span.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size; else sizeDelta.y = size;
		}
	}
}
