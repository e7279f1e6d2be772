using UnityEngine;




/// <summary>
/// Singleton music player that loops sections of one clip by moving the playhead back once it
/// passes a threshold.
/// </summary>
public class SongManager : MonoBehaviour {

	public static SongManager instance; //Gebruik dit if u je wilt opvragen voor de instance van deze class

	public bool mute; //als je muted bent
	public bool gameStarted; //als het spel begonnen is
	public bool bossFight; //als je tegen een boss gaat vechten
	public AudioClip mainClip; //de audio clip van de main song
	public AudioClip bossClip;//de audio clip van de boss song

	AudioSource aud;

	//Loop Settings Voor Levels in het spel.

	//intro loop settings
	float introLoopLength = 6.956f;
	float introLoopThreshold = 15.652f;

	//main loop settings
	float mainLoopLength = 36.521f;
	float mainLoopThreshold = 52.173f;

	//boss loop settings
    float bossLoopLength = 80.0f;
    float bossLoopThreshold = 90.0f;



    // Use this for initialization
    void Start () {
		if (instance == null) {
			instance = this;
		} else {
			Destroy (this);
		}

		aud = GetComponent<AudioSource> (); //aud wordt gelijk gezet aan de Audio source component die zit op het component van deze class
		mainClip = aud.clip; //de main clip van deze component is de clip van de aud/AudioSource
	}
	
	// Update is called once per frame
	void Update ()
    {
 

		if (!gameStarted) {
			// Before the game starts, playback past 15.652 s jumps back 6.956 s, so the section
			// from 8.696 s to 15.652 s repeats.
			if (introLoopLength > 0 && introLoopThreshold > 0 && aud.timeSamples > (introLoopThreshold * mainClip.frequency)) {
                aud.timeSamples -= Mathf.RoundToInt (introLoopLength * mainClip.frequency); // start de loop opnieuw
			}
		} else if (gameStarted && bossFight) {
            // During a boss fight, playback past 90 s jumps back 80 s, so the boss clip repeats
            // from 10 s onward.
            if (bossLoopLength > 0 && bossLoopThreshold > 0 && aud.timeSamples > (bossLoopThreshold * bossClip.frequency)) {

                aud.timeSamples -= Mathf.RoundToInt(bossLoopLength * bossClip.frequency); // start de loop opnieuw

            }
		} else {
			// Main music started again, as after a boss fight, skips the intro.
			if (aud.timeSamples < introLoopThreshold * mainClip.frequency) {
				aud.timeSamples = Mathf.RoundToInt (introLoopThreshold * mainClip.frequency);
			}
			// After the game starts, playback past 52.173 s jumps back 36.521 s, so the section
			// from 15.652 s to 52.173 s repeats.
			if (mainLoopLength > 0 && mainLoopThreshold > 0 && aud.timeSamples > (mainLoopThreshold * mainClip.frequency)) {
				aud.timeSamples -= Mathf.RoundToInt (mainLoopLength * mainClip.frequency);
			}
		}
	}

	public void StartGame(){ // Deze method zorgt dat het audio component start
		gameStarted = true; //het spel is gestart
		// Jumps past the intro loop so the main section starts at once.
		aud.timeSamples = Mathf.RoundToInt (introLoopThreshold * mainClip.frequency); //Start het audio component 
	}

	public void Restart(){ // Deze method zorgt dat het opnieuw start
		gameStarted = false;
		PlayMainMusic ();
		// Set after PlayMainMusic so that the restart begins at the start of the clip.
		aud.timeSamples = 0; //start opnieuw
	}

	public void PlayMainMusic(){ // Deze method zorgt je de mainmusic speelt
		bossFight = false; // Zorgt dat het geen bossFight is
		aud.clip = mainClip;
		aud.Play ();
	}

	public void PlayBossMusic(){ // Deze method zorgt dat je de BossMusic speelt
		// Set before the clip is swapped so that the boss music starts from its beginning.
		aud.timeSamples = 0; 
		bossFight = true;
		aud.clip = bossClip;
		aud.Play ();
	}
	public void Mute(){ //Deze method zorgt dat het geluid muted of niet.
		if (!mute) {
			aud.volume = 0.0f;
			mute = true;
		} else {
			aud.volume = 1.0f;
			mute = false;
		}
	}
}
