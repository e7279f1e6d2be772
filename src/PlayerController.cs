/*
 * Moves the player over the planet with a floating touch joystick. Update turns the tracked
 * finger's offset from its anchor into a direction, keeps the last nonzero one for the model's
 * facing, and sets the "Running" animator flag. FixedUpdate pins the body to the planet surface
 * through PlanetGravity and steps it along that direction in the player's own frame. Init restores
 * the starting pose and resets shooter and health, and Nuke damages every living enemy after a
 * short effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    public static PlayerController instance;

    public float speed = 10f;
    public float SmoothTurnValue = 10f;

    public float AmountAboveGround = 0.1f;

    /// <summary>
    /// This is a percentage of screen width: once the finger is farther than this from the anchor,
    /// the anchor is dragged after it.
    /// </summary>
    public float percentageToMoveControllerBase;
    /// <summary>
    /// These are dead zones in percent, x of screen width for sideways movement and y of screen
    /// height for forward movement.
    /// </summary>
    public Vector2 percentageToMove;

    public GameObject PlayerModel;

    public bool CylenoModeActive;

    //COmponents
    Rigidbody rb;
    Animator Animator;
    //Components


    [HideInInspector]
    public float CurrentAmountAboveGround = 0.1f;

    public Vector3 dir;

    public Vector3 lastDir = Vector3.forward;

    public ParticleSystem PickUpParticles;

    public AudioClip NukeSound;



    Vector2 centerPos;
    bool onScreen = false;

    bool isMoving;

    Quaternion _facing;

    Vector3 StartingPos;
    Quaternion StartingRot;

    int FirstTouchFingerID;

    bool ft;

    // Use this for initialization
    void Start()
    {
        instance = this;
        StartingPos = transform.position;
        StartingRot = transform.rotation;

        // The model's starting local rotation is kept as an offset that Turning applies after each
        // LookRotation.
        _facing = PlayerModel.transform.localRotation;

        rb = GetComponent<Rigidbody>();

        Animator = GetComponent<Animator>();
    }

    public void Init()
    {
        GetComponent<PlayerShooter>().Init();
        GetComponent<PlayerHealth>().Init();

        Animator.Rebind();
        transform.position = StartingPos;
        transform.rotation = StartingRot;
        lastDir = Vector3.forward;
        // Velocity is cleared so motion from before the reset does not carry over.
        rb.velocity = new Vector3(0, 0, 0);

        CurrentAmountAboveGround = AmountAboveGround;
    }

    // Update is called once per frame
    void Update()
    {
        if (!PlayerHealth.isDead)
        {

            if (!CylenoModeActive) {
                dir = CheckTouchAxisRaw();
            } else {
                dir = CheckTouchAxisRaw(); //hier kan je iets anders neerzetten als hij speciale shit heeft enzo
            }


            // Keeping the last nonzero direction lets the model keep facing where it last moved
            // once input stops.
            if (dir.x != 0 || dir.z != 0)
            {
                lastDir = dir;
            }

            Turning(lastDir);

            isMoving = dir.x > 0 || dir.x < 0 || dir.z > 0 || dir.z < 0;


            // Movement goes through MovePosition, so leftover velocity is cleared when there is no
            // input so the body does not drift.
            if (!isMoving) rb.velocity = Vector3.zero;


            Animator.SetBool("Running", isMoving);

        }
        else {
            rb.velocity = Vector3.zero;
            dir = Vector3.zero;
        }
    }


    private void Turning(Vector3 dir)
    {
        // Player Model Rotatie
        Quaternion _newFacing = Quaternion.LookRotation(dir.normalized);

        // Applying the stored offset keeps the model's own rest rotation on top of the new
        // heading.
        _newFacing *= _facing;

        PlayerModel.transform.localRotation = Quaternion.Lerp(PlayerModel.transform.localRotation, _newFacing, Time.deltaTime * SmoothTurnValue);
    }
    private void FixedUpdate()
    {
        // The body is first pinned to the surface at the current hover height, which PlayerHealth
        // lowers on death, then stepped along the input.
        PlanetGravity.instance.StayOnSurface(rb, CurrentAmountAboveGround);

        // dir is in the player's local frame; TransformDirection turns it into world space and
        // normalising gives diagonal input the same speed as straight input.
        rb.MovePosition(rb.position + transform.TransformDirection(dir).normalized * speed * Time.deltaTime);
    }

    Vector3 CheckTouchAxisRaw() {
        if (Input.touchCount > 0)
        {

            // A new anchor is taken only while no finger is tracked: the first touch in its Began
            // phase becomes the tracked finger and its position the joystick centre.
            if (!onScreen)
            {
                ft = false;
                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).phase == TouchPhase.Began)
                    {
                        centerPos = Input.GetTouch(i).position;
                        onScreen = true;
                        FirstTouchFingerID = Input.GetTouch(i).fingerId;
                        ft = true;
                        break;
                    }
                }
            }

            if (ft)
            {
                Touch touch = new Touch();

                for (int i = 0; i < Input.touchCount; i++)
                {
                    if (Input.GetTouch(i).fingerId == FirstTouchFingerID)
                    {
                        touch = Input.GetTouch(i);
                        break;
                    }
                }

                // A finger that ends still yields movement this frame; the next call looks for a
                // new anchor.
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    onScreen = false;
                }

                Vector2 from = touch.position - centerPos;
                float fromMag = from.magnitude; //vergelijk met mag om te wisten of het buiten een bepaalde afstand is
                Vector2 normalized = from / fromMag;
                //Player movement 
                Vector3 TouchMovement = new Vector3(fromMag >= (percentageToMove.x / 100) * Screen.width ? normalized.x : 0f, 0, fromMag >= (percentageToMove.y / 100) * Screen.height ? normalized.y : 0f);



                // Past the base radius the anchor moves so the finger sits exactly at that radius:
                // radius 100, anchor (0,0) and touch (250,0) give a new anchor of (150,0).
                if (fromMag > (percentageToMoveControllerBase / 100) * Screen.width)
                {

                    Vector2 tempMoveToPos = centerPos + (normalized.normalized * ((percentageToMoveControllerBase / 100) * Screen.width));

                    Vector2 deltaTouchMovement = touch.position - tempMoveToPos;

                    centerPos = centerPos + deltaTouchMovement;
                }

                return TouchMovement;
            }

            // This is reached when fingers are down but none is tracked and none began this frame.
            onScreen = false;
            return Vector3.zero;

        }
        else
        {
            onScreen = false;
            return Vector3.zero;
        }
    }

    public void PickUpParticlesShow()
    {
        PickUpParticles.Stop();
        PickUpParticles.Play();
    }

    public void PickUpParticlesShow(Color particlesColor)
    {
        PickUpParticles.Stop();

        var temp = PickUpParticles.main;
        temp.startColor = particlesColor;

        PickUpParticles.Play();
    }

    public void Nuke() { //kill all enemies.
        StartCoroutine(NukeEffect());
    }

    IEnumerator NukeEffect() {
        SoundManager.instance.PlaySFX(NukeSound, 1f);

        GameObject G = Pooler.instance.GetPoolItem("NukeParticle", new Vector3(0, 0, 0), Quaternion.identity);
        Pooler.instance.DisablePoolItem(G, 5f); //zet die unactive nadat effect over is

        // Enemies take damage 0.85 seconds after the sound and particle start; the particle itself
        // is disabled after 5 seconds.
        yield return new WaitForSeconds(0.85f);

        List<GameObject> enemies = EnemyManager.instance.AllEnemiesAliveInGame();

        if (enemies != null) {
            for (int i = 0; i < enemies.Count; i++) {
                enemies[i].GetComponent<EnemyHealth>().TakeHealth(5f);
            }
        }
    } 
}
