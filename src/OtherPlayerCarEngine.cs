using UnityEngine;

/// <summary>
/// Each physics step this turns Accel and Steer, set by other components, into wheel torque and
/// body rotation.
/// </summary>
public class OtherPlayerCarEngine : MonoBehaviour {

	/// <summary>
	/// These pair by index with Wheels, which needs at least as many entries.
	/// </summary>
	public WheelCollider[] WheelColliders; //An array for collider
	public Transform[] Wheels; //An array for wheel

	private Vector3 WheelPosition = new Vector3(); //A private vector3
	private Quaternion WheelRotation = new Quaternion(); //A private Quaternion

	public float Steer; //A public float for steering Power
	public float Accel; //A public float for acceleration calculation
	public AudioClip CarMoveSound;
	public AudioClip CarIdleSound;

	public float MaxSpeed = 25; //The maximum vehicle speed
	private float MaxBrake = 100; //The amount of brake power
	private float MaxSteerPower = 5000; //The amount of steering power

	// Use this for initialization
	void Start () {
	
	}

	void FixedUpdate () {

		// The Accel tests are exclusive, so exactly one of Moving or Braking runs each step.
		if (Accel != 0) {
			Moving();
		}

		if (Accel == 0) {
			Braking();
		}

		if (Steer != 0) {
			Turning();
		}

		// Wheel meshes follow their colliders only while accelerating, so they hold their last
		// pose when braking.
		if (Accel != 0) {
			RotateWheelMesh();
		} //Jika vehicle bergerak, panggil fungsi RotateWheelMesh
	}//Dipanggil terus menerus


	#region Functions
	void RotateWheelMesh(){

		for (int i = 0; i < WheelColliders.Length; i++) {

			WheelColliders [i].GetWorldPose (out WheelPosition, out WheelRotation);
			Wheels[i].transform.position = WheelPosition;
			Wheels[i].transform.rotation = WheelRotation;
		}


	}//Fungsi ini bertujuan untuk melakukan rotasi mesh pada wheel sesuai dengan rotasi collider nya

	void Braking(){

		foreach (WheelCollider collider in WheelColliders) {
			collider.brakeTorque = MaxBrake;
			// Accel is 0 here, so this also clears any motor torque left over from Moving.
			collider.motorTorque = Accel;
		} //Memberikan torque menjadi 0 pada semua wheel, agar mobil tidak bergerak lagi

		GetComponent<AudioSource>().clip = CarIdleSound;
		
		if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource> ().Play ();
		}
	}// Fungsi untuk mengerem mobil
	
	void Moving(){
		foreach (WheelCollider collider in WheelColliders) {
			collider.brakeTorque = 0;
			// MaxSpeed is used as torque, not as a speed cap. With Accel 1 and MaxSpeed 25 the
			// motor torque is 25.
			collider.motorTorque = MaxSpeed * Accel;
			} //Memberikan torque sesuai kecepatan maksimal dikali nilai input menggunakan variabel accel

        GetComponent<AudioSource>().clip = CarMoveSound;

        if (!GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource> ().Play ();
		}

    }//Fungsi untuk memberikan torque pada semua wheel collider

	void Turning(){

		// Steer rotates the whole body rather than the wheel angles. For example, Steer 0.01 times
		// 5000 gives 50 deg/s.
		transform.Rotate (0, Steer * Time.deltaTime * MaxSteerPower, 0); 
	}//Fungsi ini akan dipanggil ketika nilai Steer tidak 0
	#endregion Functions
}//Dipasang pada parent obj, mengatur kemudi dan tenaga penggerak
