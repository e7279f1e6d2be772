/*
 * Runs the game as a state machine driven from Update. The menu state resets everything and shows
 * the menu, and play starts a reset that leads into a timed wave transition. The playing state
 * shrinks the planet and checks whether the wave is cleared. On death the game either offers a
 * one-time, ad-funded revive with a real-time countdown or shows the game-over screen, records the
 * highest wave, reports it to the Social leaderboard and saves. Pause, Menu and Dead hand over to
 * Wait after one frame, and from there buttons and coroutines move the game on. Time.timeScale is
 * zeroed on pause, revive and death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

public class GameManager : MonoBehaviour
{
    enum GameStates
    {
        Playing,
        Pause,
        NextWave,
        Reset,
        Menu,
        Dead,
        Reviving,
        Wait
    }

    public static GameManager instance;
    public GameObject MenuUIObject, GameOverUIObject, PauseUIObject, InGameUIObject, TutorialUIObject, ReviveUIObject, CreditsUIObject;
    public GameObject QuiteToastBox;
    public GameObject ViewModeUIObjects;
    public GameObject TakePicandShareButtonUIObject;
    public GameObject CloseViewModeButtonUIObject;

    public Text WaveText, GameOverWave, HighestWaveTextMenu, HighestWaveTextGameOver, ReviveCountDownTimer;
    /// <summary>
    /// Static, so these counters keep their values across scene loads. WaveCounter is the wave
    /// being fought, so completed waves are WaveCounter - 1.
    /// </summary>
    public static int WaveCounter = 1, HighestWave = 1;
    /// <summary>
    /// Last score the leaderboard confirmed; a higher HighestWave keeps being reported until a
    /// report succeeds.
    /// </summary>
    public static int HighestWaveStoredInGoogle;
    public static int EnemiesKilled;

    private GameStates currentGameState;
    /// <summary>
    /// Spawning is true once this wave's spawning has started. NextWaveCalled keeps NextWaveTrans
    /// to one run per transition. UsedReviveForOneGame allows one revive per game.
    /// </summary>
    private bool Spawning, NextWaveCalled, UsedReviveForOneGame;
    /// <summary>
    /// Wave that spawns a boss. It rises by 5 each time a boss wave is cleared, so bosses come on
    /// waves 5, 10, 15 and so on.
    /// </summary>
    private int WaveToCallBoss = 5;
    /// <summary>
    /// Wave-text and between-wave coroutines, kept so Init can stop them when a game restarts
    /// during a transition.
    /// </summary>
    private List<Coroutine> CoroutineStore = new List<Coroutine>();
    /// <summary>
    /// Seconds left on the revive countdown; setting it to 0 ends ReviveMenuUIAnimation at its next
    /// tick.
    /// </summary>
    private float tempTime;
    private Coroutine DisableReviveOptionStore;

    private PostProcessingProfile m_Profile;
    /// <summary>
    /// True while ReviveMenuUIAnimation runs, so the Reviving state starts the countdown only once.
    /// </summary>
    private bool displayed;
    /// <summary>
    /// True while a ReviveMenuVignette coroutine runs, so callers do not start an overlapping one.
    /// </summary>
    private bool vignetteTransitioning;

    [HideInInspector]
    public List<GameObject> BulletsInGame = new List<GameObject>();
    public int totalNumberOfEnemiesInWave;
    public bool IsPause;

    private bool CreditsShow;

    public static bool FirstTime = true;

    /// <summary>
    /// Counted in unscaled seconds, so it also grows in menus, pauses and death screens, and is
    /// compared against minutes × 60.
    /// </summary>
    public static float TimingInGameForAds;
    public static int NumberOfGamesPlayedForAds;
    public float TimingBeforShowingAdsMinutes = 3f;
    public int GamesToPlayBeforeShowingAds = 3;

    public float TimeToWaitAtReviveMenu = 8f;

    private bool AllowQuit;
    private bool FirstBackClick;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;
        MenuUIObject.SetActive(false);
        GameOverUIObject.SetActive(false);
        PauseUIObject.SetActive(false);
        InGameUIObject.SetActive(false);
        TutorialUIObject.SetActive(false);
        ReviveUIObject.SetActive(false);
        CreditsUIObject.SetActive(false);
        QuiteToastBox.SetActive(false);

        // Starting in Menu makes the first Update run Init and show the menu.
        currentGameState = GameStates.Menu;
        WaveText.enabled = false;

        // The camera's post-processing profile, whose vignette the revive countdown animates.
        m_Profile = Camera.main.GetComponent<PostProcessingBehaviour>().profile;
        StartCoroutine(ReviveMenuVignette(false));


        CameraFollow.instance.target = PlayerController.instance.gameObject.transform;
    }

    /// <summary>
    /// Resets per-game state and every manager for a new game. WaveCounter starts at 0 because
    /// NextWaveTrans raises it to 1 before the first wave.
    /// </summary>
    public void Init()
    {
        WaveCounter = 0;
        WaveToCallBoss = 5;
        NextWaveCalled = false;
        UsedReviveForOneGame = false;
        Spawning = false;
        EnemiesKilled = 0;
        totalNumberOfEnemiesInWave = 0;
        IsPause = false;
        MenuUIObject.SetActive(false);
        GameOverUIObject.SetActive(false);
        PauseUIObject.SetActive(false);
        InGameUIObject.SetActive(true);
        QuiteToastBox.SetActive(false);
        AllowQuit = false;
        FirstBackClick = false;

        // Stops the previous game's wave-text and wave-delay coroutines so they cannot change the
        // state after the reset.
        for (int i = 0; i < CoroutineStore.Count; i++)
        {
            StopCoroutine(CoroutineStore[i]);
        }
        CoroutineStore = new List<Coroutine>();

        PlayerController.instance.gameObject.SetActive(true);
        PlayerController.instance.Init();
        PlanetShrink.instance.Init();
        PickUpManager.instance.Init();
        EnemyManager.instance.Init();
        ViewController.instance.Init();

        CameraFollow.instance.target = PlayerController.instance.gameObject.transform;

        BulletsInGame = new List<GameObject>();

        StartCoroutine(ReviveMenuVignette(false));
        ViewModeUIObjects.SetActive(false);

        // Rebinding returns these panels' animators to their default state for the next time they
        // are shown.
        GameOverUIObject.GetComponent<Animator>().Rebind();
        ReviveUIObject.GetComponent<Animator>().Rebind();
        PauseUIObject.GetComponent<Animator>().Rebind();
    }

    void Update()
    {
        // Unscaled, so the ad timer keeps counting while timeScale is 0.
        TimingInGameForAds += Time.unscaledDeltaTime;

        switch (currentGameState)
        {
            case GameStates.Playing:
                PlanetShrink.instance.Shrink();
                CheckStats();
                break;
            // Pause needs only one frame here; PressContinue sets Playing again.
            case GameStates.Pause:
                currentGameState = GameStates.Wait;
                break;
            // Runs every frame of the transition, but NextWaveCalled lets only the first call do
            // any work.
            case GameStates.NextWave:
                NextWaveTrans();
                break;
            // Set by PressPlayWaitForAnim: resets the game, then starts the first wave transition.
            case GameStates.Reset:
                Init();
                currentGameState = GameStates.NextWave;
                break;
            // Init resets everything, then the menu is shown with the player hidden. Back-key
            // quitting is enabled only from here.
            case GameStates.Menu:
                Init();
                InGameUIObject.SetActive(false);
                PauseUIObject.SetActive(false);
                MenuUIObject.SetActive(true);
                GameOverUIObject.SetActive(false);
                PlayerController.instance.gameObject.SetActive(false);
                if (FirstTime)
                {
                    StartCoroutine(ShowTutorialForFirstTime());
                }
                if (HighestWave > 0)
                {
                    HighestWaveTextMenu.enabled = true;
                    HighestWaveTextMenu.text = "Highest Wave: " + HighestWave;
                }
                else
                {
                    HighestWaveTextMenu.enabled = false;
                }
                AllowQuit = true;
                currentGameState = GameStates.Wait;
                break;
            case GameStates.Dead:
                currentGameState = GameStates.Wait;
                break;
            // Runs on the first Reviving frame and on any later frame when the countdown is not
            // already running.
            case GameStates.Reviving:
                if(!displayed)
                    StartCoroutine(ReviveMenuUIAnimation());
                break;
            case GameStates.Wait:
                if (AllowQuit)
                {
                    CheckQuit();
                }
                break;
        }
    }

    /// <summary>
    /// Two back-key releases within 2 seconds quit the game. The first release shows the toast and
    /// sets FirstBackClick, and ResetClick clears it again.
    /// </summary>
    private void CheckQuit()
    {
        // Tested before the arming block, so the release that sets FirstBackClick cannot also quit
        // in the same frame.
        if(FirstBackClick && Input.GetKeyUp(KeyCode.Escape))
        {
            Application.Quit();
        }

        if (Input.GetKeyUp(KeyCode.Escape) && !FirstBackClick)
        {
            FirstBackClick = true;
            QuiteToastBox.SetActive(true);
            StartCoroutine(ResetClick());
        }
    }

    private IEnumerator ResetClick()
    {
        yield return new WaitForSeconds(2f);
        FirstBackClick = false;
        QuiteToastBox.SetActive(false);
    }

    /// <summary>
    /// Shows the tutorial with noClose set, then clears FirstTime and saves, so it appears only
    /// once.
    /// </summary>
    private IEnumerator ShowTutorialForFirstTime()
    {
        yield return new WaitForSeconds(2f);
        TutorialUIObject.GetComponent<TutorialUI>().noClose = true;
        TutorialUIObject.SetActive(true);
        FirstTime = false;
        DataSaveManager.instance.save();
    }

    public void PressPlay()
    {
        Time.timeScale = 1f;
        MenuUIObject.SetActive(false);
        GameOverUIObject.SetActive(false);
        // Counts this game toward the every-N-games ad.
        NumberOfGamesPlayedForAds++;
        AllowQuit = false;

        // The 0.5 s wait runs on scaled time, which is why timeScale is set to 1 first.
        StartCoroutine(PressPlayWaitForAnim());
    }

    private IEnumerator PressPlayWaitForAnim()
    {
        yield return new WaitForSeconds(0.5f);
        currentGameState = GameStates.Reset;
    }

    public void PressPause()
    {
        InGameUIObject.SetActive(false);
        PauseUIObject.SetActive(true);
        IsPause = true;
        PickUpManager.instance.StartSpawning();
        Time.timeScale = 0f;
        currentGameState = GameStates.Pause;
    }

    public void PressContinue()
    {
        Time.timeScale = 1f;
        IsPause = false;
        InGameUIObject.SetActive(true);
        PauseUIObject.SetActive(false);
        PauseUIObject.GetComponent<Animator>().Rebind();
        PickUpManager.instance.StartSpawning();
        currentGameState = GameStates.Playing;
    }

    public void PressBackToMenu()
    {
        PlanetManager.instance.RestartAnimation();
        StartMenu.instance.Init();

        Time.timeScale = 1f;
        // Setting Menu makes the next Update run Init and show the menu.
        currentGameState = GameStates.Menu;
    }

    void NextWaveTrans()
    {
        if (!NextWaveCalled)
        {
            WaveCounter++;
            EnemiesKilled = 0;
            totalNumberOfEnemiesInWave = 0;
            Spawning = false;
            // On a boss wave the text says so and boss music plays; on other waves the main music
            // comes back if boss music is still on.
            if (WaveToCallBoss == WaveCounter)
            {
                CoroutineStore.Add(StartCoroutine(ShowWaveText("Boss Wave")));
                SongManager.instance.PlayBossMusic();
            }
            else
            {
                if (SongManager.instance.bossFight)
                {
                    SongManager.instance.PlayMainMusic();
                }
                CoroutineStore.Add(StartCoroutine(ShowWaveText("Wave " + WaveCounter)));
            }
            
            // After the 5-second pause the state becomes Playing, and CheckStats then starts this
            // wave's spawning.
            CoroutineStore.Add(StartCoroutine(WaitForBetweenWave()));
            PlanetShrink.instance.Grow();
            NextWaveCalled = true;
        }
    }
    
    IEnumerator WaitForBetweenWave()
    {
        yield return new WaitForSeconds(5);
        NextWaveCalled = false;
        currentGameState = GameStates.Playing;
    }


    /// <summary>
    /// Types the text one character every 0.1 s, holds it for 2 s, then erases it from the end. For
    /// "Wave 3" (6 characters) i runs from 1 to 6; Remove(0) leaves an empty string and the loop
    /// ends.
    /// </summary>
    IEnumerator ShowWaveText(string text)
    {
        WaveText.enabled = true;
        WaveText.text = null;
        foreach (char letter in text)
        {
            WaveText.text += letter;
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(2f);
        int i = 1;
        while (WaveText.text.Length != 0)
        {
            // Keeps the index passed to Remove from going negative.
            if (text.Length-i >= 0)
            {
                WaveText.text = text.Remove(text.Length - i);
                i++;
            }

            yield return new WaitForSeconds(0.1f);
        }

        WaveText.enabled = false;
    }

    public void Die()
    {
        // A revive is offered only when an ad is ready and no revive has been used this game.
        if (Advertisement.IsReady() && !UsedReviveForOneGame)
        {
            ShowReviveOptions();
        }
        else
        {
            ShowDeathScreen();
        }
    }

    public void ShowDeathScreen()
    {
        // An interstitial plays after 3 minutes (180 s) of total time or after 3 games by default,
        // and both counters then restart.
        if (TimingInGameForAds >= TimingBeforShowingAdsMinutes * 60f || NumberOfGamesPlayedForAds >= GamesToPlayBeforeShowingAds)
        {
            AdsManager.instance.ShowGeneralAd();
            TimingInGameForAds = 0f;
            NumberOfGamesPlayedForAds = 0;
        }
        // Ends any revive countdown and its timeout, because this method is also reached from the
        // revive menu.
        tempTime = 0f;
        if (DisableReviveOptionStore != null)
        {
            StopCoroutine(DisableReviveOptionStore);
        }
        InGameUIObject.SetActive(false);
        ReviveUIObject.SetActive(false);
        GameOverUIObject.SetActive(true);
        // Dying in wave 3 shows "Waves: 2" and may raise HighestWave to 2.
        GameOverWave.text = "Waves: " + (WaveCounter - 1);
        if (WaveCounter - 1 > HighestWave)
        {
            HighestWave = WaveCounter - 1;
        }

        if (HighestWave > HighestWaveStoredInGoogle)
            UpdateLeaderboard(HighestWave);

        HighestWaveTextGameOver.text = "Highest Wave: " + HighestWave;

        DataSaveManager.instance.save();

        // Places the view-mode object at the player, so ViewMode starts where the player died.
        ViewController.instance.transform.position = PlayerController.instance.transform.position;
        ViewController.instance.transform.rotation = PlayerController.instance.transform.rotation;

        currentGameState = GameStates.Dead;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Runs only for a signed-in user. HighestWaveStoredInGoogle changes only after a successful
    /// report, so a failed report is tried again after the next death or leaderboard open.
    /// </summary>
    void UpdateLeaderboard(int waveToUpdate)
    {
        if (Social.localUser.authenticated)
            Social.ReportScore(waveToUpdate, GPGSIds.leaderboard_astro_leaderboard, (bool success) => 
            {
                if (success)
                {
                    HighestWaveStoredInGoogle = waveToUpdate;
                    DataSaveManager.instance.save();
                }
            });
    }

    public void ShowLeaderboard()
    {
        if (Social.localUser.authenticated)
            Social.ShowLeaderboardUI();
        else
            Social.localUser.Authenticate((bool success) =>
            {
                if (success)
                {
                    if (HighestWave > HighestWaveStoredInGoogle)
                        UpdateLeaderboard(HighestWave);
                    Social.ShowLeaderboardUI();
                }
            });
    }


    /// <summary>
    /// Both the timeout and the countdown run on real time because timeScale is set to 0 here.
    /// </summary>
    void ShowReviveOptions()
    {
        InGameUIObject.SetActive(false);
        ReviveUIObject.SetActive(true);
        DisableReviveOptionStore = StartCoroutine(DisableReviveMenu());
        tempTime = TimeToWaitAtReviveMenu;

        currentGameState = GameStates.Reviving;
        Time.timeScale = 0f;
    }

    /// <summary>
    /// If the countdown runs out without a revive, the game-over screen follows. RevivePlayer and
    /// ShowDeathScreen stop this coroutine.
    /// </summary>
    IEnumerator DisableReviveMenu()
    {
        yield return new WaitForSecondsRealtime(TimeToWaitAtReviveMenu);
        ShowDeathScreen();
    }

    /// <summary>
    /// Called from the rewarded-ad callback: resumes play, revives the player and clears space
    /// around them.
    /// </summary>
    public void RevivePlayer()
    {
        Time.timeScale = 1f;
        InGameUIObject.SetActive(true);
        GameOverUIObject.SetActive(false);
        ReviveUIObject.SetActive(false);
        // Ends the countdown at its next tick, which then resets its own look.
        tempTime = 0f;
        StartCoroutine(ReviveMenuVignette(false));
        PlayerController.instance.gameObject.GetComponent<PlayerHealth>().Revive();
        if (DisableReviveOptionStore != null)
        {
            StopCoroutine(DisableReviveOptionStore);
        }
        // AllEnemiesAliveInGame returns null when nothing is alive, hence the null-conditional and
        // the check below.
        GameObject[] HealthTransfer = EnemyManager.instance.AllEnemiesAliveInGame()?.ToArray();
        if (HealthTransfer != null)
        {
            for (int i = 0; i < HealthTransfer.Length; i++)
            {
                // Calls TakeHealth(3) on each live enemy within 10 units of the player.
                if (Vector3.Distance(HealthTransfer[i].transform.position, PlayerController.instance.gameObject.transform.position) <= 10)
                    HealthTransfer[i].GetComponent<EnemyHealth>().TakeHealth(3);
            }
        }

        // Loops over a copy because matching bullets are removed from BulletsInGame inside the
        // loop. Bullets within 15 units go back to the pool.
        GameObject[] temp = BulletsInGame?.ToArray();
        if (temp != null)
        {
            for (int i = 0; i < temp.Length; i++)
            {
                if (Vector3.Distance(temp[i].transform.position, PlayerController.instance.gameObject.transform.position) <= 15)
                {
                    BulletsInGame.Remove(temp[i]);
                    Pooler.instance.DisablePoolItem(temp[i]);
                }
            }
        }
        UsedReviveForOneGame = true;
        currentGameState = GameStates.Playing;
    }

    /// <summary>
    /// Ticks once per real second: it shows tempTime, then subtracts 1. With 8 s the text runs from
    /// 8 down to 1, and it turns red and shakes once the value drops to 3.
    /// </summary>
    IEnumerator ReviveMenuUIAnimation()
    {
        displayed = true;
        Animator tempAnim = ReviveUIObject.GetComponent<Animator>();
        Image radial = ReviveUIObject.GetComponentInChildren<Image>();
        Color defaultColor = radial.color;
        tempAnim.SetBool("Tick", true);
        while (tempTime > 0)
        {
            // Keeps the vignette darkened, starting it again on any tick when no transition is
            // running.
            if (!vignetteTransitioning)
                StartCoroutine(ReviveMenuVignette(true));
            ReviveCountDownTimer.text = tempTime.ToString();
            yield return new WaitForSecondsRealtime(1f);
            tempTime -= 1;
            if (tempTime <= 3)
            {
                radial.color = Color.red;
                tempAnim.SetBool("Shake", true);
            }
        }
        // Restores the animator flags, the colour and the vignette, and clears displayed so a
        // later revive can start a new countdown.
        if (tempTime <= 0 || currentGameState == GameStates.Dead)
        {
            if (!vignetteTransitioning)
                StartCoroutine(ReviveMenuVignette(false));
            tempAnim.SetBool("Tick", false);
            tempAnim.SetBool("Shake", false);
            displayed = false;
            radial.color = defaultColor;
        }
    }

    /// <summary>
    /// Lerps the vignette on unscaled time so it animates while timeScale is 0, writing the changed
    /// settings back to the profile every frame. With a factor of 3 × elapsed, show reaches its
    /// target in about 1/3 s; hide uses 1 × elapsed and takes about 1 s.
    /// </summary>
    IEnumerator ReviveMenuVignette(bool show)
    {
        VignetteModel.Settings vignette = m_Profile.vignette.settings;
        float elapsed = 0.0f;
        vignetteTransitioning = true;
        if (show)
        {
            vignette.rounded = true;
            Color32 newColor = new Color32(13, 4, 32, 1);
            Color currColor = vignette.color;
            float currSmoothness = vignette.smoothness;
            float currIntensity = vignette.intensity;

            while (vignette.intensity != 0.6f &&
                vignette.color != newColor &&
                vignette.smoothness != 1f)
            {
                elapsed += Time.unscaledDeltaTime;
                vignette.intensity = Mathf.Lerp(currIntensity, 0.6f, 3f * elapsed);
                vignette.smoothness = Mathf.Lerp(currSmoothness, 1, 3f * elapsed);
                vignette.color = Color.Lerp(currColor, newColor, 3f * elapsed);
                m_Profile.vignette.settings = vignette;
                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            Color32 newColor = new Color32(77, 0, 118, 1);
            Color currColor = vignette.color;
            float currSmoothness = vignette.smoothness;
            float currIntensity = vignette.intensity;

            while (vignette.intensity != 0.38f &&
                vignette.color != newColor &&
                vignette.smoothness != 0.38f)
            {
                elapsed += Time.unscaledDeltaTime;
                vignette.intensity = Mathf.Lerp(currIntensity, 0.38f, 1f * elapsed);
                vignette.smoothness = Mathf.Lerp(currSmoothness, 0.38f, 1f * elapsed);
                vignette.color = Color.Lerp(currColor, newColor, 1f * elapsed);
                m_Profile.vignette.settings = vignette;
                yield return new WaitForEndOfFrame();
            }

            vignette.rounded = false;
        }

        vignetteTransitioning = false;
        yield return null;
    }

    /// <summary>
    /// Used before a revive ad: after 2 real seconds it zeroes tempTime, which ends the countdown
    /// display.
    /// </summary>
    public void ResetVignetteInTime()
    {
        StartCoroutine(ResetVignette());
    }

    IEnumerator ResetVignette()
    {
        yield return new WaitForSecondsRealtime(2f);
        tempTime = 0f;
    }

    public void ViewMode()
    {
        GameOverUIObject.GetComponent<Animator>().SetBool("ViewMode", true);
        ViewController.instance.gameObject.SetActive(true);
        // On the game-over screen, the camera now follows the ViewController instead of the
        // player.
        CameraFollow.instance.target = ViewController.instance.gameObject.transform;
    }

    public void CloseViewMode()
    {
        GameOverUIObject.GetComponent<Animator>().SetBool("ViewMode", false);
        ViewController.instance.gameObject.SetActive(false);
    }

    public void TakePicandShare()
    {
        ShareScript.instance.ShareScreenshotWithText(new GameObject[] { TakePicandShareButtonUIObject, CloseViewModeButtonUIObject }, GameOverUIObject.GetComponent<Animator>());
    }

    #region Check Stats
    /// <summary>
    /// The first call in a wave starts spawning (a boss on boss waves, otherwise the wave's
    /// enemies) and turns on pickups. Later calls end the wave once kills reach the wave total and
    /// nothing is alive.
    /// </summary>
    public void CheckStats()
    {
        if (!Spawning)
        {
            // On a boss wave totalNumberOfEnemiesInWave stays at the 0 set by NextWaveTrans, so
            // only the live count decides when the wave ends.
            if (WaveToCallBoss == WaveCounter)
            {
                EnemyManager.instance.SpawnBoss(WaveCounter);
                Spawning = true;
            }
            else
            {
                totalNumberOfEnemiesInWave = EnemyManager.instance.StartSpawning(WaveCounter);
                Spawning = true;
            }
            PickUpManager.instance.StartSpawning();
        }
        else if(EnemiesKilled >= totalNumberOfEnemiesInWave && EnemyManager.instance.NumberOfEnemiesAliveInGame() == 0)
        {
            EnemyManager.instance.StopSpawning();
            EnemyManager.instance.clearAllEnemies();
            Spawning = false;
            // Schedules the next boss five waves later.
            if (WaveToCallBoss == WaveCounter)
                WaveToCallBoss += 5;
            currentGameState = GameStates.NextWave;
        }
    }
    #endregion

    /// <summary>
    /// Point on a circle around initPoint; for example, initPoint (1, 1) at 90° with radius 2 gives
    /// about (1, 3).
    /// </summary>
    public Vector2 GetUnitOncircle(Vector2 initPoint, float angleDegrees, float radius)
    {
        // Convert Degrees to Radians.
        float angleRadians = angleDegrees * Mathf.PI / 180.0f;
        // Calculate the Unit out of an Angle
        // with the Radius as Length.
        float x = radius * Mathf.Cos(angleRadians);
        float y = radius * Mathf.Sin(angleRadians);

        return new Vector2(x + initPoint.x, y + initPoint.y);
    }

    public bool IsTouchOnUI(int fingerID)
    {
        if (EventSystem.current.IsPointerOverGameObject(fingerID)) // is the touch on the GUI
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each call flips the credits panel between shown and hidden.
    /// </summary>
    public void CreditSwap()
    {
        CreditsShow = !CreditsShow;
        CreditsUIObject.SetActive(CreditsShow);
    }
}
