using UnityEngine;

public class EnemyCarEngine : MonoBehaviour 
{
	public float MaxSpeed = 25f;
	public WheelCollider[] WheelColliders; 
	public Transform[] Wheels;
	public float Steer = 0;
	public float Accel = 0;
	public float CurrentSpeed;
	private Rigidbody rb;
	private float MaxBrake = 100f;
	private float MaxSteerPower = 5000f;

	// Sounds
	public AudioClip CarMoveSound;
	public AudioClip CarIdleSound;

	private Vector3 WheelPosition = new Vector3();    // Position of the wheel
	private Quaternion WheelRotation = new Quaternion();    //Wheel rotation

	// Use this for initialization
	void Start () {
	    // Get Rigidbody
		rb = gameObject.GetComponent<Rigidbody>();
		// Setting center of Mass by LocalCoordinoat for better performance
		rb.centerOfMass = new Vector3(0,-1,0);
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// If this vehicle has accelerate then it should be at moving state
		if(Accel != 0)
			Moving();
		// If this vehicle not accelerate then player should be in braking state
		if(Accel == 0) 
			Braking();
		// If there has some steering 
		if(Steer != 0) 
			Turning ();
		// If there have some acceleration to wheel then we have to rotet the wheelMeash accordingly
		if (Accel != 0)
			RotateWheelMesh();
	}
	
	// Rotate The wheelwill be called inside FixedUpdate()
	void RotateWheelMesh() {
		// Wheels must be at least as long as WheelColliders; the two are paired by index.
		for(int i=0; i <WheelColliders.Length;i++){
			// Get the WheelCollider position and rotation and then Update Wheels
			WheelColliders[i].GetWorldPose(out WheelPosition, out WheelRotation);
			Wheels[i].transform.position = WheelPosition;
			Wheels[i].transform.rotation = WheelRotation;
		}
	}
	
	void Braking () { 
		GetComponent<AudioSource> ().clip = CarIdleSound;
		if (!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Play();
		// Set Brake and motor torque for all collider to make vehicle stop        
		foreach(WheelCollider wheelCollider in WheelColliders){
			wheelCollider.brakeTorque = MaxBrake;
			// Accel is 0 on this path, so the motor torque is cleared while braking.
			wheelCollider.motorTorque = Accel;
		}
	}
	
	void Moving () {
		// Speed in units per second
		CurrentSpeed = rb.velocity.magnitude;
		// Limit the speed to a tenth of MaxSpeed
		if(CurrentSpeed > MaxSpeed/10f)
			rb.velocity = (rb.velocity.normalized) * (MaxSpeed/10f); 
		
		GetComponent<AudioSource> ().clip = CarMoveSound;
		if (!GetComponent<AudioSource>().isPlaying)
			GetComponent<AudioSource>().Play();
		
		foreach(WheelCollider wheelCollider in WheelColliders){
			// Zero Brake and set Motor accordingly
			wheelCollider.brakeTorque = 0;
			// Max Torce
			wheelCollider.motorTorque = MaxSpeed * Accel;
		}
	}
	
	void Turning () {
		// A faster approach for rolling with control
		transform.Rotate(0,Steer * Time.deltaTime * MaxSteerPower,0);
	}
}
