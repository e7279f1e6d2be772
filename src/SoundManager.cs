using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;


/// <summary>
/// Pool of effect sources; a busy flag per source stays set until its clip is expected to have
/// finished.
/// </summary>
public class SoundManager : MonoBehaviour {

    public static SoundManager instance;

    public AudioMixer AM;
    public AudioSource[] SFXs;


    bool Mute;



    private bool[] AudioSourceState;

    Coroutine[] AudioSourceDeactivateStore;

    public void Start () {
        instance = this;
        // Both arrays are indexed like SFXs, so sources added to SFXs after Start are not tracked.
        AudioSourceState = new bool[SFXs.Length];
        AudioSourceDeactivateStore = new Coroutine[SFXs.Length];
    }

    public void PlaySFX(AudioClip clip, float volume = 1.0f) {
        for (int i = 0; i < SFXs.Length; i++) {
            if (!AudioSourceState[i]) {
                SFXs[i].volume = volume;
                SFXs[i].PlayOneShot(clip);

                AudioSourceState[i] = true;

                AudioSourceDeactivateStore[i] = StartCoroutine(DeactivateSound(clip.length, i));

                return; //stop met de lus
            }
        }
        // When every source is busy, source 0 is reused and its pending release is cancelled so
        // that it does not free the source early; a looping sound there has no release and is left
        // playing, and this sound is dropped.
        if (AudioSourceDeactivateStore[0] == null)
            return;
        StopCoroutine(AudioSourceDeactivateStore[0]); //de AudioSourceDeactivateStore[0] is de eerste index die geplaybackt wordt

        SFXs[0].volume = volume;
        SFXs[0].PlayOneShot(clip);


        AudioSourceDeactivateStore[0] = StartCoroutine(DeactivateSound(clip.length, 0));
    }

    IEnumerator DeactivateSound(float time, int index) {
        // Half a second of margin after the clip length before the source counts as free again.
        yield return new WaitForSeconds(time + 0.5f);
        AudioSourceState[index] = false;
    }


    /// <summary>
    /// Looping sounds claim a source but start no release, so that source stays busy. If every
    /// source is busy the sound is dropped.
    /// </summary>
    public void PlaySFX(AudioClip clip, bool loop, float volume = 1.0f) {
        if (loop) {
            for (int i = 0; i < SFXs.Length; i++) {
                if (!AudioSourceState[i]) {
                    SFXs[i].clip = clip;
                    SFXs[i].loop = loop;
                    SFXs[i].Play();
                    AudioSourceState[i] = true;
                    AudioSourceDeactivateStore[i] = null;
                    return; //stop met de lus
                }
            }
        } else {
            PlaySFX(clip, volume);
        }
    }

    //MuteSFX() - een methode die de geluidseffecten muted
    public void MuteSFX() {
		Mute = !Mute; // not mute zorgt vaststelling
		if (Mute) {
			// A mixer volume of -80 dB silences the group; 0 dB is unity gain.
			AM.SetFloat ("SFX_Volume", -80); // Is muted
		} else {
			AM.SetFloat ("SFX_Volume", 0);
		}

	}
		
}
