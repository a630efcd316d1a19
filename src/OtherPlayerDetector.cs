/*
 * Each frame, if an object named "Other Player" exists, this object turns to face it, moves onto
 * it and is clamped inside the main camera's view, so it marks the target at the screen edge.
 */
using UnityEngine;

public class OtherPlayerDetector : MonoBehaviour 
	{

		Transform target;
		Vector3 v_diff;
		float atan2;

		void Update()
		{

			if( GameObject.Find("Other Player") != null)
			{
		target = GameObject.Find("Other Player").transform;
		v_diff = (target.position - transform.position);
		atan2 = Mathf.Atan2(v_diff.y, v_diff.x);

		// Atan2 measures the angle from +X; subtracting 90 degrees points the local +Y axis at the
		// target.
		transform.rotation = Quaternion.Euler(0f, 0f, atan2 * Mathf.Rad2Deg - 90);

		transform.position = Vector3.MoveTowards(transform.position, target.transform.position, 1000);
		Vector3 viewPos = Camera.main.WorldToViewportPoint(transform.position);
		viewPos.x = Mathf.Clamp01 (viewPos.x);
		viewPos.y = Mathf.Clamp01(viewPos.y);
		transform.position = Camera.main.ViewportToWorldPoint (viewPos);
			}
	}
}
