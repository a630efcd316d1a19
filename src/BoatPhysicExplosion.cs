/*
 * On spawn, moves itself by random whole-number x and z offsets, then applies one explosion push
 * to every rigidbody within Radius, with an upward lift. It runs once only, in Start.
 */
using UnityEngine;

[RequireComponent (typeof(SphereCollider))]
public class BoatPhysicExplosion : MonoBehaviour
{
    public int MaxRange;
    public int MinRange;
    float RandomXNum;
    float RandomZNum;
    float CurrentXPos;
    float CurrentYPos;
    float CurrentZPos;
    public float Radius = 5.0F;
    public float Power = 10.0F;
    public float UpWard = 10.0F;
    public ForceMode ForceModel;

    void Start ()
    {
        // Random.Range with int arguments excludes MaxRange: with MinRange -5 and MaxRange 5, each
        // offset is a whole number from -5 to 4.
        RandomXNum = Random.Range(MinRange, MaxRange);
        RandomZNum = Random.Range(MinRange, MaxRange);
        CurrentXPos = transform.position.x;
        CurrentYPos = transform.position.y;
        CurrentZPos = transform.position.z;
        transform.position = new Vector3(CurrentXPos + RandomXNum, CurrentYPos, CurrentZPos + RandomZNum);

        Vector3 explosionPos = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPos, Radius);
        foreach (Collider hit in colliders)
        {
            Rigidbody rb = hit.GetComponent<Rigidbody>();

            if (rb != null)
            {
                rb.AddExplosionForce(Power, explosionPos, Radius, UpWard, ForceModel);
            }

            // Sets the same value once per overlapping collider, matching the sphere collider to
            // the area the push reached.
            GetComponent<SphereCollider>().radius = Radius;
        }
    }
}
