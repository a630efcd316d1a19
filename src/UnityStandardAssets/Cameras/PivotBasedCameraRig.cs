using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    // This script is designed to be placed on the root object of a camera rig,
    // comprising 3 gameobjects, each parented to the next:

    // 	Camera Rig
    // 		Pivot
    // 			Camera

    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        // This script provides a basic structure for pivot-based camera rigs.
        // From this base, specific sub-classes can expose further functionality, as in
        // the FreeLookCam, which is a 3rd person camera with pivot-based controls.


        protected Transform m_Cam;                  // the transform of the camera
        protected Transform m_Pivot;                // the point at which the camera pivots around
        protected Vector3 m_LastTargetPosition;
 

        /// <summary>
        /// Subclasses that override this must call the base version, or m_Cam and m_Pivot stay
        /// unset.
        /// </summary>
        protected virtual void Awake()
        {
            // find the camera in the objectds hierarchy
            m_Cam = GetComponentInChildren<Camera>().transform;
            // The pivot is taken as the camera's direct parent, so putting another object between
            // them changes which transform acts as the pivot.
            m_Pivot = m_Cam.parent;
        }
    }
}
