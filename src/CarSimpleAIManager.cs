using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Trigger zone. When a "Vehicle" enters, the "Car" object jumps to the spawn point, shifted on Z,
/// and drives straight to the target.
/// </summary>
public class CarSimpleAIManager : MonoBehaviour {

	/// <summary>
	/// This is the first object tagged "Car", found once in Start. The null checks cover that
	/// object being destroyed later.
	/// </summary>
	private Transform Car;      //Transform Vehicle utama
	/// <summary>
	/// Target must be child 0 and SpawnPos child 1 of this object, because Start reads them by
	/// index.
	/// </summary>
	private Transform Target;   //Target Transform
	private Transform SpawnPos; //Posisi Spawn Mobil

	/// <summary>
	/// Units per second, used as the MoveTowards step. For example, 10 at 0.02 s per frame moves
	/// 0.2 per frame.
	/// </summary>
	public float speed;         //Kecepatan laju Mobil
	/// <summary>
	/// True from a "Vehicle" entering until the car lands on Target. MoveTowards lands exactly on
	/// the target, so the equality check ends the drive.
	/// </summary>
	private bool DrivingState;  //Bool untuk ngatur State berkendara
	/// <summary>
	/// This is added to the spawn Z. Random.Range(int, int) excludes the upper bound, so the value
	/// lies in -5..4.
	/// </summary>
	private int RandSpawnPos;   //Random posisi sumbu Z
	private bool MoveCoroutineStarted;  //Bool check coroutine Move diaktifkan
	private string LevelName;   //Nama level yang dimainkan

    /// <summary>
    /// Cari tahu level apa yang dimainkan. Cari tahu posisi spawn mobil, letakkan game object mobil dari tag di variabel Car. 
    /// Letakkan target dan posisi spawn ke dalam variabel.
    /// </summary>
	void Start () {

        //Cari tahu Scene atau Level apa yang sedang dimainkan
        LevelName = SceneManager.GetActiveScene().name;

        //Cek posisi sumbu z awal mobil level 2 ke belakang
        if (LevelName == "Level 002")
        {
            // Level 002 always spawns 12 units back instead of at a random offset.
            RandSpawnPos = -12;
        }
        else
        {
            //Ambil posisi sumbu z secara random
            RandSpawnPos = Random.Range(-5, 5);
        }

        //Cari tag Car dan letakkan ke dalam variabel Car, komponen transform diambil
        Car = GameObject.FindGameObjectWithTag("Car").GetComponent<Transform>();

        //Letakkan target
        Target = transform.GetChild(0).transform;

        //Letakkan spawn pos
        SpawnPos = transform.GetChild(1).transform;
	}

    /// <summary>
    /// Aksi Mobil bergerak, dijalankan ketika Driving state aktif.
    /// </summary>
    void Update()
    {

        //Bergerak jika mobil(Car) di target sudah didapatkan, dan bool Driving state aktif
        if (Car != null && DrivingState)
        {

            //Mengatur laju Mobil
            float step = speed * Time.deltaTime;

            //Pindahkan posisi mobil dari posisi awal hingga ke target
            Car.position = Vector3.MoveTowards(Car.position, Target.position, step);

            //Pengecekan apakah Mobil udah sampai posisi Target, kalau iya, State aktif dimatikan dan bool Trigger dimatikan
            if (Car.position == Target.position)
            {

                //Matikan state trigger
                DrivingState = false;

                //Matikan isTrigger collider Car
                Car.GetComponent<BoxCollider>().isTrigger = false;
            }
        }
    }

    /// <summary>
    /// Ketika terjadi interaksi dengan collider laen, di cek apakah collider ini merupakan trigger suatu vehicle tertentu.
    /// </summary>
    /// <param name="other">Collider laen</param>
    void OnTriggerEnter(Collider other)
    {

        //Jalan ketika ada mobil spawn
        if (Car != null && other.gameObject.tag == "Vehicle")
        {

            //Aktifkan isTrigger collider Car
            Car.GetComponent<BoxCollider>().isTrigger = true;

            //Ini bikin posisi putaran Y posisi spawn menyesuaikan posisi Y Car agar sama, supaya sumbu mobil driving sama
            Vector3 Angles = new Vector3(transform.eulerAngles.x, transform.eulerAngles.y, Car.eulerAngles.z);

            //Pindahkan posisi Y spawn ke posisi Y mobil
            Car.transform.rotation = Quaternion.Euler(Angles);

            //Mobil berpindah ke posisi spawn
            Car.transform.position = new Vector3(SpawnPos.position.x, SpawnPos.position.y, SpawnPos.position.z + RandSpawnPos);

            //Aktifkan driving state
            DrivingState = true;
        }
    }

    /// <summary>
    /// Collider Exit. Jika terdapat kendaraan keluar dari collider ini, maka collider mati dan pertemuan collider 
    /// untuk kendaraan dimatikan.
    /// </summary>
    /// <param name="other">Collider yang interaksi dengan collider.</param>
    void OnTriggerExit(Collider other)
    {

        // Exit resets the car only when it already sits on Target, so a vehicle leaving early does
        // not stop a drive in progress.
        if (Car != null && other.gameObject.tag == "Vehicle" && Car.transform.position == Target.transform.position)
        {

            //Matikan isTrigger collider Car
            Car.GetComponent<BoxCollider>().isTrigger = false;

            //Cek bolean trigger apakah pertemuan collider aktif, jika aktif, maka boolean dimatikan
            DrivingState = false;
        }
    }
}
