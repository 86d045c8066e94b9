/*
 * Uploads scores to Steam leaderboards and fetches them back through the EasySteamLeaderboards
 * singleton. A successful fetch turns every global entry into a "name,score" string and stores it
 * in one of five lists, chosen by the exact leaderboard name. It then starts a coroutine that
 * waits one second, copies that list and hands it to UpdateLeaderboardOnScreen. That method splits
 * each string back apart and writes the first 20 rows into the two TextMeshPro arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;
using EasySteamLeaderboard;

public class BOSLeaderboardSystem : MonoBehaviour
{
    /// <summary>
    /// Name and score texts are paired by index, so row i of the board uses element i of both
    /// arrays; each array needs at least as many elements as rows drawn, up to 20.
    /// </summary>
    public TextMeshPro[] tmp_LeaderboardNames;
    public TextMeshPro[] tmp_LeaderboardScores;

    /// <summary>
    /// Each list holds the "name,score" strings of one leaderboard from its latest successful
    /// fetch, in the order the fetch returned them.
    /// </summary>
    public List<string> listOfLeaderboard_ReactionTime;
    public List<string> listOfLeaderboard_TotalData;

    public List<string> listOfLeaderboard_TestData;
    public List<string> listOfLeaderboard_FeetTraveledData;

    public List<string> listOfLeaderboard_KilobyteData;

    // Start is called before the first frame update
    void Start()
    {

    }



    //this is going to be used to submit a new score.
    public void AddNewScore(string sLeaderboardName, int nScore)
    {
        Debug.Log("Add Score:" + nScore.ToString());
        // The upload finishes asynchronously; only a failed result code is logged, and nothing is
        // retried.
        EasySteamLeaderboards.Instance.UploadScoreToLeaderboard(sLeaderboardName, nScore, result =>
        {
            var success = result.resultCode;
            if (success != ESL_ResultCode.Success) Debug.Log("Failed Uploading: " + success);
        });
    }
    //this is going to be used to retrieve a leaderboard from Steamworks using a leaderboard name. 
    public void ShowUpdatedLeaderboard(string sLeaderboardName,int nStartIndex, int nEndIndex)
    {
        Debug.Log("Show Leaderboard:" + sLeaderboardName);
        // The fetch callback sets this flag only on failure; it then decides whether the board is
        // redrawn.
        bool bFailed = false;

        EasySteamLeaderboards.Instance.GetLeaderboard(sLeaderboardName, result =>
        {
            if (result.resultCode == ESL_ResultCode.Success)
            {
                Debug.Log("FOUND LEADERBOARD");
                for (int i = 0; i < result.GlobalEntries.Count; i++)
                {
                    Debug.Log(
                        $"Entry {i + 1}: {result.GlobalEntries[i].PlayerName} - {result.GlobalEntries[i].Score}\n");
                }

                // The names are compared exactly, including case and the space in "Feet Traveled".
                // A name that matches none of them fills no list, but the redraw coroutine still
                // starts and then draws nothing.
                if (sLeaderboardName == "ReactionTime")
                {
                    // Clearing first keeps rows from an earlier fetch from mixing with the new
                    // ones, and an empty result leaves an empty list.
                    listOfLeaderboard_ReactionTime.Clear();


                    for (int i = 0; i < result.GlobalEntries.Count; i++)
                    {
                        // Stored as "name,score"; UpdateLeaderboardOnScreen splits on the last comma,
                        // so "Player,42" shows as "Player" and "42".
                        string TempScoreData = result.GlobalEntries[i].PlayerName + "," + result.GlobalEntries[i].Score;

                        listOfLeaderboard_ReactionTime.Add(TempScoreData);
                    }

                }
                else if (sLeaderboardName == "TotalData")
                {
                    listOfLeaderboard_TotalData.Clear();


                    for (int i = 0; i < result.GlobalEntries.Count; i++)
                    {
                        string TempScoreData = result.GlobalEntries[i].PlayerName + "," + result.GlobalEntries[i].Score;

                        listOfLeaderboard_TotalData.Add(TempScoreData);
                    }
                }
                else if (sLeaderboardName == "TestLeaderboard")
                {
                    listOfLeaderboard_TestData.Clear();


                    for (int i = 0; i < result.GlobalEntries.Count; i++)
                    {
                        string TempScoreData = result.GlobalEntries[i].PlayerName + "," + result.GlobalEntries[i].Score;

                        listOfLeaderboard_TestData.Add(TempScoreData);

                        Debug.Log(
                            $"Entry {i + 1}: {result.GlobalEntries[i].PlayerName} - {result.GlobalEntries[i].Score}\n");
                    }
                }
                else if (sLeaderboardName == "Feet Traveled")
                {
                    listOfLeaderboard_FeetTraveledData.Clear();


                    for (int i = 0; i < result.GlobalEntries.Count; i++)
                    {
                        string TempScoreData = result.GlobalEntries[i].PlayerName + "," + result.GlobalEntries[i].Score;

                        listOfLeaderboard_FeetTraveledData.Add(TempScoreData);

                        Debug.Log(
                            $"Entry {i + 1}: {result.GlobalEntries[i].PlayerName} - {result.GlobalEntries[i].Score}\n");
                    }
                }
                else if (sLeaderboardName == "KILOBYTES")
                {
                    listOfLeaderboard_KilobyteData.Clear();

                    for (int i = 0; i < result.GlobalEntries.Count; i++)
                    {
                        string TempScoreData = result.GlobalEntries[i].PlayerName + "," + result.GlobalEntries[i].Score;

                        listOfLeaderboard_KilobyteData.Add(TempScoreData);
                    }
                }

            }
            else
            {
                Debug.Log("Failed Fetching: " + result.resultCode);
                bFailed = true;
            }

            // The redraw is started only after a successful fetch, so a failure leaves both the
            // lists and the on-screen rows as they were.
            if (bFailed == false)
            {
                // The coroutine runs on this component, so it only proceeds while this object
                // stays active and enabled.
                StartCoroutine(UpdateScoreBoard(sLeaderboardName));
            }
        }, 1, 100);
    }

    //Used to update the scoreboard. 
    IEnumerator UpdateScoreBoard(string sLeaderboardName)
    {
        // Started by the fetch callback once it has refilled the list; the list is drawn one second
        // later.
        yield return new WaitForSeconds(1);

        if (sLeaderboardName == "ReactionTime")
        {
            // The copy is taken after the one-second wait, so it holds whatever the list contains
            // at that moment.
            string[] temp = listOfLeaderboard_ReactionTime.ToArray();
            UpdateLeaderboardOnScreen(temp);
        }
        else if (sLeaderboardName == "TotalData")
        {
            string[] temp = listOfLeaderboard_TotalData.ToArray();
            UpdateLeaderboardOnScreen(temp);
        }
        else if (sLeaderboardName == "TestLeaderboard")
        {
            string[] temp = listOfLeaderboard_TestData.ToArray();

            // The guard keeps an empty list from throwing when the first entry is logged.
            Debug.Log("DATA: " + (listOfLeaderboard_TestData.Count > 0 ? listOfLeaderboard_TestData[0] : ""));
            UpdateLeaderboardOnScreen(temp);
        }
        else if (sLeaderboardName == "KILOBYTES")
        {
            string[] temp = listOfLeaderboard_KilobyteData.ToArray();

            UpdateLeaderboardOnScreen(temp);
        }
        else if (sLeaderboardName == "Feet Traveled")
        {
            string[] temp = listOfLeaderboard_FeetTraveledData.ToArray();

            UpdateLeaderboardOnScreen(temp);
        }
    }

  
   /// <summary>
   /// Each string is split at its last comma, so a name that itself contains commas stays whole:
   /// "A,B,42" becomes "A,B" and "42". A string with no comma gives an index of -1, and the
   /// Substring call then throws. Rows past the end of the data are not touched and keep their old
   /// text.
   /// </summary>
   public void UpdateLeaderboardOnScreen(string[] sLeaderboardData)
    {
        Debug.Log("CALLED THIS: " + (sLeaderboardData.Length > 0 ? sLeaderboardData[0] : ""));
        for (int i = 0; i < sLeaderboardData.Length; i++)
        {
            // Only the first 20 entries are drawn, and the rest are skipped.
            if (i < 20)
            {
                int nComma = sLeaderboardData[i].LastIndexOf(',');
                string[] TempFinalData = { sLeaderboardData[i].Substring(0, nComma), sLeaderboardData[i].Substring(nComma + 1) };
                Debug.Log("ScoreData: " + TempFinalData[0] + " - " + TempFinalData[1]);
                tmp_LeaderboardNames[i].text = TempFinalData[0];
                tmp_LeaderboardScores[i].text = TempFinalData[1];
            }

        }
    }


}
