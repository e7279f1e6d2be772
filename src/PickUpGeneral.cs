using UnityEngine;

public class PickUpGeneral : MonoBehaviour
{
    private Rigidbody rb;

    public float AmountAboveGround = -0.1f;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // Runs every physics step so the pickup stays AmountAboveGround from the planet surface;
        // negative values sit it slightly below.
        PlanetGravity.instance.StayOnSurface(rb, AmountAboveGround);
    }
}
