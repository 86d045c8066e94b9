/*
 * Backs one row of the resolution dropdown, which holds two stacked buttons: a default-styled one
 * and a selected-styled one. Initialize shows only the button that matches the row's state,
 * attaches the click handler to it and writes the label. The getters let the entry's theme manager
 * restyle both buttons and the text.
 */
namespace Com.CyveDex.ResolutionMenu
{
    using UnityEngine;
    using UnityEngine.Events;
    using UnityEngine.UI;

    public class ResolutionModalDropdownListEntry : MonoBehaviour
    {
        public Button DefaultButton {
            get {
                return this.defaultButton;
            }
        }

        public Image DefaultButtonImage {
            get {
                return this.defaultButtonImage;
            }
        }

        public Button SelectedButton {
            get {
                return this.selectedButton;
            }
        }

        public Image SelectedButtonImage {
            get {
                return this.selectedButtonImage;
            }
        }

        public Text Text {
            get {
                return this.text;
            }
        }

        public RectTransform Rt {
            get {
                return this.rectTransform;
            }
        }

        [SerializeField]
        private Button defaultButton;

        [SerializeField]
        private Image defaultButtonImage;

        [SerializeField]
        private Button selectedButton;

        [SerializeField]
        private Image selectedButtonImage;

        [SerializeField]
        private Text text;

        [SerializeField]
        private RectTransform rectTransform;

        /// <summary>
        /// Example: with currentlySelected true, the default button is hidden, and the selected
        /// button is shown and receives onClick. The hidden button gets no handler from this call.
        /// </summary>
        public void Initialize(string text, bool currentlySelected, UnityAction onClick)
        {
            this.defaultButton.gameObject.SetActive(!currentlySelected);
            this.selectedButton.gameObject.SetActive(currentlySelected);

            Utilities.SetAction(currentlySelected ? this.selectedButton : this.defaultButton, onClick);

            this.text.text = text;
        }
    }
}
