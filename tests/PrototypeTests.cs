/*
 * Exercises the prototype scene through four jobs. The GSCSVImporter walks the region CSVs and
 * keeps collected satellites through PlayerPrefs. GSGameController runs a colour quiz,
 * NPC_OBJECTIVES moves objective bands with a count, and two calculators give the purchase plan
 * and the download boost. Start requires an empty error list, loads the scene and runs one frame.
 * The first four tests follow one job each, and the rest pin down the rules behind them.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanvoLix;
using TMPro;
using UnityEngine;
using Xunit;

public class PrototypeTests : SceneTest
{
	static GSCSVImporter Importer => Get<GSCSVImporter>("GSCSVImporter");
	static NPC_OBJECTIVES Objectives => Get<NPC_OBJECTIVES>("NPC_OBJECTIVES");
	static string Satellite => Shown("GSCSVImporter/SatelliteName");

	void Start()
	{
		Assert.Empty(Engine.Errors); // a restart empties them
		Load("prototype");
		Engine.Frame();
	}

	// As the FSM does: InitializeRegion, then the saved state is applied 0.1 s later.
	static void Region(string key)
	{
		Importer.InitializeRegion(key);
		// Waiting 0.2 s leaves margin past that delay.
		Engine.Wait(0.2f);
	}

	// ---- one test a job ----

	[Fact]
	public void P1_ImporterWalksARegionAndSkipsSavedSatellitesNextTime()
	{
		Start();
		Region("sts_op");
		Assert.Equal("STSOP-01", Satellite);
		Assert.Equal("NORDAL", Shown("GSCSVImporter/SatelliteCountry"));

		Importer.SATCorrect();
		// GetNext returns "name,country,region" for the next satellite.
		Assert.Equal("STSOP-02,NORDAL,STORM THE STRATOSPHERE", Importer.GetNext());
		Assert.Equal("33%", Shown("GSCSVImporter/BarPercentage"));
		// The bar starts at 0.15 and grows by 0.36 over a full country, so one of three satellites
		// gives 0.27.
		Assert.Equal(1f / 3 * 0.36f + 0.15f, Engine.Find("Bar").transform.localScale.x, 3);
		Importer.SATCorrect();
		Importer.GetNext();
		Importer.SATCorrect();
		Assert.StartsWith("STSOP-04,VESTRIA", Importer.GetNext());
		Assert.Equal("100%", Shown("GSCSVImporter/BarPercentage")); // the finished country, then empty
		// After 0.7 s the bar drops back to 0% and its base of 0.15 for the new country.
		Engine.Wait(0.7f);
		Assert.Equal("0%", Shown("GSCSVImporter/BarPercentage"));
		Assert.Equal(0.15f, Engine.Find("Bar").transform.localScale.x, 3);
		Importer.GetNext();
		Assert.Equal("region_done", Importer.GetNext());
		Assert.Equal(60f, Importer.fTotalScore); // six GetNext calls, each adding the timer's 10

		// S saves the round: the temporary list empties, and the next visit starts after the three
		// saved satellites, at STSOP-04.
		Engine.Key(KeyCode.S);
		Assert.Empty(Importer.listTempOfCollectedSatellites);
		Region("sts_op");
		Assert.Equal("STSOP-04", Satellite);
	}

	[Fact]
	public void P2_QuizShowsATintedColourAndJudgesClicks()
	{
		Start();
		Get<GSGameController>("GSGameController").StartGame(2);
		var first = Shown("GSGameController/Color");
		Assert.Contains(first, new[] { "Red", "Green", "Blue", "Yellow", "Purple", "Cyan" });

		// Each mouse key judges the current colour and logs Correct or Wrong, then a new name is
		// shown.
		Engine.Key(KeyCode.Mouse0);
		Engine.Key(KeyCode.Mouse1);
		Assert.Equal(2, Engine.Lines.Count(l => l == "Correct" || l == "Wrong"));
		Assert.NotEqual(first, Shown("GSGameController/Color"));
	}

	[Fact]
	public void P3_ObjectiveCountMovesTheAchievedBandAndResets()
	{
		Start();
		for (int i = 0; i < 2; i++) Objectives.IncreaseObjectiveCount();
		Assert.True(Objectives.bIsObjectiveUnlocked("stroops_2")); // a count equal to the threshold reaches it
		Objectives.IncreaseObjectiveCount();
		Assert.True(Objectives.bIsObjectiveUnlocked("stroops_2"));
		// At a count of 4 the count leaves the stroops_2 band and enters stroops_4, whose
		// PlayerPrefs value becomes 1.
		Objectives.IncreaseObjectiveCount();
		Assert.False(Objectives.bIsObjectiveUnlocked("stroops_2"));
		Assert.True(Objectives.bIsObjectiveUnlocked("stroops_4"));
		Assert.Equal(1, PlayerPrefs.GetInt("stroops_4"));

		// Reset zeroes the count and the achieved flags and stores 0 for each name, so the -1
		// default is not returned.
		Objectives.ResetAllObjectives();
		Assert.Equal(0, Objectives.HowManyStroopsCompleted());
		Assert.DoesNotContain(Objectives.ObjectivesList, o => o.bOjectiveAchieved);
		Assert.Equal(0, PlayerPrefs.GetInt("stroops_4", -1));
	}

	[Fact]
	public void P4_CalculatorsGiveThePurchasePlanAndTheRunBoosts()
	{
		Start();
		// Printed when the scene starts: 10, 40 and 90 drones follow 10·n², each worth 102.4 PB a
		// drone, 140 drones in all.
		Assert.Contains("1.Drones_To_Buy: 10, Data Equivalent: 1024PB\n2.Drones_To_Buy: 40, Data Equivalent: 4096PB\n"
			+ "3.Drones_To_Buy: 90, Data Equivalent: 9216PB\nTotal drones: 140 drones, Total Data: 14ZB", Engine.Lines);

		var signal = Get<NewSignalTest>("NewSignalTest");
		// Pay is twice the summed per-drone gain over earlier runs: 2 drones at 5 give 2·(5+5) =
		// 20, then 3 drones at 8 give 2·(3+3+8) = 28.
		Assert.Equal(20f, signal.CalculateDownload(new SatRun(2, 5)));
		Assert.Equal(28f, signal.CalculateDownload(new SatRun(3, 8)));
	}

	// ---- the rules they rest on ----

	[Fact]
	public void EachOfTheEightKeysLoadsItsOwnFile()
	{
		Start();
		foreach (var key in new[] { "stormthestratosphere", "europeanskies", "silkroad", "free", "sts_op", "es_op", "sr_op", "f_op" })
		{
			// The keys are upper-cased, so lookup must ignore case; the first satellite is the
			// first data row, and the total is the row count minus the header.
			Region(key.ToUpper());
			var row = File.ReadLines(Path.Combine(Data, "Resources", key + ".csv")).Skip(1).First().Split(',');
			Assert.Equal(row[0], Satellite);
			Assert.Equal(File.ReadLines(Path.Combine(Data, "Resources", key + ".csv")).Count() - 1, Importer.SatelliteTotal());
		}
	}

	[Fact]
	public void SavedSatellitesSurviveARestartUntilDeletedOrReset()
	{
		Start();
		Region("europeanskies");
		Importer.SATCorrect();
		Importer.SATFailed(); // discards the round
		// Saving after the failure stores nothing, so the region starts again at ES-01.
		Engine.Key(KeyCode.S);
		Region("europeanskies");
		Assert.Equal("ES-01", Satellite);

		Importer.SATCorrect();
		Importer.GetNext();
		Importer.SATCorrect();
		// Two satellites were collected on this visit; after the restart ES-01 and ES-02 read
		// "true" and the walk resumes at ES-03.
		Assert.Equal(2, Importer.CollectAllSatellitesInMemory());
		float score = Importer.fTotalScore;

		Start(); // a new session reads PlayerPrefs back from its file
		Assert.Equal(score, Importer.fTotalScore);
		Region("europeanskies");
		Assert.Equal("ES-03", Satellite);
		Assert.Equal(new[] { "true", "true", "false", "false", "false" }, Importer.listOfSatellites.Select(s => s.sCollected));

		// Each region keeps its own saved satellites; one discarded by a failed answer comes back.
		Region("free");
		Assert.Equal("FR-01", Satellite);
		Importer.SATCorrect();
		Importer.GetNext();
		Importer.SATFailed();
		Importer.GetNext();
		Importer.SATCorrect();
		Engine.Key(KeyCode.S);
		// Revisiting free shows FR-01 again, two GetNext calls reach FR-04, and europeanskies
		// still resumes at ES-03.
		Region("free");
		Assert.Equal("FR-01", Satellite);
		Importer.GetNext();
		Assert.StartsWith("FR-04", Importer.GetNext());
		Region("europeanskies");
		Assert.Equal("ES-03", Satellite);

		Importer.DeleteAllSatelliteData();
		Region("europeanskies");
		Assert.Equal("ES-01", Satellite);

		// FactoryReset, followed by a restart, leaves a score of zero.
		Importer.FactoryReset();
		Start();
		Assert.Equal(0f, Importer.fTotalScore);
	}

	[Fact]
	public void QuizAnswersFollowTheMatchRuleAndTheListsRefill()
	{
		// A tint matches a name when r, g and b agree; alpha is not compared.
		var codes = new Dictionary<string, Color32>
		{
			{ "Red", new Color32(255, 0, 0, 255) }, { "Green", new Color32(0, 255, 0, 255) }, { "Blue", new Color32(0, 0, 255, 255) },
			{ "Yellow", new Color32(255, 255, 0, 255) }, { "Purple", new Color32(255, 0, 255, 255) }, { "Cyan", new Color32(0, 255, 255, 255) },
		};
		Start();
		var text = Get<TextMeshPro>("GSGameController/Color");
		Get<GSGameController>("GSGameController").StartGame(2);
		var shown = new List<string>();
		for (int i = 0; i < 12; i++)
		{
			shown.Add(text.text);
			Color32 tint = text.color, named = codes[text.text];
			bool match = tint.r == named.r && tint.g == named.g && tint.b == named.b;
			// Mouse0 answers a match and Mouse1 a mismatch, so twelve right answers cover two
			// rounds of the six names.
			Engine.Key(match ? KeyCode.Mouse0 : KeyCode.Mouse1);
		}
		Assert.Equal(12, Engine.Lines.Count(l => l == "Correct"));
		Assert.Equal(codes.Keys.OrderBy(n => n), shown.Take(6).OrderBy(n => n)); // each name once a round
		Assert.Equal(codes.Keys.OrderBy(n => n), shown.Skip(6).OrderBy(n => n));

		Color32 c = text.color, n = codes[text.text];
		// The opposite key for the thirteenth colour must log Wrong.
		Engine.Key(c.r == n.r && c.g == n.g && c.b == n.b ? KeyCode.Mouse1 : KeyCode.Mouse0);
		Assert.Equal("Wrong", Engine.Lines.Last());
	}

	[Fact]
	public void ObjectiveBandsFollowTheCountAndSurviveARestart()
	{
		Start();
		var seen = new List<string>();
		for (int i = 1; i <= 7; i++)
		{
			Objectives.IncreaseObjectiveCount();
			// From count 3, every odd count records each objective's PlayerPrefs value and
			// achieved flag, e.g. "1+0-0-" at count 3.
			if (i % 2 == 1 && i > 1) seen.Add(string.Join("", Objectives.ObjectivesList.Select(o => PlayerPrefs.GetInt(o.sObjectiveName) + (o.bOjectiveAchieved ? "+" : "-"))));
		}
		// counts 3, 5, 7 against thresholds 2, 4, 6: each lies in one band, the last one open-ended
		Assert.Equal(new[] { "1+0-0-", "0-1+0-", "0-0-1+" }, seen);

		Start();
		// The count and its band come back after a restart, and an unknown name is not unlocked.
		Assert.Equal(7, Objectives.HowManyStroopsCompleted());
		Assert.True(Objectives.bIsObjectiveUnlocked("stroops_6"));
		Assert.False(Objectives.bIsObjectiveUnlocked("stroops_4"));
		Assert.False(Objectives.bIsObjectiveUnlocked("unknown"));
	}

	[Fact]
	public void DownloadBoostCountsOnlyGainsOverEarlierRunsOnEachDrone()
	{
		Start();
		var signal = Get<NewSignalTest>("NewSignalTest");
		signal.CalculateDownload(new SatRun(2, 5));
		signal.CalculateDownload(new SatRun(3, 8));
		// drones 1-3 already saw 8; only the fourth drone gains its 6
		Assert.Equal(12f, signal.CalculateDownload(new SatRun(4, 6)));
		// A one-drone run at 3 gains nothing over the earlier 8, yet every call is stored, which
		// makes four runs.
		Assert.Equal(0f, signal.CalculateDownload(new SatRun(1, 3)));
		Assert.Equal(4, signal.runs.Count);
	}
}
