/*
 * Picks a guidance voice clip from saved progress and loops it while database typing mode is on.
 * Refresh tries three cases in order: the sell clip, then the system clip once any USB is
 * unlocked, then the clip of the first completed region whose NPC is not yet typed. The
 * press-space prompt shows whenever a clip was found, even when nothing plays. EnterTyping and
 * ExitTyping toggle isTypingDB, which Refresh checks before playing.
 */
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker.Actions;
using HutongGames.PlayMaker;

namespace LanvoLix
{
    public class Announcer : MonoBehaviour
    {
        public List<AudioClip> npcClips = new List<AudioClip>();
        public AudioClip databaseNotDiscoveredClip;

        public AudioSource audioSource;
        public AudioClip sellClip;
        public AudioClip buyClip;
        public AudioClip sysClip;

        public GameObject mainMenuFSM;
        public GameObject pressSpaceText;
        public static Announcer main;
        public bool isTypingDB = false;
        private void Awake()
        {
            main = this;
        }
        public void Refresh(int _region)
        {
            _region = GameManager.main.curSelectedRegion;
            float lastSatPercent = GameManager.main.GetCurRegionSatPercentageDone(0);
            bool _active = false;
            AudioClip clip = null;
            if (!SaveLoadManager.main.gameSaveData.sellDiscovered && GameManager.main.EnoughToSell())
            {
                clip = sellClip;
                _active = true;
                // The sell case also sends a PlayMaker event to the main menu object's FSM,
                // besides choosing the clip.
                PlayMakerUtils.SendEventToGameObjectFsmByName(null, mainMenuFSM, "MENU", "TERMINAL", null);
            }

            else if (!SaveLoadManager.main.gameSaveData.sysDiscovered && SaveLoadManager.main.GetUSBUnlockedCount() > 0)
            {
                clip = sysClip;
                _active = true;
            }
            else
            {
                // The count of completed regions bounds the search, and one index picks both the
                // typed flag and the clip, so npcClips needs at least that many entries. With two
                // regions done, npcTyped[0] true and npcTyped[1] false, clip 1 is chosen.
                for (int i = 0; i < SaveLoadManager.main.GetCompletedRegions(); i++)
                {
                    if (!SaveLoadManager.main.gameSaveData.npcTyped[i])
                    {
                        clip = npcClips[i];
                        _active = true;
                        break;
                    }
                }
            }

            pressSpaceText.SetActive(_active);

            if (clip != null && isTypingDB)
            {
                audioSource.volume = 0.6f;
                audioSource.loop = true;
                audioSource.clip = clip;
                audioSource.Play();
            }
            else
            {
                Stop();
            }

        }

        /// <summary>
        /// Clearing the clip and restoring volume 1 keeps the 0.6 typing volume from carrying into
        /// later playback.
        /// </summary>
        public void Stop()
        {
            audioSource.loop = false;
            audioSource.Stop();
            audioSource.volume = 1;
            audioSource.clip = null;
        }
        public void EnterTyping()
        {
            isTypingDB = true;
            // This only lowers a clip that is already playing. Playback itself starts from a later
            // Refresh, as DBDiscovered calls on first discovery.
            if (audioSource.isPlaying)
            {
                audioSource.volume = 0.6f;
            }

        }
        public void ExitTyping()
        {
            isTypingDB = false;
            Stop();

        }
    }
}
