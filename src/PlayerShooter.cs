/*
 * Turns screen taps into shots for the current gun type. Update calls CheckShoot while the player
 * is alive. CheckShoot opens a tap window when a touch begins off the UI and fires if that touch
 * ends before TimeCheckForTap closes the window. shoot then dispatches on CurrentGun, gated by
 * reloadTimer. Each bullet comes from a Pooler pool created in Start, is aimed with
 * PlayerController.lastDir and is added to GameManager.BulletsInGame. ChangeShootType switches
 * guns: Burst or Triple last PowerUpTime seconds before DeactivatePowerUp returns to Basic, while
 * Golden fires once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PlayerShooter : MonoBehaviour {
    /// <summary>
    /// These values index icons, so icons must be ordered Burst, Triple, Basic, Golden.
    /// </summary>
    public enum GunTypes {
        Burst,
        Triple,
        Basic,
        Golden
    }

    public GameObject GenericBulletPrefab, GoldenBulletPrefab;
    [HideInInspector] public GunTypes CurrentGun;
    public ParticleSystem MuzzleFlashParticles;
    public ParticleSystem MuzzleFlashParticlesGold;
    public GameObject HitParticlesPrefab;

    public AudioClip ShootSound;
    public AudioClip GoldenBulletShootSound;

    public Image bulletIcon;
    public Sprite[] icons;
    public float timeToDetectTap = 0.5f;

    // Timers
    public float BasicReloadTime = 60f;
    public float BurstReloadTime = 40f;
    public float TripleReloadTime = 20f;
    public float PowerUpTime = 30f;
    private float reloadTimer;

    // Values
    public float BulletDamage = 10.0f;

    // Private members
    private PlayerController PC;
    private Vector2 StartFingerPos;
    /// <summary>
    /// True while a tap window is open, from an off-UI touch beginning until either that touch ends
    /// or timeToDetectTap elapses.
    /// </summary>
    private bool Check;
    private Animator Anim;
    public Slider PowerUpSlider;

    private Coroutine DeactivatePowerUpStore;
    private bool PowerUpActive;
    private Coroutine TapTimeCheck;

    // Use this for initialization
    public void Start() {
        Pooler.instance.CreatePool("GenericBullet", GenericBulletPrefab, 100);
        Pooler.instance.CreatePool("GoldenBullet", GoldenBulletPrefab, 100);
        Pooler.instance.CreatePool("HitParticles", HitParticlesPrefab, 100);

        Anim = GetComponent<Animator>();
        PC = GetComponent<PlayerController>();
    }

    public void Init() {
        // Starting the timer at BasicReloadTime lets the first Basic tap fire at once, since shoot
        // needs reloadTimer >= BasicReloadTime.
        reloadTimer = BasicReloadTime;
        bulletIcon.sprite = icons[(int)GunTypes.Basic];
        CurrentGun = GunTypes.Basic;
        PowerUpSlider.gameObject.SetActive(false);
        PowerUpSlider.maxValue = PowerUpTime;
        PowerUpSlider.minValue = 0;
        PowerUpSlider.value = 0;

        Pooler.instance.DisableAllOfType("GenericBullet");
        Pooler.instance.DisableAllOfType("GoldenBullet");
    }

    public void ChangeShootType(GunTypes type) {
        // Stopping the earlier countdown keeps a previous power-up's timer from reverting the gun
        // partway through the new one.
        if (DeactivatePowerUpStore != null) {
            StopCoroutine(DeactivatePowerUpStore);
        }

        PowerUpActive = false;
        PowerUpSlider.value = 0;

        CurrentGun = type;
        // A large value makes the next tap fire immediately after any switch; with the default
        // BurstReloadTime of 40, 10000 >= 40 passes at once.
        reloadTimer = 10000.0f;

        // Only Burst and Triple are timed power-ups with a visible slider; Basic is the default
        // and Golden reverts after its single shot.
        if (type != GunTypes.Golden && type != GunTypes.Basic) {
            DeactivatePowerUpStore = StartCoroutine(DeactivatePowerUp());
            PowerUpActive = true;
            PowerUpSlider.gameObject.SetActive(true);
            PowerUpSlider.value = PowerUpTime;
        }
        else {
            PowerUpSlider.gameObject.SetActive(false);
        }

        bulletIcon.sprite = icons[(int)type];
    }

    /// <summary>
    /// Runs PowerUpTime seconds after a Burst or Triple switch and restores the Basic gun, hiding
    /// the slider; the large timer value lets the first Basic tap fire straight away.
    /// </summary>
    private IEnumerator DeactivatePowerUp() {
        yield return new WaitForSeconds(PowerUpTime);

        CurrentGun = GunTypes.Basic;
        PowerUpActive = false;
        PowerUpSlider.value = 0;
        PowerUpSlider.gameObject.SetActive(false);
        bulletIcon.sprite = icons[(int)GunTypes.Basic];

        reloadTimer = 10000.0f;
    }

    private void Update() {
        if (!PlayerHealth.isDead) {
            CheckShoot();
        }

        // The slider starts at PowerUpTime and loses frame time here, so it nears zero as
        // DeactivatePowerUp fires; this runs even while the player is dead.
        if (PowerUpActive) {
            PowerUpSlider.value -= Time.deltaTime;
        }
    }

    private void CheckShoot() {
        reloadTimer += Time.deltaTime;

        if (Input.touchCount > 0) {
            for (var i = 0; i < Input.touchCount; i++) {
                var firstTouch = Input.GetTouch(i);

                // A tap fires on release rather than on press, and the break stops scanning other
                // touches once a shot is taken this frame.
                if (firstTouch.phase == TouchPhase.Ended && Check) {
                    Check = false;
                    StopCoroutine(TapTimeCheck);
                    shoot();
                    break;
                }

                // The !Check test ignores new touches while a window is already open, and touches
                // that begin on UI never open one.
                if (firstTouch.phase == TouchPhase.Began && !Check) {
                    if (!GameManager.instance.IsTouchOnUI(Input.GetTouch(i).fingerId)) {
                        Check = true;
                        TapTimeCheck = StartCoroutine(TimeCheckForTap());
                    }
                }
            }
        }

        //for editor only
        if (Input.GetKeyDown(KeyCode.Space)) {
            shoot();
        }
    }

    /// <summary>
    /// Closes the tap window, so a touch held longer than timeToDetectTap ends without shooting.
    /// </summary>
    private IEnumerator TimeCheckForTap() {
        yield return new WaitForSeconds(timeToDetectTap);
        Check = false;
    }

    private void shoot() {
        switch (CurrentGun) {
            case GunTypes.Basic:
                if (reloadTimer >= BasicReloadTime) {
                    BasicShoot();
                    reloadTimer = 0.0f;
                }

                break;
            case GunTypes.Burst:
                if (reloadTimer >= BurstReloadTime) {
                    StartCoroutine(BurstShoot());
                    reloadTimer = 0.0f;
                }

                break;
            case GunTypes.Triple:
                if (reloadTimer >= TripleReloadTime) {
                    TripleShoot();
                    reloadTimer = 0.0f;
                }

                break;
            // Golden has no reload gate, but GoldenShoot switches back to Basic, so it fires once
            // per activation.
            case GunTypes.Golden:
                GoldenShoot();

                break;
            default:
                break;
        }
    }

    private void GoldenShoot() {
        SoundManager.instance.PlaySFX(GoldenBulletShootSound, 1.0f);

        MuzzleFlashParticlesGold.Stop();
        MuzzleFlashParticlesGold.Play();
        var go = Pooler.instance.GetPoolItem("GoldenBullet", transform.position, transform.rotation);
        go.GetComponent<GoldenBullet>().BulletSet(PC.lastDir);

        ChangeShootType(GunTypes.Basic);
        GameManager.instance.BulletsInGame.Add(go);
    }

    private void BasicShoot() {
        SoundManager.instance.PlaySFX(ShootSound, 1.0f);

        MuzzleFlashParticles.Stop();
        MuzzleFlashParticles.Play();
        var go = Pooler.instance.GetPoolItem("GenericBullet", transform.position, transform.rotation);
        go.GetComponent<GenericBullet>().BulletSet(PC.lastDir, BulletDamage);
        GameManager.instance.BulletsInGame.Add(go);
    }

    /// <summary>
    /// Fires three bullets 0.1 seconds apart; shoot resets reloadTimer when the burst starts, and
    /// lastDir is read again for each bullet.
    /// </summary>
    private IEnumerator BurstShoot() {
        for (var i = 0; i < 3; i++) {
            SoundManager.instance.PlaySFX(ShootSound, 1.0f);

            MuzzleFlashParticles.Stop();
            MuzzleFlashParticles.Play();
            var go = Pooler.instance.GetPoolItem("GenericBullet", transform.position, transform.rotation);
            go.GetComponent<GenericBullet>().BulletSet(PC.lastDir, BulletDamage);
            GameManager.instance.BulletsInGame.Add(go);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void TripleShoot() {
        MuzzleFlashParticles.Stop();
        MuzzleFlashParticles.Play();

        var go = Pooler.instance.GetPoolItem("GenericBullet", transform.position, transform.rotation);
        go.GetComponent<GenericBullet>().BulletSet(PC.lastDir, BulletDamage);
        SoundManager.instance.PlaySFX(ShootSound, 1.0f);
        GameManager.instance.BulletsInGame.Add(go);

        go = Pooler.instance.GetPoolItem("GenericBullet", transform.position, transform.rotation);
        go.GetComponent<GenericBullet>().BulletSet(PC.lastDir, BulletDamage);
        // The two outer bullets are turned -10 and +10 degrees about their own Y axis after
        // BulletSet, relative to the centre one.
        go.transform.Rotate(0, -10, 0, Space.Self);
        SoundManager.instance.PlaySFX(ShootSound, 1.0f);
        GameManager.instance.BulletsInGame.Add(go);

        go = Pooler.instance.GetPoolItem("GenericBullet", transform.position, transform.rotation);
        go.GetComponent<GenericBullet>().BulletSet(PC.lastDir, BulletDamage);
        go.transform.Rotate(0, 10, 0, Space.Self);
        SoundManager.instance.PlaySFX(ShootSound, 1.0f);
        GameManager.instance.BulletsInGame.Add(go);
    }
}
