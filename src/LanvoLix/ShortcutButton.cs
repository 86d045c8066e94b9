/*
 * Lets the player rebind one of three shortcuts (system, settings, sell) to a key from
 * ShortcutManager.main.allowedShortcutKeys, storing the choice as an index into that list in the
 * save data. Start loads and labels the saved key. OnClick arms assign mode, and Update then waits
 * for the first allowed key pressed. SuccesefulAssign rejects a key already held by another
 * shortcut type. Assign stores, labels, animates and saves an accepted key, while Fail shakes the
 * label and flashes it red and leaves assign mode on so another key can be tried.
 */
using System.Collections;
using System.Collections.Generic;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;

namespace LanvoLix
{
    public class ShortcutButton : MonoBehaviour
    {
        public ShortcutType shortcutType;

        /// <summary>
        /// While true, Update listens for keys; OnClick sets it and only Assign clears it.
        /// </summary>
        public bool readyToAssign;
        public int assignedKeyCodeID;
        public Animator anim;
        public float lightFrom = 1.5f;
        public float lightTo = 0.6f;
        public Light l;
        /// <summary>
        /// nextSeq and failSeq cycle through 1, 2 and 3 to rotate the Next and Fail sound variants.
        /// </summary>
        private int nextSeq = 1;
        private int failSeq = 1;
        public TMP_Text text;
        public Color wrongKeyColor;
        private Color normalColor;
        /// <summary>
        /// Handle of the running red fade, kept so Fail can stop it before starting another.
        /// </summary>
        private Coroutine colorFade;
        public GameObject warningText;

        #region INITING

        private void Start()
        {
            normalColor = text.color;
            warningText.SetActive(false);
            InitKeyCode();
        }
        public void InitKeyCode()
        {
            switch (shortcutType)
            {
                case ShortcutType.System:

                    // A saved index past the end of the key list is replaced by the lowest index
                    // the settings shortcut doesn't use, and it is saved at once. Example: four
                    // keys, systemShortcut 7 and settingsShortcut 0 give index 1.
                    if (SaveLoadManager.main.saveData.settingsData.systemShortcut > ShortcutManager.main.allowedShortcutKeys.Count - 1)
                    {
                        for (int i = 0; i < ShortcutManager.main.allowedShortcutKeys.Count; i++)
                        {
                            if (i != SaveLoadManager.main.saveData.settingsData.settingsShortcut)
                            {
                                assignedKeyCodeID = i;
                                SaveLoadManager.main.saveData.settingsData.systemShortcut = i;
                                SaveLoadManager.main.Save();
                                break;
                            }
                        }
                    }
                    else
                    {
                        assignedKeyCodeID = SaveLoadManager.main.saveData.settingsData.systemShortcut;
                    }
                    break;
                case ShortcutType.Settings:

                    // Same repair for the settings shortcut, avoiding the system shortcut's index.
                    if (SaveLoadManager.main.saveData.settingsData.settingsShortcut > ShortcutManager.main.allowedShortcutKeys.Count - 1)
                    {
                        for (int i = 0; i < ShortcutManager.main.allowedShortcutKeys.Count; i++)
                        {
                            if (i != SaveLoadManager.main.saveData.settingsData.systemShortcut)
                            {
                                assignedKeyCodeID = i;
                                SaveLoadManager.main.saveData.settingsData.settingsShortcut = i;
                                SaveLoadManager.main.Save();
                                break;
                            }
                        }
                    }
                    else
                    {
                        assignedKeyCodeID = SaveLoadManager.main.saveData.settingsData.settingsShortcut;
                    }
                    break;
                case ShortcutType.Sell:
                    assignedKeyCodeID = SaveLoadManager.main.saveData.settingsData.sellShortcut;
                    break;
            }
            text.text = string.Format("SHORTCUT: [ {0} ]", ShortcutManager.main.allowedShortcutKeys[assignedKeyCodeID]);
        }
        #endregion

        #region CLICKED
        public void OnClick()
        {
            // Does nothing while already armed. Otherwise it shows a blank key, reveals the
            // warning text and sends "Enter" to its FSM; Assign later sends "EXIT".
            if (!readyToAssign)
            {
                readyToAssign = true;
                text.text = "SHORTCUT: [ _ ]";
                warningText.SetActive(true);
                PlayMakerUtils.SendEventToGameObjectFsmByName(null, warningText, "FSM", "Enter");
            }
        }
        #endregion

        #region SUCCSESS OR FAIL
        private void Update()
        {
            if (readyToAssign)
            {
                // Keys are checked in list order, and the loop stops at the first one pressed this
                // frame, so one press gives one attempt.
                for (int i = 0; i < ShortcutManager.main.allowedShortcutKeys.Count; i++)
                {
                    if (Input.GetKeyDown(ShortcutManager.main.allowedShortcutKeys[i]))
                    {
                        if (SuccesefulAssign(i))
                        {
                            Assign(i);
                        }
                        else
                        {
                            Fail();
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Returns true when index i is free. It is rejected if another shortcut type already uses
        /// it, while the shortcut's own current key is accepted. Example: system 2, settings 0,
        /// sell 1; the Settings button fails on 2 or 1 and succeeds on 0.
        /// </summary>
        public bool SuccesefulAssign(int i)
        {
            switch (shortcutType)
            {
                case ShortcutType.System:

                    if (i == SaveLoadManager.main.saveData.settingsData.settingsShortcut || i == SaveLoadManager.main.saveData.settingsData.sellShortcut) //Shortcuts cant be equal
                    {
                        return false;
                    }
                    break;
                case ShortcutType.Settings:

                    if (i == SaveLoadManager.main.saveData.settingsData.systemShortcut || i == SaveLoadManager.main.saveData.settingsData.sellShortcut) //Shortcuts cant be equal
                    {
                        return false;
                    }
                    break;
                case ShortcutType.Sell:

                    if (i == SaveLoadManager.main.saveData.settingsData.settingsShortcut) //Shortcuts cant be equal
                    {
                        return false;
                    }
                    if (i == SaveLoadManager.main.saveData.settingsData.systemShortcut) //Shortcuts cant be equal
                    {
                        return false;
                    }
                    break;
            }
            return true;
        }

        /// <summary>
        /// Clears assign mode, then labels and saves the new key and sends "EXIT" to the warning
        /// text's FSM. It also plays the confirm animation, a rotating Next sound and a light ease
        /// from lightFrom to lightTo.
        /// </summary>
        public void Assign(int _keyID)
        {
            // Stops a running light ease or red fade so two coroutines don't write at once, and
            // puts the label back to its normal colour.
            StopAllCoroutines();
            text.color = normalColor;
            readyToAssign = false;
            assignedKeyCodeID = _keyID;
            PlayMakerUtils.SendEventToGameObjectFsmByName(null, warningText, "FSM", "EXIT");

            text.text = string.Format("SHORTCUT: [ {0} ]", ShortcutManager.main.allowedShortcutKeys[assignedKeyCodeID]);

            anim.Play("Shortcut_Confirm");
            SoundManager.main.PlayOneShot("Next" + nextSeq.ToString());
            nextSeq++;
            if(nextSeq > 3)
            {
                nextSeq = 1;
            }
            StartCoroutine(IEaseOutLight(lightFrom, lightTo, 0.2f));
            switch (shortcutType)
            {
                case ShortcutType.System:                
                    SaveLoadManager.main.saveData.settingsData.systemShortcut = assignedKeyCodeID;
                    break;
                case ShortcutType.Settings:
                    SaveLoadManager.main.saveData.settingsData.settingsShortcut = assignedKeyCodeID;
                    break;
                case ShortcutType.Sell:
                    SaveLoadManager.main.saveData.settingsData.sellShortcut = assignedKeyCodeID;
                    break;
            }
            SaveLoadManager.main.Save();
        }

        public void Fail()
        {
            // Restarting the fade means a quick second wrong key begins again from full
            // wrongKeyColor.
            if (colorFade != null) StopCoroutine(colorFade);
            anim.Play("Shortcut_Shake");
            SoundManager.main.PlayOneShot("Fail" + failSeq.ToString());
            failSeq++;
            if (failSeq > 3)
            {
                failSeq = 1;
            }
            colorFade = StartCoroutine(IEaseLinearColorRender(wrongKeyColor, normalColor, 0.2f));
        }
        #endregion

        #region IEASE
        /// <summary>
        /// Cubic ease-out: x = t/_dur maps to 1 - (1 - x)³, which moves fast at first and slowly at
        /// the end. Example from Assign (1.5 to 0.6 over 0.2 s): at t = 0.1, x = 0.5 gives 0.875,
        /// so intensity is 1.5 - 0.9 × 0.875 = 0.7125. t grows before the write, so the first frame
        /// already moves. Mathf.Lerp clamps an overshoot past 1, and the end sets _to exactly.
        /// </summary>
        public IEnumerator IEaseOutLight(float _from, float _to, float _dur)
        {
            float t = 0f;
            while (t < _dur)
            {
                t += Time.deltaTime;
                l.intensity = Mathf.Lerp(_from, _to, 1f - Mathf.Pow(1f - t / _dur, 3f));
                yield return new WaitForSeconds(Time.deltaTime);
            }
            l.intensity = _to;
        }


        /// <summary>
        /// Linear fade, which Fail runs from wrongKeyColor back to normalColor over 0.2 s.
        /// Color.Lerp clamps an overshooting t, and _colB is written at the end.
        /// </summary>
        public IEnumerator IEaseLinearColorRender(Color _colA, Color _colB, float _dur)
        {
            float t = 0f;
            while (t < _dur)
            {
                t += Time.deltaTime;
                text.color = Color.Lerp(_colA, _colB,  t / _dur);
                yield return new WaitForSeconds(Time.deltaTime);
            }
            text.color = _colB;
        }
        #endregion
    }
}
