/*
 * MonoBehaviour whose Start hook is empty, so it adds no behavior.
 */
using UnityEngine;

public class RogdollController : MonoBehaviour {

	void Start () 
	{
        
	}
}
