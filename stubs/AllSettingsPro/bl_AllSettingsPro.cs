// Stand-in for All Settings Pro's bl_AllSettingsPro: the settings menu, shown by ShowMenu.
using UnityEngine;

public class bl_AllSettingsPro : MonoBehaviour
{
    public static bl_AllSettingsPro Instance;
    public GameObject menu;

    void Awake()
    {
        Instance = this;
    }

    public void ShowMenu()
    {
        if (menu != null) menu.SetActive(true);
    }
}
