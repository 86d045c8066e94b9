using UnityEngine;

namespace Scenes
{
	public static class SteamScene
	{
		public static void Build()
		{
		}
	}
}
