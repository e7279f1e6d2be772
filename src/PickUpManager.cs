/*
 * Spawns pickups at random points on the planet while spawning is on, keeping at most
 * maxNumberOfPickUps alive. A timer advances only while the count is below that cap, and every
 * timeBeforeCreatePickUp seconds it picks a prefab by rolling 0–99 against sorted priority
 * thresholds. Each pickup comes from the pool and is returned after a lifetime chosen at random
 * from TimingsToDisablePickUps. GameManager turns spawning on and off through StartSpawning and
 * Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class PickUpManager : MonoBehaviour
{
    public static PickUpManager instance;

    public int maxNumberOfPickUps = 3;
    public float timeBeforeCreatePickUp = 20;
    public float[] TimingsToDisablePickUps = {5, 30, 60};
    public GameObject[] PickUpPrefabs;
    public float[] priorities;
    public GameObject NukeParticlePrefab;

    private SphereCollider PlanetCollider;

    float timer = 0;

    List<GameObject> CurrentPickUpsInGame;

    private bool startSpawning;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        startSpawning = false;
        // Pickup positions use this collider's scale as the planet radius.
        PlanetCollider = PlanetGravity.instance.GetComponent<SphereCollider>();

        Pooler.instance.CreatePool("NukeParticle", NukeParticlePrefab, 10);
        for (int i = 0; i < PickUpPrefabs.Length; i++)
        {
            // 100 pooled copies per prefab, keyed by prefab name.
            Pooler.instance.CreatePool(PickUpPrefabs[i].name, PickUpPrefabs[i], 100);
        }

        //need to sort priority for best use
        int i1, j, flag = 1;
        // Sorts the priorities in ascending order so they form increasing thresholds; each
        // prefab moves with its priority.
        int numLength = priorities.Length;
        // Both arrays are indexed together, so PickUpPrefabs must be at least as long as
        // priorities. The sort stops after a pass with no swaps.
        for (i1 = 1; (i1 <= numLength) && flag == 1; i1++)
        {
            flag = 0;
            for (j = 0; j < (numLength - 1); j++)
            {
                if (priorities[j + 1] < priorities[j])      // ascending order
                {
                    float temp = priorities[j];
                    priorities[j] = priorities[j + 1];
                    priorities[j + 1] = temp;
                    GameObject tempPrefab = PickUpPrefabs[j];
                    PickUpPrefabs[j] = PickUpPrefabs[j + 1];
                    PickUpPrefabs[j + 1] = tempPrefab;
                    flag = 1;               // indicates that a swap occurred.
                }
            }
        }
    }

    /// <summary>
    /// Also creates the tracking list through ClearPickUps, which Update needs before spawning is
    /// turned on.
    /// </summary>
    public void Init()
    {
        timer = 0;
        StopSpawning();
    }

    public void StartSpawning()
    {
        startSpawning = true;
    }

    public void StopSpawning()
    {
        ClearPickUps();
        startSpawning = false;
    }

    public void ClearPickUps()
    {
        if (CurrentPickUpsInGame != null)
        {
            for (int i = 0; i < CurrentPickUpsInGame.Count; i++)
            {
                CurrentPickUpsInGame[i].SetActive(false);
            }
        }
        // A fresh list, so the pickups just deactivated are no longer tracked.
        CurrentPickUpsInGame = new List<GameObject>();
    }

    void Update()
    {
        if (startSpawning)
        {
            for (int i = 0; i < CurrentPickUpsInGame.Count; i++)
            {
                // Pickups the pooler has already disabled at the end of their lifetime stop
                // counting toward the cap.
                if (CurrentPickUpsInGame[i].activeSelf == false)
                {
                    CurrentPickUpsInGame.Remove(CurrentPickUpsInGame[i]);
                }
            }
            if (CurrentPickUpsInGame.Count < maxNumberOfPickUps)
            {
                timer += Time.deltaTime;
                if (timer >= timeBeforeCreatePickUp)
                {
                    timer = 0;
                    // Integer roll from 0 to 99. Prefab i wins when the roll is above
                    // priorities[i] and no higher than the next threshold, or 100 for the last
                    // prefab. With sorted priorities 10, 50, 80, a roll of 30 picks prefab 0, 90
                    // picks prefab 2, and 5 spawns nothing until the timer runs out again.
                    float number = Random.Range(0, 100);
                    for (int i = 0; i < priorities.Length; i++)
                    {
                        if (i != priorities.Length - 1)
                        {
                            if (number > priorities[i] && number <= priorities[i + 1])
                            {
                                SpawnPickUp(PickUpPrefabs[i]);
                                break;
                            }
                        }
                        else
                        {
                            if (number > priorities[i] && number <= 100)
                            {
                                SpawnPickUp(PickUpPrefabs[i]);
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    void SpawnPickUp(GameObject pickUpPrefab)
    {
        // Placed 0.2 inside the planet's x scale, then PlanetGravity puts the pickup on the
        // surface.
        Vector3 t_position = Random.onUnitSphere * (PlanetCollider.transform.localScale.x-0.2f);

        GameObject PickUp = Pooler.instance.GetPoolItem(pickUpPrefab.name, t_position, Quaternion.identity);
        // A gun pickup switches between Burst and Triple each time it is brought out.
        if (PickUp.GetComponent<GunPickUp>())
            PickUp.GetComponent<GunPickUp>().Init();
        PlanetGravity.instance.PlaceNonMoveableObjectOnPlanet(PickUp);
        CurrentPickUpsInGame.Add(PickUp);
        // Returned to the pool after one of the listed lifetimes, chosen at random (5, 30 or 60 s
        // by default).
        Pooler.instance.DisablePoolItem(PickUp, TimingsToDisablePickUps[Random.Range(0,TimingsToDisablePickUps.Length)]);
    }
}
