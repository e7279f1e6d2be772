using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns one enemy type from its pool at random points on the planet surface, away from the
/// player. EnemyManager keeps several of these on one object.
/// </summary>
public class EnemySpawner : MonoBehaviour
{
    public GameObject EnemyPrefab;
    public float PriorityOfEnemy = 1;
    public int MaxEnemyInRound = 10;
    public float SpawnInterval = 0.5f;

    [HideInInspector]
    public List<GameObject> EnemiesInGame = new List<GameObject>();

    Coroutine SpawnStore;

    void Start()
    {
        Pooler.instance.CreatePool(EnemyPrefab.name, EnemyPrefab, MaxEnemyInRound);
    }

    public void StartSpawning(int amount)
    {
        SpawnStore = StartCoroutine(Spawn(amount));
    }

    public void StopSpawning()
    {
        if (SpawnStore != null)
            StopCoroutine(SpawnStore);
    }

    IEnumerator Spawn(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // The planet is at the origin and its scale is its radius; it may have shrunk since
            // the last enemy.
            float radius = PlanetManager.instance.PlanetCollider.transform.localScale.x;
            Vector3 t_position = Random.onUnitSphere * radius;
            while (Vector3.Distance(PlayerController.instance.transform.position, t_position) < EnemyManager.instance.DistanceAwayFromPlayer)
            {
                t_position = Random.onUnitSphere * radius;
            }

            GameObject enemy = Pooler.instance.GetPoolItem(EnemyPrefab.name, t_position, Quaternion.identity);
            PlanetGravity.instance.PlaceNonMoveableObjectOnPlanet(enemy);
            // A killed copy can come out of the pool again in the same wave; it is listed once.
            if (!EnemiesInGame.Contains(enemy))
                EnemiesInGame.Add(enemy);

            yield return new WaitForSeconds(SpawnInterval);
        }
    }

    public void ClearAllEnemies()
    {
        for (int i = 0; i < EnemiesInGame.Count; i++)
        {
            Pooler.instance.DisablePoolItem(EnemiesInGame[i]);
        }
        EnemiesInGame.Clear();
    }

    public int NumberOfEnemiesAliveInGame()
    {
        int noEnemies = 0;
        for (int i = 0; i < EnemiesInGame.Count; i++)
        {
            if (EnemiesInGame[i].activeSelf && !EnemiesInGame[i].GetComponent<EnemyHealth>().isDead)
                noEnemies++;
        }
        return noEnemies;
    }

    public int NumberOfEnemiesSpawnedInGame()
    {
        return EnemiesInGame.Count;
    }
}
