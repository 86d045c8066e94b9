/*
 * Each frame sends the raw mouse position through a compute shader with the screen size and the
 * AnalogTV effect's scale and distortion values. The returned point, scaled by the screen size, is
 * stored in actualMousePosition for the UI input override to read.
 */
using UnityEngine;
using UnityEngine.Rendering;

public class MousePosConverter : MonoBehaviour
{
    public ComputeShader computeShader;
    public Camera cam;
    public Colorful.AnalogTV analogTV;
    public Vector2 actualMousePosition;
    public static MousePosConverter main;
    private void Awake()
    {
        main = this;
    }

    public Position[] data;
    void Update()
    {
        data = new Position[1];

        for (int i = 0; i < data.Length; i++)
        {
            data[i] = new Position
            {
                position = Input.mousePosition
            };
        }

        // 12 bytes holds the three floats of Input.mousePosition; stride / 10 makes the dispatch a
        // single thread group, and the buffer is created and released every frame.
        int stride = 12;
        ComputeBuffer buffer = new ComputeBuffer(1, stride);
        buffer.SetData(data);
        
        computeShader.SetFloat("width", Screen.width);
        computeShader.SetFloat("height", Screen.height);
        computeShader.SetFloat("scale", analogTV.Scale);
        computeShader.SetFloat("barrel", analogTV.CubicDistortion);
        computeShader.SetFloat("spherical", analogTV.Distortion);
        computeShader.SetBuffer(0,"results", buffer);
        computeShader.Dispatch(0,stride / 10,1,1);
        
        buffer.GetData(data);
        CalculateMousePos(data[0].position);
        
        buffer.Dispose();
    }

    void CalculateMousePos(Vector3 _pos)
    {
        _pos = new Vector3((_pos.x ) * Screen.width, (_pos.y ) * Screen.height);
        actualMousePosition = _pos;
    }
}
