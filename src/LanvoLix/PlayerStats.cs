/*
 * Holds one tunable multiplier on a component, defaulting to 2.
 */
using UnityEngine;

namespace LanvoLix
{
    public class PlayerStats : MonoBehaviour
    {
        public float rythmicFeelMultiplier = 2f;
    }
}
