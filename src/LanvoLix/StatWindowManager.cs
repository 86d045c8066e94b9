/*
 * Drives a three-level keyboard menu: a region list, a country list built from the chosen region,
 * and a satellite list built from the chosen country, with one page object shown per level.
 * currentState and curSelectedBtn are the shared state. Update moves the highlight with W/A/S/D
 * via Navigation, Return clicks the highlighted button and calls OnButtonClick to build the next
 * page, and Escape steps back one level. curSelectedBtn is -1 when nothing is highlighted and is
 * reset to -1 on each page change, so an index from one list is not reused on another.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Video;
namespace LanvoLix{
    public class StatWindowManager : MonoBehaviour
    {
        /// <summary>
        /// Also the index into pages and titles, so both arrays must be ordered like the state
        /// values.
        /// </summary>
        public StatWindowStates currentState;
        public Transform[] pages;
        public Transform regionButtonsParent;
        /// <summary>
        /// Filled once in Start from regionButtonsParent's children; its order must match
        /// CsvImporter.main.regions, since the selected index picks the region.
        /// </summary>
        public List<CustomButton> regionButtons = new List<CustomButton>();
        public GameObject buttonPrefab;
        [Header("Colors")]
        public Color normalButtonColor;
        public Color hoverButtonColor;
        /// <summary>
        /// Index of the highlighted button in the current state's list, or -1 for none.
        /// </summary>
        public int curSelectedBtn = -1;
        [Header("Countries")]
        public Transform countriesPanel;
        public RegionData selectedRegion;
        public List<CustomButton> countryButtons = new List<CustomButton>();
        [Header("Sattelites")]
        public Transform satsPanel;
        public List<CustomButton> satsButtons = new List<CustomButton>();
        public Country selectedCountry;
        public Text[] titles;
        private void Start() {
          
            var components = regionButtonsParent.GetComponentsInChildren<CustomButton>();
            foreach (var item in components)
            {
                regionButtons.Add(item);
                item.normalColor = normalButtonColor;
                item.hoverColor = hoverButtonColor;
            }
        }
        private void OnEnable() {
            // Clears any highlight left from the last time the window was open, then reopens on
            // the region page; on the first enable this runs before Start while the index is still
            // -1.
            if(curSelectedBtn != -1)
            {
                CurSelectedButton().OnDeselectButton();
            }
            curSelectedBtn = -1;
            currentState = StatWindowStates.Regions;
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].gameObject.SetActive((i == (int)currentState));
            }
        }
        /// <summary>
        /// Sattelites returns 0 here, so direction keys do nothing on that page.
        /// </summary>
        private int ButtonCount()
        {
            switch (currentState)
            {
                case StatWindowStates.Regions:
                    return (int)regionButtons.Count;
                    case StatWindowStates.Countries:
                    return (int)countryButtons.Count;
                default:
                    return 0;
            }
        }
        /// <summary>
        /// Callers must make sure curSelectedBtn is not -1 before calling; on the satellite page
        /// this returns null.
        /// </summary>
        private CustomButton CurSelectedButton()
        {
            switch (currentState)
            {
                case StatWindowStates.Regions:
                    return (CustomButton)regionButtons[curSelectedBtn];
                    case StatWindowStates.Countries:
                    return (CustomButton)countryButtons[curSelectedBtn];
                default:
                    return null;
            }
        }
        void Update()
        {
          // Each direction key follows the same pattern: drop the old highlight, compute the new
          // index, highlight it. Every move is a step of one, with W and A going back and S and D
          // going forward.
          if(Input.GetKeyDown(KeyCode.W) && ButtonCount() > 0)
          {
              if(curSelectedBtn != -1)
              {
                  CurSelectedButton().OnDeselectButton();
              }

              curSelectedBtn = Navigation(curSelectedBtn, ButtonCount(),0,1,-1,1);
              CurSelectedButton().OnSelectButton();
          }
          if(Input.GetKeyDown(KeyCode.S) && ButtonCount() > 0)
          {
              if(curSelectedBtn != -1)
              {
                  CurSelectedButton().OnDeselectButton();
              }

              curSelectedBtn = Navigation(curSelectedBtn, ButtonCount(), 0,1,1,1);
              CurSelectedButton().OnSelectButton();
          }
          if(Input.GetKeyDown(KeyCode.A) && ButtonCount() > 0)
          {
              if(curSelectedBtn != -1)
              {
                  CurSelectedButton().OnDeselectButton();
              }
              curSelectedBtn = Navigation(curSelectedBtn, ButtonCount(), -1,1,0,1);
              CurSelectedButton().OnSelectButton();
          }
          if(Input.GetKeyDown(KeyCode.D) && ButtonCount() > 0)
          {
              if(curSelectedBtn != -1)
              {
                  CurSelectedButton().OnDeselectButton();
              }
              curSelectedBtn = Navigation(curSelectedBtn, ButtonCount(),1,1,0,1);
              CurSelectedButton().OnSelectButton();
          }
          // On the satellite page curSelectedBtn stays -1 because ButtonCount is zero there, so
          // Return is ignored.
          if(Input.GetKeyDown(KeyCode.Return))
          {
              if(curSelectedBtn == -1)
              {
                  return;
              }
            CurSelectedButton().OnClickButton();
            OnButtonClick();

          }
          // On the region page Escape only logs; elsewhere it drops the highlight and goes back a
          // level by decrementing the state's integer value, showing the page that is already
          // built.
          if(Input.GetKeyDown(KeyCode.Escape))
          {
              if(currentState == StatWindowStates.Regions)
              {
                  Debug.Log("Exit Stats");
                  return;
              }
            if(curSelectedBtn != -1)
            {
                CurSelectedButton().OnDeselectButton();
            }
            curSelectedBtn = -1;
            int num = (int)currentState - 1;
            currentState = (StatWindowStates)num;
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].gameObject.SetActive((i == (int)currentState));
            }
          }
        }
        /// <summary>
        /// Uses curSelectedBtn as the index of the chosen item, so it must be read before the reset
        /// at the end. From regions it rebuilds the country buttons, from countries the satellite
        /// buttons; on the satellite page it only clears the selection.
        /// </summary>
        public void OnButtonClick()
        {
            if(currentState == StatWindowStates.Regions)
            {
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].gameObject.SetActive((i == (int)StatWindowStates.Countries));
            }
            currentState = StatWindowStates.Countries;
            countryButtons.Clear();
            selectedRegion = CsvImporter.main.regions[curSelectedBtn];
            // Old buttons are collected before any new ones are instantiated, so only the previous
            // list is destroyed.
            foreach (var item in countriesPanel.GetComponentsInChildren<CustomButton>())
            {
                Destroy(item.gameObject);
            }
            
            foreach (var item in selectedRegion.countries)
            {
                // Each new button gets the name in both its text and its text animator, and the
                // same colors as the region buttons.
                var obj = Instantiate(buttonPrefab, countriesPanel).GetComponent<CustomButton>();
                obj.text.text = item.name;
                obj.hoverColor = hoverButtonColor;
                obj.normalColor = normalButtonColor;
                obj.textAnim.textString = item.name;
                obj.textAnim.StartAnimation();
                countryButtons.Add(obj);
            }
            }
            else if(currentState == StatWindowStates.Countries)
            {
                for (int i = 0; i < pages.Length; i++)
                {
                    pages[i].gameObject.SetActive((i == (int)StatWindowStates.Sattelites));
                }
                currentState = StatWindowStates.Sattelites;
                satsButtons.Clear();
                // selectedRegion.countries must be in the same order as the country buttons built
                // from it.
                selectedCountry = selectedRegion.countries[curSelectedBtn];
                foreach (var item in satsPanel.GetComponentsInChildren<CustomButton>())
                {
                    Destroy(item.gameObject);
                }
                foreach (var item in selectedCountry.sattelites)
                {
                    var obj = Instantiate(buttonPrefab, satsPanel).GetComponent<CustomButton>();
                    obj.text.text = item.name;
                    obj.hoverColor = hoverButtonColor;
                    obj.normalColor = normalButtonColor;
                    obj.textAnim.textString = item.name;
                    obj.textAnim.StartAnimation();
                    satsButtons.Add(obj);
                }
            }
            curSelectedBtn = -1;

        }
        /// <summary>
        /// Moves an index through a list of _maxCount items by x * xMulti + y * yMulti and wraps at
        /// the ends; with no selection (-1) it returns 0. For _maxCount 5: from 4 a step of +1
        /// gives 5, and since 4 is the last index it wraps to 0; from 0 a step of -1 gives -1,
        /// which wraps to 4. A forward overshoot from an index that is not the last is clamped to
        /// 4.
        /// </summary>
        public int Navigation(int _id, int _maxCount, int x, int xMulti, int y, int yMulti)
        {
            if(_id == -1)
            return 0;
            int val =_id + x * xMulti + y * yMulti;
            var startValOne = _id < _maxCount - 1;
            if(startValOne)
            if(val >= _maxCount)
            {
                val = _maxCount - 1;
            }
            if(!startValOne)
            if(val >= _maxCount)
            {
                val = 0;
            }
            if(val < 0)
            {
                val = _maxCount - 1;
            }
            return val;
        }
        /// <summary>
        /// Uses the same state-to-index mapping as pages.
        /// </summary>
        public Text GetTitle()
        {
            return titles[(int)currentState];
        }
    }
}
