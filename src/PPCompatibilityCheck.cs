/*
 * On Awake, turns off this object's post-processing when the graphics device name, lowercased,
 * contains a specific GPU family string.
 */
using UnityEngine;
using UnityEngine.PostProcessing;

public class PPCompatibilityCheck : MonoBehaviour
{
    void Awake()
    {
        if (SystemInfo.graphicsDeviceName.ToLower().Contains("mali-t"))
        {
            GetComponent<PostProcessingBehaviour>().enabled = false;
        }
    }
}
