/*
 * Accumulates click results and money and data totals, and is serialized inside SaveData. The
 * per-color lists are indexed by (int)ColorType, and the constructor gives them one slot per enum
 * value, so the values must run from 0 without gaps. Rate methods return percentages, and reaction
 * averages are scaled by 1000.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using UnityEngine;

namespace LanvoLix
{
    [Serializable]
    public class Statistics
    {
        public int clicks;
        public int correctClicks;
        public int wrongClicks;
        public int totalInverseControl;
        public int totalFlippedScreen;
        public int wrongInverseControl;
        public int wrongFlippedScreen;
        public List<float> correctReactionTimes = new List<float>();
        public List<float> incorrectReactionTimes = new List<float>();

        public float moneySpent;
        public float moneyEarned;
        public float dataDownloaded;
        public float dataSold;

        public List<int> colorTries = new List<int>();
        public List<int> colorFailures = new List<int>();
        public List<int> colorTextFailures = new List<int>();

        /// <summary>
        /// Each list gets one zero per ColorType value; without these slots, indexing in
        /// RecordClick would go out of range.
        /// </summary>
        public Statistics()
        {
            colorFailures = new List<int>();
            foreach (ColorType _color in Enum.GetValues(typeof(ColorType)))
            {
                colorFailures.Add(0);
                colorTries.Add(0);
                colorTextFailures.Add(0);
            }
        }

        /// <summary>
        /// Every click adds a try under _color. A wrong click adds one failure under _color in
        /// colorFailures and one under _text.colorType in colorTextFailures. It also counts against
        /// the flipped-screen and inverse-control totals when those modes were active.
        /// </summary>
        public void RecordClick(bool _isCorrect, float _reactionTime, ColorType _color, StroopText _text, bool _flipScreen,bool _inverseControl)
        {
            clicks++;
            if (_inverseControl) totalInverseControl++;
            if (_flipScreen) totalFlippedScreen++;
            if (_isCorrect)
            {
                correctClicks++;
                correctReactionTimes.Add(_reactionTime);
            }
            else
            {
                wrongClicks++;
                incorrectReactionTimes.Add(_reactionTime);
                colorFailures[(int)_color]++;
                colorTextFailures[(int)_text.colorType]++;
                Debug.Log(string.Format("Failed on color {0}  and text {1}", _color, _text.colorType));

                if (_flipScreen)
                    wrongFlippedScreen++;
                if (_inverseControl)
                    wrongInverseControl++;
            }
            colorTries[(int)_color]++;
        }
        /// <summary>
        /// Percent of all clicks. With no clicks this is 0/0, which gives NaN for floats.
        /// </summary>
        public float SuccessRate()    
        {
            return (float)correctClicks / (float)clicks * 100;
        }   
        public float FailureRate()    
        {
            return (float)wrongClicks / (float)clicks * 100;
        }
        /// <summary>
        /// Correct clicks per wrong click; 8 correct and 2 wrong give 4. With no wrong clicks it
        /// is the correct clicks themselves.
        /// </summary>
        public float Ratio()
        {
            if (wrongClicks == 0)
                return correctClicks;
            return (float)correctClicks / (float)wrongClicks;
        }

        /// <summary>
        /// Averages correct and incorrect times together and multiplies by 1000, so times recorded
        /// in seconds come out in milliseconds. For 0.4 and 0.6 it returns 500. With no recorded
        /// clicks it returns NaN.
        /// </summary>
        public float AverageReaction()
        {
            float totalReaction = 0;
            int recorded = correctReactionTimes.Count + incorrectReactionTimes.Count;
            foreach (var f in correctReactionTimes)
            {
                totalReaction += f;
            }
            foreach (var f in incorrectReactionTimes)
            {
                totalReaction += f;
            }

            return totalReaction / recorded * 1000;
        }

        /// <summary>
        /// Only correct times are used here, and FailReaction below uses only incorrect ones; an
        /// empty list gives NaN.
        /// </summary>
        public float SuccessReaction()
        {
            float totalReaction = 0;
            foreach (var f in correctReactionTimes)
            {
                totalReaction += f;
            }

            return totalReaction / correctReactionTimes.Count * 1000;
        }
        public float FailReaction()
        {
            float totalReaction = 0;
            foreach (var f in incorrectReactionTimes)
            {
                totalReaction += f;
            }

            return totalReaction / incorrectReactionTimes.Count * 1000;
        }

        public void OnMoneySpent(float _amount)
        {
            moneySpent += _amount;
        }
        public void OnMoneyEarned(float _amount)
        {
            moneyEarned += _amount;
        }
        public void OnDataDownloaded(float _amount)
        {

            dataDownloaded += _amount;
        }
        public void OnDataSell(float _amount)
        {

            dataSold += _amount;
        }

        public int GetFailAmountOnColor(ColorType _color)
        {
            return colorFailures[(int)_color];
        }

        /// <summary>
        /// Failures under this color as a percent of its tries, or 0 with no tries. For 3 failures
        /// in 12 tries it returns 25.
        /// </summary>
        public float GetVisualFailure(ColorType _color)
        {
            if (colorTries[(int)_color] == 0)
                return 0;
            return (float)colorFailures[(int)_color] / (float)colorTries[(int)_color] * 100f;
        }

        public int GetFailAmountOnText(ColorType _color)
        {
            return colorTextFailures[(int)_color];
        }

        /// <summary>
        /// The numerator counts failures charged to the text's color, but the denominator is tries
        /// under the shown color at the same index.
        /// </summary>
        public float GetLiterateFailure(ColorType _color)
        {
            if (colorTries[(int)_color] == 0)
                return 0;
            return (float)colorTextFailures[(int)_color] / (float)colorTries[(int)_color] * 100f;
        }

        /// <summary>
        /// Failures in this mode as a percent of clicks made in it; with no clicks in the mode it
        /// returns 0.
        /// </summary>
        public float GetInverseControlFailRate()
        {
            if (totalInverseControl == 0)
                return 0;
            return (float)wrongInverseControl / (float)totalInverseControl * 100;
        }    
        public float GetFlippedScreenFailRate()
        {
            if (totalFlippedScreen == 0)
                return 0;
            return (float)wrongFlippedScreen / (float)totalFlippedScreen * 100;
        }
    }
}
