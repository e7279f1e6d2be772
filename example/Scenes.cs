/*
 * Builds the loader and game scenes in code for the engine to run. Each builder clears the button
 * list, then creates objects with their components and inspector fields. Prefabs are made as
 * inactive root objects, with silent audio clips and named placeholder sprites and materials.
 * Buttons are recorded with their calls so Click can press one by name, picking the first match
 * that is active in the hierarchy. The game builder wires GameManager, StartMenu, SongManager and
 * PlanetManager into those calls and fills the arrays that other scripts index by position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// Builds the game's two scenes in code, as the engine loads them from its scene files: objects,
/// components, the fields the inspector sets, prefabs as inactive templates, blank placeholder art,
/// and the buttons with the calls the scene wires to them.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The buttons of the loaded scene: name, the object that shows it, the calls.
    /// </summary>
    public static readonly List<(string name, GameObject button, Action calls)> Buttons = new List<(string, GameObject, Action)>();

    public static void Register()
    {
        Engine.AddScene("Loader", BuildLoader);
        Engine.AddScene("Game", BuildGame);
    }

    /// <summary>
    /// Presses the button of that name that is on screen; false when none is.
    /// </summary>
    public static bool Click(string name)
    {
        // Loops over a copy, because a call may change Buttons, as a scene builder clears and
        // refills it. Several buttons share a name, such as Play on the menu and on the game-over
        // panel; the first one active in the hierarchy is pressed.
        foreach (var b in Buttons.ToArray())
            if (b.name == name && b.button.activeInHierarchy)
            {
                b.calls();
                return true;
            }
        return false;
    }

    /// <summary>
    /// Parenting keeps the local position (worldPositionStays false), and the active flag is set
    /// last, so passing active false yields an inactive object such as a template.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent.transform, false);
        g.SetActive(active);
        return g;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        var label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Every button gets an Image, which Panel inspects to report a disabled icon.
    /// </summary>
    static GameObject Button(string name, GameObject parent, Action calls)
    {
        var g = Make(name, parent);
        g.AddComponent<Image>();
        Buttons.Add((name, g, calls));
        return g;
    }

    /// <summary>
    /// A silent mono clip at 44100 Hz: 60 seconds gives 2,646,000 samples.
    /// </summary>
    static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);

    /// <summary>
    /// Bodies are inactive roots, ready to be copied by a pool; trigger colliders serve bullets and
    /// pickups, solid ones enemies.
    /// </summary>
    static GameObject Body(string name, string tag, float radius, bool trigger)
    {
        var g = Make(name, null, false);
        g.tag = tag;
        g.AddComponent<Rigidbody>();
        var collider = g.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = trigger;
        return g;
    }

    /// <summary>
    /// Enemies are solid spheres of radius 0.6; EnemyHealth refills Health from MaxHealth each time
    /// a copy is enabled.
    /// </summary>
    static GameObject Enemy(string name, string tag, float health)
    {
        var g = Body(name, tag, 0.6f, false);
        g.AddComponent<EnemyHealth>().MaxHealth = health;
        g.AddComponent<PickUpGeneral>();
        return g;
    }

    /// <summary>
    /// Pickups are triggers of radius 1 with a material named after them; the returned component T
    /// is what the caller configures.
    /// </summary>
    static T PickUp<T>(string name) where T : Component, new()
    {
        var g = Body(name, "PickUp", 1, true);
        g.AddComponent<Renderer>().material = new Material(name);
        g.AddComponent<PickUpGeneral>();
        return g.AddComponent<T>();
    }

    static void BuildLoader()
    {
        Buttons.Clear();
        // The loading screen starts inactive under the canvas and is handed to SceneLoader.
        var loading = Make("LoadingScreen", Make("Canvas"), false);
        Label("LoadingText", loading, "Loading...");
        Make("EventSystem").AddComponent<EventSystem>();
        Make("SceneLoader").AddComponent<SceneLoader>().LoadingScreenUIObject = loading;
    }

    static void BuildGame()
    {
        Buttons.Clear();
        // The pooler comes first; its Awake sets the instance that spawners, bosses and bullets
        // use.
        Make("Pooler").AddComponent<Pooler>();

        var music = Make("Music").AddComponent<AudioSource>();
        // The main song loops and plays from the start; the boss song is held by SongManager.
        music.clip = Clip("MainSong", 60);
        music.loop = true;
        music.Play();
        var songs = music.gameObject.AddComponent<SongManager>();
        songs.bossClip = Clip("BossSong", 100);

        var sound = Make("Sound").AddComponent<SoundManager>();
        // Look reads the SFX_Volume parameter from this mixer.
        sound.AM = new AudioMixer { name = "Mixer" };
        sound.SFXs = new AudioSource[4];
        // Four sound-effect sources share the Sound object.
        for (int i = 0; i < sound.SFXs.Length; i++) sound.SFXs[i] = sound.gameObject.AddComponent<AudioSource>();

        Make("DataSaveManager").AddComponent<DataSaveManager>();
        var ads = Make("AdsManager").AddComponent<AdsManager>();
        Make("ShareScript").AddComponent<ShareScript>();
        Make("EventSystem").AddComponent<EventSystem>();

        // The UI: panels under one canvas.
        var canvas = Make("Canvas");
        var menu = Make("MenuPanel", canvas);
        var gameOver = Make("GameOverPanel", canvas);
        // Animators on these panels let Look report their state bools.
        gameOver.AddComponent<Animator>();
        // View mode UI starts hidden; the game-over ViewMode button shows it and CloseViewMode
        // hides it.
        var viewModeUI = Make("ViewModeUI", canvas, false);
        var pause = Make("PausePanel", canvas);
        pause.AddComponent<Animator>();
        var inGame = Make("InGamePanel", canvas);
        var tutorial = Make("TutorialPanel", canvas, false);
        var revive = Make("RevivePanel", canvas);
        revive.AddComponent<Animator>();
        var credits = Make("CreditsPanel", canvas);
        Label("CreditsText", credits, "Made by the team");
        var toast = Make("QuitToast", canvas);
        Label("QuitText", toast, "Press back again to quit");

        var waveText = Label("WaveText", inGame);
        var healthIcons = Make("Health", inGame);
        // Ten hearts: PlayerHealth takes its MaxHealth from this count, and Panel collapses the
        // row to a shown count since all are plain icons.
        var health = new GameObject[10];
        for (int i = 0; i < health.Length; i++)
        {
            health[i] = Make("Heart" + i, healthIcons);
            health[i].AddComponent<Image>();
        }
        var gunIcon = Make("GunIcon", inGame).AddComponent<Image>();
        var powerUpBar = Make("PowerUpBar", inGame, false).AddComponent<Slider>();

        var gameOverWave = Label("GameOverWave", gameOver);
        var highestGameOver = Label("HighestWave", gameOver);

        var radial = Make("Radial", revive).AddComponent<Image>();
        // Pure white keeps Panel from printing a tint for the radial.
        radial.color = Color.white;
        var countDown = Label("CountDown", revive);

        var tutorialUI = tutorial.AddComponent<TutorialUI>();
        tutorialUI.pages = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // Page1 starts active and Page2 hidden; the Next and Back buttons on them call
            // TutorialUI to switch.
            tutorialUI.pages[i] = Make("Page" + (i + 1), tutorial, i == 0);
            var video = Make("Video" + (i + 1), tutorialUI.pages[i]);
            video.AddComponent<VideoPlayer>();
            video.AddComponent<RawImage>();
            video.AddComponent<VideoTutPlay>().VideoName = "Tutorial" + (i + 1) + ".mp4";
        }
        tutorialUI.Page1Clip = new VideoClip("Tutorial1");
        tutorialUI.Page2Clip = new VideoClip("Tutorial2");

        // Planet, player, camera and view: the player's Start runs before the planet's and
        // the game manager's, which read its instance.
        var planet = Make("Planet");
        // Scale 25 with a unit collider radius makes a planet of radius 25, the same localScale.x
        // that EnemySpawner and BossSpecial use as the surface radius.
        planet.transform.localScale = Vector3.one * 25;
        planet.AddComponent<SphereCollider>().radius = 1;
        planet.AddComponent<PlanetGravity>();
        // Fast enough to grow back to the start size in the 5 s between waves.
        planet.AddComponent<PlanetShrink>().GrowSpeed = 0.5f;
        var planetAnim = planet.AddComponent<Animator>();

        var player = Make("Player");
        player.tag = "Player";
        // The player starts 0.1 above the top of the planet of radius 25.
        player.transform.position = new Vector3(0, 25.1f, 0);
        player.AddComponent<Rigidbody>();
        player.AddComponent<SphereCollider>();
        player.AddComponent<Animator>();
        var model = Make("Model", player);
        var gun = Make("Gun", model);
        // The muzzle-flash particles and the hand targets hang under the gun, so they follow it.
        gun.transform.localPosition = new Vector3(0.3f, 1, 0.4f);
        var controller = player.AddComponent<PlayerController>();
        controller.PlayerModel = model;
        controller.percentageToMove = new Vector2(5, 5);
        controller.percentageToMoveControllerBase = 10;
        controller.PickUpParticles = Make("PickUpParticles", player).AddComponent<ParticleSystem>();
        controller.NukeSound = Clip("Nuke", 2);

        var hitParticles = Make("HitParticles", null, false);
        hitParticles.AddComponent<ParticleSystem>();
        var shooter = player.AddComponent<PlayerShooter>();
        // Both bullets are triggers of radius 0.3 tagged Bullet; GenericBullet damages an enemy in
        // OnTriggerEnter, and GoldenBullet extends it.
        shooter.GenericBulletPrefab = Body("GenericBullet", "Bullet", 0.3f, true);
        shooter.GenericBulletPrefab.AddComponent<GenericBullet>();
        shooter.GoldenBulletPrefab = Body("GoldenBullet", "Bullet", 0.3f, true);
        shooter.GoldenBulletPrefab.AddComponent<GoldenBullet>();
        shooter.HitParticlesPrefab = hitParticles;
        shooter.MuzzleFlashParticles = Make("MuzzleFlash", gun).AddComponent<ParticleSystem>();
        shooter.MuzzleFlashParticlesGold = Make("MuzzleFlashGold", gun).AddComponent<ParticleSystem>();
        shooter.ShootSound = Clip("Shoot", 0.3f);
        shooter.GoldenBulletShootSound = Clip("GoldenShoot", 0.5f);
        shooter.bulletIcon = gunIcon;
        shooter.icons = new[] { new Sprite("Burst"), new Sprite("Triple"), new Sprite("Basic"), new Sprite("Golden") };
        shooter.PowerUpSlider = powerUpBar;
        shooter.BasicReloadTime = 0.3f;
        shooter.BurstReloadTime = 0.6f;
        shooter.TripleReloadTime = 0.4f;

        var playerHealth = player.AddComponent<PlayerHealth>();
        // MaxHealth equals the number of heart icons, ten.
        playerHealth.MaxHealth = health.Length;
        playerHealth.HealthSprites = health;
        playerHealth.DeathSound = Clip("Death", 1);
        playerHealth.HitSound = Clip("Hit", 0.2f);
        playerHealth.LoseHealthCameraShake = new CameraShake.Properties();

        var ik = player.AddComponent<CustomIK>();
        // The hand targets are children of the gun so the hands follow it; Look prints the
        // resulting IK positions and weights.
        ik.leftHandTarget = Make("LeftHandTarget", gun);
        ik.leftHandTarget.transform.localPosition = new Vector3(-0.1f, 0, 0.2f);
        ik.rightHandTarget = Make("RightHandTarget", gun);
        ik.rightHandTarget.transform.localPosition = new Vector3(0.1f, -0.1f, -0.2f);

        var camera = Make("Main Camera");
        // The MainCamera tag is what Camera.main finds, which Look uses for the camera and its
        // post-processing.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraFollow>();
        camera.AddComponent<CameraShake>();
        // Look reads the vignette intensity from this profile.
        camera.AddComponent<PostProcessingBehaviour>().profile = new PostProcessingProfile { name = "Profile" };
        camera.AddComponent<PPCompatibilityCheck>();

        var view = Make("ViewController");
        view.AddComponent<Rigidbody>();
        view.AddComponent<ViewController>().percentageToMove = new Vector2(5, 5);

        // Enemies, boss and minions stay on the shrinking surface through PickUpGeneral.
        var enemies = Make("EnemyManager");
        var spawners = Make("EnemySpawners");
        // Two spawners share one object: Crawler keeps the defaults, priority 1 and at most 10 per
        // round, while Brute has priority 2 and at most 5. Each spawner's Start creates a pool of
        // MaxEnemyInRound copies under the prefab's name.
        var crawler = spawners.AddComponent<EnemySpawner>();
        crawler.EnemyPrefab = Enemy("Crawler", "Enemy", 10);
        var brute = spawners.AddComponent<EnemySpawner>();
        brute.EnemyPrefab = Enemy("Brute", "Enemy", 20);
        brute.PriorityOfEnemy = 2;
        brute.MaxEnemyInRound = 5;
        var enemyManager = enemies.AddComponent<EnemyManager>();
        enemyManager.EnemySpawnerObject = spawners;
        // Boss health 0 is overwritten by BossSpecial.SetDetails, 10 per wave by default, so wave
        // 3 gives 30; the boss is twice the normal size.
        enemyManager.BossPrefab = Enemy("Boss", "Boss", 0);
        enemyManager.BossPrefab.transform.localScale = Vector3.one * 2;
        // Minions have 5 health; SetDetails makes their pool of 20 the first time a boss is set
        // up.
        enemyManager.BossPrefab.AddComponent<BossSpecial>().MinionPrefab = Enemy("Minion", "Minion", 5);

        var pickUps = Make("PickUpManager").AddComponent<PickUpManager>();
        var gunPickUp = PickUp<GunPickUp>("GunPickUp");
        gunPickUp.BurstGunMat = new Material("BurstGun");
        gunPickUp.TrippleGunMat = new Material("TripleGun");
        gunPickUp.BurstGunParticleColor = Color.yellow;
        gunPickUp.TrippleParticleColor = Color.green;
        gunPickUp.PickUpSound = Clip("GunPickUp", 0.5f);
        var golden = PickUp<GoldenBulletPickUp>("GoldenBulletPickUp");
        golden.PickUpSound = Clip("GoldenPickUp", 0.5f);
        golden.PickUpParticlesColor = Color.yellow;
        var nuke = PickUp<NukePickUp>("NukePickUp");
        nuke.PickUpSound = Clip("NukePickUp", 0.5f);
        nuke.PickUpParticlesColor = Color.red;
        nuke.NukeCameraShake = new CameraShake.Properties { Strength = 1, Duration = 1 };
        // Prefabs and priorities are parallel arrays: gun 0, golden 50, nuke 80.
        pickUps.PickUpPrefabs = new[] { gunPickUp.gameObject, golden.gameObject, nuke.gameObject };
        pickUps.priorities = new float[] { 0, 50, 80 };
        pickUps.NukeParticlePrefab = Make("NukeParticle", null, false);
        pickUps.NukeParticlePrefab.AddComponent<ParticleSystem>();

        var planetManager = Make("PlanetManager").AddComponent<PlanetManager>();
        // The three environment arrays line up by index: trees get offset 0.1 and range 3 to 6,
        // rocks 0.3 and 2 to 4.
        planetManager.EnviromentStuff = new[] { Make("Tree", null, false), Make("Rock", null, false) };
        planetManager.EnviromentStuffPlaceMentOffset = new[] { 0.1f, 0.3f };
        planetManager.RangeSpawnForEnviromentStuff = new[] { new Vector2(3, 6), new Vector2(2, 4) };
        planetManager.SmallestWorldSizeBeforeDeath = 6;
        planetManager.planetAnim = planetAnim;

        // The menu elements StartMenu indexes: 3 is the settings button, 4 and 9 the mute icons;
        // the tip starts hidden and stays hidden.
        var startMenu = menu.AddComponent<StartMenu>();
        var game = Make("GameManager").AddComponent<GameManager>();
        // Settings is made before the array so it can get its Animator and then take index 3.
        var settings = Button("Settings", menu, startMenu.SettingsButton);
        settings.AddComponent<Animator>();
        var tip = Label("Tip", menu, "Drag to move, tap to shoot");
        tip.gameObject.SetActive(false);
        // Index 7, the HighestWave label, is handed to GameManager below; the Play call also
        // starts the song and stops the planet animation.
        startMenu.menuUI = new[]
        {
            Label("Title", menu, "Planet").gameObject,
            Button("Play", menu, () => { game.PressPlay(); songs.StartGame(); planetManager.StopAnimation(); }),
            Button("Leaderboard", menu, game.ShowLeaderboard),
            settings,
            Button("MuteSFX", menu, () => { sound.MuteSFX(); startMenu.MuteSFXButton(); }),
            Button("Tutorial", menu, startMenu.Tutorial),
            Button("Credits", menu, game.CreditSwap),
            Label("HighestWave", menu).gameObject,
            tip.gameObject,
            Button("MuteMusic", menu, () => { songs.Mute(); startMenu.MuteMusicButton(); }),
        };
        // Disabled mute icons show in Look as (icon off).
        startMenu.menuUI[4].GetComponent<Image>().enabled = false;
        startMenu.menuUI[9].GetComponent<Image>().enabled = false;
        startMenu.tutorialMenu = tutorial;
        startMenu.settingsDrawer = Make("SettingsDrawer", menu).AddComponent<Animator>();

        // The same names recur on other panels, such as Menu on pause and game over; Click presses
        // whichever is active.
        Button("Pause", inGame, game.PressPause);
        Button("Continue", pause, game.PressContinue);
        Button("Menu", pause, () => { game.PressBackToMenu(); songs.Restart(); });
        // The game-over Play repeats the three calls of the menu's Play.
        Button("Play", gameOver, () => { game.PressPlay(); songs.StartGame(); planetManager.StopAnimation(); });
        Button("Menu", gameOver, () => { game.PressBackToMenu(); songs.Restart(); });
        Button("Leaderboard", gameOver, game.ShowLeaderboard);
        Button("ViewMode", gameOver, () => { game.ViewMode(); viewModeUI.SetActive(true); });
        Button("Revive", revive, ads.ShowAdRevive);
        Button("NoThanks", revive, game.ShowDeathScreen);
        Button("Next", tutorialUI.pages[0], tutorialUI.ShowPageTwo);
        Button("Back", tutorialUI.pages[1], tutorialUI.ShowPageOne);
        // TutorialUI keeps its own reference to the close button.
        tutorialUI.closeButton = Button("CloseTutorial", tutorial, tutorialUI.CloseTutorial);

        game.MenuUIObject = menu;
        game.GameOverUIObject = gameOver;
        game.PauseUIObject = pause;
        game.InGameUIObject = inGame;
        game.TutorialUIObject = tutorial;
        game.ReviveUIObject = revive;
        game.CreditsUIObject = credits;
        game.QuiteToastBox = toast;
        game.ViewModeUIObjects = viewModeUI;
        // The Share and CloseViewMode buttons are both stored on GameManager and registered for
        // Click.
        game.TakePicandShareButtonUIObject = Button("Share", viewModeUI, game.TakePicandShare);
        game.CloseViewModeButtonUIObject = Button("CloseViewMode", viewModeUI, () => { game.CloseViewMode(); viewModeUI.SetActive(false); });
        game.WaveText = waveText;
        game.GameOverWave = gameOverWave;
        // The menu's highest-wave text is element 7 of menuUI; the game-over panel has its own
        // HighestWave label.
        game.HighestWaveTextMenu = startMenu.menuUI[7].GetComponent<Text>();
        game.HighestWaveTextGameOver = highestGameOver;
        game.ReviveCountDownTimer = countDown;
    }
}
