// Stand-in for the outside on-screen joystick package (see README.md), written from its callers:
// GetInputDirection gives the drag from where the pointer went down, over handleRange pixels,
// at most 1 long, and zero once the pointer is released.
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class TouchJoystick : MonoBehaviour
{
    public float handleRange = 100f;
    Vector2 origin;
    Vector3 direction;

    public Vector3 GetInputDirection() => direction;

    public virtual void OnPointerDown(PointerEventData eventData) => origin = eventData.position;

    public virtual void OnDrag(PointerEventData eventData)
        => direction = Vector3.ClampMagnitude((Vector3)((eventData.position - origin) / handleRange), 1f);

    public virtual void OnPointerUp(PointerEventData eventData) => direction = Vector3.zero;
}

public class RightJoystick : TouchJoystick { }

public class LeftJoystick : TouchJoystick { }
