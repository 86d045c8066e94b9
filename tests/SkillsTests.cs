/*
 * Drives the game scene's skill tools by calling the save, game and skill singletons directly,
 * advancing frames or simulated time through Engine, then checking state, printed lines and the
 * save file. Start loads the scene and runs one frame before anything is touched. Correct records
 * a correct click and asks for the next item, which is the step most skill rules count. Unlocks,
 * switches and streak counters build up on the singletons within one test, so the order of calls
 * inside each test matters.
 */
using System.IO;
using System.Linq;
using LanvoLix;
using UnityEngine;
using Xunit;

/// <summary>Jobs G14 and G15 through the game scene, then the skill rules they rest on.</summary>
public class SkillsTests : SceneTest
{
	/// <summary>
	/// These are read on every access rather than cached, so after Start reloads the scene they
	/// reach the new instances.
	/// </summary>
	GameManager Gm => GameManager.main;
	SaveLoadManager Save => SaveLoadManager.main;
	SkillManager Skills => SkillManager.main;
	RythmicFeelManager Rf => RythmicFeelManager.main;

	/// <summary>
	/// Load runs no frame, so one frame follows before any test calls into the managers.
	/// </summary>
	void Start() { Load("game"); Engine.Frame(); }
	string Correct() { Gm.RecordClick(true, false, false); return Gm.GetNext(); }
	/// <summary>
	/// This is an exact match rather than Contains, so a repeated line counts twice; the discovery
	/// checks expect 1 after calling each method twice.
	/// </summary>
	int Count(string line) => Engine.Lines.Count(l => l == line);

	[Fact]
	public void G14_ToolsUnlockSwitchAndCount_DiscoveriesSaveOnce()
	{
		Start();
		// Five tools are unlocked and switched on, then Snap is locked again. The unlocked count
		// drops to 4 while the total stays 5, and Snap reads as off.
		Save.UnlockRythmicFeel(); Save.UnlockDemonsLeverage(); Save.UnlockSignalAnalyzer(); Save.UnlockSnap(); Save.UnlockTunnelVision();
		Save.SetRythmicFeelOnOff(true); Save.SetDemonsLeverageOnOff(true); Save.SetSignalAnalyzerOnOff(true); Save.SetSnapOnOff(true); Save.SetTunnelVisionOnOff(true);
		Save.LockSnap();
		Assert.Equal(4, Save.GetUSBUnlockedCount());
		Assert.Equal(5, Save.GetUSBCount());
		Assert.False(Save.GetSnap());
		// The switch is stored apart from the lock, so snapOn stays true in the file after
		// LockSnap.
		Assert.Contains("\"snapOn\":true", File.ReadAllText(Path.Combine(Data, Scenes.GameScene.SaveFolder, Scenes.GameScene.SaveFile)));

		// Each discovery is called twice to show it announces itself once.
		Save.DBDiscovered(); Save.DBDiscovered();
		Save.SettingDiscovered(); Save.SettingDiscovered();
		Save.SellDiscovered(); Save.SellDiscovered();
		// Stats and System are checked through their menu buttons, and Buy through its saved flag.
		Save.StatsDiscovered();
		Save.SysDiscovered();
		Save.BuyDiscovered();
		Assert.Equal(1, Count("DATABASE DISCOVERED"));
		Assert.Equal(1, Count("Settings DISCOVERED"));
		Assert.Equal(1, Count("Sell DISCOVERED"));
		Assert.True(MenuManager.main.systemButton.activeSelf && MenuManager.main.statButton.activeSelf);
		Assert.True(Save.gameSaveData.buyDiscovered && Save.IsDatabaseDiscovered());

		Save.SetCompleteRegionIntro(2, true);
		Assert.True(Save.GetRegionIntroBool(2));
		// NPC 0 reads as locked until regions 0 and 1 are marked completed. NPC 1 unlocks after
		// NPC 0 is typed, and finishing talking with it locks it again.
		Assert.False(Save.GetNPCUnlockedState(0));
		Save.gameSaveData.regionsSaveData[0].completed = true;
		Save.gameSaveData.regionsSaveData[1].completed = true;
		Assert.True(Save.GetNPCUnlockedState(0));
		Assert.False(Save.GetNPCUnlockedState(1));
		Save.NPCTyped(0); Save.NPCTyped(0);
		Assert.Equal(1, Count("NPC TYPED 0"));
		Assert.True(Save.GetNPCUnlockedState(1));
		Save.FinishedTalkingWithNPC(1);
		Assert.False(Save.GetNPCUnlockedState(1));
	}

	[Fact]
	public void G14_TheSignalAnalyzerShowsWhenOnAndFollowsTheSignal()
	{
		Start();
		// Unlocking shows the analyzer and locking hides it. With the switch on, InitializeRegion
		// shows it again.
		Save.UnlockSignalAnalyzer();
		Assert.True(Gm.signalAnalyzer.activeSelf);
		Save.LockSignalAnalyzer();
		Assert.False(Gm.signalAnalyzer.activeSelf);

		Save.SetSignalAnalyzerOnOff(true);
		Gm.InitializeRegion(0);
		Assert.True(Gm.signalAnalyzer.activeSelf);
		var line = SignalAnalyzerUI.main.progressLine;
		// The timer must run for the progress line to move. Its x is sampled after one frame and
		// must have grown a second later, while the label shows the signal to one decimal.
		Gm.StartTheTimer();
		Engine.Frame();
		float x = line.localPosition.x;
		Engine.Wait(1);
		Assert.True(line.localPosition.x > x);
		Assert.Equal(Gm.signal.ToString("F1"), SignalAnalyzerUI.main.curSignalTxt.text);
	}

	/// <summary>Clicks on the next n beats of a Rythmic Feel play, then lets the last be judged.</summary>
	void ClickOnBeats(int n)
	{
		for (int i = 0; i < n; i++)
		{
			// beatTimes.Count is the index of the next beat, due at timeStarted plus that many
			// beat lengths of 60 / bpm. Frames advance until the time is no more than three
			// quarters of a frame before it, so the click lands in the frame nearest the beat.
			int beats = Rf.beatTimes.Count;
			while (Rf.timeStarted + 60 / Rf.bpm * beats > Time.time + Time.deltaTime - Time.deltaTime / 4) Engine.Frame();
			// The press is held across one frame so a frame sees it.
			Engine.KeyDown(KeyCode.Mouse0);
			Engine.Frame();
			Engine.KeyUp(KeyCode.Mouse0);
		}
		// The wait lets the last click be judged before the caller asserts.
		Engine.Wait(0.1f);
	}

	[Fact]
	public void G15_RythmicFeelStreakActivatesRfAndSkipsSatellites()
	{
		Start();
		Save.SetRythmicFeelOnOff(true);
		Gm.StartTheTimer();
		Rf.StartPlay(120);
		ClickOnBeats(3);
		Assert.Equal(new[] { true, true, true }, Rf.clicksOnBeat);
		Assert.True(Printed("audio RF_Correct pitch 0.90"));
		Assert.True(Printed("audio RF_Correct pitch 1.00"));
		Assert.True(Printed("audio RF_Correct14 pitch 1.00"));

		// A fourth on-beat click activates RF. The skill objects show and the satellite jumps to
		// STS-04, and while RF is active a wrong click adds nothing to the click statistics.
		ClickOnBeats(1);
		Assert.True(Printed("ActivateRF"));
		Assert.True(Skills.isRFActive);
		Assert.True(Rf.skillsGO.activeSelf);
		Assert.Equal("STS-04", Gm.txtSatteliteName.text);
		Gm.RecordClick(false, false, false);
		Assert.Equal(0, Save.statistics.clicks);

		// After the skip time RF turns off. Another 1.2 s with no clicks records a missed beat
		// after the first four, plays the incorrect sound and resets the streak.
		Engine.Wait(Rf.GetRFSkipTime());
		Assert.False(Skills.isRFActive);
		Engine.Wait(1.2f);
		Assert.Contains(false, Rf.clicksOnBeat.Skip(4));
		Assert.True(Printed("audio RF_Incorrect"));
		Assert.Equal(0, Rf.correctAnswersInARow);

		Rf.StartPlay(120); // a new session counts only its own clicks
		// One click gives no interval, so playerBPM stays 0. Two more clicks at 120 bpm spacing
		// give 120, checked to whole numbers.
		ClickOnBeats(1);
		Assert.Equal(0f, Rf.playerBPM);
		ClickOnBeats(2);
		Assert.Equal(120f, Rf.playerBPM, 0);

		// Three level-ups save rfLevel 3, and the skip amount follows levelValues[3]. After Start
		// reloads the scene it is the same, read back from the save.
		Rf.LevelUp(); Rf.LevelUp(); Rf.LevelUp();
		Assert.Equal(3, Save.gameSaveData.rfLevel);
		Assert.Equal(Rf.levelValues[3], Rf.GetRFSkipAmount());
		Start();
		Assert.Equal(Rf.levelValues[3], Rf.GetRFSkipAmount());
	}

	[Fact]
	public void RythmicFeelStreakCountsOnlyTheTrailingRun()
	{
		Start();
		// Only the trailing run of trues counts, so true, false, true, true gives 2, not 3.
		Rf.clicksOnBeat.AddRange(new[] { true, false, true, true });
		Assert.Equal(2, Rf.GetAmountOfLastRightAnswers());
		Rf.level = 0;
		Assert.Equal(10, Rf.GetRFSkipAmount());
		Rf.level = 9;
		Assert.Equal(10f, Rf.GetRFSkipTime());
	}

	[Fact]
	public void G15_DemonsLeverageStartsOnlyPastTheStreakAndEndsOnFailure()
	{
		Start();
		// The seed makes the Demon's Leverage roll repeatable.
		Random.InitState(1);
		Save.SetDemonsLeverageOnOff(true);
		Gm.StartTheTimer();
		// Each correct answer lowers skipsLeft by one, so four answers give -4 and DL does not
		// start.
		for (int i = 0; i < 4; i++) Correct();
		Assert.Equal(-4, Skills.skipsLeft);
		Assert.False(Skills.isDLActive);

		// With the level-0 chance forced to 100, the fifth answer starts DL. This sets the signal
		// to the DL duration and the multiplier to 1.
		Skills.dlChancePerLevel[0] = 100;
		Correct();
		Assert.True(Skills.isDLActive && Skills.isDLWindowActive);
		Assert.Equal(Skills.GetDLDurationPerLevel(), Gm.signal);
		Assert.Equal(1f, Gm.GetMultiplierNew());

		// Once the duration passes, DL and its window end, the satellite stays STS-01 and
		// skipsLeft returns to 0.
		Engine.Wait(Skills.GetDLDurationPerLevel() + 0.1f);
		Assert.False(Skills.isDLActive || Skills.isDLWindowActive);
		Assert.Equal("STS-01", Gm.txtSatteliteName.text);
		Assert.Equal(0, Skills.skipsLeft);

		// From -3, one correct click gives -4, the count that did not start DL above, even with
		// the chance still at 100.
		Skills.skipsLeft = -3;
		Gm.RecordClick(true, false, false);
		Assert.False(Skills.isDLActive);
	}

	[Fact]
	public void G15_TunnelVisionFillsOnQuickAnswersAndSkipsUncountedClicks()
	{
		Start();
		Save.SetTunnelVisionOnOff(true);
		Gm.StartTheTimer();
		// After a one-second wait and a region reset, whatever the first answers built, a wrong
		// click clears the Tunnel Vision count to 0.
		Engine.Wait(1);
		Correct();
		Gm.InitializeRegion(0);
		Gm.curSignal = Gm.signal;
		Correct();
		Gm.RecordClick(false, false, false);
		Assert.Equal(0, Skills.currentTVCorrectStroops);

		// Three more correct answers fill Tunnel Vision, and the stroop shown comes from its own
		// list.
		for (int i = 0; i < 3; i++) Correct();
		Assert.True(Skills.isTVActive);
		Assert.Contains(ColorManager.main.stroopText.text, Skills.tvStroops);
		// While it is active, correct answers add nothing to clicks. After two such answers it has
		// ended, and the next answer counts again as clicks + 1.
		int clicks = Save.statistics.clicks;
		Correct();
		Correct();
		Assert.Equal(clicks, Save.statistics.clicks);
		Assert.False(Skills.isTVActive);
		Correct();
		Assert.Equal(clicks + 1, Save.statistics.clicks);
	}
}
