// Stand-in for All Settings Pro's bl_SelectableText: a menu text that takes its hover colour on
// OnEnter and its normal colour on OnExit.
using UnityEngine;
using UnityEngine.UI;

public class bl_SelectableText : MonoBehaviour
{
    public Text TargetText; // the Text on this object when left empty
    public Color NormalColor = Color.white;
    public Color HoverColor = Color.yellow;

    Text Target => TargetText != null ? TargetText : (TargetText = GetComponent<Text>());

    public void OnEnter()
    {
        if (Target != null) Target.color = HoverColor;
    }

    public void OnExit()
    {
        if (Target != null) Target.color = NormalColor;
    }
}
