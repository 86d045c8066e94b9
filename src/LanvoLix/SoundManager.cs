/*
 * Plays named sound clips from sfxList through the single AudioSource on this object. Clips are
 * found by a case-insensitive name search, and unknown names are skipped with a warning.
 * audioVolume and musicVolume are set from saved settings by SaveLoadManager.Load. The first
 * instance to wake becomes main.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

namespace LanvoLix
{
    public class SoundManager : MonoBehaviour
    {
        // SFX
        public List<AudioClip> sfxList = new List<AudioClip>();
        public AudioSource aSource;

        public static SoundManager main;

        public float audioVolume = 1;
        public float musicVolume = 1;

        void Awake()
        {
            // Only the first instance registers, but each instance still takes its own
            // AudioSource.
            if (main == null)
                main = this;
            aSource = GetComponent<AudioSource>();
        }

        public void PlayOneShot(string _sfxName)
        {
            AudioClip curClip = GetClipByName(_sfxName);
            if (curClip == null) return;

            // Pitch stays on the shared source between calls, so it is reset here; otherwise the
            // pitch of an earlier randomized call would carry over.
            aSource.pitch = 1;
            aSource.PlayOneShot(curClip, audioVolume);
        }
        public void PlayOneShot(string _sfxName, float _minPitch, float _maxPitch)
        {
            AudioClip curClip = GetClipByName(_sfxName);
            if (curClip == null) return;

            aSource.pitch = Random.Range(_minPitch, _maxPitch);
            aSource.PlayOneShot(curClip,audioVolume);
        }
        public void PlayOneShot(string _sfxName, float _pitch)
        {
            AudioClip curClip = GetClipByName(_sfxName);
            if (curClip == null) return;

            aSource.pitch = _pitch;
            aSource.PlayOneShot(curClip, audioVolume);
        }
        /// <summary>
        /// The source is stopped before playing, and the clip plays at musicVolume instead of
        /// audioVolume.
        /// </summary>
        public void PlayOneShotMusic(string _sfxName)
        {
            if (GetClipByName(_sfxName) == null) return;

            if (aSource.isPlaying)
            {
                aSource.Stop();
            }
            aSource.pitch = 1;
            aSource.PlayOneShot(GetClipByName(_sfxName), musicVolume);
        }

        public void StopSound()
        {
            if (aSource.isPlaying)
                aSource.Stop();
        }

        /// <summary>
        /// The search is linear and the first name match wins. A missing clip logs a warning and
        /// returns null, which every caller checks.
        /// </summary>
        public AudioClip GetClipByName(string _name)
        {
            foreach (var clip in sfxList)
            {
                if (clip.name.ToLower() == _name.ToLower())
                {
                    return clip;
                }
            }
            Debug.LogWarning("Audio Clip: " + _name + " was not found in the list, add it or check the spelling");
            return null;
        }

        public void SetAudioVolume(float _value)
        {
            audioVolume = _value;
        }
        public void SetMusicVolume(float _value)
        {
            musicVolume = _value;
        }
    }
}
