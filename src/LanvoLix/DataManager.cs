/*
 * Keeps game-wide tuning values, per-data-type settings and region colour and info lists on one
 * component. Other scripts reach it through the static main reference, which is assigned in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LanvoLix
{
    public class DataManager : MonoBehaviour
    {
        public Material goldChipMaterial;

        [Header("Gameplay Variables")]
        public float dronePrice;
        public float terrabytePrice;
        public float droneDownRate;

        public List<DataTypeStructure> dataTypeStructs = new List<DataTypeStructure>();

        [Header("Regions Info")]
        public List<RegionColors> regionColors = new List<RegionColors>();
        public List<RegionInfo> regionInfos = new List<RegionInfo>();


        public static DataManager main;

        private void Awake()
        {
            main = this;
        }

        /// <summary>
        /// Fixed-point with two decimals, so 3.14159 becomes "3.14".
        /// </summary>
        public static string FormatFloat00(float _nr)
        {
            return _nr.ToString("F2");
        }
    }

    /// <summary>
    /// Settings for one data type: a signal value, a dollar value, and the delay and sound used
    /// when its timer ends.
    /// </summary>
    [System.Serializable]
    public class DataTypeStructure
    {
        public DataType dataType;
        public float signal;
        public float valueUSD;
        public float timerEndDelay;
        public string timerEndSoundName;
    }
}
