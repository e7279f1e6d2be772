using System.IO;
using UnityEngine;

/// <summary>
/// Saves the highest waves and the first-run flag to a text file, and reads them back on Awake.
/// </summary>
public class DataSaveManager : MonoBehaviour
{
    public static DataSaveManager instance;

    string path;

    void Awake()
    {
        instance = this;
        path = Application.persistentDataPath + "/save.txt";
        if (File.Exists(path))
        {
            string[] lines = File.ReadAllLines(path);
            GameManager.HighestWave = int.Parse(lines[0]);
            GameManager.HighestWaveStoredInGoogle = int.Parse(lines[1]);
            GameManager.FirstTime = bool.Parse(lines[2]);
        }
    }

    public void save()
    {
        File.WriteAllText(path, GameManager.HighestWave + "\n" + GameManager.HighestWaveStoredInGoogle + "\n" + GameManager.FirstTime);
    }
}
