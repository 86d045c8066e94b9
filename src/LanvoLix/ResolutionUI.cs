/*
 * Builds a looping vertical wheel of resolution labels from the display's supported modes, lets
 * the arrow keys pick a size, refresh rate and window mode, and then saves and applies them. Start
 * clones the template label, fixes a position and scale for each slot, and turns the wheel to the
 * current screen size. After that, labels and texts rotate together as parallel lists while
 * positions and scales stay with the slots. Up and Down scroll one slot per animation, Left and
 * Right change the rate or window mode, and Return confirms in two steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Com.CyveDex.ResolutionMenu;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.UI;

namespace LanvoLix
{
    public class ResolutionUI : MonoBehaviour
    {
        /// <summary>
        /// Labels in slot order; Start fills the list and the scroll methods rotate it, always
        /// together with texts, so both lists share one index per label.
        /// </summary>
        public List<Transform> labels = new List<Transform>();
        public List<TMP_Text> texts = new List<TMP_Text>();
        /// <summary>
        /// positions[i] and scales[i] belong to slot i, not to a label, and stay fixed after Start;
        /// a label takes them on when it is rotated into that slot.
        /// </summary>
        public List<float> positions = new List<float>();
        public List<float> scales = new List<float>();
        /// <summary>
        /// Distinct width and height pairs; each label's GameObject name is an index into this
        /// list.
        /// </summary>
        private List<Utilities.Resolution> availableResolutions = new List<Utilities.Resolution>();
        /// <summary>
        /// Distinct refresh rates in Hz from every supported mode, in the order first seen.
        /// </summary>
        public List<int> refreshRates = new List<int>();
        public Transform labelParent;
        public float highScrollSpeed = .1f;
        public float lowScrollSpeed = .2f;

        [Header("Transforms")]
        public float offsetY;
        public float scroll;
        /// <summary>
        /// Step counter moved by one per scroll and never wrapped, so it can go negative; only how
        /// it compares with the next id matters.
        /// </summary>
        public int curID;
        public int idd;
        /// <summary>
        /// Index into availableResolutions of the label in the middle slot, parsed from that
        /// label's name.
        /// </summary>
        public int resolutionID;
        public float scrollDuration;
        public float maxScale;
        public float normalScale;
        /// <summary>
        /// Number of offsetY steps from the centre over which a label's scale falls from maxScale
        /// to normalScale.
        /// </summary>
        public int rowsAffected;
        public TMP_Text resText;
        public string selectedResolution;
        public TMP_Text windowText;
        public WindowMode windowMode;
        public Animator anim;
        public ResolutionPickStage curPickStage;
        /// <summary>
        /// Index into refreshRates, not a rate in Hz.
        /// </summary>
        public int refreshRate;
        public Color normalColor;
        public Color selectedColor;
        private Coroutine animRoutine;
        private bool isAnimating;
        /// <summary>
        /// Pause after each animated step while an arrow key is held; Update shortens it.
        /// </summary>
        private float scrollSpeed;



        private void Start()
        {
            // Get all the resolutions the user supports
            foreach (var resolution in Utilities.GetSortedAvailableResolutions())
            {
                // Always add the first resolution
                if (availableResolutions.Count == 0)
                {
                    availableResolutions.Add(resolution);
                    // Rates are gathered across all sizes, so any listed rate can later be paired
                    // with any size in ApplyResolution.
                    refreshRates.Add(resolution.RefreshRate);
                }
                else
                {
                    // Take the most recently added resolution
                    var lastAvailable = availableResolutions[availableResolutions.Count - 1];

                    // Only add the resolution if it's different from the last one we added
                    if (lastAvailable.Width != resolution.Width || lastAvailable.Height != resolution.Height)
                    {
                        // Only the last added entry is compared, so a size is merged only when the
                        // sorted input lists its modes next to each other.
                        availableResolutions.Add(resolution);
                    }

                    // Check if the refresh rate is new
                    if (!(refreshRates.Contains(resolution.RefreshRate)))
                    {
                        refreshRates.Add(resolution.RefreshRate);
                    }
                }
            }

            // First setup all the stuff
            PrepChilds();

            // Save children id, positions and scales
            for (int i = 0; i < labelParent.childCount; i++)
            {
                // Save all of the positions
                positions.Add(offsetY * (i - (labelParent.childCount / 2)));

                // Access slider options
                var child = labelParent.GetChild(i);
                labels.Add(child);

                // Get the index of the current resolution for this obj
                var resIndex = i < availableResolutions.Count ? i : i - (availableResolutions.Count * (i / availableResolutions.Count));

                // Get current resolution
                Utilities.Resolution curResolution = availableResolutions[resIndex];

                // Update Text
                var tmpText = child.GetComponent<TMP_Text>();
                // resIndex above equals i % availableResolutions.Count, so the labels repeat the
                // list; e.g. with 5 sizes and 20 labels, label 7 shows size 2 and is named "2".
                tmpText.text = $"{curResolution.Width}x{curResolution.Height}";
                texts.Add(tmpText);

                // Update Name
                child.name = resIndex.ToString();

                // Apply position and scale
                child.localPosition = Vector3.down * offsetY * i;
                // This placement is temporary, because InitPositions and the loop after it
                // overwrite it. The resting offsets are offsetY * (i - childCount / 2), so with 20
                // labels slot 10 sits at 0.
                child.localScale = Vector3.one * normalScale;
            }

            // Fake init scale and position
            InitPositions();

            // Apply changes 
            for (int i = 0; i < labels.Count; i++)
            {
                // Apply position and scale
                labels[i].localPosition = Vector3.down * positions[i];
                labels[i].localScale = Vector3.one * scales[i];
            }

            // Update selected resolution
            selectedResolution = availableResolutions[int.Parse(labels[labels.Count / 2].name)].ToString();

            // Update resolution id
            resolutionID = CurrentResID();

            // To make label focused
            FindRes(resolutionID);

            // Prep MidLayer
            PrepLayers();

            // Set default PickStage
            curPickStage = ResolutionPickStage.PickRefreshrate;
            // Any full-screen mode other than Windowed counts as FullScreen.
            windowMode = Screen.fullScreenMode == FullScreenMode.Windowed ? WindowMode.Windowed : WindowMode.FullScreen;
            refreshRate = UsedRefreshRate();


            UpdateStageText();
            // Shows the size matched to the current screen, or the first entry when none matched.
            resText.text = $"{availableResolutions[resolutionID].Width}x{availableResolutions[resolutionID].Height}";
        }

        /// <summary>
        /// Returns the index of the screen's current rate in refreshRates, or 0 when that rate is
        /// not listed.
        /// </summary>
        public int UsedRefreshRate()
        {
            for(int i = 0; i < refreshRates.Count; i++)
            {
                 if(Screen.currentResolution.refreshRate == refreshRates[i])
                 {
                     return i;
                 }
            }

            return 0;
        }

        //function to update refreshrate + windowmode per stage
        public void UpdateStageText()
        {
            // The window stage shows the window mode, and the refresh-rate stage shows the chosen
            // rate; e.g. index 1 into [60, 144] shows <-144HZ->.
            if (curPickStage == ResolutionPickStage.PickWindow)
            {
                if (windowMode == WindowMode.Windowed)
                {
                    windowMode = WindowMode.Windowed;
                    windowText.text = "<-WINDOWED->";
                }
                else
                {
                    windowMode = WindowMode.FullScreen;
                    windowText.text = "<-FULL SCREEN->";
                }
            }
            else
            {
                windowText.text = "<-" + refreshRates[refreshRate].ToString() + "HZ->";
            }
        }

        /// <summary>
        /// Gives the middle slot, index labels.Count / 2, layer DESC1 and selectedColor, and gives
        /// every other label DESC2 and normalColor; because it runs after each rotation, the
        /// highlight follows the slot, not a label.
        /// </summary>
        public void PrepLayers()
        {
            for (int i = 0; i < labels.Count; i++)
            {
                // Update Mid Layer
                labels[i].gameObject.layer = i == (labels.Count / 2) ? LayerMask.NameToLayer("DESC1") : LayerMask.NameToLayer("DESC2");

                texts[i].color = i == (labels.Count / 2) ? selectedColor : normalColor;
            }
        }


        /// <summary>
        /// Matches width and height only, ignoring the refresh rate, and returns 0 when no entry
        /// matches.
        /// </summary>
        public int CurrentResID()
        {
            Resolution currentResolution = Screen.currentResolution;

            for (int i = 0; i < availableResolutions.Count; i++)
            {
                if (currentResolution.width == availableResolutions[i].Width && currentResolution.height == availableResolutions[i].Height)
                    return i;
            }
            return 0;
        }

        /// <summary>
        /// Clones the first child until there are at least 17 labels, always a whole multiple of
        /// the size count so the repeating names line up around the loop. E.g. 5 sizes give
        /// multiPlier = 17 / 5 + 1 = 4, so 20 labels and 19 clones. An empty size list makes the
        /// division throw.
        /// </summary>
        public void PrepChilds()
        {
            // Amount of needed labels
            int totalNeededLabels = 17;

            // How many times we need to multiple for us to get resolutions count just about equal to labels
            int multiPlier = totalNeededLabels / availableResolutions.Count + 1;

            // The amount of labels to make
            int totalLabels = availableResolutions.Count >= totalNeededLabels ? availableResolutions.Count : availableResolutions.Count * multiPlier;

            // Clone child labels
            for (int i = 0; i < totalLabels - 1; i++)
            {
                Instantiate(labelParent.GetChild(0).gameObject, labelParent);
            }
        }

        private void InitPositions()
        {
            // First Pass
            for (int i = 0; i < labels.Count; i++)
            {
                // Weight falls off quadratically: with rowsAffected 2, a slot one offsetY from the
                // centre gets (1 - 0.5)² = 0.25, a quarter of the way from normalScale to
                // maxScale. Slots rowsAffected steps away or further stay at normalScale.
                float noramlizedYPos = Mathf.Pow(Mathf.Clamp(1 - (Mathf.Abs(positions[i] + labelParent.localPosition.y) / (offsetY * rowsAffected)), 0f, 1f), 2);

                scales.Add(Mathf.Lerp(normalScale, maxScale, noramlizedYPos));
            }

            float moveDown = 0f;
            for (int i = positions.Count / 2 + 1; i < positions.Count; i++)
            {
                // Each slot below the centre moves down by the summed extra scale (scale -
                // normalScale) of every slot between it and the centre, the centre included, so
                // large labels push their neighbours away; .5f * 2 is 1.
                moveDown = moveDown + ((scales[i - 1] - normalScale) * .5f * 2);
                positions[i] = positions[i] + moveDown;
            }

            float moveUp = 0f;
            for (int i = (positions.Count / 2) - 1; i >= 0; i--)
            {
                // Mirror of the loop above for the slots above the centre.
                moveUp = moveUp + ((scales[i + 1] - normalScale) * .5f * 2);
                positions[i] = positions[i] - moveUp;
            }

            // Second Pass
            for (int i = 0; i < positions.Count; i++)
            {
                labels[i].transform.localPosition = Vector3.down * positions[i];
            }
        }

        private void Update()
        {
            // Hold down arrow keys
            if (!isAnimating)
            {
                // New steps start only once IAnimate clears isAnimating, so holding a key scrolls
                // one slot per slide plus the scrollSpeed pause.
                if (Input.GetKey(KeyCode.DownArrow))/*scroll up*/
                {
                    AnimateScroll(curID - 1);
                    SoundManager.main.PlayOneShot("Keyboard1", 0.98f, 1.02f);
                    anim.Play("Res_Bop_Up");
                    // AnimateScroll has already updated resolutionID, so this shows the new centre
                    // size.
                    resText.text = $"{availableResolutions[resolutionID].Width}x{availableResolutions[resolutionID].Height}";


                    // Each held step cuts the pause by ten times the frame time, down to
                    // highScrollSpeed; releasing both keys resets it to lowScrollSpeed. E.g. with
                    // the defaults and 5 ms frames the pause goes 0.2, 0.15, 0.1 and then stays.
                    scrollSpeed -= Time.deltaTime * 10;
                    if (scrollSpeed < highScrollSpeed) { scrollSpeed = highScrollSpeed; }
                    
                }
                else if(Input.GetKey(KeyCode.UpArrow))/*scroll down*/
                {
                    AnimateScroll(curID + 1);
                    SoundManager.main.PlayOneShot("Keyboard1", 0.98f, 1.02f);
                    anim.Play("Res_Bop_Down");
                    resText.text = $"{availableResolutions[resolutionID].Width}x{availableResolutions[resolutionID].Height}";


                    scrollSpeed -= Time.deltaTime * 10;
                    if (scrollSpeed < highScrollSpeed) { scrollSpeed = highScrollSpeed; }
                    
                }
                else { scrollSpeed = lowScrollSpeed; }
            }


            //Single Clicks
            if (Input.GetKeyDown(KeyCode.LeftArrow))/*left*/
            {
                // In the window stage, Left and Right both toggle between the two modes.
                if(curPickStage == ResolutionPickStage.PickWindow)
                {
                    if(windowMode == WindowMode.FullScreen)
                    {
                        windowMode = WindowMode.Windowed;
                    }
                    else
                    {
                        windowMode = WindowMode.FullScreen;
                    }
                }
                else
                {
                    // The rate index wraps to the last entry below 0; Right wraps it back to 0
                    // past the end.
                    refreshRate--;

                    if (refreshRate < 0) 
                    { 
                        refreshRate = refreshRates.Count - 1; 
                    }
                }

                UpdateStageText();
                SoundManager.main.PlayOneShot("Keyboard1", 0.98f, 1.02f);
            }
            else if(Input.GetKeyDown(KeyCode.RightArrow))/*right*/
            {
                if(curPickStage == ResolutionPickStage.PickWindow)
                {
                    if(windowMode == WindowMode.FullScreen)
                    {
                        windowMode = WindowMode.Windowed;
                    }
                    else
                    {
                        windowMode = WindowMode.FullScreen;
                    }
                }
                else
                {
                    refreshRate++;

                    if (refreshRate >= refreshRates.Count)
                    {
                        refreshRate = 0;
                    }
                }

                UpdateStageText();
                SoundManager.main.PlayOneShot("Keyboard1", 0.98f, 1.02f);
            }

            if(Input.GetKeyDown(KeyCode.Return))
            {
                // The first Return moves from choosing the rate to choosing the window mode; the
                // second applies everything and goes back to the rate stage.
                if (curPickStage == ResolutionPickStage.PickRefreshrate)
                {
                    curPickStage = ResolutionPickStage.PickWindow;

                    UpdateStageText();
                }
                else if(curPickStage == ResolutionPickStage.PickWindow)
                {
                    ApplyResolution();
                    curPickStage = ResolutionPickStage.PickRefreshrate;
                    UpdateStageText();
                }
            }
        }

        /// <summary>
        /// Writes the centre size, window mode and chosen rate to the settings save data and saves
        /// it before changing the screen.
        /// </summary>
        public void ApplyResolution()
        {
            SaveLoadManager.main.saveData.settingsData.width = availableResolutions[resolutionID].Width;
            SaveLoadManager.main.saveData.settingsData.height = availableResolutions[resolutionID].Height;
            // Stored as true for any windowMode whose underlying value is not 0.
            SaveLoadManager.main.saveData.settingsData.windowed = (uint)windowMode == 0 ? false : true;
            SaveLoadManager.main.saveData.settingsData.refreshRate = refreshRates[refreshRate];
            SaveLoadManager.main.Save();

            // The bool argument means full screen, so only WindowMode.FullScreen asks for it; the
            // rate passed is in Hz.
            Screen.SetResolution(availableResolutions[resolutionID].Width, availableResolutions[resolutionID].Height, windowMode == WindowMode.FullScreen ? true : false, refreshRates[refreshRate]);
        }

        /// <summary>
        /// Turns the wheel without animation one slot at a time; each step brings the next name
        /// into the centre, so it takes (res - centre name) mod size-count steps and stops after
        /// 101 at most.
        /// </summary>
        private void FindRes(int res)
        {
            int count = 0;
            while (int.Parse(labels[labels.Count / 2].name) != res)
            {
                ApplyScroll(curID - 1);
                count++;
                if (count > 100) { break; }
            }
        }

        // Apply scroll values instantly
        private void ApplyScroll(int id)
        {
            // Turns the wheel from curID to id, Mathf.Abs(id - curID) steps without animation, with
            // the direction taken from curID compared to id.
            for (int i = 0; i < Mathf.Abs(id - curID); i++)
            {
                // Move To Back
                if (curID > id)
                {
                    // With curID above id, the first label goes to the end and every other label's
                    // index drops by one; texts rotate the same way to stay parallel.
                    Transform toBack = labels[0];
                    labels.RemoveAt(0);
                    labels.Add(toBack);

                    TMP_Text textBack = texts[0];
                    texts.RemoveAt(0);
                    texts.Add(textBack);
                }
                // Move To Front
                else
                {
                    Transform toFront = labels[labels.Count - 1];
                    labels.RemoveAt(labels.Count - 1);
                    labels.Insert(0, toFront);

                    TMP_Text textBack = texts[texts.Count - 1];
                    texts.RemoveAt(texts.Count - 1);
                    texts.Insert(0, textBack);
                }
            }

            for (int i = 0; i < labels.Count; i++)
            {
                // Snaps each label to its new slot's position and scale.
                labels[i].localPosition = new Vector3(0f, positions[i], 0f);
                labels[i].localScale = Vector3.one * scales[i];
            }

            curID = id;
        }

        // Function to animate scroll
        private void AnimateScroll(int id)
        {
            //front = true, back = false
            bool direction = false;

            // Move To Back
            if (curID < id)
            {
                // A higher id moves the first label to the end; with direction false, IAnimate
                // starts each label at index i + 1, the slot it just left.
                Transform toBack = labels[0];
                labels.RemoveAt(0);
                labels.Add(toBack);

                TMP_Text textBack = texts[0];
                texts.RemoveAt(0);
                texts.Add(textBack);

            }
            // Move To Front
            else
            {
                // A lower or equal id moves the last label to the front; with direction true,
                // IAnimate starts each label at index i - 1.
                Transform toFront = labels[labels.Count - 1];
                labels.RemoveAt(labels.Count - 1);
                labels.Insert(0, toFront);

                TMP_Text textBack = texts[texts.Count - 1];
                texts.RemoveAt(texts.Count - 1);
                texts.Insert(0, textBack);

                direction = true;
            }

            scroll = id * offsetY;
            curID = id;

            PrepLayers();

            // A running slide is stopped before the new one starts, so only one coroutine moves
            // the labels, and the new one works on the already rotated lists.
            if (animRoutine != null) { StopCoroutine(animRoutine); }
            animRoutine = StartCoroutine(IAnimate(direction));

            // Update resolution id and selected resolution
            resolutionID = int.Parse(labels[labels.Count / 2].name);
            selectedResolution = availableResolutions[resolutionID].ToString();
        }

        /// <summary>
        /// Uses the same falloff as InitPositions but from each label's live localPosition.y, so it
        /// gives sizes for labels caught between slots.
        /// </summary>
        public void ScaleLabels()
        {
            foreach (var label in labels)
            {
                float noramlizedYPos = Mathf.Pow(Mathf.Clamp(1 - (Mathf.Abs(label.localPosition.y + labelParent.localPosition.y) / (offsetY * rowsAffected)), 0f, 1f), 2);

                label.localScale = Vector3.one * Mathf.Lerp(normalScale, maxScale, noramlizedYPos);
            }
        }

        public IEnumerator IAnimate(bool up)
        {
            // Blocks new scroll steps in Update until both the slide and the pause after it are
            // over.
            isAnimating = true;


            float duration = scrollDuration;
            float t = 0f;
            while (t <= duration)
            {
                // Advances t by one frame time per wait; t / duration can pass 1 on the last pass,
                // and Mathf.Lerp clamps it, so every label ends exactly on its slot.
                yield return new WaitForSeconds(Time.deltaTime);
                t += Time.deltaTime;

                for (int i = 0; i < labels.Count; i++)
                {
                    // Clamping at both ends means the label that wrapped across the wheel starts
                    // at its new slot and does not slide over the other labels.
                    int pos = up ? (i <= 0 ? 0 : i - 1) : (i >= positions.Count - 1 ? positions.Count - 1 : i + 1);

                    // Animate Position
                    labels[i].localPosition = new Vector3(0f, Mathf.Lerp(positions[pos], positions[i], t / duration), 0f);

                    // Animate Scale
                    labels[i].localScale = Vector3.one * Mathf.Lerp(scales[pos], scales[i], t / duration);
                }
            }

            // scrollSpeed is read only here, so a value Update shortened during the slide already
            // applies.
            yield return new WaitForSeconds(scrollSpeed);
            isAnimating = false;
        }
    }
}
