/*
 * Serializable colour set for one named region: its own colour, chip start and end colours, fade
 * colours and a chip material.
 */
using UnityEngine;

namespace LanvoLix
{
    [System.Serializable]
    public class RegionColors
    {
        public string regionName;
        public Color regionColor;
        public Color startChipColor;
        public Color endChipColor;
        [Header("Fade In Out Chips")]
        public Color startFadeColor;
        public Color endFadeColor;
        public Material chipMaterial;
    }
}
