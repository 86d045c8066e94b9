/*
 * Colors this object's material green while hovered and white otherwise, using the renderer cached
 * at Start.
 */
using UnityEngine;

public class CubeDetect : MonoBehaviour
{
    private MeshRenderer mr;

    void Start() => mr = GetComponent<MeshRenderer>();

    public void OnHover(bool isHovered) =>
        mr.material.color = isHovered ? Color.green : Color.white;
}
