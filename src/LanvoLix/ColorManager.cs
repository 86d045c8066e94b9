/*
 * Picks Stroop trials (a colour word shown in an ink colour) from per-region pools and draws the
 * current one on a TMP text. GetNextStroop first uses the queue filled by GenerateRFStroops; once
 * it is empty, it generates a random trial. The answer check compares the word's colour type with
 * the ink colour. The available pools depend on SaveLoadManager's completed-region count, clamped
 * by GameManager.availableRegions.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace LanvoLix
{
    public class ColorManager : MonoBehaviour
    {
        public List<StroopColor> allColors = new List<StroopColor>();
        public List<StroopText> allTexts = new List<StroopText>();
        /// <summary>
        /// One entry per region, indexed by region number in GetStroop and by the completed-region
        /// count in AvailableTexts and AvailableColors.
        /// </summary>
        public List<RegionStroops> regionStroops = new List<RegionStroops>();

        public Stroop currentStroop;

        
        public List<Stroop> testStroops = new List<Stroop>();

        
        /// <summary>
        /// Queue of pre-generated trials, consumed from index 0 by GetNextStroop before any random
        /// trial is made.
        /// </summary>
        public List<Stroop> rfStroops = new List<Stroop>();

        [Header("References")]
        public TMP_Text stroopText;

        public static ColorManager main;
        /// <summary>
        /// Sets the static instance that the other managers call through.
        /// </summary>
        void Awake()
        {
            main = this;
        }

        // Update is called once per frame
        void Update()
        {

        }

        /// <summary>
        /// Casts the enum to an index, so allColors must be ordered to match ColorType's values.
        /// </summary>
        public Color GetColor(ColorType _colorType)
        {
            return allColors[(int)_colorType].color;
        }

        public List<StroopText> AvailableTexts()
        {
            // The count is clamped to 0..availableRegions-1. If no RegionStroops entry has that
            // index, the entry before it is used; for example, with 3 entries and a count of 3,
            // entry 2 is used.
            int completedRegions = Mathf.Clamp(SaveLoadManager.main.GetCompletedRegions(), 0, GameManager.main.availableRegions - 1); 
            if(completedRegions < regionStroops.Count)
            {
                return regionStroops[completedRegions].texts;
            }
            else
            {
                return regionStroops[completedRegions - 1].texts;
            }
        }

        public List<StroopColor> AvailableColors()
        {
            int completedRegions = Mathf.Clamp(SaveLoadManager.main.GetCompletedRegions(), 0, GameManager.main.availableRegions - 1); 
            if(completedRegions < regionStroops.Count)
            {
                return regionStroops[completedRegions].colors;
            }
            else
            {
                return regionStroops[completedRegions - 1].colors;
            }
            
        }

        /// <summary>
        /// Text and ink colour are picked independently, so a trial matches only by chance. The
        /// integer Random.Range excludes the upper bound, which keeps the index inside the list.
        /// </summary>
        public Stroop GetStroop(int _region)
        {
            //Cor permitida
            StroopText allowTxtnow = regionStroops[_region].texts[Random.Range(0, regionStroops[_region].texts.Count)];

            //Cor Real
            StroopColor allowColor = regionStroops[_region].colors[Random.Range(0, regionStroops[_region].colors.Count)];

            return new Stroop(allowTxtnow, allowColor.colorType);
        }

        public List<Stroop> GetStroops(int _region,int amount)
        {
            var stroops = new List<Stroop>();
            for(int i = 0; i < amount; i++)
            {
                stroops.Add(GetStroop(_region));
            }
            return stroops;
        }

        public void GenerateRFStroops(int _region, int amount)
        {
            rfStroops.Clear();
            rfStroops.AddRange(GetStroops(_region, amount));
        }

        public void GetNextStroop(int _region)
        {
            if (rfStroops.Count > 0)
            {
                currentStroop = rfStroops[0];
                rfStroops.RemoveAt(0);
            }
            else
            {
                // Float range, so roughly half of the generated trials are forced to match.
                bool getRight = Random.Range(0, 100f) <= 50;
                Stroop newStroop = GetStroop(_region);
                // Rerolls until the word differs from the previous trial's word, compared by
                // reference, so the same word never appears twice in a row.
                while (currentStroop != null && newStroop.text == currentStroop.text)
                {
                    newStroop = GetStroop(_region);
                }

                if (getRight)
                {
                    // Overwrites the random ink with the word's own colour, making the trial
                    // correct.
                    newStroop.color = newStroop.text.colorType;
                }

                currentStroop = newStroop;
            }

            //Altera o texto do stroop para randomico
            stroopText.text = SkillManager.main.isTVActive ? SkillManager.main.GetNextTVStroop() : currentStroop.text.text;
            // While the TV skill is active, the shown word may change, but the ink and the
            // correctness check still use currentStroop.
            stroopText.color = GetColor(currentStroop.color);
        }

        /// <summary>
        /// Redraws the current trial's own word, without the TV substitution.
        /// </summary>
        public void RefreshCurrentStroop()
        {
            //Referencia na mudança do Stroop
            stroopText.text = currentStroop.text.text;
            stroopText.color = GetColor(currentStroop.color);
        }

        public bool IsCurrentStroopRight()
        {
            Debug.Log("Stroop   "+currentStroop.IsRight());
            return currentStroop.IsRight();
        }

    }

    [System.Serializable]
    public class Stroop
    {
        public StroopText text;
        public ColorType color;

        public Stroop() { }

        public Stroop(StroopText _text, ColorType _color)
        {
            text = _text;
            color = _color;
        }

        /// <summary>
        /// A trial is correct when the ink colour equals the colour the word names.
        /// </summary>
        public bool IsRight()
        {
            return text.colorType == color;
        }
    }

    [System.Serializable]
    public class StroopText
    {
        public ColorType colorType;
        public string text;

        public StroopText() { }
    }

    [System.Serializable]
    public class StroopColor
    {
        public ColorType colorType;
        public Color color;
        public StroopColor() { }
    }

    [System.Serializable]
    public class RegionStroops
    {
        public string name;
        public List<StroopColor> colors = new List<StroopColor>();
        public List<StroopText> texts = new List<StroopText>();
        public RegionStroops() { }
    }


}
