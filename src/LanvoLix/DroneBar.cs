/*
 * Shows the drone count, a signal percentage and up to twenty chips for the ratio drones /
 * maxDrones on a singleton bar that hides itself at Awake.
 */
using UnityEngine;
using TMPro;

namespace LanvoLix
{
    public class DroneBar : MonoBehaviour
    {
        public Transform chipParent;
        public TMP_Text droneTxt;
        public TMP_Text signalTxt;

        public static DroneBar main;


        private void Awake()
        {
            main = this;
            gameObject.SetActive(false);
        }

        public void UpdateBar(int drones, int maxDrones)
        {
            // v is the ratio scaled to 0..20; e.g. 5 of 10 drones gives v = 10, the text SIGNAL
            // 50%, and chips 0 to 9 shown.
            float v = Mathf.Clamp(((float)drones / (float)maxDrones) * 20, 0f, 20f);

            droneTxt.text = drones == 1 ? drones.ToString() + " DRONE" : drones.ToString() + " DRONES";
            signalTxt.text = "SIGNAL " + (int)(v * 5 * 100) / 100  + "%";

            for (int i = 0; i < chipParent.childCount; i++)
            {
                if (i < v) { chipParent.GetChild(i).gameObject.SetActive(true); }
                else { chipParent.GetChild(i).gameObject.SetActive(false); }
            }
        }
    }
}
