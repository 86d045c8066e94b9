using System;
using System.Collections.Generic;
using System.Linq;
using LanvoLix;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Scenes
{
	public static partial class GameScene
	{
		/// <summary>
		/// The terminal: database (and its statistics view), stats window, settings with shortcuts,
		/// resolution wheel, dark web panel, region code field, and the UI's pointer. Each page is an
		/// object named for the host (UIDatabase, StatWindow, Settings, Resolution, DarkWeb, CodeField),
		/// hidden until the MENU FSM or the host opens it. Terminal rows sit on the "UI" layer, 3D
		/// buttons on "Button3d", everything in screen pixels.
		/// </summary>
		static void BuildTerminal()
		{
			var pages = new List<GameObject>();
			void Open(GameObject page) { foreach (var p in pages) p.SetActive(p == page); }
			int ui = LayerMask.NameToLayer("UI");
			var menu = mainMenuFsm.GetComponents<PlayMakerFSM>().First(f => f.FsmName == "MENU");

			// The UI's pointer: the input module reads the converted mouse position.
			var es = SceneLoader.Make("EventSystem");
			es.AddComponent<EventSystem>();
			es.AddComponent<CustomInputSystem>();

			// ---- Database: its own object is the panel; it starts shown so that its Start runs,
			// and DATABASE_MENU's first state hides it (the first frame, once every Start has run).
			var dbGo = SceneLoader.Make("UIDatabase", terminal.transform);
			var db = dbGo.AddComponent<UIDatabase>();
			var dbFsm = Fsm(dbGo, "DATABASE_MENU");
			pages.Add(dbGo);
			db.countriesGO = dbGo;
			db.mainMenuFSM = mainMenuFsm;
			db.titleTxt = Tmp("Title", dbGo.transform, "", 1000, 1000);
			db.titleBlack = SceneLoader.Make("Title Black", dbGo.transform);
			db.subtitleTxt = Tmp("Subtitle", dbGo.transform, "", 1000, 950);
			db.dataTxt = Tmp("Data", dbGo.transform, "", 1500, 950);
			db.pageTxt = Tmp("Page", dbGo.transform, "1", 1000, 200);
			db.buttonLayers = LayerMask.GetMask("Button3d", "UI");
			db.easeInCubic = AnimationCurve.Linear(0, 0, 1, 1);
			db.minAlpha = 0.2f; db.maxAlpha = 1; db.fadeInDur = 0.5f; db.fadeOutDur = 0.5f;
			db.incompleteColor = new Color(1, 0.8f, 0.2f); db.maxedColor = Color.green;
			db.encryptedColor = new Color(0.4f, 0.4f, 0.4f); db.encryptedArrowColor = new Color(0.4f, 0.4f, 0.4f, 0.5f);
			var rowsGo = SceneLoader.Make("Rows", dbGo.transform);
			for (int i = 0; i < 10; i++)
			{
				var title = Animated("Row " + (i + 1), rowsGo.transform, "", 1000, 880 - 60 * i);
				title.gameObject.layer = ui;
				title.gameObject.AddComponent<BoxCollider>().size = new Vector3(500, 50, 1);
				var row = title.gameObject.AddComponent<DatabaseRowUI>();
				row.titleText = title;
				row.arrow = Animated("Arrow", title.transform, ">", -300, 0);
				row.arrow.enabled = false;
				row.maxText = Animated("Max", title.transform, "", 300, 0);
				row.generalLight = SceneLoader.Add<Light>("Light", title.transform);
				row.arrowLight = SceneLoader.Add<Light>("Arrow Light", title.transform);
				row.normalColor = row.originalColor = row.originalArrowColor = Color.white;
				row.statColor = new Color(0.4f, 0.9f, 1f);
				db.rows.Add(title);
			}
			db.previousBtn = Button3d("Previous", dbGo.transform, 800, 140, db.Previous).gameObject;
			db.nextBtn = Button3d("Next", dbGo.transform, 1200, 140, db.Next).gameObject;
			db.backBtn = Button3d("Back", dbGo.transform, 1000, 140, db.Back).gameObject;
			db.deployButton = Button3d("Deploy", dbGo.transform, 1500, 140, db.Deploy).gameObject;
			// The general statistics page: each row cycles through its stats when clicked.
			void Stat(params (StatType type, string name)[] stats)
			{
				var o = new StatOption();
				foreach (var s in stats) { o.stats.Add(s.type); o.namings.Add(s.name); }
				db.statOptions.Add(o);
			}
			Stat((StatType.SuccesRate, "SUCCESS RATE"), (StatType.FailureRate, "FAILURE RATE"));
			Stat((StatType.Ratio, "RATIO"));
			Stat((StatType.AvgReaction, "AVG REACTION"), (StatType.SuccesReaction, "SUCCESS REACTION"), (StatType.FailReaction, "FAIL REACTION"));
			Stat((StatType.MoneyEarned, "MONEY EARNED"), (StatType.MoneySpent, "MONEY SPENT"));
			Stat((StatType.DataDownloaded, "DATA DOWNLOADED"), (StatType.DataSold, "DATA SOLD"));
			Stat((StatType.FlippedCameraFailure, "FLIPPED SCREEN FAILURE"));
			Stat((StatType.FlippedControlsFailure, "INVERSE CONTROL FAILURE"));
			Stat((StatType.VisualFailure, "COLOR FAILURE"), (StatType.LiterateFailure, "WORD FAILURE"));
			dbFsm.On("End", () => { dbGo.SetActive(false); Announcer.main.ExitTyping(); });
			menu.On("DATABASE", () =>
			{
				Open(dbGo);
				SaveLoadManager.main.DBDiscovered();
				db.SelectRegion(gameManager.curSelectedRegion, regionColors[gameManager.curSelectedRegion]);
			});
			menu.On("STATS", () => { Open(dbGo); db.SelectRegion(-100, Color.white); });
			menu.On("Enter", () => { dbGo.SetActive(false); Announcer.main.ExitTyping(); });

			// ---- Stats window: region buttons, then the countries and satellites it instantiates.
			var sw = SceneLoader.Make("StatWindow", terminal.transform);
			pages.Add(sw);
			var swm = sw.AddComponent<StatWindowManager>();
			swm.normalButtonColor = Color.white;
			swm.hoverButtonColor = Color.green;
			string[] pageNames = { "REGIONS", "COUNTRIES", "SATELLITES" };
			swm.pages = new Transform[3];
			swm.titles = new Text[3];
			for (int i = 0; i < 3; i++)
			{
				swm.pages[i] = SceneLoader.Make(pageNames[i] + " Page", sw.transform).transform;
				swm.titles[i] = SceneLoader.Add<Text>("Title", swm.pages[i]);
				swm.titles[i].text = pageNames[i];
				if (i > 0) swm.pages[i].gameObject.SetActive(false);
			}
			swm.regionButtonsParent = SceneLoader.Make("Region Buttons", swm.pages[0]).transform;
			swm.countriesPanel = SceneLoader.Make("Countries", swm.pages[1]).transform;
			swm.satsPanel = SceneLoader.Make("Satellites", swm.pages[2]).transform;
			for (int r = 0; r < regionNames.Length; r++)
			{
				var b = StatButton(SceneLoader.Make(regionNames[r], swm.regionButtonsParent), regionNames[r]);
				b.region = (Regions)r;
				b.textAnim.triggerOnStart = true;
			}
			swm.buttonPrefab = Engine.Prefab("Stat Button");
			StatButton(swm.buttonPrefab, "");

			// ---- Settings: its rows, option slots, shortcut rows; its own reader pauses the list.
			var st = SceneLoader.Make("Settings", terminal.transform);
			pages.Add(st);
			st.AddComponent<Button3dReader>().buttonLayers = LayerMask.GetMask("Button3d");
			var sui = st.AddComponent<SettingsUI>();
			sui.buttonLayers = LayerMask.GetMask("UI");
			sui.easeInCubic = AnimationCurve.Linear(0, 0, 1, 1);
			var percents = new[] { "0%", "20%", "40%", "60%", "80%", "100%" };
			SettingRow(st.transform, "QualitySetting", "QUALITY", SettingType.Quality, 850, QualitySettings.names);
			SettingRow(st.transform, "AudioSetting", "AUDIO", SettingType.Audio, 770, percents);
			SettingRow(st.transform, "MusicSetting", "MUSIC", SettingType.Music, 690, percents);
			SettingRow(st.transform, "WindowedSetting", "WINDOWED", SettingType.Windowed, 610, null);
			var reset = SettingRow(st.transform, "FactoryResetSetting", "FACTORY RESET", SettingType.FactoryReset, 530, null);
			reset.fsmObject = SceneLoader.Make("ReplayIntro", st.transform);
			// REPLAY INTRO: the save goes and the scene loads anew after the frame, making a fresh save.
			Fsm(reset.fsmObject, "REPLAY INTRO").On("Start", () =>
			{
				SaveLoadManager.main.FactoryReset();
				Engine.AfterFrame = () => SceneLoader.Load("game");
			});
			var shortcutTypes = new[] { ShortcutType.System, ShortcutType.Settings, ShortcutType.Sell };
			for (int i = 0; i < shortcutTypes.Length; i++)
			{
				var b = Button3d(shortcutTypes[i] + "Shortcut", st.transform, 1650, 850 - 100 * i, null);
				var sb = b.gameObject.AddComponent<ShortcutButton>();
				sb.shortcutType = shortcutTypes[i];
				sb.anim = b.gameObject.AddComponent<Animator>();
				sb.l = SceneLoader.Add<Light>("Light", b.transform);
				sb.text = b.GetComponentInChildren<TextMeshPro>();
				sb.wrongKeyColor = Color.red;
				var warning = sb.warningText = Tmp(shortcutTypes[i] + "Warning", st.transform, "PRESS A KEY", 1650, 810 - 100 * i).gameObject;
				Fsm(warning, "FSM").On("EXIT", () => warning.SetActive(false));
				b.onClick.AddListener(sb.OnClick);
			}
			Button3d("Display", st.transform, 1650, 450, null);

			// ---- Resolution wheel: one label to clone, the chosen size and the stage text.
			var rs = SceneLoader.Make("Resolution", terminal.transform);
			pages.Add(rs);
			rs.transform.localPosition = new Vector3(1000, 540, 0);
			var res = rs.AddComponent<ResolutionUI>();
			res.anim = rs.AddComponent<Animator>();
			res.labelParent = SceneLoader.Make("Labels", rs.transform).transform;
			Tmp("Label", res.labelParent);
			res.resText = Tmp("Chosen", rs.transform, "", 500, 50);
			res.windowText = Tmp("Stage", rs.transform, "", 500, -50);
			res.offsetY = 40; res.scrollDuration = 0.1f; res.rowsAffected = 3;
			res.normalScale = 1; res.maxScale = 1.5f;
			res.normalColor = new Color(0.5f, 0.5f, 0.5f); res.selectedColor = Color.white;
			st.transform.Find("Display").GetComponent<Button3d>().onClick.AddListener(() => Open(rs));

			// ---- Dark web: levels, clients seated on free positions and linked to the main object.
			var dw = SceneLoader.Make("DarkWeb", terminal.transform);
			pages.Add(dw);
			dw.transform.localPosition = new Vector3(1100, 540, 0);
			var dark = dw.AddComponent<DarkWebUI>();
			dark.data = 500; dark.dataPrice = 2;
			dark.investCosts = new float[] { 50, 150, 400 };
			dark.maxDataPurchasedPerClient.AddRange(new float[] { 10, 25, 60 });
			dark.clientAmounts = new[] { new Vector2Int(1, 3), new Vector2Int(2, 4), new Vector2Int(3, 6) };
			dark.clientNames.AddRange(new[] { "GHOST", "VANTA", "K1NG", "M0TH", "NULLBYTE", "ORCHID", "RAVEN", "ZERO" });
			dark.mainObject = SceneLoader.Make("Main Object", dw.transform).transform;
			dark.positions = new Transform[6];
			for (int i = 0; i < 6; i++)
			{
				dark.positions[i] = SceneLoader.Make("Position " + (i + 1), dw.transform).transform;
				dark.positions[i].localPosition = new Vector3(i % 2 == 0 ? -300 : 300, 250 - 250 * (i / 2), 0);
			}
			dark.clientPrefab = Engine.Prefab("Client");
			Tmp("Name", dark.clientPrefab.transform);
			SceneLoader.Make("Link", dark.clientPrefab.transform).AddComponent<MeshRenderer>().sharedMaterial = new Material(Color.white);
			dark.buttonLayers = LayerMask.GetMask("Button3d");
			var invest = Button3d("Invest", dw.transform, 1100, 140, dark.InvestButton);
			dark.investButtonText = invest.GetComponentInChildren<TextMeshPro>();

			// ---- Region code field.
			var cf = SceneLoader.Make("CodeField", terminal.transform);
			pages.Add(cf);
			cf.AddComponent<InputField>();
			var code = cf.AddComponent<CustomInputField>();
			code.stsText = SceneLoader.Add<Text>("STS", cf.transform);
			code.stsText.text = "STS";

			menu.On("SYSTEM", () => Open(st));
			foreach (var p in pages) if (p != dbGo) p.SetActive(false);

			// What the FSMs do each frame, from the first one on, once every Start has run: first the
			// database hides and the menu shows the selected region; then the main menu holds only
			// while no page shows and no run goes, and its reader rests while a page shows.
			var mainReader = Engine.Find("Button3dReader").GetComponent<Button3dReader>();
			bool started = false;
			menu.On("Update", () =>
			{
				if (!started)
				{
					started = true;
					dbGo.SetActive(false);
					gameManager.AnimateCompletionBar(gameManager.curSelectedRegion);
				}
				bool page = pages.Any(p => p.activeInHierarchy);
				mainReader.enabled = !page;
				gameManager.isMainMenu = !page && !gameManager.timerStarted;
			});
		}

		/// <summary>A text with an Animator, as the rows' titles, arrows and values are.</summary>
		static TextMeshPro Animated(string name, Transform parent, string text, float x, float y)
		{
			var t = Tmp(name, parent, text, x, y);
			t.gameObject.AddComponent<Animator>();
			return t;
		}

		/// <summary>A stats-window button: its label, typed out by its TextAnimator.</summary>
		static CustomButton StatButton(GameObject go, string label)
		{
			var text = go.AddComponent<Text>();
			text.text = label;
			var b = go.AddComponent<CustomButton>();
			b.text = text;
			b.textAnim = go.AddComponent<TextAnimator>();
			b.textAnim.letterInterval = 0.03f;
			return b;
		}

		/// <summary>A settings row on the UI layer: title, arrow, lights, and for options a value,
		/// the x marker and one slot collider named by its number.</summary>
		static SettingsUIButton SettingRow(Transform parent, string name, string title, SettingType type, float y, string[] options)
		{
			var go = SceneLoader.Make(name, parent);
			go.layer = LayerMask.NameToLayer("UI");
			go.transform.localPosition = new Vector3(1000, y, 0);
			go.AddComponent<BoxCollider>().size = new Vector3(700, 60, 1);
			var b = go.AddComponent<SettingsUIButton>();
			b.type = type;
			b.titleText = Animated("Title", go.transform, title, -200, 0);
			b.arrow = Animated("Arrow", go.transform, ">", -330, 0);
			b.arrow.enabled = false;
			b.generalLight = SceneLoader.Add<Light>("Light", go.transform);
			b.arrowLight = SceneLoader.Add<Light>("Arrow Light", go.transform);
			if (type == SettingType.FactoryReset) return b;
			b.xLight = SceneLoader.Add<Light>("X Light", go.transform);
			b.xTransform = SceneLoader.Make("X", go.transform, typeof(RectTransform)).GetComponent<RectTransform>();
			b.xText = Animated("x", b.xTransform, "x", 0, 0);
			if (options == null)
			{
				b.activeColor = Color.green;
				b.negColor = Color.red;
				b.lastBracket = Animated("Bracket", go.transform, "]", 320, 0).GetComponent<Animator>();
				return b;
			}
			b.hasMultipleOptions = true;
			b.percentageText = Tmp("Value", go.transform, "", 300, -30);
			for (int i = 0; i < options.Length; i++)
			{
				var slot = SceneLoader.Make(i.ToString(), go.transform);
				slot.layer = go.layer;
				slot.transform.localPosition = new Vector3(i * 50 - 100, 0, 0);
				slot.AddComponent<BoxCollider>().size = new Vector3(40, 50, 1);
				b.options.Add(options[i]);
				b.xOffsets.Add(i * 50 - 100);
				b.xColors.Add(Color.Lerp(Color.white, Color.green, i / (float)(options.Length - 1)));
			}
			return b;
		}
	}
}
