/*
 * Loads each scene in turn, runs a second of simulated frames, and checks the text or object state
 * it opens with; the game scene also writes its save file on start.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Each scene loads and runs a second of frames into its start-up state.</summary>
public class StartupTests : SceneTest
{
	/// <summary>
	/// The one-second wait lets timers and typed-out labels reach their opening values.
	/// </summary>
	void Run(string scene) { Load(scene); Engine.Wait(1); }

	[Fact]
	public void EachSceneStartsIntoItsOpeningState()
	{
		Run("game");
		Assert.Equal("6.00", Shown("Run/Timer"));
		Assert.Equal("NORDAL", Shown("Run/Country"));
		Assert.Equal("STS-01", Shown("Run/Satellite"));
		Assert.True(File.Exists(Path.Combine(Data, Scenes.GameScene.SaveFolder, Scenes.GameScene.SaveFile)));

		Run("prototype");
		// The prototype scene is given a region by name, and 0.2 s lets the satellite label
		// appear.
		Engine.Find("GSCSVImporter").GetComponent<GSCSVImporter>().InitializeRegion("stormthestratosphere");
		Engine.Wait(0.2f);
		Assert.Equal("STS-01", Shown("GSCSVImporter/SatelliteName"));

		Run("walk");
		Assert.Equal("Score", Shown("Label"));
		Assert.Equal(0, Engine.Find("Player").transform.position.y);

		Run("steam");
		Assert.Equal("-", Shown("Leaderboard/Names/Name1"));

		Run("display");
		Assert.Equal("Resolution Settings", Shown("Canvas/ResolutionButton/Text"));
	}
}
