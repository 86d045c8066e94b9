/*
 * Pairs the updated leaderboard entry with the upload's result code.
 */
using Steamworks;

namespace EasySteamLeaderboard
{
	public class ESL_UploadResult 
	{
		public ESL_LeaderboardEntry updatedEntry;
		public ESL_ResultCode resultCode;
	}
}
