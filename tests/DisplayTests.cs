/*
 * Drives the display scene's resolution menu the way a user would, clicking buttons through
 * Engine.Click and running one frame after each click. Helpers read the texts shown under the
 * cloned modal, format the live Screen state and list dropdown entries, optionally only the marked
 * one. The tests cover opening and styling the modal, and keeping the pending choice apart from
 * the screen until Apply. They also cover the Keep/Revert countdown that restores the earlier
 * settings and the screen changes logged along the way.
 */
using System.Linq;
using Com.CyveDex.ResolutionMenu;
using UnityEngine;
using Xunit;

/// <summary>The `display` scene: D1 (the resolution menu), driven by clicks as the host's `ui` does.</summary>
public class DisplayTests : SceneTest
{
	/// <summary>
	/// xUnit constructs the class anew for each test, so every test begins right after Load and one
	/// Frame.
	/// </summary>
	public DisplayTests()
	{
		Load("display");
		Engine.Frame();
	}

	static void Click(string name)
	{
		// Engine.Click matches a button by its name first, then by a text on it or its children,
		// then by a text on a parent with at most three children, so labels such as "Apply" and
		// entry texts work as names.
		Assert.True(Engine.Click(name), "no button " + name);
		Engine.Frame();
	}

	/// <summary>
	/// The entry is found by its shown text once the dropdown is open.
	/// </summary>
	static void Pick(string dropdown, string entry)
	{
		Click(dropdown);
		Click(entry);
	}

	/// <summary>
	/// Paths are relative to the instantiated modal, which carries the "(Clone)" suffix Unity gives
	/// instantiated copies; the result is null once that text is gone.
	/// </summary>
	static string Modal(string path) => Shown("ResolutionModal(Clone)/" + path);
	static string Choice => Modal("PrimaryModal/ResolutionDropdown/Text") + ", " + Modal("PrimaryModal/WindowModeDropdown/Text");
	/// <summary>
	/// Apply counts as shown only when its text reads exactly "Apply", which the tests treat as the
	/// choice differing from the screen.
	/// </summary>
	static bool ApplyShown => Modal("PrimaryModal/ApplyButton/Text") == "Apply";
	/// <summary>
	/// Gives e.g. "1600x900 Windowed 60Hz", so it can be compared with what Apply, Revert or the
	/// countdown left on screen.
	/// </summary>
	static string Display => $"{Screen.width}x{Screen.height} {Screen.fullScreenMode} {Screen.currentResolution.refreshRateRatio}Hz";
	/// <summary>
	/// Each screen change is logged as a line starting with "screen ", so counting these lines
	/// tells how often the display was actually set.
	/// </summary>
	static string[] ScreenLines => Engine.Lines.Where(l => l.StartsWith("screen ")).ToArray();

	/// <summary>
	/// With marked true, only entries whose SelectedButton object is active themselves are kept,
	/// which is the one entry marked as chosen.
	/// </summary>
	static string[] Listed(bool marked) => Engine.All<ResolutionModalDropdownListEntry>()
		.Where(e => !marked || e.SelectedButton.gameObject.activeSelf).Select(e => e.Text.text).ToArray();

	// D1.
	[Fact]
	public void TheThemedButtonOpensTheThemedModalThatAppliesAndKeepsAChoice()
	{
		Assert.Equal("Resolution Settings", Shown("Canvas/ResolutionButton/Text"));
		Click("Resolution Settings");
		var modal = Get<ResolutionModalSystem>("ResolutionModal(Clone)");
		Assert.Equal("Display Settings", Modal("PrimaryModal/Title"));
		Assert.Equal(0.5f, modal.MainOverlay.color.a);
		Assert.Equal("1920 x 1080 @ 60Hz, Fullscreen", Choice);
		Assert.False(ApplyShown);

		Click("ResolutionDropdown");
		// Twelve resolutions, highest first, and only the current one is marked.
		Assert.Equal(12, Listed(false).Length);
		Assert.Equal("2560 x 1440 @ 144Hz", Listed(false)[0]);
		Assert.Equal(new[] { "1920 x 1080 @ 60Hz" }, Listed(true));
		Click("1600 x 900 @ 60Hz");
		Click("WindowModeDropdown");
		Assert.Equal(new[] { "Fullscreen", "Windowed" }, Listed(false));
		Assert.Equal(new[] { "Fullscreen" }, Listed(true));
		Click("Windowed");
		Assert.Equal("1600 x 900 @ 60Hz, Windowed", Choice);
		Assert.True(ApplyShown);

		Click("Apply");
		Assert.Equal("1600x900 Windowed 60Hz", Display);
		Assert.Equal("Keep these settings?", Modal("KeepChangesModal/Title"));
		Assert.Equal("Reverting to previous display settings in 30 seconds.", Modal("KeepChangesModal/Message"));
		Click("Keep");
		// Keep stops the countdown, so waiting 31 seconds, past its 30, reverts nothing.
		Engine.Wait(31);
		Assert.Equal("1600x900 Windowed 60Hz", Display);
		Assert.Equal("1600 x 900 @ 60Hz, Windowed", Choice);
		Assert.False(ApplyShown);

		Click("CloseButton");
		Assert.Null(Engine.Find("ResolutionModal(Clone)"));
		// After the modal closes, the only active text left is the menu button's label; Show gives
		// "path: text".
		Assert.Equal("Resolution Settings", Assert.Single(Engine.Show()).Split(": ")[1]);
	}

	[Fact]
	public void ApplyShowsOnlyWhileTheChoiceDiffersFromTheScreen()
	{
		Click("Resolution Settings");
		// Picking the resolution already on screen leaves Apply hidden, and only a differing pick
		// shows it.
		Pick("ResolutionDropdown", "1920 x 1080 @ 60Hz");
		Assert.False(ApplyShown);
		Pick("ResolutionDropdown", "1920 x 1080 @ 144Hz");
		Assert.True(ApplyShown);

		// The list marks the choice, not the screen, and going back to the screen's hides Apply.
		Click("ResolutionDropdown");
		Assert.Equal(new[] { "1920 x 1080 @ 144Hz" }, Listed(true));
		Click("1920 x 1080 @ 60Hz");
		Assert.False(ApplyShown);

		// Cancelling a picker (its overlay) keeps the choice made before.
		Pick("WindowModeDropdown", "Windowed");
		// Overlay is clicked as a button by name and closes the picker, so Windowed stays chosen.
		Pick("WindowModeDropdown", "Overlay");
		Assert.Equal("1920 x 1080 @ 60Hz, Windowed", Choice);
		Assert.True(ApplyShown);
		Pick("WindowModeDropdown", "Fullscreen");
		Assert.False(ApplyShown);
		// No pick was applied, so nothing touched the screen.
		Assert.Empty(ScreenLines);
	}

	[Fact]
	public void RevertAndTheCountdownsEndRestoreThePreviousSettings()
	{
		Click("Resolution Settings");
		Pick("ResolutionDropdown", "1280 x 720 @ 144Hz");
		Click("Apply");
		// The menu's "Fullscreen" comes out as FullScreenWindow in Screen.fullScreenMode.
		Assert.Equal("1280x720 FullScreenWindow 144Hz", Display);
		Click("Revert");
		Assert.Equal("1920x1080 FullScreenWindow 60Hz", Display);
		Assert.Equal("1920 x 1080 @ 60Hz, Fullscreen", Choice);
		Assert.False(ApplyShown);

		// 30 down to 1, a second each, then the previous settings come back.
		Pick("WindowModeDropdown", "Windowed");
		Click("Apply");
		Engine.Wait(1);
		Assert.Equal("Reverting to previous display settings in 29 seconds.", Modal("KeepChangesModal/Message"));
		// At 29.5 s the message reads 1 and the applied mode is still on screen.
		Engine.Wait(28.5f);
		Assert.Equal("Reverting to previous display settings in 1 seconds.", Modal("KeepChangesModal/Message"));
		Assert.Equal("1920x1080 Windowed 60Hz", Display);
		// Crossing 30 s reverts the screen, resets the choice and removes the keep modal.
		Engine.Wait(0.5f);
		Assert.Equal("1920x1080 FullScreenWindow 60Hz", Display);
		Assert.Equal("1920 x 1080 @ 60Hz, Fullscreen", Choice);
		Assert.Null(Modal("KeepChangesModal/Message"));
		Assert.False(ApplyShown);
		Engine.Wait(2);
		// Four screen changes in all: two applies and two reverts; the extra two seconds add none.
		Assert.Equal(4, ScreenLines.Length);
	}

	[Fact]
	public void KeptSettingsStayWhenTheNextApplyRunsOutWithinTheSameSecond()
	{
		Click("Resolution Settings");
		Pick("ResolutionDropdown", "1600 x 900 @ 60Hz");
		Click("Apply");
		Click("Keep");
		Pick("WindowModeDropdown", "Windowed");
		Click("Apply");
		// Keep made 1600x900 Fullscreen the settings to return to, so the second Apply running out
		// reverts to it and not to 1920x1080; the log shows apply, apply, revert.
		Engine.Wait(31);
		Assert.Equal(new[] { "screen 1600x900 FullScreenWindow 60Hz", "screen 1600x900 Windowed 60Hz", "screen 1600x900 FullScreenWindow 60Hz" }, ScreenLines);
		Assert.Equal("1600 x 900 @ 60Hz, Fullscreen", Choice);
	}
}
