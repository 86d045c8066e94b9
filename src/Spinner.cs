using UnityEngine;

public class Spinner : MonoBehaviour
{
    private Transform m_Transform;

    // Use this for initialization
    void Start()
    {
        m_Transform = this.gameObject.transform;
    }
    // Update is called once per frame
    void Update()
    {
        // Rotates 25 degrees per frame, not per second, so speed follows frame rate: 60 fps gives
        // 1500 degrees per second.
        m_Transform.Rotate(new Vector3(0, 0, 25f));
    }
}
