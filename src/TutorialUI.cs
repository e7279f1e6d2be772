/*
 * A two-page tutorial with a video on each page. On every enable it sets the close button from
 * noClose, caches both VideoPlayers, and shows page one. ShowPageTwo swaps the pages and, when
 * noClose is set, reveals the close button only then. Each page change restarts its clip from
 * frame 0 through PrepareAndPlay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Video;

using UnityEngine.SceneManagement;

using UnityEngine.UI;

public class TutorialUI : MonoBehaviour
{
    public bool noClose;
    public GameObject closeButton;

    public GameObject[] pages;
    public VideoClip Page1Clip, Page2Clip;

    private VideoPlayer page1Vid, page2Vid;

    private void OnEnable()
    {
        if (noClose)
        {
            closeButton.SetActive(false);
        }
        else
        {
            closeButton.SetActive(true);
        }

        // Players are looked up once, inactive pages included, and reused on later openings.
        if (page1Vid == null)
        {
            page1Vid = pages[0].GetComponentInChildren<VideoPlayer>(true);
        }

        if (page2Vid == null)
        {
            page2Vid = pages[1].GetComponentInChildren<VideoPlayer>(true);
        }

        ShowPageOne();
    }

    public void ShowPageOne()
    {
        pages[0].SetActive(true);
        pages[1].SetActive(false);

        page1Vid.clip = Page1Clip;
        page1Vid.frame = 0;
        StartCoroutine(PrepareAndPlay(page1Vid));
    }

    public void ShowPageTwo()
    {
        pages[0].SetActive(false);
        pages[1].SetActive(true);

        if (noClose)
        {
            closeButton.SetActive(true);
        }

        page2Vid.clip = Page2Clip;
        page2Vid.frame = 0;
        StartCoroutine(PrepareAndPlay(page2Vid));
    }

    IEnumerator PrepareAndPlay(VideoPlayer VP)
    {
        // The image stays black until the player is prepared, so no stale frame shows. The polling
        // uses real time, so it also works while timeScale is 0.
        VP.GetComponent<RawImage>().color = Color.black;
        VP.Prepare();
        while (!VP.isPrepared)
        {
            yield return new WaitForSecondsRealtime(.01f);
        }
        VP.Play();
        VP.GetComponent<RawImage>().color = Color.white;
    }

    public void CloseTutorial()
    {
        gameObject.SetActive(false);
        // Clears noClose so the next opening shows the close button straight away.
        noClose = false;
    }
}
