/*
 * Drives a menu of SettingsUIButton children by mouse and keyboard and stands aside whenever the
 * sibling Button3dReader is hovering a 3D button. The mouse ray selects the first different
 * settings button it hits, and Up and Down cycle the selection with wrap-around. Left and Right
 * step a multi-option button, and a held click over a collider named with a number sets that
 * option. Init needs at least one SettingsUIButton and starts on the first entry of
 * settingsButtons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Michsky.MUIP;

using Com.CyveDex.ResolutionMenu;

namespace LanvoLix
{
    public class SettingsUI : MonoBehaviour
    {
        /// <summary>
        /// Init fills this with every SettingsUIButton under this object in hierarchy order, which
        /// is also the Up and Down cycling order.
        /// </summary>
        public List<SettingsUIButton> settingsButtons = new List<SettingsUIButton>();

        public LayerMask buttonLayers;

        public SettingsUIButton selectedButton;

        private Vector3 hitPoint;
        public AnimationCurve easeInCubic;

        public static SettingsUI main;
        private Button3dReader btnReader;
        /// <summary>
        /// The button a drag began on; while this is set, dragging changes options only on that
        /// same button.
        /// </summary>
        private SettingsUIButton curSwitchingButton;


        private void Awake()
        {
            main = this;
            btnReader = GetComponent<Button3dReader>();
        }

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            foreach (var butt in GetComponentsInChildren<SettingsUIButton>())
            {
                settingsButtons.Add(butt);
            }

            selectedButton = settingsButtons[0];
            selectedButton.OnSelect();
        }

        private void Update()
        {
            InputUpdate();
        }
        public void InputUpdate()
        {
            // A hovered 3D button wins: the settings selection is dropped and no settings input is
            // read this frame.
            if (btnReader.selectedButton3d != null)
            {
                if (selectedButton != null)
                {
                    selectedButton.OnDeselect();
                    selectedButton = null;
                }

                return;
            }

            // Coming back from a 3D button restores the first entry, which also keeps
            // selectedButton non-null for the arrow handling below.
            if (selectedButton == null)
            {
                selectedButton = settingsButtons[0];
                selectedButton.OnSelect();
            }

            //go through each button and see if its detects the mouse
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            var hits = Physics.RaycastAll(ray, Mathf.Infinity, buttonLayers);

            //make sure its not the same button thats selected or null
            foreach (var hit in hits)
            {
                // GetComponentInParent lets a hit on any child collider select its button, and
                // moving off all buttons keeps the last selection.
                var button = hit.transform.GetComponentInParent<SettingsUIButton>();
                if (button != null && button != selectedButton)
                {
                    if (selectedButton != null) selectedButton.OnDeselect();
                    selectedButton = button;
                    button.OnSelect();
                    break;
                }
            }

            //keep sliding while mousedown
            if (Input.GetMouseButton(0))
            {
                // E.g. a drag begun on button A that slides onto B selects B, but switches nothing
                // on B until the mouse is released.
                if (curSwitchingButton == null || curSwitchingButton == selectedButton)
                {
                    curSwitchingButton = selectedButton;
                    foreach (var hit in hits)
                    {
                        int v;
                        // Option colliders are named with their option number, so holding the
                        // mouse over a collider named "3" calls SwitchOption(0, 3) every frame;
                        // hits with other names are skipped.
                        if (int.TryParse(hit.collider.name, out v))
                        {
                            selectedButton.SwitchOption(0, v);
                            hitPoint = hit.point;
                            break;
                        }
                    }
                }
            }

            // mouse up
            if (Input.GetMouseButtonUp(0))
            {
                curSwitchingButton = null;

                if (selectedButton != null)
                {
                    // Only FactoryReset buttons get MouseUp, the counterpart of the MouseDown sent
                    // on press below.
                    if (selectedButton.type == SettingType.FactoryReset)
                    {
                        selectedButton.MouseUp();
                    }
                }
            }

            if (Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.Return))
            {
                if (selectedButton != null)
                {
                    // Click and Return act only on single-option buttons; multi-option buttons
                    // change through the arrow keys or dragging.
                    if (!selectedButton.hasMultipleOptions)
                    {
                        if (selectedButton.type == SettingType.FactoryReset)
                        {
                            selectedButton.MouseDown();
                        }
                        else
                        {
                            selectedButton.SwitchToggle(false);
                        }
                    }
                }

            }

            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                if (selectedButton == null)
                {
                    selectedButton = settingsButtons[0];
                    selectedButton.OnSelect();
                }
                else
                {
                    selectedButton.OnDeselect();

                    int index = settingsButtons.IndexOf(selectedButton);
                    // Up wraps from the first button to the last; Down below wraps from the last
                    // to the first.
                    if (index == 0) { index = settingsButtons.Count - 1; }
                    else { index--; }

                    selectedButton = settingsButtons[index];
                    selectedButton.OnSelect();
                }
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                if (selectedButton == null)
                {
                    selectedButton = settingsButtons[0];
                    selectedButton.OnSelect();
                }
                else
                {
                    selectedButton.OnDeselect();

                    int index = settingsButtons.IndexOf(selectedButton);
                    if (index == settingsButtons.Count - 1) { index = 0; }
                    else { index++; }

                    selectedButton = settingsButtons[index];
                    selectedButton.OnSelect();
                }
            }

            // selectedButton is never null here, because the check near the top reassigns it when
            // it is missing.
            if (selectedButton.hasMultipleOptions)
            {
                if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    selectedButton.SwitchOption(-1);
                }

                if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    selectedButton.SwitchOption(1);
                }
            }
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.white;
            Gizmos.DrawCube(hitPoint, Vector3.one * .05f);
        }
    }
}
