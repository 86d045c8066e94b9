using UnityEngine;
using Steamworks;

public class BOSAchievementSystem : MonoBehaviour
{
    bool bTestAchievement;

    // Start is called before the first frame update
    void Start()
    {
        bTestAchievement = false;
    }

    // Update is called once per frame
    void Update()
    {
        // Pressing R marks ACH_WIN_ONE_GAME unlocked for the current Steam user.
        if(Input.GetKeyDown(KeyCode.R))
        {
            SteamUserStats.RequestCurrentStats();

            SteamUserStats.GetAchievement("ACH_WIN_ONE_GAME", out bTestAchievement);

            Debug.Log("Achievement Set: " + bTestAchievement);

            // Set only when not already unlocked; StoreStats then sends any change to Steam.
            if (bTestAchievement == false)
            {
                SteamUserStats.SetAchievement("ACH_WIN_ONE_GAME");
            }

            SteamUserStats.StoreStats();
        }
    }
}
