/*
 * A clickable 3D button: OnClick raises the inspector-assigned onClick event, and OnHover and
 * OnUnhover switch between hoverColor and normalColor. They tint the mesh material, or the child
 * TMP text when animateText is set.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;

public class Button3d : MonoBehaviour
{
    public UnityEvent onClick;
    private MeshRenderer rend;
    public Color hoverColor;
    public Color normalColor;
    private TMP_Text text;
    public bool animateText;

    void Awake()
    {
        rend = GetComponent<MeshRenderer>();
        text = GetComponentInChildren<TMP_Text>();
    }

    public void OnClick()
    {
        onClick?.Invoke();
        Debug.Log("OnClick");
    }

    public void OnHover()
    {
        if (!animateText)
        {
            if (rend != null)
            {
                // Reading rend.material gives this renderer its own material instance, so tinting
                // one button leaves others that share the material unchanged.
                rend.material.color = hoverColor;
            }
        }
        else
        {
            if (text != null)
            {
                text.color = hoverColor;
            }
        }
    }

    public void OnUnhover()
    {
        if (!animateText)
        {
            if (rend != null)
            {
                rend.material.color = normalColor;
            }
        }
        else
        {
            if (text != null)
            {
                text.color = normalColor;
            }
        }
    }
}
