/*
 * Checks the game's rules by driving it through Play and reading the Engine's switches and records
 * along with the scene's objects. Every test calls Play.Start first, which resets the Engine, uses
 * a new temporary save folder, resets the GameManager statics and seeds Random with 7. Tests that
 * try several cases call Start again for each case, so no case inherits another's state. Bring is
 * the shared helper that forces one pickup to spawn and hands it to the player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The rules, branches and error paths the jobs rest on, related cases grouped.
/// </summary>
public class RuleTests
{
    /// <summary>
    /// Read anew on each use, so it follows the GameManager instance that exists after each
    /// Play.Start.
    /// </summary>
    static GameManager Game => GameManager.instance;

    [Fact]
    public void Sign_in_failing_still_loads_the_game_reports_nothing_and_the_leaderboard_button_signs_in_first()
    {
        // No frames run yet, so the sign-in and ad switches below are in place before the first
        // frame; Wait(2) then reaches the menu.
        Play.Start(toMenu: false);
        Engine.SignInWorks = false;
        Engine.AdReady = false;
        Play.Wait(2);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.False(Social.localUser.authenticated);
        Play.ToFirstWave();
        Play.Collapse();
        // With no sign-in, the game over posted nothing, and the stored best stays 0 although
        // HighestWave is 1.
        Assert.Empty(Engine.Leaderboards);
        Assert.Equal(0, GameManager.HighestWaveStoredInGoogle);
        Engine.SignInWorks = true;
        // The click runs one frame, in which the button signs in and posts the highest wave, 1.
        Play.Click("Leaderboard");
        Assert.True(Social.localUser.authenticated);
        Assert.Equal(1, GameManager.HighestWaveStoredInGoogle);
        Assert.Equal("leaderboard: " + GPGSIds.leaderboard_astro_leaderboard + "=1", Engine.Printed.Last());
    }

    [Fact]
    public void A_long_press_or_a_tap_on_a_button_fires_nothing_space_fires_and_the_reload_holds_the_next_shot()
    {
        Play.Start();
        Play.ToFirstWave();
        // A finger held for 0.6 s and then released is a long press, and it must fire nothing.
        Engine.Touch(1, 540, 960);
        Play.Wait(0.6f);
        Engine.Release(1);
        Engine.Frame();
        Play.Tap(540, 960, overUI: true);
        Assert.Empty(Game.BulletsInGame);
        Engine.PressKey(KeyCode.Space);
        Engine.Frame();
        Assert.Single(Game.BulletsInGame);
        // Still inside the reload after the Space shot, so the count stays at one; 0.3 s later the
        // same tap fires a second bullet.
        Play.Tap();
        Assert.Single(Game.BulletsInGame);
        Play.Wait(0.3f);
        Play.Tap();
        Assert.Equal(2, Game.BulletsInGame.Count);
    }

    [Fact]
    public void A_pool_hands_out_nothing_when_every_copy_is_busy()
    {
        Play.Start();
        // The NukeParticle pool gives out ten copies here, and none is handed back, so the
        // eleventh request returns null.
        for (int i = 0; i < 10; i++)
            Assert.NotNull(Pooler.instance.GetPoolItem("NukeParticle", Vector3.zero, Quaternion.identity));
        Assert.Null(Pooler.instance.GetPoolItem("NukeParticle", Vector3.zero, Quaternion.identity));
    }

    [Fact]
    public void The_pickup_roll_brings_nothing_at_the_first_threshold_and_above_it_the_pickup_of_each_band()
    {
        Play.Start();
        Play.ToFirstWave();
        var manager = PickUpManager.instance;
        // Each tuple holds an inclusive band of Random.Range(0, 100) rolls and the pickup name
        // expected for it; null means no pickup, as for a roll of 0. For example, a roll of 60
        // falls in 51–80 and should bring GoldenBulletPickUp.
        foreach (var (low, high, expected) in new[] { (0, 0, null), (1, 50, "GunPickUp"), (51, 80, "GoldenBulletPickUp"), (81, 99, "NukePickUp") })
        {
            // Finds the first seed whose first roll falls in the band; reseeding with it just
            // before the spawn frame replays that roll.
            int seed = Enumerable.Range(0, 10000).First(s =>
            {
                Random.InitState(s);
                int roll = Random.Range(0, 100);
                return roll >= low && roll <= high;
            });
            // Resets the manager for each band; a zero delay makes the next frame spawn.
            manager.Init();
            manager.StartSpawning();
            manager.timeBeforeCreatePickUp = 0;
            Random.InitState(seed);
            Engine.Frame();
            // A long delay stops a second spawn, so SingleOrDefault sees one pickup or none.
            manager.timeBeforeCreatePickUp = 1000;
            Assert.Equal(expected, Play.Tagged("PickUp").SingleOrDefault()?.name);
        }
    }

    /// <summary>
    /// The callers choose the pickup through priorities: here {-1,-1,100} brings the golden bullet,
    /// {-1,100,100} the triple gun and {-1,-1,-1} the nuke. The pickup is placed 0.5 ahead of the
    /// player, and after 0.1 s it must be inactive, which means it was collected.
    /// </summary>
    static GameObject Bring(float[] priorities)
    {
        var manager = PickUpManager.instance;
        manager.priorities = priorities;
        manager.timeBeforeCreatePickUp = 0;
        Engine.Frame();
        manager.timeBeforeCreatePickUp = 1000;
        var pickUp = Play.Tagged("PickUp").Single();
        Play.PutAhead(pickUp, 0.5f);
        Play.Wait(0.1f);
        Assert.False(pickUp.activeSelf);
        return pickUp;
    }

    [Fact]
    public void A_golden_pickup_gives_one_golden_shot_then_the_basic_gun()
    {
        Play.Start();
        Play.ToFirstWave();
        var shooter = PlayerController.instance.GetComponent<PlayerShooter>();
        Bring(new float[] { -1, -1, 100 });
        Assert.Equal(PlayerShooter.GunTypes.Golden, shooter.CurrentGun);
        Assert.Equal("Golden", shooter.bulletIcon.sprite.name);
        Play.Tap();
        Assert.Equal("GoldenBullet", Game.BulletsInGame.Single().name);
        Assert.Equal(PlayerShooter.GunTypes.Basic, shooter.CurrentGun);
    }

    [Fact]
    public void A_nuke_plays_its_sound_takes_5_from_every_live_enemy_and_shakes_the_camera_a_second_later()
    {
        Play.Start();
        Play.ToFirstWave();
        // Clears wave one, then waits 7 s so the next wave's enemies are on the field, and takes
        // them before the nuke.
        Play.ClearWave();
        Play.Wait(7);
        var enemies = Play.Tagged("Enemy");
        Bring(new float[] { -1, -1, -1 });
        Assert.Contains(SoundManager.instance.SFXs, s => s.isPlaying);
        // At 0.8 s the camera still sits at its resting offset of 10 behind and 7 above the
        // player; 0.2 s later it has moved off that point.
        Play.Wait(0.8f);
        Assert.All(enemies, e => Assert.Equal(e.GetComponent<EnemyHealth>().MaxHealth - 5, e.GetComponent<EnemyHealth>().Health));
        var player = Play.Player;
        Assert.True(Vector3.Distance(Camera.main.transform.position, player.position - player.forward * 10 + player.up * 7) < 0.001f);
        Play.Wait(0.2f);
        Assert.True(Vector3.Distance(Camera.main.transform.position, player.position - player.forward * 10 + player.up * 7) > 0.001f);
    }

    [Fact]
    public void A_gun_power_up_ends_after_30_s_with_its_bar_empty()
    {
        Play.Start();
        Play.ToFirstWave();
        var shooter = PlayerController.instance.GetComponent<PlayerShooter>();
        Bring(new float[] { -1, 100, 100 });
        Assert.Equal(PlayerShooter.GunTypes.Triple, shooter.CurrentGun);
        // Clearing waves keeps the player alive while time passes. The wait then lands at 29.8 s
        // after the pickup, when the bar must be almost empty but the gun still triple.
        float start = Time.time;
        while (Time.time - start < 22) Play.ClearWave();
        Play.Wait(29.8f - (Time.time - start));
        Assert.Equal(PlayerShooter.GunTypes.Triple, shooter.CurrentGun);
        Assert.InRange(shooter.PowerUpSlider.value, 0.01f, 0.5f);
        Play.Wait(0.3f);
        Assert.Equal(PlayerShooter.GunTypes.Basic, shooter.CurrentGun);
        Assert.False(shooter.PowerUpSlider.gameObject.activeSelf);
        Assert.Equal("Basic", shooter.bulletIcon.sprite.name);
    }

    [Fact]
    public void A_boss_comes_every_fifth_wave_only()
    {
        Play.Start();
        Play.ToFirstWave();
        // Waves 1 to 10, with a boss only in waves 5 and 10; after each cleared wave, 5.2 s lets
        // the next one start.
        for (int wave = 1; wave <= 10; wave++)
        {
            Assert.Equal(wave, GameManager.WaveCounter);
            Assert.Equal(wave % 5 == 0, Play.Tagged("Boss").Length == 1);
            Play.ClearWave();
            Play.Wait(5.2f);
        }
    }

    [Fact]
    public void A_skipped_ad_no_thanks_or_the_countdown_running_out_gives_the_game_over_panel()
    {
        foreach (var way in new[] { "skipped", "no thanks", "countdown" })
        {
            Play.Start();
            Play.ToFirstWave();
            Play.Collapse();
            if (way == "skipped")
            {
                Engine.AdResult = ShowResult.Skipped;
                Play.Click("Revive");
            }
            else if (way == "no thanks") Play.Click("NoThanks");
            else
            {
                // The countdown has not run out at 7.8 s and has run out by 8.1 s.
                Play.Wait(7.8f);
                Assert.False(Game.GameOverUIObject.activeSelf);
                Play.Wait(0.3f);
            }
            Assert.True(Game.GameOverUIObject.activeSelf, way);
            Assert.False(Game.ReviveUIObject.activeSelf);
            Assert.True(PlayerHealth.isDead);
            // The run's count reads 0, while the best stays at the HighestWave of 1 that Start
            // set.
            Assert.Equal("Waves: 0", Game.GameOverWave.text);
            Assert.Equal("Highest Wave: 1", Game.HighestWaveTextGameOver.text);
        }
    }

    [Fact]
    public void Revive_is_offered_only_with_an_ad_ready_and_once_a_run()
    {
        // With no ad ready, the game-over panel comes at once instead of the revive offer.
        Play.Start();
        Engine.AdReady = false;
        Play.ToFirstWave();
        Play.Collapse();
        Assert.True(Game.GameOverUIObject.activeSelf);

        Play.Start();
        Play.ToFirstWave();
        Play.Collapse();
        // After a revive and a second collapse, the revive offer is gone and the game-over panel
        // shows.
        Play.Click("Revive");
        Assert.False(Game.ReviveUIObject.activeSelf);
        Play.Wait(5.2f);
        Assert.True(PlayerHealth.isDead);
        Assert.False(Game.ReviveUIObject.activeSelf);
        Assert.True(Game.GameOverUIObject.activeSelf);
    }

    [Fact]
    public void A_general_ad_plays_on_the_third_game_over()
    {
        // Start runs once, so NumberOfGamesPlayedForAds builds up over the three games; after the
        // third one the video shows and the count goes back to 0.
        Play.Start();
        for (int game = 1; game <= 3; game++)
        {
            Assert.DoesNotContain("ads: showing video", Engine.Printed);
            Play.ToFirstWave();
            Play.Collapse();
            Play.Click("NoThanks");
        }
        Assert.Contains("ads: showing video", Engine.Printed);
        Assert.Equal(0, GameManager.NumberOfGamesPlayedForAds);
    }

    [Fact]
    public void Two_back_presses_more_than_2_s_apart_do_not_quit_and_the_toast_goes()
    {
        Play.Start();
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        // 2.1 s is past the 2 s window, so the toast has gone and the second press counts as a
        // first press again: it shows the toast and does not quit.
        Play.Wait(2.1f);
        Assert.False(Game.QuiteToastBox.activeSelf);
        Engine.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Game.QuiteToastBox.activeSelf);
        Assert.False(Engine.QuitRequested);
    }

    [Fact]
    public void On_the_first_run_the_tutorial_close_button_waits_for_page_two_and_later_shows_at_once()
    {
        // On a first run, the close button stays hidden until Next reaches page two, stays shown
        // after Back, and shows at once when the tutorial is opened again from the menu.
        Play.Start(firstRun: true);
        Play.Wait(1);
        var tutorial = Game.TutorialUIObject.GetComponent<TutorialUI>();
        Assert.False(tutorial.closeButton.activeSelf);
        Play.Click("Next");
        Play.Click("Back");
        Assert.True(tutorial.pages[0].activeSelf);
        Assert.True(tutorial.closeButton.activeSelf);
        Play.Click("CloseTutorial");
        Play.Click("Tutorial");
        Assert.True(tutorial.closeButton.activeSelf);
    }
}
