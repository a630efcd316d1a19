using UnityEngine;

public class OtherPlayerCarDamage : MonoBehaviour {

	public Transform CarExplodedPrefabe;//Prefab Car Exploded
	private bool Exploded;//Check Explosion, 
	// Use this for initialization
	void Start () {
	
	}

	void OnCollisionEnter(Collision Other){
		//Object has collided
		if (Other.gameObject.tag == "RPG" || Other.gameObject.tag == "Tank Bullet")
			Explosion();
	}

	//Fungsi Explode
	public void Explosion(){
		// This guards a second call in the same frame, before the deferred Destroy has removed the
		// object.
		if (!Exploded) {
			Exploded = true;
			Destroy(gameObject);
			// Destroy is deferred to the end of the frame, so the transform is still valid for the
			// spawn pose.
			Instantiate(CarExplodedPrefabe, gameObject.transform.position, gameObject.transform.rotation);
		} //Jika mobil hancur, destroy dan Instantiate CarExplode dari Prefab
	}
}
