/*
 * Runs a display-settings dialog made of a primary window with resolution and window-mode pickers,
 * one shared dropdown list, and a confirmation window that reverts after a countdown. Initialize
 * must be called first, because it copies the screen's present settings into paired current and
 * chosen fields. The pickers change only the chosen values. Apply copies them to current, calls
 * Screen.SetResolution and opens the confirmation window with the prior values. Keep, Revert and
 * the end of the countdown all return through OpenPrimaryModalAndUpdate, which rebuilds labels and
 * button actions from the chosen state.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Com.CyveDex.ResolutionMenu
{
    public class ResolutionModalSystem : MonoBehaviour
    {
        //                          MEMBER DATA FIELDS

        [Header("Main Overlay")]
        [SerializeField]
        private Image mainOverlay;

        [Header("Primary Modal")]
        [SerializeField]
        private GameObject primaryModalContent;
        [SerializeField]
        private Text primaryModalTitle;
        [SerializeField]
        private Button primaryModalCloseButton;
        [SerializeField]
        private Image primaryModalCloseButtonImage;
        [SerializeField]
        private Image primaryModalBackgroundImage;
        [SerializeField]
        private Button applyButton;
        [SerializeField]
        private Image applyButtonImage;
        [SerializeField]
        private Text applyButtonText;
        [SerializeField]
        private Text resolutionSettingLabel;
        [SerializeField]
        private Button resolutionButton;
        [SerializeField]
        private Image resolutionButtonImage;
        [SerializeField]
        private Text resolutionButtonText;
        [SerializeField]
        private Text windowModeSettingLabel;
        [SerializeField]
        private Button windowModeButton;
        [SerializeField]
        private Image windowModeButtonImage;
        [SerializeField]
        private Text windowModeButtonText;

        [Header("Dropdown Menu")]
        [SerializeField]
        private GameObject dropdownMenuContent;
        [SerializeField]
        private Transform dropdownMenuAnchorPoint;
        [SerializeField]
        private RectTransform dropdownMenuExpandableContent;
        [SerializeField]
        private Transform dropdownMenuListContent;
        [SerializeField]
        private ScrollRect dropdownMenuScrollRect;
        [SerializeField]
        private Button dropdownMenuOverlayButton;
        [SerializeField]
        private Image dropdownMenuBackgroundImage;
        [SerializeField]
        private Image dropdownMenuScrollbarBackgroundImage;
        [SerializeField]
        private Image dropdownMenuScrollbarHandleImage;
        /// <summary>
        /// Prefab that is cloned once per list item each time a dropdown opens.
        /// </summary>
        [SerializeField]
        private ResolutionModalDropdownListEntry dropdownListEntryPrefab;

        [Header("Keep Changes Modal")]
        [SerializeField]
        private GameObject keepChangesModalContent;
        [SerializeField]
        private Text keepChangesModalTitle;
        [SerializeField]
        private Text keepChangesModalMessage;
        [SerializeField]
        private Image keepChangesModalBackgroundImage;
        [SerializeField]
        private Button revertButton;
        [SerializeField]
        private Image revertButtonImage;
        [SerializeField]
        private Text revertButtonText;
        [SerializeField]
        private Button keepChangesButton;
        [SerializeField]
        private Image keepChangesButtonImage;
        [SerializeField]
        private Text keepChangesButtonText;

        /// <summary>
        /// Length of the countdown. The confirmation window shows this number first and reverts
        /// about that many seconds later.
        /// </summary>
        [Header("Config")]
        [SerializeField]
        private int secondsToWaitBeforeReverting = 30;

        /// <summary>
        /// The current fields hold the settings last applied to the screen, and the chosen fields
        /// hold the pending selection from the pickers. Apply is offered only while the two differ.
        /// </summary>
        private Utilities.Resolution currentResolution;
        private Utilities.Resolution chosenResolution;

        private FullScreenMode currentFullScreenMode;
        private FullScreenMode chosenFullScreenMode;

        /// <summary>
        /// Cleared when the confirmation window opens. Keep, Revert or the countdown's own revert
        /// sets it, so a pending countdown step exits at its next check.
        /// </summary>
        private bool settingsConfirmed = false;





        //                           PROPERTIES

        public Image MainOverlay => mainOverlay;

        /// <summary>
        /// These properties expose the UI references so ResolutionModalThemeManager can style them
        /// without touching the dialog's logic.
        /// </summary>
        public Text PrimaryModalTitle => primaryModalTitle;
        public Image PrimaryModalCloseButtonImage => primaryModalCloseButtonImage;
        public Button PrimaryModalCloseButton => primaryModalCloseButton;
        public Image PrimaryModalBackgroundImage => primaryModalBackgroundImage;

        public Image ApplyButtonImage => applyButtonImage;
        public Button ApplyButton => applyButton;
        public Text ApplyButtonText => applyButtonText;

        public Text ResolutionSettingLabel => resolutionSettingLabel;
        public Image ResolutionButtonImage => resolutionButtonImage;
        public Button ResolutionButton => resolutionButton;
        public Text ResolutionButtonText => resolutionButtonText;

        public Text WindowModeSettingLabel => windowModeSettingLabel;
        public Image WindowModeButtonImage => windowModeButtonImage;
        public Button WindowModeButton => windowModeButton;
        public Text WindowModeButtonText => windowModeButtonText;

        public Image DropdownMenuBackgroundImage => dropdownMenuBackgroundImage;
        public Image DropdownMenuScrollbarBackgroundImage => dropdownMenuScrollbarBackgroundImage;
        public Image DropdownMenuScrollbarHandleImage => dropdownMenuScrollbarHandleImage;

        public Text KeepChangesModalTitle => keepChangesModalTitle;
        public Text KeepChangesModalMessage => keepChangesModalMessage;
        public Image KeepChangesModalBackgroundImage => keepChangesModalBackgroundImage;

        public Image RevertButtonImage => revertButtonImage;
        public Button RevertButton => revertButton;
        public Text RevertButtonText => revertButtonText;

        public Image KeepChangesButtonImage => keepChangesButtonImage;
        public Button KeepChangesButton => keepChangesButton;
        public Text KeepChangesButtonText => keepChangesButtonText;





        //                              FUNCTIONS

        public void Initialize()
        {
            // Order matters: the settings must be captured before OpenPrimaryModalAndUpdate reads
            // them to fill the labels and decide whether Apply is visible.
            InitializeSettings();
            InitializeCloseButton();
            OpenPrimaryModalAndUpdate();
        }

        private void InitializeSettings()
        {
            // Both pairs start out equal, so the Apply button is hidden when the dialog first
            // opens.
            currentResolution = Utilities.GetCurrentWindowResolution();
            chosenResolution = currentResolution;

            currentFullScreenMode = Screen.fullScreenMode;
            chosenFullScreenMode = currentFullScreenMode;
        }

        private void InitializeCloseButton()
        {
            Utilities.SetAction(primaryModalCloseButton, Close);
        }

        private void Close()
        {
            // Destroys the whole dialog object, together with its running coroutines, instead of
            // hiding it.
            Destroy(gameObject);
        }

        private void OpenPrimaryModalAndUpdate()
        {
            // Shared return point for every path. It re-reads the chosen values each time, so the
            // labels show the pending selection rather than the applied one.
            primaryModalContent.SetActive(true);

            dropdownMenuContent.SetActive(false);
            keepChangesModalContent.SetActive(false);

            Utilities.SetAction(applyButton, ApplySettings);
            // Apply is shown only when a pick differs from the applied setting. Picking a
            // different resolution shows it, and picking the applied one again hides it.
            applyButton.gameObject.SetActive( (currentResolution != chosenResolution) || !(currentFullScreenMode == chosenFullScreenMode) );

            Utilities.SetAction(resolutionButton, OpenResolutionPicker);
            // Shows the label again after a picker hid it.
            resolutionButtonText.gameObject.SetActive(true);
            resolutionButtonText.text = chosenResolution.ToString();

            Utilities.SetAction(windowModeButton, OpenFullScreenModePicker);
            windowModeButtonText.gameObject.SetActive(true);
            windowModeButtonText.text = Utilities.GetUserFriendlyFullScreenModeString(chosenFullScreenMode);
        }

        private void ApplySettings()
        {
            // Kept before they are overwritten so the confirmation window can restore them.
            var lastResolution = currentResolution;
            var lastFullScreenMode = currentFullScreenMode;

            currentResolution = chosenResolution;
            currentFullScreenMode = chosenFullScreenMode;

            // The refresh rate is passed along with the size, so a revert restores the same rate
            // too.
            Screen.SetResolution(currentResolution.Width, currentResolution.Height, currentFullScreenMode, currentResolution.RefreshRate);
            OpenKeepChangesModal(lastResolution, lastFullScreenMode);
        }

        private void RevertToPreviousSettings(Utilities.Resolution previousResolution, FullScreenMode previousFullScreenMode)
        {
            currentResolution = previousResolution;
            currentFullScreenMode = previousFullScreenMode;

            // The chosen values are reset as well, so after a revert the Apply button hides and
            // the labels show the restored settings.
            chosenResolution = currentResolution;
            chosenFullScreenMode = currentFullScreenMode;

            Screen.SetResolution(currentResolution.Width, currentResolution.Height, currentFullScreenMode, currentResolution.RefreshRate);
        }

        private void OpenResolutionPicker()
        {
            // Both value labels are hidden while the resolution list is open.
            resolutionButtonText.gameObject.SetActive(false);
            windowModeButtonText.gameObject.SetActive(false);

            var resolutions = Utilities.GetSortedAvailableResolutions();

            // Choosing an entry stores it and returns to the primary window. Cancelling through
            // the overlay button returns without changing chosenResolution.
            OpenDropDownPicker(resolutionButton.transform, resolutions, chosenResolution, res => res.ToString(),
                res =>
                {
                    chosenResolution = res;
                    OpenPrimaryModalAndUpdate();
                },
                OpenPrimaryModalAndUpdate);
        }

        private void OpenFullScreenModePicker()
        {
            windowModeButtonText.gameObject.SetActive(false);

            var fullScreenModes = Utilities.GetSupportedFullScreenModes();

            OpenDropDownPicker(windowModeButton.transform, fullScreenModes, chosenFullScreenMode, mode => Utilities.GetUserFriendlyFullScreenModeString(mode),
                mode =>
                {
                    chosenFullScreenMode = mode;
                    OpenPrimaryModalAndUpdate();
                },
                OpenPrimaryModalAndUpdate);
        }

        private void OpenDropDownPicker<T>(Transform anchorPoint, T[] entries, T currentEntry, Func<T, string> getEntryString, UnityAction<T> onChoose, UnityAction onCancel)
        {
            // Removes the entries left from any earlier opening before new ones are built.
            foreach (Transform child in dropdownMenuListContent)
            {
                Destroy(child.gameObject);
            }

            // Converts the clicked button's world position into the anchor parent's local space,
            // so the list opens at that button.
            dropdownMenuAnchorPoint.localPosition = dropdownMenuAnchorPoint.parent.InverseTransformPoint(anchorPoint.position);

            dropdownMenuContent.SetActive(true);
            Utilities.SetAction(dropdownMenuOverlayButton, onCancel);

            float entryHeight = 0;

            foreach (T entry in entries)
            {
                // Copied so that each entry's click handler passes its own value.
                var iteratedEntry = entry;

                var instance = Instantiate(dropdownListEntryPrefab);
                instance.gameObject.transform.SetParent(dropdownMenuListContent, false);
                // Marks an entry as selected when its display string equals the current entry's
                // string, so entries are compared by text and not by value.
                instance.Initialize(getEntryString(iteratedEntry), getEntryString(iteratedEntry) == getEntryString(currentEntry), () => onChoose(iteratedEntry));

                // The height of the first entry with a positive size is used for the whole list.
                if (entryHeight <= 0)
                    entryHeight = instance.Rt.sizeDelta.y;
            }

            // Caps the visible list at eight entries. With 30-unit entries, 5 items give 150 and
            // 12 items give 240, and the rest are reached by scrolling. An empty array gives 0.
            float desiredHeight = Math.Min(entryHeight * entries.Length, entryHeight * 8);
            dropdownMenuExpandableContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, desiredHeight);

            // The position (0, 1) is the top of the content, so the list opens scrolled to its
            // first entry.
            dropdownMenuScrollRect.normalizedPosition = new Vector2(0, 1);
            StartCoroutine(RefreshScrollBarOnEndOfFrame());
        }

        private void OpenKeepChangesModal(Utilities.Resolution lastResolution, FullScreenMode lastFullScreenMode)
        {
            primaryModalContent.SetActive(false);
            dropdownMenuContent.SetActive(false);
            keepChangesModalContent.SetActive(true);

            // Reset so that a confirmation from an earlier visit does not stop the countdown
            // started below.
            settingsConfirmed = false;

            Utilities.SetAction(keepChangesButton, () =>
            {
                settingsConfirmed = true;
                OpenPrimaryModalAndUpdate();
            });

            Utilities.SetAction(revertButton, () =>
            {
                settingsConfirmed = true;
                RevertToPreviousSettings(lastResolution, lastFullScreenMode);
                OpenPrimaryModalAndUpdate();
            });

            // Stops any earlier countdown so that only one runs. This also cancels a pending
            // scrollbar refresh.
            StopAllCoroutines();
            StartCoroutine(CountDownToRevert(secondsToWaitBeforeReverting, lastResolution, lastFullScreenMode));
        }





        //                              COROUTINES

        private IEnumerator CountDownToRevert(int secondsRemaining, Utilities.Resolution lastResolution, FullScreenMode lastFullScreenMode)
        {
            // Each call shows one count, waits a second, and then does one of three things: it
            // exits if the user answered, starts a new call with one less, or reverts. Starting
            // from 30, it shows 30 down to 1. The call that shows 1 waits its second, finds 1 - 1
            // not above 0, and reverts. A start of 0 or less reverts after one second.
            keepChangesModalMessage.text = string.Format("Reverting to previous display settings in {0} seconds.", secondsRemaining);

            yield return new WaitForSeconds(1f);

            if (settingsConfirmed)
                yield break;

            if (secondsRemaining - 1 > 0)
            {
                // Chained as a new coroutine rather than looping. StopAllCoroutines in
                // OpenKeepChangesModal still ends the whole chain.
                StartCoroutine(CountDownToRevert(secondsRemaining - 1, lastResolution, lastFullScreenMode));
                yield break;
            }

            // Marked confirmed so that any other pending countdown step exits.
            settingsConfirmed = true;
            RevertToPreviousSettings(lastResolution, lastFullScreenMode);
            OpenPrimaryModalAndUpdate();
        }

        private IEnumerator RefreshScrollBarOnEndOfFrame() // Forces the scroll bar to update at correct moment
        {
            // Waiting until the frame ends lets the new entries and the resized content be laid
            // out first.
            yield return new WaitForEndOfFrame();

            // Moving away and back forces the ScrollRect to recompute its scrollbar for the new
            // content size.
            dropdownMenuScrollRect.normalizedPosition = new Vector2(1, 1);
            dropdownMenuScrollRect.normalizedPosition = new Vector2(0, 1);
        }
    }
}
