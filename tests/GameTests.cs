/*
 * Runs the game scene end to end: each test loads it with Start, then drives GameManager,
 * SaveLoadManager and the other singletons through their public methods, key presses and simulated
 * time. The save path under Data lets tests check the file on disk against the save data in
 * memory. Correct plays one right answer the way the run's state machine issues it. The later
 * tests pin down the arithmetic the jobs rest on: multiplier tiers, download pay, signal, unit
 * texts, save round trips, completion percentages and statistics.
 */
using System.IO;
using System.Linq;
using LanvoLix;
using UnityEngine;
using Xunit;

/// <summary>Jobs G1–G4, G16, G17 through the game scene, then the rules they rest on.</summary>
public class GameTests : SceneTest
{
	/// <summary>
	/// Both are read on every access and not stored, so a reload by Start is followed.
	/// </summary>
	GameManager Gm => GameManager.main;
	SaveLoadManager Save => SaveLoadManager.main;
	/// <summary>
	/// The file G1 and G4 check on disk: the scene's save folder and file under the test data
	/// directory.
	/// </summary>
	string SavePath => Path.Combine(Data, Scenes.GameScene.SaveFolder, Scenes.GameScene.SaveFile);

	/// <summary>
	/// This is not a constructor, so G1 can call it several times to restart over the same save.
	/// </summary>
	void Start() { Load("game"); Engine.Frame(); }

	/// <summary>A correct answer as the run's FSM gives it: the click, then the next satellite.</summary>
	string Correct() { Gm.RecordClick(true, false, false); return Gm.GetNext(); }

	[Fact]
	public void G1_StartMakesTheSaveThenLoadsIt_AndFactoryResetStartsOver()
	{
		Start();
		// The first start writes a save file.
		Assert.True(File.Exists(SavePath));
		var sts = Save.gameSaveData.regionsSaveData[0];
		// The first region's save holds one entry for each satellite across all its countries.
		Assert.Equal(CsvImporter.main.regions[0].SatellitesCount(), sts.countriesSaveData.Sum(c => c.sattelitesSaveData.Count));
		Assert.Equal(DataManager.main.regionInfos[1].satMaxData, Save.gameSaveData.regionsSaveData[1].countriesSaveData[0].sattelitesSaveData[0].da);
		// The stats button stays hidden until statDiscovered is saved as true.
		Assert.False(MenuManager.main.statButton.activeSelf);

		Gm.AddMoney(75);
		Save.gameSaveData.statDiscovered = true;
		Save.gameSaveData.drones = 7;
		Save.gameSaveData.selectedRegion = 1;
		Save.Save();

		// The restart reads back money, drones and the selected region, which also sets the region
		// name on the progress bar.
		Start();
		Assert.Equal(75, Gm.money);
		Assert.Equal(7, Gm.drones);
		Assert.Equal(1, Gm.curSelectedRegion);
		Assert.Equal("EUROPEAN SKIES", Gm.currentRegion.name);
		Assert.Equal("EUROPEAN SKIES", Gm.txtProgressBarRegion.text);
		Assert.True(MenuManager.main.statButton.activeSelf);

		// FactoryReset removes the whole save folder, and the next start writes a new save with
		// zero money.
		Save.FactoryReset();
		Assert.False(Directory.Exists(Path.GetDirectoryName(SavePath)));
		Start();
		Assert.Equal(0, Gm.money);
		Assert.True(File.Exists(SavePath));
	}

	[Fact]
	public void G2_BrowsingMovesOnlyAmongUnlockedRegions()
	{
		Start();
		// With no region completed, RightArrow cannot move past region 0.
		Engine.Key(KeyCode.RightArrow);
		Assert.Equal(0, Gm.curSelectedRegion);

		// Completing region 0 unlocks only region 1, so two presses stop there.
		Save.gameSaveData.regionsSaveData[0].completed = true;
		Engine.Key(KeyCode.RightArrow);
		Engine.Key(KeyCode.RightArrow);
		Assert.Equal(1, Gm.curSelectedRegion);
		Assert.Equal("EUROPEAN SKIES", Gm.txtProgressBarRegion.text);

		Engine.Key(KeyCode.LeftArrow);
		// Back on the completed region, three seconds let its display reach 100% with every chip
		// active.
		Engine.Wait(3);
		Assert.Equal("100%", Gm.progressTxt.text);
		Assert.All(Gm.chips, c => Assert.True(c.activeSelf));
		var npc = NPCNameGenerator.main.tmpText.text;
		Assert.Equal(8, System.Text.RegularExpressions.Regex.Matches(npc, "<color=#" + ColorUtility.ToHtmlStringRGBA(DataManager.main.regionColors[0].regionColor)).Count);

		var gen = NPCNameGenerator.main; // a slice of spaces; slices under one character wide
		// Each pair gives a template and the number of coloured letters expected when Generate
		// receives shown/8.
		foreach (var (template, shown) in new[] { ("AB   DEFGHIJKLMN", 8), ("SECU", 4) })
		{
			gen.originalText = template;
			// Runs on a task with a 2 s limit, so a Generate that never returns fails the test
			// instead of hanging it.
			Assert.True(System.Threading.Tasks.Task.Run(() => gen.Generate(shown / 8f, 0)).Wait(2000));
			Assert.Equal(shown, System.Text.RegularExpressions.Regex.Matches(gen.tmpText.text, "<color=#[0-9A-F]+>[A-Z]</color>").Count);
		}
	}

	[Fact]
	public void G3_ARunPaysAdvancesAndCompletesTheRegion()
	{
		Start();
		// The timer must be started before clicks count; five frames pass before the first answer.
		Gm.StartTheTimer();
		Engine.Frames(5);
		// GetNext returns an empty string while the region goes on.
		Assert.Equal("", Correct());
		// The first answer pays the region's full satMaxData at multiplier 1 and moves on to
		// STS-02.
		Assert.Equal(DataManager.main.regionInfos[0].satMaxData, Gm.grandTotalDataCollected);
		Assert.Equal("STS-02", Gm.txtSatteliteName.text);
		Assert.True(Save.gameSaveData.regionsSaveData[0].countriesSaveData[0].sattelitesSaveData[0].d);

		var first = Gm.currentRegion.countries[0].sattelites.Count;
		// Finishing the first country moves to the next one, saves (the FSM event and the SAVED
		// label) and plays the arrival sound.
		for (int i = 1; i < first; i++) Correct();
		Assert.Equal(Gm.currentRegion.countries[1].name, Gm.txtCountryName.text);
		Assert.True(Printed("fsm Saved/SAVED: UPDATE"));
		Assert.EndsWith("SAVED", Gm.txtSavedDataType.text);
		Assert.True(Printed("audio Arrival"));

		string last = "";
		// The last satellite's GetNext returns "region_done" and marks the region completed for
		// the first time.
		for (int i = first; i < Gm.currentRegion.SatellitesCount(); i++) last = Correct();
		Assert.Equal("region_done", last);
		Assert.True(Save.GetRegionCompleted(0));
		Assert.True(Save.GetRegionCompletedFirstTime(0));
		// Every answer was right, so correctClicks equals the satellite count.
		Assert.Equal(Gm.currentRegion.SatellitesCount(), Save.statistics.correctClicks);
		Assert.Equal(1, Save.GetCompletedRegions());
	}

	[Fact]
	public void G3_AWrongAnswerOrTheSignalRunningOutCountsALoss()
	{
		Start();
		Gm.StartTheTimer();
		Correct();
		// A wrong click adds one loss to the region and one wrong click to the statistics.
		Gm.RecordClick(false, false, false);
		Assert.Equal(1, Save.gameSaveData.regionsSaveData[0].lossTimes);
		Assert.Equal(1, Save.statistics.wrongClicks);

		// Letting the signal time run out, plus 0.1 s, ends the timer: a second loss, back to
		// STS-01, timer stopped.
		Engine.Wait(Gm.signal + 0.1f);
		Assert.True(Printed("fsm Main FSM/Gameplay: TIMER_END"));
		Assert.True(Printed("audio Timer_End_STS"));
		Assert.Equal(2, Save.gameSaveData.regionsSaveData[0].lossTimes);
		Assert.Equal("STS-01", Gm.txtSatteliteName.text);
		Assert.False(Gm.timerStarted);
	}

	[Fact]
	public void G4_BuyWhileTheMoneyLastsAndSellHeldData()
	{
		Start();
		Gm.Buy();
		Assert.Equal(1, Gm.drones);
		// This is enough for levels 2 and 3 plus 5 left over; Buy keeps buying while money lasts,
		// so drones reach 1+2+3, and a moneySpent of 50 means a price of 10 here.
		Gm.money = (2 + 3) * DataManager.main.dronePrice + 5;
		Gm.Buy();
		Assert.Equal(1 + 2 + 3, Gm.drones);
		Assert.Equal(5, Gm.money);
		Assert.Equal(2, Save.gameSaveData.droneLevel);
		Assert.Equal(50, Save.statistics.moneySpent);
		// The level is also written to the JSON save on disk.
		Assert.Contains("\"droneLevel\":2", File.ReadAllText(SavePath));

		// Selling with no data leaves the money unchanged.
		Gm.SellData();
		Assert.Equal(5, Gm.money);
		Gm.grandTotalDataCollected = 2500;
		// GetGrandTotalData shows 2500 TB as a whole 2PB, while ConvertTB with decimals gives
		// 2.50PB.
		Assert.Equal("2PB", Gm.GetGrandTotalData());
		Assert.True(Gm.EnoughToSell());
		// Selling pays 2 per TB in this scene: 2500 adds 5000 to the 5 already held.
		Assert.Equal(5 + 5000, Gm.GetMoneyOnSell());
		Gm.SellData();
		Assert.Equal("$5005", Gm.GetMoneyString());
		Assert.Equal(0, Save.gameSaveData.dataTB);
		Assert.Equal(2500, Save.statistics.dataSold);

		Save.gameSaveData.sellDiscovered = true;
		MenuManager.main.Refresh();
		Assert.True(MenuManager.main.sellBuyButton.activeSelf);
		// Three drones out of ten show "3 DRONES" and "SIGNAL 30%".
		DroneBar.main.UpdateBar(3, 10);
		Assert.Equal("3 DRONES", DroneBar.main.droneTxt.text);
		Assert.Equal("SIGNAL 30%", DroneBar.main.signalTxt.text);
	}

	[Fact]
	public void G16_SoundsByNameAndTheAnnouncersPrompt()
	{
		Start();
		// Clip names match without regard to case, so max_sat plays Max_Sat; an unknown name
		// returns null and logs a warning.
		SoundManager.main.PlayOneShot("max_sat");
		Assert.True(Printed("audio Max_Sat"));
		Assert.Null(SoundManager.main.GetClipByName("Nope"));
		Assert.True(Printed("warning: Audio Clip: Nope"));

		Save.gameSaveData.rythmicFeelUnlocked = true;
		// With rythmicFeelUnlocked set, DBDiscovered starts the looping system announcement.
		Save.DBDiscovered();
		Assert.True(Announcer.main.audioSource.loop);
		Assert.Equal("Announcer_System", Announcer.main.audioSource.clip.name);
		// Holding 1000 of data makes Refresh switch to the sell prompt and send TERMINAL to the
		// menu FSM.
		Gm.grandTotalDataCollected = 1000;
		Announcer.main.Refresh(0);
		Assert.Equal("Announcer_Sell", Announcer.main.audioSource.clip.name);
		Assert.True(Printed("fsm Main Menu FSM/MENU: TERMINAL"));
		// ExitTyping clears the clip.
		Announcer.main.ExitTyping();
		Assert.Null(Announcer.main.audioSource.clip);
	}

	[Fact]
	public void G17_StroopsNeverRepeatAWordAndGrowWithCompletedRegions()
	{
		Start();
		var cm = ColorManager.main;
		int matches = 0;
		for (int i = 0; i < 200; i++)
		{
			// NotSame compares the string references, so two stroops in a row may not share the
			// word instance, and the text colour must follow the stroop's colour.
			var before = cm.currentStroop.text;
			cm.GetNextStroop(0);
			Assert.NotSame(before, cm.currentStroop.text);
			Assert.Equal(cm.GetColor(cm.currentStroop.color), cm.stroopText.color);
			if (cm.IsCurrentStroopRight()) matches++;
		}
		// Matching stroops must number between 80 and 170 of the 200, a wide band for random
		// draws.
		Assert.InRange(matches, 80, 170);

		// After GenerateRFStroops, GetNextStroop hands out the queued rfStroops[0] object itself.
		cm.GenerateRFStroops(0, 2);
		var queued = cm.rfStroops[0];
		cm.GetNextStroop(0);
		Assert.Same(queued, cm.currentStroop);

		// Three colours at the start; completing one region gives four texts.
		Assert.Equal(3, cm.AvailableColors().Count);
		Save.gameSaveData.regionsSaveData[0].completed = true;
		Assert.Equal(4, cm.AvailableTexts().Count);
	}

	[Fact]
	public void MultiplierFollowsTheDroneTiersAndPaysSatellitesAhead()
	{
		Start();
		// Worked points: 1 with no drones, 1.5 at 10, 2 at 30 (midway between 1.5 at 10 and 2.5 at
		// 50), and a cap of 4 at 1000.
		Assert.Equal(1f, Gm.GetMultiplierNew());
		Gm.drones = 10;
		Assert.Equal(1.5f, Gm.GetMultiplierNew(), 3); // each tier ends on its own multiplier
		Gm.drones = 30;
		Assert.Equal(2f, Gm.GetMultiplierNew(), 3); // halfway through the tier from 10 to 50
		Assert.Equal(2f, Gm.GetMultiplierBasedOnDrones(30), 3);
		Gm.drones = 1000;
		Assert.Equal(4f, Gm.GetMultiplierNew());
		Gm.drones = 50;
		Assert.Equal("x2.5", Gm.GetMultiplierString());

		Gm.StartTheTimer();
		Gm.RecordClick(true, false, false);
		Gm.GetNext();
		// After the answer the multiplier text reads x2 and GetNext moves two satellites ahead,
		// from STS-01 to STS-03.
		Assert.Equal("x2", Gm.multiplierTxt.text);
		Assert.Equal("STS-03", Gm.txtSatteliteName.text);
		Gm.GetNext();
		Assert.Equal("STS-06", Gm.txtSatteliteName.text); // two halves make a third satellite
	}

	[Fact]
	public void DownloadPaysOnlyTheImprovementOnTheBestRun()
	{
		Start();
		var info = DataManager.main.regionInfos[0];
		var sat = new SatteliteSaveData(info.satMaxData);
		// Pay is the gain over the best earlier run times satMaxData: 0.5 pays half, 0.3 pays
		// nothing, and 0.7 then pays 0.7 − 0.5 = 0.2.
		Assert.Equal(0.5f * info.satMaxData, Gm.CalculateDownload(sat, new SatRun(1, 0.5f), info), 3);
		Assert.Equal(0, Gm.CalculateDownload(sat, new SatRun(1, 0.3f), info));
		Assert.Equal(0.2f * info.satMaxData, Gm.CalculateDownload(sat, new SatRun(1, 0.7f), info), 3);
		sat.da = 3;
		Assert.Equal(3, Gm.CalculateDownload(sat, new SatRun(1, 1f), info));
		Assert.Equal(4, sat.r.Count);
	}

	[Fact]
	public void SignalEasesAlongTheRegionAndRisesWithDrones()
	{
		Start();
		var info = DataManager.main.regionInfos[0];
		Assert.Equal(info.startingSignal, Gm.signal);
		// After InitializeRegion(0, 2, 2) the signal equals endingSignal; at droneCap drones,
		// CalculateSignal gives maxSignal.
		Gm.InitializeRegion(0, 2, 2);
		Assert.Equal(info.endingSignal, Gm.signal, 3);
		Gm.drones = info.droneCap;
		Gm.CalculateSignal();
		Assert.Equal(info.maxSignal, Gm.signal, 3);
	}

	[Fact]
	public void UnitTextsScaleByThousands()
	{
		Start();
		// Units step by 1000: 999 stays TB, 2500 becomes 2.50PB, and 1e9 goes up three steps to
		// 1.00ZB.
		Assert.Equal("999.00TB", Gm.ConvertTB(999, true));
		Assert.Equal("2.50PB", Gm.ConvertTB(2500, true));
		Assert.Equal("1.00ZB", Gm.ConvertTB(1e9f, true));
		// 3e6 TB gives 3.00, and the unit name goes to dataTypeDownloadTxt.
		Assert.Equal("3.00", Gm.GetTempDataDownloaded(3e6f));
		Assert.Equal("EXABYTE", Gm.dataTypeDownloadTxt.text);
		// SaveTempData shows 12500 TB as 12.50 with "PB SAVED".
		Gm.dataCollected = 12500;
		Gm.SaveTempData();
		Assert.Equal("12.50", Gm.txtSavedData.text);
		Assert.Equal("PB SAVED", Gm.txtSavedDataType.text);
	}

	[Fact]
	public void SaveRoundTripKeepsProgressStatisticsAndSettings()
	{
		Start();
		Gm.StartTheTimer();
		Correct();
		// A wrong click with both flags set, after one right answer; the round trip must keep
		// wrongFlippedScreen and the average reaction.
		Gm.RecordClick(false, true, true);
		Save.saveData.settingsData.audio = 2;
		Save.Save();
		float reaction = Save.statistics.AverageReaction();

		Start();
		Assert.True(Save.gameSaveData.regionsSaveData[0].countriesSaveData[0].sattelitesSaveData[0].Maxed());
		Assert.Single(Save.gameSaveData.regionsSaveData[0].countriesSaveData[0].sattelitesSaveData[0].r);
		Assert.Equal(1, Save.statistics.wrongFlippedScreen);
		Assert.Equal(reaction, Save.statistics.AverageReaction(), 3);
		// Audio setting 2 comes back as a volume of 0.4.
		Assert.Equal(0.4f, SoundManager.main.audioVolume, 3);
		Assert.Equal(DataManager.main.regionInfos[0].satMaxData, Gm.grandTotalDataCollected);
	}

	[Fact]
	public void CompletionPercentagesCountDoneAndMaxedSatellites()
	{
		Start();
		var region = Save.gameSaveData.regionsSaveData[0];
		int total = CsvImporter.main.regions[0].SatellitesCount();
		region.countriesSaveData[0].sattelitesSaveData.Take(3).ToList().ForEach(s => s.d = true);
		Assert.Equal(Gm.ConvertFloatToDecimalFloat(2f / total * 100), Gm.GetCurRegionSatPercentageDone(0));
		region.countriesSaveData[0].sattelitesSaveData[0].da = 0;
		Assert.Equal(Gm.ConvertFloatToDecimalFloat(100f / total), Gm.GetRegionSatPercentageMaxed(0));
		// A completed region reports 100% whatever its satellite flags say.
		region.completed = true;
		Assert.Equal(100f, Gm.GetCurRegionSatPercentageDone(0));
	}

	[Fact]
	public void StatisticsRatesAndPerColourFailures()
	{
		// Three clicks, two right: success 200/3 %, ratio 2 right to 1 wrong, reaction
		// (0.4+0.4+1.0)/3 s reported as 600. The two clicks with the fifth argument true include
		// the wrong one, giving 50, and Blue's two clicks likewise give 50.
		var s = new Statistics();
		var red = new StroopText { colorType = ColorType.Red, text = "RED" };
		s.RecordClick(true, 0.4f, ColorType.Red, red, false, false);
		s.RecordClick(true, 0.4f, ColorType.Blue, red, true, false);
		s.RecordClick(false, 1.0f, ColorType.Blue, red, true, true);
		Assert.Equal(200f / 3, s.SuccessRate(), 3);
		Assert.Equal(2, s.Ratio());
		Assert.Equal(600, s.AverageReaction(), 3);
		Assert.Equal(50, s.GetVisualFailure(ColorType.Blue));
		Assert.Equal(100, s.GetLiterateFailure(ColorType.Red));
		Assert.Equal(50, s.GetFlippedScreenFailRate());
		Assert.Equal(0, s.GetVisualFailure(ColorType.Green));
	}
}
