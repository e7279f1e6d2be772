/*
 * Gathers enemies from every EnemySpawner component on EnemySpawnerObject, plus a pooled boss, so
 * GameManager can start and stop a wave, count or list live enemies, and clear them all. A live
 * enemy is one whose GameObject is active and whose EnemyHealth is not dead. Start must run before
 * any other call, because it fills EnemySpawners and creates the boss pool that SpawnBoss draws
 * from.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public static EnemyManager instance;

    public GameObject EnemySpawnerObject;
    public GameObject BossPrefab;
    public float DistanceAwayFromPlayer = 10;

    [HideInInspector]
    public EnemySpawner[] EnemySpawners;
    [HideInInspector]
    public List<GameObject> BossEnemies = new List<GameObject>();

    /// <summary>
    /// Last boss taken from the pool; it counts as live only while it is active and not dead.
    /// </summary>
    GameObject BossSpawned;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        // Ten pooled bosses, keyed by the prefab's name, which SpawnBoss uses again.
        Pooler.instance.CreatePool(BossPrefab.name, BossPrefab, 10);
        EnemySpawners = EnemySpawnerObject.GetComponents<EnemySpawner>();
    }

    public void Init()
    {
        StopSpawning();
        clearAllEnemies();
    }

    void Update()
    {
        // Debug key that logs the live enemy count.
        if (Input.GetKeyDown(KeyCode.U))
        {
            Debug.Log("All Alive In Game" + NumberOfEnemiesAliveInGame());
        }
    }

    /// <summary>
    /// Asks each spawner to clear its enemies, returns the boss and everything in BossEnemies to
    /// the pool, then starts BossEnemies afresh.
    /// </summary>
    public void clearAllEnemies()
    {
        for (int i = 0; i < EnemySpawners.Length; i++)
        {
            EnemySpawners[i].ClearAllEnemies();
        }

        if (BossSpawned != null) 
        {
            Pooler.instance.DisablePoolItem(BossSpawned);
        }

        for (int i = 0; i < BossEnemies.Count; i++)
        {
            Pooler.instance.DisablePoolItem(BossEnemies[i]);
        }

        BossEnemies = new List<GameObject>();
    }

    /// <summary>
    /// Returns null rather than an empty list when nothing is alive, so callers must check for
    /// null.
    /// </summary>
    public List<GameObject> AllEnemiesAliveInGame()
    {
        List<GameObject> Enemies = new List<GameObject>();
        for (int i = 0; i < EnemySpawners.Length; i++)
        {
            for (int j = 0; j < EnemySpawners[i].EnemiesInGame.Count; j++)
            {
                if(!EnemySpawners[i].EnemiesInGame[j].GetComponent<EnemyHealth>().isDead 
                    && EnemySpawners[i].EnemiesInGame[j].activeSelf)
                {
                    Enemies.Add(EnemySpawners[i].EnemiesInGame[j]);
                }
            }
        }

        if (BossSpawned != null && BossSpawned.activeSelf && !BossSpawned.GetComponent<EnemyHealth>().isDead)
        {
            Enemies.Add(BossSpawned);
        }

        for (int i = 0; i < BossEnemies.Count; i++)
        {
            if (!BossEnemies[i].GetComponent<EnemyHealth>().isDead
                && BossEnemies[i].activeSelf)
            {
                Enemies.Add(BossEnemies[i]);
            }
        }

        if (Enemies.Count == 0 || Enemies == null)
            return null;

        return Enemies;
    }

    /// <summary>
    /// Uses the same liveness rule as AllEnemiesAliveInGame, but each spawner counts its own
    /// enemies.
    /// </summary>
    public int NumberOfEnemiesAliveInGame()
    {
        int noEnemies = 0;
        for (int i = 0; i < EnemySpawners.Length; i++)
        {
            noEnemies += EnemySpawners[i].NumberOfEnemiesAliveInGame();
        }

        if (BossSpawned != null && BossSpawned.activeSelf && !BossSpawned.GetComponent<EnemyHealth>().isDead)
        {
            noEnemies += 1;
        }

        for (int i = 0; i < BossEnemies.Count; i++)
        {
            if (!BossEnemies[i].GetComponent<EnemyHealth>().isDead
                && BossEnemies[i].activeSelf)
            {
                noEnemies += 1;
            }
        }

        return noEnemies;
    }

    public int NumberOfEnemiesSpawnedInGame()
    {
        int noEnemies = 0;
        for (int i = 0; i < EnemySpawners.Length; i++)
        {
            noEnemies += EnemySpawners[i].NumberOfEnemiesSpawnedInGame();
        }
        return noEnemies;
    }

    /// <summary>
    /// Each spawner gets wave² / PriorityOfEnemy enemies, rounded and capped at its
    /// MaxEnemyInRound. For example, wave 4 with priority 2 gives 8, or 5 with a cap of 5. Returns
    /// the sum, which CheckStats uses as the wave's kill target.
    /// </summary>
    public int StartSpawning(int wave)
    {
        int TotalEnemyCount = 0;
        for (int i = 0; i < EnemySpawners.Length; i++)
        {
            int amount = Mathf.RoundToInt(wave * wave / EnemySpawners[i].PriorityOfEnemy);
            if (amount >= EnemySpawners[i].MaxEnemyInRound)
                amount = EnemySpawners[i].MaxEnemyInRound;
            TotalEnemyCount += amount;
            EnemySpawners[i].StartSpawning(amount);
        }

        return TotalEnemyCount;
    }

    public void StopSpawning()
    {
        for (int i = 0; i < EnemySpawners.Length; i++)
        {
            EnemySpawners[i].StopSpawning();
        }
    }

    public void SpawnBoss(int wave)
    {
        // A random point on a sphere whose radius is the planet's x scale plus half the boss's
        // height, so the boss starts on the surface.
        Vector3 t_position = Random.onUnitSphere * (PlanetManager.instance.PlanetCollider.transform.localScale.x + (BossPrefab.transform.localScale.y/2));

        // Resampled until the point is at least DistanceAwayFromPlayer from the player.
        while (Vector3.Distance(PlayerController.instance.transform.position, t_position) < DistanceAwayFromPlayer)
        {
            t_position = Random.onUnitSphere * (PlanetManager.instance.PlanetCollider.transform.localScale.x + (BossPrefab.transform.localScale.y/2));
        }

        BossSpawned = Pooler.instance.GetPoolItem(BossPrefab.name, t_position, Quaternion.identity);
        // Passes the wave number to the boss through SetDetails.
        BossSpawned.GetComponent<BossSpecial>().SetDetails(wave);
    }
}
