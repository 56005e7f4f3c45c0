/*
 * Serializable per-character record for the player profile. It holds prefab and display data,
 * purchase type, unlock and download flags, currency-unlock values and a time-gate length. Three
 * setters have side effects. Setting the player name recomputes the species. Unlocking also marks
 * the character downloaded. The first change to downloaded stamps the download date. Because the
 * constructor relies on these setters, its assignment order matters.
 */
using System;
using UnityEngine;
using static SaveLoad;
using Analytics;
using static Constants;

//Class added to serialize character (esp array) and save to player profile

[Serializable]
public class CharacterModel
{

	/// <summary>
	/// The constructor treats only available as unlocked; every other value starts locked.
	/// </summary>
	public enum PurchasableType
	{
		available,
		unavailable,
		charity,
		coin
	}

	/// <summary>
	/// none is the default value and stays in place for names setSpecies doesn't recognise.
	/// </summary>
	public enum SPECIES{
		none,
		dog,
		cat,
		bunny,
		monkey,
		horse,
		sheep
		
	}
		
	private string		prefabName;	
	private bool		isDownloaded;
	private bool		isUnlocked;
	//local fields to assist with ui display/logic on FE
	private int			cost;
	//Gets manually passed from GameController
	private int			position;

	private int currencyUnlocked;

	private int currencyUnlockPostLevelProgression;

	private int capCurrencyAt;

	private int currencyEarned;

	private int[] currencyUnlockIntervals;

	private long secondsToUnlock; //Number of seconds to Unlock the character set in backend

	private string playerName;

	private string dob;

	private string gender;

	private string bio;

	private string social_url; 

	private string downloadDate;

	//Marks what type of a PlayerType is this IAP/AD/STAR ?
	private PurchasableType purchasetype;

	private SPECIES species;

	/// <summary>
	/// Cost, CurrencyUnlocked, CurrencyEarned and TimeGateInterval aren't set here and keep their
	/// default of 0.
	/// </summary>
	public CharacterModel(string prefabname, string playername, PurchasableType ptype, int position, int[] currencyunlockintervals, 
		                  int postCurrencyPostLevelProg, string url, string dob, string bio, string gender
		                  )
	{	

		PrefabName		=	prefabname;
		PlayerName 		= 	playername;
		Purchasetype 	= 	ptype;
		// Must follow the Purchasetype assignment. Example: ptype available gives IsUnlocked true,
		// which sets IsDownloaded true and stamps DownloadDate with the current time.
		IsUnlocked		= 	Purchasetype == PurchasableType.available;
		Position 		=	position;	
		CurrencyUnlockIntervals = currencyunlockintervals;
		CurrencyUnlockPostLevelProgression = postCurrencyPostLevelProg;
		SOCIAL_URL = url;
		DOB = dob;
		Bio = bio;
		Gender = gender;
		// Starts at -1 rather than the field default 0.
		CapCurrencyAt = -1;
	}

	public string PrefabName
	{
		get
		{
			return prefabName;
		}
		set
		{
			prefabName = value;
		}
	}





	public string PlayerName
	{
		get
		{
			return playerName;
		}
		set
		{
			playerName = value;

			// Species is recomputed on every name change. A name outside the lists keeps the
			// previous species rather than resetting it to none.
			setSpecies ();
		}
	}

	/// <summary>
	/// Matches are exact and case-sensitive, and the name must be non-null because Equals is called
	/// on it.
	/// </summary>
	private void setSpecies(){
	
		//Dogs
		if(playerName.Equals("Kush") || playerName.Equals("River") || playerName.Equals("Teddy") ||
			playerName.Equals("Maska") || playerName.Equals("Penny")){
			
				Species = SPECIES.dog;
		
		}
		//Bunnies
		else if(playerName.Equals("Exempel") || playerName.Equals("Tiffo") ||  
			playerName.Equals("Milla")){
			
				Species = SPECIES.bunny;
		
		}
		//Cats
		else if(playerName.Equals("Cola")){
			
				Species = SPECIES.cat;
		
		}
				//Monkey
		else if(playerName.Equals("Diddy Kong")){
			
				Species = SPECIES.monkey;
		
		}
			//Horse
		else if(playerName.Equals("Unicorn")){
			
				Species = SPECIES.horse;
		
		}
		//Sheep
		else if(playerName.Equals("Kruga")){
			
				Species = SPECIES.sheep;
		
		}

	}

	public string DOB
	{
		get
		{
			return dob;
		}
		set
		{
			dob = value;
		}
	}

	public string Bio
	{
		get
		{
			return bio;
		}
		set
		{
			bio = value;
		}
	}


	public string Gender
	{
		get
		{
			return gender;
		}
		set
		{
			gender = value;
		}
	}



	public string DownloadDate
	{
		get
		{
			return downloadDate;
		}
		set
		{
			downloadDate = value;
		}
	}




	public long TimeGateInterval
	{
		get
		{ 
		
			return secondsToUnlock;
		
		
		}
		set
		{
		
			secondsToUnlock = value;
		
		}
	}

	public PurchasableType Purchasetype
	{
		get
		{
			return purchasetype;
		}
		set
		{
			purchasetype = value;
		}
	}


	public SPECIES Species
	{
		get
		{
			return species;
		}
		set
		{
			species = value;
		}
	}

	public int Cost
	{
		get
		{ 
			return cost;
		}
		set
		{
			cost = value;
		}
	}

	public string SOCIAL_URL
	{
		get
		{ 
			return social_url;
		}
		set
		{
			social_url = value;
		}
	}

	public int Position
	{
		get
		{ 
			return position;
		}
		set
		{
			position = value;
		}
	
	
	}
	/// <summary>
	/// Stores the caller's array reference, so later changes to that array show through here.
	/// </summary>
	public int [] CurrencyUnlockIntervals
	{
		get
		{ 
			return currencyUnlockIntervals;
		}
		set
		{
			currencyUnlockIntervals = value;
		}


	}
		



	public int CurrencyUnlocked
	{
		get
		{ 

			return currencyUnlocked;

		}
		set
		{
			currencyUnlocked = value;
		}

	
	}


	public int CurrencyUnlockPostLevelProgression
	{
		get
		{ 
			return currencyUnlockPostLevelProgression;
		}
		set
		{
			currencyUnlockPostLevelProgression = value;
		}


	}

	public int CapCurrencyAt
	{
		get
		{ 
			return capCurrencyAt;
		}
		set
		{
			capCurrencyAt = value;
		}


	}


	public int CurrencyEarned
	{
		get
		{ 
			return currencyEarned;
		}
		set
		{
			currencyEarned = value;
		}


	}
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CharacterModel"/> is unlocked.
	/// </summary>
	/// <value><c>true</c> if is unlocked; otherwise, <c>false</c>.</value>
	public bool			IsUnlocked
	{
		get
		{ 
			return isUnlocked;
		}	
		set
		{ 
			isUnlocked = value;
			// Only true cascades to IsDownloaded; setting false leaves the download flag and date
			// untouched.
			if(isUnlocked)
			{				
				IsDownloaded = true;
			}
		}
	}
	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="CharacterModel"/> is downloaded.
	/// </summary>
	/// <value><c>true</c> if is downloaded; otherwise, <c>false</c>.</value>
	public bool			IsDownloaded
	{
		get
		{ 
			return isDownloaded;
		}
		set
		{ 
			// Keeps the date from the first download. Setting true again while already downloaded
			// doesn't restamp it. The stamp is local time formatted in the current culture.
			bool wasDownloaded = isDownloaded;
			isDownloaded = value;
			if(isDownloaded && !wasDownloaded)
			{
				DownloadDate = DateTime.Now.ToString();
			}
		}
	}



}
