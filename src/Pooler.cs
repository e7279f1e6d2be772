using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that keeps one PoolItem per pool name; set in Awake because other scripts create
/// their pools in Start.
/// </summary>
public class Pooler : MonoBehaviour
{
    public static Pooler instance;

    Dictionary<string, PoolItem> Pools = new Dictionary<string, PoolItem>();

    void Awake()
    {
        instance = this;
    }

    public void CreatePool(string name, GameObject prefab, int amount)
    {
        // A name that already has a pool keeps it, so several users can ask for the same pool.
        if (Pools.ContainsKey(name))
            return;
        PoolItem pool = gameObject.AddComponent<PoolItem>();
        pool.Pool(name, prefab, amount);
        Pools.Add(name, pool);
    }

    /// <summary>
    /// Returns null when every copy of the pool is in use.
    /// </summary>
    public GameObject GetPoolItem(string name, Vector3 position, Quaternion rotation)
    {
        GameObject item = Pools[name].GetPooledItem();
        if (item != null)
        {
            item.transform.position = position;
            item.transform.rotation = rotation;
        }
        return item;
    }

    public void DisablePoolItem(GameObject item)
    {
        item.SetActive(false);
    }

    public void DisablePoolItem(GameObject item, float seconds)
    {
        StartCoroutine(DisableLater(item, seconds));
    }

    IEnumerator DisableLater(GameObject item, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        item.SetActive(false);
    }

    public void DisableAllOfType(string name)
    {
        foreach (GameObject item in Pools[name].PoolObjects)
            item.SetActive(false);
    }
}
