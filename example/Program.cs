/*
 * Loads the scene named by the first argument, then runs commands read one per line from standard
 * input until input ends. Run splits each line and dispatches on its first word, and most commands
 * that change the game then advance one frame. Get and Call use reflection on the components of a
 * GameObject found by name. Convert turns argument text into parameter types, and Format prints
 * results. A failing command prints "error: " and its message, and the loop goes on.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Scenes;

/// <summary>
/// The host: loads a scene and reads commands, one a line, from standard input (see README).
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Both the default for new threads and the current thread use the invariant culture, so
		// "0.5" parses and prints the same way on every machine locale.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// A missing or unknown scene name prints the valid names and exits with 2, before anything
		// is loaded.
		if (args.Length < 1 || !SceneLoader.Builders.ContainsKey(args[0]))
		{
			Console.Error.WriteLine("usage: example <" + string.Join("|", SceneLoader.Builders.Keys) + "> < commands");
			return 2;
		}
		SceneLoader.Load(args[0]);
		Engine.Frame();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			// Blank lines and lines starting with "#" are skipped.
			if (line.Length == 0 || line.StartsWith("#")) continue;
			// A missing argument or a bad number throws inside Run and is reported here. A
			// TargetInvocationException from Call is unwrapped, so the invoked method's own
			// message is shown.
			try { Run(line); }
			catch (Exception e) { Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException : e).Message); }
		}
		return 0;
	}

	static void Run(string line)
	{
		// Repeated spaces collapse, and parts[0] always exists because the trimmed line is not
		// empty.
		var parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		// Rejoins the tokens from index i with single spaces, so "ui Apply  Button" gives "Apply
		// Button".
		string rest(int i) => string.Join(' ', parts.Skip(i));
		switch (parts[0])
		{
			case "frames": Engine.Frames(int.Parse(parts[1])); break;
			case "wait": Engine.Wait(float.Parse(parts[1])); break;
			case "key": Engine.Key(Enum.Parse<KeyCode>(parts[1])); break;
			case "hold": Engine.KeyDown(Enum.Parse<KeyCode>(parts[1])); Engine.Frame(); break;
			case "release": Engine.KeyUp(Enum.Parse<KeyCode>(parts[1])); Engine.Frame(); break;
			case "mouse": Engine.Mouse(float.Parse(parts[1]), float.Parse(parts[2])); Engine.Frame(); break;
			// The last token is the value and everything between it and the command word is the
			// axis name: "axis Mouse X 0.5" gives name "Mouse X" and value 0.5.
			case "axis": Engine.Axis(string.Join(' ', parts.Skip(1).SkipLast(1)), float.Parse(parts[^1])); break;
			// Substring(5) keeps the text after "type " with its inner spacing, unlike parts. A
			// bare "type" throws, because the trimmed line has only 4 characters.
			case "type": InputField.Type(line.Substring(5)); Engine.Frame(); break;
			case "ui": if (!Engine.Click(rest(1))) Console.WriteLine("no button " + rest(1)); Engine.Frame(); break;
			case "show": foreach (var s in Engine.Show()) Console.WriteLine(s); break;
			case "get": Console.WriteLine(Get(parts[1], parts[2])); break;
			case "call": Call(parts[1], parts[2], parts.Skip(3).ToArray()); Engine.Frame(); break;
			default: Console.WriteLine("unknown command " + parts[0]); break;
		}
	}

	static GameObject Find(string name) => Engine.Find(name) ?? throw new ArgumentException("no object " + name);

	static string Get(string obj, string field)
	{
		// Components are tried in GetComponents order. Within each, a public field is tried before
		// a property, and the first match wins.
		foreach (var c in Find(obj).GetComponents<Component>())
		{
			var f = c.GetType().GetField(field);
			if (f != null) return Format(f.GetValue(c));
			var p = c.GetType().GetProperty(field);
			// Indexers are skipped because GetValue without index arguments would throw for them.
			if (p != null && p.GetIndexParameters().Length == 0) return Format(p.GetValue(c));
		}
		throw new ArgumentException("no field " + field);
	}

	/// <summary>Calls a public method as a PlayMaker action or an Inspector-wired event does: the first
	/// one of that name whose parameters the arguments convert to.</summary>
	static void Call(string obj, string method, string[] args)
	{
		var go = Find(obj);
		Exception error = null;
		// The GameObject itself is searched before its components, so a GameObject method such as
		// SetActive wins over a component method of the same name.
		foreach (var target in new object[] { go }.Concat(go.GetComponents<Component>()))
			foreach (var m in target.GetType().GetMethods().Where(x => x.Name == method && x.GetParameters().Count(p => !p.IsOptional) <= args.Length && x.GetParameters().Length >= args.Length))
			{
				object[] values;
				// Missing trailing arguments take the parameter's default value. For example,
				// M(int a, float b = 1) called with one argument gets b = 1. If conversion fails,
				// the next overload is tried and only the first error is kept.
				try { values = m.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray(); }
				catch (Exception e) { error ??= e; continue; }
				var result = m.Invoke(target, values);
				// An IEnumerator returned by a MonoBehaviour method is started as a coroutine
				// instead of being printed.
				if (result is IEnumerator en && target is MonoBehaviour mb) mb.StartCoroutine(en);
				else if (m.ReturnType != typeof(void)) Console.WriteLine(Format(result));
				return;
			}
		// The first conversion error is rethrown when overloads existed but none converted.
		throw error ?? new ArgumentException("no method " + method);
	}

	static object Convert(string s, Type t)
	{
		if (t == typeof(string)) return s;
		if (t.IsEnum) return Enum.Parse(t, s);
		if (t == typeof(bool)) return bool.Parse(s);
		if (t.IsPrimitive) return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
		// Any other type is read as JSON by JsonUtility.FromJson.
		return JsonUtility.FromJson(s, t);
	}

	/// <summary>
	/// string is matched before IEnumerable, or it would print as a list of chars. Collections
	/// print recursively, for example "[1, 2]". Serializable objects print as JsonUtility JSON.
	/// </summary>
	static string Format(object o) => o switch
	{
		null => "null",
		string s => s,
		IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
		IEnumerable e => "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]",
		_ => o.GetType().IsDefined(typeof(SerializableAttribute), false) ? JsonUtility.ToJson(o) : o.ToString(),
	};
}
