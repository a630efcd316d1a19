/*
 * On start, pushes the Rigidbody of each collider found within Radius with an explosion force
 * using Power, the UpWard lift modifier and ForceModel, then keeps TankDestroyObject scheduled for
 * removal five seconds later.
 */
using UnityEngine;


public class TankExplosionSource : MonoBehaviour {

    public float Power;
    public float UpWard;
    public float Radius = 5.0f;
    public ForceMode ForceModel;
    public SphereCollider SphereColliderComponent;
    public GameObject TankDestroyObject;

    void Start()
    {
        SphereColliderComponent = GetComponent<SphereCollider>();

        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, Radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
                rb.AddExplosionForce(Power, explosionPos, Radius, UpWard, ForceModel);

            // The collider is sized to the blast radius.
            SphereColliderComponent.radius = Radius;
        }
    }

    void Update()
    {
        Destroy(TankDestroyObject, 5);
    }

}
