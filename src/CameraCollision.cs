/*
 * Pulls the camera in toward its parent when geometry blocks the line between them, and eases it
 * back out to maxDistance when the line is clear. Awake records the starting direction, and Update
 * casts again each frame and lerps the local position.
 */
using UnityEngine;

public class CameraCollision : MonoBehaviour
{
	public float distance;

	public float minDistance = 1f;

	public float maxDistance = 4f;

	public float smooth = 10f;


	Vector3 dollyDir;

	public Vector3 dollyDirAdjusted;


	void Awake()
	{
		dollyDir = transform.localPosition.normalized;

		distance = transform.localPosition.magnitude;

	}

	// Use this for initialization
	void Start()
	{
	}
	void Update()
	{
		Vector3 desiredCameraPos = transform.parent.TransformPoint(dollyDir * maxDistance);

		RaycastHit hit;

		if(Physics.Linecast(transform.parent.position, desiredCameraPos, out hit))
		{
			// A hit nearer than minDistance still holds the camera at minDistance, so a hit at 0.3
			// with the defaults gives 1.
			distance = Mathf.Clamp(hit.distance, minDistance, maxDistance);
		}
		else
		{
			distance = maxDistance;
		}

		transform.localPosition = Vector3.Lerp(transform.localPosition, dollyDir * distance, Time.deltaTime*smooth);
	}
}
