// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, Physics and colliders,
// CharacterController, Light, renderers and materials, Animator, AnimationCurve, audio, compute, Gizmos.
// A renderer and devices are not rebuilt: these keep their values and print what they play.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		internal static Camera mainCamera;
		/// <summary>The scene's camera tagged MainCamera.</summary>
		public static Camera main => mainCamera != null && !mainCamera.destroyed ? mainCamera : (mainCamera = Engine.All<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera") && c.isActiveAndEnabled));
		/// <summary>An orthographic plain camera: the ray runs straight along +z from the screen point.</summary>
		public Ray ScreenPointToRay(Vector3 p) => new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward);
	}

	public struct LayerMask
	{
		public int value;
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Button3d", "Ground", "Player", "DESC1", "DESC2" };
		public static implicit operator int(LayerMask m) => m.value;
		public static implicit operator LayerMask(int v) => new LayerMask { value = v };
		public static int NameToLayer(string name) => Array.IndexOf(names, name);
		public static int GetMask(params string[] layers) => layers.Select(NameToLayer).Where(l => l >= 0).Aggregate(0, (m, l) => m | 1 << l);
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
		public Transform transform => collider?.transform;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		/// <summary>Where the ray crosses the box (transform position, lossy scale times size), or null.</summary>
		internal float? Cross(Ray r, float max)
		{
			// Only the position and lossy scale place the box, so a rotated box is tested as if it
			// were axis-aligned; Unity's BoxCollider follows the transform's rotation.
			Vector3 c = transform.position + Vector3.Scale(transform.lossyScale, center), h = Vector3.Scale(transform.lossyScale, size) * 0.5f;
			// Because tmin starts at 0, a ray whose origin lies inside the box hits it at distance
			// 0, with the point at the origin; Unity's raycasts do not report a collider the ray
			// starts inside.
			double tmin = 0, tmax = max;
			float[] o = { r.origin.x, r.origin.y, r.origin.z }, d = { r.direction.x, r.direction.y, r.direction.z }, lo = { c.x - Math.Abs(h.x), c.y - Math.Abs(h.y), c.z - Math.Abs(h.z) }, hi = { c.x + Math.Abs(h.x), c.y + Math.Abs(h.y), c.z + Math.Abs(h.z) };
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-9) { if (o[i] < lo[i] || o[i] > hi[i]) return null; continue; }
				double t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2)); tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return null;
			}
			return (float)tmin;
		}
	}

	public static class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
		{
			var hits = new List<RaycastHit>();
			// Only BoxCollider is tested here, so any other collider, CharacterController
			// included, is never hit; Unity's RaycastAll tests every collider in the scene.
			foreach (var b in Engine.All<BoxCollider>())
			{
				if (!b.enabled || !b.gameObject.activeInHierarchy || (layerMask & (1 << b.gameObject.layer)) == 0) continue;
				var t = b.Cross(ray, maxDistance);
				if (t.HasValue) hits.Add(new RaycastHit { collider = b, point = ray.origin + ray.direction * t.Value });
			}
			return hits.ToArray();
		}
	}

	/// <summary>Move adds the motion; the ground is y = 0.</summary>
	public class CharacterController : Collider
	{
		public bool isGrounded { get; private set; } = true;
		public Vector3 velocity { get; private set; }
		/// <summary>
		/// Nothing stops the motion except the plane y = 0, unlike Unity's CharacterController,
		/// which is blocked by colliders.
		/// </summary>
		public void Move(Vector3 motion)
		{
			var p = transform.position + motion;
			isGrounded = p.y <= 0;
			if (p.y < 0) p.y = 0;
			velocity = (p - transform.position) / (Time.deltaTime > 0 ? Time.deltaTime : 1);
			transform.position = p;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public Color color = Color.white;
	}

	public class Sprite : Object { public Sprite() { } public Sprite(string name) { this.name = name; } }
	public class Font : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Material() { }
		public Material(Color c) { color = c; }
		public Material(Material m) { color = m.color; name = m.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		[NonSerialized] Material own;
		/// <summary>As Unity: the first read gives this renderer its own copy of the material.</summary>
		public Material material
		{
			get { if (own == null) own = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); sharedMaterial = own; return own; }
			set { own = value; sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }

	/// <summary>Remembers the state it was told to play and its parameters.</summary>
	public class Animator : Behaviour
	{
		public float speed = 1;
		public string currentState = "";
		public readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void Play(string state) { currentState = state; Engine.Print($"animator {name}: {state}"); }
		/// <summary>
		/// The layer and normalizedTime arguments are ignored here, while Unity plays the state on
		/// that layer from that time.
		/// </summary>
		public void Play(string state, int layer) => Play(state);
		public void Play(string state, int layer, float normalizedTime) => Play(state);
		/// <summary>
		/// An empty body here; in Unity this leaves the animator's playback mode.
		/// </summary>
		public void StopPlayback() { }
		public void SetBool(string n, bool v) => parameters[n] = v;
		public void SetFloat(string n, float v) => parameters[n] = v;
		public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
		public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0;
	}

	[Serializable]
	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	/// <summary>Linear between keys, held past the ends.</summary>
	[Serializable]
	public class AnimationCurve
	{
		public Keyframe[] keys = new Keyframe[0];
		public AnimationCurve() { }
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys.OrderBy(k => k.time).ToArray(); }
		public static AnimationCurve Linear(float t0, float v0, float t1, float v1) => new AnimationCurve(new Keyframe(t0, v0), new Keyframe(t1, v1));
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time) return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	/// <summary>A blank placeholder clip with a name.</summary>
	public class AudioClip : Object
	{
		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}

	/// <summary>Playing prints a line such as `audio Max_Sat pitch 0.95`.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		void Print(AudioClip c, float scale = 1) => Engine.Print($"audio {(c != null ? c.name : "none")} pitch {pitch:0.00}" + (volume * scale != 1 ? $" volume {volume * scale:0.00}" : "") + (loop ? " loop" : ""));
		public void Play() { isPlaying = clip != null; Print(clip); }
		public void PlayOneShot(AudioClip c) => Print(c);
		public void PlayOneShot(AudioClip c, float volumeScale) => Print(c, volumeScale);
		public void Stop() { if (isPlaying) Engine.Print($"audio stop {clip?.name}"); isPlaying = false; }
	}

	/// <summary>The mouse shader is a blank placeholder: Dispatch turns each position into a screen
	/// fraction (x / width, y / height), the shader with no screen distortion.</summary>
	public class ComputeShader : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		ComputeBuffer results;
		public void SetFloat(string n, float v) => floats[n] = v;
		/// <summary>
		/// The kernel and name are ignored, and only the last buffer set is kept, unlike Unity,
		/// which binds each buffer to its name in that kernel.
		/// </summary>
		public void SetBuffer(int kernel, string n, ComputeBuffer b) => results = b;
		public void Dispatch(int kernel, int x, int y, int z)
		{
			if (results?.data == null) return;
			float w = floats.TryGetValue("width", out var a) ? a : Screen.width, h = floats.TryGetValue("height", out var b) ? b : Screen.height;
			for (int i = 0; i < results.data.Length; i++)
			{
				var f = results.data.GetValue(i).GetType().GetField("position");
				var item = results.data.GetValue(i);
				var p = (Vector3)f.GetValue(item);
				f.SetValue(item, new Vector3(p.x / w, p.y / h, p.z));
				results.data.SetValue(item, i);
			}
		}
	}

	public class ComputeBuffer : IDisposable
	{
		internal Array data;
		public int count, stride;
		public ComputeBuffer(int count, int stride) { this.count = count; this.stride = stride; }
		public void SetData(Array d) { data = (Array)d.Clone(); }
		public void GetData(Array d) { if (data != null) Array.Copy(data, d, Math.Min(d.Length, data.Length)); }
		public void Dispose() { data = null; }
	}

	/// <summary>Editor drawing: draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
	}
}
