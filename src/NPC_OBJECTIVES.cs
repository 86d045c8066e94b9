/*
 * Tracks objectives that unlock from a completion count kept in PlayerPrefs. The count and one 0/1
 * flag per objective are stored there, with each objective's name as its flag key.
 * IncreaseObjectiveCount raises and saves the count, then StroopsOnBeatUpdate recomputes every
 * flag from the thresholds. ObjectivesUpdate only reloads flags from storage, and
 * bIsObjectiveUnlocked reads the flags held in memory.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// sObjectiveName doubles as the PlayerPrefs key for this objective's flag, and nTotalStroops is
/// the count at which its band starts.
/// </summary>
[System.Serializable]
public class npc_base_objective
{
    [Tooltip("make sure this is lowercase and underscores only no spaces")]
    public string sObjectiveName;
    public int nTotalStroops;
    public bool bOjectiveAchieved;
}
public class NPC_OBJECTIVES : MonoBehaviour
{
    public int nTotalObjectiveCount;
    public List<npc_base_objective> ObjectivesList;
    // Start is called before the first frame update
    void Start()
    {
        // Loads the stored count and flags; a missing key reads as 0, so those flags start false.
        ObjectivesUpdate();
    }

    /// <summary>
    /// Zeroes the count and every listed flag in storage, then reloads, leaving all flags false.
    /// </summary>
    public void ResetAllObjectives()
    {
        nTotalObjectiveCount = 0;
        PlayerPrefs.SetInt("nTotalObjectiveCount", nTotalObjectiveCount);
        for (int i = 0; i < ObjectivesList.Count; i++)
        {
            PlayerPrefs.SetInt(ObjectivesList[i].sObjectiveName, 0);
        }
        ObjectivesUpdate();
    }
    public void ObjectivesUpdate()
    {
        nTotalObjectiveCount = PlayerPrefs.GetInt("nTotalObjectiveCount");
        for (int i = 0; i < ObjectivesList.Count; i++)
        {
            if (PlayerPrefs.GetInt(ObjectivesList[i].sObjectiveName) == 1)
            {
                ObjectivesList[i].bOjectiveAchieved = true;
            }
            else
            {
                ObjectivesList[i].bOjectiveAchieved = false;
            }
        }
    }
    public int HowManyStroopsCompleted()
    {
        return nTotalObjectiveCount;
    }


    /// <summary>
    /// Names must match exactly, case included; an unknown name logs and returns false.
    /// </summary>
    public bool bIsObjectiveUnlocked(string sObjectiveName)
    {
        for (int i = 0; i < ObjectivesList.Count; i++)
        {
            if (ObjectivesList[i].sObjectiveName == sObjectiveName)
            {
                return ObjectivesList[i].bOjectiveAchieved;
            }
        }
        Debug.Log("This should not happen");
        return false;
    }

    public void IncreaseObjectiveCount()
    {
        nTotalObjectiveCount++;
        PlayerPrefs.SetInt("nTotalObjectiveCount", nTotalObjectiveCount);

        StroopsOnBeatUpdate();
    }
    /// <summary>
    /// Does nothing unless at least two objectives are listed.
    /// </summary>
    public void StroopsOnBeatUpdate()
    {
        int nStroopsComplete = nTotalObjectiveCount;
        if (ObjectivesList.Count > 1)
        {

            if (nStroopsComplete > 0 && nStroopsComplete < ObjectivesList[0].nTotalStroops)
            {
                ObjectivesList[0].bOjectiveAchieved = true;
                PlayerPrefs.SetInt(ObjectivesList[0].sObjectiveName, 1);
            }
            else
            {
                ObjectivesList[0].bOjectiveAchieved = false;
                PlayerPrefs.SetInt(ObjectivesList[0].sObjectiveName, 0);
            }



            // The loop also tests index 0, so its final state comes from this band test, not the
            // check above. A count equal to a threshold falls in the band that starts there.
            for (int i = 0; i < ObjectivesList.Count; i++)
            {
                // With thresholds 1, 5, 10, a count of 3 sets only index 0 (3 >= 1 and 3 < 5) and
                // a count of 5 sets only index 1. With ascending thresholds at most one band
                // holds, and every other objective is reset to false.
                if (i != ObjectivesList.Count - 1)
                {
                    if (nStroopsComplete >= ObjectivesList[i].nTotalStroops &&
                        nStroopsComplete < ObjectivesList[i + 1].nTotalStroops)
                    {
                        ObjectivesList[i].bOjectiveAchieved = true;
                        PlayerPrefs.SetInt(ObjectivesList[i].sObjectiveName, 1);
                    }
                    else
                    {
                        ObjectivesList[i].bOjectiveAchieved = false;
                        PlayerPrefs.SetInt(ObjectivesList[i].sObjectiveName, 0);
                    }
                }

            }

            // The last objective is achieved once the count reaches its threshold.
            if (nStroopsComplete >= ObjectivesList[ObjectivesList.Count - 1].nTotalStroops)
            {
                ObjectivesList[ObjectivesList.Count - 1].bOjectiveAchieved = true;
                PlayerPrefs.SetInt(ObjectivesList[ObjectivesList.Count - 1].sObjectiveName, 1);
            }
            else
            {
                ObjectivesList[ObjectivesList.Count - 1].bOjectiveAchieved = false;
                PlayerPrefs.SetInt(ObjectivesList[ObjectivesList.Count - 1].sObjectiveName, 0);
            }
        }
    }
}
