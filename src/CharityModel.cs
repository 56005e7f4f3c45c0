/*
 * Serializable record pairing a contribution threshold with a granted item name and count. The
 * threshold is fixed at construction, while the item and count remain settable.
 */
using System;
using UnityEngine;

using Analytics;
using static Constants;

[Serializable]
public class CharityModel
{

	private float atContribution;
	private string grantItem;

	private int numberOfItems;

	public CharityModel(float atcontribution, string grant, int number){


		atContribution = atcontribution;
		grantItem = grant;
		numberOfItems = number;

	}

	/// <summary>
	/// Read-only, so the threshold can only be set through the constructor.
	/// </summary>
	public float AtContribution{get{ return atContribution; }}

	public string GrantItem{get{ return grantItem; } set{ grantItem = value; } }

	public int NumberOfItems{get{ return numberOfItems; } set{ numberOfItems = value; } }


}
