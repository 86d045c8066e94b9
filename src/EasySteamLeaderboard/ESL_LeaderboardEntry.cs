/*
 * One leaderboard row with a player name, a score kept as a string and a global rank; the copy
 * constructor duplicates these three fields from another entry.
 */
namespace EasySteamLeaderboard
{
	public class ESL_LeaderboardEntry 
	{
		public string PlayerName;
		public string Score;
		public int GlobalRank;

        public ESL_LeaderboardEntry()
        {
        }

        public ESL_LeaderboardEntry(string name, string score, int rank)
        {
            PlayerName = name;
            Score = score;
            GlobalRank = rank;
        }

        public ESL_LeaderboardEntry(ESL_LeaderboardEntry entry)
        {
            PlayerName = entry.PlayerName;
            Score = entry.Score;
            GlobalRank = entry.GlobalRank;
        }
    }
}
