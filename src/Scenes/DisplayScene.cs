using UnityEngine;

namespace Scenes
{
	public static class DisplayScene
	{
		public static void Build()
		{
		}
	}
}
