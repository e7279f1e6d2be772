/*
 * When the player's collider enters this trigger, switches the player's gun to Golden, plays the
 * pickup sound, shows tinted particles, and returns this object to the pool.
 */
using UnityEngine;

public class GoldenBulletPickUp : MonoBehaviour
{
    public AudioClip PickUpSound;
    public Color PickUpParticlesColor;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<PlayerShooter>().ChangeShootType(PlayerShooter.GunTypes.Golden);
            SoundManager.instance.PlaySFX(PickUpSound, 1);
            PlayerController.instance.PickUpParticlesShow(PickUpParticlesColor);
            Pooler.instance.DisablePoolItem(gameObject);
        }
    }
}
