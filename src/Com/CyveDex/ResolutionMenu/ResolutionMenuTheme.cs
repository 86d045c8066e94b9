/*
 * A designer-edited asset that holds the sprites, fonts, font sizes, colors and captions used to
 * style the resolution menu. Each value is a private serialized field, so it is set in the
 * Inspector and read by code only through a matching get-only property.
 * ResolutionModalThemeManager reaches an instance through ResolutionMenuCurrentTheme and copies
 * these values onto the dialog's UI elements.
 */
using UnityEngine;

namespace Com.CyveDex.ResolutionMenu
{
    /// <summary>
    /// CreateAssetMenu adds this type to the editor's Create menu under the given name, and the
    /// high order value sorts the entry after lower-ordered items.
    /// </summary>
    [CreateAssetMenu(fileName = "NewTheme", menuName = "ResolutionMenuTheme", order = 9999)]
    public class ResolutionMenuTheme : ScriptableObject
    {
        /// <summary>
        /// Each pair of plain and Highlighted sprites gives a button its normal look and its
        /// highlighted look.
        /// </summary>
        [Header("Main ResolutionButton")]
        [SerializeField]
        private Sprite resolutionButtonSprite;
        [SerializeField]
        private Sprite resolutionButtonSpriteHighlighted;
        [SerializeField]
        private Font resolutionButtonFont;
        /// <summary>
        /// Font sizes are whole numbers to match the integer size that UI Text components take.
        /// </summary>
        [SerializeField]
        private int resolutionButtonFontSize;
        /// <summary>
        /// A Color field left unset stays at default(Color), with every channel zero, which is
        /// fully transparent.
        /// </summary>
        [SerializeField]
        private Color resolutionButtonFontColor;
        [SerializeField]
        private string resolutionButtonLabel;

        /// <summary>
        /// Copied onto the dialog's main overlay image. Only the color is applied, so the alpha
        /// channel decides how strongly the overlay covers what lies behind it.
        /// </summary>
        [Header("Darkening Overlay Color")]
        [SerializeField]
        private Color darkeningOverlayColor;

        /// <summary>
        /// Title text and background for the window that holds the resolution and window-mode
        /// controls.
        /// </summary>
        [Header("Primary Display Settings Window")]
        [SerializeField]
        private string primaryWindowTitle;
        [SerializeField]
        private Sprite primaryWindowBackgroundSprite;

        /// <summary>
        /// Title and background for the confirmation window. Its message text is not themed here,
        /// because the countdown in ResolutionModalSystem writes it.
        /// </summary>
        [Header("'Keep Changes' Window")]
        [SerializeField]
        private string keepChangesWindowTitle;
        [SerializeField]
        private Sprite keepChangesWindowBackgroundSprite;

        /// <summary>
        /// Collapsed sprites dress the closed picker buttons. The DefaultEntry and SelectedEntry
        /// pairs give ordinary and current list items separate looks, and the rest style the list
        /// panel and its scrollbar.
        /// </summary>
        [Header("Dropdown Menu Sprites")]
        [SerializeField]
        private Sprite dropdownMenuCollapsedSprite;
        [SerializeField]
        private Sprite dropdownMenuCollapsedSpriteHighlighted;
        [SerializeField]
        private Sprite dropdownMenuDefaultEntrySprite;
        [SerializeField]
        private Sprite dropdownMenuDefaultEntrySpriteHighlighted;
        [SerializeField]
        private Sprite dropdownMenuSelectedEntrySprite;
        [SerializeField]
        private Sprite dropdownMenuSelectedEntrySpriteHighlighted;
        [SerializeField]
        private Sprite dropdownMenuBackgroundSprite;
        [SerializeField]
        private Sprite dropdownMenuScrollbarBackgroundSprite;
        [SerializeField]
        private Sprite dropdownMenuScrollbarHandleSprite;

        /// <summary>
        /// Close sprites style the window's close button. The menu button sprites are shared by the
        /// Apply, Revert and Keep Changes buttons.
        /// </summary>
        [Header("General Button Sprites")]
        [SerializeField]
        private Sprite closeButtonSprite;
        [SerializeField]
        private Sprite closeButtonSpriteHighlighted;
        [SerializeField]
        private Sprite menuButtonSprite;
        [SerializeField]
        private Sprite menuButtonSpriteHighlighted;

        /// <summary>
        /// Each text role (title, main body, button, dropdown) gets its own font and size, and
        /// these are reused wherever that role appears.
        /// </summary>
        [Header("General Fonts")]
        [SerializeField]
        private Font menuTitleFont;
        [SerializeField]
        private int menuTitleFontSize;
        [SerializeField]
        private Font menuMainFont;
        [SerializeField]
        private int menuMainFontSize;
        [SerializeField]
        private Font menuButtonFont;
        [SerializeField]
        private int menuButtonFontSize;
        [SerializeField]
        private Font menuDropdownFont;
        [SerializeField]
        private int menuDropdownFontSize;

        /// <summary>
        /// Colors for the same four text roles as the fonts above.
        /// </summary>
        [Header("General Font Colors")]
        [SerializeField]
        private Color menuTitleFontColor;
        [SerializeField]
        private Color menuMainFontColor;
        [SerializeField]
        private Color menuButtonFontColor;
        [SerializeField]
        private Color menuDropdownFontColor;

        /// <summary>
        /// Read-only accessors, one per field, so runtime code cannot alter the asset's values.
        /// </summary>
        public Sprite ResolutionButtonSprite => resolutionButtonSprite;
        public Sprite ResolutionButtonSpriteHighlighted => resolutionButtonSpriteHighlighted;
        public Font ResolutionButtonFont => resolutionButtonFont;
        public int ResolutionButtonFontSize => resolutionButtonFontSize;
        public Color ResolutionButtonFontColor => resolutionButtonFontColor;
        public string ResolutionButtonLabel => resolutionButtonLabel;

        public Color DarkeningOverlayColor => darkeningOverlayColor;

        public string PrimaryWindowTitle => primaryWindowTitle;
        public Sprite PrimaryWindowBackgroundSprite => primaryWindowBackgroundSprite;

        public string KeepChangesWindowTitle => keepChangesWindowTitle;
        public Sprite KeepChangesWindowBackgroundSprite => keepChangesWindowBackgroundSprite;

        public Sprite DropdownMenuCollapsedSprite => dropdownMenuCollapsedSprite;
        public Sprite DropdownMenuCollapsedSpriteHighlighted => dropdownMenuCollapsedSpriteHighlighted;
        public Sprite DropdownMenuDefaultEntrySprite => dropdownMenuDefaultEntrySprite;
        public Sprite DropdownMenuDefaultEntrySpriteHighlighted => dropdownMenuDefaultEntrySpriteHighlighted;
        public Sprite DropdownMenuSelectedEntrySprite => dropdownMenuSelectedEntrySprite;
        public Sprite DropdownMenuSelectedEntrySpriteHighlighted => dropdownMenuSelectedEntrySpriteHighlighted;
        public Sprite DropdownMenuBackgroundSprite => dropdownMenuBackgroundSprite;
        public Sprite DropdownMenuScrollbarBackgroundSprite => dropdownMenuScrollbarBackgroundSprite;
        public Sprite DropdownMenuScrollbarHandleSprite => dropdownMenuScrollbarHandleSprite;

        public Sprite CloseButtonSprite => closeButtonSprite;
        public Sprite CloseButtonSpriteHighlighted => closeButtonSpriteHighlighted;
        public Sprite MenuButtonSprite => menuButtonSprite;
        public Sprite MenuButtonSpriteHighlighted => menuButtonSpriteHighlighted;

        public Font MenuTitleFont => menuTitleFont;
        public int MenuTitleFontSize => menuTitleFontSize;
        public Font MenuMainFont => menuMainFont;
        public int MenuMainFontSize => menuMainFontSize;
        public Font MenuButtonFont => menuButtonFont;
        public int MenuButtonFontSize => menuButtonFontSize;
        public Font MenuDropdownFont => menuDropdownFont;
        public int MenuDropdownFontSize => menuDropdownFontSize;

        public Color MenuTitleFontColor => menuTitleFontColor;
        public Color MenuMainFontColor => menuMainFontColor;
        public Color MenuButtonFontColor => menuButtonFontColor;
        public Color MenuDropdownFontColor => menuDropdownFontColor;
    }
}
