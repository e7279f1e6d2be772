/*
 * A fixed-size, named object pool. Pool fills it with inactive clones of a prefab. GetPooledItem
 * activates and returns the first inactive clone, scanning from index 0.
 */
using UnityEngine;

public class PoolItem : MonoBehaviour
{
    public string PoolName;
    public GameObject[] PoolObjects;

    public void Pool(string Name, GameObject Item, int amount)
    {
        PoolName = Name;
        PoolObjects = new GameObject[amount];
        for(int i = 0; i < amount; i++)
        {
            GameObject g = Instantiate(Item);
            g.SetActive(false);
            PoolObjects[i] = g;
        }
    }

    public GameObject GetPooledItem()
    {
        for(int i = 0; i < PoolObjects.Length; i++)
        {
            if (!PoolObjects[i].activeSelf)
            {
                PoolObjects[i].SetActive(true);
                return PoolObjects[i];
            }
        }
        // The pool never grows. When every clone is active, callers get null and must handle it.
        return null;
    }
}
