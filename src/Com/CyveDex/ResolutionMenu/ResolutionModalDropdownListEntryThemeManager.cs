/*
 * Applies the current theme's dropdown-entry look to a ResolutionModalDropdownListEntry: normal
 * and highlighted sprites for both the default and the selected button, plus the label's font,
 * size and colour. Awake and OnValidate both run SetTheme under ExecuteInEditMode, so the row is
 * restyled at load and after any inspector change in the editor.
 */
namespace Com.CyveDex.ResolutionMenu
{
    using UnityEngine;

    [RequireComponent(typeof(ResolutionModalDropdownListEntry))]
    [ExecuteInEditMode]
    public class ResolutionModalDropdownListEntryThemeManager : MonoBehaviour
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
            var resolutionModalDropdownListEntry = GetComponent<ResolutionModalDropdownListEntry>();

            resolutionModalDropdownListEntry.DefaultButtonImage.sprite =
                this.currentTheme.Theme.DropdownMenuDefaultEntrySprite;

            // Both buttons are styled even though Initialize shows only one of them, so a row
            // looks right whichever state it is given.
            Utilities.SetButtonHighlightedSprite(
                resolutionModalDropdownListEntry.DefaultButton,
                this.currentTheme.Theme.DropdownMenuDefaultEntrySpriteHighlighted);

            resolutionModalDropdownListEntry.SelectedButtonImage.sprite =
                this.currentTheme.Theme.DropdownMenuSelectedEntrySprite;

            Utilities.SetButtonHighlightedSprite(
                resolutionModalDropdownListEntry.SelectedButton,
                this.currentTheme.Theme.DropdownMenuSelectedEntrySpriteHighlighted);

            resolutionModalDropdownListEntry.Text.font = this.currentTheme.Theme.MenuDropdownFont;
            resolutionModalDropdownListEntry.Text.fontSize = this.currentTheme.Theme.MenuDropdownFontSize;
            resolutionModalDropdownListEntry.Text.color = this.currentTheme.Theme.MenuDropdownFontColor;
        }
    }
}
