using System;
using System.Collections.Generic;
using UnityEngine;

namespace Scenes
{
	/// <summary>
	/// The start: what each Unity scene held (objects, components, Inspector values and references),
	/// built in code, one builder a scene. Load empties the engine and wakes the new scene's objects.
	/// </summary>
	public static class SceneLoader
	{
		public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>
		{
			{ "game", GameScene.Build },
			{ "prototype", PrototypeScene.Build },
			{ "walk", WalkScene.Build },
			{ "steam", SteamScene.Build },
			{ "display", DisplayScene.Build },
		};

		public static void Load(string name)
		{
			Engine.Reset();
			Engine.LoadScene(Builders[name]);
		}

		// Small helpers the builders share.
		public static GameObject Make(string name, Transform parent = null, params Type[] types)
		{
			var go = new GameObject(name, types);
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}

		public static T Add<T>(string name, Transform parent = null) where T : Component => Make(name, parent).AddComponent<T>();
	}
}
