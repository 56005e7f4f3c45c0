/*
 * Checks the store and the ads: the shown prices, that only a paid purchase grants stars and a
 * charity share, interstitials on every third result, the remove-ads purchase and the team boop
 * pack. StoreConsole.PayNextPurchase makes the next buy succeed; without it the purchase ends as
 * not paid.
 */
using UnityEngine.Purchasing;
using Xunit;

public class StoreTests : GameTest
{
	[Fact]
	public void TheStoreShowsItsPricesAndOnlyAPaidPurchaseAddsStars()
	{
		ToMenu();
		string store = Run("click Store\nwait 1\nshow");
		Assert.Contains("BuyStar1Price: \"USD 0.99\"", store);
		Assert.Contains("BuyStar5Price: \"USD 19.99\"", store);
		Assert.Contains("BuyRemoveAdsPrice: \"USD 2.99\"", store);
		Assert.Matches(@"buttons:.* BuyStar1\b", store);
		Assert.DoesNotContain("Restore", store);

		Assert.Contains(".star3 not paid", Run("click BuyStar3\nwait 1"));
		Assert.Equal(0, SaveLoad.PlayerProfile.Currency);
		Assert.Equal(0f, SaveLoad.PlayerProfile.MoneyContribution);

		StoreConsole.PayNextPurchase();
		Assert.Contains(".star3 paid", Run("click BuyStar3\nwait 1"));
		Assert.Equal(500, SaveLoad.PlayerProfile.Currency);
		// A share of the price goes to the charity
		Assert.Equal(0.7f * 4.99f * 0.2f, SaveLoad.PlayerProfile.MoneyContribution, 0.001f);
	}

	[Fact]
	public void AnInterstitialShowsOnEveryThirdResult()
	{
		ToMenu();
		SkipTutorial();
		PlayToResult();
		PlayToResult("PlayAgain");
		// Two results show no interstitial; the third one does.
		Assert.Equal(0, Heyzap.HZInterstitialAd.ShownCount);
		Assert.Matches(@"buttons:.* PlayAgain\b", PlayToResult("PlayAgain"));
		Assert.Equal(1, Heyzap.HZInterstitialAd.ShownCount);
	}

	[Fact]
	public void RemoveAdsHidesTheBannerAndStopsInterstitials()
	{
		ToMenu();
		Assert.True(Heyzap.HZBannerAd.IsShowing);
		StoreConsole.PayNextPurchase();
		Assert.Contains("ads: banner hidden", Run("click Store\nwait 1\nclick BuyRemoveAds\nwait 1"));
		Assert.False(Heyzap.HZBannerAd.IsShowing);

		Run("click Home\nwait 1");
		SkipTutorial();
		SaveLoad.GameSettings.SessionCount = 2;
		// SessionCount goes from 2 to 3, a third result, yet no interstitial is shown once ads are
		// removed.
		Assert.Matches(@"buttons:.* PlayAgain\b", PlayToResult());
		Assert.Equal(3, SaveLoad.GameSettings.SessionCount);
		Assert.Equal(0, Heyzap.HZInterstitialAd.ShownCount);

		Run("quit");
		Restart();
		ToMenu();
		Assert.False(Heyzap.HZBannerAd.IsShowing);
	}

	[Fact]
	public void TeamBoopCreditsTheCharityAndGrantsTheCharityPet()
	{
		ToMenu();
		StoreConsole.PayNextPurchase();
		Run("click Store\nwait 1\nclick BuyTeamBoop\nwait 1");
		Assert.Equal(100, SaveLoad.PlayerProfile.Currency);
		// 0.7 plus the share of a 0.99 price: 0.7 + 0.7 × 0.99 × 0.2 ≈ 0.839.
		Assert.Equal(0.7f + 0.7f * 0.99f * 0.2f, SaveLoad.PlayerProfile.MoneyContribution, 0.001f);
		Assert.True(SaveLoad.Inventory.IsCharityCharacterGranted);
		Assert.False(Heyzap.HZBannerAd.IsShowing);

		Run("click Home\nwait 1");
		// Five Right presses from the first pet reach the charity pet, which is now playable.
		for (int i = 0; i < 5; i++)
		{
			Run("click Right\nwait 1");
		}
		string milla = Run("show");
		Assert.Contains("Name: \"Milla\"", milla);
		Assert.Matches(@"buttons:.* Play\b", milla);
	}
}
