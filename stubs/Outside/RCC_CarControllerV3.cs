// Stand-in for the outside car package's RCC_CarControllerV3 (see README.md), written from its one
// caller: IsCrash is set when the car's body collides with anything; CharPickupController clears it.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool IsCrash;

    void OnCollisionEnter(Collision collision) => IsCrash = true;
}
