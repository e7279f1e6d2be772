using System.Collections;
using UnityEngine;

/// <summary>
/// Boss set up by EnemyManager.SpawnBoss: health grows with the wave, and minions appear around it
/// while it lives.
/// </summary>
public class BossSpecial : MonoBehaviour
{
    public float HealthPerWave = 10;
    public GameObject MinionPrefab;
    public float MinionInterval = 4;
    public int MinionsPerSpawn = 2;
    public float MinionDistance = 3;

    EnemyHealth health;

    public void SetDetails(int wave)
    {
        health = GetComponent<EnemyHealth>();
        health.MaxHealth = HealthPerWave * wave;
        health.Health = health.MaxHealth;

        // Every boss copy asks for the pool; only the first request creates it.
        Pooler.instance.CreatePool(MinionPrefab.name, MinionPrefab, 20);
        // Going back to the pool deactivates the boss, which stops this coroutine.
        StartCoroutine(SpawnMinions());
    }

    IEnumerator SpawnMinions()
    {
        while (!health.isDead)
        {
            yield return new WaitForSeconds(MinionInterval);
            for (int i = 0; i < MinionsPerSpawn; i++)
            {
                // An offset from the boss, pushed out to the planet surface (planet at the origin).
                Vector3 t_position = (transform.position + Random.onUnitSphere * MinionDistance).normalized * PlanetManager.instance.PlanetCollider.transform.localScale.x;
                GameObject minion = Pooler.instance.GetPoolItem(MinionPrefab.name, t_position, Quaternion.identity);
                if (minion == null)
                    continue;
                PlanetGravity.instance.PlaceNonMoveableObjectOnPlanet(minion);
                if (!EnemyManager.instance.BossEnemies.Contains(minion))
                    EnemyManager.instance.BossEnemies.Add(minion);
            }
        }
    }
}
