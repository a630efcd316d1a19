/*
 * Shifts the object once, at start, by a random whole-number offset on X and Z, leaving Y
 * unchanged.
 */
using UnityEngine;

public class CarExplosionPosition : MonoBehaviour
{
	public int MaxRange;
	public int MinRange;

	private float RandomXNum;
	private float RandomZNum;

	private float CurrentXPos;
	private float CurrentYPos;
	private float CurrentZPos;

	// Use this for initialization
	void Start () 
	{
		// Integer Random.Range excludes MaxRange: with -2 and 3 each offset is -2 to 2.
		RandomXNum = Random.Range(MinRange,MaxRange);
		RandomZNum = Random.Range(MinRange,MaxRange);

		CurrentXPos = gameObject.transform.position.x;
		CurrentYPos = gameObject.transform.position.y;
		CurrentZPos = gameObject.transform.position.z;
		gameObject.transform.position = new Vector3(CurrentXPos + RandomXNum, CurrentYPos, CurrentZPos + RandomZNum); 
	}
}
