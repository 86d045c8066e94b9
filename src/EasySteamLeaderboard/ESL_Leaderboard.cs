/*
 * Holds one leaderboard's ID, its global and friends entry lists, the Steam user's own entry and a
 * result code.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using Steamworks;

namespace EasySteamLeaderboard
{
	public class ESL_Leaderboard 
	{
		public string ID;
		public List<ESL_LeaderboardEntry> GlobalEntries;
		public List<ESL_LeaderboardEntry> FriendsEntries;
		public ESL_LeaderboardEntry SteamUserEntry;
		public ESL_ResultCode resultCode;
	}
}
