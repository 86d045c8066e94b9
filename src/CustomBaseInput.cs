/*
 * Feeds the UI event system MousePosConverter's converted cursor position instead of the raw mouse
 * position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CustomBaseInput : BaseInput
{
    public MousePosConverter mousePosConverter;
    public override Vector2 mousePosition
    {
        get
        {
            return mousePosConverter.actualMousePosition;
        }
    }
}
