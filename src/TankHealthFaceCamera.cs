using UnityEngine;

public class TankHealthFaceCamera : MonoBehaviour {
	
	// Update is called once per frame
	void Update () {
        // Aims the bar's forward axis at the main camera every frame, using world down as the up
        // hint.
        transform.LookAt(Camera.main.transform.position, -Vector3.up);
    }
}
