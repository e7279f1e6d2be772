/*
 * Shares a screenshot with text through the native share sheet. ShareScreenshotWithText hides the
 * given objects, pauses an optional animator, removes any old screenshot, and requests a capture.
 * delayedShare then polls until the file exists, restores the objects and animator, and passes the
 * file path to NativeShare.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class ShareScript : MonoBehaviour {

    public static ShareScript instance;

    public string TextToShare = "Sup man!";
    private string ScreenshotName = "screenshot.png";
    private string screenShotPath;

    void Start()
    {
        instance = this;
        screenShotPath = Application.persistentDataPath + "/" + ScreenshotName;
    }

    public void ShareScreenshotWithText(GameObject[] gameobjectsToEnableAtEnd = null, Animator MainAnimator = null)
    {
        if (MainAnimator != null)
            MainAnimator.enabled = false;

        if (gameobjectsToEnableAtEnd != null)
        {
            for (int n = 0; n < gameobjectsToEnableAtEnd.Length; n++)
            {
                gameobjectsToEnableAtEnd[n].SetActive(false);
            }
        }

        // The old file must be deleted first because delayedShare treats the file's existence as
        // the sign that the new capture is written. A leftover file would end that wait
        // immediately.
        if (File.Exists(screenShotPath))
        {
            File.Delete(screenShotPath);
        }

        ScreenCapture.CaptureScreenshot(ScreenshotName);

        StartCoroutine(delayedShare(TextToShare, gameobjectsToEnableAtEnd, MainAnimator));
    }

    IEnumerator delayedShare(string text, GameObject[] gameobjectsToEnableAtEnd = null, Animator MainAnimator = null)
    {
        // Polls in real time every 0.05 s, so the wait still finishes while Time.timeScale is 0.
        while (!File.Exists(screenShotPath))
        {
            yield return new WaitForSecondsRealtime(.05f);
        }

        if (MainAnimator != null)
            MainAnimator.enabled = true;

        if (gameobjectsToEnableAtEnd != null)
        {
            for (int n = 0; n < gameobjectsToEnableAtEnd.Length; n++)
            {
                gameobjectsToEnableAtEnd[n].SetActive(true);
            }
        }

        NativeShare.Share(text, screenShotPath, "", "", "image/png", true, "");
    }
}
