/*
 * Plays all music and sound effects as one shared object that survives scene loads. Music goes
 * through musicSource, and effects go through four other sources. Randomized one-shots use boopFx,
 * fixed one-shots use efxSource_I or efxSource_II, and a repeating sound uses efxSource_III. Each
 * method that starts a clip first checks SaveLoad.GameSettings. updateSFX and updateMusic apply
 * those same flags to sources that are already running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AudioController : MonoBehaviour {

	public UnityEngine.AudioSource musicSource; //MUSIC SOURCE FOR GAMEPLAY
	public UnityEngine.AudioSource boopFx;
	public UnityEngine.AudioSource efxSource_I; //SFX SOURCE - ONLY PLAY WHEN DONE
	public UnityEngine.AudioSource efxSource_II;//SFX SOURCE - ONLY PLAY WHEN DONE SECOND SOUND
	public UnityEngine.AudioSource efxSource_III;//SFX SOURCE - LOOP UNTIL DISABLED

	//all SFX 
    [SerializeField]
	private AudioClip playMonkeyClip;

    [SerializeField]
    private AudioClip playDogClip;

    [SerializeField]
    private AudioClip playCatClip;

    [SerializeField]
    private AudioClip playBunnyClip;

	[SerializeField]
	private AudioClip missedClip;

    [SerializeField]
    private AudioClip plus_1_2;

    [SerializeField]
    private AudioClip plus_5;

    [SerializeField]
    private AudioClip plus_10;

    [SerializeField]
    private AudioClip currencyEarn_A;

    [SerializeField]
    private AudioClip currencyEarn_B;

    [SerializeField]
    private AudioClip highscore;

    [SerializeField]
    private AudioClip bonusStarSound;

    [SerializeField]
    private AudioClip splash;


    [SerializeField]
	private AudioClip[] bgMusics;

    [SerializeField]
    public AudioClip defaultBgMusic;


    /// <summary>
    /// Set by Awake to the first copy, so other code can reach the controller without a reference.
    /// </summary>
    public static AudioController instance = null; //singleton 

	public float lowPitchRange = 0.95f; //audioClip randomized pitchRange
	public float highPitchRange = 1.05f;
	
	private AudioFadeScript audioFadeScript;
    private int bgCounter;

    //=======================================================================
    //init script as a singleton
    private void Awake () {
		// A later copy, such as one placed in a scene that loads afterwards, destroys its own
		// object, so instance keeps pointing at the first copy.
		if(instance == null){
			instance = this;
		}
		else if (instance != this){
			Destroy(gameObject);
		}
		// Keeping the object between scenes lets music and looping effects continue through scene
		// changes.
		DontDestroyOnLoad(gameObject);

		// PlayButtonPressed depends on this lookup, so the fade component must sit on the same
		// object.
		audioFadeScript = GetComponent<AudioFadeScript>();

	}






    public void PlayButtonPressed(string charname)
    {
        // The music fades out while the selected character's species clip plays at a random pitch.
        audioFadeScript.FadeAudio(0.5f, AudioFadeScript.FADE_AUDIO.Out, musicSource,false);
        RandomizeSfx(getClip(charname));
    }

	//=======================================================================
	//the button will call this script and we play background music!!
	public void playRandomeBg(){

        if (SaveLoad.GameSettings.Music)
        {

            // Rotation tracks play once without looping, unlike the default music below.
            musicSource.loop = false;
            musicSource.volume = 1;
            // Tracks are taken in rotation starting at index 1: with three tracks and bgCounter 0,
            // the order is 1, 2, 0, 1. An empty array makes the modulo divide by zero.
            int bgIndex = (bgCounter + 1) % bgMusics.Length;
            bgCounter++;
            musicSource.clip = bgMusics[bgIndex];
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }

    public void playDefaultMusic()
    {
        if (SaveLoad.GameSettings.Music)
        {

            musicSource.volume = 1;
            musicSource.loop = true;
            musicSource.clip = defaultBgMusic;
            musicSource.Play();
        }
        else
        {
            musicSource.Stop();
        }
    }
	/*
	 * ADDITIONAL Sounds
	 */
	public void Missed(){
		RandomizeSfx(missedClip);
	}


    public void Plus_1_2()
    {
        RandomizeSfx(plus_1_2);
    }
    public void Plus_5()
    {
        RandomizeSfx(plus_5);
    }
    public void Plus_10()
    {
        RandomizeSfx(plus_10);
    }


    public void Splash()
    {
        PlaySingle_I(splash);
    }

    public void BonusStarEarned()
    {
        PlaySingle_I(bonusStarSound);
    }

    /// <summary>
    /// Reuses efxSource_I, so it cuts off a splash or bonus star sound that is still playing.
    /// </summary>
    public void StarEarned() {
        PlaySingle_I(currencyEarn_B);
    }

	public void startStaticNoise(){
        if (!SaveLoad.GameSettings.Sound)
        {
            return;
        }

        // The isPlaying check keeps repeated calls from restarting the loop. It runs until
        // stopStaticNoise or updateSFX stops it.
        if (!efxSource_III.isPlaying){
            efxSource_III.clip = currencyEarn_A;
            efxSource_III.loop = true;
            efxSource_III.Play ();
		}
	}

    public void Highscore()
    {
        PlaySingle_II(highscore);
    }

    public void stopStaticNoise(){
		if (efxSource_III.isPlaying)
			efxSource_III.Stop ();
	}

	/// <summary>
	/// Only the looping source is stopped; one-shots on the other sources play to their end.
	/// </summary>
	public void StopAllSFX(){
		stopStaticNoise ();
	}


	//=======================================================================
	//this method can open AudioSource to play //ONLY ONE AT A TIME
	private void PlaySingle_II(AudioClip clip) {
        if (!SaveLoad.GameSettings.Sound)
        {
            return;
        }

        efxSource_II.clip = clip;
		efxSource_II.Play ();
	}
	//=======================================================================
	private void PlaySingle_I(AudioClip clip) {
        if (!SaveLoad.GameSettings.Sound)
        {
            return;
        }

        efxSource_I.clip = clip;
		efxSource_I.Play ();
	}

	//=======================================================================
	//this method plays one of the given clips, picked at random, with a randomized pitch
	public void RandomizeSfx (params AudioClip[] clips) {
        if (!SaveLoad.GameSettings.Sound)
        {
            return;
        }

        // The integer Range excludes its upper bound, so the index stays within the array. The
        // float Range includes both ends, so pitch falls between 0.95 and 1.05 by default.
        int randomIndex = Random.Range (0, clips.Length);
		float randomPitch = Random.Range(lowPitchRange, highPitchRange);
		boopFx.pitch = randomPitch;
		boopFx.clip = clips[randomIndex];
		boopFx.Play ();
	}

    public void updateSFX()
    {
        // Sources are only stopped here. Re-enabling sound starts nothing until the next play
        // call.
        if (!SaveLoad.GameSettings.Sound)
        {
            efxSource_I.Stop();
            efxSource_II.Stop();
            efxSource_III.Stop();
            boopFx.Stop();
        }
    }

    public void updateMusic()
    {
        if (SaveLoad.GameSettings.Music)
        {

            // If the current clip is already playing, turning music back on does not restart it.
            if (!musicSource.isPlaying)
            {
                musicSource.Play();
            }
        }
        else
        {
            musicSource.Stop();
        }
    }

    AudioClip getClip(string name)
    {
        CharacterModel toon = SaveLoad.Inventory.Characters[name];
        if (toon.Species == CharacterModel.SPECIES.monkey)
        {
            return playMonkeyClip;
        }
        else if (toon.Species == CharacterModel.SPECIES.dog)
        {
            return playDogClip;
        }
        else if (toon.Species == CharacterModel.SPECIES.cat)
        {
            return playCatClip;
        }
        else if (toon.Species == CharacterModel.SPECIES.bunny)
        {
            return playBunnyClip;
        }
        else if (toon.Species == CharacterModel.SPECIES.horse)
        {
            // Horse and sheep both reuse the highscore clip. Any other species returns null, and
            // that null is passed on to RandomizeSfx.
            return highscore;
        }
        else if (toon.Species == CharacterModel.SPECIES.sheep)
        {
            return highscore;
        }
        return null;
    }
}
