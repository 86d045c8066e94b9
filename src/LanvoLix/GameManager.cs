/*
 * Runs the game state of one scene: a signal countdown that Update drains while timerStarted is
 * set, a walk through the current region's countries and satellites, downloaded-data totals, money
 * and drone purchases. StartTheTimer arms the countdown. Each GetNext call credits data for the
 * current satellite one or more times, depending on the drone multiplier, moves to the next
 * satellite or country or finishes the region, and then recomputes the signal. When the signal
 * runs out, Update goes through SignalEnd and OnFail, which send play back to the region's first
 * satellite through InitializeRegion. Progress is written straight into
 * SaveLoadManager.main.gameSaveData and is persisted only in Buy, AddMoney and SellData.
 * Coroutines animate the bar, the chip lights and the data counter, and AnimateCompletionBar stops
 * every coroutine on this component before it starts its own.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using System.Linq;
using UnityEngine.Events;
using DG.Tweening;

using PathologicalGames;

using HutongGames.PlayMaker;
using HutongGames.Extensions;
using System;

using UnityEngine.UI;

namespace LanvoLix {
	/// <summary>
	/// Reached by other components through the static main, which Awake assigns. Most methods also
	/// reach other managers through their own static main fields.
	/// </summary>
	public class GameManager : MonoBehaviour {
		/// <summary>
		/// Upper bound for menu navigation: Update caps the reachable region index at
		/// availableRegions - 1.
		/// </summary>
		public int availableRegions;
		public bool isMainMenu;
		/// <summary>
		/// Full signal length in seconds for the current satellite, set by CalculateSignal or by
		/// the DL skill; curSignal counts down from it, so signal - curSignal is the time spent on
		/// this satellite.
		/// </summary>
		public float signal;
		public float curSignal;
		/// <summary>
		/// Subtracted from signal to get the window that scales a run's completion in GetNext, and
		/// passed to the signal analyzer.
		/// </summary>
		public float maxTime;
		/// <summary>
		/// Drone count; it picks the multiplier tier and pulls the signal toward maxSignal in
		/// CalculateSignal.
		/// </summary>
		public int drones;
		/// <summary>
		/// Rewritten every frame by Update with the current multiplier.
		/// </summary>
		public float testMulti = 0;
		public float money = 0;
		/// <summary>
		/// Running total credited by GetNext; nothing in this class resets it.
		/// </summary>
		public float dataCollected;
		/// <summary>
		/// Data credited since the last save point; SaveTempData and OnFail set it back to 0.
		/// </summary>
		public float tempDataCollected;
		/// <summary>
		/// Unsold data; it is mirrored to gameSaveData.dataTB and cleared by SellData.
		/// </summary>
		public float grandTotalDataCollected = 0;
		public RegionInfo regionInfoSelected;
		/// <summary>
		/// While false, Update does only the menu handling and never touches the countdown.
		/// </summary>
		public bool timerStarted = false;
		public RegionData currentRegion;
		public Country currentCountry;
		public Sattelite currentSattelite;
		/// <summary>
		/// Save entry of the current satellite, reloaded by InitializeRegion and at the end of
		/// GetNext.
		/// </summary>
		public SatteliteSaveData curSatelliteSaveData;

		//GOs
		[Header ("GOs")]
		public GameObject goBar;
		public GameObject maxBar;
		public GameObject countryMax;
		/// <summary>
		/// Taken from maxBar and countryMax in Start; OnSatelliteMax and OnCountryMax play through
		/// them.
		/// </summary>
		AudioSource maxBarAudio;
		AudioSource maxCountryAudio;
		/// <summary>
		/// Completion bar chips in display order; each chip stands for 10 percent, and
		/// lightRoutines keeps one slot per chip index.
		/// </summary>
		public List<GameObject> chips = new List<GameObject> ();

		[Header ("TextMesh Pro")]
		public TextMeshPro txtBarPercentage;
		public TextMeshPro txtSatteliteName;
		public TextMeshPro txtCountryName;
		public TextMeshPro txtTimer;
		public TextMeshPro txtData;
		public TextMeshPro txtSavedData;
		public TextMeshPro txtSavedDataType;
		public TextMeshPro txtDataType;
		public TMP_Text dataDownloadedTxt;
		public TMP_Text dataTypeDownloadTxt;
		public TMP_Text multiplierTxt;
		/// <summary>
		/// Tinted with the name text colour by UpdateCompleteRenders.
		/// </summary>
		public List<MeshRenderer> completedRenders = new List<MeshRenderer> ();

		/// <summary>
		/// Parallel to chips: Start adds one renderer and one light per chip in the same order, so
		/// index i always refers to the same chip.
		/// </summary>
		private List<MeshRenderer> chipsRenders = new List<MeshRenderer> ();
		private List<Light> chipsLights = new List<Light> ();
		/// <summary>
		/// Drone pack size for each purchase level, indexed by curDroneLevel; the purchase checks
		/// stop at Count - 1, so the last entry is never bought.
		/// </summary>
		public List<int> dronesToBuy = new List<int>();
		/// <summary>
		/// Multiplier tiers, which must be ordered by increasing dronesAtStart because the lookup
		/// takes the first tier whose dronesAtStart is not below the drone count.
		/// </summary>
		public List<RegionBalance> regionsBalance = new List<RegionBalance>();

		[Header ("PM Useful variables")]
		public float regionSatsPercentageDone;

		[Header ("Events")]
		public UnityAction onSignalZero1;

		[Header ("PM Objects")]
		public GameObject mainGO;

		[Header ("Lights")]
		public Light barLight;
		[Header("Curves")]
		public AnimationCurve easeOutCurve;
		public Animator camAnimator;
		/// <summary>
		/// Set when the end-of-timer camera animation starts. GetNext and OnFail clear it, so the
		/// animation plays at most once per satellite.
		/// </summary>
		bool cameraEndedPlayed = false;
		/// <summary>
		/// Guards GetNext so the recover animation plays only once after each end animation.
		/// </summary>
		bool cameraRecovered = false;

		/// <summary>
		/// Average reaction from statistics times 0.001, refreshed by InitializeRegion; RecordClick
		/// compares elapsed signal time against it for tunnel vision.
		/// </summary>
		float avgReactionTemp = 0;

		public static GameManager main;

		[Header("Progress Bar")]
		public int curSelectedRegion;
		public TMP_Text progressTxt;
		public float testValue = 0;
		public TextMeshPro txtProgressBarRegion;

		public GameObject signalAnalyzer;
		public GameObject menuManagerGO;

		/// <summary>
		/// Index into dronesToBuy, saved as droneLevel; Buy advances it once for each pack bought.
		/// </summary>
		public int curDroneLevel = 0;

		public GameObject savedFSM;

		public GameObject flippedControls;

		/// <summary>
		/// Current bar scale tween; it is killed before any new bar scaling so two tweens never
		/// fight over goBar.
		/// </summary>
		Tweener tweener;

		Coroutine delayAndShow;

		/// <summary>
		/// Fraction of the multiplier carried between GetNext calls; StartTheTimer resets it.
		/// </summary>
		public float decimalMultiplier = 0;

		/// <summary>
		/// One slot per chip for its colour fade, so the gold pass can stop that fade before it
		/// swaps the material.
		/// </summary>
		public Coroutine[] lightRoutines = new Coroutine[10];

		/// <summary>
		/// Formats the multiplier to one decimal, e.g. 2.26 becomes "x2.3".
		/// </summary>
		public string GetMultiplierString(){
			return $"x{GetMultiplierNew().ToString("F1")}";
		}

		/// <summary>
		/// Returns 1 while the RF or DL skill is active; otherwise it interpolates inside the first
		/// tier that covers the drone count.
		/// </summary>
		public float GetMultiplierNew(){
            if (SkillManager.main.isRFActive || SkillManager.main.isDLActive){
				return 1f;
            }
			for (int i = 0; i < regionsBalance.Count; i++)
			{
				// Example: tiers with dronesAtStart 10 and 50 and end multipliers 2 and 4; with 30
				// drones the second tier matches, the fraction is (30-10)/(50-10) = 0.5 and the
				// result is Lerp(2, 4, 0.5) = 3. With 5 drones the first tier gives Lerp(1, 2,
				// 4/9), about 1.44.
				if(drones <= regionsBalance[i].dronesAtStart){
					// The lerp fraction runs over the tier's width, from the previous tier's
					// dronesAtStart (1 for the first tier) to its own, so it reaches 1 at the tier
					// boundary. Lerp clamps the fraction to 0..1.
					return Mathf.Lerp(i == 0 ? 1 : regionsBalance[i-1].endMultiplier(), regionsBalance[i].endMultiplier(), (float)(drones - (i == 0 ? 1 : regionsBalance[i-1].dronesAtStart)) / (float)(regionsBalance[i].dronesAtStart - (i == 0 ? 1 : regionsBalance[i-1].dronesAtStart)));
				}
			}
			// Drone counts past the last tier's dronesAtStart keep the last tier's end multiplier.
			return regionsBalance[regionsBalance.Count - 1].endMultiplier();
		}

		/// <summary>
		/// Same curve as GetMultiplierNew, but for any drone count, and it also returns 1 while the
		/// TV skill is active.
		/// </summary>
		public float GetMultiplierBasedOnDrones(int _drones){
            if (SkillManager.main.isRFActive || SkillManager.main.isDLActive || SkillManager.main.isTVActive){
				return 1f;
            }
			for (int i = 0; i < regionsBalance.Count; i++)
			{
				if(_drones <= regionsBalance[i].dronesAtStart){
					return Mathf.Lerp(i == 0 ? 1 : regionsBalance[i-1].endMultiplier(), regionsBalance[i].endMultiplier(), (float)(_drones - (i == 0 ? 1 : regionsBalance[i-1].dronesAtStart)) / (float)(regionsBalance[i].dronesAtStart - (i == 0 ? 1 : regionsBalance[i-1].dronesAtStart)));
				}
			}
			return regionsBalance[regionsBalance.Count - 1].endMultiplier();
		}
		
		/// <summary>
		/// Buys packs in level order for as long as money covers the next one, then saves once.
		/// Example: money 1000, dronePrice 10, dronesToBuy [5, 20, 100]: level 0 costs 50 (money
		/// 950), level 1 costs 200 (money 750), then level 2 is the last entry and the loop stops.
		/// </summary>
		public void Buy(){
			while(EnoughToBuy()){
				drones += dronesToBuy[curDroneLevel];
				money -= dronesToBuy[curDroneLevel] * DataManager.main.dronePrice;
				SaveLoadManager.main.OnMoneySpent(dronesToBuy[curDroneLevel] * DataManager.main.dronePrice);
				curDroneLevel++;
			}
			SaveLoadManager.main.gameSaveData.money = money;
			SaveLoadManager.main.gameSaveData.drones = drones;
			SaveLoadManager.main.gameSaveData.droneLevel = curDroneLevel;
			SaveLoadManager.main.Save();
		}

		/// <summary>
		/// Assigns this and the two UI singletons in Awake so they are set before any Start in the
		/// scene reads them.
		/// </summary>
		void Awake () {
			main = this;
			MenuManager.main = menuManagerGO.GetComponent<MenuManager>();
			SignalAnalyzerUI.main = signalAnalyzer.GetComponent<SignalAnalyzerUI>();
		}

		// Use this for initialization
		public void Start () {
			foreach (GameObject chip in chips) {
				chipsRenders.Add (chip.GetComponentInChildren<MeshRenderer> ());
				chipsLights.Add (chip.GetComponentInChildren<Light> ());
			}

			maxBarAudio = maxBar.GetComponent<AudioSource>();
			maxCountryAudio = countryMax.GetComponent<AudioSource>();

			// Replaces any animator assigned in the inspector with the main camera's.
			camAnimator = Camera.main.GetComponent<Animator> ();

			SelectDataType(SaveLoadManager.main.gameSaveData.selectedRegion);

			InitializeRegion(SaveLoadManager.main.gameSaveData.selectedRegion);
			SetTempDataText((0).ToString("F2"));
		}

		/// <summary>
		/// Sets signal and refills curSignal to it. While the DL window is open, the DL duration is
		/// used as is. Otherwise the signal first moves from startingSignal toward endingSignal by
		/// the satellite's position in the region, then toward maxSignal by where drones falls
		/// between minDroneCap and droneCap. Lerp clamps both fractions.
		/// </summary>
		public void CalculateSignal(){
            if (SkillManager.main.isDLWindowActive){
				signal = SkillManager.main.GetDLDurationPerLevel();
				curSignal = signal;
				return;
			}
			// Example: startingSignal 3, endingSignal 1, five satellites, satellite index 2:
			// fraction 2/4 = 0.5, signal 2.
			signal = Mathf.Lerp(regionInfoSelected.startingSignal, regionInfoSelected.endingSignal, (float)currentRegion.GetSatteliteIndex(currentSattelite) / (float)(currentRegion.SatellitesCount() - 1));
			// Continuing the example with minDroneCap 0, droneCap 100, maxSignal 4 and 25 drones:
			// Lerp(2, 4, 0.25) = 2.5 seconds.
			signal = Mathf.Lerp(signal, regionInfoSelected.maxSignal, ((float)drones - (float)regionInfoSelected.minDroneCap) / ((float)regionInfoSelected.droneCap - (float)regionInfoSelected.minDroneCap));
			curSignal = signal;
		}

		/// <summary>
		/// Refreshes testMulti. In the main menu, the arrow keys change region only while no
		/// UIDatabase is present or it is inactive. During play, it drains curSignal and fires the
		/// end-of-timer effects and SignalEnd.
		/// </summary>
		public void Update () {
			testMulti = GetMultiplierNew();
			if(isMainMenu) {
                if ((UIDatabase.main != null && !UIDatabase.main.gameObject.activeInHierarchy) || UIDatabase.main == null){
					if(Input.GetKeyDown(KeyCode.RightArrow)){
						// The selection can go one region past the completed ones: with 2
						// completed and availableRegions 5, indices 0 to 2 are reachable.
						int unlockedRegions = Mathf.Clamp(SaveLoadManager.main.GetCompletedRegions(), 0, availableRegions-1);
						if(curSelectedRegion < unlockedRegions) {
							curSelectedRegion ++;
							AnimateCompletionBar(curSelectedRegion);
							InitializeRegion(curSelectedRegion);
						}
					}
					if (Input.GetKeyDown (KeyCode.LeftArrow)) {
						if (curSelectedRegion > 0) {
							curSelectedRegion --;
							AnimateCompletionBar(curSelectedRegion);
							InitializeRegion(curSelectedRegion);
						}
					}
                }
			}

			if (!timerStarted) {
				return;
			}
            
			curSignal -= Time.deltaTime;
            // Skipped during the DL window. The end camera plays once, when the remaining signal
            // drops to timerEndDelay, with animator speed 1/timerEndDelay; a delay of 2 gives half
            // speed.
            if (!cameraEndedPlayed && !SkillManager.main.isDLWindowActive){
                if (curSignal <= regionInfoSelected.timerEndDelay){
					camAnimator.speed = 1f/regionInfoSelected.timerEndDelay;
					camAnimator.Play("Cam_Timer_End");
					cameraEndedPlayed = true;
					SoundManager.main.PlayOneShot(regionInfoSelected.timerEndSoundName);
				}    
			}

			// The signal is clamped to 0 before SignalEnd. Through OnFail, SignalEnd reinitializes
			// the region and refills curSignal, so this does not fire again on the next frame.
			if (curSignal < 0) {
				curSignal = 0;
				SignalEnd ();
			}
			if(SaveLoadManager.main.gameSaveData.signalAnalyzerOn){
				if(signalAnalyzer.activeSelf) SignalAnalyzerUI.main.UpdateBar(curSignal);
			}

			txtTimer.text = DataManager.FormatFloat00(curSignal);
		}

		/// <summary>
		/// Points the current region, country and satellite at the given indices, which default to
		/// the first country and satellite. It records the region in save data without writing it
		/// to disk, recomputes the signal, rebuilds the analyzer and UI, and reloads
		/// curSatelliteSaveData. SelectDataType must run before CalculateSignal because
		/// CalculateSignal reads regionInfoSelected.
		/// </summary>
		public void InitializeRegion(int regionID, int countryID = 0, int satteliteID = 0)
		{
			//Get the current region data
			curSelectedRegion = regionID;
			SaveLoadManager.main.gameSaveData.selectedRegion = curSelectedRegion;
			currentRegion = CsvImporter.main.regions[regionID];
			currentCountry = currentRegion.countries[countryID];
			currentSattelite = currentCountry.sattelites[satteliteID];

			SelectDataType(regionID);
			CalculateSignal();
			avgReactionTemp = SaveLoadManager.main.statistics.AverageReaction() * 0.001f;
			signalAnalyzer.SetActive(SaveLoadManager.main.gameSaveData.signalAnalyzerOn);
			// The analyzer is set up only when the saved setting has it on and its singleton
			// exists.
			if(SignalAnalyzerUI.main != null && SaveLoadManager.main.gameSaveData.signalAnalyzerOn) SignalAnalyzerUI.main.Init(regionInfoSelected.maxSignal, curSignal, maxTime);
			RefreshUI();

			curSatelliteSaveData = SaveLoadManager.main.gameSaveData.regionsSaveData[regionID].countriesSaveData[countryID].sattelitesSaveData[satteliteID];
			// Asks for a new stroop for the region after the position is reset.
			ColorManager.main.GetNextStroop(curSelectedRegion);

			Debug.Log(string.Format("InitializeRegion {0}", regionID));
		}

		/// <summary>
		/// Shows the timer and names for the current position, then dims them if the satellite is
		/// maxed.
		/// </summary>
		public void RefreshUI(){
			txtTimer.text = DataManager.FormatFloat00(curSignal).ToString();
			txtCountryName.text = currentCountry.name;
			txtSatteliteName.text = currentSattelite.name;

			UpdateCompleteRenders ();
		}

		/// <summary>
		/// Used when GetNext enters a new country. After 0.3 s it snaps the bar to full width
		/// (0.51), tweens it down to to_x over 0.3 s, and 0.45 s later shows the new percentage.
		/// </summary>
		IEnumerator DelayAndShowFullBarValue(float to_x = 0.15f, string _percentSatFound = ""){
			yield return new WaitForSeconds(0.30f);
			goBar.transform.localScale = new Vector3(0.51f, 0.0581629f, 1.28216f);

			if(tweener != null) tweener.Kill();
			tweener = goBar.transform.DOScaleX(to_x, 0.30f);
			yield return new WaitForSeconds(0.45f);
			txtBarPercentage.text = $"{_percentSatFound}%";
		}

		/// <summary>
		/// Finds the current satellite's save entry by list indices. A maxed satellite dims the
		/// country name, the satellite name and completedRenders to alpha 0.4; otherwise they are
		/// fully opaque.
		/// </summary>
		public void UpdateCompleteRenders () {
			Color textColor = txtCountryName.color;
			if (SaveLoadManager.main.gameSaveData.regionsSaveData[CsvImporter.main.regions.IndexOf(currentRegion)].countriesSaveData[currentRegion.countries.IndexOf(currentCountry)].sattelitesSaveData[currentCountry.sattelites.IndexOf(currentSattelite)].Maxed()) {
				textColor.a = 0.4f;
			} else {
				textColor.a = 1f;
			}
			txtCountryName.color = textColor;
			txtSatteliteName.color = textColor;

			foreach (MeshRenderer rend in completedRenders) {
				rend.material.color = textColor;
			}
		}

		/// <summary>
		/// Finishes the current satellite and moves on. The multiplier decides how many satellites
		/// are credited and passed in this one call. It returns "region_done" when the region's
		/// last satellite is passed and "" otherwise. With _playSound false, the max and countdown
		/// sounds are silent; the multiplier text, FSM events and bar still update.
		/// </summary>
		public string GetNext (bool _playSound = true)
		{
			// If the end camera played for this satellite, the recover animation plays and the end
			// sound stops.
			if(cameraEndedPlayed && !cameraRecovered){
				camAnimator.speed = 1f;
				camAnimator.Play("Cam_Timer_Recover");
				cameraRecovered = true;
				SoundManager.main.StopSound();
			}

			signalAnalyzer.SetActive(SaveLoadManager.main.gameSaveData.signalAnalyzerOn);

			// Stops the temp-data count-down so it does not overwrite the values shown below.
			if (tempDataRoutine != null) StopCoroutine(tempDataRoutine);

			int countryID;
			int regionID;			
			int sattID;	
			bool changedCountry = false;		
			bool changedSatellite = false;
			bool regionFinished = false;
			regionID = CsvImporter.main.regions.IndexOf(currentRegion);
			sattID = currentCountry.sattelites.IndexOf (currentSattelite);
			countryID = currentRegion.countries.IndexOf (currentCountry);

			//Data Downloader
			float signalTimeSpent = (signal - curSignal);
			float newMulti = GetMultiplierNew();

			// The whole part of the multiplier is the step count; the fraction builds up in
			// decimalMultiplier and adds a step once it reaches 1. Example: multiplier 2.4 with
			// 0.7 carried gives 2 steps, the carry becomes 1.1, so 3 steps and 0.1 carried.
			int completeAmount = (int)newMulti;
			float decimalAmount = newMulti - (int)newMulti;
			bool donePlayCountry = false;
			bool donePlaySattelite = false;

			decimalMultiplier += decimalAmount;

			if(decimalMultiplier >= 1){
				completeAmount += (int)decimalMultiplier;
				decimalMultiplier -= (int)decimalMultiplier;
			}
            // The step count is shown only above 1; this method never hides the text.
            if (completeAmount > 1)
            {
				multiplierTxt.gameObject.SetActive(true);
				multiplierTxt.text = $"x{completeAmount}";
			}

            // One step per count. A zero count skips credit and movement but still runs the bar
            // and signal refresh below.
            while (completeAmount != 0)
            {
				SatteliteSaveData curSatSaveData = SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].sattelitesSaveData [sattID];
				bool maxedSat = curSatSaveData.Maxed();
				// A maxed satellite earns nothing but is still marked and passed.
				if(!maxedSat){
					curSatSaveData.dd = signalTimeSpent;
					// Completion of this run: remaining signal over signal - maxTime, clamped to
					// 0..1. With signal 10 and maxTime 2, 4 seconds left gives 0.5, and 8 or more
					// gives 1, so faster answers score higher.
					float doneNow = Mathf.Clamp(curSignal / (signal - maxTime), 0f, 1f);
					SatRun curRun = new SatRun(drones, doneNow);
					// CalculateDownload also appends this run to the satellite's run list.
					float downloadAmount = CalculateDownload(curSatSaveData, curRun, regionInfoSelected);

					dataCollected += downloadAmount;
					tempDataCollected += downloadAmount;
					grandTotalDataCollected += downloadAmount;
					SaveLoadManager.main.OnDataReceived(downloadAmount);

					// The amount is removed from da, which is floored at 0.
					curSatSaveData.da -= downloadAmount;
					if(curSatSaveData.da < 0){
						curSatSaveData.da = 0;
					}

					SaveLoadManager.main.gameSaveData.dataTB = grandTotalDataCollected;
				}

				SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].sattelitesSaveData [sattID].d = true;
				SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].decrypted = true;

           		// The !maxedSat test makes the max effects fire only on the step that maxes the
           		// satellite, not for one that was already maxed.
           		if (SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].sattelitesSaveData [sattID].Maxed () && !maxedSat) {
					// Share of the country's satellites now completed; it equals 1 when this one
					// was the last.
					float curCountrySatPerc = (float)SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].GetCompletedSats () / (float)SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].sattelitesSaveData.Count;
					if(curCountrySatPerc == 1){
						// In a multi-step call the country sound plays at most once; later country
						// maxes in the same call are silent.
						OnCountryMax(_playSound && !donePlayCountry);
						if(_playSound) donePlayCountry = true;
					}
					OnSatelliteMax(curCountrySatPerc, SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].sattelitesSaveData.Count, _playSound && !donePlaySattelite);
					donePlaySattelite = true;
				}

				//IF there are still satellites in the current country
				if (sattID < currentCountry.sattelites.Count - 1) {
					changedSatellite = true;
					currentSattelite = currentCountry.sattelites [sattID + 1];
				}
				//Move to next country
				else if (countryID < currentRegion.countries.Count - 1) {
					changedCountry = true;
					SaveLoadManager.main.gameSaveData.regionsSaveData [CsvImporter.main.regions.IndexOf (currentRegion)].countriesSaveData [countryID].completed = true;

					currentCountry = currentRegion.countries [countryID + 1];
					currentSattelite = currentCountry.sattelites [0];
				} 
				//START NEXT REGION
				else {
					SaveLoadManager.main.gameSaveData.regionsSaveData [CsvImporter.main.regions.IndexOf (currentRegion)].countriesSaveData [countryID].completed = true;
					SaveLoadManager.main.gameSaveData.regionsSaveData [CsvImporter.main.regions.IndexOf (currentRegion)].completed = true;
					SaveLoadManager.main.RegionComplete(regionID);
					regionFinished = true;

					changedCountry = false;
					changedSatellite = false;
					completeAmount = 0;
					break;
				}
				completeAmount--;

				// Indices are recomputed because the loop body moved the current satellite or
				// country.
				regionID = CsvImporter.main.regions.IndexOf (currentRegion);
				sattID = currentCountry.sattelites.IndexOf (currentSattelite);
				countryID = currentRegion.countries.IndexOf (currentCountry);
			}

			RefreshUI ();
			GetTempDataDownloaded(tempDataCollected);
			curSatelliteSaveData = SaveLoadManager.main.gameSaveData.regionsSaveData [regionID].countriesSaveData [countryID].sattelitesSaveData [sattID];
			// Bar fill is the new satellite's index over the country's count, mapped to x scale
			// 0.15..0.51. Example: index 3 of 10 gives 0.3, x = 0.15 + 0.3 * 0.36 = 0.258, text
			// "30%".
			float percentSat = (float)currentCountry.sattelites.IndexOf (currentSattelite) / (float)currentCountry.sattelites.Count;
			string percentSatFound = (percentSat * 100).ToString ("F0");
			float converted_to_x = (percentSat * (0.51f - 0.15f)) + 0.15f;

			// A new country saves the temp data, tells the saved FSM, shows 100% and then animates
			// down to the new country's level through DelayAndShowFullBarValue. Otherwise the bar
			// jumps directly.
			if (changedCountry) {
				SaveTempData();
				PlayMakerUtils.SendEventToGameObjectFsmByName (null, savedFSM, "SAVED", "UPDATE");
				goBar.transform.localScale = new Vector3(0.51f, 0.0581629f, 1.28216f);
				txtBarPercentage.text = "100%";
				if(tweener != null) tweener.Kill();
				if(delayAndShow != null) StopCoroutine(delayAndShow);
				delayAndShow = StartCoroutine(DelayAndShowFullBarValue(converted_to_x, percentSatFound));
				Debug.Log(percentSatFound);
			} else {
				if(tweener != null) tweener.Kill();
				if(delayAndShow != null) StopCoroutine(delayAndShow);
				goBar.transform.localScale = new Vector3(converted_to_x, 0.0581629f, 1.28216f);
				txtBarPercentage.text = percentSatFound+"%";
			}
			// The signal is recomputed for the new satellite before the skills and the analyzer
			// read it; the camera flags are then cleared for the new satellite.
			CalculateSignal();
			SkillManager.main.GetNext();

			if(SignalAnalyzerUI.main != null && SaveLoadManager.main.gameSaveData.signalAnalyzerOn) SignalAnalyzerUI.main.Init(regionInfoSelected.maxSignal, curSignal, maxTime);
			cameraEndedPlayed = false;
			cameraRecovered = false;

			if (changedSatellite) {
				if (_playSound) {
					// countDown counts the satellites left in the region, the current one
					// included. At 11 "Arrival" plays, and from 10 down the clip named after the
					// number plays; e.g. 40 satellites at index 35 plays "5".
					int countDown = currentRegion.SatellitesCount () - currentRegion.GetSatteliteIndex (currentSattelite);
					if (countDown == 11) {
						SoundManager.main.PlayOneShot("Arrival");
					} else if (countDown <= 10) {
						Debug.Log(countDown);
						SoundManager.main.PlayOneShot(countDown.ToString());
					}
				}
			} else if (changedCountry) {
				if (_playSound) {
					int countDown = currentRegion.SatellitesCount () - currentRegion.GetSatteliteIndex (currentSattelite);
					if (countDown == 11) {
						SoundManager.main.PlayOneShot("Arrival");
					} else if (countDown <= 10) {
						Debug.Log(countDown);
						SoundManager.main.PlayOneShot(countDown.ToString());
					}
				}
			} else if (regionFinished) {
				Debug.Log("Region Finished");
				regionSatsPercentageDone = 100;
				SkillManager.main.ResetSkip();
				return "region_done";
			} 
			
			if(!regionFinished) ColorManager.main.GetNextStroop(curSelectedRegion);
			return "";
		}

		public bool IsCurrentSatteliteMaxed()
		{
			return curSatelliteSaveData.Maxed();
		}

		/// <summary>
		/// Calls GetNext _amount times with sound off. It stops and sends REGION_COMPLETE when the
		/// region ends; a zero or negative amount returns "" without moving.
		/// </summary>
		public string SkipSatellites(int _amount)
		{
			string str = "";
			for(int i = 0; i < _amount; i ++){
				if(GetNext(false) == "region_done"){
					str = "region_done";
					PlayMakerUtils.SendEventToGameObjectFsmByName(null, mainGO, "Gameplay", "REGION_COMPLETE");
					break;
				}else{
					str = "";
				}
			}
			return str;
		}

		/// <summary>
		/// Returns the data a run earns for one satellite and always records the run. A run with s
		/// of 1 or more, outside RF, earns all remaining da. Otherwise only the gain over the best
		/// previous s counts, times satMaxData. Example: earlier runs 0.3 and 0.5, new 0.7,
		/// satMaxData 100 gives 20; a new 0.4 gives 0. With no earlier runs the best is 0, so the
		/// full s * satMaxData is paid.
		/// </summary>
		public float CalculateDownload(SatteliteSaveData _satData, SatRun _satRun, RegionInfo _regionInfo){
			float downloadAmount = 0;
			if(_satRun.s >= 1 && !(SkillManager.main.isRFActive)){
				downloadAmount += _satData.da;
				_satData.r.Add(_satRun);
				return downloadAmount;
			}
			
			float maxS = 0;
			foreach (SatRun run in _satData.r)
			{
				if(maxS < run.s){
					maxS = run.s;
				}
			}

			float dif = _satRun.s - maxS;
			downloadAmount += dif > 0 ? dif * _regionInfo.satMaxData : 0;
			_satData.r.Add(_satRun);
			if(downloadAmount < 0){
				downloadAmount = 0;
			}
			return downloadAmount;
		}

		/// <summary>
		/// Logs an answer, with time spent and stroop, unless RF or TV is active or skips remain.
		/// It may start the DL skill on a correct answer, feeds the TV counter, and a wrong answer
		/// resets skips, records a region loss and clears the TV streak.
		/// </summary>
		public void RecordClick (bool _isCorrect, bool _isFlipScreen, bool _isInverseControl) {
            if (SkillManager.main.isRFActive || SkillManager.main.skipsLeft > 0 || SkillManager.main.isTVActive){
				return;
			}
			SaveLoadManager.main.RecordClick(_isCorrect, signal - curSignal, ColorManager.main.currentStroop.color, ColorManager.main.currentStroop.text, _isFlipScreen, _isInverseControl);
			if(_isCorrect){
				if(SaveLoadManager.main.IsDemonsLeverageOn()){
					// DL can start only when skipsLeft is below -3. The chance is a percentage
					// drawn against 0..100, and on success the signal becomes the DL duration.
					if(SkillManager.main.skipsLeft < -3){
						if(UnityEngine.Random.Range(0, 100.0f) <= SkillManager.main.GetDLChancePerLevel()){
							SkillManager.main.StartDL();
							signal = SkillManager.main.GetDLDurationPerLevel();
							curSignal = signal;	
							Debug.Log($"signal {signal} , curSignal {curSignal}");

						}
					}
				}
			}
			if(SaveLoadManager.main.IsTunnelVisionOn()){
				// For tunnel vision, an answer counts as correct only if it also came within the
				// average reaction time; any other answer counts as incorrect.
				if(_isCorrect && (signal - curSignal) <= avgReactionTemp){
					SkillManager.main.TVCorrectStroop();
				}
				else{
					SkillManager.main.TVIncorrectStroop();
				}
			}
			if(!_isCorrect){
				SkillManager.main.ResetSkip();
				SaveLoadManager.main.RegionLoss(curSelectedRegion);
				SkillManager.main.currentTVCorrectStroops = 0;
			}
			Debug.Log ("RECORD CLICK");
		}

		public void SATFailed(){
			
		}

		public void SATCorrect(){

		}

		/// <summary>
		/// Shows the current temp value, prints dataCollected as a number plus a unit, restarts the
		/// signal, and starts the count-down of the temp value. The coroutine reads
		/// tempDataCollected up to its first yield inside StartCoroutine, so it captures the value
		/// before the line after it sets it to 0.
		/// </summary>
		public void SaveTempData(){
			if (tempDataRoutine != null) StopCoroutine(tempDataRoutine);
			GetTempDataDownloaded(tempDataCollected);
			string dataTB = ConvertTB(dataCollected, true);
			// Splits the ConvertTB text into number and unit by cutting the last two characters,
			// which fits every DataTypes name; e.g. "1.53PB" becomes "1.53" and "PB".
			string data = dataTB.Remove(dataTB.Length - 2);
			string dataType = dataTB.Remove(0, data.Length);
			txtSavedData.text = data;
			txtSavedDataType.text = $"{dataType} SAVED";
			
			CalculateSignal();
			if(SignalAnalyzerUI.main != null && SaveLoadManager.main.gameSaveData.signalAnalyzerOn) SignalAnalyzerUI.main.Init(regionInfoSelected.maxSignal, curSignal, maxTime);
			tempDataRoutine = StartCoroutine(IAnimateTempData());
			tempDataCollected = 0;
		}

		/// <summary>
		/// Sizes the data text and moves the unit label by string length; "12.34" (5 characters)
		/// gets font 1 and y 0.25. Lengths outside 3 to 7 keep the previous size and the label's
		/// current position.
		/// </summary>
		public void SetTempDataText(string _text){
			int len = _text.Length;
			Vector3 pos = txtDataType.transform.localPosition;

			if(len == 3){
				txtData.fontSize = 1.25f;
				pos.y = 0.26f;
            }
			if(len == 4){
				txtData.fontSize = 1.15f;
				pos.y = 0.245f;
            }
			if(len == 5){
				txtData.fontSize = 1f;
				pos.y = 0.250f;
            }
			if(len == 6){
				txtData.fontSize = 0.8f;
				pos.y = 0.26f;
			}
			if(len == 7){
				txtData.fontSize = 0.8f;
				pos.y = 0.26f;
			}

			txtData.text = _text;
			txtDataType.transform.localPosition = pos;
		}

		/// <summary>
		/// Counts the captured value down to 0 over 1 s with an ease-out cubic; at t = 0.5 the
		/// shown value is 12.5% of the start. It ends on "0.00".
		/// </summary>
		public IEnumerator IAnimateTempData () {
			float tDataMax = tempDataCollected;
			float t = 0, tDATime = 1;
			while (t < tDATime) {
				yield return null;
				t += Time.deltaTime;
				float val = Mathf.Lerp (tDataMax, 0, 1 - Mathf.Pow (1 - t / tDATime, 3));
				GetTempDataDownloaded (val);
			}
			SetTempDataText((0).ToString("F2"));
		}

		int countryPlayed = 0;

		/// <summary>
		/// Turning countryMax off and on again restarts its effects. The pitch varies between 0.95
		/// and 1.05, and the clip counter advances even when nothing plays.
		/// </summary>
		public void OnCountryMax (bool _play = true) {
			Debug.Log ("COUNTRY MAXED");
			countryMax.SetActive (false);
			countryMax.SetActive (true);
			// Alternates the two country-max clips by countryPlayed.
			AudioClip maxCountry = SoundManager.main.GetClipByName(countryPlayed % 2 == 0 ? "Max_Country" : "Max_Country2");
			countryPlayed++;
			maxCountryAudio.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
			if(_play) maxCountryAudio.PlayOneShot (maxCountry);
		}

		/// <summary>
		/// Pitch rises with the share of the country completed: 0.9 to 1.1 for countries under 15
		/// satellites, 0.8 to 1.2 otherwise; half of a 10-satellite country gives 1.0. The FSM
		/// event always fires, but the sound is skipped once the whole country is done.
		/// </summary>
		public void OnSatelliteMax(float _percentageComplete, int sats, bool _play = true) {
			Debug.Log("MAXED");
			AudioClip maxSat = SoundManager.main.GetClipByName("Max_Sat");

			float pitch = sats < 15 ? Mathf.Lerp(0.90f, 1.1f, _percentageComplete) : Mathf.Lerp(0.80f, 1.2f, _percentageComplete);

			PlayMakerUtils.SendEventToGameObjectFsmByName(null, maxBar, "MAX SAT", "MAX");
			maxBarAudio.pitch = pitch;

			if(_percentageComplete != 1f && _play) maxBarAudio.PlayOneShot(maxSat);
		}

		/// <summary>
		/// Stores the region progress, tells the gameplay FSM the timer ended, and hands over to
		/// OnFail.
		/// </summary>
		public void SignalEnd() {
			regionSatsPercentageDone = GetCurRegionSatPercentageDone();
			PlayMakerUtils.SendEventToGameObjectFsmByName(null, mainGO, "Gameplay", "TIMER_END");
			signalEndCalled = true;
			OnFail(regionSatsPercentageDone);
		}

		public bool signalEndCalled = false;

		Coroutine completionBarRoutine;
		Coroutine fadeInOutRoutine;

		/// <summary>
		/// StopAllCoroutines halts every coroutine on this component, including the temp-data, bar
		/// and chip-pulse routines, before the bar animation starts for the region shown in the
		/// menu.
		/// </summary>
		public void	AnimateCompletionBar(int _region){
			if(completionBarRoutine != null) StopCoroutine(completionBarRoutine);
			if(fadeInOutRoutine != null) StopCoroutine(fadeInOutRoutine);
			StopAllCoroutines();
			txtProgressBarRegion.text = DataManager.main.regionColors[_region].regionName;
			completionBarRoutine = StartCoroutine(IAnimateCompletionBar(_region));
			Announcer.main.Refresh(curSelectedRegion);
		}

		/// <summary>
		/// First counts from 0 up to the region's done percentage, turning on one chip per 10
		/// percent. If the region is done, a second pass counts from 100 up to 100 plus the maxed
		/// percentage, turning chips gold.
		/// </summary>
		IEnumerator IAnimateCompletionBar(int _region){
			if(fadeInOutRoutine != null) StopCoroutine(fadeInOutRoutine);
			float regionSatsMaxed = GetRegionSatPercentageMaxed(_region);
			float progress = 0;
			float t = 0;
			float regionSatsDone = GetCurRegionSatPercentageDone(_region);
			Debug.Log($"regionSatsMaxed {regionSatsMaxed}  regionSatsDone {regionSatsDone}");

			if(NPCNameGenerator.main != null)NPCNameGenerator.main.Generate(regionSatsDone/100, curSelectedRegion);

			float duration = (int)(regionSatsDone/10) * 0.1f;
			// Each 10-percent step takes from 0.3 s down to 0.1 s as the tens go from 0 to 9, and
			// 100% is halved. Example: 45 gives 4 steps of about 0.211 s, about 0.84 s; 100 gives
			// 10 * 0.1 * 0.5 = 0.5 s. Below 10% the duration is 0 and the loop is skipped.
			float curDur = Mathf.Lerp(0.3f, 0.1f, ((int)((float)regionSatsDone/10))/9f);
			duration = ((int)((float)regionSatsDone/10)) * curDur * (regionSatsDone == 100 ? 0.5f : 1);
			float pitch = 0.9f;
			
			foreach(GameObject chip in chips){
				chip.SetActive(false);
				
			}
			foreach(Light chipsLight in chipsLights){
				chipsLight.enabled = false;
			}
			
			foreach(MeshRenderer chipsRender in chipsRenders){
				chipsRender.material = DataManager.main.regionColors[_region].chipMaterial;
			}
			int turnedChips = 0;
			Color chipStartColor = DataManager.main.regionColors[_region].startChipColor;
			Color chipEndColor = DataManager.main.regionColors[_region].endChipColor;

			while(t < duration){
				progressTxt.text = $"{(int)progress}%";

				progress = Mathf.Lerp(0, regionSatsDone, t / duration);
				yield return null;
				for(int i = 0; i < chips.Count; i ++){
					// Chip i turns on once progress reaches 10 * i, and each chip only once,
					// because chips turn in order and turnedChips counts them. Chips under the
					// whole tens fade to full colour, and the next chip pulses unless the region
					// is at 100; at 45, chips 0 to 3 light up and chip 4 pulses.
					if(((progress / 10) + 1) >= i+1 && i+1 > turnedChips){
						chips[i].SetActive(true);
						chipsRenders[i].enabled = true;
						chipsLights[i].enabled = true;
						if(i < (int)(regionSatsDone / 10)){
							StartCoroutine(IEaseOutCubicLight(chipsLights[i], 0.6f, 1.5f, 1.0f));
							lightRoutines[i] = StartCoroutine(IEaseLinearColorRender(chipsRenders[i], chipStartColor, chipEndColor, 0.4f));
						}else{
							if(regionSatsDone != 100) fadeInOutRoutine = StartCoroutine(IFadeInOutChip(i, _region));
						}
						turnedChips++;
						SoundManager.main.PlayOneShot("%_In2", pitch);
						pitch += 0.02f;
					}
				}
				t += Time.deltaTime;
			}
			progress = regionSatsDone;
			progressTxt.text = $"{(int)regionSatsDone}%";

			// After the timed loop, catches the chips that the last frame's progress skipped,
			// using the exact final value.
			for(int i = turnedChips; i < chips.Count; i ++){
				if(((progress / 10) + 1) >= i+1 && i+1 > turnedChips){
					chips[i].SetActive(true);
					chipsRenders[i].enabled = true;
					chipsLights[i].enabled = true;
					if(i < (int)(regionSatsDone / 10)){
						Debug.Log($"i  {i}   (int)(progress / 10) + 1 {(int)(regionSatsDone / 10)}");
						StartCoroutine(IEaseOutCubicLight(chipsLights[i], 0.6f, 1.5f, 1.0f));
						lightRoutines[i] = StartCoroutine(IEaseLinearColorRender(chipsRenders[i], chipStartColor, chipEndColor, 0.4f));
					}else{
						if(regionSatsDone != 100) fadeInOutRoutine = StartCoroutine(IFadeInOutChip(i, _region));
					}
					turnedChips++;
					SoundManager.main.PlayOneShot("%_In2", pitch);
				}
			}

			yield return new WaitForSeconds(Time.deltaTime * 2);
			//LIGHTS AND SIMILAR -----------------------------------------------------------------------------------------

			if(regionSatsDone >= 100){
				Debug.Log($"{regionSatsMaxed}%");
				float curDurGold = Mathf.Lerp(0.3f, 0.1f, ((int)(regionSatsMaxed/10))/9f);
				float durationGold = (int)(regionSatsMaxed/10) * curDurGold;
				durationGold *= 0.5f;
				turnedChips = 0;
				t = 0;
				while(t < durationGold){
					progress = Mathf.Lerp(100, 100 + regionSatsMaxed, t / durationGold);
					progressTxt.text = $"{(int)progress}%";
					yield return null;
					for(int i = 0; i < chips.Count; i ++){
						if(((progress - 100) / 10) + 1 >= i+1 && i+1 > turnedChips){
							if(!(i == 9 && regionSatsMaxed < 100)){
								if(lightRoutines[i] != null) StopCoroutine(lightRoutines[i]);
								chips[i].SetActive(false);
								chips[i].SetActive(true);
								chipsRenders[i].material = DataManager.main.goldChipMaterial;
								turnedChips++;
								SoundManager.main.PlayOneShot("%_In2", pitch);
								pitch += 0.02f;
								StartCoroutine(IEaseOutCubicLight(chipsLights[i], 0.6f, 1.5f, 1.0f));
							}
						}
					}
					t += Time.deltaTime;
				}
				progress = 100 + regionSatsMaxed;
				progressTxt.text = $"{(int)progress}%";
				for(int i = 0; i < chips.Count; i ++){
					if(((progress - 100) / 10) + 1 >= i+1 && i+1 > turnedChips){
						if(!(i == 9 && regionSatsMaxed < 100)){
							if(lightRoutines[i] != null) StopCoroutine(lightRoutines[i]);
							chips[i].SetActive(false);
							chips[i].SetActive(true);
							chipsRenders[i].material = DataManager.main.goldChipMaterial;
							turnedChips++;
							SoundManager.main.PlayOneShot("%_In2", pitch);
							pitch += 0.02f;
							StartCoroutine(IEaseOutCubicLight(chipsLights[i], 0.6f, 1.5f, 1.0f));
						}
					}
				}
			}
		}

		/// <summary>
		/// Pulses one chip from the region's start fade colour to its end fade colour and back, 0.5
		/// s each way with an ease-out cubic.
		/// </summary>
		IEnumerator IFadeInOutChip(int chipID, int _region){
			chipsLights[chipID].intensity = 0.8f;
			Color32 fromC = DataManager.main.regionColors[_region].startFadeColor;
			Color32 toC = DataManager.main.regionColors[_region].endFadeColor;
			float t = 0;
			float duration = 0.5f;
				while(t < duration){
					chipsRenders[chipID].material.color = Color32.Lerp(fromC, toC, 1 - Mathf.Pow(1 - t / duration, 3));

					yield return null;
					t += Time.deltaTime;
				}
				chipsRenders[chipID].material.color = toC;
				yield return null;
				t = 0;
				while(t < duration){
					chipsRenders[chipID].material.color = Color32.Lerp(toC, fromC, 1 - Mathf.Pow(1 - t / duration, 3));

					yield return null;
					t += Time.deltaTime;
				}
				chipsRenders[chipID].material.color = fromC;
				// Restarts itself forever, so the pulse only ends through StopCoroutine or
				// StopAllCoroutines. Each cycle ends back on fromC, where the next one starts.
				fadeInOutRoutine = StartCoroutine(IFadeInOutChip(chipID, _region));
		}

		/// <summary>
		/// Handles running out of signal: records a wrong answer with the full signal as the time,
		/// records a region loss, empties the bar and the temp data, clears the camera flags and
		/// skips, and restarts the region at its first country and satellite. An open DL window is
		/// failed after the restart.
		/// </summary>
		public void OnFail(float _regionCompletion){
			Debug.Log("OnFail");
			// The screen counts as flipped when the camera's parent is rotated exactly 180 degrees
			// around z.
			bool isFlipScreen = Camera.main.transform.parent.localEulerAngles.z == 180;
			bool isInverseControl = flippedControls.activeSelf;
			SaveLoadManager.main.RecordClick(false, signal, ColorManager.main.currentStroop.color, ColorManager.main.currentStroop.text, isFlipScreen, isInverseControl);
			SaveLoadManager.main.RegionLoss(curSelectedRegion);
			CalculateSignal();
			if(SignalAnalyzerUI.main != null && SaveLoadManager.main.gameSaveData.signalAnalyzerOn) SignalAnalyzerUI.main.Init(regionInfoSelected.maxSignal, curSignal, maxTime);
			goBar.transform.localScale = new Vector3(0.15f, 0.0581629f, 1.28216f);
			txtBarPercentage.text = "0%";
			tempDataCollected = 0;
			
			cameraRecovered = false;
			cameraEndedPlayed = false;
			SkillManager.main.ResetSkip();

			InitializeRegion(CsvImporter.main.regions.IndexOf (currentRegion));
            if (SkillManager.main.isDLWindowActive){
				SkillManager.main.Fail();
            }
			SkillManager.main.currentTVCorrectStroops = 0;
		}

		/// <summary>
		/// Picks the region's balance data by index and sets signal to its startingSignal;
		/// CalculateSignal later replaces that value.
		/// </summary>
		public void SelectDataType (int _dataSelected) {
			regionInfoSelected = DataManager.main.regionInfos[_dataSelected];
			signal = regionInfoSelected.startingSignal;
		}

		/// <summary>
		/// Arms the countdown, empties the bar and clears the carried multiplier fraction.
		/// </summary>
		public void StartTheTimer () {
			timerStarted = true;
			Debug.Log("StartTheTimer");
			goBar.transform.localScale = new Vector3(0.15f, 0.0581629f, 1.28216f);
			txtBarPercentage.text = "0%";
			decimalMultiplier = 0;
		}

		public void FinishTheTimer () {
			timerStarted = false;
			Debug.Log("FinishTheTimer");
		}

		/// <summary>
		/// Progress by position, not by save data: satellites in earlier countries plus the current
		/// satellite's index, over the region's total, cut to one decimal. Example: three countries
		/// of 10, country 1, satellite 4: 14/30 gives 46.6.
		/// </summary>
		public float GetCurRegionSatPercentageDone(){
			int totalAmounts = 0;
			int doneAmounts = 0;
			int countryIndex = currentRegion.countries.IndexOf(currentCountry);

			foreach (Country country in currentRegion.countries)
			{
				totalAmounts += country.sattelites.Count;
			}

			if(countryIndex != 0){				
				for (int i = 0; i < currentRegion.countries.IndexOf(currentCountry); i++)
				{
					doneAmounts += currentRegion.countries[i].sattelites.Count;
				}
			}
			
			return (int)((float)((float)(doneAmounts + currentCountry.sattelites.IndexOf(currentSattelite)) / (float)totalAmounts) * 100 * 10) / 10f;
		}

		/// <summary>
		/// Share of the region's satellites that the save data reports as completed, cut to one
		/// decimal.
		/// </summary>
		public float GetRegionSatPercentageMaxed(int _region){
			RegionSaveData regionSaveData = SaveLoadManager.main.gameSaveData.regionsSaveData[_region];
			int totalAmounts = 0;
			int doneAmounts = 0;

			foreach(CountrySaveData countrySaveData in regionSaveData.countriesSaveData){
				totalAmounts += countrySaveData.sattelitesSaveData.Count;
				doneAmounts += countrySaveData.GetCompletedSats();
			}

			return ConvertFloatToDecimalFloat(((float)doneAmounts / totalAmounts) * 100);
		}

		/// <summary>
		/// Save-based progress using each country's done satellites; a region marked completed
		/// returns 100 at once.
		/// </summary>
		public float GetCurRegionSatPercentageDone(int _region){
			RegionSaveData regionSaveData = SaveLoadManager.main.gameSaveData.regionsSaveData[_region];
			int totalAmounts = 0;
			int doneAmounts = 0;
			if(regionSaveData.completed) return 100.0f;
			foreach(CountrySaveData countrySaveData in regionSaveData.countriesSaveData){
				totalAmounts += countrySaveData.sattelitesSaveData.Count;
				doneAmounts += countrySaveData.GetDoneSats();
			}
			
			return ConvertFloatToDecimalFloat(((float)((float)doneAmounts / totalAmounts) * 100));
		}

		/// <summary>
		/// Cuts toward zero to one decimal: 46.67 gives 46.6 and -1.25 gives -1.2.
		/// </summary>
		public float ConvertFloatToDecimalFloat(float r){
			r *= 10;
			r = (int)r;
			r /= 10f;
			return r;
		}

		/// <summary>
		/// Drives barLight from easeOutCurve scaled by 30 over _dur seconds and ends on the curve's
		/// value at 1.
		/// </summary>
		public IEnumerator TurnBarLight (float _dur) {
			float t = 0;
			while (t < _dur) {
				t += Time.deltaTime;
				barLight.intensity = easeOutCurve.Evaluate (t / _dur) * 30;
				yield return new WaitForSeconds (Time.deltaTime);
			}
			barLight.intensity = easeOutCurve.Evaluate (1) * 30;
		}

		/// <summary>
		/// Linear colour fade over _dur seconds that ends exactly on _colB.
		/// </summary>
		public IEnumerator IEaseLinearColorRender(MeshRenderer _rend, Color _colA, Color _colB, float _dur){
			float t = 0;
			while(t < _dur){
				t += Time.deltaTime;
				_rend.material.color = Color.Lerp(_colA, _colB, t / _dur);
				yield return new WaitForSeconds(Time.deltaTime);
			}
			_rend.material.color = _colB;
		}

		/// <summary>
		/// Ease-out cubic intensity change from _start to _end over _dur seconds;
		/// AnimateCompletionBar uses it to flash chips from 1.5 down to 1.
		/// </summary>
		public IEnumerator IEaseOutCubicLight(Light _light, float _dur, float _start, float _end) {
			float t = 0;
			while (t < _dur) {
				t += Time.deltaTime;
				_light.intensity = Mathf.Lerp(_start, _end, 1-Mathf.Pow(1-t/_dur, 3));
				yield return new WaitForSeconds(Time.deltaTime);
			}
			_light.intensity = _end;
		}

		//Data Stuff

		public enum DataTypes {TB, PB, EB, ZB}
		/// <summary>
		/// Kept in the same order as DataTypes, so casting a DataTypes value gives its long name.
		/// </summary>
		public enum DataTypesLong { TERABYTE, PETABYTE, EXABYTE, ZETTABYTE}

		/// <summary>
		/// Divides by 1000 up to three times from terabytes, shows the number and the long unit,
		/// and returns the number; 2500 gives "2.50" and "PETABYTE". Values past 1000 ZB stay in
		/// ZB.
		/// </summary>
		public string GetTempDataDownloaded (float _tempData) {
			DataTypes dataType = DataTypes.TB;
			float tempData = _tempData;
			if (tempData >= 1000) {
				tempData /= 1000f;
				dataType = DataTypes.PB;
			}
			if (tempData >= 1000) {
				tempData /= 1000f;
				dataType = DataTypes.EB;
			}
			if (tempData >= 1000) {
				tempData /= 1000f;
				dataType = DataTypes.ZB;
			}
			
			SetTempDataText(tempData.ToString("F2"));
			dataTypeDownloadTxt.text = ((DataTypesLong)dataType).ToString();
			return tempData.ToString("F2");
		}

		/// <summary>
		/// Same scaling applied to dataCollected; it sets the short unit on the label and returns
		/// the number with two decimals.
		/// </summary>
		public string GetDownloadedTB () {
			DataTypes dataType = DataTypes.TB;
			float dataCollectedTemp = dataCollected;

			if (dataCollectedTemp >= 1000) {
				dataCollectedTemp /= 1000f;
				dataType = DataTypes.PB;
			}
			if (dataCollectedTemp >= 1000) {
				dataCollectedTemp /= 1000f;
				dataType = DataTypes.EB;
			}
			if (dataCollectedTemp >= 1000) {
				dataCollectedTemp /= 1000f;
				dataType = DataTypes.ZB;
			}

			dataDownloadedTxt.text = dataType.ToString () + " DOWNLOADED";
			return dataCollectedTemp.ToString("F2");
		}

		/// <summary>
		/// Same scaling, returning two decimals with the short unit appended when includeData is
		/// true.
		/// </summary>
		public string ConvertTB (float tb, bool includeData = false) {
			DataTypes dataTypeTemp = DataTypes.TB;

			if (tb >= 1000) {
				tb /= 1000f;
				dataTypeTemp = DataTypes.PB;
			}
			if (tb >= 1000) {
				tb /= 1000f;
				dataTypeTemp = DataTypes.EB;
			}
			if (tb >= 1000) {
				tb /= 1000f;
				dataTypeTemp = DataTypes.ZB;
			}
			return tb.ToString("F2") + (includeData ? dataTypeTemp.ToString() : "");
		}

		/// <summary>
		/// Money after a sale of all unsold data, computed without changing any state.
		/// </summary>
		public float GetMoneyOnSell(){
			return money + (grandTotalDataCollected * DataManager.main.terrabytePrice);
		}
		public void AddMoney(float _amount){
			money += _amount;
			SaveLoadManager.main.OnMoneyEarned(_amount);
			SaveLoadManager.main.gameSaveData.money = money;

			SaveLoadManager.main.Save();
		}
		/// <summary>
		/// Turns all unsold data into money at terrabytePrice, reports the sale, clears the data in
		/// memory and in save data, and saves.
		/// </summary>
		public void SellData(){
			money += grandTotalDataCollected * DataManager.main.terrabytePrice;
			SaveLoadManager.main.OnDataSell(grandTotalDataCollected);
			SaveLoadManager.main.OnMoneyEarned((grandTotalDataCollected * DataManager.main.terrabytePrice));
			grandTotalDataCollected = 0;
			SaveLoadManager.main.gameSaveData.dataTB = 0;
			SaveLoadManager.main.gameSaveData.money = money;

			SaveLoadManager.main.Save();
		}

		/// <summary>
		/// Region capacity: satellite count times satMaxData.
		/// </summary>
		public float GetRegionTotalData(int _region){
			return CsvImporter.main.regions[_region].SatellitesCount() * DataManager.main.regionInfos[_region].satMaxData;
		}

		/// <summary>
		/// Rounds to a whole number with the unit, so 1534 TB gives "2PB".
		/// </summary>
		public string GetGrandTotalData () {
			DataTypes dataType = DataTypes.TB;
			float dataCollectedTemp = grandTotalDataCollected;

			if (dataCollectedTemp >= 1000) {
				dataCollectedTemp /= 1000f;
				dataType = DataTypes.PB;
			}
			if (dataCollectedTemp >= 1000) {
				dataCollectedTemp /= 1000f;
				dataType = DataTypes.EB;
			}
			if (dataCollectedTemp >= 1000) {
				dataCollectedTemp /= 1000f;
				dataType = DataTypes.ZB;
			}

			return dataCollectedTemp.ToString("F0") + dataType.ToString ();
		}

		Coroutine tempDataRoutine;

		public string GetMoneyString(){
			return $"${money.ToString("F0")}";
		}

		/// <summary>
		/// Shows the analyzer and rebuilds it from the current signal values.
		/// </summary>
		public void RefreshSignalAnalyzer(){
			signalAnalyzer.SetActive(true);
			SignalAnalyzerUI.main.Init(regionInfoSelected.maxSignal, curSignal, maxTime);

		}

		/// <summary>
		/// Hides the analyzer but still rebuilds it with the current values.
		/// </summary>
		public void LockSignalAnalyzer(){
			signalAnalyzer.SetActive(false);
			SignalAnalyzerUI.main.Init(regionInfoSelected.maxSignal, curSignal, maxTime);
		}


		/// <summary>
		/// Whether money plus a full data sale would pay for the next pack; it is false once the
		/// level reaches the last entry of dronesToBuy.
		/// </summary>
		public bool EnoughToSell(){
			if(curDroneLevel >= dronesToBuy.Count - 1) return false;
			float moneyEarned = grandTotalDataCollected * DataManager.main.terrabytePrice;
			float totalMoney = money + moneyEarned;
			float needed = dronesToBuy[curDroneLevel] * DataManager.main.dronePrice;
			return totalMoney >= needed;
		}

		/// <summary>
		/// Whether cash alone pays for the next pack at the current level; Buy loops on this.
		/// </summary>
		public bool EnoughToBuy(){
			if(curDroneLevel >= dronesToBuy.Count - 1) return false;
			float needed = dronesToBuy[curDroneLevel] * DataManager.main.dronePrice;
			Debug.Log($"needed {needed} money {money}");
			return needed <= money;
		}	
	}
}
