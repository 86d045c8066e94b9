/*
 * Draws a signal bar. Init sets the value texts, places the progress line and both markers by
 * signal / maxSignal, and colors the tick lines and brackets; UpdateBar then moves the progress
 * line as the current value advances. The last instance to wake is kept in main.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using LanvoLix;

public class SignalAnalyzerUI : MonoBehaviour
{
    public float minX;
    public float maxX;
    public Transform progressLine;
    public Transform maxRateGO;
    public Transform currentSignal;
    public TMP_Text timeToMaxTxt;
    public TMP_Text maxSignalTxt;
    public TMP_Text curSignalTxt;
    public TMP_Text leftBracketTxt;
    public List<TMP_Text> lines = new List<TMP_Text>();
    public TMP_Text progressLineTxt;
    public Color maxColor;
    public Color normalColor;

    public float signal;    //Current signal rate before boost
    public float timeToMax; //Just the boost time

    public static SignalAnalyzerUI main;

    public Color lineNormalColor;
    public Color lineGreyColor;
    public Color bracketTransparentColor;

    private float maxSignal;
    
    void Awake()
    {
        main = this;
    }

    void Start()
    {

    }

    public void Init(float _maxSignal, float _signal, float _maxTime)
    {
        signal = _signal;
        maxSignal = _maxSignal;
        timeToMax = _maxTime;
        //----Set Texts
        curSignalTxt.text = _signal.ToString("F1");
        // Shown as signal − _maxTime to one decimal, e.g. 10 and 3 give "7.0".
        timeToMaxTxt.text = (signal - _maxTime).ToString("F1");
        maxSignalTxt.text = _maxSignal.ToString("F2");

        //------Set bar positions
        //Line
        Vector3 _pos = progressLine.localPosition;
        // With minX 0, maxX 10, signal 5 and maxSignal 20, the line sits at 2.5 and the signal
        // text, lerped the other way, at 7.5.
        _pos.x = Mathf.Lerp(minX, maxX, (signal / maxSignal));
        progressLine.localPosition = _pos;

        //Signal text
        Vector3 _pos2 = currentSignal.localPosition;
        _pos2.x = Mathf.Lerp(maxX, minX, (signal / maxSignal));
        currentSignal.localPosition = _pos2;
        
        //Max text
        Vector3 _pos3 = maxRateGO.localPosition;
        _pos3.x = Mathf.Lerp(maxX, minX, ((signal - _maxTime) / maxSignal));
        maxRateGO.localPosition = _pos3;

        //Color the lines
        float _percentFull = signal / maxSignal;
        // With 8 lines at 50% the first 4 (indices 0–3) get the normal color; a fraction such as
        // 4.2 also colors index 4.
        float _linesToColor = _percentFull * lines.Count;

        for (int i = 0; i < lines.Count; i++)
        {
            if (i < _linesToColor)
            {
                lines[i].color = lineNormalColor;
            }
            else
            {
                lines[i].color = lineGreyColor;
            }
        }

        //Color the brackets
        if (maxSignal != signal)
        {
            leftBracketTxt.color = bracketTransparentColor;
            maxSignalTxt.color = bracketTransparentColor;
        }
        else
        {
            leftBracketTxt.color = lineNormalColor;
            maxSignalTxt.color = lineNormalColor;
        }

    }

    public void UpdateBar(float _curSignal)
    {
        //Line
        Vector3 _pos = progressLine.localPosition;
        float _start = Mathf.Lerp(maxX, minX, signal / maxSignal);
        float _end = maxX;
        // At _curSignal 0 the line sits at maxX, and it reaches the signal marker's spot when
        // _curSignal equals signal; its text takes maxColor once the remainder is within
        // timeToMax, e.g. from 7 with signal 10 and timeToMax 3.
        _pos.x = Mathf.Lerp(_end, _start, (_curSignal / signal));
        progressLine.localPosition = _pos;
        progressLineTxt.color = (signal - _curSignal <= timeToMax) ? maxColor : normalColor;
    }
}
