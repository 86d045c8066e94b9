// Stand-in for Steamworks.NET's SteamUserStats: the user's achievements, kept in memory for the run.
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamUserStats
    {
        static readonly HashSet<string> unlocked = new HashSet<string>();
        static readonly HashSet<string> pending = new HashSet<string>();
        static bool statsReceived;

        public static bool RequestCurrentStats()
        {
            statsReceived = true;
            return true;
        }

        // As with Steam, stats must have been requested before achievements can be read or set.
        public static bool GetAchievement(string name, out bool achieved)
        {
            achieved = statsReceived && unlocked.Contains(name);
            return statsReceived;
        }

        public static bool SetAchievement(string name)
        {
            if (!statsReceived) return false;
            if (unlocked.Add(name)) pending.Add(name);
            return true;
        }

        public static bool StoreStats()
        {
            if (!statsReceived) return false;
            UnityEngine.Engine.Print(pending.Count == 0
                ? "steam stats stored"
                : "steam stats stored: " + string.Join(", ", pending) + " unlocked");
            pending.Clear();
            return true;
        }
    }
}
