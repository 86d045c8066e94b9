// Stand-in for Unity's core services (UnityEngine): Time, Input, KeyCode, Debug, Application,
// Resources, PlayerPrefs, the Inspector attributes, Screen, QualitySettings, Cursor. State is set by the host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
	public static class Time
	{
		internal static double timeD, realD;
		public static float timeScale = 1;
		public static float deltaTime { get; private set; }
		public static float time => (float)timeD;
		public static float realtimeSinceStartup => (float)realD;
		public static int frameCount { get; private set; }
		internal static void Reset() { timeD = realD = 0; timeScale = 1; frameCount = 0; deltaTime = Engine.FrameDelta; }
		internal static void Advance(float dt)
		{
			frameCount++;
			deltaTime = dt * timeScale;
			timeD += deltaTime;
			realD += dt;
		}
	}

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;
		internal static void Reset() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); mousePosition = Vector3.zero; }
		internal static void Press(KeyCode k) { if (held.Add(k)) down.Add(k); }
		internal static void Release(KeyCode k) { if (held.Remove(k)) up.Add(k); }
		internal static void EndFrame() { down.Clear(); up.Clear(); }
		public static bool GetKeyDown(KeyCode k) => down.Contains(k);
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyUp(KeyCode k) => up.Contains(k);
		public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
		public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);
		/// <summary>
		/// An axis that was never set gives 0 here, while Unity throws ArgumentException for an
		/// axis that is not defined in its input settings.
		/// </summary>
		public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Print(message?.ToString() ?? "Null");
		public static void LogWarning(object message) => Engine.Print("warning: " + message);
		public static void LogError(object message) { Engine.Errors.Add(message?.ToString()); Engine.Print("error: " + message); }
		public static void LogException(Exception e) { Engine.Errors.Add(e.ToString()); Engine.Print("exception: " + e); }
	}

	public static class Application
	{
		static string path;
		/// <summary>The folder that holds Resources/: the program's own folder unless set.</summary>
		public static string dataPath
		{
			get => path ?? AppContext.BaseDirectory.TrimEnd('/', '\\');
			// Unity's dataPath has no setter; here setting it also drops the cached prefs, so that
			// the next read loads PlayerPrefs.json from the new folder.
			set { path = value; PlayerPrefs.Reset(); }
		}
		/// <summary>The per-user folder for written data: here the same folder.</summary>
		public static string persistentDataPath => dataPath;
	}

	/// <summary>Assets under Resources/ in the data folder, by name without extension.</summary>
	public static class Resources
	{
		public static T Load<T>(string path) where T : TextAsset
		{
			// If the folder is missing, Directory.GetFiles throws, whereas Unity's Resources.Load
			// gives null; when several files share the name with different extensions, the first
			// one listed is taken.
			string file = Directory.GetFiles(Path.GetDirectoryName(Application.dataPath + "/Resources/" + path), Path.GetFileName(path) + ".*").FirstOrDefault();
			return file == null ? null : (T)new TextAsset { bytes = System.IO.File.ReadAllBytes(file) };
		}
	}

	public class TextAsset : Object
	{
		public byte[] bytes;
	}

	/// <summary>Keys kept in a JSON file beside the data.</summary>
	public static class PlayerPrefs
	{
		static JsonObject data;
		static string File => Application.dataPath + "/PlayerPrefs.json";
		internal static void Reset() { data = null; }
		static JsonObject Data
		{
			get
			{
				if (data == null) data = System.IO.File.Exists(File) ? JsonNode.Parse(System.IO.File.ReadAllText(File)).AsObject() : new JsonObject();
				return data;
			}
		}
		/// <summary>
		/// Every set writes the whole file at once, while Unity keeps prefs in memory until
		/// PlayerPrefs.Save or quit.
		/// </summary>
		static void Set(string key, JsonNode v) { Data[key] = v; Save(); }
		static void Save() { Directory.CreateDirectory(Application.dataPath); System.IO.File.WriteAllText(File, Data.ToJsonString()); }
		public static void SetInt(string key, int v) => Set(key, JsonValue.Create(v));
		public static void SetFloat(string key, float v) => Set(key, JsonValue.Create(v));
		public static void SetString(string key, string v) => Set(key, JsonValue.Create(v));
		public static int GetInt(string key, int def = 0) => Data[key] is JsonValue v && v.TryGetValue<int>(out var i) ? i : def;
		public static float GetFloat(string key, float def = 0) => Data[key] is JsonValue v && v.TryGetValue<float>(out var f) ? f : def;
		public static string GetString(string key, string def = "") => Data[key] is JsonValue v && v.TryGetValue<string>(out var s) ? s : def;
		public static void DeleteAll() { Data.Clear(); Save(); }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal Type m_Type0, m_Type1;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { var o = Activator.CreateInstance<T>(); Serialization.InitFields(o); return o; }
	}

	// ---- display and device ----
	public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }

	public struct RefreshRate
	{
		public uint numerator, denominator;
		public double value => denominator == 0 ? 0 : (double)numerator / denominator;
		public override string ToString() => value.ToString("0.##");
	}

	public struct Resolution
	{
		public int width, height;
		public RefreshRate refreshRateRatio;
		[Obsolete] public int refreshRate { get => (int)Math.Round(refreshRateRatio.value); set => refreshRateRatio = new RefreshRate { numerator = (uint)value, denominator = 1 }; }
		public override string ToString() => $"{width} x {height} @ {refreshRateRatio}Hz";
	}

	/// <summary>A fixed list of display resolutions; SetResolution changes the window.</summary>
	public static class Screen
	{
		static readonly (int w, int h)[] sizes = { (1280, 720), (1600, 900), (1920, 1080), (2560, 1440) };
		static readonly int[] rates = { 60, 120, 144 };
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static FullScreenMode fullScreenMode { get; set; }
		static int rate;
		internal static void Reset() { width = 1920; height = 1080; rate = 60; fullScreenMode = FullScreenMode.FullScreenWindow; }
		static Screen() => Reset();
		static Resolution Res(int w, int h, int r) => new Resolution { width = w, height = h, refreshRateRatio = new RefreshRate { numerator = (uint)r, denominator = 1 } };
		public static Resolution currentResolution => Res(width, height, rate);
		public static Resolution[] resolutions => sizes.SelectMany(s => rates.Select(r => Res(s.w, s.h, r))).ToArray();
		public static void SetResolution(int w, int h, bool full) => SetResolution(w, h, full, 0);
		public static void SetResolution(int w, int h, bool full, int preferredRefreshRate) => SetResolution(w, h, full ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed, preferredRefreshRate);
		public static void SetResolution(int w, int h, FullScreenMode mode, RefreshRate r) => SetResolution(w, h, mode, (int)Math.Round(r.value));
		public static void SetResolution(int w, int h, FullScreenMode mode, int r)
		{
			// The size changes at once here, while Unity applies the switch after the current
			// frame ends; a rate of 0 or less keeps the previous rate, so the two-argument
			// overloads never change it.
			width = w; height = h; fullScreenMode = mode; if (r > 0) rate = r;
			Engine.Print($"screen {w}x{h} {mode} {rate}Hz");
		}
	}

	public static class QualitySettings
	{
		static int level;
		public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
		internal static void Reset() => level = 3;
		public static int GetQualityLevel() => level;
		public static void SetQualityLevel(int l) { level = Mathf.Clamp(l, 0, names.Length - 1); Engine.Print("quality " + names[level]); }
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static bool visible = true;
		public static CursorLockMode lockState;
	}
}
