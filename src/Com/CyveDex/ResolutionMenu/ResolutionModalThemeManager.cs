/*
 * Copies the styling from a theme asset onto the elements of the ResolutionModalSystem on the same
 * object. It reads the theme through a ResolutionMenuCurrentTheme on every call, so pointing that
 * asset at a different theme changes what the next SetTheme applies. Styling runs on Awake, in
 * edit mode as well, and whenever this component changes in the Inspector. As a result, the dialog
 * shows its theme without entering Play mode.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Com.CyveDex.ResolutionMenu
{
    /// <summary>
    /// RequireComponent keeps a ResolutionModalSystem on this object, so GetComponent in SetTheme
    /// finds one. ExecuteInEditMode makes Awake run in the editor too.
    /// </summary>
    [RequireComponent(typeof(ResolutionModalSystem))]
    [ExecuteInEditMode]
    public class ResolutionModalThemeManager : MonoBehaviour
    {
        /// <summary>
        /// Must be assigned, with its theme set, before Awake or OnValidate runs. Otherwise
        /// SetTheme throws on the null reference.
        /// </summary>
        [SerializeField]
        private ResolutionMenuCurrentTheme currentTheme;

        private void Awake()
        {
            SetTheme();
        }

        /// <summary>
        /// Reapplies the theme after any Inspector edit to this component. Edits made inside the
        /// theme asset itself appear only on the next call.
        /// </summary>
        private void OnValidate()
        {
            SetTheme();
        }

        private void SetTheme()
        {
            // Looked up on each call, and nothing is cached between calls.
            var resolutionModalSystem = GetComponent<ResolutionModalSystem>();

            // Only the color is set here, and the overlay keeps its own sprite.
            resolutionModalSystem.MainOverlay.color = currentTheme.Theme.DarkeningOverlayColor;

            // Titles take both their text and their styling from the theme. The other labels keep
            // whatever text they already have.
            resolutionModalSystem.PrimaryModalTitle.text = currentTheme.Theme.PrimaryWindowTitle;
            resolutionModalSystem.PrimaryModalTitle.font = currentTheme.Theme.MenuTitleFont;
            resolutionModalSystem.PrimaryModalTitle.fontSize = currentTheme.Theme.MenuTitleFontSize;
            resolutionModalSystem.PrimaryModalTitle.color = currentTheme.Theme.MenuTitleFontColor;
            resolutionModalSystem.PrimaryModalCloseButtonImage.sprite = currentTheme.Theme.CloseButtonSprite;
            // Highlighted sprites go onto the Button through Utilities.SetButtonHighlightedSprite,
            // while normal sprites go straight onto the Image.
            Utilities.SetButtonHighlightedSprite(resolutionModalSystem.PrimaryModalCloseButton, currentTheme.Theme.CloseButtonSpriteHighlighted);
            resolutionModalSystem.PrimaryModalBackgroundImage.sprite = currentTheme.Theme.PrimaryWindowBackgroundSprite;

            // Apply, Revert and Keep Changes all share the theme's menu button sprite, font, size
            // and color.
            resolutionModalSystem.ApplyButtonImage.sprite = currentTheme.Theme.MenuButtonSprite;
            Utilities.SetButtonHighlightedSprite(resolutionModalSystem.ApplyButton, currentTheme.Theme.MenuButtonSpriteHighlighted);
            resolutionModalSystem.ApplyButtonText.font = currentTheme.Theme.MenuButtonFont;
            resolutionModalSystem.ApplyButtonText.fontSize = currentTheme.Theme.MenuButtonFontSize;
            resolutionModalSystem.ApplyButtonText.color = currentTheme.Theme.MenuButtonFontColor;

            // Both setting labels use the main text role.
            resolutionModalSystem.ResolutionSettingLabel.font = currentTheme.Theme.MenuMainFont;
            resolutionModalSystem.ResolutionSettingLabel.fontSize = currentTheme.Theme.MenuMainFontSize;
            resolutionModalSystem.ResolutionSettingLabel.color = currentTheme.Theme.MenuMainFontColor;
            // Both picker buttons use the collapsed dropdown sprites, and their value text uses
            // the dropdown text role.
            resolutionModalSystem.ResolutionButtonImage.sprite = currentTheme.Theme.DropdownMenuCollapsedSprite;
            Utilities.SetButtonHighlightedSprite(resolutionModalSystem.ResolutionButton, currentTheme.Theme.DropdownMenuCollapsedSpriteHighlighted);
            resolutionModalSystem.ResolutionButtonText.font = currentTheme.Theme.MenuDropdownFont;
            resolutionModalSystem.ResolutionButtonText.fontSize = currentTheme.Theme.MenuDropdownFontSize;
            resolutionModalSystem.ResolutionButtonText.color = currentTheme.Theme.MenuDropdownFontColor;

            resolutionModalSystem.WindowModeSettingLabel.font = currentTheme.Theme.MenuMainFont;
            resolutionModalSystem.WindowModeSettingLabel.fontSize = currentTheme.Theme.MenuMainFontSize;
            resolutionModalSystem.WindowModeSettingLabel.color = currentTheme.Theme.MenuMainFontColor;
            resolutionModalSystem.WindowModeButtonImage.sprite = currentTheme.Theme.DropdownMenuCollapsedSprite;
            Utilities.SetButtonHighlightedSprite(resolutionModalSystem.WindowModeButton, currentTheme.Theme.DropdownMenuCollapsedSpriteHighlighted);
            resolutionModalSystem.WindowModeButtonText.font = currentTheme.Theme.MenuDropdownFont;
            resolutionModalSystem.WindowModeButtonText.fontSize = currentTheme.Theme.MenuDropdownFontSize;
            resolutionModalSystem.WindowModeButtonText.color = currentTheme.Theme.MenuDropdownFontColor;

            // Only the list panel and scrollbar images are styled here, not the list entries.
            resolutionModalSystem.DropdownMenuBackgroundImage.sprite = currentTheme.Theme.DropdownMenuBackgroundSprite;
            resolutionModalSystem.DropdownMenuScrollbarBackgroundImage.sprite = currentTheme.Theme.DropdownMenuScrollbarBackgroundSprite;
            resolutionModalSystem.DropdownMenuScrollbarHandleImage.sprite = currentTheme.Theme.DropdownMenuScrollbarHandleSprite;

            resolutionModalSystem.KeepChangesModalTitle.text = currentTheme.Theme.KeepChangesWindowTitle;
            resolutionModalSystem.KeepChangesModalTitle.font = currentTheme.Theme.MenuTitleFont;
            resolutionModalSystem.KeepChangesModalTitle.fontSize = currentTheme.Theme.MenuTitleFontSize;
            resolutionModalSystem.KeepChangesModalTitle.color = currentTheme.Theme.MenuTitleFontColor;
            // Only font, size and color are set on the message. Its text comes from the countdown
            // in ResolutionModalSystem.
            resolutionModalSystem.KeepChangesModalMessage.font = currentTheme.Theme.MenuMainFont;
            resolutionModalSystem.KeepChangesModalMessage.fontSize = currentTheme.Theme.MenuMainFontSize;
            resolutionModalSystem.KeepChangesModalMessage.color = currentTheme.Theme.MenuMainFontColor;
            resolutionModalSystem.KeepChangesModalBackgroundImage.sprite = currentTheme.Theme.KeepChangesWindowBackgroundSprite;

            resolutionModalSystem.RevertButtonImage.sprite = currentTheme.Theme.MenuButtonSprite;
            Utilities.SetButtonHighlightedSprite(resolutionModalSystem.RevertButton, currentTheme.Theme.MenuButtonSpriteHighlighted);
            resolutionModalSystem.RevertButtonText.font = currentTheme.Theme.MenuButtonFont;
            resolutionModalSystem.RevertButtonText.fontSize = currentTheme.Theme.MenuButtonFontSize;
            resolutionModalSystem.RevertButtonText.color = currentTheme.Theme.MenuButtonFontColor;

            resolutionModalSystem.KeepChangesButtonImage.sprite = currentTheme.Theme.MenuButtonSprite;
            Utilities.SetButtonHighlightedSprite(resolutionModalSystem.KeepChangesButton, currentTheme.Theme.MenuButtonSpriteHighlighted);
            resolutionModalSystem.KeepChangesButtonText.font = currentTheme.Theme.MenuButtonFont;
            resolutionModalSystem.KeepChangesButtonText.fontSize = currentTheme.Theme.MenuButtonFontSize;
            resolutionModalSystem.KeepChangesButtonText.color = currentTheme.Theme.MenuButtonFontColor;
        }
    }
}
