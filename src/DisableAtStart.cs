/*
 * Deactivates its own GameObject in its first Start call.
 */
using UnityEngine;

public class DisableAtStart : MonoBehaviour
{
    private void Start()
    {
        this.gameObject.SetActive(false);
    }
}
