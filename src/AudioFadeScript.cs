/*
 * Keeps background music running to match the game state. During GAME, it restarts a random track
 * whenever nothing is playing. Outside GAME, if the current clip is not the default one, it fades
 * the music out over half a second and then switches to the default track. The isFading flag makes
 * Update do nothing while a fade coroutine runs. Only the coroutine clears the flag, after it
 * starts the next track.
 */
using UnityEngine;
using System.Collections;

public class AudioFadeScript : MonoBehaviour 
{
    public enum FADE_AUDIO
    {
        In,
        Out
    }

    private bool isFading = false;

    // Use this for initialization
    void Start ()
    {
        
	}
	
	// Update is called once per frame
	void Update () 
    {
        // This guard stops Update from starting a second fade coroutine while one is still
        // lowering the volume.
        if(isFading)
        {
            return;
        }

        if (!AudioController.instance.musicSource.isPlaying &&
            GameController.instance != null && 
            GameController.instance.GameState == GameController.GAMESTATE.GAME)
        {
            AudioController.instance.playRandomeBg();
        }
        else if(AudioController.instance.musicSource.clip.name != AudioController.instance.defaultBgMusic.name
            && GameController.instance != null && GameController.instance.GameState != GameController.GAMESTATE.GAME)
        {
            // The flag is set before the coroutine starts, so the next frame's Update already sees
            // it.
            isFading = true;

            FadeAudio(0.5f, FADE_AUDIO.Out, AudioController.instance.musicSource, true);
        }
    }

    public void FadeAudio(float timer, FADE_AUDIO fadeType, AudioSource audioSource, bool isDefaultBg = false)
    {
        StartCoroutine(FadeAudioCoroutine(timer, fadeType, audioSource, isDefaultBg));
    }

    IEnumerator FadeAudioCoroutine(float timer, FADE_AUDIO fadeType, AudioSource audioSource, bool isDefaultBg = false)
    {
        float start = fadeType == FADE_AUDIO.Out ? 1f : 0f;
        float end = fadeType == FADE_AUDIO.Out ? 0f : 1f;
        float i = 0f;
        // The step converts the fade length into progress per second. For timer 0.5 the step is 2,
        // so at 60 fps each frame adds about 0.033, and the fade ends after about 30 frames. A
        // timer of 0 gives an infinite step, which finishes in one pass.
        float step = 1f / timer;

        // The loop runs until i passes 1. Lerp clamps i, so the last assignment lands exactly on
        // the end volume.
        while (i <= 1f)
        {
            i += step * Time.deltaTime;
            audioSource.volume = Mathf.Lerp(start, end, i);
            yield return new WaitForSeconds(0.01f);
        }

        // The volume is left at the fade's end value when the next track is requested.
        if (!isDefaultBg)
        {
            AudioController.instance.playRandomeBg();
        }
        else
        {
            AudioController.instance.playDefaultMusic();
        }

        isFading = false;
    }
}
