/// <summary>
/// Serializable record holding five string fields that describe one satellite.
/// </summary>
[System.Serializable]
public class SatelliteItem
{
    public string sRegion;
    public string sCountry;
    public string sName;
    public string sCollected;
    public string sSaveID;
}
