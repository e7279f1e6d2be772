/*
 * Drives the whole game through the engine classes, one xUnit fact per job. Each test calls
 * Play.Start first, then moves frames with Engine.Frame and game time with Play.Wait, and feeds
 * touches, keys and button clicks. It asserts on scene objects, static GameManager state, printed
 * lines and saved files. Static state such as GameManager.instance and Time.timeScale is shared
 * between tests. Time moves in whole frames, so timings are checked as brackets: one check just
 * before the expected moment and one just after it.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

/// <summary>
/// One test a job of shared/jobs.md, through the scenes the start builds.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Read anew on each access, so after Play.Start rebuilds the scenes the test sees the current
    /// instance.
    /// </summary>
    static GameManager Game => GameManager.instance;
    /// <summary>
    /// The music source is the AudioSource on the SongManager's object; clip names and timeSamples
    /// read from it show what is playing.
    /// </summary>
    static AudioSource Music => SongManager.instance.GetComponent<AudioSource>();

    [Fact]
    public void Job01_start_shows_the_loading_screen_signs_in_and_loads_the_game_half_a_second_later()
    {
        Play.Start(toMenu: false);
        Engine.Frame();
        Engine.Frame();
        Assert.True(Play.Find("LoadingScreen").activeSelf);
        Assert.True(Social.localUser.authenticated);
        // Two frames plus 0.45 s must still be build index 0, and 0.1 s later it must be index 1,
        // so the load falls between about 0.45 and 0.55 s after the start.
        Play.Wait(0.45f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Play.Wait(0.1f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.NotNull(Game);

        Play.Start(toMenu: false);
        Engine.Frame();
        Engine.Frame();
        // The loader's coroutines are stopped first, so the timed load cannot fire; reaching the
        // scene named Game within 0.6 s can then come only from the direct LoadScene call by name.
        SceneLoader.instance.StopAllCoroutines();
        SceneLoader.instance.LoadScene("Game");
        Play.Wait(0.6f);
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void Job02_menu_shows_the_highest_wave_and_the_first_run_opens_the_tutorial()
    {
        Play.Start(firstRun: true, toMenu: false);
        // Set before the menu appears, and the menu text must show it: 4 gives "Highest Wave: 4".
        GameManager.HighestWave = 4;
        Play.Wait(0.7f);
        var menu = StartMenu.instance.menuUI;
        Assert.True(Game.MenuUIObject.activeSelf);
        Assert.Equal("Highest Wave: 4", Game.HighestWaveTextMenu.text);
        Assert.All(menu, m => Assert.False(m.activeSelf));
        // The menu items are all hidden at 0.7 s and item 1 is shown by 2.0 s. The tutorial opens
        // only by 2.8 s, and on a first run it has no close button.
        Play.Wait(1.3f);
        Assert.True(menu[1].activeSelf);
        Assert.False(menu[8].activeSelf);
        Assert.False(Game.TutorialUIObject.activeSelf);
        Play.Wait(0.8f);
        Assert.True(Game.TutorialUIObject.activeSelf);
        Assert.False(Game.TutorialUIObject.GetComponent<TutorialUI>().closeButton.activeSelf);
        Assert.False(GameManager.FirstTime);
        // The save file's third line (index 2) must read False, matching FirstTime.
        Assert.Equal("False", File.ReadAllLines(Path.Combine(Play.SaveFolder, "save.txt"))[2]);
    }

    [Fact]
    public void Job03_a_wave_types_its_text_spawns_away_from_the_player_and_the_planet_grows_back_after_it()
    {
        Play.Start();
        Play.Click("Play");
        Play.Wait(1.2f);
        Assert.Equal("Wave 1", Game.WaveText.text);
        Assert.Empty(Play.Tagged("Enemy"));
        while (Play.Tagged("Enemy").Length == 0) Engine.Frame();
        var enemy = Play.Tagged("Enemy").Single();
        Assert.True(Vector3.Distance(enemy.transform.position, Play.Player.position) >= 10);
        // The planet must be below 25 during the wave. After the wave's one enemy takes 10 damage
        // the counter is 2. Over the next 480 frames the size climbs back to exactly 25 and 6
        // enemies exist.
        Assert.True(Play.PlanetSize < 25);
        enemy.GetComponent<EnemyHealth>().TakeHealth(10);
        Play.Wait(0.1f);
        Assert.Equal(2, GameManager.WaveCounter);
        float largest = 0;
        for (int i = 0; i < 480; i++)
        {
            Engine.Frame();
            largest = Math.Max(largest, Play.PlanetSize);
        }
        Assert.Equal(25, largest);
        Assert.Equal(6, Play.Tagged("Enemy").Length);
    }

    [Fact]
    public void Job04_a_dragged_finger_moves_the_player_over_the_surface_and_the_camera_follows()
    {
        Play.Start();
        Play.ToFirstWave();
        var start = Play.Player.position;
        // A finger at the screen centre (540, 960) is dragged 200 pixels right. Within 0.5 s it
        // must carry the player 4 to 6 units along x. The player must stay within 0.2 above the
        // surface, measured as distance from the origin minus the planet size.
        Engine.Touch(1, 540, 960);
        Engine.Frame();
        Engine.Touch(1, 740, 960);
        Play.Wait(0.5f);
        var player = Play.Player;
        Assert.InRange((player.position - start).x, 4, 6);
        Assert.InRange(player.position.magnitude - Play.PlanetSize, 0, 0.2f);
        var model = PlayerController.instance.PlayerModel.transform;
        // The model must face within about 18 degrees of +x (dot above 0.95). The camera must sit
        // 10 units behind and 7 above the player, within 0.01.
        Assert.True(Vector3.Dot(model.localRotation * Vector3.forward, Vector3.right) > 0.95f);
        var camera = Camera.main.transform.position;
        Assert.True(Vector3.Distance(camera, player.position - player.forward * 10 + player.up * 7) < 0.01f);

        Engine.Release(1);
        Play.Wait(0.1f);
        var before = Play.Player.position;
        // A second finger dragged only 30 pixels must leave the player's direction from the origin
        // within 0.1 degrees of where it was.
        Engine.Touch(2, 540, 960);
        Engine.Frame();
        Engine.Touch(2, 570, 960);
        Play.Wait(0.5f);
        Assert.True(Vector3.Angle(before, Play.Player.position) < 0.1f);
    }

    [Fact]
    public void Job05_a_tap_fires_and_the_bullet_kills_the_enemy_it_reaches()
    {
        Play.Start();
        Play.ToFirstWave();
        var enemy = Play.Tagged("Enemy").Single();
        // The wave's only enemy is placed 6 units ahead, and one tap must put exactly one bullet
        // in flight. Within 0.5 s the enemy is hidden, the bullet list is empty, hit particles
        // show and the counter moves on to 2.
        Play.PutAhead(enemy, 6);
        Engine.Frame();
        Play.Tap();
        Assert.Single(Game.BulletsInGame);
        Play.Wait(0.5f);
        Assert.False(enemy.activeSelf);
        Assert.Empty(Game.BulletsInGame);
        Assert.Contains(Engine.Objects, g => g.name == "HitParticles" && g.activeSelf);
        Assert.Equal(2, GameManager.WaveCounter);
    }

    [Fact]
    public void Job06_every_20_s_a_pickup_appears_and_gun_pickups_switch_between_triple_and_burst()
    {
        Play.Start();
        Play.ToFirstWave();
        var manager = PickUpManager.instance;
        // Priorities and disable timings are set before the wave is cleared, so the pickups that
        // follow come from these values.
        manager.priorities = new float[] { -1, 100, 100 };
        manager.TimingsToDisablePickUps = new float[] { 2 };
        float start = Time.time;
        Play.ClearWave();
        while (Play.Tagged("PickUp").Length == 0) Engine.Frame();
        Assert.InRange(Time.time - start, 19.9f, 20.1f);
        var first = Play.Tagged("PickUp").Single();
        Assert.Equal("TripleGun", first.GetComponent<Renderer>().material.name);
        Play.Wait(2);
        Assert.Empty(Play.Tagged("PickUp"));

        // One frame with timeBeforeCreatePickUp at 1 is enough for the next pickup to exist, as
        // Single requires; it goes back to 20 before any later frame.
        manager.timeBeforeCreatePickUp = 1;
        Engine.Frame();
        manager.timeBeforeCreatePickUp = 20;
        var second = Play.Tagged("PickUp").Single();
        Assert.Equal("BurstGun", second.GetComponent<Renderer>().material.name);
        // With the pickup half a unit ahead, the player must collect it within 0.1 s and switch to
        // Burst. A second later the power-up slider must read 28.5 to 29.5.
        Play.PutAhead(second, 0.5f);
        Play.Wait(0.1f);
        var shooter = PlayerController.instance.GetComponent<PlayerShooter>();
        Assert.False(second.activeSelf);
        Assert.Equal(PlayerShooter.GunTypes.Burst, shooter.CurrentGun);
        Assert.Equal("Burst", shooter.bulletIcon.sprite.name);
        Play.Wait(1);
        Assert.InRange(shooter.PowerUpSlider.value, 28.5f, 29.5f);
    }

    [Fact]
    public void Job07_the_fifth_wave_is_a_boss_wave_with_minions_and_its_own_music()
    {
        Play.Start();
        Play.ToFirstWave();
        // Four cleared waves from wave 1 lead to wave 5, whose text and music must be the boss
        // ones 1 s later. The boss appears by 5.2 s, with 50 health.
        for (int i = 0; i < 4; i++) Play.ClearWave();
        Play.Wait(1);
        Assert.Equal("Boss Wave", Game.WaveText.text);
        Assert.Equal("BossSong", Music.clip.name);
        Play.Wait(4.2f);
        var boss = Play.Tagged("Boss").Single();
        Assert.Equal(50, boss.GetComponent<EnemyHealth>().Health);
        Assert.True(Vector3.Distance(boss.transform.position, Play.Player.position) >= 10);
        Play.Wait(4);
        var minions = Play.Tagged("Minion");
        Assert.Equal(2, minions.Length);
        // The alive count includes the boss, so subtracting 1 leaves the two minions.
        Assert.Equal(2, EnemyManager.instance.NumberOfEnemiesAliveInGame() - 1);
        boss.GetComponent<EnemyHealth>().TakeHealth(50);
        Play.Wait(0.2f);
        // With the boss dead but the minions alive the counter stays at 5; it reaches 6 only when
        // both minions fall.
        Assert.Equal(5, GameManager.WaveCounter);
        foreach (var minion in minions) minion.GetComponent<EnemyHealth>().TakeHealth(5);
        Play.Wait(0.2f);
        Assert.Equal(6, GameManager.WaveCounter);
        Assert.Equal("MainSong", Music.clip.name);
        // The main song must resume at or after 15.652 s, which at 44100 samples per second is
        // 690,253.2 samples.
        Assert.True(Music.timeSamples >= 15.652f * 44100);
    }

    [Fact]
    public void Job08_below_the_smallest_size_the_player_loses_health_each_frame_and_dies()
    {
        Play.Start();
        Play.ToFirstWave();
        while (Play.PlanetSize > 6) Engine.Frame();
        Assert.Equal(6, Play.Hearts);
        Assert.Contains(SoundManager.instance.SFXs, s => s.isPlaying);
        var player = Play.Player;
        Assert.True(Vector3.Distance(Camera.main.transform.position, player.position - player.forward * 10 + player.up * 7) > 0.001f);
        // Two more frames at that size are enough to bring the hearts to 0 and mark the player
        // dead.
        Engine.Frame();
        Engine.Frame();
        Assert.True(PlayerHealth.isDead);
        Assert.Equal(0, Play.Hearts);
        Assert.True(PlayerController.instance.GetComponent<Animator>().GetBool("Death"));
        Assert.False(Game.InGameUIObject.activeSelf);
        // The revive panel must still be hidden 4.9 s after death and shown by 5.1 s.
        Play.Wait(4.9f);
        Assert.False(Game.ReviveUIObject.activeSelf);
        Play.Wait(0.2f);
        Assert.True(Game.ReviveUIObject.activeSelf);
    }

    [Fact]
    public void Job09_the_revive_panel_counts_down_and_a_watched_ad_revives_the_player()
    {
        Play.Start();
        Play.ToFirstWave();
        var enemy = Play.Tagged("Enemy").Single();
        Play.Collapse();
        Assert.Equal(0, Time.timeScale);
        // The countdown advances while timeScale is 0: it reads 8 at first and 3 after 5.1 s. By
        // then the panel's image is red, its Shake flag is set and the vignette is at 0.6.
        Assert.Equal("8", Game.ReviveCountDownTimer.text);
        Play.Wait(5.1f);
        Assert.Equal("3", Game.ReviveCountDownTimer.text);
        Assert.Equal(Color.red, Game.ReviveUIObject.GetComponentInChildren<Image>().color);
        Assert.True(Game.ReviveUIObject.GetComponent<Animator>().GetBool("Shake"));
        Assert.Equal(0.6f, Camera.main.GetComponent<PostProcessingBehaviour>().profile.vignette.settings.intensity, 2);

        // The enemy is put 5 ahead and a pooled bullet is added to BulletsInGame before Revive.
        // After the revive the bullet must be hidden, the list empty and the enemy at 7 health.
        Play.PutAhead(enemy, 5);
        var bullet = Pooler.instance.GetPoolItem("GenericBullet", Play.Player.position, Play.Player.rotation);
        Game.BulletsInGame.Add(bullet);
        Assert.True(Scenes.Click("Revive"));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(10, Play.Hearts);
        Assert.False(PlayerHealth.isDead);
        Assert.True(Game.InGameUIObject.activeSelf);
        Assert.False(Game.ReviveUIObject.activeSelf);
        Assert.Equal(7, enemy.GetComponent<EnemyHealth>().Health);
        Assert.False(bullet.activeSelf);
        Assert.Empty(Game.BulletsInGame);
    }

    [Fact]
    public void Job10_pause_freezes_continue_resumes_and_menu_goes_back_with_the_intro_music()
    {
        Play.Start();
        Play.ToFirstWave();
        Play.Click("Pause");
        Assert.True(Game.PauseUIObject.activeSelf);
        // Planet size is read while paused and must be unchanged a second later, then smaller 0.5
        // s after Continue.
        float size = Play.PlanetSize;
        Play.Wait(1);
        Assert.Equal(size, Play.PlanetSize);
        Play.Click("Continue");
        Assert.False(Game.PauseUIObject.activeSelf);
        Play.Wait(0.5f);
        Assert.True(Play.PlanetSize < size);
        Play.Click("Pause");
        Play.Click("Menu");
        Play.Wait(1.3f);
        Assert.True(Game.MenuUIObject.activeSelf);
        Assert.True(StartMenu.instance.menuUI[1].activeSelf);
        Assert.True(PlanetManager.instance.planetAnim.GetBool("Idle"));
        Assert.False(SongManager.instance.gameStarted);
        // Back at the menu the music must have restarted: its playhead lies between 1 sample and 2
        // s at 44100 samples per second.
        Assert.InRange(Music.timeSamples, 1, 2 * 44100);
    }

    [Fact]
    public void Job11_game_over_reports_a_new_best_to_the_games_leaderboard_and_the_button_shows_it()
    {
        Play.Start();
        // AdReady is set to false before the run. Two cleared waves and a collapse must then give
        // "Waves: 2" on the game-over screen and a best of 2 on the board.
        Engine.AdReady = false;
        Play.ToFirstWave();
        Play.ClearWave();
        Play.ClearWave();
        Play.Collapse();
        Assert.Equal("Waves: 2", Game.GameOverWave.text);
        Assert.Equal(2, Engine.Leaderboards[GPGSIds.leaderboard_astro_leaderboard]);
        Assert.Equal(2, GameManager.HighestWaveStoredInGoogle);
        Play.Click("Leaderboard");
        // The Leaderboard button is checked by the last printed line, in the format
        // Social.ShowLeaderboardUI prints.
        Assert.Equal("leaderboard: " + GPGSIds.leaderboard_astro_leaderboard + "=2", Engine.Printed.Last());
    }

    [Fact]
    public void Job12_view_mode_orbits_the_view_around_the_planet_while_time_stands_still()
    {
        Play.Start();
        Engine.AdReady = false;
        Play.ToFirstWave();
        Play.Collapse();
        Play.Click("ViewMode");
        var view = ViewController.instance.transform;
        Assert.True(view.gameObject.activeSelf);
        Assert.Same(view, CameraFollow.instance.target);
        var before = view.position;
        // The same 200-pixel drag, held for 1 s, must turn the view 8 to 11 degrees about the
        // origin while timeScale stays 0.
        Engine.Touch(1, 540, 960);
        Engine.Frame();
        Engine.Touch(1, 740, 960);
        Play.Wait(1);
        Assert.InRange(Vector3.Angle(before, view.position), 8, 11);
        Assert.Equal(0, Time.timeScale);
        Play.Click("CloseViewMode");
        Assert.False(view.gameObject.activeSelf);
    }

    [Fact]
    public void Job13_share_hides_its_buttons_writes_a_screenshot_and_sends_it_with_the_text()
    {
        Play.Start();
        Engine.AdReady = false;
        Play.ToFirstWave();
        Play.Collapse();
        Play.Click("ViewMode");
        var path = Path.Combine(Play.SaveFolder, "screenshot.png");
        // The share button's effects come over several frames. Both buttons hide at once and the
        // screenshot file exists after one frame. The buttons are back within 0.1 s, and the last
        // printed line names the file and its size.
        Assert.True(Scenes.Click("Share"));
        Assert.False(Game.TakePicandShareButtonUIObject.activeSelf);
        Assert.False(Game.CloseViewModeButtonUIObject.activeSelf);
        Engine.Frame();
        Assert.True(File.Exists(path));
        Play.Wait(0.1f);
        Assert.True(Game.TakePicandShareButtonUIObject.activeSelf);
        Assert.True(Game.CloseViewModeButtonUIObject.activeSelf);
        Assert.Equal("share: \"Sup man!\" with " + path + " (" + new FileInfo(path).Length + " bytes)", Engine.Printed.Last());
    }

    [Fact]
    public void Job14_the_tutorial_shows_its_pages_with_their_videos_playing_and_closes()
    {
        Play.Start();
        Play.Click("Tutorial");
        var tutorial = Game.TutorialUIObject.GetComponent<TutorialUI>();
        Assert.True(tutorial.closeButton.activeSelf);
        Assert.True(tutorial.pages[0].activeSelf);
        Assert.False(tutorial.pages[1].activeSelf);
        // The videos are checked 0.1 s after each page opens: the page's clip must be set and
        // playing, and its RawImage white.
        Play.Wait(0.1f);
        var video = tutorial.pages[0].GetComponentInChildren<VideoPlayer>();
        Assert.Same(tutorial.Page1Clip, video.clip);
        Assert.True(video.isPlaying);
        Assert.Equal(Color.white, video.GetComponent<RawImage>().color);
        Play.Click("Next");
        Play.Wait(0.1f);
        Assert.False(tutorial.pages[0].activeSelf);
        Assert.True(tutorial.pages[1].GetComponentInChildren<VideoPlayer>().isPlaying);
        Play.Click("CloseTutorial");
        Assert.False(tutorial.gameObject.activeSelf);
    }

    [Fact]
    public void Job15_settings_drawer_and_the_mute_buttons_toggle_and_the_music_loops_its_intro()
    {
        Play.Start();
        var drawer = StartMenu.instance.settingsDrawer;
        // Each click on Settings flips the drawer's Open flag.
        Play.Click("Settings");
        Assert.True(drawer.GetBool("Open"));
        Play.Click("Settings");
        Assert.False(drawer.GetBool("Open"));

        // Menu item 9 holds the music mute icon, which is enabled only while the music is muted;
        // item 4's icon must be enabled while SFX is muted.
        var icon = StartMenu.instance.menuUI[9].GetComponent<Image>();
        Play.Click("MuteMusic");
        Assert.Equal(0, Music.volume);
        Assert.True(icon.enabled);
        Play.Click("MuteMusic");
        Assert.Equal(1, Music.volume);
        Assert.False(icon.enabled);

        Play.Click("MuteSFX");
        SoundManager.instance.AM.GetFloat("SFX_Volume", out float volume);
        // Muting SFX writes -80 to the mixer's SFX_Volume, and unmuting writes 0.
        Assert.Equal(-80, volume);
        Assert.True(StartMenu.instance.menuUI[4].GetComponent<Image>().enabled);
        Play.Click("MuteSFX");
        SoundManager.instance.AM.GetFloat("SFX_Volume", out volume);
        Assert.Equal(0, volume);

        // After 15 s in the menu the playhead, in seconds at 44100 samples per second, must lie
        // between 8.69 and 15.66. Pressing Play must move it to 15.65 to 15.7.
        Play.Wait(15);
        Assert.InRange(Music.timeSamples / 44100f, 8.69f, 15.66f);
        Play.Click("Play");
        Assert.InRange(Music.timeSamples / 44100f, 15.65f, 15.7f);
    }

    [Fact]
    public void Job16_back_twice_within_2_s_quits_and_credits_toggle()
    {
        Play.Start();
        Play.Click("Credits");
        Assert.True(Game.CreditsUIObject.activeSelf);
        Play.Click("Credits");
        Assert.False(Game.CreditsUIObject.activeSelf);
        // The first Escape shows the quit toast without quitting; a second one, a second later,
        // quits.
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Game.QuiteToastBox.activeSelf);
        Assert.False(Engine.QuitRequested);
        Play.Wait(1);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void Job17_progress_and_the_first_run_flag_are_back_after_a_restart()
    {
        Play.Start(firstRun: true);
        Engine.AdReady = false;
        Play.Wait(2);
        Play.Click("Next");
        Play.Click("CloseTutorial");
        Play.ToFirstWave();
        Play.ClearWave();
        Play.ClearWave();
        Play.Collapse();
        // Passing the same save folder restarts from the files the first run wrote: best wave 2,
        // the board's 2, the first-run flag off, and no tutorial within 1 s.
        Play.Start(firstRun: true, saveFolder: Play.SaveFolder);
        Assert.Equal(2, GameManager.HighestWave);
        Assert.Equal(2, GameManager.HighestWaveStoredInGoogle);
        Assert.False(GameManager.FirstTime);
        Assert.Equal("Highest Wave: 2", Game.HighestWaveTextMenu.text);
        Play.Wait(1);
        Assert.False(Game.TutorialUIObject.activeSelf);
    }

    [Fact]
    public void Job18_post_processing_is_off_on_mali_t_gpus_and_the_hands_are_put_on_their_targets()
    {
        // The finally block clears the device name, so the later Play.Start and other tests read
        // the default name again.
        try
        {
            Environment.SetEnvironmentVariable("GRAPHICS_DEVICE_NAME", "ARM Mali-T880");
            Play.Start();
            Assert.False(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GRAPHICS_DEVICE_NAME", null);
        }
        Play.Start();
        Assert.True(Camera.main.GetComponent<PostProcessingBehaviour>().enabled);
        Play.ToFirstWave();
        var ik = PlayerController.instance.GetComponent<CustomIK>();
        var animator = ik.GetComponent<Animator>();
        // Once the first wave has started, the hand IK goals must equal the targets' world
        // position and rotation, with weight 1.
        Assert.Equal(ik.leftHandTarget.transform.position, animator.GetIKPosition(AvatarIKGoal.LeftHand));
        Assert.Equal(ik.leftHandTarget.transform.rotation, animator.GetIKRotation(AvatarIKGoal.LeftHand));
        Assert.Equal(ik.rightHandTarget.transform.position, animator.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.LeftHand));
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
    }

    [Fact]
    public void Job19_public_helpers_give_circle_points_pull_bodies_hold_looping_sounds_and_count_enemies()
    {
        Play.Start();
        // With (1,1), 90 and 2 the result must be (1,3) within 1e-5, two units straight up from
        // (1,1).
        Assert.True((Game.GetUnitOncircle(new Vector2(1, 1), 90, 2) - new Vector2(1, 3)).magnitude < 1e-5f);

        var body = new GameObject("Body").AddComponent<Rigidbody>();
        body.position = new Vector3(0, 30, 0);
        body.rotation = Quaternion.Euler(0, 0, 90);
        // A body at (0, 30, 0), turned 90 degrees about z, is pulled three times. It must then
        // move only downward in y, and its up must be within 1 degree of world up.
        for (int i = 0; i < 3; i++) PlanetGravity.instance.AttractObjectToPlanet(body);
        Assert.True(body.velocity.y < 0 && body.velocity.x == 0);
        Assert.True(Vector3.Angle(body.transform.up, Vector3.up) < 1);

        var sounds = SoundManager.instance;
        var loop = AudioClip.Create("Loop", 44100, 1, 44100, false);
        // A one-second clip (44100 samples at 44100) must still be playing after 3 s, so it loops.
        // A second PlaySFX of it goes to the next source and leaves the first source's clip in
        // place.
        sounds.PlaySFX(loop, true);
        Play.Wait(3);
        Assert.True(sounds.SFXs[0].isPlaying && sounds.SFXs[0].loop);
        sounds.PlaySFX(loop, 1f);
        Assert.True(sounds.SFXs[1].isPlaying);
        Assert.Same(loop, sounds.SFXs[0].clip);

        Play.ToFirstWave();
        Play.ClearWave();
        Play.Wait(7);
        // 7 s after the clear, all 6 enemies of wave 2 are spawned. Killing one drops the alive
        // count to 5 while the spawned count stays 6.
        Assert.Equal(6, EnemyManager.instance.NumberOfEnemiesSpawnedInGame());
        Play.Tagged("Enemy")[0].GetComponent<EnemyHealth>().TakeHealth(100);
        Assert.Equal(5, EnemyManager.instance.NumberOfEnemiesAliveInGame());
        Assert.Equal(6, EnemyManager.instance.NumberOfEnemiesSpawnedInGame());
    }
}
