/*
 * Loads a region's satellite list from a CSV text asset, keeps a queue of the satellites not yet
 * collected, and shows them one at a time with a per-country progress bar. InitializeRegion fills
 * the queue lists and listOfSatellites from the file. A coroutine then merges the saved
 * PlayerPrefs state by index, drops collected entries from the queue and shows the first satellite
 * through GetNext. SATCorrect holds the shown satellite in listTempOfCollectedSatellites until
 * CollectAllSatellitesInMemory marks those entries collected and saves them, while SATFailed drops
 * them instead. The three private queue lists are parallel and must keep the same length and
 * order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using System.IO;

public class GSCSVImporter : MonoBehaviour
{

    public TextMeshPro txtTimer;
    public TextMeshPro txtDebug;
    public float fTotalScore;
    public string sLastCountry;
    public GameObject goBar;
    public TextMeshPro txtBarPercentage;
    public TextMeshPro txtSatelliteCountry;
    public TextMeshPro txtSatelliteName;
    /// <summary>
    /// Built fresh by GetNext for the satellite being shown; SATCorrect adds this same object to
    /// the pending list.
    /// </summary>
    public SatelliteItem satteliteCurrentSatellite;
    /// <summary>
    /// Holds "name,country,region" for the satellite being shown, as GetNext returns it.
    /// </summary>
    public string sCurrentSatelliteData;
    public string sRegionSelected;
    /// <summary>
    /// Satellites answered correctly since the last commit or failure; they count as collected only
    /// after CollectAllSatellitesInMemory runs.
    /// </summary>
    public List<SatelliteItem> listTempOfCollectedSatellites;
    /// <summary>
    /// Every row of the loaded file, in file order; the index of each row is also the suffix of its
    /// save key.
    /// </summary>
    public List<SatelliteItem> listOfSatellites;
    public int currentData;
    /// <summary>
    /// Queue of satellites still to show, with its head at index 0, kept parallel with the country
    /// and region lists below.
    /// </summary>
    private List<string> ListNameOfSatellite;
    private List<string> ListNameOfCountry;
    private List<string> ListNameOfRegion;
    // Use this for initialization
    void Start()
    {
        listOfSatellites = new List<SatelliteItem>();
        ListNameOfSatellite = new List<string>();
        ListNameOfCountry = new List<string>();
        ListNameOfRegion = new List<string>();
        // GetFloat returns 0 when no score has been saved yet.
        fTotalScore = PlayerPrefs.GetFloat("fTotalScore");
    }


    public int SatelliteTotal()
    {
        return listOfSatellites.Count;
    }


    /// <summary>
    /// Counts the loaded satellites whose country equals sCountry without regard to case, collected
    /// or not.
    /// </summary>
    public int TotalSatelliteTotalForSpecificCountry(string sCountry)
    {
        int nTotal = 0;
        for (int i = 0; i < listOfSatellites.Count; i++)
        {
            if (listOfSatellites[i].sCountry.ToLower() == sCountry.ToLower())
            {
                nTotal = nTotal + 1;
            }
        }
        return nTotal;
    }


    /// <summary>
    /// Returns one "name,collected" string per satellite of that country, in file order, where
    /// collected is the stored flag text such as "true" or "false".
    /// </summary>
    public string[] SatelliteTotalForSpecificCountryWithStatus(string sCountry)
    {
        List<string> listReturn = new List<string>();
        for (int i = 0; i < listOfSatellites.Count; i++)
        {
            if (listOfSatellites[i].sCountry.ToLower() == sCountry.ToLower())
            {
                string sString = "0,0";
                sString = listOfSatellites[i].sName + "," + listOfSatellites[i].sCollected;
                listReturn.Add(sString);
            }
        }
        string[] arrReturn = listReturn.ToArray();
        return arrReturn;
    }

    /// <summary>
    /// Gives the percent of the country's satellites now held in the pending list, truncated: 2
    /// pending of 3 gives (int)66.67 = 66, returned as "66%". Satellites already marked collected
    /// do not count.
    /// </summary>
    public string GetTotalTempSatellitesFoundForCountry(string sCountryName)
    {
        string[] arrSats = SatelliteTotalForSpecificCountryWithStatus(sCountryName);
        var total = arrSats.Length;

        int nCollected = 0;
        for (int i = 0; i < listTempOfCollectedSatellites.Count; i++)
        {
            if (listTempOfCollectedSatellites[i].sCountry.ToLower() == sCountryName.ToLower())
            {
                nCollected++;
            }
        }
        int nPercent = (int)(((float)nCollected / (float)total) * 100f);
        return nPercent + "%";
    }
    /// <summary>
    /// Maps the same ratio linearly onto the bar's X scale range 0.15 to 0.51: 1 of 4 gives 0.25 *
    /// 0.36 + 0.15 = 0.24, none gives 0.15 and all gives 0.51.
    /// </summary>
    public float GetTotalTempSatellitesFoundForCountryV2(string sCountryName)
    {
        string[] arrSats = SatelliteTotalForSpecificCountryWithStatus(sCountryName);
        var total = arrSats.Length;

        int nCollected = 0;
        for (int i = 0; i < listTempOfCollectedSatellites.Count; i++)
        {
            if (listTempOfCollectedSatellites[i].sCountry.ToLower() == sCountryName.ToLower())
            {
                nCollected++;
            }
        }
        float fNum = (((float)nCollected / (float)total));

        var min = 0.15f;
        var max = 0.51f;
    
        var clampedValue = fNum * (max - min) + min;
        return clampedValue;

    }

    /// <summary>
    /// Reads the stored int under "currentData", which is 0 when the key is missing; the
    /// currentData field is not touched.
    /// </summary>
    public int Get_LifetimeCurrentData()
    {
        return PlayerPrefs.GetInt("currentData");
    }


    public int CurrentTotalCollected()
    {
        return listTempOfCollectedSatellites.Count;
    }

    public void Set_LifetimeCurrentData(int nValueToSave)
    {
        PlayerPrefs.SetInt("currentData", nValueToSave);
    }

    /// <summary>
    /// Marks each pending satellite collected by matching its name against listOfSatellites. Only
    /// the first match counts, so duplicate names always mark the earliest row. It then empties the
    /// pending list and writes all rows and the score. The returned count is taken before the loop
    /// and includes entries that found no match.
    /// </summary>
    public int CollectAllSatellitesInMemory()
    {
        int nTotalSatellitesSaved = listTempOfCollectedSatellites.Count;
        for (int i = 0; i < listTempOfCollectedSatellites.Count; i++)
        {
            for (int j = 0; j < listOfSatellites.Count; j++)
            {
                if (listTempOfCollectedSatellites[i].sName == listOfSatellites[j].sName)
                {
                    listOfSatellites[j].sCollected = "true";
                    break;
                }
            }
        }

        listTempOfCollectedSatellites.Clear();
        SaveAllSatelliteData();

        return nTotalSatellitesSaved;
    }



    /// <summary>
    /// Call this before the next GetNext replaces satteliteCurrentSatellite; nothing stops the same
    /// satellite from being added twice.
    /// </summary>
    public void SATCorrect()
    {
        listTempOfCollectedSatellites.Add(satteliteCurrentSatellite);
    }
    /// <summary>
    /// Discards every pending satellite, not just the current one, so nothing since the last commit
    /// gets saved.
    /// </summary>
    public void SATFailed()
    {
        listTempOfCollectedSatellites.Clear();
    }

    /// <summary>
    /// Writes each satellite as "region,country,name,collected,saveID". A field that contains a
    /// comma would shift the columns that LoadAllSatelliteData reads back.
    /// </summary>
    public void SaveAllSatelliteData()
    {
        PlayerPrefs.SetFloat("fTotalScore", fTotalScore);
        for (int i = 0; i < listOfSatellites.Count; i++)
        {

            string sItemToSave = listOfSatellites[i].sRegion + "," + listOfSatellites[i].sCountry + "," +
                                 listOfSatellites[i].sName + "," + listOfSatellites[i].sCollected + "," + listOfSatellites[i].sSaveID;

            // Keys are "sat" plus the region key and the list index. LoadAllSatelliteData reads them
            // back by the same index, so saved data only lines up while the file keeps its row order.
            PlayerPrefs.SetString("sat" + sRegionSelected.ToLower() + i, sItemToSave);

        }

    }

    public void DeleteAllSatelliteData()
    {
        // This clears only the selected region's keys 0 to 3499. A region with more rows keeps its
        // later keys.
        for (int i = 0; i < 3500; i++)
        {
            // LoadAllSatelliteData treats an empty string as no save and keeps the file's row as
            // it is.
            PlayerPrefs.SetString("sat" + sRegionSelected.ToLower() + i, "");

        }
    }

    /// <summary>
    /// Overwrites each row with its saved copy when the key holds a non-empty string, and the saved
    /// sSaveID replaces the one drawn at load. A saved string with fewer than five comma fields
    /// throws.
    /// </summary>
    public void LoadAllSatelliteData()
    {
        for (int i = 0; i < listOfSatellites.Count; i++)
        {
            string sItemFromSave = PlayerPrefs.GetString("sat" + sRegionSelected.ToLower() + i);
            if (sItemFromSave != null && sItemFromSave.Length > 0)
            {
                string[] arrStrings = sItemFromSave.Split(',');
                listOfSatellites[i].sRegion = arrStrings[0];
                listOfSatellites[i].sCountry = arrStrings[1];
                listOfSatellites[i].sName = arrStrings[2];
                listOfSatellites[i].sCollected = arrStrings[3];
                listOfSatellites[i].sSaveID = arrStrings[4];
            }
        }

        // Saved flags must be applied before SetupGetNext, because it takes the satellites flagged
        // "true" out of the queue.
        SetupGetNext();
        // Shows the first uncollected satellite; its return value, which may be "region_done", is
        // dropped here.
        GetNext();
    }


    /// <summary>
    /// Deletes every PlayerPrefs key, including the score, currentData and the objective flags kept
    /// there.
    /// </summary>
    public void FactoryReset()
    {
        PlayerPrefs.DeleteAll();
    }

    /// <summary>
    /// Region keys are matched without regard to case. An unknown key leaves all lists empty, so
    /// the later GetNext returns "region_done".
    /// </summary>
    public void InitializeRegion(string sRegion)
    {
        sRegionSelected = sRegion;

        ListNameOfSatellite.Clear();
        ListNameOfCountry.Clear();
        ListNameOfRegion.Clear();
        listOfSatellites.Clear();

        if (sRegion.ToLower() == "stormthestratosphere")
        {
            SetRegionSTORMTHESTRATOSPHERE();
        }
        else if (sRegion.ToLower() == "europeanskies")
        {
            SetRegionEUROPEANSKIES();
        }
        else if (sRegion.ToLower() == "silkroad")
        {
            SetRegionSILKROAD();
        }
        else if (sRegion.ToLower() == "free")
        {
            SetRegionFREE();
        }
        else if (sRegion.ToLower() == "sts_op")
        {
            SetRegion_sts_op();
        }
        else if (sRegion.ToLower() == "es_op")
        {
            SetRegion_es_op();
        }
        else if (sRegion.ToLower() == "sr_op")
        {
            SetRegion_sr_op();
        }
        else if (sRegion.ToLower() == "f_op")
        {
            SetRegion_f_op();
        }

        // Saved state is merged 0.1 s later on a coroutine. Until then listOfSatellites holds the
        // file's rows all marked "false", and nothing is shown.
        StartCoroutine(LoadCollectedData());
    }
    IEnumerator LoadCollectedData()
    {
        yield return new WaitForSeconds(0.1f);
        LoadAllSatelliteData();
    }

    /// <summary>
    /// Each SetRegion method loads one fixed file. The name is cut to its base name for
    /// Resources.Load, so "sts_op.csv" loads the text asset "sts_op".
    /// </summary>
    void SetRegion_sts_op()
    {
        string sFilePath = "sts_op.csv";
        LoadDataFromFile(sFilePath);
    }
    void SetRegion_es_op()
    {
        string sFilePath = "es_op.csv";
        LoadDataFromFile(sFilePath);
    }
    void SetRegion_sr_op()
    {
        string sFilePath = "sr_op.csv";
        LoadDataFromFile(sFilePath);
    }

    void SetRegion_f_op()
    {
        string sFilePath = "f_op.csv";
        LoadDataFromFile(sFilePath);
    }

    void SetRegionSILKROAD()
    {
        string sFilePath = "silkroad.csv";
        LoadDataFromFile(sFilePath);
    }

    void SetRegionSTORMTHESTRATOSPHERE()
    {
        string sFilePath = "stormthestratosphere.csv";
        LoadDataFromFile(sFilePath);
    }

    void SetRegionEUROPEANSKIES()
    {
        string sFilePath = "europeanskies.csv";
        LoadDataFromFile(sFilePath);
    }

    void SetRegionFREE()
    {
        string sFilePath = "free.csv";
        LoadDataFromFile(sFilePath);
    }


    //delete methods
    void SetRegionSILKROADWithDelete()
    {
        string sFilePath = "silkroad.csv";
        LoadDataFromFileWithDelete(sFilePath);
    }

    void SetRegionSTORMTHESTRATOSPHEREWithDelete()
    {
        string sFilePath = "stormthestratosphere.csv";
        LoadDataFromFileWithDelete(sFilePath);
    }

    void SetRegionEuropeWithDelete()
    {
        string sFilePath = "europeanskies.csv";
        LoadDataFromFileWithDelete(sFilePath);
    }

    void SetRegionFREEWithDelete()
    {
        string sFilePath = "free.csv";
        LoadDataFromFileWithDelete(sFilePath);
    }


    /// <summary>
    /// Behaves exactly like GetNext, including adding the timer value to the score.
    /// </summary>
    public string SaveGetNext()
    {
        return GetNext();
    }

    /// <summary>
    /// Drops the queue head from all three lists together, and does nothing when the queue is
    /// empty.
    /// </summary>
    public void RemoveNext()
    {
        if (ListNameOfSatellite.Count > 0)
        {
            ListNameOfSatellite.RemoveAt(0);
            ListNameOfCountry.RemoveAt(0);
            ListNameOfRegion.RemoveAt(0);
        }
    }

    /// <summary>
    /// Needs the queue still full and in listOfSatellites order; once GetNext has popped any entry,
    /// the indexes no longer match.
    /// </summary>
    public void SetupGetNext()
    {
        // Removes each collected satellite from the queue at its own place, from the back so the
        // indexes ahead stay valid. The queue still lines up with listOfSatellites, in file order.
        for (int i = listOfSatellites.Count - 1; i >= 0; i--)
        {
            if (listOfSatellites[i].sCollected == "true")
            {
                ListNameOfSatellite.RemoveAt(i);
                ListNameOfCountry.RemoveAt(i);
                ListNameOfRegion.RemoveAt(i);
            }
        }
    }


    /// <summary>
    /// Adds the number in txtTimer to the score on every call, even when the queue is empty, and
    /// float.Parse throws if that text is not a number. With satellites left, it builds a new
    /// SatelliteItem for the head with a fresh random sSaveID, shows its names and bar, pops it and
    /// returns "name,country,region". Otherwise it returns "region_done".
    /// </summary>
    public string GetNext()
    {
        //adding score
        fTotalScore = fTotalScore + float.Parse(txtTimer.text);

        if (ListNameOfSatellite.Count > 0)
        {
            bool bAnimate = false;
            // Animates only when the country changes from a previous non-empty one, so the first
            // satellite shown while sLastCountry is "" never animates.
            if (sLastCountry != ListNameOfCountry[0] && sLastCountry != "")
                bAnimate = true;

            sLastCountry = ListNameOfCountry[0];
            sCurrentSatelliteData = ListNameOfSatellite[0] + "," + ListNameOfCountry[0] + "," + ListNameOfRegion[0];
            satteliteCurrentSatellite = new SatelliteItem();
            satteliteCurrentSatellite.sName = ListNameOfSatellite[0];
            satteliteCurrentSatellite.sCountry = ListNameOfCountry[0];
            satteliteCurrentSatellite.sRegion = ListNameOfRegion[0];
            satteliteCurrentSatellite.sCollected = "false";
            satteliteCurrentSatellite.sSaveID = ListNameOfCountry[0] + "_" + ListNameOfRegion[0] + "_" + UnityEngine.Random.Range(0, 900).ToString() + "_" + ListNameOfSatellite[0];

            txtSatelliteCountry.text = ListNameOfCountry[0];
            txtSatelliteName.text = ListNameOfSatellite[0];

            // Both values are for the new head's country. Pending entries from an earlier country
            // do not count, so a new country usually starts at 0% and scale 0.15.
            string sPercent = GetTotalTempSatellitesFoundForCountry(ListNameOfCountry[0]);
            float fNum = GetTotalTempSatellitesFoundForCountryV2(ListNameOfCountry[0]);

            if (bAnimate)
            {
                // On a country change the bar first shows full, where 0.51 is the top of the V2
                // range, with "100%". DelayAndShowFullBarValue then resets it to empty.
                goBar.transform.localScale = new Vector3(0.51f, 0.0581629f, 1.28216f);
                txtBarPercentage.text = "100%";
                StartCoroutine(DelayAndShowFullBarValue());
            }
            else
            {
                goBar.transform.localScale = new Vector3(fNum, 0.0581629f, 1.28216f);
                txtBarPercentage.text = sPercent;
            }


            // The head is popped only after it has been read into the fields above.
            RemoveNext();
        }
        else
        {
            return "region_done";
        }
        return sCurrentSatelliteData;
    }

    public void SatOp(string sSatOpInt)
    {
    }

    /// <summary>
    /// Matches spaced names such as "silk road" rather than InitializeRegion's keys, and stores
    /// that spaced name in sRegionSelected. The load that follows therefore uses save keys like
    /// "satsilk road0", not the ones InitializeRegion writes.
    /// </summary>
    void DeleteRegion(string sRegion)
    {
        sRegionSelected = sRegion;

        ListNameOfSatellite.Clear();
        ListNameOfCountry.Clear();
        ListNameOfRegion.Clear();
        listOfSatellites.Clear();

        if (sRegion.ToLower() == "silk road")
        {
            SetRegionSILKROADWithDelete();
        }
        else if (sRegion.ToLower() == "storm the stratosphere")
        {
            SetRegionSTORMTHESTRATOSPHEREWithDelete();
        }
        else if (sRegion.ToLower() == "european skies")
        {
            SetRegionEuropeWithDelete();
        }
        else if (sRegion.ToLower() == "free")
        {
            SetRegionFREEWithDelete();
        }

        StartCoroutine(LoadCollectedData());
    }

    /// <summary>
    /// After 0.3 s this shows the bar full again with "0%", then tweens its X scale down to 0.15
    /// over 0.3 s; 0.15 is the bottom of the V2 range.
    /// </summary>
    IEnumerator DelayAndShowFullBarValue()
    {
        yield return new WaitForSeconds(0.3f);
        goBar.transform.localScale = new Vector3(0.51f, 0.0581629f, 1.28216f);
        txtBarPercentage.text = "0%";
        goBar.transform.DOScaleX(0.15f, 0.3f);
    }

    /// <summary>
    /// Discards the header line, then reads one row per line: column 0 is the name, column 1 the
    /// country and column 2 the region, and later columns are ignored. Fields are split on every
    /// comma with no quote handling, and a row with fewer than three fields throws. Each row goes
    /// into the queue lists and into listOfSatellites as uncollected, with sSaveID
    /// "country_region_N_name", where N is a random int from 0 to 899.
    /// </summary>
    private void LoadDataFromFile(string sFilePath)
    {

        // Data files are loaded from Resources (packed in a built player) and read as ISO-8859-1
        // text. Their place under Application.dataPath is shown in txtDebug.
        string directory = Application.dataPath + "/Resources/";
        txtDebug.text = directory + sFilePath;
        using StreamReader streamReader = new StreamReader(new MemoryStream(Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension(sFilePath)).bytes), System.Text.Encoding.GetEncoding("iso-8859-1"));
        // This only moves past the header; the split fields are not used.
        foreach (var item in streamReader.ReadLine().Split(','))
        {

        }
        while (!streamReader.EndOfStream)
        {
            string[] csvData = streamReader.ReadLine().Split(',');
            ListNameOfSatellite.Add(csvData[0]);
            ListNameOfCountry.Add(csvData[1]);
            ListNameOfRegion.Add(csvData[2]);

            SatelliteItem itemToAdd = new SatelliteItem();
            itemToAdd.sCountry = csvData[1];
            itemToAdd.sRegion = csvData[2];
            itemToAdd.sName = csvData[0];
            itemToAdd.sCollected = "false";
            itemToAdd.sSaveID = itemToAdd.sCountry + "_" + itemToAdd.sRegion + "_" + UnityEngine.Random.Range(0,900).ToString() + "_" + itemToAdd.sName;

            listOfSatellites.Add(itemToAdd);


        }
        // Moves every entry from the front of the queue lists to temp lists, then copies them
        // back. The queue ends in file order and still lines up with listOfSatellites by index.
        List<string> ListNameOfSatelliteTemp = new List<string>();
        List<string> ListNameOfCountryTemp = new List<string>();
        List<string> ListNameOfRegionTemp = new List<string>();

        int nCountSats = ListNameOfSatellite.Count;

        for (int i = 0; i < nCountSats; i++)
        {
            int nn = 0;
            string sLast1 = ListNameOfSatellite[nn];
            ListNameOfSatelliteTemp.Add(sLast1);
            ListNameOfSatellite.RemoveAt(nn);

            string sLast2 = ListNameOfCountry[nn];
            ListNameOfCountryTemp.Add(sLast2);
            ListNameOfCountry.RemoveAt(nn);

            string sLast3 = ListNameOfRegion[nn];
            ListNameOfRegionTemp.Add(sLast3);
            ListNameOfRegion.RemoveAt(nn);
        }

        ListNameOfSatellite.Clear();
        for (int i = 0; i < ListNameOfSatelliteTemp.Count; i++)
        {
            ListNameOfSatellite.Add(ListNameOfSatelliteTemp[i]);
        }
        ListNameOfCountry.Clear();
        for (int i = 0; i < ListNameOfCountryTemp.Count; i++)
        {
            ListNameOfCountry.Add(ListNameOfCountryTemp[i]);
        }
        ListNameOfRegion.Clear();
        for (int i = 0; i < ListNameOfRegionTemp.Count; i++)
        {
            ListNameOfRegion.Add(ListNameOfRegionTemp[i]);
        }


    }
    /// <summary>
    /// Reads the file exactly as LoadDataFromFile does; nothing here deletes saved data.
    /// </summary>
    private void LoadDataFromFileWithDelete(string sFilePath)
    {

        string directory = Application.dataPath + "/Resources/";
        txtDebug.text = directory + sFilePath;
        using StreamReader streamReader = new StreamReader(new MemoryStream(Resources.Load<TextAsset>(Path.GetFileNameWithoutExtension(sFilePath)).bytes), System.Text.Encoding.GetEncoding("iso-8859-1"));
        foreach (var item in streamReader.ReadLine().Split(','))
        {

        }
        while (!streamReader.EndOfStream)
        {
            string[] csvData = streamReader.ReadLine().Split(',');
            ListNameOfSatellite.Add(csvData[0]);
            ListNameOfCountry.Add(csvData[1]);
            ListNameOfRegion.Add(csvData[2]);

            SatelliteItem itemToAdd = new SatelliteItem();
            itemToAdd.sCountry = csvData[1];
            itemToAdd.sRegion = csvData[2];
            itemToAdd.sName = csvData[0];
            itemToAdd.sCollected = "false";
            itemToAdd.sSaveID = itemToAdd.sCountry + "_" + itemToAdd.sRegion + "_" + UnityEngine.Random.Range(0, 900).ToString() + "_" + itemToAdd.sName;
            listOfSatellites.Add(itemToAdd);
        }
        List<string> ListNameOfSatelliteTemp = new List<string>();
        List<string> ListNameOfCountryTemp = new List<string>();
        List<string> ListNameOfRegionTemp = new List<string>();

        int nCountSats = ListNameOfSatellite.Count;

        for (int i = 0; i < nCountSats; i++)
        {
            int nn = 0;
            string sLast1 = ListNameOfSatellite[nn];
            ListNameOfSatelliteTemp.Add(sLast1);
            ListNameOfSatellite.RemoveAt(nn);

            string sLast2 = ListNameOfCountry[nn];
            ListNameOfCountryTemp.Add(sLast2);
            ListNameOfCountry.RemoveAt(nn);

            string sLast3 = ListNameOfRegion[nn];
            ListNameOfRegionTemp.Add(sLast3);
            ListNameOfRegion.RemoveAt(nn);
        }

        ListNameOfSatellite.Clear();
        for (int i = 0; i < ListNameOfSatelliteTemp.Count; i++)
        {
            ListNameOfSatellite.Add(ListNameOfSatelliteTemp[i]);
        }
        ListNameOfCountry.Clear();
        for (int i = 0; i < ListNameOfCountryTemp.Count; i++)
        {
            ListNameOfCountry.Add(ListNameOfCountryTemp[i]);
        }
        ListNameOfRegion.Clear();
        for (int i = 0; i < ListNameOfRegionTemp.Count; i++)
        {
            ListNameOfRegion.Add(ListNameOfRegionTemp[i]);
        }


    }

    // Update is called once per frame
    void Update()
    {
        // Pressing S commits the pending satellites to the save.
        if (Input.GetKeyDown(KeyCode.S))
        {
            CollectAllSatellitesInMemory();
        }

    }
}
