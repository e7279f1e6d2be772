using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the program as its start does and plays it with the start's input: frames, fingers, keys
/// and clicks.
/// </summary>
static class Play
{
    public static string SaveFolder;

    /// <summary>
    /// A fresh start of the program on a new save folder (or the given one), up to the menu.
    /// </summary>
    public static void Start(bool firstRun = false, string saveFolder = null, bool toMenu = true)
    {
        Engine.Reset();
        SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "planet-tests", Guid.NewGuid().ToString("N"));
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", SaveFolder);
        GameManager.HighestWave = 1;
        GameManager.HighestWaveStoredInGoogle = 0;
        GameManager.FirstTime = firstRun;
        GameManager.TimingInGameForAds = 0;
        GameManager.NumberOfGamesPlayedForAds = 0;
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        SceneManager.LoadScene(0);
        if (toMenu) Engine.Run(2);
    }

    public static void Wait(float seconds) => Engine.Run(seconds);

    public static void Click(string name)
    {
        Assert.True(Scenes.Click(name), name + " is not on screen");
        Engine.Frame();
    }

    /// <summary>
    /// Play from the menu up to the moment the first wave's enemies start to come.
    /// </summary>
    public static void ToFirstWave()
    {
        Click("Play");
        Wait(5.6f);
    }

    public static void Tap(float x = 540, float y = 960, bool overUI = false)
    {
        Engine.Touch(10, x, y, overUI);
        Engine.Frame();
        Engine.Release(10);
        Engine.Frame();
    }

    public static GameObject[] Tagged(string tag) =>
        Engine.Objects.Where(g => g.activeInHierarchy && g.CompareTag(tag)).ToArray();

    public static GameObject Find(string name) => Engine.Objects.First(g => g.name == name);

    public static Transform Player => PlayerController.instance.transform;

    public static float PlanetSize => PlanetGravity.instance.transform.localScale.x;

    public static int Hearts => PlayerController.instance.GetComponent<PlayerHealth>().HealthSprites.Count(h => h.activeSelf);

    /// <summary>
    /// Kills every enemy as it comes until the next wave starts.
    /// </summary>
    public static void ClearWave()
    {
        int wave = GameManager.WaveCounter;
        for (int i = 0; i < 200 && GameManager.WaveCounter == wave; i++)
        {
            foreach (var enemy in Tagged("Enemy").Concat(Tagged("Boss")).Concat(Tagged("Minion")))
                enemy.GetComponent<EnemyHealth>().TakeHealth(1000);
            Wait(0.5f);
        }
    }

    /// <summary>
    /// Lets the planet collapse and the player die; the game takes over 5 s later.
    /// </summary>
    public static void Collapse()
    {
        for (int i = 0; i < 2000 && !PlayerHealth.isDead; i++) Engine.Frame();
        Wait(5.1f);
    }

    /// <summary>
    /// Puts the object on the surface just in front of the player.
    /// </summary>
    public static void PutAhead(GameObject g, float distance)
    {
        g.transform.position = Player.position + Player.forward * distance;
    }
}
