/*
 * A pickup that grants one of two gun types. Init chooses the type and sets the child material to
 * match. Touching the player hands that type to the player's shooter, plays the sound, and shows
 * particles in the matching color. Then the object returns to the pool.
 */
using UnityEngine;

public class GunPickUp : MonoBehaviour
{
    public Material BurstGunMat, TrippleGunMat;
    public Color BurstGunParticleColor, TrippleParticleColor;
    public AudioClip PickUpSound;

    private PlayerShooter.GunTypes CurrentGunPickUpType;

    private Rigidbody rb;
    private Renderer render;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        render = GetComponent<Renderer>();
    }

    public void Init()
    {
        //Randomize Gun Pick up

        int GunTypePickUp = Random.Range(0, 2);
        // Random.Range(0, 2) yields only 0 or 1, so rerolling until the value differs from the
        // current type makes each Init take the other value. The field starts at 0, so the first
        // Init gives 1, the next gives 0, and so on.
        while (GunTypePickUp == (int)CurrentGunPickUpType)
        {
            GunTypePickUp = Random.Range(0, 2);
        }

        CurrentGunPickUpType = (PlayerShooter.GunTypes)GunTypePickUp;

        switch (CurrentGunPickUpType)
        {
            case PlayerShooter.GunTypes.Burst:
                GetComponentInChildren<Renderer>().material = BurstGunMat;
                break;
            case PlayerShooter.GunTypes.Triple:
                GetComponentInChildren<Renderer>().material = TrippleGunMat;
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerShooter>().ChangeShootType(CurrentGunPickUpType);
            SoundManager.instance.PlaySFX(PickUpSound, 1);

            // The particle color is chosen by the same type the shooter just received, so the
            // visual cue matches the granted gun.
            switch (CurrentGunPickUpType)
            {
                case PlayerShooter.GunTypes.Burst:
                    PlayerController.instance.PickUpParticlesShow(BurstGunParticleColor);
                    break;
                case PlayerShooter.GunTypes.Triple:
                    PlayerController.instance.PickUpParticlesShow(TrippleParticleColor);
                    break;
            }

            Pooler.instance.DisablePoolItem(gameObject);
        }
    }
}
