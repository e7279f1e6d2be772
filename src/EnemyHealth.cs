using UnityEngine;

/// <summary>
/// Enemy health; full again each time the enemy comes out of the pool, and a kill counts for the
/// wave and sends the enemy back.
/// </summary>
public class EnemyHealth : MonoBehaviour
{
    public float MaxHealth = 10;

    [HideInInspector]
    public float Health;
    [HideInInspector]
    public bool isDead;

    void OnEnable()
    {
        Health = MaxHealth;
        isDead = false;
    }

    public void TakeHealth(float amount)
    {
        if (isDead)
            return;

        Health -= amount;
        if (Health <= 0)
        {
            isDead = true;
            GameManager.EnemiesKilled++;
            Pooler.instance.DisablePoolItem(gameObject);
        }
    }
}
