// Stand-in for the outside Unity Standard Assets the scripts use (see README.md), written from
// their callers: CrossPlatformInputManager's axes come from Input, and AbstractTargetFollower is
// the base class of PivotBasedCameraRig.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        public static float GetAxis(string name) => Input.GetAxis(name);
    }
}

namespace UnityStandardAssets.Cameras
{
    public abstract class AbstractTargetFollower : MonoBehaviour { }
}
