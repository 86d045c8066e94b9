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
        // Rotates 1500 degrees per second (25 degrees a frame at 60 fps), whatever the frame rate.
        m_Transform.Rotate(new Vector3(0, 0, 1500f) * Time.deltaTime);
    }
}
