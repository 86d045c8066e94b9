/*
 * Builds the game scene in code: a camera rig, the objects that hold the PlayMaker FSMs, and the
 * manager components with the Inspector values and cross-references each needs. Build runs
 * BuildCore, then BuildTerminal. BuildCore stores the objects the terminal part reaches in static
 * fields. The four region arrays are read side by side by region index 0 to 3. Menu buttons either
 * send named FSM events through Send or call GameManager directly, and the Gameplay FSM's run-end
 * events are routed to GameManager.FinishTheTimer.
 */
using System;
using System.Collections.Generic;
using LanvoLix;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using Colorful;

namespace Scenes
{
	/// <summary>
	/// The game scene: main menu, region browsing, a run, tools and skills; the terminal
	/// (database, stats window, settings, resolution wheel, shortcuts, dark web) is in
	/// GameScene.Terminal.cs. Awake order: DataManager, CsvImporter, SkillManager, SoundManager,
	/// MenuManager and GameManager before SaveLoadManager, the rest after.
	/// </summary>
	public static partial class GameScene
	{
		/// <summary>
		/// SaveFolder and SaveFile are handed to SaveLoadManager as its directory and file names in
		/// BuildCore.
		/// </summary>
		public const string SaveFolder = "Save";
		public const string SaveFile = "save.json";

		/// <summary>
		/// The four region arrays are parallel: entry i of each belongs to the same region, and
		/// BuildCore indexes them with loops that run to 4, so all four must keep four entries in
		/// the same order.
		/// </summary>
		static readonly string[] regionNames = { "STORM THE STRATOSPHERE", "EUROPEAN SKIES", "SILK ROAD", "FREE" };
		static readonly string[] csvFiles = { "stormthestratosphere", "europeanskies", "silkroad", "free" };
		static readonly string[] timerEndSounds = { "Timer_End_STS", "Timer_End_ES", "Timer_End_SR", "Timer_End_F" };
		static readonly Color[] regionColors = { new Color(0.2f, 0.8f, 1f), new Color(1f, 0.8f, 0.2f), new Color(1f, 0.4f, 0.2f), new Color(0.6f, 1f, 0.4f) };

		// What the terminal part reaches.
		static GameObject mainFsm, mainMenuFsm, terminal;
		/// <summary>
		/// Set together with the local gm in BuildCore, so the terminal part sees the same
		/// GameManager.
		/// </summary>
		static GameManager gameManager;

		/// <summary>
		/// BuildCore must run first, because it assigns mainFsm, mainMenuFsm, terminal and
		/// gameManager, the fields kept for the terminal part.
		/// </summary>
		public static void Build()
		{
			BuildCore();
			BuildTerminal();
		}

		/// <summary>
		/// One GameObject can hold several FSMs, such as Gameplay and EFFECTS on Main FSM; FsmName
		/// is what tells them apart and what Send matches.
		/// </summary>
		static PlayMakerFSM Fsm(GameObject go, string name)
		{
			var fsm = go.AddComponent<PlayMakerFSM>();
			fsm.FsmName = name;
			return fsm;
		}

		/// <summary>
		/// The position is local to the parent, at z 0, so the text moves with its parent.
		/// </summary>
		static TextMeshPro Tmp(string name, Transform parent, string text = "", float x = 0, float y = 0)
		{
			var t = SceneLoader.Add<TextMeshPro>(name, parent);
			t.text = text;
			t.transform.localPosition = new Vector3(x, y, 0);
			return t;
		}

		/// <summary>
		/// Only the clip's name is set; nothing else is given to it.
		/// </summary>
		static AudioClip Clip(string name) => new AudioClip(name);

		/// <summary>A 3D button on the Button3d layer, its box in screen pixels, with a label.</summary>
		static Button3d Button3d(string name, Transform parent, float x, float y, UnityAction onClick)
		{
			var go = SceneLoader.Make(name, parent);
			// Button3dReader's mask covers only this layer, so a button on any other layer would
			// not be hit.
			go.layer = LayerMask.NameToLayer("Button3d");
			go.transform.position = new Vector3(x, y, 10);
			// The box is centred on the position: a button at (200, 900) spans x 120 to 280 and y
			// 870 to 930.
			go.AddComponent<BoxCollider>().size = new Vector3(160, 60, 1);
			go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Color.white);
			var b = go.AddComponent<Button3d>();
			b.normalColor = Color.white;
			b.hoverColor = Color.green;
			// A null action leaves the button without a listener, with only its label.
			if (onClick != null) b.onClick.AddListener(onClick);
			// The label is the object's name in capitals, so "System" shows "SYSTEM".
			Tmp("Label", go.transform, name.ToUpper());
			return b;
		}

		static void BuildCore()
		{
			// Camera under its rig: GameManager.OnFail reads the rig's angles.
			var rig = SceneLoader.Make("Camera Rig");
			var camGo = SceneLoader.Make("Main Camera", rig.transform);
			camGo.tag = "MainCamera";
			camGo.transform.localPosition = new Vector3(0, 0, -10);
			var cam = camGo.AddComponent<Camera>();
			camGo.AddComponent<Animator>();
			// Handed to MousePosConverter below, which passes its distortion values to its shader.
			var analogTV = camGo.AddComponent<AnalogTV>();

			// FSM holders, named as the scripts address them.
			mainFsm = SceneLoader.Make("Main FSM");
			Fsm(mainFsm, "Gameplay");
			Fsm(mainFsm, "EFFECTS");
			mainMenuFsm = SceneLoader.Make("Main Menu FSM");
			Fsm(mainMenuFsm, "MENU");
			// Stored as GameManager.savedFSM further down.
			var savedFsm = SceneLoader.Make("Saved");
			Fsm(savedFsm, "SAVED");

			// Data.
			var data = SceneLoader.Add<DataManager>("DataManager");
			data.goldChipMaterial = new Material(new Color(1f, 0.84f, 0f)) { name = "Gold Chip" };
			data.dronePrice = 10;
			data.terrabytePrice = 2;
			for (int i = 0; i < 4; i++)
			{
				var c = regionColors[i];
				// The start chip colour is the region colour times 0.5, and the fade runs from the
				// colour at alpha 0.2 to the full colour.
				data.regionColors.Add(new RegionColors
				{
					regionName = regionNames[i], regionColor = c,
					startChipColor = c * 0.5f, endChipColor = c,
					startFadeColor = new Color(c.r, c.g, c.b, 0.2f), endFadeColor = c,
					chipMaterial = new Material(c) { name = "Chip " + i },
				});
				// Each later region is harder. Signals drop by 0.5, so region 0 has start 6, end 4
				// and max 8, and region 3 has 4.5, 2.5 and 6.5. The drone cap doubles (100, 200,
				// 400, 800), and satMaxData grows fivefold (10, 50, 250, 1250).
				data.regionInfos.Add(new RegionInfo
				{
					startingSignal = 6 - i * 0.5f, endingSignal = 4 - i * 0.5f, maxSignal = 8 - i * 0.5f,
					minDroneCap = 1, droneCap = 100 * (1 << i), timerEndDelay = 1.5f,
					timerEndSoundName = timerEndSounds[i], satMaxData = 10 * (int)Math.Pow(5, i),
					npcCodeName = new[] { "NIGHTOWL", "GREYHAWK", "SANDVIPER", "BLACKGLASS" }[i],
				});
			}

			var importer = SceneLoader.Add<CsvImporter>("CsvImporter");
			// The importer gets the CSV base names in region order.
			importer.csvFiles.AddRange(csvFiles);

			var skills = SceneLoader.Add<SkillManager>("SkillManager");
			// The per-level lists hold one entry for each of three skill levels.
			skills.dlChancePerLevel.AddRange(new float[] { 30, 45, 60 });
			skills.dlDurationPerLevel.AddRange(new float[] { 3, 3.5f, 4 });
			skills.tvStroopsPerLevel.AddRange(new[] { 3, 3, 3 });
			skills.tvSkipsPerLevel.AddRange(new[] { 3, 4, 5 });
			skills.tvStroops.AddRange(new[] { "VOID", "ECHO", "STATIC", "NOISE" });

			var soundGo = SceneLoader.Make("SoundManager");
			soundGo.AddComponent<AudioSource>();
			var sound = soundGo.AddComponent<SoundManager>();
			// The clips are added in a fixed order: these 13 names, then "1" to "10", "sfx_vol1"
			// to "sfx_vol4", Next and Fail alternating (Next1, Fail1, Next2...) and the four
			// timer-end sounds, 37 in all.
			var clips = new List<string> { "Arrival", "Max_Sat", "Max_Country", "Max_Country2", "%_In2", "Settings_Switch", "Settings_Change2",
				"sts_selected", "es_selected", "Keyboard1", "Mouse1", "Mouse2", "MouseDrop" };
			for (int i = 1; i <= 10; i++) clips.Add(i.ToString());
			for (int i = 1; i <= 4; i++) clips.Add("sfx_vol" + i);
			for (int i = 1; i <= 3; i++) { clips.Add("Next" + i); clips.Add("Fail" + i); }
			clips.AddRange(timerEndSounds);
			foreach (var n in clips) sound.sfxList.Add(Clip(n));

			var shortcuts = SceneLoader.Add<ShortcutManager>("ShortcutManager");
			// KeyCode A to Z and F1 to F4 are consecutive enum values, so stepping the enum adds
			// the 26 letters and the 4 function keys.
			for (var k = KeyCode.A; k <= KeyCode.Z; k++) shortcuts.allowedShortcutKeys.Add(k);
			for (var k = KeyCode.F1; k <= KeyCode.F4; k++) shortcuts.allowedShortcutKeys.Add(k);

			// The pointer: MousePosConverter before the readers that use its position.
			var pointer = SceneLoader.Add<MousePosConverter>("MousePosConverter");
			pointer.computeShader = new ComputeShader { name = "MousePos" };
			pointer.cam = cam;
			pointer.analogTV = analogTV;
			var reader = SceneLoader.Add<Button3dReader>("Button3dReader");
			reader.buttonLayers = LayerMask.GetMask("Button3d");

			// Main menu: completion bar, chips, region name, NPC code name, menu buttons.
			var menu = SceneLoader.Make("Main Menu");
			// Assigned to both the local and the static field.
			var gm = gameManager = SceneLoader.Make("GameManager").AddComponent<GameManager>();
			var menuManager = menu.AddComponent<MenuManager>();
			// Terminal is created here so that the menu buttons below can be parented under it.
			terminal = SceneLoader.Make("Terminal");
			// System, Stats and Database send MENU events to the Main Menu FSM. Sell and Buy call
			// GameManager directly. Only the first three buttons are stored on MenuManager.
			menuManager.systemButton = Button3d("System", terminal.transform, 200, 900, () => Send(mainMenuFsm, "MENU", "SYSTEM")).gameObject;
			menuManager.statButton = Button3d("Stats", terminal.transform, 200, 800, () => Send(mainMenuFsm, "MENU", "STATS")).gameObject;
			menuManager.sellBuyButton = Button3d("Sell", terminal.transform, 200, 700, gm.SellData).gameObject;
			Button3d("Buy", terminal.transform, 200, 600, gm.Buy);
			Button3d("Database", terminal.transform, 200, 500, () => Send(mainMenuFsm, "MENU", "DATABASE"));

			gm.availableRegions = 4;
			gm.isMainMenu = true;
			gm.maxTime = 0.6f;
			gm.drones = 1;
			gm.dronesToBuy.AddRange(new[] { 2, 3, 5, 10, 20, 50, 100 });
			gm.regionsBalance.Add(new RegionBalance { dronesAtStart = 10, multiplier = 1.5f });
			gm.regionsBalance.Add(new RegionBalance { dronesAtStart = 50, multiplier = 2.5f });
			gm.regionsBalance.Add(new RegionBalance { dronesAtStart = 200, multiplier = 4f });
			// A linear curve from (0, 0) to (1, 1), so the eased value equals its input.
			gm.easeOutCurve = AnimationCurve.Linear(0, 0, 1, 1);
			gm.mainGO = mainFsm;
			gm.savedFSM = savedFsm;
			gm.menuManagerGO = menu;

			var run = SceneLoader.Make("Run");
			gm.goBar = SceneLoader.Make("Bar", run.transform);
			gm.goBar.transform.localScale = new Vector3(0.15f, 0.0581629f, 1.28216f);
			gm.maxBar = SceneLoader.Make("Max Bar", run.transform);
			gm.maxBar.AddComponent<AudioSource>();
			// The MAX SAT FSM sits on the max bar object itself, next to its AudioSource.
			Fsm(gm.maxBar, "MAX SAT");
			gm.countryMax = SceneLoader.Make("Country Max", run.transform);
			gm.countryMax.AddComponent<AudioSource>();
			gm.barLight = SceneLoader.Make("Bar Light", run.transform).AddComponent<Light>();
			gm.txtBarPercentage = Tmp("Bar Percentage", run.transform, "0%");
			gm.txtSatteliteName = Tmp("Satellite", run.transform);
			gm.txtCountryName = Tmp("Country", run.transform);
			gm.txtTimer = Tmp("Timer", run.transform);
			gm.txtData = Tmp("Data", run.transform);
			gm.txtDataType = Tmp("Data Type", run.transform, "TERABYTE");
			gm.txtSavedData = Tmp("Saved Data", run.transform, "0.00");
			gm.txtSavedDataType = Tmp("Saved Data Type", run.transform, "TB SAVED");
			gm.dataDownloadedTxt = Tmp("Downloaded", run.transform, "TB DOWNLOADED");
			gm.dataTypeDownloadTxt = Tmp("Download Type", run.transform, "TERABYTE");
			gm.multiplierTxt = Tmp("Multiplier", run.transform);
			// Hidden at build time.
			gm.multiplierTxt.gameObject.SetActive(false);
			gm.completedRenders.Add(SceneLoader.Make("Satellite Icon", run.transform).AddComponent<MeshRenderer>());
			gm.flippedControls = SceneLoader.Make("Flipped Controls", run.transform);
			gm.flippedControls.SetActive(false);

			var bar = SceneLoader.Make("Completion Bar", menu.transform);
			gm.progressTxt = Tmp("Progress", bar.transform, "0%");
			gm.txtProgressBarRegion = Tmp("Region", bar.transform, regionNames[0]);
			// Ten chips are made. Each chip's Body gets region 0's chip material and a Light, so
			// the bar starts in the first region's colour to match the region text.
			for (int i = 0; i < 10; i++)
			{
				var chip = SceneLoader.Make("Chip " + (i + 1), bar.transform);
				var body = SceneLoader.Make("Body", chip.transform);
				body.AddComponent<MeshRenderer>().sharedMaterial = data.regionColors[0].chipMaterial;
				body.AddComponent<Light>();
				gm.chips.Add(chip);
			}

			// Signal analyzer (a tool: shown only when it is on).
			var analyzerGo = SceneLoader.Make("Signal Analyzer", run.transform);
			var analyzer = analyzerGo.AddComponent<SignalAnalyzerUI>();
			// The analyzer's horizontal range runs from -1 to 1.
			analyzer.minX = -1; analyzer.maxX = 1;
			analyzer.progressLine = SceneLoader.Make("Progress Line", analyzerGo.transform).transform;
			analyzer.maxRateGO = SceneLoader.Make("Max Rate", analyzerGo.transform).transform;
			analyzer.currentSignal = SceneLoader.Make("Current Signal", analyzerGo.transform).transform;
			analyzer.timeToMaxTxt = Tmp("Time To Max", analyzerGo.transform);
			analyzer.maxSignalTxt = Tmp("Max Signal", analyzerGo.transform);
			analyzer.curSignalTxt = Tmp("Signal", analyzerGo.transform);
			analyzer.leftBracketTxt = Tmp("Bracket", analyzerGo.transform, "[");
			analyzer.progressLineTxt = Tmp("Line", analyzerGo.transform, "|");
			for (int i = 0; i < 10; i++) analyzer.lines.Add(Tmp("Line " + (i + 1), analyzerGo.transform, "-"));
			analyzer.maxColor = Color.green; analyzer.normalColor = Color.white;
			analyzer.lineNormalColor = Color.white; analyzer.lineGreyColor = new Color(0.5f, 0.5f, 0.5f);
			analyzer.bracketTransparentColor = new Color(1, 1, 1, 0.2f);
			gm.signalAnalyzer = analyzerGo;

			// SaveLoadManager is created after DataManager and GameManager and is given the
			// DataManager.
			var save = SceneLoader.Add<SaveLoadManager>("SaveLoadManager");
			save.saveDirectoryName = SaveFolder;
			save.saveFileName = SaveFile;
			save.dataManager = data;

			// Stroops: one colour a ColorType, in its order; each region offers one more.
			var colors = SceneLoader.Add<ColorManager>("ColorManager");
			// The palette is indexed by (int)t. ColorType must therefore have consecutive values
			// from 0 and at most eleven of them, or the lookup throws.
			var palette = new[] { Color.red, Color.green, Color.blue, Color.yellow, new Color(0.5f, 0, 0.5f), new Color(0, 1, 1),
				new Color(1, 0.5f, 0), new Color(1, 0.4f, 0.7f), Color.white, new Color(0.6f, 0.3f, 0.1f), new Color(0.5f, 0.5f, 0.5f) };
			foreach (ColorType t in Enum.GetValues(typeof(ColorType)))
			{
				colors.allColors.Add(new StroopColor { colorType = t, color = palette[(int)t] });
				// Each text is the enum name in capitals, paired with the colour of the same type.
				colors.allTexts.Add(new StroopText { colorType = t, text = t.ToString().ToUpper() });
			}
			for (int r = 0; r < 4; r++)
			{
				var rs = new RegionStroops { name = regionNames[r] };
				// GetRange(0, 3 + r) gives region 0 the first three colours and region 3 the first
				// six, so ColorType needs at least six values or GetRange throws.
				rs.colors.AddRange(colors.allColors.GetRange(0, 3 + r));
				rs.texts.AddRange(colors.allTexts.GetRange(0, 3 + r));
				colors.regionStroops.Add(rs);
			}
			colors.stroopText = Tmp("Stroop", run.transform);

			var announcerGo = SceneLoader.Make("Announcer");
			var announcer = announcerGo.AddComponent<Announcer>();
			announcer.audioSource = announcerGo.AddComponent<AudioSource>();
			// Five NPC clips, named NPC_1 to NPC_5.
			for (int i = 0; i < 5; i++) announcer.npcClips.Add(Clip("NPC_" + (i + 1)));
			announcer.sellClip = Clip("Announcer_Sell");
			announcer.buyClip = Clip("Announcer_Buy");
			announcer.sysClip = Clip("Announcer_System");
			announcer.databaseNotDiscoveredClip = Clip("Announcer_Database");
			announcer.mainMenuFSM = mainMenuFsm;
			announcer.pressSpaceText = Tmp("Press Space", menu.transform, "PRESS SPACE").gameObject;

			// NPCNameGenerator is put on the same object as this text, which starts with the link
			// message.
			var npcName = Tmp("NPC Name", menu.transform, "ESTABLISHING A SECURE LINK WITH THE HANDLER NODE");
			npcName.gameObject.AddComponent<NPCNameGenerator>();

			// Drone bar: hides itself at Awake; the terminal's FSM shows it.
			var droneBarGo = SceneLoader.Make("DroneBar", terminal.transform);
			var droneBar = droneBarGo.AddComponent<DroneBar>();
			droneBar.chipParent = SceneLoader.Make("Chips", droneBarGo.transform).transform;
			// The twenty chips carry no components. DroneBar is given them only as children of
			// chipParent.
			for (int i = 0; i < 20; i++) SceneLoader.Make("Chip " + (i + 1), droneBar.chipParent);
			droneBar.droneTxt = Tmp("Drones", droneBarGo.transform);
			droneBar.signalTxt = Tmp("Signal", droneBarGo.transform);

			// Rythmic Feel.
			var rfGo = SceneLoader.Make("RythmicFeelManager");
			rfGo.AddComponent<AudioSource>();
			var rf = rfGo.AddComponent<RythmicFeelManager>();
			rf.level = 1;
			rf.levelValues.AddRange(new[] { 10, 3, 5, 8 });
			rf.answerGracePeriod = 0.15f;
			rf.correctAnswer = Clip("RF_Correct");
			rf.correctAnswer14 = Clip("RF_Correct14");
			rf.correctAnswer15 = Clip("RF_Correct15");
			rf.incorrectAnswer = Clip("RF_Incorrect");
			rf.testAudio = Clip("RF_Beat");
			// Music and region audio each get their own AudioSource, on separate child objects,
			// apart from the manager's own source.
			rf.musicSource = SceneLoader.Make("Music", rfGo.transform).AddComponent<AudioSource>();
			rf.regionAudioSource = SceneLoader.Make("Region Audio", rfGo.transform).AddComponent<AudioSource>();
			rf.mainFSM = mainFsm;
			rf.rfFSM = SceneLoader.Make("RF FSM", rfGo.transform);
			Fsm(rf.rfFSM, "RF");
			rf.skillsGO = SceneLoader.Make("Skills", run.transform);
			rf.skillsGO.SetActive(false);
			rf.tvGO = SceneLoader.Make("Tunnel Vision", run.transform);
			rf.tvGO.SetActive(false);
			rf.bytesAnim = SceneLoader.Make("Bytes", run.transform).AddComponent<Animator>();
			// These Animators go on the timer and satellite texts. Those texts must already exist
			// (set further up) or the access throws.
			rf.timerAnim = gm.txtTimer.gameObject.AddComponent<Animator>();
			rf.satAnim = gm.txtSatteliteName.gameObject.AddComponent<Animator>();

			// What the scene's FSMs do when the run ends.
			mainFsm.GetComponent<PlayMakerFSM>().On("TIMER_END", gm.FinishTheTimer);
			mainFsm.GetComponent<PlayMakerFSM>().On("REGION_COMPLETE", gm.FinishTheTimer);
			// The coroutine is started on rf, so it runs on the RythmicFeelManager's object.
			mainFsm.GetComponent<PlayMakerFSM>().On("RF", () => rf.StartCoroutine(rf.IActivateRF()));
		}

		/// <summary>
		/// Finds the FSM named fsm on go and sends it evt; the first argument is passed as null.
		/// </summary>
		static void Send(GameObject go, string fsm, string evt) => PlayMakerUtils.SendEventToGameObjectFsmByName(null, go, fsm, evt);
	}
}
