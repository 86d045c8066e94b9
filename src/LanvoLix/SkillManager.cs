using System.Collections.Generic;
using UnityEngine;

namespace LanvoLix
{
    /// <summary>
    /// Skills hub: skill levels, Demon's Leverage, Tunnel Vision and the skips they grant. The
    /// per-level Inspector lists hold one entry per level, level 1 first.
    /// </summary>
    public class SkillManager : MonoBehaviour
    {
        [Header("Levels")]
        public int rfLevel = 1;
        public int dlLevel = 1;
        public int tvLevel = 1;

        [Header("Skips")]
        public int skipsLeft;

        [Header("Demon's Leverage")]
        public bool isDLActive;
        public bool isDLWindowActive;
        public List<float> dlChancePerLevel = new List<float>();
        public List<float> dlDurationPerLevel = new List<float>();

        [Header("Tunnel Vision")]
        public bool isTVActive;
        public int currentTVCorrectStroops;
        public List<int> tvStroopsPerLevel = new List<int>();
        public List<int> tvSkipsPerLevel = new List<int>();
        public List<string> tvStroops = new List<string>();

        public static SkillManager main;

        /// <summary>
        /// Rythmic Feel keeps its own state; false when the scene has no RythmicFeelManager.
        /// </summary>
        public bool isRFActive
        {
            get { return RythmicFeelManager.main != null && RythmicFeelManager.main.isRFActive; }
        }

        private void Awake()
        {
            main = this;
        }

        /// <summary>
        /// The saved Rythmic Feel level, loaded into rfLevel, is the one RythmicFeelManager plays.
        /// </summary>
        private void Start()
        {
            if (RythmicFeelManager.main != null) RythmicFeelManager.main.level = rfLevel;
        }

        #region SKIPS

        /// <summary>
        /// Called after each decoded satellite: takes one skip off, so a streak runs skipsLeft
        /// below zero. Tunnel Vision ends once its skips are used up.
        /// </summary>
        public void GetNext()
        {
            skipsLeft--;
            if (isTVActive && skipsLeft <= 0)
            {
                isTVActive = false;
            }
        }

        public void ResetSkip()
        {
            skipsLeft = 0;
        }

        #endregion

        #region DEMONS LEVERAGE

        /// <summary>
        /// Chance in percent for dlLevel.
        /// </summary>
        public float GetDLChancePerLevel()
        {
            return dlChancePerLevel[dlLevel - 1];
        }

        /// <summary>
        /// Signal duration in seconds for dlLevel.
        /// </summary>
        public float GetDLDurationPerLevel()
        {
            return dlDurationPerLevel[dlLevel - 1];
        }

        public void StartDL()
        {
            isDLActive = true;
            isDLWindowActive = true;
        }

        public void Fail()
        {
            isDLActive = false;
            isDLWindowActive = false;
        }

        #endregion

        #region TUNNEL VISION

        /// <summary>
        /// Once tvLevel's count of quick correct answers is reached, Tunnel Vision starts with
        /// that level's skips and the count starts over.
        /// </summary>
        public void TVCorrectStroop()
        {
            currentTVCorrectStroops++;
            if (currentTVCorrectStroops >= tvStroopsPerLevel[tvLevel - 1])
            {
                isTVActive = true;
                skipsLeft = tvSkipsPerLevel[tvLevel - 1];
                currentTVCorrectStroops = 0;
            }
        }

        public void TVIncorrectStroop()
        {
            currentTVCorrectStroops = 0;
        }

        public string GetNextTVStroop()
        {
            return tvStroops[Random.Range(0, tvStroops.Count)];
        }

        #endregion
    }
}
