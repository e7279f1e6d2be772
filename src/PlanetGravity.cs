using UnityEngine;

/// <summary>
/// Singleton that keeps rigidbodies on the planet sphere and turns their up axis to point away from
/// its centre.
/// </summary>
public class PlanetGravity : MonoBehaviour
{

    public static PlanetGravity instance;

    SphereCollider PlanetCollider;

    public float gravity = -8f;



    // Use this for initialization
    void Awake()
    {
        instance = this;
        PlanetCollider = GetComponent<SphereCollider>();    
    }
    
    //om een object aan te trekken op het planet
    public void AttractObjectToPlanet(Rigidbody rb) //rigidbody wordt aangegeven
    {
        Vector3 dif = (rb.position - transform.position).normalized;
        // Gravity is negative, so the force points toward the centre; its size does not depend on
        // distance.
        rb.AddForce(dif * gravity);

        RotateBody(rb);
    }

    public void StayOnSurface(Rigidbody rb, float amountAbovePlanet = 0) //rigidbody wordt aangegeven
    {

        // The radius is the collider radius times the x scale, so the planet must be scaled
        // evenly. The result is relative to the planet's own position, so this assumes the planet
        // sits at the origin.
        rb.MovePosition((rb.position - transform.position).normalized * (transform.localScale.x * PlanetCollider.radius + amountAbovePlanet)); //omdat het overal moet in de draaiende richting 360 graden bewegen pakken we de world position enz.

        RotateBody(rb);
    }

    void RotateBody(Rigidbody rb)
    {
        Vector3 dif = (rb.position - transform.position).normalized;

        // This is the smallest rotation that turns the current up axis onto the surface normal, so
        // the body keeps its heading around that axis.
        Quaternion Rot = Quaternion.FromToRotation(rb.transform.up, dif) * rb.rotation;//de Quaternion Rot is de rotatie die we willen hebben uit anders hebben normale

        // With a factor of 50 per second, the slerp reaches the target within about 1/50 s. At
        // large frame times it goes past 1, which Slerp clamps.
        rb.MoveRotation(Quaternion.Slerp(rb.rotation, Rot, 50f * Time.deltaTime));
    }


    public void PlaceNonMoveableObjectOnPlanet(GameObject g, bool setChild = false) {

        Vector3 dif = (g.transform.position - transform.position).normalized;

        Quaternion Rot = Quaternion.FromToRotation(g.transform.up, dif) * g.transform.rotation;//de Quaternion Rot is de rotatie die we willen hebben uit anders hebben normale

        // Static objects are aligned at once, with no smoothing.
        g.transform.rotation = Rot;

        if (setChild) {
            g.transform.SetParent(transform);
        }
    }
}
