namespace LanvoLix
{
    /// <summary>
    /// Per-region gameplay values, one entry per region in DataManager.regionInfos, in the same
    /// order as CsvImporter.main.regions.
    /// </summary>
    [System.Serializable]
    public class RegionInfo
    {
        public float startingSignal;
        public float endingSignal;
        public float maxSignal;
        public int minDroneCap;
        public int droneCap;
        public float timerEndDelay;
        public string timerEndSoundName;
        public float satMaxData;
        public string npcCodeName;
    }
}
