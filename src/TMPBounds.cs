/*
 * Each frame logs the text's bounds centre and, when secondText is set, moves secondText to the
 * text's right edge while keeping this object's y and z; the gizmo marks the same point.
 */
using UnityEngine;
using TMPro;

public class TMPBounds : MonoBehaviour
{
    public TMP_Text text;
    public TMP_Text secondText;
    // Start is called before the first frame update
    void Start()
    {
        text = GetComponent<TMP_Text>();
    }

    private void OnDrawGizmos()
    {
        // Gizmos can draw in the editor before Start has run, so the text is fetched here too.
        if (text == null) text = GetComponent<TMP_Text>();
        Gizmos.DrawSphere(text.transform.position + text.textBounds.center + (Vector3.right * text.textBounds.size.x / 2), 0.2f);
    }

    private void Update()
    {
        Debug.Log(text.textBounds.center);
        
        if (secondText != null)
        {
            Vector3 _pos = text.transform.position + text.textBounds.center + (Vector3.right * text.textBounds.size.x / 2);
            secondText.transform.position = new Vector3(_pos.x, transform.position.y, transform.position.z);
        }
    }
}
