/*
 * Builds the resolution menu from the inside out: the theme asset, then the list-entry prefab,
 * then the modal prefab that holds the entry, then the canvas button that holds the modal. Each
 * later piece stores the earlier one, so this order is needed. Every reference is written by field
 * name through Serialization.Set, so each name string must match a field of the receiving
 * component. All three theme managers get the same ResolutionMenuCurrentTheme instance.
 */
using Com.CyveDex.ResolutionMenu;
using UnityEngine;
using UnityEngine.UI;

namespace Scenes
{
	/// <summary>
	/// The `display` scene: the Com.CyveDex resolution menu. A canvas holds the themed ResolutionButton
	/// ("Resolution Settings"); it instantiates the ResolutionModal prefab (primary window with the
	/// ResolutionDropdown and WindowModeDropdown pickers, Apply and CloseButton; the dropdown list, filled
	/// from the DropdownListEntry prefab; the keep-changes window with Keep and Revert). One theme
	/// (ResolutionMenuTheme) reached through a ResolutionMenuCurrentTheme asset themes all three.
	/// The scripts wire every button themselves at runtime, so nothing is wired here.
	/// </summary>
	public static class DisplayScene
	{
		public static void Build()
		{
			var theme = ScriptableObject.CreateInstance<ResolutionMenuCurrentTheme>();
			theme.name = "CurrentTheme";
			// The current-theme asset wraps the default theme from Theme, and every theme manager
			// below is given this wrapper.
			Serialization.Set(theme, "currentTheme", Theme());

			// The entry prefab is built first because ModalPrefab stores it as
			// dropdownListEntryPrefab.
			var entry = EntryPrefab(theme);
			var modal = ModalPrefab(theme, entry);

			// The canvas has no parent, so it is a scene root, and the button is its child.
			var canvas = SceneLoader.Make("Canvas", null, typeof(RectTransform));
			var go = SceneLoader.Make("ResolutionButton", canvas.transform, typeof(RectTransform));
			var image = go.AddComponent<Image>();
			var button = go.AddComponent<Button>();
			// Image, Button and ResolutionButton share one object. The button and image fields
			// point at siblings of ResolutionButton, and the label is a child Text.
			var resolutionButton = go.AddComponent<ResolutionButton>();
			Serialization.Set(resolutionButton, "button", button);
			Serialization.Set(resolutionButton, "buttonImage", image);
			Serialization.Set(resolutionButton, "buttonText", UI<Text>("Text", go.transform));
			// The button holds the modal prefab, not a live modal.
			Serialization.Set(resolutionButton, "resolutionModalSystemPrefab", modal);
			Serialization.Set(go.AddComponent<ResolutionButtonThemeManager>(), "currentTheme", theme);
		}

		static ResolutionMenuTheme Theme()
		{
			var t = ScriptableObject.CreateInstance<ResolutionMenuTheme>();
			t.name = "DefaultTheme";
			// S writes one field of this theme asset.
			void S(string field, object value) => Serialization.Set(t, field, value);
			// Each sprite field gets its own Sprite built from the field's name.
			foreach (var sprite in new[] { "resolutionButtonSprite", "resolutionButtonSpriteHighlighted",
				"primaryWindowBackgroundSprite", "keepChangesWindowBackgroundSprite",
				"dropdownMenuCollapsedSprite", "dropdownMenuCollapsedSpriteHighlighted",
				"dropdownMenuDefaultEntrySprite", "dropdownMenuDefaultEntrySpriteHighlighted",
				"dropdownMenuSelectedEntrySprite", "dropdownMenuSelectedEntrySpriteHighlighted",
				"dropdownMenuBackgroundSprite", "dropdownMenuScrollbarBackgroundSprite", "dropdownMenuScrollbarHandleSprite",
				"closeButtonSprite", "closeButtonSpriteHighlighted", "menuButtonSprite", "menuButtonSpriteHighlighted" })
				S(sprite, new Sprite(sprite));
			// A single Font instance is shared by all five font fields.
			var font = new Font { name = "Arial" };
			foreach (var f in new[] { "resolutionButtonFont", "menuTitleFont", "menuMainFont", "menuButtonFont", "menuDropdownFont" })
				S(f, font);
			S("resolutionButtonFontSize", 24);
			S("menuTitleFontSize", 28);
			S("menuMainFontSize", 20);
			S("menuButtonFontSize", 20);
			S("menuDropdownFontSize", 18);
			foreach (var c in new[] { "resolutionButtonFontColor", "menuTitleFontColor", "menuMainFontColor", "menuButtonFontColor", "menuDropdownFontColor" })
				S(c, Color.white);
			// The overlay is black at half opacity.
			S("darkeningOverlayColor", new Color(0, 0, 0, 0.5f));
			S("resolutionButtonLabel", "Resolution Settings");
			S("primaryWindowTitle", "Display Settings");
			S("keepChangesWindowTitle", "Keep these settings?");
			return t;
		}

		/// <summary>One row of the picker: DefaultButton, SelectedButton (with a "*" mark) and the Text beside them.</summary>
		static ResolutionModalDropdownListEntry EntryPrefab(ResolutionMenuCurrentTheme theme)
		{
			// Engine.Prefab makes the entry's template object, and the component and children
			// below are added to it.
			var go = Engine.Prefab("DropdownListEntry", typeof(RectTransform));
			var rt = (RectTransform)go.transform;
			rt.sizeDelta = new Vector2(240, 30);
			var entry = go.AddComponent<ResolutionModalDropdownListEntry>();
			Serialization.Set(entry, "defaultButton", UIButton("DefaultButton", go.transform, out var defaultImage));
			var selected = UIButton("SelectedButton", go.transform, out var selectedImage);
			// The "*" Text is a child of SelectedButton, so only the selected variant shows the
			// mark.
			UI<Text>("Mark", selected.transform).text = "*";
			Serialization.Set(entry, "defaultButtonImage", defaultImage);
			Serialization.Set(entry, "selectedButton", selected);
			Serialization.Set(entry, "selectedButtonImage", selectedImage);
			Serialization.Set(entry, "text", UI<Text>("Text", go.transform));
			// The entry's own RectTransform is stored, and its size is 240 by 30.
			Serialization.Set(entry, "rectTransform", rt);
			Serialization.Set(go.AddComponent<ResolutionModalDropdownListEntryThemeManager>(), "currentTheme", theme);
			return entry;
		}

		static ResolutionModalSystem ModalPrefab(ResolutionMenuCurrentTheme theme, ResolutionModalDropdownListEntry entry)
		{
			var go = Engine.Prefab("ResolutionModal", typeof(RectTransform));
			var modal = go.AddComponent<ResolutionModalSystem>();
			// S writes one field of the ResolutionModalSystem on the prefab root.
			void S(string field, object value) => Serialization.Set(modal, field, value);
			// A button with its image and text, in the fields field, field + "Image" and field + "Text".
			void ButtonFields(string field, string name, Transform parent, string label)
			{
				// One call fills three fields named from field. ButtonFields("applyButton", ...)
				// sets applyButton, applyButtonImage and applyButtonText. A null label leaves the
				// child Text with no text, as for the two dropdown buttons.
				var button = UIButton(name, parent, out var image);
				S(field, button);
				S(field + "Image", image);
				S(field + "Text", label == null ? UI<Text>("Text", button.transform) : Label("Text", button.transform, label));
			}
			// The overlay is a direct child of the modal root, beside the three windows.
			S("mainOverlay", UI<Image>("Overlay", go.transform));

			var primary = SceneLoader.Make("PrimaryModal", go.transform, typeof(RectTransform));
			S("primaryModalContent", primary);
			S("primaryModalBackgroundImage", UI<Image>("Background", primary.transform));
			S("primaryModalTitle", UI<Text>("Title", primary.transform));
			var close = UIButton("CloseButton", primary.transform, out var closeImage);
			// The close button's child Text shows "X".
			UI<Text>("Text", close.transform).text = "X";
			S("primaryModalCloseButton", close);
			S("primaryModalCloseButtonImage", closeImage);
			S("resolutionSettingLabel", Label("ResolutionLabel", primary.transform, "Resolution"));
			ButtonFields("resolutionButton", "ResolutionDropdown", primary.transform, null);
			S("windowModeSettingLabel", Label("WindowModeLabel", primary.transform, "Window Mode"));
			ButtonFields("windowModeButton", "WindowModeDropdown", primary.transform, null);
			ButtonFields("applyButton", "ApplyButton", primary.transform, "Apply");

			var dropdown = SceneLoader.Make("DropdownMenu", go.transform, typeof(RectTransform));
			// The dropdown starts inactive. The keep-changes window below does the same, and the
			// primary window is left as made.
			dropdown.SetActive(false);
			S("dropdownMenuContent", dropdown);
			// The overlay's Image is discarded; only its Button is stored.
			S("dropdownMenuOverlayButton", UIButton("Overlay", dropdown.transform, out _));
			// The hierarchy is DropdownMenu > Anchor > List > Content. List carries the background
			// Image and the ScrollRect, and the Scrollbar with its Handle sits under List beside
			// Content.
			var anchor = SceneLoader.Make("Anchor", dropdown.transform, typeof(RectTransform));
			S("dropdownMenuAnchorPoint", anchor.transform);
			var list = SceneLoader.Make("List", anchor.transform, typeof(RectTransform));
			S("dropdownMenuExpandableContent", (RectTransform)list.transform);
			S("dropdownMenuBackgroundImage", list.AddComponent<Image>());
			var scroll = list.AddComponent<ScrollRect>();
			S("dropdownMenuScrollRect", scroll);
			var content = SceneLoader.Make("Content", list.transform, typeof(RectTransform));
			S("dropdownMenuListContent", content.transform);
			var scrollbar = UI<Image>("Scrollbar", list.transform);
			S("dropdownMenuScrollbarBackgroundImage", scrollbar);
			S("dropdownMenuScrollbarHandleImage", UI<Image>("Handle", scrollbar.transform));
			S("dropdownListEntryPrefab", entry);

			var keep = SceneLoader.Make("KeepChangesModal", go.transform, typeof(RectTransform));
			keep.SetActive(false);
			S("keepChangesModalContent", keep);
			S("keepChangesModalBackgroundImage", UI<Image>("Background", keep.transform));
			S("keepChangesModalTitle", UI<Text>("Title", keep.transform));
			S("keepChangesModalMessage", UI<Text>("Message", keep.transform));
			ButtonFields("revertButton", "RevertButton", keep.transform, "Revert");
			ButtonFields("keepChangesButton", "KeepButton", keep.transform, "Keep");
			// The wait before reverting is set to 30 seconds.
			S("secondsToWaitBeforeReverting", 30);

			// The theme manager sits on the modal root and gets the same current-theme asset as
			// the entry and the button.
			Serialization.Set(go.AddComponent<ResolutionModalThemeManager>(), "currentTheme", theme);
			return modal;
		}

		/// <summary>
		/// Makes a named child with a RectTransform and adds T to it, returning the component
		/// rather than the object.
		/// </summary>
		static T UI<T>(string name, Transform parent) where T : Component =>
			SceneLoader.Make(name, parent, typeof(RectTransform)).AddComponent<T>();

		static Text Label(string name, Transform parent, string text)
		{
			var t = UI<Text>(name, parent);
			t.text = text;
			return t;
		}

		/// <summary>
		/// The Button is added to the object that already carries the Image, and the Image is
		/// handed back through image for the caller's *Image fields.
		/// </summary>
		static Button UIButton(string name, Transform parent, out Image image)
		{
			image = UI<Image>(name, parent);
			var button = image.gameObject.AddComponent<Button>();
			return button;
		}
	}
}
