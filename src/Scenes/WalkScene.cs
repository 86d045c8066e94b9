using UnityEngine;

namespace Scenes
{
	public static class WalkScene
	{
		public static void Build()
		{
		}
	}
}
