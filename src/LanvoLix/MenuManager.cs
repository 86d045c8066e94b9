/*
 * Registers itself as the static main at Awake. Refresh shows or hides the system, stat and sell
 * buttons from discovery flags in SaveLoadManager's game save data, and skips any button that is
 * not assigned. The sell button also needs GameManager.main.EnoughToSell() to return true.
 */
using UnityEngine;

namespace LanvoLix
{
    public class MenuManager : MonoBehaviour
    {
        public GameObject systemButton;
        public GameObject statButton;
        public GameObject sellBuyButton;


        public static MenuManager main;


        private void Awake()
        {
            main = this;
        }

        public void Refresh()
        {
            Debug.Log("Refresh");
            if(systemButton != null)
            {
                systemButton.SetActive(SaveLoadManager.main.gameSaveData.sysDiscovered);
            }

            if(statButton != null)
            {
                statButton.SetActive(SaveLoadManager.main.gameSaveData.statDiscovered );
            }

            if(sellBuyButton != null)
            {
                var val = SaveLoadManager.main.gameSaveData.sellDiscovered && GameManager.main.EnoughToSell();
                Debug.Log($"sell button set to {val}");
                sellBuyButton.SetActive(val);
            }
        }
    }
}
