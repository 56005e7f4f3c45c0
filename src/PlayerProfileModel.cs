/*
 * Plain holder of the player's currency, high score, charity contribution, charity grants and ad
 * removal, which SaveLoad writes as the profile file; a fresh profile starts at zero with a null
 * grant array.
 */
using System;

[Serializable]
public class PlayerProfileModel
{
	private int currency;
	private int highScore;

	//Money given to charity through purchases
	private float moneyContribution;

	private CharityModel[] charityGrantArray;

	private bool removeAds;

	public int Currency{get{ return currency; } set{ currency = value; } }

	public int HighScore{get{ return highScore; } set{ highScore = value; } }

	public float MoneyContribution{get{ return moneyContribution; } set{ moneyContribution = value; } }

	public CharityModel[] CharityGrantArray{get{ return charityGrantArray; } set{ charityGrantArray = value; } }

	public bool RemoveAds{get{ return removeAds; } set{ removeAds = value; } }
}
