using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the camera on top of the place CameraFollow gives it; a new shake replaces a running one.
/// </summary>
public class CameraShake : MonoBehaviour
{
    [System.Serializable]
    public class Properties
    {
        public float Strength = 0.3f;
        public float Duration = 0.3f;
    }

    Coroutine ShakeStore;

    public void StartShake(Properties properties)
    {
        if (ShakeStore != null)
            StopCoroutine(ShakeStore);
        ShakeStore = StartCoroutine(Shake(properties));
    }

    IEnumerator Shake(Properties properties)
    {
        float elapsed = 0;
        while (elapsed < properties.Duration)
        {
            // CameraFollow sets the position in LateUpdate, so the offset is added after it and
            // never builds up.
            yield return new WaitForEndOfFrame();
            transform.position += Random.insideUnitSphere * properties.Strength * (1 - elapsed / properties.Duration);
            elapsed += Time.deltaTime;
        }
    }
}
