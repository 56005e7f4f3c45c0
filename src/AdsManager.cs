using UnityEngine;
using Heyzap;

/// <summary>
/// Banner and interstitial ads, none once the player has bought remove-ads.
/// </summary>
public class AdsManager : MonoBehaviour
{
	private const string PUBLISHER_ID = "YOUR_ADS_PUBLISHER_ID";

	public void Init()
	{
		HeyzapAds.Start(PUBLISHER_ID, HeyzapAds.FLAG_NO_OPTIONS);

		if (!SaveLoad.PlayerProfile.RemoveAds)
		{
			HZBannerAd.ShowWithOptions(new HZBannerShowOptions());
		}
	}

	public void showInterstitialAds()
	{
		if (!SaveLoad.PlayerProfile.RemoveAds)
		{
			HZInterstitialAd.Show();
		}
	}
}
