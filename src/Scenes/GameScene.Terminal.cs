using UnityEngine;

namespace Scenes
{
	public static partial class GameScene
	{
		/// <summary>The terminal: database, stats window, settings, resolution wheel, shortcuts, dark web, code field.</summary>
		static void BuildTerminal()
		{
		}
	}
}
