using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene through the same builders and frame API the host uses, in a fresh temporary data
/// folder holding a copy of Resources/.
/// </summary>
public abstract class SceneTest : IDisposable
{
	protected readonly string Data;

	protected SceneTest()
	{
		Data = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		var res = Path.Combine(Data, "Resources");
		Directory.CreateDirectory(res);
		foreach (var f in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources")))
			File.Copy(f, Path.Combine(res, Path.GetFileName(f)));
		Engine.Out = TextWriter.Null;
		Engine.Reset();
		Application.dataPath = Data;
	}

	protected void Load(string scene)
	{
		Scenes.SceneLoader.Load(scene);
	}

	protected static T Get<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();
	protected static bool Printed(string text) => Engine.Lines.Any(l => l.Contains(text));
	protected static string Shown(string path) => Engine.Show().FirstOrDefault(s => s.StartsWith(path + ": "))?.Substring(path.Length + 2);

	public void Dispose()
	{
		Assert.True(Engine.Errors.Count == 0, string.Join("\n", Engine.Errors));
		Engine.Reset();
		try { Directory.Delete(Data, true); } catch (IOException) { }
	}
}
