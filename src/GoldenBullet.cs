using UnityEngine;

/// <summary>
/// A GenericBullet that carries its own, larger damage.
/// </summary>
public class GoldenBullet : GenericBullet
{
    public float GoldenDamage = 50;

    public void BulletSet(Vector3 direction)
    {
        BulletSet(direction, GoldenDamage);
    }
}
