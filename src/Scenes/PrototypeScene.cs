using UnityEngine;

namespace Scenes
{
	public static class PrototypeScene
	{
		public static void Build()
		{
		}
	}
}
