/*
 * Tracks player health, shows it as sprites and runs the death sequence. TakeHealth lowers health
 * and shakes the camera, then either plays the hit sound or, at zero or below, sets the static
 * isDead flag and starts Die. Die plays the death animation and sound, lowers the hover height,
 * hides the in-game UI, stops planet sizing, and after five seconds calls GameManager.Die. Init
 * and Revive restore full health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour
{
    /// <summary>
    /// This flag is static, so PlayerController and PlanetManager check it without a reference to
    /// this component.
    /// </summary>
    public static bool isDead = false;


    public float MaxHealth = 100f;

    public float HeigthAboveGroundOnDeath = 0.05f;

    float currentHealth;

    public AudioClip DeathSound;
    public GameObject[] HealthSprites;
    public AudioClip HitSound;

    public CameraShake.Properties LoseHealthCameraShake;

    Animator Anim;
    CameraShake currentCamShake;

    public void Start()
    {
        Anim = GetComponent<Animator>();

        currentCamShake = Camera.main.GetComponent<CameraShake>();

    }
    public void Init()
    {
        isDead = false;
        currentHealth = MaxHealth;
        for (int i = 0; i < HealthSprites.Length; i++)
        {
            HealthSprites[i].SetActive(true);
        }
    }

    public void TakeHealth(float HealthToTake)
    {


        if (!isDead)
        {
            currentHealth -= HealthToTake;

            currentCamShake.StartShake(LoseHealthCameraShake);

            if (currentHealth <= 0 && !isDead)
            {
                currentHealth = 0;
                isDead = true;
                StartCoroutine(Die());
            }
            else
            {
                SoundManager.instance.PlaySFX(HitSound, 1f);
            }
            // Sprites from the truncated current health up to the maximum are switched off: with
            // 100 max and 95.5 health, indices 95 to 99 are hidden.
            for (int i = (int)currentHealth; i < (int)MaxHealth; i++)
            {
                HealthSprites[i].SetActive(false);
            }
        }

    }

    public void Revive()
    {
        Init();
        // This restores the normal hover height that Die lowered.
        PlayerController.instance.CurrentAmountAboveGround = PlayerController.instance.AmountAboveGround;
        Anim.Rebind();
    }

    IEnumerator Die()
    {
        Anim.SetTrigger("Death");

        PlayerController.instance.CurrentAmountAboveGround = HeigthAboveGroundOnDeath;

        SoundManager.instance.PlaySFX(DeathSound, 1f);


        GameManager.instance.InGameUIObject.SetActive(false);

        PlanetShrink.instance.Stay();

        yield return new WaitForSeconds(5);

        GameManager.instance.Die();
    }

}
