/*
 * Pairs a name with a region, and lets a component carry one NPC with an id.
 */
using UnityEngine;
using UnityEngine.Events;

namespace LanvoLix
{
    public class NPC
    {
        public string name;
        public RegionData region;
    }

    public class NPCBehaviour : MonoBehaviour
    {
        public int npcID;
        public NPC npc;
    }
}
