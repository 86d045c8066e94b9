using UnityEngine;

namespace Scenes
{
	public static class GameScene
	{
		public static void Build()
		{
		}
	}
}
