namespace LanvoLix
{
    /// <summary>
    /// One tier of GameManager.regionsBalance: the drone count the tier runs up to and the
    /// multiplier it ends on.
    /// </summary>
    [System.Serializable]
    public class RegionBalance
    {
        public int dronesAtStart;
        public float multiplier;

        public float endMultiplier()
        {
            return multiplier;
        }
    }
}
