/*
 * Drives one row of the settings menu, with its behaviour picked by type. Quality, audio and music
 * rows cycle through labelled options, the windowed row is an on/off toggle, and the factory-reset
 * row sends a PlayMaker event on mouse down. Start pushes the saved value through SwitchOption or
 * SwitchToggle in load-up mode, which refreshes the visuals without sound or a save. Player
 * changes take the same path, then OnOptionSwitch applies the value and writes it into the save
 * data before SaveLoadManager saves. OnSelect and OnDeselect animate the arrow, title and lights
 * with coroutines eased by SettingsUI.main's curve.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;



namespace LanvoLix
{
    public class SettingsUIButton : MonoBehaviour
    {
        public SettingType type;
        public Light generalLight;
        public TextMeshPro arrow;
        public Light arrowLight;
        public Light xLight;
        public TextMeshPro titleText;

        [Header("Multiple Options")]
        public bool hasMultipleOptions;
        /// <summary>
        /// Index into options, xOffsets and xColors. SwitchOption reads all three lists at this
        /// index, so each list needs at least options.Count entries.
        /// </summary>
        public int curOption;
        public RectTransform xTransform;
        public TextMeshPro percentageText;
        public TextMeshPro xText;
        public List<string> options = new List<string>();
        public List<float> xOffsets = new List<float>();
        public List<Color> xColors = new List<Color>();

        [Header("Toggle")]
        public bool isToggleOn;
        public Color activeColor;
        public Color negColor;
        public Animator lastBracket;

        [Header("Factory Reset")]
        public GameObject fsmObject;

        private Animator arrowAnimator;
        private Animator titleTextAnimator;

        void Awake()
        {
            arrowAnimator = arrow.GetComponent<Animator>();
            titleTextAnimator = titleText.GetComponent<Animator>();
            // The windowed row starts with its x hidden; SwitchToggle in Start shows it again only
            // when the toggle ends up on.
            if(type == SettingType.Windowed)
            {
                xTransform.gameObject.SetActive(false);
            }
        }
        void Start()
        {
            switch (type)
            {
                case SettingType.Quality:
                    curOption = SaveLoadManager.main.saveData.settingsData.quality;
                    // Load-up call. Passing the current value as _fixedOption leaves changed
                    // false, but _loadUp still forces the visuals and OnOptionSwitch to run. Sound
                    // and saving are skipped.
                    SwitchOption(0, curOption, true);
                    break;
                case SettingType.Audio:
                    curOption = SaveLoadManager.main.saveData.settingsData.audio;
                    SwitchOption(0, curOption, true);
                    break;
                case SettingType.Music:
                    curOption = SaveLoadManager.main.saveData.settingsData.music;
                    SwitchOption(0, curOption, true);
                    break;
                case SettingType.Windowed:
                    // SwitchToggle flips isToggleOn, so it is set to the opposite of the saved flag
                    // first. _loadUp silences the click sound and skips the apply and save.
                    isToggleOn = !SaveLoadManager.main.saveData.settingsData.windowed;
                    SwitchToggle(true);
                    break;
                case SettingType.FactoryReset:
                    break;

            }
        }

        public void OnSelect()
        {
            arrow.enabled = true;
            arrowLight.enabled = true;
            arrow.color = new Color(arrow.color.r, arrow.color.g, arrow.color.b, 1f);
            // Eases the arrow light from 3.6 to 6.3 over 0.2 seconds.
            StartCoroutine(IChangeLightIntensityOverTime(arrowLight, 0.2f, 3.6f, 6.3f));
            if (arrowAnimator != null && arrowAnimator.enabled)
            {
                arrowAnimator.Play("Settings_Arrow_In");
            }
            titleTextAnimator.enabled = true;
            titleTextAnimator.Play("Setting_Select");
            generalLight.enabled = true;
            StartCoroutine(IChangeLightIntensityOverTime(generalLight, 0.2f, 0.6f, 0.4f));
            SoundManager.main.PlayOneShot("Settings_Switch", 0.99f, 1.02f);
        }
        public void OnDeselect()
        {
            Debug.Log("Deselected button: " + gameObject.name);
            arrowLight.enabled = false;
            arrow.enabled = false;
            arrowAnimator.Play("Settings_Arrow_Out");
            titleTextAnimator.Play("Setting_Deselect");
            StartCoroutine(IChangeLightIntensityOverTime(generalLight, 0.2f, 0.4f, 0.1f));

        }
        private void Update()
        {
            if(SettingsUI.main.selectedButton != this)
            {
                _ = arrow.enabled;
            }
        }
        public IEnumerator ITurnOffMainLight(float _delay)
        {
            yield return new WaitForSeconds(_delay);
            generalLight.intensity = 0f;

        }
        /// <summary>
        /// Moves _light's intensity from _a to _b over _duration seconds along
        /// SettingsUI.main.easeInCubic. Example with the select call (0.2, 3.6, 6.3): a curve value
        /// of 0.5 gives 3.6 + 0.5 × 2.7 = 4.95. The last line snaps to _b, since t usually
        /// overshoots _duration between frames.
        /// </summary>
        public IEnumerator IChangeLightIntensityOverTime(Light _light, float _duration, float _a, float _b)
        {
            float t = 0f;
            AnimationCurve ac = SettingsUI.main.easeInCubic;
            while (t < _duration)
            {
                _light.intensity = _a + (ac.Evaluate(t / _duration) * (_b - _a));
                yield return new WaitForEndOfFrame();
                t += Time.deltaTime;
            }
            _light.intensity = _b;

        }

        /// <summary>
        /// A non-zero _dir steps through options with wrap-around; a _dir of 0 jumps to
        /// _fixedOption. Example with five options: curOption 4 and _dir +1 gives 5, which wraps to
        /// 0. curOption 0 and _dir -1 gives -1, which wraps to 4.
        /// </summary>
        public void SwitchOption(int _dir, int _fixedOption = 0, bool _loadUp = false)
        {
            bool changed = false;
            if (_dir != 0)
            {
                curOption += _dir;
                if (curOption < 0)
                {
                    curOption = options.Count - 1;
                }
                if(curOption > options.Count - 1)
                {
                    curOption = 0;
                }
                changed = true;
            }
            else if(curOption != _fixedOption)
            {
                Debug.Log("CHANGED, curOption = " + curOption + " fixedOption = " + _fixedOption);
                curOption = _fixedOption;
                changed = true;
            }
            // _loadUp forces a refresh even when the value did not change, which is how Start
            // shows the saved option.
            if (changed || _loadUp)
            {
                xTransform.localPosition = new Vector3(xOffsets[curOption], xTransform.localPosition.y, xTransform.localPosition.z);
                percentageText.text = options[curOption];
                xText.color = xColors[curOption];
                OnOptionSwitch();

                // Player-made changes only: a preview sound for the music and audio rows, then a
                // save to persist what OnOptionSwitch stored.
                if (!_loadUp)
                {
                    if (type == SettingType.Music)
                    {
                        if (GameManager.main.currentRegion.name == "STORM THE STRATOSPHERE")
                        {
                            SoundManager.main.PlayOneShotMusic("sts_selected");
                        }
                        else
                        {
                            SoundManager.main.PlayOneShotMusic("es_selected");
                        }
                    }
                    else if (type == SettingType.Audio)
                    {
                        // Random.Range with ints excludes the upper bound, so this picks sfx_vol1
                        // to sfx_vol4.
                        int sfxnum = Random.Range(1, 5);
                        SoundManager.main.PlayOneShot("sfx_vol" + sfxnum.ToString(), 0.97f, 1.03f);
                    }

                    SaveLoadManager.main.Save();
                }
            }
        }

        /// <summary>
        /// Applies curOption, or the toggle, to the engine and copies it into the save data. It
        /// does not save by itself; callers follow it with SaveLoadManager.main.Save() except
        /// during load-up.
        /// </summary>
        public void OnOptionSwitch()
        {
            Debug.Log("ONOPTIONSWITCH");
            switch (type)
            {
                case SettingType.Quality:
                    QualitySettings.SetQualityLevel(curOption);
                    SaveLoadManager.main.saveData.settingsData.quality = curOption;
                    break;
                case SettingType.Audio:
                    // Each option step adds 0.2 volume: option 3 gives 0.6 and option 5 gives 1.0.
                    SoundManager.main.SetAudioVolume(curOption * 0.2f);
                    SaveLoadManager.main.saveData.settingsData.audio = curOption;
                    break;
                case SettingType.Music:
                    SoundManager.main.SetMusicVolume(curOption * 0.2f);
                    SaveLoadManager.main.saveData.settingsData.music = curOption;
                    break;
                case SettingType.Windowed:
                    // Keeps the current width and height and only switches fullscreen: a toggle
                    // that is on passes fullscreen false, which gives a windowed screen.
                    Screen.SetResolution(Screen.width, Screen.height, !isToggleOn);
                    SaveLoadManager.main.saveData.settingsData.windowed = isToggleOn;
                    break;
                case SettingType.FactoryReset:
                    break;
            }
        }

        bool isSwitchingToggle;
        IEnumerator ISwitchingToggle(float _dur)
        {
            isSwitchingToggle = true;
            yield return new WaitForSeconds(_dur);
            isSwitchingToggle = false;
        }

        /// <summary>
        /// Flips isToggleOn and plays the matching on or off animation, light ease and x fade. The
        /// lock coroutine runs as long as the light ease (0.2 s on, 0.4 s off), and any call during
        /// that window is dropped, so fast repeated clicks don't flip twice. Outside load-up, it
        /// also plays a click sound, applies the setting and saves.
        /// </summary>
        public void SwitchToggle(bool _loadUp = false)
        {
            if (!isSwitchingToggle)
            {
                isToggleOn = !isToggleOn;

                if (isToggleOn)
                {
                    // Re-shows the x that Awake hides. Setting activeColor also replaces the zero
                    // alpha left behind by the off branch's fade.
                    xTransform.gameObject.SetActive(true);
                    xText.color = activeColor;
                    arrowAnimator.Play("Settings_Arrow_Select");
                    lastBracket.enabled = true;
                    lastBracket.Play("[]_Active");
                    xText.GetComponent<Animator>().Play("x_in");
                    StartCoroutine(IChangeLightIntensityOverTime(xLight, 0.2f, 1.8f, 0.5f));
                    StartCoroutine(ISwitchingToggle(0.2f));
                }
                else
                {
                    xText.color = negColor;
                    arrowAnimator.Play("Settings_Arrow_Select");
                    lastBracket.Play("[]_Deactive");
                    xText.GetComponent<Animator>().Play("x_out");
                    StartCoroutine(IChangeAlphaOverTime(xText, 0.4f, 1f, 0f));
                    StartCoroutine(IChangeLightIntensityOverTime(xLight, 0.4f, 1.4f, 0f));
                    StartCoroutine(ISwitchingToggle(0.4f));
                }
                if (!_loadUp)
                {
                    SoundManager.main.PlayOneShot("Settings_Change2", 0.99f, 1.02f);
                    OnOptionSwitch();
                    SaveLoadManager.main.Save();
                }



            }

        }

        public void MouseUp()
        {
            Debug.Log("Mouse Up");
        }
        /// <summary>
        /// Sends a PlayMaker event through PlayMakerUtils to fsmObject, the object set under the
        /// Factory Reset header, using the names "REPLAY INTRO" and "Start".
        /// </summary>
        public void MouseDown()
        {
            Debug.Log("Mouse Down");
            PlayMakerUtils.SendEventToGameObjectFsmByName(null, fsmObject, "REPLAY INTRO", "Start");
        }

        public IEnumerator IChangeAlphaOverTime(TextMeshPro _text, float _duration, float _a, float _b)
        {
            float t = 0f;
            AnimationCurve ac = SettingsUI.main.easeInCubic;
            while (t < _duration)
            {
                _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, _a + (ac.Evaluate(t / _duration) * (_b - _a)));
                yield return new WaitForEndOfFrame();
                t += Time.deltaTime;
            }
            _text.color = new Color(_text.color.r, _text.color.g, _text.color.b, _b);
        }

    }
}
