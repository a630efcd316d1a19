/*
 * Plays a hit animation when the parent car's controller reports a crash. SetCrash then waits one
 * second before clearing IsCrash and resetting the animator integer to 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharPickupController : MonoBehaviour
{
    RCC_CarControllerV3 RCC_CarControllerV3Script;
    // Start is called before the first frame update
    void Start()
    {
        RCC_CarControllerV3Script = GetComponentInParent<RCC_CarControllerV3>();
    }

    // Update is called once per frame
    void Update()
    {
        if(RCC_CarControllerV3Script.IsCrash)
        {
            // While IsCrash stays true, each frame starts another SetCrash. The first one to
            // finish clears the flag.
            StartCoroutine(SetCrash());
            gameObject.GetComponent<Animator>().SetInteger ("Sit Look Around Hit" ,1);
        }
    }

    IEnumerator SetCrash()
    {
        yield return new WaitForSeconds(1);
            RCC_CarControllerV3Script.IsCrash = false;
            gameObject.GetComponent<Animator>().SetInteger("Sit Look Around Hit" ,0);
    }
}
