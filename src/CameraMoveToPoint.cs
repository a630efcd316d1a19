using UnityEngine;

public class CameraMoveToPoint : MonoBehaviour
{
    public Vector3 DestinationPoint;
    public float Speed;
    public bool StartMove;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(StartMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, DestinationPoint, Speed*Time.deltaTime);
        }
        // Exact equality holds because MoveTowards lands on the destination once it is within one
        // step.
        if(transform.position == DestinationPoint)
        {
            StartMove = false;
        }        
    }
}
