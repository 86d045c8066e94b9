using UnityEngine;

/// <summary>
/// One entry of MousePosConverter's compute buffer: three floats, the 12-byte stride the shader
/// reads.
/// </summary>
public struct Position
{
    public Vector3 position;
}
