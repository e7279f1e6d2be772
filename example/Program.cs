/*
 * Runs the game from the console: it registers the scenes, loads the first one, then reads one
 * command per line. Each command becomes a simulated touch, key press, button click, wait or
 * random seed, and most commands are followed by one engine frame. The loop stops on end of input,
 * on quit or once Engine.QuitRequested is set, and a malformed command prints the help instead of
 * stopping. Look writes a text snapshot: every active canvas walked recursively by Panel, then the
 * player, enemies, pickups, audio, hands and camera.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: loads scene 0 and runs frames, playing the game from commands typed one a line.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed once at start and again after any command that cannot be parsed.
    /// </summary>
    const string Help = "commands: tap X Y [ui], touch F X Y [ui], release F, key NAME, click NAME, wait SECONDS, seed N, look, quit";

    public static void Main()
    {
        // The scenes are registered before a scene index is loaded; Register adds the loader
        // first.
        Scenes.Register();
        SceneManager.LoadScene(0);
        // One frame runs before input is read, so the first command acts on a scene that has
        // already had a frame.
        Engine.Frame();
        Console.WriteLine(Help);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces are dropped, so "tap  3 4" splits into three words, and a blank line
            // gives no words and is skipped.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            if (words[0] == "quit") break;
            // A missing word raises IndexOutOfRangeException, a bad number FormatException and an
            // unknown key name ArgumentException from Enum.Parse; these print the help, while any
            // other exception leaves Main uncaught.
            try { Command(words); }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
            {
                Console.WriteLine("? " + line + " (" + Help + ")");
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("the game quit");
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same on any system locale.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static void Command(string[] w)
    {
        // A trailing "ui" marks the touch as over the interface: for "tap 3 4 ui" the last word is
        // "ui", so ui is true, while the numbers are still read from fixed positions.
        bool ui = w[w.Length - 1] == "ui";
        switch (w[0])
        {
            case "tap":
                // Finger 10 is held for exactly one frame: down, a frame, released, and then the
                // frame at the end of Command runs with the finger up.
                Engine.Touch(10, Number(w[1]), Number(w[2]), ui);
                Engine.Frame();
                Engine.Release(10);
                break;
            case "touch":
                // The finger id is truncated, so "touch 1.9 5 5" uses finger 1; the finger stays
                // down until a release command.
                Engine.Touch((int)Number(w[1]), Number(w[2]), Number(w[3]), ui);
                break;
            case "release":
                Engine.Release((int)Number(w[1]));
                break;
            case "key":
                Engine.PressKey(Enum.Parse<KeyCode>(w[1], true));
                break;
            case "click":
                if (!Scenes.Click(w[1])) Console.WriteLine("no button " + w[1] + " on screen");
                break;
            case "wait":
                // Returns without the trailing frame; the waiting happens inside Engine.Run.
                Engine.Run(Number(w[1]));
                return;
            case "seed":
                // Seeds UnityEngine.Random, so code drawing from it gets the same sequence after
                // the same seed.
                UnityEngine.Random.InitState((int)Number(w[1]));
                break;
            case "look":
                // Returns without running a frame.
                Console.Write(Look());
                return;
            default:
                // Unknown commands are rejected through the same catch in Main that handles bad
                // arguments.
                throw new FormatException();
        }
        // Every command that reaches here ends with one frame, so its effect shows in the next
        // look.
        Engine.Frame();
    }

    /// <summary>
    /// The screen: the panels shown with their texts, icons and bars, then the world around the player.
    /// </summary>
    public static string Look()
    {
        var s = new StringBuilder();
        foreach (var g in Engine.Objects)
            if (g.name == "Canvas" && g.activeInHierarchy) Panel(s, g.transform, "");
        var player = PlayerController.instance;
        // With no player instance only the panels are written.
        if (player == null) return s.ToString();
        var music = SongManager.instance.GetComponent<AudioSource>();
        SoundManager.instance.AM.GetFloat("SFX_Volume", out float effects);
        // Playback position in seconds is samples over sample rate: 88200 samples at 44100 Hz
        // prints 2.00 s. The effects level is the mixer's SFX_Volume parameter.
        s.AppendLine("music " + music.clip.name + " at " + (music.timeSamples / (float)music.clip.frequency).ToString("0.00", CultureInfo.InvariantCulture) + " s, volume " + music.volume + "; effects " + effects + " dB");
        int hearts = 0;
        // Health is the number of heart objects still active.
        foreach (var heart in player.GetComponent<PlayerHealth>().HealthSprites)
            if (heart.activeSelf) hearts++;
        var p = player.transform;
        s.AppendLine("wave " + GameManager.WaveCounter + ", time scale " + Time.timeScale);
        s.AppendLine("player " + (player.gameObject.activeSelf ? "" : "(hidden) ") + "health " + hearts + ", gun " + player.GetComponent<PlayerShooter>().CurrentGun + ", at " + p.position);
        s.AppendLine("planet size " + PlanetGravity.instance.transform.localScale.x.ToString("0.00", CultureInfo.InvariantCulture) + ", bullets flying " + GameManager.instance.BulletsInGame.Count);
        foreach (var g in Engine.Objects)
            if (g.activeInHierarchy && (g.tag == "Enemy" || g.tag == "Boss" || g.tag == "Minion" || g.tag == "PickUp"))
            {
                // d is projected on the player's own axes: with d (3,0,4), right (1,0,0) and
                // forward (0,0,1) the line reads distance 5.0, right 3.0 forward 4.0.
                var d = g.transform.position - p.position;
                var health = g.GetComponent<EnemyHealth>();
                s.AppendLine("  " + g.name + (health ? " health " + health.Health : "") + " distance " + d.magnitude.ToString("0.0", CultureInfo.InvariantCulture) + ", right " + Vector3.Dot(d, p.right).ToString("0.0", CultureInfo.InvariantCulture) + " forward " + Vector3.Dot(d, p.forward).ToString("0.0", CultureInfo.InvariantCulture));
            }
        var hands = player.GetComponent<Animator>();
        s.AppendLine("hands: left at " + hands.GetIKPosition(AvatarIKGoal.LeftHand) + " weight " + hands.GetIKPositionWeight(AvatarIKGoal.LeftHand)
            + ", right at " + hands.GetIKPosition(AvatarIKGoal.RightHand) + " weight " + hands.GetIKPositionWeight(AvatarIKGoal.RightHand));
        var post = Camera.main.GetComponent<UnityEngine.PostProcessing.PostProcessingBehaviour>();
        s.AppendLine("camera at " + Camera.main.transform.position + ", post-processing " + (post.enabled ? "on" : "off")
            + ", vignette " + post.profile.vignette.settings.intensity.ToString("0.00", CultureInfo.InvariantCulture));
        return s.ToString();
    }

    static void Panel(StringBuilder s, Transform t, string indent)
    {
        var line = t.name;
        var text = t.GetComponent<Text>();
        // Only enabled texts, and enabled images with a sprite, are shown; a tint other than white
        // is printed even on a disabled image.
        if (text && text.enabled) line += ": \"" + text.text + "\"";
        var image = t.GetComponent<Image>();
        if (image && image.enabled && image.sprite) line += " [" + image.sprite.name + "]";
        if (image && image.color != Color.white) line += " " + image.color;
        var slider = t.GetComponent<Slider>();
        if (slider) line += " bar " + slider.value.ToString("0.0", CultureInfo.InvariantCulture) + "/" + slider.maxValue;
        // A registered button whose image is disabled, such as a muted sound toggle, is marked
        // (icon off).
        if (image && !image.enabled && Scenes.Buttons.Exists(b => b.button == t.gameObject)) line += " (icon off)";
        var animator = t.GetComponent<Animator>();
        // Each of these animator bools that is true is appended in brackets.
        foreach (var state in new[] { "Open", "Clockwise", "ViewMode", "Tick", "Shake" })
            if (animator && animator.GetBool(state)) line += " (" + state + ")";
        var video = t.GetComponent<UnityEngine.Video.VideoPlayer>();
        if (video) line += " video " + video.clip + (video.isPlaying ? " playing" : " stopped");
        int shown = 0, icons = 0;
        for (int i = 0; i < t.childCount; i++)
        {
            var child = t.GetChild(i);
            if (child.gameObject.activeSelf) shown++;
            // An icon here is a childless object that is neither a text nor a registered button.
            if (child.childCount == 0 && !child.GetComponent<Text>() && !Scenes.Buttons.Exists(b => b.button == child.gameObject)) icons++;
        }
        // A row of icons, such as the health, is counted rather than listed.
        if (t.childCount > 3 && icons == t.childCount)
        {
            // Ten hearts with seven active print as "Health: 7 of 10 shown".
            s.AppendLine(indent + line + ": " + shown + " of " + t.childCount + " shown");
            return;
        }
        s.AppendLine(indent + line);
        // Only active children are walked, each two spaces deeper.
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) Panel(s, t.GetChild(i), indent + "  ");
    }
}
