/*
 * Places a UI arrow on the screen edge pointing toward target. Each frame GetAngle finds the
 * target's bearing around the vertical axis relative to this object's facing, PlaceSprite moves
 * and rotates the arrow from that angle, and GetDirection logs a rough direction word.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetPositionDetector : MonoBehaviour
{
    public GameObject target;
    public Image arrow;
    // Use this for initialization
    void Start()
    {

    }
    void Update()
    {
        GetDirection();
        PlaceSprite(GetAngle(target));
    }

    private void GetDirection()
    {
        // GetAngle is recalculated for every test. Values exactly at 0, ±45, ±135 or 180 match no
        // branch and print nothing.
        if (GetAngle(target) > 45 && GetAngle(target) < 135)
        {
            print("left");
        }
        else if (GetAngle(target) < -45 && GetAngle(target) > -135)
        {
            print("right");
        }
        else if (GetAngle(target) > 135 && GetAngle(target) < 180)
        {
            print("front");
        }
        else if (GetAngle(target) > -180 && GetAngle(target) < -135)
        {
            print("front");
        }
        else if (GetAngle(target) < 45 && GetAngle(target) > 0)
        {
            print("back");
        }
        else if (GetAngle(target) < 0 && GetAngle(target) > -45)
        {
            print("back");
        }
    }

    private float GetAngle(GameObject target)
    {
        var angle = 0f;

        var dx = target.transform.position.x - transform.position.x;
        var dz = target.transform.position.z - transform.position.z;

        // Atan of dx/dz, with the quadrant correction below, gives the bearing from the +z axis in
        // degrees between -180 and 180. For example, dx 1 and dz -1 gives -45, which the
        // correction turns into 135.
        angle = Mathf.Atan(dx / dz) * 180 / Mathf.PI;
        if (dz < 0)
        {
            if (dx >= 0)
            {
                angle = angle + 180;
            }
            else
            {
                angle = angle - 180;
            }
        }

        // eulerAngles.y runs from 0 to 360, so it is shifted into -180 to 180 before it is
        // subtracted; the difference is then wrapped back into that range.
        var dy = transform.eulerAngles.y;
        if (dy > 180)
        {
            dy = dy - 360;
        }

        angle -= dy;

        if (angle < -180)
        {
            angle = angle + 360;
        }
        else if (angle > 180)
        {
            angle = angle - 360;
        }
        Mathf.Clamp(angle, -135, 135);
        return angle;
    }

    private void PlaceSprite(float angle)
    {
        var arrow = this.arrow.GetComponent<RectTransform>();
        var hWidth = arrow.sizeDelta.x / 2;
        var hHeight = arrow.sizeDelta.y / 2;
        var hScreenWidth = Screen.width / 2f;
        var hScreenHeight = Screen.height / 2f;

        var x = 0f;
        var y = 0f;

        // Below -45 the arrow sits on the left edge, from -45 to 45 on the top edge, and otherwise
        // on the right edge. norm runs from 0 to 1 across each 90 degree span, so -90 gives 0.5,
        // which places the arrow at the middle of the left edge.
        if (angle < -45)
        {
            x = -hScreenWidth + hWidth;
            var norm = (angle + 45) / -90;
            y = Mathf.Lerp(hScreenHeight, -hScreenHeight, norm);
            // Mathf.Lerp clamps norm to 0..1, so angles beyond ±135 pin the arrow at a bottom
            // corner. The half-size offset keeps the whole arrow on screen.
            var diff = Mathf.Lerp(-hHeight, hHeight, norm);
            y += diff;
        }
        else if (angle < 45)
        {
            y = hScreenHeight - hHeight;
            var norm = (angle + 45) / 90;
            x = Mathf.Lerp(-hScreenWidth, hScreenWidth, norm);
            var diff = Mathf.Lerp(hWidth, -hWidth, norm);
            x += diff;
        }
        else
        {
            x = hScreenWidth - hWidth;
            var norm = (angle - 45) / 90;
            y = Mathf.Lerp(hScreenHeight, -hScreenHeight, norm);
            var diff = Mathf.Lerp(-hHeight, hHeight, norm);
            y += diff;
        }

        arrow.anchoredPosition = new Vector3(x, y, 0);
        // The z rotation follows the angle so the arrow turns with the bearing.
        arrow.localEulerAngles = new Vector3(180, 0, angle);
    }
}
