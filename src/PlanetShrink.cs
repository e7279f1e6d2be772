/*
 * Changes the planet's scale through a three-state machine: Shrink scales it down each frame, Grow
 * scales it up until it reaches the starting scale and then switches to Shrink, and Stay leaves it
 * alone. Start records the scale to return to, and Init restores that scale and stops all change.
 * The public methods only select the state that Update acts on.
 */
using UnityEngine;

public class PlanetShrink : MonoBehaviour
{

    public static PlanetShrink instance;

    enum PlanetSizingState
    {
        Grow,
        Shrink,
        Stay
    }

    PlanetSizingState currentSizingState;

    Vector3 startSize;

    public float shrinkSpeed = 0.05f;
    public float GrowSpeed = 0.05f;

    void Start()
    {
        instance = this;
        startSize = transform.localScale;
        currentSizingState = PlanetSizingState.Stay;
    }

    public void Init() {
        transform.localScale = startSize;

        currentSizingState = PlanetSizingState.Stay;
    }

    // Update is called once per frame
    void Update()
    {
        switch (currentSizingState) {
            case PlanetSizingState.Grow:
                // The change compounds per frame: GrowSpeed 0.05 at 60 frames per second
                // multiplies the scale by about 1.00083 each frame, roughly 5% per second.
                transform.localScale *= (1 + GrowSpeed * Time.deltaTime);

                // Only the x component is compared, then the whole vector is set back to the
                // starting scale so growth never overshoots it.
                if (transform.localScale.x >= startSize.x) {
                    //hij moet op zn begin size blijven

                    transform.localScale = startSize;

                    currentSizingState = PlanetSizingState.Shrink;
                }
                break;
            case PlanetSizingState.Shrink:
                // Shrinking has no floor here; the scale keeps falling toward zero until another
                // state is selected.
                transform.localScale *= (1 - shrinkSpeed * Time.deltaTime);
                break;
            case PlanetSizingState.Stay:
                break;
        }


    }

    public void Shrink() {
        currentSizingState = PlanetSizingState.Shrink;
    }
    public void Stay() {
        currentSizingState = PlanetSizingState.Stay;
    }
    public void Grow() {
        currentSizingState = PlanetSizingState.Grow;
    }
}
