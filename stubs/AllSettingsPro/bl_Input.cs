// Stand-in for All Settings Pro's bl_Input: key checks by function name through the bl_KeyInfo
// bindings (Pause on Escape unless changed).
using System.Collections.Generic;
using UnityEngine;

public static class bl_Input
{
    public static List<bl_KeyInfo> Bindings = new List<bl_KeyInfo>
    {
        new bl_KeyInfo { Function = "Pause", Key = KeyCode.Escape, Description = "Pause the game" }
    };

    // False for a function with no binding.
    public static bool GetKeyDown(string function)
    {
        var binding = Bindings.Find(b => b.Function == function);
        return binding != null && Input.GetKeyDown(binding.Key);
    }
}
