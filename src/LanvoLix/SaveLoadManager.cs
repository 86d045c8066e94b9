/*
 * Keeps the player's progress as JSON at persistentDataPath/saveDirectoryName/saveFileName and
 * loads it on Awake. Loading pushes money, drones, skill levels, quality, volume and resolution
 * into GameManager, SkillManager, SoundManager, QualitySettings and Screen. With no file, it
 * builds a fresh GameSaveData that mirrors the imported regions, countries and satellites, then
 * writes it. Nearly every setter changes one flag and calls Save at once, so each progress change
 * rewrites the whole file, and discovery methods also refresh Announcer and MenuManager. The
 * serializable classes below form the JSON tree: SaveData holds settings, GameSaveData and
 * Statistics, and GameSaveData nests regions, countries, satellites and runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LanvoLix
{
    public class SaveLoadManager : MonoBehaviour
    {
        /// <summary>
        /// These are hidden from the Inspector but still serialized, and together they form the
        /// save path used by every file operation here.
        /// </summary>
        [HideInInspector]public string saveFileName;
        [HideInInspector]public string saveDirectoryName;

        /// <summary>
        /// saveData keeps the settings between saves. gameSaveData and statistics are held apart
        /// and are joined into a new SaveData on each Save.
        /// </summary>
        public SaveData saveData;
        public GameSaveData gameSaveData;
        public Statistics statistics;

        public DataManager dataManager;

        public static SaveLoadManager main;

        /// <summary>
        /// Load reads GameManager.main and MenuManager.main, and for a new save also
        /// CsvImporter.main through InitializeGameData. Those singletons must therefore be assigned
        /// before this Awake runs.
        /// </summary>
        private void Awake()
        {
            main = this;
            Load();
        }

        private void Start()
        {
            
        }
        /// <summary>
        /// Builds one RegionSaveData per imported region, one CountrySaveData per country and one
        /// SatteliteSaveData per satellite. Each satellite starts with its region's satMaxData,
        /// taken from dataManager.regionInfos at the same index, so regionInfos must follow the
        /// CsvImporter region order. If region 2 has satMaxData 50, every satellite in it starts
        /// with da 50.
        /// </summary>
        void InitializeGameData()
        {
            //Save a new game
            saveData = new SaveData();
            gameSaveData = new GameSaveData();
            gameSaveData.droneLevel = 0;
            statistics = new Statistics();
            foreach (var region in CsvImporter.main.regions)
            {
                RegionSaveData regionsSave = new RegionSaveData();
                foreach (var country in region.countries)
                {
                    CountrySaveData countrySave = new CountrySaveData();
                    foreach (var sat in country.sattelites)
                    {

                        countrySave.sattelitesSaveData.Add(new SatteliteSaveData(dataManager.regionInfos[CsvImporter.main.regions.IndexOf(region)].satMaxData));
                    }
                    regionsSave.countriesSaveData.Add(countrySave);
                }
                gameSaveData.regionsSaveData.Add(regionsSave);
            }
        }
        void Update()
        {

        }
        /// <summary>
        /// Only money and dataTB are copied from GameManager here. Every other field must already
        /// be written into gameSaveData by its caller before Save runs.
        /// </summary>
        public void Save()
        {
            Debug.Log("Saving game data...");
            gameSaveData.money = GameManager.main.money;
            gameSaveData.dataTB = GameManager.main.grandTotalDataCollected;
            if (!Directory.Exists(Application.persistentDataPath + "/" + saveDirectoryName))
            {
                Directory.CreateDirectory(Application.persistentDataPath + "/" + saveDirectoryName);
            }
            // StreamWriter replaces any existing file, and the using block flushes and closes it
            // before the method returns.
            using (StreamWriter streamWriter = new StreamWriter(Application.persistentDataPath + "/" + saveDirectoryName + "/" + saveFileName))
            {

                // Settings come from the currently loaded saveData, so settings changes persist
                // only if they were written into saveData.settingsData first.
                streamWriter.Write(JsonUtility.ToJson(new SaveData(System.DateTime.Now, saveData.settingsData, gameSaveData, statistics)));
            }
        }
        public void Load()
        {
            //If the save directory exists
            if (Directory.Exists(Application.persistentDataPath + "/" + saveDirectoryName) && File.Exists(Application.persistentDataPath + "/" + saveDirectoryName + "/" + saveFileName))
            {
                // The file holds the JSON of one SaveData. Its parts are split back into the
                // fields above and into other managers' state.
                using (StreamReader streamReader = new StreamReader(Application.persistentDataPath + "/" + saveDirectoryName + "/" + saveFileName))
                {
                    // load the save data into the game
                    saveData = JsonUtility.FromJson<SaveData>(streamReader.ReadToEnd());
                    gameSaveData = saveData.gameSaveData;
                    statistics = saveData.statistics;
                    GameManager.main.curSelectedRegion = gameSaveData.selectedRegion;
                    GameManager.main.drones = gameSaveData.drones;
                    GameManager.main.curDroneLevel = gameSaveData.droneLevel;
                    GameManager.main.money = gameSaveData.money;
                    GameManager.main.grandTotalDataCollected = gameSaveData.dataTB;
                    // Set Skills
                    if (SkillManager.main != null)
                    {
                        SkillManager.main.rfLevel = gameSaveData.rfLevel;
                        SkillManager.main.dlLevel = gameSaveData.dlLevel;
                        SkillManager.main.tvLevel = gameSaveData.tvLevel;
                    }
                    // Set Settings
                    if (QualitySettings.GetQualityLevel() != saveData.settingsData.quality)
                    {
                        QualitySettings.SetQualityLevel(saveData.settingsData.quality);
                    }
                    if (SoundManager.main != null)
                    {
                        // Settings store volume as steps. Multiplying by 0.2 turns the default
                        // step 5 into 1.0 and step 0 into silence.
                        SoundManager.main.SetAudioVolume(saveData.settingsData.audio * 0.2f);
                        SoundManager.main.SetMusicVolume(saveData.settingsData.music * 0.2f);
                    }
 
                    // windowed is inverted into the fullscreen flag, so windowed false means
                    // fullscreen.
                    Screen.SetResolution(saveData.settingsData.width, saveData.settingsData.height, !saveData.settingsData.windowed, saveData.settingsData.refreshRate);

                    Debug.Log("Loaded Save from " + saveData.savedTime);
                }
            }
            else // create a save
            {
                Debug.Log("Save directory: " + Application.persistentDataPath + "/" + saveDirectoryName + " not found, creating one!");

                // Directory and file are both checked above, so the directory may already exist
                // here with only the file missing.
                if (!Directory.Exists(Application.persistentDataPath + "/" + saveDirectoryName))
                {
                    Directory.CreateDirectory(Application.persistentDataPath + "/" + saveDirectoryName);
                }
                // The fresh data is saved at once so that the next launch takes the load branch.
                InitializeGameData();
                Save();
            }
            // This refresh runs after both branches, so the menu always sees the loaded or freshly
            // built data.
            MenuManager.main.Refresh();
        }
        public float timeRequiredForMax = 0.6f; // How long will it take until you can connect the max
        /// <summary>
        /// The save directory must exist and hold no subdirectories, since GetFiles and the
        /// non-recursive Directory.Delete throw otherwise. The fields in memory are left untouched;
        /// a later Load will build new data.
        /// </summary>
        public void FactoryReset()
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath + "/" + saveDirectoryName);
            foreach (System.IO.FileInfo file in dir.GetFiles())
            {
                File.Delete(file.FullName);
            }
            Directory.Delete(Application.persistentDataPath + "/" + saveDirectoryName);
        }

        /// <summary>
        /// Region indexes go straight into regionsSaveData, so they must be below the number of
        /// imported regions.
        /// </summary>
        public bool GetRegionIntroBool(int _region)
        {
            return gameSaveData.regionsSaveData[_region].intro;
        }

        public void RegionLoss(int _region)
        {
            gameSaveData.regionsSaveData[_region].lossTimes++;
            Save();
        }

        /// <summary>
        /// Only the counter changes here. The completed flag, read by GetRegionCompleted and
        /// GetCompletedRegions, is a separate field.
        /// </summary>
        public void RegionComplete(int _region)
        {
            // To check if it's the first time completing that region for game logic reasons
            gameSaveData.regionsSaveData[_region].completedTimes++;
            Save();
        }
        public bool GetRegionCompleted(int _region)
        {
            return gameSaveData.regionsSaveData[_region].completed;
        }

        /// <summary>
        /// This is true only while completedTimes is exactly 1: after the first RegionComplete it
        /// returns true, and after the second it returns false.
        /// </summary>
        public bool GetRegionCompletedFirstTime(int _region)
        {
            if (gameSaveData.regionsSaveData[_region].completedTimes == 1)
                return true;
            return false;
        }

        public void SetCompleteRegionIntro(int _region, bool _complete)
        {
            gameSaveData.regionsSaveData[_region].intro = _complete;
            Save();
        }
        //Unlocks
        #region Unlocks

        public bool GetRythmicFeel()
        {
            return gameSaveData.rythmicFeelUnlocked;
        }  
        public bool GetDemonsLeverage()
        {
            return gameSaveData.demonsLeverageUnlocked;
        } 
        public bool GetSignalAnalyzer()
        {
            return gameSaveData.signalAnalyzerUnlocked;
        }  
        public bool GetTunnelVision()
        {
            return gameSaveData.tunnelVisionUnlocked;
        }
        public bool GetSnap()
        {
            return gameSaveData.snapUnlocked;
        }
        /// <summary>
        /// Counts regions whose completed flag is set. Announcer uses this count as the upper bound
        /// of NPC indexes.
        /// </summary>
        public int GetCompletedRegions()
        {
            int completed = 0;
            foreach (var region in gameSaveData.regionsSaveData)
            {
                if (region.completed)
                    completed++;
            }
            return completed;
        }
        /// <summary>
        /// Each lock, unlock and on/off setter below writes one flag and saves right away. Unlocked
        /// and on are stored independently of each other.
        /// </summary>
        public void UnlockRythmicFeel()
        {
            gameSaveData.rythmicFeelUnlocked = true;
            Save();
        }
        public void UnlockDemonsLeverage()
        {
            gameSaveData.demonsLeverageUnlocked = true;
            Save();
        }
        public void LockDemonsLeverage()
        {
            gameSaveData.demonsLeverageUnlocked = false;
            Save();
        }
        public void LockRythmicFeel()
        {
            gameSaveData.rythmicFeelUnlocked = false;
            Save();
        }
        public void SetRythmicFeelOnOff(bool _On)
        {
            gameSaveData.rythmicFeelOn = _On;
            Save();
        }
        public bool IsRythmicFeelOn()
        {
            return gameSaveData.rythmicFeelOn;
        }

        public void SetDemonsLeverageOnOff(bool _On)
        {
            gameSaveData.demonsLeverageOn = _On;
            Save();
        }
        public bool IsDemonsLeverageOn()
        {
            return gameSaveData.demonsLeverageOn;
        }
        /// <summary>
        /// GameManager is notified before saving, so the game reacts even if writing the file
        /// fails.
        /// </summary>
        public void UnlockSignalAnalyzer()
        {
            gameSaveData.signalAnalyzerUnlocked = true;
            GameManager.main.RefreshSignalAnalyzer();
            Save();
        }
        public void LockSignalAnalyzer()
        {
            gameSaveData.signalAnalyzerUnlocked = false;
            GameManager.main.LockSignalAnalyzer();
            Save();
        }
        public void SetSignalAnalyzerOnOff(bool _On)
        {
            gameSaveData.signalAnalyzerOn = _On;
            Save();
        }
        public bool IsSignalAnalyzerOn()
        {
            return gameSaveData.signalAnalyzerOn;
        }
        public void LockSnap()
        {
            gameSaveData.snapUnlocked = false;
            Save();
        }
        public void UnlockSnap()
        {
            gameSaveData.snapUnlocked = true;
            Save();
        }
        public void SetSnapOnOff(bool _On)
        {
            gameSaveData.snapOn = _On;
            Save();
        }
        public bool IsSnapOn()
        {
            return gameSaveData.snapOn;
        }
        public void LockTunnelVision()
        {
            gameSaveData.tunnelVisionUnlocked = false;
            Save();
        }
        public void UnlockTunnelVision()
        {
            gameSaveData.tunnelVisionUnlocked = true;
            Save();
        }
        public void SetTunnelVisionOnOff(bool _On)
        {
            gameSaveData.tunnelVisionOn = _On;
            Save();
        }
        public bool IsTunnelVisionOn()
        {
            return gameSaveData.tunnelVisionOn;
        }
        /// <summary>
        /// Counts the on flags, 0 to 5, whatever their unlock state. With rythmicFeelOn and snapOn
        /// set, it returns 2.
        /// </summary>
        public int GetUSBCount()
        {
            int activeUSBS = 0;
            if (gameSaveData.rythmicFeelOn)
            {
                activeUSBS++;
            }
            if (gameSaveData.signalAnalyzerOn)
            {
                activeUSBS++;
            }
            if (gameSaveData.demonsLeverageOn)
            {
                activeUSBS++;
            }
            if (gameSaveData.snapOn)
            {
                activeUSBS++;
            }
            if (gameSaveData.tunnelVisionOn)
            {
                activeUSBS++;
            }
            return activeUSBS;
        }
        /// <summary>
        /// Counts unlocked features, 0 to 5. Any value above 0 lets Announcer choose the system
        /// clip.
        /// </summary>
        public int GetUSBUnlockedCount()
        {
            int activeUSBS = 0;
            if (gameSaveData.rythmicFeelUnlocked)
            {
                activeUSBS++;
            }
            if (gameSaveData.signalAnalyzerUnlocked)
            {
                activeUSBS++;
            }
            if (gameSaveData.demonsLeverageUnlocked)
            {
                activeUSBS++;
            }
            if (gameSaveData.snapUnlocked)
            {
                activeUSBS++;
            }
            if (gameSaveData.tunnelVisionUnlocked)
            {
                activeUSBS++;
            }
            return activeUSBS;
        }

        /// <summary>
        /// True only when this NPC has not finished talking, its region is at 100 percent, and no
        /// earlier NPC whose region is at 100 percent is still untyped. For npcID 2, an untyped NPC
        /// 1 with region 1 at 100 gives false; once NPC 1 is typed, region 2 at 100 gives true.
        /// </summary>
        public bool GetNPCUnlockedState(int npcID)
        {
            if(!gameSaveData.npcFinishedTalking[npcID])
            {
                for (int i = 0; i < npcID; i++)
                {
                    if (!gameSaveData.npcTyped[i] && GameManager.main.GetCurRegionSatPercentageDone(i) >= 100f)
                    {
                        return false;
                    }
                }
                if (GameManager.main.GetCurRegionSatPercentageDone(npcID) >= 100f)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Statistics
        /// <summary>
        /// These forward to statistics and change only memory, so the totals reach disk on the next
        /// Save.
        /// </summary>
        public void OnMoneySpent(float _amount)
        {
            statistics.OnMoneySpent(_amount);
        }
        public void OnMoneyEarned(float _amount)
        {
            statistics.OnMoneyEarned(_amount);
        }
        public void OnDataReceived(float _amount)
        {
            statistics.OnDataDownloaded(_amount);
        }
        public void OnDataSell(float _amount)
        {
            statistics.OnDataSell(_amount);
        }
        public void RecordClick(bool _isCorrect, float _reactionTime, ColorType _color, StroopText _text, bool _flipScreen, bool _inverseControl)
        {
            statistics.RecordClick(_isCorrect, _reactionTime, _color, _text, _flipScreen, _inverseControl);
        }
        #endregion


        /// <summary>
        /// The guard makes repeat calls do nothing. On the first call, Announcer can move on to the
        /// next untyped NPC before the save.
        /// </summary>
        public void NPCTyped(int i)
        {
            if (!gameSaveData.npcTyped[i])
            {

                Debug.Log(string.Format("NPC TYPED {0}", i));
                gameSaveData.npcTyped[i] = true;
                Announcer.main.Refresh(GameManager.main.curSelectedRegion);
                Save();
            }
        }
        /// <summary>
        /// EnterTyping runs on every call and before Refresh, so isTypingDB is already set when
        /// Refresh decides whether to play. The discovery flag and the save happen only on the
        /// first call.
        /// </summary>
        public void DBDiscovered()
        {
            Announcer.main.EnterTyping();
            if (!gameSaveData.databaseDiscovered)
            {
                Debug.Log("DATABASE DISCOVERED");
                gameSaveData.databaseDiscovered = true;
                Announcer.main.Refresh(GameManager.main.curSelectedRegion);
                Save();
            }
        }
        public bool IsDatabaseDiscovered()
        {
            return gameSaveData.databaseDiscovered;
        }
        public void SettingDiscovered()
        {
            if (!gameSaveData.settingsDiscovered)
            {
                Debug.Log("Settings DISCOVERED");
                gameSaveData.settingsDiscovered = true;
                Announcer.main.Refresh(GameManager.main.curSelectedRegion);
                Save();
            }
        }
        /// <summary>
        /// Only the menu is refreshed here; the stats flag plays no part in Announcer's clip
        /// choice.
        /// </summary>
        public void StatsDiscovered()
        {
            if (!gameSaveData.statDiscovered)
            {
                Debug.Log("STATS DISCOVERED");
                gameSaveData.statDiscovered = true;
                MenuManager.main.Refresh();
                Save();
            }
        }
        /// <summary>
        /// SysDiscovered sets no flag in its log line, unlike the others, but otherwise follows the
        /// same guard, refresh and save pattern.
        /// </summary>
        public void SysDiscovered()
        {
            if (!gameSaveData.sysDiscovered)
            {
                gameSaveData.sysDiscovered = true;
                Announcer.main.Refresh(GameManager.main.curSelectedRegion);
                MenuManager.main.Refresh();
                Save();
            }
        }
        public void SellDiscovered()
        {
            if (!gameSaveData.sellDiscovered)
            {
                Debug.Log("Sell DISCOVERED");
                gameSaveData.sellDiscovered = true;
                Announcer.main.Refresh(GameManager.main.curSelectedRegion);
                MenuManager.main.Refresh();
                Save();
            }
        }
        public bool IsSellDiscovered()
        {
            return gameSaveData.sellDiscovered;
        }
        public void BuyDiscovered()
        {
            if (!gameSaveData.buyDiscovered)
            {
                Debug.Log("Buy DISCOVERED");
                gameSaveData.buyDiscovered = true;
                Announcer.main.Refresh(GameManager.main.curSelectedRegion);
                MenuManager.main.Refresh();
                Save();
            }
        }

        /// <summary>
        /// There is no guard, so every call saves. Once set, GetNPCUnlockedState returns false for
        /// this NPC.
        /// </summary>
        public void FinishedTalkingWithNPC(int i)
        {
            gameSaveData.npcFinishedTalking[i] = true;
            Save();
        }
    }
    /// <summary>
    /// This is the root object that is written to and read from the JSON file.
    /// </summary>
    [Serializable]
    public class SaveData
    {
        public string savedTime;
        public SettingsSaveData settingsData;
        public GameSaveData gameSaveData;//serve per aggiungere i valori che bisogna salvare dalla classe di riferimento che contiene gli script del gioco
        public Statistics statistics;

        /// <summary>
        /// The parameterless constructor creates default settings; a fresh game gets its settings
        /// here, since Save reuses saveData.settingsData.
        /// </summary>
        public SaveData()
        {
            settingsData = new SettingsSaveData();
        }
        public SaveData(DateTime _savedTime, SettingsSaveData _settingsData, GameSaveData _gameSaveData, Statistics _statistics)
        {
            // The time is kept as a string from DateTime.ToString, so its format follows the
            // current culture; Load only logs it.
            savedTime = _savedTime.ToString();
            settingsData = _settingsData;
            gameSaveData = _gameSaveData;
            statistics = _statistics;
        }
    }
    /// <summary>
    /// Field initializers run first, then the constructor body. After new SettingsSaveData(),
    /// systemShortcut is 2 and settingsShortcut is 1, while the four-argument constructor keeps the
    /// initializer values 1 and 2.
    /// </summary>
    [Serializable]
    public class SettingsSaveData
    {
        public bool windowed;
        public int quality = 3;
        /// <summary>
        /// Audio and music are steps that Load multiplies by 0.2.
        /// </summary>
        public int audio = 5;
        public int music = 5;
        public int width = 1920;
        public int height = 1080;
        public int refreshRate = 60;

        public int sellShortcut = 28;
        public int systemShortcut = 1;
        public int settingsShortcut = 2;

        public SettingsSaveData()
        {
            quality = 3;
            audio = 5;
            music = 5;
            windowed = false;
            systemShortcut = 2;
            settingsShortcut = 1;
        }

        public SettingsSaveData(int _quality, int _audio, int _music, bool _windowed)
        {
            quality = _quality;
            audio = _audio;
            music = _music;
            windowed = _windowed;
        }
    }
    [Serializable]
    public class GameSaveData
    {
        /// <summary>
        /// The list follows the imported region order; code indexes it by region number.
        /// </summary>
        public List<RegionSaveData> regionsSaveData = new List<RegionSaveData>();
        //Skills
        public int rfLevel = 1;
        public int dlLevel = 1;
        public int tvLevel = 1;
        public int drones = 1;

        public bool rythmicFeelUnlocked;
        public bool rythmicFeelOn;
        public bool signalAnalyzerUnlocked;
        public bool signalAnalyzerOn;
        public bool tunnelVisionUnlocked;
        public bool tunnelVisionOn;
        public bool snapUnlocked;
        public bool snapOn;
        public bool demonsLeverageUnlocked;
        public bool demonsLeverageOn;

        public float dataTB;
        public float money;
        public int droneLevel;

        //GameProgression
        public bool[] npcTyped = new bool[5];
        /// <summary>
        /// Both NPC arrays hold 5 slots, and NPC indexes go straight into them, so they must stay
        /// below 5.
        /// </summary>
        public bool[] npcFinishedTalking = new bool[5];
        public bool databaseDiscovered;
        public bool sysDiscovered;
        public bool sellDiscovered;
        public bool buyDiscovered;
        public bool settingsDiscovered;
        public bool statDiscovered;
        public int selectedRegion;

        public GameSaveData()
        {
            rfLevel = 1;
            dlLevel = 1;
            tvLevel = 1;
            drones = 1;
            droneLevel = 0;
        }

        /// <summary>
        /// This counts the same thing as SaveLoadManager.GetCompletedRegions, but works directly on
        /// this object.
        /// </summary>
        public int GetCompletedRegions()
        {
            int completed = 0;
            foreach (var region in regionsSaveData)
            {
                if (region.completed)
                    completed++;
            }
            return completed;
        }
    }
    [Serializable]
    public class RegionSaveData
    {
        public bool completed;
        public bool intro;
        public int completedTimes;
        public int lossTimes;
        public List<CountrySaveData> countriesSaveData = new List<CountrySaveData>();

        public RegionSaveData()
        {
        }
        /// <summary>
        /// Sums only positive da values: satellites at 30, 0 and -5 give 30.
        /// </summary>
        public float DataLeft()
        {
            float dataLeft = 0;
            foreach (var country in countriesSaveData)
            {
                foreach (var sat in country.sattelitesSaveData)
                {
                    if (sat.da > 0)
                        dataLeft += sat.da;
                }

            }
            return dataLeft;
        }
    }
    [Serializable]
    public class CountrySaveData
    {
        public bool completed;
        public bool decrypted;
        public List<SatteliteSaveData> sattelitesSaveData = new List<SatteliteSaveData>();
        public CountrySaveData()
        {
        }
        /// <summary>
        /// A satellite counts here when Maxed returns true, meaning its da is exactly 0.
        /// </summary>
        public int GetCompletedSats()
        {
            int completed = 0;
            foreach (SatteliteSaveData sat in sattelitesSaveData)
            {
                if (sat.Maxed())
                    completed++;
            }
            return completed;
        }
        /// <summary>
        /// Counts satellites whose d flag is set.
        /// </summary>
        public int GetDecryptedSats()
        {
            int decrypted = 0;
            foreach (SatteliteSaveData sat in sattelitesSaveData)
            {
                if (sat.d)
                    decrypted++;
            }
            return decrypted;
        }
        /// <summary>
        /// When the country is completed, every satellite counts. Otherwise, with 3 decrypted it
        /// returns 2, and with 0 decrypted it returns 0.
        /// </summary>
        public int GetDoneSats()
        {
            if (completed) return sattelitesSaveData.Count;
            int decrypted = 0;
            foreach (SatteliteSaveData sat in sattelitesSaveData)
            {
                if (sat.d)
                    decrypted++;
            }
            if (decrypted > 0) decrypted--; // The last sat decrypted is the one being done, the others are done
            return decrypted;
        }
    }
    [Serializable]
    public class SatteliteSaveData
    {
        public bool d = false;
        public float da = 0;
        public float dd = -1;// down/bouncittata data max, a fine mano metto meno 1
        public List<SatRun> r = new List<SatRun>(); //saturitons runs data
        public SatteliteSaveData() { }
        /// <summary>
        /// da starts at the value given here, the region's satMaxData in InitializeGameData.
        /// </summary>
        public SatteliteSaveData(float _data)
        {
            da = _data;
        }
        /// <summary>
        /// Maxed uses exact equality: da must reach precisely 0. A value of 0.001 or any negative
        /// value returns false.
        /// </summary>
        public bool Maxed()
        {
            if (da == 0)
                return true;
            return false;
        }
    }
    [Serializable]
    public class SatRun
    {
        public int d;
        public float s;
        public SatRun() { }
        /// <summary>
        /// The constructor stores the drone count in d and the signal in s.
        /// </summary>
        public SatRun(int _drones, float _signal)
        {
            d = _drones;
            s = _signal;
        }
    }
}
