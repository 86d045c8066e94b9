// Stand-in for the Unity player loop (not Unity API): scene loading, lifecycle calls by name,
// coroutines, fixed frames, end-of-frame destruction, and the host's output. Hosts and tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static float FrameDelta = 1f / 60f;
		public static event Action OnFrame;
		/// <summary>Runs once after the current frame, as Unity loads a scene.</summary>
		public static Action AfterFrame;
		public static TextWriter Out = Console.Out;
		public static readonly List<string> Lines = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		internal static int loading;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> comps = new List<Component>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<(Object obj, double at)> doomed = new List<(Object, double)>();
		static bool inFrame;

		public static void Print(string line)
		{
			Lines.Add(line);
			Out.WriteLine(line);
		}

		/// <summary>Empties the scene, time, input and the scripts' static main and Instance fields.</summary>
		public static void Reset()
		{
			foreach (var g in objects) g.destroyed = true;
			foreach (var c in comps) c.destroyed = true;
			objects.Clear(); comps.Clear(); routines.Clear(); doomed.Clear();
			Lines.Clear(); Errors.Clear();
			OnFrame = null; AfterFrame = null;
			Time.Reset(); Input.Reset(); Screen.Reset(); QualitySettings.Reset(); PlayerPrefs.Reset();
			Camera.mainCamera = null;
			foreach (var t in typeof(Engine).Assembly.GetTypes())
				foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition) f.SetValue(null, null);
		}

		/// <summary>Builds a scene, then wakes its objects in creation order.</summary>
		public static void LoadScene(Action build)
		{
			loading++;
			int first = comps.Count;
			try { build(); }
			finally { loading--; }
			foreach (var c in comps.Skip(first).ToList())
				if (c.go.Live) Wake(c);
		}

		/// <summary>A prefab: kept out of the scene, with no lifecycle until it is instantiated.</summary>
		public static GameObject Prefab(string name, params Type[] types)
		{
			loading++;
			try { var g = new GameObject(name, types); g.prefab = true; return g; }
			finally { loading--; }
		}

		internal static void Register(GameObject g) => objects.Add(g);
		internal static void Register(Component c) => comps.Add(c);
		internal static IEnumerable<GameObject> SceneObjects() => objects.Where(g => g.InScene).ToList();
		internal static IEnumerable<Component> SceneComponents(bool inactive) => comps.Where(c => !c.destroyed && c.go.InScene && (inactive || c.go.activeInHierarchy && (!(c is Behaviour b) || b.enabled))).ToList();

		public static GameObject Find(string name) => objects.FirstOrDefault(g => g.InScene && (g.name == name || g.Path == name));
		public static IEnumerable<T> All<T>() => comps.Where(c => !c.destroyed && c.go.InScene).OfType<T>().ToList();

		// ---- lifecycle ----
		internal static void Wake(Component c)
		{
			if (!(c is Behaviour b) || c.destroyed) return;
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabledFlag && !b.onEnabled && b.go.Live) { b.onEnabled = true; Call(b, "OnEnable"); }
		}
		internal static void Activate(GameObject g)
		{
			if (loading > 0) return;
			foreach (var c in g.components.ToList()) { if (!g.Live) return; Wake(c); }
			foreach (var ch in g.transform.children.ToList()) if (ch.go.activeSelf) Activate(ch.go);
		}
		internal static void Deactivate(GameObject g)
		{
			foreach (var c in g.components.ToList())
			{
				if (c is Behaviour b && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (c is MonoBehaviour m) StopCoroutines(m);
			}
			foreach (var ch in g.transform.children.ToList()) if (ch.go.activeSelf) Deactivate(ch.go);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo FindMethod(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out var m)) return m;
			for (var x = t; x != null && m == null; x = x.BaseType)
				m = x.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			return methods[(t, name)] = m;
		}
		internal static void Call(Behaviour b, string name)
		{
			var m = FindMethod(b.GetType(), name);
			if (m == null) return;
			try
			{
				var r = m.Invoke(b, null);
				if (r is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
		{
			if (e == null) return null;
			if (!owner.go.Live)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, root = e };
			c.stack.Push(e);
			routines.Add(c);
			Step(c);
			return c;
		}
		internal static void StopCoroutine(MonoBehaviour owner, Coroutine c, IEnumerator e)
		{
			foreach (var r in routines.Where(r => r.owner == owner && (r == c || (e != null && r.root == e))).ToList()) { r.done = true; routines.Remove(r); }
		}
		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (var r in routines.Where(r => r.owner == owner).ToList()) { r.done = true; routines.Remove(r); }
		}
		static void Step(Coroutine c)
		{
			c.wait = null;
			while (!c.done)
			{
				var top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; routines.Remove(c); return; }
					continue;
				}
				var y = top.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				if (y is WaitForSeconds w) w.until = Time.timeD + w.seconds;
				if (y is WaitForEndOfFrame) c.endFrame = inFrame ? Time.frameCount : Time.frameCount + 1;
				c.wait = y;
				c.resumedFrame = Time.frameCount;
				return;
			}
		}
		static bool Ready(Coroutine c, bool endOfFrame)
		{
			if (c.done || c.owner == null || c.owner.destroyed || !c.owner.go.Live) return false;
			switch (c.wait)
			{
				case WaitForEndOfFrame _: return endOfFrame && Time.frameCount >= c.endFrame;
				case WaitForSeconds w: return !endOfFrame && Time.timeD >= w.until - 1e-6;
				case Coroutine other: return !endOfFrame && other.done;
				default: return !endOfFrame && c.resumedFrame < Time.frameCount;
			}
		}
		static void RunRoutines(bool endOfFrame)
		{
			foreach (var c in routines.ToList())
				if (routines.Contains(c) && Ready(c, endOfFrame)) Step(c);
		}

		// ---- frames ----
		public static void Frame()
		{
			inFrame = true;
			// Every frame advances by the fixed FrameDelta, so deltaTime only changes with
			// timeScale, whereas Unity measures it from the real time each frame took.
			Time.Advance(FrameDelta);
			var live = comps.OfType<MonoBehaviour>().Where(b => !b.destroyed && b.enabledFlag && b.go.Live).ToList();
			foreach (var b in live) if (!b.started && b.enabledFlag && b.go.Live && !b.destroyed) { b.started = true; Call(b, "Start"); }
			foreach (var b in live) if (b.started && b.enabledFlag && b.go.Live && !b.destroyed) Call(b, "Update");
			RunRoutines(false);
			foreach (var b in live) if (b.started && b.enabledFlag && b.go.Live && !b.destroyed) Call(b, "LateUpdate");
			OnFrame?.Invoke();
			RunRoutines(true);
			foreach (var d in doomed.Where(d => d.at <= Time.timeD + 1e-6).ToList()) { doomed.Remove(d); DestroyNow(d.obj); }
			Input.EndFrame();
			inFrame = false;
			var after = AfterFrame;
			AfterFrame = null;
			after?.Invoke();
		}
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / FrameDelta - 1e-4));

		internal static void Destroy(Object o, float t) { if (o != null) doomed.Add((o, Time.timeD + t)); }
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				if (g.Live) Deactivate(g);
				foreach (var ch in g.transform.children.ToList()) DestroyNow(ch.go);
				foreach (var c in g.components.ToList()) { if (c is Behaviour b && b.awoken) Call(b, "OnDestroy"); c.destroyed = true; }
				g.transform.parentT?.children.Remove(g.transform);
				g.destroyed = true;
				objects.Remove(g);
				comps.RemoveAll(c => c.go == g);
			}
			else if (o is Component c)
			{
				if (c is Behaviour b) { if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); } if (b.awoken) Call(b, "OnDestroy"); }
				if (c is MonoBehaviour m) StopCoroutines(m);
				c.destroyed = true;
				c.go.components.Remove(c);
				comps.Remove(c);
			}
			else o.destroyed = true;
		}

		// ---- input, as the host sets it ----
		public static void KeyDown(KeyCode k) => Input.Press(k);
		public static void KeyUp(KeyCode k) => Input.Release(k);
		/// <summary>Key down for one frame, then up for one frame.</summary>
		public static void Key(KeyCode k) { KeyDown(k); Frame(); KeyUp(k); Frame(); }
		public static void Mouse(float x, float y) => Input.mousePosition = new Vector3(x, y, 0);
		public static void Axis(string name, float v) => Input.axes[name] = v;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal object wait;
		internal bool done;
		internal int resumedFrame, endFrame;
	}
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds; internal double until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
