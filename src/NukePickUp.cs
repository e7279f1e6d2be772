/*
 * On player contact, plays the pickup sound and particles, triggers the player controller's nuke,
 * and returns the pickup to the pool.
 */
using UnityEngine;

public class NukePickUp : MonoBehaviour
{
    public AudioClip PickUpSound;
    public Color PickUpParticlesColor;
    public CameraShake.Properties NukeCameraShake;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            SoundManager.instance.PlaySFX(PickUpSound, 1);
            PlayerController.instance.PickUpParticlesShow(PickUpParticlesColor);
            PlayerController.instance.Nuke();
            // Invoke finds ShakeCam by its name as a string, so renaming the method makes the
            // delayed shake silently stop.
            Invoke("ShakeCam", 1f);
            Pooler.instance.DisablePoolItem(gameObject);
        }
    }

    void ShakeCam()
    {
        Camera.main.GetComponent<CameraShake>().StartShake(NukeCameraShake);
    }
}
