/*
 * CalculateDownload scores a new run against the runs already stored in runs, then adds it to
 * them.
 */
using System.Collections.Generic;
using LanvoLix;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class NewSignalTest : MonoBehaviour
{
    public List<SatRun> runs = new List<SatRun>();
    public float maxSignal;
    public float curSignal;
    public float maxTime;
    public float curSatData;
    public int amountOfDrones;
    public float droneDataRate;

    [Header("Test values")] 
    public float amountDownloaded;
    
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
       
    }


    public float CalculateDownload(SatRun _satRun)
    {
        float _curSignBoost = 0;
        // For each i below _satRun.d, finds the largest s among stored runs whose d exceeds i and
        // counts only the excess: with a stored run (d 2, s 5), a new run (d 3, s 8) and
        // droneDataRate 2, i = 0 and 1 add 6 each and i = 2 adds 16, giving 28.
        for (int i = 0; i < _satRun.d; i++)
        {
            float _maxSatSignalOnDay = 0;
            foreach (SatRun _sr in runs)
            {
                //If run has already been performed
                if (_sr.d > i)
                {
                    if (_maxSatSignalOnDay < _sr.s)
                    {
                        _maxSatSignalOnDay = _sr.s;
                    }
                }
            }

            float _diff = _satRun.s - _maxSatSignalOnDay;
            _curSignBoost += _diff > 0 ? _diff * droneDataRate : 0;
        }
        runs.Add(_satRun);
        return _curSignBoost;
    }
    

}
