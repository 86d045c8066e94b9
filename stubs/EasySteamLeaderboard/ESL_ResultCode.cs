// Stand-in for Easy Steam Leaderboard's ESL_ResultCode: the outcome of an upload or a fetch.
namespace EasySteamLeaderboard
{
    public enum ESL_ResultCode
    {
        Success,
        LeaderboardNotFound,
        UploadFailed,
        DownloadFailed
    }
}
