// Stand-in for Easy Steam Leaderboard's EasySteamLeaderboards (the Steam leaderboard server):
// each known board keeps one entry a player (the best score), ranked by score descending, in
// Application.dataPath + "/leaderboards.json". The player's name is STEAM_PLAYER_NAME or "Player".
// Callbacks are invoked before the call returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace EasySteamLeaderboard
{
    public class EasySteamLeaderboards
    {
        static EasySteamLeaderboards instance;
        public static EasySteamLeaderboards Instance => instance ??= new EasySteamLeaderboards();

        /// <summary>
        /// Only these five names are found in this stub, and any other board gives
        /// LeaderboardNotFound. Steam looks boards up by name on its servers.
        /// </summary>
        static readonly string[] KnownBoards = { "ReactionTime", "TotalData", "TestLeaderboard", "Feet Traveled", "KILOBYTES" };

        class StoredEntry
        {
            public string PlayerName { get; set; }
            public int Score { get; set; }
        }

        static string FilePath => UnityEngine.Application.dataPath + "/leaderboards.json";

        static string PlayerName
        {
            get
            {
                string name = Environment.GetEnvironmentVariable("STEAM_PLAYER_NAME");
                return string.IsNullOrWhiteSpace(name) ? "Player" : name;
            }
        }

        static Dictionary<string, List<StoredEntry>> Load()
        {
            if (!File.Exists(FilePath)) return new Dictionary<string, List<StoredEntry>>();
            return JsonSerializer.Deserialize<Dictionary<string, List<StoredEntry>>>(File.ReadAllText(FilePath))
                ?? new Dictionary<string, List<StoredEntry>>();
        }

        // Best score first; equal scores keep the order they were first posted in.
        static List<ESL_LeaderboardEntry> Ranked(List<StoredEntry> board) =>
            board.OrderByDescending(e => e.Score)
                 .Select((e, i) => new ESL_LeaderboardEntry(e.PlayerName, e.Score.ToString(), i + 1))
                 .ToList();

        public void UploadScoreToLeaderboard(string name, int score, Action<ESL_UploadResult> cb)
        {
            var result = new ESL_UploadResult();
            if (!KnownBoards.Contains(name))
                result.resultCode = ESL_ResultCode.LeaderboardNotFound;
            else
            {
                try
                {
                    var boards = Load();
                    if (!boards.TryGetValue(name, out var board)) boards[name] = board = new List<StoredEntry>();
                    string player = PlayerName;
                    var mine = board.FirstOrDefault(e => e.PlayerName == player);
                    if (mine == null) board.Add(new StoredEntry { PlayerName = player, Score = score });
                    else if (score > mine.Score) mine.Score = score;
                    Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
                    File.WriteAllText(FilePath, JsonSerializer.Serialize(boards));
                    result.updatedEntry = Ranked(board).First(e => e.PlayerName == player);
                    result.resultCode = ESL_ResultCode.Success;
                }
                catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                {
                    result.resultCode = ESL_ResultCode.UploadFailed;
                }
            }
            UnityEngine.Engine.Print(result.resultCode == ESL_ResultCode.Success
                ? $"leaderboard {name}: {result.updatedEntry.PlayerName} {result.updatedEntry.Score} rank {result.updatedEntry.GlobalRank}"
                : $"leaderboard {name}: upload {result.resultCode}");
            cb?.Invoke(result);
        }

        // start and end are 1-based global ranks, both included.
        public void GetLeaderboard(string name, Action<ESL_Leaderboard> cb, int start, int end)
        {
            var result = new ESL_Leaderboard
            {
                ID = name,
                GlobalEntries = new List<ESL_LeaderboardEntry>(),
                FriendsEntries = new List<ESL_LeaderboardEntry>()
            };
            if (!KnownBoards.Contains(name))
                result.resultCode = ESL_ResultCode.LeaderboardNotFound;
            else
            {
                try
                {
                    var ranked = Load().TryGetValue(name, out var board) ? Ranked(board) : new List<ESL_LeaderboardEntry>();
                    result.GlobalEntries = ranked.Where(e => e.GlobalRank >= start && e.GlobalRank <= end).ToList();
                    result.SteamUserEntry = ranked.FirstOrDefault(e => e.PlayerName == PlayerName);
                    if (result.SteamUserEntry != null) result.FriendsEntries.Add(new ESL_LeaderboardEntry(result.SteamUserEntry));
                    result.resultCode = ESL_ResultCode.Success;
                }
                catch (Exception e) when (e is IOException || e is JsonException || e is UnauthorizedAccessException)
                {
                    result.resultCode = ESL_ResultCode.DownloadFailed;
                }
            }
            cb?.Invoke(result);
        }
    }
}
