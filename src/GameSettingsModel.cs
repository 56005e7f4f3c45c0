/*
 * A serializable holder for persisted settings and counters, filled in and read by other classes
 * through plain properties. Each property only reads or writes its backing field, with no checks
 * or side effects.
 */
using System;

[Serializable]
public class GameSettingsModel
{
	private int launchCount;
	private int sessionCount;
	private int levelFileVersion;

	private bool tutorialShown;
	private bool newPetTutorialShown;
	private bool isRateUsShown;
	private bool isAndroidPermissionGranted;

	private bool sound;
	private bool music;
	private bool vibration;

	private string localizedLanguage;

	//Seconds per hand stroke, indexed by the number of unlocked pets
	private float[] handSpeedMinArr;
	private float[] handSpeedMaxArr;

	private bool isCrossPromoReleased;
	private string crossPromoURL;
	private string crossPromoMsg;

	/// <summary>
	/// A new profile starts with sound, music and vibration on. Every other field keeps its default
	/// of zero, false or null, so the hand speed arrays and strings are null until something
	/// assigns them.
	/// </summary>
	public GameSettingsModel()
	{
		Sound = true;
		Music = true;
		Vibration = true;
	}

	public int LaunchCount{get{ return launchCount; } set{ launchCount = value; } }

	public int SessionCount{get{ return sessionCount; } set{ sessionCount = value; } }

	/// <summary>
	/// The level bundle loader sets this from the downloaded file's version; it is 0 until then.
	/// </summary>
	public int LevelFileVersion{get{ return levelFileVersion; } set{ levelFileVersion = value; } }

	public bool TutorialShown{get{ return tutorialShown; } set{ tutorialShown = value; } }

	public bool NewPetTutorialShown{get{ return newPetTutorialShown; } set{ newPetTutorialShown = value; } }

	public bool IsRateUsShown{get{ return isRateUsShown; } set{ isRateUsShown = value; } }

	public bool IsAndroidPermissionGranted{get{ return isAndroidPermissionGranted; } set{ isAndroidPermissionGranted = value; } }

	public bool Sound{get{ return sound; } set{ sound = value; } }

	public bool Music{get{ return music; } set{ music = value; } }

	public bool Vibration{get{ return vibration; } set{ vibration = value; } }

	public string LocalizedLanguage{get{ return localizedLanguage; } set{ localizedLanguage = value; } }

	public float[] HandSpeedMinArr{get{ return handSpeedMinArr; } set{ handSpeedMinArr = value; } }

	public float[] HandSpeedMaxArr{get{ return handSpeedMaxArr; } set{ handSpeedMaxArr = value; } }

	/// <summary>
	/// The carousel promo makes its button interactable from this flag and shows CrossPromoMsg as
	/// its text.
	/// </summary>
	public bool IsCrossPromoReleased{get{ return isCrossPromoReleased; } set{ isCrossPromoReleased = value; } }

	public string CrossPromoURL{get{ return crossPromoURL; } set{ crossPromoURL = value; } }

	public string CrossPromoMsg{get{ return crossPromoMsg; } set{ crossPromoMsg = value; } }
}
