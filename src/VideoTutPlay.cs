/*
 * Points this VideoPlayer at VideoName inside the Android package's assets folder through a
 * jar:file URL.
 */
using UnityEngine;
using UnityEngine.Video;

public class VideoTutPlay : MonoBehaviour
{
    public string VideoName;

    void Awake()
    {
        var player = GetComponent<VideoPlayer>();
        string path = "jar:file://" + Application.dataPath + "!/assets/" + VideoName;
        player.url = path;
    }
}
