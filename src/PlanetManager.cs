/*
 * Fills the planet with pooled scenery when the game starts and drains the player's health once
 * the planet has shrunk too far. Start registers the singleton, takes the sphere collider from the
 * PlanetGravity instance, makes one pool per scenery prefab, then calls Init, which scatters the
 * scenery and sets the animator's "Idle" flag. Start reads PlanetGravity.instance, Pooler.instance
 * and PlayerController.instance, so those must already be assigned when it runs. The three scenery
 * arrays are read in parallel by index.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlanetManager : MonoBehaviour
{

    public static PlanetManager instance;

    /// <summary>
    /// Index i of EnviromentStuffPlaceMentOffset and RangeSpawnForEnviromentStuff belongs to
    /// EnviromentStuff[i], so both arrays need at least as many entries as this one.
    /// </summary>
    public GameObject[] EnviromentStuff;
    public float[] EnviromentStuffPlaceMentOffset;
    /// <summary>
    /// Both components are truncated to int; x is the smallest and y the largest number of copies
    /// to spawn, with y included.
    /// </summary>
    public Vector2[] RangeSpawnForEnviromentStuff;
    public float SmallestWorldSizeBeforeDeath = 0.1f;

    public Animator planetAnim;
    [HideInInspector]
    public SphereCollider PlanetCollider;

    PlayerHealth PH;


    void Start()
    {
        instance = this;
        PlanetCollider = PlanetGravity.instance.GetComponent<SphereCollider>();

        for (int i = 0; i < EnviromentStuff.Length; i++)
        {
            // The pool key is the prefab's name, which SpawnEnviroment reuses, and its size is the
            // largest spawn count plus five; for a range of (2, 6) that gives 11.
            Pooler.instance.CreatePool(EnviromentStuff[i].name, EnviromentStuff[i], (int)RangeSpawnForEnviromentStuff[i].y + 5);
        }

        PH = PlayerController.instance.gameObject.GetComponent<PlayerHealth>();

        Init();
    }
    void Update()
    {
        // This runs every frame while the x scale is at or below the threshold, so the player
        // loses 4 health per frame, not per second.
        if (PlanetGravity.instance.gameObject.transform.localScale.x <= SmallestWorldSizeBeforeDeath && !PlayerHealth.isDead) {
            PH.TakeHealth(4f);
        }
    }

    public void Init()
    {
        SpawnEnviroment();
        planetAnim.SetBool("Idle", true);
    }


    void SpawnEnviroment()
    {

        List<Vector3> placedEnviromentDontPlaceClose = new List<Vector3>();




        // The list starts with this point, so no scenery lands within 5 units of it.
        placedEnviromentDontPlaceClose.Add(new Vector3(0, 11, 0)); // dit is dan de plek waar de player weer gaat spawnen als die dood is

        for (int i = 0; i < EnviromentStuff.Length; i++)
        {

            // Random.Range with ints excludes its upper bound, hence the +1; a range of (2, 6)
            // yields 2 through 6.
            int ObjectsSpawnAmount = Random.Range((int)RangeSpawnForEnviromentStuff[i].x, (int)RangeSpawnForEnviromentStuff[i].y + 1);

            for (int j = 0; j < ObjectsSpawnAmount; j++)
            {

                // The radius is the planet's x scale minus the prefab's offset; with scale 10 and
                // offset 0.5, the point lies 9.5 units from the origin.
                Vector3 randPos = Random.onUnitSphere * (PlanetCollider.transform.localScale.x - EnviromentStuffPlaceMentOffset[i]);

                bool tryAgain = true;

                // After each redraw the scan starts again from the first point, so a position is
                // accepted only when it is at least 5 units from every point recorded so far.
                while (tryAgain)
                {
                    tryAgain = false;

                    for (int k = 0; k < placedEnviromentDontPlaceClose.Count; k++)
                    {

                        if (Vector3.Distance(randPos, placedEnviromentDontPlaceClose[k]) < 5)
                        {
                            randPos = Random.onUnitSphere * (PlanetCollider.transform.localScale.x - EnviromentStuffPlaceMentOffset[i]);
                            tryAgain = true;
                            break;
                        }
                    }
                }

                GameObject EnviromentObject = Pooler.instance.GetPoolItem(EnviromentStuff[i].name, randPos, Quaternion.identity);

                // This turns the object's up axis away from the planet centre and parents it to
                // the planet, so it shrinks and grows with the planet.
                PlanetGravity.instance.PlaceNonMoveableObjectOnPlanet(EnviromentObject, true);

                // The position is read back from the placed object and recorded, so later objects
                // keep their distance from it.
                placedEnviromentDontPlaceClose.Add(EnviromentObject.transform.position);
            }
        }
    }

    public void StopAnimation()
    {
        planetAnim.SetBool("Idle", false);
    }

    public void RestartAnimation()
    {
        // Rebind returns the animator to its default state before the flag is set again.
        planetAnim.Rebind();
        planetAnim.SetBool("Idle", true);
    }
}
