// Stand-in for Colorful FX's AnalogTV image effect: keeps the three distortion numbers that
// MousePosConverter hands to its shader (defaults: no distortion, scale 1).
namespace Colorful
{
    public class AnalogTV : UnityEngine.MonoBehaviour
    {
        public float Distortion = 0f;
        public float CubicDistortion = 0f;
        public float Scale = 1f;
    }
}
