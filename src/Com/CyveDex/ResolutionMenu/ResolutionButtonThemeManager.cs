/*
 * Copies the ResolutionButton's normal and highlighted sprites, label text and font settings from
 * the assigned theme onto that button. Under ExecuteInEditMode, Awake and OnValidate both reapply
 * the theme. Editing the theme reference in the inspector therefore restyles the button in the
 * editor as well as at runtime.
 */
namespace Com.CyveDex.ResolutionMenu
{
    using UnityEngine;

    [RequireComponent(typeof(ResolutionButton))]
    [ExecuteInEditMode]
    public class ResolutionButtonThemeManager : MonoBehaviour
    {
        [SerializeField]
        private ResolutionMenuCurrentTheme currentTheme;

        private void Awake()
        {
            SetTheme();
        }

        private void OnValidate()
        {
            SetTheme();
        }

        private void SetTheme()
        {
            // RequireComponent keeps a ResolutionButton on this object, so this lookup always has
            // a target.
            var resolutionButton = GetComponent<ResolutionButton>();

            Utilities.SetButtonHighlightedSprite(
                resolutionButton.Button,
                this.currentTheme.Theme.ResolutionButtonSpriteHighlighted);

            resolutionButton.ButtonImage.sprite = this.currentTheme.Theme.ResolutionButtonSprite;

            resolutionButton.ButtonText.text = this.currentTheme.Theme.ResolutionButtonLabel;
            resolutionButton.ButtonText.font = this.currentTheme.Theme.ResolutionButtonFont;
            resolutionButton.ButtonText.fontSize = this.currentTheme.Theme.ResolutionButtonFontSize;
            resolutionButton.ButtonText.color = this.currentTheme.Theme.ResolutionButtonFontColor;
        }
    }
}
