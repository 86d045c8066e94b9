using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The `steam` scene: S1 (achievement) and S2 (leaderboards), driven as the host drives them.</summary>
public class SteamTests : SceneTest
{
	BOSLeaderboardSystem board;

	public SteamTests()
	{
		Load("steam");
		Engine.Frame();
		board = Get<BOSLeaderboardSystem>("Leaderboard");
	}

	static string Row(int i) => Shown("Leaderboard/Names/Name" + i) + " " + Shown("Leaderboard/Scores/Score" + i);

	// The stand-in server takes the player's name from STEAM_PLAYER_NAME at each call.
	void Upload(string player, string name, int score)
	{
		Environment.SetEnvironmentVariable("STEAM_PLAYER_NAME", player);
		try { board.AddNewScore(name, score); }
		finally { Environment.SetEnvironmentVariable("STEAM_PLAYER_NAME", null); }
		Engine.Frame();
	}

	void Show(string name)
	{
		board.ShowUpdatedLeaderboard(name, 1, 20);
		Engine.Frame();
	}

	// S1. Steam keeps achievements for the run, so this is the only test that presses R.
	[Fact]
	public void RUnlocksTheAchievementOnceAndStoresTheStats()
	{
		Engine.Key(KeyCode.R);
		Assert.Equal(new[] { "Achievement Set: False", "steam stats stored: ACH_WIN_ONE_GAME unlocked" }, Engine.Lines);

		Engine.Lines.Clear();
		Engine.Key(KeyCode.R);
		Assert.Equal(new[] { "Achievement Set: True", "steam stats stored" }, Engine.Lines);
	}

	// S2.
	[Fact]
	public void AnUploadedScoreShowsInTheRowsASecondAfterTheFetch()
	{
		board.AddNewScore("TotalData", 5);
		Engine.Frame();
		Assert.True(Printed("leaderboard TotalData: Player 5 rank 1"));

		Show("TotalData");
		Assert.Equal("- -", Row(1));
		Engine.Wait(1);
		Assert.Equal("Player 5", Row(1));
		Assert.Equal("- -", Row(2));
	}

	[Fact]
	public void RowsFollowTheRankOfEachPlayersBestScoreOnThatBoard()
	{
		Upload("Ann", "TotalData", 30);
		Upload("Bob", "TotalData", 50);
		Upload("Ann", "TotalData", 20);
		Upload("Cid", "TotalData", 40);
		Upload("Ann", "TotalData", 60);
		Upload("Dee", "KILOBYTES", 99);
		Show("TotalData");
		Engine.Wait(1);
		Assert.Equal(new[] { "Ann 60", "Bob 50", "Cid 40", "- -" }, Enumerable.Range(1, 4).Select(Row));
		Assert.Equal(new[] { "Ann,60", "Bob,50", "Cid,40" }, board.listOfLeaderboard_TotalData);

		// The boards are kept beside the data: a new start fetches the same ranking, and a refetch
		// replaces the list rather than adding to it.
		Load("steam");
		Engine.Frame();
		board = Get<BOSLeaderboardSystem>("Leaderboard");
		Upload("Bob", "TotalData", 70);
		Show("TotalData");
		Show("TotalData");
		Engine.Wait(1);
		Assert.Equal(new[] { "Bob,70", "Ann,60", "Cid,40" }, board.listOfLeaderboard_TotalData);
		Assert.Equal(new[] { "Bob 70", "Ann 60", "Cid 40" }, Enumerable.Range(1, 3).Select(Row));

		Show("KILOBYTES");
		Engine.Wait(1);
		Assert.Equal("Dee 99", Row(1));
		Assert.Equal(new[] { "Dee,99" }, board.listOfLeaderboard_KilobyteData);
	}

	[Fact]
	public void AnEmptyOrUnknownBoardLeavesTheRowsAlone()
	{
		Upload("Ann", "ReactionTime", 12);
		Show("ReactionTime");
		Engine.Wait(1);
		Show("TestLeaderboard");
		Engine.Wait(1);

		board.AddNewScore("Nope", 3);
		Show("Nope");
		Assert.True(Printed("leaderboard Nope: upload LeaderboardNotFound"));
		Assert.True(Printed("Failed Fetching: LeaderboardNotFound"));
		Engine.Lines.Clear();
		Engine.Wait(2);
		Assert.Empty(Engine.Lines);
		Assert.Equal("Ann 12", Row(1));
		Assert.Equal("- -", Row(2));
	}
}
