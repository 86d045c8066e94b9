/*
 * Drives the game scene's terminal pages (database, statistics, stats window, settings,
 * resolution, shortcuts, dark web, 3D pointer and code field) with simulated keys, mouse positions
 * and frames. Checks cover on-screen text, selected rows and the saved settings. Open activates a
 * page and runs a frame. Click moves the pointer and runs a frame before pressing. Browse opens
 * the database and waits out its typed text. The first group follows one job each, and the second
 * checks the paging, wrapping and ray rules those jobs rely on.
 */
using System.IO;
using System.Linq;
using LanvoLix;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The terminal (jobs G5–G13): one test a job through the game scene, then the rules they rest on.</summary>
public class TerminalTests : SceneTest
{
	/// <summary>
	/// Load runs no frame, so one frame lets the scene set its managers before use.
	/// </summary>
	void Start() { Load("game"); Engine.Frame(); }
	static void Keys(params KeyCode[] keys) { foreach (var k in keys) Engine.Key(k); }
	static void Open(string page) { Engine.Find(page).SetActive(true); Engine.Frame(); }
	static void Mouse(float x, float y) { Engine.Mouse(x, y); Engine.Frame(); }
	/// <summary>
	/// The frame between moving and pressing lets hover settle, so the press goes to whatever is
	/// under the pointer.
	/// </summary>
	static void Click(float x, float y) { Mouse(x, y); Engine.Key(KeyCode.Mouse0); }
	static UIDatabase Db => UIDatabase.main;
	/// <summary>
	/// The 2.2 s wait lets the rows finish typing out. Region -100 opens the statistics view
	/// instead of a country list.
	/// </summary>
	static void Browse(int region) { Db.SelectRegion(region, Color.white); Engine.Wait(2.2f); }
	/// <summary>The live rows: what each shows and its bracket text.</summary>
	static string[] Rows() => Db.dbButtons.Where(b => b.gameObject.activeSelf).Select(b => b.encrypted ? "?" : $"{b.titleText.text} {b.maxText.text}".Trim()).ToArray();
	/// <summary>
	/// This reads the file from the last save, not memory, so each check sees what a later load
	/// would restore.
	/// </summary>
	SettingsSaveData Saved() => JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(Data, "Save", "save.json"))).settingsData;

	// ---- one test a job ----

	[Fact]
	public void G5_DatabaseListsCountriesPagesSatellitesAndDeploys()
	{
		Start();
		// The database starts hidden. Skipping 13 satellites completes NORDAL's 12 and one of
		// VESTRIA's 3, hence [Max] and [1/3].
		Assert.False(Engine.Find("UIDatabase").activeSelf);
		GameManager.main.SkipSatellites(13);
		Browse(0);
		Assert.Equal(new[] { "NORDAL [Max]", "VESTRIA [1/3]", "?" }, Rows());
		Assert.Equal("130.00TB / 180.00TB", Db.dataTxt.text);
		Click(1000, 760); // the encrypted row does not open
		Assert.Equal(-1, Db.selectedCountry);
		// Rows sit 60 px apart from y 880 down: 880 is the first row, 820 the second and 760 the
		// third.
		Click(1000, 880);
		Engine.Wait(2.2f);
		Assert.Equal("SATELLITES", Db.subtitleTxt.text);
		// Satellites page ten at a time, STS-01 to STS-10, and RightArrow turns to the remaining
		// two.
		Assert.Equal(Enumerable.Range(1, 10).Select(i => $"STS-{i:00} [Max]"), Rows());
		Keys(KeyCode.RightArrow);
		Engine.Wait(0.6f);
		Assert.Equal(new[] { "STS-11 [Max]", "STS-12 [Max]" }, Rows());
		// Deploy is not offered while browsing NORDAL's satellites.
		Assert.False(Db.deployButton.activeSelf);
		// Q backs out one level each time: satellites to countries, then out of the database,
		// ending its state machine.
		Keys(KeyCode.Q);
		Assert.Equal("COUNTRIES", Db.subtitleTxt.text);
		Keys(KeyCode.Q);
		Assert.True(Printed("fsm UIDatabase/DATABASE_MENU: End"));
		Assert.False(Db.gameObject.activeSelf);

		GameManager.main.SkipSatellites(5);
		Mouse(1700, 1000); // a resting mouse would keep its row selected
		Browse(0);
		// After five more skips, the key sequence picks a row that offers Deploy. Deploying makes
		// VESTRIA current and returns to the menu.
		Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		Assert.True(Db.deployButton.activeSelf);
		Click(1500, 140);
		Assert.Equal("VESTRIA", GameManager.main.currentCountry.name);
		Assert.True(Printed("fsm Main Menu FSM/MENU: Enter"));
		Assert.False(Db.gameObject.activeSelf);
	}

	[Fact]
	public void G6_StatisticsViewShowsGeneralColourAndWordPages()
	{
		Start();
		var texts = ColorManager.main.allTexts;
		// One correct red click is recorded before the view opens.
		SaveLoadManager.main.RecordClick(true, 0.4f, ColorType.Red, texts[0], false, false);
		Browse(-100);
		// The key sequence turns the third general row to its failure reading.
		Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.Return);
		Assert.Equal("FAIL REACTION N/A", Rows()[2]); // no wrong click yet
		Keys(KeyCode.Return, KeyCode.UpArrow, KeyCode.UpArrow);
		// There are now two correct red clicks at 0.4 s and one wrong green click at 0.7 s. Two of
		// three gives 67%, two correct to one wrong gives 2.00, and (0.4 + 0.4 + 0.7) / 3 gives
		// 500 ms.
		SaveLoadManager.main.RecordClick(true, 0.4f, ColorType.Red, texts[0], false, false);
		SaveLoadManager.main.RecordClick(false, 0.7f, ColorType.Green, texts[0], false, false);
		Browse(-100);
		Assert.Equal(("STATISTICS", "GENERAL"), (Db.titleTxt.text, Db.subtitleTxt.text));
		Assert.Equal(new[] { "SUCCESS RATE 67%", "RATIO 2.00", "AVG REACTION 500.00ms", "MONEY EARNED $0", "DATA DOWNLOADED 0.00TB",
			"FLIPPED SCREEN FAILURE 0%", "INVERSE CONTROL FAILURE 0%", "COLOR FAILURE Expand" }, Rows());
		// Return on the first row flips success to failure (33%), and a second Return flips it
		// back.
		Keys(KeyCode.DownArrow, KeyCode.Return);
		Assert.Equal("FAILURE RATE 33%", Rows()[0]);
		Keys(KeyCode.Return);
		Assert.Equal("SUCCESS RATE 67%", Rows()[0]);
		// RightArrow pages to colour failure. The one wrong click was Green, so Green shows 100%,
		// and the next page counts words.
		Keys(KeyCode.RightArrow);
		Engine.Wait(1);
		Assert.Equal("COLOR FAILURE", Db.subtitleTxt.text);
		Assert.Equal(new[] { "Red [0%]", "Green [100%]", "Blue [0%]" }, Rows());
		Keys(KeyCode.RightArrow);
		Engine.Wait(1);
		Assert.Equal("LITERATE FAILURE", Db.subtitleTxt.text);
		Assert.Equal(new[] { "RED [50%]", "GREEN [0%]", "BLUE [0%]" }, Rows());
		// LeftArrow walks back through colour and general, and the third press leaves the view.
		Keys(KeyCode.LeftArrow, KeyCode.LeftArrow, KeyCode.LeftArrow);
		Assert.True(Printed("fsm UIDatabase/DATABASE_MENU: End"));
	}

	[Fact]
	public void G7_StatsWindowTypesRegionsCountriesAndSatellites()
	{
		Start();
		Open("StatWindow");
		var sw = Get<StatWindowManager>("StatWindow");
		// Selection starts at none, so the first D selects region 0 and the second region 1,
		// marked green.
		Keys(KeyCode.D, KeyCode.D);
		Assert.Equal(Color.green, sw.regionButtons[1].text.color);
		Keys(KeyCode.Return);
		// Return opens the region's countries, which type out over half a second.
		Engine.Wait(0.5f);
		Assert.Equal(new[] { "ALDERN", "MIRAVEL" }, sw.countryButtons.Select(b => b.text.text));
		// W and Return open the satellites. Right after, the first label is still typing.
		Keys(KeyCode.W, KeyCode.Return);
		Assert.True(sw.satsButtons[0].text.text.Length < 5); // typing out
		Engine.Wait(0.5f);
		Assert.Equal(new[] { "ES-01", "ES-02", "ES-03" }, sw.satsButtons.Select(b => b.text.text));
		// Escape backs up one level each time: satellites to countries, then countries to regions.
		Keys(KeyCode.Escape);
		Assert.Equal(StatWindowStates.Countries, sw.currentState);
		Assert.True(sw.countriesPanel.gameObject.activeInHierarchy && !sw.satsPanel.gameObject.activeInHierarchy);
		Keys(KeyCode.Escape);
		Assert.True(sw.regionButtonsParent.gameObject.activeInHierarchy && !sw.countriesPanel.gameObject.activeInHierarchy);
	}

	[Fact]
	public void G8_SettingsChangeAudioToggleWindowedAndFactoryReset()
	{
		Start();
		// Money is set to 50 so the later factory reset can be seen zeroing it in the file.
		SaveLoadManager.main.gameSaveData.regionsSaveData[0].completed = true;
		GameManager.main.money = 50;
		Open("Settings");
		Engine.Wait(0.5f); // the windowed row's start-up switch
		// Audio starts at option 5 and wraps, so two Rights go 5, 0, 1; option 1 shows 20% and is
		// saved as 1.
		Keys(KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.RightArrow);
		Assert.Equal("20%", Get<SettingsUIButton>("AudioSetting").percentageText.text);
		Assert.Equal(0.2f, SoundManager.main.audioVolume, 3);
		Assert.Equal(1, Saved().audio);
		Assert.True(Printed("audio sfx_vol"));
		Assert.Equal(0, GameManager.main.curSelectedRegion);
		// Return on the windowed row turns it on, applies a windowed 1920x1080 screen and saves.
		Keys(KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		Assert.True(Get<SettingsUIButton>("WindowedSetting").isToggleOn);
		Assert.True(Printed("screen 1920x1080 Windowed"));
		Assert.True(Saved().windowed);

		// After a reload the toggle comes back from the save. The key sequence then runs the
		// factory reset, which writes money 0, audio 5 and windowed off.
		Start();
		Open("Settings");
		Assert.True(Get<SettingsUIButton>("WindowedSetting").isToggleOn);
		Engine.Wait(0.5f);
		Keys(KeyCode.UpArrow, KeyCode.Return);
		var save = JsonUtility.FromJson<SaveData>(File.ReadAllText(Path.Combine(Data, "Save", "save.json")));
		Assert.Equal((0f, 5, false), (save.gameSaveData.money, save.settingsData.audio, save.settingsData.windowed));
	}

	[Fact]
	public void G9_ResolutionWheelAppliesAndSaves()
	{
		Start();
		Open("Resolution");
		var res = Get<ResolutionUI>("Resolution");
		// Up, Right and Return pick 1600x900 and move to the mode choice. Left and Return choose
		// windowed and apply it, and the wheel moves on to the refresh rate.
		Keys(KeyCode.UpArrow, KeyCode.RightArrow, KeyCode.Return);
		Assert.Equal(("1600x900", "<-FULL SCREEN->"), (res.resText.text, res.windowText.text));
		Keys(KeyCode.LeftArrow, KeyCode.Return);
		Assert.Equal((1600, 900, FullScreenMode.Windowed, 144), (Screen.width, Screen.height, Screen.fullScreenMode, (int)Screen.currentResolution.refreshRateRatio.value));
		var saved = Saved();
		Assert.Equal((1600, 900, true, 144), (saved.width, saved.height, saved.windowed, saved.refreshRate));
		Assert.Equal("<-144HZ->", res.windowText.text);
	}

	[Fact]
	public void G10_ShortcutListensAssignsAndRefusesAClash()
	{
		Start();
		Open("Settings");
		var sys = Get<ShortcutButton>("SystemShortcut");
		// Clicking System's row starts listening for a key: the slot shows "_" and the warning
		// appears.
		Click(1650, 850);
		Assert.Equal("SHORTCUT: [ _ ]", sys.text.text);
		Assert.True(sys.warningText.activeSelf);
		// F1 is held by no other shortcut, so it is taken at once, confirmed with a sound and
		// saved.
		Keys(KeyCode.F1);
		Assert.Equal("SHORTCUT: [ F1 ]", sys.text.text);
		Assert.False(sys.warningText.activeSelf);
		Assert.True(Printed("audio Next1"));
		Assert.Equal(26, Saved().systemShortcut);
		var set = Get<ShortcutButton>("SettingsShortcut");
		// F1 is refused for Settings because System holds it. The button keeps listening, plays
		// the fail sound and shake, and its text fades from red to white within 0.3 s.
		Click(1650, 750);
		Keys(KeyCode.F1);
		Assert.True(set.readyToAssign);
		Assert.Equal("SHORTCUT: [ _ ]", set.text.text);
		Assert.True(Printed("audio Fail1") && Printed("animator SettingsShortcut: Shortcut_Shake"));
		Assert.True(set.text.color.g < 0.5f); // fading from red
		Engine.Wait(0.3f);
		Assert.Equal(Color.white, set.text.color);
	}

	[Fact]
	public void G11_DarkWebInvestsAndElapses()
	{
		Start();
		Open("DarkWeb");
		var dw = Get<DarkWebUI>("DarkWeb");
		Assert.Equal("$50", dw.investButtonText.text);
		// (1100, 140) is Invest's screen spot. Two clicks raise the shown cost from $50 to $400.
		Click(1100, 140);
		Click(1100, 140);
		Assert.Equal("$400", dw.investButtonText.text);
		dw.TimeElapse();
		Assert.Equal(600, dw.money, 2);
		dw.TimeElapse();
		// The second elapse seats 3 to 5 clients, and each label shows its client's name.
		Assert.InRange(dw.curClients.Count, 3, 5);
		Assert.All(dw.curClients, c => Assert.Equal(c.name, c.clientGO.transform.GetChild(0).GetComponent<TMPro.TMP_Text>().text));
	}

	[Fact]
	public void G12_PointerHoversAndClicksThe3dButtonUnderIt()
	{
		Start();
		// The pointer position reaches both the converter and the event system unchanged. At (200,
		// 600) the Buy button is hovered and turns green.
		Mouse(200, 600);
		Assert.Equal(new Vector2(200, 600), MousePosConverter.main.actualMousePosition);
		Assert.Equal(new Vector2(200, 600), EventSystem.PointerPosition());
		var buy = Engine.Find("Buy").GetComponent<MeshRenderer>();
		Assert.Equal(Color.green, buy.material.color);
		// With 0 money, clicking Buy prints the 20 needed.
		Engine.Key(KeyCode.Mouse0);
		Assert.True(Printed("needed 20 money 0"));
		// Moving off Buy restores its white colour.
		Mouse(900, 100);
		Assert.Equal(Color.white, buy.material.color);
		Click(200, 500); // the Database button: MENU DATABASE opens the database on the current region
		Assert.True(Printed("fsm Main Menu FSM/MENU: DATABASE"));
		Assert.True(Db.gameObject.activeSelf && SaveLoadManager.main.IsDatabaseDiscovered());
		Assert.Equal("STORM THE STRATOSPHERE", Db.titleTxt.text);
	}

	[Fact]
	public void G13_CodeFieldChecksTheRegionCode()
	{
		Start();
		Open("CodeField");
		var sts = Get<UnityEngine.UI.Text>("STS");
		var field = Get<UnityEngine.UI.InputField>("CodeField");
		UnityEngine.UI.InputField.Type("abc");
		Assert.Equal("ABC", field.text);
		Keys(KeyCode.Return);
		Assert.Equal(("", Color.white), (field.text, sts.color));
		UnityEngine.UI.InputField.Type("sts");
		Keys(KeyCode.Return);
		Assert.Equal(("", Color.green), (field.text, sts.color));
	}

	// ---- the rules ----

	[Fact]
	public void DatabasePagesTenRowsAndWrapsWithinTheLiveRows()
	{
		// This builds 23 countries in one region, where C01 has 20 satellites and the rest 5. That
		// gives country paging and satellite paging more than ten rows.
		var csv = "satellite,country,region\n" + string.Concat(Enumerable.Range(1, 23).SelectMany(c =>
			Enumerable.Range(1, c == 1 ? 20 : 5).Select(s => $"C{c:00}-S{s:00},C{c:00},STORM THE STRATOSPHERE\n")));
		// The file is written before Start so the scene reads it on load.
		File.WriteAllText(Path.Combine(Data, "Resources", "stormthestratosphere.csv"), csv);
		Start();
		var region = SaveLoadManager.main.gameSaveData.regionsSaveData[0];
		// All countries are decrypted so no country row shows "?". Marking C01's first two
		// satellites gives C01 [1/20], and its first two satellite rows show [Max] and
		// [INCOMPLETE].
		region.countriesSaveData.ForEach(c => c.decrypted = true);
		var sats = region.countriesSaveData[0].sattelitesSaveData;
		sats[0].d = sats[1].d = true;
		sats[0].da = 0;
		Browse(0);
		// 23 rows make 3 pages of 10. The last page has 3 live rows, so Next hides and Previous
		// shows.
		Assert.Equal((3, 10), (Db.PageCount(), Db.RowCount()));
		Assert.Equal("C01 [1/20]", Rows()[0]);
		Keys(KeyCode.RightArrow, KeyCode.RightArrow);
		Assert.Equal(new[] { "C21", "C22", "C23" }, Db.dbButtons.Where(b => b.gameObject.activeSelf).Select(b => b.originalString));
		Assert.Equal(3, Db.RowCount());
		Assert.False(Db.nextBtn.activeSelf);
		Assert.True(Db.previousBtn.activeSelf);
		// Up and Down wrap within the live rows only: Up lands on index 2, and Down from there
		// returns to 0.
		Keys(KeyCode.UpArrow);
		Assert.Same(Db.dbButtons[2], Db.selectedButton);
		Keys(KeyCode.DownArrow);
		Assert.Same(Db.dbButtons[0], Db.selectedButton);
		// Left goes back to page 2 and four Downs reach its fifth row, so Return opens index 10 +
		// 4 = 14, C15.
		Keys(KeyCode.LeftArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		Assert.Equal(14, Db.selectedCountry); // page 2, row 5
		Assert.Equal("C15", Db.titleTxt.text);
		Keys(KeyCode.LeftArrow); // one page: Previous goes back
		Assert.Equal(-1, Db.selectedCountry);
		// Return opens C01's satellites. 20 rows make 2 pages, and the second ends with C01-S20 in
		// slot 9.
		Keys(KeyCode.Return);
		Engine.Wait(2.2f);
		Assert.Equal(new[] { "C01-S01 [Max]", "C01-S02 [INCOMPLETE]", "?" }, Rows().Take(3));
		Keys(KeyCode.RightArrow);
		Assert.Equal((2, 10), (Db.PageCount(), Db.RowCount()));
		Assert.Equal("C01-S20", Db.dbButtons[9].originalString);

		// Eight more colours give the statistics two colour pages. On the full first page, Up from
		// the top wraps to slot 9.
		ColorManager.main.regionStroops[0].colors.AddRange(ColorManager.main.allColors.GetRange(3, 8));
		Browse(-100);
		Keys(KeyCode.RightArrow, KeyCode.UpArrow); // the first of two colour pages is full
		Assert.Same(Db.dbButtons[9], Db.selectedButton);
	}

	[Fact]
	public void StatTextsFollowTheStatistics()
	{
		Start();
		// This returns every StatType in declaration order, passed through GetStatInfo.
		string[] Texts() => System.Enum.GetValues(typeof(StatType)).Cast<StatType>().Select(Db.GetStatInfo).ToArray();
		// From a fresh state, rates show 0%, reaction times N/A and amounts 0.
		Assert.Equal(new[] { "0%", "0%", "0", "N/A", "N/A", "N/A", "0", "0", "0TB", "0TB", "Expand", "Expand", "0%", "0%" }, Texts());
		var sl = SaveLoadManager.main;
		var red = ColorManager.main.allTexts[0];
		// Three red clicks at 0.4, 0.2 and 0.6 s, the last one wrong, give 67% and 33% and a ratio
		// of 2.00. Reaction times are 400 ms over all three, (0.4 + 0.2) / 2 = 300 ms for correct
		// clicks and 600 ms for the wrong one. The last two rates are 50% because the sixth
		// argument is set on two clicks with one wrong, and 100% because the fifth is set on the
		// wrong click alone.
		sl.RecordClick(true, 0.4f, ColorType.Red, red, false, true);
		sl.RecordClick(true, 0.2f, ColorType.Red, red, false, false);
		sl.RecordClick(false, 0.6f, ColorType.Red, red, true, true);
		// 2500 TB received shows as 2.50PB, and 12.5 sold as 12.50TB.
		sl.OnMoneyEarned(1500); sl.OnMoneySpent(20); sl.OnDataReceived(2500); sl.OnDataSell(12.5f);
		Assert.Equal(new[] { "67%", "33%", "2.00", "400.00ms", "300.00ms", "600.00ms", "$1500", "$20", "2.50PB", "12.50TB", "Expand", "Expand", "50%", "100%" }, Texts());
	}

	[Fact]
	public void StatsWindowNavigationWrapsAndClamps()
	{
		Start();
		Open("StatWindow");
		var sw = Get<StatWindowManager>("StatWindow");
		// By these results, -1 (nothing selected) goes to 0, 1 moved by +1 gives 2, and 3 moved by
		// +1 wraps to 0. Also, 0 moved by -1 through the fifth argument wraps to 3, and 2 moved by
		// +2 stops at 3.
		Assert.Equal(new[] { 0, 2, 0, 3, 3 }, new[] { sw.Navigation(-1, 4, -1, 1, 0, 1), sw.Navigation(1, 4, 1, 1, 0, 1),
			sw.Navigation(3, 4, 1, 1, 0, 1), sw.Navigation(0, 4, 0, 1, -1, 1), sw.Navigation(2, 4, 0, 1, 2, 1) });
		// From nothing selected, the first A selects 0 and the second wraps left to 3, marked
		// green. S from 3 gives 0.
		Keys(KeyCode.A, KeyCode.A);
		Assert.Equal(3, sw.curSelectedBtn);
		Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.green }, sw.regionButtons.Select(b => b.text.color));
		Keys(KeyCode.S);
		Assert.Equal(0, sw.curSelectedBtn);
	}

	[Fact]
	public void StatsWindowGoesBackAndReopensOnTheRegions()
	{
		Start();
		Open("StatWindow");
		var sw = Get<StatWindowManager>("StatWindow");
		// Escape from the countries clears the selection, so D starts again at 0 and the country
		// colours reset.
		Keys(KeyCode.D, KeyCode.D, KeyCode.Return, KeyCode.S, KeyCode.S, KeyCode.Escape, KeyCode.D);
		Assert.Equal(0, sw.curSelectedBtn); // back on the regions, the first key starts anew
		Assert.Equal(Color.white, sw.countryButtons[1].text.color);
		Keys(KeyCode.Return, KeyCode.W, KeyCode.Return, KeyCode.W); // no key moves on the satellites
		Assert.Equal((StatWindowStates.Sattelites, -1), (sw.currentState, sw.curSelectedBtn));
		// Closing and reopening the window returns it to the regions with nothing selected.
		Keys(KeyCode.Escape, KeyCode.S);
		sw.gameObject.SetActive(false);
		Open("StatWindow");
		Assert.True(sw.regionButtonsParent.gameObject.activeInHierarchy && !sw.countriesPanel.gameObject.activeInHierarchy);
		Assert.Equal((-1, Color.white), (sw.curSelectedBtn, sw.countryButtons[0].text.color));
	}

	[Fact]
	public void SettingsOptionsWrapApplySaveAndLoad()
	{
		Start();
		Open("Settings");
		var audio = Get<SettingsUIButton>("AudioSetting");
		// From 5, Right wraps audio to 0 (0%, volume 0), and Left from 0 wraps back to 5 (volume
		// 1).
		Keys(KeyCode.DownArrow, KeyCode.RightArrow);
		Assert.Equal((0, "0%", 0f), (audio.curOption, audio.percentageText.text, SoundManager.main.audioVolume));
		Keys(KeyCode.LeftArrow);
		Assert.Equal((5, 1f), (audio.curOption, SoundManager.main.audioVolume));
		// Up reaches the quality row, and Left sets quality level 2.
		Keys(KeyCode.UpArrow, KeyCode.LeftArrow);
		Assert.Equal(2, QualitySettings.GetQualityLevel());
		Mouse(950, 690); // the Music row's option slot 1, held
		Engine.KeyDown(KeyCode.Mouse0);
		Engine.Frame();
		Engine.KeyUp(KeyCode.Mouse0);
		Engine.Frame();
		Assert.Equal(0.2f, SoundManager.main.musicVolume, 3);
		Assert.Equal((2, 5, 1), (Saved().quality, Saved().audio, Saved().music));

		// After a reload, the quality text, music text and volumes come back from the saved
		// values.
		Load("game");
		Engine.Frame();
		Open("Settings");
		Assert.Equal(("Medium", "20%"), (Get<SettingsUIButton>("QualitySetting").percentageText.text, Get<SettingsUIButton>("MusicSetting").percentageText.text));
		Assert.Equal((2, 0.2f), (QualitySettings.GetQualityLevel(), SoundManager.main.musicVolume));
		Assert.False(Printed("audio sfx_vol") || Printed("Saving game data"));
	}

	[Fact]
	public void ResolutionListIsUniqueSizesAndTheChoiceComesBack()
	{
		Start();
		Open("Resolution");
		var res = Get<ResolutionUI>("Resolution");
		// Refresh rates are listed highest first. The wheel has 20 labels with one on the DESC1
		// layer, and the distinct sizes number four.
		Assert.Equal(new[] { 144, 120, 60 }, res.refreshRates);
		Assert.Equal(20, res.labels.Count);
		Assert.Single(res.labels, l => l.gameObject.layer == LayerMask.NameToLayer("DESC1")); // the middle one
		Assert.Equal(new[] { "1280x720", "1600x900", "1920x1080", "2560x1440" }, res.texts.Select(t => t.text).Distinct().OrderBy(t => t.Length).ThenBy(t => t));
		Assert.Equal(("1920x1080", "<-60HZ->"), (res.resText.text, res.windowText.text));
		// The 0.3 s waits let each wheel turn finish. The second Down passes the largest size and
		// loops to 1280x720.
		Keys(KeyCode.DownArrow);
		Engine.Wait(0.3f);
		Keys(KeyCode.DownArrow); // the wheel loops past the largest
		Engine.Wait(0.3f);
		Keys(KeyCode.LeftArrow, KeyCode.Return, KeyCode.RightArrow);
		Assert.Equal(("1280x720", "<-WINDOWED->"), (res.resText.text, res.windowText.text));
		Keys(KeyCode.Return);

		// The reloaded scene applies the saved 1280x720 windowed at 120 Hz, and the wheel reopens
		// on it.
		Load("game");
		Engine.Frame();
		Assert.Equal((1280, 720, FullScreenMode.Windowed, 120), (Screen.width, Screen.height, Screen.fullScreenMode, (int)Screen.currentResolution.refreshRateRatio.value));
		Open("Resolution");
		Assert.Equal(("1280x720", "<-120HZ->"), (Get<ResolutionUI>("Resolution").resText.text, Get<ResolutionUI>("Resolution").windowText.text));
	}

	[Fact]
	public void ShortcutsNeverShareAKeyAndSellIsKept()
	{
		Start();
		Open("Settings");
		var sell = Get<ShortcutButton>("SellShortcut");
		Assert.Equal("SHORTCUT: [ F3 ]", sell.text.text);
		Click(1650, 650);
		Keys(KeyCode.C, KeyCode.B); // System's, then Settings' key
		Assert.Equal("SHORTCUT: [ _ ]", sell.text.text);
		// X is free, so Sell takes and saves it.
		Keys(KeyCode.X);
		Assert.Equal("SHORTCUT: [ X ]", sell.text.text);
		Assert.Equal(23, Saved().sellShortcut);
		var sys = Get<ShortcutButton>("SystemShortcut");
		// System refuses X, now Sell's, and keeps listening. C, the key System already had, is
		// accepted.
		Click(1650, 850);
		Keys(KeyCode.X); // Sell's key
		Assert.True(sys.readyToAssign);
		Keys(KeyCode.C); // its own key again is accepted
		Assert.Equal("SHORTCUT: [ C ]", sys.text.text);

		// After a reload Sell still shows X, read from the save.
		Load("game");
		Engine.Frame();
		Open("Settings");
		Assert.Equal("SHORTCUT: [ X ]", Get<ShortcutButton>("SellShortcut").text.text);
	}

	[Fact]
	public void DarkWebSettlesPurchasesAndSeatsClientsOnFreePositions()
	{
		// The seed is set before Start so the client rolls are repeatable.
		Random.InitState(11);
		Start();
		Open("DarkWeb");
		var dw = Get<DarkWebUI>("DarkWeb");
		for (int level = 0; level < 3; level++)
		{
			Assert.Equal(level, dw.investLevel);
			var old = dw.curClients.ToList();
			float money = dw.money, data = dw.data;
			// One elapse charges this level's cost and pays each old client dataAmount ×
			// dataPrice, taking their data. Their objects are gone after the next frame.
			dw.TimeElapse();
			Assert.Equal(money - dw.investCosts[level] + old.Sum(c => c.dataAmount * c.dataPrice), dw.money, 2);
			Assert.Equal(data - old.Sum(c => c.dataAmount), dw.data, 2);
			Engine.Frame();
			Assert.All(old, c => Assert.True(c.clientGO == null));
			// The new count lies within x to y - 1 of this level's clientAmounts. Seats are
			// distinct entries of positions, and each price is at most 10% per level above the
			// base, so level 2 allows up to 1.2 × dataPrice.
			Assert.InRange(dw.curClients.Count, dw.clientAmounts[level].x, dw.clientAmounts[level].y - 1);
			var seats = dw.curClients.Select(c => c.clientGO.transform.localPosition).ToList();
			Assert.Equal(seats.Count, seats.Distinct().Count());
			Assert.All(seats, p => Assert.Contains(p, dw.positions.Select(t => t.localPosition)));
			foreach (var c in dw.curClients)
			{
				Assert.Contains(c.name, dw.clientNames);
				Assert.InRange(c.dataAmount, 1, dw.maxDataPurchasedPerClient[level]);
				Assert.InRange(c.dataPrice, dw.dataPrice, dw.dataPrice * (1 + 0.1f * level));
				// Child 1 is the link to mainObject. It is scaled along z to the distance and
				// faces the target, within 0.01 and 1e-3.
				var link = c.clientGO.transform.GetChild(1);
				var to = dw.mainObject.position - link.position;
				Assert.Equal(to.magnitude, link.localScale.z, 2);
				Assert.True(Vector3.Distance(to.normalized, link.forward) < 1e-3f);
			}
			// Each call raises investLevel, and after three it is back at 0 (0, 1, 2, 0).
			dw.InvestButton();
		}
		Assert.Equal(0, dw.investLevel);
	}

	[Fact]
	public void PagesReadTheirOwn3dButtonsByRay()
	{
		Start();
		GameManager.main.SkipSatellites(1);
		var panel = Scenes.SceneLoader.Add<BoxCollider>("Panel", Db.transform); // a collider behind the rows
		// On the UI layer and sized over the row area, the panel is what a ray meets where no row
		// is.
		panel.gameObject.layer = LayerMask.NameToLayer("UI");
		(panel.transform.position, panel.size) = (new Vector3(1000, 600, 20), new Vector3(600, 700, 1));
		Browse(0);
		// At 60 px apart, 880 is the first row and 820 the second, while 700 falls on a hidden
		// row, so the selection stays on the second.
		Mouse(1000, 880);
		Assert.Same(Db.dbButtons[0], Db.selectedButton);
		Mouse(1000, 820); // the live rows are hovered; a hidden one is not
		Assert.Same(Db.dbButtons[1], Db.selectedButton);
		Mouse(1000, 700);
		Assert.Same(Db.dbButtons[1], Db.selectedButton);
		Click(1000, 880); // the selected row opens through the panel
		Assert.Equal("SATELLITES", Db.subtitleTxt.text);
		// Hovering Next at (1200, 140) turns it green.
		Mouse(1200, 140);
		Assert.Equal(Color.green, Engine.Find("Next").GetComponent<MeshRenderer>().material.color);
		Click(1000, 880); // onto a row: the 3D button is no longer hovered nor clicked
		Assert.Equal((Color.white, 0), (Engine.Find("Next").GetComponent<MeshRenderer>().material.color, Db.curPage));
		Click(1200, 140);
		Assert.Equal(1, Db.curPage); // clicked once, by the database alone
		// Parking the pointer off Next restores white, and QQ leaves the database.
		Mouse(1700, 1000);
		Assert.Equal(Color.white, Engine.Find("Next").GetComponent<MeshRenderer>().material.color);
		Keys(KeyCode.Q, KeyCode.Q);

		Open("DarkWeb");
		var behind = Scenes.SceneLoader.Make("Behind", Engine.Find("DarkWeb").transform); // a second 3D button behind Invest
		behind.layer = LayerMask.NameToLayer("Button3d");
		behind.transform.position = new Vector3(1100, 140, 20);
		behind.AddComponent<BoxCollider>().size = new Vector3(160, 60, 1);
		behind.AddComponent<Button3d>();
		// With two Button3d under the pointer, one click raises investLevel to 1, and Invest keeps
		// the green hover.
		Mouse(1100, 140);
		Click(1100, 140); // the hover stays on the first one hit
		Assert.Equal(1, Get<DarkWebUI>("DarkWeb").investLevel);
		Assert.Equal(Color.green, Engine.Find("Invest").GetComponent<MeshRenderer>().material.color);

		// DarkWeb is closed and the pointer parked off the list, so Settings opens with its own
		// row selected.
		Engine.Find("DarkWeb").SetActive(false);
		Mouse(1700, 1000);
		Open("Settings");
		var settings = Get<SettingsUI>("Settings");
		Assert.NotNull(settings.selectedButton);
		Mouse(1650, 450); // a 3D button pauses the list
		Assert.Null(settings.selectedButton);
		// Back over the Music row at (1000, 690), that row is selected again.
		Mouse(1000, 690);
		Assert.Equal("MusicSetting", settings.selectedButton.name);
	}
}
