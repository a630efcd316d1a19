using UnityEngine;

/// <summary>
/// Has no behaviour, because Start and Update are empty.
/// </summary>
public class MissonMenuController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
