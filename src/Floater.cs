/*
 * Applies buoyancy at an offset point while that point is below waterLevel plus floatHeight. The
 * lift is damped by vertical velocity and can tilt the body.
 */
using UnityEngine;

public class Floater : MonoBehaviour {

	public float waterLevel;
	public float floatHeight;
	public Vector3 buoyancyCentreOffset;
	public float bounceDamp;
	
	void FixedUpdate () 
	{
		Vector3 actionPoint = transform.position + transform.TransformDirection(buoyancyCentreOffset);
		// With floatHeight 2, a point 1 unit under water gives 1.5, a point at water level gives
		// 1, and a point 2 units above gives 0, meaning no force.
		float forcefactor = 1f - ((actionPoint.y - waterLevel) / floatHeight);

		if (forcefactor > 0f)
		{
			Vector3 uplift = -Physics.gravity * (forcefactor - GetComponent<Rigidbody>().velocity.y * bounceDamp);
			GetComponent<Rigidbody>().AddForceAtPosition(uplift, actionPoint);
		}
	}
}
