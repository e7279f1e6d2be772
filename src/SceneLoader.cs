/*
 * Starts the game. On Start it registers the shared instance, activates the Google Play Games
 * platform, and loads build scene 1 once sign-in reports back. Both LoadScene overloads go through
 * one coroutine. It shows the loading screen, waits half a second, then loads the scene
 * asynchronously.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class SceneLoader : MonoBehaviour
{
    public static SceneLoader instance;

    public GameObject LoadingScreenUIObject;

    private void Start()
    {
        instance = this;

        // Activate the Google Play Games platform
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();

        // The callback ignores success, so scene 1 loads whether sign-in succeeded or failed.
        Social.localUser.Authenticate((bool success) =>
        {
            LoadScene(1);
        });
    }

    public void LoadScene(int SceneIndex)
    {
        StartCoroutine(SceneLoadProcessor(SceneIndex));
    }

    public void LoadScene(string SceneName)
    {
        // The index in the build list: GetSceneByName only finds scenes that are already loaded.
        StartCoroutine(SceneLoadProcessor(SceneUtility.GetBuildIndexByScenePath(SceneName)));
    }

    IEnumerator SceneLoadProcessor(int SceneIndex)
    {
        LoadingScreenUIObject.SetActive(true);

        //Wait for Scene Loading Transition
        yield return new WaitForSeconds(0.5f);

        AsyncOperation async = SceneManager.LoadSceneAsync(SceneIndex);

        while (!async.isDone)
        {
            yield return null;
        }
    }
}
