/*
 * At Start, splits totalDroneNeeded and totalZB across totalBuyLimit purchases in proportion to
 * the square of each purchase's number, storing one text line per purchase in dronesPerBuy and
 * logging a summary.
 */
using System.Collections.Generic;
using UnityEngine;

public class DroneCalculatorTest : MonoBehaviour
{
    public List<string> dronesPerBuy = new List<string>();
    public float totalZB;
    public int totalDroneNeeded;
    public int totalSats;
    public int totalBuyLimit;
    // Start is called before the first frame update
    void Start()
    {
        CalculateDronesPerBuy();
    }

    void CalculateDronesPerBuy()
    {
        int totalBaseN = 0;
        float totalDataReq = 0;
        int totalDrones = 0;
        string _total = "";
        
        for (int i = 0; i < totalBuyLimit; i++)
        {
            totalBaseN += ((i + 1) * (i + 1));
        }

        // Integer division: 100 drones over a limit of 3 (1 + 4 + 9 = 14) gives 7 per unit, so
        // purchases get 7, 28 and 63, 98 in all; a limit of 0 throws.
        float baseN = totalDroneNeeded / totalBaseN;
        float baseData = totalZB / totalBaseN;

        for (int i = 0; i < totalBuyLimit; i++)
        {
            int dronesPerBuyN = (i +1) * (i + 1) * (int)(baseN);
            float dataReq = (i + 1) * (i + 1) * baseData * 1024;
            dronesPerBuy.Add($"Drones_To_Buy: {dronesPerBuyN}, Data Equivalent: {dataReq}PB");
            totalDrones += dronesPerBuyN;
            totalDataReq += dataReq;
            _total += $"{i+1}.Drones_To_Buy: {dronesPerBuyN}, Data Equivalent: {dataReq}PB\n";
        }

        _total += $"Total drones: {totalDrones} drones, Total Data: {totalDataReq/1024}ZB";
        
        Debug.Log(_total);
    }
}
