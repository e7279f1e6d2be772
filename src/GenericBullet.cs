using UnityEngine;

/// <summary>
/// Pooled bullet that flies over the planet surface in the shooter's local direction until it
/// hits an enemy or has flown its range.
/// </summary>
public class GenericBullet : MonoBehaviour
{
    public float speed = 20;
    public float range = 30;
    public float AmountAboveGround = 0.5f;

    Rigidbody rb;
    Vector3 direction;
    float damage;
    float distanceFlown;

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    public void BulletSet(Vector3 direction, float damage)
    {
        this.direction = direction;
        this.damage = damage;
        distanceFlown = 0;
    }

    void FixedUpdate()
    {
        // Moves like the player: snapped to the surface, then a step along its local direction.
        PlanetGravity.instance.StayOnSurface(rb, AmountAboveGround);
        Vector3 step = transform.TransformDirection(direction).normalized * speed * Time.deltaTime;
        rb.MovePosition(rb.position + step);

        distanceFlown += step.magnitude;
        if (distanceFlown > range)
            Remove();
    }

    void OnTriggerEnter(Collider other)
    {
        EnemyHealth enemy = other.GetComponent<EnemyHealth>();
        if (enemy != null && !enemy.isDead)
        {
            enemy.TakeHealth(damage);
            GameObject hit = Pooler.instance.GetPoolItem("HitParticles", transform.position, transform.rotation);
            Pooler.instance.DisablePoolItem(hit, 1f);
            Remove();
        }
    }

    void Remove()
    {
        GameManager.instance.BulletsInGame.Remove(gameObject);
        Pooler.instance.DisablePoolItem(gameObject);
    }
}
