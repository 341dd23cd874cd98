using UnityEngine;

public class Rotate : MonoBehaviour
{
    public Vector3 RotationVector3;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Degrees per frame, not per second, so the speed follows the frame rate.
        transform.Rotate(RotationVector3.x, RotationVector3.y, RotationVector3.z);
    }
}
