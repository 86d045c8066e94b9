using TMPro;
using UnityEngine;

namespace Scenes
{
	/// <summary>
	/// The `steam` scene: BOSAchievementSystem (R unlocks ACH_WIN_ONE_GAME) and BOSLeaderboardSystem
	/// with its 20 paired name and score rows (Leaderboard/Names/Name1.., Leaderboard/Scores/Score1..).
	/// Its methods are called as an FSM or Inspector event would: `call Leaderboard AddNewScore TotalData 5`.
	/// </summary>
	public static class SteamScene
	{
		public const int Rows = 20;

		public static void Build()
		{
			SceneLoader.Add<BOSAchievementSystem>("Achievements");

			var board = SceneLoader.Add<BOSLeaderboardSystem>("Leaderboard");
			var names = SceneLoader.Make("Names", board.transform);
			var scores = SceneLoader.Make("Scores", board.transform);
			board.tmp_LeaderboardNames = new TextMeshPro[Rows];
			board.tmp_LeaderboardScores = new TextMeshPro[Rows];
			for (int i = 0; i < Rows; i++)
			{
				board.tmp_LeaderboardNames[i] = Row("Name" + (i + 1), names.transform, new Vector3(-2, -i * 0.5f, 0));
				board.tmp_LeaderboardScores[i] = Row("Score" + (i + 1), scores.transform, new Vector3(2, -i * 0.5f, 0));
			}
		}

		static TextMeshPro Row(string name, Transform parent, Vector3 at)
		{
			var text = SceneLoader.Add<TextMeshPro>(name, parent);
			text.transform.localPosition = at;
			text.fontSize = 4;
			text.text = "-";
			return text;
		}
	}
}
