using UnityEngine;

/// <summary>
/// Places the camera behind and above the target and keeps it looking toward the world origin.
/// </summary>
public class CameraFollow : MonoBehaviour
{

    public static CameraFollow instance;

    /// <summary>
    /// The target.
    /// </summary>
    public Transform target;

    /// <summary>
    /// The distance to the ground.
    /// </summary>
    public float upDistance = 7f;

    /// <summary>
    /// The distance in the -z axis.
    /// </summary>
    public float backDistance = 10f;

    /// <summary>
    /// Speed of catch-up.
    /// </summary>
    public float trackingSpeed = 3f;

    /// <summary>
    /// Camera rotate speed.
    /// </summary>
    public float rotationSpeed = 9f;

    Vector3 v3To;

    Quaternion qTo;


    void Start()
    {
        instance = this;
    }

    void LateUpdate()
    {
        v3To = target.position - target.forward * backDistance + target.up * upDistance;



        transform.position = v3To;

        // Looking along -position aims at the origin, which is where the planet is assumed to be,
        // with the target's up axis as the roll.
        qTo = Quaternion.LookRotation(-transform.position.normalized, target.up);
        transform.rotation = qTo;
    }
}
