/*
 * Serializable pairing of a key with function and description strings.
 */
using UnityEngine;

[System.Serializable]
public class bl_KeyInfo
{
    public KeyCode Key;
    public string Function = "None";
    public string Description = "";
}
