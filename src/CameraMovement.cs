using UnityEngine;

/// <summary>
/// Follows the target from behind, damping yaw and height, and pulls back further as the target
/// speeds up.
/// </summary>
public class CameraMovement : MonoBehaviour
{
    public Transform target;
    Rigidbody rigid;
    public float rotationDamping;
    public float HeightDamping;
    public float minDistance = 4f;
    public float maxDistance = 8f;
    public float distance = 4f;
    public float height = 1.5f;

    // Use this for initialization
    void Start()
    {
        // The target must have a Rigidbody, because its velocity sets the follow distance.
        rigid = target.GetComponent<Rigidbody>();
    }

    // Using LateUpdate instead of Update brings better results
    void LateUpdate()
    {
        // Calculate Angle
        float targetAngle = target.eulerAngles.y;
        // Calculate Height
        float targetHeight = target.position.y + height;
        // Get Current Angle
        float currentAngle = transform.eulerAngles.y;
        // Get Current Height
        float currentHeight = transform.position.y;
        // Damp the Angle
        currentAngle = Mathf.LerpAngle(currentAngle, targetAngle, rotationDamping * Time.deltaTime);
        // Damp the Height
        currentHeight = Mathf.Lerp(currentHeight, targetHeight, HeightDamping * Time.deltaTime);
        // Define New Position
        Vector3 newPosition = target.position;
        // Camera Height
        newPosition.y = currentHeight;
        // Quaternion
        Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
        // Rotation and Distance from Target
        newPosition -= currentRotation * Vector3.forward * Mathf.Lerp(minDistance, maxDistance, (rigid.velocity.magnitude) / 10);
        // Set Position
        transform.position = newPosition;
        // Look at Target
        transform.LookAt(target);
    }
}
