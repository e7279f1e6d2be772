/*
 * Controls the start menu. Start records which menuUI entries begin inactive. Init then rebinds
 * the animators and hides every entry. After 1.22 s it shows them again, except the recorded ones.
 * SettingsButton toggles the settings button and drawer animations, tracked by opened, and does
 * nothing while the tutorial is open. The mute buttons toggle an Image on fixed menuUI slots.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class StartMenu : MonoBehaviour
{
    public static StartMenu instance;

    public GameObject[] menuUI;
    public GameObject tutorialMenu;
    public Animator settingsDrawer;

    /// <summary>
    /// Holds indices into menuUI of the entries that were inactive at Start. Enable keeps these
    /// hidden. The list is filled once, so later Init calls reuse it.
    /// </summary>
    private List<int> deactive;
    private bool opened;
    private float worldStartDuration = 1.22f;

    private void Start()
    {
        instance = this;

        deactive = new List<int>();
        for (int i = 0; i < menuUI.Length; i++)
        {
            if (!menuUI[i].gameObject.activeSelf)
            {
                deactive.Add(i);
            }
        }

        Init();
    }

    public void Init()
    {
        RebindAllAnim();

        Disable();
        Invoke("Enable", worldStartDuration);
    }

    void Disable()
    {
        for (int i = 0; i < menuUI.Length; i++)
        {
            menuUI[i].SetActive(false);
        }
    }

    void Enable()
    {
        for (int i = 0; i < menuUI.Length; i++)
        {
            menuUI[i].SetActive(true);

            for (int d = 0; d < deactive.Count; d++)
            {
                if (i == deactive[d])
                {
                    menuUI[i].SetActive(false);
                    break;
                }
            }
        }
    }

    public void RebindAllAnim()
    {
        settingsDrawer.Rebind();
        foreach (GameObject g in menuUI)
        {
            if (g.GetComponent<Animator>())
            {
                g.GetComponent<Animator>().Rebind();
            }
        }
    }

    public void SettingsButton()
    {
        if (!tutorialMenu.activeSelf)
        {
            // Depends on menuUI slot 3 holding the settings button's Animator. Reordering the
            // array in the Inspector changes which object animates.
            Animator SettingsButtonAnim = menuUI[3].GetComponent<Animator>();

            if (!opened)
            {
                SettingsButtonAnim.SetBool("Clockwise", true);
                SettingsButtonAnim.SetTrigger("Click");

                settingsDrawer.SetBool("Open", true);
                settingsDrawer.SetTrigger("Click");
                opened = true;
            }
            else
            {
                SettingsButtonAnim.SetBool("Clockwise", false);
                SettingsButtonAnim.SetTrigger("Click");

                settingsDrawer.SetBool("Open", false);
                settingsDrawer.SetTrigger("Click");

                opened = false;
            }
        }
    }

    public void MuteMusicButton()
    {
        Image X = menuUI[9].GetComponent<Image>();
        X.enabled = !X.enabled;
    }

    public void MuteSFXButton()
    {
        Image X = menuUI[4].GetComponent<Image>();
        X.enabled = !X.enabled;
    }

    public void Tutorial()
    {
        // SettingsButton must run before the tutorial is shown, because it does nothing once
        // tutorialMenu is active. In this order it still toggles the drawer.
        SettingsButton();
        tutorialMenu.SetActive(true);
    }
}
