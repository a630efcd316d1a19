/*
 * Moves the object by a random whole-number X/Z offset at start, then in the same step pushes
 * rigidbodies within Radius away from the new position with Unity's explosion force.
 */
using UnityEngine;

public class CarPhysicExplosion : MonoBehaviour
{
	[Header("Randon Range Positiom")]
	[Space(10)]
	public int MaxRange;
	public int MinRange;

	private float RandomXNum;
	private float RandomZNum;

	private float CurrentXPos;
	private float CurrentYPos;
	private float CurrentZPos;

	public ForceMode ForceModel;

	[Header("Radius And Power Of Explosion")]
	[Space(10)]
	public float Radius = 5f;
	public float Power = 10f;
	public float UpWard = 10f;

	// Use this for initialization
	void Start () 
	{
		RandomXNum = Random.Range(MinRange,MaxRange);
		RandomZNum = Random.Range(MinRange,MaxRange);

		CurrentXPos = gameObject.transform.position.x;
		CurrentYPos = gameObject.transform.position.y;
		CurrentZPos = gameObject.transform.position.z;
		gameObject.transform.position = new Vector3(CurrentXPos + RandomXNum, CurrentYPos, CurrentZPos + RandomZNum); 

		// Resizes the object's SphereCollider to match the blast radius; the object needs a
		// SphereCollider for this call.
		GetComponent<SphereCollider>().radius = Radius;

		// Read after the shift, so the blast centres on the randomised spot.
		Vector3 explosionPosition = transform.position;
		Collider[] colliders = Physics.OverlapSphere (explosionPosition, Radius);

		foreach (Collider hit in colliders)
		{
			Rigidbody cRigidbody = hit.GetComponent<Rigidbody> (); 
			
			// Colliders whose own object has no Rigidbody are skipped.
			if (cRigidbody != null) 
				cRigidbody.AddExplosionForce (Power, explosionPosition, Radius, UpWard, ForceModel);
		}

	}
}
